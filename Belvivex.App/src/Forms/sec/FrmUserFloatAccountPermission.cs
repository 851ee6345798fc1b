/*
 * Lets an operator set one user's access level on the sub-types of a main account type and see
 * every level that user already holds. Loading runs RefreshAllAsync, which fills the user combo,
 * the main-type grid, the first main type's sub-types and the user's permission list, in that
 * order. The selection handlers then keep three ids in step with the screen: the user, the main
 * type and the sub-type. The four action methods read those ids, call the permission service, then
 * reload the permission list and the current-level label. The _isBusy flag is shared with the
 * handlers, and the two name caches are shared by the permission-list loader under a lock and a
 * semaphore.
 */
namespace Belvivex.App.Forms.sec
{
    using Belvivex.App.Controls;
    using Belvivex.App.Forms.Common;
    using Belvivex.App.Services.sec;
    using Belvivex.App.Utilities.Acc;
    using Belvivex.App.Utilities.Helpers;
    using Belvivex.Core.Constants;
    using Belvivex.Core.Data;
    using Belvivex.Core.Data.Models;
    using Microsoft.EntityFrameworkCore;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using DataAccessType = Belvivex.Core.Constants.AppEnums.DataAccessType;

    /// <summary>
    /// Screen for granting and revoking one user's access level on the sub-types of a main account
    /// type, either one sub-type at a time or all sub-types together. It shows the current level
    /// for the selected user, main type and sub-type, and lists every permission the user holds.
    /// </summary>
    public class FrmUserFloatAccountPermission : BaseForm
    {
        // ============================================================
        // نبذہ: Constructor + Initialization
        // ============================================================

        #region نبذہ: فیلڈز، سازندہ، تشکیل، ترتیب، منتقل کرنے والے

        private const string CurrentAccessPlaceholder = "سطح دسترسی فعلی: -";
        /// <summary>
        /// Shown when no user is selected or the user has no permissions. Otherwise the label shows
        /// the permission count.
        /// </summary>
        private const string UserPermissionsPlaceholder = "دسترسی‌های کاربر: -";

        /// <summary>
        /// Each query creates its own short-lived context in a using block, in LoadUsersAsync and
        /// the two name lookups. No context is kept open between calls or shared across awaits.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;

        /// <summary>
        /// Reads and writes of permission data go through this service: main types, sub-types, a
        /// single level, a user's full list, grant and revoke. The form queries the database
        /// directly only for users and type names.
        /// </summary>
        private readonly IUserFloatAccountPermissionService _permissionService;
        /// <summary>
        /// Lets only one name lookup query the database at a time. The lock below guards only the
        /// dictionaries and is never held across an await.
        /// </summary>
        private readonly SemaphoreSlim _cacheAccessGate = new(1, 1);
        /// <summary>
        /// Maps an id to its display name. If a type has no row, its id as text is stored instead,
        /// and that entry stays until ClearCaches runs.
        /// </summary>
        private readonly Dictionary<long, string> _accountTypeNameCache = [];
        /// <summary>
        /// Keyed by the root type ids found in the permission list. It is filled only by
        /// GetPermissionTypeNameAsync and emptied with its sibling in ClearCaches.
        /// </summary>
        private readonly Dictionary<long, string> _permissionTypeNameCache = [];
        /// <summary>
        /// Guards both name dictionaries. It is held only around a TryGetValue, a single write or
        /// the paired Clear calls, so no database work runs while it is held.
        /// </summary>
        private readonly object _cacheLock = new();
        /// <summary>
        /// Zero means nothing is selected. Every action and display method checks for zero before
        /// calling the service.
        /// </summary>
        private long _selectedUserId;
        /// <summary>
        /// Written by LoadAccountTypesAsync during a refresh and by OnAccountTypeChanged
        /// afterwards. The grant-all and revoke-all actions read this field rather than the grid,
        /// so it must track the highlighted main-type row.
        /// </summary>
        private long _selectedAccountTypeId;
        /// <summary>
        /// LoadPermissionTypesAsync sets this to zero when a main type has no sub-types. The
        /// single-sub-type actions and the current-level label then see zero and stop, instead of
        /// using a sub-type of the previously shown main type.
        /// </summary>
        private long _selectedPermissionTypeId;
        /// <summary>
        /// Set only while RefreshAllAsync runs. Rebinding the grids and the user combo fires their
        /// selection events, and the handlers check this flag to ignore those events. Meanwhile the
        /// refresh writes the selected ids itself.
        /// </summary>
        private bool _isBusy;

        /// <summary>
        /// Both dependencies are stored before Load is subscribed, so they are set by the time
        /// OnFormLoad first uses them.
        /// </summary>
        public FrmUserFloatAccountPermission(
            IDbContextFactory<DBContext> dbContextFactory,
            IUserFloatAccountPermissionService permissionService)
        {
            // Runs first because it creates the grids that ConfigureLayoutBehavior changes and
            // wires every selection and click handler.
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            _permissionService = permissionService;

            // The handlers read SelectedRows[0]. Full-row, single-row selection keeps that
            // collection filled with the clicked row; in cell-select mode it stays empty and the
            // handlers return early.
            ConfigureLayoutBehavior();

            // Data is loaded on Load, after the controls exist. The selection handlers wired in
            // InitializeComponent then run against bound grids.
            Load += OnFormLoad;
        }

        /// <summary>
        /// dgv_Permissions has no selection handler, so its settings here only affect how its rows
        /// are highlighted. The other two grids depend on them for SelectedRows[0].
        /// </summary>
        private void ConfigureLayoutBehavior()
        {
            dgv_AccountTypes.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgv_AccountTypes.MultiSelect = false;

            dgv_PermissionsType.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgv_PermissionsType.MultiSelect = false;

            dgv_Permissions.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgv_Permissions.MultiSelect = false;
        }

        /// <summary>
        /// The designer container is released only on the disposing path. On the finalizer path the
        /// method goes straight to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components is not null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        // ============================================================
        // نبذہ: UI Event Handlers
        // ============================================================

        #region نبذہ: رخداد‌های قابل استفاده در پنل‌های جداگانه

        private void OnFormLoad(object? s, EventArgs e)
        {
            // RefreshAllAsync catches its own exceptions and shows a message box, so a failed
            // first load leaves the form open with whatever was bound.
            EventHandlerExtensions.RunSafe(() => RefreshAllAsync(), "بازخوانی اطلاعات");
        }

        /// <summary>
        /// Reloads users, main types with the first type's sub-types, and the user's permission
        /// list. Calls made while a refresh is running are dropped. The order matters: the
        /// permission list needs _selectedUserId, which LoadUsersAsync sets.
        /// </summary>
        private async Task RefreshAllAsync()
        {
            // The flag is checked and set before the first await, so a Refresh click that arrives
            // while a refresh is running returns here.
            if (_isBusy)
            {
                return;
            }

            _isBusy = true;
            // Only the cursor changes. The buttons stay enabled, and their actions are not blocked
            // by _isBusy.
            this.UseWaitCursor = true;

            try
            {
                // Cleared first so renamed types are read again, not served from the cache.
                ClearCaches();
                await LoadUsersAsync();
                await LoadAccountTypesAsync();
                await LoadUserPermissionsAsync();
            }
            catch (Exception ex)
            {
                // Only LoadUsersAsync and the root-type query in LoadAccountTypesAsync can throw
                // as far as here, because the other loaders catch and report their own errors. A
                // failure in the user load skips both later loads, and the old grid contents stay.
                MessageBox.Show("خطا در بارگذاری اطلاعات:\n" + ex.Message,
                    ProjectResources.msg_Error,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            finally
            {
                // Reset in finally so that after a failed refresh the selection handlers respond
                // again and the next Refresh click is not dropped.
                this.UseWaitCursor = false;
                _isBusy = false;
            }
        }

        /// <summary>
        /// Only active users are listed, ordered by username. Name and IsAdmin are fetched too, but
        /// the combo shows Username and uses Id as its value.
        /// </summary>
        private async Task LoadUsersAsync()
        {
            using var context = _dbContextFactory.CreateDbContext();
            var users = await context.AccessUser
                .Where(u => u.IsActive)
                .Select(u => new { u.Id, u.Username, u.Name, u.IsAdmin })
                .OrderBy(u => u.Username)
                .ToListAsync();

            // Binding can raise SelectedIndexChanged before DisplayMember and ValueMember are set.
            // OnUserChanged ignores that event because _isBusy is true during a refresh.
            cbo_UserFilter.DataSource = users;
            cbo_UserFilter.DisplayMember = "Username";
            cbo_UserFilter.ValueMember = "Id";

            // When no active user exists, _selectedUserId keeps its old value.
            if (users.Any())
            {
                // Always selects the first user alphabetically, so a refresh does not keep the
                // user chosen before it.
                cbo_UserFilter.SelectedIndex = 0;
                // Set directly because OnUserChanged ignores the SelectedIndex change while
                // _isBusy is true.
                _selectedUserId = users.First().Id;
            }
        }

        private async Task LoadAccountTypesAsync()
        {
            var rootTypes = await _permissionService.GetRootTypesAsync();
            // The empty case clears both grids and the label but leaves _selectedAccountTypeId and
            // _selectedPermissionTypeId as they were.
            if (rootTypes == null || !rootTypes.Any())
            {
                dgv_AccountTypes.DataSource = null;
                dgv_PermissionsType.DataSource = null;
                lbl_SelectedUser_Tree.Text = CurrentAccessPlaceholder;
                return;
            }

            // The property names Id, Code, Name and Description become the grid column names.
            // ConfigureColumns and OnAccountTypeChanged look columns up by these exact names.
            var rows = rootTypes
                .Select(t => new { t.Id, t.Code, t.Name, t.Description })
                .ToList();

            // Clearing DataSource first removes the previous rows and generated columns before the
            // new list binds.
            dgv_AccountTypes.DataSource = null;
            dgv_AccountTypes.DataSource = rows;
            // Column setup has to follow binding, because the columns only exist once DataSource
            // is set.
            ConfigureColumns();

            // With a non-empty rootTypes this count is at least one. The check protects the
            // Rows[0] access on the next lines.
            if (dgv_AccountTypes.Rows.Count > 0)
            {
                dgv_AccountTypes.ClearSelection();
                dgv_AccountTypes.Rows[0].Selected = true;
                // Selecting row 0 does not update the id while the refresh is running, so it is
                // copied from the first root type. It matches row 0 because rows keeps rootTypes'
                // order.
                _selectedAccountTypeId = rootTypes.First().Id;
                // Awaited, so the sub-types and the current-level label are done before
                // RefreshAllAsync moves on to the permission list.
                await LoadPermissionTypesAsync(_selectedAccountTypeId);
            }
        }

        /// <summary>
        /// Loads the sub-types of one main type into the middle grid and selects the first one.
        /// Zero clears the grid. It also resets the access-level combo to View, so changing the
        /// main type discards the level the user picked.
        /// </summary>
        private async Task LoadPermissionTypesAsync(long accountTypeId)
        {
            // Zero clears only the grid and label. _selectedPermissionTypeId keeps its value in
            // this branch.
            if (accountTypeId == 0)
            {
                dgv_PermissionsType.DataSource = null;
                lbl_SelectedUser_Tree.Text = CurrentAccessPlaceholder;
                return;
            }

            try
            {
                // A null or empty result is handled the same way on the next lines, so the service
                // may return either for a main type without sub-types.
                var types = await _permissionService.GetTypesAsync(accountTypeId);
                if (types == null || !types.Any())
                {
                    _selectedPermissionTypeId = 0;
                    dgv_PermissionsType.DataSource = null;
                    lbl_SelectedUser_Tree.Text = CurrentAccessPlaceholder;
                    return;
                }

                var rows = types
                    .Select(t => new { t.Id, t.Code, t.Name, t.Description })
                    .ToList();

                // Same null-then-bind pattern as the main-type grid. Column setup follows because
                // the generated columns exist only after binding.
                dgv_PermissionsType.DataSource = null;
                dgv_PermissionsType.DataSource = rows;
                ConfigurePermissionTypesColumns();

                if (dgv_PermissionsType.Rows.Count > 0)
                {
                    dgv_PermissionsType.ClearSelection();
                    dgv_PermissionsType.Rows[0].Selected = true;
                    // Row 0 is built from types.First(), so this id matches the highlighted row.
                    _selectedPermissionTypeId = types.First().Id;
                }

                FloatAccountPermissionHelper.FillAccessTypes(cbo_AccessLevel, false);
                FloatAccountPermissionHelper.SetSelectedType(cbo_AccessLevel, DataAccessType.Read);

                // Runs last, after _selectedPermissionTypeId points at row 0, so the label shows
                // the level for the newly loaded first sub-type.
                await UpdateCurrentAccessAsync();
            }
            catch (Exception ex)
            {
                // Caught here rather than passed up. A failed sub-type load inside a refresh does
                // not stop the permission list from loading.
                MessageBox.Show("خطا در بارگذاری انواع حساب: " + ex.Message,
                    ProjectResources.msg_Error,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Rebuilds the right-hand list for _selectedUserId. Each row needs two names. Every
        /// distinct uncached id costs one query, so 10 permissions spread over 3 sub-types and 1
        /// main type run at most 4 queries. Repeated ids are served from the cache.
        /// </summary>
        private async Task LoadUserPermissionsAsync()
        {
            // Zero only occurs before any active user has been loaded. LoadUsersAsync leaves the
            // old id when the user query returns nothing.
            if (_selectedUserId == 0)
            {
                dgv_Permissions.DataSource = null;
                lbl_SelectedUser_Permissions.Text = UserPermissionsPlaceholder;
                return;
            }

            try
            {
                // One call returns all of the user's permissions across every main type, not only
                // the main type selected in the left grid.
                var permissions = await _permissionService.GetUserAllPermissionsAsync(_selectedUserId);
                if (permissions == null || !permissions.Any())
                {
                    dgv_Permissions.DataSource = null;
                    lbl_SelectedUser_Permissions.Text = UserPermissionsPlaceholder;
                    return;
                }

                // Rows are anonymous objects, so the grid's column names come from the property
                // names RowId, RootTypeName, TypeName and AccessLevelDescription, which
                // ConfigurePermissionsColumns matches exactly.
                var rows = new List<object>();
                foreach (var permission in permissions)
                {
                    // The lookups are awaited one after another, so rows stay in the order the
                    // service returned.
                    var typeName = await GetAccountTypeNameAsync(permission.TypeId);
                    // The sub-type id goes through the account-type cache and the root id through
                    // the permission-type cache. Both look names up in FloatAccountTypes.
                    var rootTypeName = await GetPermissionTypeNameAsync(permission.RootTypeId);

                    // RowId holds the sub-type id, and it is hidden later by
                    // ConfigurePermissionsColumns. AccessLevel is cast to long because
                    // GetDescription takes the numeric value of the enum.
                    rows.Add(new
                    {
                        RowId = permission.TypeId,
                        RootTypeName = rootTypeName,
                        TypeName = typeName,
                        AccessLevelDescription = AppEnumHelper.GetDescription<DataAccessType>((long)permission.AccessLevel)
                    });
                }

                dgv_Permissions.DataSource = null;
                dgv_Permissions.DataSource = rows;
                ConfigurePermissionsColumns();

                // Shows the number of rows built, which is one per permission returned. Three
                // permissions give a count of 3.
                lbl_SelectedUser_Permissions.Text = $"تعداد دسترسی‌های ثبت‌شده: {rows.Count}";
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطا در بارگذاری دسترسی‌های کاربر: " + ex.Message,
                    ProjectResources.msg_Error,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Shows the level for the selected user, main type and sub-type. Any of the three being
        /// zero, or any error, falls back to the placeholder. Exceptions never leave this method.
        /// </summary>
        private async Task UpdateCurrentAccessAsync()
        {
            try
            {
                // For example, after choosing a main type with no sub-types,
                // _selectedPermissionTypeId is zero, so the placeholder appears without any
                // service call.
                if (_selectedUserId == 0 || _selectedAccountTypeId == 0 || _selectedPermissionTypeId == 0)
                {
                    lbl_SelectedUser_Tree.Text = CurrentAccessPlaceholder;
                    return;
                }

                // The service receives all three ids, so the same sub-type id under two different
                // main types can carry two different levels.
                var currentAccess = await _permissionService.GetAccessLevelAsync(
                    _selectedUserId, _selectedAccountTypeId, _selectedPermissionTypeId);

                lbl_SelectedUser_Tree.Text = "سطح دسترسی فعلی: " +
                                             AppEnumHelper.GetDescription<DataAccessType>((long)currentAccess);
            }
            catch
            {
                lbl_SelectedUser_Tree.Text = CurrentAccessPlaceholder;
            }
        }

        /// <summary>
        /// Columns are found by name, and a missing name is simply skipped. Widths are 50 for Code,
        /// 120 for Name and 250 for Description, while Id is hidden.
        /// </summary>
        private void ConfigureColumns()
        {
            // With nothing bound there are no generated columns, so there is nothing to configure.
            if (dgv_AccountTypes.Columns.Count <= 0)
            {
                return;
            }

            // Id is hidden but not removed, because OnAccountTypeChanged reads Cells["Id"] from
            // the selected row.
            if (dgv_AccountTypes.Columns.Contains("Id"))
            {
                var idCol = dgv_AccountTypes.Columns["Id"];
                if (idCol != null)
                    idCol.HeaderText = "شماره";
                var idColWidth = dgv_AccountTypes.Columns["Id"];
                if (idColWidth != null)
                {
                    idColWidth.Width = 50;
                }
                var idColVisible = dgv_AccountTypes.Columns["Id"];
                if (idColVisible != null)
                {
                    idColVisible.Visible = false;
                }
            }

            if (dgv_AccountTypes.Columns.Contains("Code"))
            {
                var codeCol = dgv_AccountTypes.Columns["Code"];
                if (codeCol != null)
                    codeCol.HeaderText = "کد";
                var codeColWidth = dgv_AccountTypes.Columns["Code"];
                if (codeColWidth != null)
                {
                    codeColWidth.Width = 50;
                }
            }

            if (dgv_AccountTypes.Columns.Contains("Name"))
            {
                var nameCol = dgv_AccountTypes.Columns["Name"];
                if (nameCol != null)
                    nameCol.HeaderText = "نوع حساب";
                var nameColWidth = dgv_AccountTypes.Columns["Name"];
                if (nameColWidth != null)
                {
                    nameColWidth.Width = 120;
                }
            }

            if (dgv_AccountTypes.Columns.Contains("Description"))
            {
                var descCol = dgv_AccountTypes.Columns["Description"];
                if (descCol != null)
                    descCol.HeaderText = "توضیحات";
                var descColWidth = dgv_AccountTypes.Columns["Description"];
                if (descColWidth != null)
                {
                    descColWidth.Width = 250;
                }
            }
        }
        
        /// <summary>
        /// Same column names, headers and widths as ConfigureColumns, because both grids bind the
        /// same four-property projection.
        /// </summary>
        private void ConfigurePermissionTypesColumns()
        {
            if (dgv_PermissionsType.Columns.Count <= 0)
            {
                return;
            }

            // Hidden but kept, because OnPermissionTypeChanged reads the sub-type id from this
            // column.
            if (dgv_PermissionsType.Columns.Contains("Id"))
            {
                var idCol = dgv_PermissionsType.Columns["Id"];
                if (idCol != null)
                    idCol.HeaderText = "شماره";
                var idColWidth = dgv_PermissionsType.Columns["Id"];
                if (idColWidth != null)
                {
                    idColWidth.Width = 50;
                }
                var idColVisible = dgv_PermissionsType.Columns["Id"];
                if (idColVisible != null)
                {
                    idColVisible.Visible = false;
                }
            }

            if (dgv_PermissionsType.Columns.Contains("Code"))
            {
                var codeCol = dgv_PermissionsType.Columns["Code"];
                if (codeCol != null)
                    codeCol.HeaderText = "کد";
                var codeColWidth = dgv_PermissionsType.Columns["Code"];
                if (codeColWidth != null)
                {
                    codeColWidth.Width = 50;
                }
            }

            if (dgv_PermissionsType.Columns.Contains("Name"))
            {
                var nameCol = dgv_PermissionsType.Columns["Name"];
                if (nameCol != null)
                    nameCol.HeaderText = "نوع حساب";
                var nameColWidth = dgv_PermissionsType.Columns["Name"];
                if (nameColWidth != null)
                {
                    nameColWidth.Width = 120;
                }
            }

            if (dgv_PermissionsType.Columns.Contains("Description"))
            {
                var descCol = dgv_PermissionsType.Columns["Description"];
                if (descCol != null)
                    descCol.HeaderText = "توضیحات";
                var descColWidth = dgv_PermissionsType.Columns["Description"];
                if (descColWidth != null)
                {
                    descColWidth.Width = 250;
                }
            }
        }
        
        /// <summary>
        /// Sets the Persian headers and widths of 100 for RootTypeName and 120 for TypeName and
        /// AccessLevelDescription. RowId is hidden.
        /// </summary>
        private void ConfigurePermissionsColumns()
        {
            if (dgv_Permissions.Columns.Count <= 0)
            {
                return;
            }

            // Hidden rather than removed. No handler in this form reads RowId, so the column only
            // carries the sub-type id alongside the row.
            if (dgv_Permissions.Columns.Contains("RowId"))
            {
                var rowIdCol = dgv_Permissions.Columns["RowId"];
                if (rowIdCol != null)
                    rowIdCol.HeaderText = "شماره";
                var rowIdColWidth = dgv_Permissions.Columns["RowId"];
                if (rowIdColWidth != null)
                {
                    rowIdColWidth.Width = 60;
                }
                var rowIdColVisible = dgv_Permissions.Columns["RowId"];
                if (rowIdColVisible != null)
                {
                    rowIdColVisible.Visible = false;
                }
            }

            if (dgv_Permissions.Columns.Contains("RootTypeName"))
            {
                var rootCol = dgv_Permissions.Columns["RootTypeName"];
                if (rootCol != null)
                    rootCol.HeaderText = "برای نوع حساب اصلی";
                var rootColWidth = dgv_Permissions.Columns["RootTypeName"];
                if (rootColWidth != null)
                {
                    rootColWidth.Width = 100;
                }
            }

            if (dgv_Permissions.Columns.Contains("TypeName"))
            {
                var typeNameCol = dgv_Permissions.Columns["TypeName"];
                if (typeNameCol != null)
                    typeNameCol.HeaderText = "نوع حساب";
                var typeNameColWidth = dgv_Permissions.Columns["TypeName"];
                if (typeNameColWidth != null)
                {
                    typeNameColWidth.Width = 120;
                }
            }

            if (dgv_Permissions.Columns.Contains("AccessLevelDescription"))
            {
                var accessCol = dgv_Permissions.Columns["AccessLevelDescription"];
                if (accessCol != null)
                    accessCol.HeaderText = "سطح دسترسی";
                var accessColWidth = dgv_Permissions.Columns["AccessLevelDescription"];
                if (accessColWidth != null)
                {
                    accessColWidth.Width = 120;
                }
            }
        }

        /// <summary>
        /// Reads Id through dynamic because the combo is bound to an anonymous type from
        /// LoadUsersAsync. Changing that projection without an Id property makes this throw at run
        /// time. Returns zero when nothing is selected.
        /// </summary>
        private long GetSelectedUserId()
        {
            // Null while the combo has no data source or no selected item. Callers then see zero
            // and show their no-selection warning.
            if (cbo_UserFilter.SelectedItem == null)
            {
                return 0L;
            }

            // The action methods call this rather than reading _selectedUserId, so they act on the
            // user currently shown in the combo.
            return ((dynamic)cbo_UserFilter.SelectedItem).Id;
        }
        
        /// <summary>
        /// Double-checked cache: a lock-only read first, then again under the semaphore. A lookup
        /// waiting behind another lookup for the same id takes the stored value instead of querying
        /// again.
        /// </summary>
        private async Task<string> GetAccountTypeNameAsync(long accountTypeId)
        {
            // This first check takes only the lock, so a cache hit returns without waiting for a
            // query another lookup is running.
            lock (_cacheLock)
            {
                if (_accountTypeNameCache.TryGetValue(accountTypeId, out var cached))
                {
                    return cached;
                }
            }

            // The semaphore is shared by both name lookups, so an account-type query and a
            // root-type query never run at the same time.
            await _cacheAccessGate.WaitAsync();
            try
            {
                lock (_cacheLock)
                {
                    if (_accountTypeNameCache.TryGetValue(accountTypeId, out var cached))
                    {
                        return cached;
                    }
                }

                // A new context per miss. It is disposed when the try block ends, before the
                // semaphore is released in finally.
                using var context = _dbContextFactory.CreateDbContext();
                // A missing row gives null, so the id text is shown instead. For example, id 42
                // displays as "42".
                var typeName = await context.FloatAccountTypes
                    .Where(t => t.Id == accountTypeId)
                    .Select(t => t.Name)
                    .FirstOrDefaultAsync()
                    ?? accountTypeId.ToString();

                // Written under the lock, because ClearCaches may clear the dictionary from
                // another call while this method awaits.
                lock (_cacheLock)
                {
                    _accountTypeNameCache[accountTypeId] = typeName;
                }

                return typeName;
            }
            finally
            {
                // Released in finally, so a failed query does not leave later lookups waiting on
                // the gate.
                _cacheAccessGate.Release();
            }
        }

        /// <summary>
        /// Same pattern as GetAccountTypeNameAsync, also reading FloatAccountTypes, but kept in its
        /// own dictionary. The two caches do not share entries even for the same id.
        /// </summary>
        private async Task<string> GetPermissionTypeNameAsync(long permissionTypeId)
        {
            // A hit in this cache returns at once. A miss in the other cache does not affect this
            // one.
            lock (_cacheLock)
            {
                if (_permissionTypeNameCache.TryGetValue(permissionTypeId, out var cached))
                {
                    return cached;
                }
            }

            // Waits on the same gate as GetAccountTypeNameAsync, so lookups of either kind run one
            // at a time.
            await _cacheAccessGate.WaitAsync();
            try
            {
                lock (_cacheLock)
                {
                    if (_permissionTypeNameCache.TryGetValue(permissionTypeId, out var cached))
                    {
                        return cached;
                    }
                }

                using var context = _dbContextFactory.CreateDbContext();
                // A missing row falls back to the id text, as in the account-type lookup. Root id
                // 5 with no row displays as "5".
                var typeName = await context.FloatAccountTypes
                    .Where(t => t.Id == permissionTypeId)
                    .Select(t => t.Name)
                    .FirstOrDefaultAsync()
                    ?? permissionTypeId.ToString();

                lock (_cacheLock)
                {
                    _permissionTypeNameCache[permissionTypeId] = typeName;
                }

                return typeName;
            }
            finally
            {
                _cacheAccessGate.Release();
            }
        }
        
        /// <summary>
        /// Called at the start of every refresh. Both dictionaries are cleared under one lock, so
        /// no reader sees one cleared and the other still full.
        /// </summary>
        private void ClearCaches()
        {
            lock (_cacheLock)
            {
                _accountTypeNameCache.Clear();
                _permissionTypeNameCache.Clear();
            }
        }

        /// <summary>
        /// Wired to the combo's SelectedIndexChanged in InitializeComponent, so it also fires while
        /// LoadUsersAsync binds and selects during a refresh.
        /// </summary>
        private void OnUserChanged(object? s, EventArgs e)
        {
            if (_isBusy)
            {
                return;
            }

            // The user is read from the combo here rather than from the load. Only user-driven
            // changes reach this line, because refresh-time changes return on _isBusy.
            _selectedUserId = GetSelectedUserId();

            // The list and the label are started by two separate RunSafe calls rather than one
            // chain of awaits. Both read the _selectedUserId set just above.
            EventHandlerExtensions.RunSafe(() => LoadUserPermissionsAsync(), "بارگذاری دسترسی‌های کاربر");
            EventHandlerExtensions.RunSafe(() => UpdateCurrentAccessAsync(), "نمایش سطح دسترسی");
        }
        
        /// <summary>
        /// Loads sub-types only when the main type id actually changes. SelectionChanged also fires
        /// on ClearSelection and on re-selecting the same row, and those must not reset the
        /// sub-type grid or the access-level combo.
        /// </summary>
        private void OnAccountTypeChanged(object? s, EventArgs e)
        {
            // SelectedRows is empty right after ClearSelection in LoadAccountTypesAsync and
            // whenever the grid is unbound, so this guard catches those events.
            if (_isBusy || dgv_AccountTypes.SelectedRows.Count == 0)
            {
                return;
            }

            try
            {
                var selectedRow = dgv_AccountTypes.SelectedRows[0];
                
                // SelectionChanged can fire while rows are being rebound, before the Id cell holds
                // a value.
                if (selectedRow.Cells["Id"]?.Value == null)
                {
                    return;
                }
                
                // Convert.ToInt64 turns the boxed cell value into the long id that the service
                // calls expect.
                var accountTypeId = Convert.ToInt64(selectedRow.Cells["Id"].Value);
                
                // For example, with main type 7 already selected, another event for row 7 stops
                // here and keeps the access level the user picked.
                if (accountTypeId != _selectedAccountTypeId)
                {
                    _selectedAccountTypeId = accountTypeId;
                    // The id is stored before the load starts, so a repeated event for the same
                    // row during loading stops at the comparison above.
                    EventHandlerExtensions.RunSafe(() => LoadPermissionTypesAsync(accountTypeId), "بارگذاری انواع حساب");
                }
            }
            catch (Exception ex)
            {
                // Only synchronous errors, such as a missing Id column, reach here. Errors inside
                // the sub-type load are caught in LoadPermissionTypesAsync.
                MessageBox.Show("خطا در انتخاب حساب حساب:" + ex.Message, 
                    ProjectResources.msg_Error, 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Error);
            }
        }
        
        private void OnPermissionTypeChanged(object? s, EventArgs e)
        {
            // Also stops during a refresh, where LoadPermissionTypesAsync sets the sub-type id
            // itself after selecting row 0.
            if (_isBusy || dgv_PermissionsType.SelectedRows.Count == 0)
            {
                return;
            }

            try
            {
                var selectedRow = dgv_PermissionsType.SelectedRows[0];
                
                if (selectedRow.Cells["Id"]?.Value == null)
                {
                    return;
                }
                
                // Read from the hidden Id column that ConfigurePermissionTypesColumns keeps for
                // this purpose.
                var permissionTypeId = Convert.ToInt64(selectedRow.Cells["Id"].Value);
                
                // Repeated events for the same sub-type do not query the current level again.
                if (permissionTypeId != _selectedPermissionTypeId)
                {
                    _selectedPermissionTypeId = permissionTypeId;
                    // Only the label is refreshed. The permission list depends on the user alone,
                    // so a sub-type change leaves it as it is.
                    EventHandlerExtensions.RunSafe(() => UpdateCurrentAccessAsync(), "نمایش سطح دسترسی");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطا در انتخاب نوع حساب:" + ex.Message, 
                    ProjectResources.msg_Error, 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Error);
            }
        }
        
        /// <summary>
        /// A click during a running refresh is dropped by the _isBusy check in RefreshAllAsync
        /// rather than queued.
        /// </summary>
        private void OnRefreshClick(object? s, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => RefreshAllAsync(), "بازخوانی اطلاعات");
        }

        /// <summary>
        /// GrantAllAsync catches its own errors and shows them, so RunSafe only sees what escapes
        /// that handler.
        /// </summary>
        private void OnGrantClick(object? s, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => GrantAllAsync(), "اعمال دسترسی");
        }

        /// <summary>
        /// Applies the level chosen in the combo to every sub-type of the selected main type. The
        /// main type is checked but the sub-type selection is not. Grants are sent one at a time.
        /// If one throws, the sub-types already granted keep the new level, the error is shown, and
        /// the lists are not reloaded.
        /// </summary>
        private async Task GrantAllAsync()
        {
            try
            {
                // The user comes from the combo, while the main type comes from the field that the
                // grid handler updates.
                var userId = GetSelectedUserId();
                var accountTypeId = _selectedAccountTypeId;
                // The level is read when the button is clicked, before the confirmation dialog,
                // and that same value is used for every sub-type.
                var permissionType = FloatAccountPermissionHelper.GetSelectedType(cbo_AccessLevel);

                if (userId == 0 || accountTypeId == 0)
                {
                    MessageBox.Show("لطفاً یک عنوان حساب را انتخاب نمایید",
                        ProjectResources.msg_Warning,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }

                // Root types are fetched again only to name the main type in the confirmation
                // text. If the id is not found, the generic no-selection text is used.
                var rootTypes = await _permissionService.GetRootTypesAsync();
                // The lookup falls back to the no-selection text when the service returns null or
                // no root with this id. The grant still goes ahead if the operator confirms.
                var rootTypeName = rootTypes?.FirstOrDefault(t => t.Id == accountTypeId)?.Name
                                   ?? ProjectResources.lbl_NoSelection;

                var message = $"آیا از اعمال دسترسی برای حساب «{rootTypeName}» با سطح «{AppEnumHelper.GetDescription<DataAccessType>((long)permissionType)}» اطمینان دارید؟";
                if (MessageBox.Show(message, ProjectResources.msg_Confirmation,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                // Sub-types are read after confirmation, so the grant covers the sub-types that
                // exist at that moment, not those in the grid.
                var types = await _permissionService.GetTypesAsync(accountTypeId);
                // With no sub-types the loop does nothing, and the success message still follows.
                foreach (var type in types)
                {
                    // Sequential awaits. Three sub-types give three GrantAsync calls, each with
                    // the same user, main type and level, in the order the service returned them.
                    await _permissionService.GrantAsync(userId, accountTypeId, type.Id, permissionType);
                }

                MessageBox.Show("دسترسی مورد نظر با موفقیت اعمال شد", ProjectResources.msg_Done, MessageBoxButtons.OK, MessageBoxIcon.Information);

                // The permission list is reloaded before the current-level label, as in every
                // action below.
                await LoadUserPermissionsAsync();
                // The label reflects the sub-type still selected in the middle grid, which the
                // loop has just covered.
                await UpdateCurrentAccessAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطا در پردازش درخواست:\n" + ex.Message,
                    ProjectResources.msg_Error,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        private void OnRevokeClick(object? s, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => RevokeAllAsync(), "حذف دسترسی");
        }

        /// <summary>
        /// Revokes every sub-type of the selected main type without checking whether a level
        /// exists. As with GrantAllAsync, a failure part-way leaves the earlier revokes in place.
        /// </summary>
        private async Task RevokeAllAsync()
        {
            try
            {
                var userId = GetSelectedUserId();
                // No access level is read, because revoking all removes levels regardless of their
                // value.
                var accountTypeId = _selectedAccountTypeId;

                if (userId == 0 || accountTypeId == 0)
                {
                    MessageBox.Show("لطفاً یک عنوان حساب را انتخاب نمایید",
                        ProjectResources.msg_Warning,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }

                // Fetched only for the confirmation text, in the same way as in GrantAllAsync.
                var rootTypes = await _permissionService.GetRootTypesAsync();
                var rootTypeName = rootTypes?.FirstOrDefault(t => t.Id == accountTypeId)?.Name
                                   ?? ProjectResources.lbl_NoSelection;

                if (MessageBox.Show(
                        $"آیا از حذف دسترسی‌ها برای اصل حساب «{rootTypeName}» اطمینان دارید؟",
                        ProjectResources.msg_Confirmation,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    return;
                }

                // Read again after confirmation, like GrantAllAsync, so the revoke covers the
                // sub-types that exist at that moment.
                var types = await _permissionService.GetTypesAsync(accountTypeId);
                foreach (var type in types)
                {
                    // Called for every sub-type, including those with no level. Three sub-types
                    // give three RevokeAsync calls in order.
                    await _permissionService.RevokeAsync(userId, accountTypeId, type.Id);
                }

                MessageBox.Show("دسترسی‌های حذف شده با موفقیت اعمال شد", ProjectResources.msg_Done, MessageBoxButtons.OK, MessageBoxIcon.Information);

                await LoadUserPermissionsAsync();
                await UpdateCurrentAccessAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطا در پردازش درخواست:\n" + ex.Message,
                    ProjectResources.msg_Error,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        private void OnGrantSelectedClick(object? s, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => GrantSelectedAsync(), "اعمال دسترسی انتخابی");
        }

        /// <summary>
        /// Grants one level to the selected sub-type. An existing level other than None is replaced
        /// only after the user confirms. With no level yet, the grant is sent without asking.
        /// </summary>
        private async Task GrantSelectedAsync()
        {
            try
            {
                var userId = GetSelectedUserId();
                var accountTypeId = _selectedAccountTypeId;
                var permissionTypeId = _selectedPermissionTypeId;
                // Read before the service call below, so the level the operator sees in the combo
                // is the one granted.
                var permissionType = FloatAccountPermissionHelper.GetSelectedType(cbo_AccessLevel);

                if (userId == 0 || accountTypeId == 0 || permissionTypeId == 0)
                {
                    MessageBox.Show("لطفاً یک حساب و یک نوع حساب و سطح دسترسی مورد نظر را انتخاب نمایید",
                        ProjectResources.msg_Warning,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }

                // Read from the service rather than from the label, so a level granted since the
                // label was drawn still triggers the overwrite prompt.
                var currentAccess = await _permissionService.GetAccessLevelAsync(userId, accountTypeId, permissionTypeId);
                // None skips the prompt. Any other level, including one equal to the chosen level,
                // asks before replacing it.
                if (currentAccess != DataAccessType.None)
                {
                    var message =
                        $"این حساب قبلاً دارای دسترسی «{AppEnumHelper.GetDescription<DataAccessType>((long)currentAccess)}» می‌باشد.\n" +
                        $"آیا می‌خواهید دسترسی آن را به «{AppEnumHelper.GetDescription<DataAccessType>((long)permissionType)}» تغییر دهید؟";

                    // Only an explicit No returns here. Yes falls through to the grant below.
                    if (MessageBox.Show(message,
                            ProjectResources.msg_Confirmation,
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question) == DialogResult.No)
                    {
                        return;
                    }
                }

                // The same service call as one step of GrantAllAsync, here limited to the selected
                // sub-type.
                await _permissionService.GrantAsync(userId, accountTypeId, permissionTypeId, permissionType);
                MessageBox.Show("دسترسی با موفقیت برای حساب «" +
                                AppEnumHelper.GetDescription<DataAccessType>((long)permissionType) + "» اعمال شد",
                    ProjectResources.msg_Done, MessageBoxButtons.OK, MessageBoxIcon.Information);

                await LoadUserPermissionsAsync();
                await UpdateCurrentAccessAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطا در پردازش درخواست:\n" + ex.Message,
                    ProjectResources.msg_Error,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        private void OnRevokeSelectedClick(object? s, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => RevokeSelectedAsync(), "حذف دسترسی انتخابی");
        }

        /// <summary>
        /// Revokes the selected sub-type's level. When the level is already None, the user is told
        /// and no revoke call is made.
        /// </summary>
        private async Task RevokeSelectedAsync()
        {
            try
            {
                // All three ids are captured before the first await, so a selection change during
                // the service calls does not change which sub-type is revoked.
                var userId = GetSelectedUserId();
                var accountTypeId = _selectedAccountTypeId;
                var permissionTypeId = _selectedPermissionTypeId;

                if (userId == 0 || accountTypeId == 0 || permissionTypeId == 0)
                {
                    MessageBox.Show("لطفاً یک حساب و یک نوع حساب و سطح دسترسی مورد نظر را انتخاب نمایید",
                        ProjectResources.msg_Warning,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }

                // Checked before confirming, so the dialog below can name the level being removed.
                var currentAccess = await _permissionService.GetAccessLevelAsync(userId, accountTypeId, permissionTypeId);
                if (currentAccess == DataAccessType.None)
                {
                    MessageBox.Show("این حساب دسترسی تعیین شده‌ای ندارد",
                        ProjectResources.msg_Warning,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                    return;
                }

                // The confirmation names the current level, read from the service, not the level
                // chosen in the combo.
                if (MessageBox.Show(
                        $"آیا از حذف دسترسی «{AppEnumHelper.GetDescription<DataAccessType>((long)currentAccess)}» برای حساب مورد نظر مطمئن هستید؟",
                        ProjectResources.msg_Confirmation,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                // Only the selected sub-type under the selected main type is revoked. Other
                // sub-types and other main types keep their levels.
                await _permissionService.RevokeAsync(userId, accountTypeId, permissionTypeId);
                MessageBox.Show("دسترسی حذف شده با موفقیت برای حساب مورد نظر اعمال شد", ProjectResources.msg_Done, MessageBoxButtons.OK, MessageBoxIcon.Information);

                await LoadUserPermissionsAsync();
                await UpdateCurrentAccessAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطا در پردازش درخواست:\n" + ex.Message,
                    ProjectResources.msg_Error,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        #endregion

        #region Designer

        /// <summary>
        /// Released in Dispose when it is not null.
        /// </summary>
        private IContainer? components;
        private DataGridView dgv_AccountTypes;
        private DataGridView dgv_PermissionsType;
        private DataGridView dgv_Permissions;
        private Label lbl_User;
        private Label lbl_AccessLevel;
        /// <summary>
        /// Bound in LoadUsersAsync to an anonymous list that GetSelectedUserId reads through
        /// dynamic.
        /// </summary>
        private CustomComboBox cbo_UserFilter;
        /// <summary>
        /// Filled by FloatAccountPermissionHelper each time sub-types load. Grants read the
        /// selected level from it.
        /// </summary>
        private CustomComboBox cbo_AccessLevel;
        private Button btn_GrantSelected;
        private Button btn_RevokeSelected;
        private Button btn_Refresh;
        private Label lbl_SelectedUser_Tree;
        private Label lbl_SelectedUser_Permissions;
        private Button btn_Grant;
        private Button btn_Revoke;
        private TableLayoutPanel tlp_Main;
        private Label lbl_AccountTypesTitle;
        private Label lbl_PermissionTypesTitle;
        private Label lbl_PermissionsTitle;
        private Panel pnl_Top;

        /// <summary>
        /// Designer-generated layout. Both grids' SelectionChanged, the user combo's
        /// SelectedIndexChanged and all button clicks are wired here. The Id and RowId columns are
        /// created at bind time, not here.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle8 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle9 = new DataGridViewCellStyle();
            dgv_AccountTypes = new DataGridView();
            dgv_PermissionsType = new DataGridView();
            dgv_Permissions = new DataGridView();
            lbl_AccessLevel = new Label();
            cbo_AccessLevel = new CustomComboBox();
            btn_GrantSelected = new Button();
            btn_RevokeSelected = new Button();
            btn_Refresh = new Button();
            btn_Grant = new Button();
            btn_Revoke = new Button();
            lbl_User = new Label();
            cbo_UserFilter = new CustomComboBox();
            lbl_SelectedUser_Tree = new Label();
            lbl_SelectedUser_Permissions = new Label();
            tlp_Main = new TableLayoutPanel();
            lbl_AccountTypesTitle = new Label();
            lbl_PermissionTypesTitle = new Label();
            lbl_PermissionsTitle = new Label();
            pnl_Top = new Panel();
            ((ISupportInitialize)dgv_AccountTypes).BeginInit();
            ((ISupportInitialize)dgv_PermissionsType).BeginInit();
            ((ISupportInitialize)dgv_Permissions).BeginInit();
            tlp_Main.SuspendLayout();
            pnl_Top.SuspendLayout();
            SuspendLayout();
            // 
            // dgv_AccountTypes
            // 
            dgv_AccountTypes.AllowUserToAddRows = false;
            dgv_AccountTypes.AllowUserToDeleteRows = false;
            dgv_AccountTypes.BackgroundColor = Color.FromArgb(127, 179, 201);
            dgv_AccountTypes.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle1.Font = new Font("Segoe UI", 10F, FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = Color.White;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            dgv_AccountTypes.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dgv_AccountTypes.ColumnHeadersHeight = 32;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new Font("Tahoma", 9.5F);
            dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = Color.SteelBlue;
            dataGridViewCellStyle2.SelectionForeColor = Color.White;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            dgv_AccountTypes.DefaultCellStyle = dataGridViewCellStyle2;
            dgv_AccountTypes.Dock = DockStyle.Fill;
            dgv_AccountTypes.EnableHeadersVisualStyles = false;
            dgv_AccountTypes.Font = new Font("Tahoma", 9.5F);
            dgv_AccountTypes.Location = new Point(507, 32);
            dgv_AccountTypes.Margin = new Padding(3, 2, 3, 2);
            dgv_AccountTypes.MultiSelect = false;
            dgv_AccountTypes.Name = "dgv_AccountTypes";
            dgv_AccountTypes.ReadOnly = true;
            dgv_AccountTypes.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle3.Font = new Font("Tahoma", 9.5F);
            dataGridViewCellStyle3.ForeColor = Color.White;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            dgv_AccountTypes.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            dgv_AccountTypes.RowHeadersWidth = 20;
            dgv_AccountTypes.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgv_AccountTypes.Size = new Size(265, 245);
            dgv_AccountTypes.TabIndex = 0;
            dgv_AccountTypes.SelectionChanged += OnAccountTypeChanged;
            // 
            // dgv_PermissionsType
            // 
            dgv_PermissionsType.AllowUserToAddRows = false;
            dgv_PermissionsType.AllowUserToDeleteRows = false;
            dgv_PermissionsType.BackgroundColor = Color.FromArgb(127, 179, 201);
            dgv_PermissionsType.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle4.Font = new Font("Segoe UI", 10F, FontStyle.Bold);
            dataGridViewCellStyle4.ForeColor = Color.White;
            dataGridViewCellStyle4.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = DataGridViewTriState.True;
            dgv_PermissionsType.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            dgv_PermissionsType.ColumnHeadersHeight = 32;
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle5.Font = new Font("Tahoma", 9.5F);
            dataGridViewCellStyle5.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle5.SelectionBackColor = Color.SteelBlue;
            dataGridViewCellStyle5.SelectionForeColor = Color.White;
            dataGridViewCellStyle5.WrapMode = DataGridViewTriState.False;
            dgv_PermissionsType.DefaultCellStyle = dataGridViewCellStyle5;
            dgv_PermissionsType.Dock = DockStyle.Fill;
            dgv_PermissionsType.EnableHeadersVisualStyles = false;
            dgv_PermissionsType.Font = new Font("Tahoma", 9.5F);
            dgv_PermissionsType.Location = new Point(236, 32);
            dgv_PermissionsType.Margin = new Padding(3, 2, 3, 2);
            dgv_PermissionsType.Name = "dgv_PermissionsType";
            dgv_PermissionsType.ReadOnly = true;
            dgv_PermissionsType.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle6.Font = new Font("Tahoma", 9.5F);
            dataGridViewCellStyle6.ForeColor = Color.White;
            dataGridViewCellStyle6.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = DataGridViewTriState.True;
            dgv_PermissionsType.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
            dgv_PermissionsType.RowHeadersWidth = 20;
            dgv_PermissionsType.Size = new Size(265, 245);
            dgv_PermissionsType.TabIndex = 1;
            dgv_PermissionsType.SelectionChanged += OnPermissionTypeChanged;
            // 
            // dgv_Permissions
            // 
            dgv_Permissions.AllowUserToAddRows = false;
            dgv_Permissions.AllowUserToDeleteRows = false;
            dgv_Permissions.BackgroundColor = Color.FromArgb(127, 179, 201);
            dgv_Permissions.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle7.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle7.Font = new Font("Segoe UI", 10F, FontStyle.Bold);
            dataGridViewCellStyle7.ForeColor = Color.White;
            dataGridViewCellStyle7.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = DataGridViewTriState.True;
            dgv_Permissions.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle7;
            dgv_Permissions.ColumnHeadersHeight = 32;
            dataGridViewCellStyle8.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle8.BackColor = Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle8.Font = new Font("Tahoma", 9.5F);
            dataGridViewCellStyle8.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle8.SelectionBackColor = Color.SteelBlue;
            dataGridViewCellStyle8.SelectionForeColor = Color.White;
            dataGridViewCellStyle8.WrapMode = DataGridViewTriState.False;
            dgv_Permissions.DefaultCellStyle = dataGridViewCellStyle8;
            dgv_Permissions.Dock = DockStyle.Fill;
            dgv_Permissions.EnableHeadersVisualStyles = false;
            dgv_Permissions.Font = new Font("Tahoma", 9.5F);
            dgv_Permissions.Location = new Point(3, 32);
            dgv_Permissions.Margin = new Padding(3, 2, 3, 2);
            dgv_Permissions.Name = "dgv_Permissions";
            dgv_Permissions.ReadOnly = true;
            dgv_Permissions.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle9.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle9.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle9.Font = new Font("Tahoma", 9.5F);
            dataGridViewCellStyle9.ForeColor = Color.White;
            dataGridViewCellStyle9.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle9.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle9.WrapMode = DataGridViewTriState.True;
            dgv_Permissions.RowHeadersDefaultCellStyle = dataGridViewCellStyle9;
            dgv_Permissions.RowHeadersWidth = 20;
            dgv_Permissions.Size = new Size(227, 245);
            dgv_Permissions.TabIndex = 2;
            // 
            // lbl_AccessLevel
            // 
            lbl_AccessLevel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lbl_AccessLevel.AutoSize = true;
            lbl_AccessLevel.BackColor = Color.Transparent;
            lbl_AccessLevel.Font = new Font("Tahoma", 9.5F);
            lbl_AccessLevel.ForeColor = Color.FromArgb(26, 46, 53);
            lbl_AccessLevel.Location = new Point(164, 15);
            lbl_AccessLevel.Name = "lbl_AccessLevel";
            lbl_AccessLevel.Size = new Size(167, 16);
            lbl_AccessLevel.TabIndex = 1;
            lbl_AccessLevel.Text = "سطح دسترسی مورد نظر:";
            lbl_AccessLevel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cbo_AccessLevel
            // 
            cbo_AccessLevel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cbo_AccessLevel.BackColor = Color.FromArgb(127, 179, 201);
            cbo_AccessLevel.DropDownStyle = ComboBoxStyle.DropDownList;
            cbo_AccessLevel.FlatStyle = FlatStyle.Flat;
            cbo_AccessLevel.Font = new Font("Tahoma", 9.5F);
            cbo_AccessLevel.ForeColor = Color.FromArgb(26, 46, 53);
            cbo_AccessLevel.Location = new Point(20, 15);
            cbo_AccessLevel.Margin = new Padding(3, 2, 3, 2);
            cbo_AccessLevel.Name = "cbo_AccessLevel";
            cbo_AccessLevel.Size = new Size(138, 24);
            cbo_AccessLevel.TabIndex = 3;
            // 
            // btn_GrantSelected
            // 
            btn_GrantSelected.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btn_GrantSelected.BackColor = Color.FromArgb(127, 179, 201);
            btn_GrantSelected.FlatAppearance.BorderSize = 0;
            btn_GrantSelected.FlatStyle = FlatStyle.Flat;
            btn_GrantSelected.Font = new Font("Tahoma", 9.5F);
            btn_GrantSelected.ForeColor = Color.FromArgb(26, 46, 53);
            btn_GrantSelected.Location = new Point(236, 311);
            btn_GrantSelected.Margin = new Padding(3, 2, 3, 2);
            btn_GrantSelected.Name = "btn_GrantSelected";
            btn_GrantSelected.Size = new Size(243, 24);
            btn_GrantSelected.TabIndex = 4;
            btn_GrantSelected.Text = "اعمال دسترسی برای نوع حساب انتخابی";
            btn_GrantSelected.UseVisualStyleBackColor = false;
            btn_GrantSelected.Click += OnGrantSelectedClick;
            // 
            // btn_RevokeSelected
            // 
            btn_RevokeSelected.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btn_RevokeSelected.BackColor = Color.FromArgb(127, 179, 201);
            btn_RevokeSelected.FlatAppearance.BorderSize = 0;
            btn_RevokeSelected.FlatStyle = FlatStyle.Flat;
            btn_RevokeSelected.Font = new Font("Tahoma", 9.5F);
            btn_RevokeSelected.ForeColor = Color.FromArgb(26, 46, 53);
            btn_RevokeSelected.Location = new Point(236, 343);
            btn_RevokeSelected.Margin = new Padding(3, 2, 3, 2);
            btn_RevokeSelected.Name = "btn_RevokeSelected";
            btn_RevokeSelected.Size = new Size(243, 24);
            btn_RevokeSelected.TabIndex = 5;
            btn_RevokeSelected.Text = "حذف دسترسی نوع حساب انتخابی";
            btn_RevokeSelected.UseVisualStyleBackColor = false;
            btn_RevokeSelected.Click += OnRevokeSelectedClick;
            // 
            // btn_Refresh
            // 
            btn_Refresh.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btn_Refresh.BackColor = Color.FromArgb(127, 179, 201);
            btn_Refresh.FlatAppearance.BorderSize = 0;
            btn_Refresh.FlatStyle = FlatStyle.Flat;
            btn_Refresh.Font = new Font("Tahoma", 9.5F);
            btn_Refresh.ForeColor = Color.FromArgb(26, 46, 53);
            btn_Refresh.Location = new Point(20, 343);
            btn_Refresh.Margin = new Padding(20, 2, 20, 2);
            btn_Refresh.Name = "btn_Refresh";
            btn_Refresh.Size = new Size(138, 24);
            btn_Refresh.TabIndex = 6;
            btn_Refresh.Text = "بازخوانی";
            btn_Refresh.UseVisualStyleBackColor = false;
            btn_Refresh.Click += OnRefreshClick;
            // 
            // btn_Grant
            // 
            btn_Grant.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btn_Grant.BackColor = Color.FromArgb(127, 179, 201);
            btn_Grant.FlatAppearance.BorderSize = 0;
            btn_Grant.FlatStyle = FlatStyle.Flat;
            btn_Grant.Font = new Font("Tahoma", 9.5F);
            btn_Grant.ForeColor = Color.FromArgb(26, 46, 53);
            btn_Grant.Location = new Point(507, 311);
            btn_Grant.Margin = new Padding(3, 2, 3, 2);
            btn_Grant.Name = "btn_Grant";
            btn_Grant.Size = new Size(257, 24);
            btn_Grant.TabIndex = 9;
            btn_Grant.Text = "اعمال دسترسی برای کل حساب اصلی";
            btn_Grant.UseVisualStyleBackColor = false;
            btn_Grant.Click += OnGrantClick;
            // 
            // btn_Revoke
            // 
            btn_Revoke.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btn_Revoke.BackColor = Color.FromArgb(127, 179, 201);
            btn_Revoke.FlatAppearance.BorderSize = 0;
            btn_Revoke.FlatStyle = FlatStyle.Flat;
            btn_Revoke.Font = new Font("Tahoma", 9.5F);
            btn_Revoke.ForeColor = Color.FromArgb(26, 46, 53);
            btn_Revoke.Location = new Point(507, 343);
            btn_Revoke.Margin = new Padding(3, 2, 3, 2);
            btn_Revoke.Name = "btn_Revoke";
            btn_Revoke.Size = new Size(257, 24);
            btn_Revoke.TabIndex = 10;
            btn_Revoke.Text = "حذف دسترسی‌های کل حساب اصلی";
            btn_Revoke.UseVisualStyleBackColor = false;
            btn_Revoke.Click += OnRevokeClick;
            // 
            // lbl_User
            // 
            lbl_User.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lbl_User.AutoSize = true;
            lbl_User.BackColor = Color.Transparent;
            lbl_User.Font = new Font("Tahoma", 9.5F);
            lbl_User.ForeColor = Color.FromArgb(26, 46, 53);
            lbl_User.Location = new Point(571, 15);
            lbl_User.Name = "lbl_User";
            lbl_User.Size = new Size(192, 16);
            lbl_User.TabIndex = 0;
            lbl_User.Text = "کاربر مورد نظر را انتخاب کنید:";
            lbl_User.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cbo_UserFilter
            // 
            cbo_UserFilter.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cbo_UserFilter.BackColor = Color.FromArgb(127, 179, 201);
            cbo_UserFilter.DropDownStyle = ComboBoxStyle.DropDownList;
            cbo_UserFilter.FlatStyle = FlatStyle.Flat;
            cbo_UserFilter.Font = new Font("Tahoma", 9.5F);
            cbo_UserFilter.ForeColor = Color.FromArgb(26, 46, 53);
            cbo_UserFilter.Location = new Point(423, 15);
            cbo_UserFilter.Margin = new Padding(3, 2, 3, 2);
            cbo_UserFilter.Name = "cbo_UserFilter";
            cbo_UserFilter.Size = new Size(142, 24);
            cbo_UserFilter.TabIndex = 2;
            cbo_UserFilter.SelectedIndexChanged += OnUserChanged;
            // 
            // lbl_SelectedUser_Tree
            // 
            lbl_SelectedUser_Tree.AutoSize = true;
            lbl_SelectedUser_Tree.BackColor = Color.Transparent;
            lbl_SelectedUser_Tree.Font = new Font("Tahoma", 9.5F);
            lbl_SelectedUser_Tree.ForeColor = Color.FromArgb(26, 46, 53);
            lbl_SelectedUser_Tree.Location = new Point(291, 282);
            lbl_SelectedUser_Tree.Margin = new Padding(3);
            lbl_SelectedUser_Tree.Name = "lbl_SelectedUser_Tree";
            lbl_SelectedUser_Tree.Size = new Size(210, 16);
            lbl_SelectedUser_Tree.TabIndex = 7;
            lbl_SelectedUser_Tree.Text = CurrentAccessPlaceholder;
            lbl_SelectedUser_Tree.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lbl_SelectedUser_Permissions
            // 
            lbl_SelectedUser_Permissions.AutoSize = true;
            lbl_SelectedUser_Permissions.BackColor = Color.Transparent;
            lbl_SelectedUser_Permissions.Font = new Font("Tahoma", 9.5F);
            lbl_SelectedUser_Permissions.ForeColor = Color.FromArgb(26, 46, 53);
            lbl_SelectedUser_Permissions.Location = new Point(64, 282);
            lbl_SelectedUser_Permissions.Margin = new Padding(3);
            lbl_SelectedUser_Permissions.Name = "lbl_SelectedUser_Permissions";
            lbl_SelectedUser_Permissions.Size = new Size(166, 16);
            lbl_SelectedUser_Permissions.TabIndex = 8;
            lbl_SelectedUser_Permissions.Text = UserPermissionsPlaceholder;
            lbl_SelectedUser_Permissions.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tlp_Main
            // 
            tlp_Main.BackColor = Color.FromArgb(232, 240, 242);
            tlp_Main.ColumnCount = 3;
            tlp_Main.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35F));
            tlp_Main.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35F));
            tlp_Main.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
            tlp_Main.Controls.Add(btn_Refresh, 2, 4);
            tlp_Main.Controls.Add(btn_RevokeSelected, 1, 4);
            tlp_Main.Controls.Add(btn_GrantSelected, 1, 3);
            tlp_Main.Controls.Add(lbl_AccountTypesTitle, 0, 0);
            tlp_Main.Controls.Add(lbl_PermissionTypesTitle, 1, 0);
            tlp_Main.Controls.Add(dgv_AccountTypes, 0, 1);
            tlp_Main.Controls.Add(btn_Revoke, 0, 4);
            tlp_Main.Controls.Add(btn_Grant, 0, 3);
            tlp_Main.Controls.Add(dgv_PermissionsType, 1, 1);
            tlp_Main.Controls.Add(dgv_Permissions, 2, 1);
            tlp_Main.Controls.Add(lbl_SelectedUser_Tree, 1, 2);
            tlp_Main.Controls.Add(lbl_PermissionsTitle, 2, 0);
            tlp_Main.Controls.Add(lbl_SelectedUser_Permissions, 2, 2);
            tlp_Main.Dock = DockStyle.Fill;
            tlp_Main.Font = new Font("Tahoma", 9.5F);
            tlp_Main.ForeColor = Color.FromArgb(26, 46, 53);
            tlp_Main.Location = new Point(0, 47);
            tlp_Main.Name = "tlp_Main";
            tlp_Main.RowCount = 6;
            tlp_Main.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tlp_Main.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlp_Main.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tlp_Main.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));
            tlp_Main.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));
            tlp_Main.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
            tlp_Main.Size = new Size(775, 398);
            tlp_Main.TabIndex = 4;
            // 
            // lbl_AccountTypesTitle
            // 
            lbl_AccountTypesTitle.AutoSize = true;
            lbl_AccountTypesTitle.BackColor = Color.Transparent;
            lbl_AccountTypesTitle.Font = new Font("Tahoma", 9.5F);
            lbl_AccountTypesTitle.ForeColor = Color.FromArgb(26, 46, 53);
            lbl_AccountTypesTitle.Location = new Point(653, 8);
            lbl_AccountTypesTitle.Margin = new Padding(3, 8, 3, 3);
            lbl_AccountTypesTitle.Name = "lbl_AccountTypesTitle";
            lbl_AccountTypesTitle.Size = new Size(119, 16);
            lbl_AccountTypesTitle.TabIndex = 3;
            lbl_AccountTypesTitle.Text = "انواع حساب اصلی";
            lbl_AccountTypesTitle.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lbl_PermissionTypesTitle
            // 
            lbl_PermissionTypesTitle.AutoSize = true;
            lbl_PermissionTypesTitle.BackColor = Color.Transparent;
            lbl_PermissionTypesTitle.Font = new Font("Tahoma", 9.5F);
            lbl_PermissionTypesTitle.ForeColor = Color.FromArgb(26, 46, 53);
            lbl_PermissionTypesTitle.Location = new Point(416, 8);
            lbl_PermissionTypesTitle.Margin = new Padding(3, 8, 3, 3);
            lbl_PermissionTypesTitle.Name = "lbl_PermissionTypesTitle";
            lbl_PermissionTypesTitle.Size = new Size(85, 16);
            lbl_PermissionTypesTitle.TabIndex = 1;
            lbl_PermissionTypesTitle.Text = "انواع حساب";
            lbl_PermissionTypesTitle.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lbl_PermissionsTitle
            // 
            lbl_PermissionsTitle.AutoSize = true;
            lbl_PermissionsTitle.BackColor = Color.Transparent;
            lbl_PermissionsTitle.Font = new Font("Tahoma", 9.5F);
            lbl_PermissionsTitle.ForeColor = Color.FromArgb(26, 46, 53);
            lbl_PermissionsTitle.Location = new Point(46, 8);
            lbl_PermissionsTitle.Margin = new Padding(3, 8, 3, 3);
            lbl_PermissionsTitle.Name = "lbl_PermissionsTitle";
            lbl_PermissionsTitle.Size = new Size(184, 16);
            lbl_PermissionsTitle.TabIndex = 2;
            lbl_PermissionsTitle.Text = "دسترسی‌های ثبت‌شده کاربر";
            lbl_PermissionsTitle.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // pnl_Top
            // 
            pnl_Top.BackColor = Color.FromArgb(232, 240, 242);
            pnl_Top.Controls.Add(lbl_User);
            pnl_Top.Controls.Add(cbo_AccessLevel);
            pnl_Top.Controls.Add(lbl_AccessLevel);
            pnl_Top.Controls.Add(cbo_UserFilter);
            pnl_Top.Dock = DockStyle.Top;
            pnl_Top.Font = new Font("Tahoma", 9.5F);
            pnl_Top.ForeColor = Color.FromArgb(26, 46, 53);
            pnl_Top.Location = new Point(0, 0);
            pnl_Top.Name = "pnl_Top";
            pnl_Top.Size = new Size(775, 47);
            pnl_Top.TabIndex = 5;
            // 
            // FrmUserFloatAccountPermission
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(775, 445);
            Controls.Add(tlp_Main);
            Controls.Add(pnl_Top);
            Margin = new Padding(3, 2, 3, 2);
            MinimumFormSize = new Size(791, 382);
            MinimumSize = new Size(791, 382);
            Name = "FrmUserFloatAccountPermission";
            Text = "دسترسی کاربران به حساب‌های شناور";
            ((ISupportInitialize)dgv_AccountTypes).EndInit();
            ((ISupportInitialize)dgv_PermissionsType).EndInit();
            ((ISupportInitialize)dgv_Permissions).EndInit();
            tlp_Main.ResumeLayout(false);
            tlp_Main.PerformLayout();
            pnl_Top.ResumeLayout(false);
            pnl_Top.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
