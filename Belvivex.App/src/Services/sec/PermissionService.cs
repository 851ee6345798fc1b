/*
 * Caches in memory the permissions of the signed-in user and answers access checks from that
 * cache. RefreshAsync joins user roles, active roles and active permissions. It puts each
 * permission's Code and CodeFa into a case-insensitive key set, and its upper-cased
 * module/operation pair into a second set. Check, HasPermission and Deny read only these sets, so
 * a non-admin is denied everything until InitializeAsync or RefreshAsync has run.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Properties;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.sec
{
    /// <summary>
    /// Permissions of the signed-in user: the permissions of the user's active roles (AccessUserRole ->
    /// AccessRolePermission -> AccessPermission). An admin holds every permission. A key is matched
    /// against the permission's Code and its Persian code (CodeFa).
    /// </summary>
    public class PermissionService : IPermissionService
    {
        private readonly DBContext _context;
        private int _userId;
        private bool _isAdmin;
        /// <summary>
        /// Keys are compared case-insensitively, so "sales.view" matches "Sales.View".
        /// </summary>
        private HashSet<string> _keys = new(StringComparer.OrdinalIgnoreCase);
        private HashSet<(string Module, string Operation)> _operations = new();

        public PermissionService(DBContext context, int userId, bool isAdmin)
        {
            _context = context;
            _userId = userId;
            _isAdmin = isAdmin;
        }

        public async Task InitializeAsync(int userId, bool isAdmin)
        {
            _userId = userId;
            _isAdmin = isAdmin;
            await RefreshAsync();
        }

        public async Task RefreshAsync()
        {
            var keys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var operations = new HashSet<(string, string)>();
            // Admins skip the query and keep empty sets, because every check short-circuits on
            // _isAdmin.
            if (!_isAdmin)
            {
                long userId = _userId;
                var permissions = await (
                    from ur in _context.AccessUserRole.AsNoTracking()
                    join r in _context.AccessRole.AsNoTracking() on ur.RoleId equals r.Id
                    join rp in _context.AccessRolePermission.AsNoTracking() on r.Id equals rp.RoleId
                    join p in _context.AccessPermission.AsNoTracking() on rp.PermissionId equals p.Id
                    where ur.UserId == userId && r.IsActive && p.IsActive
                    select new { p.Code, p.CodeFa, p.Module, p.OperationName }).ToListAsync();
                foreach (var p in permissions)
                {
                    if (!string.IsNullOrEmpty(p.Code)) keys.Add(p.Code);
                    if (!string.IsNullOrEmpty(p.CodeFa)) keys.Add(p.CodeFa);
                    // A null module or operation becomes an empty string. Upper-casing here and
                    // again in HasPermission lets pairs match in any case, e.g. ("sales","view")
                    // is stored as ("SALES","VIEW").
                    operations.Add(((p.Module ?? string.Empty).ToUpperInvariant(), (p.OperationName ?? string.Empty).ToUpperInvariant()));
                }
            }
            // The new sets are built locally and swapped in only at the end, so a failing query
            // leaves the previous sets in place.
            _keys = keys;
            _operations = operations;
        }

        /// <summary>
        /// For non-admins, a null or empty key is always denied.
        /// </summary>
        public bool Check(string key) => _isAdmin || (!string.IsNullOrEmpty(key) && _keys.Contains(key));

        public bool HasPermission(string module, string operation) =>
            _isAdmin || _operations.Contains(((module ?? string.Empty).ToUpperInvariant(), (operation ?? string.Empty).ToUpperInvariant()));

        /// <summary>True (and the user is told) when the key is not granted.</summary>
        public bool Deny(string key)
        {
            if (Check(key)) return false;
            // This runs only after a failed check, so admins never see it.
            FrmCustomMessageBox.Show(Strings.AccessDenied, Strings.Error_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return true;
        }
    }
}
