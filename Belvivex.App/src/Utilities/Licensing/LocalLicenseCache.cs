/*
 * Keeps one license record per machine and user under HKCU, encrypted with AES-256-GCM and
 * authenticated with HMAC-SHA256 over the plaintext JSON. Save builds the JSON payload, signs it
 * with the integrity key, encrypts it with the encryption key and writes the ciphertext and
 * signature as two string values. Load reverses that path: it decrypts, verifies the HMAC, parses
 * the JSON, then checks the expiry property and the domain overlap. Every failed check after a
 * successful read clears the stored values. The registry subkey path and both keys are derived on
 * first use and kept in static fields guarded by _syncRoot, and ResetCache drops them so the next
 * call derives them again.
 */
using A;
using Microsoft.Win32;
using System;
using System.Buffers.Binary;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Belvivex.App.Utilities.Licensing
{
    /// <summary>
    /// LocalLicenseCache - Secure local storage for offline license validation
    /// 
    /// Security Features:
    /// - AES-256-GCM encryption for license data
    /// - HMAC-SHA256 for integrity verification
    /// - Device-bound encryption (uses hardware-specific salt)
    /// - Obfuscated registry location
    /// </summary>
    internal static partial class LocalLicenseCache
    {
        /// <summary>
        /// PBKDF2-SHA256 iteration count for DeriveKey; changing it changes both keys, so values
        /// already stored stop decrypting and fail their HMAC check.
        /// </summary>
        private const int Pbkdf2Iterations = 100000;
        /// <summary>
        /// 32 bytes serves both as the AES-256 key and as the HMAC-SHA256 key.
        /// </summary>
        private const int KeySizeBytes = 32;
        /// <summary>
        /// GCM nonce and tag sizes that set the stored layout nonce|tag|ciphertext; Decrypt repeats
        /// them as the literals 12, 16 and 28, so the two places must change together.
        /// </summary>
        private const int NonceSize = 12;
        private const int TagSize = 16;

        /// <summary>
        /// Lazily filled caches, null until first use and set back to null by ResetCache; readers
        /// check them without the lock, and writers set them only inside _syncRoot.
        /// </summary>
        private static string _cachedRegistryKeyPath;
        private static byte[] _cachedEncryptionKey;
        private static byte[] _cachedIntegrityKey;

        /// <summary>
        /// Each getter returns one ela.jfo string; the readonly fields below keep the results for
        /// the life of the process.
        /// </summary>
        private static string GetRegistryKeyPrefix() => ela.jfo.De();
        private static string GetRegistryPathSalt() => ela.jfo.DF();
        private static string GetKeyDerivationSalt() => ela.jfo.Df();
        private static string GetDataValueName() => ela.jfo.DG();
        private static string GetSignatureValueName() => ela.jfo.Dg();
        private static string GetServerSignatureValueName() => ela.jfo.DH();
        private static string GetIntegrityKeyPurpose() => ela.jfo.Dh();
        private static string GetMachineRegistryPath() => ela.jfo.DI();
        private static string GetLogPrefix() => ela.jfo.Di();

        private static readonly string _registryKeyPrefix = GetRegistryKeyPrefix();

        private static readonly string _registryPathSalt = GetRegistryPathSalt();
        private static readonly string _keyDerivationSalt = GetKeyDerivationSalt();
        private static readonly string _dataValueName = GetDataValueName();
        private static readonly string _signatureValueName = GetSignatureValueName();
        private static readonly string _serverSignatureValueName = GetServerSignatureValueName();

        private static readonly string _integrityKeyPurpose = GetIntegrityKeyPurpose();
        private static readonly object _syncRoot = new object();

        /// <summary>
        /// Hashes machine name, machine salt and path salt into a GUID-formatted name under
        /// _registryKeyPrefix, so the location is stable on one machine and differs between
        /// machines.
        /// </summary>
        private static string GetRegistryKeyPath()
        {
            // Lock-free fast path once the path has been computed.
            string cached = _cachedRegistryKeyPath; if (cached != null) return cached;
            lock (_syncRoot)
            {
                // Checked again inside the lock because another thread may have filled the cache
                // while this one waited.
                if (_cachedRegistryKeyPath != null) return _cachedRegistryKeyPath;
                string machineName = Environment.MachineName;
                string salt = GetMachineSalt();

                // SECURITY: machine-specific salt is mandatory. Without it the derived
                // registry key would be identical on every machine, and an attacker who
                // dumps the registry could copy license data between machines.
                if (string.IsNullOrEmpty(salt))
                {
                    Belvivex.App.Utilities.Logger.AppLogger.LogError(_logPrefix + ela.jfo.DJ());
                    throw new InvalidOperationException(ela.jfo.Dj());
                }

                string raw = $"{machineName}{ela.jfo.DK()}{salt}{ela.jfo.DK()}{_registryPathSalt}";
                using var sha = SHA256.Create();
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(raw));
                // The Guid constructor needs exactly 16 bytes, so only the first half of the
                // 32-byte SHA-256 hash is used.
                byte[] half = new byte[16]; Buffer.BlockCopy(hash, 0, half, 0, 16);
                string g = new Guid(half).ToString(ela.jfo.Dk()).ToUpperInvariant();
                _cachedRegistryKeyPath = $"{_registryKeyPrefix}{ela.jfo.DL()}{g}"; return _cachedRegistryKeyPath;
            }
        }

        /// <summary>
        /// Reads the machine salt from the machine-wide path; a missing value, a null result or any
        /// read error yields the ela.jfo.Y() fallback, which GetRegistryKeyPath then rejects if it
        /// is null or empty.
        /// </summary>
        private static string GetMachineSalt()
        {
            try { return Registry.GetValue(_machineRegistryPath, ela.jfo.Dl(), ela.jfo.Y())?.ToString() ?? ela.jfo.Y(); }
            catch (Exception ex) { Belvivex.App.Utilities.Logger.AppLogger.LogError(_logPrefix + ela.jfo.DM() + ex.GetType().Name); return ela.jfo.Y(); }
        }

        /// <summary>
        /// Returns the encryption key when additionalSalt is null or empty and the integrity key
        /// when it equals _integrityKeyPurpose; both are cached, while any other salt is derived
        /// again on every call.
        /// </summary>
        private static byte[] GetKey(string? additionalSalt = null)
        {
            bool isEnc = string.Equals(additionalSalt, _integrityKeyPurpose, StringComparison.Ordinal);
            if (string.IsNullOrEmpty(additionalSalt)) { byte[]? c = _cachedEncryptionKey; if (c != null) return c; }
            else if (isEnc) { byte[]? c = _cachedIntegrityKey; if (c != null) return c; }
            lock (_syncRoot)
            {
                if (string.IsNullOrEmpty(additionalSalt) && _cachedEncryptionKey != null) return _cachedEncryptionKey;
                if (isEnc && _cachedIntegrityKey != null) return _cachedIntegrityKey;
                // Derivation runs under the lock, so concurrent first callers share one PBKDF2 run
                // instead of each paying 100000 iterations.
                byte[] key = DeriveKey(additionalSalt);
                if (string.IsNullOrEmpty(additionalSalt)) _cachedEncryptionKey = key; else if (isEnc) _cachedIntegrityKey = key;
                return key;
            }
        }

        /// <summary>
        /// Key material is the string from H().A() (or the fallback when it is null or throws)
        /// joined to additionalSalt, so the two purposes give different keys from the same root; a
        /// failing H() is logged and derivation still goes ahead.
        /// </summary>
        private static byte[] DeriveKey(string? additionalSalt)
        {
            string rootDomain = ela.jfo.Y(); try { var l = new H(); rootDomain = l.A() ?? ela.jfo.Y(); } catch (Exception ex) { Belvivex.App.Utilities.Logger.AppLogger.LogError(_logPrefix + ela.jfo.Dm() + ex.GetType().Name); }
            string inputKeyMaterial = rootDomain + ela.jfo.DK() + additionalSalt; byte[] salt = Encoding.UTF8.GetBytes(_keyDerivationSalt); return Rfc2898DeriveBytes.Pbkdf2(inputKeyMaterial, salt, Pbkdf2Iterations, HashAlgorithmName.SHA256, KeySizeBytes);
        }

        /// <summary>
        /// Returns true once the values are written, and false when the subkey cannot be created or
        /// any step throws.
        /// </summary>
        internal static bool Save(
            string licenseKey,
            string licenseId,
            string plan,
            string expiresAt,
            DateTime validatedAt,
            int daysRemaining,
            string? serverSignature = null,
            string? signedPayloadJson = null,
            int schemaVersion = 2)
        {
            try
            {
                // Local and Unspecified times go through ToUniversalTime, which treats Unspecified
                // as local time, so the stored value is always UTC.
                DateTime validatedAtUtc = validatedAt.Kind == DateTimeKind.Utc ? validatedAt : validatedAt.ToUniversalTime();
                // A null serverSignature or signedPayloadJson is stored as the ela.jfo.Y()
                // fallback, so the JSON always has both properties.
                var payload = new { allowedDomains = new H().B(), licenseId, plan, expiresAt, validatedAt = validatedAtUtc, cachedAt = DateTime.UtcNow, daysRemaining, signature = serverSignature ?? ela.jfo.Y(), signedPayloadJson = signedPayloadJson ?? ela.jfo.Y(), schemaVersion };
                string json = JsonSerializer.Serialize(payload);
                // The HMAC covers the plaintext JSON, not the ciphertext, which is why Load checks
                // it only after decrypting.
                string signature = ComputeSignature(json);
                string encryptedData = Encrypt(json);
                string registryKey = GetRegistryKeyPath();
                using var key = Registry.CurrentUser.CreateSubKey(registryKey, true);
                if (key == null) { Belvivex.App.Utilities.Logger.AppLogger.LogError(_logPrefix + ela.jfo.DN()); return false; }
                key.SetValue(_dataValueName, encryptedData, RegistryValueKind.String);
                key.SetValue(_signatureValueName, signature, RegistryValueKind.String);
                // The server signature value is written only when one was given; without one, this
                // call does not touch that value.
                if (!string.IsNullOrEmpty(serverSignature))
                    key.SetValue(_serverSignatureValueName, serverSignature, RegistryValueKind.String);
                Belvivex.App.Utilities.Logger.AppLogger.LogInfo(_logPrefix + ela.jfo.Dn());
                return true;
            }
            catch (Exception ex)
            {
                Belvivex.App.Utilities.Logger.AppLogger.LogError(_logPrefix + ela.jfo.DO() + ex.GetType().Name);
                return false;
            }
        }

        /// <summary>
        /// Returns (null, null) when nothing is stored or any check fails; on success it returns
        /// the parsed root and the separately stored server signature.
        /// </summary>
        internal static (JsonElement? Data, string? Signature) Load()
        {
            try
            {
                string registryKey = GetRegistryKeyPath();
                using var key = Registry.CurrentUser.OpenSubKey(registryKey);
                if (key == null) return (null, null);

                string encryptedData = key.GetValue(_dataValueName)?.ToString();
                string storedSignature = key.GetValue(_signatureValueName)?.ToString();
                string serverSignature = key.GetValue(_serverSignatureValueName)?.ToString();

                // A missing value returns without clearing, unlike the failures further down.
                if (string.IsNullOrEmpty(encryptedData) || string.IsNullOrEmpty(storedSignature))
                    return (null, null);

                // Decrypt
                string decryptedJson;
                try { decryptedJson = Decrypt(encryptedData); }
                catch (Exception ex) { Belvivex.App.Utilities.Logger.AppLogger.LogError(_logPrefix + ela.jfo.Do() + ex.GetType().Name); TryClear(); return (null, null); }
                if (string.IsNullOrEmpty(decryptedJson)) { Belvivex.App.Utilities.Logger.AppLogger.LogError(_logPrefix + ela.jfo.DP()); TryClear(); return (null, null); }
                if (!VerifySignature(decryptedJson, storedSignature)) { Belvivex.App.Utilities.Logger.AppLogger.LogError(_logPrefix + ela.jfo.Dp()); TryClear(); return (null, null); }

                JsonDocument doc;
                try { doc = JsonDocument.Parse(decryptedJson); }
                catch (Exception ex) { Belvivex.App.Utilities.Logger.AppLogger.LogError(_logPrefix + ela.jfo.DQ() + ex.GetType().Name); TryClear(); return (null, null); }

                using (doc)
                {
                    var root = doc.RootElement;
                    // When the property is absent, no expiry check is made; a value that is not a
                    // valid JSON date fails GetDateTime and clears the cache.
                    if (root.TryGetProperty(ela.jfo.Dq(), out var expProp))
                    {
                        DateTime exp;
                        try { exp = expProp.GetDateTime(); }
                        catch (Exception ex) { Belvivex.App.Utilities.Logger.AppLogger.LogError(_logPrefix + ela.jfo.DR() + ex.GetType().Name); TryClear(); return (null, null); }
                        // Non-UTC kinds are converted before comparing with UtcNow.
                        if (exp.Kind != DateTimeKind.Utc) exp = exp.ToUniversalTime();
                        if (exp < DateTime.UtcNow) { Belvivex.App.Utilities.Logger.AppLogger.LogError(_logPrefix + ela.jfo.Dr()); TryClear(); return (null, null); }
                    }
                    if (!ValidateDomains(root))
                    {
                        Belvivex.App.Utilities.Logger.AppLogger.LogError(_logPrefix + ela.jfo.DS());
                        TryClear();
                        return (null, null);
                    }
                    // Clone is needed because the JsonDocument is disposed when the using block
                    // ends.
                    return (root.Clone(), serverSignature);
                }
            }
            catch (Exception ex) { Belvivex.App.Utilities.Logger.AppLogger.LogError(_logPrefix + ela.jfo.Ds() + ex.GetType().Name); return (null, null); }
        }

        // ── AES-256-GCM encryption ────────────────────────────────────
        private static string Encrypt(string plainText)
        {
            // Each call draws a fresh random 12-byte nonce; GCM ciphertext equals plaintext
            // length, so 100 bytes of JSON become 12+16+100 = 128 bytes, or 172 Base64 characters.
            byte[] key = GetKey();
            byte[] nonce = new byte[NonceSize];
            using (var r = RandomNumberGenerator.Create()) r.GetBytes(nonce);
            byte[] plainBytes = Encoding.UTF8.GetBytes(plainText);
            byte[] cipher = new byte[plainBytes.Length];
            byte[] tag = new byte[TagSize];
            using var aesGcm = new AesGcm(key, TagSize);
            aesGcm.Encrypt(nonce, plainBytes, cipher, tag);
            byte[] combined = new byte[nonce.Length + tag.Length + cipher.Length];
            Buffer.BlockCopy(nonce, 0, combined, 0, nonce.Length);
            Buffer.BlockCopy(tag, 0, combined, nonce.Length, tag.Length);
            Buffer.BlockCopy(cipher, 0, combined, nonce.Length + tag.Length, cipher.Length);
            return Convert.ToBase64String(combined);
        }

        private static string Decrypt(string cipherText)
        {
            byte[] combined = Convert.FromBase64String(cipherText);
            // 28 is nonce plus tag; a blob of exactly 28 bytes decrypts to an empty string, which
            // Load then rejects.
            if (combined.Length < 28) throw new CryptographicException(ela.jfo.DT());
            byte[] key = GetKey();
            byte[] nonce = new byte[12]; Buffer.BlockCopy(combined, 0, nonce, 0, 12);
            byte[] tag = new byte[16]; Buffer.BlockCopy(combined, 12, tag, 0, 16);
            int cipherLen = combined.Length - 12 - 16;
            byte[] cipher = new byte[cipherLen]; Buffer.BlockCopy(combined, 28, cipher, 0, cipherLen);
            byte[] plainBytes = new byte[cipher.Length];
            using var aesGcm = new AesGcm(key, 16);
            // Throws CryptographicException when the tag does not match, which Load treats as
            // tampering and clears.
            aesGcm.Decrypt(nonce, cipher, tag, plainBytes);
            return Encoding.UTF8.GetString(plainBytes);
        }

        // ── Integrity ─────────────────────────────────────────────────
        private static string ComputeSignature(string data)
        {
            // Yields 32 HMAC bytes, stored as a 44-character Base64 string.
            byte[] key = GetKey(_integrityKeyPurpose);
            byte[] dataBytes = Encoding.UTF8.GetBytes(data);
            using var hmac = new HMACSHA256(key);
            return Convert.ToBase64String(hmac.ComputeHash(dataBytes));
        }

        private static bool VerifySignature(string data, string signature)
        {
            try
            {
                // Malformed Base64 throws into the catch and counts as a mismatch; FixedTimeEquals
                // returns false on a length mismatch and otherwise compares without exiting early.
                byte[] sigBytes = Convert.FromBase64String(signature);
                byte[] computedBytes = Convert.FromBase64String(ComputeSignature(data));
                return CryptographicOperations.FixedTimeEquals(sigBytes, computedBytes);
            }
            catch (Exception ex) { Belvivex.App.Utilities.Logger.AppLogger.LogError(_logPrefix + ela.jfo.Dt() + ex.GetType().Name); return false; }
        }

        /// <summary>
        /// Passes only when the stored array and a fresh H().B() share at least two distinct
        /// non-empty strings: {a,b,c} against {b,c,d} gives 2 and passes, while {a,b} against {b,x}
        /// gives 1 and fails.
        /// </summary>
        private static bool ValidateDomains(JsonElement data)
        {
            try
            {
                // A missing property fails, and a non-array value throws in EnumerateArray and is
                // caught as a failure.
                if (!data.TryGetProperty(ela.jfo.DU(), out var domainsProp)) return false;

                var cachedDomains = domainsProp.EnumerateArray()
                    .Select(d => d.GetString())
                    .Where(d => !string.IsNullOrEmpty(d))
                    .ToList();

                var currentDomains = new H().B();

                if (!cachedDomains.Any() || !currentDomains.Any()) return false;

                int matchCount = cachedDomains.Intersect(currentDomains).Count();
                // Intersect removes duplicates, so a repeated entry counts once, and a list with a
                // single distinct entry can never pass.
                return matchCount >= 2;
            }
            catch (Exception ex) { Belvivex.App.Utilities.Logger.AppLogger.LogError(_logPrefix + ela.jfo.Du() + ex.GetType().Name); return false; }
        }

        /// <summary>
        /// Deletes every value under the subkey but leaves the subkey itself in place; errors,
        /// including GetRegistryKeyPath throwing on a missing machine salt, are swallowed.
        /// </summary>
        internal static void Clear()
        {
            try
            {
                string registryKey = GetRegistryKeyPath();
                using var key = Registry.CurrentUser.OpenSubKey(registryKey, true);
                if (key == null) return;
                foreach (string valueName in key.GetValueNames())
                {
                    try { key.DeleteValue(valueName, false); }
                    catch { /* Cleanup best effort */ }
                }
            }
            catch { /* Cleanup best effort */ }
        }

        /// <summary>
        /// Lets Load's failure paths call Clear without any exception escaping.
        /// </summary>
        private static void TryClear()
        {
            try { Clear(); }
            catch { /* Cleanup best effort */ }
        }

        /// <summary>
        /// Checks only that both values are present and non-empty; it does not decrypt or verify,
        /// so Load can still return nothing afterward.
        /// </summary>
        internal static bool HasCachedLicense()
        {
            try
            {
                string registryKey = GetRegistryKeyPath();
                using var key = Registry.CurrentUser.OpenSubKey(registryKey);
                if (key == null) return false;
                var encrypted = key.GetValue(_dataValueName)?.ToString();
                var signature = key.GetValue(_signatureValueName)?.ToString();
                return !string.IsNullOrEmpty(encrypted) && !string.IsNullOrEmpty(signature);
            }
            catch (Exception ex) { Belvivex.App.Utilities.Logger.AppLogger.LogError(_logPrefix + ela.jfo.DV() + ex.GetType().Name); return false; }
        }

        /// <summary>
        /// After this, the next call derives the path and both keys again, for example after the
        /// machine salt has changed.
        /// </summary>
        internal static void ResetCache()
        {
            lock (_syncRoot) { _cachedRegistryKeyPath = null; _cachedEncryptionKey = null; _cachedIntegrityKey = null; }
            Belvivex.App.Utilities.Logger.AppLogger.LogInfo(_logPrefix + ela.jfo.Dv());
        }

        /// <summary>
        /// Static initializers run in text order, so these two are set last; none of the
        /// initializers above reads them, and the methods that do run after the type is
        /// initialized.
        /// </summary>
        private static readonly string _machineRegistryPath = GetMachineRegistryPath ();
        private static readonly string _logPrefix = GetLogPrefix ();

    }
}
