/*
 * Loads the product form, fills in its defaults and resets it for a new record. On Load it enables
 * digit grouping, writes default type and account values into _product and the text boxes,
 * attaches handlers and fills both combos, and in EditMode loads the product as well.
 * LoadProductAsync fills the labels, the image grid, the default picture, the related and
 * substitute grids and the price-type radios. Combo items are "text~id" strings that are split on
 * '~'. The methods share _product, _currentImageId and _imageBitmap, and image deletion depends on
 * _currentImageId being set by LoadProductDefaultImageAsync.
 */
using System.Data.Common;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Belvivex.Core.Services;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using TaxCollectData.Library;
using Belvivex.Core;
using System.Drawing.Imaging;

namespace Belvivex.App.Forms.Prd;

public partial class FrmProduct : BaseForm
{
    private async void FrmProduct_Load(object? sender, EventArgs e)
    {
        ThreeDigitFormatter.EnableThreeDigitGrouping(txtSalesPrice);

        // Defaults are written before the handlers and combos are set up, so _product already
        // holds the setting ids when the combos load.
        SetDefaultValues();
        SetupEventHandlers();
        SetupDataGridView();

        // The SelectedIndexChanged handlers are already attached at this point, so any selection
        // these loads make also runs them and updates _product.
        await LoadProductTypesAsync(comboBoxProductType);
        await LoadFloatAccountTypesAsync(comboBoxFloatAccountType);

        InitializeDataGridSeqNo(dataGridView1);
        InitializeDataGridSeqNo(dataGridView2);

        // Only an edit loads the stored product; a new record keeps the defaults set above.
        if (EditMode)
            await LoadProductAsync();
    }

    private void SetupEventHandlers()
    {
        radioSalesPrice.RightToLeft = RightToLeft.No;
        radioConsumerPrice.RightToLeft = RightToLeft.No;
        btnSearch.Click += btnSearch_Click;
        copyImageBtn.Click += copyImageBtn_Click;
        btnSave.Click += btnSave_Click;
        btnDelete.Click += btnDelete_Click;
        btnImage.Click += btnImage_Click;
        btnAddImage.Click += btnAddImage_Click;
        btnDeleteImage.Click += btnDeleteImage_Click;
        btnQr.Click += btnQr_Click;
        KeyDown += FrmProduct_KeyDown;
        // KeyPreview lets FrmProduct_KeyDown see keys before the focused control does, so Escape
        // and F7 work from any field.
        KeyPreview = true;

        // Bind events
        ((Control)comboBoxFloatAccountType).KeyDown += comboBoxFloatAccountType_KeyDown;
        comboBoxFloatAccountType.SelectedIndexChanged += comboBoxFloatAccountType_SelectedIndexChanged;
        comboBoxProductType.KeyDown += comboBoxProductType_KeyDown;
        comboBoxProductType.SelectedIndexChanged += comboBoxProductType_SelectedIndexChanged;
        cmbCategory.KeyDown += cmbCategory_KeyDown;
        cmbCategory.SelectedIndexChanged += cmbCategory_SelectedIndexChanged;
        txtPrintBarcode.KeyDown += txtPrintBarcode_KeyDown;
    }

    private void SetupDataGridView()
    {
        dataGridView1.CellClick += dataGridView1_CellClick;
        dataGridView1.DataError += DataGridView1_DataError;
        dataGridView1.DefaultValuesNeeded += DataGridView1_DefaultValuesNeeded;
        dataGridView1.CellValueChanged += dataGridView1_CellValueChanged;
        ((Control)dataGridView1).KeyDown += dataGridView1_KeyDown;
        dataGridView2.CellValueChanged += dataGridView2_CellValueChanged;
    }

    private async Task DeleteImageAsync()
    {
        // A product that is null or has Id 0 has nothing to delete from, so an error is shown and
        // no dialog follows.
        if (_product == null || _product.Id == 0)
        {
            CustomMessageBox.Show(FrmLoginHelpers.OptionProduct(), ProductText.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        if (!DialogHelper.ShowQuestion(FrmLoginHelpers.OptionProductImageDeletePhoto(), FrmLoginHelpers.ProductImageDeletePhoto()))
            return;

        try
        {
            // Deletes _currentImageId, which is the image LoadProductDefaultImageAsync last
            // showed. When the service returns false, nothing is reloaded and no message appears.
            if (await _productService.DeleteImageAsync((long)_currentImageId, _product.Id))
            {
                await LoadProductAsync();
                CustomMessageBox.Show(FrmLoginHelpers.OptionProductImageDeleteSuccssesPhoto(),
                    FrmLoginHelpers.ProductImageDeleteSuccssesPhoto(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        catch (Exception ex)
        {
            CustomMessageBox.Show(FrmLoginHelpers.OptionProductDeleteError() + ex.Message,
                ProductText.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private async void FrmProduct_KeyDown(object sender, KeyEventArgs e)
    {
        // Keys are ignored while _isLoading is set.
        if (_isLoading)
            return;

        // Ctrl+Shift+Tab or Alt+Shift+Tab hides this form and opens the login form modally;
        // nothing here shows this form again.
        if (e.KeyCode == Keys.Tab && (e.Control || e.Alt) && e.Shift)
        {
            Hide();
            await new FrmLogin().ShowDialogAsync();
        }
        else if (e.KeyCode == Keys.Escape)
        {
            Close();
        }
        else if (e.KeyCode == Keys.F7)
        {
            PrintQrDirectAsPostLayer();
        }
    }

    private async void comboBoxProductType_SelectedIndexChanged(object? sender, EventArgs e)
    {
        // Items have the form "text~id". For "Goods~3", ProductTypeId becomes 3 and the text box
        // shows "Goods"; an item with no '~' makes index [1] throw.
        if (comboBoxProductType is { SelectedItem: { } item })
        {
            _product.ProductTypeId = Convert.ToInt32(item.ToString()?.Split('~')[1]);
            txtProductType.Text = item.ToString()?.Split('~')[0];
        }
    }
    private async void comboBoxFloatAccountType_SelectedIndexChanged(object? sender, EventArgs e)
    {
        if (comboBoxFloatAccountType is { SelectedItem: { } item })
        {
            // Same "text~id" split as the product type combo, applied to the account type.
            _product.FloatAccountTypeId = Convert.ToInt32(item.ToString()?.Split('~')[1]);
            txtFloatAccountType.Text = item.ToString()?.Split('~')[0];
        }
    }
    private async Task LoadProductAsync()
    {
        lblProductName.Text = _product.Name;
        lblProductCode.Text = _product.Code;

        // The image grid loads first; LoadProductDefaultImageAsync then clears the picture and
        // sets _currentImageId before the related and substitute grids load.
        await LoadProductImageAsync();
        await LoadProductDefaultImageAsync();
        await LoadRelatedProductsAsync();
        await LoadSubstituteProductsAsync();

        // Any PriceType other than these two exact strings leaves both radios unchecked.
        radioSalesPrice.Checked = _product.PriceType == "SalesPrice";
        radioConsumerPrice.Checked = _product.PriceType == "ConsumerPrice";

        DisplayProductInfo();
    }

    private void SetDefaultValues()
    {
        ((Control)txtDate).Text = DateTimeHelper.GetCurrentPersianDate();

        _product.ProductTypeId = AppSettingsHolder.CurrentSettings.DefaultProductTypeId;
        _product.FloatAccountTypeId = AppSettingsHolder.CurrentSettings.DefaultProductFloatAccountTypeId;

        ((Control)txtProductType).Text = AppEnumHelper.GetName<Belvivex.Core.Constants.AppEnums.ProductType>(_product.ProductTypeId);

        // This method is synchronous, so it blocks on the async factory and FindAsync with
        // GetAwaiter().GetResult(). FindAsync looks the row up by key, and a missing row leaves
        // the text empty.
        using var db = _dbContextFactory.CreateDbContextAsync().GetAwaiter().GetResult();
        var floatAccountType = db.FloatAccountTypes.FindAsync(_product.FloatAccountTypeId).GetAwaiter().GetResult();
        ((Control)txtFloatAccountType).Text = floatAccountType?.Name ?? string.Empty;
    }
    private async Task LoadProductDefaultImageAsync()
    {
        // The picture is cleared first, so a product without an image never shows the previous
        // one.
        ClearProductImage();

        if (_product == null || _product.Id == 0)
            return;

        // Get image from database using service
        var resultImage = await _productService.GetDefaultImageAsync(_product.Id);

        // Null or zero-length image bytes leave the picture cleared.
        if (resultImage?.ProductImage != null && resultImage.ProductImage.Length > 0)
        {
            try
            {
                using var ms = new MemoryStream(resultImage.ProductImage);
                _imageBitmap = new Bitmap(ms);
                // The picture box gets its own Bitmap copy, and _imageBitmap keeps the decoded
                // one.
                pictureProductImage.Image = new Bitmap(_imageBitmap);
                pictureProductImage.SizeMode = PictureBoxSizeMode.StretchImage;
                // _currentImageId changes only after a successful decode; otherwise it keeps its
                // earlier value.
                _currentImageId = resultImage.Id;
            }
            catch (Exception ex)
            {
                // A decode failure is logged and the picture box is emptied; the user sees no
                // message.
                AppLogger.LogError(ex);
                pictureProductImage.Image = null;
            }
        }
    }
    private async Task LoadProductImageAsync()
    {
        // Returns before the grid is touched, so rows from an earlier product stay in the grid.
        if (_product == null || _product.Id <= 0)
            return;

        var images = await _productService.GetImagesAsync(_product.Id);

        // Projects each image to Id, Address, IsDefault and ProductId, with ProductId as a string.
        var imageResults = images.Select(img => new
            {
                Id = img.Id,
                Address = img.Address,
                IsDefault = img.IsDefault,
                ProductId = img.ProductId.ToString(),
            }).ToList();

        // The rows loop below depends on the grid having an "IsDefault" column and a "Delete"
        // button column.
        dataGridView1.DataSource = imageResults;

        foreach (DataGridViewRow row in dataGridView1.Rows)
        {
            var isDefault = Convert.ToBoolean(row.Cells["IsDefault"].Value);
            var deleteCell = (DataGridViewButtonCell)row.Cells["Delete"];

            // The default image's button is read-only and green; every other row gets a blue,
            // editable button.
            if (isDefault)
            {
                deleteCell.Value = ProductText.DefaultDeleteButton();
                deleteCell.Style.ForeColor = Color.Green;
                deleteCell.ReadOnly = true;
            }
            else
            {
                deleteCell.Value = ProductText.RemoveAsDefaultDeleteButton();
                deleteCell.Style.ForeColor = Color.Blue;
                deleteCell.ReadOnly = false;
            }
        }
    }
    private async Task ClearAsync()
    {
        // The record is reset before the inputs are cleared, and the defaults are set again
        // afterwards.
        SetupForNewRecord();
        PrepareForNewRecord();

        // Clear input fields using FormHelper
        FormHelper.ClearAfterSaveInputs(this);

        ((Control)txtDate).Text = DateTimeHelper.GetCurrentPersianDate();

        // Same defaults as SetDefaultValues, but written to the combos' Text and looked up with a
        // real await.
        _product.ProductTypeId = AppSettingsHolder.CurrentSettings.DefaultProductTypeId;
        _product.FloatAccountTypeId = AppSettingsHolder.CurrentSettings.DefaultProductFloatAccountTypeId;

        ((Control)comboBoxProductType).Text = AppEnumHelper.GetName<Belvivex.Core.Constants.AppEnums.ProductType>(_product.ProductTypeId);

        using var db = await _dbContextFactory.CreateDbContextAsync();
        var floatAccountType = await db.FloatAccountTypes.FindAsync(_product.FloatAccountTypeId);
        ((Control)comboBoxFloatAccountType).Text = floatAccountType?.Name ?? string.Empty;

        // Reloads both grids using the current _product.Id after the reset.
        await LoadRelatedProductsAsync();
        await LoadSubstituteProductsAsync();
    }

    public async Task LoadSubstituteProductsAsync()
    {
        // Uses _product.Id as it stands, which may be 0 for a new record.
        var products = await _productService.GetSubstituteProductsAsync(_product.Id);

        // Bind to DataGridView
        dataGridView2.DataSource = products;

        // Update buttons based on the actual relationship status
        foreach (DataGridViewRow row in dataGridView2.Rows)
        {
            // RelationStatus true shows the minus icon and false shows the plus icon; each row
            // gets its own 18×18 Bitmap.
            var relationStatus = Convert.ToBoolean(row.Cells["RelationStatus"].Value);
            var relationCell = (DataGridViewImageCell)row.Cells["RelationStatusButton"];
            row.DefaultCellStyle.Font = Font;

            var img = relationStatus
                ? GdiImageUtil.ResizeImage(Resources.Resource.Minus, 18, 18)
                : GdiImageUtil.ResizeImage(Resources.Resource.plus, 18, 18);

            relationCell.Value = new Bitmap(img);
        }
    }
}
