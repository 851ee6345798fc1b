/*
 * Hosts the window for creating, viewing or editing a warehouse-to-warehouse goods shift document
 * and its line items. The constructor stores the injected services, creates an empty `_model`
 * whose detail list later receives the loaded lines, and binds `_bindingDetails` to the grid
 * through `ClientsBindingSource`. `_isNew` and `_isReadOnly` choose one of three layouts, and in
 * each `_isNew` wins over `_isReadOnly`. Most button and grid handlers pass their async work to
 * `RunSafe` with a logging key, and the export methods catch their own exceptions.
 * `LoadOrderEntityToModel` copies a loaded entity into `_model` and records the original source
 * and destination warehouses.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Belvivex.App.Controls;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Services.stk;
using Belvivex.App.Services.ops;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.App.ViewModels.Stk;
using QuestPDF;
using QuestPDF.Infrastructure;
using Belvivex.App.Dtos;
using static Belvivex.App.Dtos.Session;

namespace Belvivex.App.Forms.stk
{
    /// <summary>
    /// حواله انتقال کالا به انبار یا فرآیند دیگر
    /// </summary>
    public partial class FrmInventoryShift : Belvivex.App.Forms.Common.BaseForm
    {
        #region Private Fields

        /// <summary>
        /// Container for non-visual components; the tooltip built in the constructor is created
        /// inside it, so it is disposed together with the container.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Belvivex.App.Controls.BaseToolbar Toolbar;
        private System.Windows.Forms.Button btn_Apply;
        private System.Windows.Forms.Button btn_cancel;
        private System.Windows.Forms.Button btn_save;
        private Belvivex.App.Controls.DataGridViewTotals dgv_Details;
        private System.Windows.Forms.TableLayoutPanel custmFldsTableLayoutPanel;
        private System.Windows.Forms.Panel panel_cf1;
        private System.Windows.Forms.TextBox txtcf1;
        private System.Windows.Forms.Button btn_editCfTitle1;
        private System.Windows.Forms.Panel panel_cf2;
        private System.Windows.Forms.TextBox txtcf2;
        private System.Windows.Forms.Button btn_editCfTitle2;
        private System.Windows.Forms.Panel panel_cf3;
        private System.Windows.Forms.TextBox txtcf3;
        private System.Windows.Forms.Button btn_editCfTitle3;
        private Belvivex.App.Controls.CustomTabControl tbc_ShiftInfo;

        /// <summary>
        /// Created at field initialization, so it exists before `InitializeComponent` runs; the
        /// constructor points it at `_bindingDetails`, and `SetupCustomGrid` makes it the grid's
        /// `DataSource`.
        /// </summary>
        private readonly System.Windows.Forms.BindingSource ClientsBindingSource = new System.Windows.Forms.BindingSource();
        private System.Windows.Forms.TabPage tbp_Basic;
        private System.Windows.Forms.Label lbl_shiftnumber;
        private System.Windows.Forms.TextBox txt_shiftnum;
        private System.Windows.Forms.Label lbl_shifttype;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.TextBox textBox3;
        private System.Windows.Forms.TextBox textBox4;
        private System.Windows.Forms.TextBox textBox5;
        private System.Windows.Forms.TextBox textBox6;
        private System.Windows.Forms.TextBox txt_orderinvoiceId;
        private System.Windows.Forms.ContextMenuStrip cms_delDetails;
        private System.Windows.Forms.ToolStripMenuItem DelDetails;
        private System.Windows.Forms.Button btn_editShiftDate;
        private System.Windows.Forms.MaskedTextBox mtb_shiftDate;
        private System.Windows.Forms.Button btn_showAddPersonForm;
        private System.Windows.Forms.TextBox txt_perName;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TabPage tbp_customFields;
        private System.Windows.Forms.TextBox txt_sourcewarehouse;
        private System.Windows.Forms.Button btn_sourcewarehouse;
        private System.Windows.Forms.TextBox txt_destinationwarehouse;
        private System.Windows.Forms.Button btn_destinationwarehouse;
        private System.Windows.Forms.Button btn_settings;
        /// <summary>
        /// Injected data-access and service dependencies, stored once in the constructor and never
        /// reassigned.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly IInventoryShiftService _inventoryShiftService;
        private readonly IReportService _reportService;
        private readonly ICustomFieldsService _customFieldsService;
        /// <summary>
        /// Shared tooltip used by `SetVirtualFieldsReadOnly` to explain why the warehouse fields
        /// are locked in edit mode.
        /// </summary>
        private readonly System.Windows.Forms.ToolTip _toolTip;

        // پارامترهای مدال
        private readonly Belvivex.Core.Data.Models.InventoryShifts _model; // مدل ورودی - همیشه همان ارجاع در طول عمر فرم بدون تغییر می‌ماند
        /// <summary>
        /// Rows shown in the grid; clearing or changing this list updates the grid through the
        /// binding source.
        /// </summary>
        private readonly System.ComponentModel.BindingList<Belvivex.App.ViewModels.Stk.InventoryShiftDetailViewModel> _bindingDetails; // لیست تراکنش‌های سند
        private readonly long? _shiftId; // آی‌دی حواله

        /// <summary>
        /// Mode flags fixed at construction. When both are true, the form behaves as new, because
        /// `_isNew` is tested first in `UpdateFormTitle` and `ConfigureFormSettings`.
        /// </summary>
        private readonly bool _isNew;
        private readonly bool _isReadOnly;
        /// <summary>
        /// Set only by `LoadOrderEntityToModel`, from the entity's warehouse ids at load time; they
        /// stay at zero until an entity has been loaded.
        /// </summary>
        private long _originalSourceWarehouse; // انبار مبدا قبل از تغییر
        private long _originalDestWarehouse; // انبار مقصد قبل از تغییر
        private bool _isDirty;
        private bool _isClosing;
        #endregion

        #region Constructor

        /// <summary>
        /// سازنده فرم حواله انتقال کالا به انبار
        /// </summary>
        /// <param name="isNew">آیا فاکتور جدید است</param>
        /// <param name="isReadOnly">آیا فقط خواندنی است</param>
        public FrmInventoryShift(long? inventoryShiftId,
            IDbContextFactory<DBContext> dbContextFactory,
            IInventoryShiftService inventoryShiftService,
            Belvivex.App.Modules.PrintModule.Services.IReportService reportService,
            Belvivex.App.Services.ops.ICustomFieldsService customFieldsService,
            bool isNew = false,
            bool isReadOnly = false)
        {
            // Runs first, so the designer controls that the lines below and `UpdateFormTitle`
            // touch already exist.
            InitializeComponent();
            // Tied to `components`, so the tooltip's lifetime follows the form's component
            // container instead of needing its own disposal.
            _toolTip = new System.Windows.Forms.ToolTip(components);
            _dbContextFactory = dbContextFactory;
            _inventoryShiftService = inventoryShiftService;
            _reportService = reportService;
            _customFieldsService = customFieldsService;
            _isNew = isNew;
            _isReadOnly = isReadOnly;
            _shiftId = inventoryShiftId;

            // The model starts with a non-null, empty detail list, so `LoadOrderEntityToModel` can
            // call `Clear` and `Add` on it without a null check.
            _model = new Belvivex.Core.Data.Models.InventoryShifts
            {
                InventoryShiftDetails = new List<Belvivex.Core.Data.Models.InventoryShiftDetails>()
            };

            // The binding list is wired to the binding source here; the grid itself is attached
            // later in `SetupCustomGrid`.
            _bindingDetails = new BindingList<InventoryShiftDetailViewModel>();
            ClientsBindingSource.DataSource = _bindingDetails;

            // Called before any data is loaded, so for an existing shift the number part uses
            // whatever `DocNo` holds on the freshly created model at this point.
            UpdateFormTitle();
            // Runs `CreateData` through `RunWithHiddenLoading`, passing the init-form resource
            // text.
            this.RunWithHiddenLoading(CreateData, Resources.ResourcesLogic.InitForm);
        }

        private void UpdateFormTitle()
        {
            // Nested conditional: new takes priority, then read-only, otherwise edit. For example,
            // `isNew=false` with `isReadOnly=true` gives the view caption.
            string action = _isNew ? Resources.ResourcesLogic.NewInventoryShift : _isReadOnly ? Resources.ResourcesLogic.ViewInventoryShift : Resources.ResourcesLogic.EditInventoryShift;
            // New documents show the auto-number text; other documents show the tab-page label
            // followed by `DocNo`.
            string number = _isNew ? Resources.ResourcesLogic.AutoNumber : Resources.ResourcesLogic.InventoryShiftTabPageName + _model.DocNo;
            // Caption is built as action, then separator, then number, such as the edit caption
            // plus separator plus the label and document number.
            this.Text = action + Resources.ResourcesLogic.TitleSeparator + number;
        }

        #endregion

        #region Data Initialization

        /// <summary>
        /// اعمال فیلدهای سفارشی بر روی کنترل‌های فرم
        /// </summary>
        private void ApplyCustomFields()
        {
            // استفاده از متد مشترک ApplyCustomFields
            Belvivex.App.Utilities.Cache.CustomFieldsCache.ApplyCustomFields(this, panel_cf1, btn_editCfTitle1, txtcf1, panel_cf2, btn_editCfTitle2, txtcf2, panel_cf3, btn_editCfTitle3, txtcf3);
        }

        #endregion

        /// <summary>
        /// تنظیم نمایش دکمه‌های نوار ابزار بر اساس مجوزها
        /// </summary>
        private void ApplyPermissions()
        {
            // تنظیم مجوزها
            Toolbar.BtnAdd.Visible = PermissionService.Check(Policies.INVENTORYSHIFT_CREATE);
            // Each toolbar button's visibility follows exactly one policy check.
            // `ConfigureFormSettings` separately sets `Enabled` by mode, so a button is usable
            // only if both allow it.
            Toolbar.BtnDelete.Visible = PermissionService.Check(Policies.INVENTORYSHIFT_DELETE);
            Toolbar.BtnView.Visible = PermissionService.Check(Policies.INVENTORYSHIFT_VIEW);
            Toolbar.BtnEdit.Visible = PermissionService.Check(Policies.INVENTORYSHIFT_UPDATE);
            Toolbar.BtnToExcel.Visible = PermissionService.Check(Policies.INVENTORYSHIFT_EXPORT);
            Toolbar.BtnToPDF.Visible = PermissionService.Check(Policies.INVENTORYSHIFT_EXPORTPDF);
        }

        /// <summary>
        /// پیکربندی فیلدهای قابل ویرایش بر اساس حالت فرم
        /// </summary>
        private void ConfigureFormSettings()
        {
            // تنظیم فیلدهای فقط خواندنی
            txt_shiftnum.ReadOnly = true;
            // These text boxes are read-only in every mode; the mode-specific branches below do
            // not reopen them.
            txt_perName.ReadOnly = true;
            txt_orderinvoiceId.ReadOnly = true;
            textBox4.ReadOnly = true;
            textBox5.ReadOnly = true;
            textBox6.ReadOnly = true;

            // Exactly one branch runs. New and edit mode both disable document-level toolbar
            // actions and call `SetupComboBoxes`; read-only mode does not call it.
            if (_isNew)
            {
                // حالت جدید
                Toolbar.BtnDelete.Enabled = false;
                Toolbar.BtnEdit.Enabled = false;
                Toolbar.BtnQuickPrint.Enabled = false;
                Toolbar.BtnPrintWithTemplate.Enabled = false;
                Toolbar.BtnToPDF.Enabled = false;
                Toolbar.BtnToExcel.Enabled = false;
                // In new mode only Apply is hidden; Save stays available to store the first
                // version.
                btn_Apply.Visible = false;

                // Null guards mean these two buttons are disabled only when they are actually
                // present on the form.
                if (button1 != null)
                    button1.Enabled = false;
                if (this.btn_settings != null)
                    this.btn_settings.Enabled = false;
                // Combo boxes are prepared only in the two editable modes.
                SetupComboBoxes();
            }
            else if (_isReadOnly)
            {
                // حالت خواندنی
                Belvivex.App.Utilities.Helpers.FormHelper.SetControlReadOnlyOrDisabled(this);

                if (button1 != null)
                    button1.Enabled = false;
                if (this.btn_settings != null)
                    this.btn_settings.Enabled = false;

                // فعال کردن فقط دکمه‌های مشاهده، افزودن و خروج
                Toolbar.BtnAdd.Enabled = true;
                // Re-enabled after the blanket lock so that navigation, printing and export stay
                // usable while viewing.
                Toolbar.BtnDelete.Enabled = true;
                Toolbar.BtnEdit.Enabled = true;
                Toolbar.BtnQuickPrint.Enabled = true;
                Toolbar.BtnPrintWithTemplate.Enabled = true;
                Toolbar.BtnToExcel.Enabled = true;
                Toolbar.BtnToPDF.Enabled = true;
                Toolbar.BtnExit.Enabled = true;
                // Save and Apply are hidden so nothing can be written from a view, while Cancel
                // stays enabled to close the form.
                btn_save.Visible = false;
                btn_Apply.Visible = false;
                btn_cancel.Enabled = true;

                // فقط خواندنی کردن ستون‌های قابل ویرایش گرید
                if (dgv_Details != null)
                {
                    // Only Quantity and Description are matched, because these are the two columns
                    // `SetupCustomGrid` creates without `ReadOnly`. Since `SetupCustomGrid` clears
                    // and rebuilds the columns, running it after this loop restores them as
                    // editable.
                    foreach (System.Windows.Forms.DataGridViewColumn column in dgv_Details.Columns)
                    {
                        // Columns are matched by the same resource names used as `Name` when they
                        // were created in `SetupCustomGrid`.
                        if (column.Name == Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.Quantity || column.Name == Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.Description)
                        {
                            column.ReadOnly = true;
                        }
                    }
                }
            }
            else
            {
                // حالت ویرایش
                Toolbar.BtnDelete.Enabled = false;
                Toolbar.BtnEdit.Enabled = false;
                Toolbar.BtnQuickPrint.Enabled = false;
                Toolbar.BtnPrintWithTemplate.Enabled = false;
                Toolbar.BtnToPDF.Enabled = false;
                Toolbar.BtnToExcel.Enabled = false;
                // Warehouses cannot be changed once a shift exists; the original values are still
                // kept in `_originalSourceWarehouse` and `_originalDestWarehouse`.
                SetVirtualFieldsReadOnly();

                // Edit mode prepares the combo boxes after locking the warehouse fields.
                SetupComboBoxes();
            }
        }

        /// <summary>
        /// قفل کردن انتخاب انبار مبدا و مقصد در حالت ویرایش
        /// </summary>
        private void SetVirtualFieldsReadOnly()
        {
            // Only the picker buttons are disabled; the text boxes stay enabled but take the
            // theme's read-only colour, so they look locked while their tooltips can still show.
            btn_sourcewarehouse.Enabled = false;
            btn_destinationwarehouse.Enabled = false;

            // The colour comes from the current theme rather than a fixed value, so the locked
            // look follows theme changes.
            System.Drawing.Color readOnlyBackColor = CurrentTheme.ReadOnlyBackColor;
            txt_sourcewarehouse.BackColor = readOnlyBackColor;
            txt_destinationwarehouse.BackColor = readOnlyBackColor;

            // The source and destination controls get different tooltip texts; each button and its
            // text box share one text.
            _toolTip.SetToolTip(btn_sourcewarehouse, Belvivex.App.Resources.Options.ResourcesLogic.EditSaveNotAllowedTooltip);
            _toolTip.SetToolTip(btn_destinationwarehouse, Belvivex.App.Resources.Options.ResourcesLogic.EditDestinationWarehouseNotAllowedTooltip);
            _toolTip.SetToolTip(txt_sourcewarehouse, Belvivex.App.Resources.Options.ResourcesLogic.EditSaveNotAllowedTooltip);
            _toolTip.SetToolTip(txt_destinationwarehouse, Belvivex.App.Resources.Options.ResourcesLogic.EditDestinationWarehouseNotAllowedTooltip);
        }

        /// <summary>
        /// راه‌اندازی گرید سفارشی با ستون‌های اختصاصی
        /// </summary>
        private void SetupCustomGrid()
        {
            // If `PermissionService` is null, the null-conditional check falls back to false, so
            // buy-price data is hidden and left out of the totals.
            var canBuySell = PermissionService?.Check(Policies.INVENTORY_BUYSELLPRICE) ?? false;

            // پاک کردن ستون‌های موجود
            dgv_Details.Columns.Clear();
            dgv_Details.PermanentlyHiddenColumns.Clear();
            dgv_Details.ColumnsToSum.Clear();

            // تنظیمات عمومی گرید
            dgv_Details.AutoGenerateColumns = false;
            // No placeholder row is shown, so rows come only from `_bindingDetails`, and
            // `Rows.Count` equals the number of bound items.
            dgv_Details.AllowUserToAddRows = false;
            dgv_Details.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            dgv_Details.MultiSelect = false;

            // Eight columns; each one's `Name` equals its `DataPropertyName`, so lookups by name
            // and binding to view-model properties use the same resource string.
            dgv_Details.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[]
            {
                // نمایه
                new System.Windows.Forms.DataGridViewTextBoxColumn
                {
                    Name = Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.RowIndex,
                    HeaderText = Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.Row,
                    DataPropertyName = Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.RowIndex,
                    ReadOnly = true,
                    Width = 50
                },

                // نام محصول
                new System.Windows.Forms.DataGridViewTextBoxColumn
                {
                    Name = Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.ProductName,
                    HeaderText = Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.ProductNameHeader,
                    DataPropertyName = Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.ProductName,
                    ReadOnly = true,
                    Width = 180
                },

                // واحد
                new System.Windows.Forms.DataGridViewButtonColumn
                {
                    Name = Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.Unit,
                    HeaderText = Belvivex.App.Resources.Options.ResourcesLogic.Products,
                    DataPropertyName = Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.Unit,
                    Width = 110,
                    FlatStyle = System.Windows.Forms.FlatStyle.Flat,
                    UseColumnTextForButtonValue = false,
                    ReadOnly = true,
                    // تنظیم متن دکمه به صورت منظم
                    DefaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle
                    {
                        Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft
                    }
                },

                // تعداد
                new System.Windows.Forms.DataGridViewTextBoxColumn
                {
                    Name = Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.Quantity,
                    HeaderText = Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.QuantityHeader,
                    DataPropertyName = Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.Quantity,
                    Width = 80,
                    DefaultCellStyle = { Format = Belvivex.App.Resources.ResourcesLogic.ThreeDigitGrouping }
                },

                // فروش کل دستی
                new System.Windows.Forms.DataGridViewTextBoxColumn
                {
                    Name = Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.SalesTotalManual,
                    HeaderText = Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.SalesTotalManualHeader,
                    DataPropertyName = Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.SalesTotalManual,
                    ReadOnly = true,
                    Width = 80,
                    DefaultCellStyle = { Format = Belvivex.App.Resources.ResourcesLogic.ThreeDigitGrouping }
                },
                //قیمت مصرف
                new System.Windows.Forms.DataGridViewTextBoxColumn
                {
                    Name = Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.SalePrice,
                    HeaderText = Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.SalePriceHeader,
                    DataPropertyName = Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.SalePrice,
                    ReadOnly = true,
                    Width = 80,
                    DefaultCellStyle = { Format = Belvivex.App.Resources.ResourcesLogic.ThreeDigitGrouping }
                },
                //قیمت خرید
                new System.Windows.Forms.DataGridViewTextBoxColumn
                {
                    Name = Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.BuyPrice,
                    HeaderText = Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.BuyPriceHeader,
                    DataPropertyName = Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.BuyPrice,
                    ReadOnly = true,
                    Width = 120,
                    DefaultCellStyle = { Format = Belvivex.App.Resources.ResourcesLogic.ThreeDigitGrouping }
                },
                // شرح
                new System.Windows.Forms.DataGridViewTextBoxColumn
                {
                    Name = Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.Description,
                    HeaderText = Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.DescriptionHeader,
                    DataPropertyName = Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.Description,
                    Width = 200
                }
            });

            // چک تنظیم نمایش مجموع (فعال/غیرفعال)
            dgv_Details.ShowTotals = true; // فعال

            // تنظیم ستون‌های قابل جمع
            var columnsToCalculate = new List<string> { Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.SalesTotalManual };
            
            // افزودن ستون‌های مالی فقط در صورت داشتن مجوز
            if (canBuySell)
            {
                // `SalesTotalManual` is always summed; `BuyPrice` joins the totals only for users
                // with the buy/sell price permission.
                columnsToCalculate.Add(Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.BuyPrice);
            }
            
            // The sum list is final here; it is not updated later if permissions change while the
            // form is open.
            dgv_Details.ColumnsToSum.AddRange(columnsToCalculate.ToArray());

            //  پنهان کردن ستون مبالغ خرید برای کاربران بدون مجوز
            if (!canBuySell)
            {
                // Without permission, `BuyPrice` is hidden permanently rather than only set
                // invisible, so the column cannot be shown again by later visibility changes.
                dgv_Details.PermanentlyHiddenColumns.Add(Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.BuyPrice);
            }

            // اعمال فرمت سه رقم سه رقم به ستون‌های عددی
            var numericColumns = new List<string>
            {
                Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.Quantity,
                Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.SalesTotalManual,
                Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.SalePrice,
            };
            
            // `BuyPrice` gets three-digit grouping only when it is visible; `Quantity`,
            // `SalesTotalManual` and `SalePrice` are always formatted.
            if (canBuySell)
            {
                numericColumns.Add(Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.BuyPrice);
            }
            
            // Applies grouping to the named columns in addition to the `Format` already set on
            // each column's default cell style.
            Belvivex.App.Utilities.Helpers.DataGridViewThreeDigitFormatter.EnableThreeDigitGrouping(dgv_Details, numericColumns.ToArray());

            // تراز وسط ستون تعداد
            dgv_Details.Columns[Belvivex.App.Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.Quantity].DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;

            // تعریف مجموعه داده‌ها
            dgv_Details.DataSource = ClientsBindingSource;

            // اعمال رنگ ردیف‌های یک در میان
            Belvivex.App.Utilities.Theming.ThemeManager.SetupAlternatingRows(dgv_Details, CurrentTheme);

            // ثبت رویدادهای گرید
            dgv_Details.CellValueChanged += dgv_Details_CellValueChanged;
            // Handlers are attached here, each time the grid is built. Edits, clicks, deletions,
            // selection, binding completion and keys all route to the form's own methods.
            dgv_Details.DataError += dgv_Details_DataError;
            dgv_Details.UserDeletingRow += dgv_Details_UserDeletingRow;
            dgv_Details.MouseDown += Dgv_Details_MouseDown;
            dgv_Details.CellClick += dgv_Details_CellClick;
            dgv_Details.SelectionChanged += Dgv_Details_SelectionChanged;
            dgv_Details.DataBindingComplete += Dgv_Details_DataBindingComplete;
            dgv_Details.KeyDown += Dgv_Details_KeyDown;

            // فعالسازی DoubleBuffer برای بهبود عملکرد گرید
            typeof(System.Windows.Forms.DataGridView).GetProperty("DoubleBuffered",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                ?.SetValue(dgv_Details, true);
        }

        #region Form Events

        /// <summary>
        /// بارگذاری اطلاعات حواله در مدل فرم
        /// </summary>
        /// <param name="order"></param>
        private void LoadOrderEntityToModel(Belvivex.Core.Data.Models.InventoryShifts order)
        {
            // بارگذاری مدل فاکتور
            if (order == null || order.Id <= 0)
            {
                // Rejects a null entity or one without a positive id, such as one that has never
                // been saved, before anything on `_model` is changed.
                throw new System.InvalidOperationException(Belvivex.App.Resources.Logging.ResourcesLogic.OrderEntityIsInvalidForModelLoading);
            }

            // کپی تمام خصوصیات از Entity به مدل (به جز فهرست سطرها که پایین‌تر بازسازی می‌شود)
            foreach (var property in typeof(Belvivex.Core.Data.Models.InventoryShifts).GetProperties().Where(p => p.CanWrite && p.Name != nameof(Belvivex.Core.Data.Models.InventoryShifts.InventoryShiftDetails)))
            {
                // Writable properties are copied by reflection, except the detail collection. A
                // string is always copied, even when it is null; a null of any other type is
                // skipped, so `_model` keeps its current value for that property.
                var value = property.GetValue(order);
                if (property.PropertyType == typeof(string) || value != null)
                {
                    // Strings are always copied, so a null string on the entity clears the
                    // corresponding value on the model.
                    property.SetValue(_model, value);
                }
            }

            // بارگذاری مجموعه تراکنش‌های سند
            _model.InventoryShiftDetails.Clear();

            // The entity's own detail objects are added to the model, not new instances. A null
            // `InventoryShiftDetails` on the entity would throw here.
            foreach (var detail in order.InventoryShiftDetails)
            {
                _model.InventoryShiftDetails.Add(detail);
            }

            // Save original values for edit logic
            _originalSourceWarehouse = order.SourceWarehouseId;
            // Recorded after the copy, together with the source warehouse, as the values against
            // which later warehouse changes can be compared.
            _originalDestWarehouse = order.DestinationWarehouseId;
        }
        /// <summary>
        /// بارگذاری تراکنش‌های سند در گرید
        /// </summary>
        /// <returns></returns>
        private System.Threading.Tasks.Task LoadDetailsToGrid()
        {
            // Runs the grid setup through `InvokeSafe` in a fixed order: combo boxes, grid
            // structure, column initialization, row indices, then totals. Indices and totals
            // depend on the columns existing first.
            Belvivex.App.Utilities.Helpers.ControlExtensions.InvokeSafe(this, () =>
            {
                SetupComboBoxes();
                SetupCustomGrid();
                InitializeGridColumns();
                UpdateDetailsIndices();
                CalculateInvoiceTotals();
            });
            // Returns a task that is already complete, so awaiting it waits only on whatever
            // `InvokeSafe` itself does.
            return System.Threading.Tasks.Task.CompletedTask;
        }

        #endregion

        #region Load Data

        /// <summary>
        /// بارگذاری جزئیات فاکتور
        /// </summary>
        private System.Threading.Tasks.Task LoadOrderDetails()
        {
            // Empties the bound detail list through `InvokeSafe`; because the grid is bound to it,
            // the grid is cleared as well.
            Belvivex.App.Utilities.Helpers.ControlExtensions.InvokeSafe(this, () =>
            {
                _bindingDetails.Clear();
            });
            return System.Threading.Tasks.Task.CompletedTask;
        }

        #endregion

        #region Grid Events

        private void dgv_Details_CellValueChanged(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            // Passes the async cell-change handling to `RunSafe` with its own logging key, so the
            // event handler itself stays synchronous.
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(() => OnDetailCellValueChangedAsync(e), Belvivex.App.Resources.Logging.ResourcesLogic.dgv_Details_CellValueChanged);
        }

        /// <summary>
        /// انتخاب ردیف زیر نشانگر با کلیک راست
        /// </summary>
        private void Dgv_Details_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only right clicks change the selection; left-click selection is left to the grid.
            if (e.Button != System.Windows.Forms.MouseButtons.Right)
                return;

            System.Windows.Forms.DataGridView.HitTestInfo hit = dgv_Details.HitTest(e.X, e.Y);
            // A negative row index means the click hit a header or an empty area, so nothing is
            // selected.
            if (hit.RowIndex < 0)
                return;

            // An already selected row is left alone, so the current selection is kept when the
            // menu opens on it.
            if (dgv_Details.Rows[hit.RowIndex].Selected)
                return;

            // Selects only the clicked row and moves the current cell to its first cell, so the
            // delete menu acts on the row under the cursor.
            dgv_Details.ClearSelection();
            dgv_Details.Rows[hit.RowIndex].Selected = true;
            dgv_Details.CurrentCell = dgv_Details.Rows[hit.RowIndex].Cells[0];
        }

        private void dgv_Details_CellClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            // Cell clicks go through `RunSafe` to the async click handler, with a separate logging
            // key.
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(() => OnDetailCellClickAsync(e), Belvivex.App.Resources.Logging.ResourcesLogic.dgv_Details_CellClick);
        }

        #endregion

        #region Button Events

        private void btn_save_Click(object sender, System.EventArgs e)
        {
            // Save runs `SaveAndCloseAsync` under `RunSafe`, which receives the method as a
            // delegate with the Save logging key.
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(SaveAndCloseAsync, Belvivex.App.Resources.Logging.ResourcesLogic.btn_save_Click);
        }

        /// <summary>
        /// باز کردن فرم حواله جدید و بستن فرم فعلی
        /// </summary>
        private void ShowNewShiftForm()
        {
            // Does nothing unless the user confirms opening a new shift.
            if (!Belvivex.App.Utilities.Helpers.DialogHelper.ShowQuestion(Resources.ResourcesLogic.ConfirmNewInventoryShift, Resources.ResourcesLogic.Question))
                return;

            // Id `0` with `isNew=true` and `isReadOnly=false` produces a blank new-shift form;
            // `ShowAndClose` receives this form to close.
            Belvivex.App.Utilities.FormFactory.ShowAndClose(Belvivex.App.Utilities.FormFactory.CreateInventoryShiftForm(0L, true, false), this);
        }

        /// <summary>
        /// باز کردن حواله فعلی در حالت ویرایش و بستن فرم فعلی
        /// </summary>
        private void ShowEditShiftForm()
        {
            // A missing or non-positive id shows an error and stops before any confirmation is
            // asked.
            if (!_shiftId.HasValue || _shiftId.Value <= 0)
            {
                Belvivex.App.Utilities.Helpers.DialogHelper.ShowError(Resources.ResourcesLogic.NoInventoryShiftSelected, Resources.ResourcesLogic.Error);
                return;
            }

            if (!Belvivex.App.Utilities.Helpers.DialogHelper.ShowQuestion(Resources.ResourcesLogic.ConfirmEditInventoryShift, Resources.ResourcesLogic.Question))
                return;

            // Reopens the same id with both flags false, which selects the edit branch of
            // `ConfigureFormSettings`.
            Belvivex.App.Utilities.FormFactory.ShowAndClose(Belvivex.App.Utilities.FormFactory.CreateInventoryShiftForm(_shiftId.Value, false, false), this);
        }

        private void btn_Apply_Click(object sender, System.EventArgs e)
        {
            // Apply, and the two warehouse pickers below, each hand their async method to
            // `RunSafe` with a per-button logging key.
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(ApplyAsync, Belvivex.App.Resources.Logging.ResourcesLogic.btn_Apply_Click);
        }

        private void btn_sourcewarehouse_Click(object sender, System.EventArgs e)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(SelectSourceWarehouseAsync, Belvivex.App.Resources.Logging.ResourcesLogic.btn_sourcewarehouse_Click);
        }

        private void btn_destinationwarehouse_Click(object sender, System.EventArgs e)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(SelectDestinationWarehouseAsync, Belvivex.App.Resources.Logging.ResourcesLogic.btn_destinationwarehouse_Click);
        }

        private void btn_cancel_Click(object sender, System.EventArgs e)
        {
            // Cancel calls `CancelAndClose` through `InvokeSafe` directly, without the `RunSafe`
            // wrapper used by the other buttons.
            Belvivex.App.Utilities.Helpers.ControlExtensions.InvokeSafe(this, CancelAndClose);
        }

        #endregion

        #region Export Methods

        /// <summary>
        /// خروجی اکسل
        /// </summary>
        private void ExcelExp()
        {
            // Any failure while exporting is caught, logged and reported here, so it does not
            // leave this method.
            try
            {
                // Because the grid has no placeholder row, a count of zero means there are no
                // detail lines, and the user gets an info message instead of a file.
                if (dgv_Details.Rows.Count == 0)
                {
                    DialogHelper.ShowInfo(Belvivex.App.Resources.Forms.ResourcesLogic.NoRowsToExport, Belvivex.App.Resources.Forms.ResourcesLogic.Info);
                    return;
                }

                // The base name is the current Persian date with all spaces removed, followed by a
                // resource suffix. It is used both as the file name with the `.xlsx` extension and
                // as the third argument.
                string currentPersianDate = DateTimeHelper.GetCurrentPersianDate()
                    .Replace(" ", "").Trim()
                    + Belvivex.App.Resources.Forms.ResourcesLogic.ExportCurrentInvoiceDetailsFileName;

                ExcelExportHelper.ExportToExcel(
                    dgv_Details,
                    currentPersianDate + Belvivex.App.Resources.Forms.ResourcesLogic.Extension_xlsx,
                    currentPersianDate
                );
            }
            catch (Exception ex)
            {
                // The error is logged first; the dialog is shown only if the form has not been
                // disposed in the meantime.
                AppLogger.LogError(ex, Belvivex.App.Resources.Logging.ResourcesLogic.ExcelExp);
                if (!this.IsDisposed)
                    DialogHelper.ShowError(Resources.ResourcesLogic.ExportToExcelError + ex.Message, Resources.ResourcesLogic.Error);
            }
        }

        /// <summary>
        /// خروجی PDF
        /// </summary>
        private void PdfExp()
        {
            try
            {
                // The QuestPDF license type is set on every export, before the document is
                // generated.
                QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Professional;

                // Despite its name, this variable holds the export prefix followed by the document
                // number, not a date.
                string currentPersianDate = Belvivex.App.Resources.Forms.ResourcesLogic.ExportPrintFileNamePrefix + _model.DocNo;

                // استفاده از helper جدید PDF - نمایش گفتگوی ذخیره
                QuestPdfExportHelper.ExportToPdf(dgv_Details, currentPersianDate, true);
            }
            catch (Exception ex)
            {
                // Same pattern as the Excel export: log the exception, then show the message only
                // while the form is still alive.
                AppLogger.LogError(ex, Belvivex.App.Resources.Logging.ResourcesLogic.PdfExp);
                if (!this.IsDisposed)
                    DialogHelper.ShowError(Resources.ResourcesLogic.ExportToPdfError + ex.Message, Resources.ResourcesLogic.Error);
            }
        }

        private void DelDetails_Click(object sender, System.EventArgs e)
        {
            // The context-menu delete runs `DeleteSelectedDetailsAsync` under `RunSafe`; the
            // right-click handler above makes sure the row under the cursor is the selected one.
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(DeleteSelectedDetailsAsync, Belvivex.App.Resources.Logging.ResourcesLogic.DelDetails_Click);
        }

        #endregion
    }
}
