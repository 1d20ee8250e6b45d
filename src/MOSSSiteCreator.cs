using System;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using Microsoft.SharePoint.Utilities;
namespace Daldetor.CRMMOSSIntegration.Utils
{
    /// <summary>
    /// Creates a site collection per sales account or opportunity and records the final name in
    /// newSiteName for the logo step.
    /// </summary>
    public class MOSSSiteCreator
    {
        /// <summary>
        /// One per thread, so concurrent callers each see the name that their own call made.
        /// </summary>
        [ThreadStatic]
        public static string newSiteName;

        public static String CreateOrganizationSite(string entityName, string siteName)
        {
            return PrivateCreateOrganizationSite(entityName,siteName);
        }


        /// <summary>
        /// Returns an empty string when anything in the try block fails; the error is logged, not
        /// rethrown. Configuration reads before the try block can still throw to the caller.
        /// </summary>
        private static String PrivateCreateOrganizationSite(string entityName, string siteName)
        {
            bool presenceOfSiteName = false;
            //This variable holds the new site Url which is created.
            string returnUrl = string.Empty;

            //Get all configuration parameters.
            int virtualServerIndex = int.Parse(ConfigurationReader.GetVirtualServerIndex());
            string rootFolderForOrganizationSites = ConfigurationReader.GetRootFolderSiteName();
            string systemAdminSite = ConfigurationReader.GetSystemAdminSite();
            string systemAdminEmailId = ConfigurationReader.GetSystemAdminEmailId();
            string systemAdminName = ConfigurationReader.GetSystemAdminName();

            string templateName = ConfigurationReader.GetAccountSiteTemplateName(entityName);

            try
            {
                //Creating an object of Sharepoint global admin object.
                SPGlobalAdmin globalAdmin = new SPGlobalAdmin();
                //Get the collection of sites from the virtual server object.
                SPSiteCollection siteCollection = globalAdmin.VirtualServers[virtualServerIndex].Sites;


                //Log before site collection
                Logger.Instance.LogComment(rootFolderForOrganizationSites + " , " +
                    systemAdminSite + "," + systemAdminEmailId + "," +  virtualServerIndex);


                Logger.Instance.LogComment(siteCollection.Count.ToString());
                //Log After site collection


                //Before site creation.
                //check for the presence of siteName in all sites in the sharepoint
                //we need to make the site as unique hence appending a random number to the site name

                //enumerate through all sites.
                for (int loop = 0; loop < siteCollection.Count; loop++)
                {
                    SPSite existingSite = siteCollection[loop];

                    string existingSiteUrl = existingSite.Url;
                    existingSite.Dispose();
                    Logger.Instance.LogComment(existingSiteUrl);

                    // Compares only the last path segment of each existing URL with siteName,
                    // case-sensitively, so a match under any parent path counts as taken.
                    if (existingSiteUrl.Substring(existingSiteUrl.LastIndexOf("/") + 1).Equals(siteName))
                    {
                        presenceOfSiteName = true;
                        break;
                    }
                }

                if (presenceOfSiteName)
                {
                    // The fixed seed makes the sequence repeatable; the only variation comes from
                    // the upper bound taken from the current millisecond.
                    System.Random random = new System.Random(5);
                    // Upper bound is 0 to 6993; at millisecond 0 Next(0) returns 0, so the suffix
                    // can be 0, and a suffixed name is not rechecked for uniqueness.
                    int suffix = random.Next(DateTime.Now.Millisecond * 7);
                    // For siteName "acme" and suffix 412 the URL is the root folder followed by
                    // "acme412".
                    string newSiteUrl = rootFolderForOrganizationSites + siteName + suffix;
                    Logger.Instance.LogComment("Just Before site Creation");
                    //Site colletion creation.
                    SPSite newSite = siteCollection.Add(newSiteUrl,
                    ConfigurationReader.GetSharepointSiteTitle(entityName),
                    ConfigurationReader.GetSharepointSiteDesc(entityName),
                    1033, templateName, systemAdminSite,
                    systemAdminName, systemAdminEmailId);

                    Logger.Instance.LogComment("Just After site Creation");
                    //End the site collection creation.

                    returnUrl = newSite.Url;
                    newSite.Dispose();
                    newSiteName = siteName + suffix;
                }
                else
                {
                    string siteUrl = rootFolderForOrganizationSites + siteName;
                    Logger.Instance.LogComment(siteUrl);
                    Logger.Instance.LogComment("Just Before site Creation");
                    //Site colletion creation.
                    SPSite newSite = siteCollection.Add(siteUrl,
                    ConfigurationReader.GetSharepointSiteTitle(entityName),
                    ConfigurationReader.GetSharepointSiteDesc(entityName),
                    1033, templateName, systemAdminSite,
                    systemAdminName, systemAdminEmailId);

                    Logger.Instance.LogComment("Just After site Creation");
                    //End the site collection creation.

                    returnUrl = newSite.Url;
                    newSite.Dispose();
                    newSiteName = siteName;

                }

                // Runs after both branches so the logo lookup uses the name actually created,
                // suffix included.
                ApplyLogoToSharepointSite(newSiteName, entityName);
            }
            catch (Exception ex)
            {

                Logger.Instance.LogError(ex);
                Logger.Instance.LogComment(ex.StackTrace);
            }
            return returnUrl;
        }

        /// <summary>
        /// Looks the site up under "sites/" on the configured server URL, so the root folder
        /// setting must resolve to that same path for the lookup to succeed.
        /// </summary>
        private static void ApplyLogoToSharepointSite(string siteName, string entityName)
        {
            SPGlobalAdmin globalAdmin = new SPGlobalAdmin();
            string sharepointSiteUrl = ConfigurationReader.GetSharepointSiteUrl();

            SPVirtualServer virtualServer = globalAdmin.OpenVirtualServer(new Uri(sharepointSiteUrl));
            // The null check below comes after this dereference and after logging the Url, so a
            // missing site throws before it is reached.
            SPSite sharepointSite = virtualServer.Sites["sites/" + siteName];
            SPWeb sharepointSiteWeb = sharepointSite.RootWeb;
            Logger.Instance.LogComment(sharepointSiteWeb.Url);

            if (sharepointSiteWeb != null)
            {
                // Needed so Update is accepted outside a form post with a page validation token.
                sharepointSiteWeb.AllowUnsafeUpdates = true;
                sharepointSiteWeb.SiteLogoUrl = ConfigurationReader.GetSharepointSiteLogoUrl(entityName);
                sharepointSiteWeb.Update();
            }
            sharepointSite.Dispose();
        }
    }
}
