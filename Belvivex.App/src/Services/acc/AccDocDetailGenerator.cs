/*
 * Builds the unsaved line items of an accounting document from the active configuration rows of a
 * document type, one debit or credit line per row. GenerateDocDetailsAsync opens a database
 * context, loads the rows and hands them with the caller's parameter dictionary to
 * ExecuteWithConfigsAsync. That method takes amounts, float accounts, department, project and bank
 * accounts from the parameters, resolving account keys through GetChartOfAccountIdByKeyAsync on
 * the same context. Company, branch and fiscal year come from Session.Current, which must be set
 * before generation. The list is returned without being saved.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Utilities.Cache;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.acc;

public class AccDocDetailGenerator : IAccDocDetailGenerator
{
    /// <summary>
    /// Each generation creates its own context from this factory, so concurrent calls share no
    /// context.
    /// </summary>
    private readonly IDbContextFactory<DBContext> _dbContextFactory;

    public AccDocDetailGenerator(IDbContextFactory<DBContext> dbContextFactory)
    {
        _dbContextFactory = dbContextFactory;
    }

    public async Task<List<AccDocDetails>> GenerateDocDetailsAsync(long accDocTypeId, long accDocId, Dictionary<string, object> sourceParams)
    {
        // One context serves the config query, the bank lookup and every per-line key lookup, and
        // is disposed when this method returns.
        await using var db = await _dbContextFactory.CreateDbContextAsync();
        // Only active configs are read, ordered by SortIndex, so the returned lines follow that
        // order; a type with no active configs yields an empty list.
        var configs = await db.AccDocConfigs
            .Include(x => x.ChartOfAccount)
            .Where(x => x.AccDocTypeId == accDocTypeId && x.IsActive == true)
            .OrderBy(x => x.SortIndex)
            .ToListAsync();

        return await ExecuteWithConfigsAsync(db, configs, accDocId, sourceParams);
    }

    private async Task<List<AccDocDetails>> ExecuteWithConfigsAsync(DBContext db, List<AccDocConfigs> configs, long accDocId, Dictionary<string, object> sourceParams)
{
    var details = new List<AccDocDetails>();

    // The copy uses a case-insensitive comparer, so template field names match parameter keys
    // whatever their case. The caller's dictionary is left unchanged.
    // Keys that differ only in case (for example the helper's department and project flags) would
    // make the copy constructor throw; copied one by one, the later key wins.
    var mergedParams = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
    foreach (var pair in sourceParams)
        mergedParams[pair.Key] = pair.Value;

    // These stay null unless the parameter parses to a positive id. For example "12" becomes 12,
    // while "0" or "abc" leaves it null and no line gets that account. A side flag is read only
    // when its id was accepted.
    long? departmentAccountId = null;
    long? projectAccountId = null;
    bool? departmentIsDebit = null;
    bool? projectIsDebit = null;

    if (mergedParams.TryGetValue(nameof(AccDocDetails.DepartmentAccountId), out var deptIdObj) && deptIdObj != null &&
        long.TryParse(deptIdObj.ToString(), out var deptId) && deptId > 0)
    {
        departmentAccountId = deptId;
        if (mergedParams.TryGetValue("DepartmentIsDebit", out var deptDebitObj) && deptDebitObj != null)
        {
            // Convert.ToBoolean accepts a bool or a "true"/"false" string and throws for values it
            // cannot convert.
            departmentIsDebit = Convert.ToBoolean(deptDebitObj);
        }
    }

    if (mergedParams.TryGetValue(nameof(AccDocDetails.ProjectAccountId), out var projIdObj) && projIdObj != null &&
        long.TryParse(projIdObj.ToString(), out var projId) && projId > 0)
    {
        projectAccountId = projId;
        if (mergedParams.TryGetValue("ProjectIsDebit", out var projDebitObj) && projDebitObj != null)
        {
            projectIsDebit = Convert.ToBoolean(projDebitObj);
        }
    }

    // Bank ChartOfAccount
    long? bankAccountChartOfAccountId = null;
    string? bankChartOfAccountName = null;

    // The BankAccountId parameter is matched against ChartOfAccounts ids. A positive id with no
    // matching row stops generation with an exception, while a missing, null or non-positive value
    // is ignored.
    if (mergedParams.TryGetValue(nameof(AccDocs.BankAccountId), out var bankAccObj) && bankAccObj != null)
    {
        if (long.TryParse(bankAccObj.ToString(), out var bankAccId) && bankAccId > 0)
        {
            var bank = await db.ChartOfAccounts
                .Where(x => x.Id == bankAccId)
                .Select(x => new { x.Id, x.Name, x.Code })
                .FirstOrDefaultAsync();
            if (bank != null)
            {
                bankAccountChartOfAccountId = bank.Id;
                bankChartOfAccountName = bank.Name;
                _ = bank.Code;
            }
            else
            {
                throw new Exception($"BankAccount not found: {bankAccId}");
            }
        }
    }

    // The document type is read from the first config; with no configs it is 0 and the loop below
    // never runs.
    var configTypeId = configs.FirstOrDefault()?.AccDocTypeId ?? 0;
    var isBankChargeOrProfit =
        configTypeId == AccDocTypeCache.TryGetId(AppEnums.SystemDocType.BankExpense) ||
        configTypeId == AccDocTypeCache.TryGetId(AppEnums.SystemDocType.BankInterestIncome);

    foreach (var config in configs)
    {
        // --- محاسبه مبلغ از sourceParams ---
        decimal amount = 0;
        // A missing field name or parameter key leaves the amount at 0, and a null value also
        // gives 0; a non-numeric value makes Convert.ToDecimal throw.
        if (!string.IsNullOrEmpty(config.AmountSourceField) && mergedParams.TryGetValue(config.AmountSourceField, out var amountObj))
        {
            amount = Convert.ToDecimal(amountObj ?? 0);
        }

        // Only optional rows are dropped at zero; a non-optional row still produces a line with
        // zero debit and credit.
        if (config.IsOptional == true && amount == 0)
            continue;

        // Runs one query per config; an empty key yields account id 0 rather than an error.
        long accId = await GetChartOfAccountIdByKeyAsync(db, config.ChartOfAccountKey);

        // For bank expense and bank interest documents, the debit line fed by ChargeAmount is
        // posted to the bank's own account instead of the configured one.
        if (isBankChargeOrProfit &&
            config.SideType == AppEnums.ChartOfAccountSide.Debit &&
            config.AmountSourceField == nameof(AppEnums.PropOrDtoCs.ChargeAmount) &&
            bankAccountChartOfAccountId.HasValue &&
            bankAccountChartOfAccountId.Value > 0)
        {
            accId = bankAccountChartOfAccountId.Value;
        }

        // floatAccountId از sourceParams یا پیش‌فرض مربوطه
        long? floatAccountId = null;

        // The float account comes from the named parameter first, then from the active default for
        // the current company, branch and fiscal year whose name equals the field name; if both
        // give nothing, generation stops with an exception.
        if (config.UseFloatAccount == true && !string.IsNullOrEmpty(config.FloatAccountSourceField))
        {
            if (mergedParams.TryGetValue(config.FloatAccountSourceField, out var fltObj) && fltObj != null &&
                long.TryParse(fltObj.ToString(), out long fltFromParams) && fltFromParams > 0)
            {
                floatAccountId = fltFromParams;
            }

            if (floatAccountId == null || floatAccountId == 0)
            {
                floatAccountId = await db.DefaultFloatAccounts
                    .Where(x =>
                        x.AccConfigFloatAccountName == config.FloatAccountSourceField &&
                        x.CompanyId == Session.Current.CompanyId &&
                        x.BranchId == Session.Current.BranchId &&
                        x.FiscalYearId == Session.Current.FiscalYearId &&
                        x.IsActive == true)
                    .Select(x => x.FloatAccountId)
                    .FirstOrDefaultAsync();
            }

            if (floatAccountId == null || floatAccountId == 0)
                throw new Exception($"پیش‌فرض تفصیل {config.ConfigName} برای {config.FloatAccountSourceField} پیدا نشد");
        }

        var isDebit = config.SideType == AppEnums.ChartOfAccountSide.Debit;
        long? resultedDepartmentAccountId = null;
        long? resultedProjectAccountId = null;

        // A department goes on a line when no side flag was given or the flag matches the line's
        // side. With DepartmentIsDebit = true, debit lines get it and credit lines get null;
        // projects follow the same rule below.
        if (departmentAccountId.HasValue && departmentAccountId.Value > 0)
        {
            if (departmentIsDebit.HasValue)
            {
                if (departmentIsDebit.Value == isDebit)
                    resultedDepartmentAccountId = departmentAccountId;
            }
            else
            {
                resultedDepartmentAccountId = departmentAccountId;
            }
        }

        if (projectAccountId.HasValue && projectAccountId.Value > 0)
        {
            if (projectIsDebit.HasValue)
            {
                if (projectIsDebit.Value == isDebit)
                    resultedProjectAccountId = projectAccountId;
            }
            else
            {
                resultedProjectAccountId = projectAccountId;
            }
        }

        var description = config.ConfigName;
        if (isBankChargeOrProfit &&
            config.SideType == AppEnums.ChartOfAccountSide.Debit &&
            config.AmountSourceField == nameof(AppEnums.PropOrDtoCs.ChargeAmount) &&
            bankAccountChartOfAccountId.HasValue)
        {
            // The bank's name is appended, or its id when the name is null, so a config named
            // "Charge" becomes "Charge - " followed by that name.
            description = config.ConfigName + " - " + (bankChartOfAccountName ?? bankAccountChartOfAccountId.ToString());
        }

        // The amount lands in the column matching SideType and the other column is 0.
        var docDetail = new AccDocDetails
        {
            CompanyId = Session.Current.CompanyId,
            BranchId = Session.Current.BranchId,
            FiscalYearId = Session.Current.FiscalYearId,
            AccDocId = accDocId,
            SortIndex = config.SortIndex,
            ChartOfAccountId = accId,
            FloatAccountId = floatAccountId,
            Debit = config.SideType == AppEnums.ChartOfAccountSide.Debit ? amount : 0,
            Credit = config.SideType == AppEnums.ChartOfAccountSide.Credit ? amount : 0,
            Description = description,
            DepartmentAccountId = resultedDepartmentAccountId,
            ProjectAccountId = resultedProjectAccountId
        };

        details.Add(docDetail);
    }

    return details;
}
    /// <summary>
    /// Returns 0 for an empty key without querying; otherwise the first matching Id. A result of 0
    /// means no row matched and raises an exception.
    /// </summary>
    private async Task<long> GetChartOfAccountIdByKeyAsync(DBContext db, string key)
    {
        if (string.IsNullOrEmpty(key))
            return 0;

        var vId = await db.ChartOfAccounts
            .Where(x => x.Key == key)
            .Select(x => x.Id)
            .FirstOrDefaultAsync();

        if (vId == 0)
            throw new Exception("حسابی با کلید " + key + " یافت نشد");

        return vId;
    }
}
