/*
 * Holds the fixed Persian texts the mobile app receives for order validation, order results and
 * document checks. All of them are compile-time constants. The ones with {0} or {1} must be filled
 * by formatting before they are sent, and the others go out as they are.
 */
namespace Belvivex.Core.Common.Constants;

/// <summary>
/// Messages returned to the mobile app. Placeholders: {0} product id, unless noted.
/// </summary>
public static class Messages
{
    /// <summary>
    /// The text is identical to AppConstants.NotDetermined, so changing one does not change the
    /// other.
    /// </summary>
    public const string STR_UNKNOWN = "نامشخص";

    public const string DOCUMENT_MINIMUM_ONE_DETAIL_REQUIRED = "سند باید حداقل یک ردیف داشته باشد.";
    public const string DISCOUNT_PERCENT_INVALID = "درصد تخفیف نامعتبر است (حداکثر ۱۰۰).";
    public const string DEFAULT_PERSON_FLOAT_ACCOUNT_NOT_CONFIGURED = "حساب تفصیلی پیش‌فرض مشتری تنظیم نشده است.";
    public const string SELECTED_PERSON_FLOAT_ACCOUNT_INVALID = "حساب تفصیلی مشتری انتخاب‌شده نامعتبر یا غیرفعال است.";

    /// <summary>
    /// The only placeholder is {0}, so formatting it with a second argument leaves that argument
    /// unused.
    /// </summary>
    public const string MOBILE_ORDER_PRODUCT_QUANTITY_INVALID = "مقدار کالای {0} نامعتبر است.";
    public const string MOBILE_ORDER_PRODUCT_NOT_FOUND = "کالای {0} یافت نشد یا غیرفعال است.";
    /// <summary>{0} unit id, {1} product id.</summary>
    public const string MOBILE_ORDER_UNIT_CONVERSION_NOT_FOUND_FOR_PRODUCT = "ضریب تبدیل واحد {0} برای کالای {1} تعریف نشده است.";
    /// <summary>{0} product id, {1} unit id.</summary>
    public const string MOBILE_ORDER_PRODUCT_PRICE_NOT_DEFINED_FOR_UNIT = "قیمت کالای {0} برای واحد {1} تعریف نشده است.";
    public const string MOBILE_ORDER_DISCOUNT_EXCEEDS_AMOUNT = "مبلغ تخفیف کالای {0} از مبلغ ردیف بیشتر است.";

    /// <summary>
    /// The three success messages have no placeholders and can be returned without formatting.
    /// </summary>
    public const string MOBILE_ORDER_SUBMITTED_SUCCESSFULLY = "سفارش با موفقیت ثبت شد.";
    public const string MOBILE_ORDER_UPDATED = "سفارش با موفقیت ویرایش شد.";
    public const string MOBILE_ORDER_DELETED = "سفارش با موفقیت حذف شد.";

    /// <summary>
    /// None of the ORDER_* messages take an argument.
    /// </summary>
    public const string ORDER_NOT_FOUND = "سفارش یافت نشد.";
    public const string ORDER_CANNOT_EDIT_INVOICED = "سفارشی که فاکتور شده است قابل ویرایش نیست.";
    public const string ORDER_CANNOT_DELETE_INVOICED = "سفارشی که فاکتور شده است قابل حذف نیست.";
    public const string ORDER_DOC_NO_COLLISION = "شماره سند تکراری است؛ لطفاً دوباره تلاش کنید.";
    public const string ORDER_UNEXPECTED_ERROR = "خطای پیش‌بینی‌نشده در ثبت سفارش.";
}
