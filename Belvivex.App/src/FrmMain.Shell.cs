using System.Diagnostics;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Ops.Calendar;
using Belvivex.App.Services.ops.Calendar;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Microsoft.Extensions.DependencyInjection;

namespace Belvivex.App;

/// <summary>
/// Members of the main window that its other pieces call: the texts of its
/// messages, the tab/window helpers (Show, Explain), the page history behind Back/Forward, the
/// shortcut buttons and the start of the window (toolbar buttons, caches, start pages).
/// </summary>
public partial class FrmMain
{
    #region Texts

    private const string MsgLoadingDataFailed = "بارگذاری اطلاعات پایه انجام نشد.";
    private const string MsgNeedInternet = "اتصال به پایگاه داده را بررسی کنید و برنامه را دوباره اجرا کنید.";
    private const string MsgError = "خطا";
    private const string MsgErrorTitle = "خطا";
    private const string MsgInformation = "اطلاعات";
    private const string MsgFiscalYear = "سال مالی: ";
    private const string MsgTodaysDate = "امروز: ";
    private const string MsgTimeLabel = "  ساعت: ";
    private const string MsgReminderLabel = "  یادآوری: ";
    private const string MsgReminder = "یادآوری: ";
    private const string MsgCalendar = "تقویم";
    private const string StartMenu = "داشبورد";
    private const string MsgRestartingApp = "در حال راه اندازی دوباره برنامه...";
    private const string MsgRestartFailed = "راه اندازی دوباره انجام نشد: ";
    private const string MsgReminderCheckFailed = "Reminder check failed";
    private const string MsgUpdateWarningTitle = "به روز رسانی";
    private const string MsgNoUpdatePrefix = "برنامه به روز است (آخرین نسخه: ";
    private const string MsgNoUpdateSuffix = ").";
    private const string MsgUpdateCheckFailedPrefix = "بررسی به روز رسانی انجام نشد: ";
    private const string LogUpdateCheckFailedPrefix = "Update check failed: ";
    private const string RepoEmptyTabsBackgroundHideErrorLabel = "Empty tabs background could not be loaded";
    private const string DATE_TIME_LONG_FORMAT = "HH:mm";

    /// <summary>Host of the application database: the server named in the current connection.</summary>
    private static string ServerHost
    {
        get
        {
            try
            {
                var builder = new Microsoft.Data.SqlClient.SqlConnectionStringBuilder(Utilities.Data.ConnectionManager.ConnectionString);
                var host = builder.DataSource ?? string.Empty;
                int comma = host.IndexOf(',');
                return comma >= 0 ? host.Substring(0, comma) : host;
            }
            catch
            {
                return "127.0.0.1";
            }
        }
    }

    #endregion

    private bool _isRestarting;

    #region Start of the window

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        CreateDynamicToolbarButtons();
        _ = EventHandlerExtensions.RunSafe(InitializeMainFormAsync, "InitializeMainForm");
    }

    /// <summary>Gives the top-level menus one height and padding, whatever the designer left.</summary>
    private void NormalizeMenuStripLayout()
    {
        menuStrip1.SuspendLayout();
        foreach (ToolStripItem item in menuStrip1.Items)
        {
            if (item is ToolStripMenuItem menu)
            {
                menu.Padding = new Padding(6, 3, 6, 3);
                menu.AutoSize = true;
            }
        }
        menuStrip1.ResumeLayout(true);
    }

    /// <summary>Loads the permissions of the signed-in user again.</summary>
    private async Task LoadCurrentPersonCommandsAsync()
    {
        if (Session.PermissionService != null)
            await Session.PermissionService.RefreshAsync();
    }

    /// <summary>Shows or hides the menu entries by the loaded permissions.</summary>
    private void RefreshPersonCommandsVisibility()
    {
        if (IsDisposed) return;
        if (InvokeRequired)
        {
            BeginInvoke(new Action(RefreshPersonCommandsVisibility));
            return;
        }
        ManageToolStripButtons();
    }

    /// <summary>Loading the session failed: the user is told; the window stays with what it has.</summary>
    private void HandleSessionError()
    {
        SetProgressStatus("بارگذاری دسترسی های کاربر انجام نشد.");
    }

    /// <summary>The national code is asked for when the person linked to the user has none yet.</summary>
    private static bool ShouldRunDataEnhancement() => Session.Current.Person != null && Session.Current.Person.Id > 0;

    /// <summary>A tax code is 10 to 12 digits (national code 10, national id 11, economic code 12).</summary>
    private static bool IsTaxCodeLike(string? code)
    {
        if (string.IsNullOrWhiteSpace(code)) return false;
        var digits = code.Trim();
        return digits.Length >= 10 && digits.Length <= 12 && digits.All(char.IsDigit);
    }

    #endregion

    /// <summary>Closes every window and ends the program (the exit menu has already asked the user).</summary>
    private Task CloseApplicationGracefully()
    {
        Session.IsShuttingDown = true;
        GlobalLoadingOverlay.ShowAll(FormPersianConstants.ControlText.CLOSING_APP);
        Belvivex.App.Utilities.Ops.AutoCleanupManager.CloseAllOpenForms(this);
        if (tabHost1 != null && !tabHost1.IsDisposed)
            tabHost1.CloseAllTabs();
        Application.Exit();
        return Task.CompletedTask;
    }

    #region Opening forms

    /// <summary>Opens the form in a tab of the main window (title: the form's own title).</summary>
    private void Show(Form form)
    {
        if (form == null) return;
        var title = string.IsNullOrWhiteSpace(form.Text) ? form.Name : form.Text;
        tabHost1.OpenTab(title, () => form);
    }

    /// <summary>Opens the form in its own window over the main window.</summary>
    private void Explain(Form form)
    {
        if (form == null) return;
        form.StartPosition = FormStartPosition.CenterParent;
        form.Show(this);
    }

    /// <summary>The open form of the given type (in a tab or in its own window), or null.</summary>
    private T? ActiveChildForm<T>() where T : Form =>
        Application.OpenForms.OfType<T>().FirstOrDefault(f => !f.IsDisposed);

    private void OpenShamsiCalendar() => tabHost1.OpenTab(FormConstants.MenuText.SHAMSI_CALENDAR, CreateCalendarShortcutForm);

    private void OpenOperationalDashboard() => tabHost1.OpenTab(FormConstants.MenuText.OPERATIONAL_DASHBOARD, CreateDashboardShortcutForm);

    /// <summary>Starts the calculator of the operating system.</summary>
    private void OpenCalculatorForm()
    {
        var candidates = Environment.OSVersion.Platform == PlatformID.Win32NT
            ? new[] { "calc.exe" }
            : new[] { "gnome-calculator", "kcalc", "galculator", "xcalc" };
        foreach (var program in candidates)
        {
            try
            {
                Process.Start(new ProcessStartInfo { FileName = program, UseShellExecute = true });
                return;
            }
            catch
            {
                // try the next one
            }
        }
        CustomMessageBox.Show("ماشین حساب در این سیستم پیدا نشد.", MsgInformation, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>Opens a new accounting document.</summary>
    private Task OpenAccountingDoc()
    {
        Show(Program.ServiceProvider.GetRequiredService<Belvivex.App.Forms.acc.FrmAccDoc>());
        return Task.CompletedTask;
    }

    /// <summary>Opens the overdue invoices, i.e. the customers' credits that are due.</summary>
    private Task OpenAccountingCreditReminder()
    {
        Show(CreateOverdueInvoicesForm());
        return Task.CompletedTask;
    }

    /// <summary>Opens the calendar on its to-do (reminders) view.</summary>
    private Task Calendar_ToDoListEvent()
    {
        tabHost1.OpenTab(MsgCalendar, CreateCalendarForm);
        return Task.CompletedTask;
    }

    /// <summary>Reloads the cached base data (document types, custom fields ...).</summary>
    private async Task AuxiliaryTaskAsync()
    {
        ShowMarqueeProgress(true, "در حال بارگذاری دوباره اطلاعات پایه...");
        try
        {
            await CacheInitializer.InitializeAllAsync(Program.ServiceProvider, forceRefresh: true);
        }
        finally
        {
            ShowMarqueeProgress(false);
        }
    }

    /// <summary>Reloads the reminders shown by an open calendar.</summary>
    private async Task LoadOpenCalendarRemindersAsync(int eventYear, int eventMonth)
    {
        var calendar = ActiveChildForm<FrmCalendar>();
        if (calendar != null)
            calendar.RefreshData();
        await CheckRemindersAsync(false);
    }

    #endregion

    #region Database backup / restore (DatabaseService / DatabaseOpsService)

    /// <summary>Backs the database up into a folder the user chooses (DatabaseService).</summary>
    private async Task BackupDatabaseManually()
    {
        string folder;
        using (var dialog = new FolderBrowserDialog { Description = "پوشه پشتیبان" })
        {
            if (dialog.ShowDialog(this) != DialogResult.OK) return;
            folder = dialog.SelectedPath;
        }

        ShowMarqueeProgress(true, "در حال پشتیبان گیری...");
        try
        {
            var result = await _databaseService.BackupDatabaseAsync(folder, new Progress<string>(SetProgressStatus));
            ShowMarqueeProgress(false);
            if (result.IsSuccess)
                CustomMessageBox.Show("پشتیبان گیری انجام شد:\n" + result.BackupPath, MsgInformation, MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                CustomMessageBox.Show("پشتیبان گیری انجام نشد: " + result.Message, MsgErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        finally
        {
            ShowMarqueeProgress(false);
        }
    }

    /// <summary>Restores the database from a backup file the user chooses (DatabaseOpsService), then restarts.</summary>
    private async Task RestoreDatabase()
    {
        var ops = Program.ServiceProvider.GetRequiredService<Belvivex.App.Services.sec.IDatabaseOpsService>();
        string path;
        using (var dialog = new OpenFileDialog { Filter = "Backup (*.bak)|*.bak" })
        {
            if (dialog.ShowDialog(this) != DialogResult.OK) return;
            path = dialog.FileName;
        }

        if (CustomMessageBox.Show("اطلاعات فعلی پایگاه داده با پشتیبان جایگزین می شود. ادامه می دهید؟", "بازیابی",
                MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
            return;

        ShowMarqueeProgress(true, "در حال بازیابی...");
        try
        {
            var result = await ops.RestoreDatabaseAsync(path, _databaseService.GetMasterConnectionString(), new Progress<string>(SetProgressStatus));
            ShowMarqueeProgress(false);
            if (result.IsSuccess)
            {
                CustomMessageBox.Show("بازیابی انجام شد. برنامه دوباره راه اندازی می شود.", MsgInformation, MessageBoxButtons.OK, MessageBoxIcon.Information);
                await RestartApplicationAsync();
            }
            else
            {
                CustomMessageBox.Show("بازیابی انجام نشد: " + result.Message, MsgErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        finally
        {
            ShowMarqueeProgress(false);
        }
    }

    #endregion

    #region Page history (Back / Forward)

    private readonly List<FormHistoryItem> _history = new();
    private int _historyIndex = -1;

    /// <summary>Adds a page after the current one (pages ahead of it are dropped).</summary>
    private void PushHistory(FormHistoryItem item)
    {
        if (_historyIndex < _history.Count - 1)
            _history.RemoveRange(_historyIndex + 1, _history.Count - _historyIndex - 1);
        _history.Add(item);
        _historyIndex = _history.Count - 1;
    }

    /// <summary>Shows the current page of the history (in a tab); <paramref name="show"/> false only moves.</summary>
    private void PopHistory(bool show)
    {
        if (!show || _historyIndex < 0 || _historyIndex >= _history.Count) return;
        var item = _history[_historyIndex];
        if (InvokeRequired)
            BeginInvoke(new Action(() => ShowHistoryItem(item)));
        else
            ShowHistoryItem(item);
    }

    private void ShowHistoryItem(FormHistoryItem item)
    {
        if (item.Form == null || item.Form.IsDisposed) return;
        Show(item.Form);
    }

    /// <summary>Goes back one page; with <paramref name="forceDashboard"/> straight to the dashboard.</summary>
    private Task PerformBack(bool forceDashboard)
    {
        if (forceDashboard || _historyIndex <= 0)
        {
            tabHost1.OpenTab(StartMenu, CreateDashboardForm);
            return Task.CompletedTask;
        }
        _historyIndex--;
        PopHistory(true);
        return Task.CompletedTask;
    }

    private Task PerformForwardInternal()
    {
        if (_historyIndex < _history.Count - 1)
        {
            _historyIndex++;
            PopHistory(true);
        }
        return Task.CompletedTask;
    }

    #endregion

    #region Shortcut buttons 1-10 (the quick-add actions)

    private void Shortcut1_Click(object? sender, EventArgs e) => OpenQuickAddSaleInvoiceForm(sender, e);
    private void Shortcut2_Click(object? sender, EventArgs e) => OpenQuickAddPurchaseInvoiceForm(sender, e);
    private void Shortcut3_Click(object? sender, EventArgs e) => OpenQuickAddReturnSaleInvoiceForm(sender, e);
    private void Shortcut4_Click(object? sender, EventArgs e) => OpenQuickAddPurchaseReturnInvoiceForm(sender, e);
    private void Shortcut5_Click(object? sender, EventArgs e) => OpenQuickAddCheckRecForm(sender, e);
    private void Shortcut6_Click(object? sender, EventArgs e) => OpenQuickAddCheckPayForm(sender, e);
    private void Shortcut7_Click(object? sender, EventArgs e) => OpenQuickAddInventoryCountForm(sender, e);
    private void Shortcut8_Click(object? sender, EventArgs e) => OpenQuickAddInventoryShiftForm(sender, e);
    private void Shortcut9_Click(object? sender, EventArgs e) => OpenQuickAddCostHelperForm(sender, e);
    private void Shortcut10_Click(object? sender, EventArgs e) => OpenQuickAddAccountingHelperForm(sender, e);

    #endregion
}

/// <summary>A page in the main window's history.</summary>
internal class FormHistoryItem
{
    public bool RootPage { get; set; }
    public Form? Form { get; set; }
    public HistoryType HistoryType { get; set; }
}

/// <summary>Kind of page in the main window's history.</summary>
internal enum HistoryType
{
    Dashboard,
    FrmSaleInvoice
}

/// <summary>A change of an entity that open windows react to (e.g. the calendar's reminder list).</summary>
public class EntityChangeEventArgs : EventArgs
{
    public string EntityType { get; set; } = string.Empty;
    public string Action { get; set; } = string.Empty;
    public object? Data { get; set; }
    public int EventYear { get; set; }
    public int EventMonth { get; set; }
}

/// <summary>Texts shown in the main window's status area.</summary>
public static partial class AppMessage
{
    public const string NoReminder = "یادآوری برای امروز نیست";
}
