using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Belvivex.App.Utilities;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;

namespace Belvivex.App.Modules.ProductPickers.Forms;

/// <summary>
/// Product picker of the sale order: the sales product picker (FrmSpProductSelector) on the given warehouse
/// (warehouse 1 by default, as the order's stock queries fall back to); the picked value is its first selection.
/// </summary>
public class FrmProductSelection : FrmSpProductSelector, IPickerForm<SpProductSelectionResult>
{
    public FrmProductSelection(long warehouseId = 1)
        : base(Program.ServiceProvider.GetRequiredService<IDbContextFactory<DBContext>>(), warehouseId, AppEnums.InvoiceType.Sale)
    {
    }

    public bool HasSelection => SelectionResults.Count > 0;
    public SpProductSelectionResult SelectedEntity => SelectionResults.FirstOrDefault()!;
}
