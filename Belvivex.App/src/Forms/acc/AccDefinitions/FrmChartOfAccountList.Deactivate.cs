/*
 * Soft-deletes the chart-of-accounts entry selected in the grid by clearing its active flag
 * instead of removing the row. DeactivateSelectedAccountAsync checks the selection, opens a fresh
 * database context and refuses when the account is already inactive or still has active child
 * accounts. When only inactive children exist, it asks the user whether to continue. It then
 * passes the same context and loaded entity to DeactivateAccountAsync, which asks for final
 * confirmation, writes the change and refreshes the view.
 */
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Helpers;

namespace Belvivex.App.Forms.Acc.AccDefinitions
{
    public partial class FrmChartOfAccountList : BaseForm
    {
        private async Task DeactivateSelectedAccountAsync()
        {
            if (dataGridViewChartOfAccounts.CurrentRow == null)
            {
                CustomMessageBox.Show("Lütfen önce silinecek bir hesap planı seçiniz.", "Bilgi", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Rows not bound to a ChartOfAccountsViewModel, or whose Id is zero or negative, end
            // the method silently with no message.
            if (dataGridViewChartOfAccounts.CurrentRow.DataBoundItem is not ChartOfAccountsViewModel selectedRow) return;
            var selectedId = selectedRow.Id;
            if (selectedId <= 0) return;

            // The context lives until this method returns, so DeactivateAccountAsync must be
            // awaited inside it; otherwise it would run against a disposed context.
            await using var _context = await _dbContextFactory.CreateDbContextAsync();

            var item = await _context.ChartOfAccounts
                                     .FirstOrDefaultAsync(x => x.Id == selectedId);

            if (item == null)
            {
                // The form may have closed during the awaited query, so the message is shown only
                // while it still exists.
                if (!IsDisposed)
                {
                    CustomMessageBox.Show("Silinecek hesap bilgisi bulunamadı. Lütfen sayfayı yenileyin.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return;
            }

            if (!item.IsActive)
            {
                CustomMessageBox.Show($"\"{item.Name}\" hesabı zaten silinmiş.", "Bilgi", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Alt hesap kontrolü
            var hasActiveChildren = await _context.ChartOfAccounts
                                                   .AnyAsync(x => x.ParentId == selectedId
                                                               && x.IsActive);

            // The count query runs only after AnyAsync finds a match; with two active children the
            // warning reports 2 and nothing is changed.
            if (hasActiveChildren)
            {
                var activeChildCount = await _context.ChartOfAccounts
                                                      .CountAsync(x => x.ParentId == selectedId
                                                                  && x.IsActive);

                CustomMessageBox.Show(
                    $"\"{item.Name}\" hesabının içinde {activeChildCount} adet ALTERNATİF (alt) hesap kaydı bulunmaktadır.\n\n" +
                    "Üst menüler altındaki aktif alt hesaplar silinmeden üst hesabı silemezsiniz. Lütfen önce alt hesapları siliniz.",
                    "Bilgi",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            // Pasif alt hesap kontrolü
            var hasPassiveChildren = await _context.ChartOfAccounts
                                                    .AnyAsync(x => x.ParentId == selectedId
                                                                && x.IsActive == false);

            // Inactive children do not block deactivation; because of short-circuiting, the
            // question is asked only when such children exist.
            if (hasPassiveChildren &&
                !DialogHelper.ShowQuestion(
                    $"\"{item.Name}\" hesabının silinmiş (pasif) alt hesapları bulunmaktadır.\n\nYine de devam etmek istiyor musunuz?",
                    "Silme Onayı"))
            {
                return;
            }

            await DeactivateAccountAsync(_context, item);
        }

        /// <summary>
        /// Expects the context created by the caller to still be open and account to come from it.
        /// </summary>
        private async Task DeactivateAccountAsync(DBContext _context, ChartOfAccounts account)
        {
            if (!DialogHelper.ShowQuestion(
                    $"\"{account.Name}\" hesabı sistemden silinecek (pasif duruma alınacaktır).\n\nOnaylıyor musunuz?",
                    "Silme Onayı"))
            {
                return;
            }

            try
            {
                // Reads the row again inside the try so that a row removed since the first read,
                // or a query failure, is handled here.
                var item = await _context.ChartOfAccounts
                                         .FirstOrDefaultAsync(x => x.Id == account.Id);

                if (item == null)
                {
                    if (!IsDisposed)
                    {
                        CustomMessageBox.Show("Hesap kaydı bulunamadı. Lütfen sayfayı yenileyin.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return;
                }

                // The row stays in the table; only the active flag and the audit fields for the
                // updater and the update time change.
                item.IsActive = false;
                item.UpdatedBy = Session.Current.UserId;
                item.UpdateServerDateTime = DateTime.Now;

                // A single save writes all three field changes together.
                await _context.SaveChangesAsync();

                if (!IsDisposed)
                {
                    // The grid is reloaded before the success message, so the list already omits
                    // or marks the account when the user sees it.
                    await RefreshViewAsync();
                    CustomMessageBox.Show($"\"{item.Name}\" hesabı başarıyla silinmiştir.", "Başarılı", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                // Failures from the query, the save or the refresh are reported only while the
                // form is open, but they are logged in every case.
                if (!IsDisposed)
                {
                    CustomMessageBox.Show($"Silme işlemi sırasında hata oluştu: {ex.Message}", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                AppLogger.LogError(ex);
            }
        }
    }
}
