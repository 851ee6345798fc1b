namespace Belvivex.App.Services.acc
{
    /// <summary>
    /// One side (float account line) of an accounting/cost helper voucher, built from an AccDocConfigs
    /// row; the helper forms fill the chosen accounts and AccountingHelperService.SaveDocumentAsync
    /// turns them into the source fields of the generated accounting document.
    /// </summary>
    public class AccountingHelperViewModel
    {
        /// <summary>True for the debit side of the config (SideType "debit").</summary>
        public bool IsDebit { get; set; }
        /// <summary>The config's FloatAccountSourceField (the source parameter the account is stored under).</summary>
        public string SourceField { get; set; } = string.Empty;
        /// <summary>The binding key of the button that selects this line's account.</summary>
        public string BindingObject { get; set; } = string.Empty;
        public string ConfigName { get; set; } = string.Empty;
        public bool IsRequired { get; set; }
        public bool IsExpenseAccount { get; set; }
        public bool IsVatAccount { get; set; }

        public long FloatAccountId { get; set; }
        public string FloatAccountName { get; set; } = string.Empty;
        public string FloatAccountCode { get; set; } = string.Empty;

        public long ExpenseAccountId { get; set; }
        public string? ExpenseAccountName { get; set; }
        public string? ExpenseAccountCode { get; set; }
    }
}
