using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Properties;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

namespace Belvivex.App.Services.prs
{
    public class PersonService : IPersonService
    {
        private readonly IDbContextFactory<Belvivex.Core.Data.DBContext> _dbContextFactory;

        public PersonService(IDbContextFactory<DBContext> dbContextFactory)
        {
            this._dbContextFactory = dbContextFactory;
        }

        /// <summary>
        /// Returns true after a deactivation or a deletion. Returns false when the person is
        /// missing or the user declines either confirmation.
        /// </summary>
        public async Task<bool> DeletePersonAsync(long personId)
        {
            using var _db = this._dbContextFactory.CreateDbContext();
            var person = await _db.Persons
                .Include(a => a.PersonReferences)
                .Include(a => a.FloatAccounts)
                .Include(a => a.PersonsImages)
                .FirstOrDefaultAsync(a => a.Id == personId  );

            if (person == null) {
                CustomMessageBox.Show(Strings.ErrorNoRecordSelected, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // تأیید کاربر
            if (CustomMessageBox.Show($"آیا از غیرفعال سازی شخص [{person.Name}] اطمینان دارید؟", "تأیید غیرفعال", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                return false;

			// The ids come from the FloatAccounts loaded by the Include above.
			var floatAccountIds = person.FloatAccounts.Select(fa => fa.Id).ToList();
			// The non-short-circuit | runs all usage queries even when the first finds a match. A
			// person with no float accounts skips all queries and is always deleted physically,
			// never deactivated.
			bool hasUsage = floatAccountIds.Any() && (
			await _db.AccDocDetails.AnyAsync(ad => ad.FloatAccountId.HasValue && floatAccountIds.Contains(ad.FloatAccountId.Value)) |
				await _db.Orders.AnyAsync(o => floatAccountIds.Contains(o.PersonFloatAccountId)) |
				await _db.Invoices.AnyAsync(i => floatAccountIds.Contains((long)i.PersonFloatAccountId)));

			if (hasUsage)
            {
				if (CustomMessageBox.Show("این شخص در اسناد/سفارش‌ها استفاده شده است. آیا همچنان می‌خواهید غیرفعال کنید؟", "تأیید غیرفعال", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                    return false;

                // غیرفعال سازی شخص
                person.IsActive = false;
				// Deactivation keeps the row so documents and orders that reference its float
				// accounts stay valid.
				person.UpdatedBy = Session.Current.UserId;
				person.UpdateServerDateTime = Utilities.Helpers.DateTimeHelper.GetServerDateTime(_db);
				// Each change raises UpdateVersion by one. The person's float accounts are bumped
				// the same way below.
				person.UpdateVersion = person.UpdateVersion + 1;

				// غیرفعال سازی حسابهای شناور
				foreach (var floatAccount in person.FloatAccounts)
				{
					floatAccount.IsActive = false;
					floatAccount.UpdatedBy = Session.Current.UserId;
					floatAccount.UpdateServerDateTime = Utilities.Helpers.DateTimeHelper.GetServerDateTime(_db);
					floatAccount.UpdateVersion = floatAccount.UpdateVersion + 1;

				}

				// ذخیره تغییرات
				await _db.SaveChangesAsync();
				CustomMessageBox.Show("با موفقیت غیرفعال گردید.", "موفقیت‌آمیز", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return true;
            }
            else
            {
                // حذف فیزیکی
                // remove Images, References, Accounts
                if (person.PersonsImages != null && person.PersonsImages.Any())
                {
                    _db.PersonsImages.RemoveRange(person.PersonsImages);
                }
                if (person.PersonReferences.Any())
                {
                    _db.PersonReferences.RemoveRange(person.PersonReferences);
                }
                if (person.FloatAccounts.Any())
                {
                    _db.FloatAccounts.RemoveRange(person.FloatAccounts);
                }
                // در نهایت شخص

                _db.Persons.Remove(person);
                // Images, references, float accounts and the person are removed in one
                // SaveChanges, which EF Core wraps in one transaction.
                await _db.SaveChangesAsync();
				CustomMessageBox.Show("با موفقیت پاک سازی گردید.", "موفقیت‌آمیز", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return true;
            }
        }

		/// <summary>
		/// انتخاب سریع حساب شناور شخص - فقط نتیجه نهایی
		/// </summary>
		public async Task<PersonFloatAccountSelectorDto?> SelectPersonFloatAccountAsync()
        {
            try
            {
                using var _db = this._dbContextFactory.CreateDbContext();

                var accessibleTypeIds = await GetAccessibleTypeIdsAsync();
                // An admin always receives an empty list here, so IsAdmin must be checked before
                // the count.
                if (!Session.Current.IsAdmin && accessibleTypeIds.Count == 0)
                {
                    MessageBox.Show("شما به هیچ حساب شخصی دسترسی ندارید.", "عدم دسترسی", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return null;
                }

                var companyId = Session.Current.CompanyId;
                var branchId = Session.Current.BranchId;

                var query = _db.Set<FloatAccounts>()
                    .AsNoTracking()
                    .Where(fa => fa.Person.IsActive && fa.IsActive);
                query = ApplyFloatAccountAccessFilter(query, accessibleTypeIds);

                // UsageCount counts only the latest 100 invoices of this company and branch.
                // Accounts with 250 and 120 invoices both rank as 100, and the tie falls to person
                // code, descending.
                var selectorQuery = query
                    .Select(fa => new
                    {
                        FloatAccount = fa,
                        UsageCount = _db.Invoices
                            .Where(i => i.PersonFloatAccountId == fa.Id && i.CompanyId == companyId && i.BranchId == branchId)
                            .OrderByDescending(i => i.Id)
                            .Take(100)
                            .Count()
                    })
                    .OrderByDescending(x => x.UsageCount)
                    .ThenByDescending(x => x.FloatAccount.Person.Code)
                    .Select(x => new PersonFloatAccountSelectorDto
                    {
                        Id = x.FloatAccount.Id,
                        Name = x.FloatAccount.Name,
                        Code = x.FloatAccount.Code,
                        PersonCode = x.FloatAccount.Person.Code,
                        ProvinceName = x.FloatAccount.Person.Province != null ? x.FloatAccount.Person.Province.Name : null,
                        CountyName = x.FloatAccount.Person.County != null ? x.FloatAccount.Person.County.Name : null,
                        MobileNumber = x.FloatAccount.Person.MobileNumber,
                        UsageCount = x.UsageCount
                    });

                // Runs the full query once more only to detect an empty list before the dialog
                // opens.
                if (!await selectorQuery.AnyAsync())
                {
                    MessageBox.Show("هیچ شخص فعالی یافت نشد.", "اطلاعات", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return null;
                }

                return await SelectorService.ShowSelectorAsync(
                    selectorQuery,
                    "انتخاب شخص",
                    x => x.Name,
                    x => x.Code ?? "",
                    null,
                    false,
                    new List<ExtraProperty<PersonFloatAccountSelectorDto>>
                    {
                        new() { ColumnName = "کد", Expression = x => x.Code ?? "", ColumnWidth = 85 },
                        new() { ColumnName = "استان", Expression = x => x.ProvinceName ?? "", ColumnWidth = 100 },
                        new() { ColumnName = "شهرستان", Expression = x => x.CountyName ?? "", ColumnWidth = 100 },
                        new() { ColumnName = "موبایل", Expression = x => x.MobileNumber ?? "", ColumnWidth = 95 }
                    },
                    null,
                    null);
            }
            catch (Exception ex)
            {
                // Any failure is shown to the user and returns null, the same as a cancelled
                // selection.
                MessageBox.Show("خطا در انتخاب شخص: " + ex.Message, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }

		/// <summary>
		/// ایجاد عبارت LINQ Expression برای فیلتر کردن اشخاص بر اساس دسترسی کاربر جاری
		/// </summary>
		/// <param name="accessibleTypeIds">لیست شناسه نوع حسابهای دسترسی</param>
		/// <returns>Expression برای فیلتر کردن اشخاص بر اساس دسترسی</returns>
		public IQueryable<Persons> ApplyAccessFilter(IQueryable<Persons> query, IReadOnlyList<long> accessibleTypeIds)
		{
			if (Session.Current.IsAdmin)
				return query;

			// A non-admin with no accessible types gets a query that yields no rows instead of an
			// unfiltered one.
			if (accessibleTypeIds.Count == 0)
				return query.Where(p => false);

			return query.Where(p => p.FloatAccounts.Any(fa =>
				fa.IsActive &&
				accessibleTypeIds.Contains(fa.FloatAccountTypeId)));
		}

		/// <summary>
		/// ایجاد عبارت LINQ Expression برای فیلتر کردن حسابهای شناور بر اساس دسترسی کاربر جاری
		/// </summary>
		public IQueryable<FloatAccounts> ApplyFloatAccountAccessFilter(IQueryable<FloatAccounts> query, IReadOnlyList<long> accessibleTypeIds)
		{
			if (Session.Current.IsAdmin)
				return query;

			// A non-admin with no accessible types sees no float accounts.
			if (accessibleTypeIds.Count == 0)
				return query.Where(fa => false);

			// Non-admins see only active accounts of accessible types. Admins also see inactive
			// ones.
			return query.Where(fa => fa.IsActive && accessibleTypeIds.Contains(fa.FloatAccountTypeId));
		}

		/// <summary>
		/// ایجاد عبارت LINQ Expression برای فیلتر کردن اسناد بر اساس حسابهای شناور مسموح دسترسی کاربر جاری
		/// </summary>
		public IQueryable<Invoices> ApplyInvoiceAccessFilter(IQueryable<Invoices> query, IReadOnlyList<long> accessibleTypeIds)
		{
			if (Session.Current.IsAdmin)
				return query;

			// A non-admin with no accessible types sees no invoices.
			if (accessibleTypeIds.Count == 0)
				return query.Where(i => false);

			// Invoices whose float account is inactive are hidden from non-admins, even for an
			// accessible type.
			return query.Where(i => i.PersonFloatAccount.IsActive && accessibleTypeIds.Contains(i.PersonFloatAccount.FloatAccountTypeId));
		}

		/// <summary>
		/// دسترسی کاربر جاری به اشخاص را بررسی می کند
		/// </summary>
		public async Task<bool> HasAnyPersonAccessAsync(CancellationToken ct = default)
		{
			var result = await EnsureAccessAsync(ct);
			return result.HasAccess;
		}

		/// <summary>
		/// بررسی دسترسی به همراه نتیجه دریافت حسابها
		/// </summary>
		public async Task<PersonAccessResult> EnsureAccessAsync(CancellationToken ct = default)
		{
			// An admin gets an empty AccessibleTypeIds with HasAccess true. An empty list
			// therefore means "no limit" only when IsAdmin is set, and callers must check IsAdmin
			// before treating the list as a filter.
			if (Session.Current.IsAdmin)
			{
				return new PersonAccessResult
				{
					HasAccess = true,
					LoadedSuccessfully = true,
					AccessibleTypeIds = [],
					ErrorMessage = null
				};
			}

			try
			{
				var typeIds = await GetAccessibleTypeIdsAsync(ct);

				return new PersonAccessResult
				{
					HasAccess = typeIds.Count > 0,
					LoadedSuccessfully = Session.FloatAccountPermission != null,
					AccessibleTypeIds = typeIds,
					ErrorMessage = Session.FloatAccountPermission == null
						? "امکان بارگذاری مجوز حساب‌های شخص وجود ندارد."
						: null
				};
			}
			catch (Exception ex)
			{
				Utilities.Logger.AppLogger.LogError(ex);
				return new PersonAccessResult
				{
					HasAccess = false,
					LoadedSuccessfully = false,
					AccessibleTypeIds = [],
					ErrorMessage = ex.Message
				};
			}
		}

		/// <summary>
		/// بارگذاری شناسه نوع حسابهای دسترسی کاربر جاری
		/// == نکته کلی: به  خاطر استفاده مکرر و پیمایش دسترسی حسابها از بانک اطلاعاتی کش گذاری گردیده است
		/// == نکته: فراخوانی همزمان این متد با سمافور همگام سازی می شود
		/// </summary>
		public async Task<List<long>> GetAccessibleTypeIdsAsync(CancellationToken ct = default)
		{
			if (Session.Current.IsAdmin)
				return [];

			var currentUserId = Session.Current.UserId;

			// ۱) صبر می کند بارگذاری مجوز حساب های شناور که سایر فراخوانی ها شروع کرده اند کامل شود
			await _floatAccountIdsLoadThrottle.WaitAsync(ct);
			// A cache hit returns a copy, so callers cannot change the cached list.
			try
			{
				// ۲) اگر کش وجود داشته باشد کش را باز گردانید
				if (_cachedFloatAccountIds is not null && _cachedUserId == currentUserId)
					return _cachedFloatAccountIds.ToList();

				// ۳) صبر تا آماده شدن مجوز حساب های شناور و شناسه کاربر جاری
				const int MaxWaitIterations = 20; // 20 * 250ms = 5s حداکثر
				int waitCount = 0;
				// Waits at most 20 × 250 ms = 5 s for the permission object and a non-zero user
				// id. Cancelling ct throws out of the delay, and the finally block still releases
				// the semaphore.
				while ((Session.FloatAccountPermission is null || Session.Current?.UserId == 0L) && waitCount < MaxWaitIterations)
				{
					await Task.Delay(250, ct);
					waitCount++;
				}
				currentUserId = Session.Current.UserId;

				// ۴) بازگشت سریع بدون کش - اگر نمونه مجوز حتی بعد از صبر وجود نداشت
				if (Session.FloatAccountPermission is null)
					return [];

				// ۵) دریافت شناسه نوع حسابهای قابل دسترس برای هر کد ریشه
				var allTypeIds = new List<long>();
				foreach (var rootType in _personFloatAccountTypeRootCodes)
				{
					// The root code is passed as the enum's numeric value in text form, for
					// example 3 becomes "3".
					var rootIds = await Session.FloatAccountPermission.GetAccessibleTypeIdsByCodeAsync(currentUserId, ((long)rootType).ToString());
					if (rootIds is not null && rootIds.Any())
						allTypeIds.AddRange(rootIds);
				}

				// ۶) پس‌پردازش: حذف تکراری و ذخیره در کش با قفل (task-safe)
				var result = allTypeIds.Distinct().ToList();
				// The cache is written only after the permission object was available. The empty
				// result returned when it never appeared is not cached, so the next call retries
				// the load.
				_cachedFloatAccountIds = result;
				_cachedUserId = currentUserId;

				// بازگشت نتیجه نهایی
				return result;
			}
			finally
			{
				_floatAccountIdsLoadThrottle.Release();
			}
		}

		/// <summary>
		/// پاکسازی کش دسترسی حسابهای شخص
		/// </summary>
		public static async Task InvalidateAccessCacheAsync()
		{
			// Uses the same semaphore as the loader, so clearing waits for an in-flight load and
			// cannot interleave with its cache write.
			await _floatAccountIdsLoadThrottle.WaitAsync();
			try
			{
				_cachedFloatAccountIds = null;
				_cachedUserId = 0;
			}
			finally
			{
				_floatAccountIdsLoadThrottle.Release();
			}
		}

		// کش حسابهای شخص کاربر جاری
		private static IReadOnlyList<long>? _cachedFloatAccountIds;
		/// <summary>
		/// These fields are static, so every PersonService instance shares one cache tied to a
		/// single user id.
		/// </summary>
		private static long _cachedUserId;
		private static readonly SemaphoreSlim _floatAccountIdsLoadThrottle = new(1, 1);
		private static readonly Belvivex.Core.Constants.AppEnums.FloatAccountRootType[] _personFloatAccountTypeRootCodes = [Belvivex.Core.Constants.AppEnums.FloatAccountRootType.Persons];

		/// <summary>
		/// دریافت حساب شناور شخص پیش فرض
		/// </summary>
		public async Task<PersonFloatAccountSelectorDto?> GetDefaultPersonFloatAccountAsync()
		{
			// بارگذاری حساب پیش فرض
			var personId = AppSettingsHolder.CurrentSettings.DefaultPersonFloatAccountId;
			// The setting holds a float account id. Zero or a negative value means no default. An
			// id with no matching row also yields null.
			if (personId <= 0)
				return null;

			await using var _db = await this._dbContextFactory.CreateDbContextAsync();
			return await _db.FloatAccounts
				.AsNoTracking()
				.Where(fa => fa.Id == personId)
				.Select(fa => new PersonFloatAccountSelectorDto
				{
					Id = fa.Id,
					Name = fa.Name,
					Code = fa.Code,
					PersonCode = fa.Person.Code,
					ProvinceName = fa.Person.Province != null ? fa.Person.Province.Name : null,
					CountyName = fa.Person.County != null ? fa.Person.County.Name : null,
					MobileNumber = fa.Person.MobileNumber,
					UsageCount = 0
				})
				.FirstOrDefaultAsync().ConfigureAwait(false);
		}
	}
}
