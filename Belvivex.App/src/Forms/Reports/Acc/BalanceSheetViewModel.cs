/*
 * Describes one row of the balance sheet grid. The DisplayName attributes supply the Persian
 * headers for the columns that carry them. RowType and IndentLevel tell account rows apart from
 * summary, separator and final rows and set how far each row is indented.
 */
using System.ComponentModel;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Forms.Reports.Acc
{
    /// <summary>
    /// One row of the balance sheet (FrmBalanceSheet): an account with its sums by bucket and the
    /// computed balance, or a section summary / separator / final row.
    /// </summary>
    public class BalanceSheetViewModel
    {
        [DisplayName("شناسه حساب")]
        public long AccountId { get; set; }

        [DisplayName("کد حساب")]
        public string Code { get; set; } = string.Empty;

        [DisplayName("نام حساب")]
        public string Name { get; set; } = string.Empty;

        [DisplayName("سطح")]
        public int Level { get; set; }

        /// <summary>
        /// FullPath has no initializer, so unlike Code and Name it can be null.
        /// </summary>
        public string FullPath { get; set; }

        public bool HasChildren { get; set; }

        [DisplayName("نوع")]
        public BalanceSheetType? SheetType { get; set; }

        /// <summary>
        /// The sums come in debit/credit pairs for four buckets: opening, current, closing and
        /// final.
        /// </summary>
        public decimal OpeningDebit { get; set; }
        public decimal OpeningCredit { get; set; }
        public decimal CurrentDebit { get; set; }
        public decimal CurrentCredit { get; set; }
        public decimal ClosingDebit { get; set; }
        public decimal ClosingCredit { get; set; }
        public decimal FinalDebit { get; set; }
        public decimal FinalCredit { get; set; }

        [DisplayName("مانده")]
        public decimal Balance { get; set; }

        [DisplayName("ماهیت")]
        public string BalanceType { get; set; } = string.Empty;

        /// <summary>
        /// A row counts as a normal account row unless its RowType is set otherwise.
        /// </summary>
        public RowType RowType { get; set; } = RowType.Normal;

        public int IndentLevel { get; set; }
    }
}
