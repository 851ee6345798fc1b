/*
 * Lists the current company's person accounts whose posted credit exceeds their posted debit, in a
 * read-only grid with a totals row, live search and toolbar exports. The constructor builds the
 * controls and, through a hidden-loading call, wires the toolbar and sets button visibility from
 * permissions. The Load event then defines the grid columns and runs the first fetch. Every fetch,
 * whether from load, refresh or a search keystroke, goes through FetchData. FetchData swaps the
 * shared cancellation source so a newer fetch supersedes an older one, queries the database,
 * filters in memory and rebinds the grid. The profile, PDF, Excel and chart actions all read from
 * the grid's bound rows or data source.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Data;
using Belvivex.App.Controls;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.App.Forms.Common;
using QuestPDF.Infrastructure;

namespace Belvivex.App.Forms.Reports.Prs
{
    public class FrmCreditorCustomersList : BaseForm
    {
        #region Fields

        /// <summary>
        /// Each fetch creates and disposes its own context from this factory, and the same factory
        /// is handed to the profile form opened from this list.
        /// </summary>
        private readonly IDbContextFactory<Belvivex.Core.Data.DBContext> _dbContextFactory;
        /// <summary>
        /// Holds the source for the newest fetch. FetchData replaces it, RefreshList and
        /// OnFormClosing cancel it, and it is null before the first fetch and after closing.
        /// </summary>
        private CancellationTokenSource? _searchCancellation;
        /// <summary>
        /// Each successful fetch replaces this list as a whole rather than editing it, and the
        /// window title total is computed from it.
        /// </summary>
        private List<CreditorCustomerViewModel> _creditorList = new();
        private System.ComponentModel.IContainer? components;
        private BaseToolbar MyToolbar;
        private DataGridViewTotals MyDataGridView;

        #endregion

        #region Constructor & Initialization

        public FrmCreditorCustomersList(Microsoft.EntityFrameworkCore.IDbContextFactory<Belvivex.Core.Data.DBContext> dbContextFactory)
        {
            InitializeComponent();
            _dbContextFactory = dbContextFactory;

            // LoadFormData subscribes the toolbar events, so it must run only once per form
            // instance; a second run would attach every handler again and double each toolbar
            // action.
            this.RunWithHiddenLoading(async () => await LoadFormData());
            // Columns are built on Load, not here. The first fetch passes the ALL pattern, which
            // FetchData treats the same as an empty filter, so every creditor is listed.
            Load += FrmCreditorCustomersList_Load;
        }

        private void FrmCreditorCustomersList_Load(object? sender, EventArgs e)
        {
            // FetchData logs its own failures and swallows cancellation, so this catch mainly
            // guards CustomizeList; the IsDisposed check avoids showing a message box for a form
            // that is already torn down.
            try
            {
                CustomizeList();
                EventHandlerExtensions.RunSafe(() => FetchData(FixedTextSearchPattern.ALL));
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(
                        "خطا در بارگذاری فہرست طلبکاران: " + ex.Message,
                        "خطا",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }

        private async Task LoadFormData()
        {
            // Order matters: SetupToolbar auto-hides unused buttons first, then ConfigureToolbar
            // sets the four permission-driven buttons, so permissions decide their final
            // visibility.
            await SetupToolbar();
            ConfigureToolbar();
        }

        private async Task SetupToolbar()
        {
            MyToolbar.RefreshClicked += MyToolbar_RefreshClicked;
            MyToolbar.ProfileViewClicked += MyToolbar_ProfileViewClicked;
            MyToolbar.ToPDFClicked += MyToolbar_ToPDFClicked;
            MyToolbar.ToExcelClicked += MyToolbar_ToExcelClicked;
            MyToolbar.ToChartClicked += MyToolbar_ToChartClicked;
            MyToolbar.LiveSearchChanged += MyToolbar_LiveSearchChanged;
            MyToolbar.CancelSearchClicked += MyToolbar_CancelSearchClicked;
            MyToolbar.ExitClicked += MyToolbar_ExitClicked;
            await MyToolbar.AutoHideUnusedButtonsAsync();
        }

        /// <summary>
        /// The grid is added to Controls before the toolbar, and WinForms docks later-added
        /// controls first, so the toolbar claims the top strip and the filled grid takes the rest
        /// of the client area.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle columnHeadersStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeadersStyle = new DataGridViewCellStyle();
            MyToolbar = new BaseToolbar();
            MyDataGridView = new DataGridViewTotals();
            ((System.ComponentModel.ISupportInitialize)MyDataGridView).BeginInit();
            SuspendLayout();
            // 
            // MyToolbar
            // 
            MyToolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            MyToolbar.BackColor = Color.FromArgb(232, 240, 242);
            MyToolbar.Dock = DockStyle.Top;
            MyToolbar.Font = new Font("Tahoma", 9.2F);
            MyToolbar.ForeColor = Color.FromArgb(26, 46, 53);
            MyToolbar.Location = new Point(0, 0);
            MyToolbar.Margin = new Padding(0);
            MyToolbar.MinimumSize = new Size(500, 24);
            MyToolbar.Name = "MyToolbar";
            MyToolbar.RightToLeft = RightToLeft.Yes;
            MyToolbar.Size = new Size(884, 26);
            MyToolbar.TabIndex = 14;
            // 
            // MyDataGridView
            // 
            MyDataGridView.AllowUserToOrderColumns = true;
            MyDataGridView.BackgroundColor = Color.FromArgb(127, 179, 201);
            MyDataGridView.BorderStyle = BorderStyle.None;
            columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            columnHeadersStyle.BackColor = Color.FromArgb(32, 81, 90);
            columnHeadersStyle.Font = new Font("Segoe UI", 10F, FontStyle.Bold);
            columnHeadersStyle.ForeColor = Color.White;
            columnHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeadersStyle.WrapMode = DataGridViewTriState.True;
            MyDataGridView.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            MyDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = Color.FromArgb(232, 240, 242);
            defaultCellStyle.Font = new Font("Tahoma", 9.2F);
            defaultCellStyle.ForeColor = Color.FromArgb(26, 46, 53);
            defaultCellStyle.SelectionBackColor = Color.SteelBlue;
            defaultCellStyle.SelectionForeColor = Color.White;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            MyDataGridView.DefaultCellStyle = defaultCellStyle;
            MyDataGridView.Dock = DockStyle.Fill;
            MyDataGridView.EnableHeadersVisualStyles = false;
            MyDataGridView.Font = new Font("Tahoma", 9.2F);
            MyDataGridView.Location = new Point(0, 26);
            MyDataGridView.Name = "MyDataGridView";
            MyDataGridView.RightToLeft = RightToLeft.Yes;
            rowHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeadersStyle.BackColor = Color.FromArgb(32, 81, 90);
            rowHeadersStyle.Font = new Font("Tahoma", 9.2F);
            rowHeadersStyle.ForeColor = Color.White;
            rowHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeadersStyle.WrapMode = DataGridViewTriState.True;
            MyDataGridView.RowHeadersDefaultCellStyle = rowHeadersStyle;
            MyDataGridView.RowHeadersWidth = 20;
            MyDataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            MyDataGridView.Size = new Size(884, 435);
            MyDataGridView.TabIndex = 17;
            MyDataGridView.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            MyDataGridView.TotalRowFont = new Font("Tahoma", 9.2F);
            MyDataGridView.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            MyDataGridView.TotalRowHeight = 25;
            // 
            // FrmCreditorCustomersList
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(884, 461);
            Controls.Add(MyDataGridView);
            Controls.Add(MyToolbar);
            MinimumFormSize = new Size(900, 500);
            MinimumSize = new Size(900, 500);
            Name = "FrmCreditorCustomersList";
            Text = "فہرست طلبکاران";
            ((System.ComponentModel.ISupportInitialize)MyDataGridView).EndInit();
            ResumeLayout(false);
        }

        #endregion

        #region Event Handlers

        // toolbar button toggles based on permissions
        private void ConfigureToolbar()
        {
            MyToolbar.BtnToExcel.Visible = PermissionService.Check(Permissions.PrsCreditorsList_Excel);
            MyToolbar.BtnToPDF.Visible = PermissionService.Check(Permissions.PrsCreditorsList_Pdf);
            MyToolbar.BtnProfileView.Visible = PermissionService.Check(Permissions.PrsCreditorsList_ProfileView);
            MyToolbar.BtnToChart.Visible = PermissionService.Check(Permissions.PrsCreditorsList_Chart);
        }

        private void MyToolbar_RefreshClicked(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => RefreshList());
        }

        // ShowProfile
        private void MyToolbar_ProfileViewClicked(object? sender, EventArgs e)
        {
            ShowProfile();
        }

        private void MyToolbar_ToPDFClicked(object? sender, EventArgs e)
        {
            ExportToPdf();
        }

        private void MyToolbar_ToExcelClicked(object? sender, EventArgs e)
        {
            ExportToExcel();
        }

        private void MyToolbar_ToChartClicked(object? sender, EventArgs e)
        {
            ShowChart();
        }

        private void MyToolbar_LiveSearchChanged(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => SearchContentChanged());
        }

        private void MyToolbar_CancelSearchClicked(object? sender, EventArgs e)
        {
            CancelSearch();
        }

        private void MyToolbar_ExitClicked(object? sender, EventArgs e)
        {
            CloseForm();
        }

        #endregion

        #region Business Logic

        // close scenario search cancel
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                // Cancelling makes a query still in flight end with OperationCanceledException
                // inside FetchData, which ignores it. The empty catch keeps any failure here from
                // stopping the form from closing.
                _searchCancellation?.Cancel();
                _searchCancellation?.Dispose();
                _searchCancellation = null;
            }
            catch { }

            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private async Task RefreshList()
        {
            // Clearing the search text before fetching means FetchData receives an empty filter
            // and lists every creditor again.
            _searchCancellation?.Cancel();
            if (!IsDisposed)
            {
                MyToolbar.TxtLiveSearch.Text = string.Empty;
            }
            await FetchData(MyToolbar.TxtLiveSearch.Text);
        }

        private void CustomizeList()
        {
            // 1. تنظیم ستون‌های مخفی و تنظیمات کلی دیتاگرید
            MyDataGridView.PermanentlyHiddenColumns.Add("Id");
            MyDataGridView.ShowTotals = true;
            MyDataGridView.ColumnsToSum.Add("CreditAmount");
            MyDataGridView.Columns.Clear(); // حذف تنظیمات قبلی
            MyDataGridView.AutoGenerateColumns = false; // غیرفعال کردن تولید خودکار
            MyDataGridView.AllowUserToAddRows = false;
            MyDataGridView.ReadOnly = true;
            MyDataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // 2. تعریف ستون‌ها با نام، عنوان و عرض دلخواه (Width).
            var columnDefinitions = new[]
            {
                new { Name = "RowNumber", Header = "ردیف", Width = 70, DefaultAlignment = "Center" },
                new { Name = "PersonFloatAccountName", Header = "اشخاص", Width = 350, DefaultAlignment = "Center" },
                new { Name = "CreditAmount", Header = "موجودی اعتباری", Width = 120, DefaultAlignment = "Left" }, // فرمت اعداد دارد
                new { Name = "MobileNumber", Header = "شماره موبایل", Width = 120, DefaultAlignment = "Center" },
                new { Name = "PhoneNumber", Header = "شماره تلفن", Width = 120, DefaultAlignment = "Center" },
                new { Name = "IsActive", Header = "فعال", Width = 60, DefaultAlignment = "Center" }, // از نوع CheckBox می‌شود
                new { Name = "Id", Header = "شماره حساب", Width = 0, DefaultAlignment = "Center" } // عرض صفر یعنی مخفی موقت
            };

            foreach (var colDef in columnDefinitions)
            {
                // IsActive becomes a checkbox column bound to the bool property, and every other
                // definition becomes a text column.
                if (colDef.Name == "IsActive")
                {
                    var chkCol = new DataGridViewCheckBoxColumn
                    {
                        Name = colDef.Name,
                        HeaderText = colDef.Header,
                        Width = colDef.Width,
                        DataPropertyName = colDef.Name,
                        Visible = colDef.Width > 0,
                        ValueType = typeof(bool)
                    };
                    MyDataGridView.Columns.Add(chkCol);
                }
                else
                {
                    // Visibility follows the declared width, so only Id, declared at 0, starts
                    // hidden; it still gets a real width of 5 through the Math.Max below.
                    var textCol = new DataGridViewTextBoxColumn
                    {
                        Name = colDef.Name,
                        HeaderText = colDef.Header,
                        Width = Math.Max(colDef.Width, 5), // a hidden (0) column at the grid's minimum width
                        DataPropertyName = colDef.Name,
                        Visible = colDef.Width > 0
                    };

                    if (colDef.Name == "CreditAmount")
                    {
                        // N0 rounds to whole units with group separators from the current culture,
                        // so 1234567.8 displays as 1,234,568 in a culture that groups with commas.
                        textCol.DefaultCellStyle.Format = "N0";
                    }

                    MyDataGridView.Columns.Add(textCol);
                }
            }

            // 3. اعمال تم و استایل
            ThemeManager.SetupAlternatingRows(MyDataGridView, CurrentTheme);
        }

        // add data set method
        private async Task FetchData(string filterText = "")
        {
            // The previous fetch is cancelled before the field is replaced. The local copy keeps
            // this call on its own token even after a later call overwrites the field.
            _searchCancellation?.Cancel();
            var searchCancellation = new CancellationTokenSource();
            _searchCancellation = searchCancellation;
            var token = searchCancellation.Token;

            try
            {
                // Yielding lets pending UI messages run before the database work starts; when
                // started from the UI thread, the continuation still resumes there, which the grid
                // updates below rely on.
                await Task.Yield();
                // The query below keeps the person accounts of the current company. Every sum runs
                // in the database, and "?? 0m" turns the NULL that SQL returns for an empty sum into
                // zero. Credit is the posted credit minus the posted debit over the account's
                // document lines, and only results above zero come back. For example, credits of
                // 500 and debits of 280 give 220, which is listed, while a result of 0 or less is
                // dropped.
                await using var db = await _dbContextFactory.CreateDbContextAsync(token);
                // The company id is read once into a local, so the query uses a plain value
                // captured when the fetch starts.
                var companyId = Current.CompanyId;

                // ۱. استفاده از خصوصیات استاندارد Entity Framework برای محاسبه موجودی
                var data = await db.FloatAccounts
                    .AsNoTracking()
                    .Where(p => p.PersonId != null &&
                                p.CompanyId == companyId)
                    .Select(p => new
                    {
                        p.Id,
                        p.Code,
                        PersonName = p.Name,
                        p.Person!.MobileNumber,
                        p.Person.PhoneNumber,
                        p.IsActive,

                        // مجموع بستانکار اسناد حساب شخص
                        CreditAmt = p.AccDocDetails.Sum(d => (decimal?)d.Credit) ?? 0m,

                        // مجموع بدهکار اسناد حساب شخص
                        DebitAmt = p.AccDocDetails.Sum(d => (decimal?)d.Debit) ?? 0m
                    })
                    .Select(x => new
                    {
                        x.Id,
                        x.Code,
                        x.PersonName,
                        x.MobileNumber,
                        x.PhoneNumber,
                        x.IsActive,
                        TotalCreditAmount = x.CreditAmt - x.DebitAmt
                    })
                    .Where(x => x.TotalCreditAmount > 0) // فقط حساب‌های طلبکار را نمایش بده
                    .ToListAsync(token);

                // A newer fetch or a closed form makes these results stale; returning here leaves
                // the grid to whatever the newer fetch binds.
                if (token.IsCancellationRequested || IsDisposed) return;

                // ۲. اعمال فیلتر جستجو
                if (!string.IsNullOrEmpty(filterText) && filterText != FixedTextSearchPattern.ALL)
                {
                    // Filtering runs in memory on rows already fetched. Name and code go through
                    // PersianSearch, while the two phone fields use plain string Contains, which
                    // is ordinal and case-sensitive; for example, a search of 0912 matches the
                    // mobile number 09121234567.
                    var search = filterText;
                    data = data.Where(x =>
                        (x.PersonName != null && PersianSearch.ContainsPersian(x.PersonName, search)) ||
                        (x.Code != null && PersianSearch.ContainsPersian(x.Code, search)) ||
                        (x.MobileNumber != null && x.MobileNumber.Contains(search)) ||
                        (x.PhoneNumber != null && x.PhoneNumber.Contains(search))
                    ).ToList();
                }
                else
                {
                    // Both an empty filter and the ALL pattern keep every row.
                    data = data.ToList();
                }

                // ۳. ساخت لیست مدل برای نمایش در دیتاگرید
                var equilibriumList = new List<CreditorCustomerViewModel>();
                // Nulls from the query become empty strings here, so the grid and the exports
                // built from it see empty text instead of null.
                foreach (var item in data)
                {
                    equilibriumList.Add(new CreditorCustomerViewModel
                    {
                        PersonFloatAccountId = item.Id,
                        PersonFloatAccountCode = item.Code ?? "",
                        PersonFloatAccountName = item.PersonName ?? "",
                        MobileNumber = item.MobileNumber ?? "",
                        PhoneNumber = item.PhoneNumber ?? "",
                        IsActive = item.IsActive,
                        CreditAmount = item.TotalCreditAmount
                    });
                }

                _creditorList = equilibriumList;

                // Clearing the source first drops the old rows and binding before the new list is
                // bound.
                MyDataGridView.DataSource = null;
                MyDataGridView.DataSource = _creditorList;

                MyDataGridView.Refresh();

                // Totals are recomputed only after the rebind, because the totals row sums
                // CreditAmount over the newly bound rows.
                MyDataGridView.UpdateTotals();
                // The cast to long drops the fraction. Balances of 220.75 and 100 sum to 320.75,
                // so the title shows 320, while the N0 grid cells round each value.
                this.Text = $"فہرست طلبکاران ({ValueExtensions.TripleDigitSplitter((long)_creditorList.Sum(r => r.CreditAmount))})";
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
            }
        }

        private void ShowProfile()
        {
            // Disabling the button blocks repeated clicks while the profile tab opens; the finally
            // block re-enables it only if the form still exists.
            MyToolbar.BtnProfileView.Enabled = false;
            try
            {
                if (IsDisposed) return;
                if (MyDataGridView.CurrentRow == null) return;
                CreditorCustomerViewModel? selectedRow = MyDataGridView.CurrentRow.DataBoundItem as CreditorCustomerViewModel;

                // An id of 0 is treated as no selection, the same as a current row that is not
                // bound to a view model.
                if (selectedRow == null || selectedRow.PersonFloatAccountId == 0)
                {
                    CustomMessageBox.Show("ابتدا یک موجودی را از لیست انتخاب کنید.");
                    return;
                }
                // The tab receives a factory lambda instead of a ready form, and the selected
                // account id is captured in that lambda.
                TabManager.OpenTab("پروفایل",
                    () => new FrmPersonProfileReport(_dbContextFactory, personFloatAccountId: selectedRow.PersonFloatAccountId), true);
            }
            catch (Exception ex)
            {
                if (!this.IsDisposed)
                {
                    CustomMessageBox.Show("خطا در نمایش پروفایل: " + ex.Message);
                }
            }
            finally
            {
                if (!this.IsDisposed)
                {
                    this.MyToolbar.BtnProfileView.Enabled = true;
                }
            }
        }

        /// <summary>
        /// خروجی PDF با استفاده از تابع عمومی
        /// </summary>
        private void ExportToPdf()
        {
            try
            {
                // QuestPDF needs a license type set before it generates a document; this
                // assignment sets it process-wide on every export.
                QuestPDF.Settings.License = LicenseType.Professional;
                // The export reads the grid itself, so whatever search filter is applied to the
                // bound rows carries into the PDF.
                QuestPdfExportHelper.ExportToPdf(
                    dataGridView: MyDataGridView,
                    title: "گزارش فہرست طلبکاران",
                    true
                );
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show($"خططا در تهیہ گزارش: {ex.Message}");
            }
        }

        private void ExportToExcel()
        {
            try
            {
                // بررسی خالی بودن دیتاگرید
                if (MyDataGridView.Rows.Count == 0)
                {
                    // An empty grid, from having no creditors or from a search with no match,
                    // stops here with a warning instead of producing an empty file.
                    CustomMessageBox.Show("داده‌ای برای خروجی وجود ندارد!", "پیام", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Slashes in the date are replaced with dashes because a slash cannot appear in a
                // file name, so a date shaped like yyyy/mm/dd becomes yyyy-mm-dd before the suffix
                // is added.
                string currentDateForFile = DateTimeHelper.GetCurrentPersianDate()
                    .Replace("/", "-")
                    .Trim() + "_فہرست_طلبکاران";

                ExcelExportHelper.ExportToExcel(
                    dataGridView: MyDataGridView,
                    fileName: currentDateForFile + ".xlsx",
                    sheetName: currentDateForFile
                );
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show("خطا در تهیه خروجی اکسل: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ShowChart()
        {
            if (!IsDisposed)
            {
                // The data source stays null until the first fetch binds the list, so the chart
                // opens only after data has loaded.
                if (MyDataGridView.DataSource != null)
                {
                    ChartForm frmChart = new ChartForm(MyDataGridView);
                    frmChart.Show();
                }
                else
                {
                    MessageBox.Show("منبع داده برای ایجاد نمودار یافت نشد.");
                }
            }
        }

        // search and filter data
        private async Task SearchContentChanged()
        {
            // Each keystroke waits 300 ms and then fetches. The delay itself is not cancellable,
            // but every new fetch cancels the one before it, so the fetch started last decides
            // what the grid shows.
            await Task.Delay(300);
            await FetchData(MyToolbar.TxtLiveSearch.Text);
        }

        private void CancelSearch()
        {
            // This method only clears the text box and does not start a fetch itself.
            MyToolbar.TxtLiveSearch.Text = string.Empty;
        }

        private void CloseForm()
        {
            this.Close();
        }

        #endregion

        /// <summary>
        /// Property names must match the DataPropertyName values set in CustomizeList for cells to
        /// bind. ShowProfile reads PersonFloatAccountId from the selected row to open a profile.
        /// </summary>
        public class CreditorCustomerViewModel
        {
            public string PersonFloatAccountCode { get; set; }
            public string PersonFloatAccountName { get; set; }
            public decimal CreditAmount { get; set; }
            public string MobileNumber { get; set; }
            public string PhoneNumber { get; set; }
            public bool IsActive { get; set; }
            public long PersonFloatAccountId { get; set; }
        }
    }
}
