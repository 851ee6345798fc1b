/*
 * Lists the document fields that active document configs mark for a float account, shows each
 * field's default float account for the session's company, branch and fiscal year, and lets the
 * user set or remove it. LoadMappingDataAsync builds view-model rows from a fresh context and
 * binds them to HmGrid, on form load and on reload. Setting starts from the select button or a row
 * double-click. It opens a selector filtered by the account type mapped from the row's chart
 * account key, saves through the service and patches the row in place. Deleting confirms, calls
 * the service and resets the row to its unset values.
 */
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Services.acc;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel;

namespace Belvivex.App.Forms.acc.AccDocConfig
{
    /// <summary>
    /// Every query and save is scoped by Session.Current's company, branch and fiscal year. These
    /// are read at each call, so a session change shows at the next load or save.
    /// </summary>
    public class FrmDefaultFloatAccountMapping : BaseForm
    {
        /// <summary>
        /// Saving a default and deleting a setting both go through this service. Every read in this
        /// form uses a context from the factory instead.
        /// </summary>
        private readonly IDefaultFloatAccountService _defaultService;
        /// <summary>
        /// Each load, selector and read-back creates and disposes its own context, so no tracked
        /// entities carry over between operations.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;

        /// <summary>
        /// Replaced with a new list on every load rather than cleared. After a save or delete, its
        /// rows are edited in place until the next load.
        /// </summary>
        private BindingList<DefaultFloatAccountMappingViewModel> _mappings;

        private IContainer? components = null;

        // ─── تعریف کنترل‌ها ──────────────────────────────────────────────────
        private Controls.DataGridViewTotals HmGrid;
        private Panel panel1;
        private Panel panel2;
        private Label summaryLabel;
        private Label totalsLabel;
        private Button btnSelect;
        private Button btnDeleteSetting;
        private Button btnLoad;
        private Button btnClose;

        // ─── کانستراکتور ─────────────────────────────────────────────────────

        public FrmDefaultFloatAccountMapping(
            IDbContextFactory<DBContext> dbContextFactory,
            IDefaultFloatAccountService defaultService)
        {
            // Designer controls are created before anything else touches them. The title set below
            // overwrites the one the designer sets.
            InitializeComponent();

            // A missing dependency fails at construction instead of at the first save or delete.
            _defaultService = defaultService
                ?? throw new ArgumentNullException(nameof(defaultService));
            _dbContextFactory = dbContextFactory
                ?? throw new ArgumentNullException(nameof(dbContextFactory));

            Text = "نگاشت فیلدهای سند به تفصیل‌ها";

            // Load is routed through RunSafe because an event handler cannot be awaited. The data
            // is read after the controls exist.
            Load += (_, __) => EventHandlerExtensions.RunSafe(OnLoadFormAsync, nameof(OnLoadFormAsync));
        }

        // ─── رخدادهای فرم ─────────────────────────────────────────────────────

        private async Task OnLoadFormAsync()
        {
            // Query errors are caught, shown and logged inside LoadMappingDataAsync itself.
            await LoadMappingDataAsync();
        }

        // ─── راه‌اندازی DataGridView ──────────────────────────────────────────

        private void SetupDataGridView()
        {
            // Automatic columns stay off so only these four properties are shown, not ids or flags
            // of the view model. The columns are cleared first because every reload calls this
            // again, and they would otherwise pile up.
            HmGrid.AutoGenerateColumns = false;
            HmGrid.Columns.Clear();

            // Each column's Name and DataPropertyName come from nameof, so renaming a view-model
            // property keeps the binding. Each column is also read-only on top of the grid being
            // read-only.
            HmGrid.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(DefaultFloatAccountMappingViewModel.FieldDisplayName),
                HeaderText = "فیلد سند",
                DataPropertyName = nameof(DefaultFloatAccountMappingViewModel.FieldDisplayName),
                Width = 200,
                ReadOnly = true
            });
            HmGrid.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(DefaultFloatAccountMappingViewModel.ChartOfAccountName),
                HeaderText = "حساب",
                DataPropertyName = nameof(DefaultFloatAccountMappingViewModel.ChartOfAccountName),
                Width = 200,
                ReadOnly = true
            });
            HmGrid.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(DefaultFloatAccountMappingViewModel.SelectedFloatAccountName),
                HeaderText = "تفصیل پیش‌فرض",
                DataPropertyName = nameof(DefaultFloatAccountMappingViewModel.SelectedFloatAccountName),
                Width = 200,
                ReadOnly = true
            });
            // The type column holds the label from GetFloatAccountTypeName, which is empty for
            // fields without a chart account key.
            HmGrid.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(DefaultFloatAccountMappingViewModel.FloatAccountTypeName),
                HeaderText = "نوع",
                DataPropertyName = nameof(DefaultFloatAccountMappingViewModel.FloatAccountTypeName),
                Width = 80,
                ReadOnly = true
            });
        }

        // ─── رخدادهای دکمه‌ها ─────────────────────────────────────────────────

        private void btnSelect_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(SelectForCurrentRowAsync, nameof(SelectForCurrentRowAsync));

        /// <summary>
        /// Routed through RunSafe like the other async handlers, since a Click handler returns void
        /// and cannot be awaited.
        /// </summary>
        private void btnDeleteSetting_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(DeleteSelectedAsync, nameof(DeleteSelectedAsync));

        /// <summary>
        /// A reload rebuilds every row from the database, so rows patched in place since the last
        /// load are read afresh.
        /// </summary>
        private void btnLoad_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(ReloadAsync, nameof(ReloadAsync));

        /// <summary>
        /// Closing needs no async work, so it is called directly.
        /// </summary>
        private void btnClose_Click(object? sender, EventArgs e) => Close();

        // ─── متد بارگیری اصلی ────────────────────────────────────────────────

        private async Task LoadMappingDataAsync()
        {
            // The settings sort puts rows with a branch before company-wide ones first, then rows
            // with a fiscal year before open ones, because false sorts before true. For example, a
            // row with the current branch and no fiscal year wins over one with no branch and the
            // current fiscal year. Any failure in the queries or row building lands in the catch
            // below. When that happens before binding, the grid keeps what it showed before.
            try
            {
                // A new context per load keeps the data current. It is disposed when this method
                // ends.
                await using var ctx = await _dbContextFactory.CreateDbContextAsync();

                // ── بارگیری تنظیمات موجود ────────────────────────────────────
                var existingSettings = (await ctx.DefaultFloatAccounts
                    .Where(s =>
                        s.CompanyId == Session.Current.CompanyId &&
                        s.IsActive &&
                        (s.BranchId == Session.Current.BranchId || s.BranchId == null) &&
                        (s.FiscalYearId == Session.Current.FiscalYearId || s.FiscalYearId == null))
                    .OrderBy(s => s.BranchId == null).ThenBy(s => s.FiscalYearId == null)
                    .ToListAsync())
                    // A field can have both a row of this branch and a company-wide row; the most
                    // specific one, which the service picks as the default, is the field's setting.
                    .GroupBy(s => s.AccConfigFloatAccountName).ToDictionary(g => g.Key, g => g.First());

                // Configs are grouped by source field, and the account key and name come from the
                // first config in each group. If configs for one field point at different
                // accounts, only one of them is shown, and the order is not specified. A config
                // with no chart account gives a null key. That becomes an empty string, then an
                // empty type name, then no type filter in the selector.
                // EF Core 3.1 cannot translate the first element of a group, so the configs are read
                // first and grouped in memory.
                var hasFloatConfig = (await ctx.AccDocConfigs
                        .Include(c => c.ChartOfAccount)
                        .Where(c =>
                            c.UseFloatAccount == true &&
                            !string.IsNullOrEmpty(c.FloatAccountSourceField) &&
                            c.IsActive == true)
                        .ToListAsync())
                        .GroupBy(c => c.FloatAccountSourceField)
                        .Select(g => new
                        {
                            FieldName = g.Key,
                            ChartOfAccountKey = g.Select(x => x.ChartOfAccount != null ? x.ChartOfAccount.Key : null).FirstOrDefault(),
                            ChartOfAccountName = g.Select(x => x.ChartOfAccount != null ? x.ChartOfAccount.Name : "همه حساب‌ها").FirstOrDefault()
                        })
                        .ToList();
                // Filled field by field below, then replaced by a sorted copy before binding.
                _mappings = new BindingList<DefaultFloatAccountMappingViewModel>();
                foreach (var item in hasFloatConfig)
                {
                    // A group without a field name is never listed, whatever its configs hold.
                    if (string.IsNullOrEmpty(item.FieldName))
                        continue;

                    // A field with no setting gets null here. That leads to the unset values
                    // below: account id 0, setting id 0, HasSetting false and a placeholder name.
                    // DeleteMappingAsync writes back these same values.
                    var setting = existingSettings.GetValueOrDefault(item.FieldName);
                    var typeName = GetFloatAccountTypeName(item.ChartOfAccountKey ?? string.Empty);

                    // FieldName is the key used to save and read settings, while FieldDisplayName
                    // is what the grid shows and sorts by. Both get the same text here.
                    _mappings.Add(new DefaultFloatAccountMappingViewModel
                    {
                        FieldName = item.FieldName,
                        FieldDisplayName = item.FieldName,   // همان نام فیلد
                        ChartOfAccountKey = item.ChartOfAccountKey ?? string.Empty,
                        ChartOfAccountName = item.ChartOfAccountName ?? "همه حساب‌ها",
                        FloatAccountTypeName = typeName,
                        SelectedFloatAccountId = setting?.FloatAccountId ?? 0,
                        SelectedFloatAccountName = setting?.FloatAccountName ?? "(تنظیم نشده)",
                        SettingId = setting?.Id ?? 0,
                        HasSetting = setting != null
                    });
                }

                // مرتب‌سازی بر اساس نام نمایشی
                var sorted = _mappings.OrderBy(m => m.FieldDisplayName).ToList();
                // BindingList has no sort of its own, so a new one is built from the sorted list.
                // The grid is bound only after that.
                _mappings = new BindingList<DefaultFloatAccountMappingViewModel>(sorted);

                // Columns are rebuilt only when rows exist. The empty case unbinds the grid
                // instead.
                if (_mappings.Count > 0)
                {
                    SetupDataGridView();
                    HmGrid.DataSource = _mappings;
                    // The count is the number of fields listed, whether or not they have a
                    // setting.
                    summaryLabel.Text = $"تعداد: {_mappings.Count}";
                }
                else
                {
                    // Clearing the data source drops rows left over from an earlier load when
                    // nothing qualifies now.
                    HmGrid.DataSource = null;
                    // The label and the message box both tell the user that no field was listed.
                    summaryLabel.Text = "هیچ فیلدی نیاز به تنظیم ندارد.";
                    CustomMessageBox.Show(
                        "تمام فیلدهای مجاز دارای تنظیمات باشند یا نیازی به تنظیم نیست.",
                        "هشدار");
                }
            }
            catch (Exception ex)
            {
                // Only the exception text is shown. The full exception goes to the log below.
                CustomMessageBox.Show(
                    $"خطا در بارگیری اطلاعات:\n{ex.Message}",
                    "خطا",
                    icon: MessageBoxIcon.Error);
                AppLogger.LogError(ex, "بارگیری نگاشت فیلدها");
            }
        }

        private async Task ReloadAsync()
        {
            // The lambda returns true because RunFullLockAsync takes a bool result. Errors are
            // already handled inside LoadMappingDataAsync.
            await ButtonHelper.RunFullLockAsync(btnLoad, async () =>
            {
                await LoadMappingDataAsync();
                return true;
            });
        }

        // ─── نام نمایشی حساب شناور ───────────────────────────────────────────

        private string GetFloatAccountTypeName(string key)
        {
            // An empty key returns an empty string, while a non-empty key missing from the table
            // returns a fallback label, so the grid tells these two cases apart.
            if (string.IsNullOrEmpty(key))
                return "";

            // The table is built anew on each call and compares keys ignoring case. For example,
            // DocumentAccountRole.Bank written in upper case still finds the bank label.
            return new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { DocumentAccountRole.Customer,     "حسابهای مشتری" },
                { DocumentAccountRole.Vendor,       "حسابهای فروشنده" },
                { DocumentAccountRole.Employee,     "حسابهای کارمند" },
                { DocumentAccountRole.Supplier,     "حسابهای تأمین کننده" },
                { DocumentAccountRole.Shareholder,  "حسابهای سهامدار" },
                { DocumentAccountRole.Person,       "حسابهای شخص" },
                { DocumentAccountRole.Bank,         "حسابهای بانک" },
                { DocumentAccountRole.CashType,     "حسابهای کالا" },
                { DocumentAccountRole.Commercial,     "حسابهای تجاری" },
                { DocumentAccountRole.Blank,        ".---" }
            }
            .TryGetValue(key, out var name) ? name : "نامشخص";
        }

        /// <summary>
        /// When no usable row is selected, GetSelectedMapping has already shown a message, and this
        /// returns before taking the lock.
        /// </summary>
        private async Task SelectForCurrentRowAsync()
        {
            var vm = GetSelectedMapping();
            if (vm == null) return;

            // The vm captured before the lock is the row that gets saved, even if the selection
            // changes meanwhile.
            await ButtonHelper.RunFullLockAsync(btnSelect, async () => await SetFloatAccountAsync(vm));
        }

        /// <summary>
        /// Returns true only after the service saved and the row was patched. It returns false for
        /// a cancelled or empty selection, or for any error, which is shown here.
        /// </summary>
        private async Task<bool> SetFloatAccountAsync(DefaultFloatAccountMappingViewModel vm)
        {
            try
            {
                // The selector method shows its own message when no account qualifies. So null
                // here covers that case, a cancel and a null row alike.
                var selected = await ShowFloatAccountSelectorAsync(vm);
                // A cancelled or empty selection returns false without saving anything.
                if (selected == null) return false;

                // The setting is saved for the session's company, branch and fiscal year. An
                // exception here skips every view-model change below, so the row keeps its old
                // values.
                await _defaultService.SetDefaultFloatAccountAsync(
                    vm.FieldName,
                    selected.Id,
                    Session.Current.CompanyId,
                    Session.Current.BranchId,
                    Session.Current.FiscalYearId);

                // The row is updated in place instead of reloading, so the user's position in the
                // grid is kept. Refresh repaints the row because these properties do not raise
                // change notifications here.
                vm.SelectedFloatAccountId = selected.Id;
                vm.SelectedFloatAccountName = selected.Name;
                vm.HasSetting = true;
                await using (var ctx = await _dbContextFactory.CreateDbContextAsync())
                {
                    // Reads back the id of the setting for this field whose branch and fiscal year
                    // equal the session's. FirstOrDefaultAsync gives 0 when no such row exists.
                    vm.SettingId = await ctx.DefaultFloatAccounts
                        .Where(s =>
                            s.CompanyId == Session.Current.CompanyId &&
                            s.AccConfigFloatAccountName == vm.FieldName &&
                            s.BranchId == Session.Current.BranchId &&
                            s.FiscalYearId == Session.Current.FiscalYearId)
                        .Select(s => s.Id)
                        .FirstOrDefaultAsync();
                }
                HmGrid.Refresh();

                CustomMessageBox.Show(
                    $"حساب «{selected.Name}» برای فیلد «{vm.FieldDisplayName}» ذخیره شد.",
                    "موفقیت",
                    icon: MessageBoxIcon.Information);
                return true;
            }
            catch (DbUpdateException dbEx)
            {
                // Each rule is matched by constraint name, so these strings must equal the
                // database constraint names. Any other DbUpdateException falls through to the
                // generic text passed last.
                DbExceptionHelper.Handle(
                    dbEx,
                    new DbConstraintRule[]
                    {
                        DbConstraintRuleBuilder.For("UX_DefaultFloatAccounts_Field",
                            "برای این فیلد قبلاً حساب پیش‌فرض ثبت شده است.",
                            "رکورد تکراری", null, MessageBoxIcon.Warning),
                        DbConstraintRuleBuilder.For("FK_DefaultFloatAccounts_FloatAccounts",
                            "حساب تفصیلی انتخاب‌شده معتبر نیست.",
                            "خطای ارتباط داده", null, MessageBoxIcon.Error),
                        DbConstraintRuleBuilder.For("FK_ReportSetting_Setting",
                            "تنظیم در نتایج گزارش استفاده شده است",
                            "خطای ذخیره", null, MessageBoxIcon.Error),
                        DbConstraintRuleBuilder.For("FK_DefaultFloatAccounts_Companies",
                            "شرکت جاری معتبر نیست.",
                            "خطای ارتباط داده", null, MessageBoxIcon.Error),
                        DbConstraintRuleBuilder.For("FK_DefaultFloatAccounts_Branches",
                            "شعبه جاری معتبر نیست.",
                            "خطای ارتباط داده", null, MessageBoxIcon.Error),
                        DbConstraintRuleBuilder.For("FK_DefaultFloatAccounts_FiscalYears",
                            "سال مالی جاری معتبر نیست.",
                            "خطای سال مالی", null, MessageBoxIcon.Error),
                        DbConstraintRuleBuilder.For("CK_DefaultFloatAccounts_FiscalYear",
                            "سال مالی جاری بسته شده است.",
                            "خطای سال مالی", null, MessageBoxIcon.Error)
                    },
                    null,
                    $"امکان ثبت تنظیم وجود ندارد\nفیلد: {vm.FieldName} - حساب: {vm.SelectedFloatAccountId}\n" +
                    $"شرکت: {Session.Current.CompanyId} - شعبه: {Session.Current.BranchId}\n" +
                    $"سال مالی: {Session.Current.FiscalYearId}");
                // The fallback text quotes vm.SelectedFloatAccountId, which still holds the row's
                // value from before this save, because the view model is updated only after the
                // service call returns.
                return false;
            }
            catch (Exception ex)
            {
                // Only exceptions other than DbUpdateException reach this block, since that catch
                // comes first. In this method, only this path writes to the log.
                CustomMessageBox.Show(
                    $"خطا در ذخیره تنظیم: {ex.Message}",
                    "خطا",
                    icon: MessageBoxIcon.Error);
                AppLogger.LogError(ex, $"ذخیره نگاشت {vm.FieldName}");
                return false;
            }
        }

        /// <summary>
        /// جدول حساب‌های سازگار با نوع این فیلد را برای کاربر نمایش می‌دهد.
        /// </summary>
        private async Task<FloatAccounts?> ShowFloatAccountSelectorAsync(
            DefaultFloatAccountMappingViewModel vm)
        {
            // A null view model returns null, the same result as a cancelled selection.
            if (vm == null) return null;

            // The context lives for the whole selector dialog, since the selector query runs
            // against it.
            await using var ctx = await _dbContextFactory.CreateDbContextAsync();

            // نگاشت نوع دلخواه ← FloatAccountTypeId
            long? typeId = GetTypeIdByKey(vm.ChartOfAccountKey);
            // A type suffix is added to the title below only when a type filter is actually
            // applied.
            string searchTitle = "انتخاب حساب شناور برای " + vm.FieldDisplayName;

            // IQueryable پایه: حساب‌های شناور فعال شرکت جاری
            IQueryable<FloatAccounts> baseQuery = ctx.FloatAccounts
                .Include(a => a.FloatAccountType)
                .Where(a => a.IsActive && a.CompanyId == Session.Current.CompanyId);

            // فیلتر نوع اگر متناظر داشته باشیم
            if (typeId.HasValue)
            {
                // For a mapped type id such as 1 with direct children 7 and 9, this gives the ids
                // 1, 7 and 9.
                List<long> allowedTypeIds = await GetChildTypeIdsAsync(ctx, typeId.Value);

                // If the type id has no rows at all, no type filter is applied, and every active
                // account of the company is offered.
                if (allowedTypeIds.Any())
                {
                    // Contains over an in-memory list becomes an IN list in the SQL query.
                    baseQuery = baseQuery.Where(a =>
                        allowedTypeIds.Contains(a.FloatAccountTypeId));
                    searchTitle +=
                        $" (نوع: {vm.FloatAccountTypeName})";
                }
            }

            // The filtered accounts are loaded here only to check that at least one exists. The
            // selector then runs its own query through baseQuery.
            var filtered = await baseQuery.ToListAsync();
            if (!filtered.Any())
            {
                CustomMessageBox.Show(
                    "هیچ حساب شناوری برای این فیلد کمبودی است.",
                    "هشدار",
                    icon: MessageBoxIcon.Information);
                // Null here makes SetFloatAccountAsync return false without saving.
                return null;
            }

            // The predicate reuses baseQuery, so the selector offers exactly the filtered set
            // counted above. It runs on the same ctx, which stays open until this method returns.
            var selected = await SelectorService.ShowSelectorAsync<FloatAccounts>(
                ctx,
                searchTitle,
                a => baseQuery.Any(f => f.Id == a.Id),
                a => a.Name,
                a => a.Code ?? a.Id.ToString(),
                a => a.Id,
                false,
                null);

            return selected;
        }

        /// <summary>نگاشت نام دلخواه به Id نوع حساب‌شناور</summary>
        private long? GetTypeIdByKey(string key)
        {
            // An empty key maps to no type, so the selector offers every active account of the
            // company.
            if (string.IsNullOrEmpty(key)) return null;
            // Several roles share one type id and so get the same account list. For example,
            // Customer and Vendor both map to 1. A key missing from the table gives null and so no
            // type filter. As in GetFloatAccountTypeName, lookups ignore case.
            return new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase)
            {
                { DocumentAccountRole.Customer,     1L },
                { DocumentAccountRole.Vendor,       1L },
                { DocumentAccountRole.Employee,     1L },
                { DocumentAccountRole.Supplier,     1L },
                { DocumentAccountRole.Shareholder,  6L },
                { DocumentAccountRole.Person,       6L },
                { DocumentAccountRole.Bank,         5L },
                { DocumentAccountRole.CashType,     4L },
                { DocumentAccountRole.Commercial,   2L },
                { DocumentAccountRole.Blank,        6L }
            }.TryGetValue(key, out var id) ? id : null;
        }

        /// <summary>
        /// Only the type itself and its direct children match. Grandchildren and deeper descendants
        /// are not included.
        /// </summary>
        private async Task<List<long>> GetChildTypeIdsAsync(DBContext ctx, long typeId)
        {
            // The type itself is included even when it has no children. An id that matches neither
            // a type nor a parent gives an empty list, which the caller treats as no filter.
            return await ctx.FloatAccountTypes
                .Where(t => t.ParentId == typeId || t.Id == typeId)
                .Select(t => t.Id)
                .ToListAsync();
        }

        /// <summary>
        /// Checks run before the lock in this order: a selected row, then an existing setting, then
        /// the user's confirmation.
        /// </summary>
        private async Task DeleteSelectedAsync()
        {
            var vm = GetSelectedMapping();
            if (vm == null) return;

            // A delete is only attempted for rows that had a setting when the list was loaded or
            // were given one on this screen.
            if (!vm.HasSetting)
            {
                CustomMessageBox.Show(
                    "این فیلد هنوز تنظیمی ندارد.",
                    "هشدار",
                    icon: MessageBoxIcon.Information);
                return;
            }

            // The default button is No, so pressing Enter does not delete.
            if (CustomMessageBox.Show(
                    $"آیا از حذف تنظیم {vm.FieldDisplayName} مطمئن هستید؟",
                    "تأیید حذف",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                return;

            // The view model captured before the dialog is the one deleted, even if the current
            // row changes while the lock runs.
            await ButtonHelper.RunFullLockAsync(btnDeleteSetting, async () => await DeleteMappingAsync(vm));
        }

        private async Task<bool> DeleteMappingAsync(DefaultFloatAccountMappingViewModel vm)
        {
            try
            {
                // SettingId comes from the loaded or saved setting. The view model is reset only after the
                // service call returns, so a failure leaves the row showing its old value.
                await _defaultService.DeleteSettingAsync(vm.SettingId);

                // These are the same unset values the load gives a field with no setting, so the
                // row looks as it would after a reload.
                vm.SelectedFloatAccountId = 0;
                vm.SelectedFloatAccountName = "(تنظیم نشده)";
                vm.HasSetting = false;
                vm.SettingId = 0;

                // Repaints the changed row, as after a save.
                HmGrid.Refresh();

                CustomMessageBox.Show(
                    "تنظیم حذف شد.",
                    "موفقیت",
                    icon: MessageBoxIcon.Information);
                return true;
            }
            catch (DbUpdateException dbEx)
            {
                // Only the report-reference constraint gets a specific message here. Other
                // database errors use the generic text.
                DbExceptionHelper.Handle(
                    dbEx,
                    new DbConstraintRule[]
                    {
                        DbConstraintRuleBuilder.For("FK_ReportSetting_Setting",
                                                    "تنظیم در نتایج گزارش استفاده شده است",
                                                    "خطای حذف", null, MessageBoxIcon.Error)
                    },
                    null,
                    $"امکان حذف شماره {vm.SettingId} وجود ندارد\n" +
                    $"فیلد: {vm.FieldName}");
                // Only a message is shown here. This path does not write to the log, unlike the
                // general catch below.
                return false;
            }
            catch (Exception ex)
            {
                // Only exceptions that are not DbUpdateException reach here, because the block
                // above takes those first.
                CustomMessageBox.Show(
                    $"خطا در حذف تنظیم: {ex.Message}",
                    "خطا",
                    icon: MessageBoxIcon.Error);
                // The log entry names the setting id whose delete failed.
                AppLogger.LogError(ex, $"حذف نگاشت {vm.SettingId}");
                return false;
            }
        }

        /// <summary>
        /// The lambda captures the event args so OpenSelectorAsync can read the clicked row index.
        /// </summary>
        private void dataGrid_CellDoubleClick(
            object? sender, DataGridViewCellEventArgs e)
            => EventHandlerExtensions.RunSafe(() => OpenSelectorAsync(e), nameof(OpenSelectorAsync));

        private async Task OpenSelectorAsync(DataGridViewCellEventArgs e)
        {
            // A double-click on the column header has row index -1 and is ignored.
            if (e.RowIndex < 0) return;
            // Moving the current cell makes GetSelectedMapping read the double-clicked row and not
            // the previously selected one.
            HmGrid.CurrentCell = HmGrid.Rows[e.RowIndex].Cells[0];
            // The await returns control to the UI message loop before the row is read.
            await Task.Delay(100);

            // Goes through GetSelectedMapping like the buttons, so an unbound row shows the same
            // error message.
            var vm = GetSelectedMapping();
            if (vm == null) return;

            // The double-click uses btnSelect's lock and the same save method as the select
            // button, so both paths behave the same way.
            await ButtonHelper.RunFullLockAsync(btnSelect, async () => await SetFloatAccountAsync(vm));
        }


        /// <summary>
        /// Shows its own message and returns null, so callers only need to return when they get
        /// null.
        /// </summary>
        private DefaultFloatAccountMappingViewModel? GetSelectedMapping()
        {
            // With no current row, for example when the grid is empty, a hint is shown and null is
            // returned.
            if (HmGrid.CurrentRow == null)
            {
                CustomMessageBox.Show(
                    "لطفاً یک فیلد را انتخاب کنید.",
                    "هشدار",
                    icon: MessageBoxIcon.Information);
                return null;
            }

            // The current row must be bound to a view model. Any other bound item shows an error
            // and returns null.
            if (HmGrid.CurrentRow.DataBoundItem is not DefaultFloatAccountMappingViewModel vm)
            {
                CustomMessageBox.Show(
                    "خطا: نمی‌توان فیلد انتخاب شده را تشخیص داد.",
                    "خطا",
                    icon: MessageBoxIcon.Error);
                return null;
            }

            return vm;
        }

        // ─── Dispose ──────────────────────────────────────────────────────────

        protected override void Dispose(bool disposing)
        {
            // The component container is disposed only on an explicit Dispose, not from a
            // finalizer.
            if (disposing && components != null)
                components.Dispose();
            // The base call then disposes the form and its child controls.
            base.Dispose(disposing);
        }

        // ─── طراحی فرم ────────────────────────────────────────────────────────

        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            HmGrid = new Controls.DataGridViewTotals();
            panel1 = new Panel();
            btnSelect = new Button();
            btnDeleteSetting = new Button();
            btnLoad = new Button();
            btnClose = new Button();
            summaryLabel = new Label();
            panel2 = new Panel();
            totalsLabel = new Label();
            ((ISupportInitialize)HmGrid).BeginInit();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            SuspendLayout();
            // 
            // HmGrid
            // 
            HmGrid.AllowUserToAddRows = false;
            HmGrid.AllowUserToDeleteRows = false;
            HmGrid.AllowUserToOrderColumns = true;
            HmGrid.BackgroundColor = Color.FromArgb(127, 179, 201);
            HmGrid.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle1.Font = new Font("Segoe UI", 10F, FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = Color.White;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            HmGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            HmGrid.ColumnHeadersHeight = 32;
            HmGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new Font("Tahoma", 9.2F);
            dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = Color.SteelBlue;
            dataGridViewCellStyle2.SelectionForeColor = Color.White;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            HmGrid.DefaultCellStyle = dataGridViewCellStyle2;
            HmGrid.Dock = DockStyle.Fill;
            HmGrid.EnableHeadersVisualStyles = false;
            HmGrid.Font = new Font("Tahoma", 9.2F);
            HmGrid.Location = new Point(0, 47);
            HmGrid.Name = "HmGrid";
            HmGrid.ReadOnly = true;
            HmGrid.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle3.Font = new Font("Tahoma", 9.2F);
            dataGridViewCellStyle3.ForeColor = Color.White;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            HmGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            HmGrid.RowHeadersWidth = 20;
            HmGrid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            HmGrid.RowTemplate.Height = 28;
            HmGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            HmGrid.Size = new Size(884, 359);
            HmGrid.TabIndex = 0;
            HmGrid.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            HmGrid.TotalRowFont = new Font("Tahoma", 9.2F);
            HmGrid.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            HmGrid.TotalRowHeight = 25;
            HmGrid.CellDoubleClick += dataGrid_CellDoubleClick;
            // 
            // panel1
            // 
            panel1.BackColor = Color.FromArgb(232, 240, 242);
            panel1.Controls.Add(btnSelect);
            panel1.Controls.Add(btnDeleteSetting);
            panel1.Controls.Add(btnLoad);
            panel1.Controls.Add(btnClose);
            panel1.Dock = DockStyle.Bottom;
            panel1.Font = new Font("Tahoma", 9.2F);
            panel1.ForeColor = Color.FromArgb(26, 46, 53);
            panel1.Location = new Point(0, 406);
            panel1.Name = "panel1";
            panel1.Padding = new Padding(10);
            panel1.Size = new Size(884, 55);
            panel1.TabIndex = 2;
            // 
            // btnSelect
            // 
            btnSelect.BackColor = Color.FromArgb(127, 179, 201);
            btnSelect.FlatAppearance.BorderSize = 0;
            btnSelect.FlatStyle = FlatStyle.Flat;
            btnSelect.Font = new Font("Tahoma", 9.2F);
            btnSelect.ForeColor = Color.FromArgb(26, 46, 53);
            btnSelect.Location = new Point(10, 10);
            btnSelect.Name = "btnSelect";
            btnSelect.Size = new Size(150, 35);
            btnSelect.TabIndex = 0;
            btnSelect.Text = "انتخاب حساب تفصیلی";
            btnSelect.UseVisualStyleBackColor = false;
            btnSelect.Click += btnSelect_Click;
            // 
            // btnDeleteSetting
            // 
            btnDeleteSetting.BackColor = Color.FromArgb(127, 179, 201);
            btnDeleteSetting.FlatAppearance.BorderSize = 0;
            btnDeleteSetting.FlatStyle = FlatStyle.Flat;
            btnDeleteSetting.Font = new Font("Tahoma", 9.2F);
            btnDeleteSetting.ForeColor = Color.FromArgb(26, 46, 53);
            btnDeleteSetting.Location = new Point(170, 10);
            btnDeleteSetting.Name = "btnDeleteSetting";
            btnDeleteSetting.Size = new Size(120, 35);
            btnDeleteSetting.TabIndex = 1;
            btnDeleteSetting.Text = "حذف تنظیم";
            btnDeleteSetting.UseVisualStyleBackColor = false;
            btnDeleteSetting.Click += btnDeleteSetting_Click;
            // 
            // btnLoad
            // 
            btnLoad.BackColor = Color.FromArgb(127, 179, 201);
            btnLoad.FlatAppearance.BorderSize = 0;
            btnLoad.FlatStyle = FlatStyle.Flat;
            btnLoad.Font = new Font("Tahoma", 9.2F);
            btnLoad.ForeColor = Color.FromArgb(26, 46, 53);
            btnLoad.Location = new Point(300, 10);
            btnLoad.Name = "btnLoad";
            btnLoad.Size = new Size(100, 35);
            btnLoad.TabIndex = 2;
            btnLoad.Text = "بارگذاری مجدد";
            btnLoad.UseVisualStyleBackColor = false;
            btnLoad.Click += btnLoad_Click;
            // 
            // btnClose
            // 
            btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnClose.BackColor = Color.FromArgb(127, 179, 201);
            btnClose.FlatAppearance.BorderSize = 0;
            btnClose.FlatStyle = FlatStyle.Flat;
            btnClose.Font = new Font("Tahoma", 9.2F);
            btnClose.ForeColor = Color.FromArgb(26, 46, 53);
            btnClose.Location = new Point(791, 10);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(80, 35);
            btnClose.TabIndex = 3;
            btnClose.Text = "بستن";
            btnClose.UseVisualStyleBackColor = false;
            btnClose.Click += btnClose_Click;
            // 
            // summaryLabel
            // 
            summaryLabel.AutoSize = true;
            summaryLabel.BackColor = Color.Transparent;
            summaryLabel.Font = new Font("Tahoma", 9.2F);
            summaryLabel.ForeColor = Color.FromArgb(26, 46, 53);
            summaryLabel.Location = new Point(700, 15);
            summaryLabel.Name = "summaryLabel";
            summaryLabel.Size = new Size(0, 16);
            summaryLabel.TabIndex = 1;
            // 
            // panel2
            // 
            panel2.BackColor = Color.FromArgb(232, 240, 242);
            panel2.Controls.Add(totalsLabel);
            panel2.Controls.Add(summaryLabel);
            panel2.Dock = DockStyle.Top;
            panel2.Font = new Font("Tahoma", 9.2F);
            panel2.ForeColor = Color.FromArgb(26, 46, 53);
            panel2.Location = new Point(0, 0);
            panel2.Name = "panel2";
            panel2.Padding = new Padding(10);
            panel2.Size = new Size(884, 47);
            panel2.TabIndex = 1;
            // 
            // totalsLabel
            // 
            totalsLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            totalsLabel.AutoSize = true;
            totalsLabel.BackColor = Color.Transparent;
            totalsLabel.Font = new Font("Tahoma", 9.2F);
            totalsLabel.ForeColor = Color.FromArgb(26, 46, 53);
            totalsLabel.Location = new Point(118, 3);
            totalsLabel.Name = "totalsLabel";
            totalsLabel.Size = new Size(764, 32);
            totalsLabel.TabIndex = 0;
            totalsLabel.Text = "برای تعیین حساب تفصیلی پیش‌فرض هر فیلد، روی ردیف آن دوبار کلیک کنید.";
            // 
            // FrmDefaultFloatAccountMapping
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(884, 461);
            Controls.Add(HmGrid);
            Controls.Add(panel2);
            Controls.Add(panel1);
            Font = Session.FontNormal;
            MinimumFormSize = new Size(900, 500);
            MinimumSize = new Size(900, 500);
            Name = "FrmDefaultFloatAccountMapping";
            Text = "نگاشت فیلدهای سند به تفصیل‌ها";
            ((ISupportInitialize)HmGrid).EndInit();
            panel1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            ResumeLayout(false);
        }
    }

}
