/*
 * Holds the data shapes for update checks, download progress, single-version info and version
 * lists. The three result classes carry server fields plus Nonce, Timestamp and Signature strings,
 * and each has a static Error factory that sets IsSuccess to false and fills ErrorMessage.
 * JsonIgnore keeps ErrorMessage out of JSON serialization. DownloadProgress stores byte counts and
 * a caller-supplied percent and formats them as text.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Belvivex.App.Services.ops
{
    internal class UpdateCheckResult
    {
        public string Message { get; set; } = "";

        public bool HasUpdate { get; set; }
        public string LatestVersion { get; set; } = "";
        public string DownloadUrl { get; set; } = "";

        public bool IsMandatory { get; set; }
        /// <summary>
        /// BackupUrl has no initializer, and neither does Notes, so both stay null when unset,
        /// unlike the empty-string defaults around them.
        /// </summary>
        public string BackupUrl { get; set; }
        public string FileSha256 { get; set; } = "";
        public string FileSignature { get; set; } = "";
        public string ChangeLog { get; set; } = "";
        public long FileSizeBytes { get; set; }
        public string Notes { get; set; }
        public DateTime ReleaseDate { get; set; }
        public string Nonce { get; set; } = "";
        public string Timestamp { get; set; } = "";
        public string Signature { get; set; } = "";

        [JsonIgnore]
        public string ErrorMessage { get; private set; } = "";

        /// <summary>
        /// The private setter plus JsonIgnore means deserialization never sets this, so a parsed
        /// response keeps the default true and only Error makes it false.
        /// </summary>
        [JsonIgnore]
        public bool IsSuccess { get; private set; } = true;

        /// <summary>
        /// Unlike the other two Error factories, this one leaves Message empty rather than copying
        /// the text into it.
        /// </summary>
        public static UpdateCheckResult Error(string message) => new()
        {
            IsSuccess = false,
            ErrorMessage = message,
            HasUpdate = false
        };
    }

    public class DownloadProgress
    {
        public long BytesReceived { get; set; }
        public long TotalBytes { get; set; }
        public double Percent { get; set; }

        /// <summary>
        /// Both counts are divided by 1024 twice. For example, 5242880 of 10485760 bytes at Percent
        /// 50 gives "5.00 MB / 10.00 MB (50.0%)" under a culture that uses '.' for decimals.
        /// </summary>
        public string FormattedText =>
            $"{(BytesReceived / 1024.0 / 1024):F2} MB / {(TotalBytes / 1024.0 / 1024):F2} MB ({Percent:F1}%)";
    }

    internal class VersionInfoResult
    {
        /// <summary>
        /// This IsSuccess has a public setter and no JsonIgnore, so a JSON payload can set it.
        /// </summary>
        public bool IsSuccess { get; set; } = true;
        public string Message { get; set; } = "";
        public string LatestVersion { get; set; } = "";
        public string ChangeLog { get; set; } = "";
        public DateTime ReleaseDate { get; set; }
        public string Notes { get; set; }
        public long FileSizeBytes { get; set; }

        public string Nonce { get; set; } = "";
        public string Timestamp { get; set; } = "";
        public string Signature { get; set; } = "";

        [JsonIgnore]
        public string ErrorMessage { get; set; } = "";

        public static VersionInfoResult Error(string message) => new()
        {
            IsSuccess = false,
            ErrorMessage = message,
            Message = message
        };
    }

    internal class SoftwareUpdateListItem
    {
        public string Version { get; set; } = "";
        public DateTime ReleaseDate { get; set; }
        public long FileSizeBytes { get; set; }
        public bool IsMandatory { get; set; }
    }

    internal class SoftwareUpdateListResult
    {
        public bool IsSuccess { get; set; } = true;
        public string Message { get; set; } = "";
        /// <summary>
        /// Starts as an empty list, so it is non-null when the JSON omits the field.
        /// </summary>
        public List<SoftwareUpdateListItem> Versions { get; set; } = new();

        public string Nonce { get; set; } = "";
        public string Timestamp { get; set; } = "";
        public string Signature { get; set; } = "";

        [JsonIgnore]
        public string ErrorMessage { get; set; } = "";

        public static SoftwareUpdateListResult Error(string message) => new()
        {
            IsSuccess = false,
            ErrorMessage = message,
            Message = message
        };
    }
}
