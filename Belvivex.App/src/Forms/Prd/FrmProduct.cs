/*
 * Provides the modal Windows Forms dialog that shows a product record and lets the user create,
 * edit or only view it. The constructor stores the product, the context factory and the
 * custom-fields service, builds an image service on the same factory, sets the caption by mode,
 * then runs LoadAsync under a loading message. LoadAsync applies the upload permission and
 * new-record mode, fills the controls, loads the default image, resets the changed state, applies
 * custom fields and starts loading substitute products. Each database read opens and disposes its
 * own context from the factory. Button handlers hand their async work to RunSafe with a caption
 * that is shown on error.
 */
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services.ops;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.Utilities.Constants;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.Diagnostics;

namespace Belvivex.App.Forms.Prd
{
    public partial class FrmProduct : BaseForm
    {
        // متغیر جدید برای ذخیره اطلاعات محصول
        private Products _Product = new();
        /// <summary>
        /// Each query below creates a short-lived context from this factory instead of keeping one
        /// open for the life of the form.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _DbContextFactory;
        private readonly ICustomFieldsService _CustomFieldsService;
        private readonly ProductImagesService _ProductImagesService;
        /// <summary>
        /// Set once in the constructor; they choose the caption, the image source and whether
        /// ApplyNewRecordMode runs.
        /// </summary>
        private readonly bool _IsNew;
        private readonly bool _IsReadOnly;
        private string _ImageFileName;
        private long? _RowIndex;
        /// <summary>
        /// Image bytes held in memory for a product that is not yet saved; LoadProductImagesAsync
        /// reads them when _IsNew is true or the Id is not positive.
        /// </summary>
        private byte[] _ImageBytes;
        /// <summary>
        /// Set only after the image bytes decode successfully, so it stays at its earlier value
        /// when decoding fails.
        /// </summary>
        private Image _ImageValue;

        /// <summary>
        /// Starts empty; it is not filled during construction.
        /// </summary>
        private List<SubstituteProductRow> _SubstituteProductList = [];

        private System.ComponentModel.IContainer components;
        private Button btnSaveRecord;
        private Button btnUploadPhoto;
        private Panel pnlBottom;
        private TabPage tabPageList;
        private Button btnDeleteProductImage;
        private Button btnRemoveSubstituteProduct;
        private Button btnSubstituteProduct;
        private DataGridViewTotals gvTotalsStockRooms;
        private TabPage tabPageProduct;
        private DataGridView dgReplacementItem;
        private TabPage tabPageSubstituteProducts;
        private TextBox txtInventoryUpdateTaskDuringInvoicing;
        private TextBox txtInventoryUpdateTaskDuringReceiptOrIssuance;
        private TextBox txtInventoryUpdateTaskDuringDelivery;
        private TextBox txtSecondUnit;
        private TextBox txtUnitRatio;
        private Panel pnlCustomFields3;
        private TextBox txtCustomFieldsValues3;
        private Button btnCustomFields3;
        private Panel pnlCustomFields2;
        private TextBox txtCustomFieldsValues2;
        private Button btnCustomFields2;
        private Panel pnlCustomFields1;
        private TextBox txtCustomFieldsValues1;
        private Button btnCustomFields1;
        private Label lblCode;
        private Label lblName;
        private Label lblNameEnglish;
        private TextBox txtSearch;
        private Label lblNameAlias;
        private Label lblProductType;
        private Label lblProductCategory;
        private TabPage tabPageFixedFiles;
        private TextBox txtModelName;
        private TextBox txtBrand;
        private TextBox txtBarcode;
        private TextBox txtFloatAccountType;
        private TextBox txtSortIndex;
        private TextBox txtTaxGroup;
        private TextBox txtOrderPoint;
        private TextBox txtProductType;
        private TextBox txtCodeInTaxSystem;
        private TextBox txtDescription;
        private TextBox txtDefaultUnit;
        private TextBox txtUnit;
        private TextBox txtProductCategory;
        private TextBox txtNameEnglish;
        private TextBox txtNameAlias;
        private TextBox txtName;
        private Button btnCancel;
        private TextBox txtCode;
        private Label lblFloatAccountType;
        private Label lblUnit;
        private Button btnPrice;
        private Label lblDefaultUnit;
        private Button btnTaxGroup;
        private Button btnDefaultUnit;
        private Button btnProductCategory;
        private Button btnNew;
        private Button btnInventoryUpdateTaskDuringReceiptOrIssuance;
        private MaskedTextBox txtDocDate;
        private CheckBox chkIsTwoUnit;
        private Button btnInventoryUpdateTaskDuringInvoicing;
        private Label lblTaxGroup;
        private PictureBox picBoxProduct;
        private Button btnUnit;
        private Button btnProductType;
        private Button btnFloatAccountType;
        private Button btnInventoryUpdateTaskDuringDelivery;
        private CheckBox chkIsActive;
        private Label lblOrderPoint;
        private Label lblDescription;
        private Label lblDocDate;
        private Label lblCodeInTaxSystem;
        private Label lblBarcode;
        private Label lblModelName;
        private Label lblUnitConsuming;
        private CustomTabControl tabControlMain;

        public FrmProduct(
            Products product,
            IDbContextFactory<DBContext> dbContextFactory,
            ICustomFieldsService customFieldsService, bool isNew = false, bool isReadOnly = false)
        {
            InitializeComponent();
            _Product = product;
            _DbContextFactory = dbContextFactory;
            _CustomFieldsService = customFieldsService;
            _ProductImagesService = new ProductImagesService(dbContextFactory);
            _IsNew = isNew;
            _IsReadOnly = isReadOnly;
            // Mode decides the caption: new gives the new-article caption alone, read-only and
            // edit add the product name. Because of ?., a null product adds nothing after the
            // prefix.
            Text = _IsNew ? Captions.concreteNewArticle : _IsReadOnly ? Captions.concreteReadOnly + _Product?.Name : Captions.concreteUpdateArticle + _Product?.Name;

            // The whole load sequence runs through this helper with the wait caption, so the
            // constructor does not await it.
            Belvivex.App.Utilities.Helpers.ControlExtensions.RunWithHiddenLoading(this, LoadAsync, Belvivex.App.Utilities.Constants.Captions.msgWaitForLoading);
        }

        private async Task LoadAsync()
        {
            // Runs first, so the upload button's visibility is settled before the controls are
            // filled.
            EnforcePermission();

            if (_IsNew)
                ApplyNewRecordMode();


            // FillForm runs before the image load. Both put values into controls before the
            // changed state is reset below.
            FillForm();

            await LoadProductImagesAsync();

            // Called after filling and image loading so the values written by the code start out
            // as the unchanged state.
            IsChangedValue(false);

            RefreshCustomFields();

            // Not awaited: LoadAsync finishes before the substitute products arrive, and errors
            // from that task are not observed here.
            _ = LoadSubstituteProductsAsync();
        }

        private void RefreshCustomFields()
        {
            // Passes the three panel, button and text box triples that the cache fills for this
            // form.
            CustomFieldsCache.ApplyCustomFields(this, pnlCustomFields1, btnCustomFields1, txtCustomFieldsValues1, pnlCustomFields2, btnCustomFields2, txtCustomFieldsValues2,
              pnlCustomFields3, btnCustomFields3, txtCustomFieldsValues3);
        }

        private async Task LoadProductImagesAsync()
        {
            // With no product there is nothing to pick an image for, so the picture box is left
            // empty.
            if (_Product == null) return;

            byte[] imageBytes;

            // A saved product reads its default image from the database. A new or unsaved one uses
            // the bytes kept in _ImageBytes.
            if (!_IsNew && _Product.Id > 0)
            {
                // The ?. yields null when the product has no default image, and the check below
                // then skips display.
                imageBytes = (await _ProductImagesService.GetDefaultImageAsync(_Product.Id))?.ProductImage;

            }
            else
            {
                imageBytes = _ImageBytes;
            }

            // Null or zero-length bytes leave the picture box untouched instead of raising a
            // decode error.
            if (imageBytes != null && imageBytes.Length > 0)
            {
                try
                {
                    // Image.FromStream needs its stream to stay open for as long as the image is
                    // used, so the MemoryStream is not disposed here.
                    picBoxProduct.Image = Image.FromStream(new MemoryStream(imageBytes));
                    _ImageValue = picBoxProduct.Image;
                }
                catch (Exception ex)
                {
                    // Bytes that are not a valid image throw here. The error is logged and shown,
                    // and the exception is not rethrown, so the rest of LoadAsync still runs.
                    Debug.WriteLine($"Error loading product image: {ex.Message}");
                    MessageBox.Show($"{Captions.msgProductImageLoadFailed} {ex.Message}", Captions.error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void EnforcePermission()
        {
            // The upload button is hidden when the user lacks the upload-photo permission.
            btnUploadPhoto.Visible = PermissionService.Check(ReportsCatalogModel.UploadPhoto);
        }

        /// <summary>
        /// With true, text inputs become read-only, the lookup, checkbox and substitute buttons are
        /// disabled, and the stock-room remove column and upload button are hidden. With false,
        /// each is reversed.
        /// </summary>
        private void reOnlyControl(bool b)
        {
            txtCode.ReadOnly = b;
            txtName.ReadOnly = b;
            txtNameEnglish.ReadOnly = b;
            txtNameAlias.ReadOnly = b;
            txtOrderPoint.ReadOnly = b;
            txtDescription.ReadOnly = b;
            txtDocDate.ReadOnly = b;
            txtCodeInTaxSystem.ReadOnly = b;
            txtBarcode.ReadOnly = b;
            txtModelName.ReadOnly = b;
            txtBrand.ReadOnly = b;
            btnNew.Enabled = !b;
            btnProductType.Enabled = !b;
            btnProductCategory.Enabled = !b;
            btnFloatAccountType.Enabled = !b;
            btnUnit.Enabled = !b;
            btnDefaultUnit.Enabled = !b;
            btnTaxGroup.Enabled = !b;
            btnInventoryUpdateTaskDuringInvoicing.Enabled = !b;
            btnInventoryUpdateTaskDuringReceiptOrIssuance.Enabled = !b;
            btnInventoryUpdateTaskDuringDelivery.Enabled = !b;
            chkIsTwoUnit.Enabled = !b;
            chkIsActive.Enabled = !b;
            btnSubstituteProduct.Enabled = !b;
            btnRemoveSubstituteProduct.Enabled = !b;
            btnDeleteProductImage.Enabled = !b;
            gvTotalsStockRooms.Columns["ColRemoveStockRoom"].Visible = !b;

            // This writes the same property as EnforcePermission. Calling this with false after
            // EnforcePermission shows the upload button whatever the permission check returned.
            btnUploadPhoto.Visible = !b;

        }

        private void FillForm()
        {
            using var context = _DbContextFactory.CreateDbContext();
            // Loads the stored row with its five lookup navigations, without change tracking, only
            // to get display names. When no row matches _Product.Id, the lookup text boxes keep
            // their current text.
            var product = context.Products.AsNoTracking().Include(p => p.ProductCategory).Include(p => p.TaxGroup).Include(p => p.Unit).Include(p => p.DefaultUnit).Include(p => p.FloatAccountType).FirstOrDefault(p => p.Id == _Product.Id);

            if (product != null)
            {
                // The ids come from the in-memory _Product, but the names come from the stored
                // row. The product type name comes from the enum through AppEnumHelper, not from a
                // table.
                if (_Product.ProductTypeId > 0)
                    txtProductType.Text = Belvivex.Core.Constants.AppEnumHelper.GetName<Belvivex.Core.Constants.AppEnums.ProductType>(_Product.ProductTypeId);


                if (_Product.FloatAccountTypeId > 0)
                    txtFloatAccountType.Text = product.FloatAccountType.Name;

                // For nullable ids, `is > 0` is false when the value is null, so a cleared
                // category or tax group shows no name.
                if (_Product.ProductCategoryId is > 0)
                    txtProductCategory.Text = product.ProductCategory.Name;

                if (_Product.UnitId > 0)
                {
                    // The unit name is shown both in the unit box and in the consuming-unit label.
                    txtUnit.Text = product.Unit.Name;
                    lblUnitConsuming.Text = product.Unit.Name;
                }

                if (_Product.DefaultUnitId > 0)
                    txtDefaultUnit.Text = product.DefaultUnit.Name;

                if (_Product.TaxGroupId is > 0)
                    txtTaxGroup.Text = product.TaxGroup.Name;
            }

            // Scalar fields come from _Product, not from the database row, so values already held
            // in the passed object are shown as they are.
            txtCode.Text = _Product.Code;
            txtName.Text = _Product.Name;
            txtNameEnglish.Text = _Product.NameEnglish;
            txtNameAlias.Text = _Product.NameAlias;
            // A null order point shows as an empty box, which ValidateForm accepts.
            txtOrderPoint.Text = _Product.OrderPoint?.ToString() ?? "";
            txtDescription.Text = _Product.Description;
            // The stored date is shown as a Persian calendar date string.
            txtDocDate.Text = DateTimeHelper.ToPersianDate(_Product.DocDate);
            txtCodeInTaxSystem.Text = _Product.CodeInTaxSystem;
            txtSortIndex.Text = _Product.SortIndex.ToString();
            chkIsActive.Checked = _Product.IsActive;
            txtBarcode.Text = _Product.Barcode;
            txtModelName.Text = _Product.ModelName;
            txtBrand.Text = _Product.Brand;
        }

        private void frmProduct_Load(object sender, EventArgs e)
        {
            // Runs the same load sequence through RunSafe, which shows msgErrorLoadingProduct if
            // it throws.
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(LoadAsync, Captions.msgErrorLoadingProduct);
        }

        /// <summary>
        /// Shows the float account type selection form in a modal dialog
        /// </summary>
        /// <param name="context">Optional database context to use for queries. If null, a new context will be created internally.</param>
        private async Task btnFloatAccountType_ClickAsync(DBContext? context = null)
        {
            // ConfigureAwait(true) resumes on the UI context, so controls may be touched after the
            // selection handler completes.
            await CmbDebitFloatAccount_DoubleClickHandler().ConfigureAwait(true);
        }

        private long GetNextProductSortIndex()
        {
            using var _Context = _DbContextFactory.CreateDbContext();
            // Gives the next sort index as the highest one plus one, and treats a null maximum as
            // 0. Example: maximum 7 gives 8; a table whose SortIndex values are all null gives 1;
            // an empty table gives 1. This takes two queries.
            return _Context.Products.Any() ? (_Context.Products.Max(a => a.SortIndex) ?? 0) + 1 : 1;
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, which shows a warning,
        /// focuses the control and returns false.
        /// </summary>
        private bool ValidateForm()
        {
            // Product type is checked by its displayed text, while the float account type below is
            // checked by its id.
            if (string.IsNullOrWhiteSpace(txtProductType.Text))
            {
                CustomMessageBox.Show(Captions.ProductTypeCannotBeEmpty, Captions.warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtProductType.Focus();
                return false;

            }
            if (_Product.FloatAccountTypeId == 0)
            {
                CustomMessageBox.Show(Captions.FloatAccountTypeCannotBeEmpty, Captions.warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtFloatAccountType.Focus();
                return false;
            }

            if (string.IsNullOrWhiteSpace(txtCode.Text))
            {
                CustomMessageBox.Show(Captions.ArticleCodeCannotBeEmpty, Captions.warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtCode.Focus();
                return false;
            }

            if (string.IsNullOrWhiteSpace(txtName.Text))
            {
                CustomMessageBox.Show(Captions.ArticleNameCannotBeEmpty, Captions.warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtName.Focus();
                return false;
            }


            if (string.IsNullOrWhiteSpace(txtUnit.Text))
            {
                CustomMessageBox.Show(Captions.UnitCannotBeEmpty, Captions.warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtUnit.Focus();
                return false;
            }

            if (string.IsNullOrWhiteSpace(txtDefaultUnit.Text))
            {
                CustomMessageBox.Show(Captions.DefaultUnitCannotBeEmpty, Captions.warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtDefaultUnit.Focus();
                return false;
            }

            // Order point is optional: a blank value passes, and a non-blank value must parse as a
            // decimal under the current culture. Example: "12" passes, "abc" fails.
            if (!string.IsNullOrWhiteSpace(txtOrderPoint.Text) && !decimal.TryParse(txtOrderPoint.Text, out var orderPoint))
            {
                CustomMessageBox.Show(Captions.OrderPointInvalid, Captions.warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }





            return true;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(SaveAsync, Captions.msgErrorSavingProduct);
        }

        // Cancel button
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel reports DialogResult.Cancel to the caller before closing.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void txtDocDate_Click(object sender, EventArgs e)
        {
            var currentDate = txtDocDate.Text;
            // Opens the Persian date picker for txtDocDate and passes the box's current text;
            // txtDocDate_DateSelected receives the chosen date.
            FrmPersianDatePicker.ShowDatePicker(txtDocDate, txtDocDate_DateSelected, this, true, 10, currentDate, FrmPersianDatePicker.DatePickerMode.Default, null);
        }

        // --- ProductType selection ---
        private void btnProductType_Click(object sender, EventArgs e)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(btnProductType_ClickAsync, Captions.msgErrorSelectingProductType);
        }

        // --- ProductCategory selection ---
        private void btnProductCategory_Click(object sender, EventArgs e)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(btnProductCategory_ClickAsync, Captions.msgErrorSelectingProductType);
        }

        private void ProductCategoryTextbox_Clear(object sender, EventArgs e)
        {
            // Clearing sets the id to null, not 0. FillForm's `is > 0` check then shows no
            // category name.
            _Product.ProductCategoryId = null;
            txtProductCategory.Text = string.Empty;
        }

        // --- Unit selection ---
        private void btnUnit_Click(object sender, EventArgs e)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(btnUnit_ClickAsync, Captions.msgErrorSelectingUnit);
        }

        // --- DefaultUnit selection ---
        private void btnDefaultUnit_Click(object sender, EventArgs e)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(btnDefaultUnit_ClickAsync, Captions.msgErrorSelectingDefaultUnit);
        }

        // --- TaxGroup selection ---
        private void btnTaxGroup_Click(object sender, EventArgs e)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(btnTaxGroup_ClickAsync, Captions.msgErrorSelectingTaxGroup);
        }

        private void TaxGroupTextbox_Clear(object sender, EventArgs e)
        {
            // As with the category, a null tax group id means no tax group is shown.
            _Product.TaxGroupId = null;
            txtTaxGroup.Text = string.Empty;
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            // Errors from the new-record action are reported with msgErrorAddingProduct.
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(btnNew_ClickAsync, Captions.msgErrorAddingProduct);
        }
    }
}
