using System.ComponentModel;

namespace Belvivex.App.Forms.Reports.Acc
{
    /// <summary>
    /// One line of the general journal (FrmGeneralJournal): a document line, or a line summed by
    /// account level or by date period. The grid binds its columns by these property names.
    /// </summary>
    public class GeneralJournalViewModel
    {
        [DisplayName("ردیف")]
        public int RowNumber { get; set; }

        public long DocId { get; set; }

        /// <summary>Persian date of the document, or the period label for period rows.</summary>
        [DisplayName("تاریخ")]
        public string DocDate { get; set; } = string.Empty;

        [DisplayName("شماره سند")]
        public string DocNo { get; set; } = string.Empty;

        [DisplayName("شرح سند")]
        public string DocDescription { get; set; } = string.Empty;

        public long AccountId { get; set; }

        [DisplayName("کد حساب")]
        public string AccountCode { get; set; } = string.Empty;

        [DisplayName("نام حساب")]
        public string AccountName { get; set; } = string.Empty;

        public int AccountLevel { get; set; }

        [DisplayName("شرح")]
        public string DetailDescription { get; set; } = string.Empty;

        [DisplayName("بدهکار")]
        public decimal Debit { get; set; }

        [DisplayName("بستانکار")]
        public decimal Credit { get; set; }

        public bool IsAutoIssued { get; set; }

        public long SortIndex { get; set; }

        /// <summary>Name of the level or period the line was summed by (empty for plain lines).</summary>
        public string AggregationLevel { get; set; } = string.Empty;

        /// <summary>Sort key of summed lines (date ticks plus document id, or the period's value).</summary>
        public long DocSortOrder { get; set; }
    }
}
