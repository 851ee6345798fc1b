using Belvivex.App.Dtos;
using Belvivex.App.ViewModels.Prs;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace Belvivex.App.Services.prs
{
    /// <summary>The rows of the person list (FrmPersonList).</summary>
    public static class PersonViewService
    {
        /// <summary>
        /// One page of the company's persons whose code, name, national code, mobile or phone holds
        /// the search text, newest code first, and the number of all matching persons. A page size
        /// of 0 or less gives every matching person. isOfficeFilter true keeps those in a person
        /// category, false those in none, null every person.
        /// </summary>
        public static async Task<(List<PersonListItemViewModel> Persons, int TotalCount)> GetPersonsAsync(string searchText, int pageNumber, int pageSize, bool? isOfficeFilter = null)
        {
            var factory = Program.ServiceProvider.GetRequiredService<IDbContextFactory<DBContext>>();
            await using var context = await factory.CreateDbContextAsync();
            var query = PersonListService.Search(context, searchText, isOfficeFilter);
            var totalCount = await query.CountAsync();
            var ordered = query.OrderByDescending(p => p.Id).AsQueryable();
            if (pageSize > 0)
                ordered = ordered.Skip((Math.Max(pageNumber, 1) - 1) * pageSize).Take(pageSize);

            var persons = await ordered
                .Select(p => new
                {
                    p.Id,
                    p.Code,
                    p.Name,
                    p.MobileNumber,
                    p.PhoneNumber,
                    Category = p.PersonCategory != null ? p.PersonCategory.Name : null,
                    AccountType = p.FloatAccountType.Name,
                    p.CustomField1,
                    p.CustomField2,
                    p.CustomField3
                })
                .ToListAsync();

            return (persons.Select(p => new PersonListItemViewModel
            {
                Id = p.Id,
                PersonTitle = p.Code,
                PersonName = p.Name,
                PersonPhone = string.IsNullOrWhiteSpace(p.MobileNumber) ? p.PhoneNumber : p.MobileNumber,
                OfficeText = p.Category,
                Rel = p.AccountType,
                CustomFields = new Dictionary<string, object?>
                {
                    [nameof(Persons.CustomField1)] = p.CustomField1,
                    [nameof(Persons.CustomField2)] = p.CustomField2,
                    [nameof(Persons.CustomField3)] = p.CustomField3
                }
            }).ToList(), totalCount);
        }
    }

    /// <summary>Counts of the person list (FrmPersonList).</summary>
    public static class PersonListService
    {
        /// <summary>
        /// The number of persons the list's filters give: the province (locId, 0 for any), only
        /// active persons when activeOnly, and unless all is true those in a person category
        /// (isOfficeFilter true) or in none (false); then the search text.
        /// </summary>
        public static Task<int> CountQueryAsync(DBContext context, int locId, bool activeOnly, bool? all, bool? isOfficeFilter, string filterText)
        {
            var query = Search(context, filterText, all == true ? null : isOfficeFilter);
            if (locId > 0) query = query.Where(p => p.ProvinceId == locId);
            if (activeOnly) query = query.Where(p => p.IsActive);
            return query.CountAsync();
        }

        /// <summary>
        /// The company's persons whose code, name, national code, mobile or phone holds the text; in a person
        /// category when inCategory is true, in none when false.
        /// </summary>
        internal static IQueryable<Persons> Search(DBContext context, string text, bool? inCategory = null)
        {
            var companyId = Session.Current.CompanyId;
            var query = context.Persons.AsNoTracking().Where(p => p.CompanyId == companyId);
            if (inCategory.HasValue) query = query.Where(p => (p.PersonCategoryId != null) == inCategory.Value);
            text = text?.Trim();
            if (!string.IsNullOrEmpty(text))
                query = query.Where(p => p.Code.Contains(text) || p.Name.Contains(text) || p.NationalCode.Contains(text) ||
                                         (p.MobileNumber != null && p.MobileNumber.Contains(text)) ||
                                         (p.PhoneNumber != null && p.PhoneNumber.Contains(text)));
            return query;
        }
    }
}
