/*
 * Shows a seller's worksheet grid of customers, with each customer's last purchase, contact
 * history and follow-up state, and lets the user filter it, export it and open per-customer
 * screens. Filter values are kept in private fields (warehouse, province, day threshold, period
 * type, date range and selected years). Each filter control's handler writes its field and then
 * asks GetDataAsync for a reload through EventHandlerExtensions.RunSafe. The constructor wires the
 * toolbar and fills the filter combos, and the Load handler builds the grid columns before the
 * first load. The selected row drives the status label and the quick-add, profile and worksheet
 * actions.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Reports.Prs;
using Belvivex.App.Services.prs;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using QuestPDF.Infrastructure;

namespace Belvivex.App.Forms.Crm
{
    public partial class FrmWorksheetList : BaseForm
    {
        /// <summary>
        /// WorksheetListRow class for displaying worksheet data
        /// نمایانگر هر سطر از گزارش کارپوشه فروشنده
        /// </summary>
        public sealed class WorksheetListRow
        {
            /// <summary>
            /// Bound one row per grid line; the grid only shows properties listed in
            /// InitializeGrid, so adding a property here does not make a new column by itself.
            /// </summary>
            public int RowNumber { get; set; }
            public long PersonId { get; set; }
            public long FloatAccountId { get; set; }
            public string PersonCode { get; set; }
            public string PersonName { get; set; }
            public string ProvinceName { get; set; } = string.Empty;
            public string MobileNumber { get; set; }
            public string PhoneNumber { get; set; }
            /// <summary>
            /// Date of the last purchase as display text; shown under the last-purchase header.
            /// </summary>
            public string Fdate { get; set; } = string.Empty;
            public string PersianMonth { get; set; } = string.Empty;
            public string PersianYear { get; set; } = string.Empty;
            public string DocNo { get; set; } = string.Empty;
            /// <summary>
            /// Null leaves the cell uncolored in DgvToTotals_CellFormatting; a value is compared
            /// against _days there to pick danger or warning color.
            /// </summary>
            public int? DaysSinceLastSale { get; set; }
            public decimal TotalAmount { get; set; }
            public decimal DiscountAmount { get; set; }
            public decimal AfterDiscountAmount { get; set; }
            public decimal TaxAmount { get; set; }
            /// <summary>
            /// Displayed under the last-invoice-amount header and summed in the totals row.
            /// </summary>
            public decimal PayablePrice { get; set; }
            public long LastInvoiceId { get; set; }
            public string LastContactDate { get; set; } = string.Empty;
            public int? DaysSinceLastContact { get; set; }
            public string LastContactType { get; set; } = string.Empty;
            /// <summary>
            /// Zero makes the follow-up cell read as having no contact, unless IsOverdue is set,
            /// which takes precedence.
            /// </summary>
            public int TotalCalls { get; set; }
            public string NextContactDate { get; set; } = string.Empty;
            public int OverdueReminders { get; set; }
            public bool NeedsFollowUp { get; set; }
            public bool IsOverdue { get; set; }
            /// <summary>
            /// The text bound here is always replaced in DgvToTotals_CellFormatting, which derives
            /// the shown status from IsOverdue, TotalCalls and NeedsFollowUp.
            /// </summary>
            public string FollowUpStatus { get; set; } = string.Empty;
        }
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly IPersonService _personService;
        /// <summary>
        /// Day threshold for the no-purchase coloring; 30 matches index 1 of the threshold list,
        /// which is the combo's default selection.
        /// </summary>
        private int _days = 30;
        private long _warehouseId;
        private long _provinceId;
        private string _startPersianDate;
        private string _endPersianDate;
        /// <summary>
        /// Period key taken from CmbPeriodType; reset to Day by RefreshAsync and used as the
        /// fallback when the combo has no value.
        /// </summary>
        private string _periodType = PeriodTypes.Day;
        /// <summary>
        /// Only cancelled here (in RefreshAsync and on closing); a separate source is kept for live
        /// search so that typing does not cancel a full reload and a refresh does not cancel a
        /// pending search.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        private CancellationTokenSource _searchCancellationTokenSource;
        private readonly long _companyId = Session.Current.CompanyId;
        private readonly long _branchId = Session.Current.BranchId;
        /// <summary>
        /// Taken from the first four characters of the current Persian date; used when the year
        /// dialog returns with nothing checked.
        /// </summary>
        private readonly int _currentYear = int.Parse(DateTimeHelper.GetCurrentPersianDate().Substring(0, 4));
        /// <summary>
        /// Starts empty and is replaced by the year dialog's result, which always holds at least
        /// one year.
        /// </summary>
        private List<int> _selectedYears = [];
        public FrmWorksheetList(IDbContextFactory<DBContext> dbContextFactory, IPersonService personService)
        {
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            _personService = personService;
            // The toolbar wiring, combo filling and permission step are handed to
            // RunWithHiddenLoading, while grid setup and the first data load wait for the Load
            // event.
            this.RunWithHiddenLoading(LoadFormAsync);
            Load += FrmSaleReport_Load;
        }
        private async Task LoadFormAsync()
        {
            await InitializeEventsAsync();
            InitializeWarehouseComboBox();
            InitializeProvinceComboBox();
            InitializeDays();
            InitializePeriodType();
            // Runs after the toolbar's own unused-button hiding, so for these five buttons the
            // permission check is the last visibility value applied.
            SetButtonPermissions();
        }
        private async Task InitializeEventsAsync()
        {
            TlBMain.FromDateClicked += TlBMain_FromDateClicked;
            TlBMain.ToDateClicked += TlBMain_ToDateClicked;
            TlBMain.AddClicked += TlBMain_AddClicked;
            // Adds left spacing to the add button only; the other toolbar buttons keep their
            // layout.
            TlBMain.BtnAdd.Margin = new Padding(15, 0, 0, 0);
            TlBMain.ShowItemChanged += TlBMain_ShowItemChanged;
            TlBMain.ChkShowItem.Text = "نمایش همه";
            TlBMain.ChkShowItem.Checked = false;
            TlBMain.RefreshClicked += TlBMain_RefreshClicked;
            TlBMain.ToPDFClicked += TlBMain_ToPDFClicked;
            TlBMain.ToExcelClicked += TlBMain_ToExcelClicked;
            TlBMain.ToChartClicked += TlBMain_ToChartClicked;
            TlBMain.LiveSearchChanged += TlBMain_LiveSearchChanged;
            TlBMain.CancelSearchClicked += TlBMain_CancelSearchClicked;
            TlBMain.ProfileViewClicked += TlBMain_ProfileViewClicked;
            TlBMain.PersonWorkSheetClicked += TlBMain_PersonWorkSheetClicked;
            TlBMain.ExitClicked += TlBMain_ExitClicked;
            // Awaited after all handlers are attached, so the toolbar sees the full set of
            // subscribed events when it decides what to hide.
            await TlBMain.AutoHideUnusedButtonsAsync();
        }
        private void SetButtonPermissions()
        {
            TlBMain.BtnToExcel.Visible = Session.PermissionService.Check(WorksheetListPermissions.ExportToExcel);
            TlBMain.BtnToPDF.Visible = Session.PermissionService.Check(WorksheetListPermissions.ExportToPDF);
            TlBMain.BtnProfileView.Visible = Session.PermissionService.Check(WorksheetListPermissions.ShowPersonCard);
            TlBMain.BtnPersonWorkSheet.Visible = Session.PermissionService.Check(WorksheetListPermissions.ShowPersonWorksheet);
            TlBMain.BtnToChart.Visible = Session.PermissionService.Check(WorksheetListPermissions.ShowChart);
        }
        private void FrmSaleReport_Load(object sender, EventArgs e)
        {
            try
            {
                // Columns must exist before any data is bound, because AutoGenerateColumns is
                // turned off and unlisted properties would not show.
                InitializeGrid();
                EventHandlerExtensions.RunSafe(GetDataAsync);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                // Skips the message box when the form was closed while loading.
                if (!IsDisposed)
                {
                    CustomMessageBox.Show($"{ValidationMessages.ErrorLoadingData}{ex.Message}", ValidationMessages.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        private void TlBMain_FromDateClicked(object sender, EventArgs e)
        {
            // The chosen date comes back through SelectStartPersianDate, which validates it before
            // it becomes a filter.
            FrmPersianDatePicker.ShowDatePicker(TlBMain.TxtFromDate, SelectStartPersianDate, this, true, 10, TlBMain.TxtFromDate.Text, FrmPersianDatePicker.DatePickerMode.Default, null);
        }
        private void TlBMain_ToDateClicked(object sender, EventArgs e)
        {
            FrmPersianDatePicker.ShowDatePicker(TlBMain.TxtToDate, SelectEndPersianDate, this, true, 10, TlBMain.TxtToDate.Text, FrmPersianDatePicker.DatePickerMode.Default, null);
        }
        /// <summary>
        /// Requires the quick-add permission, a live form and a selected row with a positive
        /// PersonId; any failed check returns quietly except the permission check, which shows an
        /// auto-closing error.
        /// </summary>
        private void TlBMain_AddClicked(object sender, EventArgs e)
        {
            // Check permission first
            if (!Session.PermissionService.Check(WorksheetListPermissions.QuickAdd))
            {
                DialogHelper.ShowErrorAuto(AccessMessages.Error, Messages.Error, 5);
                return;
            }

            if (IsDisposed)
            {
                return;
            }

            if (DgvToTotals.CurrentRow?.DataBoundItem is not WorksheetListRow row)
            {
                return;
            }

            // Validate PersonId
            if (row.PersonId <= 0)
            {
                return;
            }

            // Get person details from database
            string personName;
            string personMobile;
            string personPhone;

            // Name and numbers are read fresh from the Persons table for this PersonId instead of
            // from the grid row; when no person matches, all three fall back to
            // AppConstants.EmptyStringValue.
            using (DBContext context = _dbContextFactory.CreateDbContext())
            {
                var person = context.Persons
                    .AsNoTracking()
                    .Where(p => p.Id == row.PersonId)
                    .Select(p => new
                    {
                        p.Name,
                        p.MobileNumber,
                        p.PhoneNumber
                    })
                    .FirstOrDefault();

                personName = person?.Name ?? AppConstants.EmptyStringValue;
                personMobile = person?.MobileNumber ?? AppConstants.EmptyStringValue;
                personPhone = person?.PhoneNumber ?? AppConstants.EmptyStringValue;
            }

            // Format contact information
            var contactInfo = FormatContactInfo(personMobile, personPhone);

            // The five trailing nulls leave the remaining optional inputs of the quick-add form
            // unset.
            var form = new FrmWorksheetQuickAdd(_dbContextFactory,
                                                row.PersonId,
                                                personName,
                                                contactInfo,
                                                row.FloatAccountId,
                                                null,
                                                null,
                                                null,
                                                null,
                                                null);
            // Refresh data after QuickAdd form closes
            form.FormClosed += (_, _) => EventHandlerExtensions.RunSafe(GetDataAsync);
            form.Show();
        }
        /// <summary>
        /// Format mobile and phone numbers for display in ContactInformation field
        /// </summary>
        /// <param name="mobile">Mobile number</param>
        /// <param name="phone">Phone number</param>
        /// <returns>Formatted string like "📱 09123456789 | ☎ 02188776655"</returns>
        private static string FormatContactInfo(string mobile, string phone)
        {
            // Each number becomes a part only when both the raw value and its formatted result are
            // non-blank; with both present the two parts are joined by the delimiter, with one
            // present no delimiter is added, and with neither the result is an empty string.
            var parts = new List<string>();

            // Add mobile number if exists
            if (!string.IsNullOrWhiteSpace(mobile))
            {
                var formattedMobile = MobileNumberFormatter.Format(mobile);
                if (!string.IsNullOrWhiteSpace(formattedMobile))
                {
                    parts.Add($"{AppConstants.CallStatusMobile}{formattedMobile}{AppConstants.NumberCloseSymbol}");
                }
            }

            // Add phone number if exists
            if (!string.IsNullOrWhiteSpace(phone))
            {
                var formattedPhone = PhoneNumberFormatter.Format(phone);
                if (!string.IsNullOrWhiteSpace(formattedPhone))
                {
                    parts.Add($"{AppConstants.CallStatusPhone}{formattedPhone}{AppConstants.NumberCloseSymbol}");
                }
            }

            return string.Join(AppConstants.ContactInfoDelimiter, parts);
        }
        private void SelectStartPersianDate(string persianDate)
        {
            // An invalid date shows the validator's message and leaves both the text box and the
            // stored start date unchanged, so no reload happens.
            if (PersianDateValidator.IsValidPersianDate(persianDate, out string errorMessage))
            {
                TlBMain.TxtFromDate.Text = persianDate;
                _startPersianDate = persianDate;
                EventHandlerExtensions.RunSafe(GetDataAsync);
            }
            else
            {
                CustomMessageBox.Show(errorMessage, ValidationMessages.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void SelectEndPersianDate(string persianDate)
        {
            // Same rule as the start date: only a valid date is stored and triggers a reload.
            if (PersianDateValidator.IsValidPersianDate(persianDate, out string errorMessage))
            {
                TlBMain.TxtToDate.Text = persianDate;
                _endPersianDate = persianDate;
                EventHandlerExtensions.RunSafe(GetDataAsync);
            }
            else
            {
                CustomMessageBox.Show(errorMessage, ValidationMessages.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void TlBMain_RefreshClicked(object sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(RefreshAsync);
        }
        /// <summary>
        /// Cancels the running load, clears the access cache, resets every filter field to its
        /// default, mirrors those defaults into the controls and then reloads.
        /// </summary>
        private async Task RefreshAsync()
        {
            _cancellationTokenSource?.Cancel();

            await PersonService.InvalidateAccessCacheAsync();

            // Reset filters to their defaults
            _warehouseId = 0;
            _provinceId = 0;
            _days = 30;
            _periodType = PeriodTypes.Day;
            // Null clears the date range; the toolbar text boxes are emptied below to match.
            _startPersianDate = null;
            _endPersianDate = null;

            if (!IsDisposed)
            {
                CmbWarehouse.SelectedIndex = 0;
                CmbProvince.SelectedIndex = 0;
                // Index 1 is the 30-day entry, matching _days = 30 set above.
                CmbThreshold.SelectedIndex = 1;
                // Index 0 is the Day entry, the first item added in InitializePeriodType.
                CmbPeriodType.SelectedIndex = 0;
                TlBMain.TxtLiveSearch.Text = string.Empty;
                TlBMain.TxtFromDate.Text = string.Empty;
                TlBMain.TxtToDate.Text = string.Empty;
            }

            await GetDataAsync();
        }
        private void TlBMain_ToPDFClicked(object sender, EventArgs e)
        {
            PrintPdf();
        }
        private void PrintPdf()
        {
            try
            {
                // The QuestPDF license type is set before each export; any failure from the export
                // is reported in a message box.
                QuestPDF.Settings.License = LicenseType.Professional;
                QuestPdfExportHelper.ExportToPdf(DgvToTotals, "کارپوشه فروشنده", true);
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show("خطا در ایجاد فایل PDF: " + ex.Message);
            }
        }
        private void TlBMain_ShowItemChanged(object sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(GetDataAsync);
        }
        private void TlBMain_ToExcelClicked(object sender, EventArgs e)
        {
            PrintExcel();
        }
        private void PrintExcel()
        {
            try
            {
                // Rows.Count of zero stops the export with a warning instead of writing an empty
                // workbook.
                if (DgvToTotals.Rows.Count == 0)
                {
                    CustomMessageBox.Show("داده‌ای برای خروجی وجود ندارد.", "هشدار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // A Persian date such as yyyy/mm/dd becomes yyyy-mm-dd_Worksheet, since slashes
                // are not valid in file names.
                string fileName = DateTimeHelper.GetCurrentPersianDate().Replace("/", "-").Trim() + "_Worksheet";
                ExcelExportHelper.ExportToExcel(DgvToTotals, fileName, "کارپوشه فروشنده");
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show("خطا در خروجی اکسل: " + ex.Message, ValidationMessages.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void TlBMain_ToChartClicked(object sender, EventArgs e)
        {
            ShowChartForm();
        }
        private void ShowChartForm()
        {
            // Only checks that something is bound; a bound but empty list still opens the chart
            // form.
            if (DgvToTotals.DataSource != null)
            {
                new ChartForm(DgvToTotals).Show();
                return;
            }

            MessageBox.Show("داده‌ای برای نمایش نمودار وجود ندارد.");
        }
        private void TlBMain_LiveSearchChanged(object sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(LiveSearchAsync);
        }
        private void TlBMain_CancelSearchClicked(object sender, EventArgs e)
        {
            // Clearing the text raises LiveSearchChanged, which goes through the same debounced
            // reload as typing.
            TlBMain.TxtLiveSearch.Text = string.Empty;
        }
        /// <summary>
        /// Uses the same selected-row and positive PersonId checks as the other row actions, but
        /// opens the profile by FloatAccountId rather than PersonId.
        /// </summary>
        private void TlBMain_ProfileViewClicked(object? sender, EventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }

            if (DgvToTotals.CurrentRow?.DataBoundItem is not WorksheetListRow row)
            {
                return;
            }

            // Validate PersonId
            if (row.PersonId <= 0)
            {
                return;
            }

            // Open person profile in new tab
            TabManager.OpenTab("ارزیابی مشتری", () =>
            {
                // The lambda captures the row chosen at click time, so the tab keeps showing that
                // customer even after the grid reloads.
                return new FrmPersonProfileReport(_dbContextFactory, row.FloatAccountId);
            }, true);
        }
        /// <summary>
        /// Shared by the toolbar button, a grid double-click and the Enter key, so this permission
        /// check covers all three routes.
        /// </summary>
        private void TlBMain_PersonWorkSheetClicked(object? sender, EventArgs e)
        {
            if (!Session.PermissionService.Check(WorksheetListPermissions.ShowPersonWorksheet))
            {
                DialogHelper.ShowErrorAuto(AccessMessages.Error, Messages.Error, 5);
                return;
            }

            if (IsDisposed)
            {
                return;
            }

            // Get current row
            if (DgvToTotals.CurrentRow?.DataBoundItem is not WorksheetListRow row)
            {
                return;
            }

            // Validate PersonId
            if (row.PersonId <= 0)
            {
                return;
            }

            // Create person worksheet form in tab
            var (tabText, createForm) = FormFactory.CreatePersonWorkSheetFormInTab(row.PersonId);

            // Open new tab with person worksheet
            TabManager.OpenTab(tabText, createForm, true);
        }
        private void TlBMain_ExitClicked(object? sender, EventArgs e)
        {
            Close();
        }
        private void InitializeWarehouseComboBox()
        {
            // Warehouses are ordered by Id; the all-warehouses entry with Id 0 is inserted at
            // index 0 and selected so the field starts unfiltered.
            using var context = _dbContextFactory.CreateDbContext();
            var items = context.Warehouses
                .Select(w => new WarehouseDto
                {
                    Id = w.Id,
                    Name = w.Name
                })
                .OrderBy(w => w.Id)
                .ToList();

            items.Insert(0, new WarehouseDto { Id = 0, Name = "همه انبار ها" });

            CmbWarehouse.DataSource = items;
            CmbWarehouse.DisplayMember = "Name";
            CmbWarehouse.ValueMember = "Id";
            CmbWarehouse.SelectedIndex = 0;
            // Set after binding so the field holds 0 whichever selection events fired while the
            // data source was assigned.
            _warehouseId = 0;
        }
        private void CmbWarehouse_SelectedIndexChanged(object? sender, EventArgs e)
        {
            // Returns when no WarehouseDto is selected, which leaves the previous filter in place
            // and skips the reload.
            if (CmbWarehouse.SelectedItem is not WarehouseDto selectedItem)
            {
                return;
            }

            _warehouseId = selectedItem.Id;
            EventHandlerExtensions.RunSafe(GetDataAsync);
        }
        private void InitializeProvinceComboBox()
        {
            try
            {
                using var context = _dbContextFactory.CreateDbContext();
                // Provinces are ordered by name; a failure here is only logged and leaves the
                // combo unbound, without stopping the rest of the form's setup.
                var items = context.Provinces
                    .Select(p => new ProvinceDto
                    {
                        Id = p.Id,
                        Name = p.Name
                    })
                    .OrderBy(p => p.Name)
                    .ToList();

                items.Insert(0, new ProvinceDto { Id = 0, Name = "همه استان ها" });

                CmbProvince.DataSource = items;
                CmbProvince.DisplayMember = "Name";
                CmbProvince.ValueMember = "Id";
                CmbProvince.SelectedIndex = 0;
                _provinceId = 0;
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
            }
        }
        private void CmbProvince_SelectedIndexChanged(object? sender, EventArgs e)
        {
            if (CmbProvince.SelectedItem is not ProvinceDto selectedItem)
            {
                return;
            }

            _provinceId = selectedItem.Id;
            EventHandlerExtensions.RunSafe(GetDataAsync);
        }
        private void InitializeDays()
        {
            // Threshold options in days; the order matters because index 1 (30 days) is the
            // default used here and in RefreshAsync.
            var items = new List<ThresholdDto>
            {
                new () { Value = 15, Text = AppStrings.PersianDaysText15 },
                new () { Value = 30, Text = AppStrings.PersianDaysText30},
                new () { Value = 45, Text = AppStrings.PersianDaysText45 },
                new () { Value = 60, Text = AppStrings.PersianDaysText60 },
                new () { Value = 90, Text = AppStrings.PersianDaysText90 },
                new () { Value = 120, Text = AppStrings.PersianDaysText120 }
            };

            CmbThreshold.DataSource = items;
            CmbThreshold.DisplayMember = "Text";
            CmbThreshold.ValueMember = "Value";
            CmbThreshold.SelectedIndex = 1;
            _days = 30;
        }
        private void CmbThreshold_SelectedIndexChanged(object? sender, EventArgs e)
        {
            if (CmbThreshold.SelectedItem is not ThresholdDto selectedItem)
            {
                return;
            }

            // A new threshold both filters the data and moves the coloring bounds in
            // DgvToTotals_CellFormatting.
            _days = selectedItem.Value;
            EventHandlerExtensions.RunSafe(GetDataAsync);
        }
        private void InitializePeriodType()
        {
            var periodTypes = new List<PeriodTypeDto>
            {
                new() { Key = PeriodTypes.Day, Value = PersianDateConstants.Day },
                new() { Key = PeriodTypes.Month, Value = PersianDateConstants.Month },
                new() { Key = PeriodTypes.Quarter, Value = PersianDateConstants.Quarter },
                new() { Key = PeriodTypes.HalfYear, Value = PersianDateConstants.HalfYear },
                new() { Key = PeriodTypes.Year, Value = PersianDateConstants.Year }
            };

            CmbPeriodType.DataSource = periodTypes;
            CmbPeriodType.DisplayMember = "Value";
            CmbPeriodType.ValueMember = "Key";
            // Selected by key rather than by index, so reordering the list does not change the
            // default.
            CmbPeriodType.SelectedValue = PeriodTypes.Day;
            _periodType = PeriodTypes.Day;
        }
        private void CmbPeriodType_SelectedIndexChanged(object? sender, EventArgs e)
        {
            // Falls back to Day when the combo has no selected value.
            _periodType = CmbPeriodType.SelectedValue?.ToString() ?? PeriodTypes.Day;
            EventHandlerExtensions.RunSafe(GetDataAsync);
        }
        private List<int> ShowYearSelectionDialog()
        {
            // A small right-to-left modal form built in code; it is disposed in the finally block
            // however the dialog ends.
            var yearForm = new BaseForm
            {
                Text = AppConstants.SelectYearFormTitle,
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
                var yearListBox = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
                var btnOk = new System.Windows.Forms.Button
                {
                    Text = DialogConstants.GenericOkButton,
                    Dock = DockStyle.Bottom,
                    Font = new Font(Session.CurrentFont.FontFamily, Session.CurrentFont.Size),
                    Height = 34
                };

                // Load available years from database
                using var context = _dbContextFactory.CreateDbContext();
                // Only invoice dates of the current company and branch are loaded, and
                // DateTime.MinValue dates are skipped; ToList fetches the raw dates so the Persian
                // conversion and year parsing run in memory.
                var years = context.Invoices
                    .AsNoTracking()
                    .Where(i => i.CompanyId == _companyId &&
                                i.BranchId == _branchId &&
                                i.DocDate != DateTime.MinValue)
                    .Select(i => i.DocDate)
                    .ToList()
                    .Select(docDate => int.Parse(DateTimeHelper.ToPersianDate(docDate).Substring(0, 4)))
                    .Distinct()
                    .OrderBy(y => y)
                    .ToList();

                foreach (var year in years)
                {
                    yearListBox.Items.Add(year);
                }

                yearForm.Controls.Add(yearListBox);
                yearForm.Controls.Add(btnOk);

                List<int> selectedYears = [];

                // The OK handler copies the checked years into the captured list, and setting
                // DialogResult closes the modal dialog.
                btnOk.Click += delegate
                {
                    selectedYears = yearListBox.CheckedItems.OfType<int>().ToList();
                    yearForm.DialogResult = DialogResult.OK;
                };

                yearForm.ShowDialog();

                // Closing the dialog without OK, or with nothing checked, falls back to the
                // current Persian year, so the result is never empty.
                if (selectedYears.Count == 0)
                {
                    // If no years selected, use current year
                    selectedYears.Add(_currentYear);
                }

                return selectedYears;
            }
            finally
            {
                yearForm?.Dispose();
            }
        }
        private void BtnYearSelection_Click(object sender, EventArgs e)
        {
            _selectedYears = ShowYearSelectionDialog();
            EventHandlerExtensions.RunSafe(GetDataAsync);
        }
        /// <summary>
        /// Maps each known activity type to its Persian label; values not listed here fall back to
        /// the name from AppEnumHelper.
        /// </summary>
        private static string GetActivityTypeText(AppEnums.WorksheetActivityType activityType)
        {
            return activityType switch
            {
                AppEnums.WorksheetActivityType.PhoneCall => "تماس تلفنی",
                AppEnums.WorksheetActivityType.Sms => "پیامک",
                AppEnums.WorksheetActivityType.Other => "سایر",
                AppEnums.WorksheetActivityType.Meeting => "جلسه",
                AppEnums.WorksheetActivityType.Email => "ایمیل",
                AppEnums.WorksheetActivityType.Visit => "مراجعه حضوری",
                _ => AppEnumHelper.GetName(activityType)
            };
        }
        private void InitializeGrid()
        {
            // These columns stay hidden permanently; Id is listed by name because WorksheetListRow
            // has no Id property.
            DgvToTotals.PermanentlyHiddenColumns.AddRange([
                nameof(WorksheetListRow.PersonId),
                nameof(WorksheetListRow.FloatAccountId),
                "Id",
                nameof(WorksheetListRow.LastInvoiceId),
                nameof(WorksheetListRow.DocNo)
            ]);
            DgvToTotals.ShowTotals = true;
            // These columns are summed into the totals row because ShowTotals is on.
            DgvToTotals.ColumnsToSum.AddRange([
                nameof(WorksheetListRow.TotalAmount),
                nameof(WorksheetListRow.DiscountAmount),
                nameof(WorksheetListRow.AfterDiscountAmount),
                nameof(WorksheetListRow.TaxAmount),
                nameof(WorksheetListRow.PayablePrice),
                nameof(WorksheetListRow.TotalCalls)
            ]);
            // Clears any earlier columns before rebuilding, so calling this again does not
            // duplicate them.
            DgvToTotals.Columns.Clear();
            DgvToTotals.ReadOnly = true;
            DgvToTotals.AutoGenerateColumns = false;
            DgvToTotals.AllowUserToAddRows = false;
            DgvToTotals.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // Each tuple gives the bound property, the Persian header, the width and a kind that
            // chooses the cell style.
            var columns = new (string Name, string Header, int Width, string Kind)[]
            {
                (nameof(WorksheetListRow.RowNumber), "ردیف", 45, "center"),
                (nameof(WorksheetListRow.PersonCode), "کد", 55, "text"),
                (nameof(WorksheetListRow.PersonName), "نام مشتری", 175, "text"),
                (nameof(WorksheetListRow.MobileNumber), "موبایل", 100, "text"),
                (nameof(WorksheetListRow.ProvinceName), "استان", 95, "text"),
                (nameof(WorksheetListRow.Fdate), "آخرین خرید", 85, "text"),
                (nameof(WorksheetListRow.DaysSinceLastSale), "روز از خرید", 75, "center"),
                (nameof(WorksheetListRow.PayablePrice), "مبلغ آخرین فاکتور", 110, "money"),
                (nameof(WorksheetListRow.LastContactDate), "آخرین تماس", 85, "text"),
                (nameof(WorksheetListRow.DaysSinceLastContact), "روز از تماس", 75, "center"),
                (nameof(WorksheetListRow.LastContactType), "نوع آخرین تماس", 110, "text"),
                (nameof(WorksheetListRow.TotalCalls), "تعداد تماس", 75, "center"),
                (nameof(WorksheetListRow.NextContactDate), "تماس بعدی", 85, "text"),
                (nameof(WorksheetListRow.OverdueReminders), "یادآوری معوق", 75, "center"),
                (nameof(WorksheetListRow.FollowUpStatus), "وضعیت پیگیری", 155, "text")
            };

            foreach (var (name, header, width, kind) in columns)
            {
                var column = new DataGridViewTextBoxColumn
                {
                    Name = name,
                    HeaderText = header,
                    Width = width,
                    DataPropertyName = name,
                    Visible = width > 0
                };

                if (kind == "number" || kind == "money")
                {
                    // N0 shows whole numbers with group separators, so 1234567.6 is displayed as
                    // 1,234,568.
                    column.DefaultCellStyle.Format = "N0";
                }
                else if (kind == "center")
                {
                    column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                }

                DgvToTotals.Columns.Add(column);
            }

            // Each handler is detached before being attached so that repeated calls leave exactly
            // one subscription.
            DgvToTotals.CellFormatting -= DgvToTotals_CellFormatting;
            DgvToTotals.CellFormatting += DgvToTotals_CellFormatting;
            DgvToTotals.CellDoubleClick -= DgvToTotals_CellDoubleClick;
            DgvToTotals.CellDoubleClick += DgvToTotals_CellDoubleClick;
            DgvToTotals.SelectionChanged -= DgvToTotals_SelectionChanged;
            DgvToTotals.SelectionChanged += DgvToTotals_SelectionChanged;
        }
        private void DgvToTotals_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A negative row index is the header row, so double-clicking a header does not open a
            // worksheet.
            if (e.RowIndex < 0)
            {
                return;
            }

            TlBMain_PersonWorkSheetClicked(sender, EventArgs.Empty);
        }
        private void DgvToTotals_SelectionChanged(object sender, EventArgs e)
        {
            UpdateStatusLabel();
        }
        private void UpdateStatusLabel()
        {
            // With no bound row selected the label is cleared, which also covers an empty grid
            // after a reload.
            if (DgvToTotals.CurrentRow?.DataBoundItem is not WorksheetListRow row)
            {
                TlBMain.LblStatus.Text = string.Empty;
                return;
            }

            string personName = row.PersonName;
            // Names longer than 25 characters keep their first 25 plus an ellipsis, so a
            // 30-character name is shown as 28 characters.
            if (!string.IsNullOrEmpty(personName) && personName.Length > 25)
            {
                personName = personName.Substring(0, 25) + "...";
            }

            PreserveControlStyle.PreserveStyle(TlBMain.LblStatus, true);
            TlBMain.LblStatus.Font = Session.FontBig;
            TlBMain.LblStatus.BackColor = Session.CurrentTheme.SuccessBackColor;
            // Uses the same contact formatting as the quick-add form, but from the row's own
            // mobile and phone values.
            TlBMain.LblStatus.Text = $"  {personName}  |  {FormatContactInfo(row.MobileNumber, row.PhoneNumber)}  ";
        }
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Enter opens the current customer's worksheet only when the grid has focus, has a
            // current row and is not editing a cell.
            if (keyData == Keys.Enter && DgvToTotals.Focused && DgvToTotals.CurrentRow != null && !DgvToTotals.IsCurrentCellInEditMode)
            {
                TlBMain_PersonWorkSheetClicked(this, EventArgs.Empty);
                // Returning true marks the key as handled, so it does not reach the grid's own
                // Enter handling.
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
        private void DgvToTotals_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }

            // Only rows bound to WorksheetListRow are formatted; other rows keep default styling.
            if (DgvToTotals.Rows[e.RowIndex].DataBoundItem is not WorksheetListRow row)
            {
                return;
            }

            string columnName = DgvToTotals.Columns[e.ColumnIndex].Name;

            if (columnName == nameof(WorksheetListRow.MobileNumber))
            {
                // A blank mobile shows "-"; otherwise the formatted number is wrapped in
                // NumberCloseSymbol on both sides, and FormattingApplied stops further formatting
                // of the value.
                e.Value = string.IsNullOrWhiteSpace(row.MobileNumber)
                    ? "-"
                    : AppConstants.NumberCloseSymbol + MobileNumberFormatter.Format(row.MobileNumber) + AppConstants.NumberCloseSymbol;
                e.FormattingApplied = true;
                return;
            }

            if (columnName == nameof(WorksheetListRow.DaysSinceLastSale))
            {
                if (row.DaysSinceLastSale is int days)
                {
                    // With _days = 30, 31 or more days is danger and bold, 16 to 30 is warning (30
                    // / 2 is 15 in integer division), and 15 or fewer stays plain; a null value is
                    // never colored.
                    if (days > _days)
                    {
                        e.CellStyle.BackColor = Session.CurrentTheme.DangerBackColor;
                        e.CellStyle.Font = Session.FontNormalBold;
                        return;
                    }

                    if (days > _days / 2)
                    {
                        e.CellStyle.BackColor = Session.CurrentTheme.WarningBackColor;
                    }
                }
                return;
            }

            if (columnName != nameof(WorksheetListRow.FollowUpStatus))
            {
                return;
            }

            // Checked in order: overdue wins even with zero calls, then no calls, then needs
            // follow-up, and anything else counts as followed up.
            if (row.IsOverdue)
            {
                e.CellStyle.BackColor = Session.CurrentTheme.DangerBackColor;
                e.CellStyle.Font = Session.FontNormalBold;
                e.Value = "معوق";
            }
            else if (row.TotalCalls == 0)
            {
                e.Value = "بدون تماس";
            }
            else if (row.NeedsFollowUp)
            {
                e.CellStyle.BackColor = Session.CurrentTheme.WarningBackColor;
                e.Value = "نیاز به پیگیری";
            }
            else
            {
                e.CellStyle.BackColor = Session.CurrentTheme.SuccessBackColor;
                e.Value = "پیگیری شده";
            }

            e.FormattingApplied = true;
        }
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                // Both sources are cancelled, disposed and nulled so that later null-conditional
                // calls do nothing; any exception is swallowed so that base closing always runs.
                _cancellationTokenSource?.Cancel();
                _cancellationTokenSource?.Dispose();
                _cancellationTokenSource = null;
                _searchCancellationTokenSource?.Cancel();
                _searchCancellationTokenSource?.Dispose();
                _searchCancellationTokenSource = null;
            }
            catch
            {
            }

            base.OnFormClosing(e);
        }
        /// <summary>
        /// Debounces typing: each change cancels the pending delay, so only a change followed by
        /// 300 ms without another one reaches GetDataAsync.
        /// </summary>
        private async Task LiveSearchAsync()
        {
            // Cancel previous search
            _searchCancellationTokenSource?.Cancel();
            // The old source is disposed right after cancelling, since the awaiting delay only
            // needs the cancel signal, which has already been delivered.
            _searchCancellationTokenSource?.Dispose();

            // Create new token for storing cancel signal
            _searchCancellationTokenSource = new CancellationTokenSource();

            // token is CancellationToken in the beginning of resetting token
            var token = _searchCancellationTokenSource.Token;

            try
            {
                // Wait before executing search (to capture user input completely).
                await Task.Delay(300, token);
                // After the delay, execute search
                await GetDataAsync();
            }
            catch (OperationCanceledException)
            {
                // If cancelled, do nothing (the search has already been postponed)
            }
        }
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container when present before the base form releases its own
            // resources.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            DgvToTotals = new DataGridViewTotals();
            TlBMain = new BaseToolbar();
            TlpFilters = new TableLayoutPanel();
            FlpYearSelection = new FlowLayoutPanel();
            BtnYearSelection = new System.Windows.Forms.Button();
            FlpEmpty = new FlowLayoutPanel();
            FlpThreshold = new FlowLayoutPanel();
            LblThreshold = new Label();
            CmbThreshold = new CustomComboBox();
            FlpPeriodType = new FlowLayoutPanel();
            LblPeriodType = new Label();
            CmbPeriodType = new CustomComboBox();
            FlpProvince = new FlowLayoutPanel();
            LblProvince = new Label();
            CmbProvince = new CustomComboBox();
            FlpWarehouse = new FlowLayoutPanel();
            LblWarehouse = new Label();
            CmbWarehouse = new CustomComboBox();
            ((System.ComponentModel.ISupportInitialize)DgvToTotals).BeginInit();
            TlpFilters.SuspendLayout();
            FlpYearSelection.SuspendLayout();
            FlpThreshold.SuspendLayout();
            FlpPeriodType.SuspendLayout();
            FlpProvince.SuspendLayout();
            FlpWarehouse.SuspendLayout();
            SuspendLayout();
            // 
            // DgvToTotals
            // 
            DgvToTotals.AllowUserToAddRows = false;
            DgvToTotals.AllowUserToOrderColumns = true;
            DgvToTotals.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            DgvToTotals.BackgroundColor = Color.FromArgb(168, 203, 216);
            DgvToTotals.BorderStyle = BorderStyle.None;
            DgvToTotals.ColumnHeadersHeight = 32;
            DgvToTotals.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            DgvToTotals.EnableHeadersVisualStyles = false;
            DgvToTotals.Font = new Font("Tahoma", 9.2F);
            DgvToTotals.Location = new Point(0, 73);
            DgvToTotals.Name = "DgvToTotals";
            DgvToTotals.RightToLeft = RightToLeft.Yes;
            DgvToTotals.RowHeadersWidth = 15;
            DgvToTotals.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            DgvToTotals.Size = new Size(1180, 375);
            DgvToTotals.TabIndex = 13;
            DgvToTotals.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            DgvToTotals.TotalRowFont = new Font("Tahoma", 9.5F);
            DgvToTotals.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            DgvToTotals.TotalRowHeight = 25;
            // 
            // TlBMain
            // 
            TlBMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            TlBMain.BackColor = Color.FromArgb(235, 242, 244);
            TlBMain.Dock = DockStyle.Top;
            TlBMain.Font = new Font("Tahoma", 9.2F);
            TlBMain.ForeColor = Color.FromArgb(26, 46, 53);
            TlBMain.Location = new Point(0, 3);
            TlBMain.Margin = new Padding(0);
            TlBMain.MinimumSize = new Size(500, 25);
            TlBMain.Name = "TlBMain";
            TlBMain.RightToLeft = RightToLeft.Yes;
            TlBMain.Size = new Size(1180, 29);
            TlBMain.TabIndex = 15;
            // 
            // TlpFilters
            // 
            TlpFilters.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            TlpFilters.BackColor = Color.FromArgb(235, 242, 244);
            TlpFilters.ColumnCount = 6;
            TlpFilters.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 125F));
            TlpFilters.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 215F));
            TlpFilters.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 260F));
            TlpFilters.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 243F));
            TlpFilters.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 210F));
            TlpFilters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            TlpFilters.Controls.Add(FlpYearSelection, 0, 0);
            TlpFilters.Controls.Add(FlpEmpty, 5, 0);
            TlpFilters.Controls.Add(FlpThreshold, 1, 0);
            TlpFilters.Controls.Add(FlpPeriodType, 2, 0);
            TlpFilters.Controls.Add(FlpProvince, 3, 0);
            TlpFilters.Controls.Add(FlpWarehouse, 4, 0);
            TlpFilters.Font = new Font("Tahoma", 9.2F);
            TlpFilters.ForeColor = Color.FromArgb(26, 46, 53);
            TlpFilters.Location = new Point(1, 36);
            TlpFilters.Name = "TlpFilters";
            TlpFilters.RowCount = 1;
            TlpFilters.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            TlpFilters.Size = new Size(1176, 35);
            TlpFilters.TabIndex = 31;
            // 
            // FlpYearSelection
            // 
            FlpYearSelection.BackColor = Color.FromArgb(235, 242, 244);
            FlpYearSelection.Controls.Add(BtnYearSelection);
            FlpYearSelection.Dock = DockStyle.Fill;
            FlpYearSelection.Font = new Font("Tahoma", 9.2F);
            FlpYearSelection.ForeColor = Color.FromArgb(26, 46, 53);
            FlpYearSelection.Location = new Point(1054, 3);
            FlpYearSelection.Name = "FlpYearSelection";
            FlpYearSelection.Padding = new Padding(3, 1, 3, 1);
            FlpYearSelection.Size = new Size(119, 29);
            FlpYearSelection.TabIndex = 5;
            // 
            // BtnYearSelection
            // 
            BtnYearSelection.BackColor = Color.Transparent;
            BtnYearSelection.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            BtnYearSelection.BackgroundImageLayout = ImageLayout.None;
            BtnYearSelection.FlatAppearance.BorderSize = 0;
            BtnYearSelection.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            BtnYearSelection.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            BtnYearSelection.FlatStyle = FlatStyle.Flat;
            BtnYearSelection.Font = new Font("Tahoma", 9.2F);
            BtnYearSelection.ForeColor = Color.FromArgb(26, 46, 53);
            BtnYearSelection.Location = new Point(9, 1);
            BtnYearSelection.Margin = new Padding(3, 0, 3, 0);
            BtnYearSelection.Name = "BtnYearSelection";
            BtnYearSelection.RightToLeft = RightToLeft.No;
            BtnYearSelection.Size = new Size(101, 26);
            BtnYearSelection.TabIndex = 28;
            BtnYearSelection.Text = AppConstants.SelectYearFormTitle;
            BtnYearSelection.TextAlign = ContentAlignment.MiddleRight;
            BtnYearSelection.UseVisualStyleBackColor = false;
            BtnYearSelection.Click += BtnYearSelection_Click;
            // 
            // FlpEmpty
            // 
            FlpEmpty.BackColor = Color.FromArgb(235, 242, 244);
            FlpEmpty.Dock = DockStyle.Fill;
            FlpEmpty.Font = new Font("Tahoma", 9.2F);
            FlpEmpty.ForeColor = Color.FromArgb(26, 46, 53);
            FlpEmpty.Location = new Point(3, 3);
            FlpEmpty.Name = "FlpEmpty";
            FlpEmpty.Padding = new Padding(3);
            FlpEmpty.Size = new Size(117, 29);
            FlpEmpty.TabIndex = 3;
            // 
            // FlpThreshold
            // 
            FlpThreshold.BackColor = Color.FromArgb(235, 242, 244);
            FlpThreshold.Controls.Add(LblThreshold);
            FlpThreshold.Controls.Add(CmbThreshold);
            FlpThreshold.Dock = DockStyle.Fill;
            FlpThreshold.Font = new Font("Tahoma", 9.2F);
            FlpThreshold.ForeColor = Color.FromArgb(26, 46, 53);
            FlpThreshold.Location = new Point(839, 3);
            FlpThreshold.Name = "FlpThreshold";
            FlpThreshold.Padding = new Padding(3);
            FlpThreshold.Size = new Size(209, 29);
            FlpThreshold.TabIndex = 0;
            // 
            // LblThreshold
            // 
            LblThreshold.AutoSize = true;
            LblThreshold.BackColor = Color.Transparent;
            LblThreshold.Font = new Font("Tahoma", 9.2F);
            LblThreshold.ForeColor = Color.FromArgb(26, 46, 53);
            LblThreshold.Location = new Point(94, 3);
            LblThreshold.Name = "LblThreshold";
            LblThreshold.Size = new Size(106, 22);
            LblThreshold.TabIndex = 0;
            LblThreshold.Text = "آستانه عدم خرید:";
            // 
            // CmbThreshold
            // 
            CmbThreshold.BackColor = Color.FromArgb(168, 203, 216);
            CmbThreshold.DrawMode = DrawMode.OwnerDrawFixed;
            CmbThreshold.DropDownStyle = ComboBoxStyle.DropDownList;
            CmbThreshold.FlatStyle = FlatStyle.Flat;
            CmbThreshold.Font = new Font("Tahoma", 9.2F);
            CmbThreshold.ForeColor = Color.FromArgb(26, 46, 53);
            CmbThreshold.FormattingEnabled = true;
            CmbThreshold.IntegralHeight = false;
            CmbThreshold.ItemHeight = 19;
            CmbThreshold.Location = new Point(8, 3);
            CmbThreshold.Margin = new Padding(3, 0, 3, 0);
            CmbThreshold.MaxDropDownItems = 15;
            CmbThreshold.Name = "CmbThreshold";
            CmbThreshold.Size = new Size(80, 25);
            CmbThreshold.TabIndex = 30;
            CmbThreshold.SelectedIndexChanged += CmbThreshold_SelectedIndexChanged;
            // 
            // FlpPeriodType
            // 
            FlpPeriodType.BackColor = Color.FromArgb(235, 242, 244);
            FlpPeriodType.Controls.Add(LblPeriodType);
            FlpPeriodType.Controls.Add(CmbPeriodType);
            FlpPeriodType.Dock = DockStyle.Fill;
            FlpPeriodType.Font = new Font("Tahoma", 9.2F);
            FlpPeriodType.ForeColor = Color.FromArgb(26, 46, 53);
            FlpPeriodType.Location = new Point(579, 3);
            FlpPeriodType.Name = "FlpPeriodType";
            FlpPeriodType.Padding = new Padding(3);
            FlpPeriodType.Size = new Size(254, 29);
            FlpPeriodType.TabIndex = 6;
            // 
            // LblPeriodType
            // 
            LblPeriodType.AutoSize = true;
            LblPeriodType.BackColor = Color.Transparent;
            LblPeriodType.Font = new Font("Tahoma", 9.2F);
            LblPeriodType.ForeColor = Color.FromArgb(26, 46, 53);
            LblPeriodType.Location = new Point(156, 3);
            LblPeriodType.Name = "LblPeriodType";
            LblPeriodType.Size = new Size(89, 22);
            LblPeriodType.TabIndex = 0;
            LblPeriodType.Text = "نوع دوره:";
            // 
            // CmbPeriodType
            // 
            CmbPeriodType.BackColor = Color.FromArgb(168, 203, 216);
            CmbPeriodType.DrawMode = DrawMode.OwnerDrawFixed;
            CmbPeriodType.DropDownStyle = ComboBoxStyle.DropDownList;
            CmbPeriodType.FlatStyle = FlatStyle.Flat;
            CmbPeriodType.Font = new Font("Tahoma", 9.2F);
            CmbPeriodType.ForeColor = Color.FromArgb(26, 46, 53);
            CmbPeriodType.FormattingEnabled = true;
            CmbPeriodType.IntegralHeight = false;
            CmbPeriodType.ItemHeight = 19;
            CmbPeriodType.Location = new Point(10, 3);
            CmbPeriodType.Margin = new Padding(3, 0, 3, 0);
            CmbPeriodType.MaxDropDownItems = 15;
            CmbPeriodType.Name = "CmbPeriodType";
            CmbPeriodType.Size = new Size(140, 25);
            CmbPeriodType.TabIndex = 28;
            CmbPeriodType.SelectedIndexChanged += CmbPeriodType_SelectedIndexChanged;
            // 
            // FlpProvince
            // 
            FlpProvince.BackColor = Color.FromArgb(235, 242, 244);
            FlpProvince.Controls.Add(LblProvince);
            FlpProvince.Controls.Add(CmbProvince);
            FlpProvince.Dock = DockStyle.Fill;
            FlpProvince.Font = new Font("Tahoma", 9.2F);
            FlpProvince.ForeColor = Color.FromArgb(26, 46, 53);
            FlpProvince.Location = new Point(336, 3);
            FlpProvince.Name = "FlpProvince";
            FlpProvince.Padding = new Padding(3);
            FlpProvince.Size = new Size(237, 29);
            FlpProvince.TabIndex = 7;
            // 
            // LblProvince
            // 
            LblProvince.AutoSize = true;
            LblProvince.BackColor = Color.Transparent;
            LblProvince.Font = new Font("Tahoma", 9.2F);
            LblProvince.ForeColor = Color.FromArgb(26, 46, 53);
            LblProvince.Location = new Point(150, 3);
            LblProvince.Name = "LblProvince";
            LblProvince.Size = new Size(78, 22);
            LblProvince.TabIndex = 0;
            LblProvince.Text = "استان:";
            // 
            // CmbProvince
            // 
            CmbProvince.BackColor = Color.FromArgb(168, 203, 216);
            CmbProvince.DrawMode = DrawMode.OwnerDrawFixed;
            CmbProvince.DropDownStyle = ComboBoxStyle.DropDownList;
            CmbProvince.FlatStyle = FlatStyle.Flat;
            CmbProvince.Font = new Font("Tahoma", 9.2F);
            CmbProvince.ForeColor = Color.FromArgb(26, 46, 53);
            CmbProvince.FormattingEnabled = true;
            CmbProvince.IntegralHeight = false;
            CmbProvince.ItemHeight = 19;
            CmbProvince.Location = new Point(9, 3);
            CmbProvince.Margin = new Padding(3, 0, 3, 0);
            CmbProvince.MaxDropDownItems = 15;
            CmbProvince.Name = "CmbProvince";
            CmbProvince.Size = new Size(135, 25);
            CmbProvince.TabIndex = 28;
            CmbProvince.SelectedIndexChanged += CmbProvince_SelectedIndexChanged;
            // 
            // FlpWarehouse
            // 
            FlpWarehouse.BackColor = Color.FromArgb(235, 242, 244);
            FlpWarehouse.Controls.Add(LblWarehouse);
            FlpWarehouse.Controls.Add(CmbWarehouse);
            FlpWarehouse.Dock = DockStyle.Fill;
            FlpWarehouse.Font = new Font("Tahoma", 9.2F);
            FlpWarehouse.ForeColor = Color.FromArgb(26, 46, 53);
            FlpWarehouse.Location = new Point(126, 3);
            FlpWarehouse.Name = "FlpWarehouse";
            FlpWarehouse.Padding = new Padding(3);
            FlpWarehouse.Size = new Size(204, 29);
            FlpWarehouse.TabIndex = 5;
            // 
            // LblWarehouse
            // 
            LblWarehouse.AutoSize = true;
            LblWarehouse.BackColor = Color.Transparent;
            LblWarehouse.Font = new Font("Tahoma", 9.2F);
            LblWarehouse.ForeColor = Color.FromArgb(26, 46, 53);
            LblWarehouse.Location = new Point(128, 3);
            LblWarehouse.Name = "LblWarehouse";
            LblWarehouse.Size = new Size(67, 22);
            LblWarehouse.TabIndex = 0;
            LblWarehouse.Text = "انبار:";
            // 
            // CmbWarehouse
            // 
            CmbWarehouse.BackColor = Color.FromArgb(168, 203, 216);
            CmbWarehouse.DrawMode = DrawMode.OwnerDrawFixed;
            CmbWarehouse.DropDownStyle = ComboBoxStyle.DropDownList;
            CmbWarehouse.FlatStyle = FlatStyle.Flat;
            CmbWarehouse.Font = new Font("Tahoma", 9.2F);
            CmbWarehouse.ForeColor = Color.FromArgb(26, 46, 53);
            CmbWarehouse.FormattingEnabled = true;
            CmbWarehouse.IntegralHeight = false;
            CmbWarehouse.ItemHeight = 19;
            CmbWarehouse.Location = new Point(10, 3);
            CmbWarehouse.Margin = new Padding(3, 0, 3, 0);
            CmbWarehouse.MaxDropDownItems = 15;
            CmbWarehouse.Name = "CmbWarehouse";
            CmbWarehouse.Size = new Size(112, 25);
            CmbWarehouse.TabIndex = 28;
            CmbWarehouse.SelectedIndexChanged += CmbWarehouse_SelectedIndexChanged;
            // 
            // FrmWorksheetList
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(1180, 451);
            Controls.Add(TlpFilters);
            Controls.Add(TlBMain);
            Controls.Add(DgvToTotals);
            MinimumFormSize = new Size(900, 489);
            MinimumSize = new Size(900, 489);
            Name = "FrmWorksheetList";
            Padding = new Padding(0, 3, 0, 0);
            Text = "کارپوشه فروشنده";
            ((System.ComponentModel.ISupportInitialize)DgvToTotals).EndInit();
            TlpFilters.ResumeLayout(false);
            FlpYearSelection.ResumeLayout(false);
            FlpThreshold.ResumeLayout(false);
            FlpThreshold.PerformLayout();
            FlpPeriodType.ResumeLayout(false);
            FlpPeriodType.PerformLayout();
            FlpProvince.ResumeLayout(false);
            FlpProvince.PerformLayout();
            FlpWarehouse.ResumeLayout(false);
            FlpWarehouse.PerformLayout();
            ResumeLayout(false);
        }
        /// <summary>
        /// Designer-created controls follow; the filter combos' SelectedIndexChanged handlers are
        /// attached inside InitializeComponent, before the combos receive data.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DataGridViewTotals DgvToTotals;
        private BaseToolbar TlBMain;
        private TableLayoutPanel TlpFilters;
        private FlowLayoutPanel FlpThreshold;
        private FlowLayoutPanel FlpPeriodType;
        private FlowLayoutPanel FlpWarehouse;
        private FlowLayoutPanel FlpProvince;
        private FlowLayoutPanel FlpEmpty;
        private Label LblPeriodType;
        private Label LblWarehouse;
        private Label LblThreshold;
        private Label LblProvince;
        private CustomComboBox CmbThreshold;
        private CustomComboBox CmbPeriodType;
        private CustomComboBox CmbProvince;
        private CustomComboBox CmbWarehouse;
        private FlowLayoutPanel FlpYearSelection;
        private System.Windows.Forms.Button BtnYearSelection;
    }
}
