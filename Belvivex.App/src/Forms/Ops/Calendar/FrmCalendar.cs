/*
 * Shows one Persian-calendar month as a six-by-seven grid of owner-drawn day cells, marking
 * holidays, Fridays, organizational days, today, notes and due cheques. On open and on every
 * refresh (month navigation, toolbar, F5, closing a day dialog), RefreshCalendarAsync reads the
 * user's calendar settings and loads the month's events, notes and cheques into form-level lists.
 * PopulateCalendarData then builds one CalendarCellData per cell, and UpdateStatusLabel summarises
 * the whole month on the toolbar. DgvCalendar_CellPainting draws each cell from its
 * CalendarCellData and the cached CalendarUiTheme. It checks the same calendarSettings flags the
 * loader used, so categories switched off in settings are neither loaded nor drawn.
 */
using System.Globalization;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services.ops;
using Belvivex.App.Services.ops.Calendar;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace Belvivex.App.Forms.Ops.Calendar;

public partial class FrmCalendar : BaseForm
{
    /// <summary>
    /// Visual category of a cell, chosen by GetDayKind. It picks the background through GetDayBg
    /// and, in the painter, the colour of the day number and event title.
    /// </summary>
    private enum CalendarCellKind
    {
        OtherMonth,
        Friday,
        Holiday,
        Organizational,
        Normal
    }

    /// <summary>
    /// Resolved colours for every part of a cell. BuildUiTheme builds it from Session.CurrentTheme,
    /// and it is cached in uiTheme until a theme change clears it.
    /// </summary>
    private record CalendarUiTheme
    {
        public Color NormalDayBg { get; init; }
        public Color OtherMonthBg { get; init; }
        public Color FridayBg { get; init; }
        public Color WeekendText { get; init; }
        public Color HolidayBg { get; init; }
        public Color OrgDayBg { get; init; }
        public Color CellBorder { get; init; }
        public Color NormalText { get; init; }
        public Color OtherMonthText { get; init; }
        public Color TodayBg { get; init; }
        public Color TodayText { get; init; }
        public Color NotesDoneText { get; init; }
        public Color NotesPendingText { get; init; }
        public Color NotesMixedText { get; init; }
        public Color EventText { get; init; }
        public Color CheckPayText { get; init; }
        public Color CheckRecPendingText { get; init; }
        public Color OrgText { get; init; }
    }

    /// <summary>
    /// Everything the painter and the hover handler need for one grid cell. PopulateCalendarData
    /// stores an instance in each DataGridViewCell.Value.
    /// </summary>
    private class CalendarCellData
    {
        /// <summary>
        /// Day of month in the Persian calendar. It is compared with today's Persian day to find
        /// the today cell.
        /// </summary>
        public int DayNumber { get; set; }
        /// <summary>
        /// False for the leading days of the previous month and the trailing days of the next
        /// month. Those cells get the muted OtherMonth look, and their events and cheques are not
        /// drawn.
        /// </summary>
        public bool IsCurrentMonth { get; set; }
        /// <summary>
        /// Gregorian DateTime built through the PersianCalendar. It is what gets matched against
        /// EventDate and DueDate and what is passed to FrmDayEvents.
        /// </summary>
        public DateTime FullDate { get; set; }
        /// <summary>
        /// First event loaded for this day. Holidays come first in calendarEvents, so a holiday
        /// wins over a user event on the same date.
        /// </summary>
        public CalendarEvents? Event { get; set; }
        public List<HourlyNotes> HourlyNotes { get; set; } = [];
        public List<GeneralNotes> GeneralNotes { get; set; } = [];
        public int TotalNotes => HourlyNotes.Count + GeneralNotes.Count;
        /// <summary>
        /// Counted across both note lists. Example: 2 hourly notes with 1 completed plus 1 general
        /// note completed gives TotalNotes 3, CompletedNotes 2, PendingNotes 1, which the painter
        /// shows as the mixed case.
        /// </summary>
        public int CompletedNotes => HourlyNotes.Count(h => h.IsCompleted) + GeneralNotes.Count(g => g.IsCompleted);
        public int PendingNotes => TotalNotes - CompletedNotes;

        public List<CheckPays> CheckPays { get; set; } = [];
        /// <summary>
        /// Set from the list when the cell is built, not derived from it. Anyone who changes
        /// CheckPays later must keep this flag in step.
        /// </summary>
        public bool HasCheckPays { get; set; }
        public decimal TotalCheckPays { get; set; }
        public List<CheckRecs> CheckRecs { get; set; } = [];
        public bool HasCheckRecs { get; set; }
        public decimal PendingCheckRecsTotal { get; set; }
        /// <summary>
        /// Counts and totals cover only the Received and BankDeposited statuses. Other statuses are
        /// still held in CheckRecs.
        /// </summary>
        public int PendingCheckRecsCount { get; set; }
        public decimal DepositedCheckRecsTotal { get; set; }
        public int DepositedCheckRecsCount { get; set; }
    }

    private readonly IDbContextFactory<DBContext> dbContextFactory;
    private readonly ICalendarService calendarService;
    private readonly IUserSettingsService userSettingsService;

    /// <summary>
    /// Lazily built colour set. Null means it must be rebuilt on the next paint, which
    /// ApplyThemeChange and OnFormClosed rely on.
    /// </summary>
    private CalendarUiTheme? uiTheme;
    /// <summary>
    /// Midnight of the current day, built through the PersianCalendar in LoadDataAsync. It stays at
    /// its default until that method runs.
    /// </summary>
    private DateTime today;
    private long userId;
    /// <summary>
    /// Shown year and month as PersianCalendar numbers, month 1 to 12. The navigation handlers wrap
    /// them and every refresh reads them.
    /// </summary>
    private int currentYear;
    private int currentMonth;

    private readonly PersianCalendar pc = new PersianCalendar();

    /// <summary>
    /// Data for the shown month only. Each RefreshCalendarAsync replaces these lists, and
    /// PopulateCalendarData and UpdateStatusLabel read them afterwards.
    /// </summary>
    private List<CalendarEvents> calendarEvents = [];
    private List<HourlyNotes> hourlyNotes = [];
    private List<GeneralNotes> generalNotes = [];
    private List<CheckPays> checkPays = [];
    private List<CheckRecs> checkRecs = [];
    /// <summary>
    /// Defaults apply until the first RefreshCalendarAsync finishes, including for any paint or
    /// hover that happens before then.
    /// </summary>
    private CalendarSettings calendarSettings = new CalendarSettings();

    public FrmCalendar(
        IDbContextFactory<DBContext> dbContextFactory,
        ICalendarService calendarService,
        IUserSettingsService userSettingsService)
    {
        InitializeComponent();

        this.dbContextFactory = dbContextFactory;
        this.calendarService = calendarService;
        this.userSettingsService = userSettingsService;

        userId = Session.Current.UserId;

        // Double buffering and full repaint on resize reduce flicker when the owner-drawn grid is
        // redrawn.
        SetStyle(ControlStyles.UserPaint
               | ControlStyles.ResizeRedraw
               | ControlStyles.AllPaintingInWmPaint
               | ControlStyles.DoubleBuffer, true);
        UpdateStyles();

        // Opens on the month that contains the current day, converted to Persian year and month.
        var now = DateTime.Now;
        currentYear = pc.GetYear(now);
        currentMonth = pc.GetMonth(now);

        // The rest of the setup, including the first data load, runs through RunWithHiddenLoading
        // rather than in the constructor body.
        this.RunWithHiddenLoading(async () => await LoadDataAsync(), ela.jfo.vd());
    }

    #region Methods

    /// <summary>
    /// Order matters here. Handlers are attached before the first load, and today is set before
    /// RefreshCalendarAsync so the first paint can find the today cell.
    /// </summary>
    private async Task LoadDataAsync()
    {
        await SetupToolbarAsync();

        BindGridEvents();
        BindEvents();
        SetButtonVisibility();

        // Scroll bars stay off because UpdateGridDimensions sizes the six rows to fill the visible
        // height exactly.
        dgvCalendar.ScrollBars = ScrollBars.None;

        var now = DateTime.Now;
        // Rebuilding through pc gives today's Gregorian date with no time part, the same form as
        // FullDate in each cell.
        today = new DateTime(pc.GetYear(now), pc.GetMonth(now), pc.GetDayOfMonth(now), pc);

        // Session.ThemeChanged is unsubscribed in OnFormClosed, so the closed form stops receiving
        // theme changes.
        Session.ThemeChanged += OnFormThemeChanged;
        Resize += OnFormResizeSafe;

        await RefreshCalendarAsync();
    }

    private async Task SetupToolbarAsync()
    {
        ftButtonBar.AddClicked += OnAddClicked;
        ftButtonBar.SetToolTip(ftButtonBar.BtnAdd, ela.jfo.bTr());
        ftButtonBar.BtnAdd.Margin = new Padding(20, 0, 0, 0);

        ftButtonBar.RefreshClicked += OnRefreshClicked;

        ftButtonBar.DownloadClicked += OnDownloadClicked;
        ftButtonBar.SetToolTip(ftButtonBar.BtnDownload, ela.jfo.bTS());

        ftButtonBar.ExitClicked += OnExitClicked;

        // Called after all handlers are attached, since AutoHideUnusedButtonsAsync decides which
        // toolbar buttons stay visible.
        await ftButtonBar.AutoHideUnusedButtonsAsync();
    }

    private void BindGridEvents()
    {
        dgvCalendar.CellClick += DgvCalendar_CellClick;
        dgvCalendar.CellPainting += DgvCalendar_CellPainting;
        dgvCalendar.CellMouseEnter += DgvCalendar_CellMouseEnter;
        // Clears the default current-cell highlight so no day looks selected when the form opens.
        dgvCalendar.ClearSelection();
    }

    private void BindEvents()
    {
        btnPrevious.Click += OnPreviousClick;
        btnNext.Click += OnNextClick;
        KeyDown += OnFormKeyDown;
    }

    /// <summary>
    /// Loads the shown month and rebuilds the grid. Any failure is logged and shown in a message
    /// box instead of being thrown, and in that case the lists and grid keep their previous
    /// contents.
    /// </summary>
    private async Task RefreshCalendarAsync()
    {
        try
        {
            // Settings are read again on every refresh, so changes saved elsewhere apply on the
            // next reload.
            calendarSettings = await userSettingsService.GetCalendarSettingsAsync(userId);

            using var db = dbContextFactory.CreateDbContext();

            long currentUserId = Session.Current.UserId;
            // Both bounds are Gregorian dates built from the Persian month. Example: for a 30-day
            // Persian month, monthEnd is the Gregorian date of day 30.
            var monthStart = new DateTime(currentYear, currentMonth, 1, pc).Date;
            var monthEnd = new DateTime(currentYear, currentMonth, pc.GetDaysInMonth(currentYear, currentMonth), pc).Date;
            // Queries use an exclusive end one day after monthEnd, so entries at any time on the
            // last day are still included.
            var dueDateEnd = monthEnd.AddDays(1);

            // Holidays are loaded for every user and regardless of ShowEvents, so holiday
            // backgrounds always appear.
            var holidays = db.CalendarEvents
                .Where(e =>
                    e.IsHoliday &&
                    e.EventDate >= monthStart &&
                    e.EventDate < dueDateEnd)
                .ToList();

            if (calendarSettings.ShowEvents)
            {
                // Besides the user's own events, entries with UserId -1 are also included.
                var userEvents = db.CalendarEvents
                    .Where(e =>
                        (e.UserId == currentUserId || e.UserId == -1) &&
                        !e.IsHoliday &&
                        e.EventDate >= monthStart &&
                        e.EventDate < dueDateEnd)
                    .ToList();

                // Holidays come first so that FirstOrDefault in PopulateCalendarData prefers them.
                calendarEvents = [.. holidays.Concat(userEvents)];
            }
            else
                calendarEvents = holidays;

            hourlyNotes = calendarSettings.ShowNotes
                ? db.HourlyNotes
                    .Where(h => h.UserId == currentUserId &&
                                h.EventDate >= monthStart &&
                                h.EventDate < dueDateEnd)
                    .ToList()
                : [];

            generalNotes = calendarSettings.ShowNotes
                ? db.GeneralNotes
                    .Where(g => g.UserId == currentUserId &&
                                g.EventDate >= monthStart &&
                                g.EventDate < dueDateEnd)
                    .ToList()
                : [];

            // The cheque services get the inclusive monthEnd, unlike the local queries, which use
            // dueDateEnd.
            checkPays = calendarSettings.ShowCheckPays
                ? await calendarService.GetDueCheckPaysAsync(monthStart, monthEnd)
                : [];

            // One load serves both cheque flags. The split into pending and deposited happens per
            // cell and in the status label.
            checkRecs = calendarSettings.ShowCheckRecsPending || calendarSettings.ShowCheckRecsDeposited
                ? await calendarService.GetDueCheckRecsAsync(monthStart, monthEnd)
                : [];

            PopulateCalendarData();
            UpdateStatusLabel();
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, ela.jfo.bTR());
            MessageBox.Show(ela.jfo.bTR()
                , ela.jfo.Fu()
                , MessageBoxButtons.OK
                , MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Lays out 42 cells, starting with the tail of the previous month and ending with the head of
    /// the next month, and attaches a CalendarCellData to each cell.
    /// </summary>
    private void PopulateCalendarData()
    {
        string monthName = DateTimeHelper.GetPersianMonthName(currentMonth);
        lblMonthYear.Text = monthName + ela.jfo.Z() + currentYear;

        UpdateDayHeaders();

        DateTime firstDay = new DateTime(currentYear, currentMonth, 1, pc);
        // Shifts .NET's Sunday-based DayOfWeek so Saturday becomes 0 and Friday 6. Example: a
        // month starting on Tuesday (2) gives 3, so three cells from the previous month come
        // first.
        int firstDayOfWeek = ((int)firstDay.DayOfWeek + 1) % 7;
        int daysInMonth = pc.GetDaysInMonth(currentYear, currentMonth);

        int prevMonth = currentMonth == 1 ? 12 : currentMonth - 1;
        int prevYear = currentMonth == 1 ? currentYear - 1 : currentYear;
        // Needed to number the leading cells. The previous month wraps to month 12 of the prior
        // year when the shown month is 1.
        int daysInPrevMonth = pc.GetDaysInMonth(prevYear, prevMonth);

        // Six weeks always fit, because the worst case of 6 leading cells plus 31 days uses 37
        // cells.
        const int totalCells = 42;
        int[] days = new int[totalCells];
        DateTime[] fullDates = new DateTime[totalCells];
        bool[] isCurrentMonth = new bool[totalCells];

        // Example: a 30-day previous month with firstDayOfWeek 3 gives leading days 28, 29 and 30.
        int prevDay = daysInPrevMonth - firstDayOfWeek + 1;
        for (int i = 0; i < firstDayOfWeek; i++)
        {
            days[i] = prevDay + i;
            isCurrentMonth[i] = false;
            fullDates[i] = new DateTime(prevYear, prevMonth, days[i], pc);
        }

        int currentDay = 1;
        int startIndex = firstDayOfWeek;
        for (int i = startIndex; i < startIndex + daysInMonth; i++)
        {
            days[i] = currentDay;
            isCurrentMonth[i] = true;
            fullDates[i] = new DateTime(currentYear, currentMonth, currentDay, pc);
            currentDay++;
        }

        int end = startIndex + daysInMonth;
        int nextDay = 1;
        int nextMonth = currentMonth == 12 ? 1 : currentMonth + 1;
        int nextYear = currentMonth == 12 ? currentYear + 1 : currentYear;
        // Fills the rest of the 42 cells with days 1, 2 and so on of the next month, which wraps
        // to month 1 of the next year after month 12.
        for (int i = end; i < totalCells; i++)
        {
            days[i] = nextDay;
            isCurrentMonth[i] = false;
            fullDates[i] = new DateTime(nextYear, nextMonth, nextDay, pc);
            nextDay++;
        }

        // --- grid setup ---
        dgvCalendar.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
        // Rows auto-size while they are being filled. UpdateGridDimensions turns this off again
        // before setting exact heights.
        dgvCalendar.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders;
        // Rows and columns are rebuilt on every refresh, so no cell keeps data from the previously
        // shown month.
        dgvCalendar.Rows.Clear();
        dgvCalendar.Columns.Clear();

        for (int i = 0; i < 7; i++)
        {
            dgvCalendar.Columns.Add(ela.jfo.BeX() + i, ela.jfo.Y());
            dgvCalendar.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
        }

        // --- fill cells ---
        for (int row = 0; row < 6; row++)
        {
            // Each cell's date is matched against the loaded lists using dates only, so
            // time-of-day parts are ignored.
            int rowIndex = dgvCalendar.Rows.Add();
            DataGridViewRow gridRow = dgvCalendar.Rows[rowIndex];
            gridRow.Height = 80;

            for (int col = 0; col < 7; col++)
            {
                int dayIndex = row * 7 + col;
                if (dayIndex >= totalCells)
                    continue;

                DateTime currentCellDate = fullDates[dayIndex].Date;

                var eventForDay = calendarEvents.FirstOrDefault(e => e.EventDate.Date == currentCellDate);
                var hourlyForDay = hourlyNotes.Where(h => h.EventDate.Date == currentCellDate).ToList();
                var generalForDay = generalNotes.Where(g => g.EventDate.Date == currentCellDate).ToList();
                var checkPaysForDay = checkPays.Where(c => c.DueDate.Date == currentCellDate).ToList();
                var checkRecsForDay = checkRecs.Where(c => c.DueDate.Date == currentCellDate).ToList();
                // Only Received feeds the pending totals and only BankDeposited the deposited totals. Any
                // other status stays in CheckRecs and HasCheckRecs but is counted in neither.
                var pendingCheckRecs = checkRecsForDay.Where(c => c.CheckRecStatusTypeId == (long)AppEnums.CheckRecStatusEnum.Received).ToList();
                var depositedCheckRecs = checkRecsForDay.Where(c => c.CheckRecStatusTypeId == (long)AppEnums.CheckRecStatusEnum.BankDeposited).ToList();

                DataGridViewCell cell = gridRow.Cells[col];
                cell.Value = new CalendarCellData
                {
                    DayNumber = days[dayIndex]
                    , IsCurrentMonth = isCurrentMonth[dayIndex]
                    , FullDate = fullDates[dayIndex]
                    , Event = eventForDay
                    , HourlyNotes = hourlyForDay
                    , GeneralNotes = generalForDay
                    , CheckPays = checkPaysForDay
                    , HasCheckPays = checkPaysForDay.Any()
                    , TotalCheckPays = checkPaysForDay.Sum(c => c.Amount)
                    , CheckRecs = checkRecsForDay
                    , HasCheckRecs = checkRecsForDay.Any()
                    , PendingCheckRecsCount = pendingCheckRecs.Count
                    , PendingCheckRecsTotal = pendingCheckRecs.Sum(c => c.Amount)
                    , DepositedCheckRecsCount = depositedCheckRecs.Count
                    , DepositedCheckRecsTotal = depositedCheckRecs.Sum(c => c.Amount)
                };
            }
        }

        // Row heights set above are placeholders. This call replaces them with heights that fill
        // the grid's client area.
        UpdateGridDimensions();
        dgvCalendar.Refresh();
    }

    /// <summary>
    /// Divides the grid's client height evenly across the rows. Example: a height of 441 over 6
    /// rows gives 73 pixels each, with 3 left over, so the last row is 76.
    /// </summary>
    private void UpdateGridDimensions()
    {
        if (dgvCalendar.Rows.Count == 0)
            return;

        int totalHeight = dgvCalendar.ClientSize.Height;
        int rowCount = dgvCalendar.Rows.Count;

        int baseRowHeight = totalHeight / rowCount;
        int leftoverHeight = totalHeight - (baseRowHeight * rowCount);

        // Automatic row sizing would override the explicit heights set below.
        dgvCalendar.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;

        // give the leftover pixels to the last row so no small white bar is left at the bottom
        for (int i = 0; i < rowCount; i++)
        {
            bool isLast = i == rowCount - 1;
            dgvCalendar.Rows[i].Height = (baseRowHeight + (isLast ? leftoverHeight : 0));
        }

        // make template match so inserting rows keeps the layout consistent
        dgvCalendar.RowTemplate.Height = baseRowHeight;
    }

    /// <summary>
    /// Rebuilds the seven weekday labels above the grid with the current theme colours. It runs on
    /// every refresh and on every theme change.
    /// </summary>
    private void UpdateDayHeaders()
    {
        dgvDayName.Controls.Clear();
        dgvDayName.Padding = new Padding(0);
        dgvDayName.Margin = new Padding(0);
        dgvDayName.WrapContents = false;
        // RightToLeft is turned off so it does not mirror the right-to-left flow direction. The
        // first label then sits at the right edge, above grid column 0 of the right-to-left grid.
        dgvDayName.RightToLeft = RightToLeft.No;
        dgvDayName.FlowDirection = FlowDirection.RightToLeft;

        string[] dayNames = {
            ela.jfo.Ft()
            , ela.jfo.aHF()
            , ela.jfo.FR()
            , ela.jfo.Fr()
            , ela.jfo.FS()
            , ela.jfo.aHf()
            , ela.jfo.FT()};

        int totalWidth = dgvDayName.DisplayRectangle.Width;
        int baseWidth = totalWidth / 7;
        // Example: a width of 874 gives 124 pixels per label with 6 left over, so the first label
        // is 130 pixels wide.
        int remainder = totalWidth % 7; // Number of extra pixels to distribute

        for (int i = 0; i < dayNames.Length; i++)
        {
            // Add remainder to the first label only
            int labelWidth = baseWidth + (i == 0 ? remainder : 0);

            Label lbl = new Label
            {
                Text = dayNames[i],
                Width = labelWidth,
                Height = 30,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = Session.FontNormalBold,
                ForeColor = Session.CurrentTheme.TextPrimaryColor,
                BackColor = Session.CurrentTheme.GridHeaderBackColor,
                Margin = new Padding(0),
                Padding = new Padding(0)
            };

            dgvDayName.Controls.Add(lbl);
        }
    }

    /// <summary>
    /// Draws the whole cell itself and sets Handled so the grid's default painting is skipped. The
    /// layout is the day number at top left, a notes summary at top right, then stacked 15-pixel
    /// lines for the event, paid cheques, pending received cheques and deposited received cheques.
    /// </summary>
    private void DgvCalendar_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
    {
        if (e.RowIndex < 0 || e.ColumnIndex < 0 ||
            e.Value == null || e.Graphics == null)
            return;

        if (e.Value is not CalendarCellData cellData)
            return;

        var t = GetOrBuildUiTheme();
        // The kind decides the background here, and below it also decides the colour of the day
        // number and the event title.
        var kind = GetDayKind(cellData);

        using (var bg = new SolidBrush(GetDayBg(kind, t)))
            e.Graphics.FillRectangle(bg, e.CellBounds);

        using (var pen = new Pen(t.CellBorder, 0.5f))
            e.Graphics.DrawRectangle(pen, e.CellBounds);

        using var format = new StringFormat
        {
            Alignment = StringAlignment.Near,
            LineAlignment = StringAlignment.Near,
            FormatFlags = StringFormatFlags.DirectionRightToLeft | StringFormatFlags.NoWrap
        };

        Font dayFont = Session.FontNormalBold;

        Color dayNumberColor = kind switch
        {
            CalendarCellKind.OtherMonth => t.OtherMonthText,
            CalendarCellKind.Friday => t.WeekendText,
            CalendarCellKind.Holiday => t.WeekendText,
            _ => t.NormalText
        };

        // The today cell is found by comparing Persian year, month and day, and only among
        // current-month cells, so a padding cell with the same day number is never marked.
        if (cellData.IsCurrentMonth &&
            pc.GetYear(cellData.FullDate) == pc.GetYear(today) &&
            pc.GetMonth(cellData.FullDate) == pc.GetMonth(today) &&
            cellData.DayNumber == pc.GetDayOfMonth(today))
        {
            Rectangle circleRect = new Rectangle(e.CellBounds.X + 4, e.CellBounds.Y + 4, 24, 24);

            using (SolidBrush fillBrush = new SolidBrush(t.TodayBg))
                e.Graphics.FillRectangle(fillBrush, circleRect);

            using SolidBrush textBrush = new SolidBrush(t.TodayText);
            e.Graphics.DrawString(
                    cellData.DayNumber.ToString()
                    , dayFont,
                    textBrush,
                    circleRect.X + 6,
                    circleRect.Y + 2
                );
        }
        else
        {
            using var dayBrush = new SolidBrush(dayNumberColor);
            e.Graphics.DrawString(
                cellData.DayNumber.ToString(),
                dayFont,
                dayBrush,
                e.CellBounds.X + 6,
                e.CellBounds.Y + 4
            );
        }

        // The notes summary shares the top line with the day number but is right-aligned.
        float y = e.CellBounds.Y + 4;

        if (cellData.TotalNotes > 0 && calendarSettings.ShowNotes)
        {
            string notesCountText;
            Color notesColor;

            // Three wordings: all completed, all pending, or completed with pending appended. Each
            // has its own colour.
            if (cellData.PendingNotes == 0)
            {
                notesCountText = ela.jfo.aAj() + cellData.CompletedNotes + ela.jfo.Bex();
                notesColor = t.NotesDoneText;
            }
            else if (cellData.CompletedNotes == 0)
            {
                notesCountText = ela.jfo.UG() + cellData.PendingNotes + ela.jfo.BeY();
                notesColor = t.NotesPendingText;
            }
            else
            {
                notesCountText = ela.jfo.aAj() + cellData.CompletedNotes + ela.jfo.Bey() + cellData.PendingNotes;
                notesColor = t.NotesMixedText;
            }

            Font tooltipFont = Session.FontNormalBold;
            using var notesBrush = new SolidBrush(notesColor);
            SizeF textSize = e.Graphics.MeasureString(notesCountText, tooltipFont);

            e.Graphics.DrawString(
                notesCountText
                , tooltipFont
                , notesBrush
                , new PointF(e.CellBounds.Right - textSize.Width - 6, y)
            );
        }

        // Item lines start below the day number and move down 15 pixels after each line drawn.
        y = e.CellBounds.Y + 22;

        Font itemFont = Session.FontSmallBold;
        Font payRecFont = Session.FontSmallBold;

        string currencyName = AppSettingsHolder.GetCurrencyName();

        float maxWidth = e.CellBounds.Width - 8;
        float x = e.CellBounds.X + 4;

        // Events, like all items below, are drawn only on current-month cells. A holiday on a
        // padding cell still changes its kind only through GetDayKind, which returns OtherMonth
        // first.
        if (cellData.Event != null && cellData.IsCurrentMonth && calendarSettings.ShowEvents)
        {
            string title = cellData.Event.Title ?? string.Empty;
            // Titles longer than 33 characters are cut to 30 and get a suffix appended.
            if (title.Length > 33)
                title = title[..30] + ela.jfo.sa();

            if (!string.IsNullOrWhiteSpace(title))
            {
                Color eventColor = kind switch
                {
                    CalendarCellKind.Holiday => t.WeekendText,
                    CalendarCellKind.Organizational => t.OrgText,
                    _ => t.EventText
                };

                using var eventBrush = new SolidBrush(eventColor);
                var rect = new RectangleF(x, y, maxWidth, 15);
                e.Graphics.DrawString(title, itemFont, eventBrush, rect, format);
                y += 15;
            }
        }

        if (cellData.HasCheckPays && cellData.IsCurrentMonth && calendarSettings.ShowCheckPays)
        {
            int payCount = cellData.CheckPays.Count;
            decimal totalAmount = cellData.TotalCheckPays;

            // A single cheque shows only the total. Several cheques are prefixed with their count.
            string payText = payCount <= 1
                ? ela.jfo.BeZ() + totalAmount.ToString(ela.jfo.fF()) + ela.jfo.Z() + currencyName
                : payCount + ela.jfo.Bez() + totalAmount.ToString(ela.jfo.fF()) + ela.jfo.Z() + currencyName;

            // Text longer than 42 characters is cut to 39 and gets a suffix, in the same way as
            // the two received-cheque lines below.
            if (payText.Length > 42)
                payText = payText[..39] + ela.jfo.sa();

            using var payBrush = new SolidBrush(t.CheckPayText);
            var rect = new RectangleF(x, y, maxWidth, 15);
            e.Graphics.DrawString(payText, payRecFont, payBrush, rect, format);
            y += 15;
        }

        if (cellData.PendingCheckRecsCount > 0 && cellData.IsCurrentMonth && calendarSettings.ShowCheckRecsPending)
        {
            string recText = cellData.PendingCheckRecsCount <= 1
                ? ela.jfo.BFA() + cellData.PendingCheckRecsTotal.ToString(ela.jfo.fF()) + ela.jfo.Z() + currencyName
                : cellData.PendingCheckRecsCount + ela.jfo.BFa() + cellData.PendingCheckRecsTotal.ToString(ela.jfo.fF()) + ela.jfo.Z() + currencyName;

            if (recText.Length > 42)
                recText = recText[..39] + ela.jfo.sa();

            using var recBrush = new SolidBrush(t.CheckRecPendingText);
            var rect = new RectangleF(x, y, maxWidth, 15);
            e.Graphics.DrawString(
                recText,
                payRecFont,
                recBrush,
                rect,
                format
            );
            y += 15;
        }

        if (cellData.DepositedCheckRecsCount > 0 && cellData.IsCurrentMonth && calendarSettings.ShowCheckRecsDeposited)
        {
            string depText = cellData.DepositedCheckRecsCount <= 1
                ? ela.jfo.BFB() + cellData.DepositedCheckRecsTotal.ToString(ela.jfo.fF()) + ela.jfo.Z() + currencyName
                : cellData.DepositedCheckRecsCount + ela.jfo.BFb() + cellData.DepositedCheckRecsTotal.ToString(ela.jfo.fF()) + ela.jfo.Z() + currencyName;

            if (depText.Length > 42)
                depText = depText[..39] + ela.jfo.sa();

            // Deposited received cheques reuse the organizational text colour.
            using var depBrush = new SolidBrush(t.OrgText);
            var rect = new RectangleF(x, y, maxWidth, 15);
            e.Graphics.DrawString(depText, payRecFont, depBrush, rect, format);
        }

        e.Handled = true;
    }

    /// <summary>
    /// Opens the day dialog modally for the clicked cell, including padding cells of other months,
    /// and reloads the month after it closes whatever its result.
    /// </summary>
    private void DgvCalendar_CellClick(object sender, DataGridViewCellEventArgs e)
    {
        if (e.RowIndex < 0 || e.ColumnIndex < 0) return;

        var cellData = dgvCalendar.Rows[e.RowIndex].Cells[e.ColumnIndex].Value as CalendarCellData;
        if (cellData == null) return;

        using var frm = new FrmDayEvents(cellData.FullDate, dbContextFactory, calendarService);
        frm.ShowDialog();
        async Task voidTask()
        {
            await RefreshCalendarAsync();
        }
        EventHandlerExtensions.RunSafe(voidTask, ela.jfo.BFC());
    }

    /// <summary>
    /// Shows a hand cursor only when the cell has something visible under the current settings. A
    /// null cellData makes every test false, which leaves the default cursor.
    /// </summary>
    private void DgvCalendar_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
    {
        if (e.RowIndex < 0 || e.ColumnIndex < 0)
            return;

        var cellData = dgvCalendar.Rows[e.RowIndex].Cells[e.ColumnIndex].Value as CalendarCellData;
        var s = calendarSettings;
        bool hasTooltipContent =
            (cellData?.Event != null && s.ShowEvents) ||
            (cellData?.TotalNotes > 0 && s.ShowNotes) ||
            (cellData?.HasCheckPays == true && s.ShowCheckPays) ||
            (cellData?.PendingCheckRecsCount > 0 && s.ShowCheckRecsPending) ||
            (cellData?.DepositedCheckRecsCount > 0 && s.ShowCheckRecsDeposited);

        dgvCalendar.Cursor = hasTooltipContent ? Cursors.Hand : Cursors.Default;
    }

    /// <summary>
    /// Summarises the whole loaded month on the toolbar status label. Event and note parts form one
    /// group, cheque parts form another, and each appears only when its setting is on.
    /// </summary>
    private void UpdateStatusLabel()
    {
        var s = calendarSettings;
        string currencyName = AppSettingsHolder.GetCurrencyName();

        var parts1 = new List<string>();
        if (s.ShowEvents)
            parts1.Add(ela.jfo.BFc() + calendarEvents.Count);

        if (s.ShowNotes)
        {
            int totalNotes = hourlyNotes.Count + generalNotes.Count;
            int completedNotes = hourlyNotes.Count(h => h.IsCompleted)
                               + generalNotes.Count(g => g.IsCompleted);
            int pendingNotes = totalNotes - completedNotes;

            parts1.Add(ela.jfo.BFD() + totalNotes + ela.jfo.BFd());
            parts1.Add(ela.jfo.aAj() + completedNotes + ela.jfo.BFE());
            parts1.Add(ela.jfo.UG() + pendingNotes + ela.jfo.BFe());
        }

        var parts2 = new List<string>();
        if (s.ShowCheckPays)
        {
            decimal totalPays = checkPays.Sum(c => c.Amount);
            parts2.Add(ela.jfo.BFF() + checkPays.Count + ela.jfo.BFf() + totalPays.ToString(ela.jfo.fF()) + ela.jfo.Z() + currencyName + ela.jfo.gE());
        }

        if (s.ShowCheckRecsPending)
        {
            // Uses the same status filters as the per-cell counts, so the status label and the
            // cells agree.
            var pendingRecs = checkRecs.Where(c => c.CheckRecStatusTypeId == (long)AppEnums.CheckRecStatusEnum.Received).ToList();
            decimal pendingRecsTotal = pendingRecs.Sum(c => c.Amount);
            parts2.Add(ela.jfo.BFG() + pendingRecs.Count + ela.jfo.BFg() + pendingRecsTotal.ToString(ela.jfo.fF()) + ela.jfo.Z() + currencyName + ela.jfo.gE());
        }

        if (s.ShowCheckRecsDeposited)
        {
            var depositedRecs = checkRecs.Where(c => c.CheckRecStatusTypeId == (long)AppEnums.CheckRecStatusEnum.BankDeposited).ToList();
            decimal depositedRecsTotal = depositedRecs.Sum(c => c.Amount);
            parts2.Add(ela.jfo.BFH() + depositedRecs.Count + ela.jfo.BFh() + depositedRecsTotal.ToString(ela.jfo.fF()) + ela.jfo.Z() + currencyName + ela.jfo.gE());
        }

        var statusParts = new List<string>();

        if (parts1.Count > 0)
            statusParts.Add(string.Join(ela.jfo.Z(), parts1));

        if (parts2.Count > 0)
            statusParts.Add(string.Join(ela.jfo.gt(), parts2));

        // When every category is switched off, a fixed fallback text is shown instead of an empty
        // label.
        ftButtonBar.LblStatus.Text = statusParts.Count > 0
            ? string.Join(ela.jfo.BFi(), statusParts)
            : ela.jfo.BFI();
    }

    /// <summary>
    /// Steps back one Persian month. Month 1 wraps to month 12 of the previous year before the
    /// reload.
    /// </summary>
    private void OnPreviousClick(object sender, EventArgs e)
    {
        if (currentMonth == 1)
        {
            currentMonth = 12;
            currentYear = currentYear - 1;
        }
        else
        {
            currentMonth = currentMonth - 1;
        }

        async Task voidTask()
        {
            await RefreshCalendarAsync();
        }
        EventHandlerExtensions.RunSafe(voidTask, ela.jfo.BFC());
    }

    /// <summary>
    /// Steps forward one Persian month. Month 12 wraps to month 1 of the next year before the
    /// reload.
    /// </summary>
    private void OnNextClick(object sender, EventArgs e)
    {
        if (currentMonth == 12)
        {
            currentMonth = 1;
            currentYear = currentYear + 1;
        }
        else
        {
            currentMonth = currentMonth + 1;
        }

        async Task voidTask()
        {
            await RefreshCalendarAsync();
        }
        EventHandlerExtensions.RunSafe(voidTask, ela.jfo.BFC());
    }

    private void OnAddClicked(object sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(BottomGridBtnDate, ela.jfo.BFm());
    }

    /// <summary>Reloads the month shown (called by the main window after reminders change notes).</summary>
    public void RefreshData()
    {
        EventHandlerExtensions.RunSafe(RefreshCalendarAsync, ela.jfo.BFC());
    }

    private void OnRefreshClicked(object sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(RefreshCalendarAsync, ela.jfo.BFC());
    }

    private void OnDownloadClicked(object sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(BottomGridBtnDownload, ela.jfo.BFN());
    }

    private void OnExitClicked(object sender, EventArgs e)
    {
        Close();
    }

    /// <summary>
    /// Opens the date picker in its notes mode. The month is reloaded only when a non-empty value
    /// comes back.
    /// </summary>
    private async Task BottomGridBtnDate()
    {
        var selectedDate = FrmPersianDatePicker.ShowDatePickerDialog(this, null, FrmPersianDatePicker.DatePickerMode.WithNotes, dbContextFactory);
        if (!string.IsNullOrEmpty(selectedDate))
            await RefreshCalendarAsync();
    }

    /// <summary>
    /// The sync dialog is taken from the application's service provider, and the month is reloaded
    /// only after it returns OK.
    /// </summary>
    private async Task BottomGridBtnDownload()
    {
        using var frm = ServiceProviderServiceExtensions.GetRequiredService<FrmSyncOccasions>(Program.ServiceProvider);
        if (await FormDialogHelper.ShowDialogAsync(frm, this) == DialogResult.OK)
            await RefreshCalendarAsync();
    }

    private void SetButtonVisibility()
    {
        // The download button is shown only to admin users.
        ftButtonBar.BtnDownload.Visible = Session.Current.IsAdmin;
    }

    #region UI / Theme

    /// <summary>
    /// Defers the restyle with BeginInvoke so it runs on the form's thread. The two catch blocks
    /// cover the form being closed between the check above and the call.
    /// </summary>
    private void OnFormThemeChanged(object sender, ThemeSettings theme)
    {
        if (IsDisposed || !IsHandleCreated)
            return;

        try
        {
            BeginInvoke(new Action(ApplyThemeChange));
        }
        catch (ObjectDisposedException)
        {
        }
        catch (InvalidOperationException)
        {
        }
    }

    private void ApplyThemeChange()
    {
        // Checked again because the form may have closed before the queued action ran.
        if (IsDisposed || !IsHandleCreated)
            return;

        // Clearing the cache makes the next paint rebuild the colours from the new theme, and
        // Invalidate triggers that paint.
        uiTheme = null;
        UpdateDayHeaders();
        dgvCalendar.Invalidate();
    }

    private void OnFormResizeSafe(object sender, EventArgs e)
    {
        // Queued instead of run directly, so the heights are computed from the grid's size after
        // the resize has been processed.
        if (dgvCalendar.Rows.Count > 0)
            BeginInvoke(new Action(UpdateGridDimensions));
    }

    private CalendarUiTheme GetOrBuildUiTheme()
    {
        return uiTheme ??= BuildUiTheme();
    }

    /// <summary>
    /// Chooses each cell colour from the active theme for light or dark mode. Some colours are
    /// derived from theme colours and others are fixed per mode.
    /// </summary>
    private CalendarUiTheme BuildUiTheme()
    {
        var theme = Session.CurrentTheme;
        bool isDark = theme.IsDark;

        var surface = isDark
            ? theme.ControlBackgroundColor
            : theme.TextBoxBackColor;

        return new CalendarUiTheme
        {
            // Soft outline
            CellBorder = isDark ? ControlPaint.Light(surface, 0.25f) : ControlPaint.Dark(theme.BackgroundColor, 0.12f),

            NormalDayBg = isDark ? surface : theme.TextBoxBackColor,
            OtherMonthBg = isDark ? theme.BackgroundColor : ControlPaint.Light(theme.BackgroundColor, 0.50f),

            // Other month text: muted (less contrast than main text)
            OtherMonthText = isDark
                ? Color.FromArgb(120, 130, 145)
                : ControlPaint.Light(theme.TextPrimaryColor, 0.55f),

            // Today: accent
            TodayBg = theme.AccentColor,
            // Today text: keep readable (black/white based on accent luminance)
            TodayText = ThemeManager.IsLightColor(theme.AccentColor)
                ? Color.Black
                : Color.White,

            // Normal number text
            NormalText = isDark ? theme.TextPrimaryColor : ControlPaint.Dark(theme.TextPrimaryColor, 0.10f),

            FridayBg = isDark ? Color.FromArgb(60, 45, 55) : ControlPaint.Light(theme.DangerBackColor, 0.50f),
            WeekendText = isDark ? Color.FromArgb(255, 120, 120) : Color.FromArgb(180, 0, 0),
            HolidayBg = isDark ? Color.FromArgb(70, 40, 40) : Color.FromArgb(255, 220, 220),

            // Organizational day bg: cool tint
            OrgDayBg = isDark ? Color.FromArgb(35, 50, 70) : Color.FromArgb(235, 245, 255),

            // Item colors
            NotesDoneText = isDark ? Color.FromArgb(80, 220, 120) : Color.FromArgb(22, 140, 60),
            NotesPendingText = isDark ? Color.FromArgb(255, 90, 90) : Color.FromArgb(200, 40, 40),
            NotesMixedText = isDark ? Color.FromArgb(255, 200, 80) : Color.FromArgb(200, 130, 20),
            CheckPayText = isDark ? Color.FromArgb(255, 90, 90) : Color.FromArgb(200, 40, 40),
            EventText = isDark ? Color.FromArgb(200, 200, 200) : Color.FromArgb(70, 70, 70),
            CheckRecPendingText = isDark ? Color.FromArgb(255, 170, 60) : Color.FromArgb(190, 110, 10),
            OrgText = isDark ? Color.FromArgb(100, 180, 255) : Color.FromArgb(20, 90, 180)
        };
    }

    /// <summary>
    /// Order sets priority: other-month first, then holiday, then Friday, then organizational. A
    /// holiday on a Friday counts as Holiday, and an organizational event on a Friday counts as
    /// Friday.
    /// </summary>
    private static CalendarCellKind GetDayKind(CalendarCellData cellData)
    {
        if (!cellData.IsCurrentMonth)
            return CalendarCellKind.OtherMonth;

        if (cellData.Event?.IsHoliday == true)
            return CalendarCellKind.Holiday;

        if (cellData.FullDate.DayOfWeek == DayOfWeek.Friday)
            return CalendarCellKind.Friday;

        if (cellData.Event?.IsOrganizational == true)
            return CalendarCellKind.Organizational;

        return CalendarCellKind.Normal;
    }

    private static Color GetDayBg(CalendarCellKind kind, CalendarUiTheme t)
    {
        return kind switch
        {
            CalendarCellKind.OtherMonth => t.OtherMonthBg,
            CalendarCellKind.Friday => t.FridayBg,
            CalendarCellKind.Holiday => t.HolidayBg,
            CalendarCellKind.Organizational => t.OrgDayBg,
            CalendarCellKind.Normal => t.NormalDayBg,
            _ => t.NormalDayBg
        };
    }
    #endregion

    #region keyboard events

    private void OnFormKeyDown(object sender, KeyEventArgs e)
    {
        // Handle ESC key to close
        if (e.KeyCode == Keys.Escape)
            Close();

        // F5 reloads the month through the same path as the toolbar refresh button.
        if (e.KeyCode == Keys.F5)
        {
            async Task voidTask()
            {
                await RefreshCalendarAsync();
            }

            EventHandlerExtensions.RunSafe(voidTask, ela.jfo.BFC());
        }
    }

    #endregion
    #region cleanup

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        // Unhooks the handler so Session no longer calls into this closed form.
        Session.ThemeChanged -= OnFormThemeChanged;
        uiTheme = null;
        base.OnFormClosed(e);
    }

    #endregion

    #endregion
}
