/*
 * A Windows Forms screen for managing access roles and the permissions linked to them. On load it
 * reads the whole permission catalogue once into _allPermissions, fills the module filter from it,
 * and then loads the roles. Picking a role queries that role's permission ids into
 * _checkedPermissions, the shared id-to-ticked map that both the checked list box and the summary
 * tree are drawn from. Ticking items updates the map and rebuilds the tree, and saving writes the
 * map's true entries back as link rows for the selected role or a new one. Each database operation
 * creates and disposes its own context from the factory.
 */
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.sec;

public class FrmRolePermissions : BaseForm
{
    /// <summary>
    /// All handlers are attached before the load starts. The data binding in the loaders raises
    /// SelectedIndexChanged, and those events must reach the filter and role handlers for the list
    /// and tree to be filled.
    /// </summary>
    public FrmRolePermissions(IDbContextFactory<DBContext> dbContextFactory)
    {
        InitializeComponent();
        _dbContextFactory = dbContextFactory;
        _lstRole.SelectedIndexChanged += LstRole_SelectedIndexChanged;
        _cmbModuleFilter.SelectedIndexChanged += CmbModuleFilter_SelectedIndexChanged;
        _clbPermissions.ItemCheck += ClbPermissions_ItemCheck;
        _btnNew.Click += BtnNew_Click;
        _btnSave.Click += BtnSave_Click;
        _btnDelete.Click += BtnDelete_Click;
        _btnClose.Click += BtnClose_Click;
        _tsbExpandAll.Click += TsbExpandAll_Click;
        _tsbCollapseAll.Click += TsbCollapseAll_Click;

        this.RunWithHiddenLoading(async () => await OnLoadAsync());
    }

    #region Properties

    /// <summary>
    /// Each method creates its own context and disposes it when done, so no tracked entity outlives
    /// one operation. The read queries also use AsNoTracking.
    /// </summary>
    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    /// <summary>
    /// The full permission catalogue, ordered by ModuleFa and then OperationName. The list
    /// rebuilds, the tree rebuild and SetAllChecked all iterate it, and filtering always builds a
    /// new list instead of changing this one.
    /// </summary>
    private List<AccessPermission> _allPermissions = [];
    /// <summary>
    /// Set by both HandleRoleChangedAsync and the module filter handler. While it is true, either
    /// handler returns at once, so a role load and a filter refill never interleave.
    /// </summary>
    private bool _isRoleChanging;
    /// <summary>
    /// RebuildPermissionTree runs from many handlers, and this flag stops it from re-entering
    /// itself.
    /// </summary>
    private bool _isTreeRefreshing;
    /// <summary>
    /// Belongs to the newest LoadRolesAsync call. It is cancelled and disposed when the next load
    /// starts and when the form closes.
    /// </summary>
    private CancellationTokenSource? _loadCts;


    // نگهداری دسترسی‌های انتخاب شده برای هر نقش
    private readonly Dictionary<int, bool> _checkedPermissions = [];

    /// <summary>
    /// Disposed in Dispose only when it is non-null.
    /// </summary>
    private System.ComponentModel.IContainer? components = null;
    private ListBox _lstRole;
    private TextBox _txtRoleName;
    private TextBox _txtRoleDescription;
    private Button _btnNew;
    private Button _btnSave;
    private Button _btnDelete;
    private ComboBox _cmbModuleFilter;
    private CheckedListBox _clbPermissions;
    private Label _lblRoleName;
    private Label _lblRoleDescription;
    private Label _lblRoleInfo;
    private Label _lblPermissions;
    private TreeView _treePermissions;
    private Label _txtRolePermission;
    private Panel _pnlBottom;
    private TableLayoutPanel _tlpMain;
    private Panel _pnlRole;
    private Panel _pnlPermissions;
    private Panel _pnlTree;
    private Button _btnClose;
    private TableLayoutPanel _tlpPermissions;
    private TableLayoutPanel _tlpRole;
    private TableLayoutPanel _tlpTree;
    private ToolStrip _tsTree;
    private ToolStripButton _tsbCollapseAll;
    private ToolStripButton _tsbExpandAll;
    private FlowLayoutPanel _flpRoleButtons;
    #endregion Properties

    #region Methods

    /// <summary>
    /// Non-admin sessions lose the create, edit and delete buttons. With no current session the
    /// buttons stay visible. The save and delete paths also check named permissions through
    /// PermissionService on their own.
    /// </summary>
    private async Task OnLoadAsync()
    {
        // check has role create - edit - delete 
        if (Session.Current != null && !Session.Current.IsAdmin)
        {
            _btnNew.Visible = false;
            _btnSave.Visible = false;
            _btnDelete.Visible = false;
        }

        // Permissions must load first. LoadRolesAsync, SetAllChecked and both rebuilds read
        // _allPermissions, and if that load fails they all work on an empty list.
        await LoadModuleFilterAsync();
        await LoadRolesAsync();
        RebuildPermissionTree();
    }

    /// <summary>
    /// The steps run in this order: confirmation, name validation, then the edit or create path.
    /// The edit path is chosen whenever the list holds a selected AccessRole. Either way, link rows
    /// are built only from true entries in _checkedPermissions.
    /// </summary>
    private async Task SaveRoleAsync()
    {
        if (CustomMessageBox.Show(Language.PersianStrings.SavePermissionsConfirm,
            Language.PersianStrings.Confirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            return;

        // A whitespace-only name is rejected. The name and description are trimmed before they are
        // stored.
        if (string.IsNullOrWhiteSpace(_txtRoleName.Text))
        {
            CustomMessageBox.Show(Language.PersianStrings.RoleName + " " + Language.PersianStrings.Required);
            return;
        }

        // The context is created outside the try, so a failure while creating it does not reach
        // the catch below and goes to the caller.
        await using var db = await _dbContextFactory.CreateDbContextAsync();
        try
        {
            AccessRole? role;

            // The role is reloaded into this context together with its link rows, so those rows
            // are tracked and can be removed. FirstAsync throws if the role no longer exists, and
            // that exception lands in the catch below.
            if (_lstRole.SelectedItem is AccessRole selectedRole)
            {
                // A denied permission ends the save here without a message from this method, and
                // await using still disposes the context.
                if (Session.PermissionService.Deny("SEC.RP_SAVE_EDIT")) return;
                // Edit
                role = await db.AccessRole
                    .Include(r => r.AccessRolePermission)
                    .FirstAsync(r => r.Id == selectedRole.Id);

                role.Name = _txtRoleName.Text.Trim();
                role.Description = _txtRoleDescription.Text.Trim();
                // Editing replaces the role's whole permission set. Old link rows are removed here
                // and the ticked ones are re-added, and both are written by the single
                // SaveChangesAsync below.
                db.AccessRolePermission.RemoveRange(role.AccessRolePermission);
            }
            else
            {// Create
                if (Session.PermissionService.Deny("SEC.RP_SAVE_NEW")) return;

                // The new role starts active, with an empty link collection so the loop below can
                // add to it.
                role = new AccessRole
                {
                    Name = _txtRoleName.Text.Trim(),
                    Description = _txtRoleDescription.Text.Trim(),
                    IsActive = true,
                    AccessRolePermission = [] // Fix to NULL in save process
                };
                // The new role is saved on its own first so the database assigns its Id before the
                // link rows below copy it into RoleId. If the second save fails, the role stays
                // stored without permissions.
                db.AccessRole.Add(role);
                await db.SaveChangesAsync();
            }

            // اعمال دسترسی‌های انتخاب شده
            foreach (var kvp in _checkedPermissions.Where(kvp => kvp.Value))
            {
                // Only true entries become rows. For example, the map {3: true, 5: false, 7: true}
                // adds links for permissions 3 and 7 only. The false entries that SetAllChecked
                // writes for every permission produce nothing.
                role.AccessRolePermission.Add(new AccessRolePermission
                {
                    RoleId = role.Id,
                    PermissionId = kvp.Key
                });
            }
            // On the edit path this single save deletes the old links and inserts the new ones. On
            // the create path it inserts only the links, because the role row already exists.
            await db.SaveChangesAsync();

            // The form can be closed while the save is awaited, so no UI is touched after that.
            if (IsDisposed) return;

            CustomMessageBox.Show(Language.PersianStrings.SavePermissionsResult,
                Language.PersianStrings.SuccessMessageTitle);
            // After the reload the first role by name is selected, which may not be the role just
            // saved.
            await LoadRolesAsync();  // حالا هم ListBox هم TreeView بروز می‌شوند
            RebuildPermissionTree();
        }
        catch (Exception ex)
        {
            // The error is logged, and the exception message is appended to the failure text shown
            // to the user.
            AppLogger.LogError(ex);
            if (!IsDisposed)
                CustomMessageBox.Show(Language.PersianStrings.SaveRoleFailed + ex.Message,
                    Language.PersianStrings.GeneralWarningTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// The steps run in this order: require a selection, check the permission, ask for
    /// confirmation, then reload the role with its link rows in a fresh context and remove it.
    /// </summary>
    private async Task DeleteRoleAsync()
    {
        if (_lstRole.SelectedItem is not AccessRole selectedRole)
            return;

        if (Session.PermissionService.Deny("SEC.ROLE_CREATE")) return;

        if (CustomMessageBox.Show(Language.PersianStrings.RoleDeleteConfirm + selectedRole.Name + Language.PersianStrings.QuestionMark,
            Language.PersianStrings.Confirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            return;

        try
        {
            await using var db = await _dbContextFactory.CreateDbContextAsync();

            // The link rows are loaded with the role, so they are tracked in the same context when
            // the role is removed.
            var role = await db.AccessRole
                .Include(r => r.AccessRolePermission)
                .FirstOrDefaultAsync(r => r.Id == selectedRole.Id);

            // A role already deleted elsewhere leads to a silent return without refreshing the
            // list.
            if (role == null)
                return;

            db.AccessRole.Remove(role);
            // A DbUpdateException from this save goes to the first catch, which shows a fixed
            // database message. Any other exception shows its own message.
            await db.SaveChangesAsync();

            if (IsDisposed)
                return;

            CustomMessageBox.Show(Language.PersianStrings.Deleted
, Language.PersianStrings.SuccessMessageTitle);
            await LoadRolesAsync();   // حالا هم ListBox هم TreeView بروز می‌شوند
            RebuildPermissionTree();
        }
        catch (DbUpdateException ex)
        {
            AppLogger.LogError(ex);
            if (!IsDisposed)
                CustomMessageBox.Show(Language.PersianStrings.DBSaveError
 , Language.PersianStrings.GeneralWarningTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
            if (!IsDisposed)
                CustomMessageBox.Show(Language.PersianStrings.Error + ex.Message
, Language.PersianStrings.GeneralWarningTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Roles are read untracked and ordered by name. The list box is rebound to the new list,
    /// replacing the previous data source.
    /// </summary>
    private async Task LoadRolesAsync()
    {
        // Each load cancels the one before it, so only the newest query binds its result to the
        // list box.
        _loadCts?.Cancel();           // cancel previous load
        _loadCts?.Dispose();
        _loadCts = new CancellationTokenSource();
        var token = _loadCts.Token;

        try
        {
            // The token is passed to both context creation and the query, so a superseded load
            // stops early. Its OperationCanceledException is swallowed below.
            await using var db = await _dbContextFactory.CreateDbContextAsync(token);

            var roles = await db.AccessRole
                .AsNoTracking()
                .OrderBy(r => r.Name)
                .ToListAsync(token);

            // This catches a cancellation that arrived while the query was finishing, before any
            // stale roles are bound.
            token.ThrowIfCancellationRequested();

            if (!IsDisposed)
            {
                // Binding and selecting index 0 raise SelectedIndexChanged, which starts
                // HandleRoleChangedAsync. With no roles nothing gets selected, and the text boxes
                // and ticks keep their previous values.
                _lstRole.DataSource = roles;
                _lstRole.DisplayMember = "Name";
                _lstRole.ValueMember = "Id";
                if (roles.Any())
                    _lstRole.SelectedIndex = 0;

                // These rebuilds use the current dictionary. The role handler rebuilds again once
                // its own query finishes.
                RebuildPermissionList();
                RebuildPermissionTree();
            }
        }
        catch (OperationCanceledException)
        {
            /* ignore */
        }
        catch (Exception ex)
        {
            // The message box is shown before logging. While the form is disposed, the error is
            // only logged.
            if (!IsDisposed)
                CustomMessageBox.Show(
                    Language.PersianStrings.RolesLoadFailed + ex.Message,
                    Language.PersianStrings.GeneralWarningTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            AppLogger.LogError(ex);
        }
    }

    private void CmbModuleFilter_SelectedIndexChanged(object? sender, EventArgs e)
    {
        // This flag is shared with role changes, so switching the module filter while a role's
        // permissions are loading is ignored.
        if (_isRoleChanging)
            return;

        _isRoleChanging = true;
        try
        {
            // The state of the visible items is copied into the dictionary before the list is
            // cleared, so ticks survive the filter change.
            ClbPermissions_ApplyCurrentState();

            // A null or empty value means "All" is selected and every permission is listed.
            var moduleFilter = _cmbModuleFilter.SelectedValue as string;

            // ایجاد لیست ماژول‌های فیلتر شده (بدون تغییر در _allPermissions)
            var filteredModules = string.IsNullOrEmpty(moduleFilter)
                ? _allPermissions
                : _allPermissions.Where(p => p.Module == moduleFilter).ToList();

            // BeginUpdate and EndUpdate keep the list from repainting for every item added during
            // the refill.
            _clbPermissions.BeginUpdate();
            _clbPermissions.Items.Clear();

            // This loop repeats the one in RebuildPermissionList, so any change to how items are
            // listed or ticked has to be made in both places.
            foreach (var p in filteredModules)
            {
                var isChecked = _checkedPermissions.TryGetValue(p.Id, out var c) && c;
                _clbPermissions.Items.Add(p, isChecked);
            }

            _clbPermissions.DisplayMember = "OperationName";
            _clbPermissions.ValueMember = "Id";

            _clbPermissions.EndUpdate();
            RebuildPermissionTree();
        }
        finally
        {
            _isRoleChanging = false;
        }
    }

    /// <summary>
    /// بارگذاری ماژول‌ها و عملیات‌های سطح ماژول - بدون فیلتر نقش
    /// فقط یک‌بار در OnLoad فراخوانی میشه
    /// </summary>
    private async Task LoadModuleFilterAsync()
    {
        try
        {
            await using var db = await _dbContextFactory.CreateDbContextAsync();

            // فقط یک‌بار لود می‌شه
            _allPermissions = await db.AccessPermission
                .AsNoTracking()
                .OrderBy(p => p.ModuleFa)
                .ThenBy(p => p.OperationName)
                .ToListAsync();

            // Anonymous types compare by value, so Distinct collapses repeated (Module, ModuleFa)
            // pairs. Three permissions in the same module give one entry, placed in the order of
            // its first appearance, which follows ModuleFa.
            var modules = _allPermissions
                .Select(p => new { EnName = p.Module, FaName = p.ModuleFa })
                .Distinct()
                .ToList();

            // The "All" entry carries a null EnName, read below as "no filter". The (string?) cast
            // gives it the same anonymous type as the other entries, which Insert needs.
            modules.Insert(0, new { EnName = (string?)null, FaName = Language.PersianStrings.All });
            // DataSource is assigned first and the display and value members after it. The filter
            // handler reads SelectedValue as the module key.
            _cmbModuleFilter.DataSource = modules;
            _cmbModuleFilter.DisplayMember = "FaName";
            _cmbModuleFilter.ValueMember = "EnName";
            // Setting the index can raise SelectedIndexChanged, which fills the permission list
            // from the data loaded just above.
            _cmbModuleFilter.SelectedIndex = 0;
        }
        catch (Exception ex)
        {
            if (!IsDisposed)
                CustomMessageBox.Show(
                    Language.PersianStrings.ModuleFilterLoadingFailed + ex.Message,
                    Language.PersianStrings.GeneralWarningTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            AppLogger.LogError(ex);
        }
    }

    /// <summary>
    /// بارگذاری دسترسی‌های سطح نقش
    /// فقط هنگام تغییر نقش فراخوانی می‌شود
    /// </summary>
    private async Task HandleRoleChangedAsync()
    {
        // The flag stays set across the database await below. A role picked while the query runs
        // is ignored, and the form keeps showing the role that started the load.
        if (_isRoleChanging)
            return;

        _isRoleChanging = true;
        try
        {
            // No selected role, for example after BtnNew_Click clears the selection, returns here.
            // The finally block still resets the flag.
            if (_lstRole.SelectedItem is not AccessRole selectedRole)
                return;

            // The text boxes are filled from the list item before the query, so they show the
            // role's name and description even if loading its permissions fails.
            _txtRoleName.Text = selectedRole.Name;
            _txtRoleDescription.Text = selectedRole.Description ?? string.Empty;

            await using var db = await _dbContextFactory.CreateDbContextAsync();

            // Only the permission ids are read. SetAllChecked turns them into a full true or false
            // map over _allPermissions.
            var rolePermissions = await db.AccessRolePermission
                .Where(rp => rp.RoleId == selectedRole.Id)
                .Select(rp => rp.PermissionId)
                .ToListAsync();

            if (!IsDisposed)
            {
                // This replaces the whole dictionary with the selected role's stored ids, so
                // unsaved ticks from the previous role are discarded.
                SetAllChecked(rolePermissions);
                RebuildPermissionList();
                RebuildPermissionTree();
                // The heading is built from the text box, which was just set to the selected
                // role's name.
                _txtRolePermission.Text = Language.PersianStrings.PermissionFor + _txtRoleName.Text;
            }
        }
        catch (Exception ex)
        {
            if (!IsDisposed)
                CustomMessageBox.Show(
                    Language.PersianStrings.RolePermissionLoadingFailed + ex.Message,
                    Language.PersianStrings.GeneralWarningTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            AppLogger.LogError(ex);
        }
        finally
        {
            _isRoleChanging = false;
        }
    }

    /// <summary>
    /// The async role handler is started through RunSafe rather than awaited inside the event
    /// handler. The Save and Delete handlers below do the same.
    /// </summary>
    private void LstRole_SelectedIndexChanged(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(HandleRoleChangedAsync);
    }

    private void BtnSave_Click(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(SaveRoleAsync);
    }

    private void BtnDelete_Click(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(DeleteRoleAsync);
    }

    private void BtnClose_Click(object? sender, EventArgs e)
    {
        // The IsDisposed check stops Close from being called on a form that is already disposed.
        if (!IsDisposed) Close();
    }

    /// <summary>
    /// Wrapping the call in BeginUpdate and EndUpdate makes the tree repaint once instead of once
    /// per node.
    /// </summary>
    private void TsbExpandAll_Click(object? sender, EventArgs e)
    {
        _treePermissions.BeginUpdate();
        _treePermissions.ExpandAll();
        _treePermissions.EndUpdate();
    }

    private void TsbCollapseAll_Click(object? sender, EventArgs e)
    {
        _treePermissions.BeginUpdate();
        _treePermissions.CollapseAll();
        _treePermissions.EndUpdate();
    }

    private void BtnNew_Click(object? sender, EventArgs e)
    {
        // Clearing the selection makes SaveRoleAsync take the create path. The
        // SelectedIndexChanged this raises finds no selected role and returns.
        _lstRole.ClearSelected();
        _txtRoleName.Clear();
        _txtRoleDescription.Clear();
        // With no ids, every known permission is set to unchecked.
        SetAllChecked();
        RebuildPermissionList();
        RebuildPermissionTree();
    }

    private void ClbPermissions_ItemCheck(object? sender, ItemCheckEventArgs e)
    {
        // List items are the AccessPermission objects added by the list rebuilds, and any other
        // item is ignored.
        if (_clbPermissions.Items[e.Index] is not AccessPermission perm) return;

        // ItemCheck fires before the item's state changes, so the new state comes from e.NewValue;
        // GetItemChecked would still return the old one.
        _checkedPermissions[perm.Id] = e.NewValue == CheckState.Checked;

        // When every other visible item is already checked and the last visible item is checked,
        // it stays checked, both here and in the dictionary.
        if (e.Index == _clbPermissions.Items.Count - 1)
        {
            var allChecked = true;
            for (var i = 0; i < _clbPermissions.Items.Count - 1; i++)
            {
                if (!_checkedPermissions.TryGetValue(((AccessPermission)_clbPermissions.Items[i]).Id, out var c) || !c)
                {
                    allChecked = false;
                    break;
                }
            }
            // اگر همه بودند و داره "حذف همه" میشه، اینجا نباید انجام بشه
            // پس فقط وقتی همه چک شدن میذاریم true بمونه
            if (allChecked && e.NewValue == CheckState.Checked)
            {
                e.NewValue = CheckState.Checked;
                _checkedPermissions[perm.Id] = true;
            }
        }

        // The map was already updated from e.NewValue, so the tree shows the new tick even though
        // the list box has not applied it yet.
        RebuildPermissionTree();
    }

    /// <summary>
    /// به‌روزرسانی دسترسی‌های انتخاب‌شده کاربر
    /// (چیزهایی که تیک خورده ولی هنوز ذخیره نشده)
    /// با loop روی کل Items و مقدار جاری CheckedState به مشکل نمیخوریم
    /// </summary>
    private void ClbPermissions_ApplyCurrentState()
    {
        // Only the ids of the visible items are written, so entries for modules hidden by the
        // filter keep their values. With module A showing ids 1 and 2, the entry for id 9 in
        // module B is left unchanged.
        for (var i = 0; i < _clbPermissions.Items.Count; i++)
        {
            if (_clbPermissions.Items[i] is not AccessPermission item)
                continue;
            _checkedPermissions[item.Id] = _clbPermissions.GetItemChecked(i);
        }
    }

    /// <summary>
    /// Rebuilding reads the ticks only from the map and never saves the list's current state first.
    /// Callers fill the map before calling it, or copy the state into it as the filter handler
    /// does.
    /// </summary>
    private void RebuildPermissionList()
    {
        _clbPermissions.BeginUpdate();
        _clbPermissions.Items.Clear();

        var moduleFilter = _cmbModuleFilter.SelectedValue as string;
        var filteredModules = string.IsNullOrEmpty(moduleFilter)
            ? _allPermissions
            : _allPermissions.Where(p => p.Module == moduleFilter).ToList();

        foreach (var p in filteredModules)
        {
            var isChecked = _checkedPermissions.TryGetValue(p.Id, out var c) && c;
            _clbPermissions.Items.Add(p, isChecked);
        }

        _clbPermissions.DisplayMember = "OperationName";
        _clbPermissions.ValueMember = "Id";
        _clbPermissions.EndUpdate();
    }

    /// <summary>
    /// The tree lists only ticked permissions, grouped by module, with CodeFa as each leaf's text.
    /// With ids 1 and 2 ticked in module A and nothing ticked in B, node A gets two leaves and any
    /// existing node B is removed.
    /// </summary>
    private void RebuildPermissionTree()
    {
        if (_isTreeRefreshing)
            return;

        _isTreeRefreshing = true;
        try
        {
            _treePermissions.BeginUpdate();

            // Expansion is remembered by node text, so the modules the user had open stay open
            // after the rebuild.
            var expandedModules = new List<string>();
            foreach (TreeNode node in _treePermissions.Nodes)
            {
                if (node.IsExpanded)
                    expandedModules.Add(node.Text);
            }

            // Existing module nodes are reused and refilled in place. New modules are appended at
            // the end, and modules with no ticked permissions are removed.
            foreach (var group in _allPermissions.GroupBy(p => new { p.ModuleFa, p.Module }))
            {
                var moduleNode = _treePermissions.Nodes
                    .Cast<TreeNode>()
                    .FirstOrDefault(n => n.Text == group.Key.ModuleFa);

                moduleNode?.Nodes.Clear();

                var checkedItems = group.Where(IsPermissionChecked).ToList();
                if (checkedItems.Any())
                {
                    if (moduleNode == null)
                    {
                        moduleNode = new TreeNode(group.Key.ModuleFa);
                        _treePermissions.Nodes.Add(moduleNode);
                    }

                    foreach (var p in checkedItems)
                        moduleNode.Nodes.Add(new TreeNode(p.CodeFa));
                }
                else if (moduleNode != null)
                {
                    _treePermissions.Nodes.Remove(moduleNode);
                }
            }

            // A module node opens only if a node with the same text was expanded before the
            // rebuild, so newly added modules start collapsed.
            foreach (TreeNode node in _treePermissions.Nodes)
            {
                if (expandedModules.Contains(node.Text))
                    node.Expand();
                else
                    node.Collapse();
            }

            _treePermissions.EndUpdate();
        }
        finally
        {
            _isTreeRefreshing = false;
        }
    }

    #endregion Methods

    #region Helpers

    /// <summary>
    /// پاکسازی و ورود دسترسی‌های داده شده
    /// </summary>
    private void SetAllChecked(IEnumerable<int>? permissionIds = null)
    {
        _checkedPermissions.Clear();
        foreach (var p in _allPermissions)
            _checkedPermissions[p.Id] = permissionIds?.Contains(p.Id) ?? false;
    }

    /// <summary>
    /// A missing key counts as unchecked, the same as a false entry.
    /// </summary>
    private bool IsPermissionChecked(AccessPermission permission)
    {
        return _checkedPermissions.TryGetValue(permission.Id, out var c) && c;
    }

    // Override for Closing
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        // Handlers are detached before the base closing logic runs, so no late event reaches them.
        // Any pending role load is cancelled so it does not bind data to a closing form.
        try
        {
            // unsubscribe all events
            _lstRole.SelectedIndexChanged -= LstRole_SelectedIndexChanged;

            _cmbModuleFilter.SelectedIndexChanged -= CmbModuleFilter_SelectedIndexChanged;
            _clbPermissions.ItemCheck -= ClbPermissions_ItemCheck;

            _btnNew.Click -= BtnNew_Click;
            _btnSave.Click -= BtnSave_Click;
            _btnDelete.Click -= BtnDelete_Click;
            _btnClose.Click -= BtnClose_Click;

            _tsbExpandAll.Click -= TsbExpandAll_Click;
            _tsbCollapseAll.Click -= TsbCollapseAll_Click;

            // Stop any pending load
            _loadCts?.Cancel();
            _loadCts?.Dispose();
            _loadCts = null;
        }
        catch
        {
            // ignore cleanup errors
        }

        base.OnFormClosing(e);
    }

    /// <summary>
    /// Releases the designer container, if one was created, before the base disposal runs.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }
    #endregion Helpers

    #region Designer

    /// <summary>
    /// Builds the layout: a three-column table (roles 26%, permissions 38%, tree 36%) above a
    /// bottom panel holding Save and Close. The role column stacks its labels, text boxes, the role
    /// list and the New and Delete buttons in fixed-height rows, and the list takes the remaining
    /// height.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmRolePermissions));
        _lstRole = new ListBox();
        _txtRoleName = new TextBox();
        _txtRoleDescription = new TextBox();
        _btnNew = new Button();
        _btnSave = new Button();
        _btnDelete = new Button();
        _cmbModuleFilter = new CustomComboBox();
        _clbPermissions = new CheckedListBox();
        _lblRoleName = new Label();
        _lblRoleDescription = new Label();
        _lblRoleInfo = new Label();
        _lblPermissions = new Label();
        _treePermissions = new TreeView();
        _txtRolePermission = new Label();
        _pnlBottom = new Panel();
        _btnClose = new Button();
        _tlpMain = new TableLayoutPanel();
        _pnlRole = new Panel();
        _tlpRole = new TableLayoutPanel();
        _flpRoleButtons = new FlowLayoutPanel();
        _pnlPermissions = new Panel();
        _tlpPermissions = new TableLayoutPanel();
        _pnlTree = new Panel();
        _tlpTree = new TableLayoutPanel();
        _tsTree = new ToolStrip();
        _tsbCollapseAll = new ToolStripButton();
        _tsbExpandAll = new ToolStripButton();
        _pnlBottom.SuspendLayout();
        _tlpMain.SuspendLayout();
        _pnlRole.SuspendLayout();
        _tlpRole.SuspendLayout();
        _flpRoleButtons.SuspendLayout();
        _pnlPermissions.SuspendLayout();
        _tlpPermissions.SuspendLayout();
        _pnlTree.SuspendLayout();
        _tlpTree.SuspendLayout();
        _tsTree.SuspendLayout();
        SuspendLayout();
        // 
        // _lstRole
        // 
        _lstRole.BackColor = SystemColors.Window;
        _lstRole.BorderStyle = BorderStyle.FixedSingle;
        _lstRole.Dock = DockStyle.Fill;
        _lstRole.Font = new Font("Tahoma", 9.2f);
        _lstRole.ForeColor = Color.FromArgb(26, 46, 53);
        _lstRole.Location = new Point(3, 186);
        _lstRole.Name = "_lstRole";
        _lstRole.RightToLeft = RightToLeft.Yes;
        _lstRole.Size = new Size(217, 264);
        _lstRole.TabIndex = 0;
        // 
        // _txtRoleName
        // 
        _txtRoleName.BackColor = SystemColors.Window;
        _txtRoleName.BorderStyle = BorderStyle.None;
        _txtRoleName.Dock = DockStyle.Fill;
        _txtRoleName.Font = new Font("Tahoma", 9.2f);
        _txtRoleName.ForeColor = Color.FromArgb(26, 46, 53);
        _txtRoleName.Location = new Point(2, 50);
        _txtRoleName.Margin = new Padding(2, 0, 2, 0);
        _txtRoleName.Name = "_txtRoleName";
        _txtRoleName.RightToLeft = RightToLeft.Yes;
        _txtRoleName.Size = new Size(219, 28);
        _txtRoleName.TabIndex = 1;
        _txtRoleName.TextAlign = HorizontalAlignment.Center;
        // 
        // _txtRoleDescription
        // 
        _txtRoleDescription.BackColor = SystemColors.Window;
        _txtRoleDescription.BorderStyle = BorderStyle.None;
        _txtRoleDescription.Dock = DockStyle.Fill;
        _txtRoleDescription.Font = new Font("Tahoma", 9.2f);
        _txtRoleDescription.ForeColor = Color.FromArgb(26, 46, 53);
        _txtRoleDescription.Location = new Point(3, 106);
        _txtRoleDescription.Multiline = true;
        _txtRoleDescription.Name = "_txtRoleDescription";
        _txtRoleDescription.RightToLeft = RightToLeft.Yes;
        _txtRoleDescription.ScrollBars = ScrollBars.Vertical;
        _txtRoleDescription.Size = new Size(217, 74);
        _txtRoleDescription.TabIndex = 2;
        // 
        // _btnNew
        // 
        _btnNew.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _btnNew.BackColor = Color.FromArgb(127, 179, 201);
        _btnNew.BackgroundImageLayout = ImageLayout.None;
        _btnNew.FlatAppearance.BorderSize = 0;
        _btnNew.FlatStyle = FlatStyle.Flat;
        _btnNew.Font = new Font("Tahoma", 9.2f);
        _btnNew.ForeColor = Color.FromArgb(26, 46, 53);
        _btnNew.Location = new Point(114, 3);
        _btnNew.Name = "_btnNew";
        _btnNew.RightToLeft = RightToLeft.No;
        _btnNew.Size = new Size(100, 30);
        _btnNew.TabIndex = 5;
        _btnNew.Text = "New";
        _btnNew.UseVisualStyleBackColor = false;
        // 
        // _btnSave
        // 
        _btnSave.BackColor = Color.FromArgb(127, 179, 201);
        _btnSave.BackgroundImageLayout = ImageLayout.None;
        _btnSave.FlatAppearance.BorderSize = 0;
        _btnSave.FlatStyle = FlatStyle.Flat;
        _btnSave.Font = new Font("Tahoma", 9.2f);
        _btnSave.ForeColor = Color.FromArgb(26, 46, 53);
        _btnSave.Location = new Point(121, 6);
        _btnSave.Name = "_btnSave";
        _btnSave.RightToLeft = RightToLeft.No;
        _btnSave.Size = new Size(100, 30);
        _btnSave.TabIndex = 6;
        _btnSave.Text = "Save";
        _btnSave.UseVisualStyleBackColor = false;
        // 
        // _btnDelete
        // 
        _btnDelete.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _btnDelete.BackColor = Color.FromArgb(127, 179, 201);
        _btnDelete.BackgroundImageLayout = ImageLayout.None;
        _btnDelete.FlatAppearance.BorderSize = 0;
        _btnDelete.FlatStyle = FlatStyle.Flat;
        _btnDelete.Font = new Font("Tahoma", 9.2f);
        _btnDelete.ForeColor = Color.FromArgb(26, 46, 53);
        _btnDelete.Location = new Point(8, 3);
        _btnDelete.Name = "_btnDelete";
        _btnDelete.RightToLeft = RightToLeft.No;
        _btnDelete.Size = new Size(100, 30);
        _btnDelete.TabIndex = 7;
        _btnDelete.Text = "Delete";
        _btnDelete.UseVisualStyleBackColor = false;
        // 
        // _cmbModuleFilter
        // 
        _cmbModuleFilter.BackColor = Color.FromArgb(127, 179, 201);
        _cmbModuleFilter.DropDownStyle = ComboBoxStyle.DropDownList;
        _cmbModuleFilter.FlatStyle = FlatStyle.Flat;
        _cmbModuleFilter.Font = new Font("Tahoma", 9.2f);
        _cmbModuleFilter.ForeColor = Color.FromArgb(26, 46, 53);
        _cmbModuleFilter.Location = new Point(3, 28);
        _cmbModuleFilter.Name = "_cmbModuleFilter";
        _cmbModuleFilter.RightToLeft = RightToLeft.Yes;
        _cmbModuleFilter.Size = new Size(323, 24);
        _cmbModuleFilter.TabIndex = 3;
        // 
        // _clbPermissions
        // 
        _clbPermissions.BackColor = SystemColors.Window;
        _clbPermissions.BorderStyle = BorderStyle.FixedSingle;
        _clbPermissions.CheckOnClick = true;
        _clbPermissions.Dock = DockStyle.Fill;
        _clbPermissions.Font = new Font("Tahoma", 9.2f);
        _clbPermissions.ForeColor = Color.FromArgb(26, 46, 53);
        _clbPermissions.Location = new Point(3, 56);
        _clbPermissions.Name = "_clbPermissions";
        _clbPermissions.RightToLeft = RightToLeft.Yes;
        _clbPermissions.Size = new Size(323, 434);
        _clbPermissions.TabIndex = 4;
        // 
        // _lblRoleName
        // 
        _lblRoleName.AutoSize = true;
        _lblRoleName.BackColor = Color.Transparent;
        _lblRoleName.Dock = DockStyle.Fill;
        _lblRoleName.Font = new Font("Tahoma", 9.2f);
        _lblRoleName.ForeColor = Color.FromArgb(26, 46, 53);
        _lblRoleName.Location = new Point(3, 25);
        _lblRoleName.Name = "_lblRoleName";
        _lblRoleName.RightToLeft = RightToLeft.Yes;
        _lblRoleName.Size = new Size(217, 25);
        _lblRoleName.TabIndex = 8;
        _lblRoleName.Text = "Role name";
        // 
        // _lblRoleDescription
        // 
        _lblRoleDescription.AutoSize = true;
        _lblRoleDescription.BackColor = Color.Transparent;
        _lblRoleDescription.Dock = DockStyle.Fill;
        _lblRoleDescription.Font = new Font("Tahoma", 9.2f);
        _lblRoleDescription.ForeColor = Color.FromArgb(26, 46, 53);
        _lblRoleDescription.Location = new Point(3, 78);
        _lblRoleDescription.Name = "_lblRoleDescription";
        _lblRoleDescription.RightToLeft = RightToLeft.Yes;
        _lblRoleDescription.Size = new Size(217, 25);
        _lblRoleDescription.TabIndex = 9;
        _lblRoleDescription.Text = "Description";
        // 
        // _lblRoleInfo
        // 
        _lblRoleInfo.AutoSize = true;
        _lblRoleInfo.BackColor = Color.Transparent;
        _lblRoleInfo.Dock = DockStyle.Fill;
        _lblRoleInfo.Font = new Font("Tahoma", 9.2f);
        _lblRoleInfo.ForeColor = Color.FromArgb(26, 46, 53);
        _lblRoleInfo.Location = new Point(3, 0);
        _lblRoleInfo.Name = "_lblRoleInfo";
        _lblRoleInfo.RightToLeft = RightToLeft.Yes;
        _lblRoleInfo.Size = new Size(217, 25);
        _lblRoleInfo.TabIndex = 10;
        _lblRoleInfo.Text = "Roles";
        _lblRoleInfo.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // _lblPermissions
        // 
        _lblPermissions.AutoSize = true;
        _lblPermissions.BackColor = Color.Transparent;
        _lblPermissions.Dock = DockStyle.Fill;
        _lblPermissions.Font = new Font("Tahoma", 9.2f);
        _lblPermissions.ForeColor = Color.FromArgb(26, 46, 53);
        _lblPermissions.Location = new Point(3, 0);
        _lblPermissions.Name = "_lblPermissions";
        _lblPermissions.RightToLeft = RightToLeft.Yes;
        _lblPermissions.Size = new Size(323, 25);
        _lblPermissions.TabIndex = 11;
        _lblPermissions.Text = "Permissions";
        // 
        // _treePermissions
        // 
        _treePermissions.BackColor = Color.FromArgb(232, 240, 242);
        _treePermissions.Dock = DockStyle.Fill;
        _treePermissions.Font = new Font("Tahoma", 9.2f);
        _treePermissions.ForeColor = Color.FromArgb(26, 46, 53);
        _treePermissions.Location = new Point(3, 56);
        _treePermissions.Name = "_treePermissions";
        _treePermissions.RightToLeftLayout = true;
        _treePermissions.Size = new Size(308, 434);
        _treePermissions.TabIndex = 12;
        // 
        // _txtRolePermission
        // 
        _txtRolePermission.AutoSize = true;
        _txtRolePermission.BackColor = Color.Transparent;
        _txtRolePermission.Dock = DockStyle.Fill;
        _txtRolePermission.Font = new Font("Tahoma", 9.2f);
        _txtRolePermission.ForeColor = Color.FromArgb(26, 46, 53);
        _txtRolePermission.Location = new Point(3, 0);
        _txtRolePermission.Name = "_txtRolePermission";
        _txtRolePermission.RightToLeft = RightToLeft.Yes;
        _txtRolePermission.Size = new Size(308, 25);
        _txtRolePermission.TabIndex = 13;
        _txtRolePermission.Text = "Role permissions";
        // 
        // _pnlBottom
        // 
        _pnlBottom.BackColor = Color.FromArgb(232, 240, 242);
        _pnlBottom.Controls.Add(_btnClose);
        _pnlBottom.Controls.Add(_btnSave);
        _pnlBottom.Dock = DockStyle.Bottom;
        _pnlBottom.Font = new Font("Tahoma", 9.2f);
        _pnlBottom.ForeColor = Color.FromArgb(26, 46, 53);
        _pnlBottom.Location = new Point(0, 514);
        _pnlBottom.Name = "_pnlBottom";
        _pnlBottom.Size = new Size(884, 42);
        _pnlBottom.TabIndex = 14;
        // 
        // _btnClose
        // 
        _btnClose.BackColor = Color.FromArgb(127, 179, 201);
        _btnClose.BackgroundImageLayout = ImageLayout.None;
        _btnClose.FlatAppearance.BorderSize = 0;
        _btnClose.FlatStyle = FlatStyle.Flat;
        _btnClose.Font = new Font("Tahoma", 9.2f);
        _btnClose.ForeColor = Color.FromArgb(26, 46, 53);
        _btnClose.Location = new Point(13, 6);
        _btnClose.Name = "_btnClose";
        _btnClose.RightToLeft = RightToLeft.No;
        _btnClose.Size = new Size(100, 30);
        _btnClose.TabIndex = 8;
        _btnClose.Text = "Close";
        _btnClose.UseVisualStyleBackColor = false;
        // 
        // _tlpMain
        // 
        _tlpMain.BackColor = Color.FromArgb(232, 240, 242);
        _tlpMain.ColumnCount = 3;
        _tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 26f));
        _tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 38f));
        _tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 36f));
        _tlpMain.Controls.Add(_pnlRole, 0, 0);
        _tlpMain.Controls.Add(_pnlPermissions, 1, 0);
        _tlpMain.Controls.Add(_pnlTree, 2, 0);
        _tlpMain.Dock = DockStyle.Fill;
        _tlpMain.Font = new Font("Tahoma", 9.2f);
        _tlpMain.ForeColor = Color.FromArgb(26, 46, 53);
        _tlpMain.Location = new Point(0, 15);
        _tlpMain.Name = "_tlpMain";
        _tlpMain.RowCount = 1;
        _tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
        _tlpMain.Size = new Size(884, 499);
        _tlpMain.TabIndex = 16;
        // 
        // _pnlRole
        // 
        _pnlRole.BackColor = Color.FromArgb(232, 240, 242);
        _pnlRole.Controls.Add(_tlpRole);
        _pnlRole.Dock = DockStyle.Fill;
        _pnlRole.Font = new Font("Tahoma", 9.2f);
        _pnlRole.ForeColor = Color.FromArgb(26, 46, 53);
        _pnlRole.Location = new Point(658, 3);
        _pnlRole.Name = "_pnlRole";
        _pnlRole.Size = new Size(223, 493);
        _pnlRole.TabIndex = 0;
        // 
        // _tlpRole
        // 
        _tlpRole.BackColor = Color.FromArgb(232, 240, 242);
        _tlpRole.ColumnCount = 1;
        _tlpRole.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
        _tlpRole.Controls.Add(_lblRoleInfo, 0, 0);
        _tlpRole.Controls.Add(_lblRoleName, 0, 1);
        _tlpRole.Controls.Add(_txtRoleDescription, 0, 4);
        _tlpRole.Controls.Add(_lblRoleDescription, 0, 3);
        _tlpRole.Controls.Add(_txtRoleName, 0, 2);
        _tlpRole.Controls.Add(_lstRole, 0, 5);
        _tlpRole.Controls.Add(_flpRoleButtons, 0, 6);
        _tlpRole.Dock = DockStyle.Fill;
        _tlpRole.Font = new Font("Tahoma", 9.2f);
        _tlpRole.ForeColor = Color.FromArgb(26, 46, 53);
        _tlpRole.Location = new Point(0, 0);
        _tlpRole.Name = "_tlpRole";
        _tlpRole.RowCount = 7;
        _tlpRole.RowStyles.Add(new RowStyle(SizeType.Absolute, 25f));
        _tlpRole.RowStyles.Add(new RowStyle(SizeType.Absolute, 25f));
        _tlpRole.RowStyles.Add(new RowStyle(SizeType.Absolute, 28f));
        _tlpRole.RowStyles.Add(new RowStyle(SizeType.Absolute, 25f));
        _tlpRole.RowStyles.Add(new RowStyle(SizeType.Absolute, 80f));
        _tlpRole.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
        _tlpRole.RowStyles.Add(new RowStyle(SizeType.Absolute, 40f));
        _tlpRole.Size = new Size(223, 493);
        _tlpRole.TabIndex = 11;
        // 
        // _flpRoleButtons
        // 
        _flpRoleButtons.BackColor = Color.FromArgb(232, 240, 242);
        _flpRoleButtons.Controls.Add(_btnNew);
        _flpRoleButtons.Controls.Add(_btnDelete);
        _flpRoleButtons.Dock = DockStyle.Fill;
        _flpRoleButtons.Font = new Font("Tahoma", 9.2f);
        _flpRoleButtons.ForeColor = Color.FromArgb(26, 46, 53);
        _flpRoleButtons.Location = new Point(3, 456);
        _flpRoleButtons.Name = "_flpRoleButtons";
        _flpRoleButtons.Size = new Size(217, 34);
        _flpRoleButtons.TabIndex = 11;
        // 
        // _pnlPermissions
        // 
        _pnlPermissions.BackColor = Color.FromArgb(232, 240, 242);
        _pnlPermissions.Controls.Add(_tlpPermissions);
        _pnlPermissions.Dock = DockStyle.Fill;
        _pnlPermissions.Font = new Font("Tahoma", 9.2f);
        _pnlPermissions.ForeColor = Color.FromArgb(26, 46, 53);
        _pnlPermissions.Location = new Point(323, 3);
        _pnlPermissions.Name = "_pnlPermissions";
        _pnlPermissions.Size = new Size(329, 493);
        _pnlPermissions.TabIndex = 1;
        // 
        // _tlpPermissions
        // 
        _tlpPermissions.BackColor = Color.FromArgb(232, 240, 242);
        _tlpPermissions.ColumnCount = 1;
        _tlpPermissions.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
        _tlpPermissions.Controls.Add(_lblPermissions, 0, 0);
        _tlpPermissions.Controls.Add(_clbPermissions, 0, 2);
        _tlpPermissions.Controls.Add(_cmbModuleFilter, 0, 1);
        _tlpPermissions.Dock = DockStyle.Fill;
        _tlpPermissions.Font = new Font("Tahoma", 9.2f);
        _tlpPermissions.ForeColor = Color.FromArgb(26, 46, 53);
        _tlpPermissions.Location = new Point(0, 0);
        _tlpPermissions.Name = "_tlpPermissions";
        _tlpPermissions.RightToLeft = RightToLeft.Yes;
        _tlpPermissions.RowCount = 3;
        _tlpPermissions.RowStyles.Add(new RowStyle(SizeType.Absolute, 25f));
        _tlpPermissions.RowStyles.Add(new RowStyle(SizeType.Absolute, 28f));
        _tlpPermissions.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
        _tlpPermissions.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
        _tlpPermissions.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
        _tlpPermissions.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
        _tlpPermissions.Size = new Size(329, 493);
        _tlpPermissions.TabIndex = 12;
        // 
        // _pnlTree
        // 
        _pnlTree.BackColor = Color.FromArgb(232, 240, 242);
        _pnlTree.Controls.Add(_tlpTree);
        _pnlTree.Dock = DockStyle.Fill;
        _pnlTree.Font = new Font("Tahoma", 9.2f);
        _pnlTree.ForeColor = Color.FromArgb(26, 46, 53);
        _pnlTree.Location = new Point(3, 3);
        _pnlTree.Name = "_pnlTree";
        _pnlTree.Size = new Size(314, 493);
        _pnlTree.TabIndex = 2;
        // 
        // _tlpTree
        // 
        _tlpTree.BackColor = Color.FromArgb(232, 240, 242);
        _tlpTree.ColumnCount = 1;
        _tlpTree.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
        _tlpTree.Controls.Add(_tsTree, 0, 1);
        _tlpTree.Controls.Add(_txtRolePermission, 0, 0);
        _tlpTree.Controls.Add(_treePermissions, 0, 2);
        _tlpTree.Dock = DockStyle.Fill;
        _tlpTree.Font = new Font("Tahoma", 9.2f);
        _tlpTree.ForeColor = Color.FromArgb(26, 46, 53);
        _tlpTree.Location = new Point(0, 0);
        _tlpTree.Name = "_tlpTree";
        _tlpTree.RowCount = 3;
        _tlpTree.RowStyles.Add(new RowStyle(SizeType.Absolute, 25f));
        _tlpTree.RowStyles.Add(new RowStyle(SizeType.Absolute, 28f));
        _tlpTree.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
        _tlpTree.Size = new Size(314, 493);
        _tlpTree.TabIndex = 15;
        // 
        // _tsTree
        // 
        _tsTree.BackColor = Color.FromArgb(127, 179, 201);
        _tsTree.CanOverflow = false;
        _tsTree.Dock = DockStyle.Fill;
        _tsTree.Font = new Font("Tahoma", 9.2f);
        _tsTree.ForeColor = Color.FromArgb(26, 46, 53);
        _tsTree.Items.AddRange(new ToolStripItem[] { _tsbCollapseAll, _tsbExpandAll });
        _tsTree.Location = new Point(0, 25);
        _tsTree.Name = "_tsTree";
        _tsTree.Size = new Size(314, 28);
        _tsTree.TabIndex = 14;
        _tsTree.Text = "_tsTree";
        // 
        // _tsbCollapseAll
        // 
        _tsbCollapseAll.BackColor = Color.FromArgb(127, 179, 201);
        _tsbCollapseAll.DisplayStyle = ToolStripItemDisplayStyle.Text;
        _tsbCollapseAll.ForeColor = Color.FromArgb(26, 46, 53);
        _tsbCollapseAll.Image = (Image)resources.GetObject("_tsbCollapseAll.Image");
        _tsbCollapseAll.ImageTransparentColor = Color.Magenta;
        _tsbCollapseAll.Margin = new Padding(5, 1, 1, 2);
        _tsbCollapseAll.Name = "_tsbCollapseAll";
        _tsbCollapseAll.Size = new Size(119, 25);
        _tsbCollapseAll.Text = "Collapse all";
        _tsbCollapseAll.Click += TsbCollapseAll_Click;
        // 
        // _tsbExpandAll
        // 
        _tsbExpandAll.BackColor = Color.FromArgb(127, 179, 201);
        _tsbExpandAll.DisplayStyle = ToolStripItemDisplayStyle.Text;
        _tsbExpandAll.ForeColor = Color.FromArgb(26, 46, 53);
        _tsbExpandAll.Image = (Image)resources.GetObject("_tsbExpandAll.Image");
        _tsbExpandAll.ImageTransparentColor = Color.Magenta;
        _tsbExpandAll.Margin = new Padding(5, 1, 5, 2);
        _tsbExpandAll.Name = "_tsbExpandAll";
        _tsbExpandAll.Size = new Size(100, 25);
        _tsbExpandAll.Text = "Expand all";
        _tsbExpandAll.Click += TsbExpandAll_Click;
        // 
        // FrmRolePermissions
        // 
        AutoScaleDimensions = new SizeF(96f, 96f);
        ClientSize = new Size(884, 561);
        Controls.Add(_tlpMain);
        Controls.Add(_pnlBottom);
        MinimumFormSize = new Size(900, 600);
        MinimumSize = new Size(900, 600);
        Name = "FrmRolePermissions";
        Padding = new Padding(0, 15, 0, 5);
        Text = "Role permissions";
        _pnlBottom.ResumeLayout(false);
        _tlpMain.ResumeLayout(false);
        _pnlRole.ResumeLayout(false);
        _tlpRole.ResumeLayout(false);
        _tlpRole.PerformLayout();
        _flpRoleButtons.ResumeLayout(false);
        _pnlPermissions.ResumeLayout(false);
        _tlpPermissions.ResumeLayout(false);
        _tlpPermissions.PerformLayout();
        _pnlTree.ResumeLayout(false);
        _tlpTree.ResumeLayout(false);
        _tlpTree.PerformLayout();
        _tsTree.ResumeLayout(false);
        _tsTree.PerformLayout();
        ResumeLayout(false);
    }

    #endregion Designer
}
