/*
 * Startup and upkeep routines for the main window. InitializeMainFormAsync loads the cache (the
 * app exits if that fails), builds the status bar text from today's calendar events, applies the
 * user's empty-tab background and startup tabs, and then starts the shared countdown timer. The
 * other methods probe the server, restart the process, show reminder popups and check for updates.
 * They share the countdown timer, the current reminder form, the restart flag and
 * Session.IsShuttingDown; restarting sets that flag so reminder checks stop.
 */
using System.Diagnostics;
using System.Net.Sockets;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Ops;
using Belvivex.App.Forms.Ops.Calendar;
using Belvivex.App.Services.ops;
using Belvivex.App.Services.ops.Calendar;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Ops;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Formatting = Newtonsoft.Json.Formatting;

namespace Belvivex.App;

public partial class FrmMain : BaseForm
{
    #region ==================== نمایش فرم اصلی ====================
    /// <summary>
    /// IsAppReady is set only after every step has finished, so an exception partway through leaves
    /// it false and the timer not started.
    /// </summary>
    private async Task InitializeMainFormAsync()
    {
        WindowState = FormWindowState.Maximized;
        MinimumSize = new Size(960, 650);
        lblProgressStatus!.Text = string.Empty;

        #region بارگذاری تنظیمات و داده‌های ضروری کش
        // The cache loads first, and forceRefresh asks for a reload even when cached data is
        // already present.
        var success = await CacheInitializer.InitializeAllAsync(Program.ServiceProvider, forceRefresh: true);
        if (!success)
        {
            DialogHelper.ShowError(
                $"{MsgLoadingDataFailed}\n{CacheInitializer.LastErrorMessage}\n{MsgNeedInternet}",
                MsgError);
            // The return is needed because Application.Exit does not stop the rest of this method
            // from running.
            Application.Exit();
            return;
        }
        #endregion

        NormalizeMenuStripLayout();
        ManageToolStripButtons();
        var today = DateTimeHelper.ToPersianDate(DateTime.Now);
        using var dbContext = _dbContextFactory.CreateDbContext();
        // Events are matched by exact equality on the stored Fdate string, so they must use the
        // same Persian date format that ToPersianDate produces.
        var reminders = await dbContext.CalendarEvents
            .Where(e => e.Fdate == today)
            .ToListAsync();
        var todaysNote = AppMessage.NoReminder;
        // Only one event reaches the status bar; with three events today, two are not shown, and
        // without an OrderBy the database decides which one comes first.
        if (reminders != null && reminders.Count > 0)
        {
            var firstReminder = reminders.FirstOrDefault();
            if (firstReminder != null)
            {
                todaysNote = MsgReminder + firstReminder.Description;
            }
        }

        #region فونت‌ها و رنگ‌های نوار وضعیت
        lblCompanyName.Text = string.Concat(MsgFiscalYear, Session.Current.FiscalYearName);
        lblCompanyName.Font = Session.FontSmall;
        lblCompanyName.ForeColor = Color.FromArgb(64, 64, 64);

        // The date and time are captured once here; nothing in this method refreshes the label
        // afterwards.
        lblMOdul.Text = string.Concat(MsgTodaysDate, DateTimeHelper.GetCurrentPersianDate(), MsgTimeLabel,
            DateTime.Now.ToString(DATE_TIME_LONG_FORMAT), MsgReminderLabel, todaysNote
        );
        lblMOdul.Font = Session.FontSmall;
        lblMOdul.ForeColor = Color.FromArgb(64, 64, 64);
        // This text box shows the product version.
        usernamePayaneiToolStripTextBox.Text = Application.ProductVersion;
        usernamePayaneiToolStripTextBox.Font = Session.FontSmall;
        usernamePayaneiToolStripTextBox.ForeColor = Color.FromArgb(64, 64, 64);
        #endregion

        #region تنظیمات اولیه و باز کردن فرم‌های پیش‌فرض
        await ApplyEmptyTabsBackgroundAsync();
        await ApplyStartupPageSettingsAsync();
        #endregion

        _countdownTimer.Start();
        IsAppReady = true;
    }
    #endregion

    #region ==================== بررسی دسترسی به سرور ====================
    /// <summary>
    /// Probes ServerHost on TCP port 5000 with a five-second limit. A timeout, a refused connection
    /// or any other exception all give false.
    /// </summary>
    private static async Task<bool> IsServerReachableAsync()
    {
        try
        {
            using var client = new TcpClient();
            using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(5));
            await client.ConnectAsync(ServerHost, 5000, cts.Token);
            return client.Connected;
        }
        catch
        {
            return false;
        }
    }
    #endregion

    #region ==================== تصویر پس‌زمینه تب خالی ====================
    /// <summary>
    /// تعیین تصویر تب خالی برحسب تنظیمات کاربر
    /// </summary>
    private async Task ApplyEmptyTabsBackgroundAsync()
    {
        try
        {
            var settingsService = Program.ServiceProvider.GetRequiredService<IUserSettingsService>();
            var backgroundPath = await settingsService.GetEmptyTabsBackgroundPathAsync(Session.Current.UserId);

            // A blank path or a missing file clears the background instead of failing.
            if (string.IsNullOrWhiteSpace(backgroundPath) || !File.Exists(backgroundPath))
            {
                tabHost1.SetEmptyBackground(null, ImageLayout.Zoom);
                return;
            }

            // The stream is opened read-only with read sharing, so other readers of the same file
            // are not blocked.
            using var fs = new FileStream(backgroundPath, FileMode.Open, FileAccess.Read, FileShare.Read);
            using var img = Image.FromStream(fs);
            // Copying into a new Bitmap keeps the image from depending on the stream, so the image
            // stays usable after fs and img are disposed at the end of this scope.
            var bmp = new Bitmap(img);
            tabHost1.SetEmptyBackground(bmp, ImageLayout.Zoom);
        }
        catch (Exception ex)
        {
            // Errors are logged and the background is cleared, and startup carries on.
            AppLogger.LogError(ex, RepoEmptyTabsBackgroundHideErrorLabel);
            tabHost1.SetEmptyBackground(null, ImageLayout.Zoom);
        }
    }
    #endregion

    #region ==================== فعال‌سازی تنظیمات صفحه شروع ====================
    private async Task ApplyStartupPageSettingsAsync()
    {
        var settingsService = Program.ServiceProvider.GetRequiredService<IUserSettingsService>();
        var startupSettings = await settingsService.GetStartupSettingsAsync(Session.Current.UserId);
        // The two flags are independent; when both are set, the calendar tab opens before the
        // dashboard tab.
        if (startupSettings.ShowCalendarOnStartup)
        {
            tabHost1.OpenTab(MsgCalendar, CreateCalendarForm, replaceIfExists: false);
        }
        if (startupSettings.ShowDashboardOnStartup)
        {
            tabHost1.OpenTab(StartMenu, CreateDashboardForm, replaceIfExists: false);
        }
    }
    #endregion

    #region ==================== راه‌اندازی مجدد برنامه ====================
    private async Task RestartApplicationAsync()
    {
        // The guard drops repeated calls while a restart is already in progress.
        if (_isRestarting)
            return;

        _isRestarting = true;
        Session.IsShuttingDown = true;

        try
        {
            GlobalLoadingOverlay.ShowAll(MsgRestartingApp);
            // Yielding gives the message loop a turn, so the overlay can appear before forms and
            // tabs start closing.
            await Task.Yield();

            AutoCleanupManager.CloseAllOpenForms(this);
            if (tabHost1 != null && !tabHost1.IsDisposed)
            {
                tabHost1.CloseAllTabs();
            }

            // The new instance is launched before Exit, so a failed launch lands in the catch
            // while this instance is still running.
            Process.Start(new ProcessStartInfo
            {
                FileName = Application.ExecutablePath,
                UseShellExecute = true
            });
            Application.Exit();
        }
        catch (Exception ex)
        {
            // Clearing both flags and hiding the overlay lets reminder checks and a later restart
            // work again.
            _isRestarting = false;
            Session.IsShuttingDown = false;
            GlobalLoadingOverlay.HideAll();
            if (!IsDisposed && !Disposing)
            {
                CustomMessageBox.Show(MsgRestartFailed + ex.Message, MsgErrorTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
    #endregion

    #region ==================== یادآورها ====================
    private async Task CheckRemindersAsync(bool isStartup)
    {
        // The method skips during shutdown or disposal, so a timer tick cannot open a popup on a
        // closing window.
        if (Session.IsShuttingDown || IsDisposed || Disposing)
            return;

        try
        {
            var combinedReminders = await _reminderService.GetCombinedRemindersAsync(isStartup);
            // When all three lists are empty, it returns without touching the timer or the open
            // popup.
            if (!combinedReminders.DueChecks.Any() &&
                !combinedReminders.GeneralNotes.Any() &&
                !combinedReminders.HourlyReminders.Any())
                return;

            // The timer stays stopped while the popup is replaced. Any existing popup is closed
            // and disposed first, so at most one reminder window is open at a time.
            _countdownTimer.Stop();
            if (_frmReminder != null && !_frmReminder.IsDisposed)
            {
                _frmReminder.Close();
                _frmReminder.Dispose();
                _frmReminder = null;
            }

            _frmReminder = new FrmReminder(combinedReminders, _dbContextFactory);
            _frmReminder.FormClosed += FrmMain_FormClosed;
            _frmReminder.Show();
            _countdownTimer.Start();
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, MsgReminderCheckFailed);
            // The timer is restarted even after a failure, so checks keep running.
            _countdownTimer?.Start();
        }
    }
    #endregion

    #region ==================== بررسی به‌روزرسانی ====================
    private async Task CheckForUpdatesAsync()
    {
        // The menu item is disabled during the check so it cannot start a second one. The finally
        // block re-enables it and restores the cursor, including on the early returns.
        toolStripMenuItem11.Enabled = false;
        Cursor = Cursors.WaitCursor;
        try
        {
            try
            {
                var updateService = Program.ServiceProvider.GetRequiredService<ISoftwareUpdateService>();
                var result = await updateService.CheckForUpdateAsync(CancellationToken.None);
                // A failed result shows its own error message as a warning and ends the check.
                if (!result.IsSuccess)
                {
                    CustomMessageBox.Show(result.ErrorMessage, MsgUpdateWarningTitle,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                if (!result.HasUpdate)
                {
                    CustomMessageBox.Show(MsgNoUpdatePrefix + result.LatestVersion + MsgNoUpdateSuffix, MsgInformation,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                using var updateForm = new Belvivex.App.Forms.Base.FrmSoftwareUpdate(updateService, result, false);
                await updateForm.ShowDialogAsync(this);
            }
            catch (Exception ex)
            {
                // Only the exception's type name is written to the log, while the user is shown
                // its message.
                AppLogger.LogSafe(LogUpdateCheckFailedPrefix + ex.GetType().Name);
                CustomMessageBox.Show(MsgUpdateCheckFailedPrefix + ex.Message, MsgErrorTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        finally
        {
            toolStripMenuItem11.Enabled = true;
            Cursor = Cursors.Default;
        }
    }
    #endregion
}
