/*
 * Offers message keys as parameterless static methods instead of properties, so callers invoke
 * them with parentheses. Each method returns its own name through nameof; for example,
 * PdfErrorMessage() yields "PdfErrorMessage".
 */
namespace Belvivex.App.Forms.Acc.AccDocTemplate;

/// <summary>
/// Message table of FrmAccDocTemplate; each entry returns its own name.
/// </summary>
internal static class Notification
{
    public static string CannotDeleteWhileFiltering() => nameof(CannotDeleteWhileFiltering);
    public static string DocTemplateNameCannotBeEmpty() => nameof(DocTemplateNameCannotBeEmpty);
    public static string DocumentTypeMustHaveLines() => nameof(DocumentTypeMustHaveLines);
    public static string ExcelErrorMessage() => nameof(ExcelErrorMessage);
    public static string LoadErrorMessage() => nameof(LoadErrorMessage);
    public static string MissingInformation() => nameof(MissingInformation);
    public static string NoDataToCopy() => nameof(NoDataToCopy);
    /// <summary>
    /// The digits belong to the identifier, so the returned key is "NoRecord004" including them.
    /// </summary>
    public static string NoRecord004() => nameof(NoRecord004);
    public static string OperationErrorMessage() => nameof(OperationErrorMessage);
    /// <summary>
    /// Returns "PastSuccessMessage" as spelled, since the text is taken from the method name.
    /// </summary>
    public static string PastSuccessMessage() => nameof(PastSuccessMessage);
    public static string PdfErrorMessage() => nameof(PdfErrorMessage);
    public static string PeriodDetailsPasted() => nameof(PeriodDetailsPasted);
    public static string PleaseCheckForErrorsMessage() => nameof(PleaseCheckForErrorsMessage);
    public static string PleaseSelectDocumentType() => nameof(PleaseSelectDocumentType);
    public static string RowsCopiedSuccessfully() => nameof(RowsCopiedSuccessfully);
    public static string TransactionReceiveLogsNotFound() => nameof(TransactionReceiveLogsNotFound);
    /// <summary>
    /// This is the last entry. The methods are listed alphabetically, and a new key only needs
    /// another method of the same form.
    /// </summary>
    public static string UnspecifiedAccount() => nameof(UnspecifiedAccount);
}
