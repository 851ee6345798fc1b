namespace Belvivex.Core.Constants;

/// <summary>
/// Permission keys (IPermissionService.Check(key)) of the sale invoice list; each key is its own name.
/// </summary>
public static partial class Permissions
{
    public const string SpInitialize = nameof(SpInitialize);
    public const string SpDelete = nameof(SpDelete);
    public const string SpView = nameof(SpView);
    public const string SpEdit = nameof(SpEdit);
    public const string SpInvoiceSettlement = nameof(SpInvoiceSettlement);
    public const string SpPaymentMaturityCalculate = nameof(SpPaymentMaturityCalculate);
    public const string SpToExcel = nameof(SpToExcel);
    public const string SpToChart = nameof(SpToChart);
    public const string PrsProfileView = nameof(PrsProfileView);
    public const string PrsWorkSheet = nameof(PrsWorkSheet);
}
