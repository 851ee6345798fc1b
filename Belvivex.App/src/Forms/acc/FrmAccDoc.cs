using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.ImportModule.Helpers;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using QuestPDF.Fluent;
using QuestPDF.Infrastructure;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.acc
{
    /// <summary>
    /// فرم سند حسابداری
    /// </summary>
    public partial class FrmAccDoc : BaseForm
    {
        #region Fields & Properties
        private AppEnums.FormMode _currentMode = AppEnums.FormMode.New;
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly long _documentId;
        private Belvivex.Core.Data.Models.AccDocs? _currentDocument;
        /// <summary>
        /// This is the grid's visible list and holds only lines that match _currentFilter.
        /// _allDetails holds every line. Both lists share the same view-model instances, so an edit
        /// made through one is seen through the other.
        /// </summary>
        private BindingList<AccDocDetailViewModel> _makeAccDocDetails;
        /// <summary>
        /// Save order, SortIndex numbering and the on-screen totals all come from this list, not
        /// from the visible one.
        /// </summary>
        private List<AccDocDetailViewModel> _allDetails = new List<AccDocDetailViewModel>();
        /// <summary>
        /// An empty value means no filter is active. The move buttons refuse to work while it is
        /// non-empty.
        /// </summary>
        private string _currentFilter = string.Empty;
        private CancellationTokenSource _search = new CancellationTokenSource();
        private long? _clickedDetailIdByUser = null;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MaskedTextBox _maskedTextDate;
        private System.Windows.Forms.Button _btnSave;
        private System.Windows.Forms.Button _btnFromExcel;
        private System.Windows.Forms.TextBox _tbDocNumCode;
        private System.Windows.Forms.Label _label1;
        private System.Windows.Forms.Label _lblTotalDebit;
        private System.Windows.Forms.Label _lblTotalCredit;
        private System.Windows.Forms.Button btnDateDialog;
        private System.Windows.Forms.Label _label2;
        private System.Windows.Forms.Label _label3;
        private System.Windows.Forms.TextBox _textBox1;
        private System.Windows.Forms.TextBox _tbDescription;
        private System.Windows.Forms.Label _label4;
        private System.Windows.Forms.Button _btnMoveUp;
        private System.Windows.Forms.Button _btnMoveDown;
        private Belvivex.App.Controls.DataGridViewTotals _dataGridViewDetails;
        private System.Windows.Forms.CheckBox _cbNeedFixing;
        private System.Windows.Forms.Label _label5;
        private Belvivex.App.Controls.BaseToolbar _toolbarDocDetails;
        private System.Windows.Forms.TextBox _tbTotalDifference;
        private System.Windows.Forms.Label _label6;
        private Belvivex.App.Controls.CustomComboBox _comboBoxDocState;
        private System.Windows.Forms.Label _lblDocDebitCreditWarning;
        #endregion

        #region Constructor
        public FrmAccDoc(IDbContextFactory<DBContext> dbContextFactory, AppEnums.FormMode mode = AppEnums.FormMode.New, long documentId = 0)
        {
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            _makeAccDocDetails = new BindingList<AccDocDetailViewModel>();
            _currentMode = mode;
            _documentId = documentId;
            // The loader touches controls, so it must run after InitializeComponent.
            this.RunWithHiddenLoading(InitializeAndLoad);
        }
        #endregion

        #region Methods
        /// <summary>
        /// BindUIEvents runs before any data is loaded. That way, when LoadFormData sets the state
        /// combo's SelectedIndex, the read-only handler fires and applies the View-mode locks.
        /// </summary>
        private async Task InitializeAndLoad()
        {
            PersianDateSyncFusionActive(false);
            this.Text = _documentId == 0 ? AppStrings.AccDocs_Title_Title : AppStrings.AccDocs_TitleEdit_Title;

            DisplayFormControlByPermission();

            await InitDataGridViewAsync();

            LoadingBindingCountryCodeLookup();

            AttachReadSorceToDataGridColumns();

            BindUIEvents();

            await InitializeToolbarAsync();

            // Mode/id pairs that do not agree (Add with an id, or a non-Add mode without one) go
            // to CheckMode. Every other combination goes to LoadFormData.
            if ((_documentId == 0 && _currentMode != AppEnums.FormMode.New) ||
                 (_documentId > 0 && _currentMode == AppEnums.FormMode.New))
            {
                await CheckMode(_currentMode);
            }
            else if (_documentId > 0)
            {
                await LoadDocumentAsync(_documentId);
            }
            else
            {
                // A new document: there is nothing to load (LoadDocumentAsync reports id 0 as not found).
                await LoadDefaultDataAsync();
                DocumentFinancialCalculations();
            }
        }
        /// <summary>
        /// Closes the form when the current user has no matching UsersAccess row with ReadAllowed
        /// set. Otherwise it returns without loading any data. Session.User is assumed to be set.
        /// </summary>
        private async Task CheckMode(AppEnums.FormMode mode)
        {
            using (var context = await _dbContextFactory.CreateDbContextAsync())
            {
                bool editAllowed = await context.UsersAccess
                    .AnyAsync(s => s.UserId == Session.Current.UserId && s.ChartOfAccountId == _documentId && s.ReadAllowed);

                if (!editAllowed)
                {
                    CustomMessageBox.Show(AppStrings.DocForm_MsgNotFound_Message, AppStrings.DocForm_MsgNotFound_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    CloseForm();
                    return;
                }
            }
        }
        private void BindUIEvents()
        {
            this._btnFromExcel.Click += new EventHandler(BtnFromExcel_Click);
            this._btnSave.Click += new EventHandler(BtnSave_Click);
            this.btnDateDialog.Click += new EventHandler(btnDateDialog_Click);

            _dataGridViewDetails.CellDoubleClick += _dataGridViewDetails_CellDoubleClick;
            _dataGridViewDetails.CellEndEdit += _dataGridViewDetails_CellEndEdit;

            this._btnMoveUp.Click += new EventHandler(BtnMoveUp_Click);
            this._btnMoveDown.Click += new EventHandler(BtnMoveDown_Click);
            this._comboBoxDocState.SelectedIndexChanged += _comboBoxDocState_SelectedIndexChanged;
        }
        /// <summary>
        /// If PermissionService is null, every check is false and all permission-gated buttons are
        /// hidden. Both Excel-import buttons depend on the edit permission, not the add permission.
        /// </summary>
        private void DisplayFormControlByPermission()
        {
            bool _pAdd = Belvivex.App.Dtos.Session.PermissionService?.Check(AppPermissions.ACC_DOCUMENTS_ADD) ?? false;
            bool _pDelete = Belvivex.App.Dtos.Session.PermissionService?.Check(AppPermissions.ACC_DOCUMENTS_DELETE) ?? false;
            bool _pEdit = Belvivex.App.Dtos.Session.PermissionService?.Check(AppPermissions.ACC_DOCUMENTS_EDIT) ?? false;
            _toolbarDocDetails.BtnToPDF.Visible = Belvivex.App.Dtos.Session.PermissionService?.Check(AppPermissions.ACC_DOCUMENTS_PRINT) ?? false;
            _toolbarDocDetails.BtnToExcel.Visible = Belvivex.App.Dtos.Session.PermissionService?.Check(AppPermissions.ACC_DOCUMENTS_EXPORT_EXCEL) ?? false;
            _toolbarDocDetails.BtnToChart.Visible = Belvivex.App.Dtos.Session.PermissionService?.Check(AppPermissions.ACC_DOCUMENTS_VIEW_CHART) ?? false;

            _toolbarDocDetails.BtnAdd.Visible = _pAdd;
            _toolbarDocDetails.BtnDelete.Visible = _pDelete;
            _toolbarDocDetails.BtnEdit.Visible = _pEdit;
            _toolbarDocDetails.BtnFromExcel.Visible = _pEdit;
            _btnFromExcel.Visible = _pEdit;

            bool _pDef1 = Belvivex.App.Dtos.Session.PermissionService?.Check(AppPermissions.ACC_DOCUMENTS_DEF1) ?? false;
            bool _pDef2 = Belvivex.App.Dtos.Session.PermissionService?.Check(AppPermissions.ACC_DOCUMENTS_DEF2) ?? false;
            bool _pDef3 = Belvivex.App.Dtos.Session.PermissionService?.Check(AppPermissions.ACC_DOCUMENTS_DEF3) ?? false;
            _toolbarDocDetails.BtnCustom2.Visible = _pDef1;
            _toolbarDocDetails.BtnCustom3.Visible = _pDef2;
            _toolbarDocDetails.BtnCustom4.Visible = _pDef3;
        }

        /// <summary>
        /// Enabled states are derived from _currentMode, not from the chosen index, and run only
        /// when the index actually changes. In View mode this hides the custom buttons regardless
        /// of permission, and nothing here shows them again.
        /// </summary>
        private void _comboBoxDocState_SelectedIndexChanged(object? sender, EventArgs e)
        {
            bool readOnlyMode = (_currentMode == AppEnums.FormMode.View);

            _comboBoxDocState.Enabled = !readOnlyMode;
            _btnMoveUp.Enabled = !readOnlyMode;
            _btnMoveDown.Enabled = !readOnlyMode;
            _cbNeedFixing.Visible = readOnlyMode;
            _cbNeedFixing.Enabled = false;
            _tbDocNumCode.ReadOnly = readOnlyMode;
            _tbDescription.ReadOnly = readOnlyMode;
            btnDateDialog.Enabled = !readOnlyMode;
            _maskedTextDate.ReadOnly = readOnlyMode;
            _btnSave.Text = readOnlyMode ? AppStrings.Buttons_ViewState_Text : AppStrings.Buttons_SaveDoc_Text;

            if (readOnlyMode)
            {
                _toolbarDocDetails.BtnAdd.Enabled = false;
                _toolbarDocDetails.BtnEdit.Enabled = false;
                _toolbarDocDetails.BtnDelete.Enabled = false;
                _toolbarDocDetails.BtnFromExcel.Enabled = false;
                _btnFromExcel.Enabled = false;
                _toolbarDocDetails.BtnCustom2.Visible = false;
                _toolbarDocDetails.BtnCustom3.Visible = false;
                _toolbarDocDetails.BtnCustom4.Visible = false;
            }
        }

        private Task InitDataGridViewAsync()
        {
            Belvivex.App.Utilities.Helpers.DataGridViewThreeDigitFormatter.EnableThreeDigitGrouping(_dataGridViewDetails, "Debit");
            Belvivex.App.Utilities.Helpers.DataGridViewThreeDigitFormatter.EnableThreeDigitGrouping(_dataGridViewDetails, "Credit");

            _dataGridViewDetails.Columns.Clear();
            // ColumnsToSum takes DataPropertyName values, not column names.
            _dataGridViewDetails.ColumnsToSum.Clear();

            _dataGridViewDetails.ShowTotals = true;
            _dataGridViewDetails.ColumnsToSum.Add(AppStrings.AccDocs_ColUiDebit_DataPropertyName);
            _dataGridViewDetails.ColumnsToSum.Add(AppStrings.AccDocs_ColUiCredit_DataPropertyName);

            _dataGridViewDetails.AutoGenerateColumns = false;
            // With no placeholder row, every grid row comes from the bound list.
            _dataGridViewDetails.AllowUserToAddRows = false;
            _dataGridViewDetails.ReadOnly = false;
            _dataGridViewDetails.MultiSelect = true;
            _dataGridViewDetails.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // Only Debit, Credit and Description are editable. CellEndEdit handles exactly these
            // three column names.
            DataGridViewColumn[] _columns = new DataGridViewColumn[]
            {
            new DataGridViewTextBoxColumn {Name = AppStrings.AccDocs_ColId_Name, DataPropertyName = AppStrings.AccDocs_ColId_DataPropertyName, HeaderText = AppStrings.AccDocs_ColId_HeaderText, Width = 50, ReadOnly = true },
            new DataGridViewTextBoxColumn {Name = AppStrings.AccDocs_ColUiChartAccountName_Name, DataPropertyName = AppStrings.AccDocs_ColUiChartAccountName_DataPropertyName, HeaderText = AppStrings.AccDocs_ColUiChartAccountName_HeaderText, Width = 150, ReadOnly = true },
            new DataGridViewTextBoxColumn {Name = AppStrings.AccDocs_ColUiGeneralAccountName_Name, DataPropertyName = AppStrings.AccDocs_ColUiGeneralAccountName_DataPropertyName, HeaderText = AppStrings.AccDocs_ColUiGeneralAccountName_HeaderText, Width = 200, ReadOnly = true },
            new DataGridViewTextBoxColumn {Name = AppStrings.AccDocs_ColUiDepartmentAccountName_Name, DataPropertyName = AppStrings.AccDocs_ColUiDepartmentAccountName_DataPropertyName, HeaderText = AppStrings.AccDocs_ColUiDepartmentAccountName_HeaderText, Width = 100, ReadOnly = true },
            new DataGridViewTextBoxColumn {Name = AppStrings.AccDocs_ColUiProjectAccountName_Name, DataPropertyName = AppStrings.AccDocs_ColUiProjectAccountName_DataPropertyName, HeaderText = AppStrings.AccDocs_ColUiProjectAccountName_HeaderText, Width = 100, ReadOnly = true },
            new DataGridViewTextBoxColumn {Name = AppStrings.AccDocs_ColUiDebit_Name, DataPropertyName = AppStrings.AccDocs_ColUiDebit_DataPropertyName, HeaderText = AppStrings.AccDocs_ColUiDebit_HeaderText, Width = 120, ReadOnly = false,DefaultCellStyle = new DataGridViewCellStyle { Format= AppStrings.AccDocs_ColUiDebitCredit_DefaultFormat, Alignment = DataGridViewContentAlignment.MiddleLeft }},
            new DataGridViewTextBoxColumn {Name = AppStrings.AccDocs_ColUiCredit_Name, DataPropertyName = AppStrings.AccDocs_ColUiCredit_DataPropertyName, HeaderText = AppStrings.AccDocs_ColUiCredit_HeaderText, Width = 120, ReadOnly = false, DefaultCellStyle = new DataGridViewCellStyle { Format= AppStrings.AccDocs_ColUiDebitCredit_DefaultFormat, Alignment = DataGridViewContentAlignment.MiddleLeft } },
            new DataGridViewTextBoxColumn {Name = AppStrings.AccDocs_ColDescription_Name, DataPropertyName = AppStrings.AccDocs_ColDescription_DataPropertyName, HeaderText = AppStrings.AccDocs_ColDescription_HeaderText, Width = 230, ReadOnly = false }

            };
            _dataGridViewDetails.Columns.AddRange(_columns);
            return Task.CompletedTask;
        }
#if DUPLICATE_MEMBER // taken out: LoadFormData is the same job as LoadDocumentAsync (FrmAccDoc.LoadDocumentAndTemplate.cs, kept), written against AccDocs members the model does not have (Date, Code, Details, NeedFixingDoc)
        /// <summary>
        /// A document with this id must exist; FirstAsync throws InvalidOperationException
        /// otherwise.
        /// </summary>
        private async Task LoadFormData(long documentId)
        {
            using (var context = await _dbContextFactory.CreateDbContextAsync())
            {
                _currentDocument = await context.AccDocs
                   .Where(t => t.Id == documentId)
                   .Include(p => p.Details)

                   .FirstAsync();

                // The combo's item order must match AccDocState's numeric values, because the enum
                // is cast straight to an index.
                _comboBoxDocState.SelectedIndex = (int)(_currentDocument.NeedFixingDoc ? AppEnums.AccDocState.تایید_نشده : AppEnums.AccDocState.تایید_شده_کامل);
                _cbNeedFixing.Checked = _currentDocument.NeedFixingDoc;

                _maskedTextDate.Text = _currentDocument.Date;
                _tbDocNumCode.Text = _currentDocument.Code;
                _tbDescription.Text = _currentDocument.Description;

                // Lines are read in SortIndex order so the grid shows them in their saved
                // sequence.
                foreach (var detail in _currentDocument.Details.OrderBy(d => d.SortIndex))
                {
                    string txtDescription = detail.Description;
                    // A line with no description falls back to its chart account's description.
                    // This costs one service call per such line.
                    if (string.IsNullOrEmpty(txtDescription) && detail.ChartOfAccountId > 0)
                    {
                        var _MainAccountDescription = new Belvivex.App.Services.Implementations.ChartOfAccountService(_dbContextFactory);
                        var mainAccResult = await _MainAccountDescription.GetChartOfAccountByIdAsync(detail.ChartOfAccountId.Value);
                        if (mainAccResult.Success && mainAccResult.Data != null)
                        {
                            txtDescription = mainAccResult.Data.Description;
                        }
                    }

                    var viewModel = new AccDocDetailViewModel
                    {
                        Id = detail.Id,
                        ChartOfAccountId = detail.ChartOfAccountId,
                        ChartOfAccountName = GetAccountName(detail.ChartOfAccountId),
                        FloatAccountId = detail.FloatAccountId,
                        FloatAccountName = detail.FloatAccountId.HasValue ? GetAccountName(detail.FloatAccountId.Value) : AppStrings.Text_Empty_Placeholder,
                        DepartmentAccountId = detail.DepartmentAccountId,
                        DepartmentAccountName = detail.DepartmentAccountId.HasValue ? GetAccountName(detail.DepartmentAccountId.Value) : AppStrings.Text_Empty_Placeholder,
                        ProjectAccountId = detail.ProjectAccountId,
                        ProjectAccountName = detail.ProjectAccountId.HasValue ? GetAccountName(detail.ProjectAccountId.Value) : AppStrings.Text_Empty_Placeholder,
                        Debit = detail.Debit,
                        Credit = detail.Credit,
                        Description = txtDescription,
                        SortIndex = detail.SortIndex,
                        OriginalDetail = detail
                    };
                    // The same instance goes into both lists so that later edits reach both.
                    _makeAccDocDetails.Add(viewModel);
                    _allDetails.Add(viewModel);
                }
            }
        }

#endif
        #endregion

        // ---------------------------------------------------
        // MARK: Filters
        #region Filters
        private bool IsAttributeContainFilterText(AccDocDetailViewModel detail, string filterText)
        {
            // string.Contains here is ordinal and case-sensitive. Numbers are matched on their
            // plain ToString form without grouping, so a debit of 1500000 matches "500" but not a
            // grouped "1,500,000".
            return (detail.ChartOfAccountName?.Contains(filterText) ?? false)
                || (detail.FloatAccountName?.Contains(filterText) ?? false)
                || (detail.DepartmentAccountName?.Contains(filterText) ?? false)
                || (detail.ProjectAccountName?.Contains(filterText) ?? false)
                || (detail.Description?.Contains(filterText) ?? false)
                || detail.SortIndex.ToString().Contains(filterText)
                || detail.Debit.ToString().Contains(filterText)
                || detail.Credit.ToString().Contains(filterText);
        }
        private void BtnLiveSearch_Click()
        {
            _toolbarDocDetails.TxtLiveSearch.Text = string.Empty;
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(InitComboFilter);
        }
        /// <summary>
        /// A new line always goes into _allDetails but is shown only if it matches the active
        /// filter. Because matching is case-sensitive, a description "Office rent" is hidden under
        /// the filter "Rent".
        /// </summary>
        private void AddToUIAndDataSource(AccDocDetailViewModel detail)
        {
            _allDetails.Add(detail);

            bool shouldFilter = string.IsNullOrEmpty(_currentFilter) ||
                               IsAttributeContainFilterText(detail, _currentFilter);

            if (shouldFilter)
            {
                _makeAccDocDetails.Add(detail);
            }
        }

        /// <summary>
        /// Maps one Excel row to a line. SortIndex comes from the caller's row counter, and Id is
        /// not assigned here.
        /// </summary>
        private AccDocDetailViewModel MakeDocDetailsFromExcel(Dictionary<string, object?> values, int rowsCounter)
        {
            AccDocDetailViewModel detail = new AccDocDetailViewModel
            {
                ChartOfAccountId = ExcelToGridHelper.GetLong(values, AppStrings.DocMake_ExcelColMainAccId_key),
                ChartOfAccountName = ExcelToGridHelper.GetString(values, AppStrings.DocMake_ExcelColMainAccTitle_key, AppStrings.Text_Empty_Placeholder),
                FloatAccountId = ExcelToGridHelper.GetLongNullable(values, AppStrings.DocMake_ExcelColFloatAccId_key),
                FloatAccountName = ExcelToGridHelper.GetString(values, AppStrings.DocMake_ExcelColFloatAccTitle_key, AppStrings.Text_Empty_Placeholder),
                DepartmentAccountId = ExcelToGridHelper.GetLongNullable(values, AppStrings.DocMake_ExcelColDepAccId_key),
                DepartmentAccountName = ExcelToGridHelper.GetString(values, AppStrings.DocMake_ExcelColDepAccTitle_key, AppStrings.Text_Empty_Placeholder),
                ProjectAccountId = ExcelToGridHelper.GetLongNullable(values, AppStrings.DocMake_ExcelColProAccId_key),
                ProjectAccountName = ExcelToGridHelper.GetString(values, AppStrings.DocMake_ExcelColProAccTitle_key, AppStrings.Text_Empty_Placeholder),
                Debit = ExcelToGridHelper.GetDecimal(values, AppStrings.DocMake_ExcelColDebit_key),
                Credit = ExcelToGridHelper.GetDecimal(values, AppStrings.DocMake_ExcelColCredit_key),
                Description = ExcelToGridHelper.GetString(values, AppStrings.DocMake_ExcelColDescription_key, AppStrings.Text_Empty_Placeholder),
                SortIndex = rowsCounter
            };
            // Builds a fresh entity with no Id. CellEndEdit keeps it in step with later grid
            // edits.
            detail.OriginalDetail = new Belvivex.Core.Data.Models.AccDocDetails
            {
                ChartOfAccountId = detail.ChartOfAccountId,
                FloatAccountId = detail.FloatAccountId,
                DepartmentAccountId = detail.DepartmentAccountId,
                ProjectAccountId = detail.ProjectAccountId,
                Debit = detail.Debit,
                Credit = detail.Credit,
                Description = detail.Description,
                SortIndex = detail.SortIndex
            };
            return detail;
        }
        #endregion

        // ---------------------------------------------------
        // MARK: DataGridViewExport
        #region DataGridViewExport
        private void _toolbarDocDetails_BtnPDF_Click(object? sender, EventArgs e)
        {
            try
            {
                // QuestPDF requires a license type to be set before any document is generated.
                QuestPDF.Settings.License = LicenseType.Professional;
                QuestPdfExportHelper.ExportToPdf(_dataGridViewDetails, AppStrings.AccDocs_PDFTitle_Title, true);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, AppStrings.AccDocs_PDF_Error_Log);
                if (!this.IsDisposed)
                {
                    _ = CustomMessageBox.Show(AppStrings.AccDocs_PDF_Error_Message + ex.Message, AppStrings.Error_Generic_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        private void _toolbarDocDetails_BtnExcel_Click(object? sender, EventArgs e)
        {
            try
            {
                // This counts grid rows, so a filter that hides every line also blocks the export.
                if (_dataGridViewDetails.Rows.Count == 0)
                {
                    _ = CustomMessageBox.Show(AppStrings.Validation_NoDataForExport_Message, AppStrings.Validation_Warning_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                string filename = Belvivex.App.Utilities.Helpers.DateTimeHelper
                    .GetCurrentPersianDate()
                    .Replace(AppStrings.Date_PersianDateSeparator_Key, AppStrings.Date_LatinDateSeparator_Key)
                    .Trim() + AppStrings.AccDocs_ExcelTitle_Title;

                ExcelExportHelper.ExportToExcel(_dataGridViewDetails, filename + AppStrings.ExportFormat_Excel_Extension_Key, filename);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, AppStrings.AccDocs_Excel_Error_Log);
                if (!this.IsDisposed)
                {
                    _ = CustomMessageBox.Show(AppStrings.AccDocs_Excel_Error_Message + ex.Message, AppStrings.Error_Generic_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        private void _toolbarDocDetails_BtnChart_Click(object? sender, EventArgs e)
        {
            try
            {
                if (_dataGridViewDetails.Rows.Count == 0 || _dataGridViewDetails.Rows[0].IsNewRow)
                {
                    _ = CustomMessageBox.Show(AppStrings.Validation_NoDataForChart_Message, AppStrings.Validation_Warning_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                ShowChart();
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, AppStrings.AccDocs_Chart_Error_Log);
                if (!this.IsDisposed)
                {
                    _ = CustomMessageBox.Show(AppStrings.AccDocs_Chart_Error_Message + ex.Message, AppStrings.Error_Generic_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        private void ShowChart()
        {
            // The chart opens non-modal and owned by this form.
            var chartForm = new Belvivex.App.Forms.Common.ChartForm(_dataGridViewDetails);
            chartForm.Show(this);
        }
        #endregion

        // ---------------------------------------------------
        // MARK: BtnDate_DateDialog
        #region BtnDate_DateDialog
        private void btnDateDialog_Click(object? sender, EventArgs e)
        {
            // The callback is empty, so nothing else on the form reacts to a picked date.
            FrmPersianDatePicker.ShowDatePicker(
            _maskedTextDate,
            new Action<string>(selectedDate =>
            {
            }),
            this,
            belowControl: true,
            padding: 10,
            initialDate: _maskedTextDate.Text);
        }

        #endregion


        // ---------------------------------------------------
        // MARK: ManageDetails
        #region ManageDetails

        private void BtnMoveUp_Click(object? sender, EventArgs e)
        {
            if (_dataGridViewDetails.SelectedRows.Count == 0)
            {
                return;
            }
            // With a filter active, the grid's row index no longer matches positions in
            // _allDetails, so moving is refused instead of reordering the wrong neighbours.
            if (!string.IsNullOrEmpty(_currentFilter))
            {
                _ = CustomMessageBox.Show(AppStrings.AccDocs_MsgCannotMoveFiltered_Message, AppStrings.Validation_Warning_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Only the first selected row is moved, even though MultiSelect allows several rows to
            // be selected.
            int selectedIndex = _dataGridViewDetails.SelectedRows[0].Index;
            if (selectedIndex <= 0)
            {
                return;
            }
            // The grid row index is used directly as a list index. This holds only because no
            // filter is active and AllowUserToAddRows is false, so grid rows map 1:1 onto
            // _makeAccDocDetails.
            var itemToMove = _makeAccDocDetails[selectedIndex];
            _makeAccDocDetails.RemoveAt(selectedIndex);
            _makeAccDocDetails.Insert(selectedIndex - 1, itemToMove);

            // The line is looked up by reference first. The Id lookup is a fallback for a saved
            // line whose instance is not found in _allDetails.
            int allDetailsIndex = _allDetails.IndexOf(itemToMove);
            if (allDetailsIndex < 0 && itemToMove.Id > 0)
            {
                allDetailsIndex = _allDetails.FindIndex(d => d.Id == itemToMove.Id);
            }
            // Index 0 cannot move up, and -1 (not found) is skipped, so _allDetails is left
            // unchanged in either case.
            if (allDetailsIndex > 0)
            {
                _allDetails.RemoveAt(allDetailsIndex);
                _allDetails.Insert(allDetailsIndex - 1, itemToMove);
            }
            UpdateSortIndices();

            _dataGridViewDetails.ClearSelection();
            _dataGridViewDetails.Rows[selectedIndex - 1].Selected = true;
        }

        private void BtnMoveDown_Click(object? sender, EventArgs e)
        {
            if (_dataGridViewDetails.SelectedRows.Count == 0)
            {
                return;
            }
            if (!string.IsNullOrEmpty(_currentFilter))
            {
                _ = CustomMessageBox.Show(AppStrings.AccDocs_MsgCannotMoveFiltered_Message, AppStrings.Validation_Warning_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            int selectedIndex = _dataGridViewDetails.SelectedRows[0].Index;
            if (selectedIndex >= _makeAccDocDetails.Count - 1)
            {
                return;
            }
            var itemToMove = _makeAccDocDetails[selectedIndex];
            _makeAccDocDetails.RemoveAt(selectedIndex);
            _makeAccDocDetails.Insert(selectedIndex + 1, itemToMove);

            int allDetailsIndex = _allDetails.IndexOf(itemToMove);
            if (allDetailsIndex < 0 && itemToMove.Id > 0)
            {
                allDetailsIndex = _allDetails.FindIndex(d => d.Id == itemToMove.Id);
            }
            // Both bounds keep a line that is already last, or that was not found, where it is.
            if (allDetailsIndex >= 0 && allDetailsIndex < _allDetails.Count - 1)
            {
                _allDetails.RemoveAt(allDetailsIndex);
                _allDetails.Insert(allDetailsIndex + 1, itemToMove);
            }
            UpdateSortIndices();

            _dataGridViewDetails.ClearSelection();
            _dataGridViewDetails.Rows[selectedIndex + 1].Selected = true;
        }

        #endregion

        // ---------------------------------------------------
        // MARK: DataGridView Events
        #region DataGridView Events                  
#if DUPLICATE_MEMBER // taken out: the same job as CreateDetailViewModelAsync (FrmAccDoc.ToolbarAndDetailView.cs, kept), which looks each account up in its own table
        private async Task<AccDocDetailViewModel?> CreateDetailViewModel(Belvivex.Core.Data.Models.AccDocDetails detail)
        {
            // Unlike LoadFormData, this resolves names through GetFullAccountName.
            using (var context = await _dbContextFactory.CreateDbContextAsync())
            {
                string chartAccountName = await GetFullAccountName(detail.ChartOfAccountId);
                string generalAccountName = detail.FloatAccountId.HasValue ? await GetFullAccountName(detail.FloatAccountId.Value) : AppStrings.Text_Empty_Placeholder;
                string depAccountName = detail.DepartmentAccountId.HasValue ? await GetFullAccountName(detail.DepartmentAccountId.Value) : AppStrings.Text_Empty_Placeholder;
                string projectAccountName = detail.ProjectAccountId.HasValue ? await GetFullAccountName(detail.ProjectAccountId.Value) : AppStrings.Text_Empty_Placeholder;

                return new AccDocDetailViewModel
                {
                    Id = detail.Id,
                    ChartOfAccountId = detail.ChartOfAccountId,
                    ChartOfAccountName = chartAccountName,
                    FloatAccountId = detail.FloatAccountId,
                    FloatAccountName = generalAccountName,
                    DepartmentAccountId = detail.DepartmentAccountId,
                    DepartmentAccountName = depAccountName,
                    ProjectAccountId = detail.ProjectAccountId,
                    ProjectAccountName = projectAccountName,
                    Debit = detail.Debit,
                    Credit = detail.Credit,
                    Description = detail.Description,
                    SortIndex = detail.SortIndex,
                    OriginalDetail = detail
                };
            }
        }

#endif
        /// <summary>
        /// Edits are ignored in View mode, for header or out-of-range rows, and for any column
        /// other than Debit, Credit and Description.
        /// </summary>
        private void _dataGridViewDetails_CellEndEdit(System.Object? sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            if (_currentMode == AppEnums.FormMode.View)
            {
                return;
            }
            if (e.RowIndex is < 0 || e.RowIndex >= _makeAccDocDetails.Count)
            {
                return;
            }

            if (e.ColumnIndex is < 0)
            {
                return;
            }

            DataGridViewColumn currentColumn = _dataGridViewDetails.Columns[e.ColumnIndex];

            AccDocDetailViewModel currentDetails = _makeAccDocDetails[e.RowIndex];

            if (currentColumn.Name == AppStrings.AccDocs_ColUiDebit_Name)
            {
                decimal newDebit = ParseDecimalFromString(
                    _dataGridViewDetails.Rows[e.RowIndex].Cells[e.ColumnIndex].Value?.ToString() ?? AppStrings.Text_Empty_Placeholder
                    );

                // A positive debit clears the credit so the line carries only one side. Zero or a
                // negative value leaves the credit as it is. For example, a line with credit 200
                // that gets debit 500 becomes 500/0, but the same line given debit 0 stays 0/200.
                currentDetails.Debit = newDebit;
                if (newDebit > decimal.Zero)
                {
                    currentDetails.Credit = decimal.Zero;
                }

                // Copies the amounts onto the entity the line holds, so that entity matches what
                // the grid shows.
                currentDetails.OriginalDetail.Debit = currentDetails.Debit;
                currentDetails.OriginalDetail.Credit = currentDetails.Credit;
            }
            else
            if (currentColumn.Name == AppStrings.AccDocs_ColUiCredit_Name)
            {
                decimal newCredit = ParseDecimalFromString(
                    _dataGridViewDetails.Rows[e.RowIndex].Cells[e.ColumnIndex].Value?.ToString() ?? AppStrings.Text_Empty_Placeholder
                    );

                // This mirrors the debit rule: only a positive credit clears the debit.
                currentDetails.Credit = newCredit;
                if (newCredit > decimal.Zero)
                {
                    currentDetails.Debit = decimal.Zero;
                }

                currentDetails.OriginalDetail.Debit = currentDetails.Debit;
                currentDetails.OriginalDetail.Credit = currentDetails.Credit;
            }
            else
            if (currentColumn.Name == AppStrings.AccDocs_ColDescription_Name)
            {
                currentDetails.Description = _dataGridViewDetails.Rows[e.RowIndex].Cells[e.ColumnIndex].Value?.ToString() ?? AppStrings.Text_Empty_Placeholder;
                currentDetails.OriginalDetail.Description = currentDetails.Description;
            }
            else
            {
                return;
            }

            var index = _allDetails.IndexOf(currentDetails);
            if (index is >= 0)
            {
                _allDetails[index] = currentDetails;
            }

            // The opposite cell may have been changed through the model rather than the grid, so
            // the row is repainted to show it.
            _dataGridViewDetails.InvalidateRow(e.RowIndex);

            // Totals are recomputed over _allDetails, so filtered-out lines still count toward
            // what is displayed.
            DocumentFinancialCalculations();
        }
        #endregion


        // ---------------------------------------------------
        // MARK: FinancialCalculations
        #region FinancialCalculations
        private decimal ParseDecimalFromString(string? input)
        {
            // Blank or whitespace input becomes 0.
            if (string.IsNullOrWhiteSpace(input))
            {
                return 0M;
            }

            input = input.Replace(AppStrings.Char_ThousandsSeparator_Key, AppStrings.Text_Empty_Placeholder).Replace(AppStrings.AccDocs_ParseCleanUp_Char, AppStrings.Text_Empty_Placeholder)
                                 .Trim();

            // TryParse uses the current culture. Text that still fails after the clean-up, such as
            // "abc", silently becomes 0 rather than raising an error.
            if (!decimal.TryParse(input, out decimal result))
            {
                return 0M;
            }
            return result;
        }
        /// <summary>
        /// Recomputes the totals and the balance state over every line, including hidden ones.
        /// </summary>
        private void DocumentFinancialCalculations()
        {
            decimal totalDebit = _allDetails.Sum(d => d.Debit);
            decimal totalCredit = _allDetails.Sum(d => d.Credit);
            decimal totalDifference = totalDebit - totalCredit;
            decimal totalAbsDifference = Math.Abs(totalDifference);

            _lblTotalDebit.Text = totalDebit.ToString(AppStrings.AccDocs_ColUiDebitCredit_DefaultFormat);
            _lblTotalCredit.Text = totalCredit.ToString(AppStrings.AccDocs_ColUiDebitCredit_DefaultFormat);
            _tbTotalDifference.Text = totalAbsDifference.ToString(AppStrings.AccDocs_ColUiDebitCredit_DefaultFormat);

            // The document counts as balanced only when the absolute difference is strictly below
            // 0.01. For example, 1,000.00 against 999.995 is balanced, but 1,000.00 against 999.99
            // is not.
            const decimal tolerance = 0.01M;
            bool isBalanced = totalAbsDifference < tolerance;

            _lblTotalDebit.BackColor = isBalanced ? Belvivex.App.Dtos.Session.CurrentTheme.ControlBackgroundColor : Belvivex.App.Dtos.Session.CurrentTheme.WarningBackColor;
            _lblTotalCredit.BackColor = isBalanced ? Belvivex.App.Dtos.Session.CurrentTheme.ControlBackgroundColor : Belvivex.App.Dtos.Session.CurrentTheme.WarningBackColor;
            _tbTotalDifference.BackColor = isBalanced ? Belvivex.App.Dtos.Session.CurrentTheme.ControlBackgroundColor : Belvivex.App.Dtos.Session.CurrentTheme.WarningBackColor;

            if (isBalanced)
            {
                _lblDocDebitCreditWarning.Text = AppStrings.AccDocs_StatusBalanced_Text;
            }
            else
            {
                // The sign of the unsigned difference decides which side the warning names:
                // positive means debit is greater.
                if (totalDifference > decimal.Zero)
                {
                    _lblDocDebitCreditWarning.Text = AppStrings.AccDocs_StatusDebitGreater_Text;
                }
                else
                {
                    _lblDocDebitCreditWarning.Text = AppStrings.AccDocs_StatusCreditGreater_Text;
                }
            }
        }
        #endregion


        // MARK: Save
        // ---------------------------------------------------
#if DUPLICATE_MEMBER // taken out: SaveOperationAsync/SaveDetaileOperation are the same job as SaveAsync (FrmAccDoc.Save.cs, kept), written against AccDocs members the model does not have
        #region SaveOperations
        private async Task<bool> SaveOperationAsync()
        {
            try
            {
                // The date must be non-blank and must not contain Char_Slash_String. Each
                // validation message is read from AppMsgTemplates by title, so if that template
                // row is missing the save returns false without showing anything.
                if (string.IsNullOrWhiteSpace(_maskedTextDate.Text) || _maskedTextDate.Text.Contains(AppStrings.Char_Slash_String))
                {
                    using (var context = await _dbContextFactory.CreateDbContextAsync())
                    {
                        var transactionDateTemplate = await context.AppMsgTemplates
                            .FirstOrDefaultAsync(t => t.Title == AppStrings.TemplateTitle_DateRequired_Text);
                        if (transactionDateTemplate != null)
                        {
                            CustomMessageBox.Show(transactionDateTemplate.Description, AppStrings.Validation_Warning_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    return false;
                }

                if (string.IsNullOrWhiteSpace(_tbDocNumCode.Text))
                {
                    using (var context = await _dbContextFactory.CreateDbContextAsync())
                    {
                        var invoiceNumberTemplate = await context.AppMsgTemplates
                            .FirstOrDefaultAsync(t => t.Title == AppStrings.TemplateTitle_DocNumberRequired_Text);
                        if (invoiceNumberTemplate != null)
                        {
                            CustomMessageBox.Show(invoiceNumberTemplate.Description, AppStrings.Validation_Warning_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    return false;
                }

                // This counts every line, including lines hidden by an active filter.
                if (_allDetails.Count == 0)
                {
                    using (var context = await _dbContextFactory.CreateDbContextAsync())
                    {
                        var noDetailsTemplate = await context.AppMsgTemplates
                            .FirstOrDefaultAsync(t => t.Title == AppStrings.TemplateTitle_NoDocDetails_Text);
                        if (noDetailsTemplate != null)
                        {
                            CustomMessageBox.Show(noDetailsTemplate.Description, AppStrings.Validation_MissingInfo_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    return false;
                }

                // These sums cover every line, including lines hidden by an active filter.
                decimal totalDebit = _allDetails.Sum(d => d.Debit);
                decimal totalCredit = _allDetails.Sum(d => d.Credit);
                decimal diff = Math.Abs(totalDebit - totalCredit);

                // Asks for confirmation only when debit and credit differ by more than 0.01 and
                // either the state combo is at index 0 or the loaded document is flagged
                // NeedFixingDoc. For example, debit 1,000 against credit 990 gives a difference of
                // 10 and prompts, while 1,000 against 999.995 saves without asking.
                if (diff > new decimal(0.01) && (this._comboBoxDocState.SelectedIndex == 0 || _currentDocument?.NeedFixingDoc == true))
                {
                    bool allowContinue = await CustomMessageBox.Confirm(
                        AppStrings.AccDocs_ConfirmSaveUnbalanced_Message + totalDebit.ToString(AppStrings.AccDocs_ColUiDebitCredit_DefaultFormat) + AppStrings.AccDocs_CreditLabel_Text + totalCredit.ToString(AppStrings.AccDocs_ColUiDebitCredit_DefaultFormat) + AppStrings.Text_NewlineHash_Marker,
                        AppStrings.Warning_UnbalancedDocument_Title);
                    if (!allowContinue)
                    {
                        return false;
                    }
                }

                // The detail helpers and the final SaveChangesAsync all share this one context.
                using var context2 = await _dbContextFactory.CreateDbContextAsync();

                AccDocs documentToSave;

                if (_currentMode == AppEnums.FormMode.New)
                {
                    documentToSave = new AccDocs();
                    context2.AccDocs.Add(documentToSave);
                    _currentDocument = documentToSave;
                }
                else
                {
                    if (_currentDocument == null || _currentDocument.Id == 0)
                    {
                        CustomMessageBox.Show(AppStrings.AccDocs_MsgSaveNoCurrentDoc_Message, AppStrings.Error_Generic_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    // In edit mode the row is fetched again in context2 so that its changes are
                    // tracked by this context. First throws if the row no longer exists, and the
                    // outer catch reports that as a save failure.
                    documentToSave = context2.AccDocs.First(t => t.Id == _currentDocument.Id);
                }

                documentToSave.Date = _maskedTextDate.Text.Trim();
                documentToSave.Code = _tbDocNumCode.Text.Trim();
                documentToSave.Description = _tbDescription.Text.Trim();

                documentToSave.NeedAccessCheck = true;
                // A document is flagged for fixing only when the combo sits on
                // AccDocState.تایید_نشده.
                documentToSave.NeedFixingDoc = _comboBoxDocState.SelectedIndex == (int)AppEnums.AccDocState.تایید_نشده;
                documentToSave.DocSourceTitle = "";

                documentToSave.TotalDebit = _allDetails.Sum(d => d.Debit);
                documentToSave.TotalCredit = _allDetails.Sum(d => d.Credit);
                documentToSave.BaseTotalDebit = _allDetails.Sum(d => d.Debit);
                documentToSave.BaseTotalCredit = _allDetails.Sum(d => d.Credit);

                // Index 1 stamps the checker's date, time and user, overwriting any earlier stamp
                // on every such save.
                if (_comboBoxDocState.SelectedIndex == 1)
                {
                    documentToSave.CheckDate = DateTimeHelper.GetCurrentPersianDate();
                    documentToSave.CheckTime = DateTimeHelper.GetCurrentFormattedTime();
                    documentToSave.UserCheckerId = Session.User!.Id;
                }

                // Session.FinancialPeriod must be set. A null here throws and is reported by the
                // catch below.
                documentToSave.ChartOfYearId = Session.FinancialPeriod!.Id;

                documentToSave.DocSeriesId = 0;
                documentToSave.DocSeriesCode = AppStrings.Text_Empty_Placeholder;
                documentToSave.DocSeriesTitle = AppStrings.Text_Empty_Placeholder;



                if (documentToSave.Details == null)
                {
                    documentToSave.Details = new System.Collections.Generic.List<Belvivex.Core.Data.Models.AccDocDetails>();
                }

                var updatedDetailIds = new List<long>();
                AccDocDetails? accDocDetail;

                // Lines are renumbered 1..n in _allDetails order on every save, whatever filter is
                // active. For example, three lines get SortIndex 1, 2 and 3.
                int sortIndexCounter = 0;

                foreach (var detailViewModel in _allDetails)
                {
                    sortIndexCounter++;

                    // Lines with a positive Id go through the update helper and are not appended
                    // to Details. Every other line is added as a new detail of this document.
                    if (detailViewModel.Id > 0)
                    {
                        accDocDetail = await Belvivex.Core.Helpers.AccountingHelpers.UpdateDocDetailsAsync(context2, detailViewModel, sortIndexCounter);
                        if (accDocDetail != null)
                        {
                            updatedDetailIds.Add(detailViewModel.Id);
                            detailViewModel.SortIndex = sortIndexCounter;
                        }
                    }
                    else
                    {
                        accDocDetail = await Belvivex.Core.Helpers.AccountingHelpers.AddDocDetailsAsync(context2, detailViewModel, sortIndexCounter);
                        if (accDocDetail != null)
                        {
                            documentToSave.Details.Add(accDocDetail);
                            detailViewModel.SortIndex = sortIndexCounter;
                        }
                    }
                }

                // A single SaveChangesAsync writes the document and its lines together. The view
                // models' SortIndex values are already renumbered before this call, so they stay
                // changed if it throws.
                await context2.SaveChangesAsync();

                // This runs only after the save succeeded, so an exception here reaches the catch
                // with the document already stored.
                await UpdateAccountTrafficStats(context2, documentToSave.Details);

                string notificationMessage = _currentMode == AppEnums.FormMode.New
                        ? string.Format(AppStrings.StatusOpSuccess_DocNew_Text, documentToSave.Code)
                        : string.Format(AppStrings.StatusOpSuccess_DocUpdate_Text, documentToSave.Code);

                await Belvivex.App.Services.Implementations.NotificationService.ShowNotificationAsync(_dbContextFactory,
                notificationMessage,
                AppStrings.NotificationTitle_DocumentSaved_Text,
                AppStrings.Char_CheckMark_String, AppStrings.Char_BlueRightArrow_String
                );

                SetFormToEditMode(documentToSave);

                return true;
            }
            catch (Exception ex)
            {
                // Any failure is logged and shown, and the method returns false. No message is
                // shown once the form is disposed.
                AppLogger.LogError(ex, AppStrings.AccDocs_SaveOperation_Error_Log);
                if (!this.IsDisposed)
                {
                    _ = CustomMessageBox.Show(AppStrings.AccDocs_SaveOperation_Error_Message + ex.Message, AppStrings.Save_Failed_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
        }
        #endregion
        // MARK: DocOperation
        #region DocOperation
        private async Task<bool> SaveDetaileOperation()
        {
            if (_currentDocument == null)
            {
                return await SaveOperationAsync();
            }

            await SaveOperationAsync();

            return true;
        }

        #endregion


#endif
        // MARK: BackToForm
        // ---------------------------------------------------
        #region BackToForm
        private void CloseForm()
        {
            // Guards against closing a disposed form. DialogResult Cancel tells a ShowDialog
            // caller that nothing was accepted.
            if (this.IsDisposed)
            {
                return;
            }
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        #endregion
    }
}
