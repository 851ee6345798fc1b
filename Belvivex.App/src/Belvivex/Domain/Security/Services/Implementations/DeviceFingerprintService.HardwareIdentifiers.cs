using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace Belvivex.Domain.Security.Services.Implementations
{
    internal partial class DeviceFingerprintService
    {
        private const string Delimiter = "|";
        private const string FallbackSuffix = "_fallback";
        private const string RegistryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Cryptography";
        private const string RegistrySubKey = "MachineGuid";

        /// <summary>
        /// Hardware identifiers of this machine in a fixed order: machine name, processor count,
        /// and the physical addresses of the network adapters (sorted, loopback and empty ones left out).
        /// </summary>
        private static List<string> CollectHardwareIdentifiers()
        {
            var ids = new List<string>();
            ids.Add(Environment.MachineName);
            ids.Add(Environment.ProcessorCount.ToString());
            try
            {
                var macs = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .Select(n => n.GetPhysicalAddress()?.ToString())
                    .Where(m => !string.IsNullOrEmpty(m) && m.Trim('0').Length > 0)
                    .OrderBy(m => m, StringComparer.Ordinal);
                ids.AddRange(macs);
            }
            catch
            {
                // No adapter information: the other identifiers still count.
            }
            return ids;
        }
    }
}
