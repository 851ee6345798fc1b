/*
 * Handles the sale-return invoice form's button clicks, grid events and the copying of header,
 * audit and detail data between the invoice entity aHU and the form. Some click handlers call a
 * method directly. Others pass a Task-returning method to EventHandlerExtensions.RunSafe together
 * with a value from ela.jfo. The grid handlers check the flags ahA, aha and aHY and return early
 * while any of them is set. ahA is raised around programmatic changes to the row lists so the grid
 * events those changes fire do not start another run. Cell edits, row deletions and product
 * additions each end by running g().
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.ProductPickers.Forms;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using FastReport;

namespace Belvivex.App.Forms.sp;

public partial class FrmSaleReturnInvoice : BaseForm
{
    private Task ExecuteCommand1Async()
    {
        return A();
    }

    private void OnCommand1Click(object? sender, System.EventArgs e)
    {
        I();
    }

    /// <summary>
    /// Unlike Command1, this click goes through RunSafe, with ExecuteCommand2Async supplying the
    /// task and ela.jfo.ZN() as the second argument.
    /// </summary>
    private void OnCommand2Click(object? sender, System.EventArgs e)
    {
        Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(new System.Func<System.Threading.Tasks.Task>(ExecuteCommand2Async), ela.jfo.ZN());
    }

    private Task ExecuteCommand2Async()
    {
        return i();
    }

    private void OnCommand3Click(object? sender, System.EventArgs e)
    {
        J();
    }

    private void OnCommand4Click(object? sender, System.EventArgs e)
    {
        Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(new System.Func<System.Threading.Tasks.Task>(ExecuteCommand3Async), ela.jfo.alc());
    }

    private Task ExecuteCommand3Async()
    {
        return j();
    }

    private void OnCommand5Click(object? sender, System.EventArgs e)
    {
        Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(new System.Func<System.Threading.Tasks.Task>(ExecuteCommand4Async), ela.jfo.yE());
    }

    private Task ExecuteCommand4Async()
    {
        return K();
    }

    private void OnCommand6Click(object? sender, System.EventArgs e)
    {
        Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(new System.Func<System.Threading.Tasks.Task>(ExecuteCommand5Async), ela.jfo.ye());
    }

    private Task ExecuteCommand5Async()
    {
        return k();
    }

    private void OnCommand7Click(object? sender, System.EventArgs e)
    {
        L();
    }

    private void OnCommand8Click(object? sender, System.EventArgs e)
    {
        Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(new System.Func<System.Threading.Tasks.Task>(ExecuteCommand6Async), ela.jfo.aLR());
    }

    private Task ExecuteCommand6Async()
    {
        return l();
    }

    private void OnCommand9Click(object? sender, System.EventArgs e)
    {
        M();
    }

    private void OnCommand10Click(object? sender, System.EventArgs e)
    {
        m();
    }

    private void OnCloseClick(object? sender, System.EventArgs e)
    {
        base.Close();
    }

    /// <summary>
    /// Ignores edits made while any guard flag is set, so changes the code makes itself do not
    /// trigger g() again.
    /// </summary>
    private void OnGridCellValueChanged(object? sender, DataGridViewCellEventArgs e)
    {
        if (ahA)
        {
            return;
        }
        if (aha)
        {
            return;
        }
        if (aHY)
        {
            return;
        }
        // Header cells report an index of -1, and an index past the grid's current row or column
        // count is also dropped before any work is queued.
        if (e.RowIndex < 0 || e.ColumnIndex < 0)
        {
            return;
        }
        if (e.RowIndex >= ahU.Rows.Count)
        {
            return;
        }
        if (e.ColumnIndex >= ahU.Columns.Count)
        {
            return;
        }
        Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(new System.Func<System.Threading.Tasks.Task>(RecalculateAfterCellEditAsync), ela.jfo.Dd());
    }

    private Task RecalculateAfterCellEditAsync()
    {
        return g();
    }

    /// <summary>
    /// The grid is never allowed to delete a row itself. Every path sets e.Cancel except a null or
    /// new row. A bound InvoiceDetailViewModel is instead removed from aHV in code, and then g() is
    /// queued.
    /// </summary>
    private void OnGridUserDeletingRow(object? sender, DataGridViewRowCancelEventArgs e)
    {
        if (ahA || aha)
        {
            e.Cancel = true;
            return;
        }
        if (e.Row == null || e.Row.IsNewRow)
        {
            return;
        }
        InvoiceDetailViewModel? item = e.Row.DataBoundItem as InvoiceDetailViewModel;
        if (item != null)
        {
            // ahA stays set during Remove so the grid events it raises return early. The finally
            // block clears it even if Remove throws.
            ahA = true;
            try
            {
                aHV.Remove(item);
            }
            finally
            {
                ahA = false;
            }
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(new System.Func<System.Threading.Tasks.Task>(RecalculateAfterRowDeleteAsync), ela.jfo.aiL());
            e.Cancel = true;
            return;
        }
        // A row whose bound item is not an InvoiceDetailViewModel is kept.
        e.Cancel = true;
    }

    private Task RecalculateAfterRowDeleteAsync()
    {
        return g();
    }

    private void OnGridDataChanged(object? sender, System.EventArgs e)
    {
        r();
    }

    /// <summary>
    /// Skipped while aha is set, whereas OnGridDataChanged calls r() with no guard.
    /// </summary>
    private void OnGridDataBindingComplete(object? sender, DataGridViewBindingCompleteEventArgs e)
    {
        if (aha)
        {
            return;
        }
        r();
    }

    /// <summary>
    /// Alt+Up and Alt+Down swap the current row with its neighbour. For example, Alt+Up on row 3
    /// calls A(3, 2). With 5 rows, Alt+Down on row 4 does nothing, because 4 is not less than 5 -
    /// 1.
    /// </summary>
    private void OnGridKeyDown(object? sender, KeyEventArgs e)
    {
        if (!e.Alt)
        {
            return;
        }
        if (aHY || ahA || aha)
        {
            return;
        }
        if (ahU.CurrentRow == null)
        {
            return;
        }
        // rowIndex is captured now, so the lambda uses the row that was current when the key was
        // pressed, even if the selection changes before RunSafe runs it.
        int rowIndex = ahU.CurrentRow.Index;
        if (e.KeyCode == Keys.Up && rowIndex > 0)
        {
            e.Handled = true;
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(new System.Func<System.Threading.Tasks.Task>(() => A(rowIndex, rowIndex - 1)), ela.jfo.ail());
            return;
        }
        if (e.KeyCode == Keys.Down && rowIndex < aHu.Count - 1)
        {
            e.Handled = true;
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(new System.Func<System.Threading.Tasks.Task>(() => A(rowIndex, rowIndex + 1)), ela.jfo.aiM());
        }
    }

    private void ClearDetailRows()
    {
        aHu.Clear();
    }

    private void LoadHeaderFields()
    {
        // aHx picks new-document mode: today's date is shown, otherwise the stored DocDate. Both
        // go through ToPersianDate.
        ahg.Text = (aHx ? DateTimeHelper.ToPersianDate(new DateTime?(DateTime.Now)) : DateTimeHelper.ToPersianDate(new DateTime?(aHU.DocDate)));
        ahK.Text = aHU.Description ?? "";
        ahk.Text = aHU.DocNo?.ToString() ?? "";
        ahv.Text = aHU.CustomField1 ?? "";
        ahX.Text = aHU.CustomField2 ?? "";
        ahy.Text = aHU.CustomField3 ?? "";
    }

    private void LoadAuditFields()
    {
        // In new-document mode the creator is the current session user and the insert time is now,
        // and the update date and time fields are left blank.
        ahN.Text = (aHx ? Session.Current.UserName : (aHU.InsertedByNavigation?.Name ?? ""));
        ahm.Text = (aHU.UpdatedByNavigation?.Name ?? "");
        ahq.Text = (aHx ? DateTimeHelper.ToPersianDate(new DateTime?(DateTime.Now)) : DateTimeHelper.ToPersianDate(aHU.InsertServerDateTime));
        ahp.Text = (aHx ? DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") : Convert.ToDateTime(aHU.InsertServerDateTime).ToString("yyyy/MM/dd HH:mm:ss"));
        aho.Text = (aHx ? "" : DateTimeHelper.ToPersianDate(aHU.UpdateServerDateTime));
        ahn.Text = (aHx ? "" : Convert.ToDateTime(aHU.UpdateServerDateTime).ToString("yyyy/MM/dd HH:mm:ss"));
        ahl.Text = aHU.UpdateVersion.ToString();
    }

    /// <summary>
    /// Rebuilds aHU.InvoiceDetails from aHu in list order. A row that already has an
    /// OriginalInvoiceDetail reuses that object instead of a new one. Each detail gets the session
    /// company, branch and fiscal year and aHU.Id.
    /// </summary>
    private void SyncInvoiceDetails()
    {
        aHU.InvoiceDetails.Clear();
        for (int index = 0; index < aHu.Count; index++)
        {
            InvoiceDetailViewModel viewModel = aHu[index];
            InvoiceDetails detail = viewModel.OriginalInvoiceDetail ?? new InvoiceDetails();
            detail.CompanyId = Session.Current.CompanyId;
            detail.BranchId = Session.Current.BranchId;
            detail.FiscalYearId = Session.Current.FiscalYearId;
            detail.InvoiceId = aHU.Id;
            detail.ProductId = viewModel.ProductId;
            detail.UnitId = viewModel.UnitId;
            detail.Quantity = viewModel.Quantity;
            detail.UnitPrice = viewModel.UnitPrice;
            detail.Amount = viewModel.Amount;
            detail.DiscountPercent = viewModel.DiscountPercent;
            detail.DiscountAmount = viewModel.DiscountAmount;
            detail.AfterDiscountAmount = viewModel.AfterDiscountAmount;
            detail.TaxPercent = viewModel.TaxPercent;
            detail.TaxAmount = viewModel.TaxAmount;
            detail.TotalAmount = viewModel.TotalAmount;
            // Purchase cost and its tax are always written as zero here, whatever the row held.
            detail.PurchaseCost = 0m;
            detail.PurchaseCostTaxAmount = 0m;
            detail.FinalAmount = viewModel.FinalAmount;
            detail.Description = viewModel.Description;
            detail.CalculatedQuantity = viewModel.CalculatedQuantity;
            detail.MainUnitCostPrice = viewModel.MainUnitCostPrice;
            detail.MainUnitId = viewModel.MainUnitId;
            detail.SortIndex = viewModel.SortIndex;
            aHU.InvoiceDetails.Add(detail);
            // Storing the detail back on the view model means a later sync reuses the same object
            // rather than adding a new one.
            viewModel.OriginalInvoiceDetail = detail;
        }
    }

    private Task ExecuteCommand7Async()
    {
        return h();
    }

    /// <summary>
    /// Opens the product selector in Return mode. Any result other than OK returns false with no
    /// rows added.
    /// </summary>
    private async Task<bool> AddSelectedProductsAsync()
    {
        FrmSpProductSelector form = new FrmSpProductSelector(aHv, aHZ, AppEnums.InvoiceType.Return);
        DialogResult dialogResult = await FormDialogHelper.ShowDialogAsync(form, this);
        if (dialogResult != DialogResult.OK)
        {
            return false;
        }
        // ahA is held for the whole loop, including the awaited conversions, so grid events raised
        // by aHu.Add are ignored. g() then runs once after the flag is cleared.
        ahA = true;
        try
        {
            // New rows are numbered after the existing ones: with 4 rows present, the first
            // selection gets sortIndex 5, the next 6.
            long sortIndex = aHu.Count + 1;
            foreach (SpProductSelectionResult selection in form.SelectionResults)
            {
                InvoiceDetails detail = A(selection);
                // Each new detail goes into aHU.InvoiceDetails and, as a view model, into aHu, so
                // both lists grow together.
                aHU.InvoiceDetails.Add(detail);
                InvoiceDetailViewModel viewModel = await aHW.ConvertToViewModelAsync(detail, sortIndex);
                viewModel.UnitName = selection.UnitName;
                viewModel.UnitId = selection.UnitId;
                viewModel.ConversionRate = selection.ConversionRate;
                // The selector's unit options are copied into InvoiceUnitItem objects with the
                // same fields.
                viewModel.AvailableUnits = (from u in selection.AvailableUnits
                                            select new InvoiceUnitItem
                                            {
                                                UnitId = u.UnitId,
                                                UnitCode = u.UnitCode,
                                                UnitName = u.UnitName,
                                                UnitType = u.UnitType,
                                                ConversionRate = u.ConversionRate,
                                                IsMainUnit = u.IsMainUnit,
                                                RetailPrice = u.RetailPrice
                                            }).ToList();
                aHu.Add(viewModel);
                sortIndex++;
            }
        }
        finally
        {
            ahA = false;
        }
        await g();
        return true;
    }

    /// <summary>
    /// The report is requested by the form's Name and the invoice Id, with the other three
    /// arguments null.
    /// </summary>
    private Task<Report> LoadReportAsync()
    {
        return aHw.GetReportAsync(base.Name, aHU.Id, null, null, null);
    }

    private Task ExecuteCommand8Async()
    {
        return n();
    }

    private Task ExecuteCommand9Async()
    {
        return O();
    }

    private Task ExecuteCommand10Async()
    {
        return o();
    }

    private Task ExecuteCommand11Async()
    {
        return o();
    }

    private void SetDocDateText(string text)
    {
        ahg.Text = text;
    }

    private Task ExecuteCommand12Async()
    {
        return P();
    }

    private Task ExecuteCommand13Async()
    {
        return p();
    }

    /// <summary>
    /// Closes only when the first item of H()'s result is true. IsDisposed is checked because the
    /// form may already have been disposed while H() was awaited.
    /// </summary>
    private async Task<bool> SaveAndCloseAsync()
    {
        var result = await H();
        if (result.Item1)
        {
            if (!IsDisposed)
            {
                Close();
            }
            return true;
        }
        return false;
    }

    private Task ExecuteCommand14Async()
    {
        return Q();
    }

    private Task ExecuteRecalculateAsync()
    {
        return g();
    }

    /// <summary>
    /// Uses the same guards as Alt+Down. The last row, or a current index below zero, returns a
    /// completed task without moving anything.
    /// </summary>
    private Task MoveCurrentRowDownAsync()
    {
        if (aHY || ahA || aha)
        {
            return Task.CompletedTask;
        }
        if (ahU.CurrentRow == null)
        {
            return Task.CompletedTask;
        }
        int rowIndex = ahU.CurrentRow.Index;
        if (rowIndex < 0 || rowIndex >= aHu.Count - 1)
        {
            return Task.CompletedTask;
        }
        return A(rowIndex, rowIndex + 1);
    }

    /// <summary>
    /// Mirrors MoveCurrentRowDownAsync. Row 0 cannot move up, so it returns a completed task.
    /// </summary>
    private Task MoveCurrentRowUpAsync()
    {
        if (aHY || ahA || aha)
        {
            return Task.CompletedTask;
        }
        if (ahU.CurrentRow == null)
        {
            return Task.CompletedTask;
        }
        int rowIndex = ahU.CurrentRow.Index;
        if (rowIndex <= 0)
        {
            return Task.CompletedTask;
        }
        return A(rowIndex, rowIndex - 1);
    }

    private Task ExecuteCommand15Async()
    {
        return h();
    }
}
