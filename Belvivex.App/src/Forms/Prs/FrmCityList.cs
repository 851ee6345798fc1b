/*
 * Shows the cities with their county in a read-only grid and lets the user add, view, edit,
 * delete, search and export them. Each operation creates its own context from the factory and
 * disposes it afterwards. LoadDataAsync projects the query into anonymous rows, and the other
 * operations read the selected row's Id back from those rows by reflection. An edit is saved
 * through the same context that loaded the city, which stays open while the city form is shown, so
 * the form's changes to the tracked entity are what get written. The columns must be set up before
 * the first load, because the grid does not generate them.
 */
using System.Globalization;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using QuestPDF.Infrastructure;

namespace Belvivex.App.Forms.Prs
{
    /// <summary>
    /// لیست شهرها: opened from the main menu and, through AddNewAsync, from the person form to add
    /// a city under the county chosen there. Same layout and behaviour as FrmCountyList.
    /// </summary>
    public class FrmCityList : Common.BaseForm
    {
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// Source for the load in progress; each LoadDataAsync cancels and replaces it so that only
        /// the newest load fills the grid, and Dispose cancels it.
        /// </summary>
        private CancellationTokenSource _searchCts;
        private System.ComponentModel.IContainer components = null;
        private DataGridViewTotals dataGridView;
        private BaseToolbar dtpData;

        public FrmCityList(IDbContextFactory<DBContext> dbContextFactory)
        {
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            // Toolbar handlers and button visibility are set from the constructor, before Load
            // runs.
            this.RunWithHiddenLoading(SetupDataProcessing);
            this.Load += FrmCityList_Load;
        }

        private void FrmCityList_Load(object sender, EventArgs e)
        {
            try
            {
                // The columns have to come first: with AutoGenerateColumns off, rows bound by the
                // load show only in columns that already exist.
                SetupDataGridViewColumns();
                EventHandlerExtensions.RunSafe(() => LoadDataAsync());
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!this.IsDisposed)
                    CustomMessageBox.Show("خطای بارگذاری: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private async Task SetupDataProcessing()
        {
            // Each action goes through RunSafe; the two exports are called directly because they
            // catch their own exceptions.
            dtpData.AddClicked += (s, e) => EventHandlerExtensions.RunSafe(AddCityAsync);
            dtpData.DeleteClicked += (s, e) => EventHandlerExtensions.RunSafe(DeleteCityAsync);
            dtpData.ViewClicked += (s, e) => EventHandlerExtensions.RunSafe(() => OpenCityAsync(true));
            dtpData.EditClicked += (s, e) => EventHandlerExtensions.RunSafe(() => OpenCityAsync(false));
            dtpData.RefreshClicked += (s, e) => EventHandlerExtensions.RunSafe(() => LoadDataAsync());
            dtpData.ToPDFClicked += (s, e) => ExportToPdf();
            dtpData.ToExcelClicked += (s, e) => ExportToExcel();
            dtpData.LiveSearchChanged += (s, e) => EventHandlerExtensions.RunSafe(() => LoadDataAsync());
            dtpData.CancelSearchClicked += (s, e) => { dtpData.TxtLiveSearch.Text = string.Empty; };
            dtpData.ExitClicked += (s, e) => Close();
            await dtpData.AutoHideUnusedButtonsAsync();
            // These permission checks run after AutoHideUnusedButtonsAsync and decide the final
            // visibility of the five buttons; refresh, PDF, search and exit have no permission
            // check.
            dtpData.BtnAdd.Visible = Session.PermissionService.Check("CityAdd");
            dtpData.BtnDelete.Visible = Session.PermissionService.Check("CityDelete");
            dtpData.BtnView.Visible = Session.PermissionService.Check("CityView");
            dtpData.BtnEdit.Visible = Session.PermissionService.Check("CityEdit");
            dtpData.BtnToExcel.Visible = Session.PermissionService.Check("CityExcel");
        }

        /// <summary>
        /// Opens a new city under the given county (with none, the city form's county button sets
        /// it) and saves it when the dialog returns OK.
        /// Returns the new city's id and name, or (0, "") when nothing was saved.
        /// </summary>
        public async Task<(long Id, string Name)> AddNewAsync(long? countyId)
        {
            var newCity = new Cities { Name = "", Code = "", Description = "", IsActive = true };
            // A null county is passed to the form as 0.
            using var frm = new FrmCity(newCity, _dbContextFactory, true, false, countyId ?? 0L);
            // When the dialog is cancelled, nothing is written and the caller gets (0, "").
            if (await frm.ShowDialogAsync(this) != DialogResult.OK) return (0L, string.Empty);

            try
            {
                // A fresh context is created after the dialog closes. Add marks the city as Added
                // so FillNullTexts picks it up, and its Id is read only after saving, once any
                // database-generated key has been written back.
                await using var db = await _dbContextFactory.CreateDbContextAsync();
                db.Cities.Add(newCity);
                FillNullTexts(db);
                await db.SaveChangesAsync();
                return (newCity.Id, newCity.Name);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                // The inner exception's message is shown first, because EF Core's update
                // exceptions carry the database's own error as their inner exception.
                CustomMessageBox.Show("خطا در ذخیره اطلاعات: " + (ex.InnerException?.Message ?? ex.Message), "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return (0L, string.Empty);
            }
        }

        /// <summary>
        /// New rows get empty text instead of null in their text columns: the tables the login's
        /// schema step creates declare the model's text columns NOT NULL.
        /// </summary>
        private static void FillNullTexts(DBContext db)
        {
            // Uses reflection over every public property of each Added entry: a writable string
            // property that is not an indexer and holds null is set to empty. For example, a new
            // city whose Description is null is saved with "". Modified and Deleted entries are
            // left unchanged. The indexer test is needed because reading an indexer without
            // arguments throws.
            foreach (var entry in db.ChangeTracker.Entries().Where(e => e.State == EntityState.Added))
                foreach (var property in entry.Entity.GetType().GetProperties())
                    if (property.PropertyType == typeof(string) && property.CanWrite && property.GetIndexParameters().Length == 0 && property.GetValue(entry.Entity) == null)
                        property.SetValue(entry.Entity, string.Empty);
        }

        private long? SelectedId()
        {
            // The rows are anonymous types, so Id is read by reflection; when there is no current
            // row or no bound item, the result is null.
            if (dataGridView.CurrentRow?.DataBoundItem is not { } row) return null;
            var idValue = row.GetType().GetProperty("Id")?.GetValue(row);
            // Only a positive long counts; an Id of zero or a value that is not a long gives null,
            // and every caller then does nothing.
            return idValue is long id && id > 0 ? id : null;
        }

        private async Task AddCityAsync()
        {
            // As in the county list, the new city goes under the county of the selected row; with
            // no row selected, the city form opens with no county.
            long? countyId = null;
            if (SelectedId() is long currentId)
            {
                await using var db = await _dbContextFactory.CreateDbContextAsync();
                countyId = await db.Cities.Where(c => c.Id == currentId).Select(c => c.CountyId).FirstOrDefaultAsync();
            }
            var (id, _) = await AddNewAsync(countyId);
            // The grid reloads only when a city was saved and the form is still open.
            if (id > 0 && !this.IsDisposed) await LoadDataAsync();
        }

        private async Task OpenCityAsync(bool readOnly)
        {
            if (SelectedId() is not long currentId) return;
            await using var db = await _dbContextFactory.CreateDbContextAsync();
            // The two navigations are loaded so the city form receives them already filled in.
            var city = await db.Cities
                .Include(c => c.InsertedByNavigation)
                .Include(c => c.UpdatedByNavigation)
                .FirstOrDefaultAsync(c => c.Id == currentId);
            // The form may have been closed while the query was awaited.
            if (city == null || this.IsDisposed) return;

            using var frm = new FrmCity(city, _dbContextFactory, false, readOnly, city.CountyId);
            // The context stays open across the dialog so the city stays tracked and
            // SaveChangesAsync finds the form's changes; a read-only view never saves.
            if (await frm.ShowDialogAsync(this) == DialogResult.OK && !readOnly)
            {
                try
                {
                    FillNullTexts(db);
                await db.SaveChangesAsync();
                    if (!this.IsDisposed) await LoadDataAsync();
                }
                catch (Exception ex)
                {
                    AppLogger.LogError(ex);
                    if (!this.IsDisposed)
                        CustomMessageBox.Show("خطا در ذخیره اطلاعات: " + (ex.InnerException?.Message ?? ex.Message), "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private async Task DeleteCityAsync()
        {
            if (SelectedId() is not long currentId) return;
            await using var db = await _dbContextFactory.CreateDbContextAsync();
            var city = await db.Cities.FirstOrDefaultAsync(c => c.Id == currentId);
            if (city == null) return;
            // The user confirms before any reference check runs.
            if (!DialogHelper.ShowQuestion("آیا از حذف شهر «" + city.Name + "» اطمینان دارید؟", "تایید حذف"))
                return;

            // Cities that persons still refer to are refused, as counties are in the county list.
            if (await db.Persons.AnyAsync(p => p.CityId == city.Id))
            {
                CustomMessageBox.Show("امکان حذف این شهر وجود ندارد، زیرا برای آن هنوز شخصی ثبت شده است.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                db.Cities.Remove(city);
                FillNullTexts(db);
                await db.SaveChangesAsync();
                if (!this.IsDisposed) await LoadDataAsync();
            }
            catch (DbUpdateException ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show("این شهر به دلیل ثبت اطلاعاتی در بخش‌های دیگر برنامه، قابل حذف نمی باشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ExportToPdf()
        {
            // The grid is disabled while a load runs, so an export does nothing during that time.
            if (!dataGridView.Enabled) return;
            try
            {
                // QuestPDF needs a license type set before it builds a document.
                QuestPDF.Settings.License = LicenseType.Community;
                QuestPdfExportHelper.ExportToPdf(dataGridView, "گزارش شهرها", true);
            }
            catch (Exception ex)
            {
                if (!this.IsDisposed)
                    CustomMessageBox.Show("خطا در ایجاد فایل PDF: " + ex.Message);
            }
        }

        private void ExportToExcel()
        {
            if (!dataGridView.Enabled) return;
            try
            {
                if (dataGridView.Rows.Count == 0)
                {
                    CustomMessageBox.Show("داده‌ای برای خروجی وجود ندارد.", "هشدار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Slashes in the Persian date are replaced with dashes because a file name cannot
                // contain "/"; the same text without the extension is also passed as the last
                // argument.
                string fileName = DateTimeHelper.GetCurrentPersianDate().Replace("/", "-").Trim() + "_لیست_شهرها";
                ExcelExportHelper.ExportToExcel(dataGridView, fileName + ".xlsx", fileName);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!this.IsDisposed)
                    CustomMessageBox.Show("خطا در ایجاد فایل اکسل: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void SetupDataGridViewColumns()
        {
            dataGridView.PermanentlyHiddenColumns.Add("Id");
            dataGridView.ShowTotals = false;
            // Clearing first stops a second call from adding the columns twice; with
            // AutoGenerateColumns off, the rows' Radif property gets no column.
            dataGridView.Columns.Clear();
            dataGridView.AutoGenerateColumns = false;
            dataGridView.AllowUserToAddRows = false;
            dataGridView.ReadOnly = true;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            var columns = new[]
            {
                ("Code", "کد", 50),
                ("CountyName", "شهرستان", 120),
                ("Name", "شهر", 150),
                ("Description", "توضیحات", 250),
                ("IsActive", "وضعیت", 50),
                ("Id", "شماره شناسایی", 0)
            };
            foreach (var (name, header, width) in columns)
            {
                // IsActive is a boolean, so it gets a check box column; every other column is a
                // text column.
                DataGridViewColumn column = name == "IsActive" ? new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
                column.Name = name;
                column.HeaderText = header;
                column.Width = Math.Max(width, 5); // a hidden (0) column at the grid's minimum width
                column.DataPropertyName = name;
                // A width of 0 hides the column, which here is Id.
                column.Visible = width > 0;
                dataGridView.Columns.Add(column);
            }
        }

        private async Task LoadDataAsync()
        {
            try
            {
                // Cancelling makes an earlier load's query throw OperationCanceledException, which
                // that load ignores; its source is then disposed and replaced by a new one.
                _searchCts?.Cancel();
                _searchCts?.Dispose();
                _searchCts = new CancellationTokenSource();
                var cancellationToken = _searchCts.Token;
                // The search text is read before any await, so the query uses the text that
                // started this load.
                var searchText = dtpData.TxtLiveSearch.Text;
                // Disabling the grid blocks exports, and clearing DataSource removes the old rows
                // until the new ones arrive.
                if (!this.IsDisposed) { dataGridView.Enabled = false; dataGridView.DataSource = null; }

                await using var db = await _dbContextFactory.CreateDbContextAsync(cancellationToken);
                IQueryable<Cities> query = db.Cities.Include(c => c.County);
                if (!string.IsNullOrWhiteSpace(searchText))
                    query = query.Where(c => c.Name.Contains(searchText) || c.Description.Contains(searchText));

                var cities = await query.OrderBy(c => c.County.Name).ThenBy(c => c.Name).ToListAsync(cancellationToken);
                // A newer load may have started while this query ran; throwing here keeps the
                // older result out of the grid.
                cancellationToken.ThrowIfCancellationRequested();

                if (!this.IsDisposed)
                {
                    // Radif is the 1-based position in the county-then-city order, so the third
                    // city listed gets 3; CountyName is null for a city that has no county.
                    dataGridView.DataSource = new SortableBindingList<object>(
                        cities.Select((c, index) => new
                        {
                            Radif = index + 1,
                            c.Code,
                            c.Name,
                            CountyName = c.County?.Name,
                            c.Description,
                            c.IsActive,
                            c.Id
                        }).ToList<object>());
                    ThemeManager.SetupAlternatingRows(dataGridView, CurrentTheme);
                    dataGridView.ClearSelection();
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                if (!this.IsDisposed)
                    CustomMessageBox.Show("خطا در بارگیری شهرها: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                AppLogger.LogError(ex);
            }
            finally
            {
                // The grid is re-enabled on every path, including cancellation.
                if (!this.IsDisposed) dataGridView.Enabled = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Cancelling the running load stops it from binding rows after the form is gone.
                _searchCts?.Cancel();
                _searchCts?.Dispose();
                _searchCts = null;
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The toolbar sits at the top with the grid below it, and the grid is anchored on all
        /// sides so it grows with the form.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            dataGridView = new DataGridViewTotals();
            dtpData = new BaseToolbar();
            ((System.ComponentModel.ISupportInitialize)dataGridView).BeginInit();
            SuspendLayout();
            // 
            // dataGridView
            // 
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToOrderColumns = true;
            dataGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dataGridView.BackgroundColor = System.Drawing.Color.FromArgb(127, 179, 201);
            dataGridView.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle1.Font = new System.Drawing.Font("B Koodak", 10F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dataGridView.ColumnHeadersHeight = 32;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("B Mitra", 9.2F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.SteelBlue;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            dataGridView.DefaultCellStyle = dataGridViewCellStyle2;
            dataGridView.EnableHeadersVisualStyles = false;
            dataGridView.Font = new System.Drawing.Font("B Mitra", 9.2F);
            dataGridView.Location = new System.Drawing.Point(0, 32);
            dataGridView.Name = "dataGridView";
            dataGridView.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle3.Font = new System.Drawing.Font("B Mitra", 9.2F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            dataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            dataGridView.RowHeadersWidth = 20;
            dataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridView.Size = new System.Drawing.Size(884, 430);
            dataGridView.TabIndex = 13;
            dataGridView.TotalRowBackColor = System.Drawing.Color.FromArgb(106, 168, 177);
            dataGridView.TotalRowFont = new System.Drawing.Font("B Mitra", 9.2F);
            dataGridView.TotalRowForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dataGridView.TotalRowHeight = 25;
            // 
            // dtpData
            // 
            dtpData.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            dtpData.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            dtpData.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            dtpData.Font = new System.Drawing.Font("B Mitra", 9.2F);
            dtpData.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dtpData.Location = new System.Drawing.Point(0, -1);
            dtpData.Margin = new Padding(0);
            dtpData.MinimumSize = new System.Drawing.Size(500, 30);
            dtpData.Name = "toolbar";
            dtpData.RightToLeft = RightToLeft.Yes;
            dtpData.Size = new System.Drawing.Size(884, 30);
            dtpData.TabIndex = 14;
            // 
            // FrmCityList
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(884, 461);
            Controls.Add(dtpData);
            Controls.Add(dataGridView);
            MinimumFormSize = new System.Drawing.Size(900, 500);
            MinimumSize = new System.Drawing.Size(900, 500);
            Name = "FrmCityList";
            Text = "لیست شهرها";
            ((System.ComponentModel.ISupportInitialize)dataGridView).EndInit();
            ResumeLayout(false);
        }
    }
}
