using System;
using Microsoft.SharePoint.Administration;

namespace Daldetor.CRMMOSSIntegration.Utils.Example
{
    /// <summary>
    /// Creates one site collection for each pair of entity and site name in its arguments, such as
    /// "Account acme Opportunity bigdeal", and prints the site's URL, its name and its logo.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                string siteUrl = MOSSSiteCreator.CreateOrganizationSite(args[i], args[i + 1]);
                string logoUrl = string.Empty;
                if (siteUrl != string.Empty)
                {
                    SPVirtualServer virtualServer = new SPGlobalAdmin().OpenVirtualServer(new Uri(ConfigurationReader.GetSharepointSiteUrl()));
                    logoUrl = virtualServer.Sites["sites/" + MOSSSiteCreator.newSiteName].RootWeb.SiteLogoUrl;
                }
                Console.WriteLine(siteUrl + " " + MOSSSiteCreator.newSiteName + " " + logoUrl);
            }
        }
    }
}
