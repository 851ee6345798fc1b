/*
 * Shows cash desks in a grid, with toolbar actions to add, view, edit, delete or deactivate,
 * refresh, live-search and export to PDF or Excel. The constructor wires the toolbar and applies
 * permissions. The Load handler then builds the columns and starts an unfiltered load. Every
 * database operation opens its own short-lived context from the factory. RefreshGridAsync is the
 * one path that rebuilds the grid, and it runs again with the current search text after each
 * successful change. Two cancellation sources let only the newest load and the newest debounced
 * search finish, while _isLoading and _isDeleting stop re-entry from programmatic text changes and
 * repeated delete clicks.
 */
using Belvivex.App.Controls;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Acc.AccDefinitions;

public class FrmCashDeskList : BaseForm
{
    /// <summary>
    /// Every operation creates and disposes its own context, so no tracked entity is shared between
    /// a refresh, a view, an edit and a delete.
    /// </summary>
    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    /// <summary>
    /// Stays true for the whole delete flow, including while the confirmation boxes are open, so a
    /// second delete click returns at once.
    /// </summary>
    private bool _isDeleting;
    /// <summary>
    /// Owned by RefreshGridAsync: each call cancels and replaces it, so an older load that finishes
    /// late stops at its next cancellation check instead of binding stale rows over newer ones.
    /// </summary>
    private CancellationTokenSource? _refreshGridCts;
    /// <summary>
    /// Debounce source for LiveSearchAsync; each keystroke cancels the 300 ms wait still pending
    /// from the previous one.
    /// </summary>
    private CancellationTokenSource? _searchCts;
    /// <summary>
    /// True only while RefreshAsync or CancelSearchAsync clear the search box, so the TextChanged
    /// this raises does not start a second, debounced refresh.
    /// </summary>
    private bool _isLoading;
    private System.ComponentModel.IContainer? components = null;
    private Belvivex.App.Controls.BaseToolbar Toolbar;
    private Belvivex.App.Controls.DataGridViewTotals DataGridViewTotals;

    public FrmCashDeskList(IDbContextFactory<DBContext> dbContextFactory)
    {
        // Must run first, because Toolbar and the grid are created there and the following calls
        // use them.
        InitializeComponent();
        _dbContextFactory = dbContextFactory;
        // Toolbar wiring and permission checks go through RunWithHiddenLoading here; grid columns
        // are built later, in the Load handler.
        this.RunWithHiddenLoading(RestoreLayoutAsync);
        Load += DashboardCash_Load;
    }

    private void DashboardCash_Load(object? sender, EventArgs e)
    {
        try
        {
            // Columns must exist before data is bound, since AutoGenerateColumns is false and each
            // cell is matched to the row object by DataPropertyName.
            SetupGrid();
            // Errors raised while the list loads are reported inside RefreshGridAsync; the catch
            // below covers SetupGrid and starting the load.
            EventHandlerExtensions.RunSafe(() => RefreshGridAsync(string.Empty));
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
            if (!IsDisposed)
            {
                CustomMessageBox.Show(Resources.Messages.ErrorInit + ex.Message,
                    Resources.Titles.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    private async Task RestoreLayoutAsync()
    {
        // AutoHideUnusedButtonsAsync runs before CheckPermissions, so the permission-based Visible
        // values set afterwards are the final state of those five buttons.
        await InitializeToolbarAsync();
        CheckPermissions();
    }

    private async Task InitializeToolbarAsync()
    {
        // Handlers are added without removing earlier ones, so running this a second time would
        // make each button fire its action twice.
        Toolbar.AddClicked += AddCashDesk_Click;
        Toolbar.DeleteClicked += DeleteCashDesk_Click;
        Toolbar.ViewClicked += ViewCashDesk_Click;
        Toolbar.EditClicked += EditCashDesk_Click;
        Toolbar.RefreshClicked += Refresh_Click;
        Toolbar.ToPDFClicked += ToPDF_Click;
        Toolbar.ToExcelClicked += ToExcel_Click;
        Toolbar.LiveSearchChanged += LiveSearch_TextChanged;
        Toolbar.CancelSearchClicked += CancelSearch_Click;
        Toolbar.ExitClicked += Close_Click;
        await Toolbar.AutoHideUnusedButtonsAsync();
    }

    /// <summary>
    /// نمایش/عدم نمایش دکمه‌های نوار ابزار با توجه به مجوز کاربر.
    /// </summary>
    private void CheckPermissions()
    {
        // Only add, delete, view, edit and Excel export are gated; refresh, PDF export, search and
        // exit stay as the toolbar left them, and view uses the shared view permission rather than
        // a cash-desk one.
        Toolbar.BtnAdd.Visible = PermissionService.Check(Menus.CashDesk_Add);
        Toolbar.BtnDelete.Visible = PermissionService.Check(Menus.CashDesk_Delete);
        Toolbar.BtnView.Visible = PermissionService.Check(Menus.Common_View);
        Toolbar.BtnEdit.Visible = PermissionService.Check(Menus.CashDesk_Edit);
        Toolbar.BtnToExcel.Visible = PermissionService.Check(Menus.Common_ExportExcel);
    }

    /// <summary>
    /// تنظیم ستون‌های گرید.
    /// </summary>
    private void SetupGrid()
    {
        // The ID column is kept in the grid but marked permanently hidden; its width of 0 in the
        // table below also sets Visible to false.
        DataGridViewTotals.PermanentlyHiddenColumns.Add(Names.ID);
        DataGridViewTotals.ShowTotals = false;
        // Existing columns are cleared first, so the loop below builds the full set from the
        // table.
        DataGridViewTotals.Columns.Clear();
        DataGridViewTotals.AutoGenerateColumns = false;
        DataGridViewTotals.AllowUserToAddRows = false;
        DataGridViewTotals.ReadOnly = true;
        DataGridViewTotals.SelectionMode = DataGridViewSelectionMode.FullRowSelect;


        (string Name, string Header, int Width, string Type)[] columns =
        [
            (Names.RowNumber, Titles.RowNumber,50,TypeNames.Int),
            (Names.InsertServerDateTime, CashDeskList.date, 90, TypeNames.String),
            (Names.Code, CashDeskList.code, 170, TypeNames.String),
            (Names.FloatAccount_FloatAccountType_Name, Names.CashDesk_FloatAccountType, 80, TypeNames.String),
            (Names.FloatAccount_Code, CashDeskList.floatAccountCode, 250, TypeNames.String),
            (Names.Name, Names.CashDesk_Name, 100, TypeNames.String),
            (Names.Description, Titles.Description, 300, TypeNames.String),
            (Names.IsActive, Titles.Status, 50, TypeNames.Bool),
            (Names.ID, Names.ID, 0, TypeNames.Long)


        ];

        // Name is used both as the column name and as DataPropertyName, so it must equal a
        // property name of the display object built in RefreshGridAsync, or that column stays
        // empty.
        foreach (var col in columns)
        {
            // IsActive is the only column shown as a checkbox; its width of 50 keeps it visible.
            if (col.Name == Names.IsActive)
            {
                DataGridViewCheckBoxColumn checkBoxColumn = new()
                {
                    Name = col.Name,
                    HeaderText = col.Header,
                    Width = col.Width,
                    DataPropertyName = col.Name,
                    Visible = col.Width > 0
                };
                DataGridViewTotals.Columns.Add(checkBoxColumn);
            }
            else
            {
                DataGridViewTextBoxColumn textBoxColumn = new()
                {
                    Name = col.Name,
                    HeaderText = col.Header,
                    Width = Math.Max(col.Width, 5), // a hidden (0) column at the grid's minimum width
                    DataPropertyName = col.Name,
                    Visible = col.Width > 0
                };
                // Row number, date, float account type and name are centred; all other text
                // columns keep the grid's default right alignment.
                if (col.Name == Names.RowNumber || col.Name == Names.InsertServerDateTime ||
                    col.Name == Names.FloatAccount_FloatAccountType_Name || col.Name == Names.Name)
                {
                    textBoxColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                }

                if (col.Type == TypeNames.DateTime)
                {
                    textBoxColumn.DefaultCellStyle.Format = "yyyy/MM/dd HH:mm";
                }

                DataGridViewTotals.Columns.Add(textBoxColumn);
            }
        }
    }

    private async Task RefreshGridAsync(string searchText = "")
    {
        // The previous load is cancelled before its source is disposed; that run then throws
        // OperationCanceledException at a ThrowIfCancellationRequested and the empty catch
        // swallows it silently.
        _refreshGridCts?.Cancel();
        _refreshGridCts?.Dispose();
        _refreshGridCts = new CancellationTokenSource();
        var cancellationToken = _refreshGridCts.Token;
        if (!IsDisposed)
        {
            // The grid is disabled and emptied until binding ends; while Enabled is false, the PDF
            // and Excel handlers return without exporting.
            DataGridViewTotals.Enabled = false;
            DataGridViewTotals.DataSource = null;
        }

        try
        {
            await using var context = await _dbContextFactory.CreateDbContextAsync(cancellationToken);
            // FloatAccount and its FloatAccountType are loaded eagerly, because the projection
            // below reads them in memory after the query has run.
            var cashDesksQuery = context.CashDesks
                .Include(cd => cd.FloatAccount)
                .ThenInclude(fa => fa.FloatAccountType)
                .AsQueryable();

            // فیلتر جستجو
            if (!string.IsNullOrWhiteSpace(searchText))
            {
                // Null, empty or whitespace text applies no filter. Otherwise Name, Description or
                // Code must contain the text; EF Core turns this into SQL, so case matching
                // follows the database collation.
                cashDesksQuery = cashDesksQuery
                    .Where(cd => cd.Name.Contains(searchText) ||
                                 cd.Description!.Contains(searchText) ||
                                 cd.Code.Contains(searchText));
            }

            cancellationToken.ThrowIfCancellationRequested();

            // دریافت نتایج
            var cashDesks = await cashDesksQuery.OrderBy(cd => cd.Id).ToListAsync(cancellationToken);

            cancellationToken.ThrowIfCancellationRequested();
            if (!IsDisposed)
            {
                // Rows are numbered after ordering by Id, so RowNumber 1 is the lowest Id. The
                // date becomes text here, which is why its column is declared as a string.
                var displayData = new SortableBindingList<object>(cashDesks
                    .Select((cd, i) => new
                    {
                        RowNumber = i + 1,
                        InsertServerDateTime = DateTimeHelper.ToPersianDate(cd.InsertServerDateTime),
                        Code = cd.Code,
                        FloatAccountTypeName = cd.FloatAccount != null ? cd.FloatAccount.FloatAccountType.Name : string.Empty,
                        FloatAccountCode = cd.FloatAccount != null ? cd.FloatAccount.Code : string.Empty,
                        Name = cd.Name,
                        Description = cd.Description,
                        IsActive = cd.IsActive,
                        Id = cd.Id,
                    }).ToList());
                if (!IsDisposed)
                {
                    // Alternating row colours are applied again after each bind, and the selection
                    // is cleared so no row looks selected after a reload.
                    DataGridViewTotals.DataSource = displayData;
                    ThemeManager.SetupAlternatingRows(DataGridViewTotals, CurrentTheme);
                    DataGridViewTotals.ClearSelection();
                }
            }
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            if (!IsDisposed)
            {
                CustomMessageBox.Show(Resources.Errors.CashDesk_LoadList + ex.Message, Resources.Titles.Error,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }

            AppLogger.LogError(ex);
        }
        finally
        {
            if (!IsDisposed)
            {
                // Runs after success, error or cancellation, so the grid is re-enabled whenever
                // the form is still alive.
                DataGridViewTotals.Enabled = true;
            }
        }
    }

    private async Task<string> GenerateNextCodeAsync()
    {
        await using var context = await _dbContextFactory.CreateDbContextAsync();
        // Loads every cash desk and keeps only codes that parse as int, then takes the largest;
        // with none, DefaultIfEmpty gives 0. Codes "00007", "00012" and "A1" give 12.
        var maxCode = (await context.CashDesks.ToListAsync()).Where(b => int.TryParse(b.Code, out _))
            .Select(b => int.Parse(b.Code))
            .DefaultIfEmpty(0).Max();
        int newCode = maxCode + 1;
        // "D5" pads to at least five digits: 13 becomes "00013", an empty table gives "00001", and
        // 100000 stays "100000".
        return newCode.ToString("D5");
    }

    private async Task AddCashDeskAsync()
    {
        // The entity is only built in memory here, stamped with the session's company, branch and
        // user; the grid is reloaded only if the dialog returns OK.
        var newCashDesk = new CashDesks
        {
            Code = await GenerateNextCodeAsync(),
            Name = Resources.CashDesks.NewCashDeskName,
            IsActive = true,
            CompanyId = Current.CompanyId,
            BranchId = Current.BranchId,
            InsertedBy = Current.UserId
        };
        DialogResult result =
            await FormDialogHelper.ShowDialogAsync(new FrmCashDesk(newCashDesk, _dbContextFactory, true, false), this);
        if (result == DialogResult.OK && !IsDisposed)
        {
            await RefreshGridAsync(Toolbar.TxtLiveSearch.Text);
        }
    }

    private async Task ViewCashDeskAsync()
    {
        // With no current row there is nothing to act on, so the method returns without a message.
        if (DataGridViewTotals.CurrentRow == null)
        {
            return;
        }

        var row = DataGridViewTotals.CurrentRow;
        // The Id is read by reflection from the anonymous row object. Names.ID must match the
        // property name exactly, or GetProperty returns null and the null-forgiving access throws;
        // Ids of zero or below are ignored.
        if (row.DataBoundItem is var item && item is not null &&
            item.GetType().GetProperty(Names.ID)!.GetValue(item) is long selectedId && selectedId > 0)
        {
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            // The record is loaded again with its audit users and float account, because the grid
            // row holds only display values.
            var cashDesk = await context.CashDesks
                .Include(cd => cd.InsertedByNavigation)
                .Include(cd => cd.UpdatedByNavigation)
                .Include(cd => cd.FloatAccount)
                .FirstOrDefaultAsync(cd => cd.Id == selectedId);

            // If the record was removed since the last refresh, the query returns null and nothing
            // opens.
            if (cashDesk != null && !IsDisposed)
            {
                // The using disposes the view form once ShowAsync completes.
                using var form = new FrmCashDesk(cashDesk, _dbContextFactory, false, true);
                await form.ShowAsync(this);
            }
        }
    }

    private async Task EditCashDeskAsync()
    {
        if (DataGridViewTotals.CurrentRow == null)
        {
            return;
        }

        var row = DataGridViewTotals.CurrentRow;
        if (row.DataBoundItem is var item && item is not null &&
            item.GetType().GetProperty(Names.ID)!.GetValue(item) is long selectedId && selectedId > 0)
        {
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            var cashDesk = await context.CashDesks
                .Include(cd => cd.InsertedByNavigation)
                .Include(cd => cd.UpdatedByNavigation)
                .Include(cd => cd.FloatAccount)
                .FirstOrDefaultAsync(cd => cd.Id == selectedId);

            if (cashDesk != null)
            {
                // Only an OK result reloads the grid, keeping the current search text.
                DialogResult result =
                    await FormDialogHelper.ShowDialogAsync(new FrmCashDesk(cashDesk, _dbContextFactory, false, false), this);
                if (result == DialogResult.OK && !IsDisposed)
                {
                    await RefreshGridAsync(Toolbar.TxtLiveSearch.Text);
                }
            }
        }
    }

    private async Task DeleteSelectedCashDeskAsync()
    {
        if (_isDeleting)
        {
            return;
        }

        // The flag is set before the row check, so the finally resets it on the early return as
        // well.
        _isDeleting = true;
        try
        {
            if (DataGridViewTotals.CurrentRow == null)
            {
                return;
            }

            var row = DataGridViewTotals.CurrentRow;
            if (row.DataBoundItem is var item && item is not null &&
                item.GetType().GetProperty(Names.ID)!.GetValue(item) is long selectedId && selectedId > 0)
            {
                // This context is handed to DeleteCashDeskAsync, which runs its transaction,
                // re-query and saves on it.
                await using var context = await _dbContextFactory.CreateDbContextAsync();
                var cashDesk = await context.CashDesks
                    .Include(cd => cd.FloatAccount)
                    .FirstOrDefaultAsync(cd => cd.Id == selectedId);

                if (cashDesk != null)
                {
                    await DeleteCashDeskAsync(context, cashDesk);
                }
            }
        }
        finally
        {
            _isDeleting = false;
        }
    }

    private async Task DeleteCashDeskAsync(DBContext context, CashDesks selectedCashDesk)
    {
        // The record is read again inside the transaction; if it no longer exists, an error is
        // shown and the transaction is disposed without a commit.
        await using var transaction = await context.Database.BeginTransactionAsync();
        try
        {
            var cashDesk = await context.CashDesks
                .Include(cd => cd.FloatAccount)
                .FirstOrDefaultAsync(cd => cd.Id == selectedCashDesk.Id);

            if (cashDesk == null)
            {
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(Resources.CashDesks.SelectCashDesk, Resources.Titles.Error,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                return;
            }

            // Only the linked float account is checked: any AccDocDetails row that references it
            // counts as a dependency. A cash desk without a float account has none and goes
            // straight to the hard-delete prompt.
            var (hasDependencies, _) = await CheckDependenciesAsync(context, cashDesk.FloatAccount?.Id);
            if (hasDependencies)
            {
                // Answering No here leaves the data unchanged, and the uncommitted transaction is
                // discarded when it is disposed.
                var dialogResult = CustomMessageBox.Show(Resources.CashDesks.Deactivate,
                    Resources.Titles.Confirmation,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (dialogResult == DialogResult.Yes)
                {
                    cashDesk.IsActive = false;
                    cashDesk.UpdatedBy = Current.UserId;
                    // The cash desk and its float account get the same audit stamp: inactive,
                    // current user, server time and UpdateVersion plus one (for example 3 becomes
                    // 4).
                    cashDesk.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(context);
                    cashDesk.UpdateVersion = cashDesk.UpdateVersion + 1;
                    if (cashDesk.FloatAccount != null)
                    {
                        cashDesk.FloatAccount.IsActive = false;
                        cashDesk.FloatAccount.UpdatedBy = Current.UserId;
                        cashDesk.FloatAccount.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(context);
                        cashDesk.FloatAccount.UpdateVersion =
                            cashDesk.FloatAccount.UpdateVersion + 1;
                    }

                    // The grid is refreshed only after the commit, so it shows the saved state.
                    await context.SaveChangesAsync();
                    await transaction.CommitAsync();
                    if (!IsDisposed)
                    {
                        await RefreshGridAsync(Toolbar.TxtLiveSearch.Text);
                        CustomMessageBox.Show(Resources.CashDesks.DeactivateSaved, Resources.Titles.Info,
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            else
            {
                // MessageBoxDefaultButton.Button2 makes No the default, so pressing Enter does not
                // delete.
                var result = CustomMessageBox.Show(
                    Resources.CashDesks.FirmDelete1 + cashDesk.Name + Resources.CashDesks.FirmDelete2,
                    Resources.CashDesks.FirmDelete,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2);
                if (result == DialogResult.Yes)
                {
                    if (cashDesk.FloatAccount != null)
                    {
                        // The float account is removed in the same SaveChanges as the cash desk,
                        // so both deletions commit together or roll back together.
                        context.FloatAccounts.Remove(cashDesk.FloatAccount);
                    }

                    context.CashDesks.Remove(cashDesk);
                    await context.SaveChangesAsync();
                    await transaction.CommitAsync();

                    if (!IsDisposed)
                    {
                        await RefreshGridAsync(Toolbar.TxtLiveSearch.Text);
                        CustomMessageBox.Show(Resources.CashDesks.FirmDeleteSaved, Resources.Titles.Info,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                    }
                }
            }
        }
        catch (DbUpdateException ex)
        {
            // SaveChanges failed, for example because another table still references the rows; the
            // transaction is rolled back before the user is asked anything.
            await transaction.RollbackAsync();
            // A foreign-key violation is recognised by finding Names.Sql_FK_ViolationMessage in
            // the provider's inner message; any other update error is shown as a plain delete
            // error.
            if (ex.InnerException?.Message.Contains(Names.Sql_FK_ViolationMessage) ?? false)
            {
                var result = CustomMessageBox.Show(Resources.CashDesks.ForeignKeyConstraintError,
                    Resources.Titles.Confirmation,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (result == DialogResult.Yes)
                {
                    // Clearing the tracker drops the pending deletions from the failed save;
                    // without it, the next SaveChanges would try them again.
                    context.ChangeTracker.Clear();
                    var cashDeskToDeactivate = await context.CashDesks
                        .Include(cd => cd.FloatAccount)
                        .FirstOrDefaultAsync(cd => cd.Id == selectedCashDesk.Id);

                    if (cashDeskToDeactivate != null)
                    {
                        cashDeskToDeactivate.IsActive = false;
                        cashDeskToDeactivate.UpdatedBy = Current.UserId;
                        cashDeskToDeactivate.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(context);
                        cashDeskToDeactivate.UpdateVersion = cashDeskToDeactivate.UpdateVersion + 1;
                        if (cashDeskToDeactivate.FloatAccount != null)
                        {
                            cashDeskToDeactivate.FloatAccount.IsActive = false;
                            cashDeskToDeactivate.FloatAccount.UpdatedBy = Current.UserId;
                            cashDeskToDeactivate.FloatAccount.UpdateServerDateTime =
                                DateTimeHelper.GetServerDateTime(context);
                            cashDeskToDeactivate.FloatAccount.UpdateVersion =
                                cashDeskToDeactivate.FloatAccount.UpdateVersion + 1;
                        }

                        // This save runs on its own, after the rollback, and applies the same
                        // deactivation stamp as the dependency path above.
                        await context.SaveChangesAsync();
                        if (!IsDisposed)
                        {
                            await RefreshGridAsync(Toolbar.TxtLiveSearch.Text);
                            CustomMessageBox.Show(Resources.CashDesks.DeactivateSaved, Resources.Titles.Info,
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
            }
            else
            {
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(
                        Resources.CashDesks.Error_Delete_CashDesk +
                        (ex.InnerException?.Message ?? ex.Message),
                        Resources.Titles.Error,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            // Logged whether or not the user chose to deactivate.
            AppLogger.LogError(ex);
        }
        catch (Exception ex)
        {
            // Any other error also rolls back, so nothing from this attempt stays in the database.
            await transaction.RollbackAsync();
            if (!IsDisposed)
            {
                CustomMessageBox.Show(Resources.CashDesks.Error_Delete_CashDesk + ex.Message,
                    Resources.Titles.Error,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            AppLogger.LogError(ex);
        }
    }

    /// <summary>
    /// A null, zero or negative id returns (false, false) without a query; the caller uses only the
    /// first value.
    /// </summary>
    private static async Task<(bool HasDependencies, bool IsForeignKeyViolation)>
        CheckDependenciesAsync(DBContext context, long? floatAccountId)
    {
        if (floatAccountId != null && floatAccountId > 0)
        {
            // AnyAsync stops at the first matching detail row.
            var hasDependencies = await context.AccDocDetails
                .AnyAsync(adt => adt.FloatAccountId.HasValue &&
                                 adt.FloatAccountId.Value == floatAccountId.Value);
            return (hasDependencies, hasDependencies);
        }

        return (false, false);
    }

    private async Task LiveSearchAsync()
    {
        // Ignores the TextChanged raised when RefreshAsync or CancelSearchAsync clear the box.
        if (_isLoading)
        {
            return;
        }

        // Typing "abc" quickly calls this three times; the first two waits are cancelled within
        // 300 ms, and only the last refreshes, using the box text read after its wait.
        _searchCts?.Cancel();
        _searchCts?.Dispose();
        _searchCts = new CancellationTokenSource();
        var searchCancellationToken = _searchCts.Token;
        try
        {
            await Task.Delay(300, searchCancellationToken);
            searchCancellationToken.ThrowIfCancellationRequested();

            await RefreshGridAsync(Toolbar.TxtLiveSearch.Text);
        }
        catch (OperationCanceledException)
        {
            // نادیده گرفتن خطای لغو
        }
    }

    private async Task RefreshAsync()
    {
        // The flag covers only the programmatic clear, and the finally resets it even if setting
        // Text throws; the unfiltered reload follows.
        _isLoading = true;
        try
        {
            Toolbar.TxtLiveSearch.Text = string.Empty;
        }
        finally
        {
            _isLoading = false;
        }

        await RefreshGridAsync(string.Empty);
    }

    private async Task CancelSearchAsync()
    {
        // Does the same as RefreshAsync: clears the box without triggering the debounced search,
        // then reloads every row.
        _isLoading = true;
        try
        {
            Toolbar.TxtLiveSearch.Text = string.Empty;
        }
        finally
        {
            _isLoading = false;
        }

        await RefreshGridAsync(string.Empty);
    }

    private void AddCashDesk_Click(object? sender, EventArgs e)
    {
        // Each toolbar handler hands its async work to RunSafe instead of awaiting it in the event
        // handler.
        EventHandlerExtensions.RunSafe(() => AddCashDeskAsync());
    }

    private void DeleteCashDesk_Click(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => DeleteSelectedCashDeskAsync());
    }

    private void ViewCashDesk_Click(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => ViewCashDeskAsync());
    }

    private void EditCashDesk_Click(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => EditCashDeskAsync());
    }

    private void Refresh_Click(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => RefreshAsync());
    }

    private void LiveSearch_TextChanged(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => LiveSearchAsync());
    }

    private void CancelSearch_Click(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => CancelSearchAsync());
    }

    private void ToPDF_Click(object? sender, EventArgs e)
    {
        // The grid is disabled while a load runs, so an export clicked during a refresh does
        // nothing.
        if (!DataGridViewTotals.Enabled)
        {
            return;
        }

        try
        {
            QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Professional;
            QuestPdfExportHelper.ExportToPdf(DataGridViewTotals, Resources.CashDesks.CashDeskListTitle,
                true);
        }
        catch (Exception ex)
        {
            CustomMessageBox.Show(Resources.Errors.PdfExport + ex.Message);
        }
    }

    private void ToExcel_Click(object? sender, EventArgs e)
    {
        if (!DataGridViewTotals.Enabled)
        {
            return;
        }

        try
        {
            // With AllowUserToAddRows off, the row count equals the number of data rows, so zero
            // means the list is empty.
            if (DataGridViewTotals.Rows.Count == 0)
            {
                CustomMessageBox.Show(Resources.Messages.ExcelExportNoData, Resources.Titles.Warning,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            // Slashes are removed from the current date text, so "yyyy/MM/dd" becomes "yyyyMMdd",
            // and the list title is appended; the same base name is used for the file and the
            // sheet.
            var fileName = DateTimeHelper.GetCurrentPersianDate().Replace("/", "").Trim() +
                           Resources.CashDesks.CashDeskListTitle;
            ExcelExportHelper.ExportToExcel(DataGridViewTotals, fileName + ".xlsx", fileName);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
            CustomMessageBox.Show(Resources.Errors.ExcelExport + ex.Message,
                Resources.Titles.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void Close_Click(object? sender, EventArgs e)
    {
        // Close raises OnFormClosing, which cancels any pending search or load.
        Close();
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        try
        {
            // Both sources are cancelled, disposed and set to null, so a pending debounce or load
            // stops and the ?. calls elsewhere skip the old sources.
            _refreshGridCts?.Cancel();
            _refreshGridCts?.Dispose();
            _refreshGridCts = null;
            _searchCts?.Cancel();
            _searchCts?.Dispose();
            _searchCts = null;
        }
        catch
        {
        }

        // The empty catch above ignores cancellation errors, so the base closing logic always
        // runs.
        base.OnFormClosing(e);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Disposes designer components, if any, before the base form disposes its controls.
            components?.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout only: it creates the grid and toolbar, sets their right-to-left styling and
    /// sizes, and subscribes no events.
    /// </summary>
    private void InitializeComponent()
    {
        DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
        this.DataGridViewTotals = new Belvivex.App.Controls.DataGridViewTotals();
        this.Toolbar = new Belvivex.App.Controls.BaseToolbar();
        ((System.ComponentModel.ISupportInitialize)(this.DataGridViewTotals)).BeginInit();
        this.SuspendLayout();
        // 
        // DataGridViewTotals
        // 
        this.DataGridViewTotals.AllowUserToAddRows = false;
        this.DataGridViewTotals.AllowUserToOrderColumns = true;
        this.DataGridViewTotals.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.DataGridViewTotals.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(179)))), ((int)(((byte)(201)))));
        this.DataGridViewTotals.BorderStyle = System.Windows.Forms.BorderStyle.None;
        dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(81)))), ((int)(((byte)(90)))));
        dataGridViewCellStyle1.Font = new System.Drawing.Font("B Nazanin", 10F, System.Drawing.FontStyle.Bold);
        dataGridViewCellStyle1.ForeColor = System.Drawing.Color.White;
        dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        this.DataGridViewTotals.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
        this.DataGridViewTotals.ColumnHeadersHeight = 32;
        this.DataGridViewTotals.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
        dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(240)))), ((int)(((byte)(242)))));
        dataGridViewCellStyle2.Font = new System.Drawing.Font("B Nazanin", 9.2F);
        dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(46)))), ((int)(((byte)(53)))));
        dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.SteelBlue;
        dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.White;
        dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
        this.DataGridViewTotals.DefaultCellStyle = dataGridViewCellStyle2;
        this.DataGridViewTotals.EnableHeadersVisualStyles = false;
        this.DataGridViewTotals.Font = new System.Drawing.Font("B Nazanin", 9.2F);
        this.DataGridViewTotals.Location = new System.Drawing.Point(0, 34);
        this.DataGridViewTotals.Name = "DataGridViewTotals";
        this.DataGridViewTotals.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
        dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(81)))), ((int)(((byte)(90)))));
        dataGridViewCellStyle3.Font = new System.Drawing.Font("B Nazanin", 9.2F);
        dataGridViewCellStyle3.ForeColor = System.Drawing.Color.White;
        dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        this.DataGridViewTotals.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
        this.DataGridViewTotals.RowHeadersWidth = 20;
        this.DataGridViewTotals.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
        this.DataGridViewTotals.Size = new System.Drawing.Size(884, 428);
        this.DataGridViewTotals.TabIndex = 13;
        this.DataGridViewTotals.TotalRowBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(168)))), ((int)(((byte)(177)))));
        this.DataGridViewTotals.TotalRowFont = new System.Drawing.Font("B Nazanin", 9.2F);
        this.DataGridViewTotals.TotalRowForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(46)))), ((int)(((byte)(53)))));
        this.DataGridViewTotals.TotalRowHeight = 25;
        // 
        // Toolbar
        // 
        this.Toolbar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.Toolbar.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this.Toolbar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(240)))), ((int)(((byte)(242)))));
        this.Toolbar.Font = new System.Drawing.Font("B Nazanin", 9.2F);
        this.Toolbar.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(46)))), ((int)(((byte)(53)))));
        this.Toolbar.Location = new System.Drawing.Point(0, 1);
        this.Toolbar.Margin = new System.Windows.Forms.Padding(0);
        this.Toolbar.MinimumSize = new System.Drawing.Size(500, 30);
        this.Toolbar.Name = "Toolbar";
        this.Toolbar.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.Toolbar.Size = new System.Drawing.Size(884, 30);
        this.Toolbar.TabIndex = 15;
        // 
        // FrmCashDeskList
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.ClientSize = new System.Drawing.Size(884, 461);
        this.Controls.Add(this.Toolbar);
        this.Controls.Add(this.DataGridViewTotals);
        this.MinimumFormSize = new System.Drawing.Size(900, 500);
        this.MinimumSize = new System.Drawing.Size(900, 500);
        this.Name = "FrmCashDeskList";
        this.Text = "لیست صندوق‌ها";
        ((System.ComponentModel.ISupportInitialize)(this.DataGridViewTotals)).EndInit();
        this.ResumeLayout(false);

    }
}
