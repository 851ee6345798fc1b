/*
 * Default settings for talking to the license server, plus reply types. SignedLicenseResponse adds
 * a nonce and timestamp to the validation result, and SignedResponseEnvelope pairs a payload
 * string with its signature.
 */
namespace Belvivex.App.Services.ops
{
    /// <summary>
    /// Internal settings for license server communication
    /// </summary>
    internal class LicenseServiceSettings
    {
        public string ServerUrl { get; set; } = ela.jfo.Ij();
        public bool EnableRequestSigning { get; set; } = true;
        /// <summary>
        /// Value is in seconds and defaults to 30.
        /// </summary>
        public int TimeoutSeconds { get; set; } = 30;
        public bool ValidateServerCertificate { get; set; } = true;
    }

    /// <summary>
    /// License validation response from server
    /// </summary>
    internal class SignedLicenseResponse : LicenseValidationResult
    {
        public string Nonce { get; set; } = string.Empty;
        public string Timestamp { get; set; } = string.Empty;
    }

    internal class SignedResponseEnvelope
    {
        public string Payload { get; set; } = string.Empty;
        public string Signature { get; set; } = string.Empty;
    }
}
