/*
 * Picks one active float account of a given person that the current user may access, limited to
 * the main account type. It returns null when no permission service is set, when the user has no
 * accessible types (after a warning), or when nothing matches. A single match is returned as is,
 * and otherwise a selection dialog decides. BtnProfileView_Click calls it when a person has more
 * than one matching account.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.Data;

namespace Belvivex.App.Forms.Prs;

public partial class FrmPersonList : BaseForm
{
    private async Task<FloatAccounts?> SelectPersonFloatAccountAsync(long personId)
    {
        // Without a permission service no account can be filtered, so nothing is chosen and no
        // message is shown.
        if (Session.FloatAccountPermission is null)
        {
            return null;
        }

        // The permission lookup takes the type code as text, so the numeric value of the Main enum
        // member is turned into a string.
        string accountTypeCode = ((int)Belvivex.App.Dtos.Enums.FloatAccountTypesEnum.Main).ToString();
        var accessibleTypeIds = await Session.FloatAccountPermission.GetAccessibleTypeIdsByCodeAsync(
            Session.Current.UserId,
            accountTypeCode);

        // An empty set means no main-type account is visible to this user, so the caller gets null
        // after the warning.
        if (!accessibleTypeIds.Any())
        {
            CustomMessageBox.Show(
                "دسترسی لازم برای حساب‌های معین فعال وجود ندارد.",
                "دسترسی محدود",
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
            return null;
        }

        await using DBContext db = await _dbContextFactory.CreateDbContextAsync();

        // Person, Province and County are loaded eagerly, so the accounts carry that data after
        // the context is disposed. The name order is the order the dialog receives.
        var floatCodes = await db.FloatAccounts
            .Include(x => x.Person)
            .ThenInclude(p => p.Province)
            .Include(x => x.Person)
            .ThenInclude(p => p.County)
            .Where(x => x.PersonId == personId && x.IsActive && accessibleTypeIds.Contains(x.FloatAccountTypeId))
            .OrderBy(x => x.Name)
            .ToListAsync();

        if (!floatCodes.Any())
        {
            return null;
        }

        // A single match is returned without showing the dialog.
        if (floatCodes.Count == 1)
        {
            return floatCodes.First();
        }

        using FrmFloatAccountSelectDialog dialog = new FrmFloatAccountSelectDialog(floatCodes);
        DialogResult result = dialog.ShowDialog();

        // Cancelling the dialog and closing it without a pick both give null.
        if (result != DialogResult.OK || dialog.SelectedFloatAccount is null)
        {
            return null;
        }

        return dialog.SelectedFloatAccount;
    }
}
