/*
 * Loads the sale-order form's data, either preparing a new order or rebuilding an existing one's
 * lines from the controller, and then fills the header fields. InitializeOrderAsync picks the
 * path; the loaders read through the controller or fresh database contexts created from
 * _dbFactory. Because awaits here may resume off the UI thread, every control write goes through
 * InvokeSafe, InvokeAsync or an InvokeRequired check.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;
using System.Data;
using System.Windows;
using Button = System.Windows.Forms.Button;
using Control = System.Windows.Forms.Control;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxDefaultButton = System.Windows.Forms.MessageBoxDefaultButton;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using Screen = System.Windows.Forms.Screen;
using TextBox = System.Windows.Forms.TextBox;
using Timer = System.Windows.Forms.Timer;
using UserControl = System.Windows.Forms.UserControl;
using TaxCollectData.Library.Application.IdentityServices.Commands.SendOrderReport;

namespace Belvivex.App.Forms.sp;


public partial class FrmSaleOrder : BaseForm
{
    // ══════════════════════════════════════════════════════════════════════════
    // LOAD LOGIC — new order vs existing order
    // ══════════════════════════════════════════════════════════════════════════
        private async Task LoadOrderAsync()
        {
            // Fails fast when no positive order id was supplied, so only the new-order path can
            // run without one.
            if (_orderId is null or <= 0) throw new InvalidOperationException("شماره سفارش معتبر نیست.");

            var order = await _controller.LoadOrderAsync(_orderId.Value);
            InvokeSafe(() => lblOrderNumberText(order.Id.ToString()));
            _currentWarehouseId = order.WarehouseId;
            InvokeSafe(() => lblWarehouseText(order.Warehouse?.Name ?? string.Empty));
            // Raised only while lines are added, and cleared in finally, so it resets even if a
            // conversion or unit query throws.
            _isLoadingExistingOrder = true;

            try
            {
                InvokeSafe(() => listView1.BeginUpdate());

                long rowNum = 1;
                // Details are ordered by Id before numbering: details with Ids 7, 3 and 12 get row
                // numbers 2, 1 and 3.
                foreach (var od in order.OrderDetails.OrderBy(d => d.Id))
                {
                    var line = await _controller.ConvertToViewModelAsync(od, rowNum);
                    // Query units for this product
                    line.AvailableUnits = await _controller.GetProductUnitsAsync(od.ProductId, AppSettingsHolder.CurrentSettings.DefaultPriceTypeId);
                    _lstOrderLines.Add(line);
                    rowNum++;
                }
            }
            finally
            {
                _isLoadingExistingOrder = false;
                InvokeSafe(() => listView1.EndUpdate());
            }

            // The footer is refreshed only after all lines are in the list and the list view
            // update has ended.
            await UpdateOrderFooterAsync();
        }

    private async Task InitializeOrderAsync()
    {
        try
        {
            // Both branches are followed by LoadHeaderDetailsAsync; a new order first has its
            // header filled for the current warehouse.
            if (_isNewOrder)
            {
                await _controller.FillOrderHeaderForNewOrderAsync(_order, _currentWarehouseId);
                await LoadNewOrderSetupAsync();
            }
            else
            {
                await LoadOrderAsync();
            }

            await LoadHeaderDetailsAsync();
        }
        catch (Exception ex)
        {
            // The error is shown only when the window handle exists, and the exception is rethrown
            // either way so the caller still sees the failure.
            if (IsHandleCreated)
            {
                await InvokeAsync(() =>
                {
                    MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                });
            }

            throw;
        }
    }

    private async Task LoadPersonDetailsAsync()
    {
        // No lookup is done for a zero or negative account id, leaving the person fields as they
        // were.
        if (_order.PersonFloatAccountId <= 0) return;

        using var db = _dbFactory.CreateDbContext();

        var person = await db.FloatAccounts
            .Include(f => f.Person)
                .ThenInclude(p => p.Province)
            .Include(f => f.Person)
                .ThenInclude(p => p.County)
            .FirstOrDefaultAsync(f => f.Id == _order.PersonFloatAccountId)
            .ConfigureAwait(false);

        if (person != null)
        {
            _selectedPersonAccountId = person.Id;

            if (InvokeRequired)
            {
                InvokeSafe(() =>
                {
                    txtPersonCode.Text = person.Code ?? string.Empty;
                    txtPersonName.Text = person.Name ?? string.Empty;
                    // The formatted mobile number is wrapped with MobilePattern04 on both sides.
                    txtPersonMobile.Text = ConstString.MobilePattern04 + MobileNumberFormatter.Format(person.Person.MobileNumber ?? string.Empty) +
                                           ConstString.MobilePattern04;
                    txtPersonCounty.Text = person.Person.County?.Name ?? string.Empty;
                });
            }
            else
            {
                txtPersonCode.Text = person.Code ?? string.Empty;
                txtPersonName.Text = person.Name ?? string.Empty;
                txtPersonMobile.Text = ConstString.MobilePattern04.ToString() + MobileNumberFormatter.Format(person.Person.MobileNumber ?? string.Empty) +
                                       ConstString.MobilePattern04;
                txtPersonCounty.Text = person.Person.County?.Name ?? string.Empty;
            }
        }
    }

    private async Task LoadWarehouseNameAsync()
    {
        // Without a positive warehouse id the textbox keeps its current text.
        if (_currentWarehouseId <= 0) return;

        await using var dbContext = _dbFactory.CreateDbContext();
        var warehouse = await dbContext.Warehouses.FirstOrDefaultAsync(x => x.Id == _currentWarehouseId).ConfigureAwait(false);

        if (warehouse != null)
        {
            if (InvokeRequired)
            {
                InvokeSafe(() =>
                {
                    // Shows id and name together, e.g. id 5 named Main becomes "5 - Main".
                    txtWarehouseId.Text = $@"{warehouse.Id} - {warehouse.Name}";
                    _currentWarehouseId = warehouse.Id;
                });
            }
            else
            {
                txtWarehouseId.Text = $@"{warehouse.Id} - {warehouse.Name}";
                _currentWarehouseId = warehouse.Id;
            }
        }
    }
}
