/*
 * Wraps IMemoryCache and records every key it stores in a static set. ClearAll therefore removes
 * only entries written through this service, across all instances. The Async methods run
 * synchronously and return completed tasks.
 */
using System.Collections.Concurrent;
using Microsoft.Extensions.Caching.Memory;

namespace Belvivex.App.Services.ops
{
    /// <summary>
    /// Application cache on top of the shared IMemoryCache (registered by AddMemoryCache in Program).
    /// Keys are remembered so that ClearAll can remove them all.
    /// </summary>
    public class CacheService : ICacheService
    {
        private readonly IMemoryCache _cache;
        /// <summary>
        /// Static, so all instances share one key list; the byte value is unused and the dictionary
        /// acts as a set.
        /// </summary>
        private static readonly ConcurrentDictionary<string, byte> _keys = new();

        public CacheService(IMemoryCache cache)
        {
            _cache = cache;
        }

        /// <summary>
        /// Returns default both when the key is absent and when the stored value has another type:
        /// an int stored under a key and read with Get&lt;string&gt; gives null.
        /// </summary>
        public T? Get<T>(string key) => _cache.TryGetValue(key, out var value) && value is T t ? t : default;

        public Task<T?> GetAsync<T>(string key) => Task.FromResult(Get<T>(key));

        public void Set<T>(string key, T value, TimeSpan? expiry = null)
        {
            if (expiry.HasValue)
                _cache.Set(key, value, expiry.Value);
            else
                _cache.Set(key, value);
            _keys[key] = 0;
        }

        public Task SetAsync<T>(string key, T value, TimeSpan? expiry = null)
        {
            Set(key, value, expiry);
            return Task.CompletedTask;
        }

        public void Remove(string key)
        {
            _cache.Remove(key);
            _keys.TryRemove(key, out _);
        }

        public Task RemoveAsync(string key)
        {
            Remove(key);
            return Task.CompletedTask;
        }

        public void RemoveMany(IEnumerable<string> keys)
        {
            foreach (var key in keys) Remove(key);
        }

        /// <summary>
        /// Copies the keys first because Remove deletes from _keys while the keys are being
        /// iterated.
        /// </summary>
        public void ClearAll() => RemoveMany(_keys.Keys.ToList());

        public bool Exists(string key) => _cache.TryGetValue(key, out _);

        /// <summary>
        /// Product 12 in warehouse 3 gives "CostPrice_12_3".
        /// </summary>
        public string GetCostPriceCacheKey(long productId, long warehouseId) => $"CostPrice_{productId}_{warehouseId}";

        public void RemoveCostPriceCache(long productId, long warehouseId) => Remove(GetCostPriceCacheKey(productId, warehouseId));

        public void RemoveCostPriceCacheMany(IEnumerable<(long ProductId, long WarehouseId)> items)
        {
            foreach (var (productId, warehouseId) in items) RemoveCostPriceCache(productId, warehouseId);
        }
    }
}
