/*
 * Edits one product category in a modal dialog. When the dialog loads, it reads the stored row
 * only to show who inserted and updated it, fills the inputs from the passed object, and fills the
 * parent combo. Save validates the inputs and writes them onto that same object. It then rebuilds
 * FullCode, FullName and Level from the parent row read from the database, stamps audit and
 * version fields, and closes with OK. Each database step opens and disposes its own context from
 * the factory. The object changes only in memory, and the dialog result tells the caller whether
 * Save ran to completion.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Dtos;
using Belvivex.App.Controls;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.Core.Data.Models;
using Belvivex.App.Utilities.Helpers;

namespace Belvivex.App.Forms.Prd
{
    /// <summary>
    /// Dialog for one product category. Every value is written onto the object passed in. No
    /// context in this form saves that object.
    /// </summary>
    public class FrmProductCategory : BaseForm
    {
        #region Fields

        /// <summary>
        /// Each load and save step creates its own context from this factory and disposes it when
        /// the step ends, so no tracked entity is shared between steps.
        /// </summary>
        private readonly IDbContextFactory<Core.Data.DBContext> _dbContextFactory;
        /// <summary>
        /// The one object the form works on. LoadData reads it into the inputs, and SaveChanges
        /// writes the inputs back into it.
        /// </summary>
        private readonly ProductCategories _productCategories;
        /// <summary>
        /// Picks the caption, the inserted-by text, and whether SaveChanges stamps the insert
        /// fields or the update fields.
        /// </summary>
        private readonly bool _isNew;
        private readonly bool _isReadOnly;
        /// <summary>
        /// When set, the parent combo lists only this category and is disabled, so a new child is
        /// forced under it.
        /// </summary>
        private readonly long? _parentId;

        private System.ComponentModel.IContainer components = null;
        private TextBox txtCode;
        private Label lblCode;
        private Button btnCancel;
        private Button btnSave;
        private CheckBox cbIsActive;
        private TextBox txtDescription;
        private Label lblDescription;
        private TextBox txtId;
        private Label lblId;
        private TextBox txtUpdatedBy;
        private TextBox txtInsertedBy;
        private TextBox txtUpdatedTime;
        private Label lblUpdatedTime;
        private TextBox txtUpdatedDatePersian;
        private Label lblUpdatedDate;
        private TextBox txtInsertedTime;
        private Label lblInsertedTime;
        private TextBox txtInsertedDatePersian;
        private Label lblInsertedDate;
        private Label lblUpdatedBy;
        private Label lblInsertedBy;
        private Label lblParentProductCategory;
        private TextBox txtName;
        private Label lblName;
        private CustomComboBox cbParentProductCategories;
        private TextBox txtSortIndex;
        private Label lblSortIndex;
        #endregion

        #region Constructor
        /// <summary>
        /// InitializeComponent must run before InitializeForm, because the permission and read-only
        /// steps change controls that only exist after it. A null category or factory throws before
        /// any mode is stored.
        /// </summary>
        public FrmProductCategory(
            ProductCategories productCategories,
            IDbContextFactory<Core.Data.DBContext> dbContextFactory,
            bool isNew = false,
            bool isReadOnly = false,
            long? parentId = null)
        {
            InitializeComponent();
            _productCategories = productCategories ?? throw new ArgumentNullException(nameof(productCategories));
            _dbContextFactory = dbContextFactory ?? throw new ArgumentNullException(nameof(dbContextFactory));
            _isNew = isNew;
            _isReadOnly = isReadOnly;
            _parentId = parentId;
            // The title shows the category name only in view and edit modes. A new category gets
            // the plain add caption.
            Text = _isNew ? "ثبت" : _isReadOnly ? "نمایش: " + productCategories.Name : "ویرایش: " + productCategories.Name;
            InitializeForm();
        }

        #endregion

        #region Initialization Methods

        /// <summary>
        /// Permissions are set before read-only mode. In read-only mode the Button case then
        /// disables both Save and Cancel, whatever Save's visibility.
        /// </summary>
        private void InitializeForm()
        {
            ConfigurePermissions();
            ConfigureReadOnlyMode();
        }

        /// <summary>
        /// تنظیم دسترسی‌ها
        /// </summary>
        private void ConfigurePermissions()
        {
            // Save is hidden without the "ProductEdit" permission, whether adding or editing.
            btnSave.Visible = Session.PermissionService.Check("ProductEdit");
        }

        private void ConfigureReadOnlyMode()
        {
            if (_isReadOnly)
            {
                // Only direct children of the form are visited. Every input here is added straight
                // to the form, so all of them are covered.
                foreach (Control control in Controls)
                {
                    switch (control)
                    {
                        case TextBox textBox:
                            // ReadOnly is used on text boxes instead of Enabled, so their text can
                            // still be selected and copied in view mode.
                            textBox.ReadOnly = _isReadOnly;
                            break;
                        case Button button:
                            button.Enabled = !_isReadOnly;
                            break;
                        case CheckBox checkBox:
                            checkBox.Enabled = !_isReadOnly;
                            break;
                        case ComboBox comboBox:
                            comboBox.Enabled = !_isReadOnly;
                            break;
                    }
                }
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Both loaders are passed to RunSafe with a caption naming the step. LoadCategoriesAsync
        /// also catches its own exceptions and shows them in a message box.
        /// </summary>
        private void FrmProductCategory_Load(object sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(LoadData, "بارگذاری اطلاعات فرم");
            EventHandlerExtensions.RunSafe(LoadCategoriesAsync, "بارگذاری دسته‌بندی نوع محصول");
        }

        private async Task LoadData()
        {
            using var context = _dbContextFactory.CreateDbContext();
            // The lookup uses the passed object's Id and includes both audit navigations so their
            // Name values are available. For an object with no stored row yet, the result is null.
            var productCategories = await context.ProductCategories
                .Include(p => p.InsertedByNavigation)
                .Include(p => p.UpdatedByNavigation)
                .FirstOrDefaultAsync(p => p.Id == _productCategories.Id);

            // The audit user names come from the stored row. If no row matches the Id, both boxes
            // stay empty.
            if (productCategories != null)
            {
                // A new category shows the current session user as inserter. An existing one shows
                // the stored inserter's name, or "-" when that navigation is missing.
                txtInsertedBy.Text = _isNew ? Session.Current.UserName : productCategories.InsertedByNavigation?.Name ?? "-";

                txtUpdatedBy.Text = productCategories.UpdatedByNavigation?.Name ?? "-"; 
            }


            // The editable fields are filled from the passed object, not the queried row, so
            // values already set in memory are shown.
            txtId.Text = _productCategories.Id.ToString();
            txtCode.Text = _productCategories.Code;
            txtName.Text = _productCategories.Name;
            txtSortIndex.Text = _productCategories.SortIndex.ToString();
            txtDescription.Text = _productCategories.Description;
            cbIsActive.Checked = _productCategories.IsActive;
            // Dates go through DateTimeHelper for the Persian calendar, and times are formatted as
            // 24-hour HH:mm:ss, for example 14:05:09.
            txtInsertedDatePersian.Text = DateTimeHelper.ToPersianDate(_productCategories.InsertServerDateTime);
            txtInsertedTime.Text = Convert.ToDateTime(_productCategories.InsertServerDateTime).ToString("HH:mm:ss");
            txtUpdatedDatePersian.Text = DateTimeHelper.ToPersianDate(_productCategories.UpdateServerDateTime);
            txtUpdatedTime.Text = Convert.ToDateTime(_productCategories.UpdateServerDateTime).ToString("HH:mm:ss");

        }

        private async Task LoadCategoriesAsync()
        {
            try
            {
                using var context =  _dbContextFactory.CreateDbContext();
                // The list is typed as object because its items are anonymous. DisplayMember
                // "Name" and ValueMember "Id" below bind to their property names.
                var categories = new List<object>();

                // With a fixed parent, the list holds only that parent and the combo is disabled
                // below. This forces the category under it.
                if (_parentId != null)
                {
                    var parentCategory = await context.ProductCategories
                        .Where(c => c.Id == _parentId.Value)
                        .Select(c => new { Id = (long?)c.Id, c.Name })
                        .FirstOrDefaultAsync();

                    if (parentCategory != null)
                    {
                        categories.Add(parentCategory);
                    }
                }
                else
                {
                    categories = await context.ProductCategories
                        .Where(c => (c.ParentId == null || c.Id == _productCategories.ParentId) && c.Name != null && c.Id != _productCategories.Id)
                        .Select(c => new { Id = (long?)c.Id, c.Name })
                        .ToListAsync<object>();

                    // The null-Id row comes first so the user can choose a root category. Top-level
                    // categories and the current parent are offered besides it.
                    categories.Insert(0, new { Id = (long?)null, Name = "بدون والد" });
                }

                // Clearing DataSource first drops the previous binding before the new list is
                // attached.
                cbParentProductCategories.DataSource = null;
                cbParentProductCategories.DataSource = categories;
                cbParentProductCategories.DisplayMember = "Name";
                cbParentProductCategories.ValueMember = "Id";
                
                if (_productCategories.ParentId != null)
                {
                    // The stored parent is selected by value, which must match one of the bound Id
                    // values.
                    cbParentProductCategories.SelectedValue = _productCategories.ParentId.Value;
                }
                else
                {
                    // Index 0 is the fixed parent when one was given, otherwise the "no parent"
                    // row.
                    cbParentProductCategories.SelectedIndex = _parentId != null ? 0 : 0;
                }
                
                if (_parentId != null)
                {
                    cbParentProductCategories.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show($"خطا در بارگذاری دسته‌بندی نوع محصول: {ex.Message}\n{ex.StackTrace}",
                                    "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private async void BtnSave_Click(object sender, EventArgs e)
        {
            // Invalid input returns here and keeps the dialog open with nothing changed.
            if (!ValidateForm()) return;
            // SaveChanges runs inside RunSafeAsync. Only when the returned ok flag is true does
            // the dialog set OK and close. Otherwise it stays open with whatever SaveChanges had
            // already written to the object.
            if (!(await EventHandlerExtensions.RunSafeAsync(async () => { await SaveChanges(); return true; }, "ذخیره سازی تغییرات")).ok) return;
            DialogResult = DialogResult.OK;
            Close();
        }

        private async Task SaveChanges()
        {
            // The "no parent" row carries a null Id, so choosing it makes this a root category.
            _productCategories.ParentId = cbParentProductCategories.SelectedValue as long?;
            // Trimming happens after validation, so a code of " 05 " is stored as "05".
            _productCategories.Code = txtCode.Text?.Trim();
            _productCategories.Name = txtName.Text?.Trim();
            // Text that is not a whole number, including an empty box, makes this conversion
            // throw. ValidateForm rejects such text before this runs.
            _productCategories.SortIndex = Convert.ToInt64(txtSortIndex.Text?.Trim());
            _productCategories.Description = txtDescription.Text?.Trim();
            _productCategories.IsActive = cbIsActive.Checked;

            if (_productCategories.ParentId != null)
            {

                using var context = _dbContextFactory.CreateDbContext();
                // The parent is read again from the database so its stored FullCode, FullName and
                // Level are used, not the combo's display text.
                var parentCategory = await context.ProductCategories
                    .FirstOrDefaultAsync(c => c.Id == _productCategories.ParentId.Value);

                if (parentCategory != null)
                {
                    // The code and name are built on the parent's stored full values. For example,
                    // parent "01" with code "05" gives "01.05", and "Tools" with "Hammers" gives
                    // "Tools - Hammers".
                    _productCategories.FullCode = $"{parentCategory.FullCode}.{_productCategories.Code}";
                    _productCategories.FullName = $"{parentCategory.FullName} - {_productCategories.Name}";

                    if (parentCategory.Level != null)
                    {
                        // Level is one more than the parent's, so parent 3 gives 4. Values above
                        // 255 are rejected because the result is cast to byte.
                        var level = parentCategory.Level + 1;
                        if (level > 255)
                            throw new InvalidOperationException("لول نباید بیشتر از 255 باشد.");

                        _productCategories.Level = (byte)level;
                    }
                    else
                    {
                        // A parent with no level is treated as level 0, so its child gets level 1.
                        _productCategories.Level = 1;

                    }
                }
                else
                {
                    // A parent that was picked but no longer exists stops the save instead of
                    // leaving stale full values.
                    throw new InvalidOperationException("دسته‌بندی والد یافت نشد.");
                }
            }
            else
            {
                // A root category's full code and name are just its own, at level 1.
                _productCategories.FullCode = _productCategories.Code;
                _productCategories.FullName = _productCategories.Name;
                _productCategories.Level = 1;
            }

            // Insert and update stamps never mix. A new category gets inserter, version 1, company
            // and branch, and an edit touches only UpdatedBy and the version.
            if (_isNew)
            {
                // Without a session, user, company and branch all fall back to 1.
                _productCategories.InsertedBy = Session.Current?.UserId ?? 1;
                _productCategories.UpdateVersion = 1;
                _productCategories.CompanyId = Session.Current?.CompanyId ?? 1;
                _productCategories.BranchId = Session.Current?.BranchId ?? 1;
            }
            else
            {
                // An edit stamps only the updater. InsertedBy, CompanyId and BranchId keep
                // whatever the object already held.
                _productCategories.UpdatedBy = Session.Current?.UserId ?? 1;
                // Each edit raises the version by one.
                _productCategories.UpdateVersion = _productCategories.UpdateVersion + 1;
            }
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure with a single warning. For
        /// example, an empty code with a 60-character name reports only the code.
        /// </summary>
        private bool ValidateForm()
        {
            if (string.IsNullOrWhiteSpace(txtCode.Text))
            {
                CustomMessageBox.Show("کد را وارد کنید.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // Lengths are checked before trimming, so leading and trailing spaces count toward the
            // 50-character limit.
            if (txtCode.Text.Length > 50)
            {
                CustomMessageBox.Show("کد نباید بیشتر از 50 کاراکتر باشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if (string.IsNullOrWhiteSpace(txtName.Text))
            {
                CustomMessageBox.Show("نام را وارد کنید.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if (txtName.Text.Length > 50)
            {
                CustomMessageBox.Show("نام نباید بیشتر از 50 کاراکتر باشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // The same trimmed text is parsed later by Convert.ToInt64, so anything accepted here
            // converts there. "-3" passes, while "1.5" or an empty box is rejected.
            if (!long.TryParse(txtSortIndex.Text?.Trim(), out _))
            {
                CustomMessageBox.Show("ترتیب نمایش را به صورت عدد وارد کنید.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // Description is optional. Only its length is limited, and a null Text passes this
            // check.
            if (txtDescription.Text?.Length > 200)
            {
                CustomMessageBox.Show("توضیحات نباید بیشتر از 200 کاراکتر باشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Cancel never calls SaveChanges, so the passed object keeps the values it had when the
        /// dialog opened.
        /// </summary>
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        #endregion

        #region Designer

        /// <summary>
        /// Releases the components container when disposing, then lets the base form dispose its
        /// controls.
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
        /// Creates and lays out every control and adds each one directly to the form's Controls,
        /// which the read-only loop relies on. It wires the Save, Cancel and Load handlers, and
        /// AcceptButton makes Enter trigger Save.
        /// </summary>
        private void InitializeComponent()
        {
            txtCode = new TextBox();
            lblCode = new Label();
            btnCancel = new Button();
            btnSave = new Button();
            cbIsActive = new CheckBox();
            txtDescription = new TextBox();
            lblDescription = new Label();
            txtId = new TextBox();
            lblId = new Label();
            txtUpdatedBy = new TextBox();
            txtInsertedBy = new TextBox();
            txtUpdatedTime = new TextBox();
            lblUpdatedTime = new Label();
            txtUpdatedDatePersian = new TextBox();
            lblUpdatedDate = new Label();
            txtInsertedTime = new TextBox();
            lblInsertedTime = new Label();
            txtInsertedDatePersian = new TextBox();
            lblInsertedDate = new Label();
            lblUpdatedBy = new Label();
            lblInsertedBy = new Label();
            lblParentProductCategory = new Label();
            txtName = new TextBox();
            lblName = new Label();
            cbParentProductCategories = new CustomComboBox();
            txtSortIndex = new TextBox();
            lblSortIndex = new Label();
            SuspendLayout();
            // 
            // txtCode
            // 
            txtCode.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtCode.BackColor = Color.FromArgb(255, 255, 255);
            txtCode.BorderStyle = BorderStyle.None;
            txtCode.Font = new Font("Tahoma", 9.2f);
            txtCode.ForeColor = Color.FromArgb(26, 46, 53);
            txtCode.Location = new Point(114, 76);
            txtCode.Name = "txtCode";
            txtCode.Size = new Size(67, 22);
            txtCode.TabIndex = 34;
            // 
            // lblCode
            // 
            lblCode.AutoSize = true;
            lblCode.BackColor = Color.Transparent;
            lblCode.Font = new Font("Tahoma", 9.2f);
            lblCode.ForeColor = Color.FromArgb(26, 46, 53);
            lblCode.Location = new Point(22, 79);
            lblCode.Name = "lblCode";
            lblCode.Size = new Size(83, 22);
            lblCode.TabIndex = 45;
            lblCode.Text = "کد:";
            lblCode.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.BackColor = Color.FromArgb(168, 203, 216);
            btnCancel.FlatAppearance.BorderSize = 0;
            btnCancel.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnCancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnCancel.FlatStyle = FlatStyle.Flat;
            btnCancel.Font = new Font("Tahoma", 9.2f);
            btnCancel.ForeColor = Color.FromArgb(26, 46, 53);
            btnCancel.Location = new Point(353, 322);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(70, 27);
            btnCancel.TabIndex = 40;
            btnCancel.Text = "انصراف";
            btnCancel.UseVisualStyleBackColor = false;
            btnCancel.Click += BtnCancel_Click;
            // 
            // btnSave
            // 
            btnSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnSave.BackColor = Color.FromArgb(168, 203, 216);
            btnSave.FlatAppearance.BorderSize = 0;
            btnSave.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnSave.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnSave.FlatStyle = FlatStyle.Flat;
            btnSave.Font = new Font("Tahoma", 9.2f);
            btnSave.ForeColor = Color.FromArgb(26, 46, 53);
            btnSave.Location = new Point(248, 322);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(100, 27);
            btnSave.TabIndex = 39;
            btnSave.Text = "ذخیره";
            btnSave.UseVisualStyleBackColor = false;
            btnSave.Click += BtnSave_Click;
            // 
            // cbIsActive
            // 
            cbIsActive.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cbIsActive.AutoSize = true;
            cbIsActive.BackColor = Color.Transparent;
            cbIsActive.Font = new Font("Tahoma", 9.2f);
            cbIsActive.ForeColor = Color.FromArgb(26, 46, 53);
            cbIsActive.Location = new Point(109, 297);
            cbIsActive.Name = "cbIsActive";
            cbIsActive.Size = new Size(59, 26);
            cbIsActive.TabIndex = 38;
            cbIsActive.Text = "فعال";
            cbIsActive.UseVisualStyleBackColor = false;
            // 
            // txtDescription
            // 
            txtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txtDescription.BackColor = Color.FromArgb(255, 255, 255);
            txtDescription.BorderStyle = BorderStyle.None;
            txtDescription.Font = new Font("Tahoma", 9.2f);
            txtDescription.ForeColor = Color.FromArgb(26, 46, 53);
            txtDescription.Location = new Point(115, 136);
            txtDescription.Multiline = true;
            txtDescription.Name = "txtDescription";
            txtDescription.Size = new Size(308, 44);
            txtDescription.TabIndex = 37;
            // 
            // lblDescription
            // 
            lblDescription.AutoSize = true;
            lblDescription.BackColor = Color.Transparent;
            lblDescription.Font = new Font("Tahoma", 9.2f);
            lblDescription.ForeColor = Color.FromArgb(26, 46, 53);
            lblDescription.Location = new Point(49, 134);
            lblDescription.Name = "lblDescription";
            lblDescription.Size = new Size(63, 22);
            lblDescription.TabIndex = 41;
            lblDescription.Text = "توضیحات:";
            // 
            // txtId
            // 
            txtId.BackColor = Color.FromArgb(240, 245, 247);
            txtId.BorderStyle = BorderStyle.None;
            txtId.Font = new Font("Tahoma", 9.2f);
            txtId.ForeColor = Color.FromArgb(74, 93, 102);
            txtId.Location = new Point(114, 15);
            txtId.Name = "txtId";
            txtId.ReadOnly = true;
            txtId.Size = new Size(67, 22);
            txtId.TabIndex = 42;
            // 
            // lblId
            // 
            lblId.AutoSize = true;
            lblId.BackColor = Color.Transparent;
            lblId.Font = new Font("Tahoma", 9.2f);
            lblId.ForeColor = Color.FromArgb(26, 46, 53);
            lblId.Location = new Point(56, 18);
            lblId.Name = "lblId";
            lblId.Size = new Size(48, 22);
            lblId.TabIndex = 43;
            lblId.Text = "شناسه:";
            // 
            // txtUpdatedBy
            // 
            txtUpdatedBy.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txtUpdatedBy.BackColor = Color.FromArgb(240, 245, 247);
            txtUpdatedBy.BorderStyle = BorderStyle.None;
            txtUpdatedBy.Font = new Font("Tahoma", 9.2f);
            txtUpdatedBy.ForeColor = Color.FromArgb(74, 93, 102);
            txtUpdatedBy.Location = new Point(115, 218);
            txtUpdatedBy.Name = "txtUpdatedBy";
            txtUpdatedBy.ReadOnly = true;
            txtUpdatedBy.Size = new Size(308, 22);
            txtUpdatedBy.TabIndex = 53;
            // 
            // txtInsertedBy
            // 
            txtInsertedBy.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txtInsertedBy.BackColor = Color.FromArgb(240, 245, 247);
            txtInsertedBy.BorderStyle = BorderStyle.None;
            txtInsertedBy.Font = new Font("Tahoma", 9.2f);
            txtInsertedBy.ForeColor = Color.FromArgb(74, 93, 102);
            txtInsertedBy.Location = new Point(115, 188);
            txtInsertedBy.Name = "txtInsertedBy";
            txtInsertedBy.ReadOnly = true;
            txtInsertedBy.Size = new Size(308, 22);
            txtInsertedBy.TabIndex = 52;
            // 
            // txtUpdatedTime
            // 
            txtUpdatedTime.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            txtUpdatedTime.BackColor = Color.FromArgb(240, 245, 247);
            txtUpdatedTime.BorderStyle = BorderStyle.None;
            txtUpdatedTime.Font = new Font("Tahoma", 9.2f);
            txtUpdatedTime.ForeColor = Color.FromArgb(74, 93, 102);
            txtUpdatedTime.Location = new Point(343, 278);
            txtUpdatedTime.Name = "txtUpdatedTime";
            txtUpdatedTime.ReadOnly = true;
            txtUpdatedTime.Size = new Size(80, 22);
            txtUpdatedTime.TabIndex = 57;
            // 
            // lblUpdatedTime
            // 
            lblUpdatedTime.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            lblUpdatedTime.AutoSize = true;
            lblUpdatedTime.BackColor = Color.Transparent;
            lblUpdatedTime.Font = new Font("Tahoma", 9.2f);
            lblUpdatedTime.ForeColor = Color.FromArgb(26, 46, 53);
            lblUpdatedTime.Location = new Point(248, 282);
            lblUpdatedTime.Name = "lblUpdatedTime";
            lblUpdatedTime.Size = new Size(86, 22);
            lblUpdatedTime.TabIndex = 46;
            lblUpdatedTime.Text = "ساعت ویرایش:";
            // 
            // txtUpdatedDatePersian
            // 
            txtUpdatedDatePersian.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            txtUpdatedDatePersian.BackColor = Color.FromArgb(240, 245, 247);
            txtUpdatedDatePersian.BorderStyle = BorderStyle.None;
            txtUpdatedDatePersian.Font = new Font("Tahoma", 9.2f);
            txtUpdatedDatePersian.ForeColor = Color.FromArgb(74, 93, 102);
            txtUpdatedDatePersian.Location = new Point(115, 278);
            txtUpdatedDatePersian.Name = "txtUpdatedDatePersian";
            txtUpdatedDatePersian.ReadOnly = true;
            txtUpdatedDatePersian.Size = new Size(80, 22);
            txtUpdatedDatePersian.TabIndex = 56;
            // 
            // lblUpdatedDate
            // 
            lblUpdatedDate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblUpdatedDate.AutoSize = true;
            lblUpdatedDate.BackColor = Color.Transparent;
            lblUpdatedDate.Font = new Font("Tahoma", 9.2f);
            lblUpdatedDate.ForeColor = Color.FromArgb(26, 46, 53);
            lblUpdatedDate.Location = new Point(10, 281);
            lblUpdatedDate.Name = "lblUpdatedDate";
            lblUpdatedDate.Size = new Size(89, 22);
            lblUpdatedDate.TabIndex = 47;
            lblUpdatedDate.Text = "تاریخ ویرایش:";
            // 
            // txtInsertedTime
            // 
            txtInsertedTime.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            txtInsertedTime.BackColor = Color.FromArgb(240, 245, 247);
            txtInsertedTime.BorderStyle = BorderStyle.None;
            txtInsertedTime.Font = new Font("Tahoma", 9.2f);
            txtInsertedTime.ForeColor = Color.FromArgb(74, 93, 102);
            txtInsertedTime.Location = new Point(343, 248);
            txtInsertedTime.Name = "txtInsertedTime";
            txtInsertedTime.ReadOnly = true;
            txtInsertedTime.Size = new Size(80, 22);
            txtInsertedTime.TabIndex = 55;
            // 
            // lblInsertedTime
            // 
            lblInsertedTime.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            lblInsertedTime.AutoSize = true;
            lblInsertedTime.BackColor = Color.Transparent;
            lblInsertedTime.Font = new Font("Tahoma", 9.2f);
            lblInsertedTime.ForeColor = Color.FromArgb(26, 46, 53);
            lblInsertedTime.Location = new Point(283, 252);
            lblInsertedTime.Name = "lblInsertedTime";
            lblInsertedTime.Size = new Size(58, 22);
            lblInsertedTime.TabIndex = 48;
            lblInsertedTime.Text = "ساعت ثبت:";
            // 
            // txtInsertedDatePersian
            // 
            txtInsertedDatePersian.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            txtInsertedDatePersian.BackColor = Color.FromArgb(240, 245, 247);
            txtInsertedDatePersian.BorderStyle = BorderStyle.None;
            txtInsertedDatePersian.Font = new Font("Tahoma", 9.2f);
            txtInsertedDatePersian.ForeColor = Color.FromArgb(74, 93, 102);
            txtInsertedDatePersian.Location = new Point(115, 248);
            txtInsertedDatePersian.Name = "txtInsertedDatePersian";
            txtInsertedDatePersian.ReadOnly = true;
            txtInsertedDatePersian.Size = new Size(80, 22);
            txtInsertedDatePersian.TabIndex = 54;
            // 
            // lblInsertedDate
            // 
            lblInsertedDate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblInsertedDate.AutoSize = true;
            lblInsertedDate.BackColor = Color.Transparent;
            lblInsertedDate.Font = new Font("Tahoma", 9.2f);
            lblInsertedDate.ForeColor = Color.FromArgb(26, 46, 53);
            lblInsertedDate.Location = new Point(49, 251);
            lblInsertedDate.Name = "lblInsertedDate";
            lblInsertedDate.Size = new Size(61, 22);
            lblInsertedDate.TabIndex = 49;
            lblInsertedDate.Text = "تاریخ ثبت:";
            // 
            // lblUpdatedBy
            // 
            lblUpdatedBy.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblUpdatedBy.AutoSize = true;
            lblUpdatedBy.BackColor = Color.Transparent;
            lblUpdatedBy.Font = new Font("Tahoma", 9.2f);
            lblUpdatedBy.ForeColor = Color.FromArgb(26, 46, 53);
            lblUpdatedBy.Location = new Point(4, 221);
            lblUpdatedBy.Name = "lblUpdatedBy";
            lblUpdatedBy.Size = new Size(94, 22);
            lblUpdatedBy.TabIndex = 50;
            lblUpdatedBy.Text = "ویرایش کننده:";
            // 
            // lblInsertedBy
            // 
            lblInsertedBy.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblInsertedBy.AutoSize = true;
            lblInsertedBy.BackColor = Color.Transparent;
            lblInsertedBy.Font = new Font("Tahoma", 9.2f);
            lblInsertedBy.ForeColor = Color.FromArgb(26, 46, 53);
            lblInsertedBy.Location = new Point(31, 191);
            lblInsertedBy.Name = "lblInsertedBy";
            lblInsertedBy.Size = new Size(79, 22);
            lblInsertedBy.TabIndex = 51;
            lblInsertedBy.Text = "ثبت کننده:";
            // 
            // lblParentProductCategory
            // 
            lblParentProductCategory.AutoSize = true;
            lblParentProductCategory.BackColor = Color.Transparent;
            lblParentProductCategory.Font = new Font("Tahoma", 9.2f);
            lblParentProductCategory.ForeColor = Color.FromArgb(26, 46, 53);
            lblParentProductCategory.Location = new Point(4, 48);
            lblParentProductCategory.Name = "lblParentProductCategory";
            lblParentProductCategory.Size = new Size(96, 22);
            lblParentProductCategory.TabIndex = 59;
            lblParentProductCategory.Text = "دسته‌بندی والد:";
            // 
            // txtName
            // 
            txtName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtName.BackColor = Color.FromArgb(255, 255, 255);
            txtName.BorderStyle = BorderStyle.None;
            txtName.Font = new Font("Tahoma", 9.2f);
            txtName.ForeColor = Color.FromArgb(26, 46, 53);
            txtName.Location = new Point(115, 106);
            txtName.Name = "txtName";
            txtName.Size = new Size(308, 22);
            txtName.TabIndex = 60;
            // 
            // lblName
            // 
            lblName.AutoSize = true;
            lblName.BackColor = Color.Transparent;
            lblName.Font = new Font("Tahoma", 9.2f);
            lblName.ForeColor = Color.FromArgb(26, 46, 53);
            lblName.Location = new Point(19, 109);
            lblName.Name = "lblName";
            lblName.Size = new Size(85, 22);
            lblName.TabIndex = 61;
            lblName.Text = "نام:";
            // 
            // cbParentProductCategories
            // 
            cbParentProductCategories.BackColor = Color.FromArgb(168, 203, 216);
            cbParentProductCategories.DrawMode = DrawMode.OwnerDrawFixed;
            cbParentProductCategories.DropDownStyle = ComboBoxStyle.DropDownList;
            cbParentProductCategories.FlatStyle = FlatStyle.Flat;
            cbParentProductCategories.Font = new Font("Tahoma", 9.2f);
            cbParentProductCategories.ForeColor = Color.FromArgb(26, 46, 53);
            cbParentProductCategories.FormattingEnabled = true;
            cbParentProductCategories.IntegralHeight = false;
            cbParentProductCategories.ItemHeight = 19;
            cbParentProductCategories.Location = new Point(114, 45);
            cbParentProductCategories.MaxDropDownItems = 15;
            cbParentProductCategories.Name = "cbParentProductCategories";
            cbParentProductCategories.Size = new Size(309, 25);
            cbParentProductCategories.TabIndex = 63;
            // 
            // txtSortIndex
            // 
            txtSortIndex.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtSortIndex.BackColor = Color.FromArgb(255, 255, 255);
            txtSortIndex.BorderStyle = BorderStyle.None;
            txtSortIndex.Font = new Font("Tahoma", 9.2f);
            txtSortIndex.ForeColor = Color.FromArgb(26, 46, 53);
            txtSortIndex.Location = new Point(356, 76);
            txtSortIndex.Name = "txtSortIndex";
            txtSortIndex.Size = new Size(67, 22);
            txtSortIndex.TabIndex = 64;
            txtSortIndex.TextAlign = HorizontalAlignment.Center;
            // 
            // lblSortIndex
            // 
            lblSortIndex.AutoSize = true;
            lblSortIndex.BackColor = Color.Transparent;
            lblSortIndex.Font = new Font("Tahoma", 9.2f);
            lblSortIndex.ForeColor = Color.FromArgb(26, 46, 53);
            lblSortIndex.Location = new Point(269, 79);
            lblSortIndex.Name = "lblSortIndex";
            lblSortIndex.Size = new Size(75, 22);
            lblSortIndex.TabIndex = 65;
            lblSortIndex.Text = "ترتیب نمایش:";
            lblSortIndex.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // FrmProductCategory
            // 
            AcceptButton = btnSave;
            AutoScaleDimensions = new SizeF(96f, 96f);
            ClientSize = new Size(441, 370);
            Controls.Add(txtSortIndex);
            Controls.Add(lblSortIndex);
            Controls.Add(cbParentProductCategories);
            Controls.Add(txtName);
            Controls.Add(txtUpdatedBy);
            Controls.Add(txtInsertedBy);
            Controls.Add(txtUpdatedDatePersian);
            Controls.Add(txtInsertedDatePersian);
            Controls.Add(txtCode);
            Controls.Add(txtDescription);
            Controls.Add(txtId);
            Controls.Add(txtUpdatedTime);
            Controls.Add(lblUpdatedTime);
            Controls.Add(txtInsertedTime);
            Controls.Add(lblInsertedTime);
            Controls.Add(btnCancel);
            Controls.Add(btnSave);
            Controls.Add(cbIsActive);
            Controls.Add(lblName);
            Controls.Add(lblParentProductCategory);
            Controls.Add(lblUpdatedDate);
            Controls.Add(lblInsertedDate);
            Controls.Add(lblUpdatedBy);
            Controls.Add(lblInsertedBy);
            Controls.Add(lblCode);
            Controls.Add(lblDescription);
            Controls.Add(lblId);
            Font = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmProductCategory";
            StartPosition = FormStartPosition.CenterParent;
            Text = "دسته‌بندی محصول";
            Load += FrmProductCategory_Load;
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
