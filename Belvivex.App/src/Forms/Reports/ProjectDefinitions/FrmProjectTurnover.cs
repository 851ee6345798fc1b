/*
 * Shows the turnover of one project account as a grid of document detail lines, each with a
 * running balance, limited to a date range read from the toolbar. The form starts from an optional
 * project id. When that id is zero, the user picks an account through the selector before anything
 * loads. LoadTurnoverAsync is the one path that queries the database and rebuilds _items, and form
 * load, date pickers, refresh and selection all call into it. The token source in
 * _currentSearchCts lets each new load cancel the one in flight, and live search filters the
 * loaded _items in memory without touching the database.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Threading;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Modules.PrintModule.Services;

namespace Belvivex.App.Forms.Reports.ProjectDefinitions
{
    /// <summary>
    /// Form hosting the toolbar and the totals grid. Each query creates and disposes its own
    /// context from the injected DbContext factory.
    /// </summary>
    public class FrmProjectTurnover : BaseForm
    {
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly IReportService _reportService;
        /// <summary>
        /// Id of the project account being reported. Zero or less means none has been chosen yet.
        /// It is set by the constructor or by SelectProjectAsync, and read by each load and by the
        /// Excel title lookup.
        /// </summary>
        private long _projectId;
        /// <summary>
        /// Full, unfiltered result of the last load. Live search builds filtered copies from it for
        /// display, so it must stay complete. The binding source may point at this list or at such
        /// a copy.
        /// </summary>
        private Utilities.Helpers.SortableBindingList<ProjectTurnoverViewModel> _items;
        private BindingSource _bindingSource;
        /// <summary>
        /// Token source of the load currently running, or null when none is. LoadTurnoverAsync
        /// replaces it at the start and clears it in finally only if it still owns it.
        /// ApplyLiveSearchAsync reads it to skip filtering while a load is in flight.
        /// </summary>
        private CancellationTokenSource? _currentSearchCts;
        private System.ComponentModel.IContainer? components = null;
        private DataGridViewTotals DataGridViewExtra1;
        private BaseToolbar BaseToolbar1;

        /// <summary>
        /// projectId defaults to 0, which leaves the form waiting for the user to choose an
        /// account. A positive id fixes the account for the life of the form, because SelectProject
        /// then refuses to change it.
        /// </summary>
        public FrmProjectTurnover(IDbContextFactory<DBContext> dbContextFactory, IReportService reportService, long projectId = 0)
        {
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            _reportService = reportService;
            _projectId = projectId;

            _items = new Utilities.Helpers.SortableBindingList<ProjectTurnoverViewModel>();
            _bindingSource = new BindingSource { DataSource = _items };

            this.RunWithHiddenLoading(() => InitializeAsync());

            // Builds the grid columns and starts a load without awaiting it. Errors thrown
            // synchronously here are logged and shown, while query failures are caught inside
            // LoadTurnoverAsync. If InitializeAsync also loads a preset project, whichever load
            // starts later cancels the earlier one through _currentSearchCts.
            Load += (_, _) =>
            {
                try
                {
                    SetupGrid();
                    _ = EventHandlerExtensions.RunSafe(() => LoadTurnoverAsync());
                }
                catch (Exception ex)
                {
                    AppLogger.LogError(ex);
                    if (!IsDisposed)
                    {
                        CustomMessageBox.Show("خطا در بارگذاری فرم: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            };
        }

        /// <summary>
        /// Order matters: toolbar events and button visibility are set up and the date boxes get
        /// their defaults first. That way the preset project loaded at the end is filtered by the
        /// fiscal-year range.
        /// </summary>
        private async Task InitializeAsync()
        {
            await InitializeControlsAsync();
            SetDefaultFilters();
            SetupGrid();
            ApplyPermissions();

            if (_projectId > 0)
                await LoadSelectedProjectAsync();
        }

        /// <summary>
        /// Defaults the range to the session's fiscal year, written as Persian date text.
        /// LoadTurnoverAsync parses these text boxes back to Gregorian dates on each load.
        /// </summary>
        private void SetDefaultFilters()
        {
            Text = "ردیابی گردش سند";
            BaseToolbar1.TxtFromDate.Text = DateTimeHelper.ToPersianDate(Session.Current.FiscalYearStartDate);
            BaseToolbar1.TxtToDate.Text = DateTimeHelper.ToPersianDate(Session.Current.FiscalYearEndDate);
            BaseToolbar1.LblStatus.Text = string.Empty;
        }

        private void ApplyPermissions()
        {
            // Each export button is visible only when the session's permission check passes for
            // its key.
            BaseToolbar1.BtnToPDF.Visible = Session.PermissionService.Check("EasyHesabdari.Reports.ToPDF");
            BaseToolbar1.BtnToExcel.Visible = Session.PermissionService.Check("EasyHesabdari.Reports.ToExcel");
        }

        /// <summary>
        /// Async handlers go through RunSafe and are not awaited, so several may overlap.
        /// LoadTurnoverAsync copes with that through its cancellation token.
        /// </summary>
        private async Task InitializeControlsAsync()
        {
            BaseToolbar1.FromDateClicked += (_, _) => ShowFromDatePicker();
            BaseToolbar1.ToDateClicked += (_, _) => ShowToDatePicker();
            BaseToolbar1.LiveSearchChanged += (_, _) => _ = EventHandlerExtensions.RunSafe(() => ApplyLiveSearchAsync());
            BaseToolbar1.RefreshClicked += (_, _) => _ = EventHandlerExtensions.RunSafe(() => RefreshAsync());
            BaseToolbar1.ToPDFClicked += (_, _) => ExportToPdf();
            BaseToolbar1.ToExcelClicked += (_, _) => ExportToExcel();
            BaseToolbar1.ExitClicked += (_, _) => Close();
            BaseToolbar1.SelectPersonClicked += (_, _) => SelectProject();
            await BaseToolbar1.AutoHideUnusedButtonsAsync();
            // The toolbar's person-selection button is reused to pick the project account, so its
            // caption and tooltip are replaced.
            BaseToolbar1.BtnSelectPerson.Text = "انتخاب حساب تفصیلی";
            BaseToolbar1.SetToolTip(BaseToolbar1.BtnSelectPerson, "انتخاب حساب تفصیلی");
        }

        /// <summary>
        /// Rebuilds the grid's columns from scratch. Columns.Clear and AutoGenerateColumns = false
        /// mean only the columns added below appear, whatever properties the view model has.
        /// </summary>
        private void SetupGrid()
        {
            // DocumentId stays bound but hidden. The totals row sums only debit and credit, since
            // Remain is a running balance and adding its rows together gives no meaningful figure.
            DataGridViewExtra1.PermanentlyHiddenColumns.Add("DocumentId");
            DataGridViewExtra1.ShowTotals = true;
            DataGridViewExtra1.ColumnsToSum.AddRange(new[] { "TotalDebit", "TotalCredit" });

            DataGridViewExtra1.Columns.Clear();
            DataGridViewExtra1.AutoGenerateColumns = false;
            DataGridViewExtra1.AllowUserToAddRows = false;
            DataGridViewExtra1.ReadOnly = true;
            DataGridViewExtra1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // The grid binds to _bindingSource rather than to _items, so later loads and searches
            // can swap the underlying list without rebinding the grid.
            DataGridViewExtra1.DataSource = _bindingSource;

            DataGridViewExtra1.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "DocumentId",
                DataPropertyName = "DocumentId",
                HeaderText = "شماره سند",
                Width = 60,
                SortMode = DataGridViewColumnSortMode.Automatic
            });

            DataGridViewExtra1.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "DocumentType",
                DataPropertyName = "DocumentType",
                HeaderText = "نوع سند",
                Width = 180,
                SortMode = DataGridViewColumnSortMode.Automatic
            });

            DataGridViewExtra1.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "DocumentNumber",
                DataPropertyName = "DocumentNumber",
                HeaderText = "شماره",
                Width = 100,
                SortMode = DataGridViewColumnSortMode.Automatic
            });

            DataGridViewExtra1.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "DocumentDate",
                DataPropertyName = "DocumentDate",
                HeaderText = "تاریخ",
                Width = 90,
                SortMode = DataGridViewColumnSortMode.Automatic
            });

            DataGridViewExtra1.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Description",
                DataPropertyName = "Description",
                HeaderText = "شرح سند",
                MinimumWidth = 250,
                SortMode = DataGridViewColumnSortMode.Automatic
            });

            // The format has a positive and a negative section. For example, 1234.5 shows as
            // 1,234.5 and -1234.5 shows as (1,234.5), with at most two decimals. Zero uses the
            // first section and shows as 0.
            DataGridViewExtra1.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "TotalDebit",
                DataPropertyName = "TotalDebit",
                HeaderText = "جمع بدهکار",
                Width = 120,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    Format = "#,##0.##;(#,##0.##)",
                    Alignment = DataGridViewContentAlignment.MiddleLeft
                },
                SortMode = DataGridViewColumnSortMode.Automatic
            });

            DataGridViewExtra1.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "TotalCredit",
                DataPropertyName = "TotalCredit",
                HeaderText = "جمع بستانکار",
                Width = 120,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    Format = "#,##0.##;(#,##0.##)",
                    Alignment = DataGridViewContentAlignment.MiddleLeft
                },
                SortMode = DataGridViewColumnSortMode.Automatic
            });

            DataGridViewExtra1.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Remain",
                DataPropertyName = "Remain",
                HeaderText = "مانده",
                Width = 120,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    Format = "#,##0.##;(#,##0.##)",
                    Alignment = DataGridViewContentAlignment.MiddleLeft
                },
                SortMode = DataGridViewColumnSortMode.Automatic
            });

            // Shows the computed RemainType label. It has no setter, which works here because the
            // grid is read-only.
            DataGridViewExtra1.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "RemainType",
                DataPropertyName = "RemainType",
                HeaderText = "مانده",
                Width = 80,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    Alignment = DataGridViewContentAlignment.MiddleLeft
                },
                SortMode = DataGridViewColumnSortMode.Automatic
            });
        }

        /// <summary>
        /// One grid row, either a document detail line for the project or the synthetic
        /// opening-balance row. Remain holds the balance after this row, with positive meaning net
        /// debit.
        /// </summary>
        public class ProjectTurnoverViewModel
        {
            [DisplayName("شماره سند")]
            public long DocumentId { get; set; }

            [DisplayName("نوع سند")]
            public string? DocumentType { get; set; }

            [DisplayName("شماره سند")]
            public string? DocumentNumber { get; set; }

            [DisplayName("تاریخ سند")]
            public string? DocumentDate { get; set; }

            [DisplayName("شرح سند")]
            public string? Description { get; set; }

            [DisplayName("جمع بدهکار")]
            [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
            public decimal TotalDebit { get; set; }

            [DisplayName("جمع بستانکار")]
            [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
            public decimal TotalCredit { get; set; }

            [DisplayName("مانده")]
            [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
            public decimal Remain { get; set; }

            [DisplayName("نوع مانده")]
            public string RemainType
            {
                // Picks one of three labels by the sign of Remain: positive is debit, negative is
                // credit, and zero has its own label. For Remain = -300 the credit label is
                // returned.
                get
                {
                    if (Remain > 0)
                        return "بدهکار";
                    if (Remain < 0)
                        return "بستانکار";
                    return "صفر";
                }
            }

            /// <summary>
            /// Absolute value of Remain. SetupGrid adds no column for it.
            /// </summary>
            [DisplayName("مانده حساب")]
            [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
            public decimal RemainAbsolute => Math.Abs(Remain);
        }

        /// <summary>
        /// Loads the turnover of _projectId and replaces _items with it. The steps are: cancel any
        /// earlier load, read the date boxes, sum the balance before the start date, fetch the
        /// detail lines in range ordered by date, then walk them once to build running balances.
        /// Cancellation checks between stages let a superseded load stop before it touches the
        /// grid.
        /// </summary>
        private async Task LoadTurnoverAsync()
        {
            if (_projectId <= 0)
            {
                // With no account chosen, the grid is emptied. The binding source is set to null
                // first so the fresh empty list is picked up as a new source.
                _items = new Utilities.Helpers.SortableBindingList<ProjectTurnoverViewModel>();
                if (!IsDisposed)
                {
                    _bindingSource.DataSource = null;
                    _bindingSource.DataSource = _items;
                    BaseToolbar1.LblStatus.Text = "لطفاً حساب تفصیلی را از گزینه (انتخاب حساب تفصیلی) انتخاب کنید";
                }
                return;
            }

            // Cancelling the previous source stops its queries. Its own finally then sees it no
            // longer owns _currentSearchCts and leaves the grid and progress bar to this load.
            _currentSearchCts?.Cancel();
            var currentSearchCts = new CancellationTokenSource();
            _currentSearchCts = currentSearchCts;
            var cancellationToken = currentSearchCts.Token;

            if (!IsDisposed)
            {
                // The grid is disabled and unbound while loading, so the user cannot sort or
                // select rows of a list that is about to be replaced.
                DataGridViewExtra1.Enabled = false;
                _bindingSource.DataSource = null;
            }

            FrmMain.ShowMarqueeProgress(true, "در حال بارگذاری...");

            try
            {
                // Makes the rest of the method run asynchronously, so the caller gets control back
                // before the database work begins.
                await Task.Yield();

                try
                {
                    // Each load gets its own short-lived context, so overlapping loads never share
                    // one.
                    await using var context = await _dbContextFactory.CreateDbContextAsync(cancellationToken);

                    var projectAccount = await context.ProjectAccounts
                        .AsNoTracking()
                        .Where(x => x.Id == _projectId)
                        .Select(x => new { x.Id, x.Code, x.Name, x.ProjectType })
                        .FirstOrDefaultAsync(cancellationToken);

                    // For an unknown id an error box is shown and the grid stays unbound. The
                    // finally block still re-enables it.
                    if (projectAccount == null)
                    {
                        if (!IsDisposed)
                        {
                            CustomMessageBox.Show("حساب تفصیلی یافت نشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        return;
                    }

                    DateTime? effectiveFrom = null;
                    DateTime? effectiveTo = null;
                    bool hasDateFilter = false;

                    // Each bound is optional. Text that does not parse as a Persian date drops
                    // that bound, so two unparsable boxes load the whole history with no opening
                    // row.
                    if (DateTimeHelper.TryParsePersianDateToGregorian(BaseToolbar1.TxtFromDate.Text, out DateTime tempFrom))
                    {
                        effectiveFrom = tempFrom;
                        hasDateFilter = true;
                    }
                    if (DateTimeHelper.TryParsePersianDateToGregorian(BaseToolbar1.TxtToDate.Text, out DateTime tempTo))
                    {
                        effectiveTo = tempTo;
                        hasDateFilter = true;
                    }

                    cancellationToken.ThrowIfCancellationRequested();

                    decimal openingBalance = 0;

                    if (effectiveFrom.HasValue)
                    {
                        FrmMain.SetProgressStatus("در حال محاسبه مانده اولیه...");

                        // Opening balance is debit minus credit over all of this project's lines
                        // dated before the start date. The nullable cast lets an empty set come
                        // back as null, which ?? turns into 0. For example, 500 debit and 200
                        // credit before the range give 300.
                        var openingDebit = await context.AccDocDetails
                            .AsNoTracking()
                            .Where(d => d.ProjectAccountId == _projectId && d.AccDoc.DocDate < effectiveFrom!.Value)
                            .SumAsync(d => (decimal?)(d.Debit - d.Credit), cancellationToken) ?? 0;

                        openingBalance = openingDebit;
                    }

                    cancellationToken.ThrowIfCancellationRequested();

                    FrmMain.SetProgressStatus("در حال دریافت آمار...");

                    // Produces one row per detail line of the project, not per document. A
                    // document with two lines for this project appears twice, each with its own
                    // debit and credit.
                    var query = context.AccDocs
                        .Join(
                            context.AccDocDetails,
                            doc => doc.Id,
                            detail => detail.AccDocId,
                            (doc, detail) => new { accDoc = doc, accDocDetail = detail }
                        )
                        .Where(x => x.accDocDetail.ProjectAccountId == (long?)_projectId)
                        .Select(x => new
                        {
                            DocumentId = x.accDoc.Id,
                            DocumentType = x.accDoc.AccDocType.Name,
                            DocumentNumber = x.accDoc.DocNo,
                            AccDocDate = x.accDoc.DocDate,
                            AccDocDescription = string.IsNullOrWhiteSpace(x.accDoc.Description)
                                ? "سند " + x.accDoc.AccDocType.Name
                                : x.accDoc.Description,
                            Debit = x.accDocDetail.Debit,
                            Credit = x.accDocDetail.Credit
                        });

                    // The start bound is inclusive here but exclusive in the opening sum, so a
                    // document dated on the start date counts once, inside the range.
                    if (effectiveFrom.HasValue)
                        query = query.Where(x => x.AccDocDate >= effectiveFrom.Value);
                    if (effectiveTo.HasValue)
                        query = query.Where(x => x.AccDocDate <= effectiveTo.Value);

                    // Text in the search box narrows only the rows shown. The running balance is
                    // accumulated over every row in the range.
                    var liveSearchText = BaseToolbar1.TxtLiveSearch.Text.Trim();

                    // Ordered by date, then by document number compared as text, so on a single
                    // date "10" sorts before "9". The running balance below follows this order.
                    var results = await query
                        .OrderBy(x => x.AccDocDate)
                        .ThenBy(x => x.DocumentNumber)
                        .ToListAsync(cancellationToken);

                    cancellationToken.ThrowIfCancellationRequested();

                    FrmMain.SetProgressStatus("در حال تنظیم AccDocs...");

                    var viewModels = new List<ProjectTurnoverViewModel>();

                    // The opening row is added only when a start date was parsed and the earlier
                    // balance is nonzero. Its debit and credit are 0, so the totals row counts
                    // only movements within the range.
                    if (hasDateFilter && effectiveFrom.HasValue && openingBalance != 0)
                    {
                        viewModels.Add(new ProjectTurnoverViewModel
                        {
                            DocumentId = 0,
                            DocumentType = "مانده اولیه",
                            DocumentNumber = "",
                            DocumentDate = DateTimeHelper.ToPersianDate(effectiveFrom.Value),
                            Description = "مانده از قبل",
                            TotalDebit = 0,
                            TotalCredit = 0,
                            Remain = openingBalance
                        });
                    }

                    // Running balance example: starting from an opening of 500, a line of 200
                    // debit gives 700. A following line of 1000 credit then gives -300, shown as a
                    // credit balance.
                    decimal remain = openingBalance;

                    foreach (var item in results)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        remain += (item.Debit - item.Credit);

                        viewModels.Add(new ProjectTurnoverViewModel
                        {
                            DocumentId = item.DocumentId,
                            DocumentType = item.DocumentType,
                            DocumentNumber = item.DocumentNumber,
                            DocumentDate = DateTimeHelper.ToPersianDate(item.AccDocDate),
                            Description = item.AccDocDescription,
                            TotalDebit = item.Debit,
                            TotalCredit = item.Credit,
                            Remain = remain
                        });
                    }

                    cancellationToken.ThrowIfCancellationRequested();

                    FrmMain.SetProgressStatus("در حال پردازش نتایج گردش سند...");

                    // _items keeps the full list. When search text was captured earlier in this
                    // load, only a filtered copy is bound, and the Remain values in it still come
                    // from the unfiltered walk.
                    _items = new Utilities.Helpers.SortableBindingList<ProjectTurnoverViewModel>(viewModels);

                    if (!IsDisposed)
                    {
                        _bindingSource.DataSource = string.IsNullOrEmpty(liveSearchText)
                            ? _items
                            : new Utilities.Helpers.SortableBindingList<ProjectTurnoverViewModel>(_items.Where(vm => MatchesLiveSearch(vm, liveSearchText)).ToList());
                        // ResetBindings(false) refreshes the rows without re-reading the schema,
                        // since SetupGrid has already built the columns.
                        _bindingSource.ResetBindings(false);
                        DataGridViewExtra1.ClearSelection();
                    }

                    cancellationToken.ThrowIfCancellationRequested();

                    if (!IsDisposed)
                    {
                        // The status line reports the balance from the last row of the full list,
                        // even when a search filter hides that row. The record count is
                        // results.Count, so the opening row is not counted.
                        if (viewModels.Count > 0)
                        {
                            var lastRemain = viewModels.Last().Remain;
                            string account = $"حساب انتخاب شده: {projectAccount.Code} - {projectAccount.Name}";

                            if (lastRemain != 0)
                            {
                                account += " | مانده: " + Math.Abs(lastRemain).ToString("#,##0.##;(#,##0.##)") + " " + (lastRemain > 0 ? "بدهکار" : "بستانکار");
                            }
                            else
                            {
                                account += " | تراز شده";
                            }

                            string status = account + $" : {results.Count} رکورد";

                            BaseToolbar1.LblStatus.Text = status;
                        }
                        else
                        {
                            // Reached only when there is neither an opening row nor any line in
                            // the range.
                            BaseToolbar1.LblStatus.Text = $"حساب انتخاب شده: {projectAccount.Code} - {projectAccount.Name} | گردشی برای حساب در بازه زمانی مورد نظر وجود ندارد.";
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    // A cancelled load was replaced by a newer one or stopped by closing the form,
                    // so it exits without a message.
                    return;
                }
                catch (Exception ex)
                {
                    // Other failures are shown if the form still exists, and are logged either
                    // way.
                    if (!IsDisposed)
                    {
                        CustomMessageBox.Show("خطا در جستجو: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    AppLogger.LogError(ex);
                }
            }
            finally
            {
                // Only the load that still owns _currentSearchCts restores the grid and stops the
                // marquee. A superseded load skips this so it does not re-enable the grid while
                // the newer load is running. Its token source is disposed in both cases.
                if (_currentSearchCts == currentSearchCts)
                {
                    _currentSearchCts = null;
                    if (!IsDisposed)
                    {
                        DataGridViewExtra1.Enabled = true;
                    }
                    FrmMain.ShowMarqueeProgress(false);
                }

                currentSearchCts.Dispose();
            }
        }

        /// <summary>
        /// Used when the form was opened for a given project. Fills the selected-account box with
        /// code and name, then loads. If the id matches no account, the box is left as it was and
        /// LoadTurnoverAsync reports the missing account.
        /// </summary>
        private async Task LoadSelectedProjectAsync()
        {
            try
            {
                using var context = await _dbContextFactory.CreateDbContextAsync();

                var selectedProject = await context.ProjectAccounts
                    .Where(x => x.Id == _projectId)
                    .Select(x => new { x.Code, x.Name })
                    .FirstOrDefaultAsync();

                if (selectedProject != null && !IsDisposed)
                {
                    BaseToolbar1.TxtSelectedFloatAccountName.Text = $"{selectedProject.Code} - {selectedProject.Name}";
                }

                await LoadTurnoverAsync();
            }
            catch (Exception ex)
            {
                if (!IsDisposed)
                {
                    CustomMessageBox.Show("خطا در انتخاب حساب تفصیلی: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                AppLogger.LogError(ex);
            }
        }

        /// <summary>
        /// Once _projectId is positive, whether passed in or picked earlier, later clicks only show
        /// a notice. Otherwise the selector runs through RunSafe without being awaited.
        /// </summary>
        private void SelectProject()
        {
            if (_projectId > 0)
            {
                CustomMessageBox.Show("حساب تفصیلی این گزارش از قبل تعیین شده است.", "توجه", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            _ = EventHandlerExtensions.RunSafe(() => ButtonHelper.RunSingleLockAsync(BaseToolbar1.BtnSelectPerson, () => SelectProjectAsync()));
        }

        /// <summary>
        /// Opens the selector over active project accounts ordered by name. Closing it without a
        /// pick leaves _projectId unchanged, and the method returns true either way.
        /// </summary>
        private async Task<bool> SelectProjectAsync()
        {
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            const string title = "انتخاب حساب تفصیلی";

            var selectedProject = await Belvivex.App.Forms.Common.Selector.SelectorService.ShowSelectorAsync<ProjectAccounts>(
                context: context,
                title: title,
                filter: ac => ac.IsActive,
                orderBy: ac => ac.Name,
                customCode: ac => ac.Id.ToString()
            );

            if (selectedProject != null)
            {
                _projectId = selectedProject.Id;
                if (!IsDisposed)
                {
                    BaseToolbar1.TxtSelectedFloatAccountName.Text = $"{selectedProject.Code} - {selectedProject.Name}";
                }
                await LoadTurnoverAsync();
            }

            return true;
        }

        /// <summary>
        /// The picker opens at the current text. Choosing a date writes it back and reloads
        /// immediately, with no separate refresh needed.
        /// </summary>
        private void ShowFromDatePicker()
        {
            string currentText = BaseToolbar1.TxtFromDate.Text;

            FrmPersianDatePicker.ShowDatePicker(
             BaseToolbar1.TxtFromDate, date =>
             {
                 BaseToolbar1.TxtFromDate.Text = date;
                 _ = EventHandlerExtensions.RunSafe(() => LoadTurnoverAsync());
             },
             this,
             initialDate: currentText
         );
        }

        /// <summary>
        /// Same as the start-date picker, for the end of the range.
        /// </summary>
        private void ShowToDatePicker()
        {
            string currentText = BaseToolbar1.TxtToDate.Text;

            FrmPersianDatePicker.ShowDatePicker(
             BaseToolbar1.TxtToDate, date =>
             {
                 BaseToolbar1.TxtToDate.Text = date;
                 _ = EventHandlerExtensions.RunSafe(() => LoadTurnoverAsync());
             },
             this,
             initialDate: currentText
         );
        }

        /// <summary>
        /// Clears the search box first so the reloaded grid shows all rows.
        /// </summary>
        private async Task RefreshAsync()
        {
            BaseToolbar1.TxtLiveSearch.Clear();
            await LoadTurnoverAsync();
        }

        /// <summary>
        /// Filters the loaded rows in memory. While a load is running it does nothing, because that
        /// load applies the search text it read itself. Each call waits 300 ms and then reads the
        /// box, so a run of keystrokes ends with a filter on the latest text.
        /// </summary>
        private async Task ApplyLiveSearchAsync()
        {
            if (_currentSearchCts != null && !_currentSearchCts.IsCancellationRequested)
                return;

            await Task.Delay(300);

            var liveSearchText = BaseToolbar1.TxtLiveSearch.Text.Trim();

            // Empty or whitespace text rebinds the full _items list.
            if (string.IsNullOrWhiteSpace(liveSearchText))
            {
                if (!IsDisposed)
                {
                    _bindingSource.DataSource = _items;
                    _bindingSource.ResetBindings(false);
                }
                return;
            }

            var filteredList = _items
                .Where(vm => MatchesLiveSearch(vm, liveSearchText))
                .ToList();

            if (!IsDisposed)
            {
                _bindingSource.DataSource = new Utilities.Helpers.SortableBindingList<ProjectTurnoverViewModel>(filteredList);
                _bindingSource.ResetBindings(false);
            }
        }

        /// <summary>
        /// Document id and date are matched as case-sensitive substrings, and the three text fields
        /// ignore case. The opening row has DocumentId 0, so a search for 0 keeps it.
        /// </summary>
        private static bool MatchesLiveSearch(ProjectTurnoverViewModel vm, string liveSearchText)
        {
            return vm.DocumentId.ToString().Contains(liveSearchText) ||
                vm.DocumentType?.Contains(liveSearchText, StringComparison.OrdinalIgnoreCase) == true ||
                vm.DocumentNumber?.Contains(liveSearchText, StringComparison.OrdinalIgnoreCase) == true ||
                vm.Description?.Contains(liveSearchText, StringComparison.OrdinalIgnoreCase) == true ||
                vm.DocumentDate?.Contains(liveSearchText) == true;
        }

        /// <summary>
        /// Exports the grid as currently shown, so a live-search filter also limits the PDF. The
        /// title joins the fixed label and the selected-account text with no separator.
        /// </summary>
        private void ExportToPdf()
        {
            try
            {
                // The license type is set on each export, before QuestPDF renders anything.
                QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Professional;
                var gridView = DataGridViewExtra1;
                var title = "گردش سند" + BaseToolbar1.TxtSelectedFloatAccountName.Text;
                Utilities.DataGridViewExport.QuestPdfExportHelper.ExportToPdf(gridView, title); // showTotalRow: the grid's totals row is exported with the rows
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show("خطا در تبدیل به PDF: " + ex.Message);
            }
        }

        private void ExportToExcel()
        {
            try
            {
                // Slashes are removed from the date so it can be part of the file name, which is
                // the title plus .xlsx.
                var title = DateTimeHelper.GetCurrentPersianDate().Replace("/", "").Trim() + "گردش سند" + GetFloatAccountPartyName();
                Utilities.DataGridViewExport.ExcelExportHelper.ExportToExcel(DataGridViewExtra1, $"{title}.xlsx", title);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show("خطا در انتقال به اکسل : " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Looks up the account name with a synchronous query. When no account matches, as with
        /// _projectId 0, a generic label is returned instead.
        /// </summary>
        private string GetFloatAccountPartyName()
        {
            using var context = _dbContextFactory.CreateDbContext();
            var selectedProjectName = context.ProjectAccounts
                .Where(ac => ac.Id == _projectId)
                .Select(ac => ac.Name)
                .FirstOrDefault();

            return !string.IsNullOrEmpty(selectedProjectName)
                ? selectedProjectName
                : "حساب انتخاب شده";
        }

        /// <summary>
        /// Cancels a running load so its queries stop once the form closes. Any exception from
        /// Cancel is swallowed so closing goes ahead.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                _currentSearchCts?.Cancel();
            }
            catch { }

            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components container when disposing managed resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid is added before the top-docked toolbar so the fill-docked grid takes the space
        /// left under it. Right-to-left layout and totals-row styling are set here, while the
        /// columns come from SetupGrid.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle columnHeadersStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeadersStyle = new DataGridViewCellStyle();
            DataGridViewExtra1 = new DataGridViewTotals();
            BaseToolbar1 = new BaseToolbar();
            ((System.ComponentModel.ISupportInitialize)DataGridViewExtra1).BeginInit();
            SuspendLayout();
            // 
            // DataGridViewExtra1
            // 
            DataGridViewExtra1.AllowUserToOrderColumns = true;
            DataGridViewExtra1.BackgroundColor = Color.FromArgb(127, 179, 201);
            DataGridViewExtra1.BorderStyle = BorderStyle.None;
            columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            columnHeadersStyle.BackColor = Color.FromArgb(32, 81, 90);
            columnHeadersStyle.Font = new Font("Segoe UI", 10F, FontStyle.Bold);
            columnHeadersStyle.ForeColor = Color.White;
            columnHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeadersStyle.WrapMode = DataGridViewTriState.True;
            DataGridViewExtra1.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            DataGridViewExtra1.ColumnHeadersHeight = 32;
            DataGridViewExtra1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = Color.FromArgb(232, 240, 242);
            defaultCellStyle.Font = new Font("Tahoma", 9.2F);
            defaultCellStyle.ForeColor = Color.FromArgb(26, 46, 53);
            defaultCellStyle.SelectionBackColor = Color.SteelBlue;
            defaultCellStyle.SelectionForeColor = Color.White;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            DataGridViewExtra1.DefaultCellStyle = defaultCellStyle;
            DataGridViewExtra1.Dock = DockStyle.Fill;
            DataGridViewExtra1.EnableHeadersVisualStyles = false;
            DataGridViewExtra1.Font = new Font("Tahoma", 9.2F);
            DataGridViewExtra1.Location = new Point(0, 28);
            DataGridViewExtra1.Name = "DataGridViewExtra1";
            DataGridViewExtra1.RightToLeft = RightToLeft.Yes;
            rowHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeadersStyle.BackColor = Color.FromArgb(32, 81, 90);
            rowHeadersStyle.Font = new Font("Tahoma", 9.2F);
            rowHeadersStyle.ForeColor = Color.White;
            rowHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeadersStyle.WrapMode = DataGridViewTriState.True;
            DataGridViewExtra1.RowHeadersDefaultCellStyle = rowHeadersStyle;
            DataGridViewExtra1.RowHeadersWidth = 20;
            DataGridViewExtra1.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            DataGridViewExtra1.Size = new Size(884, 433);
            DataGridViewExtra1.TabIndex = 33;
            DataGridViewExtra1.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            DataGridViewExtra1.TotalRowFont = new Font("Tahoma", 9.2F);
            DataGridViewExtra1.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            DataGridViewExtra1.TotalRowHeight = 25;
            // 
            // BaseToolbar1
            // 
            BaseToolbar1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            BaseToolbar1.BackColor = Color.FromArgb(232, 240, 242);
            BaseToolbar1.Dock = DockStyle.Top;
            BaseToolbar1.Font = new Font("Tahoma", 9.2F);
            BaseToolbar1.ForeColor = Color.FromArgb(26, 46, 53);
            BaseToolbar1.Location = new Point(0, 0);
            BaseToolbar1.Margin = new Padding(0);
            BaseToolbar1.MinimumSize = new Size(310, 24);
            BaseToolbar1.Name = "BaseToolbar1";
            BaseToolbar1.Size = new Size(884, 28);
            BaseToolbar1.TabIndex = 34;
            // 
            // FrmProjectTurnover
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(884, 461);
            Controls.Add(DataGridViewExtra1);
            Controls.Add(BaseToolbar1);
            Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 178);
            MinimumFormSize = new Size(900, 500);
            MinimumSize = new Size(900, 500);
            Name = "FrmProjectTurnover";
            Text = "گردش حساب پروژه";
            ((System.ComponentModel.ISupportInitialize)DataGridViewExtra1).EndInit();
            ResumeLayout(false);
        }
    }
}
