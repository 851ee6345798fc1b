/*
 * Shows a dialog that asks for a template name and an optional description and returns them to the
 * caller; it does not save the template itself. Save trims the name, checks that it is not empty
 * and is at most 200 characters, then queries AccDocTemplates for the same name in the session's
 * company and branch. Only when every check passes are TemplateName and TemplateDescription set
 * and the dialog closed with OK. The caller should read them only after an OK result.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Acc.AccDocTemplate;

public class FrmAccDocTemplateSaveAs : BaseForm
{
    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    public string TemplateName { get; private set; } = string.Empty;
    public string? TemplateDescription { get; private set; }

    private System.ComponentModel.IContainer? components = null;
    private Label lblName = null!;
    private TextBox txtName = null!;
    private Label lblDescription = null!;
    private TextBox txtDescription = null!;
    private Button btnSave = null!;
    private Button btnCancel = null!;

    public FrmAccDocTemplateSaveAs(IDbContextFactory<DBContext> dbContextFactory)
    {
        InitializeComponent();
        _dbContextFactory = dbContextFactory;
    }

    private void btnSave_Click(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(async () =>
        {
            // The trimmed value is used both for the duplicate query and as the returned name, so
            // "  Sales " is checked and returned as "Sales".
            var name = txtName.Text?.Trim() ?? string.Empty;

            if (string.IsNullOrWhiteSpace(name))
            {
                CustomMessageBox.Show(LangUI.Message_EnterName, LangUI.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtName.Focus();
                return;
            }

            // Same limit as txtName.MaxLength.
            if (name.Length > 200)
            {
                CustomMessageBox.Show(LangUI.Message_NameTooLong, LangUI.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtName.Focus();
                return;
            }

            try
            {
                await using var dbContext = await _dbContextFactory.CreateDbContextAsync();
                // Uniqueness is scoped to the current company and branch, so the same name may
                // exist in another branch.
                var exists = await dbContext.AccDocTemplates.AnyAsync(t =>
                    t.CompanyId == Session.Current.CompanyId &&
                    t.BranchId == Session.Current.BranchId &&
                    t.Name == name);

                if (exists)
                {
                    CustomMessageBox.Show(LangUI.Message_NameDuplicate, LangUI.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    txtName.Focus();
                    txtName.SelectAll();
                    return;
                }
            }
            catch (Exception ex)
            {
                // A failed query keeps the dialog open with no result set, rather than letting a
                // possible duplicate through.
                AppLogger.LogError(ex, LangUI.Message_ValidationError);
                CustomMessageBox.Show(LangUI.SaveError + ex.Message, LangUI.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            TemplateName = name;
            // A blank or whitespace-only description becomes null; otherwise it is trimmed.
            TemplateDescription = string.IsNullOrWhiteSpace(txtDescription.Text) ? null : txtDescription.Text.Trim();
            DialogResult = DialogResult.OK;
            Close();
        }, LangUI.Error);
    }

    private void btnCancel_Click(object? sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// AcceptButton is btnSave, so Enter runs the same validation as clicking Save.
    /// </summary>
    private void InitializeComponent()
    {
        lblName = new Label();
        txtName = new TextBox();
        lblDescription = new Label();
        txtDescription = new TextBox();
        btnSave = new Button();
        btnCancel = new Button();
        SuspendLayout();
        // 
        // lblName
        // 
        lblName.AutoSize = true;
        lblName.BackColor = Color.Transparent;
        lblName.Font = new Font("Tahoma", 9.2f);
        lblName.ForeColor = Color.FromArgb(26, 46, 53);
        lblName.Location = new Point(31, 30);
        lblName.Name = "lblName";
        lblName.Size = new Size(64, 22);
        lblName.TabIndex = 0;
        lblName.Text = "Name:";
        // 
        // txtName
        // 
        txtName.BackColor = Color.FromArgb(255, 255, 255);
        txtName.BorderStyle = BorderStyle.None;
        txtName.Font = new Font("Tahoma", 9.2f);
        txtName.ForeColor = Color.FromArgb(26, 46, 53);
        txtName.Location = new Point(120, 30);
        txtName.MaxLength = 200;
        txtName.Name = "txtName";
        txtName.Size = new Size(380, 22);
        txtName.TabIndex = 1;
        // 
        // lblDescription
        // 
        lblDescription.AutoSize = true;
        lblDescription.BackColor = Color.Transparent;
        lblDescription.Font = new Font("Tahoma", 9.2f);
        lblDescription.ForeColor = Color.FromArgb(26, 46, 53);
        lblDescription.Location = new Point(31, 72);
        lblDescription.Name = "lblDescription";
        lblDescription.Size = new Size(34, 22);
        lblDescription.TabIndex = 2;
        lblDescription.Text = "Description:";
        // 
        // txtDescription
        // 
        txtDescription.BackColor = Color.FromArgb(255, 255, 255);
        txtDescription.BorderStyle = BorderStyle.None;
        txtDescription.Font = new Font("Tahoma", 9.2f);
        txtDescription.ForeColor = Color.FromArgb(26, 46, 53);
        txtDescription.Location = new Point(120, 72);
        txtDescription.MaxLength = 500;
        txtDescription.Multiline = true;
        txtDescription.Name = "txtDescription";
        txtDescription.Size = new Size(380, 80);
        txtDescription.TabIndex = 3;
        // 
        // btnSave
        // 
        btnSave.BackColor = Color.FromArgb(168, 203, 216);
        btnSave.FlatAppearance.BorderSize = 0;
        btnSave.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnSave.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnSave.FlatStyle = FlatStyle.Flat;
        btnSave.Font = new Font("Tahoma", 9.2f);
        btnSave.ForeColor = Color.FromArgb(26, 46, 53);
        btnSave.Location = new Point(278, 180);
        btnSave.Name = "btnSave";
        btnSave.Size = new Size(100, 27);
        btnSave.TabIndex = 4;
        btnSave.Text = "Save";
        btnSave.UseVisualStyleBackColor = false;
        btnSave.Click += btnSave_Click;
        // 
        // btnCancel
        // 
        btnCancel.BackColor = Color.FromArgb(168, 203, 216);
        btnCancel.FlatAppearance.BorderSize = 0;
        btnCancel.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnCancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnCancel.FlatStyle = FlatStyle.Flat;
        btnCancel.Font = new Font("Tahoma", 9.2f);
        btnCancel.ForeColor = Color.FromArgb(26, 46, 53);
        btnCancel.Location = new Point(388, 180);
        btnCancel.Name = "btnCancel";
        btnCancel.Size = new Size(100, 27);
        btnCancel.TabIndex = 5;
        btnCancel.Text = "Cancel";
        btnCancel.UseVisualStyleBackColor = false;
        btnCancel.Click += btnCancel_Click;
        // 
        // FrmAccDocTemplateSaveAs
        // 
        AcceptButton = btnSave;
        AutoScaleDimensions = new SizeF(96f, 96f);
        AutoScaleMode = AutoScaleMode.Dpi;
        BackgroundImageLayout = ImageLayout.None;
        ClientSize = new Size(534, 232);
        Controls.Add(btnCancel);
        Controls.Add(btnSave);
        Controls.Add(txtDescription);
        Controls.Add(lblDescription);
        Controls.Add(txtName);
        Controls.Add(lblName);
        Font = new Font("Tahoma", 9.2f, FontStyle.Regular, GraphicsUnit.Point, 178);
        MinimumFormSize = new Size(550, 240);
        MinimumSize = new Size(550, 240);
        Name = "FrmAccDocTemplateSaveAs";
        Text = "Save Template As";
        ResumeLayout(false);
        PerformLayout();
    }
}
