/*
 * Builds a throwaway CRM server layout once per run, then checks what the library reads from it
 * and does with it. The static constructor writes the registry keys, the copied settings file and
 * the current folder. The instance constructor gives each test an empty log, so its assertions see
 * only that test's lines. The in-memory SharePoint farm is static, so site collections added by
 * one test stay for later ones. That is why each site test uses its own site names.
 */
using System;
using System.IO;
using Microsoft.SharePoint.Administration;
using Microsoft.Win32;
using Xunit;

namespace Daldetor.CRMMOSSIntegration.Utils.Tests
{
    /// <summary>
    /// Runs the library as the CRM server does: Mono's registry, kept in a folder of the test's own,
    /// names a CRM web site folder whose Server\bin\assembly holds the shipped settings file, and the
    /// current folder holds the log file that the settings name.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// A new GUID folder per run keeps this run's registry, settings file and log apart from
        /// earlier runs.
        /// </summary>
        private static readonly string _folder = Path.Combine(Path.GetTempPath(), "crmmoss-" + Guid.NewGuid().ToString("N"));
        private const string LogFile = "CRM_MOSS_Integration.log";

        /// <summary>
        /// Runs once, before the first test, so every test shares one registry and one current
        /// folder.
        /// </summary>
        static JobTests()
        {
            string assemblyFolder = Path.Combine(_folder, "Server", "bin", "assembly");
            Directory.CreateDirectory(assemblyFolder);
            // The settings file is taken from the build output folder. File.Copy would throw if
            // the target existed, which the fresh folder prevents.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CRM_MOSS_Integration.config"),
                Path.Combine(assemblyFolder, "CRM_MOSS_Integration.config"));
            // Set before Registry.LocalMachine is first touched, so the keys below are written
            // under the test folder.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(_folder, "registry"));
            RegistryKey crmKey = Registry.LocalMachine.CreateSubKey("SOFTWARE\\MICROSOFT\\MSCRM");
            // The CRMWeb folder is never created. The settings-path test expects
            // Server\bin\assembly directly under _folder, not under CRMWeb, and uses Windows
            // separators on every platform.
            crmKey.SetValue("WebSitePath", _folder + "\\CRMWeb");
            crmKey.SetValue("ServerUrl", "http://localhost:5555/MSCRMServices");
            crmKey.Close();
            // Lets the relative LogFile name resolve inside the test folder, both here and
            // wherever the settings name it.
            Environment.CurrentDirectory = _folder;
        }

        public JobTests()
        {
            // xUnit builds a new instance per test, so each test starts with an existing, empty
            // log file.
            File.WriteAllText(LogFile, string.Empty);
        }

        private static string Logo(string siteName)
        {
            return new SPGlobalAdmin().OpenVirtualServer(new Uri("http://localhost/")).Sites["sites/" + siteName].RootWeb.SiteLogoUrl;
        }

        [Fact]
        public void LocatesSettingsFileAndCrmServiceFromRegistry()
        {
            Assert.Equal(_folder + "\\Server\\bin\\assembly\\CRM_MOSS_Integration.config", ConfigurationReader.GetWebSitePath());
            // The expected URL is the registry's ServerUrl with "/2006/Crmservice.asmx" appended.
            Assert.Equal("http://localhost:5555/MSCRMServices/2006/Crmservice.asmx", ConfigurationReader.GetCrmserviceURL());
        }

        [Fact]
        public void ReadsCrmAttributeNames()
        {
            Assert.Equal("name", ConfigurationReader.GetAccountAttributeName());
            Assert.Equal("new_sharepointsiteurl", ConfigurationReader.GetAccountSharepointAttributeName());
            Assert.Equal("name", ConfigurationReader.GetOpportunityAttributeName());
            Assert.Equal("new_sharepointsiteurl", ConfigurationReader.GetOpportunitySharepointAttributeName());
        }

        [Fact]
        public void ReadsSharepointSettings()
        {
            Assert.Equal("0", ConfigurationReader.GetVirtualServerIndex());
            Assert.Equal("http://localhost/sites/", ConfigurationReader.GetRootFolderSiteName());
            Assert.Equal("LOCALHOST\\Administrator", ConfigurationReader.GetSystemAdminSite());
            Assert.Equal("Administrator", ConfigurationReader.GetSystemAdminName());
            Assert.Equal("administrator@localhost", ConfigurationReader.GetSystemAdminEmailId());
            Assert.Equal("change-me", ConfigurationReader.GetSystemAdminPwd());
            Assert.Equal("LOCALHOST", ConfigurationReader.GetSystemDomainName());
            Assert.EndsWith("\\BIN\\stsadm.exe", ConfigurationReader.GetSTSAdmExeValue());
            Assert.Equal("http://localhost/", ConfigurationReader.GetSharepointServerURL());
            Assert.Equal("http://localhost/", ConfigurationReader.GetSharepointSiteUrl());
            Assert.Equal(LogFile, ConfigurationReader.GetLogFilePath());
        }

        [Fact]
        public void ReadsSiteSettingsOfAccountForAccountOnlyAndOfOpportunityForAnyOtherEntity()
        {
            Assert.Equal("STS#0", ConfigurationReader.GetAccountSiteTemplateName("Account"));
            Assert.Equal("Account site", ConfigurationReader.GetSharepointSiteTitle("Account"));
            Assert.Equal("Account site", ConfigurationReader.GetSharepointSiteTitleAtrribute("Account"));
            Assert.Equal("Documents and discussions of the account", ConfigurationReader.GetSharepointSiteDesc("Account"));
            Assert.Equal("Documents and discussions of the account", ConfigurationReader.GetSharepointSiteDescAttributeValue("Account"));
            Assert.Equal("http://localhost/sites/", ConfigurationReader.GetSharepointSitePathAttribute("Account"));
            Assert.Equal("http://localhost/_layouts/images/account.gif", ConfigurationReader.GetSharepointSiteLogoUrl("Account"));
            Assert.Equal("http://localhost/_layouts/images/account.gif", ConfigurationReader.GetSharepointSiteLogoUrlAtrribute("Account"));
            // "account" in lower case gets the Opportunity values, so the entity match is
            // case-sensitive and every other name falls through to Opportunity.
            foreach (string entityName in new[] { "Opportunity", "account" })
            {
                Assert.Equal("STS#1", ConfigurationReader.GetAccountSiteTemplateName(entityName));
                Assert.Equal("Opportunity site", ConfigurationReader.GetSharepointSiteTitle(entityName));
                Assert.Equal("Documents and discussions of the opportunity", ConfigurationReader.GetSharepointSiteDescAttributeValue(entityName));
                Assert.Equal("http://localhost/_layouts/images/opportunity.gif", ConfigurationReader.GetSharepointSiteLogoUrlAtrribute(entityName));
            }
        }

        [Fact]
        public void LogsToExistingFileOnlyAndNeverCreatesIt()
        {
            Logger.Instance.LogComment("a comment");
            Logger.Instance.LogError(new InvalidOperationException("an error"));
            Assert.Equal(new[] { "a comment", "an error" }, File.ReadAllLines(LogFile));

            // Once the file is deleted, a later log call must neither recreate it nor throw.
            File.Delete(LogFile);
            Logger.Instance.LogComment("lost");
            Assert.False(File.Exists(LogFile));
        }

        [Fact]
        public void CreatesSiteWithEntityLogoAndLogsIt()
        {
            Assert.Equal("http://localhost/sites/newsite", MOSSSiteCreator.CreateOrganizationSite("Opportunity", "newsite"));
            Assert.Equal("newsite", MOSSSiteCreator.newSiteName);
            // A non-null logo here means the entity's logo URL was saved with Update, not only
            // assigned.
            Assert.Equal("http://localhost/_layouts/images/opportunity.gif", Logo("newsite"));
            Assert.Contains("Just After site Creation", File.ReadAllLines(LogFile));
        }

        [Fact]
        public void TakenSiteNameGetsNumberAfterIt()
        {
            MOSSSiteCreator.CreateOrganizationSite("Account", "taken");
            // The second request finds "taken" in use, so the name gets digits appended, for
            // example "taken1". The pattern checks only that digits follow.
            string siteUrl = MOSSSiteCreator.CreateOrganizationSite("Account", "taken");

            Assert.Matches("^taken[0-9]+$", MOSSSiteCreator.newSiteName);
            Assert.Equal("http://localhost/sites/" + MOSSSiteCreator.newSiteName, siteUrl);
            Assert.Equal("http://localhost/_layouts/images/account.gif", Logo(MOSSSiteCreator.newSiteName));
        }

        [Fact]
        public void FailedCreationReturnsEmptyAndIsLogged()
        {
            // Only the last segment of an existing URL is compared with the name, so a name with a
            // slash is not seen as taken and the second Add is refused.
            MOSSSiteCreator.CreateOrganizationSite("Account", "team/failing");
            // Clearing the log here leaves only the second call's entries for the assertions
            // below.
            File.WriteAllText(LogFile, string.Empty);

            Assert.Equal(string.Empty, MOSSSiteCreator.CreateOrganizationSite("Account", "team/failing"));
            Assert.DoesNotContain("Just After site Creation", File.ReadAllLines(LogFile));
            // This is the message of the ArgumentException from SPSiteCollection.Add, which the
            // library is expected to write to the log.
            Assert.Contains("A site collection already exists at http://localhost/sites/team/failing", File.ReadAllLines(LogFile));
        }
    }
}
