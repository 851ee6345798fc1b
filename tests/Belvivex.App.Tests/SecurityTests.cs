/*
 * Runs the security jobs of the settings menu against the fixture's shared database, in the "App"
 * collection. Each test makes its usernames and role names unique with a fresh GUID, so repeated
 * runs never collide on a name and the Single lookups afterward find exactly one row. The form
 * steps address controls and methods by name strings, so renaming one of them in a form breaks
 * these tests only at run time. Every check after the forms close reads through a new context, so
 * it sees only what was committed. Message boxes are answered by MessageBoxes.Answer, and the
 * texts it keeps become the failure messages.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.sec;
using Belvivex.App.Services.sec;
using Belvivex.App.Utilities;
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
    /// <summary>
    /// The shared fixture; its service container and CreateDbContext are used by every test in the
    /// class.
    /// </summary>
    private readonly AppFixture _app;

    public SecurityTests(AppFixture app) => _app = app;

    /// <summary>
    /// Resolved from the fixture's container on each access, so the forms built here get the same
    /// factory the application registers.
    /// </summary>
    private IDbContextFactory<DBContext> Factory => _app.Services.GetRequiredService<IDbContextFactory<DBContext>>();

    /// <summary>
    /// The user is saved through the form and then found in the list form, so both the write path
    /// and the list query are exercised in one run.
    /// </summary>
    [Fact]
    public void A_user_saved_in_the_user_form_is_listed_and_its_password_verifies()
    {
        // For example "u3f9a0c12": "u" plus the first 8 hex digits of a GUID, so the Single query
        // at the end matches only this run's user.
        var username = "u" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Ui.Run(() =>
        {
            // A blank AccessUser with isNew true makes the form insert a user rather than edit
            // one.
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
                // The save method is invoked directly and its task waited, so the row is committed
                // before the list form loads.
                Ui.Wait((Task)Ui.Call(form, "SaveChangesAsync")!);
                form.Close();
            }

            using (var list = new FrmUsersList(Factory))
            {
                list.Show();
                var grid = Ui.Field<DataGridView>(list, "_dataGridView");
                // The null is wrapped in an array so that it is passed as the method's single
                // argument.
                Ui.Wait((Task)Ui.Call(list, "LoadDataAsync", new object?[] { null })!);
                Assert.True(Ui.PumpUntil(() => grid.Rows.Count > 0), "users list is empty");
                // Every cell of every row is flattened to text, so the username is found whichever
                // column shows it.
                var texts = grid.Rows.Cast<DataGridViewRow>()
                    .SelectMany(r => r.Cells.Cast<DataGridViewCell>())
                    .Select(c => Convert.ToString(c.Value)).ToList();
                Assert.Contains(username, texts);
                list.Close();
            }
        });

        // A new context after the UI has closed, so the read sees the committed row and not a
        // form's tracked entity.
        using var db = _app.CreateDbContext();
        var saved = db.AccessUser.Single(u => u.Username == username);
        Assert.Equal("کاربر آزمون", saved.Name);
        Assert.False(saved.IsAdmin);
        // Verify succeeds only if the stored column holds a BCrypt hash of exactly the typed
        // password.
        Assert.True(BCrypt.Net.BCrypt.Verify("Zx!9kq#Lm2", saved.PasswordHash));
    }

    [Fact] // job: a role made in the role form with two permissions reaches a non-administrator user
    public async Task A_role_made_in_the_role_form_reaches_a_non_administrator_user()
    {
        // The role name gets 6 hex digits of a GUID, so the user form can find this role among
        // roles left by earlier runs.
        var roleName = "فروش " + Guid.NewGuid().ToString("N").Substring(0, 6);
        var username = "clerk" + Guid.NewGuid().ToString("N").Substring(0, 6);
        // These must equal the Code of seeded permissions, because the tick loop matches items by
        // Code; if none matched, nothing would be ticked and the Check assert would fail.
        var granted = new[] { "کامند:فهرست اشخاص", "کامند:تعریف کالا" };
        // Filled with the texts of any boxes shown during the two saves and used as the failure
        // text of the permission check.
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using (MessageBoxes.Answer(messages))
            {
                // The form FrmMain's roles command opens, listing the permissions the schema step seeded.
                using (var form = new FrmRolePermissions(Factory))
                {
                    form.Show();
                    var list = Ui.Field<CheckedListBox>(form, "_clbPermissions");
                    Assert.True(Ui.PumpUntil(() => list.Items.Count > 0), "the role form lists no permission");
                    Ui.PumpUntil(() => false, 1000);
                    // Called with a null sender to start a new role before its name is typed;
                    // without it the save would apply to whatever role is current.
                    Ui.Call(form, "BtnNew_Click", null, EventArgs.Empty);
                    Ui.Field<TextBox>(form, "_txtRoleName").Text = roleName;
                    for (var i = 0; i < list.Items.Count; i++)
                        if (granted.Contains(((AccessPermission)list.Items[i]).Code)) list.SetItemChecked(i, true);
                    Ui.Wait((Task)Ui.Call(form, "SaveRoleAsync")!);
                }
                using (var form = new FrmUser(new AccessUser(), Factory, isNew: true))
                {
                    form.Show();
                    var roles = Ui.Field<CheckedListBox>(form, "chkListBoxRoles");
                    // The user form must list the role saved a moment ago, so its role list has to
                    // come from the database after the role form's save.
                    Assert.True(Ui.PumpUntil(() => roles.Items.Cast<AccessRole>().Any(r => r.Name == roleName)), "the user form does not list the role");
                    Ui.Field<TextBox>(form, "txtName").Text = "کارمند";
                    Ui.Field<TextBox>(form, "txtUsername").Text = username;
                    Ui.Field<TextBox>(form, "txtPassword").Text = "Zx!9kq#Lm2";
                    Ui.Field<TextBox>(form, "txtPasswordConfirm").Text = "Zx!9kq#Lm2";
                    Ui.Field<CheckBox>(form, "chkIsActive").Checked = true;
                    // FindIndex cannot be -1 here, because the role's presence was asserted just
                    // above.
                    roles.SetItemChecked(roles.Items.Cast<AccessRole>().ToList().FindIndex(r => r.Name == roleName), true);
                    Ui.Wait((Task)Ui.Call(form, "SaveChangesAsync")!);
                }
            }
        });

        // The id is read back in a separate context, because the form does not hand it out.
        long userId;
        using (var db = _app.CreateDbContext())
            userId = db.AccessUser.Single(u => u.Username == username).Id;
        // The permission service as the login sets it up for that user.
        var service = new PermissionService(Factory.CreateDbContext(), (int)userId, false);
        // The role's permissions only reach Check after this initialization for the user, with
        // false as the administrator flag.
        await service.InitializeAsync((int)userId, false);
        // Both granted codes pass only through the role, since the user is not an administrator.
        Assert.True(service.Check(granted[0]) && service.Check(granted[1]), string.Join(" | ", messages));
        // A code that was not granted is refused, so the user gets the role's permissions and
        // nothing more.
        Assert.False(service.Check("کامند:فهرست کاربران"));
    }

    [Fact] // job: in the role form a permission unticked after all of its module's permissions were ticked is left off the saved role
    public void A_permission_unticked_after_its_whole_module_was_ticked_is_left_off_the_role()
    {
        var roleName = "ماژول " + Guid.NewGuid().ToString("N").Substring(0, 6);
        var messages = new List<string>();
        // Filled inside the UI block and read after it, when the saved role is compared.
        var ticked = new List<int>();
        var unticked = 0;
        Ui.Run(() =>
        {
            using (MessageBoxes.Answer(messages))
            using (var form = new FrmRolePermissions(Factory))
            {
                form.Show();
                var list = Ui.Field<CheckedListBox>(form, "_clbPermissions");
                Assert.True(Ui.PumpUntil(() => list.Items.Count > 0), "the role form lists no permission");
                Ui.PumpUntil(() => false, 1000);
                Ui.Call(form, "BtnNew_Click", null, EventArgs.Empty);
                Ui.Field<TextBox>(form, "_txtRoleName").Text = roleName;
                // The module filter set to a module of two or more permissions; all of them ticked, then the last unticked.
                var filter = Ui.Field<ComboBox>(form, "_cmbModuleFilter");
                // The predicate changes the filter's selection while it is evaluated, and the
                // search stops at the first match, so the filter is left on the first module after
                // index 0 whose list shows two or more permissions.
                Assert.Contains(Enumerable.Range(1, filter.Items.Count - 1), i => { filter.SelectedIndex = i; return list.Items.Count > 1; });
                // All shown permissions of that module are ticked first, then the last one is
                // unticked; for a module of three, ids a and b end ticked and c unticked.
                for (var i = 0; i < list.Items.Count; i++) list.SetItemChecked(i, true);
                list.SetItemChecked(list.Items.Count - 1, false);
                // Read after the ticking, so the ids come from the same filtered list that was
                // ticked.
                var shown = list.Items.Cast<AccessPermission>().ToList();
                ticked = shown.Take(shown.Count - 1).Select(p => p.Id).ToList();
                unticked = shown.Last().Id;
                Ui.Wait((Task)Ui.Call(form, "SaveRoleAsync")!);
            }
        });

        using var db = _app.CreateDbContext();
        // Include loads the role's join rows, so their PermissionId values can be compared with
        // what was ticked.
        var saved = db.AccessRole.Include(r => r.AccessRolePermission).Single(r => r.Name == roleName).AccessRolePermission.Select(p => p.PermissionId).ToList();
        Assert.DoesNotContain(unticked, saved);
        // Compared sorted, so the saved role must hold exactly the ticked ids, with no other
        // permission of the module added back.
        Assert.Equal(ticked.OrderBy(x => x), saved.OrderBy(x => x));
    }

    [Fact]
    public async Task Float_account_permissions_are_granted_listed_and_revoked()
    {
        long rootId, typeId, userId;
        using (var db = _app.CreateDbContext())
        {
            // The persons root and its customers type, as the schema step seeds them.
            var root = db.FloatAccountTypes.Single(t => t.Id == (long)AppEnums.FloatAccountRootType.Persons);
            var type = db.FloatAccountTypes.Single(t => t.Id == (long)AppEnums.FloatAccountType.Customers);
            // The password hash is a placeholder; this user never logs in and only needs an id for
            // the grants.
            var user = AppFixture.Filled(new AccessUser { Username = "fa" + Guid.NewGuid().ToString("N").Substring(0, 6), Name = "حسابدار", PasswordHash = "x", IsActive = true, CreatedDate = DateTime.Now });
            db.AccessUser.Add(user);
            db.SaveChanges();
            rootId = root.Id;
            typeId = type.Id;
            userId = user.Id;
        }

        // Each step uses its own context, so every read depends on what the previous step
        // committed and not on tracked entities.
        using (var context = Factory.CreateDbContext())
        {
            var service = new UserFloatAccountPermissionService(context);
            // Grants Write on the customers type under the persons root to the new user.
            await service.GrantAsync(userId, rootId, typeId, AppEnums.DataAccessType.Write);
        }
        using (var context = Factory.CreateDbContext())
        {
            var service = new UserFloatAccountPermissionService(context);
            // Keyed by sub-type id; the indexer throws if the grant was not stored, which also
            // fails the test.
            var map = await service.GetUserPermissionsMapAsync(userId, rootId);
            Assert.Equal(AppEnums.DataAccessType.Write, map[typeId]);
            Assert.Contains(typeId, await service.GetAccessibleTypeIdsAsync(userId, rootId));
            // The revoke runs after both reads have seen the grant, so the next context shows its
            // effect alone.
            await service.RevokeAsync(userId, rootId, typeId);
        }
        using (var context = Factory.CreateDbContext())
        {
            var service = new UserFloatAccountPermissionService(context);
            // A fresh context confirms that the revocation was committed.
            Assert.DoesNotContain(typeId, await service.GetAccessibleTypeIdsAsync(userId, rootId));
        }
    }

    [Fact] // job: in FrmUserFloatAccountPermission a main type with no sub-types is picked after one with sub-types; its grant-selected grants nothing
    public void Grant_selected_on_a_main_type_without_sub_types_grants_nothing()
    {
        long emptyRootId, userId;
        using (var db = _app.CreateDbContext())
        {
            // One tag shared by the main type's code and name and by the username, so both rows
            // belong to this run.
            var tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            // A level-1 main type created with no sub-types; it is the empty case the form must
            // handle.
            var root = AppFixture.Filled(new FloatAccountTypes { CompanyId = 1, Code = "E" + tag, Name = "بی زیرگروه " + tag, Level = 1, SortIndex = 999, IsActive = true });
            var user = AppFixture.Filled(new AccessUser { Username = "fe" + tag, Name = "حسابدار", PasswordHash = "x", IsActive = true, CreatedDate = DateTime.Now });
            // Both rows are added and saved together, and the ids they get are read right after.
            db.AddRange(root, user);
            db.SaveChanges();
            (emptyRootId, userId) = (root.Id, user.Id);
        }

        // Counts the modal boxes answered; the test compares it before and after the grant click.
        var boxes = 0;
        Ui.Run(() =>
        {
            // The form's message boxes (MessageBox.Show) answered OK.
            using var timer = new System.Windows.Forms.Timer { Interval = 150 };
            // Any visible modal form still without a result is answered, not only the program's
            // own box; the DialogResult filter keeps a box from being counted again on a later
            // tick while it is closing.
            timer.Tick += (s, e) =>
            {
                // The list is snapshotted because setting DialogResult closes a modal form, which
                // changes OpenForms during the loop.
                foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && f.DialogResult == DialogResult.None).ToList())
                {
                    boxes++;
                    box.DialogResult = DialogResult.OK;
                }
            };
            // Started before the form is shown, so boxes raised during its load are answered too.
            timer.Start();
            using var form = FormFactory.CreateUserFloatAccountPermissionForm();
            form.Show();
            var roots = Ui.Field<DataGridView>(form, "dgv_AccountTypes");
            var types = Ui.Field<DataGridView>(form, "dgv_PermissionsType");
            // The first main type (persons) loads with its sub-types.
            Assert.True(Ui.PumpUntil(() => types.Rows.Count > 0 && roots.Rows.Count > 0 && !Ui.Field<bool>(form, "_isBusy")), "main types and sub-types not loaded");
            // The seeded user is chosen, so a grant, if any were made, would be written for this
            // user and found by the final query.
            Ui.Field<ComboBox>(form, "cbo_UserFilter").SelectedValue = userId;
            Ui.PumpUntil(() => false, 1000);
            // The current selection is cleared first, so selecting the empty main type is a real
            // selection change.
            roots.ClearSelection();
            roots.Rows.Cast<DataGridViewRow>().Single(r => Equals(r.Cells["Id"].Value, emptyRootId)).Selected = true;
            // A main type with no sub-types must leave the sub-type grid unbound rather than still
            // showing the previous type's rows.
            Assert.True(Ui.PumpUntil(() => types.DataSource == null), "sub-types of the empty main type not cleared");
            // The count before the click, so the next wait needs a box raised by the click itself.
            var shown = boxes;
            Ui.Field<Button>(form, "btn_GrantSelected").PerformClick();
            Assert.True(Ui.PumpUntil(() => boxes > shown), "grant-selected showed no message");
        });

        using var read = _app.CreateDbContext();
        // No permission row exists for the user on the empty main type, so the click stored
        // nothing.
        Assert.False(read.UserFloatAccountPermission.Any(p => p.UserId == userId && p.FloatAccountRootTypeId == emptyRootId));
    }
}

/// <summary>Answers the program's message boxes Yes/OK while the UI thread pumps, keeping their texts.</summary>
internal static class MessageBoxes
{
    /// <summary>
    /// Every 150 ms, each visible FrmCustomMessageBox that has no result yet has its _message added
    /// to the list and is answered Yes. Other modal forms are left alone. The caller disposes the
    /// returned timer, and disposing it stops the answering.
    /// </summary>
    public static IDisposable Answer(List<string> messages)
    {
        var timer = new System.Windows.Forms.Timer { Interval = 150 };
        timer.Tick += (s, e) =>
        {
            // Snapshotted with ToList because answering a box closes it, which changes OpenForms
            // while it is being walked.
            foreach (var box in Application.OpenForms.OfType<FrmCustomMessageBox>().Where(b => b.Visible && b.DialogResult == DialogResult.None).ToList())
            {
                messages.Add(Ui.Field<string>(box, "_message"));
                // Yes is set for every box, so a question and a plain notice are both accepted.
                box.DialogResult = DialogResult.Yes;
            }
        };
        timer.Start();
        return timer;
    }
}
