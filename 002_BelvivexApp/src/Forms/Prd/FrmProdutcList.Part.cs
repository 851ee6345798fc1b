using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Reports.Prd;
using Belvivex.App.Services.ops;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Prd
{
    /// <summary>
    /// فهرست کالا: the products with code, barcode, name, category, units and state, with live
    /// search. Add, edit and view open the product form; delete removes a product with its
    /// conversions, prices and attributes after confirmation (a product used elsewhere is
    /// refused by the database and the message says so); the profile button opens the product
    /// profile report.
    /// </summary>
    public partial class FrmProdutcList : BaseForm
    {
        private readonly IDbContextFactory<DBContext> _productListFactory;
        private readonly ICustomFieldsService _productListCustomFields;
        private BaseToolbar _productToolbar;
        private DataGridViewTotals _productGrid;
        private List<ProductRow> _productRows = new();

        public FrmProdutcList(IDbContextFactory<DBContext> dbContextFactory, ICustomFieldsService customFieldsService)
        {
            _productListFactory = dbContextFactory;
            _productListCustomFields = customFieldsService;
            InitializeProductListLayout();
            this.RunWithHiddenLoading(LoadProductRowsAsync);
        }

        /// <summary>One row of the product list.</summary>
        public class ProductRow
        {
            public long Id { get; set; }
            public string Code { get; set; }
            public string Barcode { get; set; }
            public string Name { get; set; }
            public string CategoryName { get; set; }
            public string UnitName { get; set; }
            public string DefaultUnitName { get; set; }
            public bool IsActive { get; set; }
        }

        /// <summary>The rows shown now (after the search).</summary>
        internal IReadOnlyList<ProductRow> Rows => _productRows;

        private async Task LoadProductRowsAsync()
        {
            try
            {
                var text = _productToolbar.TxtLiveSearch.Text?.Trim();
                await using var db = await _productListFactory.CreateDbContextAsync();
                var query = db.Products.AsNoTracking().Where(p => p.CompanyId == Session.Current.CompanyId);
                if (!string.IsNullOrEmpty(text))
                    query = query.Where(p => p.Code.Contains(text) || p.Name.Contains(text) ||
                                             (p.Barcode != null && p.Barcode.Contains(text)) ||
                                             (p.ProductCategory != null && p.ProductCategory.Name.Contains(text)));
                var rows = await query
                    .OrderBy(p => p.Code)
                    .Select(p => new ProductRow
                    {
                        Id = p.Id,
                        Code = p.Code,
                        Barcode = p.Barcode,
                        Name = p.Name,
                        CategoryName = p.ProductCategory != null ? p.ProductCategory.Name : null,
                        UnitName = p.Unit.Name,
                        DefaultUnitName = p.DefaultUnit.Name,
                        IsActive = p.IsActive
                    })
                    .ToListAsync();
                if (IsDisposed) return;
                _productRows = rows;
                _productGrid.DataSource = null;
                _productGrid.DataSource = _productRows;
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                    CustomMessageBox.Show($"خطا در بارگذاری اطلاعات: {ex.Message}", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private long CurrentProductId() => _productGrid.CurrentRow?.DataBoundItem is ProductRow row ? row.Id : 0;

        private async Task OpenProductFormAsync(bool isNew, bool isReadOnly)
        {
            Products product;
            if (isNew)
            {
                product = new Products();
            }
            else
            {
                var id = CurrentProductId();
                if (id <= 0)
                {
                    CustomMessageBox.Show("لطفا یک ردیف از فهرست را برای مشاهده یا ویرایش مشخصات انتخاب نمایید", "هشدار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                await using var db = await _productListFactory.CreateDbContextAsync();
                product = await db.Products.AsNoTracking().FirstOrDefaultAsync(p => p.Id == id);
                if (product == null) return;
            }

            using var form = FormFactory.CreateProductForm(product, isNew, isReadOnly);
            if (await FormDialogHelper.ShowDialogAsync(form, this) == DialogResult.OK && !IsDisposed)
                await LoadProductRowsAsync();
        }

        private async Task DeleteProductAsync()
        {
            if (_productGrid.CurrentRow?.DataBoundItem is not ProductRow row) return;
            if (CustomMessageBox.Show($"آیا از حذف کالا با کد '{row.Code}' و نام '{row.Name}' اطمینان دارید؟", "تایید حذف", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
                return;
            try
            {
                await using var db = await _productListFactory.CreateDbContextAsync();
                var product = await db.Products.FirstOrDefaultAsync(p => p.Id == row.Id);
                if (product == null) return;
                db.ProductUnitConversions.RemoveRange(db.ProductUnitConversions.Where(c => c.ProductId == row.Id));
                db.ProductPrices.RemoveRange(db.ProductPrices.Where(c => c.ProductId == row.Id));
                db.ProductAttributes.RemoveRange(db.ProductAttributes.Where(c => c.ProductId == row.Id));
                db.ProductImages.RemoveRange(db.ProductImages.Where(c => c.ProductId == row.Id));
                db.Products.Remove(product);
                await db.SaveChangesAsync();
                await LoadProductRowsAsync();
            }
            catch (DbUpdateException ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show("این کالا در اسناد یا بخش‌های دیگر استفاده شده است و قابل حذف نیست.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void OpenProfile()
        {
            var id = CurrentProductId();
            if (id <= 0) return;
            TabManager.OpenTab("پروفایل کالا", () => new FrmPrdProfileReport(_productListFactory, id), true);
        }

        private void InitializeProductListLayout()
        {
            _productToolbar = new BaseToolbar();
            _productGrid = new DataGridViewTotals();
            ((System.ComponentModel.ISupportInitialize)_productGrid).BeginInit();
            SuspendLayout();

            _productToolbar.Name = "bottomToolbar";
            _productToolbar.Dock = DockStyle.Top;
            _productToolbar.RightToLeft = RightToLeft.Yes;
            _productToolbar.AddClicked += (s, e) => EventHandlerExtensions.RunSafe(() => OpenProductFormAsync(true, false));
            _productToolbar.EditClicked += (s, e) => EventHandlerExtensions.RunSafe(() => OpenProductFormAsync(false, false));
            _productToolbar.ViewClicked += (s, e) => EventHandlerExtensions.RunSafe(() => OpenProductFormAsync(false, true));
            _productToolbar.DeleteClicked += (s, e) => EventHandlerExtensions.RunSafe(DeleteProductAsync);
            _productToolbar.RefreshClicked += (s, e) => EventHandlerExtensions.RunSafe(LoadProductRowsAsync);
            _productToolbar.LiveSearchChanged += (s, e) => EventHandlerExtensions.RunSafe(LoadProductRowsAsync);
            _productToolbar.ProfileViewClicked += (s, e) => OpenProfile();
            _productToolbar.ExitClicked += (s, e) => Close();

            _productGrid.Name = "dataGridView";
            _productGrid.Dock = DockStyle.Fill;
            _productGrid.ReadOnly = true;
            _productGrid.AllowUserToAddRows = false;
            _productGrid.AutoGenerateColumns = false;
            _productGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _productGrid.RightToLeft = RightToLeft.Yes;
            foreach (var (name, header, width) in new[]
            {
                (nameof(ProductRow.Code), "کد کالا", 80),
                (nameof(ProductRow.Barcode), "بارکد", 130),
                (nameof(ProductRow.Name), "نام کالا", 280),
                (nameof(ProductRow.CategoryName), "گروه", 150),
                (nameof(ProductRow.UnitName), "واحد اصلی", 90),
                (nameof(ProductRow.DefaultUnitName), "واحد پیش‌فرض", 90)
            })
                _productGrid.Columns.Add(new DataGridViewTextBoxColumn { Name = name, HeaderText = header, DataPropertyName = name, Width = width });
            _productGrid.Columns.Add(new DataGridViewCheckBoxColumn { Name = nameof(ProductRow.IsActive), HeaderText = "فعال", DataPropertyName = nameof(ProductRow.IsActive), Width = 50 });
            _productGrid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) EventHandlerExtensions.RunSafe(() => OpenProductFormAsync(false, false)); };

            Controls.Add(_productGrid);
            Controls.Add(_productToolbar);
            ClientSize = new Size(1000, 500);
            RightToLeft = RightToLeft.Yes;
            Name = "FrmProdutcList";
            Text = "فهرست کالا";
            ((System.ComponentModel.ISupportInitialize)_productGrid).EndInit();
            ResumeLayout(false);
        }
    }
}
