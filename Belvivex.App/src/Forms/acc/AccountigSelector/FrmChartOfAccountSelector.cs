/*
 * Implements a modal picker that loads active chart-of-accounts rows through the DBContext,
 * arranges them into a TreeView by ParentId, and returns the chosen account through SelectedId,
 * SelectedTitle, SelectedCode and SelectedData with DialogResult.OK. Loading starts from the Load
 * event. It is kept to a single run by the _isInitialized, _isDragging and _isDisposed flags plus
 * a one-slot semaphore. When allowed levels are given, it also walks up the ParentId links so
 * every matching account keeps its ancestors in the tree. Typing in the search box restarts a 500
 * ms timer, and each Tick filters the in-memory list and rebuilds a highlighted tree. Status text
 * is pushed to the main form's progress bar and label whenever such a form is open.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;

namespace Belvivex.App.Forms.acc.AccountigSelector
{
    /// <summary>
    /// Dialog form built on BaseForm. Callers read the Selected* properties after the dialog
    /// returns DialogResult.OK.
    /// </summary>
    public class FrmChartOfAccountSelector : BaseForm
    {
        /// <summary>
        /// Every database query in this form goes through this context. The constructor rejects
        /// null.
        /// </summary>
        private readonly DBContext _context;
        /// <summary>
        /// Optional predicate composed into the level-matched query before it runs. Because it is
        /// an expression, EF translates it into SQL rather than running it in memory. Parent
        /// lookups use the unfiltered base query, so ancestors are fetched even when they fail this
        /// predicate.
        /// </summary>
        private readonly Expression<Func<ChartOfAccounts, bool>>? _customFilter;
        /// <summary>
        /// Becomes true only at the end of a load that gets past all early returns and exceptions.
        /// Once true, it blocks any further call to LoadAccountsAsync.
        /// </summary>
        private bool _isInitialized = false;
        /// <summary>
        /// True while LoadAccountsAsync is running and cleared in its finally block. It serves as a
        /// re-entry guard next to the semaphore.
        /// </summary>
        private bool _isDragging = false;
        /// <summary>
        /// Set when the form is closing. Progress and focus code checks it before touching
        /// controls.
        /// </summary>
        private bool _isDisposed = false;
        /// <summary>
        /// Null or empty means there is no level filter and every account is selectable. Otherwise
        /// it holds the Level values a user may pick.
        /// </summary>
        private List<int>? _allowedLevels;
        /// <summary>
        /// Every loaded account, ordered by Code. It is the single source for BuildTree and
        /// PerformSearch, and it stays null until a load reaches the assignment.
        /// </summary>
        private List<ChartOfAccounts>? _allAccounts;
        /// <summary>
        /// Id lookup rebuilt after each load with ToDictionary, which throws if two loaded rows
        /// share an Id.
        /// </summary>
        private Dictionary<long, ChartOfAccounts> _accountDict = new Dictionary<long, ChartOfAccounts>();

        private System.ComponentModel.IContainer? components;
        private TreeView treeView = null!;
        private TextBox txtSearch = null!;
        private Button btnSelect = null!;
        private Button btnCancel = null!;
        private Label lblDescription = null!;
        private Label lbl_Search = null!;
        private Panel panelControls = null!;
        private Panel panelBottom = null!;

        // یک نمونه جدید از تایمر جستجو
        private System.Windows.Forms.Timer searchTimer = null!;

        /// <summary>
        /// Zero means nothing selectable has been chosen yet. BtnOk_Click refuses to close while it
        /// is zero.
        /// </summary>
        public long SelectedId { get; private set; }
        public string SelectedTitle { get; private set; } = string.Empty;
        public string SelectedCode { get; private set; } = string.Empty;
        /// <summary>
        /// Holds the selected ChartOfAccounts instance typed as object, so callers must cast it
        /// back.
        /// </summary>
        public object? SelectedData { get; private set; }

        // سازنده
        public FrmChartOfAccountSelector(DBContext context)
            : this(context, null, null) { }

        /// <summary>
        /// Restricts selection to the listed levels. Passing null behaves like the parameterless
        /// constructor.
        /// </summary>
        public FrmChartOfAccountSelector(DBContext context, List<int>? allowedLevels)
            : this(context, allowedLevels, null) { }

        /// <summary>
        /// Wraps a single level into a one-element list. For example, passing 3 allows only level-3
        /// accounts to be picked.
        /// </summary>
        public FrmChartOfAccountSelector(DBContext context, int allowedLevel)
            : this(context, new List<int> { allowedLevel }, null) { }


        // سازنده کامل
        public FrmChartOfAccountSelector(
            DBContext context,
            List<int>? allowedLevels,
            Expression<Func<ChartOfAccounts, bool>>? customFilter)
        {
            // Fails fast, before any control exists, when no context is supplied.
            _context = context ?? throw new ArgumentNullException(nameof(context));
            _allowedLevels = allowedLevels;
            _customFilter = customFilter;

            // Must run before InitializeEvents, because that method subscribes to controls this
            // call creates.
            InitializeComponent();
            // قرار دادن زمان تأخیر در سازنده
            if (searchTimer != null)
            {
                // Debounce delay between the last keystroke and the search.
                searchTimer.Interval = 500; // 500 میلی ثانیه
            }
            // Wires the control and form events. The search and selection flows all start from
            // these handlers.
            InitializeEvents();
            // The Load event is what triggers the database load.
            this.Load += FrmChartOfAccountSelector_Load;
        }

        // ایجاد یک Semaphore برای همگام سازی دسترسی به بانک داده
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);

        // ایجاد یک CancellationTokenSource برای کنترل لغو عملیات 
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();


        /// <summary>
        /// Subscribes every handler used by the form. Each handler is attached once, because this
        /// is called once from the constructor.
        /// </summary>
        private void InitializeEvents()
        {
            txtSearch.TextChanged += TxtSearch_TextChanged;
            btnSelect.Click += BtnOk_Click;
            btnCancel.Click += BtnCancel_Click;
            // Subscribe to the Tick event of the search timer
            searchTimer.Tick += new EventHandler(SearchTimer_Tick);
            // Shown fires after Load, so focus is requested again once the window is visible.
            this.Shown += FrmChartOfAccountSelector_Shown;

            if (treeView != null)
            {
                treeView.AfterSelect += TreeView_AfterSelect;
                treeView.NodeMouseDoubleClick += TreeView_NodeMouseDoubleClick;
                treeView.KeyDown += TreeView_KeyDown;
            }

            // Form-level key handling, used for closing with Escape.
            this.KeyDown += FrmChartOfAccountSelector_KeyDown;
            // Closing cancels any in-flight queries and releases the synchronization objects.
            this.FormClosing += FrmChartOfAccountSelector_FormClosing;


        }

        // متد بستن فرم با دکمه Esc
        private void FrmChartOfAccountSelector_KeyDown(object? sender, KeyEventArgs e)
        {
            // Escape closes the dialog with DialogResult.Cancel and leaves the Selected*
            // properties untouched.
            if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        /// متد لود تمام رکوردهای جدول با کمک الگوریتم ترتیبی

        private async Task LoadAccountsAsync()
        {
            // Returns at once if a load is running, already finished, or the form is closing.
            if (_isDragging || _isInitialized || _isDisposed)
                return;

            // WaitAsync(0) does not wait. When another load holds the single slot, it returns
            // false and this call simply returns.
            if (!await _semaphore.WaitAsync(0))
                return; // فرم قبلاً در حال بارگذاری است


            try
            {
                // Set inside the try so the finally block always clears it, even after a
                // cancellation or an error.
                _isDragging = true;
                if (_cancellationTokenSource.Token.IsCancellationRequested)
                    return;


                ShowProgress(true, "در حال بارگذاری اطلاعات از دیتابیس...");
                this.Cursor = Cursors.WaitCursor;
                if (lblDescription != null)
                {
                    lblDescription.Text = "در حال بارگذاری اطلاعات از دیتابیس...";
                }
                CancellationToken cancellationToken = _cancellationTokenSource.Token;

                // Projection that reads only the listed columns of active rows. Both the level
                // query and the parent lookups build on it.
                IQueryable<ChartOfAccounts> baseQuery = _context.ChartOfAccounts
                    .Where(x => x.IsActive)
                    .Select(x => new ChartOfAccounts
                    {
                        Id = x.Id,
                        Code = x.Code,
                        Name = x.Name,
                        Level = x.Level,
                        ParentId = x.ParentId,
                        Description = x.Description,
                        IsActive = x.IsActive,
                        FullPath = x.FullPath
                    });
                // The custom filter is layered onto this copy only. baseQuery stays unfiltered so
                // ancestor rows can still be fetched.
                IQueryable<ChartOfAccounts> query = baseQuery;

                // لود کردن تمام سطوح مجاز و سطوح والد
                List<ChartOfAccounts> filteredByLevels;

                // The custom filter applies in both branches below: to the level-matched rows, or
                // to the full list when there is no level filter.
                if (_customFilter != null)
                {
                    // اعمال فیلتر جستجوی سفارشی
                    query = query.Where(_customFilter);
                }

                // With allowed levels, loading takes three steps: fetch the rows at those levels,
                // collect their ancestor Ids, then reload full rows for the union.
                if (_allowedLevels != null && _allowedLevels.Any())
                {

                    // محاسبه تمام والدهای مورد نیاز بصورت الگم ترتیبی
                    UpdateLoadingUI("در حال محاسبه سطوح مورد نیاز...");
                    // The list is wrapped so EF can translate Contains into an SQL IN over the
                    // allowed levels.
                    var levelDataForRoots = new { levels = _allowedLevels.ToList() };

                    // لود همه حساب‌های سطوح مجاز
                    filteredByLevels = await query
                        .Where(x => levelDataForRoots.levels.Contains(x.Level))
                        .ToListAsync(cancellationToken);

                    // Stops quietly if the form started closing while the query ran.
                    if (cancellationToken.IsCancellationRequested)
                        return;

                    // No account matches the levels. An empty tree is shown with a message, and
                    // the method returns before _isInitialized is set.
                    if (!filteredByLevels.Any())
                    {
                        _allAccounts = new List<ChartOfAccounts>();
                        _accountDict = new Dictionary<long, ChartOfAccounts>();
                        BuildTree();
                        if (lblDescription != null)
                        {
                            lblDescription.Text = "هیچ حسابی با سطوح مشخص شده یافت نشد";
                        }
                        ShowProgress(false, "آماده");
                        return;
                    }

                    UpdateLoadingUI($"در حال بارگذاری {filteredByLevels.Count} حساب و محاسبه والدها...");

                    // شناسایی تمام والدهای مورد نیاز
                    var allRequiredIds = filteredByLevels.Select(a => a.Id).ToHashSet();
                    // Example: a level-3 account with ParentId 20, where 20 has ParentId 5 and 5
                    // has no parent, yields {20, 5}.
                    var parentIdsToFetch = await CollectParentIdsAsync(baseQuery, filteredByLevels, cancellationToken);

                    // والدهای مورد نیاز بصورت الگم ترتیبی
                    allRequiredIds.UnionWith(parentIdsToFetch);




                    // The count shown here includes both the matched accounts and their ancestors.
                    UpdateLoadingUI($"در حال بارگذاری {allRequiredIds.Count} حساب کل...");

                    // 2. لود کردن تمام رکوردها (سطوح مجاز + والدهای مورد نیاز)
                    _allAccounts = await baseQuery
                        .Where(x => allRequiredIds.Contains(x.Id))
                        .ToListAsync(cancellationToken);
                }
                else
                {
                    // در صورت عدم وجود فیلتر سطوح، تمام رکوردها
                    UpdateLoadingUI("در حال بارگذاری تمام حسابها...");
                    // Without a level filter, every active account that passes the custom filter
                    // is loaded in one query.
                    _allAccounts = await query.ToListAsync(cancellationToken);
                }

                // مرتب سازی نهایی
                _allAccounts = _allAccounts
                    .OrderBy(x => x.Code, new DashSeparatedNumberComparer())
                    .ToList();

                // ایجاد دیکشنری برای دسترسی سریع
                _accountDict = _allAccounts.ToDictionary(x => x.Id);

                // Checked after sorting, so nothing is drawn if closing began during the last
                // query.
                if (cancellationToken.IsCancellationRequested)
                    return;

                // Status update shown before the potentially long tree build.
                UpdateLoadingUI($"در حال ساخت درخت حسابها ...");


                // ساخت درخت
                BuildTree();

                // نمایش نتیجه در توضیحات
                if (lblDescription != null)
                {
                    // Appends the allowed levels to the count text. For levels {3, 4} this
                    // produces a suffix listing "3, 4".
                    var levelInfo = _allowedLevels != null && _allowedLevels.Any()
                        ? $" (سطوح مجاز: {string.Join(", ", _allowedLevels)})"
                        : "";

                    lblDescription.Text = $"✓ تعداد حسابها: {_allAccounts?.Count ?? 0}{levelInfo}";
                    lblDescription.BackColor = App.Dtos.Session.CurrentTheme.SuccessBackColor;
                }

                // انتخاب اولین نود و نمایش آن
                if (treeView?.Nodes.Count > 0)
                {
                    // Selecting the first root raises AfterSelect. That sets the Selected*
                    // properties only if the root's level is selectable.
                    treeView.SelectedNode = treeView.Nodes[0];
                    treeView.SelectedNode.EnsureVisible();
                }

                // focus به فیلد جستجو
                if (txtSearch != null && !_isDisposed)
                {
                    // The search box is enabled only after data exists to search.
                    txtSearch.Enabled = true;
                }

                if (txtSearch != null && !_isDisposed)
                {
                    txtSearch.Focus();
                }


                // Marks the load as complete. This blocks later calls and lets the finally block
                // move focus to the search box.
                _isInitialized = true;
                this.ShowProgress(false, $"تعداد حسابها: {_allAccounts?.Count ?? 0}");
            }
            catch (OperationCanceledException)
            {
                // Cancellation comes from closing the form. Only the status is reset, with no
                // message box.
                ShowProgress(false, "عملیات لغو شد");
                return; // لغو عملیات
            }
            catch (Exception ex)
            {
                // Errors are shown both in the description label and in a message box.
                // _isInitialized stays false.
                if (lblDescription != null)
                {
                    lblDescription.Text = $"✗ خطا: {ex.Message}";
                    lblDescription.BackColor = App.Dtos.Session.CurrentTheme.DangerBackColor;
                }
                ShowProgress(false, "خطا در بارگذاری");

                CustomMessageBox.Show($@"خطا در بارگذاری اطلاعات از دیتابیس
خطای سیستمی: 
{ex.Message}",
                    "خطا در بارگذاری داده ها",
                     MessageBoxButtons.OK,
                     MessageBoxIcon.Error);
            }
            finally
            {
                // Runs on every exit path, including the early returns above, so the flag and
                // cursor are always restored.
                _isDragging = false;
                this.Cursor = Cursors.Default;

                // فعال سازی مجدد ورودی
                if (txtSearch != null && !_isDisposed && _isInitialized)
                {
                    txtSearch.Focus();
                }

                // Frees the slot taken by WaitAsync(0). The returned previous count is discarded.
                _ = _semaphore.Release();
            }
        }

        // پیدا کردن تمام والدهای مورد نیاز بصورت دسته‌ای
        private async Task<HashSet<long>> CollectParentIdsAsync(
            IQueryable<ChartOfAccounts> query,
            List<ChartOfAccounts> accounts,
            CancellationToken cancellationToken = default)
        {
            // Breadth-first walk up the ParentId chain. It collects the Id of every ancestor that
            // exists in the queried set.
            var parentIdsToFetch = new HashSet<long>();
            // Seeded with the direct parents of the matched accounts. Each dequeued round is
            // looked up in batches.
            var queue = new Queue<long?>();

            // اضافه کردن تمام والدها به صف
            foreach (var account in accounts)
            {
                if (account.ParentId.HasValue)
                    queue.Enqueue(account.ParentId.Value);
            }


            // لود کردن والدهای مورد نیاز بصورت الگم ترتیبی
            while (queue.Count > 0)
            {
                // Throws OperationCanceledException, which LoadAccountsAsync catches as a
                // cancellation.
                cancellationToken.ThrowIfCancellationRequested();
                // A batch holds at most 100 Ids, which keeps each IN list bounded. For example,
                // 250 pending parents are queried as 100, 100 and 50.
                var batchParentIds = new List<long>();

                // گرفتن 100تایی از والدهای لازم
                while (queue.Count > 0 && batchParentIds.Count < 100)
                {
                    var parentId = queue.Dequeue();
                    // Skips Ids already fetched. A duplicate still waiting in the queue only
                    // repeats a value inside one IN list.
                    if (parentId.HasValue && !parentIdsToFetch.Contains(parentId.Value))
                    {
                        batchParentIds.Add(parentId.Value);
                    }
                }

                if (batchParentIds.Any())
                {
                    // Only Id and ParentId are read here. A parent missing from the query's active
                    // rows is not returned, so the walk stops on that branch.
                    var parents = await query
                        .Where(x => batchParentIds.Contains(x.Id))
                        .Select(x => new { x.Id, x.ParentId })
                        .ToListAsync(cancellationToken);

                    foreach (var parent in parents)
                    {
                        // Recording the Id before enqueuing its parent means each Id is fetched at
                        // most once. This makes the loop terminate even on circular ParentId
                        // links.
                        parentIdsToFetch.Add(parent.Id);


                        // افزودن والدهای این والد به صف
                        if (parent.ParentId.HasValue && !parentIdsToFetch.Contains(parent.ParentId.Value))
                        {
                            queue.Enqueue(parent.ParentId.Value);
                        }
                    }
                }
            }

            // Returns ancestor Ids only. The caller merges them with the matched account Ids.
            return parentIdsToFetch;
        }

        // متد ساخت درخت حسابها

        private void BuildTree()
        {
            // Nothing is drawn before a load has filled _allAccounts.
            if (_allAccounts == null || treeView == null)
                return;

            // Theme colors are reapplied on every rebuild, so a theme change shows after the next
            // search or load.
            treeView.BackColor = App.Dtos.Session.CurrentTheme.ControlBackgroundColor;
            treeView.ForeColor = App.Dtos.Session.CurrentTheme.TextPrimaryColor;
            // BeginUpdate suspends repainting until EndUpdate, so adding many nodes does not
            // redraw each time.
            treeView.BeginUpdate();
            treeView.Nodes.Clear();

            // ریشه های اصلی (سطح 1 و بدون والد)
            var roots = _allAccounts
                .Where(x => x.Level == 1 && x.ParentId == null)
                .OrderBy(x => x.Code, new DashSeparatedNumberComparer());

            foreach (var root in roots)
            {
                var node = CreateTreeNode(root);
                treeView.Nodes.Add(node);
                // Recursion adds all descendants under the new node, depth first.
                BuildChildren(node, root.Id);
            }

            // The whole tree is shown expanded after every rebuild.
            treeView.ExpandAll();
            treeView.EndUpdate();
        }

        /// <summary>
        /// Each call scans the entire list for rows whose ParentId equals parentId. Building the
        /// tree therefore costs one full scan per node.
        /// </summary>
        private void BuildChildren(TreeNode parentNode, long parentId)
        {
            if (_allAccounts == null)
                return;

            var children = _allAccounts
                .Where(x => x.ParentId == parentId)
                .OrderBy(x => x.Code, new DashSeparatedNumberComparer())
                .ToList();

            foreach (var child in children)
            {
                var node = CreateTreeNode(child);
                parentNode.Nodes.Add(node);
                BuildChildren(node, child.Id);
            }
        }

        /// <summary>
        /// The account is stored in Tag, which the selection handlers and HighlightSearchResults
        /// read back.
        /// </summary>
        private TreeNode CreateTreeNode(ChartOfAccounts account)
        {
            var node = new TreeNode($"{account.Code} - {account.Name}")
            {
                Tag = account,
                ForeColor = GetLevelColor(account)  //پیدا کردن رنگ پیش فرض سطح گره
            };

            // Level 3 uses the normal font, and every other level uses the big bold font.
            node.NodeFont = (account.Level == 3 ? App.Dtos.Session.FontNormal : App.Dtos.Session.FontBigBold);

            if (!string.IsNullOrEmpty(account.Description))
            {
                node.ToolTipText = account.Description;
            }

            return node;
        }
        /// <summary>
        /// Levels 1 and 2 get the accent color, and deeper levels get the primary text color.
        /// </summary>
        private Color GetLevelColor(ChartOfAccounts account)
        {
            ThemeSettings theme = App.Dtos.Session.CurrentTheme;
            if (account.Level <= 2)
            {
                return theme.AccentColor;
            }
            else
            {
                return theme.TextPrimaryColor;
            }
        }

        /// <summary>
        /// True when no levels are configured or the account's Level is in the list. For example,
        /// with allowed {3}, a level-2 account returns false.
        /// </summary>
        private bool IsAccountSelectable(ChartOfAccounts account)
        {
            return _allowedLevels == null ? true
                : _allowedLevels == null || !_allowedLevels.Any() || _allowedLevels.Contains(account.Level);
        }



        /// <summary>
        /// Searches the already loaded list in memory, without querying the database again.
        /// </summary>
        private void PerformSearch()
        {
            if (txtSearch == null || treeView == null || _allAccounts == null)
                return;

            // Blank or whitespace text restores the full tree and the total count.
            if (string.IsNullOrWhiteSpace(txtSearch.Text))
            {
                BuildTree();

                if (lblDescription != null)
                {
                    lblDescription.Text = $"تعداد حسابها: {_allAccounts?.Count ?? 0}";
                    lblDescription.BackColor = App.Dtos.Session.CurrentTheme.SuccessBackColor;
                }
                return;
            }
            try
            {
                // The trimmed text is matched with string.Contains, which is ordinal and
                // case-sensitive.
                var searchText = txtSearch.Text.Trim();
                Cursor = Cursors.WaitCursor;

                // 1. پیدا کردن حساب‌هایی که شامل رشته هستند
                var matchingAccounts = _allAccounts
                    .Where(x => x.Code.Contains(searchText) ||
                               x.Name.Contains(searchText) ||
                               (x.Description != null && x.Description.Contains(searchText)))
                    .ToList();

                treeView.BeginUpdate();
                treeView.Nodes.Clear();
                treeView.BackColor = App.Dtos.Session.CurrentTheme.ControlBackgroundColor;
                treeView.ForeColor = App.Dtos.Session.CurrentTheme.TextPrimaryColor;

                // No match leaves an empty tree. EndUpdate is called here because this path
                // returns before the later call.
                if (!matchingAccounts.Any())
                {
                    if (lblDescription != null)
                    {
                        lblDescription.Text = "✗ هیچ حسابی با این جستجو یافت نشد";
                        lblDescription.BackColor = App.Dtos.Session.CurrentTheme.DangerBackColor;
                    }
                    treeView.EndUpdate();
                    return;
                }

                // 2. پیدا کردن والدین هر حساب تا ریشه (نیازی به چک کردن سطح نیست)
                var allNodesToShow = new HashSet<long>();

                foreach (var account in matchingAccounts)
                {
                    // Example: a match with ParentId 20, where 20 has ParentId 5 and 5 has no
                    // parent, adds 20 and then 5.
                    var currentParentId = account.ParentId;

                    // بالا رفتن تا ریشه (با چک null)
                    while (currentParentId.HasValue)
                    {
                        if (!allNodesToShow.Contains(currentParentId.Value))
                        {
                            allNodesToShow.Add(currentParentId.Value);
                        }

                        // پیدا کردن والد
                        var parent = _allAccounts.FirstOrDefault(a => a.Id == currentParentId.Value);
                        if (parent == null)
                            break;

                        currentParentId = parent.ParentId;
                    }
                }

                // 3. اضافه کردن خود نودهای جستجو شده
                matchingAccounts.Select(x => x.Id).ToList().ForEach(id =>
                    allNodesToShow.Add(id));

                // 4. ساخت درخت فقط از نودهای مجاز
                var roots = _allAccounts
                    .Where(x => x.Level == 1 && x.ParentId == null && allNodesToShow.Contains(x.Id))  //ریشه اصلی
                    .OrderBy(x => x.Code, new DashSeparatedNumberComparer());

                foreach (var root in roots)
                {
                    var node = CreateTreeNode(root);
                    treeView.Nodes.Add(node);
                    BuildFilteredChildren(node, root.Id, allNodesToShow);
                }

                treeView.ExpandAll();

                // 5. هایلایت کردن نودهای مطابق جستجو
                HighlightSearchResults(treeView.Nodes, searchText);

                treeView.EndUpdate();

                // محاسبه تعداد قابل انتخاب (علاوه بر نمایش همه)
                var selectableCount = _allowedLevels != null && _allowedLevels.Any()
                    ? matchingAccounts.Where(a => _allowedLevels.Contains(a.Level)).Count()
                    : matchingAccounts.Count;

                // نمایش نتیجه
                if (lblDescription != null)
                {
                    lblDescription.Text = $"✓ {selectableCount} حساب قابل انتخاب از {matchingAccounts.Count} حساب یافت شده";
                    lblDescription.BackColor = App.Dtos.Session.CurrentTheme.SuccessBackColor;
                }
            }
            catch (Exception ex)
            {
                // Search errors only update the label. The tree may be left partly rebuilt.
                if (lblDescription != null)
                {
                    lblDescription.Text = $"⚠ خطا در جستجو: {ex.Message}";
                    lblDescription.BackColor = App.Dtos.Session.CurrentTheme.DangerBackColor;
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        // متد ساخت درخت فیلتر شده
        private void BuildFilteredChildren(TreeNode parentNode, long parentId, HashSet<long> allowedNodes)
        {
            // Same recursion as BuildChildren, but children outside allowedNodes are skipped with
            // all their subtrees.
            if (_allAccounts == null)
                return;

            var children = _allAccounts
                .Where(x => x.ParentId == parentId &&
                            allowedNodes.Contains(x.Id))
                .OrderBy(x => x.Code, new DashSeparatedNumberComparer())
                .ToList();

            foreach (var child in children)
            {
                var node = CreateTreeNode(child);
                parentNode.Nodes.Add(node);
                BuildFilteredChildren(node, child.Id, allowedNodes);
            }
        }

        // متد هایلایت کردن نتایج بسته به مطابقت
        private void HighlightSearchResults(TreeNodeCollection nodes, string searchText)
        {
            // Walks the tree recursively. Nodes whose text contains the search string ignoring
            // case get the warning background, and the rest get default colors.
            var theme = App.Dtos.Session.CurrentTheme;

            foreach (TreeNode node in nodes)
            {
                // Uses OrdinalIgnoreCase, unlike the case-sensitive matching in PerformSearch.
                if (node.Text.Contains(searchText, StringComparison.OrdinalIgnoreCase))
                {
                    node.BackColor = theme.WarningBackColor;
                    node.ForeColor = theme.TextPrimaryColor;
                }
                else
                {
                    // Non-matching nodes get the normal background and their level color back,
                    // because CreateTreeNode's color may need restoring.
                    node.BackColor = theme.ControlBackgroundColor;

                    // رنگ بر اساس سطح
                    if (node.Tag is ChartOfAccounts account)
                    {
                        node.ForeColor = GetLevelColor(account);
                    }
                }

                if (node.Nodes.Count > 0)
                {
                    HighlightSearchResults(node.Nodes, searchText);
                }
            }
        }

        // متد بروزرسانی فیلد_حساب های فرم
        private void TreeView_AfterSelect(object? sender, TreeViewEventArgs e)
        {
            // Nodes without a ChartOfAccounts Tag are ignored.
            if (e.Node?.Tag is ChartOfAccounts account)
            {
                // A selectable account becomes the pending result and enables the select button.
                if (IsAccountSelectable(account))
                {
                    // فعال کردن دکمه انتخاب یا اجازه انتخاب
                    SelectedId = account.Id;
                    SelectedTitle = account.Name;
                    SelectedCode = account.Code;
                    SelectedData = account;
                    if (btnSelect != null)
                        btnSelect.Enabled = true;

                    if (lblDescription != null)
                    {
                        lblDescription.Text = $"✓ انتخاب شده: {account.Code} - {account.Name} (سطح: {account.Level})";
                        lblDescription.BackColor = App.Dtos.Session.CurrentTheme.SuccessBackColor;
                    }
                }
                else
                {
                    // غیرفعال کردن دکمه اگر سطح مجاز نیست
                    if (btnSelect != null)
                        btnSelect.Enabled = false;

                    if (lblDescription != null)
                    {
                        var allowedText = _allowedLevels != null && _allowedLevels.Any()
                            ? $"سطوح مجاز: {string.Join(", ", _allowedLevels)}"
                            : "هیچ سطحی مجاز نیست";
                        lblDescription.Text = $"✗ {allowedText}";
                        lblDescription.BackColor = App.Dtos.Session.CurrentTheme.DangerBackColor;
                    }
                }
            }
        }

        // متد انتخاب آیتم در نودهای درخت
        private void TreeView_NodeMouseDoubleClick(object? sender, TreeNodeMouseClickEventArgs e)
        {
            // A double-click on a selectable node commits it and closes with OK. Double-clicks on
            // other levels do nothing.
            if (e.Node?.Tag is ChartOfAccounts account && IsAccountSelectable(account))
            {
                SelectedId = account.Id;
                SelectedTitle = account.Name;
                SelectedCode = account.Code;
                SelectedData = account;
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        // انتخاب حساب با کلید Enter
        private void TreeView_KeyDown(object? sender, KeyEventArgs e)
        {
            // Enter on the tree commits the currently selected node under the same level rule as
            // double-click.
            if (e.KeyCode == Keys.Enter)
            {
                if (treeView?.SelectedNode?.Tag is ChartOfAccounts account && IsAccountSelectable(account))
                {
                    SelectedId = account.Id;
                    SelectedTitle = account.Name;
                    SelectedCode = account.Code;
                    SelectedData = account;
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        // بازیافت اطلاعات بارگذاری در فرم اصلی
        private void ShowProgress(bool show, string status = "")
        {
            // Drives the progress bar and label of the first open FrmMain. Calls from another
            // thread are re-run on that control's thread through Invoke. Any exception is
            // swallowed, so status display never breaks loading.
            try
            {
                var mainForm = Application.OpenForms.OfType<FrmMain>().FirstOrDefault();
                if (mainForm == null)
                    return;

                if (mainForm.mainProgressBar.InvokeRequired)
                {
                    mainForm.mainProgressBar.Invoke(new Action(() => ShowProgress(show, status)));
                }
                else
                {
                    // Skips updates once this form is closing.
                    if (_isDisposed) return;

                    mainForm.mainProgressBar.Visible = show;
                    mainForm.lblProgressStatus.Visible = show;

                    // Showing switches to a marquee with the given text. Hiding keeps the label
                    // text only when a non-empty status is passed.
                    if (show)
                    {
                        mainForm.mainProgressBar.Style = ProgressBarStyle.Marquee;
                        mainForm.lblProgressStatus.Text = status;
                    }
                    else if (!string.IsNullOrEmpty(status))
                    {
                        mainForm.lblProgressStatus.Text = status;
                    }
                }
            }
            catch
            {
                // در صورت بروز خطا، بدون متوقف شدن برنامه ادامه دهید
            }
        }

        // بازیافت متن بروز رسانی های لحظه ای
        private void UpdateLoadingUI(string message)
        {
            // Changes only the status label text, with the same FrmMain lookup, thread marshalling
            // and swallowed errors as ShowProgress.
            try
            {
                var mainForm = Application.OpenForms.OfType<FrmMain>().FirstOrDefault();
                if (mainForm == null)
                    return;

                if (mainForm.lblProgressStatus.InvokeRequired)
                {
                    mainForm.lblProgressStatus.Invoke(new Action(() => UpdateLoadingUI(message)));
                }
                else if (!_isDisposed)
                {
                    mainForm.lblProgressStatus.Text = message;
                }
            }
            catch
            {
                // در صورت بروز خطا، بدون متوقف شدن برنامه ادامه دهید
            }
        }

        // استاندارد سازی فرم در اجزا
        protected override void OnLoad(EventArgs e)
        {
            // base.OnLoad raises Load, which starts the data load before the window is positioned.
            base.OnLoad(e);

            // اگر پنجره در حالت عادی باشد، آن را به مرکز صفحه اصلی منتقل کن
            if (this.WindowState == FormWindowState.Normal)
            {
                // تنظیم موقعیت به مرکز صفحه اصلی
                this.StartPosition = FormStartPosition.Manual;

                // مرکز صفحه اصلی
                var mainScreen = Screen.FromControl(this).WorkingArea;

                // Centers on the working area of the screen holding the form. For example, a
                // 1920x1040 area at (0,0) with a 600x500 form gives (660, 270).
                this.Location = new Point(
                    mainScreen.Left + (mainScreen.Width - this.Width) / 2,
                    mainScreen.Top + (mainScreen.Height - this.Height) / 2
                );

            }

        }

        /// <summary>
        /// Disposes the designer container, which owns searchTimer, then lets the base class
        /// release the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style layout for a right-to-left tree, a search row and a bottom bar. btnSelect
        /// starts disabled, and AcceptButton points at it, so Enter activates it only when enabled.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            treeView = new TreeView();
            txtSearch = new TextBox();
            lbl_Search = new Label();
            panelControls = new Panel();
            btnSelect = new Button();
            btnCancel = new Button();
            lblDescription = new Label();
            panelBottom = new Panel();
            searchTimer = new System.Windows.Forms.Timer(components);
            panelControls.SuspendLayout();
            panelBottom.SuspendLayout();
            SuspendLayout();
            // 
            // treeView
            // 
            treeView.BackColor = Color.FromArgb(235, 242, 244);
            treeView.BorderStyle = BorderStyle.FixedSingle;
            treeView.Dock = DockStyle.Fill;
            treeView.Font = new Font("Segoe UI", 9.2F);
            treeView.ForeColor = Color.FromArgb(26, 46, 53);
            treeView.FullRowSelect = true;
            treeView.HideSelection = false;
            treeView.Indent = 25;
            treeView.ItemHeight = 26;
            treeView.Location = new Point(0, 43);
            treeView.Name = "treeView";
            treeView.RightToLeft = RightToLeft.Yes;
            treeView.RightToLeftLayout = true;
            treeView.Size = new Size(584, 368);
            treeView.TabIndex = 1;
            // 
            // txtSearch
            // 
            txtSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtSearch.BackColor = Color.FromArgb(255, 255, 255);
            txtSearch.BorderStyle = BorderStyle.None;
            txtSearch.Font = new Font("Segoe UI", 9.2F);
            txtSearch.ForeColor = Color.FromArgb(26, 46, 53);
            txtSearch.Location = new Point(21, 12);
            txtSearch.Name = "txtSearch";
            txtSearch.PlaceholderText = "جستجو بر اساس کد یا نام حساب...";
            txtSearch.Size = new Size(493, 22);
            txtSearch.TabIndex = 0;
            // 
            // lbl_Search
            // 
            lbl_Search.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lbl_Search.BackColor = Color.Transparent;
            lbl_Search.Font = new Font("Segoe UI", 9.2F);
            lbl_Search.ForeColor = Color.FromArgb(26, 46, 53);
            lbl_Search.Location = new Point(518, 11);
            lbl_Search.Name = "lbl_Search";
            lbl_Search.Size = new Size(55, 24);
            lbl_Search.TabIndex = 1;
            lbl_Search.Text = "جستجو:";
            lbl_Search.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // panelControls
            // 
            panelControls.BackColor = Color.FromArgb(235, 242, 244);
            panelControls.Controls.Add(txtSearch);
            panelControls.Controls.Add(lbl_Search);
            panelControls.Dock = DockStyle.Top;
            panelControls.Font = new Font("Segoe UI", 9.2F);
            panelControls.ForeColor = Color.FromArgb(26, 46, 53);
            panelControls.Location = new Point(0, 0);
            panelControls.Name = "panelControls";
            panelControls.Padding = new Padding(8);
            panelControls.RightToLeft = RightToLeft.Yes;
            panelControls.Size = new Size(584, 43);
            panelControls.TabIndex = 0;
            // 
            // btnSelect
            // 
            btnSelect.BackColor = Color.FromArgb(168, 203, 216);
            btnSelect.Cursor = Cursors.Hand;
            btnSelect.Enabled = false;
            btnSelect.FlatAppearance.BorderSize = 0;
            btnSelect.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnSelect.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnSelect.FlatStyle = FlatStyle.Flat;
            btnSelect.Font = new Font("Segoe UI", 9.2F);
            btnSelect.ForeColor = Color.FromArgb(26, 46, 53);
            btnSelect.Location = new Point(97, 10);
            btnSelect.Name = "btnSelect";
            btnSelect.Size = new Size(100, 27);
            btnSelect.TabIndex = 1;
            btnSelect.Text = "&انتخاب";
            btnSelect.UseVisualStyleBackColor = false;
            // 
            // btnCancel
            // 
            btnCancel.BackColor = Color.FromArgb(168, 203, 216);
            btnCancel.Cursor = Cursors.Hand;
            btnCancel.FlatAppearance.BorderSize = 0;
            btnCancel.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnCancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnCancel.FlatStyle = FlatStyle.Flat;
            btnCancel.Font = new Font("Segoe UI", 9.2F);
            btnCancel.ForeColor = Color.FromArgb(26, 46, 53);
            btnCancel.Location = new Point(21, 9);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(70, 27);
            btnCancel.TabIndex = 2;
            btnCancel.Text = "&انصراف";
            btnCancel.UseVisualStyleBackColor = false;
            // 
            // lblDescription
            // 
            lblDescription.BackColor = Color.Transparent;
            lblDescription.Font = new Font("Segoe UI", 9.2F);
            lblDescription.ForeColor = Color.FromArgb(26, 46, 53);
            lblDescription.Location = new Point(212, 13);
            lblDescription.Name = "lblDescription";
            lblDescription.Size = new Size(361, 21);
            lblDescription.TabIndex = 0;
            lblDescription.Text = "در حال بارگذاری...";
            // 
            // panelBottom
            // 
            panelBottom.BackColor = Color.FromArgb(235, 242, 244);
            panelBottom.Controls.Add(btnCancel);
            panelBottom.Controls.Add(btnSelect);
            panelBottom.Controls.Add(lblDescription);
            panelBottom.Dock = DockStyle.Bottom;
            panelBottom.Font = new Font("Segoe UI", 9.2F);
            panelBottom.ForeColor = Color.FromArgb(26, 46, 53);
            panelBottom.Location = new Point(0, 411);
            panelBottom.Name = "panelBottom";
            panelBottom.Padding = new Padding(10);
            panelBottom.RightToLeft = RightToLeft.Yes;
            panelBottom.Size = new Size(584, 50);
            panelBottom.TabIndex = 2;
            // 
            // searchTimer
            // 
            searchTimer.Interval = 500;
            // 
            // FrmChartOfAccountSelector
            // 
            AcceptButton = btnSelect;
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(584, 461);
            Controls.Add(treeView);
            Controls.Add(panelControls);
            Controls.Add(panelBottom);
            this.MinimumFormSize = new Size(600, 500);
            this.MinimumSize = new Size(600, 500);
            Name = "FrmChartOfAccountSelector";
            StartPosition = FormStartPosition.CenterParent;
            Text = "انتخاب حساب از دیاگرام حسابها";
            panelControls.ResumeLayout(false);
            panelBottom.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Starts loading only when no load has finished or is running and the form is not closing.
        /// </summary>
        private void FrmChartOfAccountSelector_Load(object? sender, EventArgs e)
        {
            if (!_isInitialized && !_isDragging && !_isDisposed)
            {
                EventHandlerExtensions.RunSafe(Load_FrmAccountSelector, "بارگذاری انتخاب حساب");
            }
        }
        /// <summary>
        /// Adapter that returns LoadAccountsAsync's task for EventHandlerExtensions.RunSafe.
        /// </summary>
        private Task Load_FrmAccountSelector()
        {
            return LoadAccountsAsync();
        }

        /// <summary>
        /// Runs after the first display, so focus lands in the search box once the window is
        /// visible.
        /// </summary>
        private void FrmChartOfAccountSelector_Shown(object? sender, EventArgs e)
        {
            if (txtSearch != null && !_isDisposed)
            {
                txtSearch.Enabled = true;
                txtSearch.Focus();
            }
        }

        /// <summary>
        /// Cancels first so pending EF queries end with OperationCanceledException. It then
        /// disposes both objects and sets _isDisposed so later UI updates are skipped.
        /// </summary>
        private void FrmChartOfAccountSelector_FormClosing(object? sender, FormClosingEventArgs e)
        {
            // توقف تمام عملیات پس زمینه
            _cancellationTokenSource.Cancel();
            _semaphore?.Dispose();
            _cancellationTokenSource?.Dispose();
            _isDisposed = true;
        }

        /// <summary>
        /// Each keystroke restarts the timer, so the search runs once, 500 ms after the last
        /// change.
        /// </summary>
        private void TxtSearch_TextChanged(object? sender, EventArgs e)
        {
            // اگر تایمر قبلاً در حال اجرا بود، آن را ریست کن
            if (searchTimer != null)
            {
                searchTimer.Stop();
                searchTimer.Start(); // تایمر را مجدداً استارت می کنیم
            }
        }

        // متد هندلر برای رویداد Tick تایمر
        private void SearchTimer_Tick(object? sender, EventArgs e)
        {
            // تایمر متوقف می شود تا بعد از انجام جستجو مجدداً فعال شود
            if (searchTimer != null)
            {
                // Stopping here makes each pause in typing trigger a single search.
                searchTimer.Stop();
            }
            // اجرای جستجو پس از پایان زمان تأخیر
            PerformSearch();
        }

        /// <summary>
        /// SelectedId is still 0 only when no selectable account was ever chosen.
        /// </summary>
        private void BtnOk_Click(object? sender, EventArgs e)
        {
            if (SelectedId == 0)
            {
                CustomMessageBox.Show("لطفاً یک حساب انتخاب کنید.", "اخطار",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Closes with Cancel. Callers should ignore the Selected* values in that case.
        /// </summary>
        private void BtnCancel_Click(object? sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
