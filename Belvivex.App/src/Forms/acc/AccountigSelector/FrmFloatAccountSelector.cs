/*
 * Lets the user pick one active float account from a tree of active account types, optionally
 * limited to the subtrees under given root types. On load, PreLoadHelperDataAsync queries types
 * and accounts in parallel, builds Id lookups and fills the tree through PopulateTreeView and its
 * recursive helpers, while progress text goes to the main window's status bar. Typing restarts a
 * 500 ms timer whose tick runs ApplySearchFilter, which rebuilds the tree as a flat
 * type-to-account list. Selecting an account node stores its fields, and a double click, Enter,
 * Space or Ok closes with DialogResult.OK so the caller can read the Selected properties. Closing
 * cancels a running load through the shared token and the _isClosing flag.
 */
namespace Belvivex.App.Forms.acc.AccountigSelector
{
    using Belvivex.App.Dtos;
    using Belvivex.App.Forms.Common;
    using Belvivex.App.Utilities.Helpers;
    using Belvivex.App.Utilities.Theming;
    using Belvivex.Core.Constants;
    using Belvivex.Core.Data;
    using Belvivex.Core.Data.Models;
    using Microsoft.EntityFrameworkCore;

    public class FrmFloatAccountSelector : Forms.Common.BaseForm
    {
        private readonly IDbContextFactory<Core.Data.DBContext> _dbContextFactory;
        /// <summary>
        /// Single-slot gate so only one PreLoadHelperDataAsync run can be in progress; a second
        /// caller does not wait but returns at once.
        /// </summary>
        private readonly System.Threading.SemaphoreSlim _dataLoadLock = new(1, 1);
        /// <summary>
        /// Cancelled in FrmSelectItem_FormClosing; its token is passed to every database query of
        /// the load so closing the form stops in-flight work.
        /// </summary>
        private readonly System.Threading.CancellationTokenSource _cancellationTokenSource = new();

        private bool _dataLoaded = false;
        private bool _isLoadingData = false;
        private bool _isClosing = false;
        private List<FloatAccounts>? _allFloatAccounts;
        private List<FloatAccountTypes>? _allFloatAccountTypes;
        private List<AppEnums.FloatAccountRootType>? _allowedRootTypes;
        /// <summary>
        /// Type Id to type, used by ApplySearchFilter to find the header node for each group of
        /// matching accounts; rebuilt on every load.
        /// </summary>
        private Dictionary<long, FloatAccountTypes>? _floatAccountTypeMap = new();
        /// <summary>
        /// Type Id to the accounts of that type, in Code order; only accounts with a positive type
        /// Id are present. AddItemsToTreeNode reads it to attach leaves.
        /// </summary>
        private Dictionary<long, List<FloatAccounts>>? _floatAccountsByTypeMap = new();

        /// <summary>
        /// Zero means nothing has been chosen yet; OkButton_Click refuses to close with OK while it
        /// is zero.
        /// </summary>
        private long _selectedId;
        private string? _selectedTitle = string.Empty;
        private string? _selectedCode = string.Empty;
        private object? _selectedData;
        private System.ComponentModel.IContainer? components;

        private Panel? SearchPanel;
        private Label? SearchLabel;
        private TextBox SearchTextBox;
        private TreeView ItemsTreeView;
        private Panel? BottomPanel;
        private Label? InfoLabel;
        private Button OkButton;
        private Button CancelButton;
        private System.Windows.Forms.Timer? _searchTimer;
        private TableLayoutPanel tableLayoutPanel2;

        /// <summary>
        /// The four Selected properties are set only from account nodes, so after DialogResult.OK
        /// they always describe a FloatAccounts row.
        /// </summary>
        public long SelectedId => _selectedId;
        public string SelectedTitle => _selectedTitle;
        public string SelectedCode => _selectedCode;
        public object? SelectedData => _selectedData;

        public FrmFloatAccountSelector(IDbContextFactory<DBContext> dbContextFactory)
            : this(dbContextFactory, null)
        {
        }

        /// <summary>
        /// A null or empty allowedRootTypes list means no filtering: the load's filter branch runs
        /// only when the list has at least one entry.
        /// </summary>
        public FrmFloatAccountSelector(
            IDbContextFactory<DBContext> dbContextFactory,
            List<AppEnums.FloatAccountRootType>? allowedRootTypes)
        {
            // Checked before InitializeComponent so a missing factory fails before any control is
            // built.
            _dbContextFactory = dbContextFactory ?? throw new ArgumentNullException(nameof(dbContextFactory));
            _allowedRootTypes = allowedRootTypes;

            InitializeComponent();
            // Must follow InitializeComponent, because it subscribes to controls and the timer
            // that InitializeComponent creates.
            InitializeCustomComponents();
            // The Load event is raised from base.OnLoad in the OnLoad override, which is what
            // starts the data load.
            this.Load += SelectAccountForm_Load;
        }

        /// <summary>
        /// Convenience overload that restricts the tree to the subtree of one root type.
        /// </summary>
        public FrmFloatAccountSelector(
            IDbContextFactory<DBContext> dbContextFactory,
            AppEnums.FloatAccountRootType allowedRootType)
            : this(dbContextFactory, new List<AppEnums.FloatAccountRootType> { allowedRootType })
        {
        }

        private void InitializeCustomComponents()
        {
            this.Shown += SelectAccountForm_Shown;
            SearchTextBox.TextChanged += SearchTextBox_TextChanged;
            OkButton.Click += OkButton_Click;
            CancelButton.Click += CancelButton_Click;
            ItemsTreeView.AfterSelect += ItemsTreeView_AfterSelect;
            ItemsTreeView.NodeMouseDoubleClick += ItemsTreeView_NodeMouseDoubleClick;
            ItemsTreeView.KeyDown += ItemsTreeView_KeyDown;
            _searchTimer.Tick += _searchTimer_Tick;

            this.KeyDown += FrmSelectItem_KeyDown;
            this.FormClosing += FrmSelectItem_FormClosing;
            SearchTextBox!.KeyDown += SearchTextBox_KeyDown;
        }

        /// <summary>
        /// Loads all data for the tree once per form. WaitAsync(0) tries the semaphore without
        /// waiting, so overlapping calls or calls after a finished load simply return. Every path
        /// that passes the semaphore reaches the finally block, which releases it, clears
        /// _isLoadingData and re-enables search unless the form is closing. _dataLoaded is set only
        /// after the tree has been built, so a cancelled or failed load can be retried on a later
        /// Load.
        /// </summary>
        private async Task PreLoadHelperDataAsync()
        {
            if (_dataLoaded || _isLoadingData || _isClosing) return;
            if (!await _dataLoadLock.WaitAsync(0)) return;

            try
            {
                _isLoadingData = true;

                if (SearchTextBox != null)
                {
                    SearchTextBox.Enabled = false;
                    // Search is detached while the tree is rebuilt so typing cannot start a filter
                    // against half-loaded collections; the finally block reattaches it.
                    SearchTextBox.TextChanged -= SearchTextBox_TextChanged;
                }
                _searchTimer?.Stop();

                // Starts from empty collections so a load that stops early leaves empty lists and
                // maps rather than data from an earlier run.
                _allFloatAccountTypes = new List<FloatAccountTypes>();
                _allFloatAccounts = new List<FloatAccounts>();
                _floatAccountTypeMap = new Dictionary<long, FloatAccountTypes>();
                _floatAccountsByTypeMap = new Dictionary<long, List<FloatAccounts>>();

                var cancellationToken = _cancellationTokenSource.Token;
                // This return still passes through finally, so the semaphore is released even when
                // cancellation happened before any query ran.
                if (cancellationToken.IsCancellationRequested) return;

                this.ActionProgressBar(true, "در حال بارگذاری سرفصل ها");
                this.Cursor = Cursors.WaitCursor;

                if (InfoLabel != null)
                {
                    InfoLabel.Text = "در حال بارگذاری";
                    InfoLabel.BackColor = Color.Transparent;
                }

                // Two separate contexts are needed because both queries run at the same time
                // below, and a single EF Core DbContext does not allow concurrent operations.
                using var dbHelper = await _dbContextFactory.CreateDbContextAsync();
                using var dbAccount = await _dbContextFactory.CreateDbContextAsync();


                // Projects only the columns the tree and search use, from active types, without
                // change tracking.
                var floatAccountTypeesQuery = dbHelper.FloatAccountTypes
                    .AsNoTracking()
                    .Where(x => x.IsActive == true)
                    .Select(x => new FloatAccountTypes
                    {
                        Id = x.Id,
                        Code = x.Code,
                        Name = x.Name,
                        Level = x.Level,
                        ParentId = x.ParentId,
                        Description = x.Description,
                        IsActive = x.IsActive
                    });

                // Each account carries a small copy of its type, or null when the navigation has
                // no row.
                var floatAccountsQuery = dbAccount.FloatAccounts
                    .AsNoTracking()
                    .Where(x => x.IsActive == true)
                    .Select(x => new FloatAccounts
                    {
                        Id = x.Id,
                        Code = x.Code,
                        Name = x.Name,
                        FloatAccountTypeId = x.FloatAccountTypeId,
                        Description = x.Description,
                        IsActive = x.IsActive,
                        FloatAccountType = x.FloatAccountType != null ? new FloatAccountTypes
                        {
                            Id = x.FloatAccountType.Id,
                            Code = x.FloatAccountType.Code,
                            Name = x.FloatAccountType.Name,
                            Level = x.FloatAccountType.Level,
                            ParentId = x.FloatAccountType.ParentId
                        } : null
                    });

                if (_allowedRootTypes != null && _allowedRootTypes.Any())
                {
                    this.ActionStatus("در حال بارگذاری سرفصل مجاز");
                    // The enum's numeric values are used directly as FloatAccountTypes Ids of the
                    // subtree roots.
                    var rootIds = _allowedRootTypes.Select(static e => (long)e).ToList();
                    // The returned set holds the roots plus all active descendants; both queries
                    // are then narrowed to types in that set and to accounts whose type is in it.
                    var allowedRootIdsHash = await this.GetAllDescendantIdsWithSeparateQueryAsync(rootIds, dbHelper, cancellationToken);
                    if (cancellationToken.IsCancellationRequested) return;


                    floatAccountTypeesQuery = floatAccountTypeesQuery
                        .Where(x => allowedRootIdsHash.Contains(x.Id));
                    floatAccountsQuery = floatAccountsQuery
                        .Where(x => allowedRootIdsHash.Contains(x.FloatAccountTypeId));
                }

                this.ActionStatus("در حال بارگذاری تمام موجودیت های حساب های شناور");

                // Both lists come back ordered by Code, which the later grouping keeps for each
                // type's account list.
                var floatAccountTypeesTask = floatAccountTypeesQuery.OrderBy(x => x.Code).ToListAsync(cancellationToken);
                var floatAccountsTask = floatAccountsQuery.OrderBy(x => x.Code).ToListAsync(cancellationToken);

                await Task.WhenAll(floatAccountTypeesTask, floatAccountsTask);

                // Catches a cancellation that arrived after both queries had already finished, so
                // no tree is built for a closing form.
                if (cancellationToken.IsCancellationRequested) return;

                // Both tasks are complete after WhenAll, so awaiting them here just yields their
                // results.
                var allItems = await floatAccountTypeesTask;
                if (allItems != null)
                    _allFloatAccountTypes = allItems;

                var allItemUnits = await floatAccountsTask;
                if (allItemUnits != null)
                    _allFloatAccounts = allItemUnits;

                this.ActionStatus("در حال آماده سازی داده ها");

                try
                {
                    // ToDictionary throws ArgumentException on a repeated Id; the fallback keeps
                    // the first entry of each Id, which with the Code ordering is the one with the
                    // lowest Code.
                    _floatAccountTypeMap = _allFloatAccountTypes!.ToDictionary(ca => ca.Id);
                }
                catch (ArgumentException)
                {
                    _floatAccountTypeMap = _allFloatAccountTypes!
                        .GroupBy(ca => ca.Id)
                        .ToDictionary(g => g.Key, g => g.First());
                }

                try
                {
                    // Accounts with a type Id of zero or less are left out of the map and so never
                    // appear as leaves in the full tree.
                    _floatAccountsByTypeMap = _allFloatAccounts!
                        .Where(ci => ci.FloatAccountTypeId > 0)
                        .GroupBy(ci => ci.FloatAccountTypeId)
                        .ToDictionary(g => g.Key, g => g.ToList());
                }
                catch (ArgumentException)
                {
                    _floatAccountsByTypeMap = _allFloatAccounts!
                        .Where(ci => ci.FloatAccountTypeId > 0)
                        .GroupBy(ci => ci.FloatAccountTypeId)
                        .ToDictionary(g => g.Key, g => g.ToList());
                }

                this.ActionStatus("در حال ایجاد درخت");
                PopulateTreeView();

                // Builds a suffix naming the allowed root types, joined by the separator string,
                // or nothing when there is no filter.
                string subText = _allowedRootTypes != null && _allowedRootTypes.Any()
                ? $" (مربوط به " + string.Join(" و ", _allowedRootTypes.Select(e => e.GetName())) + ")"
                : "";
                if (InfoLabel != null)
                {
                    // The count is of all loaded accounts, not of the account nodes that end up in
                    // the tree.
                    InfoLabel.Text = $"{_allFloatAccounts?.Count ?? 0} حساب یافت شد{subText}";
                    InfoLabel.BackColor = Session.CurrentTheme.SuccessBackColor;
                }

                this.ActionProgressBar(false, $"{_allFloatAccounts?.Count ?? 0} حساب یافت شد");
                _dataLoaded = true;
            }
            catch (OperationCanceledException)
            {
                this.ActionProgressBar(false, "بارگذاری لغو شد");
            }
            catch (Exception ex)
            {
                if (InfoLabel != null)
                {
                    InfoLabel.Text = $"خطا در بارگذاری: {ex.Message}";
                    InfoLabel.BackColor = Session.CurrentTheme.DangerBackColor;
                }
                this.ActionProgressBar(false, "عملیات ناموفق");
                CustomMessageBox.Show($"خطا در بارگذاری حساب ها و سرفصل ها: {ex.Message}", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                _isLoadingData = false;
                this.Cursor = Cursors.Default;

                // The search box is not re-enabled or focused once closing has begun.
                if (SearchTextBox != null && !_isClosing)
                {
                    SearchTextBox.Enabled = true;
                    SearchTextBox.Focus();
                    SearchTextBox.TextChanged += SearchTextBox_TextChanged;
                }

                _dataLoadLock.Release();
            }
        }

        /// <summary>
        /// Breadth-first walk down ParentId links. Roots are added first without checking that they
        /// exist, then each round takes up to 100 queued Ids and asks the database for their active
        /// children. The visited set stops duplicates and cycles from being queued twice. Example:
        /// roots [1]; type 5 has parent 1 and type 9 has parent 5; round one finds 5, round two
        /// finds 9, round three finds nothing, giving {1, 5, 9}. An inactive child is never added,
        /// so nothing below it is reached.
        /// </summary>
        private async Task<HashSet<long>> GetAllDescendantIdsWithSeparateQueryAsync(List<long> rootIds, DBContext dbContext, CancellationToken cancellationToken = default)
        {
            var allIds = new HashSet<long>();
            var idsToProcess = new Queue<long>();

            foreach (var id in rootIds)
            {
                cancellationToken.ThrowIfCancellationRequested();
                if (!allIds.Contains(id))
                {
                    allIds.Add(id);
                    idsToProcess.Enqueue(id);
                }
            }

            while (idsToProcess.Count > 0)
            {
                cancellationToken.ThrowIfCancellationRequested();
                var currentBatch = new List<long>();

                // Caps each query's Id list at 100, so 250 queued Ids are handled in three queries
                // of 100, 100 and 50.
                while (idsToProcess.Count > 0 && currentBatch.Count < 100)
                {
                    currentBatch.Add(idsToProcess.Dequeue());
                }

                if (!currentBatch.Any()) break;

                var children = await dbContext.FloatAccountTypes
                    .AsNoTracking()
                    .Where(x => currentBatch.Contains(x.ParentId ?? 0) && x.IsActive)
                    .Select(x => new { x.Id, x.ParentId })
                    .ToListAsync(cancellationToken);

                foreach (var child in children)
                {
                    if (!allIds.Contains(child.Id))
                    {
                        allIds.Add(child.Id);
                        idsToProcess.Enqueue(child.Id);
                    }
                }
            }

            return allIds;
        }

        /// <summary>
        /// Rebuilds the whole tree from the loaded lists. Only types with Level 1 and no ParentId
        /// start the tree; any other type appears only if it is reachable from one of them through
        /// ParentId. A type node is dropped when, after its child types and accounts are added, it
        /// has no child nodes, so pruning works bottom-up: if type A has only child type B and B
        /// has no accounts, B is removed and then A is removed too.
        /// </summary>
        private void PopulateTreeView()
        {
            if (_allFloatAccountTypes == null || _allFloatAccounts == null || ItemsTreeView == null) return;

            ItemsTreeView.BackColor = Session.CurrentTheme.ControlBackgroundColor;
            ItemsTreeView.ForeColor = Session.CurrentTheme.TextPrimaryColor;
            // BeginUpdate and EndUpdate stop the tree repainting for each added node.
            ItemsTreeView.BeginUpdate();
            ItemsTreeView.Nodes.Clear();

            // Pre-calculate which types have children to avoid repeated searching
            var typesWithChildren = new HashSet<long>(_floatAccountsByTypeMap?.Keys ?? Enumerable.Empty<long>());

            // Get root types
            var rootTypes = _allFloatAccountTypes
                .Where(type => type.Level == 1 && !type.ParentId.HasValue)
                .OrderBy(type => type.Code)
                .ToList();

            foreach (var rootType in rootTypes)
            {
                var typeNode = CreateFloatAccountTypeTreeNode(rootType);
                ItemsTreeView.Nodes.Add(typeNode);
                // Pass the pre-calculated hashset for efficient child detection
                AddChildrenToTreeNode(typeNode, rootType.Id, typesWithChildren);
                AddItemsToTreeNode(typeNode, rootType.Id);

                // Remove empty nodes
                if (typeNode.Nodes.Count == 0)
                {
                    ItemsTreeView.Nodes.Remove(typeNode);
                }
            }

            // Opens every level so all accounts are visible without clicking.
            ItemsTreeView.ExpandAll();
            ItemsTreeView.EndUpdate();
        }

        private bool IsDescendantOf(long moduleId, HashSet<long> allowedRootIds)
        {
            if (allowedRootIds.Contains(moduleId))
                return true;

            if (_allFloatAccountTypes == null) return false;

            var children = _allFloatAccountTypes.Where(type => type.ParentId == moduleId).ToList();

            foreach (var child in children)
            {
                if (IsDescendantOf(child.Id, allowedRootIds))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Recursive depth-first builder; each call scans the full type list for the children of
        /// parentId, ordered by Code, then adds each child's own subtree before its accounts.
        /// </summary>
        private void AddChildrenToTreeNode(TreeNode parentNode, long parentId, HashSet<long> typesWithChildren)
        {
            if (_allFloatAccountTypes == null) return;

            var childTypes = _allFloatAccountTypes
                .Where(type => type.ParentId == parentId)
                .OrderBy(type => type.Code)
                .ToList();

            foreach (var childType in childTypes)
            {
                var typeNode = CreateFloatAccountTypeTreeNode(childType);
                parentNode.Nodes.Add(typeNode);
                AddChildrenToTreeNode(typeNode, childType.Id, typesWithChildren);
                AddItemsToTreeNode(typeNode, childType.Id);
                // Remove empty nodes
                if (typeNode.Nodes.Count == 0)
                {
                    parentNode.Nodes.Remove(typeNode);
                }
            }
        }

        /// <summary>
        /// Adds one leaf per account of the given type in Code order; a type with no entry in the
        /// map gets no leaves.
        /// </summary>
        private void AddItemsToTreeNode(TreeNode typeNode, long typeId)
        {
            if (_floatAccountsByTypeMap == null || !_floatAccountsByTypeMap.TryGetValue(typeId, out var items))
                return;

            foreach (var account in items.OrderBy(a => a.Code))
            {
                var itemNode = CreateFloatAccountTreeNode(account);
                typeNode.Nodes.Add(itemNode);
            }
        }

        /// <summary>
        /// Type nodes carry the type in Tag, which the selection and key handlers use to tell
        /// headers from accounts; they get the accent colour and bold font.
        /// </summary>
        private TreeNode CreateFloatAccountTypeTreeNode(FloatAccountTypes type)
        {
            var node = new TreeNode($"{type.Code} - {type.Name}")
            {
                Tag = type,
                ForeColor = Session.CurrentTheme.AccentColor,
                NodeFont = Session.FontBigBold
            };

            if (!string.IsNullOrEmpty(type.Description))
                node.ToolTipText = type.Description;

            return node;
        }

        /// <summary>
        /// Account nodes carry the account in Tag, which is how every selection path recognises a
        /// selectable node.
        /// </summary>
        private TreeNode CreateFloatAccountTreeNode(FloatAccounts account)
        {
            var node = new TreeNode($"{account.Code} - {account.Name}")
            {
                Tag = account,
                ForeColor = Session.CurrentTheme.TextPrimaryColor,
                NodeFont = Session.FontBig
            };

            if (!string.IsNullOrEmpty(account.Description))
                node.ToolTipText = account.Description;

            return node;
        }

        /// <summary>
        /// Called only from the timer tick once loading is finished. Blank text restores the full
        /// tree. Otherwise the trimmed text is matched case-insensitively against each account's
        /// Code, Name and Description, and matches are shown one level deep under their own type,
        /// with groups ordered by type Id rather than by the type hierarchy. An account whose type
        /// is not in _floatAccountTypeMap gets no node.
        /// </summary>
        private void ApplySearchFilter()
        {
            if (_isLoadingData || !_dataLoaded || _isClosing) return;

            if (SearchTextBox == null || ItemsTreeView == null || _allFloatAccounts == null || _allFloatAccountTypes == null)
                return;

            if (string.IsNullOrWhiteSpace(SearchTextBox.Text))
            {
                this.PopulateTreeView();
                if (InfoLabel != null)
                {
                    InfoLabel.Text = $"{_allFloatAccounts.Count} حساب یافت شد";
                    InfoLabel.BackColor = Session.CurrentTheme.SuccessBackColor;
                }
                return;
            }

            try
            {
                this.Cursor = Cursors.WaitCursor;
                string searchText = SearchTextBox.Text.Trim();

                var filteredProducts = _allFloatAccounts
                    .Where(p => p.Code.Contains(searchText, StringComparison.OrdinalIgnoreCase) ||
                               p.Name.Contains(searchText, StringComparison.OrdinalIgnoreCase) ||
                               (p.Description != null && p.Description.Contains(searchText, StringComparison.OrdinalIgnoreCase)))
                    .ToList();

                ItemsTreeView.BeginUpdate();
                ItemsTreeView.Nodes.Clear();
                ItemsTreeView.BackColor = Session.CurrentTheme.ControlBackgroundColor;
                ItemsTreeView.ForeColor = Session.CurrentTheme.TextPrimaryColor;

                // EndUpdate has to be called on this early return as well, or the tree would stay
                // frozen.
                if (!filteredProducts.Any())
                {
                    if (InfoLabel != null)
                    {
                        InfoLabel.Text = "موردی یافت نشد";
                        InfoLabel.BackColor = Session.CurrentTheme.DangerBackColor;
                    }
                    ItemsTreeView.EndUpdate();
                    return;
                }

                foreach (var typeGroup in filteredProducts.GroupBy(p => p.FloatAccountTypeId).OrderBy(g => g.Key))
                {
                    if (_floatAccountTypeMap!.TryGetValue(typeGroup.Key, out var type))
                    {
                        var typeNode = CreateFloatAccountTypeTreeNode(type);
                        ItemsTreeView.Nodes.Add(typeNode);

                        foreach (var item in typeGroup.OrderBy(i => i.Code))
                        {
                            var itemNode = CreateFloatAccountTreeNode(item);
                            typeNode.Nodes.Add(itemNode);
                        }
                    }
                }

                ItemsTreeView.ExpandAll();
                // Runs after ExpandAll and before EndUpdate so the colours are applied in the same
                // repaint.
                this.HighlightSearchResults(ItemsTreeView.Nodes, searchText);
                ItemsTreeView.EndUpdate();

                if (InfoLabel != null)
                {
                    InfoLabel.Text = $"{filteredProducts.Count} حساب یافت شد";
                    InfoLabel.BackColor = Session.CurrentTheme.SuccessBackColor;
                }
            }
            catch (Exception ex)
            {
                if (InfoLabel != null)
                {
                    InfoLabel.Text = $"خطا: {ex.Message}";
                    InfoLabel.BackColor = Session.CurrentTheme.DangerBackColor;
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Recursively colours every node: a node whose displayed text contains the search text
        /// gets the warning background, others get their normal colours by Tag type. Matching uses
        /// node.Text, i.e. "Code - Name", so an account found only through its Description is not
        /// highlighted. Example: searching "12" highlights "120 - Cash" and leaves "300 - Bank"
        /// plain.
        /// </summary>
        private void HighlightSearchResults(TreeNodeCollection nodes, string searchText)
        {
            var theme = Session.CurrentTheme;

            foreach (TreeNode node in nodes)
            {
                if (node.Text.Contains(searchText, StringComparison.OrdinalIgnoreCase))
                {
                    node.BackColor = theme.WarningBackColor;
                    node.ForeColor = theme.TextPrimaryColor;
                }
                else
                {
                    node.BackColor = theme.ControlBackgroundColor;

                    if (node.Tag is FloatAccounts)
                        node.ForeColor = theme.TextPrimaryColor;
                    else if (node.Tag is FloatAccountTypes)
                        node.ForeColor = theme.AccentColor;
                }

                if (node.Nodes.Count > 0)
                    HighlightSearchResults(node.Nodes, searchText);
            }
        }

        /// <summary>
        /// Clicking a type header disables Ok and shows its name on a danger-coloured label; only
        /// account nodes update the stored selection.
        /// </summary>
        private void ItemsTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node?.Tag is FloatAccounts account)
            {
                _selectedId = account.Id;
                _selectedTitle = account.Name;
                _selectedCode = account.Code;
                _selectedData = account;

                OkButton!.Enabled = true;

                if (InfoLabel != null)
                {
                    InfoLabel.Text = $"انتخاب شده: {account.Code} - {account.Name}";
                    InfoLabel.BackColor = Session.CurrentTheme.SuccessBackColor;
                }

                return;
            }

            if (e.Node?.Tag is FloatAccountTypes type)
            {
                OkButton!.Enabled = false;
                if (InfoLabel != null)
                {
                    InfoLabel.Text = $"سرفصل: {type.Code} - {type.Name}";
                    InfoLabel.BackColor = Session.CurrentTheme.DangerBackColor;
                }
            }
        }

        /// <summary>
        /// A double click on an account stores it and closes with OK; a double click on a header
        /// does nothing here.
        /// </summary>
        private void ItemsTreeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Node?.Tag is FloatAccounts account)
            {
                _selectedId = account.Id;
                _selectedTitle = account.Name;
                _selectedCode = account.Code;
                _selectedData = account;

                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void ItemsTreeView_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter or Space on an account node closes with OK; on a header the key does nothing.
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Space)
            {
                if (ItemsTreeView?.SelectedNode?.Tag is FloatAccounts account)
                {
                    _selectedId = account.Id;
                    _selectedTitle = account.Name;
                    _selectedCode = account.Code;
                    _selectedData = account;

                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        /// <summary>
        /// OkButton is also the form's AcceptButton, so this check also applies when Enter triggers
        /// it.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            if (_selectedId == 0)
            {
                CustomMessageBox.Show("لطفاً یک حساب را انتخاب کنید", "اعتبارسنجی", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Debounce: Stop followed by Start restarts the interval, so typing three characters 200
        /// ms apart runs one search 500 ms after the last key.
        /// </summary>
        private void SearchTextBox_TextChanged(object? sender, EventArgs e)
        {
            if (_searchTimer != null)
            {
                _searchTimer.Stop();
                _searchTimer.Start();
            }
        }

        /// <summary>
        /// Stops the timer first so each burst of typing produces a single search.
        /// </summary>
        private void _searchTimer_Tick(object sender, EventArgs e)
        {
            if (_searchTimer != null)
            {
                _searchTimer.Stop();
            }

            if (_isLoadingData || !_dataLoaded || _isClosing) return;
            this.ApplySearchFilter();
        }
        /// <summary>
        /// Shows or hides the marquee progress bar and its label on the open FrmMain, if there is
        /// one. When called from another thread it re-invokes itself on the progress bar's thread
        /// and returns. Any exception is swallowed, so status updates never break loading.
        /// </summary>
        private void ActionProgressBar(bool value, string progressBarLabel = "")
        {
            try
            {
                var mainForm = System.Windows.Forms.Application.OpenForms.OfType<FrmMain>().FirstOrDefault();
                if (mainForm == null) return;

                if (mainForm.mainProgressBar.InvokeRequired)
                {
                    mainForm.mainProgressBar.Invoke(new Action(() => ActionProgressBar(value, progressBarLabel)));
                    return;
                }

                if (_isClosing) return;

                mainForm.mainProgressBar.Visible = value;
                mainForm.lblProgressStatus.Visible = value;

                if (value)
                {
                    mainForm.mainProgressBar.Style = ProgressBarStyle.Marquee;
                    mainForm.lblProgressStatus.Text = progressBarLabel;
                }
                else if (!string.IsNullOrEmpty(progressBarLabel))
                {
                    mainForm.lblProgressStatus.Text = progressBarLabel;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets only the status label text on FrmMain, with the same thread marshalling, closing
        /// check and swallowed exceptions as ActionProgressBar.
        /// </summary>
        private void ActionStatus(string progressBarLabel = "")
        {
            try
            {
                var mainForm = System.Windows.Forms.Application.OpenForms.OfType<FrmMain>().FirstOrDefault();
                if (mainForm == null) return;

                if (mainForm.lblProgressStatus.InvokeRequired)
                {
                    mainForm.lblProgressStatus.Invoke(new Action(() => ActionStatus(progressBarLabel)));
                    return;
                }

                if (_isClosing) return;
                mainForm.lblProgressStatus.Text = progressBarLabel;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Replaces the designer's CenterParent start position by centring on the working area of
        /// the screen holding the form, with integer division. Example: a 1920x1040 area at (0, 0)
        /// and a 600x500 form give (660, 270). Maximised or minimised forms are left where they
        /// are.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (this.WindowState != FormWindowState.Normal) return;

            this.StartPosition = FormStartPosition.Manual;
            var area = Screen.FromControl(this).WorkingArea;
            this.Location = new Point(area.Left + (area.Width - this.Width) / 2, area.Top + (area.Height - this.Height) / 2);
        }

        protected override void Dispose(bool disposing)
        {
            // components owns _searchTimer, which InitializeComponent created with that container,
            // so disposing it disposes the timer too.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: search panel at the top, tree filling the middle and a bottom bar
        /// whose three-column table holds the info label, Ok and Cancel. The tree is added first,
        /// so it is docked last and fills the space left by the other two panels. Ok starts
        /// disabled and is the AcceptButton, and the timer's 500 ms interval sets the search
        /// debounce.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SearchPanel = new System.Windows.Forms.Panel();
            this.SearchLabel = new System.Windows.Forms.Label();
            this.SearchTextBox = new System.Windows.Forms.TextBox();
            this.ItemsTreeView = new System.Windows.Forms.TreeView();
            this.BottomPanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.CancelButton = new System.Windows.Forms.Button();
            this.OkButton = new System.Windows.Forms.Button();
            this.InfoLabel = new System.Windows.Forms.Label();
            this._searchTimer = new System.Windows.Forms.Timer(this.components);
            this.SearchPanel.SuspendLayout();
            this.BottomPanel.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // SearchPanel
            // 
            this.SearchPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(242)))), ((int)(((byte)(244)))));
            this.SearchPanel.Controls.Add(this.SearchLabel);
            this.SearchPanel.Controls.Add(this.SearchTextBox);
            this.SearchPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.SearchPanel.Font = new System.Drawing.Font("Vazir", 9.2F);
            this.SearchPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(46)))), ((int)(((byte)(53)))));
            this.SearchPanel.Location = new System.Drawing.Point(0, 0);
            this.SearchPanel.Name = "SearchPanel";
            this.SearchPanel.Size = new System.Drawing.Size(584, 50);
            this.SearchPanel.TabIndex = 0;
            // 
            // SearchLabel
            // 
            this.SearchLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.SearchLabel.AutoSize = true;
            this.SearchLabel.BackColor = System.Drawing.Color.Transparent;
            this.SearchLabel.Font = new System.Drawing.Font("Vazir", 9.2F);
            this.SearchLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(46)))), ((int)(((byte)(53)))));
            this.SearchLabel.Location = new System.Drawing.Point(518, 12);
            this.SearchLabel.Name = "SearchLabel";
            this.SearchLabel.Size = new System.Drawing.Size(54, 22);
            this.SearchLabel.TabIndex = 0;
            this.SearchLabel.Text = "جستجو:";
            // 
            // SearchTextBox
            // 
            this.SearchTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.SearchTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.SearchTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.SearchTextBox.Font = new System.Drawing.Font("Vazir", 9.2F);
            this.SearchTextBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(46)))), ((int)(((byte)(53)))));
            this.SearchTextBox.Location = new System.Drawing.Point(12, 12);
            this.SearchTextBox.Name = "SearchTextBox";
            this.SearchTextBox.PlaceholderText = "کد یا نام حساب را تایپ کنید";
            this.SearchTextBox.Size = new System.Drawing.Size(500, 22);
            this.SearchTextBox.TabIndex = 1;
            // 
            // ItemsTreeView
            // 
            this.ItemsTreeView.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(242)))), ((int)(((byte)(244)))));
            this.ItemsTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ItemsTreeView.Font = new System.Drawing.Font("Vazir", 9.2F);
            this.ItemsTreeView.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(46)))), ((int)(((byte)(53)))));
            this.ItemsTreeView.FullRowSelect = true;
            this.ItemsTreeView.HideSelection = false;
            this.ItemsTreeView.Indent = 25;
            this.ItemsTreeView.ItemHeight = 26;
            this.ItemsTreeView.Location = new System.Drawing.Point(0, 50);
            this.ItemsTreeView.Name = "ItemsTreeView";
            this.ItemsTreeView.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ItemsTreeView.RightToLeftLayout = true;
            this.ItemsTreeView.Size = new System.Drawing.Size(584, 366);
            this.ItemsTreeView.TabIndex = 1;
            // 
            // BottomPanel
            // 
            this.BottomPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(242)))), ((int)(((byte)(244)))));
            this.BottomPanel.Controls.Add(this.tableLayoutPanel2);
            this.BottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BottomPanel.Font = new System.Drawing.Font("Vazir", 9.2F);
            this.BottomPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(46)))), ((int)(((byte)(53)))));
            this.BottomPanel.Location = new System.Drawing.Point(0, 416);
            this.BottomPanel.Name = "BottomPanel";
            this.BottomPanel.Size = new System.Drawing.Size(584, 45);
            this.BottomPanel.TabIndex = 2;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(242)))), ((int)(((byte)(244)))));
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel2.Controls.Add(this.CancelButton, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.OkButton, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.InfoLabel, 0, 0);
            this.tableLayoutPanel2.Font = new System.Drawing.Font("Vazir", 9.2F);
            this.tableLayoutPanel2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(46)))), ((int)(((byte)(53)))));
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 6);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(578, 34);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // CancelButton
            // 
            this.CancelButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(203)))), ((int)(((byte)(216)))));
            this.CancelButton.FlatAppearance.BorderSize = 0;
            this.CancelButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(118)))), ((int)(((byte)(146)))));
            this.CancelButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(12)))), ((int)(((byte)(138)))), ((int)(((byte)(166)))));
            this.CancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CancelButton.Font = new System.Drawing.Font("Vazir", 9.2F);
            this.CancelButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(46)))), ((int)(((byte)(53)))));
            this.CancelButton.Location = new System.Drawing.Point(7, 3);
            this.CancelButton.Name = "CancelButton";
            this.CancelButton.Size = new System.Drawing.Size(70, 27);
            this.CancelButton.TabIndex = 1;
            this.CancelButton.Text = "لغو";
            this.CancelButton.UseVisualStyleBackColor = false;
            // 
            // OkButton
            // 
            this.OkButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(203)))), ((int)(((byte)(216)))));
            this.OkButton.Enabled = false;
            this.OkButton.FlatAppearance.BorderSize = 0;
            this.OkButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(118)))), ((int)(((byte)(146)))));
            this.OkButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(12)))), ((int)(((byte)(138)))), ((int)(((byte)(166)))));
            this.OkButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.OkButton.Font = new System.Drawing.Font("Vazir", 9.2F);
            this.OkButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(46)))), ((int)(((byte)(53)))));
            this.OkButton.Location = new System.Drawing.Point(87, 3);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(100, 27);
            this.OkButton.TabIndex = 0;
            this.OkButton.Text = "تایید";
            this.OkButton.UseVisualStyleBackColor = false;
            // 
            // InfoLabel
            // 
            this.InfoLabel.AutoSize = true;
            this.InfoLabel.BackColor = System.Drawing.Color.Transparent;
            this.InfoLabel.Font = new System.Drawing.Font("Vazir", 9.2F);
            this.InfoLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(46)))), ((int)(((byte)(53)))));
            this.InfoLabel.Location = new System.Drawing.Point(337, 3);
            this.InfoLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.InfoLabel.Name = "InfoLabel";
            this.InfoLabel.Size = new System.Drawing.Size(238, 22);
            this.InfoLabel.TabIndex = 3;
            this.InfoLabel.Text = "انتخاب یک حساب";
            this.InfoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _searchTimer
            // 
            this._searchTimer.Interval = 500;
            // 
            // FrmFloatAccountSelector
            // 
            this.AcceptButton = this.OkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(584, 461);
            this.Controls.Add(this.ItemsTreeView);
            this.Controls.Add(this.SearchPanel);
            this.Controls.Add(this.BottomPanel);
            this.MinimumFormSize = new System.Drawing.Size(600, 500);
            this.MinimumSize = new System.Drawing.Size(600, 500);
            this.Name = "FrmFloatAccountSelector";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "انتخاب حساب";
            this.SearchPanel.ResumeLayout(false);
            this.SearchPanel.PerformLayout();
            this.BottomPanel.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Starts the data load without awaiting it inside the event handler, handing the task to
        /// EventHandlerExtensions.RunSafe; the flag checks mirror the guard at the top of
        /// PreLoadHelperDataAsync.
        /// </summary>
        private void SelectAccountForm_Load(object? s, EventArgs e)
        {
            if (!_dataLoaded && !_isLoadingData && !_isClosing)
            {
                EventHandlerExtensions.RunSafe(PreLoadHelperDataAsync, nameof(PreLoadHelperDataAsync));
            }
        }

        private void SelectAccountForm_Shown(object? s, EventArgs e)
        {
            SearchTextBox?.Focus();
        }

        /// <summary>
        /// Escape anywhere on the form closes it with DialogResult.Cancel.
        /// </summary>
        private void FrmSelectItem_KeyDown(object? s, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        /// <summary>
        /// Cancelling the token makes a running load throw OperationCanceledException, and
        /// _isClosing stops its finally block and the status helpers from touching the controls.
        /// </summary>
        private void FrmSelectItem_FormClosing(object s, FormClosingEventArgs e)
        { 
            _cancellationTokenSource.Cancel(); 
            _isClosing = true;
        }

        /// <summary>
        /// Enter in the search box takes the first account in tree order, selects it, fills the
        /// stored fields through ItemsTreeView_AfterSelect and then runs the Ok logic, which closes
        /// with OK. If the tree holds only headers, nothing happens.
        /// </summary>
        private void SearchTextBox_KeyDown(object? s, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && ItemsTreeView.Nodes.Count > 0)
            {
                var firstAccount = FindFirstAccountNode(ItemsTreeView.Nodes);
                if (firstAccount != null)
                {
                    ItemsTreeView.SelectedNode = firstAccount;
                    ItemsTreeView_AfterSelect(this, new TreeViewEventArgs(firstAccount));
                    OkButton_Click(this!, new EventArgs());
                }
            }
        }

        // Helper method to find the first account node in the tree
        private TreeNode? FindFirstAccountNode(TreeNodeCollection nodes)
        {
            // Pre-order depth-first search with an explicit stack; children are pushed in reverse
            // so the first child is popped first, matching the top-to-bottom order on screen.
            // Example: roots [A, B], where A holds account a1; A is popped, a1 is pushed and
            // popped, and a1 is returned before B is looked at. Returns null when no node carries
            // a FloatAccounts.
            var queue = new Stack<TreeNode>();

            // Add all root nodes to the stack in reverse order for depth-first search
            for (int i = nodes.Count - 1; i >= 0; i--)
            {
                queue.Push(nodes[i]);
            }

            while (queue.Count > 0)
            {
                var node = queue.Pop();

                // Check if this node is an account
                if (node.Tag is FloatAccounts)
                {
                    return node;
                }

                // Add child nodes to the stack in reverse order
                for (int i = node.Nodes.Count - 1; i >= 0; i--)
                {
                    queue.Push(node.Nodes[i]);
                }
            }

            return null;
        }
    }
}
