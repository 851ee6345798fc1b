/*
 * A Windows Forms screen for editing the label, description and active flag of custom fields,
 * scoped to the current session's company and branch. The constructor builds the controls, defines
 * the grid columns and then loads the available forms into the combo box through
 * RunWithHiddenLoading. Choosing a form loads its fields into the grid, and selecting a grid row
 * copies that row into the edit controls. Save and delete go through ICustomFieldsService, and
 * each success reloads CustomFieldsCache and then the grid. The three selection fields carry state
 * between the combo box, the grid and the save.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Services.ops;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Modules.AppSettings.Forms;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Modules.AppSettings.Forms;

/// <summary>
/// Holds no data of its own besides the current selection; every read and write goes through the
/// injected service.
/// </summary>
public class FrmManageCustomFields : BaseForm
{
    /// <summary>
    /// Used only to pass to CustomFieldsCache.ReloadAsync after a successful save or delete.
    /// </summary>
    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    private readonly ICustomFieldsService _customFieldsService;

    private System.ComponentModel.IContainer _components = null!;
    private DataGridViewTotals dgv = null!;
    private System.Windows.Forms.TextBox txtLabel = null!;
    private System.Windows.Forms.TextBox txtDescription = null!;
    private System.Windows.Forms.Button btnDelete = null!;
    private System.Windows.Forms.Button btnUpdate = null!;
    private System.Windows.Forms.Label _label1 = null!; // فرم
    private System.Windows.Forms.Label _label2 = null!; // Field انتخاب شده
    private System.Windows.Forms.Label _label3 = null!; // نام برچسب
    private System.Windows.Forms.Label _label4 = null!; // توضیحات
    private System.Windows.Forms.CheckBox chkActive = null!;
    private CustomComboBox cboForm = null!;

    /// <summary>
    /// Selection state, where an empty string means nothing is chosen; OnBtnUpdateAsync refuses to
    /// save while either the form or the field is empty.
    /// </summary>
    private string _selectedForm = string.Empty;
    /// <summary>
    /// Copied into the saved entity's RelatedFormFaName, so it must stay in step with
    /// _selectedForm.
    /// </summary>
    private string _selectedFormFaName = string.Empty;
    /// <summary>
    /// Set only from a grid row and reset by ClearFieldInfo, so saving needs a prior row selection.
    /// </summary>
    private string _selectedField = string.Empty;

    public FrmManageCustomFields(IDbContextFactory<DBContext> dbContextFactory, ICustomFieldsService customFieldsService) : base()
    {
        // Only the service is null-checked; the factory is stored as given.
        _customFieldsService = customFieldsService ?? throw new ArgumentNullException(nameof(customFieldsService));
        _dbContextFactory = dbContextFactory;
        InitializeComponent();
        // Must follow InitializeComponent, because dgv is created there.
        DgvSetup();
        this.RunWithHiddenLoading(async () => await LoadFormsAsync());
    }

    // ═══════════════════════════════════════
    //  لود فرم‌ها
    // ═══════════════════════════════════════

    private async Task LoadFormsAsync()
    {
        try
        {
            // The list is filtered by the session's company and branch ids.
            List<FormInfo> forms = await _customFieldsService.GetAvailableFormsAsync(Session.Current.CompanyId, Session.Current.BranchId);

            // Clearing also removes the two placeholder strings added in InitializeComponent; the
            // first item added next is an "all forms" entry whose empty RelatedFormName acts as a
            // sentinel.
            cboForm.Items.Clear();

            // گزینه "همه فرم‌ها"
            cboForm.Items.Add(new FormInfo
            {
                RelatedFormName = "",
                FormPersianName = "همه فرم‌ها"
            });

            foreach (FormInfo form in forms)
                cboForm.Items.Add(form);

            // After Clear the index is -1, so selecting item 0 raises SelectedIndexChanged, which
            // sees the empty sentinel and clears the grid and the edit fields.
            cboForm.SelectedIndex = 0;
        }
        catch (Exception ex)
        {
            // On failure the combo box stays empty, and the grid is never loaded.
            CustomMessageBox.Show("خطا در بارگذاری فرم‌ها: " + ex.Message);
        }
    }

    // ═══════════════════════════════════════
    //  تغییر فرم → لود فیلدها
    // ═══════════════════════════════════════

    private void CboForm_SelectedIndexChanged(object? sender, EventArgs e)
    {
        // Both the "all forms" sentinel and any item that is not a FormInfo fall to the else
        // branch.
        if (cboForm.SelectedItem is FormInfo selected && !string.IsNullOrEmpty(selected.RelatedFormName))
        {
            _selectedForm = selected.RelatedFormName;
            _selectedFormFaName = selected.FormPersianName;
            EventHandlerExtensions.RunSafe(DgvLoadAsync);
        }
        else
        {
            _selectedForm = string.Empty;
            _selectedFormFaName = string.Empty;
            dgv.DataSource = null;
            ClearFieldInfo();
        }
    }

    // ═══════════════════════════════════════
    //  انتخاب فیلد
    // ═══════════════════════════════════════

    private void Dgv_SelectionChanged(object? sender, EventArgs e)
    {
        // The cast yields null when there is no current row or when DataSource is null, and the
        // edit controls then keep their values.
        var row = dgv.CurrentRow?.DataBoundItem as FormsCustomFields;
        if (row is not null)
        {
            _selectedField = row.FieldName;
            _label2.Font = Session.FontNormalBold;
            _label2.Text = row.RelatedFormFaName + " —> " + row.FieldName;
            txtLabel.Text = row.LabelText;
            txtDescription.Text = row.Description;
            chkActive.Checked = row.IsActive;
        }
    }

    // ═══════════════════════════════════════
    //  پاک کردن اطلاعات فیلد
    // ═══════════════════════════════════════

    private void ClearFieldInfo()
    {
        // Clears the field name, so a save is rejected until another row is picked; chkActive is
        // not reset here.
        _selectedField = string.Empty;
        _label2.Text = BaseMessages.SelectField;
        txtLabel.Text = "";
        txtDescription.Text = "";
    }

    // ═══════════════════════════════════════
    //  تنظیم جدول
    // ═══════════════════════════════════════

    private void DgvSetup()
    {
        // With AutoGenerateColumns off, only the five columns below are shown, each bound to an
        // entity property through DataPropertyName.
        dgv.AutoGenerateColumns = false;
        dgv.Columns.Clear();
        dgv.ReadOnly = true;
        dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

        dgv.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = nameof(FormsCustomFields.RelatedFormFaName),
            DataPropertyName = nameof(FormsCustomFields.RelatedFormFaName),
            HeaderText = "فرم مربوطه",
            Width = 200,
            ReadOnly = true
        });

        dgv.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = nameof(FormsCustomFields.FieldName),
            DataPropertyName = nameof(FormsCustomFields.FieldName),
            HeaderText = "نام فیلد اصلی",
            Width = 100,
            ReadOnly = true
        });

        dgv.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = nameof(FormsCustomFields.LabelText),
            DataPropertyName = nameof(FormsCustomFields.LabelText),
            HeaderText = "نام دلخواه فیلد",
            Width = 150,
            ReadOnly = true
        });

        // This column has no Name, so it can be reached only by index.
        dgv.Columns.Add(new DataGridViewCheckBoxColumn
        {
            DataPropertyName = nameof(FormsCustomFields.IsActive),
            HeaderText = "فعال",
            Width = 60,
            ReadOnly = true
        });

        // Fill lets the description column take whatever width the other columns leave.
        dgv.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = nameof(FormsCustomFields.Description),
            DataPropertyName = nameof(FormsCustomFields.Description),
            HeaderText = "توضیحات",
            Width = 200,
            ReadOnly = true,
            AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill
        });
    }

    // ═══════════════════════════════════════
    //  لود اطلاعات جدول
    // ═══════════════════════════════════════

    private async Task DgvLoadAsync()
    {
        try
        {
            // Delete and update also call this method, so the guard keeps the grid empty when no
            // specific form is chosen.
            if (string.IsNullOrEmpty(_selectedForm))
            {
                // "همه فرم‌ها" انتخاب شده
                dgv.DataSource = null;
            }
            else
            {
                // فرم خاص انتخاب شده
                var data = await _customFieldsService.GetByFormAsync(_selectedForm, Session.Current.CompanyId, Session.Current.BranchId);
                // An empty result leaves the grid without rows, and the edit controls are then
                // cleared so they show nothing stale.
                dgv.DataSource = data;

                // اگر هیچ فیلدی برای این فرم اضافه نشده
                if (data.Count == 0)
                    ClearFieldInfo();
            }
        }
        catch (Exception ex)
        {
            // On failure the grid keeps its previous DataSource.
            CustomMessageBox.Show($"{BaseMessages.ErrCustomFieldsLoad}{ex.Message}");
        }
    }

    private void BtnUpdate_Click(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(OnBtnUpdateAsync);
    }

    private void BtnClose_Click(object? sender, EventArgs e)
    {
        Close();
    }

    private void BtnDelete_Click(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(OnBtnDeleteAsync);
    }

    // ═══════════════════════════════════════
    //  حذف فیلد
    // ═══════════════════════════════════════

    private async Task OnBtnDeleteAsync()
    {
        // Delete uses the Id of the grid's current row, not _selectedField.
        var row = dgv.CurrentRow?.DataBoundItem as FormsCustomFields;
        if (row is null)
        {
            CustomMessageBox.Show(BaseMessages.SelectFieldForDelete);
            return;
        }

        // Anything other than Yes cancels the deletion before the service is called.
        if (System.Windows.Forms.MessageBox.Show(
            BaseMessages.DeleteFieldConfirm,
            BaseMessages.ConfirmDelete,
            MessageBoxButtons.YesNo) != DialogResult.Yes)
            return;

        var result = await _customFieldsService.DeleteAsync(row.Id);
        if (result)
        {
            // The cache is reloaded before the grid, and only when DeleteAsync reports success.
            await CustomFieldsCache.ReloadAsync(_dbContextFactory);
            CustomMessageBox.Show(BaseMessages.FieldDeleted);
            await DgvLoadAsync();
            // Runs after the reload, so the deleted row's text does not stay in the edit controls.
            ClearFieldInfo();
        }
        else
            CustomMessageBox.Show(BaseMessages.ErrDeleteField);
    }

    // ═══════════════════════════════════════
    //  ذخیره فیلد
    // ═══════════════════════════════════════

    private async Task OnBtnUpdateAsync()
    {
        try
        {
            // Checked first because the entity below reads CompanyId and BranchId from the
            // session.
            if (Session.Current is null)
            {
                CustomMessageBox.Show(BaseMessages.NotLoggedIn);
                return;
            }

            if (string.IsNullOrWhiteSpace(_selectedForm) || string.IsNullOrWhiteSpace(_selectedField))
            {
                CustomMessageBox.Show(BaseMessages.ChooseFormAndField);
                return;
            }

            // The entity carries no Id; it is identified only by company, branch, form name and
            // field name, so matching it to an existing record is left to SaveAsync.
            var entity = new FormsCustomFields
            {
                CompanyId = Session.Current.CompanyId,
                BranchId = Session.Current.BranchId,
                RelatedFormName = _selectedForm,
                RelatedFormFaName = _selectedFormFaName,
                FieldName = _selectedField,
                LabelText = txtLabel.Text.Trim(),
                Description = txtDescription.Text.Trim(),
                IsActive = chkActive.Checked
            };

            // A false result and a thrown exception both end in the ErrSaveField message; the
            // catch adds the exception text.
            var result = await _customFieldsService.SaveAsync(entity);
            if (result)
            {
                await CustomFieldsCache.ReloadAsync(_dbContextFactory);
                CustomMessageBox.Show(BaseMessages.FieldEditSaved);
                // The grid is reloaded from the service, so it shows the saved values instead of
                // the local entity.
                await DgvLoadAsync();
            }
            else
                CustomMessageBox.Show(BaseMessages.ErrSaveField);
        }
        catch (Exception ex)
        {
            CustomMessageBox.Show(BaseMessages.ErrSaveField + ex.Message);
        }
    }

    // ═══════════════════════════════════════
    //  آزاد سازی رابط کاربری
    // ═══════════════════════════════════════

    protected override void Dispose(bool disposing)
    {
        // _components is never assigned in InitializeComponent, so the null check is what keeps
        // this from failing.
        if (disposing && _components is not null)
            _components.Dispose();
        base.Dispose(disposing);
    }

    // ═══════════════════════════════════════
    //  طراحی رابط کاربری
    // ═══════════════════════════════════════

    private void InitializeComponent()
    {
        DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
        dgv = new DataGridViewTotals();
        txtLabel = new System.Windows.Forms.TextBox();
        txtDescription = new System.Windows.Forms.TextBox();
        cboForm = new CustomComboBox();
        btnDelete = new System.Windows.Forms.Button();
        btnUpdate = new System.Windows.Forms.Button();
        _label1 = new System.Windows.Forms.Label();
        _label2 = new System.Windows.Forms.Label();
        _label3 = new System.Windows.Forms.Label();
        _label4 = new System.Windows.Forms.Label();
        chkActive = new System.Windows.Forms.CheckBox();
        ((System.ComponentModel.ISupportInitialize)dgv).BeginInit();
        SuspendLayout();
        // 
        // dgv
        // 
        dgv.AllowUserToOrderColumns = true;
        dgv.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        dgv.BackgroundColor = Color.FromArgb(168, 203, 216);
        dgv.BorderStyle = BorderStyle.None;
        dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle1.BackColor = Color.FromArgb(143, 184, 200);
        dataGridViewCellStyle1.Font = new Font(Program.CurrentFontName, 8.28F, FontStyle.Bold);
        dataGridViewCellStyle1.ForeColor = Color.Black;
        dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
        dgv.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
        dgv.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
        dataGridViewCellStyle2.Font = new Font(Program.CurrentFontName, 9.2F);
        dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
        dataGridViewCellStyle2.SelectionBackColor = Color.FromArgb(115, 206, 225);
        dataGridViewCellStyle2.SelectionForeColor = Color.FromArgb(26, 46, 53);
        dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
        dgv.DefaultCellStyle = dataGridViewCellStyle2;
        dgv.EnableHeadersVisualStyles = false;
        dgv.Font = new Font(Program.CurrentFontName, 9.2F);
        dgv.Location = new Point(29, 66);
        dgv.Name = "dgv";
        dgv.RightToLeft = RightToLeft.Yes;
        dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle3.BackColor = Color.FromArgb(143, 184, 200);
        dataGridViewCellStyle3.Font = new Font(Program.CurrentFontName, 9.2F);
        dataGridViewCellStyle3.ForeColor = Color.Black;
        dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
        dgv.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
        dgv.RowHeadersWidth = 15;
        dgv.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
        dgv.Size = new Size(606, 143);
        dgv.TabIndex = 0;
        dgv.TotalRowBackColor = Color.FromArgb(106, 168, 177);
        dgv.TotalRowFont = new Font(Program.CurrentFontName, 9.2F);
        dgv.TotalRowForeColor = Color.FromArgb(26, 46, 53);
        dgv.TotalRowHeight = 25;
        dgv.SelectionChanged += Dgv_SelectionChanged;
        // 
        // txtLabel
        // 
        txtLabel.BackColor = Color.FromArgb(255, 255, 255);
        txtLabel.BorderStyle = BorderStyle.None;
        txtLabel.Font = new Font(Program.CurrentFontName, 9.2F);
        txtLabel.ForeColor = Color.FromArgb(26, 46, 53);
        txtLabel.Location = new Point(29, 280);
        txtLabel.Margin = new Padding(3, 0, 3, 0);
        txtLabel.MaxLength = 10;
        txtLabel.Name = "txtLabel";
        txtLabel.Size = new Size(189, 22);
        txtLabel.TabIndex = 2;
        // 
        // txtDescription
        // 
        txtDescription.BackColor = Color.FromArgb(255, 255, 255);
        txtDescription.BorderStyle = BorderStyle.None;
        txtDescription.Font = new Font(Program.CurrentFontName, 9.2F);
        txtDescription.ForeColor = Color.FromArgb(26, 46, 53);
        txtDescription.Location = new Point(29, 344);
        txtDescription.Margin = new Padding(2, 0, 2, 0);
        txtDescription.Multiline = true;
        txtDescription.Name = "txtDescription";
        txtDescription.Size = new Size(606, 71);
        txtDescription.TabIndex = 3;
        // 
        // cboForm
        // 
        cboForm.BackColor = Color.FromArgb(168, 203, 216);
        cboForm.DrawMode = DrawMode.OwnerDrawFixed;
        cboForm.DropDownStyle = ComboBoxStyle.DropDownList;
        cboForm.FlatStyle = FlatStyle.Flat;
        cboForm.Font = new Font(Program.CurrentFontName, 9.2F);
        cboForm.ForeColor = Color.FromArgb(26, 46, 53);
        cboForm.FormattingEnabled = true;
        cboForm.IntegralHeight = false;
        cboForm.ItemHeight = 19;
        cboForm.Items.AddRange(new object[] { "همه فرم‌ها", "فرم" });
        cboForm.Location = new Point(29, 31);
        cboForm.MaxDropDownItems = 15;
        cboForm.Name = "cboForm";
        cboForm.Size = new Size(189, 25);
        cboForm.TabIndex = 4;
        cboForm.SelectedIndexChanged += CboForm_SelectedIndexChanged;
        // 
        // btnDelete
        // 
        btnDelete.BackColor = Color.FromArgb(168, 203, 216);
        btnDelete.FlatAppearance.BorderSize = 0;
        btnDelete.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnDelete.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnDelete.FlatStyle = FlatStyle.Flat;
        btnDelete.Font = new Font(Program.CurrentFontName, 9.2F);
        btnDelete.ForeColor = Color.FromArgb(26, 46, 53);
        btnDelete.Location = new Point(549, 466);
        btnDelete.Name = "btnDelete";
        btnDelete.Size = new Size(86, 27);
        btnDelete.TabIndex = 33;
        btnDelete.Text = "حذف فیلد";
        btnDelete.UseVisualStyleBackColor = false;
        btnDelete.Click += BtnDelete_Click;
        // 
        // btnUpdate
        // 
        btnUpdate.BackColor = Color.FromArgb(168, 203, 216);
        btnUpdate.FlatAppearance.BorderSize = 0;
        btnUpdate.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnUpdate.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnUpdate.FlatStyle = FlatStyle.Flat;
        btnUpdate.Font = new Font(Program.CurrentFontName, 9.2F);
        btnUpdate.ForeColor = Color.FromArgb(26, 46, 53);
        btnUpdate.Location = new Point(457, 466);
        btnUpdate.Name = "btnUpdate";
        btnUpdate.Size = new Size(86, 27);
        btnUpdate.TabIndex = 32;
        btnUpdate.Text = "ویرایش";
        btnUpdate.UseVisualStyleBackColor = false;
        btnUpdate.Click += BtnUpdate_Click;
        // 
        // _label1
        // 
        _label1.AutoSize = true;
        _label1.BackColor = Color.Transparent;
        _label1.Font = new Font(Program.CurrentFontName, 9.2F);
        _label1.ForeColor = Color.FromArgb(26, 46, 53);
        _label1.Location = new Point(29, 7);
        _label1.Name = "_label1";
        _label1.Size = new Size(66, 22);
        _label1.TabIndex = 34;
        _label1.Text = "همه فرم‌ها";
        // 
        // _label2
        // 
        _label2.AutoSize = true;
        _label2.BackColor = Color.Transparent;
        _label2.Font = new Font(Program.CurrentFontName, 9.2F);
        _label2.ForeColor = Color.FromArgb(26, 46, 53);
        _label2.Location = new Point(29, 223);
        _label2.Name = "_label2";
        _label2.Size = new Size(72, 22);
        _label2.TabIndex = 35;
        _label2.Text = "نام فیلد : -";
        // 
        // _label3
        // 
        _label3.AutoSize = true;
        _label3.BackColor = Color.Transparent;
        _label3.Font = new Font(Program.CurrentFontName, 9.2F);
        _label3.ForeColor = Color.FromArgb(26, 46, 53);
        _label3.Location = new Point(29, 255);
        _label3.Name = "_label3";
        _label3.Size = new Size(173, 22);
        _label3.TabIndex = 36;
        _label3.Text = "نام دلخواه فیلد........";
        // 
        // _label4
        // 
        _label4.AutoSize = true;
        _label4.BackColor = Color.Transparent;
        _label4.Font = new Font(Program.CurrentFontName, 9.2F);
        _label4.ForeColor = Color.FromArgb(26, 46, 53);
        _label4.Location = new Point(29, 320);
        _label4.Name = "_label4";
        _label4.Size = new Size(217, 22);
        _label4.TabIndex = 37;
        _label4.Text = "توضیحات........";
        // 
        // chkActive
        // 
        chkActive.AutoSize = true;
        chkActive.BackColor = Color.Transparent;
        chkActive.Font = new Font(Program.CurrentFontName, 9.2F);
        chkActive.ForeColor = Color.FromArgb(26, 46, 53);
        chkActive.Location = new Point(29, 424);
        chkActive.Name = "chkActive";
        chkActive.Size = new Size(59, 26);
        chkActive.TabIndex = 38;
        chkActive.Text = "فعال";
        chkActive.UseVisualStyleBackColor = false;
        // 
        // FrmManageCustomFields
        // 
        AcceptButton = btnUpdate;
        AutoScaleDimensions = new SizeF(96F, 96F);
        AutoScaleMode = AutoScaleMode.Dpi;
        ClientSize = new Size(666, 505);
        Controls.Add(chkActive);
        Controls.Add(_label4);
        Controls.Add(_label3);
        Controls.Add(_label2);
        Controls.Add(_label1);
        Controls.Add(btnDelete);
        Controls.Add(btnUpdate);
        Controls.Add(cboForm);
        Controls.Add(txtDescription);
        Controls.Add(txtLabel);
        Controls.Add(dgv);
        MinimumFormSize = new Size(682, 544);
        MinimumSize = new Size(682, 544);
        Name = "FrmManageCustomFields";
        Text = "مدیریت فیلدهای سفارشی";
        ((System.ComponentModel.ISupportInitialize)dgv).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
