/*
 * Builds a settlement-maturity report. It reads purchase or sale invoices for the chosen operation
 * type, narrows them by date range, fiscal years, period and search text, and groups them per
 * float account into rows of amounts, remaining balance and an amount-weighted maturity in days.
 * Filter controls and toolbar handlers only update shared fields (_operationType, _strPeriodType,
 * _periodType, _selectedFiscalYears and the two date strings) and then call LoadInvoicesAsync,
 * which reads those fields again on every run. Each load cancels the one before it through
 * _loadInvoicesCts, so older runs stop at their next cancellation check. The toolbar is wired and
 * the combo boxes are filled in SafeLoadingAsync, and the grid columns are built once when the
 * form loads.
 */
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Reports.Prs;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using static Belvivex.App.Dtos.Session;

namespace Belvivex.App.Forms.Reports.SP
{
    public partial class FrmPrsSettleMaturityReport : BaseForm
    {
        // ======================================================================
        // ورودی های سازنده و فیلدها | Constructor Inputs and Fields
        // ======================================================================
        /// <summary>
        /// فیلد ذخیره سازی فاکتوری دیت بیس برای انجام عملیات مختلف
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// فیلد ذخیره نوع عملیات تسویه
        /// </summary>
        private string _operationType = string.Empty;
        /// <summary>
        /// فیلد ذخیره کد چرخه ی زمانی
        /// </summary>
        private int _periodType;
        /// <summary>
        /// فیلد ذخیره نوع چرخه ی زمانی
        /// </summary>
        private string _strPeriodType = DateTimeHelper.PeriodMonths;
        /// <summary>
        /// فیلد ذخیره سال های مالی کاربر جاری در حالت چند سال
        /// </summary>
        private List<int> _selectedFiscalYears = [];
        /// <summary>
        /// فیلدد اشیا مورد استفاده برای ابطال تسک های عملیاتی مختلف
        /// </summary>
        private CancellationTokenSource? _loadInvoicesCts = null;
        /// <summary>
        /// Token source for the live-search delay. DebounceLiveSearchAsync cancels, disposes and
        /// replaces it on every text change, so only the last change within 300 ms reaches a load.
        /// </summary>
        private CancellationTokenSource? _triggerUpdateCts = null;
        /// <summary>
        /// فیلد سال مالی جاری
        /// </summary>
        private readonly int _currentFiscalYear = int.Parse(DateTimeHelper.GetCurrentPersianDate().Substring(0, 4));
        /// <summary>
        /// فیلد تاریخ شمسی مبدا انتخاب شده
        /// </summary>
        private string? _fromPersianDate;
        /// <summary>
        /// فیلد تاریخ شمسی مقصد انتخاب شده
        /// </summary>
        private string? _toPersianDate;
        // ======================================================================
        // متدهای رویداد بارگذاری | Initializer Methods
        // ======================================================================
        public FrmPrsSettleMaturityReport(IDbContextFactory<DBContext> dbContextFactory) : base()
        {
            // Must run first, because it creates every control used below and in the handlers. It
            // also wires the combo-box change handlers.
            InitializeComponent();
            // ✅ صرفاً ذخیره سازی فاکتوری دیت بیس
            _dbContextFactory = dbContextFactory;
            // SafeLoadingAsync subscribes the toolbar, fills the operation combo and both period
            // combos, and applies permissions. It is passed to RunWithHiddenLoading rather than
            // awaited, because a constructor cannot await.
            this.RunWithHiddenLoading(SafeLoadingAsync);
            // ✅ تنها اشتراک ضروری برای بارگذاری فرم
            Load += FrmPrsSettlementMaturityReport_LoadAsync;
        }
        /// <summary>
        /// Runs on the form's Load event. The try/catch covers only synchronous failures here,
        /// because the load itself is handed to RunSafe without being awaited.
        /// </summary>
        private void FrmPrsSettlementMaturityReport_LoadAsync(object? sender, EventArgs e)
        {
            try
            {
                // Columns must exist before any rows are bound. This call turns
                // AutoGenerateColumns off, so the load's rows reach the grid only through the
                // DataPropertyName of each column built here.
                SetupReportGridAppearance();
                // Starts the first load after the columns exist, using the filter fields that
                // SafeLoadingAsync has set.
                EventHandlerExtensions.RunSafe(() => LoadInvoicesAsync(), "e3267730-58e8-452a-becf-4301efae3cc7");
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                    CustomMessageBox.Show("خطا در بارگذاری گزارش تعمیرات:\n" + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// RefreshPeriodTypes builds its list for the _strPeriodType that
        /// InitializePeriodTypeRadios has just set to months. It uses the current fiscal year as
        /// the fallback entry for the years mode.
        /// </summary>
        private async Task SafeLoadingAsync()
        {
            await ToolbarSubscriberAsync();
            // Setting the operation combo's DataSource can raise its change handler, which starts
            // a load for the selected type. Any later load cancels that one.
            InitializeComboBox();
            InitializePeriodTypeRadios();
            RefreshPeriodTypes(_strPeriodType, _currentFiscalYear);
            SetupToolbarPermissions();
        }
        /// <summary>
        /// متدیصحت سنجی نمایش کلیدها در تولبار بر اساس سطوح دسترسی کاربران
        /// </summary>
        private void SetupToolbarPermissions()
        {
            // Each toolbar button's visibility follows one permission code. The chart button shows
            // when either of its two codes passes.
            _toolbar.BtnToExcel.Visible = PermissionService.Check("QC750_03");
            _toolbar.BtnToPDF.Visible = PermissionService.Check("QC750_04");
            _toolbar.BtnProfileView.Visible = PermissionService.Check("QC750_13");
            _toolbar.BtnToChart.Visible = PermissionService.Check("QC750_31") || PermissionService.Check("QC750_401");
        }

        /// <summary>
        /// تشخیص نوع عملیات تسویه کاربر جاری
        /// </summary>
        private bool CheckOperationType(string value)
        {
            // An operation type is allowed unless it is explicitly denied. Any key other than the
            // two listed is never allowed, so InitializeComboBox keeps at most those two.
            return value switch
            {
                "Deposit" => !PermissionService.Deny("QC750_601"),
                "Withdraw" => !PermissionService.Deny("QC750_602"),
                _ => false
            };
        }
        // ======================================================================
        // فضای رویدادهای تولبار قسمت لیست عملیات | Toolbar's Events
        // ======================================================================
        private void BtnFromDate_Click(object s, EventArgs e)
        {
            ShowFromDateCalendar();
        }
        private void BtnToDate_Click(object s, EventArgs e)
        {
            ShowToDateCalendar();
        }
        private void BtnToExcel_Click(object s, EventArgs e)
        {
            ExportSettlementMaturityReportToExcel();
        }
        private void BtnToPDF_Click(object s, EventArgs e)
        {
            ExportSettlementMaturityReportToPdf();
        }
        private void BtnToChart_Click(object s, EventArgs e)
        {
            DisplayChartForm();
        }
        private void BtnRefresh_Click(object s, EventArgs e)
        {
            // The async reset is passed to RunSafe, so this synchronous click handler does not
            // await it.
            EventHandlerExtensions.RunSafe(() => ResetReportFiltersAsync(), "00e48002-454e-407a-bf19-23a2d562d05d");
        }
        private void BtnProfileView_Click(object s, EventArgs e)
        {
            GoToPersonProfileForm();
        }
        private void BtnCancelSearch_Click(object s, EventArgs e)
        {
            ResetLiveSearchTextBox();
        }
        private void BtnExit_Clicked(object s, EventArgs e)
        {
            // بستن فرم
            Close();
        }
        /// <summary>
        /// متد اشتراک رویدادهای تولبار
        /// </summary>
        /// <returns></returns>
        private async Task ToolbarSubscriberAsync()
        {
            // Handlers are attached once here. Calling this method a second time would attach them
            // twice, and each toolbar action would then run twice per click.
            _toolbar.FromDateClicked += BtnFromDate_Click;
            _toolbar.ToDateClicked += BtnToDate_Click;
            _toolbar.RefreshClicked += BtnRefresh_Click;
            _toolbar.ToPDFClicked += BtnToPDF_Click;
            _toolbar.ToExcelClicked += BtnToExcel_Click;
            _toolbar.ToChartClicked += BtnToChart_Click;
            _toolbar.LiveSearchChanged += TxtLiveSearch_TextChanged;
            _toolbar.CancelSearchClicked += BtnCancelSearch_Click;
            _toolbar.ProfileViewClicked += BtnProfileView_Click;
            _toolbar.ExitClicked += BtnExit_Clicked;
            await _toolbar.AutoHideUnusedButtonsAsync();
        }
        /// <summary>
        /// بازنشانی فیلترهای گزارش و بارگذاری مجدد داده ها
        /// </summary>
        private async Task ResetReportFiltersAsync()
        {
            // Stops a running load at once, so it cannot fill the grid with results for the old
            // filters while the controls are being reset.
            _loadInvoicesCts?.Cancel();
            // Resets the period state to months with index 0, which LoadInvoicesAsync treats as no
            // period filter. The date bounds, the chosen fiscal years and the operation type are
            // left as they are.
            _strPeriodType = DateTimeHelper.PeriodMonths;
            _periodType = 0;
            if (!IsDisposed)
            {
                // Changing these controls can raise their own change handlers, and each of those
                // starts a load. Each new load cancels the previous one, so the explicit load at
                // the end runs last with the reset values.
                cmbPeriodType.SelectedValue = DateTimeHelper.PeriodMonths;
                cmbPeriodTypes.SelectedIndex = 0;
                _toolbar.TxtLiveSearch.Text = string.Empty;
            }
            await LoadInvoicesAsync();
        }
        // ======================================================================
        // تبعات تغییر تاریخ های مبدا و مقصد | Date FromTo
        // ======================================================================
        /// <summary>
        /// متد نمایش تقویم جهت تغییر تاریخ مبدا
        /// </summary>
        private void ShowFromDateCalendar()
        {
            // Opens the Persian date picker over the toolbar's from-date box, starting from its
            // current text. SetFromDate receives the picked date.
            FrmPersianDatePicker.ShowDatePicker(_toolbar.TxtFromDate, SetFromDate, this, true, 10, _toolbar.TxtFromDate.Text, FrmPersianDatePicker.DatePickerMode.Default, null);
        }
        /// <summary>
        /// تنظیم تاریخ مبدا گذارش
        /// </summary>
        /// <param name="persianDate">تاریخ شمسی بر اساس انتخاب کاربر</param>
        private void SetFromDate(string persianDate)
        {
            // Both the text box and the field are set. The box shows the choice, but
            // LoadInvoicesAsync reads only _fromPersianDate, converting it to an inclusive lower
            // DocDate bound.
            _toolbar.TxtFromDate.Text = persianDate;
            _fromPersianDate = persianDate;
            EventHandlerExtensions.RunSafe(() => LoadInvoicesAsync(), "cc33b1c8-d6a0-4aa8-97a6-5db9a8d655c9");
        }
        /// <summary>
        /// متد نمایش تقویم جهت تغییر تاریخ مقصد
        /// </summary>
        private void ShowToDateCalendar()
        {
            FrmPersianDatePicker.ShowDatePicker(_toolbar.TxtToDate, SetToDate, this, true, 10, _toolbar.TxtToDate.Text, FrmPersianDatePicker.DatePickerMode.Default, null);
        }
        /// <summary>
        /// تنظیم تاریخ مقصد گذارش
        /// </summary>
        /// <param name="persianDate">تاریخ شمسی بر اساس انتخاب کاربر</param>
        private void SetToDate(string persianDate)
        {
            // The picked date is stored as the inclusive upper DocDate bound for the next load.
            _toolbar.TxtToDate.Text = persianDate;
            _toPersianDate = persianDate;
            EventHandlerExtensions.RunSafe(() => LoadInvoicesAsync(), "cc33b1c8-d6a0-4aa8-97a6-5db9a8d655c9");
        }
        // ======================================================================
        // خروجی گیری های اکسل | Excel Export
        // ======================================================================
        /// <summary>
        /// متد خروجی گیری اکسل
        /// </summary>
        private void ExportSettlementMaturityReportToExcel()
        {
            try
            {
                // Export is refused when the grid has no rows. This is also the state while a load
                // is running, because the load clears DataSource first.
                if (grdInvoicesSummary.Rows.Count == 0)
                {
                    CustomMessageBox.Show("داده ای در گزارش وجود ندارد.", "پیام",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // تعیین نام پیشنهادی فایل به دلخواه بر اساس نوع درخواست کاربر
                string operationTitle = GetOperationTitle();
                // The file name is the current Persian date with slashes replaced by underscores,
                // followed by the operation title. Slashes cannot appear in a Windows file name.
                string fileName = DateTimeHelper.GetCurrentPersianDate().Replace("/", "_").Trim()
                                    + " - " + operationTitle + " موعد تسویه.xlsx";
                string sheetName = $"گزارش {operationTitle}";
                // خروجی گیری
                ExcelExportHelper.ExportToExcel(grdInvoicesSummary, fileName, sheetName);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show("خطا:\n" + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// متد خروجی گیری پی دی اف
        /// </summary>
        private void ExportSettlementMaturityReportToPdf()
        {
            string title = GetOperationTitle();
            try
            {
                // QuestPDF requires a license type to be set before a document is generated. The
                // export uses the grid's current rows and the operation title.
                QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Community;
                QuestPdfExportHelper.ExportToPdf(grdInvoicesSummary, " گزارش موعد و مانده سررسید تسویه " + title, showMessage: true);
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show("توانست با موفقیت فایل خروجی پی دی اف را ایجاد نماید:" + ex.Message);
            }
        }
        // ======================================================================
        // رویداد نمایش فرم نمودار | Chart
        // ======================================================================
        private void DisplayChartForm()
        {
            // DataSource is null before the first load finishes and during every later load,
            // because LoadInvoicesAsync clears it at the start. In that state the chart is
            // refused.
            if ((grdInvoicesSummary.DataSource != null))
            {
                ChartForm chartForm = new ChartForm(grdInvoicesSummary);
                chartForm.Show();
            }
            else
            {
                MessageBox.Show("ابتدا داده ها را بارگذاری کنید.");
            }
        }
        // ======================================================================
        // State Reset
        // ======================================================================
        /// <summary>
        /// پاک کردن کادر متنی جستجو
        /// </summary>
        private void ResetLiveSearchTextBox()
        {
            // Clearing the text can raise the toolbar's search-changed event, which then schedules
            // a fresh load through the debounce.
            _toolbar.TxtLiveSearch.Text = string.Empty;
        }
        /// <summary>
        /// متد باز کردن فرم پروفایل پرسنل
        /// </summary>
        private void GoToPersonProfileForm()
        {
            if (IsDisposed) return;
            // Works on the current grid row. Its DataBoundItem is one of the anonymous summary
            // rows, whose Id holds the float-account id.
            if (grdInvoicesSummary.CurrentRow is not null && !grdInvoicesSummary.CurrentRow.IsNewRow)
            {
                object? model = grdInvoicesSummary.CurrentRow.DataBoundItem;
                if (model == null) return;
                // دریافت مقدار Id با Reflection
                PropertyInfo? idProperty = model.GetType().GetProperty("Id");
                // Reflection is needed because the bound rows are anonymous types. A row without
                // an Id property gets the same error as a row with an invalid id.
                if (idProperty == null)
                {
                    CustomMessageBox.Show(
                        "شناسه پرسنل در ردیف جاری معتبر نیست.\nلطفاً یک ردیف معتبر انتخاب کنید.",
                        "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                object? idValue = idProperty.GetValue(model);
                // The value is read through ToString, so any numeric type parses. Null, zero and
                // negative ids are rejected: for example, Id 0 shows the error and Id 42 opens the
                // profile.
                if (idValue == null || !long.TryParse(idValue.ToString(), out long personNo) || personNo <= 0)
                {
                    CustomMessageBox.Show(
                        "شناسه پرسنل در ردیف جاری معتبر نیست.\nلطفاً یک ردیف معتبر انتخاب کنید.",
                        "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // Opens the profile in a tab, passing the same context factory and the parsed id.
                TabManager.OpenTab("پروفایل پرسنل",
                    () => new FrmPersonProfileReport(_dbContextFactory, personNo), true);
            }
            else
            {
                CustomMessageBox.Show("لطفاً برای نمایش اطلاعات پرسنلی یک ردیف را انتخاب نمایید.",
                    "پیام", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        // ======================================================================
        // متدهای لایو سرچ | LiveSearch Methods
        // ======================================================================
        /// <summary>
        /// رویداد تغییر متن کادر متنی جستجو
        /// </summary>
        private void TxtLiveSearch_TextChanged(object? sender, EventArgs e)
        {
            // Each text change only restarts the delay. The load itself happens in
            // DebounceLiveSearchAsync.
            EventHandlerExtensions.RunSafe(() => DebounceLiveSearchAsync(), "9e60cd58-7ed6-45e5-90ba-37270638c66d");
        }
        /// <summary>
        /// تاخیر در اعمال جستجو تا پایان تایپ کاربر
        /// </summary>
        private async Task DebounceLiveSearchAsync()
        {
            // Cancelling the old source ends its pending Task.Delay with
            // OperationCanceledException, which is swallowed below. For example, three letters
            // typed 100 ms apart give one load, 300 ms after the third letter.
            _triggerUpdateCts?.Cancel();
            _triggerUpdateCts?.Dispose();
            _triggerUpdateCts = new CancellationTokenSource();
            CancellationToken token = _triggerUpdateCts.Token;
            try
            {
                await Task.Delay(300, token);
                // A load still running is cancelled by the new one, which reads the current text.
                await LoadInvoicesAsync();
            }
            catch (OperationCanceledException)
            {
                // ورودی های جدید تسک قبلی را منقضی می نماید
            }
        }

        // ============================================================
        // متدهای کمکی - Refactored
        // ============================================================
        private string GetOperationTitle() => _operationType switch
        {
            "Deposit" => "طلب",
            "Withdraw" => "بدهی",
            _ => "کل"
        };
        /// <summary>
        /// بارگذاری فاکتورهای موعدشده و سررسید
        /// </summary>
        private async Task LoadInvoicesAsync()
        {
            // Cancels any earlier load and makes this run the current one. The local cts is kept
            // so the finally block can tell whether a newer load has since replaced it.
            _loadInvoicesCts?.Cancel();
            CancellationTokenSource cts = new CancellationTokenSource();
            _loadInvoicesCts = cts;
            CancellationToken ct = cts.Token;
            // غیرفعال کردن گرید در زمان بارگذاری - برای یک بک سطحی و نمایشی
            if (!IsDisposed)
            {
                // The grid is disabled and emptied, so stale rows are neither shown nor exported
                // while the new result is built.
                grdInvoicesSummary.Enabled = false;
                grdInvoicesSummary.DataSource = null;
            }
            // نمایشگر کاربری مسیج باکس پیشرفت بارگذاری گزارش
            FrmMain.ShowMarqueeProgress(true, "در حال بارگذاری فاکتورهای موعدشده و سررسید ...");
            // Lets pending UI messages, such as painting the progress bar, run before the database
            // work begins.
            await Task.Yield();
            try
            {
                ct.ThrowIfCancellationRequested();
                // A fresh context is created for each load and disposed when the method leaves.
                // Its creation already observes the cancel token.
                await using DBContext dBContext = await _dbContextFactory.CreateDbContextAsync(ct);
                // ساخت کوئری با شرایط اولیه
                // Debt (Withdraw) comes from purchase invoices, a claim (Deposit) from sale invoices.
                long invoiceTypeId = _operationType == "Withdraw" ? (long)Belvivex.Core.Constants.AppEnums.InvoiceType.Purchase : (long)Belvivex.Core.Constants.AppEnums.InvoiceType.Sale;
                // Only invoices of the chosen type are read. Tracking is turned off because the
                // rows are only read.
                IQueryable<Invoices> query = dBContext.Invoices
                        .AsNoTracking()
                        .Where(a => a.InvoiceTypeId == invoiceTypeId);
                // Both date bounds are inclusive and are applied in the database query. A null or
                // empty date string leaves that side open.
                if (!string.IsNullOrEmpty(_fromPersianDate))
                {
                    DateTime parsedFromDate = DateTimeHelper.ToGregorianDate(_fromPersianDate);
                    query = query.Where(a => a.DocDate >= parsedFromDate);
                }
                if (!string.IsNullOrEmpty(_toPersianDate))
                {
                    DateTime parsedToDate = DateTimeHelper.ToGregorianDate(_toPersianDate);
                    query = query.Where(a => a.DocDate <= parsedToDate);
                }
                List<int> fiscalYears;
                // Without an explicit fiscal-year choice, only the current Persian year is used.
                // The years are turned into text so they can be matched against the first four
                // characters of each Persian invoice date.
                if (_selectedFiscalYears.Count == 0)
                {
                    fiscalYears = [_currentFiscalYear];
                }
                else
                {
                    fiscalYears = _selectedFiscalYears;
                }
                List<string> fiscalYearTexts = fiscalYears.Select(y => y.ToString()).ToList();
                // دریافت داده
                ct.ThrowIfCancellationRequested();
                FrmMain.SetProgressStatus("دریافت و مپ خروجی داده ها ...");
                // Only the needed columns are selected. For maturity, the first active
                // InvoiceMaturityCalculations row is taken, and FirstCalculation is null when no
                // row is active.
                var invoiceData = await query
                        .Select(a => new
                        {
                            DocDate = a.DocDate,
                            DocNo = a.DocNo,
                            PersonFloatAccountCode = a.PersonFloatAccount != null ? a.PersonFloatAccount.Code : string.Empty,
                            PersonFloatAccountName = a.PersonFloatAccount != null ? a.PersonFloatAccount.Name : string.Empty,
                            PayableAmount = a.PayableAmount,
                            MaturityDays = a.MaturityDays,
                            Id = a.Id,
                            PersonFloatAccountId = a.PersonFloatAccountId,
                            FirstCalculation = a.InvoiceMaturityCalculations
                                .Where(i => i.IsActive == true)
                                .Select(i => new
                                {
                                    TotalAmount = i.TotalAmount,
                                    MaturityDays = i.MaturityDays
                                })
                                .FirstOrDefault()
                        })
                        .ToListAsync(ct);
                // Checked right after the await, so a load cancelled while the query ran does no
                // further work.
                ct.ThrowIfCancellationRequested();
                if (!IsDisposed)
                {
                    FrmMain.SetProgressStatus("فرمت دهی نهایی داده های خروجی ...");
                    // Persian dates are built here in memory, after the rows are fetched, and both
                    // InvoiceFDate and ReceivableDate hold the invoice's document date. Without an
                    // active calculation, the settled total is 0 and maturity days fall back to
                    // the invoice's own MaturityDays.
                    var enrichedData = invoiceData
                        .Select(a =>
                        {
                            string persianDate = DateTimeHelper.ToPersianDate(a.DocDate);
                            return new
                            {
                                InvoiceFDate = persianDate,
                                DocNo = a.DocNo,
                                PersonFloatAccountCode = a.PersonFloatAccountCode,
                                PersonFloatAccountName = a.PersonFloatAccountName,
                                ReceivableDate = persianDate,
                                ReceivableAmount = a.PayableAmount,
                                SettlementsTotalAmount = a.FirstCalculation?.TotalAmount ?? 0,
                                SettlementsMaturityDays = a.FirstCalculation != null ? (int?)a.FirstCalculation.MaturityDays : a.MaturityDays,
                                InvoiceId = a.Id,
                                PersonFloatAccountId = a.PersonFloatAccountId
                            };
                        })
                        .ToList();
                    ct.ThrowIfCancellationRequested();
                    // فیلتر کردن بر اساس سال های مالی
                    var filteredByOperationType = enrichedData
                        .Where(a => fiscalYearTexts.Contains(a.InvoiceFDate.Substring(0, 4)))
                        .ToList();
                    // فیلتر کردن بر اساس چرخه زمانی
                    if (_periodType > 0)
                    {
                        // In the years mode, _periodType holds an actual year number taken from
                        // the list. Invoices are kept only when the first four characters of their
                        // Persian date equal that year's text.
                        if (_strPeriodType.Equals(DateTimeHelper.PeriodYears, StringComparison.OrdinalIgnoreCase))
                        {
                            string yearText = _periodType.ToString();
                            filteredByOperationType = filteredByOperationType.Where(s => s.InvoiceFDate.Substring(0, 4) == yearText).ToList();
                        }
                        else
                        {
                            // For the other modes, _periodType is the list index (1 is the first
                            // week, month or quarter), and one range is built per fiscal year in
                            // use. Example: months, two fiscal years and index 3 give two ranges,
                            // the third month of each year.
                            List<(string start, string end)> selectedRanges = [];
                            foreach (int year in fiscalYears)
                            {
                                ct.ThrowIfCancellationRequested();
                                var (start, end) = DateTimeHelper.GetPeriodRange(year, _periodType, _strPeriodType);
                                selectedRanges.Add((start, end));
                            }
                            filteredByOperationType = filteredByOperationType.Where(s =>
                            {
                                string invoiceDate = s.InvoiceFDate;
                                // The range test compares the Persian date text ordinally, and
                                // both ends are inclusive. This orders dates correctly only when
                                // every date string shares one fixed-width layout.
                                return selectedRanges.Any(r => string.CompareOrdinal(invoiceDate, r.start) >= 0 && string.CompareOrdinal(invoiceDate, r.end) <= 0);
                            }).ToList();
                        }
                    }
                    ct.ThrowIfCancellationRequested();
                    FrmMain.SetProgressStatus("اعمال داده فیلترها بر روی بیس داده ...");
                    // دریافت متن جستجو در یک جای امن برای جلوگیری ابجکت ردیگ تردی با یو آی در حین پردازش داده
                    string searchText = _toolbar.TxtLiveSearch.Text?.Trim() ?? string.Empty;
                    // The search keeps a row when the account name or code contains the text,
                    // compared case-sensitively; blank text keeps every row. Each kept invoice
                    // gets WeightedValue equal to maturity days times settled total, with missing
                    // days counted as 0.
                    var groupedData = filteredByOperationType
                        .Where(s => (string.IsNullOrWhiteSpace(searchText) ||
                                               (s.PersonFloatAccountName?.Contains(searchText) == true) ||
                                               (s.PersonFloatAccountCode?.Contains(searchText) == true)))
                        .Select(s => new
                        {
                            PersonFloatAccountCode = s.PersonFloatAccountCode,
                            PersonFloatAccountName = s.PersonFloatAccountName,
                            ReceivableDate = s.ReceivableDate,
                            ReceivableAmount = s.ReceivableAmount,
                            SettlementsTotalAmount = s.SettlementsTotalAmount,
                            SettlementsMaturityDays = s.SettlementsMaturityDays,
                            WeightedValue = s.SettlementsMaturityDays.GetValueOrDefault() * s.SettlementsTotalAmount,
                            InvoiceId = s.InvoiceId,
                            PersonFloatAccountId = s.PersonFloatAccountId
                        })
                        .ToList();

                    ct.ThrowIfCancellationRequested();
                    // Report-wide amount-weighted average maturity is sum(days × settled) divided
                    // by sum(settled), or 0 when nothing is settled. Example: 1000 settled at 30
                    // days and 3000 at 10 days give (30000 + 30000) / 4000 = 15. Invoices without
                    // an active calculation add nothing to either sum.
                    decimal sumOfTimeExceededAmounts = groupedData.Sum(a => a.WeightedValue);
                    decimal sumOfSettlementsTotalAmounts = groupedData.Sum(a => a.SettlementsTotalAmount);
                    decimal totalReceivableAmount = sumOfSettlementsTotalAmounts > 0 ? sumOfTimeExceededAmounts / sumOfSettlementsTotalAmounts : 0;
                    ct.ThrowIfCancellationRequested();

                    FrmMain.SetProgressStatus("گروه بندی و خلاصه سازی داده ها ...");
                    // Produces one row per distinct code, name and account id. ReceivableAmount
                    // sums the invoices' payable amounts, and ReceivableDate is the largest date
                    // text in the group. Maturity days are the same weighted average per account,
                    // rounded with Math.Round's default to-even rule. Rows are then sorted by code
                    // and numbered from 1.
                    var summaryData = groupedData
                              .GroupBy(s => new { s.PersonFloatAccountCode, s.PersonFloatAccountName, s.PersonFloatAccountId })
                              .Select(g =>
                              {
                                  decimal sumAmount = g.Sum(static a => a.WeightedValue);
                                  decimal sumTotalInstallment = g.Sum(static a => a.SettlementsTotalAmount);
                                  decimal sumTotalRemain = g.Sum(static a => a.ReceivableAmount);
                                  decimal weightedSum = sumTotalInstallment > 0 ? sumAmount / sumTotalInstallment : 0;
                                  // Example: payable 5000 and settled 4000 give a RemainAmount of
                                  // 1000. A settled total larger than the payable amount gives a
                                  // negative remainder.
                                  decimal remainTotalAmount = sumTotalRemain - sumTotalInstallment;
                                  return new
                                  {
                                      PersonFloatAccountCode = g.Key.PersonFloatAccountCode,
                                      PersonFloatAccountName = g.Key.PersonFloatAccountName,
                                      ReceivableDate = g.Max(s => s.ReceivableDate),
                                      ReceivableAmount = sumTotalRemain,
                                      SettlementsTotalAmount = sumTotalInstallment,
                                      RemainAmount = remainTotalAmount,
                                      SettlementsMaturityDays = Math.Round(weightedSum),
                                      PersonFloatAccountId = g.Key.PersonFloatAccountId
                                  };
                              })
                              .OrderBy(static a => a.PersonFloatAccountCode)
                              .Select(static (item, index) => new
                              {
                                  SeqNo = index + 1,
                                  PersonFloatAccountCode = item.PersonFloatAccountCode,
                                  PersonFloatAccountName = item.PersonFloatAccountName,
                                  ReceivableAmount = item.ReceivableAmount,
                                  ReceivableDate = item.ReceivableDate,
                                  SettlementsTotalAmount = item.SettlementsTotalAmount,
                                  RemainAmount = item.RemainAmount,
                                  SettlementsMaturityDays = item.SettlementsMaturityDays,
                                  Id = item.PersonFloatAccountId
                              })
                              .ToList();
                    // Last check before the controls are touched. A cancelled run stops here, so
                    // it never replaces the label or grid set by the newer run.
                    ct.ThrowIfCancellationRequested();
                    // تنظیم داده ها
                    if (!IsDisposed)
                    {
                        FrmMain.SetProgressStatus("مقادیر شاخص های مالی ...");
                        // The label shows the report-wide average rounded to two decimal places,
                        // or a no-data text when no account rows remain.
                        string indexText = summaryData.Any() ?
                            $"میانگین وزنی موعد تسویه: {Math.Round(totalReceivableAmount, 2)}" : "فاقد داده های تسویه";
                        lblIndex.Text = indexText;
                        // The anonymous rows are bound through a SortableBindingList of object.
                        // Each column picks its value by property name.
                        grdInvoicesSummary.DataSource = new SortableBindingList<object>(summaryData);
                        ThemeManager.SetupAlternatingRows(grdInvoicesSummary, CurrentTheme);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // پایپ پایانی به دلیل کنسل شدن
            }
            catch (Exception ex)
            {
                // An error is shown only if this run is still the current load. A failure in a
                // superseded run is only logged.
                if (!IsDisposed && _loadInvoicesCts == cts)
                {
                    CustomMessageBox.Show("خطا در ارجاع کوئری به بیس داده: " + ex.Message,
                        "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                AppLogger.LogError(ex, "بارگذاری فاکتورهای موعدشده و سررسید");
            }
            finally
            {
                // Only the current run clears the field, re-enables the grid and hides the
                // progress bar; a superseded run leaves these to the newer one. Every run disposes
                // its own source.
                if (_loadInvoicesCts == cts)
                {
                    _loadInvoicesCts = null;
                    // فعال سازی مجدد کنترل دیتاگرید
                    if (!IsDisposed)
                    {
                        grdInvoicesSummary.Enabled = true;
                    }
                    FrmMain.ShowMarqueeProgress(false);
                }
                cts.Dispose();
            }
        }
        /// <summary>
        /// تنظیمات استایل عمومی گرید نمایش داده ها
        /// </summary>
        private void SetupReportGridAppearance()
        {
            // ─── ستون مخفی ──────────────────────────────────────────────────────
            grdInvoicesSummary.PermanentlyHiddenColumns.Add("Id");
            // ─── تنظیمات پایه ───────────────────────────────────────────────────
            grdInvoicesSummary.ShowTotals = true;
            // The three money columns are summed in the totals row. Maturity days and sequence
            // numbers are not summed.
            grdInvoicesSummary.ColumnsToSum.AddRange(["SettlementsTotalAmount", "ReceivableAmount", "RemainAmount"]);
            // Columns are built by hand with AutoGenerateColumns off, so each column keeps the
            // header, width and format set below.
            grdInvoicesSummary.Columns.Clear();
            grdInvoicesSummary.AutoGenerateColumns = false;
            grdInvoicesSummary.AllowUserToAddRows = false;
            grdInvoicesSummary.ReadOnly = true;
            grdInvoicesSummary.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // Each entry's Name serves as both the column name and its DataPropertyName, so it
            // must match a property of the summary rows built in LoadInvoicesAsync. Type only
            // chooses the formatting.
            var columns = new (string Name, string Header, int Width, string Type)[]
            {
                ("SeqNo", "کد", 50, "int"),
                ("PersonFloatAccountCode", "نام سند", 70, "string"),
                ("PersonFloatAccountName", "نام طرف حساب", 300, "string"),
                ("ReceivableDate", "تاریخ چگالی", 90, "string"),
                ("SettlementsTotalAmount", "مجموع مبلغ تسویه", 120, "decimal"),
                ("ReceivableAmount", "مجموع مانده تسویه", 120, "decimal"),
                ("RemainAmount", "مجموع مبلغ مانده چگالی", 120, "decimal"),
                ("SettlementsMaturityDays", "موعد تسویه", 80, "int"),
                ("Id", "شماره سیستمی پرسنل", 120, "long")
            };
            foreach (var col in columns)
            {
                var coll = new DataGridViewTextBoxColumn
                {
                    Name = col.Name,
                    HeaderText = col.Header,
                    Width = col.Width,
                    DataPropertyName = col.Name,
                    Visible = col.Width > 0
                };
                // Money columns use N0 with the invariant culture, so 1234567.6 is shown as
                // 1,234,568.
                if (col.Type == "decimal")
                {
                    coll.DefaultCellStyle.Format = "N0";
                    coll.DefaultCellStyle.FormatProvider = CultureInfo.InvariantCulture;
                }
                else if (col.Type == "int")
                {
                    // Whole-number columns use format 0 and centred alignment. Maturity days
                    // arrive as a rounded decimal, which this format shows without a fraction.
                    coll.DefaultCellStyle.Format = "0";
                    coll.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    coll.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                }
                if (col.Name == "SeqNo" || col.Name == "SettlementsMaturityDays")
                {
                    coll.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    coll.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                }
                grdInvoicesSummary.Columns.Add(coll);
            }
        }
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                // Stops any running load and any pending search delay, so neither acts on the form
                // after it closes. Any exception raised while cancelling is ignored, so closing
                // still proceeds.
                _loadInvoicesCts?.Cancel();
                _triggerUpdateCts?.Cancel();
                _triggerUpdateCts?.Dispose();
                _triggerUpdateCts = null;
            }
            catch
            {
            }
            base.OnFormClosing(e);
        }
        // ======================================================================
        // مدیریت کامپوننت های بازه گزارش | Report Range Components
        // ======================================================================
        /// <summary>
        /// روویداد تغییر چرخه تسویه
        /// </summary>
        private void CmbPeriodType_SelectedIndexChanged(object? sender, EventArgs e)
        {
            // The handler is ignored while the combo has no selected value.
            if (cmbPeriodType.SelectedValue != null)
            {
                // Choosing a new period kind rebuilds the second combo, which resets _periodType
                // to 0 (all) before the load starts.
                _strPeriodType = cmbPeriodType.SelectedValue.ToString() ?? DateTimeHelper.PeriodMonths;
                RefreshPeriodTypes(_strPeriodType, _currentFiscalYear);
                EventHandlerExtensions.RunSafe(() => LoadInvoicesAsync(), "cc33b1c8-d6a0-4aa8-97a6-5db9a8d655c9");
            }
        }
        /// <summary>
        /// روویداد نمایش لیست سال های مالی چند انتخابی
        /// </summary>
        private void schedulePanels_Click(object? sender, EventArgs e)
        {
            // Opens the modal year picker, which never returns an empty list because it falls back
            // to the current year.
            _selectedFiscalYears = LoadSelectedFiscalYears();
            // Only the years mode lists fiscal years in the second combo, so only that mode is
            // rebuilt. The other modes keep their selected index, which then applies to each
            // chosen year.
            if (_strPeriodType.Equals(DateTimeHelper.PeriodYears, StringComparison.OrdinalIgnoreCase))
            {
                RefreshPeriodTypes(_strPeriodType, _currentFiscalYear);
            }
            EventHandlerExtensions.RunSafe(() => LoadInvoicesAsync(), "cc33b1c8-d6a0-4aa8-97a6-5db9a8d655c9");
        }
        /// <summary>
        ///  بارگذاری چرخه های گزارش
        /// </summary>
        private void RefreshPeriodTypes(string periodType, int fiscalYear)
        {
            List<string> periodTypes = [];
            // The kind is lower-cased and then compared with the DateTimeHelper constants. For
            // each listed kind, entry 0 is an "all" item, so any higher index is a 1-based period
            // number. The days kind offers only the "all" entry, so it never filters by period.
            switch (periodType.ToLower())
            {
                case var key when key == DateTimeHelper.PeriodDays:
                    periodTypes.Add("همه روزها");
                    break;
                case var key when key == DateTimeHelper.PeriodWeeks:
                    periodTypes.Add("همه هفته ها");
                    // برای افزودن هفته های سال 53 هفته ای
                    for (int w = 1; w <= 53; w++)
                    {
                        periodTypes.Add($"هفته {w}");
                    }
                    break;
                case var key when key == DateTimeHelper.PeriodMonths:
                    periodTypes.Add("همه ماه ها");
                    // Month names are added in order, so each month's index equals its month
                    // number, from 1 to 12.
                    for (int m = 1; m <= 12; m++)
                    {
                        periodTypes.Add(DateTimeHelper.GetPersianMonthName(m));
                    }
                    break;
                case var key when key == DateTimeHelper.PeriodQuarters:
                    periodTypes.Add("همه فصل ها");
                    // تنظیم فصول
                    string[] seasons = DateTimeHelper.PersianSeasons;
                    foreach (var season in seasons)
                    {
                        periodTypes.Add(season);
                    }
                    break;
                case var key when key == DateTimeHelper.PeriodYears:
                    periodTypes.Add("همه سال ها");
                    // In the years mode, the list holds the chosen fiscal years, or only the given
                    // year when none are chosen. On selection, the item text is parsed back into a
                    // year number.
                    if (_selectedFiscalYears != null && _selectedFiscalYears.Count > 0)
                    {
                        periodTypes.AddRange(_selectedFiscalYears.Select(y => y.ToString()));
                    }
                    else
                    {
                        periodTypes.Add(fiscalYear.ToString());
                    }
                    break;
            }
            // The handler is detached while the source is replaced, so rebinding does not start a
            // load. _periodType is then set to 0 directly, to match the "all" entry.
            cmbPeriodTypes.SelectedIndexChanged -= CmbPeriodTypes_SelectedIndexChanged;
            cmbPeriodTypes.DataSource = periodTypes;
            cmbPeriodTypes.SelectedIndex = 0;
            cmbPeriodTypes.SelectedIndexChanged += CmbPeriodTypes_SelectedIndexChanged;
            _periodType = cmbPeriodTypes.SelectedIndex;
        }
        /// <summary>
        /// روویداد تغییر چرخه زمانی
        /// </summary>
        private void CmbPeriodTypes_SelectedIndexChanged(object? sender, EventArgs e)
        {
            // ایندکس 0 به معنی همه و غیر نمایشی است و هر ایندکس بزرگتر شماره ماه یا سال مالی واقعی را نمایان می نماید
            if (_strPeriodType.Equals(DateTimeHelper.PeriodYears, StringComparison.OrdinalIgnoreCase))
            {
                // Index 0 is the "all" entry and means no period filter. Any other item's text is
                // parsed as the year itself.
                if (cmbPeriodTypes.SelectedIndex == 0)
                {
                    _periodType = 0;
                }
                else if (int.TryParse(cmbPeriodTypes.SelectedItem.ToString(), out int code))
                {
                    _periodType = code;
                }
            }
            else
            {
                // For the other kinds, the index itself is the period number; for example, index 3
                // in months is the third month.
                _periodType = cmbPeriodTypes.SelectedIndex;
            }
            EventHandlerExtensions.RunSafe(() => LoadInvoicesAsync(), "cc33b1c8-d6a0-4aa8-97a6-5db9a8d655c9");
        }
        /// <summary>
        /// بارگذاری لیست سال های مالی چند انتخابی
        /// </summary>
        private List<int> LoadSelectedFiscalYears()
        {
            using Form fiscalYearsPopup = new BaseForm()
            {
                Text = "سال های مالی",
                Width = 200,
                Height = 300,
                StartPosition = FormStartPosition.CenterScreen,
                RightToLeft = RightToLeft.Yes,
                RightToLeftLayout = true,
                MaximizeBox = false,
                MinimizeBox = false,
                Font = new Font(Session.CurrentFont.FontFamily, Session.CurrentFont.Size)
            };
            // Items are added as boxed int years, so the checked ones can be read back with
            // OfType<int>.
            CheckedListBox checkedListBox = new CheckedListBox
            {
                Dock = DockStyle.Fill,
                CheckOnClick = true
            };
            Button selectBtn = new Button()
            {
                Text = "انتخاب",
                Dock = DockStyle.Bottom,
                Font = new Font(Session.CurrentFont.FontFamily, Session.CurrentFont.Size),
                Height = 34
            };
            // Reads every InvoiceSettlements row into memory and converts each DocDate that is not
            // MinValue to a Persian year taken from its first four characters. The years are
            // listed distinct and ascending. They come from settlement dates, not from the
            // invoices the report reads.
            using (DBContext dBContext = _dbContextFactory.CreateDbContext())
            {
                foreach (var year in dBContext.InvoiceSettlements.AsEnumerable()
                     .Where(a => a.DocDate != DateTime.MinValue)
                     .Select(a => int.Parse(DateTimeHelper.ToPersianDate(a.DocDate).Substring(0, 4)))
                     .Distinct()
                     .OrderBy(y => y)
                     .ToList())
                {
                    checkedListBox.Items.Add(year);
                }
                fiscalYearsPopup.Controls.Add(checkedListBox);
                fiscalYearsPopup.Controls.Add(selectBtn);
                List<int> selectedFiscalYears = [];
                // The button captures the checked years and sets DialogResult, which closes the
                // modal dialog. Closing it any other way leaves the list empty.
                selectBtn.Click += (s, e) =>
                {
                    selectedFiscalYears = [.. checkedListBox.CheckedItems.OfType<int>()];
                    fiscalYearsPopup.DialogResult = DialogResult.OK;
                };
                // Blocks until the popup closes. The popup is disposed by its using declaration
                // when the method returns.
                fiscalYearsPopup.ShowDialog();
                // اگر هیچ سالی چک نخورده بود، سال جاری را به صورت پیش فرض ست می کنیم.
                // این کار باعث می شود که سیستم همیشه با یک سال واقعی کار کند و به NULL برخورد نکند.
                if (selectedFiscalYears.Count == 0)
                {
                    selectedFiscalYears.Add(_currentFiscalYear);
                }
                return selectedFiscalYears;
            }
        }
        // ======================================================================
        // مدیریت کامپوننت های نوع عملیات تسویه | Settlement Type Components
        // ======================================================================
        /// <summary>
        /// بارگذاری نوع عملیات های تسویه
        /// </summary>
        private void InitializeComboBox()
        {
            // Offers only the operation types the user is not denied. Key is the value that
            // _operationType and LoadInvoicesAsync compare against.
            List<SettlementOperationTypeDto> operationTypes =
                [.. new List<SettlementOperationTypeDto>
                {
                        new SettlementOperationTypeDto()
                        {
                            Key = "Deposit",
                            Value = "طلب"
                        },
                        new SettlementOperationTypeDto()
                        {
                            Key = "Withdraw",
                            Value = "بدهی"
                        }
                }.Where(p => CheckOperationType(p.Key))];
            cmbOperationType.DataSource = operationTypes;
            cmbOperationType.DisplayMember = nameof(SettlementOperationTypeDto.Value);
            cmbOperationType.ValueMember = nameof(SettlementOperationTypeDto.Key);
            // Withdraw is chosen when it is allowed, otherwise the first allowed type. If both are
            // denied, the list is empty and _operationType stays empty; the title then falls back
            // to the general text and loads read sale invoices.
            if (operationTypes.Count > 0)
            {
                if (operationTypes.FirstOrDefault(a => a.Key == "Withdraw") != null)
                {
                    cmbOperationType.SelectedValue = "Withdraw";
                    _operationType = "Withdraw";
                }
                else
                {
                    cmbOperationType.SelectedIndex = 0;
                    _operationType = operationTypes[0].Key;
                }
            }
        }
        /// <summary>
        /// روویداد تغییر نوع عملیات تسویه
        /// </summary>
        private void CmbOperationType_SelectedIndexChanged(object? sender, EventArgs e)
        {
            // Only a bound DTO item updates the type. The next load switches between purchase and
            // sale invoices to match.
            if (cmbOperationType.SelectedItem is SettlementOperationTypeDto selectedType)
            {
                _operationType = selectedType.Key;
                EventHandlerExtensions.RunSafe(() => LoadInvoicesAsync(), "cc33b1c8-d6a0-4aa8-97a6-5db9a8d655c9");
            }
        }
        // ======================================================================
        // تنظیمات کامپوننت بازه و چرخه | Report Range
        // ======================================================================
        /// <summary>
        /// مقدار دهی چرخه های زمانی بارگذاری گزارش
        /// </summary>
        private void InitializePeriodTypeRadios()
        {
            // The handler is detached while binding, so filling the list and selecting months does
            // not start a load. _strPeriodType is set by hand to match that selection.
            cmbPeriodType.SelectedIndexChanged -= CmbPeriodType_SelectedIndexChanged;
            List<PeriodTypeDto> types =
            [
                new PeriodTypeDto()
                {
                    Key = DateTimeHelper.PeriodDays,
                    Value = "روز"
                },
                new PeriodTypeDto()
                {
                    Key = DateTimeHelper.PeriodWeeks,
                    Value = "هفته"
                },
                new PeriodTypeDto()
                {
                    Key = DateTimeHelper.PeriodMonths,
                    Value = "ماه"
                },
                new PeriodTypeDto()
                {
                    Key = DateTimeHelper.PeriodQuarters,
                    Value = "فصل"
                },
                new PeriodTypeDto()
                {
                    Key = DateTimeHelper.PeriodYears,
                    Value = "سال مالی"
                },
            ];
            cmbPeriodType.DataSource = types;
            cmbPeriodType.DisplayMember = nameof(PeriodTypeDto.Value);
            cmbPeriodType.ValueMember = nameof(PeriodTypeDto.Key);
            cmbPeriodType.SelectedValue = DateTimeHelper.PeriodMonths;
            _strPeriodType = DateTimeHelper.PeriodMonths;
            cmbPeriodType.SelectedIndexChanged += CmbPeriodType_SelectedIndexChanged;
        }
    }
}
