using System.Collections.Concurrent;

namespace Belvivex.App.Services.ops
{
    /// <summary>
    /// سرویس مدیریت کش برنامه
    /// </summary>
    public interface ICacheService
    {
        /// <summary>دریافت یک مقدار از کش</summary>
        T? Get<T>(string key);

        /// <summary>دریافت یک مقدار از کش به صورت ناهمگام</summary>
        Task<T?> GetAsync<T>(string key);

        /// <summary>تنظیم یک مقدار در کش</summary>
        void Set<T>(string key, T value, TimeSpan? expiry = null);

        /// <summary>تنظیم یک مقدار در کش به صورت ناهمگام</summary>
        Task SetAsync<T>(string key, T value, TimeSpan? expiry = null);

        /// <summary>حذف یک مقدار از کش</summary>
        void Remove(string key);

        /// <summary>حذف یک مقدار از کش به صورت ناهمگام</summary>
        Task RemoveAsync(string key);

        /// <summary>حذف چندین مقدار از کش</summary>
        void RemoveMany(IEnumerable<string> keys);

        /// <summary>پاکسازی کل کش</summary>
        void ClearAll();

        /// <summary>چک کردن وجود کلید در کش</summary>
        bool Exists(string key);

        /// <summary>تولید کلید کش یکتا برای قیمت تمام‌شده</summary>
        string GetCostPriceCacheKey(long productId, long warehouseId);

        /// <summary>حذف کش قیمت تمام‌شده برای یک محصول و انبار</summary>
        void RemoveCostPriceCache(long productId, long warehouseId);

        /// <summary>حذف کش قیمت تمام‌شده برای چندین محصول و انبار</summary>
        void RemoveCostPriceCacheMany(IEnumerable<(long ProductId, long WarehouseId)> items);
    }
}
