/*
 * Edits one bank account in a dialog whose controls are built in code. On Load it reads the
 * company's float accounts, proposes a numeric code for a new account and copies the entity into
 * the controls. Save validates the fields and rejects a code already used in the company. It then
 * adds the caller's entity or updates a freshly loaded row, commits, and closes with OK. Each
 * database step opens and disposes its own context, so no context outlives a single call.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.Acc.AccDefinitions
{
    /// <summary>
    /// Dialog over one BankAccounts instance that the caller owns (FrmBankAccountList opens it for new, edit and view).
    /// Like FrmCashDesk, it builds its controls in code.
    /// On save it fills the entity from the fields, adds it when isNew and otherwise updates it; OK closes the dialog.
    /// </summary>
    public class FrmBankAccount : BaseForm
    {
        /// <summary>
        /// The caller's instance: on insert it is the object added to the context.
        /// </summary>
        private readonly BankAccounts _entity;
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// Set once in the constructor. _isNew chooses the insert path and the title, and
        /// _isReadOnly disables every field and hides Save.
        /// </summary>
        private readonly bool _isNew;
        private readonly bool _isReadOnly;

        /// <summary>
        /// Controls are internal fields created inline, so they exist before the constructor lays
        /// them out and can be read directly by ValidateFields and SaveAsync.
        /// </summary>
        internal readonly TextBox TxtCode = new() { Width = 160 };
        internal readonly TextBox TxtName = new() { Width = 320 };
        internal readonly ComboBox CmbFloatAccount = new() { Width = 320, DropDownStyle = ComboBoxStyle.DropDownList };
        internal readonly TextBox TxtAccountNumber = new() { Width = 240 };
        internal readonly TextBox TxtShebaNumber = new() { Width = 320 };
        internal readonly TextBox TxtCardNumber = new() { Width = 240 };
        internal readonly TextBox TxtBranchCode = new() { Width = 120 };
        internal readonly TextBox TxtBranchName = new() { Width = 240 };
        internal readonly TextBox TxtOwnerName = new() { Width = 320 };
        internal readonly CheckBox ChkHasPos = new() { Text = "دارای کارتخوان", AutoSize = true };
        internal readonly CheckBox ChkIsActive = new() { Text = "فعال", AutoSize = true };
        internal readonly TextBox TxtDescription = new() { Width = 320, Height = 60, Multiline = true };
        internal readonly Button BtnSave = new() { Text = "ذخیره", Width = 100 };
        internal readonly Button BtnCancel = new() { Text = "انصراف", Width = 100, DialogResult = DialogResult.Cancel };

        public FrmBankAccount(BankAccounts entity, IDbContextFactory<DBContext> dbContextFactory, bool isNew, bool isReadOnly)
        {
            _entity = entity ?? throw new ArgumentNullException(nameof(entity));
            _dbContextFactory = dbContextFactory ?? throw new ArgumentNullException(nameof(dbContextFactory));
            _isNew = isNew;
            _isReadOnly = isReadOnly;

            // The view title is used only when isNew is false; a new account always gets the
            // definition title, even when read-only.
            Text = isNew ? "تعریف حساب بانکی" : isReadOnly ? "مشاهده حساب بانکی" : "ویرایش حساب بانکی";
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            CancelButton = BtnCancel;

            var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
            // With two columns the panel fills left to right, so each call puts the label in the
            // first column and the control in the second, making one row. The order of the calls
            // below is the order on screen.
            void Row(string label, Control control)
            {
                layout.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Right, Margin = new Padding(3, 7, 3, 3) });
                layout.Controls.Add(control);
            }
            Row("کد", TxtCode);
            Row("نام", TxtName);
            Row("حساب تفصیلی", CmbFloatAccount);
            Row("شماره حساب", TxtAccountNumber);
            Row("شماره شبا", TxtShebaNumber);
            Row("شماره کارت", TxtCardNumber);
            Row("کد شعبه", TxtBranchCode);
            Row("نام شعبه", TxtBranchName);
            Row("صاحب حساب", TxtOwnerName);
            Row("توضیحات", TxtDescription);
            var checks = new FlowLayoutPanel { AutoSize = true };
            checks.Controls.AddRange(new Control[] { ChkIsActive, ChkHasPos });
            Row(string.Empty, checks);
            var buttons = new FlowLayoutPanel { AutoSize = true };
            buttons.Controls.AddRange(new Control[] { BtnSave, BtnCancel });
            Row(string.Empty, buttons);
            Controls.Add(layout);

            // The handler awaits SaveAsync, whose try block catches database and other errors, so
            // a failed save shows a message instead of escaping the event.
            BtnSave.Click += async (s, e) => await SaveAsync();
            // Shown modeless (FormDialogHelper), where the button's DialogResult alone closes nothing.
            BtnCancel.Click += (s, e) => Close();
            Load += async (s, e) => await LoadFormAsync();
        }

        /// <summary>Fills the float account list and the fields from the entity.</summary>
        internal async Task LoadFormAsync()
        {
            try
            {
                await using var db = await _dbContextFactory.CreateDbContextAsync();
                // Keeps only the entity's company, and within it the active accounts plus the one
                // already assigned even if inactive, so an existing selection can still be shown.
                var floats = await db.FloatAccounts
                    .Where(f => f.CompanyId == _entity.CompanyId && (f.IsActive || f.Id == _entity.FloatAccountId))
                    .OrderBy(f => f.Code)
                    .Select(f => new KeyValuePair<long, string>(f.Id, f.Code + " - " + f.Name))
                    .ToListAsync();
                CmbFloatAccount.DisplayMember = "Value";
                CmbFloatAccount.ValueMember = "Key";
                CmbFloatAccount.DataSource = floats;
                // An Id of zero or less means no float account yet, so the combo starts empty and
                // validation will ask for one.
                if (_entity.FloatAccountId > 0) CmbFloatAccount.SelectedValue = _entity.FloatAccountId;
                else CmbFloatAccount.SelectedIndex = -1;

                // Only a new account with a blank code gets a proposed code; an edited account
                // keeps its own.
                if (_isNew && string.IsNullOrWhiteSpace(_entity.Code))
                {
                    var codes = await db.BankAccounts.Where(b => b.CompanyId == _entity.CompanyId).Select(b => b.Code).ToListAsync();
                    // Non-numeric codes count as 0 and a company with no accounts gives 0, so the
                    // next code is the largest numeric code plus one: codes 3, A7 and 10 give 11,
                    // and no codes give 1.
                    long next = codes.Select(c => long.TryParse(c, out var n) ? n : 0).DefaultIfEmpty(0).Max() + 1;
                    _entity.Code = next.ToString();
                }
            }
            catch (Exception ex)
            {
                // A failed read is only logged; the fields below are still filled from the entity,
                // and the combo may stay empty.
                AppLogger.LogError(ex, "FrmBankAccount.LoadFormAsync");
            }

            TxtCode.Text = _entity.Code;
            // A new entity whose name equals this fixed text shows an empty box instead; any other
            // name is shown as stored.
            TxtName.Text = _isNew && _entity.Name == "حساب جدید" ? string.Empty : _entity.Name;
            TxtAccountNumber.Text = _entity.AccountNumber;
            TxtShebaNumber.Text = _entity.ShebaNumber;
            TxtCardNumber.Text = _entity.CardNumber;
            TxtBranchCode.Text = _entity.BranchCode;
            TxtBranchName.Text = _entity.BranchName;
            TxtOwnerName.Text = _entity.AccountOwnerName;
            TxtDescription.Text = _entity.Description;
            ChkHasPos.Checked = _entity.HasPos;
            ChkIsActive.Checked = _isNew || _entity.IsActive;

            if (_isReadOnly)
            {
                foreach (var c in new Control[] { TxtCode, TxtName, CmbFloatAccount, TxtAccountNumber, TxtShebaNumber, TxtCardNumber,
                             TxtBranchCode, TxtBranchName, TxtOwnerName, TxtDescription, ChkHasPos, ChkIsActive })
                    c.Enabled = false;
                BtnSave.Visible = false;
            }
        }

        /// <summary>Checks the fields; returns the first problem or null.</summary>
        internal string? ValidateFields(out long floatAccountId)
        {
            // The combo's values are the long keys from LoadFormAsync. With nothing selected,
            // SelectedValue is not a long, so the Id becomes 0 and fails the last check.
            floatAccountId = CmbFloatAccount.SelectedValue is long id ? id : 0;
            // Checks run in screen order and stop at the first failure, so one message is shown
            // per attempt.
            if (string.IsNullOrWhiteSpace(TxtCode.Text)) return "کد حساب بانکی را وارد کنید.";
            if (string.IsNullOrWhiteSpace(TxtName.Text)) return "نام حساب بانکی را وارد کنید.";
            if (floatAccountId <= 0) return "حساب تفصیلی را انتخاب کنید.";
            return null;
        }

        /// <summary>Writes the entity (insert or update); true when saved, the dialog then closes with OK.</summary>
        internal async Task<bool> SaveAsync()
        {
            if (_isReadOnly) return false;
            var problem = ValidateFields(out long floatAccountId);
            if (problem != null)
            {
                CustomMessageBox.Show(problem, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            try
            {
                await using var db = await _dbContextFactory.CreateDbContextAsync();
                string code = TxtCode.Text.Trim();
                // Compares the trimmed code within the same company and excludes the account's own
                // Id, so re-saving an unchanged code is not a duplicate.
                bool duplicate = await db.BankAccounts.AnyAsync(b => b.CompanyId == _entity.CompanyId && b.Code == code && b.Id != _entity.Id);
                if (duplicate)
                {
                    CustomMessageBox.Show("این کد حساب بانکی قبلاً ثبت شده است.", "تکرار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                BankAccounts target;
                // An Id of 0 also takes the insert path, even when the form was opened for
                // editing.
                if (_isNew || _entity.Id == 0)
                {
                    target = _entity;
                    target.InsertServerDateTime = DateTime.Now;
                    if (target.UniqueId == Guid.Empty) target.UniqueId = Guid.NewGuid();
                    db.BankAccounts.Add(target);
                }
                else
                {
                    // Loads the stored row fresh in this context and writes the fields to it, so
                    // in this branch _entity keeps its earlier field values.
                    target = await db.BankAccounts.FirstAsync(b => b.Id == _entity.Id);
                    target.UpdatedBy = Belvivex.App.Dtos.Session.Current.UserId;
                    target.UpdateServerDateTime = DateTime.Now;
                    // A null version counts as 0, so the first update stores 1, and a version of 3
                    // becomes 4.
                    target.UpdateVersion = (target.UpdateVersion ?? 0) + 1;
                }

                target.Code = code;
                target.Name = TxtName.Text.Trim();
                target.FloatAccountId = floatAccountId;
                target.AccountNumber = NullIfEmpty(TxtAccountNumber.Text);
                target.ShebaNumber = NullIfEmpty(TxtShebaNumber.Text);
                target.CardNumber = NullIfEmpty(TxtCardNumber.Text);
                target.BranchCode = NullIfEmpty(TxtBranchCode.Text);
                target.BranchName = NullIfEmpty(TxtBranchName.Text);
                target.AccountOwnerName = NullIfEmpty(TxtOwnerName.Text);
                target.Description = NullIfEmpty(TxtDescription.Text);
                target.HasPos = ChkHasPos.Checked;
                target.IsActive = ChkIsActive.Checked;

                await db.SaveChangesAsync();
                _entity.Id = target.Id;
                // Sets OK before Close, so a caller reading DialogResult after the form closes
                // sees that the save succeeded.
                DialogResult = DialogResult.OK;
                Close();
                return true;
            }
            catch (DbUpdateException dbEx)
            {
                // Database update errors go to DbExceptionHelper with the Id and code as context;
                // any other error is logged and its message shown.
                DbExceptionHelper.Handle(dbEx, null, "خطا در ذخیره حساب بانکی", $"BankAccount Id={_entity.Id} Code={TxtCode.Text}");
                return false;
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "FrmBankAccount.SaveAsync");
                CustomMessageBox.Show(ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Null or whitespace-only input gives null; other text is trimmed, so "  12 " is stored as
        /// "12".
        /// </summary>
        private static string? NullIfEmpty(string? text) => string.IsNullOrWhiteSpace(text) ? null : text!.Trim();
    }
}
