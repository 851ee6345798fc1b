/*
 * Persian error and notice texts shared by the periodic detail report. Error ends with a colon and
 * a space, so text appended to it follows the separator directly.
 */
namespace Belvivex.App.Forms.Reports.SP;

/// <summary>
/// Common texts of FrmSpPeriodicReportDetail.
/// </summary>
internal static class ResourceCommon
{
    public const string Error = "خطا: ";
    public const string AllItems = "همه کالاها";
    public const string ErrorInProcessing = "خطا در پردازش";
    public const string ErrorInDataOutputToPdf = "خطا در خروجی PDF";
    public const string ErrorInDataOutputToExcel = "خطا در خروجی اکسل";
    public const string IncompleteInformationForPreview = "اطلاعات برای پیش‌نمایش کامل نیست";
}
