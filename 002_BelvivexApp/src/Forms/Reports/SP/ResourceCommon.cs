namespace Belvivex.App.Forms.Reports.SP;

/// <summary>
/// Text table of FrmSpPeriodicReportDetail.cs; each entry returns its own name.
/// </summary>
internal static class ResourceCommon
{
    public const string Error = nameof(Error);
    public const string AllItems = nameof(AllItems);
    public const string ErrorInProcessing = nameof(ErrorInProcessing);
    public const string ErrorInDataOutputToPdf = nameof(ErrorInDataOutputToPdf);
    public const string ErrorInDataOutputToExcel = nameof(ErrorInDataOutputToExcel);
    public const string IncompleteInformationForPreview = nameof(IncompleteInformationForPreview);
}
