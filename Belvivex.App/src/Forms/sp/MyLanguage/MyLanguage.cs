/*
 * Defines string constants, all with the RC_ prefix, whose values equal their identifiers. The
 * class has no state or behavior besides these values.
 */
namespace Belvivex.App.Forms.sp.MyLanguage;

/// <summary>
/// Text table of FrmSaleInvoice.Logic.cs; each entry returns its own name.
/// </summary>
internal static class MyLanguage
{
    /// <summary>
    /// Since nameof supplies the value, the prefix is part of the string: RC_CHEQUE is the text
    /// "RC_CHEQUE", and renaming the constant changes that text.
    /// </summary>
    public const string RC_CHEQUE = nameof(RC_CHEQUE);
    /// <summary>
    /// Because these are const, they can serve as switch case labels and attribute arguments, and
    /// each use compiles in the literal.
    /// </summary>
    public const string RC_CONFIRM = nameof(RC_CONFIRM);
    public const string RC_DATE_OUTSIDE_ACTIVE_ACCOUNTING = nameof(RC_DATE_OUTSIDE_ACTIVE_ACCOUNTING);
    public const string RC_DELETE_INVOICE_CONFIRM = nameof(RC_DELETE_INVOICE_CONFIRM);
    public const string RC_ERROR = nameof(RC_ERROR);
    public const string RC_EXPORT_ERROR = nameof(RC_EXPORT_ERROR);
    public const string RC_EXPORT_SUCCESS = nameof(RC_EXPORT_SUCCESS);
    public const string RC_INFORMATION = nameof(RC_INFORMATION);
    public const string RC_INVOICE_EDITED_PREFIX = nameof(RC_INVOICE_EDITED_PREFIX);
    public const string RC_INVOICE_EMPTY_MESSAGE = nameof(RC_INVOICE_EMPTY_MESSAGE);
    public const string RC_INVOICE_SAVED_PREFIX = nameof(RC_INVOICE_SAVED_PREFIX);
    public const string RC_LOAD_DATA_ERROR = nameof(RC_LOAD_DATA_ERROR);
    public const string RC_LOAD_WAREHOUSES_ERROR = nameof(RC_LOAD_WAREHOUSES_ERROR);
    public const string RC_MESSAGE = nameof(RC_MESSAGE);
    public const string RC_NO_ACTIVE_WAREHOUSES = nameof(RC_NO_ACTIVE_WAREHOUSES);
    public const string RC_NO_DATA_TO_EXPORT = nameof(RC_NO_DATA_TO_EXPORT);
    public const string RC_NO_INVOICE_ID_FOR_EDIT = nameof(RC_NO_INVOICE_ID_FOR_EDIT);
    public const string RC_NO_ITEMS_TO_ADD = nameof(RC_NO_ITEMS_TO_ADD);
    public const string RC_NO_OTHER_UNITS = nameof(RC_NO_OTHER_UNITS);
    public const string RC_NO_PERSON_WITH_CODE = nameof(RC_NO_PERSON_WITH_CODE);
    /// <summary>
    /// The PREFIX and SUFFIX entries are two independent constants; nothing here joins them.
    /// </summary>
    public const string RC_ONLY_ONE_TXN_ALLOWED_PREFIX = nameof(RC_ONLY_ONE_TXN_ALLOWED_PREFIX);
    public const string RC_ONLY_ONE_TXN_ALLOWED_SUFFIX = nameof(RC_ONLY_ONE_TXN_ALLOWED_SUFFIX);
    public const string RC_PDF_ERROR = nameof(RC_PDF_ERROR);
    public const string RC_PDF_SUCCESS = nameof(RC_PDF_SUCCESS);
    public const string RC_PERSON_LIST_ERROR = nameof(RC_PERSON_LIST_ERROR);
    public const string RC_POSTPAYMENT = nameof(RC_POSTPAYMENT);
    public const string RC_PRICE_UPDATED = nameof(RC_PRICE_UPDATED);
    public const string RC_PRICE_UPDATING = nameof(RC_PRICE_UPDATING);
    public const string RC_SAVE_EDIT_INVOICE = nameof(RC_SAVE_EDIT_INVOICE);
    public const string RC_SAVE_INVOICE_ERROR = nameof(RC_SAVE_INVOICE_ERROR);
    public const string RC_SAVE_NEW_INVOICE = nameof(RC_SAVE_NEW_INVOICE);
    public const string RC_SEARCH_PERSON_ERROR = nameof(RC_SEARCH_PERSON_ERROR);
    public const string RC_SELECT_PERSON_ERROR = nameof(RC_SELECT_PERSON_ERROR);
    public const string RC_TOTAL_ZERO_BOTTOM_TXN = nameof(RC_TOTAL_ZERO_BOTTOM_TXN);
    /// <summary>
    /// Entries are in ordinal alphabetical order; putting a new one in sequence keeps that order.
    /// </summary>
    public const string RC_WARNING = nameof(RC_WARNING);
}
