/*
 * Builds and drives a Windows Forms window that lists everything for one date in four tabs: timed
 * appointments, general notes and two sets of due cheques. The constructor lays out the controls,
 * replaces each grid's columns with columns defined in code, wires the buttons and keys, and ties
 * the Load event to LoadDataAsync. LoadDataAsync fills four private lists and an occasion string.
 * UpdateUI and the four UpdateXGrid methods then redraw the labels, tab captions and rows from
 * those fields alone. Each row keeps its entity in Tag, and clicks in the two note grids read it
 * back to open an editor, delete the note or flip its completed flag in a short-lived context.
 * Every successful change ends in another full LoadDataAsync, and column Names are what tie the
 * Setup, Update and click methods together.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Controls;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Dtos;
using Belvivex.App.Services.ops.Calendar;
using Belvivex.App.Dtos;
using Belvivex.Core.Constants;

namespace Belvivex.App.Forms.Ops.Calendar
{
    /// <summary>
    /// Day-agenda window for one date. Appointments and notes are read straight from the database
    /// for the current user, while due cheques and the calendar occasion come from the calendar
    /// service. Every reload replaces all four lists and rebuilds every grid.
    /// </summary>
    public class FrmDayEvents : BaseForm
    {
        /// <summary>
        /// The date as passed in, with its time of day. LoadDataAsync derives the midnight bounds
        /// from it, while the due-cheque calls, the day-of-week label and the add buttons use it
        /// unchanged.
        /// </summary>
        private readonly DateTime _selectedDate;
        private readonly string _persianDate;
        /// <summary>
        /// A factory rather than one shared context: every load, delete and toggle creates its own
        /// context and disposes it when that operation ends, and the same factory is handed on to
        /// the note editors.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly ICalendarService _calendarService;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Title of the first occasion found for the day. It is reset to empty when nothing matches
        /// or the service call throws.
        /// </summary>
        private string _dayEvent = string.Empty;
        /// <summary>
        /// The lists start empty, so UpdateUI and the grid methods can read Count and iterate even
        /// before any load has succeeded. A reload assigns new lists to these fields instead of
        /// changing the old ones.
        /// </summary>
        private List<HourlyNotes> _hourlyNotes = new List<HourlyNotes>();
        private List<GeneralNotes> _generalNotes = new List<GeneralNotes>();
        private List<CheckPays> _checkPays = new List<CheckPays>();
        private List<CheckRecs> _checkRecs = new List<CheckRecs>();
        private TableLayoutPanel mainTablePanel;
        private Panel datePanel;
        private Label lblDayEvent;
        private Label lblDayOfWeek;
        private Label lblDate;
        private CustomTabControl tabControl;
        private TabPage tabHourlyNotes;
        private TabPage tabGeneralNotes;
        private TabPage tabChecks;
        private TabPage tabCheckRecs;
        private Panel hourlyTopPanel;
        private DataGridViewTotals hourlyGrid;
        private Panel generalTopPanel;
        private Button btnAddHour;
        private DataGridViewTotals generalGrid;
        private Button btnAddNote;
        private DataGridViewTotals checksGrid;
        private DataGridViewTotals checkRecsGrid;
        /// <summary>
        /// UpdateUI writes the counts of all four lists into this label, not only a cheque count.
        /// </summary>
        private Label lblCheckRecsCount;
        private Button btnRefresh;
        private Button btnClose;
        private Panel bottomPanel;

        /// <summary>
        /// The caller supplies the date, the context factory and the calendar service. Nothing is
        /// read from the database until the Load event fires.
        /// </summary>
        public FrmDayEvents(DateTime selectedDate, IDbContextFactory<DBContext> dbContextFactory, ICalendarService calendarService)
        {
            // This must run first, because the grids, buttons and labels used by SetupGrids and
            // SetupEventHandlers are created inside it.
            InitializeComponent();
            _selectedDate = selectedDate;
            // The Persian date is computed once here, and every reload reuses it for the date
            // label and for new notes.
            _persianDate = DateTimeHelper.ToPersianDate(selectedDate);
            _dbContextFactory = dbContextFactory;
            _calendarService = calendarService;
            // The note grids get their CellContentClick handlers inside these Setup methods, so
            // the handlers are attached once per form.
            SetupGrids();
            // The refresh button, F5, the add buttons and the edit dialogs all end in
            // LoadDataAsync, so every path redraws the whole form rather than a single row.
            SetupEventHandlers();
            // The grids are set up before Load fires, because the UpdateXGrid methods look up
            // cells by column Name and would throw if the columns did not exist yet.
            Load += (s, e) => EventHandlerExtensions.RunSafe(LoadDataAsync, nameof(FrmDayEvents));
        }

        /// <summary>
        /// Called once from the constructor. Calling it again would clear and re-add the columns
        /// but also attach the click handlers a second time, so each click would act twice.
        /// </summary>
        private void SetupGrids()
        {
            SetupHourlyGrid();
            SetupGeneralGrid();
            SetupChecksGrid();
            SetupCheckRecsGrid();
        }

        private void SetupHourlyGrid()
        {
            // Designer columns are removed so that only the columns below exist. Their Names must
            // match the keys used in UpdateHourlyGrid and HourlyGrid_CellContentClick.
            hourlyGrid.Columns.Clear();
            // With auto-size off, the fixed Width values below are kept instead of being
            // recomputed from the grid's width.
            hourlyGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;

            // Column1 holds the 1-based position written by UpdateHourlyGrid, not a database id.
            hourlyGrid.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Column1",
                HeaderText = "ردیف",
                Width = 50,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
            });

            // Start and end time share this one text column. UpdateHourlyGrid builds the combined
            // string.
            hourlyGrid.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Column2",
                HeaderText = "ساعت (شروع-پایان)",
                Width = 90,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
            });

            hourlyGrid.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Column3",
                HeaderText = "عنوان",
                Width = 270
            });

            hourlyGrid.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Column4",
                HeaderText = "مکان",
                Width = 150
            });

            // A checkbox column whose value is the entity's IsCompleted. A click on it is routed
            // by HourlyGrid_CellContentClick to ToggleHourlyCompleted.
            hourlyGrid.Columns.Add(new DataGridViewCheckBoxColumn
            {
                Name = "Column5",
                HeaderText = "انجام شده",
                Width = 55,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
            });

            hourlyGrid.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Column6",
                HeaderText = "اولویت",
                Width = 55,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
            });

            // With UseColumnTextForButtonValue, every row's button shows the column Text, so
            // UpdateHourlyGrid never writes a value into Column7 or Column8.
            hourlyGrid.Columns.Add(new DataGridViewButtonColumn
            {
                Name = "Column7",
                HeaderText = "ویرایش",
                Text = "ویرایش",
                UseColumnTextForButtonValue = true,
                Width = 70,
                FlatStyle = FlatStyle.Flat,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
            });

            hourlyGrid.Columns.Add(new DataGridViewButtonColumn
            {
                Name = "Column8",
                HeaderText = "حذف",
                Text = "حذف",
                UseColumnTextForButtonValue = true,
                Width = 60,
                FlatStyle = FlatStyle.Flat,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
            });

            // CellContentClick is raised for clicks on a cell's content, such as the button face
            // or the checkbox, rather than on its empty area.
            hourlyGrid.CellContentClick += HourlyGrid_CellContentClick;
        }

        private void SetupGeneralGrid()
        {
            // Designer columns are removed. Their Names must match the keys used in
            // UpdateGeneralGrid and GeneralGrid_CellContentClick.
            generalGrid.Columns.Clear();
            generalGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;

            // The general grid reuses the hourly Names for the same meanings: Column1 for
            // position, Column3 for title, Column5 for done, Column6 for priority, Column7 for
            // edit and Column8 for delete. Column9 is added for the description.
            generalGrid.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Column1",
                HeaderText = "ردیف",
                Width = 50,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
            });

            generalGrid.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Column3",
                HeaderText = "عنوان",
                Width = 200
            });

            // Receives the description after UpdateGeneralGrid has replaced the stock phrases and
            // shortened it to at most 100 characters.
            generalGrid.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Column9",
                HeaderText = "توضیحات",
                Width = 350
            });

            generalGrid.Columns.Add(new DataGridViewCheckBoxColumn
            {
                Name = "Column5",
                HeaderText = "انجام شده",
                Width = 50,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
            });

            generalGrid.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Column6",
                HeaderText = "اولویت",
                Width = 50,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
            });

            generalGrid.Columns.Add(new DataGridViewButtonColumn
            {
                Name = "Column7",
                HeaderText = "ویرایش",
                Text = "ویرایش",
                UseColumnTextForButtonValue = true,
                Width = 70,
                FlatStyle = FlatStyle.Flat,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
            });

            generalGrid.Columns.Add(new DataGridViewButtonColumn
            {
                Name = "Column8",
                HeaderText = "حذف",
                Text = "حذف",
                UseColumnTextForButtonValue = true,
                Width = 60,
                FlatStyle = FlatStyle.Flat,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
            });

            generalGrid.CellContentClick += GeneralGrid_CellContentClick;
        }

        private void SetupChecksGrid()
        {
            // This grid has no click handler and is a listing only. Its Names must match the keys
            // used in UpdateChecksGrid.
            checksGrid.Columns.Clear();
            checksGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;

            // Rows are added and filled cell by cell in UpdateChecksGrid, and no DataSource is set
            // in this form, so the explicit cell writes supply the values rather than
            // DataPropertyName.
            checksGrid.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Column1",
                DataPropertyName = "Column1",
                HeaderText = "ردیف",
                Width = 50,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
            });

            // Both cheque grids use Column17, Column14 and Column15 for serial, amount and bank,
            // which lets their Update methods share the same cell code.
            checksGrid.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Column17",
                DataPropertyName = "Column17",
                HeaderText = "شماره چک",
                Width = 130,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
            });

            // Holds text, not a number: UpdateChecksGrid writes the amount with digit grouping and
            // the currency name.
            checksGrid.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Column14",
                DataPropertyName = "Column14",
                HeaderText = "مبلغ",
                Width = 140,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
            });

            checksGrid.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Column15",
                DataPropertyName = "Column15",
                HeaderText = "بانک",
                Width = 130
            });

            checksGrid.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Column16",
                DataPropertyName = "Column16",
                HeaderText = "شماره حساب",
                Width = 180
            });

            checksGrid.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Column9",
                DataPropertyName = "Column9",
                HeaderText = "توضیحات",
                Width = 220
            });
        }

        private void SetupCheckRecsGrid()
        {
            // This grid has no click handler and is a listing only. Its Names must match the keys
            // used in UpdateCheckRecsGrid.
            checkRecsGrid.Columns.Clear();
            checkRecsGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;

            checkRecsGrid.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Column1",
                DataPropertyName = "Column1",
                HeaderText = "ردیف",
                Width = 50,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
            });

            checkRecsGrid.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Column17",
                DataPropertyName = "Column17",
                HeaderText = "شماره چک",
                Width = 120,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
            });

            checkRecsGrid.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Column14",
                DataPropertyName = "Column14",
                HeaderText = "مبلغ",
                Width = 140,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
            });

            checkRecsGrid.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Column15",
                DataPropertyName = "Column15",
                HeaderText = "بانک",
                Width = 130
            });

            // Holds one of three status labels that UpdateCheckRecsGrid chooses from
            // CheckRecStatusTypeId.
            checkRecsGrid.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Column18",
                DataPropertyName = "Column18",
                HeaderText = "وضعیت",
                Width = 130,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
            });

            checkRecsGrid.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Column19",
                DataPropertyName = "Column19",
                HeaderText = "صادرکننده",
                Width = 250
            });
        }

        /// <summary>
        /// Called once from the constructor, so each handler here is attached exactly once.
        /// </summary>
        private void SetupEventHandlers()
        {
            // The returned task is discarded, so only the try inside LoadDataAsync handles load
            // errors. The Load event instead goes through RunSafe.
            btnRefresh.Click += (s, e) => _ = LoadDataAsync();
            btnAddHour.Click += BtnAddHour_Click;
            btnAddNote.Click += BtnAddNote_Click;
            btnClose.Click += (s, e) => Close();
            KeyDown += (s, e) =>
            {
                // Escape closes the form and F5 reloads it, matching the key hints on the close
                // and refresh buttons.
                if (e.KeyCode == Keys.Escape) Close();
                if (e.KeyCode == Keys.F5) _ = LoadDataAsync();
            };
        }

        /// <summary>
        /// Loads all data for the day and then redraws. Both note queries share one context, and
        /// the three service calls run after them in order, each awaited before the next starts.
        /// </summary>
        private async Task LoadDataAsync()
        {
            try
            {
                // Both note queries filter on this id, so notes that other users stored for the
                // same day are not listed.
                var userId = Session.Current.UserId;
                // Dropping the time gives midnight. With nextDay this forms the range [date,
                // nextDay), which catches any time on the selected day. For example, 14:20 on the
                // day is in, but midnight of the next day is out.
                var date = _selectedDate.Date;
                var nextDay = date.AddDays(1);

                // A new context is created for each load, so nothing is cached or tracked between
                // reloads. The entities in the lists are detached once it is disposed.
                await using (var context = await _dbContextFactory.CreateDbContextAsync())
                {
                    // Sorting by start time keeps appointments in chronological order in the grid.
                    _hourlyNotes = await context.HourlyNotes
                        .Where(x => x.UserId == userId &&
                                    x.EventDate >= date &&
                                    x.EventDate < nextDay)
                        .OrderBy(x => x.StartTime)
                        .ToListAsync();

                    // Sorting by Id keeps notes in a stable order across reloads.
                    _generalNotes = await context.GeneralNotes
                        .Where(x => x.UserId == userId &&
                                    x.EventDate >= date &&
                                    x.EventDate < nextDay)
                        .OrderBy(x => x.Id)
                        .ToListAsync();

                    // Each service call has its own try. A failure in one of them leaves that list
                    // empty and the occasion blank, without logging or a message. The other lists
                    // and the database results still load.
                    try
                    {
                        // Both bounds are the selected date with its time of day, not the midnight
                        // range used for the notes. The service decides how it matches this
                        // single-day range.
                        _checkPays = await _calendarService.GetDueCheckPaysAsync(_selectedDate, _selectedDate);
                    }
                    catch
                    {
                        _checkPays = new List<CheckPays>();
                    }

                    try
                    {
                        _checkRecs = await _calendarService.GetDueCheckRecsAsync(_selectedDate, _selectedDate);
                    }
                    catch
                    {
                        _checkRecs = new List<CheckRecs>();
                    }

                    try
                    {
                        var events = await _calendarService.GetEventsAsync(date, nextDay);
                        // The service is asked for the same half-open day, and the result is
                        // filtered again to that range. Only the first matching occasion is shown,
                        // so when several fall on the day the rest are dropped.
                        var dayEvent = events.FirstOrDefault(x => x.EventDate >= date && x.EventDate < nextDay);
                        // Both a missing match and a null Title end up as an empty string, which
                        // UpdateUI treats as no occasion.
                        _dayEvent = dayEvent?.Title ?? string.Empty;
                    }
                    catch
                    {
                        _dayEvent = string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures from creating the context, the note queries or disposing the context
                // land here. Service failures do not, because each service call has its own catch.
                AppLogger.LogError(ex, nameof(LoadDataAsync));
                CustomMessageBox.Show("خطا در بارگذاری اطلاعات", "خطا",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // These run even after a failed load, so the grids show whatever the lists hold at
            // that point. That can be a mix of freshly loaded and previous data. They touch
            // controls, so they must run on the UI thread.
            UpdateUI();
            // Each grid method clears its rows before adding, so repeated loads never pile up
            // duplicate rows.
            UpdateHourlyGrid();
            UpdateGeneralGrid();
            UpdateChecksGrid();
            UpdateCheckRecsGrid();
        }

        /// <summary>
        /// Refreshes the date labels, the occasion, the count summary and the four tab captions
        /// from the current fields. It reads no data source itself.
        /// </summary>
        private void UpdateUI()
        {
            lblDate.Text = "تاریخ: " + _persianDate;
            lblDayOfWeek.Text = "روز: " + DateTimeHelper.GetPersianDayOfWeek(_selectedDate);

            // An occasion that is blank or whitespace only hides the label instead of showing an
            // empty line.
            if (!string.IsNullOrWhiteSpace(_dayEvent))
            {
                lblDayEvent.Text = _dayEvent;
                lblDayEvent.Visible = true;
            }
            else
            {
                lblDayEvent.Visible = false;
            }

            // The counts come from the lists just loaded. A list whose call failed shows 0 here.
            lblCheckRecsCount.Text = $"ساعتی: {_hourlyNotes.Count}    |    یادداشت: {_generalNotes.Count}    |    چک وصول: {_checkPays.Count}    |    چک پرداخت: {_checkRecs.Count}";

            // Each tab caption carries its list count after a bullet, replacing the zero counts
            // set in InitializeComponent.
            tabHourlyNotes.Text = $"رویدادهای زمانبندی ساعتی • {_hourlyNotes.Count}";
            tabGeneralNotes.Text = $"  یادداشت ها • {_generalNotes.Count}";
            tabChecks.Text = $"   چک های وصول • {_checkPays.Count}";
            tabCheckRecs.Text = $"   چک های پرداخت • {_checkRecs.Count}";
        }

        /// <summary>
        /// Rebuilds the appointment grid from _hourlyNotes in list order, which is start-time order
        /// from the query.
        /// </summary>
        private void UpdateHourlyGrid()
        {
            hourlyGrid.Rows.Clear();
            // Row numbers start at 1 and follow list order, so they are display positions that
            // shift when a note is added or removed.
            int row = 1;
            foreach (var n in _hourlyNotes)
            {
                // Rows.Add with no arguments creates one empty row shaped by the grid's columns
                // and returns its index. The cells are then filled by column Name.
                var rowIndex = hourlyGrid.Rows.Add();
                var r = hourlyGrid.Rows[rowIndex];

                r.Cells["Column1"].Value = row.ToString();
                // The escaped colon keeps the format valid for TimeSpan values, which reject a
                // bare colon. For example, 09:30 to 10:15 shows as "09:30-10:15".
                r.Cells["Column2"].Value = $"{n.StartTime:hh\\:mm}-{n.EndTime:hh\\:mm}";
                // A null title or location becomes an empty string, so the cell shows blank.
                r.Cells["Column3"].Value = n.Title ?? string.Empty;
                r.Cells["Column4"].Value = n.Location ?? string.Empty;
                // The same IsCompleted value drives both the checkbox here and the row tint below.
                r.Cells["Column5"].Value = n.IsCompleted;
                // Priority 3, 2 and 1 map to high, medium and low. Any other value, including 0,
                // leaves the cell blank.
                r.Cells["Column6"].Value = n.Priority switch { 3 => "بالا", 2 => "متوسط", 1 => "پایین", _ => "" };
                // Only completed rows are tinted. Clearing the rows first guarantees that no stale
                // tint survives when a note is un-completed.
                if (n.IsCompleted)
                    r.DefaultCellStyle.BackColor = Session.CurrentTheme.SuccessBackColor;
                // The click handlers read the entity back from Tag, so Tag must hold a HourlyNotes
                // instance or clicks on the row are ignored.
                r.Tag = n;
                row++;
            }
        }

        /// <summary>
        /// Follows the same pattern as UpdateHourlyGrid over _generalNotes, which is in Id order.
        /// It adds a note-type prefix to the title and cleans the description.
        /// </summary>
        private void UpdateGeneralGrid()
        {
            generalGrid.Rows.Clear();
            int row = 1;
            foreach (var n in _generalNotes)
            {
                var rowIndex = generalGrid.Rows.Add();
                var r = generalGrid.Rows[rowIndex];

                r.Cells["Column1"].Value = row.ToString();
                // NoteType 1 and 2 get cheque prefixes. Every other value, including 0, is
                // labelled as a plain note.
                string prefix = n.NoteType switch { 1 => "چک پرداخت - ", 2 => "چک وصول - ", _ => "یادداشت - " };
                // A null Title concatenates as an empty string, which leaves only the prefix in
                // the cell.
                r.Cells["Column3"].Value = prefix + n.Title;

                var desc = n.Description ?? string.Empty;
                // Stock phrases and the note prefix are each replaced by a space before measuring
                // length. This keeps the description from repeating the title prefix.
                desc = desc.Replace("قابل پرداخت از این چک", " ").Replace("قابل وصول از این چک", " ").Replace("یادداشت - ", " ");
                // Cutting to 97 characters and adding "..." caps the text at exactly 100. For
                // example, a 150-character description becomes 97 characters plus the ellipsis,
                // and one of exactly 100 is left whole.
                if (desc.Length > 100) desc = desc.Substring(0, 97) + "...";
                r.Cells["Column9"].Value = desc;
                r.Cells["Column5"].Value = n.IsCompleted;
                r.Cells["Column6"].Value = n.Priority switch { 3 => "بالا", 2 => "متوسط", 1 => "پایین", _ => "" };
                if (n.IsCompleted)
                    r.DefaultCellStyle.BackColor = Session.CurrentTheme.SuccessBackColor;
                // Tag holds the GeneralNotes entity that GeneralGrid_CellContentClick casts back
                // to.
                r.Tag = n;
                row++;
            }
        }

        /// <summary>
        /// Fills the first cheque tab from _checkPays in the order the service returned them.
        /// </summary>
        private void UpdateChecksGrid()
        {
            checksGrid.Rows.Clear();
            // The currency name is read once per rebuild and appended to every amount in this
            // grid.
            var currency = AppSettingsHolder.GetCurrencyName();

            int row = 1;
            foreach (var c in _checkPays)
            {
                var rowIndex = checksGrid.Rows.Add();
                var r = checksGrid.Rows[rowIndex];

                r.Cells["Column1"].Value = row.ToString();
                r.Cells["Column17"].Value = c.SerialNumber ?? string.Empty;
                // "#,0" groups thousands and rounds off any fraction. For example, 1234567 shows
                // as "1,234,567" followed by the currency name; the separator depends on the
                // current culture.
                r.Cells["Column14"].Value = $"{c.Amount:#,0} {currency}";
                r.Cells["Column15"].Value = c.BankName ?? string.Empty;
                r.Cells["Column16"].Value = c.BankAccountNumber ?? string.Empty;
                r.Cells["Column9"].Value = c.Description ?? string.Empty;
                r.Tag = c;
                row++;
            }
        }

        /// <summary>
        /// Fills the second cheque tab from _checkRecs in service order. Serial, amount and bank
        /// use the same formatting as UpdateChecksGrid, with a status and an issuer added.
        /// </summary>
        private void UpdateCheckRecsGrid()
        {
            checkRecsGrid.Rows.Clear();
            var currency = AppSettingsHolder.GetCurrencyName();

            int row = 1;
            foreach (var c in _checkRecs)
            {
                var rowIndex = checkRecsGrid.Rows.Add();
                var r = checkRecsGrid.Rows[rowIndex];

                r.Cells["Column1"].Value = row.ToString();
                // Null serial, bank and issuer values fall back to empty strings, so those cells
                // show blank.
                r.Cells["Column17"].Value = c.SerialNumber ?? string.Empty;
                r.Cells["Column14"].Value = $"{c.Amount:#,0} {currency}";
                r.Cells["Column15"].Value = c.BankName ?? string.Empty;
                // Only Received and BankDeposited get their own label. Every other id shares the fallback
                // label.
                r.Cells["Column18"].Value = c.CheckRecStatusTypeId == (long)AppEnums.CheckRecStatusEnum.Received ? "در گردش" : c.CheckRecStatusTypeId == (long)AppEnums.CheckRecStatusEnum.BankDeposited ? "واریز شده" : "سایر";
                r.Cells["Column19"].Value = c.Issuer ?? string.Empty;
                r.Tag = c;
                row++;
            }
        }

        /// <summary>
        /// Routes a click on an hourly row to edit, delete or toggle, based on the Name of the
        /// clicked column. Clicks on any other column do nothing.
        /// </summary>
        private void HourlyGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // A negative row index means the header was clicked.
            if (e.RowIndex < 0) return;
            var note = hourlyGrid.Rows[e.RowIndex].Tag as HourlyNotes;
            if (note == null) return;

            // Actions are chosen by column Name, not position, so adding or moving columns in
            // SetupHourlyGrid does not shift which column edits, deletes or ticks.
            var columnName = hourlyGrid.Columns[e.ColumnIndex].Name;

            if (columnName == "Column7") // ویرایش
            {
                // The editor receives the cached entity. The grid reloads only when the editor
                // returns OK.
                using var form = new FrmHourlyNoteEditor(note, _dbContextFactory);
                // ShowDialog blocks until the editor closes. Any result other than OK, such as
                // cancel, leaves the grid as it is.
                if (form.ShowDialog() == DialogResult.OK)
                    _ = LoadDataAsync();
            }
            else if (columnName == "Column8") // حذف
            {
                // Nothing is deleted unless the user answers Yes.
                if (CustomMessageBox.Show($"حذف '{note.Title}'؟", "تأیید",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    try
                    {
                        // This handler is not async, so CreateDbContext, Find and SaveChanges run
                        // synchronously on the UI thread.
                        using var context = _dbContextFactory.CreateDbContext();
                        // The row is fetched again by Id in a fresh context. If it is already
                        // gone, nothing is removed, but the grid still reloads so the missing row
                        // disappears.
                        var item = context.HourlyNotes.Find(note.Id);
                        if (item != null)
                        {
                            context.HourlyNotes.Remove(item);
                            // If SaveChanges throws, the catch below logs and reports the error,
                            // and the reload after it is skipped.
                            context.SaveChanges();
                        }
                        // LoadDataAsync catches its own load errors, which is why the returned
                        // task is discarded.
                        _ = LoadDataAsync();
                    }
                    catch (Exception ex)
                    {
                        AppLogger.LogError(ex, "DeleteHourlyNote");
                        CustomMessageBox.Show("خطا در حذف", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            else if (columnName == "Column5") // انجام شده
            {
                // The grid is read-only, so clicking the checkbox does not change the cell. The
                // new state is derived from the cached entity, saved, and then shown through the
                // reload.
                var newStatus = !note.IsCompleted;
                // Only the Id is passed, so the toggle method writes to a row freshly read in its
                // own context, not to the cached entity.
                ToggleHourlyCompleted(note.Id, newStatus);
            }
        }

        /// <summary>
        /// Applies the same dispatch as HourlyGrid_CellContentClick to general notes and their
        /// editor.
        /// </summary>
        private void GeneralGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // A negative row index means the header was clicked.
            if (e.RowIndex < 0) return;
            var note = generalGrid.Rows[e.RowIndex].Tag as GeneralNotes;
            if (note == null) return;

            // Actions are chosen by column Name. These names match the hourly grid, so both
            // handlers test the same strings.
            var columnName = generalGrid.Columns[e.ColumnIndex].Name;

            if (columnName == "Column7") // ویرایش
            {
                using var form = new FrmGeneralNoteEditor(note, _dbContextFactory);
                if (form.ShowDialog() == DialogResult.OK)
                    _ = LoadDataAsync();
            }
            else if (columnName == "Column8") // حذف
            {
                if (CustomMessageBox.Show($"حذف '{note.Title}'؟", "تأیید",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    try
                    {
                        using var context = _dbContextFactory.CreateDbContext();
                        // If another path has already deleted the note, Find returns null and only
                        // the reload runs.
                        var item = context.GeneralNotes.Find(note.Id);
                        if (item != null)
                        {
                            context.GeneralNotes.Remove(item);
                            // If SaveChanges throws, the catch logs the error under
                            // DeleteGeneralNote and the grid is not reloaded.
                            context.SaveChanges();
                        }
                        _ = LoadDataAsync();
                    }
                    catch (Exception ex)
                    {
                        AppLogger.LogError(ex, "DeleteGeneralNote");
                        CustomMessageBox.Show("خطا در حذف", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            else if (columnName == "Column5") // انجام شده
            {
                // The toggle works the same way as for hourly notes: the state is flipped from the
                // cached entity, not from the cell.
                var newStatus = !note.IsCompleted;
                ToggleGeneralCompleted(note.Id, newStatus);
            }
        }

        /// <summary>
        /// Opens the hourly editor in create mode, with a null entity, and reloads only if it
        /// returns OK.
        /// </summary>
        private void BtnAddHour_Click(object sender, EventArgs e)
        {
            using var form = new FrmHourlyNoteEditor(null, _dbContextFactory);
            // The editor needs both the Persian text date and the DateTime so that a new
            // appointment lands on this day.
            form.Fdate = _persianDate;
            form.EventDate = _selectedDate;
            if (form.ShowDialog() == DialogResult.OK)
                _ = LoadDataAsync();
        }

        private void BtnAddNote_Click(object sender, EventArgs e)
        {
            // This is the create-mode counterpart for general notes. A null entity tells the
            // editor to add rather than edit.
            using var form = new FrmGeneralNoteEditor(null, _dbContextFactory);
            // The editor needs both the Persian text date and the DateTime so that a new note
            // lands on this day.
            form.Fdate = _persianDate;
            form.EventDate = _selectedDate;
            if (form.ShowDialog() == DialogResult.OK)
                _ = LoadDataAsync();
        }

        /// <summary>
        /// Saves the completed flag for one appointment by Id in its own context, then reloads the
        /// whole form.
        /// </summary>
        private void ToggleHourlyCompleted(long id, bool isCompleted)
        {
            try
            {
                using var context = _dbContextFactory.CreateDbContext();
                // Find checks the context's tracked entities before querying by key. The context
                // was just created and tracks nothing, so this always goes to the database.
                var item = context.HourlyNotes.Find(id);
                if (item != null)
                {
                    item.IsCompleted = isCompleted;
                    // Completing a note stamps it with the local time, and un-completing clears
                    // the stamp, so CompletedDate is non-null only while IsCompleted is true.
                    item.CompletedDate = isCompleted ? DateTime.Now : null;
                    context.SaveChanges();
                    // The grid reloads only when the row was found. If it was not, the grid keeps
                    // showing the old state.
                    _ = LoadDataAsync();
                }
            }
            catch (Exception ex)
            {
                // Errors from the context, Find or SaveChanges are logged under this method's name
                // and shown as a message. The grid keeps its previous content.
                AppLogger.LogError(ex, "ToggleHourlyCompleted");
                CustomMessageBox.Show("خطا در تغییر وضعیت", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Does the same as ToggleHourlyCompleted, but for GeneralNotes.
        /// </summary>
        private void ToggleGeneralCompleted(long id, bool isCompleted)
        {
            try
            {
                using var context = _dbContextFactory.CreateDbContext();
                var item = context.GeneralNotes.Find(id);
                if (item != null)
                {
                    item.IsCompleted = isCompleted;
                    // Completing a note stamps it with the local time, and un-completing clears
                    // the stamp, so CompletedDate is non-null only while IsCompleted is true.
                    item.CompletedDate = isCompleted ? DateTime.Now : null;
                    context.SaveChanges();
                    // The grid reloads only when the row was found. If it was not, the grid keeps
                    // showing the old state.
                    _ = LoadDataAsync();
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "ToggleGeneralCompleted");
                CustomMessageBox.Show("خطا در تغییر وضعیت", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs both for explicit disposal and during finalization. Only the explicit path touches
        /// components, and base.Dispose is called in either case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // This disposes the designer container, and the base class then disposes the
                // controls.
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a three-row TableLayoutPanel: a fixed 35-pixel date strip, a tab control that
        /// fills the rest, and a fixed 40-pixel button bar. All four grids are created read-only,
        /// single-select and full-row-select, with no user-added rows, and the Setup methods later
        /// replace their columns. UpdateUI replaces the date, day-of-week, count and tab texts set
        /// here on each load. The close button is the AcceptButton, so Enter closes the form just
        /// as Escape does.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle8 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle9 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle10 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle11 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle12 = new DataGridViewCellStyle();
            mainTablePanel = new TableLayoutPanel();
            datePanel = new Panel();
            lblDayEvent = new Label();
            lblDayOfWeek = new Label();
            lblDate = new Label();
            tabControl = new CustomTabControl();
            tabHourlyNotes = new TabPage();
            hourlyGrid = new DataGridViewTotals();
            hourlyTopPanel = new Panel();
            btnAddHour = new Button();
            tabGeneralNotes = new TabPage();
            generalGrid = new DataGridViewTotals();
            generalTopPanel = new Panel();
            btnAddNote = new Button();
            tabChecks = new TabPage();
            checksGrid = new DataGridViewTotals();
            tabCheckRecs = new TabPage();
            checkRecsGrid = new DataGridViewTotals();
            bottomPanel = new Panel();
            lblCheckRecsCount = new Label();
            btnRefresh = new Button();
            btnClose = new Button();
            mainTablePanel.SuspendLayout();
            datePanel.SuspendLayout();
            tabControl.SuspendLayout();
            tabHourlyNotes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)hourlyGrid).BeginInit();
            hourlyTopPanel.SuspendLayout();
            tabGeneralNotes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)generalGrid).BeginInit();
            generalTopPanel.SuspendLayout();
            tabChecks.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)checksGrid).BeginInit();
            tabCheckRecs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)checkRecsGrid).BeginInit();
            bottomPanel.SuspendLayout();
            SuspendLayout();
            // 
            // mainTablePanel
            // 
            mainTablePanel.BackColor = Color.FromArgb(235, 242, 244);
            mainTablePanel.ColumnCount = 1;
            mainTablePanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            mainTablePanel.Controls.Add(datePanel, 0, 0);
            mainTablePanel.Controls.Add(tabControl, 0, 1);
            mainTablePanel.Controls.Add(bottomPanel, 0, 2);
            mainTablePanel.Dock = DockStyle.Fill;
            mainTablePanel.Font = new Font("Tahoma", 9.2F);
            mainTablePanel.ForeColor = Color.FromArgb(26, 46, 53);
            mainTablePanel.Location = new Point(0, 0);
            mainTablePanel.Name = "mainTablePanel";
            mainTablePanel.Padding = new Padding(5);
            mainTablePanel.RowCount = 3;
            mainTablePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            mainTablePanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            mainTablePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            mainTablePanel.Size = new Size(900, 500);
            mainTablePanel.TabIndex = 0;
            // 
            // datePanel
            // 
            datePanel.BackColor = Color.FromArgb(235, 242, 244);
            datePanel.Controls.Add(lblDayEvent);
            datePanel.Controls.Add(lblDayOfWeek);
            datePanel.Controls.Add(lblDate);
            datePanel.Dock = DockStyle.Fill;
            datePanel.Font = new Font("Tahoma", 9.2F);
            datePanel.ForeColor = Color.FromArgb(26, 46, 53);
            datePanel.Location = new Point(5, 5);
            datePanel.Margin = new Padding(0);
            datePanel.Name = "datePanel";
            datePanel.RightToLeft = RightToLeft.Yes;
            datePanel.Size = new Size(890, 35);
            datePanel.TabIndex = 0;
            // 
            // lblDayEvent
            // 
            lblDayEvent.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblDayEvent.BackColor = Color.Transparent;
            lblDayEvent.Font = new Font("Tahoma", 9.2F);
            lblDayEvent.ForeColor = Color.FromArgb(26, 46, 53);
            lblDayEvent.Location = new Point(31, 6);
            lblDayEvent.Name = "lblDayEvent";
            lblDayEvent.Size = new Size(647, 21);
            lblDayEvent.TabIndex = 2;
            lblDayEvent.Text = "رویداد تقویم";
            lblDayEvent.Visible = false;
            // 
            // lblDayOfWeek
            // 
            lblDayOfWeek.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblDayOfWeek.BackColor = Color.Transparent;
            lblDayOfWeek.Font = new Font("Tahoma", 9.2F);
            lblDayOfWeek.ForeColor = Color.FromArgb(26, 46, 53);
            lblDayOfWeek.Location = new Point(684, 6);
            lblDayOfWeek.Name = "lblDayOfWeek";
            lblDayOfWeek.Size = new Size(73, 21);
            lblDayOfWeek.TabIndex = 1;
            lblDayOfWeek.Text = "روز: شنبه";
            lblDayOfWeek.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblDate
            // 
            lblDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblDate.BackColor = Color.Transparent;
            lblDate.Font = new Font("Tahoma", 9.2F);
            lblDate.ForeColor = Color.FromArgb(26, 46, 53);
            lblDate.Location = new Point(763, 6);
            lblDate.Name = "lblDate";
            lblDate.Size = new Size(118, 21);
            lblDate.TabIndex = 0;
            lblDate.Text = "تاریخ: 1403/01/01";
            lblDate.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tabControl
            // 
            tabControl.Controls.Add(tabHourlyNotes);
            tabControl.Controls.Add(tabGeneralNotes);
            tabControl.Controls.Add(tabChecks);
            tabControl.Controls.Add(tabCheckRecs);
            tabControl.Dock = DockStyle.Fill;
            tabControl.DrawMode = TabDrawMode.OwnerDrawFixed;
            tabControl.Font = new Font("Tahoma", 9.2F);
            tabControl.ForeColor = Color.FromArgb(26, 46, 53);
            tabControl.ItemSize = new Size(160, 32);
            tabControl.Location = new Point(5, 40);
            tabControl.Margin = new Padding(0);
            tabControl.MaxTabWidth = 160;
            tabControl.Name = "tabControl";
            tabControl.Padding = new Point(0, 0);
            tabControl.RightToLeft = RightToLeft.Yes;
            tabControl.RightToLeftLayout = true;
            tabControl.SelectedIndex = 0;
            tabControl.Size = new Size(890, 415);
            tabControl.SizeMode = TabSizeMode.Fixed;
            tabControl.TabIndex = 1;
            // 
            // tabHourlyNotes
            // 
            tabHourlyNotes.BackColor = Color.FromArgb(235, 242, 244);
            tabHourlyNotes.Controls.Add(hourlyGrid);
            tabHourlyNotes.Controls.Add(hourlyTopPanel);
            tabHourlyNotes.Font = new Font("Tahoma", 9.2F);
            tabHourlyNotes.ForeColor = Color.FromArgb(26, 46, 53);
            tabHourlyNotes.Location = new Point(0, 32);
            tabHourlyNotes.Name = "tabHourlyNotes";
            tabHourlyNotes.Padding = new Padding(5);
            tabHourlyNotes.RightToLeft = RightToLeft.Yes;
            tabHourlyNotes.Size = new Size(890, 383);
            tabHourlyNotes.TabIndex = 0;
            tabHourlyNotes.Text = "رویدادهای زمانبندی ساعتی • 0";
            // 
            // hourlyGrid
            // 
            hourlyGrid.AllowUserToAddRows = false;
            hourlyGrid.AllowUserToDeleteRows = false;
            hourlyGrid.AllowUserToOrderColumns = true;
            hourlyGrid.AllowUserToResizeRows = false;
            hourlyGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            hourlyGrid.BackgroundColor = Color.FromArgb(168, 203, 216);
            hourlyGrid.BorderStyle = BorderStyle.None;
            hourlyGrid.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle1.Font = new Font("Tahoma", 8.28F, FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = Color.FromArgb(128, 169, 185);
            dataGridViewCellStyle1.SelectionForeColor = Color.Black;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            hourlyGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            hourlyGrid.ColumnHeadersHeight = 32;
            hourlyGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Window;
            dataGridViewCellStyle2.Font = new Font("Tahoma", 9.2F);
            dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = Color.FromArgb(115, 206, 225);
            dataGridViewCellStyle2.SelectionForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            hourlyGrid.DefaultCellStyle = dataGridViewCellStyle2;
            hourlyGrid.EnableHeadersVisualStyles = false;
            hourlyGrid.Font = new Font("Tahoma", 9.2F);
            hourlyGrid.Location = new Point(8, 50);
            hourlyGrid.MultiSelect = false;
            hourlyGrid.Name = "hourlyGrid";
            hourlyGrid.ReadOnly = true;
            hourlyGrid.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle3.Font = new Font("Tahoma", 9.2F);
            dataGridViewCellStyle3.ForeColor = Color.Black;
            dataGridViewCellStyle3.SelectionBackColor = Color.FromArgb(128, 169, 185);
            dataGridViewCellStyle3.SelectionForeColor = Color.Black;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            hourlyGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            hourlyGrid.RowHeadersVisible = false;
            hourlyGrid.RowHeadersWidth = 15;
            hourlyGrid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            hourlyGrid.RowTemplate.Height = 32;
            hourlyGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            hourlyGrid.Size = new Size(874, 325);
            hourlyGrid.TabIndex = 1;
            hourlyGrid.TotalRowBackColor = Color.Empty;
            hourlyGrid.TotalRowFont = new Font("Tahoma", 9.2F);
            hourlyGrid.TotalRowForeColor = Color.Empty;
            hourlyGrid.TotalRowHeight = 25;
            // 
            // hourlyTopPanel
            // 
            hourlyTopPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            hourlyTopPanel.BackColor = Color.FromArgb(235, 242, 244);
            hourlyTopPanel.Controls.Add(btnAddHour);
            hourlyTopPanel.Font = new Font("Tahoma", 9.2F);
            hourlyTopPanel.ForeColor = Color.FromArgb(26, 46, 53);
            hourlyTopPanel.Location = new Point(8, 8);
            hourlyTopPanel.Name = "hourlyTopPanel";
            hourlyTopPanel.Size = new Size(874, 36);
            hourlyTopPanel.TabIndex = 0;
            // 
            // btnAddHour
            // 
            btnAddHour.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnAddHour.BackColor = Color.FromArgb(168, 203, 216);
            btnAddHour.FlatAppearance.BorderSize = 0;
            btnAddHour.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnAddHour.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnAddHour.FlatStyle = FlatStyle.Flat;
            btnAddHour.Font = new Font("Tahoma", 9.2F);
            btnAddHour.ForeColor = Color.FromArgb(26, 46, 53);
            btnAddHour.Location = new Point(786, 4);
            btnAddHour.Name = "btnAddHour";
            btnAddHour.Size = new Size(85, 27);
            btnAddHour.TabIndex = 0;
            btnAddHour.Text = "بروزرسانی";
            btnAddHour.UseVisualStyleBackColor = false;
            // 
            // tabGeneralNotes
            // 
            tabGeneralNotes.BackColor = Color.FromArgb(235, 242, 244);
            tabGeneralNotes.Controls.Add(generalGrid);
            tabGeneralNotes.Controls.Add(generalTopPanel);
            tabGeneralNotes.Font = new Font("Tahoma", 9.2F);
            tabGeneralNotes.ForeColor = Color.FromArgb(26, 46, 53);
            tabGeneralNotes.Location = new Point(0, 32);
            tabGeneralNotes.Name = "tabGeneralNotes";
            tabGeneralNotes.Padding = new Padding(5);
            tabGeneralNotes.RightToLeft = RightToLeft.Yes;
            tabGeneralNotes.Size = new Size(890, 383);
            tabGeneralNotes.TabIndex = 1;
            tabGeneralNotes.Text = "یادداشت ها • 0";
            // 
            // generalGrid
            // 
            generalGrid.AllowUserToAddRows = false;
            generalGrid.AllowUserToDeleteRows = false;
            generalGrid.AllowUserToOrderColumns = true;
            generalGrid.AllowUserToResizeRows = false;
            generalGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            generalGrid.BackgroundColor = Color.FromArgb(168, 203, 216);
            generalGrid.BorderStyle = BorderStyle.None;
            generalGrid.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle4.Font = new Font("Tahoma", 8.28F, FontStyle.Bold);
            dataGridViewCellStyle4.ForeColor = Color.Black;
            dataGridViewCellStyle4.SelectionBackColor = Color.FromArgb(128, 169, 185);
            dataGridViewCellStyle4.SelectionForeColor = Color.Black;
            dataGridViewCellStyle4.WrapMode = DataGridViewTriState.True;
            generalGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            generalGrid.ColumnHeadersHeight = 32;
            generalGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = SystemColors.Window;
            dataGridViewCellStyle5.Font = new Font("Tahoma", 9.2F);
            dataGridViewCellStyle5.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle5.SelectionBackColor = Color.FromArgb(115, 206, 225);
            dataGridViewCellStyle5.SelectionForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle5.WrapMode = DataGridViewTriState.False;
            generalGrid.DefaultCellStyle = dataGridViewCellStyle5;
            generalGrid.EnableHeadersVisualStyles = false;
            generalGrid.Font = new Font("Tahoma", 9.2F);
            generalGrid.Location = new Point(8, 50);
            generalGrid.MultiSelect = false;
            generalGrid.Name = "generalGrid";
            generalGrid.ReadOnly = true;
            generalGrid.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle6.BackColor = Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle6.Font = new Font("Tahoma", 9.2F);
            dataGridViewCellStyle6.ForeColor = Color.Black;
            dataGridViewCellStyle6.SelectionBackColor = Color.FromArgb(128, 169, 185);
            dataGridViewCellStyle6.SelectionForeColor = Color.Black;
            dataGridViewCellStyle6.WrapMode = DataGridViewTriState.True;
            generalGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
            generalGrid.RowHeadersVisible = false;
            generalGrid.RowHeadersWidth = 15;
            generalGrid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            generalGrid.RowTemplate.Height = 32;
            generalGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            generalGrid.Size = new Size(874, 325);
            generalGrid.TabIndex = 1;
            generalGrid.TotalRowBackColor = Color.Empty;
            generalGrid.TotalRowFont = new Font("Tahoma", 9.2F);
            generalGrid.TotalRowForeColor = Color.Empty;
            generalGrid.TotalRowHeight = 25;
            // 
            // generalTopPanel
            // 
            generalTopPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            generalTopPanel.BackColor = Color.FromArgb(235, 242, 244);
            generalTopPanel.Controls.Add(btnAddNote);
            generalTopPanel.Font = new Font("Tahoma", 9.2F);
            generalTopPanel.ForeColor = Color.FromArgb(26, 46, 53);
            generalTopPanel.Location = new Point(8, 8);
            generalTopPanel.Name = "generalTopPanel";
            generalTopPanel.Size = new Size(874, 36);
            generalTopPanel.TabIndex = 0;
            // 
            // btnAddNote
            // 
            btnAddNote.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnAddNote.BackColor = Color.FromArgb(168, 203, 216);
            btnAddNote.FlatAppearance.BorderSize = 0;
            btnAddNote.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnAddNote.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnAddNote.FlatStyle = FlatStyle.Flat;
            btnAddNote.Font = new Font("Tahoma", 9.2F);
            btnAddNote.ForeColor = Color.FromArgb(26, 46, 53);
            btnAddNote.Location = new Point(786, 4);
            btnAddNote.Name = "btnAddNote";
            btnAddNote.Size = new Size(85, 27);
            btnAddNote.TabIndex = 0;
            btnAddNote.Text = "بروزرسانی";
            btnAddNote.UseVisualStyleBackColor = false;
            // 
            // tabChecks
            // 
            tabChecks.BackColor = Color.FromArgb(235, 242, 244);
            tabChecks.Controls.Add(checksGrid);
            tabChecks.Font = new Font("Tahoma", 9.2F);
            tabChecks.ForeColor = Color.FromArgb(26, 46, 53);
            tabChecks.Location = new Point(0, 32);
            tabChecks.Name = "tabChecks";
            tabChecks.Padding = new Padding(5);
            tabChecks.RightToLeft = RightToLeft.Yes;
            tabChecks.Size = new Size(890, 383);
            tabChecks.TabIndex = 2;
            tabChecks.Text = "چک های وصول • 0";
            // 
            // checksGrid
            // 
            checksGrid.AllowUserToAddRows = false;
            checksGrid.AllowUserToDeleteRows = false;
            checksGrid.AllowUserToOrderColumns = true;
            checksGrid.AllowUserToResizeRows = false;
            checksGrid.BackgroundColor = Color.FromArgb(168, 203, 216);
            checksGrid.BorderStyle = BorderStyle.None;
            checksGrid.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle7.BackColor = Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle7.Font = new Font("Tahoma", 8.28F, FontStyle.Bold);
            dataGridViewCellStyle7.ForeColor = Color.Black;
            dataGridViewCellStyle7.SelectionBackColor = Color.FromArgb(128, 169, 185);
            dataGridViewCellStyle7.SelectionForeColor = Color.Black;
            dataGridViewCellStyle7.WrapMode = DataGridViewTriState.True;
            checksGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle7;
            checksGrid.ColumnHeadersHeight = 32;
            checksGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle8.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle8.BackColor = SystemColors.Window;
            dataGridViewCellStyle8.Font = new Font("Tahoma", 9.2F);
            dataGridViewCellStyle8.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle8.SelectionBackColor = Color.FromArgb(115, 206, 225);
            dataGridViewCellStyle8.SelectionForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle8.WrapMode = DataGridViewTriState.False;
            checksGrid.DefaultCellStyle = dataGridViewCellStyle8;
            checksGrid.Dock = DockStyle.Fill;
            checksGrid.EnableHeadersVisualStyles = false;
            checksGrid.Font = new Font("Tahoma", 9.2F);
            checksGrid.Location = new Point(5, 5);
            checksGrid.MultiSelect = false;
            checksGrid.Name = "checksGrid";
            checksGrid.ReadOnly = true;
            checksGrid.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle9.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle9.BackColor = Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle9.Font = new Font("Tahoma", 9.2F);
            dataGridViewCellStyle9.ForeColor = Color.Black;
            dataGridViewCellStyle9.SelectionBackColor = Color.FromArgb(128, 169, 185);
            dataGridViewCellStyle9.SelectionForeColor = Color.Black;
            dataGridViewCellStyle9.WrapMode = DataGridViewTriState.True;
            checksGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle9;
            checksGrid.RowHeadersVisible = false;
            checksGrid.RowHeadersWidth = 15;
            checksGrid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            checksGrid.RowTemplate.Height = 32;
            checksGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            checksGrid.Size = new Size(880, 373);
            checksGrid.TabIndex = 0;
            checksGrid.TotalRowBackColor = Color.Empty;
            checksGrid.TotalRowFont = new Font("Tahoma", 9.2F);
            checksGrid.TotalRowForeColor = Color.Empty;
            checksGrid.TotalRowHeight = 25;
            // 
            // tabCheckRecs
            // 
            tabCheckRecs.BackColor = Color.FromArgb(235, 242, 244);
            tabCheckRecs.Controls.Add(checkRecsGrid);
            tabCheckRecs.Font = new Font("Tahoma", 9.2F);
            tabCheckRecs.ForeColor = Color.FromArgb(26, 46, 53);
            tabCheckRecs.Location = new Point(0, 32);
            tabCheckRecs.Name = "tabCheckRecs";
            tabCheckRecs.Padding = new Padding(5);
            tabCheckRecs.RightToLeft = RightToLeft.Yes;
            tabCheckRecs.Size = new Size(890, 383);
            tabCheckRecs.TabIndex = 3;
            tabCheckRecs.Text = "چک های پرداخت • 0";
            // 
            // checkRecsGrid
            // 
            checkRecsGrid.AllowUserToAddRows = false;
            checkRecsGrid.AllowUserToDeleteRows = false;
            checkRecsGrid.AllowUserToOrderColumns = true;
            checkRecsGrid.AllowUserToResizeRows = false;
            checkRecsGrid.BackgroundColor = Color.FromArgb(168, 203, 216);
            checkRecsGrid.BorderStyle = BorderStyle.None;
            checkRecsGrid.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            dataGridViewCellStyle10.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle10.BackColor = Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle10.Font = new Font("Tahoma", 8.28F, FontStyle.Bold);
            dataGridViewCellStyle10.ForeColor = Color.Black;
            dataGridViewCellStyle10.SelectionBackColor = Color.FromArgb(128, 169, 185);
            dataGridViewCellStyle10.SelectionForeColor = Color.Black;
            dataGridViewCellStyle10.WrapMode = DataGridViewTriState.True;
            checkRecsGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle10;
            checkRecsGrid.ColumnHeadersHeight = 32;
            checkRecsGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle11.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle11.BackColor = SystemColors.Window;
            dataGridViewCellStyle11.Font = new Font("Tahoma", 9.2F);
            dataGridViewCellStyle11.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle11.SelectionBackColor = Color.FromArgb(115, 206, 225);
            dataGridViewCellStyle11.SelectionForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle11.WrapMode = DataGridViewTriState.False;
            checkRecsGrid.DefaultCellStyle = dataGridViewCellStyle11;
            checkRecsGrid.Dock = DockStyle.Fill;
            checkRecsGrid.EnableHeadersVisualStyles = false;
            checkRecsGrid.Font = new Font("Tahoma", 9.2F);
            checkRecsGrid.Location = new Point(5, 5);
            checkRecsGrid.MultiSelect = false;
            checkRecsGrid.Name = "checkRecsGrid";
            checkRecsGrid.ReadOnly = true;
            checkRecsGrid.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle12.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle12.BackColor = Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle12.Font = new Font("Tahoma", 9.2F);
            dataGridViewCellStyle12.ForeColor = Color.Black;
            dataGridViewCellStyle12.SelectionBackColor = Color.FromArgb(128, 169, 185);
            dataGridViewCellStyle12.SelectionForeColor = Color.Black;
            dataGridViewCellStyle12.WrapMode = DataGridViewTriState.True;
            checkRecsGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle12;
            checkRecsGrid.RowHeadersVisible = false;
            checkRecsGrid.RowHeadersWidth = 15;
            checkRecsGrid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            checkRecsGrid.RowTemplate.Height = 32;
            checkRecsGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            checkRecsGrid.Size = new Size(880, 373);
            checkRecsGrid.TabIndex = 0;
            checkRecsGrid.TotalRowBackColor = Color.Empty;
            checkRecsGrid.TotalRowFont = new Font("Tahoma", 9.2F);
            checkRecsGrid.TotalRowForeColor = Color.Empty;
            checkRecsGrid.TotalRowHeight = 25;
            // 
            // bottomPanel
            // 
            bottomPanel.BackColor = Color.FromArgb(235, 242, 244);
            bottomPanel.Controls.Add(lblCheckRecsCount);
            bottomPanel.Controls.Add(btnRefresh);
            bottomPanel.Controls.Add(btnClose);
            bottomPanel.Dock = DockStyle.Fill;
            bottomPanel.Font = new Font("Tahoma", 9.2F);
            bottomPanel.ForeColor = Color.FromArgb(26, 46, 53);
            bottomPanel.Location = new Point(5, 455);
            bottomPanel.Margin = new Padding(0);
            bottomPanel.Name = "bottomPanel";
            bottomPanel.RightToLeft = RightToLeft.Yes;
            bottomPanel.Size = new Size(890, 40);
            bottomPanel.TabIndex = 2;
            // 
            // lblCheckRecsCount
            // 
            lblCheckRecsCount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblCheckRecsCount.BackColor = Color.Transparent;
            lblCheckRecsCount.Font = new Font("Tahoma", 9.2F);
            lblCheckRecsCount.ForeColor = Color.FromArgb(26, 46, 53);
            lblCheckRecsCount.Location = new Point(261, 10);
            lblCheckRecsCount.Name = "lblCheckRecsCount";
            lblCheckRecsCount.Size = new Size(617, 21);
            lblCheckRecsCount.TabIndex = 0;
            lblCheckRecsCount.Text = "...";
            lblCheckRecsCount.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnRefresh
            // 
            btnRefresh.BackColor = Color.FromArgb(168, 203, 216);
            btnRefresh.FlatAppearance.BorderSize = 0;
            btnRefresh.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnRefresh.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnRefresh.FlatStyle = FlatStyle.Flat;
            btnRefresh.Font = new Font("Tahoma", 9.2F);
            btnRefresh.ForeColor = Color.FromArgb(26, 46, 53);
            btnRefresh.Location = new Point(11, 6);
            btnRefresh.Name = "btnRefresh";
            btnRefresh.Size = new Size(90, 27);
            btnRefresh.TabIndex = 1;
            btnRefresh.Text = "ریفرش F5";
            btnRefresh.UseVisualStyleBackColor = false;
            // 
            // btnClose
            // 
            btnClose.BackColor = Color.FromArgb(168, 203, 216);
            btnClose.FlatAppearance.BorderSize = 0;
            btnClose.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnClose.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnClose.FlatStyle = FlatStyle.Flat;
            btnClose.Font = new Font("Tahoma", 9.2F);
            btnClose.ForeColor = Color.FromArgb(26, 46, 53);
            btnClose.Location = new Point(107, 6);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(120, 27);
            btnClose.TabIndex = 2;
            btnClose.Text = "بستن Esc";
            btnClose.UseVisualStyleBackColor = false;
            // 
            // FrmDayEvents
            // 
            AcceptButton = btnClose;
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            ClientSize = new Size(900, 500);
            Controls.Add(mainTablePanel);
            MinimumFormSize = new Size(916, 539);
            MinimumSize = new Size(900, 500);
            Name = "FrmDayEvents";
            StartPosition = FormStartPosition.CenterParent;
            Text = "رویدادهای تقویم";
            mainTablePanel.ResumeLayout(false);
            datePanel.ResumeLayout(false);
            tabControl.ResumeLayout(false);
            tabHourlyNotes.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)hourlyGrid).EndInit();
            hourlyTopPanel.ResumeLayout(false);
            tabGeneralNotes.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)generalGrid).EndInit();
            generalTopPanel.ResumeLayout(false);
            tabChecks.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)checksGrid).EndInit();
            tabCheckRecs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)checkRecsGrid).EndInit();
            bottomPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
