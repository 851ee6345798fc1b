/*
 * Drives a Windows Forms editor for one inventory count document: header text boxes, a toolbar and
 * a details grid bound through a BindingSource to a BindingList of row view models. The
 * constructor creates the model and binding objects, then starts InitializeFormAsync behind a
 * loading overlay. The _isNew and _isReadOnly flags set the title, the toolbar and button states,
 * and whether grid edits take effect. Grid edits go into the matching view model, refresh derived
 * cells, and start async totals or description updates. The _isLoading and _isUpdatingGrid flags
 * make those handlers ignore changes while set. CopyInventoryCount fills the form's model from a
 * loaded entity, and ValidateBeforeSave checks it before saving.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Theming;
using Belvivex.App.Services.ops;
using Belvivex.App.Services.prd;
using Belvivex.App.Services.stk;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.Reflection;
using InventoryCountsModel = Belvivex.Core.Data.Models.InventoryCounts;
using InventoryCountDetailsModel = Belvivex.Core.Data.Models.InventoryCountDetails;

namespace Belvivex.App.Forms.stk
{
    public partial class FrmInventoryCount : Common.BaseForm
    {
        /// <summary>
        /// Created once in the constructor and never replaced; CopyInventoryCount overwrites its
        /// properties and detail list in place, so anything holding this reference sees the loaded
        /// data.
        /// </summary>
        private readonly InventoryCountsModel _inventoryCount;
        /// <summary>
        /// Grid rows are read by position: the cell handlers use the grid's RowIndex directly as an
        /// index into this list.
        /// </summary>
        private readonly System.ComponentModel.BindingList<ViewModels.InventoryCountDetailViewModel> _details;
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly IInventoryCountService _inventoryCountService;
        private readonly IUnitService _unitService;
        private readonly IReportService _reportService;
        private readonly ICustomFieldsService _customFieldsService;
        private readonly bool _isNew;
        private readonly bool _isReadOnly;
        private readonly System.Nullable<long> _inventoryCountId;
        /// <summary>
        /// Set from the loaded entity in CopyInventoryCount; ValidateBeforeSave refuses to save
        /// while it is zero or negative.
        /// </summary>
        private long _warehouseId;
        /// <summary>
        /// While this or _isUpdatingGrid is true, CellValueChanged and CellEndEdit return early, so
        /// changes made by code are not treated as user edits.
        /// </summary>
        private bool _isLoading;
        private bool _isUpdatingGrid;
        /// <summary>
        /// Captured in CellBeginEdit and compared in CellEndEdit, so ending an edit without
        /// changing the text starts no description update.
        /// </summary>
        private string _descriptionBeforeEdit;
        private IContainer components;
        private Controls.BaseToolbar baseToolbar;
        private System.Windows.Forms.Button btnFinalize;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSave;
        private Controls.CustomTabControl tabControl;
        private System.Windows.Forms.TextBox txtDocNo;
        private System.Windows.Forms.Button btnSelectWarehouse;
        private Controls.DataGridViewTotals dgInventoryCountDetails;
        private System.Windows.Forms.Button btnLoadProducts;
        private System.Windows.Forms.MaskedTextBox mtxtDocDate;
        private System.Windows.Forms.Label lblDocNo;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.TextBox txtWarehouseCode;
        private System.Windows.Forms.Label lblDocDate;
        private System.Windows.Forms.TextBox txtReference;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.TextBox txtStatus;
        private System.Windows.Forms.TextBox txtModifiedDate;
        private System.Windows.Forms.TextBox txtModifiedBy;
        private System.Windows.Forms.Label lblWarehouse;
        private System.Windows.Forms.TextBox txtCreatedDate;
        private System.Windows.Forms.Label lblReference;
        private System.Windows.Forms.TextBox txtCreatedBy;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.TextBox txtWarehouseName;
        private System.Windows.Forms.Label lblCreatedBy;
        private System.Windows.Forms.Label lblModifiedBy;
        private System.Windows.Forms.Label lblCreatedDate;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.ContextMenuStrip contextMenuDetails;
        private System.Windows.Forms.ToolStripMenuItem mnuDeleteRow;
        private System.Windows.Forms.TableLayoutPanel tableLayoutMain;
        private System.Windows.Forms.Panel pnlCustomField1;
        private System.Windows.Forms.TextBox txtCustomField1;
        private System.Windows.Forms.Button btnCustomField1;
        private System.Windows.Forms.Panel pnlCustomField2;
        private System.Windows.Forms.TextBox txtCustomField2;
        private System.Windows.Forms.Button btnCustomField2;
        private System.Windows.Forms.Panel pnlCustomField3;
        private System.Windows.Forms.TextBox txtCustomField3;
        private System.Windows.Forms.Button btnCustomField3;
        private System.Windows.Forms.TabPage tabPageGeneral;
        private System.Windows.Forms.TabPage tabPageDetails;
        private System.Windows.Forms.Button btnAddDetail;
        private System.Windows.Forms.Button btnImportDetails;
        /// <summary>
        /// Built at field initialization, so it exists before the constructor body sets its
        /// DataSource to _details; SetupDetailsGrid later makes it the grid's DataSource.
        /// </summary>
        private readonly System.Windows.Forms.BindingSource _detailsBindingSource = new System.Windows.Forms.BindingSource();

        public FrmInventoryCount(
            long? inventoryCountId,
            IDbContextFactory<DBContext> dbContextFactory,
            IUnitService unitService,
            IInventoryCountService inventoryCountService,
            IReportService reportService,
            ICustomFieldsService customFieldsService,
            bool isNew = false,
            bool isReadOnly = false)
        {
            // Must run first: the assignments and calls below touch designer controls, which are
            // null until it runs.
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            _unitService = unitService;
            _inventoryCountService = inventoryCountService;
            _reportService = reportService;
            _customFieldsService = customFieldsService;
            _isNew = isNew;
            this._isReadOnly = isReadOnly;
            this._inventoryCountId = inventoryCountId;
            // The detail collection starts empty rather than null, so CopyInventoryCount can Clear
            // and Add without a null check.
            this._inventoryCount = new InventoryCountsModel { InventoryCountDetails = new List<InventoryCountDetailsModel>() };
            this._details = new System.ComponentModel.BindingList<ViewModels.InventoryCountDetailViewModel>();
            this._detailsBindingSource.DataSource = this._details;
            // Runs against the fresh model, so an existing document's title gets DocNo's default
            // value at this point.
            this.UpdateFormTitle();
            // The constructor does not await this; InitializeFormAsync runs under
            // RunWithHiddenLoading with the message text from ela.jfo.vd().
            this.RunWithHiddenLoading(this.InitializeFormAsync, ela.jfo.vd());
        }

        private void UpdateFormTitle()
        {
            // New takes precedence over read-only: with both flags true the new-document title is
            // used.
            string formTitle = this._isNew ? ela.jfo.ahY() : this._isReadOnly ? ela.jfo.ahx() : ela.jfo.ahX();
            // A new document gets a fixed suffix; an existing one gets a prefix followed by
            // _inventoryCount.DocNo.
            string docNumber = this._isNew ? ela.jfo.ahZ() : ela.jfo.ahy() + this._inventoryCount.DocNo;
            // The window text is the title, a separator string, then the document part.
            this.Text = formTitle + ela.jfo.Z() + docNumber;
        }

        private void ApplyCustomFields()
        {
            // Hands the three panel, button and text box triples to the shared cache helper, which
            // applies custom field settings to them.
            CustomFieldsCache.ApplyCustomFields(this, pnlCustomField1, btnCustomField1, txtCustomField1, pnlCustomField2, btnCustomField2, txtCustomField2, pnlCustomField3, btnCustomField3, txtCustomField3);
        }

        private void ApplyPermissions()
        {
            // Each of these six toolbar buttons is shown only when its permission check passes;
            // ConfigureFormMode sets Enabled separately, so a hidden button stays hidden whatever
            // its Enabled value.
            this.baseToolbar.BtnAdd.Visible = Session.PermissionService.Check(ela.jfo.ND());
            this.baseToolbar.BtnDelete.Visible = Session.PermissionService.Check(ela.jfo.ahz());
            this.baseToolbar.BtnView.Visible = Session.PermissionService.Check(ela.jfo.Na());
            this.baseToolbar.BtnEdit.Visible = Session.PermissionService.Check(ela.jfo.aIA());
            this.baseToolbar.BtnToExcel.Visible = Session.PermissionService.Check(ela.jfo.aIa());
            this.baseToolbar.BtnToPDF.Visible = Session.PermissionService.Check(ela.jfo.aIB());
        }

        private void ConfigureFormMode()
        {
            // Audit, status and warehouse name boxes are read-only in every mode; only the
            // mode-specific settings below differ.
            txtWarehouseName.ReadOnly = true;
            txtCreatedBy.ReadOnly = true;
            txtCreatedDate.ReadOnly = true;
            txtModifiedBy.ReadOnly = true;
            txtModifiedDate.ReadOnly = true;
            txtStatus.ReadOnly = true;
            // Three modes, checked in this order: new, then read-only, then editing an existing
            // document.
            if (this._isNew)
            {
                // A new document has not been saved, so delete, edit, print and export are
                // disabled, finalize is hidden, and adding or importing detail rows is disabled.
                baseToolbar.BtnDelete.Enabled = false;
                baseToolbar.BtnEdit.Enabled = false;
                baseToolbar.BtnQuickPrint.Enabled = false;
                baseToolbar.BtnPrintWithTemplate.Enabled = false;
                baseToolbar.BtnToPDF.Enabled = false;
                baseToolbar.BtnToExcel.Enabled = false;
                btnFinalize.Visible = false;
                if (btnImportDetails != null) btnImportDetails.Enabled = false;
                if (btnAddDetail != null) btnAddDetail.Enabled = false;
                EnableEditing();
            }
            else if (this._isReadOnly)
            {
                // The helper runs before the toolbar assignments below, so those assignments are
                // the final toolbar states in read-only mode.
                FormHelper.SetControlReadOnlyOrDisabled(this);
                if (this.btnImportDetails != null) this.btnImportDetails.Enabled = false;
                if (this.btnAddDetail != null) this.btnAddDetail.Enabled = false;
                if (dgInventoryCountDetails != null)
                {
                    foreach (System.Windows.Forms.DataGridViewColumn column in dgInventoryCountDetails.Columns)
                    {
                        // Makes the counted quantity and description columns read-only, the only
                        // two columns SetupDetailsGrid creates as editable. SetupDetailsGrid
                        // clears and rebuilds all columns, so these flags hold only if it runs
                        // before this method; the _isReadOnly checks in the cell handlers ignore
                        // edits either way.
                        if (column.Name == ela.jfo.aX() || column.Name == ela.jfo.aW()) column.ReadOnly = true;
                    }
                }
                baseToolbar.BtnAdd.Enabled = true;
                baseToolbar.BtnDelete.Enabled = true;
                baseToolbar.BtnEdit.Enabled = true;
                baseToolbar.BtnQuickPrint.Enabled = true;
                baseToolbar.BtnPrintWithTemplate.Enabled = true;
                baseToolbar.BtnToExcel.Enabled = true;
                baseToolbar.BtnToPDF.Enabled = true;
                baseToolbar.BtnExit.Enabled = true;
                // Viewing only: save and finalize are hidden while cancel stays available to close
                // the form.
                btnSave.Visible = false;
                btnFinalize.Visible = false;
                btnCancel.Enabled = true;
            }
            else
            {
                // Editing an existing document disables document-level toolbar actions; unlike new
                // mode, the finalize button and the detail add and import buttons keep their
                // designer state.
                baseToolbar.BtnDelete.Enabled = false;
                baseToolbar.BtnEdit.Enabled = false;
                baseToolbar.BtnQuickPrint.Enabled = false;
                baseToolbar.BtnPrintWithTemplate.Enabled = false;
                baseToolbar.BtnToPDF.Enabled = false;
                baseToolbar.BtnToExcel.Enabled = false;
                EnableEditing();
            }
        }

        private void SetupDetailsGrid()
        {
            // With no permission service available, cost is treated as not viewable.
            bool canViewCost = Session.PermissionService?.Check(ela.jfo.aIb()) ?? false;
            // Clearing first means every call rebuilds the full column set instead of appending to
            // it.
            this.dgInventoryCountDetails.Columns.Clear();
            // Only the columns added below appear, each bound to the view model through its
            // DataPropertyName.
            this.dgInventoryCountDetails.AutoGenerateColumns = false;
            this.dgInventoryCountDetails.AllowUserToAddRows = false;
            this.dgInventoryCountDetails.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // Eleven columns; every one is read-only except the counted quantity column, which
            // CellValueChanged parses into CountedQuantity, and the description column. The button
            // column is read-only too, so its clicks are handled through CellClick.
            this.dgInventoryCountDetails.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[]
            {
                new System.Windows.Forms.DataGridViewTextBoxColumn { Name = ela.jfo.aw(), HeaderText = ela.jfo.XQ(), DataPropertyName = ela.jfo.aw(), ReadOnly = true, Width = 45 },
                new System.Windows.Forms.DataGridViewTextBoxColumn { Name = ela.jfo.ZJ(), HeaderText = ela.jfo.Zj(), DataPropertyName = ela.jfo.ZJ(), ReadOnly = true, Width = 180 },
                new System.Windows.Forms.DataGridViewTextBoxColumn { Name = ela.jfo.aV(), HeaderText = ela.jfo.Zn(), DataPropertyName = ela.jfo.aV(), ReadOnly = true, Width = 90, DefaultCellStyle = { Format = ela.jfo.hj() } },
                new System.Windows.Forms.DataGridViewButtonColumn { Name = ela.jfo.BD(), HeaderText = ela.jfo.ahw(), DataPropertyName = ela.jfo.BD(), Width = 100, FlatStyle = System.Windows.Forms.FlatStyle.Flat, UseColumnTextForButtonValue = false, ReadOnly = true, DefaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle { Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft } },
                new System.Windows.Forms.DataGridViewTextBoxColumn { Name = ela.jfo.aX(), HeaderText = ela.jfo.ZP(), DataPropertyName = ela.jfo.aX(), Width = 80, DefaultCellStyle = { Format = ela.jfo.hj() } },
                new System.Windows.Forms.DataGridViewTextBoxColumn { Name = ela.jfo.@as(), HeaderText = ela.jfo.Zp(), DataPropertyName = ela.jfo.@as(), ReadOnly = true, Width = 80, DefaultCellStyle = { Format = ela.jfo.hj() } },
                new System.Windows.Forms.DataGridViewTextBoxColumn { Name = ela.jfo.aT(), HeaderText = ela.jfo.Zq(), DataPropertyName = ela.jfo.aT(), ReadOnly = true, Width = 70, DefaultCellStyle = { Format = ela.jfo.hj() } },
                new System.Windows.Forms.DataGridViewTextBoxColumn { Name = ela.jfo.at(), HeaderText = ela.jfo.Zr(), DataPropertyName = ela.jfo.at(), ReadOnly = true, Width = 70, DefaultCellStyle = { Format = ela.jfo.hj() } },
                new System.Windows.Forms.DataGridViewTextBoxColumn { Name = ela.jfo.aU(), HeaderText = ela.jfo.ZS(), DataPropertyName = ela.jfo.aU(), ReadOnly = true, Width = 100, DefaultCellStyle = { Format = ela.jfo.hj() } },
                new System.Windows.Forms.DataGridViewTextBoxColumn { Name = ela.jfo.au(), HeaderText = ela.jfo.Zs(), DataPropertyName = ela.jfo.au(), ReadOnly = true, Width = 100, DefaultCellStyle = { Format = ela.jfo.hj() } },
                new System.Windows.Forms.DataGridViewTextBoxColumn { Name = ela.jfo.aW(), HeaderText = ela.jfo.vk(), DataPropertyName = ela.jfo.aW(), Width = 150 }
            });
            // Without cost permission, the two amount columns that UpdateCalculatedCells fills
            // from CalculatedInputAmount and CalculatedOutputAmount are permanently hidden.
            List<string> columnsToHide = new List<string>();
            if (!canViewCost)
            {
                columnsToHide.AddRange(new[] { ela.jfo.aU(), ela.jfo.au() });
            }
            if (columnsToHide.Count > 0)
            {
                this.dgInventoryCountDetails.PermanentlyHiddenColumns.AddRange(columnsToHide.ToArray());
            }
            this.dgInventoryCountDetails.ShowTotals = true;
            // Totals cover the counted quantity and the three calculated quantity columns; the
            // amount columns are summed only when they can be seen.
            List<string> columnsToSum = new List<string> { ela.jfo.aX(), ela.jfo.@as(), ela.jfo.aT(), ela.jfo.at() };
            if (canViewCost)
            {
                columnsToSum.AddRange(new[] { ela.jfo.aU(), ela.jfo.au() });
            }
            this.dgInventoryCountDetails.ColumnsToSum.AddRange(columnsToSum.ToArray());
            // Digit grouping covers the same columns plus the third, read-only quantity column:
            // five columns without cost permission, seven with it.
            List<string> groupingColumns = new List<string> { ela.jfo.aV(), ela.jfo.aX(), ela.jfo.@as(), ela.jfo.aT(), ela.jfo.at() };
            if (canViewCost)
            {
                groupingColumns.AddRange(new[] { ela.jfo.aU(), ela.jfo.au() });
            }
            DataGridViewThreeDigitFormatter.EnableThreeDigitGrouping(this.dgInventoryCountDetails, groupingColumns.ToArray());
            // Looked up by name, which works because the column was just added above.
            this.dgInventoryCountDetails.Columns[ela.jfo.aX()].DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            // Bound only after the columns exist, so values map through each column's
            // DataPropertyName.
            this.dgInventoryCountDetails.DataSource = this._detailsBindingSource;
            Belvivex.App.Utilities.Theming.ThemeManager.SetupAlternatingRows(this.dgInventoryCountDetails, CurrentTheme);
            this.dgInventoryCountDetails.CellValueChanged += this.DgInventoryCountDetails_CellValueChanged;
            this.dgInventoryCountDetails.CellBeginEdit += this.DgInventoryCountDetails_CellBeginEdit;
            this.dgInventoryCountDetails.CellEndEdit += this.DgInventoryCountDetails_CellEndEdit;
            // Conversion errors raised by the grid during binding or editing are not thrown, so
            // text such as "abc" typed into a numeric cell raises no exception.
            this.dgInventoryCountDetails.DataError += (sender, e) => e.ThrowException = false;
            this.dgInventoryCountDetails.UserDeletingRow += this.DgInventoryCountDetails_UserDeletingRow;
            this.dgInventoryCountDetails.MouseDown += this.DgInventoryCountDetails_MouseDown;
            this.dgInventoryCountDetails.CellClick += this.DgInventoryCountDetails_CellClick;
            this.dgInventoryCountDetails.SelectionChanged += this.DgInventoryCountDetails_SelectionChanged;
            this.dgInventoryCountDetails.DataBindingComplete += this.DgInventoryCountDetails_DataBindingComplete;
            this.dgInventoryCountDetails.KeyDown += this.DgInventoryCountDetails_KeyDown;
            // Single selection matches MouseDown, which selects exactly one row before the context
            // menu opens.
            this.dgInventoryCountDetails.MultiSelect = false;
            // Sets a non-public instance property of DataGridView, whose name comes from
            // ela.jfo.mP(), to true through reflection; if GetProperty finds nothing, propInfo is
            // null and the call is skipped.
            var propInfo = typeof(System.Windows.Forms.DataGridView).GetProperty(ela.jfo.mP(), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            propInfo?.SetValue(dgInventoryCountDetails, true);
        }

        private void CopyInventoryCount(InventoryCountsModel result)
        {
            // A missing result or one with Id zero or below (for example Id 0) is rejected before
            // any field of the form's model changes.
            if (result == null || result.Id <= 0L)
            {
                throw new InvalidOperationException(ela.jfo.aIC());
            }
            // Every writable property except the detail collection is copied by reflection; the
            // details are handled separately below.
            System.Reflection.PropertyInfo[] properties = typeof(InventoryCountsModel)
                .GetProperties()
                .Where(p => p.CanWrite && p.Name != nameof(InventoryCountsModel.InventoryCountDetails))
                .ToArray();
            foreach (System.Reflection.PropertyInfo property in properties)
            {
                object value = property.GetValue(result);
                // Only non-null values are copied, so a null reference property in result keeps
                // the form's previous value, while value-type properties are always non-null and
                // always copied.
                if (value != null)
                {
                    property.SetValue(this._inventoryCount, value);
                }
            }
            // Clear then Add keeps the form model's own collection instance instead of taking
            // result's; a null result.InventoryCountDetails makes the foreach throw
            // NullReferenceException after the scalar properties were copied.
            this._inventoryCount.InventoryCountDetails.Clear();
            foreach (InventoryCountDetailsModel detail in result.InventoryCountDetails)
            {
                this._inventoryCount.InventoryCountDetails.Add(detail);
            }
            // Cached in its own field because ValidateBeforeSave checks this field rather than the
            // model.
            this._warehouseId = result.WarehouseId;
        }

        /// <summary>
        /// Runs the checks in a fixed order, warehouse, rows, fiscal year, duplicate products, and
        /// stops at the first failure, showing its message and returning false.
        /// </summary>
        private bool ValidateBeforeSave()
        {
            if (this._warehouseId <= 0L)
            {
                DialogHelper.ShowError(ela.jfo.aIc(), ela.jfo.Fu());
                return false;
            }
            if (this._details.Count == 0)
            {
                DialogHelper.ShowError(ela.jfo.aID(), ela.jfo.Fu());
                return false;
            }
            // Both bounds are inclusive: a DocDate equal to the fiscal year's start or end date
            // passes.
            if (this._inventoryCount.DocDate < Session.Current.FiscalYearStartDate ||
                this._inventoryCount.DocDate > Session.Current.FiscalYearEndDate)
            {
                // The message includes both fiscal year bounds converted by
                // DateTimeHelper.ToPersianDate.
                string fiscalYearMessage = ela.jfo.aId() + DateTimeHelper.ToPersianDate(Session.Current.FiscalYearStartDate) +
                                          ela.jfo.aIE() + DateTimeHelper.ToPersianDate(Session.Current.FiscalYearEndDate) + ela.jfo.aIe();
                CustomMessageBox.Show(fiscalYearMessage, ela.jfo.aIF(), System.Windows.Forms.MessageBoxButtons.OK);
                return false;
            }
            // Rows are grouped by ProductId, and any group with more than one row is a duplicate;
            // for ProductIds 5, 7, 5 the key 5 is found and saving is refused. Only whether any
            // exist is used, not which ones.
            var duplicateProducts = _details
                .GroupBy(d => d.ProductId)
                .Where(g => g.Count() > 1)
                .Select(g => g.Key)
                .ToList();
            if (duplicateProducts.Any())
            {
                DialogHelper.ShowError(ela.jfo.aIf(), ela.jfo.Fu());
                return false;
            }
            return true;
        }

        private void DgInventoryCountDetails_CellValueChanged(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            // The row index is checked against _details before it is used to read the list.
            if (e.RowIndex < 0 || e.RowIndex >= this._details.Count) return;
            if (this._isLoading || this._isUpdatingGrid || this._isReadOnly) return;
            if (e.ColumnIndex < 0 || e.ColumnIndex >= dgInventoryCountDetails.Columns.Count) return;
            System.Windows.Forms.DataGridViewRow row = dgInventoryCountDetails.Rows[e.RowIndex];
            ViewModels.InventoryCountDetailViewModel detail = _details[e.RowIndex];
            string columnName = dgInventoryCountDetails.Columns[e.ColumnIndex].Name;
            if (columnName == ela.jfo.aX())
            {
                // decimal.TryParse uses the current culture; text that does not parse leaves
                // CountedQuantity unchanged and skips the derived cell refresh, but totals are
                // still recalculated below.
                if (row.Cells[ela.jfo.aX()].Value != null && decimal.TryParse(row.Cells[ela.jfo.aX()].Value.ToString(), out decimal countedQty))
                {
                    detail.CountedQuantity = countedQty;
                    // Derived values are read back from the view model's Calculated properties
                    // after CountedQuantity changes and written into their cells.
                    this.UpdateCalculatedCells(row, detail);
                }
            }
            else if (columnName == ela.jfo.aW())
            {
                if (row.Cells[ela.jfo.aW()].Value != null)
                {
                    // A missing cell value falls back to the ela.jfo.Y() string instead of null.
                    detail.Description = ((row.Cells[ela.jfo.aW()]?.Value?.ToString()) ?? ela.jfo.Y());
                }
            }
            // Every change that passes the guards starts RecalculateTotalsAsync through RunSafe,
            // whichever column changed.
            EventHandlerExtensions.RunSafe(this.RecalculateTotalsAsync, ela.jfo.Dd());
        }

        private void UpdateCalculatedCells(System.Windows.Forms.DataGridViewRow row, ViewModels.InventoryCountDetailViewModel detail)
        {
            // DataGridView is null for a row not attached to a grid, and then nothing is written.
            System.Windows.Forms.DataGridView grid = row.DataGridView;
            if (grid == null) return;
            // Each derived cell is written only if its column exists, so a grid missing any of
            // these columns does not throw.
            if (grid.Columns.Contains(ela.jfo.@as())) row.Cells[ela.jfo.@as()].Value = detail.CalculatedQuantity;
            if (grid.Columns.Contains(ela.jfo.aT())) row.Cells[ela.jfo.aT()].Value = detail.CalculatedInputQuantity;
            if (grid.Columns.Contains(ela.jfo.at())) row.Cells[ela.jfo.at()].Value = detail.CalculatedOutputQuantity;
            if (grid.Columns.Contains(ela.jfo.aU())) row.Cells[ela.jfo.aU()].Value = detail.CalculatedInputAmount;
            if (grid.Columns.Contains(ela.jfo.au())) row.Cells[ela.jfo.au()].Value = detail.CalculatedOutputAmount;
        }

        /// <summary>
        /// Acts only when a description cell finishes editing with text that differs from the text
        /// captured in CellBeginEdit; for example "abc" edited back to "abc" starts nothing.
        /// </summary>
        private void DgInventoryCountDetails_CellEndEdit(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= this._details.Count) return;
            if (this._isLoading || this._isUpdatingGrid || this._isReadOnly) return;
            if (e.ColumnIndex < 0 || e.ColumnIndex >= dgInventoryCountDetails.Columns.Count) return;
            System.Windows.Forms.DataGridViewRow row = dgInventoryCountDetails.Rows[e.RowIndex];
            ViewModels.InventoryCountDetailViewModel detail = _details[e.RowIndex];
            if (dgInventoryCountDetails.Columns[e.ColumnIndex].Name != ela.jfo.aW()) return;
            string newDescription = (row.Cells[ela.jfo.aW()]?.Value?.ToString() ?? ela.jfo.Y());
            if (this._descriptionBeforeEdit == newDescription) return;
            detail.Description = newDescription;
            // The view model already holds the new text when UpdateDetailDescriptionAsync starts
            // through RunSafe.
            EventHandlerExtensions.RunSafe(this.UpdateDetailDescriptionAsync, ela.jfo.aIG());
        }

        private void DgInventoryCountDetails_CellBeginEdit(object sender, System.Windows.Forms.DataGridViewCellCancelEventArgs e)
        {
            // Captures the row's description whenever any cell in the row begins editing, not only
            // the description cell.
            if (e.RowIndex >= 0 && e.RowIndex < this._details.Count) this._descriptionBeforeEdit = this._details[e.RowIndex].Description;
        }

        private void DgInventoryCountDetails_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // A right click on an unselected data row makes it the only selected row and moves the
            // current cell there, so context menu actions apply to that row; header clicks
            // (RowIndex -1) and clicks on an already selected row change nothing.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                System.Windows.Forms.DataGridView.HitTestInfo hitTestInfo = dgInventoryCountDetails.HitTest(e.X, e.Y);
                if (hitTestInfo.RowIndex >= 0 && !dgInventoryCountDetails.Rows[hitTestInfo.RowIndex].Selected)
                {
                    dgInventoryCountDetails.ClearSelection();
                    dgInventoryCountDetails.Rows[hitTestInfo.RowIndex].Selected = true;
                    dgInventoryCountDetails.CurrentCell = dgInventoryCountDetails.Rows[hitTestInfo.RowIndex].Cells[0];
                }
            }
        }

        private void BtnRefresh_Click(object sender, System.EventArgs e)
        {
            // RefreshDetailsAsync runs through RunSafe with the ela.jfo.aIg() message text.
            EventHandlerExtensions.RunSafe(this.RefreshDetailsAsync, ela.jfo.aIg());
        }

        private void DgInventoryCountDetails_CellClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            // The lambda passes the click's event arguments to HandleCellClickAsync, which runs
            // through RunSafe.
            EventHandlerExtensions.RunSafe(() => this.HandleCellClickAsync(e), ela.jfo.aIH());
        }
    }
}
