/*
 * Builds the cost-helper form's accounting rows and account panels from a document type's posting
 * configs, and fills them from a saved helper document. LoadDocumentAsync reads the document,
 * copies its ids and flags into form fields, then calls LoadDocTypeConfigsAsync. That call clears
 * and rebuilds `_Data`, one view model per non-VAT config, toggles the float and expense panels,
 * and refreshes the grid. Only after that rebuild does LoadDocumentAsync write the saved expense,
 * float, department and project accounts into the matching rows and text boxes. Both methods
 * report failures in a message box instead of rethrowing.
 */
using Belvivex.App.Forms.acc;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services.acc;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Forms.acc
{
    public partial class FrmCostHelper : BaseForm
    {
        private async Task LoadDocTypeConfigsAsync(long docTypeId)
        {
            try
            {
                // The list is fetched before `_Data` is cleared, so a failed fetch jumps to the
                // catch with the previous rows still in place.
                List<AccDocConfigs> configs = await _AccountingHelperService.GetConfigsAsync(docTypeId);
                _Data.Clear();

                // Both panels start hidden so that, after the loop, `pnlExpenseAccount.Visible`
                // tells whether some config already produced an expense row; the check further
                // down depends on this reset.
                pnlFloatAccount.Visible = false;
                btnFloatAccount.Visible = false;
                pnlExpenseAccount.Visible = false;
                btnExpenseAccount.Visible = false;

                // The document counts as a transfer when its type id equals the cached id of
                // either transfer-out or transfer-in.
                var isTransfer = docTypeId == AccDocTypeCache.TryGetId(SystemDocType.TransferOut) || docTypeId == AccDocTypeCache.TryGetId(SystemDocType.TransferIn);

                // Configs whose source field is VAT get no row; every other config, including one
                // with an empty source, is handled in the loop.
                var configs2 = configs.Where(fl => fl.FloatAccountSourceField != SystemFloatAccountSourceField.VAT.ToSafeString());

                foreach (AccDocConfigs cf in configs2)
                {
                    // Only a side type equal to the Debit string counts as debit; any other value
                    // is treated as the credit side.
                    bool iscoltype = cf.SideType == SystemSideType.Debit.ToSafeString();
                    string source = cf.FloatAccountSourceField;
                    // Every row built from a config is marked required, since this flag is never
                    // set to false.
                    bool isr = true;

                    // A Department-sourced config always becomes a debit row bound to
                    // `consumerAccountId`, whatever the config's own side type is.
                    if (source == SystemFloatAccountSourceField.Department.ToSafeString())
                    {
                        AccountingHelperViewModel viewModel = new AccountingHelperViewModel
                        {
                            IsDebit = true,
                            SourceField = source,
                            ConfigName = cf.ConfigName,
                            IsRequired = isr,
                            IsExpenseAccount = false,
                            IsVatAccount = true,
                            FloatAccountId = consumerAccountId.GetValueOrDefault(),
                        };
                        // With no consumer account the row keeps FloatAccountId 0 from
                        // GetValueOrDefault and no name or code.
                        if (consumerAccountId != null)
                        {
                            await using var db = await _DbContextFactory.CreateDbContextAsync();
                            // Only the name and code are projected, and the context is disposed
                            // when this branch ends; if no row has that id, the view model keeps
                            // empty name and code.
                            var floatAccount = await db.FloatAccounts.Where(f => f.Id == this.consumerAccountId.Value).Select(f => new { f.Name, f.Code }).FirstOrDefaultAsync();
                            if (floatAccount != null)
                            {
                                viewModel.FloatAccountName = floatAccount.Name;
                                viewModel.FloatAccountCode = floatAccount.Code;
                            }
                        }
                        this._Data.Add(viewModel);
                    }
                    else if (isTransfer && iscoltype && string.IsNullOrEmpty(source))
                    {
                        // حالت خاص انتقال که فیلد خالی است (هزینه انتقال)
                        pnlExpenseAccount.Visible = true;
                        // A debit config with an empty source on a transfer becomes the
                        // transfer-cost row, shown through the expense panel.
                        btnExpenseAccount.Visible = true;
                        btnExpenseAccount.Enabled = true;
                        // The button's Tag carries the Expense source key, matching the
                        // SourceField of the row added below.
                        btnExpenseAccount.Tag = SystemFloatAccountSourceField.Expense.ToSafeString();
                        btnExpenseAccount.Text = SystemFloatAccountType.Guest.ToSafeString();
                        txtExpenseAccountName.Text = _DefaultDisplayVal;
                        txtExpenseAccountCode.Text = _DefaultCodeVal;
                        txtExpenseAccountName.ReadOnly = true;
                        txtExpenseAccountCode.ReadOnly = true;

                        // This row gets the Expense key as its SourceField instead of the config's
                        // empty source, so LoadDocumentAsync can find it by that key.
                        AccountingHelperViewModel viewModel = new AccountingHelperViewModel
                        {
                            IsDebit = true,
                            SourceField = SystemFloatAccountSourceField.Expense.ToSafeString(),
                            ConfigName = cf.ConfigName,
                            IsRequired = isr,
                            IsExpenseAccount = true
                        };
                        this._Data.Add(viewModel);
                    }
                    else
                    {
                        // Credit-side configs drive the float-account panel. With several credit
                        // configs, each one overwrites the Tag and caption, so the last one in the
                        // list sets them.
                        if (!iscoltype)
                        {
                            pnlFloatAccount.Visible = true;
                            btnFloatAccount.Visible = true;
                            btnFloatAccount.Enabled = true;
                            btnFloatAccount.Tag = source;
                            // The caption is the service's display name for the source field, with
                            // a leading space.
                            btnFloatAccount.Text = " " + _AccountingHelperService.GetDisplayName(source);
                            txtFloatAccountName.Text = _DefaultDisplayVal;
                            txtFloatAccountCode.Text = _DefaultCodeVal;
                            txtFloatAccountName.ReadOnly = true;
                            txtFloatAccountCode.ReadOnly = true;
                        }

                        // Debit configs that are not Department or transfer-cost still get a grid
                        // row, but they do not show the float panel.
                        AccountingHelperViewModel viewModel = new AccountingHelperViewModel
                        {
                            IsDebit = iscoltype,
                            SourceField = source,
                            ConfigName = cf.ConfigName,
                            IsRequired = isr,
                            IsExpenseAccount = false,
                            IsVatAccount = false
                        };
                        this._Data.Add(viewModel);
                    }
                }

                // A transfer whose configs held no empty-source debit line still needs a
                // transfer-cost row, so a required Expense row is added here. It uses the Expense
                // key as both source and config name.
                if (isTransfer && !pnlExpenseAccount.Visible)
                {
                    pnlExpenseAccount.Visible = true;
                    btnExpenseAccount.Visible = true;
                    btnExpenseAccount.Enabled = true;
                    btnExpenseAccount.Tag = SystemFloatAccountSourceField.Expense.ToSafeString();
                    btnExpenseAccount.Text = SystemFloatAccountType.Guest.ToSafeString();
                    txtExpenseAccountName.Text = _DefaultDisplayVal;
                    txtExpenseAccountCode.Text = _DefaultCodeVal;
                    txtExpenseAccountName.ReadOnly = true;
                    txtExpenseAccountCode.ReadOnly = true;

                    AccountingHelperViewModel viewModel = new AccountingHelperViewModel
                    {
                        IsDebit = true,
                        SourceField = SystemFloatAccountSourceField.Expense.ToSafeString(),
                        ConfigName = SystemFloatAccountSourceField.Expense.ToSafeString(),
                        IsRequired = true,
                        IsExpenseAccount = true,
                    };
                    this._Data.Add(viewModel);
                }

                // The grid is redrawn from `_Data` only after all rows, including the added
                // expense row, are in place.
                await RefreshGridAsync();
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show("خطا در بارگذاری تنظیمات ثبت سند: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private async Task LoadDocumentAsync(long accHelperDocId)
        {
            try
            {
                // The result is stored in `_HelperDoc`, so later handlers read the same instance
                // that filled the form.
                _HelperDoc = await _AccountingHelperService.GetDocumentAsync(accHelperDocId);
                if (_HelperDoc == null)
                {
                    // A missing document closes the form without setting `_FormLoadCompleted`.
                    CustomMessageBox.Show("سند موزد نظر یافت نشد");
                    this.Close();
                    return;
                }

                _DocTypeId = _HelperDoc.AccDocTypeId;
                // Missing ids become 0 and missing side flags become false. For example, a null
                // DepartmentAccountId gives `_ConsumerAccountId` = 0 and a null DepartmentIsDebit
                // makes the department side credit.
                _ConsumerAccountId = _HelperDoc.DepartmentAccountId ?? 0;
                _ExpenseAccountId = _HelperDoc.ProjectAccountId ?? 0;
                _ConsumerIsDebit = _HelperDoc.DepartmentIsDebit ?? false;
                _ExpenseIsDebit = _HelperDoc.ProjectIsDebit ?? false;
                txtDocType.Text = _HelperDoc.AccDocType?.Name ?? _DefaultCodeVal;
                txtDocNo.Text = _HelperDoc.DocNo.ToString();
                txtDocDate.Text = DateTimeHelper.ToPersianDate(_HelperDoc.DocDate);
                // The "#,0" format drops decimals and adds group separators, so 1234567.8 shows as
                // 1,234,568.
                txtAmount.Text = _HelperDoc.Amount.ToString("#,0");
                txtDocReason.Text = _HelperDoc.DocReason;
                txtDescription.Text = _HelperDoc.Description;

                // This must run before the account fill-in below, because it clears `_Data` and
                // recreates the rows those steps search. It catches its own errors, so if it
                // fails, `_Data` keeps its previous rows and the lookups may find none.
                await LoadDocTypeConfigsAsync(_DocTypeId);

                // Both branches show the VAT box and label. A zero or negative VAT amount shows
                // the default code placeholder instead of a number.
                if (_HelperDoc.VatAmount > 0)
                {
                    txtVatAmount.Text = _HelperDoc.VatAmount.ToString("#,0");
                    txtVatAmount.Visible = lblVatAmount.Visible = true;
                }
                else
                {
                    txtVatAmount.Text = _DefaultCodeVal;
                    txtVatAmount.Visible = lblVatAmount.Visible = true;
                }

                UpdateControlsState();

                // The saved expense account is written to the text boxes and the holder field. It
                // is copied into the Expense row only if the config load created one, which on a
                // transfer it always does.
                if (_HelperDoc.ExpenseAccountId.HasValue && _HelperDoc.ExpenseAccountId > 0 && _HelperDoc.ExpenseAccount != null)
                {
                    txtExpenseAccountName.Text = _HelperDoc.ExpenseAccount.Name;
                    txtExpenseAccountCode.Text = _HelperDoc.ExpenseAccount.Code;
                    this._ExpenseAccountIdHolder = _HelperDoc.ExpenseAccount.Id;
                    var expenseViewModel = this._Data.FirstOrDefault(x => x.SourceField == SystemFloatAccountSourceField.Expense.ToSafeString());
                    if (expenseViewModel != null)
                    {
                        expenseViewModel.ExpenseAccountId = _HelperDoc.ExpenseAccount.Id;
                        expenseViewModel.ExpenseAccountName = _HelperDoc.ExpenseAccount.Name;
                        expenseViewModel.ExpenseAccountCode = _HelperDoc.ExpenseAccount.Code;
                    }
                    btnExpenseAccount.Text = "هزینه انتقال:";
                }
                if (_HelperDoc.FloatAccountCreditorId.HasValue && _HelperDoc.FloatAccountCreditorId > 0 && _HelperDoc.FloatAccountCreditor != null)
                {
                    // Transfer-out documents put the saved creditor account on the Creditor row.
                    // Every other type, including transfer-in, puts it on the Debtor row.
                    var targetSource = _DocTypeId == AccDocTypeCache.TryGetId(SystemDocType.TransferOut) ? SystemFloatAccountSourceField.Creditor.ToSafeString() : SystemFloatAccountSourceField.Debtor.ToSafeString();
                    var floatViewModel = this._Data.FirstOrDefault(x => x.SourceField == targetSource);
                    // If no row has that source key, the account is not shown anywhere, not even
                    // in the text boxes.
                    if (floatViewModel != null)
                    {
                        floatViewModel.FloatAccountId = _HelperDoc.FloatAccountCreditor.Id;
                        floatViewModel.FloatAccountName = _HelperDoc.FloatAccountCreditor.Name;
                        floatViewModel.FloatAccountCode = _HelperDoc.FloatAccountCreditor.Code;
                        txtFloatAccountName.Text = _HelperDoc.FloatAccountCreditor.Name;
                        txtFloatAccountCode.Text = _HelperDoc.FloatAccountCreditor.Code;
                        btnFloatAccount.Text = SystemFloatAccountType.Creditor.ToSafeString() + " " + _AccountingHelperService.GetDisplayName(floatViewModel.SourceField);
                    }
                }

                // The radio pair is set only when a department account is loaded; otherwise the
                // buttons keep their current state.
                if (_HelperDoc.DepartmentAccount != null)
                {
                    txtDepartmentAccountName.Text = _HelperDoc.DepartmentAccount.Name;
                    txtDepartmentAccountCode.Text = _HelperDoc.DepartmentAccount.Code;
                    rbDebit.Checked = _ConsumerIsDebit;
                    rbCredit.Checked = !_ConsumerIsDebit;
                }

                // Same pattern for the project account, using the project side flag copied above.
                if (_HelperDoc.ProjectAccount != null)
                {
                    txtProjectAccountName.Text = _HelperDoc.ProjectAccount.Name;
                    txtProjectAccountCode.Text = _HelperDoc.ProjectAccount.Code;
                    rbDebit2.Checked = _ExpenseIsDebit;
                    rbCredit2.Checked = !_ExpenseIsDebit;
                }
                // Set only when every step above succeeds; the null-document return and any caught
                // exception leave it unset.
                _FormLoadCompleted = true;
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show("خطا در بارگذاری سند متمم هزینه: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
