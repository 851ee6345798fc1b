/*
 * Shows the warehouse list in a read-only grid with a toolbar to add, view, edit, delete, search,
 * refresh and export records. Each load and each action opens its own short-lived database context
 * from the injected factory. LoadDataAsync is the single path that fills the grid; the add, edit,
 * delete, refresh and search handlers all end by calling it. Two cancellation sources are shared
 * across calls: one lets a newer load cancel an older one, and the other debounces live search.
 * The _isClearing flag keeps a programmatic clear of the search box from starting a second,
 * debounced reload.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Controls;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data.Models;
using QuestPDF.Infrastructure;

namespace Belvivex.App.Forms.stk;

public class FrmWarehouseList : BaseForm
{
    private readonly IDbContextFactory<Core.Data.DBContext> _dbContextFactory;
    /// <summary>
    /// Belongs to the most recent LoadDataAsync call; each new load cancels and replaces it, so a
    /// slower earlier query cannot overwrite newer results.
    /// </summary>
    private CancellationTokenSource? _cts;
    /// <summary>
    /// Debounce source for live search, replaced on every keystroke.
    /// </summary>
    private CancellationTokenSource? _searchCts;
    /// <summary>
    /// True only while RefreshAsync or ClearSearchAsync is emptying the search box, so
    /// OnLiveSearchChanged ignores that change.
    /// </summary>
    private bool _isClearing;
    private System.ComponentModel.IContainer? components = null;
    private DataGridViewTotals _dataGridView;
    private BaseToolbar BaseToolbar;

    public FrmWarehouseList(IDbContextFactory<Core.Data.DBContext> dbContextFactory)
    {
        // Controls must exist before the toolbar handlers and the Load handler touch BaseToolbar
        // and _dataGridView.
        InitializeComponent();
        _dbContextFactory = dbContextFactory;

        // Initialize toolbar and permissions
        this.RunWithHiddenLoading(LoadFormAsync);
        // The grid is configured and filled on Load rather than in the constructor.
        Load += OnFormDataLoad;
    }

    private void OnFormDataLoad(object? sender, EventArgs e)
    {
        try
        {
            // Must run before loading: AutoGenerateColumns is off, so the bound rows only appear
            // in the columns created here.
            ConfigureDataGridView();
            // The load is started without being awaited, so this catch only sees exceptions thrown
            // synchronously, such as from ConfigureDataGridView; LoadDataAsync handles its own
            // failures.
            EventHandlerExtensions.RunSafe(() => LoadDataAsync());
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
            if (!IsDisposed)
            {
                CustomMessageBox.Show($@"{Language.Error_Loading_Data}{ex.Message}",
                    Language.Error_Title,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    private async Task InitializeAsync()
    {
        // Subscribe to toolbar events
        BaseToolbar.AddClicked += (s, e) => EventHandlerExtensions.RunSafe(AddWarehouse);
        BaseToolbar.DeleteClicked += (s, e) => EventHandlerExtensions.RunSafe(DeleteWarehouse);
        BaseToolbar.ViewClicked += (s, e) => EventHandlerExtensions.RunSafe(ViewWarehouse);
        BaseToolbar.EditClicked += (s, e) => EventHandlerExtensions.RunSafe(EditWarehouse);
        BaseToolbar.RefreshClicked += (s, e) => EventHandlerExtensions.RunSafe(RefreshAsync);
        // The export handlers are synchronous and have their own try/catch, so they are not
        // wrapped in RunSafe.
        BaseToolbar.ToPDFClicked += (s, e) => ExportToPDF();
        BaseToolbar.ToExcelClicked += (s, e) => ExportToExcel();
        BaseToolbar.LiveSearchChanged += (s, e) => EventHandlerExtensions.RunSafe(OnLiveSearchChanged);
        BaseToolbar.CancelSearchClicked += (s, e) => EventHandlerExtensions.RunSafe(ClearSearchAsync);
        BaseToolbar.ExitClicked += (s, e) => { if (!IsDisposed) Close(); };

        // Runs before ConfigureToolbarPermissions in LoadFormAsync, so for the six buttons set
        // there the permission checks decide the final visibility.
        await BaseToolbar.AutoHideUnusedButtonsAsync(); // Hide toolbar buttons based on permissions
    }

    /// <summary>
    /// Configure permission-based visibility for toolbar buttons
    /// </summary>
    private void ConfigureToolbarPermissions()
    {
        BaseToolbar.BtnAdd.Visible = Dtos.Session.PermissionService.Check("€002"); // Add permission
        BaseToolbar.BtnDelete.Visible = Dtos.Session.PermissionService.Check("€005"); // Delete permission
        BaseToolbar.BtnView.Visible = Dtos.Session.PermissionService.Check("€024"); // View permission
        BaseToolbar.BtnEdit.Visible = Dtos.Session.PermissionService.Check("€004"); // Edit permission
        BaseToolbar.BtnToExcel.Visible = Dtos.Session.PermissionService.Check("€046"); // Excel export
        BaseToolbar.BtnToPDF.Visible = Dtos.Session.PermissionService.Check("€045"); // PDF export
    }

    private async Task LoadFormAsync()
    {
        // The error box is skipped if the window handle does not exist yet, which is possible
        // because this runs from the constructor.
        try { await InitializeAsync(); ConfigureToolbarPermissions(); } catch (Exception ex) { AppLogger.LogError(ex, "Error initializing warehouse list"); if (!IsDisposed && IsHandleCreated) CustomMessageBox.Show(Language.Error_Loading_Data + ex.Message, Language.Error_Title, MessageBoxButtons.OK, MessageBoxIcon.Error); }
    }

    private async Task LoadDataAsync(string? searchText = null)
    {
        // Cancel previous task
        _cts?.Cancel();
        _cts?.Dispose();
        _cts = new CancellationTokenSource();
        // Captured locally so this call keeps checking its own token after a later call replaces
        // _cts.
        var token = _cts.Token;

        // Set search text in toolbar if passed
        if (searchText == null)
        {
            // A null argument means the current search box text is used; after a refresh or clear
            // that text is empty, so no filter is applied.
            searchText = BaseToolbar.TxtLiveSearch.Text;
        }

        if (!IsDisposed)
        {
            // The grid stays disabled while loading; both export methods return early in that
            // state.
            _dataGridView.Enabled = false;
            _dataGridView.DataSource = null; // Clear previous data
        }

        try
        {
            await using var context = await _dbContextFactory.CreateDbContextAsync(token);

            // Build query
            var query = context.Warehouses.AsQueryable();

            // Apply search filter
            if (!string.IsNullOrWhiteSpace(searchText))
            {
                // Matches text in Name, or in Description when it is not null; whitespace-only
                // search text applies no filter.
                query = query.Where(r =>
                    r.Name.Contains(searchText) ||
                    (r.Description != null && r.Description.Contains(searchText)));
            }

            token.ThrowIfCancellationRequested();
            var warehouses = await query.OrderBy(r => r.Id).ToListAsync(token);
            token.ThrowIfCancellationRequested();

            if (!IsDisposed)
            {
                // Row_No is assigned after ordering by Id, so Ids 3, 7 and 9 show as rows 1, 2 and
                // 3. Property names must match the column DataPropertyName values, and Id must
                // stay because edit, view and delete read it by reflection.
                var displayData = new Utilities.Helpers.SortableBindingList<object>(
                    warehouses.Select((x, index) => new
                    {
                        Row_No = index + 1,
                        x.Code,
                        x.Name,
                        x.Description,
                        x.SortIndex,
                        x.IsActive,
                        x.Id
                    }).ToList());

                if (!IsDisposed)
                {
                    _dataGridView.DataSource = displayData;
                    ThemeManager.SetupAlternatingRows(_dataGridView, CurrentTheme);
                    _dataGridView.ClearSelection();
                }
            }
        }
        catch (OperationCanceledException)
        {
            // silent
        }
        catch (Exception ex)
        {
            // Cancellations are caught above without a message, so only real failures are logged
            // and shown.
            AppLogger.LogError(ex,
                Language.Error_LoadingUnitsData);
            if (!IsDisposed)
            {
                CustomMessageBox.Show($@"{Language.Error_Loading_Data}{ex.Message}",
                    Language.Error_Title,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        finally
        {
            if (!IsDisposed)
            {
                // Runs after success, failure or cancellation, so a cancelled load never leaves
                // the grid disabled.
                _dataGridView.Enabled = true;
            }
        }
    }

    private void ConfigureDataGridView()
    {
        _dataGridView.Columns.Clear();
        _dataGridView.PermanentlyHiddenColumns.Clear();
        // Id is kept in the grid for lookups but registered as permanently hidden in the grid
        // control.
        _dataGridView.PermanentlyHiddenColumns.Add("Id");

        // Disable totals row for this grid
        _dataGridView.ShowTotals = false;

        _dataGridView.AutoGenerateColumns = false;
        _dataGridView.AllowUserToAddRows = false;
        _dataGridView.ReadOnly = true;
        _dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        _dataGridView.MultiSelect = false;

        var columns = new[]
        {
            (Name: "Row_No", Header: Language.RowNo, Width: 50, Type: "Int"),
            (Name: "Code", Header: Language.Code, Width: 80, Type: "String"),
            (Name: "Name", Header: Language.Name, Width: 150, Type: "String"),
            (Name: "Description", Header: Language.Description, Width: 350, Type: "String"),
            (Name: "SortIndex", Header: Language.SortIndex, Width: 60, Type: "Int"),
            (Name: "IsActive", Header: Language.IsActive, Width: 50, Type: "CheckBox"),
            (Name: "Id", Header: Language.Id, Width: 0, Type: "Int")
        };

        foreach (var col in columns)
        {
            // IsActive gets a checkbox column; every other entry becomes a text column.
            if (col.Name == "IsActive")
            {
                _dataGridView.Columns.Add(new DataGridViewCheckBoxColumn
                {
                    Name = col.Name,
                    HeaderText = col.Header,
                    Width = col.Width,
                    DataPropertyName = col.Name,
                    Visible = col.Width > 0
                });
            }
            else
            {
                var column = new DataGridViewTextBoxColumn
                {
                    Name = col.Name,
                    HeaderText = col.Header,
                    Width = Math.Max(col.Width, 5), // a hidden (0) column at the grid's minimum width
                    DataPropertyName = col.Name,
                    Visible = col.Width > 0
                };

                // Int columns use the integer format without a thousands separator.
                if (col.Type == "Int")
                    column.DefaultCellStyle.Format = Language.Format_Integer_No_Separator;

                // Center Row_No, Code and SortIndex
                if (col.Name == "Row_No" || col.Name == "Code" || col.Name == "SortIndex")
                    column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

                _dataGridView.Columns.Add(column);
            }
        }
    }

    private async Task AddWarehouse()
    {
        var newWarehouse = new Warehouses
        {
            Name = Language.UnitName_Default,
            IsActive = true,
            Description = string.Empty
        };
        // The new entity is only a prefilled template handed to FrmWarehouse; this method itself
        // saves nothing and reloads the list only when the dialog returns OK.
        using var form = new FrmWarehouse(newWarehouse, _dbContextFactory, true, false);

        if (await FormDialogHelper.ShowDialogAsync(form, this) == DialogResult.OK)
        {
            // Refresh list
            if (!IsDisposed)
            {
                await LoadDataAsync(null);
            }
        }
    }

    private async Task EditWarehouse()
    {
        if (_dataGridView.CurrentRow?.DataBoundItem != null)
        {
            // Reads the hidden Id of the anonymous row object by reflection; the cast requires the
            // Id property to be a long.
            var id = (long)_dataGridView.CurrentRow.DataBoundItem.GetType().GetProperty("Id")!.GetValue(_dataGridView.CurrentRow.DataBoundItem)!;
            if (id > 0)
            {
                await using var context = await _dbContextFactory.CreateDbContextAsync();
                // Loads a fresh entity in a new context rather than editing the grid row, which is
                // only a projection.
                var unit = await context.Warehouses.FirstOrDefaultAsync(u => u.Id == id);
                if (unit != null)
                {
                    using var form = new FrmWarehouse(unit, _dbContextFactory, false, false);
                    if (await FormDialogHelper.ShowDialogAsync(form, this) == DialogResult.OK)
                    {
                        // Refresh list
                        if (!IsDisposed)
                        {
                            await LoadDataAsync(null);
                        }
                    }
                }

            }
        }
    }

    private async Task DeleteWarehouse()
    {
        if (_dataGridView.CurrentRow?.DataBoundItem == null) return;

        // Nothing happens if no row is selected or the Id is not positive.
        var id = (long?)_dataGridView.CurrentRow.DataBoundItem.GetType().GetProperty("Id")!.GetValue(_dataGridView.CurrentRow.DataBoundItem, null);
        if (!id.HasValue || id.Value <= 0) return;

        await using var context = await _dbContextFactory.CreateDbContextAsync();

        var warehouse = await context.Warehouses
            .FirstOrDefaultAsync(u => u.Id == id.Value);
        if (warehouse != null)
        {
            await DeleteWarehouseAsync(context, warehouse);
        }
    }

    private async Task DeleteWarehouseAsync(Core.Data.DBContext context, Warehouses warehouse)
    {
        // Asks for confirmation before any database check, and returns quietly if the user
        // declines.
        if (!DialogHelper.ShowQuestion($"{Language.Question_DeleteWarehouse}{warehouse.Name}{Language.QuestionMark}",
                Language.VerifyAction))
            return;

        try
        {
            // Reloads the row after confirmation, so a warehouse removed in the meantime gives a
            // not-found message instead of a failed delete.
            var unit = await context.Warehouses
                .FirstOrDefaultAsync(u => u.Id == warehouse.Id);
            if (unit == null)
            {
                if (!IsDisposed) CustomMessageBox.Show(Language.UnitNotFound, Language.Error_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            var warehouseId = unit.Id;

            // Check related orders, invoices, stock docs, inventory shifts and inventory counts
            bool isUsed = await context.Orders.AnyAsync(i => i.WarehouseId == warehouseId)
                          || await context.Invoices.AnyAsync(i => i.WarehouseId == warehouseId)
                          || await context.StockDocs.AnyAsync(s => s.WarehouseId == warehouseId)
                          || await context.InventoryShifts.AnyAsync(s => s.SourceWarehouseId == warehouseId)
                          || await context.InventoryCounts.AnyAsync(i => i.WarehouseId == warehouseId);
            if (isUsed)
            {
                if (!IsDisposed)
                    CustomMessageBox.Show("This warehouse is used in other documents and cannot be deleted.",
                        Language.Error_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The warehouse with Id 1 is never deleted, even if it is referenced nowhere.
            if (unit.Id == 1)
            {
                if (!IsDisposed)
                    CustomMessageBox.Show(Language.Message_CannotDeleteMainWarehouse, 
                        Language.Error_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            context.Warehouses.Remove(unit);
            // A failure here, such as a constraint the checks above did not cover, lands in the
            // DbUpdateException handler with its own message.
            await context.SaveChangesAsync();

            // Refresh list
            if (!IsDisposed)
            {
                // The list is reloaded before the success message so the deleted row is already
                // gone when the message appears.
                await LoadDataAsync(null);
                CustomMessageBox.Show(Language.WarehouseDeletedSuccessfully, 
                    Language.InformationTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        catch (DbUpdateException ex)
        {
            AppLogger.LogError(ex, $"Error deleting warehouse ID {warehouse.Id}");
            if (!IsDisposed)
                CustomMessageBox.Show(Language.Message_CannotDeleteWarehouse,
                    Language.Error_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, $"Error deleting warehouse ID {warehouse.Id}");
            if (!IsDisposed)
                CustomMessageBox.Show(Language.Error_DeletingData + ex.Message,
                    Language.Error_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private async Task ViewWarehouse()
    {
        // Get ID from DataGridView
        if (_dataGridView.CurrentRow?.DataBoundItem != null)
        {
            long id = (long)_dataGridView.CurrentRow.DataBoundItem.GetType().GetProperty("Id")!.GetValue(_dataGridView.CurrentRow.DataBoundItem)!;
            if (id > 0)
            {
                await using var context = await _dbContextFactory.CreateDbContextAsync();
                var warehouse = await context.Warehouses.FirstOrDefaultAsync(u => u.Id == id);
                if (warehouse != null && !IsDisposed)
                {
                    // Opened read-only and not followed by a reload, since nothing can change.
                    using var form = new FrmWarehouse(warehouse, _dbContextFactory, false, isReadOnly: true);
                    await form.ShowAsync(this);
                }

            }
        }
    }

    private async Task OnLiveSearchChanged()
    {
        // Returns at once while the box is being cleared by code, because the caller reloads on
        // its own.
        if (_isClearing) return;

        _searchCts?.Cancel();
        _searchCts?.Dispose();
        _searchCts = new CancellationTokenSource();
        var token = _searchCts.Token;

        try
        {
            // Debounce: each keystroke cancels the pending delay, so typing three characters
            // quickly ends in a single query, 300 ms after the last one.
            await Task.Delay(300, token);
            token.ThrowIfCancellationRequested();
            await LoadDataAsync();
        }
        catch (OperationCanceledException) { }
    }

    private async Task RefreshAsync()
    {
        _isClearing = true;
        try
        {
            // The flag is reset in finally so an exception from setting the text cannot leave live
            // search switched off.
            BaseToolbar.TxtLiveSearch.Text = string.Empty;
        }
        finally
        {
            _isClearing = false;
        }
        // An explicit reload, since the text change above was suppressed from triggering one.
        await LoadDataAsync();
    }

    /// <summary>
    /// Same steps as RefreshAsync: empties the search box with live search suppressed, then reloads
    /// with no filter.
    /// </summary>
    private async Task ClearSearchAsync()
    {
        _isClearing = true;
        try
        {
            BaseToolbar.TxtLiveSearch.Text = string.Empty;
        }
        finally
        {
            _isClearing = false;
        }
        await LoadDataAsync();
    }

    private void ExportToPDF()
    {
        if (!_dataGridView.Enabled) return;
        try
        {
            // The QuestPDF license setting is set before every export.
            QuestPDF.Settings.License = LicenseType.Professional;
            QuestPdfExportHelper.ExportToPdf(_dataGridView, Language.Warehouse_List, includeTotalRow: true);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, Language.Error_ExportPDF);
            if (!IsDisposed)
            {
                CustomMessageBox.Show($@"{Language.Error_ExportingData}{ex.Message}",
                    Language.Error_Title,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    private void ExportToExcel()
    {
        if (!_dataGridView.Enabled) return;
        try
        {
            // An empty grid gets a warning instead of producing an empty file.
            if (_dataGridView.Rows.Count == 0)
            {
                CustomMessageBox.Show(Language.Message_DataEmptyForSave, Language.SaveDataTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            // Slashes in the date text are replaced with dashes because a slash cannot appear in a
            // file name; the same base name is passed to the export helper with and without the
            // extension.
            var defaultFileName = DateTimeHelper.GetCurrentPersianDate().Replace('/', '-').Trim() +
                                  Language.Text_Warehouse;

            ExcelExportHelper.ExportToExcel(_dataGridView, defaultFileName + Language.ExcelExtensionDefault, defaultFileName);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, Language.Error_ExportExcel);
            if (!IsDisposed)
            {
                CustomMessageBox.Show($@"{Language.Error_SavingData}{ex.Message}",
                    Language.Error_Title,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    #region Dispose

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        try
        {
            // Cancels any running load and any pending search delay so they end without touching
            // the closing form; the fields are set to null so later calls find nothing left to
            // cancel.
            _cts?.Cancel();
            _cts?.Dispose();
            _cts = null;
            _searchCts?.Cancel();
            _searchCts?.Dispose();
            _searchCts = null;
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, Language.Error_FormClosing);
        }

        base.OnFormClosing(e);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Only the components container is disposed here; the cancellation sources were
            // already cleaned up in OnFormClosing.
            components?.Dispose();
        }
        base.Dispose(disposing);
    }

    #endregion

    #region Custom UI Layout

    /// <summary>
    /// Builds the layout by hand: the toolbar sits across the top and the grid fills the rest,
    /// anchored on all four sides so it resizes with the form. BeginInit, SuspendLayout and their
    /// matching calls group the property changes into a single layout pass.
    /// </summary>
    private void InitializeComponent()
    {
        DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
        _dataGridView = new DataGridViewTotals();
        BaseToolbar = new BaseToolbar();

        ((System.ComponentModel.ISupportInitialize)_dataGridView).BeginInit();
        SuspendLayout();

        // 
        // _dataGridView
        // 
        _dataGridView.AllowUserToAddRows = false;
        _dataGridView.AllowUserToOrderColumns = true;
        _dataGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        _dataGridView.BackgroundColor = ColorTranslator.FromHtml("#7fb3c9");
        _dataGridView.BorderStyle = BorderStyle.None;
        dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle1.BackColor = ColorTranslator.FromHtml("#20515A");
        dataGridViewCellStyle1.Font = new Font(Language.Font_Family_Name, 10F, FontStyle.Bold);
        dataGridViewCellStyle1.ForeColor = Color.White;
        dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
        _dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
        _dataGridView.ColumnHeadersHeight = 32;
        _dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle2.BackColor = ColorTranslator.FromHtml("#E8F0F2");
        dataGridViewCellStyle2.Font = new Font(Language.Font_Family_Name, 9.5F);
        dataGridViewCellStyle2.ForeColor = ColorTranslator.FromHtml("#1A2E35");
        dataGridViewCellStyle2.SelectionBackColor = Color.SteelBlue;
        dataGridViewCellStyle2.SelectionForeColor = Color.White;
        dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
        _dataGridView.DefaultCellStyle = dataGridViewCellStyle2;
        _dataGridView.EnableHeadersVisualStyles = false;
        _dataGridView.Font = new Font(Language.Font_Family_Name, 9.5F);
        _dataGridView.Location = new Point(0, 34);
        _dataGridView.Name = "_dataGridView";
        _dataGridView.RightToLeft = RightToLeft.Yes;
        dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle3.BackColor = ColorTranslator.FromHtml("#20515A");
        dataGridViewCellStyle3.Font = new Font(Language.Font_Family_Name, 9.5F);
        dataGridViewCellStyle3.ForeColor = Color.White;
        dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
        _dataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
        _dataGridView.RowHeadersWidth = 20;
        _dataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
        _dataGridView.Size = new Size(884, 428);
        _dataGridView.TabIndex = 13;
        _dataGridView.TotalRowBackColor = ColorTranslator.FromHtml("#6aa8b1");
        _dataGridView.TotalRowFont = new Font(Language.Font_Family_Name, 9.5F);
        _dataGridView.TotalRowForeColor = ColorTranslator.FromHtml("#1A2E35");
        _dataGridView.TotalRowHeight = 25;

        // 
        // BaseToolbar
        // 
        BaseToolbar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        BaseToolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        BaseToolbar.BackColor = ColorTranslator.FromHtml("#E8F0F2");
        BaseToolbar.Font = new Font(Language.Font_Family_Name, 9.5F);
        BaseToolbar.ForeColor = ColorTranslator.FromHtml("#1A2E35");
        BaseToolbar.Location = new Point(0, 1);
        BaseToolbar.Margin = new Padding(0);
        BaseToolbar.MinimumSize = new Size(500, 30);
        BaseToolbar.Name = "BaseToolbar";
        BaseToolbar.RightToLeft = RightToLeft.Yes;
        BaseToolbar.Size = new Size(884, 30);
        BaseToolbar.TabIndex = 14;

        // 
        // FrmWarehouseList
        // 
        AutoScaleDimensions = new SizeF(96F, 96F);
        AutoScaleMode = AutoScaleMode.Dpi;
        ClientSize = new Size(884, 461);
        Controls.Add(BaseToolbar);
        Controls.Add(_dataGridView);
        MinimumSize = new Size(900, 500);
        MinimumFormSize = new Size(900, 500);
        Name = "FrmWarehouseList";
        Text = Language.Warehouse_List;

        ((System.ComponentModel.ISupportInitialize)_dataGridView).EndInit();
        ResumeLayout(false);
    }

    #endregion
}
