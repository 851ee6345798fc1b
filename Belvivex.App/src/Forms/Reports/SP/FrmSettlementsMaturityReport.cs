/*
 * Shows sale invoices with their active maturity calculation, filtered by a Persian date range,
 * chosen years, period type, period and live search, and computes an amount-weighted average of
 * maturity days. The constructor builds the controls and runs InitializeFormAsync while the form
 * is hidden; Load then builds the grid columns and starts the first LoadDataAsync. The filter
 * controls update fields such as _periodType, _lastValidIndex, _selectedYears, _fromDate and
 * _toDate and start LoadDataAsync, which reads those fields and the search box, cancels any
 * earlier run through _loadCts and binds anonymous rows. The row buttons read hidden id properties
 * from the bound row by reflection and open invoice, settlement or profile forms.
 */
using Belvivex.Core.Helpers;
using Belvivex.App.Controls;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.Core.Data;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Theming;
using Belvivex.App.Dtos;
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Data.Models;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Reports.Prs;
using System.Globalization;
using QuestPDF.Infrastructure;

namespace Belvivex.App.Forms.Reports.SP
{
    /// <summary>
    /// All database access goes through contexts created per call from the injected factory, so no
    /// context outlives a single load or the year dialog.
    /// </summary>
    public class FrmSettlementsMaturityReport : BaseForm
    {
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// The current period filter. Zero means no period filter. For day, week, month and season
        /// types it is the selected index in cmbPeriod, whose index 0 is the placeholder. In Year
        /// mode it holds the chosen year number instead of an index.
        /// </summary>
        private int _lastValidIndex;
        /// <summary>
        /// Key of the selected operation type, left empty when no type is allowed. Within this form
        /// it is read only by GetPeriodLabel, which builds the export titles.
        /// </summary>
        private string _currentFilterKey = string.Empty;
        /// <summary>
        /// Persian date strings chosen through the two date pickers. Null or empty means no bound
        /// on that side, and LoadDataAsync converts each to Gregorian before filtering the invoice
        /// date.
        /// </summary>
        private string? _fromDate;
        private string? _toDate;
        /// <summary>
        /// Computed once when the form is created, from the first four characters of today's
        /// Persian date. It is the fallback year when no years are chosen, and the single entry of
        /// the Year list in that case.
        /// </summary>
        private readonly int _currentPersianYear = int.Parse(DateTimeHelper.GetCurrentPersianDate().Substring(0, 4));
        /// <summary>
        /// Belongs to the latest LoadDataAsync run and is null when no load is running. The run
        /// that created a source disposes it, so other code only cancels through this field.
        /// </summary>
        private CancellationTokenSource? _loadCts;
        /// <summary>
        /// Token source for the pending search delay. It is replaced on each keystroke.
        /// </summary>
        private CancellationTokenSource? _searchFilterCts;
        /// <summary>
        /// Years chosen in the year dialog. Empty means the current Persian year is used both for
        /// the Year list and for the year filter in LoadDataAsync.
        /// </summary>
        private List<int> _selectedYears = [];
        /// <summary>
        /// Key of the selected period type. It starts as Month to match the combo default set in
        /// LoadPeriodTypes.
        /// </summary>
        private string _periodType = SettlementType.Month;

        private System.ComponentModel.IContainer? components = null;
        private DataGridViewTotals MainDataGridView;
        private BaseToolbar MainToolbar;
        private ComboBox cmbPeriodType;
        private Label lblPeriodType;
        private TableLayoutPanel tlpFilters;
        private FlowLayoutPanel flpPeriodType;
        private FlowLayoutPanel flpSpacer;
        private FlowLayoutPanel flpSelectYears;
        private FlowLayoutPanel flpPeriod;
        private Label lblPeriod;
        private ComboBox cmbPeriod;
        private FlowLayoutPanel flpOperationType;
        private Label lblOperationType;
        private ComboBox cmbSPF;
        private FlowLayoutPanel flpAvgMaturity;
        private Button btnSelectYears;
        private Label lblAvgMaturity;

        public FrmSettlementsMaturityReport(IDbContextFactory<DBContext> dbContextFactory)
        {
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            // Toolbar wiring, combo lists and permissions are prepared while the form is hidden,
            // before Load triggers the first data load.
            this.RunWithHiddenLoading(() => InitializeFormAsync(), Resources.Resource.LoadReportForm);
            // Load fires when the form is first shown, after the constructor returns.
            Load += FormSettlementsMaturityReport_Load;
        }

        private void FormSettlementsMaturityReport_Load(object? sender, EventArgs e)
        {
            try
            {
                // Columns must exist before the first load binds data, because automatic column
                // generation is turned off.
                SetupDataGridViewColumns();
                // The load is handed to RunSafe with the Load resource text. LoadDataAsync catches
                // most of its own errors, so this catch mainly covers column setup.
                EventHandlerExtensions.RunSafe(() => LoadDataAsync(), Resources.Resource.Load);
            }
            catch (Exception ex)
            {
                // The error is logged first, and a message box is shown only while the form still
                // exists.
                AppLogger.LogError(ex);
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(Resources.Resource.ErrorLoadingForm + ex.Message, 
                        Resources.Resource.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// The order matters. Toolbar events are wired first, then the operation and period type
        /// combos are bound, then the period list is filled, and only then are buttons hidden by
        /// permission. Because ConfigureToolbarVisibility runs after AutoHideUnusedButtonsAsync,
        /// the permission checks set the final visibility of the six buttons they cover.
        /// </summary>
        private async Task InitializeFormAsync()
        {
            try
            {
                await SetupToolbarAsync();
                LoadOperationTypes();
                LoadPeriodTypes();
                // _periodType is Month at this point, so the period list is filled for months.
                // PeriodValue only matters in Year mode.
                PopulateSelectList(PeriodType: _periodType, PeriodValue: _currentPersianYear);
                ConfigureToolbarVisibility();
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                {
                    CustomMessageBox.Show($"{Resources.Resource.ErrorInInitializingForm}: {ex.Message}", 
                        Resources.Resource.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Subscribes each toolbar event to its handler in this form, then lets the toolbar hide
        /// buttons that have no use here.
        /// </summary>
        private async Task SetupToolbarAsync()
        {
            MainToolbar.FromDateClicked += DateTextBox_Click;
            // DateTextBox_Double_Click is bound to the to-date event and opens the picker for the
            // to-date box.
            MainToolbar.ToDateClicked += DateTextBox_Double_Click;
            MainToolbar.ViewClicked += BtnView_Click;
            MainToolbar.RefreshClicked += BtnRefresh_Click;
            MainToolbar.InvoiceSettlementClicked += BtnInvoiceSettlement_Click;
            MainToolbar.ToPDFClicked += BtnToPDF_Click;
            MainToolbar.ToExcelClicked += BtnToExcel_Click;
            MainToolbar.ToChartClicked += BtnToChart_Click;
            MainToolbar.LiveSearchChanged += TxtLiveSearch_TextChanged;
            MainToolbar.CancelSearchClicked += BtnCancelSearch_Click;
            MainToolbar.ProfileViewClicked += BtnProfileView_Click;
            MainToolbar.ExitClicked += BtnExit_Click;

            await MainToolbar.AutoHideUnusedButtonsAsync();
        }

        private void ConfigureToolbarVisibility()
        {
            // Each button is visible only when the permission service grants its key, whatever its
            // visibility was before.
            MainToolbar.BtnView.Visible = Session.PermissionService.Check(SettlementKeys.View);
            MainToolbar.BtnProfileView.Visible = Session.PermissionService.Check(SettlementKeys.ProfileView);
            MainToolbar.BtnInvoiceSettlement.Visible = Session.PermissionService.Check(SettlementKeys.InvSettlement);
            MainToolbar.BtnToExcel.Visible = Session.PermissionService.Check(SettlementKeys.ToExcel);
            MainToolbar.BtnToPDF.Visible = Session.PermissionService.Check(SettlementKeys.ToPDF);
            MainToolbar.BtnToChart.Visible = Session.PermissionService.Check(SettlementKeys.ToChart);
        }

        /// <summary>
        /// Permission is granted unless it is explicitly denied. Unknown keys are never allowed.
        /// </summary>
        private bool IsOperationTypeAllowed(string operationTypeKey)
        {
            return operationTypeKey switch
            {
                SettlementOperationType.Settlements => !Session.PermissionService.Deny(SettlementKeys.Settlements),
                SettlementOperationType.SettlementCalculations => !Session.PermissionService.Deny(SettlementKeys.SettlementCalculations),
                _ => false
            };
        }
        private void DateTextBox_Click(object? sender, EventArgs e)
        {
            // Opens the Persian date picker anchored to the from-date box and seeded with its
            // current text. The picked value comes back through FromDatePicker_DateSelected.
            FrmPersianDatePicker.ShowDatePicker(MainToolbar.TxtFromDate, FromDatePicker_DateSelected, this, true, 10,
                MainToolbar.TxtFromDate.Text, FrmPersianDatePicker.DatePickerMode.Default, null);
        }

        private void DateTextBox_Double_Click(object? sender, EventArgs e)
        {
            // Opens the picker for the to-date box, and the value comes back through
            // ToDatePicker_DateSelected.
            FrmPersianDatePicker.ShowDatePicker(MainToolbar.TxtToDate, ToDatePicker_DateSelected, this, true, 10,
                MainToolbar.TxtToDate.Text, FrmPersianDatePicker.DatePickerMode.Default, null);
        }

        /// <summary>
        /// Opens the sale invoice for the current row. A real, bound row with a positive invoice id
        /// is required.
        /// </summary>
        private void BtnView_Click(object? sender, EventArgs e)
        {
            if (IsDisposed) return;

            if (MainDataGridView.CurrentRow == null || MainDataGridView.CurrentRow.IsNewRow)
            {
                CustomMessageBox.Show(Resources.Resource.RecordNotFound, Resources.Resource.Message,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var dataBoundItem = MainDataGridView.CurrentRow.DataBoundItem;
            if (dataBoundItem == null) return;

            // The row is an anonymous type, so the id is read by name through reflection. If the
            // property is renamed in LoadDataAsync, this silently returns without opening
            // anything.
            var idProperty = dataBoundItem.GetType().GetProperty("InvoiceId");
            if (idProperty == null) return;

            var idValue = idProperty.GetValue(dataBoundItem);
            // The value is parsed from its string form, so any numeric property type works. Zero,
            // a negative number or text that is not numeric all count as invalid.
            if (idValue == null || !long.TryParse(idValue.ToString(), out var id) || id <= 0)
            {
                CustomMessageBox.Show(Resources.Resource.InvalidRecordNumber, Resources.Resource.Error,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            var salesInvoiceForm = FormFactory.CreateSaleInvoiceForm(id, false, true);
            // Show is non-modal, so the report stays usable while the invoice is open.
            salesInvoiceForm.Show();
        }

        /// <summary>
        /// Opens the settlement panel for the current row's invoice and account. The account id is
        /// validated before the invoice id, and both failures show the same message.
        /// </summary>
        private void BtnInvoiceSettlement_Click(object? sender, EventArgs e)
        {
            if (IsDisposed) return;

            if (MainDataGridView.CurrentRow == null || MainDataGridView.CurrentRow.IsNewRow)
            {
                CustomMessageBox.Show(Resources.Resource.RecordNotFound, Resources.Resource.Message,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var dataBoundItem = MainDataGridView.CurrentRow.DataBoundItem;
            if (dataBoundItem == null) return;

            // Both ids come from hidden grid columns. A missing property makes the click a silent
            // no-op, while a non-positive value shows an error.
            var pfIdProperty = dataBoundItem.GetType().GetProperty("PersonFloatAccountId");
            var idProperty = dataBoundItem.GetType().GetProperty("InvoiceId");

            if (pfIdProperty == null || idProperty == null)
            {
                return;
            }

            var pfIdValue = pfIdProperty.GetValue(dataBoundItem);
            var idValue = idProperty.GetValue(dataBoundItem);

            if (pfIdValue == null || !long.TryParse(pfIdValue.ToString(), out var pfId) || pfId <= 0)
            {
                CustomMessageBox.Show(Resources.Resource.InvalidRecordNumber, Resources.Resource.Error,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (idValue == null || !long.TryParse(idValue.ToString(), out var id) || id <= 0)
            {
                CustomMessageBox.Show(Resources.Resource.InvalidRecordNumber, Resources.Resource.Error,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            var settlementPanel = FormFactory.CreateInvoiceSettlementPanel(id, pfId);
            // The reload is tied to the panel's FormClosed event. The report stays usable while
            // the panel is open because Show is non-modal.
            settlementPanel.FormClosed += SettlementPanel_FormClosed;
            settlementPanel.Show();
        }

        private void SettlementPanel_FormClosed(object? sender, FormClosedEventArgs e)
        {
            // The report reloads after the settlement panel closes, so amounts and averages
            // reflect any changes made there.
            EventHandlerExtensions.RunSafe(() => LoadDataAsync(), Resources.Resource.Load);
        }

        /// <summary>
        /// Exports the grid as currently shown, in landscape, with the report title followed by the
        /// operation label.
        /// </summary>
        private void BtnToPDF_Click(object? sender, EventArgs e)
        {
            var periodLabel = GetPeriodLabel();
            try
            {
                // QuestPDF requires a license type to be set before any document is generated.
                QuestPDF.Settings.License = LicenseType.Professional;

                QuestPdfExportHelper.ExportToPdf(
                    MainDataGridView,
                    Resources.Resource.SPPeriodReportTitle + periodLabel,
                    isLandscape: true
                );
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show(Resources.Resource.ErrorOnExportToPDF + ex.Message);
            }
        }

        /// <summary>
        /// Exports the visible grid to Excel. The suggested file name is today's Persian date, a
        /// tilde and the operation label.
        /// </summary>
        private void BtnToExcel_Click(object? sender, EventArgs e)
        {
            try
            {
                // An empty grid shows a warning instead of producing an empty workbook.
                if (MainDataGridView.Rows.Count == 0)
                {
                    CustomMessageBox.Show(Resources.Resource.NoExportData, Resources.Resource.Message,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                var periodLabel = GetPeriodLabel();
                // Slashes in the Persian date are replaced with hyphens because '/' cannot appear
                // in a Windows file name.
                var defaultFileName = $"{DateTimeHelper.GetCurrentPersianDate().Replace("/", "-").Trim()}~{periodLabel}.xlsx";
                ExcelExportHelper.ExportToExcel(MainDataGridView, defaultFileName,
                        Resources.Resource.SPPeriodReportTitle + periodLabel);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show(Resources.Resource.ErrorOnExportToExcel + ex.Message,
                    Resources.Resource.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void BtnToChart_Click(object? sender, EventArgs e)
        {
            // DataSource is null while a load is running or before the first load finishes.
            if (MainDataGridView.DataSource != null)
            {
                // Each click creates a new chart window built from the grid's current contents.
                var chartForm = new Common.ChartForm(MainDataGridView);
                chartForm.Show();
            }
            else
            {
                // When nothing is bound, a fixed notice is shown in a plain message box.
                MessageBox.Show("ابتدا داده‌ها را بارگذاری کنید.");
            }
        }

        private void BtnRefresh_Click(object? sender, EventArgs e)
        {
            // Refresh resets the filters before loading, rather than only reloading.
            EventHandlerExtensions.RunSafe(() => ResetFiltersAndReloadAsync(), Resources.Resource.Load);
        }

        /// <summary>
        /// Only the period type, the period selection and the search text are reset. _fromDate,
        /// _toDate and _selectedYears keep their values, so a refresh still applies the date range
        /// and the chosen years.
        /// </summary>
        private async Task ResetFiltersAndReloadAsync()
        {
            // The running load is cancelled first. Changing the combos below may fire their
            // handlers and start loads, and the final LoadDataAsync supersedes any of them.
            _loadCts?.Cancel();
            _periodType = SettlementType.Month;
            // _lastValidIndex is cleared before the combos change, so any load started by their
            // handlers already sees no period filter.
            _lastValidIndex = 0;

            if (!IsDisposed)
            {
                // Setting SelectedValue fires CmbPeriodType_SelectedIndexChanged when the value
                // actually changes. For example, switching from Week back to Month rebuilds the
                // period list and starts a load.
                cmbPeriodType.SelectedValue = SettlementType.Month;
                // Index 0 is the placeholder, so this removes any period selection even when the
                // period type did not change.
                cmbPeriod.SelectedIndex = 0;
                // Clearing a non-empty search box raises a text change, and that restarts the
                // debounce.
                MainToolbar.TxtLiveSearch.Text = string.Empty;
            }

            await LoadDataAsync();
        }

        private void TxtLiveSearch_TextChanged(object? sender, EventArgs e)
        {
            // Each text change restarts the debounce. The search text itself is read later, inside
            // LoadDataAsync.
            EventHandlerExtensions.RunSafe(() => WaitForSearchDebounceAsync(), Resources.Resource.Load);
        }

        private void BtnCancelSearch_Click(object? sender, EventArgs e)
        {
            // Only the text is cleared here, and no load is started directly.
            MainToolbar.TxtLiveSearch.Text = string.Empty;
        }

        /// <summary>
        /// Opens a person profile report tab for the current row's account. It uses the same row
        /// checks as the view button.
        /// </summary>
        private void BtnProfileView_Click(object? sender, EventArgs e)
        {
            if (IsDisposed) return;

            if (MainDataGridView.CurrentRow == null || MainDataGridView.CurrentRow.IsNewRow)
            {
                CustomMessageBox.Show(Resources.Resource.RecordNotFound, Resources.Resource.Message,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var dataBoundItem = MainDataGridView.CurrentRow.DataBoundItem;
            if (dataBoundItem == null) return;

            // This is the same reflection lookup as in the view button. Only the account id is
            // needed to open the profile tab.
            var pfIdProperty = dataBoundItem.GetType().GetProperty("PersonFloatAccountId");
            if (pfIdProperty == null) return;

            var pfIdValue = pfIdProperty.GetValue(dataBoundItem);

            if (pfIdValue == null || !long.TryParse(pfIdValue.ToString(), out var pfId) || pfId <= 0)
            {
                CustomMessageBox.Show(Resources.Resource.InvalidRecordNumber, Resources.Resource.Error,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The lambda captures the shared context factory and the parsed account id for the
            // profile report.
            TabManager.OpenTab(
                Resources.Resource.PersonProfileRptTabTitle,
                () => new FrmPersonProfileReport(_dbContextFactory, pfId),
                true);
        }

        private void BtnExit_Click(object? sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The label depends on the operation type in _currentFilterKey, not on the period type. An
        /// empty or unknown key gives the year label.
        /// </summary>
        private string GetPeriodLabel()
        {
            return _currentFilterKey switch
            {
                SettlementOperationType.Settlements => Resources.Resource.SPSettlements,
                SettlementOperationType.SettlementCalculations => Resources.Resource.SettlementCalculation,
                _ => Resources.Resource.SPYearLabel
            };
        }

        /// <summary>
        /// Builds the list from the two known operation keys, keeps only those the user is not
        /// denied, and binds it to cmbSPF by Key and Value.
        /// </summary>
        private void LoadOperationTypes()
        {
            var operationTypes = new List<SettlementOperationTypeDto>
            {
                new(){ Key = SettlementOperationType.Settlements, Value = Resources.Resource.SPSettlements },
                new(){ Key = SettlementOperationType.SettlementCalculations, Value = Resources.Resource.SettlementCalculation }
            }.Where(x => IsOperationTypeAllowed(x.Key))
                .ToList();

            cmbSPF.DataSource = operationTypes;
            cmbSPF.DisplayMember = nameof(SettlementOperationTypeDto.Value);
            cmbSPF.ValueMember = nameof(SettlementOperationTypeDto.Key);

            if (operationTypes.Count > 0)
            {
                // The calculation view is preferred when the user may see it. If neither type is
                // allowed, _currentFilterKey stays empty and GetPeriodLabel falls back to the year
                // label.
                if (operationTypes.FirstOrDefault(x => x.Key == SettlementOperationType.SettlementCalculations) is not null)
                {
                    // SelectedValue can match a key here because ValueMember was set to Key just
                    // above.
                    cmbSPF.SelectedValue = SettlementOperationType.SettlementCalculations;
                    _currentFilterKey = SettlementOperationType.SettlementCalculations;
                }
                else
                {
                    cmbSPF.SelectedIndex = 0;
                    _currentFilterKey = operationTypes[0].Key;
                }
            }
        }

        /// <summary>
        /// Runs when another operation type is picked. It changes the key used for export titles
        /// and starts a reload.
        /// </summary>
        private void CmbSPF_SelectedIndexChanged(object? sender, EventArgs e)
        {
            if (cmbSPF.SelectedItem is SettlementOperationTypeDto selectedOperation)
            {
                _currentFilterKey = selectedOperation.Key;
                EventHandlerExtensions.RunSafe(() => LoadDataAsync(), Resources.Resource.Load);
            }
        }

        /// <summary>
        /// Shows a modal dialog listing each Persian year that has a dated settlement, and returns
        /// the checked years. CheckedItems follows list order, so the result is in ascending order.
        /// </summary>
        private List<int> OpenSelectYearDialog()
        {
            // The dialog is a plain BaseForm built in code, laid out right to left and using the
            // session font.
            var selectionForm = new BaseForm
            {
                Text = Resources.Resource.SelectYear,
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
                var chkListBox = new CheckedListBox
                {
                    Dock = DockStyle.Fill,
                    CheckOnClick = true
                };

                var btnConfirm = new Button
                {
                    Text = Resources.Resource.Confirm,
                    Dock = DockStyle.Bottom,
                    Font = new Font(Session.CurrentFont.FontFamily, Session.CurrentFont.Size),
                    Height = 34,
                };

                // The context stays open until the method returns. ToList runs the query before
                // the dialog is shown.
                using var context = _dbContextFactory.CreateDbContext();
                // Conversion to Persian years cannot run in SQL, so every settlement row is pulled
                // into memory first. Rows holding DateTime.MinValue are skipped as undated.
                var distinctYears = context.InvoiceSettlements.AsEnumerable()
                    .Where(x => x.DocDate != DateTime.MinValue)
                    .Select(x => int.Parse(DateTimeHelper.ToPersianDate(x.DocDate).Substring(0, 4)))
                    .Distinct()
                    .OrderBy(x => x).ToList();

                foreach (var year in distinctYears)
                {
                    chkListBox.Items.Add(year);
                }

                selectionForm.Controls.Add(chkListBox);
                selectionForm.Controls.Add(btnConfirm);

                var selectedYear = new List<int>();

                // The lambda replaces the captured selectedYear list. Setting DialogResult closes
                // the modal dialog.
                btnConfirm.Click += (s, e) =>
                {
                    selectedYear = chkListBox.CheckedItems.OfType<int>().ToList();
                    selectionForm.DialogResult = DialogResult.OK;
                };

                // The dialog result is not checked. Closing without confirming leaves selectedYear
                // empty, and the fallback below handles that case.
                selectionForm.ShowDialog();

                // Closing the dialog or confirming with nothing checked falls back to the current
                // Persian year, so the report never gets an empty year list.
                if (!selectedYear.Any())
                {
                    selectedYear.Add(_currentPersianYear);
                }

                return selectedYear;
            }
            finally
            {
                // The dialog is disposed even when the query or ShowDialog throws.
                selectionForm?.Dispose();
            }
        }

        /// <summary>
        /// Replaces the chosen years and rebuilds the period list only in Year mode, because only
        /// that list depends on the years. The rebuild also resets the period filter to the
        /// placeholder, and then a reload starts.
        /// </summary>
        private void BtnSelectYears_Click(object? sender, EventArgs e)
        {
            _selectedYears = OpenSelectYearDialog();
            if (_periodType.Equals(SettlementType.Year, StringComparison.OrdinalIgnoreCase))
            {
                PopulateSelectList(_periodType, _currentPersianYear);
            }
            EventHandlerExtensions.RunSafe(() => LoadDataAsync(), Resources.Resource.Load);
        }

        /// <summary>
        /// Binds the five period types and selects Month.
        /// </summary>
        private void LoadPeriodTypes()
        {
            // The handler is detached during binding, so setting DataSource and the default Month
            // value does not trigger a reload before the form is initialised.
            cmbPeriodType.SelectedIndexChanged -= CmbPeriodType_SelectedIndexChanged;

            var periodType = new List<PeriodTypeDto>()
            {
                new (){ Key = SettlementType.Day, Value = Resources.Resource.DayPeriod },
                new (){ Key = SettlementType.Week, Value = Resources.Resource.WeekPeriod },
                new (){ Key = SettlementType.Month, Value = Resources.Resource.MonthPeriod},
                new (){ Key = SettlementType.Season, Value = Resources.Resource.SeasonPeriod},
                new (){ Key = SettlementType.Year, Value = Resources.Resource.YearPeriod}
            };

            cmbPeriodType.DataSource = periodType;
            cmbPeriodType.DisplayMember = nameof(PeriodTypeDto.Value);
            cmbPeriodType.ValueMember = nameof(PeriodTypeDto.Key);
            cmbPeriodType.SelectedValue = SettlementType.Month;

            _periodType = SettlementType.Month;

            // The designer already subscribes this handler, and the removal above took that
            // subscription off. Adding it back here leaves exactly one subscription.
            cmbPeriodType.SelectedIndexChanged += CmbPeriodType_SelectedIndexChanged;
        }

        /// <summary>
        /// Runs for user changes and for the reset in ResetFiltersAndReloadAsync. The period list
        /// is rebuilt for the new type before the load starts, so the load sees the new type with
        /// no period filter.
        /// </summary>
        private void CmbPeriodType_SelectedIndexChanged(object? sender, EventArgs e)
        {
            if (cmbPeriodType.SelectedValue != null)
            {
                _periodType = cmbPeriodType.SelectedValue.ToString() ?? SettlementType.Month;
                PopulateSelectList(_periodType, _currentPersianYear);
                EventHandlerExtensions.RunSafe(() => LoadDataAsync(), Resources.Resource.Load);
            }
        }

        private void CmbPeriod_SelectedIndexChanged(object? sender, EventArgs e)
        {
            // Index 0 is the placeholder. Any other Year entry is parsed and stored as the year
            // number, which LoadDataAsync compares with the date prefix.
            if (_periodType.Equals(SettlementType.Year, StringComparison.OrdinalIgnoreCase))
            {
                if (cmbPeriod.SelectedIndex == 0)
                {
                    _lastValidIndex = 0;
                }
                else
                {
                    // Year entries are plain year strings. If parsing fails, the previous
                    // _lastValidIndex stays in place.
                    if (int.TryParse(cmbPeriod.SelectedItem.ToString(), out var selectedYear))
                    {
                        _lastValidIndex = selectedYear;
                    }
                }
            }
            else
            {
                // For the other types the index is the period number. With Month, picking the
                // third month gives index 3, because the placeholder takes index 0.
                _lastValidIndex = cmbPeriod.SelectedIndex;
            }

            EventHandlerExtensions.RunSafe(() => LoadDataAsync(), Resources.Resource.Load);
        }


        /// <summary>
        /// The period type is lowercased before comparison. A case only matches when its
        /// SettlementType constant is lowercase too, and an unmatched type leaves the list empty.
        /// </summary>
        private void PopulateSelectList(string PeriodType, int PeriodValue)
        {
            var periodItems = new List<string>();
            var normalizedPeriodType = PeriodType.ToLower();

            switch (normalizedPeriodType)
            {
                case var _ when normalizedPeriodType == SettlementType.Day:
                    // Day mode lists only the placeholder, so _lastValidIndex stays 0 and no day
                    // filter can be chosen.
                    periodItems.Add(Resources.Resource.SelectDay);
                    break;

                case var _ when normalizedPeriodType == SettlementType.Week:
                    periodItems.Add(Resources.Resource.SelectWeek);
                    // Week offers 53 numbered weeks, so a week index runs from 1 to 53.
                    for (int i = 1; i <= 53; i++)
                    {
                        periodItems.Add($"{Resources.Resource.WeekPeriod} {i}");
                    }
                    break;

                case var _ when normalizedPeriodType == SettlementType.Month:
                    periodItems.Add(Resources.Resource.SelectMonth);
                    // Months are listed in order, so the selected index equals the Persian month
                    // number.
                    for (int i = 1; i <= 12; i++)
                    {
                        periodItems.Add(DateTimeHelper.GetPersianMonthName(i));
                    }
                    break;

                case var _ when normalizedPeriodType == SettlementType.Season:
                    periodItems.Add(Resources.Resource.SelectSeason);
                    // Seasons follow the order of DateTimeHelper.PersianSeasons, and the index is
                    // the position in that sequence, starting at 1.
                    foreach (var season in DateTimeHelper.PersianSeasons)
                    {
                        periodItems.Add(season);
                    }
                    break;

                case var _ when normalizedPeriodType == SettlementType.Year:
                    periodItems.Add(Resources.Resource.SelectYear);

                    // In Year mode the list offers the years picked in the dialog. With none
                    // picked, it offers only the given year.
                    if (_selectedYears != null && _selectedYears.Count > 0)
                    {
                        // Years appear in _selectedYears order, which is ascending when they come
                        // from the dialog.
                        periodItems.AddRange(_selectedYears.Select(x => x.ToString()));
                    }
                    else
                    {
                        // PeriodValue is used only in this branch.
                        periodItems.Add(PeriodValue.ToString());
                    }

                    break;
            }

            // The handler is detached while the list is rebound, so swapping DataSource and
            // resetting to the placeholder do not each start a load. Callers start the load
            // themselves.
            cmbPeriod.SelectedIndexChanged -= CmbPeriod_SelectedIndexChanged;
            cmbPeriod.DataSource = periodItems;
            cmbPeriod.SelectedIndex = 0;
            cmbPeriod.SelectedIndexChanged += CmbPeriod_SelectedIndexChanged;
            // The list always restarts at the placeholder, index 0, so a new period type begins
            // without a period filter.
            _lastValidIndex = cmbPeriod.SelectedIndex;
        }

        #region Data Grid & Method
        /// <summary>
        /// Sets up the totals grid with hidden id columns, three summed amount columns and a fixed
        /// column list bound by property name.
        /// </summary>
        private void SetupDataGridViewColumns()
        {
            // The id columns stay hidden permanently but remain bound, because the button handlers
            // read them from the row.
            MainDataGridView.PermanentlyHiddenColumns.AddRange(["PersonFloatAccountId", "InvoiceId"]);
            MainDataGridView.ShowTotals = true;
            // The total row sums the receivable, settled and remaining amounts. These names must
            // match column names defined below.
            MainDataGridView.ColumnsToSum.AddRange(["ReceivableAmount", "SettlementsTotalAmount", "RemainingAmount"]);
            // Columns are built by hand with AutoGenerateColumns off. Each DataPropertyName must
            // match a property of the rows built in LoadDataAsync.
            MainDataGridView.Columns.Clear();
            MainDataGridView.AutoGenerateColumns = false;
            MainDataGridView.AllowUserToAddRows = false;
            MainDataGridView.ReadOnly = true;
            MainDataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // Type only chooses formatting. Decimal gets the number format, DateTime gets the
            // short-date format and centring, and other types keep the default style.
            var columns = new[]
            {
                (Name: "RowNumber", Header: Resources.Resource.Row, Width: 50, Type: nameof(DateTime)),
                (Name: "Period", Header: Resources.Resource.Period, Width: 110, Type: nameof(String)),
                (Name: "DocDate", Header: Resources.Resource.DocDate, Width: 80, Type: nameof(String)),
                (Name: "DocNo", Header: Resources.Resource.PayableInvoiceDocNo, Width: 70, Type: nameof(String)),
                (Name: "PersonFloatAccountCode", Header: Resources.Resource.PayableFAccountCode, Width: 70, Type: nameof(String)),
                (Name: "PersonFloatAccountName", Header: Resources.Resource.PayableFAccountName, Width: 200, Type: nameof(String)),
                (Name: "MaturityCalculationDate", Header: Resources.Resource.EndDate, Width: 90, Type: nameof(String)),
                (Name: "ReceivableAmount", Header: Resources.Resource.ReceivableAmount, Width: 110, Type: nameof(Decimal)),
                (Name: "SettlementsTotalAmount", Header: Resources.Resource.MaturityTotalAmount, Width: 110, Type: nameof(Decimal)),
                (Name: "RemainingAmount", Header: Resources.Resource.RemainingAmount, Width: 110, Type: nameof(Decimal)),
                (Name: "SettlementsMaturityDays", Header: Resources.Resource.MaturityDays, Width: 70, Type: nameof(DateTime)),
                (Name: "InvoiceId", Header: "", Width: 0, Type: nameof(Int64)),
                (Name: "PersonFloatAccountId", Header: "", Width: 0, Type: nameof(Int64))
            };

            foreach (var col in columns)
            {
                var dataColumn = new DataGridViewTextBoxColumn()
                {
                    Name = col.Name,
                    HeaderText = col.Header,
                    Width = col.Width > 0 ? col.Width : 5,
                    DataPropertyName = col.Name,
                    Visible = col.Width > 0
                };

                if (col.Type == nameof(Decimal))
                {
                    dataColumn.DefaultCellStyle.Format = FormatPatterns.Number;
                    // Invariant culture keeps number grouping independent of the Persian UI
                    // culture.
                    dataColumn.DefaultCellStyle.FormatProvider = CultureInfo.InvariantCulture;
                    dataColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                }
                else if (col.Type == nameof(DateTime))
                {
                    dataColumn.DefaultCellStyle.Format = FormatPatterns.ShortDate;
                    dataColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    dataColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                }

                // These two columns are centred whatever their format type.
                if (col.Name == "RowNumber" || col.Name == "SettlementsMaturityDays")
                {
                    dataColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    dataColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                }

                MainDataGridView.Columns.Add(dataColumn);
            }
        }

        /// <summary>
        /// Loads sale invoices, applies the date, year, period and search filters, computes the
        /// weighted average and binds the rows. The database query filters only by invoice type and
        /// date range; the year, period and search filters run in memory on Persian date strings.
        /// </summary>
        private async Task LoadDataAsync()
        {
            // Each load cancels the one before it and owns its own token source. Comparing
            // _loadCts with cts later tells whether this run is still the latest.
            _loadCts?.Cancel();
            var cts = new CancellationTokenSource();
            _loadCts = cts;
            var token = cts.Token;

            if (!IsDisposed)
            {
                MainDataGridView.Enabled = false;
                // Clearing DataSource makes BtnToChart treat the grid as not loaded until this run
                // binds new rows.
                MainDataGridView.DataSource = null;
            }

            FrmMain.ShowMarqueeProgress(true, Resources.Resource.Loading);
            // This yields so the cleared grid and the progress bar can paint before the query
            // starts.
            await Task.Yield();

            try
            {
                // A run that was superseded during the yield stops here, before it opens a
                // context.
                token.ThrowIfCancellationRequested();

                // await using disposes the context when the try block exits, including on
                // cancellation.
                await using var context = await _dbContextFactory.CreateDbContextAsync(token);

                // Only sale invoices are read, without change tracking, because the rows are only
                // displayed.
                var query = context.Invoices.AsNoTracking()
                         .Where(x => x.InvoiceTypeId == (long)Belvivex.Core.Constants.AppEnums.InvoiceType.Sale);

                if (!string.IsNullOrEmpty(_fromDate))
                {
                    // The Persian bound is converted to Gregorian so the comparison runs in the
                    // database on DocDate. Both ends are inclusive.
                    var fromGDate = DateTimeHelper.ToGregorianDate(_fromDate);
                    query = query.Where(x => x.DocDate >= fromGDate);
                }

                if (!string.IsNullOrEmpty(_toDate))
                {
                    var toGDate = DateTimeHelper.ToGregorianDate(_toDate);
                    query = query.Where(x => x.DocDate <= toGDate);
                }

                // With no years picked, the report is limited to the current Persian year.
                List<int> targetYears = _selectedYears.Count == 0 ? [_currentPersianYear] : _selectedYears;
                // Years become strings so they can be compared with the first four characters of
                // the Persian date strings.
                var gYears = targetYears.Select(x => x.ToString()).ToList();

                token.ThrowIfCancellationRequested();
                FrmMain.SetProgressStatus(Resources.Resource.LoadingPayableInvoices);

                // At most one active maturity calculation is taken per invoice. When none is
                // active, SettlementCalculation is null and the later steps use zero or "not
                // available".
                var rawData = await query
                    .Select(x => new
                    {
                        InvoiceId = x.Id,
                        InvoiceDocDate = x.DocDate,
                        InvoiceDocNo = x.DocNo,
                        PersonFloatAccountCode = x.PersonFloatAccount != null ? x.PersonFloatAccount.Code : string.Empty,
                        PersonFloatAccountName = x.PersonFloatAccount != null ? x.PersonFloatAccount.Name : string.Empty,
                        ReceivableAmount = x.PayableAmount,
                        x.PersonFloatAccountId,
                        SettlementCalculation = x.InvoiceMaturityCalculations
                            .Where(c => c.IsActive == true)
                            .Select(c => new
                            {
                                c.TotalAmount,
                                c.MaturityDays,
                                c.DocDate
                            })
                            .FirstOrDefault()
                    })
                    .ToListAsync(token);

                token.ThrowIfCancellationRequested();

                // The form may have closed while the query was awaited. Touching controls after
                // that point would fail.
                if (IsDisposed) return;

                FrmMain.SetProgressStatus(Resources.Resource.ProcessingData);

                // Each invoice becomes a display row. DocDate holds the invoice date in Persian,
                // and MaturityCalculationDate holds the calculation's own date.
                var dataUI = rawData.Select(item =>
                {
                    // This is the invoice's own date converted to Persian, and it is later shown
                    // as DocDate.
                    var maturityDate = DateTimeHelper.ToPersianDate(item.InvoiceDocDate);
                    var calcDate = item.SettlementCalculation?.DocDate;
                    // A missing date or DateTime.MinValue counts as no calculation date.
                    var calcDatePersian = calcDate is not null && calcDate.Value != DateTime.MinValue
                        ? DateTimeHelper.ToPersianDate(calcDate.Value)
                        : Resources.Resource.NotAvailable;
                    // With no active calculation the settled amount is zero, so RemainingAmount
                    // later equals the full receivable amount.
                    var totalAmount = item.SettlementCalculation?.TotalAmount ?? Decimal.Zero;
                    // Maturity days stay nullable here, so a row without a calculation carries no
                    // value in that column.
                    var maturityDays = item.SettlementCalculation?.MaturityDays;
                    // Missing maturity days count as zero. The product is summed later as the
                    // numerator of the weighted average.
                    var weighted = (maturityDays ?? 0) * totalAmount;

                    return new
                    {
                        DocDate = maturityDate,
                        DocNo = item.InvoiceDocNo,
                        item.PersonFloatAccountCode,
                        item.PersonFloatAccountName,
                        MaturityCalculationDate = calcDatePersian,
                        item.ReceivableAmount,
                        SettlementsTotalAmount = totalAmount,
                        SettlementsMaturityDays = maturityDays,
                        WeightedValue = weighted,
                        item.InvoiceId,
                        item.PersonFloatAccountId
                    };
                }).ToList();

                token.ThrowIfCancellationRequested();

                // Rows are kept only when the first four characters of the Persian invoice date
                // match a target year. This assumes ToPersianDate always puts a four-digit year
                // first, the same assumption used for _currentPersianYear.
                var filteredData = dataUI.Where(x => gYears.Contains(x.DocDate.Substring(0, 4))).ToList();

                // Zero means the period combo is still on its "select" placeholder, so no period
                // filter is applied. In Year mode _lastValidIndex holds the chosen year itself,
                // not a list index.
                if (_lastValidIndex > 0)
                {
                    if (_periodType.Equals(SettlementType.Year, StringComparison.OrdinalIgnoreCase))
                    {
                        var yearStr = _lastValidIndex.ToString();
                        filteredData = filteredData.Where(x => x.DocDate.Substring(0, 4) == yearStr).ToList();
                    }
                    else
                    {
                        // Each target year gets its own range for the same period number. With
                        // month 3 and two chosen years, invoices from month 3 of either year are
                        // kept.
                        var ranges = new List<(string Start, string End)>();
                        foreach (var year in targetYears)
                        {
                            token.ThrowIfCancellationRequested();

                            // GetPeriodRange returns its bounds as strings, and they are compared
                            // with DocDate as text below.
                            var (start, end) = DateTimeHelper.GetPeriodRange(year, _lastValidIndex, _periodType);
                            ranges.Add((start, end));
                        }

                        // A row passes if its date falls inside the range of any target year. The
                        // range ends are inclusive. Ordinal string comparison orders dates
                        // correctly only while DocDate and the range bounds share one fixed-width,
                        // zero-padded layout.
                        filteredData = filteredData.Where(x =>
                            ranges.Any(r => string.CompareOrdinal(x.DocDate, r.Start) >= 0 && string.CompareOrdinal(x.DocDate, r.End) <= 0)
                        ).ToList();
                    }
                }

                token.ThrowIfCancellationRequested();

                FrmMain.SetProgressStatus(Resources.Resource.Filter);
                // The search text is read here, after the database query, so edits typed during
                // the query still apply. Contains is ordinal and case-sensitive, and it matches
                // either the name or the code.
                var searchText = MainToolbar.TxtLiveSearch.Text?.Trim() ?? string.Empty;

                // This projection keeps WeightedValue, which the average needs but the grid does
                // not show.
                var closedData = filteredData
                    .Where(x => string.IsNullOrWhiteSpace(searchText) ||
                        (x.PersonFloatAccountName != null && x.PersonFloatAccountName.Contains(searchText)) ||
                        (x.PersonFloatAccountCode != null && x.PersonFloatAccountCode.Contains(searchText)))
                    .Select(x => new
                    {
                        x.PersonFloatAccountCode,
                        x.PersonFloatAccountName,
                        x.MaturityCalculationDate,
                        x.ReceivableAmount,
                        x.SettlementsTotalAmount,
                        x.SettlementsMaturityDays,
                        x.DocDate,
                        x.DocNo,
                        x.WeightedValue,
                        x.InvoiceId,
                        x.PersonFloatAccountId
                    }).ToList();

                token.ThrowIfCancellationRequested();

                // This is an amount-weighted average: the sum of (days × amount) divided by the
                // sum of amounts. For example, 30 days on 1,000 and 60 days on 3,000 give (30,000
                // + 180,000) / 4,000 = 52.5 days. Invoices with no active calculation add zero to
                // both sums.
                var totalWeighted = closedData.Sum(x => x.WeightedValue);
                var totalSettlements = closedData.Sum(x => x.SettlementsTotalAmount);
                // If the total is zero or negative, the average is shown as zero. This avoids
                // dividing by zero when no row has an active calculation.
                var averageMaturityDays = totalSettlements > Decimal.Zero ? (totalWeighted / totalSettlements) : Decimal.Zero;

                FrmMain.SetProgressStatus(Resources.Resource.DataGridSetup);

                // Row numbers are assigned after all filters, so they run from 1 to the row count
                // without gaps.
                var finalData = closedData.Select((item, index) =>
                    new
                    {
                        RowNumber = index + 1,
                        Period = DateTimeHelper.GetPeriodValue(item.DocDate, _periodType),
                        item.DocDate,
                        item.DocNo,
                        item.PersonFloatAccountCode,
                        item.PersonFloatAccountName,
                        item.MaturityCalculationDate,
                        item.ReceivableAmount,
                        item.SettlementsTotalAmount,
                        RemainingAmount = item.ReceivableAmount - item.SettlementsTotalAmount,
                        item.SettlementsMaturityDays,
                        item.InvoiceId,
                        item.PersonFloatAccountId
                    }
                ).ToList();

                token.ThrowIfCancellationRequested();

                if (!IsDisposed)
                {
                    FrmMain.SetProgressStatus(Resources.Resource.Show);
                    // The average is rounded to two decimals, so 52.5 is shown as 52.5. With no
                    // rows, only the caption is shown.
                    lblAvgMaturity.Text = !finalData.Any() ? Resources.Resource.AverageMaturityDays : 
                                            $"{Resources.Resource.AverageMaturityDays}{Math.Round(averageMaturityDays,2)}{Resources.Resource.Day}";

                    // Rows are anonymous objects. The grid columns and the reflection lookups in
                    // the button handlers rely on these exact property names.
                    MainDataGridView.DataSource = new SortableBindingList<object>(finalData);
                    // Alternating row colours are applied after binding, using the form's current
                    // theme.
                    ThemeManager.SetupAlternatingRows(MainDataGridView, CurrentTheme);
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                // A failure is shown only if this run is still current and the form is open.
                // Superseded runs just log.
                if (!IsDisposed && _loadCts == cts)
                {
                    CustomMessageBox.Show(Resources.Resource.ErrorLoadingReport + ex.Message, Resources.Resource.Error,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                AppLogger.LogError(ex, "SettlementReport Load");
            }
            finally
            {
                // Only the latest load re-enables the grid and hides the progress bar. An older,
                // superseded run must not undo the state of a newer load that is still working.
                if (_loadCts == cts)
                {
                    _loadCts = null;
                    if (!IsDisposed)
                    {
                        MainDataGridView.Enabled = true;
                    }
                    FrmMain.ShowMarqueeProgress(false, string.Empty);
                }
                // Each run disposes only its own source. A current run has already cleared
                // _loadCts above, and a superseded run's field already points to a newer source,
                // so nothing cancels a disposed source through the field.
                cts.Dispose();
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                // Pending loads and search waits are cancelled so they stop before touching
                // disposed controls. Errors here are ignored so closing always proceeds.
                _loadCts?.Cancel();
                _searchFilterCts?.Cancel();
                // The search source is disposed here, while each load source is disposed by its
                // own LoadDataAsync run.
                _searchFilterCts?.Dispose();
                _searchFilterCts = null;
            }
            catch
            {
            }
            base.OnFormClosing(e);
        }

        /// <summary>
        /// This debounces live search. Each keystroke cancels the pending 300 ms wait, so only a
        /// pause in typing starts a load.
        /// </summary>
        private async Task WaitForSearchDebounceAsync()
        {
            // The previous source is cancelled before disposal, so its pending delay ends with
            // OperationCanceledException and that earlier call returns quietly.
            _searchFilterCts?.Cancel();
            _searchFilterCts?.Dispose();
            _searchFilterCts = new CancellationTokenSource();
            var token = _searchFilterCts.Token;

            try
            {
                await Task.Delay(300, token);

                // A load already in flight is cancelled by the new one, which reads the search box.
                await LoadDataAsync();
            }
            catch (OperationCanceledException)
            {
            }
        }

        #endregion

        private void FromDatePicker_DateSelected(string selectedDate)
        {
            // Only a valid Persian date is stored and reloaded. An invalid one leaves the previous
            // filter as it was.
            if (PersianDateValidator.IsValidPersianDate(selectedDate, out var errorMsg))
            {
                MainToolbar.TxtFromDate.Text = selectedDate;
                _fromDate = selectedDate;
                // The text box and the field are set before loading, so the load reads the new
                // lower bound.
                EventHandlerExtensions.RunSafe(async () => await LoadDataAsync(), Resources.Resource.Load);
            }
            else
            {
                CustomMessageBox.Show(errorMsg, Resources.Resource.Error, 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Mirrors FromDatePicker_DateSelected for the upper bound. An invalid date shows the
        /// validator's message and keeps the old bound.
        /// </summary>
        private void ToDatePicker_DateSelected(string selectedDate)
        {
            if (PersianDateValidator.IsValidPersianDate(selectedDate, out var errorMsg))
            {
                MainToolbar.TxtToDate.Text = selectedDate;
                _toDate = selectedDate;
                EventHandlerExtensions.RunSafe(() => LoadDataAsync(), Resources.Resource.Load);
            }
            else
            {
                CustomMessageBox.Show(errorMsg, Resources.Resource.Error,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Only the component container is disposed here. base.Dispose takes care of the form's
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer
        /// <summary>
        /// Creates and lays out all controls. The filter row is a five-column table holding the
        /// year button, period type, period, average label and a spacer. The operation type panel
        /// and the toolbar sit above it, and the grid below is anchored on all sides so it resizes
        /// with the form.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle columnHeadersStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeadersStyle = new DataGridViewCellStyle();
            MainDataGridView = new DataGridViewTotals();
            MainToolbar = new BaseToolbar();
            cmbPeriodType = new CustomComboBox();
            lblPeriodType = new Label();
            tlpFilters = new TableLayoutPanel();
            flpSelectYears = new FlowLayoutPanel();
            btnSelectYears = new Button();
            flpSpacer = new FlowLayoutPanel();
            flpPeriodType = new FlowLayoutPanel();
            flpPeriod = new FlowLayoutPanel();
            lblPeriod = new Label();
            cmbPeriod = new CustomComboBox();
            flpAvgMaturity = new FlowLayoutPanel();
            flpOperationType = new FlowLayoutPanel();
            lblOperationType = new Label();
            cmbSPF = new CustomComboBox();
            lblAvgMaturity = new Label();
            ((System.ComponentModel.ISupportInitialize)MainDataGridView).BeginInit();
            tlpFilters.SuspendLayout();
            flpSelectYears.SuspendLayout();
            flpPeriodType.SuspendLayout();
            flpPeriod.SuspendLayout();
            flpAvgMaturity.SuspendLayout();
            flpOperationType.SuspendLayout();
            SuspendLayout();
            // 
            // MainDataGridView
            // 
            MainDataGridView.AllowUserToAddRows = false;
            MainDataGridView.AllowUserToOrderColumns = true;
            MainDataGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            MainDataGridView.BackgroundColor = Color.FromArgb(127, 179, 201);
            MainDataGridView.BorderStyle = BorderStyle.None;
            columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            columnHeadersStyle.BackColor = Color.FromArgb(32, 81, 90);
            columnHeadersStyle.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            columnHeadersStyle.ForeColor = Color.White;
            columnHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeadersStyle.WrapMode = DataGridViewTriState.True;
            MainDataGridView.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            MainDataGridView.ColumnHeadersHeight = 32;
            MainDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = Color.FromArgb(232, 240, 242);
            defaultCellStyle.Font = new Font("Tahoma", 9.5F);
            defaultCellStyle.ForeColor = Color.FromArgb(26, 46, 53);
            defaultCellStyle.SelectionBackColor = Color.SteelBlue;
            defaultCellStyle.SelectionForeColor = Color.White;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            MainDataGridView.DefaultCellStyle = defaultCellStyle;
            MainDataGridView.EnableHeadersVisualStyles = false;
            MainDataGridView.Font = new Font("Tahoma", 9.5F);
            MainDataGridView.Location = new Point(0, 73);
            MainDataGridView.Name = "MainDataGridView";
            MainDataGridView.RightToLeft = RightToLeft.Yes;
            rowHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeadersStyle.BackColor = Color.FromArgb(32, 81, 90);
            rowHeadersStyle.Font = new Font("Tahoma", 9.5F);
            rowHeadersStyle.ForeColor = Color.White;
            rowHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeadersStyle.WrapMode = DataGridViewTriState.True;
            MainDataGridView.RowHeadersDefaultCellStyle = rowHeadersStyle;
            MainDataGridView.RowHeadersWidth = 20;
            MainDataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            MainDataGridView.Size = new Size(1184, 379);
            MainDataGridView.TabIndex = 13;
            MainDataGridView.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            MainDataGridView.TotalRowFont = new Font("Tahoma", 9.5F);
            MainDataGridView.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            MainDataGridView.TotalRowHeight = 25;
            // 
            // MainToolbar
            // 
            MainToolbar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            MainToolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            MainToolbar.BackColor = Color.FromArgb(232, 240, 242);
            MainToolbar.Font = new Font("Tahoma", 9.5F);
            MainToolbar.ForeColor = Color.FromArgb(26, 46, 53);
            MainToolbar.Location = new Point(247, 2);
            MainToolbar.Margin = new Padding(0);
            MainToolbar.MinimumSize = new Size(500, 30);
            MainToolbar.Name = "MainToolbar";
            MainToolbar.RightToLeft = RightToLeft.Yes;
            MainToolbar.Size = new Size(937, 30);
            MainToolbar.TabIndex = 15;
            // 
            // cmbPeriodType
            // 
            cmbPeriodType.BackColor = Color.FromArgb(127, 179, 201);
            cmbPeriodType.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbPeriodType.FlatStyle = FlatStyle.Flat;
            cmbPeriodType.Font = new Font("Tahoma", 9.5F);
            cmbPeriodType.ForeColor = Color.FromArgb(26, 46, 53);
            cmbPeriodType.FormattingEnabled = true;
            cmbPeriodType.Location = new Point(20, 3);
            cmbPeriodType.Margin = new Padding(0);
            cmbPeriodType.Name = "cmbPeriodType";
            cmbPeriodType.Size = new Size(110, 24);
            cmbPeriodType.TabIndex = 30;
            cmbPeriodType.SelectedIndexChanged += CmbPeriodType_SelectedIndexChanged;
            // 
            // lblPeriodType
            // 
            lblPeriodType.AutoSize = true;
            lblPeriodType.BackColor = Color.Transparent;
            lblPeriodType.Font = new Font("Tahoma", 9.5F);
            lblPeriodType.ForeColor = Color.FromArgb(26, 46, 53);
            lblPeriodType.Location = new Point(133, 6);
            lblPeriodType.Margin = new Padding(3);
            lblPeriodType.Name = "lblPeriodType";
            lblPeriodType.Size = new Size(88, 16);
            lblPeriodType.TabIndex = 29;
            lblPeriodType.Text = Resources.Resource.PeriodType;
            // 
            // tlpFilters
            // 
            tlpFilters.BackColor = Color.FromArgb(232, 240, 242);
            tlpFilters.ColumnCount = 5;
            tlpFilters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 17F));
            tlpFilters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
            tlpFilters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 21F));
            tlpFilters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 21F));
            tlpFilters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 21F));
            tlpFilters.Controls.Add(flpSelectYears, 0, 0);
            tlpFilters.Controls.Add(flpSpacer, 4, 0);
            tlpFilters.Controls.Add(flpPeriodType, 1, 0);
            tlpFilters.Controls.Add(flpPeriod, 2, 0);
            tlpFilters.Controls.Add(flpAvgMaturity, 3, 0);
            tlpFilters.Font = new Font("Tahoma", 9.5F);
            tlpFilters.ForeColor = Color.FromArgb(26, 46, 53);
            tlpFilters.Location = new Point(0, 35);
            tlpFilters.Name = "tlpFilters";
            tlpFilters.RowCount = 1;
            tlpFilters.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlpFilters.Size = new Size(1184, 35);
            tlpFilters.TabIndex = 31;
            // 
            // flpSelectYears
            // 
            flpSelectYears.BackColor = Color.FromArgb(232, 240, 242);
            flpSelectYears.Controls.Add(btnSelectYears);
            flpSelectYears.Dock = DockStyle.Fill;
            flpSelectYears.Font = new Font("Tahoma", 9.5F);
            flpSelectYears.ForeColor = Color.FromArgb(26, 46, 53);
            flpSelectYears.Location = new Point(986, 3);
            flpSelectYears.Name = "flpSelectYears";
            flpSelectYears.Padding = new Padding(3, 1, 3, 1);
            flpSelectYears.Size = new Size(195, 29);
            flpSelectYears.TabIndex = 5;
            // 
            // btnSelectYears
            // 
            btnSelectYears.BackColor = Color.Transparent;
            btnSelectYears.BackgroundImage = Properties.Resources.Wizard24x24;
            btnSelectYears.BackgroundImageLayout = ImageLayout.None;
            btnSelectYears.FlatAppearance.BorderSize = 0;
            btnSelectYears.FlatStyle = FlatStyle.Flat;
            btnSelectYears.Font = new Font("Tahoma", 9.5F);
            btnSelectYears.ForeColor = Color.FromArgb(26, 46, 53);
            btnSelectYears.Location = new Point(20, 1);
            btnSelectYears.Margin = new Padding(3, 0, 3, 0);
            btnSelectYears.Name = "btnSelectYears";
            btnSelectYears.RightToLeft = RightToLeft.No;
            btnSelectYears.Size = new Size(166, 27);
            btnSelectYears.TabIndex = 28;
            btnSelectYears.Text = Resources.Resource.SelectYear;
            btnSelectYears.TextAlign = ContentAlignment.MiddleRight;
            btnSelectYears.UseVisualStyleBackColor = false;
            btnSelectYears.Click += BtnSelectYears_Click;
            // 
            // flpSpacer
            // 
            flpSpacer.BackColor = Color.FromArgb(232, 240, 242);
            flpSpacer.Dock = DockStyle.Fill;
            flpSpacer.Font = new Font("Tahoma", 9.5F);
            flpSpacer.ForeColor = Color.FromArgb(26, 46, 53);
            flpSpacer.Location = new Point(3, 3);
            flpSpacer.Name = "flpSpacer";
            flpSpacer.Padding = new Padding(3);
            flpSpacer.Size = new Size(245, 29);
            flpSpacer.TabIndex = 3;
            // 
            // flpPeriodType
            // 
            flpPeriodType.BackColor = Color.FromArgb(232, 240, 242);
            flpPeriodType.Controls.Add(lblPeriodType);
            flpPeriodType.Controls.Add(cmbPeriodType);
            flpPeriodType.Dock = DockStyle.Fill;
            flpPeriodType.Font = new Font("Tahoma", 9.5F);
            flpPeriodType.ForeColor = Color.FromArgb(26, 46, 53);
            flpPeriodType.Location = new Point(750, 3);
            flpPeriodType.Name = "flpPeriodType";
            flpPeriodType.Padding = new Padding(3);
            flpPeriodType.Size = new Size(230, 29);
            flpPeriodType.TabIndex = 0;
            // 
            // flpPeriod
            // 
            flpPeriod.BackColor = Color.FromArgb(232, 240, 242);
            flpPeriod.Controls.Add(lblPeriod);
            flpPeriod.Controls.Add(cmbPeriod);
            flpPeriod.Dock = DockStyle.Fill;
            flpPeriod.Font = new Font("Tahoma", 9.5F);
            flpPeriod.ForeColor = Color.FromArgb(26, 46, 53);
            flpPeriod.Location = new Point(502, 3);
            flpPeriod.Name = "flpPeriod";
            flpPeriod.Padding = new Padding(3);
            flpPeriod.Size = new Size(242, 29);
            flpPeriod.TabIndex = 6;
            // 
            // lblPeriod
            // 
            lblPeriod.AutoSize = true;
            lblPeriod.BackColor = Color.Transparent;
            lblPeriod.Font = new Font("Tahoma", 9.5F);
            lblPeriod.ForeColor = Color.FromArgb(26, 46, 53);
            lblPeriod.Location = new Point(127, 6);
            lblPeriod.Margin = new Padding(3);
            lblPeriod.Name = "lblPeriod";
            lblPeriod.Size = new Size(106, 16);
            lblPeriod.TabIndex = 27;
            lblPeriod.Text = Resources.Resource.Period;
            // 
            // cmbPeriod
            // 
            cmbPeriod.BackColor = Color.FromArgb(127, 179, 201);
            cmbPeriod.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbPeriod.FlatStyle = FlatStyle.Flat;
            cmbPeriod.Font = new Font("Tahoma", 9.5F);
            cmbPeriod.ForeColor = Color.FromArgb(26, 46, 53);
            cmbPeriod.FormattingEnabled = true;
            cmbPeriod.Location = new Point(14, 3);
            cmbPeriod.Margin = new Padding(0);
            cmbPeriod.Name = "cmbPeriod";
            cmbPeriod.Size = new Size(110, 24);
            cmbPeriod.TabIndex = 28;
            cmbPeriod.SelectedIndexChanged += CmbPeriod_SelectedIndexChanged;
            // 
            // flpAvgMaturity
            // 
            flpAvgMaturity.BackColor = Color.FromArgb(232, 240, 242);
            flpAvgMaturity.Controls.Add(lblAvgMaturity);
            flpAvgMaturity.Dock = DockStyle.Fill;
            flpAvgMaturity.Font = new Font("Tahoma", 9.5F);
            flpAvgMaturity.ForeColor = Color.FromArgb(26, 46, 53);
            flpAvgMaturity.Location = new Point(254, 3);
            flpAvgMaturity.Name = "flpAvgMaturity";
            flpAvgMaturity.Padding = new Padding(3);
            flpAvgMaturity.Size = new Size(242, 29);
            flpAvgMaturity.TabIndex = 5;
            // 
            // flpOperationType
            // 
            flpOperationType.BackColor = Color.FromArgb(232, 240, 242);
            flpOperationType.Controls.Add(lblOperationType);
            flpOperationType.Controls.Add(cmbSPF);
            flpOperationType.Font = new Font("Tahoma", 9.5F);
            flpOperationType.ForeColor = Color.FromArgb(26, 46, 53);
            flpOperationType.Location = new Point(5, 2);
            flpOperationType.Margin = new Padding(0);
            flpOperationType.Name = "flpOperationType";
            flpOperationType.Padding = new Padding(3);
            flpOperationType.Size = new Size(242, 29);
            flpOperationType.TabIndex = 6;
            // 
            // lblOperationType
            // 
            lblOperationType.AutoSize = true;
            lblOperationType.BackColor = Color.Transparent;
            lblOperationType.Font = new Font("Tahoma", 9.5F);
            lblOperationType.ForeColor = Color.FromArgb(26, 46, 53);
            lblOperationType.Location = new Point(163, 6);
            lblOperationType.Margin = new Padding(3);
            lblOperationType.Name = "lblOperationType";
            lblOperationType.Size = new Size(70, 16);
            lblOperationType.TabIndex = 27;
            lblOperationType.Text = Resources.Resource.OperationType;
            // 
            // cmbSPF
            // 
            cmbSPF.BackColor = Color.FromArgb(127, 179, 201);
            cmbSPF.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbSPF.FlatStyle = FlatStyle.Flat;
            cmbSPF.Font = new Font("Tahoma", 9.5F);
            cmbSPF.ForeColor = Color.FromArgb(26, 46, 53);
            cmbSPF.FormattingEnabled = true;
            cmbSPF.Location = new Point(14, 3);
            cmbSPF.Margin = new Padding(0);
            cmbSPF.Name = "cmbSPF";
            cmbSPF.Size = new Size(146, 24);
            cmbSPF.TabIndex = 28;
            cmbSPF.SelectedIndexChanged += CmbSPF_SelectedIndexChanged;
            // 
            // lblAvgMaturity
            // 
            lblAvgMaturity.AutoSize = true;
            lblAvgMaturity.BackColor = Color.Transparent;
            lblAvgMaturity.Font = new Font("Tahoma", 9.5F);
            lblAvgMaturity.ForeColor = Color.FromArgb(26, 46, 53);
            lblAvgMaturity.Location = new Point(92, 6);
            lblAvgMaturity.Margin = new Padding(3);
            lblAvgMaturity.Name = "lblAvgMaturity";
            lblAvgMaturity.Size = new Size(141, 16);
            lblAvgMaturity.TabIndex = 29;
            lblAvgMaturity.Text = Resources.Resource.AverageMaturityDays;
            // 
            // FrmSettlementsMaturityReport
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(1184, 451);
            Controls.Add(flpOperationType);
            Controls.Add(tlpFilters);
            Controls.Add(MainToolbar);
            Controls.Add(MainDataGridView);
            MinimumFormSize = new Size(816, 489);
            MinimumSize = new Size(816, 489);
            Name = "FrmSettlementsMaturityReport";
            Text = Resources.Resource.SettlementsMaturityReport;
            ((System.ComponentModel.ISupportInitialize)MainDataGridView).EndInit();
            tlpFilters.ResumeLayout(false);
            flpSelectYears.ResumeLayout(false);
            flpPeriodType.ResumeLayout(false);
            flpPeriodType.PerformLayout();
            flpPeriod.ResumeLayout(false);
            flpPeriod.PerformLayout();
            flpAvgMaturity.ResumeLayout(false);
            flpAvgMaturity.PerformLayout();
            flpOperationType.ResumeLayout(false);
            flpOperationType.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
