/*
 * Edits one county in a dialog. The constructor stores the passed entity, a context factory and
 * the mode flags, then applies permissions, read-only state and field values behind a loading
 * indicator. Save validates the inputs, copies the fields and the chosen province id back into the
 * passed entity, stamps the creator or updater with server time, and closes with OK. The form
 * itself saves nothing to the database. The province button lets the user pick another active
 * province, which replaces the parent id that saving later copies.
 */
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel;
using System.Threading.Tasks;
namespace Belvivex.App.Forms.Prs;

public partial class FrmCounty : BaseForm
{
    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    private readonly Counties _county;
    private readonly bool _isNew;
    private readonly bool _isReadOnly;
    /// <summary>
    /// Not readonly because the province picker replaces it. If no province has this id, the
    /// province box shows the no-name text.
    /// </summary>
    private long _parentId;

    public FrmCounty(Counties county, IDbContextFactory<DBContext> dbContextFactory, bool isNew = false, bool isReadOnly = false, long parentId = 0)
    {
        InitializeComponent();

        _county = county;
        _dbContextFactory = dbContextFactory;
        _isNew = isNew;
        _isReadOnly = isReadOnly;
        _parentId = parentId;
        // A new record gets the add title. Otherwise read-only takes precedence over edit, and
        // both append the current name.
        Text = _isNew ? lang.AddNewCounty : _isReadOnly ? lang.ViewCounty + _county.Name : lang.EditCounty + _county.Name;

        this.RunWithHiddenLoading(Form_LoadAsync, lang.FormLoading);
    }

    private async Task Form_LoadAsync()
    {
        // Save visibility is set first. In read-only mode, UpdateFormState then also disables
        // Save.
        UpdatePermission();
        UpdateFormState();
        await LoadDataAsync();
    }

    private void UpdatePermission()
    {
        BtnSave.Visible = PermissionService.Check(Permissions.ProvincePermission.Save);
    }

    private void UpdateFormState()
    {
        if (_isReadOnly)
        {
            // Only direct children of the form are visited, which covers every control this form
            // adds.
            foreach (Control control in this.Controls)
            {
                if (control is TextBox txt)
                    txt.ReadOnly = true;
                else if (control is Button btn)
                    btn.Enabled = false;
                else if (control is CheckBox chk)
                    chk.Enabled = false;
                else if (control is ComboBox cmb)
                    cmb.Enabled = false;
            }
        }
    }

    #region Labels and UI Events

    private void Form_Load(object sender, EventArgs e)
    {
        // LoadDataAsync also runs on the constructor's load path, so it must stay repeatable; it
        // only overwrites control values.
        EventHandlerExtensions.RunSafe(() => LoadDataAsync(), lang.FormLoading);
    }

    private async Task LoadDataAsync()
    {
        txtId.Text = _county.Id.ToString();
        txtName.Text = _county.Name;
        txtDescription.Text = _county.Description;
        chkIsActive.Checked = _county.IsActive;
        // A new record has no creator yet, so the current session user is shown.
        txtCreatedBy.Text = _isNew ? Session.Current.UserName : _county.InsertedByNavigation?.Name ?? lang.NoNameAvailable;
        txtUpdatedBy.Text = _county.UpdatedByNavigation?.Name ?? lang.NoNameAvailable;

        var db = _dbContextFactory.CreateDbContext();
        // The province comes from _parentId, not from the entity, so the box reflects the id
        // passed in or picked.
        txtProvince.Text = (await db.Provinces.FirstOrDefaultAsync(p => p.Id == _parentId))?.Name ?? lang.NoNameAvailable;
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    private void btnSave_Click(object sender, EventArgs e)
    {
        if (!ValidateForm())
            return;

        PopulateEntity();

        DialogResult = DialogResult.OK;
        Close();
    }

    private void PopulateEntity()
    {
        _county.ProvinceId = _parentId;
        // Name is stored as typed, while description is trimmed.
        _county.Name = txtName.Text;
        _county.Description = txtDescription.Text?.Trim();
        _county.IsActive = chkIsActive.Checked;

        var context = _dbContextFactory.CreateDbContext();
        if (_isNew)
        {
            _county.InsertedBy = Session.Current.UserId;
            // The timestamp comes from the server through a fresh context, not the local clock.
            _county.InsertServerDateTime = DateTimeHelper.GetServerDateTime(context);
        }
        else
        {
            _county.UpdatedBy = Session.Current.UserId;
            _county.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(context);
        }
    }

    private bool ValidateForm()
    {
        if (string.IsNullOrWhiteSpace(txtName.Text))
        {
            CustomMessageBox.Show(lang.ErrorDialogNameIsRequired, lang.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }
        // The name is not trimmed, so surrounding spaces count: 49 letters plus two spaces is 51
        // and fails.
        if (txtName.Text.Length > 50)
        {
            CustomMessageBox.Show(lang.ErrorDialogNameIsTooLong, lang.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }
        // Checked before trimming, so spaces count toward the 200 limit.
        if (txtDescription.Text?.Length > 200)
        {
            CustomMessageBox.Show(lang.ErrorDialogDecriptionIsTooLong, lang.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        return true;
    }

    private void btnChange_Click(object sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => ButtonHelper.RunSingleLockAsync(btnChange, btnChange_ClickAsync), lang.FormLoading);
    }

    private async Task<bool> btnChange_ClickAsync()
    {
        using var db = _dbContextFactory.CreateDbContext();

        // Only active provinces are offered. They are projected to Id and Name, which the dynamic
        // selector reads by member name.
        var allParents = await db.Provinces
            .Where(p => p.IsActive)
            .Select(p => new { p.Id, p.Name })
            .ToListAsync();

        var selector = new FrmSelector<dynamic>(
            items: allParents,
            title: lang.SelectProvince,
            displayMember: c => c.Name,
            valueMember: c => c.Id.ToString()
        );

        // On cancel or with no selection, the province and _parentId stay unchanged.
        if (await selector.ShowDialogAsync(this) == DialogResult.OK && selector.SelectedItem != null)
        {
            txtProvince.Text = selector.SelectedItem.Name;
            _parentId = selector.SelectedItem.Id;
            txtName.Focus();
        }
        // Returns true whatever the dialog outcome.
        return true;
    }
    #endregion
}
