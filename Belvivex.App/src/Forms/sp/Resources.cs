/*
 * Collects string constants used by several sales forms, each equal to its identifier. Entries
 * fall into groups by prefix, such as Col, Location_, msg, p_ and title. There is no state or
 * logic, so a new entry is a single const line whose name is the value it yields.
 */
namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of the sales forms that read Resources.X (FrmSaleReturnInvoice, FrmOrderMaturityCalculator.SavedCalculation,
/// FrmInvoiceSettlementPanel.Undo); each entry returns its own name.
/// </summary>
internal static class Resources
{
    /// <summary>
    /// The ColInvoiceDetail entries form one set; as with all entries the value is the full name,
    /// so ColInvoiceDetailUnitPrice yields "ColInvoiceDetailUnitPrice".
    /// </summary>
    public const string ColInvoiceDetailCountMain = nameof(ColInvoiceDetailCountMain);
    public const string ColInvoiceDetailDescription = nameof(ColInvoiceDetailDescription);
    public const string ColInvoiceDetailDiscountAmount = nameof(ColInvoiceDetailDiscountAmount);
    public const string ColInvoiceDetailDiscountPercent = nameof(ColInvoiceDetailDiscountPercent);
    public const string ColInvoiceDetailGross = nameof(ColInvoiceDetailGross);
    public const string ColInvoiceDetailId = nameof(ColInvoiceDetailId);
    public const string ColInvoiceDetailLevel1 = nameof(ColInvoiceDetailLevel1);
    public const string ColInvoiceDetailMainUnit = nameof(ColInvoiceDetailMainUnit);
    public const string ColInvoiceDetailNetAmount = nameof(ColInvoiceDetailNetAmount);
    public const string ColInvoiceDetailProductCode = nameof(ColInvoiceDetailProductCode);
    public const string ColInvoiceDetailProductTitle = nameof(ColInvoiceDetailProductTitle);
    public const string ColInvoiceDetailRowNumber = nameof(ColInvoiceDetailRowNumber);
    public const string ColInvoiceDetailUnitPrice = nameof(ColInvoiceDetailUnitPrice);
    /// <summary>
    /// Entries follow ordinal order, where uppercase letters sort before the underscore and
    /// lowercase letters, which is why the msg, p_, title and txt entries come after
    /// Task_GUID_Missing.
    /// </summary>
    public const string DuplicateOrderDupErrorMessage = nameof(DuplicateOrderDupErrorMessage);
    public const string HeaderSaveFailure = nameof(HeaderSaveFailure);
    public const string Location_CodeBlank = nameof(Location_CodeBlank);
    public const string Location_CodeTooLong = nameof(Location_CodeTooLong);
    public const string Location_MissingArabic = nameof(Location_MissingArabic);
    public const string Location_MissingArabic_Message = nameof(Location_MissingArabic_Message);
    public const string Location_MissingEnglish = nameof(Location_MissingEnglish);
    public const string LogSeparator = nameof(LogSeparator);
    /// <summary>
    /// PrimaryKeyIsAdd, p_OromcalIsAdd and p_OromcalIsAdd1 are three distinct values, and the
    /// trailing 1 is part of the last one's text.
    /// </summary>
    public const string PrimaryKeyIsAdd = nameof(PrimaryKeyIsAdd);
    public const string SaveableCheck_NoRecord = nameof(SaveableCheck_NoRecord);
    public const string Select = nameof(Select);
    public const string Success = nameof(Success);
    /// <summary>
    /// The underscores and capitals stay in the value, so the string is exactly
    /// "Task_GUID_Missing".
    /// </summary>
    public const string Task_GUID_Missing = nameof(Task_GUID_Missing);
    public const string msgConfirmDelete = nameof(msgConfirmDelete);
    public const string msgConfirmEditForm = nameof(msgConfirmEditForm);
    public const string msgConfirmOpenNewForm = nameof(msgConfirmOpenNewForm);
    public const string msgDeleteError = nameof(msgDeleteError);
    public const string msgDeleted = nameof(msgDeleted);
    public const string msgErrorSavingSaleReturnInvoice = nameof(msgErrorSavingSaleReturnInvoice);
    public const string msgInvalidInvoiceId = nameof(msgInvalidInvoiceId);
    public const string msgInvoiceNotFound = nameof(msgInvoiceNotFound);
    public const string msgLoading = nameof(msgLoading);
    public const string msgNoInvoiceToDelete = nameof(msgNoInvoiceToDelete);
    public const string msgNoInvoiceToEdit = nameof(msgNoInvoiceToEdit);
    public const string msgSelectCustomerFirst = nameof(msgSelectCustomerFirst);
    public const string p_Create_New_Success = nameof(p_Create_New_Success);
    public const string p_General_Warning = nameof(p_General_Warning);
    public const string p_OromcalId = nameof(p_OromcalId);
    /// <summary>
    /// Under ordinal order "p_OromcalIsAdd" sorts before "p_OromcalIsAdd1", and both sort before
    /// the lowercase "txt" entries of the same prefix.
    /// </summary>
    public const string p_OromcalIsAdd = nameof(p_OromcalIsAdd);
    public const string p_OromcalIsAdd1 = nameof(p_OromcalIsAdd1);
    public const string p_OromcaltxtBounceCharge = nameof(p_OromcaltxtBounceCharge);
    public const string p_OromcaltxtCollectedAmount = nameof(p_OromcaltxtCollectedAmount);
    public const string p_Update_New_Success = nameof(p_Update_New_Success);
    public const string p_uix_locationArabic_Id = nameof(p_uix_locationArabic_Id);
    public const string p_uix_locationCode_Id = nameof(p_uix_locationCode_Id);
    public const string p_uix_locationEnglish_Id = nameof(p_uix_locationEnglish_Id);
    public const string p_uix_payAction_Id = nameof(p_uix_payAction_Id);
    public const string p_uix_payAction_Title = nameof(p_uix_payAction_Title);
    public const string p_uix_sequenceAction_Id = nameof(p_uix_sequenceAction_Id);
    /// <summary>
    /// The value repeats this identifier's spelling, SequancIssue included, exactly.
    /// </summary>
    public const string p_uix_sequenceAction_SequancIssue_Message = nameof(p_uix_sequenceAction_SequancIssue_Message);
    public const string p_uix_sequenceAction_SequancIssue_Title = nameof(p_uix_sequenceAction_SequancIssue_Title);
    public const string p_uix_taskGuid_Id = nameof(p_uix_taskGuid_Id);
    public const string titleConfirm = nameof(titleConfirm);
    public const string titleConfirmDeletion = nameof(titleConfirmDeletion);
    public const string titleError = nameof(titleError);
    public const string titleInfo = nameof(titleInfo);
    /// <summary>
    /// This is the last entry in ordinal order; a new entry inserted by that order keeps the table
    /// sorted.
    /// </summary>
    public const string txtUserSignature_RequiredFieldEmpty = nameof(txtUserSignature_RequiredFieldEmpty);
}
