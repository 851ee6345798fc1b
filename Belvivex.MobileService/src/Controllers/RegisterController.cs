/*
 * Issues a new secret to a mobile client identified by its ClientId and replaces any sessions that
 * client's user already has open. The request is checked, the matching user is looked up and must
 * be active, and that user's active sessions are marked revoked. A random secret is then made,
 * stored both encrypted and as a SHA-256 hash, and returned once in plain form. The revocations
 * and the new session are written together by one SaveChangesAsync call.
 */
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.MobileService.Dtos;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace Belvivex.MobileService.Controllers
{
    [ApiController]
    [Route("api/mobile/[controller]")]
    public class RegisterController : ControllerBase
    {
        private readonly DBContext _dbContext;
        private readonly IDataProtector _protector;

        public RegisterController(DBContext db, IDataProtectionProvider protectionProvider)
        {
            _dbContext = db;
            // The purpose string isolates this protector, so only a protector created with the
            // same purpose can unprotect the stored keys.
            _protector = protectionProvider.CreateProtector("Belvivex.MobileService.SecretKeyProtector");
        }

        [HttpPost]
        public async Task<IActionResult> Register([FromBody] RegisterRequest request)
        {
            if (string.IsNullOrWhiteSpace(request.ClientId)) return BadRequest("ClientId required");

            var user = await _dbContext.AccessUser.FirstOrDefaultAsync(x => x.MobileClientId == request.ClientId);
            if (user == null) return NotFound("Invalid ClientId");
            if (!user.IsActive) return StatusCode(403, "User inactive");

            // Every active session of the user is revoked, so at most one active session per user
            // remains after a successful call; the changes are only tracked until the save below.
            var oldSessions = await _dbContext.MobileSessions.Where(s => s.AccessUserId == user.Id && s.IsActive).ToListAsync();
            foreach (var s in oldSessions)
            {
                s.IsActive = false;
                s.RevokedDate = DateTime.Now;
                s.RevokedReason = "New login";
            }

            // 32 random bytes become a 44-character Base64 string. The hash is taken over the
            // UTF-8 bytes of that text, not over the raw random bytes.
            var rawSecret = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32));
            var tokenHash = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(rawSecret)));
            var encryptedSecret = _protector.Protect(rawSecret);
            
            // Returning here happens before any save, so the earlier sessions stay active.
            if (encryptedSecret.Length > 256)
                return StatusCode(500, "Encryption failed");

            var deviceName = (request.DeviceName ?? "Unknown").Trim();
            if (deviceName.Length > 100) deviceName = deviceName.Substring(0, 100);

            var session = new MobileSessions
            {
                AccessUserId = user.Id,
                DeviceName = deviceName,
                SecretKey = encryptedSecret,
                SecretKeyHash = tokenHash,
                IsActive = true,
                CreatedIp = HttpContext.Connection.RemoteIpAddress?.ToString(),
                CreatedDate = DateTime.Now
            };

            _dbContext.MobileSessions.Add(session);
            await _dbContext.SaveChangesAsync();

            return Ok(new
            {
                Message = "Login Success",
                SecretKey = rawSecret
            });
        }
    }
}
