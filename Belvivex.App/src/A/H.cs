using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace A
{
    /// <summary>
    /// Names of the network domain this machine belongs to; Belvivex.App.Utilities.Licensing.LocalLicenseCache binds its stored
    /// licence to them.
    /// </summary>
    internal class H
    {
        /// <summary>Root domain of this machine (DNS domain, else the Windows/NetBIOS domain).</summary>
        public string A()
        {
            string domain = null;
            try { domain = IPGlobalProperties.GetIPGlobalProperties().DomainName; } catch { }
            if (string.IsNullOrWhiteSpace(domain)) domain = Environment.UserDomainName;
            return string.IsNullOrWhiteSpace(domain) ? Environment.MachineName : domain.Trim().ToLowerInvariant();
        }

        /// <summary>All names that identify this machine's domain: root domain, user domain, host name.</summary>
        public List<string> B()
        {
            var names = new List<string>();
            void Add(string value) { if (!string.IsNullOrWhiteSpace(value)) names.Add(value.Trim().ToLowerInvariant()); }
            Add(A());
            Add(Environment.UserDomainName);
            try { Add(IPGlobalProperties.GetIPGlobalProperties().HostName); } catch { }
            Add(Environment.MachineName);
            return names.Distinct().ToList();
        }
    }
}
