/*
 * Lists products in a grid, with a collapsible lower panel that shows the selected product's
 * custom-field values, and toolbar actions for open, delete and export. At construction, toolbar
 * buttons are hidden or shown by permission and the grid columns are set up; on Load, the details
 * columns are built from the custom-field definitions. Selecting a row while the details panel is
 * open re-checks that the product still exists, adds one blank details row and fills it by
 * position from the custom-fields service. The details load and the form's close share the
 * cancellation sources held in fields, so a close cancels any request still in flight.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Win32;
using Belvivex.App.Controls;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services.ops;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using QuestPDF.Infrastructure;
using System.ComponentModel;
using System.Text.Json;

namespace Belvivex.App.Forms.Prd
{
    public partial class FrmProdutcList : BaseForm
    {
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly ICustomFieldsService _customFieldsService;
        /// <summary>
        /// Cancellation sources are cancelled, disposed and set to null in OnFormClosing; the
        /// details source also gates writes to the details grid after its awaits.
        /// </summary>
        private CancellationTokenSource? _searchCts;
        private CancellationTokenSource? _detailsCts;
        private CancellationTokenSource? _customFieldsRequestCts;
        /// <summary>
        /// Becomes true only after the details columns are built, so a definitions list that comes
        /// back empty leaves it false and the next call queries again.
        /// </summary>
        private bool _isCustomFieldsColumnsConfigured;
        private IContainer? components;
        private DataGridViewTotals dataGridView;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.DataGridView dgvDetails;
        private System.Windows.Forms.Button btnToggleDetails;
        private BaseToolbar topToolbar;
        private System.Windows.Forms.Panel toolbarPanel;
        private BaseToolbar bottomToolbar;

        public FrmProdutcList(IDbContextFactory<DBContext> dbContextFactory, ICustomFieldsService customFieldsService)
        {
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            _customFieldsService = customFieldsService;
            // Loading starts before the form is shown, so permissions and columns are set up
            // before the first paint.
            this.RunWithHiddenLoading(() => LoadDataAsync());

            Load += (sender, e) =>
            {
                try
                {
                    // Neither call is awaited, so the Load handler returns before the columns are
                    // built or the details are refreshed.
                    _ = EventHandlerExtensions.RunSafe(() => EnsureCustomFieldsColumnsAsync());
                    _ = EventHandlerExtensions.RunSafe(() => RefreshCustomFieldsForRowsAsync());
                }
                catch (Exception ex)
                {
                    AppLogger.LogError(ex);
                    if (!IsDisposed)
                        CustomMessageBox.Show($"خطا در بارگذاری اطلاعات: {ex.Message}", "خطا", 0, MessageBoxIcon.Error);
                }
            };
        }

        private async Task LoadDataAsync()
        {
            ApplyPermissionsToToolbar();
            await ConfigureGridColumnsAsync();
        }

        /// <summary>
        /// Each bottom-toolbar button is shown only if PermissionService.Check allows its action;
        /// the import-from-Excel button instead follows the current session's admin flag.
        /// </summary>
        private void ApplyPermissionsToToolbar()
        {
            bottomToolbar.BtnAdd.Visible = PermissionService.Check(PermissionActions.Create);
            bottomToolbar.BtnDelete.Visible = PermissionService.Check(PermissionActions.Delete);
            bottomToolbar.BtnView.Visible = PermissionService.Check(PermissionActions.View);
            bottomToolbar.BtnEdit.Visible = PermissionService.Check(PermissionActions.Edit);
            bottomToolbar.BtnToPDF.Visible = PermissionService.Check(PermissionActions.Pdf);
            bottomToolbar.BtnToExcel.Visible = PermissionService.Check(PermissionActions.ToExcel);
            bottomToolbar.BtnProfileView.Visible = PermissionService.Check(PermissionActions.ProfileView);
            bottomToolbar.BtnFromExcel.Visible = Belvivex.App.Dtos.Session.Current.IsAdmin;
        }

        private async Task FillDataGridView(string? searchText = null, CancellationToken ct = default)
        {
            try
            {
                using var cts = _dbContextFactory.CreateDbContext();

                // The filter dictionary keys the search text to the category's Name path, so the
                // search matches on product category name rather than product name.
                var data = await cts.Products.InitFilters("ProductCategory")
                    .ApplyFilters(new Dictionary<string, string>
                    {
                    { nameof(Products.ProductCategory) + ".Name", searchText }
                    })
                    .AsNoTracking()
                    .ToListAsync(ct);

                // A SortableBindingList is used so that clicking column headers can sort rows of a
                // plain list.
                dataGridView.DataSource = new SortableBindingList<Products>(data);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                // Cancellation is swallowed above; other errors are shown only while the form is
                // alive, then logged.
                if (!IsDisposed)
                    CustomMessageBox.Show($"خطا در بارگذاری اطلاعات: {ex.Message}", "خطا", 0, MessageBoxIcon.Error);
                AppLogger.LogError(ex);
            }
        }

        private void ConfigureGridColumns()
        {
            // Columns are defined by hand, so only the listed properties appear and the list is
            // rebuilt from scratch on each call.
            dataGridView.AutoGenerateColumns = false;
            dataGridView.Columns.Clear();
            dataGridView.AllowUserToAddRows = false;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // A width of 0 marks a column kept for its value but hidden, such as Id and
            // ProductCategoryId, which later code reads by cell name.
            var columns = new List<(string Name, string Header, int Width, string Type)>
            {
                ("Code", "کد کالا", 50, "string"),
                ("Barcode", "بارکد", 200, "string"),
                ("FBarcodeNo", "بارکد متغییر", 200, "string"),
                ("Name", "نام کالا", 300, "string"),
                ("IsCompiledProd", "محاسبه شونده", 60, "bool"),
                ("Id", "Id", 0, "int"),
                ("ProductCategoryId", "ProductCategoryId", 0, "int")
            };

            foreach (var (name, header, width, type) in columns)
            {
                // IsCompiledProd is a bool, so it gets a checkbox column instead of a text column.
                if (name == nameof(Products.IsCompiledProd))
                {
                    var checkBoxCol = new DataGridViewCheckBoxColumn
                    {
                        Name = name,
                        HeaderText = header,
                        Width = Math.Max(width, 5), // a hidden (0) column at the grid's minimum width
                        DataPropertyName = name,
                        Visible = width > 0,
                    };
                    dataGridView.Columns.Add(checkBoxCol);
                    continue;
                }

                var col = new DataGridViewTextBoxColumn
                {
                    Name = name,
                    HeaderText = header,
                    Width = Math.Max(width, 5), // a hidden (0) column at the grid's minimum width
                    DataPropertyName = name,
                    Visible = width > 0,
                };

                if (type == "decimal")
                    col.DefaultCellStyle.Format = "N0";
                // Code and FBarcodeNo are centred; all other text columns keep the default
                // alignment.
                if (name == "Code" || name == "FBarcodeNo")
                    col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

                dataGridView.Columns.Add(col);
            }
        }

        private void BtnToggleDetails_Click(object? sender, EventArgs e)
        {
            if (splitContainer.Panel2Collapsed)
            {
                splitContainer.Panel2Collapsed = false;
                // The top panel gets 60% of the height; for a 500-pixel container the splitter
                // sits at 300.
                splitContainer.SplitterDistance = (int)(splitContainer.Height * 0.60);
                btnToggleDetails.Text = "مخفی کردن جزئیات";
                
                // Show details for currently selected row
                if (dataGridView.CurrentRow != null && !dataGridView.CurrentRow.IsNewRow)
                {
                    // Opening the panel loads details for the current row at once, since no
                    // selection change may follow.
                    _ = EventHandlerExtensions.RunSafe(() => ShowSelectedDetailsAsync());
                }
            }
            else
            {
                splitContainer.Panel2Collapsed = true;
                btnToggleDetails.Text = "نمایش جزئیات";
            }
        }

        private void DataGridView_SelectionChanged(object? sender, EventArgs e)
        {
            // Details are fetched only while the panel is visible, so browsing with it collapsed
            // costs no queries.
            if (!splitContainer.Panel2Collapsed)
                _ = EventHandlerExtensions.RunSafe(() => ShowSelectedDetailsAsync());
        }

        private void DataGridView_CellClick(object? sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for a header click, which is ignored.
            if (e.RowIndex >= 0 && !splitContainer.Panel2Collapsed)
                _ = EventHandlerExtensions.RunSafe(() => ShowSelectedDetailsAsync());
        }

        private void DataGridView_CellDoubleClick(object? sender, DataGridViewCellEventArgs e)
        {
            // Double clicks on the header row do not open a product.
            if (e.RowIndex < 0)
                return;

            _ = EventHandlerExtensions.RunSafe(() => OpenProductFormOrEditAsync());
        }

        private async Task LoadCustomFieldsValuesAsync(System.Collections.Generic.List<object> selectedRows)
        {
            // Ids are read by reflection from an Id property, which must hold an int; non-positive
            // ids are dropped and duplicates removed, so rows with Ids 7, 7 and 0 yield just [7].
            var ids = selectedRows.Select(x => (int)x.GetType().GetProperty("Id")!.GetValue(x)!).Where(x => x > 0).Distinct().ToList();
            if (ids.Count == 0)
            {
                dgvDetails.Rows.Clear();
                return;
            }

            var detailsToken = _detailsCts?.Token ?? CancellationToken.None;
            var customFieldRows = await _customFieldsService.GetProductCustomFieldRowsByIdsAsync(ids);
            // If the details request was cancelled while the service call ran, the stale values
            // are not written.
            if (detailsToken.IsCancellationRequested)
                return;
            // ToDictionary throws if the service returns two rows with the same Id.
            var byId = customFieldRows.ToDictionary(x => x.Id);

            // Details row i is matched to ids[i] by position, so the caller must add details rows
            // in the same order as the distinct ids before this loop.
            for (int i = 0; i < ids.Count; i++)
            {
                if (!byId.TryGetValue(ids[i], out var fields))
                    continue;

                var row = dgvDetails.Rows[i];
                // Cells are looked up by column name, so the details grid needs columns named
                // CustomField1, CustomField2 and CustomField3 or the lookup throws.
                row.Cells[nameof(fields.CustomField1)].Value = fields.CustomField1;
                row.Cells[nameof(fields.CustomField2)].Value = fields.CustomField2;
                row.Cells[nameof(fields.CustomField3)].Value = fields.CustomField3;
            }
        }

        private async Task RefreshCustomFieldsForRowsAsync()
        {
            // Only a single selected row is refreshed; no selection or a multi-row selection
            // leaves the details grid as it is.
            if (dataGridView.SelectedRows.Count != 1)
                return;

            int selectedId = Convert.ToInt32(dataGridView.SelectedRows[0].Cells[nameof(Products.Id)].Value);
            using var db = await _dbContextFactory.CreateDbContextAsync();
            // A product deleted since the grid loaded stops the refresh here, after the user has
            // been told.
            var (isValid, _) = await VerifyFormVersionAsync(db, selectedId);
            if (!isValid)
                return;

            await LoadCustomFieldsValuesAsync(new System.Collections.Generic.List<object> { new { Id = selectedId } });
        }

        private async Task EnsureCustomFieldsColumnsAsync()
        {
            if (_isCustomFieldsColumnsConfigured)
                return;

            // Fields are shown in SortOrder, each as a read-only column named by its property,
            // with 180 pixels when no width is set.
            var fields = await _customFieldsService.GetFieldsAsync();
            var selectedFields = fields
                .OrderBy(x => x.SortOrder)
                .ToList();
            if (selectedFields.Count == 0)
                return;

            // Existing columns are removed only once definitions have arrived, so an empty result
            // keeps whatever columns were there.
            dgvDetails.Columns.Clear();

            foreach (var field in selectedFields)
            {
                dgvDetails.Columns.Add(new DataGridViewTextBoxColumn
                {
                    Name = field.PropertyName,
                    HeaderText = field.Title,
                    DataPropertyName = field.PropertyName,
                    ReadOnly = true,
                    Width = field.Width ?? 180
                });
            }

            _isCustomFieldsColumnsConfigured = true;
        }

        private async Task ShowSelectedDetailsAsync()
        {
            // The token comes from a replaced _detailsCts, and every later write to the details
            // grid checks it.
            var currentToken = ReplaceCancellationTokenSource(ref _detailsCts);

            // Anything but exactly one selected row clears the details, since the panel shows one
            // product at a time.
            if (dataGridView.SelectedRows.Count != 1)
            {
                dgvDetails.Rows.Clear();
                return;
            }

            int selectedId = Convert.ToInt32(dataGridView.SelectedRows[0].Cells[nameof(Products.Id)].Value);
            using var db = await _dbContextFactory.CreateDbContextAsync();
            var (isValid, _) = await VerifyFormVersionAsync(db, selectedId);
            if (!isValid)
                return;

            var selectedRows = new System.Collections.Generic.List<object> { new { Id = selectedId } };

            // If a newer request cancelled this one during the existence check, the details grid
            // is left untouched.
            if (currentToken.IsCancellationRequested)
                return;

            // One row is added per selected entry and every cell is set to an empty string, so a
            // product with no custom-field row shows blanks, not the previous product's values.
            dgvDetails.Rows.Clear();
            for (int i = 0; i < selectedRows.Count; i++)
            {
                int rowIndex = dgvDetails.Rows.Add();
                var row = dgvDetails.Rows[rowIndex];
                foreach (DataGridViewColumn column in dgvDetails.Columns)
                    row.Cells[column.Name].Value = string.Empty;
            }

            await LoadCustomFieldsValuesAsync(selectedRows);
        }

        private void OpenProductFormOrEdit()
        {
            // Without a current data row there is nothing to open, so a warning is shown instead.
            if (dataGridView.CurrentRow == null || dataGridView.CurrentRow.IsNewRow)
            {
                CustomMessageBox.Show("لطفا یک ردیف از فهرست را برای مشاهده یا ویرایش مشخصات انتخاب نمایید", "هشدار", 0, MessageBoxIcon.Warning);
                return;
            }

            // The Id cell is read as text and parsed, so a null or non-numeric value is reported
            // as an invalid record id.
            var id = dataGridView.CurrentRow.Cells[nameof(Products.Id)].Value?.ToString();
            if (!int.TryParse(id, out int prodId))
            {
                CustomMessageBox.Show("شناسه رکورد نامعتبر است.", "خطا", 0, MessageBoxIcon.Error);
                return;
            }

            // Edit permission is checked inside the factory, at the moment the tab's form is
            // created, and passed to the product form.
            TabManager.OpenTab("کالا", () =>
            {
                var canEdit = PermissionService.Check(PermissionActions.Edit);
                return CreateProductForm(prodId, canEdit);
            }, true);
        }

        private void CloseForm()
        {
            Close();
        }

        private async Task DeleteRecordAsync()
        {
            // With no current row the delete does nothing and shows no message.
            if (dataGridView.CurrentRow == null)
                return;

            var confirm = CustomMessageBox.Show(
                $"آیا از حذف کالا با کد '{dataGridView.CurrentRow.Cells[nameof(Products.Code)].Value}' و نام '{dataGridView.CurrentRow.Cells[nameof(Products.Name)].Value}' اطمینان دارید؟",
                "تایید حذف",
                MessageBoxButtons.OKCancel,
                MessageBoxIcon.Error);

            // Only OK proceeds; Cancel or closing the dialog leaves the record.
            if (confirm != DialogResult.OK)
                return;

            int id = Convert.ToInt32(dataGridView.CurrentRow.Cells[nameof(Products.Id)].Value);
            using var db = await _dbContextFactory.CreateDbContextAsync();
            // A product with orders, invoices, stock documents, counts, shifts or accounting rows
            // of its account is refused before the delete.
            var floatAccountId = await db.Products.Where(x => x.Id == id).Select(x => x.FloatAccountId).FirstOrDefaultAsync();
            if ((await ProductUsedInAnyAction(db, id, floatAccountId)).isUsed)
            {
                CustomMessageBox.Show("این کالا در اسناد و فاکتورها استفاده شده است و قابل حذف نمی‌باشد.", "خطا", 0, MessageBoxIcon.Error);
                return;
            }
            // ExecuteDeleteAsync issues a direct DELETE in the database without loading the
            // entity, and returns the number of rows removed.
            var deletedItems = await db.Products.Where(x => x.Id == id).ExecuteDeleteAsync();

            // Zero rows deleted means no row matched the Id, for example when it was removed after
            // the grid loaded.
            if (deletedItems == 0)
                CustomMessageBox.Show($"خطا در فرآیند حذف اطلاعات رخ داده است.", "خطا", 0, MessageBoxIcon.Error);
        }

        private void ExportToExcel()
        {
            // A disabled grid exports nothing and shows no message.
            if (!dataGridView.Enabled)
                return;

            try
            {
                if (dataGridView.Rows.Count == 0)
                {
                    CustomMessageBox.Show("اطلاعاتی برای خروجی وجود ندارد.", "هشدار", 0, MessageBoxIcon.Warning);
                    return;
                }

                // Slashes in the date are replaced with underscores so the text can be part of a
                // file name.
                string currentDate = DateTimeHelper.GetCurrentPersianDate().Replace('/', '_').Trim();
                var fileName = currentDate + " - فهرست کالا ";

                // The same text, without the extension, is used as the sheet name.
                ExcelExportHelper.ExportToExcel(dataGridView, $"{fileName}.xlsx", sheetName: fileName);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                    CustomMessageBox.Show("خطا در خروجی گرفتن اکسل " + ex.Message, "خطا", 0, MessageBoxIcon.Error);
            }
        }

        private void ExportToPdf()
        {
            if (!dataGridView.Enabled)
                return;
            try
            {
                // QuestPDF needs a license type set before it generates a document, so it is
                // assigned on every export.
                QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Community;
                // isRtl is true so the PDF keeps the grid's right-to-left layout.
                QuestPdfExportHelper.ExportToPdf(dataGridView, isRtl: true);
            }
            catch (Exception ex)
            {
                if (!IsDisposed)
                    CustomMessageBox.Show("خطا در خروجی گرفتن PDF " + ex.Message);
            }
        }

        private async Task<(bool IsValid, bool HasChanges)> VerifyFormVersionAsync(DBContext db, long id, long? version = null)
        {
            // Only the update timestamp and version columns are selected, which is enough to tell
            // whether the row still exists.
            var currentProduct = await db.Products.Where(x => x.Id == id)
                .Select(x => new { x.UpdateServerDateTime, x.UpdateVersion })
                .FirstOrDefaultAsync();

            // A missing row shows the deletion message and returns invalid; any existing row
            // returns valid, and HasChanges is false in both results.
            if (currentProduct == null)
            {
                CustomMessageBox.Show("این رکورد توسط کاربر دیگری حذف شده است.", "خطا", 0, MessageBoxIcon.Error);
                return (false, false);
            }

            return (true, false);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                // Handlers are detached first so selection events during teardown cannot start new
                // detail loads.
                dataGridView.SelectionChanged -= DataGridView_SelectionChanged;
                dataGridView.CellClick -= DataGridView_CellClick;
                dataGridView.CellDoubleClick -= DataGridView_CellDoubleClick;

                _searchCts?.Cancel();
                _searchCts?.Dispose();
                _searchCts = null;

                _detailsCts?.Cancel();
                _detailsCts?.Dispose();
                _detailsCts = null;

                _customFieldsRequestCts?.Cancel();
                _customFieldsRequestCts?.Dispose();
                _customFieldsRequestCts = null;
            }
            catch { }
            // The base handler runs after cleanup, even if cancelling or disposing threw, since
            // those errors are swallowed.
            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            // components holds designer-created items; it is disposed only on explicit disposal,
            // not when called from a finalizer.
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }
    }
}
