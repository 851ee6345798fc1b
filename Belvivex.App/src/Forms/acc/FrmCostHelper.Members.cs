/*
 * Runs the cost voucher form: it starts the form, loads a saved voucher, reacts to user edits,
 * saves and deletes. A document type chosen in ApplyDocTypeAsync fills _expenseAccounts with one
 * account row per config, and the other steps depend on those rows. LoadExpensesAsync fills in the
 * account on each row, and SaveAndExportToExcelAsync checks the rows before sending them to the
 * service. Most handlers set _isChanged. The steps that fill the form in code clear it again last,
 * because writing to the amount boxes fires their TextChanged handlers. In View mode the user
 * actions return at once, so nothing can change.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Services.acc;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Ops;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using ClosedXML.Excel;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.acc
{
    /// <summary>
    /// Members of the cost helper form that FrmCostHelper.cs calls and that no piece of this form
    /// defines: start-up, loading a saved voucher, the handlers InitializeEventHandlers wires, and
    /// the save (through IAccountingHelperService, which also issues the accounting document).
    /// </summary>
    public partial class FrmCostHelper
    {
        private async Task InitializeAsync()
        {
            InitializeControls();
            InitializeEventHandlers();
            SetFormTitle();
            // Only a new voucher gets today's date and a suggested number; edit and view modes
            // leave these boxes for LoadPaymentDocument to fill.
            if (_currentFormMode == AppEnums.FormMode.New)
            {
                txtDocDate.Text = DateTimeHelper.GetCurrentPersianDate();
                await SuggestDocNoAsync();
            }
            // Cleared last so that filling the boxes above does not count as a user edit.
            _isChanged = false;
        }

        /// <summary>Loads a saved cost voucher into the form.</summary>
        private async Task LoadPaymentDocument(long documentId)
        {
            _currentDocument = await _service.GetDocumentAsync(documentId);
            // If no voucher has that id, the form shows an error and closes instead of opening
            // empty.
            if (_currentDocument == null)
            {
                CustomMessageBox.Show("سند مورد نظر یافت نشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
                return;
            }

            var doc = _currentDocument;
            // ApplyDocTypeAsync must run before the float account block below, because it rebuilds
            // _expenseAccounts from the type's configs and would clear any account already set on
            // a row.
            await ApplyDocTypeAsync(doc.AccDocTypeId);
            txtDocNo.Text = doc.DocNo;
            txtDocDate.Text = DateTimeHelper.ToPersianDate(doc.DocDate);
            // Setting these two boxes fires their TextChanged handlers, which set _isChanged; the
            // flag is cleared again at the end of this method.
            txtNetTotal.Text = doc.Amount.ToString("N0");
            txtTax.Text = doc.VatAmount.ToString("N0");
            txtDescription.Text = doc.Description;
            txtMoreExplanations.Text = doc.DocReason;
            // A missing expense account is stored as 0, the value the checks below and
            // ClearFormAsync treat as none.
            _costHelperExpenseAccountId = doc.ExpenseAccountId ?? 0;
            _selectedVatAccountId = doc.VatFloatAccountId;

            await using var db = await _dbContextFactory.CreateDbContextAsync();
            // Department, project and float account are each shown only when the saved id is
            // present and above zero. A missing debit flag defaults to true, the same value the
            // selectors set.
            if (doc.DepartmentAccountId is long dep && dep > 0)
            {
                _confirmedDepartmentId = dep;
                _confirmedDepartmentDebitOnCredit = doc.DepartmentIsDebit ?? true;
                txtDepartmentIdSelected.Text = dep.ToString();
                txtDepartmentTitle.Text = await db.DepartmentAccounts.Where(d => d.Id == dep).Select(d => d.Name).FirstOrDefaultAsync() ?? string.Empty;
            }
            if (doc.ProjectAccountId is long project && project > 0)
            {
                _confirmedProjectId = project;
                _confirmedProjectDebitOnCredit = doc.ProjectIsDebit ?? true;
                txtProjectIdSelected.Text = project.ToString();
                txtProjectTitle.Text = await db.ProjectAccounts.Where(p => p.Id == project).Select(p => p.Name).FirstOrDefaultAsync() ?? string.Empty;
            }
            if (doc.FloatAccountCreditorId is long floatId && floatId > 0)
            {
                // The saved creditor account goes on the first credit row that is not an expense
                // account, or on the first row if none matches; with no rows it is only shown in
                // the text boxes.
                var entry = _expenseAccounts.FirstOrDefault(x => !x.IsDebit && !x.IsExpenseAccount) ?? _expenseAccounts.FirstOrDefault();
                if (entry != null) entry.FloatAccountId = floatId;
                txtFloatAccountIdSelected.Text = floatId.ToString();
                txtFloatAccountTitle.Text = await db.FloatAccounts.Where(f => f.Id == floatId).Select(f => f.Name).FirstOrDefaultAsync() ?? string.Empty;
            }
            if (_costHelperExpenseAccountId > 0)
            {
                // The expense title is read from FloatAccounts by the stored expense account id.
                txtExpenseTitle.Text = await db.FloatAccounts.Where(f => f.Id == _costHelperExpenseAccountId).Select(f => f.Name).FirstOrDefaultAsync() ?? string.Empty;
            }

            CalculateTotal();
            // View mode disables every control after the values are in, so the boxes still show
            // the voucher.
            if (_currentFormMode == AppEnums.FormMode.View)
                DisableAllControls();
            _isChanged = false;
        }

        /// <summary>
        /// Takes a document type: its configs become the voucher's account rows (as in the
        /// accounting helper) and the panels they need are shown.
        /// </summary>
        private async Task ApplyDocTypeAsync(long docTypeId)
        {
            _confirmedDocTypeId = docTypeId;
            txtDocTypeIdSelected.Text = docTypeId.ToString();
            txtDocTypeTitle.Text = AccDocTypeCacheName(docTypeId);

            var configs = await _service.GetConfigsAsync(docTypeId);
            // The configs are kept both as a bound list and as the source for the rows below.
            // Configs with no FloatAccountSourceField give no row, so they never reach the account
            // selectors or the required check.
            _docConfigs = new System.ComponentModel.BindingList<AccDocConfigs>(configs);
            _expenseAccounts.Clear();
            foreach (var config in configs.Where(c => !string.IsNullOrEmpty(c.FloatAccountSourceField)))
            {
                // A row is debit only when SideType equals the Debit constant, ignoring case; any
                // other value makes a credit row. Every row starts required with no account, so
                // the user must pick one for each before saving.
                _expenseAccounts.Add(new AccountingHelperViewModel
                {
                    IsDebit = string.Equals(config.SideType, AppEnums.ChartOfAccountSide.Debit, StringComparison.OrdinalIgnoreCase),
                    SourceField = config.FloatAccountSourceField,
                    ConfigName = config.ConfigName,
                    IsRequired = true,
                });
            }
            pnlExpenseLoader.Visible = true;
            btnLoadExpense.Visible = true;
            pnlVatAccount.Visible = true;
            pnlDepartmentDebitOnCredit.Visible = true;
            // Delete is offered only for a voucher already loaded and not in View mode.
            // LoadPaymentDocument sets _currentDocument before calling this, so a loaded voucher
            // gets the button and a fresh type choice does not.
            btnDeleteCost.Visible = _currentDocument != null && _currentFormMode != AppEnums.FormMode.View;
        }

        /// <summary>
        /// Reads the type name from the document type cache; an id not found there gives an empty
        /// title.
        /// </summary>
        private static string AccDocTypeCacheName(long docTypeId) =>
            Belvivex.App.Utilities.Cache.AccDocTypeCache.GetById(docTypeId)?.Name ?? string.Empty;

        // ---- handlers wired in InitializeEventHandlers ---------------------------------------

        private void TxtDescription_TextChanged(object? sender, EventArgs e) => _isChanged = true;

        /// <summary>
        /// Like the description box, this only marks the form as edited.
        /// </summary>
        private void TxtMoreExplanations_TextChanged(object? sender, EventArgs e) => _isChanged = true;

        /// <summary>
        /// Each amount change recomputes the total at once, so the shown total always follows the
        /// two boxes.
        /// </summary>
        private void TxtNetTotal_TextChanged(object? sender, EventArgs e)
        {
            _isChanged = true;
            CalculateTotal();
        }

        private void TxtTax_TextChanged(object? sender, EventArgs e)
        {
            _isChanged = true;
            CalculateTotal();
        }

        // The expense goes either on the whole document or on each line, and VAT either on the
        // credit side or on the cost: each pair of boxes is one choice.
        private void ChkExpenseDebitOnTotalDoc_CheckedChanged(object? sender, EventArgs e)
        {
            // Setting the partner box fires its handler, which writes back the negation of the new
            // value. That equals this box's current state, so the box does not change and the
            // calls stop. For example, unchecking this box checks the other one, which then sets
            // this box to false again, and it is already false.
            chkExpenseDebitOnIndividual.Checked = !chkExpenseDebitOnTotalDoc.Checked;
            _isChanged = true;
        }

        private void ChkExpenseDebitOnIndividual_CheckedChanged(object? sender, EventArgs e)
        {
            chkExpenseDebitOnTotalDoc.Checked = !chkExpenseDebitOnIndividual.Checked;
            _isChanged = true;
        }

        private void ChkVatAccountDebitOnCredit_CheckedChanged(object? sender, EventArgs e)
        {
            chkVatAccountDebitOnCost.Checked = !chkVatAccountDebitOnCredit.Checked;
            _isChanged = true;
        }

        private void ChkVatAccountDebitOnCost_CheckedChanged(object? sender, EventArgs e)
        {
            chkVatAccountDebitOnCredit.Checked = !chkVatAccountDebitOnCost.Checked;
            _isChanged = true;
        }

        /// <summary>
        /// The picked date itself is not used here; only the edited flag is set.
        /// </summary>
        private void OnDocDateSelected(string selectedDate) => _isChanged = true;

        private async Task SuggestDocNoAsync()
        {
            await using var db = await _dbContextFactory.CreateDbContextAsync();
            // The next serial number is keyed by the current document type id, so the suggestion
            // depends on the type. SelectDocTypeAsync asks again after a new type is applied.
            txtDocNo.Text = await SerialNumberGenerator.GetNextNumberAsync(db, AppEnums.EntityType.AccHelperDocs, _confirmedDocTypeId.ToString());
        }

        private async Task SelectDocTypeAsync()
        {
            if (_currentFormMode == AppEnums.FormMode.View) return;
            var types = await _service.GetDocumentTypesAsync();
            // The selector lists types by name and code; closing it without a choice leaves the
            // current type and rows untouched.
            var selected = await SelectorService.ShowSelectorAsync<AccDocTypes>(types, "نوع سند", t => t.Name, t => t.Code);
            if (selected == null) return;
            await ApplyDocTypeAsync(selected.Id);
            await SuggestDocNoAsync();
            _isChanged = true;
        }

        private async Task SelectDepartmentAsync()
        {
            if (_currentFormMode == AppEnums.FormMode.View) return;
            await using var db = await _dbContextFactory.CreateDbContextAsync();
            // Only active departments are offered. A new choice resets the debit flag to true,
            // replacing any flag loaded from a saved voucher.
            var department = await SelectorService.ShowSelectorAsync<DepartmentAccounts>(db, "مرکز هزینه", d => d.IsActive);
            if (department == null) return;
            _confirmedDepartmentId = department.Id;
            _confirmedDepartmentDebitOnCredit = true;
            txtDepartmentIdSelected.Text = department.Id.ToString();
            txtDepartmentTitle.Text = department.Name;
            _isChanged = true;
        }

        private async Task SelectProjectAsync()
        {
            if (_currentFormMode == AppEnums.FormMode.View) return;
            await using var db = await _dbContextFactory.CreateDbContextAsync();
            // Same as the department selector: active projects only, and the debit flag is reset
            // to true.
            var project = await SelectorService.ShowSelectorAsync<ProjectAccounts>(db, "پروژه", p => p.IsActive);
            if (project == null) return;
            _confirmedProjectId = project.Id;
            _confirmedProjectDebitOnCredit = true;
            txtProjectIdSelected.Text = project.Id.ToString();
            txtProjectTitle.Text = project.Name;
            _isChanged = true;
        }

        /// <summary>
        /// Picks the float account of each account row (the rows of the chosen document type); the
        /// expense row's account also becomes the voucher's expense account.
        /// </summary>
        private async Task LoadExpensesAsync(object? sender)
        {
            if (_currentFormMode == AppEnums.FormMode.View) return;
            // One selector opens per account row, in config order. A row whose source field yields
            // no accounts, or whose selector is closed without a choice, keeps its earlier
            // account.
            foreach (var entry in _expenseAccounts)
            {
                var accounts = await _service.GetFloatAccountsAsync(entry.SourceField);
                if (accounts.Count == 0) continue;
                var chosen = await SelectorService.ShowSelectorAsync<FloatAccounts>(accounts,
                    $"{entry.ConfigName} - {_service.GetDisplayName(entry.SourceField)}", f => f.Code + " - " + f.Name, f => f.Code);
                if (chosen == null) continue;
                entry.FloatAccountId = chosen.Id;
                entry.FloatAccountName = chosen.Name;
                entry.FloatAccountCode = chosen.Code;
                // A debit row's choice becomes the voucher's expense account, and a credit row's
                // choice fills the float account boxes. If several rows are on the same side, the
                // last one chosen is the one shown.
                if (entry.IsDebit)
                {
                    _costHelperExpenseAccountId = chosen.Id;
                    txtExpenseTitle.Text = chosen.Name;
                }
                else
                {
                    txtFloatAccountIdSelected.Text = chosen.Id.ToString();
                    txtFloatAccountTitle.Text = chosen.Name;
                }
            }
            // Set even when every selector was cancelled.
            _isChanged = true;
        }

        private async Task ClearFormAsync()
        {
            if (_currentFormMode == AppEnums.FormMode.View) return;
            // Clears the loaded voucher, the chosen accounts and the text, but keeps the document
            // type and its rows, so a new voucher of the same type can be entered at once.
            _currentDocument = null;
            _confirmedDepartmentId = 0;
            _confirmedProjectId = 0;
            _costHelperExpenseAccountId = 0;
            _selectedVatAccountId = null;
            foreach (var entry in _expenseAccounts)
            {
                entry.FloatAccountId = 0;
                entry.FloatAccountName = string.Empty;
                entry.FloatAccountCode = string.Empty;
            }
            txtNetTotal.Text = string.Empty;
            txtTax.Text = string.Empty;
            txtDescription.Text = string.Empty;
            txtMoreExplanations.Text = string.Empty;
            txtDepartmentTitle.Text = txtDepartmentIdSelected.Text = string.Empty;
            txtProjectTitle.Text = txtProjectIdSelected.Text = string.Empty;
            txtFloatAccountTitle.Text = txtFloatAccountIdSelected.Text = string.Empty;
            txtExpenseTitle.Text = string.Empty;
            // Like a new voucher, the cleared form gets today's date and a fresh number for the
            // current type.
            txtDocDate.Text = DateTimeHelper.GetCurrentPersianDate();
            await SuggestDocNoAsync();
            _isChanged = false;
        }

        /// <summary>
        /// Saves the voucher (the service also issues its accounting document) and then writes the
        /// saved voucher to an Excel file the user chooses.
        /// </summary>
        private async Task SaveAndExportToExcelAsync()
        {
            if (_currentFormMode == AppEnums.FormMode.View) return;
            // The checks run in order: a document type first, then the first required row without
            // an account, named in the warning. Nothing is saved until both pass.
            if (_confirmedDocTypeId <= 0)
            {
                CustomMessageBox.Show("ابتدا نوع سند را انتخاب کنید.", "هشدار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            var missing = _expenseAccounts.FirstOrDefault(x => x.IsRequired && x.FloatAccountId == 0);
            if (missing != null)
            {
                CustomMessageBox.Show($"حساب «{missing.ConfigName}» انتخاب نشده است.", "هشدار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var document = CreateDocumentFromFormValues();
            // The service gets the voucher, the account rows and both debit flags. Only its
            // success flag and message are used here, and on failure the form keeps its state and
            // shows the message.
            var (success, message, _) = await _service.SaveDocumentAsync(document, _expenseAccounts,
                _confirmedDepartmentDebitOnCredit, _confirmedProjectDebitOnCredit);
            if (!success)
            {
                CustomMessageBox.Show(message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // After a successful save the form switches to Edit mode with this object as its
            // current voucher, and the edited flag is cleared.
            _currentDocument = document;
            _currentFormMode = AppEnums.FormMode.Edit;
            _isChanged = false;

            using var dialog = new SaveFileDialog { Filter = "Excel (*.xlsx)|*.xlsx", FileName = $"Cost_{document.DocNo}.xlsx" };
            // Export happens only after a successful save; cancelling the file dialog keeps the
            // saved voucher and just skips the file.
            if (dialog.ShowDialog(this) != DialogResult.OK) return;
            using var workbook = new XLWorkbook();
            var sheet = workbook.Worksheets.Add("Cost");
            // Each pair is a label and a value. The text values come from the form boxes as shown,
            // and the amounts and text fields come from the saved object.
            var rows = new (string, object)[]
            {
                ("DocNo", document.DocNo), ("DocDate", txtDocDate.Text), ("DocType", txtDocTypeTitle.Text),
                ("Amount", document.Amount), ("VatAmount", document.VatAmount), ("Total", txtBillSum.Text),
                ("Department", txtDepartmentTitle.Text), ("Project", txtProjectTitle.Text),
                ("FloatAccount", txtFloatAccountTitle.Text), ("Expense", txtExpenseTitle.Text),
                ("Description", document.Description), ("Reason", document.DocReason)
            };
            // ClosedXML cells are 1-based, so pair i goes to row i + 1: the label in column A and
            // the value in column B. For example, DocNo lands in A1 and B1, and Reason, the
            // twelfth pair, in A12 and B12.
            for (int i = 0; i < rows.Length; i++)
            {
                sheet.Cell(i + 1, 1).Value = rows[i].Item1;
                // FromObject sets the cell type from the value, so the amounts stay numbers in the
                // sheet and the other values stay text.
                sheet.Cell(i + 1, 2).Value = XLCellValue.FromObject(rows[i].Item2);
            }
            workbook.SaveAs(dialog.FileName);
        }

        /// <summary>Deletes the loaded voucher together with the accounting document issued for it.</summary>
        private async Task<bool> DeleteCostAsync()
        {
            // Returns false without asking when no voucher is loaded, when it has no stored id, or
            // when the form is in View mode.
            if (_currentDocument == null || _currentDocument.Id <= 0 || _currentFormMode == AppEnums.FormMode.View)
                return false;
            if (!DialogHelper.ShowQuestion("سند هزینه و سند حسابداری آن حذف شود؟", AccountLanguage.Form_Confirmation()))
                return false;

            await using var db = await _dbContextFactory.CreateDbContextAsync();
            // The voucher, its accounting documents and their detail lines are removed in one
            // transaction, so either all of them go or none does.
            await using var transaction = await db.Database.BeginTransactionAsync();
            try
            {
                var helperDoc = await db.AccHelperDocs.FirstOrDefaultAsync(d => d.Id == _currentDocument.Id);
                if (helperDoc == null) return false;
                // The accounting documents for this voucher are the ones with the voucher's type
                // and with SourceId equal to its id; there may be none or several.
                var accDocs = await db.AccDocs.Where(a => a.AccDocTypeId == helperDoc.AccDocTypeId && a.SourceId == helperDoc.Id).ToListAsync();
                foreach (var accDoc in accDocs)
                {
                    // Detail lines are marked for removal before their document, and everything is
                    // written by the single SaveChangesAsync below.
                    db.AccDocDetails.RemoveRange(db.AccDocDetails.Where(d => d.AccDocId == accDoc.Id));
                    db.AccDocs.Remove(accDoc);
                }
                db.AccHelperDocs.Remove(helperDoc);
                await db.SaveChangesAsync();
                await transaction.CommitAsync();
            }
            catch (Exception ex)
            {
                // Any failure rolls back, is logged and is thrown again, so the caller sees it and
                // the form stays open.
                await transaction.RollbackAsync();
                AppLogger.LogError(ex, "FrmCostHelper.DeleteCostAsync");
                throw;
            }

            _isChanged = false;
            // Only a completed delete reaches here; the form closes with DialogResult.OK and the
            // method returns true.
            DialogResult = DialogResult.OK;
            Close();
            return true;
        }
    }
}
