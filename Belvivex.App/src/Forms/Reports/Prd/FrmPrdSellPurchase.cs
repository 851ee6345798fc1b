/*
 * Shows a grid of invoice lines for one product, filtered by invoice type, by the session's
 * company and branch, and by a live search text, with export to Excel and PDF. The constructor
 * stores the product id. Toolbar wiring, filling the invoice-type combo and button permissions run
 * through RunWithHiddenLoading, while the Load handler builds the grid columns and starts the
 * first load. Combo changes, refresh and a 300 ms debounced search all lead to LoadDataAsync,
 * which replaces the grid's data source. Two CancellationTokenSource fields are shared: each new
 * load or keystroke cancels the previous one, and closing the form cancels both.
 */
using Belvivex.App.Controls;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Dtos;
using static Belvivex.App.Dtos.Session;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Forms.Reports.Prd
{
    public partial class FrmPrdSellPurchase : BaseForm
    {
        /// <summary>
        /// Each load or export creates a short-lived DBContext from this factory, and `await using`
        /// disposes it when that method ends.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// Invoice type id selected in cmbInvoiceType. It stays 0 until the combo is filled or when
        /// the selected value cannot be parsed, and LoadDataAsync refuses to query with 0.
        /// </summary>
        private long _operationTypeId;
        /// <summary>
        /// Product whose invoice lines are listed. It is set once by the constructor, and a value
        /// of 0 or less makes every load stop with an error message.
        /// </summary>
        private long _productId;
        /// <summary>
        /// Delay token for the live search. It is replaced on each text change, so only the last
        /// change within 300 ms reaches LoadDataAsync.
        /// </summary>
        private CancellationTokenSource? _debounceCts;
        /// <summary>
        /// Token of the load in flight. LoadDataAsync replaces it at the start of each call, and
        /// the combo handler, RefreshAsync and OnFormClosing cancel it.
        /// </summary>
        private CancellationTokenSource? _loadCts;

        public FrmPrdSellPurchase(IDbContextFactory<DBContext> dbContextFactory, long productId)
        {
            InitializeComponent();

            _dbContextFactory = dbContextFactory;
            _productId = productId;

            // Toolbar events, the invoice-type combo and permission-based button visibility are
            // set up through RunWithHiddenLoading. The Load handler below covers the grid and the
            // first data load.
            this.RunWithHiddenLoading(async () => await InitializeAfterShownAsync(), "بارگذاری فرم");
            Load += FrmPrdSellPurchase_Load;
        }

        private void FrmPrdSellPurchase_Load(object? sender, EventArgs e)
        {
            try
            {
                // Columns must exist before any data is bound, because AutoGenerateColumns is
                // turned off and binding relies on each column's DataPropertyName matching a row
                // property name.
                ConfigureGrid();

                // The handler returns before the query finishes. The load uses whatever
                // _operationTypeId holds at this moment, and LoadDataAsync rejects 0 with a
                // message.
                EventHandlerExtensions.RunSafe(async () =>
                await LoadDataAsync(_operationTypeId, _productId, string.Empty), "بارگذاری گزارش");
            }
            catch (Exception ex)
            {
                // Setup errors are logged, and shown only while the form still exists.
                AppLogger.LogError(ex);
                if (!this.IsDisposed)
                    CustomMessageBox.Show("خطا در بارگذاری: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private async Task InitializeAfterShownAsync()
        {
            // Events are attached and unused buttons hidden first. Filling the combo then raises
            // SelectedIndexChanged and a filtered load. Permission visibility is applied last, so
            // it sets the final Visible value of those three buttons.
            await InitializeToolbarAsync();
            OperationType_Search();
            DisableUnPermissionButtons();
        }

        private async Task InitializeToolbarAsync()
        {
            baseToolbar.RefreshClicked += Toolbar_RefreshClicked;
            baseToolbar.ToPDFClicked += Toolbar_ToPDFClicked;
            baseToolbar.ToExcelClicked += Toolbar_ToExcelClicked;
            baseToolbar.LiveSearchChanged += TxtLiveSearch_TextChanged;
            baseToolbar.CancelSearchClicked += Toolbar_CancelSearchClicked;
            baseToolbar.ExitClicked += Toolbar_ExitClicked;
            await baseToolbar.AutoHideUnusedButtonsAsync();
        }

        // ============ Permissions ============

        private void DisableUnPermissionButtons()
        {
            // Each of these three buttons' visibility follows a single permission check. A passing
            // check sets Visible to true even if AutoHideUnusedButtonsAsync hid the button.
            baseToolbar.BtnToExcel.Visible =
             PermissionService.Check(PermissionKey.GetPermissionNumber(Permission.PrintReportToExcel));
            baseToolbar.BtnToPDF.Visible =
             PermissionService.Check(PermissionKey.GetPermissionNumber(Permission.PrintReportToPDF));
            baseToolbar.BtnProfileView.Visible =
               PermissionService.Check(PermissionKey.GetPermissionNumber(Permission.ProfilePoint));
        }

        private bool HasPermissionByOperationType(long operationTypeId)
        {
            // Maps each of the four invoice types to its report permission and allows it unless
            // denied. Any other id yields false, so it is left out of the combo and, if positive,
            // makes LoadDataAsync return without querying.
            return operationTypeId switch
            {
                (int)InvoiceType.Sale => !PermissionService.Deny(PermissionKey.GetPermissionNumber(Permission.SellReportMgr)),
                (int)InvoiceType.Purchase => !PermissionService.Deny(PermissionKey.GetPermissionNumber(Permission.BuyReportMgr)),
                (int)InvoiceType.SaleReturn => !PermissionService.Deny(PermissionKey.GetPermissionNumber(Permission.SellBackReportMgr)),
                (int)InvoiceType.PurchaseReturn => !PermissionService.Deny(PermissionKey.GetPermissionNumber(Permission.BuyBackReportMgr)),
                _ => false,
            };
        }

        // ============ Events ============

        private void CmbOperation_SelectedIndexChanged(object? sender, EventArgs e)
        {
            // A null selection, as when the data source is empty, loads nothing.
            if (cmbInvoiceType.SelectedValue == null)
                return;

            // While DataSource is assigned but ValueMember not yet set, SelectedValue is the
            // OperationTypeDto itself. Afterwards it is the Id, parsed from its text, so an Id of
            // 2 arrives as "2" and becomes 2. Anything unparsable leaves 0, which LoadDataAsync
            // rejects with a message.
            if (cmbInvoiceType.SelectedValue is OperationTypeDto opDto)
                _operationTypeId = (short)opDto.Id;
            else if (short.TryParse(cmbInvoiceType.SelectedValue?.ToString(), out short opId))
                _operationTypeId = opId;
            else
                _operationTypeId = 0;

            // Cancels the running load at once so its rows are not bound after the type changed.
            // LoadDataAsync cancels again when it starts.
            _loadCts?.Cancel();
            EventHandlerExtensions.RunSafe(async () =>
                await LoadDataAsync(_operationTypeId, _productId, baseToolbar.TxtLiveSearch.Text), "تغییر نوع عملیات");
        }

        private void Toolbar_RefreshClicked(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(async () => await RefreshAsync(), "بروزرسانی");
        }

        private void Toolbar_ToPDFClicked(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(async () => await ExportPdfAsync(), "خروج به PDF");
        }

        private void Toolbar_ToExcelClicked(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(async () => await ExportExcelAsync(), "خروج به اکسل");
        }

        private void Toolbar_CancelSearchClicked(object? sender, EventArgs e)
        {
            ClearSearch();
        }

        private void Toolbar_ExitClicked(object? sender, EventArgs e)
        {
            OnExit();
        }

        private void ClearSearch()
        {
            // This only clears the text. Any reload depends on the toolbar raising
            // LiveSearchChanged for this change, which then goes through the debounce.
            baseToolbar.TxtLiveSearch.Text = string.Empty;
        }

        private void OnExit()
        {
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Any exception from cancelling or disposing is ignored, so the base closing logic
            // still runs.
            try
            {
                // Cancelling before disposing ends a pending delay or query with
                // OperationCanceledException, which both methods swallow. Nulling the fields turns
                // later `?.` calls into no-ops.
                _debounceCts?.Cancel();
                _debounceCts?.Dispose();
                _debounceCts = null;
                _loadCts?.Cancel();
                _loadCts?.Dispose();
                _loadCts = null;
            }
            catch
            {
            }

            base.OnFormClosing(e);
        }

        // ============ Data ============
        private void OperationType_Search()
        {
            // Builds the combo items from the invoice-type enum, keeping only types the user may
            // report on.
            var opTypes = AppEnumHelper
            .GetEnumItems<AppEnums.InvoiceType>()
            .Where(m => HasPermissionByOperationType(m.Id))
            .Select(m => new OperationTypeDto { Id = m.Id, Name = m.Name })
            .ToList();

            // With no permitted type, the combo is emptied, a warning shown and _operationTypeId
            // left unchanged.
            if (!opTypes.Any())
            {
                cmbInvoiceType.DataSource = null;
                CustomMessageBox.Show("شما مجوز استفاده ندارید", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Assigning DataSource before DisplayMember and ValueMember raises
            // SelectedIndexChanged with the DTO as SelectedValue, which the handler accepts and
            // uses to start a load.
            cmbInvoiceType.DataSource = opTypes;
            cmbInvoiceType.DisplayMember = nameof(OperationTypeDto.Name);
            cmbInvoiceType.ValueMember = nameof(OperationTypeDto.Id);

            // Id 1 is selected when permitted, otherwise the first permitted type.
            // _operationTypeId is set directly here as well as through the change handler.
            long curId = 1;

            if (opTypes.Any(m => m.Id == curId))
            {
                cmbInvoiceType.SelectedValue = curId;
                _operationTypeId = curId;
            }
            else
            {
                cmbInvoiceType.SelectedIndex = 0;
                _operationTypeId = opTypes.First().Id;
            }
        }

        private void TxtLiveSearch_TextChanged(object? sender, EventArgs e)
        {
            ScheduleSearch(baseToolbar.TxtLiveSearch.Text);
        }

        private void ScheduleSearch(string searchText)
        {
            EventHandlerExtensions.RunSafe(async () =>
                await DebounceSearchAsync(searchText), "جستجو");
        }

        private async Task DebounceSearchAsync(string searchText)
        {
            // Each keystroke cancels the previous wait. For example, typing "ab" within 300 ms
            // cancels the wait started for "a", so one load runs, 300 ms after "b".
            _debounceCts?.Cancel();
            _debounceCts?.Dispose();
            _debounceCts = new CancellationTokenSource();
            var token = _debounceCts.Token;

            try
            {
                await Task.Delay(300, token);

                if (token.IsCancellationRequested)
                    return;

                // Reads the textbox again rather than searchText, so the load uses the text
                // current when the delay ends.
                await LoadDataAsync(_operationTypeId, _productId, baseToolbar.TxtLiveSearch.Text);
            }
            catch (OperationCanceledException)
            {
            }
        }

        private async Task RefreshAsync()
        {
            // Cancels the running load, clears the search text and reloads at once with empty
            // text, keeping the current invoice type.
            _loadCts?.Cancel();

            if (!this.IsDisposed)
                baseToolbar.TxtLiveSearch.Text = string.Empty;

            await LoadDataAsync(_operationTypeId, _productId, baseToolbar.TxtLiveSearch.Text);
        }

        public async Task LoadDataAsync(long operationTypeId, long productId, string searchText = "")
        {
            // Cancels and replaces the previous load's source first. An older query still awaiting
            // then ends with OperationCanceledException instead of binding its rows.
            _loadCts?.Cancel();
            _loadCts?.Dispose();
            _loadCts = new CancellationTokenSource();
            var token = _loadCts.Token;

            try
            {
                if (!this.IsDisposed)
                {
                    // The grid is disabled and emptied while the query runs. The finally block
                    // re-enables it on every exit path, including the early returns below.
                    dgvResult.Enabled = false;
                    dgvResult.DataSource = null;
                }

                await using var db = await _dbContextFactory.CreateDbContextAsync(token);

                // Loads invoices with their lines, each line's product and that product's unit,
                // the line's own unit and the person account. No tracking is used because rows are
                // only read.
                var query = db.Invoices
                    .AsNoTracking()
                    .Include(m => m.InvoiceDetails!)
                        .ThenInclude(d => d.Product!)
                            .ThenInclude(p => p.Unit)
                    .Include(m => m.InvoiceDetails!)
                        .ThenInclude(d => d.Unit)
                    .Include(m => m.PersonFloatAccount)
                    .AsQueryable();

                // A product id is required: 0 or less shows an error and ends the load with the
                // grid empty.
                if (productId > 0)
                {
                    query = query.Where(m => m.InvoiceDetails!.Any(d => d.ProductId == productId));
                }
                else
                {
                    if (!this.IsDisposed)
                        CustomMessageBox.Show("کالا انتخاب نشده است", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Company and branch ids from the session narrow the query only when positive. A
                // value of 0 leaves every company or branch in.
                if (Session.Current.CompanyId > 0)
                {
                    query = query.Where(m => m.CompanyId == Session.Current.CompanyId);
                }

                if (Session.Current.BranchId > 0)
                {
                    query = query.Where(m => m.BranchId == Session.Current.BranchId);
                }

                // A positive type is checked against permissions again, and the load returns
                // silently with an empty grid when it is denied. A value of 0 or less shows an
                // error.
                if (operationTypeId > 0)
                {
                    if (!HasPermissionByOperationType(operationTypeId))
                        return;

                    query = query.Where(m => m.InvoiceTypeId == operationTypeId);
                }
                else
                {
                    if (!this.IsDisposed)
                        CustomMessageBox.Show("خطا در نوع عملیات", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Keeps an invoice when any line's product or unit name, or the person's name or
                // code, contains the text. A match on another product's line still keeps the
                // invoice, and its line for this product is then shown.
                if (!string.IsNullOrWhiteSpace(searchText))
                {
                    query = query.Where(m =>
                        m.InvoiceDetails!.Any(d => d.Product!.Name.Contains(searchText)) ||
                        m.PersonFloatAccount!.Name.Contains(searchText) ||
                        m.PersonFloatAccount!.Code.Contains(searchText) ||
                        m.InvoiceDetails!.Any(d => d.Unit!.Name.Contains(searchText)));
                }

                token.ThrowIfCancellationRequested();

                // Flattens to one row per invoice line and then keeps only this product's lines,
                // since the filter above admits every line of a matching invoice. Rows are ordered
                // newest date first, then highest document number.
                var data = await query.SelectMany(m => m.InvoiceDetails!,
                    (m, d) => new
                    {
                        m.DocDate,
                        m.DocNo,
                        PersonCode = m.PersonFloatAccount!.Code,
                        PersonName = m.PersonFloatAccount!.Name,
                        d.Quantity,
                        MeasureUnit = d.Unit!.Name,
                        d.UnitPrice,
                        d.DiscountPercent,
                        DiscountPrice = d.DiscountAmount,
                        d.TaxPercent,
                        TaxPrice = d.TaxAmount,
                        TotalPrice = d.TotalAmount,
                        d.CalculatedQuantity,
                        MainMeasureUnit = d.Product!.Unit!.Name,
                        m.Id,
                        ProductName = d.Product!.Name,
                        d.ProductId
                    })
                    .Where(m => m.ProductId == productId)
                    .OrderByDescending(m => m.DocDate).ThenByDescending(m => m.DocNo)
                    .ToListAsync(token);

                token.ThrowIfCancellationRequested();

                if (!this.IsDisposed)
                {
                    // Numbers rows after sorting, so the first row gets 1. Property names here
                    // must equal the column names set in ConfigureGrid, or those columns stay
                    // blank.
                    var reportData = data.Select((m, index) => new
                    {
                        Number = index + 1,
                        DocDate = DateTimeHelper.ToPersianDate(m.DocDate),
                        m.DocNo,
                        m.PersonCode,
                        m.PersonName,
                        m.Quantity,
                        m.MeasureUnit,
                        m.UnitPrice,
                        m.DiscountPercent,
                        m.DiscountPrice,
                        m.TaxPercent,
                        m.TaxPrice,
                        m.TotalPrice,
                        m.CalculatedQuantity,
                        m.MainMeasureUnit,
                        m.Id
                    }).ToList();

                    if (!this.IsDisposed)
                    {
                        // Binds the rows through SortableBindingList, then reapplies the theme's
                        // alternating row colours and clears the default selection.
                        dgvResult.DataSource = new SortableBindingList<object>(reportData);
                        ThemeManager.SetupAlternatingRows(dgvResult, CurrentTheme);
                        dgvResult.ClearSelection();
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                // A cancelled load ends silently. Any other failure is shown and logged.
                if (!this.IsDisposed)
                    CustomMessageBox.Show("خطا در گزارش گیری: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);

                AppLogger.LogError(ex);
            }
            finally
            {
                if (!this.IsDisposed)
                {
                    dgvResult.Enabled = true;
                }
            }
        }

        // ============ Grid ============
        private void ConfigureGrid()
        {
            // Columns are defined by hand, so only listed properties show. Each column's Name and
            // DataPropertyName must equal a property of the rows built in LoadDataAsync.
            dgvResult.AutoGenerateColumns = false;
            dgvResult.Columns.Clear();
            dgvResult.ReadOnly = true;
            dgvResult.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // Each tuple holds a property name, header, width and alignment tag. A width of 0
            // makes a hidden column, used here for the invoice Id.
            var cols = new[]
            {
                ("Number","#",50,ColumnTypeAlign.Center),
                ("DocDate","تاریخ",70,ColumnTypeAlign.MiddleRight),
                ("DocNo","شماره سند",80,ColumnTypeAlign.MiddleRight),
                ("PersonCode","کد تفصیلی",70,ColumnTypeAlign.MiddleRight),
                ("PersonName","شرح تفصیلی",350,ColumnTypeAlign.MiddleRight),
                ("Quantity","تعداد",70,ColumnTypeAlign.MiddleLeft),
                ("MeasureUnit","واحد شمارش",100,ColumnTypeAlign.MiddleRight),
                ("UnitPrice","قیمت واحد",100,ColumnTypeAlign.MiddleLeft),
                ("DiscountPercent","درصد تخفیف",70,ColumnTypeAlign.MiddleLeft),
                ("DiscountPrice","مبلغ تخفیف",100,ColumnTypeAlign.MiddleLeft),
                ("TaxPercent","درصد عوارض",70,ColumnTypeAlign.MiddleLeft),
                ("TaxPrice","مبلغ عوارض",100,ColumnTypeAlign.MiddleLeft),
                ("TotalPrice","مبلغ کل",110,ColumnTypeAlign.MiddleLeft),
                ("CalculatedQuantity","اندازه محاسبه",80,ColumnTypeAlign.MiddleLeft),
                ("MainMeasureUnit","واحد شمارش اصلی",100,ColumnTypeAlign.MiddleRight),
                (nameof(OperationTypeDto.Id),"Id",0,ColumnTypeAlign.Center),
            };
            foreach (var (name, header, width, type) in cols)
            {
                var column = new DataGridViewTextBoxColumn
                {
                    Name = name,
                    HeaderText = header,
                    Width = Math.Max(width, 5), // a hidden (0) column at the grid's minimum width
                    DataPropertyName = name,
                    Visible = width > 0
                };

                // The alignment tag only picks formatting here. MiddleLeft columns get N0 with
                // invariant culture, so 1234567.6 shows as 1,234,568.
                if (type == ColumnTypeAlign.MiddleLeft)
                {
                    column.DefaultCellStyle.Format = "N0";
                    column.DefaultCellStyle.FormatProvider = System.Globalization.CultureInfo.InvariantCulture;
                }

                dgvResult.Columns.Add(column);
            }

        }

        // ============ Export ============
        private async Task ExportExcelAsync()
        {
            // An empty grid shows a warning and exports nothing.
            if (dgvResult.Rows.Count == 0)
            {
                CustomMessageBox.Show("گزارشی برای خروجی یافت نشد", "هشدار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                await using var db = await _dbContextFactory.CreateDbContextAsync();
                // Looks up the product name for the file name. When no product matches, a fixed
                // fallback name is used.
                var productName = await db.Products.Where(m => m.Id == _productId)
                    .Select(m => m.Name).FirstOrDefaultAsync() ?? "PrdSellPurchase";


                // Slashes in the current date become dashes before it is joined to the product
                // name, giving a name usable as a file name.
                var reportName = $"{DateTimeHelper.GetCurrentPersianDate().Replace("/", "-").Trim()}" +
                    $"-{productName}";

                await ExcelExportHelper.ExportToExcelAsync(
                    dgvResult,
                    $"{reportName}.xlsx",
                    reportName
                    );
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!this.IsDisposed)
                    CustomMessageBox.Show("خطا در گزارش گیری: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private async Task ExportPdfAsync()
        {
            try
            {
                await using var db = await _dbContextFactory.CreateDbContextAsync();
                var productName = await db.Products.Where(m => m.Id == _productId)
                    .Select(m => m.Name).FirstOrDefaultAsync() ?? "PrdSellPurchase";

                QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Community;

                // The PDF title is a fixed prefix plus the same product name or fallback as the
                // Excel export.
                await QuestPdfExportHelper.ExportToPdfAsync(dgvResult, $"گزارش-{productName}", true);
            }
            catch (Exception ex)
            {
                if (!this.IsDisposed)
                    CustomMessageBox.Show("خطا در گزارش گیری: " + ex.Message);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components container on explicit disposal. The cancellation
            // sources are released in OnFormClosing instead.
            if (disposing) components?.Dispose();
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer? components = null;
        private Label lblInvoiceType;
        private DataGridView dgvResult;
        private ComboBox cmbInvoiceType;
        private DataGridView dgvSummary;
        private BaseToolbar baseToolbar;

        /// <summary>
        /// Designer layout. The combo's SelectedIndexChanged is wired here, which is why filling it
        /// in OperationType_Search already triggers a load.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            cmbInvoiceType = new CustomComboBox();
            lblInvoiceType = new Label();
            dgvResult = new DataGridView();
            dgvSummary = new DataGridView();
            baseToolbar = new BaseToolbar();
            ((System.ComponentModel.ISupportInitialize)dgvResult).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dgvSummary).BeginInit();
            SuspendLayout();
            // 
            // cmbInvoiceType
            // 
            cmbInvoiceType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmbInvoiceType.BackColor = Color.FromArgb(127, 179, 201);
            cmbInvoiceType.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbInvoiceType.FlatStyle = FlatStyle.Flat;
            cmbInvoiceType.Font = new Font("Tahoma", 9.5F);
            cmbInvoiceType.ForeColor = Color.FromArgb(26, 46, 53);
            cmbInvoiceType.FormattingEnabled = true;
            cmbInvoiceType.Location = new Point(117, 5);
            cmbInvoiceType.Name = "cmbInvoiceType";
            cmbInvoiceType.Size = new Size(162, 24);
            cmbInvoiceType.TabIndex = 24;
            cmbInvoiceType.SelectedIndexChanged += CmbOperation_SelectedIndexChanged;
            // 
            // lblInvoiceType
            // 
            lblInvoiceType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblInvoiceType.AutoSize = true;
            lblInvoiceType.BackColor = Color.Transparent;
            lblInvoiceType.Font = new Font("Tahoma", 9.5F);
            lblInvoiceType.ForeColor = Color.FromArgb(26, 46, 53);
            lblInvoiceType.Location = new Point(12, 8);
            lblInvoiceType.Name = "lblInvoiceType";
            lblInvoiceType.Size = new Size(99, 16);
            lblInvoiceType.TabIndex = 23;
            lblInvoiceType.Text = "نوع عملیات:";
            // 
            // dgvResult
            // 
            dgvResult.AllowUserToAddRows = false;
            dgvResult.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dgvResult.BackgroundColor = Color.FromArgb(127, 179, 201);
            dgvResult.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle1.Font = new Font("Segoe UI", 10F, FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = Color.White;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            dgvResult.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dgvResult.ColumnHeadersHeight = 32;
            dgvResult.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new Font("Tahoma", 9.5F);
            dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = Color.SteelBlue;
            dataGridViewCellStyle2.SelectionForeColor = Color.White;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            dgvResult.DefaultCellStyle = dataGridViewCellStyle2;
            dgvResult.EnableHeadersVisualStyles = false;
            dgvResult.Font = new Font("Tahoma", 9.5F);
            dgvResult.Location = new Point(0, 35);
            dgvResult.Name = "dgvResult";
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle3.Font = new Font("Tahoma", 9.5F);
            dataGridViewCellStyle3.ForeColor = Color.White;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            dgvResult.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            dgvResult.RowHeadersWidth = 20;
            dgvResult.Size = new Size(784, 348);
            dgvResult.TabIndex = 13;
            // 
            // dgvSummary
            // 
            dgvSummary.AllowUserToAddRows = false;
            dgvSummary.AllowUserToDeleteRows = false;
            dgvSummary.BackgroundColor = Color.FromArgb(127, 179, 201);
            dgvSummary.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle4.Font = new Font("Segoe UI", 10F, FontStyle.Bold);
            dataGridViewCellStyle4.ForeColor = Color.White;
            dataGridViewCellStyle4.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = DataGridViewTriState.True;
            dgvSummary.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            dgvSummary.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvSummary.ColumnHeadersVisible = false;
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle5.Font = new Font("Tahoma", 9.5F);
            dataGridViewCellStyle5.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle5.SelectionBackColor = Color.SteelBlue;
            dataGridViewCellStyle5.SelectionForeColor = Color.White;
            dataGridViewCellStyle5.WrapMode = DataGridViewTriState.False;
            dgvSummary.DefaultCellStyle = dataGridViewCellStyle5;
            dgvSummary.Dock = DockStyle.Bottom;
            dgvSummary.EnableHeadersVisualStyles = false;
            dgvSummary.Font = new Font("Tahoma", 9.5F);
            dgvSummary.Location = new Point(0, 386);
            dgvSummary.Margin = new Padding(4, 3, 4, 3);
            dgvSummary.Name = "dgvSummary";
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle6.Font = new Font("Tahoma", 9.5F);
            dataGridViewCellStyle6.ForeColor = Color.White;
            dataGridViewCellStyle6.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = DataGridViewTriState.True;
            dgvSummary.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
            dgvSummary.RowHeadersWidth = 20;
            dgvSummary.ScrollBars = ScrollBars.None;
            dgvSummary.Size = new Size(784, 25);
            dgvSummary.TabIndex = 14;
            // 
            // baseToolbar
            // 
            baseToolbar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            baseToolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            baseToolbar.BackColor = Color.FromArgb(232, 240, 242);
            baseToolbar.Font = new Font("Tahoma", 9.5F);
            baseToolbar.ForeColor = Color.FromArgb(26, 46, 53);
            baseToolbar.Location = new Point(282, 5);
            baseToolbar.Margin = new Padding(0);
            baseToolbar.MinimumSize = new Size(310, 22);
            baseToolbar.Name = "baseToolbar";
            baseToolbar.RightToLeft = RightToLeft.Yes;
            baseToolbar.Size = new Size(502, 24);
            baseToolbar.TabIndex = 15;
            // 
            // FrmPrdSellPurchase
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(784, 411);
            Controls.Add(cmbInvoiceType);
            Controls.Add(lblInvoiceType);
            Controls.Add(baseToolbar);
            Controls.Add(dgvSummary);
            Controls.Add(dgvResult);
            MinimumFormSize = new Size(800, 450);
            MinimumSize = new Size(800, 450);
            Name = "FrmPrdSellPurchase";
            ((System.ComponentModel.ISupportInitialize)dgvResult).EndInit();
            ((System.ComponentModel.ISupportInitialize)dgvSummary).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
