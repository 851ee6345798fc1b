/*
 * Runs the document-type combo, clipboard copy and paste of detail lines, line deletion, and
 * loading and saving of an accounting document with its ledger entries. The detail lines live in
 * _list, and the grid dgdTr shows them through _bList. Every edit changes _list first and then
 * refreshes _bList. Lines deleted from an existing document wait in _removedRows until SaveAsync
 * deletes their entries. SaveAsync writes the header, then the entries, then those deletions, and
 * finally switches to View mode and reloads everything through BindAsync. ProcessCmdKey sends
 * Ctrl+C, Ctrl+V and Delete to these methods, but only while the grid has focus.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Belvivex.App.Controls;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Acc;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Keys = System.Windows.Forms.Keys;

namespace Belvivex.App.Forms.acc
{
    public partial class FrmAccDoc : BaseForm
    {
        /// <summary>
        /// Lines removed from the grid whose stored entries still have to be deleted. Only
        /// SaveAsync acts on it, for existing documents. It is cleared after a successful save and
        /// on every rebind, so earlier pending deletions never carry over to a reloaded document.
        /// </summary>
        private readonly List<AccDocDetailViewModel> _removedRows = new();

        /// <summary>
        /// Fills cmbTran with the non-system document types whose Id is at least 5, ordered by
        /// SortIndex, then preselects the SD type when the list has any items. Errors are logged,
        /// and a message is shown only if the form is still alive.
        /// </summary>
        private void LoadTran()
        {
            try
            {
                using var dbc = _dbFactory.CreateDbContext();
                var list = dbc.AccDocTypes.Where(ct => ct.IsSystem == false && ct.Id >= 5).OrderBy(ct => ct.SortIndex).ToList();

                // The data source is detached before the display and value members are set, so the
                // new members bind against the fresh list when it is attached.
                cmbTran.DataSource = null;
                cmbTran.DisplayMember = nameof(AccDocTypes.Name);
                cmbTran.ValueMember = nameof(AccDocTypes.Id);
                cmbTran.DataSource = list;
                if(list.Any()) 
                    cmbTran.SelectedValue = AccDocTypeCache.TryGetId(AppEnums.SystemDocType.SD);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "LoadTran");
                if (!IsDisposed)
                    CustomMessageBox.Show("خطأ أثناء تحميل أنواع السندات." + Environment.NewLine + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        private void TranSelectedIndexChanged()
        {
            try
            {
                // SelectedItem can be null or some other object while the combo is rebinding.
                // Anything that is not an AccDocTypes with a positive Id is ignored, and txtTran
                // keeps its text.
                if (cmbTran.SelectedItem is not AccDocTypes row || row.Id <= 0) return;
                txtTran.Text = row.Name;
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "cmbTran_SelectedIndexChanged");
                if (!IsDisposed)
                    CustomMessageBox.Show("خطأ عند اختيار نوع السند." + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        private void CopySelectedRows()
        {
            // Takes the bound view models of the selected grid rows, skipping rows without one. If
            // nothing is selected, it takes every line in _bList instead.
            var rowsToCopy = dgdTr.SelectedRows.Count > 0
                                    ? dgdTr.SelectedRows.Cast<DataGridViewRow>()
                                                    .Select(r => r.DataBoundItem as AccDocDetailViewModel)
                                                    .Where(x => x is not null).Cast<AccDocDetailViewModel>()
                                                    .ToList()
                                    : [.. _bList];
            if (rowsToCopy.Count == 0)
            {
                CustomMessageBox.Show("لا توجد أسطر محددة للنسخ.", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Sorting by SortIndex makes the copied order match the document order, not the order
            // of selection. For example, if the rows are selected as 3 and then 1, they are copied
            // as 1, 3.
            rowsToCopy = [.. rowsToCopy.OrderBy(z => z.SortIndex)];
            AccDocClipboard.Copy(rowsToCopy);
            DialogHelper.ShowSuccessAuto($"تم نسخ" + $" {rowsToCopy.Count} " + "سطر.", "نسخ", 1);
        }

        private async Task PasteCoreAsync()
        {
            var rows = await AccDocPasteHelper.PasteFromClipboardAsync(_dbFactory);
            if (rows.Count == 0)
                return;

            // Pasted lines are appended to _list and shown in the grid. Totals are recalculated,
            // and ReOrder then moves each pasted line to its place by its SortIndex.
            _list.AddRange(rows);

            InternalHelper.RefreshTrTable(_list, _bList);

            SumTotals();

            ReOrder();

            DialogHelper.ShowSuccessAuto($"تم لصق" + $" {rows.Count} " + "سطر.", "لصق", 1);
        }

        private void ReOrder()
        {
            var sorted = _list.OrderBy(z => z.SortIndex).ToList();
            _list.Clear();
            _list.AddRange(sorted);

            _bList.Clear();
            foreach (var r in _list)
            {
                _bList.Add(r);
            }
        }
        
        private void NormalizeSortIndex()
        {
            for (int i = 0; i < _list.Count; i++)
            {
                _list[i].SortIndex = i + 1;
            }
        }

        private void SelectRowsByViewModel(List<AccDocDetailViewModel> rowsToSelect)
        {
            dgdTr.ClearSelection();
            // Assumes grid row i shows _bList[i], which holds while the grid stays bound to _bList
            // without its own sorting.
            for (int i = 0; i < _bList.Count; i++)
            {
                if (rowsToSelect.Contains(_bList[i]))
                    dgdTr.Rows[i].Selected = true;
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // The shortcuts apply only when the grid is the deepest focused control. Other
            // controls get the default key handling.
            var active = GetDeepActiveControl(this);

            if (ReferenceEquals(active, dgdTr))
            {
                // Ctrl+C ? Copy selected rows(or all if none selected)
                if (keyData == (Keys.Control | Keys.C))
                {
                    if (HandleCopyShortcut(active))
                        return true;
                }

                // Ctrl+V ? Paste from clipboard
                if (keyData == (Keys.Control | Keys.V))
                {
                    if (HandlePasteShortcut(active))
                        return true;
                }

                // Delete ? Delete selected rows
                if (keyData == Keys.Delete)
                {
                    // While a cell is being edited, Delete goes to the editor so it removes text
                    // instead of lines.
                    if (dgdTr.IsCurrentCellInEditMode)
                        return base.ProcessCmdKey(ref msg, keyData);

                    // prevent delete in View mode
                    if (_mode == AppEnums.FormMode.View)
                        return true;

                    // Returns true right away. The deletion runs asynchronously through RunSafe,
                    // which reports failures under the given message.
                    EventHandlerExtensions.RunSafe(DeleteAsync, "Error deleting records");
                    return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Copying is allowed in every mode, including View. Returning true stops the key from
        /// being processed further.
        /// </summary>
        protected override bool HandleCopyShortcut(Control active)
        {
            CopySelectedRows();
            return true;
        }

        protected override bool HandlePasteShortcut(Control active)
        {
            // 🔒 لا تسمح بالعمليات في وضع العرض
            if (_mode == AppEnums.FormMode.View) return true;
            // Returns false when the application clipboard holds no lines, so Ctrl+V falls through
            // to the base handling.
            if (!AccDocClipboard.HasData) return false;

            EventHandlerExtensions.RunSafe(PasteCoreAsync, "Error pasting records");
            return true;
        }

        private async Task BindAsync()
        {
            try
            {
                // Loads the header with the form's Id. If no header exists, the method returns,
                // and the finally block still clears the loading state.
                var doc = await _dbFactory.CreateDbContext().AccDocs
                                            .Where(r => r.Id == Id)
                                            .FirstOrDefaultAsync();
                if (doc == null) return;

                // Rebuilds the detail view models from the stored document and resets the grid
                // binding to the new list.
                _list = await TransactionViewBuilder.BuildAsync(_dbFactory, doc);
                _removedRows.Clear();

                _bList = new(_list);
                dgdTr.DataSource = _bList;

                if (dgdTr.Columns.Contains("NoteDesc"))
                    dgdTr.Columns[nameof(AccDocDetailViewModel.NoteDesc)].Visible = false;

                dgdTr.Tag = new NoteGridTrackingTag();

                dgdTr.AttachTotalsControl(lblTotDr, lblTotCr, lblDifference, lblStatus);

                // In View mode every line is selected. Otherwise only the lines marked IsOpen are
                // selected.
                SelectRowsByViewModel(_mode == AppEnums.FormMode.View ? _list : _list.Where(x => x.IsOpen).ToList());
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "LoadBind");
                if (!IsDisposed)
                    CustomMessageBox.Show("خطأ عند تحميل تفاصيل السند." + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs on every exit path, including a missing document or an error, so the
                // loading indicator and IsManualValidation are always reset.
                Loading(this, false);
                IsManualValidation = false;
            }
        }

        private async Task SaveAsync()
        {
            try
            {
                // Nothing is read or written when the footer fails validation.
                if (!ValidateFooterData()) return;

                cmbTran.Refresh();

                using var dbContext = _dbFactory.CreateDbContext();

                // New mode creates a header stamped with the current user and time. Other modes
                // reload the stored header, and the save stops if it no longer exists.
                var doc = _mode == AppEnums.FormMode.New
                    ? new AccDocs() { CreatedDate = DateOnly.FromDateTime(DateTime.Now), CreatedTime = TimeOnly.FromDateTime(DateTime.Now), CreatedBy = Program.CurrentUser.Username }
                    : await dbContext.AccDocs.Where(r => r.Id == Id).FirstOrDefaultAsync();
                if (doc == null) return;

                // The opening-document question appears only when the configuration allows opening
                // documents. Cancel aborts the save, Yes marks every written entry as an opening
                // entry, and No clears that mark.
                bool _isOpen = AppConfigStore.CurrentConfig?.AccountingSet?.AllowOpenDoc ?? false;
                if (_isOpen)
                {
                    var style = new MessageWindowStyle
                    {
                        BaseSize = new Size(560, 360),
                        MinScale = 0.85f,
                        MaxScale = 2f,
                        TitleFontFamily = "Segoe UI Semibold",
                        BodyFontFamily = "Segoe UI",
                    };

                    var choice = await MessageWindow.ShowAsync(
                        text: "هل جميع التفاصيل سيدخل في الحسابات ما عدا" + "\r\n" + "هذا الجزء. وسيظهر آخر رصيد لكل الحسابات التي تحتويه؟",
                        title: "هل هو سند افتتاحي؟",
                        buttons: MessageWindow.DialogButtons.YesNoCancel,
                        defaultButton: MessageWindow.DialogResult.No,
                        style: style);

                    if (choice == MessageWindow.DialogResult.Cancel)
                        return;

                    _isOpen = choice == MessageWindow.DialogResult.Yes;
                }

                var isLocal = true;
                // This checks the type selected in the combo, before it is copied into doc
                // below. Cancelling either dialog ends the save before anything is written.
                if (Convert.ToInt64(cmbTran.SelectedValue ?? 0) == AccDocTypeCache.TryGetId(AppEnums.SystemDocType.CHD))
                {
                    var acc = CAppForms.ShowDialog<DlgAccSlct>("تحديد الحساب النقدي", small: true);
                    if (acc == null) return;

                    doc.CashAccountId = acc.Id;

                    var curr = CAppForms.ShowDialog<DlgCashCurrency>("الدفع بالعملة المحلية");
                    if (curr == null) return;

                    isLocal = curr.IsLocal;
                }

                // Header fields come from the form's text boxes, trimmed, and from the combo's
                // selected type, with 0 when nothing is selected.
                doc.TransactionTypeId = Convert.ToInt64(cmbTran.SelectedValue ?? 0);
                doc.Code = txtCode.Text.Trim();
                doc.TransactionDate = txtDate.Text.Trim();
                doc.TransactionTime = txtTime.Text.Trim();
                doc.Reference = txtRef.Text.Trim();
                doc.Description = txtDesc.Text.Trim();

                doc.AssignCodes(new List<API.Models.Tax.ResolvedCode?> { InternalHelper.CreateResolvedCode(doc.TransactionTypeId, doc.Code) });

                // Called with @enable 0 before any writes here and with @enable 1 after the final
                // SaveChangesAsync, so the two calls bracket the whole save.
                await dbContext.Database.ExecuteSqlRawAsync("EXEC legacy.sp_InProc @enable = {0} , @msg = {1}", 0, "Transaction_Manual_Save");

                bool IsNew = _mode == AppEnums.FormMode.New;
                if (IsNew) dbContext.AccDocs.Add(doc);
                else dbContext.AccDocs.Update(doc);
                // This first save stores the header before its ledger entries are built.
                await dbContext.SaveChangesAsync();

                // Picks the newest currency whose IsLocal matches the choice from the
                // cash-currency dialog, which is true when that dialog was not shown. It then
                // picks that currency's newest setup. If neither is found, the entries get
                // currency 1 and rate 1.
                var newCurr = await dbContext.CurrencyMasters.Where(cr => cr.IsLocal == isLocal).OrderByDescending(cr => cr.Id).FirstOrDefaultAsync();
                var newPrice = await dbContext.CurrencySetups.Where(cs => cs.CurrencyId == (newCurr == null ? 1 : newCurr.Id)).OrderByDescending(cs => cs.Id).FirstOrDefaultAsync();
                var remark = new CAppRunHelper().GetCultureValues();
                foreach (var item in _list)
                {
                    doc.LedgerEntries ??= [];
                    LedgerEntries _row = null;

                    // For a new document every line becomes a new entry. For an existing document,
                    // lines with EntryId 0 become new entries, stored lines that are not open are
                    // reloaded and overwritten, and open lines are skipped and left as stored.
                    if (IsNew)
                    {
                        _row = new LedgerEntries();
                        doc.LedgerEntries.Add(_row);
                    }
                    else
                    {
                        if (item.EntryId == 0)
                        {
                            _row = new LedgerEntries();
                            doc.LedgerEntries.Add(_row);
                        }
                        else if (!item.IsOpen)
                            _row = await dbContext.LedgerEntries.Where(r => r.Id == item.EntryId).FirstOrDefaultAsync();
                        else continue;
                    }
                    // Skipped when the stored entry for the line no longer exists.
                    if (_row == null) continue;

                    // Each written entry takes the header's date, code and type. It also gets the
                    // current or latest fiscal year and the currency chosen above. The creation
                    // fields are restamped with the current user and time even for entries that
                    // already exist.
                    _row.FiscalYearId = CAppRunHelper.YearOrLatest().Id;
                    _row.SortIndex = item.SortIndex;
                    _row.AccountId = item.AccountId ?? 0;
                    _row.CostCenterId = item.CostCenterId;
                    _row.TransactionDate = doc.TransactionDate;
                    _row.DocTranId = doc.Code;
                    _row.TranTypeId = doc.TransactionTypeId;
                    _row.DebitAmount = item.DebitAmount;
                    _row.CreditAmount = item.CreditAmount;
                    _row.Description = item.Description ?? string.Empty;
                    _row.CurrencyId = newCurr?.Id ?? 1;
                    _row.ExchangeRate = newPrice?.ExchangeRate ?? 1;
                    _row.LocalDebitAmount = item.LocalDebitAmount;
                    _row.LocalCreditAmount = item.LocalCreditAmount;
                    _row.IsOpenEntry = _isOpen;
                    _row.IsStatisticsEntry = item.IsStatisticsEntry;
                    _row.ManualAccount = item.ManualAccount;
                    _row.Amount1 = item.Amount1;
                    _row.Amount2 = item.Amount2;
                    _row.Quantity1 = item.Quantity1;
                    _row.CreatedBy = Program.CurrentUser.Username;
                    _row.CreatedDate = DateOnly.FromDateTime(DateTime.Now);
                    _row.CreatedTime = TimeOnly.FromDateTime(DateTime.Now);
                    // The resolved code also includes the line's SortIndex, which tells apart
                    // entries that share the same document code.
                    _row.AssignCodes(new List<API.Models.Tax.ResolvedCode?> { InternalHelper.CreateResolvedCode(doc.TransactionTypeId, doc.Code, _row.SortIndex) });
                }
                // Entries loaded in the loop are already tracked by this context, so their changes
                // are saved together with the entries listed here.
                dbContext.LedgerEntries.UpdateRange(doc.LedgerEntries);

                if (!IsNew)
                {
                    foreach (var removed in _removedRows)
                    {
                        // A line with EntryId 0 was never stored, so there is nothing to delete
                        // for it.
                        if (removed.EntryId == 0) continue;
                        var old = await dbContext.LedgerEntries.Where(r => r.Id == removed.EntryId).FirstOrDefaultAsync();
                        if (old != null) dbContext.LedgerEntries.Remove(old);
                    }
                }

                await dbContext.SaveChangesAsync();
                // Pending deletions are cleared only after the save succeeds. If it throws, they
                // stay queued for the next attempt.
                _removedRows.Clear();
                await dbContext.Database.ExecuteSqlRawAsync("EXEC legacy.sp_InProc @enable = {0} , @msg = {1}", 1, "Transaction_Manual_Save");

                // When MaybeShowStatements returns true, the form closes. Otherwise it switches to
                // View mode and reloads the document in the background without waiting for it.
                if (CAccRunHelper.MaybeShowStatements(doc.FiscalYearId, doc.MsgNType))
                {
                    Close();
                    return;
                }

                Loading(this, false);
                IsManualValidation = false;
                SetFormMode(AppEnums.FormMode.View);
                _ = BindAsync();
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "Save");
                if (!IsDisposed)
                    CustomMessageBox.Show("خطأ عند تنفيذ الأمر في قاعدة البيانات" + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private async Task DeleteAsync()
        {
            try
            {
                if (dgdTr.SelectedRows.Count == 0) return;
                // Selecting every grid row deletes the whole document right away. Selecting fewer
                // rows only removes lines from the form, and the database changes wait until
                // SaveAsync.
                bool deleteAll = dgdTr.SelectedRows.Count == dgdTr.RowCount;
                bool _confirm = CustomMessageBox.Show("هل أنت متأكد من حذف السند " + (deleteAll ? "بالكامل؟" : "جزئياً؟"), "تأكيد الحذف", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK;
                if (!_confirm) return;

                if (deleteAll)
                {
                    // The whole-document path uses the form's shared _dbContext, not a new context
                    // from the factory.
                    var row = _dbContext.AccDocs.FirstOrDefault(r => r.Id == Id);
                    if (row is null) return;
                    
                    // ExecuteDelete runs at once in the database, outside SaveChanges. It removes
                    // every ledger entry whose DocTranId matches the document code, ignoring case,
                    // and then the header removal is saved.
                    _dbContext.LedgerEntries.Where(x => x.DocTranId.ToLower() == row.Code.ToLower()).ExecuteDelete();
                    _dbContext.AccDocs.Remove(row);
                    _dbContext.SaveChanges();
                    ((Form)Tag)?.Close();
                    return;
                }

                _isUpdateByDelete = true;

                foreach (DataGridViewRow drv in dgdTr.SelectedRows)
                {
                    // Lines with SortIndex 0 are never deleted. Each removed line is queued in
                    // _removedRows so that its stored entry can be deleted on save.
                    if (drv.DataBoundItem is not AccDocDetailViewModel item || item.SortIndex == 0) continue;
                    _removedRows.Add(item);
                    _list.Remove(item);
                }

                InternalHelper.RefreshTrTable(_list, _bList);
                SumTotals();
                // Renumbering comes after the refresh and the totals, so the remaining lines get
                // consecutive SortIndex values starting at 1.
                NormalizeSortIndex();
                // The method has no real await. This line only makes it fit the Task signature
                // that RunSafe expects.
                await Task.CompletedTask;
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "Delete");
                if (!IsDisposed)
                    CustomMessageBox.Show("خطأ أثناء حذف السطر." + ex.Message, "خطأ", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
            }
        }

        #region Events

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                // Cancels any work tied to _cts before the form closes. An error here, such as a
                // token that was already disposed, is only logged, and closing goes on.
                _cts.Cancel();
                _cts.Dispose();
            }
            catch (Exception ex) { AppLogger.LogError(ex, "OnFormClosing"); }
            base.OnFormClosing(e);
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // Releases the components container that the designer creates, then lets the base form
            // release the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
