using System.Reflection;
using Belvivex.App;
using Belvivex.App.Controls;
using Belvivex.App.Forms.Prs;
using Belvivex.App.Forms.sec;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Services.ops.Calendar;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Belvivex.App.Tests;

/// <summary>
/// Behind the licence check: the container Program builds gives every service it registers, the main
/// window opens as the login opens it (FrmLogin.ShowMainForm) with its menus, toolbar and tabs, and a
/// menu command opens its form in a tab.
/// </summary>
[Collection("App")]
public class MainWindowTests
{
    private readonly AppFixture _app;

    public MainWindowTests(AppFixture app) => _app = app;

    [Fact]
    public void Every_service_Program_registers_can_be_created()
    {
        // The same registration as RegisterServices, into a collection the test can read.
        var services = new ServiceCollection();
        var registerApp = typeof(Program).GetMethod("RegisterAppServices", BindingFlags.NonPublic | BindingFlags.Static)!;
        registerApp.Invoke(null, new object[] { services, "http://127.0.0.1:5080" });

        var failures = new List<string>();
        foreach (var descriptor in services)
        {
            var type = descriptor.ServiceType;
            if (type.IsGenericTypeDefinition || typeof(Form).IsAssignableFrom(type))
            {
                continue;
            }
            try
            {
                if (_app.Services.GetService(type) == null)
                {
                    failures.Add(type.Name + ": not registered");
                }
            }
            catch (Exception ex)
            {
                failures.Add(type.Name + ": " + (ex.InnerException ?? ex).Message);
            }
        }
        Assert.True(failures.Count == 0, string.Join(Environment.NewLine, failures));
    }

    [Fact]
    public void Every_form_Program_registers_exists_and_the_main_window_opens_a_menu_form_in_a_tab()
    {
        var services = new ServiceCollection();
        var registerForms = typeof(Program).GetMethod("RegisterForms", BindingFlags.NonPublic | BindingFlags.Static)!;
        registerForms.Invoke(null, new object[] { services });
        Assert.Contains(services, d => d.ServiceType == typeof(FrmUsersList));

        Ui.Run(() =>
        {
            var main = new FrmMain(
                _app.Services.GetRequiredService<IDbContextFactory<DBContext>>(),
                _app.Services.GetRequiredService<IReportService>(),
                _app.Services.GetRequiredService<IReminderService>());
            main.Show();
            try
            {
                Assert.True(Ui.PumpUntil(() => main.Visible && main.IsHandleCreated), "main window not shown");
                Ui.PumpUntil(() => false, 1500);

                // Menus and toolbar are there.
                var menu = main.MainMenuStrip ?? Ui.Descendants(main).OfType<MenuStrip>().FirstOrDefault();
                Assert.NotNull(menu);
                Assert.True(menu!.Items.Count > 0);
                Assert.NotEmpty(Ui.Descendants(main).OfType<ToolStrip>());

                // Settings › users: the handler the designer wires to the menu item.
                Ui.Call(main, "toolStripMenuItem3_Click", null, EventArgs.Empty);
                Assert.True(Ui.PumpUntil(() => Ui.Descendants(main).OfType<FrmUsersList>().Any()), "users list did not open");

                // Settings › roles and permissions.
                Ui.Call(main, "toolStripMenuItem5_Click", null, EventArgs.Empty);
                Assert.True(Ui.PumpUntil(() => Ui.Descendants(main).OfType<FrmRolePermissions>().Any()), "role permissions did not open");
            }
            finally
            {
                main.Hide();
                main.Dispose();
            }
        });
    }

    [Fact] // job: the in-kind settlement picker lists a partly settled invoice with the amount settled; a search it cannot run shows its error
    public void Settlement_picker_lists_the_settled_amount_and_shows_a_failed_search()
    {
        var tag = Guid.NewGuid().ToString("N").Substring(0, 6);
        using (var db = _app.CreateDbContext())
        {
            var type = new FloatAccountTypes { CompanyId = 1, Code = "S" + tag, Name = "مشتریان " + tag, IsActive = true };
            var account = new FloatAccounts { CompanyId = 1, BranchId = 1, FloatAccountType = type, Code = "S" + tag, Name = "مینا " + tag, IsActive = true };
            var warehouse = new Warehouses { CompanyId = 1, BranchId = 1, Code = "S" + tag, Name = "انبار " + tag, IsActive = true, InsertedBy = _app.AdminId };
            db.Invoices.Add(AppFixture.Filled(new Invoices
            {
                CompanyId = 1, BranchId = 1, FiscalYearId = Belvivex.App.Dtos.Session.Current.FiscalYearId, Warehouse = AppFixture.Filled(warehouse), PersonFloatAccount = AppFixture.Filled(account),
                InvoiceTypeId = (long)Belvivex.Core.Constants.AppEnums.InvoiceType.Sale, DocNo = "I" + tag, DocDate = DateTime.Today, TotalAmount = 1_000_000, PayableAmount = 1_000_000,
                SettlementAmount = 250_000, SettlementStatusId = (long)Belvivex.Core.Constants.AppEnums.InvoiceSettlementStatus.PartiallySettled, InsertedBy = _app.AdminId
            }));
            AppFixture.Filled(type);
            db.SaveChanges();
        }

        var boxes = new List<string>();
        string? settled = null;
        Ui.Run(() =>
        {
            // The picker's own error box (MessageBox.Show) is recorded and closed like the program's message boxes.
            using var answer = PrdPrsTests.Dialogs.Answer(f =>
            {
                if (f.GetType().Name != "MessageBoxForm") return false;
                boxes.Add(f.Text + ": " + Ui.Field<string>(f, "msgbox_text"));
                f.Close();
                return true;
            }, boxes);
            using var main = new FrmMain(
                _app.Services.GetRequiredService<IDbContextFactory<DBContext>>(),
                _app.Services.GetRequiredService<IReportService>(),
                _app.Services.GetRequiredService<IReminderService>());
            var picking = (Task)Ui.Call(main, "BtnProductSettlement_Click", null, EventArgs.Empty)!;
            Belvivex.App.Forms.Common.Selector.FrmSelector<Invoices>? picker = null;
            DataGridViewRow? Row() => Ui.Field<DataGridView>(picker!, "dgvItems").Rows.Cast<DataGridViewRow>()
                .FirstOrDefault(r => r.DataBoundItem is Belvivex.App.Forms.Common.Selector.SelectorItem<Invoices> item && item.Item.DocNo == "I" + tag);
            Assert.True(Ui.PumpUntil(() => (picker = Application.OpenForms.OfType<Belvivex.App.Forms.Common.Selector.FrmSelector<Invoices>>().FirstOrDefault(f => f.Visible)) != null
                && Ui.Field<DataGridView>(picker, "dgvItems").Enabled && Row() != null), "invoice not listed");
            // The value its column binds to (Mono's grid leaves the cells of a row item's own extra properties empty).
            var column = Ui.Field<DataGridView>(picker!, "dgvItems").Columns["تسویه شده"];
            settled = (string)System.ComponentModel.TypeDescriptor.GetProperties(Row()!.DataBoundItem)[column.DataPropertyName]!.GetValue(Row()!.DataBoundItem);

            // Its search also looks in the date and amount columns, which the database cannot compute.
            Ui.Field<TextBox>(picker!, "txtSearch").Text = "I" + tag;
            Assert.True(Ui.PumpUntil(() => boxes.Count > 0), "the failed search showed nothing");
            picker!.Close();
            Ui.Wait(picking);
        });

        Assert.Equal("250,000", settled);
        Assert.Contains("Error while searching", boxes[0]);
    }

    [Fact] // job: the main window closed by its title bar asks to exit; answered No, it stays open with its reminder timer running
    public void Main_window_close_answered_no_keeps_its_reminder_timer()
    {
        var asked = new List<string>();
        Ui.Run(() =>
        {
            using var main = new FrmMain(
                _app.Services.GetRequiredService<IDbContextFactory<DBContext>>(),
                _app.Services.GetRequiredService<IReportService>(),
                _app.Services.GetRequiredService<IReminderService>());
            main.Show();
            var timer = Ui.Field<System.Windows.Forms.Timer>(main, "_countdownTimer");
            Assert.True(Ui.PumpUntil(() => main.Visible && timer.Enabled), "main window not shown");

            using var no = new System.Windows.Forms.Timer { Interval = 150 };
            no.Tick += (_, _) =>
            {
                foreach (var box in Application.OpenForms.OfType<Belvivex.App.Forms.Common.FrmCustomMessageBox>().Where(f => f.Visible && f.DialogResult == DialogResult.None).ToList())
                {
                    asked.Add(Ui.Field<string>(box, "_message"));
                    box.DialogResult = DialogResult.No;
                }
            };
            no.Start();
            main.Close();
            Ui.PumpUntil(() => false, 1000);
            no.Stop();

            Assert.Single(asked);
            Assert.True(main.Visible && !main.IsDisposed, "main window closed");
            Assert.True(timer.Enabled, "reminder timer stopped");
            main.Hide();
        });
    }

    [Fact] // job: a list form opened in a tab of the main window is loaded once: after its tab is left and chosen again, a delete asks once
    public void A_tabbed_list_form_chosen_again_asks_once_on_delete()
    {
        var tag = Guid.NewGuid().ToString("N").Substring(0, 6);
        long personId;
        using (var db = _app.CreateDbContext())
        {
            var person = AppFixture.Filled(new Persons { CompanyId = 1, BranchId = 1, FloatAccountTypeId = db.FloatAccountTypes.Single(t => t.Code == "11").Id, DocDate = DateTime.Today, Code = "T" + tag, Name = "زهرا T" + tag, IsActive = true });
            db.Persons.Add(person);
            db.SaveChanges();
            personId = person.Id;
        }

        var boxes = new List<string>();
        Ui.Run(() =>
        {
            using var answer = PrdPrsTests.Dialogs.Answer(boxes: boxes);
            using var main = new FrmMain(
                _app.Services.GetRequiredService<IDbContextFactory<DBContext>>(),
                _app.Services.GetRequiredService<IReportService>(),
                _app.Services.GetRequiredService<IReminderService>());
            main.Show();
            Assert.True(Ui.PumpUntil(() => main.Visible && main.IsHandleCreated), "main window not shown");

            // Persons › person list, then settings › users, then the person list's tab again.
            Ui.Call(main, "toolStripMenuItem20_Click", null, EventArgs.Empty);
            FrmPersonList list = null;
            Assert.True(Ui.PumpUntil(() => (list = Ui.Descendants(main).OfType<FrmPersonList>().FirstOrDefault()) != null), "person list did not open");
            Ui.Call(main, "toolStripMenuItem3_Click", null, EventArgs.Empty);
            Assert.True(Ui.PumpUntil(() => Ui.Descendants(main).OfType<FrmUsersList>().Any()), "users list did not open");
            Ui.Descendants(main).OfType<Button>().Single(b => b.Text == list.Text).PerformClick();
            Assert.True(Ui.PumpUntil(() => list.Visible), "person list tab not chosen again");

            var grid = Ui.Field<DataGridView>(list, "personGrid");
            var toolbar = Ui.Field<BaseToolbar>(list, "toolbar");
            toolbar.CmbSelectType2.SelectedIndex = 0; // every person, in a category or not
            toolbar.TxtLiveSearch.Text = "T" + tag;
            Assert.True(Ui.PumpUntil(() => grid.Rows.Count == 1 && (long)grid.Rows[0].Cells[0].Value == personId), "search did not find the person");
            grid.CurrentCell = grid.Rows[0].Cells[1];
            Ui.Call(toolbar, "BtnDelete_Click", null, EventArgs.Empty);
            Assert.True(Ui.PumpUntil(() => grid.Rows.Count == 0), "person still listed");
            Ui.PumpUntil(() => false, 1500); // a second delete would ask and fail here
            main.Hide();
        });

        // One confirmation, one success note.
        Assert.Equal(new[] { MessageBoxIcon.Warning.ToString(), MessageBoxIcon.Information.ToString() }, boxes.Select(b => b.Substring(0, b.IndexOf(':'))));
    }
}
