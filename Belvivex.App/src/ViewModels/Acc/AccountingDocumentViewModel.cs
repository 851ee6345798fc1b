/*
 * Holds one document's list row. Captioned properties give the grid's column text, and the ids and
 * custom fields carry no caption.
 */
using System.ComponentModel;

namespace Belvivex.App.ViewModels.Acc
{
    /// <summary>
    /// One accounting document in the document list (FrmAccDocList).
    /// </summary>
    public class AccountingDocumentViewModel
    {
        [DisplayName("ردیف")]
        public int RowNumber { get; set; }

        public long DocumentId { get; set; }

        [DisplayName("شماره سند")]
        public string DocumentNo { get; set; } = string.Empty;

        /// <summary>Persian date of the document.</summary>
        [DisplayName("تاریخ")]
        public string DocumentDate { get; set; } = string.Empty;

        [DisplayName("نوع سند")]
        public string DocumentType { get; set; } = string.Empty;

        public long AccDocTypeId { get; set; }

        /// <summary>
        /// SourceId is nullable, so a document may have no source record.
        /// </summary>
        public long? SourceId { get; set; }

        /// <summary>
        /// The totals are decimal, so debit and credit compare exactly, with no floating-point
        /// rounding.
        /// </summary>
        [DisplayName("جمع بدهکار")]
        public decimal TotalDebit { get; set; }

        [DisplayName("جمع بستانکار")]
        public decimal TotalCredit { get; set; }

        [DisplayName("شرح")]
        public string Description { get; set; } = string.Empty;

        [DisplayName("صدور خودکار")]
        public bool IsAutoIssued { get; set; }

        /// <summary>
        /// The custom fields have no default, so they start as null, while the captioned strings
        /// start empty.
        /// </summary>
        public string CustomField1 { get; set; }
        public string CustomField2 { get; set; }
        public string CustomField3 { get; set; }
    }
}
