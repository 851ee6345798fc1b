/*
 * Displays a read-only grid of unsettled sale invoices and lets the user open, settle or export
 * them and view each counterparty's profile. The constructor starts the toolbar wiring and
 * permission setup, and the Load handler builds the grid columns and then starts the data load.
 * Toolbar actions read the selected row's bound UnsettledInvoiceViewModel and pass its ids to
 * other forms. Closing a settlement panel reloads the data. The live search and form closing share
 * the _cts field: a search is skipped while that source exists and is not cancelled.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Controls;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Reports.Prs;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using DataGridViewExport = Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using QuestPDF.Infrastructure;

namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements
{
    public partial class FrmOverdueInvoices : BaseForm
    {
        public class UnsettledInvoiceViewModel
        {
            public int RowNumber { get; set; }
            public long InvoiceId { get; set; }
            /// <summary>
            /// Nullable here, and ProfileView_Click refuses to open a profile when it has no value.
            /// The settlement path instead reads the non-nullable id from the database entity.
            /// </summary>
            public long? PersonFloatAccountId { get; set; }
            public string InvoiceNumber { get; set; }
            /// <summary>
            /// Dates are carried as ready-made strings, so the grid displays them as they are and
            /// does not format them.
            /// </summary>
            public string InvoiceDate { get; set; }
            public int DaysToMaturity { get; set; }
            public string PersonFloatAccountCode { get; set; }
            public string PersonFloatAccountName { get; set; }
            public string MobileNumber { get; set; }
            public string PhoneNumber { get; set; }
            public decimal InvoiceAmount { get; set; }
            public decimal RemainingAmount { get; set; }
            public string SettlementDeadline { get; set; }
            /// <summary>
            /// The cell formatting handler tints a row whenever this value is greater than zero. A
            /// zero, a negative value or an empty cell leaves the row's colour unchanged.
            /// </summary>
            public int DueDays { get; set; }
            public string Description { get; set; }
        }

        /// <summary>
        /// Each database operation creates its own short-lived context from this factory and
        /// disposes it when done. The factory is also handed to the profile report form.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly IReportService _reportService;
        private readonly bool _isOverDue;
        /// <summary>
        /// While this is non-null and not cancelled, SearchAsync returns without loading.
        /// OnFormClosing cancels it, disposes it and sets it back to null.
        /// </summary>
        private CancellationTokenSource? _cts;

        private System.ComponentModel.IContainer? components = null;
        private BaseToolbar Toolbar;
        private DataGridViewTotals DgvData;

        public FrmOverdueInvoices(IDbContextFactory<DBContext> dbContextFactory, IReportService reportService, bool isOverDue = false)
        {
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            _reportService = reportService;
            _isOverDue = isOverDue;

            // Toolbar event wiring and permission-based visibility run through the loading wrapper
            // started here. Grid configuration is left to the Load event.
            this.RunWithHiddenLoading(async () => await LoadFormAsync());

            // Row tinting is attached in code here, not in InitializeComponent, so it is
            // subscribed once, outside the subscribe/unsubscribe pair in ConfigureDataGridView.
            DgvData.CellFormatting += DataGridView_CellFormattingAsync;
            Load += OnFormLoad;
        }


        /// <summary>
        /// Columns must be built before data is loaded, because binding depends on the
        /// DataPropertyName values set in ConfigureDataGridView.
        /// </summary>
        private void OnFormLoad(object? s, EventArgs m)
        {
            try
            {
                ConfigureDataGridView();

                // The load is started and not awaited. The surrounding catch only sees exceptions
                // thrown synchronously by ConfigureDataGridView or by starting the call.
                EventHandlerExtensions.RunSafe(() => LoadDataAsync());
            }
            catch (Exception ex)
            {
                // The error is logged first. The message box is shown only if the form still
                // exists, because a disposed form cannot own a dialog.
                AppLogger.LogError(ex);
                if (!this.IsDisposed)
                {

                    CustomMessageBox.Show($"خطا در بارگذاری فرم: {ex.Message}", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

        }

        /// <summary>
        /// Wiring runs before SetPermissions so that the Visible values set by the permission
        /// checks come last and are final.
        /// </summary>
        private async Task LoadFormAsync()
        {
            await InitializeToolbarAsync();
            SetPermissions();
        }

        /// <summary>
        /// اتصال رویدادهای نوار ابزار و پنهان کردن دکمه‌های بدون استفاده
        /// </summary>
        private async Task InitializeToolbarAsync()
        {
            // Each text change starts its own SearchAsync call. These calls are not merged, so
            // several quick keystrokes can each lead to a load.
            Toolbar.LiveSearchChanged += (s, m) => EventHandlerExtensions.RunSafe(() => SearchAsync());
            Toolbar.CancelSearchClicked += ClearSearchButton_Click;
            Toolbar.AddClicked += NewButton_Click;
            Toolbar.ViewClicked += EditButton_Click;
            Toolbar.RefreshClicked += RefreshButton_Click;
            Toolbar.InvoiceSettlementClicked += InvoiceSettlement_Click;
            Toolbar.ProfileViewClicked += ProfileView_Click;
            Toolbar.ToPDFClicked += PdfOutput_Click;
            Toolbar.ToExcelClicked += ExcelOutput_Click;
            Toolbar.ToChartClicked += ChartOutput_Click;
            Toolbar.ExitClicked += (s, m) => Close();

            // This runs before SetPermissions. For the seven buttons named there, the permission
            // result therefore overrides whatever this step decided.
            await Toolbar.AutoHideUnusedButtonsAsync();
        }


        /// <summary>
        /// تنظیم مجوزهای کاربر برای مشاهده و استفاده از دکمه‌های مختلف
        /// </summary>
        private void SetPermissions()
        {
            // Each button's visibility depends only on its own permission check, so a user may
            // see, for example, Excel export without PDF export.
            Toolbar.BtnInvoiceSettlement.Visible = PermissionService.Check(FormPermisions.SaleInvoiceSettlement);  // تسویه فاکتور فروش
            Toolbar.BtnAdd.Visible = PermissionService.Check(FormPermisions.SaleOrderRegister);         // ثبت سفارش فروش
            Toolbar.BtnView.Visible = PermissionService.Check(FormPermisions.SaleInvoicesRegister);       // مشاهده فاکتورها
            Toolbar.BtnProfileView.Visible = PermissionService.Check(FormPermisions.PersonSummaryReport);   // مشاهده پروفایل
            Toolbar.BtnToPDF.Visible = PermissionService.Check(FormPermisions.PDFExport);       // خروجی PDF
            Toolbar.BtnToExcel.Visible = PermissionService.Check(FormPermisions.ExcelExport);     // خروجی Excel
            Toolbar.BtnToChart.Visible = PermissionService.Check(FormPermisions.ChartExport);     // خروجی چارت
        }

        /// <summary>
        /// تنظیمات کلی DataGridView: ستون‌ها، قالب سلول‌ها و رویدادها
        /// </summary>
        private void ConfigureDataGridView()
        {
            // The two id columns stay in the grid so rows keep their keys, but the user can never
            // show them.
            DgvData.PermanentlyHiddenColumns.AddRange(new[] { DbColumnNames.InvoiceId, DbColumnNames.PersonFloatAccountId });

            // فعال‌سازی نمایش ردیف مجموع
            DgvData.ShowTotals = true;
            // The totals row sums only the invoice amount. The remaining-amount column is not
            // added here, so it has no total.
            DgvData.ColumnsToSum.Add(DbColumnNames.InvoiceAmount);

            // پاکسازی و تنظیم پایه DataGridView
            DgvData.Columns.Clear();
            // With auto-generation off, the view model properties that have no column below are
            // not displayed.
            DgvData.AutoGenerateColumns = false;
            DgvData.AllowUserToAddRows = false;
            DgvData.ReadOnly = true;
            DgvData.SelectionMode = DataGridViewSelectionMode.FullRowSelect;


            // ستون شماره فاکتور (نمایش داده نشده)
            DgvData.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = DbColumnNames.InvoiceId,
                DataPropertyName = DbColumnNames.InvoiceId,
                HeaderText = DisplayTexts.InvoiceId,
                Width = 80,
                Visible = false,
            });
            // ستون شماره حسابداری تفصیلی (نمایش داده نشده)
            DgvData.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = DbColumnNames.PersonFloatAccountId,
                DataPropertyName = DbColumnNames.PersonFloatAccountId,
                HeaderText = DisplayTexts.PersonFloatAccountId,
                Width = 80,
                Visible = false,
            });
            // Row number column, centred. Its value comes from the RowNumber property of the bound
            // item.
            DgvData.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = DbColumnNames.RowNumber,
                DataPropertyName = DbColumnNames.RowNumber,
                HeaderText = DisplayTexts.RowNumber,
                Width = 50,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
            });
            // ستون شماره فاکتور
            DgvData.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = DbColumnNames.InvoiceNumber,
                DataPropertyName = DbColumnNames.InvoiceNumber,
                HeaderText = DisplayTexts.InvoiceNumber,
                Width = 90
            });

            // ستون تاریخ فاکتور
            DgvData.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = DbColumnNames.InvoiceDate,
                DataPropertyName = DbColumnNames.InvoiceDate,
                HeaderText = DisplayTexts.InvoiceDate,
                Width = 80
            });

            // ستون تعداد روز از صدور فاکتور تاکنون
            DgvData.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = DbColumnNames.DaysToMaturity,
                DataPropertyName = DbColumnNames.DaysToMaturity,
                HeaderText = DisplayTexts.DaysToMaturity,
                Width = 65
            });

            // ستون کد طرف حساب
            DgvData.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(UnsettledInvoiceViewModel.PersonFloatAccountCode),
                DataPropertyName = nameof(UnsettledInvoiceViewModel.PersonFloatAccountCode),
                HeaderText = DisplayTexts.PartyCode,
                Width = 70
            });

            // ستون نام طرف حساب
            DgvData.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(UnsettledInvoiceViewModel.PersonFloatAccountName),
                DataPropertyName = nameof(UnsettledInvoiceViewModel.PersonFloatAccountName),
                HeaderText = DisplayTexts.PartyName,
                Width = 300
            });

            // ستون شماره موبایل طرف حساب
            DgvData.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = DbColumnNames.MobileNumber,
                DataPropertyName = DbColumnNames.MobileNumber,
                HeaderText = DisplayTexts.MobileNumber,
                Width = 90
            });

            // ستون شماره ثابت طرف حساب
            DgvData.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = DbColumnNames.PhoneNumber,
                DataPropertyName = DbColumnNames.PhoneNumber,
                HeaderText = DisplayTexts.Phone,
                Width = 90
            });

            // ستون مبلغ کل فاکتور
            DgvData.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = DbColumnNames.InvoiceAmount,
                DataPropertyName = DbColumnNames.InvoiceAmount,
                HeaderText = DisplayTexts.InvoiceAmount,
                Width = 110,
                DefaultCellStyle = new DataGridViewCellStyle { Format = AppConstants.Common.MoneyMask }
            });

            // Remaining unpaid amount, using the same money format as the invoice amount column.
            DgvData.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = DbColumnNames.RemainingAmount,
                DataPropertyName = DbColumnNames.RemainingAmount,
                HeaderText = DisplayTexts.RemainingAmount,
                Width = 110,
                DefaultCellStyle = new DataGridViewCellStyle { Format = AppConstants.Common.MoneyMask }
            });

            // ستون تاریخ مقرر جهت تسویه
            DgvData.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = DbColumnNames.SettlementDeadline,
                DataPropertyName = DbColumnNames.SettlementDeadline,
                HeaderText = DisplayTexts.SettlementDeadline,
                Width = 90
            });

            // ستون تعداد روز تاخیر در پرداخت فاکتور
            DgvData.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = DbColumnNames.DueDays,
                DataPropertyName = DbColumnNames.DueDays,
                HeaderText = DisplayTexts.DueDays,
                Width = 80
            });

            // ستون توضیحات
            DgvData.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = DbColumnNames.Description,
                DataPropertyName = DbColumnNames.Description,
                HeaderText = DisplayTexts.Description,
                Width = 150
            });

            // ثبت رویدادهای DataGridView
            DgvData.CellDoubleClick -= DgvData_CellDoubleClick;
            // InitializeComponent has already attached both handlers. Removing them before adding
            // them again leaves exactly one subscription each. Without this, a double-click would
            // open the invoice form twice.
            DgvData.CellMouseDown -= DataGridView_CellMouseDown;
            DgvData.CellDoubleClick += DgvData_CellDoubleClick;
            DgvData.CellMouseDown += DataGridView_CellMouseDown;
        }

        /// <summary>
        /// جستجوی زنده با تاخیر کوتاه
        /// </summary>
        private async Task SearchAsync()
        {
            // A non-cancelled token source means other work holds the form, so this search is
            // dropped instead of queued.
            if (_cts != null && !_cts.IsCancellationRequested)
                return;

            // The text is read after the 300 ms wait, so the load uses whatever the user has typed
            // by then, not the text at the moment the change happened.
            await Task.Delay(300);
            await LoadDataAsync(Toolbar.TxtLiveSearch.Text);
        }

        #region Toolbar Events and Methods



        private void ClearSearchButton_Click(object? sender, EventArgs e)
        {
            // Only the search box is cleared here. No reload is started directly from this
            // handler.
            Toolbar.TxtLiveSearch.Text = string.Empty;
            return;
        }

        private void NewButton_Click(object? sender, EventArgs e)
        {
            // Opens a new sale order form with 0 as the id. No grid row is used.
            FormFactory.CreateSaleOrderForm(0, true).Show();
        }

        private void EditButton_Click(object? sender, EventArgs e)
        {
            // With no rows or no selection, the handler returns without a message, unlike the
            // settlement action.
            if (DgvData.RowCount == 0 || DgvData.SelectedRows.Count == 0)
                return;

            try
            {
                // SelectedRows[0] is the row that the right-click handler or a normal click made
                // current. A non-view-model item is ignored.
                var selectedItem = DgvData.SelectedRows[0].DataBoundItem as UnsettledInvoiceViewModel;
                if (selectedItem != null)
                {
                    long invoiceId = selectedItem.InvoiceId;
                    FormFactory.CreateSaleInvoiceForm(invoiceId, false, true).Show();
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show($"خطا در باز کردن فاکتور: {ex.Message}", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void RefreshButton_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => LoadDataAsync());
        }

        private void InvoiceSettlement_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => InvoiceSettlementAsync());
        }

        /// <summary>
        /// باز کردن پنل تسویه برای فاکتور انتخاب شده
        /// </summary>
        private async Task InvoiceSettlementAsync()
        {
            // An empty grid and a grid with no selection both get the same prompt asking the user
            // to pick an invoice.
            if (DgvData.RowCount == 0 || DgvData.SelectedRows.Count == 0)
            {
                CustomMessageBox.Show("لطفا یک فاکتور برای تسویه انتخاب کنید.");
                return;
            }

            try
            {
                if (DgvData.SelectedRows[0].DataBoundItem is not UnsettledInvoiceViewModel invoiceModel)
                {
                    return;
                }

                // A fresh context is used and disposed when the method ends. The settlement panel
                // only receives plain ids, so it does not depend on this context.
                await using var context = await _dbContextFactory.CreateDbContextAsync();
                // The invoice is reloaded from the database instead of trusting the grid row. If
                // it was deleted after the grid loaded, the method returns without a message.
                var invoice = await context.Invoices.FirstOrDefaultAsync(i => i.Id == invoiceModel.InvoiceId);

                if (invoice == null)
                {
                    return;
                }

                long invoiceId = invoice.Id;
                // The counterparty id comes from the stored invoice, not from the grid's nullable
                // copy.
                long personId = invoice.PersonFloatAccountId;

                // Zero or negative ids are rejected before any panel opens. For example, a
                // PersonFloatAccountId of 0 shows the message and returns.
                if (invoiceId <= 0 || personId <= 0)
                {
                    CustomMessageBox.Show("شناسه فاکتور یا شناسه طرف حساب در نظر گرفته نشده است.");
                    return;
                }

                var form = FormFactory.CreateInvoiceSettlementPanel(invoiceId, personId);
                // Subscribing before Show makes sure the reload runs when the panel closes, so
                // settled invoices and changed remaining amounts are refreshed.
                form.FormClosed += FrmInvoiceSettlementPanel_FormClosed;
                form.Show();
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show(ex.Message + " لطفاً در صورت تکرار مستندسازی فرمایید.");
            }
        }

        /// <summary>
        /// بارگذاری مجدد داده‌ها پس از بسته شدن پنل تسویه
        /// </summary>
        private void FrmInvoiceSettlementPanel_FormClosed(object? sender, FormClosedEventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => LoadDataAsync());
        }



        private void ProfileView_Click(object? sender, EventArgs e)
        {
            if (IsDisposed) return;

            try
            {
                // The button is disabled while the tab is opening, so repeated clicks cannot start
                // a second open. The early returns below still pass through finally, which turns
                // it back on.
                Toolbar.BtnProfileView.Enabled = false;

                if (DgvData.SelectedRows.Count == 0)
                {
                    CustomMessageBox.Show("لطفاً جهت مشاهده پروفایل یک طرف حساب را انتخاب نمایید.");
                    return;
                }

                var selectedItem = DgvData.SelectedRows[0].DataBoundItem as UnsettledInvoiceViewModel;
                // A row without a counterparty id cannot open a profile, and a missing bound item
                // is treated the same way.
                if (selectedItem == null || !selectedItem.PersonFloatAccountId.HasValue)
                {
                    CustomMessageBox.Show("شناسه طرف حساب در دسترس نیست.");
                    return;
                }

                long personFloatAccountId = selectedItem.PersonFloatAccountId.Value;
                // The id is copied into a local first, so the factory lambda captures a fixed
                // value and not the grid row. The tab is keyed by the "PersonProfileReport"
                // string.
                TabManager.OpenTab("PersonProfileReport", () => new FrmPersonProfileReport(_dbContextFactory, personFloatAccountId), true);
            }
            catch (Exception ex)
            {
                if (!this.IsDisposed)
                {

                    CustomMessageBox.Show($"خطا در نمایش پروفایل: {ex.Message}", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                AppLogger.LogError(ex);
            }
            finally
            {
                // Re-enabling is skipped if the form was disposed while the tab was opening, so no
                // disposed control is touched.
                if (!IsDisposed)
                {
                    Toolbar.BtnProfileView.Enabled = true;
                }
            }
        }

        private void PdfOutput_Click(object? sender, EventArgs e)
        {
            try
            {
                // QuestPDF needs its license type set before it generates a document, so it is set
                // on every export before the helper is called.
                QuestPDF.Settings.License = LicenseType.Professional;

                // استفاده از نسخه QuestPDF برای خروجی
                var outputPath = DataGridViewExport.QuestPdfExportHelper.ExportToPdf(
                    DgvData,
                    AppConstants.FormKindTitles.SaleInvoicesRegisterList,
                    useFarsiFormat: true
                );
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show($"خطا در ایجاد PDF:\n{ex.Message}");
            }
        }


        private void ExcelOutput_Click(object? sender, EventArgs e)
        {
            // The file name is the current Persian date with "/" replaced by "-", because a slash
            // cannot appear in a file name, followed by the list title. The same string is passed
            // with ".xlsx" as the file name and on its own as the third argument.
            try
            {
                if (DgvData.Rows.Count == 0)
                {
                    DialogHelper.ShowInfo(AppConstants.DialogMessages.NoDataToExport, MessageText.Title.NotFound);
                    return;
                }


                // ایجاد نام فایل با تاریخ فارسی
                var date = DateTimeHelper.GetCurrentPersianDate()
                    .Replace("/", "-")
                    .Trim() + AppConstants.FormKindTitles.SaleInvoicesRegisterList;


                // استفاده از کلاس ایجاد اکسل
                DataGridViewExport.ExcelExportHelper.ExportToExcel(DgvData, date + ".xlsx", date);
            }
            catch (Exception ex)
            {
                DialogHelper.ShowError($"{AppConstants.ErroCode.ModuleNC_ExportInto_Excel}:{ex.Message}", MessageText.Title.Error);
            }
        }

        /// <summary>
        /// خروجی چارت گرافیکی
        /// </summary>
        private void ChartOutput_Click(object? sender, EventArgs e)
        {
            // The chart form gets the live grid control itself, not a copy of its rows.
            try
            {
                // اعتبارسنجی داده‌ها

                if (DgvData.Rows.Count == 0 ||
                    DgvData.Rows?[0].IsNewRow == true)
                {
                    MessageBox.Show(AppConstants.DialogMessages.NoDataForChart);
                    return;
                }

                // ایجاد فرم نمایش چارت

                var chartForm = new ChartForm(DgvData);
                // The chart window is shown without a modal wait, so this form stays usable.
                chartForm.Show();
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                MessageBox.Show(AppConstants.DialogMessages.ChartError + ex.Message);
            }
        }
        #endregion

        #region Data Grid View Events and Methods


        /// <summary>
        /// اختصاص رنگ ردیف بر اساس روزهای مهلت پرداخت
        /// </summary>
        private void DataGridView_CellFormattingAsync(object? sender, DataGridViewCellFormattingEventArgs e)
        {
            // Negative row indexes, such as the header, are skipped.
            if (e.RowIndex < 0)
            {
                return;
            }
            var row = DgvData.Rows[e.RowIndex];

            // Empty DueDays cells are skipped before conversion, so Convert.ToInt32 never receives
            // null.
            if (row.Cells[DbColumnNames.DueDays]?.Value == null)
            {
                return;
            }

            // Only overdue rows are tinted. A row with DueDays of 3 is coloured, and rows with 0
            // keep their normal style.
            if (Convert.ToInt32(row.Cells[DbColumnNames.DueDays].Value) > 0)
            {
                var baseColor = CurrentTheme.WarningBackColor;
                // Even and odd rows get different tints of the theme's warning colour to keep
                // alternating stripes. For example, row index 4 gets Light(base, 0.6f) and row
                // index 5 gets LightLight(base).
                row.DefaultCellStyle.BackColor = e.RowIndex % 2 == 0
                    ? ControlPaint.Light(baseColor, 0.6f)
                    : ControlPaint.LightLight(baseColor);
            }
        }

        /// <summary>
        /// حل مشکل کلیک راست موس روی ردیف جدول که یک ردیف به عنوان انتخاب شده مشخص نمی شد
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGridView_CellMouseDown(object? sender, DataGridViewCellMouseEventArgs e)
        {
            // Only right-clicks on real cells act. Header clicks with index -1 are ignored.
            if (e.Button == MouseButtons.Right && e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                // Setting the current cell in full-row mode selects the clicked row, so actions
                // that read SelectedRows[0] use the row under the pointer.
                DgvData.CurrentCell = DgvData.Rows[e.RowIndex].Cells[e.ColumnIndex];
            }
        }




        /// <summary>
        /// دابل کلیک روی ردیف جدول بازکردن فاکتور
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DgvData_CellDoubleClick(object? sender, DataGridViewCellEventArgs e)
        {
            // The checks run in order: disposed form, header row, unbound item, then an id that is
            // not positive. Any one of them stops the invoice from opening.
            if (IsDisposed) return;

            // بررسی اینکه ردیف انتخاب شده معتبر باشد
            if (e.RowIndex < 0) return; // کلیک روی هدر

            // Only rows bound to the view model can open an invoice.
            if (!(DgvData.Rows[e.RowIndex].DataBoundItem is UnsettledInvoiceViewModel invoice))
                return;

            // A zero or negative id is treated as having no invoice to open.
            if (invoice.InvoiceId <= 0) return;

            // باز کردن فاکتور فروش
            FormFactory.CreateSaleInvoiceForm(invoice.InvoiceId, false, true).Show();
        }



        #endregion



        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // لغو تمام عملیات در حال اجرا پیش از بستن فرم
            try
            {
                // The token source is cancelled, disposed and cleared in that order. Clearing it
                // stops SearchAsync from finding a disposed source later. Any exception is
                // swallowed so it cannot stop the form from closing.
                _cts?.Cancel();
                _cts?.Dispose();
                _cts = null;
            }
            catch
            {

            }

            // The base closing logic runs only after pending work has been cancelled.
            base.OnFormClosing(e);
        }


        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here. Everything else goes through the base
            // form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid and the toolbar. The grid is placed at y 33 under the 30-pixel toolbar
        /// that is docked at the top, and it is anchored on all four sides so it resizes with the
        /// form.
        /// </summary>
        private void InitializeComponent()
        {
            DgvData = new DataGridViewTotals();
            Toolbar = new BaseToolbar();
            ((System.ComponentModel.ISupportInitialize)DgvData).BeginInit();
            SuspendLayout();
            // 
            // DgvData
            // 
            DgvData.AllowUserToAddRows = false;
            DgvData.AllowUserToDeleteRows = false;
            DgvData.AllowUserToOrderColumns = true;
            DgvData.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            DgvData.BackgroundColor = Color.FromArgb(127, 179, 201);
            DgvData.BorderStyle = BorderStyle.None;
            DgvData.ColumnHeadersHeight = 32;
            DgvData.EnableHeadersVisualStyles = false;
            DgvData.Font = new Font("Tahoma", 9.5F);
            DgvData.Location = new Point(0, 33);
            DgvData.Name = "DgvData";
            DgvData.ReadOnly = true;
            DgvData.RightToLeft = RightToLeft.Yes;
            DgvData.RowHeadersWidth = 20;
            DgvData.RowTemplate.DefaultCellStyle.Padding = new Padding(0, 2, 0, 2);
            DgvData.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DgvData.Size = new Size(884, 427);
            DgvData.TabIndex = 0;
            DgvData.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            DgvData.TotalRowFont = new Font("Tahoma", 9.5F);
            DgvData.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            DgvData.TotalRowHeight = 25;
            DgvData.CellDoubleClick += DgvData_CellDoubleClick;
            DgvData.CellMouseDown += DataGridView_CellMouseDown;
            // 
            // Toolbar
            // 
            Toolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Toolbar.BackColor = Color.FromArgb(232, 240, 242);
            Toolbar.Dock = DockStyle.Top;
            Toolbar.Font = new Font("Tahoma", 9.5F);
            Toolbar.ForeColor = Color.FromArgb(26, 46, 53);
            Toolbar.Location = new Point(0, 0);
            Toolbar.Margin = new Padding(0);
            Toolbar.MinimumSize = new Size(500, 30);
            Toolbar.Name = "Toolbar";
            Toolbar.RightToLeft = RightToLeft.Yes;
            Toolbar.Size = new Size(884, 30);
            Toolbar.TabIndex = 16;
            // 
            // FrmOverdueInvoices
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(884, 461);
            Controls.Add(Toolbar);
            Controls.Add(DgvData);
            Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            Name = "FrmOverdueInvoices";
            Text = "فاکتورهای معوق";
            ((System.ComponentModel.ISupportInitialize)DgvData).EndInit();
            ResumeLayout(false);
        }
    }

}
