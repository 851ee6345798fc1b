/*
 * Connects the product profile report form to its shared header control and handles picking a
 * product for the report. On load, header events are routed to this form's handlers, the grid is
 * prepared, and the header hides unused buttons. Picking a product opens a selector over active
 * products, re-reads the chosen row to get its name and code, shows them in the header and
 * subtitle, and reloads the report data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.EntityFrameworkCore;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.Core.Data.Models;
using Belvivex.App.Utilities.Logger;

namespace Belvivex.App.Forms.Reports.Prd
{
    public partial class FrmPrdProfileReport : BaseForm
    {
        private async Task FrmPrdProfileReport_Load(object sender, EventArgs e)
        {
            // Header events reach this form only after these subscriptions run, and running this
            // handler twice would attach each handler twice.
            this.uCtlPrdMasterReportHeader1.FromDateClicked += this.dtpDateFrom_ValueChanged;
            this.uCtlPrdMasterReportHeader1.ToDateClicked += this.dtpDateTo_ValueChanged;
            this.uCtlPrdMasterReportHeader1.SearchClicked += this.BtnSelect_Click;
            this.uCtlPrdMasterReportHeader1.LiveSearchChanged += this.TxtLiveSearch_TextChanged;
            this.uCtlPrdMasterReportHeader1.CancelSearchClicked += this.btnCancelSearch_Click;
            this.uCtlPrdMasterReportHeader1.SelectProductClicked += this.btnSelectProduct_Click;
            this.uCtlPrdMasterReportHeader1.ToPDFClicked += this.btnPrintPDF_Click;
            this.uCtlPrdMasterReportHeader1.ToExcelClicked += this.btnExportExcel_Click;
            this.uCtlPrdMasterReportHeader1.ToChartClicked += this.btnShowChart_Click;
            this.uCtlPrdMasterReportHeader1.ExitClicked += this.btnExit_Click;
            this.uCtlPrdMasterReportHeader1.CmbSelectType3IndexChanged += this.cmbSelectType3_SelectedIndexChanged;
            this.SetupDataGridView();
            await this.uCtlPrdMasterReportHeader1.AutoHideUnusedButtonsAsync();
        }

        private async Task SearchPerson_SelectPersonClicked(object? sender, EventArgs e)
        {
            // Kept disabled while the selector and reload are pending; the finally block
            // re-enables it.
            this.uCtlPrdMasterReportHeader1.BtnSelectPerson.Enabled = false;
            try
            {
                using var context = this.dbContextFactory.CreateDbContext();
                // Only products with IsActive set are listed, and the extra column shows "-" when
                // Description is null; a null result is treated as no selection.
                var selectedProduct = await SelectorService.ShowSelectorAsync<Products>(
                    context, "សូមជ្រើសរើសឈ្មោះផលិតផល", p => p.IsActive, p => p.Name, p => p.Id.ToString(), p => p.Id,
                    false, new List<ExtraProperty<Products>>
                    {
                        new ExtraProperty<Products> { ColumnName = "ព័ត៌មាន", Expression = p => p.Description ?? "-" }
                    });
                if (selectedProduct != null)
                {
                    this.SelectedProductId = selectedProduct.Id;
                    // SelectedProductId is already set, so if no row matches this Id the name,
                    // code and labels keep their old values.
                    await using var ctx2 = await this.dbContextFactory.CreateDbContextAsync();
                    var productEntity = await ctx2.Products.FirstOrDefaultAsync(p => p.Id == this.SelectedProductId);
                    if (productEntity != null)
                    {
                        this.SelectedProductName = productEntity.Name;
                        this.SelectedProductCode = productEntity.Code;
                        var appendCode = $" Product: {productEntity.Name}";
                        // The form may have closed during the awaits, so its controls are updated
                        // only while it is not disposed.
                        if (!this.IsDisposed)
                        {
                            this.uCtlPrdMasterReportHeader1.TxtSelectedProductName!.Text = appendCode;
                            this.lblSubtitle.Text = "ផលិតផល: " + this.SelectedProductName;
                        }
                        LoadData(true);
                        await LoadDataAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and shown if the form still exists, but not rethrown.
                AppLogger.LogError(ex, "SearchPerson_SelectPersonClicked");
                if (!this.IsDisposed)
                    CustomMessageBox.Show("Error selecting person: " + ex.Message, "System", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (!this.IsDisposed)
                    this.uCtlPrdMasterReportHeader1.BtnSelectPerson.Enabled = true;
            }
        }
    }
}
