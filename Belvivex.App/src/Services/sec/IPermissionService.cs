/*
 * Declares per-user permission lookups, set up from a user id and admin flag, queried by key or
 * module-operation pair.
 */
using Belvivex.App.Services.acc;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.sec
{
    public interface IPermissionService
    {
        Task InitializeAsync(int userId, bool isAdmin);
        bool Check(string key);
        bool HasPermission(string module, string operation);
        bool Deny(string key);
        Task RefreshAsync();
    }
}
