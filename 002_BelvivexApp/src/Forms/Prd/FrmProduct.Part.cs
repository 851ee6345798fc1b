using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services.acc;
using Belvivex.App.Services.ops;
using Belvivex.App.Utilities.Constants;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Prd
{
    /// <summary>
    /// تعریف کالا: a product with its type, account type, category, main and default units, tax
    /// group, barcode and order point, its unit conversions (rate of each extra unit in main
    /// units) and its prices (per price type and unit). The checks are those of the product
    /// form's own code (type, account type, code, name, unit and default unit required; the order
    /// point, when typed, a number). A new product gets its float account of the chosen type
    /// with the next code of that type. Attributes open the attribute dialog of a saved product.
    /// </summary>
    public partial class FrmProduct : BaseForm
    {
        private readonly IDbContextFactory<DBContext> _productFactory;
        private readonly ICustomFieldsService _productCustomFields;
        private readonly Products _productEntity;
        private readonly bool _productIsNew;
        private readonly bool _productIsReadOnly;

        private TextBox _txtCode, _txtName, _txtNameEnglish, _txtBarcode, _txtOrderPoint, _txtDescription;
        private ComboBox _cmbProductType, _cmbAccountType, _cmbCategory, _cmbUnit, _cmbDefaultUnit, _cmbTaxGroup;
        private CheckBox _chkActive;
        private DataGridView _dgvConversions, _dgvPrices;
        private Button _btnSave, _btnCancel, _btnAttributes;
        private List<Item> _units = new();

        private sealed class Item
        {
            public long Id { get; set; }
            public string Name { get; set; }
        }

        public FrmProduct(Products product, IDbContextFactory<DBContext> dbContextFactory, ICustomFieldsService customFieldsService, bool isNew = false, bool isReadOnly = false)
        {
            _productEntity = product ?? new Products();
            _productFactory = dbContextFactory;
            _productCustomFields = customFieldsService;
            _productIsNew = isNew;
            _productIsReadOnly = isReadOnly;
            InitializeProductLayout();
            Text = _productIsNew ? Captions.concreteNewArticle : _productIsReadOnly ? Captions.concreteReadOnly + _productEntity.Name : Captions.concreteUpdateArticle + _productEntity.Name;
            this.RunWithHiddenLoading(LoadProductFormAsync, Captions.msgWaitForLoading);
        }

        private async Task LoadProductFormAsync()
        {
            try
            {
                await using var db = await _productFactory.CreateDbContextAsync();
                Bind(_cmbProductType, AppEnumHelper.GetEnumItems<AppEnums.ProductType>().Select(i => new Item { Id = i.Id, Name = i.Name }).ToList());
                Bind(_cmbAccountType, await db.FloatAccountTypes.AsNoTracking().Where(t => t.IsActive).OrderBy(t => t.SortIndex).Select(t => new Item { Id = t.Id, Name = t.Name }).ToListAsync());
                Bind(_cmbCategory, await db.ProductCategories.AsNoTracking().OrderBy(c => c.Name).Select(c => new Item { Id = c.Id, Name = c.FullName ?? c.Name }).ToListAsync());
                _units = await db.Units.AsNoTracking().Where(u => u.IsActive).OrderBy(u => u.Name).Select(u => new Item { Id = u.Id, Name = u.Name }).ToListAsync();
                Bind(_cmbUnit, _units.ToList());
                Bind(_cmbDefaultUnit, _units.ToList());
                Bind(_cmbTaxGroup, await db.TaxGroups.AsNoTracking().OrderBy(t => t.Name).Select(t => new Item { Id = t.Id, Name = t.Name }).ToListAsync());
                var priceTypes = await db.PriceTypes.AsNoTracking().Where(t => t.IsActive).OrderBy(t => t.SortIndex).Select(t => new Item { Id = t.Id, Name = t.Name }).ToListAsync();
                ((DataGridViewComboBoxColumn)_dgvConversions.Columns["UnitId"]).DataSource = _units.ToList();
                ((DataGridViewComboBoxColumn)_dgvPrices.Columns["UnitId"]).DataSource = _units.ToList();
                ((DataGridViewComboBoxColumn)_dgvPrices.Columns["PriceTypeId"]).DataSource = priceTypes;

                var p = _productEntity;
                if (_productIsNew && string.IsNullOrEmpty(p.Code))
                {
                    var codes = await db.Products.AsNoTracking().Select(x => x.Code).ToListAsync();
                    p.Code = (codes.Select(c => long.TryParse(c, out var n) ? n : 0).DefaultIfEmpty(0).Max() + 1).ToString();
                }
                _txtCode.Text = p.Code;
                _txtName.Text = p.Name;
                _txtNameEnglish.Text = p.NameEnglish;
                _txtBarcode.Text = p.Barcode;
                _txtOrderPoint.Text = p.OrderPoint?.ToString("0.##");
                _txtDescription.Text = p.Description;
                _chkActive.Checked = _productIsNew || p.IsActive;
                Select(_cmbProductType, p.ProductTypeId > 0 ? p.ProductTypeId : (long)AppEnums.ProductType.Goods);
                Select(_cmbAccountType, p.FloatAccountTypeId);
                Select(_cmbCategory, p.ProductCategoryId ?? 0);
                Select(_cmbUnit, p.UnitId);
                Select(_cmbDefaultUnit, p.DefaultUnitId);
                Select(_cmbTaxGroup, p.TaxGroupId ?? 0);

                if (p.Id > 0)
                {
                    foreach (var c in await db.ProductUnitConversions.AsNoTracking().Where(c => c.ProductId == p.Id && c.IsActive).OrderBy(c => c.SortIndex).ToListAsync())
                        _dgvConversions.Rows.Add(c.UnitId, c.ConversionRate);
                    foreach (var price in await db.ProductPrices.AsNoTracking().Where(x => x.ProductId == p.Id && x.IsActive && x.EndDate == null).ToListAsync())
                        _dgvPrices.Rows.Add(price.PriceTypeId, price.UnitId, price.Price);
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show($"{Captions.msgErrorLoadingProduct}: {ex.Message}", Captions.error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (_productIsReadOnly)
                {
                    FormHelper.SetControlReadOnlyOrDisabled(this);
                    _btnCancel.Enabled = true;
                }
            }
        }

        private static void Bind(ComboBox combo, List<Item> items)
        {
            combo.DataSource = null;
            combo.DisplayMember = nameof(Item.Name);
            combo.ValueMember = nameof(Item.Id);
            combo.DataSource = items;
            combo.SelectedIndex = -1;
        }

        private static void Select(ComboBox combo, long id)
        {
            if (id > 0) combo.SelectedValue = id;
        }

        private static long SelectedId(ComboBox combo) => combo.SelectedValue is long id ? id : 0;

        private bool ValidateProduct()
        {
            if (SelectedId(_cmbProductType) == 0) return Refuse(Captions.ProductTypeCannotBeEmpty, _cmbProductType);
            if (SelectedId(_cmbAccountType) == 0) return Refuse(Captions.FloatAccountTypeCannotBeEmpty, _cmbAccountType);
            if (string.IsNullOrWhiteSpace(_txtCode.Text)) return Refuse(Captions.ArticleCodeCannotBeEmpty, _txtCode);
            if (string.IsNullOrWhiteSpace(_txtName.Text)) return Refuse(Captions.ArticleNameCannotBeEmpty, _txtName);
            if (SelectedId(_cmbUnit) == 0) return Refuse(Captions.UnitCannotBeEmpty, _cmbUnit);
            if (SelectedId(_cmbDefaultUnit) == 0) return Refuse(Captions.DefaultUnitCannotBeEmpty, _cmbDefaultUnit);
            if (!string.IsNullOrWhiteSpace(_txtOrderPoint.Text) && !decimal.TryParse(_txtOrderPoint.Text, out _))
                return Refuse(Captions.OrderPointInvalid, _txtOrderPoint);
            return true;
        }

        private static bool Refuse(string message, Control focus)
        {
            CustomMessageBox.Show(message, Captions.warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            focus.Focus();
            return false;
        }

        /// <summary>Conversion rows with a unit other than the main unit and a positive rate.</summary>
        private List<(long UnitId, decimal Rate)> ConversionRows(long mainUnitId) =>
            _dgvConversions.Rows.Cast<DataGridViewRow>()
                .Where(r => !r.IsNewRow && r.Cells[0].Value is long && decimal.TryParse(Convert.ToString(r.Cells[1].Value), out var v) && v > 0)
                .Select(r => ((long)r.Cells[0].Value, decimal.Parse(Convert.ToString(r.Cells[1].Value))))
                .Where(x => x.Item1 != mainUnitId)
                .GroupBy(x => x.Item1).Select(g => g.First())
                .ToList();

        private List<(long PriceTypeId, long UnitId, decimal Price)> PriceRows() =>
            _dgvPrices.Rows.Cast<DataGridViewRow>()
                .Where(r => !r.IsNewRow && r.Cells[0].Value is long && r.Cells[1].Value is long && decimal.TryParse(Convert.ToString(r.Cells[2].Value), out _))
                .Select(r => ((long)r.Cells[0].Value, (long)r.Cells[1].Value, decimal.Parse(Convert.ToString(r.Cells[2].Value))))
                .ToList();

        private async Task SaveProductFormAsync()
        {
            _dgvConversions.EndEdit();
            _dgvPrices.EndEdit();
            if (!ValidateProduct()) return;

            try
            {
                await using var db = await _productFactory.CreateDbContextAsync();
                var now = DateTimeHelper.GetServerDateTime(db);
                var userId = Session.Current.UserId;
                Products product;
                if (_productIsNew)
                {
                    product = new Products
                    {
                        CompanyId = Session.Current.CompanyId,
                        BranchId = Session.Current.BranchId,
                        DocDate = now,
                        InsertedBy = userId,
                        InsertServerDateTime = now,
                        UpdateVersion = 1
                    };
                    db.Products.Add(product);
                }
                else
                {
                    product = await db.Products.FirstAsync(p => p.Id == _productEntity.Id);
                    product.UpdatedBy = userId;
                    product.UpdateServerDateTime = now;
                    product.UpdateVersion = (product.UpdateVersion ?? 0) + 1;
                }

                product.ProductTypeId = SelectedId(_cmbProductType);
                product.FloatAccountTypeId = SelectedId(_cmbAccountType);
                product.Code = _txtCode.Text.Trim();
                product.Name = _txtName.Text.Trim();
                product.NameEnglish = _txtNameEnglish.Text.Trim();
                product.Barcode = _txtBarcode.Text.Trim();
                product.ProductCategoryId = SelectedId(_cmbCategory) > 0 ? SelectedId(_cmbCategory) : null;
                product.UnitId = SelectedId(_cmbUnit);
                product.DefaultUnitId = SelectedId(_cmbDefaultUnit);
                product.TaxGroupId = SelectedId(_cmbTaxGroup) > 0 ? SelectedId(_cmbTaxGroup) : null;
                product.OrderPoint = decimal.TryParse(_txtOrderPoint.Text, out var orderPoint) ? orderPoint : null;
                product.Description = _txtDescription.Text?.Trim();
                product.IsActive = _chkActive.Checked;

                if (_productIsNew)
                {
                    var code = await new FloatAccountService(_productFactory).GenerateFloatAccountCodeAsync(product.FloatAccountTypeId);
                    product.FloatAccount = new FloatAccounts
                    {
                        CompanyId = product.CompanyId,
                        BranchId = product.BranchId,
                        FloatAccountTypeId = product.FloatAccountTypeId,
                        Code = code,
                        Name = product.Name,
                        Description = product.Description,
                        IsActive = true,
                        InsertedBy = userId,
                        InsertServerDateTime = now,
                        UpdateVersion = 1
                    };
                }
                FillNullTexts(db);
                await db.SaveChangesAsync();

                // Conversions: one active row per extra unit; rows taken off the grid are made
                // inactive, as the conversion list does.
                var wanted = ConversionRows(product.UnitId);
                var existing = await db.ProductUnitConversions.Where(c => c.ProductId == product.Id).ToListAsync();
                long nextCode = existing.Select(c => c.Code).DefaultIfEmpty(0).Max();
                foreach (var row in existing)
                {
                    var match = wanted.FirstOrDefault(w => w.UnitId == row.UnitId);
                    row.IsActive = match.UnitId != 0;
                    if (match.UnitId != 0) row.ConversionRate = match.Rate;
                    row.UpdatedBy = userId;
                    row.UpdateServerDateTime = now;
                }
                long sort = 1;
                foreach (var w in wanted.Where(w => existing.All(e => e.UnitId != w.UnitId)))
                {
                    db.ProductUnitConversions.Add(new ProductUnitConversions
                    {
                        CompanyId = product.CompanyId, BranchId = product.BranchId, ProductId = product.Id, UnitId = w.UnitId,
                        Code = ++nextCode, SortIndex = sort++, ConversionRate = w.Rate, IsActive = true, InsertedBy = userId, InsertServerDateTime = now
                    });
                }

                // Prices: a changed price ends the current one today and starts the new one.
                var current = await db.ProductPrices.Where(x => x.ProductId == product.Id && x.IsActive && x.EndDate == null).ToListAsync();
                foreach (var (priceTypeId, unitId, price) in PriceRows())
                {
                    var old = current.FirstOrDefault(x => x.PriceTypeId == priceTypeId && x.UnitId == unitId);
                    if (old != null && old.Price == price) continue;
                    if (old != null) old.EndDate = now;
                    db.ProductPrices.Add(new ProductPrices { ProductId = product.Id, PriceTypeId = priceTypeId, UnitId = unitId, Price = price, StartDate = now, IsActive = true, InsertedBy = userId });
                }
                FillNullTexts(db);
                await db.SaveChangesAsync();

                _productEntity.Id = product.Id;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (DbUpdateException ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show($"{Captions.msgErrorSavingProduct}: {ex.InnerException?.Message ?? ex.Message}", Captions.error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// New rows get empty text instead of null in their text columns: the tables the login's
        /// schema step creates declare the model's text columns NOT NULL.
        /// </summary>
        private static void FillNullTexts(DBContext db)
        {
            foreach (var entry in db.ChangeTracker.Entries().Where(e => e.State == EntityState.Added))
                foreach (var property in entry.Entity.GetType().GetProperties())
                    if (property.PropertyType == typeof(string) && property.CanWrite && property.GetIndexParameters().Length == 0 && property.GetValue(entry.Entity) == null)
                        property.SetValue(entry.Entity, string.Empty);
        }

        private async Task OpenAttributesAsync()
        {
            if (_productEntity.Id <= 0) return;
            var attribute = new ProductAttributes { IsActive = true, InsertedBy = Session.Current.UserId };
            using var form = new FrmProductAttributes(_productEntity.Id, attribute, _productFactory, true, false);
            await FormDialogHelper.ShowDialogAsync(form, this);
        }

        private void InitializeProductLayout()
        {
            SuspendLayout();
            var table = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 4, AutoSize = true, RightToLeft = RightToLeft.Yes, Padding = new Padding(6) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            TextBox Box(string name) => new TextBox { Name = name, Dock = DockStyle.Fill };
            ComboBox Combo(string name) => new ComboBox { Name = name, Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
            void Add(string caption, Control control)
            {
                table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Right, Margin = new Padding(3, 7, 3, 3) });
                table.Controls.Add(control);
            }
            Add("کد کالا", _txtCode = Box("txtCode"));
            Add("نام کالا", _txtName = Box("txtName"));
            Add("نام لاتین", _txtNameEnglish = Box("txtNameEnglish"));
            Add("بارکد", _txtBarcode = Box("txtBarcode"));
            Add("نوع کالا", _cmbProductType = Combo("cmbProductType"));
            Add("نوع حساب", _cmbAccountType = Combo("cmbFloatAccountType"));
            Add("گروه کالا", _cmbCategory = Combo("cmbProductCategory"));
            Add("گروه مالیاتی", _cmbTaxGroup = Combo("cmbTaxGroup"));
            Add("واحد اصلی", _cmbUnit = Combo("cmbUnit"));
            Add("واحد پیش‌فرض", _cmbDefaultUnit = Combo("cmbDefaultUnit"));
            Add("نقطه سفارش", _txtOrderPoint = Box("txtOrderPoint"));
            Add("توضیحات", _txtDescription = Box("txtDescription"));
            Add("", _chkActive = new CheckBox { Name = "chkIsActive", Text = "فعال", AutoSize = true });

            DataGridViewComboBoxColumn UnitColumn() => new DataGridViewComboBoxColumn { Name = "UnitId", HeaderText = "واحد", DisplayMember = nameof(Item.Name), ValueMember = nameof(Item.Id), Width = 150 };
            _dgvConversions = new DataGridView { Name = "dgvConversions", Dock = DockStyle.Fill, RightToLeft = RightToLeft.Yes };
            _dgvConversions.Columns.Add(UnitColumn());
            _dgvConversions.Columns.Add(new DataGridViewTextBoxColumn { Name = "ConversionRate", HeaderText = "ضریب تبدیل به واحد اصلی", Width = 180 });
            _dgvPrices = new DataGridView { Name = "dgvPrices", Dock = DockStyle.Fill, RightToLeft = RightToLeft.Yes };
            _dgvPrices.Columns.Add(new DataGridViewComboBoxColumn { Name = "PriceTypeId", HeaderText = "نوع قیمت", DisplayMember = nameof(Item.Name), ValueMember = nameof(Item.Id), Width = 150 });
            _dgvPrices.Columns.Add(UnitColumn());
            _dgvPrices.Columns.Add(new DataGridViewTextBoxColumn { Name = "Price", HeaderText = "قیمت", Width = 150 });
            _dgvConversions.DataError += (s, e) => e.ThrowException = false;
            _dgvPrices.DataError += (s, e) => e.ThrowException = false;

            var tabs = new TabControl { Dock = DockStyle.Fill, RightToLeftLayout = true, RightToLeft = RightToLeft.Yes };
            var tabConversions = new TabPage("ضرایب تبدیل واحد");
            tabConversions.Controls.Add(_dgvConversions);
            var tabPrices = new TabPage("قیمت‌ها");
            tabPrices.Controls.Add(_dgvPrices);
            tabs.TabPages.Add(tabConversions);
            tabs.TabPages.Add(tabPrices);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 42, FlowDirection = FlowDirection.RightToLeft, RightToLeft = RightToLeft.No };
            _btnSave = new Button { Name = "btnSave", Text = "ذخیره", Size = new Size(100, 32), Visible = !_productIsReadOnly };
            _btnCancel = new Button { Name = "btnCancel", Text = "انصراف", Size = new Size(100, 32) };
            _btnAttributes = new Button { Name = "btnAttributes", Text = "ویژگی‌ها", Size = new Size(100, 32), Enabled = _productEntity.Id > 0 };
            _btnSave.Click += (s, e) => EventHandlerExtensions.RunSafe(SaveProductFormAsync, Captions.msgErrorSavingProduct);
            _btnCancel.Click += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };
            _btnAttributes.Click += (s, e) => EventHandlerExtensions.RunSafe(OpenAttributesAsync);
            buttons.Controls.Add(_btnSave);
            buttons.Controls.Add(_btnCancel);
            buttons.Controls.Add(_btnAttributes);

            Controls.Add(tabs);
            Controls.Add(table);
            Controls.Add(buttons);
            ClientSize = new Size(760, 620);
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            Name = "FrmProduct";
            ResumeLayout(false);
        }
    }
}
