/*
 * Shows a dialog for adding, editing or viewing one AccDocTypes row, and writes the changes
 * through contexts made by an injected factory. The constructor stores the factory, the row and
 * the mode, then runs FormLoad, which sets up the controls for the mode and fills them from the
 * row. The Load event picks the next sort index for a new type. Save validates the input, then
 * either updates or inserts; each path checks that code and name are unique and sets
 * CreatedDocType only when it gets past those checks. SaveAsync reads a non-null CreatedDocType as
 * success, refreshes the caches and closes with OK.
 */
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Properties;
using Belvivex.App.Utilities.Cache;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Utilities.Helpers;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Acc.AccDefinitions;

/// <summary>
/// Dialog for adding, editing or viewing one accounting document type. CreatedDocType holds the
/// saved row once a save goes through, for both new and edited types.
/// </summary>
public class FrmAccDocType : BaseForm
{
    /// <summary>
    /// Each save and each sort-index lookup creates its own short-lived context from this factory
    /// and disposes it when done.
    /// </summary>
    private IDbContextFactory<DBContext> _dbContextFactory;

    /// <summary>
    /// Cleared at the start of every save and stays null when any check stops the save, so callers
    /// should read it only after DialogResult.OK.
    /// </summary>
    public AccDocTypes CreatedDocType { get; private set; }
    /// <summary>
    /// The row passed in, used for display and for its Id in Edit mode. The form never modifies it;
    /// updates go to a freshly read copy.
    /// </summary>
    private AccDocTypes _docType;
    /// <summary>
    /// Can change from Edit to View inside ApplyModeUI, and SaveAsync reads the changed value.
    /// </summary>
    private AppEnums.FormMode _mode;
    private readonly AccDocTypeTexts _GlobalLangauge = new AccDocTypeTexts();
    /// <summary>
    /// Set only by the Load handler in New mode and used only when a new row is inserted; it stays
    /// 0 otherwise.
    /// </summary>
    private long _newSortIndex;
    /// <summary>
    /// docType is optional and mode defaults to New, so a plain call opens a blank Add dialog.
    /// </summary>
    public FrmAccDocType(IDbContextFactory<DBContext> dbContextFactory, AccDocTypes? docType = null, AppEnums.FormMode mode = AppEnums.FormMode.New)
    {
        InitializeComponent();

        _dbContextFactory = dbContextFactory;
        _docType = docType;
        _mode = mode;

        // Runs after InitializeComponent, because FormLoad works on the designer-created controls.
        this.RunWithHiddenLoading(() => FormLoad());
    }

    private async Task FormLoad()
    {
        // Selects "None" first so the combo has a valid index before any stored side is loaded.
        cmbVatSide.SelectedIndex = 0;
        // The mode is applied before the data is loaded. LoadDocTypeData only sets values, so the
        // read-only and enabled states set here stay in place.
        ApplyModeUI();

        // In Add mode a passed docType is ignored, so the form always starts blank.
        if (_docType != null && _mode != AppEnums.FormMode.New)
            LoadDocTypeData();
        ApplyCurrentTheme();

        // Only gives the method an awaitable result; no other work is awaited.
        await Task.CompletedTask;
    }

    private void ApplyCurrentTheme()
    {
        // The header takes the session theme's accent colour in place of the designer colour.
        pnlHead.BackColor = Session.CurrentTheme.AccentColor;
    }

    private void ApplyModeUI()
    {
        switch (_mode)
        {
            // These defaults match the flags SaveNewDocTypeAsync writes (not system,
            // user-defined), plus active and no VAT.
            case AppEnums.FormMode.New:
                Text = MessageLanguage.NewFormName;
                SetReadOnly(false);
                btnSave.Text = MessageLanguage.Save;
                btnSave.Enabled = true;
                chkIsSystem.Checked = false;
                chkIsAccHelper.Checked = true;
                chkHasVat.Checked = false;
                chkIsActive.Checked = true;
                cmbVatSide.SelectedIndex = 0;
                break;

            case AppEnums.FormMode.Edit:

                // Only user-defined types (IsAccHelper) can be edited. Others fall back to View,
                // and the return stops the rest of the Edit settings from overriding the View
                // layout.
                if (_docType != null && !_docType.IsAccHelper)
                {
                    MessageBox.Show(_GlobalLangauge.PredefinedAccHelper, _GlobalLangauge.Information,
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    _mode = AppEnums.FormMode.View;
                    // The recursive call runs only the View case, which never recurses, so it ends
                    // after one step.
                    ApplyModeUI();
                    return;
                }

                Text = MessageLanguage.EditFormName;
                SetReadOnly(false);
                btnSave.Text = MessageLanguage.Edit;
                btnSave.Enabled = true;
                // The code is locked after creation. This must follow SetReadOnly(false), which
                // would unlock it again.
                txtCode.ReadOnly = true;
                txtCode.BackColor = SystemColors.Control;
                // Built-in types keep their active state. This also depends on coming after
                // SetReadOnly, which re-enables chkIsActive.
                if(_docType?.IsSystem == true)
                    chkIsActive.Enabled = false;
                break;

            case AppEnums.FormMode.View:
                Text = MessageLanguage.ViewFormName;
                SetReadOnly(true);
                btnSave.Enabled = false;
                btnSave.Text = MessageLanguage.NoEdit;
                chkHasVat.Enabled = false;
                chkIsActive.Enabled = false;
                cmbVatSide.Enabled = false;
                break;
        }
    }

    /// <summary>
    /// chkIsSystem and chkIsAccHelper are not touched here. They keep the disabled state set in
    /// InitializeComponent, so the flags can never be changed from the form.
    /// </summary>
    private void SetReadOnly(bool readOnly)
    {
        txtCode.ReadOnly = readOnly;
        txtName.ReadOnly = readOnly;
        txtDescription.ReadOnly = readOnly;
        chkHasVat.Enabled = !readOnly;
        chkIsActive.Enabled = !readOnly;
        cmbVatSide.Enabled = !readOnly;

        var color = readOnly ? SystemColors.Control : SystemColors.Window;
        txtCode.BackColor = color;
        txtName.BackColor = color;
        txtDescription.BackColor = color;
    }

    private void LoadDocTypeData()
    {
        if (_docType == null)
            return;

        txtCode.Text = _docType.Code;
        txtName.Text = _docType.Name;
        // A null description shows as empty. If it is saved blank, it is replaced by the OnlyName
        // text plus the name.
        txtDescription.Text = _docType.Description ?? string.Empty;
        // The sort index is shown only as a label. The update path never writes SortIndex, so
        // edits keep the stored value.
        lblSortIndex.Text = _docType.SortIndex.ToString();
        chkIsSystem.Checked = _docType.IsSystem;
        chkIsAccHelper.Checked = _docType.IsAccHelper;
        chkHasVat.Checked = _docType.HasVat;
        chkIsActive.Checked = _docType.IsActive;
        // The stored side is used as a combo index. A value outside 0 to 2 makes setting
        // SelectedIndex throw ArgumentOutOfRangeException.
        var side = (AppEnums.AccountSide)_docType.DefaultVatSide;
        cmbVatSide.SelectedIndex = (int)side;
    }

    /// <summary>
    /// Only New mode needs a database lookup here. In Edit and View mode the label already holds
    /// the value set by LoadDocTypeData.
    /// </summary>
    private void FrmAccDocType_Load(object sender, EventArgs e)
    {
        if(_mode == AppEnums.FormMode.New)
        {
            txtCode.Focus();

            using (var db = _dbContextFactory.CreateDbContext())
            {
                // An empty table gives a null Max and starts at 1. With a highest index of 7, the
                // new type gets 8.
                var query = db.AccDocTypes.Select(x => x.SortIndex).Max();

                _newSortIndex = (query ?? 0) + 1;
                lblSortIndex.Text = _newSortIndex.ToString();
            }
        }
    }
    /// <summary>
    /// The handler stays synchronous and passes the async save to RunSafe.
    /// </summary>
    private void btnSave_Click(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => SaveAsync());
    }

    private async Task SaveAsync()
    {
        // The save button is already disabled in View mode, and this check also blocks any other
        // call to the save path.
        if (_mode == AppEnums.FormMode.View)
        {
            MessageBox.Show(_GlobalLangauge.NoEdit, _GlobalLangauge.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        // No context is created when a required field is missing.
        if (!ValidateInput()) return;

        using var db = _dbContextFactory.CreateDbContext();

        // Clearing it first stops a value left from an earlier attempt in the same dialog from
        // being read as success.
        CreatedDocType = null;
        if (_mode == AppEnums.FormMode.Edit)
        {
            await UpdateDocTypeAsync(db);
        }
        else
        {
            await SaveNewDocTypeAsync(db);
        }
        // Null means a check stopped the save, so the dialog stays open and the user can correct
        // the input.
        if (CreatedDocType == null)
            return;

        // The caches are refreshed only after the commit and before the caller gets OK.
        await CacheInitializer.RefreshAllAsync(Program.ServiceProvider);
        DialogResult = DialogResult.OK;
        Close();
    }

    private async Task UpdateDocTypeAsync(DBContext db)
    {
        // The row is read again from the database, and IsAccHelper is checked again, because it
        // may have changed since the dialog opened.
        var existingDoc = await db.AccDocTypes.FindAsync(_docType.Id);
        if (existingDoc == null)
        {
            MessageBox.Show(MessageLanguage.UnKnwonErrorMessage, _GlobalLangauge.Warning, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }
        else if (!existingDoc.IsAccHelper)
        {
            MessageBox.Show(_GlobalLangauge.PredefinedAccHelper, _GlobalLangauge.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        // The row being edited is left out, so keeping its own code or name passes the check.
        if (await db.AccDocTypes.AnyAsync(t => t.Code == txtCode.Text.Trim() && t.Id != existingDoc.Id))
        {
            MessageBox.Show(_GlobalLangauge.CodeMustBeUniqueMessage, _GlobalLangauge.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            txtCode.Focus();
            return;
        }
        // This check runs only when the code check has passed, so the user sees at most one
        // uniqueness message per attempt.
        if (await db.AccDocTypes.AnyAsync(t => t.Name == txtName.Text.Trim() && t.Id != existingDoc.Id))
        {
            MessageBox.Show(_GlobalLangauge.NameMustBeUniqueMessage, _GlobalLangauge.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            txtName.Focus();
            return;
        }

        // Trimmed values are stored, so " A1 " is saved as "A1", the same value the uniqueness
        // checks used.
        existingDoc.Code = txtCode.Text.Trim();
        existingDoc.Name = txtName.Text.Trim();
        // An empty description is filled with the OnlyName text followed by the trimmed name.
        existingDoc.Description = string.IsNullOrWhiteSpace(txtDescription.Text) ? MessageLanguage.OnlyName + txtName.Text.Trim() : txtDescription.Text.Trim();
        existingDoc.HasVat = chkHasVat.Checked;
        existingDoc.DefaultVatSide = SelectedVatSide();
        existingDoc.IsActive = chkIsActive.Checked;
        // Only UpdateDateTime changes on edit. InsertDateTime, SortIndex, UniqueId and the flags
        // keep their stored values.
        existingDoc.UpdateDateTime = DateTime.Now;

        // Update marks every property as modified, so the whole row is written, not only the
        // changed fields.
        db.AccDocTypes.Update(existingDoc);
        await db.SaveChangesAsync();

        // Assigned only after SaveChangesAsync returns, so a failed write leaves it null.
        CreatedDocType = existingDoc;

        MessageBox.Show(MessageLanguage.Msg_Successful, _GlobalLangauge.Success, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    private async Task SaveNewDocTypeAsync(DBContext db)
    {
        // A new row has no Id to leave out, so any existing row with the same trimmed code stops
        // the insert.
        if (await db.AccDocTypes.AnyAsync(t => t.Code == txtCode.Text.Trim()))
        {
            MessageBox.Show(_GlobalLangauge.CodeMustBeUniqueMessage, _GlobalLangauge.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            txtCode.Focus();
            return;
        }
        if (await db.AccDocTypes.AnyAsync(t => t.Name == txtName.Text.Trim()))
        {
            MessageBox.Show(_GlobalLangauge.NameMustBeUniqueMessage, _GlobalLangauge.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            txtName.Focus();
            return;
        }

        // New types are always user-defined (IsSystem false, IsAccHelper true), so they can be
        // edited later.
        CreatedDocType = new AccDocTypes
        {
            Code = txtCode.Text.Trim(),
            Name = txtName.Text.Trim(),
            Description = string.IsNullOrWhiteSpace(txtDescription.Text) ? MessageLanguage.OnlyName + txtName.Text.Trim() : txtDescription.Text.Trim(),
            IsSystem = false,
            IsAccHelper = true,
            SortIndex = _newSortIndex,
            UniqueId = Guid.NewGuid(),
            InsertDateTime = DateTime.Now,
            IsDeleted = false,
            HasVat = chkHasVat.Checked,
            DefaultVatSide = SelectedVatSide(),
            IsActive = chkIsActive.Checked
        };

        // CreatedDocType is already set here. If SaveChangesAsync throws, the exception leaves
        // SaveAsync before its null check, so the dialog does not close.
        db.AccDocTypes.Add(CreatedDocType);
        await db.SaveChangesAsync();

        MessageBox.Show(MessageLanguage.Msg_Successful, _GlobalLangauge.Success, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// Example: Credit is at index 2 and is stored as 2; no selection (-1) is stored as 0.
    /// </summary>
    private long SelectedVatSide()
    {
        // The combo index is stored as the VAT side, so the item order None, Debit, Credit must
        // match the AccountSide values. No selection (-1) is stored as 0.
        return cmbVatSide.SelectedIndex < 0 ? 0L : cmbVatSide.SelectedIndex;
    }

    /// <summary>
    /// Checks the code, then the name, then the VAT side. The first failure shows a message, moves
    /// focus to the control and returns false. Uniqueness is checked later against the database.
    /// </summary>
    private bool ValidateInput()
    {
        if (string.IsNullOrWhiteSpace(txtCode.Text))
        {
            MessageBox.Show(MessageLanguage.CodeRequired, _GlobalLangauge.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            txtCode.Focus();
            return false;
        }
        if (string.IsNullOrWhiteSpace(txtName.Text))
        {
            MessageBox.Show(MessageLanguage.NameRequired, _GlobalLangauge.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            txtName.Focus();
            return false;
        }

        // Index 0 of cmbVatSide is "None", so a type with VAT must name a side (Debit at 1 or
        // Credit at 2).
        if (chkHasVat.Checked && cmbVatSide.SelectedIndex == 0)
        {
            MessageBox.Show(MessageLanguage.VatSideRequired, _GlobalLangauge.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            cmbVatSide.Focus();
            return false;
        }

        return true;
    }

    /// <summary>
    /// Closes without touching the database, and CreatedDocType keeps whatever an earlier save
    /// attempt left in it.
    /// </summary>
    private void btnCancel_Click(object? sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    /// <summary>
    /// Stays null unless something assigns it, and Dispose skips it when it is null.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private Panel pnlHead;
    private Label lblTitle;
    private Panel pnlBody;
    private Label lblCode;
    private TextBox txtCode;
    private Label lblName;
    private TextBox txtName;
    private Label lblDescription;
    private TextBox txtDescription;
    private Panel pnlFooter;
    private Button btnSave;
    private Button btnCancel;
    private PictureBox picHeader;
    private Label lblSubtitle;
    private Label lblCodeHint;
    private Label lblNameHint;
    private Label lblSortIndex;
    private Label lblSortIndexTitle;
    private CheckBox chkIsSystem;
    private CheckBox chkIsAccHelper;
    private Label lblFlagsHint;
    private CheckBox chkHasVat;
    private CheckBox chkIsActive;
    private Label lblVatSide;
    /// <summary>
    /// Its item order, set in InitializeComponent, is the mapping both SelectedVatSide and
    /// LoadDocTypeData depend on.
    /// </summary>
    private CustomComboBox cmbVatSide;

    /// <summary>
    /// Disposes the component container, if there is one, before the base form releases its own
    /// resources.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the layout and wires btnSave, btnCancel and the Load event. The cmbVatSide items
    /// None, Debit, Credit fix the index-to-side mapping, and the two flag check boxes start
    /// disabled here.
    /// </summary>
    private void InitializeComponent()
    {
        pnlHead = new Panel();
        picHeader = new PictureBox();
        lblTitle = new Label();
        lblSubtitle = new Label();
        pnlBody = new Panel();
        lblSortIndexTitle = new Label();
        lblSortIndex = new Label();
        lblNameHint = new Label();
        lblCodeHint = new Label();
        lblCode = new Label();
        txtCode = new TextBox();
        lblName = new Label();
        txtName = new TextBox();
        lblDescription = new Label();
        chkIsSystem = new CheckBox();
        chkIsAccHelper = new CheckBox();
        lblFlagsHint = new Label();
        txtDescription = new TextBox();
        chkHasVat = new CheckBox();
        lblVatSide = new Label();
        cmbVatSide = new CustomComboBox();
        chkIsActive = new CheckBox();
        pnlFooter = new Panel();
        btnSave = new Button();
        btnCancel = new Button();
        pnlHead.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)picHeader).BeginInit();
        pnlBody.SuspendLayout();
        pnlFooter.SuspendLayout();
        SuspendLayout();
        // 
        // pnlHead
        // 
        pnlHead.BackColor = Color.FromArgb(232, 240, 242);
        pnlHead.Controls.Add(picHeader);
        pnlHead.Controls.Add(lblTitle);
        pnlHead.Controls.Add(lblSubtitle);
        pnlHead.Dock = DockStyle.Top;
        pnlHead.Font = new Font("Tahoma", 9.2f);
        pnlHead.ForeColor = Color.FromArgb(26, 46, 53);
        pnlHead.Location = new Point(0, 0);
        pnlHead.Name = "pnlHead";
        pnlHead.Size = new Size(550, 74);
        pnlHead.TabIndex = 0;
        // 
        // picHeader
        // 
        picHeader.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        picHeader.BackColor = Color.FromArgb(232, 240, 242);
        picHeader.Font = new Font("Tahoma", 9.2f);
        picHeader.ForeColor = Color.FromArgb(26, 46, 53);
        picHeader.Image = Properties.Resources.Add_32x32;
        picHeader.Location = new Point(490, 12);
        picHeader.Name = "picHeader";
        picHeader.Size = new Size(48, 48);
        picHeader.SizeMode = PictureBoxSizeMode.StretchImage;
        picHeader.TabIndex = 2;
        picHeader.TabStop = false;
        // 
        // lblTitle
        // 
        lblTitle.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblTitle.AutoSize = true;
        lblTitle.BackColor = Color.Transparent;
        lblTitle.Font = new Font("Tahoma", 9.2f);
        lblTitle.ForeColor = Color.FromArgb(26, 46, 53);
        lblTitle.Location = new Point(369, 18);
        lblTitle.Name = "lblTitle";
        lblTitle.Size = new Size(115, 16);
        lblTitle.TabIndex = 0;
        lblTitle.Text = "Document type";
        lblTitle.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // lblSubtitle
        // 
        lblSubtitle.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblSubtitle.AutoSize = true;
        lblSubtitle.BackColor = Color.Transparent;
        lblSubtitle.Font = new Font("Tahoma", 9.2f);
        lblSubtitle.ForeColor = Color.FromArgb(26, 46, 53);
        lblSubtitle.Location = new Point(320, 44);
        lblSubtitle.Name = "lblSubtitle";
        lblSubtitle.Size = new Size(164, 16);
        lblSubtitle.TabIndex = 1;
        lblSubtitle.Text = "Document type details";
        lblSubtitle.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // pnlBody
        // 
        pnlBody.BackColor = Color.FromArgb(232, 240, 242);
        pnlBody.Controls.Add(lblSortIndexTitle);
        pnlBody.Controls.Add(lblSortIndex);
        pnlBody.Controls.Add(lblNameHint);
        pnlBody.Controls.Add(lblCodeHint);
        pnlBody.Controls.Add(lblCode);
        pnlBody.Controls.Add(txtCode);
        pnlBody.Controls.Add(lblName);
        pnlBody.Controls.Add(txtName);
        pnlBody.Controls.Add(lblDescription);
        pnlBody.Controls.Add(chkIsSystem);
        pnlBody.Controls.Add(chkIsAccHelper);
        pnlBody.Controls.Add(lblFlagsHint);
        pnlBody.Controls.Add(txtDescription);
        pnlBody.Controls.Add(chkHasVat);
        pnlBody.Controls.Add(lblVatSide);
        pnlBody.Controls.Add(cmbVatSide);
        pnlBody.Controls.Add(chkIsActive);
        pnlBody.Dock = DockStyle.Fill;
        pnlBody.Font = new Font("Tahoma", 9.2f);
        pnlBody.ForeColor = Color.FromArgb(26, 46, 53);
        pnlBody.Location = new Point(0, 74);
        pnlBody.Name = "pnlBody";
        pnlBody.Padding = new Padding(20, 20, 20, 10);
        pnlBody.Size = new Size(550, 327);
        pnlBody.TabIndex = 1;
        // 
        // lblSortIndexTitle
        // 
        lblSortIndexTitle.AutoSize = true;
        lblSortIndexTitle.BackColor = Color.Transparent;
        lblSortIndexTitle.Font = new Font("Tahoma", 9.2f);
        lblSortIndexTitle.ForeColor = Color.FromArgb(26, 46, 53);
        lblSortIndexTitle.Location = new Point(445, 18);
        lblSortIndexTitle.Name = "lblSortIndexTitle";
        lblSortIndexTitle.Size = new Size(99, 16);
        lblSortIndexTitle.TabIndex = 11;
        lblSortIndexTitle.Text = "Sort index:";
        lblSortIndexTitle.TextAlign = ContentAlignment.MiddleRight;
        // 
        // lblSortIndex
        // 
        lblSortIndex.BackColor = Color.Transparent;
        lblSortIndex.Font = new Font("Tahoma", 9.2f);
        lblSortIndex.ForeColor = Color.FromArgb(26, 46, 53);
        lblSortIndex.Location = new Point(356, 15);
        lblSortIndex.Name = "lblSortIndex";
        lblSortIndex.Size = new Size(87, 22);
        lblSortIndex.TabIndex = 10;
        lblSortIndex.Text = "0";
        lblSortIndex.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // lblNameHint
        // 
        lblNameHint.AutoSize = true;
        lblNameHint.BackColor = Color.Transparent;
        lblNameHint.Font = new Font("Tahoma", 9.2f);
        lblNameHint.ForeColor = Color.FromArgb(26, 46, 53);
        lblNameHint.Location = new Point(260, 132);
        lblNameHint.Name = "lblNameHint";
        lblNameHint.Size = new Size(183, 16);
        lblNameHint.TabIndex = 9;
        lblNameHint.Text = "The name must be unique.";
        // 
        // lblCodeHint
        // 
        lblCodeHint.AutoSize = true;
        lblCodeHint.BackColor = Color.Transparent;
        lblCodeHint.Font = new Font("Tahoma", 9.2f);
        lblCodeHint.ForeColor = Color.FromArgb(26, 46, 53);
        lblCodeHint.Location = new Point(147, 72);
        lblCodeHint.Name = "lblCodeHint";
        lblCodeHint.Size = new Size(296, 16);
        lblCodeHint.TabIndex = 8;
        lblCodeHint.Text = "The code must be unique and cannot be changed later.";
        // 
        // lblCode
        // 
        lblCode.AutoSize = true;
        lblCode.BackColor = Color.Transparent;
        lblCode.Font = new Font("Tahoma", 9.2f);
        lblCode.ForeColor = Color.FromArgb(26, 46, 53);
        lblCode.Location = new Point(447, 50);
        lblCode.Name = "lblCode";
        lblCode.Size = new Size(47, 16);
        lblCode.TabIndex = 0;
        lblCode.Text = "Code:";
        lblCode.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtCode
        // 
        txtCode.BackColor = SystemColors.Window;
        txtCode.BorderStyle = BorderStyle.None;
        txtCode.Font = new Font("Tahoma", 9.2f);
        txtCode.ForeColor = Color.FromArgb(26, 46, 53);
        txtCode.Location = new Point(119, 47);
        txtCode.Name = "txtCode";
        txtCode.RightToLeft = RightToLeft.No;
        txtCode.Size = new Size(324, 15);
        txtCode.TabIndex = 1;
        // 
        // lblName
        // 
        lblName.AutoSize = true;
        lblName.BackColor = Color.Transparent;
        lblName.Font = new Font("Tahoma", 9.2f);
        lblName.ForeColor = Color.FromArgb(26, 46, 53);
        lblName.Location = new Point(447, 110);
        lblName.Name = "lblName";
        lblName.Size = new Size(79, 16);
        lblName.TabIndex = 2;
        lblName.Text = "Name:";
        lblName.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtName
        // 
        txtName.BackColor = SystemColors.Window;
        txtName.BorderStyle = BorderStyle.None;
        txtName.Font = new Font("Tahoma", 9.2f);
        txtName.ForeColor = Color.FromArgb(26, 46, 53);
        txtName.Location = new Point(19, 107);
        txtName.Name = "txtName";
        txtName.Size = new Size(424, 15);
        txtName.TabIndex = 3;
        // 
        // lblDescription
        // 
        lblDescription.AutoSize = true;
        lblDescription.BackColor = Color.Transparent;
        lblDescription.Font = new Font("Tahoma", 9.2f);
        lblDescription.ForeColor = Color.FromArgb(26, 46, 53);
        lblDescription.Location = new Point(447, 218);
        lblDescription.Name = "lblDescription";
        lblDescription.Size = new Size(61, 16);
        lblDescription.TabIndex = 6;
        lblDescription.Text = "Description:";
        lblDescription.TextAlign = ContentAlignment.MiddleRight;
        // 
        // chkIsSystem
        // 
        chkIsSystem.AutoSize = true;
        chkIsSystem.BackColor = Color.Transparent;
        chkIsSystem.Enabled = false;
        chkIsSystem.Font = new Font("Tahoma", 9.2f);
        chkIsSystem.ForeColor = Color.FromArgb(26, 46, 53);
        chkIsSystem.Location = new Point(193, 294);
        chkIsSystem.Name = "chkIsSystem";
        chkIsSystem.Size = new Size(84, 20);
        chkIsSystem.TabIndex = 12;
        chkIsSystem.Text = "System";
        chkIsSystem.UseVisualStyleBackColor = false;
        // 
        // chkIsAccHelper
        // 
        chkIsAccHelper.AutoSize = true;
        chkIsAccHelper.BackColor = Color.Transparent;
        chkIsAccHelper.Enabled = false;
        chkIsAccHelper.Font = new Font("Tahoma", 9.2f);
        chkIsAccHelper.ForeColor = Color.FromArgb(26, 46, 53);
        chkIsAccHelper.Location = new Point(110, 294);
        chkIsAccHelper.Name = "chkIsAccHelper";
        chkIsAccHelper.Size = new Size(64, 20);
        chkIsAccHelper.TabIndex = 13;
        chkIsAccHelper.Text = "User";
        chkIsAccHelper.UseVisualStyleBackColor = false;
        // 
        // lblFlagsHint
        // 
        lblFlagsHint.AutoSize = true;
        lblFlagsHint.BackColor = Color.Transparent;
        lblFlagsHint.Font = new Font("Tahoma", 9.2f);
        lblFlagsHint.ForeColor = Color.FromArgb(26, 46, 53);
        lblFlagsHint.Location = new Point(292, 296);
        lblFlagsHint.Name = "lblFlagsHint";
        lblFlagsHint.Size = new Size(219, 16);
        lblFlagsHint.TabIndex = 14;
        lblFlagsHint.Text = "Type of definition:";
        // 
        // txtDescription
        // 
        txtDescription.BackColor = SystemColors.Window;
        txtDescription.BorderStyle = BorderStyle.None;
        txtDescription.Font = new Font("Tahoma", 9.2f);
        txtDescription.ForeColor = Color.FromArgb(26, 46, 53);
        txtDescription.Location = new Point(19, 216);
        txtDescription.Multiline = true;
        txtDescription.Name = "txtDescription";
        txtDescription.Size = new Size(424, 58);
        txtDescription.TabIndex = 7;
        // 
        // chkHasVat
        // 
        chkHasVat.AutoSize = true;
        chkHasVat.BackColor = Color.Transparent;
        chkHasVat.Font = new Font("Tahoma", 9.2f);
        chkHasVat.ForeColor = Color.FromArgb(26, 46, 53);
        chkHasVat.Location = new Point(387, 174);
        chkHasVat.Name = "chkHasVat";
        chkHasVat.RightToLeft = RightToLeft.No;
        chkHasVat.Size = new Size(151, 20);
        chkHasVat.TabIndex = 16;
        chkHasVat.Text = "Has VAT";
        chkHasVat.UseVisualStyleBackColor = false;
        // 
        // lblVatSide
        // 
        lblVatSide.AutoSize = true;
        lblVatSide.BackColor = Color.Transparent;
        lblVatSide.Font = new Font("Tahoma", 9.2f);
        lblVatSide.ForeColor = Color.FromArgb(26, 46, 53);
        lblVatSide.Location = new Point(215, 175);
        lblVatSide.Name = "lblVatSide";
        lblVatSide.Size = new Size(139, 16);
        lblVatSide.TabIndex = 17;
        lblVatSide.Text = "Default VAT side:";
        lblVatSide.TextAlign = ContentAlignment.MiddleRight;
        // 
        // cmbVatSide
        // 
        cmbVatSide.BackColor = Color.FromArgb(255, 255, 255);
        cmbVatSide.DrawMode = DrawMode.OwnerDrawFixed;
        cmbVatSide.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbVatSide.FlatStyle = FlatStyle.Flat;
        cmbVatSide.Font = new Font("Tahoma", 9.2f);
        cmbVatSide.ForeColor = Color.FromArgb(26, 46, 53);
        cmbVatSide.IntegralHeight = false;
        cmbVatSide.ItemHeight = 19;
        cmbVatSide.Items.AddRange(new object[] { "None", "Debit", "Credit" });
        cmbVatSide.Location = new Point(19, 172);
        cmbVatSide.MaxDropDownItems = 15;
        cmbVatSide.Name = "cmbVatSide";
        cmbVatSide.Size = new Size(190, 25);
        cmbVatSide.TabIndex = 18;
        // 
        // chkIsActive
        // 
        chkIsActive.AutoSize = true;
        chkIsActive.BackColor = Color.Transparent;
        chkIsActive.Checked = true;
        chkIsActive.CheckState = CheckState.Checked;
        chkIsActive.Font = new Font("Tahoma", 9.2f);
        chkIsActive.ForeColor = Color.FromArgb(26, 46, 53);
        chkIsActive.Location = new Point(19, 17);
        chkIsActive.Name = "chkIsActive";
        chkIsActive.RightToLeft = RightToLeft.No;
        chkIsActive.Size = new Size(55, 20);
        chkIsActive.TabIndex = 20;
        chkIsActive.Text = "Active";
        chkIsActive.UseVisualStyleBackColor = false;
        // 
        // pnlFooter
        // 
        pnlFooter.BackColor = Color.FromArgb(232, 240, 242);
        pnlFooter.Controls.Add(btnSave);
        pnlFooter.Controls.Add(btnCancel);
        pnlFooter.Dock = DockStyle.Bottom;
        pnlFooter.Font = new Font("Tahoma", 9.2f);
        pnlFooter.ForeColor = Color.FromArgb(26, 46, 53);
        pnlFooter.Location = new Point(0, 401);
        pnlFooter.Name = "pnlFooter";
        pnlFooter.Padding = new Padding(20, 10, 20, 10);
        pnlFooter.Size = new Size(550, 60);
        pnlFooter.TabIndex = 2;
        // 
        // btnSave
        // 
        btnSave.BackColor = Color.FromArgb(127, 179, 201);
        btnSave.FlatAppearance.BorderSize = 0;
        btnSave.FlatStyle = FlatStyle.Flat;
        btnSave.Font = new Font("Tahoma", 9.2f);
        btnSave.ForeColor = Color.FromArgb(26, 46, 53);
        btnSave.Location = new Point(145, 13);
        btnSave.Name = "btnSave";
        btnSave.Size = new Size(108, 31);
        btnSave.TabIndex = 0;
        btnSave.Text = MessageLanguage.Save;
        btnSave.UseVisualStyleBackColor = false;
        btnSave.Click += btnSave_Click;
        // 
        // btnCancel
        // 
        btnCancel.BackColor = Color.FromArgb(127, 179, 201);
        btnCancel.FlatAppearance.BorderSize = 0;
        btnCancel.FlatStyle = FlatStyle.Flat;
        btnCancel.Font = new Font("Tahoma", 9.2f);
        btnCancel.ForeColor = Color.FromArgb(26, 46, 53);
        btnCancel.Location = new Point(19, 13);
        btnCancel.Name = "btnCancel";
        btnCancel.Size = new Size(108, 31);
        btnCancel.TabIndex = 1;
        btnCancel.Text = "Cancel";
        btnCancel.UseVisualStyleBackColor = false;
        btnCancel.Click += btnCancel_Click;
        // 
        // FrmAccDocType
        // 
        AutoScaleDimensions = new SizeF(96f, 96f);
        AutoScaleMode = AutoScaleMode.Dpi;
        ClientSize = new Size(550, 461);
        Controls.Add(pnlBody);
        Controls.Add(pnlFooter);
        Controls.Add(pnlHead);
        Font = new Font("Tahoma", 10f);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        MinimizeBox = false;
        MinimumFormSize = new Size(566, 500);
        MinimumSize = new Size(566, 500);
        Name = "FrmAccDocType";
        StartPosition = FormStartPosition.CenterParent;
        Text = MessageLanguage.NewFormName;
        Load += FrmAccDocType_Load;
        pnlHead.ResumeLayout(false);
        pnlHead.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)picHeader).EndInit();
        pnlBody.ResumeLayout(false);
        pnlBody.PerformLayout();
        pnlFooter.ResumeLayout(false);
        ResumeLayout(false);
    }
}
