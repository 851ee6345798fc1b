/*
 * Provides the button handlers of the tax invoice list: changing one invoice's send status,
 * sending the selected invoices, and opening a correction for one invoice. Each handler checks the
 * grid selection first and returns after a warning on the first failed rule. Only after all checks
 * pass does it show the loading overlay and call TaxService. ChangeSendStatusAsync and
 * CorrectInvoiceAsync check the value returned by ShowLoading after each awaited call and report
 * cancellation through an OperationCanceledException handler. ChangeSendStatusAsync and
 * CorrectInvoiceAsync reload the grid through LoadInvoicesAsync after a successful change.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.TaxModule.Configs;
using Belvivex.App.Modules.TaxModule.Enums;
using Belvivex.App.Modules.TaxModule.Services;
using Belvivex.App.Modules.TaxModule.ViewModels;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using SendStatus = Belvivex.App.Modules.TaxModule.Enums.TaxEnums.SendStatus;

namespace Belvivex.App.Modules.TaxModule.Forms
{
    public partial class FrmTaxInvoiceList
    {
        /// <summary>
        /// Builds a temporary modal dialog showing the current send status and a combo box of
        /// allowed new statuses, then applies the choice to a freshly loaded copy of the invoice
        /// rather than to the grid row.
        /// </summary>
        private async Task ChangeSendStatusAsync(TaxInvoiceListViewModel selected)
        {
            // The using declaration disposes the dialog when the method exits, including on every
            // early return below.
            using var tmpForm = new BaseForm
            {
                Text = ela.jfo.yA(),
                Size = new Size(450, 240),
                StartPosition = FormStartPosition.CenterParent,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                MaximizeBox = false,
                MinimizeBox = false
            };

            var lblSendStatus = new Label { Text = ela.jfo.bct(), Location = new Point(20, 30), Size = new Size(85, 23) };
            var txtSendStatus = new Label { Location = new Point(105, 30), Size = new Size(300, 23), Text = AppEnumHelper.GetDescription<SendStatus>(selected.SendStatusId), TextAlign = ContentAlignment.MiddleLeft };

            var lblApprovalStatus = new Label { Text = ela.jfo.yY(), Location = new Point(20, 70), AutoSize = true };
            var cmbApprovalStatus = new ComboBox
            {
                Location = new Point(110, 67),
                Size = new Size(300, 25),
                DropDownStyle = ComboBoxStyle.DropDownList,
            };
            // The combo box offers only these three statuses; the current status is shown as
            // read-only text above it.
            var displaySendStatuses = new[] { SendStatus.NotSent, SendStatus.InquiryResultFailed, SendStatus.DoNotSend };
            var fullList = AppEnumHelper.GetEnumItems<SendStatus>();
            var filteredList = fullList
                .Where(x => displaySendStatuses.Contains(x.Value))
                .ToList();
            cmbApprovalStatus.DataSource = filteredList;
            cmbApprovalStatus.DisplayMember = ela.jfo.If();
            cmbApprovalStatus.ValueMember = ela.jfo.IG();
            // The cast is needed because SendStatusId is an int while the list values are
            // SendStatus. Preselecting the current status means pressing OK without a change
            // reaches the equal-status check below.
            cmbApprovalStatus.SelectedValue = (SendStatus)selected.SendStatusId;


            var btnOk = new Button { Text = ela.jfo.Es(), Location = new Point(200, 120), Size = new Size(90, 30), DialogResult = DialogResult.OK };
            var btnCancel = new Button { Text = ela.jfo.sH(), Location = new Point(300, 120), Size = new Size(90, 30), DialogResult = DialogResult.Cancel };


            tmpForm.Controls.AddRange(new Control[]
            {
                lblSendStatus,
                txtSendStatus,

                lblApprovalStatus,
                cmbApprovalStatus,

                btnOk,
                btnCancel
            });

            tmpForm.AcceptButton = btnOk;
            tmpForm.CancelButton = btnCancel;
            if (await tmpForm.ShowDialogAsync(this) != DialogResult.OK)
                return;

            // The pattern match also rejects a null SelectedValue, so nothing is saved when no
            // item is selected.
            if (cmbApprovalStatus.SelectedValue is not SendStatus selectSendStatus)
                return;
            if (selectSendStatus == (SendStatus)selected.SendStatusId)
            {
                DialogHelper.ShowInfo(ela.jfo.bcU(), ela.jfo.mf());
                return;
            }

            // Moving back to NotSent on an invoice that already has a taxid needs confirmation,
            // because the NotSent branch below clears its tax identifiers, inquiry results and
            // approval status.
            if (selectSendStatus == SendStatus.NotSent &&
                !string.IsNullOrWhiteSpace(selected.taxid) &&
                !DialogHelper.ShowQuestion(ela.jfo.bcu(), ela.jfo.sj()))
            {
                return;
            }
            // From here the finally block hides the overlay on every path, including the early
            // return when the invoice is missing.
            var cts = ShowLoading(ela.jfo.bcV(), modal: true);
            try
            {
                // The invoice is reloaded by Id so the update is made on the stored entity, not on
                // the list view model.
                var invoice = await TaxService.GetInvoiceByIdAsync(selected.Id);

                if (invoice == null)
                {
                    DialogHelper.ShowError(ela.jfo.bCf(), ela.jfo.Fu());
                    return;
                }

                cts.ThrowIfCancellationRequested();

                invoice.SendStatusId = (int)selectSendStatus;

                // Only a reset to NotSent clears Irtaxid, Inno, SendInquiryResults and
                // ApprovalStatus and reassigns Uid and ReferenceNumber. InquiryResultFailed and
                // DoNotSend change SendStatusId alone.
                if (selectSendStatus == SendStatus.NotSent)
                {
                    invoice.Irtaxid = null;
                    invoice.Inno = null;
                    invoice.Uid = ela.jfo.Y();
                    invoice.ReferenceNumber = ela.jfo.Y();
                    invoice.SendInquiryResults = null;
                    invoice.ApprovalStatus = null;
                }

                var updated = await TaxService.UpdateInvoiceAsync(invoice);
                // A cancellation after the save skips the success message and the reload, but the
                // update has already been made.
                cts.ThrowIfCancellationRequested();

                if (updated)
                {
                    DialogHelper.ShowSuccess(ela.jfo.bcv(), ela.jfo.mj());
                    await LoadInvoicesAsync(false);
                }
                else
                {
                    DialogHelper.ShowWarning(ela.jfo.bcW(), ela.jfo.Fu());
                }
            }
            catch (OperationCanceledException)
            {
                DialogHelper.ShowInfo(ela.jfo.bcw(), ela.jfo.sH());
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                DialogHelper.ShowError(ela.jfo.Gv() + ex.Message, ela.jfo.Fu());
            }
            finally
            {
                HideLoading();
            }
        }

        /// <summary>
        /// Checks permission, a non-empty selection, allowed send statuses and approval state in
        /// that order. It then sends either one invoice or the whole selection.
        /// </summary>
        private async Task SendToTaxSystemAsync()
        {
            if (!HasAccess(ela.jfo.Nj(), ela.jfo.yA()))
                return;

            var ids = GetSelectedInvoiceIds();
            if (ids.Count == 0)
            {
                DialogHelper.ShowWarning(ela.jfo.bcX(), ela.jfo.sj());
                return;
            }
            // A selected row whose SendStatusId is not one of these values blocks the whole send,
            // not just that row.
            var status2 = new[] { 1, 4, 5 };
            var failedRows = new List<TaxInvoiceListViewModel>();
            // Both loops read dgvInvoices.SelectedRows directly and skip rows whose DataBoundItem
            // is not a TaxInvoiceListViewModel.
            foreach (DataGridViewRow row in dgvInvoices.SelectedRows)
            {
                if (row.DataBoundItem is TaxInvoiceListViewModel vm)
                {
                    if (!status2.Contains(vm.SendStatusId))
                        failedRows.Add(vm);

                }
            }

            if (failedRows.Count > 0)
            {
                // For example, if two of five selected rows fail, both invoice numbers are joined
                // into a single warning and none of the five is sent.
                var invalidNumbers = string.Join(ela.jfo.Ec(), failedRows.Select(x => x.InvoiceNumber));
                DialogHelper.ShowWarning(ela.jfo.bcx() + invalidNumbers, ela.jfo.Fu());
                return;
            }


            // The second pass rejects invoices already approved. ApprovalStatus is a string here,
            // so it is compared with the enum names.
            var approvedRows = new List<TaxInvoiceListViewModel>();

            foreach (DataGridViewRow row in dgvInvoices.SelectedRows)
            {
                if (row.DataBoundItem is TaxInvoiceListViewModel vm)
                {
                    // فقط تأیید شده‌ها
                    if (vm.ApprovalStatus == TaxEnums.ApprovalStatus.APPROVED.ToString() ||
                        vm.ApprovalStatus == TaxEnums.ApprovalStatus.SYSTEMIC_APPROVED.ToString())
                    {
                        approvedRows.Add(vm);
                    }
                }
            }
            if (approvedRows.Count > 0)
            {
                var invalidNumbers = string.Join(ela.jfo.gN(), approvedRows.Select(x => x.InvoiceNumber));
                DialogHelper.ShowWarning(ela.jfo.bcY() + invalidNumbers, ela.jfo.Fu());
                return;
            }
            // Exactly one id takes the single-invoice path through GetSelectedInvoice; two or more
            // take the batch path.
            if (ids.Count == 1)
            {
                await SendInvoiceAsync(GetSelectedInvoice());
            }
            else
            {
                await SendSelectedInvoicesAsync();
            }
        }

        /// <summary>
        /// Checks permission, selection, the ins value, revocation, taxid, approval status and
        /// absence of an active reference invoice. It then opens FrmTaxInvoiceCorrection on the
        /// reloaded invoice.
        /// </summary>
        private async Task CorrectInvoiceAsync()
        {
            if (!HasAccess(ela.jfo.Wv(), ela.jfo.bCM()))
                return;

            var selected = GetSelectedInvoice();

            if (selected == null)
            {
                DialogHelper.ShowWarning(ela.jfo.bcH(), ela.jfo.sj());
                return;
            }

            // Only ins values 1 and 2 pass; for example, ins 3 shows a warning and stops.
            if (!(selected.ins==1) && !(selected.ins == 2) )
            {
                DialogHelper.ShowWarning(ela.jfo.bcy(), ela.jfo.Fu());
                return;
            }

            if (selected.isRevoked)
            {
                DialogHelper.ShowWarning(ela.jfo.bcZ(), ela.jfo.Fu());
                return;
            }

            if (string.IsNullOrWhiteSpace(selected.taxid))
            {
                DialogHelper.ShowWarning(ela.jfo.bcz(), ela.jfo.Fu());
                return;
            }

            var validStatus = new[]
            {
                TaxEnums.ApprovalStatus.APPROVED.ToString(),
                TaxEnums.ApprovalStatus.SYSTEMIC_APPROVED.ToString(),
                TaxEnums.ApprovalStatus.NO_NEED_REACTION.ToString()
            };


            // A null ApprovalStatus is replaced before the lookup so the checks below always work
            // on a string.
            string status = selected.ApprovalStatus ?? ela.jfo.Y();
            if(!validStatus.Contains(status))
            {

                 // NOT_FOUND gets its own warning; any other rejected status is shown through its
                 // description from GetApprovalStatusDescription.
                 if (status == TaxEnums.ApprovalStatus.NOT_FOUND.ToString())
                {
                    DialogHelper.ShowWarning(ela.jfo.bcK(), ela.jfo.bck());
                    return;
                }

                string submmit = GetApprovalStatusDescription(status);
                DialogHelper.ShowWarning(ela.jfo.bcL() + submmit +ela.jfo.bDA(), ela.jfo.Fu());
                return;

            }

            var cts = ShowLoading(ela.jfo.bDa(), modal: true);
            // Records whether HideLoading was already called before the prompt or the correction
            // form. The finally blocks skip it only in that case.
            bool loadingHidden = false;
            try
            {
                // The reference check uses SourceInvoiceId, not Id, so it looks at the invoice
                // this row was issued from.
                var hasReference = await TaxService.HasActiveReferenceInvoiceAsync(selected.SourceInvoiceId);
                cts.ThrowIfCancellationRequested();
                if (hasReference)
                {
                    DialogHelper.ShowWarning(ela.jfo.bDB(), ela.jfo.Fu());
                    return;
                }
                // The overlay is closed before the confirmation question so it is not left open
                // while the user answers.
                HideLoading();
                loadingHidden = true;

                if (!DialogHelper.ShowQuestion(ela.jfo.bDb() + selected.InvoiceNumber +ela.jfo.bcN() + ela.jfo.bcn() + selected.taxid , ela.jfo.bDC()))
                    return;


                // cts is reassigned, so the cancellation checks that follow watch the new overlay.
                cts = ShowLoading(ela.jfo.bDc(), modal: true);
                loadingHidden = false;
                try
                {
                    // The full invoice is reloaded because the correction form receives the stored
                    // entity, not the list view model.
                    var invoice = await TaxService.GetInvoiceByIdAsync(selected.Id);
                    cts.ThrowIfCancellationRequested();

                    if (invoice == null)
                    {
                        DialogHelper.ShowError(ela.jfo.bCf(), ela.jfo.Fu());
                        return;
                    }


                    HideLoading();
                    loadingHidden = true;

                    // The form is resolved from Program.ServiceProvider. SetInvoice is called on
                    // it before the dialog is shown.
                    var frmCorrection = Program.ServiceProvider.GetRequiredService<FrmTaxInvoiceCorrection>();

                    frmCorrection.SetInvoice(invoice);

                    if (await frmCorrection.ShowDialogAsync(this) != DialogResult.OK)
                        return;

                    // The list reloads only when the correction form closes with OK.
                    await LoadInvoicesAsync(true);
                }
                finally
                {
                    if (!loadingHidden)
                        HideLoading();
                }
            }
            catch (OperationCanceledException)
            {
                DialogHelper.ShowInfo(ela.jfo.Fz(), ela.jfo.sH());
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                DialogHelper.ShowError(ela.jfo.Gv() + ex.Message, ela.jfo.Fu());
            }
            finally
            {
                if (!loadingHidden)
                    HideLoading();
            }
        }
    }
}
