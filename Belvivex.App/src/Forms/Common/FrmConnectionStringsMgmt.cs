/*
 * Builds the form, sets up the grid columns and the change handlers, starts in view mode, and
 * waits for the first Shown event to load the connections. Edits to the detail fields go through
 * UpdateGeneratedString and are rebuilt only in edit mode. A new connection is saved at once under
 * the entered name with a default pattern from resources. The list is then reloaded, the new row
 * selected and edit mode entered. SetCredentialFieldsEnabled and ClearFields keep the credential
 * and detail controls in line with the current mode.
 */
using Belvivex.App.Services.sec;
using Belvivex.App.Utilities.Data;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;

namespace Belvivex.App.Forms.Common;
public partial class FrmConnectionStringsMgmt : BaseForm
{
    /// <summary>
    /// Service used for the database list, server discovery, connection test, existence check and
    /// restore.
    /// </summary>
    private readonly IDatabaseOpsService _dbOps;
    public FrmConnectionStringsMgmt(IDatabaseOpsService dbOps)
    {
        InitializeComponent();
        _dbOps = dbOps;

        // Columns are created before events are attached and before any rows are added, since the
        // loaders look up cells by these column names.
        InitializeGridView();
        AddEvents();

        Text = Resources.FrmConnectionStringsMgmt.Title;
        // Replaces the button text set by the designer.
        _btnClose.Text = Resources.FrmConnectionStringsMgmt.BackupDbTitle;
        _btnClose.Visible = true;

        // Runs with no selection yet, so only the control states are set.
        SetEditMode(false);

        Shown += GridViewConnShown;
    }

    private void GridViewConnShown(object? sender, EventArgs e)
    {
        // Unsubscribes first, so the load runs only on the first Shown.
        Shown -= GridViewConnShown;
        EventHandlerExtensions.RunSafe(LoadStartupAsync, Resources.FrmConnectionStringsMgmt.LoadFailed);
    }

    /// <summary>
    /// Load connections and then start.
    /// </summary>
    private async Task LoadStartupAsync()
    {
        ShowStatus(Resources.FrmConnectionStringsMgmt.LoadingConnections, Color.Blue);
        try
        {
            // LoadConnectionsAsync catches its own errors, so the success status is shown even
            // after a failed load.
            await LoadConnectionsAsync();
            ShowStatus(Resources.FrmConnectionStringsMgmt.ConnectionsLoaded, Color.Green);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
            ShowStatus(Resources.FrmConnectionStringsMgmt.ErrorPrefix + ex.Message, Color.Red);
        }
    }

    private void InitializeGridView()
    {
        // Rows are added by hand in LoadConnectionsAsync, so no columns are generated
        // automatically.
        _connDataGridView.AutoGenerateColumns = false;
        _connDataGridView.AllowUserToAddRows = false;
        _connDataGridView.AllowUserToDeleteRows = false;
        _connDataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        // Single selection, so SelectedRows[0] in the selection handler is the only selected row.
        _connDataGridView.MultiSelect = false;

        _connDataGridView.Columns.Clear();
        _connDataGridView.Columns.Add(new DataGridViewTextBoxColumn() { Name = ColConnIndex, HeaderText = Resources.FrmConnectionStringsMgmt.ColIndexHeader, ReadOnly = true, Width = 50, DefaultCellStyle = new DataGridViewCellStyle() { Alignment = DataGridViewContentAlignment.MiddleCenter } });
        _connDataGridView.Columns.Add(new DataGridViewTextBoxColumn() { Name = ColConnName, HeaderText = Resources.FrmConnectionStringsMgmt.ColNameHeader, DataPropertyName = ColConnName, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
    }

    /// <summary>
    /// Add events by auto-update
    /// </summary>
    private void AddEvents()
    {
        _connDataGridView.SelectionChanged += GridViewConnSelectionChanged;
        // All four text boxes and the certificate check share one handler that rebuilds the
        // string.
        _txtConnServer.TextChanged += UpdateGeneratedString;
        _txtConnDatabase.TextChanged += UpdateGeneratedString;
        _txtConnUsername.TextChanged += UpdateGeneratedString;
        _txtConnPassword.TextChanged += UpdateGeneratedString;
        _chkTrustCert.CheckedChanged += UpdateGeneratedString;
        _cmbConnAuthType.SelectedIndexChanged += CmbConnAuthTypeSelectedIndexChanged;
        _btnGetDatabaseNames.Click += BtnGetDbListClick;
    }

    /// <summary>
    /// Auto-update connection string when controls change
    /// </summary>
    private void UpdateGeneratedString(object? sender, EventArgs e)
    {
        // The same guard as in UpdateFromGeneratedString, so no rebuild happens while the code is
        // filling the fields.
        if (_suppressEvents || !_isEditMode) return;

        UpdateFromGeneratedString();
    }

    /// <summary>
    /// Reset detail fields
    /// </summary>
    private void ClearFields()
    {
        _txtConnServer.Text = Resources.FrmConnectionStringsMgmt.EmptyString;
        _txtConnDatabase.Text = Resources.FrmConnectionStringsMgmt.EmptyString;
        _txtConnUsername.Text = Resources.FrmConnectionStringsMgmt.EmptyString;
        _txtConnPassword.Text = Resources.FrmConnectionStringsMgmt.EmptyString;
        _rtbGeneratedConnString.Text = Resources.FrmConnectionStringsMgmt.EmptyString;
        _rtbGeneratedConnString.Tag = Resources.FrmConnectionStringsMgmt.EmptyString;
        // Resets to Windows auth with certificate trust checked, the same as the designer
        // defaults.
        _cmbConnAuthType.SelectedIndex = 0; // Windows Auth
        _chkTrustCert.Checked = true;
        SetCredentialFieldsEnabled(false);

        // With no selection, the null name adds nothing and only the prefix is shown.
        _lblConnNameTitle.Text = Resources.FrmConnectionStringsMgmt.SelectNameFromList + _selectedConnection?.Name;
        _originalConnectionString = Resources.FrmConnectionStringsMgmt.EmptyString;
    }

    private void SetCredentialFieldsEnabled(bool enabled)
    {
        // Outside edit mode the credential boxes are always disabled, whatever is passed in.
        var enableAuth = _isEditMode && enabled;
        _txtConnUsername.Enabled = enableAuth;
        _txtConnPassword.Enabled = enableAuth;
    }

    /// <summary>
    /// Add new connection
    /// </summary>
    private void AddNewConnection()
    {
        // The suggested name is the prefix plus the count plus one, e.g. with 3 connections the
        // suggestion ends in 4.
        var newDatabaseName = InputBoxHelper.Show(
                Resources.FrmConnectionStringsMgmt.NewConnection,
                Resources.Resource.PleaseEnterNewName,
                Resources.FrmConnectionStringsMgmt.DefaultNamePrefix + (_connections.Count + 1));

        // A cancelled or blank entry creates nothing.
        if (string.IsNullOrWhiteSpace(newDatabaseName)) return;
        // The name check is exact and case-sensitive.
        if (_connections.Any(c => c.Name == newDatabaseName))
        {
            ShowMessage(Resources.FrmConnectionStringsMgmt.NameExists, Resources.FrmConnectionStringsMgmt.Caption, MessageBoxIcon.Warning);

            return;
        }

        // Saved at once with the default pattern, so the entry exists in storage even if the edit
        // that follows is cancelled.
        ConnectionManager.SaveConnectionString(newDatabaseName, Resources.FrmConnectionStringsMgmt.DefaultConnPattern);
        EventHandlerExtensions.RunSafe(() => AfterConnectionCreatedAsync(newDatabaseName), Resources.FrmConnectionStringsMgmt.CreateConnection);
    }

    /// <summary>
    /// Reload, select the new connection and open it for editing
    /// </summary>
    private async Task AfterConnectionCreatedAsync(string connectionName)
    {
        await ReloadAndSelectAsync(connectionName, true);
        ShowMessage(Resources.FrmConnectionStringsMgmt.ConnectionQuotePrefix + connectionName + Resources.FrmConnectionStringsMgmt.CreatedSuffix, Resources.FrmConnectionStringsMgmt.CreatedSuccess, MessageBoxIcon.Information);
    }

    private async Task ReloadAndSelectAsync(string connectionName, bool enterEditMode)
    {
        await LoadConnectionsAsync();
        // LoadConnectionsAsync keeps the old selection, so the new row has to be selected here by
        // name.
        SelectConnectionByName(connectionName);
        if (enterEditMode)
        {
            SetEditMode(true);
        }
    }

    private void SelectConnectionByName(string connectionName)
    {
        int idx = _connections.FindIndex(c => c.Name == connectionName);
        // An unknown name, or a grid shorter than the list, leaves the selection as it is.
        if (idx < 0 || idx >= _connDataGridView.Rows.Count) return;

        // Keeps SelectionChanged from acting while ClearSelection and Selected change the rows;
        // the details are loaded below instead.
        _isReloading = true;
        try
        {
            _selectedConnection = _connections[idx];
            _connDataGridView.ClearSelection();
            _connDataGridView.Rows[idx].Selected = true;
            _connDataGridView.CurrentCell = _connDataGridView.Rows[idx].Cells[0];
            // Fire-and-forget, so the caller's SetEditMode(true) runs while this details load may
            // still be pending.
            LoadConnectionDetails(connectionName);
        }
        finally
        {
            _isReloading = false;
        }
    }
}
