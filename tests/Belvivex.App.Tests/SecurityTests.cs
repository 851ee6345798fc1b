using Belvivex.App.Dtos;
using Belvivex.App.Forms.sec;
using Belvivex.App.Services.sec;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Belvivex.App.Tests;

/// <summary>
/// The security jobs FrmMain's settings menu opens: a user saved through the user form is listed by the
/// users list and can log in with its password; a role's permissions reach a non-administrator through
/// the permission service; float-account permissions are granted, listed and revoked.
/// </summary>
[Collection("App")]
public class SecurityTests
{
    private readonly AppFixture _app;

    public SecurityTests(AppFixture app) => _app = app;

    private IDbContextFactory<DBContext> Factory => _app.Services.GetRequiredService<IDbContextFactory<DBContext>>();

    [Fact]
    public void A_user_saved_in_the_user_form_is_listed_and_its_password_verifies()
    {
        var username = "u" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Ui.Run(() =>
        {
            using (var form = new FrmUser(new AccessUser(), Factory, isNew: true))
            {
                form.Show();
                Ui.PumpUntil(() => false, 500);
                Ui.Field<TextBox>(form, "txtName").Text = "کاربر آزمون";
                Ui.Field<TextBox>(form, "txtUsername").Text = username;
                Ui.Field<TextBox>(form, "txtPassword").Text = "Zx!9kq#Lm2";
                Ui.Field<TextBox>(form, "txtPasswordConfirm").Text = "Zx!9kq#Lm2";
                Ui.Field<CheckBox>(form, "chkIsActive").Checked = true;
                Ui.Field<CheckBox>(form, "chkIsAdmin").Checked = false;
                Ui.Wait((Task)Ui.Call(form, "SaveChangesAsync")!);
                form.Close();
            }

            using (var list = new FrmUsersList(Factory))
            {
                list.Show();
                var grid = Ui.Field<DataGridView>(list, "_dataGridView");
                Ui.Wait((Task)Ui.Call(list, "LoadDataAsync", new object?[] { null })!);
                Assert.True(Ui.PumpUntil(() => grid.Rows.Count > 0), "users list is empty");
                var texts = grid.Rows.Cast<DataGridViewRow>()
                    .SelectMany(r => r.Cells.Cast<DataGridViewCell>())
                    .Select(c => Convert.ToString(c.Value)).ToList();
                Assert.Contains(username, texts);
                list.Close();
            }
        });

        using var db = _app.CreateDbContext();
        var saved = db.AccessUser.Single(u => u.Username == username);
        Assert.Equal("کاربر آزمون", saved.Name);
        Assert.False(saved.IsAdmin);
        Assert.True(BCrypt.Net.BCrypt.Verify("Zx!9kq#Lm2", saved.PasswordHash));
    }

    [Fact]
    public async Task A_role_permission_reaches_a_non_administrator_and_nothing_else_does()
    {
        long userId;
        using (var db = _app.CreateDbContext())
        {
            var now = DateTime.Now;
            var user = AppFixture.Filled(new AccessUser { Username = "clerk" + Guid.NewGuid().ToString("N").Substring(0, 6), Name = "کارمند", PasswordHash = "x", IsActive = true, CreatedDate = now });
            db.AccessUser.Add(user);
            var role = AppFixture.Filled(new AccessRole { Name = "فروش", IsActive = true, CreatedDate = now });
            db.AccessRole.Add(role);
            var permission = AppFixture.Filled(new AccessPermission { Code = "Sales.Invoice.View", CodeFa = "مشاهده فاکتور فروش", Module = "Sales", OperationName = "View", IsActive = true, CreatedDate = now });
            db.AccessPermission.Add(permission);
            db.SaveChanges();
            db.AccessRolePermission.Add(AppFixture.Filled(new AccessRolePermission { RoleId = role.Id, PermissionId = permission.Id, CreatedDate = now }));
            db.AccessUserRole.Add(AppFixture.Filled(new AccessUserRole { UserId = user.Id, RoleId = role.Id, CreatedDate = now }));
            db.SaveChanges();
            userId = user.Id;
        }

        using var context = Factory.CreateDbContext();
        var service = new PermissionService(context, (int)userId, false);
        await service.InitializeAsync((int)userId, false);
        Assert.True(service.Check("Sales.Invoice.View"));
        Assert.False(service.Check("Purchase.Invoice.Delete"));

        var admin = new PermissionService(Factory.CreateDbContext(), (int)_app.AdminId, true);
        await admin.InitializeAsync((int)_app.AdminId, true);
        Assert.True(admin.Check("Purchase.Invoice.Delete"));
    }

    [Fact]
    public async Task Float_account_permissions_are_granted_listed_and_revoked()
    {
        long rootId, typeId, userId;
        using (var db = _app.CreateDbContext())
        {
            var company = db.Companies.First();
            var root = AppFixture.Filled(new FloatAccountTypes { CompanyId = company.Id, Code = "9", Name = "اشخاص", NameEnglish = "Persons", Description = "" });
            db.FloatAccountTypes.Add(root);
            db.SaveChanges();
            var type = AppFixture.Filled(new FloatAccountTypes { CompanyId = company.Id, ParentId = root.Id, Code = "91", Name = "مشتریان", NameEnglish = "Customers", Description = "" });
            db.FloatAccountTypes.Add(type);
            var user = AppFixture.Filled(new AccessUser { Username = "fa" + Guid.NewGuid().ToString("N").Substring(0, 6), Name = "حسابدار", PasswordHash = "x", IsActive = true, CreatedDate = DateTime.Now });
            db.AccessUser.Add(user);
            db.SaveChanges();
            rootId = root.Id;
            typeId = type.Id;
            userId = user.Id;
        }

        using (var context = Factory.CreateDbContext())
        {
            var service = new UserFloatAccountPermissionService(context);
            await service.GrantAsync(userId, rootId, typeId, AppEnums.DataAccessType.Write);
        }
        using (var context = Factory.CreateDbContext())
        {
            var service = new UserFloatAccountPermissionService(context);
            var map = await service.GetUserPermissionsMapAsync(userId, rootId);
            Assert.Equal(AppEnums.DataAccessType.Write, map[typeId]);
            Assert.Contains(typeId, await service.GetAccessibleTypeIdsAsync(userId, rootId));
            await service.RevokeAsync(userId, rootId, typeId);
        }
        using (var context = Factory.CreateDbContext())
        {
            var service = new UserFloatAccountPermissionService(context);
            Assert.DoesNotContain(typeId, await service.GetAccessibleTypeIdsAsync(userId, rootId));
        }
    }
}
