using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Reports.Prd
{
    /// <summary>
    /// پروفایل کالا: the profile of one product — its definition (code, names, category, units
    /// and conversions), its current prices and its invoice totals by invoice kind. Opened from
    /// the main menu (the user picks the product) and from the stock and sale reports with the
    /// product of their current row.
    /// </summary>
    public partial class FrmPrdProfileReport : BaseForm
    {
        private readonly IDbContextFactory<DBContext> _profileFactory;
        private long _profileProductId;
        private DataGridView _profileRows;
        private Label _lblProduct;

        public FrmPrdProfileReport(IDbContextFactory<DBContext> dbContextFactory, long productId)
        {
            _profileFactory = dbContextFactory;
            _profileProductId = productId;
            InitializeProfileLayout();
            this.RunWithHiddenLoading(LoadProfileAsync);
        }

        private async Task LoadProfileAsync()
        {
            _profileRows.Rows.Clear();
            if (_profileProductId <= 0)
            {
                _lblProduct.Text = "کالا انتخاب نشده است.";
                return;
            }

            try
            {
                await using var db = await _profileFactory.CreateDbContextAsync();
                var id = _profileProductId;
                var product = await db.Products.AsNoTracking()
                    .Include(p => p.ProductCategory)
                    .Include(p => p.Unit)
                    .Include(p => p.DefaultUnit)
                    .Include(p => p.TaxGroup)
                    .FirstOrDefaultAsync(p => p.Id == id);
                if (product == null)
                {
                    _lblProduct.Text = "کالا یافت نشد.";
                    return;
                }

                var conversions = await db.ProductUnitConversions.AsNoTracking()
                    .Where(c => c.ProductId == id && c.IsActive)
                    .OrderBy(c => c.SortIndex)
                    .Select(c => new { Unit = c.Unit.Name, c.ConversionRate })
                    .ToListAsync();
                var today = DateTime.Today;
                var prices = await db.ProductPrices.AsNoTracking()
                    .Where(p => p.ProductId == id && p.IsActive && p.StartDate <= today && (p.EndDate == null || p.EndDate >= today))
                    .Select(p => new { Unit = p.Unit.Name, PriceType = p.PriceType.Name, p.Price, p.StartDate })
                    .ToListAsync();
                var totals = await db.InvoiceDetails.AsNoTracking()
                    .Where(d => d.ProductId == id && d.Invoice != null)
                    .GroupBy(d => d.Invoice.InvoiceTypeId)
                    .Select(g => new { TypeId = g.Key, Quantity = g.Sum(d => d.CalculatedQuantity), Amount = g.Sum(d => d.TotalAmount) })
                    .ToListAsync();

                if (IsDisposed) return;
                _lblProduct.Text = $"{product.Code} - {product.Name}";
                AddProfileFact("کد کالا", product.Code);
                AddProfileFact("نام کالا", product.Name);
                AddProfileFact("نام لاتین", product.NameEnglish);
                AddProfileFact("بارکد", product.Barcode);
                AddProfileFact("گروه کالا", product.ProductCategory?.Name);
                AddProfileFact("واحد اصلی", product.Unit?.Name);
                AddProfileFact("واحد پیش‌فرض", product.DefaultUnit?.Name);
                foreach (var c in conversions)
                    AddProfileFact("ضریب تبدیل " + c.Unit, c.ConversionRate.ToString("0.######") + " " + product.Unit?.Name);
                foreach (var p in prices.GroupBy(p => new { p.Unit, p.PriceType }).Select(g => g.OrderByDescending(x => x.StartDate).First()))
                    AddProfileFact($"قیمت {p.PriceType} ({p.Unit})", p.Price.ToString("N0"));
                AddProfileFact("گروه مالیاتی", product.TaxGroup?.Name);
                AddProfileFact("نقطه سفارش", product.OrderPoint?.ToString("0.##"));
                AddProfileFact("وضعیت", product.IsActive ? "فعال" : "غیرفعال");
                foreach (var t in totals.OrderBy(t => t.TypeId))
                    AddProfileFact("فاکتورهای " + InvoiceTypeName(t.TypeId), $"مقدار {t.Quantity:0.##} {product.Unit?.Name}، مبلغ {t.Amount:N0}");
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                    CustomMessageBox.Show("خطا در بارگذاری پروفایل کالا: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static string InvoiceTypeName(long typeId) => typeId switch
        {
            (long)AppEnums.InvoiceType.Sale => "فروش",
            (long)AppEnums.InvoiceType.Purchase => "خرید",
            (long)AppEnums.InvoiceType.SaleReturn => "برگشت از فروش",
            (long)AppEnums.InvoiceType.PurchaseReturn => "برگشت از خرید",
            _ => typeId.ToString()
        };

        private void AddProfileFact(string title, string value) => _profileRows.Rows.Add(title, string.IsNullOrWhiteSpace(value) ? "-" : value);

        private async Task SelectProductAsync()
        {
            await using var db = await _profileFactory.CreateDbContextAsync();
            var products = await db.Products.AsNoTracking().Where(p => p.IsActive).OrderBy(p => p.Name)
                .Select(p => new { p.Id, p.Code, p.Name }).ToListAsync();
            using var selector = new Form { Text = "انتخاب کالا", RightToLeft = RightToLeft.Yes, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(420, 420) };
            var list = new ListBox { Dock = DockStyle.Fill, DataSource = products, DisplayMember = "Name", ValueMember = "Id" };
            list.DoubleClick += (s, e) => selector.DialogResult = DialogResult.OK;
            selector.Controls.Add(list);
            if (selector.ShowDialog(this) != DialogResult.OK || list.SelectedValue is not long productId) return;
            _profileProductId = productId;
            await LoadProfileAsync();
        }

        private void InitializeProfileLayout()
        {
            _profileRows = new DataGridView();
            _lblProduct = new Label();
            var btnSelect = new Button();
            var top = new Panel();
            SuspendLayout();

            top.Dock = DockStyle.Top;
            top.Height = 40;
            top.Controls.Add(_lblProduct);
            top.Controls.Add(btnSelect);
            btnSelect.Name = "btnSelectProduct";
            btnSelect.Text = "انتخاب کالا";
            btnSelect.Size = new Size(110, 30);
            btnSelect.Location = new Point(5, 5);
            btnSelect.Click += (s, e) => EventHandlerExtensions.RunSafe(SelectProductAsync);
            _lblProduct.Name = "lblProduct";
            _lblProduct.Location = new Point(125, 10);
            _lblProduct.Size = new Size(600, 22);
            _lblProduct.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            _profileRows.Name = "dgvProfile";
            _profileRows.Dock = DockStyle.Fill;
            _profileRows.ReadOnly = true;
            _profileRows.AllowUserToAddRows = false;
            _profileRows.RowHeadersVisible = false;
            _profileRows.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            _profileRows.Columns.Add("Title", "عنوان");
            _profileRows.Columns.Add("Value", "مقدار");
            _profileRows.Columns[0].FillWeight = 35;
            _profileRows.Columns[1].FillWeight = 65;

            Controls.Add(_profileRows);
            Controls.Add(top);
            ClientSize = new Size(800, 500);
            RightToLeft = RightToLeft.Yes;
            Name = "FrmPrdProfileReport";
            Text = "پروفایل کالا";
            ResumeLayout(false);
        }
    }
}
