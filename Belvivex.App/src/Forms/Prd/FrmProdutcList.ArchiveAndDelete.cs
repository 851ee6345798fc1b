/*
 * Removes products and their attributes from the form's two grids and opens the product edit
 * dialog. The delete handler loads the selected product and its linked float account in a fresh
 * context, then asks checkProductHaveRelation whether that account has input records. If it does,
 * the product and account are archived by clearing IsActive and bumping UpdateVersion; otherwise
 * both are hard-deleted. Each handler uses its own short-lived DBContext from _dbFactory. Grid
 * reloads and message boxes run only while the form is not disposed, and failures are both shown
 * and logged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using ClosedXML.Excel;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Utilities;
using Belvivex.App.Forms.Prd;

namespace Belvivex.App.Forms.Prd
{
    public partial class FrmProdutcList : BaseForm
    {

        private async Task btnDelete_ClickAsync(object sender, EventArgs e)
        {
            // The row's bound object is read through reflection on the property named by
            // gfColumnName.Id, so any list item type works. The cast requires that property to
            // hold a long or null, and an id of zero or less counts as no selection.
            if (dgvMaster.CurrentRow?.DataBoundItem is not { } listItem) return;

            long? id = (long?)listItem.GetType().GetProperty(gfColumnName.Id).GetValue(listItem);
            if (!id.HasValue || id.Value <= 0) return;

            await using Belvivex.Core.Data.DBContext db = await _dbFactory.CreateDbContextAsync();

            // Including FloatAccount makes the context track the linked account, so both the
            // archive and delete branches can change or remove it in the same SaveChangesAsync
            // call.
            Belvivex.Core.Data.Models.Products? selectedProduct = await db.Products
                .Include(p => p.FloatAccount)
                .FirstOrDefaultAsync(p => p.Id == id.Value);

            // If the product is no longer in the database, the handler returns without any
            // message.
            if (selectedProduct is not null) 
            {
                string productNameForLog = selectedProduct.Name;

                var hasRelatedRecords = await checkProductHaveRelation(db, selectedProduct.Id, selectedProduct.FloatAccountId);

                // The archive branch runs only when the linked account has input records. A
                // product with no account, or with an account that has no inputs, goes to
                // permanent delete. For example, a FloatAccountId of null yields (false, false)
                // and leads to the delete prompt.
                if (hasRelatedRecords.HasFloatRecords)
                {
                    string accCodeWarning = hasRelatedRecords.HasAccountCode 
                        ? "DİKKAT: Bu ürüne bağlı Cari Hesap Kodu ile modül ilişkilerinde kayıtlı evraklar bulunmaktadır.\n" 
                        : "DİKKAT: Bu ürüne bağlı Cari Hesap Kodu bulunmaktadır.\n";

                    DialogResult confirmArchive = CustomMessageBox.Show(
                        accCodeWarning +
                        "Kaydın 'Arşivlenmesi' halinde sEvrak odaklı aksiyonlar buna bağlı olacak, raporlar hata verebilir.\n\n" +
                        "Gerçekten devam etmek istiyor musunuz? (Bu giriş Log dosyasına kaydedilecektir!)",
                        "Cari Hesap Kodu Bağlantısı Uyarısı", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                    if (confirmArchive == DialogResult.Yes)
                    {
                        try
                        {
                            selectedProduct.IsActive = false;
                            selectedProduct.UpdatedBy = Session.Current.UserId;
                            // The timestamp comes from the database server rather than the local
                            // clock, so updates from different client machines share one time
                            // source.
                            selectedProduct.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(db);
                            selectedProduct.UpdateVersion += 1;

                            if (selectedProduct.FloatAccount is not null)
                            {
                                selectedProduct.FloatAccount.IsActive = false;
                                selectedProduct.FloatAccount.UpdatedBy = Session.Current.UserId;
                                selectedProduct.FloatAccount.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(db);
                                selectedProduct.FloatAccount.UpdateVersion += 1;
                            }
                            // One save writes the product and account changes together, so neither
                            // row is archived without the other.
                            await db.SaveChangesAsync();
                            // The form may have been closed while the save was awaited, so UI
                            // calls are skipped once it is disposed.
                            if (!IsDisposed)
                            {
                                CustomMessageBox.Show("Ürün ve bağlı olduğu Cari Hesap Kodu başarıyla arşivlendi.", "Bilgi", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                await LoadGridAsync();
                            }
                        }
                        catch (Exception ex)
                        {
                            if (!IsDisposed)
                                CustomMessageBox.Show("Arşivleme hatası:\n" + ex.Message, "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            AppLogger.LogError(ex);
                        }
                    }
                }
                else
                {
                    DialogResult confirmDelete = CustomMessageBox.Show(
                        $"'{productNameForLog}' ürününü ve bağlı olduğu Cari Hesap Kodunu kalıcı olarak silmek istediğinizden emin misiniz?\n\n" +
                        "Bu işlem Log dosyasına kaydedilecektir!",
                        "Kalıcı Olarak Sil", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

                    if (confirmDelete == DialogResult.Yes)
                    {
                        try
                        {
                            if (selectedProduct.FloatAccount is not null)
                            {
                                db.FloatAccounts.Remove(selectedProduct.FloatAccount);
                            }
                            
                            db.Products.Remove(selectedProduct);

                            // The result is the number of affected rows. A result of 0 is reported
                            // as not found or not deleted.
                            int result = await db.SaveChangesAsync();

                            if (!IsDisposed)
                            {
                                if (result > 0)
                                    CustomMessageBox.Show("Ürün ve Cari Hesap Kodu başarıyla silindi!", "Bilgi", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                else
                                    CustomMessageBox.Show("Kayıt bulunamadı veya silinemedi!", "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                                await LoadGridAsync();
                            }
                        }
                        catch (DbUpdateException dbEx)
                        {
                            if (!IsDisposed)
                            {
                                // A foreign key violation is recognised by searching the inner
                                // exception text for "FK", which relies on the database message
                                // containing a constraint name with that prefix.
                                if (dbEx.InnerException?.Message.Contains("FK") == true)
                                    CustomMessageBox.Show("Kayıt silinemiyor!\n\nBu kayıt başka tablolar tarafından kullanılıyor.\n\nÖnce ilgili kayıtları (Stok, Hesap, vb.) silmelisiniz.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                else
                                    CustomMessageBox.Show("Silme hatası:\n" + (dbEx.InnerException?.Message ?? dbEx.Message), "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            AppLogger.LogError(dbEx);
                        }
                        catch (Exception ex)
                        {
                            if (!IsDisposed)
                                CustomMessageBox.Show("Silme hatası:\n" + ex.Message, "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            AppLogger.LogError(ex);
                        }
                    }
                }
            }
        }

        private async Task DeleteSelectedAttributeAsync()
        {
            // With no product selected, the attribute grid is cleared because there is nothing to
            // show or delete.
            if (dgvMaster.CurrentRow == null || dgvMaster.CurrentRow.IsNewRow)
            {
                dgvAttributes.DataSource = null;
                return;
            }

            if (dgvAttributes.CurrentRow == null || dgvAttributes.CurrentRow.IsNewRow)
            {
                CustomMessageBox.Show("Lütfen silinecek özelliği seçiniz.");
                return;
            }

            // Attribute ids are converted to int, while product ids in this form are long.
            int attributeId = Convert.ToInt32(dgvAttributes.CurrentRow.Cells[gfColumnName.Id].Value);

            // Confirmation comes before the context is created, so cancelling does no database
            // work.
            if (!DialogHelper.ShowQuestion("Seçili özelliği silmek istediğinizden emin misiniz?", "Silme Onayı")) return;

            await using Belvivex.Core.Data.DBContext db = await _dbFactory.CreateDbContextAsync();

            Belvivex.Core.Data.Models.ProductAttributes? attribute = await db.ProductAttributes
                .FirstOrDefaultAsync(a => a.Id == attributeId);

            if (attribute is not null)
            {
                db.ProductAttributes.Remove(attribute);
                await db.SaveChangesAsync();

                if (!IsDisposed)
                {
                    CustomMessageBox.Show("Özellik başarıyla silindi.");
                    // Reloads the attribute list so the deleted row disappears from dgvAttributes.
                    await LoadProductAttributesAsync();
                }
            }
            else if (!IsDisposed)
            {
                CustomMessageBox.Show("Özellik bulunamadı.");
            }
        }

        private async Task btnUpdate_ClickAsync(object sender, EventArgs e)
        {
            // Returns if there is no row, if the bound item has no Id property (the
            // null-conditional gives null), or if the value is not a positive long.
            if (dgvMaster.CurrentRow is not { DataBoundItem: { } listItem } || 
                listItem.GetType().GetProperty(gfColumnName.Id)?.GetValue(listItem) is not long id || id <= 0) return;

            await using Belvivex.Core.Data.DBContext db = await _dbFactory.CreateDbContextAsync();
            FrmProduct form = new FrmProduct(id);
            // The combo box's selected index is passed to the edit form as ShowStatu.
            form.ShowStatu = comboBox1.SelectedIndex;
            // ShowDialog blocks until the dialog closes, and this handler then refreshes the grid
            // so the list shows any edits.
            form.FormClosed += async (s, a) =>
            {
                if (!IsDisposed) await LoadGridAsync();
            };
            form.ShowDialog();
        }

        /// <summary>
        /// Decides between archive and delete. HasAccountCode is true whenever the product has a
        /// float account id. HasFloatRecords is true only if at least one FloatAccountInputs row
        /// references that account. The query uses AsNoTracking because it only checks for
        /// existence.
        /// </summary>
        private async Task<(bool HasFloatRecords, bool HasAccountCode)> checkProductHaveRelation(DBContext db, long id, long? floatAccountId)
        {
            // 1. Ürün ile ilişkili bir Cari Hesap bulunuyor mu?
            if (floatAccountId.HasValue )
            {
                // 2. Bu Cari Hesap, herhangi bir ticari/muhasebe modülünde kullanılmış mı?
                bool hasFloatRecords = await db.FloatAccountInputs.AsNoTracking().AnyAsync(f => f.FloatAccountId == floatAccountId.Value);

                return (hasFloatRecords, true);
            }

            return (false, false);
        }

    }
}
