using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using System.Threading.Tasks;

namespace Belvivex.App.Forms.Crm
{
    public partial class FrmPersonWorksheet : BaseForm
    {
        private async Task LoadAccountChipsAsync()
        {
            // The context is disposed on return, so the chips are plain untracked values.
            await using DBContext context = await _dbContextFactory.CreateDbContextAsync();
            long companyId = Session.Current.CompanyId;
            long branchId = Session.Current.BranchId;
            // Rows with a null PersonId never match. _accountChips is replaced on each call, sorted by type
            // then code, and is empty when nothing matches.
            _accountChips = await (from x in context.FloatAccounts.AsNoTracking()
                        where x.PersonId == (long?)_personId && x.CompanyId == companyId && x.BranchId == branchId && x.IsActive
                        select new AccountChipItem
                        {
                            Id = x.Id,
                            Code = x.Code,
                            Name = x.Name,
                            TypeId = x.FloatAccountTypeId
                        }).OrderBy((AccountChipItem x) => x.TypeId).ThenBy((AccountChipItem x) => x.Code)
                .ToListAsync();
        }
    }
}
