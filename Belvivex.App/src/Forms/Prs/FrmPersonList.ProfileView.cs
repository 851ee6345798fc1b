/*
 * Opens a person's profile in a new tab from the selected grid row. It checks the float-account
 * permission service, loads the person, finds their active main-type float accounts the user may
 * access, and settles on one account id: directly when there is one, through
 * SelectPersonFloatAccountAsync otherwise. The tab's form holds a loader overlay that runs the
 * view model's load and then swaps in the profile control. Edits in the profile call back to
 * refresh the grid row on the UI thread. The button is disabled for the whole run, and errors are
 * logged and shown.
 */
using FastReport;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.ViewModels.Prs;
using Microsoft.Win32;

namespace Belvivex.App.Forms.Prs;

public partial class FrmPersonList : BaseForm
{
    /// <summary>
    /// As an async void event handler it catches every exception itself, since nothing awaits it.
    /// </summary>
    private async void BtnProfileView_Click(object? sender, EventArgs e)
    {
        // Returning here, before the button is disabled, leaves it enabled.
        if (dgvPersons.CurrentRow is null)
        {
            return;
        }

        // Disabling blocks repeated clicks from starting parallel loads, and finally enables it
        // again.
        _ui.BtnProfileView.Enabled = false;

        try
        {
            if (Belvivex.App.Dtos.Session.FloatAccountPermission is null)
            {
                if (!IsDisposed)
                {
                    CustomMessageBox.Show("مجوز دسترسی حساب های شناور تنظیم نشده است!", "خطای تنظیمات", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                return;
            }

            int index = dgvPersons.CurrentRow.Index;
            // The grid row index is used as an index into _persons, so grid rows must follow
            // _persons order. An index past the end returns quietly without opening a tab.
            if (index < _persons.Count)
            {
                PersonListItemViewModel selected = _persons[index];
                long selectedPersonId = selected.Id;

                await using DBContext db = await _dbContextFactory.CreateDbContextAsync();

                // FindAsync looks the person up by primary key and gives null when the row no
                // longer exists.
                var person = await db.Persons.FindAsync(selectedPersonId);
                
                if (person is null)
                {
                    CustomMessageBox.Show("شخص انتخاب شده معتبر نیست!");
                    return;
                }

                string accountTypeCode = ((long)Belvivex.App.Dtos.Enums.FloatAccountTypesEnum.Main).ToString();
                var accessibleTypeIds = await Belvivex.App.Dtos.Session.FloatAccountPermission.GetAccessibleTypeIdsByCodeAsync(
                    Belvivex.App.Dtos.Session.Current.UserId,
                    accountTypeCode);

                if (!accessibleTypeIds.Any())
                {
                    CustomMessageBox.Show(
                        "شما دسترسی لازم جهت حساب های معین را ندارید و امکان ایجاد سند برای این عملیات وجود ندارد.",
                        "دسترسی محدود",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }

                // The same filter as in SelectPersonFloatAccountAsync. Here the result only
                // decides between no account, one account or a choice.
                var floatCodes = await db.FloatAccounts
                    .Include(x => x.Person)
                    .ThenInclude(p => p.Province)
                    .Include(x => x.Person)
                    .ThenInclude(p => p.County)
                    .Where(x => x.PersonId == selectedPersonId && x.IsActive && accessibleTypeIds.Contains(x.FloatAccountTypeId))
                    .OrderBy(x => x.Name)
                    .ToListAsync();

                if (!floatCodes.Any())
                {
                    CustomMessageBox.Show(
                        "امکان دسترسی به این شخص را ندارید.",
                        "دسترسی محدود",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }

                long selectedFloatAccountId;

                // With one account its Id is used at once. With two or more, the helper checks
                // permission and queries again, then shows the chooser, and a null from it (a
                // cancel) ends without a tab.
                if (floatCodes.Count == 1)
                {
                    selectedFloatAccountId = floatCodes.First().Id;
                }
                else
                {
                    FloatAccounts? selectedFloatAccount = await SelectPersonFloatAccountAsync(selectedPersonId);
                    if (selectedFloatAccount is null)
                    {
                        return;
                    }

                    selectedFloatAccountId = selectedFloatAccount.Id;
                }

                // The factory lambda builds the tab's form. The captured person and account ids
                // fix what that tab shows.
                Belvivex.App.Controls.TabManager.OpenTab(
                    "اطلاعات شخص",
                    () =>
                    {
                        // The callback may run off the UI thread, so it marshals onto the grid's
                        // thread with Invoke before refreshing the row.
                        Action<PersonFloatAccountLinkViewModel>? refreshCallback =
                            (row) =>
                            {
                                if (dgvPersons.InvokeRequired)
                                {
                                    dgvPersons.Invoke(new Action(() => RefreshRowAfterProfileEdit(row)));
                                }
                                else
                                {
                                    RefreshRowAfterProfileEdit(row);
                                }
                            };

                        var vm = new
                            Belvivex.App.Forms.Prs.ViewModels.PersonProfileViewModel(
                                selectedFloatAccountId,
                                Session.Current.UserId,
                                new Belvivex.App.Forms.Common.PeyvandNewSaleApiClient(),
                                selectedPersonId,
                                refreshCallback);

                        var overlay = new Belvivex.App.Forms.Prs.Controls.HamrahNewProfileLoaderControl
                        {
                            Dock = DockStyle.Fill,
                            BackColor = Color.White
                        };

                        // The profile control starts hidden and gets the view model through Tag.
                        var profileCtrl = new Belvivex.App.Forms.Prs.Controls.PersonProfileControl
                        {
                            Visible = false,
                            Dock = DockStyle.Fill,
                            BackColor = Color.White,
                            Tag = vm
                        };

                        var holder = new Panel { Dock = DockStyle.Fill, BackColor = Color.White };
                        // Both children fill the same panel. Being added first puts the overlay at
                        // the front of the z-order.
                        holder.Controls.Add(overlay);
                        holder.Controls.Add(profileCtrl);

                        // PrepareAsync receives vm.LoadAsync and a completion action that shows
                        // the profile and hides the overlay. It is not awaited, so the form is
                        // returned before loading finishes.
                        overlay.PrepareAsync(vm.LoadAsync, () =>
                        {
                            profileCtrl.Visible = true;
                            overlay.Visible = false;
                        });

                        var form = new BaseForm
                        {
                            Text = "اطلاعات شخص",
                            RightToLeft = RightToLeft.Yes,
                            RightToLeftLayout = true,
                            BackColor = Color.White,
                            Controls = { holder }
                        };

                        return form;
                    },
                    allowMultiple: true);
            }
        }
        catch (Exception ex)
        {
            // Any failure, from the database or from building the tab, is logged before it is
            // shown.
            Belvivex.App.Utilities.Logger.AppLogger.LogError(ex, "DEBUG: مشکل در FrmPersonList.BtnProfileView_Click");

            if (!IsDisposed)
            {
                CustomMessageBox.Show("خطا: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        finally
        {
            // The button is enabled again only while the form still exists.
            if (!IsDisposed)
            {
                _ui.BtnProfileView.Enabled = true;
            }
        }
    }
}
