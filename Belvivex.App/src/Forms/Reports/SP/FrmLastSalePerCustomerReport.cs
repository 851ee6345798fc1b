/*
 * Shows each customer's most recent sale invoice within the chosen Persian years and optional date
 * bounds, along with the days since that sale and an active or dormant status measured against a
 * chosen day threshold. The constructor checks permission, wires the toolbar and fills the
 * warehouse, province, threshold and status combos; the Load event then builds the grid columns
 * and runs the first load. Every filter change stores its value in a _current field and calls
 * GetLastSales. GetLastSales snapshots those fields, queries sale invoices, keeps the newest one
 * per customer on a background thread and binds the rows. Each load owns a CancellationTokenSource
 * kept in _liveSearchCts, so a newer load supersedes an older one, and toolbar actions open the
 * selected row's invoice, profile or worksheet, or export the grid.
 */
using Belvivex.Core.Helpers;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.Reports.SP
{
    /// <summary>
    /// Report form built on BaseForm; all filter state lives in the _current fields and
    /// _selectedYears, and is read only once, at the start of each GetLastSales call.
    /// </summary>
    public class FrmLastSalePerCustomerReport : BaseForm
    {
        #region Private Fields
        /// <summary>
        /// Each loader and query creates its own short-lived context from this factory and disposes
        /// it when done.
        /// </summary>
        private readonly IDbContextFactory<Belvivex.Core.Data.DBContext> _dbContextFactory;
        /// <summary>
        /// 0 means all warehouses, matching the placeholder item LoadWarehouses puts at index 0;
        /// GetLastSales adds a warehouse condition only when this is above 0.
        /// </summary>
        private long _currentWarehouseId = 0;
        /// <summary>
        /// 0 means all provinces, as with the warehouse id; any value above 0 restricts invoices to
        /// persons in that province.
        /// </summary>
        private long _currentProvinceId = 0;
        /// <summary>
        /// Days a customer may go without a sale before counting as dormant; a row is dormant only
        /// when its day count is strictly greater, so with 30, a customer at 30 days is active and
        /// one at 31 is dormant.
        /// </summary>
        private int _currentDormantThreshold = 30;
        /// <summary>
        /// Holds one of the ReportTerms status keys; GetLastSales compares it with DormantOnly and
        /// ActiveOnly, and any other value keeps every row.
        /// </summary>
        private string _currentStatusFilter = ReportTerms.AllStatuses;

        /// <summary>
        /// Today's Persian year, taken from the first four characters of the current Persian date
        /// string; it becomes the only year when none has been picked.
        /// </summary>
        private readonly int _currentYear = int.Parse(DateTimeHelper.GetCurrentPersianDate().Substring(0, 4));
        /// <summary>
        /// Years checked in the year dialog; while this stays empty, GetLastSales falls back to
        /// _currentYear alone.
        /// </summary>
        private List<int> _selectedYears = [];
        /// <summary>
        /// Persian date strings from the date pickers; null or blank means no lower or upper bound.
        /// </summary>
        private string? _currentFromDate;
        private string? _currentToDate;
        /// <summary>
        /// Token source of the load now in progress; each GetLastSales call cancels and replaces
        /// it, and clears it in finally only if it still holds that call's own source.
        /// </summary>
        private CancellationTokenSource? _liveSearchCts;
        /// <summary>
        /// Token source for the live-search debounce wait; each new keystroke cancels and replaces
        /// the previous one.
        /// </summary>
        private CancellationTokenSource? _loadCts;
        private IContainer? components;
        /// <summary>
        /// Grid bound to LastSaleRow items, with a totals row over the monetary columns listed in
        /// SetupColumnConfigurations.
        /// </summary>
        private DataGridViewTotals? dgView;
        private BaseToolbar? btnsToolbar;
        private TableLayoutPanel? tableLayoutPanel1;
        private FlowLayoutPanel? FlFromDate;
        private FlowLayoutPanel? FlToDate;
        private FlowLayoutPanel? FlPeriodType;
        private FlowLayoutPanel? FlYear;
        private FlowLayoutPanel? FlMonth;
        private Label? label6;
        private Label? label7;
        private Label? label9;
        private Label? label8;
        private Button? BtnWizard;
        private CustomComboBox? cmbDormantThreshold;
        private CustomComboBox? cmbFollowUpStatus;
        private CustomComboBox? cmbProvinces;
        private CustomComboBox? cmbWarehouses;
        private FlowLayoutPanel? flowLayoutPanel3;
        #endregion

        #region Constructor and Form Events
        /// <summary>
        /// InitializeComponent runs first so the controls exist before the permission check; when
        /// DenyForm returns true the constructor stops there, so no handlers are wired and no data
        /// is loaded.
        /// </summary>
        public FrmLastSalePerCustomerReport(IDbContextFactory<Belvivex.Core.Data.DBContext> dbContextFactory)
        {
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            if (this.DenyForm())
                return;

            // Toolbar wiring and combo filling are handed to RunWithHiddenLoading; grid columns
            // and the first report load are left to FrmLoad.
            this.RunWithHiddenLoading(LoadDataInformation, nameof(LoadDataInformation));
            this.Load += FrmLoad;
        }

        /// <summary>
        /// Columns must exist before any data is bound, because SetupColumnConfigurations turns off
        /// AutoGenerateColumns and only the columns it adds are shown.
        /// </summary>
        private void FrmLoad(object? sender, EventArgs e)
        {
            try
            {
                SetupColumnConfigurations();
                // GetLastSales catches its own errors inside its try block, so the catch below
                // mostly sees failures from column setup.
                EventHandlerExtensions.RunSafe(GetLastSales, nameof(FrmLoad));
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!this.IsDisposed)
                    CustomMessageBox.Show($"خطا در پشتیبان گیری: {ex.Message}", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Order matters here. Toolbar handlers are attached and the toolbar hides its unused
        /// buttons first, then the combos are filled. SetupButtonVisibility runs last, so its
        /// permission-based visibility is what finally applies.
        /// </summary>
        private async Task LoadDataInformation()
        {
            await btnFormLoad();
            // Each Load method assigns a DataSource and a selection, which can raise the combo's
            // SelectedIndexChanged and so start a report load through the handlers wired in
            // InitializeComponent.
            LoadWarehouses();
            LoadProvinces();
            LoadDormantThresholds();
            LoadStatusFilters();
            SetupButtonVisibility();
        }

        /// <summary>
        /// Debounces typing. Each call cancels and disposes the previous wait's source, then waits
        /// 300 ms before loading. If "a" then "b" are typed 100 ms apart, the wait started by "a"
        /// is cancelled and only the one from "b" reaches GetLastSales.
        /// </summary>
        private async Task RunLiveSearch()
        {
            _loadCts?.Cancel();
            _loadCts?.Dispose();
            _loadCts = new CancellationTokenSource();
            var token = _loadCts.Token;

            try
            {
                // Short debounce so that fast typing triggers a single reload
                await Task.Delay(300, token);
                // The debounce token is not passed on; once the wait has finished, cancelling this
                // load is handled by GetLastSales' own token source.
                await GetLastSales();
            }
            catch (OperationCanceledException)
            {
                return; // A newer search started or the form closed — no-op
            }
        }

        /// <summary>
        /// Cancels any running load and any pending debounce so their continuations stop before
        /// they touch the closing form. Any exception from cancelling is swallowed, so the base
        /// closing handler is always reached.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs? e)
        {
            try
            {
                // The load's source is cancelled here but not disposed, because the GetLastSales
                // call that created it disposes it in its own finally.
                _liveSearchCts?.Cancel();
                _loadCts?.Cancel(); _loadCts?.Dispose(); _loadCts = null;
            }
            catch { }
            base.OnFormClosing(e!);
        }
        #endregion

        #region Designer Code
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the toolbar, a one-row, six-column filter strip and the grid. FlFromDate holds
        /// the dormant-threshold label and combo, FlToDate the status combo, FlMonth the province
        /// combo and FlYear the warehouse combo, while FlPeriodType holds only the year button.
        /// Each combo's SelectedIndexChanged is wired here, before the combos are filled, so
        /// filling them later raises those handlers.
        /// </summary>
        private void InitializeComponent()
        {
            var dataGridViewCellStyle1 = new DataGridViewCellStyle();
            var dataGridViewCellStyle2 = new DataGridViewCellStyle();
            var dataGridViewCellStyle3 = new DataGridViewCellStyle();

            // initialize controls
            this.dgView = new Controls.DataGridViewTotals();
            this.btnsToolbar = new Controls.BaseToolbar();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.FlPeriodType = new FlowLayoutPanel();
            this.BtnWizard = new Button();
            this.flowLayoutPanel3 = new FlowLayoutPanel();
            this.FlFromDate = new FlowLayoutPanel();
            this.label7 = new Label();
            this.cmbDormantThreshold = new Controls.CustomComboBox();
            this.FlToDate = new FlowLayoutPanel();
            this.label6 = new Label();
            this.cmbFollowUpStatus = new Controls.CustomComboBox();
            this.FlMonth = new FlowLayoutPanel();
            this.label9 = new Label();
            this.cmbProvinces = new Controls.CustomComboBox();
            this.FlYear = new FlowLayoutPanel();
            this.label8 = new Label();
            this.cmbWarehouses = new Controls.CustomComboBox();
            ((System.ComponentModel.ISupportInitialize)this.dgView).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.FlPeriodType.SuspendLayout();
            this.FlFromDate.SuspendLayout();
            this.FlToDate.SuspendLayout();
            this.FlMonth.SuspendLayout();
            this.FlYear.SuspendLayout();
            this.SuspendLayout();

            // 
            // dgBaseReport
            // 
            this.dgView.AllowUserToAddRows = false;
            this.dgView.AllowUserToOrderColumns = true;
            this.dgView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgView.BackgroundColor = System.Drawing.Color.FromArgb(168, 203, 216);
            this.dgView.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle1.Font = new Font(AppThemeTokens.FontFamily, 8.28F, FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.dgView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgView.ColumnHeadersHeight = 32;
            this.dgView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new Font(AppThemeTokens.FontFamily, 9.2F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(115, 206, 225);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            this.dgView.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgView.EnableHeadersVisualStyles = false;
            this.dgView.Font = new Font(AppThemeTokens.FontFamily, 9.2F);
            this.dgView.Location = new System.Drawing.Point(0, 73);
            this.dgView.Name = "dgBaseReport";
            this.dgView.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle3.Font = new Font(AppThemeTokens.FontFamily, 9.5F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            this.dgView.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgView.RowHeadersWidth = 15;
            this.dgView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgView.Size = new System.Drawing.Size(1084, 375);
            this.dgView.TabIndex = 13;
            this.dgView.TotalRowBackColor = System.Drawing.Color.FromArgb(106, 168, 177);
            this.dgView.TotalRowFont = new Font(AppThemeTokens.FontFamily, 9.5F);
            this.dgView.TotalRowForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.dgView.TotalRowHeight = 25;
            // 
            // btnsToolbar
            // 
            this.btnsToolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnsToolbar.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.btnsToolbar.Dock = DockStyle.Top;
            this.btnsToolbar.Font = new Font(AppThemeTokens.FontFamily, 9.2F);
            this.btnsToolbar.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnsToolbar.Location = new System.Drawing.Point(0, 3);
            this.btnsToolbar.Margin = new Padding(0);
            this.btnsToolbar.MinimumSize = new System.Drawing.Size(500, 25);
            this.btnsToolbar.Name = "baseToolbar1";
            this.btnsToolbar.RightToLeft = RightToLeft.Yes;
            this.btnsToolbar.Size = new System.Drawing.Size(1084, 29);
            this.btnsToolbar.TabIndex = 15;

            // tableLayoutPanel1
            this.tableLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            tableLayoutPanel1.ColumnCount = 6;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 125F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 235F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 237F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 243F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 210F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(FlPeriodType, 0, 0);
            tableLayoutPanel1.Controls.Add(flowLayoutPanel3, 5, 0);
            tableLayoutPanel1.Controls.Add(FlFromDate, 1, 0);
            tableLayoutPanel1.Controls.Add(FlToDate, 2, 0);
            tableLayoutPanel1.Controls.Add(FlMonth, 3, 0);
            tableLayoutPanel1.Controls.Add(FlYear, 4, 0);
            tableLayoutPanel1.Font = new Font(AppThemeTokens.FontFamily, 9.2F);
            tableLayoutPanel1.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            tableLayoutPanel1.Location = new System.Drawing.Point(1, 36);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Size = new System.Drawing.Size(1080, 35);
            tableLayoutPanel1.TabIndex = 31;
            // 
            // FlPeriodType
            // 
            this.FlPeriodType.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.FlPeriodType.Controls.Add(this.BtnWizard);
            this.FlPeriodType.Dock = DockStyle.Fill;
            this.FlPeriodType.Font = new Font(AppThemeTokens.FontFamily, 9.2F);
            this.FlPeriodType.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.FlPeriodType.Location = new System.Drawing.Point(958, 3);
            this.FlPeriodType.Name = "flPersonType";
            this.FlPeriodType.Padding = new Padding(3, 1, 3, 1);
            this.FlPeriodType.Size = new System.Drawing.Size(119, 29);
            this.FlPeriodType.TabIndex = 5;
            // 
            // BtnWizard
            // 
            this.BtnWizard.BackColor = System.Drawing.Color.Transparent;
            this.BtnWizard.BackgroundImage = Properties.Resources.Wizard24x24;
            this.BtnWizard.BackgroundImageLayout = ImageLayout.None;
            this.BtnWizard.FlatAppearance.BorderSize = 0;
            this.BtnWizard.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.BtnWizard.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.BtnWizard.FlatStyle = FlatStyle.Flat;
            this.BtnWizard.Font = new Font(AppThemeTokens.FontFamily, 9.2F);
            this.BtnWizard.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BtnWizard.Location = new System.Drawing.Point(9, 1);
            this.BtnWizard.Margin = new Padding(3, 0, 3, 0);
            this.BtnWizard.Name = "btnDetail";
            this.BtnWizard.RightToLeft = RightToLeft.No;
            this.BtnWizard.Size = new System.Drawing.Size(101, 26);
            this.BtnWizard.TabIndex = 28;
            this.BtnWizard.Text = ReportTerms.SelectYear;
            this.BtnWizard.TextAlign = ContentAlignment.MiddleRight;
            this.BtnWizard.UseVisualStyleBackColor = false;
            this.BtnWizard.Click += BtnSelectYears_Click;
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.flowLayoutPanel3.Dock = DockStyle.Fill;
            this.flowLayoutPanel3.Font = new Font(AppThemeTokens.FontFamily, 9.2F);
            this.flowLayoutPanel3.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.flowLayoutPanel3.Location = new System.Drawing.Point(3, 3);
            this.flowLayoutPanel3.Name = "flId";
            this.flowLayoutPanel3.Padding = new Padding(3);
            this.flowLayoutPanel3.Size = new System.Drawing.Size(24, 29);
            this.flowLayoutPanel3.TabIndex = 3;
            // 
            // FlFromDate
            // 
            this.FlFromDate.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.FlFromDate.Controls.Add(this.label7);
            this.FlFromDate.Controls.Add(this.cmbDormantThreshold);
            this.FlFromDate.Dock = DockStyle.Fill;
            this.FlFromDate.Font = new Font(AppThemeTokens.FontFamily, 9.2F);
            this.FlFromDate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.FlFromDate.Location = new System.Drawing.Point(723, 3);
            this.FlFromDate.Name = "flFromDate";
            this.FlFromDate.Padding = new Padding(3);
            this.FlFromDate.Size = new System.Drawing.Size(229, 29);
            this.FlFromDate.TabIndex = 0;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.Font = new Font(AppThemeTokens.FontFamily, 9.2F);
            this.label7.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.label7.Location = new System.Drawing.Point(114, 6);
            this.label7.Margin = new Padding(3);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(106, 22);
            this.label7.TabIndex = 29;
            this.label7.Text = "آستانه خاموشی:";
            // 
            // cmbDormantThreshold
            // 
            this.cmbDormantThreshold.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            this.cmbDormantThreshold.DrawMode = DrawMode.OwnerDrawFixed;
            this.cmbDormantThreshold.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbDormantThreshold.FlatStyle = FlatStyle.Flat;
            this.cmbDormantThreshold.Font = new Font(AppThemeTokens.FontFamily, 9.2F);
            this.cmbDormantThreshold.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.cmbDormantThreshold.FormattingEnabled = true;
            this.cmbDormantThreshold.IntegralHeight = false;
            this.cmbDormantThreshold.ItemHeight = 19;
            this.cmbDormantThreshold.Location = new System.Drawing.Point(11, 3);
            this.cmbDormantThreshold.Margin = new Padding(0);
            this.cmbDormantThreshold.MaxDropDownItems = 15;
            this.cmbDormantThreshold.Name = "cmbDormantThreshold";
            this.cmbDormantThreshold.Size = new System.Drawing.Size(100, 25);
            this.cmbDormantThreshold.TabIndex = 30;
            this.cmbDormantThreshold.SelectedIndexChanged += CmbDormantThreshold_SelectedIndexChanged;
            // 
            // FlToDate
            // 
            this.FlToDate.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.FlToDate.Controls.Add(this.label6);
            this.FlToDate.Controls.Add(this.cmbFollowUpStatus);
            this.FlToDate.Dock = DockStyle.Fill;
            this.FlToDate.Font = new Font(AppThemeTokens.FontFamily, 9.2F);
            this.FlToDate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.FlToDate.Location = new System.Drawing.Point(486, 3);
            this.FlToDate.Name = "flToDate";
            this.FlToDate.Padding = new Padding(3);
            this.FlToDate.Size = new System.Drawing.Size(231, 29);
            this.FlToDate.TabIndex = 6;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Font = new Font(AppThemeTokens.FontFamily, 9.2F);
            this.label6.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.label6.Location = new System.Drawing.Point(133, 6);
            this.label6.Margin = new Padding(3);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(89, 22);
            this.label6.TabIndex = 27;
            this.label6.Text = SharedTerms.Status;
            // 
            // cmbFollowUpStatus
            // 
            this.cmbFollowUpStatus.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            this.cmbFollowUpStatus.DrawMode = DrawMode.OwnerDrawFixed;
            this.cmbFollowUpStatus.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbFollowUpStatus.FlatStyle = FlatStyle.Flat;
            this.cmbFollowUpStatus.Font = new Font(AppThemeTokens.FontFamily, 9.2F);
            this.cmbFollowUpStatus.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.cmbFollowUpStatus.FormattingEnabled = true;
            this.cmbFollowUpStatus.IntegralHeight = false;
            this.cmbFollowUpStatus.ItemHeight = 19;
            this.cmbFollowUpStatus.Location = new System.Drawing.Point(10, 3);
            this.cmbFollowUpStatus.Margin = new Padding(0);
            this.cmbFollowUpStatus.MaxDropDownItems = 15;
            this.cmbFollowUpStatus.Name = "cmbFollowUpStatus";
            this.cmbFollowUpStatus.Size = new System.Drawing.Size(120, 25);
            this.cmbFollowUpStatus.TabIndex = 28;
            this.cmbFollowUpStatus.SelectedIndexChanged += CmbFollowUpStatus_SelectedIndexChanged;
            // 
            // FlMonth
            // 
            this.FlMonth.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.FlMonth.Controls.Add(this.label9);
            this.FlMonth.Controls.Add(this.cmbProvinces);
            this.FlMonth.Dock = DockStyle.Fill;
            this.FlMonth.Font = new Font(AppThemeTokens.FontFamily, 9.2F);
            this.FlMonth.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.FlMonth.Location = new System.Drawing.Point(243, 3);
            this.FlMonth.Name = "flMonth";
            this.FlMonth.Padding = new Padding(3);
            this.FlMonth.Size = new System.Drawing.Size(237, 29);
            this.FlMonth.TabIndex = 7;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.BackColor = System.Drawing.Color.Transparent;
            this.label9.Font = new Font(AppThemeTokens.FontFamily, 9.2F);
            this.label9.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.label9.Location = new System.Drawing.Point(150, 6);
            this.label9.Margin = new Padding(3);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(78, 22);
            this.label9.TabIndex = 27;
            this.label9.Text = "استان:";
            // 
            // cmbProvinces
            // 
            this.cmbProvinces.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            this.cmbProvinces.DrawMode = DrawMode.OwnerDrawFixed;
            this.cmbProvinces.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbProvinces.FlatStyle = FlatStyle.Flat;
            this.cmbProvinces.Font = new Font(AppThemeTokens.FontFamily, 9.2F);
            this.cmbProvinces.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.cmbProvinces.FormattingEnabled = true;
            this.cmbProvinces.IntegralHeight = false;
            this.cmbProvinces.ItemHeight = 19;
            this.cmbProvinces.Location = new System.Drawing.Point(12, 3);
            this.cmbProvinces.Margin = new Padding(0);
            this.cmbProvinces.MaxDropDownItems = 15;
            this.cmbProvinces.Name = "cmbProvinces";
            this.cmbProvinces.Size = new System.Drawing.Size(135, 25);
            this.cmbProvinces.TabIndex = 28;
            this.cmbProvinces.SelectedIndexChanged += CmbProvinces_SelectedIndexChanged;
            // 
            // FlYear
            // 
            this.FlYear.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.FlYear.Controls.Add(this.label8);
            this.FlYear.Controls.Add(this.cmbWarehouses);
            this.FlYear.Dock = DockStyle.Fill;
            this.FlYear.Font = new Font(AppThemeTokens.FontFamily, 9.2F);
            this.FlYear.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.FlYear.Location = new System.Drawing.Point(33, 3);
            this.FlYear.Name = "flYear";
            this.FlYear.Padding = new Padding(3);
            this.FlYear.Size = new System.Drawing.Size(204, 29);
            this.FlYear.TabIndex = 5;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.Font = new Font(AppThemeTokens.FontFamily, 9.2F);
            this.label8.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.label8.Location = new System.Drawing.Point(128, 6);
            this.label8.Margin = new Padding(3);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(67, 22);
            this.label8.TabIndex = 27;
            this.label8.Text = "فروشگاه/انبار:";
            // 
            // cmbWarehouses
            // 
            this.cmbWarehouses.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            this.cmbWarehouses.DrawMode = DrawMode.OwnerDrawFixed;
            this.cmbWarehouses.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbWarehouses.FlatStyle = FlatStyle.Flat;
            this.cmbWarehouses.Font = new Font(AppThemeTokens.FontFamily, 9.2F);
            this.cmbWarehouses.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.cmbWarehouses.FormattingEnabled = true;
            this.cmbWarehouses.IntegralHeight = false;
            this.cmbWarehouses.ItemHeight = 19;
            this.cmbWarehouses.Location = new System.Drawing.Point(13, 3);
            this.cmbWarehouses.Margin = new Padding(0);
            this.cmbWarehouses.MaxDropDownItems = 15;
            this.cmbWarehouses.Name = "cmbWarehouses";
            this.cmbWarehouses.Size = new System.Drawing.Size(112, 25);
            this.cmbWarehouses.TabIndex = 28;
            this.cmbWarehouses.SelectedIndexChanged += CmbWarehouses_SelectedIndexChanged;
            // 
            // FrmLastSalePerCustomerReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(1084, 451);
            this.Controls.Add(tableLayoutPanel1);
            this.Controls.Add(btnsToolbar);
            this.Controls.Add(dgView);
            this.MinimumFormSize = new System.Drawing.Size(816, 489);
            this.MinimumSize = new System.Drawing.Size(816, 489);
            this.Name = "FrmLastSalePerCustomerReport";
            this.Padding = new Padding(0, 3, 0, 0);
            this.Text = ReportTerms.LastSales;
            ((System.ComponentModel.ISupportInitialize)this.dgView).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.FlPeriodType.ResumeLayout(false);
            this.FlFromDate.ResumeLayout(false);
            this.FlFromDate.PerformLayout();
            this.FlToDate.ResumeLayout(false);
            this.FlToDate.PerformLayout();
            this.FlMonth.ResumeLayout(false);
            this.FlMonth.PerformLayout();
            this.FlYear.ResumeLayout(false);
            this.FlYear.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        #region Button Event Handlers
        /// <summary>
        /// Opens the Persian date picker on the toolbar's from-date box with its current text; the
        /// picked value goes to ApplyFromDateDisplay, which validates it before it becomes a
        /// filter.
        /// </summary>
        private void BtnFromSelectDate_Click(object? sender, EventArgs e)
        {
            FrmPersianDatePicker.ShowDatePicker(
                btnsToolbar!.TxtFromDate,
                ApplyFromDateDisplay,
                this,
                true, // allowClear
                10, // maxLength
                btnsToolbar.TxtFromDate.Text, // currentDate
                FrmPersianDatePicker.DatePickerMode.Default);
        }

        /// <summary>
        /// Same as the from-date picker, but the result goes to ApplyToDateDisplay and sets the
        /// upper bound.
        /// </summary>
        private void BtnToSelectDate_Click(object? sender, EventArgs e)
        {
            FrmPersianDatePicker.ShowDatePicker(
                btnsToolbar!.TxtToDate,
                ApplyToDateDisplay,
                this,
                true, // allowClear
                10, // maxLength
                btnsToolbar.TxtToDate.Text, // currentDate
                FrmPersianDatePicker.DatePickerMode.Default);
        }

        /// <summary>
        /// Handles the "View" button click.
        /// Gets the selected LastSaleRow, extracts the last invoice id
        /// and opens that sales invoice.
        /// </summary>
        private void BtnView_Click(object? sender, EventArgs e)
        {
            if (this.IsDisposed)
                return;

            // Guards against an empty grid or no selection before the bound item is read.
            if (dgView!.CurrentRow == null || dgView.CurrentRow.IsNewRow)
            {
                CustomMessageBox.Show("لطفاً یک مشتری را از جدول انتخاب نمایید.", "هشدار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var item = dgView.CurrentRow.DataBoundItem;
            if (item == null)
                return;

            // The invoice id is read by reflection, using the property name held in
            // ReportTerms.LastInvoiceId; if no property has that name, the method returns without
            // any message.
            PropertyInfo? propInvoiceId = item.GetType().GetProperty(ReportTerms.LastInvoiceId);
            if (propInvoiceId == null)
                return;

            object? invoiceIdValue = propInvoiceId.GetValue(item);
            // The value is parsed from its string form, so any numeric property type works; a
            // missing, non-numeric, zero or negative id shows an error and opens nothing.
            if (invoiceIdValue == null || !long.TryParse(invoiceIdValue.ToString(), out long invoiceId) || invoiceId <= 0)
            {
                CustomMessageBox.Show("شخص معتبری در سطر انتخاب شده یافت نشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The long id is cast to int for the factory; the null-conditional skips Show when the
            // factory returns null.
            FormFactory.CreateSaleInvoiceForm((int)invoiceId, false, true)?.Show();
        }

        /// <summary>
        /// Handles the profile view button click.
        /// Gets the selected customer from the grid and opens the person profile report with that customer already selected.
        /// </summary>
        private void BtnProfileView_Click(object? sender, EventArgs e)
        {
            if (this.IsDisposed)
                return;

            if (dgView!.CurrentRow == null || dgView.CurrentRow.IsNewRow)
            {
                CustomMessageBox.Show("لطفاً یک مشتری را از جدول انتخاب نمایید.", "هشدار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var item = dgView.CurrentRow.DataBoundItem;
            if (item == null)
                return;

            // Same reflective lookup as BtnView_Click, but with the property name in
            // SharedTerms.Person. If that property holds 0, as PersonId does for invoices whose
            // float account has no person, the error message is shown instead of a profile.
            PropertyInfo? propPersonId = item.GetType().GetProperty(SharedTerms.Person);
            if (propPersonId == null)
                return;

            object? personIdValue = propPersonId.GetValue(item);
            if (personIdValue == null || !long.TryParse(personIdValue.ToString(), out long personId) || personId <= 0)
            {
                CustomMessageBox.Show("شخص معتبری در سطر انتخاب شده یافت نشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The tab key is ReportTerms.PersonSalesTrend, and the profile form receives the same
            // context factory together with the chosen person id.
            TabManager.OpenTab(ReportTerms.PersonSalesTrend, () => new Belvivex.App.Forms.Reports.Prs.FrmPersonProfileReport(_dbContextFactory, personId));
        }

        /// <summary>
        /// Repeats BtnProfileView_Click's row and person-id checks, then opens the worksheet tab
        /// whose key and form builder both come from FormFactory.
        /// </summary>
        private void BtnPersonWorkSheet_Click(object? sender, EventArgs e)
        {
            if (this.IsDisposed)
                return;

            if (dgView!.CurrentRow == null || dgView.CurrentRow.IsNewRow)
            {
                CustomMessageBox.Show("لطفاً یک مشتری را از جدول انتخاب نمایید.", "هشدار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var item = dgView.CurrentRow.DataBoundItem;
            if (item == null)
                return;

            PropertyInfo? propPersonId = item.GetType().GetProperty(SharedTerms.Person);
            if (propPersonId == null)
                return;

            object? personIdValue = propPersonId.GetValue(item);
            if (personIdValue == null || !long.TryParse(personIdValue.ToString(), out long personId) || personId <= 0)
            {
                CustomMessageBox.Show("شخص معتبری در سطر انتخاب شده یافت نشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            var (tabKey, factory) = FormFactory.CreatePersonWorkSheetFormInTab(personId);
            TabManager.OpenTab(tabKey, factory);
        }

        private void BtnExit_Click(object? sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Refresh is a full reset of the filters, not just a reload with the current ones.
        /// </summary>
        private void BtnRefresh_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(ResetFiltersAsync, nameof(BtnRefresh_Click));
        }

        /// <summary>
        /// Resets all filters to their defaults and reloads the report.
        /// </summary>
        private async Task ResetFiltersAsync()
        {
            // The running load is cancelled first so its result cannot be bound after the filters
            // below have changed.
            _liveSearchCts?.Cancel();
            // Fields are reset before the combos because setting SelectedIndex below raises the
            // combo handlers, and each may start a load that reads these fields. _selectedYears is
            // not touched, so the chosen years survive a refresh.
            _currentWarehouseId = 0;
            _currentProvinceId = 0;
            _currentDormantThreshold = 30;
            _currentStatusFilter = ReportTerms.AllStatuses;
            _currentFromDate = null;
            _currentToDate = null;

            if (!this.IsDisposed)
            {
                // Index 0 is the "all" placeholder that LoadWarehouses and LoadProvinces insert,
                // which matches the id 0 set above.
                cmbWarehouses!.SelectedIndex = 0;
                cmbProvinces!.SelectedIndex = 0;
                cmbDormantThreshold!.SelectedIndex = 1; // default 30 days
                cmbFollowUpStatus!.SelectedIndex = 0;
                btnsToolbar!.TxtLiveSearch.Text = string.Empty;
                btnsToolbar.TxtFromDate.Text = string.Empty;
                btnsToolbar.TxtToDate.Text = string.Empty;
            }

            // One more load always runs at the end, whether or not the combo handlers already
            // started one; each new load cancels the one before it, so only the latest binds.
            await GetLastSales();
        }

        /// <summary>
        /// Queries warehouses synchronously, ordered by id, and puts an "all" entry with id 0 in
        /// front; GetLastSales treats id 0 as no warehouse filter.
        /// </summary>
        private void LoadWarehouses()
        {
            using var db = _dbContextFactory.CreateDbContext();
            var warehouses = db.Warehouses
                .Select(w => new WarehouseDto
                {
                    Id = w.Id,
                    Name = w.Name
                }).OrderBy(w => w.Id).ToList();

            // The placeholder must sit at index 0 because ResetFiltersAsync restores this filter
            // through SelectedIndex = 0.
            warehouses.Insert(0, new Belvivex.App.Dtos.WarehouseDto { Id = 0, Name = ReportTerms.AllWarehouses });
            cmbWarehouses!.DataSource = warehouses;
            cmbWarehouses.DisplayMember = SharedTerms.Name;
            cmbWarehouses.ValueMember = SharedTerms.Id;
            cmbWarehouses.SelectedIndex = 0;
            _currentWarehouseId = 0;
        }

        private void CmbWarehouses_SelectedIndexChanged(object? sender, EventArgs e)
        {
            // Returns when nothing is selected or the selected item is not a WarehouseDto, leaving
            // the current filter unchanged.
            if (cmbWarehouses!.SelectedItem is not WarehouseDto selectedWarehouse)
                return;

            _currentWarehouseId = selectedWarehouse.Id;
            EventHandlerExtensions.RunSafe(GetLastSales, nameof(GetLastSales));
        }

        /// <summary>
        /// Same shape as LoadWarehouses, but sorted by name and wrapped in a try, so a failing
        /// query is logged rather than stopping the rest of LoadDataInformation.
        /// </summary>
        private void LoadProvinces()
        {
            try
            {
                using var db = _dbContextFactory.CreateDbContext();
                var provinces = db.Provinces
                    .Select(p => new ProvinceDto
                    {
                        Id = p.Id,
                        Name = p.Name
                    }).OrderBy(p => p.Name).ToList();

                provinces.Insert(0, new Belvivex.App.Dtos.ProvinceDto { Id = 0, Name = ReportTerms.AllProvinces });
                cmbProvinces!.DataSource = provinces;
                cmbProvinces.DisplayMember = SharedTerms.Name;
                cmbProvinces.ValueMember = SharedTerms.Id;
                cmbProvinces.SelectedIndex = 0;
                _currentProvinceId = 0;
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
            }
        }

        private void CmbProvinces_SelectedIndexChanged(object? sender, EventArgs e)
        {
            // Same guard as the warehouse handler; selecting the placeholder sets the id back to 0
            // and removes the province condition.
            if (cmbProvinces!.SelectedItem is not ProvinceDto selectedProvince)
                return;

            _currentProvinceId = selectedProvince.Id;
            EventHandlerExtensions.RunSafe(GetLastSales, nameof(GetLastSales));
        }

        /// <summary>
        /// Index 1 is the 30-day entry, which is why this method and ResetFiltersAsync both pair
        /// SelectedIndex 1 with the value 30; reordering the list changes which threshold that
        /// index selects.
        /// </summary>
        private void LoadDormantThresholds()
        {
            // Predefined dormant day thresholds — each entry pairs a day count with its localized display label
            var thresholds = new List<ThresholdDto>
            {
                new() { Value = 15, Text = ReportTerms.DormantThreshold15 },
                new() { Value = 30, Text = ReportTerms.DormantThreshold30 },
                new() { Value = 45, Text = ReportTerms.DormantThreshold45 },
                new() { Value = 60, Text = ReportTerms.DormantThreshold60 },
                new() { Value = 90, Text = ReportTerms.DormantThreshold90 },
                new() { Value = 120, Text = ReportTerms.DormantThreshold120 }
            };

            cmbDormantThreshold!.DataSource = thresholds;
            cmbDormantThreshold.DisplayMember = SharedTerms.DisplayMember;
            cmbDormantThreshold.ValueMember = SharedTerms.Value;
            cmbDormantThreshold.SelectedIndex = 1; // default 30 days
            _currentDormantThreshold = 30;
        }

        /// <summary>
        /// A new threshold only changes which rows count as dormant, yet the handler reruns the
        /// whole query and rebuilds the rows.
        /// </summary>
        private void CmbDormantThreshold_SelectedIndexChanged(object? sender, EventArgs e)
        {
            if (cmbDormantThreshold!.SelectedItem is not ThresholdDto selectedThreshold)
                return;

            _currentDormantThreshold = selectedThreshold.Value;
            EventHandlerExtensions.RunSafe(GetLastSales, nameof(GetLastSales));
        }

        /// <summary>
        /// Reuses PeriodTypeDto as a key and title pair: Key holds the filter code that
        /// GetLastSales compares, and Value holds the text shown in the combo.
        /// </summary>
        private void LoadStatusFilters()
        {
            var statusFilters = new List<PeriodTypeDto>
            {
                new() { Key = ReportTerms.AllStatuses, Value = ReportTerms.AllStatusesTitle },
                new() { Key = ReportTerms.DormantOnly, Value = ReportTerms.DormantOnlyTitle },
                new() { Key = ReportTerms.ActiveOnly, Value = ReportTerms.ActiveOnlyTitle }
            };

            cmbFollowUpStatus!.DataSource = statusFilters;
            cmbFollowUpStatus.DisplayMember = SharedTerms.Value;
            cmbFollowUpStatus.ValueMember = SharedTerms.Key;
            // This combo is selected by value rather than by index, unlike the others.
            cmbFollowUpStatus.SelectedValue = ReportTerms.AllStatuses;
            _currentStatusFilter = ReportTerms.AllStatuses;
        }

        private void CmbFollowUpStatus_SelectedIndexChanged(object? sender, EventArgs e)
        {
            // A null SelectedValue falls back to the all-statuses key, so the filter string is
            // never null.
            _currentStatusFilter = cmbFollowUpStatus!.SelectedValue?.ToString() ?? ReportTerms.AllStatuses;
            EventHandlerExtensions.RunSafe(GetLastSales, nameof(GetLastSales));
        }

        /// <summary>
        /// Shows a modal checked list of every Persian year that has any invoice and returns the
        /// years checked when OK is pressed. If nothing is checked or the dialog is closed without
        /// OK, the result is just _currentYear.
        /// </summary>
        private List<int> ShowYearSelectionDialog()
        {
            using var yearDialog = new BaseForm
            {
                Text = ReportTerms.SelectYear,
                Width = 200,
                Height = 300,
                StartPosition = FormStartPosition.CenterScreen,
                RightToLeft = RightToLeft.Yes,
                RightToLeftLayout = true,
                MaximizeBox = false,
                MinimizeBox = false,
                Font = new Font(Belvivex.App.Dtos.Session.CurrentFont.FontFamily, Belvivex.App.Dtos.Session.CurrentFont.Size)
            };

            var lstYears = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
            var btnOk = new Button
            {
                Text = AlteroStrings.navigation_menubar_ok,
                Dock = DockStyle.Bottom,
                Font = new Font(Belvivex.App.Dtos.Session.CurrentFont.FontFamily, Belvivex.App.Dtos.Session.CurrentFont.Size),
                Height = 34
            };

            using var db = _dbContextFactory.CreateDbContext();
            // Years are worked out in memory. AsEnumerable loads every invoice of any type,
            // converts each DocDate to a Persian date and takes its first four characters as the
            // year, then removes duplicates and sorts ascending.
            var years = db.Invoices.AsEnumerable().Select(x => int.Parse(DateTimeHelper.ToPersianDate(x.DocDate).Substring(0, 4))).Distinct().OrderBy(x => x).ToList();
            foreach (var item in years)
                lstYears.Items.Add(item);

            yearDialog.Controls.Add(lstYears);
            yearDialog.Controls.Add(btnOk);

            var selectedYears = new List<int>();
            // The checked years are captured only in the OK handler; setting DialogResult on the
            // modal dialog closes it.
            btnOk.Click += (s, args) =>
            {
                // OfType<int> reads back the boxed ints that were added to Items above.
                selectedYears = [.. lstYears.CheckedItems.OfType<int>()];
                yearDialog.DialogResult = DialogResult.OK;
            };

            yearDialog.ShowDialog();

            if (selectedYears.Count == 0)
                selectedYears.Add(_currentYear);

            return selectedYears;
        }

        /// <summary>
        /// Handles the year multi-select button click.
        /// Opens the year picker and refreshes the data grid.
        /// </summary>
        private void BtnSelectYears_Click(object? sender, EventArgs e)
        {
            // The dialog always returns at least one year, so _selectedYears is never left empty
            // after this.
            _selectedYears = ShowYearSelectionDialog();

            EventHandlerExtensions.RunSafe(GetLastSales, nameof(GetLastSales));
        }

        /// <summary>
        /// Handles application of the Persian date picker result to the from date control.
        /// </summary>
        private void ApplyFromDateDisplay(string selectedDate)
        {
            // Only a valid date updates both the toolbar text and the filter field and triggers a
            // load; an invalid one keeps the previous filter and shows the validator's message.
            if (PersianDateValidator.IsValidPersianDate(selectedDate, out string errorMessage))
            {
                btnsToolbar!.TxtFromDate.Text = selectedDate;
                _currentFromDate = selectedDate;
                EventHandlerExtensions.RunSafe(GetLastSales, nameof(GetLastSales));
            }
            else
                CustomMessageBox.Show(errorMessage, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Handles application of the Persian date picker result to the to date control.
        /// </summary>
        private void ApplyToDateDisplay(string selectedDate)
        {
            // Mirrors ApplyFromDateDisplay for the upper bound; GetLastSales later makes this day
            // inclusive by adding one day and comparing with less-than.
            if (PersianDateValidator.IsValidPersianDate(selectedDate, out string errorMessage))
            {
                btnsToolbar!.TxtToDate.Text = selectedDate;
                _currentToDate = selectedDate;
                EventHandlerExtensions.RunSafe(GetLastSales, nameof(GetLastSales));
            }
            else
                CustomMessageBox.Show(errorMessage, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Handles the DataGridView cell formatting event to highlight "خاموشی" rows in red.
        /// </summary>
        private void DataGridView_CellFormatting(object? sender, DataGridViewCellFormattingEventArgs? e)
        {
            // Called for every painted cell; header cells (RowIndex -1) and rows not bound to a
            // LastSaleRow are skipped.
            if (e!.RowIndex < 0 || dgView!.Rows[e.RowIndex].DataBoundItem is not LastSaleRow dataItem)
                return;

            // Highlight dormant (follow-up needed) rows with red text and a subtle background
            if (dataItem.NeedsFollowUp)
            {
                // Colours are set per cell, so every cell of a dormant row receives them and the
                // whole row appears highlighted.
                e.CellStyle!.BackColor = System.Drawing.Color.MistyRose;
                e.CellStyle.ForeColor = System.Drawing.Color.DarkRed;
            }
        }
        #endregion

        #region DataGridView Setup
        private void SetupColumnConfigurations()
        {
            // Hidden columns and summed columns are registered by name before any column is built.
            // The three id columns stay out of view while remaining available to the row-action
            // buttons, which read them from the bound item.
            dgView!.PermanentlyHiddenColumns.AddRange([ReportTerms.LastInvoiceId, SharedTerms.Person, SharedTerms.FloatAccountId]);
            dgView.ShowTotals = true;
            dgView.ColumnsToSum.AddRange([SharedTerms.TotalsAmount, SharedTerms.Discount, SharedTerms.AfterDiscount, SharedTerms.Tax, ReportTerms.PayablePrice]);

            // With the columns cleared and auto-generation off, only the columns listed below are
            // shown, even though LastSaleRow has more properties.
            dgView.Columns.Clear();
            dgView.AutoGenerateColumns = false;
            dgView.AllowUserToAddRows = false;
            dgView.ReadOnly = true;
            dgView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            (string Name, string Header, int Width, string Alignment)[] columns =
            [
                (SharedTerms.RowNumber,       SharedTerms.RowNumber,                   45,  ColumnAlignment.ColAlignCenter()),
                (SharedTerms.DocDate,         SharedTerms.InvoiceDue,                  85,  ColumnAlignment.ColAlignLeft()),
                (SharedTerms.MonthTitle,      AlteroStrings.report_p_l_b0206421,      110, ColumnAlignment.ColAlignLeft()),
                (ReportTerms.PersianYear,     AlteroStrings.report_p_l_ddb753c2,      50,  ColumnAlignment.ColAlignLeft()),
                (SharedTerms.DormantDays,     SharedTerms.DormantDays,                 80,  ColumnAlignment.ColAlignCenter()),
                (SharedTerms.StatusTitle,     SharedTerms.Status,                      120, ColumnAlignment.ColAlignLeft()),
                (SharedTerms.ProvinceName,    SharedTerms.ProvinceName,                100, ColumnAlignment.ColAlignLeft()),
                (SharedTerms.DocNo,           SharedTerms.InvoiceNo,                   80,  ColumnAlignment.ColAlignLeft()),
                (SharedTerms.PersonCode,      SharedTerms.PersonCode,                  75,  ColumnAlignment.ColAlignLeft()),
                (SharedTerms.PersonName,      SharedTerms.PersonName,                  180, ColumnAlignment.ColAlignLeft()),
                (SharedTerms.TotalsAmount,    SharedTerms.TotalsAmount,                110, ReportTerms.NumberFormat),
                (SharedTerms.Discount,        SharedTerms.Discount,                    100, ReportTerms.NumberFormat),
                (SharedTerms.AfterDiscount,   SharedTerms.AfterDiscount,               110, ReportTerms.NumberFormat),
                (SharedTerms.Tax,             SharedTerms.Tax,                         100, ReportTerms.NumberFormat),
                (ReportTerms.PayablePrice,    ReportTerms.PayablePrice,                110, ReportTerms.NumberFormat)
            ];

            // Each column's DataPropertyName equals its name, so a cell fills only when that name
            // matches a property of the bound row; Visible follows width, so a width of 0 would
            // hide the column.
            foreach (var col in columns)
            {
                string name = col.Item1;
                string header = col.Item2;
                int width = col.Item3;
                string alignment = col.Item4;
                var textColumn = new DataGridViewTextBoxColumn
                {
                    Name = name,
                    HeaderText = header,
                    Width = width,
                    DataPropertyName = name,
                    Visible = width > 0,
                    SortMode = DataGridViewColumnSortMode.Automatic
                };

                // A column counts as monetary when its fourth entry is the number-format or
                // right-align marker; it then gets the numeric format with invariant culture.
                // Center-marked columns are centred, and the rest keep the grid's default left
                // alignment.
                bool isMonetaryColumn = alignment == ReportTerms.ColAlignRight
                    || alignment == ReportTerms.NumberFormat;
                if (isMonetaryColumn)
                {
                    textColumn.DefaultCellStyle.Format = AlteroStrings.number_format_0;
                    textColumn.DefaultCellStyle.FormatProvider = System.Globalization.CultureInfo.InvariantCulture;
                }
                else if (alignment == ColumnAlignment.ColAlignCenter())
                {
                    textColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                }

                dgView.Columns.Add(textColumn);
            }

            // Attached once the columns exist, so dormant-row highlighting applies from the first
            // bind onward.
            dgView.CellFormatting += DataGridView_CellFormatting;
        }
        #endregion

        #region Custom Collections and Validation
        /// <summary>
        /// View-row projection for the Last-Sale report grid.
        /// String columns default to <c>string.Empty</c> so that empty cells never hold null.
        /// </summary>
        public sealed class LastSaleRow
        {
            // ردیف
            public int RowNumber { get; set; }
            // تاریخ - Shamsi date of the last invoice
            public string Fdate { get; set; } = (string.Empty);
            // period value of the last invoice date
            public string PersianMonth { get; set; } = (string.Empty);
            // Shamsi year of the last invoice date
            public string PersianYear { get; set; } = (string.Empty);
            // تعداد روز گذشته - days since last purchase
            public int DaysSinceLastSale { get; set; }
            // dormant / active status text
            public string FollowUpStatus { get; set; } = (string.Empty);
            // needs follow-up → highlighted red
            public bool NeedsFollowUp { get; set; }
            // province name of the person
            public string ProvinceName { get; set; } = (string.Empty);
            // شماره فاکتور
            public string DocNo { get; set; } = (string.Empty);
            // person/float account code
            public string PersonCode { get; set; } = (string.Empty);
            // نام شخص
            public string PersonName { get; set; } = (string.Empty);
            // grand total invoice amount in Rials
            public decimal TotalAmount { get; set; }
            // مجموع تخفیف - discount amount in Rials
            public decimal DiscountAmount { get; set; }
            // مجموع قبل از مالیات - amount after discount in Rials
            public decimal AfterDiscountAmount { get; set; }
            // مجموع مالیات (ارزش افزوده) - tax amount in Rials
            public decimal TaxAmount { get; set; }
            // مبلغ کل فاکتور - final payable amount in Rials
            public decimal PayablePrice { get; set; }
            // last invoice ID for follow-up navigation
            public long LastInvoiceId { get; set; }
            // person ID for follow-up navigation
            public long PersonId { get; set; }
            // float account ID of the person
            public long FloatAccountId { get; set; }
        }
        #endregion

        #region Export Methods
        private void BtnToPdf_Click(object? sender, EventArgs e)
        {
            try
            {
                QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Professional;
                // Exports the grid as it is shown, totals row included, under the report title;
                // any exception is shown to the user with its message.
                QuestPdfExportHelper.ExportToPdf(dgView!, ReportTerms.LastSales, hasTotalsRow: true);
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show($"{AlteroStrings.view_base_document_print_button_b99c5eaa} - {AlteroStrings.report_call_error_d4734b03}" + ex.Message);
            }
        }

        private void BtnToExcel_Click(object? sender, EventArgs e)
        {
            try
            {
                // An empty result is caught here, before the export helper runs.
                if (dgView!.Rows.Count == 0)
                {
                    CustomMessageBox.Show("دادهای برای تهیه خروجی اکسل و جود ندارد", "هشدار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // The file stamp is today's Persian date with its slashes removed, so yyyy/mm/dd
                // becomes yyyymmdd, followed by a fixed suffix string.
                string timeStamp = DateTimeHelper.GetCurrentPersianDate().Replace("/", "").Trim() + AlteroStrings.custom_date_picker_db506a33;
                ExcelExportHelper.ExportToExcel(dgView!, timeStamp, ReportTerms.LastSales);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show($"{AlteroStrings.view_base_bank_transfer_export_excel_button_a8f5f167} - {AlteroStrings.fiscal_period_1848b311}" + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Charts & Live Search
        private void BtnCharts_Click(object? sender, EventArgs e)
        {
            // No data source exists before the first successful bind, so a message is shown
            // instead of an empty chart.
            if (dgView!.DataSource != null)
            {
                ChartForm newChart = new(dgView);
                newChart.Show();
            }
            else
                MessageBox.Show(AlteroStrings.online_payment_gateway_callback_show_4e5569bf);
        }

        private void BtnLiveSearch_TextChanged(object? sender, EventArgs e)
        {
            // Each text change goes through RunLiveSearch's 300 ms debounce instead of loading
            // directly.
            EventHandlerExtensions.RunSafe(RunLiveSearch, nameof(BtnLiveSearch_TextChanged));
        }

        private void BtnCancelSearch_Click(object? sender, EventArgs e)
        {
            // No load starts here; the search filter is read from this box at the start of the
            // next GetLastSales call.
            btnsToolbar!.TxtLiveSearch.Text = string.Empty;
        }
        #endregion

        #region Theming and Utility
        /// <summary>
        /// Loads the report in stages. It snapshots the filters, builds the year and date ranges,
        /// queries matching sale invoices for only the needed columns, then on a pool thread keeps
        /// each customer's newest invoice, computes day counts, filters and numbers the rows, and
        /// finally binds them. Only the call whose source is still stored in _liveSearchCts may
        /// bind, show an error, re-enable the grid or hide the progress bar.
        /// </summary>
        private async Task GetLastSales()
        {
            // Cancel any in-flight load and start a fresh one so that rapid
            // filter / search changes never race with each other.
            _liveSearchCts?.Cancel();
            // The local cts lets the bind step and finally check, by reference, whether this call
            // is still the latest one.
            var cts = new CancellationTokenSource();
            _liveSearchCts = cts;
            var token = cts.Token;

            // Capture filter state on the calling (UI) thread before going off to the thread pool
            long warehouseId = _currentWarehouseId;
            // Every filter is copied into locals so later edits to the fields cannot change this
            // load halfway through.
            long selectedProvince = _currentProvinceId;
            string? fromDateText = _currentFromDate;
            string? toDateText = _currentToDate;
            int dormantThreshold = _currentDormantThreshold;
            string statusFilter = _currentStatusFilter;
            // Years are de-duplicated and sorted, and with none chosen the current year alone is
            // used, so periodRanges below always has at least one entry and periodRanges[0]
            // exists.
            List<int> selectedYears = (_selectedYears.Count > 0 ? _selectedYears : [_currentYear]).Distinct().OrderBy(x => x).ToList();
            // The search text is captured now too, so typing during the query does not alter this
            // load's filter.
            string searchText = btnsToolbar!.TxtLiveSearch.Text?.Trim() ?? string.Empty;

            // One reference day for the whole load, so every row's day count is measured from the
            // same date.
            var today = DateTime.Today;

            // The grid stays disabled while loading; the call that still owns _liveSearchCts
            // re-enables it in finally.
            if (!this.IsDisposed)
                dgView!.Enabled = false;
            FrmMain.ShowMarqueeProgress(true, "بارگذاری گزارش آخرین فروش خرید مشتریان");

            try
            {
                // Lets the caller and pending UI messages run before range building and the query
                // begin.
                await Task.Yield();

                token.ThrowIfCancellationRequested();
                FrmMain.SetProgressStatus("در حال آماده سازی...");

                // Each Persian year Y maps to a half-open Gregorian range from Y/01/01 up to but
                // not including (Y+1)/01/01, so adjacent years never share a day.
                var periodRanges = selectedYears.Select(year => new
                {
                    StartDate = DateTimeHelper.ToGregorianDate($"{year}/01/01").Date,
                    EndDate = DateTimeHelper.ToGregorianDate($"{year + 1}/01/01").Date
                }).ToList();
                DateTime? fromGregorian = null;
                DateTime? toGregorian = null;
                if (!string.IsNullOrWhiteSpace(fromDateText))
                {
                    var d = DateTimeHelper.ToGregorianDate(fromDateText);
                    fromGregorian = d.Date;
                }
                if (!string.IsNullOrWhiteSpace(toDateText))
                {
                    var d = DateTimeHelper.ToGregorianDate(toDateText);
                    // Adding one day and using less-than makes the whole chosen end day count,
                    // e.g. an invoice late on that day still matches.
                    toGregorian = d.Date.AddDays(1);
                }

                token.ThrowIfCancellationRequested();
                // The context is created asynchronously with the token and disposed when execution
                // leaves the try block.
                await using var db = await _dbContextFactory.CreateDbContextAsync(token);

                // Filter in SQL, then project only the needed columns
                var periodInvoicesQuery = db.Invoices.AsNoTracking()
                  .Where(i => i.DocDate != DateTime.MinValue && i.InvoiceTypeId == (long)Belvivex.Core.Constants.AppEnums.InvoiceType.Sale); // فاکتور فروش
                // Warehouse and province conditions are added only for ids above 0. The province
                // test goes through the float account's person, so invoices with no person drop
                // out once a province is chosen.
                if (warehouseId > 0)
                    periodInvoicesQuery = periodInvoicesQuery.Where(i => i.WarehouseId == warehouseId);
                if (selectedProvince > 0)
                    periodInvoicesQuery = periodInvoicesQuery.Where(i => i.PersonFloatAccount.Person != null && i.PersonFloatAccount.Person.ProvinceId == selectedProvince);

                // Explicit date range filter applies on top of the year ranges
                if (fromGregorian.HasValue) periodInvoicesQuery = periodInvoicesQuery.Where(i => i.DocDate >= fromGregorian.Value);
                // The explicit bounds narrow the base query, so they apply inside every year range
                // below rather than replacing them.
                if (toGregorian.HasValue) periodInvoicesQuery = periodInvoicesQuery.Where(i => i.DocDate < toGregorian.Value);

                // One filtered subquery is built per year range and joined with Concat into a
                // single query. The ranges are disjoint, so no invoice can match two of them and
                // none is returned twice.
                var firstRange = periodRanges[0];
                var rangeInvoicesQuery = periodInvoicesQuery.Where(i => i.DocDate >= firstRange.StartDate && i.DocDate < firstRange.EndDate);
                for (int index = 1; index < periodRanges.Count; index++)
                {
                    token.ThrowIfCancellationRequested();
                    var range = periodRanges[index];
                    rangeInvoicesQuery = rangeInvoicesQuery.Concat(periodInvoicesQuery.Where(i => i.DocDate >= range.StartDate && i.DocDate < range.EndDate));
                }

                token.ThrowIfCancellationRequested();
                FrmMain.SetProgressStatus("در حال دریافت فاکتورهای هر بازه زمانی...");
                // Projects only the fields the rows need; nullable amounts become 0 and a missing
                // person id becomes 0, which the grouping below relies on.
                var invoices = await rangeInvoicesQuery.Select(i => new
                {
                    i.Id,
                    i.DocDate,
                    i.DocNo,
                    PersonId = i.PersonFloatAccount.PersonId ?? 0,
                    FloatAccountId = i.PersonFloatAccountId,
                    PersonCode = i.PersonFloatAccount.Code,
                    PersonName = i.PersonFloatAccount.Name,
                    ProvinceName = i.PersonFloatAccount.Person != null && i.PersonFloatAccount.Person.Province != null ? i.PersonFloatAccount.Person.Province.Name : null,
                    i.TotalAmount,
                    DiscountAmount = i.DiscountAmount ?? 0m,
                    AfterDiscountAmount = i.AfterDiscountAmount ?? 0m,
                    TaxAmount = i.TaxAmount ?? 0m,
                    PayablePrice = i.PayableAmount
                }).ToListAsync(token);

                token.ThrowIfCancellationRequested();
                // If the form closed during the query, nothing more happens; finally still
                // restores shared state.
                if (this.IsDisposed)
                    return;

                FrmMain.SetProgressStatus("در حال پیدا کردن آخرین فاکتور خرید هر مشتری...");

                // Background thread: keep the latest invoice per person, build rows, filter and number them
                var rawRows = await Task.Run(() =>
                {
                    token.ThrowIfCancellationRequested();
                    // Grouping key: invoices with a person are grouped by PersonId alone, with the
                    // float account forced to 0, so several accounts of one person collapse into
                    // one row. Invoices without a person (PersonId 0) are grouped per float
                    // account. For example, person 7 on accounts 3 and 4 gives key {7,0}, while a
                    // person-less account 5 gives {0,5}. In each group the newest DocDate wins,
                    // and the higher Id breaks ties.
                    var lastInvoices = invoices
                        .GroupBy(i => new { i.PersonId, FloatAccountId = i.PersonId > 0 ? 0 : i.FloatAccountId })
                        .Select(g => g.OrderByDescending(i => i.DocDate).ThenByDescending(i => i.Id).First())
                        .ToList();

                    token.ThrowIfCancellationRequested();
                    var rows = lastInvoices
                        .Select(i =>
                        {
                            string shamsiDate = DateTimeHelper.ToPersianDate(i.DocDate);
                            string periodValue = DateTimeHelper.GetPeriodValue(shamsiDate, ReportTerms.Month);
                            // Whole calendar days from the invoice date to today: an invoice dated
                            // three days ago gives 3, and a future-dated invoice gives a negative
                            // count, which is never dormant.
                            int daysSinceLastSale = (today - i.DocDate.Date).Days;
                            // Strictly greater than: with a threshold of 30, a customer at 30 days
                            // is active and one at 31 is dormant.
                            bool needsFollowUp = daysSinceLastSale > dormantThreshold;
                            return new LastSaleRow
                            {
                                Fdate = shamsiDate,
                                PersianMonth = periodValue,
                                PersianYear = shamsiDate.Substring(0, 4),
                                ProvinceName = i.ProvinceName ?? string.Empty,
                                DocNo = i.DocNo,
                                PersonCode = i.PersonCode,
                                PersonName = i.PersonName,
                                TotalAmount = i.TotalAmount,
                                DiscountAmount = i.DiscountAmount,
                                AfterDiscountAmount = i.AfterDiscountAmount,
                                TaxAmount = i.TaxAmount,
                                PayablePrice = i.PayablePrice,
                                DaysSinceLastSale = daysSinceLastSale,
                                FollowUpStatus = needsFollowUp ? ReportTerms.Dormant : ReportTerms.Active,
                                NeedsFollowUp = needsFollowUp,
                                LastInvoiceId = i.Id,
                                PersonId = i.PersonId,
                                FloatAccountId = i.FloatAccountId
                            };
                        })
                        .OrderByDescending(r => r.DaysSinceLastSale)
                        .ToList();

                    token.ThrowIfCancellationRequested();
                    // Rows are already sorted longest-idle first, and these filters keep that
                    // order.
                    if (statusFilter == ReportTerms.DormantOnly)
                        rows = rows.Where(r => r.NeedsFollowUp).ToList();
                    else if (statusFilter == ReportTerms.ActiveOnly)
                        rows = rows.Where(r => !r.NeedsFollowUp).ToList();

                    // Name, code and province match case-insensitively; the Persian date and month
                    // label match by plain substring, so typing a year string keeps every row
                    // whose date contains it.
                    if (!string.IsNullOrWhiteSpace(searchText))
                    {
                        rows = rows.Where(r =>
                            (r.PersonName?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false)
                            || (r.PersonCode?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false)
                            || (r.ProvinceName?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false)
                            || (r.Fdate?.Contains(searchText) ?? false)
                            || (r.PersianMonth?.Contains(searchText) ?? false)).ToList();
                    }

                    token.ThrowIfCancellationRequested();
                    // Row numbers are assigned after filtering, so they run 1 to n over the rows
                    // that remain, in longest-idle-first order.
                    for (int i = 0; i < rows.Count; i++)
                    {
                        // Cooperative cancellation check every 256 iterations — keeps latency low
                        // while not over-checking on medium data sets.
                        if ((i & 0xFF) == 0) token.ThrowIfCancellationRequested();
                        rows[i].RowNumber = i + 1;
                    }

                    return rows;
                }, token);

                // A cancellation that arrived while the background work was finishing is honoured
                // here, before binding.
                token.ThrowIfCancellationRequested();

                // Back on the UI thread: attach list and apply theme only if this is still the latest load
                if (!this.IsDisposed && ReferenceEquals(_liveSearchCts, cts))
                {
                    FrmMain.SetProgressStatus("در حال نمایش دادهها...");
                    // Each load binds a new SortableBindingList over its rows, replacing the
                    // previous source; CellFormatting then colours dormant rows as they are
                    // painted.
                    dgView!.DataSource = new SortableBindingList<LastSaleRow>(rawRows);
                    // Re-apply zebra-stripe rows when rows are swapped in
                    ThemeManager.SetupAlternatingRows(dgView, CurrentTheme);
                }
            }
            catch (OperationCanceledException)
            {
                // Supersede: a newer load took over. Silently no-op.
            }
            catch (Exception ex)
            {
                // Every failure is logged, but only the latest load shows a message, so a
                // superseded load never pops up an error.
                if (!this.IsDisposed && ReferenceEquals(_liveSearchCts, cts))
                {
                    CustomMessageBox.Show("خطا در بارگذاری گزارش آخرین فروش خرید مشتریان.\r\n" + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                AppLogger.LogError(ex);
            }
            finally
            {
                // Only the owning call clears the shared field, re-enables the grid and hides the
                // progress bar. A superseded call leaves these alone so it cannot undo the UI
                // state of the newer load still running.
                if (ReferenceEquals(_liveSearchCts, cts))
                {
                    _liveSearchCts = null;
                    if (!this.IsDisposed)
                        dgView!.Enabled = true;
                    FrmMain.ShowMarqueeProgress(false, string.Empty);
                }
                // Each call disposes its own source, whether or not it still owns the shared
                // field.
                cts.Dispose();
            }
        }

        /// <summary>
        /// Adds all toolbar button event handlers – called while the form data loads.
        /// </summary>
        private async Task btnFormLoad()
        {
            // Routes every toolbar event to this form's handler; the toolbar also exposes the date
            // and search boxes that the filters read.
            btnsToolbar!.FromDateClicked += BtnFromSelectDate_Click;
            btnsToolbar.ToDateClicked += BtnToSelectDate_Click;
            btnsToolbar.ViewClicked += BtnView_Click;
            btnsToolbar.RefreshClicked += BtnRefresh_Click;
            btnsToolbar.ToPDFClicked += BtnToPdf_Click;
            btnsToolbar.ToExcelClicked += BtnToExcel_Click;
            btnsToolbar.ToChartClicked += BtnCharts_Click;
            btnsToolbar.LiveSearchChanged += BtnLiveSearch_TextChanged;
            btnsToolbar.CancelSearchClicked += BtnCancelSearch_Click;
            btnsToolbar.ProfileViewClicked += BtnProfileView_Click;
            btnsToolbar.PersonWorkSheetClicked += BtnPersonWorkSheet_Click;
            btnsToolbar.ExitClicked += BtnExit_Click;
            // Runs only after all handlers are attached; SetupButtonVisibility later sets the
            // permission-bound buttons again.
            await btnsToolbar.AutoHideUnusedButtonsAsync();
        }

        /// <summary>
        /// Checks if the current user is denied access to this form.
        /// </summary>
        private bool DenyForm()
        {
            // The same permission key also controls the PDF button in SetupButtonVisibility.
            return PermissionService.Deny("report:p:l");
        }

        /// <summary>
        /// Sets up button visibility based on user permissions.
        /// </summary>
        private void SetupButtonVisibility()
        {
            // Hide action/operation buttons based on user permissions
            btnsToolbar!.BtnToExcel.Visible = PermissionService.Check(SharedTerms.Export);
            // The PDF button uses this form's own access key, while the other buttons use the
            // permission for the feature they open or perform.
            btnsToolbar.BtnToPDF.Visible = PermissionService.Check("report:p:l");
            btnsToolbar.BtnProfileView.Visible = PermissionService.Check(ReportTerms.PersonSalesTrend);
            btnsToolbar.BtnPersonWorkSheet.Visible = PermissionService.Check(SharedTerms.WorkSheet);
            btnsToolbar.BtnToChart.Visible = PermissionService.Check(SharedTerms.ViewChartTab);
        }
        #endregion
    }
}
