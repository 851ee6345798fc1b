namespace Belvivex.App.Forms.Reports.SP;

/// <summary>
/// Numbered permissions FrmSalePurchasePeriodicReport checks (its export buttons use the numbers
/// next to Report_View).
/// </summary>
internal enum PermissionCode
{
    Report_Export_Pdf = 1,
    Report_View = 2,
    Report_Export_Excel = 3,
    Article_Search_Chart = 4,
    AddEdit_Chart = 5,
    Accounting_General_EditBalance = 6,
    Report_Barcode_Present = 7,
    Sale_Return_SuspendBatch = 8,
}

/// <summary>
/// Numbered permission checks: a PermissionCode number is checked under its key name.
/// </summary>
internal static class PermissionCodeChecks
{
    public static bool Check(this Belvivex.App.Services.sec.IPermissionService service, int code)
        => service.Check(((PermissionCode)code).ToString());

    public static bool Deny(this Belvivex.App.Services.sec.IPermissionService service, int code)
        => service.Deny(((PermissionCode)code).ToString());
}
