/*
 * Edits one city record in a dialog. The constructor stores the passed entity and the parent
 * county id, then runs loading behind a loading indicator: permissions and read-only mode are
 * applied first, then the controls are filled and the county name is looked up. A selector listing
 * active counties can replace the county. On OK the inputs are validated, then copied with audit
 * fields onto the passed city object, and the dialog closes with DialogResult.OK. Nothing is saved
 * to the database here, so the changes live only on that object.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Utilities;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;

namespace Belvivex.App.Forms.Prs
{
    public partial class FrmCity : BaseForm
    {
        private readonly IDbContextFactory<DBContext> _dbFactory;
        private readonly Cities _city;
        private readonly bool  _isNew;
        private readonly bool  _isReadOnly;
        /// <summary>
        /// Starts as parentId, not the city's own CountyId, and changes only when a county is
        /// picked; it is written to the city on save.
        /// </summary>
        private long _countyId;

        public FrmCity(Cities city, IDbContextFactory<DBContext> dbContextFactory, bool isNew = false, bool isReadOnly = false, long parentId = 0L)
        {
            InitializeComponent();
            _city       = city;
            _dbFactory  = dbContextFactory;
            _isNew        = isNew;
            _isReadOnly   = isReadOnly;
            _countyId = parentId;

            // isNew wins over isReadOnly when both are set.
            Text = _isNew? "À»  ‘Â—” «‰ ÃœÌœ": _isReadOnly? $"‰„«?‘ ‘Â—” «‰ {city.Name}" : $"ÊÌ—«?‘ ‘Â—” «‰ {city.Name}";

            this.RunWithHiddenLoading(InitializeFormAsync, "œ— Õ«· »«“ê?—Ì «ÿ·«⁄« ...");
        }

        #region Common Methods

        private async Task InitializeFormAsync()
        {
            ApplyPermissions();
            ApplyReadOnlyMode();
            await LoadDataAsync();
        }

        private void ApplyPermissions()
        {
            // Without the permission only Cancel remains, so the record can be viewed but not
            // submitted.
            btnOk.Visible = PermissionService.Check(PermissionKeys.CreateOrUpdate);
        }

        private void ApplyReadOnlyMode()
        {
            if (!_isReadOnly)
                return;

            // Only direct children of the form are walked. Every Button is disabled, including
            // Cancel and the county picker.
            foreach (Control c in Controls)
            {
                switch (c)
                {
                    case TextBox tb:
                        tb.ReadOnly = true;
                        break;
                    case Button btn:
                        btn.Enabled = false;
                        break;
                    case CheckBox chk:
                        chk.Enabled = false;
                        break;
                    case ComboBox cbo:
                        cbo.Enabled = false;
                        break;
                }
            }
        }

        private async Task LoadDataAsync()
        {
            txtId.Text            = _city.Id.ToString();
            txtName.Text          = _city.Name;
            txtCode.Text          = _city.Code;
            txtDescription.Text   = _city.Description;
            chkIsActive.Checked   = _city.IsActive;
            // A new record shows the current user as inserter. Otherwise the loaded navigation
            // name is used, or fallback text when it is null.
            txtInsertedBy.Text    = _isNew? Current.UserName : _city.InsertedByNavigation?.Name ?? "?‰œ—?Ã";
            txtUpdatedBy.Text     = _city.UpdatedByNavigation?.Name ?? "?‰œ—?Ã";

            await using var db = _dbFactory.CreateDbContext();

            // Resolved from _countyId; when it is 0 or matches no row, placeholder text is shown.
            txtCountyName.Text = (await db.Counties.FirstOrDefaultAsync(c => c.Id == _countyId))?.Name ?? "???";
        }

        /// <summary>
        /// Only mutates _city. The context is used just to fetch the server time for the audit
        /// stamp.
        /// </summary>
        private void SaveFormData()
        {
            _city.CountyId    = _countyId;
            _city.Code        = txtCode.Text;
            _city.Name        = txtName.Text;
            // Only the description is trimmed; name and code are stored as typed.
            _city.Description = txtDescription.Text?.Trim();
            _city.IsActive    = chkIsActive.Checked;

            var db  = _dbFactory.CreateDbContext();

            // A new record gets inserted-by fields and an edit gets updated-by fields, never both.
            if (_isNew)
            {
                _city.InsertedBy           = Current.UserId;
                _city.InsertServerDateTime = DateTimeHelper.GetServerDateTime(db);
            }
            else
            {
                _city.UpdatedBy            = Current.UserId;
                _city.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(db);
            }
        }

        /// <summary>
        /// Checks run in order and the first failure warns and returns false. A name of 51
        /// characters fails and 50 passes, counted before trimming. A null description skips its
        /// check.
        /// </summary>
        private bool ValidateForm()
        {
            if (string.IsNullOrWhiteSpace(txtName.Text))
            {
                CustomMessageBox.Show("‰«„ ‘Â—” «‰ —« Ê«—œ ﬂ‰?œ.", "Œÿ«" ,MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if (txtName.Text.Length > 50)
            {
                CustomMessageBox.Show("‰«„ ‘Â—” «‰ —«? Õœ«ﬂÀ— 50 ﬂ«—«ﬂ — œ« ÊÌ? ﬂ‰?œ.", "Œÿ«" ,MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if (txtDescription.Text?.Length > 200)
            {
                CustomMessageBox.Show("Ê÷?Õ«  ‰»?«?œ »?‘ — «“ 200 ﬂ«—«ﬂ — «” .", "Œÿ«" ,MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }

        #endregion

        #region Event Handlers

        private void BtnOk_Click(object sender, EventArgs e)
        {
            // Validating before SaveFormData leaves _city untouched when input is rejected.
            if (!ValidateForm())
                return;

            SaveFormData();

            DialogResult = DialogResult.OK;
            Close();
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void BtnCountyId_Click(object sender, EventArgs e)
        {
            // RunSafe runs the async picker and reports failures with the given message.
            EventHandlerExtensions.RunSafe<bool>(Btn_CountyId_ClickAsync, "Œÿ« œ— «‰ Œ«» ‘Â—” «‰.");
        }

        private Task<bool> Btn_CountyId_ClickAsync()
        {
            // The work runs under the button's single lock.
            return ButtonHelper.RunSingleLockAsync(btnCountyId, RunBtnCountyIdClickAsync);
        }

        private async Task<bool> RunBtnCountyIdClickAsync()
        {
            using var db = _dbFactory.CreateDbContext();

           // Only active counties are listed, projected to anonymous Id/Name pairs, which is why
           // the selector and result are read through dynamic.
           var  _list = await db.Set<Counties>()
                .Where(x => x.IsActive)
                .Select(m => new { m.Id, m.Name })
                .ToListAsync();
               
            var selector = new FrmSelector<object>(_list, "≈‰ Œ«» ”— Ì—", _ => ((dynamic)_).Name, _ => ((dynamic)_).Id.ToString());

            // A cancelled dialog or a null selection keeps the previous county.
            if (await FormDialogHelper.ShowDialogAsync(selector, this) == DialogResult.OK && selector.SelectedItem != null)
            {
                txtCountyName.Text = ((dynamic)selector.SelectedItem).Name;
                _countyId  = ((dynamic)selector.SelectedItem).Id;
                txtName.Focus();
            }

            // Always returns true; the result carries no outcome.
            return true;
        }

        #endregion
    }
}
