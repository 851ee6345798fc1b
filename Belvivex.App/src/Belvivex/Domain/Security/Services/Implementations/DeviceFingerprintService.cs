/*
 * Produces a stable, URL-safe device identifier by SHA-256 hashing the collected hardware
 * identifiers. If none are collected or collection throws, it falls back to a registry value, and
 * then to the machine and user names. All three paths end in the same hash-and-encode step: base64
 * with '/' and '+' swapped for '_' and '-' and padding removed, which gives a 43-character string.
 */
using Belvivex.Domain.Security.Services.Interfaces;
using Microsoft.Win32;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Runtime.Versioning;

namespace Belvivex.Domain.Security.Services.Implementations
{
    /// <summary>
    /// Servicio de fingerprint del dispositivo
    /// </summary>
    internal partial class DeviceFingerprintService : IDeviceFingerprintService
    {
        /// <summary>
        /// Fingerprint basado en hardware
        /// </summary>
        public string GetDeviceFingerprint()
        {
            try
            {
                var hardwareId = CollectHardwareIdentifiers();

                // An empty collection goes to the fallback instead of being hashed, since hashing
                // the empty joined string would give every such device the same fingerprint.
                if (!hardwareId.Any())
                    return GetFallbackFingerprint();

                var combinedString = string.Join(Delimiter, hardwareId);
                using var sha256 = SHA256.Create();
                var hashBytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(combinedString));
                // SHA-256 yields 32 bytes, which encode to 44 base64 characters ending in one '='.
                // Stripping it leaves 43 characters.
                return Convert.ToBase64String(hashBytes)
                    .Replace("/", "_")
                    .Replace("+", "-")
                    .Replace("=", "");
            }
            catch
            {
                // Any exception, including one from CollectHardwareIdentifiers, is swallowed and
                // routed to the fallback chain.
                return GetFallbackFingerprint();
            }
        }

        private static string GetFallbackFingerprint()
        {
            try
            {
                // Registry.GetValue returns null when the key itself is absent, and the "_"
                // default when the key exists but the named value does not. In that second case
                // "_" is what gets hashed.
                var machineGuid = Registry.GetValue(RegistryPath, RegistrySubKey, "_")?.ToString();
                if (!string.IsNullOrEmpty(machineGuid))
                {
                    var toHash = machineGuid + FallbackSuffix;
                    using var sha256 = SHA256.Create();
                    var hashBytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(toHash));
                    return Convert.ToBase64String(hashBytes)
                        .Replace("/", "_")
                        .Replace("+", "-")
                        .Replace("=", "");
                }
            }
            catch
            {
                // Registry no disponible - fallthrough to machine/user fallback
            }

            // This is the last resort, so the identifier changes if the machine is renamed or
            // another user runs the program.
            var fallback = Environment.MachineName + Delimiter + Environment.UserName + FallbackSuffix;
            using var fallbackSha256 = SHA256.Create();
            return Convert.ToBase64String(fallbackSha256.ComputeHash(Encoding.UTF8.GetBytes(fallback)))
                .Replace("/", "_")
                .Replace("+", "-")
                .Replace("=", "");
        }

        public string GetDeviceName() => Environment.MachineName;
    }
}
