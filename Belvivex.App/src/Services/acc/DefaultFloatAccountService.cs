/*
 * Stores and reads which float account is the default for a named field of the accounting document
 * configs, per company and optionally per branch and fiscal year. Reads accept both exact-scope
 * and company-wide rows and rank the more specific ones first. GetAllSettingsAsync joins those
 * rows against the active doc configs that draw on a float account, producing one view row per
 * field. Writes match the exact scope only, insert or update a row and stamp it with the user from
 * Session.Current, while deletion just deactivates the row. Every method opens and disposes its
 * own context from the factory, so nothing is tracked across calls.
 */
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Dtos;

namespace Belvivex.App.Services.acc
{
    /// <summary>
    /// خدمة الإعدادات الافتراضية للحسابات العائمة
    /// Default Float Account Service
    /// </summary>
    public class DefaultFloatAccountService : IDefaultFloatAccountService
    {
        /// <summary>
        /// The factory is kept rather than a context so each call gets a fresh DBContext that is
        /// disposed when the method returns.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;

        public DefaultFloatAccountService(IDbContextFactory<DBContext> dbContextFactory)
        {
            _dbContextFactory = dbContextFactory;
        }

        /// <summary>
        /// الحصول على الحساب العائم الافتراضي
        /// </summary>
        public async Task<long?> GetDefaultFloatAccountIdAsync(
            string fieldName,
            long companyId,
            long? branchId = null,
            long? fiscalYearId = null)
        {
            using var dbContext = await _dbContextFactory.CreateDbContextAsync();

            // A row applies when its branch and fiscal year equal the arguments or are null, so
            // company-wide rows serve as a fallback: rows of a branch come first, then rows of a
            // fiscal year. Under EF Core null semantics a null argument matches only null columns.
            var setting = await dbContext.DefaultFloatAccounts
                .AsNoTracking()
                .Where(s => s.AccConfigFloatAccountName == fieldName &&
                           s.CompanyId == companyId &&
                           s.IsActive &&
                           (s.BranchId == branchId || s.BranchId == null) &&
                           (s.FiscalYearId == fiscalYearId || s.FiscalYearId == null))
                .OrderBy(s => s.BranchId == null).ThenBy(s => s.FiscalYearId == null)
                .Select(s => s.FloatAccountId)
                .FirstOrDefaultAsync();

            // An empty result yields the default value, and a non-positive account id is handled
            // the same way, so callers get null whenever no usable default exists.
            return setting > 0 ? setting : null;
        }

        /// <summary>
        /// الحصول على جميع الإعدادات
        /// </summary>
        public async Task<List<DefaultFloatAccountViewModel>> GetAllSettingsAsync(
            long companyId,
            long? branchId = null,
            long? fiscalYearId = null)
        {
            using var dbContext = await _dbContextFactory.CreateDbContextAsync();

            // Loaded with tracking and with FloatAccount included so the account name is at hand
            // for the view rows; the same specificity ordering as the single lookup is what the
            // later FirstOrDefault relies on.
            var settings = await dbContext.DefaultFloatAccounts
                .Include(s => s.FloatAccount)
                .Where(s => s.CompanyId == companyId &&
                           s.IsActive &&
                           (s.BranchId == branchId || s.BranchId == null) &&
                           (s.FiscalYearId == fiscalYearId || s.FiscalYearId == null))
                .OrderBy(s => s.BranchId == null).ThenBy(s => s.FiscalYearId == null)
                .ToListAsync();

            // الحقول من إعدادات المستند (AccDocConfigs) التي تشير إلى حساب عائم
            var docConfigFloatFields = await dbContext.AccDocConfigs
                .Include(d => d.ChartOfAccount)
                .Where(d => d.UseFloatAccount == true
                            && !string.IsNullOrEmpty(d.FloatAccountSourceField)
                            && d.IsActive == true)
                .Select(d => new { FieldName = d.FloatAccountSourceField, ConfigName = d.ConfigName, ChartOfAccountKey = d.ChartOfAccount != null ? d.ChartOfAccount.Key : null, ChartOfAccountName = d.ChartOfAccount != null ? d.ChartOfAccount.Name : "", AccDocTypeName = d.AccDocType != null ? d.AccDocType.Name : "" })
                .ToListAsync();
            // DistinctBy is applied in memory: EF does not translate it and net48 has no Queryable.DistinctBy.
            docConfigFloatFields = docConfigFloatFields.GroupBy(f => f.FieldName).Select(g => g.First()).ToList();

            // قائمة بالحقول الموجودة في مستندات الحسابات
            var result = docConfigFloatFields.Select(f =>
            {
                // The settings list can hold both scoped and company-wide rows for a field; the
                // first one, the most specific (as GetDefaultFloatAccountIdAsync picks it), is shown.
                var setting = settings.FirstOrDefault(s => s.AccConfigFloatAccountName == f.FieldName);
                // The type comes from the doc config's chart-of-accounts key, not from the
                // setting, so a field shows its type even when no setting exists.
                var chartOfAccountTypeName = GetChartOfAccountTypeName(f.ChartOfAccountKey);
                // A field with no setting still gets a row with HasSetting false, FloatAccountId
                // and SettingId 0 and a placeholder account name, so callers can list fields that
                // still lack a default.
                return new DefaultFloatAccountViewModel
                {
                    FieldName = f.FieldName ?? string.Empty,
                    FieldDescription = $"{f.AccDocTypeName} - {f.ConfigName}",
                    FloatAccountTypeName = chartOfAccountTypeName,
                    FloatAccountId = setting?.FloatAccountId ?? 0,
                    FloatAccountName = setting?.FloatAccount?.Name ?? "<حساب غير محدد>",
                    SettingId = setting?.Id ?? 0,
                    HasSetting = setting != null
                };
            }).OrderBy(x => x.FieldDescription).ToList();

            // Rows are sorted by the combined "doc type - config name" text built above.
            return result;
        }

        /// <summary>
        /// تحديد نوع الحساب حسب Key دليل الحسابات (3=عملاء، 4=موردين، 10=شركاء، 11=بنوك، 12=صناديق، 13=موظفين)
        /// </summary>
        private string GetChartOfAccountTypeName(string? chartOfAccountKey)
        {
            // A null or empty key, as when the doc config has no chart of accounts, returns the
            // undetermined label without touching the map.
            if (string.IsNullOrEmpty(chartOfAccountKey))
                return "غير محدد";

            // The map is rebuilt on every call, and lookups compare the key text ordinally,
            // ignoring case.
            var typeMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "3", "عميل" },
                { "4", "مورد" },
                { "10", "شريك" },
                { "11", "بنك" },
                { "12", "صندوق" },
                { "13", "موظف" }
            };

            // Any key outside the six listed, for example "7", falls back to the generic
            // float-account label.
            return typeMap.TryGetValue(chartOfAccountKey, out var typeName) ? typeName : "حساب عائم";
        }

        /// <summary>
        /// تعيين الحساب العائم الافتراضي
        /// </summary>
        public async Task SetDefaultFloatAccountAsync(
            string fieldName,
            long floatAccountId,
            long companyId,
            long? branchId = null,
            long? fiscalYearId = null)
        {
            using var dbContext = await _dbContextFactory.CreateDbContextAsync();

            // Validating first means a missing account throws before any setting row is read or
            // changed; the found account's Name is then copied onto the setting.
            var floatAccount = await dbContext.FloatAccounts.FindAsync(floatAccountId);
            if (floatAccount == null)
                throw new InvalidOperationException("الحساب العائم المحدد غير موجود");

            // Unlike the reads, this matches the exact scope: with branchId 5 and no fiscal year
            // it finds only the row whose BranchId is 5 and FiscalYearId is null, never a
            // company-wide row. IsActive is not filtered, so a deactivated row for the same scope
            // is reused.
            var existingSetting = await dbContext.DefaultFloatAccounts
                .FirstOrDefaultAsync(s => s.AccConfigFloatAccountName == fieldName &&
                                         s.CompanyId == companyId &&
                                         (s.BranchId == branchId || (s.BranchId == null && branchId == null)) &&
                                         (s.FiscalYearId == fiscalYearId || (s.FiscalYearId == null && fiscalYearId == null)));

            if (existingSetting != null)
            {
                existingSetting.FloatAccountId = floatAccountId;
                existingSetting.FloatAccountName = floatAccount.Name;
                existingSetting.Description = $"الحساب العائم الافتراضي لحقل {fieldName}";
                // This reactivates a row that DeleteSettingAsync had deactivated.
                existingSetting.IsActive = true;
                existingSetting.UpdatedBy = Session.Current.UserId;
                existingSetting.UpdateServerDateTime = DateTime.Now;
                // The version is incremented on every change, starting from 1 on insert.
                existingSetting.UpdateVersion++;
            }
            else
            {
                var newSetting = new DefaultFloatAccounts
                {
                    AccConfigFloatAccountName = fieldName,
                    FloatAccountId = floatAccountId,
                    FloatAccountName = floatAccount.Name,
                    CompanyId = companyId,
                    BranchId = branchId,
                    FiscalYearId = fiscalYearId,
                    Description = $"الحساب العائم الافتراضي لحقل {fieldName}",
                    IsActive = true,
                    InsertedBy = Session.Current.UserId,
                    InsertServerDateTime = DateTime.Now,
                    UpdateVersion = 1,
                    UniqueId = Guid.NewGuid()
                };

                await dbContext.DefaultFloatAccounts.AddAsync(newSetting);
            }

            // One save persists either the tracked update or the newly added row.
            await dbContext.SaveChangesAsync();
        }

        /// <summary>
        /// حذف إعداد
        /// </summary>
        public async Task DeleteSettingAsync(long id)
        {
            // Deletion is soft: the row stays, marked inactive, so both reads skip it and
            // SetDefaultFloatAccountAsync can revive it for the same scope. An unknown id is
            // ignored without error.
            using var dbContext = await _dbContextFactory.CreateDbContextAsync();

            var setting = await dbContext.DefaultFloatAccounts.FindAsync(id);
            if (setting != null)
            {
                setting.IsActive = false;
                setting.UpdatedBy = Session.Current.UserId;
                setting.UpdateServerDateTime = DateTime.Now;
                setting.UpdateVersion++;
                await dbContext.SaveChangesAsync();
            }
        }
    }
}
