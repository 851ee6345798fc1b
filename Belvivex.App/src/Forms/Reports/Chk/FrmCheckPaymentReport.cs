/*
 * Shows a filterable grid of CheckPays rows and exports it to PDF, Excel or a chart. The
 * constructor fills the check type, status, period and year combos. The Load handler configures
 * the grid columns and starts the first load. After that, each combo change, valid date pick,
 * refresh, year pick or debounced search calls LoadGridDataAsync. That method narrows cheques by
 * DocDate, type and status in the database, then dates each cheque by its newest detail row in the
 * current status, filters by the chosen years and period in memory, looks up float account names
 * and binds the rows. The filter fields, the years list and _cts are shared by all these paths,
 * and each new load cancels the previous one so only the newest result reaches the grid.
 */
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Constants;
using Belvivex.Core.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using QuestPDF.Infrastructure;
using System.ComponentModel;

namespace Belvivex.App.Forms.Reports.Chk
{
    public class FrmCheckPaymentReport : Belvivex.App.Forms.Common.BaseForm
    {
        /// <summary>
        /// Each load and the year picker create and dispose their own context from this factory, so
        /// overlapping loads never share a context. The same factory is handed to the person
        /// profile report opened from a row.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;

        /// <summary>
        /// Years checked in the year picker. An empty list means only the current Persian year is
        /// searched, and in Month mode the year combo then lists just that year. RefreshAsync does
        /// not clear this list, so picked years survive a refresh.
        /// </summary>
        private List<int> years = new List<int>();

        /// <summary>
        /// 0 means no check type filter, because LoadGridDataAsync adds the CheckTypeId condition
        /// only when this is greater than 0.
        /// </summary>
        private long _selectedCheckTypeId = 0;
        /// <summary>
        /// Same rule as the check type: 0 lets every status through, and any positive value must
        /// equal CheckPayStatusTypeId.
        /// </summary>
        private long _selectedStatusTypeId = 0;
        /// <summary>
        /// 0 means the "all" entry of the year combo. In Month mode it holds a year such as 1403.
        /// In the other modes it holds the combo index, such as 7 for the seventh month in Year
        /// mode.
        /// </summary>
        private int _selectedYear = 0;

        /// <summary>
        /// Persian date text from the picker, stored only after it passes validation. Null or empty
        /// leaves that side of the DocDate range open.
        /// </summary>
        private string? _fromDate;
        private string? _toDate;

        /// <summary>
        /// Source of the newest running load, or null when none is running. Only LoadGridDataAsync
        /// replaces it, while RefreshAsync and OnFormClosing only cancel it.
        /// </summary>
        private CancellationTokenSource? _cts = null;
        /// <summary>
        /// Source of the pending 300 ms search wait. Each search change cancels, disposes and
        /// replaces it.
        /// </summary>
        private CancellationTokenSource? _delayCts = null;

        /// <summary>
        /// The year is the first four characters of the current Persian date, so
        /// GetCurrentPersianDate must begin with a four-digit year.
        /// </summary>
        private readonly int _currentPersianYear = int.Parse(DateTimeHelper.GetCurrentPersianDate().Substring(0, 4));

        /// <summary>
        /// Current period key taken from cmbPeriod. It decides what the year combo lists, how
        /// _selectedYear is read, which ranges GetPeriodRange builds and the Period label on each
        /// row.
        /// </summary>
        private string _periodRadioValue = IReport_PeriodType.Year;

        private IContainer? components;
        /// <summary>
        /// Result grid. Its DataSource is null until a load binds rows, and btnToChart_Click checks
        /// exactly that.
        /// </summary>
        private Belvivex.App.Controls.DataGridViewTotals DgrForm;
        private Belvivex.App.Controls.BaseToolbar ToolbarMain;
        private TableLayoutPanel tableLayoutPanel1;
        private FlowLayoutPanel flpYear;
        private FlowLayoutPanel flpDate;
        private FlowLayoutPanel flpCheckType;
        private Label label2;
        /// <summary>
        /// Keys are long values of AppEnums.CheckType, with key 0 for all types.
        /// </summary>
        private CustomComboBox CmbCheckTypes;
        private Label label1;
        /// <summary>
        /// Holds PeriodTypeDto items, and its SelectedValue is copied into _periodRadioValue.
        /// </summary>
        private CustomComboBox cmbPeriod;
        private FlowLayoutPanel flpStatus;
        private Label label3;
        private CustomComboBox CmbStatusTypes;
        private Label label4;
        /// <summary>
        /// Its item list is rebuilt by LoadGridYears for every period, and index 0 is always the
        /// "all" entry. Its change handler is attached in LoadGridYears, not in InitializeComponent
        /// like the other three combos.
        /// </summary>
        private CustomComboBox cmbYear;
        private Panel panel3;
        private Button btnChart;
        public FrmCheckPaymentReport(IDbContextFactory<DBContext> dbContextFactory)
        {

            // Creates the controls and attaches the designer's change handlers for the check type,
            // period and status combos, so it must run before anything below touches a control.
            InitializeComponent();
            _dbContextFactory = dbContextFactory;

            // Filters are filled from the constructor. Grid columns are configured in the Load
            // handler, which also starts the first data load.
            this.RunWithHiddenLoading(LoadDataAsync, "در حال بارگذاری گزارش...");

            // Attached after the filters are set up. The handler configures the columns before its
            // load binds any rows.
            Load += OnFormLoaded_Handler;
        }

        /// <summary>
        /// Runs when the form first loads. An exception from column setup is logged and, while the
        /// form is still open, shown. The data load reports its own errors inside
        /// LoadGridDataAsync.
        /// </summary>
        private void OnFormLoaded_Handler(object? sender, EventArgs e)
        {
            try
            {
                // Columns must exist before the first rows are bound. AutoGenerateColumns is
                // turned off there, so only these columns map to row properties.
                ConfigureGridColumns();

                // RunSafe starts the load without it being awaited here, so this handler returns
                // before the data arrives.
                EventHandlerExtensions.RunSafe(LoadGridDataAsync, "OnFormLoaded_Handler: LoadGridDataAsync");
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                    CustomMessageBox.Show("خطا در بارگذاری گزارش: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Wires the toolbar, fills the four filter combos and applies permissions. LoadPeriodTypes
        /// runs before LoadGridYears, so the period combo already shows Year when the matching year
        /// list is built. Permissions are applied last, after the toolbar has run its own
        /// AutoHideUnusedButtonsAsync.
        /// </summary>
        private async Task LoadDataAsync()
        {
            await SubscribeToolbarEventsAsync();

            LoadCheckTypes();
            LoadCheckPayStatusTypes();
            LoadPeriodTypes();
            LoadGridYears(_periodRadioValue, _currentPersianYear);
            AutoHideUnusedButtons();

            // btnChart opens the year picker, matching its caption in InitializeComponent. The
            // chart export comes from ToolbarMain.ToChartClicked.
            btnChart.Click += BtnSelectYears_Click;
        }

        /// <summary>
        /// Each toolbar event is attached with += and never removed, so this must run only once per
        /// form. LoadDataAsync is its only caller here.
        /// </summary>
        private async Task SubscribeToolbarEventsAsync()
        {
            ToolbarMain.FromDateClicked += btnFromDate_Click;
            ToolbarMain.ToDateClicked += btnToDate_Click;
            ToolbarMain.ViewClicked += btnView_Click;
            ToolbarMain.RefreshClicked += btnRefresh_Click;
            ToolbarMain.ToPDFClicked += btnToPDF_Click;
            ToolbarMain.ToExcelClicked += btnToExcel_Click;
            ToolbarMain.ToChartClicked += btnToChart_Click;
            ToolbarMain.LiveSearchChanged += btnLiveSearch_Click;
            ToolbarMain.CancelSearchClicked += btnCancelSearch_Click;
            ToolbarMain.ProfileViewClicked += btnProfileView_Click;
            ToolbarMain.ExitClicked += btnExit_Click;

            await ToolbarMain.AutoHideUnusedButtonsAsync();
        }

        /// <summary>
        /// Without the report permission, a message that closes itself after 2000 ms appears and
        /// the form is closed. Each toolbar button's visibility then follows its own permission.
        /// For example, a user with Excel and PDF rights but no chart right sees both export
        /// buttons but not Chart.
        /// </summary>
        private void AutoHideUnusedButtons()
        {
            if (!PermissionService.Check(StClsReports_PayTableFiles.CheckPaymentReport))
            {
                CustomMessageBox.Show("شما مجوز دسترسی به این گزارش را ندارید.", "خطای مجوز دسترسی", autoCloseDelay: 2000);
                Close();
            }

            ToolbarMain.BtnView.Visible = PermissionService.Check(StClsReports.ViewMnu);
            ToolbarMain.BtnToExcel.Visible = PermissionService.Check(StClsReports.ToExcelMnu);
            ToolbarMain.BtnToPDF.Visible = PermissionService.Check(StClsReports.ToPdfMnu);
            ToolbarMain.BtnProfileView.Visible = PermissionService.Check(StClsReports_PayTableFiles.PersonProfileReport);
            ToolbarMain.BtnToChart.Visible = PermissionService.Check(StClsReports.ToChartMnu);
        }
        /// <summary>
        /// Opens the Persian date picker on the from-date box, starting from its current text. The
        /// picked text comes back through FromDateSelected.
        /// </summary>
        private void btnFromDate_Click(object? sender, EventArgs e)
        {
            FrmPersianDatePicker.ShowDatePicker(ToolbarMain.TxtFromDate, FromDateSelected, this, true, 10, ToolbarMain.TxtFromDate.Text, FrmPersianDatePicker.DatePickerMode.Default, null);
        }
        /// <summary>
        /// The picker callback is synchronous, so the async validation and reload are handed to
        /// RunSafe.
        /// </summary>
        private void FromDateSelected(string input)
        {
            EventHandlerExtensions.RunSafe(() => btnFromDateOutput(input), "btnFromDateOutput");
        }
        /// <summary>
        /// Only a valid date is stored and triggers a reload. An invalid one shows the validator's
        /// error, and _fromDate and the box keep their previous values. A from date later than the
        /// to date gives a range that no DocDate can satisfy, so the grid comes back empty.
        /// </summary>
        private async Task btnFromDateOutput(string input)
        {
            if (PersianDateValidator.IsValidPersianDate(input, out string error))
            {
                ToolbarMain.TxtFromDate.Text = input;
                _fromDate = input;
                await LoadGridDataAsync(); // مستقیم بارگذاری
            }
            else
            {
                CustomMessageBox.Show(error, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Mirror of the from-date flow, writing the to-date box and _toDate.
        /// </summary>
        private void btnToDate_Click(object? sender, EventArgs e)
        {
            FrmPersianDatePicker.ShowDatePicker(ToolbarMain.TxtToDate, ToDateSelected, this, true, 10, ToolbarMain.TxtToDate.Text, FrmPersianDatePicker.DatePickerMode.Default, null);
        }
        private void ToDateSelected(string input)
        {
            EventHandlerExtensions.RunSafe(() => btnToDateOutput(input), "btnToDateOutput");
        }
        /// <summary>
        /// Same flow as btnFromDateOutput. The stored date becomes an inclusive upper bound on
        /// DocDate.
        /// </summary>
        private async Task btnToDateOutput(string input)
        {
            if (PersianDateValidator.IsValidPersianDate(input, out string error))
            {
                ToolbarMain.TxtToDate.Text = input;
                _toDate = input;
                await LoadGridDataAsync(); // مستقیم بارگذاری
            }
            else
            {
                CustomMessageBox.Show(error, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens the selected cheque in its own form. Both guards show a message and return, so a
        /// form is created only for a parsed id.
        /// </summary>
        private void btnView_Click(object? sender, EventArgs e)
        {
            if (IsDisposed) return;

            if (DgrForm.CurrentRow == null || DgrForm.CurrentRow.IsNewRow)
            {
                CustomMessageBox.Show(WarningMessages.NoRowSelected, "هشدار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The hidden Id cell holds the cheque id. A null or non-numeric value stops here
            // before any form is created.
            var idCell = DgrForm.CurrentRow.Cells[ColName_Hidden.Id];
            if (idCell.Value == null || !long.TryParse(idCell.Value.ToString(), out var idValue))
            {
                CustomMessageBox.Show(ErrorMessages.FormInvalidCheckPayId, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The factory may return null, so Show is called only on a form it actually returned.
            var frm = FormFactory.CreateCheckPayForm(idValue, false, true);
            frm?.Show();
        }

        /// <summary>
        /// Opens the person profile report for the selected row's float account in a tab, after the
        /// same two guards as btnView_Click.
        /// </summary>
        private void btnProfileView_Click(object? sender, EventArgs e)
        {
            if (IsDisposed) return;

            if (DgrForm.CurrentRow == null || DgrForm.CurrentRow.IsNewRow)
            {
                CustomMessageBox.Show(WarningMessages.NoRowSelected, "هشدار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // This cell holds the float account id, not the cheque id.
            var indexCell = DgrForm.CurrentRow.Cells[ColName_Hidden.RefrenceId];
            if (indexCell.Value == null || !long.TryParse(indexCell.Value.ToString(), out var indexValue))
            {
                CustomMessageBox.Show(ErrorMessages.FormInvalidCheckPayId, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The report is built through the lambda, which passes the shared context factory and
            // the parsed account id.
            TabManager.OpenTab("بازنمایی وضعیت شخص", () => new Prs.FrmPersonProfileReport(_dbContextFactory, indexValue), true);
        }

        /// <summary>
        /// RunSafe runs the async refresh from this synchronous event handler.
        /// </summary>
        private void btnRefresh_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(RefreshAsync, "btnRefresh_Click");
        }

        /// <summary>
        /// Sets every filter back to its "all" entry, with the period on Year, and reloads. Unlike
        /// startup, where check type and status begin on value 1, refresh sets both to 0 and so
        /// shows every type and status. The years picked in the dialog are kept.
        /// </summary>
        private async Task RefreshAsync()
        {
            // Cancelling first stops a running load from binding rows built from the old filters
            // while they are being reset.
            _cts?.Cancel();

            // The fields are reset before the combos are changed. Each combo change can raise its
            // handler and start a load, and each new load cancels the one before. The explicit
            // load at the end supersedes them all.
            _selectedCheckTypeId = 0;
            _selectedStatusTypeId = 0;
            _periodRadioValue = IReport_PeriodType.Year;
            _selectedYear = 0;
            _fromDate = null;
            _toDate = null;

            if (!IsDisposed)
            {
                CmbCheckTypes.SelectedIndex = 0;
                CmbStatusTypes.SelectedIndex = 0;
                cmbPeriod.SelectedValue = IReport_PeriodType.Year;
                // If the period actually changed, setting cmbPeriod to Year rebuilds the year list
                // through its handler. Either way index 0 then selects the "all" entry.
                cmbYear.SelectedIndex = 0;
                ToolbarMain.TxtFromDate.Text = string.Empty;
                ToolbarMain.TxtToDate.Text = string.Empty;
                ToolbarMain.TxtLiveSearch.Text = string.Empty;
            }

            // This explicit load runs with every field already reset, so its result reflects the
            // cleared filters whatever loads the combo changes started.
            await LoadGridDataAsync();
        }

        /// <summary>
        /// Closing runs OnFormClosing, which cancels any running load and search wait.
        /// </summary>
        private void btnExit_Click(object? sender, EventArgs e)
        {
            if (!IsDisposed)
                Close();
        }

        /// <summary>
        /// Fills the check type combo with an "all" entry keyed 0, followed by one entry per
        /// CheckType enum member keyed by its numeric value.
        /// </summary>
        private void LoadCheckTypes()
        {
            var items = new List<KeyValuePair<long, string>>
            {
                new KeyValuePair<long, string>(0, FilterMessages.AllCheckTypes)
            };

            // Enum values become combo keys. Key 0 means no filter in LoadGridDataAsync, so an
            // enum member with value 0 would act as "all".
            foreach (AppEnums.CheckType status in Enum.GetValues(typeof(AppEnums.CheckType)))
            {
                var displayName = AppEnumHelper.GetName(status);
                items.Add(new KeyValuePair<long, string>((long)status, displayName));
            }

            // DataSource is set first and SelectedValue last, because SelectedValue finds its item
            // through ValueMember, which must already be set.
            this.CmbCheckTypes.DataSource = items;
            this.CmbCheckTypes.DisplayMember = FrmStndReportName_System.key;
            this.CmbCheckTypes.ValueMember = FrmStndReportName_System.value;

            // The check type starts on enum value 1, not on "all" (0). The field is set directly
            // as well, so the first load filters by 1 whether or not the change handler has run.
            this.CmbCheckTypes.SelectedValue = 1L;
            _selectedCheckTypeId = 1;
        }

        /// <summary>
        /// Same construction for the status combo: key 0 for all statuses, then one entry per
        /// CheckPayStatusEnum member.
        /// </summary>
        private void LoadCheckPayStatusTypes()
        {
            var items = new List<KeyValuePair<long, string>>
            {
                new KeyValuePair<long, string>(0, FilterMessages.AllStatuses)
            };

            foreach (AppEnums.CheckPayStatusEnum status in Enum.GetValues(typeof(AppEnums.CheckPayStatusEnum)))
            {
                var displayName = AppEnumHelper.GetName(status);
                items.Add(new KeyValuePair<long, string>((long)status, displayName));
            }

            this.CmbStatusTypes.DataSource = items;
            this.CmbStatusTypes.DisplayMember = FrmStndReportName_System.key;
            this.CmbStatusTypes.ValueMember = FrmStndReportName_System.value;

            // The status filter likewise starts on value 1 rather than "all".
            this.CmbStatusTypes.SelectedValue = 1L;
            _selectedStatusTypeId = 1;
        }

        /// <summary>
        /// Fills the period combo and selects Year without starting a load.
        /// </summary>
        private void LoadPeriodTypes()
        {
            // Setting DataSource and SelectedValue below would raise SelectedIndexChanged and
            // start a load before the year list exists. The designer already attached this
            // handler, so the removal here followed by the add at the end leaves exactly one
            // subscription.
            cmbPeriod.SelectedIndexChanged -= cmbPeriod_SelectedIndexChanged;

            // The list order is the dropdown order: LastSevenDay, LastOneMonth, Year, Season,
            // Month.
            var periodTypes = new List<PeriodTypeDto>
            {
                new PeriodTypeDto { Key = IReport_PeriodType.LastSevenDay, Value = GraphTitles.LastSevenDaysLabel },
                new PeriodTypeDto { Key = IReport_PeriodType.LastOneMonth, Value = GraphTitles.LastOneMonthLabel },
                new PeriodTypeDto { Key = IReport_PeriodType.Year, Value = GraphTitles.PeriodYear },
                new PeriodTypeDto { Key = IReport_PeriodType.Season, Value = GraphTitles.PeriodSeason },
                new PeriodTypeDto { Key = IReport_PeriodType.Month, Value = GraphTitles.PeriodMonth },
            };

            cmbPeriod.DataSource = periodTypes;
            cmbPeriod.DisplayMember = FrmStndReportName_System.key;
            cmbPeriod.ValueMember = FrmStndReportName_System.value;
            cmbPeriod.SelectedValue = IReport_PeriodType.Year;

            // Set directly because the change handler is detached while SelectedValue changes
            // above, so nothing else would copy the value.
            _periodRadioValue = IReport_PeriodType.Year; // Set default

            cmbPeriod.SelectedIndexChanged += cmbPeriod_SelectedIndexChanged;
        }

        /// <summary>
        /// Rebuilds the year combo for a period and resets the selection to its "all" entry. Item
        /// counts per period are LastSevenDay 1, LastOneMonth 54 and Year 13. Season has one more
        /// than PersianSeasons, and Month has one more than the picked years, or 2 when none are
        /// picked. defaultYear is used only in that last case.
        /// </summary>
        private void LoadGridYears(string period, int defaultYear)
        {
            // The handler is off while the item list is replaced and index 0 is set, so rebuilding
            // does not start a load. The caller starts one itself when needed. Removing first
            // keeps a single subscription across repeated calls.
            cmbYear.SelectedIndexChanged -= cmbYear_SelectedIndexChanged;

            var items = new List<string>();

            // The period is lower-cased before comparing, so these branches match only if the
            // IReport_PeriodType constants are lower-case.
            var prd = period.ToLower();

            if (prd == IReport_PeriodType.LastSevenDay)
            {
                items.Add(FilterMessages.AllDays);
            }
            else if (prd == IReport_PeriodType.LastOneMonth)
            {
                items.Add(FilterMessages.AllWeeks);
                // Index n selects week n, for up to 53 weeks.
                for (int layer = 1; layer <= 53; layer++)
                {
                    items.Add($@"{FilterMessages.WeekPeriodPrefix} {layer}");
                }
            }
            else if (prd == IReport_PeriodType.Year)
            {
                items.Add(FilterMessages.AllMonths);
                for (int i = 1; i <= 12; i++)
                {
                    // Index i holds month i, so the index later stored in _selectedYear is the
                    // month number, e.g. 1 for the first month.
                    items.Add(DateTimeHelper.GetPersianMonthName(i));
                }
            }
            else if (prd == IReport_PeriodType.Season)
            {
                items.Add(FilterMessages.AllSeasons);
                foreach (string s in DateTimeHelper.PersianSeasons)
                {
                    items.Add(s);
                }
            }
            else if (prd == IReport_PeriodType.Month)
            {
                // Month mode lists actual years, which Cmbyear_SelectedIndexChangedAsync parses
                // back from the item text.
                items.Add(FilterMessages.AllYears);
                if (years != null && years.Count > 0)
                {
                    // SelectYears returns years in ascending order, so this list is in year order
                    // as well.
                    items.AddRange(years.Select(y => y.ToString()));
                }
                else items.Add(defaultYear.ToString());
            }

            cmbYear.DataSource = items;
            cmbYear.SelectedIndex = 0;
            cmbYear.SelectedIndexChanged += cmbYear_SelectedIndexChanged;
            // SelectedIndex is 0 here, so this always resets the filter to "all".
            _selectedYear = cmbYear.SelectedIndex;
        }

        #region Event Handlers

        #region CheckType
        /// <summary>
        /// Designer-attached handler. RunSafe starts the async update without blocking the combo
        /// event.
        /// </summary>
        private void cmbCheckType_SelectedIndexChanged(object? sender, EventArgs e)
        {

            EventHandlerExtensions.RunSafe(CmbCheckType_SelectedIndexChangedAsync, "Cmb_SelectedIndexChanged");
        }
        /// <summary>
        /// Reads the key of the selected entry, 0 for all types or an enum value, and then reloads.
        /// </summary>
        private async Task CmbCheckType_SelectedIndexChangedAsync()
        {
            // The "as" cast yields null for anything other than a KeyValuePair<long, string>, and
            // null falls back to 0, meaning all types.
            var selectedKeyValue = CmbCheckTypes.SelectedItem as KeyValuePair<long, string>?;
            _selectedCheckTypeId = selectedKeyValue?.Key ?? 0;
            await LoadGridDataAsync();
        }

        #endregion

        #region StatusType

        /// <summary>
        /// Status counterpart of the check type handler, attached in InitializeComponent.
        /// </summary>
        private void cmbStatusType_SelectedIndexChanged(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(CmbStatusType_SelectedIndexChangedAsync, "CmbStatus_SelectedIndexChanged");
        }

        /// <summary>
        /// Same flow as CmbCheckType_SelectedIndexChangedAsync, writing _selectedStatusTypeId
        /// instead.
        /// </summary>
        private async Task CmbStatusType_SelectedIndexChangedAsync()
        {
            var selectedKeyValue = CmbStatusTypes.SelectedItem as KeyValuePair<long, string>?;
            _selectedStatusTypeId = selectedKeyValue?.Key ?? 0;
            await LoadGridDataAsync();
        }

        #endregion

        #region Period

        private void cmbPeriod_SelectedIndexChanged(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(CmbPeriod_SelectedIndexChangedAsync, "CmbPeriod_SelectedIndexChanged");
        }

        /// <summary>
        /// Stores the new period, rebuilds the year list for it and reloads. Rebuilding sets
        /// _selectedYear to 0, so switching period always drops an earlier month, season or week
        /// choice.
        /// </summary>
        private async Task CmbPeriod_SelectedIndexChangedAsync()
        {
            if (cmbPeriod.SelectedValue != null)
            {
                // SelectedValue is null while the combo is being bound; the guard skips that case.
                _periodRadioValue = cmbPeriod.SelectedValue.ToString() ?? IReport_PeriodType.Year;

                LoadGridYears(_periodRadioValue, _currentPersianYear);
                await LoadGridDataAsync();
            }
        }

        #endregion

        #region CmbYear

        /// <summary>
        /// Attached and detached only by LoadGridYears, so rebuilding the list never reaches this
        /// handler.
        /// </summary>
        private void cmbYear_SelectedIndexChanged(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(Cmbyear_SelectedIndexChangedAsync, "CmbYear_SelectedIndexChanged");
        }
        /// <summary>
        /// For example, picking "1402" in Month mode sets _selectedYear to 1402. Picking the fifth
        /// item in Year mode sets it to 5, the fifth month.
        /// </summary>
        private async Task Cmbyear_SelectedIndexChangedAsync()
        {
            // In Month mode the item text is a year. If parsing fails, the previous _selectedYear
            // is kept. In other modes the index is the period number.
            if (_periodRadioValue.Equals(IReport_PeriodType.Month, StringComparison.OrdinalIgnoreCase))
            {
                if (cmbYear.SelectedIndex == 0)
                {
                    _selectedYear = 0;
                }
                else if (int.TryParse(cmbYear.SelectedItem?.ToString(), out int selectedYear))
                {
                    _selectedYear = selectedYear;
                }
            }
            else
            {
                _selectedYear = cmbYear.SelectedIndex;
            }

            await LoadGridDataAsync();
        }
        #endregion

        #endregion

        #region Data Loading
        /// <summary>
        /// Builds the report rows from the current filter fields and binds them. SQL narrows
        /// CheckPays by DocDate, type and status. The matching CheckPayDetails give each cheque an
        /// effective date, and the year and period filters test that date in memory. Float account
        /// names are then looked up, rows are projected, the live search is applied and the list is
        /// bound. Any caller may run this while an earlier call is still running.
        /// </summary>
        private async Task LoadGridDataAsync()
        {
            // Cancelling the previous source makes any load still in flight stop at its next
            // ThrowIfCancellationRequested or awaited query. Each call owns a fresh source, so
            // _cts always points at the newest call.
            _cts?.Cancel();
            var cts = new CancellationTokenSource();
            _cts = cts;
            CancellationToken cancellationToken = cts.Token;

            if (!IsDisposed)
            {
                // Disabling the grid blocks row selection and the view buttons' row reads while
                // rows are replaced. The finally block of the newest load turns it back on.
                DgrForm.Enabled = false;
                // The source is cleared up front. If the load is cancelled or fails, it stays null
                // and the chart button shows its no-data message.
                DgrForm.DataSource = null;
            }

            FrmMain.ShowMarqueeProgress(true, StringMessages.Loading);
            // Yielding once returns control to the message loop, so the disabled grid and the
            // progress bar can paint before the query work continues.
            await Task.Yield();

            try
            {
                try
                {
                    // Each load creates its own context and disposes it at the end of this block,
                    // so a cancelled older load and a newer one never share a context.
                    await using (DBContext db = await _dbContextFactory.CreateDbContextAsync(cancellationToken))
                    {
                        #region CheckPayItemsQuery
                        // Cheques whose DocDate is DateTime.MinValue count as undated and never
                        // reach the report.
                        var checkpayQuery = db.CheckPays.AsNoTracking().Where(c => c.DocDate != DateTime.MinValue);
                        // ToGregorianDate does not depend on c, so EF Core evaluates it once when
                        // the query runs and sends the result as a parameter.
                        if (!string.IsNullOrEmpty(_fromDate))
                        {
                            // The from/to bounds test the cheque's own DocDate in the database.
                            // The year and period filters below test the effective date instead,
                            // so a cheque inside this range can still be dropped there.
                            checkpayQuery = checkpayQuery.Where(c => c.DocDate >= DateTimeHelper.ToGregorianDate(_fromDate));
                        }

                        if (!string.IsNullOrEmpty(_toDate))
                        {
                            checkpayQuery = checkpayQuery.Where(c => c.DocDate <= DateTimeHelper.ToGregorianDate(_toDate));
                        }

                        // Zero values skip these two conditions, which is how the "all" combo
                        // entries reach the query.
                        if (_selectedCheckTypeId > 0)
                        {
                            checkpayQuery = checkpayQuery.Where(p => p.CheckTypeId == _selectedCheckTypeId);
                        }

                        if (_selectedStatusTypeId > 0)
                        {
                            checkpayQuery = checkpayQuery.Where(p => p.CheckPayStatusTypeId == _selectedStatusTypeId);
                        }
                        #endregion
                        cancellationToken.ThrowIfCancellationRequested();
                        // Only the listed columns are read, and the query honours the token, so a
                        // cancel during the read ends it with an OperationCanceledException.
                        var CheckPayDatas = await checkpayQuery.Select(c => new
                        {
                            c.Id,
                            c.DocDate,
                            c.DueDate,
                            c.DocNo,
                            c.BankName,
                            c.BranchInfo,
                            c.BankAccountNumber,
                            c.SerialNumber,
                            c.SayyadiId,
                            c.Issuer,
                            c.Amount,
                            c.CheckPayStatusTypeId,
                            c.CheckTypeId,
                            c.FloatAccountId,
                            c.Description
                        }).ToListAsync(cancellationToken);

                        cancellationToken.ThrowIfCancellationRequested();
                        // Binding an empty list rather than leaving null gives the grid a data
                        // source, so btnToChart_Click takes its chart branch. The return still
                        // runs the finally block, which re-enables the grid.
                        if (CheckPayDatas.Count == 0)
                        {
                            if (!IsDisposed)
                            {
                                DgrForm.DataSource = new SortableBindingList<object>(new List<object>());
                                DgrForm.ClearSelection();
                            }
                            return;
                        }

                        // Progress text changes only update the status bar; they do not affect the
                        // result.
                        FrmMain.SetProgressStatus(StringMessages.ExtractingData);
                        var checkPayIds = CheckPayDatas.Select(c => c.Id).ToList();

                        // checkPayIds is a list, so its Contains becomes an IN list in SQL with
                        // one value per cheque found above.
                        var checkPayDetailQuery = db.CheckPayDetails.AsNoTracking().Where(p => checkPayIds.Contains(p.CheckPayId));

                        var CheckPayDetailDatas = await checkPayDetailQuery.Select(p => new
                        {
                            p.Id,
                            p.CheckPayId,
                            p.CheckPayStatusTypeId,
                            p.DocDate,
                            p.InsertServerDateTime
                        }).ToListAsync(cancellationToken);

                        cancellationToken.ThrowIfCancellationRequested();

                        FrmMain.SetProgressStatus(StringMessages.BuildingReport);

                        // For each cheque, this picks the detail row whose status equals the
                        // cheque's current status, newest by InsertServerDateTime, with the higher
                        // Id breaking ties. For example, two status-2 rows both inserted at 10:00
                        // with Ids 7 and 9 give the DocDate of Id 9. With no such row,
                        // EffectiveDate stays DateTime.MinValue and HasMatchingDetail is false.
                        // The inner scan runs over every detail once per cheque.
                        var _latestStatusDict = CheckPayDatas.Select(c =>
                        {
                            var latestDetail = CheckPayDetailDatas
                                .Where(p => p.CheckPayId == c.Id && p.CheckPayStatusTypeId == c.CheckPayStatusTypeId)
                                .OrderByDescending(p => p.InsertServerDateTime)
                                .ThenByDescending(p => p.Id)
                                .FirstOrDefault();

                            // The results are keyed by cheque id in ToDictionary, which throws on
                            // a repeated key, so each Id in CheckPayDatas must be distinct.
                            return new
                            {
                                CheckPayId = c.Id,
                                EffectiveDate = latestDetail?.DocDate ?? DateTime.MinValue,
                                HasMatchingDetail = latestDetail != null
                            };
                        }).ToDictionary(p => p.CheckPayId);

                        // This falls back to the cheque's DocDate when no detail matched or the
                        // matched detail has no date.
                        DateTime GetEffectiveDate(long checkPayId, DateTime docDate)
                        {
                            // For example, a cheque dated in one month whose matching detail has a
                            // DocDate in a later month is judged by the later date. A MinValue
                            // detail date falls through to the cheque's own DocDate.
                            if (_latestStatusDict.TryGetValue(checkPayId, out var latest) && latest.EffectiveDate != DateTime.MinValue)
                                return latest.EffectiveDate;
                            return docDate;
                        }

                        // With no years chosen, only the current Persian year is searched.
                        // searchYears refers to the years field itself, not a copy.
                        List<int> searchYears;
                        if (years.Count == 0)
                        {
                            searchYears = [_currentPersianYear];
                        }
                        else
                        {
                            searchYears = years;
                        }

                        // Years become strings so they can be compared with the first four
                        // characters of Persian date text; 1403 becomes "1403".
                        List<string> _periodFilterValues = searchYears.Select(y => y.ToString()).ToList();

                        var checkPayFilteredYearDatas = CheckPayDatas.Where(c =>
                        {
                            DateTime checkPayDate = GetEffectiveDate(c.Id, c.DocDate);

                            if (checkPayDate == DateTime.MinValue)
                                return false;

                            // The year is matched on the first four characters of the Persian
                            // date, so ToPersianDate must begin with a four-digit year.
                            return _periodFilterValues.Contains(DateTimeHelper.ToPersianDate(checkPayDate).Substring(0, 4));
                        }).ToList();

                        // _selectedYear is 0 for the "all" entry. In Month mode it holds a real
                        // year such as 1402. In every other mode it holds the combo index: index 3
                        // means the third month, season or week. That index is turned into one
                        // range per searched year.
                        if (_selectedYear > 0)
                        {
                            if (_periodRadioValue.Equals(IReport_PeriodType.Month, StringComparison.OrdinalIgnoreCase))
                            {
                                // For example, with years 1402 and 1403 searched and 1402 chosen,
                                // only cheques whose effective Persian date starts with "1402"
                                // remain.
                                checkPayFilteredYearDatas = checkPayFilteredYearDatas.Where(c => DateTimeHelper.ToPersianDate(GetEffectiveDate(c.Id, c.DocDate)).Substring(0, 4) == _selectedYear.ToString()).ToList();
                            }
                            else
                            {
                                var periodRanges = new List<(string Start, string End)>();
                                // One range is built per searched year. With years 1402 and 1403
                                // and the third season chosen, two ranges are built, and a cheque
                                // in either one is kept.
                                foreach (int year in searchYears)
                                {
                                    var (start, end) = DateTimeHelper.GetPeriodRange(year, _selectedYear, _periodRadioValue);
                                    periodRanges.Add((start, end));
                                }

                                checkPayFilteredYearDatas = checkPayFilteredYearDatas.Where(c =>
                                {
                                    string persianDate = DateTimeHelper.ToPersianDate(GetEffectiveDate(c.Id, c.DocDate));
                                    // Persian date strings are compared as text, so this range
                                    // test holds only while ToPersianDate and GetPeriodRange both
                                    // produce fixed-width, zero-padded dates in year-month-day
                                    // order.
                                    return periodRanges.Any(r => string.Compare(persianDate, r.Start) >= 0 && string.Compare(persianDate, r.End) <= 0);
                                }).ToList();
                            }
                        }

                        cancellationToken.ThrowIfCancellationRequested();
                        FrmMain.SetProgressStatus(StringMessages.LoadingFloatAccounts);

                        // Ids of 0 or less are skipped. An id with no FloatAccounts row shows
                        // DateTimeHelper.Null in the grid.
                        var floatAccountIds = checkPayFilteredYearDatas.Where(c => c.FloatAccountId > 0).Select(c => c.FloatAccountId).Distinct().ToList();
                        // Stays empty when no cheque has a positive FloatAccountId, and then the
                        // account query is skipped entirely.
                        var _floatId_floatNameDict = new Dictionary<long, string>();
                        if (floatAccountIds.Any())
                        {
                            var floatAccounts = await db.FloatAccounts.AsNoTracking()
                                .Where(f => floatAccountIds.Contains(f.Id))
                                .Select(f => new { f.Id, f.Name })
                                .ToListAsync(cancellationToken);

                            foreach (var floatAccount in floatAccounts)
                            {
                                // Assigning by index rather than Add means a repeated account id
                                // cannot throw.
                                _floatId_floatNameDict[floatAccount.Id] = floatAccount.Name;
                            }
                        }

                        cancellationToken.ThrowIfCancellationRequested();
                        FrmMain.SetProgressStatus(StringMessages.Finalizing);

                        // rowNumber is captured by the projection lambda below and increases once
                        // per projected cheque as ToList enumerates them.
                        int rowNumber = 1;
                        // The search text is read at load time, so a debounced load uses whatever
                        // the box holds then. Matching uses string.Contains, which is
                        // case-sensitive. Amount and the date columns are not searched.
                        string _liveSearch = ToolbarMain.TxtLiveSearch.Text.Trim();

                        // RowNumber is taken while projecting, before the live-search filter runs.
                        // Rows kept after a search therefore keep their earlier numbers, e.g. 1,
                        // 4, 7.
                        var result = checkPayFilteredYearDatas.Select(c =>
                        {
                            // The shown EffectiveDate comes only from a matching detail, while
                            // Period uses GetEffectiveDate, which falls back to DocDate. So a
                            // cheque without a matching detail shows Null as its effective date
                            // but is still placed in a period by its DocDate.
                            bool hasMatchingDetail = _latestStatusDict.TryGetValue(c.Id, out var latest) && latest.HasMatchingDetail;
                            string effectivePersianDate = DateTimeHelper.ToPersianDate(GetEffectiveDate(c.Id, c.DocDate));

                            return new
                            {
                                RowNumber = rowNumber++,
                                Period = DateTimeHelper.GetPeriodValue(effectivePersianDate, _periodRadioValue),
                                DocDate = DateTimeHelper.ToPersianDate(c.DocDate),
                                EffectiveDate = hasMatchingDetail ? DateTimeHelper.ToPersianDate(latest!.EffectiveDate) : DateTimeHelper.Null,
                                DocNo = c.DocNo,
                                BankName = c.BankName,
                                BranchInfo = c.BranchInfo,
                                BankAccountNumber = c.BankAccountNumber,
                                SerialNumber = c.SerialNumber,
                                SayyadiId = c.SayyadiId,
                                Issuer = c.Issuer,
                                Amount = c.Amount,
                                DueDate = c.DueDate != DateTime.MinValue ? DateTimeHelper.ToPersianDate(c.DueDate) : DateTimeHelper.Null,
                                CheckType = AppEnumHelper.GetName((AppEnums.CheckType)c.CheckTypeId),
                                Status = AppEnumHelper.GetName((AppEnums.CheckPayStatusEnum)c.CheckPayStatusTypeId),
                                FloatAccount = (c.FloatAccountId > 0) && _floatId_floatNameDict.ContainsKey(c.FloatAccountId) ? _floatId_floatNameDict[c.FloatAccountId] : DateTimeHelper.Null,
                                Description = c.Description,
                                Id = c.Id,
                                RefrenceId = c.FloatAccountId
                            };
                        }).Where(e =>
                        {
                            // The text was trimmed, so a whitespace-only box counts as empty here
                            // and every row is kept.
                            if (!string.IsNullOrWhiteSpace(_liveSearch))
                            {
                                return (e.DocNo?.Contains(_liveSearch) ?? false) ||
                                       (e.BankName?.Contains(_liveSearch) ?? false) ||
                                       (e.BranchInfo?.Contains(_liveSearch) ?? false) ||
                                       (e.BankAccountNumber?.Contains(_liveSearch) ?? false) ||
                                       (e.SerialNumber?.Contains(_liveSearch) ?? false) ||
                                       (e.SayyadiId?.Contains(_liveSearch) ?? false) ||
                                       (e.Issuer?.Contains(_liveSearch) ?? false) ||
                                       (e.Status?.Contains(_liveSearch) ?? false) ||
                                       (e.CheckType?.Contains(_liveSearch) ?? false) ||
                                       (e.FloatAccount?.Contains(_liveSearch) ?? false) ||
                                       (e.Description?.Contains(_liveSearch) ?? false);
                            }
                            return true;
                        }).ToList();

                        cancellationToken.ThrowIfCancellationRequested();
                        FrmMain.SetProgressStatus(StringMessages.Completing);
                        // A load that finishes after the form is disposed skips binding, but its
                        // finally block still runs.
                        if (!IsDisposed)
                        {
                            // Rows are anonymous objects, and each column finds its value by
                            // property name through DataPropertyName. Theming runs after binding
                            // so the alternating colours apply to the new rows.
                            DgrForm.DataSource = new SortableBindingList<object>(result);
                            ThemeManager.SetupAlternatingRows(DgrForm, CurrentTheme);
                            DgrForm.ClearSelection();
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    // Other failures are shown only while the form is still open, and always
                    // logged. The grid keeps the null source set at the start of the load.
                    if (!IsDisposed) CustomMessageBox.Show("خطا در بارگذاری داده‌ها: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    AppLogger.LogError(ex);
                }
            }
            finally
            {
                // Only the load that is still the newest clears _cts, re-enables the grid and
                // hides the progress bar. A load that a newer call has replaced skips this, so it
                // cannot unlock the grid while the newer load is still running. Each load always
                // disposes its own source.
                if (_cts == cts)
                {
                    _cts = null;
                    if (!IsDisposed) DgrForm.Enabled = true;
                    FrmMain.ShowMarqueeProgress(false, string.Empty);
                }
                cts.Dispose();
            }
        }
        #endregion
        #region Grid Configuration

        /// <summary>
        /// Builds the fixed column set. Columns.Clear removes earlier columns first, so running it
        /// again would not duplicate them.
        /// </summary>
        private void ConfigureGridColumns()
        {
            // Id and RefrenceId are bound but permanently hidden, so the view and profile buttons
            // can still read them from CurrentRow.
            DgrForm.PermanentlyHiddenColumns.AddRange([ColName_Hidden.Id, ColName_Hidden.RefrenceId]);
            DgrForm.ShowTotals = true;
            // Only Amount is summed in the totals row.
            DgrForm.ColumnsToSum.AddRange([ColName_CheckPayRpt.Amount]);
            DgrForm.Columns.Clear();
            // Only the listed columns appear. Each Name, used as DataPropertyName, must equal a
            // property of the row objects built in LoadGridDataAsync, or that column stays empty.
            DgrForm.AutoGenerateColumns = false;
            DgrForm.AllowUserToAddRows = false;
            DgrForm.ReadOnly = true;
            DgrForm.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            var columns = new[]
            {
                new { Name = ColName_CheckPayRpt.RowNumber, Header = ColHeader_CheckPayRpt.RowNumber, Width = 50, Type = AppEnums.DataType.Text },
                new { Name = ColName_CheckPayRpt.Period, Header = ColHeader_CheckPayRpt.Period, Width = 100, Type = AppEnums.DataType.Text },
                new { Name = ColName_CheckPayRpt.DocDate, Header = ColHeader_CheckPayRpt.DocDate, Width = 85, Type = AppEnums.DataType.Date },
                new { Name = ColName_CheckPayRpt.FloatAccount, Header = ColHeader_CheckPayRpt.FloatAccount, Width = 110, Type = AppEnums.DataType.Text },
                new { Name = ColName_CheckPayRpt.DocNo, Header = ColHeader_CheckPayRpt.DocNo, Width = 80, Type = AppEnums.DataType.Text },
                new { Name = ColName_CheckPayRpt.BankName, Header = ColHeader_CheckPayRpt.BankName, Width = 70, Type = AppEnums.DataType.Text },
                new { Name = ColName_CheckPayRpt.BranchInfo, Header = ColHeader_CheckPayRpt.BranchInfo, Width = 140, Type = AppEnums.DataType.Text },
                new { Name = ColName_CheckPayRpt.SerialNumber, Header = ColHeader_CheckPayRpt.SerialNumber, Width = 90, Type = AppEnums.DataType.Text },
                new { Name = ColName_CheckPayRpt.BankAccountNumber, Header = ColHeader_CheckPayRpt.BankAccountNumber, Width = 110, Type = AppEnums.DataType.Text },
                new { Name = ColName_CheckPayRpt.Issuer, Header = ColHeader_CheckPayRpt.Issuer, Width = 120, Type = AppEnums.DataType.Text },
                new { Name = ColName_CheckPayRpt.SayyadiId, Header = ColHeader_CheckPayRpt.SayyadiId, Width = 80, Type = AppEnums.DataType.Text },
                new { Name = ColName_CheckPayRpt.DueDate, Header = ColHeader_CheckPayRpt.DueDate, Width = 125, Type = AppEnums.DataType.Date },
                new { Name = ColName_CheckPayRpt.EffectiveDate, Header = ColHeader_CheckPayRpt.EffectiveDate, Width = 120, Type = AppEnums.DataType.Date },
                new { Name = ColName_CheckPayRpt.Amount, Header = ColHeader_CheckPayRpt.Amount, Width = 110, Type = AppEnums.DataType.Decimal },
                new { Name = ColName_CheckPayRpt.CheckType, Header = ColHeader_CheckPayRpt.CheckType, Width = 80, Type = AppEnums.DataType.Text },
                new { Name = ColName_CheckPayRpt.Status, Header = ColHeader_CheckPayRpt.Status, Width = 100, Type = AppEnums.DataType.Text },
                new { Name = ColName_CheckPayRpt.Description, Header = ColHeader_CheckPayRpt.Description, Width = 150, Type = AppEnums.DataType.Text },
                new { Name = ColName_Hidden.Id, Header = ColHeader_Hidden.Id, Width = 50, Type = AppEnums.DataType.Text },
                new { Name = ColName_Hidden.RefrenceId, Header = ColHeader_Hidden.RefrenceId, Width = 50, Type = AppEnums.DataType.Text }
             };

            foreach (var col in columns)
            {
                // Every width in the list is positive, so this makes each column visible. The two
                // id columns are kept out of view by PermanentlyHiddenColumns instead.
                var dataGridViewColumn = new DataGridViewTextBoxColumn
                {
                    Name = col.Name,
                    HeaderText = col.Header,
                    Width = col.Width,
                    DataPropertyName = col.Name,
                    Visible = col.Width > 0
                };

                // Only Amount is Decimal in the list and none is Number, so only Amount gets the
                // number format and left alignment. Date columns stay plain text because the rows
                // already hold Persian date strings.
                if (col.Type == AppEnums.DataType.Decimal || col.Type == AppEnums.DataType.Number)
                {
                    dataGridViewColumn.DefaultCellStyle.Format = StringMessages.NumberFormat;
                    dataGridViewColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                }

                DgrForm.Columns.Add(dataGridViewColumn);
            }
        }

        /// <summary>
        /// Exports the grid as currently bound to a landscape PDF titled with the report name. A
        /// failure shows the exception message.
        /// </summary>
        private void btnToPDF_Click(object? sender, EventArgs e)
        {
            try
            {
                // QuestPDF needs a license type set before it generates a document, so it is set
                // on every export.
                QuestPDF.Settings.License = LicenseType.Community;
                QuestPdfExportHelper.ExportToPdf(DgrForm, "گزارش چک های دریافتی/پرداختی", landscapeOrientation: true);
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show(ErrorMessages.FormPdfExportError + ex.Message);
            }
        }
        private void btnToExcel_Click(object? sender, EventArgs e)
        {
            try
            {
                // Rows.Count is read from the grid itself, so an empty bound list also stops here
                // with a warning.
                if (DgrForm.Rows.Count == 0)
                {
                    CustomMessageBox.Show(ErrorMessages.NoDataToExport, "هشدار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Example: a date like 1403/05/12 gives 1403_05_12_CheckPaymentReport.xlsx,
                // assuming the date separator is the slash.
                string fileName = DateTimeHelper.GetCurrentPersianDate().Replace(StringMessages.PersianDateSep, StringMessages.Underscore).Trim() + "_CheckPaymentReport.xlsx";
                ExcelExportHelper.ExportToExcel(DgrForm, fileName, "گزارش چک های دریافتی/پرداختی");
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show(ErrorMessages.FormExcelExportError + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// DataSource is null before the first load binds, while a load is running and after a
        /// cancelled or failed load. In those cases only the plain message appears.
        /// </summary>
        private void btnToChart_Click(object? sender, EventArgs e)
        {
            if (DgrForm.DataSource != null)
            {
                var chartForm = new ChartForm(DgrForm);
                chartForm.Show();
            }
            else
            {
                MessageBox.Show("داده‌ای برای نمودار یافت نشد.");
            }
        }

        /// <summary>
        /// Raised by the toolbar when the search text changes. Every change goes through the
        /// debounce rather than loading directly.
        /// </summary>
        private void btnLiveSearch_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(LiveSearchDebounceAsync, "btnLiveSearch_Click");
        }

        /// <summary>
        /// For example, typing two letters 100 ms apart cancels the first wait, and a single load
        /// starts 300 ms after the second letter.
        /// </summary>
        private async Task LiveSearchDebounceAsync()
        {
            // Each change cancels and replaces the previous 300 ms wait, so a load starts only
            // after a 300 ms pause in typing. A cancelled wait ends quietly.
            _delayCts?.Cancel();
            // The old source is disposed right after its cancel, because its wait has no further
            // use for it.
            _delayCts?.Dispose();
            _delayCts = new CancellationTokenSource();
            CancellationToken token = _delayCts.Token;

            try
            {
                await Task.Delay(300, token);
                // The load is not tied to the debounce token. Once started, it is stopped only by
                // a newer load, a refresh or closing the form.
                await LoadGridDataAsync();
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <summary>
        /// Clears the search box and schedules a reload so the search filter is dropped from the
        /// grid.
        /// </summary>
        private void btnCancelSearch_Click(object? sender, EventArgs e)
        {
            if (!IsDisposed)
            {
                ToolbarMain.TxtLiveSearch.Text = string.Empty; 
                // The cleared text is picked up by a load that starts after the same 300 ms
                // debounce.
                EventHandlerExtensions.RunSafe(LiveSearchDebounceAsync, "btnLiveSearch_Click");
            }
        }
        /// <summary>
        /// Builds a modal dialog listing every Persian year found in the DocDate values of
        /// CheckPays and CheckPayDetails. It returns the checked years, or the current year when
        /// none are checked.
        /// </summary>
        private List<int> SelectYears()
        {
            // The dialog is created before the try, so the finally block can dispose it whatever
            // happens afterwards.
            var items =  new Common.BaseForm
                {
                    Text = "انتخاب سال",
                    Width = 200,
                    Height = 300,
                    StartPosition = FormStartPosition.CenterScreen,
                    RightToLeft = RightToLeft.Yes,
                    RightToLeftLayout = true,
                    MaximizeBox = false,
                    MinimizeBox = false,
                    Font = new Font(Session.CurrentFont.FontFamily, Session.CurrentFont.Size)
                };

            try
            {
                var checkedListBox = new CheckedListBox
                {
                    Dock = DockStyle.Fill,
                    CheckOnClick = true
                };

                var t = new Button
                {
                    Text = ButtonCaptions.OK,
                    Dock = DockStyle.Bottom,
                    Font = new Font(Session.CurrentFont.FontFamily, Session.CurrentFont.Size),
                    Height = 34,
                };
                // The context is created synchronously and the query runs on the calling thread,
                // so the dialog opens only after both tables have been read.
                using (var context = _dbContextFactory.CreateDbContext())
                {
                    // AsEnumerable moves the Persian conversion, the union and the sort into
                    // memory, so every dated row of both tables is read.
                    List<int> Yearlist = context.CheckPays
                   .AsNoTracking()
                   .Where(h => h.DocDate != DateTime.MinValue)
                   .Select(c => c.DocDate)
                   .AsEnumerable()
                   .Select(s => int.Parse(DateTimeHelper.ToPersianDate(s).Substring(0, 4)))
                   .Union(
                       context.CheckPayDetails
                       .AsNoTracking()
                       .Where(h => h.DocDate != DateTime.MinValue)
                       .Select(c => c.DocDate)
                       .AsEnumerable()
                       .Select(s => int.Parse(DateTimeHelper.ToPersianDate(s).Substring(0, 4)))
                   )
                   .Distinct()
                   .OrderBy(s => s)
                   .ToList();

                    foreach (int year in Yearlist)
                    {
                        // Years are added as boxed ints, which the (int) cast and OfType<int>
                        // below rely on.
                        checkedListBox.Items.Add(year);
                    }

                    // Years chosen earlier are pre-checked so the picker reopens with the current
                    // selection.
                    if (years.Count > 0)
                    {
                        for (int i = 0; i < checkedListBox.Items.Count; i++)
                        {
                            if (years.Contains((int)checkedListBox.Items[i]))
                            {
                                checkedListBox.SetItemChecked(i, true);
                            }
                        }
                    }

                    items.Controls.Add(checkedListBox);
                    items.Controls.Add(t);
                    List<int> result = [];
                    // result changes only on OK. Setting DialogResult closes the modal dialog.
                    // Closing it any other way leaves result empty.
                    t.Click += (s, e) =>
                    {
                        result = checkedListBox.CheckedItems.OfType<int>().ToList();
                        items.DialogResult = DialogResult.OK;
                    };

                    // ShowDialog blocks until OK or the close box ends the dialog, and only then
                    // does the code below read result.
                    items.ShowDialog();

                    // An empty selection falls back to the current year, so years is never empty
                    // after picking.
                    if (result.Count == 0) result.Add(_currentPersianYear);

                    // The returned list replaces the years field in BtnSelectYears_ClickAsync.
                    return result;
                }
            }
            finally
            {
                // Disposing the dialog also disposes the list box and button added to it.
                items?.Dispose();
            }
        }

        #endregion

        /// <summary>
        /// Click handler for btnChart, attached in LoadDataAsync. RunSafe runs the async year pick
        /// from this synchronous event.
        /// </summary>
        private void BtnSelectYears_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(BtnSelectYears_ClickAsync, "BtnSelectYears_Click");
        }

        private async Task BtnSelectYears_ClickAsync()
        {
            // The year combo is rebuilt for the current period before reloading, because Month
            // mode lists the chosen years.
            years = SelectYears();
            LoadGridYears(_periodRadioValue, _currentPersianYear);
            // The reload uses the new years for both the year filter and, in Month mode, the year
            // combo just rebuilt.
            await LoadGridDataAsync();
        }

        /// <summary>
        /// Lays out the toolbar at the top, then a single-row filter table, then the grid below,
        /// anchored to all four sides. The table's five columns hold, in order, panel3 with
        /// btnChart at 110 px, flpYear with the check type combo and flpStatus with the status
        /// combo at 195 px each, flpCheckType with the period combo at 165 px, and flpDate with
        /// cmbYear taking the remaining width.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DgrForm = new Belvivex.App.Controls.DataGridViewTotals();
            ToolbarMain = new Belvivex.App.Controls.BaseToolbar();
            tableLayoutPanel1 = new TableLayoutPanel();
            flpYear = new FlowLayoutPanel();
            label4 = new Label();
            CmbCheckTypes = new Belvivex.App.Controls.CustomComboBox();
            flpDate = new FlowLayoutPanel();
            label2 = new Label();
            cmbYear = new Belvivex.App.Controls.CustomComboBox();
            flpCheckType = new FlowLayoutPanel();
            label1 = new Label();
            cmbPeriod = new Belvivex.App.Controls.CustomComboBox();
            flpStatus = new FlowLayoutPanel();
            label3 = new Label();
            CmbStatusTypes = new Belvivex.App.Controls.CustomComboBox();
            panel3 = new Panel();
            btnChart = new Button();
            ((System.ComponentModel.ISupportInitialize)DgrForm).BeginInit();
            tableLayoutPanel1.SuspendLayout();
            flpYear.SuspendLayout();
            flpDate.SuspendLayout();
            flpCheckType.SuspendLayout();
            flpStatus.SuspendLayout();
            panel3.SuspendLayout();
            SuspendLayout();
            // 
            // DgrForm
            // 
            DgrForm.AllowUserToAddRows = false;
            DgrForm.AllowUserToOrderColumns = true;
            DgrForm.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            DgrForm.BackgroundColor = Color.FromArgb(127, 179, 201);
            DgrForm.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle1.Font = new Font(ControlsCaptions.Font, 10F, FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = Color.White;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            DgrForm.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            DgrForm.ColumnHeadersHeight = 32;
            DgrForm.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new Font(ControlsCaptions.Font, 9.2F);
            dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = Color.SteelBlue;
            dataGridViewCellStyle2.SelectionForeColor = Color.White;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            DgrForm.DefaultCellStyle = dataGridViewCellStyle2;
            DgrForm.EnableHeadersVisualStyles = false;
            DgrForm.Font = new Font(ControlsCaptions.Font, 9.2F);
            DgrForm.Location = new Point(0, 73);
            DgrForm.Name = "DgrForm";
            DgrForm.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle3.Font = new Font(ControlsCaptions.Font, 9.5F);
            dataGridViewCellStyle3.ForeColor = Color.White;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            DgrForm.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            DgrForm.RowHeadersWidth = 20;
            DgrForm.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            DgrForm.Size = new Size(1184, 376);
            DgrForm.TabIndex = 13;
            DgrForm.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            DgrForm.TotalRowFont = new Font(ControlsCaptions.Font, 9.5F);
            DgrForm.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            DgrForm.TotalRowHeight = 25;
            // 
            // ToolbarMain
            // 
            ToolbarMain.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ToolbarMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ToolbarMain.BackColor = Color.FromArgb(232, 240, 242);
            ToolbarMain.Font = new Font(ControlsCaptions.Font, 9.2F);
            ToolbarMain.ForeColor = Color.FromArgb(26, 46, 53);
            ToolbarMain.Location = new Point(0, 2);
            ToolbarMain.Margin = new Padding(0);
            ToolbarMain.MinimumSize = new Size(500, 25);
            ToolbarMain.Name = "ToolbarMain";
            ToolbarMain.RightToLeft = RightToLeft.Yes;
            ToolbarMain.Size = new Size(1184, 27);
            ToolbarMain.TabIndex = 15;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.BackColor = Color.FromArgb(232, 240, 242);
            tableLayoutPanel1.ColumnCount = 5;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 195F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 195F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 165F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(flpYear, 1, 0);
            tableLayoutPanel1.Controls.Add(flpDate, 4, 0);
            tableLayoutPanel1.Controls.Add(flpCheckType, 3, 0);
            tableLayoutPanel1.Controls.Add(flpStatus, 2, 0);
            tableLayoutPanel1.Controls.Add(panel3, 0, 0);
            tableLayoutPanel1.Font = new Font(ControlsCaptions.Font, 9.2F);
            tableLayoutPanel1.ForeColor = Color.FromArgb(26, 46, 53);
            tableLayoutPanel1.Location = new Point(0, 32);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Size = new Size(1184, 38);
            tableLayoutPanel1.TabIndex = 31;
            // 
            // flpYear
            // 
            flpYear.BackColor = Color.FromArgb(232, 240, 242);
            flpYear.Controls.Add(label4);
            flpYear.Controls.Add(CmbCheckTypes);
            flpYear.Dock = DockStyle.Fill;
            flpYear.Font = new Font(ControlsCaptions.Font, 9.2F);
            flpYear.ForeColor = Color.FromArgb(26, 46, 53);
            flpYear.Location = new Point(882, 3);
            flpYear.Name = "flpYear";
            flpYear.Padding = new Padding(3);
            flpYear.Size = new Size(189, 32);
            flpYear.TabIndex = 29;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.BackColor = Color.Transparent;
            label4.Font = new Font(ControlsCaptions.Font, 9.2F);
            label4.ForeColor = Color.FromArgb(26, 46, 53);
            label4.Location = new Point(125, 6);
            label4.Margin = new Padding(3);
            label4.Name = "label4";
            label4.Size = new Size(55, 21);
            label4.TabIndex = 27;
            label4.Text = ColHeader_CheckPayRpt.CheckType;
            // 
            // CmbCheckTypes
            // 
            CmbCheckTypes.BackColor = Color.FromArgb(127, 179, 201);
            CmbCheckTypes.DropDownStyle = ComboBoxStyle.DropDownList;
            CmbCheckTypes.FlatStyle = FlatStyle.Flat;
            CmbCheckTypes.Font = new Font(ControlsCaptions.Font, 9.2F);
            CmbCheckTypes.ForeColor = Color.FromArgb(26, 46, 53);
            CmbCheckTypes.FormattingEnabled = true;
            CmbCheckTypes.Location = new Point(8, 3);
            CmbCheckTypes.Margin = new Padding(0);
            CmbCheckTypes.Name = "CmbCheckTypes";
            CmbCheckTypes.Size = new Size(114, 27);
            CmbCheckTypes.TabIndex = 28;
            CmbCheckTypes.SelectedIndexChanged += cmbCheckType_SelectedIndexChanged;
            // 
            // flpDate
            // 
            flpDate.BackColor = Color.FromArgb(232, 240, 242);
            flpDate.Controls.Add(label2);
            flpDate.Controls.Add(cmbYear);
            flpDate.Dock = DockStyle.Fill;
            flpDate.Font = new Font(ControlsCaptions.Font, 9.2F);
            flpDate.ForeColor = Color.FromArgb(26, 46, 53);
            flpDate.Location = new Point(3, 3);
            flpDate.Name = "flpDate";
            flpDate.Padding = new Padding(3, 1, 3, 1);
            flpDate.Size = new Size(513, 32);
            flpDate.TabIndex = 5;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.BackColor = Color.Transparent;
            label2.Font = new Font(ControlsCaptions.Font, 9.2F);
            label2.ForeColor = Color.FromArgb(26, 46, 53);
            label2.Location = new Point(432, 4);
            label2.Margin = new Padding(3);
            label2.Name = "label2";
            label2.Size = new Size(72, 21);
            label2.TabIndex = 27;
            label2.Text = "سال(های):";
            // 
            // cmbYear
            // 
            cmbYear.BackColor = Color.FromArgb(127, 179, 201);
            cmbYear.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbYear.FlatStyle = FlatStyle.Flat;
            cmbYear.Font = new Font(ControlsCaptions.Font, 9.2F);
            cmbYear.ForeColor = Color.FromArgb(26, 46, 53);
            cmbYear.FormattingEnabled = true;
            cmbYear.Location = new Point(332, 1);
            cmbYear.Margin = new Padding(0);
            cmbYear.Name = "cmbYear";
            cmbYear.Size = new Size(97, 27);
            cmbYear.TabIndex = 28;
            // 
            // flpCheckType
            // 
            flpCheckType.BackColor = Color.FromArgb(232, 240, 242);
            flpCheckType.Controls.Add(label1);
            flpCheckType.Controls.Add(cmbPeriod);
            flpCheckType.Dock = DockStyle.Fill;
            flpCheckType.Font = new Font(ControlsCaptions.Font, 9.2F);
            flpCheckType.ForeColor = Color.FromArgb(26, 46, 53);
            flpCheckType.Location = new Point(522, 3);
            flpCheckType.Name = "flpCheckType";
            flpCheckType.Padding = new Padding(3);
            flpCheckType.Size = new Size(159, 32);
            flpCheckType.TabIndex = 0;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.BackColor = Color.Transparent;
            label1.Font = new Font(ControlsCaptions.Font, 9.2F);
            label1.ForeColor = Color.FromArgb(26, 46, 53);
            label1.Location = new Point(95, 6);
            label1.Margin = new Padding(3);
            label1.Name = "label1";
            label1.Size = new Size(55, 21);
            label1.TabIndex = 29;
            label1.Text = "دوره زمانی:";
            // 
            // cmbPeriod
            // 
            cmbPeriod.BackColor = Color.FromArgb(127, 179, 201);
            cmbPeriod.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbPeriod.FlatStyle = FlatStyle.Flat;
            cmbPeriod.Font = new Font(ControlsCaptions.Font, 9.2F);
            cmbPeriod.ForeColor = Color.FromArgb(26, 46, 53);
            cmbPeriod.FormattingEnabled = true;
            cmbPeriod.Location = new Point(7, 3);
            cmbPeriod.Margin = new Padding(0);
            cmbPeriod.Name = "cmbPeriod";
            cmbPeriod.Size = new Size(85, 27);
            cmbPeriod.TabIndex = 30;
            cmbPeriod.SelectedIndexChanged += cmbPeriod_SelectedIndexChanged;
            // 
            // flpStatus
            // 
            flpStatus.BackColor = Color.FromArgb(232, 240, 242);
            flpStatus.Controls.Add(label3);
            flpStatus.Controls.Add(CmbStatusTypes);
            flpStatus.Dock = DockStyle.Fill;
            flpStatus.Font = new Font(ControlsCaptions.Font, 9.2F);
            flpStatus.ForeColor = Color.FromArgb(26, 46, 53);
            flpStatus.Location = new Point(687, 3);
            flpStatus.Name = "flpStatus";
            flpStatus.Padding = new Padding(3);
            flpStatus.Size = new Size(189, 32);
            flpStatus.TabIndex = 3;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.BackColor = Color.Transparent;
            label3.Font = new Font(ControlsCaptions.Font, 9.2F);
            label3.ForeColor = Color.FromArgb(26, 46, 53);
            label3.Location = new Point(129, 6);
            label3.Margin = new Padding(3);
            label3.Name = "label3";
            label3.Size = new Size(51, 21);
            label3.TabIndex = 27;
            label3.Text = ColHeader_CheckPayRpt.Status;
            // 
            // CmbStatusTypes
            // 
            CmbStatusTypes.BackColor = Color.FromArgb(127, 179, 201);
            CmbStatusTypes.DropDownStyle = ComboBoxStyle.DropDownList;
            CmbStatusTypes.FlatStyle = FlatStyle.Flat;
            CmbStatusTypes.Font = new Font(ControlsCaptions.Font, 9.2F);
            CmbStatusTypes.ForeColor = Color.FromArgb(26, 46, 53);
            CmbStatusTypes.FormattingEnabled = true;
            CmbStatusTypes.Location = new Point(7, 3);
            CmbStatusTypes.Margin = new Padding(0);
            CmbStatusTypes.Name = "CmbStatusTypes";
            CmbStatusTypes.Size = new Size(119, 27);
            CmbStatusTypes.TabIndex = 28;
            CmbStatusTypes.SelectedIndexChanged += cmbStatusType_SelectedIndexChanged;
            // 
            // panel3
            // 
            panel3.BackColor = Color.FromArgb(232, 240, 242);
            panel3.Controls.Add(btnChart);
            panel3.Dock = DockStyle.Fill;
            panel3.Font = new Font(ControlsCaptions.Font, 9.2F);
            panel3.ForeColor = Color.FromArgb(26, 46, 53);
            panel3.Location = new Point(1077, 3);
            panel3.Name = "panel3";
            panel3.Size = new Size(104, 32);
            panel3.TabIndex = 30;
            // 
            // btnChart
            // 
            btnChart.BackColor = Color.Transparent;
            btnChart.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            btnChart.BackgroundImageLayout = ImageLayout.None;
            btnChart.FlatAppearance.BorderSize = 0;
            btnChart.FlatStyle = FlatStyle.Flat;
            btnChart.Font = new Font(ControlsCaptions.Font, 9.2F);
            btnChart.ForeColor = Color.FromArgb(26, 46, 53);
            btnChart.Location = new Point(5, 3);
            btnChart.Margin = new Padding(3, 3, 3, 0);
            btnChart.Name = "btnChart";
            btnChart.RightToLeft = RightToLeft.No;
            btnChart.Size = new Size(95, 27);
            btnChart.TabIndex = 29;
            btnChart.Text = "انتخاب سال";
            btnChart.TextAlign = ContentAlignment.MiddleRight;
            btnChart.UseVisualStyleBackColor = false;
            // 
            // FrmCheckPaymentReport
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(1184, 451);
            Controls.Add(tableLayoutPanel1);
            Controls.Add(ToolbarMain);
            Controls.Add(DgrForm);
            MinimumFormSize = new Size(816, 489);
            MinimumSize = new Size(816, 489);
            Name = "FrmCheckPaymentReport";
            Text = "گزارش چک های دریافتی/پرداختی";
            ((System.ComponentModel.ISupportInitialize)DgrForm).EndInit();
            tableLayoutPanel1.ResumeLayout(false);
            flpYear.ResumeLayout(false);
            flpYear.PerformLayout();
            flpDate.ResumeLayout(false);
            flpDate.PerformLayout();
            flpCheckType.ResumeLayout(false);
            flpCheckType.PerformLayout();
            flpStatus.ResumeLayout(false);
            flpStatus.PerformLayout();
            panel3.ResumeLayout(false);
            ResumeLayout(false);
        }
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                // This stops any in-flight load and any pending search wait. _cts stays set, so a
                // running load's finally still finds itself as the newest load and ends the
                // progress bar.
                _cts?.Cancel();

                // The search source is also disposed and cleared, so any later search change
                // starts from a fresh source.
                _delayCts?.Cancel();
                _delayCts?.Dispose();
                _delayCts = null;
            }
            catch { }

            base.OnFormClosing(e);
        }
        /// <summary>
        /// Only the designer container is disposed here. The child controls are disposed by the
        /// base form's disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
