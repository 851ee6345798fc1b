/*
 * Prepares the check form for a new record when it loads, and refills its detail grid from the
 * database. On load it fills in the document date and the next serial number. It then builds an
 * in-memory CheckPays header with Id 0, tied to the session's company, branch and fiscal year.
 * Leaving the bank account code field looks up an active account by that code. When that account
 * differs from the current detail's account, FindChecks reloads the grid rows stored under the
 * current header and recalculates the total.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.EntityFrameworkCore;
using Belvivex.Core;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Services;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Dtos;

namespace Belvivex.App.Forms.chk.CheckPay
{
    public partial class FrmCheckPay : BaseForm
    {
        private async Task FrmCheckPay_Load(object? sender, EventArgs e)
        {
            Text = "ثبت چک";
            _txtDocDate.Text = Belvivex.App.Utilities.Helpers.DateTimeHelper.GetCurrentPersianDate();
            // This short-lived context only supplies the serial number and is disposed when the
            // method ends.
            using var dc = await _DBContextFactory.CreateDbContextAsync();
            _txtDocNo.Text = await Belvivex.App.Utilities.Ops.SerialNumberGenerator.GetNextNumberAsync(dc, AppEnums.EntityType.CheckPay);
            // The header is built here but not saved; Id 0 and a fresh UniqueId mark it as new,
            // and DocNo and DocDate are copied from the text boxes just filled.
            _CheckPays = new CheckPays
            {
                CompanyId = Session.Current.CompanyId,
                BranchId = Session.Current.BranchId,
                FiscalYearId = Session.Current.FiscalYearId,
                RecordStatusTypeId = (long)AppEnums.RecordStatusType.Register,
                CheckTypeId = (long)AppEnums.CheckType.Received,
                CheckPayStatusTypeId = (long)AppEnums.CheckPayStatusType.Printable,
                DocNo = _txtDocNo.Text,
                DocDate = DateTimeHelper.ToGregorianDate(_txtDocDate.Text),
                Description = string.Empty,
                InsertedBy = Session.Current.UserId,
                UniqueId = Guid.NewGuid(),
                Id = 0,
                CheckPayDetails = new List<CheckPayDetails>() // برای جلوگیری از Null Reference
            };

            _lblSubmitEmpNameValue.Text = Session.Current.UserName;
            _lblTitle.Text = string.Empty;
            _lblMeter.Text = string.Empty;
            _lblTnAmount.Text = _txtDocDate.Text;
            _lblDocDateTime.Text = DateTime.Now.ToString(Session.Current.DateTimeFormat);
            _lblSubmitCompany.Text = string.Empty;
            _lblSubmiRStatus.Text = string.Empty;
            // Clears the grid so no rows from an earlier record stay visible.
            _gridCheckPayDetailViewModel.DataSource = null;
        }


        private async Task _txtBankAccountCode_Leave(object? sender, EventArgs e)
        {
            using var dc = _DBContextFactory.CreateDbContext();
            // Only active accounts match, so an unknown or inactive code gives null.
            var _BankAccounts = await dc.BankAccounts.Where(x => x.Code == _txtBankAccountCode.Text && x.IsActive).FirstOrDefaultAsync();
            // When no account is found, the id resets to 0 and the name goes blank, so no stale
            // account is kept.
            _bankAccountId = _BankAccounts?.Id ?? 0;
            _lblBankAccountName.Text = _BankAccounts?.Name ?? string.Empty;
            // Reloads only for a found account that differs from the current detail's; for
            // example, with BankAccountId 5, entering account 7's code reloads and entering 5's
            // does not.
            if (_BankAccounts != null && _checkPayDetailViewModel != null && _BankAccounts.Id != _checkPayDetailViewModel.BankAccountId)
            {
                FindChecks();
            }
        }

        private async Task FindChecks()
        {
            // Skipped before the load has built the header, and while the details-loading flag is
            // set.
            if (_CheckPays != null && !_isDetailsLoading)
            {
                await using var dc = await _DBContextFactory.CreateDbContextAsync();
                
                // The first projection runs in the database and fetches four columns in insertion
                // order; the in-memory step sets AmountPerRial to 0.
                var _CheckPayDetailViewModelss = (await dc.CheckPayDetails
                    .Where(x => x.CheckPayId == _CheckPays.Id)
                    .OrderBy(x => x.InsertServerDateTime)
                    .Select(x => new
                    {
                        x.Id,
                        x.DocDate,
                        x.Description,
                        x.CheckPayStatusTypeId
                    })
                    .ToListAsync())
                    .Select(x => new CheckPayDetailViewModel
                    {
                        Id = x.Id,
                        DocDate = x.DocDate,
                        Description = x.Description,
                        AmountPerRial = 0 ,
                        CheckPayStatusTypeId = x.CheckPayStatusTypeId
                    })
                    .ToList();

                // Setting null first makes the grid drop its old binding before the new list is
                // bound.
                _gridCheckPayDetailViewModel.DataSource = null;
                _gridCheckPayDetailViewModel.DataSource = _CheckPayDetailViewModelss;

                // The total is recalculated only after the grid holds the new rows.
                CalculateTotalAmount();
            }
        }
    }
}
