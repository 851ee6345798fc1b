/*
 * Checks whether the number of mobile users is over the configured maximum before the mobile
 * service allows a login or registration. It runs two counts and compares each one against the
 * same limit. The first counts active users that have a MobileClientId. The second counts distinct
 * users that have at least one active mobile session. The client count is tested first, so when
 * both counts are over the limit only the login message is returned.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Belvivex.Core.Config;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.MobileService.Services
{
    /// <summary>
    /// Checks the number of MobileClientId's against the configured limit
    /// before allowing login or registration from the mobile service.
    /// </summary>
    public class MobileUserLimitChecker
    {
        private readonly DBContext _context;
        private readonly MobileConfig _config;

        public MobileUserLimitChecker(DBContext db, MobileConfig config)
        {
            _context = db;
            _config = config;
        }

        /// <summary>
        /// Returns (true, null) on success, or (false, error message) if the limit is exceeded.
        /// </summary>
        public async Task<(bool allowed, string message)> CheckAsync(CancellationToken ct = default)
        {
            // -1 or null = unlimited
            if (_config.MaxMobileUsers == null || _config.MaxMobileUsers <= 0)
                return (true, null);

            // The guard above has already returned for null, so Value always holds a positive
            // number here.
            var limit = _config.MaxMobileUsers.Value;

            var currentClientCount = await _context.AccessUser
                .AsNoTracking()
                .Where(u => u.IsActive && u.MobileClientId != null)
                .CountAsync(ct);

            // This counts users, not sessions: one user with three active sessions adds 1 to the
            // count.
            var currentDeviceCount = await _context.MobileSessions
                .AsNoTracking()
                .Where(s => s.IsActive)
                .Select(s => s.AccessUserId)
                .Distinct()
                .CountAsync(ct);

            // The test is strictly greater-than, so with a limit of 10 a count of 10 passes and
            // only 11 is rejected.
            if (currentClientCount > limit)
            {
                return (false, $"Mobile client (login) limit exceeded. Used {currentClientCount} of {limit} allowed logins.");
            }

            if (currentDeviceCount > limit)
            {
                return (false, $"Mobile device limit exceeded. Used {currentDeviceCount} of {limit} authorized mobile devices.");
            }

            return (true, null);
        }
    }
}
