namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of the sales forms that read Resources.X (FrmSaleReturnInvoice, FrmOrderMaturityCalculator.6,
/// FrmInvoiceSettlementPanel.7); each entry returns its own name.
/// </summary>
internal static class Resources
{
    public static string ColInvoiceDetailCountMain => nameof(ColInvoiceDetailCountMain);
    public static string ColInvoiceDetailDescription => nameof(ColInvoiceDetailDescription);
    public static string ColInvoiceDetailDiscountAmount => nameof(ColInvoiceDetailDiscountAmount);
    public static string ColInvoiceDetailDiscountPercent => nameof(ColInvoiceDetailDiscountPercent);
    public static string ColInvoiceDetailGross => nameof(ColInvoiceDetailGross);
    public static string ColInvoiceDetailId => nameof(ColInvoiceDetailId);
    public static string ColInvoiceDetailLevel1 => nameof(ColInvoiceDetailLevel1);
    public static string ColInvoiceDetailMainUnit => nameof(ColInvoiceDetailMainUnit);
    public static string ColInvoiceDetailNetAmount => nameof(ColInvoiceDetailNetAmount);
    public static string ColInvoiceDetailProductCode => nameof(ColInvoiceDetailProductCode);
    public static string ColInvoiceDetailProductTitle => nameof(ColInvoiceDetailProductTitle);
    public static string ColInvoiceDetailRowNumber => nameof(ColInvoiceDetailRowNumber);
    public static string ColInvoiceDetailUnitPrice => nameof(ColInvoiceDetailUnitPrice);
    public static string DuplicateOrderDupErrorMessage => nameof(DuplicateOrderDupErrorMessage);
    public static string HeaderSaveFailure => nameof(HeaderSaveFailure);
    public static string Location_CodeBlank => nameof(Location_CodeBlank);
    public static string Location_CodeTooLong => nameof(Location_CodeTooLong);
    public static string Location_MissingArabic => nameof(Location_MissingArabic);
    public static string Location_MissingArabic_Message => nameof(Location_MissingArabic_Message);
    public static string Location_MissingEnglish => nameof(Location_MissingEnglish);
    public static string LogSeparator => nameof(LogSeparator);
    public static string PrimaryKeyIsAdd => nameof(PrimaryKeyIsAdd);
    public static string SaveableCheck_NoRecord => nameof(SaveableCheck_NoRecord);
    public static string Select => nameof(Select);
    public static string Success => nameof(Success);
    public static string Task_GUID_Missing => nameof(Task_GUID_Missing);
    public static string msgConfirmDelete => nameof(msgConfirmDelete);
    public static string msgConfirmEditForm => nameof(msgConfirmEditForm);
    public static string msgConfirmOpenNewForm => nameof(msgConfirmOpenNewForm);
    public static string msgDeleteError => nameof(msgDeleteError);
    public static string msgDeleted => nameof(msgDeleted);
    public static string msgErrorSavingSaleReturnInvoice => nameof(msgErrorSavingSaleReturnInvoice);
    public static string msgInvalidInvoiceId => nameof(msgInvalidInvoiceId);
    public static string msgInvoiceNotFound => nameof(msgInvoiceNotFound);
    public static string msgLoading => nameof(msgLoading);
    public static string msgNoInvoiceToDelete => nameof(msgNoInvoiceToDelete);
    public static string msgNoInvoiceToEdit => nameof(msgNoInvoiceToEdit);
    public static string msgSelectCustomerFirst => nameof(msgSelectCustomerFirst);
    public static string p_Create_New_Success => nameof(p_Create_New_Success);
    public static string p_General_Warning => nameof(p_General_Warning);
    public static string p_OromcalId => nameof(p_OromcalId);
    public static string p_OromcalIsAdd => nameof(p_OromcalIsAdd);
    public static string p_OromcalIsAdd1 => nameof(p_OromcalIsAdd1);
    public static string p_OromcaltxtBounceCharge => nameof(p_OromcaltxtBounceCharge);
    public static string p_OromcaltxtCollectedAmount => nameof(p_OromcaltxtCollectedAmount);
    public static string p_Update_New_Success => nameof(p_Update_New_Success);
    public static string p_uix_locationArabic_Id => nameof(p_uix_locationArabic_Id);
    public static string p_uix_locationCode_Id => nameof(p_uix_locationCode_Id);
    public static string p_uix_locationEnglish_Id => nameof(p_uix_locationEnglish_Id);
    public static string p_uix_payAction_Id => nameof(p_uix_payAction_Id);
    public static string p_uix_payAction_Title => nameof(p_uix_payAction_Title);
    public static string p_uix_sequenceAction_Id => nameof(p_uix_sequenceAction_Id);
    public static string p_uix_sequenceAction_SequancIssue_Message => nameof(p_uix_sequenceAction_SequancIssue_Message);
    public static string p_uix_sequenceAction_SequancIssue_Title => nameof(p_uix_sequenceAction_SequancIssue_Title);
    public static string p_uix_taskGuid_Id => nameof(p_uix_taskGuid_Id);
    public static string titleConfirm => nameof(titleConfirm);
    public static string titleConfirmDeletion => nameof(titleConfirmDeletion);
    public static string titleError => nameof(titleError);
    public static string titleInfo => nameof(titleInfo);
    public static string txtUserSignature_RequiredFieldEmpty => nameof(txtUserSignature_RequiredFieldEmpty);
}
