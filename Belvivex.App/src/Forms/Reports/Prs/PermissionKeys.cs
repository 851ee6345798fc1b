namespace Belvivex.App.Forms.Reports.Prs
{
    /// <summary>Permission keys checked by the person reports; each key is its own name.</summary>
    internal static class PermissionKeys
    {
        public const string EXCEL_EXPORT = nameof(EXCEL_EXPORT);
        public const string PDF_EXPORT = nameof(PDF_EXPORT);
        public const string GENERAL_ACCESS = nameof(GENERAL_ACCESS);
        public const string CHARTING = nameof(CHARTING);
    }
}
