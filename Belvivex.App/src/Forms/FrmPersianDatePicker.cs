/*
 * Implements a borderless, themed Persian (Solar Hijri) date picker form: a month grid, weekday
 * headers, a twelve-month side list, year and month navigation, and shortcuts for today, the
 * current month and the current year. All navigation changes the currentMonth field and then calls
 * InitializeCalendar, which rebuilds the day grid from it. A selection writes SelectedDate as a
 * slash-separated string and closes the form with DialogResult.OK. ShowDatePickerDialog shows the
 * form modally and returns that string. ShowDatePicker shows it modeless near a control or the
 * cursor, closes it on an outside click, and passes the result to a callback when it closes. In
 * WithNotes mode with a database factory, choosing a day also opens FrmDayEvents for that date.
 */
using Belvivex.Resource;
using static Belvivex.Resource.PersianWords;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Ops.Calendar;
using Belvivex.App.Services.ops.Calendar;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Belvivex.App.Forms;

public class FrmPersianDatePicker : BaseForm
{
    /// <summary>
    /// All year, month and day values in this form are read and built through this calendar, so the
    /// Gregorian DateTime values stored in the fields are always interpreted as Persian dates.
    /// </summary>
    private readonly PersianCalendar persianCalendar = new();
    /// <summary>
    /// Captured once at construction; the today, recent-month and recent-year shortcuts use this
    /// value rather than the live clock.
    /// </summary>
    private readonly DateTime today = DateTime.Now;
    /// <summary>
    /// Any date inside the month being shown; only its Persian year and month matter, and every
    /// navigation handler replaces it before rebuilding the grid.
    /// </summary>
    private DateTime currentMonth = DateTime.Now;
    /// <summary>
    /// Shared across all calls to ShowDatePicker so a second call returns early while an earlier
    /// picker is still visible; ShowDatePickerDialog does not use it.
    /// </summary>
    private static FrmPersianDatePicker? picker;
    private readonly List<Button> monthButtons = new();
    /// <summary>
    /// Set to the today button during Load so OnShown can give it keyboard focus.
    /// </summary>
    private Button? btnclicked;
    /// <summary>
    /// Cell size for weekday headers and day buttons; seven 33-pixel cells (231) fit inside the
    /// 247-pixel day panel minus its 5+5 padding (237), so the flow panel wraps after every seventh
    /// cell.
    /// </summary>
    private const int MaskFormWidth = 33;
    private const int MaskFormHeight = 33;
    #region Properties
    
    /// <summary>
    /// Stays null unless supplied through the injecting constructor, SetDbContextFactory or the
    /// static show helpers; day clicks only open the events dialog when it is set.
    /// </summary>
    private IDbContextFactory<DBContext>? _dbContextFactory;
    /// <summary>
    /// Written only by the day, today, recent-month and recent-year handlers; callers read it after
    /// the form closes with DialogResult.OK.
    /// </summary>
    public string? SelectedDate { get; private set; }
    
    /// <summary>
    /// Hidden from designer serialization so the designer never writes a Mode value into generated
    /// code; the value comes from the constructors or the static helpers.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DatePickerMode Mode { get; set; } = DatePickerMode.Default;

    #endregion

    /// <summary>
    /// The order matters: InitializeComponent creates the controls that Loadfrm styles, and
    /// InitializeCalendar fills flpDays for the current month so the grid exists before
    /// SetInitialDate or Show is called.
    /// </summary>
    public FrmPersianDatePicker()
    {
        // UI Properties are managed by Designer
        InitializeComponent();
        
        // Lets the form's OnKeyDown see Escape even when a child button has focus.
        KeyPreview = true;
        BackColor = Session.CurrentTheme.BackgroundColor;

        Paint += FrmPersianDatePicker_Paint;
        // Styles the controls created by the designer; day and month buttons are created later and
        // styled where they are built.
        Loadfrm(this);
        InitializeCalendar();
    }
    
    /// <summary>
    /// Constructor with IDbContextFactory dependency injection support for Transient Forms
    /// </summary>
    public FrmPersianDatePicker(IDbContextFactory<DBContext> dbContextFactory) : this()
    {
        // Chains to the parameterless constructor first, so the form is already built and themed
        // when the factory and WithNotes mode are set.
        _dbContextFactory = dbContextFactory;
        Mode = DatePickerMode.WithNotes;
        
    }

    /// <summary>
    /// Runs on first display: weekday headers, the default focus target and the twelve month
    /// buttons are built here, and LoadMonths then colours them.
    /// </summary>
    private void FrmPersianDatePicker_Load(object? sender, EventArgs e)
    {
        LoadFlpHDays();
        btnclicked = btn_today;
        LoadFlpHMonths();
        LoadMonths();
    }

    protected override void OnShown(EventArgs e)
    {
        base.OnShown(e);

        // Focuses the today button only if it can take focus, so Enter activates it by default.
        if (btnclicked is { Visible: true, Enabled: true })
        {
            btnclicked.Focus();
        }
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);
        if (e.KeyCode == Keys.Escape)
        {
            // Escape behaves like an outside click: it cancels, so the callback in the modeless
            // helpers is not invoked and ShowDatePickerDialog returns null.
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }

    #region Helper Methods
    
    /// <summary>
    /// Paints the themed border of the form
    /// </summary>
    private void FrmPersianDatePicker_Paint(object? sender, PaintEventArgs e)
    {
        // Draws a 2-pixel frame in the theme's secondary colour; the -2 keeps the right and bottom
        // edges of the pen inside the client area.
        var theme = Session.CurrentTheme;
        if (theme is null)
            return;
        using Pen borderPen = new(theme.SecondaryColor, 2);
        e.Graphics.DrawRectangle(borderPen, 0, 0, (ClientSize.Width - 2), (ClientSize.Height - 2));
    }

    /// <summary>
    /// Applies theming to the form's controls
    /// </summary>
    private void Loadfrm(Control control)
    {
        // Apply theming to all controls recursively 
        foreach (Control childControl in control.Controls)
        {
            // The day and month panels are skipped together with their children, because their
            // buttons are rebuilt and coloured by their own routines.
            if (childControl == flpDays || childControl == flpMonths)
                continue; // Skip flow panels - they're styled separately
                
            // Apply general button styling for action buttons
            if (childControl is Button btn)
            {
                // Marks the button with PreserveControlStyle before the colours are applied, in
                // the same way as the generated day and month buttons.
                PreserveControlStyle.PreserveStyle(btn, true);
                btn.Padding = new Padding(0);
                btn.TextAlign = ContentAlignment.MiddleCenter;
                // Narrow buttons, such as the 33-pixel navigation arrows, get the small font and
                // the 76-pixel shortcut buttons get the normal font; the arrows' font is replaced
                // again at the end of this method.
                btn.Font = btn.Width <= 40 ? Session.FontSmall : Session.FontNormal;
                btn.FlatStyle = FlatStyle.Flat;
                btn.FlatAppearance.BorderSize = 0;
                btn.UseVisualStyleBackColor = false;
                btn.BackColor = Session.CurrentTheme.ControlBackgroundColor;
                btn.ForeColor = Session.CurrentTheme.ControlForeColor;
            }
                
            // Apply styling to child controls recursively
            if (childControl.HasChildren)
                Loadfrm(childControl);
        }
        
        // Apply styling to the month label
        PreserveControlStyle.PreserveStyle(lbl_Month, true);
        // Applied after the loop, so the month label is styled once per call and not once per
        // level of recursion.
        lbl_Month.Font = Session.FontHugeBold;
        lbl_Month.BackColor = Session.CurrentTheme.ControlBackgroundColor;
        lbl_Month.ForeColor = Session.CurrentTheme.ControlForeColor;
        
        // Apply font and text to the navigation buttons
        var persianFont = new Font(Belvivex.Resource.PersianWords.HorizontalScrollFont, 10);
        btn_forwardy.Font = persianFont;
        btn_forwardy.Text = Belvivex.Resource.PersianWords.HorizontalScrollForward;
        
        btn_backwardy.Font = persianFont;
        btn_backwardy.Text = Belvivex.Resource.PersianWords.HorizontalScrollBackward;
        
        btn_forwardm.Font = persianFont;
        btn_forwardm.Text = Belvivex.Resource.PersianWords.HorizontalScrollForward;
        
        btn_backwardm.Font = persianFont;
        btn_backwardm.Text = Belvivex.Resource.PersianWords.HorizontalScrollBackward;
    }

    #endregion

    /// <summary>
    /// Sets the DbContextFactory for database operations (Transient Form support)
    /// </summary>
    public void SetDbContextFactory(IDbContextFactory<DBContext> dbContextFactory)
    {
        // Setting the factory alone does not change Mode; the events dialog opens only when Mode
        // is also WithNotes.
        _dbContextFactory = dbContextFactory;
    }

    private void LoadFlpHDays()
    {
        // Cleared first so calling this again does not add a second row of headers.
        flpHDays.Controls.Clear();

        // Saturday comes first, matching the offset computed in InitializeCalendar, where Saturday
        // gives column 0.
        string[] headers = { SaturdayHeader, SundayHeader, MondayHeader, TuesdayHeader, WednesdayHeader, ThursdayHeader, FridayHeader };

        foreach (var header in headers)
        {
            Label label = new()
            {
                Text = header,
                Width = MaskFormWidth,
                Height = MaskFormHeight, 
                TextAlign = ContentAlignment.MiddleCenter,  
                Font = Session.FontNormalBold,
                Margin = new Padding(0),
                BackColor = Color.Transparent,
                ForeColor = Session.CurrentTheme.TextPrimaryColor
            };
            flpHDays.Controls.Add(label);
        }
    }

    /// <summary>
    /// Rebuilds the whole day grid for currentMonth: label text, leading blank cells, then one
    /// button per day, each coloured by StampDay.
    /// </summary>
    private void InitializeCalendar()
    {
        // Set current month label
        lbl_Month.Text = $"{persianCalendar.GetYear(currentMonth)}/{persianCalendar.GetMonth(currentMonth).ToString(Belvivex.Resource.PersianWords.DayZeroFormat)}";

        // Clear existing calendar
        flpDays.Controls.Clear();

        // Calculate days in month
        int daysInMonth = persianCalendar.GetDaysInMonth(
            persianCalendar.GetYear(currentMonth),
            persianCalendar.GetMonth(currentMonth)
        );

        // Start date
        DateTime firstDay = new(
            persianCalendar.GetYear(currentMonth),
            persianCalendar.GetMonth(currentMonth),
            1,
            persianCalendar
        );

        // Empty days at start
        var startDayOfWeek = ((int)firstDay.DayOfWeek + 1) % 7;
        // DayOfWeek counts from Sunday=0, and +1 mod 7 moves Saturday to column 0. For example, a
        // month starting on Sunday (0) gets one blank cell, a Friday start (5) gets six, and a
        // Saturday start (6) gets none.
        if (startDayOfWeek > 0)
        {
            for (var i = 0; i < startDayOfWeek; i++)
            {
                // Blank cells are labels, not buttons, so they cannot be clicked and carry no int
                // Tag.
                var emptyCell = new Label
                {
                    Name = $"{Belvivex.Resource.PersianWords.PersianDateEmptyDayLabelPrefix}{i}",
                    Width = MaskFormWidth,
                    Height = 23,
                    Margin = new Padding(0),
                    AutoSize = false,
                    Text = Belvivex.Resource.PersianWords.PersianDateEmptyDayLabel,
                    Tag = Belvivex.Resource.PersianWords.PersianDateEmptyDayTag
                };
                PreserveControlStyle.PreserveStyle(emptyCell, true);
                flpDays.Controls.Add(emptyCell);
            }
        }

        // Add day buttons
        for (var day = 1; day <= daysInMonth; day++)
        {
            // The Persian date of this button; StampDay reads its weekday for the Friday colour.
            var currentDate = new DateTime(
                persianCalendar.GetYear(currentMonth),
                persianCalendar.GetMonth(currentMonth),
                day,
                persianCalendar
            );

            // Tag holds the day as an int, and OnDayButtonClick relies on this to build
            // SelectedDate.
            var dayButton = new Button
            {
                Name = $"{Belvivex.Resource.PersianWords.PersianDateButtonPrefix}{day.ToString(Belvivex.Resource.PersianWords.DayZeroFormat)}",
                Text = day.ToString(),
                Width = MaskFormWidth,
                Height = MaskFormHeight,
                Margin = new Padding(0),
                Tag = day,
                TextAlign = ContentAlignment.MiddleCenter,
                FlatStyle = FlatStyle.Flat, 
                FlatAppearance = { BorderSize = 0 },
                UseVisualStyleBackColor = false
            };

            // Preserve button style using the helper class
            PreserveControlStyle.PreserveStyle(dayButton, true);

            // The handler is attached to a new button on every rebuild; the old buttons were
            // removed from the panel by the Clear above.
            dayButton.Click += OnDayButtonClick;
            flpDays.Controls.Add(dayButton);

            // Colouring happens after the button is added to the panel.
            StampDay(dayButton, currentDate, day);
        }
    }

    /// <summary>
    /// Sets the base theme colours first; the year, month and day check then takes priority, so
    /// today's cell stays green even when today is a Friday.
    /// </summary>
    private void StampDay(Button dayButton, DateTime date, int day)
    {
        dayButton.BackColor = Session.CurrentTheme.ControlBackgroundColor;
        dayButton.ForeColor = Session.CurrentTheme.ControlForeColor; 

        // Compares against the live clock, not the today field, so each rebuild uses the current
        // date.
        if (persianCalendar.GetYear(currentMonth) == persianCalendar.GetYear(DateTime.Now) &&
            persianCalendar.GetMonth(currentMonth) == persianCalendar.GetMonth(DateTime.Now) &&
            day == persianCalendar.GetDayOfMonth(DateTime.Now))
        {
            dayButton.BackColor = Session.CurrentTheme.SuccessBackColor;
        }
        else if (date.DayOfWeek == DayOfWeek.Friday)
        {
            // Friday, the weekend day in the Persian week, is shown with the danger colour.
            dayButton.BackColor = Session.CurrentTheme.DangerBackColor;
        }
        else
        {
            dayButton.BackColor = Session.CurrentTheme.ControlBackgroundColor;
        }
    }

    /// <summary>
    /// Ignores any sender that is not a button with an int Tag, so a stray event leaves
    /// SelectedDate unchanged.
    /// </summary>
    private void OnDayButtonClick(object? sender, EventArgs e)
    {
        if (sender is Button button && button.Tag is int day)
        {
            // Combines the displayed month with the clicked day, for example year 1403, month 2
            // and day 9, each number formatted with DayZeroFormat.
            SelectedDate =
                $"{persianCalendar.GetYear(currentMonth)}/{persianCalendar.GetMonth(currentMonth).ToString(Belvivex.Resource.PersianWords.DayZeroFormat)}/{day.ToString(Belvivex.Resource.PersianWords.DayZeroFormat)}";

            // If we're using WithNotes mode and have database context, show DayEvents dialog
            if (Mode == DatePickerMode.WithNotes && _dbContextFactory != null)
            {
                // Close the date picker dialog first
                DialogResult = DialogResult.OK;
                // DialogResult and SelectedDate are already set when the day-events dialog opens,
                // so the caller's result does not depend on what happens in that dialog.
                Close();

                // Show DayEvents dialog for the selected date
                var selectedPersianDate = new DateTime(
                    persianCalendar.GetYear(currentMonth),
                    persianCalendar.GetMonth(currentMonth),
                    day,
                    persianCalendar
                );
                
                // Resolved from the application's service provider at click time;
                // GetRequiredService throws if the service is not registered.
                var calendarService = Program.ServiceProvider.GetRequiredService<ICalendarService>();
                // Shown modally and disposed when it closes; it gets the same factory the picker
                // was given.
                using var dayEventsForm = new FrmDayEvents(selectedPersianDate, _dbContextFactory, calendarService);
                dayEventsForm.ShowDialog();
            }
            else
            {
                // Standard date picker behavior
                DialogResult = DialogResult.OK;
                // Plain selection: the result is read by whichever show helper opened the form.
                Close();
            }
        }
    }

    /// <summary>
    /// PersianCalendar.AddYears keeps the month and clamps the day if needed; only year and month
    /// matter here, because the grid starts at day 1.
    /// </summary>
    private void btn_forwardy_Click(object? sender, EventArgs e)
    {
        currentMonth = persianCalendar.AddYears(currentMonth, 1);
        
        InitializeCalendar();
    }

    private void btn_backwardy_Click(object? sender, EventArgs e)
    {
        currentMonth = persianCalendar.AddYears(currentMonth, -1);
        
        InitializeCalendar();
        
    }

    private void btn_forward_Click(object? sender, EventArgs e)
    {
        // Moving past month 12 rolls into month 1 of the next Persian year, and the day grid is
        // rebuilt for it.
        currentMonth = persianCalendar.AddMonths(currentMonth, 1);
        InitializeCalendar();
        
    }

    private void btn_backward_Click(object? sender, EventArgs e)
    {
        currentMonth = persianCalendar.AddMonths(currentMonth, -1);
        InitializeCalendar();
        
        
    }

    /// <summary>
    /// Selects today's full date at once and closes, without the user picking a day.
    /// </summary>
    private void btn_today_Click(object? sender, EventArgs e)
    {
        // Resetting currentMonth has no visible effect because the form closes right after.
        currentMonth = today;
        SelectedDate = $"{persianCalendar.GetYear(today)}/{persianCalendar.GetMonth(today).ToString(Belvivex.Resource.PersianWords.DayZeroFormat)}/{persianCalendar.GetDayOfMonth(today).ToString(Belvivex.Resource.PersianWords.DayZeroFormat)}";
        DialogResult = DialogResult.OK;
        Close();
    }

    private void btn_recentmonth_Click(object? sender, EventArgs e)
    {
        currentMonth = today;
        // Returns year/month followed by a resource suffix, not a full date; callers must handle
        // this different shape.
        SelectedDate = $"{persianCalendar.GetYear(today)}/{persianCalendar.GetMonth(today).ToString(Belvivex.Resource.PersianWords.DayZeroFormat)}{Belvivex.Resource.PersianWords.DatePickerRecentMonthSuffix}";
        DialogResult = DialogResult.OK;
        Close();
    }

    private void btn_recentyear_Click(object? sender, EventArgs e)
    {
        currentMonth = today;
        // Returns only the year with its own suffix, the shortest of the three result shapes.
        SelectedDate = $"{persianCalendar.GetYear(today)}{Belvivex.Resource.PersianWords.DatePickerRecentYearSuffix}";
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// Builds exactly twelve buttons whose Tag is the month number 1-12; OnMonthSelected gets the
    /// captured monthNumber, not the loop variable i.
    /// </summary>
    private void LoadFlpHMonths()
    {
        flpMonths.Controls.Clear();
        // monthButtons must mirror the panel, because the highlighting code looks buttons up in
        // the list, not in the panel.
        monthButtons.Clear(); // Clear existing references

        var monthNames = new[]
        {
            PersianWords.CapFarwardin,
            PersianWords.CapOrdibehesht,
            PersianWords.CapKhordad,
            PersianWords.CapTir,
            PersianWords.CapMordad,
            PersianWords.CapShahrivar,
            PersianWords.CapMehr,
            PersianWords.CapAban,
            PersianWords.CapAzar,
            PersianWords.CapDey,
            PersianWords.CapBahman,
            PersianWords.CapEsfand
        };

        // The loop bound matches the monthNames array length; both must change together.
        for (int i = 0; i < 12; i++)
        {
            // A fresh local in each iteration, so each lambda below captures its own month number.
            var monthNumber = i + 1;
            var btn = new Button
            {
                Name = $"{Belvivex.Resource.PersianWords.PersianDateMonthButtonPrefix}{monthNumber}",
                Text = monthNames[i],
                Width = 75,
                Height = 26,
                Margin = new Padding(0),
                Padding = new Padding(0),
                Tag = monthNumber,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = Session.FontSmallBold,
                AutoSize = false,
                FlatStyle = FlatStyle.Flat,
                FlatAppearance = { BorderSize = 0 },
                UseVisualStyleBackColor = false
            };

            // Preserve button style using the helper class
            PreserveControlStyle.PreserveStyle(btn, true);

            btn.Click += (s, e) => OnMonthSelected(monthNumber);
            monthButtons.Add(btn); // Add button to list
            flpMonths.Controls.Add(btn);
        }
    }

    /// <summary>
    /// Builds the month list only if it is empty, then applies highlighting; Load has already built
    /// it, so the guard only matters on other call paths.
    /// </summary>
    private void LoadMonths()
    {
        if (monthButtons.Count == 0)
        {
            LoadFlpHMonths();
        }

        UpdateMonthHighlighting();
    }

    /// <summary>
    /// Resets every month button to the plain style, then paints at most two: the system month in
    /// the success colour and the displayed month in the info colour.
    /// </summary>
    private void UpdateMonthHighlighting()
    {
        // Reset all buttons to normal state
        foreach (var btn in monthButtons)
        {
            btn.BackColor = Session.CurrentTheme.ControlBackgroundColor;
            btn.Padding = new Padding(0);
            btn.TextAlign = ContentAlignment.MiddleCenter;
            btn.Font = Session.FontSmall;
            btn.FlatStyle = FlatStyle.Flat;
            btn.FlatAppearance.BorderSize = 0;
            btn.UseVisualStyleBackColor = false;
        }

        // Get current month from the calendar
        int currentSystemMonth = persianCalendar.GetMonth(DateTime.Now);
        int displayedMonth = persianCalendar.GetMonth(currentMonth);

        // Highlight current system month
        SetButtonHighlight(currentSystemMonth, Session.CurrentTheme.SuccessBackColor);

        // Highlight displayed month if different
        if (displayedMonth != currentSystemMonth)
        {
            SetButtonHighlight(displayedMonth, Session.CurrentTheme.InfoBackColor);
        }
    }

    /// <summary>
    /// Finds a button by its int Tag; returns null if the list is empty or no tag matches.
    /// </summary>
    private Button? GetMonthButton(int monthNumber)
    {
        return monthButtons.FirstOrDefault(btn =>
            btn.Tag is int tag && tag == monthNumber);
    }

    private void SetButtonHighlight(int monthNumber, Color highlightColor)
    {
        var btn = GetMonthButton(monthNumber);
        // A missing button is skipped, so highlighting before the month list exists does nothing.
        if (btn != null)
        {
            btn.BackColor = highlightColor;
        }
    }

    /// <summary>
    /// Keeps the displayed Persian year and jumps to day 1 of the chosen month, then rebuilds the
    /// grid and recolours the month list.
    /// </summary>
    private void OnMonthSelected(int month)
    {
        // Create complete date with selected month
        int currentYear = persianCalendar.GetYear(currentMonth);
        // This DateTime constructor reads year, month and day as Persian values, because the
        // calendar is passed in.
        currentMonth = new DateTime(currentYear, month, 1, persianCalendar);

        // Refresh calendar display
        InitializeCalendar();

        // Update month highlighting
        UpdateMonthHighlighting();
    }

    /// <summary>
    /// Sets the initial date for the datepicker from a Persian date string
    /// </summary>
    /// <param name="persianDate">Persian date string in YYYY/MM/DD format</param>
    public void SetInitialDate(string persianDate)
    {
        // Every invalid input path resets the view to the current date instead of throwing; only
        // exceptions raised after validation reach the catch.
        try
        {
            // Handle empty or null dates by defaulting to today
            if (string.IsNullOrWhiteSpace(persianDate))
            {
                currentMonth = DateTime.Now;
                InitializeCalendar();
                return;
            }
            
            // Clean and normalize the date string
            persianDate = persianDate.Trim().Replace(PersianWords.Divider, "/").Replace(PersianWords.LatinDivider, "/");
            
            // Parse Persian date (YYYY/MM/DD format)
            var dateParts = persianDate.Split('/');
            // Exactly three parts are required, so a recent-month or recent-year result is
            // rejected and the view falls back to today.
            if (dateParts.Length != 3)
            {
                // Invalid format, default to today
                currentMonth = DateTime.Now;
                InitializeCalendar();
                return;
            }

            if (!int.TryParse(dateParts[0].Trim(), out int year) ||
                !int.TryParse(dateParts[1].Trim(), out int month) ||
                !int.TryParse(dateParts[2].Trim(), out int day))
            {
                // Parsing failed, default to today
                currentMonth = DateTime.Now;
                InitializeCalendar();
                return;
            }
            
            // Validate Persian date ranges
            if (month < 1 || month > 12 || day < 1 || day > 31)
            {
                // Invalid Persian date range, default to today
                currentMonth = DateTime.Now;
                InitializeCalendar();
                return;
            }
            
            // Check if day is valid for the month
            int daysInMonth = persianCalendar.GetDaysInMonth(year, month);
            // Checks the real month length, for example day 31 in month 7 or later, or day 30 of
            // month 12 in a common year.
            if (day > daysInMonth)
            {
                // Invalid day for month, default to today
                currentMonth = DateTime.Now;
                InitializeCalendar();
                return;
            }
            
            // Create DateTime from Persian date parts
            DateTime persianDateTime = persianCalendar.ToDateTime(year, month, day, 0, 0, 0, 0);
            
            // Set the current month for the calendar view
            currentMonth = persianDateTime;
            
            // Refresh the calendar display
            InitializeCalendar();
        }
        catch (Exception ex)
        {
            // In case of any exception, log and default to today's date
            AppLogger.LogError(ex);
            // The fallback keeps the form usable after a logged error.
            currentMonth = DateTime.Now;
            InitializeCalendar();
        }
    }
    
    #region Static Methods -  Persian Date Picker Dialog
    
    /// <summary>
    /// Shows the Persian date picker dialog and returns the selected date
    /// </summary>
    public static string? ShowDatePickerDialog(Form? parentForm = null, string? initialDate = null, DatePickerMode mode = DatePickerMode.Default, IDbContextFactory<DBContext>? dbContextFactory = null)
    {
        // Use IDbContextFactory version if mode is WithNotes and we have database context
        FrmPersianDatePicker datePicker;
        
        // The injecting constructor sets WithNotes itself; every other case uses the parameterless
        // constructor and applies the requested mode.
        if (mode == DatePickerMode.WithNotes && dbContextFactory != null)
        {
            datePicker = new FrmPersianDatePicker(dbContextFactory);
        }
        else
        {
            datePicker = new FrmPersianDatePicker
            {
                Mode = mode
            };
            
            // Set database context if available
            if (dbContextFactory != null)
            {
                // In Default mode the factory is stored but never opens the events dialog.
                datePicker.SetDbContextFactory(dbContextFactory);
            }
        }
        
        // The using block disposes the picker after ShowDialog returns, and SelectedDate is read
        // inside it before disposal.
        using (datePicker)
        {
            // Set initial date if provided
            if (!string.IsNullOrEmpty(initialDate))
            {
                // SetInitialDate handles its own errors, and this catch also swallows anything
                // that escapes it, so a bad initial date never stops the dialog.
                try
                {
                    datePicker.SetInitialDate(initialDate);
                }
                catch
                {
                    // If parsing fails, use default date
                }
            }
            
            datePicker.StartPosition = FormStartPosition.CenterParent;
            // With no parent given, the most recently opened form is used as owner; only an OK
            // result returns SelectedDate, and any other result returns null.
            return datePicker.ShowDialog(parentForm ?? Application.OpenForms.OfType<Form>().LastOrDefault()) == DialogResult.OK
                ? datePicker.SelectedDate
                : null;
        }
    }

    #endregion

    /// <summary>
    /// Modeless entry point: creates the shared picker, optionally seeds its date, then positions
    /// and shows it; the date reaches the caller only through onDateSelected when the picker
    /// closes.
    /// </summary>
    public static void ShowDatePicker(Control control, Action<string> onDateSelected, Form parentForm,bool belowControl = false, int padding = 10, string? initialDate = null, DatePickerMode mode = DatePickerMode.Default, IDbContextFactory<DBContext>? dbContextFactory = null)
    {
        // Prevent multiple instances - if picker is already open, do nothing
        if (picker is { Visible: true })
        {
            // A visible picker blocks a new one; a closed or hidden one is replaced by a new
            // instance.
            return;
        }

        // Use IDbContextFactory version if mode is WithNotes and we have database context
        if (mode == DatePickerMode.WithNotes && dbContextFactory != null)
        {
            picker = new FrmPersianDatePicker(dbContextFactory);
        }
        else
        {
            picker = new FrmPersianDatePicker
            {
                Mode = mode
            };
            
            // Set database context if available
            if (dbContextFactory != null)
            {
                picker.SetDbContextFactory(dbContextFactory);
            }
        }
        
        // Set initial date if provided
        if (!string.IsNullOrEmpty(initialDate))
        {
            try
            {
                // Parse and validate the initial date
                var dateParts = initialDate.Split('/');
                // Only plain slash-separated strings with three integer parts reach SetInitialDate
                // here; anything else, including other separators, leaves the view on today.
                if (dateParts.Length == 3 &&
                    int.TryParse(dateParts[0], out _) &&
                    int.TryParse(dateParts[1], out _) &&
                    int.TryParse(dateParts[2], out _))
                {
                    // Use the clean format date directly
                    picker.SetInitialDate(initialDate);
                }
            }
            catch
            {
                // If parsing fails, use default date
            }
        }
        
        

        // Use different positioning based on parameter
        if (belowControl)
        {
            // Below-control placement falls back to above or to the centre of the screen when it
            // does not fit.
            picker.ShowBelowControl(control, onDateSelected, padding);
        }
        else
        {
            picker.ShowInCenterOfParentForm(parentForm, control, onDateSelected, padding);
        }
    }

    /// <summary>
    /// Shows the datepicker near the cursor, kept inside the screen and the parent form
    /// </summary>
    private void ShowInCenterOfParentForm(Form? parentForm, Control control, Action<string> onDateSelected, int padding = 10)
    {
        // Start from the cursor position
        var cursorPos = Cursor.Position;
        // The cursor position is clamped twice, first to the screen's working area and then to the
        // parent form. For example, on a 1920-wide area with Width 347 and padding 10, a cursor at
        // X 1800 becomes min(1800, 1563) = 1563.
        var parentBounds = parentForm.Bounds;
        var screen = Screen.FromControl(parentForm);
        var workingArea = screen.WorkingArea;
        
        // Keep the position inside the working area
        int finalX = Math.Max(workingArea.Left + padding, 
                    Math.Min(cursorPos.X, workingArea.Right - Width - padding));
        int finalY = Math.Max(workingArea.Top + padding, 
                    Math.Min(cursorPos.Y, workingArea.Bottom - Height - padding));
        
        // Keep the position inside the parent form
        finalX = Math.Max(parentBounds.Left + padding, Math.Min(finalX, parentBounds.Right - Width - padding));
        // The parent clamp runs last, so when the parent is smaller than the picker plus padding,
        // Max returns parent Left or Top + padding.
        finalY = Math.Max(parentBounds.Top + padding, Math.Min(finalY, parentBounds.Bottom - Height - padding));
        
        // Set position
        StartPosition = FormStartPosition.Manual;
        Location = new Point(finalX, finalY);


        
        // Setup outside click detection
        var clickFilter = new ClickOutsideFilter(this, () =>
        {
            DialogResult = DialogResult.Cancel;
            Close();
        });
        
        // The filter sees every message the application thread dispatches, so a left click
        // anywhere outside the picker cancels it.
        Application.AddMessageFilter(clickFilter);
        
        // Handle form closure to remove message filter
        FormClosed += (s, e) =>
        {
            // The filter is removed before the callback runs, so the closed form stops receiving
            // click checks.
            Application.RemoveMessageFilter(clickFilter);
            
            // Handle the result
            string? selectedDate = null;
            // Only an OK result with a non-empty date is passed on; a cancel, Escape or outside
            // click leaves the callback uncalled.
            if (DialogResult == DialogResult.OK && !string.IsNullOrEmpty(SelectedDate))
            {
                selectedDate = SelectedDate;
            }
            
            // Call the callback only if we have a non-empty result
            if (!string.IsNullOrEmpty(selectedDate))
            {
                onDateSelected?.Invoke(selectedDate);
            }
        };
        
        // Non-modal Show returns immediately; the result arrives later through the FormClosed
        // handler above.
        Show();
    }
    
    /// <summary>
    /// Shows the datepicker below a specific control, prioritizing visibility
    /// </summary>
    public void ShowBelowControl(Control control, Action<string> onDateSelected, int padding = 10)
    {
        // The control's top-left corner in screen coordinates is the anchor for the preferred
        // position.
        var controlLocation = control.PointToScreen(Point.Empty);
        // Try positioning below the control first
        var preferredX = controlLocation.X;
        var preferredY = controlLocation.Y + control.Height + padding;
        
        // Check if it fits below the control, if not try above
        var screen = Screen.FromControl(control);
        var workingArea = screen.WorkingArea;
        
        // For example, a control at Y 900 with height 25 and padding 10 gives Y 935; with Height
        // 331 and the area's bottom at 1040 it overflows, so the picker moves above: 900 - 331 -
        // 10 = 559.
        if (preferredY + Height > workingArea.Bottom)
        {
            // Try positioning above the control
            preferredY = controlLocation.Y - Height - padding;
            
            // If above doesn't work either, align to the top of the working area
            if (preferredY < workingArea.Top)
            {
                // Used when neither below nor above fits, for example under a tall control near
                // the top of the screen.
                preferredY = workingArea.Top + padding;
            }
        }
        
        // Ensure it fits horizontally
        if (preferredX + Width > workingArea.Right)
        {
            // The right edge is clamped first and the left edge second, so on a screen narrower
            // than the picker the left clamp wins.
            preferredX = workingArea.Right - Width - padding;
        }
        if (preferredX < workingArea.Left)
        {
            preferredX = workingArea.Left + padding;
        }
        
        // Final check - if it still doesn't fit properly, center it
        if (preferredX + Width > workingArea.Right || preferredY + Height > workingArea.Bottom)
        {
            // The last fallback centres the picker in the working area, which can leave it partly
            // off-screen if it is larger than that area.
            preferredX = workingArea.Left + (workingArea.Width - Width) / 2;
            preferredY = workingArea.Top + (workingArea.Height - Height) / 2;
        }
        
        StartPosition = FormStartPosition.Manual;
        Location = new Point(preferredX, preferredY);
        
        // Setup outside click detection
        var clickFilter = new ClickOutsideFilter(this, () =>
        {
            DialogResult = DialogResult.Cancel;
            Close();
        });
        
        // Uses the same outside-click setup as the cursor placement, so both modeless paths cancel
        // in the same way.
        Application.AddMessageFilter(clickFilter);
        
        // Handle form closure to remove message filter
        FormClosed += (s, e) =>
        {
            Application.RemoveMessageFilter(clickFilter);
            
            // Returns early unless the picker closed with OK and a non-empty date.
            if (DialogResult != DialogResult.OK || SelectedDate is null || SelectedDate == string.Empty) return;
            onDateSelected?.Invoke(SelectedDate);
        };
        
        Show();
    }

    /// <summary>
    /// Maps a Gregorian DayOfWeek value to a resource weekday name; the default arm returns an
    /// empty string.
    /// </summary>
    private string GetDayOfWeek(DateTime time)
    {
        return time.DayOfWeek switch
        {
            DayOfWeek.Saturday => Belvivex.Resource.PersianWords.PersianWeekDaySaturday,
            DayOfWeek.Sunday => Belvivex.Resource.PersianWords.PersianWeekDaySunday,
            DayOfWeek.Monday => Belvivex.Resource.PersianWords.PersianWeekDayMonday,
            DayOfWeek.Tuesday => Belvivex.Resource.PersianWords.PersianWeekDayTuesday,
            DayOfWeek.Wednesday => Belvivex.Resource.PersianWords.PersianWeekDayWednesday,
            DayOfWeek.Thursday => Belvivex.Resource.PersianWords.PersianWeekDayThursday,
            DayOfWeek.Friday => Belvivex.Resource.PersianWords.PersianWeekDayFriday,
            _ => "",
        };
    }

    /// <summary>
    /// Converts the Persian month number to text with DayZeroFormat and matches it against the
    /// Month01 to Month12 resource strings, returning the matching month caption or an empty
    /// string.
    /// </summary>
    private string GetMonthCode(DateTime date)
    {
        var month = persianCalendar.GetMonth(date);
        switch (month.ToString(Belvivex.Resource.PersianWords.DayZeroFormat))
        {
            case Belvivex.Resource.PersianWords.Month01: return PersianWords.CapFarwardin;
            case Belvivex.Resource.PersianWords.Month02: return PersianWords.CapOrdibehesht;
            case Belvivex.Resource.PersianWords.Month03: return PersianWords.CapKhordad;
            case Belvivex.Resource.PersianWords.Month04: return PersianWords.CapTir;
            case Belvivex.Resource.PersianWords.Month05: return PersianWords.CapMordad;
            case Belvivex.Resource.PersianWords.Month06: return PersianWords.CapShahrivar;
            case Belvivex.Resource.PersianWords.Month07: return PersianWords.CapMehr;
            case Belvivex.Resource.PersianWords.Month08: return PersianWords.CapAban;
            case Belvivex.Resource.PersianWords.Month09: return PersianWords.CapAzar;
            case Belvivex.Resource.PersianWords.Month10: return PersianWords.CapDey;
            case Belvivex.Resource.PersianWords.Month11: return PersianWords.CapBahman;
            case Belvivex.Resource.PersianWords.Month12: return PersianWords.CapEsfand;
            default : return "";
        }
    }

    /// <summary>
    /// Disposes the designer component container along with the form; the day and month buttons are
    /// disposed as part of the form's control tree.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
            components?.Dispose();
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Designer-owned fields; they are assigned only in InitializeComponent, which the constructor
    /// calls before any other member touches them.
    /// </summary>
    private IContainer? components;
    private Label lbl_Month;
    private FlowLayoutPanel flpDays;
    private Button btn_forwardm;
    private Button btn_backwardm;
    private Button btn_forwardy;
    private Button btn_backwardy;
    private FlowLayoutPanel flpHDays;
    private Button btn_recentmonth;
    private Button btn_today;
    private Button btn_recentyear;
    private FlowLayoutPanel flpMonths;

    /// <summary>
    /// Designer colours, fonts and captions set here are overridden at run time by Loadfrm,
    /// LoadFlpHDays and the day and month builders, so visual changes made only here may not show.
    /// </summary>
    private void InitializeComponent()
    {
        lbl_Month = new Label();
        flpDays = new FlowLayoutPanel();
        btn_forwardm = new Button();
        btn_backwardm = new Button();
        btn_forwardy = new Button();
        btn_backwardy = new Button();
        flpHDays = new FlowLayoutPanel();
        btn_recentmonth = new Button();
        btn_today = new Button();
        btn_recentyear = new Button();
        flpMonths = new FlowLayoutPanel();
        SuspendLayout();
        // 
        // lbl_Month
        // 
        lbl_Month.BackColor = Color.Transparent;
        lbl_Month.Font = new Font(Belvivex.Resource.PersianWords.DatePickerFontName, 9.2F);
        lbl_Month.ForeColor = Color.FromArgb(26, 46, 53);
        lbl_Month.Location = new Point(168, 48);
        lbl_Month.Margin = new Padding(2, 0, 2, 0);
        lbl_Month.Name = "lbl_Month";
        lbl_Month.Size = new Size(94, 28);
        lbl_Month.TabIndex = 0;
        lbl_Month.Text = Belvivex.Resource.PersianWords.DatePickerMonthCaption;
        lbl_Month.TextAlign = ContentAlignment.MiddleCenter;
        // 
        // flpDays
        // 
        flpDays.AutoSize = true;
        flpDays.BackColor = Color.FromArgb(235, 242, 244);
        flpDays.Font = new Font(Belvivex.Resource.PersianWords.DatePickerFontName, 9.2F);
        flpDays.ForeColor = Color.FromArgb(26, 46, 53);
        flpDays.Location = new Point(92, 112);
        flpDays.Margin = new Padding(2);
        flpDays.MaximumSize = new Size(247, 204);
        flpDays.MinimumSize = new Size(247, 204);
        flpDays.Name = "flpDays";
        flpDays.Padding = new Padding(5, 10, 5, 5);
        flpDays.Size = new Size(247, 204);
        flpDays.TabIndex = 1;
        // 
        // btn_forwardm
        // 
        btn_forwardm.BackColor = Color.FromArgb(168, 203, 216);
        btn_forwardm.FlatAppearance.BorderSize = 0;
        btn_forwardm.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btn_forwardm.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btn_forwardm.FlatStyle = FlatStyle.Flat;
        btn_forwardm.Font = new Font(Belvivex.Resource.PersianWords.DatePickerFontName, 9.2F);
        btn_forwardm.ForeColor = Color.FromArgb(26, 46, 53);
        btn_forwardm.Location = new Point(268, 48);
        btn_forwardm.Margin = new Padding(2);
        btn_forwardm.MaximumSize = new Size(33, 27);
        btn_forwardm.MinimumSize = new Size(33, 27);
        btn_forwardm.Name = "btn_forwardm";
        btn_forwardm.Size = new Size(33, 27);
        btn_forwardm.TabIndex = 2;
        btn_forwardm.Text = Belvivex.Resource.PersianWords.DatePickerForwardMonthCaption;
        btn_forwardm.UseVisualStyleBackColor = false;
        btn_forwardm.Click += btn_forward_Click;
        // 
        // btn_backwardm
        // 
        btn_backwardm.BackColor = Color.FromArgb(168, 203, 216);
        btn_backwardm.FlatAppearance.BorderSize = 0;
        btn_backwardm.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btn_backwardm.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btn_backwardm.FlatStyle = FlatStyle.Flat;
        btn_backwardm.Font = new Font(Belvivex.Resource.PersianWords.DatePickerFontName, 9.2F);
        btn_backwardm.ForeColor = Color.FromArgb(26, 46, 53);
        btn_backwardm.Location = new Point(130, 48);
        btn_backwardm.Margin = new Padding(2);
        btn_backwardm.MaximumSize = new Size(33, 27);
        btn_backwardm.MinimumSize = new Size(33, 27);
        btn_backwardm.Name = "btn_backwardm";
        btn_backwardm.Size = new Size(33, 27);
        btn_backwardm.TabIndex = 3;
        btn_backwardm.Text = Belvivex.Resource.PersianWords.DatePickerBackwardMonthCaption;
        btn_backwardm.UseVisualStyleBackColor = false;
        btn_backwardm.Click += btn_backward_Click;
        // 
        // btn_forwardy
        // 
        btn_forwardy.BackColor = Color.FromArgb(168, 203, 216);
        btn_forwardy.FlatAppearance.BorderSize = 0;
        btn_forwardy.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btn_forwardy.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btn_forwardy.FlatStyle = FlatStyle.Flat;
        btn_forwardy.Font = new Font(Belvivex.Resource.PersianWords.DatePickerFontName, 9.2F);
        btn_forwardy.ForeColor = Color.FromArgb(26, 46, 53);
        btn_forwardy.Location = new Point(305, 48);
        btn_forwardy.Margin = new Padding(2);
        btn_forwardy.MaximumSize = new Size(33, 27);
        btn_forwardy.MinimumSize = new Size(33, 27);
        btn_forwardy.Name = "btn_forwardy";
        btn_forwardy.Size = new Size(33, 27);
        btn_forwardy.TabIndex = 4;
        btn_forwardy.Text = Belvivex.Resource.PersianWords.DatePickerForwardYearCaption;
        btn_forwardy.UseVisualStyleBackColor = false;
        btn_forwardy.Click += btn_forwardy_Click;
        // 
        // btn_backwardy
        // 
        btn_backwardy.BackColor = Color.FromArgb(168, 203, 216);
        btn_backwardy.FlatAppearance.BorderSize = 0;
        btn_backwardy.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btn_backwardy.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btn_backwardy.FlatStyle = FlatStyle.Flat;
        btn_backwardy.Font = new Font(Belvivex.Resource.PersianWords.DatePickerFontName, 9.2F);
        btn_backwardy.ForeColor = Color.FromArgb(26, 46, 53);
        btn_backwardy.Location = new Point(93, 48);
        btn_backwardy.Margin = new Padding(2);
        btn_backwardy.MaximumSize = new Size(33, 27);
        btn_backwardy.MinimumSize = new Size(33, 27);
        btn_backwardy.Name = "btn_backwardy";
        btn_backwardy.Size = new Size(33, 27);
        btn_backwardy.TabIndex = 5;
        btn_backwardy.Text = Belvivex.Resource.PersianWords.DatePickerBackwardYearCaption;
        btn_backwardy.UseVisualStyleBackColor = false;
        btn_backwardy.Click += btn_backwardy_Click;
        // 
        // flpHDays
        // 
        flpHDays.BackColor = Color.FromArgb(235, 242, 244);
        flpHDays.Font = new Font(Belvivex.Resource.PersianWords.DatePickerFontName, 9.2F);
        flpHDays.ForeColor = Color.FromArgb(26, 46, 53);
        flpHDays.Location = new Point(92, 81);
        flpHDays.Margin = new Padding(2);
        flpHDays.MaximumSize = new Size(247, 32);
        flpHDays.MinimumSize = new Size(247, 32);
        flpHDays.Name = "flpHDays";
        flpHDays.Padding = new Padding(5, 0, 5, 0);
        flpHDays.Size = new Size(247, 32);
        flpHDays.TabIndex = 11;
        // 
        // btn_recentmonth
        // 
        btn_recentmonth.BackColor = Color.FromArgb(168, 203, 216);
        btn_recentmonth.FlatAppearance.BorderColor = Color.Silver;
        btn_recentmonth.FlatAppearance.BorderSize = 0;
        btn_recentmonth.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btn_recentmonth.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btn_recentmonth.FlatStyle = FlatStyle.Flat;
        btn_recentmonth.Font = new Font(Belvivex.Resource.PersianWords.DatePickerFontName, 9.2F);
        btn_recentmonth.ForeColor = Color.FromArgb(26, 46, 53);
        btn_recentmonth.Location = new Point(177, 15);
        btn_recentmonth.MaximumSize = new Size(76, 27);
        btn_recentmonth.MinimumSize = new Size(76, 27);
        btn_recentmonth.Name = "btn_recentmonth";
        btn_recentmonth.Size = new Size(76, 27);
        btn_recentmonth.TabIndex = 18;
        btn_recentmonth.Text = Belvivex.Resource.PersianWords.DatePickerRecentMonthCaption;
        btn_recentmonth.UseVisualStyleBackColor = false;
        btn_recentmonth.Click += btn_recentmonth_Click;
        // 
        // btn_today
        // 
        btn_today.BackColor = Color.FromArgb(168, 203, 216);
        btn_today.FlatAppearance.BorderColor = Color.Silver;
        btn_today.FlatAppearance.BorderSize = 0;
        btn_today.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btn_today.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btn_today.FlatStyle = FlatStyle.Flat;
        btn_today.Font = new Font(Belvivex.Resource.PersianWords.DatePickerFontName, 9.2F);
        btn_today.ForeColor = Color.FromArgb(26, 46, 53);
        btn_today.Location = new Point(93, 15);
        btn_today.MaximumSize = new Size(76, 27);
        btn_today.MinimumSize = new Size(76, 27);
        btn_today.Name = "btn_today";
        btn_today.Size = new Size(76, 27);
        btn_today.TabIndex = 16;
        btn_today.Text = Belvivex.Resource.PersianWords.DatePickerTodayCaption;
        btn_today.UseVisualStyleBackColor = false;
        btn_today.Click += btn_today_Click;
        // 
        // btn_recentyear
        // 
        btn_recentyear.BackColor = Color.FromArgb(168, 203, 216);
        btn_recentyear.FlatAppearance.BorderColor = Color.Silver;
        btn_recentyear.FlatAppearance.BorderSize = 0;
        btn_recentyear.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btn_recentyear.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btn_recentyear.FlatStyle = FlatStyle.Flat;
        btn_recentyear.Font = new Font(Belvivex.Resource.PersianWords.DatePickerFontName, 9.2F);
        btn_recentyear.ForeColor = Color.FromArgb(26, 46, 53);
        btn_recentyear.Location = new Point(262, 15);
        btn_recentyear.MaximumSize = new Size(76, 27);
        btn_recentyear.MinimumSize = new Size(76, 27);
        btn_recentyear.Name = "btn_recentyear";
        btn_recentyear.Size = new Size(76, 27);
        btn_recentyear.TabIndex = 19;
        btn_recentyear.Text = Belvivex.Resource.PersianWords.DatePickerRecentYearCaption;
        btn_recentyear.UseVisualStyleBackColor = false;
        btn_recentyear.Click += btn_recentyear_Click;
        // 
        // flpMonths
        // 
        flpMonths.BackColor = Color.FromArgb(235, 242, 244);
        flpMonths.FlowDirection = FlowDirection.TopDown;
        flpMonths.Font = new Font(Belvivex.Resource.PersianWords.DatePickerFontName, 9.2F);
        flpMonths.ForeColor = Color.FromArgb(26, 46, 53);
        flpMonths.Location = new Point(7, 8);
        flpMonths.Margin = new Padding(2);
        flpMonths.MaximumSize = new Size(80, 315);
        flpMonths.MinimumSize = new Size(80, 315);
        flpMonths.Name = "flpMonths";
        flpMonths.Padding = new Padding(1);
        flpMonths.Size = new Size(80, 315);
        flpMonths.TabIndex = 20;
        // 
        // FrmPersianDatePicker
        // 
        AutoScaleMode = AutoScaleMode.None;
        AutoSize = true;
        BackColor = SystemColors.Window;
        ClientSize = new Size(347, 331);
        Controls.Add(flpMonths);
        Controls.Add(btn_recentyear);
        Controls.Add(btn_recentmonth);
        Controls.Add(btn_today);
        Controls.Add(flpHDays);
        Controls.Add(lbl_Month);
        Controls.Add(flpDays);
        Controls.Add(btn_forwardm);
        Controls.Add(btn_backwardm);
        Controls.Add(btn_forwardy);
        Controls.Add(btn_backwardy);
        Font = new Font(Belvivex.Resource.PersianWords.DatePickerFontName, 9.2F, FontStyle.Regular, GraphicsUnit.Point, 178);
        FormBorderStyle = FormBorderStyle.None;
        Margin = new Padding(2);
        MaximizeBox = false;
        MaximumSize = new Size(350, 400);
        MinimizeBox = false;
        MinimumFormSize = new Size(343, 309);
        MinimumSize = new Size(343, 309);
        Name = "FrmPersianDatePicker";
        StartPosition = FormStartPosition.CenterParent;
        Text = Belvivex.Resource.PersianWords.DatePickerTitle;
        Load += FrmPersianDatePicker_Load;
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion

    #region Helper Classes for Global Outside Click Detection

    /// <summary>
    /// Global message filter to detect clicks outside the datepicker
    /// </summary>
    private class ClickOutsideFilter : IMessageFilter
    {
        /// <summary>
        /// The form whose screen bounds count as inside; any click outside them runs the close
        /// action.
        /// </summary>
        private readonly Form _form;
        private readonly Action? _closeAction;

        public ClickOutsideFilter(Form form, Action? closeAction)
        {
            _form = form;
            _closeAction = closeAction;
        }

        /// <summary>
        /// Only left-button-down messages are checked; Control.MousePosition gives the cursor in
        /// screen coordinates, the same space as Form.Bounds for a top-level form.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            // Check for mouse clicks
            if (m.Msg == 0x0201) // WM_LBUTTONDOWN
            {
                // Get screen coordinates of mouse
                var mousePos = Control.MousePosition;
                
                // Check if click is outside our date picker form
                if (!_form.Bounds.Contains(mousePos))
                {
                    // Click is outside our form, close it
                    _closeAction?.Invoke();
                }
            }
            
            // Returning false never consumes the message, so the clicked control outside still
            // gets its click after the picker is cancelled.
            return false; // Don't filter the message, let it pass through
        }
    }

    #endregion

    #region Enum: DatePickerMode

    /// <summary>
    /// Default returns a date only; WithNotes together with a factory also opens the day-events
    /// dialog after a day click.
    /// </summary>
    public enum DatePickerMode
    {
        Default,
        WithNotes
    }

    #endregion
}
