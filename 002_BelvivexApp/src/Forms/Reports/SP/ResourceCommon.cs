namespace Belvivex.App.Forms.Reports.SP;

/// <summary>
/// Text table of FrmSpPeriodicReportDetail.cs; each entry returns its own name.
/// </summary>
internal static class ResourceCommon
{
    public static string Error => nameof(Error);
    public static string AllItems => nameof(AllItems);
    public static string ErrorInProcessing => nameof(ErrorInProcessing);
    public static string ErrorInDataOutputToPdf => nameof(ErrorInDataOutputToPdf);
    public static string ErrorInDataOutputToExcel => nameof(ErrorInDataOutputToExcel);
    public static string IncompleteInformationForPreview => nameof(IncompleteInformationForPreview);
}
