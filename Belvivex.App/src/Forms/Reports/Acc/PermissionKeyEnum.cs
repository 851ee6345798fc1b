namespace Belvivex.App.Forms.Reports.Acc;

/// <summary>
/// Permission keys of FrmFloatAccountsBalance; each entry returns its own name.
/// </summary>
internal static class PermissionKeyEnum
{
    public static string InquiryExport => nameof(InquiryExport);
    public static string InquiryPrint => nameof(InquiryPrint);
}
