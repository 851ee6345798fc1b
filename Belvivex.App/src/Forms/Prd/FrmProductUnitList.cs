/*
 * Lists product units in a read-only grid and lets the user search, add, view, edit, delete and
 * export them. The constructor wires the toolbar and applies permissions through a hidden-loading
 * run. The Load event builds the grid columns and starts the first refresh. Every refresh opens
 * its own short-lived context from the factory, projects units into list view models and binds
 * them. Edit, view and delete reload the selected unit by Id rather than using the grid row. Two
 * cancellation sources, one for refreshes and one for the search delay, keep only the latest
 * request alive until the form closes.
 */
using Belvivex.App.Controls;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.App.ViewModels.Prd;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Prd
{
    public class FrmProductUnitList : BaseForm
    {
        #region متغیرها و پراپرتی

        /// <summary>
        /// Each operation creates and disposes its own DBContext from this factory, so no context
        /// outlives a single method call.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// Owned by RefreshGridAsync, which replaces it on every call; a newer refresh cancels the
        /// older one, and OnFormClosing cancels the last one.
        /// </summary>
        private CancellationTokenSource _refreshCts;
        /// <summary>
        /// Owned by RunSearchDelayedAsync for the typing delay; replacing it cancels any delay
        /// still waiting.
        /// </summary>
        private CancellationTokenSource _querySearchCts;
        /// <summary>
        /// Suppression flag: while true, RunSearchDelayedAsync returns at once, so clearing the
        /// search box in the reset methods does not start a second, delayed refresh next to the
        /// direct one.
        /// </summary>
        private bool _cmbProvincesSelected = false;

        private System.ComponentModel.IContainer components;
        private DataGridViewTotals _dgv;
        private ToolTip _toolTip;
        private BaseToolbar _toolbar;

        #endregion متغیرها و پراپرتی

        #region سازنده و رویدادها

        public FrmProductUnitList(IDbContextFactory<DBContext> dbContextFactory)
        {
            InitializeComponent();
            _dbContextFactory = dbContextFactory;

            // Toolbar events and permission visibility are set up inside this call, while the grid
            // columns and the data wait for the Load event.
            this.RunWithHiddenLoading(async () =>
            {
                await InitializeAsync();
            });

            Load += FrmProductUnitList_Load;
        }

        private void FrmProductUnitList_Load(object sender, EventArgs e)
        {
            try
            {
                InitializeGrid();
                // RunSafe starts the async refresh without awaiting it, so Load returns before the
                // data arrives; the catch below only sees errors from InitializeGrid or from
                // starting the call.
                EventHandlerExtensions.RunSafe(() => RefreshGridAsync());
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(
                        $"خطا در بارگذاری فرم:\r\n{ex.Message}",
                        "خطا",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }

        #endregion سازنده و رویدادها

        #region متدهای عملکردی

        private async Task InitializeAsync()
        {
            await InitToolbarAsync();
            ApplyPermissions();
        }

        private async Task InitToolbarAsync()
        {
            // Async handlers go through RunSafe, while the export and exit handlers are
            // synchronous and are called directly.
            _toolbar.AddClicked += (s, e) => EventHandlerExtensions.RunSafe(() => AddAsync());
            _toolbar.DeleteClicked += (s, e) => EventHandlerExtensions.RunSafe(() => DeleteAsync());
            _toolbar.ViewClicked += (s, e) => EventHandlerExtensions.RunSafe(() => ViewAsync());
            _toolbar.EditClicked += (s, e) => EventHandlerExtensions.RunSafe(() => EditAsync());
            _toolbar.RefreshClicked += (s, e) => EventHandlerExtensions.RunSafe(() => ResetFilterAndRefreshAsync());
            _toolbar.ToPDFClicked += (s, e) => ToPDF();
            _toolbar.ToExcelClicked += (s, e) => ToExcel();
            _toolbar.LiveSearchChanged += (s, e) => EventHandlerExtensions.RunSafe(() => RunSearchDelayedAsync());
            // Cancel-search clears the text in the same way as the refresh button, through a
            // method with the same body as ResetFilterAndRefreshAsync.
            _toolbar.CancelSearchClicked += (s, e) => EventHandlerExtensions.RunSafe(() => ResetWorkShiftsFilterAsync());
            _toolbar.ExitClicked += (s, e) => CloseForm();

            // Runs after all handlers are attached.
            await _toolbar.AutoHideUnusedButtonsAsync();
        }

        private void ApplyPermissions()
        {
            _toolbar.BtnAdd.Visible = PermissionService.Check("ProductUnit.Add");
            _toolbar.BtnDelete.Visible = PermissionService.Check("ProductUnit.Delete");
            _toolbar.BtnView.Visible = PermissionService.Check("ProductUnit.View");
            _toolbar.BtnEdit.Visible = PermissionService.Check("ProductUnit.Edit");
            _toolbar.BtnToExcel.Visible = PermissionService.Check("ProductUnit.ToExcel");
            _toolbar.BtnToPDF.Visible = PermissionService.Check("ProductUnit.ToPDF");
        }

        private void InitializeGrid()
        {
            // Id is both listed here and added below with Visible false, so it stays out of view
            // while the Id is still bound for the Edit, View and Delete lookups.
            _dgv.PermanentlyHiddenColumns.Add("Id");
            _dgv.ShowTotals = false;
            // Columns are cleared and auto-generation is turned off, so only the columns below
            // appear; each DataPropertyName must match a ProductUnitListItemViewModel property, or
            // that column shows empty.
            _dgv.Columns.Clear();
            _dgv.AutoGenerateColumns = false;
            _dgv.AllowUserToAddRows = false;
            _dgv.ReadOnly = true;
            _dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            _dgv.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "RowNumber",
                DataPropertyName = "RowNumber",
                HeaderText = "ردیف",
                Width = 50,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
            });
            _dgv.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Code",
                DataPropertyName = "Code",
                HeaderText = "کد",
                Width = 110,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleRight }
            });
            _dgv.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Name",
                DataPropertyName = "Name",
                HeaderText = "نام واحد",
                Width = 120
            });
            _dgv.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "CodeInTaxSystem",
                DataPropertyName = "CodeInTaxSystem",
                HeaderText = "کد در سامانه مودیان",
                Width = 130
            });
            _dgv.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "NameInTaxSystem",
                DataPropertyName = "NameInTaxSystem",
                HeaderText = "نام در سامانه مودیان",
                Width = 130
            });
            _dgv.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Description",
                DataPropertyName = "Description",
                HeaderText = "توضیحات",
                Width = 200
            });
            _dgv.Columns.Add(new DataGridViewCheckBoxColumn
            {
                Name = "IsActive",
                DataPropertyName = "IsActive",
                HeaderText = "فعال",
                Width = 50
            });
            _dgv.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "InsertedBy",
                DataPropertyName = "InsertedBy",
                HeaderText = "ایجاد کننده",
                Width = 110
            });
            _dgv.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "UpdatedBy",
                DataPropertyName = "UpdatedBy",
                HeaderText = "آخرین ویرایش",
                Width = 110
            });
            _dgv.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "InsertDate",
                DataPropertyName = "InsertDate",
                HeaderText = "تاریخ ایجاد",
                Width = 90
            });
            _dgv.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "UpdateDate",
                DataPropertyName = "UpdateDate",
                HeaderText = "آخرین ویرایش",
                Width = 90
            });
            _dgv.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Id",
                DataPropertyName = "Id",
                HeaderText = "شناسه",
                Width = 50,
                Visible = false
            });
        }

        /// <summary>
        /// A null filter falls back to the toolbar search text; an empty string does not fall back
        /// and loads everything. The grid is disabled and unbound while loading and is enabled
        /// again in the finally block, whatever the outcome.
        /// </summary>
        private async Task RefreshGridAsync(string? filter = null)
        {
            var query = filter ?? this._toolbar.TxtLiveSearch.Text;

            // Cancelling before replacing makes an in-flight refresh stop at its next token check
            // or awaited call. Its OperationCanceledException is swallowed below, so only the
            // newest refresh binds data.
            _refreshCts?.Cancel();
            _refreshCts?.Dispose();
            _refreshCts = new CancellationTokenSource();
            var token = _refreshCts.Token;

            if (!IsDisposed)
            {
                _dgv.Enabled = false;
                _dgv.DataSource = null;
            }

            try
            {
                // Passing the token here and to ToListAsync lets a newer refresh or closing the
                // form abort both the connection and the query.
                using var context = await _dbContextFactory.CreateDbContextAsync(token);

                IQueryable<Units> unitsQuery = context.Units
                    .Include(msg => msg.InsertedByNavigation)
                    .Include(msg => msg.UpdatedByNavigation);


                // Whitespace-only text counts as no filter. Otherwise the trimmed text is matched
                // as a substring of the name, the description, or the inserting or updating user's
                // name; null description or user rows are excluded from that branch rather than
                // failing.
                if (!string.IsNullOrWhiteSpace(query))
                {
                    query = query.Trim();
                    unitsQuery = unitsQuery.Where(msg =>
                        msg.Name.Contains(query) ||
                        (msg.Description != null && msg.Description.Contains(query)) ||
                        (msg.InsertedByNavigation != null && msg.InsertedByNavigation.Name.Contains(query)) ||
                        (msg.UpdatedByNavigation != null && msg.UpdatedByNavigation.Name.Contains(query))
                    );
                }

                token.ThrowIfCancellationRequested();

                // Ordered by Id, so for the same data the rows come back in a stable order before
                // row numbers are given.
                var items = await unitsQuery
                    .OrderBy(msg => msg.Id)
                    .Select(msg => new ProductUnitListItemViewModel
                    {
                        Id = msg.Id,
                        Code = msg.Code,
                        Name = msg.Name,
                        CodeInTaxSystem = msg.CodeInTaxSystem,
                        NameInTaxSystem = msg.NameInTaxSystem,
                        Description = msg.Description,
                        IsActive = msg.IsActive,
                        InsertedBy =
                            msg.InsertedByNavigation != null
                            ? msg.InsertedByNavigation.Name
                            : "سیستم",
                        UpdatedBy =
                            msg.UpdatedByNavigation != null
                            ? msg.UpdatedByNavigation.Name
                            : "سیستم",

                        InsertDate = msg.InsertServerDateTime != null ? msg.InsertServerDateTime.ToPersianDate() : null,
                        UpdateDate = msg.UpdateServerDateTime != null ? msg.UpdateServerDateTime.ToPersianDate() : null,
                    })
                    .ToListAsync(token);

                // A refresh that was replaced while the query ran stops here, so it cannot
                // overwrite the newer result.
                token.ThrowIfCancellationRequested();

                if (!IsDisposed)
                {
                    // Row numbers start at one after ordering and filtering: three matches get 1,
                    // 2 and 3 whatever their Ids are.
                    for (int i = 0; i < items.Count; i++)
                    {
                        items[i].RowNumber = i + 1;
                    }
                    var bindingList = new SortableBindingList<ProductUnitListItemViewModel>(items);

                    if (!IsDisposed)
                    {
                        _dgv.DataSource = bindingList;

                        // Alternating row colours are applied after binding, because the rows
                        // exist only once DataSource is set.
                        ThemeManager.SetupAlternatingRows(_dgv, CurrentTheme);

                        _dgv.ClearSelection();
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // ignore
            }
            catch (Exception ex)
            {
                if (!IsDisposed)
                {
                    // Load failures are shown only if the form is still open, but they are logged
                    // either way.
                    CustomMessageBox.Show(
                        "خطا در بارگذاری داده‌ها:\r\n" + ex.Message,
                        "خطا",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error
                    );
                }
                AppLogger.LogError(ex);
            }
            finally
            {
                if (!IsDisposed)
                {
                    _dgv.Enabled = true;
                }
            }
        }

        private async Task AddAsync()
        {
            // A new unit starts with an empty name, active, and owned by the current session user,
            // so it is never treated as the undeletable kind checked in DeleteUnitAsync.
            var model = new Units
            {
                Name = "",
                IsActive = true,
                InsertedBy = Current.UserId
            };

            using var frm = new FrmProductUnit(model, _dbContextFactory);

            var result = await Utilities.Helpers.FormDialogHelper.ShowDialogAsync(frm, this);

            // The grid reloads only when the dialog returns OK; a cancelled dialog leaves the list
            // as it was.
            if (result == DialogResult.OK && !IsDisposed)
            {
                await RefreshGridAsync();
            }
        }

        private async Task EditAsync()
        {
            // Does nothing if no row is current or the row is not bound to a list view model.
            if (_dgv.CurrentRow?.DataBoundItem is not ProductUnitListItemViewModel selectedItem)
            {
                return;
            }

            using var context = await _dbContextFactory.CreateDbContextAsync();

            // The unit is reloaded by Id with its user navigations, so the form gets current data;
            // if another session deleted it, nothing happens.
            var model = await context.Units.Include(msg => msg.InsertedByNavigation).Include(msg => msg.UpdatedByNavigation)
                .FirstOrDefaultAsync(msg => msg.Id == selectedItem.Id);

            if (model == null)
            {
                return;
            }

            await OpenEditFormAsync(context, model);
        }

        private async Task OpenEditFormAsync(DBContext context, Belvivex.Core.Data.Models.Units item)
        {
            // The passed context is not given to the form, which gets the factory instead. The two
            // flags differ from ViewAsync's only in the last one.
            using var frm = new FrmProductUnit(item, _dbContextFactory, false, false);

            var result = await Utilities.Helpers.FormDialogHelper.ShowDialogAsync(frm, this);

            if (result == DialogResult.OK && !IsDisposed)
            {
                await RefreshGridAsync();
            }
        }

        private async Task ViewAsync()
        {
            if (_dgv.CurrentRow?.DataBoundItem is not ProductUnitListItemViewModel selectedItem)
            {
                return;
            }

            using var context = await _dbContextFactory.CreateDbContextAsync();

            var model = await context.Units.Include(msg => msg.InsertedByNavigation).Include(msg => msg.UpdatedByNavigation)
                .FirstOrDefaultAsync(msg => msg.Id == selectedItem.Id);

            if (model != null && !IsDisposed)
            {
                // Shown without checking a dialog result, so viewing never refreshes the grid.
                using var frm = new FrmProductUnit(model, _dbContextFactory, false, true);
                await frm.ShowAsync(this);
            }
        }

        private async Task DeleteAsync()
        {
            if (_dgv.CurrentRow?.DataBoundItem is not ProductUnitListItemViewModel selectedItem) return;
            // The context stays open until DeleteUnitAsync returns, because the removal and the
            // related-record checks use the same tracked entity and context.
            using var context = await _dbContextFactory.CreateDbContextAsync();

            var model = await context.Units.Include(msg => msg.InsertedByNavigation).Include(msg => msg.UpdatedByNavigation)
                .FirstOrDefaultAsync(msg => msg.Id == selectedItem.Id);

            if (model == null )
            {
                return;
            }

            await DeleteUnitAsync(context, model);
        }

        private async Task DeleteUnitAsync(DBContext context, Units model)
        {
            // A unit with no inserting user is treated as a system record and is refused before
            // any database check or question.
            if (!model.InsertedBy.HasValue)
            {
                if (!IsDisposed)
                {
                    CustomMessageBox.Show("این شرکت سیستمی است و قابل حذف نیست.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return;
            }

            // The checks run one at a time and stop at the first table that uses the unit; for
            // example, a unit found in OrderDetails never queries the other four tables.
            var isRelated =
                await context.OrderDetails.AnyAsync(msg => msg.UnitId == model.Id) ||
                await context.InvoiceDetails.AnyAsync(msg => msg.UnitId == model.Id) ||
                await context.StockDocDetails.AnyAsync(msg => msg.UnitId == model.Id) ||
                await context.InventoryShiftDetails.AnyAsync(msg => msg.UnitId == model.Id) ||
                await context.InventoryCountDetails.AnyAsync(msg => msg.UnitId == model.Id);

            if (isRelated)
            {
                if (!IsDisposed)
                {
                    CustomMessageBox.Show("این واحد در سفارش‌ها، فاکتورها یا حواله‌ها استفاده شده است و قابل حذف نمی‌باشد", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return;
            }

            // The user is asked only after both guards pass, so no question is shown for a unit
            // that cannot be deleted.
            if (!Belvivex.App.Utilities.Helpers.DialogHelper.ShowQuestion($"آیا از حذف واحد \"{model.Name}\" مطمئن هستید؟","سوال"))
                return;

            try
            {
                // Removing the entity loaded by this same context lets SaveChangesAsync delete it
                // by key; a database error, such as a constraint the checks above missed, goes to
                // the catch below.
                context.Units.Remove(model);
                await context.SaveChangesAsync();

                if (!IsDisposed)
                {
                    // The refresh is awaited before the success message, so the deleted row has
                    // already left the grid when the user sees it.
                    await RefreshGridAsync();
                    CustomMessageBox.Show("حذف با موفقیت انجام شد.", "حذف شرکت", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                if (!IsDisposed)
                {
                    CustomMessageBox.Show("خطا در حذف خط:\r\n" + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                AppLogger.LogError(ex);
            }
        }

        private async Task ResetFilterAndRefreshAsync()
        {
            // The flag is set around the text change and cleared in finally, so an exception there
            // cannot leave live search switched off.
            _cmbProvincesSelected = true;

            try
            {
                _toolbar.TxtLiveSearch.Text = string.Empty;
            }
            finally
            {
                _cmbProvincesSelected = false;
            }

            await RefreshGridAsync();
        }

        private void ToPDF()
        {
            // A disabled grid means a refresh is in progress and the grid is unbound, so the
            // export is ignored.
            if (!_dgv.Enabled) return;

            try
            {
                // The QuestPDF licence type is set before every export, because the library needs
                // it before it builds a document.
                QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Community;

                QuestPdfExportHelper.ExportToPdf(
                        _dgv,
                        "Report"
                    );
            }
            catch (Exception ex)
            {
                // Errors are shown to the user only, without the logging that the Excel export
                // does.
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(
                        "خطا در خروجی PDF:\r\n" + ex.Message
                    );
                }
            }
        }

        private void ToExcel()
        {
            if (!_dgv.Enabled) return;
            try
            {
                // An empty grid gives a warning instead of an empty workbook.
                if (_dgv.Rows.Count == 0)
                {
                    CustomMessageBox.Show("داده‌ای برای خروجی وجود ندارد.", "اطلاع", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Slashes are removed from the current Persian date, so a date in the form
                // yyyy/mm/dd gives a file named yyyymmdd_ProductUnits.xlsx; the same text without
                // the extension is the third argument.
                string PersianDateTime = DateTimeHelper.GetCurrentPersianDate().Replace("/", "").Trim() + "_ProductUnits";

                ExcelExportHelper.ExportToExcel(
                    _dgv,
                     PersianDateTime + ".xlsx",
                    PersianDateTime
                );
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(
                        "خطا در خروجی اکسل:\r\n" + ex.Message,
                        "خطا",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error
                    );
                }
            }
        }

        /// <summary>
        /// Debounces typing: each change cancels the pending wait, so the grid reloads only after
        /// 300 ms with no further change. Typing three letters 100 ms apart gives one refresh, 300
        /// ms after the last letter.
        /// </summary>
        private async Task RunSearchDelayedAsync()
        {
            if (_cmbProvincesSelected)
            {
                return;
            }


            _querySearchCts?.Cancel();
            _querySearchCts?.Dispose();
            _querySearchCts = new CancellationTokenSource();

            var token = _querySearchCts.Token;

            try
            {
                await Task.Delay(300, token);
                token.ThrowIfCancellationRequested();

                // The current text is read after the delay, so the search uses what the box holds
                // at that moment, not at the first keystroke.
                await RefreshGridAsync(_toolbar.TxtLiveSearch.Text);

            }
            catch (OperationCanceledException)
            {
                // طبیعی: کاربر تایپ کرده → بریم دور بعد
            }
        }

        /// <summary>
        /// Same body as ResetFilterAndRefreshAsync; it is bound to the cancel-search button instead
        /// of refresh.
        /// </summary>
        private async Task ResetWorkShiftsFilterAsync()
        {
            _cmbProvincesSelected = true;

            try
            {
                _toolbar.TxtLiveSearch.Text = string.Empty;
            }
            finally
            {
                _cmbProvincesSelected = false;
            }

            await RefreshGridAsync();
        }

        private void CloseForm()
        {
            Close();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                // Cancelling both sources stops a pending delay and any running query before the
                // form goes away. Setting them to null makes later null-conditional calls do
                // nothing, and any error while disposing is ignored so closing still goes ahead.
                _refreshCts?.Cancel();
                _refreshCts?.Dispose();
                _refreshCts = null;

                _querySearchCts?.Cancel();
                _querySearchCts?.Dispose();
                _querySearchCts = null;
            }
            catch { }

            base.OnFormClosing(e);
        }
        #endregion متدهای عملکردی

        #region طراحی فرم

        protected override void Dispose(bool disposing)
        {
            // The container owns the tooltip created in InitializeComponent, so disposing it
            // releases that tooltip too.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style layout. The grid fills the client area and the toolbar is docked to the
        /// top. The toolbar is added after the grid, so it docks first and the grid fills the space
        /// left below it.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            _dgv = new DataGridViewTotals();
            _toolTip = new ToolTip(components);
            _toolbar = new BaseToolbar();
            ((System.ComponentModel.ISupportInitialize)_dgv).BeginInit();
            SuspendLayout();
            // 
            // _dgv
            // 
            _dgv.AllowUserToOrderColumns = true;
            _dgv.BackgroundColor = Color.FromArgb(127, 179, 201);
            _dgv.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle1.Font = new Font("Segoe UI", 10F, FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = Color.White;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            _dgv.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            _dgv.ColumnHeadersHeight = 32;
            _dgv.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new Font("Tahoma", 9.2F);
            dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = Color.SteelBlue;
            dataGridViewCellStyle2.SelectionForeColor = Color.White;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            _dgv.DefaultCellStyle = dataGridViewCellStyle2;
            _dgv.Dock = DockStyle.Fill;
            _dgv.EnableHeadersVisualStyles = false;
            _dgv.Font = new Font("Tahoma", 9.2F);
            _dgv.Location = new Point(0, 28);
            _dgv.Name = "_dgv";
            _dgv.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle3.Font = new Font("Tahoma", 9.2F);
            dataGridViewCellStyle3.ForeColor = Color.White;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            _dgv.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            _dgv.RowHeadersWidth = 20;
            _dgv.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            _dgv.Size = new Size(884, 433);
            _dgv.TabIndex = 0;
            _dgv.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            _dgv.TotalRowFont = new Font("Tahoma", 9.2F);
            _dgv.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            _dgv.TotalRowHeight = 25;
            // 
            // _toolbar
            // 
            _toolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _toolbar.Dock = DockStyle.Top;
            _toolbar.Location = new Point(0, 0);
            _toolbar.Margin = new Padding(0);
            _toolbar.MinimumSize = new Size(310, 24);
            _toolbar.Name = "_toolbar";
            _toolbar.Size = new Size(884, 28);
            _toolbar.TabIndex = 14;
            // 
            // FrmProductUnitList
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(884, 461);
            Controls.Add(_dgv);
            Controls.Add(_toolbar);
            Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            MinimumFormSize = new Size(900, 500);
            MinimumSize = new Size(900, 500);
            Name = "FrmProductUnitList";
            Text = "واحدهای کالا";
            ((System.ComponentModel.ISupportInitialize)_dgv).EndInit();
            ResumeLayout(false);
        }

        #endregion طراحی فرم
    }
}
