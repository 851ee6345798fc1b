/*
 * Fills and updates the float account shown on the check receipt, either from the record's saved
 * account id, from a code typed by the user or from the account linked to an invoice, and keeps
 * `_floatAccountId` and `_checkRec.FloatAccountId` in step. Text box writes after database reads
 * go through InvokeSafe where the code may be off the UI thread. The print and report methods
 * fetch data through `_reportService` for this form's Name and the record's Id, and show a message
 * when nothing comes back. Saving runs `SaveAsync` through ButtonHelper with `btnSave`.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Forms.Common;
using Belvivex.App.Dtos;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Forms.chk.CheckRec
{
    public partial class FrmCheckRec : BaseForm
    {
        private async Task LoadFloatAccountAsync()
        {
            // An id of zero or below means no account is assigned, so nothing is queried and the
            // text boxes keep their current values.
            if (_checkRec.FloatAccountId <= 0) return;

            using var db = _dbFactory.CreateDbContext();
            var fa = await db.FloatAccounts
                .FirstOrDefaultAsync(x => x.Id == _checkRec.FloatAccountId)
                .ConfigureAwait(false);

            // When no row matches, neither `_floatAccountId` nor the text boxes change.
            if (fa != null)
            {
                _floatAccountId = fa.Id;
                // Because of ConfigureAwait(false) above, this code may resume on a pool thread,
                // so the text box writes are marshalled to the UI thread when required.
                if (InvokeRequired)
                {
                    this.InvokeSafe(() =>
                    {
                        txtFloatAccountCode.Text = fa.Code ?? "";
                        txtFloatAccountName.Text = fa.Name ?? "";
                    });
                }
                else
                {
                    txtFloatAccountCode.Text = fa.Code ?? "";
                    txtFloatAccountName.Text = fa.Name ?? "";
                }
            }
        }

        private async Task LookupFloatAccountByCodeAsync()
        {
            using var db = _dbFactory.CreateDbContext();
            // The match on the code text is exact, and only Id and Name are loaded; if several
            // rows share a code, the first one returned is used.
            var fa = await db.FloatAccounts
                .Where(x => x.Code == txtFloatAccountCode.Text)
                .Select(x => new { x.Id, x.Name })
                .FirstOrDefaultAsync()
                .ConfigureAwait(false);

            if (fa != null)
            {
                // Both the form field and the record are set, so the chosen account is stored with
                // the record.
                _floatAccountId = fa.Id;
                _checkRec.FloatAccountId = _floatAccountId;
                this.InvokeSafe(() => txtFloatAccountName.Text = fa.Name ?? "");
            }
            else
            {
                // An unknown code only clears the code box; `_floatAccountId` and the record keep
                // their earlier values.
                this.InvokeSafe(() => txtFloatAccountCode.Text = "");
            }
        }

        private async Task LoadInvoiceFloatAccountAsync()
        {
            if (_invoiceId <= 0) return;

            using var db = await _dbFactory.CreateDbContextAsync();
            // The company, branch and fiscal year filters limit the lookup to the current
            // session's context; an invoice outside it gives null, and nothing changes.
            var inv = await db.Invoices
                .Include(x => x.PersonFloatAccount)
                    .ThenInclude(f => f.Person)
                .FirstOrDefaultAsync(x => x.Id == _invoiceId &&
                                         x.CompanyId == Session.Current.CompanyId &&
                                         x.BranchId == Session.Current.BranchId &&
                                         x.FiscalYearId == Session.Current.FiscalYearId);

            if (inv?.PersonFloatAccount != null)
            {
                _floatAccountId = inv.PersonFloatAccount.Id;
                _checkRec.FloatAccountId = _floatAccountId;
                // The same label text is written to the description box and to DocReason, so the
                // record and the screen match.
                var label = "سند مربوط به فاکتور " + inv.DocNo + " و مشتری ";
                this.txtDescription.Text = label;
                _checkRec.DocReason = label;
                this.InvokeSafe(() => RefreshGrid());
            }
        }

        private async Task ShowPrintSelectorAsync()
        {
            var result = await _reportService.GetReportDataAsync(Name, _checkRec.Id);
            // A result with no Header is treated the same as no result.
            if (result == null || result.Header == null)
            {
                CustomMessageBox.Show("اطلاعاتی برای نمایش یافت نشد یا اتصال به پایگاه داده وجود ندارد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            var selector = new Modules.PrintModule.Forms.FrmPrintSelector(_reportService, _dbFactory, Name, "دریافت چک", result, _checkRec.Id);
            await selector.ShowDialogAsync();
        }

        private async Task ShowReportAsync()
        {
            var report = await this._reportService.GetReportAsync(this.Name, this._checkRec.Id, null);
            if (report == null)
            {
                CustomMessageBox.Show("گزارش قابل اجرا یافت نشد.");
                return;
            }

            await report.ShowAsync();
        }

        private async Task RunSaveAsync()
        {
            await ButtonHelper.RunFullLockAsync(btnSave, SaveAsync);
        }
    }
}
