/*
 * Lists accounting documents in a grid, filtered by a date range, a document type and whether
 * auto-issued documents are shown, and lets the user view, add, edit, delete, export, chart and
 * print them. The constructor wires the toolbar and fills the type combo through
 * InitializeFormAsync; Load then sets the default dates, builds the grid columns and starts the
 * first ReloadAsync. Each reload queries a fresh database context, maps the rows to view models
 * off the UI thread and replaces bind, the full list behind binding, while live search shows
 * filtered copies of bind without changing it. _currentSearchCts is shared by ReloadAsync, the
 * reload triggers, DeleteSelectedAsync and OnFormClosing: the newest reload owns it, and only that
 * owner re-enables the grid and hides the progress bar. Add, view and edit open FrmAccDoc and
 * reload when it closes, and delete removes a document with its detail rows inside a serializable
 * transaction.
 */
using Belvivex.App.Services.ops;
using Belvivex.App.ViewModels.Acc;
using Belvivex.App.Forms.Common;
using Belvivex.App.Dtos;
using Belvivex.App.Modules.PrintModule.Forms;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Modules.PrintModule.Utilities;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;
using System.Data;

namespace Belvivex.App.Forms.acc
{
    public partial class FrmAccDocList : BaseForm
    {
        /// <summary>
        /// The form creates a new DBContext from this factory for each reload and each delete, and
        /// passes the factory on to every FrmAccDoc and to the print selector.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// Supplies the active custom field definitions that InitializeGridViewWithCustomFields
        /// turns into extra grid columns.
        /// </summary>
        private readonly ICustomFieldsService _customFieldsService;
        /// <summary>
        /// Looks up reports by the form's Name and a document id, for both print actions.
        /// </summary>
        private readonly IReportService _reportService;
        /// <summary>
        /// Holds every row from the most recent successful reload. FilterLive only reads it, so
        /// clearing the search box can always bring back the full list.
        /// </summary>
        private Utilities.Helpers.SortableBindingList<AccountingDocumentViewModel> bind;
        /// <summary>
        /// The grid's DataSource is always this BindingSource. Reloads and searches swap its
        /// DataSource, so the grid's own binding never changes.
        /// </summary>
        private BindingSource binding;
        /// <summary>
        /// Token source for ReloadAsync. Whichever reload starts last replaces it and cancels the
        /// one before.
        /// </summary>
        private CancellationTokenSource _currentSearchCts;
        /// <summary>
        /// Token source for the type-combo load, kept apart from reloads.
        /// </summary>
        private CancellationTokenSource _typeLoadCts;

        /// <summary>
        /// The three services come from the caller and are kept for the form's lifetime. No data is
        /// loaded here; loading starts through InitializeFormAsync and the Load handler.
        /// </summary>
        public FrmAccDocList(IDbContextFactory<DBContext> dbContextFactory, IReportService reportService,
                         ICustomFieldsService customFieldsService)
        {
            InitializeComponent();
            // Store the services
            _dbContextFactory = dbContextFactory;
            _reportService = reportService;
            _customFieldsService = customFieldsService;
            // Starts with an empty list, so the grid has a valid source before the first reload
            // has finished.
            bind = new Utilities.Helpers.SortableBindingList<AccountingDocumentViewModel>();
            binding = new BindingSource { DataSource = bind };

            // Wires the toolbar and loads the type combo while the form is being built. The grid
            // columns and the first data load wait for Load, below.
            this.RunWithHiddenLoading(() => InitializeFormAsync());

            Load += FrmAccDocList_Load;
        }

        /// <summary>
        /// Sets the default range, from the first of the current month to the end of the fiscal
        /// year, then builds the columns and starts the first reload. The columns are set up before
        /// ReloadAsync is started, so the loaded rows have bound columns to land in.
        /// </summary>
        private void FrmAccDocList_Load(object sender, EventArgs e)
        {
            try
            {
                var d = DateTimeHelper.ToPersianDate(DateTime.Now);
                // Keeps the first eight characters of today's Persian date and appends 01. For a
                // yyyy/MM/dd string this replaces the day with 01, which gives the first day of
                // the current month.
                baseToolbar.TxtFromDate.Text = d.Substring(0, 8) + @"01";
                baseToolbar.TxtToDate.Text = DateTimeHelper.ToPersianDate(Session.Current.FiscalYearEndDate);
                EventHandlerExtensions.RunSafe(InitializeGridViewWithCustomFields);
                EventHandlerExtensions.RunSafe(ReloadAsync);
            }
            catch (Exception ex)
            {
                Utilities.Logger.AppLogger.LogError(ex);
                if (!IsDisposed)
                    CustomMessageBox.Show(@"خطا در بارگذاری: " + ex.Message, @"خطا",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Wires the toolbar first, then fills the type combo, then applies the permission rules to
        /// the buttons. An error in any step other than the type load ends the setup and is shown
        /// to the user, but only if the form still exists and has a handle.
        /// </summary>
        private async Task InitializeFormAsync()
        {
            try
            {
                // Attaches every toolbar handler before the combo gets its data source. The
                // handlers are attached only here, and this method runs once from the constructor,
                // so each toolbar event has exactly one handler.
                await FilterOperationsUnused();

                // This try is nested, so a failed type load is only logged and the button
                // permissions below are still applied.
                try
                {
                    await LoadComboBoxSelectTypeCmbAsync();
                }
                catch (Exception ex)
                {
                    Utilities.Logger.AppLogger.LogError(ex, @"خطا در بارگذاری انواع سند");
                }

                // Runs after AutoHideUnusedButtonsAsync, so the permission checks set the final
                // visibility of the six buttons they cover.
                ActivatedFilter();
            }
            catch (Exception ex)
            {
                Utilities.Logger.AppLogger.LogError(ex, @"خطا در راه‌اندازی فرم اسناد حسابداری");
                if (!IsDisposed && IsHandleCreated)
                    CustomMessageBox.Show(@"خطا در راه‌اندازی فرم: " + ex.Message, @"خطا",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Clears the columns and the hidden and summed lists first, so a second call rebuilds the
        /// grid instead of adding duplicates. The columns are added by hand, with
        /// AutoGenerateColumns off, and each one is tied to a view model property by
        /// DataPropertyName.
        /// </summary>
        private async Task InitializeGridViewWithCustomFields()
        {
            // Clear existing columns
            dataGridViewRecData.Columns.Clear();
            dataGridViewRecData.PermanentlyHiddenColumns.Clear();
            dataGridViewRecData.ColumnsToSum.Clear();


            // These three columns stay in the grid but are never shown, because double-click,
            // view, edit, delete and print read their cells by name.
            dataGridViewRecData.PermanentlyHiddenColumns.AddRange(new List<string>
            {
                nameof(AccountingDocumentViewModel.DocumentId),
                nameof(AccountingDocumentViewModel.AccDocTypeId),
                nameof(AccountingDocumentViewModel.SourceId)
            });

            // Configure DataGridView
            dataGridViewRecData.ShowTotals = true;
            // The totals row sums only the debit and credit columns.
            dataGridViewRecData.ColumnsToSum.Add(nameof(AccountingDocumentViewModel.TotalDebit));
            dataGridViewRecData.ColumnsToSum.Add(nameof(AccountingDocumentViewModel.TotalCredit));
            dataGridViewRecData.AutoGenerateColumns = false;
            dataGridViewRecData.AllowUserToAddRows = false;
            dataGridViewRecData.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            dataGridViewRecData.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
            dataGridViewRecData.ReadOnly = true;
            dataGridViewRecData.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridViewRecData.MultiSelect = false;
            // The grid is bound to binding, not to bind, so later reloads and searches reach the
            // grid just by changing binding.DataSource.
            dataGridViewRecData.DataSource = binding;

            // Add standard columns
            dataGridViewRecData.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(AccountingDocumentViewModel.DocumentId),
                DataPropertyName = nameof(AccountingDocumentViewModel.DocumentId),
                HeaderText = @"شماره سند",
                Width = 60,
                Visible = false
            });
            // The row number column. Its values come from RowNumber, which ReloadAsync sets once
            // at load time; after a sort or a live search, each row keeps its original number.
            var _ = new DataGridViewTextBoxColumn
            {
                Name = nameof(AccountingDocumentViewModel.RowNumber),
                DataPropertyName = nameof(AccountingDocumentViewModel.RowNumber),
                HeaderText = @"ردیف",
                Width = 60,
                DefaultCellStyle = new() { Alignment = DataGridViewContentAlignment.MiddleCenter }
            };
            dataGridViewRecData.Columns.Add(_);


            dataGridViewRecData.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(AccountingDocumentViewModel.DocumentNo),
                DataPropertyName = nameof(AccountingDocumentViewModel.DocumentNo),
                HeaderText = @"کد سند",
                Width = 70,
            });

            dataGridViewRecData.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(AccountingDocumentViewModel.DocumentDate),
                DataPropertyName = nameof(AccountingDocumentViewModel.DocumentDate),
                HeaderText = @"تاریخ",
                Width = 80
            });

            dataGridViewRecData.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(AccountingDocumentViewModel.DocumentType),
                DataPropertyName = nameof(AccountingDocumentViewModel.DocumentType),
                HeaderText = @"نوع سند",
                Width = 200,
            });
            dataGridViewRecData.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(AccountingDocumentViewModel.AccDocTypeId),
                DataPropertyName = nameof(AccountingDocumentViewModel.AccDocTypeId),
                HeaderText = @"نوع سند",
                Visible = false,
            });

            dataGridViewRecData.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(AccountingDocumentViewModel.SourceId),
                DataPropertyName = nameof(AccountingDocumentViewModel.SourceId),
                HeaderText = @"شماره اصلی",
                Visible = false,
            });

            // N0 shows whole numbers with digit grouping and no decimals, for example 1234567 as
            // 1,234,567 under a culture that groups with commas.
            dataGridViewRecData.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(AccountingDocumentViewModel.TotalDebit),
                DataPropertyName = nameof(AccountingDocumentViewModel.TotalDebit),
                HeaderText = @"بدهکار",
                Width = 110,
                DefaultCellStyle = new()
                {
                    Format = "N0",
                    Alignment = DataGridViewContentAlignment.MiddleLeft
                }
            });

            dataGridViewRecData.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(AccountingDocumentViewModel.TotalCredit),
                DataPropertyName = nameof(AccountingDocumentViewModel.TotalCredit),
                HeaderText = @"بستانکار",
                Width = 110,
                DefaultCellStyle = new()
                {
                    Format = "N0",
                    Alignment = DataGridViewContentAlignment.MiddleLeft
                }
            });

            dataGridViewRecData.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(AccountingDocumentViewModel.Description),
                DataPropertyName = nameof(AccountingDocumentViewModel.Description),
                HeaderText = @"شرح",
                Width = 500
            });

            // A checkbox column for IsAutoIssued. OpenEditForm and DeleteSelectedAsync read this
            // cell and unbox it straight to bool.
            dataGridViewRecData.Columns.Add(new DataGridViewCheckBoxColumn
            {
                Name = nameof(AccountingDocumentViewModel.IsAutoIssued),
                DataPropertyName = nameof(AccountingDocumentViewModel.IsAutoIssued),
                HeaderText = @"بازدواری",
                Width = 70
            });

            // Fetches the active definitions for AccDocs, scoped to the session's company and
            // branch.
            var customFieldsList = await _customFieldsService.GetActiveCustomFieldsAsync(
                "AccDocs", Session.Current.CompanyId, Session.Current.BranchId);

            foreach (var fieldDef in customFieldsList)
            {
                // Each custom column's name and DataPropertyName are the definition's FieldName.
                // The label falls back to that FieldName when LabelText is null.
                var column = new DataGridViewTextBoxColumn
                {
                    Name = fieldDef.FieldName,
                    DataPropertyName = fieldDef.FieldName,
                    HeaderText = fieldDef.LabelText ?? fieldDef.FieldName,
                    Width = 150,
                    SortMode = DataGridViewColumnSortMode.Automatic,
                    DefaultCellStyle = new()
                    {
                        Alignment = DataGridViewContentAlignment.MiddleLeft
                    }
                };
                dataGridViewRecData.Columns.Add(column);
            }
        }
        /// <summary>
        /// Builds the type list from the cache. Entries with blank names are dropped and the rest
        /// are ordered by SortIndex, with a missing SortIndex treated as long.MaxValue so those
        /// entries go last. For example, SortIndex values 2, null and 1 come out as 1, 2, null.
        /// </summary>
        private async Task LoadComboBoxSelectTypeCmbAsync()
        {
            try
            {
                // This uses its own token source, so loading the type list and a reload do not
                // cancel each other; a later type load cancels this one.
                _typeLoadCts?.Cancel();
                _typeLoadCts = new CancellationTokenSource();
                var cancellationToken = _typeLoadCts.Token;

                // Ensure cache is loaded
                await AccDocTypeCache.InitializeAsync(_dbContextFactory);

                // A cancellation here, or any later one, is caught below and ignored, so a
                // superseded load ends quietly.
                cancellationToken.ThrowIfCancellationRequested();

                var filteredList = AccDocTypeCache.GetAll()
                                                  .Where(x => !string.IsNullOrWhiteSpace(x.Name))
                                                  .OrderBy(x => x.SortIndex ?? long.MaxValue)
                                                  .Select(x => new AccDocTypeDto { Id = x.Id, Name = x.Name })
                                                  .ToList();

                // Adds a leading entry with Id 254. ReloadAsync treats that Id as no type filter.
                filteredList.Insert(0, new AccDocTypeDto() { Id = 254, Name = @"همه" });

                // Returns before touching the combo if the form is closing or a newer type load
                // has started.
                if (IsDisposed || Disposing || cancellationToken.IsCancellationRequested)
                    return;

                // Clears the data source before setting DisplayMember and ValueMember, so the new
                // list is bound with both of them already in place.
                baseToolbar.CmbSelectType.DataSource = null;
                baseToolbar.CmbSelectType.DisplayMember = "Name";
                baseToolbar.CmbSelectType.ValueMember = "Id";
                baseToolbar.CmbSelectType.DataSource = filteredList;
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                if (!IsDisposed)
                    Utilities.Logger.AppLogger.LogError(ex, @"خطای سرعت بالا");
            }
        }
        /// <summary>
        /// Connects each toolbar event to a handler on this form, then lets the toolbar hide the
        /// buttons it does not use. The async actions go through RunSafe, and the others are called
        /// directly.
        /// </summary>
        private async Task FilterOperationsUnused()
        {
            // Both date pickers write the picked date into their text box, and
            // ShowPersianDatePicker then starts a reload.
            baseToolbar.FromDateClicked += (_, _) => ShowPersianDatePicker(baseToolbar.TxtFromDate, s => baseToolbar.TxtFromDate.Text = s);
            baseToolbar.ToDateClicked += (_, _) => ShowPersianDatePicker(baseToolbar.TxtToDate, s => baseToolbar.TxtToDate.Text = s);
            baseToolbar.CmbSelectType.Width = 200;
            baseToolbar.CmbSelectTypeIndexChanged += (_, _) => EventHandlerExtensions.RunSafe(ReloadOnTypeChangedAsync);
            baseToolbar.ShowItemChanged += (_, _) => EventHandlerExtensions.RunSafe(ReloadOnShowItemChangedAsync);
            baseToolbar.ChkShowItem.Text = @"نمایش کاربری";
            baseToolbar.AddClicked += (_, _) => OpenAddForm();
            baseToolbar.ViewClicked += (_, _) => OpenViewForm();

            baseToolbar.DeleteClicked += (_, _) => EventHandlerExtensions.RunSafe(DeleteSelectedAsync);
            baseToolbar.EditClicked += (_, _) => OpenEditForm();

            // Refresh goes through PrepareForNewSearch, which empties the live search box before
            // it reloads.
            baseToolbar.RefreshClicked += (_, _) => EventHandlerExtensions.RunSafe(PrepareForNewSearch);
            // Live search filters only the rows already loaded; it never goes to the database.
            baseToolbar.LiveSearchChanged += (_, _) => FilterLive();
            // ClearSearch only empties the text box and does not touch binding. The grid returns
            // to the full list only when FilterLive runs for the empty text.
            baseToolbar.CancelSearchClicked += (_, _) => ClearSearch();

            baseToolbar.ToExcelClicked += (_, _) => ExportGridToExcel();
            baseToolbar.ToChartClicked += (_, _) => ShowChart();
            baseToolbar.QuickPrintClicked += (_, _) => EventHandlerExtensions.RunSafe(QuickPrintAsync);
            baseToolbar.PrintInTemplateClicked += (_, _) => EventHandlerExtensions.RunSafe(PrintFromTemplateAsync);
            // The exit button closes the form unless it has already been disposed.
            baseToolbar.ExitClicked += (_, _) => { if (!IsDisposed) Close(); };
            await baseToolbar.AutoHideUnusedButtonsAsync();
        }
        // ─────────────────────────────── CRUD Operations ─────────────────────────────────────
        #region Filter after activated

        private void ActivatedFilter()
        {
            // Customize behavior
            baseToolbar.BtnAdd.Visible = Session.PermissionService.Check(AccBtn.AddDoc);
            // Each button is visible only if the session's permission service allows the matching
            // action.
            baseToolbar.BtnDelete.Visible = Session.PermissionService.Check(AccBtn.DelDoc);
            baseToolbar.BtnView.Visible = Session.PermissionService.Check(AccBtn.ViewDoc);
            baseToolbar.BtnEdit.Visible = Session.PermissionService.Check(AccBtn.EditDoc);
            baseToolbar.BtnToExcel.Visible = Session.PermissionService.Check(AccBtn.Excel);
            baseToolbar.BtnToChart.Visible = Session.PermissionService.Check(AccBtn.Chart);
        }
        #endregion
        /// <summary>
        /// Makes itself the current search, disables the grid and shows progress, then queries
        /// documents in the range. The type filter is skipped for the Id 254 entry or an unbound
        /// combo, and auto-issued documents are left out unless ChkShowItem is checked. Results
        /// come newest Id first and replace bind. Every await is followed by a cancellation check,
        /// so a reload that has been superseded stops before it reaches the grid.
        /// </summary>
        private async Task ReloadAsync()
        {
            // Cancel previous search
            _currentSearchCts?.Cancel();
            // The old token source is disposed at once. Its own reload's finally no longer matches
            // _currentSearchCts, so it will not dispose the source again or clear the progress
            // bar.
            _currentSearchCts?.Dispose();
            var cts = new CancellationTokenSource();
            _currentSearchCts = cts;
            var cancellationToken = cts.Token;

            FrmMain.ShowMarqueeProgress(true, @"در حال بارگذاری اسناد‌حسابداری...");
            if (!IsDisposed)
                ((Control)dataGridViewRecData).Enabled = false;

            try
            {
                // Load immediately - no delay
                await Task.Yield(); // Give UI a chance to update progress bar

                // A new context for each reload, disposed when the method ends. The token also
                // cancels the context's creation.
                await using var db = await _dbContextFactory.CreateDbContextAsync(cancellationToken);

                // If the date text cannot be converted and this throws, the general catch below
                // reports the error and leaves an empty list.
                var fromDate = DateTimeHelper.ToGregorianDate(baseToolbar.TxtFromDate.Text);
                var toDate = DateTimeHelper.ToGregorianDate(baseToolbar.TxtToDate.Text);

                // AsNoTracking, because the rows are only shown. Both ends of the range are
                // inclusive.
                var query = db.AccDocs.AsNoTracking()
                    .Where(a => a.DocDate >= fromDate && a.DocDate <= toDate);

                var selectedItem = baseToolbar.CmbSelectType.SelectedItem;
                var selectedDocType = selectedItem as AccDocTypeDto;

                // A null SelectedItem, as when the type load failed and the combo has no data,
                // adds no type filter, so every type is shown.
                if (selectedDocType != null && selectedDocType.Id != 254)
                {
                    query = query.Where(a => a.AccDocTypeId == selectedDocType.Id);
                }

                if (!baseToolbar.ChkShowItem.Checked)
                {
                    // With the box unchecked only documents that are not auto-issued are shown;
                    // with it checked both kinds are shown.
                    query = query.Where(a => !a.IsAutoIssued);
                }

                cancellationToken.ThrowIfCancellationRequested();

                // Orders by Id descending, so the most recently inserted document comes first. The
                // projection joins in the type's name and carries the three custom field values.
                var data = await query
                    .OrderByDescending(a => a.Id)
                    .Select(a => new TempAccountingDocumentDto
                    {
                        DocumentId = a.Id,
                        DocumentNo = a.DocNo,
                        DocumentType = a.AccDocType.Name,
                        AccDocTypeId = a.AccDocTypeId,
                        SourceId = a.SourceId,
                        DocumentDate = a.DocDate,
                        Description = a.Description,
                        TotalDebit = a.TotalDebit,
                        TotalCredit = a.TotalCredit,
                        IsAutoIssued = a.IsAutoIssued,
                        CustomField1 = a.CustomField1,
                        CustomField2 = a.CustomField2,
                        CustomField3 = a.CustomField3
                    })
                    .ToListAsync(cancellationToken);

                // Check cancellation after query
                cancellationToken.ThrowIfCancellationRequested();

                if (IsDisposed)
                    return;

                // The count is formatted with D0, so 37 documents show as 37.
                FrmMain.SetProgressStatus($"یدریافت {data.Count:D0} سند");

                // Map to ViewModel on BACKGROUND THREAD
                var filtered = await Task.Run(() =>
                {
                    // The index i starts at 0, so the first row, the one with the highest Id, gets
                    // RowNumber 1. Dates become Persian date strings here, so the grid's date
                    // column holds text.
                    return data.Select((x, i) => new AccountingDocumentViewModel
                    {
                        RowNumber = i + 1,
                        DocumentId = x.DocumentId,
                        DocumentNo = x.DocumentNo,
                        DocumentType = x.DocumentType,
                        AccDocTypeId = x.AccDocTypeId,
                        SourceId = x.SourceId,
                        DocumentDate = DateTimeHelper.ToPersianDate(x.DocumentDate),
                        Description = x.Description,
                        TotalDebit = x.TotalDebit,
                        TotalCredit = x.TotalCredit,
                        IsAutoIssued = x.IsAutoIssued,
                        CustomField1 = x.CustomField1,
                        CustomField2 = x.CustomField2,
                        CustomField3 = x.CustomField3
                    }).ToList();
                }, cancellationToken);

                // Check cancellation before UI update
                cancellationToken.ThrowIfCancellationRequested();

                // Update UI
                if (!IsDisposed)
                {
                    // bind is replaced, not refilled, so live search always filters the most
                    // recent load. The position goes back to the first row first: Mono's grid reads
                    // the old position while it makes the new list's rows ("Parameter name: y" past its end).
                    binding.Position = 0;
                    // The live search text is not applied again to the new rows; the grid shows
                    // the whole new list.
                    bind = new Utilities.Helpers.SortableBindingList<AccountingDocumentViewModel>(filtered);
                    binding.DataSource = bind;

                    // Re-apply theme with alternating colors
                    Utilities.Theming.ThemeManager.SetupAlternatingRows(dataGridViewRecData, CurrentTheme);
                    dataGridViewRecData.ClearSelection();
                }
            }
            catch (OperationCanceledException)
            {
                // Silently ignore - expected when user changes filters
            }
            catch (Exception ex)
            {
                // On any other failure the error is logged and shown, and the grid is given an
                // empty list, so rows from an earlier load are not left on screen.
                if (!IsDisposed)
                {
                    Utilities.Logger.AppLogger.LogError(ex, @"خطای بارگذاری اسناد‌حسابداری");
                    CustomMessageBox.Show("خطا در جستجو: " + ex.Message, @"خطا",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // bind is replaced too, so a later live search does not find the old rows.
                    bind = new Utilities.Helpers.SortableBindingList<AccountingDocumentViewModel>();
                    binding.DataSource = bind;
                }
            }
            finally
            {
                // Only the latest search re-enables the grid and hides the progress bar
                if (_currentSearchCts == cts)
                {
                    if (!IsDisposed)
                        dataGridViewRecData.Enabled = true;

                    FrmMain.ShowMarqueeProgress(false);
                    // Setting the field to null before disposing means the next reload finds
                    // nothing to cancel or dispose.
                    _currentSearchCts = null;
                    cts.Dispose();
                }
            }
        }
        /// <summary>
        /// Header clicks have RowIndex -1 and are ignored. The id is read from the hidden
        /// DocumentId cell; a missing value, text that does not parse, or 0 opens nothing.
        /// </summary>
        private void DataGridViewRecData_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;

            var cellValue = dataGridViewRecData.Rows[e.RowIndex].Cells["DocumentId"].Value?.ToString();
            if (string.IsNullOrWhiteSpace(cellValue) || !long.TryParse(cellValue, out var id) || id == 0)
                return;

            OpenViewForm(id);
        }
        /// <summary>
        /// Warns when no row is selected. A row whose DocumentId is missing, cannot be parsed or is
        /// 0 is ignored without a message.
        /// </summary>
        private void OpenViewForm()
        {
            if (dataGridViewRecData.CurrentRow == null)
            {
                CustomMessageBox.Show(@"لطفا یک رکورد را انتخاب کنید.", @"اطلاعات", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (!long.TryParse(dataGridViewRecData.CurrentRow.Cells[@"DocumentId"].Value?.ToString(), out var id) || id == 0) return;

            OpenViewForm(id);
        }
        /// <summary>
        /// Opens the document read-only and not modal. Closing it always starts a reload, even
        /// though nothing was edited.
        /// </summary>
        private void OpenViewForm(long id)
        {
            try
            {
                var form = new FrmAccDoc(_dbContextFactory, AppEnums.FormMode.View, id);

                form.FormClosed += (_, _) => EventHandlerExtensions.RunSafe(ReloadAsync);

                form.Show(this);
            }
            catch (Exception ex)
            {
                Utilities.Logger.AppLogger.LogError(ex, $"Error opening edit form for ID {id}");
                if (!IsDisposed)
                    CustomMessageBox.Show($"خطا در باز کردن فرم: {ex.Message}", @"خطا",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens an empty document with id 0 and reloads when that form closes.
        /// </summary>
        private void OpenAddForm()
        {
            var form = new FrmAccDoc(_dbContextFactory, AppEnums.FormMode.New, 0);

            form.FormClosed += (_, _) => EventHandlerExtensions.RunSafe(ReloadAsync);

            form.Show(this);
        }

        /// <summary>
        /// Applies the same row checks as OpenViewForm, then refuses auto-issued documents of any
        /// type. DeleteSelectedAsync, by contrast, lets through auto-issued documents whose type is
        /// ManualAcc.
        /// </summary>
        private void OpenEditForm()
        {
            if (dataGridViewRecData.CurrentRow == null)
            {
                CustomMessageBox.Show(@"لطفا یک رکورد را انتخاب کنید.", @"اطلاعات", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (!long.TryParse(dataGridViewRecData.CurrentRow.Cells[@"DocumentId"].Value?.ToString(), out var id) || id == 0) return;

            // The unboxing cast needs the cell to hold a boxed bool.
            if ((bool)dataGridViewRecData.CurrentRow.Cells[@"IsAutoIssued"].Value)
            {
                CustomMessageBox.Show("این سند مربوط به عملیات اتوماتیک بوده و قابل ویرایش نمی‌باشد.", "اطلاعات",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var form = new FrmAccDoc(_dbContextFactory, AppEnums.FormMode.Edit, id);

            form.FormClosed += (_, _) => EventHandlerExtensions.RunSafe(ReloadAsync);

            form.Show(this);
        }

        /// <summary>
        /// Takes over from any reload in progress, reads the selected row, blocks auto-issued
        /// documents whose type is not ManualAcc, and asks for confirmation with No as the default.
        /// It then deletes the document and its details in one serializable transaction, first
        /// clearing the posted flag on the linked stock document when the type is ManualAcc. Any
        /// reload is started only after the commit.
        /// </summary>
        private async Task DeleteSelectedAsync()
        {
            // Check current row
            if (dataGridViewRecData.CurrentRow == null)
            {
                DialogHelper.ShowWarning(@"لطفا یک رکورد را انتخاب کنید.", @"اطلاعات");
                return;
            }

            // Cancel any ongoing search
            _currentSearchCts?.Cancel();
            _currentSearchCts?.Dispose();
            // The cancelled reload's finally will not match the null source set below, so if a
            // reload was running the grid is re-enabled and the progress bar hidden here.
            if (_currentSearchCts != null && !IsDisposed)
            {
                dataGridViewRecData.Enabled = true;
                FrmMain.ShowMarqueeProgress(false);
            }
            _currentSearchCts = null;

            var docId = dataGridViewRecData.CurrentRow.Cells[@"DocumentId"].Value?.ToString();
            if (string.IsNullOrWhiteSpace(docId) || !long.TryParse(docId, out var id) || id == 0)
                return;

            // The row values are read before the confirmation dialog, from whichever row was
            // current at that moment. The casts need a boxed bool and a boxed long, while SourceId
            // becomes null if its cell does not hold a long.
            bool isAutoIssued = (bool)dataGridViewRecData.CurrentRow.Cells[@"IsAutoIssued"].Value;
            long typeId = (long)dataGridViewRecData.CurrentRow.Cells[@"AccDocTypeId"].Value;
            long? sourceId = dataGridViewRecData.CurrentRow.Cells[@"SourceId"].Value as long?;
            // Only ManualAcc types get the stock-document update below, and only they may delete
            // auto-issued documents.
            bool editable = OperationHelper.IsOperationType(typeId, Utilities.Cache.OperationCache.OperationType.ManualAcc);

            if (isAutoIssued && !editable)
            {
                CustomMessageBox.Show("این سند مربوط به عملیات اتوماتیک بوده و قابل ویرایش نمی‌باشد.", "اطلاعات",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (CustomMessageBox.Show(
                    $"آیا مطمئن هستید که میخواهید سند شماره {id} را حذف کنید.",
                    @"حذف سند",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            {
                return;
            }

            // This context and transaction are not tied to a cancellation token, so the delete is
            // not interrupted by later reloads.
            await using var db = await _dbContextFactory.CreateDbContextAsync();
            await using var transaction = await db.Database
                .BeginTransactionAsync(IsolationLevel.Serializable);

            try
            {
                // Load FRESH entities within transaction

                var accDoc = await db.AccDocs
                    .Include(a => a.AccDocDetails)
                    .AsTracking()
                    .FirstOrDefaultAsync(a => a.Id == id);

                // The document may already be gone, for example when another user deleted it after
                // this list was loaded.
                if (accDoc == null)
                {
                    await transaction.RollbackAsync();
                    DialogHelper.ShowError("سند یافت نشد", @"خطا");
                    return;
                }

                // A null sourceId makes sourceId > 0 false, so a document without a source skips
                // this block.
                if (editable && sourceId > 0)
                {
                    // Load the related stock document
                    var stockDoc = await db.StockDocs
                        .FirstOrDefaultAsync(sd => sd.Id == sourceId.Value);

                    if (stockDoc != null)
                    {
                        // Mark the stock document as NOT posted
                        stockDoc.IsAccountingPosted = false;
                        stockDoc.UpdatedBy = Session.Current.UserId;
                        stockDoc.UpdateServerDateTime = DateTime.Now;
                        // Marks the stock document as no longer posted, records who changed it and
                        // when, and increments UpdateVersion by one.
                        stockDoc.UpdateVersion += 1;
                    }
                }

                // Delete the accounting document
                db.AccDocDetails.RemoveRange(accDoc.AccDocDetails);
                db.AccDocs.Remove(accDoc);

                // Save all changes
                await db.SaveChangesAsync();
                await transaction.CommitAsync();

                if (!IsDisposed)
                {
                    DialogHelper.ShowSuccess("سند با موفقیت حذف شد.", "✅ موفق");
                }

                // Reloads only after the commit, so the list no longer shows the deleted document.
                if (!IsDisposed)
                    await ReloadAsync();

            }
            catch (DbUpdateException ex)
            {
                await transaction.RollbackAsync();
                Utilities.Logger.AppLogger.LogError(ex,
                    $"خطای دسترسی همزمان در حذف سند {id}");

                // When the inner message contains the phrase checked here, a try-again message is
                // shown. Otherwise the inner exception's message is shown, or the outer one if
                // there is no inner exception.
                var message = ex.InnerException?.Message?.Contains("دسترسی همزمان") == true
                    ? "سند توسط کاری دیگر تغییر یافته. لطفا دوباره تلاش کنید."
                    : @"خطا در حذف سند: " + (ex.InnerException?.Message ?? ex.Message);

                if (!IsDisposed)
                {
                    DialogHelper.ShowError(message, @"خطای دسترسی همزمان");
                }
            }
            catch (Exception ex)
            {
                await transaction.RollbackAsync();

                Utilities.Logger.AppLogger.LogError(ex,
                    $"خطای دسترسی همزمان در حذف سند {id}");

                if (!IsDisposed)
                {
                    DialogHelper.ShowError(@"خطا در حذف سند: " + ex.Message, @"خطا");
                }
            }
        }
        // ───────────────────────────────── Filter / Search ─────────────────────────────────────

        // Live filtering
        private void FilterLive()
        {
            // Filters the rows in memory. Empty or whitespace text brings back bind itself.
            // Otherwise the Id is matched as a case-sensitive substring, so 12 matches Ids 112 and
            // 1203, and the number, type, description and the three custom fields are matched
            // ignoring case. Dates and amounts are not searched.
            if (IsDisposed) return;

            var filterText = baseToolbar.TxtLiveSearch.Text.Trim();
            if (string.IsNullOrWhiteSpace(filterText))
            {
                binding.DataSource = bind;
                return;
            }

            var filteredList = bind
                .Where(a =>
                    a.DocumentId.ToString().Contains(filterText) ||
                    (a.DocumentNo?.Contains(filterText, StringComparison.OrdinalIgnoreCase) == true) ||
                    (a.DocumentType?.Contains(filterText, StringComparison.OrdinalIgnoreCase) == true) ||
                    (a.Description?.Contains(filterText, StringComparison.OrdinalIgnoreCase) == true) ||
                    (a.CustomField1?.Contains(filterText, StringComparison.OrdinalIgnoreCase) == true) ||
                    (a.CustomField2?.Contains(filterText, StringComparison.OrdinalIgnoreCase) == true) ||
                    (a.CustomField3?.Contains(filterText, StringComparison.OrdinalIgnoreCase) == true)
                )
                .ToList();

            // Each keystroke builds a new list from bind, so filtering never removes rows from
            // bind itself. The position goes back to the first row first, as in ReloadAsync.
            binding.Position = 0;
            binding.DataSource = new Utilities.Helpers.SortableBindingList<AccountingDocumentViewModel>(filteredList);
        }

        // Clear live search
        private void ClearSearch()
        {
            baseToolbar.TxtLiveSearch.Text = string.Empty;
        }

        /// <summary>
        /// Cancels any running reload and empties the live search box before loading again, so the
        /// new rows are not shown through old search text.
        /// </summary>
        private async Task PrepareForNewSearch()
        {
            _currentSearchCts?.Cancel();

            if (!IsDisposed)
                baseToolbar.TxtLiveSearch.Clear();

            if (!IsDisposed)
                await ReloadAsync();
        }

        /// <summary>
        /// Returns before the form has a handle, so a type change raised during setup starts no
        /// load; the Load handler performs the first one.
        /// </summary>
        private async Task ReloadOnTypeChangedAsync()
        {
            _currentSearchCts?.Cancel();

            if (!IsHandleCreated || IsDisposed)
                return;

            await ReloadAsync();
        }

        /// <summary>
        /// Reloads when the show-auto-issued checkbox changes, since ReloadAsync reads that
        /// checkbox to decide whether auto-issued documents are excluded.
        /// </summary>
        private async Task ReloadOnShowItemChangedAsync()
        {
            _currentSearchCts?.Cancel();

            if (IsDisposed)
                return;

            await ReloadAsync();
        }

        /// <summary>
        /// Opens the picker on the control's current text. Setting the text from code does not
        /// start a reload by itself, so the callback starts one after writing the date.
        /// </summary>
        private void ShowPersianDatePicker(Control attachControl, Action<string>? setText)
        {
            var currentDate = attachControl.Text;

            FrmPersianDatePicker.ShowDatePicker(attachControl, selectedDate =>
            {
                setText?.Invoke(selectedDate);
                // We need to trigger reload since text changed programmatically
                EventHandlerExtensions.RunSafe(ReloadAsync);
            }, this, true, 10, currentDate, FrmPersianDatePicker.DatePickerMode.Default);
        }

        // Override 
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Cancels any running reload and detaches the double-click handler before the base
            // closing logic runs. The empty catch lets base.OnFormClosing run even if this cleanup
            // throws.
            try
            {
                // Remove event handlers to prevent memory leaks
                dataGridViewRecData.CellDoubleClick -= DataGridViewRecData_CellDoubleClick;

                _currentSearchCts?.Cancel();
                _currentSearchCts?.Dispose();
                _currentSearchCts = null;

                // binding is disposed here when the form starts closing.
                binding?.Dispose();
            }

            catch { }

            base.OnFormClosing(e);
        }
        /// <summary>
        /// Does nothing while the grid is disabled during a reload. It exports what the grid
        /// currently shows, including any live-search filter. The file name is today's Persian date
        /// with each slash replaced by an underscore, so it can be used in a file name, followed by
        /// a fixed suffix.
        /// </summary>
        private void ExportGridToExcel()
        {
            if (!dataGridViewRecData.Enabled) return;

            try
            {
                // Validate data exists
                if (dataGridViewRecData.Rows.Count == 0)
                {
                    CustomMessageBox.Show(@"هیچ داده‌ای برای خروجی یافت نشد", @"اطلاعات", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Export to Excel
                var fileName = DateTimeHelper.GetCurrentPersianDate().Replace("/", "_").Trim() + @"_اسناد حسابداری";
                Utilities.DataGridViewExport.ExcelExportHelper.ExportToExcel(dataGridViewRecData, fileName + ".xlsx", fileName);
            }
            catch (Exception ex)
            {
                Utilities.Logger.AppLogger.LogError(ex, "خطا در خروجی اکسل");
                if (!IsDisposed)
                    CustomMessageBox.Show($@"خطا در ایجاد خروجی: {ex.Message}", @"خطا",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Has the same reload guard as the export. The chart form gets the grid itself, not a copy
        /// of its rows.
        /// </summary>
        private void ShowChart()
        {
            if (!dataGridViewRecData.Enabled) return;

            try
            {
                // The IsNewRow check also covers a grid whose only row is the blank add row.
                if (dataGridViewRecData.Rows.Count == 0 || dataGridViewRecData.Rows[0].IsNewRow)
                {
                    CustomMessageBox.Show(@"داده‌ای برای نمایش نمودار وجود ندارد", @"اطلاعات", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Open the chart form
                var chartForm = new ChartForm(dataGridViewRecData);
                chartForm.Show(this);
            }
            catch (Exception ex)
            {
                Utilities.Logger.AppLogger.LogError(ex, "خطا در نمایش نمودار");
                if (!IsDisposed)
                    CustomMessageBox.Show($@"خطا در نمایش نمودار: {ex.Message}", @"خطا",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Prints the selected document. The report is looked up by the form's Name, which the
        /// designer sets to FrmAccDocList, together with the document id. The report is fetched
        /// through a delegate passed to ReportPrinter.ShowAsync.
        /// </summary>
        private async Task QuickPrintAsync()
        {
            if (IsDisposed)
                return;

            if (dataGridViewRecData.CurrentRow == null)
                return;

            if (!long.TryParse(dataGridViewRecData.CurrentRow.Cells[@"DocumentId"].Value?.ToString(), out var docId) || docId == 0)
                return;

            await ReportPrinter.ShowAsync(() => _reportService.GetReportAsync(Name, docId), @"سند حسابداری");
        }
        /// <summary>
        /// Fetches the report data first and warns if there is none. Disposal is checked again
        /// after that await, because the form may close while the data loads, and only then is the
        /// template selector shown with the fetched data.
        /// </summary>
        private async Task PrintFromTemplateAsync()
        {
            if (IsDisposed)
                return;

            if (dataGridViewRecData.CurrentRow == null)
                return;

            if (!long.TryParse(dataGridViewRecData.CurrentRow.Cells[@"DocumentId"].Value?.ToString(), out var docId) || docId == 0)
                return;

            var reportResult = await _reportService.GetReportDataAsync(Name, docId);
            if (reportResult == null)
            {
                DialogHelper.ShowWarning(@"گزارش چاپی مناسبی یافت نشد", @"اطلاعات");
                return;
            }

            if (IsDisposed)
                return;

            // Open print selector
            await Utilities.Helpers.FormDialogHelper.ShowDialogAsync(new FrmPrintSelector(_reportService, _dbContextFactory, Name, @"اسناد حسابداری", reportResult, docId), this);
        }
    }
}
