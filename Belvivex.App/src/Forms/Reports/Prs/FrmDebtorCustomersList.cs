/*
 * A read-only list of people's float accounts with their debt amounts, shown in a totals grid
 * under a toolbar, with the debt column summed. The constructor builds the controls and, inside a
 * hidden-loading wrapper, wires the toolbar events and sets button visibility from permissions.
 * The Load event then defines the grid columns and starts the first data load. Live search and
 * refresh both end in LoadDataAsync with the search box text. The shared _statisticsCts gates live
 * filtering and is cancelled by refresh and by closing. The profile, export and chart buttons act
 * on whatever rows the grid currently holds.
 */
using Belvivex.App.Controls;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Utilities.Logger;

namespace Belvivex.App.Forms.Reports.Prs
{
    /// <summary>
    /// فرم گزارش لیست بدهکاران مشتریان
    /// </summary>
    public partial class FrmDebtorCustomersList : BaseForm
    {
        #region Services
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        #endregion

        #region Fields
        /// <summary>
        /// While this is non-null and not cancelled, live-search changes are ignored; refresh and
        /// form closing cancel it.
        /// </summary>
        private CancellationTokenSource? _statisticsCts = null;
        private System.ComponentModel.IContainer? components = null;
        private List<DebtorCustomerViewModel> _lastFilteredData = new List<DebtorCustomerViewModel>();
        private BaseToolbar toolbarTop;
        private DataGridViewTotals grdDebtorCustomers;
        #endregion

        #region Initialization
        /// <summary>
        /// سازنده فرم لیست بدهکاران مشتریان
        /// </summary>
        public FrmDebtorCustomersList(IDbContextFactory<DBContext> dbContextFactory)
        {
            // Must run first: the toolbar and grid it creates are used by the toolbar setup
            // started on the next lines.
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            this.RunWithHiddenLoading(() => InitializeReportAsync());

            Load += FrmDebtorCustomersList_Load;
        }

        /// <summary>
        /// رویداد هنگام بارگذاری فرم
        /// </summary>
        private void FrmDebtorCustomersList_Load(object? sender, EventArgs e)
        {
            try
            {
                // Columns are defined here, before any data is loaded, so the first bound data
                // fills the fixed column set.
                SetupDataGridView();
                // The load is started without being awaited, so this catch only covers the column
                // setup and the start of the load.
                EventHandlerExtensions.RunSafe(async () => await LoadDataAsync());
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                    CustomMessageBox.Show("خطا در بارگذاری فرم: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// تنظیم اولیه گزارش
        /// </summary>
        private async Task InitializeReportAsync()
        {
            await SetupToolbarAsync();
            // Runs after AutoHideUnusedButtonsAsync, so for these four buttons the permission
            // checks below set their final visibility.
            ApplyPermissions();
        }

        private void ApplyPermissions()
        {
            toolbarTop.BtnToExcel.Visible = PermissionService.Check(PermissionKeys.EXCEL_EXPORT);
            toolbarTop.BtnToPDF.Visible = PermissionService.Check(PermissionKeys.PDF_EXPORT);
            toolbarTop.BtnProfileView.Visible = PermissionService.Check(PermissionKeys.GENERAL_ACCESS);
            toolbarTop.BtnToChart.Visible = PermissionService.Check(PermissionKeys.CHARTING);
        }

        private async Task SetupToolbarAsync()
        {
            toolbarTop.RefreshClicked += (s, e) => EventHandlerExtensions.RunSafe(async () => await RefreshAsync());
            toolbarTop.ProfileViewClicked += (s, e) => BtnProfileView_Click();
            toolbarTop.ToPDFClicked += toolbarTop_ToPDFClicked;
            toolbarTop.ToExcelClicked += toolbarTop_ToExcelClicked;
            toolbarTop.ToChartClicked += toolbarTop_ToChartClicked;
            // The text passed here is not what gets searched: ApplyFilterAsync reads the search
            // box again after its delay.
            toolbarTop.LiveSearchChanged += (s, e) => EventHandlerExtensions.RunSafe(async () => await ApplyFilterAsync(toolbarTop.TxtLiveSearch.Text));
            toolbarTop.CancelSearchClicked += toolbarTop_CancelSearchClicked;
            toolbarTop.ExitClicked += toolbarTop_ExitClicked;
            await toolbarTop.AutoHideUnusedButtonsAsync();
        }

        private void SetupDataGridView()
        {
            // Both ID columns stay in the grid so the profile button can read PersonFloatAccountId
            // from the bound row, but they are never shown.
            grdDebtorCustomers.PermanentlyHiddenColumns.AddRange(new[] { "PersonId", "PersonFloatAccountId" });
            grdDebtorCustomers.ShowTotals = true;
            
            grdDebtorCustomers.ColumnsToSum.Add(nameof(DebtorCustomerViewModel.DebtAmount));

            grdDebtorCustomers.Columns.Clear();
            // With auto-generation off, only the columns built below appear, each bound to the
            // view model property of the same name through DataPropertyName.
            grdDebtorCustomers.AutoGenerateColumns = false;
            grdDebtorCustomers.AllowUserToAddRows = false;
            grdDebtorCustomers.ReadOnly = true;
            grdDebtorCustomers.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            var columns = new[]
            {
                new { Name = nameof(DebtorCustomerViewModel.PersonFloatAccountCode), Header = "کد",Width = 70, Align = "C" },
                new { Name = nameof(DebtorCustomerViewModel.PersonFloatAccountName), Header = "نام حساب", Width = 350, Align = "C" },
                new { Name = nameof(DebtorCustomerViewModel.DebtAmount), Header = "مبلغ بدهکاری", Width = 120, Align = "N0" },
                new { Name = nameof(DebtorCustomerViewModel.MobileNumber), Header = "موبایل", Width = 120, Align = "C" },
                new { Name = nameof(DebtorCustomerViewModel.PhoneNumber), Header = "تلفن", Width = 120, Align = "C" },
                new { Name = nameof(DebtorCustomerViewModel.IsActive), Header = "فعال", Width = 60, Align = "C" },
                new { Name = nameof(DebtorCustomerViewModel.PersonFloatAccountId), Header = "شناسه", Width = 0, Align = "C" },
                new { Name = nameof(DebtorCustomerViewModel.PersonId), Header = "شناسه شخص", Width = 0, Align = "C" }
            };

            foreach (var col in columns)
            {
                // IsActive is the only column built as a check box, so the bool shows as a tick
                // instead of "True" or "False".
                if (col.Name == nameof(DebtorCustomerViewModel.IsActive))
                {
                    var checkBoxColumn = new DataGridViewCheckBoxColumn
                    {
                        Name = col.Name,
                        HeaderText = col.Header,
                        Width = col.Width,
                        DataPropertyName = col.Name,
                        Visible = col.Width > 0,
                        ValueType = typeof(bool)
                    };
                    grdDebtorCustomers.Columns.Add(checkBoxColumn);
                }
                else
                {
                    var textColumn = new DataGridViewTextBoxColumn
                    {
                        Name = col.Name,
                        HeaderText = col.Header,
                        Width = Math.Max(col.Width, 5), // a hidden (0) column at the grid's minimum width
                        DataPropertyName = col.Name,
                        Visible = col.Width > 0
                    };
                    
                    // فرمت‌بندی مبلغ بدهکاری با جدا کننده هزارگان
                    if (col.Name == nameof(DebtorCustomerViewModel.DebtAmount))
                    {
                        // Thousands separators and no decimals, so a debt of 1234567 shows as
                        // "1,234,567" under a culture that uses commas.
                        textColumn.DefaultCellStyle.Format = "N0";
                    }
                    
                    grdDebtorCustomers.Columns.Add(textColumn);
                }
            }


            // تنظیم تم یکپارچه برای ردیف‌های زوج و فرد
            ThemeManager.SetupAlternatingRows(grdDebtorCustomers, CurrentTheme);

        }

        /// <summary>
        /// فیلتر کردن داده‌های گزارش با جستجوی ساده در کل جدول
        /// </summary>
        /// <param name="searchText">متن جستجو</param>
        private async Task ApplyFilterAsync(string searchText = "")
        {
            // Filtering is skipped entirely, not queued, while a live token source exists.
            if (_statisticsCts != null && !_statisticsCts.IsCancellationRequested)
                return;

            // The search box is read after the 300 ms wait, so the load uses whatever text is in
            // the box at that moment.
            await Task.Delay(300);

            await LoadDataAsync(toolbarTop.TxtLiveSearch.Text);
        }

        private async Task RefreshAsync()
        {
            // Cancels any pending work before clearing the search, so a refresh always reloads
            // with an empty filter.
            _statisticsCts?.Cancel();
            if (!IsDisposed)
                toolbarTop.TxtLiveSearch.Text = string.Empty;
            await LoadDataAsync(toolbarTop.TxtLiveSearch.Text);
        }

        /// <summary>
        /// پاک کردن جستجوی زنده
        /// </summary>
        private void TxtLiveSearch_Clear()
        {
            toolbarTop.TxtLiveSearch.Text = string.Empty;
        }

        #endregion

        #region Event Handlers  
        /// <summary>
        /// رویداد کلیک دکمه مشاهده پروفایل
        /// </summary>
        private void BtnProfileView_Click()
        {
            // Disabled for the duration of the click so a double click does not open two profile
            // tabs; the finally block re-enables it on every exit path while the form is alive.
            toolbarTop.BtnProfileView.Enabled = false;
            try
            {
                if (IsDisposed)
                    return;
                if (grdDebtorCustomers.CurrentRow == null)
                    return;

                var item = grdDebtorCustomers.CurrentRow.DataBoundItem as DebtorCustomerViewModel;
                // A row whose account ID is 0 is treated as not selectable, because the profile
                // form is opened by that ID.
                if (item == null || item.PersonFloatAccountId == 0)
                {
                    CustomMessageBox.Show("لطفاً یک ردیف معتبر انتخاب کنید");
                    return;
                }

                // The profile is keyed by the float account ID, not by PersonId.
                TabManager.OpenTab("پروفایل شخص", () => new FrmPersonProfileReport(_dbContextFactory, item.PersonFloatAccountId), true);
            }
            catch (Exception ex)
            {
                if (!IsDisposed)
                    CustomMessageBox.Show("خطا در اجرای عملیات: " + ex.Message);
            }
            finally
            {
                if (!IsDisposed)
                    toolbarTop.BtnProfileView.Enabled = true;
            }
        }

        /// <summary>
        /// رویداد کلیک دکمه خروجی PDF
        /// </summary>
        private void toolbarTop_ToPDFClicked(object? sender, EventArgs e)
        {
            try
            {
                QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Professional;

                
                QuestPdfExportHelper.ExportToPdf(grdDebtorCustomers, "لیست بدهکاران و مشتریان");
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show("خطا در تولید فایل PDF: " + ex.Message);
            }
        }

        /// <summary>
        /// رویداد کلیک دکمه خروجی اکسل
        /// </summary>
        private void toolbarTop_ToExcelClicked(object? sender, EventArgs e)
        {
            try
            {
                // AllowUserToAddRows is false, so there is no blank new-row placeholder and a
                // count of 0 means no data rows at all.
                if (grdDebtorCustomers.Rows.Count == 0)
                {
                    CustomMessageBox.Show("هیچ داده‌ای برای خروجی اکسل وجود ندارد.", "هشدار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Slashes in the Persian date are replaced because '/' cannot appear in a file
                // name; a date written as yyyy/mm/dd becomes yyyy-mm-dd followed by the report
                // title.
                string defaultFilename = DateTimeHelper.GetCurrentPersianDate().Replace("/","-").Trim() + " لیست بدهکاران و مشتریان";
                ExcelExportHelper.ExportToExcel(grdDebtorCustomers, defaultFilename + ".xlsx", defaultFilename);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show("خطا در تولید فایل اکسل: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// رویداد کلیک دکمه خروجی نمودار
        /// </summary>
        private void toolbarTop_ToChartClicked(object? sender, EventArgs e)
        {
            if (IsDisposed)
                return;
            // DataSource stays null until a load has bound data, so the chart is offered only
            // after that.
            if (grdDebtorCustomers.DataSource != null)
            {
                var chartForm = new ChartForm(grdDebtorCustomers);
                chartForm.Show();
            }
            else
            {
                MessageBox.Show("داده‌ای برای نمایش نمودار وجود ندارد");
            }
        }

        private void toolbarTop_CancelSearchClicked(object? sender, EventArgs e)
        {
            // Only the text is cleared; any reload then depends on the toolbar raising its
            // live-search event for the change.
            TxtLiveSearch_Clear();
        }

        private void toolbarTop_ExitClicked(object? sender, EventArgs e)
        {
            Close();
        }

        #endregion

        #region ViewModels
        /// <summary>
        /// مدل نمایش لیست بدهکاران مشتریان
        /// </summary>
        public class DebtorCustomerViewModel
        {
            /// <summary>
            /// Property names must match the column names built in SetupDataGridView through
            /// nameof, because each column binds by DataPropertyName.
            /// </summary>
            public long PersonFloatAccountId { get; set; }
            public string? PersonFloatAccountCode { get; set; }
            public string? PersonFloatAccountName { get; set; }
            /// <summary>
            /// The only column listed in ColumnsToSum, so it is the one the totals row adds up.
            /// </summary>
            public decimal DebtAmount { get; set; }
            public string? MobileNumber { get; set; }
            public string? PhoneNumber { get; set; }
            public bool IsActive { get; set; }
            public long PersonId { get; set; }
        }
        #endregion
        #region Overrides
        /// <summary>
        /// متد OnFormClosing برای پاکسازی منابع هنگام بسته شدن فرم
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                // Cancel, dispose, then null, so a live-search event raised during closing sees no
                // token source. Errors during this cleanup are swallowed so that closing always
                // continues.
                _statisticsCts?.Cancel();
                _statisticsCts?.Dispose();
                _statisticsCts = null;
            }
            catch
            {
            }

            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            // Only disposes the designer container when disposing is true, meaning the form is
            // being disposed from code rather than by a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid and layout are set up between BeginInit/EndInit and SuspendLayout/ResumeLayout
        /// so all the property changes apply as one batch. The grid starts at y = 32, just below
        /// the 30-pixel toolbar placed at y = 1, and both are anchored to stretch with the form.
        /// Both controls are right-to-left.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            grdDebtorCustomers = new DataGridViewTotals();
            toolbarTop = new BaseToolbar();
            ((System.ComponentModel.ISupportInitialize)grdDebtorCustomers).BeginInit();
            SuspendLayout();
            // 
            // grdDebtorCustomers
            // 
            grdDebtorCustomers.AllowUserToAddRows = false;
            grdDebtorCustomers.AllowUserToOrderColumns = true;
            grdDebtorCustomers.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            grdDebtorCustomers.BackgroundColor = Color.FromArgb(127, 179, 201);
            grdDebtorCustomers.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle1.Font = new Font("VazirMatn", 10F, FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = Color.White;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            grdDebtorCustomers.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            grdDebtorCustomers.ColumnHeadersHeight = 32;
            grdDebtorCustomers.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new Font("Segoe UI", 9.2F);
            dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = Color.SteelBlue;
            dataGridViewCellStyle2.SelectionForeColor = Color.White;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            grdDebtorCustomers.DefaultCellStyle = dataGridViewCellStyle2;
            grdDebtorCustomers.EnableHeadersVisualStyles = false;
            grdDebtorCustomers.Font = new Font("Segoe UI", 9.2F);
            grdDebtorCustomers.Location = new Point(0, 32);
            grdDebtorCustomers.Name = "grdDebtorCustomers";
            grdDebtorCustomers.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle3.Font = new Font("Segoe UI", 9.2F);
            dataGridViewCellStyle3.ForeColor = Color.White;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            grdDebtorCustomers.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            grdDebtorCustomers.RowHeadersWidth = 20;
            grdDebtorCustomers.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            grdDebtorCustomers.Size = new Size(800, 426);
            grdDebtorCustomers.TabIndex = 13;
            grdDebtorCustomers.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            grdDebtorCustomers.TotalRowFont = new Font("Segoe UI", 9.2F);
            grdDebtorCustomers.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            grdDebtorCustomers.TotalRowHeight = 25;
            // 
            // toolbarTop
            // 
            toolbarTop.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            toolbarTop.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            toolbarTop.BackColor = Color.FromArgb(232, 240, 242);
            toolbarTop.Font = new Font("Segoe UI", 9.2F);
            toolbarTop.ForeColor = Color.FromArgb(26, 46, 53);
            toolbarTop.Location = new Point(0, 1);
            toolbarTop.Margin = new Padding(0);
            toolbarTop.MinimumSize = new Size(500, 30);
            toolbarTop.Name = "toolbarTop";
            toolbarTop.RightToLeft = RightToLeft.Yes;
            toolbarTop.Size = new Size(800, 30);
            toolbarTop.TabIndex = 14;
            // 
            // FrmDebtorCustomersList
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(800, 461);
            Controls.Add(toolbarTop);
            Controls.Add(grdDebtorCustomers);
            MinimumFormSize = new Size(816, 500);
            MinimumSize = new Size(816, 500);
            Name = "FrmDebtorCustomersList";
            Text = "لیست بدهکاران مشتریان";
            ((System.ComponentModel.ISupportInitialize)grdDebtorCustomers).EndInit();
            ResumeLayout(false);
        }

        #endregion

    }
}
