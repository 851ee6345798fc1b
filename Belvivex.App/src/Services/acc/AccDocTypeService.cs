/*
 * Loads accounting document types from the database through a context factory and keeps them in an
 * in-memory cache. Entries are cached by code, by id, as the full list and as the active-only
 * list. Every write method opens its own context, saves, and then evicts the list entries and the
 * changed item's entries so the next read goes back to the database. Deleted rows are only
 * flagged, never removed, and every query filters them out.
 */
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;

namespace Belvivex.App.Services.acc
{
    /// <summary>
    /// پیاده‌سازی سرویس مدیریت انواع سند حسابداری
    /// </summary>
    public class AccDocTypeService : IAccDocTypeService
    {
        /// <summary>
        /// A new context is created and disposed inside each method, so no context is shared
        /// between calls.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly IMemoryCache _cache;
        /// <summary>
        /// The two list keys are fixed. Single items are stored under the prefix plus the code, or
        /// the prefix plus "Id_" plus the id.
        /// </summary>
        private const string CACHE_KEY_ALL = "AccDocTypes_All";
        private const string CACHE_KEY_ACTIVE = "AccDocTypes_Active";
        private const string CACHE_KEY_PREFIX = "AccDocType_";

        public AccDocTypeService(
            IDbContextFactory<DBContext> dbContextFactory,
            IMemoryCache cache)
        {
            _dbContextFactory = dbContextFactory;
            _cache = cache;
        }

        #region متدهای خواندن

        public async Task<AccDocTypes?> GetByCodeAsync(string code)
        {
            // A null or empty code returns null straight away, and nothing is cached for it.
            if (string.IsNullOrEmpty(code))
                return null;

            var cacheKey = $"{CACHE_KEY_PREFIX}{code}";

            // GetOrCreateAsync stores whatever the factory returns, null included. An unknown code
            // therefore stays a cached miss until it is evicted or expires.
            return await _cache.GetOrCreateAsync(cacheKey, async entry =>
            {
                // The entry lives while it is read at least every 2 hours, but never longer than 6
                // hours in total.
                entry.SlidingExpiration = TimeSpan.FromHours(2);
                entry.AbsoluteExpirationRelativeToNow = TimeSpan.FromHours(6);

                await using var context = await _dbContextFactory.CreateDbContextAsync();
                return await context.AccDocTypes
                    .AsNoTracking()
                    .FirstOrDefaultAsync(d => d.Code == code && !d.IsDeleted);
            });
        }

        public async Task<AccDocTypes?> GetByIdAsync(long id)
        {
            var cacheKey = $"{CACHE_KEY_PREFIX}Id_{id}";

            return await _cache.GetOrCreateAsync(cacheKey, async entry =>
            {
                // This entry has only a sliding expiration, so it has no total lifetime cap while
                // it keeps being read.
                entry.SlidingExpiration = TimeSpan.FromHours(2);

                await using var context = await _dbContextFactory.CreateDbContextAsync();
                return await context.AccDocTypes
                    .AsNoTracking()
                    .FirstOrDefaultAsync(d => d.Id == id && !d.IsDeleted);
            });
        }

        public async Task<List<AccDocTypes>> GetAllAsync()
        {
            return await _cache.GetOrCreateAsync(CACHE_KEY_ALL, async entry =>
            {
                entry.SlidingExpiration = TimeSpan.FromHours(1);
                entry.AbsoluteExpirationRelativeToNow = TimeSpan.FromHours(4);

                await using var context = await _dbContextFactory.CreateDbContextAsync();
                // A missing SortIndex counts as 9999. For example, indexes 3, null and 10 come out
                // in the order 3, 10, null. Equal keys are ordered by Name.
                return await context.AccDocTypes
                    .AsNoTracking()
                    .Where(d => !d.IsDeleted)
                    .OrderBy(d => d.SortIndex ?? 9999)
                    .ThenBy(d => d.Name)
                    .ToListAsync();
            }) ?? new List<AccDocTypes>();
        }

        public async Task<List<AccDocTypes>> GetActiveAsync()
        {
            return await _cache.GetOrCreateAsync(CACHE_KEY_ACTIVE, async entry =>
            {
                entry.SlidingExpiration = TimeSpan.FromHours(1);
                entry.AbsoluteExpirationRelativeToNow = TimeSpan.FromHours(4);

                await using var context = await _dbContextFactory.CreateDbContextAsync();
                return await context.AccDocTypes
                    .AsNoTracking()
                    .Where(d => d.IsActive && !d.IsDeleted)
                    .OrderBy(d => d.SortIndex ?? 9999)  // مرتب‌سازی بر اساس SortIndex
                    .ThenBy(d => d.Name)
                    .ToListAsync();
            }) ?? new List<AccDocTypes>();
        }

        public async Task<long> GetIdByCodeAsync(string code)
        {
            var docType = await GetByCodeAsync(code);
            // Zero stands for "not found", since any code that does not resolve yields 0.
            return docType?.Id ?? 0;
        }

        public async Task<bool> ExistsAsync(string code)
        {
            // Inactive types still count as existing here. Only deleted ones do not.
            var docType = await GetByCodeAsync(code);
            return docType != null;
        }

        public async Task<bool> IsSystemAsync(string code)
        {
            var docType = await GetByCodeAsync(code);
            return docType?.IsSystem ?? false;
        }

        public async Task<AccDocTypes?> GetByCodeWithTrackingAsync(string code)
        {
            if (string.IsNullOrEmpty(code))
                return null;

            // Reads straight from the database and skips the cache, so a stale cached value cannot
            // affect the result.
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            return await context.AccDocTypes
                .FirstOrDefaultAsync(d => d.Code == code && !d.IsDeleted);
        }

        #endregion

        #region متدهای نوشتن

        public async Task<AccDocTypes> AddAsync(AccDocTypes docType)
        {
            await using var context = await _dbContextFactory.CreateDbContextAsync();

            // These values are overwritten whatever the caller set, so a new type always starts
            // active and not deleted.
            docType.UniqueId = Guid.NewGuid();
            docType.InsertDateTime = DateTime.Now;
            docType.IsActive = true;
            docType.IsDeleted = false;

            context.AccDocTypes.Add(docType);
            await context.SaveChangesAsync();

            // The item keys are also evicted because an earlier lookup of this code may have
            // cached a null result.
            ClearCache();
            RemoveItemFromCache(docType);

            return docType;
        }

        public async Task<AccDocTypes> UpdateAsync(AccDocTypes docType)
        {
            await using var context = await _dbContextFactory.CreateDbContextAsync();

            var existing = await context.AccDocTypes
                .FirstOrDefaultAsync(d => d.Id == docType.Id && !d.IsDeleted);

            // A missing id and a soft-deleted row both end here, with an exception instead of a
            // false return.
            if (existing == null)
                throw new Exception($"نوع سند با شناسه {docType.Id} یافت نشد");

            // به‌روزرسانی فیلدها
            existing.Name = docType.Name;
            // Only the fields listed here are copied. Code and IsSystem keep their stored values.
            existing.Description = docType.Description;
            existing.SortIndex = docType.SortIndex;
            existing.IsActive = docType.IsActive;
            existing.HasVat = docType.HasVat;
            existing.DefaultVatSide = docType.DefaultVatSide;
            existing.UpdateDateTime = DateTime.Now;
            existing.UpdatedBy = docType.UpdatedBy;

            await context.SaveChangesAsync();

            ClearCache();
            RemoveItemFromCache(existing);

            return existing;
        }

        public async Task<bool> DeactivateAsync(long id)
        {
            await using var context = await _dbContextFactory.CreateDbContextAsync();

            var existing = await context.AccDocTypes
                .FirstOrDefaultAsync(d => d.Id == id && !d.IsDeleted);

            if (existing == null)
                return false;

            // The row stays readable by code and id, but it drops out of GetActiveAsync and fails
            // ValidateDocTypeAsync when checkActive is on.
            existing.IsActive = false;
            existing.UpdateDateTime = DateTime.Now;
            await context.SaveChangesAsync();

            ClearCache();
            RemoveItemFromCache(existing);

            return true;
        }

        public async Task<bool> DeleteAsync(long id)
        {
            await using var context = await _dbContextFactory.CreateDbContextAsync();

            var existing = await context.AccDocTypes
                .FirstOrDefaultAsync(d => d.Id == id && !d.IsDeleted);

            if (existing == null)
                return false;

            // The row is only flagged as deleted, and it is made inactive too. From then on every
            // lookup treats it as absent.
            existing.IsDeleted = true;
            existing.IsActive = false;
            existing.UpdateDateTime = DateTime.Now;
            await context.SaveChangesAsync();

            ClearCache();
            RemoveItemFromCache(existing);

            return true;
        }

        #endregion

        #region متدهای کمکی

        /// <summary>
        /// Only the two list entries are removed. Per-item entries are removed by
        /// RemoveItemFromCache or left to expire.
        /// </summary>
        public void ClearCache()
        {
            _cache.Remove(CACHE_KEY_ALL);
            _cache.Remove(CACHE_KEY_ACTIVE);
        }

        /// <summary>
        /// Both item keys are removed so that the code lookup and the id lookup cannot return
        /// different versions. The code key is skipped when Code is empty.
        /// </summary>
        private void RemoveItemFromCache(AccDocTypes docType)
        {
            if (!string.IsNullOrEmpty(docType.Code))
                _cache.Remove($"{CACHE_KEY_PREFIX}{docType.Code}");
            _cache.Remove($"{CACHE_KEY_PREFIX}Id_{docType.Id}");
        }

        public async Task<Dictionary<string, long>> GetDocTypeIdMapAsync()
        {
            var activeTypes = await GetActiveAsync();
            // Built from the cached active list. ToDictionary throws if two active types share a
            // code.
            return activeTypes.ToDictionary(d => d.Code, d => d.Id);
        }

        public async Task<bool> ValidateDocTypeAsync(string? code, bool checkActive = true)
        {
            if (string.IsNullOrEmpty(code))
                return false;

            var docType = await GetByCodeAsync(code);

            if (docType == null)
                return false;

            // With checkActive set to false, an inactive but undeleted type still passes
            // validation.
            if (checkActive && !docType.IsActive)
                return false;

            return true;
        }

        #endregion
    }
}
