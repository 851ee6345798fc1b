/*
 * Runs the login window: when it is first shown it subscribes to the static ConnectionManager
 * events and waits for a ready signal. It then runs a staged preparation (connection string check,
 * model warm-up, empty-database check, schema creation and sync, license, fiscal year, settings),
 * reporting progress in the status label and bar. Only when every stage finishes does the login
 * button appear. Any failure leads to a prompt that can open the connection management form, and
 * closing that form triggers a retry. Login checks the password with BCrypt, fills Session and
 * opens the main form. The flags _isConnected and _settingsDialogShowing and the shared
 * _connectionCts coordinate these async paths.
 */
using BCrypt.Net;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Login;
using Belvivex.App.Properties;
using Belvivex.App.Modules.AppSettings.Services;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Services.ops;
using Belvivex.App.Services.ops.Calendar;
using Belvivex.App.Services.sec;
using Belvivex.App.Utilities.Data;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Ops;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using System.Data;
using System.Text;

namespace Belvivex.App
{
    public partial class FrmLogin : BaseForm
    {
        /// <summary>
        /// Failed-login counter for this form instance. It rises only when the user lookup or the
        /// password check fails, is never reset, and the third failure closes the form.
        /// </summary>
        private int loginAttempts;
        /// <summary>
        /// Set by OnConnectionReady (true on success, false on failure) and cleared when the user
        /// declines the settings prompt. The polling loops in the initialization and retry methods
        /// wait on it.
        /// </summary>
        private bool _isConnected;
        /// <summary>
        /// Keeps prompts from stacking. ShowSettingsDialogAsync sets it before asking, and the core
        /// method clears it on its exit paths, so failures that arrive together (an event plus a
        /// caught exception) produce only one question.
        /// </summary>
        private bool _settingsDialogShowing;
        /// <summary>
        /// Set once and never cleared, so the connection startup runs at most once per form even if
        /// Shown were raised again.
        /// </summary>
        private bool _connectionCheckRunning;
        /// <summary>
        /// Created at startup. Its token is shared by the preparation pipeline, the settings prompt
        /// and the retry. The closing handler cancels, disposes and nulls it, and readers use ?.
        /// with a fallback to CancellationToken.None.
        /// </summary>
        private CancellationTokenSource? _connectionCts;
        /// <summary>
        /// Starts true and only CompleteStatus sets it false. LoginProcessAsync refuses to log in
        /// while it is true, so login waits until the whole preparation pipeline has finished.
        /// </summary>
        private bool _databaseTaskIsCompleted = true;

        /// <summary>
        /// InitializeComponent must run first because every later step touches controls. Saved
        /// credentials are put into the boxes before the window appears, while all database work is
        /// deferred to Shown so the window can paint first.
        /// </summary>
        public FrmLogin()
        {
            InitializeComponent();
            // Disabled as well as hidden, because the form's AcceptButton is this button and Enter
            // must not trigger login before preparation completes.
            btnLogin.Visible = false;
            btnLogin.Enabled = false;
            SetStatus(Strings.Connecting, 0);
            LoadSavedSettings();

            SetupKeyboardShortcuts();

            // Doing the startup on Shown rather than here ensures the window handle exists, which
            // ShowSettingsDialogAsync requires through its IsHandleCreated check.
            Shown += FrmLogin_Shown;
            FormClosing += OnFormDisposing;

        }

        /// <summary>
        /// Runs on FormClosing. It unsubscribes from the static ConnectionManager events so they
        /// stop calling into a closed form, then cancels the shared token so any awaited delay or
        /// query in the pipeline ends with OperationCanceledException. Each step has its own try,
        /// so a failure while unsubscribing still lets the cancellation happen.
        /// </summary>
        private void OnFormDisposing(object? sender, FormClosingEventArgs e)
        {
            // قطع اتصال event ها
            try
            {
                // These events are static, so without removal the ConnectionManager keeps
                // referencing this form and later events would reach disposed controls.
                ConnectionManager.ConnectionTestProgress -= OnConnectionTestProgress;
                ConnectionManager.ConnectionReady -= OnConnectionReady;
            }
            catch (Exception ex)
            {
                Belvivex.App.Utilities.Logger.AppLogger.LogError(ex, Strings.Error_ClearingLoginEvents);
            }

            // لغو Cancellation Token
            try
            {
                // Cancel comes before Dispose so awaiting code observes the cancellation. Nulling
                // the field makes later readers fall back to CancellationToken.None.
                _connectionCts?.Cancel();
                _connectionCts?.Dispose();
                _connectionCts = null;
            }
            catch (Exception ex)
            {
                Belvivex.App.Utilities.Logger.AppLogger.LogError(ex, Strings.Error_CancelAndDisposeToken);
            }
        }
        /// <summary>
        /// Fire-and-forget through RunSafe so the Shown handler returns at once; the discard
        /// ignores the returned task.
        /// </summary>
        private void FrmLogin_Shown(object? sender, EventArgs e)
        {
            _ = EventHandlerExtensions.RunSafe(() => InitializeLoginAndConnectionAsync(), Strings.Error_InitializingLoginAndConnection);
        }



        /// <summary>
        /// If no connection is configured, the method goes straight to the settings prompt.
        /// Otherwise it starts the checks and polls _isConnected every 50 ms for up to 30 seconds.
        /// For example, a successful ConnectionReady after 2 seconds ends the loop after about 40
        /// iterations, and ConnectionQueueAsync runs.
        /// </summary>
        private async Task InitializeLoginAndConnectionAsync()
        {
            // Re-entry guard. Because the flag is never reset, a second call returns before the
            // events could be subscribed twice.
            if (_connectionCheckRunning) return;
            _connectionCheckRunning = true;

            // Subscribing before CheckAllConnections is called ensures a ConnectionReady raised
            // during the check is not missed.
            ConnectionManager.ConnectionTestProgress += OnConnectionTestProgress;
            ConnectionManager.ConnectionReady += OnConnectionReady;
            _connectionCts = new CancellationTokenSource();

            try
            {
                SetStatus(Strings.Status_Initializing, 10);

                // تأخیر کوتاه برای بارگذاری UI
                await Task.Delay(100, _connectionCts.Token);

                // بررسی اتصال از طریق ConnectionManager
                if (ConnectionManager.ConnectionCount == 0)
                {
                    // Returns without polling. What happens next depends on the prompt: closing
                    // the management form leads to RetryConnectionAfterSettingsAsync.
                    await ShowSettingsDialogAsync(Strings.Message_ConnectionSettingsRequired);
                    return;
                }

                SetStatus(Strings.History_Connecting, 20);
                // Results come back asynchronously through OnConnectionTestProgress and
                // OnConnectionReady, and OnConnectionReady is what sets _isConnected.
                ConnectionManager.CheckAllConnections();

                // منتظر بمان تا اولین بررسی اتصال تمام شود
                var timeout = DateTime.Now.AddSeconds(30);
                // The deadline is based on the wall clock. A failure event does not end this loop;
                // it only raises its own prompt, so the loop keeps waiting until the deadline
                // passes.
                while (!_isConnected && DateTime.Now < timeout)
                {
                    await Task.Delay(50, _connectionCts.Token);
                    // Task.Delay throws on cancellation, which the catch below swallows. This
                    // check covers a cancellation that lands just after a delay completes.
                    if (_connectionCts.Token.IsCancellationRequested)
                        return;
                }

                // بررسی نهایی اتصال
                if (!_isConnected)
                {
                    // Timeout path. The prompt's own guards skip it if another prompt is still
                    // pending or the management form is already open.
                    await ShowSettingsDialogAsync(Strings.Message_InitialConnectionCheckTimeout);
                    return;
                }

                // The pipeline uses the same token, so closing the form stops it at the next stage
                // boundary.
                await ConnectionQueueAsync(_connectionCts.Token);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                // Cancellation was caught above; any other error is logged and shown in a prompt
                // unless a prompt is already pending.
                Belvivex.App.Utilities.Logger.AppLogger.LogError(ex);
                if (!_settingsDialogShowing)
                    await ShowSettingsDialogAsync(Strings.Message_ConnectionCheckError + ex.Message);
            }
        }

        #region Status Messages

        /// <summary>
        /// تنظیم پیام وضعیت برای نمایش به کاربر
        /// </summary>
        private void SetStatus(string message, int progress)
        {
            // Called from background continuations and event threads, so it re-enters itself on
            // the UI thread synchronously through Invoke.
            if (InvokeRequired)
            {
                Invoke(() => SetStatus(message, progress));
                return;
            }

            // Control access after disposal would throw, so late updates are dropped silently.
            if (IsDisposed || Disposing) return;

            // به‌روزرسانی پیام
            if (lblStatus != null)
            {
                lblStatus.Text = message;
                lblStatus.Visible = true;
            }

            // به‌روزرسانی ProgressBar
            if (pbProgress != null)
            {
                // Values from 0 to 100 give a determinate Blocks bar. Any other value, such as -1,
                // switches to a marquee at speed 30 instead of assigning an out-of-range Value.
                if (progress >= 0 && progress <= 100)
                {
                    pbProgress.Style = ProgressBarStyle.Blocks;
                    pbProgress.Value = progress;
                }
                else
                {
                    pbProgress.Style = ProgressBarStyle.Marquee;
                    pbProgress.MarqueeAnimationSpeed = 30;
                }
                // The designer starts the bar hidden, so the first SetStatus call is what makes
                // the bar and the label appear.
                pbProgress.Visible = true;
            }
        }

        /// <summary>
        /// به‌روزرسانی وضعیت بدون تغییر آیکون
        /// </summary>
        private void UpdateStatus(int progress, string detail)
        {
            // Unlike SetStatus, this leaves visibility alone and ignores out-of-range progress
            // completely, keeping the current bar style. It serves ConnectionManager progress
            // reports and the final 100.
            if (InvokeRequired)
            {
                Invoke(() => UpdateStatus(progress, detail));
                return;
            }

            if (IsDisposed || Disposing) return;

            if (lblStatus != null)
            {
                lblStatus.Text = detail;
            }

            // The range check also prevents ProgressBar.Value from throwing for out-of-range
            // numbers.
            if (pbProgress != null && progress >= 0 && progress <= 100)
            {
                pbProgress.Style = ProgressBarStyle.Blocks;
                pbProgress.Value = progress;
            }
        }

        /// <summary>
        /// نهایی‌سازی وضعیت و آماده‌سازی برای ورود
        /// </summary>
        private void CompleteStatus()
        {
            // Final pipeline step: it hides the bar, shows the ready text in Session.FontBigBold,
            // and reveals and enables the login button.
            if (InvokeRequired)
            {
                Invoke(() => CompleteStatus());
                return;
            }

            // مخفی کردن ProgressBar
            if (pbProgress != null)
            {
                pbProgress.Visible = false;
            }

            // تغییر پیام به آماده بودن
            if (lblStatus != null)
            {
                lblStatus.Text = Strings.Status_Ready;
                lblStatus.Font = Session.FontBigBold;
            }

            // فعال کردن دکمه ورود
            btnLogin.Visible = true;
            // Together with clearing the flag below, this is the only place login becomes
            // possible.
            btnLogin.Enabled = true;
            // Clearing this flag is what lets LoginProcessAsync get past its first check.
            _databaseTaskIsCompleted = false;


            // به‌روزرسانی UI
            Application.DoEvents();
        }

        #endregion

        #region Settings Dialog

        /// <summary>
        /// نمایش دیالوگ تنظیمات اتصال در صورتی که دیالوگ یا فرم تنظیمات از قبل باز نباشد
        /// </summary>
        private Task ShowSettingsDialogAsync(string reason)
        {
            // Three early exits return a completed task without setting the flag: a prompt is
            // already pending, the form is disposed or has no handle yet, or a management form is
            // already open anywhere in the application.
            if (_settingsDialogShowing)
                return Task.CompletedTask;

            if (IsDisposed || !IsHandleCreated)
                return Task.CompletedTask;

            if (System.Windows.Forms.Application.OpenForms.OfType<FrmConnectionStringsMgmt>().Any())
                return Task.CompletedTask;

            // The flag is set on the calling thread before any marshalling, so a second caller
            // that arrives during the hop to the UI thread also exits early.
            _settingsDialogShowing = true;
            var token = _connectionCts?.Token ?? CancellationToken.None;

            // From a background thread, InvokeAsync runs the async core on the UI thread and
            // passes the shared token along.
            if (InvokeRequired)
                return InvokeAsync(async ct => await ShowSettingsDialogCoreAsync(reason, ct), token);

            return ShowSettingsDialogCoreAsync(reason, token);
        }

        /// <summary>
        /// پرسش از کاربر برای باز کردن تنظیمات اتصال
        /// </summary>
        private async Task ShowSettingsDialogCoreAsync(string reason, CancellationToken cancellationToken = default)
        {
            // The reason appears in the status label with progress 0 before the modal box blocks
            // the UI.
            SetStatus(reason, 0);

            try
            {
                // The short delay lets the status repaint. A cancellation during the delay ends
                // the method here.
                await Task.Delay(100, cancellationToken);
            }
            catch (OperationCanceledException)
            {
                return;
            }

            // Re-checked after the delay because the form may have closed, or the management form
            // may have opened, in the meantime. The flag is cleared so later failures can prompt
            // again.
            if (IsDisposed || cancellationToken.IsCancellationRequested)
            {
                _settingsDialogShowing = false;
                return;
            }

            if (System.Windows.Forms.Application.OpenForms.OfType<FrmConnectionStringsMgmt>().Any())
            {
                _settingsDialogShowing = false;
                return;
            }

            // Modal yes/no question made of the reason followed by the question text.
            if (CustomMessageBox.Show(reason + Strings.Message_OpenConnectionSettingsQuestion, Strings.Error_Title, MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
            {
                // Cleared before the management form opens so that a failure after it closes can
                // prompt again.
                _settingsDialogShowing = false;

                // بستن فرم‌های زیرمجموعه به جز فرم تنظیمات اتصال
                foreach (var ownedForm in OwnedForms.ToList())
                {
                    // Closes the other owned forms so they do not cover the management form. Close
                    // exceptions are swallowed one form at a time, so the remaining forms still
                    // close.
                    if (ownedForm is not FrmConnectionStringsMgmt && ownedForm != this)
                    {
                        try
                        {
                            ownedForm.Close();
                        }
                        catch
                        {
                        }
                    }
                }

                // The retry happens when this form closes, through
                // OnConnectionManagementFormClosed.
                ShowConnectionManagementForm();
            }
            else
            {
                // On No, the form is marked disconnected, the user is told, and login stays
                // hidden. Only opening and closing the management form, for example with
                // Ctrl+Shift+C, starts another attempt.
                _settingsDialogShowing = false;
                _isConnected = false;
                // The modal boxes can outlast the form, so disposal is checked after each one
                // before controls are touched.
                if (IsDisposed)
                    return;

                CustomMessageBox.Show(Strings.Message_ConnectionSettingsDeclined, Strings.Title_Notice, MessageBoxButtons.OK, MessageBoxIcon.Information);
                if (IsDisposed)
                    return;

                btnLogin.Visible = false;
                btnLogin.Enabled = false;
                SetStatus(Strings.Status_NotConnected, 0);
            }
        }

        /// <summary>
        /// باز کردن فرم مدیریت اتصال یا آوردن آن به جلو اگر باز است
        /// </summary>
        private void ShowConnectionManagementForm()
        {
            // Keeps a single management form: if one is open anywhere in the application, it is
            // brought forward and no new one is created.
            if (System.Windows.Forms.Application.OpenForms.OfType<FrmConnectionStringsMgmt>().Any())
            {
                var existing = System.Windows.Forms.Application.OpenForms.OfType<FrmConnectionStringsMgmt>().First();
                existing.BringToFront();
                existing.Focus();
                return;
            }

            try
            {
                // The management form is built with IDatabaseOpsService from the service provider
                // and shown modeless with this form as owner, so the login window stays
                // responsive.
                var connectionForm = new FrmConnectionStringsMgmt(Program.ServiceProvider.GetRequiredService<IDatabaseOpsService>())
                {
                    StartPosition = FormStartPosition.CenterParent,
                    ShowInTaskbar = false
                };
                // This subscription is what links closing the management form to the connection
                // retry.
                connectionForm.FormClosed += OnConnectionManagementFormClosed;
                connectionForm.Show(this);
                // Status 50 signals that the user is now in the connection settings.
                SetStatus(Strings.Status_ConnectionSettingsOpened, 50);
            }
            catch (Exception ex)
            {
                Belvivex.App.Utilities.Logger.AppLogger.LogError(ex);
                CustomMessageBox.Show(Strings.Error_OpeningConnectionSettings + ex.Message, Strings.Error_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Unsubscribes first so this instance cannot fire the retry twice, then starts the retry
        /// fire-and-forget.
        /// </summary>
        private void OnConnectionManagementFormClosed(object? sender, FormClosedEventArgs e)
        {
            if (sender is FrmConnectionStringsMgmt connectionForm)
            {
                connectionForm.FormClosed -= OnConnectionManagementFormClosed;
            }

            _ = EventHandlerExtensions.RunSafe(() => RetryConnectionAfterSettingsAsync(), Strings.Error_RetryingConnection);
        }

        /// <summary>
        /// بررسی دوباره اتصال پس از بسته شدن فرم تنظیمات اتصال
        /// </summary>
        private async Task RetryConnectionAfterSettingsAsync()
        {
            // If not connected, the method re-runs the checks and polls every 100 ms for up to 10
            // seconds; a success after 3 seconds takes about 30 polls. When connected, it reruns
            // the full ConnectionQueueAsync pipeline; otherwise login stays hidden with the
            // not-connected status.
            if (IsDisposed || Disposing) return;

            // The token is captured once. If the source has already been disposed and nulled, the
            // retry runs with CancellationToken.None.
            var token = _connectionCts?.Token ?? CancellationToken.None;

            if (!_isConnected)
            {
                if (IsDisposed) return;

                SetStatus(Strings.Status_RetryingConnection, 30);
                ConnectionManager.CheckAllConnections();

                var timeout = DateTime.Now.AddSeconds(10);
                while (!_isConnected && DateTime.Now < timeout)
                {
                    // Checked before each delay. A cancellation during Task.Delay throws
                    // OperationCanceledException out of this method.
                    if (token.IsCancellationRequested || IsDisposed) return;
                    await Task.Delay(100, token);
                }
            }

            if (IsDisposed) return;

            if (_isConnected)
            {
                SetStatus(Strings.Status_ConnectionRestored, 80);
                // This runs the pipeline again even if it ran before, so the connection string,
                // schema and license checks are repeated.
                await ConnectionQueueAsync(token);
            }
            else
            {
                btnLogin.Visible = false;
                btnLogin.Enabled = false;
                SetStatus(Strings.Status_NotConnected, 0);
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// ConnectionManager may raise this event off the UI thread, so the handler re-invokes
        /// itself through Invoke. ObjectDisposedException is expected once the form is closed and
        /// is ignored.
        /// </summary>
        private void OnConnectionTestProgress(object? sender, ConnectionManager.ConnectionTestProgressEventArgs e)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(() => OnConnectionTestProgress(sender, e));
                    return;
                }

                UpdateStatus(e.Progress, e.Status);
            }
            catch (ObjectDisposedException) { /* فرم dispose شده */ }
            catch (Exception ex)
            {
                Belvivex.App.Utilities.Logger.AppLogger.LogError(ex);
            }
        }

        /// <summary>
        /// Success sets _isConnected, which ends the polling loops, shows 100, and warms the model
        /// on the thread pool; ConnectionQueueAsync warms only if IsModelWarmedUp is still false.
        /// Failure clears the flag and raises the guarded settings prompt.
        /// </summary>
        private void OnConnectionReady(object? sender, ConnectionManager.ConnectionReadyEventArgs e)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(() => OnConnectionReady(sender, e));
                    return;
                }

                if (e.Success)
                {
                    _isConnected = true;
                    UpdateStatus(100, e.Message);

                    // Pre-warm DbContext model در پس‌زمینه (لاگین کاربر را blocking نمی‌کند)
                    _ = Task.Run(() =>
                    {
                        try { LazyDbContextFactory.WarmUpModel(); }
                        catch (Exception ex) { Utilities.Logger.AppLogger.LogError(ex, Strings.Error_PreWarmDbContextModel); }
                    });
                }
                else
                {
                    _isConnected = false;
                    // The event's message becomes the prompt's reason text.
                    _ = EventHandlerExtensions.RunSafe(() => ShowSettingsDialogAsync(e.Message), Strings.Error_OpeningSettings);
                }
            }
            catch (ObjectDisposedException) { /* فرم dispose شده */ }
            catch (Exception ex)
            {
                Belvivex.App.Utilities.Logger.AppLogger.LogError(ex);
            }
        }

        /// <summary>
        /// Validates ConnectionManager.ConnectionString in order: it must not be blank, must not
        /// start with Strings.Connection_Prefix (reported as a decryption failure), and must parse
        /// with SqlConnectionStringBuilder with both DataSource and InitialCatalog present. Parse
        /// exceptions become the message. Callers use the result to tell a settings problem from a
        /// database problem.
        /// </summary>
        private bool CheckConnectionString(out string errorMessage)
        {
            errorMessage = string.Empty;

            try
            {
                var connectionString = ConnectionManager.ConnectionString;

                if (string.IsNullOrWhiteSpace(connectionString))
                {
                    errorMessage = Strings.Message_ConnectionStringEmpty;
                    return false;
                }

                if (connectionString.StartsWith(Strings.Connection_Prefix, StringComparison.OrdinalIgnoreCase))
                {
                    errorMessage = Strings.Message_ConnectionStringDecryptFailed;
                    return false;
                }

                var builder = new SqlConnectionStringBuilder(connectionString);
                if (string.IsNullOrWhiteSpace(builder.DataSource) || string.IsNullOrWhiteSpace(builder.InitialCatalog))
                {
                    errorMessage = Strings.Message_ConnectionStringMissingInfo;
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                errorMessage = Strings.Message_ConnectionStringReadError + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// بررسی خالی بودن دیتابیس
        /// </summary>
        private static bool IsDatabaseEmpty(IDbContextFactory<DBContext> contextFactory)
        {
            // Runs synchronously, intended for Task.Run. If the Sql_CountTables scalar is zero,
            // the database is empty. Otherwise the Sql_CountRowsById scalar, with Sql_IdParameter
            // bound to 10007, decides: a count of zero also counts as empty.
            using var context = contextFactory.CreateDbContext();
            var connection = context.Database.GetDbConnection();
            if (connection.State != ConnectionState.Open)
            {
                // Raw DbCommand execution needs an open connection; the context may have returned
                // it closed.
                connection.Open();
            }

            using (var tablesCommand = connection.CreateCommand())
            {
                tablesCommand.CommandText = Strings.Sql_CountTables;
                if (Convert.ToInt32(tablesCommand.ExecuteScalar()) == 0)
                {
                    return true;
                }
            }

            using var rowsCommand = connection.CreateCommand();
            rowsCommand.CommandText = Strings.Sql_CountRowsById;
            var parameter = rowsCommand.CreateParameter();
            parameter.ParameterName = Strings.Sql_IdParameter;
            // Passed as a parameter rather than placed in the command text.
            parameter.Value = 10007;
            rowsCommand.Parameters.Add(parameter);
            return Convert.ToInt32(rowsCommand.ExecuteScalar()) == 0;
        }


        /// <summary>
        /// آماده‌سازی دیتابیس، لایسنس و اطلاعات پایه پس از برقراری اتصال
        /// </summary>
        private async Task ConnectionQueueAsync(CancellationToken cancellationToken)
        {
            // Stages report 5, 50, 55, 58, 75, 80, 90 and 100 percent, with a cancellation check
            // between them. After any failure, CheckConnectionString is re-run: a bad string leads
            // back to the settings prompt, while a good string makes a schema failure fatal, with
            // a message and Close. Unexpected exceptions prompt, or close the form if a prompt is
            // already pending.
            var contextFactory = Program.ServiceProvider.GetRequiredService<IDbContextFactory<DBContext>>();
            try
            {
                // Checked first so that an unusable string goes to the settings prompt before any
                // database work.
                if (!CheckConnectionString(out var addError))
                {
                    await ShowSettingsDialogAsync(addError);
                    return;
                }

                // بررسی Cancel
                if (cancellationToken.IsCancellationRequested)
                    return;

                // مرحله 1: آماده‌سازی مدل
                SetStatus(Strings.Checking_Connection, 5);

                // Pre-warm model از قبل (اگر هنوز warm نشده)
                if (!LazyDbContextFactory.IsModelWarmedUp)
                {
                    // The token only prevents the task from starting; the warm-up itself is not
                    // cancellable.
                    await Task.Run(LazyDbContextFactory.WarmUpModel, cancellationToken);
                }

                if (cancellationToken.IsCancellationRequested)
                    return;

                // مرحله 2: بررسی خالی بودن دیتابیس
                bool isDatabaseEmpty = false;
                SetStatus(Strings.Status_CheckingDatabase, 50);

                try
                {
                    // No token is passed, so the emptiness check runs to completion even if the
                    // form closes meanwhile.
                    isDatabaseEmpty = await Task.Run(() => IsDatabaseEmpty(contextFactory));
                }
                catch (Exception ex)
                {
                    Belvivex.App.Utilities.Logger.AppLogger.LogError(ex, Strings.Error_CheckingDatabaseEmpty);
                    if (!CheckConnectionString(out addError))
                    {
                        await ShowSettingsDialogAsync(addError);
                        return;
                    }

                    // If the check throws but the connection string is well formed, the database
                    // is assumed empty and schema creation is attempted; any real failure surfaces
                    // there.
                    isDatabaseEmpty = true;
                }

                if (cancellationToken.IsCancellationRequested)
                    return;

                SchemaSyncResult? createResult = null;
                SchemaSyncResult? syncResult = null;
                var changesSummary = new StringBuilder();
                bool hasChanges = false;

                // مرحله 3: ایجاد اسکیما برای دیتابیس خالی
                if (isDatabaseEmpty)
                {
                    SetStatus(Strings.Status_CreatingSchema, 55);

                    // Exceptions are captured in a local instead of escaping Task.Run, so the
                    // check below can combine them with the returned result.
                    Exception? createError = null;

                    // اجرا در thread جدا تا UI freeze نشه
                    await Task.Run(() =>
                    {
                        try
                        {
                            using var context = contextFactory.CreateDbContext();
                            createResult = SchemaSynchronizer.CreateSchema(context);
                        }
                        catch (Exception ex)
                        {
                            createError = ex;
                        }
                    }, cancellationToken);

                    if (cancellationToken.IsCancellationRequested)
                        return;

                    if (createError != null || createResult == null || !createResult.Success)
                    {
                        // The detail comes from the exception message first, then the result's
                        // ErrorMessage, then generic text. For example, a result with Success
                        // false and a null ErrorMessage shows the generic text.
                        var errorDetail = createError?.Message
                            ?? createResult?.ErrorMessage
                            ?? Strings.Message_CreateSchemaError;
                        if (!CheckConnectionString(out addError))
                        {
                            await ShowSettingsDialogAsync(addError);
                            return;
                        }

                        Belvivex.App.Utilities.Logger.AppLogger.LogSafe(Strings.Log_SchemaCreationFailed + errorDetail);
                        _ = CustomMessageBox.Show(Strings.Error_SchemaCreation + errorDetail, Strings.Error_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // Schema failure with a valid connection string is fatal; the message box
                        // result is discarded and the form closes.
                        Close();
                        return;
                    }

                    // خلاصه تغییرات اعمال شده
                    if (createResult.HasChanges)
                    {
                        // createResult cannot be null here because the failure branch above covers
                        // null. Skipped foreign keys are listed only when their count is above
                        // zero.
                        hasChanges = true;
                        changesSummary.AppendLine(Strings.Message_SchemaCreatedSuccess);
                        changesSummary.AppendLine($"{Strings.Message_TablesCreated}{createResult.TablesCreated.Count}");
                        changesSummary.AppendLine($"{Strings.Message_ColumnsAdded}{createResult.ColumnsAdded.Count}");
                        changesSummary.AppendLine($"{Strings.Message_IndexesCreated}{createResult.IndexesCreated.Count}");
                        changesSummary.AppendLine($"{Strings.Message_ConstraintsCreated}{createResult.ConstraintsCreated.Count}");
                        if (createResult.ForeignKeysSkipped.Count > 0)
                        {
                            changesSummary.AppendLine($"{Strings.Message_ForeignKeysSkipped}{createResult.ForeignKeysSkipped.Count}{Strings.Message_ForeignKeysSkippedNote}");
                        }
                        changesSummary.AppendLine();
                    }
                }

                if (cancellationToken.IsCancellationRequested)
                    return;

                // مرحله 4: همگام‌سازی اسکیما
                SetStatus(Strings.Message_VerifyDatabaseSchema, 58);

                // Sync always runs, even right after creation, and its seeded rows are reported
                // separately.
                Exception? syncError = null;

                // اجرای همگام‌سازی در thread جدا تا UI freeze نشه
                await Task.Run(() =>
                {
                    try
                    {
                        using var context = contextFactory.CreateDbContext();
                        syncResult = SchemaSynchronizer.SyncIfNeeded(context);
                    }
                    catch (Exception ex)
                    {
                        syncError = ex;
                    }
                }, cancellationToken);

                if (cancellationToken.IsCancellationRequested)
                    return;

                // Same failure rules as schema creation: a bad connection string prompts, and
                // otherwise the message is shown and the form closes.
                if (syncError != null || syncResult == null || !syncResult.Success)
                {
                    var errorDetail = syncError?.Message
                        ?? syncResult?.ErrorMessage
                        ?? Strings.Message_SyncSchemaError;
                    if (!CheckConnectionString(out addError))
                    {
                        await ShowSettingsDialogAsync(addError);
                        return;
                    }

                    Belvivex.App.Utilities.Logger.AppLogger.LogSafe(Strings.Code_OperationsFailed + errorDetail);
                    _ = CustomMessageBox.Show(Strings.Error_SchemaSynchronization + errorDetail, Strings.Error_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Close();
                    return;
                }

                // Only seeded rows from the sync appear in the summary.
                if (syncResult.RowsSeeded.Count > 0)
                {
                    hasChanges = true;
                    changesSummary.AppendLine(Strings.Message_SchemaSyncSuccess);
                    changesSummary.AppendLine($"{Strings.Message_RowsSeeded}{syncResult.RowsSeeded.Count}");
                }

                // نمایش تغییرات اعمال شده
                if (hasChanges)
                {
                    // A single combined box reports creation and seeding, shown only when
                    // something changed.
                    Belvivex.App.Utilities.Logger.AppLogger.LogInfo(Strings.Log_SchemaChangesApplied);
                    _ = CustomMessageBox.Show(Strings.Message_SchemaChangesSummary + changesSummary.ToString(), Strings.Title_DatabaseUpdate, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                if (cancellationToken.IsCancellationRequested)
                    return;

                // مرحله 5: نمایش پیام موفقیت و بررسی لایسنس
                SetStatus("Connection successful!", 75);
                // A cancellation during this delay throws and is caught silently at the end of the
                // method.
                await Task.Delay(100, cancellationToken); // وقت نمایش پیام موفقیت

                // CheckLicenseAsync returns false on any exception too, which also leads to the
                // activation dialog.
                if (!await CheckLicenseAsync())
                {
                    using (var scope = Program.ServiceProvider.CreateScope())
                    {
                        // Resolved from a scope so its scoped dependencies are disposed once the
                        // dialog ends. Any result other than OK closes the login form.
                        var activationForm = scope.ServiceProvider.GetRequiredService<LicenseActivationForm>();
                        if (await FormDialogHelper.ShowDialogAsync(activationForm, this) != DialogResult.OK)
                        {
                            Close();
                            return;
                        }
                    }
                }

                if (cancellationToken.IsCancellationRequested)
                    return;

                // مرحله 6: بارگذاری سال مالی و تنظیمات
                SetStatus(Strings.Connecting_To_DB, 80);
                await Task.Delay(100, cancellationToken);

                // Re-checked because a failing ConnectionReady may have arrived during the earlier
                // stages. In that case the pipeline stops and login stays hidden.
                if (!_isConnected || cancellationToken.IsCancellationRequested)
                    return;

                // A failed fiscal year load stops silently, leaving the status at 80 and login
                // hidden.
                if (!await LoadFiscalYearAsync(cancellationToken) || cancellationToken.IsCancellationRequested)
                    return;

                SetStatus(Strings.Loading_Data, 90);
                await Task.Delay(100, cancellationToken);

                // Errors are logged inside LoadSettingsAsync and never stop the pipeline.
                await LoadSettingsAsync();

                if (cancellationToken.IsCancellationRequested)
                    return;

                UpdateStatus(100, Strings.LoadFinalized);
                await Task.Delay(200, cancellationToken);

                // Login becomes available only if every earlier stage completed without returning.
                CompleteStatus();
            }
            catch (OperationCanceledException) { /* Normal cancellation */ }
            catch (Exception ex)
            {
                Belvivex.App.Utilities.Logger.AppLogger.LogError(ex);
                // If a prompt is already pending, the form closes instead of stacking a second
                // prompt.
                if (!_settingsDialogShowing)
                {
                    await ShowSettingsDialogAsync(Strings.Error_ConnectionFailed + ex.Message);
                }
                else
                {
                    Close();
                }
            }
        }

        /// <summary>
        /// بررسی اعتبار لایسنس
        /// </summary>
        private static async Task<bool> CheckLicenseAsync()
        {
            // The cached Session check is tried first. Only if it fails is
            // LicenseValidator.ValidateAsync called, and any exception counts as invalid.
            try
            {
                if (Session.Current.IsLicenseValid())
                    return true;

                return await Program.ServiceProvider.GetRequiredService<LicenseValidator>().ValidateAsync();
            }
            catch (Exception ex)
            {
                Belvivex.App.Utilities.Logger.AppLogger.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// بارگذاری سال مالی پیش‌فرض در نشست جاری
        /// </summary>
        private static async Task<bool> LoadFiscalYearAsync(CancellationToken cancellationToken = default)
        {
            // Reads the active fiscal years with a fresh context on the thread pool, projected
            // into new FiscalYears objects. The default-flagged row wins, then the first row. With
            // no active rows, Session gets id 0, the name prefix plus the year from
            // DateTimeHelper.GetCurrentPersianYear, and the computed first-day and last-day dates
            // of that year.
            var contextFactory = Program.ServiceProvider.GetRequiredService<IDbContextFactory<DBContext>>();
            try
            {
                var fiscalYears = await Task.Run(async () =>
                {
                    using var context = contextFactory.CreateDbContext();
                    return await context.FiscalYears
                        .Where(f => f.IsActive)
                        .Select(f => new FiscalYears
                        {
                            Id = f.Id,
                            Name = f.Name,
                            StartDate = f.StartDate,
                            EndDate = f.EndDate,
                            IsActive = f.IsActive,
                            IsDefault = f.IsDefault
                        })
                        .ToListAsync(cancellationToken);
                }, cancellationToken);

                if (cancellationToken.IsCancellationRequested)
                    return false;

                // With no ordering in the query, which row counts as first when none is flagged
                // default is decided by the database.
                var fiscalYear = fiscalYears.FirstOrDefault(f => f.IsDefault) ?? fiscalYears.FirstOrDefault();

                // The fallback dates are always computed but apply only to fields the chosen row
                // leaves null, or when no row exists.
                int currentYear = DateTimeHelper.GetCurrentPersianYear();
                var defaultStartDate = DateTimeHelper.ToGregorianDate($"{currentYear}{Strings.FirstDayOfYearSuffix}");
                var defaultEndDate = DateTimeHelper.ToGregorianDate(DateTimeHelper.GetPersianDateOfLastDayOfYear(currentYear));

                // ValidateUserAsync may later replace these values with the user's last chosen
                // fiscal year.
                Session.Current.FiscalYearId = fiscalYear?.Id ?? 0L;
                Session.Current.FiscalYearName = fiscalYear?.Name ?? $"{Strings.FiscalYearNamePrefix}{currentYear}";
                Session.Current.FiscalYearStartDate = fiscalYear?.StartDate ?? defaultStartDate;
                Session.Current.FiscalYearEndDate = fiscalYear?.EndDate ?? defaultEndDate;
                return true;
            }
            catch (OperationCanceledException)
            {
                return false;
            }
            catch (Exception ex)
            {
                Utilities.Logger.AppLogger.LogError(ex);
                return false;

            }
        }

        /// <summary>
        /// [P5-B12] تنظیم کلیدهای میانبر سراسری
        /// Ctrl+Shift+C: تنظیمات اتصال
        /// </summary>
        private void SetupKeyboardShortcuts()
        {
            // KeyPreview lets the form see key presses before the focused text box does, so the
            // shortcut works from any field.
            KeyPreview = true;
            KeyDown += FrmLogin_KeyDown;
        }

        /// <summary>
        /// [P5-B12] پیاده‌سازی کلیدهای میانبر سراسری
        /// </summary>
        private void FrmLogin_KeyDown(object? sender, KeyEventArgs e)
        {
            // Ctrl+Shift+C opens or focuses the management form at any time, even before
            // connection or login. Handled stops the key from reaching the focused control.
            if (e.Control && e.Shift && e.KeyCode == Keys.C)
            {
                // Ctrl+Shift+C: راه‌اندازی / نمایش تنظیمات اتصال
                if (System.Windows.Forms.Application.OpenForms.OfType<FrmConnectionStringsMgmt>().Any())
                {
                    var existing = System.Windows.Forms.Application.OpenForms.OfType<FrmConnectionStringsMgmt>().First();
                    existing.BringToFront();
                    existing.Focus();
                }
                else
                {
                    ShowConnectionManagementForm();
                }
                e.Handled = true;
            }
        }

        private void OnLoginButtonClick(object? sender, EventArgs e)
        {
            // Fire-and-forget through RunSafe so the click handler returns at once.
            _ = EventHandlerExtensions.RunSafe(() => LoginWithLockAsync(), Strings.Error_Login);
        }

        /// <summary>
        /// اجرای فرایند ورود با قفل دکمه ورود
        /// </summary>
        private async Task LoginWithLockAsync()
        {
            // The login runs through ButtonHelper.RunSingleLockAsync with the login button.
            await ButtonHelper.RunSingleLockAsync(btnLogin, LoginProcessAsync);
        }

        private async Task<bool> LoginProcessAsync()
        {
            // True until CompleteStatus runs, so login is refused until preparation finishes.
            if (_databaseTaskIsCompleted)
            {
                CustomMessageBox.Show(Strings.Warning_FirstChooseDatabase, Strings.Info_Title, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // Both values are trimmed, so surrounding spaces in a password are dropped before
            // verification, and a whitespace-only entry counts as empty.
            string? username = txtUserName.Text.Trim();
            string? password = txtPassword.Text.Trim();

            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
            {
                CustomMessageBox.Show(Strings.Warning_EnterUsernameAndPassword, Strings.Error_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            try
            {
                var userValidated = await ValidateUserAsync(username, password);
                if (userValidated)
                {
                    if (IsDisposed)
                        return false;

                    // The main form is shown and this one only hidden, so the FormClosing cleanup
                    // does not run at that point.
                    ShowMainForm();
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                Belvivex.App.Utilities.Logger.AppLogger.LogError(ex);
                if (!IsDisposed)
                    _ = CustomMessageBox.Show($"{Strings.Error_CheckConnectionString}{ex.Message}", Strings.Error_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// اعتبارسنجی کاربر و آماده‌سازی نشست، ظاهر و دسترسی‌ها
        /// </summary>
        private async Task<bool> ValidateUserAsync(string username, string password)
        {
            // Finds the first active user with this Username and verifies the password with
            // BCrypt. If the stored value does not parse as a BCrypt hash (SaltParseException), it
            // is compared directly with the typed password, and on a match it is replaced by a
            // work-factor-12 BCrypt hash and saved. On success the method fills Session,
            // appearance, fiscal year and permissions, then saves remembered credentials.
            var contextFactory = Program.ServiceProvider.GetRequiredService<IDbContextFactory<DBContext>>();
            var userSettingsService = Program.ServiceProvider.GetRequiredService<IUserSettingsService>();

            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
            {
                CustomMessageBox.Show(Strings.Message_UsernamePasswordRequired);
                return false;
            }

            try
            {
                using var context = contextFactory.CreateDbContext();

                var user = await context.AccessUser
                    .Where(u => u.Username == username && u.IsActive)
                    .FirstOrDefaultAsync();

                bool passwordValid = false;
                if (user != null)
                {
                    bool isLegacyPassword = false;
                    try
                    {
                        // Any other verification exception is logged and treated as a wrong
                        // password.
                        passwordValid = BCrypt.Net.BCrypt.Verify(password, user.PasswordHash, false, HashType.SHA384);
                    }
                    catch (SaltParseException)
                    {
                        isLegacyPassword = true;
                    }
                    catch (Exception ex)
                    {
                        Belvivex.App.Utilities.Logger.AppLogger.LogError(ex, Strings.Error_PasswordVerification);
                        passwordValid = false;
                    }

                    // انتقال رمزهای قدیمی به BCrypt
                    if (isLegacyPassword)
                    {
                        if (user.PasswordHash == password)
                        {
                            // After this rehash, the next login takes the normal Verify path.
                            user.PasswordHash = BCrypt.Net.BCrypt.HashPassword(password, 12, false);
                            user.ModifiedDate = DateTime.Now;
                            await context.SaveChangesAsync();
                            passwordValid = true;
                        }
                        else
                        {
                            Belvivex.App.Utilities.Logger.AppLogger.LogError(new Exception(Strings.Log_InvalidPasswordHashPrefix + username + Strings.Log_InvalidPasswordHashSuffix), Strings.Error_InvalidPasswordHash);
                            passwordValid = false;
                        }
                    }
                }

                // passwordValid can only be true when user is non-null, so the non-short-circuit &
                // gives the same result as &&.
                if (user != null & passwordValid)
                {
                    Session.Current.UserId = user!.Id;
                    Session.Current.UserName = user.Name;
                    Session.Current.IsAdmin = user.IsAdmin;
                    // Company and branch are fixed at 1 for every user.
                    Session.Current.CompanyId = 1L;
                    Session.Current.BranchId = 1L;

                    // بارگذاری تم و فونت کاربر
                    try
                    {
                        // Theme and font fall back to the ThemeManager defaults when a name is not
                        // found, and the names are cached in LocalSettings. Any failure is logged
                        // and login continues.
                        var appearance = await userSettingsService.GetAppearanceSettingsAsync(user.Id);
                        Session.CurrentTheme = ThemeManager.GetThemeByName(appearance.SelectedTheme) ?? ThemeManager.Default;
                        var fontInfo = ThemeManager.GetFontByName(appearance.SelectedFont) ?? ThemeManager.DefaultFont;
                        Session.ApplyFont(fontInfo.ToFont(), fontInfo.Key);

                        var localSettings = LocalSettings.Current;
                        localSettings.CachedTheme = appearance.SelectedTheme ?? Strings.DefaultThemeName;
                        localSettings.CachedFont = appearance.SelectedFont ?? Strings.DefaultFontName;
                        localSettings.Save();
                    }
                    catch (Exception ex)
                    {
                        Belvivex.App.Utilities.Logger.AppLogger.LogError(ex, Strings.Error_LoadingAppearanceSettings);
                    }

                    // بارگذاری آخرین سال مالی انتخاب شده کاربر
                    long fiscalYearId = await userSettingsService.GetAsync<long>(user.Id, Strings.Setting_LastFiscalYearId, 0L);
                    // The pipeline's default fiscal year is replaced only when the saved id is
                    // above zero and an active year with that id exists.
                    if (fiscalYearId > 0)
                    {
                        var fiscalYear = await context.FiscalYears
                            .AsNoTracking()
                            .Where(f => f.IsActive && f.Id == fiscalYearId)
                            .FirstOrDefaultAsync();
                        if (fiscalYear != null)
                        {
                            Session.Current.FiscalYearId = fiscalYear.Id;
                            Session.Current.FiscalYearName = fiscalYear.Name;
                            Session.Current.FiscalYearStartDate = fiscalYear.StartDate;
                            Session.Current.FiscalYearEndDate = fiscalYear.EndDate;
                        }
                    }

                    // بارگذاری دسترسی‌های کاربر
                    Session.SetPermissionService(new PermissionService(contextFactory.CreateDbContext(), (int)user.Id, user.IsAdmin));
                    // The PermissionService was given its own context from the factory, which is
                    // not disposed here, so it stays alive for the session.
                    await Session.PermissionService.InitializeAsync((int)user.Id, user.IsAdmin);

                    var floatAccountPermission = Program.ServiceProvider.GetRequiredService<IUserFloatAccountPermissionService>();
                    Session.SetFloatAccountPermission(floatAccountPermission);
                    // Float account permissions are cached for this user before the main form
                    // opens.
                    await floatAccountPermission.CacheUserPermissionsAsync(user.Id);

                    // Runs only after a successful login, so failed attempts never change the
                    // remembered values.
                    SaveCredentials();
                    return true;
                }

                // An unknown user, an inactive user and a wrong password all reach this point with
                // the same message. For example, the third failure makes the count 3 and closes
                // the form.
                loginAttempts++;
                if (loginAttempts >= 3)
                {
                    CustomMessageBox.Show($"{Strings.Message_LoginFailedAttempt}{loginAttempts}{Strings.Message_TooManyAttempts}", Strings.Title_LoginFailed, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Close();
                }
                else
                {
                    CustomMessageBox.Show($"{Strings.Message_LoginFailedAttempt}{loginAttempts}{Strings.Message_TryAgain}", Strings.Title_LoginFailed, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                return false;
            }
            catch (Exception ex)
            {
                // Exceptions skip the counter, so database errors never use up attempts.
                Belvivex.App.Utilities.Logger.AppLogger.LogError(ex);
                CustomMessageBox.Show(Strings.Error_LoginProcess + ex.Message, Strings.Error_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// خروج از برنامه
        /// </summary>
        private void OnLoginExit(object? sender, EventArgs e)
        {
            // Application.Exit raises FormClosing on this form, which triggers its cleanup.
            Application.Exit();
        }

        /// <summary>
        /// [P5-B5] باز کردن مستقیم تنظیمات اتصال
        /// </summary>
        private void OnConnectionSettingsClick(object? sender, EventArgs e)
        {
            // دسترسی بدون لاگین به تنظیمات اتصال - بازکردن تنظیمات اگر باز است
            if (System.Windows.Forms.Application.OpenForms.OfType<FrmConnectionStringsMgmt>().Any())
            {
                var existing = System.Windows.Forms.Application.OpenForms.OfType<FrmConnectionStringsMgmt>().First();
                existing.BringToFront();
                existing.Focus();
            }
            else
            {
                ShowConnectionManagementForm();
            }
        }

        #endregion

        #region Configuration File Loading

        /// <summary>
        /// Restores the checkbox states, then fills each box with its saved value or
        /// Strings.EmptyString when that option is off.
        /// </summary>
        private void LoadSavedSettings()
        {
            var localSettings = LocalSettings.Current;

            chkRememberUserName.Checked = localSettings.RememberUserName;
            chkRememberPass.Checked = localSettings.RememberPassword;

            txtUserName.Text = localSettings.RememberUserName
                ? localSettings.SavedUserName : Strings.EmptyString;
            txtPassword.Text = localSettings.RememberPassword
                ? localSettings.SavedPassword : Strings.EmptyString;
        }

        /// <summary>
        /// Writes the checkbox states, then stores each trimmed value or clears it when its box is
        /// unchecked, and finally persists with LocalSettings.SaveCurrent.
        /// </summary>
        private void SaveCredentials()
        {
            var localSettings = LocalSettings.Current;

            // ذخیره ترجیحات RememberMe (فقط این دو مقدار با واقعیت checkbox ها)
            localSettings.RememberUserName = chkRememberUserName.Checked;
            localSettings.RememberPassword = chkRememberPass.Checked;

            // ذخیره مقدار فعلی یا خالی‌سازی اگر Checkbox ها uncheck هستند
            localSettings.SavedUserName = chkRememberUserName.Checked
                ? txtUserName.Text.Trim()
                : Strings.EmptyString;
            localSettings.SavedPassword = chkRememberPass.Checked
                ? txtPassword.Text.Trim()
                : Strings.EmptyString;

            LocalSettings.SaveCurrent();
        }

        #endregion

        #region Load Settings

        /// <summary>
        /// بارگذاری تنظیمات سرویس تنظیمات (تقویم، فونت و ...)
        /// برای بارگذاری تنظیمات ذخیره شده از دیتابیس
        /// </summary>
        private static async Task LoadSettingsAsync()
        {
            // If loading fails, the error is logged and the pipeline goes on with whatever
            // settings the service already holds.
            try
            {
                // بارگذاری تنظیمات از دیتابیس
                await Program.ServiceProvider.GetRequiredService<ISettingsService>().LoadAsync();
            }
            catch (Exception ex)
            {
                // مدیریت خطا - تنظیمات پیش‌فرض حفظ شود
                Utilities.Logger.AppLogger.LogError(ex);
            }
        }

        #endregion

        /// <summary>
        /// نمایش فرم اصلی
        /// </summary>
        private void ShowMainForm()
        {
            // استفاده از Dependency Injection برای دریافت سرویس‌ها
            var printService = Program.ServiceProvider.GetRequiredService<IReportService>();
            // The services are resolved from the root provider and handed to FrmMain together with
            // the DBContext factory.
            var reminderService = Program.ServiceProvider.GetRequiredService<IReminderService>();

            // The main form is shown modeless and this form is hidden but not closed, so it stays
            // alive for the rest of the session.
            var mainForm = new FrmMain(Program.ServiceProvider.GetRequiredService<IDbContextFactory<DBContext>>(), printService, reminderService);
            mainForm.Show();
            this.Hide();
        }
    }
}
