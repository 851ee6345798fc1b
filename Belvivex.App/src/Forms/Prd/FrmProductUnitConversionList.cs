/*
 * Shows product unit conversion records in a read-only grid, filtered by an optional chosen
 * product and a delayed quick-search text, and opens add, view, edit and delete flows from a
 * toolbar whose buttons are shown according to permission checks. Toolbar and filter events start
 * async work through EventHandlerExtensions.RunSafe, and every path that changes the list ends in
 * RefreshDataAsync, which queries a fresh DBContext from the factory and binds a projected list to
 * the grid. The product filter lives in _selectedProductId and the text filter in the toolbar box,
 * and several refreshes pass both. Two CancellationTokenSource fields let a newer search or
 * keystroke cancel the one before it, and closing the form cancels both.
 */
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using QuestPDF.Fluent;
using QuestPDF.Infrastructure;
using static Belvivex.App.Dtos.Session;

namespace Belvivex.App.Forms.Prd
{
    /// <summary>
    /// List form for product unit conversions; each database operation opens its own short-lived
    /// context from the injected factory instead of holding one for the form's lifetime.
    /// </summary>
    public class FrmProductUnitConversionList : BaseForm
    {
        /// <summary>
        /// Product filter carried into live search, edit, cancel-search and clear-filter refreshes;
        /// null means no product restriction.
        /// </summary>
        private long? _selectedProductId;
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// Owned by RefreshDataAsync: each call cancels and replaces it, so an older query still
        /// running stops at its next cancellation check and leaves the grid to the newest call.
        /// </summary>
        private CancellationTokenSource? searchCts = null;
        /// <summary>
        /// Owned by LiveSearchAsync for the typing delay; replaced on every keystroke so only the
        /// last pending delay can finish.
        /// </summary>
        private CancellationTokenSource? liveSearchCts = null;
        /// <summary>
        /// Raised while the search box is cleared by code, so LiveSearchAsync returns early if that
        /// change raises LiveSearchChanged, and only the explicit refresh that follows runs.
        /// </summary>
        private bool _isSearching = false;

        private System.ComponentModel.IContainer? components = null;
        private DataGridViewTotals DataGridView1;
        private Panel panel_ProductFilter;
        private TextBox txt_Product;
        private Button btn_SelectProduct;
        private Button btn_ClearFilter;
        private ToolTip toolTip1;
        private Panel panel_Top;
        private BaseToolbar ToolbarControl1;

        public FrmProductUnitConversionList(IDbContextFactory<DBContext> dbContextFactory)
        {
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            // Toolbar wiring and permission setup run inside RunWithHiddenLoading, while the grid
            // setup and first data load wait for the Load event.
            ControlExtensions.RunWithHiddenLoading(this, async () => await InitializeFormAsync());
            this.Load += FrmProductUnitConversionList_Load;
        }

        private void FrmProductUnitConversionList_Load(object? sender, EventArgs e)
        {
            try
            {
                // Columns must exist, with their DataPropertyName set, before RefreshDataAsync
                // assigns a DataSource; otherwise AutoGenerateColumns would not yet be off and the
                // binding would have no columns to fill.
                ConfigureDataGridView();
                // The refresh is not awaited; RunSafe handles its failures, and this catch only
                // sees errors thrown by the synchronous grid setup.
                _ = EventHandlerExtensions.RunSafe(async () => await RefreshDataAsync());
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed) CustomMessageBox.Show(CustomMessages.DataLoadError + ex.Message, CustomMessages.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Handlers are attached before ConfigureToolbar, and the permission checks run after
        /// AutoHideUnusedButtonsAsync, so they set the final visibility of the six buttons they
        /// cover.
        /// </summary>
        private async Task InitializeFormAsync()
        {
            await InitializeToolbarAsync();
            ConfigureToolbar();
        }

        /// <summary>
        /// Subscribes every toolbar event used by this form, then lets the toolbar hide the buttons
        /// that no handler uses.
        /// </summary>
        private async Task InitializeToolbarAsync()
        {
            ToolbarControl1.AddClicked += ToolbarControl1_AddClicked;
            ToolbarControl1.DeleteClicked += ToolbarControl1_DeleteClicked;
            ToolbarControl1.ViewClicked += ToolbarControl1_ViewClicked;
            ToolbarControl1.EditClicked += ToolbarControl1_EditClicked;
            ToolbarControl1.RefreshClicked += ToolbarControl1_RefreshClicked;
            ToolbarControl1.ToPDFClicked += ToolbarControl1_ToPDFClicked;
            ToolbarControl1.ToExcelClicked += ToolbarControl1_ToExcelClicked;
            ToolbarControl1.LiveSearchChanged += ToolbarControl1_LiveSearchChanged;
            ToolbarControl1.CancelSearchClicked += ToolbarControl1_CancelSearchClicked;
            ToolbarControl1.ExitClicked += ToolbarControl1_ExitClicked;
            await ToolbarControl1.AutoHideUnusedButtonsAsync();
        }

        /// <summary>
        /// Replaces any designer columns with a fixed set bound by name to the anonymous row
        /// properties built in RefreshDataAsync; Id and ProductId stay in the data but are kept
        /// hidden.
        /// </summary>
        private void ConfigureDataGridView()
        {
            DataGridView1.PermanentlyHiddenColumns.Add("Id");
            DataGridView1.PermanentlyHiddenColumns.Add("ProductId");
            DataGridView1.ShowTotals = false;

            // Clear existing columns (Designer.cs may have created some columns)
            DataGridView1.Columns.Clear();

            // With auto generation off, only the columns added below appear, even though the bound
            // rows carry more fields than are shown.
            DataGridView1.AutoGenerateColumns = false;
            DataGridView1.AllowUserToAddRows = false;
            DataGridView1.ReadOnly = true;
            DataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // A Width of 0 marks a column as hidden; Id and ProductId use it so their values stay
            // readable from each row without being shown.
            var columnsConfig = new[]
            {
                new { Name = "AutoId", Header = CustomColumns.RowNumber, Width = 50, Type = typeof(int) },
                new { Name = "InsertServerDateTime", Header = CustomColumns.RegDate, Width = 90, Type = typeof(string) },
                new { Name = "ProductName", Header = CustomColumns.ProductName, Width = 200, Type = typeof(string) },
                new { Name = "UnitName", Header = CustomColumns.UnitName, Width = 150, Type = typeof(string) },
                new { Name = "Code", Header = CustomColumns.Code, Width = 120, Type = typeof(long) },
                new { Name = "ConversionRate", Header = CustomColumns.ConversionRate, Width = 120, Type = typeof(decimal) },
                new { Name = "Description", Header = CustomColumns.Description, Width = 250, Type = typeof(string) },
                new { Name = "IsActive", Header = CustomColumns.Active, Width = 60, Type = typeof(bool) },
                new { Name = "Id", Header = "Id", Width = 0, Type = typeof(long) },
                new { Name = "ProductId", Header = "ProductId", Width = 0, Type = typeof(long) }
            };

            foreach (var col in columnsConfig)
            {
                // IsActive needs a checkbox column to render its bool; it skips the text-column
                // formatting below.
                if (col.Name == "IsActive")
                {
                    DataGridView1.Columns.Add(new DataGridViewCheckBoxColumn
                    {
                        Name = col.Name,
                        HeaderText = col.Header,
                        Width = col.Width,
                        DataPropertyName = col.Name,
                        Visible = col.Width > 0
                    });
                    continue;
                }

                // Id with Width 0 becomes a 5-pixel column with Visible false, so it is never
                // drawn.
                var dgvColumn = new DataGridViewTextBoxColumn
                {
                    Name = col.Name,
                    HeaderText = col.Header,
                    Width = Math.Max(col.Width, 5), // a hidden (0) column at the grid's minimum width
                    DataPropertyName = col.Name,
                    Visible = col.Width > 0
                };

                // Only ConversionRate is decimal, so a rate of 2.5 shows as 2.50.
                if (col.Type == typeof(decimal))
                {
                    dgvColumn.DefaultCellStyle.Format = "N2";
                }

                if (col.Name == "AutoId" ||
                    col.Name == "InsertServerDateTime" ||
                    col.Name == "Code" ||
                    col.Name == "ConversionRate")
                {
                    dgvColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                }

                DataGridView1.Columns.Add(dgvColumn);
            }
        }

        /// <summary>
        /// Rebuilds the grid from the database. A null searchText means use the toolbar text, and a
        /// null productId means no product filter. The grid is disabled and emptied while loading,
        /// which also makes the export handlers return early until the load ends.
        /// </summary>
        private async Task RefreshDataAsync(string? searchText = null, long? productId = null)
        {
            // Cancelling the previous source makes an older call still awaiting ToListAsync throw
            // OperationCanceledException, which is swallowed below.
            searchCts?.Cancel();
            searchCts?.Dispose();
            searchCts = new CancellationTokenSource();
            var cancellationToken = searchCts.Token;

            // Only null falls back to the toolbar text; an empty string passed by a caller is kept
            // and later skips the text filter.
            if (searchText == null) searchText = ToolbarControl1.TxtLiveSearch.Text;

            if (!this.IsDisposed)
            {
                DataGridView1.Enabled = false;
                DataGridView1.DataSource = null;
            }

            try
            {
                // A new context per refresh, disposed when the method exits, so tracked entities
                // are not reused between loads.
                await using var db = await _dbContextFactory.CreateDbContextAsync(cancellationToken);

                // Product and Unit are included because the projection below reads their Name and
                // Id after the query has run.
                var query = db.ProductUnitConversions
                    .Include(c => c.Product)
                    .Include(c => c.Unit)
                    .AsQueryable();

                if (productId.HasValue)
                {
                    // The product filter and the text filter combine as AND: product 12 with text
                    // "box" keeps only rows of product 12 that match "box" somewhere.
                    query = query.Where(c => c.ProductId == productId.Value);
                }

                // Quick Search Filter
                if (!string.IsNullOrWhiteSpace(searchText))
                {
                    // Filtering runs in the database and matches the text anywhere within product
                    // name, product code, unit name or description.
                    query = query.Where(c =>
                        c.Product.Name.Contains(searchText) ||
                        c.Product.Code.Contains(searchText) ||
                        c.Unit.Name.Contains(searchText) ||
                        c.Description.Contains(searchText));
                }

                cancellationToken.ThrowIfCancellationRequested();
                // Rows come back in SortIndex order, the same order AddNewEntityAsync extends with
                // max + 1.
                var entityList = await query.OrderBy(x => x.SortIndex).ToListAsync(cancellationToken);

                // Checked again after the await, so a result that arrives after a newer refresh
                // has started is dropped and never bound.
                cancellationToken.ThrowIfCancellationRequested();
                if (!this.IsDisposed)
                {
                    // AutoId is the position in this result, not a stored value: the first sorted
                    // row gets index 0 and shows 1. The date is converted for display here, after
                    // the query.
                    var gridList = entityList.Select((c, index) => new
                    {
                        AutoId = index + 1,
                        InsertServerDateTime = c.InsertServerDateTime.ToPersianDate(),
                        ProductName = c.Product.Name,
                        UnitName = c.Unit.Name,
                        c.Code,
                        c.ConversionRate,
                        c.Description,
                        c.IsActive,
                        c.Id,
                        ProductId = c.Product.Id
                    }).ToList();

                    if (!this.IsDisposed)
                    {
                        // SortableBindingList lets the grid sort by column header clicks; it is
                        // built on the projected rows.
                        DataGridView1.DataSource = new SortableBindingList<object>(gridList);

                        // Alternating row colours are applied after each bind to match the current
                        // theme.
                        ThemeManager.SetupAlternatingRows(DataGridView1, CurrentTheme);
                        DataGridView1.ClearSelection();
                    }
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                if (!this.IsDisposed) CustomMessageBox.Show(CustomMessages.DataLoadError + ex.Message, CustomMessages.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                AppLogger.LogError(ex);
            }
            finally
            {
                // Runs on success, cancellation or error, so a failed or cancelled load does not
                // leave the grid disabled.
                if (!this.IsDisposed) DataGridView1.Enabled = true;
            }
        }

        /// <summary>
        /// Loads all products into a selector that shows "Code - Name" for each one and is keyed by
        /// Id.
        /// </summary>
        private async Task SelectProductAsync()
        {
            await using var db = await _dbContextFactory.CreateDbContextAsync();
            var productsList = await db.Products.ToListAsync();

            var selector = new FrmSelector<Products>(
                productsList,
                "انتخاب محصول",
                p => p.Code + " - " + p.Name,
                p => p.Id.ToString());

            if (await FormDialogHelper.ShowDialogAsync(selector, this) == DialogResult.OK && selector.SelectedItem != null)
            {
                var selected = selector.SelectedItem;
                // The chosen Id is stored first so later refreshes, such as live search and edit,
                // keep using this product filter.
                _selectedProductId = selected.Id;
                await RefreshDataAsync(ToolbarControl1.TxtLiveSearch.Text, _selectedProductId);
                txt_Product.Text = selected.Name;
            }
            else
            {
                // A cancelled or empty choice refreshes with the current text and no product
                // filter.
                await RefreshDataAsync(ToolbarControl1.TxtLiveSearch.Text, null);
            }
        }

        /// <summary>
        /// Builds a new record stamped with the session's company, branch and user and the server
        /// time, then shows it in the editor form; the list reloads only when that form returns OK.
        /// </summary>
        private async Task AddNewEntityAsync()
        {
            await using var db = await _dbContextFactory.CreateDbContextAsync();

            var entity = new ProductUnitConversions
            {
                CompanyId = Session.Current.CompanyId,
                BranchId = Session.Current.BranchId,
                InsertedBy = Session.Current.UserId,
                InsertServerDateTime = DateTimeHelper.GetServerDateTime(db),
            };

            // SortIndex continues the current maximum: with a highest value of 7 the new record
            // gets 8, and an empty table starts at 1.
            if (await db.ProductUnitConversions.AnyAsync())
            {
                var maxOrder = await db.ProductUnitConversions.MaxAsync(x => x.SortIndex);
                entity.SortIndex = maxOrder + 1;
            }
            else
            {
                entity.SortIndex = 1;
            }
            entity.IsActive = true;

            // The two trailing flags are the only difference between the add, view and edit calls
            // to FrmProductUnitConversion.
            using var frmProductUnitConversion = new FrmProductUnitConversion(entity, _dbContextFactory, true, false);
            if (await FormDialogHelper.ShowDialogAsync(frmProductUnitConversion, this) == DialogResult.OK)
            {
                if (!this.IsDisposed) await RefreshDataAsync();
            }
        }

        /// <summary>
        /// Reads the Id of the selected row, reloads the full entity with its inserted-by and
        /// updated-by users, and shows it in the editor form opened with the view flags.
        /// </summary>
        private async Task ViewEntityAsync()
        {
            if (DataGridView1.CurrentRow == null || DataGridView1.CurrentRow.DataBoundItem == null) return;
            var item = DataGridView1.CurrentRow.DataBoundItem;
            // The bound item is the anonymous row type from RefreshDataAsync, so Id is read by
            // reflection; its property is a long, so the unboxing cast matches.
            long id = (long)item.GetType().GetProperty("Id")!.GetValue(item)!;
            // Ids of 0 or below are treated as no record, and nothing opens.
            if (id <= 0) return;

            await using var db = await _dbContextFactory.CreateDbContextAsync();
            var entity = await db.ProductUnitConversions
                .Include(c => c.InsertedByNavigation)
                .Include(c => c.UpdatedByNavigation)
                .FirstOrDefaultAsync(c => c.Id == id);
            if (entity != null && !this.IsDisposed)
            {
                using var frmProductUnitConversion = new FrmProductUnitConversion(entity, _dbContextFactory, false, true);
                await frmProductUnitConversion.ShowAsync(this);
            }
        }

        /// <summary>
        /// Same lookup as ViewEntityAsync, but opens the form as a dialog and reloads on OK with
        /// both the current text and the product filter.
        /// </summary>
        private async Task EditEntityAsync()
        {
            if (DataGridView1.CurrentRow == null || DataGridView1.CurrentRow.DataBoundItem == null) return;
            var item = DataGridView1.CurrentRow.DataBoundItem;
            long id = (long)item.GetType().GetProperty("Id")!.GetValue(item)!;
            if (id <= 0) return;

            await using var db = await _dbContextFactory.CreateDbContextAsync();
            var entity = await db.ProductUnitConversions
                .Include(c => c.InsertedByNavigation)
                .Include(c => c.UpdatedByNavigation)
                .FirstOrDefaultAsync(c => c.Id == id);

            if (entity != null)
            {
                using var frmProductUnitConversion = new FrmProductUnitConversion(entity, _dbContextFactory, false, false);
                if (await FormDialogHelper.ShowDialogAsync(frmProductUnitConversion, this) == DialogResult.OK)
                {
                    if (!this.IsDisposed) await RefreshDataAsync(ToolbarControl1.TxtLiveSearch.Text, _selectedProductId);
                }
            }
        }

        /// <summary>
        /// Deletes the selected record after a confirmation that shows its Code cell, unless its
        /// UnitId already appears in any of the five detail tables checked below.
        /// </summary>
        private async Task DeleteEntityAsync()
        {
            if (DataGridView1.CurrentRow == null || DataGridView1.CurrentRow.DataBoundItem == null) return;
            var item = DataGridView1.CurrentRow.DataBoundItem;
            // Reads Id as a nullable long so that a missing value makes the method return quietly
            // instead of throwing on the cast.
            long? id = (long?)item.GetType().GetProperty("Id")!.GetValue(item, null);
            if (!id.HasValue || id.Value <= 0) return;

            await using var db = await _dbContextFactory.CreateDbContextAsync();
            // The entity is loaded into the same context that later removes it, so Remove acts on
            // a tracked instance.
            var entity = await db.ProductUnitConversions.FirstOrDefaultAsync(c => c.Id == id.Value);
            if (entity == null) return;

            string name = DataGridView1.CurrentRow.Cells["Code"].Value?.ToString() ?? "";

            if (CustomMessageBox.Show($"آیا مطمئن به حذف رکورد '{name}' هستید؟", "حذف", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes) return;

            try
            {
                // The check is by UnitId, not by the conversion's own Id, so any detail line that
                // uses the same unit blocks the delete.
                if (await db.OrderDetails.AnyAsync(x => x.UnitId == entity.UnitId) ||
                    await db.InvoiceDetails.AnyAsync(x => x.UnitId == entity.UnitId) ||
                    await db.StockDocDetails.AnyAsync(x => x.UnitId == entity.UnitId) ||
                    await db.InventoryShiftDetails.AnyAsync(x => x.UnitId == entity.UnitId) ||
                    await db.InventoryCountDetails.AnyAsync(x => x.UnitId == entity.UnitId))
                {
                    if (!this.IsDisposed) CustomMessageBox.Show("این رکورد قبلا در سایر قسمت‌ها استفاده شده است و امکان حذف آن وجود ندارد.", CustomMessages.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // Only reached when none of the five detail tables use the unit;
                    // SaveChangesAsync can still fail on other references, which the
                    // DbUpdateException branch reports.
                    db.ProductUnitConversions.Remove(entity);
                    await db.SaveChangesAsync();

                    if (!this.IsDisposed) CustomMessageBox.Show("حذف با موفقیت انجام شد.", CustomMessages.InfoCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    if (!this.IsDisposed) await RefreshDataAsync();
                }
            }
            catch (DbUpdateException ex)
            {
                // Shows the inner exception's message, which holds the database's own error text,
                // and logs the full exception.
                if (!this.IsDisposed) CustomMessageBox.Show($"امکان حذف وجود ندارد:\nاین آیتم در جدول‌های دیگر استفاده شده است.\n{ex.InnerException?.Message}", CustomMessages.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                AppLogger.LogError(ex);
            }
            catch (Exception ex)
            {
                if (!this.IsDisposed) CustomMessageBox.Show($"خطا در حذف:\n{ex.Message}", CustomMessages.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                AppLogger.LogError(ex);
            }
        }

        /// <summary>
        /// Waits 300 ms after a keystroke before refreshing; each new keystroke cancels the pending
        /// wait, so typing three characters within 300 ms ends in a single refresh.
        /// </summary>
        private async Task LiveSearchAsync()
        {
            // Returns while the form itself is clearing the search box, so that change does not
            // start a second delayed refresh.
            if (_isSearching) return;

            liveSearchCts?.Cancel();
            liveSearchCts?.Dispose();
            liveSearchCts = new CancellationTokenSource();
            var token = liveSearchCts.Token;

            try
            {
                await Task.Delay(300, token);
                token.ThrowIfCancellationRequested();

                // Reads the box text again after the delay, so the search uses what was typed
                // last.
                await RefreshDataAsync(ToolbarControl1.TxtLiveSearch.Text, _selectedProductId);
            }
            catch (OperationCanceledException) { }
        }

        /// <summary>
        /// Clears only the search text; the product filter stays and is passed into the refresh.
        /// </summary>
        private async Task CancelSearchAsync()
        {
            _isSearching = true;
            try
            {
                ToolbarControl1.TxtLiveSearch.Text = string.Empty;
            }
            finally
            {
                _isSearching = false;
            }
            await RefreshDataAsync(ToolbarControl1.TxtLiveSearch.Text, _selectedProductId);
        }

        /// <summary>
        /// Clears both the search text and the product filter, then reloads the whole list.
        /// </summary>
        private async Task ResetAndRefreshAsync()
        {
            // Set before the box is cleared and reset in finally, so a live search is never
            // blocked after an exception here.
            _isSearching = true;
            try
            {
                ToolbarControl1.TxtLiveSearch.Text = string.Empty;
                _selectedProductId = null;
                txt_Product.Text = string.Empty;
            }
            finally
            {
                _isSearching = false;
            }
            await RefreshDataAsync(ToolbarControl1.TxtLiveSearch.Text, _selectedProductId);
        }

        /// <summary>
        /// Every handler below starts its async work through RunSafe without awaiting it, so the UI
        /// thread is released at once.
        /// </summary>
        private void ToolbarControl1_LiveSearchChanged(object? sender, EventArgs e)
        {
            _ = EventHandlerExtensions.RunSafe(async () => await LiveSearchAsync());
        }

        private void ToolbarControl1_CancelSearchClicked(object? sender, EventArgs e)
        {
            _ = EventHandlerExtensions.RunSafe(async () => await CancelSearchAsync());
        }

        /// <summary>
        /// Wired to btn_SelectProduct's click in InitializeComponent.
        /// </summary>
        private void BtnSearch_Click(object? sender, EventArgs e)
        {
            _ = EventHandlerExtensions.RunSafe(async () => await SelectProductAsync());
        }

        private void ToolbarControl1_AddClicked(object? sender, EventArgs e)
        {
            _ = EventHandlerExtensions.RunSafe(async () => await AddNewEntityAsync());
        }

        private void ToolbarControl1_DeleteClicked(object? sender, EventArgs e)
        {
            _ = EventHandlerExtensions.RunSafe(async () => await DeleteEntityAsync());
        }

        private void ToolbarControl1_ViewClicked(object? sender, EventArgs e)
        {
            _ = EventHandlerExtensions.RunSafe(async () => await ViewEntityAsync());
        }

        private void ToolbarControl1_EditClicked(object? sender, EventArgs e)
        {
            _ = EventHandlerExtensions.RunSafe(async () => await EditEntityAsync());
        }

        private void ToolbarControl1_ExitClicked(object? sender, EventArgs e)
        {
            this.Close();
        }

        private void ToolbarControl1_RefreshClicked(object? sender, EventArgs e)
        {
            _ = EventHandlerExtensions.RunSafe(async () => await ResetAndRefreshAsync());
        }

        /// <summary>
        /// Exports what the grid currently shows; it returns while RefreshDataAsync has the grid
        /// disabled.
        /// </summary>
        private void ToolbarControl1_ToExcelClicked(object? sender, EventArgs e)
        {
            if (!DataGridView1.Enabled) return;
            try
            {
                if (DataGridView1.Rows.Count == 0)
                {
                    CustomMessageBox.Show(CustomMessages.NoDataPleaseMessage, CustomMessages.WarningCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Slashes in the date are replaced with dashes, because a slash cannot appear in a
                // file name.
                var currentDate = DateTimeHelper.GetCurrentPersianDate().Replace("/", "-").Trim();
                var fileName = currentDate + "_لیست واحد های تبدیل محصول";

                Belvivex.App.Utilities.DataGridViewExport.ExcelExportHelper.ExportToExcel(DataGridView1, fileName + ".xlsx", fileName);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed) CustomMessageBox.Show(CustomMessages.DataSendError + ex.Message, CustomMessages.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ToolbarControl1_ToPDFClicked(object? sender, EventArgs e)
        {
            if (!DataGridView1.Enabled) return;
            try
            {
                // QuestPDF needs a license type set before it generates a document, so it is set
                // just before each export.
                QuestPDF.Settings.License = LicenseType.Community; // using QuestPDF.Infrastructure;
                QuestPdfExportHelper.ExportToPdf(DataGridView1, CustomMessages.ReportDefaultDescriptionLine1, isLandscape: true);
            }
            catch (Exception ex)
            {
                if (!IsDisposed) CustomMessageBox.Show(CustomMessages.OperationFailedMessage + ex.Message);
            }
        }

        /// <summary>
        /// Drops the product filter but keeps the search text, then reloads.
        /// </summary>
        private void BtnClearFilter_Click(object? sender, EventArgs e)
        {
            txt_Product.Text = string.Empty;
            _selectedProductId = null;
            _ = EventHandlerExtensions.RunSafe(async () => await RefreshDataAsync(ToolbarControl1.TxtLiveSearch.Text, _selectedProductId));
        }

        /// <summary>
        /// Shows each of these six buttons only when the session passes the matching permission
        /// code.
        /// </summary>
        private void ConfigureToolbar()
        {
            ToolbarControl1.BtnAdd.Visible = PermissionService.Check("Prd19");
            ToolbarControl1.BtnDelete.Visible = PermissionService.Check("Prd20");
            ToolbarControl1.BtnView.Visible = PermissionService.Check("Prd21");
            ToolbarControl1.BtnEdit.Visible = PermissionService.Check("Prd26");
            ToolbarControl1.BtnToExcel.Visible = PermissionService.Check("Prd31");
            ToolbarControl1.BtnToPDF.Visible = PermissionService.Check("Prd32");
        }

        /// <summary>
        /// Cancels any pending typing delay and running query so they stop instead of touching
        /// controls while the form closes; errors here are ignored so closing always continues.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                searchCts?.Cancel();
                searchCts?.Dispose();
                searchCts = null;

                liveSearchCts?.Cancel();
                liveSearchCts?.Dispose();
                liveSearchCts = null;
            }
            catch { }
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Disposes the designer container, which owns toolTip1, then the base form.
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
        /// Builds the layout: panel_Top docks at the top with the toolbar and the product filter
        /// panel, and the grid fills the rest. Columns are not defined here; ConfigureDataGridView
        /// adds them at load.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridView1 = new DataGridViewTotals();
            panel_ProductFilter = new Panel();
            btn_ClearFilter = new Button();
            txt_Product = new TextBox();
            btn_SelectProduct = new Button();
            toolTip1 = new ToolTip(components);
            panel_Top = new Panel();
            ToolbarControl1 = new BaseToolbar();
            ((System.ComponentModel.ISupportInitialize)DataGridView1).BeginInit();
            panel_ProductFilter.SuspendLayout();
            panel_Top.SuspendLayout();
            SuspendLayout();
            // 
            // DataGridView1
            // 
            DataGridView1.AllowUserToAddRows = false;
            DataGridView1.AllowUserToOrderColumns = true;
            DataGridView1.BackgroundColor = Color.FromArgb(127, 179, 201);
            DataGridView1.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle1.Font = new Font(FontFamily.GenericSansSerif, 10F, FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = Color.White;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            DataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            DataGridView1.ColumnHeadersHeight = 32;
            DataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new Font(FontFamily.GenericSansSerif, 9.2F);
            dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = Color.SteelBlue;
            dataGridViewCellStyle2.SelectionForeColor = Color.White;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            DataGridView1.DefaultCellStyle = dataGridViewCellStyle2;
            DataGridView1.Dock = DockStyle.Fill;
            DataGridView1.EnableHeadersVisualStyles = false;
            DataGridView1.Font = new Font(FontFamily.GenericSansSerif, 9.2F);
            DataGridView1.Location = new Point(0, 36);
            DataGridView1.Margin = new Padding(4, 3, 4, 3);
            DataGridView1.Name = "DataGridView1";
            DataGridView1.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle3.Font = new Font(FontFamily.GenericSansSerif, 9.2F);
            dataGridViewCellStyle3.ForeColor = Color.White;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            DataGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            DataGridView1.RowHeadersWidth = 20;
            DataGridView1.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            DataGridView1.Size = new Size(884, 425);
            DataGridView1.TabIndex = 15;
            DataGridView1.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            DataGridView1.TotalRowFont = new Font(FontFamily.GenericSansSerif, 9.2F);
            DataGridView1.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            DataGridView1.TotalRowHeight = 25;
            // 
            // panel_ProductFilter
            // 
            panel_ProductFilter.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            panel_ProductFilter.BackColor = Color.FromArgb(232, 240, 242);
            panel_ProductFilter.Controls.Add(btn_ClearFilter);
            panel_ProductFilter.Controls.Add(txt_Product);
            panel_ProductFilter.Controls.Add(btn_SelectProduct);
            panel_ProductFilter.Font = new Font(FontFamily.GenericSansSerif, 9.2F);
            panel_ProductFilter.ForeColor = Color.FromArgb(26, 46, 53);
            panel_ProductFilter.Location = new Point(604, 3);
            panel_ProductFilter.Name = "panel_ProductFilter";
            panel_ProductFilter.Size = new Size(272, 29);
            panel_ProductFilter.TabIndex = 14;
            // 
            // btn_ClearFilter
            // 
            btn_ClearFilter.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btn_ClearFilter.BackColor = Color.Transparent;
            btn_ClearFilter.FlatAppearance.BorderSize = 0;
            btn_ClearFilter.FlatStyle = FlatStyle.Flat;
            btn_ClearFilter.Font = new Font(FontFamily.GenericSansSerif, 9.2F);
            btn_ClearFilter.ForeColor = Color.FromArgb(26, 46, 53);
            btn_ClearFilter.Image = Properties.Resources.Cancel16x16;
            btn_ClearFilter.Location = new Point(4, 2);
            btn_ClearFilter.Margin = new Padding(0);
            btn_ClearFilter.Name = "btn_ClearFilter";
            btn_ClearFilter.Size = new Size(24, 24);
            btn_ClearFilter.TabIndex = 23;
            btn_ClearFilter.UseVisualStyleBackColor = false;
            btn_ClearFilter.Click += BtnClearFilter_Click;
            // 
            // txt_Product
            // 
            txt_Product.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txt_Product.BackColor = SystemColors.Window;
            txt_Product.BorderStyle = BorderStyle.None;
            txt_Product.Font = new Font(FontFamily.GenericSansSerif, 9.2F);
            txt_Product.ForeColor = Color.FromArgb(26, 46, 53);
            txt_Product.Location = new Point(32, 6);
            txt_Product.Margin = new Padding(4, 3, 4, 3);
            txt_Product.Name = "txt_Product";
            txt_Product.Size = new Size(138, 22);
            txt_Product.TabIndex = 22;
            // 
            // btn_SelectProduct
            // 
            btn_SelectProduct.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btn_SelectProduct.BackColor = Color.Transparent;
            btn_SelectProduct.BackgroundImage = Properties.Resources.Wizard24x24;
            btn_SelectProduct.BackgroundImageLayout = ImageLayout.None;
            btn_SelectProduct.FlatAppearance.BorderSize = 0;
            btn_SelectProduct.FlatStyle = FlatStyle.Flat;
            btn_SelectProduct.Font = new Font(FontFamily.GenericSansSerif, 9.2F);
            btn_SelectProduct.ForeColor = Color.FromArgb(26, 46, 53);
            btn_SelectProduct.Location = new Point(176, 2);
            btn_SelectProduct.Margin = new Padding(3, 0, 3, 0);
            btn_SelectProduct.Name = "btn_SelectProduct";
            btn_SelectProduct.RightToLeft = RightToLeft.No;
            btn_SelectProduct.Size = new Size(91, 24);
            btn_SelectProduct.TabIndex = 21;
            btn_SelectProduct.Text = "انتخاب محصول";
            btn_SelectProduct.TextAlign = ContentAlignment.MiddleRight;
            btn_SelectProduct.UseVisualStyleBackColor = false;
            btn_SelectProduct.Click += BtnSearch_Click;
            // 
            // panel_Top
            // 
            panel_Top.BackColor = Color.FromArgb(232, 240, 242);
            panel_Top.Controls.Add(ToolbarControl1);
            panel_Top.Controls.Add(panel_ProductFilter);
            panel_Top.Dock = DockStyle.Top;
            panel_Top.Font = new Font(FontFamily.GenericSansSerif, 9.2F);
            panel_Top.ForeColor = Color.FromArgb(26, 46, 53);
            panel_Top.Location = new Point(0, 0);
            panel_Top.Name = "panel_Top";
            panel_Top.Size = new Size(884, 36);
            panel_Top.TabIndex = 17;
            // 
            // ToolbarControl1
            // 
            ToolbarControl1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ToolbarControl1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ToolbarControl1.BackColor = Color.FromArgb(232, 240, 242);
            ToolbarControl1.Font = new Font(FontFamily.GenericSansSerif, 9.2F);
            ToolbarControl1.ForeColor = Color.FromArgb(26, 46, 53);
            ToolbarControl1.Location = new Point(3, 3);
            ToolbarControl1.Margin = new Padding(0);
            ToolbarControl1.MinimumSize = new Size(500, 30);
            ToolbarControl1.Name = "ToolbarControl1";
            ToolbarControl1.RightToLeft = RightToLeft.Yes;
            ToolbarControl1.Size = new Size(600, 30);
            ToolbarControl1.TabIndex = 15;
            // 
            // FrmProductUnitConversionList
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(884, 461);
            Controls.Add(DataGridView1);
            Controls.Add(panel_Top);
            MinimumFormSize = new Size(900, 500);
            this.MinimumSize = new Size(900, 500);
            Name = "FrmProductUnitConversionList";
            this.Text = "لیست واحد های تبدیل محصول";
            ((System.ComponentModel.ISupportInitialize)DataGridView1).EndInit();
            panel_ProductFilter.ResumeLayout(false);
            panel_Top.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
