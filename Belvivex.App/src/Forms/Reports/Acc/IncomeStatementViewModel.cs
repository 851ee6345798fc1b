using System.ComponentModel;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Forms.Reports.Acc
{
    /// <summary>
    /// One row of the income statement (FrmIncomeStatement): an account with its period sums by
    /// bucket (opening, current, closing, final), or a summary / separator / final row.
    /// </summary>
    public class IncomeStatementViewModel
    {
        [DisplayName("شناسه حساب")]
        public long AccountId { get; set; }

        [DisplayName("کد حساب")]
        public string Code { get; set; } = string.Empty;

        [DisplayName("نام حساب")]
        public string Name { get; set; } = string.Empty;

        [DisplayName("سطح")]
        public int Level { get; set; }

        public string FullPath { get; set; }

        public bool HasChildren { get; set; }

        [DisplayName("نوع")]
        public IncomeStatementType? StatementType { get; set; }

        public decimal OpeningDebit { get; set; }
        public decimal OpeningCredit { get; set; }
        public decimal CurrentDebit { get; set; }
        public decimal CurrentCredit { get; set; }
        public decimal ClosingDebit { get; set; }
        public decimal ClosingCredit { get; set; }
        public decimal FinalDebit { get; set; }
        public decimal FinalCredit { get; set; }

        [DisplayName("مبلغ")]
        public decimal Balance { get; set; }

        [DisplayName("ماهیت")]
        public string BalanceType { get; set; } = string.Empty;

        public RowType RowType { get; set; } = RowType.Normal;

        public int IndentLevel { get; set; }

        /// <summary>
        /// Sets Balance and BalanceType from the period sums. Current sums always count; the opening,
        /// closing and final buckets count only while their flag is on (the form's three check
        /// boxes). Revenue rows are credit minus debit, cost and expense rows debit minus credit.
        /// </summary>
        public void CalculateBalance(bool includeOpening, bool includeClosing, bool includeFinal)
        {
            decimal debit = CurrentDebit;
            decimal credit = CurrentCredit;
            if (includeOpening) { debit += OpeningDebit; credit += OpeningCredit; }
            if (includeClosing) { debit += ClosingDebit; credit += ClosingCredit; }
            if (includeFinal) { debit += FinalDebit; credit += FinalCredit; }

            Balance = StatementType == IncomeStatementType.Revenue ? credit - debit : debit - credit;
            BalanceType = debit > credit ? "بدهکار" : debit < credit ? "بستانکار" : string.Empty;
        }
    }
}
