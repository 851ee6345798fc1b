using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Modules.ProductPickers.Forms;
using Belvivex.App.Services.ops;
using Belvivex.App.Services.sp;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;

namespace Belvivex.App.Forms.sp
{
    /// <summary>
    /// A new sale invoice started from a saved sale order (the order form's "to invoice" button): once the
    /// new invoice is set up, its customer, warehouse, notes and lines are taken from the order, and the
    /// invoice points back at it (OrderId).
    /// </summary>
    public partial class FrmSaleInvoice
    {
        private readonly long _sourceOrderId;

        /// <summary>Saves the order form's order again (kept for the caller; the order is saved before this form opens).</summary>
        public Func<Task>? SaveSourceOrder { get; }

        public FrmSaleInvoice(long orderId, Func<Task> saveOrder)
            : this(null,
                   Program.ServiceProvider.GetRequiredService<IDbContextFactory<DBContext>>(),
                   Program.ServiceProvider.GetRequiredService<IInvoiceService>(),
                   Program.ServiceProvider.GetRequiredService<IReportService>(),
                   Program.ServiceProvider.GetRequiredService<ICustomFieldsService>(),
                   isNew: true)
        {
            _sourceOrderId = orderId;
            SaveSourceOrder = saveOrder;
            // InitializeFormAsync clears this when the new invoice is set up; the order is filled in after.
            _isInitializing = true;
            this.RunWithHiddenLoading(FillFromOrderAsync, "بارگذاری سفارش...");
        }

        private async Task FillFromOrderAsync()
        {
            for (int i = 0; _isInitializing && i < 600; i++)
                await Task.Delay(50);

            if (_sourceOrderId <= 0 || IsDisposed)
                return;

            await using var db = await _dbContextFactory.CreateDbContextAsync();
            var order = await db.Orders
                .AsNoTracking()
                .Include(o => o.PersonFloatAccount)
                .Include(o => o.OrderDetails).ThenInclude(d => d.Product)
                .Include(o => o.OrderDetails).ThenInclude(d => d.Unit)
                .FirstOrDefaultAsync(o => o.Id == _sourceOrderId);

            if (order == null)
            {
                DialogHelper.ShowWarning("سفارش مورد نظر یافت نشد");
                return;
            }

            _invoice.OrderId = order.Id;
            _customerId = order.PersonFloatAccountId;
            _warehouseId = order.WarehouseId > 0 ? order.WarehouseId : 1;
            if (order.PersonFloatAccount != null)
            {
                lblPersonFloat.Text = order.PersonFloatAccount.Name;
                textBoxCustomer.Text = $"{order.PersonFloatAccount.Code} - {order.PersonFloatAccount.Name}";
            }
            txtDescription.Text = order.Description;

            foreach (var line in order.OrderDetails.Where(d => !d.IsDelete).OrderBy(d => d.SortIndex))
            {
                var detail = CreateInvoiceDetail(new SpProductSelectionResult
                {
                    ProductId = line.ProductId,
                    ProductTitle = line.Product?.Name ?? string.Empty,
                    UnitId = line.UnitId,
                    MainUnitId = line.MainUnitId,
                    Quantity = line.Quantity,
                    ConversionRate = line.Quantity != 0 ? line.CalculatedQuantity / line.Quantity : 1,
                    UnitPrice = line.UnitPrice,
                });
                detail.DiscountPercent = line.DiscountPercent;
                detail.DiscountAmount = line.DiscountAmount;
                detail.TaxPercent = line.TaxPercent;
                detail.TaxAmount = line.TaxAmount;
                detail.Description = line.Description;
                AddDetail(detail, line.Product?.Name ?? string.Empty, line.Product?.Code, line.Unit?.Name ?? string.Empty);
            }
        }
    }
}
