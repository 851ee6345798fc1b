/*
 * Shows every invoice line of one product, fixed at construction, for a single invoice type in the
 * session's company and branch, with invoice number, date, counterparty and quantities, and
 * exports that grid to Excel or PDF. Initialization wires the toolbar and fills the invoice-type
 * combo with the types the user's permissions allow, which sets _selectedInvoiceTypeId. The Load
 * event then builds the grid columns and runs the first LoadDataAsync. Combo changes, live search
 * and refresh all go through LoadDataAsync, which reads the current type, product id and search
 * text. Loads share _searchCts: each new load cancels the previous one's token, and closing the
 * form cancels the last one.
 */
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Common;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using QuestPDF.Infrastructure;

namespace Belvivex.App.Forms.Reports.Prd
{

    public partial class FrmPrdSellersBuyers : BaseForm
    {
        #region Private Fields

        /// <summary>
        /// Creates a fresh DBContext for each load or export, and each is disposed by its await
        /// using.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// Invoice type shown in the grid; 0 means none is chosen, and LoadDataAsync then shows a
        /// message instead of querying.
        /// </summary>
        private long _selectedInvoiceTypeId;
        /// <summary>
        /// Product the report is for, fixed by the constructor; LoadDataAsync refuses to query when
        /// it is 0 or less.
        /// </summary>
        private long _productId;
        /// <summary>
        /// Token source of the latest LoadDataAsync; a new load cancels and disposes the old one
        /// before replacing it, so a slower earlier query ends in the swallowed
        /// OperationCanceledException instead of overwriting newer rows.
        /// </summary>
        private CancellationTokenSource? _searchCts;

        /// <summary>
        /// Designer container, released in Dispose.
        /// </summary>
        private IContainer? components = null;
        private Label LblArticleType;
        private DataGridViewTotals DgvMain;
        private ComboBox CmbArticleType;
        private DataGridView DgvSummary;
        private BaseToolbar MainToolbar;

        #endregion

        #region Constructor

        public FrmPrdSellersBuyers(IDbContextFactory<DBContext> dbContextFactory, long productId)
        {
            InitializeComponent();

            _dbContextFactory = dbContextFactory;
            _productId = productId;

            // Wires the toolbar and fills the invoice-type combo, which supplies the
            // _selectedInvoiceTypeId that the first load below reads.
            this.RunWithHiddenLoading(() => InitializeAsync());

            Load += (sender, e) =>
            {
                try
                {
                    // Columns must exist before the first data source is bound, because
                    // AutoGenerateColumns is off and only columns whose DataPropertyName matches a
                    // projected property show data.
                    SetupGrid();
                    // The first load has no search text; if no invoice type could be chosen, the
                    // id is still 0 and the load only shows its message.
                    EventHandlerExtensions.RunSafe(() => LoadDataAsync(_selectedInvoiceTypeId, _productId, string.Empty), nameof(LoadDataAsync));
                }
                catch (Exception ex)
                {
                    AppLogger.LogError(ex);
                    if (!IsDisposed)
                    {
                        CustomMessageBox.Show(
                            "خطا در بارگذاری فرم: " + ex.Message,
                            TitleMessageBox,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                }
            };
        }

        #endregion

        #region Initialization

        private async Task InitializeAsync()
        {
            await SetupEventHandlersAsync();

            RefreshInvoiceTypes();

            // Runs after the toolbar's own AutoHideUnusedButtonsAsync in SetupEventHandlersAsync,
            // so these permission checks are applied last to the three buttons.
            AutoHideUnusedButtons();
        }

        private void AutoHideUnusedButtons()
        {
            MainToolbar.BtnToExcel.Visible = Session.PermissionService.Check(PermBackoffice.Excel);
            MainToolbar.BtnToPDF.Visible = Session.PermissionService.Check(PermBackoffice.Pdf);
            MainToolbar.BtnProfileView.Visible = Session.PermissionService.Check(PermBackoffice.Profile);
        }
        /// <summary>
        /// True only for the four listed invoice types whose permission is not denied; any other
        /// id, including 0, gives false. Used both to build the combo list and to guard
        /// LoadDataAsync.
        /// </summary>
        bool ValidateInvoiceType(long invoiceType)
        {
            return invoiceType switch
            {
                (int)AppEnums.InvoiceType.Sale => !Session.PermissionService.Deny(PermBackoffice.Sale),
                (int)AppEnums.InvoiceType.Purchase => !Session.PermissionService.Deny(PermBackoffice.Purchase),
                (int)AppEnums.InvoiceType.SaleReturn => !Session.PermissionService.Deny(PermBackoffice.SaleReturn),
                (int)AppEnums.InvoiceType.PurchaseReturn => !Session.PermissionService.Deny(PermBackoffice.PurchaseReturn),
                _ => false,
            };
        }        
        /// <summary>
        /// ریفرش نوع فاکتور ها
        /// </summary>
        private void RefreshInvoiceTypes()
        {
            // Keeps only the enum items the user may see; if all four are denied, the list is
            // empty.
            var items = AppEnumHelper.GetEnumItems<AppEnums.InvoiceType>()
                .Where(m => ValidateInvoiceType(m.Id))
                .Select(m => new OperationTypeDto()
                {
                    Id = m.Id,
                    Name = m.Name,
                }).ToList();

            // With no allowed type the combo is cleared and _selectedInvoiceTypeId keeps its
            // value, 0 on a fresh form, so later loads stop at their message.
            if (items.Any() == false)
            {
                CmbArticleType.DataSource = null;

                CustomMessageBox.Show(ComboLoadingProduct.NoAnyArticleTypesUserAccess, TitleMessageBox, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return;
            }

            // DataSource is set before ValueMember, so until ValueMember is assigned,
            // SelectedValue is the item itself; HandleArticleTypeChangeAsync's DTO branch covers
            // that case.
            CmbArticleType.DataSource = items;
            CmbArticleType.DisplayMember = nameof(OperationTypeDto.Name);
            CmbArticleType.ValueMember = nameof(OperationTypeDto.Id);

            // برگشت به مشتری در حالت عادی 
            const long PreferredInvoiceType = (int)AppEnums.InvoiceType.SaleReturn;

            // Example: if SaleReturn is denied but Sale and Purchase are allowed, the first
            // allowed item in enum order is selected instead.
            var preferredItem = items.FirstOrDefault(m => m.Id == PreferredInvoiceType);
            if (preferredItem is not null)
            {
                CmbArticleType.SelectedValue = PreferredInvoiceType;
                // Set directly so the first load's type does not depend on the change handler
                // having run.
                _selectedInvoiceTypeId = PreferredInvoiceType;
            }
            else
            {
                CmbArticleType.SelectedIndex = 0;
                _selectedInvoiceTypeId = items.First().Id;
            }
        }
        private void CmbArticleType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // RunSafe starts the async work from this void event handler.
            EventHandlerExtensions.RunSafe(() => HandleArticleTypeChangeAsync(), nameof(HandleArticleTypeChangeAsync));
        }

        private async Task HandleArticleTypeChangeAsync()
        {
            // Null when the combo has no data source, as after every type was denied.
            if (CmbArticleType.SelectedValue == null)
            {
                return;
            }

            // Once ValueMember is set, SelectedValue is the Id and is read back through its text;
            // a value that does not parse as a short leaves the type at 0, which makes the load
            // show its message.
            if (CmbArticleType.SelectedValue is OperationTypeDto dto)
            {
                _selectedInvoiceTypeId = (short)dto.Id;
            }
            else if (short.TryParse(CmbArticleType.SelectedValue.ToString(), out short parsedValue))
            {
                _selectedInvoiceTypeId = parsedValue;
            }
            else
            {
                _selectedInvoiceTypeId = 0;
            }

            _searchCts?.Cancel();

            // Reloads with the current search text kept.
            await LoadDataAsync(_selectedInvoiceTypeId, _productId, MainToolbar.TxtLiveSearch.Text);
        }

        #endregion

        #region Grid Setup

        /// <summary>
        /// تنظیمات ظاهری اولیه گرید (بدون دیتا)
        /// </summary>
        private void SetupGrid()
        {
            // These names must match the column Names added below.
            DgvMain.PermanentlyHiddenColumns.Add("Id");
            DgvMain.ShowTotals = true;
            DgvMain.ColumnsToSum.AddRange(["Quantity", "CalculatedQuantity"]);

            // Clearing removes any existing columns, so the grid holds exactly the list below.
            DgvMain.Columns.Clear();
            DgvMain.AutoGenerateColumns = false;
            DgvMain.AllowUserToAddRows = false;
            DgvMain.ReadOnly = true;
            DgvMain.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // A Width of 0 marks a hidden column; only Id uses it.
            var columns = new (string Name, string Header, int Width, string Type)[]
            {
            ("RowNumber", "ردیف",              50,  "int"),
            ("DocNo",     "شماره فاکتور",     70,  "string"),
            ("DocDate",   "تاریخ فاکتور",     80,  "string"),
            ("PersonCode","کد طرف حساب",      70,  "string"),
            ("PersonName","نام طرف حساب",    350,  "string"),
            ("Quantity",  "تعداد",            80,  "decimal"),
            ("MeasureUnit","واحد اصلی",       100, "string"),
            ("CalculatedQuantity","مقدار موثر",80, "decimal"),
            ("MainMeasureUnit","واحد موجودی", 100, "string"),
            ("Id",        "Id",               0,   "int")
            };

            foreach (var col in columns)
            {
                // Name and DataPropertyName both come from the tuple, so each column binds to the
                // projected property of the same name in LoadDataAsync.
                var c = new DataGridViewTextBoxColumn
                {
                    Name = col.Name,
                    HeaderText = col.Header,
                    Width = Math.Max(col.Width, 5), // a hidden (0) column at the grid's minimum width
                    DataPropertyName = col.Name,
                    Visible = col.Width > 0
                };

                // Example: 1234.4 shows as 1,234, with invariant group separators and no decimals,
                // whatever the user's culture.
                if (col.Type == "decimal")
                {
                    c.DefaultCellStyle.Format = "N0";
                    c.DefaultCellStyle.FormatProvider = CultureInfo.InvariantCulture;
                }

                DgvMain.Columns.Add(c);
            }
        }
        #endregion

        #region Data Loading

        /// <summary>
        /// Rebuilds the grid for one invoice type and product, optionally narrowed by search text.
        /// Both ids must be above 0, or it shows a message and leaves the grid empty.
        /// </summary>
        public async Task LoadDataAsync(long operationTypeId, long productId, string searchText = "")
        {
            // Cancels any running load before making a new token source; the older call sees its
            // token cancelled at its next check or inside ToListAsync.
            _searchCts?.Cancel();
            _searchCts?.Dispose();

            _searchCts = new CancellationTokenSource();
            CancellationToken ct = _searchCts.Token;

            if (!IsDisposed)
            {
                // The grid is disabled and emptied while loading; finally re-enables it even after
                // early returns and errors.
                DgvMain.Enabled = false;
                DgvMain.DataSource = null;   // بلافاصله دیتا را پاک کن
            }

            try
            {
                await using var ctx = await _dbContextFactory.CreateDbContextAsync(ct);

                var invoices = ctx.Invoices
                                  .AsNoTracking()
                                  .Include(i => i.InvoiceDetails)
                                      .ThenInclude(d => d.Product)
                                          .ThenInclude(p => p.Unit)
                                  .Include(i => i.InvoiceDetails)
                                      .ThenInclude(d => d.Unit)
                                  .Include(i => i.PersonFloatAccount)
                                  .AsQueryable();

                //نام کالا
                if (productId > 0)
                {
                    // Keeps only invoices with at least one line of the product; lines are
                    // narrowed again after flattening.
                    invoices = invoices.Where(i =>
                        i.InvoiceDetails.Any(d => d.ProductId == productId));
                }
                else
                {
                    if (!IsDisposed)
                    {
                        CustomMessageBox.Show(
                            UiMessages.ChooseProductForFilter,
                            TitleMessageBox,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }

                    // The grid was already cleared above, so it stays empty.
                    return;
                }

                // نوع فاکتور (کاری با فروش)
                if (operationTypeId > 0)
                {
                    // A denied type returns without a message and leaves the grid empty, unlike
                    // the missing-type case.
                    if (ValidateInvoiceType(operationTypeId) == false)
                    {
                        return;
                    }

                    invoices = invoices.Where(i => i.InvoiceTypeId == operationTypeId);
                }
                else
                {
                    if (!IsDisposed)
                    {
                        CustomMessageBox.Show(
                            BackOfficeMessage.InvoiceFilterHasNotAnyRecord,
                            TitleMessageBox,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }

                    return;
                }


                // سازمان
                if (Belvivex.App.Dtos.Session.Current.CompanyId > 0)
                {
                    // Company and branch filters apply only when the session holds a positive id;
                    // 0 means no restriction by that field.
                    invoices = invoices.Where(i => i.CompanyId == Belvivex.App.Dtos.Session.Current.CompanyId);
                }

                // شعبه
                if (Belvivex.App.Dtos.Session.Current.BranchId > 0)
                {
                    invoices = invoices.Where(i => i.BranchId == Belvivex.App.Dtos.Session.Current.BranchId);
                }

                // جستجوی متنی
                if (!string.IsNullOrWhiteSpace(searchText))
                {
                    // Matches at invoice level: if any line's product or unit name, or the
                    // counterparty's name or code, contains the text, the whole invoice is kept.
                    // The product and unit tests look at every line of the invoice, not only this
                    // product's lines.
                    invoices = invoices.Where(i =>
                        i.InvoiceDetails.Any(d => d.Product.Name.Contains(searchText)) ||
                        i.InvoiceDetails.Any(d => d.Unit.Name.Contains(searchText)) ||
                        i.PersonFloatAccount.Name.Contains(searchText) ||
                        i.PersonFloatAccount.Code.Contains(searchText)
                    );
                }

                // Stops before querying if a newer load has already cancelled this one.
                ct.ThrowIfCancellationRequested();

                // Flattens each invoice into one row per detail line.
                var query =
                    from invoice in invoices
                    from detail in invoice.InvoiceDetails
                    select new
                    {
                        invoice.DocDate,
                        invoice.DocNo,
                        PersonCode = invoice.PersonFloatAccount.Code,
                        PersonName = invoice.PersonFloatAccount.Name,

                        detail.Quantity,
                        MeasureUnit = detail.Unit.Name,

                        detail.CalculatedQuantity,
                        MainMeasureUnit = detail.Product.Unit.Name,

                        invoice.Id,
                        ProductName = detail.Product.Name,
                        detail.ProductId
                    };

                // Drops other products' lines, so an invoice with two lines of this product gives
                // two rows.
                query = query.Where(x => x.ProductId == productId);

                // مرتب‌سازی دلخواه
                var result = await query
                    .OrderByDescending(x => x.DocDate)
                    .ThenByDescending(x => x.DocNo)
                    .ToListAsync(ct);

                // Rechecks after the await so a cancelled load never binds its results.
                ct.ThrowIfCancellationRequested();

                if (!IsDisposed)
                {
                    // RowNumber is 1-based in newest-first order: the latest DocDate gets 1, and
                    // equal dates are ordered by the highest DocNo. DocDate becomes a Persian date
                    // string here, in memory after the query.
                    var projected = result.Select((x, i) => new
                    {
                        RowNumber = i + 1,
                        DocDate = DateTimeHelper.ToPersianDate(x.DocDate),
                        x.DocNo,
                        x.PersonCode,
                        x.PersonName,
                        x.Quantity,
                        x.MeasureUnit,
                        x.CalculatedQuantity,
                        x.MainMeasureUnit,
                        x.Id

                    }).ToList();

                    // Alternating row colors are reapplied after every rebind.
                    DgvMain.DataSource = new SortableBindingList<object>(projected);
                    ThemeManager.SetupAlternatingRows(DgvMain, CurrentTheme);
                    DgvMain.ClearSelection();
                }
            }
            catch (OperationCanceledException)
            {
                // عملیات لغو شد
            }
            catch (Exception ex)
            {
                // Errors are shown only while the form is alive, and they are always logged.
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(
                        UiMessages.DataLoadErrorPrefix + ex.Message,
                        TitleMessageBox,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }

                AppLogger.LogError(ex);
            }
            finally
            {
                // UI را دوباره enable کن
                if (!IsDisposed)
                {
                    // Runs on every path, including cancellation and early returns.
                    DgvMain.Enabled = true;
                }
            }
        }
        #endregion


        #region Search and filter

        /// <summary>
        /// اتصال رویدادهای نوار ابزار
        /// </summary>
        private async Task SetupEventHandlersAsync()
        {
            // Each async handler runs through RunSafe, so the toolbar's plain events can start
            // tasks.
            MainToolbar.RefreshClicked += (_, _) => EventHandlerExtensions.RunSafe(() => AsyncExecuteFirstAndCallBack(), nameof(AsyncExecuteFirstAndCallBack));
            MainToolbar.ToPDFClicked += (_, _) => EventHandlerExtensions.RunSafe(() => ToPdfAsync(), nameof(ToPdfAsync));
            MainToolbar.ToExcelClicked += (_, _) => EventHandlerExtensions.RunSafe(() => ToExcelAsync(), nameof(ToExcelAsync));
            MainToolbar.LiveSearchChanged += (_, _) => EventHandlerExtensions.RunSafe(() => SearchAsync(), nameof(SearchAsync));
            // Only empties the box; this line itself does not reload.
            MainToolbar.CancelSearchClicked += (_, _) => ClearSearch();
            MainToolbar.ExitClicked += (_, _) => OnExitClicked();

            await MainToolbar.AutoHideUnusedButtonsAsync();
        }

        private void ClearSearch()
        {
            MainToolbar.TxtLiveSearch.Text = string.Empty;
        }

        private void OnExitClicked()
        {
        }

        /// <summary>
        /// Refresh empties the search box, then reloads with the now-empty text, showing every line
        /// for the type and product.
        /// </summary>
        private async Task AsyncExecuteFirstAndCallBack()
        {
            _searchCts?.Cancel();

            if (!IsDisposed)
            {
                MainToolbar.TxtLiveSearch.Text = string.Empty;
            }

            await LoadDataAsync(_selectedInvoiceTypeId, _productId, MainToolbar.TxtLiveSearch.Text);
        }

        private async Task SearchAsync()
        {
            // Each change waits 300 ms, then loads with the text at that moment; a newer load
            // cancels any that is still running.
            await Task.Delay(300);
            await LoadDataAsync(_selectedInvoiceTypeId, _productId, MainToolbar.TxtLiveSearch.Text);
        }
        #endregion

        #region Export

        private async Task ToExcelAsync()
        {
            try
            {
                // An empty grid gives a warning and no file.
                if (DgvMain.Rows.Count == 0)
                {
                    CustomMessageBox.Show(MsgstatusStrip.NoRowExportToExcel, MsgstatusStrip.ToExcelExportTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                await using var ctx = await _dbContextFactory.CreateDbContextAsync();

                // The product name goes into the file name; "Other" is used when no product row is
                // found.
                string fileName = await ctx.Products.Where(x => x.Id == _productId).Select(x => x.Name).FirstOrDefaultAsync() ?? "Other";
                // Slashes in the Persian date become dashes so the date can sit in a file name;
                // the same text is the file name stem and the export title.
                string header = DateTimeHelper.GetCurrentPersianDate().Replace("/", "-").Trim()
                                                                      + " - " + fileName;

                await ExcelExportHelper.ExportToExcelAsync(DgvMain, header + DocumentPaths.ExcelExtensionOperatorText, header);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(
                        ExcelExportErrors.ExportErrorPrefix + ex.Message,
                        TitleMessageBox,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }

        private async Task ToPdfAsync()
        {
            try
            {
                await using var ctx = await _dbContextFactory.CreateDbContextAsync();

                string fileName = await ctx.Products.Where(x => x.Id == _productId).Select(x => x.Name).FirstOrDefaultAsync() ?? "Other";

                // QuestPDF needs a license type set before it generates a document.
                QuestPDF.Settings.License = LicenseType.Professional;
                // Exports whatever the grid currently shows; the file name is the path prefix plus
                // the product name.
                await QuestPdfExportHelper.ExportToPdfAsync(DgvMain, DocumentPaths.ExportedOfPecFormat + fileName);
            }
            catch (Exception ex)
            {
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(
                        TxtHeaderReportForm.PdfExportErrorPrefix + ex.Message);
                }

            }

        }
        #endregion  

        #region Closing

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                // Cancels the running load so it stops at its next token check; the source is then
                // disposed and nulled, so later ?. calls skip it.
                _searchCts?.Cancel();
                _searchCts?.Dispose();
                _searchCts = null;
            }
            catch
            {
            }

            // Exceptions from cancelling or disposing are ignored, so closing always reaches the
            // base handler.
            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // Releases the designer components.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Designer

        /// <summary>
        /// Builds the controls: CmbArticleType's SelectedIndexChanged is wired here, DgvSummary is
        /// docked at the bottom under DgvMain, and both grids use the same header and cell colors.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            CmbArticleType = new CustomComboBox();
            LblArticleType = new Label();
            DgvMain = new DataGridViewTotals();
            DgvSummary = new DataGridView();
            MainToolbar = new BaseToolbar();
            ((ISupportInitialize)DgvMain).BeginInit();
            ((ISupportInitialize)DgvSummary).BeginInit();
            SuspendLayout();
            // 
            // CmbArticleType
            // 
            CmbArticleType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            CmbArticleType.BackColor = Color.FromArgb(127, 179, 201);
            CmbArticleType.DropDownStyle = ComboBoxStyle.DropDownList;
            CmbArticleType.FlatStyle = FlatStyle.Flat;
            CmbArticleType.Font = new Font("Tahoma", 9.2F);
            CmbArticleType.ForeColor = Color.FromArgb(26, 46, 53);
            CmbArticleType.FormattingEnabled = true;
            CmbArticleType.Location = new Point(105, 6);
            CmbArticleType.Name = "CmbArticleType";
            CmbArticleType.Size = new Size(162, 24);
            CmbArticleType.TabIndex = 24;
            CmbArticleType.SelectedIndexChanged += CmbArticleType_SelectedIndexChanged;
            // 
            // LblArticleType
            // 
            LblArticleType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LblArticleType.AutoSize = true;
            LblArticleType.BackColor = Color.Transparent;
            LblArticleType.Font = new Font("Tahoma", 9.2F);
            LblArticleType.ForeColor = Color.FromArgb(26, 46, 53);
            LblArticleType.Location = new Point(0, 9);
            LblArticleType.Name = "LblArticleType";
            LblArticleType.Size = new Size(99, 16);
            LblArticleType.TabIndex = 23;
            LblArticleType.Text = "نوع فاکتور";
            // 
            // DgvMain
            // 
            DgvMain.AllowUserToAddRows = false;
            DgvMain.AllowUserToOrderColumns = true;
            DgvMain.BackgroundColor = Color.FromArgb(127, 179, 201);
            DgvMain.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle1.Font = new Font("Segoe UI", 10F, FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = Color.White;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            DgvMain.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            DgvMain.ColumnHeadersHeight = 32;
            DgvMain.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new Font("Tahoma", 9.2F);
            dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = Color.SteelBlue;
            dataGridViewCellStyle2.SelectionForeColor = Color.White;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            DgvMain.DefaultCellStyle = dataGridViewCellStyle2;
            DgvMain.EnableHeadersVisualStyles = false;
            DgvMain.Font = new Font("Tahoma", 9.2F);
            DgvMain.Location = new Point(0, 32);
            DgvMain.Name = "DgvMain";
            DgvMain.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle3.Font = new Font("Tahoma", 9.2F);
            dataGridViewCellStyle3.ForeColor = Color.White;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            DgvMain.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            DgvMain.RowHeadersWidth = 20;
            DgvMain.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            DgvMain.Size = new Size(684, 348);
            DgvMain.TabIndex = 13;
            DgvMain.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            DgvMain.TotalRowFont = new Font("Microsoft Sans Serif", 9F);
            DgvMain.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            DgvMain.TotalRowHeight = 25;
            // 
            // DgvSummary
            // 
            DgvSummary.AllowUserToAddRows = false;
            DgvSummary.AllowUserToDeleteRows = false;
            DgvSummary.BackgroundColor = Color.FromArgb(127, 179, 201);
            DgvSummary.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle4.Font = new Font("Segoe UI", 10F, FontStyle.Bold);
            dataGridViewCellStyle4.ForeColor = Color.White;
            dataGridViewCellStyle4.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = DataGridViewTriState.True;
            DgvSummary.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            DgvSummary.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DgvSummary.ColumnHeadersVisible = false;
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle5.Font = new Font("Tahoma", 9.2F);
            dataGridViewCellStyle5.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle5.SelectionBackColor = Color.SteelBlue;
            dataGridViewCellStyle5.SelectionForeColor = Color.White;
            dataGridViewCellStyle5.WrapMode = DataGridViewTriState.False;
            DgvSummary.DefaultCellStyle = dataGridViewCellStyle5;
            DgvSummary.Dock = DockStyle.Bottom;
            DgvSummary.EnableHeadersVisualStyles = false;
            DgvSummary.Font = new Font("Tahoma", 9.2F);
            DgvSummary.Location = new Point(0, 386);
            DgvSummary.Margin = new Padding(4, 3, 4, 3);
            DgvSummary.Name = "DgvSummary";
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle6.Font = new Font("Tahoma", 9.2F);
            dataGridViewCellStyle6.ForeColor = Color.White;
            dataGridViewCellStyle6.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = DataGridViewTriState.True;
            DgvSummary.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
            DgvSummary.RowHeadersWidth = 20;
            DgvSummary.ScrollBars = ScrollBars.None;
            DgvSummary.Size = new Size(684, 25);
            DgvSummary.TabIndex = 14;
            // 
            // MainToolbar
            // 
            MainToolbar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            MainToolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            MainToolbar.BackColor = Color.FromArgb(232, 240, 242);
            MainToolbar.Font = new Font("Tahoma", 9.2F);
            MainToolbar.ForeColor = Color.FromArgb(26, 46, 53);
            MainToolbar.Location = new Point(270, 5);
            MainToolbar.Margin = new Padding(0);
            MainToolbar.MinimumSize = new Size(310, 22);
            MainToolbar.Name = "MainToolbar";
            MainToolbar.RightToLeft = RightToLeft.Yes;
            MainToolbar.Size = new Size(414, 24);
            MainToolbar.TabIndex = 15;
            // 
            // FrmPrdSellersBuyers
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(684, 411);
            Controls.Add(CmbArticleType);
            Controls.Add(LblArticleType);
            Controls.Add(MainToolbar);
            Controls.Add(DgvSummary);
            Controls.Add(DgvMain);
            MinimumFormSize = new Size(700, 450);
            MinimumSize = new Size(700, 450);
            Name = "FrmPrdSellersBuyers";
            ((ISupportInitialize)DgvMain).EndInit();
            ((ISupportInitialize)DgvSummary).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

    }
}
