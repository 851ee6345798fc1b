/*
 * Lists project accounts in a read-only grid, with toolbar actions to add, view, edit, delete,
 * refresh, search and export to PDF or Excel. The constructor wires the toolbar and permissions
 * through a hidden-loading wrapper, and the Load event builds the grid columns before the first
 * query fills them. Every load opens a short-lived DbContext from the factory, projects the rows
 * into anonymous objects whose Id property is read back by reflection when a row is acted on, and
 * binds them as the grid's data source. Two cancellation sources are shared across calls: one
 * drops a superseded query and the other debounces typing.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.Acc.AccDefinitions
{
    public class FrmProjectAccountList : BaseForm
    {
        /// <summary>
        /// Each query and save creates and disposes its own context from this factory, so no
        /// tracked entities survive between operations.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;

        /// <summary>
        /// Owned by LoadData: a new load cancels and disposes the previous source, so only the
        /// latest query binds its rows to the grid.
        /// </summary>
        private CancellationTokenSource? _loadCts;
        /// <summary>
        /// Debounce source for live search: each keystroke cancels the previous pending 300 ms
        /// delay.
        /// </summary>
        private CancellationTokenSource? _searchCts;
        /// <summary>
        /// Set while the search text is cleared in code, so the resulting change event does not
        /// start a second, debounced reload.
        /// </summary>
        private bool _updatingSearchText;

        private IContainer components = null!;
        private global::Belvivex.App.Controls.DataGridViewTotals ProjectAccountsTable;
        private global::Belvivex.App.Controls.BaseToolbar ToolBar;

        public FrmProjectAccountList(IDbContextFactory<DBContext> dbContextFactory)
        {
            InitializeComponent();
            _dbContextFactory = dbContextFactory;

            // Toolbar wiring and permission checks run here, separately from the grid setup in the
            // Load handler below.
            this.RunWithHiddenLoading(() => LoadAsync());

            this.Load += (s, e) =>
            {
                try
                {
                    // Columns must exist before LoadData binds, because automatic column
                    // generation is turned off and cells map to columns only through
                    // DataPropertyName.
                    ConfigureGridColumns();
                    EventHandlerExtensions.RunSafe(() => LoadData());
                }
                catch (Exception ex)
                {
                    AppLogger.LogError(ex);
                    if (!IsDisposed)
                        CustomMessageBox.Show("خطا در بارگذاری: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };
        }

        private async Task LoadAsync()
        {
            // Permissions are applied after AutoHideUnusedButtonsAsync, so for these six buttons
            // the permission check sets the final visibility.
            await InitializeToolbarAsync();
            ApplyPermissions();
        }

        private async Task InitializeToolbarAsync()
        {
            ToolBar.AddClicked += (s, e) => EventHandlerExtensions.RunSafe(() => BtnAdd_ClickAsync());
            ToolBar.DeleteClicked += (s, e) => EventHandlerExtensions.RunSafe(() => BtnDelete_ClickAsync());
            ToolBar.ViewClicked += (s, e) => EventHandlerExtensions.RunSafe(() => BtnView_ClickAsync());
            ToolBar.EditClicked += (s, e) => EventHandlerExtensions.RunSafe(() => BtnEdit_ClickAsync());
            ToolBar.RefreshClicked += (s, e) => EventHandlerExtensions.RunSafe(() => BtnRefresh_ClickAsync());
            ToolBar.ToPDFClicked += BtnToPDF_Click;
            ToolBar.ToExcelClicked += BtnToExcel_Click;
            ToolBar.LiveSearchChanged += (s, e) => EventHandlerExtensions.RunSafe(() => Cmb_LiveSearchChanged(s, e));
            ToolBar.CancelSearchClicked += (s, e) => EventHandlerExtensions.RunSafe(() => BtnCancelSearch_Click(s, e));
            ToolBar.ExitClicked += BtnExit_Click;

            await ToolBar.AutoHideUnusedButtonsAsync();
        }

        private void ApplyPermissions()
        {
            // Each call sets visibility directly, so a denied permission hides the button no
            // matter what the toolbar set earlier.
            ToolBar.BtnAdd.Visible = Session.PermissionService.Check(TalnoTec.Dtos.AccessServices.Enums.PermissionActionsForAcc.Add);
            ToolBar.BtnDelete.Visible = Session.PermissionService.Check(TalnoTec.Dtos.AccessServices.Enums.PermissionActionsForAcc.Delete);
            ToolBar.BtnView.Visible = Session.PermissionService.Check(TalnoTec.Dtos.AccessServices.Enums.PermissionActionsForAcc.View);
            ToolBar.BtnEdit.Visible = Session.PermissionService.Check(TalnoTec.Dtos.AccessServices.Enums.PermissionActionsForAcc.Edit);
            // The single Export permission controls both export buttons.
            ToolBar.BtnToExcel.Visible = Session.PermissionService.Check(TalnoTec.Dtos.AccessServices.Enums.PermissionActionsForAcc.Export);
            ToolBar.BtnToPDF.Visible = Session.PermissionService.Check(TalnoTec.Dtos.AccessServices.Enums.PermissionActionsForAcc.Export);
        }

        /// <summary>
        /// Defines the fixed columns; each Name and DataPropertyName must match a property of the
        /// anonymous row built in LoadData, or that column stays empty.
        /// </summary>
        private void ConfigureGridColumns()
        {
            // Id stays in the grid as a hidden column and is kept out of whatever the grid treats
            // as permanently hidden, while row actions read it from the bound object rather than
            // from a cell.
            ProjectAccountsTable.PermanentlyHiddenColumns.Add("Id");
            ProjectAccountsTable.ShowTotals = false;

            // Clearing first means a second call rebuilds the columns instead of appending
            // duplicates.
            ProjectAccountsTable.Columns.Clear();
            ProjectAccountsTable.AutoGenerateColumns = false;
            ProjectAccountsTable.AllowUserToAddRows = false;
            ProjectAccountsTable.ReadOnly = true;
            ProjectAccountsTable.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // A width of 0 marks a column as hidden; the Type text only selects formatting below.
            var cols = new (string Name, string Header, int Width, string Type)[]
            {
                ("RowNum", "ردیف", 50, "int"),
                ("InsertDate", "تاریخ", 90, "string"),
                ("ProjectType", "نوع", 200, "string"),
                ("Code", "کد", 70, "string"),
                ("Name", "نام", 200, "string"),
                ("FromDate", "از تاریخ", 90, "string"),
                ("ToDate", "تا تاریخ", 90, "string"),
                ("Budget", "بودجه", 120, "decimal"),
                ("Description", "توضیحات", 250, "string"),
                ("IsActive", "فعال", 50, "bool"),
                ("Id", "Id", 0, "int")
            };

            foreach (var col in cols)
            {
                // IsActive is the only check box column; every other entry becomes a text column.
                if (col.Name == "IsActive")
                {
                    var chk = new DataGridViewCheckBoxColumn
                    {
                        Name = col.Name,
                        HeaderText = col.Header,
                        Width = col.Width,
                        DataPropertyName = col.Name,
                        Visible = col.Width > 0
                    };
                    ProjectAccountsTable.Columns.Add(chk);
                }
                else
                {
                    var text = new DataGridViewTextBoxColumn
                    {
                        Name = col.Name,
                        HeaderText = col.Header,
                        Width = Math.Max(col.Width, 5), // a hidden (0) column at the grid's minimum width
                        DataPropertyName = col.Name,
                        Visible = col.Width > 0
                    };

                    if (col.Name == "RowNum" || col.Name == "Code" || col.Name == "InsertDate" || col.Name == "FromDate" || col.Name == "ToDate")
                    {
                        text.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    }

                    if (col.Type == "decimal")
                    {
                        // N0 rounds to whole numbers with group separators, e.g. a budget of
                        // 1234567.6 shows as 1,234,568 in an invariant-style culture.
                        text.DefaultCellStyle.Format = "N0";
                    }

                    ProjectAccountsTable.Columns.Add(text);
                }
            }
        }

        /// <summary>
        /// Loads projects filtered by searchText, or all of them when it is empty or whitespace.
        /// Reloads after add, edit and delete pass the toolbar's current text, so the filter stays
        /// in effect.
        /// </summary>
        private async Task LoadData(string searchText = "")
        {
            // Cancelling here makes an older query still running end with
            // OperationCanceledException, which is swallowed below, so its results never replace
            // newer ones.
            _loadCts?.Cancel();
            _loadCts?.Dispose();
            _loadCts = new CancellationTokenSource();
            var token = _loadCts.Token;

            if (!IsDisposed)
            {
                // The grid stays disabled until the finally block; the export handlers check
                // Enabled so they never export a half-loaded grid.
                ProjectAccountsTable.Enabled = false;
                ProjectAccountsTable.DataSource = null;
            }

            try
            {
                await using var context = await _dbContextFactory.CreateDbContextAsync(token);

                var query = context.ProjectAccounts.AsQueryable();

                if (!string.IsNullOrWhiteSpace(searchText))
                {
                    // The filter is built into the query, so matching happens in the database;
                    // Description is checked for null because it is optional.
                    query = query.Where(x =>
                        x.Name.Contains(searchText) ||
                        x.Code.Contains(searchText) ||
                        (x.Description != null && x.Description.Contains(searchText)));
                }

                token.ThrowIfCancellationRequested();

                // Code is a string, so the order is by text; zero-padded codes from
                // GenerateNewCode still sort numerically, e.g. "00009" before "00010".
                var data = await query.OrderBy(x => x.Code).ToListAsync(token);

                token.ThrowIfCancellationRequested();

                // The form may have closed during the awaits, so every UI access after an await is
                // guarded by IsDisposed.
                if (!IsDisposed)
                {
                    // RowNum comes from the position after ordering by Code, e.g. the third code
                    // gets 3. It is stored in the row, so it travels with that row when the
                    // SortableBindingList is sorted by another column.
                    var projects = new SortableBindingList<object>(
                        data.Select((x, i) => new
                        {
                            RowNum = i + 1,
                            InsertDate = DateTimeHelper.ToPersianDate(x.InsertServerDateTime),
                            ProjectType = x.ProjectType,
                            Code = x.Code,
                            Name = x.Name,
                            FromDate = DateTimeHelper.ToPersianDate(x.StartDate),
                            ToDate = DateTimeHelper.ToPersianDate(x.EndDate),
                            Budget = x.Budget,
                            IsActive = x.IsActive,
                            Description = x.Description,
                            Id = x.Id
                        }).ToList()
                    );

                    if (!IsDisposed)
                    {
                        ProjectAccountsTable.DataSource = projects;
                        // Alternating row colours are reapplied after every bind so they follow
                        // the current theme.
                        ThemeManager.SetupAlternatingRows(ProjectAccountsTable, CurrentTheme);
                        ProjectAccountsTable.ClearSelection();
                    }
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                if (!IsDisposed)
                    CustomMessageBox.Show($"خطا در بارگذاری اطلاعات: {ex.Message}", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);

                AppLogger.LogError(ex);
            }
            finally
            {
                if (!IsDisposed)
                    ProjectAccountsTable.Enabled = true;
            }
        }

        /// <summary>
        /// Returns the highest all-digit Code plus one, padded to five digits. Every row is loaded
        /// into memory because the parse cannot be translated to SQL. For codes "00007", "A12" and
        /// "00012", "A12" is skipped, the max is 12 and the result is "00013"; with no numeric
        /// codes the default 0 gives "00001". D5 only sets a minimum, so 99999 + 1 becomes the
        /// six-digit "100000".
        /// </summary>
        private async Task<string> GenerateNewCode()
        {
            await using var context = await _dbContextFactory.CreateDbContextAsync();

            var maxCode = (await context.ProjectAccounts.ToListAsync())
                .Where(x => x.Code != null && int.TryParse(x.Code, out _))
                .Select(x => int.Parse(x.Code))
                .DefaultIfEmpty(0)
                .Max();

            var newCode = maxCode + 1;
            return newCode.ToString("D5");
        }

        private async Task BtnAdd_ClickAsync()
        {
            // Prefills defaults for the new project, including the current user and company from
            // the session; nothing is saved here.
            var newProject = new ProjectAccounts();
            newProject.Code = await GenerateNewCode();
            newProject.Name = "پروژه جدید";
            newProject.IsActive = true;
            newProject.InsertedBy = Session.Current.UserId;
            newProject.CompanyId = Session.Current.CompanyId;

            var form = new FrmProjectAccount(newProject, _dbContextFactory, true);
            // The grid reloads only on OK, so a cancelled dialog leaves the list as it was.
            if (await form.ShowDialogAsync(this) == DialogResult.OK)
            {
                if (!IsDisposed)
                    await LoadData(ToolBar.TxtLiveSearch.Text);
            }
        }

        private async Task BtnDelete_ClickAsync()
        {
            if (ProjectAccountsTable.CurrentRow == null)
                return;

            var rowData = ProjectAccountsTable.CurrentRow.DataBoundItem;
            if (rowData == null)
                return;

            // Reads Id by reflection from the anonymous row built in LoadData; renaming that
            // property would make GetProperty return null and throw here.
            var projectId = (long?)rowData.GetType().GetProperty("Id")!.GetValue(rowData);
            if (!projectId.HasValue || projectId.Value <= 0) return;

            await using var context = await _dbContextFactory.CreateDbContextAsync();
            // The entity is loaded by Id rather than taken from the grid row, because the row
            // holds only a display projection.
            var project = await context.ProjectAccounts.FirstOrDefaultAsync(x => x.Id == projectId.Value);

            if (project != null)
                await DeleteProjectAsync(context, project);
        }

        private async Task DeleteProjectAsync(DBContext context, ProjectAccounts project)
        {
            // Deletion happens only after the user confirms; declining returns without touching
            // the database.
            if (!DialogHelper.ShowQuestion($"حذف پروژه '{project.Name}'؟", "حذف"))
                return;

            try
            {
                // Fetches the row again by Id on the same context and reports "not found" if it is
                // gone.
                var existing = await context.ProjectAccounts.FirstOrDefaultAsync(x => x.Id == project.Id);
                if (existing == null)
                {
                    if (!IsDisposed)
                        CustomMessageBox.Show("پروژه یافت نشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                context.ProjectAccounts.Remove(existing);
                await context.SaveChangesAsync();

                if (!IsDisposed)
                {
                    // The grid reloads before the success message appears, so the row is already
                    // gone when the user sees it.
                    await LoadData(ToolBar.TxtLiveSearch.Text);
                    CustomMessageBox.Show("پروژه با موفقیت حذف شد.", "موفق", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (DbUpdateException ex)
            {
                if (!IsDisposed)
                    CustomMessageBox.Show("این پروژه در جای دیگری استفاده شده و قابل حذف نیست.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);

                AppLogger.LogError(ex);
            }
            catch (Exception ex)
            {
                if (!IsDisposed)
                    CustomMessageBox.Show("خطا در حذف: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);

                AppLogger.LogError(ex);
            }
        }

        private async Task BtnView_ClickAsync()
        {
            if (ProjectAccountsTable.CurrentRow == null)
                return;

            var rowData = ProjectAccountsTable.CurrentRow.DataBoundItem;
            if (rowData == null)
                return;

            // Unlike delete, this cast assumes Id is never null; a null value would throw when
            // unboxed.
            var projectId = (long)rowData.GetType().GetProperty("Id")!.GetValue(rowData)!;
            if (projectId <= 0) return;

            await using var context = await _dbContextFactory.CreateDbContextAsync();
            // Both user navigations are included so the form can show who inserted and who last
            // updated the record after this context is disposed.
            var project = await context.ProjectAccounts
                .Include(x => x.InsertedByNavigation)
                .Include(x => x.UpdatedByNavigation)
                .FirstOrDefaultAsync(x => x.Id == projectId);

            if (project != null)
            {
                if (!IsDisposed)
                {
                    using var form = new FrmProjectAccount(project, _dbContextFactory, false, true);
                    // The form is disposed when the method ends, after ShowAsync completes; no
                    // reload follows because viewing changes nothing.
                    await form.ShowAsync(this);
                }
            }
        }

        private async Task BtnEdit_ClickAsync()
        {
            if (ProjectAccountsTable.CurrentRow == null)
                return;

            var rowData = ProjectAccountsTable.CurrentRow.DataBoundItem;
            if (rowData == null)
                return;

            var projectId = (long)rowData.GetType().GetProperty("Id")!.GetValue(rowData)!;
            if (projectId <= 0) return;

            await using var context = await _dbContextFactory.CreateDbContextAsync();
            // Loads the same navigations as the view path, so the edit form gets the same data.
            var project = await context.ProjectAccounts
                .Include(x => x.InsertedByNavigation)
                .Include(x => x.UpdatedByNavigation)
                .FirstOrDefaultAsync(x => x.Id == projectId);

            if (project != null)
                await EditProjectAsync(context, project);
        }

        private async Task EditProjectAsync(DBContext context, ProjectAccounts project)
        {
            var form = new FrmProjectAccount(project, _dbContextFactory, false);
            if (await form.ShowDialogAsync(this) == DialogResult.OK)
            {
                if (!IsDisposed)
                    await LoadData(ToolBar.TxtLiveSearch.Text);
            }
        }

        private async Task BtnRefresh_ClickAsync()
        {
            // The try/finally makes sure the flag is cleared even if setting the text throws, so
            // live search is not left switched off.
            _updatingSearchText = true;
            try
            {
                ToolBar.TxtLiveSearch.Text = string.Empty;
            }
            finally
            {
                _updatingSearchText = false;
            }

            // Reloads right away with an empty filter instead of waiting for the debounce.
            await LoadData(string.Empty);
        }

        private void BtnToPDF_Click(object? sender, EventArgs e)
        {
            // Skips export while a load is running, since LoadData keeps the grid disabled until
            // it finishes.
            if (!ProjectAccountsTable.Enabled) return;

            try
            {
                // The QuestPDF license is set before every export, so it is in place before the
                // helper renders.
                QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Professional;
                QuestPdfExportHelper.ExportToPdf(ProjectAccountsTable, "لیست پروژه حسابداری"); // autoOpen: the helper does not open the file
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show("خطا در تبدیل به PDF: " + ex.Message);
            }
        }

        private void BtnToExcel_Click(object? sender, EventArgs e)
        {
            if (!ProjectAccountsTable.Enabled) return;

            try
            {
                if (ProjectAccountsTable.Rows.Count == 0)
                {
                    CustomMessageBox.Show("هیچ داده‌ای برای خروجی وجود ندارد.", "هشدار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Slashes in the date are replaced with dashes because a slash is not allowed in a
                // Windows file name.
                var date = DateTimeHelper.GetCurrentPersianDate().Replace("/", "-").Trim();
                var baseFileName = date + "_لیست پروژه حسابداری";
                ExcelExportHelper.ExportToExcel(ProjectAccountsTable, baseFileName + ".xlsx", baseFileName);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show("خطا در خروجی اکسل: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Waits 300 ms after each change and reloads only if no later change cancelled the delay,
        /// so fast typing runs one query after the user stops. LoadData's own cancellation then
        /// drops any query still in flight.
        /// </summary>
        private async Task Cmb_LiveSearchChanged(object? sender, EventArgs e)
        {
            // Changes made in code by refresh or cancel search return here, so they don't start
            // another reload.
            if (_updatingSearchText) return;

            _searchCts?.Cancel();
            _searchCts?.Dispose();
            _searchCts = new CancellationTokenSource();
            var token = _searchCts.Token;

            try
            {
                // Task.Delay throws OperationCanceledException when the token is cancelled, and
                // the catch below swallows it.
                await Task.Delay(300, token);
                token.ThrowIfCancellationRequested();

                await LoadData(ToolBar.TxtLiveSearch.Text);
            }
            catch (OperationCanceledException) { }
        }

        /// <summary>
        /// Does the same as refresh: clears the search text without triggering live search, then
        /// loads all rows.
        /// </summary>
        private async Task BtnCancelSearch_Click(object? sender, EventArgs e)
        {
            _updatingSearchText = true;
            try
            {
                ToolBar.TxtLiveSearch.Text = string.Empty;
            }
            finally
            {
                _updatingSearchText = false;
            }

            await LoadData(string.Empty);
        }

        private void BtnExit_Click(object? sender, EventArgs e)
        {
            Close();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                // Cancels any pending query or debounce so their continuations do not run against
                // a closing form; fields are set to null so a later call does not cancel a
                // disposed source.
                _loadCts?.Cancel();
                _loadCts?.Dispose();
                _loadCts = null;

                _searchCts?.Cancel();
                _searchCts?.Dispose();
                _searchCts = null;
            }
            catch { }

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

        /// <summary>
        /// The toolbar is added last, which puts it at the back of the z-order. WinForms docks it
        /// first at the top, and the Fill grid then takes the remaining space below it.
        /// </summary>
        private void InitializeComponent()
        {
            ProjectAccountsTable = new global::Belvivex.App.Controls.DataGridViewTotals();
            ToolBar = new global::Belvivex.App.Controls.BaseToolbar();

            ((ISupportInitialize)ProjectAccountsTable).BeginInit();
            SuspendLayout();

            ProjectAccountsTable.AllowUserToAddRows = false;
            ProjectAccountsTable.BackgroundColor = Color.FromArgb(127, 179, 201);
            ProjectAccountsTable.BorderStyle = BorderStyle.None;
            ProjectAccountsTable.ColumnHeadersHeight = 32;
            ProjectAccountsTable.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            ProjectAccountsTable.Dock = DockStyle.Fill;
            ProjectAccountsTable.EnableHeadersVisualStyles = false;
            ProjectAccountsTable.Font = new Font("Vazir", 9.5F);
            ProjectAccountsTable.Location = new Point(0, 30);
            ProjectAccountsTable.Name = "ProjectAccountsTable";
            ProjectAccountsTable.RowHeadersWidth = 20;
            ProjectAccountsTable.Size = new Size(1184, 451);
            ProjectAccountsTable.TabIndex = 13;

            ToolBar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ToolBar.BackColor = Color.FromArgb(232, 240, 242);
            ToolBar.Dock = DockStyle.Top;
            ToolBar.Font = new Font("Vazir", 9.5F);
            ToolBar.ForeColor = Color.FromArgb(26, 46, 53);
            ToolBar.Location = new Point(0, 0);
            ToolBar.Margin = new Padding(0);
            ToolBar.MinimumSize = new Size(500, 30);
            ToolBar.Name = "ToolBar";
            ToolBar.RightToLeft = RightToLeft.Yes;
            ToolBar.Size = new Size(1184, 30);
            ToolBar.TabIndex = 15;

            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(1184, 481);
            Controls.Add(ProjectAccountsTable);
            Controls.Add(ToolBar);
            Name = "FrmProjectAccountList";
            Text = "لیست پروژه حسابداری";

            ((ISupportInitialize)ProjectAccountsTable).EndInit();
            ResumeLayout(false);
        }
    }
}
