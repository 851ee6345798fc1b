/*
 * Shows one company's sale invoices or sale-return invoices for the current fiscal year in a
 * totals grid, filtered by a Persian date range and a live search box, and launches the add, edit,
 * view, delete, settlement, maturity, print, export and profile screens for the selected row. The
 * constructor builds the controls and starts toolbar setup; the Load event then builds the grid
 * columns and runs the first LoadData. LoadData is the single reload path: the date boxes, the
 * type combo, the debounced search, the refresh and clear buttons, a successful delete and the
 * closing of child editors all call it. The fields _invoiceTypeId and _searchText carry the filter
 * state between these calls. Two cancellation sources, one for reloads and one for the search
 * debounce, make sure only the newest request finishes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Reports.Prs;
using Belvivex.App.Forms.sp.InvoicePaymentMaturity;
using Belvivex.App.Forms.sp.SaleInvoiceSettlements;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Services.ops;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using FormsCustomFields = Belvivex.Core.Data.Models.FormsCustomFields;

namespace Belvivex.App.Forms.sp
{
    /// <summary>
    /// Every handler reads the selected invoice from the grid row's bound InvoiceListViewModel and
    /// branches on _invoiceTypeId to choose the sale or sale-return variant of the target screen.
    /// </summary>
    public class FrmSaleInvoiceList : BaseForm
    {
        /// <summary>
        /// Each query and lookup creates its own short-lived context from this factory and disposes
        /// it with await using, so no context is shared across calls.
        /// </summary>
        private readonly Microsoft.EntityFrameworkCore.IDbContextFactory<DBContext> _dbContextFactory;
        private readonly ICustomFieldsService _customFieldsService;
        /// <summary>
        /// Holds the invoice type that LoadData filters on and that Add, Edit, View and Delete
        /// branch on; only the type combo handler changes it after construction.
        /// </summary>
        private long _invoiceTypeId = ((long)AppEnums.InvoiceType.Sale);
        /// <summary>
        /// Holds the last debounced search text. It is written only by the live-search handler and
        /// cleared by the refresh and clear-search buttons, never read straight from the text box
        /// by LoadData.
        /// </summary>
        private string _searchText = string.Empty;
        private readonly Belvivex.App.Modules.PrintModule.Services.IReportService _reportService;
        /// <summary>
        /// Selected invoice id and person account id, written by the settlement and maturity
        /// handlers just before they open their child forms.
        /// </summary>
        private long _invoiceId = 0;
        private long _personFloatAccountId = 0;
        /// <summary>
        /// Belongs to the newest keystroke's 300 ms debounce; each new keystroke cancels and
        /// replaces it.
        /// </summary>
        private System.Threading.CancellationTokenSource _liveSearchCts;
        /// <summary>
        /// Points to the source of the LoadData call that currently owns the grid. A newer call
        /// cancels it and takes its place, and only the owning call resets it in its finally block.
        /// </summary>
        private System.Threading.CancellationTokenSource _loadInvoicesCts;
        /// <summary>
        /// Suppression flag shared by the type combo handler and the live-search handler, set
        /// around programmatic changes to the combo index or the search text so those changes do
        /// not start an extra reload.
        /// </summary>
        private bool _isTypeChanging = false;
        private readonly Belvivex.App.Services.sp.IInvoiceService _invoiceService;

        private System.ComponentModel.IContainer components;
        private ToolTip toolTip1;
        /// <summary>
        /// Grid bound to the InvoiceListViewModel list; its column names must match the names used
        /// in the sum and hidden lists and the view-model property names used for binding.
        /// </summary>
        private DataGridViewTotals DGV;
        private BaseToolbar baseToolbar;

        /// <summary>
        /// InitializeComponent must run first because every later step reads baseToolbar or DGV.
        /// </summary>
        public FrmSaleInvoiceList(IDbContextFactory<DBContext> dbContextFactory, Belvivex.App.Services.sp.IInvoiceService invoiceService, Belvivex.App.Modules.PrintModule.Services.IReportService reportService, ICustomFieldsService customFieldsService)
        {
            InitializeComponent();
            this._dbContextFactory = dbContextFactory;
            this._reportService = reportService;
            this._invoiceService = invoiceService;
            this._customFieldsService = customFieldsService;

            // Starts toolbar, date and permission setup before the form is shown, so the date
            // boxes already hold their defaults when the first LoadData parses them.
            this.RunWithHiddenLoading(async () => await InitializeComponentsAsync(), "InitializeComponentsAsync");

            // Attach Event Handlers
            Load += OnFormLoad;
        }

        /// <summary>
        /// The grid columns are rebuilt first and the data loaded second. The try block only
        /// catches what the RunSafe calls throw synchronously, not failures inside the async work.
        /// </summary>
        private void OnFormLoad(object sender, EventArgs e)
        {
            try
            {
                EventHandlerExtensions.RunSafe(
                    async () => { await SetupDataGridView(); }, "OnFormLoad_SetupDataGridView");
                EventHandlerExtensions.RunSafe(
                    async () => { await LoadData(); }, "OnFormLoad_LoadData");
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                {
                    CustomMessageBox.Show("خطا در بارگذاری لیست فاکتورهای فروش: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Applies the session permissions to ten toolbar buttons. It runs after SetupToolBar, so
        /// for these buttons the permission check is the last visibility value written during
        /// startup; buttons not listed here, such as print, PDF and refresh, are left unchanged.
        /// </summary>
        private void SetupAccessButtons()
        {
            baseToolbar.BtnAdd.Visible = Session.PermissionService.Check(Belvivex.Core.Constants.Permissions.SpInitialize);
            baseToolbar.BtnDelete.Visible = Session.PermissionService.Check(Belvivex.Core.Constants.Permissions.SpDelete);
            baseToolbar.BtnView.Visible = Session.PermissionService.Check(Belvivex.Core.Constants.Permissions.SpView);
            baseToolbar.BtnEdit.Visible = Session.PermissionService.Check(Belvivex.Core.Constants.Permissions.SpEdit);
            baseToolbar.BtnInvoiceSettlement.Visible = Session.PermissionService.Check(Belvivex.Core.Constants.Permissions.SpInvoiceSettlement);
            baseToolbar.BtnPaymentMaturityCalculate.Visible = Session.PermissionService.Check(Belvivex.Core.Constants.Permissions.SpPaymentMaturityCalculate);
            baseToolbar.BtnToExcel.Visible = Session.PermissionService.Check(Belvivex.Core.Constants.Permissions.SpToExcel);
            baseToolbar.BtnToChart.Visible = Session.PermissionService.Check(Belvivex.Core.Constants.Permissions.SpToChart);
            baseToolbar.BtnProfileView.Visible = Session.PermissionService.Check(Belvivex.Core.Constants.Permissions.PrsProfileView);
            baseToolbar.BtnPersonWorkSheet.Visible = Session.PermissionService.Check(Belvivex.Core.Constants.Permissions.PrsWorkSheet);
        }

        /// <summary>
        /// Runs once per form instance because SetupToolBar subscribes handlers; a second run would
        /// attach each toolbar handler again and double every reload.
        /// </summary>
        private async Task InitializeComponentsAsync()
        {
            try
            {
                var today = DateTimeHelper.GetCurrentPersianDate();
                // Keeps the first eight characters of the current Persian date and appends "01".
                // For a value shaped yyyy/MM/dd the result is yyyy/MM/01, so the list opens on the
                // first day of the current month.
                baseToolbar.TxtFromDate.Text = today.Substring(0, 8) + "01";
                // The upper bound defaults to the end of the session's fiscal year, so later
                // invoices in that year are still listed.
                baseToolbar.TxtToDate.Text = DateTimeHelper.ToPersianDate(Session.Current.FiscalYearEndDate);

                await SetupToolBar();

                // The flag makes CmbSelectType_SelectedIndexChanged return early, so setting the
                // default index here does not trigger a load before the Load event builds the
                // grid.
                _isTypeChanging = true;
                try
                {
                    if (baseToolbar.CmbSelectType.Items.Count > 0)
                    {
                        baseToolbar.CmbSelectType.SelectedIndex = 0;
                    }
                }
                finally
                {
                    _isTypeChanging = false;
                }

                SetupAccessButtons();
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "Error in InitializeComponentsAsync");
                // IsHandleCreated is also checked because this can fail while the form is still
                // being constructed and has no window yet.
                if (!IsDisposed && IsHandleCreated)
                {
                    CustomMessageBox.Show("خطا در مقداردهی اولیه فرم: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Rebuilds every column from scratch each time it runs, so the fixed columns and the
        /// company's active custom-field columns always come from the current configuration and
        /// never pile up.
        /// </summary>
        private async Task SetupDataGridView()
        {
            // Layout is suspended while columns are cleared and added, and resumed in the finally
            // block even if the custom-field lookup throws.
            DGV.SuspendLayout();
            try
            {
                // The hidden and summed lists are cleared together with the columns so they never
                // refer to columns from an earlier build.
                DGV.Columns.Clear();
                DGV.PermanentlyHiddenColumns.Clear();
                DGV.ColumnsToSum.Clear();

                DGV.AutoGenerateColumns = false;
                DGV.AllowUserToAddRows = false;
                DGV.ReadOnly = true;
                DGV.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                DGV.MultiSelect = false;

                // Enable Footer Sums
                DGV.ShowTotals = true;
                // Id and PersonFloatAccountId stay bound, because handlers read them from the
                // row's view model, but they are kept out of view through the grid's hidden list.
                DGV.PermanentlyHiddenColumns.AddRange(new[] { "Id", "PersonFloatAccountId" });
                // These names must match the Name values of the currency columns below;
                // SettlementAmount is not in this list, so that column has no footer total.
                DGV.ColumnsToSum.AddRange(new[] { "Amount", "DiscountAmount", "TaxAmount", "PayableAmount", "UnsettledAmount" });

                // N2 shows two decimals with group separators; for example 1234567.5 renders as
                // 1,234,567.50 under the current culture.
                var currencyStyle = new DataGridViewCellStyle { Format = "N2", Alignment = DataGridViewContentAlignment.MiddleLeft };
                var centerStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter };

                // Columns are collected first and added in one AddRange call instead of one at a
                // time.
                var columns = new List<DataGridViewColumn>(32);
                columns.Add(CreateColumn("RowNumber", "ردیف", 45, style: centerStyle));
                columns.Add(CreateColumn("DocNo", "شماره سند", 70));
                columns.Add(CreateColumn("Fdate", "تاریخ سند", 80));
                columns.Add(CreateColumn("PersonFloatAccountCode", "کد حساب", 70));
                columns.Add(CreateColumn("PersonFloatAccountName", "نام حساب", 230));
                columns.Add(CreateColumn("Province", "استان", 110));
                columns.Add(CreateColumn("Amount", "مبلغ فاکتور", 110, style: currencyStyle));
                columns.Add(CreateColumn("DiscountAmount", "تخفیف", 100, style: currencyStyle));
                columns.Add(CreateColumn("TaxAmount", "مالیات", 100, style: currencyStyle));
                columns.Add(CreateColumn("PayableAmount", "مبلغ پرداختنی", 110, style: currencyStyle));
                columns.Add(CreateColumn("UnsettledAmount", "تسویه نشده", 110, style: currencyStyle));
                columns.Add(CreateColumn("SettlementAmount", "تسویه شده", 110, style: currencyStyle));
                columns.Add(CreateColumn("SettlementDueDate", "تاریخ سررسید", 90));
                columns.Add(CreateColumn("SettlementStatus", "وضعیت", 90));
                columns.Add(CreateColumn("WarehouseName", "انبار", 130));
                columns.Add(CreateColumn("Description", "توضیحات", 90));
                columns.Add(CreateColumn("InsertedBy", "ثبت توسط", 70, visible: false));
                columns.Add(CreateColumn("UpdatedBy", "ویرایش توسط", 70, visible: false));
                columns.Add(CreateColumn("Id", "شناسه", 50, visible: false));
                columns.Add(CreateColumn("PersonFloatAccountId", "کد شخص", 50, visible: false));

                // Fetch Dynamic Columns
                var activeFields = await _customFieldsService.GetActiveCustomFieldsAsync(AppEnums.Forms.frmInvoice, Session.Current.CompanyId, Session.Current.BranchId);
                // When there are no active custom fields, or the service returns null, only the
                // fixed columns are shown.
                if (activeFields != null && activeFields.Count > 0)
                {
                    foreach (var field in activeFields)
                    {
                        // The column's DataPropertyName defaults to FieldName, so its cells fill
                        // only when that name matches an InvoiceListViewModel property such as
                        // CustomField1; any other name gives an empty column.
                        var colName = field.FieldName;
                        // If a field has no label, the header falls back to its field name.
                        var colHeader = field.LabelText ?? field.FieldName;
                        columns.Add(CreateColumn(colName, colHeader, 150));
                    }
                }

                // افزودن تمام ستون‌ها دفعه ای
                DGV.Columns.AddRange(columns.ToArray());

                // Re-wire double click
                DGV.CellContentDoubleClick -= DGV_CellContentDoubleClick;
                // Removing the handler before adding it keeps exactly one subscription however
                // many times the columns are rebuilt.
                DGV.CellContentDoubleClick += DGV_CellContentDoubleClick;

                columns = null; // Prevent holding reference
            }
            finally
            {
                // ResumeLayout(true) forces a layout pass so the new column widths take effect at
                // once.
                DGV.ResumeLayout(true);
            }
        }

        /// <summary>
        /// When dataProp is omitted the binding property equals the column name, which is how every
        /// fixed column here binds to the view model. A new default cell style is created when none
        /// is passed, so columns never share the grid's style object by accident.
        /// </summary>
        internal static DataGridViewTextBoxColumn CreateColumn(string name, string headerText, int width, string dataProp = null, bool visible = true, DataGridViewCellStyle style = null)
        {
            return new DataGridViewTextBoxColumn
            {
                Name = name,
                HeaderText = headerText,
                Width = width,
                DataPropertyName = dataProp ?? name,
                ReadOnly = true,
                Visible = visible,
                DefaultCellStyle = style ?? new DataGridViewCellStyle()
            };
        }

        /// <summary>
        /// The date and exit handlers are attached directly, while most button handlers run through
        /// RunSafe because they are async Tasks.
        /// </summary>
        private async Task SetupToolBar()
        {
            // The date boxes open a picker when clicked, and choosing a date triggers a reload.
            baseToolbar.FromDateClicked += FromDateTextLeave;
            baseToolbar.ToDateClicked += ToDateTextLeave;

            // Attached before SetupSelectTypeFilter sets the initial index, which the caller does
            // not wrap in the suppression flag.
            baseToolbar.CmbSelectTypeIndexChanged += CmbSelectType_SelectedIndexChanged;

            SetupSelectTypeFilter();

            // Attach toolbar button events
            baseToolbar.AddClicked += (s, e) => EventHandlerExtensions.RunSafe(() => BtnAdd_Click(s, e), "BtnAdd_Click");
            // Each lambda passes the toolbar's sender and args through to the Task-returning
            // handler.
            baseToolbar.DeleteClicked += (s, e) => EventHandlerExtensions.RunSafe(() => BtnDelete_Click(s, e), "BtnDelete_Click");
            baseToolbar.ViewClicked += (s, e) => EventHandlerExtensions.RunSafe(() => BtnView_Click(s, e), "BtnView_Click");
            baseToolbar.EditClicked += (s, e) => EventHandlerExtensions.RunSafe(() => BtnEdit_Click(s, e), "BtnEdit_Click");
            // Settlement, profile view, PDF, Excel and chart are synchronous handlers and are
            // attached without RunSafe.
            baseToolbar.InvoiceSettlementClicked += BtnInvoiceSettlement_Click;
            baseToolbar.RefreshClicked += (s, e) => EventHandlerExtensions.RunSafe(() => BtnCancel_Click(s, e), "BtnCancel_Click");
            baseToolbar.QuickPrintClicked += (s, e) => EventHandlerExtensions.RunSafe(() => BtnQuickPrint_Click(s, e), "BtnQuickPrint_Click");
            baseToolbar.PrintInTemplateClicked += (s, e) => EventHandlerExtensions.RunSafe(() => BtnPrint_Click(s, e), "BtnPrint_Click");
            baseToolbar.PaymentMaturityCalculateClicked += (s, e) => EventHandlerExtensions.RunSafe(() => BtnPaymentMaturityCalculate_Click(s, e), "BtnPaymentMaturityCalculate_Click");
            baseToolbar.ProfileViewClicked += BtnProfileView_Click;
            baseToolbar.PersonWorkSheetClicked += (s, e) => EventHandlerExtensions.RunSafe(() => BtnPersonWorkSheet_Click(s, e), "BtnPersonWorkSheet_Click");
            baseToolbar.ToPDFClicked += BtnToPdf_Click;
            baseToolbar.ToExcelClicked += BtnToExcel_Click;
            baseToolbar.ToChartClicked += BtnToChart_Click;
            baseToolbar.LiveSearchChanged += (s, e) => EventHandlerExtensions.RunSafe(() => TxtSearch_TextChanged(s, e), "TxtSearch_TextChanged");
            baseToolbar.CancelSearchClicked += (s, e) => EventHandlerExtensions.RunSafe(() => BtnCancelSearch_Click(s, e), "BtnCancelSearch_Click");
            baseToolbar.ExitClicked += FrmSaleInvoicesList_ButtonCloseClick;

            // Call shared auto-hide method of the toolbar
            await baseToolbar.AutoHideUnusedButtonsAsync();
        }

        /// <summary>
        /// The item order matters: index 0 maps to Sale and index 1 to SaleReturn in
        /// CmbSelectType_SelectedIndexChanged.
        /// </summary>
        private void SetupSelectTypeFilter()
        {
            baseToolbar.LblSelectType.Text = "نوع فاکتور:";
            baseToolbar.CmbSelectType.Items.Clear();
            baseToolbar.CmbSelectType.Items.Add("فاکتور فروش");
            baseToolbar.CmbSelectType.Items.Add("برگشت از فروش");
            baseToolbar.CmbSelectType.SelectedIndex = 0;
        }

        /// <summary>
        /// Reloads the grid from the database using the current type, date range and search text.
        /// Each call cancels the one before it, so when calls overlap only the newest binds its
        /// results. A cancelled call ends quietly through the OperationCanceledException catch.
        /// </summary>
        private async Task LoadData()
        {
            // ابطال قبلی در صورت اجرای موازی
            _loadInvoicesCts?.Cancel();
            // The source is captured in a local so the finally block can tell whether this call
            // still owns _loadInvoicesCts after a newer call has replaced it.
            var localCts = new System.Threading.CancellationTokenSource();
            _loadInvoicesCts = localCts;
            var cancellationToken = localCts.Token;

            // پاکسازی فوری DataGridView از دستکاری منبع داده نشده
            if (!IsDisposed)
            {
                // The grid stays disabled until the owning call's finally block; the export and
                // chart handlers check Enabled and do nothing while a load is in progress.
                DGV.Enabled = false;
                // Unbinding at once keeps the old rows out of view and stops the row handlers from
                // acting on stale items while the new query runs.
                DGV.DataSource = null; // جدا نگه داشتن اتصال منبع داده موقت به UI (CurrencyManager)
            }

            // نمایش حالت بارگذاری
            FrmMain.ShowMarqueeProgress(true, "در حال بارگذاری اطلاعات...");

            // Returns control to the message loop so the cleared grid and the progress bar can
            // repaint before the query work continues.
            await Task.Yield();

            try
            {
                DateTime? fromDate = null;
                DateTime? toDate = null;

                // A date box that does not parse leaves that bound empty, so the query does not
                // filter on that side of the range.
                if (DateTimeHelper.TryParsePersianDateToGregorian(baseToolbar.TxtFromDate.Text, out var parsedFromDate))
                    fromDate = parsedFromDate;

                if (DateTimeHelper.TryParsePersianDateToGregorian(baseToolbar.TxtToDate.Text, out var parsedToDate))
                    toDate = parsedToDate;

                // An empty search text becomes null and skips the search filter completely. Only
                // surrounding whitespace is trimmed; a text made only of spaces becomes an empty
                // string and is also skipped below.
                var searchTerm = string.IsNullOrEmpty(_searchText) ? null : _searchText.Trim();

                FrmMain.SetProgressStatus("در حال اتصال به پایگاه داده...");
                // The context is created with the load's token, so a newer reload can abort even
                // the connection step.
                await using var context = await _dbContextFactory.CreateDbContextAsync(cancellationToken);

                // The query stays an IQueryable until ToListAsync, so the company, fiscal-year,
                // type and date filters run in the database. A null date bound turns its condition
                // into true.
                var query = context.Invoices
                    .AsNoTracking()
                    .Where(i => i.CompanyId == Session.Current.CompanyId
                             && i.FiscalYearId == Session.Current.FiscalYearId
                             && i.InvoiceTypeId == _invoiceTypeId
                             && (!fromDate.HasValue || i.DocDate >= fromDate.Value)
                             && (!toDate.HasValue || i.DocDate <= toDate.Value));

                // Adds a substring match on the document number (as text), description, account
                // code and name, warehouse name and the three custom fields; a row matches if any
                // one of them contains the term.
                if (!string.IsNullOrEmpty(searchTerm))
                {
                    query = query.Where(i =>
                                 i.DocNo.ToString().Contains(searchTerm) ||
                                 (i.Description != null && i.Description.Contains(searchTerm)) ||
                                 (i.PersonFloatAccount != null && i.PersonFloatAccount.Code.Contains(searchTerm)) ||
                                 (i.PersonFloatAccount != null && i.PersonFloatAccount.Name.Contains(searchTerm)) ||
                                 (i.Warehouse != null && i.Warehouse.Name.Contains(searchTerm)) ||
                                 (i.CustomField1 != null && i.CustomField1.Contains(searchTerm)) ||
                                 (i.CustomField2 != null && i.CustomField2.Contains(searchTerm)) ||
                                 (i.CustomField3 != null && i.CustomField3.Contains(searchTerm)));
                }

                // Checked once before the query runs, so a reload that was already replaced does
                // not send a query at all.
                cancellationToken.ThrowIfCancellationRequested();

                FrmMain.SetProgressStatus("در حال استعلام و بارگیری فاکتورها از پایگاه داده...");
                // Newest document date first, and the higher document number first within the same
                // date. Missing related names are replaced in SQL by AppConstants.NotDetermined.
                var queryData = await query
                    .OrderByDescending(i => i.DocDate)
                    .ThenByDescending(i => i.DocNo)
                    .Select(i => new
                    {
                        i.Id,
                        i.DocNo,
                        i.DocDate,
                        i.Amount,
                        i.DiscountAmount,
                        i.TaxAmount,
                        i.PayableAmount,
                        i.SettlementAmount,
                        i.SettlementDueDate,
                        i.SettlementStatusId,
                        i.Description,
                        i.PersonFloatAccountId,
                        i.CustomField1,
                        i.CustomField2,
                        i.CustomField3,
                        PersonFloatAccountCode = i.PersonFloatAccount != null ? i.PersonFloatAccount.Code : AppConstants.NotDetermined,
                        PersonFloatAccountName = i.PersonFloatAccount != null ? i.PersonFloatAccount.Name : AppConstants.NotDetermined,
                        ProvinceName = i.PersonFloatAccount != null && i.PersonFloatAccount.Person.Province != null ? i.PersonFloatAccount.Person.Province.Name : AppConstants.NotDetermined,
                        WarehouseName = i.Warehouse != null ? i.Warehouse.Name : AppConstants.NotDetermined,
                        InsertedByName = i.InsertedByNavigation != null ? i.InsertedByNavigation.Name : AppConstants.NotDetermined,
                        UpdatedByName = i.UpdatedByNavigation != null ? i.UpdatedByNavigation.Name : AppConstants.NotDetermined,
                    })
                    .ToListAsync(cancellationToken);

                // A load replaced while its query was running stops here and never touches the
                // grid.
                cancellationToken.ThrowIfCancellationRequested();

                if (!IsDisposed)
                {
                    FrmMain.SetProgressStatus("در حال اعمال تغییرات در ناحیه نمایش...");
                    // Memoize descriptions
                    var viewModelList = new List<InvoiceListViewModel>(queryData.Count);
                    // Row numbers follow the query order starting at 1, and stay with their rows
                    // if the user later sorts by another column.
                    int rowNumber = 1;
                    // Caches the status text per status id, so the enum description is looked up
                    // once per distinct status; 500 rows with three statuses need only three
                    // lookups.
                    var descCache = new Dictionary<long, string>();
                    foreach (var r in queryData)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        // The token is checked on every row, so a long conversion stops soon after
                        // a newer load begins.
                        if (!descCache.TryGetValue(r.SettlementStatusId, out var settlementDesc))
                        {
                            settlementDesc = AppEnumHelper.GetDescription<AppEnums.InvoiceSettlementStatus>(r.SettlementStatusId);
                            descCache[r.SettlementStatusId] = settlementDesc;
                        }

                        // Null discount and tax show as 0. UnsettledAmount and
                        // InvoiceSettleRemained are PayableAmount minus SettlementAmount, with
                        // null counted as 0: payable 1,000 with nothing settled gives 1,000, and
                        // with 400 settled gives 600. A missing due date shows
                        // AppConstants.DatePlaceholder.
                        viewModelList.Add(new InvoiceListViewModel
                        {
                            RowNumber = rowNumber++,
                            Id = r.Id,
                            DocNo = r.DocNo,
                            DocDate = r.DocDate,
                            Fdate = DateTimeHelper.ToPersianDate(r.DocDate),
                            PersonFloatAccountCode = r.PersonFloatAccountCode,
                            PersonFloatAccountName = r.PersonFloatAccountName,
                            Province = r.ProvinceName,
                            Amount = r.Amount,
                            DiscountAmount = r.DiscountAmount ?? 0,
                            TaxAmount = r.TaxAmount ?? 0,
                            PayableAmount = r.PayableAmount,
                            UnsettledAmount = r.PayableAmount - (r.SettlementAmount ?? 0),
                            SettlementAmount = r.SettlementAmount,
                            SettlementDueDate = r.SettlementDueDate.HasValue ? DateTimeHelper.ToPersianDate(r.SettlementDueDate.Value) : AppConstants.DatePlaceholder,
                            SettlementStatus = settlementDesc,
                            Description = r.Description,
                            WarehouseName = r.WarehouseName,
                            InsertedBy = r.InsertedByName,
                            UpdatedBy = r.UpdatedByName,
                            PersonFloatAccountId = r.PersonFloatAccountId,
                            InvoiceSettleRemained = r.PayableAmount - (r.SettlementAmount ?? 0),
                            CustomField1 = r.CustomField1,
                            CustomField2 = r.CustomField2,
                            CustomField3 = r.CustomField3
                        });
                    }

                    // One last check before binding, so a replaced load cannot overwrite the newer
                    // load's rows.
                    cancellationToken.ThrowIfCancellationRequested();

                    // 1. Wrap the data in a SortableBindingList
                    var sortableData = new Belvivex.App.Utilities.Helpers.SortableBindingList<object>(viewModelList);

                    // 2. Set the DataSource safely
                    if (!IsDisposed)
                    {
                        FrmMain.SetProgressStatus("ترسیم ستون‌ها و جدول داده‌ها...");
                        // Binding the sortable list lets the grid sort by column header; columns
                        // bind by DataPropertyName to view-model properties.
                        DGV.DataSource = sortableData;

                        // print row count to status bar
                        var count = queryData.Count;
                        if (baseToolbar.LblStatus != null)
                        {
                            baseToolbar.LblStatus.Text = $"تعداد: {count:N0}";
                        }

                        // Force re-apply theme to alternating colors
                        ThemeManager.SetupAlternatingRows(DGV, CurrentTheme);
                        // Clears the selection the grid makes by default after binding, so no
                        // invoice looks selected until the user picks one.
                        DGV.ClearSelection();
                    }
                }
            }
            catch (OperationCanceledException) { /* جلوگیری از پرچم قرمز در صورت ابطال */ }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "Error in LoadInvoicesAsync");
                if (!IsDisposed)
                {
                    CustomMessageBox.Show($"خطا در بروزرسانی اطلاعات از سمت دیتابیس: {ex.Message}", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            finally
            {
                // Only the call that still owns the field re-enables the grid and hides the
                // progress bar; a replaced call leaves both to the newer call. If the form-closing
                // handler has already set the field to null, no call owns it and this reset is
                // skipped.
                if (_loadInvoicesCts == localCts)
                {
                    _loadInvoicesCts = null;

                    if (!IsDisposed)
                    {
                        DGV.Enabled = true;
                    }
                    FrmMain.ShowMarqueeProgress(false);
                }
                // Each call disposes only its own source, whether or not it still owned the field.
                localCts.Dispose();
            }
        }

        #region Event Handlers
        /// <summary>
        /// Opens the date picker over the from-date box, starting at its current text; only a
        /// chosen date updates the box and reloads.
        /// </summary>
        private void FromDateTextLeave(object? s, EventArgs? e)
        {
            var currentDate = baseToolbar.TxtFromDate.Text;
            // The trailing arguments are passed through to the picker unchanged.
            FrmPersianDatePicker.ShowDatePicker(
                baseToolbar.TxtFromDate,
                value =>
                {
                    baseToolbar.TxtFromDate.Text = value;
                    EventHandlerExtensions.RunSafe(async () => { await LoadData(); }, "FromDateTextLeave_LoadData");
                },
                this, true, 10, currentDate);
        }

        /// <summary>
        /// Same as FromDateTextLeave, but for the upper bound of the range.
        /// </summary>
        private void ToDateTextLeave(object? s, EventArgs? e)
        {
            var currentDate = baseToolbar.TxtToDate.Text;
            FrmPersianDatePicker.ShowDatePicker(
                baseToolbar.TxtToDate,
                value =>
                {
                    baseToolbar.TxtToDate.Text = value;
                    EventHandlerExtensions.RunSafe(async () => { await LoadData(); }, "ToDateTextLeave_LoadData");
                },
                this, true, 10, currentDate);
        }

        /// <summary>
        /// Maps the combo index to an invoice type and reloads, unless the change came from code
        /// wrapped in _isTypeChanging.
        /// </summary>
        private void CmbSelectType_SelectedIndexChanged(object? s, EventArgs? e)
        {
            EventHandlerExtensions.RunSafe(async () =>
            {
                if (_isTypeChanging)
                    return;

                // Any index other than 1, including -1 when nothing is selected, falls back to
                // Sale.
                _invoiceTypeId = baseToolbar.CmbSelectType.SelectedIndex switch
                {
                    0 => (long)AppEnums.InvoiceType.Sale,
                    1 => (long)AppEnums.InvoiceType.SaleReturn,
                    _ => (long)AppEnums.InvoiceType.Sale,
                };

                await LoadData();
            }, "CmbSelectType_SelectedIndexChanged_LoadData");
        }
        #endregion

        #region Toolbar & Action Helpers
        /// <summary>
        /// Shows the child form modelessly with this list as owner, so the child closes when the
        /// list closes.
        /// </summary>
        private void ShowForm(Form form)
        {
            form.Show(this);
        }

        /// <summary>
        /// Opens a new, empty invoice editor of the current type and reloads the list when the
        /// editor closes, whether or not anything was saved.
        /// </summary>
        private async Task BtnAdd_Click(object? s, EventArgs? e)
        {
            if (IsDisposed)
                return;

            if (_invoiceTypeId == (long)AppEnums.InvoiceType.Sale)
            {
                var sale = FormFactory.CreateSaleInvoiceForm(0, true);
                // The reload is wired to FormClosed instead of awaited, because Show returns
                // straight away.
                sale.FormClosed += (sender, args) => EventHandlerExtensions.RunSafe(async () => { await LoadData(); }, "SaleInvoiceAdd_FormClosed");
                ShowForm(sale);
            }
            else if (_invoiceTypeId == (long)AppEnums.InvoiceType.SaleReturn)
            {
                var ret = FormFactory.CreateSaleReturnInvoiceForm(0, true);
                ret.FormClosed += (sender, args) => EventHandlerExtensions.RunSafe(async () => { await LoadData(); }, "SaleReturnAdd_FormClosed");
                ShowForm(ret);
            }
            else
            {
                CustomMessageBox.Show(AppConstants.MsgInvalidInvoiceType, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Opens the selected invoice in the editor of the current type and reloads the list when
        /// the editor closes.
        /// </summary>
        private async Task BtnEdit_Click(object? s, EventArgs? e)
        {
            if (IsDisposed)
                return;

            var row = GetCurrentInvoiceViewModel();
            if (row == null)
            {
                CustomMessageBox.Show("لطفاً یک فاکتور را از لیست انتخاب کنید.", "ویرایش", MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }

            // An id of 0 is rejected here, but negative ids are passed on to the editor.
            long invoiceId = row.Id;
            if (invoiceId == 0)
            {
                CustomMessageBox.Show("شناسه فاکتور نامعتبر است.", "ویرایش", MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }

            if (_invoiceTypeId == (long)AppEnums.InvoiceType.Sale)
            {
                var sale = FormFactory.CreateSaleInvoiceForm(invoiceId, false);
                sale.FormClosed += (sender, args) => EventHandlerExtensions.RunSafe(async () => { await LoadData(); }, "SaleInvoiceEdit_FormClosed");
                ShowForm(sale);
            }
            else if (_invoiceTypeId == (long)AppEnums.InvoiceType.SaleReturn)
            {
                var ret = FormFactory.CreateSaleReturnInvoiceForm(invoiceId, false);
                ret.FormClosed += (sender, args) => EventHandlerExtensions.RunSafe(async () => { await LoadData(); }, "SaleReturnEdit_FormClosed");
                ShowForm(ret);
            }
            else
            {
                CustomMessageBox.Show(AppConstants.MsgInvalidInvoiceType, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Opens the settlement panel for the selected invoice and its person account, and reloads
        /// the list afterwards because settlement changes the settled and unsettled amounts.
        /// </summary>
        private void BtnInvoiceSettlement_Click(object? sender, EventArgs e)
        {
            if (IsDisposed)
                return;

            var row = GetCurrentInvoiceViewModel();
            if (row == null)
            {
                CustomMessageBox.Show("لطفاً یک فاکتور را از لیست انتخاب کنید.", "ویرایش", MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }

            // Stored in fields rather than locals; these fields are shared with the maturity
            // handler and keep the last values used.
            _invoiceId = row.Id;
            _personFloatAccountId = row.PersonFloatAccountId;

            // Both ids must be positive; an invoice without a person account cannot be settled
            // from here.
            if (_invoiceId <= 0 || _personFloatAccountId <= 0)
            {
                CustomMessageBox.Show("اطلاعات برای کد فاکتور و شماره حساب معتبر نمی‌باشد");
                return;
            }

            var panel = FormFactory.CreateInvoiceSettlementPanel(_invoiceId, _personFloatAccountId);
            panel.FormClosed += (s, args) => EventHandlerExtensions.RunSafe(async () => { await LoadData(); }, "InvoiceSettlement_FormClosed");
            ShowForm(panel);
        }

        /// <summary>
        /// Refresh button: clears the search under the suppression flag, so the cleared text does
        /// not also start a debounced search, then reloads once. The date range and type are kept.
        /// </summary>
        private async Task BtnCancel_Click(object? s, EventArgs? e)
        {
            _isTypeChanging = true;
            try
            {
                baseToolbar.TxtLiveSearch.Text = string.Empty;
                _searchText = string.Empty;
            }
            finally
            {
                _isTypeChanging = false;
            }

            await LoadData();
        }

        /// <summary>
        /// Opens the maturity selector for the selected invoice modelessly. Unlike settlement, it
        /// does not reload the list when closed.
        /// </summary>
        private async Task BtnPaymentMaturityCalculate_Click(object? sender, EventArgs? e)
        {
            try
            {
                var row = GetCurrentInvoiceViewModel();
                if (row == null)
                {
                    CustomMessageBox.Show("لطفاً یک فاکتور را از لیست انتخاب کنید.", "ویرایش", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                _invoiceId = row.Id;
                if (_invoiceId <= 0)
                {
                    CustomMessageBox.Show("فاکتوری انتخاب نشده است");
                    return;
                }

                var frm = new FrmInvoiceMaturitySelector(_dbContextFactory, _reportService, _invoiceId);
                ShowForm(frm);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "محاسبه سررسید فاکتور فروش مشخص شده");
                if (!IsDisposed)
                {
                    CustomMessageBox.Show("خطا در محاسبه سررسید فاکتور فروش: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Opens the person profile report tab for the selected invoice's account. The button is
        /// disabled while this runs and re-enabled in finally, even after an early return, so
        /// repeated clicks cannot stack.
        /// </summary>
        private void BtnProfileView_Click(object? sender, EventArgs? e)
        {
            if (IsDisposed)
                return;

            baseToolbar.BtnProfileView.Enabled = false;

            try
            {
                var row = GetCurrentInvoiceViewModel();
                if (row == null)
                {
                    CustomMessageBox.Show("لطفاً یک فاکتور را از لیست انتخاب کنید.", "ویرایش", MessageBoxButtons.OK, MessageBoxIcon.None);
                    return;
                }

                if (row.PersonFloatAccountId > 0)
                {
                    // The factory lambda captures the row, so the tab uses the account id of the
                    // invoice that was selected at click time.
                    Belvivex.App.Controls.TabManager.OpenTab(
                        AppFormTitle.FrmPersonProfile,
                        () => new FrmPersonProfileReport(_dbContextFactory, row.PersonFloatAccountId),
                        true);
                    return;
                }

                CustomMessageBox.Show("کد شناسائی شخص معتبر نمی باشد", "خطا");
            }
            finally
            {
                if (!IsDisposed)
                    baseToolbar.BtnProfileView.Enabled = true;
            }
        }

        /// <summary>
        /// Looks up the person behind the invoice's float account and opens that person's worksheet
        /// tab.
        /// </summary>
        private async Task BtnPersonWorkSheet_Click(object? sender, EventArgs? e)
        {
            if (IsDisposed || DGV.CurrentRow == null)
                return;

            var row = GetCurrentInvoiceViewModel();
            if (row == null)
            {
                CustomMessageBox.Show("لطفاً یک فاکتور را از لیست انتخاب کنید.", "ویرایش", MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }

            if (row.PersonFloatAccountId <= 0)
            {
                CustomMessageBox.Show("حساب شخص برای این فاکتور معتبر نمی باشد", "هشدار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                await using var context = await _dbContextFactory.CreateDbContextAsync();

                // Projects only PersonId; FirstOrDefaultAsync returns null when the account row
                // does not exist.
                var personId = await context.FloatAccounts
                    .AsNoTracking()
                    .Where(f => f.Id == row.PersonFloatAccountId)
                    .Select(f => f.PersonId)
                    .FirstOrDefaultAsync();

                // Both a missing account and an account with no positive person id lead to the
                // same warning.
                if (!personId.HasValue || personId.Value <= 0)
                {
                    CustomMessageBox.Show("شخصی برای حساب انتخاب شده یافت نشد", "هشدار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else if (!IsDisposed)
                {
                    // The factory returns the tab title and a creator, which TabManager uses to
                    // open the tab.
                    var (title, factory) = FormFactory.CreatePersonWorkSheetFormInTab(personId.Value);
                    Belvivex.App.Controls.TabManager.OpenTab(title, factory, true);
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "Error opening person worksheet from invoice list");
                if (!IsDisposed)
                {
                    CustomMessageBox.Show("خطا در نمایش کاربرگ شخص: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        #endregion

        #region Export & Utility Handlers

        /// <summary>
        /// Prints the selected invoice through the template selector. The report data is loaded
        /// first, so the selector is only opened when data exists.
        /// </summary>
        private async Task BtnPrint_Click(object? sender, EventArgs? e)
        {
            if (IsDisposed)
                return;

            var row = GetCurrentInvoiceViewModel();
            if (row == null)
                return;

            long selectedId = row.Id;

            // The form key frmInvoice is used for both sale and sale-return invoices.
            var reportData = await _reportService.GetReportDataAsync(
                Belvivex.Core.Constants.AppEnums.Forms.frmInvoice,
                selectedId);

            if (reportData == null)
            {
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(Belvivex.Core.Constants.AppConstants.MsgNoReportDataToPrint);
                }
                return;
            }

            if (!IsDisposed)
            {
                // The selector is shown modally through the helper and disposed by using once the
                // awaited dialog completes.
                using var selector = new Belvivex.App.Modules.PrintModule.Forms.FrmPrintSelector(
                    _reportService,
                    _dbContextFactory,
                    Belvivex.Core.Constants.AppEnums.Forms.frmInvoice,
                    Belvivex.Core.Constants.AppConstants.MsgInvoiceTitle,
                    reportData,
                    selectedId);
                await Belvivex.App.Utilities.Helpers.FormDialogHelper.ShowDialogAsync(selector, this);
            }
        }

        /// <summary>
        /// Prints the selected invoice straight away, without choosing a template; the row is read
        /// once and its id captured.
        /// </summary>
        private async Task BtnQuickPrint_Click(object? sender, EventArgs? e)
        {
            if (IsDisposed)
                return;

            var row = GetCurrentInvoiceViewModel();
            if (row == null)
                return;

            // A delegate is passed instead of a finished report, so the report is fetched when
            // ReportPrinter invokes it.
            await Belvivex.App.Modules.PrintModule.Utilities.ReportPrinter.ShowAsync(
                () => _reportService.GetReportAsync(
                         Belvivex.Core.Constants.AppEnums.Forms.frmInvoice,
                         row.Id),
                "گزارش فاکتور");
        }

        /// <summary>
        /// Exports the rows currently in the grid to PDF; it does nothing while a load has the grid
        /// disabled.
        /// </summary>
        private void BtnToPdf_Click(object? sender, EventArgs? e)
        {
            if (!DGV.Enabled)
                return;

            try
            {
                // Sets the library-wide QuestPDF license setting before any document is built.
                QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Professional;
                // The title includes the description of the current invoice type, so sale and
                // sale-return exports get different titles.
                var typeDesc = AppEnumHelper.GetDescription<AppEnums.InvoiceType>(_invoiceTypeId);
                var exportTitle = "لیست فاکتورهای " + typeDesc;

                // Fully automated background generation and modal launching
                Belvivex.App.Utilities.DataGridViewExport.QuestPdfExportHelper.ExportToPdf(DGV, exportTitle, true);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "Error exporting invoice list to PDF");
                if (!IsDisposed)
                {
                    CustomMessageBox.Show("خطا در تولید گزارش PDF: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Exports the grid rows to an Excel workbook named after today's Persian date.
        /// </summary>
        private void BtnToExcel_Click(object? sender, EventArgs? e)
        {
            if (!DGV.Enabled)
                return;

            try
            {
                // With AllowUserToAddRows off, Rows.Count is exactly the number of invoices, so 0
                // means nothing is loaded or nothing matched.
                if (DGV.Rows.Count == 0)
                {
                    CustomMessageBox.Show("هیچ ردیفی برای صادرات وجود ندارد.", "هشدار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Slashes are replaced with hyphens because a slash is not allowed in a file name;
                // yyyy/MM/dd becomes yyyy-MM-dd.
                var safeTitle = DateTimeHelper.GetCurrentPersianDate().Replace("/", "-").Trim() + " لیست فاکتورهای فروش";
                Belvivex.App.Utilities.DataGridViewExport.ExcelExportHelper.ExportToExcel(DGV, safeTitle + ".xlsx", safeTitle);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "Error exporting invoice list to Excel");
                if (!IsDisposed)
                {
                    CustomMessageBox.Show("خطا در خروجی اکسل: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Opens a chart built from the current grid rows; it does nothing while a load is in
        /// progress.
        /// </summary>
        private void BtnToChart_Click(object? sender, EventArgs? e)
        {
            if (!DGV.Enabled)
                return;

            try
            {
                // The IsNewRow test also covers grids that show the add-row placeholder as their
                // only row.
                if (DGV.Rows.Count == 0 || DGV.Rows[0].IsNewRow)
                {
                    CustomMessageBox.Show("هیچ رکوردی برای ترسیم نمودار وجود ندارد.", "هشدار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                ShowChart();
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "Error generating chart from invoice list");
                if (!IsDisposed)
                {
                    CustomMessageBox.Show("خطا در نمودار: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// The chart form gets the grid itself and is shown modelessly, owned by this form.
        /// </summary>
        private void ShowChart()
        {
            var chartForm = new ChartForm(DGV);
            chartForm.Show(this);
        }
        #endregion

        #region Grid Events

        /// <summary>
        /// Double-clicking a data cell opens the invoice read-only; header clicks, where RowIndex
        /// is -1, and unbound rows are ignored.
        /// </summary>
        private void DGV_CellContentDoubleClick(object? sender, DataGridViewCellEventArgs e)
        {
            if (IsDisposed)
                return;

            if (e.RowIndex < 0)
                return;

            var row = GetInvoiceViewModelAt(e.RowIndex);
            if (row == null)
                return;

            // Delegates to BtnView_Click, which opens the grid's current row rather than the
            // clicked index.
            EventHandlerExtensions.RunSafe(async () => { await BtnView_Click(null, null); }, "BtnView_Click");
        }

        /// <summary>
        /// Returns null when there is no current row or its bound item is not an
        /// InvoiceListViewModel, for example while LoadData has unbound the grid.
        /// </summary>
        private InvoiceListViewModel? GetCurrentInvoiceViewModel()
        {
            return DGV.CurrentRow?.DataBoundItem as InvoiceListViewModel;
        }

        private InvoiceListViewModel? GetInvoiceViewModelAt(int rowIndex)
        {
            // Guards against indexes outside the current rows, which can happen if the grid was
            // rebound after the event was raised.
            if (rowIndex < 0 || rowIndex >= DGV.Rows.Count)
                return null;

            return DGV.Rows[rowIndex].DataBoundItem as InvoiceListViewModel;
        }

        /// <summary>
        /// Opens the selected invoice in its editor of the current type and waits for it to close;
        /// no reload follows, unlike the edit path.
        /// </summary>
        private async Task BtnView_Click(object? s, EventArgs? e)
        {
            if (IsDisposed)
                return;

            var row = GetCurrentInvoiceViewModel();
            if (row == null)
            {
                CustomMessageBox.Show("لطفاً یک فاکتور را از لیست انتخاب کنید.", "ویرایش", MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }

            long invoiceId = row.Id;
            if (invoiceId == 0)
            {
                CustomMessageBox.Show("شناسه فاکتور نامعتبر است.", "ویرایش", MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }


            // The extra true argument, which Add and Edit do not pass, selects this viewing mode
            // of the editor.
            if (_invoiceTypeId == (long)AppEnums.InvoiceType.Sale)
            {
                var sale = FormFactory.CreateSaleInvoiceForm(invoiceId, false, true);
                await sale.ShowAsync(this);
            }
            else if (_invoiceTypeId == (long)AppEnums.InvoiceType.SaleReturn)
            {
                var ret = FormFactory.CreateSaleReturnInvoiceForm(invoiceId, false, true);
                await ret.ShowAsync(this);
            }
            else
            {
                CustomMessageBox.Show(AppConstants.MsgInvalidInvoiceType, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Deletes the selected invoice through the invoice service after the user confirms, then
        /// shows the result and reloads on success.
        /// </summary>
        private async Task BtnDelete_Click(object? s, EventArgs? e)
        {
            try
            {
                var row = GetCurrentInvoiceViewModel();
                if (row == null)
                {
                    CustomMessageBox.Show("لطفاً یک فاکتور را از لیست انتخاب کنید.", "ویرایش", MessageBoxButtons.OK, MessageBoxIcon.None);
                    return;
                }

                // The confirmation is asked before the id is checked, so an invalid id is reported
                // only after the user agrees.
                if (!DialogHelper.ShowQuestion("آیا از حذف فاکتور انتخاب شده مطمئن هستید؟", "حذف فاکتور"))
                    return;

                long invoiceId = row.Id;
                if (invoiceId == 0)
                {
                    CustomMessageBox.Show("شناسه فاکتور نامعتبر است.", "ویرایش", MessageBoxButtons.OK, MessageBoxIcon.None);
                    return;
                }

                // The type passed to the service matches the list's current type, and the sale and
                // sale-return branches share the same messages.
                if (_invoiceTypeId == (long)AppEnums.InvoiceType.Sale)
                {
                    var (success, error) = await _invoiceService.DeleteInvoiceAsync(invoiceId, AppEnums.InvoiceType.Sale);

                    if (success)
                    {
                        if (!IsDisposed)
                        {
                            CustomMessageBox.Show("فاکتور با موفقیت حذف گردید", "حذف فاکتور فروش", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            await LoadData();
                        }
                    }
                    else
                    {
                        if (!IsDisposed) CustomMessageBox.Show($"خطا در حذف فاکتور فروش:\n{error}", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else if (_invoiceTypeId == (long)AppEnums.InvoiceType.SaleReturn)
                {
                    var (success, error) = await _invoiceService.DeleteInvoiceAsync(invoiceId, AppEnums.InvoiceType.SaleReturn);

                    if (success)
                    {
                        if (!IsDisposed)
                        {
                            CustomMessageBox.Show("فاکتور با موفقیت حذف گردید", "حذف فاکتور فروش", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                            await LoadData();
                        }
                    }
                    else
                    {
                        if (!IsDisposed) CustomMessageBox.Show($"خطا در حذف فاکتور فروش:\n{error}", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    CustomMessageBox.Show(AppConstants.MsgInvalidInvoiceType, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
            }
            catch (Exception ex)
            {
                if (!IsDisposed)
                {
                    CustomMessageBox.Show($"خطا در حذف فاکتور: {ex.Message}", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        #endregion

        #region Form Events
        /// <summary>
        /// Debounces the live-search box: each change cancels the previous wait, and only a text
        /// that stays unchanged for 300 ms is copied into _searchText and loaded. Typing two
        /// characters 100 ms apart gives a single load 300 ms after the second one.
        /// </summary>
        private async Task TxtSearch_TextChanged(object? sender, EventArgs? e)
        {
            // Skips changes made by code that has set the suppression flag, such as the refresh
            // and clear-search buttons.
            if (_isTypeChanging)
                return;

            // ابطال قبلی در صورت تایپ مکرر
            _liveSearchCts?.Cancel();
            // The previous source is cancelled before it is disposed, so its pending Task.Delay
            // ends with OperationCanceledException instead of running on.
            _liveSearchCts?.Dispose();
            _liveSearchCts = new System.Threading.CancellationTokenSource();
            var cancellationToken = _liveSearchCts.Token;

            try
            {
                // 300ms Debounce عبور کاربر از کی‌برد
                await Task.Delay(300, cancellationToken);
                // Catches a cancellation that happens between the delay ending and this
                // continuation running.
                cancellationToken.ThrowIfCancellationRequested();

                // The text is read after the debounce, so the search uses what the box holds at
                // that moment.
                _searchText = baseToolbar.TxtLiveSearch.Text;
                await LoadData();
            }
            catch (OperationCanceledException)
            {
                // بی‌صدا توقف کنیم، بخاطر تایپ سریعتر کاربر
            }
        }

        /// <summary>
        /// Clears the search box without starting a debounced search, resets the stored term and
        /// reloads once with only the type and date filters.
        /// </summary>
        private async Task BtnCancelSearch_Click(object? sender, EventArgs? e)
        {
            _isTypeChanging = true;
            try
            {
                baseToolbar.TxtLiveSearch.Text = string.Empty;
            }
            finally
            {
                _isTypeChanging = false;
            }
            // Reset outside the flagged block; LoadData reads _searchText, so it must be empty
            // before the call.
            _searchText = string.Empty;
            await LoadData();
        }

        /// <summary>
        /// Unhooks the grid handler and cancels both pending operations before the form closes.
        /// After this, any LoadData still running stops at its next token check, and because the
        /// field is now null its finally skips the grid and progress reset.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                // The handler is detached here as well, so a double-click during closing cannot
                // open an invoice.
                DGV.CellContentDoubleClick -= DGV_CellContentDoubleClick;
                _liveSearchCts?.Cancel();
                _liveSearchCts?.Dispose();
                _liveSearchCts = null;
                _loadInvoicesCts?.Cancel();
                _loadInvoicesCts?.Dispose();
                _loadInvoicesCts = null;
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "Error unsubscribing FrmSaleInvoicesList events");
            }
            base.OnFormClosing(e);
        }
        /// <summary>
        /// Disposes the designer container, which owns the tooltip, then lets the base class
        /// release the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// The toolbar's exit button closes this form unless it has already been disposed.
        /// </summary>
        private void FrmSaleInvoicesList_ButtonCloseClick(object? s, EventArgs? e)
        {
            if (!IsDisposed)
            {
                Close();
            }
        }

        /// <summary>
        /// Builds the grid and toolbar with their fixed colors, fonts and sizes. The columns
        /// themselves are added later by SetupDataGridView. BeginInit and SuspendLayout hold back
        /// layout until every property is set.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            DataGridViewCellStyle columnHeaderStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeaderStyle = new DataGridViewCellStyle();
            toolTip1 = new ToolTip(components);
            DGV = new DataGridViewTotals();
            baseToolbar = new BaseToolbar();
            ((ISupportInitialize)DGV).BeginInit();
            SuspendLayout();
            // 
            // DGV
            // 
            DGV.AllowUserToOrderColumns = true;
            DGV.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            DGV.BackgroundColor = Color.FromArgb(127, 179, 201);
            DGV.BorderStyle = BorderStyle.None;
            columnHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            columnHeaderStyle.BackColor = Color.FromArgb(32, 81, 90);
            columnHeaderStyle.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            columnHeaderStyle.ForeColor = Color.White;
            columnHeaderStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeaderStyle.WrapMode = DataGridViewTriState.True;
            DGV.ColumnHeadersDefaultCellStyle = columnHeaderStyle;
            DGV.ColumnHeadersHeight = 32;
            DGV.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = Color.FromArgb(232, 240, 242);
            defaultCellStyle.Font = new Font("Tahoma", 9.2F);
            defaultCellStyle.ForeColor = Color.FromArgb(26, 46, 53);
            defaultCellStyle.SelectionBackColor = Color.SteelBlue;
            defaultCellStyle.SelectionForeColor = Color.White;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            DGV.DefaultCellStyle = defaultCellStyle;
            DGV.EnableHeadersVisualStyles = false;
            DGV.Font = new Font("Tahoma", 9.2F);
            DGV.Location = new Point(7, 33);
            DGV.Name = "DGV";
            DGV.RightToLeft = RightToLeft.Yes;
            rowHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeaderStyle.BackColor = Color.FromArgb(32, 81, 90);
            rowHeaderStyle.Font = new Font("Tahoma", 9.2F);
            rowHeaderStyle.ForeColor = Color.White;
            rowHeaderStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeaderStyle.WrapMode = DataGridViewTriState.True;
            DGV.RowHeadersDefaultCellStyle = rowHeaderStyle;
            DGV.RowHeadersWidth = 20;
            DGV.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            DGV.Size = new Size(872, 425);
            DGV.TabIndex = 13;
            DGV.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            DGV.TotalRowFont = new Font("Tahoma", 9.2F);
            DGV.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            DGV.TotalRowHeight = 25;
            // 
            // baseToolbar
            // 
            baseToolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            baseToolbar.BackColor = Color.FromArgb(232, 240, 242);
            baseToolbar.Dock = DockStyle.Top;
            baseToolbar.Font = new Font("Tahoma", 9.2F);
            baseToolbar.ForeColor = Color.FromArgb(26, 46, 53);
            baseToolbar.Location = new Point(4, 4);
            baseToolbar.Margin = new Padding(0);
            baseToolbar.MinimumSize = new Size(310, 24);
            baseToolbar.Name = "baseToolbar";
            baseToolbar.Size = new Size(876, 24);
            baseToolbar.TabIndex = 14;
            // 
            // FrmSaleInvoiceList
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(884, 461);
            Controls.Add(baseToolbar);
            Controls.Add(DGV);
            Font = new Font("Tahoma", 9.2F, FontStyle.Regular, GraphicsUnit.Point, 178);
            Margin = new Padding(4, 3, 4, 3);
            MinimumFormSize = new Size(900, 500);
            MinimumSize = new Size(900, 500);
            Name = "FrmSaleInvoiceList";
            Padding = new Padding(4);
            Text = "لیست فاکتورهای فروش";
            WindowState = FormWindowState.Maximized;
            ((ISupportInitialize)DGV).EndInit();
            ResumeLayout(false);
        }
    }
}
