/*
 * Hosts the application's main window: it wires the designer controls, runs a startup sequence,
 * checks reminders on a timer and hides menu entries the signed-in user lacks permission for. Load
 * runs DoLogicAfterLogin, which may ask for a national code and then applies per-permission menu
 * visibility in ManageToolStripButtons. Shown then runs Login, which loads the person's commands,
 * records online connectivity on Session, sets the static IsAppReady flag and starts the first
 * reminder check. A five-minute UI timer, started from Shown, repeats the reminder check and is
 * guarded against overlap and shutdown. Actions chosen in the reminder window are sent to the
 * reminder service when that window closes.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Ops.Calendar;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Services.ops;
using Belvivex.App.Services.ops.Calendar;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.App.Utilities.Configurations;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App;

public partial class FrmMain : BaseForm
{
    #region Dependences & Fields & Properties

    /// <summary>
    /// Injected factory. Each database operation below opens its own short-lived context from it
    /// rather than holding one for the form's lifetime.
    /// </summary>
    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    private readonly IReportService _reportService;
    /// <summary>
    /// Unlike the other services, this one is not injected; the constructor gets it from
    /// DatabaseServiceFactory.Create.
    /// </summary>
    private readonly IDatabaseService _databaseService;
    /// <summary>
    /// Receives the snooze, dismiss and complete calls when the reminder window closes.
    /// </summary>
    private readonly IReminderService _reminderService;

    private readonly PersianCalendar _persianCalendar = new();
    /// <summary>
    /// A Windows Forms timer, so Tick is raised on the UI thread. It is configured and started in
    /// FrmMain_Shown, not in the constructor.
    /// </summary>
    private readonly System.Windows.Forms.Timer _countdownTimer = new();

    /// <summary>
    /// Set while a tick is being handled, so a tick raised in the meantime returns at once instead
    /// of starting a second reminder check.
    /// </summary>
    private bool _isTickRunning = false;
    /// <summary>
    /// Static, so other code can read it without a form reference. Login sets it true in its
    /// finally block, so it becomes true even when loading permissions or the connectivity check
    /// failed.
    /// </summary>
    public static bool IsAppReady;

    /// <summary>
    /// Reminder window whose FormClosed event is routed to FrmMain_FormClosed. That handler applies
    /// the window's queued actions and resets this field to null.
    /// </summary>
    private FrmReminder? _frmReminder;
    /// <summary>
    /// Keeps the Tick handler from being attached more than once if Shown is handled again. Each
    /// extra attachment would run the reminder check one more time per tick.
    /// </summary>
    private bool _isTimerInitialized = false;

    private bool _isExitRequested = false;
    private bool _isExitConfirmed;

    private static CancellationTokenSource _cancellationTokenSource;
    private IContainer components;
    #endregion

    #region Controls

    /// <summary>
    /// Designer-created controls. ManageToolStripButtons shows or hides the menu items here
    /// according to the user's permission keys.
    /// </summary>
    private MenuStrip menuStrip;
    private ToolStripSeparator toolStripSeparator1;
    private Label label1;
    private Label label2;
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripSeparator toolStripSeparator3;
    private ToolStripMenuItem mi_اشخاص_و_پرسنل;
    private ToolStripMenuItem mi_تعریف_اشخاص;
    private ToolStripMenuItem mi_تعریف_شخص_جدید;
    private ToolStripMenuItem mi_احراز_هویت_شده_ها;
    private ToolStripMenuItem mi_کارشناس_فنی;
    private ToolStripMenuItem mi_فهرست_کارشناسان_فنی;
    private ToolStripMenuItem mi_عملیات_بانکی;
    private ToolStripMenuItem mi_تغییر_رمز_پیگیری_حساب_بانکی;
    private ToolStripMenuItem mi_عملیات_اعتباری;
    private ToolStripMenuItem mi_گزارشات_آماری_تحلیلی;
    private ToolStripMenuItem mi_صدور_فیش_خشک_بها;
    private ToolStripMenuItem mi_حراج;
    private ToolStripMenuItem mi_گزارش_پیش_فاکتور_پیشرفته;
    private ToolStripMenuItem mi_فاکتور_فروش_ساده;
    private ToolStripMenuItem toolStripMenuItem1;
    private ToolStripMenuItem toolStripMenuItem2;
    private ToolStripSeparator toolStripSeparator4;
    private ToolStripMenuItem mi_خروجی_اکسل;
    private ToolStripMenuItem ots_درآمد;
    private ToolStripMenuItem toolStripMenuItem3;
    private ToolStripMenuItem toolStripMenuItem4;
    private ToolStripMenuItem tsbصدور_عوارض;
    private ToolStripMenuItem tspb_اصناف;
    private ToolStripMenuItem toolStripMenuItem5;
    private ToolStripMenuItem toolStripMenuItem6;
    private ToolStripMenuItem toolStripMenuItem7;
    private ToolStripMenuItem toolStripMenuItem8;
    private ToolStripMenuItem sp_گزارشات;
    private ToolStripMenuItem tos_خزانه;
    private ToolStripMenuItem toolStripMenuItem9;
    private ToolStripMenuItem tsb_بانک;
    private ToolStripMenuItem mi_تنظیمات_کلی_سامانه;
    private ToolStripMenuItem toolStripMenuItem10;
    private ToolStripMenuItem toolStripMenuItem11;
    private ToolStripMenuItem mi_گزارشات;
    private ToolStripMenuItem mi_ثبت_پرداخت_قبض;
    private ToolStripMenuItem ok_مستغلات;
    private ToolStripMenuItem mi_انتخاب_سال;
    private ToolStripMenuItem mi_عملیات_مستغلات;
    private ToolStripSeparator toolStripSeparator5;
    private ToolStripMenuItem mi_تفکیک_آبونمانی;
    private ToolStripMenuItem mi_پیش_فاکتور_پیشرفته;
    private ToolStripMenuItem toolStripMenuItem12;
    private ToolStripMenuItem toolStripMenuItem13;
    private ToolStripMenuItem toolStripMenuItem14;
    private ToolStripMenuItem toolStripMenuItem15;
    private ToolStripMenuItem toolStripMenuItem16;
    private ToolStripMenuItem toolStripMenuItem17;
    private ToolStripMenuItem toolStripMenuItem18;
    private ToolStripSeparator toolStripSeparator6;
    private ToolStripMenuItem mi_گروه_اشخاص;
    private ToolStripMenuItem mi_تغییر_گروه_اشخاص;
    private ToolStripMenuItem ok_حسابداری;
    private ToolStripMenuItem mi_عملیات;
    private FlowLayoutPanel flowLayoutPanel1;
    private ToolStripMenuItem mi_رایانه;
    private ToolStripMenuItem mi_گزارشات_و_اسناد;
    private ToolStripMenuItem ok_عملیات;
    private ToolStripMenuItem mi_فهرست_مالیاتی;
    private ToolStripMenuItem mi_مدرک_فعالیت;
    private ToolStripMenuItem toolStripMenuItem19;
    private ToolStripMenuItem mi_فاکتور_فروش;
    private ToolStripMenuItem mi_پیش_فاکتور_فروش;
    private ToolStripMenuItem mi_فاکتور_خرید;
    private ToolStripMenuItem mi_سفارش_مشتری;
    private ToolStripMenuItem toolStripMenuItem20;
    private ToolStripMenuItem mi_ابزارها;
    private ToolStripMenuItem mi_ارتباطات;
    private ToolStripMenuItem mi_پیش_فاکتور_خرید;
    private ToolStripMenuItem mi_سفارش_تامین_کنده;
    private ToolStripMenuItem mi_تجاری;
    private ToolStripMenuItem mi_امورمالی;
    private ToolStripMenuItem toolStripMenuItem21;
    private ToolStripMenuItem toolStripMenuItem22;
    private ToolStripMenuItem toolStripMenuItem23;
    private ToolStripMenuItem mi_فهرست_پیام_ها;
    private ToolStripMenuItem mi_فهرست_رویدادها;
    private ToolStripSeparator toolStripSeparator7;
    private TabHost tabHost;
    private ToolStripMenuItem toolStripMenuItem24;
    private ToolStripMenuItem mi_فرم_اصلی;
    private ToolStripMenuItem mi_موجودیت_ها;
    private ToolStripSeparator toolStripSeparator8;
    private ToolStripMenuItem toolStripMenuItem25;
    private ToolStripMenuItem toolStripMenuItem26;
    private ToolStripSeparator toolStripSeparator9;
    private ToolStripSeparator toolStripSeparator10;
    private ToolStripMenuItem toolStripMenuItem27;
    private ToolStripMenuItem toolStripMenuItem28;
    private ToolStripMenuItem toolStripMenuItem29;
    private ToolStripMenuItem toolStripMenuItem30;
    private ToolStripSeparator toolStripSeparator11;
    private ToolStripMenuItem mi_برگشت_از_وصول;
    private ToolStripMenuItem mi_امور_خزانه;
    private ToolStripMenuItem mi_اصلاح_وضعیت_فیش;
    private ToolStripMenuItem toolStripMenuItem31;
    private ToolStripSeparator toolStripSeparator12;
    private ToolStripMenuItem mi_حالت_انتخاب_املاک_برای_درآمد;
    private ToolStripMenuItem mi_تنظیمات_سیستمی;
    private ToolStripMenuItem mi_تعیین_زمان_توقف_سامانه;
    /// <summary>
    /// Public, unlike the other controls, so code outside the form can report progress on the main
    /// window.
    /// </summary>
    public ProgressBar mainProgressBar;
    public Label lblProgressStatus;
    private ToolStripMenuItem toolStripMenuItem32;
    private ToolStripSeparator toolStripSeparator13;
    private ToolStripMenuItem toolStripMenuItem33;
    private ToolStripSeparator toolStripSeparator14;
    private ToolStripMenuItem toolStripMenuItem34;
    private ToolStripMenuItem toolStripMenuItem35;
    private ToolStripSeparator toolStripSeparator15;
    private ToolStripMenuItem toolStripMenuItem36;
    private ToolStripMenuItem toolStripMenuItem37;
    private ToolStripSeparator toolStripSeparator16;
    private ToolStripMenuItem toolStripMenuItem38;
    private ToolStripMenuItem toolStripMenuItem39;
    private ToolStripMenuItem toolStripMenuItem40;
    private ToolStripSeparator toolStripSeparator17;
    private ToolStripSeparator toolStripSeparator18;
    private ToolStripMenuItem toolStripMenuItem41;
    private ToolStripMenuItem toolStripMenuItem42;
    private ToolStripMenuItem toolStripMenuItem43;
    private ToolStripMenuItem toolStripMenuItem44;
    private ToolStripSeparator toolStripSeparator19;
    private ToolStripMenuItem toolStripMenuItem45;
    private ToolStripMenuItem toolStripMenuItem46;
    private ToolStripMenuItem mi_تسویه_سند;
    private ToolStripSeparator toolStripSeparator20;
    private ToolStripMenuItem mi_عملیات_اشخاص;
    private TableLayoutPanel tableLayoutPanel1;
    private Panel panel1;
    private ToolStripMenuItem toolStripMenuItem47;
    private ToolStripMenuItem toolStripMenuItem48;
    private Panel panel2;
    private Label label3;
    private ToolStripMenuItem toolStripMenuItem49;
    private ToolStripMenuItem mi_بررسی_وضعیت_فیش;
    private ToolStripSeparator toolStripSeparator21;
    private ToolStripSeparator toolStripSeparator22;
    private ToolStripMenuItem toolStripMenuItem50;
    private ToolStripMenuItem toolStripMenuItem51;
    private ToolStripMenuItem toolStripMenuItem52;
    private ToolStripMenuItem toolStripMenuItem53;
    private ToolStripMenuItem toolStripMenuItem54;
    private ToolStripMenuItem toolStripMenuItem55;
    private ToolStripMenuItem toolStripMenuItem56;
    private ToolStripMenuItem tsm_تعریف_مالی;
    private ToolStripMenuItem mi_تعریف_حساب_بانکی;
    private ToolStripMenuItem mi_حساب_های_بانکی;
    private ToolStripMenuItem toolStripMenuItem57;
    private Button button1;
    private ToolStripTextBox toolStripTextBox1;
    private ToolStripMenuItem mi_تعریف_جدید;
    private ToolStripMenuItem mi_مدیریت;
    private ToolStripMenuItem mi_اصناف_بهداشتی;
    private ToolStripMenuItem toolStripMenuItem58;
    private ToolStripMenuItem toolStripMenuItem59;
    private ToolStripMenuItem toolStripMenuItem60;
    private ToolStripSeparator toolStripSeparator23;
    private ToolStripMenuItem mi_الحاق_پیش_فاکتور;
    private ToolStripMenuItem mi_فاکتور_خرید_ساده;
    private ToolStripMenuItem toolStripMenuItem61;
    private ToolStripMenuItem toolStripMenuItem62;
    private ToolStripSeparator toolStripSeparator24;
    private ToolStripMenuItem mi_فهرست_اشخاص;
    #endregion


    /// <summary>
    /// The caller supplies the context factory and the two services; the database service is built
    /// locally through DatabaseServiceFactory.
    /// </summary>
    public FrmMain(
        IDbContextFactory<DBContext> dbContextFactory,
        IReportService reportService,
        IReminderService reminderService)
    {
        // Must run first, because the designer fields used on the following lines are null until
        // it creates them.
        InitializeComponent();
        usernamePayaneiToolStripTextBox.Visible = false;

        _dbContextFactory = dbContextFactory;
        _reportService = reportService;
        _reminderService = reminderService;

        _databaseService = DatabaseServiceFactory.Create();
        // Publishes the main tab host through a static property so other code can open tabs in it.
        TabManager.MainTabHost = tabHost1;

        this.CanCancel = false;

        // Load is raised before Shown, so DoLogicAfterLogin starts before Login does.
        Load += this.FrmMain_Load;
        Shown += this.FrmMain_Shown;
        FormClosing += this.MainForm_FormClosing;
    }


    /// <summary>
    /// Starts the login step, then sets up the timer in finally, so reminder checks begin even if
    /// starting Login threw.
    /// </summary>
    private void FrmMain_Shown(object sender, EventArgs e)
    {
        try
        {
            EventHandlerExtensions.RunSafe(() => Login(), nameof(Login));
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, nameof(FrmMain_Shown));
        }
        finally
        {
            // The interval and the Tick handler are set only on the first pass, but Start is
            // called every time.
            if (_isTimerInitialized == false)
            {
                _isTimerInitialized = true;
                // 300000 ms is 5 minutes between reminder checks.
                _countdownTimer.Interval = 300000;
                _countdownTimer.Tick += this.countdownTimer_Tick;
            }

            _countdownTimer.Start();
        }
    }

    /// <summary>
    /// FrmMain_Shown calls this with isReLogin false. When isReLogin is true, the finally block
    /// skips the first reminder check and Config.Update.
    /// </summary>
    private async Task Login(bool isReLogin = false)
    {
        try
        {
            // Times everything inside this using block.
            using (ConsoleTimer.Measure("FrmMain.Login -> ShowLoginAsync"))
            {
                // The context is created and asynchronously disposed around the loading steps.
                await using (await _dbContextFactory.CreateDbContextAsync())
                {
                    try
                    {
                        // Commands must be loaded before RefreshPersonCommandsVisibility can apply
                        // them to the menu.
                        await LoadCurrentPersonCommandsAsync();
                        RefreshPersonCommandsVisibility();

                        // Probes the API server URL from the login configuration. The result is
                        // stored on Session so other code can tell whether online calls are
                        // possible.
                        var bool_IsOnlineUsingServer = await TaxCollectData.Library.CustomColors.Tables.InetOperationsClass
                            .CheckConnectionAsync(Config.LoginInformation.ApiServerUrl);
                        Session.IsConnectedOnline = bool_IsOnlineUsingServer;
                    }
                    catch (Exception ex)
                    {
                        // An error in the inner block is handled here and does not reach the outer
                        // catch, so HandleSessionError runs once per failure.
                        AppLogger.LogError(ex, "خطا در بارگذاری دسترسی منو");
                        HandleSessionError();
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Catches failures outside the inner try, such as creating the context or the timing
            // scope.
            AppLogger.LogError(ex, "خطا در بارگذاری دسترسی منو");
            HandleSessionError();
        }
        finally
        {

            // Runs after success and failure alike.
            IsAppReady = true;

            // Applied again after the error paths, so the menu reflects whatever commands were
            // loaded before a failure.
            RefreshPersonCommandsVisibility();
            if (!isReLogin)
            {
                // The returned task is not awaited, so Login can finish before this startup check
                // does. The argument true sets it apart from the timer's calls, which pass false.
                CheckRemindersAsync(true);
                Config.Update();
            }
        }
    }

    /// <summary>
    /// Despite its name, this handles the reminder window's FormClosed event, not the main form's;
    /// it unsubscribes from _frmReminder below.
    /// </summary>
    private void FrmMain_FormClosed(object sender, FormClosedEventArgs e)
    {
        try
        {
            // There is nothing to apply when no reminder window is tracked.
            if (_frmReminder == null) return;

            // Each action queued in the window is applied in order. Action types other than the
            // three below are ignored.
            foreach (var action in _frmReminder.ActionItems)
            {
                switch (action.ActionType)
                {
                    case ReminderActionType.Snooze:
                        // Postpones the note by the number of minutes chosen in the window.
                        _reminderService.SnoozeReminder(action.NoteId, action.SnoozeMinutes);
                        break;


                    case ReminderActionType.Dismiss:
                        _reminderService.DismissReminder(action.NoteId);
                        break;


                    case ReminderActionType.Complete:
                        // Completion is asynchronous, so it goes through RunSafe with the
                        // "FormClosed" label, unlike the two synchronous calls above.
                        EventHandlerExtensions.RunSafe(() => _reminderService.CompleteReminderAsync(action.NoteId), "FormClosed");
                        break;
                }
            }

            // Unsubscribing before clearing the field leaves the closed window with no reference
            // to this handler, so a new reminder window can be tracked next time.
            _frmReminder.FormClosed -= this.FrmMain_FormClosed;
            _frmReminder = null;
        }
        catch (Exception ex)
        {
            // If an action throws, the remaining actions and the unsubscribe are skipped and
            // _frmReminder stays set.
            AppLogger.LogError(ex, "خطا در مدیریت بستن یادآورها");
        }
    }

    /// <summary>
    /// Runs every five minutes once FrmMain_Shown starts the timer. The early returns below skip a
    /// single tick; they do not stop the timer.
    /// </summary>
    private void countdownTimer_Tick(object sender, EventArgs e)
    {
        if (_isTickRunning)
            return;

        // Avoids starting reminder work while the application is shutting down.
        if (Session.IsShuttingDown)
            return;

        // The timer can still fire while the form is being disposed, and touching the form at that
        // point would fail.
        if (IsDisposed || Disposing)
            return;

        _isTickRunning = true;

        try
        {
            // Passing false marks a timer-driven check, as opposed to Login's startup check with
            // true.
            EventHandlerExtensions.RunSafe(() => CheckRemindersAsync(false), "countdownTimer_Tick");
        }
        finally
        {
            // Cleared in finally so an exception cannot leave the guard set and silence every
            // later tick.
            _isTickRunning = false;
        }
    }

    /// <summary>
    /// Load precedes Shown, so this runs before Login has loaded the person's commands.
    /// </summary>
    private void FrmMain_Load(object sender, EventArgs e)
    {

        EventHandlerExtensions.RunSafe(() => DoLogicAfterLogin(), "DoLogicAfterLogin");

    }

    /// <summary>
    /// Optionally collects a national code for the current person, then always applies the menu
    /// permissions.
    /// </summary>
    private async Task DoLogicAfterLogin()
    {
        try
        {
            // Captured before the modal dialog, so the update below applies to this session
            // object.
            var session = Session.Current;

            var shoullBe = ShouldRunDataEnhancement();
            // If Person is null, a null tax code is passed to IsTaxCodeLike.
            var isNumber = IsTaxCodeLike(Session.Current.Person?.TaxCode);

            // The dialog appears only when both checks hold.
            if (shoullBe && isNumber)
            {
                // Shown modally with this form as owner; ShowDialog blocks until the user closes
                // it.
                var formNid = new FrmAskNationalCode();
                var response = formNid.ShowDialog(this);
                // Cancelling, or confirming with an empty or whitespace-only code, skips the
                // update.
                if (response == DialogResult.OK && !string.IsNullOrWhiteSpace(formNid.NationalCode))
                {
                    EventHandlerExtensions.RunSafe(async () =>
                    {
                        // A fresh context is created for the update and disposed when it finishes,
                        // independent of any other context on this form.
                        using (var context = await _dbContextFactory.CreateDbContextAsync())
                        {
                            var sessionService = new SessionService(context);

                            await sessionService.UpdateNationalCodeAndEconomicCodesForPersonAsync(
                                session,
                                formNid.NationalCode);
                        }
                    }, "Post National-code");
                }
            }
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
        }
        finally
        {
            // In finally so menu permissions are applied even if the national-code step threw.
            ManageToolStripButtons();
        }
    }

    #region ManageMenuOnManual


    /// <summary>
    /// Sets each menu item's Visible from permission keys. Only a signed-in non-admin session is
    /// changed; for admins, and when there is no session, items keep the visibility set in the
    /// designer.
    /// </summary>
    private void ManageToolStripButtons()
    {

        if (Session.Current != null && !Session.Current.IsAdmin)
        {
            // The ?. assignment skips any item whose field is null. A parent entry is shown when
            // any of its keys passes; a user holding only the second key here gets false || true,
            // which is true.
            sp_گزارشات?.Visible = Session.PermissionService.Check("کامند:فهرست یادآورها") || Session.PermissionService.Check("کامند:افزودن یادآور");
            mi_مدرک_فعالیت?.Visible = Session.PermissionService.Check("کامند:فهرست یادآورها");
            mi_فاکتور_فروش?.Visible = Session.PermissionService.Check("کامند:فهرست یادآورها");
            mi_پیش_فاکتور_فروش?.Visible = Session.PermissionService.Check("کامند:فهرست یادآورها");
            mi_سفارش_مشتری?.Visible = Session.PermissionService.Check("کامند:فهرست یادآورها");
            mi_فاکتور_خرید?.Visible = Session.PermissionService.Check("کامند:فهرست یادآورها");
            mi_گزارشات_و_اسناد?.Visible = Session.PermissionService.Check("کامند:افزودن یادآور") || Session.PermissionService.Check("کامند:فهرست وظایف");
            mi_فرم_اصلی?.Visible = Session.PermissionService.Check("کامند:یادداشت ها");
            mi_موجودیت_ها?.Visible = Session.PermissionService.Check("کامند:افزودن یادآور");
            mi_عملیات?.Visible = Session.PermissionService.Check("کامند:فهرست یادآورها");
            mi_تجاری?.Visible = Session.PermissionService.Check("کامند:فهرست یادآورها");
            mi_امورمالی?.Visible = Session.PermissionService.Check("کامند:فهرست یادآورها");
            mi_گزارشات?.Visible = Session.PermissionService.Check("کامند:فهرست یادآورها");
            mi_ابزارها?.Visible = Session.PermissionService.Check("کامند:فهرست یادآورها");
            mi_ارتباطات?.Visible = Session.PermissionService.Check("کامند:فهرست یادآورها");
            mi_پیش_فاکتور_خرید?.Visible = Session.PermissionService.Check("کامند:فهرست یادآورها");
            // IsAdmin is always false inside this branch, so every item tied to IsAdmin here is
            // hidden for all non-admin users.
            mi_تنظیمات_کلی_سامانه?.Visible = Session.Current.IsAdmin;
            mi_اشخاص_و_پرسنل?.Visible = Session.PermissionService.Check("کامند:فهرست پروژه ها");
            mi_تعریف_اشخاص?.Visible = Session.PermissionService.Check("کامند:افزودن پروژه");
            mi_تعریف_شخص_جدید?.Visible = Session.PermissionService.Check("کامند:فهرست پروژه ها");
            mi_سفارش_تامین_کنده?.Visible = Session.PermissionService.Check("کامند:فهرست یادآورها");
            mi_فهرست_اشخاص?.Visible = Session.PermissionService.Check("کامند:فهرست اشخاص");
            mi_احراز_هویت_شده_ها?.Visible = Session.PermissionService.Check("کامند:احراز هویت شده ها");
            mi_کارشناس_فنی?.Visible = Session.PermissionService.Check("کامند:کارشناس فنی");
            mi_فهرست_کارشناسان_فنی?.Visible = Session.PermissionService.Check("کامند:احراز هویت شده ها");
            mi_گروه_اشخاص?.Visible = Session.PermissionService.Check("کامند:گروه اشخاص");
            mi_تغییر_گروه_اشخاص?.Visible = Session.PermissionService.Check("کامند:تغییر گروه اشخاص");
            // Several entries combine two or more keys with ||, so a single granted key is enough
            // to show them.
            ok_حسابداری?.Visible = Session.PermissionService.Check("کامند:حسابداری") || Session.PermissionService.Check("کامند:اسناد حسابداری");
            mi_عملیات_بانکی?.Visible = Session.PermissionService.Check("کامند:عملیات بانکی");
            mi_تغییر_رمز_پیگیری_حساب_بانکی?.Visible = Session.PermissionService.Check("کامند:تغییر رمز پیگیری حساب بانکی");
            mi_عملیات_اعتباری?.Visible = Session.PermissionService.Check("کامند:عملیات اعتباری") || Session.PermissionService.Check("کامند:اعتبارات");
            mi_تسویه_سند?.Visible = Session.PermissionService.Check("کامند:تسویه سند");
            // Uses the same key as the item above, so the two always share visibility.
            mi_عملیات_اشخاص?.Visible = Session.PermissionService.Check("کامند:تسویه سند");
            mi_رایانه?.Visible = Session.PermissionService.Check("کامند:فهرست مالیاتی") || Session.PermissionService.Check("کامند:فهرست رویدادها") || Session.PermissionService.Check("کامند:رایانه") || Session.PermissionService.Check("کامند:گزارشات رایانه");
            mi_امور_خزانه?.Visible = Session.PermissionService.Check("کامند:امور خزانه");
            mi_برگشت_از_وصول?.Visible = Session.PermissionService.Check("کامند:امور خزانه");
            mi_اصلاح_وضعیت_فیش?.Visible = Session.PermissionService.Check("کامند:فهرست وظایف");
            mi_بررسی_وضعیت_فیش?.Visible = Session.PermissionService.Check("کامند:امور خزانه");
            // Separators are switched with the same keys as the items next to them.
            toolStripSeparator21?.Visible = Session.PermissionService.Check("کامند:فهرست وظایف");
            ok_عملیات?.Visible = Session.PermissionService.Check("کامند:عملیات");
            mi_فهرست_مالیاتی?.Visible = Session.PermissionService.Check("کامند:فهرست مالیاتی");
            toolStripSeparator22?.Visible = Session.PermissionService.Check("کامند:فهرست مالیاتی");
            mi_فهرست_پیام_ها?.Visible = Session.PermissionService.Check("کامند:فهرست پیام ها");
            mi_فهرست_رویدادها?.Visible = Session.PermissionService.Check("کامند:فهرست رویدادها");
            ok_مستغلات?.Visible = Session.PermissionService.Check("کامند:عملیات مستغلات") || Session.PermissionService.Check("کامند:پیش فاکتور پیشرفته");
            mi_انتخاب_سال?.Visible = Session.PermissionService.Check("کامند:انتخاب سال");
            mi_عملیات_مستغلات?.Visible = Session.PermissionService.Check("کامند:عملیات مستغلات");
            mi_تفکیک_آبونمانی?.Visible = Session.PermissionService.Check("کامند:تفکیک آبونمانی");
            mi_پیش_فاکتور_پیشرفته?.Visible = Session.PermissionService.Check("کامند:پیش فاکتور پیشرفته");
            mi_گزارشات_آماری_تحلیلی?.Visible = Session.PermissionService.Check("کامند:حراج") || Session.PermissionService.Check("کامند:فاکتور فروش ساده");
            mi_گزارش_پیش_فاکتور_پیشرفته?.Visible = Session.PermissionService.Check("کامند:گزارش پیش فاکتور پیشرفته");
            mi_فاکتور_فروش_ساده?.Visible = Session.PermissionService.Check("کامند:فاکتور فروش ساده");
            mi_صدور_فیش_خشک_بها?.Visible = Session.PermissionService.Check("کامند:صدور فیش خشک بها");
            mi_حراج?.Visible = Session.PermissionService.Check("کامند:حراج");
            mi_الحاق_پیش_فاکتور?.Visible = Session.PermissionService.Check("کامند:الحاق پیش فاکتور");
            mi_فاکتور_خرید_ساده?.Visible = Session.PermissionService.Check("کامند:فاکتور خرید ساده");
            mi_خروجی_اکسل?.Visible = Session.PermissionService.Check("کامند:حراج");
            // Either key shows both items: a user with only the second key gets canDefine true and
            // sees both entries.
            bool canDefine = Session.PermissionService.Check("کامند:تعریف جدید") ||
                Session.PermissionService.Check("کامند:مدیریت");
            mi_تعریف_جدید?.Visible = canDefine;
            mi_مدیریت?.Visible = canDefine;
            mi_اصناف_بهداشتی?.Visible = Session.Current.IsAdmin;
            tspb_اصناف?.Visible = Session.PermissionService.Check("کامند:اصناف");
            tos_خزانه?.Visible = Session.PermissionService.Check("کامند:خزانه") || Session.PermissionService.Check("کامند:دریافت خزانه") || Session.PermissionService.Check("کامند:پرداخت خزانه");
            ots_درآمد?.Visible = Session.PermissionService.Check("کامند:درآمد") || Session.PermissionService.Check("کامند:گزارش درآمد");
            mi_ثبت_پرداخت_قبض?.Visible = Session.PermissionService.Check("کامند:ثبت پرداخت قبض");
            // Uses the same key as the report item set earlier in this method, so the two appear
            // together.
            tsbصدور_عوارض?.Visible = Session.PermissionService.Check("کامند:گزارش پیش فاکتور پیشرفته");
            tsb_بانک?.Visible = Session.PermissionService.Check("کامند:بانک");
            // This parent is visible when the key of either of its two child items below passes.
            tsm_تعریف_مالی?.Visible = Session.PermissionService.Check("کامند:تعریف حساب بانکی") || Session.PermissionService.Check("کامند:حساب های بانکی");
            mi_حساب_های_بانکی?.Visible = Session.PermissionService.Check("کامند:حساب های بانکی");
            mi_تعریف_حساب_بانکی?.Visible = Session.PermissionService.Check("کامند:تعریف حساب بانکی");
            mi_حالت_انتخاب_املاک_برای_درآمد?.Visible = Session.Current.IsAdmin;
            mi_تنظیمات_سیستمی?.Visible = Session.Current.IsAdmin;
            mi_تعیین_زمان_توقف_سامانه?.Visible = Session.Current.IsAdmin;
        }
    }

    #endregion
}
