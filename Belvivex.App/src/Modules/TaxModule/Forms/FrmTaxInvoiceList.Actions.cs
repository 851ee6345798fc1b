/*
 * Wires the tax invoice list's control bar to its handlers and opens the selected invoice for
 * viewing. LoadDataAsync labels the filter combos and checkboxes, attaches an async lambda to each
 * control-bar event, and finally awaits hiding of unused buttons. ViewDataAsync warns when no row
 * is selected, otherwise reloads that invoice by id and shows it in a modeless view form.
 * ConfirmAndProcessAsync runs batch processing of the selected invoices only after the user
 * confirms.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.TaxModule.ViewModels;
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Modules.TaxModule.Forms
{
    public partial class FrmTaxInvoiceList : BaseForm
    {
        /// <summary>
        /// Handlers are attached with += and never detached here, so each run of this method adds
        /// one more subscription per event.
        /// </summary>
        protected override async Task LoadDataAsync()
        {
            // Subscribe to control events
            _controlBar.FromDateClicked += async (s, e) => await OnFromDateClicked();
            _controlBar.ToDateClicked += async (s, e) => await OnToDateClicked();
            _controlBar.LiveSearchChanged += async (s, e) => await OnLiveSearchChanged();
            _controlBar.CancelSearchClicked += async (s, e) => await OnCancelSearchClicked();

            _controlBar.LblSelectType.Text = NameMgr.SelectType();
            _controlBar.CmbSelectType.Width = 120;
            _controlBar.CmbSelectTypeIndexChanged += async (s, e) => await OnStatusFilterChanged();

            _controlBar.LblSelectType2.Text = NameMgr.view();
            _controlBar.CmbSelectType2.Width = 130;
            _controlBar.CmbSelectType2IndexChanged += async (s, e) => await OnDocTypeFilterChanged();

            _controlBar.ChkShowItem.Text = NameMgr.ShowItem();
            // The initial state is set before the handler below is attached, so this assignment
            // cannot reach OnShowItemChanged through that subscription.
            _controlBar.ChkShowItem.Checked = false;
            _controlBar.ShowItemChanged += async (s, e) => await OnShowItemChanged();

            _controlBar.ChkShowItem2.Text = NameMgr.ShowSection();
            _controlBar.ChkShowItem2.Checked = true;
            _controlBar.ShowItem2Changed += async (s, e) => await OnShowSectionChanged();

            // Subscribe to action events
            _controlBar.ViewClicked += async (s, e) => await OnView();
            _controlBar.EditClicked += async (s, e) => await OnEdit();
            _controlBar.SetToolTip(_controlBar.BtnEdit, NameMgr.EditInvoice());

            _controlBar.RefreshClicked += async (s, e) => await OnRefresh();
            _controlBar.QuickPrintClicked += async (s, e) => await OnQuickPrint();
            _controlBar.PrintInTemplateClicked += async (s, e) => await PrintInTemplate();
            _controlBar.ToExcelClicked += async (s, e) => await OnExportToExcel();
            _controlBar.ToPDFClicked += async (s, e) => await OnToPDF();
            _controlBar.ExitClicked += async (s, e) => await OnExit();

            // Auto-hide unused buttons
            await _controlBar.AutoHideUnusedButtonsAsync();
        }

        protected override async Task ViewDataAsync()
        {
            var selected = GetSelectedInvoice();
            // A null selection means no invoice row is chosen, so the user is warned and nothing
            // is loaded.
            if (selected == null)
            {
                CustomMessageBox.Show(
                    NameMgr.LattReocrd(),
                    NameMgr.Warning(),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            // Reload invoice with full relationships for viewing
            var invoice = await _taxInvoiceService.GetInvoiceByIdAsync(selected.Id);
            // When the service returns null the method ends without any message or form.
            if (invoice != null)
            {
                var frmView = new FrmTaxInvoiceView(_taxInvoiceService);
                // The invoice is assigned before Show, so it is in place when the form first
                // appears.
                frmView.SetInvoice(invoice);
                frmView.Show();
            }
        }

        private async Task ConfirmAndProcessAsync()
        {
            // Declining the dialog returns before any selected invoice is processed.
            if (!ConfirmAction(NameMgr.ConfirmQuestion(), NameMgr.ConfirmTitle()))
                return;

            await ProcessSelectedInvoicesAsync();
        }
    }
}
