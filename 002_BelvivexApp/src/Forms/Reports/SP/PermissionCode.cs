namespace Belvivex.App.Forms.Reports.SP;

/// <summary>
/// Text table of FrmSalePurchasePeriodicReport.cs; each entry returns its own name.
/// </summary>
internal static class PermissionCode
{
    public static string Report_View => nameof(Report_View);
    public static string Article_Search_Chart => nameof(Article_Search_Chart);
    public static string AddEdit_Chart => nameof(AddEdit_Chart);
    public static string Report_Export_Pdf => nameof(Report_Export_Pdf);
    public static string Accounting_General_EditBalance => nameof(Accounting_General_EditBalance);
    public static string Report_Barcode_Present => nameof(Report_Barcode_Present);
    public static string Sale_Return_SuspendBatch => nameof(Sale_Return_SuspendBatch);
}
