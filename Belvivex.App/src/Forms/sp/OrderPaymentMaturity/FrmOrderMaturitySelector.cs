/*
 * Lists the maturity calculations stored for one order in a read-only grid and lets the user add,
 * review, edit, delete, preview and print them. The constructor stores the context factory, report
 * service and order id, then runs InitializeFormAsync under a hidden loading overlay, which builds
 * the columns, applies permissions and performs the first LoadMaturityAsync. Each row action first
 * resolves a calculation id from the hidden id column through TryGetFirstSelectedMaturityId, then
 * opens its own short-lived database context, and add, edit and delete reload the grid afterwards.
 * Search keystrokes pass through a cancellable debounce whose token source is the only field that
 * changes after construction, and OnFormClosing cancels it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Controls;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Forms;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Modules.PrintModule.Utilities;
using Belvivex.App.Properties;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Forms.sp.OrderPaymentMaturity;

public class FrmOrderMaturitySelector : BaseForm
{
    #region Fields

    /// <summary>
    /// Every data operation creates and disposes its own context from this factory, so no context
    /// outlives the method that made it. The same factory is also handed to the calculator and
    /// print-selector dialogs.
    /// </summary>
    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    /// <summary>
    /// Serves both the per-row print icon, through GetReportAsync, and the toolbar preview, through
    /// GetReportDataAsync. Both calls use this form's Name as the report key.
    /// </summary>
    private readonly IReportService _reportService;
    /// <summary>
    /// Fixed for the form's lifetime. The grid query filters on it, and add, review and edit reload
    /// the order row by it. Only AddOrderAsync rejects values of zero or less.
    /// </summary>
    private readonly long _orderId;
    /// <summary>
    /// Replaced on every search keystroke and cancelled when the form closes.
    /// </summary>
    private CancellationTokenSource _searchDebounceToken;

    /// <summary>
    /// Display-only row. Dates, the active flag and user names are kept as already formatted
    /// strings.
    /// </summary>
    private class CalculationViewModel
    {
        /// <summary>
        /// Filled after the query from the list position, never read from the database.
        /// </summary>
        public int RowNumber { get; set; }
        public long Id { get; set; }
        /// <summary>
        /// Holds the text returned by DateTimeHelper.ToPersianDate, so the grid shows and sorts it
        /// as a string.
        /// </summary>
        public string MaturityDate { get; set; }
        public int MaturityDays { get; set; }
        /// <summary>
        /// Kept as a decimal so the amount column's Format string applies. A pre-formatted string
        /// value would ignore a numeric format.
        /// </summary>
        public decimal TotalAmount { get; set; }
        public string IsActive { get; set; }
        public string InsertDate { get; set; }
        /// <summary>
        /// Holds ResourceCode.NoValue when the stored update time equals its type's default.
        /// </summary>
        public string UpdatedDate { get; set; }
        public string InsertedBy { get; set; }
        public string UpdatedBy { get; set; }
        /// <summary>
        /// Number of OrderMaturityDetails rows for the calculation, counted inside the query.
        /// </summary>
        public int DetailCount { get; set; }
    }

    #endregion

    #region Constructor

    /// <summary>
    /// InitializeComponent runs first so every control exists before the loading task touches the
    /// grid, toolbar or search box.
    /// </summary>
    public FrmOrderMaturitySelector(
        IDbContextFactory<DBContext> dbContextFactory,
        IReportService reportService,
        long orderId)
    {
        InitializeComponent();

        _dbContextFactory = dbContextFactory;
        _reportService = reportService;
        _orderId = orderId;

        // The fields must be assigned before this call, because InitializeFormAsync reaches
        // _orderId and the factory through LoadMaturityAsync.
        this.RunWithHiddenLoading(InitializeFormAsync, ResourceCode.Loading);
    }

    #endregion

    #region Initialization Methods

    private async Task InitializeFormAsync()
    {
        // Replaces the Text that InitializeComponent set from
        // ResourceCode.FrmParentOrderMaturityDialog.
        Text = ResourceCode.OrderMaturitySelectorTitle;

        // The grid is configured before the first load so that the data binds to these columns.
        ConfigureDataGridView();
        // Permissions are applied before the data arrives, so restricted buttons are already
        // hidden when rows appear.
        ConfigurePermissions();
        await LoadMaturityAsync();
    }

    /// <summary>
    /// Only visibility changes here, so a hidden button cannot be clicked.
    /// </summary>
    private void ConfigurePermissions()
    {
        // Review is checked again in DgvMaturity_CellDoubleClick, because a double-click reaches
        // tsbReview_Click without going through the button.
        tsbNew.Visible = PermissionService.Check(ResourceCode.OrderPaymentMaturityNew);
        tsbDelete.Visible = PermissionService.Check(ResourceCode.OrderPaymentMaturityDelete);
        tsbReview.Visible = PermissionService.Check(ResourceCode.OrderPaymentMaturityReview);
        tsbEdit.Visible = PermissionService.Check(ResourceCode.OrderPaymentMaturityEdit);
        tsbPreview.Visible = PermissionService.Check(ResourceCode.OrderPaymentMaturityPreview);
    }

    /// <summary>
    /// Builds twelve columns: eleven text columns bound to CalculationViewModel properties and one
    /// unbound print button column.
    /// </summary>
    private void ConfigureDataGridView()
    {
        // Turns off the totals row of DataGridViewTotals, so the TotalRow styling set in
        // InitializeComponent is not shown.
        dgvMaturity.ShowTotals = false;
        // The id column stays in the grid, hidden, because TryGetFirstSelectedMaturityId reads it
        // by name. Removing the column breaks every toolbar action.
        dgvMaturity.PermanentlyHiddenColumns.Add(ResourceCode.FColId);
        // The grid starts empty here, so it holds only the columns added below, in this order.
        dgvMaturity.Columns.Clear();

        // Columns bind by DataPropertyName, so each FCol resource value must equal a
        // CalculationViewModel property name. A mismatch leaves that column empty without any
        // error.
        dgvMaturity.AutoGenerateColumns = false;
        dgvMaturity.AllowUserToAddRows = false;
        dgvMaturity.AllowUserToDeleteRows = false;
        // This runs after InitializeComponent, so it overrides the designer's
        // AllowUserToOrderColumns = true.
        dgvMaturity.AllowUserToOrderColumns = false;
        dgvMaturity.AllowUserToResizeRows = false;
        // With single selection, SelectedRows holds at most one row, so the id lookup that reads
        // index 0 has only one candidate.
        dgvMaturity.MultiSelect = false;
        dgvMaturity.ReadOnly = true;
        // Full-row selection fills SelectedRows when a cell is clicked. Under cell selection
        // SelectedRows would stay empty, and every lookup would fall back to CurrentRow.
        dgvMaturity.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

        // This column must remain at index 0 and visible, because DgvMaturity_CellClick makes
        // Cells[0] the current cell.
        dgvMaturity.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = ResourceCode.FColRowNumber,
            HeaderText = ResourceCode.SColRowNumber,
            DataPropertyName = ResourceCode.FColRowNumber,
            Width = 45,
            ReadOnly = true,
            DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
        });

        dgvMaturity.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = ResourceCode.FColId,
            HeaderText = ResourceCode.SColId,
            DataPropertyName = ResourceCode.FColId,
            Width = 5,
            Visible = false
        });

        dgvMaturity.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = ResourceCode.FColMaturityDate,
            HeaderText = ResourceCode.SColMaturityDate,
            DataPropertyName = ResourceCode.FColMaturityDate,
            Width = 80,
            DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
        });

        dgvMaturity.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = ResourceCode.FColMaturityDays,
            HeaderText = ResourceCode.SColMaturityDays,
            DataPropertyName = ResourceCode.FColMaturityDays,
            Width = 70,
            DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
        });

        // Format changes only the displayed text. The cell Value stays the decimal, and that is
        // what the copy menu item copies.
        dgvMaturity.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = ResourceCode.FColAmount,
            HeaderText = ResourceCode.SColAmount,
            DataPropertyName = ResourceCode.FColAmount,
            Width = 110,
            DefaultCellStyle = new DataGridViewCellStyle
            {
                Format = ResourceCode.YSzN,
                Alignment = DataGridViewContentAlignment.MiddleLeft
            }
        });

        dgvMaturity.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = ResourceCode.FColIsActive,
            HeaderText = ResourceCode.SColIsActive,
            DataPropertyName = ResourceCode.FColIsActive,
            Width = 80,
            DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
        });

        dgvMaturity.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = ResourceCode.FColInsertDate,
            HeaderText = ResourceCode.SColInsertDate,
            DataPropertyName = ResourceCode.FColInsertDate,
            Width = 60,
            DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
        });

        dgvMaturity.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = ResourceCode.FColUpdateDate,
            HeaderText = ResourceCode.SColUpdateDate,
            DataPropertyName = ResourceCode.FColUpdateDate,
            Width = 80,
            DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
        });

        dgvMaturity.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = ResourceCode.FColInsertedBy,
            HeaderText = ResourceCode.SColInsertedBy,
            DataPropertyName = ResourceCode.FColInsertedBy,
            Width = 80,
            DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
        });

        dgvMaturity.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = ResourceCode.FColUpdatedBy,
            HeaderText = ResourceCode.SColUpdatedBy,
            DataPropertyName = ResourceCode.FColUpdatedBy,
            Width = 100,
            DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
        });

        dgvMaturity.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = ResourceCode.FColDetailCount,
            HeaderText = ResourceCode.SColInsertedBy,
            DataPropertyName = ResourceCode.FColDetailCount,
            Width = 100,
            DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
        });

        // The print column has no DataPropertyName. Its content comes only from
        // DgvMaturity_CellPainting.
        dgvMaturity.Columns.Add(new DataGridViewButtonColumn
        {
            Name = ResourceCode.FColPrint,
            HeaderText = ResourceCode.SColPrint,
            Width = 50,
            FlatStyle = FlatStyle.Flat,
            UseColumnTextForButtonValue = false
        });

        // Handlers are attached here. ConfigureDataGridView must run only once, or each handler
        // fires twice.
        dgvMaturity.CellPainting += DgvMaturity_CellPainting;
        // A click anywhere inside a print cell prints, because the handler tests the column Name
        // rather than listening for button content clicks.
        dgvMaturity.CellClick += DgvMaturity_CellClick;
        // Only right-clicks are handled, to move the current row before the context menu acts.
        dgvMaturity.CellMouseDown += DgvMaturity_CellMouseDown;
        // A double-click on a data row opens the review dialog.
        dgvMaturity.CellDoubleClick += DgvMaturity_CellDoubleClick;
    }

    #endregion

    #region Data Access Methods

    /// <summary>
    /// Rebuilds the whole grid from the database each time. It filters by order and search text,
    /// orders by id, projects the needed columns, formats them in memory, numbers the rows and
    /// binds the list. It is called at startup, by refresh, by the debounced search and after add,
    /// edit and delete.
    /// </summary>
    private async Task LoadMaturityAsync()
    {
        // The form may close while the constructor's load or a search is pending. A disposed form
        // must not touch its controls.
        if (IsDisposed)
            return;

        // Set before the try block so that the finally block restores it on success and on failure
        // alike.
        Cursor = Cursors.WaitCursor;

        try
        {
            // Declared with a using statement, so the context is disposed when the method exits,
            // after the data has been bound.
            await using var db = _dbContextFactory.CreateDbContext();

            var query = db.OrderMaturityCalculations
                .Where(w => w.OrderId == _orderId);

            // The search matches a substring of the id, days or amount in their string form. For
            // example, "12" matches id 112 and 120 days. Dates, names and the active flag are
            // never searched.
            if (!string.IsNullOrWhiteSpace(tstbSearch.Text))
            {
                // Trimming makes " 12 " match the same rows as "12". Whitespace-only text skips
                // the filter entirely, so every calculation of the order is listed.
                var s = tstbSearch.Text.Trim();

                query = query.Where(w =>
                    w.Id.ToString().Contains(s) ||
                    w.MaturityDays.ToString().Contains(s) ||
                    w.TotalAmount.ToString().Contains(s));
            }

            // Newest first by id. Row numbers are assigned after this ordering, so row 1 is the
            // highest id among the filtered rows.
            query = query.OrderByDescending(o => o.Id);

            // The navigations are read only for their Name, and Detail is a count computed in the
            // query, so no detail rows are fetched.
            var raw = await query
                .Select(w => new
                {
                    w.Id,
                    w.MaturityDate,
                    w.MaturityDays,
                    w.TotalAmount,
                    w.IsActive,
                    w.InsertServerDateTime,
                    w.UpdateServerDateTime,
                    w.InsertedByNavigation,
                    w.UpdatedByNavigation,
                    Detail = w.OrderMaturityDetails.Count
                })
                .ToListAsync(cancellationToken: default);

            // Formatting runs on the materialized rows. For example, IsActive true becomes
            // ResourceCode.YesRes, and a missing navigation becomes ResourceCode.NoValue.
            var data = raw.Select(w => new CalculationViewModel
            {
                Id = w.Id,
                MaturityDate = DateTimeHelper.ToPersianDate(w.MaturityDate),
                MaturityDays = w.MaturityDays,
                TotalAmount = w.TotalAmount,
                IsActive = w.IsActive ? ResourceCode.YesRes : ResourceCode.NoRes,
                InsertDate = DateTimeHelper.ToPersianDate(w.InsertServerDateTime),
                UpdatedDate = w.UpdateServerDateTime != default
                    ? DateTimeHelper.ToPersianDate(w.UpdateServerDateTime)
                    : ResourceCode.NoValue,
                InsertedBy = w.InsertedByNavigation != null
                    ? w.InsertedByNavigation.Name
                    : ResourceCode.NoValue,
                UpdatedBy = w.UpdatedByNavigation != null
                    ? w.UpdatedByNavigation.Name
                    : ResourceCode.NoValue,
                DetailCount = w.Detail
            }).ToList();

            // RowNumber is the display position 1..n, not the id. It is recomputed on every load,
            // so it shifts when the search filter changes.
            for (int i = 0; i < data.Count; i++)
                data[i].RowNumber = i + 1;

            // The form can be disposed during the await above, so this is checked again before
            // binding.
            if (IsDisposed)
                return;

            // A new list replaces the data source on every load, so any previous selection is
            // lost.
            dgvMaturity.DataSource = data;
        }
        catch (Exception ex)
        {
            // Every load failure is logged, even when the form has already been disposed.
            AppLogger.LogError(ex);
            // The message box appears only while the form still exists, and its text is the error
            // prefix followed by the exception message.
            if (!IsDisposed)
                CustomMessageBox.Show($"{CommonMessages.ErrorLoadingDataPrefix}{ex.Message}", CommonFormTitles.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        finally
        {
            if (!IsDisposed)
                Cursor = Cursors.Default;
        }
    }

    /// <summary>
    /// Hands ReportPrinter.ShowAsync a delegate that fetches the report, together with
    /// ResourceCode.PrintRow. The id is the calculation id of the clicked row.
    /// </summary>
    private async Task PrintSingleRowAsync(long maturityId)
    {
        // The report is looked up by this form's Name and the calculation id.
        await ReportPrinter.ShowAsync(
            async () => await _reportService.GetReportAsync(
                formName: this.Name,
                recordId: maturityId
            ),
            ResourceCode.PrintRow
        );
    }

    /// <summary>
    /// Returns true only for a parseable id above zero. The selected row is checked first, then the
    /// current row. On false, maturityId is 0.
    /// </summary>
    private bool TryGetFirstSelectedMaturityId(out long maturityId)
    {
        // Covers the case where neither a selected row nor a current row exists, so that both
        // checks are skipped.
        maturityId = 0;

        if (dgvMaturity.SelectedRows.Count > 0)
        {
            // Value?.ToString() is null for an empty cell, and TryParse returns false for null, so
            // an empty id falls through to the current-row check. An id cell holding 57 gives
            // "57", then 57, and the method returns true.
            if (long.TryParse(dgvMaturity.SelectedRows[0].Cells[ResourceCode.FColId].Value?.ToString(), out maturityId) 
                && maturityId > 0)
                return true;
        }

        // CurrentRow can still be set when nothing is selected, for example after ClearSelection.
        // This is the fallback for that case.
        if (dgvMaturity.CurrentRow != null)
        {
            if (long.TryParse(dgvMaturity.CurrentRow.Cells[ResourceCode.FColId].Value?.ToString(), out maturityId) 
                && maturityId > 0)
                return true;
        }

        return false;
    }

    #endregion

    #region Event Handler

    /// <summary>
    /// Runs for every cell paint, but custom-draws only the data cells of the print column.
    /// </summary>
    private void DgvMaturity_CellPainting(object s, DataGridViewCellPaintingEventArgs m)
    {
        // Header cells have index -1 and are painted normally.
        if (m.RowIndex < 0 || m.ColumnIndex < 0)
            return;

        if (dgvMaturity.Columns[m.ColumnIndex].Name != ResourceCode.FColPrint)
            return;

        // Passing true makes the print cell of a selected row use the selection background, like
        // the rest of that row.
        m.PaintBackground(m.ClipBounds, true);

        // The bitmap is disposed when the handler returns, at the end of each paint call.
        using var icon = Properties.Resources.Print_Preview24x24;
        if (icon != null)
        {
            // Centers the icon. A cell 50 wide and an image 24 wide give an offset of 13 from the
            // cell's left edge.
            var x = m.CellBounds.Left + (m.CellBounds.Width - icon.Width) / 2;
            var y = m.CellBounds.Top + (m.CellBounds.Height - icon.Height) / 2;
            m.Graphics.DrawImage(icon, x, y, icon.Width, icon.Height);
        }

        // Marking the paint as handled stops the default button drawing from painting over the
        // icon.
        m.Handled = true;
    }

    /// <summary>
    /// The guards run in this order: no current row, then a header cell, then any column other than
    /// print. Each one returns before anything is selected.
    /// </summary>
    private void DgvMaturity_CellClick(object sender, DataGridViewCellEventArgs m)
    {
        // An empty grid has no current row, so clicks on it are ignored.
        if (dgvMaturity.CurrentRow == null)
            return;

        if (m.RowIndex < 0 || m.ColumnIndex < 0)
            return;

        if (dgvMaturity.Columns[m.ColumnIndex].Name != ResourceCode.FColPrint)
            return;

        var row = dgvMaturity.Rows[m.RowIndex];

        // The id lookup reads selected rows before the current row, so an unselected row is
        // selected first. Without this, clicking the print icon on another row would print the row
        // that was already selected.
        if (!row.Selected)
        {
            dgvMaturity.ClearSelection();
            row.Selected = true;
            // Column 0 is the visible row-number column. The current cell has to be a visible
            // cell, and the id column is hidden.
            dgvMaturity.CurrentCell = row.Cells[0];
        }

        // After the forced selection, the lookup returns this row's id unless its id cell is empty
        // or not positive.
        if (!TryGetFirstSelectedMaturityId(out var maturityId))
        {
            CustomMessageBox.Show(CommonMessages.SelectRowsToPrint);
            return;
        }

        // The handler is not async, so the print goes through EventHandlerExtensions.RunSafe, as
        // every toolbar action does.
        EventHandlerExtensions.RunSafe(() => PrintSingleRowAsync(maturityId), ResourceCode.Print);
    }

    private void DgvMaturity_CellMouseDown(object? sender, DataGridViewCellMouseEventArgs m)
    {
        // Left clicks and right-clicks on headers do nothing here.
        if (m.Button == MouseButtons.Right && m.RowIndex >= 0 && m.ColumnIndex >= 0)
        {
            // With FullRowSelect, moving the current cell also selects the row, so the context
            // menu acts on the row that was right-clicked.
            dgvMaturity.CurrentCell = dgvMaturity.Rows[m.RowIndex].Cells[m.ColumnIndex];

            // A right-click on a row without a positive id shows a warning instead of leaving the
            // action to fail later.
            if (!TryGetFirstSelectedMaturityId(out _))
                CustomMessageBox.Show(CommonMessages.SelectRowsForOptions);
        }
    }

    private void DgvMaturity_CellDoubleClick(object sender, DataGridViewCellEventArgs m)
    {
        // Double-clicking a header row (index -1) does not open a review.
        if (m.RowIndex < 0) return;
        if (!PermissionService.Check(ResourceCode.OrderPaymentMaturityReview)) return;
        // tsbReview_Click ignores its arguments, so passing the grid's sender and event args is
        // harmless.
        tsbReview_Click(sender, m);
    }

    private void tsbNew_Click(object sender, EventArgs m)
    {
        EventHandlerExtensions.RunSafe(AddOrderAsync, ResourceCode.AddMaturity);
    }

    /// <summary>
    /// Checks the order id, reloads the order, opens the calculator dialog for a new calculation,
    /// then refreshes the list.
    /// </summary>
    private async Task AddOrderAsync()
    {
        // An order id of zero or less is rejected before any query runs.
        if (_orderId <= 0)
        {
            CustomMessageBox.Show(CommonMessages.InvalidOrderId, CommonFormTitles.Error);
            return;
        }

        Orders order;

        // This context is disposed before the dialog opens. The calculator gets the factory and
        // works with detached entities.
        await using (var db = _dbContextFactory.CreateDbContext())
        {
            // The order is read fresh on each add, so the dialog receives the row as it is
            // currently stored.
            order = await db.Orders
                .FirstOrDefaultAsync(w => w.Id == _orderId, cancellationToken: default);

            if (order == null)
            {
                CustomMessageBox.Show(CommonMessages.OrderNotFound, CommonFormTitles.Error);
                return;
            }
        }

        // Called with only the factory and the order. ReviewAsync and EditAsync also pass a
        // calculation and reviewMode.
        var form = new FrmOrderMaturityCalculator(
            _dbContextFactory,
            order
        );

        await FormDialogHelper.ShowDialogAsync(form, owner: this);

        // The list reloads whether the dialog saved anything or not.
        await this.LoadMaturityAsync();
    }

    private void tsbReview_Click(object sender, EventArgs m)
    {
        EventHandlerExtensions.RunSafe(ReviewAsync, ResourceCode.ReviewMaturity);
    }

    /// <summary>
    /// Review asks for no confirmation and does not reload the grid afterwards, because reviewMode
    /// is true.
    /// </summary>
    private async Task ReviewAsync()
    {
        if (!TryGetFirstSelectedMaturityId(out var orderMaturityCalculationId))
        {
            CustomMessageBox.Show(CommonMessages.SelectRowsToShow);
            return;
        }

        Orders order;
        OrderMaturityCalculations orderMaturityCalculation;

        await using (var db = _dbContextFactory.CreateDbContext())
        {
            order = await db.Orders
                .FirstOrDefaultAsync(w => w.Id == _orderId, cancellationToken: default);

            if (order == null)
            {
                CustomMessageBox.Show(CommonMessages.OrderNotFound, CommonFormTitles.Error);
                return;
            }

            // Include loads the details together with the calculation, because the context is
            // disposed before the dialog opens and could not load them afterwards.
            orderMaturityCalculation = await db.OrderMaturityCalculations
                .Include(w => w.OrderMaturityDetails)
                .FirstOrDefaultAsync(w => w.Id == orderMaturityCalculationId, cancellationToken: default);

            if (orderMaturityCalculation == null)
            {
                CustomMessageBox.Show(CommonMessages.MaturityNotFound, CommonFormTitles.Error);
                return;
            }
        }

        var form = new FrmOrderMaturityCalculator(
            _dbContextFactory,
            order,
            orderMaturityCalculation,
            reviewMode: true
        );

        await FormDialogHelper.ShowDialogAsync(form, owner: this);
    }

    private void tsbEdit_Click(object sender, EventArgs m)
    {
        EventHandlerExtensions.RunSafe(EditAsync, ResourceCode.EditMaturity);
    }

    /// <summary>
    /// The steps run in order: resolve the id, confirm, load the order, load the calculation with
    /// its details, require it to be active, open the dialog and reload. Any failed step returns
    /// before the dialog opens.
    /// </summary>
    private async Task EditAsync()
    {
        if (!TryGetFirstSelectedMaturityId(out var orderMaturityCalculationId))
        {
            CustomMessageBox.Show(CommonMessages.SelectRowsToEdit);
            return;
        }

        // The user confirms before anything is read from the database.
        if (CustomMessageBox.Show(
                CommonMessages.EditQuestion,
                CommonFormTitles.Confirmation,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) != DialogResult.Yes)
        {
            return;
        }

        Orders order;
        OrderMaturityCalculations orderMaturityCalculation;

        await using (var db = _dbContextFactory.CreateDbContext())
        {
            order = await db.Orders
                .FirstOrDefaultAsync(w => w.Id == _orderId, cancellationToken: default);

            if (order == null)
            {
                CustomMessageBox.Show(CommonMessages.OrderNotFound, CommonFormTitles.Error);
                return;
            }

            orderMaturityCalculation = await db.OrderMaturityCalculations
                .Include(w => w.OrderMaturityDetails)
                .FirstOrDefaultAsync(w => w.Id == orderMaturityCalculationId, cancellationToken: default);

            if (orderMaturityCalculation == null)
            {
                CustomMessageBox.Show(CommonMessages.MaturityNotFound, CommonFormTitles.Error);
                return;
            }

            // Editing is blocked by the IsActive value in the database, not by the Yes/No text in
            // the grid.
            if (!orderMaturityCalculation.IsActive)
            {
                CustomMessageBox.Show(CommonMessages.InactiveMaturityEdit, CommonFormTitles.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
        }

        var form = new FrmOrderMaturityCalculator(
            _dbContextFactory,
            order,
            orderMaturityCalculation,
            reviewMode: false
        );

        await FormDialogHelper.ShowDialogAsync(form, owner: this);

        // The list is reloaded even when the dialog closes without saving.
        await LoadMaturityAsync();
    }

    private void tsbDelete_Click(object sender, EventArgs m)
    {
        EventHandlerExtensions.RunSafe(DeleteAsync, ResourceCode.DeleteMaturity);
    }

    /// <summary>
    /// Resolves the id, confirms, loads the calculation with its details into one context, removes
    /// both, saves, reports success and reloads.
    /// </summary>
    private async Task DeleteAsync()
    {
        if (!TryGetFirstSelectedMaturityId(out var orderMaturityCalculationId))
        {
            CustomMessageBox.Show(CommonMessages.SelectRowsToDelete);
            return;
        }

        if (CustomMessageBox.Show(
                CommonMessages.DeleteQuestion,
                CommonFormTitles.Confirmation,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) != DialogResult.Yes)
        {
            return;
        }

        // Declared without a block, so this context stays open until the method returns, past the
        // message and the reload.
        await using var db = _dbContextFactory.CreateDbContext();

        // The details must be tracked by this same context for RemoveRange below to mark them
        // deleted.
        var orderMaturityCalculation = await db.OrderMaturityCalculations
            .Include(w => w.OrderMaturityDetails)
            .FirstOrDefaultAsync(w => w.Id == orderMaturityCalculationId, cancellationToken: default);

        if (orderMaturityCalculation == null)
        {
            CustomMessageBox.Show(CommonMessages.MaturityToDeleteNotFound);
            return;
        }

        // Details are removed explicitly with their parent, so the delete does not depend on a
        // database cascade. Both removals are saved in the same SaveChangesAsync call.
        if (orderMaturityCalculation.OrderMaturityDetails != null && orderMaturityCalculation.OrderMaturityDetails.Any())
        {
            db.OrderMaturityDetails.RemoveRange(orderMaturityCalculation.OrderMaturityDetails);
        }

        db.OrderMaturityCalculations.Remove(orderMaturityCalculation);

        // If saving throws, the success message and the reload are skipped, and the exception
        // leaves DeleteAsync through RunSafe.
        await db.SaveChangesAsync(cancellationToken: default);

        CustomMessageBox.Show(CommonMessages.DeleteSuccess);

        await LoadMaturityAsync();
    }

    private void tsbPreview_Click(object sender, EventArgs m)
    {
        EventHandlerExtensions.RunSafe(PreviewAsync, ResourceCode.PrintClick);
    }

    /// <summary>
    /// Unlike the print icon, preview fetches report data first and then lets the user choose in
    /// FrmPrintSelector.
    /// </summary>
    private async Task PreviewAsync()
    {
        if (!TryGetFirstSelectedMaturityId(out var orderId))
        {
            CustomMessageBox.Show(CommonMessages.SelectRowsForPreview);
            return;
        }

        // The id passed here is the calculation id taken from the grid, not the order id. The
        // report code is this form's Name, which the designer sets, so renaming the form changes
        // which report is requested.
        var result = await _reportService.GetReportDataAsync(
            formName: this.Name,
            recordId: orderId
        );

        // A null result means no report data came back for this form and id, so no dialog is
        // opened.
        if (result == null)
        {
            CustomMessageBox.Show(CommonMessages.ReportNotApplied);
            return;
        }

        // The selector receives the service, the factory, this form's Name, the
        // ResourceCode.PrintVouchers title, the fetched data and the same id.
        await FormDialogHelper.ShowDialogAsync(
            new FrmPrintSelector(
                _reportService,
                _dbContextFactory,
                this.Name,
                ResourceCode.PrintVouchers,
                result,
                orderId
            ),
            owner: this
        );
    }

    private void tsbClose_Click(object sender, EventArgs m)
    {
        // Closing raises OnFormClosing, which cancels any pending search wait.
        Close();
    }

    private void tsbRefresh_Click(object sender, EventArgs m)
    {
        // Refresh keeps the current search text, because LoadMaturityAsync reads tstbSearch
        // itself.
        EventHandlerExtensions.RunSafe(LoadMaturityAsync, ResourceCode.Refresh);
    }

    private void tstbSearch_TextChanged(object? sender, EventArgs m)
    {
        // Each TextChanged starts a new debounce call, and each call cancels the wait started
        // before it.
        EventHandlerExtensions.RunSafe(SearchDebounceAsync, ResourceCode.SearchMaturity);
    }

    /// <summary>
    /// Debounce: each keystroke cancels the previous wait, so typing "123" quickly produces a
    /// single load about 500 ms after the last key.
    /// </summary>
    private async Task SearchDebounceAsync()
    {
        // The previous source is cancelled before it is replaced, so the earlier Task.Delay ends
        // with OperationCanceledException. Typing "1" at 0 ms and "12" at 300 ms cancels the first
        // wait and loads "12" at about 800 ms.
        _searchDebounceToken?.CancelAsync();
        _searchDebounceToken?.Dispose();
        _searchDebounceToken = new CancellationTokenSource();

        // The token is copied locally, so replacing the field on a later keystroke does not change
        // which token this call waits on.
        var token = _searchDebounceToken.Token;

        try
        {
            // The text is captured before the wait so it can be compared with the text after the
            // wait.
            var searchText = tstbSearch.Text;

            // Cancellation here is the normal outcome for a superseded keystroke, and the empty
            // catch below swallows it. Other exceptions propagate to RunSafe.
            await Task.Delay(500, token);

            // The load is skipped if the text changed during the wait but the token was not
            // cancelled in time.
            if (tstbSearch.Text == searchText)
                await this.LoadMaturityAsync();
        }
        catch (OperationCanceledException)
        {
        }
    }

    private void tsbCopyRowId_Click(object? sender, EventArgs m)
    {
        // The print button cell holds no value, so copying it shows the warning rather than
        // copying an empty string.
        if (dgvMaturity.CurrentCell != null && dgvMaturity.CurrentCell.Value != null)
        {
            // This copies the current cell's raw value from whichever column the user clicked, not
            // the row id. For the amount column it is the unformatted decimal, not the text shown
            // with the column's format.
            Clipboard.SetDataObject(dgvMaturity.CurrentCell.Value.ToString());
            CustomMessageBox.Show(CommonMessages.CopySuccess, CommonFormTitles.Report);
        }
        else
        {
            CustomMessageBox.Show(CommonMessages.NoRowOrEmpty, CommonFormTitles.Warning);
        }
    }

    /// <summary>
    /// A pending search wait is cancelled so that no load starts after closing. Failures are logged
    /// so closing still proceeds.
    /// </summary>
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        try
        {
            // Setting the field to null afterwards means any later SearchDebounceAsync call skips
            // the disposed source through its null checks.
            _searchDebounceToken?.Cancel();
            _searchDebounceToken?.Dispose();
            _searchDebounceToken = null;
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
        }
        // The base method runs after the try block, so the form still closes when cancelling or
        // disposing throws.
        base.OnFormClosing(e);
    }

    #endregion

    #region Designer Code

    private IContainer components = null;
    private DataGridViewTotals dgvMaturity;
    private DataGridViewImageColumn FColIcon;
    private ToolStrip tsMain;
    private ToolStripButton tsbNew;
    private ToolStripButton tsbDelete;
    private ToolStripButton tsbClose;
    private ToolStripButton tsbEdit;
    /// <summary>
    /// The context menu is attached to the grid in InitializeComponent and holds only the copy
    /// item.
    /// </summary>
    private ContextMenuStrip cmsCell;
    private ToolStripMenuItem tsmiCopyRowId;
    private DataGridViewImageColumn FColIcon1;
    private ToolStripButton tsbReview;
    private ToolStripLabel tslSearch;
    /// <summary>
    /// Its TextChanged event drives the debounced search, and LoadMaturityAsync reads its Text
    /// directly.
    /// </summary>
    private ToolStripTextBox tstbSearch;
    private ToolStripButton tsbPreview;
    private ToolStripButton tsbRefresh;

    /// <summary>
    /// Only the designer's components container is disposed here. The search token source is
    /// released in OnFormClosing.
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
    /// ConfigureDataGridView later replaces the columns and AllowUserToOrderColumns set here, and
    /// InitializeFormAsync replaces Text. The Name set here is the key used for every report
    /// lookup.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        var dgvCellStyle1 = new DataGridViewCellStyle();
        var dgvCellStyle2 = new DataGridViewCellStyle();
        var dgvCellStyle3 = new DataGridViewCellStyle();
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmOrderMaturitySelector));
        dgvMaturity = new DataGridViewTotals();
        cmsCell = new ContextMenuStrip(components);
        tsmiCopyRowId = new ToolStripMenuItem();
        FColIcon = new DataGridViewImageColumn();
        tsMain = new ToolStrip();
        tsbNew = new ToolStripButton();
        tsbClose = new ToolStripButton();
        tsbDelete = new ToolStripButton();
        tsbReview = new ToolStripButton();
        tsbEdit = new ToolStripButton();
        tsbPreview = new ToolStripButton();
        tsbRefresh = new ToolStripButton();
        tslSearch = new ToolStripLabel();
        tstbSearch = new ToolStripTextBox();
        FColIcon1 = new DataGridViewImageColumn();
        ((System.ComponentModel.ISupportInitialize)dgvMaturity).BeginInit();
        cmsCell.SuspendLayout();
        tsMain.SuspendLayout();
        SuspendLayout();
        // 
        // dgvMaturity
        // 
        dgvMaturity.AllowUserToAddRows = false;
        dgvMaturity.AllowUserToOrderColumns = true;
        dgvMaturity.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
        dgvMaturity.BackgroundColor = Color.FromArgb(127, 179, 201);
        dgvMaturity.BorderStyle = BorderStyle.None;
        dgvCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
        dgvCellStyle1.BackColor = Color.FromArgb(32, 81, 90);
        dgvCellStyle1.Font = new Font(ResourceCode.Calibri, 10F, FontStyle.Bold);
        dgvCellStyle1.ForeColor = Color.White;
        dgvCellStyle1.SelectionBackColor = SystemColors.Highlight;
        dgvCellStyle1.SelectionForeColor = SystemColors.HighlightText;
        dgvCellStyle1.WrapMode = DataGridViewTriState.True;
        dgvMaturity.ColumnHeadersDefaultCellStyle = dgvCellStyle1;
        dgvMaturity.ColumnHeadersHeight = 32;
        dgvMaturity.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        dgvMaturity.ContextMenuStrip = cmsCell;
        dgvCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dgvCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
        dgvCellStyle2.Font = new Font(ResourceCode.ArialUnicodeMS, 9.2F);
        dgvCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
        dgvCellStyle2.SelectionBackColor = Color.SteelBlue;
        dgvCellStyle2.SelectionForeColor = Color.White;
        dgvCellStyle2.WrapMode = DataGridViewTriState.False;
        dgvMaturity.DefaultCellStyle = dgvCellStyle2;
        dgvMaturity.Dock = DockStyle.Fill;
        dgvMaturity.EnableHeadersVisualStyles = false;
        dgvMaturity.Font = new Font(ResourceCode.ArialUnicodeMS, 9.2F);
        dgvMaturity.Location = new Point(0, 35);
        dgvMaturity.Name = ResourceCode.FColGrid;
        dgvMaturity.RightToLeft = RightToLeft.Yes;
        dgvCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dgvCellStyle3.BackColor = Color.FromArgb(32, 81, 90);
        dgvCellStyle3.Font = new Font(ResourceCode.ArialUnicodeMS, 9.2F);
        dgvCellStyle3.ForeColor = Color.White;
        dgvCellStyle3.SelectionBackColor = SystemColors.Highlight;
        dgvCellStyle3.SelectionForeColor = SystemColors.HighlightText;
        dgvCellStyle3.WrapMode = DataGridViewTriState.True;
        dgvMaturity.RowHeadersDefaultCellStyle = dgvCellStyle3;
        dgvMaturity.RowHeadersWidth = 25;
        dgvMaturity.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
        dgvMaturity.RowTemplate.DefaultCellStyle.Padding = new Padding(0, 5, 0, 5);
        dgvMaturity.RowTemplate.Height = 40;
        dgvMaturity.RowTemplate.ReadOnly = true;
        dgvMaturity.RowTemplate.Resizable = DataGridViewTriState.True;
        dgvMaturity.Size = new Size(884, 426);
        dgvMaturity.TabIndex = 1;
        dgvMaturity.TotalRowBackColor = Color.FromArgb(106, 168, 177);
        dgvMaturity.TotalRowFont = new Font(ResourceCode.ArialUnicodeMS, 9.2F);
        dgvMaturity.TotalRowForeColor = Color.FromArgb(26, 46, 53);
        dgvMaturity.TotalRowHeight = 25;
        // 
        // cmsCell
        // 
        cmsCell.Items.AddRange(new ToolStripItem[] { tsmiCopyRowId });
        cmsCell.Name = ResourceCode.CmsCell;
        cmsCell.RightToLeft = RightToLeft.Yes;
        cmsCell.Size = new Size(117, 26);
        // 
        // tsmiCopyRowId
        // 
        tsmiCopyRowId.Name = ResourceCode.TsmiCopyRowId;
        tsmiCopyRowId.Size = new Size(116, 22);
        tsmiCopyRowId.Text = ResourceCode.ContextMenuCopyRowId;
        tsmiCopyRowId.Click += tsbCopyRowId_Click;
        // 
        // FColIcon
        // 
        FColIcon.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        FColIcon.FillWeight = 70F;
        FColIcon.HeaderText = ResourceCode.SColPrint;
        FColIcon.Name = ResourceCode.FColIcon;
        FColIcon.Resizable = DataGridViewTriState.True;
        // 
        // tsMain
        // 
        tsMain.BackColor = Color.FromArgb(127, 179, 201);
        tsMain.Font = new Font(ResourceCode.ArialUnicodeMS, 9.2F);
        tsMain.ForeColor = Color.FromArgb(26, 46, 53);
        tsMain.GripStyle = ToolStripGripStyle.Hidden;
        tsMain.ImageScalingSize = new Size(25, 25);
        tsMain.Items.AddRange(new ToolStripItem[] { tsbNew, tsbClose, tsbDelete, tsbReview, tsbEdit, tsbPreview, tsbRefresh, tslSearch, tstbSearch });
        tsMain.Location = new Point(0, 0);
        tsMain.Name = ResourceCode.TsMain;
        tsMain.Padding = new Padding(1, 0, 1, 0);
        tsMain.Size = new Size(884, 35);
        tsMain.Stretch = true;
        tsMain.TabIndex = 13;
        tsMain.Text = ResourceCode.ConsoleMenu;
        // 
        // tsbNew
        // 
        tsbNew.BackColor = Color.FromArgb(127, 179, 201);
        tsbNew.ForeColor = Color.FromArgb(26, 46, 53);
        tsbNew.Image = (Image)resources.GetObject(ResourceCode.TsbBankBranchNewImage);
        tsbNew.ImageTransparentColor = Color.Magenta;
        tsbNew.Margin = new Padding(2);
        tsbNew.Name = ResourceCode.TsbBankBranchNew;
        tsbNew.Padding = new Padding(1);
        tsbNew.Size = new Size(31, 31);
        tsbNew.TextImageRelation = TextImageRelation.TextBeforeImage;
        tsbNew.Click += tsbNew_Click;
        // 
        // tsbClose
        // 
        tsbClose.Alignment = ToolStripItemAlignment.Right;
        tsbClose.BackColor = Color.FromArgb(127, 179, 201);
        tsbClose.ForeColor = Color.FromArgb(26, 46, 53);
        tsbClose.Image = Properties.Resources.Exit24x24;
        tsbClose.ImageTransparentColor = Color.Magenta;
        tsbClose.Margin = new Padding(2);
        tsbClose.Name = ResourceCode.TsbClose;
        tsbClose.Size = new Size(63, 31);
        tsbClose.Text = ResourceCode.Close;
        tsbClose.TextImageRelation = TextImageRelation.TextBeforeImage;
        tsbClose.ToolTipText = ResourceCode.ToolTipClose;
        tsbClose.Click += tsbClose_Click;
        // 
        // tsbDelete
        // 
        tsbDelete.BackColor = Color.FromArgb(127, 179, 201);
        tsbDelete.ForeColor = Color.FromArgb(26, 46, 53);
        tsbDelete.Image = Properties.Resources.Del24x24;
        tsbDelete.ImageTransparentColor = Color.Magenta;
        tsbDelete.Margin = new Padding(2);
        tsbDelete.Name = ResourceCode.TsbDelete;
        tsbDelete.Size = new Size(29, 31);
        tsbDelete.TextImageRelation = TextImageRelation.TextBeforeImage;
        tsbDelete.Click += tsbDelete_Click;
        // 
        // tsbReview
        // 
        tsbReview.BackColor = Color.FromArgb(127, 179, 201);
        tsbReview.ForeColor = Color.FromArgb(26, 46, 53);
        tsbReview.Image = Properties.Resources.Documents24x24;
        tsbReview.ImageTransparentColor = Color.Magenta;
        tsbReview.Name = ResourceCode.TsbReview;
        tsbReview.Size = new Size(29, 32);
        tsbReview.TextImageRelation = TextImageRelation.TextBeforeImage;
        tsbReview.Click += tsbReview_Click;
        // 
        // tsbEdit
        // 
        tsbEdit.BackColor = Color.FromArgb(127, 179, 201);
        tsbEdit.ForeColor = Color.FromArgb(26, 46, 53);
        tsbEdit.Image = Properties.Resources.Edit24x24;
        tsbEdit.ImageTransparentColor = Color.Magenta;
        tsbEdit.Margin = new Padding(2);
        tsbEdit.Name = ResourceCode.TsbEdit;
        tsbEdit.Size = new Size(29, 31);
        tsbEdit.TextImageRelation = TextImageRelation.TextBeforeImage;
        tsbEdit.Click += tsbEdit_Click;
        // 
        // tsbPreview
        // 
        tsbPreview.Alignment = ToolStripItemAlignment.Right;
        tsbPreview.BackColor = Color.FromArgb(127, 179, 201);
        tsbPreview.ForeColor = Color.FromArgb(26, 46, 53);
        tsbPreview.Image = Properties.Resources.Print_Preview24x24;
        tsbPreview.ImageTransparentColor = Color.Magenta;
        tsbPreview.Margin = new Padding(2);
        tsbPreview.Name = ResourceCode.TsbPreview;
        tsbPreview.Size = new Size(139, 31);
        tsbPreview.Text = ResourceCode.PreviewText;
        tsbPreview.TextImageRelation = TextImageRelation.TextBeforeImage;
        tsbPreview.ToolTipText = ResourceCode.ToolTipPreview;
        tsbPreview.Click += tsbPreview_Click;
        // 
        // tsbRefresh
        // 
        tsbRefresh.BackColor = Color.FromArgb(127, 179, 201);
        tsbRefresh.DisplayStyle = ToolStripItemDisplayStyle.Image;
        tsbRefresh.ForeColor = Color.FromArgb(26, 46, 53);
        tsbRefresh.Image = Properties.Resources.Refresh24x24;
        tsbRefresh.ImageTransparentColor = Color.Magenta;
        tsbRefresh.Name = ResourceCode.TsbRefresh;
        tsbRefresh.Size = new Size(29, 32);
        tsbRefresh.Text = ResourceCode.RefreshText;
        tsbRefresh.Click += tsbRefresh_Click;
        // 
        // tslSearch
        // 
        tslSearch.BackColor = Color.FromArgb(127, 179, 201);
        tslSearch.ForeColor = Color.FromArgb(26, 46, 53);
        tslSearch.Margin = new Padding(0, 1, 10, 2);
        tslSearch.Name = ResourceCode.TslSearch;
        tslSearch.Size = new Size(50, 32);
        tslSearch.Text = ResourceCode.Search;
        // 
        // tstbSearch
        // 
        tstbSearch.AutoSize = false;
        tstbSearch.BackColor = SystemColors.Window;
        tstbSearch.BorderStyle = BorderStyle.FixedSingle;
        tstbSearch.Font = new Font(ResourceCode.ArialUnicodeMS, 9.2F);
        tstbSearch.ForeColor = Color.FromArgb(26, 46, 53);
        tstbSearch.Name = ResourceCode.TstbSearch;
        tstbSearch.Size = new Size(110, 22);
        tstbSearch.TextChanged += tstbSearch_TextChanged;
        // 
        // FColIcon1
        // 
        FColIcon1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        FColIcon1.FillWeight = 15F;
        FColIcon1.HeaderText = ResourceCode.SColPrint;
        FColIcon1.MinimumWidth = 15;
        FColIcon1.Name = ResourceCode.FColIcon1;
        FColIcon1.Resizable = DataGridViewTriState.True;
        FColIcon1.Width = 50;
        // 
        // FrmOrderMaturitySelector
        // 
        AutoScaleDimensions = new SizeF(96F, 96F);
        AutoScaleMode = AutoScaleMode.Dpi;
        ClientSize = new Size(884, 461);
        Controls.Add(dgvMaturity);
        Controls.Add(tsMain);
        Font = new Font(ResourceCode.ArialUnicodeMS, 9.2F, FontStyle.Regular, GraphicsUnit.Point, 178);
        Margin = new Padding(4);
        MinimumFormSize = new Size(900, 500);
        MinimumSize = new Size(900, 500);
        Name = ResourceCode.FrmOrderMaturitySelector;
        Text = ResourceCode.FrmParentOrderMaturityDialog;
        ((System.ComponentModel.ISupportInitialize)dgvMaturity).EndInit();
        cmsCell.ResumeLayout(false);
        tsMain.ResumeLayout(false);
        tsMain.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion
}
