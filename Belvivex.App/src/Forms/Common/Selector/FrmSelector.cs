/*
 * A generic modal picker: matching rows of T appear in a grid as the user types into a search box,
 * and double-click, Enter in the grid or the select button closes the form with the chosen object
 * in SelectedItem and DialogResult OK. Rows come from one of two sources. An IQueryable is
 * filtered, ordered and paged 50 rows at a time at the database, and more pages are fetched as the
 * grid is scrolled near its end; an in-memory sequence is filtered and ordered whole. Each
 * keystroke restarts a 300 ms timer whose tick reloads from page 0, and every reload replaces a
 * shared CancellationTokenSource so that an older load can tell it was superseded and drop its
 * result. Both sources are turned into SelectorItem<T> rows that go into one bound list, and a
 * semaphore keeps database reads to one at a time.
 */
using Belvivex.App.Utilities.Helpers;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations.Schema;
using System.Drawing;
using System.Linq.Expressions;
using System.Reflection;
using Timer = System.Windows.Forms.Timer;

namespace Belvivex.App.Forms.Common.Selector
{
    /// <summary>
    /// T must be a reference type. The delegate constructor wraps its delegates in expressions so
    /// both modes share _displayMember and _valueMember, but only the IQueryable mode rebuilds
    /// their bodies into search filters.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true, StripAfterObfuscation = false)]
    public class FrmSelector<T> : SelectorBaseForm where T : class
    {
        // Database query (for IQueryable mode)
        private readonly IQueryable<T> _query;

        // In-memory collection (for IEnumerable mode)
        private readonly IEnumerable<T> _items;

        /// <summary>
        /// Picks the load path for every reload. It is true only from the IQueryable constructor,
        /// which leaves _items null; the other constructor leaves _query null.
        /// </summary>
        private readonly bool _isQueryable;
        private readonly string _title;
        /// <summary>
        /// In IQueryable mode these hold the caller's own expressions, whose bodies become database
        /// search filters. In memory mode they wrap a delegate and are only ever compiled.
        /// </summary>
        private readonly Expression<Func<T, string>> _displayMember;
        private readonly Expression<Func<T, string>> _valueMember;

        // Optional: OrderBy expression for IQueryable mode
        private readonly Expression<Func<T, object>>? _orderByExpression;

        /// <summary>
        /// Each entry's ColumnName is the grid column's name, its DataPropertyName and the key
        /// under which its value is stored on every row. Its expression is also searched.
        /// </summary>
        private readonly List<ExtraProperty<T>>? _additionalProperties;
        private readonly Func<T, object>? _orderByFunc; // For IEnumerable mode
        private readonly bool _descending;

        /// <summary>
        /// Debounces typing. It is created in InitializeForm and stopped and disposed when the form
        /// closes.
        /// </summary>
        private Timer? _searchTimer;
        /// <summary>
        /// Source of the newest load. LoadDataAsync and the search tick replace it, and a scroll
        /// page load compares against it to learn whether it is still current.
        /// </summary>
        private CancellationTokenSource? _cancellationTokenSource;
        /// <summary>
        /// Zero-based page that LoadFromDatabaseAsync reads for Skip. Reloads and searches reset
        /// it, and scroll loads advance it.
        /// </summary>
        private int _currentPage = 0;

        // Semaphore to prevent concurrent DB operations on the same DbContext
        private readonly SemaphoreSlim _dbSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Guards only the swap of the token source inside LoadDataAsync.
        /// </summary>
        private readonly object _lock = new object();

        private readonly Size? _formSize;

        /// <summary>
        /// Rows per database page. A page that comes back exactly this full is taken to mean more
        /// rows may follow.
        /// </summary>
        private readonly int _pageSize = 50;
        /// <summary>
        /// Stays true while the last page came back full. A page of exactly 50 rows keeps it set so
        /// a scroll near the end asks for the next page, and a page of 37 rows clears it and stops
        /// scroll loading.
        /// </summary>
        private bool _hasMoreData = true;
        /// <summary>
        /// The single list bound to the grid. Reloads clear it and scroll pages append to it, so
        /// the binding is set once and then kept.
        /// </summary>
        private readonly SortableBindingList<SelectorItem<T>> _currentData = [];

        /// <summary>
        /// Selected item
        /// </summary>
        public T? SelectedItem { get; private set; }

        /// <summary>
        /// Constructor for database query source (with IQueryable)
        /// </summary>
        public FrmSelector(
            IQueryable<T> query,
            string title,
            Expression<Func<T, string>> displayMember,
            Expression<Func<T, string>>? valueMember = null,
            Expression<Func<T, object>>? orderBy = null,
            bool descending = false,
            List<ExtraProperty<T>>? additionalProperties = null,
            Size? formSize = null)
        {
            _query = query;
            _isQueryable = true;
            _title = title;
            _displayMember = displayMember;
            // With no value selector the display expression doubles as the value, so a search
            // tests the same expression twice.
            _valueMember = valueMember ?? displayMember;

            // Database mode: Use IQueryable for server-side operations
            _orderByExpression = orderBy;
            _orderByFunc = null;

            _descending = descending;
            _additionalProperties = additionalProperties;
            _formSize = formSize;

            // Runs after every field is set, because SetupGridColumns reads _additionalProperties
            // to build the extra columns.
            InitializeForm();
        }

        /// <summary>
        /// Constructor for in-memory collection source (with IEnumerable)
        /// </summary>
        public FrmSelector(
            IEnumerable<T> items,
            string title,
            Func<T, string> displayMember,
            Func<T, string>? valueMember = null,
            Func<T, object>? orderBy = null,
            bool descending = false,
            List<ExtraProperty<T>>? additionalProperties = null,
            Size? formSize = null)
        {
            _items = items;
            _isQueryable = false;
            _title = title;

            // Convert Func to Expression for consistency
            var displayParam = Expression.Parameter(typeof(T), "x");
            // The delegate becomes x => invoke(displayMember, x) so the field keeps a single
            // expression type. Compiling it yields a delegate that calls the original one.
            _displayMember = Expression.Lambda<Func<T, string>>(
                Expression.Invoke(Expression.Constant(displayMember), displayParam),
                displayParam);

            // Falls back to the display delegate, the same as the query constructor does.
            var valueFunc = valueMember ?? displayMember;
            var valueParam = Expression.Parameter(typeof(T), "x");
            _valueMember = Expression.Lambda<Func<T, string>>(
                Expression.Invoke(
                    Expression.Constant(valueFunc),
                    valueParam),
                valueParam);

            // In-memory mode: Store as Func
            _orderByExpression = null;
            // Memory mode orders with the delegate itself; _orderByExpression stays null.
            _orderByFunc = orderBy;

            _descending = descending;
            _additionalProperties = additionalProperties;
            _formSize = formSize;

            InitializeForm();
        }

        /// <summary>
        /// Sets the size, builds the grid columns, wires the search timer and keys, and hooks the
        /// first load to the Load event, so no rows are fetched until the form loads.
        /// </summary>
        private void InitializeForm()
        {
            // Form settings
            Text = _title;

            // Initial size and layout
            if (_formSize.HasValue)
            {
                Width = _formSize.Value.Width;
                Height = _formSize.Value.Height;
            }
            else
            {
                Width = 740;
                Height = 550;
            }
            // OnLoad later replaces this with a manual position centred on the working area of the
            // form's own screen.
            StartPosition = FormStartPosition.CenterScreen;
            Padding = new(5);

            ApplyControlSettings();
            SetupGridColumns();

            // Setup search timer - increased to 300ms to reduce DB requests
            _searchTimer = new Timer { Interval = 300 };
            // Each tick runs one search. TxtSearch_TextChanged restarts the timer so that a tick
            // only comes after a pause in typing.
            _searchTimer.Tick += SearchTimer_Tick;

            // Event handlers
            Load += (s, e) => EventHandlerExtensions.RunSafe(() => LoadDataAsync());

            // Lets the form see Escape and Enter before the focused control handles them.
            KeyPreview = true;
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                    Close();

                // Enter selects only when the grid has focus, so pressing Enter in the search box
                // selects nothing.
                if (e.KeyCode == Keys.Enter && dgvItems.Focused)
                    SelectCurrentItem();
            };

            // Set focus on search box when form loads
            Shown += (s, e) => txtSearch.Focus();
        }

        /// <summary>
        /// Apply control settings and events
        /// </summary>
        private void ApplyControlSettings()
        {
            // Search box
            txtSearch.TextChanged += TxtSearch_TextChanged;
            txtSearch.PlaceholderText = "s.selector.search";
            txtSearch.RightToLeft = RightToLeft.Yes;
            txtSearch.TextAlign = HorizontalAlignment.Left;
            // Ensure search box is TabStop
            txtSearch.TabStop = true;
            // Tab order is search box, grid, select button, cancel button (0 to 3).
            txtSearch.TabIndex = 0;

            // Data grid
            dgvItems.ReadOnly = true;
            dgvItems.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvItems.AutoGenerateColumns = false;
            dgvItems.RowHeadersWidth = 20;
            // Ensure grid is in tab order
            dgvItems.TabStop = true;
            dgvItems.TabIndex = 1;
            dgvItems.DoubleClick += (s, e) => SelectCurrentItem();
            // Every scroll event checks whether the view is near the end and another page should
            // be fetched.
            dgvItems.Scroll += (s, e) => EventHandlerExtensions.RunSafe(() => HandleScrollAsync());
            // Grid data errors are not rethrown, so a bad cell value does not stop the form.
            dgvItems.DataError += (s, e) => e.ThrowException = false;

            // Buttons
            btnSelect.Click += (s, e) => SelectCurrentItem();
            btnSelect.TabStop = true;
            btnSelect.TabIndex = 2;
            btnCancel.Click += (s, e) =>
            {
                // Cancel sets DialogResult.Cancel explicitly. SelectedItem is only ever set when
                // an item is picked, so it stays null here.
                DialogResult = DialogResult.Cancel;
                Close();
            };
            btnCancel.TabStop = true;
            btnCancel.TabIndex = 3;

            // Loading label
            lblLoading.Text = "s.selector.loading";
            lblLoading.TextAlign = ContentAlignment.MiddleCenter;
            lblLoading.Visible = false;
        }

        /// <summary>
        /// Handle scroll events to load more data
        /// </summary>
        private async Task HandleScrollAsync()
        {
            // Only database mode pages. Memory mode loads everything at once, and a short or empty
            // page has already cleared _hasMoreData.
            if (!_isQueryable || !_hasMoreData)
                return;

            // The index is -1 when no row is shown, for example when the grid is empty.
            if (dgvItems.FirstDisplayedScrollingRowIndex < 0)
                return;

            // Check if scrolled to bottom
            if (dgvItems.FirstDisplayedScrollingRowIndex >= dgvItems.RowCount - dgvItems.DisplayedRowCount(false) - 2)
            {
                // Fires when the first shown row is within two rows of the last screenful. With 50
                // rows and 20 fully shown, any first row of 28 or more (50 - 20 - 2) loads the
                // next page.
                await LoadNextPageAsync();
            }
        }

        /// <summary>
        /// Captures the first shown row and the current row before the grid's data changes. The
        /// current row comes from the current cell, or else from the first selected row; -1 means
        /// none, and both are -1 on a disposed form or after any error.
        /// </summary>
        private (int firstDisplayedRow, int currentRow) SaveScrollPosition()
        {
            if (IsDisposed)
                return (-1, -1);

            try
            {
                int firstDisplayedRow = dgvItems.FirstDisplayedScrollingRowIndex;
                int currentRow = -1;

                if (dgvItems.CurrentCell != null && dgvItems.CurrentCell.RowIndex >= 0)
                    currentRow = dgvItems.CurrentCell.RowIndex;
                else if (dgvItems.SelectedRows.Count > 0)
                    currentRow = dgvItems.SelectedRows[0].Index;

                return (firstDisplayedRow, currentRow);
            }
            catch
            {
                return (-1, -1);
            }
        }

        /// <summary>
        /// Puts back what SaveScrollPosition captured. Any index that is negative or past the rows
        /// now present is skipped, and all errors are ignored.
        /// </summary>
        private void RestoreScrollPosition(int firstDisplayedRow, int currentRow)
        {
            if (IsDisposed)
                return;

            try
            {
                if (dgvItems.Rows.Count == 0)
                    return;

                // Restore current row and cell
                if (currentRow >= 0 && currentRow < dgvItems.Rows.Count)
                {
                    var row = dgvItems.Rows[currentRow];
                    if (!row.IsNewRow && row.DataBoundItem != null)
                    {
                        // Find first visible cell
                        for (int i = 0; i < row.Cells.Count; i++)
                        {
                            // Only a visible cell can become current. The first column, the value,
                            // is hidden, so the loop looks for the first shown cell.
                            if (row.Cells[i].Visible)
                            {
                                dgvItems.CurrentCell = row.Cells[i];
                                break;
                            }
                        }
                    }
                }

                // Restore scroll position
                if (firstDisplayedRow >= 0 && firstDisplayedRow < dgvItems.Rows.Count)
                {
                    try
                    {
                        dgvItems.FirstDisplayedScrollingRowIndex = firstDisplayedRow;
                    }
                    catch
                    {
                        // Ignore if position is not valid
                    }
                }
            }
            catch
            {
                // Ignore errors while setting position
            }
        }
        /// <summary>
        /// Load next page of data (for infinite scroll)
        /// </summary>
        private async Task LoadNextPageAsync()
        {
            if (IsDisposed)
                return;

            // Does not go on for a source that is already cancelled. A null source counts as not
            // cancelled.
            if (_cancellationTokenSource?.IsCancellationRequested ?? false)
                return;

            // Save scroll position
            var (firstDisplayedRow, currentRow) = SaveScrollPosition();
            // A new search or reload replaces this source when it resets paging.
            var cts = _cancellationTokenSource;

            try
            {
                // The page is advanced before the query because LoadFromDatabaseAsync reads
                // _currentPage for Skip. An empty, cancelled or failed load steps it back, so the
                // next scroll asks for the same page again, unless a new search or reload has reset
                // paging meanwhile; then this page's result is dropped and the page left as reset.
                _currentPage++;
                // With no source yet, the page loads with a token that cannot be cancelled.
                var page2Data = await LoadFromDatabaseAsync(cts?.Token ?? CancellationToken.None);

                if (IsDisposed || cts != _cancellationTokenSource)
                    return;

                if (page2Data.Count > 0)
                {
                    // Add new data
                    foreach (var item in page2Data)
                    {
                        _currentData.Add(item);
                    }

                    // For example, page 2 of a 120-row result skips 100 rows and returns 20, so
                    // _hasMoreData turns false.
                    _hasMoreData = page2Data.Count == _pageSize;

                    // Ensure DataSource is set
                    if (!IsDisposed)
                    {
                        if (dgvItems.DataSource != _currentData)
                        {
                            // Binds only if not yet bound, so appending rows never rebinds the
                            // list and resets the view.
                            dgvItems.DataSource = _currentData;
                        }

                        // Setup alternating rows
                        Belvivex.App.Utilities.Theming.ThemeManager.SetupAlternatingRows(dgvItems, CurrentTheme);

                        // Restore scroll position
                        RestoreScrollPosition(firstDisplayedRow, currentRow);
                    }
                }
                else
                {
                    // An empty page means the rows ended exactly at the previous full page. Paging
                    // stops until a reload sets _hasMoreData again.
                    _hasMoreData = false;
                    _currentPage--;
                }
            }
            catch (OperationCanceledException)
            {
                // A cancelled page steps the page back so paging resumes from the same place; a new
                // search or reload cancels it after resetting the page, which then stays as reset.
                if (cts == _cancellationTokenSource)
                    _currentPage--;
            }
            catch (Exception ex)
            {
                if (cts == _cancellationTokenSource)
                    _currentPage--;
                // Log error for debugging
                Console.WriteLine("Error in LoadNextPage: " + ex.Message);
            }
        }

        /// <summary>
        /// Load data (reset data)
        /// </summary>
        private async Task LoadDataAsync(bool resetPage = true, bool restorePosition = true)
        {
            if (IsDisposed)
                return;

            CancellationTokenSource cts;
            // Cancels and disposes the running load's source, then installs a new one. The local
            // copy is what this call checks later, because a newer call may replace the field
            // meanwhile.
            lock (_lock)
            {
                _cancellationTokenSource?.Cancel();
                _cancellationTokenSource?.Dispose();
                _cancellationTokenSource = new CancellationTokenSource();
                cts = _cancellationTokenSource;
            }

            // Save scroll position
            var (firstDisplayedRow, currentRow) = restorePosition ? SaveScrollPosition() : (-1, -1);

            if (!IsDisposed)
            {
                // The loading label shows and the grid is disabled until the finally block undoes
                // both, even on error or cancellation.
                lblLoading.Visible = true;
                dgvItems.Enabled = false;
            }

            try
            {
                List<SelectorItem<T>> newData;

                if (_isQueryable)
                {
                    // Database mode: load with paging
                    if (resetPage)
                    {
                        // A reset goes back to page 0 and allows paging again before the query
                        // runs, because the query reads _currentPage.
                        _currentPage = 0;
                        _hasMoreData = true;
                    }

                    newData = await LoadFromDatabaseAsync(cts.Token);
                    // A full first page of 50 rows allows scroll paging; fewer rows mean
                    // everything is already shown.
                    _hasMoreData = newData.Count == _pageSize;
                }
                else
                {
                    // Memory mode: load all data without paging
                    newData = LoadFromMemory();
                    // Memory mode returns every match at once, so scroll paging stays off.
                    _hasMoreData = false;
                }

                // Check cancellation before updating grid
                if (cts.Token.IsCancellationRequested || IsDisposed)
                    return;

                // Clear existing data
                if (resetPage || _currentPage == 0)
                {
                    // The list is cleared on a reset, or when the page is 0, as the search tick
                    // sets it before calling with resetPage false. Otherwise the rows are
                    // appended.
                    _currentData.Clear();
                }

                // Add the loaded items
                foreach (var item in newData)
                {
                    _currentData.Add(item);
                }

                // Update grid - ensure DataSource is bound to _currentData
                if (!IsDisposed)
                {
                    // Ensure DataSource is bound to _currentData
                    if (dgvItems.DataSource != _currentData)
                    {
                        dgvItems.DataSource = _currentData;
                    }

                    // Setup alternating rows
                    Belvivex.App.Utilities.Theming.ThemeManager.SetupAlternatingRows(dgvItems, CurrentTheme);

                    // Restore scroll position
                    if (!restorePosition || _currentData.Count == 0)
                    {
                        // First load - select first row
                        if (dgvItems.Rows.Count > 0)
                        {
                            // When positions are not restored, as after a search, the first row is
                            // selected so that Enter or the button can pick it at once. Any error
                            // while selecting is ignored.
                            try
                            {
                                dgvItems.ClearSelection();
                                dgvItems.Rows[0].Selected = true;
                                // Force visible cell to be focused
                                if (dgvItems.Rows[0].Cells.Count > 0)
                                {
                                    dgvItems.CurrentCell = dgvItems.Rows[0].Cells[0];
                                }
                            }
                            catch
                            {
                                // Ignore selection errors
                            }
                        }
                    }
                    else
                    {
                        // Restore position for new search
                        RestoreScrollPosition(firstDisplayedRow, currentRow);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Search canceled - normal, don't show error
            }
            catch (Exception)
            {
                // If error in load more, decrease page; a failed first page stays at 0. The error of
                // a load that no newer one has cancelled goes to the caller, which shows it.
                if (!resetPage && _isQueryable && _currentPage > 0)
                    _currentPage--;
                if (!cts.Token.IsCancellationRequested)
                    throw;
            }
            finally
            {
                // The loading state is undone only while the form still exists; touching controls
                // of a disposed form is avoided.
                if (!IsDisposed)
                {
                    lblLoading.Visible = false;
                    dgvItems.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Load data from database (with paging and search)
        /// </summary>
        private async Task<List<SelectorItem<T>>> LoadFromDatabaseAsync(CancellationToken cancellationToken)
        {
            // Records whether WaitAsync succeeded, so finally releases only a slot this call
            // holds. A cancellation while waiting throws before this is set.
            bool acquired = false;

            try
            {
                // Scroll pages and reloads share _query, so this semaphore lets one database read
                // run at a time while the others wait.
                await _dbSemaphore.WaitAsync(cancellationToken);
                acquired = true;

                IQueryable<T> q = _query;

                // Apply search filter
                string searchText = txtSearch.Text.Trim();
                // The search text is trimmed, and blank text leaves the query unfiltered.
                if (!string.IsNullOrEmpty(searchText))
                {
                    q = ApplySearchFilter(q, searchText);
                }

                // Apply ordering (database level)
                if (_orderByExpression != null)
                {
                    // Without an orderBy expression no ordering is added, and the rows come in
                    // whatever order the query already has.
                    q = _descending
                        ? q.OrderByDescending(_orderByExpression)
                        : q.OrderBy(_orderByExpression);
                }

                // Apply paging - all Skip/Take at database level
                q = q.Skip(_currentPage * _pageSize).Take(_pageSize);

                // Page 2 with 50 per page skips 100 rows and takes the next 50. AsNoTracking reads
                // the rows without the context tracking them. The code after this await works only
                // on the fetched list and on fields, touching no control.
                var items = await q.AsNoTracking().ToListAsync(cancellationToken).ConfigureAwait(false);

                // Convert to SelectorItem<T>
                var displayFunc = _displayMember.Compile();
                // The display and value selectors are compiled once per page. Each additional
                // property expression is compiled again for every row.
                var valueFunc = _valueMember.Compile();

                return items.Select(x =>
                {
                    try
                    {
                        var selectorItem = new SelectorItem<T>
                        {
                            Item = x,
                            Display = displayFunc(x) ?? string.Empty,
                            Value = valueFunc(x) ?? string.Empty
                        };

                        // Add additional properties
                        if (_additionalProperties != null)
                        {
                            foreach (var prop in _additionalProperties)
                            {
                                try
                                {
                                    var propFunc = prop.Expression.Compile();
                                    // A null extra value is stored as an empty string. A failure
                                    // stores an empty string for that column only and keeps the
                                    // rest of the row.
                                    selectorItem.AdditionalProperties[prop.ColumnName] = propFunc(x) ?? string.Empty;
                                }
                                catch
                                {
                                    selectorItem.AdditionalProperties[prop.ColumnName] = string.Empty;
                                }
                            }
                        }

                        // A display or value failure falls to the outer catch, which keeps the
                        // object in the list with Display "Error" so it can still be picked.
                        return selectorItem;
                    }
                    catch
                    {
                        // If error in conversion, return default
                        return new SelectorItem<T>
                        {
                            Item = x,
                            Display = "Error",
                            Value = string.Empty
                        };
                    }
                }).ToList();
            }
            finally
            {
                // Released in finally, so a failed or cancelled query does not leave the next load
                // waiting forever.
                if (acquired)
                    _dbSemaphore.Release();
            }
        }
        /// <summary>
        /// Load data from memory (memory mode)
        /// </summary>
        private List<SelectorItem<T>> LoadFromMemory()
        {
            // Apply search filter
            string searchText = txtSearch.Text.Trim();
            // Any search text hands over to SearchInMemory, which filters, orders and converts by
            // itself.
            if (!string.IsNullOrEmpty(searchText))
            {
                // Filter based on search text
                return SearchInMemory(searchText);
            }

            // Apply ordering (memory level)
            IEnumerable<T> enumerable = _items;

            // Orders by the given key, or else by the display text; _descending applies either
            // way.
            if (_orderByFunc != null)
            {
                enumerable = _descending
                    ? enumerable.OrderByDescending(_orderByFunc)
                    : enumerable.OrderBy(_orderByFunc);
            }
            else
            {
                // Default ordering by display member
                var func = _displayMember.Compile();
                enumerable = _descending
                    ? enumerable.OrderByDescending(func)
                    : enumerable.OrderBy(func);
            }

            // Convert to SelectorItem<T>
            var displayMemberFunc = _displayMember.Compile();
            var valueMemberFunc = _valueMember.Compile();

            // Converts the whole sequence at once. An exception from the display or value delegate
            // is not caught here; it ends the load and reaches LoadDataAsync's handler.
            return enumerable.Select(x =>
            {
                var selectorItem = new SelectorItem<T>
                {
                    Item = x,
                    Display = displayMemberFunc(x) ?? string.Empty,
                    Value = valueMemberFunc(x) ?? string.Empty
                };

                // Add additional properties
                if (_additionalProperties != null)
                {
                    foreach (var prop in _additionalProperties)
                    {
                        try
                        {
                            var propFunc = prop.Expression.Compile();
                            selectorItem.AdditionalProperties[prop.ColumnName] = propFunc(x) ?? string.Empty;
                        }
                        catch
                        {
                            selectorItem.AdditionalProperties[prop.ColumnName] = string.Empty;
                        }
                    }
                }

                return selectorItem;
            }).ToList();
        }

        /// <summary>
        /// Apply search filter
        /// </summary>
        private IQueryable<T> ApplySearchFilter(IQueryable<T> query, string searchText)
        {
            if (string.IsNullOrWhiteSpace(searchText))
                return query;

            // Every selector has its own lambda parameter. Each body is rebound to this one
            // parameter so that all the tests can sit in a single lambda the query can use.
            var parameter = Expression.Parameter(typeof(T), "x");

            // Search in Display
            var displayBody = ParameterReplacer.Replace(
                _displayMember.Body,
                _displayMember.Parameters[0],
                parameter);
            var displaySearch = CreateSearchCondition(displayBody, searchText);

            // Search in Value
            var valueBody = ParameterReplacer.Replace(
                _valueMember.Body,
                _valueMember.Parameters[0],
                parameter);
            var valueSearch = CreateSearchCondition(valueBody, searchText);

            // Combine conditions (Display and Value)
            var conditions = new List<Expression> { displaySearch, valueSearch };

            // Search in Additional Properties
            if (_additionalProperties != null && _additionalProperties.Count > 0)
            {
                foreach (var prop in _additionalProperties)
                {
                    try
                    {
                        // A property whose body cannot be rebound or turned into a search test is
                        // left out of the OR instead of failing the whole search.
                        var propBody = ParameterReplacer.Replace(
                            prop.Expression.Body,
                            prop.Expression.Parameters[0],
                            parameter);
                        var propSearch = CreateSearchCondition(propBody, searchText);
                        conditions.Add(propSearch);
                    }
                    catch
                    {
                        // Ignore additional properties that cannot be translated
                    }
                }
            }

            // Display and value are always present, so Aggregate never sees an empty list. With
            // display x.Name and value x.Code, searching "Ab" gives x => (x.Name != null &&
            // x.Name.ToLower().Contains("ab")) || (x.Code != null &&
            // x.Code.ToLower().Contains("ab")).
            var combined = conditions.Aggregate(Expression.OrElse);
            var lambda = Expression.Lambda<Func<T, bool>>(combined, parameter);

            return query.Where(lambda);
        }

        /// <summary>
        /// Create search condition
        /// </summary>
        private Expression CreateSearchCondition(Expression propertyExpression, string searchText)
        {
            // Convert property to string
            Expression stringExpr = propertyExpression;
            // A result that is not a string gets a parameterless ToString call, so every test
            // compares text, and the null test then applies to that text.
            if (propertyExpression.Type != typeof(string))
            {
                // If not string, convert to string
                var toStringMethod = propertyExpression.Type.GetMethod("ToString", Type.EmptyTypes);
                stringExpr = Expression.Call(propertyExpression, toStringMethod!);
            }

            // Check not null
            var notNull = Expression.NotEqual(
                stringExpr,
                Expression.Constant(null, typeof(string)));

            // ToLower
            var toLowerMethod = typeof(string).GetMethod("ToLower", Type.EmptyTypes);
            // The null test comes first in AndAlso, so ToLower is reached only when the text is
            // not null.
            var toLowerCall = Expression.Call(stringExpr, toLowerMethod!);

            // Contains
            var searchConstant = Expression.Constant(searchText.ToLower());
            var containsMethod = typeof(string).GetMethod("Contains", new[] { typeof(string) });
            // The search text is lowered once here and the column text is lowered inside the
            // expression, so matching ignores case on both sides.
            var containsCall = Expression.Call(toLowerCall, containsMethod!, searchConstant);

            // Combine conditions
            return Expression.AndAlso(notNull, containsCall);
        }

        /// <summary>
        /// Search in memory
        /// </summary>
        private List<SelectorItem<T>> SearchInMemory(string searchText)
        {
            // The display and value delegates are compiled once and reused for filtering, ordering
            // and conversion.
            var displayFunc = _displayMember.Compile();
            var valueFunc = _valueMember.Compile();
            var searchLower = searchText.ToLower();

            // Filter - search in Value, Display, and Additional Properties
            var filtered = _items.Where(x =>
            {
                try
                {
                    var displayStr = displayFunc(x);
                    // Display is tested first, then value, then each extra property. The first hit
                    // keeps the item, and null or empty text never matches.
                    if (!string.IsNullOrEmpty(displayStr) && displayStr.ToLower().Contains(searchLower))
                        return true;

                    var valueStr = valueFunc(x);
                    if (!string.IsNullOrEmpty(valueStr) && valueStr.ToLower().Contains(searchLower))
                        return true;

                    // Search in Additional Properties
                    if (_additionalProperties != null)
                    {
                        foreach (var prop in _additionalProperties)
                        {
                            try
                            {
                                var propFunc = prop.Expression.Compile();
                                var propValue = propFunc(x);
                                if (!string.IsNullOrEmpty(propValue) && propValue.ToLower().Contains(searchLower))
                                    return true;
                            }
                            catch
                            {
                                // Ignore error in compiling or executing additional property
                            }
                        }
                    }

                    return false;
                }
                catch
                {
                    // An exception from a selector counts as no match for that item, so one bad
                    // item does not end the search.
                    return false;
                }
            });

            // Apply ordering
            if (_orderByFunc != null)
            {
                // Matches are ordered the same way as the unfiltered list: by the given key, or
                // else by the display text.
                filtered = _descending
                    ? filtered.OrderByDescending(_orderByFunc)
                    : filtered.OrderBy(_orderByFunc);
            }
            else
            {
                filtered = _descending
                    ? filtered.OrderByDescending(displayFunc)
                    : filtered.OrderBy(displayFunc);
            }

            // Convert to SelectorItem<T>
            return filtered.Select(x =>
            {
                // Unlike LoadFromMemory, a failing conversion here keeps the item with Display
                // "Error" and an empty value.
                try
                {
                    var selectorItem = new SelectorItem<T>
                    {
                        Item = x,
                        Display = displayFunc(x) ?? string.Empty,
                        Value = valueFunc(x) ?? string.Empty
                    };

                    // Add additional properties
                    if (_additionalProperties != null)
                    {
                        foreach (var prop in _additionalProperties)
                        {
                            try
                            {
                                var propFunc = prop.Expression.Compile();
                                selectorItem.AdditionalProperties[prop.ColumnName] = propFunc(x) ?? string.Empty;
                            }
                            catch
                            {
                                selectorItem.AdditionalProperties[prop.ColumnName] = string.Empty;
                            }
                        }
                    }

                    return selectorItem;
                }
                catch
                {
                    return new SelectorItem<T>
                    {
                        Item = x,
                        Display = "Error",
                        Value = string.Empty
                    };
                }
            }).ToList();
        }

        /// <summary>
        /// Setup grid columns
        /// </summary>
        private void SetupGridColumns()
        {
            // Layout is suspended while all the columns are rebuilt from scratch.
            dgvItems.SuspendLayout();

            // Clearing first means the only columns are the hidden value column, the display
            // column and one column for each extra property, in that order.
            dgvItems.Columns.Clear();
            dgvItems.AutoGenerateColumns = false;
            dgvItems.AllowUserToAddRows = false;
            dgvItems.AllowUserToDeleteRows = false;
            dgvItems.RowHeadersWidth = 20; 
            dgvItems.ColumnHeadersHeight = 32;
            dgvItems.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // Value column (hidden)
            var colValue = new DataGridViewTextBoxColumn
            {
                HeaderText = "s.selector.value",
                DataPropertyName = nameof(SelectorItem<T>.Value),
                Name = nameof(SelectorItem<T>.Value),
                AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells,
                Visible = false,
                SortMode = DataGridViewColumnSortMode.Automatic
            };
            // The value column is hidden, so it cannot become the current cell;
            // RestoreScrollPosition skips past it.
            dgvItems.Columns.Add(colValue);

            // Display column (first main column)
            var colDisplay = new DataGridViewTextBoxColumn
            {
                HeaderText = "s.selector.display",
                DataPropertyName = nameof(SelectorItem<T>.Display),
                Name = nameof(SelectorItem<T>.Display),
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                MinimumWidth = 220,
                SortMode = DataGridViewColumnSortMode.Automatic
            };
            // The display column fills the spare width and is never narrower than 220 pixels.
            dgvItems.Columns.Add(colDisplay);

            // Additional Properties columns
            if (_additionalProperties != null && _additionalProperties.Count > 0)
            {
                foreach (var prop in _additionalProperties)
                {
                    var col = new DataGridViewTextBoxColumn
                    {
                        HeaderText = prop.ColumnName,
                        DataPropertyName = prop.ColumnName,
                        Name = prop.ColumnName,
                        SortMode = DataGridViewColumnSortMode.Automatic
                    };

                    // Width rule for extra columns: a fixed ColumnWidth wins and turns auto sizing
                    // off, then the entry's own AutoSizeMode applies, and the default Fill shares
                    // space with the display column.
                    if (prop.ColumnWidth.HasValue)
                    {
                        col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                        col.Width = prop.ColumnWidth.Value;
                    }
                    else if (prop.AutoSizeMode.HasValue)
                    {
                        col.AutoSizeMode = prop.AutoSizeMode.Value;
                    }
                    else
                    {
                        col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                    }

                    dgvItems.Columns.Add(col);
                }
            }

            dgvItems.ResumeLayout();
        }
        /// <summary>
        /// Select current item
        /// </summary>
        private void SelectCurrentItem()
        {
            if (IsDisposed)
                return;

            // Only a row bound to a SelectorItem<T> closes the form. With no current row nothing
            // happens and the form stays open.
            if (dgvItems.CurrentRow?.DataBoundItem is SelectorItem<T> si)
            {
                // Hands back the underlying T, not the SelectorItem wrapper.
                SelectedItem = si.Item;
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Search text change event
        /// </summary>
        private void TxtSearch_TextChanged(object? sender, EventArgs e)
        {
            // Stop then Start restarts the 300 ms wait on every keystroke, so typing "abc" quickly
            // starts one search, 300 ms after the last key.
            _searchTimer?.Stop();
            _searchTimer?.Start();
        }

        /// <summary>
        /// Search timer tick
        /// </summary>
        private void SearchTimer_Tick(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => SearchTimer_TickAsync());
        }

        private async Task SearchTimer_TickAsync()
        {
            // Stopping the timer makes each pause in typing fire exactly one search.
            _searchTimer?.Stop();

            if (IsDisposed)
                return;

            try
            {
                // Display search text in loading
                lblLoading.Text = "s.selector.loading";
                lblLoading.Visible = true;
                dgvItems.Enabled = false;

                // Cancel previous search
                _cancellationTokenSource?.Cancel();
                _cancellationTokenSource?.Dispose();
                _cancellationTokenSource = new CancellationTokenSource();

                // Reset data
                _currentPage = 0;
                _hasMoreData = true;

                // The page is set to 0 here and resetPage is false, so LoadDataAsync still clears
                // the list because the page is 0. It selects the first row because restorePosition
                // is false, and it replaces the token source again on entry. A load error that was
                // not superseded is rethrown to here and shown.
                await LoadDataAsync(resetPage: false, restorePosition: false).ConfigureAwait(true);
            }
            catch (OperationCanceledException)
            {
                // Search canceled - normal, don't show error
            }
            catch (Exception ex)
            {
                if (!IsDisposed)
                {
                    MessageBox.Show(
                        $"Error while searching: {ex.Message}",
                        "Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
            finally
            {
                if (!IsDisposed)
                {
                    lblLoading.Visible = false;
                    dgvItems.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Center the form on its screen
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Only center if not Maximized
            if (WindowState == FormWindowState.Normal)
            {
                // Center on screen where form is located using WorkingArea
                StartPosition = FormStartPosition.Manual;
                // Example: a 1920 by 1040 working area at (0, 0) and a 740 by 550 form give a
                // location of (590, 245).
                var screen = Screen.FromControl(this);
                Location = new Point(
                    screen.WorkingArea.Left + ((screen.WorkingArea.Width - Width) / 2),
                    screen.WorkingArea.Top + ((screen.WorkingArea.Height - Height) / 2)
                );
            }
        }

        /// <summary>
        /// Close form
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Cancels the current load and stops the timer, so no new search starts after the form
            // has closed.
            _cancellationTokenSource?.Cancel();
            _searchTimer?.Stop();
            _searchTimer?.Dispose();
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Releases the token source, the timer and the semaphore when the form is disposed
        /// explicitly.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _cancellationTokenSource?.Dispose();
                _searchTimer?.Dispose();
                _dbSemaphore?.Dispose();
            }
            base.Dispose(disposing);
        }

        // Helper class to replace parameter in expression
        private class ParameterReplacer : ExpressionVisitor
        {
            private readonly ParameterExpression _from;
            private readonly ParameterExpression _to;

            private ParameterReplacer(ParameterExpression from, ParameterExpression to)
            {
                _from = from;
                _to = to;
            }

            /// <summary>
            /// Returns a copy of the body in which every use of one parameter node becomes another.
            /// Other nodes, including other parameters, pass through unchanged.
            /// </summary>
            public static Expression Replace(Expression body, ParameterExpression from, ParameterExpression to)
            {
                return new ParameterReplacer(from, to).Visit(body);
            }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                // Matching is by reference to the exact ParameterExpression, not by name or type.
                return node == _from ? _to : base.VisitParameter(node);
            }
        }
    }
}
