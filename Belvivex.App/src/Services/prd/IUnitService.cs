using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Utilities;

namespace Belvivex.App.Services.prd
{
    /// <summary>
    /// سرویس مدیریت واحدها و نرخ تبدیل واحدهای محصولات
    /// </summary>
    public interface IUnitService
    {
        /// <summary>
        /// دریافت نرخ تبدیل یک واحد به واحد اصلی به صورت اعشاری
        /// فرمول تبدیل: مقدار در واحد دوم / مقدار در واحد اول
        /// مثال: اگر کارتن شامل 12 عدد باشد -> نرخ تبدیل کارتن = 12
        /// برای تسهیل در مصارف صندوق و حسابداری (که موجودی اعشاری می‌پذیرند)
        /// برمی‌گرداند نرخ تبدیل را با قابلیت اعشاری
        /// </summary>
        Task<decimal> GetConversionRateAsync(long productId, long unitId, long mainUnitId);
    }
}
