/*
 * Lists fiscal years in a grid and lets the user add, view, edit, delete or deactivate them, with
 * live search and PDF and Excel export. The constructor builds the controls and then runs
 * InitialDataAsync, which wires the toolbar, applies permissions, builds the grid columns and
 * loads the list. Selecting a row loads that record through a fresh context into _currentRecord
 * and shows it read only, while Add and Edit make the panel editable. Save validates the fields,
 * checks for duplicates and overlapping dates, then inserts or updates depending on
 * _currentRecord.Id and _isEditing. The flags _isAdding, _isEditing, _isViewing and _isLoading are
 * state shared by the handlers and decide dirty checks, reloads and the save path.
 */
using Microsoft.EntityFrameworkCore;
using QuestPDF.Infrastructure;
using System.Drawing;
using System.Windows.Forms;
using Belvivex.App.Controls;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;


namespace Belvivex.App.Forms.Acc.AccDefinitions;

/// <summary>
/// فرم تعریف سال مالی
/// </summary>
public class FrmFiscalYear : BaseForm
{
    /// <summary>
    /// Each operation creates its own short-lived context, so no entity stays tracked between
    /// operations.
    /// </summary>
    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    /// <summary>
    /// The record open in the panel. Id 0 means unsaved, and Edit, Cancel and SaveOrUpdateAsync all
    /// branch on that. It is replaced after each selection load, each Add and each successful save.
    /// </summary>
    private FiscalYears? _currentRecord;
    /// <summary>
    /// Set only by ShowEditPanel. Together with a non-zero Id it sends SaveOrUpdateAsync down the
    /// update path and picks the edited message.
    /// </summary>
    private bool _isEditing;
    /// <summary>
    /// True while a saved record is shown read only. IsFormDirty returns false in that state, so
    /// closing the panel asks nothing.
    /// </summary>
    private bool _isViewing;
    /// <summary>
    /// True while the value panel is open in any mode. GetDataByIdFromGridAsync uses it to skip
    /// reloading the record already open, and CancelSearchMenuItem resets it to false.
    /// </summary>
    private bool _isAdding;
    /// <summary>
    /// Raised only while SetToControls or ClearForm fill the fields. GetDataByIdFromGridAsync
    /// returns immediately while it is set.
    /// </summary>
    private bool _isLoading;

    private System.ComponentModel.IContainer? components = null;
    /// <summary>
    /// The control fields are declared with null! because InitializeComponent assigns every one of
    /// them in the constructor before any handler can run.
    /// </summary>
    private BaseToolbar _toolbar = null!;
    private DataGridViewTotals _dgvDataGridView = null!;
    private Panel _valuesPanel = null!;
    private Panel _searchPanel = null!;
    private Button _btnSave = null!;
    private Button _btnCancel = null!;
    private Button _btnClose = null!;
    private TextBox _txtTitle = null!;
    private Label _lblCode = null!;
    private TextBox _txtName = null!;
    private Label _lblName = null!;
    private CheckBox _chbActive = null!;
    private CheckBox _chbDefault = null!;
    private TextBox _txtDescription = null!;
    private Label _lblDescription = null!;
    private TextBox _txtInsertedByName = null!;
    private Label _lblInsertedBy = null!;
    private TextBox _txtUpdatedByName = null!;
    private Label _lblUpdatedBy = null!;
    private TextBox _txtUpdateVersion = null!;
    private Label _lblUpdateVersion = null!;
    private TextBox _txtInserDate = null!;
    private Label _lblInsertDate = null!;
    private TextBox _txtUpdateDate = null!;
    private Label _lblUpdateDate = null!;
    private Button _btnStartDate = null!;
    /// <summary>
    /// Masked text box that holds the start date as Persian date text. ValidateForm, IsFormDirty
    /// and GetFormData convert that text with DateTimeHelper.ToGregorianDate.
    /// </summary>
    private MaskedTextBox _dtpStartDate = null!;
    private Button _btnEndDate = null!;
    private MaskedTextBox _dtpEndDate = null!;

    /// <summary>
    /// Starts with an unsaved instance, which the Id checks treat as nothing selected.
    /// </summary>
    public FrmFiscalYear(IDbContextFactory<DBContext> dbContextFactory)
    {
        // Must run first, because the toolbar, grid and panels it creates are used by the data
        // load started below.
        InitializeComponent();
        _dbContextFactory = dbContextFactory;
        _currentRecord = new FiscalYears();
        _isAdding = false;
        _isLoading = false;
        // The constructor does not await the async setup. It hands InitialDataAsync to
        // RunWithHiddenLoading and returns.
        this.RunWithHiddenLoading(InitialDataAsync);
    }

    #region Initial Data

    private async Task InitialDataAsync()
    {
        // Toolbar events are wired before anything can raise them. SetPermissions runs afterwards,
        // so its Visible values are the last ones written to those buttons in this sequence.
        await SetupToolbarAsync();
        SetPermissions();
        // The columns must exist before LoadDataAsync binds data, because AutoGenerateColumns is
        // turned off and unmatched properties would not be shown.
        SetupGrid();
        HideFormPanels();
        await LoadDataAsync();
        // Called last to clear any selection left by binding, disable Edit and set the list-mode
        // title and height.
        CancelSearchMenuItem();
    }

    private async Task SetupToolbarAsync()
    {
        // Each toolbar event maps to one handler. LiveSearchChanged starts a delayed search for
        // every change of the search text.
        _toolbar.AddClicked += BtnAdd_Click;
        _toolbar.DeleteClicked += BtnDelete_Click;
        _toolbar.EditClicked += BtnEdit_Click;
        _toolbar.RefreshClicked += BtnRefresh_Click;
        _toolbar.ToPDFClicked += BtnToPdf_Click;
        _toolbar.ToExcelClicked += BtnToExcel_Click;
        _toolbar.LiveSearchChanged += BtnSearch_Click;
        _toolbar.CancelSearchClicked += CancelSearchMenu_Click;
        _toolbar.ExitClicked += BtnExit_Click;
        // There is no separate View button, because selecting a row already opens the record read
        // only.
        _toolbar.BtnView.Visible = false;
        await _toolbar.AutoHideUnusedButtonsAsync();
    }

    private async Task LoadDataAsync(string searchTerm = "")
    {
        try
        {
            // A new context per load, disposed when the method ends. The projected rows keep no
            // reference to it.
            using var context = _dbContextFactory.CreateDbContext();
            // Both user navigations are included so the projection can read the inserted-by and
            // updated-by names without extra queries.
            var query = context.FiscalYears.Include(x => x.InsertedByNavigation).Include(x => x.UpdatedByNavigation).AsQueryable();

            // A blank or whitespace-only term lists every year.
            if (!string.IsNullOrWhiteSpace(searchTerm))
            {
                // Description is nullable, so it is tested for null before Contains.
                query = query.Where(p => p.Code.Contains(searchTerm) || p.Name.Contains(searchTerm)
                    || (p.Description != null && p.Description.Contains(searchTerm)));
            }

            // Code is ordered as text, so the row numbers below follow that order. For example,
            // codes A1403 and A1401 get row numbers 2 and 1.
            var list = await query.OrderBy(p => p.Code).ToListAsync();

            // Rows are projected to an anonymous type. Delete, selection and SelectRowById read
            // its Id property by reflection and unbox it with a long cast, so the property must
            // keep that name and stay a long. Column DataPropertyName values must match these
            // property names.
            var bindingList = new SortableBindingList<object>(
                list.Select((m, index) => new
                {
                    RowNumber = index + 1,
                    m.Code,
                    m.Name,
                    StartDate = DateTimeHelper.ToPersianDate(m.StartDate),
                    EndDate = DateTimeHelper.ToPersianDate(m.EndDate),
                    m.Description,
                    m.IsActive,
                    m.IsDefault,
                    InsertedByName = m.InsertedByNavigation?.Name ?? FiscalYearTexts.Chars6,
                    UpdatedByName = m.UpdatedByNavigation?.Name ?? FiscalYearTexts.Chars6,
                    InsertDate = m.InsertServerDateTime.HasValue ? DateTimeHelper.ToPersianDate(m.InsertServerDateTime) : FiscalYearTexts.Chars6,
                    UpdateDate = m.UpdateServerDateTime.HasValue ? DateTimeHelper.ToPersianDate(m.UpdateServerDateTime) : FiscalYearTexts.Chars6,
                    m.UpdateVersion,
                    m.Id,
                    UniqueId = m.UniqueId.ToString(),
                    m.InsertedBy,
                    m.UpdatedBy,
                    m.InsertServerDateTime,
                    m.UpdateServerDateTime
                }).ToList());

            // The handler is detached while rebinding so that setting DataSource does not load a
            // record into the panel.
            _dgvDataGridView.SelectionChanged -= DgvDataGridView_SelectionChanged;
            // Replaces the whole list on each load. The row number is computed from the list
            // index, so after a search it restarts at 1 for the filtered rows.
            _dgvDataGridView.DataSource = bindingList;
            _dgvDataGridView.SelectionChanged += DgvDataGridView_SelectionChanged;

            // Alternating row colours are applied again after every rebind, using the current
            // theme.
            ThemeManager.SetupAlternatingRows(_dgvDataGridView, CurrentTheme);
        }
        catch (Exception ex)
        {
            // On failure the message and log are written, and the grid keeps whatever it was bound
            // to before.
            CustomMessageBox.Show(FiscalYearTexts.Chars7 + ex.Message, FiscalYearTexts.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            AppLogger.LogError(ex);
        }
    }

    /// <summary>
    /// Each button is visible only when its permission check passes. The PDF button is not checked
    /// here.
    /// </summary>
    private void SetPermissions()
    {
        _toolbar.BtnAdd.Visible = PermissionService.Check(FiscalYearPermissions.Insert);
        _toolbar.BtnDelete.Visible = PermissionService.Check(FiscalYearPermissions.Delete);
        _toolbar.BtnEdit.Visible = PermissionService.Check(FiscalYearPermissions.Update);
        _toolbar.BtnToExcel.Visible = PermissionService.Check(FiscalYearPermissions.Report);
    }

    #endregion

    #region Setup Grid

    private void SetupGrid()
    {
        // Names added here identify columns that stay hidden. The Width 0 entries in the column
        // table below are also built as invisible columns.
        _dgvDataGridView.PermanentlyHiddenColumns.Add(FiscalYearNames.Id);
        _dgvDataGridView.PermanentlyHiddenColumns.Add(FiscalYearNames.UniqueId);
        _dgvDataGridView.PermanentlyHiddenColumns.Add(FiscalYearNames.InsertedBy);
        _dgvDataGridView.PermanentlyHiddenColumns.Add(FiscalYearNames.UpdatedBy);
        _dgvDataGridView.PermanentlyHiddenColumns.Add(FiscalYearNames.InsertServerDateTime);
        _dgvDataGridView.PermanentlyHiddenColumns.Add(FiscalYearNames.UpdateServerDateTime);
        _dgvDataGridView.PermanentlyHiddenColumns.Add(FiscalYearNames.RowVersion);
        _dgvDataGridView.PermanentlyHiddenColumns.Add(FiscalYearNames.IsDeleted);

        _dgvDataGridView.ShowTotals = false;
        // Columns are cleared and auto-generation is turned off, so the grid shows exactly the
        // columns built below, bound by DataPropertyName to the projected property names.
        _dgvDataGridView.Columns.Clear();
        _dgvDataGridView.AutoGenerateColumns = false;
        _dgvDataGridView.AllowUserToAddRows = false;
        // The grid is read only and selects full rows. Editing happens only in the value panel.
        _dgvDataGridView.ReadOnly = true;

        _dgvDataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

        // Width 0 marks the technical columns. They are still built so the bound row keeps those
        // values in the grid, but they are created invisible.
        var columns = new[]
        {
            new { Name = FiscalYearNames.RowNumber,      Header = FiscalYearTexts.RowNumber,         Width = 50,  Alignment = DataGridViewContentAlignment.MiddleLeft   },
            new { Name = FiscalYearNames.Code,           Header = FiscalYearTexts.Code,              Width = 80,  Alignment = DataGridViewContentAlignment.MiddleLeft   },
            new { Name = FiscalYearNames.Name,           Header = FiscalYearTexts.Name,              Width = 200, Alignment = DataGridViewContentAlignment.MiddleLeft   },
            new { Name = FiscalYearNames.StartDate,      Header = FiscalYearTexts.StartDateTitle,    Width = 110, Alignment = DataGridViewContentAlignment.MiddleCenter },
            new { Name = FiscalYearNames.EndDate,        Header = FiscalYearTexts.EndDateTitle,      Width = 110, Alignment = DataGridViewContentAlignment.MiddleCenter },
            new { Name = FiscalYearNames.Description,    Header = FiscalYearTexts.Description,      Width = 150, Alignment = DataGridViewContentAlignment.MiddleLeft   },
            new { Name = FiscalYearNames.IsActive,       Header = FiscalYearTexts.IsActive,          Width = 60,  Alignment = DataGridViewContentAlignment.MiddleCenter },
            new { Name = FiscalYearNames.IsDefault,      Header = FiscalYearTexts.IsDefault,         Width = 70,  Alignment = DataGridViewContentAlignment.MiddleCenter },
            new { Name = FiscalYearNames.InsertedByName, Header = FiscalYearTexts.InsertedBy, Width = 100, Alignment = DataGridViewContentAlignment.MiddleRight  },
            new { Name = FiscalYearNames.UpdatedByName,  Header = FiscalYearTexts.UpdatedBy, Width = 100, Alignment = DataGridViewContentAlignment.MiddleRight  },
            new { Name = FiscalYearNames.InsertDate,  Header = FiscalYearTexts.InsertServerDateTime2,Width = 100, Alignment = DataGridViewContentAlignment.MiddleRight  },
            new { Name = FiscalYearNames.UpdateDate,  Header = FiscalYearTexts.UpdateServerDateTime2, Width = 100, Alignment = DataGridViewContentAlignment.MiddleRight  },
            new { Name = FiscalYearNames.UpdateVersion,       Header = FiscalYearTexts.UpdateVersion,      Width = 60,  Alignment = DataGridViewContentAlignment.MiddleCenter },
            new { Name = FiscalYearNames.Id,                  Header = FiscalYearNames.Id,                 Width = 0,   Alignment = DataGridViewContentAlignment.MiddleCenter },
            new { Name = FiscalYearNames.UniqueId,            Header = FiscalYearNames.UniqueId,           Width = 0,   Alignment = DataGridViewContentAlignment.MiddleCenter },
            new { Name = FiscalYearNames.InsertedBy,          Header = FiscalYearNames.InsertedBy,         Width = 0,   Alignment = DataGridViewContentAlignment.MiddleRight  },
            new { Name = FiscalYearNames.UpdatedBy,           Header = FiscalYearNames.UpdatedBy,          Width = 0,   Alignment = DataGridViewContentAlignment.MiddleRight  },
            new { Name = FiscalYearNames.InsertServerDateTime, Header = FiscalYearNames.InsertServerDateTime, Width = 0,   Alignment = DataGridViewContentAlignment.MiddleCenter },
            new { Name = FiscalYearNames.UpdateServerDateTime, Header = FiscalYearNames.UpdateServerDateTime, Width = 0,   Alignment = DataGridViewContentAlignment.MiddleCenter },
        };

        foreach (var col in columns)
        {
            // The two boolean flags are shown as check box columns bound to the projected bool
            // values. Their widths are 60 and 70, so both are visible.
            if (col.Name == FiscalYearNames.IsActive || col.Name == FiscalYearNames.IsDefault)
            {
                var chk = new DataGridViewCheckBoxColumn
                {
                    Name = col.Name,
                    HeaderText = col.Header,
                    Width = col.Width,
                    DataPropertyName = col.Name,
                    Visible = col.Width > 0
                };
                _dgvDataGridView.Columns.Add(chk);
            }
            else
            {
                // Every other column is a text column. The dates arrive here already converted to
                // Persian text by LoadDataAsync.
                var txt = new DataGridViewTextBoxColumn
                {
                    Name = col.Name,
                    HeaderText = col.Header,
                    Width = Math.Max(col.Width, 5), // a hidden (0) column at the grid's minimum width
                    DataPropertyName = col.Name,
                    Visible = col.Width > 0
                };

                // ردیف و کد: وسط‌چین
                if (col.Name == FiscalYearNames.RowNumber || col.Name == FiscalYearNames.Code)
                {
                    // Only these two columns get a centred cell style. The Alignment values in the
                    // table are not written to the other columns in this loop.
                    txt.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                }

                _dgvDataGridView.Columns.Add(txt);
            }
        }

        // The handler is attached once here. Later code detaches it and attaches it again around
        // each programmatic rebinding or selection change.
        _dgvDataGridView.SelectionChanged += DgvDataGridView_SelectionChanged;
    }

    private void HideFormPanels()
    {
        // At start-up only the toolbar and grid are shown.
        _valuesPanel.Visible = false;
        _searchPanel.Visible = false;
        // 500 shows the list alone. 750 makes room for the value and button panels.
        this.Height = 500;
    }

    #endregion

    #region CRUD Operations

    private void CancelSearchMenuItem()
    {
        // Resets to list-only mode. With _isAdding false, the next row selection loads its record
        // again even if it is the same Id. _currentRecord keeps its last value.
        _isAdding = false;
        _valuesPanel.Visible = false;
        _searchPanel.Visible = false;
        _dgvDataGridView.Visible = true;
        this.Height = 500;
        this.Text = $"{FiscalYearTexts.LivelySearchTitle} {FiscalYearTexts.Label1}";
        // Clearing the selection with the handler attached would raise SelectionChanged and could
        // reopen a record.
        _dgvDataGridView.SelectionChanged -= DgvDataGridView_SelectionChanged;
        _dgvDataGridView.ClearSelection();
        _dgvDataGridView.SelectionChanged += DgvDataGridView_SelectionChanged;
        // Nothing is open in list mode, so Edit is disabled. BtnEdit_Click also checks for a saved
        // record.
        _toolbar.BtnEdit.Enabled = false;
    }

    /// <summary>
    /// With isChangeView the fields are editable for a new record. Without it the selected record
    /// is shown read only. _isAdding stays true in both modes and means the panel is open.
    /// </summary>
    private void ShowFormPanel(bool isChangeView = false)
    {
        // Sets the read-only defaults first. The branch below switches _isViewing off for the
        // editable variant.
        _isAdding = true;
        _isEditing = false;
        _isViewing = true;

        _valuesPanel.Visible = true;
        _searchPanel.Visible = true;
        _dgvDataGridView.Visible = true;
        // 750 is the height with both bottom panels shown. CancelSearchMenuItem and HideFormPanels
        // set it back to 500.
        this.Height = 750;

        // Only AddNewRecordAsync passes true. The row handlers, Cancel and the post-save path use
        // the read-only branch.
        if (isChangeView)
        {
            this.Text = $"{FiscalYearTexts.Change} {FiscalYearTexts.Label1}";
            _isEditing = false;
            _isViewing = false;
            _dgvDataGridView.ClearSelection();
            // In editable mode Save and Cancel replace Close. In read-only mode only Close is
            // offered.
            _btnSave.Visible = true;
            _btnCancel.Visible = true;
            _btnClose.Visible = false;
            SetReadOnly(false);
        }
        else
        {
            this.Text = $"{FiscalYearTexts.AddForm} {FiscalYearTexts.Label1}";
            _btnSave.Visible = false;
            _btnCancel.Visible = false;
            _btnClose.Visible = true;
            SetReadOnly(true);
        }

        // Edit is offered only while viewing a saved record.
        _toolbar.BtnEdit.Enabled = !isChangeView && _currentRecord != null && _currentRecord.Id > 0;
    }

    /// <summary>
    /// Editable mode for the loaded record. The edit flag sends Save down the update path.
    /// </summary>
    private void ShowEditPanel()
    {
        // _isAdding stays true, so reselecting the same row while editing does not reload and
        // overwrite the typed values.
        _isAdding = true;
        _isEditing = true;
        _isViewing = false;

        _valuesPanel.Visible = true;
        _searchPanel.Visible = true;
        _dgvDataGridView.Visible = true;
        this.Height = 750;
        this.Text = FiscalYearTexts.ChangeForm1 + FiscalYearTexts.Label1;
        // Also clears the code lock that SetToControls puts on existing records, so the code can
        // be changed while editing.
        SetReadOnly(false);

        _btnSave.Visible = true;
        _btnCancel.Visible = true;
        _btnClose.Visible = false;
        // Disabled so Edit cannot be pressed again while the record is already editable.
        _toolbar.BtnEdit.Enabled = false;

        _txtTitle.Focus();
    }

    /// <summary>
    /// Text boxes use ReadOnly and stay selectable. Check boxes and calendar buttons use Enabled
    /// because they have no ReadOnly. The audit fields are read only from the designer and are not
    /// touched here.
    /// </summary>
    private void SetReadOnly(bool readOnly)
    {
        _txtTitle.ReadOnly = readOnly;
        _txtName.ReadOnly = readOnly;
        _dtpStartDate.ReadOnly = readOnly;
        _dtpEndDate.ReadOnly = readOnly;
        _txtDescription.ReadOnly = readOnly;
        _chbActive.Enabled = !readOnly;
        _chbDefault.Enabled = !readOnly;
        _btnStartDate.Enabled = !readOnly;
        _btnEndDate.Enabled = !readOnly;
    }

    /// <summary>
    /// The defaults are read before _currentRecord is replaced. The new record keeps Id 0, so Save
    /// inserts and Cancel returns to the list.
    /// </summary>
    private async Task AddNewRecordAsync()
    {
        // Runs a synchronous query on the UI thread. It falls back to the current Persian year
        // when the table is empty or the query fails.
        var defaults = GetNextFiscalYearDefaults();

        // These values are copied into the entity that GetFormData builds, and the insert branch
        // of SaveOrUpdateAsync then overwrites them.
        _currentRecord = new FiscalYears
        {
            InsertedBy = Current.UserId,
            UpdateVersion = 1,
            UniqueId = Guid.NewGuid()
        };

        // The selection is cleared with the handler detached, otherwise the selected row would
        // load over the new form.
        _dgvDataGridView.SelectionChanged -= DgvDataGridView_SelectionChanged;
        _dgvDataGridView.ClearSelection();
        _dgvDataGridView.SelectionChanged += DgvDataGridView_SelectionChanged;
        // The panel is switched to editable mode before the fields are filled, so the values below
        // are not replaced by any mode change.
        ShowFormPanel(true);

        _txtTitle.Text = defaults.Code;
        _txtName.Text = defaults.Name;
        // The start date text is the suggested year followed by
        // FiscalYearTexts.FirstDayOfYearSuffix. For example, a suggested year of 1404 gives 1404
        // plus that suffix.
        _dtpStartDate.Text = $"{defaults.Year}{FiscalYearTexts.FirstDayOfYearSuffix}";
        // The end date comes from DateTimeHelper for the same year, so the suggested span covers
        // one whole Persian year.
        _dtpEndDate.Text = DateTimeHelper.GetPersianDateOfLastDayOfYear(defaults.Year);
        _chbActive.Checked = true;
        _chbDefault.Checked = false;
        _txtDescription.Text = string.Empty;
        // SetToControls locks the code field for existing records, so it is unlocked here again.
        _txtTitle.ReadOnly = false;
        // Falls back to the Windows account name when there is no session or session user name.
        _txtInsertedByName.Text = Current?.UserName ?? Environment.UserName;
        _txtUpdatedByName.Text = FiscalYearTexts.Chars6;
        // The version shows FiscalYearTexts.Char1 until saved, matching the UpdateVersion of 1 set
        // above and on insert.
        _txtUpdateVersion.Text = FiscalYearTexts.Char1;
        _txtInserDate.Text = DateTimeHelper.ToPersianDate(DateTime.Now);
        _txtUpdateDate.Text = FiscalYearTexts.Chars6;
        _toolbar.BtnEdit.Enabled = false;
    }

    /// <summary>
    /// Receives the dates already parsed by ValidateForm. Returns false after any rejection or
    /// failure, and the caller keeps the panel open.
    /// </summary>
    private async Task<bool> SaveOrUpdateAsync(DateTime startDate, DateTime endDate)
    {
        try
        {
            using var context = _dbContextFactory.CreateDbContext();
            // 0 for an unsaved record. Because saved rows have positive Ids, the Id != 0
            // conditions below then compare the new record with every row.
            var currentId = _currentRecord?.Id ?? 0;

            // Compares the trimmed code with stored codes. The same trimmed value is later saved
            // by GetFormData, so the check and the stored value agree.
            if (await context.FiscalYears.AnyAsync(b => b.Code == _txtTitle.Text.Trim() && b.Id != currentId))
            {
                CustomMessageBox.Show(FiscalYearTexts.ErrorCode2Detail, FiscalYearTexts.ErrorCode2Note, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _txtTitle.Focus();
                return false;
            }

            // The same duplicate rule for Name, checked only after the code passed.
            if (await context.FiscalYears.AnyAsync(b => b.Name == _txtName.Text.Trim() && b.Id != currentId))
            {
                CustomMessageBox.Show(FiscalYearTexts.ErrorNameDetail, FiscalYearTexts.ErrorNameNote, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _txtName.Focus();
                return false;
            }

            // A year overlaps when either of its ends falls inside another year, or when it fully
            // contains one. The third clause is needed because the first two miss containment.
            // Ends are inclusive, so a new year that starts on an existing year's last day is
            // rejected. The current Id is excluded so an edited year is not compared with itself.
            if (await context.FiscalYears.AnyAsync(b => b.Id != currentId
                && ((startDate >= b.StartDate && startDate <= b.EndDate)
                 || (endDate >= b.StartDate && endDate <= b.EndDate)
                 || (startDate <= b.StartDate && endDate >= b.EndDate))))
            {
                // For example, with a stored year from 2024-03-20 to 2025-03-20, a new year from
                // 2025-03-21 to 2026-03-20 passes, while one starting on 2025-03-20 matches the
                // first clause and ends here.
                CustomMessageBox.Show(FiscalYearTexts.ErrorDateOverlapDetail, FiscalYearTexts.ErrorDateOverlapNote, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _dtpStartDate.Focus();
                return false;
            }

            // اگر این سال به صورت پیش فرض انتخاب شده است
            if (_chbDefault.Checked)
            {
                // The cleared flags are only written by the SaveChangesAsync below, so they are
                // saved together with this record or not at all. Excluding the current Id keeps
                // this record out of the change tracker. The Update call further down attaches a
                // new instance with that key, which would clash if the entity were already
                // tracked.
                await context.FiscalYears.Where(fy => fy.Id != currentId && fy.IsDefault).ForEachAsync(fy => fy.IsDefault = false);
            }

            // Built only after all checks pass. It carries the Id, audit values and UniqueId of
            // _currentRecord.
            var record = GetFormData();

            // Id 0 means an unsaved record, so it is inserted even when the edit flag is set. The
            // insert audit values below replace whatever GetFormData copied.
            if (!_isEditing || _currentRecord == null || _currentRecord.Id == 0)
            {
                record.InsertedBy = Current.UserId;
                // The insert time is taken from the database server through the context, replacing
                // the local DateTime.Now that GetFormData set.
                record.InsertServerDateTime = DateTimeHelper.GetServerDateTime(context);
                record.UpdateVersion = 1;
                record.UniqueId = Guid.NewGuid();
                // On insert, UpdatedBy and UpdateServerDateTime keep the values GetFormData set:
                // the current user and local time.
                context.FiscalYears.Add(record);
            }
            else
            {
                record.UpdatedBy = Current.UserId;
                // Only the update audit values are refreshed. InsertedBy, InsertServerDateTime and
                // UniqueId keep the values loaded with the record.
                record.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(context);
                // Based on the version loaded into the form, for example loaded 3 saved as 4.
                record.UpdateVersion = (_currentRecord?.UpdateVersion ?? 0) + 1;
                // Update marks every column of the detached instance as modified, so all values
                // come from the form.
                context.FiscalYears.Update(record);
            }

            // One save writes the record and any cleared default flags. If it throws, none of them
            // are stored.
            await context.SaveChangesAsync();

            // Computed before _currentRecord is replaced below. After that it holds the saved
            // record's Id, and a new record would be reported as edited.
            var message = !_isEditing || !(_currentRecord?.Id > 0) ? FiscalYearTexts.RecordRegisteredSuccess : FiscalYearTexts.RecordEditedSuccess;
            CustomMessageBox.Show(message, FiscalYearTexts.SaveSuccessTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);

            // The saved entity has no user navigations loaded, so SetToControls shows the numeric
            // user Id in the audit name fields until the record is loaded from the grid again.
            _currentRecord = record;
            // Reloads with the current search text, so the filter stays applied after saving.
            await LoadDataAsync(_toolbar.TxtLiveSearch.Text);
            // Uses record.Id, which after an insert holds the key set by the save.
            SelectRowById(record.Id);
            SetToControls(record);
            // After a successful save the panel returns to read-only view of the saved values.
            ShowFormPanel(false);
            return true;
        }
        catch (DbUpdateException ex)
        {
            // The unique keys on Code and Name reject duplicates that slip past the checks above
            // between the check and the save. They get the same messages.
            var rules = new[]
            {
                DbConstraintRuleBuilder.For(FiscalYearNames.FiscalYears_Code_UK, FiscalYearTexts.ErrorCode2Detail, FiscalYearTexts.ErrorCode2Note, _txtTitle, MessageBoxIcon.Warning),
                DbConstraintRuleBuilder.For(FiscalYearNames.FiscalYears_Name_UK, FiscalYearTexts.ErrorNameDetail, FiscalYearTexts.ErrorNameNote, _txtName, MessageBoxIcon.Warning)
            };

            // The log text joins code, name, the edit flag and the current Id, so a failed save
            // can be traced.
            DbExceptionHelper.Handle(ex, rules, null,
                $"{FiscalYearNames.LogCode}{_txtTitle.Text}{FiscalYearNames.LogName}{_txtName.Text}{FiscalYearNames.LogSeparator}{FiscalYearNames.LogIsEditing}{_isEditing}{FiscalYearNames.LogId}{_currentRecord?.Id}");
            // Every database update failure returns false, leaving the form editable with the
            // user's values.
            return false;
        }
        catch (Exception ex)
        {
            // Any other failure is shown with its message and logged, and the panel stays open.
            CustomMessageBox.Show(FiscalYearTexts.GeneralError + ex.Message, FiscalYearTexts.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            AppLogger.LogError(ex);
            return false;
        }
    }

    private async Task DeleteSelectedRecordAsync()
    {
        // Reads the grid's current row and not _currentRecord, so the delete acts on the row under
        // the cursor.
        if (_dgvDataGridView.CurrentRow == null || _dgvDataGridView.CurrentRow.DataBoundItem == null)
            return;

        var item = _dgvDataGridView.CurrentRow.DataBoundItem;
        // The bound item is the anonymous projection from LoadDataAsync. Its Id property is read
        // by name and unboxed as long.
        long id = (long)item.GetType().GetProperty(FiscalYearNames.Id)!.GetValue(item)!;
        // Rows without a saved Id are ignored.
        if (id <= 0) return;

        // This context is handed to DeleteRecordAsync and carries its transaction. The lookup
        // below confirms that the row still exists.
        using var context = _dbContextFactory.CreateDbContext();
        var record = await context.FiscalYears.FirstOrDefaultAsync(x => x.Id == id);

        // A row already removed elsewhere is ignored without a message.
        if (record == null) return;

        await DeleteRecordAsync(context, record);
    }

    /// <summary>
    /// Both the deactivation and the delete run in one transaction. Leaving early without a commit
    /// discards nothing, because nothing has been saved at that point.
    /// </summary>
    private async Task DeleteRecordAsync(DBContext context, FiscalYears fiscalYear)
    {
        // Disposing the transaction without a commit on an early return or an exception leaves the
        // database as it was before.
        await using var transaction = await context.Database.BeginTransactionAsync();

        try
        {
            // Queried again on the same context. Identity resolution returns the instance already
            // tracked from the caller's lookup.
            var record = await context.FiscalYears.FirstOrDefaultAsync(x => x.Id == fiscalYear.Id);

            if (record == null)
            {
                CustomMessageBox.Show(FiscalYearTexts.RecordNoRecordFound, FiscalYearTexts.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // چک سند در حال بررسی
            if (await HasProcessingDocAsync(context, record.Id))
            {
                // Declining returns before anything is saved, so the transaction is disposed
                // uncommitted.
                if (CustomMessageBox.Show(FiscalYearTexts.Can2deactive, FiscalYearTexts.SendSahBOchat, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                    return;

                // Deactivation only clears IsActive and stamps the update audit fields. The row
                // and its dependent documents stay.
                record.IsActive = false;
                record.UpdatedBy = Current.UserId;
                record.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(context);
                // Incremented on the tracked entity, so the save writes the next version.
                record.UpdateVersion++;
                await context.SaveChangesAsync();
                // Commit is needed here because the save ran inside the explicit transaction.
                await transaction.CommitAsync();
                await LoadDataAsync(_toolbar.TxtLiveSearch.Text);
                _dgvDataGridView.ClearSelection();
                // The list is shown again without a selection, and Edit is disabled.
                CancelSearchMenuItem();
                CustomMessageBox.Show(FiscalYearTexts.IsActiveFalseSuccess, FiscalYearTexts.InforTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Button2 is No, so pressing Enter does not delete.
            if (CustomMessageBox.Show(FiscalYearTexts.deleteMessage + record.Name + FiscalYearTexts.deleteMessageSentence, FiscalYearTexts.deleteTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                return;

            // Reached only when no dependent rows were found. The database can still refuse it
            // through a foreign key, which lands in the handler below.
            context.FiscalYears.Remove(record);
            await context.SaveChangesAsync();
            await transaction.CommitAsync();

            await LoadDataAsync(_toolbar.TxtLiveSearch.Text);
            _dgvDataGridView.ClearSelection();
            CancelSearchMenuItem();
            CustomMessageBox.Show(FiscalYearTexts.RecordDeletedSuccess, FiscalYearTexts.DeleteSuccessTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (DbUpdateException ex)
        {
            // Rolled back before any retry, so the failed delete leaves no pending work in the
            // transaction.
            await transaction.RollbackAsync();

            // Only a failure on the AccDocs foreign key offers deactivation. This branch is
            // reached when the document check found no rows but the database still rejects the
            // delete. Any other failure only shows its message.
            if (ex.InnerException?.Message
                .Contains(FiscalYearNames.FiscalYears_AccDocs_FK) == true)
            {
                // The same confirmation as the document check above. Declining leaves the record
                // unchanged and only logs the failure.
                if (CustomMessageBox.Show(FiscalYearTexts.Can2deactive, FiscalYearTexts.SendSahBOchat, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    // The failed Remove is still tracked. Without clearing it, the next
                    // SaveChangesAsync would try the delete again along with the deactivation.
                    context.ChangeTracker.Clear();

                    // Loaded again after clearing the tracker, so the deactivation works on fresh
                    // values.
                    var record = await context.FiscalYears
                        .FirstOrDefaultAsync(x => x.Id == fiscalYear.Id);

                    if (record != null)
                    {
                        record.IsActive = false;
                        record.UpdatedBy = Current.UserId;
                        record.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(context);
                        // Incremented from the reloaded value, for example 4 becomes 5.
                        record.UpdateVersion++;

                        // The explicit transaction was already rolled back, so this save is not
                        // part of it and needs no commit.
                        await context.SaveChangesAsync();
                        await LoadDataAsync(_toolbar.TxtLiveSearch.Text);
                        _dgvDataGridView.ClearSelection();
                        CancelSearchMenuItem();
                        CustomMessageBox.Show(FiscalYearTexts.IsActiveFalseSuccess, FiscalYearTexts.InforTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            else
            {
                // سایر خطاها
                CustomMessageBox.Show(FiscalYearTexts.ErrorDeleteDetail + (ex.InnerException?.Message ?? ex.Message), FiscalYearTexts.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Logged in every branch, including a deactivation the user accepted.
            AppLogger.LogError(ex);
        }
        catch (Exception ex)
        {
            // Any other failure rolls back and shows the message. The grid is not reloaded.
            await transaction.RollbackAsync();
            CustomMessageBox.Show(FiscalYearTexts.ErrorDeleteDetail + ex.Message, FiscalYearTexts.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            AppLogger.LogError(ex);
        }
    }
    #endregion

    #region Validation

    /// <summary>
    /// Returns the parsed dates so the save uses the same values that were checked. A start date
    /// equal to the end date is rejected, so a year spans at least two days.
    /// </summary>
    private bool ValidateForm(out DateTime startDate, out DateTime endDate)
    {
        // Out parameters must be assigned before any early return, so they start at default.
        startDate = default;
        endDate = default;

        // Checks run in field order and stop at the first failure, with focus moved to that field.
        if (string.IsNullOrWhiteSpace(_txtTitle.Text))
        {
            CustomMessageBox.Show(FiscalYearTexts.FillCode, FiscalYearTexts.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            _txtTitle.Focus();
            return false;
        }

        if (string.IsNullOrWhiteSpace(_txtName.Text))
        {
            CustomMessageBox.Show(FiscalYearTexts.FillName, FiscalYearTexts.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            _txtName.Focus();
            return false;
        }

        if (string.IsNullOrWhiteSpace(_dtpStartDate.Text) || string.IsNullOrWhiteSpace(_dtpEndDate.Text))
        {
            CustomMessageBox.Show(FiscalYearTexts.FillDate, FiscalYearTexts.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            _dtpStartDate.Focus();
            return false;
        }

        // The save compares these converted Gregorian values with the stored dates, so both sides
        // use the same calendar.
        startDate = DateTimeHelper.ToGregorianDate(_dtpStartDate.Text);
        endDate = DateTimeHelper.ToGregorianDate(_dtpEndDate.Text);

        // For example, start and end both on 1404/01/01 give equal dates and are rejected, as is
        // an end before the start.
        if (startDate >= endDate)
        {
            CustomMessageBox.Show(FiscalYearTexts.ErrorStartDate, FiscalYearTexts.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            _dtpStartDate.Focus();
            return false;
        }

        return true;
    }

    #endregion

    #region Event Handlers

    private void DgvDataGridView_SelectionChanged(object? sender, EventArgs e)
    {
        // Every change of selection, including one from clicking or the keyboard, starts a record
        // load. RunSafe runs the async method from this void handler.
        EventHandlerExtensions.RunSafe(GetDataByIdFromGridAsync);
    }

    private void BtnAdd_Click(object? sender, EventArgs e)
    {
        // Add needs no selection. It builds a new record even when another record is open.
        EventHandlerExtensions.RunSafe(AddNewRecordAsync);
    }

    private void BtnRefresh_Click(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(RefreshDataAsync);
    }

    private async Task RefreshDataAsync()
    {
        // The search text is cleared first, so the load below lists every year.
        _toolbar.TxtLiveSearch.Text = string.Empty;
        await LoadDataAsync(_toolbar.TxtLiveSearch.Text);
        // Closes any open panel without a dirty check, so typed values are lost on refresh.
        CancelSearchMenuItem();
        _dgvDataGridView.ClearSelection();
    }

    private void BtnDelete_Click(object? sender, EventArgs e)
    {
        // The delete works on the grid's current row. It needs no open panel.
        EventHandlerExtensions.RunSafe(DeleteSelectedRecordAsync);
    }

    private void BtnEdit_Click(object? sender, EventArgs e)
    {
        // Guards a click that arrives without a saved record, for example when an Add is open and
        // its record still has Id 0.
        if (_currentRecord == null || _currentRecord.Id == 0)
        {
            CustomMessageBox.Show(FiscalYearTexts.EditNeedSelect, FiscalYearTexts.WarningTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        ShowEditPanel();
    }

    private void BtnToPdf_Click(object? sender, EventArgs e)
    {
        try
        {
            // QuestPDF refuses to generate documents until a license type is set.
            QuestPDF.Settings.License = LicenseType.Professional;
            // Exports the rows currently bound to the grid, so an active search narrows the
            // report.
            QuestPdfExportHelper.ExportToPdf(_dgvDataGridView, FiscalYearTexts.FiscalYearsReportTitle, true);
        }
        catch (Exception ex)
        {
            // PDF failures are shown but not logged, unlike the Excel export.
            CustomMessageBox.Show(FiscalYearTexts.ErrorPdfExport + ex.Message);
        }
    }

    private void BtnToExcel_Click(object? sender, EventArgs e)
    {
        HandleExportToExcel();
    }

    private void HandleExportToExcel()
    {
        try
        {
            // AllowUserToAddRows is off, so an empty list really has zero rows.
            if (_dgvDataGridView.Rows.Count == 0)
            {
                CustomMessageBox.Show(FiscalYearTexts.NoRecordsToReport, FiscalYearTexts.WarningTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The title is the current Persian date with one separator constant replaced by
            // another and trimmed, followed by the report suffix.
            string reportTitle = DateTimeHelper.GetCurrentPersianDate().Replace(FiscalYearNames.IODot, FiscalYearNames.OIDot).Trim() + FiscalYearTexts.FiscalYearReportSuffix;
            // The same string is used for the file name and the sheet title.
            ExcelExportHelper.ExportToExcel(_dgvDataGridView, reportTitle + FiscalYearTexts.XlsxExtension, reportTitle);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
            CustomMessageBox.Show(FiscalYearTexts.ErrorExport + ex.Message, FiscalYearTexts.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void BtnSearch_Click(object? sender, EventArgs e)
    {
        // Runs once for each change of the search text, each run with its own delay.
        EventHandlerExtensions.RunSafe(SearchAsync);
    }

    /// <summary>
    /// Waits 300 ms, then loads with whatever the search box holds at that moment. Fast typing runs
    /// several loads of the final text.
    /// </summary>
    private async Task SearchAsync()
    {
        await Task.Delay(300);
        await LoadDataAsync(_toolbar.TxtLiveSearch.Text);
    }

    //حذف متن جستجوی زنده که در تولبار هست
    private void CancelSearchMenu_Click(object? sender, EventArgs e)
    {
        // Only the search text is cleared here. No load is started from this method.
        _toolbar.TxtLiveSearch.Text = string.Empty;
    }
    private void BtnExit_Click(object? sender, EventArgs e)
    {
        // Closes the form without checking for unsaved panel changes.
        this.Close();
    }

    private void BtnSave_Click(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(SaveAsync);
    }

    private async Task SaveAsync()
    {
        // Validation runs before the lock, so an invalid form never opens a database context.
        if (!ValidateForm(out var startDate, out var endDate))
            return;

        // The parsed dates are captured by the lambda and passed to the save unchanged. The Save
        // button is handed to RunSingleLockAsync together with the save.
        await ButtonHelper.RunSingleLockAsync(_btnSave, () => SaveOrUpdateAsync(startDate, endDate));
    }

    /// <summary>
    /// A saved record returns to read-only view with its stored values. An unsaved one closes the
    /// panel.
    /// </summary>
    private void BtnCancel_Click(object? sender, EventArgs e)
    {
        // Answering No keeps the panel editable with the typed values.
        if (IsFormDirty() && CustomMessageBox.Show(FiscalYearTexts.DirtyMessage, FiscalYearTexts.DirtyTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            return;

        if (_currentRecord != null && _currentRecord.Id > 0)
        {
            // The stored values of _currentRecord overwrite the fields, and the panel returns to
            // read-only view.
            SetToControls(_currentRecord);
            ShowFormPanel(false);
            return;
        }

        // An unsaved record is dropped, and the form returns to list mode.
        CancelSearchMenuItem();
        _dgvDataGridView.ClearSelection();
    }

    private void BtnClose_Click(object? sender, EventArgs e)
    {
        // Close is offered only in read-only view, where IsFormDirty returns false, so this
        // usually closes without asking.
        if (IsFormDirty() && CustomMessageBox.Show(FiscalYearTexts.DirtyMessage, FiscalYearTexts.DirtyTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            return;

        CancelSearchMenuItem();
        _dgvDataGridView.ClearSelection();
    }

    /// <summary>
    /// Reports unsaved changes only while the panel is editable. A new record counts as dirty when
    /// code or name is filled in. AddNewRecordAsync prefills both, so cancelling a fresh add always
    /// asks.
    /// </summary>
    private bool IsFormDirty()
    {
        // Read-only view and list mode never count as dirty.
        if (!_isAdding || _isViewing)
            return false;

        var currentName = _txtName.Text.Trim();
        var currentTitle = _txtTitle.Text.Trim();
        if (_currentRecord != null && _currentRecord.Id > 0)
        {
            // Compares the trimmed fields with the stored record. The date text is converted back
            // so that equal dates compare equal even when typed differently.
            return currentName != _currentRecord.Name
                || currentTitle != _currentRecord.Code
                || DateTimeHelper.ToGregorianDate(_dtpStartDate.Text) != _currentRecord.StartDate
                || DateTimeHelper.ToGregorianDate(_dtpEndDate.Text) != _currentRecord.EndDate
                || _chbActive.Checked != _currentRecord.IsActive
                || _chbDefault.Checked != _currentRecord.IsDefault
                || _txtDescription.Text.Trim() != _currentRecord.Description;
        }

        // Fields prefilled by AddNewRecordAsync count as dirty, so Cancel on a fresh add asks even
        // if nothing was typed.
        return !string.IsNullOrWhiteSpace(currentName) || !string.IsNullOrWhiteSpace(currentTitle);
    }

    private void BtnStartDate_Click(object? sender, EventArgs e)
    {
        // The picker writes back through SetStartDate and is opened on the current Persian date.
        FrmPersianDatePicker.ShowDatePicker(_dtpStartDate, SetStartDate, this, true, 10,
        DateTimeHelper.GetCurrentPersianDate(), FrmPersianDatePicker.DatePickerMode.Default, null);
    }

    private void BtnEndDate_Click(object? sender, EventArgs e)
    {
        // The same picker call for the end date, writing back through SetEndDate.
        FrmPersianDatePicker.ShowDatePicker(_dtpEndDate, SetEndDate, this, true, 10,
        DateTimeHelper.GetCurrentPersianDate(), FrmPersianDatePicker.DatePickerMode.Default, null);
    }
    #endregion

    #region Helper Methods

    private void SetStartDate(string date)
    {
        // Callback for the picker. It sets the text directly, and the value is parsed again at
        // validation.
        _dtpStartDate.Text = date;
    }
    private void SetEndDate(string date)
    {
        _dtpEndDate.Text = date;
    }

    /// <summary>
    /// Suggests the year after the highest Code, comparing codes as strings. For example, a last
    /// year of 1401 with a current year of 1403 gives 1403, and a last year of 1403 gives 1404. An
    /// empty table, a code without a match, or any exception gives the current year. The query runs
    /// synchronously on the caller's thread.
    /// </summary>
    private FiscalYearDefaults GetNextFiscalYearDefaults()
    {
        // Any failure in this block is handled by the catch below, which returns the current-year
        // suggestion.
        try
        {
            using var db = _dbContextFactory.CreateDbContext();

            // The highest code as text, not the latest date. With codes differing only in year
            // digits, the highest text is the highest year.
            var lastFiscalYear = db.FiscalYears.OrderByDescending(fy => fy.Code).FirstOrDefault();
            int currentYear = DateTimeHelper.GetCurrentPersianYear();

            var fiscalYear = new FiscalYearDefaults();

            if (lastFiscalYear == null)
            {
                fiscalYear.Year = currentYear;
                fiscalYear.Prefix = FiscalYearTexts.Label2;
                fiscalYear.Code = $"{FiscalYearTexts.Label2}{currentYear}";
                fiscalYear.Name = $"{FiscalYearTexts.FiscalYearNamePrefix}{currentYear}";
                return fiscalYear;
            }

            // A null code is treated as empty, so the match below fails and the current year is
            // used.
            var lastCode = lastFiscalYear.Code?.Trim() ?? string.Empty;
            // Takes the first match of the FiscalYearTexts.Regex4digit pattern in the code and
            // parses it as the year.
            var match = System.Text.RegularExpressions.Regex.Match(lastCode, FiscalYearTexts.Regex4digit);

            if (match.Success && int.TryParse(match.Value, out int parsedYear))
            {
                // Keeps the letter prefix of the last code when FiscalYearTexts.RegexPersianLetter
                // matches, so new codes follow the same prefix as existing ones.
                var prefixMatch = System.Text.RegularExpressions.Regex.Match(lastCode, FiscalYearTexts.RegexPersianLetter);
                string prefix = prefixMatch.Success ? prefixMatch.Value : FiscalYearTexts.Label2;
                // An empty match also falls back to FiscalYearTexts.Label2.
                if (string.IsNullOrEmpty(prefix)) prefix = FiscalYearTexts.Label2;

                fiscalYear.Prefix = prefix;
                // The suggestion never falls behind the current year.
                fiscalYear.Year = parsedYear < currentYear ? currentYear : parsedYear + 1;
                fiscalYear.Code = $"{prefix}{fiscalYear.Year}";
                fiscalYear.Name = $"{FiscalYearTexts.FiscalYearNamePrefix}{fiscalYear.Year}";
                return fiscalYear;
            }

            // Reached when the code contains nothing that parses as a year.
            fiscalYear.Year = currentYear;
            fiscalYear.Prefix = FiscalYearTexts.Label2;
            fiscalYear.Code = $"{FiscalYearTexts.Label2}{currentYear}";
            fiscalYear.Name = $"{FiscalYearTexts.FiscalYearNamePrefix}{currentYear}";
            return fiscalYear;
        }
        catch (Exception)
        {
            // The exception is discarded without logging, and the same current-year values as the
            // fallback above are returned.
            int currentYear = DateTimeHelper.GetCurrentPersianYear();
            var fiscalYear = new FiscalYearDefaults();
            fiscalYear.Year = currentYear;
            fiscalYear.Prefix = FiscalYearTexts.Label2;
            fiscalYear.Code = $"{FiscalYearTexts.Label2}{currentYear}";
            fiscalYear.Name = $"{FiscalYearTexts.FiscalYearNamePrefix}{currentYear}";
            return fiscalYear;
        }
    }

    /// <summary>
    /// Loads the selected row with both user navigations so the audit names can be shown.
    /// </summary>
    private async Task GetDataByIdFromGridAsync()
    {
        // Skipped while SetToControls is filling the fields.
        if (_isLoading) return;

        // Guard: Don't proceed if no row is selected
        if (_dgvDataGridView.CurrentRow == null || _dgvDataGridView.CurrentRow.DataBoundItem == null)
            return;

        var item = _dgvDataGridView.CurrentRow.DataBoundItem;
        // Read by name from the projected row, so the row type and property name must match what
        // LoadDataAsync builds.
        long id = (long)item.GetType().GetProperty(FiscalYearNames.Id)!.GetValue(item)!;
        // An Id of 0 means an unsaved row and is never loaded.
        if (id == 0) return;

        // Reselecting the record already open in the panel does not reload it. That would
        // overwrite changes being typed.
        if (_currentRecord != null && _currentRecord.Id == id && _isAdding) return;

        try
        {
            // Each load uses its own context. The returned entity is detached once the context is
            // disposed.
            using var context = _dbContextFactory.CreateDbContext();
            var record = await context.FiscalYears
                .Include(x => x.InsertedByNavigation)
                .Include(x => x.UpdatedByNavigation)
                .FirstOrDefaultAsync(x => x.Id == id);

            // A row deleted elsewhere leaves the panel as it is.
            if (record == null) return;

            _currentRecord = record;
            // Filled before ShowFormPanel switches mode, so the read-only view shows this record's
            // values.
            SetToControls(_currentRecord);
            ShowFormPanel(false);
        }
        catch (Exception ex)
        {
            // Load failures are only logged. No message is shown, and the panel keeps its previous
            // values.
            AppLogger.LogError(ex);
        }
    }

    /// <summary>
    /// If the saved record is filtered out by the current search, no row is selected. The handler
    /// is detached so that selecting does not reload the record.
    /// </summary>
    private void SelectRowById(long id)
    {
        // Linear scan over the bound rows. It stops at the first row with a matching Id.
        foreach (DataGridViewRow row in _dgvDataGridView.Rows)
        {
            var item = row.DataBoundItem;
            if (item != null)
            {
                var itemId = (long)item.GetType().GetProperty(FiscalYearNames.Id)!.GetValue(item)!;
                if (itemId == id)
                {
                    _dgvDataGridView.SelectionChanged -= DgvDataGridView_SelectionChanged;
                    // Cells[0] is the row-number column, which is visible. A current cell must lie
                    // in a visible column.
                    _dgvDataGridView.CurrentCell = row.Cells[0];
                    row.Selected = true;
                    _dgvDataGridView.SelectionChanged += DgvDataGridView_SelectionChanged;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// _isLoading is set while filling so selection events do not load over these fields. Audit
    /// names fall back to the user Id, then to FiscalYearTexts.Chars6.
    /// </summary>
    private void SetToControls(FiscalYears record)
    {
        // A null record leaves the fields unchanged.
        if (record == null) return;
        _isLoading = true;
        _txtTitle.Text = record.Code;
        _txtName.Text = record.Name;
        _dtpStartDate.Text = DateTimeHelper.ToPersianDate(record.StartDate);
        _dtpEndDate.Text = DateTimeHelper.ToPersianDate(record.EndDate);
        _chbActive.Checked = record.IsActive;
        _chbDefault.Checked = record.IsDefault;
        _txtDescription.Text = record.Description;
        // Falls back from the user's name to the numeric Id, for example 7, and then to
        // FiscalYearTexts.Chars6 when neither exists.
        _txtInsertedByName.Text = record.InsertedByNavigation?.Name
            ?? record.InsertedBy?.ToString()
            ?? FiscalYearTexts.Chars6;
        _txtUpdatedByName.Text = record.UpdatedByNavigation?.Name
            ?? record.UpdatedBy?.ToString()
            ?? FiscalYearTexts.Chars6;
        // Shows the stored version. GetFormData and the update path read the version from
        // _currentRecord, not from this box.
        _txtUpdateVersion.Text = record.UpdateVersion.ToString();
        _txtInserDate.Text = record.InsertServerDateTime.HasValue
            ? DateTimeHelper.ToPersianDate(record.InsertServerDateTime)
            : FiscalYearTexts.Chars6;
        _txtUpdateDate.Text = record.UpdateServerDateTime.HasValue
            ? DateTimeHelper.ToPersianDate(record.UpdateServerDateTime)
            : FiscalYearTexts.Chars6;
        // Locks the code for a loaded record. ShowEditPanel and AddNewRecordAsync unlock it again
        // through their own settings.
        _txtTitle.ReadOnly = true;
        _isLoading = false;
    }

    private void ClearForm()
    {
        // Resets the fields to the same blank new-record state that AddNewRecordAsync prefills,
        // under the _isLoading guard.
        _isLoading = true;
        _txtTitle.Text = string.Empty;
        _txtName.Text = string.Empty;
        _dtpStartDate.Text = string.Empty;
        _dtpEndDate.Text = string.Empty;
        _chbActive.Checked = true;
        _chbDefault.Checked = false;
        _txtDescription.Text = string.Empty;
        _txtInsertedByName.Text = Current?.UserName ?? Environment.UserName;
        _txtUpdatedByName.Text = FiscalYearTexts.Chars6;
        _txtUpdateVersion.Text = FiscalYearTexts.Char1;
        _txtInserDate.Text = DateTimeHelper.ToPersianDate(DateTime.Now);
        _txtUpdateDate.Text = FiscalYearTexts.Chars6;
        // Unlocked because a blank form stands for a new record whose code is still to be entered.
        _txtTitle.ReadOnly = false;
        _isLoading = false;
    }

    /// <summary>
    /// Builds a detached entity from the fields. Creator, insert time and UniqueId come from the
    /// loaded record. UpdateVersion is the old value, and the caller sets the new one.
    /// </summary>
    private FiscalYears GetFormData()
    {
        // Text fields are trimmed, so the saved values match the trimmed values used by the
        // duplicate checks.
        var record = new FiscalYears
        {
            Id = _currentRecord?.Id ?? 0,
            Code = _txtTitle.Text.Trim(),
            Name = _txtName.Text.Trim(),
            StartDate = DateTimeHelper.ToGregorianDate(_dtpStartDate.Text),
            EndDate = DateTimeHelper.ToGregorianDate(_dtpEndDate.Text),
            IsActive = _chbActive.Checked,
            IsDefault = _chbDefault.Checked,
            Description = _txtDescription.Text.Trim(),
            InsertedBy = _currentRecord?.InsertedBy ?? Current.UserId,
            UpdatedBy = Current.UserId,
            InsertServerDateTime = _currentRecord?.InsertServerDateTime ?? DateTime.Now,
            UpdateServerDateTime = DateTime.Now,
            UpdateVersion = _currentRecord?.UpdateVersion ?? 1,
            UniqueId = _currentRecord?.UniqueId ?? Guid.NewGuid()
        };
        // Returned detached and never tracked, so the caller chooses between Add and Update.
        return record;
    }

    /// <summary>
    /// Stops at the first table that has rows for the year. Any match routes delete to
    /// deactivation.
    /// </summary>
    private static async Task<bool> HasProcessingDocAsync(DBContext context, long fiscalYearId)
    {
        // 1. اسناد حسابداری
        if (await context.AccDocs.AnyAsync(x => x.FiscalYearId == fiscalYearId))
            return true;

        // Each check is one query, so a year with no dependent rows costs seven round trips.
        if (await context.Invoices.AnyAsync(x => x.FiscalYearId == fiscalYearId))
            return true;

        if (await context.Orders.AnyAsync(x => x.FiscalYearId == fiscalYearId))
            return true;

        if (await context.StockDocs.AnyAsync(x => x.FiscalYearId == fiscalYearId))
            return true;

        if (await context.CheckPays.AnyAsync(x => x.FiscalYearId == fiscalYearId))
            return true;

        if (await context.CheckRecs.AnyAsync(x => x.FiscalYearId == fiscalYearId))
            return true;

        if (await context.InventoryCounts.AnyAsync(x => x.FiscalYearId == fiscalYearId))
            return true;

        // False lets the delete go ahead. A foreign key failure from a table not checked here is
        // handled in DeleteRecordAsync.
        return false;
    }

    /// <summary>
    /// Carries the suggested code, name and year from GetNextFiscalYearDefaults to
    /// AddNewRecordAsync.
    /// </summary>
    private class FiscalYearDefaults
    {
        public string Code { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public int Year { get; set; }
        public string Prefix { get; set; } = FiscalYearTexts.Label2;
    }

    #endregion

    #region Designer

    protected override void Dispose(bool disposing)
    {
        // Only the components container is disposed here. The controls are disposed by
        // base.Dispose through the form's control collection.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Controls are docked in reverse order of adding. The grid is added first so its Fill takes
    /// what the panels and toolbar leave.
    /// </summary>
    private void InitializeComponent()
    {
        var columnHeadersStyle = new DataGridViewCellStyle();
        var defaultCellStyle = new DataGridViewCellStyle();
        var rowHeadersStyle = new DataGridViewCellStyle();
        _toolbar = new BaseToolbar();
        _dgvDataGridView = new DataGridViewTotals();
        _valuesPanel = new Panel();
        _btnEndDate = new Button();
        _dtpEndDate = new MaskedTextBox();
        _btnStartDate = new Button();
        _dtpStartDate = new MaskedTextBox();
        _txtUpdateDate = new TextBox();
        _lblUpdateDate = new Label();
        _txtInserDate = new TextBox();
        _lblInsertDate = new Label();
        _txtUpdateVersion = new TextBox();
        _lblUpdateVersion = new Label();
        _txtUpdatedByName = new TextBox();
        _lblUpdatedBy = new Label();
        _txtInsertedByName = new TextBox();
        _lblInsertedBy = new Label();
        _txtDescription = new TextBox();
        _lblDescription = new Label();
        _chbDefault = new CheckBox();
        _chbActive = new CheckBox();
        _txtName = new TextBox();
        _lblName = new Label();
        _txtTitle = new TextBox();
        _lblCode = new Label();
        _searchPanel = new Panel();
        _btnSave = new Button();
        _btnCancel = new Button();
        _btnClose = new Button();
        ((System.ComponentModel.ISupportInitialize)_dgvDataGridView).BeginInit();
        _valuesPanel.SuspendLayout();
        _searchPanel.SuspendLayout();
        SuspendLayout();
        // 
        // _toolbar
        // 
        _toolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _toolbar.BackColor = Color.FromArgb(232, 240, 242);
        _toolbar.Dock = DockStyle.Top;
        _toolbar.Font = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        _toolbar.ForeColor = Color.FromArgb(26, 46, 53);
        _toolbar.Location = new Point(0, 0);
        _toolbar.Margin = new Padding(0);
        _toolbar.MinimumSize = new Size(500, 25);
        _toolbar.Name = nameof(_toolbar);
        _toolbar.RightToLeft = RightToLeft.Yes;
        _toolbar.Size = new Size(900, 27);
        _toolbar.TabIndex = 1;
        // 
        // _dgvDataGridView
        // 
        _dgvDataGridView.AllowUserToAddRows = false;
        _dgvDataGridView.AllowUserToOrderColumns = true;
        _dgvDataGridView.BackgroundColor = Color.FromArgb(127, 179, 201);
        _dgvDataGridView.BorderStyle = BorderStyle.None;
        columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        columnHeadersStyle.BackColor = Color.FromArgb(32, 81, 90);
        columnHeadersStyle.Font = new Font(FiscalYearNames.HeaderFontName, 10f, FontStyle.Bold);
        columnHeadersStyle.ForeColor = Color.White;
        columnHeadersStyle.SelectionBackColor = SystemColors.Highlight;
        columnHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
        columnHeadersStyle.WrapMode = DataGridViewTriState.True;
        _dgvDataGridView.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
        _dgvDataGridView.ColumnHeadersHeight = 32;
        _dgvDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        defaultCellStyle.BackColor = Color.FromArgb(232, 240, 242);
        defaultCellStyle.Font = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        defaultCellStyle.ForeColor = Color.FromArgb(26, 46, 53);
        defaultCellStyle.SelectionBackColor = Color.SteelBlue;
        defaultCellStyle.SelectionForeColor = Color.White;
        defaultCellStyle.WrapMode = DataGridViewTriState.False;
        _dgvDataGridView.DefaultCellStyle = defaultCellStyle;
        _dgvDataGridView.Dock = DockStyle.Fill;
        _dgvDataGridView.EnableHeadersVisualStyles = false;
        _dgvDataGridView.Font = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        _dgvDataGridView.Location = new Point(0, 27);
        _dgvDataGridView.Name = nameof(_dgvDataGridView);
        _dgvDataGridView.RightToLeft = RightToLeft.Yes;
        rowHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        rowHeadersStyle.BackColor = Color.FromArgb(32, 81, 90);
        rowHeadersStyle.Font = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        rowHeadersStyle.ForeColor = Color.White;
        rowHeadersStyle.SelectionBackColor = SystemColors.Highlight;
        rowHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
        rowHeadersStyle.WrapMode = DataGridViewTriState.True;
        _dgvDataGridView.RowHeadersDefaultCellStyle = rowHeadersStyle;
        _dgvDataGridView.RowHeadersWidth = 20;
        _dgvDataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
        _dgvDataGridView.Size = new Size(900, 234);
        _dgvDataGridView.TabIndex = 2;
        _dgvDataGridView.TotalRowBackColor = Color.FromArgb(106, 168, 177);
        _dgvDataGridView.TotalRowFont = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        _dgvDataGridView.TotalRowForeColor = Color.FromArgb(26, 46, 53);
        _dgvDataGridView.TotalRowHeight = 25;
        // 
        // _valuesPanel
        // 
        _valuesPanel.BackColor = Color.FromArgb(232, 240, 242);
        _valuesPanel.Controls.Add(_btnEndDate);
        _valuesPanel.Controls.Add(_dtpEndDate);
        _valuesPanel.Controls.Add(_btnStartDate);
        _valuesPanel.Controls.Add(_dtpStartDate);
        _valuesPanel.Controls.Add(_txtUpdateDate);
        _valuesPanel.Controls.Add(_lblUpdateDate);
        _valuesPanel.Controls.Add(_txtInserDate);
        _valuesPanel.Controls.Add(_lblInsertDate);
        _valuesPanel.Controls.Add(_txtUpdateVersion);
        _valuesPanel.Controls.Add(_lblUpdateVersion);
        _valuesPanel.Controls.Add(_txtUpdatedByName);
        _valuesPanel.Controls.Add(_lblUpdatedBy);
        _valuesPanel.Controls.Add(_txtInsertedByName);
        _valuesPanel.Controls.Add(_lblInsertedBy);
        _valuesPanel.Controls.Add(_txtDescription);
        _valuesPanel.Controls.Add(_lblDescription);
        _valuesPanel.Controls.Add(_chbDefault);
        _valuesPanel.Controls.Add(_chbActive);
        _valuesPanel.Controls.Add(_txtName);
        _valuesPanel.Controls.Add(_lblName);
        _valuesPanel.Controls.Add(_txtTitle);
        _valuesPanel.Controls.Add(_lblCode);
        _valuesPanel.Dock = DockStyle.Bottom;
        _valuesPanel.Font = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        _valuesPanel.ForeColor = Color.FromArgb(26, 46, 53);
        _valuesPanel.Location = new Point(0, 261);
        _valuesPanel.Name = nameof(_valuesPanel);
        _valuesPanel.Padding = new Padding(20, 15, 20, 10);
        _valuesPanel.Size = new Size(900, 150);
        _valuesPanel.TabIndex = 3;
        _valuesPanel.Visible = false;
        // 
        // _btnEndDate
        // 
        _btnEndDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _btnEndDate.BackColor = Color.Transparent;
        _btnEndDate.BackgroundImage = Belvivex.App.Properties.Resources.Calendar24x24;
        _btnEndDate.BackgroundImageLayout = ImageLayout.None;
        _btnEndDate.FlatAppearance.BorderSize = 0;
        _btnEndDate.FlatStyle = FlatStyle.Flat;
        _btnEndDate.Font = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        _btnEndDate.ForeColor = Color.FromArgb(26, 46, 53);
        _btnEndDate.ImageAlign = ContentAlignment.TopCenter;
        _btnEndDate.Location = new Point(94, 16);
        _btnEndDate.Name = nameof(_btnEndDate);
        _btnEndDate.RightToLeft = RightToLeft.No;
        _btnEndDate.Size = new Size(99, 26);
        _btnEndDate.TabIndex = 260;
        _btnEndDate.Text = FiscalYearTexts.EndDateTitle;
        _btnEndDate.TextAlign = ContentAlignment.MiddleRight;
        _btnEndDate.TextImageRelation = TextImageRelation.TextBeforeImage;
        _btnEndDate.UseVisualStyleBackColor = false;
        _btnEndDate.Click += BtnEndDate_Click;
        // 
        // _dtpEndDate
        // 
        _dtpEndDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _dtpEndDate.BackColor = SystemColors.Window;
        _dtpEndDate.BorderStyle = BorderStyle.None;
        _dtpEndDate.Font = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        _dtpEndDate.ForeColor = Color.FromArgb(26, 46, 53);
        _dtpEndDate.Location = new Point(14, 18);
        _dtpEndDate.Mask = FiscalYearNames.DateMask;
        _dtpEndDate.Name = nameof(_dtpEndDate);
        _dtpEndDate.RightToLeft = RightToLeft.No;
        _dtpEndDate.Size = new Size(80, 20);
        _dtpEndDate.TabIndex = 261;
        _dtpEndDate.TextAlign = HorizontalAlignment.Center;
        // 
        // _btnStartDate
        // 
        _btnStartDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _btnStartDate.BackColor = Color.Transparent;
        _btnStartDate.BackgroundImage = Belvivex.App.Properties.Resources.Calendar24x24;
        _btnStartDate.BackgroundImageLayout = ImageLayout.None;
        _btnStartDate.FlatAppearance.BorderSize = 0;
        _btnStartDate.FlatStyle = FlatStyle.Flat;
        _btnStartDate.Font = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        _btnStartDate.ForeColor = Color.FromArgb(26, 46, 53);
        _btnStartDate.ImageAlign = ContentAlignment.TopCenter;
        _btnStartDate.Location = new Point(286, 16);
        _btnStartDate.Name = nameof(_btnStartDate);
        _btnStartDate.RightToLeft = RightToLeft.No;
        _btnStartDate.Size = new Size(99, 26);
        _btnStartDate.TabIndex = 258;
        _btnStartDate.Text = FiscalYearTexts.StartDateTitle;
        _btnStartDate.TextAlign = ContentAlignment.MiddleRight;
        _btnStartDate.TextImageRelation = TextImageRelation.TextBeforeImage;
        _btnStartDate.UseVisualStyleBackColor = false;
        _btnStartDate.Click += BtnStartDate_Click;
        // 
        // _dtpStartDate
        // 
        _dtpStartDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _dtpStartDate.BackColor = SystemColors.Window;
        _dtpStartDate.BorderStyle = BorderStyle.None;
        _dtpStartDate.Font = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        _dtpStartDate.ForeColor = Color.FromArgb(26, 46, 53);
        _dtpStartDate.Location = new Point(206, 18);
        _dtpStartDate.Mask = FiscalYearNames.DateMask;
        _dtpStartDate.Name = nameof(_dtpStartDate);
        _dtpStartDate.RightToLeft = RightToLeft.No;
        _dtpStartDate.Size = new Size(80, 20);
        _dtpStartDate.TabIndex = 259;
        _dtpStartDate.TextAlign = HorizontalAlignment.Center;
        // 
        // _txtUpdateDate
        // 
        _txtUpdateDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _txtUpdateDate.BackColor = SystemColors.Control;
        _txtUpdateDate.BorderStyle = BorderStyle.None;
        _txtUpdateDate.Font = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        _txtUpdateDate.ForeColor = Color.FromArgb(26, 46, 53);
        _txtUpdateDate.Location = new Point(14, 109);
        _txtUpdateDate.Name = nameof(_txtUpdateDate);
        _txtUpdateDate.ReadOnly = true;
        _txtUpdateDate.Size = new Size(110, 20);
        _txtUpdateDate.TabIndex = 27;
        // 
        // _lblUpdateDate
        // 
        _lblUpdateDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _lblUpdateDate.AutoSize = true;
        _lblUpdateDate.BackColor = Color.Transparent;
        _lblUpdateDate.Font = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        _lblUpdateDate.ForeColor = Color.FromArgb(26, 46, 53);
        _lblUpdateDate.Location = new Point(130, 109);
        _lblUpdateDate.Name = nameof(_lblUpdateDate);
        _lblUpdateDate.Size = new Size(96, 21);
        _lblUpdateDate.TabIndex = 26;
        _lblUpdateDate.Text = FiscalYearTexts.UpdateDateLabel;
        _lblUpdateDate.TextAlign = ContentAlignment.MiddleRight;
        // 
        // _txtInserDate
        // 
        _txtInserDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _txtInserDate.BackColor = SystemColors.Control;
        _txtInserDate.BorderStyle = BorderStyle.None;
        _txtInserDate.Font = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        _txtInserDate.ForeColor = Color.FromArgb(26, 46, 53);
        _txtInserDate.Location = new Point(244, 109);
        _txtInserDate.Name = nameof(_txtInserDate);
        _txtInserDate.ReadOnly = true;
        _txtInserDate.Size = new Size(110, 20);
        _txtInserDate.TabIndex = 25;
        // 
        // _lblInsertDate
        // 
        _lblInsertDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _lblInsertDate.AutoSize = true;
        _lblInsertDate.BackColor = Color.Transparent;
        _lblInsertDate.Font = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        _lblInsertDate.ForeColor = Color.FromArgb(26, 46, 53);
        _lblInsertDate.Location = new Point(361, 109);
        _lblInsertDate.Name = nameof(_lblInsertDate);
        _lblInsertDate.Size = new Size(73, 21);
        _lblInsertDate.TabIndex = 24;
        _lblInsertDate.Text = FiscalYearTexts.InsertDateLabel;
        _lblInsertDate.TextAlign = ContentAlignment.MiddleRight;
        // 
        // _txtUpdateVersion
        // 
        _txtUpdateVersion.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _txtUpdateVersion.BackColor = SystemColors.Control;
        _txtUpdateVersion.BorderStyle = BorderStyle.None;
        _txtUpdateVersion.Font = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        _txtUpdateVersion.ForeColor = Color.FromArgb(26, 46, 53);
        _txtUpdateVersion.Location = new Point(453, 78);
        _txtUpdateVersion.Name = nameof(_txtUpdateVersion);
        _txtUpdateVersion.ReadOnly = true;
        _txtUpdateVersion.Size = new Size(110, 20);
        _txtUpdateVersion.TabIndex = 23;
        // 
        // _lblUpdateVersion
        // 
        _lblUpdateVersion.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _lblUpdateVersion.AutoSize = true;
        _lblUpdateVersion.BackColor = Color.Transparent;
        _lblUpdateVersion.Font = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        _lblUpdateVersion.ForeColor = Color.FromArgb(26, 46, 53);
        _lblUpdateVersion.Location = new Point(569, 78);
        _lblUpdateVersion.Name = nameof(_lblUpdateVersion);
        _lblUpdateVersion.Size = new Size(42, 21);
        _lblUpdateVersion.TabIndex = 22;
        _lblUpdateVersion.Text = FiscalYearTexts.UpdateVersionLabel;
        _lblUpdateVersion.TextAlign = ContentAlignment.MiddleRight;
        // 
        // _txtUpdatedByName
        // 
        _txtUpdatedByName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _txtUpdatedByName.BackColor = SystemColors.Control;
        _txtUpdatedByName.BorderStyle = BorderStyle.None;
        _txtUpdatedByName.Font = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        _txtUpdatedByName.ForeColor = Color.FromArgb(26, 46, 53);
        _txtUpdatedByName.Location = new Point(14, 78);
        _txtUpdatedByName.Name = nameof(_txtUpdatedByName);
        _txtUpdatedByName.ReadOnly = true;
        _txtUpdatedByName.Size = new Size(110, 20);
        _txtUpdatedByName.TabIndex = 21;
        // 
        // _lblUpdatedBy
        // 
        _lblUpdatedBy.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _lblUpdatedBy.AutoSize = true;
        _lblUpdatedBy.BackColor = Color.Transparent;
        _lblUpdatedBy.Font = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        _lblUpdatedBy.ForeColor = Color.FromArgb(26, 46, 53);
        _lblUpdatedBy.Location = new Point(130, 78);
        _lblUpdatedBy.Name = nameof(_lblUpdatedBy);
        _lblUpdatedBy.Size = new Size(63, 21);
        _lblUpdatedBy.TabIndex = 20;
        _lblUpdatedBy.Text = FiscalYearTexts.UpdatedByLabel;
        _lblUpdatedBy.TextAlign = ContentAlignment.MiddleRight;
        // 
        // _txtInsertedByName
        // 
        _txtInsertedByName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _txtInsertedByName.BackColor = SystemColors.Control;
        _txtInsertedByName.BorderStyle = BorderStyle.None;
        _txtInsertedByName.Font = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        _txtInsertedByName.ForeColor = Color.FromArgb(26, 46, 53);
        _txtInsertedByName.Location = new Point(244, 78);
        _txtInsertedByName.Name = nameof(_txtInsertedByName);
        _txtInsertedByName.ReadOnly = true;
        _txtInsertedByName.Size = new Size(110, 20);
        _txtInsertedByName.TabIndex = 19;
        // 
        // _lblInsertedBy
        // 
        _lblInsertedBy.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _lblInsertedBy.AutoSize = true;
        _lblInsertedBy.BackColor = Color.Transparent;
        _lblInsertedBy.Font = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        _lblInsertedBy.ForeColor = Color.FromArgb(26, 46, 53);
        _lblInsertedBy.Location = new Point(361, 78);
        _lblInsertedBy.Name = nameof(_lblInsertedBy);
        _lblInsertedBy.Size = new Size(40, 21);
        _lblInsertedBy.TabIndex = 18;
        _lblInsertedBy.Text = FiscalYearTexts.InsertedByLabel;
        _lblInsertedBy.TextAlign = ContentAlignment.MiddleRight;
        // 
        // _txtDescription
        // 
        _txtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _txtDescription.BackColor = SystemColors.Window;
        _txtDescription.BorderStyle = BorderStyle.None;
        _txtDescription.Font = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        _txtDescription.ForeColor = Color.FromArgb(26, 46, 53);
        _txtDescription.Location = new Point(14, 49);
        _txtDescription.Multiline = true;
        _txtDescription.Name = nameof(_txtDescription);
        _txtDescription.RightToLeft = RightToLeft.Yes;
        _txtDescription.Size = new Size(812, 21);
        _txtDescription.TabIndex = 7;
        // 
        // _lblDescription
        // 
        _lblDescription.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _lblDescription.AutoSize = true;
        _lblDescription.BackColor = Color.Transparent;
        _lblDescription.Font = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        _lblDescription.ForeColor = Color.FromArgb(26, 46, 53);
        _lblDescription.Location = new Point(830, 49);
        _lblDescription.Name = nameof(_lblDescription);
        _lblDescription.Size = new Size(64, 21);
        _lblDescription.TabIndex = 4;
        _lblDescription.Text = FiscalYearTexts.DescriptionLabel;
        _lblDescription.TextAlign = ContentAlignment.MiddleRight;
        // 
        // _chbDefault
        // 
        _chbDefault.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _chbDefault.AutoSize = true;
        _chbDefault.BackColor = Color.Transparent;
        _chbDefault.Font = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        _chbDefault.ForeColor = Color.FromArgb(26, 46, 53);
        _chbDefault.Location = new Point(692, 109);
        _chbDefault.Name = nameof(_chbDefault);
        _chbDefault.RightToLeft = RightToLeft.No;
        _chbDefault.Size = new Size(134, 25);
        _chbDefault.TabIndex = 9;
        _chbDefault.Text = FiscalYearTexts.DefaultFiscalYearLabel;
        _chbDefault.UseVisualStyleBackColor = false;
        // 
        // _chbActive
        // 
        _chbActive.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _chbActive.AutoSize = true;
        _chbActive.BackColor = Color.Transparent;
        _chbActive.Font = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        _chbActive.ForeColor = Color.FromArgb(26, 46, 53);
        _chbActive.Location = new Point(768, 78);
        _chbActive.Name = nameof(_chbActive);
        _chbActive.RightToLeft = RightToLeft.No;
        _chbActive.Size = new Size(58, 25);
        _chbActive.TabIndex = 8;
        _chbActive.Text = FiscalYearTexts.IsActive;
        _chbActive.UseVisualStyleBackColor = false;
        // 
        // _txtName
        // 
        _txtName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _txtName.BackColor = SystemColors.Window;
        _txtName.BorderStyle = BorderStyle.None;
        _txtName.Font = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        _txtName.ForeColor = Color.FromArgb(26, 46, 53);
        _txtName.Location = new Point(424, 18);
        _txtName.Name = nameof(_txtName);
        _txtName.RightToLeft = RightToLeft.Yes;
        _txtName.Size = new Size(232, 20);
        _txtName.TabIndex = 2;
        // 
        // _lblName
        // 
        _lblName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _lblName.AutoSize = true;
        _lblName.BackColor = Color.Transparent;
        _lblName.Font = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        _lblName.ForeColor = Color.FromArgb(26, 46, 53);
        _lblName.Location = new Point(657, 19);
        _lblName.Name = nameof(_lblName);
        _lblName.Size = new Size(78, 21);
        _lblName.TabIndex = 6;
        _lblName.Text = FiscalYearTexts.Name;
        _lblName.TextAlign = ContentAlignment.MiddleRight;
        // 
        // _txtTitle
        // 
        _txtTitle.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _txtTitle.BackColor = SystemColors.Window;
        _txtTitle.BorderStyle = BorderStyle.None;
        _txtTitle.Font = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        _txtTitle.ForeColor = Color.FromArgb(26, 46, 53);
        _txtTitle.Location = new Point(750, 18);
        _txtTitle.Name = nameof(_txtTitle);
        _txtTitle.RightToLeft = RightToLeft.Yes;
        _txtTitle.Size = new Size(76, 20);
        _txtTitle.TabIndex = 1;
        // 
        // _lblCode
        // 
        _lblCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _lblCode.AutoSize = true;
        _lblCode.BackColor = Color.Transparent;
        _lblCode.Font = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        _lblCode.ForeColor = Color.FromArgb(26, 46, 53);
        _lblCode.Location = new Point(829, 19);
        _lblCode.Name = nameof(_lblCode);
        _lblCode.Size = new Size(26, 21);
        _lblCode.TabIndex = 0;
        _lblCode.Text = FiscalYearTexts.CodeLabel;
        _lblCode.TextAlign = ContentAlignment.MiddleRight;
        // 
        // _searchPanel
        // 
        _searchPanel.BackColor = Color.FromArgb(232, 240, 242);
        _searchPanel.Controls.Add(_btnSave);
        _searchPanel.Controls.Add(_btnCancel);
        _searchPanel.Controls.Add(_btnClose);
        _searchPanel.Dock = DockStyle.Bottom;
        _searchPanel.Font = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        _searchPanel.ForeColor = Color.FromArgb(26, 46, 53);
        _searchPanel.Location = new Point(0, 411);
        _searchPanel.Name = nameof(_searchPanel);
        _searchPanel.Padding = new Padding(20, 10, 20, 10);
        _searchPanel.Size = new Size(900, 50);
        _searchPanel.TabIndex = 4;
        _searchPanel.Visible = false;
        // 
        // _btnSave
        // 
        _btnSave.BackColor = Color.FromArgb(127, 179, 201);
        _btnSave.FlatAppearance.BorderSize = 0;
        _btnSave.FlatStyle = FlatStyle.Flat;
        _btnSave.Font = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        _btnSave.ForeColor = Color.FromArgb(26, 46, 53);
        _btnSave.Location = new Point(226, 6);
        _btnSave.Name = nameof(_btnSave);
        _btnSave.Size = new Size(100, 35);
        _btnSave.TabIndex = 2;
        _btnSave.Text = FiscalYearTexts.SaveButton;
        _btnSave.UseVisualStyleBackColor = false;
        _btnSave.Click += BtnSave_Click;
        // 
        // _btnCancel
        // 
        _btnCancel.BackColor = Color.FromArgb(127, 179, 201);
        _btnCancel.FlatAppearance.BorderSize = 0;
        _btnCancel.FlatStyle = FlatStyle.Flat;
        _btnCancel.Font = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        _btnCancel.ForeColor = Color.FromArgb(26, 46, 53);
        _btnCancel.Location = new Point(120, 6);
        _btnCancel.Name = nameof(_btnCancel);
        _btnCancel.Size = new Size(100, 35);
        _btnCancel.TabIndex = 1;
        _btnCancel.Text = FiscalYearTexts.CancelButton;
        _btnCancel.UseVisualStyleBackColor = false;
        _btnCancel.Click += BtnCancel_Click;
        // 
        // _btnClose
        // 
        _btnClose.BackColor = Color.FromArgb(127, 179, 201);
        _btnClose.FlatAppearance.BorderSize = 0;
        _btnClose.FlatStyle = FlatStyle.Flat;
        _btnClose.Font = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        _btnClose.ForeColor = Color.FromArgb(26, 46, 53);
        _btnClose.Location = new Point(14, 6);
        _btnClose.Name = nameof(_btnClose);
        _btnClose.Size = new Size(100, 35);
        _btnClose.TabIndex = 0;
        _btnClose.Text = FiscalYearTexts.CloseButton;
        _btnClose.UseVisualStyleBackColor = false;
        _btnClose.Click += BtnClose_Click;
        // 
        // FrmFiscalYear
        // 
        AutoScaleDimensions = new SizeF(96f, 96f);
        AutoScaleMode = AutoScaleMode.Dpi;
        ClientSize = new Size(900, 461);
        Controls.Add(_dgvDataGridView);
        Controls.Add(_valuesPanel);
        Controls.Add(_searchPanel);
        Controls.Add(_toolbar);
        this.Font = new Font(FiscalYearNames.DefaultFontName, 9.2f);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        MinimizeBox = false;
        MinimumFormSize = new Size(916, 500);
        this.MinimumSize = new Size(916, 500);
        Name = nameof(FrmFiscalYear);
        StartPosition = FormStartPosition.CenterParent;
        this.Text = $"{FiscalYearTexts.LivelySearchTitle} {FiscalYearTexts.Label1}";
        ((System.ComponentModel.ISupportInitialize)_dgvDataGridView).EndInit();
        _valuesPanel.ResumeLayout(false);
        _valuesPanel.PerformLayout();
        _searchPanel.ResumeLayout(false);
        ResumeLayout(false);
    }

    #endregion
}
