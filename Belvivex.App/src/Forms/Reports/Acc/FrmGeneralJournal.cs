/*
 * Builds a general journal report from posted accounting documents and shows it in a grid that
 * totals the Debit and Credit columns. The constructor wires the toolbar and fills its combos. The
 * Load handler builds the grid columns and starts the first LoadGeneralJournalAsync. That method
 * reads the date range, account level and date period from the toolbar and picks one of three
 * BuildGeneralJournalReportLazyAsync overloads: plain document lines, per-account totals at one
 * chart level, or per-period totals. Results are bound through a SortableBindingList and a
 * BindingSource. Live search filters the last loaded list in memory, and the shared
 * CancellationTokenSource lets a new load or closing the form cancel a load in progress.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Belvivex.App.Controls;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using QuestPDF.Infrastructure;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Forms.Reports.Acc
{
    /// <summary>
    /// The form owns both controls created in InitializeComponent and keeps the last report rows in
    /// memory between loads, so searches and exports never query the database themselves.
    /// </summary>
    public class FrmGeneralJournal : BaseForm
    {
        /// <summary>
        /// Each load asks this factory for a new context and disposes it when the load ends, so no
        /// context lives across loads.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly IReportService _reportService;
        /// <summary>
        /// Created by a field initializer, so it already exists when InitializeComponent reads it
        /// for the form title. The combo items are also compared against its strings later, so the
        /// texts added and the texts matched must come from the same keys.
        /// </summary>
        private readonly GeneralJournalTexts _localizer = new GeneralJournalTexts();
        /// <summary>
        /// Holds the complete, unfiltered result of the latest load; live search always filters
        /// from this list, and each load replaces it with a new instance.
        /// </summary>
        private SortableBindingList<GeneralJournalViewModel> _documentSource;
        /// <summary>
        /// The grid stays bound to this one BindingSource; only its DataSource is swapped, so the
        /// columns built in SetupGrid survive every reload and every filter.
        /// </summary>
        private readonly BindingSource _documentBindingSource;
        /// <summary>
        /// Non-null only while a load owns it. ApplyLiveSearchAsync reads it to skip filtering
        /// during a load, and only the load that created it may set it back to null.
        /// </summary>
        private CancellationTokenSource? _cts;

        private System.ComponentModel.IContainer? components = null;
        private DataGridViewTotals grdResult;
        private BaseToolbar toolbaseBtns;

        public FrmGeneralJournal(IDbContextFactory<DBContext> dbContextFactory, IReportService reportService)
        {
            // Must run first, because every later step touches toolbaseBtns or grdResult, which
            // are created here.
            InitializeComponent();

            _dbContextFactory = dbContextFactory;
            _reportService = reportService;
            _documentSource = new SortableBindingList<GeneralJournalViewModel>();
            _documentBindingSource = new BindingSource { DataSource = _documentSource };

            // Toolbar wiring, authorization and combo filling start here in the constructor,
            // before the Load event, so the toolbar is set up by the time OnFormLoad binds the
            // grid.
            this.RunWithHiddenLoading(
                async () => await InitializeResources(),_localizer["M_LblFormLoading"]
            );

            Load += OnFormLoad;
        }

        private void OnFormLoad(object? sender, EventArgs e)
        {
            try
            {
                // Columns must exist before the first load binds data, because AutoGenerateColumns
                // is turned off.
                SetupGrid();
                // LoadGeneralJournalAsync catches and reports its own failures, so the catch below
                // mainly covers errors from SetupGrid.
                EventHandlerExtensions.RunSafe(
                 async () =>
                 {
                     await LoadGeneralJournalAsync();
                 }
                , _localizer["M_AppName"]);                
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(
                        _localizer["M_MsgLoadCurrencyFailed"] + ex.Message,
                        _localizer["M_Error"],
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }

        private async Task InitializeResources()
        {
            this.Text = _localizer["M_LblFormLoading"];
            await InitToolbar();

            // Runs after InitToolbar has finished, including the toolbar's automatic hiding, so
            // these two visibility settings are the last ones applied to the export buttons during
            // setup.
            ApplyAuthorization();
        }

        private void ApplyAuthorization()
        {
            // Each export button is shown only when the permission check passes for the component
            // name read from the localizer.
            toolbaseBtns.BtnToPDF.Visible = PermissionService.Check(_localizer["Component_FrmGeneralLedger_ExportReport"]);
            toolbaseBtns.BtnToExcel.Visible = PermissionService.Check(_localizer["Component_FrmGeneralLedger_ExportExcel"]);
        }

        private async Task InitToolbar()
        {

            // Every handler that reloads data ends in LoadGeneralJournalAsync, which cancels any
            // earlier load before starting, so rapid changes leave only the newest load running.
            toolbaseBtns.FromDateClicked += (_, _) => ShowFromDataPicker();
            toolbaseBtns.ToDateClicked += (_, _) => ShowToDataPicker();
            toolbaseBtns.LiveSearchChanged += (_, _) => EventHandlerExtensions.RunSafe(
                async () => { await ApplyLiveSearchAsync(); }
            , _localizer["M_LblLiveSearch"]);
            toolbaseBtns.RefreshClicked += (_, _) => EventHandlerExtensions.RunSafe(
                async () => { await ClearLiveSearch(); }
            , _localizer["M_LblReloadReport"]);
            toolbaseBtns.AccountTurnoverClicked += (_, _) => EventHandlerExtensions.RunSafe(
                async () => { await ShowAccountTurnover(); }
            , _localizer["M_LblAccountTurnover"]);
            toolbaseBtns.ToPDFClicked += (_, _) => ExportToPDF();
            toolbaseBtns.ToExcelClicked += (_, _) => ExportToExcel();
            toolbaseBtns.ExitClicked += (_, _) => Close();
            // Changing the level or the date period rebuilds the report from the database, because
            // the choice decides which builder overload runs.
            toolbaseBtns.CmbLevelIndexChanged += (_, _) => EventHandlerExtensions.RunSafe(
                async () => { await LoadGeneralJournalAsync(); }
            , _localizer["M_LblLoadGeneralJournal"]);
            toolbaseBtns.CmbLevel.Width = 130;
            toolbaseBtns.CmbDatePeriodIndexChanged += (_, _) => EventHandlerExtensions.RunSafe(
                async () => { await LoadGeneralJournalAsync(); }
            , _localizer["M_LblLoadGeneralJournal"]);

            await toolbaseBtns.AutoHideUnusedButtonsAsync();

            // The default range is the current session's fiscal year, written as Persian date
            // text; GetSafeDateRange parses this text back into Gregorian dates for each query.
            toolbaseBtns.TxtFromDate.Text = DateTimeHelper.ToPersianDate(Belvivex.App.Dtos.Session.Current.FiscalYearStartDate);
            toolbaseBtns.TxtToDate.Text = DateTimeHelper.ToPersianDate(Belvivex.App.Dtos.Session.Current.FiscalYearEndDate);
            toolbaseBtns.LblStatus.Text = string.Empty;

            // Filled after the handlers above are attached; both fill methods end by selecting
            // index 0, the "all" entry.
            FillCmbLevel();
            FillCmbDatePeriod();
        }

        private void SetupGrid()
        {
            // The totals row sums columns by name, so "Debit" and "Credit" here must match the
            // names given to AddAmountColumn below.
            grdResult.ShowTotals = true;
            grdResult.ColumnsToSum.AddRange(new[] { "Debit", "Credit" });
            // Clearing the columns and disabling auto-generation means only the columns added
            // below appear, each bound to a view model property through DataPropertyName.
            grdResult.Columns.Clear();
            grdResult.AutoGenerateColumns = false;
            grdResult.AllowUserToAddRows = false;
            grdResult.ReadOnly = true;
            grdResult.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grdResult.DataSource = _documentBindingSource;

            // RowNumber is the only fixed column: centered, read-only and not sortable, because
            // the number is reassigned after each load or filter.
            AddTextColumn("RowNumber", "ردیف", 50, true);
            AddTextColumn("DocDate", "تاریخ", 80, false);
            AddTextColumn("DocNo", "شماره سند", 70, false);
            AddTextColumn("DocDescription", "شرح سند", 250, false);
            AddTextColumn("AccountCode", "کد حساب", 70, false);
            AddTextColumn("AccountName", "نام حساب", 250, false);
            AddTextColumn("DetailDescription", "شرح", 200, false);
            AddAmountColumn("Debit", "بدهکار", 110);
            AddAmountColumn("Credit", "بستانکار", 110);
        }

        /// <summary>
        /// Uses the same string for Name and DataPropertyName, so name must be a
        /// GeneralJournalViewModel property. isFixed switches on read-only, center alignment and no
        /// sorting together.
        /// </summary>
        private void AddTextColumn(string name, string header, int width, bool isFixed = false)
        {
            grdResult.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = name,
                DataPropertyName = name,
                HeaderText = header,
                Width = width,
                ReadOnly = isFixed,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    Alignment = isFixed ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleLeft
                },
                SortMode = isFixed ? DataGridViewColumnSortMode.NotSortable : DataGridViewColumnSortMode.Automatic
            });
        }

        /// <summary>
        /// The "N0" format shows amounts with the current culture's group separators and no
        /// decimals, for example 1234567.8 shows as 1,234,568.
        /// </summary>
        private void AddAmountColumn(string name, string header, int width)
        {
            grdResult.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = name,
                DataPropertyName = name,
                HeaderText = header,
                Width = width,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    Format = "N0",
                    Alignment = DataGridViewContentAlignment.MiddleLeft
                },
                SortMode = DataGridViewColumnSortMode.Automatic
            });
        }

        /// <summary>
        /// Puts the "all levels" entry first, then one entry per AccountLevel value up to 3, as the
        /// two-digit number, a hyphen and the name, for example value 2 becomes "02- " followed by
        /// its name. GetSelectedAccountLevel reads the leading digits back, so the text must keep
        /// starting with digits and a hyphen. Any exception is only logged.
        /// </summary>
        private void FillCmbLevel()
        {
            try
            {
                toolbaseBtns.CmbLevel.Items.Clear();
                toolbaseBtns.CmbLevel.Items.Add(_localizer["M_LblAllLevel"]);

                var enumItems = AppEnumHelper.GetEnumItems<AppEnums.AccountLevel>();

                // Only levels 1 to 3 are offered, the same range LoadGeneralJournalAsync accepts
                // before it uses the per-level builder.
                var coaEnums = enumItems
                    .Where(x => (int)x.Value <= 3)
                    .ToList();

                foreach (var item in coaEnums)
                {
                    // ساخت متن نمایش: "شماره سطح- نام سطح" مثل: "01- کل"
                    string displayText = ((int)item.Value).ToString("00") + "- " + item.Name;
                    toolbaseBtns.CmbLevel.Items.Add(displayText);
                }

                toolbaseBtns.CmbLevel.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
            }
        }

        /// <summary>
        /// GetSelectedDatePeriod matches the selected text against these same localized strings:
        /// M_LblDate maps to Month, M_LblMon to Season, M_LblYear to Year, and M_LblAll or anything
        /// else to None.
        /// </summary>
        private void FillCmbDatePeriod()
        {
            try
            {
                toolbaseBtns.CmbDatePeriod.Items.Clear();
                toolbaseBtns.CmbDatePeriod.Items.Add(_localizer["M_LblAll"]);
                toolbaseBtns.CmbDatePeriod.Items.Add(_localizer["M_LblDate"]);
                toolbaseBtns.CmbDatePeriod.Items.Add(_localizer["M_LblMon"]);
                toolbaseBtns.CmbDatePeriod.Items.Add(_localizer["M_LblYear"]);
                toolbaseBtns.CmbDatePeriod.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
            }
        }

        /// <summary>
        /// Plain journal: one row per document line with a non-zero debit or credit, taken from
        /// documents with RecordStatusTypeId 1 and a DocDate inside the inclusive bounds. A null
        /// bound is not applied. Rows come ordered by document date, number and id, and the whole
        /// chain runs as a single query.
        /// </summary>
        private async Task<List<GeneralJournalViewModel>> BuildGeneralJournalReportLazyAsync(DBContext ctx,
            DateTime? fromDate, DateTime? toDate, CancellationToken ct)
        {
            var journalLinesDetailsQuery = ctx.AccDocs
                .AsNoTracking()
                .Where(d => d.RecordStatusTypeId == 1);

            if (fromDate.HasValue)
                journalLinesDetailsQuery = journalLinesDetailsQuery.Where(d => d.DocDate >= fromDate.Value);

            if (toDate.HasValue)
                journalLinesDetailsQuery = journalLinesDetailsQuery.Where(d => d.DocDate <= toDate.Value);

            // Sorting is applied to the documents before SelectMany flattens them into lines, so
            // all lines of one document stay together in the result.
            var journalLinesQuery = journalLinesDetailsQuery
                .OrderBy(d => d.DocDate)
                .ThenBy(d => d.DocNo)
                .ThenBy(d => d.Id)
                .SelectMany(d => d.AccDocDetails, (doc, line) => new
                {
                    // هویت سند (بدون تجمیع)
                    DocId = doc.Id,
                    DocDate = doc.DocDate,
                    DocNo = doc.DocNo,
                    DocDescription = doc.Description,
                    IsAutoIssued = doc.IsAutoIssued,

                    // جزئیات شماره خطوط
                    LineDebit = line.Debit,
                    LineCredit = line.Credit,
                    LineSortIndex = line.SortIndex,
                    LineDescription = line.Description ?? string.Empty,
                    Account = line.ChartOfAccount
                })
                .Where(x => x.LineDebit != 0 || x.LineCredit != 0)
                .Select(x => new GeneralJournalViewModel()
                {
                    DocId = x.DocId,
                    DocDate = DateTimeHelper.ToPersianDate(x.DocDate),
                    DocNo = x.DocNo ?? string.Empty,
                    DocDescription = x.DocDescription ?? string.Empty,
                    AccountCode = x.Account != null ? x.Account.Code ?? string.Empty : string.Empty,
                    AccountName = x.Account != null ? x.Account.Name ?? string.Empty : string.Empty,
                    AccountLevel = x.Account != null ? x.Account.Level : 0,
                    DetailDescription = x.LineDescription,
                    Debit = x.LineDebit,
                    Credit = x.LineCredit,
                    IsAutoIssued = x.IsAutoIssued,
                    SortIndex = x.LineSortIndex,
                    AccountId = x.Account != null ? x.Account.Id : 0
                });

            var report = await journalLinesQuery.ToListAsync(ct);

            // Row numbers are assigned after loading, starting at 1 in query order; the database
            // never supplies them.
            for (int i = 0; i < report.Count; i++)
            {
                report[i].RowNumber = i + 1;
            }

            return report;
        }

        /// <summary>
        /// Level view: loads the active accounts at selectedLevel, then every non-zero line that
        /// has an account from posted documents in the range. For each level account it keeps the
        /// lines whose account FullPath starts with that account's FullPath, groups them by
        /// document and sums each group. The result is one row per account and document pair, for
        /// example two lines of 100 and 50 debit in one document give a single row with debit 150.
        /// </summary>
        private async Task<List<GeneralJournalViewModel>> BuildGeneralJournalReportLazyAsync(DBContext ctx,
            DateTime? fromDate, DateTime? toDate, int selectedLevel, CancellationToken ct)
        {
            var query = ctx.ChartOfAccounts
                .AsNoTracking()
                .Where(x => x.IsActive && x.Level == selectedLevel)
                .Select(x => new { x.Id, x.Code, x.Name, x.FullPath })
                .ToListAsync(ct);

            // اگر سطحی وجود ندارد، یک مجموعه خالی برگردان
            var leafDetails = await query;
            // With no active account at the level, the method returns before the document query
            // runs, giving an empty report.
            if (!leafDetails.Any())
            {
                return new List<GeneralJournalViewModel>();
            }

            var journalLinesDetailsQuery = ctx.AccDocs
                .AsNoTracking()
                .Where(d => d.RecordStatusTypeId == 1);

            if (fromDate.HasValue)
                journalLinesDetailsQuery = journalLinesDetailsQuery.Where(d => d.DocDate >= fromDate.Value);

            if (toDate.HasValue)
                journalLinesDetailsQuery = journalLinesDetailsQuery.Where(d => d.DocDate <= toDate.Value);

            var journalLinesQuery = journalLinesDetailsQuery
                .SelectMany(d => d.AccDocDetails, (doc, line) => new
                {
                    // هویت سند (بدون تجمیع)
                    DocId = doc.Id,
                    DocDate = doc.DocDate,
                    DocNo = doc.DocNo,
                    DocDescription = doc.Description,
                    IsAutoIssued = doc.IsAutoIssued,

                    // جزئیات شماره خطوط
                    LineDebit = line.Debit,
                    LineCredit = line.Credit,
                    Account = line.ChartOfAccount
                })
                .Where(x => x.LineDebit != 0 || x.LineCredit != 0)
                .Where(x => x.Account != null);

            // Lines are loaded into memory here because the FullPath prefix matching and grouping
            // below run in LINQ to Objects for each level account.
            var journalLines = await journalLinesQuery.ToListAsync(ct);

            // Cancellation is checked between the stages and on each account because the in-memory
            // loops can take a while for large ranges.
            ct.ThrowIfCancellationRequested();

            var report = new List<GeneralJournalViewModel>();

            // پردازش به ازای هر سطح
            var rowNumber = 1;
            foreach (var level in leafDetails)
            {
                ct.ThrowIfCancellationRequested();

                var relevantLines = journalLines
                    .Where(l => l.Account.FullPath.StartsWith(level.FullPath))
                    .ToList();

                if (!relevantLines.Any())
                    continue;

                // گروه‌بندی بر اساس سند، یک خط در خروجی
                var group = relevantLines
                   .GroupBy(x => new { x.DocId, x.DocDate, x.DocNo, x.DocDescription, x.IsAutoIssued })
                   .Select(g => new
                   {
                       g.Key.DocId,
                       g.Key.DocDate,
                       g.Key.DocNo,
                       g.Key.DocDescription,
                       g.Key.IsAutoIssued,
                       TotalDebit = g.Sum(x => x.LineDebit),
                       TotalCredit = g.Sum(x => x.LineCredit)
                   })
                   .OrderBy(x => x.DocDate)
                   .ThenBy(x => x.DocNo)
                   .ThenBy(x => x.DocId)
                   .ToList();

                foreach (var doc in group)
                {
                    // A group can still net to zero even though each line is non-zero, for example
                    // debits of +100 and −100, and such groups are left out.
                    if (doc.TotalDebit == 0 && doc.TotalCredit == 0) continue;

                    // rowNumber keeps counting across all level accounts, so numbers run from 1
                    // over the whole report and not per account.
                    report.Add(new GeneralJournalViewModel()
                    {
                        RowNumber = rowNumber++,
                        DocId = doc.DocId,
                        DocDate = DateTimeHelper.ToPersianDate(doc.DocDate),
                        DocNo = doc.DocNo ?? string.Empty,
                        DocDescription = doc.DocDescription ?? string.Empty,
                        AccountCode = level.Code,
                        AccountName = level.Name,
                        AccountId = level.Id,
                        AccountLevel = selectedLevel,
                        DetailDescription = "سطح " + GetLevelName(selectedLevel),
                        Debit = doc.TotalDebit,
                        Credit = doc.TotalCredit,
                        IsAutoIssued = doc.IsAutoIssued,
                        AggregationLevel = GetLevelName(selectedLevel),
                        DocSortOrder = doc.DocDate.Ticks + doc.DocId
                    });
                }
            }

            return report;
        }

        /// <summary>
        /// Period view: loads every non-zero line of posted documents in the range, then groups in
        /// memory by the Persian year and month parsed from ToPersianDate, which is assumed to put
        /// the year first and the month second with '/' between them. Month keys are year and
        /// month, Season keys are year and quarter 1 to 4, and Year keys are the year with Period
        /// 0. Each group becomes one summary row.
        /// </summary>
        private async Task<List<GeneralJournalViewModel>> BuildGeneralJournalReportLazyAsync(DBContext ctx,
            DateTime? fromDate, DateTime? toDate, DatePeriodType datePeriod, CancellationToken ct)
        {
            var journalLinesDetailsQuery = ctx.AccDocs
                .AsNoTracking()
                .Where(d => d.RecordStatusTypeId == 1);

            if (fromDate.HasValue)
                journalLinesDetailsQuery = journalLinesDetailsQuery.Where(d => d.DocDate >= fromDate.Value);

            if (toDate.HasValue)
                journalLinesDetailsQuery = journalLinesDetailsQuery.Where(d => d.DocDate <= toDate.Value);

            var journalLinesQuery = journalLinesDetailsQuery
                .SelectMany(d => d.AccDocDetails, (doc, line) => new
                {
                    // هویت سند (بدون تجمیع)
                    DocDate = doc.DocDate,
                    DocNo = doc.DocNo,
                    DocDescription = doc.Description,
                    IsAutoIssued = doc.IsAutoIssued,

                    // جزئیات شماره خطوط
                    LineDebit = line.Debit,
                    LineCredit = line.Credit,
                    Account = line.ChartOfAccount
                })
                .Where(x => x.LineDebit != 0 || x.LineCredit != 0);

            var journalLines = await journalLinesQuery.ToListAsync(ct);

            ct.ThrowIfCancellationRequested();

            var report = new List<GeneralJournalViewModel>();

            var group = journalLines
              .GroupBy(x =>
              {
                  // int.Parse throws on text it cannot read; LoadGeneralJournalAsync catches that
                  // error and shows it as a load failure.
                  var parts = DateTimeHelper.ToPersianDate(x.DocDate).Split('/');
                  var year = int.Parse(parts[0]);
                  var month = int.Parse(parts[1]);
                  // Every arm builds an anonymous type with the same names and types, so all arms
                  // share one type and the switch compiles. Example for Season: Persian month 5
                  // gives Period (5 − 1) / 3 + 1 = 2 and uses PersianSeasons[1] in the label. The
                  // default arm groups by month.
                  return datePeriod switch
                  {
                      DatePeriodType.Month => new { Year = year, Period = month, Label = $"{year}/{month:00}" },
                      DatePeriodType.Season => new { Year = year, Period = (month - 1) / 3 + 1, Label = $"{year}- {DateTimeHelper.PersianSeasons[(month - 1) / 3]}" },
                      DatePeriodType.Year => new { Year = year, Period = 0, Label = $"{year}" },
                      _ => new { Year = year, Period = month, Label = $"{year}/{month:00}" }
                  };
              })
              .OrderBy(g => g.Key.Year)
              .ThenBy(g => g.Key.Period)
              .ToList();

            var rowNumber = 1;
            foreach (var doc in group)
            {
                ct.ThrowIfCancellationRequested();

                var totalDebit = doc.Sum(x => x.LineDebit);
                var totalCredit = doc.Sum(x => x.LineCredit);

                if (totalDebit == 0 && totalCredit == 0)
                    continue;

                // The key is an anonymous type, so it reaches these helpers as dynamic; a wrong
                // property name fails at run time rather than at compile time.
                var docNo = GetPeriodLabel(doc.Key, datePeriod);
                var description1 = GetPeriodName(doc.Key, datePeriod);

                // Summary rows carry DocId 0, AccountCode "-" and AccountLevel 0, because one row
                // spans many documents and accounts.
                report.Add(new GeneralJournalViewModel()
                {
                    RowNumber = rowNumber++,
                    DocId = 0,
                    DocDate = doc.Key.Label,
                    DocNo = docNo,
                    DocDescription = $"دوره زمانی {GetDatePeriodName(datePeriod)}-{description1}",
                    AccountCode = "-",
                    AccountName = $"سطح {GetDatePeriodName(datePeriod)}",
                    AccountLevel = 0,
                    DetailDescription = $"سطح {GetDatePeriodName(datePeriod)}",
                    Debit = totalDebit,
                    Credit = totalCredit,
                    IsAutoIssued = false,
                    AggregationLevel = GetDatePeriodName(datePeriod),
                    DocSortOrder = CalculateSortValue(doc.Key, datePeriod),
                });
            }

            return report;
        }

        /// <summary>
        /// Maps levels 1 to 3 to their display names; any other value gives an empty string.
        /// </summary>
        private string GetLevelName(int level) =>
        level switch
        {
            1 => "ﮐﻞ",
            2 => "ﻣﻌﻴﻦ",
            3 => "ﺗﻔﺼﻴﻠﻲ",
            _ => string.Empty
        };

        /// <summary>
        /// Period types other than Month, Season and Year, including None, give an empty string.
        /// </summary>
        private string GetDatePeriodName(DatePeriodType level) =>
        level switch
        {
            DatePeriodType.Month => "روزانه",
            DatePeriodType.Season => "ماهانه",
            DatePeriodType.Year => "سالانه",
            _ => string.Empty
        };

        /// <summary>
        /// Parses each toolbar date box on its own; a box that does not parse yields null, and the
        /// builders then drop that bound. For example, an empty to-date box gives (start, null),
        /// and the report runs from the start date with no upper limit.
        /// </summary>
        private (DateTime? StartDate, DateTime? EndDate) GetSafeDateRange()
        {
            DateTime? startDate = null;
            DateTime? endDate = null;

            // بازخوانی تاریخ شمسی از TextBox
            string persianStart = toolbaseBtns.TxtFromDate.Text;
            string persianEnd = toolbaseBtns.TxtToDate.Text;

            // استفاده از متد تبدیل سراسری
            if (DateTimeHelper.TryParsePersianDateToGregorian(persianStart, out DateTime gregorianStart))
            {
                startDate = gregorianStart;
            }

            if (DateTimeHelper.TryParsePersianDateToGregorian(persianEnd, out DateTime gregorianEnd))
            {
                endDate = gregorianEnd;
            }

            return (startDate, endDate);
        }

        /// <summary>
        /// Returns null for no selection, for the "all levels" entry, or for text without leading
        /// digits and a hyphen; otherwise the number before the first hyphen, for example "03- …"
        /// gives 3.
        /// </summary>
        private int? GetSelectedAccountLevel()
        {
            if (toolbaseBtns.CmbLevel.SelectedItem == null)
                return null;

            string selectedText = toolbaseBtns.CmbLevel.SelectedItem.ToString() ?? "";

            // الگوهای خاص سطح حساب - فقط برای CmbLevel
            if (selectedText == _localizer["M_LblAllLevel"])
                return null;

            var match = Regex.Match(selectedText, @"^(\d+)-");
            if (match.Success && int.TryParse(match.Groups[1].Value, out int level))
            {
                return level;
            }

            return null;
        }

        /// <summary>
        /// Writes the row count, total debit, total credit and their difference (debit minus
        /// credit, for example 500 − 300 gives 200) into the status label, followed by the date and
        /// level parts. It is fed the full loaded list, so live search does not change it.
        /// </summary>
        private void UpdateLevelSummaryStatus(
            List<GeneralJournalViewModel> data,
            DateTime? fromDate,
            DateTime? toDate,
            int? selectedLevel,
            DatePeriodType datePeriod)
        {
            var totalDebit = data.Sum(x => x.Debit);
            var totalCredit = data.Sum(x => x.Credit);

            var totalDocs = data.Count;

            var datesText = GetDateString(fromDate, toDate);
            var levelText = GetLevelString(selectedLevel, datePeriod);

            var statusText = $" ‏{totalDocs} {_localizer["M_LblAccountCount"]} |" +
                             $" {_localizer["M_LblTotalDebit"]}: {totalDebit:N0} | " +
                             $"{_localizer["M_LblTotalCredit"]}: {totalCredit:N0} | " +
                             $"{_localizer["M_LblResult"]}: {totalDebit - totalCredit:N0} {datesText}{levelText}";

            toolbaseBtns.LblStatus.Text = statusText;
            // The same text is also set as the label's tooltip.
            toolbaseBtns.SetToolTip(toolbaseBtns.LblStatus, statusText);
        }

        /// <summary>
        /// When a date period is selected, its name takes precedence over the account level, the
        /// same precedence LoadGeneralJournalAsync uses when it chooses a builder.
        /// </summary>
        private string GetLevelString(int? selectedLevel, DatePeriodType type)
        {
            if (type == DatePeriodType.None)
            {
                if (selectedLevel.HasValue && selectedLevel.Value > 0 && selectedLevel.Value <= 3)
                {
                    return $" | {GetLevelName(selectedLevel.Value)} {_localizer["M_LblLevel"]}";
                }

                return $" | {_localizer["M_LblAccountLevel"]}";
            }

            return $" | {GetDatePeriodName(type)} {_localizer["M_LblLevel"]}";
        }

        /// <summary>
        /// Produces one of four forms depending on which bounds are present: both, from only, to
        /// only, or an empty string when neither is.
        /// </summary>
        private string GetDateString(DateTime? fromDate, DateTime? toDate)
        {
            if (fromDate.HasValue && toDate.HasValue)
            {
                return $" | {_localizer["M_LblFromDate"]}: {DateTimeHelper.ToPersianDate(fromDate.Value)} " +
                       $"{_localizer["M_LblUntilDate"]} {DateTimeHelper.ToPersianDate(toDate.Value)}";
            }

            if (fromDate.HasValue)
            {
                return $" | {_localizer["M_LblFromDate"]}: {DateTimeHelper.ToPersianDate(fromDate.Value)}";
            }

            if (toDate.HasValue)
            {
                return $" | {_localizer["M_LblToDate"]}: {DateTimeHelper.ToPersianDate(toDate.Value)}";
            }

            return string.Empty;
        }

        private string GetLevelString(int? selectedLevel)
        {
            if (selectedLevel.HasValue && selectedLevel.Value > 0 && selectedLevel.Value <= 3)
            {
                return $" | {GetLevelName(selectedLevel.Value)} {_localizer["M_LblLevel"]}";
            }

            return $" | {_localizer["M_LblAccountLevel"]}";
        }

        /// <summary>
        /// Matching is done by the localized text of the selected item, not by index, so the
        /// entries added in FillCmbDatePeriod must use the same keys.
        /// </summary>
        private DatePeriodType GetSelectedDatePeriod()
        {
            if (toolbaseBtns.CmbDatePeriod.SelectedItem == null)
                return DatePeriodType.None;

            string selectedText = toolbaseBtns.CmbDatePeriod.SelectedItem.ToString() ?? "";

            return selectedText switch
            {
                var x when x == _localizer["M_LblDate"] => DatePeriodType.Month,
                var x when x == _localizer["M_LblMon"] => DatePeriodType.Season,
                var x when x == _localizer["M_LblYear"] => DatePeriodType.Year,
                _ => DatePeriodType.None
            };
        }

        /// <summary>
        /// The picker writes into the from-date box and calls OnFromDateSelected once a date is
        /// chosen.
        /// </summary>
        private void ShowFromDataPicker()
        {
            var initialFromDate = toolbaseBtns.TxtFromDate.Text;
            FrmPersianDatePicker.ShowDatePicker(toolbaseBtns.TxtFromDate, OnFromDateSelected, this, true, 10, initialFromDate);
        }

        private void ShowToDataPicker()
        {
            var initialFromDate = toolbaseBtns.TxtToDate.Text;
            FrmPersianDatePicker.ShowDatePicker(toolbaseBtns.TxtToDate, OnToDateSelected, this, true, 10, initialFromDate);
        }

        /// <summary>
        /// The load reads its range back from the text boxes, so the box is updated before the
        /// reload starts.
        /// </summary>
        private void OnFromDateSelected(string date)
        {
            toolbaseBtns.TxtFromDate.Text = date;
            EventHandlerExtensions.RunSafe(
                async () => { await LoadGeneralJournalAsync(); }
            , _localizer["M_LblLoadGeneralJournal"]);
        }

        private void OnToDateSelected(string date)
        {
            toolbaseBtns.TxtToDate.Text = date;
            EventHandlerExtensions.RunSafe(
                async () => { await LoadGeneralJournalAsync(); }
            , _localizer["M_LblLoadGeneralJournal"]);
        }

        /// <summary>
        /// The refresh button empties the search box and then rebuilds the report from the database
        /// instead of only restoring the in-memory list.
        /// </summary>
        private async Task ClearLiveSearch()
        {
            toolbaseBtns.TxtLiveSearch.Clear();
            await LoadGeneralJournalAsync();
        }

        /// <summary>
        /// Cancels any running load and takes over _cts with a new source. It then shows progress,
        /// disables and clears the grid, and yields so the UI can repaint before the query starts.
        /// It builds the report with the overload chosen from the toolbar and binds it unless
        /// cancelled or the form is disposed. Failures other than cancellation are logged and shown
        /// in a message box.
        /// </summary>
        private async Task LoadGeneralJournalAsync()
        {
            // The earlier load sees its token cancelled, and because _cts no longer points to its
            // source, its finally block leaves the grid and progress bar to this newer load.
            _cts?.Cancel();
            var localCts = new CancellationTokenSource();
            _cts = localCts;
            var token = localCts.Token;

            FrmMain.ShowMarqueeProgress(true, "در حال بارگذاری درختواره حساب‌ها...");

            if (!IsDisposed)
            {
                grdResult.Enabled = false;
                _documentBindingSource.DataSource = null;
            }

            try
            {
                // Task.Yield returns to the message loop first, so the disabled grid and cleared
                // binding are processed before the database work starts.
                await Task.Yield();

                await using var ctx = await _dbContextFactory.CreateDbContextAsync(token);

                var (fromDate, toDate) = GetSafeDateRange();
                var selectedLevel = GetSelectedAccountLevel();
                var datePeriod = GetSelectedDatePeriod();

                token.ThrowIfCancellationRequested();

                // A selected date period wins over the level; a level is used only if it is
                // between 1 and 3; otherwise the plain line report is built.
                var report = datePeriod != DatePeriodType.None
                      ? await BuildGeneralJournalReportLazyAsync(ctx, fromDate, toDate, datePeriod, token)
                      : selectedLevel.HasValue && selectedLevel.Value > 0 && selectedLevel.Value <= 3
                          ? await BuildGeneralJournalReportLazyAsync(ctx, fromDate, toDate, selectedLevel.Value, token)
                          : await BuildGeneralJournalReportLazyAsync(ctx, fromDate, toDate, token);

                // Checked again after the query so a result superseded by a newer load is never
                // bound.
                token.ThrowIfCancellationRequested();

                if (!IsDisposed)
                {
                    FrmMain.SetProgressStatus($"در حال بارگذاری {report.Count} سند...");

                    // The new list replaces the one live search filters from, so later searches
                    // see only this load's rows.
                    _documentSource = new SortableBindingList<GeneralJournalViewModel>(report);

                    if (!IsDisposed)
                    {
                        _documentBindingSource.DataSource = _documentSource;
                        _documentBindingSource.ResetBindings(false);

                        ThemeManager.SetupAlternatingRows(grdResult, CurrentTheme);
                        grdResult.ClearSelection();
                    }

                    UpdateLevelSummaryStatus(report, fromDate, toDate, selectedLevel, datePeriod);
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, _localizer["M_LblGetLevelForReport"]);
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(
                        _localizer["M_MsgLoadReportFailed"] + ex.Message,
                        _localizer["M_Error"],
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
            finally
            {
                // Only the load that still owns _cts clears it, re-enables the grid and hides the
                // progress bar; each load still disposes its own source.
                if (ReferenceEquals(_cts, localCts))
                {
                    _cts = null;
                    if (!IsDisposed)
                    {
                        grdResult.Enabled = true;
                    }
                    FrmMain.ShowMarqueeProgress(false, string.Empty);
                }
                localCts.Dispose();
            }
        }

        /// <summary>
        /// Opens the turnover form for the current row's account with the toolbar's date range;
        /// summary rows and rows without an account (AccountId 0) do nothing.
        /// </summary>
        private async Task ShowAccountTurnover()
        {
            if (grdResult.CurrentRow == null)
                return;

            if (grdResult.CurrentRow.DataBoundItem is not GeneralJournalViewModel item || item.AccountId == 0)
                return;

            var (fromDate, toDate) = GetSafeDateRange();
            FormFactory.CreateAccountTurnoverForm(item.AccountId, fromDate, toDate).Show();
        }

        /// <summary>
        /// Numbers every row of the full loaded list from 1 in its current order.
        /// </summary>
        private void ResetRowNumbers()
        {
            if (_documentSource != null)
            {
                for (int i = 0; i < _documentSource.Count; i++)
                {
                    _documentSource[i].RowNumber = i + 1;
                }
            }
        }

        /// <summary>
        /// Returns at once while a load is running, since the list is about to be replaced. After
        /// the delay it reads the search box again, so the text typed during the wait is used.
        /// </summary>
        private async Task ApplyLiveSearchAsync()
        {
            if (_cts != null && !_cts.IsCancellationRequested)
                return;

            // 300ms debounce
            await Task.Delay(300);

            var searchText = toolbaseBtns.TxtLiveSearch.Text.Trim();

            // An empty search restores the full loaded list and renumbers it from 1.
            if (string.IsNullOrWhiteSpace(searchText))
            {
                if (!IsDisposed && _documentSource != null)
                {
                    for (int i = 0; i < _documentSource.Count; i++)
                    {
                        _documentSource[i].RowNumber = i + 1;
                    }

                    _documentBindingSource.DataSource = _documentSource;
                    _documentBindingSource.ResetBindings(false);
                }
                return;
            }

            // Matches a case-insensitive ordinal substring in any of five text fields, for example
            // "12" matches DocNo "1203" and AccountCode "4120".
            var filteredList = _documentSource
            .Where(d =>
                (d.DocNo?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false) ||
                (d.DocDescription?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false) ||
                (d.AccountCode?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false) ||
                (d.AccountName?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false) ||
                (d.DetailDescription?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false)
            )
            .ToList();

            // بازشماره‌گذاری RowNumber
            for (int i = 0; i < filteredList.Count; i++)
            {
                filteredList[i].RowNumber = i + 1;
            }

            if (!IsDisposed)
            {
                _documentBindingSource.DataSource = new SortableBindingList<GeneralJournalViewModel>(filteredList);
                _documentBindingSource.ResetBindings(false);
            }
        }

        /// <summary>
        /// Sets the QuestPDF license type and exports what the grid currently shows, filtered or
        /// not; failures are shown to the user but not logged.
        /// </summary>
        private void ExportToPDF()
        {
            try
            {
                QuestPDF.Settings.License = LicenseType.Professional;

                QuestPdfExportHelper.ExportToPdf(
                    grdResult,
                    _localizer["M_LblGeneralJournalReport"],
                    true
                );
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show(
                    _localizer["M_MsgErrorExport"] + ex.Message
                );
            }
        }

        private void ExportToExcel()
        {
            try
            {
                // Nothing is exported when the grid has no rows; the user gets a warning instead.
                if (grdResult.Rows.Count == 0)
                {
                    CustomMessageBox.Show(
                        _localizer["M_MsgNoExport"],
                        _localizer["M_LblWarning"],
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);

                    return;
                }

                // The current Persian date has its '/' characters replaced with '-', because '/'
                // cannot appear in a Windows file name.
                var fileName = DateTimeHelper.GetCurrentPersianDate().Replace("/", "-").Trim()
                                + " گزارش دفتر روزنامه";
                ExcelExportHelper.ExportToExcel(
                    grdResult,
                    $"{fileName}.xlsx",
                    fileName
                );
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show(
                    _localizer["M_MsgErrorExport"] + ex.Message,
                    _localizer["M_Error"],
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Cancels a running load so its continuation stops before touching the closing form; any
        /// exception from Cancel is ignored so closing always goes on.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                _cts?.Cancel();
            }
            catch
            {
            }

            base.OnFormClosing(e);
        }

        /// <summary>
        /// Frees the designer component container, then lets the base form dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Month gives the Persian month name for Period, Season reads PersianSeasons at Period − 1
        /// (Period runs 1 to 4), and Year gives the year as text.
        /// </summary>
        private string GetPeriodName(dynamic key, DatePeriodType type)
        {
            switch (type)
            {
                case DatePeriodType.Month:
                    return DateTimeHelper.GetPersianMonthName(key.Period);

                case DatePeriodType.Season:
                    return DateTimeHelper.PersianSeasons[key.Period - 1];

                case DatePeriodType.Year:
                    return key.Year.ToString();

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Month pads the period to two digits, for example year Y and month 5 give "Y/05"; Season
        /// gives "Y/" followed by the quarter without padding.
        /// </summary>
        private string GetPeriodLabel(dynamic key, DatePeriodType type)
        {
            switch (type)
            {
                case DatePeriodType.Month:
                    return $"{key.Year}/{key.Period:00}";

                case DatePeriodType.Season:
                    return $"{key.Year}/{key.Period}";

                case DatePeriodType.Year:
                    return key.Year.ToString();

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Builds a number that sorts in time order within one period type: Month gives Year × 100
        /// + Period and Season gives Year × 10 + Period. The period is always smaller than its
        /// multiplier, so a later year always sorts higher.
        /// </summary>
        private long CalculateSortValue(dynamic key, DatePeriodType type)
        {
            switch (type)
            {
                case DatePeriodType.Month:
                    return key.Year * 100 + key.Period;

                case DatePeriodType.Season:
                    return key.Year * 10 + key.Period;

                case DatePeriodType.Year:
                    return key.Year;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Designer layout: the grid fills the area below the toolbar docked at the top. The grid
        /// is added to Controls before the toolbar, so the fill docking takes only the space the
        /// top-docked toolbar leaves.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            grdResult = new DataGridViewTotals();
            toolbaseBtns = new BaseToolbar();
            ((System.ComponentModel.ISupportInitialize)grdResult).BeginInit();
            SuspendLayout();
            // 
            // grdResult
            // 
            grdResult.AllowUserToOrderColumns = true;
            grdResult.BackgroundColor = System.Drawing.Color.FromArgb(127, 179, 201);
            grdResult.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            grdResult.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            grdResult.ColumnHeadersHeight = 32;
            grdResult.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 9.2F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.SteelBlue;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            grdResult.DefaultCellStyle = dataGridViewCellStyle2;
            grdResult.Dock = System.Windows.Forms.DockStyle.Fill;
            grdResult.EnableHeadersVisualStyles = false;
            grdResult.Font = new System.Drawing.Font("Tahoma", 9.2F);
            grdResult.Location = new System.Drawing.Point(0, 28);
            grdResult.Name = "grdResult";
            grdResult.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Tahoma", 9.2F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            grdResult.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            grdResult.RowHeadersWidth = 20;
            grdResult.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            grdResult.Size = new System.Drawing.Size(900, 472);
            grdResult.TabIndex = 33;
            grdResult.TotalRowBackColor = System.Drawing.Color.FromArgb(106, 168, 177);
            grdResult.TotalRowFont = new System.Drawing.Font("Tahoma", 9.2F);
            grdResult.TotalRowForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            grdResult.TotalRowHeight = 25;
            // 
            // toolbaseBtns
            // 
            toolbaseBtns.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            toolbaseBtns.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            toolbaseBtns.Dock = System.Windows.Forms.DockStyle.Top;
            toolbaseBtns.Font = new System.Drawing.Font("Tahoma", 9.2F);
            toolbaseBtns.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            toolbaseBtns.Location = new System.Drawing.Point(0, 0);
            toolbaseBtns.Margin = new System.Windows.Forms.Padding(0);
            toolbaseBtns.MinimumSize = new System.Drawing.Size(310, 24);
            toolbaseBtns.Name = "toolbaseBtns";
            toolbaseBtns.Size = new System.Drawing.Size(900, 28);
            toolbaseBtns.TabIndex = 34;
            // 
            // FrmGeneralJournal
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(900, 500);
            Controls.Add(grdResult);
            Controls.Add(toolbaseBtns);
            Font = new System.Drawing.Font("Tahoma", 9.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            MinimumFormSize = new System.Drawing.Size(900, 500);
            MinimumSize = new System.Drawing.Size(900, 500);
            Name = "FrmGeneralJournal";
            Text = _localizer["M_LblFormLoading"];
            ((System.ComponentModel.ISupportInitialize)grdResult).EndInit();
            ResumeLayout(false);
        }
    }
}
