/*
 * Carries one product's cost-price figures, which the manual edit dialog reads to show the
 * product. Two read-only properties turn the stored date and calculation method into display text.
 * Both return an empty string when their source value is null, so products never calculated still
 * bind cleanly.
 */
using ClosedXML.Excel;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.stk.CostPrice;

public class ProductCostItem
{
    public long ProductId { get; set; }
    public string ProductCode { get; set; } = string.Empty;
    public string ProductName { get; set; } = string.Empty;
    public decimal CurrentCostPrice { get; set; }
    public decimal CalculatedCostPrice { get; set; }
    public decimal Difference { get; set; }
    public AppEnums.CostPriceCalculationMethod? CalculationMethod { get; set; }
    public AppEnums.CostPriceCalculationMethod? NewCalculationMethod { get; set; }
    public DateTime? LastCalculationDate { get; set; }
    /// <summary>
    /// Read only by CalculationMethodName, and only when the method is FIFO or LIFO.
    /// </summary>
    public long? FifoLifoLookbackCount { get; set; }

    public string LastCalculationDatePersian
    {
        get
        {
            if (!LastCalculationDate.HasValue)
                return string.Empty;
            return DateTimeHelper.ToPersianDate(LastCalculationDate);
        }
    }

    public string CalculationMethodName
    {
        get
        {
            if (!CalculationMethod.HasValue)
                return string.Empty;

            var methodName = AppEnumHelper.GetName(CalculationMethod.Value);

            // اگر FifoLifoLookbackCount وجود دارد، آن را به نام اضافه کن
            if (FifoLifoLookbackCount.HasValue &&
                (CalculationMethod == AppEnums.CostPriceCalculationMethod.FIFO ||
                 CalculationMethod == AppEnums.CostPriceCalculationMethod.LIFO))
            {
                var lookbackType = CalculationMethod == AppEnums.CostPriceCalculationMethod.FIFO ? "وارد" : "خارج";
                return $"{methodName} (تعداد محاسبه: {FifoLifoLookbackCount.Value} {lookbackType})";
            }

            return methodName;
        }
    }
}
