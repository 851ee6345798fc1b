/*
 * Keeps the form's shared state and the helpers that load, show and mask connection strings.
 * LoadConnectionsAsync reads the saved items off the UI thread, rebuilds the grid, restores the
 * selection by name and then awaits LoadConnectionDetailsAsync, which parses the stored string
 * into the detail fields. While the code fills controls, _suppressEvents and _isReloading are set
 * so the selection and text-change handlers ignore those changes. SetEditMode switches the
 * controls between view and edit mode. Entering edit mode captures the stored string, and leaving
 * it reloads the saved details. The generated-string box holds masked text for display and the
 * full string in its Tag, which saving and testing read.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Utilities.Data;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Microsoft.Data.SqlClient;

namespace Belvivex.App.Forms.Common;
partial class FrmConnectionStringsMgmt
{
    /// <summary>
    /// Kept in the order ConnectionManager returns, so grid row i always shows _connections[i]; the
    /// selection handler and SelectConnectionByName rely on that match.
    /// </summary>
    private List<ConnectionManager.ConnectionItem> _connections = [];
    /// <summary>
    /// Matched by Name, not by reference, so a reload can keep the same connection selected even
    /// though the list holds new objects.
    /// </summary>
    private ConnectionManager.ConnectionItem? _selectedConnection;

    // ─── UI State ───
    private bool _isEditMode = false;
    /// <summary>
    /// While true, the text, check and selection handlers return early, so values the code writes
    /// into the fields are not rebuilt into a new string.
    /// </summary>
    private bool _suppressEvents = false;
    /// <summary>
    /// Set while the grid is rebuilt or reselected, so SelectionChanged events raised by
    /// Rows.Clear, Rows.Add or setting Selected do not start their own detail loads.
    /// </summary>
    private bool _isReloading = false;
    /// <summary>
    /// Stops a second SaveConnectionAsync from running while the first is still awaiting.
    /// </summary>
    private bool _isSaving = false;
    /// <summary>
    /// The stored string as last read from storage, either on a detail load or on entering edit
    /// mode; CancelEdit puts the box back to this value.
    /// </summary>
    private string _originalConnectionString = string.Empty;

    /// <summary>
    /// Column names come from resources; InitializeGridView creates the columns under these names,
    /// and the cell lookups below find them by the same names.
    /// </summary>
    private static string ColConnIndex => Resources.FrmConnectionStringsMgmt.ColConnIndex;
    private static string ColConnName => Resources.FrmConnectionStringsMgmt.ColConnName;

    /// <summary>
    /// Load all connections and populate the grid
    /// </summary>
    private async Task LoadConnectionsAsync()
    {
        // Both flags are raised before the rows are cleared, because clearing and adding rows
        // fires SelectionChanged.
        _suppressEvents = true;
        _isReloading = true;
        try
        {
            // The read runs on a worker thread; the code after the await runs back on the UI
            // thread, where the grid can be touched.
            _connections = await Task.Run(() => ConnectionManager.GetAllConnectionItems().ToList());

            // Clear current rows if any
            _connDataGridView.Rows.Clear();

            // The number column is 1-based, so the third item shows 3.
            for (int i = 0; i < _connections.Count; i++)
            {
                var conn = _connections[i];
                int rowIndex = _connDataGridView.Rows.Add();
                _connDataGridView.Rows[rowIndex].Cells[ColConnIndex].Value = i + 1;
                // Only the first item gets the current-connection prefix and the bold green style
                // below.
                _connDataGridView.Rows[rowIndex].Cells[ColConnName].Value = (i == 0 ? Resources.FrmConnectionStringsMgmt.CurrentConnectionPrefix + conn.Name : conn.Name);
                _connDataGridView.Rows[rowIndex].Height = 30;

                if (i == 0)
                {
                    _connDataGridView.Rows[rowIndex].DefaultCellStyle.Font = Session.FontNormalBold;
                    _connDataGridView.Rows[rowIndex].DefaultCellStyle.ForeColor = Color.Green;
                }
            }

            // Select first row by default if none is selected
            if (_connections.Count > 0)
            {
                // Prefers the previously selected name. If that name is gone, FindIndex returns -1
                // and the first row is used, e.g. after "B" is deleted the first item becomes
                // selected.
                string targetName = _selectedConnection?.Name ?? _connections[0].Name;
                int idx = _connections.FindIndex(c => c.Name == targetName);
                if (idx < 0) idx = 0;

                _selectedConnection = _connections[idx];
                _connDataGridView.Rows[idx].Selected = true;
                _connDataGridView.CurrentCell = _connDataGridView.Rows[idx].Cells[0];
                // Awaited directly so the fields are filled before the flags reset. Its own
                // finally clears _suppressEvents first, while _isReloading stays set until this
                // method's finally.
                await LoadConnectionDetailsAsync(_selectedConnection.Name);
            }
        }
        catch (Exception ex)
        {
            // Logged only and not rethrown, so awaiting callers carry on as if the load finished.
            AppLogger.LogError(ex, Resources.FrmConnectionStringsMgmt.LoadConnListFailed);
        }
        finally
        {
            _suppressEvents = false;
            _isReloading = false;
        }
    }

    /// <summary>
    /// Load details of a connection in the background
    /// </summary>
    private void LoadConnectionDetails(string connectionName)
    {
        // Fire-and-forget entry point for event handlers; RunSafe runs the async load, and the
        // resource text labels any failure.
        EventHandlerExtensions.RunSafe(() => LoadConnectionDetailsAsync(connectionName), Resources.FrmConnectionStringsMgmt.LoadConnDetails);
    }

    /// <summary>
    /// Load details of a selected connection into UI fields
    /// </summary>
    private async Task LoadConnectionDetailsAsync(string connectionName)
    {
        // Setting Text, SelectedIndex and Checked below would otherwise fire UpdateGeneratedString
        // and the auth-type handler.
        _suppressEvents = true;
        try
        {
            string connString = await Task.Run(() =>
            {
                // Any read error becomes an empty string, which takes the not-found branch below
                // rather than the catch.
                try { return ConnectionManager.GetConnectionString(connectionName); }
                catch { return string.Empty; }
            });

            // Recorded even when empty; CancelEdit then skips restoring the box.
            _originalConnectionString = connString;

            if (string.IsNullOrEmpty(connString))
            {
                ClearFields();
                _lblConnNameTitle.Text = Resources.FrmConnectionStringsMgmt.NoDbStringFoundPrefix + connectionName + Resources.FrmConnectionStringsMgmt.NoDbStringFoundSuffix;
                ShowStatus(Resources.FrmConnectionStringsMgmt.ConnNotFoundStatusPrefix + connectionName + Resources.FrmConnectionStringsMgmt.ConnNotFoundStatusSuffix,
                          Color.Orange);
                return;
            }

            // A malformed stored string throws here and ends in the catch, which clears the fields
            // and shows a red status.
            var builder = new SqlConnectionStringBuilder(connString);

            _txtConnServer.Text = builder.DataSource;
            _txtConnDatabase.Text = builder.InitialCatalog;
            // Text shows the masked form, and Tag keeps the full string that save and test use.
            _rtbGeneratedConnString.Text = MaskConnectionPassword(connString);
            _rtbGeneratedConnString.Tag = connString;

            // Index 0 and 1 follow the designer's item order, which lists Windows first and then
            // SQL.
            if (builder.IntegratedSecurity)
            {
                _cmbConnAuthType.SelectedIndex = 0; // Windows Auth
                _txtConnUsername.Text = Resources.FrmConnectionStringsMgmt.EmptyString;
                _txtConnPassword.Text = Resources.FrmConnectionStringsMgmt.EmptyString;
            }
            else
            {
                _cmbConnAuthType.SelectedIndex = 1; // SQL Server Auth
                _txtConnUsername.Text = builder.UserID ?? Resources.FrmConnectionStringsMgmt.EmptyString;
                _txtConnPassword.Text = builder.Password ?? Resources.FrmConnectionStringsMgmt.EmptyString;
            }

            _chkTrustCert.Checked = builder.TrustServerCertificate;

            // SetCredentialFieldsEnabled also checks _isEditMode, so outside edit mode the user
            // and password boxes stay disabled whatever is passed.
            SetCredentialFieldsEnabled(_isEditMode && _cmbConnAuthType.SelectedIndex == 1);
            _lblConnNameTitle.Text = (_isEditMode ? Resources.FrmConnectionStringsMgmt.EditModeActivePrefix : Resources.FrmConnectionStringsMgmt.DetailsForPrefix) + connectionName;
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, Resources.FrmConnectionStringsMgmt.LoadConnDetailsFailedPrefix + connectionName + Resources.FrmConnectionStringsMgmt.LoadConnDetailsFailedSuffix);
            ClearFields();
            _lblConnNameTitle.Text = Resources.FrmConnectionStringsMgmt.CannotLoadPrefix + connectionName;
            ShowStatus(Resources.FrmConnectionStringsMgmt.ErrorPrefix + ex.Message, Color.Red);
        }
        finally
        {
            _suppressEvents = false;
        }
    }

    /// <summary>
    /// Event fired when selection changes in the grid
    /// </summary>
    private void GridViewConnSelectionChanged(object sender, EventArgs e)
    {
        // Ignores changes the code makes to the selection; only user clicks go on.
        if (_suppressEvents || _isReloading) 
            return;

        if (_connDataGridView.SelectedRows.Count == 0) 
            return;

        // MultiSelect is off and selection is by full row, so the first selected row is the only
        // one, and its index is its position in _connections.
        int selectedIndex = _connDataGridView.SelectedRows[0].Index;

        if (selectedIndex < 0 || selectedIndex >= _connections.Count)
            return;

        var selected = _connections[selectedIndex];

        // Clicking the row that is already selected does nothing, so an edit in progress is kept.
        if (_selectedConnection?.Name == selected.Name) 
            return;

        // Set before leaving edit mode, so the reload SetEditMode starts is for the new row too
        // and no late load of the old row can fill the fields.
        _selectedConnection = selected;

        // If we were in edit mode, exit without saving
        if (_isEditMode)
        {
            // Leaving edit mode here discards unsaved edits, and SetEditMode(false) itself starts
            // a detail load for the row just chosen.
            SetEditMode(false);
        }

        LoadConnectionDetails(_selectedConnection.Name);
        // A row is now selected, so backup and restore can be used.
        _btnBackupRestore.Enabled = true;

        ShowStatus(Resources.FrmConnectionStringsMgmt.SelectedPrefix + _selectedConnection.Name + Resources.FrmConnectionStringsMgmt.SelectedSuffix, Color.Green);
    }

    /// <summary>
    /// Enable / Disable edit mode of the panes
    /// </summary>
    /// <param name="enable"></param>
    private void SetEditMode(bool enable)
    {
        // Set first, because SetCredentialFieldsEnabled below reads it.
        _isEditMode = enable;
        
        // UI state with Edit Mode
        _btnEditConn.Enabled = !enable;
        // The list actions are off while editing, and only Save and Cancel are on.
        _btnNewConn.Enabled = !enable;
        _btnDeleteConn.Enabled = !enable;
        _btnTestConnectionWin.Enabled = !enable;
        _btnCancel.Enabled = enable;
        _btnSaveConn.Enabled = enable;

        // Editable fields
        _txtConnServer.ReadOnly = !enable;
        _txtConnDatabase.ReadOnly = !enable;
        _btnGetDatabaseNames.Enabled = enable;

        _cmbConnAuthType.Enabled = enable;
        _chkTrustCert.Enabled = enable;

        // Auto-generated string box stays readonly
        _rtbGeneratedConnString.ReadOnly = true;

        // With nothing selected, only the control states change.
        if (_selectedConnection == null)
            return;

        if (enable)
        {
            // On entry the string is read again from storage rather than taken from the box; it
            // becomes both the Tag and the baseline that Cancel returns to.
            SetCredentialFieldsEnabled(_cmbConnAuthType.SelectedIndex == 1);
            string fullString = GetConnectionStringSafe(_selectedConnection.Name);
            _rtbGeneratedConnString.Text = MaskConnectionPassword(fullString);
            _rtbGeneratedConnString.Tag = fullString;
            _originalConnectionString = fullString;
            return;
        }

        // On exit, any field edits are dropped by reloading the saved values.
        SetCredentialFieldsEnabled(false);
        LoadConnectionDetails(_selectedConnection.Name);
    }

    /// <summary>
    /// Cancel edit without saving
    /// </summary>
    private void CancelEdit()
    {
        if (_selectedConnection != null)
        {
            // The box is restored at once from the baseline; the fields follow when the background
            // load below finishes.
            if (!string.IsNullOrEmpty(_originalConnectionString))
            {
                _rtbGeneratedConnString.Text = MaskConnectionPassword(_originalConnectionString);
                _rtbGeneratedConnString.Tag = _originalConnectionString;
            }
            LoadConnectionDetails(_selectedConnection.Name);
        }
        // SetEditMode(false) also starts a detail load for the same connection.
        SetEditMode(false);
    }

    /// <summary>
    /// Read a saved connection string, empty when it cannot be read
    /// </summary>
    private static string GetConnectionStringSafe(string connectionName)
    {
        // Callers treat the empty result as "no string" and check for it before use.
        try
        {
            return ConnectionManager.GetConnectionString(connectionName);
        }
        catch
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Saved connection string pointed at the master database
    /// </summary>
    private static string GetMasterConnectionString(string connectionName)
    {
        // An unreadable or missing string gives an empty result instead of a master string.
        string connString = GetConnectionStringSafe(connectionName);
        if (string.IsNullOrEmpty(connString))
            return string.Empty;

        // Keeps the server, credentials and options, and replaces only the initial catalog with
        // the resource value. RestoreDatabaseAsync passes this in place of the stored string.
        return new SqlConnectionStringBuilder(connString) { InitialCatalog = Resources.FrmConnectionStringsMgmt.Master }.ConnectionString;
    }

    /// <summary>
    /// Show or hide the progress state and lock the action buttons
    /// </summary>
    private void SetBusy(bool busy, string? message = null)
    {
        _progressBar.Visible = busy;
        _progressBar.Style = busy ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks;
        // The edit-related buttons need both "not busy" and "not editing"; backup and discover
        // depend only on busy. Save and Cancel are left as they are.
        _btnTestConnectionWin.Enabled = !busy && !_isEditMode;
        _btnEditConn.Enabled = !busy && !_isEditMode;
        _btnNewConn.Enabled = !busy && !_isEditMode;
        _btnDeleteConn.Enabled = !busy && !_isEditMode;
        _btnBackupRestore.Enabled = !busy;
        _btnDiscoverServers.Enabled = !busy;

        if (busy && message != null)
        {
            ShowStatus(message, Color.Blue);
        }

        // Pumps pending messages so the marquee and status repaint before the awaited work starts;
        // other queued input can also run during this call.
        Application.DoEvents();
    }

    /// <summary>
    /// Hide the password of a connection string before showing it
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    private static string MaskConnectionPassword(string str)
    {
        // Null or empty input returns the resource's empty value.
        if (string.IsNullOrEmpty(str)) return Resources.FrmConnectionStringsMgmt.EmptyString;
        try
        {
            var builder = new SqlConnectionStringBuilder(str);
            // Only a non-empty password is replaced. The builder then writes the string out again,
            // so key names and order may differ from the input.
            if (!string.IsNullOrEmpty(builder.Password))
            {
                builder.Password = Resources.FrmConnectionStringsMgmt.MaskedPassword;
            }
            return builder.ToString();
        }
        catch
        {
            // Input the builder cannot parse is returned unchanged.
            return str;
        }
    }

    /// <summary>
    /// Sets text and foreground color. The background is picked by exact comparison with Red,
    /// Orange and Green; any other color, such as Blue, gets the info background.
    /// </summary>
    private void ShowStatus(string text, Color color)
    {
        _lblStatus.Text = text;
        _lblStatus.ForeColor = color;
        _lblStatus.BackColor = color == Color.Red ? Session.CurrentTheme.DangerBackColor :
                               color == Color.Orange ? Session.CurrentTheme.WarningBackColor :
                               color == Color.Green ? Session.CurrentTheme.SuccessBackColor :
                               Session.CurrentTheme.InfoBackColor;
    }

    /// <summary>
    /// log and show error
    /// </summary>
    /// <param name="context"></param>
    /// <param name="ex"></param>
    private void ShowError(string context, Exception ex)
    {
        // Logs the full exception, then shows the context and the exception message in an error
        // box.
        AppLogger.LogError(ex);
        ShowMessage(Resources.FrmConnectionStringsMgmt.OperationErrorPrefix + context + ": " + ex.Message, Resources.FrmConnectionStringsMgmt.ErrorCaption, MessageBoxIcon.Error);
    }

    private DialogResult ShowQuestion(string message)
    {
        // Yes/No box; callers go on only when the result is Yes.
        return CustomMessageBox.Show(message, Resources.FrmConnectionStringsMgmt.ConfirmCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
    }

    private void ShowMessage(string message, string title, MessageBoxIcon icon)
    {
        CustomMessageBox.Show(message, title, MessageBoxButtons.OK, icon);
    }
}
