/*
 * Reads settings for CRM and SharePoint integration from an XML file whose location comes from the
 * CRM WebSitePath registry value, and exposes each setting through a public static getter that
 * forwards to a private reader. Each XML reader loads the whole file afresh, selects one element
 * by XPath and returns either its inner text or its value attribute, so edits to the file show up
 * on the next call. Getters that take an entity name read the Account variant of a setting when
 * the name is exactly "Account" and the Opportunity variant otherwise. The loaded document and the
 * found nodes live in static fields shared by all callers and overwritten on each call. Most read
 * failures are passed to Logger, which in turn calls GetLogFilePath here to find its file.
 */
using System;
using Microsoft.Win32;
using System.Xml;

namespace Daldetor.CRMMOSSIntegration.Utils
{
    public class ConfigurationReader
    {
        /// <summary>
        /// Each node field keeps the element found by the latest call of its reader; if loading
        /// throws before the lookup, the field still holds the node from an earlier call, or null
        /// if there was none.
        /// </summary>
        private static XmlNode _accountAttributeNode;
        private static XmlNode _accountSharepointAttributeNode;
        private static XmlNode _opportunityAttributeNode;
        private static XmlNode _opportunitySharepointAttributeNode;
        private static XmlNode _virtualServerIndexNode;
        private static XmlNode _rootSiteNode;
        private static XmlNode _systemAdminNameNode;
        private static XmlNode _systemAdminPwdNode;
        private static XmlNode _stsadmExeNode;
        private static XmlNode _systemDomainNode;
        private static XmlNode _accountTemplateNode;
        private static XmlNode _opportunityTemplateNode;
        private static XmlNode _adminEmailIdNode;
        /// <summary>
        /// Holds the SystemAdminForSites element, which is separate from the
        /// SystemAdminNameForSites element kept in _systemAdminNameNode.
        /// </summary>
        private static XmlNode _systemAdminNode;
        private static XmlNode _siteUrlNode;
        /// <summary>
        /// Replaced by a freshly loaded document on every reader call and used only inside that
        /// call.
        /// </summary>
        private static XmlDocument _xmlDoc;
        private static XmlNode _logFileNode;

        /// <summary>
        /// Shared by both template branches, one per thread so concurrent callers keep their own value.
        /// </summary>
        [ThreadStatic]
        private static String  _templateName;

        private static XmlNode _sharepointUrlNode;
        /// <summary>
        /// The title, description and logo fields are each shared by two readers of the same
        /// element, one returning inner text and one returning the value attribute.
        /// </summary>
        private static XmlNode _sharepointSiteTitle;
        private static XmlNode _sharepointSiteDesc;
        private static XmlNode _sharepointSiteWelcomeMsg;
        private static XmlNode _sharepointSiteLogoUrl;
        private static XmlNode _sharepointPathNode;

        /// <summary>
        /// Does not throw for a missing file or element: it returns an empty string, which Logger
        /// passes to File.Exists, so nothing is written.
        /// </summary>
        public static string GetLogFilePath()
        {
            return PrivateGetLogFilePath();
        }

        /// <summary>
        /// Despite the name, this returns the inner text of the entity's logo element, while
        /// GetSharepointSiteLogoUrl returns that element's value attribute.
        /// </summary>
        public static string GetSharepointSiteLogoUrlAtrribute(string entityName)
        {
            return PrivateGetSharepointSiteLogoUrlAtrribute(entityName);
        }
        /// <summary>
        /// Returns the element's inner text, not a value attribute, unlike the getters that read
        /// SharepointSettings.
        /// </summary>
        public static string GetAccountAttributeName()
        {
           return PrivateGetAccountAttributeName();
           
        }

        /// <summary>
        /// Also element text, read from the AccountSettings section.
        /// </summary>
        public static string GetAccountSharepointAttributeName()
        {
            return PrivateGetAccountSharepointAttributeName();
        }

        /// <summary>
        /// Opportunity counterpart of GetAccountAttributeName, returned as element text.
        /// </summary>
        public static string GetOpportunityAttributeName()
        {
            return PrivateGetOpportunityAttributeName();
           
        }
        public static string GetOpportunitySharepointAttributeName()
        {
            return PrivateGetOpportunitySharepointAttributeName();
        }

        /// <summary>
        /// Returned as text; MOSSSiteCreator converts it with int.Parse, so the value attribute has
        /// to hold a decimal integer or site creation stops with a FormatException.
        /// </summary>
        public static string GetVirtualServerIndex()
        {
            return PrivateGetVirtualServerIndex();
        }
        
        /// <summary>
        /// Returned verbatim; MOSSSiteCreator puts it directly in front of the site name with no
        /// separator added, so root "sites/" and name "acme" give "sites/acme".
        /// </summary>
        public static string GetRootFolderSiteName()
        {
            return PrivateGetRootFolderSiteName();
        }

        /// <summary>
        /// This value, the name and the email below are passed together as the owner arguments of
        /// siteCollection.Add in MOSSSiteCreator.
        /// </summary>
        public static string GetSystemAdminSite()
        {
            return PrivateGetSystemAdminSite();
        }

        public static string GetSystemAdminEmailId()
        {
            return PrivateGetSystemAdminEmailId();
        }

        public static string GetSystemAdminName()
        {
            return PrivateGetSystemAdminName();
        }

        /// <summary>
        /// The match is exact and case-sensitive: "Account" picks AccountTemplateName, and any
        /// other name, including "account" or an empty string, picks OpportunityTemplateName; a
        /// null entityName throws before either read.
        /// </summary>
        public static string GetAccountSiteTemplateName(string entityName)
        {
            if (entityName.Equals("Account"))
            {
                _templateName = PrivateGetAccountSiteTemplateName();
            }
            else
            {
                _templateName = PrivateGetOpportunitySiteTemplateName();
            }
            return _templateName;
        }

        /// <summary>
        /// Reads the siteURL element, which is separate from the sharepointUrl element read by
        /// GetSharepointSiteUrl.
        /// </summary>
        public static string GetSharepointServerURL()
        {
            return PrivateGetSharepointServerURL();
        }

        /// <summary>
        /// Appends the fixed service path to the ServerUrl registry value; a ServerUrl ending in
        /// "/" yields a doubled slash.
        /// </summary>
        public static string GetCrmserviceURL()
        {
            return PrivateGetCrmServerURL() + "/2006/Crmservice.asmx";
        }
        /// <summary>
        /// Finds the config file by replacing the last backslash segment of the CRM WebSitePath
        /// registry value.
        /// </summary>
        public static string GetWebSitePath()
        {

            string value = PrivateGetWebSitePath();
            // For "C:\CRM\CRMWeb" the segment "\CRMWeb" is dropped, giving
            // "C:\CRM\Server\bin\assembly\CRM_MOSS_Integration.config"; a value with a trailing
            // backslash loses only that backslash, and a value with no backslash makes Substring
            // throw because LastIndexOf returns -1.
            return value.Substring(0, value.LastIndexOf("\\")) + "\\Server\\bin\\assembly\\CRM_MOSS_Integration.config";
           
        }

        /// <summary>
        /// Returns the value attribute exactly as stored in the file; nothing here decodes it.
        /// </summary>
        public static string GetSystemAdminPwd()
        {
            return PrivateGetSystemAdminPwd();
        }

        public static string GetSystemDomainName()
        {
            return PrivateGetSystemDomainName();
        }

        public static string GetSTSAdmExeValue()
        {
            return PrivateGetSTSAdmExeValue();
        }

        /// <summary>
        /// MOSSSiteCreator builds a Uri from this value to open the virtual server, so it has to be
        /// an absolute URL.
        /// </summary>
        public static string GetSharepointSiteUrl()
        {
            return PrivateGetSharepointSiteUrl();
        }

        /// <summary>
        /// Returns the title element's inner text; GetSharepointSiteTitleAtrribute reads the value
        /// attribute of the same element.
        /// </summary>
        public static string GetSharepointSiteTitle(string entityName)
        {
            return PrivateGetSharepointSiteTitle(entityName);
        }
        public static string GetSharepointSiteTitleAtrribute(string entityName)
        {
            return PrivateGetSharepointSiteTitleAtrribute(entityName);
        }

       
        /// <summary>
        /// Inner text of the description element; this text form, not the attribute form, is what
        /// MOSSSiteCreator passes to siteCollection.Add.
        /// </summary>
        public static string GetSharepointSiteDesc(string entityName)
        {
            return PrivateGetSharepointSiteDesc(entityName);
        }
        public static string GetSharepointSiteDescAttributeValue(string entityName)
        {
            return PrivateGetSharepointSiteDescAttributeValue(entityName);
        }
        /// <summary>
        /// Despite the name, this returns the inner text of the entity's site path element, not an
        /// attribute.
        /// </summary>
        public static string GetSharepointSitePathAttribute(string entityName)
        {
            return PrivateGetSharepointSitePathAttribute(entityName);
        }

        public static string GetSharepointSiteLogoUrl(string entityName)
        {
            return PrivateGetSharepointSiteLogoUrl(entityName);
        }
        /// <summary>
        /// Each private XML reader follows this pattern: load the whole file again, store the
        /// matched element in its static field and return part of it, so every call costs one
        /// registry read plus one file parse.
        /// </summary>
        private static string PrivateGetAccountAttributeName()
        {
            try
            {
                _xmlDoc = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched while loading.
                _xmlDoc.XmlResolver = null;
                _xmlDoc.Load(GetWebSitePath());
                // The leading // matches a configuration element at any depth; SelectSingleNode
                // returns the first match, or null when the path is absent.
                _accountAttributeNode = _xmlDoc.SelectSingleNode("//configuration/AccountSettings/AccountAttributeName");
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed here, so the return statement below still runs
                // against whatever the field holds.
                Logger.Instance.LogError(ex);
                Logger.Instance.LogComment(ex.StackTrace);
            }
            // InnerText joins the text of all descendants, so child elements inside the setting
            // would merge into one string.
            return _accountAttributeNode.InnerText;
        }

        private static string PrivateGetAccountSharepointAttributeName()
        {
            try
            {
                _xmlDoc = new XmlDocument();
                _xmlDoc.XmlResolver = null;
                _xmlDoc.Load(GetWebSitePath());
                _accountSharepointAttributeNode = _xmlDoc.SelectSingleNode("//configuration/AccountSettings/AccountSharepointAttributeName");
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(ex);
                Logger.Instance.LogComment(ex.StackTrace);
            }
            return _accountSharepointAttributeNode.InnerText;
        }

        private static string PrivateGetOpportunityAttributeName()
        {
            try
            {
                _xmlDoc = new XmlDocument();
                _xmlDoc.XmlResolver = null;
                _xmlDoc.Load(GetWebSitePath());
                _opportunityAttributeNode = _xmlDoc.SelectSingleNode("//configuration/OpportunitySettings/OpportunityAttributeName");
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(ex);
                Logger.Instance.LogComment(ex.StackTrace);
            }
            return _opportunityAttributeNode.InnerText;
        }

        private static string PrivateGetOpportunitySharepointAttributeName()
        {
            try
            {
                _xmlDoc = new XmlDocument();
                _xmlDoc.XmlResolver = null;
                _xmlDoc.Load(GetWebSitePath());
                _opportunitySharepointAttributeNode = _xmlDoc.SelectSingleNode("//configuration/OpportunitySettings/OpportunitySharepointAttributeName");
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(ex);
                Logger.Instance.LogComment(ex.StackTrace);
                
            }
            return _opportunitySharepointAttributeNode.InnerText;
        }

        private static string PrivateGetVirtualServerIndex()
        {
            try
            {
                _xmlDoc = new XmlDocument();
                _xmlDoc.XmlResolver = null;
                _xmlDoc.Load(GetWebSitePath());
                // SharepointSettings entries keep their data in a value attribute rather than in
                // element text.
                _virtualServerIndexNode = _xmlDoc.SelectSingleNode("//configuration/SharepointSettings/VirtualServerIndex");
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(ex);
                Logger.Instance.LogComment(ex.StackTrace);
            }

            // Attributes["value"] is null when the element lacks that attribute, and reading Value
            // then throws NullReferenceException out of the getter.
            return _virtualServerIndexNode.Attributes["value"].Value;
        }

        private static string PrivateGetRootFolderSiteName()
        {
            try
            {
                _xmlDoc = new XmlDocument();
                _xmlDoc.XmlResolver = null;
                _xmlDoc.Load(GetWebSitePath());
                _rootSiteNode = _xmlDoc.SelectSingleNode("//configuration/SharepointSettings/RootFolderForOrganizationSites");
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(ex);
                Logger.Instance.LogComment(ex.StackTrace);
            }
            return _rootSiteNode.Attributes["value"].Value;
        }

        private static string PrivateGetSystemAdminSite()
        {
            try
            {
                _xmlDoc = new XmlDocument();
                _xmlDoc.XmlResolver = null;
                _xmlDoc.Load(GetWebSitePath());
                _systemAdminNode = _xmlDoc.SelectSingleNode("//configuration/SharepointSettings/SystemAdminForSites");
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(ex);
                Logger.Instance.LogComment(ex.StackTrace);
            }
            return _systemAdminNode.Attributes["value"].Value;        
        }

        private static string PrivateGetSystemAdminName()
        {
            try
            {
                _xmlDoc = new XmlDocument();
                _xmlDoc.XmlResolver = null;
                _xmlDoc.Load(GetWebSitePath());
                _systemAdminNameNode = _xmlDoc.SelectSingleNode("//configuration/SharepointSettings/SystemAdminNameForSites");
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(ex);
                Logger.Instance.LogComment(ex.StackTrace);
            }
            return _systemAdminNameNode.Attributes["value"].Value;
        }

        private static string PrivateGetSystemAdminEmailId()
        {
            try
            {
                _xmlDoc = new XmlDocument();
                _xmlDoc.XmlResolver = null;
                _xmlDoc.Load(GetWebSitePath());
                _adminEmailIdNode = _xmlDoc.SelectSingleNode("//configuration/SharepointSettings/AdminEmailIdForSites");

            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(ex);
                Logger.Instance.LogComment(ex.StackTrace);
            }
            return _adminEmailIdNode.Attributes["value"].Value;
        }


        private static string PrivateGetAccountSiteTemplateName()
        {
            try
            {
                _xmlDoc = new XmlDocument();
                _xmlDoc.XmlResolver = null;
                _xmlDoc.Load(GetWebSitePath());
                _accountTemplateNode = _xmlDoc.SelectSingleNode("//configuration/SharepointSettings/AccountTemplateName");
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(ex);
                Logger.Instance.LogComment(ex.StackTrace);
            }
            return _accountTemplateNode.Attributes["value"].Value;
        }

        private static string PrivateGetOpportunitySiteTemplateName()
        {
            try
            {
                _xmlDoc = new XmlDocument();
                _xmlDoc.XmlResolver = null;
                _xmlDoc.Load(GetWebSitePath());
                _opportunityTemplateNode = _xmlDoc.SelectSingleNode("//configuration/SharepointSettings/OpportunityTemplateName");
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(ex);
                Logger.Instance.LogComment(ex.StackTrace);
            }
            return _opportunityTemplateNode.Attributes["value"].Value;
        }
        private static string PrivateGetSharepointServerURL()
        {
            try
            {
                _xmlDoc = new XmlDocument();
                _xmlDoc.XmlResolver = null;
                _xmlDoc.Load(GetWebSitePath());
                _siteUrlNode = _xmlDoc.SelectSingleNode("//configuration/SharepointSettings/siteURL");
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(ex);
                Logger.Instance.LogComment(ex.StackTrace);
            }
            return _siteUrlNode.Attributes["value"].Value;
        }
        /// <summary>
        /// This reader does not log: Logger.LogError and LogComment call GetLogFilePath, so logging
        /// a failure here would call back into this method.
        /// </summary>
        private static string PrivateGetLogFilePath()
        {
            try
            {
                _xmlDoc = new XmlDocument();
                _xmlDoc.XmlResolver = null;
                _xmlDoc.Load(GetWebSitePath());
                _logFileNode = _xmlDoc.SelectSingleNode("//configuration/logfile/logfilepath");
            }
            catch (Exception)
            {
                //The log file path itself could not be read, so there is nowhere to log to.
                _logFileNode = null;
            }
            // A missing logfilepath element also ends here, because SelectSingleNode returns null
            // rather than throwing.
            if (_logFileNode == null)
                return string.Empty;
            // A logfilepath element without a value attribute still throws at this point, and the
            // exception reaches the caller, including Logger.
            return _logFileNode.Attributes["value"].Value;
        }
        private static string PrivateGetCrmServerURL()
        {
            // OpenSubKey returns null when the key is absent and GetValue returns null when
            // ServerUrl is absent; either makes a later call throw, and nothing here catches it.
            RegistryKey crmKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\MICROSOFT\\MSCRM");
            object obj = crmKey.GetValue("ServerUrl");
            // The handle is closed before converting, so a null value that throws in ToString does
            // not leave it open.
            crmKey.Close();
            return obj.ToString();
        }
        private static String PrivateGetWebSitePath()
        {
           // Read on every call of GetWebSitePath, so a changed registry value takes effect on the
           // next configuration read.
           RegistryKey crmKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\MICROSOFT\\MSCRM");
            object obj = crmKey.GetValue("WebSitePath");
            crmKey.Close();
            return obj.ToString();
        }

        private static string PrivateGetSystemAdminPwd()
        {
            try
            {
                _xmlDoc = new XmlDocument();
                _xmlDoc.XmlResolver = null;
                _xmlDoc.Load(GetWebSitePath());
                _systemAdminPwdNode = _xmlDoc.SelectSingleNode("//configuration/SharepointSettings/SystemAdminPwd");
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(ex);
                Logger.Instance.LogComment(ex.StackTrace);
            }
            return _systemAdminPwdNode.Attributes["value"].Value;
        }

        private static string PrivateGetSystemDomainName()
        {
            try
            {
                _xmlDoc = new XmlDocument();
                _xmlDoc.XmlResolver = null;
                _xmlDoc.Load(GetWebSitePath());
                // Read as the value attribute; nothing here adds to it or checks its format.
                _systemDomainNode = _xmlDoc.SelectSingleNode("//configuration/SharepointSettings/DomainName");
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(ex);
                Logger.Instance.LogComment(ex.StackTrace);
            }
            return _systemDomainNode.Attributes["value"].Value;
        }

        private static string PrivateGetSTSAdmExeValue()
        {
            try
            {
                _xmlDoc = new XmlDocument();
                _xmlDoc.XmlResolver = null;
                _xmlDoc.Load(GetWebSitePath());
                _stsadmExeNode = _xmlDoc.SelectSingleNode("//configuration/SharepointSettings/STSadmExe");
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(ex);
                Logger.Instance.LogComment(ex.StackTrace);
            }
            return _stsadmExeNode.Attributes["value"].Value;
        }

        private static string PrivateGetSharepointSiteUrl()
        {
            try
            {
                _xmlDoc = new XmlDocument();
                _xmlDoc.XmlResolver = null;
                _xmlDoc.Load(GetWebSitePath());
                _sharepointUrlNode = _xmlDoc.SelectSingleNode("//configuration/SharepointSettings/sharepointUrl");
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(ex);
                Logger.Instance.LogComment(ex.StackTrace);
            }
            return _sharepointUrlNode.Attributes["value"].Value;
        }

        private static string PrivateGetSharepointSiteTitle(string entityName)
        {
            try
            {
                _xmlDoc = new XmlDocument();
                _xmlDoc.XmlResolver = null;
                _xmlDoc.Load(GetWebSitePath());
                  // Same exact, case-sensitive match as GetAccountSiteTemplateName: only "Account"
                  // selects the AccountSettings element.
                  if (entityName.Equals("Account"))
                  {
                      _sharepointSiteTitle = _xmlDoc.SelectSingleNode("//configuration/AccountSettings/AccountSharepointSiteTitle");
                  }
                  else
                  {
                      _sharepointSiteTitle = _xmlDoc.SelectSingleNode("//configuration/OpportunitySettings/OpportunitySharepointSiteTitle");
                  }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(ex);
                Logger.Instance.LogComment(ex.StackTrace);
            }
            return _sharepointSiteTitle.InnerText;
        }

        private static string PrivateGetSharepointSiteTitleAtrribute(string entityName)
        {
            try
            {
                _xmlDoc = new XmlDocument();
                _xmlDoc.XmlResolver = null;
                _xmlDoc.Load(GetWebSitePath());
                  if (entityName.Equals("Account"))
                  {
                      _sharepointSiteTitle = _xmlDoc.SelectSingleNode("//configuration/AccountSettings/AccountSharepointSiteTitle");
                  }
                  else
                  {
                      _sharepointSiteTitle = _xmlDoc.SelectSingleNode("//configuration/OpportunitySettings/OpportunitySharepointSiteTitle");
                  }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(ex);
                Logger.Instance.LogComment(ex.StackTrace);
            }
            // Same element as PrivateGetSharepointSiteTitle, but this returns its value attribute
            // instead of its text.
            return _sharepointSiteTitle.Attributes["value"].Value;
        }
       
        private static string PrivateGetSharepointSiteDesc(string entityName)
        {
            try
            {
                _xmlDoc = new XmlDocument();
                _xmlDoc.XmlResolver = null;
                _xmlDoc.Load(GetWebSitePath());

                 if (entityName.Equals("Account"))
                 {
                     _sharepointSiteDesc = _xmlDoc.SelectSingleNode("//configuration/AccountSettings/AccountSharepointSiteDesc");
                 }
                 else
                 {
                     _sharepointSiteDesc = _xmlDoc.SelectSingleNode("//configuration/OpportunitySettings/OpportunitySharepointSiteDesc");
                 }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(ex);
                Logger.Instance.LogComment(ex.StackTrace);
            }
            return _sharepointSiteDesc.InnerText;
        }

        private static string PrivateGetSharepointSiteDescAttributeValue(string entityName)
        {
            try
            {
                _xmlDoc = new XmlDocument();
                _xmlDoc.XmlResolver = null;
                _xmlDoc.Load(GetWebSitePath());

                if (entityName.Equals("Account"))
                {
                    _sharepointSiteDesc = _xmlDoc.SelectSingleNode("//configuration/AccountSettings/AccountSharepointSiteDesc");
                }
                else
                {
                    _sharepointSiteDesc = _xmlDoc.SelectSingleNode("//configuration/OpportunitySettings/OpportunitySharepointSiteDesc");
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(ex);
                Logger.Instance.LogComment(ex.StackTrace);
            }
            // Value attribute of the description element selected above.
            return _sharepointSiteDesc.Attributes["value"].Value;
        }

        /// <summary>
        /// Always reads the Account welcome element; it takes no entity name and so has no
        /// Opportunity branch.
        /// </summary>
        private static string PrivateGetSharepointSiteWelcomeMessage()
        {
            try
            {
                _xmlDoc = new XmlDocument();
                _xmlDoc.XmlResolver = null;
                _xmlDoc.Load(GetWebSitePath());
                _sharepointSiteWelcomeMsg = _xmlDoc.SelectSingleNode("//configuration/AccountSettings/AccountSharepointSiteWelcomeMSG");
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(ex);
                Logger.Instance.LogComment(ex.StackTrace);
            }
            return _sharepointSiteWelcomeMsg.InnerText;
        }

        private static string PrivateGetSharepointSitePathAttribute(string entityName)
        {
            try
            {
                _xmlDoc = new XmlDocument();
                _xmlDoc.XmlResolver = null;
                _xmlDoc.Load(GetWebSitePath());
                // Path elements keep their data as element text, which is returned below.
                if(entityName.Equals("Account"))
                    _sharepointPathNode = _xmlDoc.SelectSingleNode("//configuration/AccountSettings/AccountSharepointSitePath");
                else
                    _sharepointPathNode = _xmlDoc.SelectSingleNode("//configuration/OpportunitySettings/OpportunitySharepointSitePath");
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(ex);
                Logger.Instance.LogComment(ex.StackTrace);
            }
            return _sharepointPathNode.InnerText;
        }

        private static string PrivateGetSharepointSiteLogoUrl(string entityName)
        {
            try
            {

                _xmlDoc = new XmlDocument();
                _xmlDoc.XmlResolver = null;
                _xmlDoc.Load(GetWebSitePath());
                // Both logo readers select the same element; this one returns its value attribute,
                // which MOSSSiteCreator assigns to SiteLogoUrl.
                if (entityName.Equals("Account"))
                    _sharepointSiteLogoUrl = _xmlDoc.SelectSingleNode("//configuration/AccountSettings/AccountSharepointSiteLogo");
                else
                    _sharepointSiteLogoUrl = _xmlDoc.SelectSingleNode("//configuration/OpportunitySettings/OpportunitySharepointSiteLogo");
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(ex);
                Logger.Instance.LogComment(ex.StackTrace);
            }
            return _sharepointSiteLogoUrl.Attributes["value"].Value;
        }

        private static string PrivateGetSharepointSiteLogoUrlAtrribute(string entityName)
        {
            try
            {

                _xmlDoc = new XmlDocument();
                _xmlDoc.XmlResolver = null;
                _xmlDoc.Load(GetWebSitePath());
                if (entityName.Equals("Account"))
                    _sharepointSiteLogoUrl = _xmlDoc.SelectSingleNode("//configuration/AccountSettings/AccountSharepointSiteLogo");
                else
                    _sharepointSiteLogoUrl = _xmlDoc.SelectSingleNode("//configuration/OpportunitySettings/OpportunitySharepointSiteLogo");
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(ex);
                Logger.Instance.LogComment(ex.StackTrace);
            }
            // Returns the logo element's text, where the other logo reader returns its value
            // attribute.
            return _sharepointSiteLogoUrl.InnerText;
        }
    }
}
