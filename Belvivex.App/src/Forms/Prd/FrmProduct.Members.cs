/*
 * Saves a product and keeps the state the form's pieces share. SaveAsync validates, prepares the
 * entity, gives a new product a float account, writes it, then writes its substitutes and any
 * pending picture, and closes with OK. Every edit handler calls IsChangedValue, whose flag drives
 * the save button. Substitutes live in _SubstituteProductList, which is loaded from the database
 * and rebound to the grid after each change. InitializeComponent builds the tabs in code and wires
 * the handlers.
 */
using Belvivex.App.Controls;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using static Belvivex.App.Dtos.Session;

namespace Belvivex.App.Forms.Prd
{
    /// <summary>
    /// What the product form's pieces call and none of them holds: its controls (the main piece's
    /// fields), the save, the new-record defaults, the changed state, the substitute list and the
    /// picture, the date picker and the buttons' handlers.
    /// </summary>
    public partial class FrmProduct : BaseForm
    {
        /// <summary>
        /// True after any edit since the last load or save. It is set even on a read-only form,
        /// where the button stays off.
        /// </summary>
        private bool _IsChanged;

        private async Task SaveAsync()
        {
            if (!ValidateForm())
                return;

            // Disabled during the save so a second click cannot start another one. The finally
            // block turns it back on only if unsaved edits remain.
            btnSaveRecord.Enabled = false;
            try
            {
                await using var context = await _DbContextFactory.CreateDbContextAsync();
                await PrepareEntityForSaveAsync(context);
                if (_IsNew)
                {
                    // A new product gets its own float account of the chosen type; 0 means the
                    // account could not be made and CreateFloatAccountAsync has said why.
                    var floatAccountId = await CreateFloatAccountAsync(context);
                    if (floatAccountId == 0)
                        return;
                    _Product.FloatAccountId = floatAccountId;
                    context.Products.Add(_Product);
                }
                else
                {
                    context.Products.Update(_Product);
                }
                // The product row goes first because the substitutes and the picture are both
                // stored against _Product.Id.
                await context.SaveChangesAsync();

                // A false result ends the save with the form left open, although the product
                // itself is already stored at this point.
                if (!await SaveSubstitutesAsync(_Product.Id))
                    return;
                if (_ImageBytes != null)
                {
                    await _ProductImagesService.AddImageAsync(_Product.Id, _ImageBytes, _ImageFileName, isDefault: true);
                    _ImageBytes = null;
                }

                IsChangedValue(false);
                DialogResult = DialogResult.OK;
                Close();
            }
            finally
            {
                // Skipped once Close has disposed the form. Otherwise the button follows the
                // changed state again, so a return after a failed float account or a failed
                // substitute save leaves it enabled for another try.
                if (!IsDisposed)
                    btnSaveRecord.Enabled = _IsChanged;
            }
        }

        /// <summary>Defaults of a new product: the session's company and branch, active, dated today, the next code.</summary>
        private void ApplyNewRecordMode()
        {
            _Product.CompanyId = Current.CompanyId;
            _Product.BranchId = Current.BranchId;
            _Product.IsActive = true;
            if (_Product.DocDate == default)
                _Product.DocDate = DateTime.Now;
            if (string.IsNullOrWhiteSpace(_Product.Code))
            {
                using var context = _DbContextFactory.CreateDbContext();
                _Product.Code = Services.prd.ProductsService.GenerateNextSerialCode(context);
            }
        }

        /// <summary>The form is saved only after an edit: the save button follows the changed state.</summary>
        private void IsChangedValue(bool isChanged)
        {
            _IsChanged = isChanged;
            // A read-only form never enables saving, whatever the changed state.
            btnSaveRecord.Enabled = isChanged && !_IsReadOnly;
        }

        private async Task LoadSubstituteProductsAsync()
        {
            if (_Product.Id <= 0)
                return;

            await using var context = await _DbContextFactory.CreateDbContextAsync();
            // Read without tracking and ordered by Priority, then flattened to rows that carry the
            // substitute's code and name for the grid.
            _SubstituteProductList = await context.ProductSubstitutes.AsNoTracking()
                .Where(s => s.ProductId == _Product.Id)
                .OrderBy(s => s.Priority)
                .Select(s => new SubstituteProductRow
                {
                    Id = s.Id,
                    SubstituteProductId = s.SubstituteProductId,
                    ProductCode = s.SubstituteProduct.Code,
                    ProductName = s.SubstituteProduct.Name,
                    Description = s.Description,
                    Priority = s.Priority
                })
                .ToListAsync();
            if (!IsDisposed)
                RefreshSubstituteGrid(null);
        }

        private void RefreshSubstituteGrid(SubstituteProductRow? current)
        {
            // Clearing the source first and then binding a fresh copy makes the grid rebuild its
            // rows, even when the list object is the same one that was just changed.
            dgReplacementItem.DataSource = null;
            dgReplacementItem.DataSource = _SubstituteProductList.ToList();
            // When current is given, the row with the same substitute product becomes the current
            // cell. With null, the grid keeps its default selection.
            foreach (DataGridViewRow row in dgReplacementItem.Rows)
                if (current != null && row.DataBoundItem is SubstituteProductRow item && item.SubstituteProductId == current.SubstituteProductId)
                    dgReplacementItem.CurrentCell = row.Cells[0];
        }

        /// <summary>The description of a substitute as the user types it; null when cancelled.</summary>
        private string? AskSubstituteDescription(string description)
        {
            using var form = new Form { Text = "توضیحات کالای جایگزین", RightToLeft = RightToLeft.Yes, RightToLeftLayout = true, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(360, 90), FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false };
            var text = new TextBox { Text = description, Location = new Point(10, 12), Width = 340 };
            var ok = new Button { Text = "تایید", DialogResult = DialogResult.OK, Location = new Point(190, 50), Size = new Size(75, 28) };
            var cancel = new Button { Text = "انصراف", DialogResult = DialogResult.Cancel, Location = new Point(275, 50), Size = new Size(75, 28) };
            form.Controls.AddRange(new Control[] { text, ok, cancel });
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            // A confirmed empty box returns an empty string, not null, so only cancel means no
            // description.
            return form.ShowDialog(this) == DialogResult.OK ? text.Text.Trim() : null;
        }

        private void btnRemoveSubstituteProduct_Click(object sender, EventArgs e)
        {
            if (dgReplacementItem.CurrentRow?.DataBoundItem is not SubstituteProductRow row)
                return;
            // Matches by substitute product rather than by row Id, so every entry for that product
            // is removed.
            _SubstituteProductList.RemoveAll(s => s.SubstituteProductId == row.SubstituteProductId);
            RefreshSubstituteGrid(null);
            IsChangedValue(true);
        }

        private void btnUploadPhoto_Click(object sender, EventArgs e)
        {
            using var dialog = new OpenFileDialog { Filter = "تصویر|*.jpg;*.jpeg;*.png;*.bmp;*.gif" };
            if (dialog.ShowDialog(this) != DialogResult.OK)
                return;
            // The bytes are kept for SaveAsync; nothing is stored until the product is saved.
            _ImageBytes = File.ReadAllBytes(dialog.FileName);
            _ImageFileName = Path.GetFileName(dialog.FileName);
            // The stream stays open while the picture is shown, as Image.FromStream needs.
            picBoxProduct.Image = Image.FromStream(new MemoryStream(_ImageBytes));
            _ImageValue = picBoxProduct.Image;
            IsChangedValue(true);
        }

        private void ClearImagePreview()
        {
            picBoxProduct.Image = null;
            _ImageValue = null;
            _ImageBytes = null;
            _ImageFileName = null;
        }

        private async Task ViewDefaultImageAsync()
        {
            if (_Product.Id > 0 && await _ProductImagesService.GetDefaultImageAsync(_Product.Id) is { } image)
                await ViewProductImage(image.Id);
        }

        private void txtDocDate_DateSelected(string date) => txtDocDate.Text = date;

        private Task btnProductType_ClickAsync() => SelectProductTypeAsync();
        private Task btnProductCategory_ClickAsync() => SelectProductCategoryAsync();
        private Task btnTaxGroup_ClickAsync() => SelectTaxGroupAsync();

        /// <summary>Opens another product form for a new product.</summary>
        private Task btnNew_ClickAsync()
        {
            FormFactory.CreateProductForm(new Products(), true).Show();
            return Task.CompletedTask;
        }

        private async Task btnPrice_ClickAsync()
        {
            using var form = new FrmProductPriceList(_DbContextFactory);
            await FormDialogHelper.ShowDialogAsync(form, this);
        }

        /// <summary>
        /// Lays out the form in code. The local Field helper places a caption and box in row r of a
        /// column at y = 12 + r·32. Column 0 starts at x = 450 and column 1 at x = 10, with the
        /// label 318 to the right. A picker button takes the first 34 pixels and narrows the box
        /// from 313 to 279; for example, column 0 row 6 puts the box at (484, 204). The listed text
        /// boxes and the active box mark the form changed, and a read-only form locks its controls
        /// on Load.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            tabControlMain = new CustomTabControl();
            tabPageProduct = new TabPage();
            tabPageSubstituteProducts = new TabPage();
            tabPageList = new TabPage();
            tabPageFixedFiles = new TabPage();
            pnlBottom = new Panel();
            btnSaveRecord = new Button();
            btnCancel = new Button();
            btnNew = new Button();
            btnPrice = new Button();
            btnUploadPhoto = new Button();
            btnDeleteProductImage = new Button();
            picBoxProduct = new PictureBox();
            btnSubstituteProduct = new Button();
            btnRemoveSubstituteProduct = new Button();
            dgReplacementItem = new DataGridView();
            gvTotalsStockRooms = new DataGridViewTotals();
            txtSearch = new TextBox();
            chkIsActive = new CheckBox();
            chkIsTwoUnit = new CheckBox();
            txtDocDate = new MaskedTextBox();
            var categoryMenu = new ContextMenuStrip(components);
            var taxGroupMenu = new ContextMenuStrip(components);
            SuspendLayout();

            // Product page: two columns of captioned fields, a picker button beside the chosen ones.
            void Field(Control page, Label label, string caption, Control box, Button picker, int column, int row)
            {
                int x = column == 0 ? 450 : 10, y = 12 + row * 32;
                label.Text = caption;
                label.TextAlign = ContentAlignment.MiddleRight;
                label.Size = new Size(115, 24);
                label.Location = new Point(x + 318, y);
                box.Location = new Point(picker == null ? x : x + 34, y);
                box.Size = new Size(picker == null ? 313 : 279, 24);
                page.Controls.Add(label);
                page.Controls.Add(box);
                if (picker == null)
                    return;
                picker.Text = "...";
                picker.Size = new Size(30, 24);
                picker.Location = new Point(x, y);
                page.Controls.Add(picker);
            }
            Field(tabPageProduct, lblProductType = new Label(), "نوع کالا", txtProductType = new TextBox { ReadOnly = true }, btnProductType = new Button(), 0, 0);
            Field(tabPageProduct, lblFloatAccountType = new Label(), "نوع حساب", txtFloatAccountType = new TextBox { ReadOnly = true }, btnFloatAccountType = new Button(), 0, 1);
            Field(tabPageProduct, lblCode = new Label(), "کد کالا", txtCode = new TextBox(), null, 0, 2);
            Field(tabPageProduct, lblName = new Label(), "نام کالا", txtName = new TextBox(), null, 0, 3);
            Field(tabPageProduct, lblNameEnglish = new Label(), "نام لاتین", txtNameEnglish = new TextBox(), null, 0, 4);
            Field(tabPageProduct, lblNameAlias = new Label(), "نام مستعار", txtNameAlias = new TextBox(), null, 0, 5);
            Field(tabPageProduct, lblProductCategory = new Label(), "گروه کالا", txtProductCategory = new TextBox { ReadOnly = true, ContextMenuStrip = categoryMenu }, btnProductCategory = new Button(), 0, 6);
            Field(tabPageProduct, lblUnit = new Label(), "واحد اصلی", txtUnit = new TextBox { ReadOnly = true }, btnUnit = new Button(), 0, 7);
            Field(tabPageProduct, lblDefaultUnit = new Label(), "واحد پیش‌فرض", txtDefaultUnit = new TextBox { ReadOnly = true }, btnDefaultUnit = new Button(), 0, 8);
            Field(tabPageProduct, new Label(), "واحد دوم", txtSecondUnit = new TextBox { ReadOnly = true }, null, 0, 9);
            Field(tabPageProduct, new Label(), "نسبت واحد دوم", txtUnitRatio = new TextBox(), null, 0, 10);
            Field(tabPageProduct, lblTaxGroup = new Label(), "گروه مالیاتی", txtTaxGroup = new TextBox { ReadOnly = true, ContextMenuStrip = taxGroupMenu }, btnTaxGroup = new Button(), 1, 0);
            Field(tabPageProduct, lblCodeInTaxSystem = new Label(), "شناسه مالیاتی", txtCodeInTaxSystem = new TextBox(), null, 1, 1);
            Field(tabPageProduct, lblBarcode = new Label(), "بارکد", txtBarcode = new TextBox(), null, 1, 2);
            Field(tabPageProduct, lblModelName = new Label(), "مدل", txtModelName = new TextBox(), null, 1, 3);
            Field(tabPageProduct, new Label(), "برند", txtBrand = new TextBox(), null, 1, 4);
            Field(tabPageProduct, lblOrderPoint = new Label(), "نقطه سفارش", txtOrderPoint = new TextBox(), null, 1, 5);
            Field(tabPageProduct, lblDocDate = new Label(), "تاریخ", txtDocDate, null, 1, 6);
            Field(tabPageProduct, new Label(), "ترتیب", txtSortIndex = new TextBox(), null, 1, 7);
            Field(tabPageProduct, lblDescription = new Label(), "توضیحات", txtDescription = new TextBox(), null, 1, 8);
            Field(tabPageProduct, new Label(), "هنگام فاکتور", txtInventoryUpdateTaskDuringInvoicing = new TextBox { ReadOnly = true }, btnInventoryUpdateTaskDuringInvoicing = new Button(), 1, 9);
            Field(tabPageProduct, new Label(), "هنگام رسید/حواله", txtInventoryUpdateTaskDuringReceiptOrIssuance = new TextBox { ReadOnly = true }, btnInventoryUpdateTaskDuringReceiptOrIssuance = new Button(), 1, 10);
            Field(tabPageProduct, new Label(), "هنگام تحویل", txtInventoryUpdateTaskDuringDelivery = new TextBox { ReadOnly = true }, btnInventoryUpdateTaskDuringDelivery = new Button(), 1, 11);
            txtDocDate.Mask = "0000/00/00";
            lblUnitConsuming = new Label { AutoSize = true, Location = new Point(450, 388) };
            chkIsTwoUnit.Text = "دو واحدی";
            chkIsTwoUnit.AutoSize = true;
            chkIsTwoUnit.Location = new Point(560, 388);
            chkIsActive.Text = "فعال";
            chkIsActive.AutoSize = true;
            chkIsActive.Location = new Point(700, 388);
            picBoxProduct.BorderStyle = BorderStyle.FixedSingle;
            picBoxProduct.SizeMode = PictureBoxSizeMode.Zoom;
            picBoxProduct.Location = new Point(10, 400);
            picBoxProduct.Size = new Size(150, 110);
            btnUploadPhoto.Text = "بارگذاری تصویر";
            btnUploadPhoto.Location = new Point(170, 400);
            btnUploadPhoto.Size = new Size(110, 28);
            btnDeleteProductImage.Text = "حذف تصاویر";
            btnDeleteProductImage.Location = new Point(170, 434);
            btnDeleteProductImage.Size = new Size(110, 28);
            tabPageProduct.Controls.AddRange(new Control[] { lblUnitConsuming, chkIsTwoUnit, chkIsActive, picBoxProduct, btnUploadPhoto, btnDeleteProductImage });
            categoryMenu.Items.Add("پاک کردن", null, ProductCategoryTextbox_Clear);
            taxGroupMenu.Items.Add("پاک کردن", null, TaxGroupTextbox_Clear);

            // Substitute products of this product.
            btnSubstituteProduct.Text = "افزودن جایگزین";
            btnSubstituteProduct.Location = new Point(10, 8);
            btnSubstituteProduct.Size = new Size(120, 28);
            btnRemoveSubstituteProduct.Text = "حذف جایگزین";
            btnRemoveSubstituteProduct.Location = new Point(140, 8);
            btnRemoveSubstituteProduct.Size = new Size(120, 28);
            dgReplacementItem.Location = new Point(10, 44);
            dgReplacementItem.Size = new Size(860, 460);
            dgReplacementItem.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dgReplacementItem.AutoGenerateColumns = false;
            dgReplacementItem.AllowUserToAddRows = false;
            dgReplacementItem.ReadOnly = true;
            dgReplacementItem.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgReplacementItem.Columns.Add(new DataGridViewTextBoxColumn { Name = nameof(SubstituteProductRow.Priority), DataPropertyName = nameof(SubstituteProductRow.Priority), HeaderText = "اولویت", Width = 60 });
            dgReplacementItem.Columns.Add(new DataGridViewTextBoxColumn { Name = nameof(SubstituteProductRow.ProductCode), DataPropertyName = nameof(SubstituteProductRow.ProductCode), HeaderText = "کد کالا", Width = 120 });
            dgReplacementItem.Columns.Add(new DataGridViewTextBoxColumn { Name = nameof(SubstituteProductRow.ProductName), DataPropertyName = nameof(SubstituteProductRow.ProductName), HeaderText = "نام کالا", Width = 300 });
            dgReplacementItem.Columns.Add(new DataGridViewTextBoxColumn { Name = nameof(SubstituteProductRow.Description), DataPropertyName = nameof(SubstituteProductRow.Description), HeaderText = "توضیحات", Width = 300 });
            tabPageSubstituteProducts.Controls.AddRange(new Control[] { btnSubstituteProduct, btnRemoveSubstituteProduct, dgReplacementItem });

            // Stock rooms list.
            txtSearch.Location = new Point(10, 8);
            txtSearch.Size = new Size(300, 24);
            gvTotalsStockRooms.Location = new Point(10, 40);
            gvTotalsStockRooms.Size = new Size(860, 464);
            gvTotalsStockRooms.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            gvTotalsStockRooms.AllowUserToAddRows = false;
            gvTotalsStockRooms.Columns.Add(new DataGridViewButtonColumn { Name = "ColRemoveStockRoom", HeaderText = "حذف", Text = "حذف", UseColumnTextForButtonValue = true, Width = 60 });
            tabPageList.Controls.AddRange(new Control[] { txtSearch, gvTotalsStockRooms });

            // Custom fields.
            var customFields = new[] { (pnlCustomFields1 = new Panel(), btnCustomFields1 = new Button(), txtCustomFieldsValues1 = new TextBox()), (pnlCustomFields2 = new Panel(), btnCustomFields2 = new Button(), txtCustomFieldsValues2 = new TextBox()), (pnlCustomFields3 = new Panel(), btnCustomFields3 = new Button(), txtCustomFieldsValues3 = new TextBox()) };
            for (int i = 0; i < customFields.Length; i++)
            {
                var (panel, button, text) = customFields[i];
                panel.Location = new Point(10, 10 + i * 40);
                panel.Size = new Size(860, 34);
                button.Location = new Point(700, 4);
                button.Size = new Size(150, 26);
                text.Location = new Point(10, 4);
                text.Size = new Size(680, 24);
                panel.Controls.Add(button);
                panel.Controls.Add(text);
                tabPageFixedFiles.Controls.Add(panel);
            }

            tabPageProduct.Text = "مشخصات کالا";
            tabPageSubstituteProducts.Text = "کالاهای جایگزین";
            tabPageList.Text = "انبارها";
            tabPageFixedFiles.Text = "فیلدهای سفارشی";
            tabControlMain.Dock = DockStyle.Fill;
            tabControlMain.RightToLeftLayout = true;
            tabControlMain.TabPages.AddRange(new[] { tabPageProduct, tabPageSubstituteProducts, tabPageList, tabPageFixedFiles });

            btnSaveRecord.Text = "ذخیره";
            btnCancel.Text = "انصراف";
            btnNew.Text = "کالای جدید";
            btnPrice.Text = "قیمت‌ها";
            var bottomButtons = new[] { btnSaveRecord, btnCancel, btnNew, btnPrice };
            for (int i = 0; i < bottomButtons.Length; i++)
            {
                bottomButtons[i].Size = new Size(100, 30);
                bottomButtons[i].Location = new Point(10 + i * 110, 8);
                pnlBottom.Controls.Add(bottomButtons[i]);
            }
            pnlBottom.Dock = DockStyle.Bottom;
            pnlBottom.Height = 46;

            btnSaveRecord.Click += btnSave_Click;
            btnCancel.Click += btnCancel_Click;
            btnNew.Click += btnNew_Click;
            btnPrice.Click += (_, _) => EventHandlerExtensions.RunSafe(btnPrice_ClickAsync);
            btnProductType.Click += btnProductType_Click;
            btnProductCategory.Click += btnProductCategory_Click;
            btnUnit.Click += btnUnit_Click;
            btnDefaultUnit.Click += btnDefaultUnit_Click;
            btnTaxGroup.Click += btnTaxGroup_Click;
            btnFloatAccountType.Click += (_, _) => EventHandlerExtensions.RunSafe(() => btnFloatAccountType_ClickAsync());
            txtDocDate.Click += txtDocDate_Click;
            btnSubstituteProduct.Click += (_, _) => EventHandlerExtensions.RunSafe(async () => { await AddSubstituteProductAsync(); IsChangedValue(true); });
            btnRemoveSubstituteProduct.Click += btnRemoveSubstituteProduct_Click;
            btnUploadPhoto.Click += btnUploadPhoto_Click;
            btnDeleteProductImage.Click += (_, _) => EventHandlerExtensions.RunSafe(DeleteAllProductImagesAsync);
            picBoxProduct.DoubleClick += (_, _) => EventHandlerExtensions.RunSafe(ViewDefaultImageAsync);
            foreach (var box in new TextBoxBase[] { txtProductType, txtFloatAccountType, txtCode, txtName, txtNameEnglish, txtNameAlias, txtProductCategory, txtUnit, txtDefaultUnit, txtTaxGroup, txtCodeInTaxSystem, txtBarcode, txtModelName, txtBrand, txtOrderPoint, txtDocDate, txtSortIndex, txtDescription })
                box.TextChanged += (_, _) => IsChangedValue(true);
            chkIsActive.CheckedChanged += (_, _) => IsChangedValue(true);
            Load += (_, _) =>
            {
                if (_IsReadOnly)
                    reOnlyControl(true);
            };

            Controls.Add(tabControlMain);
            Controls.Add(pnlBottom);
            ClientSize = new Size(900, 600);
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            Name = "FrmProduct";
            ResumeLayout(false);
        }
    }
}
