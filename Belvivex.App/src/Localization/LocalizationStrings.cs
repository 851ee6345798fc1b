/*
 * Lists the text keys of the account explorer report as static read-only properties that each
 * return nameof of themselves, so every value is exactly the identifier's spelling. Because these
 * are properties rather than const fields, their values are not copied into the code that reads
 * them, and changing one needs no rebuild of that code. The trade-off is that a property cannot be
 * used where a constant expression is required, such as a case label or an attribute argument.
 * nameof is resolved at compile time, so each read returns the same literal and does no work.
 */
namespace Belvivex.App.Localization;

/// <summary>
/// Text table of the account explorer report (FrmAccountExplorer); each entry returns its own name.
/// </summary>
internal static class LocalizationStrings
{
    public static string AccountCodes => nameof(AccountCodes);
    public static string AccountExplorerExcel => nameof(AccountExplorerExcel);
    public static string AccountExplorerReport => nameof(AccountExplorerReport);
    public static string AccountNames => nameof(AccountNames);
    public static string ActionsColumn => nameof(ActionsColumn);
    public static string Balance => nameof(Balance);
    public static string BalanceType => nameof(BalanceType);
    public static string Credit => nameof(Credit);
    public static string Debit => nameof(Debit);
    public static string DownTooltip => nameof(DownTooltip);
    public static string Error => nameof(Error);
    public static string ErrorExportingExcel => nameof(ErrorExportingExcel);
    public static string ErrorExportingPdf => nameof(ErrorExportingPdf);
    public static string ErrorGeneratingData => nameof(ErrorGeneratingData);
    /// <summary>
    /// The ForFrmAccountExplorer entries are keys of their own. For example, ErrorGeneratingData
    /// and ErrorGeneratingDataForFrmAccountExplorer return two different strings.
    /// </summary>
    public static string ErrorGeneratingDataForFrmAccountExplorer => nameof(ErrorGeneratingDataForFrmAccountExplorer);
    public static string ErrorGoingToParent => nameof(ErrorGoingToParent);
    public static string ErrorGoingToParentForFrmAccountExplorer => nameof(ErrorGoingToParentForFrmAccountExplorer);
    public static string ErrorInInitializeSettingsForFrmAccountExplorer => nameof(ErrorInInitializeSettingsForFrmAccountExplorer);
    public static string ErrorInitializingForm => nameof(ErrorInitializingForm);
    public static string ErrorLiveSearchingForFrmAccountExplorer => nameof(ErrorLiveSearchingForFrmAccountExplorer);
    public static string ErrorLoadingData => nameof(ErrorLoadingData);
    public static string ExcelExtension => nameof(ExcelExtension);
    public static string ExportingAccountExplorerToExcelFailed => nameof(ExportingAccountExplorerToExcelFailed);
    public static string FillingTable => nameof(FillingTable);
    public static string FormLoadError => nameof(FormLoadError);
    public static string FormatMoneyWithNegative => nameof(FormatMoneyWithNegative);
    public static string ForwardSlash => nameof(ForwardSlash);
    public static string GoUp => nameof(GoUp);
    /// <summary>
    /// The value keeps the underscores, "Go_To_Next_Level".
    /// </summary>
    public static string Go_To_Next_Level => nameof(Go_To_Next_Level);
    public static string HyphenMinus => nameof(HyphenMinus);
    public static string Info => nameof(Info);
    public static string InitializingForm => nameof(InitializingForm);
    public static string Level => nameof(Level);
    public static string LoadingData => nameof(LoadingData);
    public static string NoData => nameof(NoData);
    public static string NothingToExport => nameof(NothingToExport);
    public static string OperationCancelled => nameof(OperationCancelled);
    public static string Path => nameof(Path);
    public static string PdfExportFailed => nameof(PdfExportFailed);
    public static string Period => nameof(Period);
    public static string PreparingData => nameof(PreparingData);
    public static string PreparingDisplayedList => nameof(PreparingDisplayedList);
    public static string ProcessingLedgerDetails => nameof(ProcessingLedgerDetails);
    public static string Ready => nameof(Ready);
    public static string RecordsCount => nameof(RecordsCount);
    /// <summary>
    /// The value is "Recordsfound" with a lower-case f, which differs from "RecordsFound" in any
    /// case-sensitive comparison.
    /// </summary>
    public static string Recordsfound => nameof(Recordsfound);
    public static string ReportPathSeparator => nameof(ReportPathSeparator);
    public static string ReportsPrint => nameof(ReportsPrint);
    public static string Root => nameof(Root);
    public static string ToDate => nameof(ToDate);
    public static string TotalCredits => nameof(TotalCredits);
    public static string TotalDebits => nameof(TotalDebits);
    public static string Zero => nameof(Zero);
}
