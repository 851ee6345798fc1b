/*
 * Reads accounting helper document types, their active configuration rows and the float accounts
 * allowed for a configuration source field, and saves a helper document together with the
 * reference accounting document generated from it. Each public method opens its own short-lived
 * DBContext from the injected factory, and the read methods run without change tracking.
 * SaveDocumentAsync builds a field-value dictionary from the helper document and the view-model
 * rows, then inserts or updates the helper row. On update it first deletes the previous reference
 * document through the document service, then asks that service to create a new one, all inside
 * one transaction on the same context. GetFloatAccountsAsync relies on the private mapping from
 * source fields to float account type ids, and GetDisplayName maps the same set of source field
 * strings to labels.
 */
using ela;
using System.Windows.Forms;
using Belvivex.App.Dtos;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.acc
{
    /// <summary>
    /// پیاده‌سازی سرویس عملیات حسابداری دستیار که به متد ثبت و ویرایش سند مرجع می‌دهد
    /// </summary>
    public class AccountingHelperService : IAccountingHelperService
    {
        /// <summary>
        /// Each call creates its own context from this factory, and the context is disposed when
        /// the method returns. SaveDocumentAsync passes its context to the document service, so
        /// both share one transaction.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _contextFactory;
        /// <summary>
        /// Its DeleteDocumentAsync and CreateDocumentAsync are always called with this class's
        /// context, so their writes commit or roll back together with the helper row.
        /// </summary>
        private readonly IAccountingDocumentService _docService;

        /// <summary>
        /// سازنده سرویس حسابداری دستیار با تزریق کارخانه کانتکست دیتابیس و سرویس سند مرجع
        /// </summary>
        /// <param name="dbContextFactory">کارخانه ایجاد نمونه‌های کانتکست دیتابیس</param>
        /// <param name="docService">سرویس عملیات سند مرجع حسابداری</param>
        public AccountingHelperService(IDbContextFactory<DBContext> dbContextFactory, IAccountingDocumentService docService)
        {
            _contextFactory = dbContextFactory;
            _docService = docService;
        }

        /// <summary>
        /// بازیابی لیست تنظیمات حسابداری بر اساس نوع سند دستیار
        /// </summary>
        /// <param name="docTypeId">شناسه نوع سند دستیار</param>
        /// <returns>لیست تنظیمات حسابداری فعال</returns>
        public async Task<List<AccDocConfigs>> GetConfigsAsync(long docTypeId)
        {
            using var ctx = await _contextFactory.CreateDbContextAsync();
            // Returns only active configuration rows of the given type, ordered by SortIndex. An
            // id with no rows gives an empty list, not null.
            return await ctx.AccDocConfigs
                .AsNoTracking()
                .Where(c => c.AccDocTypeId == docTypeId && c.IsActive)
                .OrderBy(c => c.SortIndex)
                .ToListAsync();
        }

        /// <summary>
        /// تشخیص انواع حساب تفصیلی مجاز بر اساس نام فیلد منبع تنظیمات
        /// </summary>
        private List<long>? GetFloatAccountTypeFilterIds(string sourceField)
        {
            // Maps a source field string to root float account type ids by exact, case-sensitive
            // equality with the ela.jfo values. Null or any unmatched string gives null, which
            // GetFloatAccountsAsync treats as no accounts. GetFloatAccountsAsync later widens
            // these roots to include their direct child types.
            if (sourceField == null)
            {
                return null;
            }
            if (sourceField == ela.jfo.F() || sourceField == ela.jfo.L() || sourceField == ela.jfo.j())
            {
                return new List<long> { 4 };
            }
            if (sourceField == ela.jfo.K() || sourceField == ela.jfo.l() || sourceField == ela.jfo.d())
            {
                return new List<long> { 5 };
            }
            // This group of nine fields is the only one that maps to more than one root id; every
            // other group maps to a single id.
            if (sourceField == ela.jfo.k() || sourceField == ela.jfo.m() || sourceField == ela.jfo.I() ||
                sourceField == ela.jfo.E() || sourceField == ela.jfo.f() || sourceField == ela.jfo.g() ||
                sourceField == ela.jfo.G() || sourceField == ela.jfo.H() || sourceField == ela.jfo.h())
            {
                return [1, 6, 7];
            }
            if (sourceField == ela.jfo.J())
            {
                return [6];
            }
            if (sourceField == ela.jfo.Uw())
            {
                return [2];
            }
            if (sourceField == ela.jfo.aG())
            {
                return [3];
            }
            if (sourceField == ela.jfo.ag())
            {
                return [7];
            }
            if (sourceField == ela.jfo.aH())
            {
                return [8];
            }
            if (sourceField == ela.jfo.ah())
            {
                return [9];
            }
            return null;
        }

        /// <summary>
        /// بازیابی لیست حساب‌های تفصیلی مرتبط با فیلد مقدار منبع تنظیمات
        /// </summary>
        /// <param name="sourceField">نام فیلد منبع</param>
        /// <returns>لیست حساب‌های تفصیلی فعال</returns>
        public async Task<List<FloatAccounts>> GetFloatAccountsAsync(string sourceField)
        {
            using var ctx = await _contextFactory.CreateDbContextAsync();

            // Folds aliases before the lookup: L() and j() become F(), K() and l() become d(), m()
            // and k() become f(). Each alias already maps to the same ids as its target in
            // GetFloatAccountTypeFilterIds (for example, L() and F() both give [4]), so the ids
            // for each group do not change. All other strings pass through as they are.
            if (sourceField == ela.jfo.L() || sourceField == ela.jfo.j())
            {
                sourceField = ela.jfo.F();
            }
            else if (sourceField == ela.jfo.K() || sourceField == ela.jfo.l())
            {
                sourceField = ela.jfo.d();
            }
            else if (sourceField == ela.jfo.m() || sourceField == ela.jfo.k())
            {
                sourceField = ela.jfo.f();
            }


            // A null sourceField fails every comparison above and gets null here, so the method
            // returns an empty list instead of throwing.
            var typeFilterIds = GetFloatAccountTypeFilterIds(sourceField);

            List<long> allTypeIds;
            // The query keeps each type whose Id is in the filter or whose ParentId is in it,
            // which reaches only one level down. With filter [6], a type whose ParentId is 6 is
            // included, but a type whose parent has ParentId 6 is not.
            if (typeFilterIds != null && typeFilterIds.Any())
            {
                // دریافت تمامی زیرشاخه‌های نوع حساب تفصیلی انتخاب شده
                allTypeIds = await ctx.FloatAccountTypes
                    .AsNoTracking()
                    .Where(t => (t.ParentId.HasValue && typeFilterIds.Contains(t.ParentId.Value)) || typeFilterIds.Contains(t.Id))
                    .Select(t => t.Id)
                    .ToListAsync();

                allTypeIds = allTypeIds.Distinct().ToList();
            }
            else
            {
                allTypeIds = new List<long>();
            }

            // An empty id set ends the method before a second query is sent. This happens for an
            // unmatched field or for roots that have no rows in FloatAccountTypes.
            if (allTypeIds == null || !allTypeIds.Any())
            {
                return new List<FloatAccounts>();
            }

            // Returns active float accounts of any collected type, sorted by Name. Inactive
            // accounts are left out even when their type matches.
            return await ctx.FloatAccounts
                .AsNoTracking()
                .Where(f => allTypeIds.Contains(f.FloatAccountTypeId) && f.IsActive)
                .OrderBy(f => f.Name)
                .ToListAsync();
        }

        /// <summary>
        /// ترجمه نام فیلدهای فنی منبع تنظیمات به عنوان فارسی
        /// </summary>
        public string GetDisplayName(string sourceField)
        {
            // Returns the label paired with each known source field, testing the fields in order
            // with exact string equality. It covers the same twenty-one fields that
            // GetFloatAccountTypeFilterIds recognises.
            if (sourceField == ela.jfo.F())
                return ela.jfo.O();
            if (sourceField == ela.jfo.L())
                return ela.jfo.UX();
            if (sourceField == ela.jfo.j())
                return ela.jfo.Ux();
            if (sourceField == ela.jfo.K())
                return ela.jfo.Uy();
            if (sourceField == ela.jfo.d())
                return ela.jfo.n();
            if (sourceField == ela.jfo.l())
                return ela.jfo.UY();
            if (sourceField == ela.jfo.m())
                return ela.jfo.UZ();
            if (sourceField == ela.jfo.k())
                return ela.jfo.Uz();
            if (sourceField == ela.jfo.f())
                return ela.jfo.o();
            if (sourceField == ela.jfo.g())
                return ela.jfo.uA();
            if (sourceField == ela.jfo.H())
                return ela.jfo.P();
            if (sourceField == ela.jfo.h())
                return ela.jfo.p();
            if (sourceField == ela.jfo.G())
                return ela.jfo.Q();
            if (sourceField == ela.jfo.E())
                return ela.jfo.R();
            if (sourceField == ela.jfo.I())
                return ela.jfo.uB();
            if (sourceField == ela.jfo.J())
                return ela.jfo.S();
            if (sourceField == ela.jfo.Uw())
                return ela.jfo.aI();
            if (sourceField == ela.jfo.aG())
                return ela.jfo.ai();
            if (sourceField == ela.jfo.ag())
                return ela.jfo.aJ();
            if (sourceField == ela.jfo.aH())
                return ela.jfo.ua();
            if (sourceField == ela.jfo.ah())
                return ela.jfo.aK();
            // Any other non-null string comes back with every occurrence of ela.jfo.x() replaced
            // by ela.jfo.Y(). Null returns ela.jfo.D() instead of throwing.
            return sourceField?.Replace(ela.jfo.x(), ela.jfo.Y()) ?? ela.jfo.D();
        }

        /// <summary>
        /// بازیابی لیست انواع اسناد حسابداری دستیار
        /// </summary>
        /// <returns>لیست انواع اسناد دستیار</returns>
        public async Task<List<AccDocTypes>> GetDocumentTypesAsync()
        {
            using var ctx = await _contextFactory.CreateDbContextAsync();
            // Lists only types whose IsAccHelper equals true, ordered by Id.
            return await ctx.AccDocTypes
                .AsNoTracking()
                .Where(d => d.IsAccHelper == true)
                .OrderBy(d => d.Id)
                .ToListAsync();
        }

        /// <summary>
        /// بازیابی سند دستیار مشخص شده به همراه تفصیلی‌ها و مراکز هزینه/پروژه
        /// </summary>
        /// <param name="docId">شناسه سند دستیار</param>
        /// <returns>آبجکت سند دستیار یا نال در صورت نبود سند</returns>
        public async Task<AccHelperDocs?> GetDocumentAsync(long docId)
        {
            using var ctx = await _contextFactory.CreateDbContextAsync();
            // Loads the document with its type, both float accounts and the department, project
            // and expense accounts in one query, and returns null when no row has that Id. The
            // entity is untracked, so editing it and passing it to SaveDocumentAsync goes through
            // the update branch, which copies fields onto a freshly loaded row.
            return await ctx.AccHelperDocs
                .AsNoTracking()
                .Include(d => d.AccDocType)
                .Include(d => d.FloatAccountDebtor)
                .Include(d => d.FloatAccountCreditor)
                .Include(d => d.DepartmentAccount)
                .Include(d => d.ProjectAccount)
                .Include(d => d.ExpenseAccount)
                .FirstOrDefaultAsync(d => d.Id == docId);
        }

        /// <summary>
        /// ذخیره سند دستیار و ثبت اتوماتیک ردیف‌های تفصیلی حسابداری سند مرجع به صورت تراکنش اتمی
        /// </summary>
        /// <param name="helperDoc">آبجکت مدل سند دستیار</param>
        /// <param name="accountingData">داده‌های حسابداری نمایشی برای تعیین حساب هزینه و تفصیلی‌ها</param>
        /// <param name="departmentIsDebit">بدهکار بودن گردش مرکز هزینه</param>
        /// <param name="projectIsDebit">بدهکار بودن گردش پروژه</param>
        /// <returns>تاپل حاوی وضعیت موفقیت عملیات، پیام خطا و شناسه سند مرجع تولید شده</returns>
        public async Task<(bool Success, string Message, long? RefDocId)> SaveDocumentAsync(AccHelperDocs helperDoc, List<AccountingHelperViewModel> accountingData, bool departmentIsDebit = true, bool projectIsDebit = true)
        {
            // This method owns both the context and the transaction, and disposes them on every
            // exit. The document service receives the same context, so its deletes and inserts
            // fall under this transaction.
            using var ctx = await _contextFactory.CreateDbContextAsync();
            using var transaction = await ctx.Database.BeginTransactionAsync();
            try
            {
                // This dictionary is passed to CreateDocumentAsync as the field values, keyed by
                // ela.jfo strings. When TotalAmount is null it falls back to Amount plus
                // VatAmount, so Amount 1000 and VatAmount 90 give 1090. Null DocNo and Description
                // become ela.jfo.Y(), and both direction flags are always added.
                var fieldValues = new Dictionary<string, object>
                {
                    [ela.jfo.aY()] = helperDoc.Amount,
                    [ela.jfo.BG()] = helperDoc.VatAmount,
                    [ela.jfo.Bi()] = helperDoc.TotalAmount ?? (helperDoc.Amount + helperDoc.VatAmount),
                    [ela.jfo.iA()] = helperDoc.DocNo ?? ela.jfo.Y(),
                    [ela.jfo.aW()] = helperDoc.Description ?? ela.jfo.Y(),
                    [ela.jfo.bBC()] = departmentIsDebit,
                    [ela.jfo.bBc()] = projectIsDebit
                };

                // The department and project ids are added only when positive. A null or zero id
                // leaves the key absent rather than present with a null value.
                if (helperDoc.DepartmentAccountId.HasValue && helperDoc.DepartmentAccountId.Value > 0)
                {
                    fieldValues[ela.jfo.aCX()] = helperDoc.DepartmentAccountId.Value;
                }

                if (helperDoc.ProjectAccountId.HasValue && helperDoc.ProjectAccountId.Value > 0)
                {
                    fieldValues[ela.jfo.aCy()] = helperDoc.ProjectAccountId.Value;
                }

                // تعیین حساب هزینه
                var expenseData = accountingData.FirstOrDefault(d => d.IsExpenseAccount);
                // The first view-model row flagged IsExpenseAccount supplies the expense id, name
                // and code, but only when its ExpenseAccountId is positive. A null name or code
                // becomes ela.jfo.Y().
                if (expenseData != null && expenseData.ExpenseAccountId > 0)
                {
                    fieldValues[ela.jfo.bBD()] = expenseData.ExpenseAccountId;
                    fieldValues[ela.jfo.bBZ()] = expenseData.ExpenseAccountName ?? ela.jfo.Y();
                    fieldValues[ela.jfo.bBz()] = expenseData.ExpenseAccountCode ?? ela.jfo.Y();
                }

                // تعیین حساب تفصیلی بدهکار
                if (helperDoc.FloatAccountDebtorId.HasValue && helperDoc.FloatAccountDebtorId.Value > 0)
                {
                    // The key is the SourceField of the first debit row that is neither expense
                    // nor VAT, so the debtor id is stored under the field name the configuration
                    // uses. With no such row, or a null SourceField, the key falls back to
                    // ela.jfo.bbA(). If the key matches one already set above, the id overwrites
                    // that value.
                    string debtorField = accountingData.FirstOrDefault(d => d.IsDebit && !d.IsExpenseAccount && !d.IsVatAccount)?.SourceField ?? ela.jfo.bbA();
                    fieldValues[debtorField] = helperDoc.FloatAccountDebtorId.Value;
                }

                // تعیین حساب تفصیلی بستانکار
                if (helperDoc.FloatAccountCreditorId.HasValue && helperDoc.FloatAccountCreditorId.Value > 0)
                {
                    // Mirrors the debtor step using the first non-debit row that is neither
                    // expense nor VAT, with fallback key ela.jfo.bba(). If debtor and creditor
                    // resolve to the same key, the creditor id is written second and wins.
                    string creditorField = accountingData.FirstOrDefault(d => !d.IsDebit && !d.IsExpenseAccount && !d.IsVatAccount)?.SourceField ?? ela.jfo.bba();
                    fieldValues[creditorField] = helperDoc.FloatAccountCreditorId.Value;
                }

                // Id 0 means a new document. User, company, branch and fiscal year come from
                // Session.Current, the version starts at 1 and a new UniqueId is assigned.
                // SaveChangesAsync runs here so that the generated Id is set before
                // CreateDocumentAsync links to it.
                if (helperDoc.Id == 0)
                {
                    helperDoc.InsertedBy = Session.Current.UserId;
                    helperDoc.CompanyId = Session.Current.CompanyId;
                    helperDoc.BranchId = Session.Current.BranchId;
                    helperDoc.FiscalYearId = Session.Current.FiscalYearId;
                    helperDoc.RecordStatusTypeId = 1;
                    helperDoc.UpdateVersion = 1;
                    helperDoc.UniqueId = Guid.NewGuid();
                    ctx.AccHelperDocs.Add(helperDoc);
                    await ctx.SaveChangesAsync();
                }
                else
                {
                    // The update path loads and tracks the stored row, while helperDoc itself is
                    // never attached, so only the fields copied below change. If no row has this
                    // Id, the method returns failure without writing, and the transaction is
                    // disposed uncommitted.
                    var existingDoc = await ctx.AccHelperDocs.FindAsync(helperDoc.Id);
                    if (existingDoc == null)
                    {
                        AppLogger.LogWarning(ela.jfo.bbB() + helperDoc.Id + ela.jfo.IB());
                        return (false, ela.jfo.bbb(), null);
                    }

                    // The old reference document is deleted before any helper fields change. The
                    // deletion uses the stored AccDocTypeId, not the incoming one, so a change of
                    // type still removes the document made under the old type. On failure the
                    // method rolls back and returns the service message appended to ela.jfo.bbD().
                    var voidResult = await _docService.DeleteDocumentAsync(ctx, existingDoc.AccDocTypeId, helperDoc.Id);
                    if (!voidResult.Success)
                    {
                        await transaction.RollbackAsync();
                        AppLogger.LogError(ela.jfo.bbC() + helperDoc.Id + ela.jfo.bbc() + voidResult.ErrorMessage);
                        return (false, ela.jfo.bbD() + voidResult.ErrorMessage, null);
                    }

                    existingDoc.AccDocTypeId = helperDoc.AccDocTypeId;
                    existingDoc.DocNo = helperDoc.DocNo;
                    existingDoc.DocDate = helperDoc.DocDate;
                    existingDoc.Amount = helperDoc.Amount;
                    existingDoc.DocReason = helperDoc.DocReason;
                    existingDoc.Description = helperDoc.Description;

                    // Null or non-positive ids are stored as null, so a FloatAccountDebtorId of 0
                    // becomes null. The lifted comparison null > 0 is false, so a null id also
                    // stays null.
                    existingDoc.FloatAccountDebtorId = helperDoc.FloatAccountDebtorId > 0 ? helperDoc.FloatAccountDebtorId : null;
                    existingDoc.FloatAccountCreditorId = helperDoc.FloatAccountCreditorId > 0 ? helperDoc.FloatAccountCreditorId : null;
                    existingDoc.ExpenseAccountId = helperDoc.ExpenseAccountId > 0 ? helperDoc.ExpenseAccountId : null;
                    existingDoc.VatAmount = helperDoc.VatAmount;
                    existingDoc.VatFloatAccountId = helperDoc.VatFloatAccountId > 0 ? helperDoc.VatFloatAccountId : null;
                    existingDoc.VatIsDebit = helperDoc.VatIsDebit;

                    // The direction flag is kept only while its account is set. Clearing the
                    // department account also sets DepartmentIsDebit to null, and the project
                    // block below does the same for its flag.
                    if (helperDoc.DepartmentAccountId.HasValue && helperDoc.DepartmentAccountId.Value > 0)
                    {
                        existingDoc.DepartmentAccountId = helperDoc.DepartmentAccountId;
                        existingDoc.DepartmentIsDebit = departmentIsDebit;
                    }
                    else
                    {
                        existingDoc.DepartmentAccountId = null;
                        existingDoc.DepartmentIsDebit = null;
                    }

                    if (helperDoc.ProjectAccountId.HasValue && helperDoc.ProjectAccountId.Value > 0)
                    {
                        existingDoc.ProjectAccountId = helperDoc.ProjectAccountId;
                        existingDoc.ProjectIsDebit = projectIsDebit;
                    }
                    else
                    {
                        existingDoc.ProjectAccountId = null;
                        existingDoc.ProjectIsDebit = null;
                    }

                    existingDoc.UpdatedBy = Session.Current.UserId;
                    existingDoc.UpdateServerDateTime = DateTime.Now;
                    // UpdateVersion is incremented from the stored value, and UpdateServerDateTime
                    // uses the local machine's DateTime.Now.
                    existingDoc.UpdateVersion++;
                    await ctx.SaveChangesAsync();
                }

                // The description passed to the document service starts from the type's Name, or
                // ela.jfo.Bnf() when no type row matches.
                var accDocType = await ctx.AccDocTypes
                    .Where(a => a.Id == helperDoc.AccDocTypeId)
                    .Select(a => a.Name)
                    .FirstOrDefaultAsync() ?? ela.jfo.Bnf();

                if (!string.IsNullOrEmpty(helperDoc.Description))
                {
                    accDocType = accDocType + ela.jfo.ep() + helperDoc.DocReason;
                }

                // Runs after the helper row is saved on both paths, so helperDoc.Id is always a
                // stored id. The new reference document is linked to that id and built from the
                // dictionary above.
                var docResult = await _docService.CreateDocumentAsync(
                    ctx,
                    helperDoc.AccDocTypeId,
                    helperDoc.Id,
                    helperDoc.DocDate,
                    accDocType,
                    fieldValues,
                    true
                );

                // A failure here rolls back the helper row changes and, on update, the earlier
                // deletion as well, so the previous reference document stays in place.
                if (!docResult.Success)
                {
                    await transaction.RollbackAsync();
                    AppLogger.LogError(ela.jfo.bbd() + helperDoc.Id + ela.jfo.bbE() + helperDoc.AccDocTypeId + ela.jfo.bbc() + docResult.ErrorMessage);
                    return (false, docResult.ErrorMessage, null);
                }

                // Commits only after the delete and create steps both succeed. The returned id is
                // that of the created document, or null if the result carries no document.
                await transaction.CommitAsync();
                return (true, ela.jfo.bbe(), docResult.AccDocs?.Id);
            }
            catch (DbUpdateException ex)
            {
                // The rollback is wrapped so that a failing rollback is only logged and the
                // constraint handling below still runs.
                try { await transaction.RollbackAsync(); } catch (Exception rbEx) { AppLogger.LogError(rbEx, ela.jfo.bbF() + helperDoc.Id); }
                // Each rule pairs three ela.jfo strings with an icon for DbExceptionHelper.Handle.
                // The first rule uses Warning and all the others use Error.
                var rules = new[]
                {
                    DbConstraintRuleBuilder.For(ela.jfo.bbf(), ela.jfo.bbG(), ela.jfo.bbg(), null, MessageBoxIcon.Warning),
                    DbConstraintRuleBuilder.For(ela.jfo.bbH(), ela.jfo.bbh(), ela.jfo.bbI(), null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For(ela.jfo.bbi(), ela.jfo.bbJ(), ela.jfo.bbj(), null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For(ela.jfo.bbK(), ela.jfo.bbk(), ela.jfo.bbL(), null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For(ela.jfo.bbl(), ela.jfo.bbM(), ela.jfo.bbm(), null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For(ela.jfo.bbN(), ela.jfo.bbn(), ela.jfo.bbO(), null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For(ela.jfo.bbo(), ela.jfo.bbP(), ela.jfo.bbp(), null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For(ela.jfo.bbQ(), ela.jfo.bbq(), ela.jfo.bbR(), null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For(ela.jfo.bbr(), ela.jfo.BXS(), ela.jfo.BXs(), null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For(ela.jfo.bbS(), ela.jfo.BXt(), ela.jfo.BXU(), null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For(ela.jfo.bbs(), ela.jfo.BXV(), ela.jfo.BXv(), null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For(ela.jfo.bbT(), ela.jfo.Bxz(), ela.jfo.Bxe(), null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For(ela.jfo.bbt(), ela.jfo.Bxf(), ela.jfo.BxG(), null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For(ela.jfo.bbU(), ela.jfo.BxH(), ela.jfo.BxG(), null, MessageBoxIcon.Error)
                };
                // The log context carries the helper id, number, type id, amount and whether the
                // save was a new document.
                DbExceptionHelper.Handle(ex, rules,
                    logContext: ela.jfo.bbu() + helperDoc.Id +
                                    ela.jfo.bbV() + helperDoc.DocNo +
                                    ela.jfo.gN() + ela.jfo.bbv() + helperDoc.AccDocTypeId +
                                    ela.jfo.bbW() + helperDoc.Amount +
                                    ela.jfo.gN() + ela.jfo.bbw() + (helperDoc.Id == 0));
                // The caller always receives ela.jfo.bbX() here, whichever rule Handle matches.
                return (false, ela.jfo.bbX(), null);
            }
            catch (Exception ex)
            {
                // Any other exception rolls back the same guarded way, then logs type id, number,
                // amount and the new-document flag.
                try { await transaction.RollbackAsync(); } catch (Exception rbEx) { AppLogger.LogError(rbEx, ela.jfo.bbF() + helperDoc.Id); }
                AppLogger.LogExceptionDetail(ex, ela.jfo.bbx() + helperDoc.AccDocTypeId + ela.jfo.bbY() + helperDoc.DocNo + ela.jfo.bby() + helperDoc.Amount + ela.jfo.bbZ() + (helperDoc.Id == 0));
                // Builds the returned message from at most three levels: the exception, its inner
                // exception and that one's inner exception, joined by ela.jfo strings. Anything
                // nested deeper is left out.
                var errorMessage = ela.jfo.Gv() + ex.Message;
                if (ex.InnerException != null)
                {
                    errorMessage += ela.jfo.bbz() + ex.InnerException.Message;
                    if (ex.InnerException.InnerException != null)
                        errorMessage += ela.jfo.gt() + ex.InnerException.InnerException.Message;
                }
                return (false, errorMessage, null);
            }
        }
    }
}
