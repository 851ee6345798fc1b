namespace Belvivex.App.Modules.TaxModule.ViewModels
{
    /// <summary>
    /// Flat row for the invoice list. It raises no change notification, so values should be set
    /// before the row is bound.
    /// </summary>
    public class TaxInvoiceListViewModel
    {
        public int RowNumber { get; set; }
        public long Id { get; set; }

        // فاکتور مبدا
        public long SourceInvoiceId { get; set; }
        public long? InvoiceNumber { get; set; }
        public string? InvoiceFdate { get; set; }

        // فروشنده / خریدار
        public string? CustomerName { get; set; }
        public string? taxid { get; set; }
        public string? irtaxid { get; set; }
        public string? UId { get; set; }
        public string? ReferenceNumber { get; set; }

        // وضعیت‌ها
        public int SendStatusId { get; set; }
        /// <summary>
        /// Captions are stored beside their codes. Changing a code does not update its caption.
        /// </summary>
        public string? SendStatusCaption { get; set; }

        public string? ApprovalStatus { get; set; }
        public string? ApprovalStatusCaption { get; set; }

        public bool isRevoked { get; set; }

        // نوع و الگو و موضوع
        public int? inty { get; set; }
        public string? InvoiceTypeCaption { get; set; }

        public int? inp { get; set; }
        public string? InvoicePatternCaption { get; set; }

        public int? ins { get; set; }
        public string? InvoiceSubjectCaption { get; set; }

        // تسویه و خریدار
        public int? setm { get; set; }
        public string? SettlementTypeCaption { get; set; }

        public int? tob { get; set; }
        public string? BuyerTypeCaption { get; set; }

        public string? bid { get; set; }
        public string? tinb { get; set; }
        public string? bpc { get; set; }
        public string? bpn { get; set; }

        // مجموع مبالغ
        public double tprdis { get; set; }
        public double tdis { get; set; }
        public double tadis { get; set; }
        public double tvam { get; set; }
        public double tbill { get; set; }
        public string? InvoiceNote { get; set; }
        public string? nti1 { get; set; }
        public string? nti2 { get; set; }

        /// <summary>The tax id under the name the list's status refresh reads.</summary>
        public string? TaxId => taxid;
        /// <summary>Only an invoice that already has a tax id can be asked about at the tax system.</summary>
        public bool CanSend => !string.IsNullOrWhiteSpace(taxid);
    }
}
