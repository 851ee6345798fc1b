/*
 * Connects the buttons and editors to their actions and holds the save, delete and move flows.
 * Click handlers hand async work to EventHandlerExtensions.RunSafe, and some also wrap it in
 * ButtonHelper.RunSingleLockAsync with their own button. While editing, UpdateFromGeneratedString
 * rebuilds a connection string from the fields and stores the masked text and the full string in
 * the box's Tag. SaveConnectionAsync saves that Tag, reloads the list and leaves edit mode. Delete
 * and move change ConnectionManager first and then reload through LoadConnectionsAsync.
 */
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Utilities.Data;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Microsoft.Data.SqlClient;

namespace Belvivex.App.Forms.Common;
partial class FrmConnectionStringsMgmt
{
    /// <summary>
    /// Automatically build connection string from UI controls
    /// </summary>
    private void UpdateFromGeneratedString()
    {
        // Runs only while editing a selected connection, and not while the code itself is filling
        // the fields.
        if (_suppressEvents || !_isEditMode || _selectedConnection == null) return;

        // Needs both server and database; until both are filled, the box keeps its previous
        // string.
        if (string.IsNullOrEmpty(_txtConnServer.Text) || string.IsNullOrEmpty(_txtConnDatabase.Text))
        {
            return;
        }

        try
        {
            // Built from scratch from the fields, so keys of the stored string that have no field
            // are not carried over. For example, server "srv", database "Sales" and Windows auth
            // give Data Source, Initial Catalog, Integrated Security=True, TrustServerCertificate
            // and a fixed 15-second Connect Timeout.
            var builder = new SqlConnectionStringBuilder
            {
                DataSource = _txtConnServer.Text.Trim(),
                InitialCatalog = _txtConnDatabase.Text.Trim(),
                IntegratedSecurity = _cmbConnAuthType.SelectedIndex == 0,
                TrustServerCertificate = _chkTrustCert.Checked,
                ConnectTimeout = 15
            };

            // User and password are added only for SQL auth (index 1); the password is trimmed
            // like the other fields.
            if (_cmbConnAuthType.SelectedIndex == 1)
            {
                builder.UserID = _txtConnUsername.Text.Trim();
                builder.Password = _txtConnPassword.Text.Trim();
            }

            _rtbGeneratedConnString.Text = MaskConnectionPassword(builder.ConnectionString);
            _rtbGeneratedConnString.Tag = builder.ConnectionString;
        }
        catch (Exception ex)
        {
            // If the builder rejects a value, the error is logged and the box keeps its last
            // string.
            AppLogger.LogError(ex);
        }
    }

    private void CmbConnAuthTypeSelectedIndexChanged(object? sender, EventArgs e)
    {
        if (_suppressEvents || !_isEditMode) return;
        // Turns the credential boxes on only for SQL auth, then rebuilds the string for the new
        // auth type.
        SetCredentialFieldsEnabled(_cmbConnAuthType.SelectedIndex == 1);
        UpdateFromGeneratedString();
    }

    /// <summary>
    /// cancel edit
    /// </summary>
    private void BtnCancelClick(object? sender, EventArgs e)
    {
        CancelEdit();
    }

    /// <summary>
    /// enter edit mode
    /// </summary>
    private void BtnEditConnClick(object? sender, EventArgs e)
    {
        SetEditMode(true);
    }

    /// <summary>
    /// add new connection
    /// </summary>
    private void BtnAddNewConnectionClick(object? sender, EventArgs e)
    {
        AddNewConnection();
    }

    /// <summary>
    /// delete current
    /// </summary>
    private void BtnDeleteConnectionClick(object? sender, EventArgs e)
    {
        DeleteConnection();
    }

    /// <summary>
    /// save current
    /// </summary>
    private void BtnSaveConnectionButtonClick(object? sender, EventArgs e)
    {
        // The save runs async under RunSafe; SaveConnectionAsync's _isSaving flag rejects a second
        // click while it is running.
        EventHandlerExtensions.RunSafe(SaveConnectionAsync, Resources.FrmConnectionStringsMgmt.SaveConnection);
    }

    private void BtnMoveUpClick(object? sender, EventArgs e)
    {
        // -1 means up; MoveConnectionAsync treats any other value as down.
        MoveConnection(-1);
    }

    private void BtnMoveDownClick(object? sender, EventArgs e)
    {
        MoveConnection(1);
    }

    private void BtnCloseClick(object? sender, EventArgs e)
    {
        Close();
    }

    /// <summary>
    /// action get dbs
    /// </summary>
    private void BtnGetDbListClick(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(GetDatabaseNamesAsync, Resources.FrmConnectionStringsMgmt.GetDbList);
    }

    /// <summary>
    /// search sql servers on the network
    /// </summary>
    private void BtnDiscoverServersClick(object? sender, EventArgs e)
    {
        // The discovery runs through ButtonHelper with its own button and under RunSafe, which
        // labels failures with the resource text.
        EventHandlerExtensions.RunSafe<bool>(() => ButtonHelper.RunSingleLockAsync(_btnDiscoverServers, DiscoverServersAsync), Resources.FrmConnectionStringsMgmt.BtnDiscoverServers);
    }

    /// <summary>
    /// test button click based on select connection
    /// </summary>
    private void BtnTestConnectionWinClick(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe<bool>(() => ButtonHelper.RunSingleLockAsync(_btnTestConnectionWin, TestCurrentConnectionAsync), Resources.FrmConnectionStringsMgmt.BtnTestConnection);
    }

    /// <summary>
    /// restore a backup into the selected connection
    /// </summary>
    private void BtnBackupRestoreClick(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe<bool>(() => ButtonHelper.RunSingleLockAsync(_btnBackupRestore, RestoreDatabaseAsync), Resources.FrmConnectionStringsMgmt.BtnDbBackup);
    }

    /// <summary>
    /// delete record
    /// </summary>
    private void DeleteConnection()
    {
        EventHandlerExtensions.RunSafe(DeleteSelectedConnectionAsync, Resources.FrmConnectionStringsMgmt.DeleteConnection);
    }

    /// <summary>
    /// delete selected connection
    /// </summary>
    private async Task DeleteSelectedConnectionAsync()
    {
        // The selection is captured before the dialogs, so the name used below cannot change while
        // the question is open.
        if (_selectedConnection == null)
            return;

        var connection = _selectedConnection;
        // The default connection cannot be deleted; a warning is shown instead.
        if (ConnectionManager.IsDefaultConnection(connection.Name))
        {
            ShowMessage(Resources.FrmConnectionStringsMgmt.CannotDelBase, Resources.FrmConnectionStringsMgmt.ErrorCaption, MessageBoxIcon.Warning);
            return;
        }

        var result = ShowQuestion(Resources.FrmConnectionStringsMgmt.ConfirmDeletePrefix + connection.Name + Resources.FrmConnectionStringsMgmt.ConfirmDeleteSuffix);
        if (result != DialogResult.Yes) return;

        // Deleted on the UI thread before the reload. The deleted name is then missing, so
        // LoadConnectionsAsync falls back to the first row.
        ConnectionManager.DeleteConnection(connection.Name);
        await LoadConnectionsAsync();
        ShowMessage(Resources.FrmConnectionStringsMgmt.DelSuccess, Resources.FrmConnectionStringsMgmt.CreatedSuccess, MessageBoxIcon.Information);
    }

    /// <summary>
    /// Save connection
    /// </summary>
    private async Task SaveConnectionAsync()
    {
        if (_selectedConnection == null || _isSaving)
            return;

        _isSaving = true;
        try
        {
            // Tag holds the full unmasked string; it is empty after ClearFields or when nothing
            // was generated.
            var generatedString = _rtbGeneratedConnString.Tag?.ToString()?.Trim() ?? string.Empty;
            if (string.IsNullOrEmpty(generatedString))
            {
                ShowMessage(Resources.FrmConnectionStringsMgmt.ConnStrEmpty, Resources.FrmConnectionStringsMgmt.ErrorCaption, MessageBoxIcon.Error);
                return;
            }

            // check valid
            try
            {
                // Parsed only to check the syntax; the builder object is thrown away.
                _ = new SqlConnectionStringBuilder(generatedString);
            }
            catch (Exception ex)
            {
                ShowError(Resources.FrmConnectionStringsMgmt.InvalidConnStr, ex);
                return;
            }

            // The name is captured before the await, so the save targets the connection that was
            // selected when Save was clicked.
            string targetName = _selectedConnection.Name;
            await Task.Run(() => ConnectionManager.SaveConnectionString(targetName, generatedString));

            _isReloading = true;
            try
            {
                // The finally clears the flag even if the reload throws.
                await LoadConnectionsAsync();
            }
            finally
            {
                _isReloading = false;
            }

            // Called after the reload, and it reloads the details of the saved connection from
            // storage.
            SetEditMode(false);
            ShowMessage(Resources.FrmConnectionStringsMgmt.ConnectionQuotePrefix + targetName + Resources.FrmConnectionStringsMgmt.SavedSuffix, Resources.FrmConnectionStringsMgmt.CreatedSuccess, MessageBoxIcon.Information);
        }
        catch (Exception ex)
        {
            ShowError(Resources.FrmConnectionStringsMgmt.SaveFailed, ex);
        }
        finally
        {
            _isSaving = false;
        }
    }

    /// <summary>
    /// Move the selected connection one place up (-1) or down
    /// </summary>
    private void MoveConnection(int direction)
    {
        EventHandlerExtensions.RunSafe(() => MoveConnectionAsync(direction), Resources.FrmConnectionStringsMgmt.MoveConnection);
    }

    private async Task MoveConnectionAsync(int direction)
    {
        if (_selectedConnection == null)
            return;

        var connection = _selectedConnection;
        // The default connection keeps its place; moving it only shows a notice.
        if (ConnectionManager.IsDefaultConnection(connection.Name))
        {
            ShowMessage(Resources.FrmConnectionStringsMgmt.CannotMoveBase, Resources.FrmConnectionStringsMgmt.Caption, MessageBoxIcon.Information);
            return;
        }

        // LoadConnectionsAsync does not change the mode, so when editing, SetEditMode(true) below
        // reads the stored string into Tag and the cancel baseline again.
        var wasEditing = _isEditMode;
        if (direction == -1)
        {
            ConnectionManager.MoveUp(connection.Name);
        }
        else
        {
            ConnectionManager.MoveDown(connection.Name);
        }

        await LoadConnectionsAsync();
        if (wasEditing)
        {
            SetEditMode(true);
        }
    }

    /// <summary>
    /// Get dbs from server async
    /// </summary>
    private async Task GetDatabaseNamesAsync()
    {
        // Runs the list lookup through ButtonHelper with the search button.
        await ButtonHelper.RunSingleLockAsync(_btnGetDatabaseNames, GetDatabaseListAsync);
    }

    /// <summary>
    /// Get dbs from server
    /// </summary>
    private async Task<bool> GetDatabaseListAsync()
    {
        // The chosen database is written into an editable field, so edit mode is required.
        if (!_isEditMode)
        {
            ShowMessage(Resources.FrmConnectionStringsMgmt.PleaseEnterEdit, Resources.FrmConnectionStringsMgmt.Caption, MessageBoxIcon.Warning);
            return false;
        }

        if (string.IsNullOrEmpty(_txtConnServer.Text))
        {
            ShowMessage(Resources.FrmConnectionStringsMgmt.PleaseEnterSrv, Resources.FrmConnectionStringsMgmt.Caption, MessageBoxIcon.Warning);
            return false;
        }

        var isWindowsAuth = _cmbConnAuthType.SelectedIndex == 0;
        // With Windows auth, an empty user and password are sent.
        var databases = await _dbOps.GetDatabaseListAsync(_txtConnServer.Text.Trim(), isWindowsAuth ? Resources.FrmConnectionStringsMgmt.EmptyString : _txtConnUsername.Text.Trim(), isWindowsAuth ? Resources.FrmConnectionStringsMgmt.EmptyString : _txtConnPassword.Text.Trim(), isWindowsAuth);

        if (databases.Count == 0)
        {
            ShowMessage(Resources.FrmConnectionStringsMgmt.DBNotFoundMsg, Resources.FrmConnectionStringsMgmt.Caption, MessageBoxIcon.Warning);
            return false;
        }

        // Database names are shown sorted ascending, with the name used as both display text and
        // value.
        var selectedDb = await SelectorService.ShowSelectorAsync(databases,
            title: Resources.FrmConnectionStringsMgmt.SelectDB,
            displayMember: s => s,
            valueMember: s => s,
            orderBy: s => s,
            descending: false,
            additionalProperties: null,
            formSize: new Size(400, 450),
            owner: null);

        // An empty result means the selector was closed without a choice; the field is left as it
        // is and false is returned.
        if (!string.IsNullOrEmpty(selectedDb))
        {
            _txtConnDatabase.Text = selectedDb;
            UpdateFromGeneratedString();
            return true;
        }

        return false;
    }
}
