/*
 * Imports person rows by creating one active float account for each person that already exists,
 * and deletes the person selected in the grid. ImportPersonsAsync uses one database context for
 * the whole run and gets each account code from FloatAccountService. It saves after each row, so a
 * failing row does not roll back earlier ones, and it updates the main form's progress as each row
 * is handled. Errors are collected and shown together at the end. Deletion maps the grid's current
 * row to personViewModelList by index and hands removal to PersonService. It then reloads the list
 * with the current search and sort.
 */
#nullable disable
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services.acc;
using Belvivex.App.Services.prs;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Belvivex.Core.Data;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using System.Runtime.InteropServices;

namespace Belvivex.App.Forms.Prs
{
    public partial class FrmPersonList : BaseForm
    {
        private async Task ImportPersonsAsync(List<object> personImportData)
        {
            // Null or empty input returns before a context is opened, so no progress or dialog
            // appears.
            if (personImportData == null || !personImportData.Any())
                return;

            try
            {
                using var db = await _dbFactory.CreateDbContextAsync();

                FloatAccountService floatAccountService = new(_dbFactory);
                int successCount = 0;
                List<string> errorMessages = new();
                int totalRows = personImportData.Count;
                int currentRow = 0;
            
                foreach (object item in personImportData)
                {
                    try
                    {
                        // Rows that are not string-keyed dictionaries, or that lack the person id
                        // key, still advance the progress count. They add no error message and are
                        // not counted as successes.
                        if (item is not Dictionary<string, object> personDictionaryItem ||
                            !personDictionaryItem.ContainsKey(DicKeyName.PersonId))
                        {
                            currentRow++;
                            FrmMain.UpdateProgressWithPercent(currentRow, totalRows, $"{TextFile.ProcessedRow} {currentRow} {TextFile.From} {totalRows}");
                            continue;
                        }

                        // A value that cannot be converted to a long throws here and is handled by
                        // this row's catch, so the rest of the import continues.
                        var personId = Convert.ToInt64(personDictionaryItem[DicKeyName.PersonId]);
                        var person = await db.Persons.FindAsync(personId);

                        if (person == null)
                        {
                            // A person id with no matching record is reported in the summary but
                            // is not logged as an exception.
                            errorMessages.Add($"{TextFile.PersonId} {personId} {TextFile.NotExist}");
                            currentRow++;
                            FrmMain.UpdateProgressWithPercent(currentRow, totalRows, $"{TextFile.ProcessedRow} {currentRow} {TextFile.From} {totalRows}");
                            continue;
                        }

                        // استفاده از نوع حساب‌داری از خروجی اکسل
                        long floatAccountTypeId = personDictionaryItem.ContainsKey(DicKeyName.FloatAccountTypeId) && personDictionaryItem[DicKeyName.FloatAccountTypeId] != DBNull.Value
                            ? Convert.ToInt64(personDictionaryItem[DicKeyName.FloatAccountTypeId])
                            : 10;

                        // تولید کد حساب شناور با استفاده از سرویس
                        string code = await floatAccountService.GenerateFloatAccountCodeAsync(floatAccountTypeId);

                        // ایجاد حساب شناور
                        var floatAccount = new FloatAccounts()
                        {
                            CompanyId = Session.Current.CompanyId,
                            BranchId = Session.Current.BranchId,
                            FloatAccountTypeId = floatAccountTypeId,
                            PersonId = person.Id,
                            Code = code,
                            Name = person.Name ?? TextFile.Person,
                            Description = TextFile.FloatAccountForPerson + (person.Name ?? ""),
                            IsActive = true,
                            InsertedBy = Session.Current.UserId,
                            InsertServerDateTime = DateTimeHelper.GetServerDateTime(db),
                            UpdateVersion = 1,
                            UniqueId = Guid.NewGuid()
                        };

                        // The account uses the row's float account type id, or 10 when that key is
                        // absent or holds DBNull.
                        db.FloatAccounts.Add(floatAccount);
                        // Each row is committed on its own, so a failure on a later row leaves the
                        // accounts already saved in place.
                        await db.SaveChangesAsync();

                        successCount++;
                        currentRow++;
                        FrmMain.UpdateProgressWithPercent(currentRow, totalRows, $"{TextFile.ProcessedRow} {currentRow} {TextFile.From} {totalRows}");
                    }
                    catch (Exception ex)
                    {
                        currentRow++;
                        // Clearing the tracker discards the failed insert. Without it, the next
                        // SaveChangesAsync would retry that entry, and every following row would
                        // fail as well.
                        db.ChangeTracker.Clear();
                        // The message label prefers the PersonName key, then FirstName, and
                        // otherwise falls back to an empty string.
                        var itemName = item is Dictionary<string, object> dict && dict.ContainsKey(DicKeyName.PersonName) 
                            ? dict[DicKeyName.PersonName]?.ToString() 
                            : item is Dictionary<string, object> dict2 && dict2.ContainsKey(DicKeyName.FirstName) 
                                ? dict2[DicKeyName.FirstName]?.ToString() 
                                : "";
                        errorMessages.Add($"{itemName}: {ex.Message}");
                        AppLogger.LogError(ex);
                        FrmMain.UpdateProgressWithPercent(currentRow, totalRows, $"{TextFile.ProcessedRow} {currentRow} {TextFile.From} {totalRows}");
                    }
                }

                // نمایش پیام خطاها اگر وجود داشته باشد
                if (errorMessages.Any())
                {
                    // The total counts every input row, including silently skipped ones. For
                    // example, with 25 errors, the first 10 are listed and the closing line
                    // reports 15 more. A run with no errors shows no dialog at all.
                    string errorMessage = $"{TextFile.TotalRecords} {personImportData.Count}\n" +
                                          $"{TextFile.SuccessfullyProcessed} {successCount}\n" +
                                          $"{TextFile.ErrorsCount} {errorMessages.Count}\n" +
                                          string.Join("\n", errorMessages.Take(10));
                    if (errorMessages.Count > 10)
                        errorMessage += $"\n{TextFile.AndMoreErrors} {errorMessages.Count - 10} {TextFile.MoreErrors}";

                    DialogHelper.ShowWarning(errorMessage, TextFile.ImportResult);
                }
            }
            catch (Exception ex)
            {
                // This catch handles failures outside the per-row handling, such as creating the
                // context or building the summary.
                AppLogger.LogError(ex);
                DialogHelper.ShowError($"{TextFile.ErrorInImportingPersons} {ex.Message}", TextFile.DefaultTitle);
            }
        }

        private async Task BtnDeletePerson_ClickAsync()
        {
            if (dgvPerson.CurrentRow == null)
                return;

            // The grid row index is used directly as an index into personViewModelList, which
            // relies on both sharing the same order. The next check guards only the upper bound.
            var selectedRowIndex = dgvPerson.CurrentRow.Index;
            
            // بررسی اینکه ایندکس ردیف در محدوده لیست داده قرار دارد
            if (selectedRowIndex >= personViewModelList.Count)
                return;

            var personBindingItem = personViewModelList[selectedRowIndex];
            var personId = personBindingItem.Id;
            // An id of zero or below is treated as not being a stored person.
            if (personId <= 0)
                return;

            using var db = await _dbFactory.CreateDbContextAsync();
            var person = await db.Persons
                .Include(p => p.PersonReferences)
                .FirstOrDefaultAsync(p => p.Id == personId);

            // When no person with that id is found, the method ends without a message.
            if (person != null)
                await DeleteSelectedPerson(db, person);
        }

        private async Task DeleteSelectedPerson(DBContext db, Persons person)
        {
            var personService = new PersonService(_dbFactory);
            bool success = await personService.DeletePersonAsync(person.Id);

            // The list is reloaded only after a successful delete, reusing the live search text
            // and the current sort column and direction so the grid keeps its filter and order.
            if (success)
                await LoadPersonsAsync(ucToolbar.TxtLiveSearch.Text, _currentSortColumn, _currentSortDirection);
        }
    }
}
