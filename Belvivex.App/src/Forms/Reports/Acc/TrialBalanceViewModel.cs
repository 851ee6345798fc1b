/*
 * Holds one account row of a trial balance: its identity and place in the account tree, four debit
 * and credit pairs, and a stored balance. The totals, the balance label and the absolute balance
 * are computed on every read from the stored values, so they always match the current property
 * values. Balance is set directly and is not derived from the totals. The DisplayName and
 * DisplayFormat attributes provide column captions and number formats to anything that reads them.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Belvivex.App.Forms.Reports.Acc
{
    /// <summary>
    /// مدل نمایش تراز آزمایشی
    /// </summary>
    public class TrialBalanceViewModel
    {
        [DisplayName("شناسه حساب")]
        public long AccountId { get; set; }

        [DisplayName("کد حساب")]
        public string Code { get; set; } = string.Empty;

        [DisplayName("نام حساب")]
        public string Name { get; set; } = string.Empty;

        [DisplayName("سطح")]
        public int Level { get; set; }

        [DisplayName("مسیر کامل")]
        public string FullPath { get; set; }

        [DisplayName("دارای زیرمجموعه")]
        public bool HasChildren { get; set; }

        // نوع صورت مالی ترازنامه
        public int? BalanceSheetType { get; set; }

        // نوع صورت مالی سود و زیان
        public int? IncomeStatementType { get; set; }

        // ================= مانده‌ها =================

        [DisplayName("بدهکار افتتاحیه")]
        [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
        public decimal OpeningDebit { get; set; }

        [DisplayName("بستانکار افتتاحیه")]
        [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
        public decimal OpeningCredit { get; set; }

        [DisplayName("بدهکار جاری")]
        [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
        public decimal CurrentDebit { get; set; }

        [DisplayName("بستانکار جاری")]
        [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
        public decimal CurrentCredit { get; set; }

        [DisplayName("بدهکار بستن")]
        [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
        public decimal ClosingDebit { get; set; }

        [DisplayName("بستانکار بستن")]
        [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
        public decimal ClosingCredit { get; set; }

        [DisplayName("بدهکار اختتامیه")]
        [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
        public decimal FinalDebit { get; set; }

        [DisplayName("بستانکار اختتامیه")]
        [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
        public decimal FinalCredit { get; set; }

        // ================= مجموع‌ها (Computed Properties) =================

        [DisplayName("جمع کل بدهکار")]
        [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
        public decimal TotalDebit => OpeningDebit + CurrentDebit + ClosingDebit + FinalDebit;

        /// <summary>
        /// Adds all four credit columns together, so closing and final amounts add to opening and
        /// current rather than replacing them; for example, 100 + 50 + 0 + 150 gives 300.
        /// </summary>
        [DisplayName("جمع کل بستانکار")]
        [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
        public decimal TotalCredit => OpeningCredit + CurrentCredit + ClosingCredit + FinalCredit;

        /// <summary>
        /// With this format, a negative value shows in parentheses without a minus sign, so -1234.5
        /// displays as (1,234.5).
        /// </summary>
        [DisplayName("مانده")]
        [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
        public decimal Balance { get; set; }

        [DisplayName("نوع مانده")]
        public string BalanceType
        {
            get
            {
                // A positive Balance is labelled debit and a negative one credit, so Balance must
                // be stored as debit minus credit for the label to be right; exactly zero gets the
                // zero label.
                if (Balance > 0) return "بدهکار";
                if (Balance < 0) return "بستانکار";
                return "صفر";
            }
        }

        /// <summary>
        /// Drops the sign, so -250 shows as 250, and BalanceType is left to give the direction.
        /// </summary>
        [DisplayName("مانده (مطلق)")]
        [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
        public decimal BalanceAbsolute => Math.Abs(Balance);

        /// <summary>
        /// Level 1 maps to an indent of 0; a Level of 0 would give -1.
        /// </summary>
        public int IndentLevel => Level - 1;
    }
}
