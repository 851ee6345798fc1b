namespace Belvivex.App.Forms.Reports.Prs
{
    /// <summary>Permission keys checked by the creditor list (FrmCreditorCustomersList); each key is its own name.</summary>
    internal static class Permissions
    {
        public const string PrsCreditorsList_Excel = nameof(PrsCreditorsList_Excel);
        public const string PrsCreditorsList_Pdf = nameof(PrsCreditorsList_Pdf);
        public const string PrsCreditorsList_ProfileView = nameof(PrsCreditorsList_ProfileView);
        public const string PrsCreditorsList_Chart = nameof(PrsCreditorsList_Chart);
    }
}
