/*
 * Shows one release's details and can download and install it through ISoftwareUpdateService. The
 * constructor builds the controls and fills them from the release passed in. The update button
 * disables itself, downloads and verifies that release while the progress bar shows progress, then
 * passes the temporary file to LaunchAndClose. Depending on _isDownloading, the cancel button
 * either cancels the download through the shared _downloadCts or closes the dialog. In check mode
 * OnLoad loads details for a null version, and the download-file button fetches the published
 * list, opens a selector and loads the chosen version into the same labels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Services.ops;
using Belvivex.App.Forms.Common;
using System.Reflection;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Helpers;
using A;
namespace Belvivex.App.Forms.Base;
/// <summary>
/// Dialog that shows one release's details and can download and install it. In check mode it starts
/// with no release and lets the user pick one from the published list.
/// </summary>
internal class FrmSoftwareUpdate : Belvivex.App.Forms.Common.BaseForm
{
    private readonly ISoftwareUpdateService _updateService;
    /// <summary>
    /// Release that the update button installs; only the constructor assigns it, so choosing
    /// another version in the selector changes the labels but never this field.
    /// </summary>
    private Belvivex.App.Services.ops.UpdateCheckResult? _updateInfo;
    private readonly bool _isCheckMode;
    /// <summary>
    /// Exists only while DownloadAndInstallAsync runs, from its creation until the finally block;
    /// otherwise null.
    /// </summary>
    private System.Threading.CancellationTokenSource? _downloadCts;
    /// <summary>
    /// Set by the update click and cleared when the download task ends; BtnCancel_Click reads it to
    /// choose between cancelling and closing.
    /// </summary>
    private bool _isDownloading;
    private System.ComponentModel.IContainer? components;
    private Panel _pnlHeader;
    private PictureBox _picLogo;
    private Label _lblTitle;
    private Label _lblMandatory;
    private Panel _pnlContent;
    private Label _lblCurrentVersion;
    private Label _lblLatestVersion;
    private Label _lblReleaseDate;
    private Label _lblFileSize;
    private Label _lblChangeLogTitle;
    private TextBox _txtChangeLog;
    private Label _lblNotesTitle;
    private TextBox _txtNotes;
    private Label _lblStatus;
    private ProgressBar _progressBar;
    private Label _lblDownloadStatus;
    private Panel _pnlButtons;
    private Button _btnUpdate;
    private Button _btnCancel;
    private TableLayoutPanel _tlpMain;
    private Panel _pnlVersionInfo;
    private Panel _pnlStatus;
    private Button _btnDownloadFile;
    public FrmSoftwareUpdate(ISoftwareUpdateService updateService, Belvivex.App.Services.ops.UpdateCheckResult? update, bool checkOnly = false)
    {
        // A release is required unless the form is opened in check mode.
        if (update == null && !checkOnly)
        {
            // The check runs before InitializeComponent, so an invalid call throws before any
            // control is created.
            throw new ArgumentException(ela.jfo.Bea(), ela.jfo.BeB());
        }
        InitializeComponent();
        _updateService = updateService;
        _updateInfo = update;
        _isCheckMode = checkOnly;
        // Called last because it reads _updateInfo and _isCheckMode and writes to the controls
        // that InitializeComponent created.
        InitializeView();
    }
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        PreserveControlStyle.PreserveFont(_lblTitle, true);
        _lblTitle.Font = Session.FontBigBold;
        if (_isCheckMode)
        {
            _lblTitle.Text = ela.jfo.Beb();
            _btnCancel.Text = ela.jfo.aFj();
            _btnUpdate.Visible = false;
            Text = ela.jfo.BeC();
            _btnDownloadFile.Visible = true;
            // LoadVersionInfoAsync still writes this label's text, but nothing in check mode shows
            // the label again.
            _lblLatestVersion.Visible = false;
            // Check mode repeats the title and button text from InitializeView, then loads details
            // with a null version. Here the update button is hidden, so only the version picker is
            // available.
            EventHandlerExtensions.RunSafe(() => LoadVersionInfoAsync(null), ela.jfo.Bec());
        }
    }
    private void InitializeView()
    {
        StartPosition = FormStartPosition.CenterParent;
        _lblCurrentVersion.Text = ela.jfo.BeD() + GetCurrentVersion();
        _progressBar.Visible = false;
        _lblDownloadStatus.Visible = false;
        if (_isCheckMode)
        {
            _lblTitle.Text = ela.jfo.Beb();
            _btnCancel.Text = ela.jfo.aFj();
            Text = ela.jfo.BeC();
        }
        else
        {
            _lblTitle.Text = ela.jfo.Bed();
            // Outside check mode the constructor already rejects a null release, so this test only
            // satisfies the nullable type.
            if (_updateInfo != null)
            {
                _lblLatestVersion.Text = ela.jfo.BeE() + _updateInfo.LatestVersion;
                _lblReleaseDate.Text = ela.jfo.Bee() + DateTimeHelper.ToPersianDate(_updateInfo.ReleaseDate);
                // Bytes to MiB: 5,242,880 / 1024 / 1024 = 5.0, then formatted.
                _lblFileSize.Text = ela.jfo.BeF() + ((double)_updateInfo.FileSizeBytes /
                                                    1024.0 /
                                                    1024.0).ToString(ela.jfo.IK())
                                    + ela.jfo.Bef();
                _txtChangeLog.Text = FormatChangeLog(_updateInfo.ChangeLog);
                // Whitespace-only notes leave the box with its designer text.
                if (!string.IsNullOrWhiteSpace(_updateInfo.Notes))
                {
                    _txtNotes.Text = _updateInfo.Notes;
                }
                if (_updateInfo.IsMandatory)
                {
                    _lblMandatory.BackColor = Session.CurrentTheme.DangerBackColor;
                    // Nothing in this form hides this label again.
                    _lblMandatory.Visible = true;
                }
            }
        }
    }
    private void BtnUpdate_Click(object? sender, EventArgs e)
    {
        if (_isDownloading)
        {
            return;
        }
        // Set before the async work starts, so a second click during the download returns at the
        // guard above.
        _isDownloading = true;
        EventHandlerExtensions.RunSafe(() => DownloadAndInstallAsync(), ela.jfo.BeG());
    }
    private async Task DownloadAndInstallAsync()
    {
        // Reached only when no release was passed in, which the constructor allows only in check
        // mode.
        if (_updateInfo == null)
        {
            AppLogger.LogSafe(ela.jfo.bTe());
            // This return is outside the try, so the finally below does not run and the flag must
            // be cleared here.
            _isDownloading = false;
            return;
        }
        try
        {
            // Disabled first so the button cannot start a second attempt; ResetDownloadUi enables
            // it again after a failure or a cancel.
            _btnUpdate.Enabled = false;
            _progressBar.Visible = true;
            _lblDownloadStatus.Visible = true;
            // Reset to zero so a retry after a failure starts with an empty bar.
            _progressBar.Value = 0;
            // Each attempt gets its own token source. The finally disposes it and sets it to null,
            // so a later cancel click reaches no disposed source.
            _downloadCts = new CancellationTokenSource();
            // Progress<T> captures the UI synchronization context here, so OnDownloadProgress runs
            // on the UI thread.
            var progress = new Progress<DownloadProgress>(OnDownloadProgress);
            _lblStatus.BackColor = Session.CurrentTheme.InfoBackColor;
            _lblStatus.Text = ela.jfo.bTF();
            // The await has no ConfigureAwait(false), so the method resumes on the UI context and
            // the label writes that follow run there.
            var tempPath = await _updateService.DownloadAndVerifyAsync(_updateInfo, progress, _downloadCts.Token);
            _lblStatus.Text = ela.jfo.bTf();
            // Keeps the status text on screen for at least 500 ms before the next call.
            await Task.Delay(500);
            // If LaunchAndClose returns, the finally block still clears the flag and disposes the
            // token source.
            _updateService.LaunchAndClose(tempPath);
        }
        catch (OperationCanceledException)
        {
            _lblStatus.Text = ela.jfo.bTG();
            _lblStatus.BackColor = Session.CurrentTheme.DangerBackColor;
            // Re-enables the cancel button, which BtnCancel_Click disabled. On success nothing is
            // reset, so the update button stays disabled.
            ResetDownloadUi();
        }
        catch (Exception ex)
        {
            // Only the exception type name is logged, while the message goes to the status label
            // and the message box.
            AppLogger.LogSafe(ela.jfo.bTg() + ex.GetType().Name);
            _lblStatus.Text = ela.jfo.td() + ex.Message;
            CustomMessageBox.Show(ela.jfo.bTH() + ex.Message, ela.jfo.Fu(),
                MessageBoxButtons.OK, MessageBoxIcon.Hand);
            ResetDownloadUi();
        }
        finally
        {
            _isDownloading = false;
            _downloadCts?.Dispose();
            _downloadCts = null;
        }
    }
    private void BtnCancel_Click(object? sender, EventArgs e)
    {
        if (_isDownloading)
        {
            // Cancel only requests a stop. The UI is reset when the download task sees the token
            // and throws.
            _downloadCts?.Cancel();
            _lblStatus.Text = ela.jfo.Beg();
            // Disabled so a cancel is requested only once; ResetDownloadUi enables it again when
            // the task ends by cancellation.
            _btnCancel.Enabled = false;
        }
        else
        {
            // With no download running, the button closes the dialog and reports Cancel to the
            // caller.
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
    private void ResetDownloadUi()
    {
        // Leaves _lblStatus as it is, so the failure or cancel message stays visible after the
        // reset.
        _btnUpdate.Enabled = true;
        _btnCancel.Enabled = true;
        _progressBar.Visible = false;
        _lblDownloadStatus.Visible = false;
    }
    private static string GetCurrentVersion()
    {
        var version = Assembly.GetExecutingAssembly().GetName().Version;
        // Uses only Major, Minor and Build; Revision is dropped. A null assembly version falls
        // back to fixed text.
        return version!=null? $"{version.Major}{ela.jfo.gb()}{version.Minor}{ela.jfo.gb()}{version.Build}":ela.jfo.UM();
    }
    private static string FormatChangeLog(string? m)
    {
        // Used by both InitializeView and LoadVersionInfoAsync; null or empty input returns the
        // fallback text without running the replacements.
        if (string.IsNullOrEmpty(m))
        {
            return ela.jfo.Y(); 
        }
        // The replacements run in sequence, so each one sees the output of the ones before it.
        // Reordering them can change the result.
        return m.Replace(ela.jfo.BeH(), ela.jfo.Beh()).Replace(ela.jfo.BeI(), ela.jfo.Bei()).Replace(ela.jfo.BeJ(), ela.jfo.Bej())
            .Replace(ela.jfo.BeK(), ela.jfo.Y()).Replace(ela.jfo.Bek(), ela.jfo.BeL()).Replace(ela.jfo.Bel(), ela.jfo.BeL());
    }
    private void BtnDownloadFile_Click(object? sender, EventArgs e)
    {
        Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(() => ShowVersionSelectorAsync(), null);
    }
    private async Task ShowVersionSelectorAsync()
    {
        // The finally block restores the cursor on every path, including the early returns below.
        Cursor = Cursors.WaitCursor;
        try
        {
            // default(CancellationToken) is a token that never cancels, so this fetch runs until
            // it completes or fails.
            var all = await _updateService.FetchSoftwareUpdateListAsync(default(CancellationToken));
            if (!all.IsSuccess)
            {
                CustomMessageBox.Show(all.ErrorMessage, ela.jfo.Fu(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return;
            }
            // Maps each published version to display strings; a size of 10,485,760 bytes becomes
            // 10 MiB before formatting, and ToList runs the mapping once so the count check and
            // the selector see the same items.
            var items = all.Versions.Select((SoftwareUpdateListItem m) => 
                new UpdateVersionListItem { 
                    Version = m.Version, 
                    ReleaseDate = DateTimeHelper.ToPersianDate(m.ReleaseDate),
                    FileSize = ((double)m.FileSizeBytes / 1024.0 / 1024.0).ToString(ela.jfo.IK()) + ela.jfo.Bef(),
                    IsMandatory = m.IsMandatory
                }).ToList();
                
            // The server call can succeed with an empty list. That case gets its own message.
            if (items.Count == 0)
            {
                CustomMessageBox.Show(ela.jfo.bTa(), ela.jfo.mf(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // Disposed when the try block ends, on every path.
            using var selector = new FrmSelector<UpdateVersionListItem>(items,
                ela.jfo.bTB(),
                (UpdateVersionListItem m) => ela.jfo.bsY() + m.Version,
                (UpdateVersionListItem m) => m.Version,
                (UpdateVersionListItem m) => m.Version,
                true,
                new List<ExtraProperty<UpdateVersionListItem>>
                {
                    new ExtraProperty<UpdateVersionListItem>
                    {
                        ColumnName = ela.jfo.bTb(),
                        Expression = (UpdateVersionListItem m) => m.ReleaseDate
                    },
                    new ExtraProperty<UpdateVersionListItem>
                    {
                        ColumnName = ela.jfo.bTC(),
                        Expression = (UpdateVersionListItem m) => m.FileSize
                    },
                    new ExtraProperty<UpdateVersionListItem>
                    {
                        ColumnName = ela.jfo.VJ(),
                        Expression = (UpdateVersionListItem m) => m.IsMandatory ? ela.jfo.bTc() : ela.jfo.BPy()
                    }
                },
                new Size(600, 400));
            // Needs both an OK result and a non-null selection.
            if (await selector.ShowDialogAsync(this) == DialogResult.OK && selector.SelectedItem != null)
            {
                await LoadVersionInfoAsync(selector.SelectedItem.Version);
                // Runs whether or not loading succeeded. LoadVersionInfoAsync reports failures in
                // the status label and does not rethrow.
                _lblCurrentVersion.Text = ela.jfo.bTD() + selector.SelectedItem.Version;
            }
        }
        catch (Exception ex)
        {
            // Logs only the exception type and shows a fixed message rather than ex.Message.
            AppLogger.LogSafe(ela.jfo.bTd() + ex.GetType().Name);
            CustomMessageBox.Show(ela.jfo.bTE(), ela.jfo.Fu(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
        }
        finally
        {
            Cursor = Cursors.Default;
        }
    }
    private async Task LoadVersionInfoAsync(string? version)
    {
        // The wait cursor is restored in the finally block, also after the early return on
        // failure.
        Cursor = Cursors.WaitCursor;
        try
        {
            // In check mode the version is null, and string concatenation treats null as empty.
            _lblStatus.Text = ela.jfo.bsy() + version + ela.jfo.sa();
            _lblStatus.BackColor = Session.CurrentTheme.InfoBackColor;
            // Uses the same token that never cancels, as in ShowVersionSelectorAsync.
            var info = await _updateService.FetchVersionInfoAsync(version, default(CancellationToken));
            if (!info.IsSuccess)
            {
                _lblStatus.BackColor = Session.CurrentTheme.DangerBackColor;
                _lblStatus.Text = ela.jfo.td() + info.ErrorMessage;
                return;
            }
            // Version info carries no download data, so Update installs only the release passed in.
            _btnUpdate.Enabled = _updateInfo?.LatestVersion == info.LatestVersion;
            _lblLatestVersion.Text = ela.jfo.bsZ() + info.LatestVersion;
            _lblReleaseDate.Text = ela.jfo.Bee() + DateTimeHelper.ToPersianDate(info.ReleaseDate);
            _lblFileSize.Text = ela.jfo.BeF() + ((double)info.FileSizeBytes /
                                                    1024.0 /
                                                    1024.0).ToString(ela.jfo.IK()) + ela.jfo.Bef();

            _txtChangeLog.Text = FormatChangeLog(info.ChangeLog);
            // Unlike InitializeView, a null note replaces the box text with the fallback.
            _txtNotes.Text = info.Notes ?? ela.jfo.Y();
            // On success the status text is cleared and its info colour goes back to the plain
            // background.
            _lblStatus.Text = ela.jfo.Y();
            _lblStatus.BackColor = Session.CurrentTheme.BackgroundColor;
        }
        catch (Exception ex)
        {
            // Failures are shown in the status label and not rethrown, so a caller awaiting this
            // method carries on normally.
            AppLogger.LogSafe(ela.jfo.bsz() + ex.GetType().Name);
            _lblStatus.BackColor = Session.CurrentTheme.DangerBackColor;
            _lblStatus.Text = ela.jfo.bTA();
        }
        finally
        {
            Cursor = Cursors.Default;
        }
    }
    private void OnDownloadProgress(Belvivex.App.Services.ops.DownloadProgress progress)
    {
        // The cast truncates, so 99.9 becomes 99. The cap keeps Value within the default Maximum
        // of 100.
        _progressBar.Value = Math.Min(100, (int)progress.Percent);
        _lblDownloadStatus.Text = progress.FormattedText;
    }
    protected override void Dispose(bool disposing)
    {
        // Disposes the container only on an explicit Dispose, not from a finalizer; base.Dispose
        // then releases the form and its child controls.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    /// <summary>
    /// Builds every control, suspends layout on each container while its properties are set, and
    /// resumes it at the end so layout runs once. The table's seven rows hold the version info, two
    /// title rows, two 50% rows that split the leftover height between change log and notes, the
    /// progress bar and the status panel. The Fill content panel is added before the Bottom and Top
    /// panels so it takes only the space they leave, and AcceptButton makes Enter press the update
    /// button.
    /// </summary>
    private void InitializeComponent()
    {
        _pnlHeader = new Panel();
        _picLogo = new PictureBox();
        _lblTitle = new Label();
        _btnDownloadFile = new Button();
        _lblMandatory = new Label();
        _pnlContent = new Panel();
        _tlpMain = new TableLayoutPanel();
        _pnlVersionInfo = new Panel();
        _lblFileSize = new Label();
        _lblCurrentVersion = new Label();
        _lblReleaseDate = new Label();
        _lblLatestVersion = new Label();
        _pnlStatus = new Panel();
        _lblStatus = new Label();
        _lblDownloadStatus = new Label();
        _progressBar = new ProgressBar();
        _txtNotes = new TextBox();
        _lblNotesTitle = new Label();
        _lblChangeLogTitle = new Label();
        _txtChangeLog = new TextBox();
        _pnlButtons = new Panel();
        _btnUpdate = new Button();
        _btnCancel = new Button();
        _pnlHeader.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)_picLogo).BeginInit();
        _pnlContent.SuspendLayout();
        _tlpMain.SuspendLayout();
        _pnlVersionInfo.SuspendLayout();
        _pnlStatus.SuspendLayout();
        _pnlButtons.SuspendLayout();
        SuspendLayout();
        // 
        // _pnlHeader
        // 
        _pnlHeader.BackColor = Color.FromArgb(235, 242, 244);
        _pnlHeader.Controls.Add(_picLogo);
        _pnlHeader.Controls.Add(_lblTitle);
        _pnlHeader.Dock = DockStyle.Top;
        _pnlHeader.Font = new Font(ela.jfo.aq(), 9.2f);
        _pnlHeader.ForeColor = Color.FromArgb(26, 46, 53);
        _pnlHeader.Location = new Point(0, 0);
        _pnlHeader.Name = ela.jfo.BEf();
        _pnlHeader.Size = new Size(624, 57);
        _pnlHeader.TabIndex = 0;
        // 
        // _picLogo
        // 
        _picLogo.BackColor = Color.FromArgb(235, 242, 244);
        _picLogo.BackgroundImage = Belvivex.App.Properties.Resources.AppIcon48x48;
        _picLogo.BackgroundImageLayout = ImageLayout.None;
        _picLogo.Font = new Font(ela.jfo.aq(), 9.2f);
        _picLogo.ForeColor = Color.FromArgb(26, 46, 53);
        _picLogo.Location = new Point(10, 4);
        _picLogo.Name = ela.jfo.BEG();
        _picLogo.Size = new Size(48, 48);
        _picLogo.TabIndex = 0;
        _picLogo.TabStop = false;
        // 
        // _lblTitle
        // 
        _lblTitle.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _lblTitle.BackColor = Color.Transparent;
        _lblTitle.Font = new Font(ela.jfo.aq(), 9.2f);
        _lblTitle.ForeColor = Color.FromArgb(26, 46, 53);
        _lblTitle.Location = new Point(261, 18);
        _lblTitle.Name = ela.jfo.aDN();
        _lblTitle.Size = new Size(360, 22);
        _lblTitle.TabIndex = 1;
        _lblTitle.Text = ela.jfo.Bed();
        _lblTitle.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // _btnDownloadFile
        // 
        _btnDownloadFile.BackColor = Color.FromArgb(168, 203, 216);
        _btnDownloadFile.FlatAppearance.BorderSize = 0;
        _btnDownloadFile.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        _btnDownloadFile.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        _btnDownloadFile.FlatStyle = FlatStyle.Flat;
        _btnDownloadFile.Font = new Font(ela.jfo.aq(), 9.2f);
        _btnDownloadFile.ForeColor = Color.FromArgb(26, 46, 53);
        _btnDownloadFile.Location = new Point(106, 5);
        _btnDownloadFile.Name = ela.jfo.BeM();
        _btnDownloadFile.Size = new Size(120, 27);
        _btnDownloadFile.TabIndex = 4;
        _btnDownloadFile.Text = ela.jfo.Bem();
        _btnDownloadFile.UseVisualStyleBackColor = false;
        _btnDownloadFile.Click += BtnDownloadFile_Click;
        // 
        // _lblMandatory
        // 
        _lblMandatory.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _lblMandatory.BackColor = Color.Transparent;
        _lblMandatory.Font = new Font(ela.jfo.aq(), 9.2f);
        _lblMandatory.ForeColor = Color.FromArgb(26, 46, 53);
        _lblMandatory.Location = new Point(539, 5);
        _lblMandatory.Name = ela.jfo.BeN();
        _lblMandatory.Padding = new Padding(6, 2, 6, 2);
        _lblMandatory.Size = new Size(76, 22);
        _lblMandatory.TabIndex = 3;
        _lblMandatory.Text = ela.jfo.Ben();
        _lblMandatory.Visible = false;
        // 
        // _pnlContent
        // 
        _pnlContent.BackColor = Color.FromArgb(235, 242, 244);
        _pnlContent.Controls.Add(_tlpMain);
        _pnlContent.Dock = DockStyle.Fill;
        _pnlContent.Font = new Font(ela.jfo.aq(), 9.2f);
        _pnlContent.ForeColor = Color.FromArgb(26, 46, 53);
        _pnlContent.Location = new Point(0, 57);
        _pnlContent.Name = ela.jfo.BEh();
        _pnlContent.Padding = new Padding(3);
        _pnlContent.Size = new Size(624, 414);
        _pnlContent.TabIndex = 1;
        // 
        // _tlpMain
        // 
        _tlpMain.BackColor = Color.FromArgb(235, 242, 244);
        _tlpMain.ColumnCount = 1;
        _tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
        _tlpMain.Controls.Add(_pnlVersionInfo, 0, 0);
        _tlpMain.Controls.Add(_pnlStatus, 0, 6);
        _tlpMain.Controls.Add(_progressBar, 0, 5);
        _tlpMain.Controls.Add(_txtNotes, 0, 4);
        _tlpMain.Controls.Add(_lblNotesTitle, 0, 3);
        _tlpMain.Controls.Add(_lblChangeLogTitle, 0, 1);
        _tlpMain.Controls.Add(_txtChangeLog, 0, 2);
        _tlpMain.Dock = DockStyle.Fill;
        _tlpMain.Font = new Font(ela.jfo.aq(), 9.2f);
        _tlpMain.ForeColor = Color.FromArgb(26, 46, 53);
        _tlpMain.Location = new Point(3, 3);
        _tlpMain.Name = ela.jfo.re();
        _tlpMain.RowCount = 7;
        _tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 35f));
        _tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 28f));
        _tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
        _tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 28f));
        _tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
        _tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 30f));
        _tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 35f));
        _tlpMain.Size = new Size(618, 408);
        _tlpMain.TabIndex = 11;
        // 
        // _pnlVersionInfo
        // 
        _pnlVersionInfo.BackColor = Color.FromArgb(235, 242, 244);
        _pnlVersionInfo.Controls.Add(_lblFileSize);
        _pnlVersionInfo.Controls.Add(_lblCurrentVersion);
        _pnlVersionInfo.Controls.Add(_lblReleaseDate);
        _pnlVersionInfo.Controls.Add(_lblLatestVersion);
        _pnlVersionInfo.Dock = DockStyle.Fill;
        _pnlVersionInfo.Font = new Font(ela.jfo.aq(), 9.2f);
        _pnlVersionInfo.ForeColor = Color.FromArgb(26, 46, 53);
        _pnlVersionInfo.Location = new Point(3, 3);
        _pnlVersionInfo.Name = ela.jfo.kL();
        _pnlVersionInfo.Size = new Size(612, 29);
        _pnlVersionInfo.TabIndex = 0;
        // 
        // _lblFileSize
        // 
        _lblFileSize.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _lblFileSize.BackColor = Color.Transparent;
        _lblFileSize.Font = new Font(ela.jfo.aq(), 9.2f);
        _lblFileSize.ForeColor = Color.FromArgb(26, 46, 53);
        _lblFileSize.Location = new Point(461, 5);
        _lblFileSize.Name = ela.jfo.BeO();
        _lblFileSize.Size = new Size(148, 22);
        _lblFileSize.TabIndex = 3;
        _lblFileSize.Text = ela.jfo.Beo();
        // 
        // _lblCurrentVersion
        // 
        _lblCurrentVersion.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _lblCurrentVersion.BackColor = Color.Transparent;
        _lblCurrentVersion.Font = new Font(ela.jfo.aq(), 9.2f);
        _lblCurrentVersion.ForeColor = Color.FromArgb(26, 46, 53);
        _lblCurrentVersion.Location = new Point(8, 5);
        _lblCurrentVersion.Name = ela.jfo.BeP();
        _lblCurrentVersion.Size = new Size(148, 22);
        _lblCurrentVersion.TabIndex = 0;
        _lblCurrentVersion.Text = ela.jfo.Bep();
        // 
        // _lblReleaseDate
        // 
        _lblReleaseDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _lblReleaseDate.BackColor = Color.Transparent;
        _lblReleaseDate.Font = new Font(ela.jfo.aq(), 9.2f);
        _lblReleaseDate.ForeColor = Color.FromArgb(26, 46, 53);
        _lblReleaseDate.Location = new Point(310, 5);
        _lblReleaseDate.Name = ela.jfo.BeQ();
        _lblReleaseDate.Size = new Size(148, 22);
        _lblReleaseDate.TabIndex = 2;
        _lblReleaseDate.Text = ela.jfo.Beq();
        // 
        // _lblLatestVersion
        // 
        _lblLatestVersion.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _lblLatestVersion.BackColor = Color.Transparent;
        _lblLatestVersion.Font = new Font(ela.jfo.aq(), 9.2f);
        _lblLatestVersion.ForeColor = Color.FromArgb(26, 46, 53);
        _lblLatestVersion.Location = new Point(159, 5);
        _lblLatestVersion.Name = ela.jfo.BeR();
        _lblLatestVersion.Size = new Size(148, 22);
        _lblLatestVersion.TabIndex = 1;
        _lblLatestVersion.Text = ela.jfo.Ber();
        // 
        // _pnlStatus
        // 
        _pnlStatus.BackColor = Color.FromArgb(235, 242, 244);
        _pnlStatus.Controls.Add(_lblStatus);
        _pnlStatus.Controls.Add(_lblDownloadStatus);
        _pnlStatus.Dock = DockStyle.Fill;
        _pnlStatus.Font = new Font(ela.jfo.aq(), 9.2f);
        _pnlStatus.ForeColor = Color.FromArgb(26, 46, 53);
        _pnlStatus.Location = new Point(3, 376);
        _pnlStatus.Name = ela.jfo.ku();
        _pnlStatus.Size = new Size(612, 29);
        _pnlStatus.TabIndex = 1;
        // 
        // _lblStatus
        // 
        _lblStatus.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _lblStatus.BackColor = Color.Transparent;
        _lblStatus.Font = new Font(ela.jfo.aq(), 9.2f);
        _lblStatus.ForeColor = Color.FromArgb(26, 46, 53);
        _lblStatus.Location = new Point(199, 1);
        _lblStatus.Name = ela.jfo.ly();
        _lblStatus.Size = new Size(410, 25);
        _lblStatus.TabIndex = 8;
        // 
        // _lblDownloadStatus
        // 
        _lblDownloadStatus.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _lblDownloadStatus.BackColor = Color.Transparent;
        _lblDownloadStatus.Font = new Font(ela.jfo.aq(), 9.2f);
        _lblDownloadStatus.ForeColor = Color.FromArgb(26, 46, 53);
        _lblDownloadStatus.Location = new Point(5, 4);
        _lblDownloadStatus.Name = ela.jfo.aCF();
        _lblDownloadStatus.RightToLeft = RightToLeft.No;
        _lblDownloadStatus.Size = new Size(178, 22);
        _lblDownloadStatus.TabIndex = 10;
        _lblDownloadStatus.Visible = false;
        // 
        // _progressBar
        // 
        _progressBar.BackColor = Color.FromArgb(235, 242, 244);
        _progressBar.Font = new Font(ela.jfo.aq(), 9.2f);
        _progressBar.ForeColor = Color.FromArgb(26, 46, 53);
        _progressBar.Location = new Point(3, 346);
        _progressBar.Name = ela.jfo.BeS();
        _progressBar.Size = new Size(612, 24);
        _progressBar.TabIndex = 9;
        _progressBar.Visible = false;
        // 
        // _txtNotes
        // 
        _txtNotes.BackColor = Color.FromArgb(240, 245, 247);
        _txtNotes.BorderStyle = BorderStyle.None;
        _txtNotes.Dock = DockStyle.Fill;
        _txtNotes.Font = new Font(ela.jfo.aq(), 9.2f);
        _txtNotes.ForeColor = Color.FromArgb(74, 93, 102);
        _txtNotes.Location = new Point(3, 220);
        _txtNotes.Multiline = true;
        _txtNotes.Name = ela.jfo.Bes();
        _txtNotes.ReadOnly = true;
        _txtNotes.RightToLeft = RightToLeft.Yes;
        _txtNotes.ScrollBars = ScrollBars.Vertical;
        _txtNotes.Size = new Size(612, 120);
        _txtNotes.TabIndex = 7;
        // 
        // _lblNotesTitle
        // 
        _lblNotesTitle.AutoSize = true;
        _lblNotesTitle.BackColor = Color.Transparent;
        _lblNotesTitle.Font = new Font(ela.jfo.aq(), 9.2f);
        _lblNotesTitle.ForeColor = Color.FromArgb(26, 46, 53);
        _lblNotesTitle.Location = new Point(548, 189);
        _lblNotesTitle.Name = ela.jfo.BeT();
        _lblNotesTitle.Padding = new Padding(2, 0, 2, 0);
        _lblNotesTitle.Size = new Size(67, 22);
        _lblNotesTitle.TabIndex = 6;
        _lblNotesTitle.Text = ela.jfo.ww();
        // 
        // _lblChangeLogTitle
        // 
        _lblChangeLogTitle.AutoSize = true;
        _lblChangeLogTitle.BackColor = Color.Transparent;
        _lblChangeLogTitle.Font = new Font(ela.jfo.aq(), 9.2f);
        _lblChangeLogTitle.ForeColor = Color.FromArgb(26, 46, 53);
        _lblChangeLogTitle.Location = new Point(531, 35);
        _lblChangeLogTitle.Name = ela.jfo.Bet();
        _lblChangeLogTitle.Padding = new Padding(2, 0, 2, 0);
        _lblChangeLogTitle.Size = new Size(84, 22);
        _lblChangeLogTitle.TabIndex = 4;
        _lblChangeLogTitle.Text = ela.jfo.BeU();
        // 
        // _txtChangeLog
        // 
        _txtChangeLog.BackColor = Color.FromArgb(240, 245, 247);
        _txtChangeLog.BorderStyle = BorderStyle.None;
        _txtChangeLog.Dock = DockStyle.Fill;
        _txtChangeLog.Font = new Font(ela.jfo.aq(), 9.2f);
        _txtChangeLog.ForeColor = Color.FromArgb(74, 93, 102);
        _txtChangeLog.Location = new Point(3, 66);
        _txtChangeLog.Multiline = true;
        _txtChangeLog.Name = ela.jfo.Beu();
        _txtChangeLog.ReadOnly = true;
        _txtChangeLog.RightToLeft = RightToLeft.Yes;
        _txtChangeLog.ScrollBars = ScrollBars.Vertical;
        _txtChangeLog.Size = new Size(612, 120);
        _txtChangeLog.TabIndex = 5;
        // 
        // _pnlButtons
        // 
        _pnlButtons.BackColor = Color.FromArgb(235, 242, 244);
        _pnlButtons.Controls.Add(_btnUpdate);
        _pnlButtons.Controls.Add(_btnDownloadFile);
        _pnlButtons.Controls.Add(_btnCancel);
        _pnlButtons.Controls.Add(_lblMandatory);
        _pnlButtons.Dock = DockStyle.Bottom;
        _pnlButtons.Font = new Font(ela.jfo.aq(), 9.2f);
        _pnlButtons.ForeColor = Color.FromArgb(26, 46, 53);
        _pnlButtons.Location = new Point(0, 471);
        _pnlButtons.Name = ela.jfo.WT();
        _pnlButtons.Padding = new Padding(20, 10, 20, 10);
        _pnlButtons.Size = new Size(624, 40);
        _pnlButtons.TabIndex = 2;
        // 
        // _btnUpdate
        // 
        _btnUpdate.BackColor = Color.FromArgb(168, 203, 216);
        _btnUpdate.FlatAppearance.BorderSize = 0;
        _btnUpdate.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        _btnUpdate.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        _btnUpdate.FlatStyle = FlatStyle.Flat;
        _btnUpdate.Font = new Font(ela.jfo.aq(), 9.2f);
        _btnUpdate.ForeColor = Color.FromArgb(26, 46, 53);
        _btnUpdate.Location = new Point(232, 5);
        _btnUpdate.Name = ela.jfo.BeV();
        _btnUpdate.Size = new Size(120, 27);
        _btnUpdate.TabIndex = 0;
        _btnUpdate.Text = ela.jfo.Bev();
        _btnUpdate.UseVisualStyleBackColor = false;
        _btnUpdate.Click += BtnUpdate_Click;
        // 
        // _btnCancel
        // 
        _btnCancel.BackColor = Color.FromArgb(168, 203, 216);
        _btnCancel.FlatAppearance.BorderSize = 0;
        _btnCancel.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        _btnCancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        _btnCancel.FlatStyle = FlatStyle.Flat;
        _btnCancel.Font = new Font(ela.jfo.aq(), 9.2f);
        _btnCancel.ForeColor = Color.FromArgb(26, 46, 53);
        _btnCancel.Location = new Point(10, 5);
        _btnCancel.Name = ela.jfo.Xh();
        _btnCancel.Size = new Size(90, 27);
        _btnCancel.TabIndex = 1;
        _btnCancel.Text = ela.jfo.Om();
        _btnCancel.UseVisualStyleBackColor = false;
        _btnCancel.Click += BtnCancel_Click;
        // 
        // FrmSoftwareUpdate
        // 
        AcceptButton = _btnUpdate;
        AutoScaleDimensions = new SizeF(96f, 96f);
        AutoScaleMode = AutoScaleMode.Dpi;
        ClientSize = new Size(624, 511);
        Controls.Add(_pnlContent);
        Controls.Add(_pnlButtons);
        Controls.Add(_pnlHeader);
        MinimumFormSize = new Size(600, 550);
        MinimumSize = new Size(600, 550);
        Name = ela.jfo.BeW();
        Text = ela.jfo.Bew();
        _pnlHeader.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)_picLogo).EndInit();
        _pnlContent.ResumeLayout(false);
        _tlpMain.ResumeLayout(false);
        _tlpMain.PerformLayout();
        _pnlVersionInfo.ResumeLayout(false);
        _pnlStatus.ResumeLayout(false);
        _pnlButtons.ResumeLayout(false);
        ResumeLayout(false);
    }
}
