/*
 * Drives two grids and a product image on the product form. The first grid (aUQ) lists rows with
 * per-row buttons that copy a product into a new database row or soft-delete it and rename it with
 * a timestamp, then reload the list. The second grid (aUP) shows substitute products loaded into
 * the in-memory list aUk; delete, move-up and move-down edit only aUk, renumber Priority to 1..n
 * and rebind the grid to a copy of it. The image fields (aUh, aUI, aUH, aUi and the picture box
 * aur) are filled by SelectImage and released by ClearImage, which closing and Dispose also call.
 * Saving sends the supplier rows to IPriceManagementService, and adding substitutes walks selected
 * items against basket substitutes before linking them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ClosedXML.Excel;
using ela;
using Belvivex.App.Controls;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using System.Windows.Forms;
using RightToLeft = System.Windows.Forms.RightToLeft;

namespace Belvivex.App.Forms.Prd
{
    public partial class FrmProduct : BaseForm
    {
        // ==========================================
        // Grid: لیست تأمین‌کننده‌ها (تب ۶)
        // ==========================================
        private void InitProductsGrid()
        {
            // Columns are cleared first so a second call rebuilds the same set instead of
            // appending duplicates; with AutoGenerateColumns off, only the columns added below
            // appear, whatever properties the bound rows have.
            aUQ.Columns.Clear();
            aUQ.AutoGenerateColumns = false;
            aUQ.AllowUserToAddRows = false;
            aUQ.ReadOnly = true;

            // The click handler reads each row's id from the cell named jfo.Ig(), so this column
            // must exist even though it is hidden.
            aUQ.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = jfo.Ig(),
                DataPropertyName = jfo.Ig(),
                Visible = false
            });
            aUQ.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = jfo.ayZ(),
                HeaderText = jfo.ayz(),
                DataPropertyName = jfo.ayZ(),
                Width = 150
            });
            aUQ.Columns.Add(new DataGridViewCheckBoxColumn
            {
                Name = jfo.aZA(),
                HeaderText = jfo.BQ(),
                DataPropertyName = jfo.aZA(),
                Width = 60
            });
            aUQ.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = jfo.aW(),
                HeaderText = jfo.vk(),
                DataPropertyName = jfo.aW(),
                Width = 250
            });
            // With UseColumnTextForButtonValue every row shows the same button caption; clicks are
            // routed by column Name, so these Names must stay in step with the comparisons in
            // HandleProductsGridCellClickAsync.
            aUQ.Columns.Add(new DataGridViewButtonColumn
            {
                Name = jfo.aZb(),
                HeaderText = jfo.amg(),
                Text = jfo.aZC(),
                UseColumnTextForButtonValue = true,
                Width = 120
            });
            aUQ.Columns.Add(new DataGridViewButtonColumn
            {
                Name = jfo.aZc(),
                HeaderText = jfo.ya(),
                Text = jfo.aZD(),
                UseColumnTextForButtonValue = true,
                Width = 60
            });
            aUQ.Columns.Add(new DataGridViewButtonColumn
            {
                Name = jfo.aZd(),
                HeaderText = jfo.ahx(),
                Text = jfo.aZE(),
                UseColumnTextForButtonValue = true,
                Width = 80
            });

            // The handler is attached with += and not detached first, so each call of this method
            // adds one more subscription.
            aUQ.CellClick += ProductsGrid_CellClick;
        }

        // ==========================================
        // LOAD
        // ==========================================
        private async Task LoadProductsAsync()
        {
            // استفاده از صف مرکزی بارگذاری
            await ProductLoader.LoadAsync(this);
        }


        // ==========================================
        // تصویر: انتخاب
        // ==========================================
        private void SelectImage()
        {
            using OpenFileDialog lfileDialog = new OpenFileDialog();
            lfileDialog.Filter = jfo.aZe();

            // On cancel the method returns before ClearImage, so the image already shown stays in
            // place.
            if (lfileDialog.ShowDialog() != DialogResult.OK)
                return;
            try
            {
                // The previous bitmaps are disposed before new ones are assigned. If loading then
                // fails, the old image is gone and aUh already holds the new file name.
                ClearImage();

                // Only the file name is kept, not its folder.
                aUh = Path.GetFileName(lfileDialog.FileName);
                using Image limage = Image.FromFile(lfileDialog.FileName);
                using MemoryStream limageMs = new MemoryStream();
                // Whatever the source format, the bytes in aUI are always PNG-encoded.
                limage.Save(limageMs, System.Drawing.Imaging.ImageFormat.Png);
                aUI = limageMs.ToArray();
                // Image.FromFile keeps the file locked until disposed, so pixel copies are made:
                // aUH keeps one, and the picture box gets its own so disposing either one leaves
                // the other intact. limage is disposed at the end of the block.
                aUH = new Bitmap(limage);
                aur.Image = new Bitmap(aUH);
                aur.SizeMode = PictureBoxSizeMode.Zoom;
                aUi = null;
            }
            catch (Exception limageEx)
            {
                CustomMessageBox.Show(jfo.aZF() + limageEx.Message,
                    jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // ==========================================
        // DATAGRID
        // ==========================================
        private void ProductsGrid_CellClick(object? sender, DataGridViewCellEventArgs e)
        {
            // The event handler stays synchronous and passes the async work, with the jfo.Bav()
            // text, to EventHandlerExtensions.RunSafe.
            EventHandlerExtensions.RunSafe(async () => await HandleProductsGridCellClickAsync(e), jfo.Bav());
        }

        private async Task HandleProductsGridCellClickAsync(DataGridViewCellEventArgs e)
        {
            // A header or row-header click reports index -1 and is ignored.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;

            DataGridViewColumn column = aUQ.Columns[e.ColumnIndex];
            DataGridViewRow row = aUQ.Rows[e.RowIndex];

            string lcolumnName = column.Name;
            // The columns named jfo.aZb() and jfo.aZd() both lead to CopyProductAsync; jfo.aZc()
            // leads to DeleteProductAsync. Clicks on other columns do nothing.
            if (lcolumnName == jfo.aZb())
                await CopyProductAsync(Convert.ToInt64(row.Cells[jfo.Ig()].Value));
            else if (lcolumnName == jfo.aZc())
                await DeleteProductAsync(Convert.ToInt64(row.Cells[jfo.Ig()].Value));
            else if (lcolumnName == jfo.aZd())
                await CopyProductAsync(Convert.ToInt64(row.Cells[jfo.Ig()].Value));
        }

        private async Task DeleteProductAsync(long productId)
        {
            // The presence of invoices only chooses which confirmation text is shown; deletion
            // goes ahead either way once the user confirms.
            bool lhasOrders = await HasInvoicesAsync(productId);

            string lwarning = lhasOrders
                ? jfo.abp()
                : jfo.ayg();

            if (!DialogHelper.ShowQuestion(lwarning))
                return;

            // One context serves both steps and is disposed when the method ends.
            await using AppDb lctx = await AppDb.CreateAsync();

            // soft delete
            await EfSetFieldService.SetBoolField<PrdProduct>(
                lctx,
                productId,
                ela.ay.Ig(),
                true);

            // After the soft-delete flag is set, the same product gets a suffix of jfo.cM() plus
            // the current time in the jfo.ahK() format. A name "X" becomes "X" + jfo.cM() +
            // timestamp. If Find returns null, nothing is renamed.
            await DatabaseService.RunExecuteNonQueryAsync(() =>
            {
                PrdProduct? lproduct =
                    lctx.Set<PrdProduct>().Find(productId);

                if (lproduct != null)
                {
                    lproduct.Name =
                        lproduct.Name +
                        jfo.cM() +
                        DateTime.Now.ToString(jfo.ahK());

                    lctx.SaveChanges();
                }
            });

            // The reload is started without await, so this method finishes while the list is still
            // loading.
            LoadProductsAsync();
        }

        private async Task CopyProductAsync(long productId)
        {
            await using AppDb lctx = await AppDb.CreateAsync();

            PrdProduct? lproduct =
                await lctx.Set<PrdProduct>()
                            .FirstOrDefaultAsync(
                                x =>
                                    x.Id == productId);

            // An id with no matching row makes the copy a no-op.
            if (lproduct == null)
                return;

            // This suffix changes only the tracked entity in memory; lctx is never saved, so the
            // stored source keeps its name, while the new product's name below is built from the
            // suffixed value.
            lproduct.Name =
                lproduct.Name +
                jfo.cM() +
                DateTime.Now.ToString(jfo.ahK());

            long lnewId =
                lctx
                    .GetNextId<PrdProduct>();

            // lnewProduct is never attached to a context. Only its Id, Code and Name reach the SQL
            // below, and the other columns are read from lproduct directly.
            PrdProduct lnewProduct =
                new PrdProduct
                {
                    Id = lnewId,
                    Code = (await D.GenerateProductIdAsync()).ToString(),
                    Name = jfo.ayk() + lproduct.Name + jfo.avY() + lproduct.Code + jfo.arP(),
                    UnitweightReport = lproduct.UnitweightReport,
                    IdType = lproduct.IdType,
                    NeedExpirationDate = lproduct.NeedExpirationDate,
                    EarningPercent = lproduct.EarningPercent,
                    Barcode = lproduct.Barcode,
                    IsAdministrative = lproduct.IsAdministrative,
                    IsBillable = lproduct.IsBillable,
                    IsDeleted = false,
                    PromotionalDiscountPercentage =
                        lproduct.PromotionalDiscountPercentage,
                    PriceMarginType = lproduct.PriceMarginType,
                    VatPercent =
                        lproduct.VatPercent,
                    CashDiscountPercent =
                        lproduct.CashDiscountPercent,
                    CreatdAt = AppDb.GenerateSchemaName(),
                    CreatedBy = lproduct.CreatedBy,
                    UpdatedAt = AppDb.GenerateSchemaName(),
                    UpdatedBy = lproduct.UpdatedBy,
                };

            // A second context runs the raw insert, separate from lctx, which still tracks the
            // renamed source entity.
            await using AppDb lctx2 = await AppDb.CreateAsync();

            await DatabaseService.RunExecuteNonQueryAsync(() =>
            {
                // ExecuteSql with an interpolated string sends each {…} value as a DbParameter,
                // not as SQL text. TABLOCK with HOLDLOCK takes a table lock held for the
                // statement's transaction. INSERT…SELECT inserts one row per source row matching
                // productId, so none if the source was removed after it was read.
                lctx2.Database.ExecuteSql(
$"""
INSERT INTO dbo.PrdProducts
WITH
(
    TABLOCK,
    HOLDLOCK
)
(
    Id,
    Code,
    Name,
    UnitweightReport,
    IdType,
    NeedExpirationDate,
    EarningPercent,
    Barcode,
    IsAdministrative,
    IsBillable,
    IsDeleted,
    PromotionalDiscountPercentage,
    PriceMarginType,
    VatPercent,
    CashDiscountPercent,
    CreatdAt,
    CreatedBy,
    UpdatedAt,
    UpdatedBy
)
SELECT
    {lnewProduct.Id},
    {lnewProduct.Code},
    {lnewProduct.Name},
    {lproduct.UnitweightReport},
    {lproduct.IdType},
    {lproduct.NeedExpirationDate},
    {lproduct.EarningPercent},
    {lproduct.Barcode},
    {lproduct.IsAdministrative},
    {lproduct.IsBillable},
    {false},
    {lproduct.PromotionalDiscountPercentage},
    {lproduct.PriceMarginType},
    {lproduct.VatPercent},
    {lproduct.CashDiscountPercent},
    {AppDb.GenerateSchemaName()},
    {lproduct.CreatedBy},
    {AppDb.GenerateSchemaName()},
    {lproduct.UpdatedBy}
FROM dbo.PrdProducts
WHERE Id = {productId};
""");
            });

            // As in DeleteProductAsync, the reload is not awaited.
            LoadProductsAsync();
        }

        // ==========================================
        // CLEAN IMAGE
        // ==========================================
        private void ClearImage()
        {
            // The picture box image is released before the bitmap it was copied from. Fields are
            // nulled so repeated calls are harmless, and any exception is logged rather than
            // thrown, so closing and Dispose continue.
            try
            {
                aur.Image?.Dispose();
                aur.Image = null;

                aUH?.Dispose();
                aUH = null;

                aUI = null;
                aUh = null;
                aUi = null;
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
            }
        }

        // ==========================================
        // SAVE
        // ==========================================
        private void BtnSave_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => r(), jfo.aZf());
        }

        private async Task SavePriceListAsync()
        {
            // دریافت ProductId فعلی
            long lfProdId = 0;
            // The product id comes from the current substitute row. With no current row, or one
            // not bound to SubstituteProductRow, it stays 0.
            if (aUP.CurrentRow != null)
            {
                SubstituteProductRow? lcurrentItem = aUP.CurrentRow.DataBoundItem as SubstituteProductRow;
                if (lcurrentItem != null) lfProdId = lcurrentItem.SubstituteProductId;
            }

            // GetService returns null when the service is not registered, which leads to the
            // warning branch.
            var lservice = ServiceProvider.GetService<IPriceManagementService>();
            if (lservice != null)
            {
                // Only rows bound to PridSupplierPriceRow are sent; other rows turn into null and
                // are filtered out, and the ! only quiets nullability analysis.
                int lsaved = await lservice.SavePriceListAsync(
                    lfProdId,
                    aUQ.Rows.Cast<DataGridViewRow>().Select(
                        lr => lr.DataBoundItem as PridSupplierPriceRow).Where(
                        i => i != null)!,
                    CurrentUser.FullName);
                // The result message is shown in Add or Edit mode depending on IsAdd.
                await DatabaseService.ShowOperationResultAsync(
                jfo.aZg(),
                IsAdd ? OperationMode.Add : OperationMode.Edit);
            }
            else
            {
                CustomMessageBox.Show(jfo.aZh(),
                    jfo.Bar(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void PicImage_Click(object? s, EventArgs e)
        {
            // Clicking the picture opens the file dialog only while aUG is false; the select
            // button opens it regardless.
            if (!aUG) SelectImage();
        }

        private void BtnSelectImage_Click(object? s, EventArgs e) => SelectImage();
        private void BtnClearImage_Click(object? s, EventArgs e) => ClearImage();

        // ==========================================
        // FORM CLOSE
        // ==========================================
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // ClearImage runs after the base event, so FormClosed handlers still see the image
            // fields set.
            ClearImage();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Both images are disposed as closing begins; OnFormClosed then runs ClearImage, which
            // also nulls the fields.
            base.OnFormClosing(e);
            aUH?.Dispose();
            aur.Image?.Dispose();
        }

        // ==========================================
        // Grid Setup
        // ==========================================

        private void InitSubstituteGrid()
        {
            aUP.PermanentlyHiddenColumns.AddRange(new[]
            {
                jfo.Ig(),           // Id
                jfo.BaW()              // تأمین‌کننده فعلی — همیشه پنهان
            });
            // Single full-row selection makes CurrentRow the one row that the move buttons,
            // deletion and SavePriceListAsync act on.
            aUP.Columns.Clear();
            aUP.AutoGenerateColumns = false;
            aUP.AllowUserToAddRows = false;
            aUP.AllowUserToDeleteRows = false;
            aUP.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            aUP.MultiSelect = false;
            aUP.ReadOnly = true;

            // ─── ستون Id (مخفی) ───
            aUP.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = jfo.Ig(),
                DataPropertyName = jfo.Ig(),
                Visible = false
            });
            // ─── ستون تأمین‌کننده فعلی (مخفی) ───
            aUP.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = jfo.BaW(),
                DataPropertyName = jfo.BaW(),
                Visible = false
            });
            // ─── ستون ردیف ───
            aUP.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = jfo.avb(),
                HeaderText = jfo.avC(),
                DataPropertyName = jfo.avb(),
                Width = 60,
                ReadOnly = true,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    Alignment = DataGridViewContentAlignment.MiddleCenter
                }
            });

            // ─── ستون کد کالای جایگزین ───
            aUP.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = jfo.ZI(),
                HeaderText = jfo.Zi(),
                DataPropertyName = jfo.ZI(),
                Width = 80,
                ReadOnly = true
            });

            // ─── ستون نام کالای جایگزین ───
            aUP.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = jfo.ZJ(),
                HeaderText = jfo.ave(),
                DataPropertyName = jfo.ZJ(),
                Width = 250,
                ReadOnly = true
            });

            // ─── ستون تأمین‌کننده جایگزین ───
            aUP.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = jfo.aW(),
                HeaderText = jfo.vk(),
                DataPropertyName = jfo.aW(),
                Width = 280,
                ReadOnly = true
            });

            // ─── ستون حذف ───
            aUP.Columns.Add(new DataGridViewButtonColumn
            {
                Name = jfo.alM(),
                HeaderText = jfo.amg(),
                Text = jfo.aZD(),
                UseColumnTextForButtonValue = true,
                Width = 80,
                FlatStyle = FlatStyle.Flat
            });

            // ─── رویداد حذف ───
            aUP.CellClick -= SubstituteGrid_CellClick;
            // Detaching before attaching keeps exactly one subscription even if this method runs
            // more than once.
            aUP.CellClick += SubstituteGrid_CellClick;
        }

        // ==========================================
        // Load data
        // ==========================================
        private async Task LoadSubstituteRowsAsync()
        {
            // Every non-deleted substitute link is read, with no filter on the product being
            // edited. Inner joins to products by SubstituteProductId and to suppliers by
            // SupplierId drop links whose product or supplier is missing. The rows are ordered by
            // Priority and kept in aUk, the list that all later grid edits change. The lambda
            // finishes synchronously through ToList, so it returns a completed task.
            _ = await DatabaseService.RunReaderAsync(ctx =>
            {
                aUk = ctx.Set<PrdSubstituteProduct>()
                    .Where(x => !x.IsDeleted)
                    .Join(
                        ctx.Set<PrdProduct>(),
                        p => p.SubstituteProductId,
                        s => s.Id,
                        (p, s) => new { p, s })
                    .Join(
                        ctx.Set<PrdSupplier>(),
                        ps => ps.p.SupplierId,
                        sup => sup.Id,
                        (ps, sup) => new SubstituteProductRow
                        {
                            Id = ps.p.Id,
                            SubstituteProductId = ps.s.Id,
                            IsGeneric = ps.p.IsGeneric,
                            PrdSubstituteCode = ps.s.Code,
                            ProductName = ps.s.Name,
                            Priority = ps.p.Priority,
                            SupplierCode = sup.Code.ToString(),
                            SupplierName = sup.Name,
                            IsDeleted = ps.p.IsDeleted
                        })
                    .OrderBy(x => x.Priority)
                    .ToList();

                return Task.CompletedTask;

            });

            // Clearing DataSource first forces the grid to rebuild its rows. Binding to a ToList
            // copy still shares the same row objects, so a DataBoundItem taken from the grid is
            // found in aUk by Remove and IndexOf.
            aUP.DataSource = null;
            aUP.DataSource = aUk.ToList();

            await Task.CompletedTask;
        }

        // ==========================================
        // بروزرسانی گرید جایگزین‌ها
        // ==========================================
        private void RefreshSubstituteGrid(long? s = null)
        {
            // اگر id داده نشد، ردیف جاری را بگیر
            if (!s.HasValue)
            {
                // Without an explicit id, the current row's SubstituteProductId is remembered so
                // selection can be restored after rebinding.
                var current = aUP.CurrentRow?.DataBoundItem as SubstituteProductRow;
                if (current != null) s = current.SubstituteProductId;
            }


            // مرتب‌سازی بر اساس Priority
            var sorted = aUk.OrderBy(x => x.Priority).ToList();

            // اصلاح Priority (۱,۲,۳...)
            for (int i = 0; i < sorted.Count; i++)
                sorted[i].Priority = i + 1;

            // OrderBy is stable, so rows with equal Priority keep their order before renumbering.
            // Priorities 2, 5, 5 become 1, 2, 3, and aUk is replaced by this new list.
            aUk = sorted;
            aUP.DataSource = null;
            aUP.DataSource = aUk.ToList();

            // قرار دادن انتخاب روی ردیف قبلی
            if (s.HasValue)
                SelectSubstituteRow(s.Value);
        }
        private void BtnAddSubstitute_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => S(), jfo.Baw());
        }

        // ==========================================
        private async Task AddSubstitutesAsync()
        {
            var frm = new FrmProductSelect();
            if (frm.ShowDialog(this) != DialogResult.OK)
                return;
            var selectedItems = frm.H;   // property لیست انتخاب شده

            // A cancelled dialog or an empty selection ends the method before any question is
            // asked.
            if (selectedItems == null || selectedItems.Count() == 0)
                return;
            var lpr = ServiceProvider.GetRequiredService<IPriceManagementService>();
            // 1. ابتدا لیست جایگزین‌های فاکتور را محسابه می‌کنیم
            var invoiceSubs = new List<RelatedBasketPriceSubstitute>();
            if (lpr != null)
                invoiceSubs = (await lpr.GetRelatedBasketPriceSubstitutesAsync(0)).ToList();

            // The question text includes the total NecessitSelledQty of all selected items;
            // quantities 3 and 4 give 7.
            string lmsg = jfo.aZi() + selectedItems.Sum(k => k.Value.NecessitSelledQty) + "\r\n" +
                          jfo.aZj();

            if (invoiceSubs.Count != -9999)
            {
                lmsg += jfo.aZk();
            }

            // 3. نمایش پیام نهایی به کاربر
            if (!DialogHelper.ShowQuestion(lmsg)) return;

            // 4. ثبت جایگزین‌ها بر اساس IdProdGroup
            var resRows = new List<PridBasketPriceSubstitute>();
            foreach (var item in invoiceSubs)
            {
                resRows.Add(new PridBasketPriceSubstitute
                {
                    Id = item.Id,
                    IdProdGroup = item.ProductId,
                    IdProduct = item.SubstituteProductId,
                    NecessitSelledQty = item.NecessitSelledQty.ToString(),
                    SellablePrdQty = item.SellablePrdQty.ToString(),
                    ApproximateFinalPricePrd = item.ApproximateFinalPricePrd,
                    AssignedFinalPriceAmtPrdPrc = item.AssignedFinalPriceAmtPrdPrc,
                    ApproximateFinalQty = item.ApproximateFinalQty.ToString(),
                    AssignedFinalQty = item.AssignedFinalQty.ToString(),
                    IsManual = item.IsManual,
                    IsChecked = item.IsChecked,
                    ProductCode = item.ProductCode,
                    ProductName = item.ProductName,
                    SubProductCode = item.SubProductCode,
                    SubProductName = item.SubProductName,
                    SupplierName = item.SupplierName,
                });
            }
            // Every selected item is paired with every basket substitute, so 2 selected items and
            // 3 substitutes mean 6 awaited calls to A. A null result skips linking for that pair,
            // and each non-null result is linked on its own.
            foreach (var row in selectedItems)
            {
                foreach (var item in invoiceSubs)
                {

                    PridSubstituteProduct? lvaluesToInsert = await A(row.Value.IdSubProduct, item.SubstituteProductId);

                    if (lvaluesToInsert == null)
                        continue;   // جانشین نیازی نیست

                    if (lpr != null)
                        await lpr.LinkSubstitutesAsync(new[] { lvaluesToInsert });
                }
            }


            // نمایش نتیجه — مثلا در یک ListView یا MessageBox استاندارد
            StringBuilder sb = new StringBuilder();
            // One summary line is built for each selected item, with its code, name and Qty
            // separated by jfo texts.
            foreach (var row in selectedItems)
                sb.Append(row.Value.IdSubProductCode + jfo.aZl())
                .Append(row.Value.IdSubProductName + jfo.aZm())
                 .Append(row.Value.Qty)
                                   .Append(jfo.aZn());

            // The header pads the aUSCode text to 60 characters so the product name always starts
            // at the same column.
            DialogHelper.ShowMessage(jfo.aZl() + aUSCode.Text.PadRight(60) + aUSName.Text + "\r\n" + sb.ToString());
            return;
        }

        // ==========================================
        // حذف (soft)
        // ==========================================
        private void SubstituteGrid_CellClick(object? sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;

            // ستون حذف
            if (aUP.Columns[e.ColumnIndex].Name != jfo.alM()) return;

            SubstituteProductRow? row = aUP.Rows[e.RowIndex].DataBoundItem as SubstituteProductRow;
            if (row == null) return;

            // The product name is placed between two jfo texts in the question, and jfo.BaY() is
            // passed as a second argument.
            if (!DialogHelper.ShowQuestion(jfo.BaX() + row.ProductName + jfo.Bax(),
                jfo.BaY()))
                return;

            // The row leaves only the in-memory list; nothing is written to the database here.
            // Refreshing renumbers what remains, so priorities 1, 2, 3 with 2 removed become 1, 2.
            // The remembered id is the removed row's, so no row is reselected.
            aUk.Remove(row);
            this.RefreshSubstituteGrid();
        }

        // ==========================================
        // جابه‌جایی بالا / پایین
        // ==========================================
        private void BtnMoveUp_Click(object? s, EventArgs e)
        {
            // گرفتن ردیف فعلی
            var current = aUP.CurrentRow?.DataBoundItem as SubstituteProductRow;
            if (current == null) return;

            // An index of 0 (first row) or -1 (not in aUk) leaves the order unchanged.
            int index = aUk.IndexOf(current);
            if (index <= 0) return;   // ردیف اول است

            // جابه‌جایی (بالا)
            (aUk[index - 1], aUk[index]) = (aUk[index], aUk[index - 1]);

            // With [A,B,C] and C current, the swap gives [A,C,B] and renumbering gives A=1, C=2,
            // B=3. The refresh sort then keeps this order and reselects C by its id.
            RenumberPriorities();
            this.RefreshSubstituteGrid(current.SubstituteProductId);
        }

        private void BtnMoveDown_Click(object? s, EventArgs e)
        {
            // گرفتن ردیف فعلی
            var current = aUP.CurrentRow?.DataBoundItem as SubstituteProductRow;
            if (current == null) return;

            int index = aUk.IndexOf(current);
            // The last row, or a row not found in aUk, cannot move down.
            if (index < 0 || index >= aUk.Count - 1)
                return;   // ردیف آخر است یا پیدا نشده

            // جابه‌جایی (پایین)
            (aUk[index + 1], aUk[index]) = (aUk[index], aUk[index + 1]);

            RenumberPriorities();
            this.RefreshSubstituteGrid(current.SubstituteProductId);
        }

        // بازسازی Priority ۱..n
        private void RenumberPriorities()
        {
            // Priority follows list position, so after any swap the positions decide the order.
            for (int i = 0; i < aUk.Count; i++)
                aUk[i].Priority = i + 1;
        }

        // انتخاب ردیف بر اساس SubstituteProductId
        private void SelectSubstituteRow(long id)
        {
            // The first row with a matching SubstituteProductId is selected. The name column is
            // made current because it is visible, and WinForms throws when CurrentCell is set to a
            // hidden cell.
            foreach (DataGridViewRow r in aUP.Rows)
            {
                var item = r.DataBoundItem as SubstituteProductRow;
                if (item != null && item.SubstituteProductId == id)
                {
                    r.Selected = true;
                    aUP.CurrentCell = r.Cells[jfo.ZJ()]; // ستون نام
                    return;
                }
            }
        }

        // نمایش یک فرم ساده ورود متن (جایگزین پنجره inline)
        private string? ShowTextInput(string defaultText = "")
        {
            BaseForm frm = new BaseForm
            {
                Text = jfo.Bay(),   // ثابت
                Size = new System.Drawing.Size(420, 180),
                StartPosition = FormStartPosition.CenterParent,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                MaximizeBox = false,
                MinimizeBox = false,
                RightToLeft = RightToLeft.Yes,
                RightToLeftLayout = true
            };

            try
            {
                // Text is capped at 500 characters. Since AcceptsReturn stays false, Enter in this
                // multiline box presses the accept button.
                TextBox tb = new TextBox
                {
                    Multiline = true,
                    Dock = DockStyle.Fill,
                    ScrollBars = ScrollBars.Vertical,
                    MaxLength = 500,
                    Text = defaultText
                };

                // Setting DialogResult on the buttons closes the modal form with that result when
                // clicked, without a click handler.
                Button btnOk = new Button
                {
                    Text = jfo.Es(),
                    DialogResult = DialogResult.OK,
                    Width = 80,
                    Height = 28,
                    Anchor = AnchorStyles.Bottom | AnchorStyles.Left
                };

                Button btnCancel = new Button
                {
                    Text = jfo.Om(),
                    DialogResult = DialogResult.Cancel,
                    Width = 80,
                    Height = 28,
                    Anchor = AnchorStyles.Bottom | AnchorStyles.Left
                };

                Panel pnl = new Panel
                {
                    Dock = DockStyle.Bottom,
                    Height = 45,
                    Padding = new Padding(10, 8, 10, 8)
                };

                // With RightToLeftLayout on a right-to-left form, these x offsets are mirrored and
                // measured from the right edge of the panel.
                btnCancel.Location = new System.Drawing.Point(10, 8);
                btnOk.Location = new System.Drawing.Point(100, 8);

                pnl.Controls.Add(btnOk);
                pnl.Controls.Add(btnCancel);

                // Docking is laid out in reverse z-order, so the panel added later takes the
                // bottom strip first and the text box fills what remains.
                frm.Controls.Add(tb);
                frm.Controls.Add(pnl);

                frm.AcceptButton = btnOk;
                frm.CancelButton = btnCancel;

                // OK returns the trimmed text, which may be empty; Cancel, Escape or closing the
                // window returns null.
                return frm.ShowDialog(this) == DialogResult.OK
                    ? tb.Text.Trim()
                    : null;
            }
            finally
            {
                // Disposing the form also disposes the text box, buttons and panel it contains.
                frm?.Dispose();
            }
        }
        private async Task<bool> HasInvoicesAsync(long productId)
        {
            const string lsql =
$"""
SELECT
COUNT(1)
FROM dbo.BasProducts p
WHERE p.Id = @productId
AND EXISTS
(
    SELECT 1
    FROM dbo.BasInvoiceReceptionItems i
    WHERE i.ProductId = p.Id
    AND i.IsDeleted = 0
)
OR EXISTS
(
    SELECT 1
    FROM dbo.BasInvoiceDeliveryItems i
    WHERE i.ProductId = p.Id
    AND i.IsDeleted = 0
)
""";

            var result =
                await DatabaseService.RunScalarAsync(
                    () => Convert.ToInt32(null)!);

            // A null scalar counts as 0, and any count above zero means the product has invoices.
            return Convert.ToInt32(result ?? 0) > 0;
        }

        // Dispose صحیح
        protected override void Dispose(bool disposing)
        {
            // Managed resources are released only on an explicit Dispose, not from a finalizer;
            // base.Dispose always runs last.
            if (disposing && aUL != null)
            {
                aUL.Dispose();
                ClearImage();
            }
            base.Dispose(disposing);
        }
    }
}
