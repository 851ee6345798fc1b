using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace Belvivex.App.Services.ops
{
    /// <summary>
    /// Local license cache for offline access (encrypted storage)
    /// </summary>
    internal class LicenseLocalData
    {
        /// <summary>
        /// When left unset, ExpiryDate and SavedAt are DateTime.MinValue.
        /// </summary>
        public DateTime ExpiryDate { get; set; }
        /// <summary>
        /// This defaults to 2, like LicenseInfo.MaxMobileUsers, so a cache written without this
        /// field allows the same number of mobile users.
        /// </summary>
        public int MaxMobileUsers { get; set; } = 2;
        public string HardwareId { get; set; } = string.Empty;
        /// <summary>
        /// DaysRemainingAtSave is written alongside SavedAt and reflects the day of saving, not the
        /// current day.
        /// </summary>
        public int DaysRemainingAtSave { get; set; }
        public DateTime SavedAt { get; set; }
        public string PhoneNumber { get; set; } = string.Empty;
        public string UserName { get; set; } = ela.jfo.Y();
        public string CompanyName { get; set; } = ela.jfo.Y();

        /// <summary>
        /// Server-issued signature for tamper detection.
        /// If this is null or empty, the cache is either from an old version or hasn't been signed.
        /// </summary>
        public string ServerSignature { get; set; } = ela.jfo.Y();

        /// <summary>
        /// Canonical JSON payload that was signed by server.
        /// Must be preserved exactly for signature verification.
        /// </summary>
        public string SignedPayloadJson { get; set; } = ela.jfo.Y();
    }

    /// <summary>
    /// License expiry status for UI notifications
    /// </summary>
    internal class LicenseExpiryStatus
    {
        public bool IsNearingExpiry { get; set; }
        public int DaysRemaining { get; set; }
        public DateTime ExpirationDate { get; set; }
        public LicenseExpiryLevel Level { get; set; }
        public string WarningMessage { get; set; } = string.Empty;
    }
}
