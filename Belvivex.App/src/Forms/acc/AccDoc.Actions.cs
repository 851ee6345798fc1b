/*
 * Adds rows to the accounting document open in this form, either from a saved template chosen in a
 * selector dialog or from rows held in AccDocClipboard. Both actions refuse to run in View mode.
 * Both work on two lists: _allDetails, the full set of rows in order, and _makeAccDocDetails, the
 * list the grid shows, which can be smaller while a filter is active. After changing the rows,
 * each action recomputes the document totals through DocumentFinancialCalculations and shows a
 * success message that closes on its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading.Tasks;
using Belvivex.App.Utilities.Acc;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Forms.Acc.AccDocTemplate;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Forms.Common;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;


namespace Belvivex.App.Forms.acc
{
    public partial class FrmAccDoc
    {
        #region Template Methods

        /// <summary>
        /// باز کردن فرم انتخاب الگو و بارگذاری ردیف‌های آن در سند
        /// </summary>
        private async Task LoadTemplateRowsAsync()
        {
            if (_currentMode == Core.Constants.AppEnums.FormMode.View)
            {
                CustomMessageBox.Show("سند در حالت مشاهده است. ابتدا به ویرایش بروید.", "هشدار",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                using (var selectorForm = new FrmAccDocTemplateSelector(_dbContextFactory, null, false))
                {
                    // The selector is shown through FormDialogHelper.ShowDialogAsync and awaited;
                    // any result other than OK, or an OK with no SelectedTemplate, leaves the
                    // document unchanged.
                    DialogResult result = await FormDialogHelper.ShowDialogAsync(selectorForm, this);

                    if (result != DialogResult.OK) return;

                    var selectedTemplate = selectorForm.SelectedTemplate;

                    if (selectedTemplate == null) return;

                    // سند از قبل ردیف دارد؛ جایگزینی یا افزودن به ردیف‌های کنونی
                    if (_allDetails.Count > 0)
                    {
                        // Yes clears both the full and visible lists before the template rows are
                        // added, No keeps the current rows and appends after them, and Cancel
                        // stops before the database is read.
                        DialogResult confirm = CustomMessageBox.Show(
                            "سند دارای ردیف است. آیا ردیف‌های کنونی حذف شوند؟",
                            "بارگذاری الگو",
                            MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                        if (confirm == DialogResult.Cancel)
                            return;
                        else if (confirm == DialogResult.Yes)
                        {
                            _allDetails.Clear();
                            _makeAccDocDetails.Clear();
                        }
                    }

                    // The same _search.Token cancels both the context creation and the query, and
                    // a cancellation ends up in the catch block below.
                    await using (var db = await _dbContextFactory.CreateDbContextAsync(_search.Token))
                    {
                        // لیست ردیف‌های الگو
                        var templateDetails = await db.AccDocTemplateDetails
                                                     .AsNoTracking()
                                                     .Where(d => d.TemplateId == selectedTemplate.Id)
                                                     .OrderBy(d => d.SortIndex)
                                                     .ToListAsync(_search.Token);

                        if (templateDetails.Count == 0)
                        {
                            CustomMessageBox.Show("الگوی انتخاب شده فاقد ردیف است.", "هشدار",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }

                        // تنظیم نوع سند کنونی بر اساس نوع تمپلیت انتخاب شده جهت نمایش در لیست کشویی نوع سند حسابداری
                        if (selectedTemplate.AccDocTypeId > 0)
                        {
                            // If the combo's DataSource is not a List<AccDocTypes>, or has no
                            // entry with the template's type Id, the selected document type stays
                            // as it was.
                            var typesList = _comboBoxDocState.DataSource as List<AccDocTypes>;
                            var matchingType = typesList?.FirstOrDefault(t => t.Id == selectedTemplate.AccDocTypeId);
                            if (matchingType != null)
                            {
                                _comboBoxDocState.SelectedItem = matchingType;
                            }
                        }

                        // ادامه شماره ترتیب از آخرین ردیف کنونی
                        long sortIndex = (_allDetails.Count > 0 ? _allDetails.Max(d => d.SortIndex) + 1 : 1);

                        // Numbering continues after the highest existing SortIndex: with current
                        // rows up to 7, three template rows get 8, 9 and 10. With no rows, or
                        // after the user chose to clear them, numbering starts at 1.
                        foreach (var templateDetail in templateDetails)
                        {
                            // The template supplies only the accounts and the description; every
                            // new row starts with zero debit and credit for the user to fill in.
                            var newDoc = new AccDocDetails
                            {
                                ChartOfAccountId = templateDetail.ChartOfAccountId,
                                FloatAccountId = templateDetail.FloatAccountId,
                                DepartmentAccountId = templateDetail.DepartmentAccountId,
                                ProjectAccountId = templateDetail.ProjectAccountId,
                                Description = templateDetail.Description,
                                Debit = 0,
                                Credit = 0,
                                SortIndex = sortIndex++
                            };

                            var vm = await CreateDetailViewModelAsync(newDoc);
                            // The view model takes the same SortIndex as the row it was built
                            // from, so it keeps the template's order.
                            vm.SortIndex = newDoc.SortIndex;
                            AddToUIAndDataSource(vm);
                        }

                        _clickedDetailIdByUser = selectedTemplate.Id;

                        DocumentFinancialCalculations();

                        DialogHelper.ShowSuccessAuto(
                            $"{templateDetails.Count} ردیف از الگوی حسابداری '{selectedTemplate.Name}' با موفقیت بارگذاری گردید.",
                            "عملیات موفق", 2);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is always logged, but the message box is shown only while the form is
                // still alive.
                AppLogger.LogError(ex, "FrmAccDoc.LoadTemplateRowsAsync");
                if (!IsDisposed)
                    CustomMessageBox.Show("خطا در بارگذاری Template: " + ex.Message, "مدیریت مدارک",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// چسباندن ردیف‌ها از کلیپ‌بورد بعد از ردیف انتخاب شده
        /// </summary>
        private async Task PasteRowsAsync()
        {
            if (_currentMode == Core.Constants.AppEnums.FormMode.View)
            {
                CustomMessageBox.Show("سند در حالت مشاهده است. ابتدا به ویرایش بروید.", "هشدار",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (!AccDocClipboard.HasData)
            {
                CustomMessageBox.Show("کلیپ‌بورد خالی است.", "هشدار",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            int insertPosition = -1;

            // Only the first selected grid row sets the paste position.
            if (_dataGridViewDetails.SelectedRows.Count > 0)
            {
                int selectedIndex = _dataGridViewDetails.SelectedRows[0].Index;
                // The grid index is checked against _makeAccDocDetails because the grid rows come
                // from that list, not from _allDetails.
                if (selectedIndex >= 0 && selectedIndex < _makeAccDocDetails.Count)
                {
                    var selectedItem = _makeAccDocDetails[selectedIndex];
                    // The grid row comes from _makeAccDocDetails, which may hold fewer rows than _allDetails. It is
                    // mapped back by reference first, then by Id for rows that already have one.
                    // If neither match is found, the rows are pasted at the end.
                    int indexInMain = _allDetails.IndexOf(selectedItem);
                    // اگر پیدا نشد، با Id جستجو کن
                    if (indexInMain < 0 && selectedItem.Id > 0)
                        indexInMain = _allDetails.FindIndex(d => d.Id == selectedItem.Id);
                    insertPosition = indexInMain >= 0 ? indexInMain + 1 : _allDetails.Count;
                }
            }

            // With no usable selection, the clipboard rows are appended after the last row.
            if (insertPosition < 0) insertPosition = _allDetails.Count;

            // For example, selecting the row at index 2 of _allDetails gives insertPosition 3, and
            // the pasted rows are numbered from 4.
            long startSortIndex = insertPosition + 1;

            // Each row from the insert position onward has its SortIndex raised by the clipboard
            // count. With two clipboard rows, the row that had 4 now has 6, which leaves room for
            // the pasted rows.
            for (int i = insertPosition; i < _allDetails.Count; i++)
                _allDetails[i].SortIndex += AccDocClipboard.Count;

            var pastedItems = AccDocClipboard.GetForPaste((int)startSortIndex);

            _allDetails.InsertRange(insertPosition, pastedItems);

            // List-change events are switched off during the bulk update, and the single
            // ResetBindings call afterwards refreshes the grid once instead of once per added row.
            _makeAccDocDetails.RaiseListChangedEvents = false;
            if (string.IsNullOrEmpty(_currentFilter))
            {
                // With no filter, the visible list is rebuilt from _allDetails, so the pasted rows
                // appear at their inserted position.
                RefreshVisibleDetails();
            }
            else
            {
                // Only pasted rows that pass IsAttributeContainFilterText(item, _currentFilter) are added to _makeAccDocDetails. With an empty _currentFilter, RefreshVisibleDetails()
                // handles _makeAccDocDetails instead.
                foreach (var item in pastedItems)
                {
                    // In this branch, matching rows are added at the end of the visible list, not
                    // at their position in _allDetails.
                    if (IsAttributeContainFilterText(item, _currentFilter))
                        _makeAccDocDetails.Add(item);
                }
            }
            _makeAccDocDetails.RaiseListChangedEvents = true;
            _makeAccDocDetails.ResetBindings();

            UpdateSortIndices();
            // The pasted rows are selected so the user can see what was inserted.
            SelectRowsByViewModel(pastedItems);
            DocumentFinancialCalculations();

            DialogHelper.ShowSuccessAuto($"{pastedItems.Count} ردیف چسبانده شد.", "عملیات موفق", 1);

            // The method has no other await, so it runs to the end synchronously and returns a
            // task that has already completed.
            await Task.CompletedTask;
        }

        #endregion
    }
}
