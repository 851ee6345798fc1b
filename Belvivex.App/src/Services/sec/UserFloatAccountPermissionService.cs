/*
 * Works out which float account types a user may reach and at what access level, and stores and
 * clears the per-user permission rows that decide it, all through the EF Core context. Root types
 * are active rows with Level 1, and their children point to them through ParentId; each permission
 * row ties a user to a root id, a child type id and an access type id. An active admin user skips
 * the permission rows and gets Delete on every active type it asks about. Lists of accessible type
 * ids are kept in a static dictionary keyed by user id and root code, shared by every instance and
 * guarded by one lock. A saved grant or revoke clears that user's entries so the next read queries
 * the database again.
 */
using Belvivex.App.Utilities.Logger;
using static Belvivex.Core.Constants.AppEnums;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.sec
{
    public class UserFloatAccountPermissionService : IUserFloatAccountPermissionService
    {
        /// <summary>
        /// Runs every query, and tracks the entities changed by grant and revoke until
        /// SaveChangesAsync writes them.
        /// </summary>
        private readonly DBContext _context;

        /// <summary>
        /// Keys are "{userId}_{rootCode}", so user 7 with root code ABC gives "7_ABC"; each value
        /// is the type id list last read for that pair. Because the dictionary is static, it
        /// outlives each service instance and all instances share it.
        /// </summary>
        private static readonly Dictionary<string, List<long>> CacheDictionary = new Dictionary<string, List<long>>();
        /// <summary>
        /// Every read and write of CacheDictionary takes this lock. It is never held across an
        /// await, so database calls always run outside it.
        /// </summary>
        private static readonly object CacheLock = new object();

        public UserFloatAccountPermissionService(DBContext context)
        {
            _context = context ?? throw new ArgumentNullException(nameof(context));
        }

        /// <summary>
        /// Rebuilds the user's cache entry for every active root type. Query errors are logged and
        /// not rethrown, so the caller sees a completed task even when no entry was refilled.
        /// </summary>
        public async Task CacheUserPermissionsAsync(long userId)
        {
            try
            {
                var rootTypeCodes = await _context.FloatAccountTypes
                    .Where(x => x.Level == 1 && x.IsActive == true)
                    .Select(x => x.Code)
                    .ToListAsync();

                // Old entries must go first because GetAccessibleTypeIdsByCodeAsync returns a
                // cached list whenever one exists; without this step the loop below would only
                // read back the stale lists.
                lock (CacheLock)
                {
                    foreach (var rootCode in rootTypeCodes)
                    {
                        var cacheKey = $"{userId}_{rootCode}";
                        if (CacheDictionary.ContainsKey(cacheKey))
                        {
                            CacheDictionary.Remove(cacheKey);
                        }
                    }
                }

                // Each root is queried outside the lock and stored under it. A failure partway
                // leaves the earlier roots filled and the later ones absent until they are next
                // read.
                foreach (var rootCode in rootTypeCodes)
                {
                    var typeIds = await GetAccessibleTypeIdsByCodeAsync(userId, rootCode);
                    var cacheKey = $"{userId}_{rootCode}";
                    lock (CacheLock)
                    {
                        CacheDictionary[cacheKey] = typeIds;
                    }
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
            }
        }

        public void ClearCache(long userId)
        {
            // The trailing underscore keeps user 1 from matching user 12: "12_ABC" does not start
            // with "1_".
            string userPrefix = $"{userId}_";
            
            lock (CacheLock)
            {
                // The keys are copied to a list first because removing entries while enumerating
                // Keys would throw.
                var keysToRemove = CacheDictionary.Keys
                    .Where(k => k.StartsWith(userPrefix))
                    .ToList();

                foreach (var key in keysToRemove)
                {
                    CacheDictionary.Remove(key);
                }
            }
        }

        public void ClearAllCache()
        {
            lock (CacheLock)
            {
                CacheDictionary.Clear();
            }
        }

        #region Type Queries

        /// <summary>
        /// Inactive roots are left out, and the rest come back ordered by SortIndex.
        /// </summary>
        public async Task<List<FloatAccountTypes>> GetRootTypesAsync()
        {
            return await _context.FloatAccountTypes
                .Where(x => x.Level == 1 && x.IsActive == true)
                .OrderBy(x => x.SortIndex)
                .ToListAsync();
        }

        /// <summary>
        /// Returns only the direct, active children of the given id; nothing checks that the id is
        /// a root.
        /// </summary>
        public async Task<List<FloatAccountTypes>> GetTypesAsync(long rootTypeId)
        {
            return await _context.FloatAccountTypes
                .Where(x => x.ParentId == rootTypeId && x.IsActive == true)
                .OrderBy(x => x.SortIndex)
                .ToListAsync();
        }

        public async Task<FloatAccountTypes?> GetRootTypeByCodeAsync(string code)
        {
            return await _context.FloatAccountTypes
                .FirstOrDefaultAsync(x => x.Code == code && x.Level == 1 && x.IsActive == true);
        }

        public async Task<FloatAccountTypes?> GetTypeByIdAsync(long typeId)
        {
            return await _context.FloatAccountTypes
                .FirstOrDefaultAsync(x => x.Id == typeId && x.IsActive == true);
        }

        #endregion

        #region Permissions Check Methods

        /// <summary>
        /// An active admin always gets true. Anyone else needs an active permission row matching
        /// user, root id and type id exactly; the access level stored on that row is not looked at.
        /// </summary>
        public async Task<bool> HasAccessAsync(long userId, long rootTypeId, long typeId)
        {
            if (await IsAdminAsync(userId))
                return true;

            return await _context.UserFloatAccountPermission
                .AnyAsync(x => x.UserId == userId && 
                               x.FloatAccountRootTypeId == rootTypeId && 
                               x.FloatAccountTypeId == typeId && 
                               x.IsActive);
        }

        /// <summary>
        /// A root code that is unknown or inactive gives false before the admin check runs, so even
        /// an admin is refused.
        /// </summary>
        public async Task<bool> HasAccessByCodeAsync(long userId, string rootCode, long typeId)
        {
            var rootType = await GetRootTypeByCodeAsync(rootCode);
            if (rootType is null) return false;

            return await HasAccessAsync(userId, rootType.Id, typeId);
        }

        #endregion

        #region Get Accessible Types Methods

        /// <summary>
        /// Admins get every active child of the root, read fresh on each call and not cached here.
        /// Everyone else gets the type ids from their active permission rows, served from the cache
        /// when the root is active and its code already has an entry.
        /// </summary>
        public async Task<List<long>> GetAccessibleTypeIdsAsync(long userId, long rootTypeId)
        {
            if (await IsAdminAsync(userId))
            {
                return await _context.FloatAccountTypes
                    .Where(x => x.ParentId == rootTypeId && x.IsActive == true)
                    .Select(x => x.Id)
                    .ToListAsync();
            }

            // The root's code is needed to build the cache key. If the id is not an active Level 1
            // type, the database is queried on every call and nothing is cached.
            var rootType = await _context.FloatAccountTypes
                .FirstOrDefaultAsync(x => x.Id == rootTypeId && x.Level == 1 && x.IsActive == true);
            if (rootType != null)
            {
                var cached = GetFromCache(userId, rootType.Code);
                if (cached != null) return cached;
            }

            // The ids come from the permission rows as stored, so they can include types that are
            // now inactive; GetAccessibleTypesAsync filters those out.
            var typeIds = await _context.UserFloatAccountPermission
                .Where(x => x.UserId == userId && 
                            x.FloatAccountRootTypeId == rootTypeId && 
                            x.IsActive)
                .Select(x => x.FloatAccountTypeId)
                .ToListAsync();

            if (rootType != null)
            {
                var cacheKey = $"{userId}_{rootType.Code}";
                lock (CacheLock)
                {
                    CacheDictionary[cacheKey] = typeIds;
                }
            }

            return typeIds;
        }

        /// <summary>
        /// The cache is checked before the root code is resolved, so a cached entry is returned
        /// even if that root has since become inactive. On a miss the result is stored under this
        /// code, and that includes an admin's full list of children.
        /// </summary>
        public async Task<List<long>> GetAccessibleTypeIdsByCodeAsync(long userId, string rootCode)
        {
            var cached = GetFromCache(userId, rootCode);
            if (cached != null) return cached;

            var rootType = await GetRootTypeByCodeAsync(rootCode);
            if (rootType is null) return new List<long>();

            var result = await GetAccessibleTypeIdsAsync(userId, rootType.Id);

            var cacheKey = $"{userId}_{rootCode}";
            lock (CacheLock)
            {
                CacheDictionary[cacheKey] = result;
            }

            return result;
        }

        /// <summary>
        /// Turns the accessible ids into type rows, dropping inactive types and ordering by
        /// SortIndex; an empty id list gives an empty result.
        /// </summary>
        public async Task<List<FloatAccountTypes>> GetAccessibleTypesAsync(long userId, long rootTypeId)
        {
            var typeIds = await GetAccessibleTypeIdsAsync(userId, rootTypeId);

            return await _context.FloatAccountTypes
                .Where(x => typeIds.Contains(x.Id) && x.IsActive == true)
                .OrderBy(x => x.SortIndex)
                .ToListAsync();
        }

        public async Task<List<FloatAccountTypes>> GetAccessibleTypesByCodeAsync(long userId, string rootCode)
        {
            var rootType = await GetRootTypeByCodeAsync(rootCode);
            // A root code that is unknown or inactive gives an empty list rather than null.
            if (rootType is null) return new List<FloatAccountTypes>();

            return await GetAccessibleTypesAsync(userId, rootType.Id);
        }

        #endregion

        #region Access Level Methods

        /// <summary>
        /// Returns the AccessTypeId of the matching active row cast to DataAccessType, or the enum
        /// value numbered 0 when no such row exists.
        /// </summary>
        public async Task<DataAccessType> GetAccessLevelAsync(long userId, long rootTypeId, long typeId)
        {
            if (await IsAdminAsync(userId))
                return DataAccessType.Delete; // Admin has full access

            var permission = await _context.UserFloatAccountPermission
                .FirstOrDefaultAsync(x => x.UserId == userId && 
                                          x.FloatAccountRootTypeId == rootTypeId && 
                                          x.FloatAccountTypeId == typeId && 
                                          x.IsActive);

            return (DataAccessType)(permission?.AccessTypeId ?? 0);
        }

        public async Task<DataAccessType> GetAccessLevelByCodeAsync(long userId, string rootCode, long typeId)
        {
            var rootType = await GetRootTypeByCodeAsync(rootCode);
            // Unlike GetAccessLevelAsync, a root code that does not resolve returns None before
            // the admin check, so an admin gets None here too.
            if (rootType is null) return DataAccessType.None;

            return await GetAccessLevelAsync(userId, rootType.Id, typeId);
        }

        #endregion

        #region Management Methods (Insert/Update/Delete Permissions)

        /// <summary>
        /// Upserts one permission row. The lookup ignores IsActive, so a revoked row is reactivated
        /// with the new level rather than duplicated. The cache is cleared after the save so the
        /// next read queries the saved rows.
        /// </summary>
        public async Task GrantAsync(long userId, long rootTypeId, long typeId, DataAccessType accessType)
        {
            var existing = await _context.UserFloatAccountPermission
                .FirstOrDefaultAsync(x => x.UserId == userId && 
                                          x.FloatAccountRootTypeId == rootTypeId && 
                                          x.FloatAccountTypeId == typeId);

            if (existing == null)
            {
                _context.UserFloatAccountPermission.Add(new UserFloatAccountPermission
                {
                    UserId = userId,
                    FloatAccountRootTypeId = rootTypeId,
                    FloatAccountTypeId = typeId,
                    AccessTypeId = (long)accessType,
                    IsActive = true,
                    CreatedDate = DateTime.Now
                });
            }
            else
            {
                existing.AccessTypeId = (long)accessType;
                existing.IsActive = true;
                existing.ModifiedDate = DateTime.Now;
            }

            await _context.SaveChangesAsync();

            ClearCache(userId);
        }

        /// <summary>
        /// Revoking is a soft delete that sets IsActive to false. When no row exists, nothing is
        /// saved and the cache is left as it is.
        /// </summary>
        public async Task RevokeAsync(long userId, long rootTypeId, long typeId)
        {
            var permission = await _context.UserFloatAccountPermission
                .FirstOrDefaultAsync(x => x.UserId == userId && 
                                          x.FloatAccountRootTypeId == rootTypeId && 
                                          x.FloatAccountTypeId == typeId);

            if (permission != null)
            {
                permission.IsActive = false;
                permission.ModifiedDate = DateTime.Now;

                await _context.SaveChangesAsync();
                ClearCache(userId);
            }
        }

        /// <summary>
        /// Delegates to GrantAsync, so this call also creates a missing row or reactivates a
        /// revoked one.
        /// </summary>
        public async Task UpdateAccessLevelAsync(long userId, long rootTypeId, long typeId, DataAccessType newAccessType)
        {
            await GrantAsync(userId, rootTypeId, typeId, newAccessType);
        }

        #endregion

        #region Bulk Operations

        /// <summary>
        /// Maps child type id to access level and is never cached. Admins get Delete for every
        /// active child of the root. Everyone else gets one entry per active permission row, and
        /// ToDictionaryAsync throws if two active rows share a type id.
        /// </summary>
        public async Task<Dictionary<long, DataAccessType>> GetUserPermissionsMapAsync(long userId, long rootTypeId)
        {
            if (await IsAdminAsync(userId))
            {
                var allTypes = await _context.FloatAccountTypes
                    .Where(x => x.ParentId == rootTypeId && x.IsActive == true)
                    .ToListAsync();

                return allTypes.ToDictionary(x => x.Id, x => DataAccessType.Delete);
            }

            var permissions = await _context.UserFloatAccountPermission
                .Where(x => x.UserId == userId && 
                            x.FloatAccountRootTypeId == rootTypeId && 
                            x.IsActive)
                .Select(x => new { x.FloatAccountTypeId, x.AccessTypeId })
                .ToDictionaryAsync(x => x.FloatAccountTypeId, x => (DataAccessType)x.AccessTypeId);

            return permissions;
        }

        public async Task<Dictionary<long, DataAccessType>> GetUserPermissionsMapByCodeAsync(long userId, string rootCode)
        {
            var rootType = await GetRootTypeByCodeAsync(rootCode);
            if (rootType is null) return new Dictionary<long, DataAccessType>();

            var result = await GetUserPermissionsMapAsync(userId, rootType.Id);
            return result;
        }

        /// <summary>
        /// Reads only the permission rows, so an admin with no rows is not listed; a user appears
        /// once for each matching active row.
        /// </summary>
        public async Task<List<long>> GetUsersWithAccessAsync(long rootTypeId, long typeId)
        {
            return await _context.UserFloatAccountPermission
                .Where(x => x.FloatAccountRootTypeId == rootTypeId && 
                            x.FloatAccountTypeId == typeId && 
                            x.IsActive)
                .Select(x => x.UserId)
                .ToListAsync();
        }

        /// <summary>
        /// A user who is missing or inactive counts as not admin, which sends every check to the
        /// permission rows.
        /// </summary>
        public async Task<bool> IsAdminAsync(long userId)
        {
            var user = await _context.AccessUser
                .FirstOrDefaultAsync(x => x.Id == userId && x.IsActive == true);

            return user?.IsAdmin ?? false;
        }

        /// <summary>
        /// For admins, every active type is listed with Delete, root types included, and a type
        /// with no ParentId gets RootTypeId 0. Anyone else gets one entry per active permission
        /// row.
        /// </summary>
        public async Task<List<UserPermissionDto>> GetUserAllPermissionsAsync(long userId)
        {
            if (await IsAdminAsync(userId))
            {
                var allTypes = await _context.FloatAccountTypes
                    .Where(x => x.IsActive == true)
                    .Select(x => new UserPermissionDto
                    {
                        UserId = userId,
                        RootTypeId = x.ParentId ?? 0,
                        TypeId = x.Id,
                        AccessLevel = DataAccessType.Delete
                    })
                    .ToListAsync();

                return allTypes;
            }

            var query = await _context.UserFloatAccountPermission
                .Where(x => x.UserId == userId && x.IsActive)
                .Select(x => new UserPermissionDto
                {
                    UserId = x.UserId,
                    RootTypeId = x.FloatAccountRootTypeId,
                    TypeId = x.FloatAccountTypeId,
                    AccessLevel = (DataAccessType)x.AccessTypeId
                })
                .ToListAsync();

            return query;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Returns null on a miss so callers can tell it apart from a cached empty list. The list
        /// handed back is the same instance held in the dictionary.
        /// </summary>
        private List<long>? GetFromCache(long userId, string rootCode)
        {
            var cacheKey = $"{userId}_{rootCode}";
            lock (CacheLock)
            {
                return CacheDictionary.TryGetValue(cacheKey, out var cached) ? cached : null;
            }
        }

        #endregion
    }
}
