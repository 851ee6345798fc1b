/*
 * Adds the tax invoice inquiry texts to the partial AppResources class in the root namespace, so
 * every member name here must differ from those in the class's other parts. Almost every entry is
 * a nameof of itself, so its value is its own identifier and renaming it changes the value. Only
 * the InquiryStatus entries hold literals: four upper-case codes and one Persian label. Prefix,
 * Middle and Suffix entries are separate values grouped by a shared stem.
 */
namespace Belvivex.App;

/// <summary>
/// Piece of AppResources with the texts of FrmTaxInvoiceList.Inquiry.cs (tax invoice inquiry); each entry returns its own name, except format strings, font and
/// binding member names and the inquiry status codes, which hold the value their use needs.
/// </summary>
internal static partial class AppResources
{
    public const string CancelledTitle = nameof(CancelledTitle);
    public const string CompleteTitle = nameof(CompleteTitle);
    public const string ConfirmInquiryMessage = nameof(ConfirmInquiryMessage);
    public const string ConfirmResubmitInvoice = nameof(ConfirmResubmitInvoice);
    public const string DisplayingInquiryResults = nameof(DisplayingInquiryResults);
    public const string ErrorResubmittingInvoicePrefix = nameof(ErrorResubmittingInvoicePrefix);
    public const string ErrorShowingInvoice = nameof(ErrorShowingInvoice);
    public const string ErrorTitle = nameof(ErrorTitle);
    public const string InquiringInvoicesPrefix = nameof(InquiringInvoicesPrefix);
    public const string InquiringInvoicesSuffix = nameof(InquiringInvoicesSuffix);
    public const string InquiryCancelled = nameof(InquiryCancelled);
    public const string InquiryCompletedErrorPrefix = nameof(InquiryCompletedErrorPrefix);
    public const string InquiryCompletedInvoicesUpdated = nameof(InquiryCompletedInvoicesUpdated);
    public const string InquiryCompletedNotFoundPrefix = nameof(InquiryCompletedNotFoundPrefix);
    public const string InquiryCompletedPrefix = nameof(InquiryCompletedPrefix);
    public const string InquiryConfirmTitle = nameof(InquiryConfirmTitle);
    public const string InquiryErrorPrefix = nameof(InquiryErrorPrefix);
    public const string InquiryErrorSuffix = nameof(InquiryErrorSuffix);
    public const string InquiryResultTitlePrefix = nameof(InquiryResultTitlePrefix);
    public const string InquiryResultTitleSuffix = nameof(InquiryResultTitleSuffix);
    /// <summary>
    /// The codes are kept exactly as written, upper case included. The constant named Failure holds
    /// ERROR, so search by value when tracing a status.
    /// </summary>
    public const string InquiryStatusFailure = "ERROR";
    public const string InquiryStatusNotFound = "NOT_FOUND";
    public const string InquiryStatusPending = "PENDING";
    /// <summary>
    /// The Persian label for the pending state, and the only status entry that is not a code.
    /// </summary>
    public const string InquiryStatusPendingFa = "در حال پردازش";
    /// <summary>
    /// The full word SUCCESSFUL, not SUCCESS.
    /// </summary>
    public const string InquiryStatusSuccess = "SUCCESSFUL";
    public const string InquiryWillProceedWithValidReferencesMiddle = nameof(InquiryWillProceedWithValidReferencesMiddle);
    public const string InquiryWillProceedWithValidReferencesPrefix = nameof(InquiryWillProceedWithValidReferencesPrefix);
    public const string InquiryWillProceedWithValidReferencesSuffix = nameof(InquiryWillProceedWithValidReferencesSuffix);
    public const string InvoiceApprovedResubmitBlocked = nameof(InvoiceApprovedResubmitBlocked);
    public const string InvoiceNotSentResubmitBlocked = nameof(InvoiceNotSentResubmitBlocked);
    public const string LoadingPrintInvoice = nameof(LoadingPrintInvoice);
    public const string MessageTitle = nameof(MessageTitle);
    public const string NoInquiryResultsAvailable = nameof(NoInquiryResultsAvailable);
    public const string NoInvoiceFoundForPreview = nameof(NoInvoiceFoundForPreview);
    public const string NoRecordSelected = nameof(NoRecordSelected);
    public const string NoSelectedInvoicesWithReferenceNumber = nameof(NoSelectedInvoicesWithReferenceNumber);
    public const string PersianComma = nameof(PersianComma);
    public const string PreparingForInquiry = nameof(PreparingForInquiry);
    public const string QuestionTitle = nameof(QuestionTitle);
    public const string ReadingLoading = nameof(ReadingLoading);
    public const string RefreshingInvoiceList = nameof(RefreshingInvoiceList);
    public const string ResubmitConfirmTitle = nameof(ResubmitConfirmTitle);
    public const string SelectInvoiceFileCreation = nameof(SelectInvoiceFileCreation);
    public const string SelectInvoiceForInquiry = nameof(SelectInvoiceForInquiry);
    public const string SubmitAgainLoading = nameof(SubmitAgainLoading);
    public const string UpdatingInquiryStatus = nameof(UpdatingInquiryStatus);
    public const string UpdatingStatusInDatabase = nameof(UpdatingStatusInDatabase);
    public const string WarningTitle = nameof(WarningTitle);
}
