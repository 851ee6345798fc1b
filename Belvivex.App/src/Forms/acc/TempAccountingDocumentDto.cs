namespace Belvivex.App.Forms.acc
{
    /// <summary>
    /// Row of the document list query (FrmAccDocList) before it is mapped to the grid's view model.
    /// </summary>
    internal class TempAccountingDocumentDto
    {
        public long DocumentId { get; set; }
        public string DocumentNo { get; set; }
        public string DocumentType { get; set; }
        public long AccDocTypeId { get; set; }
        public long? SourceId { get; set; }
        public DateTime DocumentDate { get; set; }
        public string Description { get; set; }
        public decimal TotalDebit { get; set; }
        public decimal TotalCredit { get; set; }
        public bool IsAutoIssued { get; set; }
        public string CustomField1 { get; set; }
        public string CustomField2 { get; set; }
        public string CustomField3 { get; set; }
    }
}
