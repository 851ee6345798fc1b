using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Theming;

namespace Belvivex.App.Controls
{
    /// <summary>
    /// The Totals properties configure the bottom row, while PermanentlyHiddenColumns and AutoSave
    /// configure layout saving. OrderByClause builds sort text from SortedColumn and SortOrder,
    /// preferring DataPropertyName over Name. For example, a column whose DataPropertyName is
    /// Price, sorted descending, gives "Price DESC".
    /// </summary>
    [DesignerCategory("Code")]
    [ToolboxBitmap(typeof(DataGridView))]
    [Description("DataGridView با قابلیت نمایش ردیف جمع در پایین")]
    public class DataGridViewTotals : DataGridView
    {
        // ==================== کلاس تنظیمات ستون ====================
        public class ColumnSetting
        {
            /// <summary>
            /// One entry of the settings JSON, stored under the column's Name. On load, a Width of
            /// 10 or less is ignored, and a negative DisplayIndex keeps the column out of the
            /// reordering.
            /// </summary>
            public int Width { get; set; }
            public bool Visible { get; set; }
            public int DisplayIndex { get; set; }
        }

        // ==================== آدرس ⁄ ذخیره تنظیمات ====================
        [Category("Behavior")]
        [Description("آیا تنظیمات جدول هنگام بستن فرم به صورت خودکار ذخیره شود؟")]
        [DefaultValue(true)]
        public bool AutoSave { get; set; } = true;

        /// <summary>
        /// The path is worked out once and then cached until DeleteSettingsFile clears it. A later
        /// rename of the form or grid does not move the file. If the first call comes before the
        /// grid is on a form, the fallback name from ExtractFormIdentifier is the one cached.
        /// Example: form "frmA" with grid "dgvB" gives
        /// LocalApplicationData\Belvivex\UserSettings\frmA_dgvB.json.
        /// </summary>
        private string? GetSettingsFilePath()
        {
            // اطمینان از مقداردهی اولیه
            if (_filePath != null)
            {
                // The cached path is returned as is. DeleteSettingsFile clears it only when a file
                // was actually deleted.
                return _filePath;
            }

            // 1. استخراج هویت
            string formIdentifier = ExtractFormIdentifier();
            // An unnamed grid falls back to the fixed text DataGridView, so two unnamed grids on
            // one form end up sharing one file.
            string controlIdentifier = string.IsNullOrEmpty(base.Name) ? "DataGridView" : base.Name;

            // Both parts are cleaned separately, before the underscore that joins them is added.
            // For example, a form named "Order Entry" becomes Order_Entry.
            formIdentifier = SanitizeFileName(formIdentifier);
            controlIdentifier = SanitizeFileName(controlIdentifier);

            // 2. مسیر پایه
            string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string companyFolder = Path.Combine(localAppData, "Belvivex");
            string userFolder = Path.Combine(companyFolder, "UserSettings");

            // 3. ایجاد خودکار پوشه در صورت نیاز
            if (!Directory.Exists(userFolder))
            {
                // This runs whenever the path is first computed, including from
                // LoadColumnSettings, so merely reading settings creates the folder.
                // CreateDirectory also creates the missing Belvivex parent folder.
                Directory.CreateDirectory(userFolder);
            }

            // 4. ساخت نام فایل
            string fileName = $"{formIdentifier}_{controlIdentifier}.json";

            // 5. مسیر نهایی
            _filePath = Path.Combine(userFolder, fileName);

            return _filePath;
        }

        /// <summary>
        /// Tries, in order: the form returned by FindForm, a Form met while walking Parent, the
        /// first Form subclass on the current call stack, the grid's own Name, and finally the text
        /// UnknownScreen. The result feeds GetSettingsFilePath, so it decides which settings file
        /// the grid uses.
        /// </summary>
        private string ExtractFormIdentifier()
        {
            // ۱. پیدا کردن فرم واقعی که این گرید روی آن قرار دارد
            Form? parentForm = this.FindForm();

            if (parentForm != null)
            {
                // A form with an empty Name is identified by its class name instead.
                if (!string.IsNullOrEmpty(parentForm.Name)) return parentForm.Name;
                return parentForm.GetType().Name;
            }

            // Walks the Parent chain by hand as a second attempt at finding the containing form.
            var parent = this.Parent;
            while (parent != null)
            {
                if (parent is Form f)
                {
                    if (!string.IsNullOrEmpty(f.Name)) return f.Name;
                    return f.GetType().Name;
                }
                parent = parent.Parent;
            }

            try
            {
                // Reached while the grid is not yet inside a form, for example during a form's
                // constructor. The first stack frame whose method is declared on a Form subclass
                // supplies the name. Types whose name starts with < are skipped, and any failure
                // falls through to the later fallbacks.
                var stackTrace = new StackTrace();
                for (int i = 0; i < stackTrace.FrameCount; i++)
                {
                    var method = stackTrace.GetFrame(i)?.GetMethod();
                    var type = method?.DeclaringType;

                    if (type != null && type.IsSubclassOf(typeof(Form)) &&
                        !type.Name.StartsWith("<"))
                    {
                        return type.Name;
                    }
                }
            }
            catch { }

            // Reached only when no form was found at all; the grid name alone becomes the form
            // part of the file name.
            if (!string.IsNullOrEmpty(base.Name))
                return base.Name;

            return "UnknownScreen";
        }

        /// <summary>
        /// Replaces every character reported by Path.GetInvalidFileNameChars, plus spaces and dots,
        /// with an underscore; null or empty input gives Default. For example, "Sales Report.v2"
        /// becomes "Sales_Report_v2".
        /// </summary>
        private string SanitizeFileName(string name)
        {
            if (string.IsNullOrEmpty(name)) return "Default";

            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }

            // جایگزینی نقطه و فاصله ها جهت جلوگیری از مشکلات فایل سیستم
            name = name.Replace(' ', '_');
            // Because dots are replaced, a name can never add an extra extension in front of
            // .json.
            name = name.Replace('.', '_');
            return name;
        }

        /// <summary>
        /// Saves immediately, whatever AutoSave says. AutoSave only governs the automatic saves
        /// made by column events and Dispose.
        /// </summary>
        public void SaveSettings() => AutoSaveColumnSettings();

        /// <summary>
        /// Loads on demand. LoadColumnSettings itself ignores the call in design mode or while a
        /// load is already running.
        /// </summary>
        public void LoadSettings() => LoadColumnSettings();
        /// <summary>
        /// Removes this grid's saved layout without touching the current columns. The cached path
        /// and the first-load flag are reset only when a file existed, which lets the one-time load
        /// run again on the next binding or handle creation. Any I/O error is ignored.
        /// </summary>
        public void DeleteSettingsFile()
        {
            try
            {
                string filePath = GetSettingsFilePath()!;
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                    _filePath = null;
                    _initialLoadDone = false;
                }
            }
            catch (Exception)
            {
            }
        }

        // زمان‌بندی همگام‌سازی ساختار ستون‌ها و جمع ردیف پایین
        private void ScheduleTotalsRefresh()
        {
            // BeginInvoke queues ExecuteUpdateTotals on the UI message loop, so the refresh runs
            // after the current resize, column or binding event has finished. A grid without a
            // handle cannot BeginInvoke, so the work is deferred until HandleCreated.
            if (this.IsHandleCreated && !this.IsDisposed)
            {
                try
                {
                    this.BeginInvoke(new Action(ExecuteUpdateTotals));
                }
                catch { }
            }
            else
            {
                // Removing the handler before adding it keeps at most one subscription, even when
                // refreshes are scheduled many times before the handle exists.
                this.HandleCreated -= Control_HandleCreated;
                this.HandleCreated += Control_HandleCreated;
            }
        }
        /// <summary>
        /// One-shot handler: it unsubscribes itself first, then queues the refresh only if totals
        /// are still on.
        /// </summary>
        void Control_HandleCreated(object? sender, EventArgs e)
        {
            this.HandleCreated -= Control_HandleCreated;
            if (ShowTotals && !IsDisposed)
            {
                try
                {
                    this.BeginInvoke(new Action(ExecuteUpdateTotals));
                }
                catch { }
            }
        }
        /// <summary>
        /// Column names (DataGridViewColumn.Name) whose values UpdateTotals sums. Names missing
        /// from the grid are ignored.
        /// </summary>
        private List<string> _columnsToSum = new List<string>();
        /// <summary>
        /// Height of the totals row in pixels. The setter never lets it fall below 20.
        /// </summary>
        private int _totalRowHeight = 25;
        /// <summary>
        /// Color.Empty means no color has been chosen yet; the TotalRowBackColor getter fills it
        /// from the theme on first read.
        /// </summary>
        private Color _totalRowBackColor = Color.Empty;
        private Color _totalRowForeColor = Color.Empty;
        private Font? _totalRowFont = null;
        /// <summary>
        /// Backing field of ShowTotals. Most handlers test it before touching the totals grid.
        /// </summary>
        private bool _isTotalRowVisible = false;
        /// <summary>
        /// True while UpdateTotals runs. Scroll handling, resize handling, SyncScrollPosition and
        /// UpdateColumnStructure return early while it is set.
        /// </summary>
        private bool _isUpdatingTotals = false;
        /// <summary>
        /// Re-entry guard for SyncScrollPosition, because setting the totals grid's offsets can
        /// raise further events.
        /// </summary>
        private bool _syncingScroll = false;
        /// <summary>
        /// Set once InitializeTotalTable has finished building the panel and totals grid. While it
        /// is true, a second build is refused.
        /// </summary>
        private bool _isTotalRowCreated = false;
        /// <summary>
        /// Name given to the inner totals grid. It is public so other code walking the control tree
        /// can recognise that grid.
        /// </summary>
        public const string TotalRowGridName = "MHS_TotalRowGrid_Internal";

        /// <summary>
        /// Column names that stay hidden. They are forced invisible on every load, left out of the
        /// saved file and left out of the column chooser.
        /// </summary>
        private List<string> _permanentlyHiddenColumns = new List<string>();

        /// <summary>
        /// Second grid showing the totals; it is null whenever the totals row is not built.
        /// </summary>
        private DataGridView? totalRowGrid;

        /// <summary>
        /// Panel that takes the grid's former place in its parent and holds both grids; it is null
        /// while totals are off.
        /// </summary>
        private TableLayoutPanel? totalTablePanel = null;

        /// <summary>
        /// A value of 0 or more is kept fixed. A negative value makes UpdateColumnWidths,
        /// UpdateColumnStructure and OnGridRowHeadersWidthChanged keep the totals header as wide as
        /// the main grid's RowHeadersWidth.
        /// </summary>
        private int _totalRowHeaderWidth = -1; // مقدار پیش‌فرض: -1 به معنای کپی از گرید اصلی

        /// <summary>
        /// Menu built by CreateDefaultMenu when the form offers no menu of its own.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip? _defaultMenu;
        /// <summary>
        /// Guards the one-time layout load, which can be triggered by a parent change, the first
        /// binding or handle creation.
        /// </summary>
        private bool _initialLoadDone = false;
        /// <summary>
        /// Set while InitializeTotalTable and DisposeTotalTable run. Scroll handling, resize
        /// handling and UpdateTotals skip while the control tree is being rearranged.
        /// </summary>
        private bool _isHandlingScroll = false;
        /// <summary>
        /// True while LoadColumnSettings runs. AutoSaveColumnSettings and the load triggers check
        /// it, so events raised while applying widths, visibility and order neither save a
        /// half-applied layout nor start a second load.
        /// </summary>
        private bool _isLoadingSettings = false;
        /// <summary>
        /// Cached settings path; see GetSettingsFilePath.
        /// </summary>
        private string? _filePath;

        /// <summary>
        /// Becomes true only when InitializeColumnsMenu has found a form and attached a menu. Until
        /// then, parent changes and handle creation retry.
        /// </summary>
        private bool _colsMenuAttempted = false;
        /// <summary>
        /// Ticks every 50 ms from the constructor until Dispose, whether or not totals are shown.
        /// It serves as a fallback that keeps the totals grid scrolled with the main grid.
        /// </summary>
        private System.Windows.Forms.Timer? ScrollTimer;
        // خواص اصلی
        #region ستون های محاسباتی:
        [Category("Totals")]
        [Description("فعال/غیرفعال کردن نمایش ردیف جمع")]
        [DefaultValue(false)]
        public bool ShowTotals
        {
            get => _isTotalRowVisible;
            // Setting the same value does nothing. True builds the panel and totals grid; false
            // restores the grid to its parent and disposes them.
            set
            {
                if (_isTotalRowVisible != value)
                {
                    _isTotalRowVisible = value;
                    if (_isTotalRowVisible)
                    {
                        // If the grid has no parent yet, this builds nothing, yet ShowTotals still
                        // reads true. A later ForceRefresh, or setting it to false and then true,
                        // builds the row.
                        InitializeTotalTable();
                    }
                    else
                    {
                        DisposeTotalTable();
                    }
                }
            }
        }

        [Category("Totals")]
        [Description("ستون‌هایی که محاسبه جمع روی آنها انجام شوند")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<string> ColumnsToSum
        {
            get => _columnsToSum;
            set
            {
                // A null list is stored as an empty one. Only assigning a new list recalculates;
                // names added to the list returned by the getter wait for the next data or column
                // event.
                _columnsToSum = value ?? new List<string>();
                if (_isTotalRowVisible) UpdateTotals();
            }
        }

        [Category("Totals")]
        [Description("ارتفاع ردیف جمع")]
        [DefaultValue(30)]
        public int TotalRowHeight
        {
            get => _totalRowHeight;
            set
            {
                // For example, 15 is stored as 20. Only the totals grid's Height changes here; the
                // panel's absolute row height is fixed when the panel is built, so a rebuild
                // through ForceRefresh is needed to resize that row.
                _totalRowHeight = Math.Max(20, value);
                if (_isTotalRowVisible && totalRowGrid != null)
                {
                    totalRowGrid.Height = _totalRowHeight;
                }
            }
        }

        [Category("Totals")]
        [Description("رنگ پس‌زمینه ردیف جمع")]
        [DefaultValue(typeof(Color), "WhiteSmoke")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color TotalRowBackColor
        {
            get
            {
                // In design mode InitializeStyleDefaults returns at once, so the getter can return
                // Color.Empty there. Outside design mode the call also overwrites the fore color
                // field.
                if (_totalRowBackColor == Color.Empty)
                    InitializeStyleDefaults();
                return _totalRowBackColor;
            }
            set
            {
                // Applied to the selection colors as well, so a selected totals cell looks the
                // same as an unselected one.
                _totalRowBackColor = value;
                if (_isTotalRowVisible && totalRowGrid != null)
                {
                    totalRowGrid.BackColor = value;
                    totalRowGrid.DefaultCellStyle.BackColor = value;
                    totalRowGrid.DefaultCellStyle.SelectionBackColor = value;
                }
            }
        }

        [Category("Totals")]
        [Description("رنگ متن ردیف جمع")]
        [DefaultValue(typeof(Color), "Blue")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color TotalRowForeColor
        {
            get
            {
                if (_totalRowForeColor == Color.Empty)
                    InitializeStyleDefaults();
                return _totalRowForeColor;
            }
            set
            {
                // Cells already summed keep the fore color that UpdateTotals gave their own Style
                // until the next recalculation.
                _totalRowForeColor = value;
                if (_isTotalRowVisible && totalRowGrid != null)
                {
                    totalRowGrid.ForeColor = value;
                    totalRowGrid.DefaultCellStyle.ForeColor = value;
                    totalRowGrid.DefaultCellStyle.SelectionForeColor = value;
                }
            }
        }

        [Category("Totals")]
        [Description("فونت ردیف جمع")]
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Font TotalRowFont
        {
            // Without an explicit font, the totals row follows the grid's own Font; OnFontChanged
            // reapplies it.
            get => _totalRowFont ?? this.Font;
            set
            {
                _totalRowFont = value;
                if (_isTotalRowVisible && totalRowGrid != null)
                {
                    // Setting null goes back to following the main grid's font.
                    totalRowGrid.Font = value ?? this.Font;
                    totalRowGrid.DefaultCellStyle.Font = value ?? this.Font;
                }
            }
        }

        [Category("Totals")]
        [Description("عرض هدر ردیف جمع (اگر -1 باشد، از گرید اصلی کپی می‌شود)")]
        [DefaultValue(-1)]
        public int TotalRowHeaderWidth
        {
            get => _totalRowHeaderWidth;
            set
            {
                // For example, -1 copies the main grid's header width (20 from the constructor),
                // while 40 keeps the totals header 40 pixels wide whatever the main grid does.
                _totalRowHeaderWidth = value;
                if (_isTotalRowVisible && totalRowGrid != null)
                {
                    if (value >= 0)
                    {
                        totalRowGrid.RowHeadersWidth = value;
                    }
                    else
                    {
                        totalRowGrid.RowHeadersWidth = this.RowHeadersWidth;
                    }
                }
            }
        }

        [Category("Behavior")]
        [Description("ستون‌هایی که همیشه مخفی هستند و کاربر نمی‌تواند آنها را تغییر دهد")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<string> PermanentlyHiddenColumns
        {
            get => _permanentlyHiddenColumns;
            // Setting a new list hides nothing by itself. The names take effect at the next load
            // or layout reset.
            set => _permanentlyHiddenColumns = value ?? new List<string>();
        }
        #endregion
        /// <summary>
        /// Raised after a column's width, display order or visibility changes, once the automatic
        /// save has run.
        /// </summary>
        public event EventHandler? ColumnsChanged;

        /// <summary>The rows of the whole list (all pages), as its owner counted them.</summary>
        public int TotalItemCount { get; set; }

        /// <summary>Raised by RefreshRequested: the owner loads the rows again (true: keep the scroll position).</summary>
        public event EventHandler<bool>? RefreshNeeded;

        /// <summary>Asks the owner form to load the rows again.</summary>
        public void RefreshRequested(bool keepPosition) => RefreshNeeded?.Invoke(this, keepPosition);

        /// <summary>The columns sorted by their header.</summary>
        public IEnumerable<DataGridViewColumn> SortedColumns =>
            Columns.Cast<DataGridViewColumn>().Where(c => c.HeaderCell.SortGlyphDirection != SortOrder.None);

        /// <summary>The grid's sort as ORDER BY text ("Name DESC"); empty when unsorted.</summary>
        public string OrderByClause => SortedColumn == null || SortOrder == SortOrder.None ? string.Empty
            : (string.IsNullOrEmpty(SortedColumn.DataPropertyName) ? SortedColumn.Name : SortedColumn.DataPropertyName) + (SortOrder == SortOrder.Descending ? " DESC" : " ASC");

        /// <summary>
        /// Sets fixed header sizes, right-to-left layout and manual column sizing, starts the
        /// scroll timer, and wires the handlers that keep the totals and the saved settings
        /// current.
        /// </summary>
        public DataGridViewTotals()
        {
            this.AllowUserToOrderColumns = true;
            this.AllowUserToResizeColumns = true;
            this.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            // The grid starts with no menu; InitializeColumnsMenu assigns one once the grid is on
            // a form.
            this.ContextMenuStrip = null;
            this.ScrollBars = ScrollBars.Both;
            this.AutoSize = false;
            this.DoubleBuffered = true;
            this.RightToLeft = RightToLeft.Yes;
            this.EnableHeadersVisualStyles = false;
            this.RowHeadersWidth = 20; // عرض پیش‌فرض
            this.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.ColumnHeadersHeight = 32; // ارتفاع استاندارد هدر
            this.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            ScrollTimer = new System.Windows.Forms.Timer();
            ScrollTimer.Interval = 50; // 50ms همگام‌سازی
            ScrollTimer.Tick += TimerForScroll;
            ScrollTimer.Start();
            this.ColumnWidthChanged += OnColumnWidthChanged;
            this.ColumnDisplayIndexChanged += OnColumnDisplayIndexChanged;
            this.ColumnStateChanged += OnColumnStateChanged;
            this.CellMouseClick += DataGridViewTotals_CellMouseClick;
            // Formatting and parsing errors are cancelled and not thrown, so bad values do not
            // raise exception dialogs.
            this.DataError += (s, e) => { e.ThrowException = false; e.Cancel = true; };
            // These three handlers call UpdateTotals synchronously, not through
            // ScheduleTotalsRefresh. Every RowsAdded, RowsRemoved or committed cell change
            // therefore re-sums all rows.
            this.RowsAdded += OnGridChanged;             // وقتی ردیف جدید اضافه می‌شود
            this.RowsRemoved += OnGridChanged;           // وقتی ردیف حذف می‌شود
            this.CellValueChanged += OnGridChanged;      // وقتی مقدار سلول تغییر می‌کند
            this.DataBindingComplete += OnGridDataBindingComplete;   // وقتی داده‌ها بایند می‌شوند
            // Both this HandleCreated handler and the OnHandleCreated override run on handle
            // creation, because base.OnHandleCreated raises the event.
            this.HandleCreated += OnHandleCreated;
            this.RowHeadersWidthChanged += OnGridRowHeadersWidthChanged;
            // Applies theme colors to the headers if a theme is already set; OnHandleCreated runs
            // this again later.
            InitializeDefaultColumnSettings();
        }

        // ==================== متدهای اصلی ====================
        private void InitializeTotalTable()
        {
            // Refuses a second build, and any build attempted while a teardown is running.
            if (_isTotalRowCreated || _isHandlingScroll)
                return;

            _isHandlingScroll = true;
            try
            {
                InitializeStyleDefaults();

                // ذخیره مرجع به پنل والد
                Control? parentContainer = this.Parent;
                // Without a parent there is nowhere to put the panel. The finally block still
                // clears the flag, and _isTotalRowCreated stays false.
                if (parentContainer == null)
                    return;

                // یافتن TabPage
                TabPage? parentTabPage = null;
                // Finds the nearest TabPage above the grid. It is used only for an extra z-order
                // call and an extra layout pass.
                Control? current = parentContainer;
                while (current != null)
                {
                    if (current is TabPage tab)
                    {
                        parentTabPage = tab;
                        break;
                    }
                    current = current.Parent;
                }

                // حفظ تنظیمات گرید اصلی
                DockStyle originalDock = this.Dock;
                AnchorStyles originalAnchor = this.Anchor;
                var originalLocation = this.Location;
                var originalSize = this.Size;
                // The grid's position in the parent's Controls collection. The panel is put back
                // at this index so docking order and z-order match the old layout.
                int originalIndex = parentContainer.Controls.GetChildIndex(this);

                // ایجاد جدول گرید
                totalTablePanel = new TableLayoutPanel
                {
                    Dock = originalDock,
                    Location = originalLocation,
                    Size = originalSize,
                    Anchor = originalAnchor,
                    Padding = new Padding(0),
                    Margin = new Padding(0),
                    BackColor = Session.CurrentTheme?.BackgroundColor ?? this.BackColor,
                    ColumnCount = 1,
                    RowCount = 3,
                    AutoSize = false,
                    AutoSizeMode = AutoSizeMode.GrowAndShrink,
                    RightToLeft = RightToLeft.Yes
                };

                ((TableLayoutPanel)totalTablePanel).RowStyles.Clear();
                ((TableLayoutPanel)totalTablePanel).RowStyles.Add(
                    new RowStyle(SizeType.Percent, 100f)); // Gridview
                ((TableLayoutPanel)totalTablePanel).RowStyles.Add(
                    new RowStyle(SizeType.Absolute, 4f)); // HorizontalStyle
                ((TableLayoutPanel)totalTablePanel).RowStyles.Add(
                    new RowStyle(SizeType.Absolute, _totalRowHeight)); // Total Row

                ((TableLayoutPanel)totalTablePanel).ColumnStyles.Clear();
                ((TableLayoutPanel)totalTablePanel).ColumnStyles.Add(
                    new ColumnStyle(SizeType.Percent, 100f)); // Full Width

                // انتقال گرید اصلی به جدول
                parentContainer.Controls.Remove(this);
                // Row 0 takes all remaining height (100 percent), row 1 is an empty 4-pixel gap,
                // and row 2 holds the totals at _totalRowHeight pixels.
                totalTablePanel.Controls.Add(this, 0, 0); // ردیف یک جدول

                // تنظیمات گرید اصلی
                this.Dock = DockStyle.Fill;
                // The grid now fills its panel cell, and the panel carries the old Dock, Anchor,
                // Location and Size instead.
                this.Location = new Point(0, 0);
                this.Anchor = AnchorStyles.Right | AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Bottom;
                this.Margin = new Padding(0);
                this.RightToLeft = RightToLeft.Yes;

                // ایجاد گرید ردیف جمع
                totalRowGrid = new System.Windows.Forms.DataGridView
                {
                    Name = TotalRowGridName,
                    Tag = "TableFrameControl",
                    Dock = DockStyle.Fill, // پر کردن کامل عرض
                    Height = _totalRowHeight,
                    EnableHeadersVisualStyles = false,
                    AllowUserToAddRows = false,
                    AllowUserToDeleteRows = false,
                    AllowUserToOrderColumns = false,
                    AllowUserToResizeColumns = false,
                    AllowUserToResizeRows = false,
                    RowHeadersVisible = this.RowHeadersVisible,
                    RowHeadersWidth = this.RowHeadersVisible ?
                        (_totalRowHeaderWidth >= 0 ? _totalRowHeaderWidth : this.RowHeadersWidth) : 0,
                    RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing,
                    ColumnHeadersVisible = false,
                    ReadOnly = true,
                    AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None,
                    RowTemplate = { Height = 25 },
                    BorderStyle = BorderStyle.None,
                    ScrollBars = ScrollBars.None,
                    Margin = new Padding(0, 0, 0, 0),
                    Font = TotalRowFont,
                    RightToLeft = RightToLeft.Yes,
                    BackgroundColor = Session.CurrentTheme?.SecondaryColor ?? _totalRowBackColor,
                    BackColor = _totalRowBackColor,
                    ForeColor = _totalRowForeColor,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        Font = TotalRowFont,
                        BackColor = _totalRowBackColor,
                        ForeColor = _totalRowForeColor,
                        Alignment = DataGridViewContentAlignment.MiddleRight,
                        SelectionBackColor = _totalRowBackColor,
                        SelectionForeColor = _totalRowForeColor,
                    }
                };
                // Like the main grid, the totals grid swallows data errors; its cells receive
                // decimal sums that may not match a copied ValueType.
                totalRowGrid.DataError += (s, e) => { e.ThrowException = false; e.Cancel = true; };

                // The row header cells get the totals colors too, including the selection colors,
                // so the header blends with the row.
                totalRowGrid.RowHeadersDefaultCellStyle.BackColor = _totalRowBackColor;
                totalRowGrid.RowHeadersDefaultCellStyle.ForeColor = _totalRowForeColor;
                totalRowGrid.RowHeadersDefaultCellStyle.SelectionBackColor = _totalRowBackColor;
                totalRowGrid.RowHeadersDefaultCellStyle.SelectionForeColor = _totalRowForeColor;
                // The row header uses the main grid's header font, not TotalRowFont.
                totalRowGrid.RowHeadersDefaultCellStyle.Font = this.RowHeadersDefaultCellStyle.Font;
                totalRowGrid.RowHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

                // Draws the separator line along the top edge on every paint.
                totalRowGrid.Paint += TotalRowGrid_Paint;

                // افزودن گرید به جدول در ردیف سوم
                totalTablePanel.Controls.Add(totalRowGrid, 0, 2);

                // افزودن جدول به پنل والد
                parentContainer.Controls.Add(totalTablePanel);
                // Add puts the panel at the end of Controls; SetChildIndex moves it into the
                // grid's old slot.
                parentContainer.Controls.SetChildIndex(totalTablePanel, originalIndex);

                // اگر TabPage وجود داشت
                if (parentTabPage != null && parentTabPage == parentContainer)
                {
                    // When the parent is itself the TabPage, the same index is set again through
                    // that reference.
                    parentTabPage.Controls.SetChildIndex(totalTablePanel, originalIndex);
                }

                // همگام‌سازی رویدادها
                this.Scroll += OnGridScroll;
                // A resize schedules a totals refresh. Both handlers are removed again in
                // DisposeTotalTable.
                this.Resize += OnGridResize;

                // Marks the table as built, so a second InitializeTotalTable returns at once.
                _isTotalRowCreated = true;

                // تنظیم layout
                this.PerformLayout();
                // Forces layout on the grid, the panel, the parent and any TabPage, so the new
                // arrangement is sized immediately instead of on the next layout event.
                totalTablePanel.PerformLayout();
                parentContainer.PerformLayout();
                if (parentTabPage != null)
                    parentTabPage.PerformLayout();
                this.Invalidate();
                // همگام‌سازی نهایی
                ScheduleTotalsRefresh();
            }
            catch (Exception)
            {
                // After a failure the fields are null, so a later call can try again.
                _isTotalRowCreated = false;
                totalTablePanel = null;
                totalRowGrid = null;
            }
            finally
            {
                // Always cleared, including after the early return when there is no parent.
                _isHandlingScroll = false;
            }
        }

        /// <summary>
        /// Fills both color fields. With a theme, it uses the grid header color and black or white
        /// text chosen by that color's lightness; without one, black on WhiteSmoke.
        /// InitializeTotalTable calls this first, so colors set through the properties before the
        /// build are replaced.
        /// </summary>
        private void InitializeStyleDefaults()
        {
            if (base.DesignMode) return;
            var theme = Session.CurrentTheme;
            if (theme == null)
            {
                _totalRowBackColor = Color.WhiteSmoke;
                _totalRowForeColor = Color.Black;
                return;
            }
            _totalRowBackColor = theme.GridHeaderBackColor;
            _totalRowForeColor = ThemeManager.IsLightColor(theme.GridHeaderBackColor) ? Color.Black : Color.White;
        }

        /// <summary>
        /// Reverses InitializeTotalTable: the grid takes the panel's Dock, Location, Size, Anchor
        /// and index in the parent, then the panel and the totals grid are removed and disposed.
        /// Errors are ignored.
        /// </summary>
        private void DisposeTotalTable()
        {
            try
            {
                // Set first so that scroll and resize events raised while controls move are
                // ignored.
                _isHandlingScroll = true;

                // حذف رویدادها
                this.Scroll -= OnGridScroll;
                this.Resize -= OnGridResize;

                // بازگرداندن گرید اصلی
                if (totalTablePanel != null)
                {
                    var parent = totalTablePanel.Parent;
                    if (parent != null)
                    {
                        var originalDock = totalTablePanel.Dock;
                        var originalLocation = totalTablePanel.Location;
                        var originalSize = totalTablePanel.Size;
                        var originalAnchor = totalTablePanel.Anchor;
                        // Read before the panel is removed, because the grid must take exactly
                        // this slot.
                        int originalIndex = parent.Controls.GetChildIndex(totalTablePanel);

                        // حذف گرید اصلی از جدول
                        totalTablePanel.Controls.Remove(this);

                        // اضافه کردن مجدد گرید اصلی به والد
                        parent.Controls.Add(this);
                        // Add appends the grid; SetChildIndex restores the panel's former
                        // position.
                        parent.Controls.SetChildIndex(this, originalIndex);

                        // بازگرداندن تنظیمات اصلی
                        this.Dock = originalDock;
                        this.Location = originalLocation;
                        this.Size = originalSize;
                        this.Anchor = originalAnchor;
                        // Scroll bars, AutoSize and right-to-left are set to the constructor's
                        // values and the margin to 0, not to values saved before the build.
                        this.ScrollBars = ScrollBars.Both; // بازگرداندن به حالت اصلی
                        this.AutoSize = false;
                        this.Margin = new Padding(0);
                        this.RightToLeft = RightToLeft.Yes;

                        parent.Controls.Remove(totalTablePanel);
                        // Disposing the panel also disposes the controls still inside it,
                        // including the totals grid.
                        totalTablePanel.Dispose();
                        totalTablePanel = null;
                    }
                }

                // حذف گرید ردیف جمع
                if (totalRowGrid != null)
                {
                    // Covers a totals grid that was not disposed with the panel, such as when the
                    // panel had no parent and the block above was skipped.
                    if (totalRowGrid.Parent != null)
                    {
                        totalRowGrid.Parent.Controls.Remove(totalRowGrid);
                    }
                    totalRowGrid.Dispose();
                    totalRowGrid = null;
                }

                // Allows InitializeTotalTable to build again.
                _isTotalRowCreated = false;

                // به‌روزرسانی layout
                this.PerformLayout();
                // The grid's new parent is laid out so the grid reclaims the panel's space.
                if (this.Parent != null)
                    this.Parent.PerformLayout();
            }
            catch (Exception)
            {
            }
            finally
            {
                _isHandlingScroll = false;
            }
        }


        #region همگامسازی اسکرول
        /// <summary>
        /// Reached through base.OnScroll from the override below, so each scroll syncs twice when
        /// totals are on. The second pass finds the offsets equal and changes nothing.
        /// </summary>
        private void OnGridScroll(object? sender, ScrollEventArgs e)
        {
            if (totalRowGrid != null && !_isUpdatingTotals && !_isHandlingScroll)
            {
                SyncScrollPosition();
            }
        }

        /// <summary>
        /// Column widths and the structure are re-read once the resize event has finished.
        /// </summary>
        private void OnGridResize(object? sender, EventArgs e)
        {
            if (totalRowGrid != null && !_isUpdatingTotals && !_isHandlingScroll)
            {
                ScheduleTotalsRefresh();
            }
        }

        /// <summary>
        /// Copies the main grid's horizontal offset and first row onto the totals grid, then its
        /// column widths. The totals grid has at most one row, so the row index is clamped. For
        /// example, a main grid scrolled to row 37 with one totals row gives Math.Min(37, 0) = 0.
        /// </summary>
        private void SyncScrollPosition()
        {
            if (_syncingScroll || totalRowGrid == null || _isUpdatingTotals || _isHandlingScroll)
                return;

            _syncingScroll = true;
            try
            {
                // همگام‌سازی اسکرول افقی - محدودتر
                int horizontalOffset = this.HorizontalScrollingOffset;
                // Written only when the value differs, so the 50 ms timer normally changes
                // nothing.
                if (horizontalOffset != totalRowGrid.HorizontalScrollingOffset)
                {
                    totalRowGrid.HorizontalScrollingOffset = horizontalOffset;
                }

                // همگام‌سازی پوزیشن اسکرول عمودی
                if (this.FirstDisplayedScrollingRowIndex >= 0 && totalRowGrid.RowCount > 0)
                {
                    int safeRowIndex = Math.Min(this.FirstDisplayedScrollingRowIndex,
                                               totalRowGrid.RowCount - 1);
                    if (safeRowIndex >= 0 && totalRowGrid.FirstDisplayedScrollingRowIndex != safeRowIndex)
                    {
                        totalRowGrid.FirstDisplayedScrollingRowIndex = safeRowIndex;
                    }
                }

                // Widths are copied on every sync too, so the timer also keeps them aligned.
                UpdateColumnWidths();
            }
            catch
            {
                // نادیده گرفتن خطاها برای جلوگیری از fatal error
            }
            finally
            {
                _syncingScroll = false;
            }
        }
        /// <summary>
        /// Runs after base.OnScroll, so the main grid's offsets are already updated when they are
        /// copied.
        /// </summary>
        protected override void OnScroll(ScrollEventArgs e)
        {
            base.OnScroll(e);
            if (_isTotalRowVisible && totalRowGrid != null && !_isUpdatingTotals && !_isHandlingScroll)
            {
                SyncScrollPosition();
            }
        }
        /// <summary>
        /// Matches columns by position in the Columns collection, not by name. It does nothing
        /// until both grids have the same column count, which UpdateColumnStructure arranges. A
        /// fixed TotalRowHeaderWidth (0 or more) is left alone.
        /// </summary>
        private void UpdateColumnWidths()
        {
            if (totalRowGrid == null || this.Columns.Count != totalRowGrid.Columns.Count)
                return;

            try
            {
                // همگام‌سازی عرض هدر - فقط وقتی که _totalRowHeaderWidth منفی باشد
                if (_totalRowHeaderWidth < 0 && totalRowGrid.RowHeadersWidth != this.RowHeadersWidth)
                {
                    totalRowGrid.RowHeadersWidth = this.RowHeadersWidth;
                }

                // همگام‌سازی عرض ستون‌ها
                for (int i = 0; i < this.Columns.Count && i < totalRowGrid.Columns.Count; i++)
                {
                    if (totalRowGrid.Columns[i].Width != this.Columns[i].Width)
                    {
                        totalRowGrid.Columns[i].Width = this.Columns[i].Width;
                    }
                }
            }
            catch
            {
                // نادیده گرفتن خطاها
            }
        }

        /// <summary>
        /// Makes the totals grid a column-by-column mirror of the main grid: count, Name,
        /// DataPropertyName, ValueType, header text, visibility and width, then display order and
        /// row headers. UpdateTotals relies on the copied names to reach a cell with
        /// totalRow.Cells[columnName]. ExecuteUpdateTotals and the callback queued by
        /// LoadColumnSettings call this before UpdateTotals.
        /// </summary>
        private void UpdateColumnStructure()
        {
            if (totalRowGrid == null || _isUpdatingTotals)
                return;

            try
            {
                // همگام‌سازی تعداد ستون‌ها
                if (totalRowGrid.ColumnCount != this.Columns.Count)
                {
                    // Changing ColumnCount adds plain text box columns or removes columns from the
                    // end; the loop below copies their properties.
                    totalRowGrid.ColumnCount = this.Columns.Count;
                }

                // همگام‌سازی ستون‌ها
                for (int i = 0; i < this.Columns.Count && i < totalRowGrid.Columns.Count; i++)
                {
                    var mainColumn = this.Columns[i];
                    var totalColumn = totalRowGrid.Columns[i];

                    // همگام‌سازی Name - برای mapping در UpdateTotals
                    if (totalColumn.Name != mainColumn.Name)
                    {
                        totalColumn.Name = mainColumn.Name;
                    }

                    // همگام‌سازی DataPropertyName
                    if (totalColumn.DataPropertyName != mainColumn.DataPropertyName)
                    {
                        totalColumn.DataPropertyName = mainColumn.DataPropertyName;
                    }

                    // همگام‌سازی ValueType
                    if (totalColumn.ValueType != mainColumn.ValueType)
                    {
                        totalColumn.ValueType = mainColumn.ValueType;
                    }

                    // همگام‌سازی HeaderText
                    if (totalColumn.HeaderText != mainColumn.HeaderText)
                    {
                        totalColumn.HeaderText = mainColumn.HeaderText;
                    }

                    //برای حالتی که ستونهایی در اینجا نمایش داده نشدند
                    if (totalColumn.Visible != mainColumn.Visible)
                    {
                        // Main columns that are hidden are hidden below as well, so positions and
                        // widths line up.
                        totalColumn.Visible = mainColumn.Visible;
                    }

                    // همگام‌سازی Width
                    if (totalColumn.Width != mainColumn.Width)
                    {
                        totalColumn.Width = mainColumn.Width;
                    }
                }

                // همگام‌سازی DisplayIndex (جداگانه برای اطمینان از ترتیب صحیح)
                for (int i = 0; i < this.Columns.Count && i < totalRowGrid.Columns.Count; i++)
                {
                    var mainColumn = this.Columns[i];
                    var totalColumn = totalRowGrid.Columns[i];

                    if (totalColumn.DisplayIndex != mainColumn.DisplayIndex)
                    {
                        // Display order is copied in a pass of its own, after all other
                        // properties. Setting one column's DisplayIndex shifts the indexes of the
                        // others.
                        totalColumn.DisplayIndex = mainColumn.DisplayIndex;
                    }
                }

                // همگام‌سازی هدر
                totalRowGrid.RowHeadersVisible = this.RowHeadersVisible;
                // The header width follows the main grid only when TotalRowHeaderWidth is
                // negative.
                if (_totalRowHeaderWidth < 0 && totalRowGrid.RowHeadersWidth != this.RowHeadersWidth)
                {
                    totalRowGrid.RowHeadersWidth = this.RowHeadersWidth;
                }

                // حتماً بعد از تغییر ساختار، اسکرول را همگام‌سازی کن
                SyncScrollPosition();
            }
            catch
            {
                // نادیده گرفتن خطاها
            }
        }

        #endregion
        // ==================== محاسبات جمع ====================
        public void UpdateTotals()
        {
            // Returns without touching the totals row when totals are off, not built, or no
            // columns are listed to sum.
            if (!_isTotalRowVisible || totalRowGrid == null || _columnsToSum.Count == 0)
                return;

            // Skips nested calls, and calls made during a build or teardown.
            if (_isUpdatingTotals || _isHandlingScroll)
                return;

            // Set before any change to the totals grid, so the scroll and resize handlers stay out
            // until the finally block.
            _isUpdatingTotals = true;
            try
            {
                UpdateColumnStructure();

                // The totals row is rebuilt from scratch each time; an empty main grid leaves it
                // empty.
                totalRowGrid.Rows.Clear();
                if (this.Rows.Count == 0)
                {
                    return;
                }

                // A single row holds all the totals. Columns not listed in ColumnsToSum stay
                // blank.
                totalRowGrid.Rows.Add();
                DataGridViewRow totalRow = totalRowGrid.Rows[0];

                foreach (string columnName in _columnsToSum)
                {
                    // A name must exist in both grids. Until UpdateColumnStructure has copied the
                    // names, nothing is summed.
                    if (this.Columns.Contains(columnName) && totalRowGrid.Columns.Contains(columnName))
                    {
                        decimal sum = 0;
                        // Every row counts, hidden ones too, except the new-row placeholder.
                        // Values go through ToString and decimal.TryParse in the current culture,
                        // and unparsable ones are skipped. For example, 1200, null, "abc" and
                        // 300.4 sum to 1500.4. A sum beyond decimal's range throws, and the catch
                        // below absorbs it, leaving the row partly filled.
                        foreach (DataGridViewRow row in this.Rows)
                        {
                            // بررسی اینکه ردیف جدید نباشد و مقدار داشته باشد
                            if (!row.IsNewRow && row.Cells[columnName].Value != null)
                            {
                                if (decimal.TryParse(row.Cells[columnName]?.Value?.ToString(), out decimal value))
                                    sum += value;
                            }
                        }


                        DataGridViewCell? totalCell = totalRow.Cells[columnName];
                        if (totalCell != null)
                        {
                            // The cell keeps the exact decimal. N0 only displays it with digit
                            // grouping and no decimals, so 1500.4 shows as 1,500 in a culture that
                            // groups with commas.
                            totalCell.Value = sum;
                            totalCell.Style.Format = "N0";
                            totalCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                        }
                    }
                }

                // Any cell whose value parses as a number, which means every summed cell, gets the
                // bold session font and the current fore color.
                foreach (DataGridViewCell cell in totalRow.Cells)
                {
                    if (cell.Value != null && decimal.TryParse(cell.Value.ToString(), out _))
                    {
                        cell.Style.Font = Session.FontSmallBold;
                        cell.Style.ForeColor = _totalRowForeColor;
                    }
                }

                // همگام‌سازی نهایی پس از به‌روزرسانی
                UpdateColumnWidths();
                SyncScrollPosition();
            }
            catch
            {
            }
            finally
            {
                // Cleared in finally, so an exception absorbed by the empty catch cannot leave
                // totals blocked.
                _isUpdatingTotals = false;
            }
        }

        // ==================== متدهای کمکی ====================
        public void ForceRefresh()
        {
            // Tears the table down and builds it again. This picks up a changed TotalRowHeight,
            // fresh theme colors, and a parent assigned after ShowTotals was set.
            if (_isTotalRowVisible)
            {
                DisposeTotalTable();
                InitializeTotalTable();
                UpdateTotals();
            }
            // These lines run whether or not totals are shown.
            this.ScrollBars = ScrollBars.Both;     // مهم
            this.AutoSize = false;
            this.PerformLayout();// اجرای layout
            this.Invalidate();    // رسم مجدد کامل گرید اصلی

            if (this.Parent != null)
                this.Parent.PerformLayout();
        }

        // تغییر فونت گرید - آپدیت فونت ردیف جمع
        protected override void OnFontChanged(EventArgs e)
        {
            // Keeps the totals font in step with the grid's font when no TotalRowFont was set; an
            // explicit TotalRowFont is simply reapplied.
            base.OnFontChanged(e);
            if (totalRowGrid != null)
            {
                totalRowGrid.Font = TotalRowFont;
                totalRowGrid.DefaultCellStyle.Font = TotalRowFont;
            }
        }

        #region منوی سفارشی:
        // کلیک کردن روی یکی از سلول های گرید:
        private void DataGridViewTotals_CellMouseClick(object? sender, DataGridViewCellMouseEventArgs e)
        {
            // برای انتخاب ردیف با کلیک راست 
            if (e.Button == MouseButtons.Right && e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                // A right click moves the current cell and the selection to the clicked cell
                // before the context menu opens, so the copy commands act on that cell and row.
                // Header clicks, with index -1, are ignored.
                this.ClearSelection();
                this.CurrentCell = this.Rows[e.RowIndex].Cells[e.ColumnIndex];
                this.Rows[e.RowIndex].Cells[e.ColumnIndex].Selected = true;
                this.Rows[e.RowIndex].Selected = true;
            }
        }

        /// <summary>
        /// Raised by the width, display order and visibility handlers.
        /// </summary>
        protected virtual void OnColumnsChanged()
        {
            ColumnsChanged?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// وقتی که خود گرید به یک کنترل مثل فرم اضافه شود باید منوها و لود ستون های آنجایی که ما کدنویسی کردیم
        /// فعال شوند لذا متد زیر بلافاصله اجرا می شود. برای نمایش پنجره تنظیمات  گرید از منویی که میبایست ثبت شود
        /// استفاده می شود 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnParentChanged(EventArgs e)
        {
            // First attempt at loading the layout and attaching the menu. Both need the grid to
            // sit under a form, and loading also needs columns; columns created later by binding
            // are handled by the binding and handle-created paths.
            base.OnParentChanged(e);

            if (!_initialLoadDone && !this.DesignMode)
            {
                if (this.Parent?.FindForm() != null && this.Columns.Count > 0) // چک شود که ستون های گرید ایجاد شده اند
                {
                    LoadColumnSettings(); // بلافاصله لود کن
                    _initialLoadDone = true;
                }
            }

            // The menu is attempted even when no columns exist yet.
            if (!_colsMenuAttempted && !this.DesignMode)
            {
                if (this.Parent?.FindForm() != null)
                    InitializeColumnsMenu();
            }
        }

        /// <summary>
        /// Reapplies the theme's header colors, retries the menu for a named grid, and queues a
        /// totals refresh now that BeginInvoke can work.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            InitializeDefaultColumnSettings();
            // تلاش دیگر برای ثبت منو در صورت نیاز
            if (!_colsMenuAttempted && !this.DesignMode && !string.IsNullOrEmpty(this.Name))
            {
                InitializeColumnsMenu();
            }

            if (_isTotalRowVisible)
                ScheduleTotalsRefresh();
        }

        /// <summary>
        /// Loads the saved layout after every binding, not only the first.
        /// base.OnDataBindingComplete raises DataBindingComplete first, so on the first binding
        /// OnGridDataBindingComplete has already loaded once and this loads again. Both paths also
        /// schedule a totals refresh.
        /// </summary>
        protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e)
        {
            base.OnDataBindingComplete(e);

            if (!_isLoadingSettings && !this.DesignMode && this.Columns.Count > 0)
            {
                LoadColumnSettings();
            }

            // همگام‌سازی مجدد پس از data binding
            if (_isTotalRowVisible)
            {
                ScheduleTotalsRefresh();
            }
        }

        /// <summary>
        /// When disposing, stops the scroll timer and, for a named grid with AutoSave on, writes
        /// the final layout. The save runs before base.Dispose, while the columns still exist.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // حذف تایمر و جلوگیری از نشت منابع
                if (ScrollTimer != null)
                {
                    ScrollTimer.Stop();
                    ScrollTimer.Dispose();
                    ScrollTimer = null;
                }
                // Unnamed grids are not saved here, though SaveSettings and column events can
                // still save them.
                if (!this.DesignMode && !string.IsNullOrEmpty(this.Name) && AutoSave)
                {
                    AutoSaveColumnSettings();
                }
            }
            
            base.Dispose(disposing);
        }

        /// <summary>
        /// Applies the saved layout in three steps: width and visibility for each column found in
        /// the file, then display order for the visible ones, then the permanently hidden columns.
        /// Nothing happens in design mode, without columns, or when every column name is empty.
        /// </summary>
        public void LoadColumnSettings()
        {
            if (_isLoadingSettings) return;
            // بررسی مجدد DesignMode برای اطمینان
            if (this.DesignMode) return;
            if (this.Columns == null || this.Columns.Count == 0) return;

            // برای حالتی که خود گرید در طراحی از روی سایتم رنر اصلی لود نشده باشد و طراحشی شده باشد
            bool hasColumnNames = false;
            foreach (DataGridViewColumn col in this.Columns)
            {
                if (!string.IsNullOrEmpty(col.Name))
                {
                    hasColumnNames = true;
                    break;
                }
            }
            if (!hasColumnNames) return; // چون نام ستون ها تعیین نشده باشند

            // From here until finally, the column events this method raises find the flag set and
            // do not save.
            _isLoadingSettings = true;

            try
            {
                string settingsFile = GetSettingsFilePath()!;

                // Without a file, only the permanently hidden columns are applied and the grid
                // keeps its designed layout.
                if (!File.Exists(settingsFile))
                {
                    ApplyPermanentlyHiddenColumns();
                    _isLoadingSettings = false;
                    return;
                }

                string json = File.ReadAllText(settingsFile);

                // Invalid JSON throws and lands in the catch, which applies only the hidden
                // columns.
                var settings = JsonSerializer.Deserialize<Dictionary<string, ColumnSetting>>(json);

                if (settings == null || settings.Count == 0)
                {
                    ApplyPermanentlyHiddenColumns();
                    _isLoadingSettings = false;
                    return;
                }

                // اعمال تنظیمات به ستون‌هایی که تعریف شده‌اند
                foreach (DataGridViewColumn col in this.Columns)
                {
                    // اگر ستون در لیست مخفی دائم باشد، همیشه مخفی باقی بماند
                    if (_permanentlyHiddenColumns.Contains(col.Name))
                    {
                        col.Visible = false;
                        continue;
                    }

                    if (settings.TryGetValue(col.Name, out var setting))
                    {
                        // For example, a saved width of 5 is ignored and the column keeps its
                        // width, while 120 is applied.
                        if (setting.Width > 10)
                        {
                            col.Width = setting.Width;
                        }
                        // Columns absent from the file keep their current width and visibility.
                        col.Visible = setting.Visible;
                    }
                }

                // Keeps names from the file that still exist, have a DisplayIndex of 0 or more and
                // are not permanently hidden, ordered by that saved index.
                var validSettings = settings
                    .Where(kvp => this.Columns.Contains(kvp.Key) && kvp.Value.DisplayIndex >= 0)
                    .Where(kvp => !_permanentlyHiddenColumns.Contains(kvp.Key))
                    .OrderBy(kvp => kvp.Value.DisplayIndex)
                    .Select(kvp => kvp.Key)
                    .ToList();

                // Visible columns are packed from 0 in saved order, and hidden ones take no slot.
                // For example, saved A=0, B=3 (now hidden) and C=5 give A=0 and C=1. Each
                // assignment shifts the other columns, and an assignment that throws is skipped
                // without using up an index.
                int currentDisplayIndex = 0;
                foreach (string colName in validSettings)
                {
                    var column = this.Columns[colName];
                    if (column != null && column.Visible && !_permanentlyHiddenColumns.Contains(colName))
                    {
                        try
                        {
                            if (column.DisplayIndex != currentDisplayIndex)
                            {
                                column.DisplayIndex = currentDisplayIndex;
                            }
                            currentDisplayIndex++;
                        }
                        catch { }
                    }
                }

                // پس از لود صحیح تنظیمات، ستون‌های دائم مخفی را اعمال کن
                ApplyPermanentlyHiddenColumns();
                // پس از لود صحیح تنظیمات، در صورت وجود جدول جمع را به‌روزرسانی کن
                if (_isTotalRowVisible && totalRowGrid != null)
                {
                    // Queued so the totals mirror the new layout once the current binding or
                    // parent change finishes. BeginInvoke needs a created handle; without one it
                    // throws, and the catch below applies only the hidden columns.
                    this.BeginInvoke(new Action(() =>
                    {
                        UpdateColumnStructure();
                        UpdateTotals();
                    }));
                }
            }
            catch (Exception)
            {
                // در صورت خطا، ستون‌های دائم مخفی را اعمال کن
                ApplyPermanentlyHiddenColumns();
            }
            finally
            {
                // Also covers the early returns above, which clear the flag themselves as well.
                _isLoadingSettings = false;
            }
        }

        /// <summary>
        /// Writes the width, visibility and display index of each column that is not permanently
        /// hidden, as indented JSON keyed by column name. It is skipped during a load, in design
        /// mode, and when no column has a name. All I/O errors are ignored.
        /// </summary>
        private void AutoSaveColumnSettings()
        {
            if (_isLoadingSettings) return;
            // بررسی مجدد DesignMode برای اطمینان
            if (this.DesignMode) return;
            if (this.Columns == null || this.Columns.Count == 0) return;

            // برای حالتی که خود گرید در طراحی از روی سایتم رنر اصلی لود نشده باشد و طراحشی شده باشد
            bool hasColumnNames = false;
            foreach (DataGridViewColumn col in this.Columns)
            {
                if (!string.IsNullOrEmpty(col.Name))
                {
                    hasColumnNames = true;
                    break;
                }
            }
            if (!hasColumnNames) return; // چون نام ستون ها تعیین نشده باشند

            try
            {
                var settings = new Dictionary<string, ColumnSetting>();

                // فقط ستون‌هایی که در لیست مخفی دائمی نیستند را ذخیره کن
                foreach (DataGridViewColumn col in this.Columns)
                {
                    if (!_permanentlyHiddenColumns.Contains(col.Name))
                    {
                        settings[col.Name] = new ColumnSetting
                        {
                            Width = col.Width,
                            Visible = col.Visible,
                            DisplayIndex = col.DisplayIndex
                        };
                    }
                }

                // There is nothing to save when every column is permanently hidden, and any
                // existing file is then left as it was.
                if (settings.Count == 0)
                {
                    return;
                }

                string settingsFile = GetSettingsFilePath()!;
                // GetSettingsFilePath created this folder when the path was first computed; this
                // check covers a folder deleted since the path was cached.
                string directory = Path.GetDirectoryName(settingsFile)!;

                // ایجاد پوشه اگر وجود ندارد
                if (!string.IsNullOrEmpty(directory))
                {
                    if (!Directory.Exists(directory))
                        Directory.CreateDirectory(directory);
                }

                // ذخیره فایل JSON
                string json = JsonSerializer.Serialize(settings, new JsonSerializerOptions
                {
                    WriteIndented = true
                });

                // Replaces the whole file each time, so columns that are no longer in the grid
                // drop out of it.
                File.WriteAllText(settingsFile, json);
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region منوی سفارشی:
        /// <summary>
        /// Hooks the column commands into a menu: the first menu returned by FindExistingMenus, or
        /// a private menu when the form has none. Such a form-wide menu is shared by every grid of
        /// this type on the form, and the tag check adds its items only once.
        /// </summary>
        private void InitializeColumnsMenu()
        {
            // پیدا کردن فرم والد
            var form = this.FindForm();
            if (form == null)
                return;

            // دریافت منوهای موجود در فرم
            var existingMenus = FindExistingMenus(form);

            // اگر منوی موجود در فرم وجود دارد، از آن استفاده کن
            if (existingMenus.Count > 0)
            {
                var firstMenu = existingMenus.First();
                AddColumnsMenuItems(firstMenu);
                // The grid now shows the shared menu; ResolveMenuTarget routes each command to the
                // grid the menu was opened on.
                this.ContextMenuStrip = firstMenu;
                ApplyMenuFonts(firstMenu);
            }
            else
            {
                // ایجاد منوی پیش‌فرض اگر منوی در فرم وجود ندارد
                CreateDefaultMenu();
                this.ContextMenuStrip = _defaultMenu;

                if (_defaultMenu != null)
                    ApplyMenuFonts(_defaultMenu);
            }

            // Set only after a form was found, so the early return above lets a later event try
            // again.
            _colsMenuAttempted = true;
        }

        /// <summary>
        /// Gives the menu and every menu item, at any depth, the session's normal font. This
        /// replaces the bold font the items were created with.
        /// </summary>
        private void ApplyMenuFonts(ContextMenuStrip menu)
        {
            if (menu == null) return;

            // اعمال قلم اصلی منو
            menu.Font = Session.FontNormal;

            foreach (var item in menu.Items)
            {
                if (item is ToolStripMenuItem mainItem)
                {
                    // اعمال قلم آیتم‌های سطح اصلی
                    mainItem.Font = Session.FontNormal;

                    // اعمال بازگشتی به زیرمنوها
                    ApplyMenuFontsRecursive(mainItem);
                }
            }
        }

        /// <summary>
        /// Walks DropDownItems depth first; separators and other non-menu items are skipped.
        /// </summary>
        private void ApplyMenuFontsRecursive(ToolStripMenuItem menuItem)
        {
            foreach (var item in menuItem.DropDownItems)
            {
                if (item is ToolStripMenuItem subMenuItem)
                {
                    subMenuItem.Font = Session.FontNormal;
                    ApplyMenuFontsRecursive(subMenuItem);
                }
            }
        }

        /// <summary>
        /// برای دریافت منوهایی که روی فرم قرار گرفته اند
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        private List<ContextMenuStrip> FindExistingMenus(Form form)
        {
            // Collects candidate menus in a fixed order without duplicates: the form's own
            // ContextMenuStrip, then every form field whose declared type is exactly
            // ContextMenuStrip (read by reflection, public or not), then the menus of the form's
            // direct child controls. The first entry decides which menu the grids on that form
            // use.
            var menus = new List<ContextMenuStrip>();

            // منوی پیش‌فرض فرم
            if (form.ContextMenuStrip != null)
            {
                menus.Add(form.ContextMenuStrip);
            }

            var fieldInfos = form.GetType().GetFields(System.Reflection.BindingFlags.Instance |
                                                     System.Reflection.BindingFlags.NonPublic |
                                                     System.Reflection.BindingFlags.Public);

            foreach (var fieldInfo in fieldInfos)
            {
                if (fieldInfo.FieldType == typeof(ContextMenuStrip))
                {
                    var menu = fieldInfo.GetValue(form) as ContextMenuStrip;
                    if (menu != null && !menus.Contains(menu))
                    {
                        menus.Add(menu);
                    }
                }
            }

            // بررسی کنترل‌های فرم برای منوهای محلی
            foreach (Control control in form.Controls)
            {
                // Only controls placed directly on the form are scanned, not nested ones.
                if (control.ContextMenuStrip != null && !menus.Contains(control.ContextMenuStrip))
                {
                    menus.Add(control.ContextMenuStrip);
                }
            }

            return menus;
        }

        /// <summary>
        /// Appends the grid commands once per menu; an item tagged SetColumnsItem means another
        /// grid has already added them. A separator goes first unless the menu already ends with
        /// one.
        /// </summary>
        private void AddColumnsMenuItems(ContextMenuStrip contextMenu)
        {
            // بررسی اینکه آیا آیتم‌های ما قبلا اضافه شده‌اند یا خیر
            bool menusAlreadyAdded = false;
            foreach (var item in contextMenu.Items)
            {
                if (item is ToolStripItem toolItem && toolItem.Tag?.ToString() == "SetColumnsItem")
                {
                    menusAlreadyAdded = true;
                    break;
                }
            }

            if (!menusAlreadyAdded)
            {
                // افزودن جداکننده در صورت نیاز
                if (contextMenu.Items.Count > 0 && !(contextMenu.Items[contextMenu.Items.Count - 1] is ToolStripSeparator))
                {
                    contextMenu.Items.Add(new ToolStripSeparator());
                }

                // نمایش تنظیمات جدول
                var showColumnsItem = new ToolStripMenuItem("نمایش تنظیمات جدول");
                showColumnsItem.Tag = "SetColumnsItem";
                showColumnsItem.Font = Session.FontNormalBold;
                showColumnsItem.Click += ShowColumnSettings_Click;
                contextMenu.Items.Add(showColumnsItem);

                contextMenu.Items.Add(new ToolStripSeparator());

                // کپی مقدار سلول جاری
                var copyCellItem = new ToolStripMenuItem("کپی مقدار سلول");
                copyCellItem.Tag = "SetColumnsItem";
                copyCellItem.Font = Session.FontNormalBold;
                // Ctrl+C and Ctrl+Shift+C are shown as shortcuts on the copy items.
                copyCellItem.ShortcutKeys = Keys.Control | Keys.C;
                copyCellItem.ShowShortcutKeys = true;
                copyCellItem.Click += CopyCell_Click;
                contextMenu.Items.Add(copyCellItem);

                // کپی مقادیر ردیف جاری
                var copyRowItem = new ToolStripMenuItem("کپی مقادیر ردیف");
                copyRowItem.Tag = "SetColumnsItem";
                copyRowItem.Font = Session.FontNormalBold;
                copyRowItem.ShortcutKeys = Keys.Control | Keys.Shift | Keys.C;
                copyRowItem.ShowShortcutKeys = true;
                copyRowItem.Click += CopyRow_Click;
                contextMenu.Items.Add(copyRowItem);

                contextMenu.Items.Add(new ToolStripSeparator());

                // ذخیره و بازگردانی چیدمان ستون‌ها
                var saveDefaultItem = new ToolStripMenuItem("ذخیره ستون‌های فعلی به عنوان چیدمان پیش‌فرض");
                saveDefaultItem.Tag = "SetColumnsItem";
                saveDefaultItem.Font = Session.FontNormalBold;
                saveDefaultItem.Click += SaveCurrentLayout_Click;
                contextMenu.Items.Add(saveDefaultItem);

                var resetDefaultItem = new ToolStripMenuItem("بازگردانی ستون‌های گرید به چیدمان پیش‌فرض");
                resetDefaultItem.Tag = "SetColumnsItem";
                resetDefaultItem.Font = Session.FontNormalBold;
                resetDefaultItem.Click += ResetToDefaultLayout_Click;
                contextMenu.Items.Add(resetDefaultItem);
            }
        }

        /// <summary>
        /// Builds the same commands as AddColumnsMenuItems in a menu owned by this grid alone.
        /// These items carry no tag because the menu is not shared.
        /// </summary>
        private void CreateDefaultMenu()
        {
            _defaultMenu = new ContextMenuStrip();
            _defaultMenu.Font = Session.FontNormalBold;

            // نمایش تنظیمات جدول
            var showColumnsItem = new ToolStripMenuItem("نمایش تنظیمات جدول");
            showColumnsItem.Font = Session.FontNormalBold;
            showColumnsItem.Click += ShowColumnSettings_Click;
            _defaultMenu.Items.Add(showColumnsItem);

            _defaultMenu.Items.Add(new ToolStripSeparator());

            var copyCellItem = new ToolStripMenuItem("کپی مقدار سلول");
            copyCellItem.Font = Session.FontNormalBold;
            copyCellItem.ShortcutKeys = Keys.Control | Keys.C;
            copyCellItem.ShowShortcutKeys = true;
            copyCellItem.Click += CopyCell_Click;
            _defaultMenu.Items.Add(copyCellItem);

            var copyRowItem = new ToolStripMenuItem("کپی مقادیر ردیف");
            copyRowItem.Font = Session.FontNormalBold;
            copyRowItem.ShortcutKeys = Keys.Control | Keys.Shift | Keys.C;
            copyRowItem.ShowShortcutKeys = true;
            copyRowItem.Click += CopyRow_Click;
            _defaultMenu.Items.Add(copyRowItem);

            _defaultMenu.Items.Add(new ToolStripSeparator());

            var saveDefaultItem = new ToolStripMenuItem("ذخیره ستون‌های فعلی به عنوان چیدمان پیش‌فرض");
            saveDefaultItem.Font = Session.FontNormalBold;
            saveDefaultItem.Click += SaveCurrentLayout_Click;
            _defaultMenu.Items.Add(saveDefaultItem);

            var resetDefaultItem = new ToolStripMenuItem("بازگردانی ستون‌های گرید به چیدمان پیش‌فرض");
            resetDefaultItem.Font = Session.FontNormalBold;
            resetDefaultItem.Click += ResetToDefaultLayout_Click;
            _defaultMenu.Items.Add(resetDefaultItem);
        }

        // گریدی که منو روی آن باز شده است
        private DataGridViewTotals ResolveMenuTarget(object? sender)
        {
            // The menu's SourceControl is the control it was opened on. For example, if grids A
            // and B share a form menu whose items A wired, right-clicking B yields B, so B's
            // columns are the ones changed. When the source is not a DataGridViewTotals, this grid
            // is used.
            return ((sender as ToolStripItem)?.Owner as ContextMenuStrip)?.SourceControl as DataGridViewTotals ?? this;
        }

        private void ShowColumnSettings_Click(object? sender, EventArgs e)
        {
            ResolveMenuTarget(sender).ShowColumnChooser();
        }

        private void CopyCell_Click(object? sender, EventArgs e)
        {
            ResolveMenuTarget(sender).CopyCurrentCellValue();
        }

        private void CopyRow_Click(object? sender, EventArgs e)
        {
            ResolveMenuTarget(sender).CopyCurrentRowValues();
        }

        private void SaveCurrentLayout_Click(object? sender, EventArgs e)
        {
            ResolveMenuTarget(sender).SaveCurrentLayoutAsDefault();
        }

        private void ResetToDefaultLayout_Click(object? sender, EventArgs e)
        {
            ResolveMenuTarget(sender).ResetToDefaultLayout();
        }

        #endregion

        #region ستون بندی و دکمه ها:
        /// <summary>
        /// Copies the current cell's text. A missing cell, a null value or empty text shows an
        /// information box instead, because Clipboard.SetText rejects empty text.
        /// </summary>
        private void CopyCurrentCellValue()
        {
            try
            {
                if (this.CurrentCell == null || this.CurrentCell.Value == null)
                {
                    string message = $"هیچ سلولی انتخاب نشده است.";
                    string title = $"خطا";
                    CustomMessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);

                    return;
                }

                string value = this.CurrentCell.Value.ToString()!;

                if (!string.IsNullOrEmpty(value))
                {
                    Clipboard.SetText(value);
                }
                else
                {
                    string message = $"متن داخل سلول خالی است.";
                    string title = $"خطا";
                    CustomMessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);

                }
            }
            catch (Exception ex)
            {
                string message = $"خطا در کپی: {ex.Message}";
                string title = "خطا";
                CustomMessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Copies the current row as one line of tab-separated text from its visible cells, in
        /// column collection order rather than display order, then shows a message with an
        /// auto-close delay of 2000. For example, visible values 12, null and 7 give "12\t\t7".
        /// </summary>
        private void CopyCurrentRowValues()
        {
            try
            {
                if (this.CurrentRow == null)
                {
                    string message = $"هیچ ردیفی انتخاب نشده است.";
                    string title = $"خطا";
                    CustomMessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                var rowValues = new List<string>();
                foreach (DataGridViewCell cell in this.CurrentRow.Cells)
                {
                    if (cell.OwningColumn != null && cell.OwningColumn.Visible)
                    {
                        string value = cell.Value?.ToString() ?? ""; // مقدار دهی اولیه نهایی
                        rowValues.Add(value);
                    }
                }

                // An empty joined string, from no visible cells or a single empty one, makes
                // SetText throw, and the catch shows the error box.
                Clipboard.SetText(string.Join("\t", rowValues));

                CustomMessageBox.Show(
                    $"مقادیر ردیف {this.CurrentRow.Index + 1} کپی شدند (تعداد سلول‌ها: {rowValues.Count})",
                    "کپی",
                    MessageBoxButtons.OK,
                    autoCloseDelay: 2000
                );
            }
            catch (Exception ex)
            {
                string message = $"خطا در کپی: {ex.Message}";
                string title = "خطا";
                CustomMessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Builds a modal dialog with one checkbox per selectable column, leaving out permanently
        /// hidden columns and a column named colIsRead. The columns list and the checkbox items are
        /// filled in the same order, so index i refers to the same column in both. Apply writes the
        /// checks back by that index, saves, and refreshes the totals.
        /// </summary>
        private void ShowColumnChooser()
        {
            try
            {
                // The dialog is disposed when the method returns, after ShowDialog has closed.
                using var layoutForm = new Belvivex.App.Forms.Common.BaseForm();
                layoutForm.Text = "نمایش/عدم نمایش ستون‌های جدول";
                layoutForm.Size = new Size(410, 500);
                layoutForm.StartPosition = FormStartPosition.CenterParent;
                layoutForm.FormBorderStyle = FormBorderStyle.FixedDialog;
                layoutForm.MaximizeBox = false;
                layoutForm.MinimizeBox = false;
                layoutForm.RightToLeft = RightToLeft.Yes;
                layoutForm.RightToLeftLayout = true;

                var checkedList = new CheckedListBox();
                checkedList.Dock = DockStyle.Fill;
                checkedList.CheckOnClick = true;
                checkedList.Font = Session.FontNormalBold;
                checkedList.RightToLeft = RightToLeft.Yes;

                var columns = new List<DataGridViewColumn>();

                // فقط ستون‌هایی که مخفی دائم نیستند را نمایش بده
                foreach (DataGridViewColumn col in this.Columns)
                {
                    if (!_permanentlyHiddenColumns.Contains(col.Name) && col.Name != "colIsRead")
                    {
                        columns.Add(col);
                        string displayText = !string.IsNullOrEmpty(col.HeaderText) ?
                            col.HeaderText : col.Name;

                        checkedList.Items.Add(displayText, col.Visible);
                    }
                }

                // With no column to choose, the dialog is never shown.
                if (columns.Count == 0)
                {
                    CustomMessageBox.Show("هیچ ستونی برای نمایش/مخفی‌سازی وجود ندارد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    layoutForm.Close();
                    return;
                }

                // The buttons sit at fixed pixel positions inside a 50-pixel strip docked at the
                // bottom.
                var topPanel = new Panel
                {
                    Dock = DockStyle.Bottom,
                    Height = 50,
                    Padding = new Padding(5),
                    RightToLeft = RightToLeft.Yes
                };

                // ایجاد دکمه‌ها بدون Anchor و تنظیم دستی موقعیت
                var selectAllBtn = new Button
                {
                    Text = "همه را انتخاب کن (نمایش)",
                    Size = new Size(80, 30),
                    Location = new Point(310, 8),
                    Font = Session.FontNormal
                };
                selectAllBtn.Click += (s, e) => {
                    for (int i = 0; i < checkedList.Items.Count; i++)
                    {
                        checkedList.SetItemChecked(i, true);
                    }
                };

                var deselectAllBtn = new Button
                {
                    Text = "هیچکدام (عدم نمایش)",
                    Size = new Size(80, 30),
                    Location = new Point(225, 8),
                    Font = Session.FontNormal
                };
                deselectAllBtn.Click += (s, e) => {
                    for (int i = 0; i < checkedList.Items.Count; i++)
                    {
                        checkedList.SetItemChecked(i, false);
                    }
                };

                var applyBtn = new Button
                {
                    Text = "اعمال",
                    Size = new Size(95, 30),
                    Location = new Point(5, 8),
                    Font = Session.FontNormal,
                    BackColor = Color.LightGreen
                };

                var cancelBtn = new Button
                {
                    Text = "انصراف",
                    Size = new Size(95, 30),
                    Location = new Point(105, 8),
                    Font = Session.FontNormal,
                    BackColor = Color.LightCoral
                };

                applyBtn.Click += (s, e) => {
                    try
                    {
                        // Each Visible change raises ColumnStateChanged, which may already save
                        // when AutoSave is on; the explicit save below writes regardless of
                        // AutoSave.
                        for (int i = 0; i < checkedList.Items.Count && i < columns.Count; i++)
                        {
                            var col = columns[i];

                            // اعمال تغییرات فقط روی ستون‌هایی که مخفی دائم نیستند
                            if (!_permanentlyHiddenColumns.Contains(col.Name))
                            {
                                col.Visible = checkedList.GetItemChecked(i);
                            }
                        }

                        // ذخیره تنظیمات
                        AutoSaveColumnSettings();
                        // همگام‌سازی جدول جمع
                        if (_isTotalRowVisible)
                        {
                            // Totals are recalculated directly here, not queued.
                            UpdateTotals();
                        }

                        layoutForm.DialogResult = DialogResult.OK;
                        layoutForm.Close();
                    }
                    catch (Exception ex)
                    {
                        CustomMessageBox.Show($"خطا در اعمال تغییرات: {ex.Message}", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                };

                cancelBtn.Click += (s, e) => {
                    layoutForm.DialogResult = DialogResult.Cancel;
                    layoutForm.Close();
                };

                topPanel.Controls.Add(selectAllBtn);
                topPanel.Controls.Add(deselectAllBtn);
                topPanel.Controls.Add(cancelBtn);
                topPanel.Controls.Add(applyBtn);

                // The Fill list is added before the Bottom panel, so docking gives the panel its
                // strip first and the list fills what remains.
                layoutForm.Controls.Add(checkedList);
                layoutForm.Controls.Add(topPanel);

                // Shown with this grid as owner; CenterParent places the dialog over the owner's
                // form.
                layoutForm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show($"خطا در نمایش پنجره تنظیمات ستون‌ها: {ex.Message}", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Makes every column except the permanently hidden ones visible, then saves immediately,
        /// regardless of AutoSave. Widths and order are not changed.
        /// </summary>
        public void ResetAllColumns()
        {
            if (this.Columns == null) return;

            foreach (DataGridViewColumn col in this.Columns)
            {
                // بازگردانی ستون‌هایی که مخفی دائم نیستند
                if (!_permanentlyHiddenColumns.Contains(col.Name))
                {
                    col.Visible = true;
                }
            }

            AutoSaveColumnSettings();
        }

        /// <summary>
        /// Saves the current layout and confirms with a message box.
        /// </summary>
        public void SaveCurrentLayoutAsDefault()
        {
            AutoSaveColumnSettings();
            CustomMessageBox.Show("چیدمان پیش‌فرض فعلی ذخیره شد.", "آپدیت شد", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Deletes the saved file, shows all non-permanent columns, hides the permanent ones again
        /// and refreshes the totals. Because ResetAllColumns saves, a new file appears with the
        /// current widths and order and every non-permanent column visible. File errors here are
        /// not caught.
        /// </summary>
        public void ResetToDefaultLayout()
        {
            string settingsFile = GetSettingsFilePath()!;
            if (File.Exists(settingsFile))
            {
                File.Delete(settingsFile);
            }

            ResetAllColumns();
            ApplyPermanentlyHiddenColumns();

            // Update total grid if visible
            if (_isTotalRowVisible)
            {
                UpdateTotals();
            }
        }

        /// <summary>
        /// Hides each listed column that exists and skips unknown names. It runs after loads and
        /// resets, so saved visibility can never show these columns.
        /// </summary>
        private void ApplyPermanentlyHiddenColumns()
        {
            if (this.Columns == null || _permanentlyHiddenColumns.Count == 0) return;

            foreach (string colName in _permanentlyHiddenColumns)
            {
                var column = this.Columns[colName];
                if (column != null)
                {
                    column.Visible = false;
                }
            }
        }

        /// <summary>
        /// بازنشانی استایل گرید.
        /// میبایست پس از هر تغییر در تم وبرنامه اجرا شود
        /// </summary>
        private void InitializeDefaultColumnSettings()
        {
            // Styles the column and row headers from the current theme: the header color, black or
            // white text chosen by its lightness, and a selection color 15 lighter on dark themes
            // or 15 darker on light ones. Without a theme it does nothing, and OnHandleCreated
            // runs it again later.
            if (base.DesignMode) return;

            Belvivex.App.Utilities.Theming.ThemeSettings? theme = Session.CurrentTheme;
            if (theme == null)
            {
                return;
            }

            // 1. رنگ هدر ستون‌ها
            Color headerBackColor = theme.GridHeaderBackColor;
            Color headerForeColor = ThemeManager.IsLightColor(headerBackColor) ? Color.Black : Color.White;

            // 2. رنگ هدر ردیف‌های انتخاب شده
            Color selectedRowHeaderBackColor = theme.IsDark
                ? ThemeManager.Lighten(headerBackColor, 15)
                : ThemeManager.Darken(headerBackColor, 15);

            Color selectedRowHeaderForeColor = ThemeManager.IsLightColor(selectedRowHeaderBackColor)
                ? Color.Black : Color.White;

            // اعمال استایل‌ها
            this.EnableHeadersVisualStyles = false;

            // Column Header Styles
            this.ColumnHeadersDefaultCellStyle.BackColor = headerBackColor;
            this.ColumnHeadersDefaultCellStyle.ForeColor = headerForeColor;
            this.ColumnHeadersDefaultCellStyle.SelectionBackColor = selectedRowHeaderBackColor;
            this.ColumnHeadersDefaultCellStyle.SelectionForeColor = selectedRowHeaderForeColor;
            this.ColumnHeadersDefaultCellStyle.Font = Session.FontNormalBold;
            this.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            // Row Header Styles
            this.RowHeadersDefaultCellStyle.BackColor = headerBackColor;
            this.RowHeadersDefaultCellStyle.ForeColor = headerForeColor;
            this.RowHeadersDefaultCellStyle.SelectionBackColor = selectedRowHeaderBackColor;
            this.RowHeadersDefaultCellStyle.SelectionForeColor = selectedRowHeaderForeColor;
            // Row headers use the grid's own font, while column headers use the session's bold
            // font.
            this.RowHeadersDefaultCellStyle.Font = this.Font;
            this.RowHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            this.Invalidate();
        }
        #endregion

        // ==================== رویدادهای گرید اصلی ====================
        private void OnColumnWidthChanged(object? sender, DataGridViewColumnEventArgs? e)
        {
            // Saves only when AutoSave is on. During LoadColumnSettings the save returns early, so
            // applying a loaded width does not rewrite the file.
            if (AutoSave)
            {
                AutoSaveColumnSettings();
            }

            OnColumnsChanged();

            if (_isTotalRowVisible)
            {
                ScheduleTotalsRefresh();
            }
        }

        /// <summary>
        /// Follows the same sequence as a width change: save, ColumnsChanged, then a queued refresh
        /// that copies the display order again.
        /// </summary>
        private void OnColumnDisplayIndexChanged(object? sender, DataGridViewColumnEventArgs? e)
        {
            if (AutoSave)
            {
                AutoSaveColumnSettings();
            }

            OnColumnsChanged();

            if (_isTotalRowVisible)
            {
                // همگام‌سازی ترتیب ستون‌ها و به‌روزرسانی جمع ردیف پایین
                ScheduleTotalsRefresh();
            }
        }
        /// <summary>
        /// Reacts only to visibility changes; other state changes pass through.
        /// </summary>
        private void OnColumnStateChanged(object? sender, DataGridViewColumnStateChangedEventArgs e)
        {
            if (e.StateChanged == DataGridViewElementStates.Visible)
            {
                if (AutoSave)
                {
                    AutoSaveColumnSettings();
                }

                OnColumnsChanged();

                if (_isTotalRowVisible)
                {
                    ScheduleTotalsRefresh();
                }
            }
        }

        /// <summary>
        /// Three overloads share one name, one per event signature, and all recalculate the totals
        /// at once.
        /// </summary>
        private void OnGridChanged(object? sender, DataGridViewRowsAddedEventArgs e)
        {
            if (_isTotalRowVisible) UpdateTotals();
        }
        private void OnGridChanged(object? sender, DataGridViewRowsRemovedEventArgs e)
        {
            if (_isTotalRowVisible) UpdateTotals();
        }
        private void OnGridChanged(object? sender, DataGridViewCellEventArgs e)
        {
            if (_isTotalRowVisible) UpdateTotals();
        }

        /// <summary>
        /// Loads the layout on the first binding only; the OnDataBindingComplete override loads on
        /// every later binding as well.
        /// </summary>
        private void OnGridDataBindingComplete(object? sender, DataGridViewBindingCompleteEventArgs e)
        {
            if (!_initialLoadDone && !_isLoadingSettings && !this.DesignMode && this.Columns.Count > 0)
            {
                LoadColumnSettings();
                _initialLoadDone = true;
            }

            if (_isTotalRowVisible)
            {
                ScheduleTotalsRefresh();
            }
        }

        // همگام‌سازی دوره‌ای اسکرول ردیف جمع
        private void TimerForScroll(object? s, EventArgs e)
        {
            // Skipped while a sum, a sync, a build or a teardown is in progress. Otherwise
            // SyncScrollPosition writes only values that differ.
            if (_isTotalRowVisible && totalRowGrid != null && !_isUpdatingTotals && !_syncingScroll && !_isHandlingScroll)
            {
                SyncScrollPosition();
            }
        }

        /// <summary>
        /// Keeps the totals row header aligned when the main grid's header width changes and no
        /// fixed width was set.
        /// </summary>
        private void OnGridRowHeadersWidthChanged(object? sender, EventArgs e)
        {
            if (_isTotalRowVisible && totalRowGrid != null && _totalRowHeaderWidth < 0)
            {
                totalRowGrid.RowHeadersWidth = this.RowHeadersWidth;
            }
        }

        /// <summary>
        /// Target of the queued refresh. By the time it runs, the grid may have been disposed or
        /// the totals turned off, so both are checked again.
        /// </summary>
        private void ExecuteUpdateTotals()
        {
            if (!this.IsDisposed && _isTotalRowVisible)
            {
                // اطمینان از همگام بودن ساختار ستون‌های جدول پایین
                UpdateColumnStructure();
                UpdateTotals();
            }
        }

        /// <summary>
        /// Queues the first load instead of running it during handle creation.
        /// LoadOnHandleCreatedForSettings checks the flags again because a binding may have loaded
        /// the layout in the meantime.
        /// </summary>
        private void OnHandleCreated(object? sender, EventArgs e)
        {
            if (!_initialLoadDone && !this.DesignMode && !_isLoadingSettings && this.Columns.Count > 0)
            {
                this.BeginInvoke(new Action(LoadOnHandleCreatedForSettings));
            }
        }


        /// <summary>
        /// رسم خط جداکننده در بالای ردیف جمع با رنگ تم جاری
        /// </summary>
        private void TotalRowGrid_Paint(object? sender, PaintEventArgs e)
        {
            // Draws a 2-pixel line along the top of the totals grid, in the theme's header color
            // darkened by 30, or in mid grey when there is no theme.
            try
            {
                var theme = Session.CurrentTheme;
                Color borderColor = theme != null
                    ? ThemeManager.Darken(theme.GridHeaderBackColor, 30)
                    : Color.FromArgb(150, 150, 150);

                // The pen is created and disposed on each paint.
                using (var separatorPen = new Pen(borderColor, 2))
                {
                    e.Graphics.DrawLine(separatorPen,
                        0, 0,
                        this.totalRowGrid!.Width, 0);
                }
            }
            catch { }
        }
        #region EVENTS رویداد ها - به هر دلیل نمی توان رویداد را برای کامپوننت اصلی اضافه کرد-
        /// <summary>
        /// Runs from the message loop after handle creation and marks the one-time load as done.
        /// </summary>
        private void LoadOnHandleCreatedForSettings()
        {
            if (!_initialLoadDone && !_isLoadingSettings && this.Columns.Count > 0)
            {
                LoadColumnSettings();
                _initialLoadDone = true;
            }
        }
        #endregion EVENTS
    }
}
