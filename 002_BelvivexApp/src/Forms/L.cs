namespace Belvivex.App.Forms;

/// <summary>
/// Text table of FrmLastSalePerCustomerReport.cs, FrmInvoiceMaturityCalculator.cs; each entry returns its own name.
/// </summary>
internal static class L
{
    public static string ColAlignCenter() => nameof(ColAlignCenter);
    public static string ColAlignLeft() => nameof(ColAlignLeft);
    public const string asFormSubmitMaturityReadOnly = nameof(asFormSubmitMaturityReadOnly);
    public const string asFormSubmitMaturityCalculation = nameof(asFormSubmitMaturityCalculation);
    public const string uiCalculate = nameof(uiCalculate);
    public const string asUpdateSubmitMaturity = nameof(asUpdateSubmitMaturity);
    public const string uiEdit = nameof(uiEdit);
    public const string notification_insufficientPermission = nameof(notification_insufficientPermission);
    public const string caption_notice = nameof(caption_notice);
    public const string notification_noPermissionToInsertMaturity = nameof(notification_noPermissionToInsertMaturity);
    public const string caption_information = nameof(caption_information);
    public const string notification_noPermissionToEditMaturity = nameof(notification_noPermissionToEditMaturity);
    public const string hdrNo = nameof(hdrNo);
    public const string hdrPaymentType = nameof(hdrPaymentType);
    public const string hdrPaymentDate = nameof(hdrPaymentDate);
    public const string uiChooseDate = nameof(uiChooseDate);
    public const string hdrAmount = nameof(hdrAmount);
    public const string hdrDiffDays = nameof(hdrDiffDays);
    public const string hdrWeight = nameof(hdrWeight);
    public const string uiCalculationDate = nameof(uiCalculationDate);
    public const string uiConductor = nameof(uiConductor);
    public const string amounMustBeGreaterThanZero = nameof(amounMustBeGreaterThanZero);
    public const string caption_error = nameof(caption_error);
    public const string amountCannotBeGreaterThan = nameof(amountCannotBeGreaterThan);
    public const string ui_currency = nameof(ui_currency);
    public const string errOnCellValidating = nameof(errOnCellValidating);
    public const string annyError = nameof(annyError);
    public const string uiNew = nameof(uiNew);
    public const string uiExists = nameof(uiExists);
    public const string xzSelectDatexz = nameof(xzSelectDatexz);
    public const string errDateCalculationError = nameof(errDateCalculationError);
    public const string xxt2524xx = nameof(xxt2524xx);
    public const string annyErrorInDateCalculate = nameof(annyErrorInDateCalculate);
    public const string noari = nameof(noari);
    public const string asFormSuggestMaturityParams = nameof(asFormSuggestMaturityParams);
    public const string amount = nameof(amount);
    public const string uiTotalSubmit = nameof(uiTotalSubmit);
    public const string asNumberOfNewDoc = nameof(asNumberOfNewDoc);
    public const string uiInterval = nameof(uiInterval);
    public const string uiTargetMaturity = nameof(uiTargetMaturity);
    public const string uiApply = nameof(uiApply);
    public const string uiCancel = nameof(uiCancel);
    public const string noDateTob = nameof(noDateTob);
    public const string pbSelectSuggestion = nameof(pbSelectSuggestion);
    public const string suNewMaturityCalculationSaved = nameof(suNewMaturityCalculationSaved);
    public const string ssccChangesSaved = nameof(ssccChangesSaved);
    public const string caption_done = nameof(caption_done);
    public const string deCalculationOverlap = nameof(deCalculationOverlap);
    public const string ddmInvoiceMaturityCalculationOverlap = nameof(ddmInvoiceMaturityCalculationOverlap);
    public const string deInvoiceIntervalDuplicate = nameof(deInvoiceIntervalDuplicate);
    public const string ddInvoiceMaturityCalculationOverlap = nameof(ddInvoiceMaturityCalculationOverlap);
    public const string deDocumentNumberDuplicate = nameof(deDocumentNumberDuplicate);
    public const string ddInvoiceNumberDuplicate = nameof(ddInvoiceNumberDuplicate);
    public const string deDocumentDateDuplicate = nameof(deDocumentDateDuplicate);
    public const string ddMaximumDocumentDateInFiscalYear = nameof(ddMaximumDocumentDateInFiscalYear);
    public const string ddmInvoiceMaturityCalculationSaveDatabaseLog = nameof(ddmInvoiceMaturityCalculationSaveDatabaseLog);
    public const string deInvoiceMaturityCalculationSaveDatabaseLog = nameof(deInvoiceMaturityCalculationSaveDatabaseLog);
    public const string ddInvoiceMaturityCalculationConnectionIssue = nameof(ddInvoiceMaturityCalculationConnectionIssue);
    public const string srcrInvoiceMaturityCalculationNotFound = nameof(srcrInvoiceMaturityCalculationNotFound);
    public const string asInvoiceRecordNotFoundInDB = nameof(asInvoiceRecordNotFoundInDB);
    public const string aasnonValueForMaturityDays = nameof(aasnonValueForMaturityDays);
}
