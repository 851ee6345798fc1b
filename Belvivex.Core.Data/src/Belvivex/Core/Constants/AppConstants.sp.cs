/*
 * Fixed display texts for the sale invoice list, kept in this part of the partial AppConstants
 * class as compile-time constants.
 */
namespace Belvivex.Core.Constants;

public static partial class AppConstants
{
    // Texts of the sale invoice list.
    public const string NotDetermined = "نامشخص";
    /// <summary>
    /// A pattern of dashes shaped like a four-digit year, a two-digit month and a two-digit day.
    /// </summary>
    public const string DatePlaceholder = "----/--/--";
    public const string MsgInvalidInvoiceType = "نوع فاکتور نامعتبر است";
    public const string MsgInvoiceTitle = "فاکتور";
    public const string MsgNoReportDataToPrint = "داده‌ای برای چاپ وجود ندارد";
}
