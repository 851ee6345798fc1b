/*
 * Shows a paged, permission-gated list of persons in a totals grid under a toolbar, and opens
 * person, profile and worksheet forms for the selected row. The constructor runs
 * CustomizeLayoutAsync to set toolbar button visibility and check form access, and the Load
 * handler attaches events and starts the first list load. LoadPersonsAllocationAsync fetches one
 * page from PersonViewService, writes one grid row per person and keeps the same items, in the
 * same order, in _personGridDataSource, which every row handler uses to turn a grid row index back
 * into a person Id. The list load, the totals count and the search each own a
 * CancellationTokenSource that a newer call or form closing cancels. Exports run either from the
 * grid itself (Excel, QuestPDF) or from a stored procedure through the report service.
 */
using ClosedXML.Excel;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.ViewModels.Prs;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Utilities;
using System.Data;
using System.Text.Json;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore.Internal;
using Belvivex.Core;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Modules.PrintModule.Services;
using System.Threading;
using Belvivex.App.Modules.PrintModule.Forms;
using Newtonsoft.Json.Linq;
using Belvivex.App.Forms.Prs;

using Belvivex.App.Services.ops;
using Belvivex.App.Services.prs;
using Belvivex.App.Controls;
using Belvivex.Core.Dtos;
namespace Belvivex.App.Forms.Prs
{
    public partial class FrmPersonList : BaseForm
    {
        /// <summary>
        /// Each operation creates its own short-lived context from this factory and disposes it at
        /// the end of that operation.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly IReportService _reportService;
        private readonly ICustomFieldsService _customFieldsService;

        private System.ComponentModel.IContainer components = null;

        private DataGridViewTotals personGrid;
        private BaseToolbar toolbar;







        private long _LocID;
        private int _pageSize;
        private int _currentPage;
        private bool _pageLoaded;
        private long _nJobDesc;
        private List<long> _personGridSelectedPersonId = new List<long>();
        /// <summary>
        /// Row-aligned with personGrid: item i describes grid row i, so it must be cleared and
        /// refilled together with the grid rows.
        /// </summary>
        private List<PersonListItemViewModel> _personGridDataSource = new List<PersonListItemViewModel>();
        private int _allocationsPageSize = 200;
        /// <summary>
        /// True while LoadPersonsAllocationAsync runs; its finally block resets it on success,
        /// cancellation or error.
        /// </summary>
        private bool _isInitializing = true;
        /// <summary>
        /// Three-state office filter (true, false or null) passed unchanged to the person query,
        /// the count query and the report procedure.
        /// </summary>
        private bool? _isOfficeFilter = true;
        private string _filterText = string.Empty;
        private bool? _all = true;
        /// <summary>
        /// Replaced on every list load; cancelling the old source stops an earlier load from
        /// writing its rows after a newer one started.
        /// </summary>
        private CancellationTokenSource _personsLoadCts;
        private CancellationTokenSource _searchCts;
        private bool _isTotalLoading;
        private bool _isInit;
        /// <summary>
        /// Linked to the caller's token in UpdatePersonTotalAsync, so either the caller or a newer
        /// count request can cancel it.
        /// </summary>
        private CancellationTokenSource _totalsCts;
        /// <summary>
        /// Names of custom-field columns; CellFormatting fills only these columns from each item's
        /// CustomFields, and the report maps each name to itself.
        /// </summary>
        private readonly HashSet<string> _dynamicCfLoaded = new();
        private string _optionItem = string.Empty;

        public FrmPersonList(
        IDbContextFactory<DBContext> dbContextFactory,
            IReportService reportService,
            ICustomFieldsService customFieldsService)
        {
            // Must run first: LoadFormLayout reads the toolbar buttons, which exist only after
            // InitializeComponent.
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            _reportService = reportService;
            _customFieldsService = customFieldsService;
            this.RunWithHiddenLoading(() => CustomizeLayoutAsync());

            Load += FrmPersonList_Load;
        }

        private void FrmPersonList_Load(object sender, EventArgs e)
        {
            try
            {
                AttachEvents();
                // The load is started without being awaited here, so this catch sees only
                // exceptions thrown synchronously by AttachEvents or by starting the call.
                EventHandlerExtensions.RunSafe(() => LoadPersonsAllocationAsync(string.Empty, _LocID, _isOfficeFilter));
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                // Skips the message box when the form has already been disposed.
                if (!IsDisposed)
                {
                    CustomMessageBox.Show($"خطا در بارگذاری: {ex.Message}",
                        "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private async Task CustomizeLayoutAsync()
        {
            // Button visibility is set synchronously before the access check is awaited.
            LoadFormLayout();
            await CheckFormAccessAsync();
        }

        private void LoadFormLayout()
        {
            // Each button is visible only when its permission check passes; BtnFromExcel instead
            // depends on the session's IsAdmin flag.
            toolbar.BtnAdd.Visible = Belvivex.App.Dtos.Session.PermissionService.Check(StaticPermissions.PersonlistAdd);
            toolbar.BtnDelete.Visible = Belvivex.App.Dtos.Session.PermissionService.Check(StaticPermissions.PersonlistDelete);
            toolbar.BtnView.Visible = Belvivex.App.Dtos.Session.PermissionService.Check(StaticPermissions.PersonlistView);
            toolbar.BtnEdit.Visible = Belvivex.App.Dtos.Session.PermissionService.Check(StaticPermissions.PersonlistEdit);
            toolbar.BtnToExcel.Visible = Belvivex.App.Dtos.Session.PermissionService.Check(StaticPermissions.PersonlistToExcel);
            toolbar.BtnToPDF.Visible = Belvivex.App.Dtos.Session.PermissionService.Check(StaticPermissions.PersonlistToPDF);
            toolbar.BtnFromExcel.Visible = Belvivex.App.Dtos.Session.Current.IsAdmin;
            toolbar.BtnProfileView.Visible = Belvivex.App.Dtos.Session.PermissionService.Check(StaticPermissions.PersonlistProfileView);
            toolbar.BtnPersonWorkSheet.Visible = Belvivex.App.Dtos.Session.PermissionService.Check(StaticPermissions.PersonlistWorksheet);

        }

        private Task CheckFormAccessAsync()
        {
            return clsWindowsApp.CheckFormAccess(clsWindowsApp.AccessForm.cwsPersonList);
        }

        private void BindCombo()
        {
            // Three options with keys 0, 1 and 2; the combo's SelectedValue is the Key and the
            // text shown is the Value.
            var dataSource = new List<KeyValuePair<int, string>>
            {
                new KeyValuePair<int, string>(0, "همه افراد"),        // نمایش همه
                new KeyValuePair<int, string>(1, "همه افراد ادارات"),
                new KeyValuePair<int, string>(2, "واگذار نشده به ادارات")
            };

            toolbar.CmbSelectType2.DataSource = dataSource;
            toolbar.CmbSelectType2.DisplayMember = "Value";
            toolbar.CmbSelectType2.ValueMember = "Key";
            // Preselects the option with key 1.
            toolbar.CmbSelectType2.SelectedIndex = 1;
        }

        /// <summary>
        /// Resets to page 1, clears the grid and its item list, then fetches that page with the
        /// search text from _filterText, the size from _pageSize and the office filter from the
        /// offices argument.
        /// </summary>
        private async Task LoadPersonsAllocationAsync(string filterText = "", long LocId = 0, bool? offices = null)
        {
            // Cancelling the previous source makes an older load that is still awaiting its query
            // throw at its cancellation check and leave the grid to this call.
            _personsLoadCts?.Cancel();
            _personsLoadCts?.Dispose();
            _personsLoadCts = new CancellationTokenSource();
            var cancellationToken = _personsLoadCts.Token;
            _isInitializing = true;
            try
            {
                (int firstRow, int currentRow) = GetCurrentScrollPosition();

                _currentPage = 1;
                _pageLoaded = false;

                // Rows and items are cleared before the query, so the grid is empty while the page
                // loads.
                personGrid.Rows.Clear();
                _personGridDataSource.Clear();

                using var context = await _dbContextFactory.CreateDbContextAsync();
                var (persons, totalCount) =await PersonViewService.GetPersonsAsync(
        searchText: _filterText,
        pageNumber: _currentPage,
        pageSize: _pageSize,
        isOfficeFilter: offices
    );
                // Checked after the await: if a newer load or form closing cancelled this one, the
                // rows are not written and the OperationCanceledException is swallowed below.
                cancellationToken.ThrowIfCancellationRequested();
               


                personGrid.Rows.Clear();
                foreach (var p in persons)
                {
                    personGrid.Rows.Clear();
                    foreach (var person in persons)
                    {
                        // Cell order must match the grid's column order: Id, title, name, phone,
                        // office text, Rel.
                        var row = new object[] { person.Id, person.PersonTitle, person.PersonName,
                                     person.PersonPhone, person.OfficeText, person.Rel };
                        personGrid.Rows.Add(row);
                    }

                }
                // The rows' items, in grid order: view, edit and the worksheet find the person by row index.
                _personGridDataSource.AddRange(persons);
            }
            catch (OperationCanceledException) { }
            finally
            {
                // Runs on success, cancellation and error alike, so the flag never stays set.
                _isInitializing = false;
            }
        }

        /// <summary>
        /// Sets the grid's TotalItemCount from a count query over the current location, _all,
        /// office filter and search text.
        /// </summary>
        private async Task UpdatePersonTotalAsync(CancellationToken ct = default)
        {
            _totalsCts?.Cancel();
            _totalsCts?.Dispose();
            // A linked source: cancelling the caller's token or a later call's Cancel both stop
            // this query.
            _totalsCts = CancellationTokenSource.CreateLinkedTokenSource(ct);
            var cancellationToken = _totalsCts.Token;

            try
            {
                using var context = await _dbContextFactory.CreateDbContextAsync();
                // _LocID is a long cast to int; in C#'s default unchecked context, values above
                // int.MaxValue wrap.
                personGrid.TotalItemCount = await PersonListService.CountQueryAsync(
                    context, (int)_LocID, true, _all, _isOfficeFilter, _filterText);
               
            }
            catch (OperationCanceledException) { }
        }

        /// <summary>
        /// Returns the first displayed row and the current row; the current row comes from
        /// CurrentCell first, then the first selected row, else -1. Any exception yields (-1, -1).
        /// </summary>
        private (int FirstRowIndex, int CurrentRowIndex) GetCurrentScrollPosition()
        {
            try
            {
                int topRow = personGrid.FirstDisplayedScrollingRowIndex;

                int selectedRow = -1;
                if (personGrid.CurrentCell != null && personGrid.CurrentCell.RowIndex >= 0)
                    selectedRow = personGrid.CurrentCell.RowIndex;
                else if (personGrid.SelectedRows.Count > 0)
                    selectedRow = personGrid.SelectedRows[0].Index;

                return (topRow, selectedRow);
            }
            catch
            {
                return (-1, -1);
            }
        }

        /// <summary>
        /// Out-of-range or negative indices are ignored, so the (-1, -1) from
        /// GetCurrentScrollPosition restores nothing.
        /// </summary>
        private void RestoreScrollPosition(int firstRow, int currentRow)
        {
            try
            {
                if (personGrid.Rows.Count == 0) return;

                if (currentRow >= 0 && currentRow < personGrid.Rows.Count)
                {
                    var targetRow = personGrid.Rows[currentRow];
                    if (!targetRow.IsNewRow)
                    {
                        // Uses the first visible cell, because WinForms throws when CurrentCell is
                        // set to a cell in a hidden column.
                        for (int i = 0; i < targetRow.Cells.Count; i++)
                        {
                            if (targetRow.Cells[i].Visible)
                            {
                                personGrid.CurrentCell = targetRow.Cells[i];
                                break;
                            }
                        }
                    }
                }

                if (firstRow >= 0 && firstRow < personGrid.Rows.Count)
                {
                    try
                    {
                        // Setting FirstDisplayedScrollingRowIndex can throw while the grid is not
                        // laid out, so its failure is swallowed without undoing the current-cell
                        // change.
                        personGrid.FirstDisplayedScrollingRowIndex = firstRow;
                    }
                    catch { }
                }
            }
            catch { }
        }

        private void DataGridView_Scroll(object? sender, ScrollEventArgs e)
        {
            // Only the end of a scroll and thumb dragging trigger the page check; other scroll
            // steps are ignored.
            if (e.Type == ScrollEventType.EndScroll ||
                e.Type == ScrollEventType.ThumbTrack)
                EventHandlerExtensions.RunSafe(async () => await LoadNextPageIfNeededAsync());
        }

        private void DataGridView_MouseWheel(object? sender, MouseEventArgs e)
        {
            EventHandlerExtensions.RunSafe(async () => await LoadNextPageIfNeededAsync());
        }

        private void DataGridView_KeyDown(object? sender, KeyEventArgs e)
        {
            // Only navigation keys that move the view trigger the page check.
            if (e.KeyCode is Keys.PageDown or Keys.PageUp or Keys.Down
                or Keys.Up or Keys.End or Keys.Home)
                EventHandlerExtensions.RunSafe(async () => await LoadNextPageIfNeededAsync());
        }

        private async Task LoadNextPageIfNeededAsync()
        {
            try
            {
                // The context is created and disposed; if creating it throws, _pageLoaded is set
                // back to false.
                using var context = await _dbContextFactory.CreateDbContextAsync();
            }
            catch
            {
                _pageLoaded = false;
            }
        }



        private void LoadAllPersonToPdf()
        {
            // A disabled grid exports nothing.
            if (!personGrid.Enabled) return;

            try
            {
                // QuestPDF requires a license type to be set before any document is generated.
                QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Community;
                QuestPdfExportHelper.ExportToPdf(personGrid, "لیست افراد", true);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "خطا در تولید پی دی اف افراد");
                if (!IsDisposed)
                {
                    CustomMessageBox.Show($"خطا در تولید فایل PDF: {ex.Message}", "خطا",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void ToolbarBtnToExcel_Click()
        {
            if (!personGrid.Enabled) return;



            try
            {
                if (personGrid.Rows.Count == 0)
                {
                    CustomMessageBox.Show("داده‌ای برای صدور وجود ندارد!", "تووجه",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // The file name is the current Persian date with its slashes turned into
                // underscores, since '/' cannot appear in a file name, followed by the list title.
                string filename = DateTimeHelper.GetCurrentPersianDate().Replace("/", "_").Trim() + "-لیست افراد";

                ExcelExportHelper.ExportToExcel(personGrid, filename + ".xlsx", filename);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "[FrmPersonList]: خطا در خروجی اکسل لیست افراد:");
                if (!IsDisposed)
                {
                    CustomMessageBox.Show($"خطا در تولید فایل اکسل: {ex.Message}", "خطا",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

        }

        // =================================================================
        //      DataGridView & Events
        // =================================================================

        private Task BtnAdd_ClickAsync()
        {
            if (IsDisposed) return Task.CompletedTask;

            // Id 0 opens the person form for a new person.
            var frmPerson = new FrmPerson(0, _dbContextFactory, _customFieldsService, true, false);
            // The list is reloaded only when the person form closes, with the current search text
            // and office filter and a location of 0.
            frmPerson.FormClosed += async (s, e) =>
            {
                await EventHandlerExtensions.RunSafe(async () => await LoadPersonsAllocationAsync(_filterText, 0, _isOfficeFilter));
            };

            ShowFormInTab(frmPerson);
            // Returns at once; the form is shown without waiting for it to close.
            return Task.CompletedTask;
        }

        private void BtnView_Click()
        {
            if (IsDisposed) return;
            if (personGrid.CurrentRow == null) return;

            int rowIndex = personGrid.CurrentRow.Index;
            // Guards the row-to-item lookup when the grid has more rows than the item list.
            if (rowIndex >= _personGridDataSource.Count) return;

            long personId = _personGridDataSource[rowIndex].Id;
            // Ids of zero or below are treated as no person.
            if (personId <= 0) return;

            var frmPerson = new FrmPerson(personId, _dbContextFactory, _customFieldsService, false, true);
            ShowFormInTab(frmPerson);
        }

        private void ToolbarBtnToPDF_Click(object? s, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(async () => await SelectPersonAsync());
        }


        /// <summary>
        /// Builds a report from the stored procedure with the grid's current filters and sort
        /// order, then previews it with a column map of fixed columns, custom fields and sorted
        /// grid columns.
        /// </summary>
        private async Task SelectPersonAsync()
        {
            if (!personGrid.Enabled) return;



            var columnMapping = new Dictionary<string, string>();


            string title = "لیست افراد";


            // خروجی گرفتن با این رویکرد از داده‌های تمام صفحات در بر می‌گیرد.
            string storedProcedureName = "SP_RPT_PersonList";

            // Parameters the list does not use are sent as 0 or DBNull.
            SqlParameter[] Parameters = new SqlParameter[]
            {
                new SqlParameter("@TotalRowCount",personGrid.TotalItemCount ),
                new SqlParameter("@PersonSearchText",_filterText ),
                new SqlParameter("@LocID",_LocID),
                new SqlParameter("@All",_all ),
                new SqlParameter("@IsOfficeFilter",_isOfficeFilter),
                new SqlParameter("@PersonTitle",AppSettingsHolder.CurrentSettings.PersonTitle),
                new SqlParameter("@StartDate",0),
                new SqlParameter("@EndDate",0),
                new SqlParameter("@WagesPackageID",0),
                new SqlParameter("@Days",0),
                new SqlParameter("@PersonID",_personGridSelectedPersonId),
                new SqlParameter("@IsSubset",DBNull.Value),
                new SqlParameter("@IsFtrProfile",DBNull.Value)
            };
            // The grid's OrderByClause is passed so the report rows follow the grid's sort; this
            // call sits outside the try below, so its errors reach the caller.
            var results = clsUtils.ExecProcedureToJArray(storedProcedureName, Parameters,personGrid.OrderByClause);

            columnMapping.Add("ID", "شماره");
            columnMapping.Add("PrsNo", "شماره پرسنلی");
            columnMapping.Add("PrsName", "نام و نام خانوادگی");
            columnMapping.Add("PrsPhone", "تلفن");
            columnMapping.Add("JObDescText", "واحد سازمانی");
            columnMapping.Add("RelText", "مدیریت");

            // Custom-field names must differ from the six fixed keys above, because Dictionary.Add
            // throws on a duplicate key.
            foreach (var cf in _dynamicCfLoaded)
            {
                columnMapping.Add(cf, cf);
            }

            // A sorted column whose Name is already mapped above (a custom-field column) keeps
            // that mapping.
            foreach (var column in personGrid.SortedColumns.OrderBy(c => c.DisplayIndex))
            {
                if (!columnMapping.ContainsKey(column.Name))
                    columnMapping.Add(column.Name, column.HeaderText);

            }
            try
            {
                // The report template is chosen by the name passed here.
                await _reportService.PreviewDynamicReportAsync(results, "FastReport_PersonList", columnMapping);

            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "افراد");
                if (!IsDisposed)
                {
                    CustomMessageBox.Show($"خطا در تولید فایل PDF: {ex.Message}", "خطا",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void ToolbarCmbSelectType2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A change of the filter-type combo runs the office filter asynchronously.
            EventHandlerExtensions.RunSafe(async () => await FilterOfficeComboAsync());

        }

        private void ToolbarBtnProfileView_Click()
        {
            if (personGrid.CurrentRow == null) return;
            if (IsDisposed) return;

            int rowIndex = personGrid.CurrentRow.Index;
            if (rowIndex >= _personGridDataSource.Count) return;

            long personId = _personGridDataSource[rowIndex].Id;
            if (personId <= 0) return;

            // Opens the person form with both flags false, unlike the view action, which passes
            // false and true.
            var frmPerson = new FrmPerson(personId, _dbContextFactory, _customFieldsService, false, false);
            frmPerson.FormClosed += async (s, e) =>
            {
                // Closing the profile form asks the grid itself to refresh instead of reloading
                // through LoadPersonsAllocationAsync.
                personGrid.RefreshRequested(true);
            };
            ShowFormInTab(frmPerson);
        }

        /// <summary>
        /// Upserts custom-field values by FieldName: existing rows for the person are loaded once,
        /// a match has all five value fields overwritten in place and a miss is added as a new row.
        /// Nothing is saved here; the caller must call SaveChanges on the same context. Stored
        /// values missing from the incoming set are left untouched, and
        /// person.PersonCustomFieldValues must not be null.
        /// </summary>
        private async Task SaveCustomFieldValuesAsync(DBContext context, Persons person)
        {
            var existingValues = context.PersonCustomFieldValues
                            .Where(v => v.PersonId == person.Id)
                            .ToList();

            foreach (var fieldValue in person.PersonCustomFieldValues!)
            {
                // If the person already has several rows with one FieldName, only the first is
                // updated. Two incoming values with the same new name each add a row, because
                // existingValues is not refreshed as rows are added.
                var existing = existingValues.FirstOrDefault(v => v.FieldName == fieldValue.FieldName);
                if (existing != null)
                {
                    existing.IntegerValue = fieldValue.IntegerValue;
                    existing.StringValue = fieldValue.StringValue;
                    existing.DoubleValue = fieldValue.DoubleValue;
                    existing.DateValue = fieldValue.DateValue;
                    existing.JsonValue = fieldValue.JsonValue;
                }
                else
                {
                    context.PersonCustomFieldValues.Add(new PersonCustomFieldValue
                    {
                        PersonId = person.Id,
                        FieldName = fieldValue.FieldName,
                        IntegerValue = fieldValue.IntegerValue,
                        StringValue = fieldValue.StringValue,
                        DoubleValue = fieldValue.DoubleValue,
                        DateValue = fieldValue.DateValue,
                        JsonValue = fieldValue.JsonValue
                    });
                }
            }
        }


        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                // Handlers are removed first, so no grid event starts new work while the sources
                // are being cancelled.
                personGrid.Scroll -= DataGridView_Scroll;
                personGrid.MouseWheel -= DataGridView_MouseWheel;
                personGrid.KeyDown -= DataGridView_KeyDown;
                personGrid.DataError -= PersonGrid_DataError;
                personGrid.CellFormatting -= PersonGrid_CellFormatting;
                personGrid.CellDoubleClick -= PersonGrid_CellDoubleClick;

                // Each source is cancelled, disposed and nulled, so running loads stop at their
                // next cancellation check and later ?. calls find nothing.
                _searchCts?.Cancel();
                _searchCts?.Dispose();
                _searchCts = null;

                _personsLoadCts?.Cancel();
                _personsLoadCts?.Dispose();
                _personsLoadCts = null;

                _totalsCts?.Cancel();
                _totalsCts?.Dispose();
                _totalsCts = null;
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "[FrmPersonList]: خطا در پاکسازی رویدادها:");
            }

            // Outside the try, so the base closing logic runs even if cleanup threw.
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

        private async Task PersonGrid_LoadingNextPageAsync()
        {
            // Forwards the grid's next-page request to LoadNextPageIfNeededAsync.
            await EventHandlerExtensions.RunSafe(async () => await LoadNextPageIfNeededAsync());
        }

        private void PersonGrid_DataError(object? sender, DataGridViewDataErrorEventArgs e)
        {
            // جلوگیری از توقف برنامه در صورت خطا
            e.ThrowException = false;
            // Suppressing the exception and cancelling keeps a bad cell value from raising the
            // grid's default error dialog.
            e.Cancel = true;
        }
        /// <summary>
        /// Fills only custom-field columns from the row's item, looked up by column Name: for
        /// column "X" and CustomFields {"X": 5} the cell shows "5", while a missing key or a null
        /// value shows an empty string. Setting FormattingApplied stops further formatting of the
        /// value.
        /// </summary>
        private void PersonGrid_CellFormatting(object? sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;




            // بررسی محدوده ردیف‌ها
            if (e.RowIndex >= _personGridDataSource.Count)
                return;

            var column = personGrid.Columns[e.ColumnIndex] as DataGridViewColumn;
            if (column == null)
                return;

            // بررسی اینکه آیا این ستون داینامیک است
            if (!_dynamicCfLoaded.Contains(column.Name))
                return;

            var person = _personGridDataSource[e.RowIndex];

            // بررسی Dictionary قبل از دسترسی
            if (person.CustomFields != null &&
                person.CustomFields.TryGetValue(column.Name, out var value))
            {
                e.Value = value?.ToString() ?? "";
            }
            else
            {
                e.Value = ""; // مقدار پیش‌فرض
            }

            e.FormattingApplied = true;
        }

        private void OpenPersonWorkSheet()
        {
            if (IsDisposed) return;
            if (personGrid.CurrentRow == null) return;

            int rowIndex = personGrid.CurrentRow.Index;
            if (rowIndex < 0 || rowIndex >= _personGridDataSource.Count) return;

            long personId = _personGridDataSource[rowIndex].Id;
            if (personId <= 0) return;

            // The factory returns the tab key and a way to build the form; OpenTab receives both,
            // so it can decide whether a new form is needed.
            var (tabKey, formFactory) = FormFactory.CreatePersonWorkSheetFormInTab(personId);

            // نمایش در تب (اگر موجود باشد)
            TabManager.OpenTab(tabKey, formFactory, true);
        }

        private void PersonGrid_CellDoubleClick(object? sender, DataGridViewCellEventArgs e)
        {
            if (IsDisposed) return;
            // Uses the clicked row index instead of CurrentRow; a header double-click has RowIndex
            // -1 and is rejected.
            if (e.RowIndex < 0 || e.RowIndex >= _personGridDataSource.Count) return;

            var person = _personGridDataSource[e.RowIndex];
            if (person == null) return;

            long personId = person.Id;
            if (personId <= 0) return;

            var frmPerson = new FrmPerson(personId,_dbContextFactory, _customFieldsService,false, true);
            ShowFormInTab(frmPerson);
        }

        /// <summary>
        /// Shows the form modeless with this form as its owner, so WinForms keeps it above this
        /// form and closes it when this form closes.
        /// </summary>
        private void ShowFormInTab(Form formToOpen)
        {
            formToOpen.Show(this);
        }


        /// <summary>
        /// The grid, docked Fill, is added before the toolbar, docked Top. WinForms docks the
        /// last-added control first, so the toolbar takes the top strip and the grid fills the
        /// rest.
        /// </summary>
        private void InitializeComponent()
        {
            personGrid = new DataGridViewTotals();
            toolbar = new BaseToolbar();
            ((System.ComponentModel.ISupportInitialize)personGrid).BeginInit();
            SuspendLayout();
            // 
            // _personGrid
            // 
            personGrid.AllowUserToAddRows = false;
            personGrid.AllowUserToOrderColumns = true;
            personGrid.BackgroundColor = Color.FromArgb(127, 179, 201);
            personGrid.BorderStyle = BorderStyle.None;
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle1.Font = new Font("Vazir", 10F, FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = Color.White;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            personGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            personGrid.ColumnHeadersHeight = 32;
            personGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new Font("Segoe UI", 9.2F);
            dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = Color.SteelBlue;
            dataGridViewCellStyle2.SelectionForeColor = Color.White;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            personGrid.DefaultCellStyle = dataGridViewCellStyle2;
            personGrid.Dock = DockStyle.Fill;
            personGrid.EnableHeadersVisualStyles = false;
            personGrid.Font = new Font("Segoe UI", 9.2F);
            personGrid.Location = new Point(0, 30);
            personGrid.Name = "_personGrid";
            personGrid.RightToLeft = RightToLeft.Yes;
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle3.Font = new Font("Segoe UI", 9.2F);
            dataGridViewCellStyle3.ForeColor = Color.White;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            personGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            personGrid.RowHeadersWidth = 20;
            personGrid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            personGrid.Size = new Size(884, 431);
            personGrid.TabIndex = 13;
            personGrid.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            personGrid.TotalRowFont = new Font("Segoe UI", 9.2F);
            personGrid.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            personGrid.TotalRowHeight = 25;
            // 
            // _toolbar
            // 
            toolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            toolbar.BackColor = Color.FromArgb(232, 240, 242);
            toolbar.Dock = DockStyle.Top;
            toolbar.Font = new Font("Segoe UI", 9.2F);
            toolbar.ForeColor = Color.FromArgb(26, 46, 53);
            toolbar.Location = new Point(0, 0);
            toolbar.Margin = new Padding(0);
            toolbar.MinimumSize = new Size(300, 24);
            toolbar.Name = "_toolbar";
            toolbar.RightToLeft = RightToLeft.Yes;
            toolbar.Size = new Size(884, 30);
            toolbar.TabIndex = 14;
            // 
            // FrmPersonList
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(884, 461);
            Controls.Add(personGrid);
            Controls.Add(toolbar);
            MinimumFormSize = new Size(900, 500);
            MinimumSize = new Size(900, 500);
            Name = "FrmPersonList";
            Text = "لیست افراد";
            ((System.ComponentModel.ISupportInitialize)personGrid).EndInit();
            ResumeLayout(false);
        }


    }
}
