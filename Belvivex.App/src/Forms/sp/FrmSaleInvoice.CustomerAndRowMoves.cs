using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.sp;

public partial class FrmSaleInvoice : BaseForm
{
    #region Customer Methods

    /// <summary>
    /// بارگذاری اطلاعات مشتری فاکتور
    /// </summary>
    private async Task LoadCustomerAsync()
    {
        if (_invoice.PersonFloatAccountId <= 0) return;

        using var db = _dbContextFactory.CreateDbContext();
        var floatAccount = await db.FloatAccounts
                                   .Include(fa => fa.Person)
                                   .ThenInclude(p => p.Province)
                                   .Include(fa => fa.Person)
                                   .ThenInclude(p => p.County)
                                   .FirstOrDefaultAsync(fa => fa.Id == _invoice.PersonFloatAccountId).ConfigureAwait(false);

        if (floatAccount != null)
        {
            _customerFloatAccountId = floatAccount.Id;
            if (InvokeRequired)
                this.InvokeSafe(() =>
                {
                    CustomerNameTextBox.Text = floatAccount.Code ?? string.Empty;
                    CompanyNameTextBox.Text = floatAccount.Name ?? string.Empty;
                    CellPhoneTextBox.Text = "مویایل: " + Utilities.Helpers.MobileNumberFormatter.Format(floatAccount.Person.MobileNumber ?? string.Empty) + "﻿" + "﻿";
                    CountyTextBox.Text = floatAccount.Person.County?.Name ?? string.Empty;
                });
            else
            {
                CustomerNameTextBox.Text = floatAccount.Code ?? string.Empty;
                CompanyNameTextBox.Text = floatAccount.Name ?? string.Empty;
                CellPhoneTextBox.Text = "مویایل: " + Utilities.Helpers.MobileNumberFormatter.Format(floatAccount.Person.MobileNumber ?? string.Empty) + "﻿" + "﻿";
                CountyTextBox.Text = floatAccount.Person.County?.Name ?? string.Empty;
            }
        }
    }

    /// <summary>
    /// بارگذاری اطلاعات انبار بر اساس شناسه
    /// </summary>
    private async Task LoadWarehouseAsync()
    {
        if (_warehouseId <= 0) return;

        Core.Data.Models.Warehouses? warehouse;
        await using (var db = _dbContextFactory.CreateDbContext())
        {
            warehouse = await db.Warehouses.FirstOrDefaultAsync(w => w.Id == _warehouseId).ConfigureAwait(false);

            if (warehouse != null)
            {
                if (InvokeRequired)
                    this.InvokeSafe(() =>
                    {
                        WarehouseIdTextBox.Text = $"{warehouse.Id}:{warehouse.Name}";
                    });
                else
                    WarehouseIdTextBox.Text = $"{warehouse.Id}:{warehouse.Name}";
            }
        }
    }

    #endregion

    #region Drag & Drop بهبودیافته

    /// <summary>جابجایی ردیف از یک موقعیت به موقعیت دیگر</summary>
    private async Task MoveRowAsync(int fromIndex, int toIndex)
    {
        if (fromIndex < 0 || toIndex < 0 || fromIndex >= _invoiceDetails.Count || toIndex >= _invoiceDetails.Count || fromIndex == toIndex)
            return;

        _suppressCellEvents = true;
        _isMovingRow = true;

        try
        {
            try
            {
                DataGridView.SuspendLayout();

                // جابجایی موقت بدون همگام سازی رویدادها
                _invoiceDetailsBindingSource.RaiseListChangedEvents = false;
                try
                {
                    var movingItem = _invoiceDetails[fromIndex];
                    _invoiceDetails.RemoveAt(fromIndex);
                    _invoiceDetails.Insert(toIndex, movingItem);
                    RenumberRows(); // شمارهگذاری عمومی
                }
                finally
                {
                    _invoiceDetailsBindingSource.RaiseListChangedEvents = true;
                    _invoiceDetailsBindingSource.ResetBindings(false);
                    DataGridView.ResumeLayout();
                }

                // انتخاب ردیف مقصد
                if (toIndex < DataGridView.Rows.Count && DataGridView.Columns.Count > 0)
                {
                    DataGridView.CurrentCell = DataGridView.Rows[toIndex].Cells[0];
                }

                await SyncDetailsAsync();
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, $"{nameof(MoveRowAsync)} Failed.");
            }
        }
        finally
        {
            _isMovingRow = false;
            _suppressCellEvents = false;
        }

        BaseCalculations();
    }

    /// <summary>انتقال به پایین</summary>
    private async Task MoveRowDownAsync()
    {
        if (_isLoading || _isMovingRow || _suppressCellEvents) return;
        if (DataGridView.CurrentRow == null) return;
        var index = DataGridView.CurrentRow.Index;
        if (index >= 0 && index < _invoiceDetails.Count - 1)
            await MoveRowAsync(index, index + 1);
    }

    /// <summary>انتقال به بالا</summary>
    private async Task MoveRowUpAsync()
    {
        if (_isLoading || _isMovingRow || _suppressCellEvents) return;
        if (DataGridView.CurrentRow == null) return;
        var index = DataGridView.CurrentRow.Index;
        if (index > 0)
            await MoveRowAsync(index, index - 1);
    }

    #endregion
}
