namespace Belvivex.App.Forms.sp.MyLanguage;

/// <summary>
/// Text table of FrmSaleInvoice.Logic.cs; each entry returns its own name.
/// </summary>
internal static class MyLanguage
{
    public static string RC_CHEQUE => nameof(RC_CHEQUE);
    public static string RC_CONFIRM => nameof(RC_CONFIRM);
    public static string RC_DATE_OUTSIDE_ACTIVE_ACCOUNTING => nameof(RC_DATE_OUTSIDE_ACTIVE_ACCOUNTING);
    public static string RC_DELETE_INVOICE_CONFIRM => nameof(RC_DELETE_INVOICE_CONFIRM);
    public static string RC_ERROR => nameof(RC_ERROR);
    public static string RC_EXPORT_ERROR => nameof(RC_EXPORT_ERROR);
    public static string RC_EXPORT_SUCCESS => nameof(RC_EXPORT_SUCCESS);
    public static string RC_INFORMATION => nameof(RC_INFORMATION);
    public static string RC_INVOICE_EDITED_PREFIX => nameof(RC_INVOICE_EDITED_PREFIX);
    public static string RC_INVOICE_EMPTY_MESSAGE => nameof(RC_INVOICE_EMPTY_MESSAGE);
    public static string RC_INVOICE_SAVED_PREFIX => nameof(RC_INVOICE_SAVED_PREFIX);
    public static string RC_LOAD_DATA_ERROR => nameof(RC_LOAD_DATA_ERROR);
    public static string RC_LOAD_WAREHOUSES_ERROR => nameof(RC_LOAD_WAREHOUSES_ERROR);
    public static string RC_MESSAGE => nameof(RC_MESSAGE);
    public static string RC_NO_ACTIVE_WAREHOUSES => nameof(RC_NO_ACTIVE_WAREHOUSES);
    public static string RC_NO_DATA_TO_EXPORT => nameof(RC_NO_DATA_TO_EXPORT);
    public static string RC_NO_INVOICE_ID_FOR_EDIT => nameof(RC_NO_INVOICE_ID_FOR_EDIT);
    public static string RC_NO_ITEMS_TO_ADD => nameof(RC_NO_ITEMS_TO_ADD);
    public static string RC_NO_OTHER_UNITS => nameof(RC_NO_OTHER_UNITS);
    public static string RC_NO_PERSON_WITH_CODE => nameof(RC_NO_PERSON_WITH_CODE);
    public static string RC_ONLY_ONE_TXN_ALLOWED_PREFIX => nameof(RC_ONLY_ONE_TXN_ALLOWED_PREFIX);
    public static string RC_ONLY_ONE_TXN_ALLOWED_SUFFIX => nameof(RC_ONLY_ONE_TXN_ALLOWED_SUFFIX);
    public static string RC_PDF_ERROR => nameof(RC_PDF_ERROR);
    public static string RC_PDF_SUCCESS => nameof(RC_PDF_SUCCESS);
    public static string RC_PERSON_LIST_ERROR => nameof(RC_PERSON_LIST_ERROR);
    public static string RC_POSTPAYMENT => nameof(RC_POSTPAYMENT);
    public static string RC_PRICE_UPDATED => nameof(RC_PRICE_UPDATED);
    public static string RC_PRICE_UPDATING => nameof(RC_PRICE_UPDATING);
    public static string RC_SAVE_EDIT_INVOICE => nameof(RC_SAVE_EDIT_INVOICE);
    public static string RC_SAVE_INVOICE_ERROR => nameof(RC_SAVE_INVOICE_ERROR);
    public static string RC_SAVE_NEW_INVOICE => nameof(RC_SAVE_NEW_INVOICE);
    public static string RC_SEARCH_PERSON_ERROR => nameof(RC_SEARCH_PERSON_ERROR);
    public static string RC_SELECT_PERSON_ERROR => nameof(RC_SELECT_PERSON_ERROR);
    public static string RC_TOTAL_ZERO_BOTTOM_TXN => nameof(RC_TOTAL_ZERO_BOTTOM_TXN);
    public static string RC_WARNING => nameof(RC_WARNING);
}
