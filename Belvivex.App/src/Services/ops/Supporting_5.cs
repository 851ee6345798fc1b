/*
 * Data shapes for a license server's validation reply: whether the license is valid, a message,
 * optional user and license details, a count of active licenses and an optional pending request
 * id. Read-only shortcuts reach into the nested objects and are marked JsonIgnore, so
 * System.Text.Json neither writes nor reads them.
 */
using System;
using System.Text.Json.Serialization;

namespace Belvivex.App.Services.ops
{
    /// <summary>
    /// License validation response from server
    /// </summary>
    internal class LicenseValidationResult
    {
        public bool IsValid { get; set; }
        public string Message { get; set; } = string.Empty;

        /// <summary>
        /// Both nested objects may be null. The shortcuts below then fall back to 2 mobile users, 0
        /// days remaining, and null names.
        /// </summary>
        public UserInfo? UserInfo { get; set; }
        public LicenseInfo? LicenseInfo { get; set; }
        public int TotalActiveLicenses { get; set; }
        public long? PendingRequestId { get; set; }

        // Convenience properties
        [JsonIgnore] public int MaxMobileUsers => LicenseInfo?.MaxMobileUsers ?? 2;
        [JsonIgnore] public string? UserName => UserInfo?.FullName;
        [JsonIgnore] public string? CompanyName => UserInfo?.CompanyName;
        /// <summary>
        /// A reply without LicenseInfo reads as 0 days left rather than failing.
        /// </summary>
        [JsonIgnore] public int DaysRemaining => LicenseInfo?.DaysRemaining ?? 0;
    }

    /// <summary>
    /// User information from license server
    /// </summary>
    internal class UserInfo
    {
        public string FullName { get; set; } = string.Empty;
        public string PhoneNumber { get; set; } = string.Empty;
        public string Email { get; set; } = string.Empty;
        public string CompanyName { get; set; } = string.Empty;
    }

    /// <summary>
    /// License details from server
    /// </summary>
    internal class LicenseInfo
    {
        public string HardwareId { get; set; } = string.Empty;
        public DateTime ExpirationDate { get; set; }
        public int DaysRemaining { get; set; }
        public bool IsExpired { get; set; }
        /// <summary>
        /// The default of 2 matches the MaxMobileUsers fallback in LicenseValidationResult.
        /// </summary>
        public int MaxMobileUsers { get; set; } = 2;
        public DateTime CreatedAt { get; set; }
        public DateTime? LastUsedAt { get; set; }
    }
}
