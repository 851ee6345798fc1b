/*
 * Wires the inventory-count form's toolbar events and hides four buttons before the control's
 * automatic hiding, loads form data through RunAsync with any exception caught and dropped, and
 * removes the selected detail rows from the binding source. Deletion raises isUpdatingDetails
 * around the removals and refreshes the summary once afterward.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.ViewModels;

namespace Belvivex.App.Forms.stk;

public partial class FrmInventoryCount : BaseForm
{
    private async Task InitializeToolbarAsync()
    {
        this.toolbarControl.AddClicked += this.OnAddClicked;
        this.toolbarControl.DeleteClicked += this.OnDeleteClicked;
        this.toolbarControl.EditClicked += this.OnEditClicked;
        this.toolbarControl.SaveClicked += this.OnSaveClicked;
        this.toolbarControl.QuickPrintClicked += this.OnQuickPrintClicked;
        this.toolbarControl.PrintInTemplateClicked += this.OnPrintInTemplateClicked;
        this.toolbarControl.ToExcelClicked += this.OnToExcelClicked;
        this.toolbarControl.ToPDFClicked += this.OnToPdfClicked;
        this.toolbarControl.ExitClicked += this.OnExitClicked;
        this.toolbarControl.BtnSelectPerson.Visible = false;
        this.toolbarControl.BtnPaymentMaturityCalculate.Visible = false;
        this.toolbarControl.BtnInvoiceSettlement.Visible = false;
        this.toolbarControl.BtnProfileView.Visible = false;
        await this.toolbarControl.AutoHideUnusedButtonsAsync();
    }

    private async Task LoadDataSafelyAsync()
    {
        try
        {
            await this.RunAsync(this.LoadFormData);
        }
        catch (Exception)
        {
        }
    }

    private async Task DeleteSelectedDetailRowsAsync()
    {
        if (this.isBusy)
        {
            return;
        }
        // With nothing selected, the summary is not refreshed either.
        if (this.dgvDetails.SelectedRows.Count == 0)
        {
            return;
        }
        // The flag stays true only while rows are removed; the finally clears it even if a removal
        // throws.
        this.isUpdatingDetails = true;
        try
        {
            foreach (DataGridViewRow row in this.dgvDetails.SelectedRows)
            {
                // The grid's placeholder row for new entries is skipped rather than removed.
                if (row.IsNewRow)
                {
                    continue;
                }
                if (row.DataBoundItem is InventoryCountDetailViewModel detailItem)
                {
                    this.detailsBindingSource.Remove(detailItem);
                }
            }
        }
        finally
        {
            this.isUpdatingDetails = false;
        }
        // Runs once after all removals instead of once per deleted row.
        await this.RefreshDetailSummaryAsync();
    }
}
