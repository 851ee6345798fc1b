/*
 * Edits one person-category entity in a modal dialog, showing its audit data and a parent picker.
 * The constructor stores the entity and flags, hides Save without the save permission and locks
 * controls in read-only mode. The Load event then fills the fields and the parent list, each from
 * its own database context. On Save, input is checked and the edited values are copied onto the
 * passed entity. A path, a name chain and a level are derived from the chosen parent, audit fields
 * are stamped, and the dialog closes with OK. Cancel closes with Cancel without touching the
 * entity.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Controls;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.Prs
{
    /// <summary>
    /// Dialog that creates, shows or edits one person category. The caller passes the entity, and
    /// the form writes the edited values, full path and level back onto that same object.
    /// </summary>
    public class FrmPersonCategory : BaseForm
    {
        /// <summary>
        /// Each loader and the save open and dispose their own context from this factory, so the
        /// form keeps no long-lived context.
        /// </summary>
        private readonly IDbContextFactory<Core.Data.DBContext> _dbContextFactory;
        /// <summary>
        /// The entity being shown or edited; the form reads its values when loading and writes into
        /// this same instance on save.
        /// </summary>
        private readonly Belvivex.Core.Data.Models.PersonCategories cat;
        /// <summary>
        /// Chooses between insert stamping (creator, version 1, company, branch) and update
        /// stamping (editor, version plus one) in SaveAsync, and picks the new-record window title.
        /// </summary>
        private readonly bool _isNew;
        /// <summary>
        /// Used once, by FillControls, to lock the controls placed directly on the form.
        /// </summary>
        private readonly bool _isReadOnly;
        /// <summary>
        /// When set, the parent list holds only this row and the picker is disabled.
        /// </summary>
        private readonly long? _parentId;

        private System.ComponentModel.IContainer components = null;
        private TextBox txtCode;
        private Label lblCode;
        private Button btnCancel;
        private Button bntSave;
        private CheckBox ckActive;
        private TextBox txtEnDescription;
        private Label lblDescription;
        private TextBox txtId;
        private Label lblId;
        private TextBox txtUpdatedBy;
        private TextBox txtInsertedBy;
        private TextBox txtUpdatedTime;
        private Label lblUpdatedTime;
        private TextBox txtUpdatedDate;
        private Label lblUpdatedDate;
        private TextBox txtInsertedTime;
        private Label lblInsertedTime;
        private TextBox txtInsertedDate;
        private Label lblInsertedDate;
        private Label lblUpdatedBy;
        private Label lblInsertedBy;
        private Label lblParent;
        private TextBox txtTitle;
        private Label lblTitle;
        private CustomComboBox cmbParent;
        private TextBox txtSort;
        private Label lblSort;

        /// <summary>
        /// Both the entity and the factory are required; a null for either throws
        /// ArgumentNullException after the controls have been built.
        /// </summary>
        public FrmPersonCategory(Belvivex.Core.Data.Models.PersonCategories productCategories, IDbContextFactory<Core.Data.DBContext> dbContextFactory, bool isNew = false, bool isReadOnly = false, long? parentId = null)
        {
            // The controls must exist before ControlInIt touches the Save button and the form's
            // control collection.
            InitializeComponent();

            cat = productCategories ?? throw new ArgumentNullException(nameof(productCategories));
            _dbContextFactory = dbContextFactory ?? throw new ArgumentNullException(nameof(dbContextFactory));
            _isNew = isNew;
            _isReadOnly = isReadOnly;
            _parentId = parentId;
            // The new-record title wins over the read-only title when both flags are set.
            this.Text = _isNew ? "دسته‌بندی اشخاص جدید" : _isReadOnly ? "مشاهده دسته‌بندی اشخاص : " + productCategories.Name : "ویرایش دسته‌بندی اشخاص : " + productCategories.Name;

            // Runs before the form is shown, so permission and read-only state are applied before
            // Load fills any data.
            ControlInIt();

        }

        private void ControlInIt()
        {
            ValidateControl();

            FillControls();
        }

        private void ValidateControl()
        {
            // Visibility depends only on the permission check; read-only mode separately disables
            // the button through FillControls.
            bntSave.Visible = PermissionService.Check("AccessCategory.Save");
        }

        /// <summary>
        /// Only editability is set here; the values themselves arrive later from FillControlsAsync
        /// on Load.
        /// </summary>
        private void FillControls()
        {
            if (_isReadOnly)
            {
                // Only controls placed directly on the form are locked. Cancel is a Button, so it
                // is disabled too.
                foreach (var ctrl in this.Controls)
                {
                    if (ctrl is TextBox tb)
                        tb.ReadOnly = true;
                    else if (ctrl is Button btn)
                        btn.Enabled = false;
                    else if (ctrl is CheckBox cb)
                        cb.Enabled = false;
                    else if (ctrl is ComboBox cmb)
                        cmb.Enabled = false;
                }
            }
        }

        private void FrmPersonCategory_Load(object sender, EventArgs e)
        {
            // Both loaders run side by side. Each one opens its own context from the factory, so
            // the two queries never share a DbContext.
            EventHandlerExtensions.RunSafe(() => FillControlsAsync(), nameof(FrmPersonCategory));
            EventHandlerExtensions.RunSafe(() => FillCategoriesAsync(), nameof(FrmPersonCategory));
        }

        /// <summary>
        /// The boxes show the values held by the passed entity, not those read from the database;
        /// the query is used only for the creator and editor names.
        /// </summary>
        private async Task FillControlsAsync()
        {
            using var _db = _dbContextFactory.CreateDbContext();

            var dbResult = await _db.PersonCategories
                .Include(x => x.InsertedByNavigation)
                .Include(x => x.UpdatedByNavigation)
                .Where(x => x.Id == cat.Id)
                .FirstOrDefaultAsync();

            if (dbResult != null)
            {
                // The creator and editor names are filled only when the record is found by Id. For
                // a new record the creator shows the current session user.
                txtInsertedBy.Text = _isNew ? Session.Current.UserName : dbResult.InsertedByNavigation?.Name ?? "سیستم";
                txtUpdatedBy.Text = dbResult.UpdatedByNavigation?.Name ?? "سیستم";
            }
            txtId.Text = cat.Id.ToString();
            txtCode.Text = cat.Code;
            txtTitle.Text = cat.Name;
            txtSort.Text = cat.SortIndex.ToString();
            txtEnDescription.Text = cat.Description;
            ckActive.Checked = cat.IsActive;
            txtInsertedDate.Text = DateTimeHelper.ToPersianDate(cat.InsertServerDateTime);
            // If the timestamp is null, Convert gives DateTime.MinValue, which shows as 00:00:00.
            txtInsertedTime.Text = Convert.ToDateTime(cat.InsertServerDateTime).ToString("HH:mm:ss");
            txtUpdatedDate.Text = DateTimeHelper.ToPersianDate(cat.UpdateServerDateTime);
            txtUpdatedTime.Text = Convert.ToDateTime(cat.UpdateServerDateTime).ToString("HH:mm:ss");
        }

        /// <summary>
        /// Any failure here is caught and shown in a message box, so a failed lookup leaves the
        /// picker unbound while the dialog stays open.
        /// </summary>
        private async Task FillCategoriesAsync()
        {
            try
            {
                using var _db = _dbContextFactory.CreateDbContext();

                var items = new List<object>();

                if (_parentId.HasValue)
                {
                    // Id is projected as long? so every item has the same shape as the
                    // placeholder, and SelectedValue comes back as a boxed long or null for
                    // SaveAsync.
                    var parent = await _db.PersonCategories
                        .Where(c => c.Id == _parentId.Value)
                        .Select(c => new { Id = (long?)c.Id, c.Name })
                        .FirstOrDefaultAsync();
                    // With a fixed parent, the list holds just that one row. It is empty if the
                    // row is not found.
                    if (parent != null) items.Add(parent);
                }
                else
                {
                    // Roots that have a name are offered as parents here, with the record's own
                    // parent, so an edited category keeps a deeper parent. Another deeper category
                    // can be picked only when the caller passes it as _parentId.
                    var roots = await _db.PersonCategories
                        .Where(c => (c.ParentId == null || c.Id == cat.ParentId) && c.Name != null && c.Id != cat.Id)
                        .Select(c => new { Id = (long?)c.Id, c.Name })
                        .ToListAsync<object>();
                    // The list from ToListAsync<object> replaces the empty list, so the
                    // placeholder can be inserted at its front.
                    items = roots;

                    // The placeholder always sits at index 0, which is why index 0 is selected
                    // when the record has no parent.
                    items.Insert(0, new { Id = (long?)null, Name = "ثبت ریشه جدید" });
                }

                // Clearing DataSource first makes the combo rebind even if it was bound before.
                cmbParent.DataSource = null;
                cmbParent.DataSource = items;

                // Name is what the user sees, and Id is what SelectedValue returns; SaveAsync
                // reads that value as the new parent.
                cmbParent.DisplayMember = "Name";
                cmbParent.ValueMember = "Id";

            
                // An existing parent is selected by value, and a missing one by position.
                if (cat.ParentId != null)
                {
                    cmbParent.SelectedValue = cat.ParentId.Value;
                }
                else
                {
                    cmbParent.SelectedIndex = (_parentId != null) ? 0 : 0;
                }

                if (_parentId != null)
                {
                    // A parent chosen by the caller stays locked, so the user cannot move the
                    // record elsewhere.
                    cmbParent.Enabled = false;
                }
            }
            catch(Exception ex)
            {
                // Shows the message and stack trace of any failure during loading or binding.
                CustomMessageBox.Show($"err : {ex.Message}\n{ex.StackTrace}", "Belvivex", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Save runs in three steps: validate, run SaveAsync through RunSafeAsync, then close with
        /// OK only if the save completed.
        /// </summary>
        private async void btnSave_Click(object sender, EventArgs e)
        {
            // Validation runs before any field is copied, so rejected input leaves the entity
            // unchanged.
            if (!ValidateInputAsync())
                return;

            // A throw inside SaveAsync, such as a missing parent or a level above 255, makes ok
            // false, so the dialog stays open. Fields copied before the throw remain on the
            // entity.
            if (!(await EventHandlerExtensions.RunSafeAsync(async () => { await SaveAsync(); return true; }, nameof(FrmPersonCategory))).ok)
                return;

            // Setting DialogResult before Close lets the caller's ShowDialog return OK.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// The context here is used only to read the parent row; SaveAsync changes the passed
        /// entity in memory and does not call SaveChanges.
        /// </summary>
        private async Task SaveAsync()
        {
            using var _db = _dbContextFactory.CreateDbContext();
            // The placeholder item has a null Id, and a non-long value also gives null. Either way
            // ParentId becomes null and the record is saved as a root at level 1.
            cat.ParentId = cmbParent.SelectedValue as long?;
            // Trimmed values are stored; validation has already rejected a blank code and a blank
            // title.
            cat.Code = txtCode.Text?.Trim();
            cat.Name = txtTitle.Text?.Trim();
            // An empty sort box (cleared, or not yet filled by the load) keeps the sort index the category came with.
            cat.SortIndex = string.IsNullOrWhiteSpace(txtSort.Text) ? cat.SortIndex : Convert.ToInt64(txtSort.Text.Trim());
            cat.Description = txtEnDescription.Text?.Trim();
            cat.IsActive = ckActive.Checked;

            if (cat.ParentId != null)
            {
                var parentEntity = await _db.PersonCategories
                    .FirstOrDefaultAsync(x => x.Id == cat.ParentId.Value);

                if (parentEntity != null)
                {
                    // The path is the parent's path plus this code. For example, parent "A/B" with
                    // code "C" gives "A/B/C". The full name is built the same way.
                    cat.FullCode = parentEntity.FullCode + "/" + cat.Code;
                    cat.FullName = parentEntity.FullName + "/" + cat.Name;
                    // A parent with no level makes the child level 1, the same as a root.
                    if (parentEntity.Level != null)
                    {
                        // The level is one more than the parent's, and the upper limit is
                        // byte.MaxValue (255). A parent at level 255 makes this throw, so no child
                        // can be placed under it. For example, parent level 3 gives 4.
                        long nextLevel = (long)parentEntity.Level + 1;
                        if (nextLevel > byte.MaxValue)
                            throw new InvalidOperationException("سطح دسته بالاتر از حد مجاز است.");
                        cat.Level = nextLevel;
                    }
                    else
                        cat.Level = 1;
                }
                else
                {
                    // If the chosen parent row is gone, this throws before any audit fields are
                    // set.
                    throw new InvalidOperationException("دسته‌بندی والد یافت نشد.");
                }
            }
            else
            {
                // A root's path and full name are just its own code and name; for example, code
                // "A" gives FullCode "A".
                cat.FullCode = cat.Code;
                cat.FullName = cat.Name;
                cat.Level = 1;

            }

            // The insert branch never sets UpdatedBy, and the update branch never sets InsertedBy,
            // CompanyId or BranchId.
            if (_isNew)
            {
                // Without a session, the user, company and branch all default to 1. New records
                // start at version 1.
                cat.InsertedBy = Session.Current?.UserId ?? 1;
                cat.UpdateVersion = 1;
                cat.CompanyId = Session.Current?.CompanyId ?? 1;
                cat.BranchId = Session.Current?.BranchId ?? 1;
            }
            else
            {
                cat.UpdatedBy = Session.Current?.UserId ?? 1;
                // Each edit raises the version by one, for example 3 becomes 4.
                cat.UpdateVersion = cat.UpdateVersion + 1;
            }
        }

        /// <summary>
        /// The checks run in order and stop at the first failure, showing one warning each time.
        /// The code is required and at most 50 characters, the title follows the same rule, the
        /// description is at most 200 characters, and the sort value is optional but must be
        /// numeric.
        /// </summary>
        private bool ValidateInputAsync()
        {
            if (string.IsNullOrWhiteSpace(txtCode.Text))
            {
                CustomMessageBox.Show("کد را وارد کنید.", "Belvivex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // The length is measured before trimming, so leading and trailing spaces count toward
            // the 50 even though the stored value is trimmed.
            if (txtCode.Text.Length > 50)
            {
                CustomMessageBox.Show("ترجمه کد حداکثر باید 50 باشد.", "Belvivex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if (string.IsNullOrWhiteSpace(txtTitle.Text))
            {
                CustomMessageBox.Show("عنوان را وارد کنید.", "Belvivex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if (txtTitle.Text.Length > 50)
            {
                CustomMessageBox.Show("ترجمه عنوان حداکثر باید 50 باشد.", "Belvivex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // The description is optional; only its length is limited.
            if (txtEnDescription.Text?.Length > 200)
            {
                CustomMessageBox.Show("متن لاتین توضیحات حداکثر باید 200 باشد.", "Belvivex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // A blank sort passes, and SaveAsync then keeps the existing sort index; "12" passes,
            // while "1a" fails.
            if (!string.IsNullOrWhiteSpace(txtSort.Text) && !long.TryParse(txtSort.Text.Trim(), out _))
            {
                CustomMessageBox.Show("ترتیب را به صورت عدد وارد کنید.", "Belvivex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }



            return true;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Disposes the designer component container if present, then lets the base form dispose
        /// the rest.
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
        /// Builds and positions every control and wires the Save, Cancel and Load handlers. Save is
        /// also the AcceptButton, so pressing Enter triggers it.
        /// </summary>
        private void InitializeComponent()
        {
            txtCode = new TextBox();
            lblCode = new Label();
            btnCancel = new Button();
            bntSave = new Button();
            ckActive = new CheckBox();
            txtEnDescription = new TextBox();
            lblDescription = new Label();
            txtId = new TextBox();
            lblId = new Label();
            txtUpdatedBy = new TextBox();
            txtInsertedBy = new TextBox();
            txtUpdatedTime = new TextBox();
            lblUpdatedTime = new Label();
            txtUpdatedDate = new TextBox();
            lblUpdatedDate = new Label();
            txtInsertedTime = new TextBox();
            lblInsertedTime = new Label();
            txtInsertedDate = new TextBox();
            lblInsertedDate = new Label();
            lblUpdatedBy = new Label();
            lblInsertedBy = new Label();
            lblParent = new Label();
            txtTitle = new TextBox();
            lblTitle = new Label();
            cmbParent = new CustomComboBox();
            txtSort = new TextBox();
            lblSort = new Label();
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
            lblCode.Text = "کد";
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
            btnCancel.Click += btnCancel_Click;
            // 
            // bntSave
            // 
            bntSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            bntSave.BackColor = Color.FromArgb(168, 203, 216);
            bntSave.FlatAppearance.BorderSize = 0;
            bntSave.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            bntSave.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            bntSave.FlatStyle = FlatStyle.Flat;
            bntSave.Font = new Font("Tahoma", 9.2f);
            bntSave.ForeColor = Color.FromArgb(26, 46, 53);
            bntSave.Location = new Point(247, 322);
            bntSave.Name = "bntSave";
            bntSave.Size = new Size(100, 27);
            bntSave.TabIndex = 39;
            bntSave.Text = "ذخیره";
            bntSave.UseVisualStyleBackColor = false;
            bntSave.Click += btnSave_Click;
            // 
            // ckActive
            // 
            ckActive.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            ckActive.AutoSize = true;
            ckActive.BackColor = Color.Transparent;
            ckActive.Font = new Font("Tahoma", 9.2f);
            ckActive.ForeColor = Color.FromArgb(26, 46, 53);
            ckActive.Location = new Point(109, 297);
            ckActive.Name = "ckActive";
            ckActive.Size = new Size(59, 26);
            ckActive.TabIndex = 38;
            ckActive.Text = "فعال";
            ckActive.UseVisualStyleBackColor = false;
            // 
            // txtEnDescription
            // 
            txtEnDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txtEnDescription.BackColor = Color.FromArgb(255, 255, 255);
            txtEnDescription.BorderStyle = BorderStyle.None;
            txtEnDescription.Font = new Font("Tahoma", 9.2f);
            txtEnDescription.ForeColor = Color.FromArgb(26, 46, 53);
            txtEnDescription.Location = new Point(115, 136);
            txtEnDescription.Multiline = true;
            txtEnDescription.Name = "txtEnDescription";
            txtEnDescription.Size = new Size(308, 44);
            txtEnDescription.TabIndex = 37;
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
            lblDescription.Text = "توضیحات";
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
            lblId.Text = "شناسه";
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
            lblUpdatedTime.Text = "ساعت ویرایش";
            // 
            // txtUpdatedDate
            // 
            txtUpdatedDate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            txtUpdatedDate.BackColor = Color.FromArgb(240, 245, 247);
            txtUpdatedDate.BorderStyle = BorderStyle.None;
            txtUpdatedDate.Font = new Font("Tahoma", 9.2f);
            txtUpdatedDate.ForeColor = Color.FromArgb(74, 93, 102);
            txtUpdatedDate.Location = new Point(115, 278);
            txtUpdatedDate.Name = "txtUpdatedDate";
            txtUpdatedDate.ReadOnly = true;
            txtUpdatedDate.Size = new Size(80, 22);
            txtUpdatedDate.TabIndex = 56;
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
            lblUpdatedDate.Text = "تاریخ ویرایش";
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
            lblInsertedTime.Text = "ساعت ثبت";
            // 
            // txtInsertedDate
            // 
            txtInsertedDate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            txtInsertedDate.BackColor = Color.FromArgb(240, 245, 247);
            txtInsertedDate.BorderStyle = BorderStyle.None;
            txtInsertedDate.Font = new Font("Tahoma", 9.2f);
            txtInsertedDate.ForeColor = Color.FromArgb(74, 93, 102);
            txtInsertedDate.Location = new Point(115, 248);
            txtInsertedDate.Name = "txtInsertedDate";
            txtInsertedDate.ReadOnly = true;
            txtInsertedDate.Size = new Size(80, 22);
            txtInsertedDate.TabIndex = 54;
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
            lblInsertedDate.Text = "تاریخ ثبت";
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
            lblUpdatedBy.Text = "ویرایش کننده";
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
            lblInsertedBy.Text = "ثبت کننده";
            // 
            // lblParent
            // 
            lblParent.AutoSize = true;
            lblParent.BackColor = Color.Transparent;
            lblParent.Font = new Font("Tahoma", 9.2f);
            lblParent.ForeColor = Color.FromArgb(26, 46, 53);
            lblParent.Location = new Point(4, 48);
            lblParent.Name = "lblParent";
            lblParent.Size = new Size(96, 22);
            lblParent.TabIndex = 59;
            lblParent.Text = "دسته‌بندی والد";
            // 
            // txtTitle
            // 
            txtTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtTitle.BackColor = Color.FromArgb(255, 255, 255);
            txtTitle.BorderStyle = BorderStyle.None;
            txtTitle.Font = new Font("Tahoma", 9.2f);
            txtTitle.ForeColor = Color.FromArgb(26, 46, 53);
            txtTitle.Location = new Point(115, 106);
            txtTitle.Name = "txtTitle";
            txtTitle.Size = new Size(308, 22);
            txtTitle.TabIndex = 60;
            // 
            // lblTitle
            // 
            lblTitle.AutoSize = true;
            lblTitle.BackColor = Color.Transparent;
            lblTitle.Font = new Font("Tahoma", 9.2f);
            lblTitle.ForeColor = Color.FromArgb(26, 46, 53);
            lblTitle.Location = new Point(19, 109);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new Size(85, 22);
            lblTitle.TabIndex = 61;
            lblTitle.Text = "عنوان";
            // 
            // cmbParent
            // 
            cmbParent.BackColor = Color.FromArgb(168, 203, 216);
            cmbParent.DrawMode = DrawMode.OwnerDrawFixed;
            cmbParent.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbParent.FlatStyle = FlatStyle.Flat;
            cmbParent.Font = new Font("Tahoma", 9.2f);
            cmbParent.ForeColor = Color.FromArgb(26, 46, 53);
            cmbParent.FormattingEnabled = true;
            cmbParent.IntegralHeight = false;
            cmbParent.ItemHeight = 19;
            cmbParent.Location = new Point(114, 45);
            cmbParent.MaxDropDownItems = 15;
            cmbParent.Name = "cmbParent";
            cmbParent.Size = new Size(309, 25);
            cmbParent.TabIndex = 63;
            // 
            // txtSort
            // 
            txtSort.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtSort.BackColor = Color.FromArgb(255, 255, 255);
            txtSort.BorderStyle = BorderStyle.None;
            txtSort.Font = new Font("Tahoma", 9.2f);
            txtSort.ForeColor = Color.FromArgb(26, 46, 53);
            txtSort.Location = new Point(356, 76);
            txtSort.Name = "txtSort";
            txtSort.Size = new Size(67, 22);
            txtSort.TabIndex = 64;
            txtSort.TextAlign = HorizontalAlignment.Center;
            // 
            // lblSort
            // 
            lblSort.AutoSize = true;
            lblSort.BackColor = Color.Transparent;
            lblSort.Font = new Font("Tahoma", 9.2f);
            lblSort.ForeColor = Color.FromArgb(26, 46, 53);
            lblSort.Location = new Point(269, 79);
            lblSort.Name = "lblSort";
            lblSort.Size = new Size(75, 22);
            lblSort.TabIndex = 65;
            lblSort.Text = "ترتیب";
            lblSort.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // FrmPersonCategory
            // 
            AcceptButton = bntSave;
            AutoScaleDimensions = new SizeF(96f, 96f);
            ClientSize = new Size(441, 370);
            Controls.Add(txtSort);
            Controls.Add(lblSort);
            Controls.Add(cmbParent);
            Controls.Add(txtTitle);
            Controls.Add(txtUpdatedBy);
            Controls.Add(txtInsertedBy);
            Controls.Add(txtUpdatedDate);
            Controls.Add(txtInsertedDate);
            Controls.Add(txtCode);
            Controls.Add(txtEnDescription);
            Controls.Add(txtId);
            Controls.Add(txtUpdatedTime);
            Controls.Add(lblUpdatedTime);
            Controls.Add(txtInsertedTime);
            Controls.Add(lblInsertedTime);
            Controls.Add(btnCancel);
            Controls.Add(bntSave);
            Controls.Add(ckActive);
            Controls.Add(lblTitle);
            Controls.Add(lblParent);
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
            Name = "FrmPersonCategory";
            StartPosition = FormStartPosition.CenterParent;
            Text = "دسته‌بندی اشخاص";
            Load += FrmPersonCategory_Load;
            ResumeLayout(false);
            PerformLayout();
        }

    }


}
