/*
 * Holds one account's row in a balance report for one period, with display names and number
 * formats for each column. Balance, TotalDebit and TotalCredit are stored values, while the
 * balance type, absolute balance and indent level are derived from them.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Belvivex.App.Forms.Reports.Acc;

public class AccountBalanceViewModel
{
    [DisplayName("شناسه حساب")]
    public long AccountId { get; set; }

    [DisplayName("کد حساب")]
    public string Code { get; set; } = string.Empty;

    [DisplayName("نام حساب")]
    public string Name { get; set; } = string.Empty;

    [DisplayName("دوره")]
    public string PeriodLabel { get; set; }

    [DisplayName("ترتیب دوره")]
    public long PeriodSortOrder { get; set; }

    [DisplayName("سطح")]
    public int Level { get; set; }

    [DisplayName("دارای زیرمجموعه")]
    public bool HasChildren { get; set; }

    [DisplayName("جمع بدهکار")]
    [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
    public decimal TotalDebit { get; set; }

    [DisplayName("جمع بستانکار")]
    [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
    public decimal TotalCredit { get; set; }

    [DisplayName("مانده")]
    [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
    public decimal Balance { get; set; }

    [DisplayName("نوع مانده")]
    public string BalanceType => Balance > 0 ? "بدهکار" : Balance < 0 ? "بستانکار" : "تسویه";

    [DisplayName("مانده (مطلق)")]
    [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
    public decimal BalanceAbsolute => Math.Abs(Balance);

    /// <summary>برای نمایش تورفتگی نام حساب بر اساس سطح</summary>
    public int IndentLevel => Math.Max(Level - 1, 0);
}
