/*
 * Holds the help window, server discovery, connection test and backup restore. The last three
 * return bool for ButtonHelper.RunSingleLockAsync. They show progress with SetBusy(true) and undo
 * it with SetBusy(false) in a finally. Discovery puts the chosen server into the server field and
 * rebuilds the string. The test uses the stored string outside edit mode and the generated Tag
 * while editing. The restore always targets the stored string and connects through its master
 * variant.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common.Selector;

namespace Belvivex.App.Forms.Common;

partial class FrmConnectionStringsMgmt
{
    /// <summary>
    /// show help
    /// </summary>
    private void BtnShowHelpClick(object? sender, EventArgs e)
    {
        // Shows HTML help from resources in a separate right-to-left window owned by this form.
        string htmlLearn = Resources.FrmConnectionStringsMgmt.HelpHtml;

        System.Windows.Forms.Form browserForm = new System.Windows.Forms.Form();
        browserForm.Text = Resources.FrmConnectionStringsMgmt.ConnHelpTitle;
        browserForm.Size = new System.Drawing.Size(600, 550);
        browserForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        browserForm.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        browserForm.RightToLeftLayout = true;
        browserForm.Owner = this;

        System.Windows.Forms.WebBrowser webBrowser = new System.Windows.Forms.WebBrowser();
        webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
        webBrowser.DocumentText = htmlLearn;

        System.Windows.Forms.Button closeBtn = new System.Windows.Forms.Button();
        closeBtn.Text = Resources.FrmConnectionStringsMgmt.Close;
        closeBtn.Dock = System.Windows.Forms.DockStyle.Bottom;
        closeBtn.Height = 35;
        closeBtn.Font = Session.FontBig;
        closeBtn.Click += (s, args) => browserForm.Close();

        browserForm.Controls.Add(webBrowser);
        browserForm.Controls.Add(closeBtn);
        // Show, not ShowDialog, so the help stays open while this form can still be used; the
        // Close button and the title bar both close it.
        browserForm.Show(this);
    }

    /// <summary>
    /// Search sql servers and put the chosen one in the server field
    /// </summary>
    private async Task<bool> DiscoverServersAsync()
    {
        // The chosen server is written into the editable server field, so edit mode is required.
        if (!_isEditMode)
        {
            ShowMessage(Resources.FrmConnectionStringsMgmt.EditModeRequiredForSearch, Resources.FrmConnectionStringsMgmt.Caption, MessageBoxIcon.Warning);
            return false;
        }

        try
        {
            // Turns busy on before the button text changes; the finally puts both back.
            SetBusy(true, Resources.FrmConnectionStringsMgmt.SearchingServers);
            _btnDiscoverServers.Text = Resources.FrmConnectionStringsMgmt.SearchingText;

            var servers = await _dbOps.DiscoverSqlServersAsync();
            // No servers found gives a red status and a warning, and returns false.
            if (servers.Count == 0)
            {
                ShowStatus(Resources.FrmConnectionStringsMgmt.NoServersFoundStatus, Color.Red);
                ShowMessage(Resources.FrmConnectionStringsMgmt.NoServersFoundMsg, Resources.FrmConnectionStringsMgmt.ServerSearchCaption, MessageBoxIcon.Warning);
                return false;
            }

            var selectedServer = await SelectorService.ShowSelectorAsync(servers,
                title: Resources.FrmConnectionStringsMgmt.SelectServer,
                displayMember: s => s,
                valueMember: s => s,
                orderBy: s => s,
                descending: false,
                additionalProperties: null,
                formSize: new Size(550, 450),
                owner: null);

            // An empty choice means the selector was cancelled; the status turns orange and the
            // field is left as it is.
            if (string.IsNullOrEmpty(selectedServer))
            {
                ShowStatus(Resources.FrmConnectionStringsMgmt.NoServerSelected, Color.Orange);
                return false;
            }

            _txtConnServer.Text = selectedServer;
            ShowStatus(Resources.FrmConnectionStringsMgmt.SelectedServerPrefix + selectedServer + Resources.FrmConnectionStringsMgmt.SelectedServerSuffix, Color.Green);
            // Setting the text already fired UpdateGeneratedString through TextChanged in edit
            // mode; this call rebuilds the string again.
            UpdateFromGeneratedString();
            return true;
        }
        catch (Exception ex)
        {
            ShowError(Resources.FrmConnectionStringsMgmt.ServerSearchFailed, ex);
            return false;
        }
        finally
        {
            SetBusy(false);
            _btnDiscoverServers.Text = Resources.FrmConnectionStringsMgmt.DiscoverServersIdleText;
        }
    }

    /// <summary>
    /// Test the selected connection, or the edited one in edit mode
    /// </summary>
    private async Task<bool> TestCurrentConnectionAsync()
    {
        if (_selectedConnection == null)
        {
            ShowMessage(Resources.FrmConnectionStringsMgmt.NoSelection, Resources.FrmConnectionStringsMgmt.Caption, MessageBoxIcon.Warning);
            return false;
        }

        string connStr;
        // Outside edit mode the saved string is tested; while editing, the unsaved string in Tag
        // is tested instead.
        if (!_isEditMode)
        {
            connStr = GetConnectionStringSafe(_selectedConnection.Name);
        }
        else
        {
            connStr = _rtbGeneratedConnString.Tag?.ToString()?.Trim() ?? Resources.FrmConnectionStringsMgmt.EmptyString;
        }

        if (string.IsNullOrWhiteSpace(connStr))
        {
            ShowMessage(Resources.FrmConnectionStringsMgmt.ConnStrNotFound, Resources.FrmConnectionStringsMgmt.Caption, MessageBoxIcon.Warning);
            return false;
        }

        try
        {
            SetBusy(true, Resources.FrmConnectionStringsMgmt.TestingConnection);
            var status = await _dbOps.TestConnectionAsync(connStr);

            // Three outcomes: connected (green), server reachable but database missing (orange,
            // returns false), or any other failure (red, shows the status message).
            if (status.IsConnected)
            {
                ShowStatus(Resources.FrmConnectionStringsMgmt.ConnSuccessStatus, Color.Green);
                ShowMessage(Resources.FrmConnectionStringsMgmt.ConnectedToServerPrefix + status.ServerName + Resources.FrmConnectionStringsMgmt.DatabaseLabel + status.DatabaseName, Resources.FrmConnectionStringsMgmt.CreatedSuccess, MessageBoxIcon.Information);
                return true;
            }

            if (status.ServerExists && !status.DatabaseExists)
            {
                ShowStatus(Resources.FrmConnectionStringsMgmt.DbNotExistsStatusPrefix + status.DatabaseName + Resources.FrmConnectionStringsMgmt.DbNotExistsStatusSuffix, Color.Orange);
                ShowMessage(Resources.FrmConnectionStringsMgmt.DbNotExistsMessagePrefix + status.DatabaseName + Resources.FrmConnectionStringsMgmt.DbNotExistsMessageSuffix, Resources.FrmConnectionStringsMgmt.Caption, MessageBoxIcon.Information);
                return false;
            }

            ShowStatus(Resources.FrmConnectionStringsMgmt.ConnFailedStatus, Color.Red);
            ShowMessage(Resources.FrmConnectionStringsMgmt.ErrorPrefix + status.Message, Resources.FrmConnectionStringsMgmt.ErrorCaption, MessageBoxIcon.Error);
            return false;
        }
        catch (Exception ex)
        {
            ShowError(Resources.FrmConnectionStringsMgmt.ConnTestFailed, ex);
            return false;
        }
        finally
        {
            SetBusy(false);
        }
    }

    /// <summary>
    /// Restore a backup file into the selected connection's database
    /// </summary>
    private async Task<bool> RestoreDatabaseAsync()
    {
        if (_selectedConnection == null)
        {
            ShowMessage(Resources.FrmConnectionStringsMgmt.NoSelection, Resources.FrmConnectionStringsMgmt.Caption, MessageBoxIcon.Warning);
            return false;
        }

        // انتخاب فایل پشتیبان با OpenFileDialog
        string backupFile;
        // The dialog asks for the backup file; the checks below run before the dialog is disposed.
        using (var dialog = new OpenFileDialog
        {
            Title = Resources.FrmConnectionStringsMgmt.SelectBackupTitle,
            Filter = Resources.FrmConnectionStringsMgmt.SelectBackupFilter,
            DefaultExt = "bak",
            FileName = Resources.FrmConnectionStringsMgmt.EmptyString,
        })
        {
            // باز کردن فولدر برنامه به طور پیش‌فرض
            string appDir = AppDomain.CurrentDomain.BaseDirectory;
            string backupSubDir = Path.Combine(appDir, Resources.FrmConnectionStringsMgmt.BackupSubDirectory);
            // Opens in the backup subfolder of the app directory if it exists, otherwise in the
            // app directory itself.
            dialog.InitialDirectory = Directory.Exists(backupSubDir) ? backupSubDir : appDir;

            // Closing the dialog without OK shows a cancelled warning and returns false.
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                ShowMessage(Resources.FrmConnectionStringsMgmt.Cancelled, Resources.FrmConnectionStringsMgmt.BtnCancelText, MessageBoxIcon.Warning);
                return false;
            }

            backupFile = dialog.FileName;

            // Checked again after the dialog, because the dialog result alone does not prove the
            // file exists.
            if (!File.Exists(backupFile))
            {
                ShowMessage(Resources.FrmConnectionStringsMgmt.BackupFileNotFound, Resources.FrmConnectionStringsMgmt.ErrorCaption, MessageBoxIcon.Error);
                return false;
            }

            // اطمینان از فرمت bak
            if (!string.Equals(Path.GetExtension(backupFile), ".bak", StringComparison.OrdinalIgnoreCase))
            {
                ShowMessage(Resources.FrmConnectionStringsMgmt.InvalidBackupExtension, Resources.FrmConnectionStringsMgmt.ErrorCaption, MessageBoxIcon.Error);
                return false;
            }
        }
        // Shows which file will be used before the target is looked up.
        ShowStatus(Resources.FrmConnectionStringsMgmt.UsingPrefix + Path.GetFileName(backupFile), Color.Green);

        // The connection and the database and server names all come from the stored string, so
        // unsaved field edits do not change the target.
        string connStr = GetConnectionStringSafe(_selectedConnection.Name);
        if (string.IsNullOrEmpty(connStr))
        {
            ShowMessage(Resources.FrmConnectionStringsMgmt.ConnStrNotFound, Resources.FrmConnectionStringsMgmt.ErrorCaption, MessageBoxIcon.Error);
            return false;
        }

        // This parse and the existence check are outside the try below, so an exception here goes
        // up to the RunSafe wrapper of the click handler.
        var stored = new Microsoft.Data.SqlClient.SqlConnectionStringBuilder(connStr);
        string databaseName = stored.InitialCatalog;
        string serverName = stored.DataSource;
        // Whether the database already exists decides which confirmation text is asked and which
        // success message is shown.
        bool databaseExists = await _dbOps.DatabaseExistsAsync(connStr, databaseName);

        string question = !databaseExists
            ? Resources.FrmConnectionStringsMgmt.RestoreNewDbPrefix + databaseName + Resources.FrmConnectionStringsMgmt.RestoreNewDbMiddle
              + Resources.FrmConnectionStringsMgmt.RestoreNewDbFileLabel + Path.GetFileName(backupFile) + Resources.FrmConnectionStringsMgmt.RestoreQuestionSuffix
            : Resources.FrmConnectionStringsMgmt.RestoreOverwritePrefix + databaseName + Resources.FrmConnectionStringsMgmt.RestoreOverwriteServerLabel + serverName
              + Resources.FrmConnectionStringsMgmt.RestoreOverwriteWarning + Resources.FrmConnectionStringsMgmt.RestoreOverwriteFileLabel + Path.GetFileName(backupFile)
              + Resources.FrmConnectionStringsMgmt.RestoreQuestionSuffix;

        // Nothing is restored unless the user answers Yes.
        if (ShowQuestion(question) != DialogResult.Yes)
            return false;

        try
        {
            // غیرفعال کردن UI و نمایش پروگرس
            SetBusy(true, Resources.FrmConnectionStringsMgmt.RestoreInProgress);

            string masterConnStr = GetMasterConnectionString(_selectedConnection.Name);
            // Progress<string> is created on the UI thread, so each report calls ShowStatus back
            // on that thread.
            var progress = new Progress<string>(msg => ShowStatus(msg, Color.Blue));

            var result = await _dbOps.RestoreDatabaseAsync(backupFile, masterConnStr, progress);
            if (result.IsSuccess)
            {
                ShowMessage(databaseExists ? Resources.FrmConnectionStringsMgmt.RestoreOverwriteSuccess : Resources.FrmConnectionStringsMgmt.RestoreNewSuccess, Resources.FrmConnectionStringsMgmt.CreatedSuccess, MessageBoxIcon.Information);

                // The details are reloaded from storage after the restore; when editing,
                // SetEditMode(true) reads the stored string into Tag and the cancel baseline
                // again.
                bool wasEditing = _isEditMode;
                await LoadConnectionDetailsAsync(_selectedConnection.Name);
                if (wasEditing)
                {
                    SetEditMode(true);
                }
                return true;
            }

            ShowMessage("خطا: " + result.Message, Resources.FrmConnectionStringsMgmt.ErrorCaption, MessageBoxIcon.Error);
            return false;
        }
        catch (Exception ex)
        {
            ShowError(Resources.FrmConnectionStringsMgmt.RestoreFailed, ex);
            return false;
        }
        finally
        {
            SetBusy(false);
        }
    }
}
