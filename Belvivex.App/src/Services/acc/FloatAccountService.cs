/*
 * Builds and checks the sequential codes of float accounts, each formed as a float account type's
 * code, a hyphen and a four-digit sequence. SelectAndGenerateCodeAsync lets the user pick an
 * active child type under a root type, then either reuses the sequence from the current code or
 * computes a new one. All generation paths end in the private GenerateFloatAccountCodeAsync
 * overload, which takes the highest numeric suffix among that type's accounts and adds one. Every
 * public method opens its own short-lived DBContext from the factory, so the service holds no
 * database state between calls.
 */
using Belvivex.App.Forms.Common.Selector;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.acc
{
    // سرویس حساب‌های معین
    public class FloatAccountService : IFloatAccountService
    {
        /// <summary>
        /// Each method creates and disposes its own context from this factory, so no context is
        /// shared across calls or threads.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;

        public FloatAccountService(IDbContextFactory<DBContext> dbContextFactory)
        {
            _dbContextFactory = dbContextFactory;
        }

        /// <param name="rootCode">کد حساب ریشه</param>
        /// <param name="title">عنوان نمایشی</param> 
        /// <param name="currentCode">کد فعلی</param>  
        public async Task<(FloatAccountTypes? SelectedType, string NewCode)> SelectAndGenerateCodeAsync(string rootCode, string title  , string? currentCode = null)
        { 
            // This context is used only by the generation branch; the type selection below opens a
            // separate context of its own.
            using var db = _dbContextFactory.CreateDbContext();
             
            // Throws InvalidOperationException if rootCode matches no type; a null result means
            // nothing was selected and yields a null type with a message in place of the code.
            var accountType = await SelectFloatAccountTypeAsync(rootCode, title); 
            if (accountType == null)
                return (null, "حساب ریشه پیدا نشد");

            // اگر کد فعلی وجود داشته باشه و متعلق به حساب ریشه باشه، عددش رو استفاده می‌کنیم
            string nextSeq;
            // The prefix test keeps the current sequence when the code still belongs to the chosen
            // type: with type "158" and current "158-0003", the suffix "0003" is reused and
            // "158-0003" is returned unchanged.
            if (!string.IsNullOrEmpty(currentCode) && currentCode.StartsWith(accountType.Code))
            { 
                var parts = GetFloatAccountCodeParts(currentCode);
                nextSeq = $"{accountType.Code}-{parts}";
            }
            else
            {
                // در غیر این صورت کد جدید تولید کن
                nextSeq = await GenerateFloatAccountCodeAsync(db, accountType);
            }
             
            return (accountType, nextSeq);
        } 

        /// <summary>
        /// نمایش انتخابگر زیرحساب‌های فعال حساب ریشه
        /// </summary>
        private async Task<FloatAccountTypes?> SelectFloatAccountTypeAsync(string rootCode, string title)
        {
            using var db = _dbContextFactory.CreateDbContext();

            // Looks up the root by its Code, not its Id; the selector lists this root's children.
            var rootType = await db.FloatAccountTypes.FirstOrDefaultAsync(a => a.Code == rootCode);
            if (rootType == null)
                throw new InvalidOperationException("حساب ریشه با کد " + rootCode + " پیدا نشد");

            // Only direct, active children are offered, ordered by SortIndex; the query is passed
            // unexecuted, so it runs when the selector enumerates it.
            var query = db.FloatAccountTypes
                .Where(a => a.ParentId == rootType.Id && a.IsActive)
                .OrderBy(a => a.SortIndex);

            return await SelectorService.ShowSelectorAsync<FloatAccountTypes>(
                query,
                title,
                x => x.Name,
                x => x.Code,
                x => x.SortIndex,
                false,
                new List<ExtraProperty<FloatAccountTypes>>
                {
                    new ExtraProperty<FloatAccountTypes>
                    {
                        // Adds a column showing FullPath, falling back to Name when FullPath is
                        // null.
                        ColumnName = "مسیر کامل",
                        Expression = x => x.FullPath ?? x.Name
                    }
                },
                null,
                null);
        }

        /// <summary>
        /// Returns the sequence part of a code as text: "158-0002" gives "0002"; "158-12" fails the
        /// four-digit test and falls through to the trailing-digit scan, giving "12"; "ABC" or an
        /// empty code gives "0001".
        /// </summary>
        private string GetFloatAccountCodeParts(string? code)
        {
            if (string.IsNullOrEmpty(code)) return "0001";
             
            var parts = code.Split('-');
            if (parts.Length >= 2)
            { 
                // آخرین بخش ممکن است "0002" باشد
                string lastPart = parts[parts.Length - 1];
                if (System.Text.RegularExpressions.Regex.IsMatch(lastPart, @"^\d{4}$"))
                { 
                    return lastPart;
                }
            }
             
            // Collects the run of digits at the end of the string by reversing it, taking digits,
            // then reversing back, so "A15B27" gives "27".
            var numericPart = new string(code.Reverse()
                .TakeWhile(char.IsDigit)
                .Reverse()
                .ToArray());

            if (!string.IsNullOrEmpty(numericPart))
            {
                return numericPart;
            }

            return "0001";
        }
        /// <summary>
        /// تولید کد حساب معین با پیشوند نوع حساب
        /// </summary>
        /// <param name="floatAccountTypeId">شناسه نوع حساب معین</param>
        /// <returns>کد حساب معین تولید شده</returns>
        public async Task<string> GenerateFloatAccountCodeAsync(long floatAccountTypeId)
        {
            // Resolves the type by Id first so an unknown Id fails with ArgumentException before
            // any code is built.
            using var context = _dbContextFactory.CreateDbContext(); 
            // پیدا کردن نوع حساب معین
            var floatAccountType = await context.FloatAccountTypes
                .FirstOrDefaultAsync(fat => fat.Id == floatAccountTypeId);
             
            if (floatAccountType == null)
            {
                throw new ArgumentException($"نوع حساب معین با شناسه {floatAccountTypeId} یافت نشد.");
            }
             
            return await GenerateFloatAccountCodeAsync(context, floatAccountType);
        }

        /// <summary>
        /// Takes an already loaded type, but still opens a fresh context for the account query.
        /// </summary>
        public async Task<string> GenerateFloatAccountCodeAsync(FloatAccountTypes floatAccountType)
        {
            using var context = _dbContextFactory.CreateDbContext(); 
            return await GenerateFloatAccountCodeAsync(context, floatAccountType);
        }



        /// <summary>
        /// تولید کد حساب معین با پیشوند نوع حساب با استفاده از DbContext موجود
        /// </summary>
        private async Task<string> GenerateFloatAccountCodeAsync(DBContext context, FloatAccountTypes floatAccountType)
        {
            // Guards callers that pass a type directly; the Id-based paths have already checked
            // for null.
            if (floatAccountType == null)
                throw new ArgumentNullException(nameof(floatAccountType), "نوع حساب معین مشخص نشده است.");

            // پیدا کردن آخرین حساب معین با همین نوع
            var lastAccount = await context.FloatAccounts
                .Where(fa => fa.FloatAccountTypeId == floatAccountType.Id)
                .ToListAsync();

            // استخراج شماره بعدی
            int nextNumber = 0;
            foreach (var account in lastAccount)
            {
                if (string.IsNullOrEmpty(account.Code)) continue;

                // فرمت: "158-0001"
                var parts = account.Code.Split('-');
                // Only the segment after the last hyphen is parsed; codes with a non-numeric tail
                // are ignored. For "158-0001", "158-0007" and "158-x" the maximum is 7, so the
                // result is "158-0008"; with no accounts it is "158-0001". D4 pads to at least
                // four digits, so 10000 prints in full.
                if (parts.Length > 0 && int.TryParse(parts[parts.Length - 1], out int number))
                {
                    if (number > nextNumber)
                    {
                        nextNumber = number;
                    }
                }
            }

            // شماره بعدی + 1
            string nextSequence = (nextNumber + 1).ToString("D4");

            // کد کامل: کد نوع حساب + "-" + شماره ترتیبی
            return $"{floatAccountType.Code}-{nextSequence}";
        }
         
        /// <summary>
        /// An explicit floatAccountTypeId overrides the entity's own FloatAccountTypeId.
        /// </summary>
        public async Task<string> GenerateAndSetFloatAccountCodeAsync(FloatAccounts floatAccount, long? floatAccountTypeId = null)
        {
            if (floatAccount == null)
            {
                throw new ArgumentNullException(nameof(floatAccount));
            }
             
            using var context = _dbContextFactory.CreateDbContext();
            var typeId = floatAccountTypeId ?? floatAccount.FloatAccountTypeId;

            var floatAccountType = await context.FloatAccountTypes
                .FirstOrDefaultAsync(fat => fat.Id == typeId);
             
            if (floatAccountType == null)
            {
                throw new ArgumentException($"نوع حساب معین با شناسه {typeId} یافت نشد.");
            }
             
            var generatedCode = await GenerateFloatAccountCodeAsync(context, floatAccountType);
             
            // Only the in-memory entity is changed; this method makes no SaveChanges call, so
            // persisting it is left to the caller.
            floatAccount.Code = generatedCode;

            return generatedCode;
        }

        /// <summary>
        /// چک کردن یکتا بودن کد حساب معین
        /// </summary>
        /// <param name="code">کدی که باید بررسی شود</param>
        /// <param name="excludeId">شناسه‌ای که باید مستثنی شود (برای ویرایش)</param>
        /// <returns>True اگر کد یکتا باشد</returns>
        public async Task<bool> IsFloatAccountCodeUniqueAsync(string code, long? excludeId = null)
        {
            // An empty or null code is reported as not unique.
            if (string.IsNullOrEmpty(code))
                return false;

            using var context = _dbContextFactory.CreateDbContext();

            var query = context.FloatAccounts
                .Where(fa => fa.Code == code);

            // اگر شناسه‌ای مشخص شده، آن را مستثنی کن (برای ادیت)
            if (excludeId.HasValue && excludeId.Value > 0)
            {
                query = query.Where(fa => fa.Id != excludeId.Value);
            }

            return !await query.AnyAsync();
        }

        /// <summary>
        /// گرفتن آخرین شماره ترتیبی یک نوع حساب پدر
        /// </summary>
        public async Task<int> GetNextSequenceNumberAsync(long floatAccountTypeId)
        {
            using var context = _dbContextFactory.CreateDbContext();

            // پیدا کردن نوع حساب معین
            var floatAccountType = await context.FloatAccountTypes
                .FirstOrDefaultAsync(fat => fat.Id == floatAccountTypeId);

            if (floatAccountType == null)
            {
                throw new ArgumentException($"نوع حساب معین با شناسه {floatAccountTypeId} یافت نشد.");
            }

            // پیدا کردن آخرین حساب معین با همین نوع
            var lastAccount = await context.FloatAccounts
                .Where(fa => fa.FloatAccountTypeId == floatAccountTypeId)
                .ToListAsync();

            // Uses the same maximum-suffix scan as code generation, so this number matches the
            // sequence part that GenerateFloatAccountCodeAsync would produce for the type.
            int nextNumber = 0;
            foreach (var account in lastAccount)
            {
                if (string.IsNullOrEmpty(account.Code)) continue;

                var parts = account.Code.Split('-');
                if (parts.Length > 0 && int.TryParse(parts[parts.Length - 1], out int number))
                {
                    if (number > nextNumber)
                    {
                        nextNumber = number;
                    }
                }
            }

            // Returns the raw integer with no padding or type prefix, for example 8 when the
            // highest existing code is "158-0007".
            return nextNumber + 1;
        }
    }
}
