/*
 * Authorizes each request by rebuilding an HMAC-SHA256 over the client id, the timestamp and the
 * payload, then comparing it to the API-Signature header. The key comes from the newest active
 * session for that client. The checks run in order: required headers, timestamp window, session
 * lookup, key unprotection, body buffering, signature comparison. Any failure sets context.Result
 * and returns at once, which ends the request before the action runs. On success, LastUsedDate may
 * be saved, and the session's AccessUserId is stored in HttpContext.Items for later controllers.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.DataProtection;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.MobileService.Utilities
{
    /// <summary>
    ///     Ensures that each API request is signed using an HMAC-SHA256 signature
    /// </summary>
    public class HmacAuthFilter : Attribute, IAsyncAuthorizationFilter
    {
        private readonly DBContext _context;
        private readonly IDataProtector _protector;
        public HmacAuthFilter(DBContext db, IDataProtectionProvider protectionProvider)
        {
            _context = db;
            // Data Protection cannot unprotect a payload that was protected under a different
            // purpose string. Unprotect then throws, which sends the request down the
            // key-corrupted path below.
            _protector = protectionProvider.CreateProtector("Belvivex.MobileService.SecretKeyProtector");
        }

        public async Task OnAuthorizationAsync(AuthorizationFilterContext context)
        {
            // 1. Check Headers
            var request = context.HttpContext.Request;
            var clientId = request.Headers["X-Mobile-Client-Id"].FirstOrDefault();
            var reqSignature = request.Headers["API-Signature"].FirstOrDefault();
            var reqTimestampStr = request.Headers["X-Mobile-Timestamp"].FirstOrDefault();

            if (string.IsNullOrEmpty(clientId) || string.IsNullOrEmpty(reqSignature) || string.IsNullOrEmpty(reqTimestampStr))
            {
                context.Result = new UnauthorizedObjectResult("Authentication missing: MobileClientId, Signature, or Timestamp headers are required.");
                return;
            }

            // Verify Timestamp (Prevent Replay Attacks)
            var reqTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // The drift is checked in both directions. With the server at 1000, a header of 700
            // passes (difference 300), but 699 fails, and so does any value that is not a valid
            // long.
            if (!long.TryParse(reqTimestampStr, out long reqTimestamp) || Math.Abs(reqTime - reqTimestamp) > 300) // 5 minutes tolerance
            {
                context.Result = new UnauthorizedObjectResult("Request Timestamp is out of allowed range (5 min drift).");
                return;
            }

            // 2. Fetch Session from DB to get SecretKey
            var session = await _context.MobileSessions.Include(x => x.AccessUser)
                .Where(x => x.AccessUser.MobileClientId == clientId && x.IsActive)
                .OrderByDescending(x => x.CreatedDate)
                .FirstOrDefaultAsync();

            // When several active sessions exist, only the most recently created one is checked. A
            // missing session or an inactive user gets 403, while the other failures get 401.
            if (session == null || !session.AccessUser.IsActive)
            {
                context.Result = new StatusCodeResult(403);
                return;
            }

            string unprotectedSecretKey;
            try
            {
                unprotectedSecretKey = _protector.Unprotect(session.SecretKey);
            }
            catch (CryptographicException)
            {
                // The undecryptable session is deactivated and saved. Later requests then fall
                // through to the 403 above instead of failing to unprotect again.
                session.IsActive = false;
                session.RevokedDate = DateTime.Now;
                session.RevokedReason = "Secret Key corrupted";
                await _context.SaveChangesAsync();
                context.Result = new UnauthorizedObjectResult("Security key rotation required. Please re-login.");
                return;
            }

            // 3. Read Body without breaking model binder
            request.EnableBuffering();
            string bodyString;
            // leaveOpen and the rewind to 0 let model binding read the body again from its start.
            // The seek depends on EnableBuffering having been called first.
            using (var reader = new StreamReader(request.Body, Encoding.UTF8, leaveOpen: true))
            {
                bodyString = await reader.ReadToEndAsync();
                request.Body.Position = 0;
            }
            // A non-empty body always wins. Otherwise the query string without its leading '?' is
            // used, or an empty string if there is none.
            string payloadSource = (!string.IsNullOrEmpty(bodyString) ? bodyString : (request.QueryString.HasValue ? request.QueryString.Value.TrimStart('?') : string.Empty));

            // For example, client "c1", timestamp "100" and body "{}" give the string "c1-100-{}".
            var signatureRawData = $"{clientId}-{reqTimestampStr}-{payloadSource}"; // ClientId + Timestamp + JSON or QueryString

            // 4. Validate Signature (HMACSHA256)
            using var hmac = new HMACSHA256(Convert.FromBase64String(unprotectedSecretKey));
            
            // The stored key is a Base64 string that is decoded into the HMAC key bytes. The hash
            // is Base64-encoded so it can be compared byte for byte with the header text, and
            // FixedTimeEquals returns false when the two lengths differ.
            var computedHash = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(signatureRawData)));
            
            // Constant-time comparison to prevent timing attacks
            bool isValid = CryptographicOperations.FixedTimeEquals(
                Encoding.UTF8.GetBytes(computedHash), 
                Encoding.UTF8.GetBytes(reqSignature));

            if (!isValid)
            {
                Console.WriteLine("\n[SIGNATURE REJECTION DEBUG START]");
                Console.WriteLine($"-> Endpoint: {request.Path}");
                Console.WriteLine($"-> Method: {request.Method}");
                Console.WriteLine($"-> Body: {bodyString}");
                Console.WriteLine($"-> QueryString: {payloadSource}");
                Console.WriteLine($"-> Raw Data to Hash: {signatureRawData}");
                Console.WriteLine($"-> Mobile Provided Hash: {reqSignature}");
                Console.WriteLine("[SIGNATURE REJECTION DEBUG END]\n");
                
                context.Result = new UnauthorizedObjectResult("Invalid Signature.");
                return;
            }

            // 5. Throttle LastUsedDate Updates (Reduce SQL Lock Writes per request)
            if (!session.LastUsedDate.HasValue || (DateTime.Now - session.LastUsedDate.Value).TotalMinutes >= 5)
            {
                // LastUsedDate is written only when it is empty or at least 5 minutes old, so most
                // valid requests cause no database write here.
                session.LastUsedDate = DateTime.Now;
                await _context.SaveChangesAsync();
            }

            // Attach userId for downstream controllers
            context.HttpContext.Items[Core.Common.Constants.Headers.MOBILE_USER_ID_KEY] = session.AccessUserId;
        }
    }
}
