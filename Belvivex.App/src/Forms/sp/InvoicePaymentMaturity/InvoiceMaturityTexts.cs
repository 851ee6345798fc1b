/*
 * Holds the fixed Persian interface texts of the invoice maturity calculator as compile-time
 * constants, together with two alignment tokens and two English log format strings. There is no
 * state and no logic beyond returning these values.
 */
namespace Belvivex.App.Forms.sp.InvoicePaymentMaturity;

/// <summary>
/// Texts of the invoice maturity calculator. The two ColAlign entries are alignment tokens (see
/// the report's ColumnAlignment), not texts.
/// </summary>
internal static class InvoiceMaturityTexts
{
    /// <summary>
    /// Unlike the entries below, these are methods and not constants, so they cannot appear where a
    /// constant is required, such as a case label or an attribute argument; ColAlignCenter()
    /// returns "ColAlignCenter".
    /// </summary>
    public static string ColAlignCenter() => nameof(ColAlignCenter);
    public static string ColAlignLeft() => nameof(ColAlignLeft);
    /// <summary>
    /// These are literal constants, so renaming an entry leaves its text unchanged, unlike the
    /// nameof-based tables; each use compiles the literal into the caller.
    /// </summary>
    public const string asFormSubmitMaturityReadOnly = "مشاهده محاسبه سررسید";
    public const string asFormSubmitMaturityCalculation = "ثبت محاسبه سررسید";
    public const string uiCalculate = "محاسبه";
    public const string asUpdateSubmitMaturity = "ویرایش محاسبه سررسید";
    public const string uiEdit = "ویرایش";
    public const string notification_insufficientPermission = "دسترسی کافی برای مشاهده محاسبه سررسید ندارید";
    public const string caption_notice = "توجه";
    public const string notification_noPermissionToInsertMaturity = "دسترسی ثبت محاسبه سررسید ندارید";
    public const string caption_information = "اطلاعات";
    public const string notification_noPermissionToEditMaturity = "دسترسی ویرایش محاسبه سررسید ندارید";
    public const string hdrNo = "ردیف";
    public const string hdrPaymentType = "نوع پرداخت";
    public const string hdrPaymentDate = "تاریخ پرداخت";
    public const string uiChooseDate = "انتخاب تاریخ";
    public const string hdrAmount = "مبلغ";
    public const string hdrDiffDays = "فاصله (روز)";
    public const string hdrWeight = "وزن";
    public const string uiCalculationDate = "تاریخ محاسبه";
    public const string uiConductor = "ثبت کننده";
    public const string amounMustBeGreaterThanZero = "مبلغ باید بزرگتر از صفر باشد";
    public const string caption_error = "خطا";
    public const string amountCannotBeGreaterThan = "مبلغ نمی‌تواند بیشتر باشد از";
    public const string ui_currency = "ریال";
    public const string errOnCellValidating = "خطا در بررسی مقدار خانه";
    /// <summary>
    /// Ends in a colon and a space, so it reads as a prefix for appended text;
    /// annyErrorInDateCalculate and ddInvoiceMaturityCalculationConnectionIssue end the same way.
    /// </summary>
    public const string annyError = "خطا: ";
    public const string uiNew = "جدید";
    public const string uiExists = "موجود";
    public const string selectDatePlaceholder = "---- انتخاب تاریخ ----";
    public const string errDateCalculationError = "خطا در محاسبه تاریخ سررسید";
    public const string invalidDate = "تاریخ نامعتبر";
    public const string annyErrorInDateCalculate = "خطا در محاسبه سررسید: ";
    public const string noRemainingAmount = "مبلغی برای محاسبه باقی نمانده است";
    public const string asFormSuggestMaturityParams = "پارامترهای پیشنهاد سررسید";
    public const string amount = "مبلغ";
    public const string uiTotalSubmit = "باقیمانده";
    /// <summary>
    /// This label and the next two end in a colon, the form that label text takes before a value.
    /// </summary>
    public const string asNumberOfNewDoc = "تعداد اسناد جدید:";
    public const string uiInterval = "فاصله (روز):";
    public const string uiTargetMaturity = "سررسید هدف (روز):";
    public const string uiApply = "اعمال";
    public const string uiCancel = "انصراف";
    public const string noDateTob = "ابتدا تاریخ‌ها را مشخص کنید";
    public const string pbSelectSuggestion = "پیشنهاد را انتخاب کنید";
    public const string suNewMaturityCalculationSaved = "محاسبه سررسید جدید ثبت شد";
    public const string ssccChangesSaved = "تغییرات ذخیره شد";
    public const string caption_done = "انجام شد";
    public const string deCalculationOverlap = "همپوشانی محاسبه";
    public const string ddmInvoiceMaturityCalculationOverlap = "برای این فاکتور محاسبه سررسید دیگری با همین بازه ثبت شده است";
    public const string deInvoiceIntervalDuplicate = "بازه تکراری";
    public const string ddInvoiceMaturityCalculationOverlap = "بازه این محاسبه با محاسبه دیگری از همین فاکتور همپوشانی دارد";
    public const string deDocumentNumberDuplicate = "شماره سند تکراری";
    public const string ddInvoiceNumberDuplicate = "شماره فاکتور تکراری است";
    public const string deDocumentDateDuplicate = "تاریخ سند تکراری";
    public const string ddMaximumDocumentDateInFiscalYear = "تاریخ سند باید در سال مالی جاری باشد";
    /// <summary>
    /// An English composite format string with five placeholders, in the order InvoiceId, IsNew,
    /// CalculationId, Days, Amount. string.Format with fewer than five arguments throws a
    /// FormatException. For example, 42, true, 7, 30 and 1500000 give "... InvoiceId: 42, IsNew:
    /// True, CalculationId: 7, Days: 30, Amount: 1500000".
    /// </summary>
    public const string ddmInvoiceMaturityCalculationSaveDatabaseLog = "Invoice maturity calculation save failed. InvoiceId: {0}, IsNew: {1}, CalculationId: {2}, Days: {3}, Amount: {4}";
    /// <summary>
    /// The shorter variant has only the InvoiceId and IsNew placeholders, so two arguments are
    /// enough.
    /// </summary>
    public const string deInvoiceMaturityCalculationSaveDatabaseLog = "Invoice maturity calculation save failed. InvoiceId: {0}, IsNew: {1}";
    public const string ddInvoiceMaturityCalculationConnectionIssue = "خطا در ذخیره محاسبه سررسید: ";
    public const string srcrInvoiceMaturityCalculationNotFound = "محاسبه سررسید مورد نظر یافت نشد";
    public const string asInvoiceRecordNotFoundInDB = "فاکتور در پایگاه داده یافت نشد";
    public const string aasnonValueForMaturityDays = "مقدار روزهای سررسید نامعتبر است";
}
