/*
 * Provides the form for showing, creating and editing one stock document, which is a receipt when
 * the flow type is IN and an issue otherwise. The constructor builds an empty StockDocs and a
 * BindingList of StockDetailViewModel behind a BindingSource, and sets the title and colour. It
 * then runs the loading steps asynchronously. For a new document it stamps the session's company,
 * branch and fiscal year. For an existing one it loads the entity with its lines from a fresh
 * DBContext and copies it into the same _stockDoc instance. ResetUIAsync then pushes _stockDoc
 * into the header controls and turns each line into a grid row. FillStockDocFromControls reads the
 * controls back into _stockDoc, and ReFormatGrid builds the grid columns over the shared
 * BindingSource.
 */
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.ProductPickers.Forms;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Services.ops;
using Belvivex.App.Services.stk;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Theming;
using Belvivex.App.ViewModels.Stk;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Utilities;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.stk
{
    using Resources = StockDocTexts;

    public partial class FrmStockDoc : Common.BaseForm
    {
        #region فیلدهای خصوصی

        /// <summary>
        /// Grid data source; the constructor points it at _stockDocDetailBindingList, so rows added
        /// to that list appear in the grid once ReFormatGrid has bound it.
        /// </summary>
        private readonly BindingSource _stockDocAtaExpenseBindingSource = new();

        /// <summary>
        /// The one document instance the form works on. Loading copies into it rather than
        /// replacing it, so every method sees the same object.
        /// </summary>
        private readonly StockDocs _stockDoc;
        /// <summary>
        /// Rows shown in the grid, one per document line, rebuilt by ResetUIAsync in line Id order.
        /// </summary>
        private readonly BindingList<StockDetailViewModel> _stockDocDetailBindingList;
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly IStockDocService _stockDocService;
        private readonly IReportService _reportService;
        private readonly ICustomFieldsService _customFieldsService;
        /// <summary>
        /// Together with _isReadOnly, picks the title text in ConfigureForm and the branch taken in
        /// SetControlsByMode: new, edit or read-only.
        /// </summary>
        private readonly bool _isNew;
        private readonly bool _isReadOnly;
        private readonly long? _stockDocId;
        /// <summary>
        /// Person float account id written back by FillStockDocFromControls; 0 or less is saved as
        /// null.
        /// </summary>
        private long oldPersonId;
        /// <summary>
        /// Written to the document only when it is above 0, so 0 leaves the document's op type
        /// unchanged.
        /// </summary>
        private long _stockOpTypeId;
        /// <summary>
        /// The IN initializer is overwritten by the constructor's stockFlowTypeId, so the value
        /// passed in decides receipt versus issue for the title, colour, price header and line
        /// quantities.
        /// </summary>
        private readonly long _stockFlowTypeIdTemp = (long)Belvivex.Core.Constants.AppEnums.StockFlowType.IN;
        /// <summary>
        /// Replaced in ResetUIAsync: by a fixed value for new documents, or by the loaded
        /// document's WarehouseId.
        /// </summary>
        private long _warehouseId = 1;
        /// <summary>
        /// True only while ResetUIAsync is copying the document into the controls and rebuilding
        /// the rows.
        /// </summary>
        private bool _isInitializing;
        private bool _isNewVouchNoRefreshed;
        private bool _valueChanged;
        #endregion

        #region کنترل‌ها

        private IContainer components;
        private BaseToolbar MainToolbar;
        private Button Button1;
        private Button Button2;
        private Button Button3;
        private CustomTabControl TabControlMain;
        private TextBox TextBox1;
        private Button Button4;
        private Button Button5;
        private Button Button6;
        private MaskedTextBox MTxtStockDocDate;
        private TextBox TxtPersonId;
        private TextBox TxtPersonName;
        private Label Label1;
        private Label Label2;
        private Label Label3;
        private Label Label4;
        private TextBox TxtDescription;
        private TextBox TxtDocNo;
        private Label Label5;
        private TextBox TextBox2;
        private Label Label6;
        private TextBox TextBox3;
        private TextBox TextBox4;
        private TextBox TextBox5;
        private Label Label7;
        private TextBox TextBox6;
        private Label Label8;
        private TextBox TextBox7;
        private Label Label9;
        private TextBox TextBox8;
        private Label Label10;
        private Label Label11;
        private Label Label12;
        private Button Button7;
        private ContextMenuStrip ContextMenuStripGrid;
        private ToolStripMenuItem ToolStripMenuItem1;
        private DataGridViewTotals dgvStockDocDetail;
        private Button Button8;
        private TextBox TxtCustomField2;
        private Button BtnCustomField2;
        private TextBox TxtCustomField1;
        private Button BtnCustomField1;
        private TextBox TxtCustomField3;
        private Panel PnlCustomField2;
        private Panel PnlCustomField1;
        private Panel PnlCustomField3;
        private Button BtnCustomField3;
        private TableLayoutPanel TableLayoutPanel1;
        private TextBox TextBox9;
        private Button Button9;
        private Label Label13;
        private TabPage TabPage1;
        private TabPage TabPage2;
        private TabPage TabPage3;
        private Button BtnDeleteRow;
        private Button BtnAddRow;
        #endregion

        #region سازنده

        /// <summary>
        /// stockDocId is only read when isNew is false. With isNew true the form starts from an
        /// empty document with session header values.
        /// </summary>
        public FrmStockDoc(long? stockDocId, IDbContextFactory<DBContext> dbContextFactory, IStockDocService stockDocService, IReportService reportService, ICustomFieldsService customFieldsService, long stockFlowTypeId, bool isNew = false, bool isReadOnly = false)
        {
            // Designer controls must exist before ConfigureForm and the loading steps touch them.
            InitializeComponent();

            _dbContextFactory = dbContextFactory;
            _stockDocService = stockDocService;
            _reportService = reportService;
            _customFieldsService = customFieldsService;
            _stockFlowTypeIdTemp = stockFlowTypeId;
            _isNew = isNew;
            _isReadOnly = isReadOnly;
            _stockDocId = stockDocId;
            _stockDoc = new StockDocs()
            {
                StockDocDetails = new List<StockDocDetails>()
            };
            _stockDocDetailBindingList = new BindingList<StockDetailViewModel>();
            // Binds the source to the list once, so later Clear and Add calls on the list drive
            // the grid without rebinding.
            _stockDocAtaExpenseBindingSource.DataSource = this._stockDocDetailBindingList;

            ConfigureForm();

            // راه‌اندازی نهایی روی گرید
            this.RunWithHiddenLoading(async () =>
            {
                // Loading must finish before ResetUIAsync, because ResetUIAsync reads _stockDoc
                // and its lines to fill the controls.
                if (_isNew)
                    await LoadData0Async();
                else
                    await LoadData1Async();

                await ResetUIAsync();

                dgvStockDocDetail.MultiSelect = false;
            });

        }
        #endregion

        #region رویدادهای فرم

        /// <summary>
        /// Builds the caption from a mode word, a document word and a receipt or issue word, and
        /// picks the theme's success or danger back colour by flow type.
        /// </summary>
        private void ConfigureForm()
        {
            // The IN flow type is titled and colored as a receipt; every other value is treated as an
            // issue.
            var t = _stockFlowTypeIdTemp is (long)Belvivex.Core.Constants.AppEnums.StockFlowType.IN ? Resources.txtDocIn : Resources.txtDocOut;
            // New takes precedence over read-only, so isNew true with isReadOnly true still shows
            // the add-mode caption.
            var y = _isNew ? Resources.L_AddMode : _isReadOnly ? Resources.L_FrmStockDoc_WatchMode : Resources.L_EditMode;

            Text = y + Resources.L_Document + t;

            if (_stockFlowTypeIdTemp == (long)Belvivex.Core.Constants.AppEnums.StockFlowType.IN)
                BackColor = Session.CurrentTheme.SuccessBackColor;
            else
                BackColor = Session.CurrentTheme.DangerBackColor;
        }

        /// <summary>
        /// Passes the three panel, button and text box sets to the cache helper, which lays out the
        /// custom fields on this form.
        /// </summary>
        private void ApplyCustomFieldsToControls()
        {
            CustomFieldsCache.ApplyCustomFields(this, PnlCustomField1, BtnCustomField1, TxtCustomField1, PnlCustomField2, BtnCustomField2, TxtCustomField2, PnlCustomField3, BtnCustomField3, TxtCustomField3);
        }

        /// <summary>
        /// The six summary text boxes are always read-only. New and edit modes disable delete,
        /// edit, print and export and leave the controls editable. Read-only mode locks the form
        /// and enables the toolbar for browsing.
        /// </summary>
        private void SetControlsByMode()
        {
            TextBox8.ReadOnly = true;
            TextBox7.ReadOnly = true;
            TextBox6.ReadOnly = true;
            TextBox5.ReadOnly = true;
            TextBox4.ReadOnly = true;
            TextBox3.ReadOnly = true;

            // For a new document there are no saved lines yet, so the row add and delete buttons
            // are also disabled.
            if (_isNew)
            {
                MainToolbar.BtnDelete.Enabled = false;
                MainToolbar.BtnEdit.Enabled = false;
                MainToolbar.BtnQuickPrint.Enabled = false;
                MainToolbar.BtnPrintWithTemplate.Enabled = false;
                MainToolbar.BtnToPDF.Enabled = false;
                MainToolbar.BtnToExcel.Enabled = false;
                if (BtnAddRow != null)
                    BtnAddRow.Enabled = false;
                if (BtnDeleteRow != null)
                    BtnDeleteRow.Enabled = false;
                EnableEditControls();
                return;
            }

            // Edit mode returns before the row buttons are touched, so they keep whatever state
            // they had.
            if (!_isReadOnly)
            {
                MainToolbar.BtnDelete.Enabled = false;
                MainToolbar.BtnEdit.Enabled = false;
                MainToolbar.BtnQuickPrint.Enabled = false;
                MainToolbar.BtnPrintWithTemplate.Enabled = false;
                MainToolbar.BtnToPDF.Enabled = false;
                MainToolbar.BtnToExcel.Enabled = false;
                EnableEditControls();
                return;
            }

            // The helper makes the whole form read-only or disabled. The steps after it turn back
            // on only what browsing needs.
            FormHelper.SetControlReadOnlyOrDisabled(this);
            if (BtnAddRow != null)
                BtnAddRow.Enabled = false;
            if (BtnDeleteRow != null)
                BtnDeleteRow.Enabled = false;

            if (dgvStockDocDetail != null)
            {
                // The grid columns are locked one by one because Qty, UnitPrice and Description
                // are the only columns ReFormatGrid creates without ReadOnly.
                foreach (DataGridViewColumn column in dgvStockDocDetail.Columns)
                {
                    var name = column.Name;
                    if (name == nameof(StockDetailViewModel.Qty)
                        || name == nameof(StockDetailViewModel.UnitPrice)
                        || name == nameof(StockDetailViewModel.Description))
                    {
                        column.ReadOnly = true;
                    }
                }
            }

            MainToolbar.BtnAdd.Enabled = true;
            MainToolbar.BtnDelete.Enabled = true;
            MainToolbar.BtnEdit.Enabled = true;
            MainToolbar.BtnQuickPrint.Enabled = true;
            MainToolbar.BtnPrintWithTemplate.Enabled = true;
            MainToolbar.BtnProfileView.Enabled = true;
            MainToolbar.BtnToExcel.Enabled = true;
            MainToolbar.BtnToPDF.Enabled = true;
            MainToolbar.BtnExit.Enabled = true;
            // In read-only mode Button3 and Button1 are hidden and Button2 stays usable.
            Button3.Visible = false;
            Button1.Visible = false;
            Button2.Enabled = true;
        }

        /// <summary>
        /// Controls visibility rather than Enabled, so a missing permission hides the toolbar
        /// button whatever SetControlsByMode set.
        /// </summary>
        private void ApplyPermissions()
        {
            MainToolbar.BtnAdd.Visible = Session.PermissionService.Check("AddStockDoc");
            MainToolbar.BtnDelete.Visible = Session.PermissionService.Check("DeleteStockDoc");
            MainToolbar.BtnView.Visible = Session.PermissionService.Check("ViewStockDoc");
            MainToolbar.BtnEdit.Visible = Session.PermissionService.Check("EditStockDoc");
            MainToolbar.BtnToExcel.Visible = Session.PermissionService.Check("ExportStockDocToExcel");
            MainToolbar.BtnToPDF.Visible = Session.PermissionService.Check("ExportStockDocToPdf");
            MainToolbar.BtnProfileView.Visible = Session.PermissionService.Check("ViewProfile");
        }

        /// <summary>
        /// _isInitializing brackets the whole copy into the controls. Rows are rebuilt only when
        /// the document has lines, so an empty document leaves the list as it was.
        /// </summary>
        private async Task ResetUIAsync()
        {
            _isInitializing = true;

            if (_isNew)
            {
                // A new document gets a fixed warehouse id, with a different one for a single
                // session user name. An existing document keeps its own warehouse.
                _warehouseId = 1000;
                if (Session.Current.UserName == "user10")
                    _warehouseId = 1001;

                var jalaliToday = DateTimeHelper.GetCurrentPersianDate();
                MTxtStockDocDate.Text = jalaliToday;
            }
            else
                _warehouseId = _stockDoc.WarehouseId;

            // The date box's current text, today's Persian date for a new document, is passed
            // along with DocDate to the conversion helper.
            MTxtStockDocDate.Text = DateTimeHelper.ToPersianDate(_stockDoc.DocDate, MTxtStockDocDate.Text);
            TxtDocNo.Text = _stockDoc.DocNo;
            // A null or non-positive person id leaves the id box as it was. The name box is set
            // either way, to null when no person is loaded.
            if (_stockDoc.PersonFloatAccountId != null && _stockDoc.PersonFloatAccountId > 0)
                TxtPersonId.Text = _stockDoc.PersonFloatAccountId.ToString();
            TxtPersonName.Text = _stockDoc.PersonFloatAccount?.Name;
            // Holds the loaded person id, or 0 when there is none or a typed id matches no float
            // account. 0 is written back as null, so no stale person is kept.
            oldPersonId = _stockDoc.PersonFloatAccountId ?? 0;
            TxtDescription.Text = _stockDoc.Description;
            TxtCustomField1.Text = _stockDoc.CustomField1;
            TxtCustomField2.Text = _stockDoc.CustomField2;
            TxtCustomField3.Text = _stockDoc.CustomField3;
            if (_stockDoc.StockDocDetails != null && _stockDoc.StockDocDetails.Any())
            {
                if (_stockDoc.StockDocDetails != null && _stockDoc.StockDocDetails.Count > 0)
                {
                    _stockDocDetailBindingList.Clear();
                    // Row numbers start at 1 in line Id order: lines with Ids 40, 12 and 25 get
                    // SortIndex 2, 3 and 1.
                    var sortIndex = 0;
                    foreach (var item in _stockDoc.StockDocDetails.OrderBy(t => t.Id))
                    {
                        var stockProductView = await ConvertToViewModelAsync(item, ++sortIndex);
                        _stockDocDetailBindingList.Add(stockProductView);
                    }

                }
                // Raises a change for the last row so the bound grid redraws it after the bulk Add
                // calls.
                _stockDocDetailBindingList.ResetItem(_stockDocDetailBindingList.Count - 1);
            }

            _isInitializing = false;
        }

        /// <summary>
        /// Copies the controls back into _stockDoc without validation. A blank doc number, an
        /// unparsable date, or a zero warehouse or op type keeps the value already in the document.
        /// </summary>
        private void FillStockDocFromControls()
        {
            if (!string.IsNullOrWhiteSpace(TxtDocNo.Text))
                _stockDoc.DocNo = TxtDocNo.Text;

            if (DateTimeHelper.TryParsePersianDateToGregorian(MTxtStockDocDate.Text, out var docDate))
                _stockDoc.DocDate = docDate;

            _stockDoc.Description = TxtDescription.Text;
            _stockDoc.CustomField1 = TxtCustomField1.Text;
            _stockDoc.CustomField2 = TxtCustomField2.Text;
            _stockDoc.CustomField3 = TxtCustomField3.Text;

            // Maps the sentinel 0 to null, so a cleared or unmatched person is saved as no person.
            _stockDoc.PersonFloatAccountId = oldPersonId > 0 ? oldPersonId : null;

            if (_warehouseId > 0)
                _stockDoc.WarehouseId = _warehouseId;

            // The flow type is always rewritten from the value passed to the constructor, even
            // when editing a loaded document.
            _stockDoc.StockFlowTypeId = _stockFlowTypeIdTemp;

            if (_stockOpTypeId > 0)
                _stockDoc.StockOpTypeId = _stockOpTypeId;
        }

        /// <summary>
        /// Sets only the session's branch, company and fiscal year on the given document; the
        /// warehouseId and stockFlowTypeId arguments are not read.
        /// </summary>
        public async Task FillStockDocHeaderForNewStockAsync(StockDocs stockDoc, long warehouseId, long stockFlowTypeId)
        {
            stockDoc.BranchId = Session.Current.BranchId;

            stockDoc.CompanyId = Session.Current.CompanyId;

            stockDoc.FiscalYearId = Session.Current.FiscalYearId;
        }

        /// <summary>
        /// Loads one document with its person, warehouse and lines, and each line's product, unit
        /// and main unit, from a context that is disposed on return. Returns null when no row has
        /// that Id.
        /// </summary>
        public async Task<StockDocs> LoadStockDocAsync(long stockDocId)
        {
            using var _dbContext0 = _dbContextFactory.CreateDbContext();
            var kk = _dbContext0.StockDocs
                .Include(t => t.PersonFloatAccount)
                .Include(t => t.Warehouse)
                .Include(t => t.StockDocDetails).ThenInclude(d => d.Product)
                .Include(t => t.StockDocDetails).ThenInclude(d => d.Unit)
                .Include(t => t.StockDocDetails).ThenInclude(d => d.MainUnit);

            var stockDoc = await kk.FirstOrDefaultAsync(t => t.Id == stockDocId);
            return stockDoc;
        }

        /// <summary>
        /// A null source or one with Id 0 or less throws InvalidOperationException, so a missing
        /// document stops loading instead of showing an empty form.
        /// </summary>
        private void CopyStockDocDataToCurrentInstance(StockDocs sourceStockDoc)
        {
            if (sourceStockDoc == null || sourceStockDoc.Id <= 0)
            {
                throw new InvalidOperationException("اطلاعات سند انتقال نامعتبر است.");
            }

            // Every writable property but the line collection (rebuilt below) is copied, so values such as
            // navigations end up shared with the loaded entity. The copy goes into the existing
            // _stockDoc because the field is readonly and other code already holds it.
            foreach (var prop in typeof(StockDocs).GetProperties().Where(p => p.CanWrite && p.Name != nameof(StockDocs.StockDocDetails)))
            {
                var value = prop.GetValue(sourceStockDoc);
                prop.SetValue(this._stockDoc, value);
            }

            // The lines are replaced as a set, so lines left from an earlier copy do not remain.
            _stockDoc.StockDocDetails.Clear();

            foreach (var item in sourceStockDoc.StockDocDetails)
            {
                // The loaded line entities are added as they are, so the line objects themselves
                // are shared with the loaded entity.
                _stockDoc.StockDocDetails.Add(item);
            }
        }

        private async Task ResetUiAfterSelectionAsync()
        {
            FillCalculatedValues();
        }

        /// <summary>
        /// Sums AccountBalance for the person's rows whose account type is 10 or less, or equal to
        /// the given type. For type 15, rows of types 3, 10 and 15 count and a row of type 12 does
        /// not.
        /// </summary>
        private async Task<decimal> GetAmountByPersonAccountType(long personId, long personAccountTypeId)
        {
            using var _followUpDbContext = _dbContextFactory.CreateDbContext();
            var accountInfo = await _followUpDbContext.TsAccountInfos
                .Where(t => t.PersonFloatAccountId == personId
                            && (
                                t.PersonAccountTypeId <= 10
                                ||
                                t.PersonAccountTypeId == personAccountTypeId)
                )
                .Select(t => t.AccountBalance).SumAsync();
            return accountInfo;
        }

        /// <summary>
        /// Returns an empty string when no warehouse has that Id or its name is null.
        /// </summary>
        private async Task<string> GetWarehouseTitleByWarehouseIdAsync(long warehouseId)
        {
            using var context = await _dbContextFactory.CreateDbContextAsync();
            return (await context.Warehouses.FirstOrDefaultAsync(t => t.Id == warehouseId))?.Name ?? "";
        }
        #endregion

        #region بارگذاری داده‌ها

        /// <summary>
        /// New-document path: only the session header fields are stamped, and _stockDoc keeps no
        /// lines.
        /// </summary>
        private async Task LoadData0Async()
        {
            await FillStockDocHeaderForNewStockAsync(_stockDoc, _warehouseId, _stockFlowTypeIdTemp);
        }

        /// <summary>
        /// بارگذاری داده‌های برگه موردنظر
        /// </summary>
        private async Task LoadData1Async()
        {
            // A null or 0 id returns early and leaves the form on the empty document built in the
            // constructor.
            var stockDocId = _stockDocId;

            if (stockDocId == null || stockDocId == 0)
                return;

            CopyStockDocDataToCurrentInstance(await LoadStockDocAsync((long)stockDocId));
        }

        #endregion

        /// <summary>
        /// Chooses the input or output side of each field by item.IsInput. An input line with
        /// InputQuantity 5, CalculatedInputQuantity 60 and UnitCostPrice 1200 becomes Qty 5,
        /// MainQty 60 and UnitPrice 1200. The product name falls back to NameProduct when ProductId
        /// is null or 0. The unit names fall back to UnitValue and MainUnitValue when their ids are
        /// null. MainQty is 0 when MainUnitId is null. item.StockDoc, item.Unit and item.MainUnit
        /// must be set. For lines from LoadStockDocAsync, the includes set the units and EF
        /// relationship fixup sets StockDoc.
        /// </summary>
        public async Task<StockDetailViewModel> ConvertToViewModelAsync(StockDocDetails item, long sortIndex, long? stockFlowTypeId = null)
        {
            using var context = await _dbContextFactory.CreateDbContextAsync();

            var stockDetailViewModel = new StockDetailViewModel
            {
                Id = item.Id,
                StockDocId = item.StockDocId,
                StockProductId = item.ProductId,
                StockProductName =
                    (item.ProductId != null && item.ProductId > 0)
                    ? item.Product?.Name
                    : item.NameProduct,

                SortIndex = (int)sortIndex,
                Qty = item.IsInput
                    ? item.InputQuantity
                    : item.OutputQuantity,
                Unit =
                    item.UnitId != null
                    ? item.Unit.Name
                    : item.UnitValue,

                IsInput = item.IsInput,
                IsOutput = item.IsOutput,

                ConversionRate =
                    item.IsInput
                    ? item.InputConversionRate
                    : item.OutputConversionRate,

                MainQty =
                    item.MainUnitId != null
                    ? (item.IsInput
                    ? item.CalculatedInputQuantity
                    : item.CalculatedOutputQuantity)
                    : 0,
                MainUnit =
                    item.MainUnitId != null
                    ? item.MainUnit.Name
                    : item.MainUnitValue,

                UnitPrice =
                    item.IsInput
                    ? item.UnitCostPrice
                    : item.UnitSellingPrice,

                MainUnitPrice =
                    item.IsInput
                    ? item.MainUnitCostPrice
                    : item.MainUnitSellingPrice,

                Description = item.Description,
                StockFlowTypeId = item.StockDoc.StockFlowTypeId
            };

            return stockDetailViewModel;
        }

        /// <summary>
        /// The IN flow type fills the input quantities and leaves the output ones at 0, and the
        /// other way round for any other type. Quantity 3, rate 12 and cost 24000 give
        /// CalculatedInputQuantity 36, MainUnitCostPrice 2000 and TotalCostPrice 72000. A rate of 0
        /// or less is taken as 1, which keeps the division defined. Only the cost price fields are
        /// set, on both receipt and issue lines.
        /// </summary>
        private StockDocDetails CreateStockDocDetail(StockProductSelectionResult selection)
        {
            var isInput = _stockFlowTypeIdTemp == (long)Belvivex.Core.Constants.AppEnums.StockFlowType.IN;
            var quantity = selection.Quantity;
            var conversionRate = selection.ConversionRate > 0 ? selection.ConversionRate : 1;
            var unitCost = selection.UnitCost;
            var totalCost = quantity * unitCost;

            return new StockDocDetails
            {
                CompanyId = Session.Current.CompanyId,
                BranchId = Session.Current.BranchId,
                FiscalYearId = Session.Current.FiscalYearId,
                StockDocId = _stockDoc.Id,
                ProductId = selection.ProductId,
                UnitId = selection.UnitId,
                MainUnitId = selection.MainUnitId,
                InputQuantity = isInput ? quantity : 0,
                CalculatedInputQuantity = isInput ? quantity * conversionRate : 0,
                OutputQuantity = !isInput ? quantity : 0,
                CalculatedOutputQuantity = !isInput ? quantity * conversionRate : 0,
                UnitCostPrice = unitCost,
                MainUnitCostPrice = unitCost / conversionRate,
                TotalCostPrice = totalCost,
                Description = string.Empty
            };
        }

        #region کنترل های توابع

        private void OnDataBindingComplete(object? sender, EventArgs e)
        {
            // Runs the row-button refresh through the RunSafe wrapper after each binding pass,
            // passing this handler's name.
            EventHandlerExtensions.RunSafe(FillBtnAddRowBtnDeleteRowAsync, nameof(OnDataBindingComplete));
        }
        #endregion

        #region روشهای ویرایش ، حذف ، مشاهده و ذخیره

        /// <summary>
        /// ایجاد سند جدید
        /// </summary>
        private void OnAddNew()
        {
          // Only after the user confirms does it create a form for a new document of the same flow
          // type, passing id 0 and isNew true, and hand both forms to FormFactory.ShowAndClose.
          if (Belvivex.App.Utilities.Helpers.DialogHelper.ShowQuestion(Resources.L_AskAddNew, Resources.L_Warning))
            {
                var stockForm = FormFactory.CreateStockDocForm(0, _stockFlowTypeIdTemp, true);
                FormFactory.ShowAndClose(stockForm, this);
            }
        }

        /// <summary>
        /// ویرایش سند فعلی
        /// </summary>
        private void OnEdit()
        {
            // Without a positive document id there is nothing to edit, so an error is shown and
            // nothing else happens.
            if (_stockDocId == null || _stockDocId <= 0)
            {
                CustomMessageBox.Show(Resources.L_NoDataCurrent, Resources.L_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (Belvivex.App.Utilities.Helpers.DialogHelper.ShowQuestion(Resources.L_AskEdit, Resources.L_Warning))
            {
                // Opens a form for the same id and flow type with isNew false.
                var stockForm = FormFactory.CreateStockDocForm((long)_stockDocId, _stockFlowTypeIdTemp, false);
                FormFactory.ShowAndClose(stockForm, this);
            }
        }

        #endregion

        #region محاسبه و فرمت اعداد (UI رفتار)

        /// <summary>
        /// Rebuilds every column from scratch: clearing first means a second call does not stack
        /// duplicate columns.
        /// </summary>
        private void ReFormatGrid()
        {
            dgvStockDocDetail.Columns.Clear();
            dgvStockDocDetail.AutoGenerateColumns = false;
            dgvStockDocDetail.AllowUserToAddRows = false;
            dgvStockDocDetail.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // Without SeeDocPrice, the unit price, main unit price and net total columns are
            // permanently hidden and the net total is not summed. Quantity is always summed.
            var lessCol = Session.PermissionService?.Check("SeeDocPrice") ?? false;
            if (!lessCol)
            {
                // Hidden columns still exist and stay bound, which matters because other code
                // addresses columns by name.
                dgvStockDocDetail.PermanentlyHiddenColumns.AddRange([nameof(StockDetailViewModel.UnitPrice), nameof(StockDetailViewModel.MainUnitPrice), nameof(StockDetailViewModel.NetTotalCost)]);
            }
            dgvStockDocDetail.ShowTotals = true;
            dgvStockDocDetail.ColumnsToSum.Add(nameof(StockDetailViewModel.Qty));
            if (lessCol)
            {
                dgvStockDocDetail.ColumnsToSum.Add(nameof(StockDetailViewModel.NetTotalCost));
            }
            // The unit price header reads as cost per unit for receipts and as selling price per
            // unit for issues, matching the UnitPrice chosen in ConvertToViewModelAsync.
            var priceTitle = _stockFlowTypeIdTemp == (long)Belvivex.Core.Constants.AppEnums.StockFlowType.IN ? Resources.L_Grid_CostPerUnit : Resources.L_Grid_SellPerUnit;
            var columns = new List<DataGridViewColumn>
            {
                new DataGridViewTextBoxColumn
                {
                    // Each column's Name equals its bound property name, so lookups such as the
                    // read-only loop in SetControlsByMode and the Qty alignment below find them
                    // through nameof.
                    Name = nameof(StockDetailViewModel.SortIndex),
                    HeaderText = Resources.L_Grid_RowNumber,
                    DataPropertyName = nameof(StockDetailViewModel.SortIndex),
                    Width = 45,
                    ReadOnly = true
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(StockDetailViewModel.StockProductName),
                    HeaderText = Resources.L_Title_Object,
                    DataPropertyName = nameof(StockDetailViewModel.StockProductName),
                    Width = 150,
                    ReadOnly = true
                },
                new DataGridViewButtonColumn
                {
                    Name = nameof(StockDetailViewModel.P_Button_Icon),
                    HeaderText = Resources.L_Grid_PickTitle, 
                    DataPropertyName = nameof(StockDetailViewModel.P_Button_Icon),
                    Width = 110,
                    FlatStyle = FlatStyle.System,
                    UseColumnTextForButtonValue = false,
                    ReadOnly = true,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleCenter,
                        Padding = new Padding(2, 0, 2, 0)

                    }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(StockDetailViewModel.Qty),
                    HeaderText = Resources.L_Grid_Quantity,
                    DataPropertyName = nameof(StockDetailViewModel.Qty),
                    Width = 80
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(StockDetailViewModel.Unit),
                    HeaderText = Resources.L_Grid_Unit,
                    DataPropertyName = nameof(StockDetailViewModel.Unit),
                    Width = 100
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(StockDetailViewModel.ConversionRate),
                    HeaderText = Resources.L_Grid_ConversionRate,
                    DataPropertyName =nameof(StockDetailViewModel.ConversionRate),
                    Width = 110, 
                    ReadOnly = true
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(StockDetailViewModel.MainQty),
                    HeaderText = Resources.L_Grid_CalculatedQuantity,
                    DataPropertyName = nameof(StockDetailViewModel.MainQty),
                    Width = 105,
                    ReadOnly = true,
                    DefaultCellStyle = { Format = "N3" }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(StockDetailViewModel.MainUnit),
                    HeaderText = Resources.L_Grid_CalculatedUnit,
                    DataPropertyName = nameof(StockDetailViewModel.MainUnit),
                    Width = 105,
                    ReadOnly = true
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(StockDetailViewModel.UnitPrice),
                    HeaderText = priceTitle,
                    DataPropertyName = nameof(StockDetailViewModel.UnitPrice),
                    Width = 105,
                    ReadOnly = true,
                    DefaultCellStyle = { Format = "N0" }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(StockDetailViewModel.MainUnitPrice),
                    HeaderText = Resources.L_Grid_UnitPriceCalculated,
                    DataPropertyName = nameof(StockDetailViewModel.MainUnitPrice),
                    Width = 105,
                    ReadOnly = true,
                    DefaultCellStyle = { Format = "N0" }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(StockDetailViewModel.Description),
                    HeaderText = Resources.L_Grid_Description,
                    DataPropertyName = nameof(StockDetailViewModel.Description),
                    Width = 150
                }
            };

            // The columns must be added before grouping and alignment are applied to them by name.
            dgvStockDocDetail.Columns.AddRange([.. columns]);

            // --- فعال کردن فرمت سه رقمی برای ستون‌های عددی ---
            dgvStockDocDetail.EnableThreeDigitGrouping(
                nameof(StockDetailViewModel.Qty),
                nameof(StockDetailViewModel.ConversionRate),
                nameof(StockDetailViewModel.MainQty),
                nameof(StockDetailViewModel.UnitPrice),
                nameof(StockDetailViewModel.MainUnitPrice));

            dgvStockDocDetail.Columns[nameof(StockDetailViewModel.Qty)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            // Binding comes after the columns exist. With AutoGenerateColumns off, only the
            // properties listed above are shown.
            dgvStockDocDetail.DataSource = _stockDocAtaExpenseBindingSource;
            ThemeManager.SetupAlternatingRows(dgvStockDocDetail, CurrentTheme);

            // --------------------------------------------
            // رویدادهای گرید
            // --------------------------------------------
            dgvStockDocDetail.CellValueChanged += OnDgvCellValueChanged;
            // Any grid data error is turned into a message from DbExceptionHandler. A null
            // exception is replaced by a generic one so the handler always has something to
            // classify.
            dgvStockDocDetail.DataError += (_, args) =>
            {
                var ex = args.Exception ?? new Exception("خطای ناشناخته");

                var (title, message) = DbExceptionHandler.Handle(ex);

                CustomMessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);

                // جلو‌گیری از throw داده ناسازگار برای ادامه پردازش
                args.ThrowException = false;
            };
            // These handlers are attached each time this method runs, on top of any attached
            // before.
            dgvStockDocDetail.UserDeletingRow += dgvStockDocItem_UserDeletingRow;
            dgvStockDocDetail.MouseDown += dgvStockDocItem_MouseDown;
            dgvStockDocDetail.CellClick += dgvStockDocItem_CellClick;
            dgvStockDocDetail.SelectionChanged += dgvStockDocItem_SelectionChanged;
            dgvStockDocDetail.DataBindingComplete += OnDataBindingComplete;
            dgvStockDocDetail.KeyDown += OnDgvKeyDown;
            dgvStockDocDetail.MultiSelect = false;
            // فعال سازی دبل بافر بدون کتابخانه‌های خارجی
            typeof(DataGridView).GetProperty("DoubleBuffered", BindingFlags.NonPublic | BindingFlags.Instance)?.SetValue(dgvStockDocDetail, true, null);
        }

        #endregion
    }
}
