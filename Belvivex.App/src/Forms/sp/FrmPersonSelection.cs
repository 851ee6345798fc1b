using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Prs;
using Belvivex.App.Utilities;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Forms.sp;

/// <summary>
/// Customer picker of the sale order: the active person float accounts of the company (the same list the
/// sale invoice picks its customer from), narrowed to a person category / float account type when given
/// (0 = all). The picked value is the float account id.
/// </summary>
public class FrmPersonSelection : FrmFloatAccountSelectDialog, IPickerForm<long>
{
    public FrmPersonSelection(object? router, long personTypeId, long personCategoryId, List<long> departmentIds)
        : base(LoadAccounts(personTypeId, personCategoryId))
    {
    }

    public bool HasSelection => SelectedFloatAccount != null;
    public long SelectedEntity => SelectedFloatAccount?.Id ?? 0;

    private static List<FloatAccounts> LoadAccounts(long personTypeId, long personCategoryId)
    {
        var factory = Program.ServiceProvider.GetRequiredService<IDbContextFactory<DBContext>>();
        using var db = factory.CreateDbContext();
        long companyId = Session.Current.CompanyId;
        return db.FloatAccounts
            .Include(f => f.Person!).ThenInclude(p => p.Province)
            .Include(f => f.Person!).ThenInclude(p => p.County)
            .AsNoTracking()
            .Where(f => f.CompanyId == companyId && f.PersonId != null && f.IsActive)
            .Where(f => personTypeId <= 0 || f.FloatAccountTypeId == personTypeId)
            .Where(f => personCategoryId <= 0 || f.Person!.PersonCategoryId == personCategoryId)
            .OrderBy(f => f.Code)
            .ToList();
    }
}
