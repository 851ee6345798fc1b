/*
 * Reads, saves and deletes per-form custom field definitions, and supplies the product form with
 * captions and values for its three custom field columns. Each method creates and disposes its own
 * context from the injected factory, so no tracked state is shared between calls and returned
 * entities are detached. Company and branch filters also admit rows whose scope column is null, so
 * shared definitions appear alongside scoped ones. Saving reads the current session for the scope,
 * the user and the audit fields.
 */
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.ops
{
    /// <summary>
    /// فرم‌های داینامیک
    /// </summary>
    public class CustomFieldsService : ICustomFieldsService
    {
        /// <summary>
        /// Supplies a fresh context per call rather than one shared instance, so concurrent calls
        /// on this service do not share a context.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        public CustomFieldsService(IDbContextFactory<DBContext> dbContextFactory)
        {
            _dbContextFactory = dbContextFactory;
        }

        /// <summary>
        /// دریافت فرم‌های معتبر
        /// </summary>
        public async Task<List<FormInfo>> GetAvailableFormsAsync(long? companyId = null, long? branchId = null)
        {
            using var db = _dbContextFactory.CreateDbContext();

            // Inactive rows are not filtered out here, so a form whose fields are all inactive is
            // still listed.
            var query = db.Set<FormsCustomFields>().AsQueryable();

            // With no company given, no company filter applies and rows of every company are
            // included.
            if (companyId.HasValue)
                query = query.Where(x => x.CompanyId == companyId || x.CompanyId == null);

            if (branchId.HasValue)
                query = query.Where(x => x.BranchId == branchId || x.BranchId == null);

            // Grouping uses both the internal and the Persian name, so a form stored under two
            // different Persian names is listed twice.
            var formList = await query
                .GroupBy(x => new { x.RelatedFormName, x.RelatedFormFaName })
                .Select(g => new FormInfo
                {
                    RelatedFormName = g.Key.RelatedFormName,
                    FormPersianName = g.Key.RelatedFormFaName
                })
                .OrderBy(x => x.FormPersianName)
                .ToListAsync();

            return formList;
        }

        /// <summary>
        /// دریافت لیست فیلدهای یک فرم خاص
        /// </summary>
        public async Task<List<FormsCustomFields>> GetActiveCustomFieldsAsync(string formName, long? companyId = null, long? branchId = null)
        {
            using var db = _dbContextFactory.CreateDbContext();

            // Only active rows are returned, unlike GetByFormAsync, which also returns inactive
            // ones.
            var query = db.Set<FormsCustomFields>()
                          .Where(x => x.RelatedFormName == formName && x.IsActive);

            if (companyId.HasValue)
                query = query.Where(x => x.CompanyId == companyId || x.CompanyId == null);

            if (branchId.HasValue)
                query = query.Where(x => x.BranchId == branchId || x.BranchId == null);

            // A field defined both as a shared row and as a scoped row comes back twice, once per
            // row.
            return await query.OrderBy(x => x.FieldName).ToListAsync();
        }

        public async Task<List<FormsCustomFields>> GetByFormAsync(string formName, long? companyId = null, long? branchId = null)
        {
            using var db = _dbContextFactory.CreateDbContext();
            // AsNoTracking plus the projection below yields new instances carrying only the listed
            // columns; the audit columns are left at their defaults.
            var query = db.Set<FormsCustomFields>().AsNoTracking().Where(x => x.RelatedFormName == formName);

            if (companyId.HasValue)
                query = query.Where(x => x.CompanyId == companyId || x.CompanyId == null);

            if (branchId.HasValue)
                query = query.Where(x => x.BranchId == branchId || x.BranchId == null);

            return await query.OrderBy(x => x.FieldName)
                              .Select(x => new FormsCustomFields
                              {
                                  Id = x.Id,
                                  RelatedFormName = x.RelatedFormName,
                                  RelatedFormFaName = x.RelatedFormFaName,
                                  FieldName = x.FieldName,
                                  LabelText = x.LabelText,
                                  Description = x.Description,
                                  CompanyId = x.CompanyId,
                                  BranchId = x.BranchId,
                                  IsActive = x.IsActive
                              })
                              .ToListAsync();
        }

        public async Task<FormsCustomFields?> GetAsync(string formName, string fieldName, long? companyId = null, long? branchId = null)
        {
            using var db = _dbContextFactory.CreateDbContext();
            // A null companyId or branchId here matches only rows whose column is null, so the
            // caller gets only shared definitions unless it passes a scope.
            return await db.Set<FormsCustomFields>().FirstOrDefaultAsync(x =>
                    x.RelatedFormName == formName &&
                    x.FieldName == fieldName &&
                    x.IsActive &&
                    (x.CompanyId == companyId || x.CompanyId == null) &&
                    (x.BranchId == branchId || x.BranchId == null)
            );
        }

        public async Task<bool> SaveAsync(FormsCustomFields model)
        {
            // The match below spans all companies and branches when the model's scope is null,
            // since both sides of each condition then compare against null.
            using var db = _dbContextFactory.CreateDbContext();
            // The active row is preferred; an inactive row of the same field is matched when no
            // active one exists, so it is reactivated or edited in place instead of duplicated.
            var exist = await db.Set<FormsCustomFields>().OrderByDescending(x => x.IsActive).FirstOrDefaultAsync(x =>
                x.RelatedFormName == model.RelatedFormName &&
                x.FieldName == model.FieldName &&
                (x.CompanyId == model.CompanyId || x.CompanyId == null) &&
                (x.BranchId == model.BranchId || x.BranchId == null));

            // The matched row is edited in place; FieldName and RelatedFormName are not reassigned
            // because they were the match keys.
            if (exist != null)
            {
                // بروزرسانی فیلدهای قابل تغییر
                exist.CompanyId = exist.CompanyId == null ? null : Dtos.Session.Current.CompanyId;
                // A matched shared row (null company or branch) stays shared, so every other
                // company and branch still sees it; a scoped row keeps the session's scope it matched.
                exist.BranchId = exist.BranchId == null ? null : Dtos.Session.Current.BranchId;
                exist.LabelText = model.LabelText;
                exist.Description = model.Description;
                exist.RelatedFormFaName = model.RelatedFormFaName;
                exist.IsActive = model.IsActive;
                // The timestamp comes from the database server through this context rather than
                // from the local clock.
                exist.UpdateServerDateTime = Utilities.Helpers.DateTimeHelper.GetServerDateTime(db);
                exist.UpdatedBy = Dtos.Session.Current.UserId;
            }
            else
            {
                // Only this branch stamps InsertedBy and the insert time; the model's CompanyId
                // and BranchId are saved as supplied.
                model.InsertedBy = Dtos.Session.Current.UserId;
                model.InsertServerDateTime = Utilities.Helpers.DateTimeHelper.GetServerDateTime(db);

                db.Set<FormsCustomFields>().Add(model);
            }

            // True when at least one row was written.
            return await db.SaveChangesAsync() > 0;
        }

        public async Task<bool> DeleteAsync(long id)
        {
            using var db = _dbContextFactory.CreateDbContext();
            // FindAsync looks up by primary key; the row is removed for good, not marked inactive.
            var entity = await db.Set<FormsCustomFields>().FindAsync(id);
            if (entity != null)
            {
                db.Set<FormsCustomFields>().Remove(entity);
                return await db.SaveChangesAsync() > 0;
            }
            // An unknown id gives false without touching the database again.
            return false;
        }

        /// <summary>
        /// A field without an active definition keeps the default caption the product form shows
        /// for it ("CustomField 1" ...).
        /// </summary>
        public async Task<List<Belvivex.App.Services.prd.ProductCustomFieldColumn>> GetFieldsAsync()
        {
            // Uses the session's company and branch, so shared definitions and those of the
            // current scope both count.
            var defined = await GetActiveCustomFieldsAsync("FrmProduct", Dtos.Session.Current.CompanyId, Dtos.Session.Current.BranchId);
            var names = new[] { Utilities.Cache.CustomFieldNames.CustomField1, Utilities.Cache.CustomFieldNames.CustomField2, Utilities.Cache.CustomFieldNames.CustomField3 };
            // For each of the three property names, the label of the first matching active
            // definition wins; for example, with no definition for the second name, i is 1 and the
            // title becomes "CustomField 2".
            return names.Select((name, i) => new Belvivex.App.Services.prd.ProductCustomFieldColumn
            {
                PropertyName = name,
                Title = defined.FirstOrDefault(f => f.FieldName == name)?.LabelText ?? "CustomField " + (i + 1),
                SortOrder = i
            }).ToList();
        }

        public async Task<List<Belvivex.App.Services.prd.ProductCustomFieldRow>> GetProductCustomFieldRowsByIdsAsync(List<int> productIds)
        {
            using var db = _dbContextFactory.CreateDbContext();
            // Ids are widened to long to match the key type, so Contains translates to an IN list;
            // an empty list yields an empty result and a null list throws.
            var ids = productIds.Select(id => (long)id).ToList();
            // Ids with no product are skipped, so the result can be shorter than the input, and
            // its order is not tied to the order of the ids.
            return await db.Products.AsNoTracking()
                .Where(p => ids.Contains(p.Id))
                .Select(p => new Belvivex.App.Services.prd.ProductCustomFieldRow { Id = (int)p.Id, CustomField1 = p.CustomField1, CustomField2 = p.CustomField2, CustomField3 = p.CustomField3 })
                .ToListAsync();
        }
    }

}
