/*
 * Drives a cost-payment entry form. The constructor stores the services and the mode, then hands
 * InitializeAsync, and LoadPaymentDocument when a document id is given, to RunWithHiddenLoading.
 * Button handlers pass their async work to EventHandlerExtensions.RunSafe along with an error
 * message. The ids picked in selection steps are kept in the confirmed-id fields, and
 * CreateDocumentFromFormValues combines them with the parsed text boxes into an AccHelperDocs.
 * CalculateTotal keeps the bill-sum box equal to the net amount plus tax. The _isChanged flag
 * makes both Cancel and closing ask before unsaved edits are lost, except in View mode.
 */
using System.ComponentModel;
using Belvivex.App.Services.acc;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using Belvivex.App.Forms.Common;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.acc
{
    public partial class FrmCostHelper : BaseForm
    {
        // Services
        private readonly IAccountingHelperService _service;
        private readonly IDbContextFactory<Belvivex.Core.Data.DBContext> _dbContextFactory;
        /// <summary>
        /// Starts as New and is overwritten by the constructor. View mode makes inputs read-only,
        /// hides the selection buttons and turns off the unsaved-changes prompt.
        /// </summary>
        private AppEnums.FormMode _currentFormMode = AppEnums.FormMode.New;
        
        // Form State
        private AccHelperDocs? _currentDocument = null;
        /// <summary>
        /// A value of 0 means nothing confirmed. CreateDocumentFromFormValues copies the doc type
        /// id as it is, even when it is 0.
        /// </summary>
        private long _confirmedDocTypeId = 0;
        /// <summary>
        /// The department and project ids become null in the built document when they are 0, and so
        /// do their matching IsDebit flags.
        /// </summary>
        private long _confirmedDepartmentId = 0;
        private long _confirmedProjectId = 0;
        /// <summary>
        /// When true outside View mode, BtnCancel_Click and OnFormClosing ask for confirmation
        /// before the form closes.
        /// </summary>
        private bool _isChanged = false;
        /// <summary>
        /// Fallback expense account, used only when no entry in _expenseAccounts has an
        /// ExpenseAccountId above 0.
        /// </summary>
        private long _costHelperExpenseAccountId = 0;
        /// <summary>
        /// Defaults to true. These two flags reach the document only when the matching department
        /// or project id is above 0.
        /// </summary>
        private bool _confirmedDepartmentDebitOnCredit = true;
        private bool _confirmedProjectDebitOnCredit = true;
        /// <summary>
        /// Copied unchanged to VatFloatAccountId, so null means the document carries no VAT
        /// account.
        /// </summary>
        private long? _selectedVatAccountId = null;

        /// <summary>
        /// The first entry with a positive FloatAccountId supplies the creditor float account, and
        /// the first with a positive ExpenseAccountId supplies the expense account. These may be
        /// two different entries.
        /// </summary>
        private List<AccountingHelperViewModel> _expenseAccounts = new();
        private BindingList<AccDocConfigs> _docConfigs = new BindingList<AccDocConfigs>();

        // Controls
        private IContainer? components = null;
        private TextBox txtDepartmentIdSelected;
        private Button btnExportToExcelFile;
        private Label lblDocNo;
        private TextBox txtDocNo;
        private Label lblNetTotal;
        private TextBox txtNetTotal;
        private Button btnCancel;
        private Button btnDocNo;
        private Label lblDescription;
        private TextBox txtDescription;
        private Button btcChangeDocDate;
        private MaskedTextBox txtDocDate;
        private TextBox txtMoreExplanations;
        private Button btnSelectProject;
        private Button btnClear;
        private Button btnDepartmentTitle;
        private TextBox txtProjectTitle;
        private Button btnSelectDocType;
        private TextBox txtFloatAccountTitle;
        private TextBox txtFloatAccountIdSelected;
        private TextBox txtDocTypeIdSelected;
        private Label lblExpenseDebit;
        private CheckBox chkExpenseDebitOnTotalDoc;
        private CheckBox chkExpenseDebitOnIndividual;
        private CheckBox chkVatAccountDebitOnCost;
        private CheckBox chkVatAccountDebitOnCredit;
        private Panel pnlExpenseLoader;
        private TextBox txtProjectIdSelected;
        private Button btnDeleteCost;
        private TextBox txtDepartmentTitle;
        private TextBox txtTax;
        private Label lblTax;
        private Panel pnlVatAccount;
        private Label lblDocType;
        private TextBox txtDocTypeTitle;
        private Button btnLoadExpense;
        private TextBox txtExpenseTitle;
        private Panel pnlDepartmentDebitOnCredit;
        private TextBox txtBillSum;
        private Label lblBillSum;
        
        public FrmCostHelper(
            IDbContextFactory<Belvivex.Core.Data.DBContext> dbContextFactory,
            IAccountingHelperService service,
            AppEnums.FormMode mode = AppEnums.FormMode.New,
            long documentId = 0)
        {
            // Must run first, because every later step reads or changes the designer-created
            // controls.
            InitializeComponent();
            _service = service;
            _dbContextFactory = dbContextFactory;
            // The mode is set before the async initialization is handed over, so any mode check
            // made during it sees the requested mode.
            _currentFormMode = mode;
            
            this.RunWithHiddenLoading(async () => await InitializeAsync());

            // A documentId of 0 or below leaves the form empty for a new entry.
            if (documentId > 0)
            {
                this.RunWithHiddenLoading(async () => await LoadPaymentDocument(documentId));
            }
        }

        /// <summary>
        /// Sets the starting visibility, read-only state and checkbox defaults. The title boxes are
        /// read-only in every mode, while the other inputs are locked only in View mode.
        /// </summary>
        private void InitializeControls()
        {
            // Initialize UI Components
            ThreeDigitFormatter.EnableThreeDigitGrouping(txtNetTotal);
            // The amount boxes show grouped digits. That is why CalculateTotal and
            // CreateDocumentFromFormValues remove commas before calling decimal.TryParse.
            ThreeDigitFormatter.EnableThreeDigitGrouping(txtTax);
            ThreeDigitFormatter.EnableThreeDigitGrouping(txtBillSum);
            txtDocTypeTitle.ReadOnly = true;
            txtDepartmentTitle.ReadOnly = true;
            txtFloatAccountTitle.ReadOnly = true;
            txtProjectTitle.ReadOnly = true;
            
            // The extra panels and the load and delete buttons start hidden. Nothing in this
            // method shows them again.
            pnlDepartmentDebitOnCredit.Visible = false;
            pnlExpenseLoader.Visible = false;
            pnlVatAccount.Visible = false;
            btnLoadExpense.Visible = false;
            btnDeleteCost.Visible = false;
            
            chkExpenseDebitOnTotalDoc.Checked = true;
            chkExpenseDebitOnIndividual.Checked = false;
            chkVatAccountDebitOnCredit.Checked = true;
            chkVatAccountDebitOnCost.Checked = false;

            // Configure Form Mode
            if (_currentFormMode == AppEnums.FormMode.View)
            {
                txtDocDate.ReadOnly = true;
                txtNetTotal.ReadOnly = true;
                txtDocNo.ReadOnly = true;
                txtDepartmentIdSelected.ReadOnly = true;
                txtDescription.ReadOnly = true;
                txtMoreExplanations.ReadOnly = true;
                txtDepartmentTitle.ReadOnly = true;
                txtTax.ReadOnly = true;
                btnDocNo.Visible = false;
                btnSelectProject.Visible = false;
                // In View mode Cancel is the only way out, so its caption is replaced with the
                // app's preview title.
                btnCancel.Text = GlobalSetting.AppTileForSaveEditPreview();
                
                // Disable lock checkboxes in view mode
                chkExpenseDebitOnTotalDoc.Enabled = false;
                chkExpenseDebitOnIndividual.Enabled = false;
                chkVatAccountDebitOnCredit.Enabled = false;
                chkVatAccountDebitOnCost.Enabled = false;
            }
        }

        /// <summary>
        /// Every += adds another subscriber. Calling this method twice would make each handler run
        /// twice per event.
        /// </summary>
        private void InitializeEventHandlers()
        {
            // Button Events
            btnExportToExcelFile.Click += BtnExportToExcel_Click;
            btnLoadExpense.Click += BtnLoadExpense_Click;            
            btnSelectDocType.Click += BtnSelectDocType_Click;
            btnDepartmentTitle.Click += BtnDepartment_Click;
            btnDeleteCost.Click += BtnDeleteCost_Click;            
            btnDocNo.Click += BtnDocNo_Click;
            btnSelectProject.Click += BtnSelectProject_Click;
            btnCancel.Click += BtnCancel_Click;
            btcChangeDocDate.Click += BtnChangeDocDate_Click;
            btnClear.Click += BtnClear_Click;

            // TextBox Events
            txtDescription.TextChanged += TxtDescription_TextChanged;
            txtMoreExplanations.TextChanged += TxtMoreExplanations_TextChanged;
            txtNetTotal.TextChanged += TxtNetTotal_TextChanged;
            txtTax.TextChanged += TxtTax_TextChanged;
            // Debit/Credit CheckboxExtensions
            chkExpenseDebitOnTotalDoc.CheckedChanged += ChkExpenseDebitOnTotalDoc_CheckedChanged;
            chkExpenseDebitOnIndividual.CheckedChanged += ChkExpenseDebitOnIndividual_CheckedChanged;
            chkVatAccountDebitOnCredit.CheckedChanged += ChkVatAccountDebitOnCredit_CheckedChanged;
            chkVatAccountDebitOnCost.CheckedChanged += ChkVatAccountDebitOnCost_CheckedChanged;
        }

        /// <summary>
        /// Picks the window caption from the mode. Any mode other than New, Edit or View gets the
        /// New caption.
        /// </summary>
        private void SetFormTitle()
        {
            string formText;
            
            switch (_currentFormMode)
            {
                case AppEnums.FormMode.New:
                    formText = AccountLanguage.CostHelper_NewPayment();
                    break;
                case AppEnums.FormMode.Edit:
                    formText = AccountLanguage.CostHelper_EditPayment();
                    break;
                case AppEnums.FormMode.View:
                    formText = AccountLanguage.CostHelper_ViewPayment();
                    break;
                default:
                    formText = AccountLanguage.CostHelper_NewPayment();
                    break;
            }
            
            this.Text = formText;
        }

        private void BtnExportToExcel_Click(object? sender, EventArgs e)
        {
            // RunSafe runs the async export and uses the given message if it fails. The other
            // button handlers below follow the same pattern.
            EventHandlerExtensions.RunSafe(SaveAndExportToExcelAsync, AccountLanguage.CostHelper_ExportingToExcelError());
        }

        private void BtnLoadExpense_Click(object? sender, EventArgs e)
        {
            // The lambda captures sender so that LoadExpensesAsync knows which control raised the
            // click.
            EventHandlerExtensions.RunSafe(async () => await LoadExpensesAsync(sender), "Error loading expense accounts");
        }

        private void BtnDeleteCost_Click(object? sender, EventArgs e)
        {
            // Uses the generic RunSafe overload because DeleteCostAsync returns a bool result.
            EventHandlerExtensions.RunSafe<bool>(DeleteCostAsync, AccountLanguage.CostHelper_ErrorDeletingDocument());
        }

        private void BtnSelectDocType_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(SelectDocTypeAsync, Extensions.AppTrySelectFromList());
        }

        private void BtnDepartment_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(SelectDepartmentAsync, AccountLanguage.CostHelper_ErrorSelectingDepartment());
        }

        private void BtnChangeDocDate_Click(object? sender, EventArgs e)
        {
            // The date cannot be changed in View mode, so the picker is never opened.
            if (_currentFormMode == AppEnums.FormMode.View)
            {
                return;
            }
            
            // The picker starts from the current text of txtDocDate and reports the chosen date
            // through OnDocDateSelected.
            FrmPersianDatePicker.ShowDatePicker(
                txtDocDate,
                OnDocDateSelected,
                this,
                true,
                10,
                txtDocDate.Text
                );         
        }

        private void BtnClear_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(ClearFormAsync, "Error clearing form");
        }

        private void BtnDocNo_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(SuggestDocNoAsync, "Error generating document number");
        }

        private void BtnSelectProject_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(SelectProjectAsync, AccountLanguage.CostHelper_ErrorSelectingProject());
        }
        
        /// <summary>
        /// Builds the document to save from the current form state. Id stays 0 when no document is
        /// loaded, and VatIsDebit is always true.
        /// </summary>
        private AccHelperDocs CreateDocumentFromFormValues()
        {
            var selectedFloatAccountId = _expenseAccounts.FirstOrDefault(x => x.FloatAccountId > 0)?.FloatAccountId;
            var selectedExpenseAccountId = _expenseAccounts.FirstOrDefault(x => x.ExpenseAccountId > 0)?.ExpenseAccountId;
            // Example: if no entry has a positive ExpenseAccountId and _costHelperExpenseAccountId
            // is 42, the document gets 42. If that field is 0 as well, the document gets null.
            if (!selectedExpenseAccountId.HasValue || selectedExpenseAccountId.Value == 0)
            {
                selectedExpenseAccountId = _costHelperExpenseAccountId > 0 ? _costHelperExpenseAccountId : null;
            }

            decimal Amount_Out = 0;
            // Example: the text "1,250,000" becomes 1250000. Text that cannot be parsed leaves
            // Amount_Out at 0, because TryParse sets its out value to 0 when it fails.
            decimal.TryParse(txtNetTotal.Text.Replace(",", ""), out Amount_Out);

            decimal VatAmount_Out = 0;
            // An empty tax box keeps VatAmount at 0 without trying to parse.
            if (!string.IsNullOrEmpty(txtTax.Text))
            {
                decimal.TryParse(txtTax.Text.Replace(",", ""), out VatAmount_Out);
            }
                        
            var doc = new AccHelperDocs
            {
                Id = _currentDocument?.Id ?? 0,
                AccDocTypeId = _confirmedDocTypeId,
                DocNo = txtDocNo.Text,
                DocDate = txtDocDate.Text.ToGregorianDate(),
                Amount = Amount_Out,
                VatAmount = VatAmount_Out,
                FloatAccountCreditorId = selectedFloatAccountId,
                ExpenseAccountId = selectedExpenseAccountId,
                DepartmentAccountId = _confirmedDepartmentId > 0 ? _confirmedDepartmentId : null,
                DepartmentIsDebit = _confirmedDepartmentId > 0 ? _confirmedDepartmentDebitOnCredit : null,
                ProjectAccountId = _confirmedProjectId > 0  ? _confirmedProjectId : null,
                ProjectIsDebit = _confirmedProjectId > 0 ? _confirmedProjectDebitOnCredit : null,
                VatFloatAccountId = _selectedVatAccountId,
                VatIsDebit = true,
                DocReason = txtMoreExplanations.Text,
                Description = txtDescription.Text
            };
            return doc;
        }

        /// <summary>
        /// Gives the form a read-only, view-style look and caption. It does not change
        /// _currentFormMode, so the unsaved-changes check still follows the original mode.
        /// </summary>
        private void DisableAllControls()
        {
            txtDocDate.ReadOnly = true;
            btcChangeDocDate.Enabled = false;
            btnExportToExcelFile.Enabled = false;
            btnDocNo.Enabled = false;
            btnDocNo.Visible = false;
            btnSelectProject.Visible = false;
            btnCancel.Text = GlobalSetting.AppTileForSaveEditPreview();
            this.Text = AccountLanguage.CostHelper_ViewPayment();
        }
        
        private void BtnCancel_Click(object? sender, EventArgs e)
        {
            if (_isChanged && _currentFormMode != AppEnums.FormMode.View)
            {
                if (!DialogHelper.ShowQuestion(AccountLanguage.CostHelper_UnsavedChangesConfirm(), AccountLanguage.Form_Confirmation()))
                    return;
            }
            
            // Clearing the flag before Close stops OnFormClosing from asking the same question a
            // second time.
            _isChanged = false;
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Covers closing by any route, such as the title bar. If the user declines, e.Cancel keeps
        /// the form open and base.OnFormClosing is skipped.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (_isChanged && _currentFormMode != AppEnums.FormMode.View)
            {
                if (!DialogHelper.ShowQuestion(AccountLanguage.CostHelper_UnsavedChangesConfirm(), AccountLanguage.Form_Confirmation()))
                {
                    e.Cancel = true;
                    return;
                }
            }

            base.OnFormClosing(e);
        }

        /// <summary>
        /// Example: a net of "1,000,000" plus a tax of "90,000" gives 1090000, shown with N0 group
        /// separators. An empty or unparseable box counts as 0.
        /// </summary>
        private void CalculateTotal()
        {
            decimal netTotal = 0;
            if (!String.IsNullOrEmpty(txtNetTotal.Text))
            {
                decimal.TryParse(txtNetTotal.Text.Replace(",", ""), out netTotal);
            }

            decimal tax = 0;
            if (!String.IsNullOrEmpty(txtTax.Text))
            {
                decimal.TryParse(txtTax.Text.Replace(",", ""), out tax);
            }
            decimal billAmount = netTotal + tax;
            // A sum of zero or below is shown as "0" and is not formatted.
            string billSumText = billAmount > 0 ? billAmount.ToString("N0") : "0";
            // Assigns the text only when it differs, which avoids a redundant update of
            // txtBillSum.
            if (txtBillSum.Text != billSumText)
            {
                txtBillSum.Text = billSumText;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only during an explicit dispose, not during
            // finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
