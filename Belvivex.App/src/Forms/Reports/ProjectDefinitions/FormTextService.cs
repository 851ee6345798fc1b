/*
 * Gives the project balance report one shared table of display texts, reached through a single
 * static instance and read-only properties. Each property returns its own identifier, so the text
 * a caller gets is the name itself, for example Debtor gives "Debtor".
 */
namespace Belvivex.App.Forms.Reports.ProjectDefinitions;

/// <summary>
/// Text table of the project balance report (FrmProjectBalance), read through its single Instance; each entry returns its own name.
/// </summary>
internal sealed class FormTextService
{
    /// <summary>
    /// Created once when the type is first used and shared by every caller; the class holds no
    /// state, so sharing it is harmless.
    /// </summary>
    public static FormTextService Instance { get; } = new FormTextService();

    /// <summary>
    /// nameof is resolved at compile time, so renaming any of these properties also changes the
    /// text it returns.
    /// </summary>
    public string Attention => nameof(Attention);
    public string BindingResultsToScreen => nameof(BindingResultsToScreen);
    public string Creditor => nameof(Creditor);
    public string Debtor => nameof(Debtor);
    public string ErrorOccurred => nameof(ErrorOccurred);
    public string ErrorTitle => nameof(ErrorTitle);
    public string ExcelExportError => nameof(ExcelExportError);
    public string GeneratingBalanceViews => nameof(GeneratingBalanceViews);
    public string LoadingData => nameof(LoadingData);
    public string NoDataToExport => nameof(NoDataToExport);
    public string NoProjectsFound => nameof(NoProjectsFound);
    public string NumberFormat => nameof(NumberFormat);
    public string PDFExportError => nameof(PDFExportError);
    public string ProjectLedgerAccounts => nameof(ProjectLedgerAccounts);
    public string ProjectTurnoverAmounts => nameof(ProjectTurnoverAmounts);
    public string ReportDataRetrievalError => nameof(ReportDataRetrievalError);
    public string RowsSuccess => nameof(RowsSuccess);
    public string TotalCreditWithAmount => nameof(TotalCreditWithAmount);
    public string TotalDebitWithAmount => nameof(TotalDebitWithAmount);
    public string TotalStatusWithBalance => nameof(TotalStatusWithBalance);
    /// <summary>
    /// Zero returns the word "Zero", not the digit.
    /// </summary>
    public string Zero => nameof(Zero);
}
