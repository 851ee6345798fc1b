/*
 * A product profile report window that shows one of nine read-only grids inside a shared panel and
 * exports or charts whichever grid is visible. The constructor starts the initial data load and,
 * when a product id is supplied, the profile load; with no product it disables the report buttons
 * instead. ShowGrid hides every grid and the record-count label through HideAllGrids, then docks
 * the chosen grid to fill the panel. GetVisibleGrid reads that state back, so the PDF, Excel and
 * chart actions all act on the same grid. Warehouse choices come from the database through the
 * injected context factory and drive _recordId.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Theming;
using Belvivex.App.Utilities.DataGridViewExport;
using QuestPDF.Infrastructure;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Belvivex.App.Forms.Reports.Prd
{
    public partial class FrmPrdProfileReport : BaseForm
    {
        #region DECLARATIONS

        /// <summary>
        /// Starts at 1 and is overwritten with the chosen warehouse's Id by the combo's selection
        /// handler; choosing the leading entry stores 0.
        /// </summary>
        long _recordId = 1;
        /// <summary>
        /// Set from the constructor argument; a value of 0 or less means no product was given,
        /// which leaves the report buttons disabled.
        /// </summary>
        long _productId = 0;

        string _fromDate = string.Empty;
        string _toDate = string.Empty;

        // کنترل نمایش تعداد رکوردها
        private Label lblRecordCount = new Label();

        /// <summary>
        /// Each query opens its own short-lived context from this factory and disposes it inside a
        /// using block, so no context is shared between calls.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private CancellationTokenSource _cts;
        private CancellationTokenSource _loadCts;

        private IContainer components;
        private FlowLayoutPanel flpButtons;
        private Button btnReport1;
        private Button btnReport2;
        private Button btnReport3;
        private Button btnReport4;
        private Button btnReport5;
        private Button btnReport6;
        private Button btnReport7;
        private Button btnReport8;
        private Button btnReport9;
        private TableLayoutPanel tlpMain;
        private Panel pnlTop;
        private BaseToolbar baseToolbar;
        private Panel pnlGrids;
        private DataGridViewTotals dgvReport2;
        private DataGridViewTotals dgvReport9;
        private DataGridViewTotals dgvReport7;
        private DataGridViewTotals dgvReport3;
        private DataGridViewTotals dgvReport8;
        private DataGridViewTotals dgvReport4;
        private DataGridViewTotals dgvReport6;
        private DataGridViewTotals dgvReport5;
        private DataGridViewTotals dgvProfile;

        #endregion

        /// <summary>
        /// Both loads run through RunWithHiddenLoading, with the initial load queued first.
        /// </summary>
        public FrmPrdProfileReport(IDbContextFactory<DBContext> dbContextFactory, long productId)
        {
            InitializeComponent();
            _productId = productId;
            _dbContextFactory = dbContextFactory;

            this.RunWithHiddenLoading(LoadInitialDataAsync, ela.jfo.vd());

            // The early return skips SetButtonsEnabled(false), so buttons stay enabled only when a
            // real product id arrives.
            if (_productId > 0)
            {
                this.RunWithHiddenLoading(LoadProductProfileAsync, ela.jfo.vd());
                return;
            }

            SetButtonsEnabled(false);
        }

        private void ApplyPermissions()
        {
            // Each export or chart toolbar button is shown only when its permission check passes;
            // a hidden button cannot be clicked.
            baseToolbar.BtnToPDF.Visible = Session.PermissionService.Check(ela.jfo.alF());
            baseToolbar.BtnToExcel.Visible = Session.PermissionService.Check(ela.jfo.ale());
            baseToolbar.BtnToChart.Visible = Session.PermissionService.Check(ela.jfo.alt());
        }

        /// <summary>
        /// Handlers are added with +=, not replaced, so calling this more than once would run each
        /// report handler once per call.
        /// </summary>
        private void WireButtonEvents()
        {
            btnReport1.Click += BtnReport1_Click;
            btnReport2.Click += BtnReport2_Click;
            btnReport3.Click += BtnReport3_Click;
            btnReport4.Click += BtnReport4_Click;
            btnReport5.Click += BtnReport5_Click;
            btnReport6.Click += BtnReport6_Click;
            btnReport7.Click += BtnReport7_Click;
            btnReport8.Click += BtnReport8_Click;
            btnReport9.Click += BtnReport9_Click;
        }

        /// <summary>
        /// Replaces the label created by the field initializer, starting hidden with fixed height
        /// and right-aligned text, and hooks the form's Shown event here.
        /// </summary>
        private void InitializeRecordCountLabel()
        {
            lblRecordCount = new Label
            {
                Name = ela.jfo.aUS(),
                Dock = DockStyle.Bottom,
                Height = 26,
                RightToLeft = RightToLeft.No,
                TextAlign = ContentAlignment.MiddleRight,
                Padding = new Padding(10, 0, 10, 0),
                BorderStyle = BorderStyle.None,
                Visible = false,
                Text = ela.jfo.Y()
            };
            // In WinForms docking, controls at the back of the z-order claim their edge first, so
            // sending the bottom-docked label back keeps it below a grid docked to Fill.
            pnlGrids.Controls.Add(lblRecordCount);
            lblRecordCount.SendToBack();
            Shown += FrmPrdProfileReport_Shown;
        }

        /// <summary>
        /// Layout is suspended while nine visibility changes happen, and the finally block resumes
        /// it even if one assignment throws.
        /// </summary>
        private void HideAllGrids()
        {
            pnlGrids.SuspendLayout();
            try
            {
                dgvProfile.Visible = false;
                dgvReport2.Visible = false;
                dgvReport3.Visible = false;
                dgvReport4.Visible = false;
                dgvReport5.Visible = false;
                dgvReport6.Visible = false;
                dgvReport7.Visible = false;
                dgvReport8.Visible = false;
                dgvReport9.Visible = false;

                // The label is sent back again so that it keeps its place at the bottom edge when
                // a grid is later brought to the front.
                if (lblRecordCount != null)
                {
                    lblRecordCount.Visible = false;
                    lblRecordCount.SendToBack();
                }
            }
            finally
            {
                pnlGrids.ResumeLayout();
            }
        }

        /// <summary>
        /// An empty grid hides the label instead of showing a zero; for 12 rows the text becomes
        /// the prefix string, then 12, then the suffix string.
        /// </summary>
        private void UpdateRecordCount(DataGridView grid)
        {
            if (lblRecordCount == null)
                return;

            int count = grid.Rows.Count;
            if (count == 0)
            {
                lblRecordCount.Visible = false;
                return;
            }

            lblRecordCount.Text = $"{ela.jfo.akA()}{count}{ela.jfo.aUs()}";
            lblRecordCount.Visible = true;
            lblRecordCount.SendToBack();
        }

        /// <summary>
        /// Builds the warehouse combo list from active warehouses sorted by name, with an Id 0
        /// entry placed ahead of them.
        /// </summary>
        private void LoadWarehouses()
        {
            using (var db = _dbContextFactory.CreateDbContext())
            {
                var warehouses = db.Warehouses
                    .Where(w => w.IsActive)
                    .Select(w => new WarehouseDto { Id = w.Id, Name = w.Name })
                    .OrderBy(w => w.Name)
                    .ToList();

                var items = new List<WarehouseDto>
                {
                    new WarehouseDto { Id = 0L, Name = ela.jfo.ari() }
                };
                items.AddRange(warehouses);

                // Clearing DataSource first drops the old binding so that the new list replaces it
                // rather than merging with it.
                baseToolbar.CmbSelectType3.DataSource = null;
                baseToolbar.CmbSelectType3.DataSource = items;
                baseToolbar.CmbSelectType3.DisplayMember = ela.jfo.If();
                baseToolbar.CmbSelectType3.ValueMember = ela.jfo.Ig();

                // Selection order: the warehouse with Id 1 if it is active, otherwise the first
                // active warehouse by name, otherwise the Id 0 entry. For active warehouses with
                // Ids 3 and 5 and no Id 1, items has three entries and index 1 selects the first
                // of them by name.
                if (warehouses.FirstOrDefault(w => w.Id == 1) != null)
                {
                    // Selected as the item itself: SelectedValue threw (NullReferenceException under Mono)
                    // with the value member the list is bound with.
                    baseToolbar.CmbSelectType3.SelectedItem = items.First(w => w.Id == 1);
                    return;
                }

                if (items.Count > 1)
                {
                    baseToolbar.CmbSelectType3.SelectedIndex = 1;
                    return;
                }

                baseToolbar.CmbSelectType3.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The current text box value is passed so that the picker opens on that date, and
        /// OnFromDateSelected receives the chosen value.
        /// </summary>
        private void ShowFromDatePicker()
        {
            string currentDate = baseToolbar.TxtFromDate.Text;
            FrmPersianDatePicker.ShowDatePicker(baseToolbar.TxtFromDate, OnFromDateSelected, this, true, 10, currentDate, FrmPersianDatePicker.DatePickerMode.Default, null);
        }

        /// <summary>
        /// Mirrors the from-date picker, bound to the to-date box and its own callback.
        /// </summary>
        private void ShowToDatePicker()
        {
            string currentDate = baseToolbar.TxtToDate.Text;
            FrmPersianDatePicker.ShowDatePicker(baseToolbar.TxtToDate, OnToDateSelected, this, true, 10, currentDate, FrmPersianDatePicker.DatePickerMode.Default, null);
        }

        private void ClearLiveSearch()
        {
            baseToolbar.TxtLiveSearch.Text = string.Empty;
        }

        /// <summary>
        /// Runs on every combo selection change and reloads the report for the selected warehouse
        /// through RunSafe.
        /// </summary>
        private void CmbWarehouse_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The cast yields null when nothing is selected, which leaves _recordId unchanged
                // and skips the reload.
                var warehouse = baseToolbar.CmbSelectType3.SelectedItem as WarehouseDto;
                if (warehouse == null)
                    return;

                _recordId = warehouse.Id;
                EventHandlerExtensions.RunSafe(ReloadReportAsync, ela.jfo.asd());
            }
            catch (Exception ex)
            {
                // The error is always logged, but the dialog is skipped if the form is already
                // disposed.
                AppLogger.LogError(ex, ela.jfo.aVy());
                if (!IsDisposed)
                    DialogHelper.ShowError(ela.jfo.aVZ() + ex.Message, ela.jfo.Fu());
            }
        }

        /// <summary>
        /// Needs a visible grid that has a data source; otherwise a warning box appears and nothing
        /// is exported.
        /// </summary>
        private void ExportToPdf()
        {
            try
            {
                var grid = GetVisibleGrid();
                if (grid == null || !grid.Visible || grid.DataSource == null)
                {
                    CustomMessageBox.Show(ela.jfo.abi(), ela.jfo.sj(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                string title = GetReportTitle(grid);
                // QuestPDF needs its license type set before it generates a document, so this line
                // comes before the export call.
                QuestPDF.Settings.License = LicenseType.Professional;
                QuestPdfExportHelper.ExportToPdf(grid, title, true);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, ela.jfo.aVz());
                if (!IsDisposed)
                    CustomMessageBox.Show(ela.jfo.Ym() + ex.Message, ela.jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Unlike the PDF and chart actions, this check requires only a visible grid and does not
        /// test DataSource.
        /// </summary>
        private void ExportToExcel()
        {
            try
            {
                var grid = GetVisibleGrid();
                if (grid == null || !grid.Visible)
                {
                    CustomMessageBox.Show(ela.jfo.abi(), ela.jfo.sj(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // The file name is the current Persian date with one separator string swapped for
                // another, trimmed, then joined to the report title. The helper receives that name
                // plus an extension as its first argument and the bare name as its second.
                string fileName = DateTimeHelper.GetCurrentPersianDate().Replace(ela.jfo.EU(), ela.jfo.gb()).Trim() + ela.jfo.c() + GetReportTitle(grid);
                ExcelExportHelper.ExportToExcel(grid, fileName + ela.jfo.hX(), fileName);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, ela.jfo.avA());
                if (!IsDisposed)
                    CustomMessageBox.Show(ela.jfo.sh() + ex.Message, ela.jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Applies the same visible-grid and data-source check as the PDF export before opening the
        /// chart.
        /// </summary>
        private void ShowChart()
        {
            var grid = GetVisibleGrid();
            if (grid == null || !grid.Visible || grid.DataSource == null)
            {
                CustomMessageBox.Show(ela.jfo.abi(), ela.jfo.sj(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            OpenChartForm(grid);
        }

        private void OpenChartForm(DataGridView grid)
        {
            // Show(this) opens the chart window modeless and owned by this form, so the report
            // stays usable while the chart is open.
            new ChartForm(grid).Show(this);
        }

        /// <summary>
        /// Checks grids in a fixed order and returns the first visible one. Because ShowGrid hides
        /// all the others, normally at most one qualifies; null means no grid is showing.
        /// </summary>
        private DataGridView GetVisibleGrid()
        {
            if (dgvProfile.Visible) return dgvProfile;
            if (dgvReport2.Visible) return dgvReport2;
            if (dgvReport3.Visible) return dgvReport3;
            if (dgvReport4.Visible) return dgvReport4;
            if (dgvReport5.Visible) return dgvReport5;
            if (dgvReport6.Visible) return dgvReport6;
            if (dgvReport7.Visible) return dgvReport7;
            if (dgvReport8.Visible) return dgvReport8;
            if (dgvReport9.Visible) return dgvReport9;
            return null;
        }

        /// <summary>
        /// A null grid leaves the current display unchanged. Both the panel and the form suspend
        /// layout so that hiding, showing and docking are laid out in a single pass.
        /// </summary>
        private void ShowGrid(DataGridView grid)
        {
            if (grid == null)
                return;

            pnlGrids.SuspendLayout();
            SuspendLayout();
            try
            {
                HideAllGrids();
                grid.Visible = true;
                // Bringing the grid to the front makes it dock last, so Fill takes only the space
                // the bottom label leaves.
                grid.BringToFront();
                grid.Dock = DockStyle.Fill;
            }
            finally
            {
                pnlGrids.ResumeLayout();
                ResumeLayout();
            }
        }

        /// <summary>
        /// Applies one enabled state to all nine report buttons together.
        /// </summary>
        private void SetButtonsEnabled(bool enabled)
        {
            btnReport1.Enabled = enabled;
            btnReport2.Enabled = enabled;
            btnReport3.Enabled = enabled;
            btnReport4.Enabled = enabled;
            btnReport5.Enabled = enabled;
            btnReport6.Enabled = enabled;
            btnReport7.Enabled = enabled;
            btnReport8.Enabled = enabled;
            btnReport9.Enabled = enabled;
        }

        /// <summary>
        /// Configures the profile grid as a read-only, two-column grid without totals and with
        /// wrapped text. Returns early if the grid has not been created.
        /// </summary>
        private void SetupProfileGrid()
        {
            if (dgvProfile == null)
                return;

            dgvProfile.ShowTotals = false;
            dgvProfile.AutoGenerateColumns = false;
            dgvProfile.AllowUserToAddRows = false;
            dgvProfile.AllowUserToDeleteRows = false;
            dgvProfile.ReadOnly = true;
            dgvProfile.RowHeadersVisible = false;
            dgvProfile.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvProfile.EnableHeadersVisualStyles = false;
            dgvProfile.Dock = DockStyle.Fill;
            dgvProfile.DefaultCellStyle.Font = Session.CurrentFont;
            dgvProfile.ColumnHeadersDefaultCellStyle.Font = Session.FontNormalBold;
            dgvProfile.RightToLeft = RightToLeft.Yes;

            // Sets a non-public instance property of DataGridView to true by reflection; the
            // null-conditional makes this do nothing if no property with that name exists.
            typeof(DataGridView).GetProperty(ela.jfo.mP(), BindingFlags.Instance | BindingFlags.NonPublic)?.SetValue(dgvProfile, true);

            // AllCells row sizing together with wrapped cells lets each row grow tall enough for
            // multi-line text, while header height stays fixed at 32.
            dgvProfile.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            dgvProfile.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            dgvProfile.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dgvProfile.ColumnHeadersHeight = 32;

            // With AutoGenerateColumns off, only the columns added here appear, and each column
            // reads the table field named by its DataPropertyName, which here matches the column
            // Name.
            dgvProfile.Columns.Clear();
            dgvProfile.Columns.AddRange(new DataGridViewColumn[]
            {
                new DataGridViewTextBoxColumn
                {
                    // The first column is fixed at 150 pixels and bold; the second uses Fill mode,
                    // so it takes all remaining width.
                    Name = ela.jfo.LF(),
                    HeaderText = ela.jfo.aUT(),
                    DataPropertyName = ela.jfo.LF(),
                    Width = 150,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    SortMode = DataGridViewColumnSortMode.NotSortable,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleRight,
                        Font = Session.FontNormalBold,
                        Padding = new Padding(5, 2, 5, 2),
                        WrapMode = DataGridViewTriState.True
                    }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ela.jfo.aUt(),
                    HeaderText = ela.jfo.aUU(),
                    DataPropertyName = ela.jfo.aUt(),
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                    SortMode = DataGridViewColumnSortMode.NotSortable,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleLeft,
                        Padding = new Padding(5, 5, 15, 5),
                        WrapMode = DataGridViewTriState.True
                    }
                }
            });
        }

        /// <summary>
        /// Columns are cleared first so that binding a new table repeatedly does not pile up
        /// duplicate columns, and they are defined before DataSource is set because auto-generation
        /// is off.
        /// </summary>
        private void BindReport2Grid(DataTable table)
        {
            dgvReport2.Columns.Clear();
            dgvReport2.AutoGenerateColumns = false;
            dgvReport2.AllowUserToAddRows = false;
            dgvReport2.ReadOnly = true;

            // The totals row is turned off for this grid.
            var totalsGrid = dgvReport2;
            if (totalsGrid != null)
                totalsGrid.ShowTotals = false;

            dgvReport2.Columns.AddRange(new DataGridViewColumn[]
            {
                new DataGridViewTextBoxColumn
                {
                    // Six columns with fixed widths and no auto-sizing; the fifth applies a format
                    // string to its values.
                    Name = ela.jfo.BJ(),
                    HeaderText = ela.jfo.XQ(),
                    DataPropertyName = ela.jfo.BJ(),
                    Width = 50,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ela.jfo.ZJ(),
                    HeaderText = ela.jfo.Zj(),
                    DataPropertyName = ela.jfo.ZJ(),
                    Width = 200,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ela.jfo.ZI(),
                    HeaderText = ela.jfo.jx(),
                    DataPropertyName = ela.jfo.ZI(),
                    Width = 100,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ela.jfo.ZH(),
                    HeaderText = ela.jfo.ajl(),
                    DataPropertyName = ela.jfo.ZH(),
                    Width = 150,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ela.jfo.ay(),
                    HeaderText = ela.jfo.Zk(),
                    DataPropertyName = ela.jfo.ay(),
                    Width = 100,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleLeft,
                        Format = ela.jfo.fF()
                    }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ela.jfo.ark(),
                    HeaderText = ela.jfo.ahw(),
                    DataPropertyName = ela.jfo.ark(),
                    Width = 100,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None
                }
            });

            // Alternating row styling is applied after the table is bound, so it is set on the
            // grid as it will be shown.
            dgvReport2.DataSource = table;
            ThemeManager.SetupAlternatingRows(dgvReport2, CurrentTheme);
        }
    }
}
