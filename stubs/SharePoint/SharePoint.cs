// Stand-in for SharePoint's server object model (Microsoft.SharePoint.dll), which no registry
// serves; on a real SharePoint host the real assembly takes its place. It holds only the members
// that src/ calls. The farm is this machine and lives in memory for the life of the process: one
// virtual server, at http://localhost/, index 0.
using System;
using System.Collections.Generic;

namespace Microsoft.SharePoint.Administration
{
    public class SPGlobalAdmin
    {
        private static readonly SPVirtualServer[] _farm = { new SPVirtualServer(new Uri("http://localhost/")) };

        public SPVirtualServer[] VirtualServers
        {
            get { return _farm; }
        }

        public SPVirtualServer OpenVirtualServer(Uri url)
        {
            return Array.Find(_farm, server => server.Url.Equals(url));
        }
    }

    public class SPVirtualServer
    {
        internal readonly Uri Url;
        private readonly SPSiteCollection _sites;

        internal SPVirtualServer(Uri url)
        {
            Url = url;
            _sites = new SPSiteCollection(url);
        }

        public SPSiteCollection Sites
        {
            get { return _sites; }
        }
    }
}

namespace Microsoft.SharePoint
{
    public class SPSiteCollection
    {
        private readonly Uri _serverUrl;
        private readonly List<SPSite> _sites = new List<SPSite>();

        internal SPSiteCollection(Uri serverUrl)
        {
            _serverUrl = serverUrl;
        }

        public int Count
        {
            get { return _sites.Count; }
        }

        public SPSite this[int index]
        {
            get { return _sites[index]; }
        }

        /// <summary>
        /// The URL is relative to the virtual server, such as "sites/acme", or absolute.
        /// </summary>
        public SPSite this[string url]
        {
            get
            {
                SPSite site = Find(url);
                if (site == null)
                    throw new ArgumentException("There is no site collection at " + url);
                return site;
            }
        }

        public SPSite Add(string url, string title, string description, int lcid, string template,
            string ownerLogin, string ownerName, string ownerEmail)
        {
            if (Find(url) != null)
                throw new ArgumentException("A site collection already exists at " + url);
            SPSite site = new SPSite(new Uri(_serverUrl, url).AbsoluteUri);
            _sites.Add(site);
            return site;
        }

        private SPSite Find(string url)
        {
            string absoluteUrl = new Uri(_serverUrl, url).AbsoluteUri;
            return _sites.Find(site => site.Url == absoluteUrl);
        }
    }

    public class SPSite : IDisposable
    {
        private readonly string _url;
        internal string SavedLogoUrl;

        internal SPSite(string url)
        {
            _url = url;
        }

        public string Url
        {
            get { return _url; }
        }

        /// <summary>
        /// A new web object each time: a change shows in later lookups only once Update() saves it.
        /// </summary>
        public SPWeb RootWeb
        {
            get { return new SPWeb(this); }
        }

        /// <summary>
        /// The farm lives in memory, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class SPWeb
    {
        private readonly SPSite _site;

        internal SPWeb(SPSite site)
        {
            _site = site;
            SiteLogoUrl = site.SavedLogoUrl;
        }

        public string Url
        {
            get { return _site.Url; }
        }

        public bool AllowUnsafeUpdates { get; set; }

        public string SiteLogoUrl { get; set; }

        public void Update()
        {
            _site.SavedLogoUrl = SiteLogoUrl;
        }
    }
}

namespace Microsoft.SharePoint.Utilities
{
    /// <summary>
    /// src/ only names this namespace in a using; a namespace exists in an assembly only through a type.
    /// </summary>
    public static class SPUtility
    {
    }
}
