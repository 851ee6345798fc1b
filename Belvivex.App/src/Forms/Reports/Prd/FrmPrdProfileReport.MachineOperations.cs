/*
 * Connects the profile report form's toolbar, report buttons and filter controls to report-loading
 * methods, and prepares the grids when the form loads. Button and toolbar handlers pass their
 * async work to EventHandlerExtensions.RunSafe together with the handler's name. Combo box and
 * radio button handlers forward to change methods. RefreshReportAsync re-runs the report that
 * belongs to the active grid, so each grid's Name must match a case in its switch. LoadFormAsync
 * sets up the grids and loads the data sources before ShowDefaultReport picks the report to
 * display.
 */
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.Reports.Prd;

/// <summary>
/// Profile Report Form - گزارش پروفایل محصول
/// </summary>
public partial class FrmPrdProfileReport : BaseForm
{
    #region Event Handlers

    private void Toolbar_OnRefresh(object sender, EventArgs e)
    {
        // RunSafe receives the refresh task along with this handler's name. Refresh re-runs only
        // the report of the currently active grid.
        EventHandlerExtensions.RunSafe(() => RefreshReportAsync(), nameof(Toolbar_OnRefresh));
    }

    private void BtnOperations_Click(object sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => GetOperationsReport(), nameof(BtnOperations_Click));
    }

    private void BtnMachines_Click(object sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => GetMachinesReport(), nameof(BtnMachines_Click));
    }

    private void BtnInventory_Click(object sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => GetInventoryReport(), nameof(BtnInventory_Click));
    }

    private void BtnInputInvoices_Click(object sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => GetInputInvoicesReport(), nameof(BtnInputInvoices_Click));
    }

    private void BtnOutputInvoices_Click(object sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => GetOutputInvoicesReport(), nameof(BtnOutputInvoices_Click));
    }

    private void BtnAddToCostInvoices_Click(object sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => GetAddToCostInvoicesReport(), nameof(BtnAddToCostInvoices_Click));
    }

    private void BtnCurrentStatus_Click(object sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => GetCurrentStatusReport(), nameof(BtnCurrentStatus_Click));
    }

    private void BtnAmountSummary_Click(object sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => GetAmountSummaryReport(), nameof(BtnAmountSummary_Click));
    }

    private void ErrorLabel_VisibleChanged(object sender, EventArgs e)
    {
        // Restyles aoq with the session font and the theme's warning colors on every visibility
        // change, so it picks up the current theme each time it is shown or hidden.
        aoq.Font = Session.FontNormal;
        aoq.BackColor = Session.CurrentTheme.WarningBackColor;
        aoq.ForeColor = Session.CurrentTheme.TextPrimaryColor;
    }

    private void WarehouseComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
        OnWarehouseChanged();
    }

    private void PercentRadioButton_CheckedChanged(object sender, EventArgs e)
    {
        OnDisplayModeChanged();
    }

    private void Toolbar_OnPreview(object sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => PreviewReportAsync(), nameof(Toolbar_OnPreview));
    }

    private void Toolbar_OnExcel(object sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => ExportToExcelAsync(), nameof(Toolbar_OnExcel));
    }

    private void CategoryComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
        OnCategoryChanged();
    }

    private void General_BeforePrint(object sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => PrintReportAsync(), nameof(General_BeforePrint));
    }

    private void MachineComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
        OnMachineChanged();
    }

    private void OperationStatusComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
        OnOperationStatusChanged();
    }

    private void AmountUnitComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
        OnAmountUnitChanged();
    }

    private void Toolbar_OnClose(object sender, EventArgs e)
    {
        // The guard keeps Close from being called on a form that has already been disposed.
        if (!IsDisposed)
        {
            Close();
        }
    }

    private void General_GridBindingComplete(object? sender, DataGridViewBindingCompleteEventArgs e)
    {
        // Runs once binding completes. A row gets the warning back color and bold font only when
        // the text of its SourceReason cell equals AppDataSchema.Empty. Rows that don't match are
        // left with their existing style.
        foreach (DataGridViewRow row in aPB.Rows)
        {
            if (row.Cells[AppDataSchema.SourceReason].Value?.ToString() == AppDataSchema.Empty)
            {
                row.DefaultCellStyle.BackColor = Session.CurrentTheme.WarningBackColor;
                row.DefaultCellStyle.Font = Session.FontNormalBold;
            }
        }
    }

    #endregion

    #region Report Generation

    private async Task RefreshReportAsync()
    {
        try
        {
            // The filter panel is validated first, so no report query runs with invalid filters.
            if (!ValidateForm(_filterPanel))
            {
                return;
            }

            var gridActive = GetActiveGrid();
            // If the active grid is null or hidden, no report is on screen. The user gets an
            // information message and nothing is refreshed.
            if (gridActive == null || !gridActive.Visible)
            {
                CustomMessageBox.Show("هیچ گزارشی در دسترس نمیباشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Dispatch uses the grid's Name string. A grid whose name has no case here falls
            // through the switch, and nothing is refreshed.
            switch (gridActive.Name)
            {
                case "_gridOperations":
                    await GetOperationsReport();
                    break;
                case "_gridMachines":
                    await GetMachinesReport();
                    break;
                case "_gridInventory":
                    await GetInventoryReport();
                    break;
                case "_gridInputInvoices":
                    await GetInputInvoicesReport();
                    break;
                case "_gridOutputInvoices":
                    await GetOutputInvoicesReport();
                    break;
                case "_gridAddToCostInvoices":
                    await GetAddToCostInvoicesReport();
                    break;
                case "_gridCurrentStatus":
                    await GetCurrentStatusReport();
                    break;
                case "_gridAmountSummary":
                    await GetAmountSummaryReport();
                    break;
            }
        }
        catch (OperationCanceledException)
        {
            // User cancelled, do nothing
        }
        catch (Exception ex)
        {
            // Cancellation is swallowed above. Any other failure is logged and, if the form is not
            // disposed, shown to the user with the exception message.
            AppLogger.LogError(ex, "Refresh");
            if (!IsDisposed)
            {
                CustomMessageBox.Show($"خطا در به روز رسانی: {ex.Message}", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    #endregion

    #region Form Loading

    private async Task LoadFormAsync()
    {
        try
        {
            // Every grid fills the main panel and starts hidden. The one for the selected report
            // is made visible later.
            _mainPanel.Dock = DockStyle.Fill;

            foreach (DataGridView dgv in new DataGridView[] { _gridOperations, _gridMachines, aPB,
                                                _gridInputInvoices, _gridOutputInvoices, _gridAddToCostInvoices, _gridCurrentStatus,
                                                _gridAmountSummary, _gridQuantitySummary })
            {
                // Null entries are skipped, so a grid that does not exist does not stop the setup
                // of the others.
                if (dgv != null)
                {
                    dgv.Dock = DockStyle.Fill;
                    dgv.Visible = false;
                    // Columns are not generated from the data source, so each grid shows only
                    // columns that were defined for it before binding.
                    dgv.AutoGenerateColumns = false;
                    dgv.AllowUserToAddRows = false;
                    dgv.AllowUserToDeleteRows = false;
                    dgv.ReadOnly = true;
                    dgv.RowTemplate.Height = 25;
                    dgv.DefaultCellStyle.Font = Session.CurrentFont;
                    dgv.ColumnHeadersDefaultCellStyle.Font = Session.FontNormalBold;
                    dgv.RightToLeft = RightToLeft.Yes;
                    dgv.RowHeadersVisible = false;
                    dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                    dgv.EnableHeadersVisualStyles = false;
                    // The totals display is turned off for any grid of type DataGridViewTotals.
                    if (dgv is DataGridViewTotals totalsGrid)
                    {
                        totalsGrid.ShowTotals = false;
                    }
                }
            }

            // Default dates, cleared data sources, hidden category buttons and print setup are all
            // applied before the async load. The load therefore fills a form that is already in
            // its initial state.
            SetDefaultDates();
            ClearDataSources();
            HideCategoryButtons();
            ConfigurePrint();

            // ShowDefaultReport runs only after the data sources have loaded. It is skipped if the
            // load throws.
            await LoadDataSourcesAsync();

            ShowDefaultReport();
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, "LoadDataSources");
            // The message box appears only while the form is not disposed and its window handle
            // exists. Otherwise the error is only logged.
            if (!IsDisposed && IsHandleCreated)
            {
                CustomMessageBox.Show($"خطایی در هنگام صدا زدن اطلاعات رخ داده:\r\n{ex.Message}", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    #endregion

    #region Helper Methods

    /// <summary>
    /// Writes straight into aoy's from-date text box. The value is not parsed or checked here.
    /// </summary>
    private void SetFromDate(string value)
    {
        aoy.TxtFromDate.Text = value;
    }

    private void SetToDate(string value)
    {
        aoy.TxtToDate.Text = value;
    }

    /// <summary>
    /// Appends one Reason/Field row to the Data table of the print data set. A null, empty or
    /// whitespace field is replaced by a fixed dash-led placeholder, so the printed Field cell is
    /// never empty. The data set is passed by ref, but only its Data table is changed.
    /// </summary>
    private static void AddRow(string reason, string? field, ref PrintDataSet dts)
    {
        var row = dts.Data.NewRow();
        row[AppDataSchema.Reason] = reason;
        row[AppDataSchema.Field] = string.IsNullOrWhiteSpace(field) ? "-             " : field;
        dts.Data.Rows.Add(row);
    }

    #endregion
}
