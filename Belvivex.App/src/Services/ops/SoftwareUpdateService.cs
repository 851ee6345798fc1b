/*
 * Talks to an update server to check for a newer build, list available software versions and fetch
 * version details, then downloads an installer, verifies its SHA-256 and launches it. Every POST
 * uses the same envelope: machine token, local version and brand are serialized to JSON and
 * Base64-encoded, then "data.nonce.timestamp" is RSA-signed with an embedded key when signing is
 * enabled. A response is accepted only if a Base64 payload carried in the X-Server-Timestamp
 * header verifies against the embedded pinned server key through the X-Server-Signature header,
 * and its echoed nonce and timestamp match the request. Both keys load once in the constructor and
 * are shared by all calls. The intended sequence is CheckForUpdateAsync, then
 * DownloadAndVerifyAsync with that result, then LaunchAndClose with the returned path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Belvivex.App.Services.ops;
using Microsoft.Extensions.Options;
using Microsoft.Win32;
using Belvivex.App.Utilities.Logger;

namespace Belvivex.App.Services.ops
{
    // ══════════════════════════════════════════════════════════
    //  SERVICE — بررسی و دانلود نسخه جدید
    // ══════════════════════════════════════════════════════════
    internal class SoftwareUpdateService : ISoftwareUpdateService
    {
        private readonly MachineTokenService _tokenService;
        private readonly UserContextService _userContext;
        private readonly HttpClient _http;
        private readonly LicenseServiceSettings _settings;
        /// <summary>
        /// Null when the resource is missing or fails to parse. VerifyServerSignature returns false
        /// for null or empty key bytes, so every signed response is then rejected.
        /// </summary>
        private readonly byte[]? _pinnedServerPubKeyDer;  // SPKI DER from embedded PEM
        /// <summary>
        /// Null turns signing off even when settings enable it, and SignString then returns an
        /// empty signature.
        /// </summary>
        private readonly RSA? _clientSignKey;       // loaded from app_signing.pem
        /// <summary>
        /// Read from settings once. Later changes to the options do not affect an existing
        /// instance.
        /// </summary>
        private readonly bool _signingEnabled;

        /// <summary>
        /// Missing keys do not stop construction. Each missing key is logged once here rather than
        /// on every request.
        /// </summary>
        public SoftwareUpdateService(
            MachineTokenService tokenService,
            UserContextService userContext,
            HttpClient http,
            IOptions<LicenseServiceSettings> settings)
        {
            _tokenService = tokenService;
            _userContext = userContext;
            _http = http;
            _settings = settings.Value;
            _signingEnabled = _settings.EnableRequestSigning;

            _pinnedServerPubKeyDer = LoadPinnedPublicKey();
            _clientSignKey = LoadSigningKey();

            if (_pinnedServerPubKeyDer == null)
                AppLogger.LogSafe("[UpdateSvc] WARNING: Pinned server public key not found — " +
                                   "server response signatures will NOT be verified.");
            if (_clientSignKey == null)
                AppLogger.LogSafe("[UpdateSvc] WARNING: app_signing.pem not found — " +
                                   "request signing is DISABLED.");
        }

        // ── Key loading ───────────────────────────────────────

        private byte[]? LoadPinnedPublicKey()
        {
            try
            {
                // Takes the first manifest resource whose name ends with server_public.pem, so the
                // namespace prefix on the resource name does not matter.
                var asm = Assembly.GetExecutingAssembly();
                var resName = asm.GetManifestResourceNames()
                    .FirstOrDefault(n => n.EndsWith("server_public.pem"));
                if (string.IsNullOrEmpty(resName)) return null;

                using var stream = asm.GetManifestResourceStream(resName)!;
                using var reader = new StreamReader(stream);
                var pem = reader.ReadToEnd();

                // The RSA object only parses the PEM. Just the SubjectPublicKeyInfo DER bytes are
                // kept, and VerifyServerSignature re-imports them on each call.
                using var rsa = RSA.Create();
                rsa.ImportFromPem(pem.AsSpan());
                return rsa.ExportSubjectPublicKeyInfo();
            }
            catch (Exception ex)
            {
                // Only the exception type is logged. Any read or parse failure ends as null and
                // triggers the constructor's warning.
                AppLogger.LogSafe("[UpdateSvc] Failed to load pinned public key: " + ex.GetType().Name);
                return null;
            }
        }

        /// <summary>
        /// Uses the same resource lookup as LoadPinnedPublicKey, but returns the live RSA object,
        /// which lives as long as the service. SignData needs private key material, so a PEM
        /// holding only a public key loads here but fails inside SignString, which returns an empty
        /// string.
        /// </summary>
        private RSA? LoadSigningKey()
        {
            try
            {
                var asm = Assembly.GetExecutingAssembly();
                var resName = asm.GetManifestResourceNames()
                    .FirstOrDefault(n => n.EndsWith("app_signing.pem"));
                if (string.IsNullOrEmpty(resName)) return null;

                using var stream = asm.GetManifestResourceStream(resName)!;
                using var reader = new StreamReader(stream);
                var pem = reader.ReadToEnd();

                var rsa = RSA.Create();
                rsa.ImportFromPem(pem.AsSpan());
                return rsa;
            }
            catch (Exception ex)
            {
                AppLogger.LogSafe("[UpdateSvc] Failed to load app_signing.pem: " + ex.GetType().Name);
                return null;
            }
        }

        // ── Signature helpers ─────────────────────────────────

        private string SignString(string data)
        {
            // When signing is disabled or no key is loaded, requests are sent with an empty
            // signature field instead of failing.
            if (!_signingEnabled || _clientSignKey == null) return "";
            try
            {
                var bytes = Encoding.UTF8.GetBytes(data);
                // RSA PKCS#1 v1.5 over SHA-256, Base64-encoded. This matches the scheme
                // VerifyServerSignature checks on server responses.
                var sig = _clientSignKey.SignData(bytes, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                return Convert.ToBase64String(sig);
            }
            catch (Exception ex)
            {
                AppLogger.LogSafe("[UpdateSvc] SignString failed: " + ex.GetType().Name);
                return "";
            }
        }

        /// <summary>
        /// Builds a fresh RSA instance from DER bytes on every call. A missing key, malformed
        /// Base64 (including a null signature string), bad key bytes or a mismatch all return false
        /// instead of throwing, so callers treat any false as a rejected response.
        /// </summary>
        private bool VerifyServerSignature(string data, string signatureBase64, byte[] derBytes)
        {
            try
            {
                if (derBytes == null || derBytes.Length == 0) return false;
                using var rsa = RSA.Create();
                rsa.ImportSubjectPublicKeyInfo(derBytes, out _);
                var dataBytes = Encoding.UTF8.GetBytes(data);
                var sigBytes = Convert.FromBase64String(signatureBase64);
                var ok = rsa.VerifyData(dataBytes, sigBytes,
                                         HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                if (!ok) AppLogger.LogSafe("[UpdateSvc] Server response signature INVALID.");
                return ok;
            }
            catch (Exception ex)
            {
                AppLogger.LogSafe("[UpdateSvc] VerifyServerSignature error: " + ex.GetType().Name);
                return false;
            }
        }

        // ── App version (footer) ──────────────────────────────

        private string GetLocalAppVersionForFooter()
        {
            var asm = Assembly.GetExecutingAssembly();
            var ver = asm.GetName().Version;
            if (ver != null) return $"{ver.Major}.{ver.Minor}.{ver.Build}";
            return "v1";
        }

        // ══════════════════════════════════════════════════════
        //  1) بررسی نسخه
        // ══════════════════════════════════════════════════════

        public async Task<UpdateCheckResult> CheckForUpdateAsync(
            CancellationToken ct = default)
        {
            try
            {
                // All three server calls require a logged-in user and return an error result
                // before any network traffic.
                if (!_userContext.IsLoggedIn)
                    return UpdateCheckResult.Error("کاربر وارد نشده است.");

                var token = _tokenService.GetToken();
                var footerVersion = GetLocalAppVersionForFooter();

                // A new nonce (32 hex digits in "N" format) and a Unix-seconds timestamp are
                // created for each request. The server must echo both inside the signed payload,
                // and the check further down ties the response to this exact request.
                var nonce = Guid.NewGuid().ToString("N");
                var timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
                // HeaderJsonOpts keeps the property names exactly as written and emits compact
                // JSON. The Base64 built from it is the same string that gets signed and sent.
                var innerJson = JsonSerializer.Serialize(
                    new { machineToken = token, appVersion = footerVersion, brand = "ins" }, HeaderJsonOpts);
                var b64Inner = Convert.ToBase64String(Encoding.UTF8.GetBytes(innerJson));
                // The signed input has the form "<base64 data>.<nonce>.<timestamp>". The server
                // receives the same three values separately in the outer JSON body.
                var signature = SignString(b64Inner + "." + nonce + "." + timestamp);

                var url = _settings.ServerUrl + "/api/software-update/check";
                var content = new StringContent(
                    JsonSerializer.Serialize(new { data = b64Inner, nonce, timestamp, signature }, HeaderJsonOpts),
                    Encoding.UTF8, "application/json");

                using var response = await _http.PostAsync(url, content, ct);

                // For a non-2xx status, a "message" property is taken from a JSON error body if
                // there is one. Parse failures are swallowed, and the status code is mapped
                // through GetHttpError instead.
                if (!response.IsSuccessStatusCode)
                {
                    var errMsg = await response.Content.ReadAsStringAsync(ct);
                    AppLogger.LogSafe($"[UpdateSvc] HTTP {(int)response.StatusCode}");
                    string? msg = null;
                    try { using var ej = JsonDocument.Parse(errMsg); if (ej.RootElement.TryGetProperty("message", out var m)) msg = m.GetString(); } catch { }
                    return UpdateCheckResult.Error(msg ?? GetHttpError(response.StatusCode));
                }

                var httpJson = await response.Content.ReadAsStringAsync(ct);

                // Server sends signature in HTTP response header, not inside body.
                string? httpSigned = response.Headers.TryGetValues("X-Server-Signature", out var hVals) ? hVals.FirstOrDefault() : null;
                // Only the first value of each header is used.
                string? httpTs = response.Headers.TryGetValues("X-Server-Timestamp", out var hTsVals) ? hTsVals.FirstOrDefault() : null;

                AppLogger.LogSafe("[UpdateSvc] header X-Server-Signature len=" + (httpSigned != null ? httpSigned.Length.ToString() + " chars" : "null"));
                AppLogger.LogSafe("[UpdateSvc] header X-Server-Timestamp len=" + (httpTs != null ? httpTs.Length.ToString() + " chars" : "null"));

                // Both headers are mandatory. If either is absent, the result is an error, never
                // an unsigned fallback.
                if (string.IsNullOrEmpty(httpSigned))
                    return UpdateCheckResult.Error("پاسخ سرور فاقد امضای معتبر است.");

                if (string.IsNullOrEmpty(httpTs))
                    return UpdateCheckResult.Error("پاسخ سرور فاقد timestamp معتبر است.");

                // The value of the X-Server-Timestamp header is Base64 of the signed JSON payload.
                // The decoded string is both what the signature covers and what gets deserialized
                // into the result. Invalid Base64 throws FormatException and ends in the generic
                // catch.
                var rawSignedStr = Encoding.UTF8.GetString(Convert.FromBase64String(httpTs));
                AppLogger.LogSafe($"[UpdateSvc] signed payload length={rawSignedStr.Length}");
                AppLogger.LogSafe("[UpdateSvc] signed payload preview=" + rawSignedStr[..Math.Min(300, rawSignedStr.Length)]);

                // A null pinned key is handled inside VerifyServerSignature, which returns false,
                // so a missing key always rejects the response.
                if (!VerifyServerSignature(rawSignedStr, httpSigned, _pinnedServerPubKeyDer!))
                    return UpdateCheckResult.Error("امضای پاسخ سرور نامعتبر است.");

                // Case-insensitive matching lets the server's JSON property names bind to the
                // model's PascalCase properties.
                var result = JsonSerializer.Deserialize<UpdateCheckResult>(rawSignedStr, RsJsonOpts);
                if (result == null)
                    return UpdateCheckResult.Error("پاسخ سرور نامعتبر است.");

                // Both echoed values must equal what this call sent. A signed response captured
                // from an earlier request fails this check, because its nonce differs.
                if (result.Nonce != nonce || result.Timestamp != timestamp)
                    return UpdateCheckResult.Error("پاسخ سرور شامل timestamp غیرمعتبر است.");

                // When there is no update, LatestVersion is replaced with the local version, so
                // the caller always has a version to display.
                if (!result.HasUpdate)
                {
                    result.LatestVersion = footerVersion;
                    return result;
                }

                // The file signature covers "<LatestVersion>.<FileSha256>", for example
                // "2.4.0.<hex hash>". Checking it binds the hash that DownloadFromUrlAsync later
                // compares against to the advertised version. A null FileSignature makes
                // verification return false.
                var dataStr = result.LatestVersion + "." + result.FileSha256;
                if (!VerifyServerSignature(dataStr, result.FileSignature!, _pinnedServerPubKeyDer!))
                {
                    AppLogger.LogSafe("[UpdateSvc] FileSignature verification failed.");
                    return UpdateCheckResult.Error("فایل به‌روزرسانی امضای دیجیتال معتبر ندارد.");
                }

                AppLogger.LogSafe($"[UpdateSvc] Update available → v{result.LatestVersion}");
                return result;
            }
            catch (OperationCanceledException)
            {
                // Cancellation becomes an error result instead of propagating. HttpClient timeouts
                // also surface as TaskCanceledException, a subclass, so they land here too.
                return UpdateCheckResult.Error("درخواست لغو شد.");
            }
            catch (HttpRequestException ex)
            {
                // Logs only the exception type. The user sees a fixed connection-error message.
                AppLogger.LogSafe("[UpdateSvc] HttpRequestException: " + ex.GetType().Name);
                return UpdateCheckResult.Error("خطا در ارتباط با سرور به‌روزرسانی.");
            }
            catch (Exception ex)
            {
                AppLogger.LogSafe("[UpdateSvc] Unexpected: " + ex.GetType().Name);
                return UpdateCheckResult.Error("خطای غیرمنتظره در بررسی به‌روزرسانی.");
            }
        }

        // ══════════════════════════════════════════════════════
        //  2) دانلود + بررسی هش
        // ══════════════════════════════════════════════════════

        /// <summary>
        /// Downloads using priority: primary URL → backup URL. Silently falls back.
        /// </summary>
        public async Task<string> DownloadAndVerifyAsync(
            UpdateCheckResult update,
            IProgress<DownloadProgress>? progress = null,
            CancellationToken ct = default)
        {
            // The primary URL goes first and the backup second. Empty or null URLs are skipped, so
            // the list has zero to two entries.
            var urls = new List<string>();
            if (!string.IsNullOrEmpty(update.DownloadUrl)) urls.Add(update.DownloadUrl);
            if (!string.IsNullOrEmpty(update.BackupUrl)) urls.Add(update.BackupUrl);

            if (urls.Count == 0)
                throw new InvalidOperationException("هیچ آدرس دانلودی از سرور دریافت نشد.");

            Exception? lastEx = null;
            // The first attempt that succeeds returns its file path, and later URLs are not tried.
            for (int i = 0; i < urls.Count; i++)
            {
                try
                {
                    if (i > 0) AppLogger.LogSafe("[UpdateSvc] Primary failed, trying backup server...");
                    return await DownloadFromUrlAsync(urls[i], update, progress, ct);
                }
                catch (Exception ex)
                {
                    // Every exception is caught, cancellation and hash mismatch included, so the
                    // next URL is still tried. When all fail, the caller gets an
                    // InvalidOperationException carrying only the last attempt's message.
                    lastEx = ex;
                    AppLogger.LogSafe($"[UpdateSvc] Download attempt {i + 1} failed ({ex.GetType().Name}).");
                }
            }
            throw new InvalidOperationException("دانلود فایل ناموفق بود: " + lastEx?.Message);
        }

        private async Task<string> DownloadFromUrlAsync(
            string url, UpdateCheckResult update,
            IProgress<DownloadProgress>? progress, CancellationToken ct)
        {
            // Every download goes to a fixed subfolder of the user's temp directory, which is
            // created if it does not exist.
            var downloadFolder = Path.Combine(Path.GetTempPath(), "BelvivexUpdate");
            Directory.CreateDirectory(downloadFolder);

            var fileName = Path.GetFileName(new Uri(url).LocalPath);
            if (string.IsNullOrEmpty(fileName))
                fileName = $"Update_{update.LatestVersion}.exe";
            // The primary and backup attempts can resolve to the same path. File.Create below
            // truncates any earlier file there.
            var destPath = Path.Combine(downloadFolder, fileName);

            try
            {
                // ResponseHeadersRead returns as soon as headers arrive, so the body streams to
                // disk instead of being buffered in memory.
                using var response = await _http.GetAsync(
                    url, HttpCompletionOption.ResponseHeadersRead, ct);
                response.EnsureSuccessStatusCode();

                // The total prefers the Content-Length header and otherwise uses the
                // server-reported FileSizeBytes. When the total is 0, Percent stays 0 instead of
                // dividing by zero.
                var totalBytes = response.Content.Headers.ContentLength ?? update.FileSizeBytes;

                using var contentStream = await response.Content.ReadAsStreamAsync(ct);
                using var fileStream = File.Create(destPath);
                using var hasher = SHA256.Create();

                var buffer = new byte[81920];
                long totalReceived = 0;
                int bytesRead;

                // Each chunk of up to 80 KB is written to disk and fed to the hash in the same
                // pass, so the file is never read back. For example, 40,960 of 163,840 bytes
                // reports Percent = 25.
                while ((bytesRead = await contentStream.ReadAsync(buffer, ct)) > 0)
                {
                    await fileStream.WriteAsync(buffer.AsMemory(0, bytesRead), ct);
                    hasher.TransformBlock(buffer, 0, bytesRead, null, 0);
                    totalReceived += bytesRead;
                    progress?.Report(new DownloadProgress
                    {
                        BytesReceived = totalReceived,
                        TotalBytes = totalBytes,
                        Percent = totalBytes > 0 ? (double)totalReceived / totalBytes * 100 : 0
                    });
                }

                // Finishes the incremental hash with an empty final block. Hash is unavailable
                // until this call.
                hasher.TransformFinalBlock([], 0, 0);
                await fileStream.FlushAsync(ct);

                // SHA256 verify
                var computedHash = Convert.ToHexString(hasher.Hash!).ToLowerInvariant();
                // Both sides are lowercase hex before the ordinal compare, so a server hash in
                // uppercase still matches. A null FileSha256 throws here and goes through the
                // catch below.
                var expectedHash = update.FileSha256!.ToLowerInvariant();
                if (!string.Equals(computedHash, expectedHash, StringComparison.Ordinal))
                {
                    // A file that fails the hash check is deleted right away. The throw then
                    // passes through the outer catch, which checks existence before deleting
                    // again.
                    try { File.Delete(destPath); } catch { }
                    throw new InvalidOperationException("هش فایل دانلود شده با سرور مطابقت ندارد.");
                }

                AppLogger.LogSafe($"[UpdateSvc] Download verified → {fileName}");
                return destPath;
            }
            catch
            {
                // On any failure, a partial or rejected file is removed from destPath. The bare
                // rethrow keeps the original exception for DownloadAndVerifyAsync's retry loop.
                try { if (File.Exists(destPath)) File.Delete(destPath); } catch { }
                throw;
            }
        }

        // ══════════════════════════════════════════════════════
        //  3) اجرا + بستن پروگرام
        // ══════════════════════════════════════════════════════

        public void LaunchAndClose(string exePath)
        {
            // Throws before anything is started, so the application stays open when the file is
            // missing.
            if (!File.Exists(exePath))
                throw new FileNotFoundException("فایل به‌روزرسانی یافت نشد.", exePath);

            // UseShellExecute hands the path to the Windows shell to run. Process.Start comes
            // before Exit, so if the start throws, the application is not closed.
            Process.Start(new ProcessStartInfo { FileName = exePath, UseShellExecute = true });
            // Asks the WinForms message loops to close. The started installer keeps running
            // independently of this process.
            System.Windows.Forms.Application.Exit();
        }

        // ══════════════════════════════════════════════════════
        //  Utility: HTTP Status
        // ══════════════════════════════════════════════════════

        private static string GetHttpError(System.Net.HttpStatusCode code) => code switch
        {
            System.Net.HttpStatusCode.BadRequest => "درخواست نامعتبر.",
            System.Net.HttpStatusCode.Unauthorized => "احراز هویت ناموفق.",
            System.Net.HttpStatusCode.Forbidden => "دسترسی محدود شده است.",
            System.Net.HttpStatusCode.NotFound => "فایل به‌روزرسانی موجود نیست.",
            (System.Net.HttpStatusCode)429 => "درخواست بیش از حد مجاز.",
            System.Net.HttpStatusCode.InternalServerError => "خطای داخلی سرور.",
            _ => $"خطای HTTP {(int)code}"
        };

        // ── JSON serialization options ──
        // PropertyNamingPolicy = null, WriteIndented = false
        private static readonly JsonSerializerOptions HeaderJsonOpts = new()
        {
            PropertyNamingPolicy = null,
            WriteIndented = false
        };

        // Deserialize server JSON → C# model (C# props are PascalCase, match server)
        private static readonly JsonSerializerOptions RsJsonOpts = new()
        {
            PropertyNameCaseInsensitive = true
        };

        // ══════════════════════════════════════════════════════
        //  3X) دانلود نرم‌افزار حسابداری بر اساس نسخه انتخاب‌شده
        //  - POST /api/software-update/software-list
        // ══════════════════════════════════════════════════════

        public async Task<SoftwareUpdateListResult> FetchSoftwareUpdateListAsync(
            CancellationToken ct = default)
        {
            try
            {
                if (!_userContext.IsLoggedIn)
                    return SoftwareUpdateListResult.Error("کاربر وارد نشده است.");

                // Builds the same signed envelope as CheckForUpdateAsync, with a fresh nonce and
                // timestamp for this call.
                var token = _tokenService.GetToken();
                var appVersion = GetLocalAppVersionForFooter();
                var brand = "ins"; // App branding

                var innerPayload = new { machineToken = token, appVersion, brand };
                var nonce = Guid.NewGuid().ToString("N");
                var timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
                var innerJson = JsonSerializer.Serialize(innerPayload, HeaderJsonOpts);
                var b64Inner = Convert.ToBase64String(Encoding.UTF8.GetBytes(innerJson));

                var signature = SignString(b64Inner + "." + nonce + "." + timestamp);

                var url = _settings.ServerUrl + "/api/software-update/software-list";
                var content = new StringContent(
                    JsonSerializer.Serialize(new
                    {
                        data = b64Inner,
                        nonce,
                        timestamp,
                        signature
                    }, HeaderJsonOpts), Encoding.UTF8, "application/json");

                using var response = await _http.PostAsync(url, content, ct);

                // Error-body handling matches CheckForUpdateAsync: a JSON "message" is used if
                // present, otherwise the status-code text from GetHttpError.
                if (!response.IsSuccessStatusCode)
                {
                    var errResp = await response.Content.ReadAsStringAsync(ct);
                    string? errMsg = null;
                    try { using var ej = JsonDocument.Parse(errResp); if (ej.RootElement.TryGetProperty("message", out var m)) errMsg = m.GetString(); } catch { }
                    return SoftwareUpdateListResult.Error(errMsg ?? GetHttpError(response.StatusCode));
                }

                var httpJson = await response.Content.ReadAsStringAsync(ct);

                // Read signature + timestamp from response HEADERS, not body
                string? serverSig = response.Headers.TryGetValues("X-Server-Signature", out var hVals2) ? hVals2.FirstOrDefault() : null;
                string? httpTsList = response.Headers.TryGetValues("X-Server-Timestamp", out var hTs2) ? hTs2.FirstOrDefault() : null;

                // Unlike CheckForUpdateAsync, a missing signature and a missing payload header
                // produce the same error message.
                if (string.IsNullOrEmpty(serverSig) || string.IsNullOrEmpty(httpTsList))
                    return SoftwareUpdateListResult.Error("پاسخ سرور فاقد امضای معتبر است.");

                // Decodes the Base64 signed payload from the X-Server-Timestamp header. This
                // decoded text is what gets verified and deserialized.
                var signedListStr = Encoding.UTF8.GetString(Convert.FromBase64String(httpTsList));
                if (!VerifyServerSignature(signedListStr, serverSig, _pinnedServerPubKeyDer!))
                    return SoftwareUpdateListResult.Error("امضای پاسخ سرور نامعتبر است.");

                var result = JsonSerializer.Deserialize<SoftwareUpdateListResult>(signedListStr, RsJsonOpts);
                if (result == null)
                    return SoftwareUpdateListResult.Error("پاسخ سرور نامعتبر است.");
                // The nonce and timestamp must echo this request, exactly as in
                // CheckForUpdateAsync.
                if (result.Nonce != nonce || result.Timestamp != timestamp)
                    return SoftwareUpdateListResult.Error("پاسخ سرور شامل timestamp غیرمعتبر است.");
                // Even a correctly signed payload can report failure. Its ErrorMessage is
                // preferred, then Message, then a generic text.
                if (!result.IsSuccess)
                {
                    var serverMsg = !string.IsNullOrEmpty(result.ErrorMessage) ? result.ErrorMessage : result.Message;
                    return SoftwareUpdateListResult.Error(string.IsNullOrEmpty(serverMsg) ? "خطای غیرمنتظره در دریافت لیست." : serverMsg);
                }

                return result;
            }
            catch (OperationCanceledException)
            {
                return SoftwareUpdateListResult.Error("درخواست لغو شد.");
            }
            catch (HttpRequestException ex)
            {
                AppLogger.LogSafe("[UpdateSvc] HttpRequestException: " + ex.GetType().Name);
                return SoftwareUpdateListResult.Error("خطا در ارتباط با سرور به‌روزرسانی.");
            }
            catch (Exception ex)
            {
                AppLogger.LogSafe("[UpdateSvc] Unexpected: " + ex.GetType().Name);
                return SoftwareUpdateListResult.Error("خطای غیرمنتظره در دریافت لیست.");
            }
        }

        // ══════════════════════════════════════════════════════
        //  3Y) افزودن — fetch version-info با سرور
        //  - POST /api/software-update/version-info
        // ══════════════════════════════════════════════════════

        // Version-info response with download token and token signature
        public async Task<VersionInfoResult> FetchVersionInfoAsync(
            string? selectedVersion = null,
            CancellationToken ct = default)
        {
            try
            {
                if (!_userContext.IsLoggedIn)
                    return VersionInfoResult.Error("کاربر وارد نشده است.");

                var token = _tokenService.GetToken();
                var appVersion = GetLocalAppVersionForFooter();
                var brand = "ins";

                // Adds selectedVersion to the inner payload. HeaderJsonOpts does not omit nulls,
                // so a null selection is sent as an explicit JSON null and changes the signed
                // Base64.
                var innerPayload = new { machineToken = token, appVersion, brand, selectedVersion };
                var nonce = Guid.NewGuid().ToString("N");
                var timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
                var innerJson = JsonSerializer.Serialize(innerPayload, HeaderJsonOpts);
                var b64Inner = Convert.ToBase64String(Encoding.UTF8.GetBytes(innerJson));

                var signature = SignString(b64Inner + "." + nonce + "." + timestamp);

                var url = _settings.ServerUrl + "/api/software-update/version-info";
                var content = new StringContent(
                    JsonSerializer.Serialize(new
                    {
                        data = b64Inner,
                        nonce,
                        timestamp,
                        signature
                    }, HeaderJsonOpts), Encoding.UTF8, "application/json");

                using var response = await _http.PostAsync(url, content, ct);

                // Logs the status code, then extracts a server "message" or falls back to
                // GetHttpError.
                if (!response.IsSuccessStatusCode)
                {
                    var errResp = await response.Content.ReadAsStringAsync(ct);
                    AppLogger.LogSafe($"[UpdateSvc] FetchVersionInfo HTTP {(int)response.StatusCode}");
                    string? errMsg = null;
                    try { using var ej = JsonDocument.Parse(errResp); if (ej.RootElement.TryGetProperty("message", out var m)) errMsg = m.GetString(); } catch { }
                    return VersionInfoResult.Error(errMsg ?? GetHttpError(response.StatusCode));
                }

                var httpJson = await response.Content.ReadAsStringAsync(ct);

                // Read signature + timestamp from response HEADERS, not body
                string? serverSig = response.Headers.TryGetValues("X-Server-Signature", out var hVals3) ? hVals3.FirstOrDefault() : null;
                string? httpTsVersion = response.Headers.TryGetValues("X-Server-Timestamp", out var hTs3) ? hTs3.FirstOrDefault() : null;

                // The signature and payload headers are checked separately, so each gets its own
                // error text.
                if (string.IsNullOrEmpty(serverSig))
                    return VersionInfoResult.Error("پاسخ سرور فاقد امضای معتبر است.");

                if (string.IsNullOrEmpty(httpTsVersion))
                    return VersionInfoResult.Error("پاسخ سرور فاقد timestamp معتبر است.");

                // A malformed Base64 payload throws FormatException, which the generic catch turns
                // into an unexpected-error result.
                var signedVersionStr = Encoding.UTF8.GetString(Convert.FromBase64String(httpTsVersion));
                if (!VerifyServerSignature(signedVersionStr, serverSig, _pinnedServerPubKeyDer!))
                    return VersionInfoResult.Error("امضای پاسخ سرور نامعتبر است.");

                var result = JsonSerializer.Deserialize<VersionInfoResult>(signedVersionStr, RsJsonOpts);
                if (result == null)
                    return VersionInfoResult.Error("پاسخ سرور نامعتبر است.");

                // A mismatch on either echoed value rejects the response and is logged before
                // returning.
                if (result.Nonce != nonce || result.Timestamp != timestamp)
                {
                    AppLogger.LogSafe("[UpdateSvc] Replay attack: timestamp mismatch.");
                    return VersionInfoResult.Error("پاسخ سرور شامل timestamp غیرمعتبر است.");
                }

                // A valid signed failure reports ErrorMessage, then Message, then a generic
                // version-info text.
                if (!result.IsSuccess)
                {
                    var serverMsg = !string.IsNullOrEmpty(result.ErrorMessage) ? result.ErrorMessage : result.Message;
                    return VersionInfoResult.Error(string.IsNullOrEmpty(serverMsg) ? "خطای غیرمنتظره در دریافت اطلاعات نسخه." : serverMsg);
                }

                return result;
            }
            catch (OperationCanceledException)
            {
                // Cancellation and HttpClient timeouts both end here as an error result instead of
                // an exception.
                return VersionInfoResult.Error("درخواست لغو شد.");
            }
            catch (HttpRequestException ex)
            {
                AppLogger.LogSafe("[UpdateSvc] HttpRequestException: " + ex.GetType().Name);
                return VersionInfoResult.Error("خطا در ارتباط با سرور به‌روزرسانی.");
            }
            catch (Exception ex)
            {
                AppLogger.LogSafe("[UpdateSvc] Unexpected: " + ex.GetType().Name);
                return VersionInfoResult.Error("خطای غیرمنتظره در دریافت اطلاعات نسخه.");
            }
        }
    }

    // Request/response DTOs for version-based download
    // ══════════════════════════════════════════════════════

}
