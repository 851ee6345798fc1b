/*
 * Validates the desktop license against a remote server and keeps a signed copy on disk for
 * offline use. Each online check sends the device fingerprint, the phone number, a fresh nonce and
 * a Unix timestamp, optionally signed with an embedded client RSA key. A response is accepted only
 * if its base64 payload verifies against the embedded server public key and echoes the same nonce
 * and timestamp. A successful check fills Session and stores the payload and signature through
 * LocalLicenseCache, and CheckLocalStore later re-verifies that signature and recomputes expiry,
 * remaining days and the time since the signed check. The parameterless A and a try Session and
 * then the local store, and A finally falls back to an online check; B, C and b read from Session
 * first and the local store second, writing what they find back into Session.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Proxies;
using Belvivex.App.Services.ops;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Ops;
using Belvivex.App.Utilities.Licensing;
using Belvivex.Domain.Security.Services.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace A
{
    /// <summary>
    /// Both the online checks and the offline checks live in this one instance, and they share the
    /// two keys loaded once in the constructor.
    /// </summary>
    internal class I : F
    {
        #region Fields

        /// <summary>
        /// Supplies the device fingerprint used in requests, compared against the signed license's
        /// HardwareId, and passed to Session when a cached license is restored.
        /// </summary>
        private readonly IDeviceFingerprintService _hardwareIdProvider;
        private readonly HttpClient _httpClient;
        /// <summary>
        /// Options value captured once in the constructor; ServerUrl is the fallback address when
        /// no f service yields one.
        /// </summary>
        private readonly LicenseServiceSettings _settings;

        /// <summary>
        /// DER-encoded SubjectPublicKeyInfo bytes rather than an RSA object, so VerifySignature
        /// imports a fresh, disposed RSA instance on each call. Null means no signed response or
        /// cached license can ever be accepted.
        /// </summary>
        private readonly byte[] _serverPublicKey;
        /// <summary>
        /// Kept for the lifetime of this instance and used only by CreateClientProof; null makes
        /// every request go out without a real client proof.
        /// </summary>
        private readonly RSA _clientPrivateKey;
        /// <summary>
        /// Read from settings once at construction, so changes to the options afterwards do not
        /// switch signing on or off.
        /// </summary>
        private readonly bool _requestSigningEnabled;
        /// <summary>
        /// Upper bound, in days since the signed server check, that CheckLocalStore allows before
        /// it reports OfflineTtl and demands a new server check.
        /// </summary>
        private const int MaxOfflineDays = 7;

        #endregion Fields

        /// <summary>
        /// Shared by every deserialization here; case-insensitive matching lets server JSON in
        /// either camelCase or PascalCase bind to the DTO properties.
        /// </summary>
        private static readonly JsonSerializerOptions JsonOptions = new() { PropertyNameCaseInsensitive = true };

        #region Constructor

        /// <summary>
        /// Key loading happens at construction and never throws out of here: a missing or
        /// unreadable key only logs, and the instance is still built in a degraded state.
        /// </summary>
        public I(IDeviceFingerprintService hardwareIdProvider, HttpClient httpClient, IOptions<LicenseServiceSettings> settings)
        {
            _hardwareIdProvider = hardwareIdProvider;
            _httpClient = httpClient;
            _settings = settings.Value;
            _requestSigningEnabled = _settings.EnableRequestSigning;
            // LoadServerPublicKey and LoadClientPrivateKey each return null on any failure, which
            // the two checks below turn into log entries.
            _serverPublicKey = LoadServerPublicKey();
            _clientPrivateKey = LoadClientPrivateKey();

            if (_serverPublicKey == null)
            {
                AppLogger.LogSafe(My.LicenseServiceEx_ResourcePublicKeyNotFound);
            }

            if (_clientPrivateKey == null)
            {
                AppLogger.LogSafe(My.LicenseServiceEx_ResourcePrivateKeyNotFound);
            }
        }

        /// <summary>
        /// PEM کلید عمومی سرور را از resource می‌خواند و به SubjectPublicKeyInfo تبدیل می‌کند.
        /// </summary>
        private byte[]? LoadServerPublicKey()
        {
            try
            {
                var assembly = typeof(I).Assembly;
                // The first embedded resource whose name ends with the configured file name wins,
                // so the folder or namespace prefix of the resource does not matter.
                var resourceName = assembly.GetManifestResourceNames().FirstOrDefault(x => x.EndsWith(My.LicenseServiceEx_ResourcePublicKeyFileName));
                if (string.IsNullOrEmpty(resourceName)) return null;

                // The null-forgiving operator holds because the name was taken from this same
                // assembly's resource list.
                using var stream = assembly.GetManifestResourceStream(resourceName)!;
                using var reader = new StreamReader(stream);
                var pem = reader.ReadToEnd();
                // The temporary RSA object only converts PEM into SubjectPublicKeyInfo bytes and
                // is disposed on return; the exported bytes are what the instance keeps.
                using var rsa = RSA.Create();
                rsa.ImportFromPem(pem.AsSpan());
                return rsa.ExportSubjectPublicKeyInfo();
            }
            catch (Exception ex)
            {
                AppLogger.LogSafe(My.LicenseServiceEx_ErrorLoadingPublicKey + ex.GetType().Name);
                return null;
            }
        }

        /// <summary>
        /// کلید خصوصی کلاینت را از resource می‌خواند.
        /// </summary>
        private RSA? LoadClientPrivateKey()
        {
            try
            {
                var assembly = typeof(I).Assembly;
                // Same suffix lookup as the public key, but the RSA object is returned undisposed
                // because it must keep signing requests.
                var resourceName = assembly.GetManifestResourceNames().FirstOrDefault(x => x.EndsWith(My.LicenseServiceEx_ResourcePrivateKeyFileName));
                if (string.IsNullOrEmpty(resourceName)) return null;

                using var stream = assembly.GetManifestResourceStream(resourceName)!;
                using var reader = new StreamReader(stream);
                var pem = reader.ReadToEnd();
                var rsa = RSA.Create();
                rsa.ImportFromPem(pem.AsSpan());
                return rsa;
            }
            catch (Exception ex)
            {
                AppLogger.LogSafe(My.LicenseServiceEx_ErrorLoadingPrivateKey + ex.GetType().Name);
                return null;
            }
        }

        /// <summary>
        /// پارامترهای درخواست را با کلید خصوصی کلاینت امضا می‌کند.
        /// </summary>
        private string CreateClientProof(string hardwareId, string phoneNumber, string nonce, string timestamp)
        {
            // When signing is turned off or the key is missing, the request still goes out and
            // carries the LicenseServiceEx_Empty value as its clientProof; only a missing key is
            // logged.
            if (!_requestSigningEnabled || _clientPrivateKey == null)
            {
                if (_clientPrivateKey == null) AppLogger.LogSafe(My.LicenseServiceEx_PrivateKeyNotLoadedNoSigning);
                return My.LicenseServiceEx_Empty;
            }
            try
            {
                // The signed text joins the four values with pipes in this fixed order, for
                // example "H|P|N|T"; the server can only verify the proof if it rebuilds exactly
                // the same string.
                var data = $"{hardwareId}|{phoneNumber}|{nonce}|{timestamp}";
                var dataBytes = Encoding.UTF8.GetBytes(data);
                // RSA PKCS#1 v1.5 over a SHA-256 hash; the base64 result is URI-escaped by the
                // callers because it can contain '+', '/' and '='.
                var signature = _clientPrivateKey.SignData(dataBytes, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                return Convert.ToBase64String(signature);
            }
            catch (Exception ex)
            {
                // A signing failure is downgraded to an unsigned request instead of aborting
                // validation.
                AppLogger.LogSafe(My.LicenseServiceEx_ErrorSigningResponse + ex.GetType().Name);
                return My.LicenseServiceEx_Empty;
            }
        }

        /// <summary>
        /// تأیید امضای پاسخ با کلید عمومی server (SubjectPublicKeyInfo binary).
        /// </summary>
        private bool VerifySignature(byte[] data, string signatureBase64, byte[] publicKey)
        {
            try
            {
                // An empty payload, a missing key or a blank signature is rejected before any
                // crypto work, so every failure here comes back as false rather than an exception.
                if (data == null || data.Length == 0 || publicKey == null || publicKey.Length == 0 || string.IsNullOrWhiteSpace(signatureBase64))
                {
                    AppLogger.LogSafe(My.LicenseServiceEx_InvalidParametersVerifySignatureReturnsFalse);
                    return false;
                }

                using var rsa = RSA.Create();
                // The second out value, the number of bytes read, is not needed because the whole
                // array is a single key.
                rsa.ImportSubjectPublicKeyInfo(publicKey, out _);

                // Malformed base64 throws FormatException, which the catch below turns into false.
                var signature = Convert.FromBase64String(signatureBase64);
                // Must use the same hash and padding as the server's signing side, SHA-256 with
                // PKCS#1 v1.5, or every valid response fails.
                var isValid = rsa.VerifyData(data, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);

                if (!isValid) AppLogger.LogSafe(My.LicenseServiceEx_SignatureVerificationFailedInvalidSignature);
                return isValid;
            }
            catch (Exception ex)
            {
                AppLogger.LogSafe(My.LicenseServiceEx_ErrorVerifyingSignature + ex.GetType().Name);
                return false;
            }
        }

        /// <summary>
        /// بررسی و deserialize پاسخ امضاشده (base64(payload) + signature).
        /// </summary>
        private bool TryReadSignedResponse(string json, out SignedLicenseResponse? result, out string payload, out string signature)
        {
            result = null;
            payload = string.Empty;
            signature = string.Empty;
            try
            {
                // The envelope holds Payload, the base64 of the signed JSON bytes, and Signature;
                // only after the signature checks out is the decoded payload itself parsed.
                var envelope = JsonSerializer.Deserialize<SignedResponseEnvelope>(json, JsonOptions);
                if (envelope == null || string.IsNullOrWhiteSpace(envelope.Payload) || string.IsNullOrWhiteSpace(envelope.Signature))
                {
                    AppLogger.LogSafe(My.LicenseServiceEx_InvalidSignedEnvelopeFormat);
                    return false;
                }

                // The signature covers these exact decoded bytes, so verification happens before
                // any UTF-8 or JSON interpretation.
                var payloadBytes = Convert.FromBase64String(envelope.Payload);
                if (payloadBytes.Length == 0)
                {
                    AppLogger.LogSafe(My.LicenseServiceEx_EmptyPayload);
                    return false;
                }

                // Without a loaded server key no response can pass, which makes the missing-key
                // case fail closed.
                if (_serverPublicKey == null || !VerifySignature(payloadBytes, envelope.Signature, _serverPublicKey))
                {
                    AppLogger.LogSafe(My.LicenseServiceEx_SignatureVerificationFailedCannotTrustResponse);
                    return false;
                }

                // Strict decoding throws on invalid UTF-8 instead of replacing bytes, and the
                // catch below then rejects the response.
                var payloadJson = new UTF8Encoding(false, throwOnInvalidBytes: true).GetString(payloadBytes);
                result = JsonSerializer.Deserialize<SignedLicenseResponse>(payloadJson, JsonOptions);
                if (result == null)
                {
                    AppLogger.LogSafe(My.LicenseServiceEx_FailedDeserializePayload);
                    return false;
                }

                // The outputs keep the payload in its original base64 form, not the decoded JSON;
                // that string is what A caches and what CheckLocalStore later base64-decodes and
                // re-verifies.
                payload = envelope.Payload;
                signature = envelope.Signature;
                return true;
            }
            catch (Exception ex)
            {
                AppLogger.LogSafe(My.LicenseServiceEx_ErrorInspectingSignedResponse + ex.GetType().Name);
                return false;
            }
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Online validation for the current device. Any rejection returns IsValid false with a
        /// message and calls ClearCacheIfNeeded; only a fully checked response updates Session,
        /// LocalSettings and the disk cache. With keepValidCache true, a failure leaves a local
        /// license that still checks as Valid in place.
        /// </summary>
        public async Task<LicenseValidationResult> A(string phoneNumber, bool keepValidCache = false)
        {
            try
            {
                var hardwareId = _hardwareIdProvider.GetDeviceFingerprint();
                // A fresh nonce and the current Unix-seconds timestamp per call; the server must
                // echo both inside the signed payload, which ties the response to this request.
                var nonce = Guid.NewGuid().ToString(My.Common_F);
                var timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
                var clientProof = CreateClientProof(hardwareId, phoneNumber, nonce, timestamp);

                var serverUrl = await GetServerUrlAsync();
                // Every query value is URI-escaped; the base64 clientProof especially needs this,
                // or '+' would arrive as a space.
                var requestUrl = $"{serverUrl}{My.LicenseApiPaths_DesktopValidationPath}?hardwareId={Uri.EscapeDataString(hardwareId)}&phoneNumber={Uri.EscapeDataString(phoneNumber)}&nonce={Uri.EscapeDataString(nonce)}&timestamp={Uri.EscapeDataString(timestamp)}&clientProof={Uri.EscapeDataString(clientProof)}";
                var response = await _httpClient.GetAsync(requestUrl);

                // Error branch: prefer a human message from the JSON body, otherwise the text
                // MapStatusCode gives for the status code.
                if (!response.IsSuccessStatusCode)
                {
                    var errorBody = await response.Content.ReadAsStringAsync();
                    AppLogger.LogSafe(My.LicenseServiceEx_LicenseServerReturnedErrorStatusCode + (int)response.StatusCode);

                    string? serverMessage = null;
                    try
                    {
                        // Looks for the message property case-insensitively. A body that isn't a
                        // JSON object, or a non-string value, throws here, and the catch keeps
                        // serverMessage null.
                        using var document = JsonDocument.Parse(errorBody);
                        foreach (var property in document.RootElement.EnumerateObject())
                        {
                            if (string.Equals(property.Name, My.LicenseServiceEx_Message, StringComparison.OrdinalIgnoreCase))
                            {
                                serverMessage = property.Value.GetString();
                                break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        AppLogger.LogSafe(My.LicenseServiceEx_ErrorParsingServerError + ex.GetType().Name);
                    }

                    // Only the status codes that MapStatusCode flags, 401 and 403, clear the cache
                    // here; other errors such as 500 or 503 leave it untouched.
                    var (statusMessage, invalidateToken) = MapStatusCode(response.StatusCode);
                    if (invalidateToken) ClearCacheIfNeeded();

                    return new LicenseValidationResult
                    {
                        IsValid = false,
                        Message = serverMessage ?? statusMessage
                    };
                }

                var body = await response.Content.ReadAsStringAsync();
                // From here on every failed check clears the cache (subject to keepValidCache)
                // because the response cannot be trusted or denies the license.
                if (!TryReadSignedResponse(body, out var licenseResponse, out var payload, out var signature) || licenseResponse == null)
                {
                    AppLogger.LogSafe(My.LicenseServiceEx_InvalidOrMissingSignatureServerResponse);
                    ClearCacheIfNeeded();
                    return new LicenseValidationResult
                    {
                        IsValid = false,
                        Message = My.LicenseServiceEx_ServerSignatureVerificationFailed
                    };
                }

                // A nonce or timestamp that differs from what this call sent means the signed
                // payload answers a different request, so it is rejected even though its signature
                // is valid.
                if (licenseResponse.Nonce != nonce)
                {
                    AppLogger.LogSafe(My.LicenseServiceEx_NonceMismatchWasReplayed);
                    ClearCacheIfNeeded();
                    return new LicenseValidationResult
                    {
                        IsValid = false,
                        Message = My.LicenseServiceEx_ResponseValidationFailed
                    };
                }

                if (licenseResponse.Timestamp != timestamp)
                {
                    AppLogger.LogSafe(My.LicenseServiceEx_TimestampMismatchResponseWasReplayed);
                    ClearCacheIfNeeded();
                    return new LicenseValidationResult
                    {
                        IsValid = false,
                        Message = My.LicenseServiceEx_ResponseValidationFailed
                    };
                }

                // The server's own message is returned as-is when it signs a response saying the
                // license is not valid.
                if (!licenseResponse.IsValid)
                {
                    AppLogger.LogSafe(My.LicenseServiceEx_ServerReturnedLicenseInvalidMessage);
                    ClearCacheIfNeeded();
                    return new LicenseValidationResult
                    {
                        IsValid = false,
                        Message = licenseResponse.Message
                    };
                }

                // The signed license must name this machine's fingerprint; a license issued for
                // another device is refused.
                if (licenseResponse.LicenseInfo?.HardwareId != hardwareId)
                {
                    AppLogger.LogSafe(My.LicenseServiceEx_HardwareIdMismatchLicenseNotForThisMachine);
                    ClearCacheIfNeeded();
                    return new LicenseValidationResult
                    {
                        IsValid = false,
                        Message = My.LicenseServiceEx_LicenseNotForThisDevice
                    };
                }

                if (licenseResponse.LicenseInfo == null)
                {
                    AppLogger.LogSafe(My.LicenseServiceEx_LicenseInfoNull);
                    ClearCacheIfNeeded();
                    return new LicenseValidationResult
                    {
                        IsValid = false,
                        Message = My.LicenseServiceEx_LicenseInfoMissing
                    };
                }

                // Either signal ends the license: zero or fewer remaining days, or an expiration
                // date already in the past against the current UTC time.
                if (licenseResponse.LicenseInfo.DaysRemaining <= 0 || licenseResponse.LicenseInfo.ExpirationDate < DateTime.UtcNow)
                {
                    AppLogger.LogSafe(My.LicenseServiceEx_ExpiryCheck);
                    ClearCacheIfNeeded();
                    return new LicenseValidationResult
                    {
                        IsValid = false,
                        Message = My.LicenseServiceEx_LicenseExpiredMessage
                    };
                }

                // A negative limit from the server is clamped to 0 before it reaches Session and
                // the cache.
                var maxMobileUsers = Math.Max(0, licenseResponse.LicenseInfo.MaxMobileUsers);

                // Session is filled before anything is written to disk, so the license is usable
                // for this run even if the saves below fail.
                Session.SetLicense(
                    hardwareId: hardwareId,
                    phoneNumber: phoneNumber,
                    daysRemaining: licenseResponse.LicenseInfo.DaysRemaining,
                    userName: licenseResponse.UserInfo?.FullName ?? My.LicenseServiceEx_Empty,
                    companyName: licenseResponse.UserInfo?.CompanyName ?? My.LicenseServiceEx_Empty,
                    maxMobileUsers: maxMobileUsers
                );

                // Remembering the phone number is best-effort; an error is logged and validation
                // still succeeds.
                try
                {
                    var localSettings = LocalSettings.Current;
                    localSettings.SavedPhoneNumber = phoneNumber;
                    localSettings.Save();
                    AppLogger.LogSafe(My.LicenseServiceEx_CachedLoginUserInLocalSettings);
                }
                catch (Exception ex)
                {
                    AppLogger.LogSafe(My.LicenseServiceEx_ErrorSavingLoginUserToLocalSettings + ex.GetType().Name);
                }

                // The expiry is stored in UTC. A Local or Unspecified date is converted by
                // ToUniversalTime, which treats Unspecified as local time.
                var expiryUtc = licenseResponse.LicenseInfo.ExpirationDate.Kind == DateTimeKind.Utc
                    ? licenseResponse.LicenseInfo.ExpirationDate
                    : licenseResponse.LicenseInfo.ExpirationDate.ToUniversalTime();

                // The cache receives the untouched base64 payload and signature, which lets
                // CheckLocalStore re-verify the license offline later; the plain fields beside
                // them are saved too.
                LocalLicenseCache.SaveDeviceLicense(
                    hardwareId: hardwareId,
                    phoneNumber: phoneNumber,
                    userName: licenseResponse.UserInfo?.FullName ?? My.LicenseServiceEx_Empty,
                    companyName: licenseResponse.UserInfo?.CompanyName ?? My.LicenseServiceEx_Empty,
                    expiryDate: expiryUtc,
                    daysRemainingAtSave: licenseResponse.LicenseInfo.DaysRemaining,
                    signedPayloadJson: payload,
                    serverSignature: signature,
                    maxMobileUsers: maxMobileUsers
                );

                AppLogger.LogSafe(My.LicenseServiceEx_LicenseValidatedCachedRoundTip);

                // The verified response itself is handed back as the validation result.
                return licenseResponse;
            }
            catch (HttpRequestException ex)
            {
                // Only connection-level failures reset the URL configuration held by the f
                // service; other exceptions just log and clear.
                InvalidateUrlConfigCache();
                AppLogger.LogSafe(My.LicenseServiceEx_HttpErrorValidatingLicense + ex.GetType().Name);
                ClearCacheIfNeeded();
                return new LicenseValidationResult
                {
                    IsValid = false,
                    Message = My.LicenseServiceEx_CannotConnectToLicenseValidationServer
                };
            }
            catch (Exception ex)
            {
                AppLogger.LogSafe(My.LicenseServiceEx_UnexpectedErrorValidatingLicense + ex.GetType().Name);
                ClearCacheIfNeeded();
                return new LicenseValidationResult
                {
                    IsValid = false,
                    Message = My.LicenseServiceEx_UnexpectedErrorValidatingLicense
                };
            }

            // Captures keepValidCache. When it is false the local cache is always cleared. When it
            // is true, the cache is cleared only if CheckLocalStore no longer rates it Valid, so a
            // good offline license survives a failed or unreachable server.
            void ClearCacheIfNeeded()
            {
                if (!keepValidCache) { ClearLocalCache(); return; }
                var (storeResult, _, _) = CheckLocalStore();
                if (storeResult != StoreCheckResult.Valid) ClearLocalCache();
            }
        }

        /// <summary>
        /// وضعیت مجوز را دوباره از سرور بررسی می‌کند و در صورت نامعتبر بودن، کش محلی پاک می‌شود.
        /// </summary>
        public async Task<bool> A(string hardwareId, string phoneNumber)
        {
            try
            {
                var nonce = Guid.NewGuid().ToString(My.Common_F);
                var timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
                var clientProof = CreateClientProof(hardwareId, phoneNumber, nonce, timestamp);

                var serverUrl = await GetServerUrlAsync();
                var requestUrl = $"{serverUrl}{My.LicenseApiPaths_DesktopValidationPath}?hardwareId={Uri.EscapeDataString(hardwareId)}&phoneNumber={Uri.EscapeDataString(phoneNumber)}&nonce={Uri.EscapeDataString(nonce)}&timestamp={Uri.EscapeDataString(timestamp)}&clientProof={Uri.EscapeDataString(clientProof)}";
                var response = await _httpClient.GetAsync(requestUrl);

                if (!response.IsSuccessStatusCode)
                {
                    // Unlike the first overload, any non-success status clears the cache, with no
                    // mapping of the status code.
                    AppLogger.LogSafe(My.LicenseServiceEx_ClearLicenseRevokedStatusCode + (int)response.StatusCode + My.LicenseServiceEx_ClearingLocalCacheAsPrecaution);
                    ClearLocalCache();
                    return false;
                }

                var body = await response.Content.ReadAsStringAsync();

                // The payload and signature outputs are discarded because this path never rewrites
                // the cache.
                if (!TryReadSignedResponse(body, out var licenseResponse, out _, out _) || licenseResponse == null)
                {
                    AppLogger.LogSafe(My.LicenseServiceEx_ClearLicenseResponseInvalidOrUnsigned);
                    ClearLocalCache();
                    return false;
                }

                // The nonce and timestamp must both match, which ties the signed answer to this
                // request.
                if (licenseResponse.Nonce != nonce || licenseResponse.Timestamp != timestamp)
                {
                    AppLogger.LogSafe(My.LicenseServiceEx_ClearLicenseNonceTimestampMismatchReplayed);
                    ClearLocalCache();
                    return false;
                }

                if (licenseResponse.LicenseInfo == null)
                {
                    AppLogger.LogSafe(My.LicenseServiceEx_LicenseInfoNullClearingLocalCache);
                    ClearLocalCache();
                    return false;
                }

                // The expiry and remaining-days test runs before the IsValid flag here, so an
                // expired license logs the expiry reason even if it is also flagged invalid.
                if (licenseResponse.LicenseInfo.DaysRemaining <= 0 || licenseResponse.LicenseInfo.ExpirationDate < DateTime.UtcNow)
                {
                    AppLogger.LogSafe(My.LicenseServiceEx_LicenseExpiredOnServerRemovingFromCache);
                    ClearLocalCache();
                    return false;
                }

                if (!licenseResponse.IsValid)
                {
                    AppLogger.LogSafe(My.LicenseServiceEx_ServerRespondedLicenseInvalidClearingCache);
                    ClearLocalCache();
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any exception, not only HttpRequestException, resets the URL configuration here
                // before the cache is cleared.
                InvalidateUrlConfigCache();
                AppLogger.LogSafe(My.LicenseServiceEx_ErrorRevokingLicense + ex.GetType().Name + My.LicenseServiceEx_ClearingLocalCacheAsPrecaution);
                ClearLocalCache();
                return false;
            }
        }

        /// <summary>
        /// Synchronous, offline-only check: true only when CheckLocalStore rates the cache Valid.
        /// Any other state goes through HandleStoreResult, which deletes the cache for expired,
        /// tampered or offline-too-long licenses.
        /// </summary>
        public bool a()
        {
            var (result, _, message) = CheckLocalStore();

            if (result == StoreCheckResult.Valid)
            {
                return true;
            }

            HandleStoreResult(result, message);
            return false;
        }

        /// <summary>
        /// Returns the phone number from the first source that has a non-empty one: Session, then
        /// the cached payload's phone property, then LocalSettings. A value found in the cache or
        /// settings is copied into Session so later calls stop at the first step; with no source it
        /// returns an empty string.
        /// </summary>
        public string B()
        {
            var phone = Session.Current.PhoneNumber;
            if (!string.IsNullOrEmpty(phone)) return phone;

            // This read does not verify the signature and swallows any exception, because it only
            // looks up a display value and falls through to LocalSettings.
            try
            {
                var payload = LocalLicenseCache.Load().Item1;
                if (payload.HasValue && payload.Value.TryGetProperty(My.License_PropPhoneNumber, out var ph))
                {
                    phone = ph.GetString();
                    if (!string.IsNullOrEmpty(phone))
                    {
                        Session.Current.PhoneNumber = phone;
                        return phone;
                    }
                }
            }
            catch
            {
            }

            // fallback to LocalSettings
            phone = LocalSettings.Current.SavedPhoneNumber;
            // The settings value is the last resort, written by A after a successful online or
            // cached validation.
            if (!string.IsNullOrEmpty(phone))
            {
                Session.Current.PhoneNumber = phone;
                return phone;
            }

            return string.Empty;
        }

        /// <summary>
        /// سقف کاربران همزمان موبایل از مجوز توکن‌دار. در صورت نبود مقدار، پیش‌فرض ۲.
        /// </summary>
        public int C()
        {
            // A value already in Session wins and avoids reading and verifying the cache on every
            // call.
            if (Session.Current.MaxMobileUsers.HasValue)
            {
                return Session.Current.MaxMobileUsers.Value;
            }

            try
            {
                var (storeResult, data, _) = CheckLocalStore();
                // Expired and OfflineTtl caches are accepted here, unlike in a, because their
                // signature was verified and only the limit is needed; Tampered, Missing and Error
                // states fall through to the default. Nothing is cleared.
                if (data != null && storeResult is StoreCheckResult.Valid or StoreCheckResult.Expired or StoreCheckResult.OfflineTtl)
                {
                    Session.Current.MaxMobileUsers = data.MaxMobileUsers;
                    if (Session.Current.MaxMobileUsers.HasValue)
                    {
                        return Session.Current.MaxMobileUsers.Value;
                    }
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogSafe(My.LicenseServiceEx_ErrorReadingMaxMobileUsersFromCache + ex.GetType().Name);
            }

            // Default limit when neither Session nor a verified cache supplies one.
            return 2;
        }

        /// <summary>
        /// وضعیت نزدیک شدن انقضای مجوز را از Session بررسی و محاسبه می‌کند.
        /// اگر در Session مقداری وجود ندارد، از کش محلی بارگذاری می‌شود.
        /// </summary>
        public LicenseExpiryStatus b()
        {
            // Derives the warning level from the expiry date rather than from stored remaining
            // days. Any error yields the same neutral Normal status that is used when no date is
            // known.
            try
            {
                var expiryDate = Session.Current.LicenseValidUntil;

                if (!expiryDate.HasValue)
                {
                    // As in C, a verified cache counts even when expired or offline too long, and
                    // its date is copied into Session so later calls skip the disk.
                    var (storeResult, data, _) = CheckLocalStore();
                    if (data != null && storeResult is StoreCheckResult.Valid or StoreCheckResult.Expired or StoreCheckResult.OfflineTtl)
                    {
                        expiryDate = data.ExpiryDate;
                        Session.Current.LicenseValidUntil = expiryDate;
                    }
                }

                // Without any expiry date the status is Normal with DateTime.MinValue, so callers
                // show no warning.
                if (!expiryDate.HasValue)
                {
                    return new LicenseExpiryStatus
                    {
                        IsNearingExpiry = false,
                        DaysRemaining = 0,
                        ExpirationDate = DateTime.MinValue,
                        WarningMessage = string.Empty,
                        Level = LicenseExpiryLevel.Normal
                    };
                }

                var toUtc = expiryDate.Value.Kind == DateTimeKind.Utc
                    ? expiryDate.Value
                    : expiryDate.Value.ToUniversalTime();
                var ts = toUtc - DateTime.UtcNow;
                // The cast truncates toward zero, so 20.6 days left counts as 20 and 7.9 as 7; a
                // past date gives a negative span, clamped to 0.
                var daysRemaining = (int)ts.TotalDays;
                if (daysRemaining < 0) daysRemaining = 0;

                // 0 to 7 days is Danger, 8 to 30 is Warning and over 30 is Normal; for example 7.9
                // days truncates to 7 and gives Danger.
                var level = daysRemaining <= 7 ? LicenseExpiryLevel.Danger
                    : daysRemaining <= 30 ? LicenseExpiryLevel.Warning
                    : LicenseExpiryLevel.Normal;

                // Both warning levels build the same text except for the closing phrase, and the
                // date shown is the stored expiry, not the UTC-converted one.
                var warningMessage = level switch
                {
                    LicenseExpiryLevel.Danger => My.License_WarningExpiringDays + daysRemaining + My.License_DaysPersian +
                        My.License_OnDatePassed +
                        DateTimeHelper.ToPersianDate(expiryDate.Value) +
                        My.License_PleaseRenew,
                    LicenseExpiryLevel.Warning => My.License_WarningExpiringDays + daysRemaining + My.License_DaysPersian +
                        My.License_OnDatePassed +
                        DateTimeHelper.ToPersianDate(expiryDate.Value) +
                        My.License_PleaseFixLicense,
                    _ => string.Empty
                };

                var isNearingExpiry = level != LicenseExpiryLevel.Normal;
                // The computed flag and level are also stored in Session for other parts of the
                // app to read.
                Session.Current.IsLicenseNearingExpiry = isNearingExpiry;
                Session.Current.LicenseExpiryLevel = level;

                return new LicenseExpiryStatus
                {
                    IsNearingExpiry = isNearingExpiry,
                    DaysRemaining = daysRemaining,
                    ExpirationDate = expiryDate.Value,
                    WarningMessage = warningMessage,
                    Level = level
                };
            }
            catch (Exception ex)
            {
                AppLogger.LogSafe(My.License_ErrorCheckingExpiraryWarning + ex.GetType().Name);
                return new LicenseExpiryStatus
                {
                    IsNearingExpiry = false,
                    DaysRemaining = 0,
                    ExpirationDate = DateTime.MinValue,
                    WarningMessage = string.Empty,
                    Level = LicenseExpiryLevel.Normal
                };
            }
        }

        /// <summary>
        /// Full license gate. It returns true if Session already holds a valid license; otherwise
        /// it restores Session from a Valid cache without a network call. Otherwise it clears a bad
        /// cache and tries one online check with the best phone number it can find.
        /// </summary>
        public async Task<bool> A()
        {
            try
            {
                if (Session.IsLicenseValid())
                {
                    return true;
                }

                // Only a Valid state restores the session; Expired, Tampered and OfflineTtl all
                // move on to the server path below.
                var (result, data, message) = CheckLocalStore();

                if (result == StoreCheckResult.Valid && data != null)
                {
                    var savedAtUtc = data.SavedAt.Kind == DateTimeKind.Utc
                        ? data.SavedAt
                        : data.SavedAt.ToUniversalTime();
                    var elapsedDays = (DateTime.UtcNow - savedAtUtc).TotalDays;
                    // Remaining days are recomputed from the signed check time, for example 30
                    // days at save minus 2.5 days elapsed gives 27 after truncation, and never
                    // drop below 0.
                    var daysRemaining = (int)Math.Max(0d, data.DaysRemainingAtSave - elapsedDays);

                    Session.SetLicense(
                        hardwareId: _hardwareIdProvider.GetDeviceFingerprint(),
                        phoneNumber: data.PhoneNumber ?? My.LicenseServiceEx_Empty,
                        daysRemaining: daysRemaining,
                        userName: data.UserName ?? My.LicenseServiceEx_Empty,
                        companyName: data.CompanyName ?? My.LicenseServiceEx_Empty,
                        maxMobileUsers: data.MaxMobileUsers);

                    try
                    {
                        var localSettings = LocalSettings.Current;
                        localSettings.SavedPhoneNumber = data.PhoneNumber ?? My.LicenseServiceEx_Empty;
                        localSettings.Save();
                    }
                    catch (Exception ex)
                    {
                        AppLogger.LogSafe(My.LicenseServiceEx_ErrorSavingLoginUserToLocalSettings + ex.GetType().Name);
                    }

                    return true;
                }

                // HandleStoreResult may delete the cache file, but data still holds the phone
                // number read before deletion, so it can still feed the lookup below.
                HandleStoreResult(result, message);

                // Order of phone sources: Session, then the cached record, then LocalSettings,
                // then the LicenseServiceEx_Empty value.
                var phoneNumber = Session.Current.PhoneNumber ?? data?.PhoneNumber ?? LocalSettings.Current.SavedPhoneNumber ?? My.LicenseServiceEx_Empty;
                if (!string.IsNullOrEmpty(phoneNumber))
                {
                    try
                    {
                        // keepValidCache false means any failure inside this online check clears
                        // the local cache unconditionally.
                        if ((await A(phoneNumber, false)).IsValid)
                            return true;
                    }
                    catch (HttpRequestException)
                    {
                        AppLogger.LogSafe(My.LicenseEx_ServerUnreachableFallbackNotAllowed);
                    }
                }

                AppLogger.LogSafe(My.LicenseEx_NoCachedLicenseOrCachedLicenseIsInvalid);
                return false;
            }
            catch (Exception ex)
            {
                AppLogger.LogSafe(My.LicenseEx_ErrorEnsuringLicense + ex.GetType().Name);
                return false;
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// URL لایسنس را از سرویس تنظیمات آدرس دریافت می‌کند و در نبود آن از تنظیمات برنامه استفاده می‌کند.
        /// </summary>
        private async Task<string> GetServerUrlAsync()
        {
            try
            {
                // If a service of type f is registered in the app-wide provider, its URL is used.
                // When the provider, the service or the call is unavailable or throws, the
                // configured ServerUrl is the fallback.
                var provider = global::Belvivex.App.Program.ServiceProvider?.GetService<f>();
                if (provider != null)
                    return await provider.GetServerUrlAsync(CancellationToken.None);
            }
            catch (Exception ex)
            {
                AppLogger.LogSafe(My.License_ErrorResolvingServerSettings + ex.GetType().Name);
            }
            return _settings.ServerUrl;
        }

        private void ClearLocalCache()
        {
            // Deleting the cache is best-effort; any exception is swallowed, so callers cannot
            // tell whether the file was removed.
            try { LocalLicenseCache.Clear(); } catch { }
        }

        private static void InvalidateUrlConfigCache()
        {
            try
            {
                // Calls ClearCache on the f service when one is registered; the call is skipped
                // silently if none is, and exceptions are only logged.
                var provider = global::Belvivex.App.Program.ServiceProvider?.GetService<f>();
                provider?.ClearCache();
            }
            catch (Exception ex)
            {
                AppLogger.LogSafe(My.LicenseServiceEx_ErrorInvalidatingUrlConfigCache + ex.GetType().Name);
            }
        }

        /// <summary>
        /// Maps a failing HTTP status to a user message plus a flag saying whether the cached
        /// license should be dropped. Only 401 and 403 set the flag; any unlisted code gets a
        /// generic message that includes the numeric status.
        /// </summary>
        private (string message, bool invalidateToken) MapStatusCode(HttpStatusCode status)
        {
            return status switch
            {
                HttpStatusCode.BadRequest => (My.LicenseServiceEx_InvalidLicenseRequest, false),
                HttpStatusCode.Unauthorized => (My.LicenseServiceEx_AuthenticationError, true),
                HttpStatusCode.Forbidden => (My.LicenseServiceEx_AccessDenied, true),
                HttpStatusCode.NotFound => (My.LicenseServiceEx_LicenseServerNotFound, false),
                (HttpStatusCode)429 => (My.LicenseServiceEx_TooManyRequests, false),
                HttpStatusCode.InternalServerError => (My.LicenseServiceEx_LicenseServerError, false),
                HttpStatusCode.BadGateway => (My.LicenseServiceEx_LicenseServerNotFound, false),
                HttpStatusCode.ServiceUnavailable => (My.LicenseServiceEx_LicenseServerServiceUnavailable, false),
                HttpStatusCode.GatewayTimeout => (My.LicenseServiceEx_LicenseServerResponseTimeout, false),
                _ => (My.LicenseServiceEx_UnexpectedErrorLicenseServerError + (int)status + My.LicenseServiceEx_CodeCloseError, false)
            };
        }

        /// <summary>
        /// Reads and verifies the disk cache without ever deleting it; callers decide what to
        /// clear. Expiry, remaining days, save time and mobile-user limit are always taken from the
        /// signed payload, overriding the copies stored alongside it.
        /// </summary>
        private (StoreCheckResult result, LicenseLocalData? data, string message) CheckLocalStore()
        {
            try
            {
                var payload = LocalLicenseCache.Load().Item1;

                if (!payload.HasValue)
                {
                    // An absent payload means nothing has been cached; this counts as Missing
                    // rather than Tampered.
                    return (StoreCheckResult.Missing, null, My.LicenseServiceEx_DatabaseEmptyNoLicenseFound);
                }

                var root = payload.Value;
                // The cached JSON root binds to LicenseLocalData with the shared case-insensitive
                // options; a JSON null yields a null result, reported as Tampered.
                var cachedData = JsonSerializer.Deserialize<LicenseLocalData>(root.GetRawText(), JsonOptions);

                if (cachedData == null)
                {
                    return (StoreCheckResult.Tampered, null, My.LicenseServiceEx_CorruptedLicenseDataCannotDeserialize);
                }

                var nowUtc = DateTime.UtcNow;

                // A cache without both the base64 payload and the signature cannot be verified
                // offline, so it counts as tampered rather than missing.
                if (string.IsNullOrWhiteSpace(cachedData.SignedPayloadJson) ||
                    string.IsNullOrWhiteSpace(cachedData.ServerSignature))
                {
                    return (StoreCheckResult.Tampered, cachedData, My.LicenseServiceEx_LicenseLacksServerSignature);
                }

                byte[] payloadBytes;
                try
                {
                    payloadBytes = Convert.FromBase64String(cachedData.SignedPayloadJson);
                }
                catch (FormatException)
                {
                    return (StoreCheckResult.Tampered, cachedData, My.LicenseServiceEx_LicenseSignatureInvalidBase64);
                }

                // The same signature check as for live responses, applied to the stored bytes; no
                // server key means every cache is rejected.
                if (_serverPublicKey == null || !VerifySignature(payloadBytes, cachedData.ServerSignature, _serverPublicKey))
                {
                    return (StoreCheckResult.Tampered, cachedData, My.LicenseServiceEx_SignatureVerificationFailedLicenseCacheInvalid);
                }

                SignedLicenseResponse? signedLicense;
                try
                {
                    // Strict UTF-8 decoding or JSON parse failures leave signedLicense null, which
                    // the combined check below rejects.
                    var signedJson = new UTF8Encoding(false, throwOnInvalidBytes: true).GetString(payloadBytes);
                    signedLicense = JsonSerializer.Deserialize<SignedLicenseResponse>(signedJson, JsonOptions);
                }
                catch (Exception)
                {
                    signedLicense = null;
                }

                // The signed payload must say the license is valid, carry license info, name the
                // current device fingerprint, and hold a timestamp that parses as Unix seconds.
                if (signedLicense?.LicenseInfo == null ||
                    !signedLicense.IsValid ||
                    signedLicense.LicenseInfo.HardwareId != _hardwareIdProvider.GetDeviceFingerprint() ||
                    !long.TryParse(signedLicense.Timestamp, out var signedAtSeconds))
                {
                    return (StoreCheckResult.Tampered, cachedData, My.LicenseServiceEx_SignatureVerificationFailedLicenseCacheInvalid);
                }

                cachedData.ExpiryDate = signedLicense.LicenseInfo.ExpirationDate;
                cachedData.DaysRemainingAtSave = signedLicense.LicenseInfo.DaysRemaining;
                // The save time is the request timestamp that the server echoed and signed, so it
                // marks the last successful server check rather than the moment the file was
                // written.
                cachedData.SavedAt = DateTimeOffset.FromUnixTimeSeconds(signedAtSeconds).UtcDateTime;
                cachedData.MaxMobileUsers = Math.Max(0, signedLicense.LicenseInfo.MaxMobileUsers);

                var savedAtUtc = cachedData.SavedAt.Kind == DateTimeKind.Utc
                    ? cachedData.SavedAt
                    : cachedData.SavedAt.ToUniversalTime();
                var expiryUtc = cachedData.ExpiryDate.Kind == DateTimeKind.Utc
                    ? cachedData.ExpiryDate
                    : cachedData.ExpiryDate.ToUniversalTime();

                // A signed check time more than five minutes ahead of the local clock means the
                // clock is now behind the last server check, and the cache is reported as
                // tampered.
                if (savedAtUtc > nowUtc.AddMinutes(5))
                {
                    return (StoreCheckResult.Tampered, cachedData, My.LicenseServiceEx_SystemTimeChangedLocalLicenseTampered);
                }

                if (expiryUtc <= nowUtc)
                {
                    return (StoreCheckResult.Expired, cachedData, My.LicenseServiceEx_CachedLicenseExpired);
                }

                // Example: 10 days remaining at save and a check 3.5 days ago gives 6.5 days left
                // and Valid. 5 days at save and 6 days elapsed gives -1 and Expired, even if
                // ExpirationDate is still in the future.
                var elapsedDays = (nowUtc - savedAtUtc).TotalDays;
                var recomputedRemaining = cachedData.DaysRemainingAtSave - elapsedDays;

                if (recomputedRemaining <= 0)
                {
                    return (StoreCheckResult.Expired,
                        cachedData,
                        My.LicenseServiceEx_CachedLicenseNoRemainingDaysPrefix + recomputedRemaining.ToString(My.License_PhoneFormat) +
                        My.LicenseServiceEx_CachedLicenseNoRemainingDaysSuffix);
                }

                // Checked only after expiry, so a cache that is both expired and old reports
                // Expired. Example: 20 days left at save but 8 days since the check gives
                // OfflineTtl, because 8 exceeds MaxOfflineDays.
                if (elapsedDays > MaxOfflineDays)
                {
                    return (StoreCheckResult.OfflineTtl,
                        cachedData,
                        My.LicenseServiceEx_LastServerCheckPerformedPrefix + elapsedDays.ToString(My.License_PhoneFormat) +
                        My.LicenseServiceEx_ExceedingOfflineLimitPrefix + MaxOfflineDays +
                        My.License_DaysPersian + My.LicenseServiceEx_RequireServerRevalidation);
                }

                return (StoreCheckResult.Valid, cachedData, My.LicenseServiceEx_LocalLicenseValid);
            }
            catch (Exception ex)
            {
                AppLogger.LogSafe(My.LicenseServiceEx_ErrorReadingLicenseFromLocalDb + ex.GetType().Name);
                return (StoreCheckResult.Error, null, My.LicenseServiceEx_LocalLicenseDbReadErrorPasswordRequired);
            }
        }

        /// <summary>
        /// Expired, Tampered and OfflineTtl caches are logged and deleted; Missing and Error are
        /// only logged, since there is nothing to remove or the read itself failed. Valid, or any
        /// other value, does nothing.
        /// </summary>
        private void HandleStoreResult(StoreCheckResult result, string message)
        {
            switch (result)
            {
                case StoreCheckResult.Expired:
                    AppLogger.LogSafe(My.LicenseServiceEx_LocalLicenseExpired + message);
                    ClearLocalCache();
                    break;

                case StoreCheckResult.Tampered:
                    AppLogger.LogSafe(My.LicenseServiceEx_LocalLicenseTamperedSignatureInvalid + message);
                    ClearLocalCache();
                    break;

                case StoreCheckResult.OfflineTtl:
                    AppLogger.LogSafe(My.LicenseServiceEx_LocalLicenseServerValidationRequired + message);
                    ClearLocalCache();
                    break;

                case StoreCheckResult.Missing:
                case StoreCheckResult.Error:
                    AppLogger.LogSafe(My.LicenseServiceEx_LocalLicenseNotAvailable + message);
                    break;
            }
        }

        /// <summary>
        /// Result of CheckLocalStore; only Valid lets a cached license stand in for a server check
        /// in a and the parameterless A.
        /// </summary>
        private enum StoreCheckResult
        {
            Valid = 0,
            Expired = 1,
            Tampered = 2,
            OfflineTtl = 3,
            Missing = 4,
            Error = 5
        }

        #endregion Private Methods
    }
}
