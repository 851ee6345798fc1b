/*
 * Part of the stock document form that handles the detail rows and their grid, the form's load
 * sequence, validation and the export and report actions. Detail rows live in
 * _stockDetailEntities, which StockDetailsDataGrid displays; adding, deleting and moving rows
 * change that list and then refresh the grid. The button-cell handler finds a row's list position
 * from its SortIndex, so SortIndex has to stay equal to position plus one, which
 * SequentialSortIndex restores. Most UI event handlers pass their work to
 * EventHandlerExtensions.RunSafe together with an error text instead of running it inline.
 */
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Reports.Prs;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.ViewModels.Stk;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Utilities.Helpers;
using QuestPDF.Infrastructure;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Forms.stk;

public partial class FrmStockDoc : BaseForm
{
    private async Task NewRowStockDocAsync()
    {
        // Renumbers every existing row to 1..Count first, so a list whose indexes read 1, 4, 5
        // becomes 1, 2, 3 before the new row takes 4.
        SequentialSortIndex();

        // The new SortIndex follows the renumbered in-memory list, so it stays equal to list
        // position plus one.
        var stockDetail = new StockDetailViewModel(_dbContextFactory)
        {
            StockDetail = new StockDetails
            {
                StockDocId = _stockDoc.Id,
                SortIndex = _stockDetailEntities.Count + 1,
                OperatorTypeId = _selectedOperatorTypeId,
                ProductId = _selectedProductId == 0 ? null : _selectedProductId,
                ProductCode = TxtProductCode.Text.Trim(),
                Qty = NumQty.Value,
                UnitFee = NumUnitFee.Value,
                PccLevel1 = (long)NumPccLevel1.Value,
                PccLevel2 = (long)NumPccLevel2.Value,
                PccLevel3 = (long)NumPccLevel3.Value,
                PccLevel4 = (long)NumPccLevel4.Value,
                PccLevel5 = (long)NumPccLevel5.Value,
                LineDesc = TxtStockLineDesc.Text
            }
        };

        _stockDetailEntities.Add(stockDetail);
        // For flow types other than Return, ResetBindings tells the bound grid to redraw the whole
        // list so the new row shows up.
        if (_inputStockFlowType != (long)StockFlowType.Return)
            _stockDetailEntities.ResetBindings();
    }

    /// <summary>
    /// Adds detail data for the product picked in the inputs. The add button stays disabled while
    /// this runs, so repeated clicks cannot start overlapping loads.
    /// </summary>
    private async Task DetailsStockDocAsync()
    {
        try
        {
            AddNewStockDetailButton.Enabled = false;

            // An early return here still passes through the finally block, so the button is
            // enabled again even when validation fails.
            if (!ValidateInputs())
                return;

            await LoadDetailsStockDocAsync(_selectedProductId);
        }
        finally
        {
            // The form may have closed during the await, so the control is touched only if the
            // form is still alive.
            if (!IsDisposed)
                AddNewStockDetailButton.Enabled = true;
        }
    }

    private void ShowPersonProfile()
    {
        ToolBox.BtnProfileView.Enabled = false;
        try
        {
            // PersonFloatAccountId is nullable, and a null value fails the > 0 comparison, so a
            // document with no counterparty falls through to the message below.
            if (_stockDoc.PersonFloatAccountId > 0)
            {
                OpenPersonProfileReport(_stockDoc.PersonFloatAccountId.Value);
                return;
            }

            CustomMessageBox.Show("لطفاً ابتدا طرف حساب سند را انتخاب کنید.", "خطا");
        }
        finally
        {
            if (!IsDisposed)
                ToolBox.BtnProfileView.Enabled = true;
        }
    }

    private void OpenPersonProfileReport(long personFloatAccountId)
    {
        new FrmPersonProfileReport(_dbContextFactory, personFloatAccountId).Show(this);
    }

    private void ExportDetailsToExcel()
    {
        try
        {
            // An empty grid stops the export here with an info message, so no empty file is
            // written.
            if (StockDetailsDataGrid.Rows.Count == 0)
            {
                DialogHelper.ShowInfo("داده‌ای برای خروجی وجود ندارد.", "اطلاعات");
                return;
            }

            // The current Persian date has its slashes replaced by dashes so the result can be
            // used in a file name; "_StockDoc" is appended to it.
            var fileName = DateTimeHelper.GetCurrentPersianDate().Replace("/", "-").Trim() + "_StockDoc";
            ExcelExportHelper.ExportToExcel(StockDetailsDataGrid, fileName + ".xlsx", fileName);
        }
        catch (Exception ex)
        {
            DialogHelper.ShowError("خطا در صادرات به Excel: " + ex.Message, "خطا");
        }
    }

    private void ExportDetailsToPdf()
    {
        try
        {
            // QuestPDF needs a license type set before it generates a document, so this runs on
            // every export, ahead of the helper call.
            QuestPDF.Settings.License = LicenseType.Community;
            // The PDF title combines the document number with the header description text box.
            var title = "سند انبار شماره " + _stockDoc.DocNo + " - " + TxtLineDesc.Text;
            QuestPdfExportHelper.ExportToPdf(StockDetailsDataGrid, title, true);
        }
        catch (Exception ex)
        {
            DialogHelper.ShowError("خطا در صادرات به PDF: " + ex.Message, "خطا");
        }
    }

    private void FrmStockDoc_Load(object? sender, EventArgs e)
    {
        // Hands the asynchronous load to RunSafe together with an error text.
        EventHandlerExtensions.RunSafe(OnLoadAsync, "خطا در بارگذاری اولیه");
    }

    private async Task OnLoadAsync()
    {
        // Inventory prices are refreshed only for flow types whose enum values lie from
        // OpeningInventory to Withdrawal inclusive. This happens before the form data is loaded,
        // so the form reads the refreshed prices.
        if (_inputStockFlowType is >= (long)StockFlowType.OpeningInventory and
            <= (long)StockFlowType.Withdrawal)
        {
            await StockPriceRefreshService.RefreshInventoryPricesAsync(_dbContextFactory);
        }

        await InitializeFormDataAsync();

        // The grid and control changes below run through InvokeSafe so they happen on the UI
        // thread after the awaits.
        this.InvokeSafe(() =>
        {
            StockDocs.Clear();
            StockDocs.AddRange(Constants.Stk.InputTypeGroups.GetAllowedOperationTypes(_inputStockFlowType));
            if (StockDocs.Count == 0)
            {
                DialogHelper.ShowError("نوع سند در سیستم یافت نشد.", Text);
                // This return only leaves the lambda. The control setup below is skipped, but
                // LoadStockDocsAsync still runs afterwards.
                return;
            }
            // In read-only mode, every editing, saving and input panel is hidden; only viewing
            // controls stay visible.
            BtnSave.Visible = !_readOnly;
            BtnDelete.Visible = !_readOnly;
            AddNewStockDetailButton.Visible = !_readOnly;
            BtnNew.Visible = !_readOnly;
            PanelCode.Visible = !_readOnly;
            PanelLineDesc.Visible = !_readOnly;
            PanelQty.Visible = !_readOnly;
            PanelUnitFee.Visible = !_readOnly;
            PanelPerson.Visible = !_readOnly;
            PanelSh.Visible = !_readOnly;
            PanelKl.Visible = !_readOnly;
            PanelKol.Visible = !_readOnly;
            PanelMoeen.Visible = !_readOnly;
            PanelProduct.Visible = !_readOnly;
            PanelCertifyExpiredJalali.Visible = !_readOnly;
            PanelCertifyStartJalali.Visible = !_readOnly;
            PanelCertify.Visible = !_readOnly;
            PanelSerial.Visible = !_readOnly;
            ActionsMenuButton.Visible = !_readOnly;

            if (_inputStockFlowType == (long)StockFlowType.Return)
            {
                GenerateLabelPriceOfCash();
            }
        });

        await LoadStockDocsAsync();
    }

    private void Varaiz_Click(object sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(CreateJournal, "خطا در ایجاد سند حسابداری");
    }

    private void TxtDescription_MouseDown(object sender, MouseEventArgs e)
    {
        if (e.Button != MouseButtons.Right) return;
        // On a right click, HitTest finds the grid row under the pointer. RowIndex is negative
        // when the click is off the rows, and nothing changes then.
        var hit = StockDetailsDataGrid.HitTest(e.X, e.Y);
        // A row that is already selected keeps the current selection, so right-clicking inside a
        // multi-row selection does not collapse it.
        if (hit.RowIndex < 0 || StockDetailsDataGrid.Rows[hit.RowIndex].Selected) return;
        StockDetailsDataGrid.ClearSelection();
        StockDetailsDataGrid.Rows[hit.RowIndex].Selected = true;
        // The clicked row's first cell becomes the current cell, so anything that works on
        // CurrentRow now targets the clicked row.
        StockDetailsDataGrid.CurrentCell = StockDetailsDataGrid.Rows[hit.RowIndex].Cells[0];
    }

    private void TxtDocDate_DoubleClick_1(object? sender, EventArgs e)
    {
        FrmPersianDatePicker.ShowDatePicker(TxtDocDate, OnDocDateSelected, this,
            inputText: TxtDocDate.Text);
        // DocDate is read back from whatever the text box holds after the picker call and
        // converted to a Gregorian date.
        _stockDoc.DocDate = TxtDocDate.Text.ToGregorianDate();
    }

    private void NewRowMenu_Click(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(NewRowStockDocAsync, "خطا در افزودن ردیف جدید");
    }

    private void TotalInfo_Click(object sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(ShowDoughnutAndColumnChart, "خطا در نمایش نمودار");
    }

    private void ExcelExportMenu_Click(object sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(ExportToExcel, "خطا در صادرات به Excel");
    }

    private void PdfExportMenu_Click(object sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(ExportToPdf, "خطا در صادرات به PDF");
    }

    private async Task AlertDocDateChangedAsync()
    {
        {
            var result = CustomMessageBox.Show(
                "تاریخ سند تغییر یافته است. آیا تمایل به ادامه دارید؟",
                "توجه！", MessageBoxButtons.OKCancel);
            // If the user cancels, the text box goes back to the stored DocDate in Persian form.
            // It is written back only when it differs from the stored value.
            if (result != DialogResult.OK)
            {
                var docDateStr = _stockDoc.DocDate?.ToPersianDate();
                if (TxtDocDate.Text != docDateStr) TxtDocDate.Text = docDateStr;
            }
        }
    }

    /// <summary>
    /// Runs the checks in order and stops at the first failure, showing its message and returning
    /// false. The order is: product, operation type, at least one row, operation type allowed for
    /// the flow type, date inside the fiscal year, no row going below zero stock, and no repeated
    /// product.
    /// </summary>
    private bool ValidateStockData()
    {
        if (IsDisposed) return false;
        if (_selectedProductId <= 0)
        {
            DialogHelper.ShowError("لطفاً یک کالا انتخاب کنید.", "خطا");
            return false;
        }

        if (_selectedOperatorTypeId <= 0)
        {
            DialogHelper.ShowError("لطفاً نوع سند را انتخاب کنید.", "خطا");
            return false;
        }

        if (_stockDetailEntities.Count == 0)
        {
            DialogHelper.ShowError("لطفاً حداقل یک ردیف به سند اضافه کنید.", "خطا");
            return false;
        }

        if (!StockOpTypeHelper.GetAllowedIds((StockFlowType)_inputStockFlowType)
                .Contains(_selectedOperatorTypeId))
        {
            DialogHelper.ShowError("نوع عملیات با نوع سند انتخاب‌شده سازگار نیست.", "خطا");
            return false;
        }

        if (_stockDoc.DocDate < Session.Current.FiscalYearStartDate ||
            _stockDoc.DocDate > Session.Current.FiscalYearEndDate)
        {
            CustomMessageBox.Show(
                $"تاریخ سند باید در بازه سال مالی ({DateTimeHelper.ToPersianDate(Session.Current.FiscalYearStartDate)} تا {DateTimeHelper.ToPersianDate(Session.Current.FiscalYearEndDate)}) باشد.",
                "تاریخ خارج از محدوده سال مالی",
                MessageBoxButtons.OK);
            return false;
        }

        foreach (var detail in _stockDetailEntities)
        {
            // A row whose InventoryAfterTransaction is below zero fails, for example current stock
            // 2 with an outgoing quantity of 5 gives -3.
            if (detail.InventoryAfterTransaction >= 0) continue;
            var message =
                $"پس از این عملیات Qty کالای {detail.ProductName} منفی می\u200cشود!\n\n" +
                $"موجودی فعلی: {detail.CurrentInventory:N2} / پس از عملیات: {detail.InventoryAfterTransaction:N2}";
            DialogHelper.ShowError(message, "خطا");
            return false;
        }

        // Rows are grouped by ProductId, so rows with products 5, 7 and 5 put 5 in the duplicate
        // list. Rows with a null ProductId also group together.
        var hasDuplicate = _stockDetailEntities
            .GroupBy(d => d.StockDetail.ProductId)
            .Where(g => g.Count() > 1)
            .Select(g => g.Key)
            .ToList();
        if (hasDuplicate.Any())
        {
            DialogHelper.ShowError(
                "برخی کالاها بیش از یک بار در سند تکرار شده‌اند. لطفاً ردیف‌های تکراری را اصلاح کنید.",
                "خطا");
            return false;
        }

        return true;
    }

    private async Task CreateJournal()
    {
        if (_stockDoc.DocDate is null)
        {
            await ShowErrorAsync("تاریخ سند تعریف نشده. لطفاً تاریخ سند را وارد کنید.", "خطا");
            return;
        }

        if (_stockDoc.DocDate < Session.Current.FiscalYearStartDate ||
            _stockDoc.DocDate > Session.Current.FiscalYearEndDate)
        {
            await ShowErrorAsync(
                $"تاریخ سند خارج از بازه سال مالی ({DateTimeHelper.ToPersianDate(Session.Current.FiscalYearStartDate)} تا {DateTimeHelper.ToPersianDate(Session.Current.FiscalYearEndDate)}) می\u200cباشد.",
                "تاریخ خارج از محدوده");
            return;
        }

        // A DocNo of zero or less means the document has not been saved yet, so no journal can be
        // opened for it.
        if (_stockDoc.DocNo <= 0)
        {
            await ShowSuccessAsync("لطفاً ابتدا ذخیره نمایید.", "موفق");
            return;
        }

        // Opens the accounting document editor for this DocNo as a dialog.
        await new BaseForm().ShowDialogAsync(scope => new FrmDocEdit(_dbContextFactory, scope, _stockDoc.DocNo));
    }

    private void AddNewStockDetailButton_Click(object? sender, EventArgs? e)
    {
        EventHandlerExtensions.RunSafe(DetailsStockDocAsync, "خطا در افزودن جزئیات جدید");
    }

    private void ProductsAutoComplete_KeyPress(object? sender, KeyPressEventArgs e)
    {
        // Only the Enter key (character 13) triggers product selection. Marking it handled keeps
        // the key from reaching the text box.
        if (e.KeyChar != (char)13) return;
        e.Handled = true;
        EventHandlerExtensions.RunSafe(SelectCurrentProductAsync, "خطا در باز کردن لیست محصولات"
        );
    }

    private void DetailItem_CellDoubleClick(object? sender, DataGridViewCellEventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => ItemForm_OnCellDoubleClick(e),
            "خطا در دابل‌کلیک آیتم");
    }

    private async Task ItemForm_OnCellDoubleClick(DataGridViewCellEventArgs e)
    {
        try
        {
            // Only clicks on a data row in a button column whose Tag is a ButtonColumnType are
            // handled; every other cell is ignored.
            if (e.RowIndex < 0 || StockDetailsDataGrid.Columns[e.ColumnIndex] is not DataGridViewButtonColumn button)
                return;

            if (button.Tag is not ButtonColumnType columnType) return;
            var stockDetail = (StockDetailViewModel)StockDetailsDataGrid.Rows[e.RowIndex].DataBoundItem;
            // The list position comes from SortIndex, so a row with SortIndex 3 maps to index 2.
            var currentIndex = stockDetail.SortIndex - 1;

            switch (columnType)
            {
                case ButtonColumnType.EditList:
                    await this.ShowDialogAsync(
                        scope => new FrmStkList(_dbContextFactory, stockDetail.StockDetail,
                            (long)StockFlowType.EditProductDetail, _inputStockFlowType, true),
                        onResult: result =>
                        {
                            if (result is DialogResult.Yes or DialogResult.OK)
                            {
                                // After the edit dialog closes with Yes or OK, the product id is
                                // read from column 1 of the current row and passed to the product
                                // details report.
                                var productId = StockDetailsDataGrid.CurrentRow.Cells[1].Value?.ToString();
                                if (!string.IsNullOrEmpty(productId))
                                    ShowProductDetailsReport(long.Parse(productId));
                            }

                            return Task.CompletedTask;
                        });
                    break;

                case ButtonColumnType.DeleteAll:
                    await ShowDeleteConfirmationAsync(
                        "آیا از حذف این ردیف از سند مطمئن هستید؟",
                        "هشدار!",
                        onConfirmed: async () =>
                        {
                            // The document must keep at least one row, so deleting the last
                            // remaining row is refused with a warning.
                            if (_stockDetailEntities.Count <= 1)
                            {
                                ShowWarning("حذف ردیف ممکن نیست چون سند شامل حداقل یک ردیف الزامی است.",
                                    "هشدار!");
                                return;
                            }

                            // The bounds check guards against a SortIndex that no longer matches
                            // the list. UpdateMoweredStockQty below runs either way.
                            if (currentIndex >= 0 && currentIndex < _stockDetailEntities.Count)
                            {
                                _stockDetailEntities.RemoveAt(currentIndex);
                                await RecalculateStockDetailValues();
                                RefreshStockDetailDataGridView();
                            }

                            UpdateMoweredStockQty();
                        }
                    );
                    break;

                // Moving the first row up, and any other column type, end here with no change.
                case ButtonColumnType.Up when currentIndex == 0:
                default:
                    return;

                // Swaps the list entries at positions i and i-1 with a tuple assignment; their
                // SortIndex values themselves are not swapped.
                case ButtonColumnType.Up:
                    (_stockDetailEntities[currentIndex], _stockDetailEntities[currentIndex - 1]) =
                        (_stockDetailEntities[currentIndex - 1], _stockDetailEntities[currentIndex]);
                    RefreshStockDetailDataGridView();
                    break;

                // Moving down is blocked for the last row, for example index 2 of 3 rows.
                case ButtonColumnType.Down when currentIndex >= _stockDetailEntities.Count - 1:
                    return;

                case ButtonColumnType.Down:
                    (_stockDetailEntities[currentIndex], _stockDetailEntities[currentIndex + 1]) =
                        (_stockDetailEntities[currentIndex + 1], _stockDetailEntities[currentIndex]);
                    RefreshStockDetailDataGridView();
                    break;
            }
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            await ShowErrorAsync($"خطا در عملیات: {ex.Message}", "خطا");
        }
    }

    private void BtnClose_Click(object? sender, EventArgs e)
    {
        if (!IsDisposed)
            Close();
    }

    private void ClearInputsSafe()
    {
        this.InvokeSafe(ClearInputs);
    }

    private void BtnDelete_Click(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(DeleteStockDocAsync, "خطا در حذف سند");
    }

    private void BtnNew_Click(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(NewStockDocAsync, "خطا در ایجاد سند جدید");
    }

    /// <summary>
    /// Swaps the SortIndex values of two rows, not their list positions, and then lets
    /// SortAndRefreshStockDetails reorder the list. For example, rows numbered 1 and 2 become 2 and
    /// 1.
    /// </summary>
    private async Task SwapSortIndexAsync(int rowBegin, int rowEnd)
    {
        (_stockDetailEntities[rowBegin].SortIndex, _stockDetailEntities[rowEnd].SortIndex) =
            (_stockDetailEntities[rowEnd].SortIndex, _stockDetailEntities[rowBegin].SortIndex);
        SortAndRefreshStockDetails();
    }

    private void SequentialSortIndex()
    {
        for (var i = 0; i < _stockDetailEntities.Count; i++)
        {
            _stockDetailEntities[i].SortIndex = i + 1;
        }
    }

    /// <summary>
    /// Enables the up and down buttons from the current row's position. With 3 rows and index 2
    /// selected, up is enabled and down is disabled; in read-only mode or with no rows, both are
    /// disabled.
    /// </summary>
    private void ActiveArrow()
    {
        if (_readOnly || StockDetailsDataGrid.CurrentRow == null || _stockDetailEntities.Count == 0)
        {
            ButtonColumnUp?.Enabled = false;
            ButtonColumnDown?.Enabled = false;
            return;
        }

        var selectedIndex = StockDetailsDataGrid.CurrentRow.Index;
        if (ButtonColumnUp != null) ButtonColumnUp.Enabled = selectedIndex > 0;
        if (ButtonColumnDown != null) ButtonColumnDown.Enabled = selectedIndex < _stockDetailEntities.Count - 1;
    }

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        // F2 saves the document unless the form is read-only. Returning true marks the key as
        // handled, so the focused control never receives it.
        if (keyData == Keys.F2 && !_readOnly)
        {
            EventHandlerExtensions.RunSafe(SaveStockDocAsync, "خطا در ذخیره‌سازی");
            return true;
        }

        return base.ProcessCmdKey(ref msg, keyData);
    }

    protected override void Dispose(bool disposing)
    {
        // Disposes the designer's component container before the base form releases its own
        // resources.
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }
}
