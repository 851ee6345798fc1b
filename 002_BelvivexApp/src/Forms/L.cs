namespace Belvivex.App.Forms;

/// <summary>
/// Text table of FrmLastSalePerCustomerReport.cs, FrmInvoiceMaturityCalculator.cs; each entry returns its own name.
/// </summary>
internal static class L
{
    public static string ColAlignCenter() => nameof(ColAlignCenter);
    public static string ColAlignLeft() => nameof(ColAlignLeft);
    public static string asFormSubmitMaturityReadOnly => nameof(asFormSubmitMaturityReadOnly);
    public static string asFormSubmitMaturityCalculation => nameof(asFormSubmitMaturityCalculation);
    public static string uiCalculate => nameof(uiCalculate);
    public static string asUpdateSubmitMaturity => nameof(asUpdateSubmitMaturity);
    public static string uiEdit => nameof(uiEdit);
    public static string notification_insufficientPermission => nameof(notification_insufficientPermission);
    public static string caption_notice => nameof(caption_notice);
    public static string notification_noPermissionToInsertMaturity => nameof(notification_noPermissionToInsertMaturity);
    public static string caption_information => nameof(caption_information);
    public static string notification_noPermissionToEditMaturity => nameof(notification_noPermissionToEditMaturity);
    public static string hdrNo => nameof(hdrNo);
    public static string hdrPaymentType => nameof(hdrPaymentType);
    public static string hdrPaymentDate => nameof(hdrPaymentDate);
    public static string uiChooseDate => nameof(uiChooseDate);
    public static string hdrAmount => nameof(hdrAmount);
    public static string hdrDiffDays => nameof(hdrDiffDays);
    public static string hdrWeight => nameof(hdrWeight);
    public static string uiCalculationDate => nameof(uiCalculationDate);
    public static string uiConductor => nameof(uiConductor);
    public static string amounMustBeGreaterThanZero => nameof(amounMustBeGreaterThanZero);
    public static string caption_error => nameof(caption_error);
    public static string amountCannotBeGreaterThan => nameof(amountCannotBeGreaterThan);
    public static string ui_currency => nameof(ui_currency);
    public static string errOnCellValidating => nameof(errOnCellValidating);
    public static string annyError => nameof(annyError);
    public static string uiNew => nameof(uiNew);
    public static string uiExists => nameof(uiExists);
    public static string xzSelectDatexz => nameof(xzSelectDatexz);
    public static string errDateCalculationError => nameof(errDateCalculationError);
    public static string xxt2524xx => nameof(xxt2524xx);
    public static string annyErrorInDateCalculate => nameof(annyErrorInDateCalculate);
    public static string noari => nameof(noari);
    public static string asFormSuggestMaturityParams => nameof(asFormSuggestMaturityParams);
    public static string amount => nameof(amount);
    public static string uiTotalSubmit => nameof(uiTotalSubmit);
    public static string asNumberOfNewDoc => nameof(asNumberOfNewDoc);
    public static string uiInterval => nameof(uiInterval);
    public static string uiTargetMaturity => nameof(uiTargetMaturity);
    public static string uiApply => nameof(uiApply);
    public static string uiCancel => nameof(uiCancel);
    public static string noDateTob => nameof(noDateTob);
    public static string pbSelectSuggestion => nameof(pbSelectSuggestion);
    public static string suNewMaturityCalculationSaved => nameof(suNewMaturityCalculationSaved);
    public static string ssccChangesSaved => nameof(ssccChangesSaved);
    public static string caption_done => nameof(caption_done);
    public static string deCalculationOverlap => nameof(deCalculationOverlap);
    public static string ddmInvoiceMaturityCalculationOverlap => nameof(ddmInvoiceMaturityCalculationOverlap);
    public static string deInvoiceIntervalDuplicate => nameof(deInvoiceIntervalDuplicate);
    public static string ddInvoiceMaturityCalculationOverlap => nameof(ddInvoiceMaturityCalculationOverlap);
    public static string deDocumentNumberDuplicate => nameof(deDocumentNumberDuplicate);
    public static string ddInvoiceNumberDuplicate => nameof(ddInvoiceNumberDuplicate);
    public static string deDocumentDateDuplicate => nameof(deDocumentDateDuplicate);
    public static string ddMaximumDocumentDateInFiscalYear => nameof(ddMaximumDocumentDateInFiscalYear);
    public static string ddmInvoiceMaturityCalculationSaveDatabaseLog => nameof(ddmInvoiceMaturityCalculationSaveDatabaseLog);
    public static string deInvoiceMaturityCalculationSaveDatabaseLog => nameof(deInvoiceMaturityCalculationSaveDatabaseLog);
    public static string ddInvoiceMaturityCalculationConnectionIssue => nameof(ddInvoiceMaturityCalculationConnectionIssue);
    public static string srcrInvoiceMaturityCalculationNotFound => nameof(srcrInvoiceMaturityCalculationNotFound);
    public static string asInvoiceRecordNotFoundInDB => nameof(asInvoiceRecordNotFoundInDB);
    public static string aasnonValueForMaturityDays => nameof(aasnonValueForMaturityDays);
}
