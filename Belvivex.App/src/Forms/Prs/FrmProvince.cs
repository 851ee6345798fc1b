/*
 * Edits a province record in a dialog. The caller passes the entity, and on load the form copies
 * its fields into the controls. On a valid save it writes the controls back into that same object,
 * stamps who and when, and closes with DialogResult.OK. Nothing here writes to the database; the
 * caller gets the changes through the shared object and the dialog result.
 */
using Microsoft.EntityFrameworkCore;

using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Forms.Prs;

public partial class FrmProvince : BaseForm
{
    private readonly IDbContextFactory<DBContext> _contextFactory;
    private readonly Provinces _province;
    private readonly bool _isNew;
    private readonly bool _isReadOnly;

    /// <summary>
    /// isNew picks the title and which audit pair gets stamped; isReadOnly locks the editing
    /// controls once the form loads.
    /// </summary>
    public FrmProvince(Provinces province, IDbContextFactory<DBContext> dbContextFactory, bool isNew = false, bool isReadOnly = false)
    {
        InitializeComponent();
        _province = province;
        _contextFactory = dbContextFactory;
        _isNew = isNew;
        Text = _isNew ? "ჩანაწერის დამატება" : $"ჩანაწერის რედაქტირება: {province.Name}";
        _isReadOnly = isReadOnly;
    }

    #region Event Methods

    private void FrmProvinceForm_Load(object sender, EventArgs e)
    {
        LoadEntityIntoUI();
    }

    private void LoadEntityIntoUI()
    {
        txtId.Text = _province.Id.ToString();
        txtName.Text = _province.Name;
        txtDescription.Text = _province.Description;
        chkIsActive.Checked = _province.IsActive;
        // A new record has no inserter yet, so the current session user is shown as the one who
        // will be recorded on save.
        txtInsertedBy.Text = _isNew ? Session.Current.UserName : _province.InsertedByNavigation?.Name ?? "-";
        txtUpdatedBy.Text = _province.UpdatedByNavigation?.Name ?? "-";
        txtInsertedServerDateTime.Text = _isNew ? "-" : _province.InsertServerDateTime.ToString();
        txtUpdatedServerDateTime.Text = _isNew ? "-" : _province.UpdateServerDateTime.ToString();

        SetControlsState();
    }

    /// <summary>
    /// Sets the state of UI controls based on whether the form is read-only.
    /// </summary>
    private void SetControlsState()
    {
        txtInsertedServerDateTime.ReadOnly = true;
        txtUpdatedServerDateTime.ReadOnly = true;
        txtUpdatedDate.ReadOnly = true;
        txtInsertedDate.ReadOnly = true;
        txtInsertedBy.ReadOnly = true;
        txtUpdatedBy.ReadOnly = true;

        // The button named btnCancel is wired to btnOk_Click, so hiding it removes the only save
        // path; the remaining button closes with Cancel.
        if (_isReadOnly)
        {
            txtId.ReadOnly = true;
            txtName.ReadOnly = true;
            txtDescription.ReadOnly = true;
            chkIsActive.Enabled = false;
            btnCancel.Visible = false;
        }
    }

    private void btnOk_Click(object sender, EventArgs e)
    {
        // Validation runs first so the entity stays untouched when input is rejected.
        if (!ValidateForm())
            return;

        SaveUIToEntity();
        DialogResult = DialogResult.OK;
        Close();
    }

    private void SaveUIToEntity()
    {
        _province.Name = txtName.Text;
        // Description is trimmed but Name is stored exactly as typed.
        _province.Description = txtDescription.Text?.Trim();
        _province.IsActive = chkIsActive.Checked;

        // The context is used only to read the server's clock, so both stamps come from the server
        // rather than this machine.
        var context = _contextFactory.CreateDbContext();
        if (_isNew)
        {
            _province.InsertedBy = Session.Current.UserId;
            _province.InsertServerDateTime = DateTimeHelper.GetServerDateTime(context);
        }
        else
        {
            _province.UpdatedBy = Session.Current.UserId;
            _province.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(context);
        }
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    private bool ValidateForm()
    {
        if (string.IsNullOrWhiteSpace(txtName.Text))
        {
            CustomMessageBox.Show("შეავსეთ სახელი", "შეცდომა", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        // Length is measured on the raw text, so a 48-character name with three trailing spaces
        // (51) is rejected.
        if (txtName.Text.Length > 50)
        {
            CustomMessageBox.Show("სახელის ველის სიმბოლოები არ უნდა აღემატებოდეს 50-ს", "შეცდომა", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        // With the null-conditional, a null Text compares as false and passes.
        if (txtDescription.Text?.Length > 200)
        {
            CustomMessageBox.Show("აღწერის ველის სიმბოლოები არ უნდა აღემატებოდეს 200-ს", "შეცდომა", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Releases the designer's component container, if one was created, before the base form
    /// disposes its controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #endregion

}
