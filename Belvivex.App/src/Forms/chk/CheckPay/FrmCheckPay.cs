using Belvivex.App.Controls;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Dtos;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Services.chk;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Helpers;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace Belvivex.App.Forms.chk.CheckPay
{
    public partial class FrmCheckPay : BaseForm
    {
        private readonly ICheckPayService _checkPayService;
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly IReportService _reportService;
        private CheckPays? _viewModel;
        private readonly bool _isNewMode;
        private readonly bool _isReadOnly;
        private readonly long _checkPayId;
        private bool _suppressCheckLookup;
        private long _selectedFloatAccountId;
        private long _selectedCompanyBankAccountId;
        private long _selectedCheckBookId;
        private long _selectedCheckPageId;
        private CheckBooks? _selectedCheckBook;
        private System.ComponentModel.IContainer components = null!;
        private BaseToolbar toolbarTop = null!;
        private CustomTabControl CTC = null!;
        private TabPage TBP1 = null!;
        private TabPage TBP2 = null!;
        private Button BTNADD = null!;
        private Button BTNDEL = null!;
        private TabPage TBP3 = null!;
        private TextBox txtiBanCode = null!;
        private TextBox txtCompanyId = null!;
        private TextBox txtBranchId = null!;
        private Label lblBranchId = null!;
        private TextBox txtSourceId = null!;
        private Label lblSourceId = null!;
        private TextBox txtSourceModule = null!;
        private Label lblSourceModule = null!;
        private TextBox txtSourceDoc = null!;
        private Label lblSourceDoc = null!;
        private Label lblBanCode = null!;
        private Label label1 = null!;
        private TextBox txtDepositId = null!;
        private Label lblDepositId = null!;
        private Button BTNSayyad = null!;
        private MaskedTextBox txtDueDate = null!;
        private TextBox txtBankName = null!;
        private TextBox txtAmount = null!;
        private Label label2 = null!;
        private TextBox txtDescription = null!;
        private TextBox txtSayyadNumber = null!;
        private TextBox txtDocReason = null!;
        private Button BTNpay = null!;
        private MaskedTextBox TXTDocDate = null!;
        private TextBox txtbank = null!;
        private TextBox txtFloatAccountName = null!;
        private TextBox txtFloatAccountId = null!;
        private Button btnSelectFloatAccountName = null!;
        private Button btnSelectBankAccount = null!;
        private Button btnSelectCheckBook = null!;
        private Label label3 = null!;
        private Button BTNEdit = null!;
        private Button btnNext = null!;
        private TextBox txtCheckPageNo = null!;
        private Button btnSelectCheckPageNo = null!;
        private TextBox txtCheckBookNo = null!;
        private ToolTip tooltip = null!;
        private Button btndrd = null!;
        private Button BTNREM = null!;
        private Button button1 = null!;
        private Button button2 = null!;
        private Button btnPrevPage = null!;
        private Panel panel1 = null!;
        private DataGridViewTotals GVD = null!;
        private System.Windows.Forms.TextBox? txtDocNo;
        private System.Windows.Forms.Label lblDocNo;

        /// <summary>
        /// Initializes a new instance of the FrmCheckPay form with required services and data context.
        /// </summary>
        /// <param name="dbContextFactory">The database context factory for data access operations.</param>
        /// <param name="checkPayService">The check payment service for business logic operations.</param>
        /// <param name="reportService">The report service for printing and exporting documents.</param>
        /// <param name="checkPayId">The unique identifier of the check payment to load.</param>
        /// <param name="isNew">True if creating a new check payment; false if editing an existing one.</param>
        /// <param name="isReadOnly">True if the form should be in read-only mode; false to allow editing.</param>
        public FrmCheckPay(IDbContextFactory<DBContext> dbContextFactory, ICheckPayService checkPayService, IReportService reportService, long checkPayId, bool isNew = false, bool isReadOnly = false)
        {
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            _checkPayService = checkPayService;
            _reportService = reportService;
            _checkPayId = checkPayId;
            _isNewMode = isNew;
            _isReadOnly = isReadOnly;
            Text = _isNewMode ? GeneratedText.DocumentType_CheckPay : GeneratedText.DocumentType_ChkPay;
            this.RunWithHiddenLoading(async () =>
            {
                SetupInitialData();
            }, Constants.ExceptionMessages.ERROR_LOADING_DATA);
        }

        /// <summary>
        /// Configures read-only mode settings for all form controls and toolbar buttons.
        /// </summary>
        private void SetupReadOnlyMode()
        {
            // These source, branch, company and IBAN boxes are read-only in every mode, including
            // a new editable record.
            txtSourceDoc.ReadOnly = true;
            txtSourceModule.ReadOnly = true;
            txtSourceId.ReadOnly = true;
            txtBranchId.ReadOnly = true;
            txtCompanyId.ReadOnly = true;
            txtiBanCode.ReadOnly = true;
            // An editable existing record leaves the form with Edit, Add and both print buttons
            // disabled and returns early, so the read-only block below never runs for it.
            if (!_isReadOnly)
            {
                if (!_isNewMode)
                {
                    toolbarTop.BtnEdit.Enabled = false;
                    toolbarTop.BtnAdd.Enabled = false;
                    toolbarTop.BtnQuickPrint.Enabled = false;
                    toolbarTop.BtnPrintWithTemplate.Enabled = false;
                    return;
                }
            }
            // An editable new record reaches this point and returns with the toolbar left as the
            // designer set it.
            if (!_isReadOnly)
            {
                return;
            }
            // This must run before the lines below, because it locks every control, and the
            // buttons after it are then switched back on one by one.
            FormHelper.SetControlReadOnlyOrDisabled(this);
            BTNEdit.Visible = false;
            BTNREM.Visible = false;
            toolbarTop.BtnExit.Enabled = true;
            toolbarTop.BtnAdd.Enabled = true;
            toolbarTop.BtnEdit.Enabled = true;
            toolbarTop.BtnQuickPrint.Enabled = true;
            toolbarTop.BtnPrintWithTemplate.Enabled = true;
            // The pay button stays usable even in read-only mode.
            BTNpay.Enabled = true;
        }

        /// <summary>
        /// Applies user-based visibility to the toolbar action buttons (Add/Edit/Save).
        /// </summary>
        private void ApplyActionPermissions()
        {
            bool isInsert = PermissionService.Check(PermissionKeys.ChkPaid.Insert);
            bool isUpdate = PermissionService.Check(PermissionKeys.ChkPaid.Update);

            toolbarTop.BtnAdd.Visible = isInsert;
            toolbarTop.BtnEdit.Visible = isUpdate;
            // Save follows the insert permission for a new record and the update permission for
            // an existing one.
            toolbarTop.BtnSave.Visible = _isNewMode ? isInsert : isUpdate;
        }

        /// <summary>
        /// Click and Leave handler of the buttons and boxes that need no action; performs none.
        /// </summary>
        private void DoNothing(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Copies the form control values into the payment header and sets audit fields.
        /// </summary>
        private void MapFormToViewModel()
        {
            if (_viewModel is null)
                return;

            // The context is opened only to read the server clock and is disposed before the
            // method returns.
            using (var context = _dbContextFactory.CreateDbContext())
            {
                // Audit timestamps come from the database server's clock rather than the local
                // machine, so all clients stamp records on one clock.
                var serverDateTime = DateTimeHelper.GetServerDateTime(context);

                _viewModel.CheckPageId = _selectedCheckPageId;
                _viewModel.FloatAccountId = _selectedFloatAccountId;

                _viewModel.DocDate =
                    DateTimeHelper.ToGregorianDate(TXTDocDate.Text);

                _viewModel.DueDate =
                    DateTimeHelper.ToGregorianDate(txtDueDate.Text);

                // Convert.ToDecimal throws on text that is not a number, so the amount should
                // already have passed the TryParse check in ValidateForm.
                _viewModel.Amount = Convert.ToDecimal(txtAmount.Text);

                _viewModel.SayyadiId = Regex.Replace(txtSayyadNumber.Text, GeneratedText.RegexPatterns_SayyadNumber, GeneratedText.DefaultValues_System_String);

                // The null-conditional keeps a null description or reason as null instead of
                // throwing.
                _viewModel.Description = txtDescription.Text?.Trim();
                _viewModel.DocReason = txtDocReason.Text?.Trim();

                _viewModel.BankName = txtBankName.Text.Trim();
                _viewModel.DocNo = txtDocNo.Text.Trim();
                _viewModel.CompanyId = Current.CompanyId;
                _viewModel.BranchId = Current.BranchId;
                // Every record saved through this form gets CheckTypeId 1, whatever the user
                // entered.
                _viewModel.CheckTypeId = (long)AppEnums.CheckType.Normal;

                // When _suppressCheckLookup is set, the record is stamped as a fresh insert even
                // though the form is not in new mode.
                if (_isNewMode || _suppressCheckLookup)
                {
                    _viewModel.InsertedBy = Current.UserId;
                    _viewModel.InsertServerDateTime = serverDateTime;
                    // The insert path resets the version to 1 instead of incrementing it.
                    _viewModel.UpdateVersion = 1;
                    // Payment lines are either created empty or cleared. Both branches return
                    // before the update audit fields, so an insert never gets UpdatedBy or
                    // UpdateServerDateTime.
                    if (_viewModel.CheckPayDetails == null)
                    {
                        _viewModel.CheckPayDetails = new List<CheckPayDetails>();
                        return;
                    }
                    _viewModel.CheckPayDetails.Clear();
                    return;
                }

                _viewModel.UpdatedBy = Current.UserId;
                _viewModel.UpdateServerDateTime = serverDateTime;
                // Each call adds one to the version. For example, version 3 becomes 4, and calling
                // this method twice before a save would give 5.
                _viewModel.UpdateVersion++;
            }
        }

        /// <summary>
        /// Configures the columns of the payment lines grid.
        /// </summary>
        private void InterestingGrid()
        {
            // Existing columns are removed first, so calling this again does not add the three
            // columns twice.
            GVD.Columns.Clear();
            // With auto generation off, a bound list shows only the columns defined here, even if
            // the DTO has more properties.
            GVD.AutoGenerateColumns = false;
            var columnDefinitions = new[]
            {
                new {
                    Header = GeneratedText.Labels_BookNumber,
                    Property = nameof(CheckPageCheckDTO.BookNumber),
                    Name = GeneratedText.DataGridView_Column_col44,
                    Width = 100,
                    DataType = GeneratedText.DefaultValues_System_String
                },
                new {
                    Header = GeneratedText.Labels_CheckNumber,
                    Property = nameof(CheckPageCheckDTO.CheckNumber),
                    Name = GeneratedText.DataGridView_Column_col45,
                    Width = 150,
                    DataType = GeneratedText.DefaultValues_System_String
                },
                new {
                    Header = GeneratedText.Labels_Description,
                    Property = nameof(CheckPageCheckDTO.Description),
                    Name = GeneratedText.DataGridView_Column_col34,
                    Width = 350,
                    DataType = GeneratedText.DefaultValues_System_String
                }
            };

            foreach (var columnDef in columnDefinitions)
            {
                var column = new DataGridViewTextBoxColumn
                {
                    HeaderText = columnDef.Header,
                    DataPropertyName = columnDef.Property,
                    Name = columnDef.Name,
                    Width = columnDef.Width
                };
                if (columnDef.Property == nameof(CheckPageCheckDTO.PageAmount))
                {
                    column.DefaultCellStyle.Format = GeneratedText.FormatStrings_Par;
                    column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                }
                GVD.Columns.Add(column);

            }
        }

        /// <summary>
        /// Validates all form fields and business rules before saving.
        /// </summary>
        /// <returns>True if all validation passes; false if validation fails.</returns>
        private bool ValidateForm()
        {
            // A zero id means nothing is selected, which is the value the clear handlers write.
            if (_selectedFloatAccountId == 0)
            {
                CustomMessageBox.Show(GeneratedText.ValidationMessages_SelectFloatingAccount, GeneratedText.DocumentType_Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if (_selectedCheckPageId == 0)
            {
                CustomMessageBox.Show(GeneratedText.ValidationMessages_SelectCheck, GeneratedText.DocumentType_Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            string todd;
            if (!PersianDateValidator.IsValidPersianDate(TXTDocDate.Text, out todd))
            {
                CustomMessageBox.Show(GeneratedText.ValidationMessages_DocDateInvalid, GeneratedText.DocumentType_Error);
                return false;
            }
            string dateError;
            if (!PersianDateValidator.IsValidPersianDate(txtDueDate.Text, out dateError))
            {
                CustomMessageBox.Show(GeneratedText.ValidationMessages_DueDateInvalid, GeneratedText.ValidationMessages_DateError);
                return false;
            }
            // Zero and negative amounts are rejected along with text that does not parse. TryParse
            // and the later Convert.ToDecimal both use the current culture.
            if (!decimal.TryParse(txtAmount.Text, out decimal amount) || amount <= 0)
            {
                CustomMessageBox.Show(GeneratedText.ValidationMessages_DocAmountInvalid, GeneratedText.DocumentType_Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // This check reads DocDate from the view model, not from TXTDocDate, so it sees the
            // date from the last mapping. With no view model, both lifted comparisons are false
            // and the check passes.
            if (_viewModel?.DocDate < Current.FiscalYearStartDate ||
                _viewModel?.DocDate > Current.FiscalYearEndDate)
            {
                // The message gives the fiscal year bounds converted to Persian dates.
                CustomMessageBox.Show($"{GeneratedText.ValidationMessages_DateOutsideFiscalYear}" +
                    $"{DateTimeHelper.ToPersianDate(Current.FiscalYearStartDate)}{GeneratedText.StringConcat_To_After}{DateTimeHelper.ToPersianDate(Current.FiscalYearEndDate)}{GeneratedText.ValidationMessages_AfterEndPeriod}");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Executes When Button Save Clicked.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The event arguments.</param>
        private void BtnSave_Click(object sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => SavePaymentAsync(false), GeneratedText.ButtonText_BtnSave);
        }

        /// <summary>
        /// Executes When Button Edit Clicked.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The event arguments.</param>
        private void BtnEdit_Click(object sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => EditPaymentAsync(), GeneratedText.ButtonText_BtnEdit);
        }

        /// <summary>
        /// Executes When Button Exit Clicked.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The event arguments.</param>
        private void BtnExit_Click(object sender, EventArgs e)
        {
            // DialogResult is set before Close, so a caller using ShowDialog sees Cancel.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Asks for confirmation and opens a new check payment form in place of this one.
        /// </summary>
        private void New_Click()
        {
            if (!DialogHelper.ShowQuestion(GeneratedText.Material_CreateNewCheckPayment, GeneratedText.Material_BtnDisplayReportYes))
            {
                return;
            }
            // Id 0 with new mode and editable opens a blank payment form, and this form is closed
            // in its place.
            FormFactory.ShowAndClose(FormFactory.CreateCheckPayForm(0, true, false), this);
        }

        /// <summary>
        /// Closes the form.
        /// </summary>
        private void CloseForm()
        {
            Close();
        }

        /// <summary>
        /// Check book selection event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private void BtnSelectCheckBook_Click(object sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => OpenCheckBookSelectionFormAsync(), GeneratedText.Form_FrmCheckBookSelect);
        }

        /// <summary>
        /// Check page selection button click event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private void BtnSelectCheckPage_Click(object sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => OpenCheckPageSelectionFormAsync(sender, e), GeneratedText.Form_FrmCheckPageSelect);
        }

        /// <summary>
        /// Opens the company bank account selection form.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private void BtnSelectBankAccount_Click(object sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => OpenBankAccountSelectionFormAsync(), GeneratedText.Form_FrmBankingAccountSelect);
        }

        /// <summary>
        /// Clears selected company bank account and resets all check selection fields.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private void BtnClearBankAccount_Click(object sender, EventArgs e)
        {
            // The book and page are reset along with the bank account, so no book or page stays
            // selected under a cleared account.
            _selectedCompanyBankAccountId = 0;
            txtBankName.Text = string.Empty;
            txtbank.Text = string.Empty;
            _selectedCheckBook = null;
            _selectedCheckBookId = 0;
            txtCheckBookNo.Text = string.Empty;
            _selectedCheckPageId = 0;
            txtCheckPageNo.Text = string.Empty;

            // The view model is updated at once here because MapFormToViewModel copies only the
            // page and float account ids, not CheckBookId.
            if (_viewModel != null)
            {
                _viewModel.CheckBookId = 0;
                _viewModel.CheckPageId = 0;
                _viewModel.SerialNumber = null;
                _viewModel.BankName = null;
            }
        }

        /// <summary>
        /// Clears selected floating account.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private void BtnClearAccountName_Click(object sender, EventArgs e)
        {
            // Only form state is reset here. The view model's FloatAccountId takes the zero on the
            // next MapFormToViewModel, and ValidateForm rejects zero before that happens.
            _selectedFloatAccountId = 0;
            txtFloatAccountName.Text = string.Empty;
            txtFloatAccountId.Text = string.Empty;
        }

        /// <summary>
        /// Clears selected check page and related fields.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private void BtnClearPageNo_Click(object sender, EventArgs e)
        {
            _selectedCheckPageId = 0;
            txtCheckPageNo.Text = string.Empty;

            if (_viewModel != null)
            {
                _viewModel.CheckPageId = 0;
                _viewModel.SerialNumber = null;
                _viewModel.CheckBookId = 0;
            }
        }

        /// <summary>
        /// Clears selected check book and all dependent check fields.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private void BtnClearBook_Click(object sender, EventArgs e)
        {
            _selectedCheckBookId = 0;
            txtCheckBookNo.Text = string.Empty;
            _selectedCheckBook = null;

            if (_viewModel != null)
            {
                _viewModel.CheckBookId = 0;
                _viewModel.SerialNumber = null;
            }

            // The page is cleared with the book, so a page from the previous book cannot stay
            // selected.
            _selectedCheckPageId = 0;
            txtCheckPageNo.Text = string.Empty;
        }

        /// <summary>
        /// Clears selected check book and check page selection fields.
        /// </summary>
        private void ClearSelectedCheckBook()
        {
            // Unlike BtnClearBook_Click, this resets only form state and leaves the view model's
            // CheckBookId and SerialNumber as they are.
            _selectedCheckBook = null;
            _selectedCheckBookId = 0;
            txtCheckBookNo.Text = string.Empty;
            _selectedCheckPageId = 0;
            txtCheckPageNo.Text = string.Empty;
        }


        /// <summary>
        /// Opens the date picker for the document date.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private void Txtiban_DoubleClick(object sender, EventArgs e)
        {
            // The current text is passed as the initial date, so the picker opens on the date
            // already entered.
            string currentDate = TXTDocDate.Text;
            FrmPersianDatePicker.ShowDatePicker(
                TXTDocDate,
                (date) => _ = this.TxtShamsi_TextChanged(),
                this,
                initialDate: currentDate);
        }

        /// <summary>
        /// Opens the date picker for the due date.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private void txtDueDate_DoubleClick(object sender, EventArgs e)
        {
            string currentDate = txtDueDate.Text;
            FrmPersianDatePicker.ShowDatePicker(
                txtDueDate,
                (date) => _ = this.TxtShamsiDueDate_TextChanged(),
                this,
                initialDate: currentDate);
        }

        /// <summary>
        /// Executes When Button Sayyad Clicked.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The event arguments.</param>
        private void CreateSayyadNumber_Click(object sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => CreateSayyadNumberAsync(), GeneratedText.ToolTip_BtnSayyad);
        }

        /// <summary>
        /// Updates the Sayyad number of the check.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private void LinkUpdateSayyadi_Click(object sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => UpdateSayyadNumberAsync(), GeneratedText.ToolTip_BtnEditSayyadCheck);
        }

        /// <summary>
        /// Shows the linked safe deposit document.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private void LinkDepositDoc_Click(object sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => ViewLinkedSafeDepositDocAsync(), GeneratedText.ToolTip_ViewLinkedSafeDeposit);
        }

        /// <summary>
        /// Disposes form resources.
        /// </summary>
        /// <param name="disposing">True when managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            // components is null only if InitializeComponent never assigned it, so the check
            // guards disposal of a partly built form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
