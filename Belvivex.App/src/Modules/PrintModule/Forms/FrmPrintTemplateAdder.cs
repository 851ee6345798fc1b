/*
 * Shows a dialog that adds a print template for one form, or renames and redescribes an existing
 * one. The constructor copies the caller's values into the controls and hides the save button when
 * print_write is not granted. On save, CreateTemplateAsync checks the name and opens its own
 * context and transaction. If Default is checked, it clears the form's current defaults. It then
 * writes a blank FastReport layout to a temp file and either updates the matching row or inserts a
 * new row holding those bytes. After committing, it closes with OK. Any failure rolls back, is
 * logged and is shown, and the temp file is removed afterwards.
 */
using FastReport;
using FastReport.Utils;
using Belvivex.App.Forms.Common;
using Belvivex.App.Properties;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;
using System.Data;

namespace Belvivex.App.Modules.PrintModule.Forms;

/// <summary>
/// Add/edit dialog for one form's print template; saves name, description and default flag, and
/// keeps one default per form.
/// </summary>
public class FrmPrintTemplateAdder : BaseForm
{
    /// <summary>
    /// Each save attempt creates and disposes its own context, so the dialog holds no tracked
    /// entities between clicks.
    /// </summary>
    private readonly IDbContextFactory<Core.Data.DBContext> _dbFactory;
    private readonly bool _isEditMode;
    /// <summary>
    /// Scopes both the default-clearing query and new rows; left at its default, both use an empty
    /// form name.
    /// </summary>
    private readonly string _formName;
    private readonly string _initialTemplateName;
    /// <summary>
    /// Updating needs both this and _isEditMode; with isEditMode true but an id of 0, a new row is
    /// inserted instead.
    /// </summary>
    private readonly long _templateId;
    private readonly string _initialDescription;
    private readonly bool _isInitialDefault;

    private System.ComponentModel.IContainer components = null;
    private Label lblTemplateName;
    private TextBox txtTemplateName;
    private Button btnCreate;
    private Button btnCancel;
    private Label lblDescription;
    private CheckBox chkIsDefault;
    private TextBox txtDescription;

    /// <summary>
    /// GetTempFileName creates the empty file now; each save attempt overwrites it.
    /// </summary>
    private readonly string _tempFrxPath = Path.GetTempFileName();

    /// <summary>
    /// Controls are filled only after InitializeComponent, because that is where they are created.
    /// </summary>
    public FrmPrintTemplateAdder(IDbContextFactory<Core.Data.DBContext> dbFactory, bool isEditMode, long templateId, string initialTemplateName = "", string initialFormName = "", string initialDescription = "", bool isDefault = false)
    {
        InitializeComponent();
        _dbFactory = dbFactory;
        _isEditMode = isEditMode;
        _templateId = templateId;
        _formName = initialFormName;
        _initialTemplateName = initialTemplateName;
        _initialDescription = initialDescription;
        _isInitialDefault = isDefault;

        txtTemplateName.Text = _initialTemplateName;
        txtDescription.Text = _initialDescription;
        chkIsDefault.Checked = _isInitialDefault;
        this.Text = _isEditMode ? Strings.FrmPrintTemplateAdder_TitleEdit : Strings.FrmPrintTemplateAdder_TitleNew;

        ApplyPermissions();
    }

    private void ApplyPermissions()
    {
        // The button is hidden, not disabled, so saving edits also needs print_write.
        btnCreate.Visible = Dtos.Session.PermissionService.Check("print_write");
    }

    private void btnCreate_Click(object sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => CreateTemplateAsync(), nameof(btnCreate_Click));
    }

    private async Task CreateTemplateAsync()
    {
        // Whitespace-only names are rejected, but the text is saved untrimmed.
        if (string.IsNullOrWhiteSpace(txtTemplateName.Text))
        {
            CustomMessageBox.Show(Strings.FrmPrintTemplateAdder_ErrorNameEmpty, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        try
        {
            // The transaction is declared after the context, so it is disposed first when the
            // method leaves this block.
            using var db = _dbFactory.CreateDbContext();
            await using var tx = await db.Database.BeginTransactionAsync();
            try
            {
                if (chkIsDefault.Checked)
                {
                    // Clear existing defaults for this form
                    var defaults = await db.PrintTemplates.Where(t => t.RelatedFormName == _formName && t.IsDefault == true).ToListAsync();
                    // Same transaction as the save, so clearing and setting the default commit or
                    // roll back together. In edit mode the edited row is cleared here too, then
                    // set again at the IsDefault assignment below.
                    foreach (var def in defaults) def.IsDefault = false;
                }

                // 1. Generate default FRX
                using var freport = new Report();
                // Layout bytes are written only for new templates; an edit keeps the stored Data.
                freport.Save(_tempFrxPath);
                // The bytes are read in both modes, but only the insert branch stores them.
                byte[] frxData = await File.ReadAllBytesAsync(_tempFrxPath);

                // 2. Insert or Update DB Model
                if (_isEditMode && _templateId > 0)
                {
                    // If the id matches no row, nothing is updated, but the cleared defaults still
                    // commit and the success message still shows.
                    var template = await db.PrintTemplates.FindAsync(_templateId);
                    if (template != null)
                    {
                        template.Name = txtTemplateName.Text;
                        template.Description = txtDescription.Text;
                        template.IsDefault = chkIsDefault.Checked;
                        // Keep existing Data
                    }
                }
                else
                {
                    var newTemplate = new Core.Data.Models.PrintTemplates
                    {
                        RelatedFormName = _formName,
                        Name = txtTemplateName.Text,
                        Description = txtDescription.Text,
                        Data = frxData,
                        IsDefault = chkIsDefault.Checked
                    };
                    db.PrintTemplates.Add(newTemplate);
                }

                // Changes must be saved before the commit, or the transaction commits nothing.
                await db.SaveChangesAsync();
                await tx.CommitAsync();

                // The message depends on the checkbox, so a default save reads differently from a
                // plain one.
                CustomMessageBox.Show(chkIsDefault.Checked ? Strings.FrmPrintTemplateAdder_SuccessDefault : Strings.FrmPrintTemplateAdder_Success, Strings.Info, MessageBoxButtons.OK, MessageBoxIcon.Information);
                
                // DialogResult is set before Close, so a caller that checks the result can tell a
                // completed save from a cancel.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch
            {
                // Roll back, then rethrow so the outer handler logs the error and shows it.
                await tx.RollbackAsync();
                throw;
            }
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
            // The exception text is appended to the localized prefix as it is, with no separator
            // added.
            CustomMessageBox.Show(Strings.FrmPrintTemplateAdder_ErrorCreateFailed + ex.Message, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        finally
        {
            // Runs after every attempt that passes the name check, whether it succeeds or fails.
            if (File.Exists(_tempFrxPath)) File.Delete(_tempFrxPath);
        }
    }

    /// <summary>
    /// Closing here leaves DialogResult unset, so the caller does not see OK.
    /// </summary>
    private void btnCancel_Click(object sender, EventArgs e) => Close();

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Both text boxes are capped at 255 characters, and the Create button's Click handler is
    /// attached here.
    /// </summary>
    private void InitializeComponent()
    {
        lblTemplateName = new Label();
        txtTemplateName = new TextBox();
        btnCreate = new Button();
        btnCancel = new Button();
        lblDescription = new Label();
        chkIsDefault = new CheckBox();
        txtDescription = new TextBox();
        SuspendLayout();
        // 
        // lblTemplateName
        // 
        lblTemplateName.AutoSize = true;
        lblTemplateName.BackColor = Color.Transparent;
        lblTemplateName.Font = new Font("Segoe UI", 9.2f);
        lblTemplateName.ForeColor = Color.FromArgb(26, 46, 53);
        lblTemplateName.Location = new Point(47, 35);
        lblTemplateName.Margin = new Padding(4, 0, 4, 0);
        lblTemplateName.Name = "lblTemplateName";
        lblTemplateName.Size = new Size(89, 21);
        lblTemplateName.TabIndex = 0;
        lblTemplateName.Text = "Template name:";
        // 
        // txtTemplateName
        // 
        txtTemplateName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        txtTemplateName.BackColor = SystemColors.Window;
        txtTemplateName.BorderStyle = BorderStyle.None;
        txtTemplateName.Font = new Font("Segoe UI", 9.2f);
        txtTemplateName.ForeColor = Color.FromArgb(26, 46, 53);
        txtTemplateName.Location = new Point(142, 31);
        txtTemplateName.Margin = new Padding(4, 3, 4, 3);
        txtTemplateName.MaxLength = 255;
        txtTemplateName.Name = "txtTemplateName";
        txtTemplateName.Size = new Size(426, 22);
        txtTemplateName.TabIndex = 0;
        // 
        // btnCreate
        // 
        btnCreate.BackColor = Color.FromArgb(127, 179, 201);
        btnCreate.FlatAppearance.BorderSize = 0;
        btnCreate.FlatStyle = FlatStyle.Flat;
        btnCreate.Font = new Font("Segoe UI", 9.2f);
        btnCreate.ForeColor = Color.FromArgb(26, 46, 53);
        btnCreate.Location = new Point(320, 248);
        btnCreate.Margin = new Padding(4, 3, 4, 3);
        btnCreate.Name = "btnCreate";
        btnCreate.Size = new Size(114, 35);
        btnCreate.TabIndex = 2;
        btnCreate.Text = "Create";
        btnCreate.UseVisualStyleBackColor = false;
        btnCreate.Click += btnCreate_Click;
        // 
        // btnCancel
        // 
        btnCancel.BackColor = Color.FromArgb(127, 179, 201);
        btnCancel.FlatAppearance.BorderSize = 0;
        btnCancel.FlatStyle = FlatStyle.Flat;
        btnCancel.Font = new Font("Segoe UI", 9.2f);
        btnCancel.ForeColor = Color.FromArgb(26, 46, 53);
        btnCancel.Location = new Point(454, 248);
        btnCancel.Margin = new Padding(4, 3, 4, 3);
        btnCancel.Name = "btnCancel";
        btnCancel.Size = new Size(114, 35);
        btnCancel.TabIndex = 3;
        btnCancel.Text = "Cancel";
        btnCancel.UseVisualStyleBackColor = false;
        btnCancel.Click += btnCancel_Click;
        // 
        // lblDescription
        // 
        lblDescription.AutoSize = true;
        lblDescription.BackColor = Color.Transparent;
        lblDescription.Font = new Font("Segoe UI", 9.2f);
        lblDescription.ForeColor = Color.FromArgb(26, 46, 53);
        lblDescription.Location = new Point(31, 73);
        lblDescription.Margin = new Padding(4, 0, 4, 0);
        lblDescription.Name = "lblDescription";
        lblDescription.Size = new Size(106, 21);
        lblDescription.TabIndex = 4;
        lblDescription.Text = "Description:";
        // 
        // chkIsDefault
        // 
        chkIsDefault.AutoSize = true;
        chkIsDefault.BackColor = Color.Transparent;
        chkIsDefault.Font = new Font("Segoe UI", 9.2f);
        chkIsDefault.ForeColor = Color.FromArgb(26, 46, 53);
        chkIsDefault.Location = new Point(142, 210);
        chkIsDefault.Name = "chkIsDefault";
        chkIsDefault.Size = new Size(85, 25);
        chkIsDefault.TabIndex = 5;
        chkIsDefault.Text = "Default";
        chkIsDefault.UseVisualStyleBackColor = false;
        // 
        // txtDescription
        // 
        txtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        txtDescription.BackColor = SystemColors.Window;
        txtDescription.BorderStyle = BorderStyle.None;
        txtDescription.Font = new Font("Segoe UI", 9.2f);
        txtDescription.ForeColor = Color.FromArgb(26, 46, 53);
        txtDescription.Location = new Point(142, 73);
        txtDescription.Margin = new Padding(4, 3, 4, 3);
        txtDescription.MaxLength = 255;
        txtDescription.Multiline = true;
        txtDescription.Name = "txtDescription";
        txtDescription.Size = new Size(426, 119);
        txtDescription.TabIndex = 6;
        // 
        // FrmPrintTemplateAdder
        // 
        AutoScaleDimensions = new SizeF(96f, 96f);
        AutoScaleMode = AutoScaleMode.Dpi;
        ClientSize = new Size(596, 303);
        Controls.Add(txtDescription);
        Controls.Add(chkIsDefault);
        Controls.Add(lblDescription);
        Controls.Add(btnCancel);
        Controls.Add(btnCreate);
        Controls.Add(txtTemplateName);
        Controls.Add(lblTemplateName);
        Font = new Font("Segoe UI", 9.2f, FontStyle.Regular, GraphicsUnit.Point, 178);
        Margin = new Padding(4, 3, 4, 3);
        MinimumFormSize = new Size(612, 342);
        MinimumSize = new Size(612, 342);
        Name = "FrmPrintTemplateAdder";
        Text = "Print template";
        ResumeLayout(false);
        PerformLayout();
    }
}
