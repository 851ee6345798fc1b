/*
 * Edits one product attribute in a modal dialog and writes the attribute itself. The constructor
 * copies the given entity into the boxes and locks them in read-only mode. SaveAsync validates,
 * rejects a name already used by another attribute of the same product, copies the boxes back onto
 * that same entity, stamps user, server time and version, and saves through a fresh context. OK
 * becomes the dialog result only after the save succeeds; a failure keeps the dialog open.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Prd
{
    /// <summary>
    /// Dialog that adds, views or edits one attribute (name and value) of a product. It saves the
    /// attribute itself and closes with OK only after a successful save; the product list reloads
    /// its attribute grid on OK.
    /// </summary>
    public class FrmProductAttributes : BaseForm
    {
        private readonly long _productId;
        /// <summary>
        /// The caller's entity. A save writes the edited values onto it, so the caller's object
        /// changes as well.
        /// </summary>
        private readonly ProductAttributes _attribute;
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly bool _isNew;
        private readonly bool _isReadOnly;

        private System.ComponentModel.IContainer? components = null;
        private TextBox txtName;
        private TextBox txtValue;
        private TextBox txtSortIndex;
        private TextBox txtDescription;
        private CheckBox chkIsActive;
        private Label lblName;
        private Label lblValue;
        private Label lblSortIndex;
        private Label lblDescription;
        private Button btnSave;
        private Button btnCancel;

        public FrmProductAttributes(long productId, ProductAttributes attribute, IDbContextFactory<DBContext> dbContextFactory, bool isNew = false, bool isReadOnly = false)
        {
            InitializeComponent();
            _productId = productId;
            _attribute = attribute;
            _dbContextFactory = dbContextFactory;
            _isNew = isNew;
            _isReadOnly = isReadOnly;

            // Three titles: new, read-only view or edit. The last two are followed by the
            // attribute's name.
            Text = _isNew ? "ثبت ویژگی کالا" : _isReadOnly ? "نمایش ویژگی " + attribute.Name : "ویرایش ویژگی " + attribute.Name;

            txtName.Text = _attribute.Name;
            txtValue.Text = _attribute.Value;
            txtSortIndex.Text = _attribute.SortIndex.ToString();
            txtDescription.Text = _attribute.Description;
            chkIsActive.Checked = _attribute.IsActive;

            txtName.ReadOnly = _isReadOnly;
            txtValue.ReadOnly = _isReadOnly;
            txtSortIndex.ReadOnly = _isReadOnly;
            txtDescription.ReadOnly = _isReadOnly;
            chkIsActive.Enabled = !_isReadOnly;
            // Hiding save in read-only mode leaves cancel as the only button.
            btnSave.Visible = !_isReadOnly;
        }

        /// <summary>
        /// Name and value are required (the table holds them NOT NULL), name up to 100 and value up
        /// to 255 characters; the sort index must be a whole number.
        /// </summary>
        private bool ValidateForm()
        {
            if (string.IsNullOrWhiteSpace(txtName.Text))
            {
                CustomMessageBox.Show("نام ویژگی را وارد کنید.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtName.Focus();
                return false;
            }
            if (string.IsNullOrWhiteSpace(txtValue.Text))
            {
                CustomMessageBox.Show("مقدار ویژگی را وارد کنید.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtValue.Focus();
                return false;
            }
            // Name and value lengths are checked after trimming, since both are stored trimmed.
            // The description is counted as typed.
            if (txtName.Text.Trim().Length > 100 || txtValue.Text.Trim().Length > 255 || txtDescription.Text?.Length > 500)
            {
                CustomMessageBox.Show("طول متن وارد شده بیش از حد مجاز است.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // An empty sort index passes and is saved as 0.
            if (!string.IsNullOrWhiteSpace(txtSortIndex.Text) && !long.TryParse(txtSortIndex.Text, out _))
            {
                CustomMessageBox.Show("ترتیب باید عدد باشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtSortIndex.Focus();
                return false;
            }
            return true;
        }

        private async Task SaveAsync()
        {
            if (!ValidateForm())
                return;

            try
            {
                await using var context = await _dbContextFactory.CreateDbContextAsync();
                var name = txtName.Text.Trim();

                // The table keeps one attribute of a name per product (UQ_RS_GoodCharacteristics_Characteristic_Name).
                if (await context.ProductAttributes.AnyAsync(a => a.ProductId == _productId && a.Name == name && a.Id != _attribute.Id))
                {
                    CustomMessageBox.Show("این ویژگی برای کالا قبلاً ثبت شده است.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Only reached when validation and the duplicate check pass; the entity is changed
                // from here on.
                _attribute.ProductId = _productId;
                _attribute.Name = name;
                _attribute.Value = txtValue.Text.Trim();
                _attribute.SortIndex = long.TryParse(txtSortIndex.Text, out var sortIndex) ? sortIndex : 0;
                _attribute.Description = txtDescription.Text?.Trim();
                _attribute.IsActive = chkIsActive.Checked;
                // The time is read through this context and used for whichever stamp applies.
                var serverDate = DateTimeHelper.GetServerDateTime(context);

                if (_isNew)
                {
                    _attribute.InsertedBy = Dtos.Session.Current.UserId;
                    _attribute.InserteServerDateTime = serverDate;
                    _attribute.UpdateVersion = 1;
                    context.ProductAttributes.Add(_attribute);
                }
                else
                {
                    _attribute.UpdatedBy = Dtos.Session.Current.UserId;
                    _attribute.UpdateServerDateTime = serverDate;
                    // Counts saves: a row with no version becomes 1, and one at 3 becomes 4.
                    _attribute.UpdateVersion = (_attribute.UpdateVersion ?? 0) + 1;
                    context.ProductAttributes.Update(_attribute);
                }

                // A failing save lands in the catch, and the dialog stays open for another try.
                await context.SaveChangesAsync();
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // The inner exception's message is shown when present, since a failed SaveChanges
                // wraps the database error in it.
                CustomMessageBox.Show("خطا در ذخیره اطلاعات: " + (ex.InnerException?.Message ?? ex.Message), "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// RunSafe runs the async save from the synchronous click event.
        /// </summary>
        private void BtnSave_Click(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(SaveAsync);

        private void BtnCancel_Click(object? sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls in code. The local Row helper puts a caption at x = 300 and a
        /// 270-wide box at x = 20 on the same row, with rows 35 pixels apart starting at 15. Enter
        /// presses save and Escape cancels.
        /// </summary>
        private void InitializeComponent()
        {
            txtName = new TextBox();
            txtValue = new TextBox();
            txtSortIndex = new TextBox();
            txtDescription = new TextBox();
            chkIsActive = new CheckBox();
            lblName = new Label();
            lblValue = new Label();
            lblSortIndex = new Label();
            lblDescription = new Label();
            btnSave = new Button();
            btnCancel = new Button();
            SuspendLayout();

            var font = new Font("Tahoma", 9.2F);
            void Row(Label label, string caption, Control box, int top)
            {
                label.Text = caption;
                label.AutoSize = true;
                label.Font = font;
                label.Location = new Point(300, top + 3);
                box.Font = font;
                box.Location = new Point(20, top);
                box.Size = new Size(270, 24);
                Controls.Add(label);
                Controls.Add(box);
            }

            txtName.Name = "txtName";
            txtValue.Name = "txtValue";
            txtSortIndex.Name = "txtSortIndex";
            txtDescription.Name = "txtDescription";
            Row(lblName, "نام ویژگی", txtName, 15);
            Row(lblValue, "مقدار", txtValue, 50);
            Row(lblSortIndex, "ترتیب", txtSortIndex, 85);
            Row(lblDescription, "توضیحات", txtDescription, 120);

            chkIsActive.Name = "chkIsActive";
            chkIsActive.Text = "فعال";
            chkIsActive.Font = font;
            chkIsActive.Location = new Point(20, 155);
            chkIsActive.AutoSize = true;
            Controls.Add(chkIsActive);

            btnSave.Name = "btnSave";
            btnSave.Text = "ذخیره";
            btnSave.Font = font;
            btnSave.Location = new Point(200, 190);
            btnSave.Size = new Size(90, 30);
            btnSave.Click += BtnSave_Click;
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "انصراف";
            btnCancel.Font = font;
            btnCancel.Location = new Point(100, 190);
            btnCancel.Size = new Size(90, 30);
            btnCancel.Click += BtnCancel_Click;
            Controls.Add(btnSave);
            Controls.Add(btnCancel);

            AcceptButton = btnSave;
            CancelButton = btnCancel;
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(390, 235);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            RightToLeft = RightToLeft.Yes;
            Name = "FrmProductAttributes";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
