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
}
