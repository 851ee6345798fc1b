/*
 * Shows a person's unsettled sale invoices next to their unused source documents, and opens a
 * settlement panel for a chosen invoice. Each load creates a short-lived DBContext from the
 * injected factory and fills _originalInvoices and _originalUnusedDocuments. ApplyInvoiceFilters
 * and ApplyUnusedDocumentFilters then narrow those lists in memory, using the filter objects that
 * ReadFilterInputs fills from the toolbar. Every load path runs in a fixed order: load invoices,
 * load unused documents (the search button skips this), ApplyFilters, UpdateStatistics, UpdateUI.
 * Search typing is debounced by a WinForms timer, and F5, Escape and Ctrl+S act as shortcuts.
 */
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Controls;
using Belvivex.App.Localization;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements
{
    /// <summary>
    /// فرم نامتقارن تسویه فاکتورها
    /// </summary>
    public partial class FrmSettlementAllocationManager : BaseForm
    {
        #region Dependency Injection & Services

        /// <summary>
        /// Each load method creates its own context from this factory and disposes it at the end of
        /// the method, so no context outlives a single query.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;

        #endregion

        #region Private Fields

        /// <summary>
        /// A value of zero or less means no person was given. In that case no unused documents are
        /// loaded and ReadFilterInputs sets no person filter.
        /// </summary>
        private readonly long _personFloatAccountId;
        /// <summary>
        /// When greater than zero, ApplyInvoiceFilters narrows the invoice list to this one invoice
        /// and ignores the person filter.
        /// </summary>
        private readonly long _specificInvoiceId;
        private long _selectedInvoiceId;
        private long _selectedDocumentId;
        private CancellationTokenSource _invoicesCancellationTokenSource;
        private CancellationTokenSource _unusedCancellationTokenSource;
        private bool _isDataLoaded = false;

        /// <summary>
        /// The filtered lists are what the grids show; the original lists keep the full query
        /// results, so filters can be reapplied without going back to the database.
        /// </summary>
        private List<UnsettledInvoiceViewModel> _filteredInvoices = new();
        private List<UnsettledInvoiceViewModel> _originalInvoices = new();
        private List<UnusedSourceViewModel> _filteredUnusedDocuments = new();
        private List<UnusedSourceViewModel> _originalUnusedDocuments = new();
        private UnsettledInvoiceFilter _invoiceFilter = new();
        private UnusedSourcesFilter _unusedFilter = new();
        private SettlementStatisticsViewModel _statistics = new();
        private BindingSource _bindingSourceInvoices = new();
        private BindingSource _bindingSourceDocuments = new();
        /// <summary>
        /// Drives the debounced live search; its Tick is wired in InitializeDebounceTimer and it is
        /// restarted on every text change.
        /// </summary>
        private System.Windows.Forms.Timer _debounceTimer = new();

        #endregion

        #region Designer Controls

        private IContainer components;
        private Button btnSearch;
        private Button btnCreateSettlement;
        private BaseToolbar toolbar;
        private SplitContainer splitContainerMain;
        private TableLayoutPanel tableLayoutPanelInvoices;
        private DataGridView dataGridViewInvoices;
        private TextBox textBoxInvoices;
        private Label lblDocumentTitle;
        private TableLayoutPanel tableLayoutPanelDocuments;
        private DataGridView dataGridViewUnusedDocuments;
        private TextBox textBoxDocuments;
        private Panel panelStatistics;
        private Label lblStatisticsTitle;
        private TableLayoutPanel tableLayoutPanelStatistics;
        private Label lblStatistics1;
        private Label lblStatistics2;
        private Label lblStatistics3;
        private Label lblStatistics4;
        private Label lblStatistics5;
        private Label lblStatistics6;
        private Label lblStatistics7;
        private System.Windows.Forms.ProgressBar progressBarLoading = null!;
        private Label lblLoadingText = null!;
        private Label lblFilterInfo;
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private Panel panel4;
        private Button btnReset;

        #endregion

        #region Constructor

        /// <summary>
        /// Both ids default to 0, which opens the form with no person or invoice preselected.
        /// </summary>
        public FrmSettlementAllocationManager(
            IDbContextFactory<DBContext> dbContextFactory,
            long personFloatAccountId = 0,
            long specificInvoiceId = 0)
        {
            _dbContextFactory = dbContextFactory;

            _personFloatAccountId = personFloatAccountId;
            _specificInvoiceId = specificInvoiceId;

            // The grids, events, menus and timer are set up after InitializeComponent because they
            // configure controls that InitializeComponent creates.
            InitializeComponent();
            InitializeDataGridViews();
            RegisterEvents();
            InitializeContextMenus();
            InitializeDebounceTimer();

            // LoadInitialData is started once from the constructor and once more from the Load
            // handler when the form is shown.
            this.Load += FrmSettlementAllocationManager_Load;

            // اجرای فرآیند بارگذاری با انیمیشن لودینگ مخفی
            this.RunWithHiddenLoading(async () => await LoadInitialData());
        }

        private void FrmSettlementAllocationManager_Load(object sender, EventArgs e)
        {
            // RunSafe is given the async load so the void event handler can start it.
            EventHandlerExtensions.RunSafe(async () => await LoadInitialData());
        }

        #endregion

        #region جستجوی لحظه‌ای (Debounce Timer)

        private void InitializeDebounceTimer()
        {
            // With 500 ms, typing three characters 200 ms apart restarts the timer twice, so the
            // search runs once, 500 ms after the last keystroke.
            _debounceTimer.Interval = 500;
            _debounceTimer.Tick += DebounceTimer_Tick;
        }

        private void LiveSearch_TextChanged(object? sender, EventArgs e)
        {
            // Stop then Start resets the countdown, so only a pause in typing lets Tick fire.
            _debounceTimer.Stop();
            _debounceTimer.Start();
        }

        private void DebounceTimer_Tick(object? sender, EventArgs e)
        {
            // The timer is stopped before the search so it fires once per pause instead of
            // repeating every 500 ms.
            _debounceTimer.Stop();
            EventHandlerExtensions.RunSafe(LiveSearchAsync);
        }

        private void RegisterEvents()
        {
            // F5, Escape and Ctrl+S are handled in FrmSettlementAllocationManager_KeyDown.
            KeyDown += FrmSettlementAllocationManager_KeyDown;
            dataGridViewInvoices.SelectionChanged += dataGridViewInvoices_SelectionChanged;
            dataGridViewUnusedDocuments.SelectionChanged += dataGridViewUnusedDocuments_SelectionChanged;

            btnCreateSettlement.Click += OnCreateSettlementClick;
            btnReset.Click += OnResetClick;
            btnSearch.Click += OnSearchClick;
        }

        #endregion

        #region تنظیم اولیه و رویدادها

        private async Task LoadInitialData()
        {
            // The label shows a loading message until the load finishes. If invoices fail to load,
            // LoadInvoicesAsync replaces it with the error text.
            lblFilterInfo.Text = AppMessages.LoadingDialogData;
            // Invoices load before documents and filtering, because ApplyFilters and
            // UpdateStatistics work on the freshly assigned original lists.
            await LoadInvoicesAsync();
            await LoadUnusedDocumentsAsync();
            ApplyFilters();
            UpdateStatistics();
            UpdateUI();
            UpdateAcceptChangesButtonState();
        }

        private void InitializeContextMenus()
        {
            // Both grids get the same menu layout: two grid-specific items, a separator, then a
            // shared item, each with its own click handler.
            var invoicesMenu = new ContextMenuStrip();
            invoicesMenu.Items.Add(AppMessages.InvoicesMenuFirstItem, null, InvoicesMenuFirstItem_Click);
            invoicesMenu.Items.Add(AppMessages.InvoicesMenuSecondItem, null, InvoicesMenuSecondItem_Click);
            invoicesMenu.Items.Add(AppCommonMessages.MenuSeparator);
            invoicesMenu.Items.Add(AppMessages.MenuCommonItem, null, InvoicesMenuCommonItem_Click);
            dataGridViewInvoices.ContextMenuStrip = invoicesMenu;

            var documentsMenu = new ContextMenuStrip();
            documentsMenu.Items.Add(AppMessages.DocumentsMenuFirstItem, null, DocumentsMenuFirstItem_Click);
            documentsMenu.Items.Add(AppMessages.DocumentsMenuSecondItem, null, DocumentsMenuSecondItem_Click);
            documentsMenu.Items.Add(AppCommonMessages.MenuSeparator);
            documentsMenu.Items.Add(AppMessages.MenuCommonItem, null, DocumentsMenuCommonItem_Click);
            dataGridViewUnusedDocuments.ContextMenuStrip = documentsMenu;
        }

        private void InitializeSearchTypeCombo()
        {
            toolbar.CmbSelectType.Items.Clear();
            // Index 0 is the "all statuses" entry. ReadFilterInputs treats index 0 as no status
            // filter and any higher index as a specific status.
            toolbar.CmbSelectType.Items.Add(AppMessages.AllSettlementStatuses);

            var settlementStatusItems = AppEnumHelper.GetEnumItems<AppEnums.InvoiceSettlementType>();
            foreach (var item in settlementStatusItems)
            {
                // Items are added by display name, and ReadFilterInputs maps the chosen name back
                // to the enum through FromDescription.
                toolbar.CmbSelectType.Items.Add(item.Name);
            }

            // Selecting index 0 starts the form with no status filter.
            toolbar.CmbSelectType.SelectedIndex = 0;
        }

        private void ShowFromDatePicker()
        {
            string currentValue = toolbar.TxtFromDate.Text;
            // The current text is passed in so the picker opens at the date already typed.
            FrmPersianDatePicker.ShowDatePicker(toolbar.TxtFromDate, OnFromDateSelected, this, true, 10, currentValue, FrmPersianDatePicker.DatePickerMode.Default, null);
        }

        private void ShowToDatePicker()
        {
            string currentValue = toolbar.TxtToDate.Text;
            FrmPersianDatePicker.ShowDatePicker(toolbar.TxtToDate, OnToDateSelected, this, true, 10, currentValue, FrmPersianDatePicker.DatePickerMode.Default, null);
        }

        private void RunPrimaryAction()
        {
            EventHandlerExtensions.RunSafe(PrimaryActionAsync);
        }

        private void RunSecondaryAction()
        {
            EventHandlerExtensions.RunSafe(SecondaryActionAsync);
        }

        private void RunRefresh()
        {
            EventHandlerExtensions.RunSafe(RefreshAsync);
        }

        #endregion

        #region فیلتر و بارگذاری داده‌های فاکتور

        private async Task LoadInvoicesAsync(CancellationToken cancellationToken = default)
        {
            try
            {
                // A new context per call keeps loads independent; the using disposes it when the
                // method exits.
                using var context = _dbContextFactory.CreateDbContext();
                _originalInvoices = await GetUnsettledInvoicesAsync(context);
                // The token is checked only after the query has finished, so a cancel during the
                // query takes effect once it returns.
                cancellationToken.ThrowIfCancellationRequested();
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown so RefreshData can stop the rest of its sequence.
                throw;
            }
            catch (Exception ex)
            {
                // Any other error leaves _originalInvoices holding its previous contents, because
                // the assignment above never ran, and the message is shown in the filter label.
                lblFilterInfo.Text = $"{AppMessages.InvoiceLoadingError} {ex.Message}";
            }
        }

        private async Task<List<UnsettledInvoiceViewModel>> GetUnsettledInvoicesAsync(DBContext context)
        {
            // Every invoice from Bfis with both status fields Active is mapped to a view model.
            // PaidAmount starts at 0, RemainingAmount equals Amount (0 when null), and the status
            // is NotSettled; no allocations are read here.
            var invoices = await context.Bfis
                .Where(i => i.Status == (byte)EntityStatus.Active && i.InvoiceStatus == (byte)EntityStatus.Active)
                .Include(i => i.PersonFloatAccount)
                    .ThenInclude(pfa => pfa.Person)
                .Select(i => new UnsettledInvoiceViewModel
                {
                    InvoiceId = i.Id,
                    PersonFloatAccountId = i.PersonFloatAccountId,
                    PersonFloatAccountName = i.PersonFloatAccount.Person.Name ?? AppCommonMessages.UnknownPerson,
                    FloatTypeId = i.PersonFloatAccount.FloatTypeId,
                    DocNo = i.DocNo,
                    DocDate = i.DocDate,
                    Amount = i.Amount ?? 0,
                    PaidAmount = 0,
                    RemainingAmount = i.Amount ?? 0,
                    SettlementStatus = InvoiceSettlementType.NotSettled,
                    PaymentDays = i.PersonFloatAccount.PaymentDays,
                    CreditLine = i.PersonFloatAccount.CreditLine
                })
                .ToListAsync();

            return invoices;
        }

        private async Task LoadUnusedDocumentsAsync(CancellationToken cancellationToken = default)
        {
            try
            {
                using var context = _dbContextFactory.CreateDbContext();

                // Documents are read only for a known person; otherwise the list is emptied so the
                // grid shows nothing.
                if (_personFloatAccountId > 0)
                {
                    _originalUnusedDocuments = await GetUnusedDocumentsAsync(context, _personFloatAccountId);
                }
                else
                {
                    _originalUnusedDocuments = new List<UnusedSourceViewModel>();
                }
                cancellationToken.ThrowIfCancellationRequested();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception)
            {
                // On any non-cancel failure the document list is emptied rather than left at its
                // previous contents.
                _originalUnusedDocuments = new List<UnusedSourceViewModel>();
            }
        }

        private async Task<List<UnusedSourceViewModel>> GetUnusedDocumentsAsync(DBContext context, long personFloatAccountId)
        {
            // Selects the person's Bfvs rows that still have an unallocated part or are not tied
            // to an invoice.
            var unusedDocuments = await context.Bfvs
                .Where(p => p.PersonFloatAccountId == personFloatAccountId &&
                             (p.Amount > p.AllocatedAmount || p.InvoiceId == null))
                .Include(p => p.PersonFloatAccount)
                    .ThenInclude(pfa => pfa.Person)
                .Select(p => new UnusedSourceViewModel
                {
                    SourceDocumentId = p.Id,
                    PersonFloatAccountId = p.PersonFloatAccountId,
                    PersonFloatAccountName = p.PersonFloatAccount.Person.Name ?? AppSalesButtonMessages.UnknownPerson,
                    DocumentNo = p.DocNo,
                    DocumentDate = p.DocDate,
                    AvailableAmount = ((p.Amount ?? 0) - (p.AllocatedAmount ?? 0)),
                    DocumentType = GetDocumentTypeDescription((OtherDocumentSourceType)p.SourceType),
                    Status = DocumentStatus.Normal,
                    IsLiquidated = (p.Amount - (p.AllocatedAmount ?? 0)) <= 0,
                    IsOverdue = DateTimeHelper.GregorianToPersianDate(DateTime.Now) > DateTimeHelper.GregorianToPersianDate(p.DocDate).AddDays((int)p.PersonFloatAccount.PaymentDays),
                    PaymentDays = p.PersonFloatAccount.PaymentDays
                })
                .ToListAsync();

            return unusedDocuments;
        }

        private List<UnsettledInvoiceViewModel> ApplyInvoiceFilters(List<UnsettledInvoiceViewModel> invoices)
        {
            if (invoices == null || invoices.Count == 0)
                return new List<UnsettledInvoiceViewModel>();

            // Filtering works on a copy, so the original list passed in stays unchanged for later
            // refilters.
            var filtered = new List<UnsettledInvoiceViewModel>(invoices);

            if (!string.IsNullOrEmpty(_invoiceFilter.FromDate))
            {
                // A date that does not parse is ignored, so it does not empty the list. Both
                // bounds are inclusive: FromDate and ToDate on the same day keep invoices dated
                // exactly that DateTime.
                if (DateTimeHelper.TryParsePersianDateToGregorian(_invoiceFilter.FromDate, out DateTime fromDate))
                {
                    filtered = filtered.Where(i => i.DocDate >= fromDate).ToList();
                }
            }

            if (!string.IsNullOrEmpty(_invoiceFilter.ToDate))
            {
                if (DateTimeHelper.TryParsePersianDateToGregorian(_invoiceFilter.ToDate, out DateTime toDate))
                {
                    filtered = filtered.Where(i => i.DocDate <= toDate).ToList();
                }
            }

            if (!string.IsNullOrEmpty(_invoiceFilter.LiveSearchText))
            {
                // Trimmed, case-insensitive substring match on document number or person name;
                // null fields never match.
                string searchText = _invoiceFilter.LiveSearchText.Trim();
                filtered = filtered.Where(i =>
                    i.DocNo?.Contains(searchText, StringComparison.OrdinalIgnoreCase) == true ||
                    i.PersonFloatAccountName?.Contains(searchText, StringComparison.OrdinalIgnoreCase) == true
                ).ToList();
            }

            // ShowNotSettled wins over ShowSettled when both are set. An invoice with
            // RemainingAmount 0 counts as settled.
            if (_invoiceFilter.ShowNotSettled)
            {
                filtered = filtered.Where(i => i.RemainingAmount > 0).ToList();
            }
            else if (_invoiceFilter.ShowSettled)
            {
                filtered = filtered.Where(i => i.RemainingAmount <= 0).ToList();
            }
            else
            {
                filtered = filtered.Where(i => i.RemainingAmount > 0 || i.RemainingAmount <= 0).ToList();
            }

            if (_specificInvoiceId > 0)
            {
                // The specific-invoice path returns early, so the person filter below never
                // applies when an invoice id was given.
                filtered = filtered.Where(i => i.InvoiceId == _specificInvoiceId).ToList();

                var firstInvoice = filtered.FirstOrDefault();
                if (firstInvoice != null)
                {
                    lblDocumentTitle.Text = 
                        $"{AppMessages.InvoiceWithSpecifiedNumber } {firstInvoice.DocNo} { AppSalesButtonMessages.ForPerson} {firstInvoice.PersonFloatAccountName}";
                }
                else
                {
                    lblDocumentTitle.Text = $"{AppMessages.InvoiceWithSpecifiedNumber }  یافت نشد";
                }

                // Results are returned in ascending document date order on both return paths.
                return filtered.OrderBy(i => i.DocDate).ToList();
            }

            if (_invoiceFilter.PersonFloatAccountId.HasValue)
            {
                // The title is updated only when at least one invoice matches; otherwise it keeps
                // its previous text.
                filtered = filtered.Where(i => i.PersonFloatAccountId == _invoiceFilter.PersonFloatAccountId).ToList();

                var firstInvoice = filtered.FirstOrDefault();
                if (firstInvoice != null)
                {
                    lblDocumentTitle.Text = $" {AppMessages.InopenCredit }{firstInvoice.PersonFloatAccountName })";
                }
            }

            return filtered.OrderBy(i => i.DocDate).ToList();
        }

        private List<UnusedSourceViewModel> ApplyUnusedDocumentFilters(List<UnusedSourceViewModel> documents)
        {
            if (documents == null || documents.Count == 0)
                return new List<UnusedSourceViewModel>();

            var filtered = new List<UnusedSourceViewModel>(documents);

            if (_unusedFilter.MinAmount.HasValue)
            {
                // Both amount bounds are inclusive: MinAmount 100 and MaxAmount 500 keep documents
                // with exactly 100 or 500 available.
                filtered = filtered.Where(d => d.AvailableAmount >= _unusedFilter.MinAmount.Value).ToList();
            }

            if (_unusedFilter.MaxAmount.HasValue)
            {
                filtered = filtered.Where(d => d.AvailableAmount <= _unusedFilter.MaxAmount.Value).ToList();
            }

            // Ordered by document type, then number, so documents of the same kind sit together.
            return filtered.OrderBy(d => d.DocumentType).ThenBy(d => d.DocumentNo).ToList();
        }

        #endregion

        #region رویدادهای کلیک دکمه

        private void ReadFilterInputs()
        {
            _invoiceFilter.FromDate = toolbar.TxtFromDate.Text;
            _invoiceFilter.ToDate = toolbar.TxtToDate.Text;
            _invoiceFilter.LiveSearchText = toolbar.TxtLiveSearch.Text;
            _invoiceFilter.ShowItem = toolbar.ChkShowItem.Checked;
            _invoiceFilter.ShowItem2 = toolbar.ChkShowItem2.Checked;

            // Only a positive person id becomes a filter; 0 or less becomes null, meaning all
            // persons.
            _invoiceFilter.PersonFloatAccountId = (_personFloatAccountId <= 0) ? (long?)null : _personFloatAccountId;

            if (_specificInvoiceId > 0)
            {
                // A specific invoice overrides the person filter, matching the early return in
                // ApplyInvoiceFilters.
                _invoiceFilter.PersonFloatAccountId = null;
            }

            _unusedFilter.PersonFloatAccountId = (_personFloatAccountId <= 0) ? (long?)null : _personFloatAccountId;

            // If the selected name is empty or matches no enum description, SettlementStatusId
            // keeps whatever value it had before.
            if (toolbar.CmbSelectType.SelectedIndex > 0)
            {
                string? selectedName = toolbar.CmbSelectType.SelectedItem?.ToString();
                if (!string.IsNullOrEmpty(selectedName))
                {
                    var enumVal = AppEnumHelper.FromDescription<InvoiceSettlementType>(selectedName);
                    if (enumVal.HasValue)
                    {
                        var status = (InvoiceSettlementType)enumVal.Value;
                        _unusedFilter.SettlementStatusId = Convert.ToInt64(status);
                    }
                }
            }
            else
            {
                _unusedFilter.SettlementStatusId = null;
            }
        }

        private async Task BtnSearch_Click()
        {
            ReadFilterInputs();

            // Search reloads invoices only; unused documents keep their last loaded contents
            // before filtering.
            await LoadInvoicesAsync();
            ApplyFilters();
            UpdateStatistics();
            UpdateUI();
        }

        private async Task BtnReset_Click()
        {
            // New filter objects clear every criterion, including the person id and status, before
            // the toolbar fields are blanked.
            _invoiceFilter = new UnsettledInvoiceFilter();
            _unusedFilter = new UnusedSourcesFilter();

            toolbar.TxtFromDate.Clear();
            toolbar.TxtToDate.Clear();
            toolbar.TxtLiveSearch.Clear();
            toolbar.ChkShowItem.Checked = false;
            toolbar.ChkShowItem2.Checked = false;

            await LoadInvoicesAsync();
            await LoadUnusedDocumentsAsync();
            ApplyFilters();
            UpdateStatistics();
            UpdateUI();

            // The label reports how many invoices remain after the reset, using the count produced
            // by ApplyFilters.
            lblFilterInfo.Text = $"{AppMessages.FilterRemoved} {_filteredInvoices.Count} {AppMessages.InvoicesEqualTo}";
        }

        private void BtnSettle_Click()
        {
            // MultiSelect is false on this grid, so at most one row is selected and index 0 is the
            // selected invoice.
            if (dataGridViewInvoices.SelectedRows.Count == 0)
            {
                CustomMessageBox.Show(AppMessages.PleaseSelectInvoice);
                return;
            }

            DataGridViewRow selectedRow = dataGridViewInvoices.SelectedRows[0];
            UnsettledInvoiceViewModel? selectedInvoice = selectedRow.DataBoundItem as UnsettledInvoiceViewModel;

            if (selectedInvoice == null)
            {
                CustomMessageBox.Show(AppMessages.InvoiceDetailNotFount);
                return;
            }

            // Both ids must be positive before the settlement panel can be created for this
            // invoice and person.
            if (selectedInvoice.InvoiceId <= 0 || selectedInvoice.PersonFloatAccountId <= 0)
            {
                CustomMessageBox.Show(AppMessages.IncorrectInvoice);
                return;
            }

            var frmNsSettlementAllocation = FormFactory.CreateInvoiceSettlementPanel(selectedInvoice.InvoiceId , selectedInvoice.PersonFloatAccountId);
            // Show with an owner keeps this form usable and makes the panel an owned window of it.
            frmNsSettlementAllocation.Show(this);
        }

        #endregion

        #region Methods

        private async Task RefreshData(CancellationToken cancellationToken = default, bool showLoading = true)
        {
            try
            {
                // The token is checked between every step so a cancel stops before the next stage
                // starts.
                await LoadInvoicesAsync(cancellationToken);
                cancellationToken.ThrowIfCancellationRequested();
                await LoadUnusedDocumentsAsync(cancellationToken);
                cancellationToken.ThrowIfCancellationRequested();
                ApplyFilters();
                cancellationToken.ThrowIfCancellationRequested();
                UpdateStatistics();
                UpdateUI();
            }
            catch (OperationCanceledException)
            {
            }
        }

        private async Task RefrechForm()
        {
            await RefreshData();
        }

        private async Task InitializeForm()
        {
            await RefreshData();
        }

        #endregion

        #region تنظیم جدول‌ها

        private void InitializeDataGridViews()
        {
            InitializeInvoiceGrid();
            InitializeDocumentGrid();
        }

        private void InitializeInvoiceGrid()
        {
            // AutoGenerateColumns is off, so only the columns added below appear, and each
            // DataPropertyName must match a view-model property name for its cell to bind.
            dataGridViewInvoices.AutoGenerateColumns = false;
            dataGridViewInvoices.Columns.Clear();
            dataGridViewInvoices.RowHeadersVisible = false;
            dataGridViewInvoices.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridViewInvoices.MultiSelect = false;
            dataGridViewInvoices.AllowUserToAddRows = false;
            dataGridViewInvoices.AllowUserToDeleteRows = false;
            dataGridViewInvoices.ReadOnly = true;
            dataGridViewInvoices.RowTemplate.Height = 28;
            dataGridViewInvoices.BorderStyle = BorderStyle.FixedSingle;
            dataGridViewInvoices.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            dataGridViewInvoices.ColumnHeadersHeight = 32;

            dataGridViewInvoices.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = AppCommonMessages.DocNo,
                HeaderText = AppMessages.NumberSign,
                DataPropertyName = AppCommonMessages.DocNo,
                Width = 65
            });
            dataGridViewInvoices.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = AppCommonMessages.DocDate,
                HeaderText = AppMessages.TransactionDate,
                DataPropertyName = AppCommonMessages.DocDate,
                Width = 80
            });
            dataGridViewInvoices.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = AppCommonMessages.PersonFloatAccountName,
                HeaderText = AppMessages.FullName,
                DataPropertyName = AppCommonMessages.PersonFloatAccountName,
                Width = 150
            });
            dataGridViewInvoices.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = AppCommonMessages.Amount,
                HeaderText = AppMessages.Amount,
                DataPropertyName = AppCommonMessages.Amount,
                Width = 100,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    Format = AppCommonMessages.ReadOnlyCurrency,
                    Alignment = DataGridViewContentAlignment.MiddleLeft
                }
            });
            dataGridViewInvoices.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = AppCommonMessages.PaidAmount,
                HeaderText =  AppMessages.PaidAmount,
                DataPropertyName = AppCommonMessages.PaidAmount,
                Width = 100,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    Format = AppCommonMessages.ReadOnlyCurrency,
                    Alignment = DataGridViewContentAlignment.MiddleLeft
                }
            });
            dataGridViewInvoices.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = AppCommonMessages.RemainingAmount,
                HeaderText =  AppMessages.RemainingAmount,
                DataPropertyName = AppCommonMessages.RemainingAmount,
                Width = 100,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    Format = AppCommonMessages.ReadOnlyCurrency,
                    Alignment = DataGridViewContentAlignment.MiddleLeft
                }
            });
            dataGridViewInvoices.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = AppCommonMessages.SettlementStatusName,
                HeaderText = AppCommonMessages.SettlementStatus,
                DataPropertyName = AppCommonMessages.SettlementStatusName,
                Width = 100
            });

            // Rows are painted through DataGridViewInvoices_RowPrePaint, hooked here after the
            // columns exist.
            dataGridViewInvoices.RowPrePaint += DataGridViewInvoices_RowPrePaint;
        }

        #endregion

        #region کلیدهای میانبر

        private void FrmSettlementAllocationManager_KeyDown(object? sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                // F5 reloads through RunRefresh, and the return stops the key from reaching the
                // other checks.
                RunRefresh();
                return;
            }

            if (e.KeyCode == Keys.Escape)
            {
                // The IsDisposed check keeps Escape from calling Close on a form that is already
                // disposed.
                if (!IsDisposed) Close();
            }
            else if (e.Control && e.KeyCode == Keys.S)
            {
                // Ctrl+S goes through PerformClick, so it runs the same handler as clicking the
                // create-settlement button.
                btnCreateSettlement.PerformClick();
            }
        }

        #endregion
    }
}
