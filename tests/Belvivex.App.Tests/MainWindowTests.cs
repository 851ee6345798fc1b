using System.Reflection;
using Belvivex.App;
using Belvivex.App.Forms.sec;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Services.ops.Calendar;
using Belvivex.Core.Data;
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

    /// <summary>
    /// Every command of the main menu runs as a user clicking it runs it: no unhandled error, no error
    /// message box and no error logged. Dialogs it opens are closed (a timer runs inside their modal loop).
    /// </summary>
    [Fact]
    public void Every_menu_command_opens_without_an_error()
    {
        var failures = new System.Collections.ObjectModel.ObservableCollection<string>();
        var progress = Environment.GetEnvironmentVariable("MENU_SWEEP_LOG");
        failures.CollectionChanged += (_, e) => { if (progress != null) File.AppendAllLines(progress, e.NewItems!.Cast<string>()); };
        var errorFile = (string)typeof(Belvivex.App.Utilities.Logger.AppLogger).GetField("ErrorFile", BindingFlags.NonPublic | BindingFlags.Static)!.GetValue(null)!;
        Ui.Run(() =>
        {
            FrmMain Open()
            {
                var form = new FrmMain(
                    _app.Services.GetRequiredService<IDbContextFactory<DBContext>>(),
                    _app.Services.GetRequiredService<IReportService>(),
                    _app.Services.GetRequiredService<IReminderService>());
                form.Show();
                Assert.True(Ui.PumpUntil(() => form.Visible && form.IsHandleCreated), "main window not shown");
                return form;
            }
            FrmMain main = null!;
            var current = "";
            Application.ThreadException += (_, e) => failures.Add(current + ": " + e.Exception.GetBaseException());
            var closer = new System.Windows.Forms.Timer { Interval = 400 };
            closer.Tick += (_, _) =>
            {
                foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f != main && f.Modal).ToList())
                {
                    // A question (Yes/No, OK/Cancel) is the command asking the user, not an error; it is answered Cancel.
                    if (form is Belvivex.App.Forms.Common.FrmCustomMessageBox
                        && !Ui.Descendants(form).OfType<Button>().Any(b => b.DialogResult is DialogResult.Yes or DialogResult.Cancel))
                    {
                        var field = (string name) => typeof(Belvivex.App.Forms.Common.FrmCustomMessageBox).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(form);
                        failures.Add(current + ": message " + form.Text + " " + field("_message") + " " + field("_details"));
                    }
                    form.DialogResult = DialogResult.Cancel;
                    form.Close();
                }
            };
            closer.Start();
            // The closer runs before the main window opens: its dashboard may raise a box while opening.
            main = Open();
            try
            {
                var only = Environment.GetEnvironmentVariable("MENU_SWEEP_ONLY");
                foreach (var name in MenuCommands(main.MainMenuStrip!.Items).Select(i => i.Name).ToList())
                {
                    if (main.IsDisposed)
                    {
                        main = Open();
                    }
                    var item = MenuCommands(main.MainMenuStrip!.Items).First(i => i.Name == name);
                    current = item.Name + " (" + item.Text + ")";
                    if (only != null && !only.Split(',').Any(current.Contains)) continue;
                    var logged = File.Exists(errorFile) ? new FileInfo(errorFile).Length : 0;
                    try { item.PerformClick(); }
                    catch (Exception ex) { failures.Add(current + ": " + ex.GetBaseException()); }
                    Ui.PumpUntil(() => false, 1500);
                    if (File.Exists(errorFile) && new FileInfo(errorFile).Length > logged)
                    {
                        using var log = new FileStream(errorFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        log.Position = logged;
                        failures.Add(current + ": logged " + new StreamReader(log).ReadToEnd());
                    }
                    foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f != main && !f.Modal).ToList())
                    {
                        form.Close();
                    }
                    foreach (var tab in Ui.Descendants(main).OfType<Form>().ToList())
                    {
                        tab.Close();
                    }
                }
            }
            finally
            {
                closer.Stop();
                main.Hide();
                main.Dispose();
            }
        });
        Assert.True(failures.Count == 0, string.Join(Environment.NewLine, failures));
    }

    private static IEnumerable<ToolStripMenuItem> MenuCommands(ToolStripItemCollection items)
    {
        foreach (var item in items.OfType<ToolStripMenuItem>())
        {
            if (item.DropDownItems.Count > 0)
            {
                foreach (var inner in MenuCommands(item.DropDownItems)) yield return inner;
            }
            else if (item.Enabled)
            {
                yield return item;
            }
        }
    }
}
