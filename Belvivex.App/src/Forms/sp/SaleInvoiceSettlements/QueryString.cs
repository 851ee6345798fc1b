/*
 * Maps fixed keys to the texts used by the settlement allocation amount dialog. Get returns the
 * text for a key, or the key itself when it is not in the table, so a missing entry shows up as
 * its key instead of failing. The Prefix and Suffix entries are meant to be joined around a value,
 * so their leading and trailing spaces matter.
 */
namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements;

/// <summary>
/// Texts of the settlement allocation amount dialog, looked up by key; an unknown key is shown as is.
/// </summary>
internal static class QueryString
{
    /// <summary>
    /// Uses the default comparer, which is ordinal and case-sensitive, so "invalidtitle" is not
    /// found and comes back unchanged from Get.
    /// </summary>
    private static readonly Dictionary<string, string> Texts = new()
    {
        ["InvalidTitle"] = "مقدار نامعتبر",
        ["SettlementAllocationAmountBtnCancel"] = "انصراف",
        ["SettlementAllocationAmountBtnOk"] = "تایید",
        ["SettlementAllocationAmountGreaterZero"] = "مبلغ باید بزرگتر از صفر باشد",
        ["SettlementAllocationAmountInputLabel"] = "مبلغ تخصیص:",
        ["SettlementAllocationAmountMaxPrefix"] = "مبلغ نمی‌تواند بیشتر از ",
        ["SettlementAllocationAmountMaxSuffix"] = " باشد",
        ["SettlementAllocationAmountTitle"] = "مبلغ تخصیص تسویه",
        ["SettlementAllocationAmountValidValue"] = "لطفا یک مبلغ معتبر وارد کنید",
        ["SettlementAllocationDatePrefix"] = "تاریخ: ",
        ["SettlementAllocationDescriptionLabel"] = "توضیحات:",
        ["SettlementAllocationInvoiceAmountLabel"] = "مبلغ فاکتور:",
        ["SettlementAllocationInvoiceLabel"] = "فاکتور:",
        ["SettlementAllocationInvoiceNo"] = "فاکتور شماره ",
        ["SettlementAllocationMaxAllowedPrefix"] = "حداکثر مجاز: ",
        ["SettlementAllocationMaxLabel"] = "حداکثر:",
        ["SettlementAllocationNoNumber"] = "بدون شماره",
        ["SettlementAllocationSourceAmountLabel"] = "مانده منبع:",
        ["SettlementAllocationSourceBankSuffix"] = " (بانک)",
        ["SettlementAllocationSourceBranchPrefix"] = "شعبه ",
        ["SettlementAllocationSourceCashPrefix"] = "نقد ",
        ["SettlementAllocationSourceFallback"] = "منبع تسویه",
        ["SettlementAllocationSourceLabel"] = "منبع:",
        ["SettlementAllocationSourceNoPrefix"] = "شماره ",
    };

    /// <summary>
    /// Never returns null for a listed key and never throws for an unlisted one. A null key makes
    /// TryGetValue throw ArgumentNullException.
    /// </summary>
    public static string Get(string key) => Texts.TryGetValue(key, out var text) ? text : key;
}
