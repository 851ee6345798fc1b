/*
 * Presents a dialog for creating, editing or viewing one product unit conversion, which holds a
 * product, a unit, a per-product sequential code, a conversion rate, a description and an active
 * flag. The constructor stores the entity and flags it is given, then starts InitializeFormAsync.
 * That method loads the stored record when editing, then applies the read-only state and
 * permissions. The two selector buttons fill _selectedInventory and the entity's UnitId, and both
 * suggest the code again through SuggestCodeAsync. Saving validates the text boxes, copies them
 * into the same entity in SetValues, and adds or updates it through a new DBContext. Each database
 * step creates and disposes its own context from the factory.
 */
namespace Belvivex.App.Forms.Prd;

using Belvivex.App.Dtos;
using System.ComponentModel;
using System.Drawing;
using System.Linq.Expressions;
using System.Windows.Forms;
using static Dtos.Session;
using Forms.Common;
using Forms.Common.Selector;
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Data;
using Core.Data.Models;
using Utilities.Helpers;

/// <summary>
/// Window for creating and updating product unit conversion records.
/// </summary>
public class FrmProductUnitConversion : BaseForm
{
    /// <summary>
    /// Set once by the caller. It decides whether BindDataAsync loads a stored row, whether
    /// SetValues fills the insert or the update audit fields, and whether saving calls Add or
    /// Update.
    /// </summary>
    private readonly bool _isNew;
    /// <summary>
    /// Drives SetReadOnlyState and the choice of the info title in BindDataAsync.
    /// </summary>
    private readonly bool _isReadOnly;
    private readonly IDbContextFactory<DBContext> _dbContextFactory;

    /// <summary>
    /// The constructor replaces this initial instance with the entity the caller passes in.
    /// BindDataAsync and SetValues fill that object, and saving hands it to Add or Update, so the
    /// caller's reference sees those changes.
    /// </summary>
    private readonly ProductUnitConversions _productUnitConversion = new ProductUnitConversions();
	/// <summary>
	/// Starts as an empty product, so its Id keeps the default value until a product is loaded or
	/// picked. Its Id becomes ProductId on save and filters the code suggestion.
	/// </summary>
	private Products _selectedInventory = new Products();

    /// <summary>
    /// Creates a new instance of the <see cref="FrmProductUnitConversion"/> window.
    /// </summary>
    /// <param name="productUnitConversion">
    /// Product Unit Conversion to be displayed for edit.
    /// </param>
    /// <param name="isNew">
    /// If true, a new Product Unit Conversion record will be created. 
    /// Otherwise, the Product Unit Conversion will be updated.
    /// </param>
    /// <param name="isReadOnly">
    /// If true, the Product Unit Conversion will not be editable.
    /// </param>
    public FrmProductUnitConversion(ProductUnitConversions productUnitConversion, IDbContextFactory<DBContext> dbContextFactory, bool isNew = false, bool isReadOnly = false)
    {
        InitializeComponent();

        _productUnitConversion = productUnitConversion;
        _dbContextFactory = dbContextFactory;
        _isNew = isNew;
        _isReadOnly = isReadOnly;

        // The fields are set before this call because InitializeFormAsync and BindDataAsync read
        // _isNew, _isReadOnly and the entity's Id.
        this.RunWithHiddenLoading(InitializeFormAsync, LanguageManager.Texts.Loading);
    }

    /// <summary>
    /// Initializes the form and binds data.
    /// </summary>
    private async Task InitializeFormAsync()
    {
		// Grouping is enabled before BindDataAsync writes the stored rate into this box.
		ThreeDigitFormatter.EnableThreeDigitGrouping(txtConversionRate);
        await BindDataAsync();
        SetReadOnlyState(_isReadOnly);
        // This runs last, so btnSave.Visible ends up as the result of the permission check,
        // whatever SetReadOnlyState set it to.
        ApplyPermissions();
    }

    private void ApplyPermissions() => btnSave.Visible = PermissionService.Check(LanguageManager.Texts.PermissionProductUnitConversionEdit);
	    
	/// <summary>
	/// Toggles only the editable inputs and the product picker. The code and product boxes are
	/// already set read-only in InitializeComponent.
	/// </summary>
	private void SetReadOnlyState(bool isReadOnly)
    {
        txtConversionRate.ReadOnly = isReadOnly;
        txtDescription.ReadOnly = isReadOnly;
        btnFindInventory.Enabled = !isReadOnly;
        btnSave.Visible = !isReadOnly;
    }

    /// <summary>
    /// Wired to the button in InitializeComponent. The work runs in BtnFindInventory_ClickAsync,
    /// with ErrorFindInventory passed along as the error text.
    /// </summary>
    private void btnFindInventory_Click(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(BtnFindInventory_ClickAsync, LanguageManager.Texts.ErrorFindInventory);

    private async Task BtnFindInventory_ClickAsync()
    {
        // The context stays open until this method returns, so the selector's query and the later
        // SuggestCodeAsync call both use it.
        await using DBContext _context = _dbContextFactory.CreateDbContext();
        // Only active products are offered, with Unit included so the unit name of the picked
        // product can be shown.
        var query = _context.Products
                            .Include(x => x.Unit)
                            .Where(x => x.IsActive);

        string displayMember = LanguageManager.Texts.Label;

        // The selector takes expression trees, built here by hand over one shared parameter x.
        // They map a product to a display name, a string key and an object tag.
        var parameter = Expression.Parameter(typeof(Products), "x");

        var valueNameLambda = Expression.Lambda<Func<Products, string>>(
            Expression.Property(parameter, nameof(Products.Name)), parameter);

        // Equivalent to x => x.Id.ToString(), calling the parameterless long.ToString.
        var valueMemberLambda = Expression.Lambda<Func<Products, string>>(
            Expression.Call(Expression.Property(parameter, nameof(Products.Id)), typeof(long).GetMethod("ToString", Type.EmptyTypes)), parameter);

        // Equivalent to x => (object)x.Id; the boxing Convert lets a long fit the object-typed
        // lambda.
        var tagLambda = Expression.Lambda<Func<Products, object>>(
            Expression.Convert(Expression.Property(parameter, nameof(Products.Id)), typeof(object)), parameter);

        // Each extra column shows a nullable text property, and Expression.Coalesce replaces a
        // null value with the NAString text.
        var extraProps = new List<ExtraProperty<Products>>
        {
            new ExtraProperty<Products> { ColumnName = LanguageManager.Texts.ColumnCode, Expression = Expression.Lambda<Func<Products, string>>(Expression.Coalesce(Expression.Property(parameter, nameof(Products.Code)), Expression.Constant(LanguageManager.Texts.NAString)), parameter) },
            new ExtraProperty<Products> { ColumnName = LanguageManager.Texts.ColumnNameEnglish, Expression = Expression.Lambda<Func<Products, string>>(Expression.Coalesce(Expression.Property(parameter, nameof(Products.NameEnglish)), Expression.Constant(LanguageManager.Texts.NAString)), parameter) },
            new ExtraProperty<Products> { ColumnName = LanguageManager.Texts.ColumnNameAlias, Expression = Expression.Lambda<Func<Products, string>>(Expression.Coalesce(Expression.Property(parameter, nameof(Products.NameAlias)), Expression.Constant(LanguageManager.Texts.NAString)), parameter) }
        };

        // A null result means nothing was chosen, and the form is left unchanged.
        var selectedInventory = await SelectorService.ShowSelectorAsync<Products>(query, displayMember, valueNameLambda, valueMemberLambda, tagLambda, false, extraProps);
        if (selectedInventory != null)
        {
            _selectedInventory = selectedInventory;
            txtInventoryCode.Text = _selectedInventory.Code;
            txtInventoryName.Text = _selectedInventory.Name;
            txtInventoryUnitName.Text = _selectedInventory.Unit.Name;
            // The code is numbered per product, so it is suggested again for the picked product.
            await SuggestCodeAsync(_context);
        }
    }

    /// <summary>
    /// Binds form controls to product unit conversion data, fetching additional related data if needed.
    /// </summary>
    public async Task BindDataAsync()
    {
        try
        {
            // A new record has nothing to load, so the controls keep their designer defaults:
            // empty boxes and the active box checked.
            if (!_isNew)
            {
                await using DBContext _context = _dbContextFactory.CreateDbContext();
                // Only the Id is taken from the passed entity. Everything else is read from the
                // database, with the product, its unit and the conversion's own unit loaded.
                var productUnitConversion = await _context.ProductUnitConversions
                                                .Include(x => x.Product)
                                                    .ThenInclude(p => p.Unit)
                                                .Include(x => x.Unit)
                                                .FirstOrDefaultAsync(x => x.Id == _productUnitConversion.Id);

                if (productUnitConversion == null)
                {
                    CustomMessageBox.Show(LanguageManager.Texts.DataNotFoundInDatabaseMessageBoxText, LanguageManager.Texts.ErrorMessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Returning here leaves the controls empty; InitializeFormAsync still applies
                    // the read-only state and permissions afterwards.
                    return;
                }

                // Inside this branch _isNew is false, so the title is either the info title or the
                // edit title, each followed by the product name.
                Text = _isReadOnly ? LanguageManager.Texts.ProductUnitConversionInfoTitle + productUnitConversion.Product.Name :
                        _isNew ? LanguageManager.Texts.ProductUnitConversionCreateTitle : LanguageManager.Texts.ProductUnitConversionEditTitle + productUnitConversion.Product.Name;

                // Values are copied onto the object the form already holds instead of keeping the
                // loaded instance, because SetValues fills and saving attaches the form's own
                // object. UpdateVersion is copied so SetValues can raise it by one, for example
                // from 3 to 4.
                _productUnitConversion.ProductId = productUnitConversion.ProductId;
                _productUnitConversion.UnitId = productUnitConversion.UnitId;
                _productUnitConversion.Code = productUnitConversion.Code;
                _productUnitConversion.ConversionRate = productUnitConversion.ConversionRate;
                _productUnitConversion.Description = productUnitConversion.Description;
                _productUnitConversion.IsActive = productUnitConversion.IsActive;
                _productUnitConversion.UpdateVersion = productUnitConversion.UpdateVersion;
                // Keeping the loaded product means a save without a new pick writes the same
                // ProductId.
                _selectedInventory = productUnitConversion.Product;

				txtInventoryCode.Text = productUnitConversion.Product.Code;
				txtInventoryName.Text = productUnitConversion.Product.Name;
				// A product without a unit shows the NAString text.
				txtInventoryUnitName.Text = productUnitConversion.Product.Unit?.Name ?? LanguageManager.Texts.NAString;


				txtUnitName.Text = productUnitConversion.Unit.Name;
				txtCode.Text = _productUnitConversion.Code.ToString();
                txtDescription.Text = _productUnitConversion.Description;
                txtConversionRate.Text = _productUnitConversion.ConversionRate.ToString();
                chkIsActive.Checked = _productUnitConversion.IsActive;	
            }
        }
        catch (Exception ex)
        {
            CustomMessageBox.Show($"{LanguageManager.Texts.ExceptionMessageBoxText}{ex.Message}", LanguageManager.Texts.ErrorMessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void BtnFindUnit_Click(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(BtnFindUnit_ClickAsync, LanguageManager.Texts.ErrorFindUnit);

    private async Task BtnFindUnit_ClickAsync()
	{
		// Opened before the selector and kept until the method ends so that SuggestCodeAsync can
		// reuse it.
		await using DBContext _context = _dbContextFactory.CreateDbContext();

		// Every unit is loaded into memory, active or not, and the selector receives a list rather
		// than a query.
		var units = await _context.Units.ToListAsync();

        var extraProps = new List<ExtraProperty<Units>>
        {
            new ExtraProperty<Units> { ColumnName = LanguageManager.Texts.ColumnId, Expression = u => u.Id.ToString() },
            new ExtraProperty<Units> { ColumnName = LanguageManager.Texts.ColumnCode, Expression = u => u.Code ?? LanguageManager.Texts.NAString }
        };

        // The key is the Id text and the tag is the unit name; the selector window is sized 330 by
        // 500.
        var selectedUnit = await SelectorService.ShowSelectorAsync(units, LanguageManager.Texts.Unit,
            u => u.Name ?? LanguageManager.Texts.NAString,
            u => u.Id.ToString(),
            u => u.Name,
            additionalProperties: extraProps,
            formSize: new System.Drawing.Size(330, 500));

        if (selectedUnit != null)
        {
            // Only UnitId is stored here. ProductId waits for SetValues, which reads it from
            // _selectedInventory.
            _productUnitConversion.UnitId = selectedUnit.Id;
            txtUnitName.Text = selectedUnit.Name;
        }

        // This step runs even if the unit pick returned null.
        await SuggestCodeAsync(_context);
    }

    /// <summary>
    /// Uses the caller's open context and writes the next code straight into txtCode. If no product
    /// has been picked yet, the filter uses the Id of the empty product.
    /// </summary>
    private async Task SuggestCodeAsync(DBContext _context)
    {
        // MaxAsync on a non-nullable long throws InvalidOperationException when no rows match, so
        // AnyAsync checks for an empty set first. Each product numbers its conversions separately:
        // with codes 1, 2 and 5 the suggestion is 6, and with none it is 1.
        bool anyValue = await _context.ProductUnitConversions.AnyAsync(x => x.ProductId == _selectedInventory.Id);
		if (anyValue)
		{
			long max = await _context.ProductUnitConversions.Where(x => x.ProductId == _selectedInventory.Id).MaxAsync(x => x.Code);	
            txtCode.Text = (max + 1).ToString();
        }
        else
		{
			txtCode.Text = "1";
		}
    }

    private void BtnSave_Click(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(BtnSave_ClickAsync, LanguageManager.Texts.ErrorSave);

    private async Task BtnSave_ClickAsync()
    {
        // Nothing is written to the entity unless every check passes.
        if (!EmptyValidation()) return;

        // SetValues runs outside the try, so a failure there leaves this method before a context
        // is created and is not caught by the handlers below.
        SetValues();

        try
        {
            await using DBContext _context = _dbContextFactory.CreateDbContext();
            if (_isNew)
            {
                // Add marks the entity for insert. Update attaches the detached entity and marks
                // all of its properties as modified.
                _context.ProductUnitConversions.Add(_productUnitConversion);
            }
            else
            {
                _context.ProductUnitConversions.Update(_productUnitConversion);
            }
            await _context.SaveChangesAsync();
            CustomMessageBox.Show(LanguageManager.Texts.ProductUnitConversionSaveMessageBoxText, LanguageManager.Texts.SuccessMessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            // Only a successful save sets OK; BtnClose_Click sets Cancel.
            DialogResult = DialogResult.OK;
            Close();
        }
        catch (DbUpdateException ex)
        {
            // The DbUpdateException message is shown only when there is no inner exception.
            // Otherwise each inner exception gets its own box, outermost first.
            Exception? e = ex.InnerException ?? ex;
            while (e != null)
            {
                CustomMessageBox.Show($"{LanguageManager.Texts.ProductUnitConversionSaveErrorMessageBoxText}{e.Message}", LanguageManager.Texts.ErrorMessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                e = e.InnerException;
            }
        }
        catch (Exception ex)
        {
            CustomMessageBox.Show($"{LanguageManager.Texts.ProductUnitConversionSaveErrorMessageBoxText}{ex.Message}", LanguageManager.Texts.ErrorMessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Validates form fields and checks.
    /// </summary>
    private bool EmptyValidation()
    {
        if (string.IsNullOrWhiteSpace(txtInventoryCode.Text))
        {
            CustomMessageBox.Show($"{LanguageManager.Texts.EmptyCodeMessageBoxText}", LanguageManager.Texts.WarningMessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }
        if (string.IsNullOrWhiteSpace(txtConversionRate.Text))
        {
            CustomMessageBox.Show($"{LanguageManager.Texts.EmptyConversionRateMessageBoxText}", LanguageManager.Texts.WarningMessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }
        if (_selectedInventory == null)
        {
            CustomMessageBox.Show($"{LanguageManager.Texts.EmptyInventoryMessageBoxText}", LanguageManager.Texts.WarningMessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }
        // Both this check and Convert.ToDecimal in SetValues parse with the current culture and
        // accept group separators. So a grouped value such as 1,250.5 passes here and converts
        // there, in a culture that groups with commas.
        if (!double.TryParse(txtConversionRate.Text, out _))
        {
            CustomMessageBox.Show($"{LanguageManager.Texts.InvalidConversionRateMessageBoxText}", LanguageManager.Texts.WarningMessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Sets values from form fields and checks into the service model.
    /// </summary>
    private void SetValues()
    {
        using DBContext _context = _dbContextFactory.CreateDbContext();
        // The context is opened only so it can be passed to DateTimeHelper.GetServerDateTime for
        // the audit timestamp.
        if (_productUnitConversion != null)
        {
            _productUnitConversion.ProductId = _selectedInventory.Id;
            _productUnitConversion.Code = Convert.ToInt64(txtCode.Text);
            _productUnitConversion.ConversionRate = Convert.ToDecimal(txtConversionRate.Text);
            _productUnitConversion.Description = txtDescription.Text;
            _productUnitConversion.IsActive = chkIsActive.Checked;
            if (_isNew)
            {
                // A new row starts at version 1 with the insert audit fields. An edit raises the
                // loaded version by one and fills the update audit fields instead.
                _productUnitConversion.UpdateVersion = 1;
                _productUnitConversion.InsertedBy = Session.Current.UserId;
                _productUnitConversion.InsertServerDateTime = DateTimeHelper.GetServerDateTime(_context);
            }
            else
            {
                _productUnitConversion.UpdateVersion += 1;
                _productUnitConversion.UpdatedBy = Session.Current.UserId;
                _productUnitConversion.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(_context);
            }

        }
    }

    private void BtnClose_Click(object? sender, EventArgs e)
    {
        // Cancel lets the caller tell a plain close apart from a save.
        DialogResult = DialogResult.Cancel;
        Close();
    }

    /// <summary>
    /// Initializes all UI components for the form.
    /// </summary>
    private void InitializeComponent()
    {
		txtInventoryCode = new System.Windows.Forms.TextBox();
		txtInventoryName = new System.Windows.Forms.TextBox();
		pnlInventorySelectorPanel = new System.Windows.Forms.Panel();
		txtConversionRate = new System.Windows.Forms.TextBox();
		lblConversionRate = new System.Windows.Forms.Label();
		txtUnitName = new System.Windows.Forms.TextBox();
		btnFindUnit = new System.Windows.Forms.Button();
		txtInventoryUnitName = new System.Windows.Forms.TextBox();
		txtDescription = new System.Windows.Forms.TextBox();
		lblDescription = new System.Windows.Forms.Label();
		btnClose = new System.Windows.Forms.Button();
		btnSave = new System.Windows.Forms.Button();
		chkIsActive = new System.Windows.Forms.CheckBox();
		btnFindInventory = new System.Windows.Forms.Button();
		txtCode = new System.Windows.Forms.TextBox();
		lblCode = new System.Windows.Forms.Label();
		pnlInventorySelectorPanel.SuspendLayout();
		SuspendLayout();
		//
		// txtInventoryCode
		//
		txtInventoryCode.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
		txtInventoryCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
		txtInventoryCode.Font = new System.Drawing.Font(LanguageManager.Texts.FontMain, 9.2F);
		txtInventoryCode.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
		txtInventoryCode.Location = new System.Drawing.Point(103, 46);
		txtInventoryCode.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
		txtInventoryCode.Name = LanguageManager.Texts.ControlVariableInventoryCode;
		txtInventoryCode.ReadOnly = true;
		txtInventoryCode.Size = new System.Drawing.Size(147, 22);
		txtInventoryCode.TabIndex = 50;
		//
		// txtInventoryName
		//
		txtInventoryName.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
		txtInventoryName.BorderStyle = System.Windows.Forms.BorderStyle.None;
		txtInventoryName.Font = new System.Drawing.Font(LanguageManager.Texts.FontMain, 9.2F);
		txtInventoryName.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
		txtInventoryName.Location = new System.Drawing.Point(256, 46);
		txtInventoryName.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
		txtInventoryName.Name = LanguageManager.Texts.ControlVariableInventoryName;
		txtInventoryName.ReadOnly = true;
		txtInventoryName.Size = new System.Drawing.Size(296, 22);
		txtInventoryName.TabIndex = 52;
		//
		// pnlInventorySelectorPanel
		//
		pnlInventorySelectorPanel.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
		pnlInventorySelectorPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
		pnlInventorySelectorPanel.Controls.Add(txtConversionRate);
		pnlInventorySelectorPanel.Controls.Add(lblConversionRate);
		pnlInventorySelectorPanel.Controls.Add(txtUnitName);
		pnlInventorySelectorPanel.Controls.Add(btnFindUnit);
		pnlInventorySelectorPanel.Controls.Add(txtInventoryUnitName);
		pnlInventorySelectorPanel.Font = new System.Drawing.Font(LanguageManager.Texts.FontMain, 9.2F);
		pnlInventorySelectorPanel.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
		pnlInventorySelectorPanel.Location = new System.Drawing.Point(13, 77);
		pnlInventorySelectorPanel.Name = LanguageManager.Texts.InventoryUnitConversionInfoBox;
		pnlInventorySelectorPanel.Size = new System.Drawing.Size(552, 75);
		pnlInventorySelectorPanel.TabIndex = 1;
		//
		// txtConversionRate
		//
		txtConversionRate.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
		txtConversionRate.BorderStyle = System.Windows.Forms.BorderStyle.None;
		txtConversionRate.Font = new System.Drawing.Font(LanguageManager.Texts.FontMain, 9.2F);
		txtConversionRate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
		txtConversionRate.Location = new System.Drawing.Point(307, 41);
		txtConversionRate.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
		txtConversionRate.Name = LanguageManager.Texts.ControlConversionRate;
		txtConversionRate.Size = new System.Drawing.Size(153, 22);
		txtConversionRate.TabIndex = 1;
		//
		// lblConversionRate
		//
		lblConversionRate.AutoSize = true;
		lblConversionRate.BackColor = System.Drawing.Color.Transparent;
		lblConversionRate.Font = new System.Drawing.Font(LanguageManager.Texts.FontMain, 9.2F);
		lblConversionRate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
		lblConversionRate.Location = new System.Drawing.Point(466, 43);
		lblConversionRate.Name = LanguageManager.Texts.LabelConversionRate;
		lblConversionRate.Size = new System.Drawing.Size(72, 22);
		lblConversionRate.TabIndex = 6;
		lblConversionRate.Text = LanguageManager.Texts.LabelConversionRate;
		//
		// txtUnitName
		//
		txtUnitName.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
		txtUnitName.BorderStyle = System.Windows.Forms.BorderStyle.None;
		txtUnitName.Font = new System.Drawing.Font(LanguageManager.Texts.FontMain, 9.2F);
		txtUnitName.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
		txtUnitName.Location = new System.Drawing.Point(8, 11);
		txtUnitName.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
		txtUnitName.Name = LanguageManager.Texts.ControlUnitName;
		txtUnitName.ReadOnly = true;
		txtUnitName.Size = new System.Drawing.Size(452, 22);
		txtUnitName.TabIndex = 5;
		txtUnitName.TabStop = false;
		//
		// btnFindUnit
		//
		btnFindUnit.BackColor = System.Drawing.Color.Transparent;
		btnFindUnit.BackgroundImage = Properties.Resources.Wizard24x24;
		btnFindUnit.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
		btnFindUnit.FlatAppearance.BorderSize = 0;
		btnFindUnit.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
		btnFindUnit.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
		btnFindUnit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		btnFindUnit.Font = new System.Drawing.Font(LanguageManager.Texts.FontMain, 9.2F);
		btnFindUnit.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
		btnFindUnit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		btnFindUnit.Location = new System.Drawing.Point(471, 10);
		btnFindUnit.Name = LanguageManager.Texts.ButtonFindUnit;
		btnFindUnit.RightToLeft = System.Windows.Forms.RightToLeft.No;
		btnFindUnit.Size = new System.Drawing.Size(75, 27);
		btnFindUnit.TabIndex = 0;
		btnFindUnit.Text = LanguageManager.Texts.ButtonFind;
		btnFindUnit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		btnFindUnit.UseVisualStyleBackColor = false;
		btnFindUnit.Click += BtnFindUnit_Click;
		//
		// txtInventoryUnitName
		//
		txtInventoryUnitName.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
		txtInventoryUnitName.BorderStyle = System.Windows.Forms.BorderStyle.None;
		txtInventoryUnitName.Font = new System.Drawing.Font(LanguageManager.Texts.FontMain, 9.2F);
		txtInventoryUnitName.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
		txtInventoryUnitName.Location = new System.Drawing.Point(8, 41);
		txtInventoryUnitName.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
		txtInventoryUnitName.Name = LanguageManager.Texts.ControlVariableInventoryUnit;
		txtInventoryUnitName.ReadOnly = true;
		txtInventoryUnitName.Size = new System.Drawing.Size(293, 22);
		txtInventoryUnitName.TabIndex = 8;
		txtInventoryUnitName.TabStop = false;
		//
		// txtDescription
		//
		txtDescription.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
		txtDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
		txtDescription.Font = new System.Drawing.Font(LanguageManager.Texts.FontMain, 9.2F);
		txtDescription.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
		txtDescription.Location = new System.Drawing.Point(103, 162);
		txtDescription.Multiline = true;
		txtDescription.Name = LanguageManager.Texts.ControlDescription;
		txtDescription.Size = new System.Drawing.Size(452, 71);
		txtDescription.TabIndex = 4;
		//
		// lblDescription
		//
		lblDescription.AutoSize = true;
		lblDescription.BackColor = System.Drawing.Color.Transparent;
		lblDescription.Font = new System.Drawing.Font(LanguageManager.Texts.FontMain, 9.2F);
		lblDescription.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
		lblDescription.Location = new System.Drawing.Point(33, 165);
		lblDescription.Name = LanguageManager.Texts.LabelDescription;
		lblDescription.Size = new System.Drawing.Size(63, 22);
		lblDescription.TabIndex = 56;
		lblDescription.Text = LanguageManager.Texts.LabelDescription;
		//
		// btnClose
		//
		btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		btnClose.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
		btnClose.FlatAppearance.BorderSize = 0;
		btnClose.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
		btnClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
		btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		btnClose.Font = new System.Drawing.Font(LanguageManager.Texts.FontMain, 9.2F);
		btnClose.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
		btnClose.Location = new System.Drawing.Point(495, 264);
		btnClose.Name = LanguageManager.Texts.ButtonClose;
		btnClose.Size = new System.Drawing.Size(70, 27);
		btnClose.TabIndex = 7;
		btnClose.Text = LanguageManager.Texts.ButtonClose;
		btnClose.UseVisualStyleBackColor = false;
		btnClose.Click += BtnClose_Click;
		//
		// btnSave
		//
		btnSave.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		btnSave.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
		btnSave.FlatAppearance.BorderSize = 0;
		btnSave.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
		btnSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
		btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		btnSave.Font = new System.Drawing.Font(LanguageManager.Texts.FontMain, 9.2F);
		btnSave.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
		btnSave.Location = new System.Drawing.Point(389, 264);
		btnSave.Name = LanguageManager.Texts.ButtonSave;
		btnSave.Size = new System.Drawing.Size(100, 27);
		btnSave.TabIndex = 6;
		btnSave.Text = LanguageManager.Texts.ButtonSave;
		btnSave.UseVisualStyleBackColor = false;
		btnSave.Click += BtnSave_Click;
		//
		// chkIsActive
		//
		chkIsActive.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		chkIsActive.AutoSize = true;
		chkIsActive.BackColor = System.Drawing.Color.Transparent;
		chkIsActive.Checked = true;
		chkIsActive.CheckState = System.Windows.Forms.CheckState.Checked;
		chkIsActive.Font = new System.Drawing.Font(LanguageManager.Texts.FontMain, 9.2F);
		chkIsActive.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
		chkIsActive.Location = new System.Drawing.Point(99, 241);
		chkIsActive.Name = LanguageManager.Texts.CheckBoxIsActive;
		chkIsActive.Size = new System.Drawing.Size(59, 26);
		chkIsActive.TabIndex = 5;
		chkIsActive.Text = LanguageManager.Texts.CheckBoxIsActive;
		chkIsActive.UseVisualStyleBackColor = false;
		//
		// btnFindInventory
		//
		btnFindInventory.BackColor = System.Drawing.Color.Transparent;
		btnFindInventory.BackgroundImage = Properties.Resources.Wizard24x24;
		btnFindInventory.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
		btnFindInventory.FlatAppearance.BorderSize = 0;
		btnFindInventory.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
		btnFindInventory.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
		btnFindInventory.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		btnFindInventory.Font = new System.Drawing.Font(LanguageManager.Texts.FontMain, 9.2F);
		btnFindInventory.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
		btnFindInventory.Location = new System.Drawing.Point(9, 45);
		btnFindInventory.Name = LanguageManager.Texts.ButtonFindInventory;
		btnFindInventory.RightToLeft = System.Windows.Forms.RightToLeft.No;
		btnFindInventory.Size = new System.Drawing.Size(91, 27);
		btnFindInventory.TabIndex = 0;
		btnFindInventory.Text = LanguageManager.Texts.ButtonFindInventory;
		btnFindInventory.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		btnFindInventory.UseVisualStyleBackColor = false;
		btnFindInventory.Click += this.btnFindInventory_Click;
		//
		// txtCode
		//
		txtCode.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
		txtCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
		txtCode.Font = new System.Drawing.Font(LanguageManager.Texts.FontMain, 9.2F);
		txtCode.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
		txtCode.Location = new System.Drawing.Point(103, 15);
		txtCode.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
		txtCode.Name = LanguageManager.Texts.ControlCode;
		txtCode.ReadOnly = true;
		txtCode.Size = new System.Drawing.Size(73, 22);
		txtCode.TabIndex = 57;
		//
		// lblCode
		//
		lblCode.AutoSize = true;
		lblCode.BackColor = System.Drawing.Color.Transparent;
		lblCode.Font = new System.Drawing.Font(LanguageManager.Texts.FontMain, 9.2F);
		lblCode.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
		lblCode.Location = new System.Drawing.Point(17, 18);
		lblCode.Name = LanguageManager.Texts.LabelCode;
		lblCode.Size = new System.Drawing.Size(77, 22);
		lblCode.TabIndex = 58;
		lblCode.Text = LanguageManager.Texts.LabelCode;
		//
		// FrmProductUnitConversion
		//
		AcceptButton = btnSave;
		AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		ClientSize = new System.Drawing.Size(581, 306);
		Controls.Add(lblCode);
		Controls.Add(txtCode);
		Controls.Add(btnFindInventory);
		Controls.Add(chkIsActive);
		Controls.Add(btnClose);
		Controls.Add(btnSave);
		Controls.Add(txtDescription);
		Controls.Add(lblDescription);
		Controls.Add(pnlInventorySelectorPanel);
		Controls.Add(txtInventoryName);
		Controls.Add(txtInventoryCode);
		MinimumFormSize = new System.Drawing.Size(597, 345);
		MinimumSize = new System.Drawing.Size(597, 345);
		Name = LanguageManager.Texts.ProductUnitConversionWindow;
		Text = LanguageManager.Texts.ProductUnitConversionWindowTitle;
		pnlInventorySelectorPanel.ResumeLayout(false);
		pnlInventorySelectorPanel.PerformLayout();
		ResumeLayout(false);
		PerformLayout();
    }

    /// <summary>
    /// Disposes the designer container when it is set, then lets the base form dispose itself and
    /// its controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

	private System.ComponentModel.IContainer? components;
	private System.Windows.Forms.TextBox txtInventoryCode;
	private System.Windows.Forms.TextBox txtInventoryName;
	private System.Windows.Forms.Panel pnlInventorySelectorPanel;
	private System.Windows.Forms.TextBox txtConversionRate;
	private System.Windows.Forms.Label lblConversionRate;
	private System.Windows.Forms.TextBox txtUnitName;
	private System.Windows.Forms.Button btnFindUnit;
	private System.Windows.Forms.TextBox txtInventoryUnitName;
	private System.Windows.Forms.TextBox txtDescription;
	private System.Windows.Forms.Label lblDescription;
	private System.Windows.Forms.Button btnClose;
	private System.Windows.Forms.Button btnSave;
	private System.Windows.Forms.CheckBox chkIsActive;
	private System.Windows.Forms.Button btnFindInventory;
	private System.Windows.Forms.TextBox txtCode;
	private System.Windows.Forms.Label lblCode;
}
