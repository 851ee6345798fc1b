/*
 * Every UI case follows the same order: seed rows with a DbContext that is disposed before any
 * form opens, then drive the form inside Ui.Run through its private fields and handlers, then
 * check the database again with a fresh context. Messages runs beside each form and records and
 * closes every message box, and each case asserts on that list after Ui.Run returns. Seeded codes,
 * titles and document numbers carry _tag, so lookups such as Single match only the current case's
 * rows in the shared database. RemoteServices starts the HTTP service process only when nothing
 * already answers. The permission case swaps Session's permission service and restores it in
 * finally.
 */
using System.Globalization;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Crm;
using Belvivex.App.Forms.Ops.Calendar;
using Belvivex.App.Modules.AppSettings;
using Belvivex.App.Modules.AppSettings.Forms;
using Belvivex.App.Modules.AppSettings.Services;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Services.ops;
using Belvivex.App.Services.ops.Calendar;
using Belvivex.App.Services.prs;
using Belvivex.App.Utilities;
using Belvivex.App.ViewModels.CRM;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Belvivex.App.Tests;

/// <summary>
/// Calendar, CRM worksheet, dashboard and application settings (part ops-crm-settings) on the fixture's
/// scratch database, through the part's forms as the main window opens them (FrmCalendar and the note
/// editor its day dialog opens, FrmWorksheetList and the quick add it opens, FrmPersonWorksheet,
/// FrmDashboard, FrmDefaultSettings, FrmUserSettings, FrmMobileSettings) and the services Program
/// registers (ICalendarService, IReminderService, IUserSettingsService, ISettingsService).
/// </summary>
[Collection("App")]
public class OpsCrmTests
{
    /// <summary>
    /// Fixture shared by every class in the "App" collection; it supplies the service container,
    /// scratch database contexts and the admin user id.
    /// </summary>
    private readonly AppFixture _app;
    /// <summary>
    /// Six hex characters from a new GUID. xUnit creates a new instance for each test method, so
    /// each case gets its own tag and its rows don't collide with rows left by other cases.
    /// </summary>
    private readonly string _tag = Guid.NewGuid().ToString("N").Substring(0, 6);

    public OpsCrmTests(AppFixture app) => _app = app;

    /// <summary>
    /// Resolved from the container on each access, so the forms get the same factory registration
    /// the application uses.
    /// </summary>
    private IDbContextFactory<DBContext> Factory => _app.Services.GetRequiredService<IDbContextFactory<DBContext>>();

    /// <summary>
    /// Reads a public property by name through reflection, for cell values whose types are not
    /// referenced here. If the property is missing, GetProperty returns null and the call throws
    /// NullReferenceException, which fails the case.
    /// </summary>
    private static object? Prop(object target, string name) => target.GetType().GetProperty(name)!.GetValue(target);

    /// <summary>
    /// Closes every message box a form opens (timer ticks run inside modal loops and Ui.PumpUntil) and
    /// records its caption and text; the tests expect none unless they say so.
    /// </summary>
    private static IDisposable Messages(List<string> messages)
    {
        // The WinForms timer ticks on the UI thread, so a box stays open for at most about 150 ms
        // of pumping before it is recorded and answered.
        var timer = new System.Windows.Forms.Timer { Interval = 150 };
        timer.Tick += (_, _) =>
        {
            // Only visible modal forms that are the app's custom box or the framework's
            // MessageBoxForm (matched by type name) are handled. ToList copies the set first,
            // because closing a form changes Application.OpenForms while it is being enumerated.
            foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && (f is FrmCustomMessageBox || f.GetType().Name == "MessageBoxForm")).ToList())
            {
                // For the custom box, its message and details fields are joined. For the framework
                // box, the text of every descendant control is joined, which includes the button
                // captions, so the recorded text can be longer than the message.
                var text = form is FrmCustomMessageBox
                    ? Ui.Field<string>(form, "_message") + " " + Ui.Field<string>(form, "_details")
                    : string.Join(" ", Ui.Descendants(form).Select(c => c.Text));
                // Stored as "caption: text". Callers check a message with Contains against the
                // whole entry, for example BaseMessages.FieldEditSaved in
                // SaveLabelInCustomFieldsPage.
                messages.Add(form.Text + ": " + text);
                // Setting DialogResult to OK answers the box as confirmed, so code that shows a
                // question continues down its OK path instead of its cancel path.
                form.DialogResult = DialogResult.OK;
                form.Close();
            }
        };
        // Starts at once, so boxes raised during the form's first load are already caught.
        timer.Start();
        // Callers hold this with using var inside Ui.Run, which stops the timer when the UI lambda
        // ends.
        return new Stop(timer);
    }

    /// <summary>
    /// Stops the timer before disposing it, so no tick can run after the owning scope has ended.
    /// </summary>
    private sealed class Stop(System.Windows.Forms.Timer timer) : IDisposable
    {
        public void Dispose() { timer.Stop(); timer.Dispose(); }
    }

    /// <summary>
    /// The vendor services stand-in (stubs/RemoteServices) on the address the fixture gives the app, as the README
    /// starts it beside the app: started from its build output beside the tests' (own or BUILD_SLOT folders) unless
    /// one already answers there (then null); disposing stops the one started here.
    /// </summary>
    private static Ended? RemoteServices()
    {
        // The same address MainWindowTests passes to RegisterAppServices, so the app's services
        // and this process meet at one URL.
        const string address = "http://127.0.0.1:5080";
        // Sends a GET to the root with a two-second timeout and blocks on Result. Any exception,
        // such as a refused connection or a timeout, counts as not answering.
        bool Answers()
        {
            using var http = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(2) };
            try { return http.GetAsync(address + "/").Result.IsSuccessStatusCode; } catch { return false; }
        }
        // Returns null when a server already answers. The caller's using var accepts null and then
        // disposes nothing, so a server it did not start is left running.
        if (Answers()) return null;
        // Probes two folders relative to the test output directory, in order, and takes the first
        // one where the DLL exists. First throws InvalidOperationException when neither exists,
        // which fails the case before any form opens.
        var dll = new[] { "../../../RemoteServices/Release/net10.0", "../../../../../stubs/RemoteServices/bin/Release/net10.0" }
            .Select(d => Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, d, "Belvivex.Stubs.RemoteServices.dll"))).First(File.Exists);
        // Runs the DLL through the dotnet host with --urls, so the process listens on the same
        // address that Answers polls.
        var process = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("dotnet", $"\"{dll}\" --urls {address}") { UseShellExecute = false, RedirectStandardOutput = true })!;
        // Polls every 200 ms for up to 30 seconds. The loop never throws, so the process is
        // returned whether or not it began answering in time.
        var end = DateTime.UtcNow.AddSeconds(30);
        while (!Answers() && DateTime.UtcNow < end) System.Threading.Thread.Sleep(200);
        return new Ended(process);
    }

    private sealed class Ended(System.Diagnostics.Process process) : IDisposable
    {
        /// <summary>
        /// Kills the process only if it is still running, then releases its handle.
        /// </summary>
        public void Dispose() { if (!process.HasExited) process.Kill(); process.Dispose(); }
    }

    /// <summary>A customer with a float account and one sale invoice dated daysAgo.</summary>
    private (long PersonId, long AccountId, string Name) SeedCustomerWithSale(int daysAgo)
    {
        // The whole graph is added through the invoice and written with one SaveChanges, so the
        // ids read afterwards are the ones the database assigned.
        using var db = _app.CreateDbContext();
        // The admin user is loaded into this context so it can be attached as the invoice's
        // InsertedByNavigation.
        var user = db.AccessUser.First(u => u.Id == _app.AdminId);
        // One account type object is shared by the person and the account, so both reference the
        // same new row.
        var type = new FloatAccountTypes { CompanyId = 1, Code = "W" + _tag, Name = "مشتریان " + _tag, IsActive = true };
        var person = new Persons { CompanyId = 1, BranchId = 1, FloatAccountType = type, Code = "W" + _tag, Name = "رضا " + _tag, NationalCode = "W" + _tag, MobileNumber = "09121234567", IsActive = true };
        // The account is tied to the person. The worksheet checks later expect this account's id
        // as the person's FloatAccountId.
        var account = new FloatAccounts { CompanyId = 1, BranchId = 1, FloatAccountType = type, Person = person, Code = "W" + _tag, Name = "رضا " + _tag, IsActive = true };
        var warehouse = new Warehouses { CompanyId = 1, BranchId = 1, Code = "W" + _tag, Name = "انبار " + _tag, IsActive = true, InsertedBy = _app.AdminId };
        db.Invoices.Add(AppFixture.Filled(new Invoices
        {
            CompanyId = 1, BranchId = 1, FiscalYearId = Session.Current.FiscalYearId, Warehouse = warehouse, PersonFloatAccount = AppFixture.Filled(account),
            InvoiceTypeId = (long)AppEnums.InvoiceType.Sale, DocNo = "I" + _tag, DocDate = DateTime.Today.AddDays(-daysAgo),
            TotalAmount = 500_000, PayableAmount = 500_000, InsertedByNavigation = user
        }));
        AppFixture.Filled(person);
        AppFixture.Filled(type);
        AppFixture.Filled(warehouse);
        db.SaveChanges();
        // Returns the ids the database assigned and the person's name, which FrmPersonWorksheet
        // takes as a constructor argument.
        return (person.Id, account.Id, person.Name);
    }

    [Fact] // job: the calendar shows the month; an hourly note saved in the note editor shows on its day
    public void Calendar_shows_the_month_and_a_saved_note_on_its_day()
    {
        // The expected year, month and day numbers are computed with the Persian calendar, the
        // same calendar the grid and label show.
        var pc = new PersianCalendar();
        var day = DateTime.Today;
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using var answer = Messages(messages);
            using var calendar = new FrmCalendar(Factory, _app.Services.GetRequiredService<ICalendarService>(), _app.Services.GetRequiredService<IUserSettingsService>());
            calendar.Show();
            var grid = Ui.Field<DataGridView>(calendar, "dgvCalendar");
            // Six rows of seven columns give 42 cells, enough for any month together with the days
            // of the months around it.
            Assert.True(Ui.PumpUntil(() => grid.Rows.Count == 6 && grid.Columns.Count == 7), "month not shown: " + string.Join(" | ", messages));
            Assert.EndsWith(pc.GetYear(day).ToString(), Ui.Field<Label>(calendar, "lblMonthYear").Text);
            // Cells from neighbouring months are excluded by IsCurrentMonth, so exactly one cell
            // matches today's date and Single holds.
            var cell = grid.Rows.Cast<DataGridViewRow>().SelectMany(r => r.Cells.Cast<DataGridViewCell>())
                .Single(c => c.Value != null && (bool)Prop(c.Value, "IsCurrentMonth")! && (DateTime)Prop(c.Value, "FullDate")! == day);
            // The cell's DayNumber is the Persian day of the month. For example, if today is the
            // 15th of the Persian month, it is 15.
            Assert.Equal(pc.GetDayOfMonth(day), (int)Prop(cell.Value!, "DayNumber")!);

            // The day dialog's "add appointment": the editor gets the day's Persian date and date.
            using (var editor = new FrmHourlyNoteEditor(null, Factory) { Fdate = Belvivex.App.Utilities.Helpers.DateTimeHelper.ToPersianDate(day), EventDate = day })
            {
                // The tagged title lets the later database query find this one note among the
                // notes other cases saved.
                Ui.Field<TextBox>(editor, "txtTitle").Text = "جلسه " + _tag;
                // Start 09:00 and end 10:00 on the same day, so end is after start and validation
                // passes. The saved StartTime is checked later as nine hours.
                Ui.Field<DateTimePicker>(editor, "dtpStart").Value = day.AddHours(9);
                Ui.Field<DateTimePicker>(editor, "dtpEnd").Value = day.AddHours(10);
                // The save handler is called directly on an editor that is never shown, so no
                // modal loop is involved and DialogResult can be read right away.
                Ui.Call(editor, "BtnSave_Click", null, EventArgs.Empty);
                Assert.Equal(DialogResult.OK, editor.DialogResult);
            }

            // The calendar loaded before the note existed, so it has to re-read before the note
            // can appear.
            calendar.RefreshData();
            // Polls until today's cell carries a note with this title in its HourlyNotes list.
            Assert.True(Ui.PumpUntil(() => grid.Rows.Cast<DataGridViewRow>().SelectMany(r => r.Cells.Cast<DataGridViewCell>())
                .Any(c => c.Value != null && (DateTime)Prop(c.Value, "FullDate")! == day
                          && ((List<HourlyNotes>)Prop(c.Value, "HourlyNotes")!).Any(n => n.Title == "جلسه " + _tag))), "note not on its day: " + string.Join(" | ", messages));
            calendar.Close();
        });
        // Any message box that Messages closed during the run, such as a load error, fails the
        // case here.
        Assert.Empty(messages);

        using var db = _app.CreateDbContext();
        var saved = db.HourlyNotes.Single(n => n.Title == "جلسه " + _tag);
        // The note belongs to the fixture's admin user and keeps its 09:00 start as a time of day.
        Assert.Equal(_app.AdminId, saved.UserId);
        Assert.Equal(TimeSpan.FromHours(9), saved.StartTime);
    }

    [Fact] // job: the calendar's download gets the year's occasions; the window closes after the sync and by its close button, the calendar shows them
    public void Calendar_download_window_closes_after_the_sync_and_the_calendar_shows_the_occasions()
    {
        var pc = new PersianCalendar();
        // The Persian year of today. It drives the label check, the sync window's year and the
        // database count at the end.
        var year = pc.GetYear(DateTime.Today);
        var messages = new List<string>();
        // Declared outside Ui.Run, so a process started here lives through the whole UI run and
        // the sync can reach it.
        using var remote = RemoteServices();
        Ui.Run(() =>
        {
            using var answer = Messages(messages);
            using var calendar = new FrmCalendar(Factory, _app.Services.GetRequiredService<ICalendarService>(), _app.Services.GetRequiredService<IUserSettingsService>());
            calendar.Show();
            var grid = Ui.Field<DataGridView>(calendar, "dgvCalendar");
            var label = Ui.Field<Label>(calendar, "lblMonthYear");
            // Waiting for the grid's six rows means the first month has been built before the
            // navigation starts.
            Assert.True(Ui.PumpUntil(() => grid.Rows.Count == 6), "month not shown: " + string.Join(" | ", messages));
            // Back to Farvardin of this year, whose first days are Nowruz.
            for (var month = pc.GetMonth(DateTime.Today) - 1; month >= 1; month--)
            {
                // Each click moves back one month. If the current Persian month is 5, the loop
                // clicks for months 4, 3, 2 and 1, four clicks, and after each click it waits for
                // that month's name in the label.
                Ui.Field<Button>(calendar, "btnPrevious").PerformClick();
                Assert.True(Ui.PumpUntil(() => label.Text.StartsWith(Belvivex.App.Utilities.Helpers.DateTimeHelper.GetPersianMonthName(month))), "month " + month + " not shown");
            }
            // A DateTime built with PersianCalendar: 1 Farvardin of this Persian year, converted
            // to its Gregorian date, which is what the cells' FullDate values hold.
            var newYear = new DateTime(year, 1, 1, pc);
            // True once the cell for that date has an Event whose IsHoliday is true.
            bool Nowruz() => grid.Rows.Cast<DataGridViewRow>().SelectMany(r => r.Cells.Cast<DataGridViewCell>())
                .Any(c => c.Value != null && (DateTime)Prop(c.Value, "FullDate")! == newYear && (Prop(c.Value, "Event") as CalendarEvents)?.IsHoliday == true);
            // Before the download, the scratch database has no holiday on that day, so a true
            // result later can only come from the sync.
            Assert.False(Nowruz());

            // Clicks the toolbar's download button and waits for a visible sync window. It then
            // checks that the calendar is disabled while the window is open.
            FrmSyncOccasions Open()
            {
                Ui.Field<Belvivex.App.Controls.BaseToolbar>(calendar, "ftButtonBar").BtnDownload.PerformClick();
                FrmSyncOccasions? found = null;
                Assert.True(Ui.PumpUntil(() => (found = Application.OpenForms.OfType<FrmSyncOccasions>().FirstOrDefault(f => f.Visible)) != null), "download window not opened");
                Assert.False(calendar.Enabled);
                return found!;
            }

            // The sync closes the window by itself; the calendar, enabled again, shows Nowruz.
            using var sync = Open();
            // The window opens with the current Persian year already set.
            Assert.Equal(year, (int)Ui.Field<NumericUpDown>(sync, "numYear").Value);
            Ui.Field<Button>(sync, "btnSync").PerformClick();
            // The failure text includes the window's status label, which shows how far the sync
            // got.
            Assert.True(Ui.PumpUntil(() => !sync.Visible), "still open after the sync: " + Ui.Field<Label>(sync, "lblStatus").Text + " " + string.Join(" | ", messages));
            // The calendar is enabled again and has reloaded, so the Nowruz cell now carries a
            // holiday event.
            Assert.True(Ui.PumpUntil(() => calendar.Enabled && Nowruz()), "occasions not shown: " + string.Join(" | ", messages));

            // Its close button closes it.
            using var closing = Open();
            // The only button captioned with that text is the window's close button. Single fails
            // if there is none or more than one.
            Ui.Descendants(closing).OfType<Button>().Single(b => b.Text == "بستن").PerformClick();
            // Closing without a sync must also enable the calendar again.
            Assert.True(Ui.PumpUntil(() => !closing.Visible && calendar.Enabled), "close button did not close it");
            calendar.Close();
        });
        // Any error box raised during the sync or the close fails the case.
        Assert.Empty(messages);

        using var db = _app.CreateDbContext();
        // Counts holiday rows whose Fdate starts with "year/01/0", that is, days 01 to 09 of the
        // first month. For year 1404 the prefix is "1404/01/0".
        Assert.Equal(4, db.CalendarEvents.Count(e => e.IsHoliday && e.Fdate.StartsWith(year + "/01/0")));
    }

    [Fact] // rule: the note editor refuses an end time that is not after the start
    public void Note_editor_refuses_an_end_before_the_start()
    {
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using var answer = Messages(messages);
            // The editor is never shown; only its fields and its validation method are used.
            using var editor = new FrmHourlyNoteEditor(null, Factory) { Fdate = "1404/01/01", EventDate = DateTime.Today };
            Ui.Field<TextBox>(editor, "txtTitle").Text = "بد " + _tag;
            Ui.Field<DateTimePicker>(editor, "dtpStart").Value = DateTime.Today.AddHours(11);
            // End 10:00 is before start 11:00, so the time rule must reject the input.
            Ui.Field<DateTimePicker>(editor, "dtpEnd").Value = DateTime.Today.AddHours(10);
            // ValidateForm is private and is called through reflection; its bool result is
            // unboxed.
            Assert.False((bool)Ui.Call(editor, "ValidateForm")!);
        });
        // Exactly one box, the refusal, is expected.
        Assert.Single(messages);
    }

    [Fact] // job: the day dialog's refresh shows a note saved meanwhile and keeps the dialog open; its close button closes it
    public void Day_dialog_refresh_shows_new_notes_and_close_closes_it()
    {
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using var answer = Messages(messages);
            // The dialog is built for today and loads its notes when shown.
            using var day = new FrmDayEvents(DateTime.Today, Factory, _app.Services.GetRequiredService<ICalendarService>());
            day.Show();
            var date = Ui.Field<Label>(day, "lblDate");
            // Loading is finished when the date label ends with today's Persian date.
            Assert.True(Ui.PumpUntil(() => date.Text.EndsWith(Belvivex.App.Utilities.Helpers.DateTimeHelper.ToPersianDate(DateTime.Today))), "day not loaded: " + string.Join(" | ", messages));
            using (var db = _app.CreateDbContext())
            {
                // The note is written from another context after the dialog loaded, so only a
                // re-read by refresh can show it.
                db.HourlyNotes.Add(new HourlyNotes { UserId = _app.AdminId, EventDate = DateTime.Today, Fdate = "", Title = "روز " + _tag, Location = "", Description = "", StartTime = TimeSpan.FromHours(8), EndTime = TimeSpan.FromHours(9) });
                db.SaveChanges();
            }
            var grid = Ui.Field<DataGridView>(day, "hourlyGrid");
            Ui.Field<Button>(day, "btnRefresh").PerformClick();
            // The title is read from the column named Column3.
            Assert.True(Ui.PumpUntil(() => grid.Rows.Cast<DataGridViewRow>().Any(r => (r.Cells["Column3"].Value as string) == "روز " + _tag)), "note not shown after refresh");
            // Refresh must leave the dialog open; only the close button may hide it.
            Assert.True(day.Visible, "refresh closed the dialog");
            Ui.Field<Button>(day, "btnClose").PerformClick();
            Assert.True(Ui.PumpUntil(() => !day.Visible), "close button did not close the dialog");
        });
        Assert.Empty(messages);
    }

    [Fact] // job: a note running now is offered as a reminder; dismissed it is not offered again, completed it is stored done
    public async Task Running_note_is_reminded_until_dismissed_and_is_completed()
    {
        // Time of day now; the note below is placed around it.
        var now = DateTime.Now.TimeOfDay;
        // The note spans five minutes either side of now and is clamped to the day. At 00:03 it
        // runs 00:00 to 00:08. After 23:54 (23.9 hours) the end becomes 23:59:59, so now always
        // lies inside the span.
        var note = new HourlyNotes
        {
            UserId = _app.AdminId, EventDate = DateTime.Today, Fdate = "", Title = "یادآور " + _tag, Location = "", Description = "",
            StartTime = now > TimeSpan.FromMinutes(5) ? now - TimeSpan.FromMinutes(5) : TimeSpan.Zero,
            EndTime = now < TimeSpan.FromHours(23.9) ? now + TimeSpan.FromMinutes(5) : new TimeSpan(23, 59, 59)
        };
        using (var db = _app.CreateDbContext())
        {
            // SaveChanges assigns note.Id, which the reminder lookups below match on.
            db.HourlyNotes.Add(note);
            db.SaveChanges();
        }

        var reminders = _app.Services.GetRequiredService<IReminderService>();
        var offered = await reminders.GetHourlyRemindersAsync();
        // Exactly one reminder must refer to this note, and it is running because now falls
        // between its start and end.
        Assert.True(offered.Single(r => r.Note.Id == note.Id).IsRunning);

        // Dismissing is synchronous; the next query must leave the note out.
        reminders.DismissReminder(note.Id);
        Assert.DoesNotContain(await reminders.GetHourlyRemindersAsync(), r => r.Note.Id == note.Id);

        // Completion is written to the database and checked through a separate context, not
        // through the service's state.
        await reminders.CompleteReminderAsync(note.Id);
        using var check = _app.CreateDbContext();
        Assert.True(check.HourlyNotes.Single(n => n.Id == note.Id).IsCompleted);
    }

    [Fact] // job: the worksheet list shows a customer to follow up; an activity added from it is listed there and in the person's worksheet
    public void Worksheet_activity_added_from_the_list_is_listed_and_in_the_timeline()
    {
        // A sale 40 days old makes the customer one to follow up.
        var (personId, accountId, name) = SeedCustomerWithSale(daysAgo: 40);
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using var answer = Messages(messages);
            using var list = new FrmWorksheetList(Factory, _app.Services.GetRequiredService<IPersonService>());
            list.Show();
            var grid = Ui.Field<DataGridView>(list, "DgvToTotals");
            // A local function, re-run on each poll, because the grid rebinds its rows whenever
            // the list reloads.
            FrmWorksheetList.WorksheetListRow? Row() =>
                grid.Rows.Cast<DataGridViewRow>().Select(r => r.DataBoundItem as FrmWorksheetList.WorksheetListRow).FirstOrDefault(r => r?.PersonId == personId);
            Assert.True(Ui.PumpUntil(() => Row() != null), "customer not listed: " + string.Join(" | ", messages));
            Assert.True(Row()!.NeedsFollowUp);
            // Matches the seeded DocDate of 40 days ago.
            Assert.Equal(40, Row()!.DaysSinceLastSale);

            // The toolbar's add on the customer's row opens the quick add for that person and account.
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().First(r => (r.DataBoundItem as FrmWorksheetList.WorksheetListRow)?.PersonId == personId).Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            // The toolbar's add handler uses the current cell set above to know which person and
            // account to open for.
            Ui.Call(list, "TlBMain_AddClicked", null, EventArgs.Empty);
            FrmWorksheetQuickAdd? quick = null;
            // Waits until the quick add is open and its _isFormLoading flag has cleared before the
            // note is typed.
            Assert.True(Ui.PumpUntil(() => (quick = Application.OpenForms.OfType<FrmWorksheetQuickAdd>().FirstOrDefault()) != null
                                           && !Ui.Field<bool>(quick, "_isFormLoading")), "quick add not opened: " + string.Join(" | ", messages));
            Ui.Field<TextBox>(quick!, "_txtNote").Text = "پیگیری تلفنی " + _tag;
            // SaveAsync is called directly and waited for. No activity type or source is chosen,
            // so the PhoneCall and Manual values checked at the end are what the quick add saves
            // without a choice.
            Ui.Wait((Task)Ui.Call(quick!, "SaveAsync")!);

            // Contacted today, the customer leaves the follow-up list; "show all" lists the call.
            Assert.True(Ui.PumpUntil(() => quick!.IsDisposed && Row() == null), "still to follow up: " + string.Join(" | ", messages));
            // Show all lists every customer, including those already contacted, so the row returns
            // with its counts.
            Ui.Field<Belvivex.App.Controls.BaseToolbar>(list, "TlBMain").ChkShowItem.Checked = true;
            Assert.True(Ui.PumpUntil(() => Row()?.TotalCalls == 1), "activity not in the list: " + string.Join(" | ", messages));
            Assert.False(Row()!.NeedsFollowUp);
            // The call was saved today, so zero days have passed since the last contact.
            Assert.Equal(0, Row()!.DaysSinceLastContact);
            list.Close();

            // Built directly with the person's id and name rather than through FormFactory.
            using var worksheet = new FrmPersonWorksheet(Factory, personId, name);
            worksheet.Show();
            var timeline = Ui.Field<DataGridView>(worksheet, "DataGridView1");
            // Only the new call exists for this person, so the timeline has exactly one row.
            Assert.True(Ui.PumpUntil(() => timeline.Rows.Count == 1), "timeline empty: " + string.Join(" | ", messages));
            Assert.Equal("پیگیری تلفنی " + _tag, ((WorksheetTimelineItemViewModel)timeline.Rows[0].DataBoundItem).DisplayText);
            worksheet.Close();
        });
        Assert.Empty(messages);

        using var db = _app.CreateDbContext();
        // Single: exactly one worksheet row exists for this person. Its account is the person's
        // seeded account.
        var saved = db.PersonsWorksheet.Single(w => w.PersonId == personId);
        Assert.Equal(accountId, saved.FloatAccountId);
        Assert.Equal((int)AppEnums.WorksheetActivityType.PhoneCall, saved.ActivityType);
        Assert.Equal((int)AppEnums.WorksheetSource.Manual, saved.Source);
    }

    [Fact] // rule: a user without the worksheet permission gets no person worksheet from a double-clicked row of the worksheet list
    public void Worksheet_list_opens_no_worksheet_without_its_permission()
    {
        var (personId, _, _) = SeedCustomerWithSale(daysAgo: 40);
        // The admin permission service is kept so the finally block can put it back.
        var admin = Session.PermissionService;
        // A permission service for a non-administrator, built by the fixture.
        var service = _app.NonAdministratorWith();
        var messages = new List<string>();
        try
        {
            // Session holds the service globally, so it is replaced only inside try and restored
            // in finally, and later cases in the collection again see the admin.
            Session.SetPermissionService(service);
            Ui.Run(() =>
            {
                using var answer = Messages(messages);
                using var host = new Form { ClientSize = new Size(1200, 800) };
                var tabs = new Belvivex.App.Controls.TabHost { Dock = DockStyle.Fill };
                host.Controls.Add(tabs);
                host.Show();
                // Gives TabManager a host to open tabs into, the role the main window's tab host
                // plays.
                Belvivex.App.Controls.TabManager.MainTabHost = tabs;
                using var list = new FrmWorksheetList(Factory, _app.Services.GetRequiredService<IPersonService>());
                list.Show();
                var grid = Ui.Field<DataGridView>(list, "DgvToTotals");
                DataGridViewRow? Row() => grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => (r.DataBoundItem as FrmWorksheetList.WorksheetListRow)?.PersonId == personId);
                Assert.True(Ui.PumpUntil(() => Row() != null), "customer not listed: " + string.Join(" | ", messages));
                grid.CurrentCell = Row()!.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
                // The double-click handler is called with event args built from the current cell's
                // row and column.
                Ui.Call(list, "DgvToTotals_CellDoubleClick", grid, new DataGridViewCellEventArgs(grid.CurrentCell.ColumnIndex, grid.CurrentCell.RowIndex));
                // Waits up to three seconds for a message; it does not assert, because the check
                // that follows is that no worksheet opened.
                Ui.PumpUntil(() => messages.Count > 0, 3000);
                Assert.Empty(Application.OpenForms.OfType<FrmPersonWorksheet>());
                list.Close();
            });
        }
        finally
        {
            Session.SetPermissionService(admin);
        }
        // Exactly one message, the refusal, is expected. All messages are joined into the failure
        // text for diagnosis.
        Assert.True(messages.Count == 1, string.Join(" ||| ", messages));
    }

    [Fact] // job: a person's worksheet lists its activities with the account chips and balance, and adds one from its toolbar
    public void Person_worksheet_lists_and_adds_activities_with_account_chips_and_balance()
    {
        // A sale three days old, so this person is a recent customer.
        var (personId, accountId, _) = SeedCustomerWithSale(daysAgo: 3);
        using (var db = _app.CreateDbContext())
        {
            // An account chart row, a document type and a document are seeded so the person's
            // float account has ledger lines.
            var chart = AppFixture.Filled(new ChartOfAccounts { Code = "H" + _tag, Key = "KH" + _tag, Name = "دریافتنی " + _tag, Level = 1, FullPath = "H" + _tag, IsActive = true, UniqueId = Guid.NewGuid() });
            var docType = AppFixture.Filled(new AccDocTypes { Code = "H" + _tag, Name = "عمومی " + _tag, IsActive = true, UniqueId = Guid.NewGuid(), InsertDateTime = DateTime.Now });
            var doc = AppFixture.Filled(new AccDocs { CompanyId = 1, BranchId = 1, FiscalYearId = Session.Current.FiscalYearId, AccDocType = docType, DocNo = "H" + _tag, DocDate = DateTime.Today });
            // Debit 500,000 and credit 200,000 on the same float account give a balance of 500,000
            // - 200,000 = 300,000, which label4 must show.
            doc.AccDocDetails.Add(AppFixture.Filled(new AccDocDetails { CompanyId = 1, BranchId = 1, FiscalYearId = doc.FiscalYearId, ChartOfAccount = chart, FloatAccountId = accountId, Debit = 500_000m }));
            doc.AccDocDetails.Add(AppFixture.Filled(new AccDocDetails { CompanyId = 1, BranchId = 1, FiscalYearId = doc.FiscalYearId, ChartOfAccount = chart, FloatAccountId = accountId, Credit = 200_000m }));
            db.AccDocs.Add(doc);
            // A meeting dated yesterday, already in the worksheet before the form opens.
            db.PersonsWorksheet.Add(AppFixture.Filled(new PersonsWorksheet { CompanyId = 1, BranchId = 1, PersonId = personId, FloatAccountId = accountId, Source = (int)AppEnums.WorksheetSource.Manual, ActivityType = (int)AppEnums.WorksheetActivityType.Meeting, ActivityDate = DateTime.Today.AddDays(-1), Note = "جلسه " + _tag, InsertedBy = _app.AdminId, InsertServerDateTime = DateTime.Now }));
            db.SaveChanges();
        }

        // The document-type cache the main window loads when it opens.
        Assert.True(Belvivex.App.Utilities.Cache.CacheInitializer.InitializeAllAsync(_app.Services).GetAwaiter().GetResult());
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using var answer = Messages(messages);
            // As the person list opens it.
            using var worksheet = (FrmPersonWorksheet)FormFactory.CreatePersonWorkSheetFormInTab(personId).CreateForm();
            // The form comes from FormFactory's tab creator, so it is built the way the person
            // list opens it.
            worksheet.Show();
            var grid = Ui.Field<DataGridView>(worksheet, "DataGridView1");
            // Maps each bound row to its display text, re-read on every poll.
            List<string?> Listed() => grid.Rows.Cast<DataGridViewRow>().Select(r => ((WorksheetTimelineItemViewModel)r.DataBoundItem).DisplayText).ToList();
            Assert.True(Ui.PumpUntil(() => Listed().Contains("جلسه " + _tag)), "activity not listed: " + string.Join(" | ", messages));
            var chips = Ui.Field<FlowLayoutPanel>(worksheet, "flpAccountFilters").Controls.OfType<CheckBox>().ToList();
            // The person has one float account, so there is a single chip, and its Tag is that
            // account's id.
            Assert.Equal(accountId, (long)Assert.Single(chips).Tag);
            Assert.True(Ui.PumpUntil(() => Ui.Field<Label>(worksheet, "label4").Text.Contains("300,000")), "balance not shown: " + Ui.Field<Label>(worksheet, "label4").Text);

            // The toolbar's add opens the quick add for the person; the saved call is listed.
            var timer = new System.Windows.Forms.Timer { Interval = 150 };
            // The timer starts before the add handler and is disposed right after it, so it acts
            // while the handler's dialog is up. It stops itself on the first tick that finds a
            // visible, loaded quick add, so it fills and saves only once. SaveAsync is started and
            // not awaited.
            timer.Tick += (_, _) =>
            {
                var quick = Application.OpenForms.OfType<FrmWorksheetQuickAdd>().FirstOrDefault(f => f.Visible && !Ui.Field<bool>(f, "_isFormLoading"));
                if (quick == null) return;
                timer.Stop();
                Ui.Field<TextBox>(quick, "_txtNote").Text = "تماس " + _tag;
                Ui.Call(quick, "SaveAsync");
            };
            timer.Start();
            // The add handler is called on the form's BaseToolbar instance found by its field
            // name.
            Ui.Call(Ui.Field<Belvivex.App.Controls.BaseToolbar>(worksheet, "ObjBaseToolbar1"), "BtnAdd_Click", null, EventArgs.Empty);
            timer.Dispose();
            // The saved call must appear beside the seeded meeting.
            Assert.True(Ui.PumpUntil(() => Listed().Contains("تماس " + _tag)), "added activity not listed: " + string.Join(" | ", messages));
            worksheet.Close();
        });
        Assert.Empty(messages);
    }

    [Fact] // job: the dashboard fills its cards with figures from saved invoices and persons, also when refreshed behind another tab
    public void Dashboard_shows_its_cards_with_figures()
    {
        // A customer born on this day with a sale invoice due five years ago.
        var name = "سارا " + _tag;
        // One customer whose records feed three cards at once.
        using (var db = _app.CreateDbContext())
        {
            var type = new FloatAccountTypes { CompanyId = 1, Code = "D" + _tag, Name = "مشتریان " + _tag, IsActive = true };
            // Born 30 years ago today: the month and day equal today's, so the birthdays card
            // lists the person.
            var person = new Persons { CompanyId = 1, BranchId = 1, FloatAccountType = type, Code = "D" + _tag, Name = name, NationalCode = "D" + _tag, Birthday = DateTime.Today.AddYears(-30), IsActive = true };
            var account = new FloatAccounts { CompanyId = 1, BranchId = 1, FloatAccountType = type, Person = person, Code = "D" + _tag, Name = name, IsActive = true };
            var warehouse = new Warehouses { CompanyId = 1, BranchId = 1, Code = "D" + _tag, Name = "انبار " + _tag, IsActive = true, InsertedBy = _app.AdminId };
            // Due five years ago with 200,000 of 500,000 settled, the invoice counts as overdue,
            // and the unpaid card shows 500,000 - 200,000 = 300,000.
            db.Invoices.Add(AppFixture.Filled(new Invoices
            {
                CompanyId = 1, BranchId = 1, FiscalYearId = Session.Current.FiscalYearId, Warehouse = AppFixture.Filled(warehouse), PersonFloatAccount = AppFixture.Filled(account),
                InvoiceTypeId = (long)AppEnums.InvoiceType.Sale, DocNo = "I" + _tag, DocDate = DateTime.Today.AddDays(-10), SettlementDueDate = DateTime.Today.AddYears(-5),
                TotalAmount = 500_000, PayableAmount = 500_000, SettlementAmount = 200_000, InsertedBy = _app.AdminId
            }));
            AppFixture.Filled(person);
            AppFixture.Filled(type);
            db.SaveChanges();
        }
        // Card keys are taken by position 0, 1 and 6 in DashboardCardKeys.All, so these names
        // depend on that list's order.
        string overdue = DashboardCardKeys.All[0].Key, unpaid = DashboardCardKeys.All[1].Key, birthdays = DashboardCardKeys.All[6].Key;
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using var answer = Messages(messages);
            // In a tab, as the main window's reports menu opens it.
            using var host = new Form { ClientSize = new Size(1200, 800) };
            var tabs = new Belvivex.App.Controls.TabHost { Dock = DockStyle.Fill };
            host.Controls.Add(tabs);
            host.Show();
            // Assigned inside the tab's factory. OpenTab runs the factory before it returns,
            // because the next line already reads the form's fields.
            FrmDashboard dashboard = null!;
            tabs.OpenTab("داشبورد", () => dashboard = new FrmDashboard(Factory, _app.Services.GetRequiredService<IReportService>()));
            var cards = Ui.Field<Dictionary<string, Belvivex.App.Controls.DashboardCard>>(dashboard, "_cards");
            // Every key in DashboardCardKeys.All has a card, and none is still loading.
            Assert.True(Ui.PumpUntil(() => cards.Count == DashboardCardKeys.All.Count() && cards.Values.All(c => !c.IsLoading)), "cards not filled: " + string.Join(" | ", messages));
            // No card may be left with an empty description.
            Assert.All(cards.Values, c => Assert.False(string.IsNullOrEmpty(c.Description)));
            Assert.Contains("I" + _tag, cards[overdue].Description);
            // The partly settled invoice shows what remains of it.
            Assert.Contains("300,000", cards[unpaid].Description);
            Assert.Contains(name, cards[birthdays].Description);

            // The invoice is settled; the timer's refresh, while another tab is shown, reads it again.
            using (var db = _app.CreateDbContext())
            {
                // Only the status changes; SettlementAmount stays at 200,000. The overdue card
                // dropping the invoice therefore shows it goes by status.
                db.Invoices.Single(i => i.DocNo == "I" + _tag).SettlementStatusId = (long)AppEnums.InvoiceSettlementStatus.FullySettled;
                db.SaveChanges();
            }
            // A second tab hides the dashboard, so the refresh below runs while it is not shown.
            tabs.OpenTab("فرم دیگر", () => new Form());
            // The timer's refresh method is invoked directly and waited for, instead of waiting
            // for the timer to fire.
            Ui.Wait((Task)Ui.Call(dashboard, "AutoRefreshAsync")!);
            Assert.All(cards.Values, c => Assert.False(c.IsLoading));
            Assert.DoesNotContain("I" + _tag, cards[overdue].Description);
            dashboard.Close();
        });
        Assert.Empty(messages);
    }

    [Fact] // job: a tab whose form cannot be made shows the error and leaves no tab; the next tab opens and fills the resized panel
    public void Tab_whose_form_fails_leaves_no_tab_and_the_next_fills_the_panel()
    {
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using var answer = Messages(messages);
            using var host = new Form { ClientSize = new Size(1200, 800) };
            var tabs = new Belvivex.App.Controls.TabHost { Dock = DockStyle.Fill };
            host.Controls.Add(tabs);
            host.Show();
            // The factory throws. The tab host must report the error in one box, which Messages
            // records, and add no tab.
            tabs.OpenTab("فرم خراب", () => throw new InvalidOperationException("خراب"));
            Assert.Equal(0, tabs.TabCount);
            // No tab button with the failed caption is left behind either.
            Assert.DoesNotContain(Ui.Descendants(tabs).OfType<Button>(), b => b.Text == "فرم خراب");

            var next = new Form();
            // The next form opens in the same host after the failure.
            tabs.OpenTab("فرم دیگر", () => next);
            // After the host shrinks to 900×600 and the loop pumps for half a second, the form
            // must match its parent's new client size.
            host.ClientSize = new Size(900, 600);
            Ui.PumpUntil(() => false, 500);
            Assert.Equal(next.Parent!.ClientSize, next.Size);
        });
        // Only the failed tab's box was raised.
        Assert.Single(messages);
    }

    [Fact] // job: the default settings form saves and the settings service reads the value back
    public async Task Default_settings_are_saved_and_read_back()
    {
        // A tagged path, so the value read back can only come from this save.
        var path = "/tmp/backup_" + _tag;
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using var answer = Messages(messages);
            // Not in using: the form disposes itself after the save, which is asserted below.
            var form = new FrmDefaultSettings(Factory, _app.Services.GetRequiredService<ISettingsService>());
            form.Show();
            var box = Ui.Field<TextBox>(form, "TxtGenel_YedeklemeDizini");
            // Pumps for 1.5 seconds unconditionally, giving the form's load time to fill its
            // fields before the box is changed.
            Ui.PumpUntil(() => false, 1500);
            box.Text = path;
            // The region the region picker (BtnSelectRegion) returns.
            typeof(FrmDefaultSettings).GetField("_phoneRegion", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!.SetValue(form, "IR");
            // Settlement days typed above the box's range (0..100) and saved straight away.
            Ui.Field<NumericUpDown>(form, "NmsDefaultSettlementDay").Controls.OfType<TextBox>().Single().Text = "150";
            // The save handler is called directly. On success it closes the form without any box.
            Ui.Call(form, "BtnKaydet_Click", null, EventArgs.Empty);
            Assert.True(Ui.PumpUntil(() => form.IsDisposed), "form not closed after save: " + string.Join(" | ", messages));
        });
        Assert.Empty(messages);

        // Loaded again through the service, so the values come from storage, not from the form.
        var settings = await _app.Services.GetRequiredService<ISettingsService>().LoadAsync();
        Assert.Equal(path, settings.DefaultBackupPath);
        // The process-wide settings holder must carry the same value after the save.
        Assert.Equal(path, AppSettingsHolder.CurrentSettings.DefaultBackupPath);
        Assert.Equal("IR", settings.DefaultPhoneRegion);
        // 150 was typed, but the saved value is the box's maximum of 100.
        Assert.Equal(100, settings.DefaultSettellmentDays);
        using var db = _app.CreateDbContext();
        // The settlement days setting is also stored as a row in the MobileSettings table under
        // its key.
        Assert.True(db.MobileSettings.Any(s => s.SettingKey == Belvivex.App.Modules.AppSettings.AppSettingKeys.PosDefaultSettellmentDays));
    }

    [Fact] // job: the user's calendar choices saved in the user settings form are read back
    public async Task User_calendar_settings_are_saved_and_read_back()
    {
        var service = _app.Services.GetRequiredService<IUserSettingsService>();
        // The current calendar settings are kept so finally can write them back.
        var before = await service.GetCalendarSettingsAsync(_app.AdminId);
        try
        {
            var messages = new List<string>();
            Ui.Run(() =>
            {
                using var answer = Messages(messages);
                var form = new FrmUserSettings(service);
                // Captured before Show. Loading replaces this object, which ReferenceEquals
                // detects below.
                var initial = Ui.Field<DashboardSettings>(form, "_dashSettings");
                form.Show();
                Assert.True(Ui.PumpUntil(() => !ReferenceEquals(initial, Ui.Field<DashboardSettings>(form, "_dashSettings")) && !Ui.Field<bool>(form, "_isLoading")), "settings not loaded: " + string.Join(" | ", messages));
                // The checkbox is set to the opposite of the stored value, so the save must change
                // the stored row.
                Ui.Field<CheckBox>(form, "cbShowCheckRecsDeposited").Checked = !before.ShowCheckRecsDeposited;
                Ui.Call(form, "btnOK_Click", null, EventArgs.Empty);
                // The dialog closes after the save, whose last step is the background path.
                Assert.True(Ui.PumpUntil(() =>
                {
                    using var db = _app.CreateDbContext();
                    var wanted = (!before.ShowCheckRecsDeposited).ToString().ToLowerInvariant();
                    // bool.ToString yields "True" or "False", so both sides are compared lower
                    // case. The poll allows up to 40 seconds for the save to reach the database.
                    return db.UserSettings.Any(u => u.UserId == _app.AdminId && u.SettingKey == UserSettingKeys.CalendarShowCheckRecsDeposited && u.SettingValue.ToLower() == wanted);
                }, 40000), "not saved: " + string.Join(" | ", messages));
            });
            Assert.Empty(messages);

            // Clears the service's cache, so the next read comes from the database and not from
            // memory.
            service.InvalidateCache();
            var after = await service.GetCalendarSettingsAsync(_app.AdminId);
            Assert.Equal(!before.ShowCheckRecsDeposited, after.ShowCheckRecsDeposited);
        }
        finally
        {
            // Restores the original settings even when an assertion failed.
            await service.SaveCalendarSettingsAsync(_app.AdminId, before);
        }
    }

    [Fact] // job: a custom field's label is changed in the custom fields page and saved
    public void Custom_field_label_is_saved_from_the_custom_fields_page()
    {
        // The tagged form name makes the combo offer this case's form and no other.
        var formName = "FrmPerson" + _tag;
        using (var db = _app.CreateDbContext())
        {
            // A field owned by company 1 and branch 1.
            db.FormsCustomFields.Add(AppFixture.Filled(new FormsCustomFields { CompanyId = 1, BranchId = 1, RelatedFormName = formName, RelatedFormFaName = "شخص " + _tag, FieldName = "Custom1", LabelText = "فیلد ۱", IsActive = true }));
            db.SaveChanges();
        }

        // The page is driven through the shared helper, which also asserts the saved box.
        SaveLabelInCustomFieldsPage(formName, "رنگ چشم");

        using var check = _app.CreateDbContext();
        // The label is read back by form name and field name.
        Assert.Equal("رنگ چشم", check.FormsCustomFields.Single(f => f.RelatedFormName == formName && f.FieldName == "Custom1").LabelText);
    }

    [Fact] // job: a shared custom field (no company, no branch) whose label is changed in the custom fields page stays shared
    public void Shared_custom_field_saved_from_the_custom_fields_page_stays_shared()
    {
        var formName = "FrmShared" + _tag;
        using (var db = _app.CreateDbContext())
        {
            // CompanyId and BranchId are left unset, so the field is shared.
            db.FormsCustomFields.Add(AppFixture.Filled(new FormsCustomFields { RelatedFormName = formName, RelatedFormFaName = "مشترک " + _tag, FieldName = "Custom2", LabelText = "فیلد ۲", IsActive = true }));
            db.SaveChanges();
        }

        SaveLabelInCustomFieldsPage(formName, "کد ملی");

        using var check = _app.CreateDbContext();
        var saved = check.FormsCustomFields.Single(f => f.RelatedFormName == formName);
        Assert.Equal("کد ملی", saved.LabelText);
        // Saving must not assign the current company or branch to the shared field.
        Assert.Null(saved.CompanyId);
        Assert.Null(saved.BranchId);
    }

    /// <summary>In the custom fields page (FrmManageCustomFields), picks this form, selects its field, types this label and saves; the save is reported.</summary>
    private void SaveLabelInCustomFieldsPage(string formName, string label)
    {
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using var answer = Messages(messages);
            // Disposed when the UI lambda ends; the form is never closed explicitly.
            using var form = new FrmManageCustomFields(Factory, _app.Services.GetRequiredService<ICustomFieldsService>());
            form.Show();
            var forms = Ui.Field<Belvivex.App.Controls.CustomComboBox>(form, "cboForm");
            // Waits until the form combo has loaded and offers the seeded form.
            Assert.True(Ui.PumpUntil(() => forms.Items.OfType<FormInfo>().Any(f => f.RelatedFormName == formName)), "form not offered: " + string.Join(" | ", messages));
            // Selecting the form loads its custom fields into the grid.
            forms.SelectedItem = forms.Items.OfType<FormInfo>().First(f => f.RelatedFormName == formName);
            var grid = Ui.Field<DataGridView>(form, "dgv");
            // Waits for a grid row bound to a FormsCustomFields entity.
            Assert.True(Ui.PumpUntil(() => grid.Rows.Cast<DataGridViewRow>().Any(r => r.DataBoundItem is FormsCustomFields)), "field not listed: " + string.Join(" | ", messages));
            // The current cell goes to the first visible cell of that row.
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().First(r => r.DataBoundItem is FormsCustomFields).Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            // The selection handler is called directly to copy the selected field into the edit
            // controls before the label is typed.
            Ui.Call(form, "Dgv_SelectionChanged", null, EventArgs.Empty);
            Ui.Field<TextBox>(form, "txtLabel").Text = label;
            // The update handler is invoked and its task waited for, so the database write is
            // finished before the check.
            Ui.Wait((Task)Ui.Call(form, "OnBtnUpdateAsync")!);
        });
        // Exactly one message is expected, and it must contain the saved notice.
        Assert.Contains(BaseMessages.FieldEditSaved, Assert.Single(messages));
    }

    [Fact] // job: a mobile session is listed in the mobile settings page and revoked there
    public void Mobile_session_is_listed_and_revoked()
    {
        long sessionId;
        using (var db = _app.CreateDbContext())
        {
            // An active session for the admin, created now, with a tagged device name.
            var session = AppFixture.Filled(new MobileSessions { AccessUserId = _app.AdminId, DeviceName = "گوشی " + _tag, SecretKey = _tag, SecretKeyHash = _tag, IsActive = true, CreatedDate = DateTime.Now });
            db.MobileSessions.Add(session);
            db.SaveChanges();
            // SaveChanges assigned the id the grid row is matched on.
            sessionId = session.Id;
        }

        var messages = new List<string>();
        Ui.Run(() =>
        {
            using var answer = Messages(messages);
            using var form = new FrmMobileSettings(Factory);
            form.Show();
            var sessions = Ui.Field<DataGridView>(form, "dgvSessions");
            // The grid's Id column is read as a long to find the seeded session.
            Assert.True(Ui.PumpUntil(() => sessions.Rows.Cast<DataGridViewRow>().Any(r => (long)r.Cells["Id"].Value == sessionId)), "session not listed: " + string.Join(" | ", messages));
            // The revoke method is called directly with the session id and waited for.
            Ui.Wait((Task)Ui.Call(form, "RestartRegistrationAsync", sessionId)!);
            form.Close();
        });
        Assert.Empty(messages);

        using var check = _app.CreateDbContext();
        var revoked = check.MobileSessions.Single(s => s.Id == sessionId);
        // Revoking deactivates the session and stamps its revoked date.
        Assert.False(revoked.IsActive);
        Assert.NotNull(revoked.RevokedDate);
    }
}
