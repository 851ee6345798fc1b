/*
 * Shows a ledger of every accounting line posted to one float account between two dates, with a
 * signed running balance on each row and the closing balance in the toolbar status. The
 * constructor seeds the date boxes from the session fiscal year, wires the toolbar and builds the
 * grid columns, then loads at once if an account id was passed in. Picking an account, changing a
 * date or pressing refresh all lead to LoadDataAsync. LoadDataAsync reads the date boxes, queries
 * the database and replaces _bindingList. The live search, exports and print actions then work
 * from the loaded rows or from the same date boxes and account id.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.acc.AccountigSelector;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Forms;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Modules.PrintModule.Utilities;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.App.Utilities.Theming;
using QuestPDF.Infrastructure;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.Reports.Acc
{
    public class FrmFloatAccountTurnover : BaseForm
    {
        /// <summary>
        /// Each load and the account-name lookup create and dispose their own short-lived context
        /// from this factory, so no context is shared across awaits.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly IReportService _reportService;
        /// <summary>
        /// Zero or less means no account is chosen; LoadDataAsync then clears the grid instead of
        /// querying.
        /// </summary>
        private long _floatAccountId;
        /// <summary>
        /// Only used to fill the from-date text box at startup; every later load and print reads
        /// the text box, not this field.
        /// </summary>
        private DateTime _fromDate;
        private DateTime? _toDate;
        /// <summary>
        /// Always holds the full, unfiltered result of the last load, so clearing the live search
        /// can restore every row.
        /// </summary>
        private SortableBindingList<FloatAccountReportViewModel> _bindingList;
        /// <summary>
        /// Points either at _bindingList or at a filtered copy of it; the grid binds to this
        /// source, never to the list directly.
        /// </summary>
        private BindingSource _bindingSource;
        /// <summary>
        /// Token source of the load now in progress, or null when idle. Each new load cancels the
        /// previous one, and ApplyLiveFilterAsync treats a live, uncancelled source as "load
        /// running".
        /// </summary>
        private CancellationTokenSource _loadCts;

        private IContainer components;

        private DataGridViewTotals dgrdTotals;
        private BaseToolbar BaseTopToolbarControl;

        public FrmFloatAccountTurnover(
            IDbContextFactory<DBContext> dbContextFactory,
            IReportService reportService,
            long floatAccountId = 0,
            DateTime? fromDate = null,
            DateTime? toDate = null)
        {
            InitializeComponent();

            this._dbContextFactory = dbContextFactory;
            this._reportService = reportService;

            _floatAccountId = floatAccountId;
            // Missing dates fall back to the current session's fiscal year bounds.
            _fromDate = fromDate ?? Session.Current.FiscalYearStartDate;
            _toDate = toDate ?? Session.Current.FiscalYearEndDate;

            _bindingList = new SortableBindingList<FloatAccountReportViewModel>();

            _bindingSource = new BindingSource
            {
                DataSource = _bindingList
            };

            // The order inside matters. Localization writes the date boxes before any load reads
            // them, and the grid columns exist before data is bound. The initial load only runs
            // when an account id was supplied.
            this.RunWithHiddenLoading(async () =>
            {
                ApplyLocalization();

                await AttachToolbarEventsAsync();

                ConfigureDataGridView();
                await ApplyPermissionsAsync();

                if (_floatAccountId > 0)
                {
                    await InitDataAsync();
                }
            });
        }

        /// <summary>
        /// Sets the window title and writes the start and end dates into the toolbar in Persian
        /// calendar form. LoadDataAsync later parses those same boxes back.
        /// </summary>
        private void ApplyLocalization()
        {
            Text = FormLanguage.Principal.FloatTurnoverForm.Title;

            BaseTopToolbarControl.TxtFromDate.Text = DateTimeHelper.ToPersianDate(_fromDate);
            BaseTopToolbarControl.TxtToDate.Text = DateTimeHelper.ToPersianDate(_toDate);
            BaseTopToolbarControl.LblStatus.Text = string.Empty;
        }

        /// <summary>
        /// Shows the PDF and Excel buttons only when the session's permission service grants the
        /// matching report keys.
        /// </summary>
        private async Task ApplyPermissionsAsync()
        {
            BaseTopToolbarControl.BtnToPDF.Visible = Session.PermissionService.Check(PermissionKeysConstants.Report0021);
            BaseTopToolbarControl.BtnToExcel.Visible = Session.PermissionService.Check(PermissionKeysConstants.Report0022);
        }

        /// <summary>
        /// Async handlers are passed to EventHandlerExtensions.RunSafe together with a log
        /// category. Synchronous ones such as the exports and Close are called directly.
        /// AutoHideUnusedButtonsAsync is awaited only after every subscription is in place.
        /// </summary>
        private async Task AttachToolbarEventsAsync()
        {
            BaseTopToolbarControl.FromDateClicked += (s, _) => OpenFromDatePicker();
            BaseTopToolbarControl.ToDateClicked += (s, _) => OpenToDatePicker();
            BaseTopToolbarControl.LiveSearchChanged += (s, _)
                => EventHandlerExtensions.RunSafe(ApplyLiveFilterAsync, LogCategories.ApplyLiveSearchFilter);
            BaseTopToolbarControl.RefreshClicked += (s, _)
                => EventHandlerExtensions.RunSafe(RefreshDataAsync, LogCategories.RefreshDataFormFloatTurnover);
            BaseTopToolbarControl.ToPDFClicked += (s, _) => ExportToPdf();
            BaseTopToolbarControl.ToExcelClicked += (s, _) => ExportToExcel();
            BaseTopToolbarControl.ExitClicked += (_, _) => Close();

            BaseTopToolbarControl.SelectPersonClicked += (s, _)
                => EventHandlerExtensions.RunSafe(SelectFloatAccountAsync, LogCategories.SelectFloatAccountInFloatTurnover);

            BaseTopToolbarControl.QuickPrintClicked += (s, _)
                => EventHandlerExtensions.RunSafe(ExecuteQuickPrintAsync, LogCategories.FloatTurnoverQuickPrint);

            BaseTopToolbarControl.PrintInTemplateClicked += (s, _)
                => EventHandlerExtensions.RunSafe(OpenPrintSelectorAsync, LogCategories.FloatTurnoverPrintInTemplate);

            await BaseTopToolbarControl.AutoHideUnusedButtonsAsync();
        }

        /// <summary>
        /// Filters the already loaded rows in memory without touching the database. It does nothing
        /// while a load is running (a non-null, uncancelled _loadCts), because that load applies
        /// the search text itself when it finishes.
        /// </summary>
        private async Task ApplyLiveFilterAsync()
        {
            if (_loadCts != null && !_loadCts.IsCancellationRequested)
                return;

            // Waits 300 ms before reading the box, so the text used is whatever the user has typed
            // by then.
            await Task.Delay(300);

            string searchText = BaseTopToolbarControl.TxtLiveSearch.Text.Trim();

            if (string.IsNullOrWhiteSpace(searchText))
            {
                if (!this.IsDisposed)
                {
                    // An empty search restores the full list as the grid source.
                    _bindingSource.DataSource = _bindingList;
                    _bindingSource.ResetBindings(false);
                }
                return;
            }

            // The filter always runs over the full _bindingList, so narrowing and then widening
            // the search works without a reload. Remain values are kept from the full-ledger
            // calculation and are not recomputed for the visible subset.
            var newFilteredList = _bindingList
                .Where(m => MatchesLiveSearch(m, searchText))
                .ToList();

            if (!this.IsDisposed)
            {
                _bindingSource.DataSource = new SortableBindingList<FloatAccountReportViewModel>(newFilteredList);
                _bindingSource.ResetBindings(false);
            }
        }

        /// <summary>
        /// A row matches if its document id (as text, case-sensitive) or its date contains the
        /// search text, or if its type or description contains it ignoring case. For example, "12"
        /// matches id 112 or a date containing "12". The opening-balance row has id 0, so a search
        /// for "0" also keeps it.
        /// </summary>
        private static bool MatchesLiveSearch(FloatAccountReportViewModel m, string searchText)
        {
            return m.DocumentId.ToString().Contains(searchText) ||
                m.DocumentType?.Contains(searchText, StringComparison.OrdinalIgnoreCase) == true ||
                m.Description?.Contains(searchText, StringComparison.OrdinalIgnoreCase) == true ||
                m.DocumentDate?.Contains(searchText) == true;
        }
        /// <summary>
        /// Columns are defined by hand with AutoGenerateColumns off, so only these nine columns
        /// appear. RemainAbsolute is never shown in the grid.
        /// </summary>
        private void ConfigureDataGridView()
        {
            // The id column is still added below so the search and print code can use it, but the
            // grid keeps it hidden.
            dgrdTotals.PermanentlyHiddenColumns.Add("DocumentId");

            dgrdTotals.ShowTotals = true;
            // The totals row sums only debit and credit; a sum of running balances would mean
            // nothing.
            dgrdTotals.ColumnsToSum.AddRange(["TotalDebit", "TotalCredit"]);

            dgrdTotals.Columns.Clear();
            dgrdTotals.AutoGenerateColumns = false;
            dgrdTotals.AllowUserToAddRows = false;
            dgrdTotals.ReadOnly = true;
            dgrdTotals.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgrdTotals.DataSource = _bindingSource;

            dgrdTotals.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "DocumentId",
                DataPropertyName = "DocumentId",
                HeaderText = FormLanguage.Principal.FloatTurnoverForm.DocumentId,
                Width = 60,
                SortMode = DataGridViewColumnSortMode.Automatic
            });

            dgrdTotals.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "DocNo",
                DataPropertyName = "DocNo",
                HeaderText = FormLanguage.Principal.FloatTurnoverForm.DocNo,
                Width = 70,
                SortMode = DataGridViewColumnSortMode.Automatic
            });

            dgrdTotals.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "DocumentType",
                DataPropertyName = "DocumentType",
                HeaderText = FormLanguage.Principal.FloatTurnoverForm.DocumentType,
                Width = 150,
                SortMode = DataGridViewColumnSortMode.Automatic
            });

            dgrdTotals.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "DocumentDate",
                DataPropertyName = "DocumentDate",
                HeaderText = FormLanguage.Principal.FloatTurnoverForm.DocumentDate,
                Width = 80,
                SortMode = DataGridViewColumnSortMode.Automatic
            });

            dgrdTotals.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Description",
                DataPropertyName = "Description",
                HeaderText = FormLanguage.Principal.FloatTurnoverForm.DocumentDescription,
                MinimumWidth = 350,
                SortMode = DataGridViewColumnSortMode.Automatic
            });

            dgrdTotals.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "TotalDebit",
                DataPropertyName = "TotalDebit",
                HeaderText = FormLanguage.Principal.FloatTurnoverForm.Debit,
                Width = 110,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    Format = Formats.Money,
                    Alignment = DataGridViewContentAlignment.MiddleLeft
                },
                SortMode = DataGridViewColumnSortMode.Automatic
            });

            dgrdTotals.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "TotalCredit",
                DataPropertyName = "TotalCredit",
                HeaderText = FormLanguage.Principal.FloatTurnoverForm.Credit,
                Width = 110,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    Format = Formats.Money,
                    Alignment = DataGridViewContentAlignment.MiddleLeft
                },
                SortMode = DataGridViewColumnSortMode.Automatic
            });

            // Signed running balance after this row. Positive means the account is a debtor,
            // negative means it is a creditor.
            dgrdTotals.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Remain",
                DataPropertyName = "Remain",
                HeaderText = FormLanguage.Principal.FloatTurnoverForm.Remain,
                Width = 110,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    Format = Formats.Money,
                    Alignment = DataGridViewContentAlignment.MiddleLeft
                },
                SortMode = DataGridViewColumnSortMode.Automatic
            });

            // Bound to the computed RemainType property, which is read-only and derived from
            // Remain.
            dgrdTotals.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "RemainType",
                DataPropertyName = "RemainType",
                HeaderText = FormLanguage.Principal.FloatTurnoverForm.RemainType,
                Width = 70,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    Alignment = DataGridViewContentAlignment.MiddleLeft,
                },
                SortMode = DataGridViewColumnSortMode.Automatic
            });
        }

        /// <summary>
        /// One grid row: either a single posting line of a document, or the synthetic
        /// opening-balance row. Remain is filled by LoadDataAsync as it walks the rows in order.
        /// </summary>
        private class FloatAccountReportViewModel
        {
            [DisplayName("شناسه سند")]
            public long DocumentId { get; set; }

            [DisplayName("شماره سند")]
            public string? DocNo { get; set; }

            [DisplayName("نوع سند")]
            public string? DocumentType { get; set; }

            [DisplayName("تاریخ سند")]
            public string DocumentDate { get; set; }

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
                // Chooses the label by the sign of Remain: above zero gives Debitor, below zero
                // gives Creditor, and exactly zero gives the neutral label.
                get
                {
                    if (Remain > 0) return FormLanguage.Principal.FloatTurnoverForm.Debitor;
                    if (Remain < 0) return FormLanguage.Principal.FloatTurnoverForm.Creditor;
                    return FormLanguage.Principal.FloatTurnoverForm.NoDebitorAndCreditor;
                }
            }

            [DisplayName("مانده حساب")]
            [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
            public decimal RemainAbsolute => Math.Abs(Remain);
        }

        /// <summary>
        /// The select button is disabled for the whole dialog and reload, so a second click cannot
        /// open another selector. The finally block turns it back on even if loading throws.
        /// </summary>
        private async Task SelectFloatAccountAsync()
        {
            BaseTopToolbarControl.BtnSelectPerson.Enabled = false;

            try
            {
                await using var dbContext = _dbContextFactory.CreateDbContext();
                using var adder = new FrmFloatAccountSelector(_dbContextFactory);

                var result = await FormDialogHelper.ShowDialogAsync(adder, this);

                // Only an OK result changes the account, updates the toolbar label and reloads;
                // cancelling leaves the current report as it is.
                if (result == DialogResult.OK)
                {
                    _floatAccountId = adder.SelectedId;

                    if (!this.IsDisposed)
                        BaseTopToolbarControl.TxtSelectedFloatAccountName.Text = $"{adder.SelectedCode} - {adder.SelectedTitle}";

                    await LoadDataAsync();
                }
            }
            catch (Exception ex)
            {
                if (!this.IsDisposed)
                    CustomMessageBox.Show($"{FormLanguage.Principal.FloatTurnoverForm.SelectingPersonError}\n{ex.Message}",
                        FormLanguage.Principal.ErrorMessage,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (!this.IsDisposed)
                    BaseTopToolbarControl.BtnSelectPerson.Enabled = true;
            }
        }

        /// <summary>
        /// Builds the ledger for _floatAccountId within the dates typed in the toolbar. First it
        /// sums everything posted before the start date as the opening balance. Then it fetches the
        /// account's lines in the range, ordered by date and document number, and adds each line's
        /// debit minus credit to a running balance. The rows are bound with any live-search text
        /// applied, and the final balance goes into the status label.
        /// </summary>
        private async Task LoadDataAsync()
        {
            // With no account chosen, it installs a fresh empty list and returns before any token
            // source is created, so the finally block below does not run.
            if (_floatAccountId <= 0)
            {
                _bindingList = new SortableBindingList<FloatAccountReportViewModel>();

                if (!this.IsDisposed)
                {
                    _bindingSource.DataSource = null;
                    _bindingSource.DataSource = _bindingList;
                    BaseTopToolbarControl.LblStatus.Text = string.Empty;
                }
                return;
            }

            // Starting a new load cancels any load still running; that load stops at its next
            // token check and exits quietly through the OperationCanceledException catch.
            _loadCts?.Cancel();

            var currentCts = new CancellationTokenSource();
            _loadCts = currentCts;
            CancellationToken token = currentCts.Token;

            FrmMain.ShowMarqueeProgress(true);

            if (!this.IsDisposed)
            {
                dgrdTotals.Enabled = false;
                // Detaches the grid from its data while loading so stale rows are not shown next
                // to the "reading" status.
                _bindingSource.DataSource = null;
                BaseTopToolbarControl.LblStatus.Text = FormLanguage.Principal.FloatTurnoverForm.ReadingData;
            }

            try
            {
                // Yields once so the disabled grid and status text can appear before the database
                // work begins.
                await Task.Yield();

                await using var dbContext = await _dbContextFactory.CreateDbContextAsync(token);

                // Only checks that the account exists; if it does not, the user is told and the
                // load ends, and the finally block still restores the grid and progress bar.
                var floatAccount = await dbContext.FloatAccounts
                    .AsNoTracking()
                    .Where(m => m.Id == _floatAccountId)
                    .Select(m => new
                    {
                        m.Id,
                        m.Code,
                        m.Name,
                        m.FloatAccountTypeId,
                        PersonName = m.Person != null ? m.Person.Name : FormLanguage.Principal.FloatTurnoverForm.LegalPersons
                    })
                    .FirstOrDefaultAsync(token);

                if (floatAccount == null)
                {
                    if (!this.IsDisposed)
                        CustomMessageBox.Show(FormLanguage.Principal.FloatTurnoverForm.FloatAccountNotFounded,
                            FormLanguage.Principal.ErrorMessage,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                DateTime? fromDate = null;
                DateTime? toDate = null;
                bool hasDateFilter = false;

                // A box whose text does not parse as a Persian date leaves that side of the range
                // open. With both unparsable the whole history is loaded with an opening balance
                // of zero.
                if (DateTimeHelper.TryParsePersianDateToGregorian(BaseTopToolbarControl.TxtFromDate.Text, out DateTime parsedFromDate))
                {
                    fromDate = parsedFromDate;
                    hasDateFilter = true;
                }
                if (DateTimeHelper.TryParsePersianDateToGregorian(BaseTopToolbarControl.TxtToDate.Text, out DateTime parsedToDate))
                {
                    toDate = parsedToDate;
                    hasDateFilter = true;
                }

                token.ThrowIfCancellationRequested();

                decimal priorRemain = 0;
                if (fromDate != null)
                {
                    // Opening balance is the sum of debit minus credit of every line on this
                    // account dated before the start date. The cast to decimal? makes an empty set
                    // give null instead of throwing, and ?? turns that into 0.
                    priorRemain = await dbContext.AccDocDetails
                        .AsNoTracking()
                        .Where(m => m.FloatAccountId == _floatAccountId && m.AccDoc.DocDate < fromDate.Value)
                        .SumAsync(m => (decimal?)(m.Debit - m.Credit), token) ?? 0;
                }

                token.ThrowIfCancellationRequested();

                // Joins documents to their detail lines, giving one row per line on this account.
                // A document with two lines on the account therefore appears twice. A blank
                // document description is replaced by a space followed by the document type name.
                var query = dbContext.AccDocs
                    .Join(dbContext.AccDocDetails,
                        accDoc => accDoc.Id,
                        accDetail => accDetail.AccDocId,
                        (accDoc, accDetail) => new { accDoc, accDetail })
                    .Where(m => m.accDetail.FloatAccountId == _floatAccountId)
                    .Select(m => new
                    {
                        DocumentId = m.accDoc.Id,
                        DocNo = m.accDoc.DocNo,
                        DocumentType = m.accDoc.AccDocType.Name,
                        AccDocNumber = m.accDoc.DocNo,
                        AccDocDate = m.accDoc.DocDate,
                        AccDocDescription =
                            string.IsNullOrWhiteSpace(m.accDoc.Description)
                                ? " " + m.accDoc.AccDocType.Name
                                : m.accDoc.Description,
                        Debit = m.accDetail.Debit,
                        Credit = m.accDetail.Credit
                    });

                if (fromDate != null)
                    query = query.Where(m => m.AccDocDate >= fromDate.Value);

                if (toDate != null)
                    query = query.Where(m => m.AccDocDate <= toDate.Value);

                // Any text already in the live-search box is applied to the loaded rows after the
                // running balance is computed, so every row still counts toward Remain.
                string liveFilterText = BaseTopToolbarControl.TxtLiveSearch.Text.Trim();

                // Date then document number is the order in which the running balance builds up,
                // so changing this sort changes every Remain value.
                var records = await query
                    .OrderBy(m => m.AccDocDate)
                    .ThenBy(m => m.AccDocNumber)
                    .ToListAsync(token);

                token.ThrowIfCancellationRequested();

                // The form may have closed during the query; nothing is bound to a disposed form.
                if (this.IsDisposed)
                    return;

                FrmMain.SetProgressStatus($"{FormLanguage.Principal.FloatTurnoverForm.Count}{records.Count}");

                var fullList = new List<FloatAccountReportViewModel>(records.Count + 1);

                // The opening-balance row is added only when a start date parsed and the earlier
                // lines do not net to zero. It carries the balance with zero debit and credit, so
                // it does not affect the totals row.
                if (hasDateFilter && fromDate != null && priorRemain != 0)
                {
                    fullList.Add(new FloatAccountReportViewModel
                    {
                        DocumentId = 0,
                        DocumentType = "——",
                        DocumentDate = DateTimeHelper.ToPersianDate(fromDate.Value),
                        Description = FormLanguage.Principal.FloatTurnoverForm.StartRemain,
                        TotalDebit = 0,
                        TotalCredit = 0,
                        Remain = priorRemain
                    });
                }

                // Worked example: an opening balance of 500, then a line with debit 200 gives
                // Remain 700. A following line with credit 1000 gives -300, which RemainType shows
                // as Creditor.
                decimal runningRemain = priorRemain;
                foreach (var item in records)
                {
                    token.ThrowIfCancellationRequested();
                    runningRemain += (item.Debit - item.Credit);

                    fullList.Add(new FloatAccountReportViewModel
                    {
                        DocNo = item.DocNo,
                        DocumentId = item.DocumentId,
                        DocumentType = item.DocumentType,
                        DocumentDate = DateTimeHelper.ToPersianDate(item.AccDocDate),
                        Description = item.AccDocDescription,
                        TotalDebit = item.Debit,
                        TotalCredit = item.Credit,
                        Remain = runningRemain
                    });
                }

                token.ThrowIfCancellationRequested();

                if (!this.IsDisposed)
                {
                    _bindingList = new SortableBindingList<FloatAccountReportViewModel>(fullList);
                    if (!this.IsDisposed)
                    {
                        // Search text captured before the query is applied to the fresh rows here,
                        // because ApplyLiveFilterAsync skipped while this load was running.
                        _bindingSource.DataSource = string.IsNullOrEmpty(liveFilterText)
                            ? _bindingList
                            : new SortableBindingList<FloatAccountReportViewModel>(_bindingList
                                .Where(m => MatchesLiveSearch(m, liveFilterText))
                                .ToList());
                        _bindingSource.ResetBindings(false);
                        dgrdTotals.ClearSelection();
                    }

                    if (fullList.Count > 0)
                    {
                        // The last row holds the closing balance. For example, -300 is shown as
                        // 300 with the creditor label, and exactly zero gets the neutral status
                        // text.
                        var finalRemain = fullList.Last().Remain;
                        if (finalRemain != 0)
                            BaseTopToolbarControl.LblStatus.Text = $"🔹 {FormLanguage.Principal.FloatTurnoverForm.RemainStatus}{Math.Abs(finalRemain).ToString(Formats.Money)} {(finalRemain > 0 ? FormLanguage.Principal.FloatTurnoverForm.Debitor : FormLanguage.Principal.FloatTurnoverForm.Creditor)}";
                        else
                            BaseTopToolbarControl.LblStatus.Text = FormLanguage.Principal.FloatTurnoverForm.NoDebitorAndCreditorStatus;
                    }
                    else
                    {
                        BaseTopToolbarControl.LblStatus.Text = string.Empty;
                    }

                    if (!this.IsDisposed)
                        ThemeManager.SetupAlternatingRows(dgrdTotals, CurrentTheme);
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, FormLanguage.Principal.FloatTurnoverForm.ErrorInGettingSalesAndPurchasesList);

                if (!this.IsDisposed)
                    CustomMessageBox.Show(FormLanguage.Principal.FloatTurnoverForm.ErrorInGettingDataMessage + ex.Message,
                        FormLanguage.Principal.ErrorMessage,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Only the load that is still current clears _loadCts, re-enables the grid and
                // stops the marquee. A load overtaken by a newer one leaves those to the newer
                // load, so the grid stays disabled until the latest data arrives. Every load still
                // disposes its own token source.
                if (ReferenceEquals(_loadCts, currentCts))
                {
                    _loadCts = null;

                    if (!this.IsDisposed)
                        dgrdTotals.Enabled = true;

                    FrmMain.ShowMarqueeProgress(false);
                }
                currentCts.Dispose();
            }
        }

        /// <summary>
        /// Sets the QuestPDF license type on every call before handing the grid to the export
        /// helper. The title is the report name followed by the selected account's label text.
        /// </summary>
        private void ExportToPdf()
        {
            try
            {
                QuestPDF.Settings.License = LicenseType.Professional;
                QuestPdfExportHelper.ExportToPdf(
                    dgrdTotals,
                    $"{FormLanguage.Principal.FloatTurnoverForm.FloatTurnoverReport}{BaseTopToolbarControl.TxtSelectedFloatAccountName.Text}",
                    true);
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show(FormLanguage.Principal.FloatTurnoverForm.ErrorInSavingTheReport + ex.Message);
            }
        }

        private void ExportToExcel()
        {
            try
            {
                // An empty grid gets a warning and no file.
                if (dgrdTotals.Rows.Count == 0)
                {
                    CustomMessageBox.Show(FormLanguage.Principal.FloatTurnoverForm.NoData, FormLanguage.Principal.Information,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // The file name starts with today's Persian date, with slashes replaced by hyphens
                // because slashes are not allowed in Windows file names.
                var fileName = DateTimeHelper.GetCurrentPersianDate().Replace("/", "-").Trim() + FormLanguage.Principal.FloatTurnoverForm.FloatTurnoverFileName;

                ExcelExportHelper.ExportToExcel(dgrdTotals, fileName + ".xlsx", fileName);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show(FormLanguage.Principal.FloatTurnoverForm.SaveingInExcelError + ex.Message, FormLanguage.Principal.ErrorMessage, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Startup path when an account id was passed in: it fills the toolbar label with code and
        /// name, then runs the normal load. Any failure is shown to the user and logged.
        /// </summary>
        private async Task InitDataAsync()
        {
            try
            {
                using var dbContext = await _dbContextFactory.CreateDbContextAsync();

                var floatAccount = await dbContext.FloatAccounts
                    .Where(m => m.Id == _floatAccountId)
                    .Select(m => new
                    {
                        m.Code,
                        m.Name
                    })
                    .FirstOrDefaultAsync();

                // If the id matches no account the label stays empty, and LoadDataAsync then
                // reports the missing account itself.
                if (floatAccount != null && !this.IsDisposed)
                    BaseTopToolbarControl.TxtSelectedFloatAccountName.Text = $"{floatAccount.Code} - {floatAccount.Name}";

                await LoadDataAsync();
            }
            catch (Exception ex)
            {
                if (!this.IsDisposed)
                    CustomMessageBox.Show(FormLanguage.Principal.FloatTurnoverForm.LoadingFloatAccountError + ex.Message,
                        FormLanguage.Principal.ErrorMessage,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);

                AppLogger.LogError(ex);
            }
        }

        /// <summary>
        /// Clears the search box first so the reloaded report is not filtered by old text.
        /// </summary>
        private async Task RefreshDataAsync()
        {
            BaseTopToolbarControl.TxtLiveSearch.Clear();
            await LoadDataAsync();
        }

        /// <summary>
        /// Opens the Persian date picker under the from-date box, starting at its current text; the
        /// chosen date is handled by SetFromDateText.
        /// </summary>
        private void OpenFromDatePicker()
        {
            string? currentDate = BaseTopToolbarControl.TxtFromDate.Text;

            FrmPersianDatePicker.ShowDatePicker(
                control: BaseTopToolbarControl.TxtFromDate,
                onDateSelected: m => SetFromDateText(m),
                parentForm: this,
                belowControl: true,
                padding: 10,
                initialDate: currentDate
            );
        }

        /// <summary>
        /// Writes the chosen date and reloads. RunSafe is used because this callback is synchronous
        /// and cannot await the load.
        /// </summary>
        private void SetFromDateText(string selectedDate)
        {
            BaseTopToolbarControl.TxtFromDate.Text = selectedDate;
            EventHandlerExtensions.RunSafe(LoadDataAsync, LogCategories.LoadData);
        }

        /// <summary>
        /// Same as the from-date picker, for the end of the range.
        /// </summary>
        private void OpenToDatePicker()
        {
            string? currentDate = BaseTopToolbarControl.TxtToDate.Text;

            FrmPersianDatePicker.ShowDatePicker(
                control: BaseTopToolbarControl.TxtToDate,
                onDateSelected: m => SetToDateText(m),
                parentForm: this,
                belowControl: true,
                padding: 10,
                initialDate: currentDate
            );
        }

        /// <summary>
        /// Writes the chosen end date and reloads through RunSafe.
        /// </summary>
        private void SetToDateText(string selectedDate)
        {
            BaseTopToolbarControl.TxtToDate.Text = selectedDate;
            EventHandlerExtensions.RunSafe(LoadDataAsync, LogCategories.LoadData);
        }

        /// <summary>
        /// Parses the date boxes the same way LoadDataAsync does, where unparsable text means no
        /// bound. It then passes the form's Name as the report key together with the account id to
        /// the report service, inside ReportPrinter.ShowAsync.
        /// </summary>
        private async Task ExecuteQuickPrintAsync()
        {
            string fromDateStr = BaseTopToolbarControl.TxtFromDate.Text;
            string toDateStr = BaseTopToolbarControl.TxtToDate.Text;

            DateTime? fromDate = null;
            DateTime? toDate = null;

            if (DateTimeHelper.TryParsePersianDateToGregorian(fromDateStr, out DateTime from))
                fromDate = from;

            if (DateTimeHelper.TryParsePersianDateToGregorian(toDateStr, out DateTime to))
                toDate = to;

            await ReportPrinter.ShowAsync(
                async () => await _reportService.GetReportAsync(
                    this.Name,
                    _floatAccountId,
                    fromDate: fromDate,
                    toDate: toDate),
                FormLanguage.Principal.PrintModule.SaveReportFilterValueTitle);
        }

        /// <summary>
        /// Fetches the report data up front with the same key, account and dates. It stops with a
        /// not-found message when the result or its header is null; otherwise it opens the template
        /// selector modally with that data.
        /// </summary>
        private async Task OpenPrintSelectorAsync()
        {
            string fromDateStr = BaseTopToolbarControl.TxtFromDate.Text;
            string toDateStr = BaseTopToolbarControl.TxtToDate.Text;

            DateTime? fromDate = null;
            DateTime? toDate = null;

            if (DateTimeHelper.TryParsePersianDateToGregorian(fromDateStr, out DateTime from))
                fromDate = from;

            if (DateTimeHelper.TryParsePersianDateToGregorian(toDateStr, out DateTime to))
                toDate = to;

            var reportResult = await _reportService.GetReportDataAsync(
                this.Name,
                _floatAccountId,
                fromDate,
                toDate);

            if (reportResult is null || reportResult.Header is null)
            {
                CustomMessageBox.Show(FormLanguage.Principal.MessageBox.NotFoundData, FormLanguage.Principal.ErrorMessage, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            var printForm = new FrmPrintSelector(
                _reportService,
                _dbContextFactory,
                this.Name,
                FormLanguage.Principal.FloatTurnoverForm.Title,
                reportResult,
                _floatAccountId);

            await FormDialogHelper.ShowDialogAsync(printForm, this);
        }

        /// <summary>
        /// Cancels any running load so it stops at its next token check instead of binding to a
        /// closing form. Any exception from Cancel is swallowed so closing always proceeds.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try { _loadCts?.Cancel(); } catch { }
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Disposes the designer component container when it exists, then lets the base form
        /// release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components is not null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The grid is added before the toolbar; because WinForms docks controls
        /// in reverse order of addition, the toolbar takes the top strip and the grid fills the
        /// rest.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            dgrdTotals = new DataGridViewTotals();
            BaseTopToolbarControl = new BaseToolbar();
            ((ISupportInitialize)dgrdTotals).BeginInit();
            SuspendLayout();
            // 
            // dgrdTotals
            // 
            dgrdTotals.AllowUserToOrderColumns = true;
            dgrdTotals.BackgroundColor = Color.FromArgb(127, 179, 201);
            dgrdTotals.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle1.Font = new Font(Fonts.IranSans, 10F, FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = Color.White;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            dgrdTotals.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dgrdTotals.ColumnHeadersHeight = 32;
            dgrdTotals.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new Font(Fonts.IranYekan, 9.2F);
            dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = Color.SteelBlue;
            dataGridViewCellStyle2.SelectionForeColor = Color.White;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            dgrdTotals.DefaultCellStyle = dataGridViewCellStyle2;
            dgrdTotals.Dock = DockStyle.Fill;
            dgrdTotals.EnableHeadersVisualStyles = false;
            dgrdTotals.Font = new Font(Fonts.IranYekan, 9.2F);
            dgrdTotals.Location = new Point(0, 28);
            dgrdTotals.Name = "dgrdTotals";
            dgrdTotals.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle3.Font = new Font(Fonts.IranYekan, 9.2F);
            dataGridViewCellStyle3.ForeColor = Color.White;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            dgrdTotals.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            dgrdTotals.RowHeadersWidth = 20;
            dgrdTotals.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dgrdTotals.Size = new Size(884, 433);
            dgrdTotals.TabIndex = 33;
            dgrdTotals.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            dgrdTotals.TotalRowFont = new Font(Fonts.IranYekan, 9.2F);
            dgrdTotals.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            dgrdTotals.TotalRowHeight = 25;
            // 
            // BaseTopToolbarControl
            // 
            BaseTopToolbarControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            BaseTopToolbarControl.BackColor = Color.FromArgb(232, 240, 242);
            BaseTopToolbarControl.Dock = DockStyle.Top;
            BaseTopToolbarControl.Font = new Font(Fonts.IranYekan, 9.2F);
            BaseTopToolbarControl.ForeColor = Color.FromArgb(26, 46, 53);
            BaseTopToolbarControl.Location = new Point(0, 0);
            BaseTopToolbarControl.Margin = new Padding(0);
            BaseTopToolbarControl.MinimumSize = new Size(310, 24);
            BaseTopToolbarControl.Name = "BaseTopToolbarControl";
            BaseTopToolbarControl.Size = new Size(884, 28);
            BaseTopToolbarControl.TabIndex = 34;
            // 
            // FrmFloatAccountTurnover
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(884, 461);
            Controls.Add(dgrdTotals);
            Controls.Add(BaseTopToolbarControl);
            Font = new Font(Fonts.IranYekan, 9.2F, FontStyle.Regular, GraphicsUnit.Point, 178);
            MinimumFormSize = new Size(900, 500);
            MinimumSize = new Size(900, 500);
            Name = "FrmFloatAccountTurnover";
            Text = "گردش حساب تفصیلی";
            ((ISupportInitialize)dgrdTotals).EndInit();
            ResumeLayout(false);
        }
    }
}
