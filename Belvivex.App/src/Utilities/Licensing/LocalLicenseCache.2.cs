/*
 * Saves a device licence: the values are gathered into an anonymous object and serialized to JSON.
 * The JSON is signed with ComputeSignature and encrypted with Encrypt, and both results are
 * written under a key in the current user's registry. Any exception is logged by type name only
 * and returned as false, so callers get a plain success flag.
 */
using System.Text.Json;
using A;
using Microsoft.Win32;

namespace Belvivex.App.Utilities.Licensing
{
    internal static partial class LocalLicenseCache
    {
        /// <summary>
        /// Stores the server-signed licence of this device (the fields of LicenseLocalData) in the same
        /// encrypted, HMAC-protected store as the other Save; Load returns it as the data element.
        /// </summary>
        internal static bool SaveDeviceLicense(
            string hardwareId,
            string phoneNumber,
            string userName,
            string companyName,
            DateTime expiryDate,
            int daysRemainingAtSave,
            string signedPayloadJson,
            string serverSignature,
            int maxMobileUsers)
        {
            try
            {
                // The member names here, including schemaVersion with the value 3, become the JSON
                // keys as written. Renaming one changes the stored format.
                var payload = new
                {
                    allowedDomains = new H().B(),
                    HardwareId = hardwareId,
                    PhoneNumber = phoneNumber,
                    UserName = userName,
                    CompanyName = companyName,
                    ExpiryDate = expiryDate,
                    DaysRemainingAtSave = daysRemainingAtSave,
                    SavedAt = DateTime.UtcNow,
                    MaxMobileUsers = maxMobileUsers,
                    SignedPayloadJson = signedPayloadJson ?? string.Empty,
                    ServerSignature = serverSignature ?? string.Empty,
                    schemaVersion = 3
                };
                string json = JsonSerializer.Serialize(payload);
                // The signature covers the plain JSON, not the encrypted text.
                string signature = ComputeSignature(json);
                string encryptedData = Encrypt(json);
                // CreateSubKey opens the key, creating it if needed, for writing. A null result
                // returns false before anything is written.
                using var key = Registry.CurrentUser.CreateSubKey(GetRegistryKeyPath(), true);
                if (key == null) return false;
                key.SetValue(_dataValueName, encryptedData, RegistryValueKind.String);
                key.SetValue(_signatureValueName, signature, RegistryValueKind.String);
                // The server signature is written to its own value only when one is given.
                // Otherwise any value already stored under that name is left in place.
                if (!string.IsNullOrEmpty(serverSignature))
                    key.SetValue(_serverSignatureValueName, serverSignature, RegistryValueKind.String);
                return true;
            }
            catch (Exception ex)
            {
                Belvivex.App.Utilities.Logger.AppLogger.LogError(_logPrefix + ex.GetType().Name);
                return false;
            }
        }
    }
}
