/*
 * Fills the person form from the loaded record aRO and manages its float accounts. When aRo is
 * true, the inserted-by label shows the session user and the lookup labels are left untouched.
 * Float account creation saves through a context the caller passes in and has no catch of its own,
 * so its exceptions reach the caller. Deletion of float accounts and loading of references turn
 * failures into message boxes instead.
 */
using ela;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services.acc;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel;

namespace Belvivex.App.Forms.Prs;

public partial class FrmPerson : BaseForm
{
    private async Task r()
    {
        if (aRO is not null && aRO.PersonReferences is not null)
        {
            try
            {
                // The spread builds a new list, so rows added or removed in the grid change this
                // BindingList, not the aRO.PersonReferences collection itself.
                var references = new BindingList<PersonReferences>([.. aRO.PersonReferences]) { AllowNew = true, AllowEdit = true, AllowRemove = true };
                aSm.DataSource = references;
                h();
                await Task.CompletedTask;
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show(jfo.bQp() + ex.Message, jfo.Fu(), icon: MessageBoxIcon.Error);
            }
        }
    }

    private async Task f()
    {
        if (aRO is not null)
        {
            // Set aRo shows the current session user; otherwise the stored inserter, falling back
            // to jfo.BK() when the navigation is null.
            ars.Text = !aRo ? aRO.InsertedByNavigation?.Name ?? jfo.BK() : Session.Current.UserName;
            arS.Text = aRO.UpdatedByNavigation?.Name ?? jfo.BK();
            arY.Text = aRO.UpdateVersion.ToString();
            await Task.CompletedTask;
        }
    }

    private async Task e()
    {
        if (aRO is not null && !aRo)
        {
            // A null id becomes 0 through GetValueOrDefault before the enum name lookup.
            aRy.Text = AppEnumHelper.GetName<AppEnums.Gender>(aRO.GenderId.GetValueOrDefault());
            aSf.Text = AppEnumHelper.GetName<AppEnums.CreditControlType>(aRO.CreditControlTypeId.GetValueOrDefault());
            arN.Text = await A<Provinces>(aRO.ProvinceId);
            arc.Text = await A<Counties>(aRO.CountyId);
            arC.Text = await A<Cities>(aRO.CityId);
        }
    }

    private async Task aHj()
    {
        // Returns with nothing done for a null record or Id 0, and again if the user declines the
        // prompt.
        if (aRO is null || aRO.Id == 0) return;
        if (!DialogHelper.ShowQuestion(jfo.bQQ(), jfo.bQq())) return;
        await aRn.DeleteAllImagesAsync(aRO.Id);
        V();
        await t();
    }

    private async Task<long> GenerateFloatAccountAsync(long personId, DBContext db)
    {
        // A return of 0 means no float account was created.
        if (personId == 0 || aRO is null || aRO.FloatAccountTypeId == 0)
            return 0;

        var floatAccountService = new FloatAccountService(aRm);
        var generatedCode = await floatAccountService.GenerateFloatAccountCodeAsync(aRO.FloatAccountTypeId);

        // The count includes accounts already saved for this person, plus one for the new one.
        var personsCount = await db.FloatAccounts.CountAsync(m => m.PersonId == personId) + 1;

        // The first account takes the plain name; e.g. with two existing accounts personsCount is
        // 3, giving Name + jfo.bQR() + "3".
        var name = personsCount is 1
            ? aRO.Name
            : $"{aRO.Name}{jfo.bQR()}{personsCount}";

        var entity = new FloatAccounts
        {
            CompanyId = Session.Current.CompanyId,
            BranchId = Session.Current.BranchId,
            FloatAccountTypeId = aRO.FloatAccountTypeId,
            Code = generatedCode,
            Name = name,
            PersonId = personId,
            Description = arp.Text?.Trim(),
            IsActive = true,
            InsertedBy = Session.Current.UserId,
            InsertServerDateTime = DateTimeHelper.GetServerDateTime(db),
            UpdateVersion = 1
        };
        await db.FloatAccounts.AddAsync(entity);
        // Saving assigns entity.Id, which is returned to the caller.
        await db.SaveChangesAsync();
        return entity.Id;
    }

    private async Task vAh(long floatAccountId)
    {
        if (!DialogHelper.ShowQuestion(jfo.bQr(), jfo.BaY()))
            return;

        try
        {
            // The context is disposed in the finally block on every path, including the not-found
            // return.
            var db = aRm.CreateDbContext();
            try
            {
                var item = await db.FloatAccounts.FirstOrDefaultAsync(m => m.Id == floatAccountId);

                if (item is null)
                {
                    CustomMessageBox.Show(jfo.bQS(), jfo.Fu(), icon: MessageBoxIcon.Error);
                    return;
                }

                db.FloatAccounts.Remove(item);
                await db.SaveChangesAsync();
                // s() runs only after the removal is saved and before the success message.
                await s();
                CustomMessageBox.Show(jfo.bQs(), jfo.mj(), icon: MessageBoxIcon.Information);
            }
            finally
            {
                db.Dispose();
            }
        }
        catch (DbUpdateException dbEx)
        {
            // An inner message containing the jfo.bQT() text gets its own error; any other update
            // failure shows jfo.bQU() plus the exception message.
            if (dbEx.InnerException?.Message.Contains(jfo.bQT()) == true)
            {
                CustomMessageBox.Show(jfo.bQt(), jfo.Fu(), icon: MessageBoxIcon.Error);
            }
            else
            {
                CustomMessageBox.Show(jfo.bQU() + dbEx.Message, jfo.Fu(), icon: MessageBoxIcon.Error);
            }
        }
        catch (Exception ex)
        {
            CustomMessageBox.Show(jfo.bQU() + ex.Message, jfo.Fu(), icon: MessageBoxIcon.Error);
        }
    }
}
