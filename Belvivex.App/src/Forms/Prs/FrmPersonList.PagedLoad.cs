/*
 * Shows a paged, filterable list of persons in a grid, reading through short-lived contexts from
 * an EF Core context factory. When the form first appears it fills the province filter and, for
 * non-admin users, collects the account ids tied to the user's role, both in parallel on
 * background threads, and then loads the first page. Search, province, active-state and page-size
 * changes, the refresh button and the four navigation buttons set the filter fields and page
 * number and call LoadPageDataAsync, which clears the bound list and has LoadDataAsync count the
 * matches and fetch one page. LoadMoreDataAsync instead appends the next page to the same list and
 * keeps the scroll position. The _isLoadingPage flag makes the handlers and both loaders return at
 * once while a load runs, so only one load touches the shared list and grid at a time.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.ViewModels.Prs;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using ComboBox = System.Windows.Forms.ComboBox;
using System.Collections.Generic;
using Belvivex.App.Utilities.Helpers;
using Microsoft.Extensions.DependencyInjection;
using System;
using static Belvivex.App.Dtos.Session;
using System.Linq;

namespace Belvivex.App.Forms.Prs
{
    public partial class FrmPersonList : BaseForm
    {
        #region Login User Info

        /// <summary>
        /// Set only in the constructor from the current session.
        /// </summary>
        private long loginUserId = 0;
        private long loginBranchId = 0;

        #endregion

        #region Variables

        /// <summary>
        /// Each load creates and disposes its own DBContext from this factory, so the background
        /// tasks and page loads never share a context.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbFactory;

        /// <summary>
        /// Number of pages currently held in personLists: LoadDataAsync sets it to the requested
        /// page, LoadMoreDataAsync adds one per appended page, and it gives the skip offset for the
        /// next append.
        /// </summary>
        private int currentPageIndex;
        private int pageSize;
        /// <summary>
        /// Both come from the last count in LoadDataAsync; the next and last buttons and the end
        /// check in LoadMoreDataAsync compare against them.
        /// </summary>
        private int totalPages;
        private int totalItems;
        /// <summary>
        /// One-based page the user asked for; the handlers change it and LoadPageDataAsync passes
        /// it to LoadDataAsync.
        /// </summary>
        private int currentPageNumber = 1;

        /// <summary>قفل اجرای همزمان بارگذاری صفحه — جلوگیری از race condition در DbContext</summary>
        private bool _isLoadingPage = false;

        /// <summary>
        /// Trimmed search box text; null until the first search, and a null or blank value leaves
        /// the search filter off.
        /// </summary>
        private string? searchText;

        /// <summary>
        /// Province picked in the combo; 0, the value of the "All" item, means no province filter.
        /// </summary>
        private long provinceId;

        /// <summary>
        /// null shows both active and inactive people; true or false keeps only that state.
        /// </summary>
        private bool? isActive;

        /// <summary>
        /// List bound to the grid; LoadPageDataAsync empties it before each page load, both loaders
        /// append to it and then rebind.
        /// </summary>
        private List<PersonListItemViewModel> personLists = new();

        /// <summary>لیست شناسه حساب‌های کاربر نقش دار</summary>
        private List<long> _roleAccountIds = new();

        #endregion

        public FrmPersonList()
        {
            InitializeComponent();

            this.loginUserId = Belvivex.App.Dtos.Session.Current.UserId;
            this.loginBranchId = Belvivex.App.Dtos.Session.Current.BranchId;

            // Resolved from Program.Services; GetRequiredService throws if no factory is
            // registered.
            this._dbFactory = Program.Services.GetRequiredService<IDbContextFactory<DBContext>>();

            #region Setup DataGrid

            dgvPersons.RowHeadersVisible = true;

            dgvPersons.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvPersons.MultiSelect = false;

            dgvPersons.RowHeadersWidthSizeMode =
                DataGridViewRowHeadersWidthSizeMode.DisableResizing;

            dgvPersons.RowTemplate.Height = 36;
            dgvPersons.ColumnHeadersHeightSizeMode =
                DataGridViewColumnHeadersHeightSizeMode.DisableResizing;

            // Columns are looked up by name, so each name must exist in the grid; the indexer
            // returns null for an unknown name and the property access then throws.
            dgvPersons.Columns["Row"].Width = 100;
            dgvPersons.Columns["Code"].Width = 100;
            dgvPersons.Columns["PhoneNumber"].Width = 140;
            dgvPersons.Columns["MobileNumber"].Width = 180;
            dgvPersons.Columns["Birthday"].Width = 120;
            dgvPersons.Columns["ProvinceName"].Width = 120;
            dgvPersons.Columns["CountyName"].Width = 120;
            dgvPersons.Columns["Address"].Width = 500;
            dgvPersons.Columns["Click"].Width = 140;

            dgvPersons.Columns["ProvinceName"].HeaderText = Belvivex.App.Utilities.Languages.VariableConvertor.InputString("Province");
            dgvPersons.Columns["CountyName"].HeaderText = Belvivex.App.Utilities.Languages.VariableConvertor.InputString("County");


            // These stay bound but hidden; dgvPersons_CellClick reads Id from the bound item.
            dgvPersons.Columns["Id"].Visible = false;
            dgvPersons.Columns["IsActive"].Visible = false;
            dgvPersons.Columns["AccountTypes"].Visible = false;

            dgvPersons.Columns["Birthday"].DefaultCellStyle.Format = "dd/MM/yyyy";

            #endregion
        }

        protected override async void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Striping is applied before any data arrives and again after every rebind.
            Belvivex.App.Utilities.Theming.ThemeManager.SetupAlternatingRows(dgvPersons, CurrentTheme);

            #region Load Provinces

            // Runs on a thread-pool thread; the results go back to the UI thread through Invoke,
            // since combo items may only be changed on the thread that created the control.
            Task taskLoadProvinces = Task.Run(async () =>
            {
                try
                {
                    using DBContext db = await _dbFactory.CreateDbContextAsync();

                    // Read-only projection sorted by name, so no change tracking is needed.
                    var provinces = await db.Provinces
                    .AsNoTracking()
                    .OrderBy(x => x.Name)
                    .Select(p => new
                    {
                        Id = (long?)p.Id,
                        Name = p.Name
                    }).ToListAsync();


                    // Invoke blocks this background task until the UI thread has run the delegate;
                    // the UI thread is free because OnShown is awaiting.
                    Invoke((Action)(() =>
                    {
                        cmbProvince.Items.Clear();

                        // The "All" item comes first with value 0, which
                        // cmbProvince_SelectedIndexChanged stores as no province filter.
                        cmbProvince.Items
                           .Add(new Item<long>(0, Belvivex.App.Utilities.Languages.VariableConvertor.InputString("All")));

                        //Show All if Name Not Null Or IsNullOrEmpty
                        cmbProvince.Items
                            .AddRange(provinces.Select(x =>
                            new Item<long>(
                                x.Id ?? 0,
                                string.IsNullOrWhiteSpace(x.Name)
                                    ? Belvivex.App.Utilities.Languages.VariableConvertor
                                        .InputString("Null")
                                    : x.Name)).ToArray<object>());
                    }));

                }
                catch (Exception ex)
                {
                    // The error is logged and swallowed, so WhenAll below still completes and the
                    // first page loads without the province list.
                    AppLogger.LogError(ex);
                }
            });

            #endregion

            #region Load Account Types
            // بارگذاری حساب‌های کاربر نقش دار در پس‌زمینه
            Task taskLoadAccounts = Task.Run(async () =>
            {
                try
                {
                    // Admins get an empty list and no query, because the loaders skip the account
                    // filter for admins.
                    if (Belvivex.App.Dtos.Session.Current.IsAdmin)
                    {
                        _roleAccountIds = new List<long>();
                        return;
                    }

                    using DBContext db = await _dbFactory.CreateDbContextAsync();

                    long roleId = Belvivex.App.Dtos.Session.Current.RoleId;

                    // Account ids of every non-deleted user with this role; users without an
                    // account give 0, which is dropped below. Example: [5, null, 5, 9] reads as
                    // [5, 0, 5, 9] and becomes [5, 9].
                    var accounts = await db.Users
                        .AsNoTracking()
                        .Where(x => x.IsDeleted == false && x.RoleId == roleId)
                        .Select(x => x.FloatAccountId ?? 0)
                        .ToListAsync();

                    // فیلتر خارج از ترد UI
                    _roleAccountIds = accounts
                        .Where(x => x != 0)
                        .Distinct()
                        .ToList();
                }
                catch (Exception ex)
                {
                    // On failure the list keeps its previous value, empty on first show, so a
                    // non-admin then sees no rows: the filter in LoadDataAsync matches nothing and
                    // LoadMoreDataAsync returns early.
                    AppLogger.LogError(ex);
                }
            });
            #endregion

            // Both the province load and the role-account load are awaited before the first page.
            await Task.WhenAll(taskLoadProvinces, taskLoadAccounts);

            // By now _roleAccountIds holds its final value, because this await resumes only after
            // the background write has finished.
            await LoadPageDataAsync();
        }

        #region Common Methods
        /// <summary>
        /// Counts every match for the current filters, fetches just the requested page, binds it
        /// and updates the buttons and record label. It only appends to personLists, so the caller
        /// must empty the list first, as LoadPageDataAsync does.
        /// </summary>
        private async Task LoadDataAsync(int pageNumber)
        {
            // Stored first so the button states and skip below use the page actually loaded.
            currentPageNumber = pageNumber;

            try
            {
                using DBContext db = await _dbFactory.CreateDbContextAsync();

                //<<<--- TotalPages --->>>
                IQueryable<Persons> query = db.Persons
                                                .AsNoTracking();

                // Admins skip this filter and see every person that matches the other filters.
                if (!Belvivex.App.Dtos.Session.Current.IsAdmin)
                {
                    // A non-admin sees only people who have at least one active account whose id
                    // is in _roleAccountIds. EF sends the list as query values.
                    query = query.Where(p =>
                            p.FloatAccounts.Any(a =>
                            _roleAccountIds.Contains(a.Id) &&
                            a.IsActive == true));
                }

                // Contains is translated to a database LIKE, so case handling follows the database
                // collation.
                if (!string.IsNullOrWhiteSpace(searchText))
                {
                    query = query.Where(x =>
                        x.Code.Contains(searchText) ||
                        x.Name.Contains(searchText) ||
                        (x.Description != null && x.Description.Contains(searchText)) ||
                        (x.Province != null && x.Province.Name!.Contains(searchText)) ||
                        (x.County != null && x.County.Name!.Contains(searchText)) ||
                        (x.MobileNumber != null && x.MobileNumber.Contains(searchText)) ||
                        (x.PhoneNumber != null && x.PhoneNumber.Contains(searchText)) ||
                        (x.Address != null && x.Address.Contains(searchText)));
                }

                // The "All" province, value 0, skips this filter.
                if (provinceId > 0)
                {
                    query = query.Where(x => x.Province!.Id == provinceId);
                }

                if (isActive.HasValue)
                {
                    query = query.Where(x => x.IsActive == isActive);
                }

                // Counted on the fully filtered query before paging, so totalItems covers all
                // matches and not just this page.
                totalItems = await query.CountAsync();

                // Read from cmbPageSize on every load, so a changed page size takes effect on the
                // next load.
                pageSize = (int)cmbPageSize.Value;
                // Example: 45 matches at size 20 gives 45 / 20.0 = 2.25, rounded up to 3 pages; 0
                // matches gives 0 pages.
                totalPages = (int)Math.Ceiling(totalItems / (double)pageSize);

                //preview Btn
                btnFirstPage.Enabled = currentPageNumber > 1;
                // With 3 pages, page 1 disables first and previous, and page 3 disables next and
                // last below.
                btnPreviousPage.Enabled = currentPageNumber > 1;

                //next Btn
                btnNextPage.Enabled = currentPageNumber < totalPages;
                btnLastPage.Enabled = currentPageNumber < totalPages;
                //<<<--- End - TotalPages --->>>

                // <<< PAGING >>>
                currentPageIndex = currentPageNumber;

                // Ordering before Skip and Take gives a fixed order so pages do not overlap; page
                // 3 at size 20 skips 40 rows and takes the next 20.
                var query2 = query.OrderByDescending(x => x.Code)
                                  .Skip((currentPageIndex - 1) * pageSize)
                                  .Take(pageSize);

                // The formatter calls have no SQL form, so EF Core runs them on the client for
                // each row, which it allows in the final projection. AccountTypes lists the
                // distinct names of active types across the person's active accounts, dropping
                // accounts with no type.
                var lists = await query2
                                .Select(x => new PersonListItemViewModel
                                {
                                    Id = x.Id,
                                    Code = x.Code,
                                    Name = x.Name,
                                    PhoneNumber =
                                    Belvivex.App.Utilities.Helpers.PhoneNumberFormatter.Format(x.PhoneNumber),

                                    MobileNumber =
                                    Belvivex.App.Utilities.Helpers.MobileNumberFormatter.Format(x.MobileNumber),

                                    Birthday = x.Birthday,

                                    ProvinceName =
                                    x.Province != null
                                    ? x.Province.Name
                                    : null,

                                    CountyName =
                                    x.County != null
                                    ? x.County.Name
                                    : null,

                                    Address = x.Address,

                                    IsActive = x.IsActive,

                                    AccountTypes = x.FloatAccounts
                                    .Where(a => a.IsActive == true)
                                    .Select(a => a.FloatAccountType)
                                    .Where(f => f != null && f.IsActive == true)
                                    .Select(f => f!.Name)
                                    .Distinct()
                                    .ToList()

                                }).ToListAsync();

                // Appends to the list LoadPageDataAsync just cleared, so it now holds exactly this
                // page.
                personLists.AddRange(lists);

                // Suspend — جلوگیری از رفرش DataGridView مجدد
                dgvPersons.SuspendLayout();

                // Setting null first makes the grid drop its binding; assigning the same list
                // instance again on its own would not rebind.
                dgvPersons.DataSource = null;
                dgvPersons.DataSource = personLists;

                // حفظ رنگ‌های رندر شده پس از refresh DataSource
                dgvPersons.ResumeLayout();
                Utilities.Theming.ThemeManager.SetupAlternatingRows(dgvPersons, CurrentTheme);

                // Widths, hidden columns, headers and the date format are applied again after
                // every rebind.
                dgvPersons.Columns["RowNumber"].Width = 75;
                dgvPersons.Columns["Code"].Width = 100;
                dgvPersons.Columns["PhoneNumber"].Width = 130;
                dgvPersons.Columns["MobileNumber"].Width = 150;
                dgvPersons.Columns["Birthday"].Width = 130;
                dgvPersons.Columns["ProvinceName"].Width = 130;
                dgvPersons.Columns["CountyName"].Width = 130;
                dgvPersons.Columns["Address"].Width = 450;
                dgvPersons.Columns["Click"].Width = 100;
                dgvPersons.Columns["Id"].Visible = false;
                dgvPersons.Columns["IsActive"].Visible = false;
                dgvPersons.Columns["AccountTypes"].Visible = false;

                dgvPersons.Columns["RowNumber"].HeaderText = "ردیف";

                dgvPersons.Columns["ProvinceName"].HeaderText = Belvivex.App.Utilities.Languages.VariableConvertor.InputString("Province");
                dgvPersons.Columns["CountyName"].HeaderText = Belvivex.App.Utilities.Languages.VariableConvertor.InputString("County");
                dgvPersons.Columns["Birthday"].DefaultCellStyle.Format = "dd/MM/yyyy";

                // Example: page 3, size 20, 45 matches gives start 41 and end min(60, 45) = 45, so
                // the label shows 41 to 45 of 45.
                var start = (currentPageIndex - 1) * pageSize + 1;
                var end = Math.Min(currentPageIndex * pageSize, totalItems);

                lblPageInfo.Text = $"رکورد {start} تا {end} از {totalItems}";
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the awaiting handler carries on normally.
                AppLogger.LogError(ex);
            }
            finally
            {
                // Clears the flag here too; LoadPageDataAsync clears it again in its own finally
                // once this returns.
                _isLoadingPage = false;
            }
        }
        #endregion


        //Method 3
        #region Async Load

        private async Task LoadPageDataAsync()
        {
            // اگر از قبل در حال بارگذاری هستیم — return فوری بدون اعمال تغییر
            if (_isLoadingPage)
                return;

            // Set before the first await so a second click during the load sees the flag and
            // returns.
            _isLoadingPage = true;

            try
            {
                string loadTxtLblPage = Belvivex.App.Utilities.Languages.VariableConvertor.InputString("PageLists");
                if (lblPage.Text != loadTxtLblPage)
                {
                    lblPage.Text = loadTxtLblPage;
                }


                // Emptied here because LoadDataAsync only appends.
                personLists.Clear();

                await LoadDataAsync(currentPageNumber);
            }
            finally
            {
                _isLoadingPage = false;
            }
        }

        /// <summary>
        /// Appends the next page after the ones already held instead of replacing them. It leaves
        /// currentPageNumber, the paging buttons and the record label as LoadDataAsync last set
        /// them.
        /// </summary>
        private async Task LoadMoreDataAsync(CancellationToken cancellationToken = default)
        {
            // Returns while a load runs, and in the next check once every match is held: two pages
            // of 20 with 40 matches gives 2 * 20 >= 40. Before the first LoadDataAsync, pageSize
            // and totalItems are both 0, so it also returns.
            if (_isLoadingPage)
                return;

            // همه رکوردها بارگذاری شده‌اند
            if (currentPageIndex * pageSize >= totalItems)
                return;

            // A non-admin with no role accounts would match no rows, so no query is made.
            if (!Belvivex.App.Dtos.Session.Current.IsAdmin && !_roleAccountIds.Any())
                return;

            _isLoadingPage = true;

            // Taken before the rebind and restored after it, because resetting DataSource rebuilds
            // the rows.
            var scrollPosition = SaveScrollPosition();

            try
            {
                await using DBContext db = await _dbFactory.CreateDbContextAsync();

                IQueryable<Persons> query = db.Persons
                                                .AsNoTracking();

                // Same filters as LoadDataAsync, so the appended rows continue the same result
                // set; a filter change has to be made in both places.
                if (!Belvivex.App.Dtos.Session.Current.IsAdmin)
                {
                    query = query.Where(p =>
                            p.FloatAccounts.Any(a =>
                            _roleAccountIds.Contains(a.Id) &&
                            a.IsActive));
                }

                if (!string.IsNullOrWhiteSpace(searchText))
                {
                    query = query.Where(x =>
                        x.Code.Contains(searchText) ||
                        x.Name.Contains(searchText) ||
                        (x.Description != null && x.Description.Contains(searchText)) ||
                        (x.Province != null && x.Province.Name!.Contains(searchText)) ||
                        (x.County != null && x.County.Name!.Contains(searchText)) ||
                        (x.MobileNumber != null && x.MobileNumber.Contains(searchText)) ||
                        (x.PhoneNumber != null && x.PhoneNumber.Contains(searchText)) ||
                        (x.Address != null && x.Address.Contains(searchText)));
                }

                if (provinceId > 0)
                {
                    query = query.Where(x => x.Province!.Id == provinceId);
                }

                if (isActive.HasValue)
                {
                    query = query.Where(x => x.IsActive == isActive);
                }

                // Skips every page already held: two pages of 20 skip 40 rows.
                int skip = currentPageIndex * pageSize;

                // Same descending Code order as LoadDataAsync, so the new rows continue where the
                // held pages end.
                var rows = await query.OrderByDescending(x => x.Code)
                                .Skip(skip)
                                .Take(pageSize)
                                .Select(x => new
                                {
                                    Id = x.Id,
                                    Code = x.Code,
                                    Name = x.Name,
                                    PhoneNumber =
                                    Belvivex.App.Utilities.Helpers.PhoneNumberFormatter.Format(x.PhoneNumber),

                                    MobileNumber =
                                    Belvivex.App.Utilities.Helpers.MobileNumberFormatter.Format(x.MobileNumber),

                                    Birthday = x.Birthday,

                                    ProvinceName =
                                    x.Province != null
                                    ? x.Province.Name
                                    : null,

                                    CountyName =
                                    x.County != null
                                    ? x.County.Name
                                    : null,

                                    Address = x.Address,

                                    IsActive = x.IsActive,

                                    AccountTypes = x.FloatAccounts
                                    .Where(a => a.IsActive)
                                    .Select(a => a.FloatAccountType.Name)
                                    .Distinct()
                                    .ToList()

                                }).ToListAsync(cancellationToken);

                // Row numbers are given in memory and continue after the held rows: skip 40 gives
                // 41, 42 and so on.
                var lists = rows
                                .Select((x, index) => new PersonListItemViewModel
                                {
                                    RowNumber = skip + index + 1,
                                    Id = x.Id,
                                    Code = x.Code,
                                    Name = x.Name,
                                    PhoneNumber = x.PhoneNumber,
                                    MobileNumber = x.MobileNumber,
                                    Birthday = x.Birthday,
                                    ProvinceName = x.ProvinceName,
                                    CountyName = x.CountyName,
                                    Address = x.Address,
                                    IsActive = x.IsActive,
                                    AccountTypes = x.AccountTypes
                                }).ToList();

                personLists.AddRange(lists);

                // Advanced only after the append, so a failed or cancelled fetch leaves the offset
                // where it was and the next call asks for the same page.
                currentPageIndex++;

                // Suspend — جلوگیری از رفرش DataGridView مجدد
                dgvPersons.SuspendLayout();

                // Same null-then-list rebind as LoadDataAsync, so the grid picks up the appended
                // rows.
                dgvPersons.DataSource = null;
                dgvPersons.DataSource = personLists;

                // حفظ رنگ‌های رندر شده پس از refresh DataSource
                dgvPersons.ResumeLayout();
                Utilities.Theming.ThemeManager.SetupAlternatingRows(dgvPersons, CurrentTheme);

                RestoreScrollPosition(scrollPosition.Item1, scrollPosition.Item2);
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
            }
            finally
            {
                _isLoadingPage = false;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Handlers return while a load runs; that input is dropped, not queued.
        /// </summary>
        private async void btnSearch_Click(object sender, EventArgs e)
        {
            if (_isLoadingPage) return;

            string? previousSearchText = searchText;

            searchText = txtSearch.Text.Trim();

            // The same search text does nothing; a first click with an empty box still reloads,
            // because null differs from "", though the filter stays off.
            if (searchText == previousSearchText)
                return;

            // Every filter change starts again at page 1.
            currentPageNumber = 1;

            await LoadPageDataAsync();
        }

        private async void cmbProvince_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isLoadingPage) return;

            // null when nothing is selected or the item is not an Item<long>; then nothing
            // changes.
            var selected = cmbProvince.SelectedItem as Item<long>;

            if (selected == null)
                return;

            long previousProvinceId = provinceId;

            provinceId = selected.Value;

            // Picking the province already in use causes no reload.
            if (provinceId == previousProvinceId)
                return;

            currentPageNumber = 1;

            await LoadPageDataAsync();
        }


        private async void cmbActivate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isLoadingPage) return;

            var selected = cmbActivate.SelectedItem as Item<int>;

            if (selected == null)
                return;

            bool? previousIsActive = isActive;

            // Combo value 0 shows all, 1 only active, any other value only inactive.
            isActive = selected.Value switch
            {
                0 => null,
                1 => true,
                _ => false
            };

            if (isActive == previousIsActive)
                return;

            currentPageNumber = 1;

            await LoadPageDataAsync();
        }

        /// <summary>
        /// No check for an unchanged value; LoadDataAsync reads the new size from the control
        /// itself.
        /// </summary>
        private async void cmbPageSize_ValueChanged(object sender, EventArgs e)
        {
            if (_isLoadingPage) return;

            currentPageNumber = 1;

            await LoadPageDataAsync();
        }

        private async void btnRefresh_Click(object sender, EventArgs e)
        {
            if (_isLoadingPage) return;

            // Province resets to "All" and the active filter follows the active combo. The search
            // text is kept, and the combo boxes are not changed here.
            provinceId = 0;
            isActive = (cmbActivate.SelectedItem as Item<int>)?.Value switch
            {
                null or 0 => null,
                1 => true,
                _ => false
            };
            await LoadPageDataAsync();
        }

        private async void btnNextPage_Click(object sender, EventArgs e)
        {
            if (_isLoadingPage) return;

            // Does nothing on the last page or when there are no pages.
            if (currentPageNumber >= totalPages) return;

            currentPageNumber++;
            await LoadPageDataAsync();
        }

        private async void btnPreviousPage_Click(object sender, EventArgs e)
        {
            if (_isLoadingPage) return;

            if (currentPageNumber <= 1) return;

            // Not below page 1, guarded by the check above.
            currentPageNumber--;
            await LoadPageDataAsync();
        }

        private async void btnFirstPage_Click(object sender, EventArgs e)
        {
            if (_isLoadingPage) return;

            // The buttons are set at once for page 1; LoadDataAsync sets all four again after the
            // count.
            currentPageNumber = 1;

            //Refresh Buttons NextPage, PreviousPage
            btnPreviousPage.Enabled = (currentPageNumber > 1);
            btnNextPage.Enabled = (currentPageNumber < totalPages);

            await LoadPageDataAsync();
        }

        private async void btnLastPage_Click(object sender, EventArgs e)
        {
            if (_isLoadingPage) return;

            // Uses totalPages from the last count, so a filter change loaded since then is already
            // reflected.
            currentPageNumber = totalPages;
            await LoadPageDataAsync();
        }

        private void dgvPersons_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks on the header row or row-header column give index -1 and are ignored.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;

            if (dgvPersons.Columns[e.ColumnIndex].Name != "Click")
                return;

            // Skips rows whose bound item is not a person view model.
            if (dgvPersons.Rows[e.RowIndex].DataBoundItem is not PersonListItemViewModel account)
                return;

            // The entry form is resolved from Program.Services, gets the person's Id through Tag
            // and opens non-modally, so the list stays usable.
            var form = Program.Services.GetRequiredService<FrmPersonEntry>();
            form.Tag = account.Id;
            form.Show();
        }

        #endregion
    }
}
