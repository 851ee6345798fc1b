/*
 * Lets the user pick a bank account, check type, member and registration status for the check
 * record, and saves that record. Each picker disables its button and opens a selector. A chosen
 * item is copied into the form's text boxes and into either form fields or `_chkRec`. The button
 * is re-enabled in `finally`, so a cancelled pick or an exception never leaves it disabled. Save
 * fills `_chkRec` from the form, hands it to the check service, and reports any failure through
 * `_statusText` and `_iconStatus`.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services.chk;
using Belvivex.App.Services.prs;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Windows.Forms.VisualStyles;
using static Belvivex.App.Forms.Common.Selector.SelectorService;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Forms.chk.CheckRec
{
    public partial class FrmCheckRec: BaseForm
    {
        private async Task BCH()
        {
            btnBankAccount.Enabled = false;
            try
            {
                // The context is disposed when the method ends, after the selector has run its
                // query and returned.
                using var _db = this._dbFactory.CreateDbContext();

                // Only float accounts whose type's ParentId equals the `حساب_موقت_بانکی` enum
                // value are listed. The account's Name is shown and its Code is the second column.
                var data = await _db.Set<FloatAccounts>().Where(x => x.FloatAccountType.ParentId == (long)AppEnums.FloatAccountType.حساب_موقت_بانکی).AsQueryable()
                    .ShowSelectorAsync("Bank accounts", x => x.Name, x => x.Code, null, true, null, new Size(300, 400))
                    ;

                if (data is not null)
                {
                    this.txtBankAccountName.Text = data.Name;
                    // The Id goes to `_flAccountId`, not `_floatAccountId`, and this method does
                    // not write it onto `_chkRec`.
                    this._flAccountId = data.Id;
                }
            }
            finally
            {
                btnBankAccount.Enabled = true;
            }
        }

        private async Task<(bool, long)> Save()
        {
            try
            {
                // `_chkRec` must be filled from the form before the service sees it.
                await this.FillCheckRec();

                // Passes `!_isNew`, so a record loaded for editing is saved with `true` and a new
                // one with `false`.
                var (isSuccess, id, _responseMessage) = await _chkRecService.SaveCheckRecAsync(_chkRec, !_isNew);
                if (isSuccess)
                {
                    return (true, id);
                }

                this.InvokeSafe(() =>
                {
                    this._iconStatus = AppIconsSvgPaths.Circle;
                    // A null service message falls back to the fixed text.
                    this._statusText = _responseMessage ?? "خطا در ثبت";

                    return DialogResult.OK;
                });

                // A returned Id of 0 marks failure; callers should test the bool first.
                return (false, 0);


            }
            catch (DbUpdateException ex)
            {
                // The inner exception usually carries the database's own error text, so it is
                // preferred when present.
                var message = ex.InnerException?.Message ?? ex.Message;
                this.InvokeSafe(() => {
                    this._iconStatus = AppIconsSvgPaths.Circle;
                    this._statusText = message;
                    return DialogResult.OK;
                });
                return (false, 0);
            }
            catch (Exception ex)
            {
                this.InvokeSafe(() => {
                    this._iconStatus = AppIconsSvgPaths.Circle;
                    this._statusText = ex.Message;
                    return DialogResult.OK;
                });
                return (false, 0);
            }
        }

        private async Task chkTyp()
        {
            btnCheckType.Enabled = false;
            try
            {
                // The enum's values become DTOs whose Id is the numeric enum value and whose Name
                // is the display name.
                var _items = AppEnumHelper.GetEnumItems<CheckType>().Select(x => new CheckTypeDto { Id = (long)x.Value, Name = x.DisplayName }).ToList();
                var itm = _items.ShowSelectorAsync("Check types", x => x.Name, x => x.Id.ToString(), x => x.Id, true, null, new Size(300, 400));
                var data = await itm;

                if (data is not null)
                {
                    this.txtCheckType.Text = data.Name;
                    this._chkRec.CheckTypeId = data.Id;
                }

            }
            finally
            {
                btnCheckType.Enabled = true;
                // Focus moves to the cheque number even when the pick was cancelled or failed.
                txtChequeNumber.Focus();
            }

        }

        private async Task H()
        {
            btnMember.Enabled = false;
            try
            {
                var _personService = new PersonService(this._dbFactory);

                var data = await _personService.SelectPersonFloatAccountAsync();

                if (data is not null)
                {
                    this.txtMemberName.Text = data.Name;
                    // A null member code shows as an empty box.
                    this.txtMemberCode.Text = data.Code ?? "";
                    this._floatAccountId = data.Id;

                    // The selected account is stored both in the field and on `_chkRec` before `T`
                    // runs.
                    this._chkRec.FloatAccountId = this._floatAccountId;

                    await this.T();
                }

            }
            finally
            {
                btnMember.Enabled = true;
            }
        }

        private async Task Regst()
        {
            btnRegistration.Enabled = false;
            try
            {
                var _items = AppEnumHelper.GetEnumItems<CheckRecRegistrationStatusEnum>().Select(x => new CheckRecRegistrationStatusDto { Id = (long)x.Value, Name = x.DisplayName }).ToList();    
                var itm = _items.ShowSelectorAsync("Registration status", x => x.Name, x => x.Id.ToString(), x => x.Id, false, null, new Size(300, 400));
                var data = await itm;

                if (data is not null)
                {
                    this.txtRegistration.Text = data.Name;
                    // Only the `واریز_شده` status sets `IsRegistered` to true; any other choice
                    // sets it to false, and cancelling leaves it unchanged.
                    _chkRec.IsRegistered = data.Id == (long)CheckRecRegistrationStatusEnum.واریز_شده;
                }

            }
            finally
            {
                btnRegistration.Enabled = true;
            }
        }
    }
}
