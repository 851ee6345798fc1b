/*
 * Records a received check: the constructor stores injected services and mode flags, then runs
 * InitializeAsync under a hidden loading indicator. InitializeAsync fetches the next receipt
 * number, applies the mode to the controls, fills dates and description from a related invoice,
 * sets button visibility from permissions, and selects the first allocated invoice if allocations
 * are present. Button handlers pass their async work to EventHandlerExtensions.RunSafe with a
 * caption text. Editing from the read-only view opens a fresh editable instance of this form and
 * closes the current one. That instance gets a settlement flag that locks the amount and issue
 * date.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Services.chk;
using Belvivex.App.Services.ops;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Belvivex.Core.Helpers;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.chk.CheckRec
{
    public partial class FrmCheckRec : Common.BaseForm
    {
        /// <summary>
        /// Starts empty with a non-null detail list; EditCheckRec and
        /// CheckIsUsedInInvoiceSettlement read its Id and status.
        /// </summary>
        private readonly CheckRecs _checkRecs;
        private readonly ICheckRecService _checkRecService;
        private readonly IDbContextFactory<Core.Data.DBContext> _dbContextFactory;
        private readonly IReportService _reportService;
        private readonly ICustomFieldsService _customFieldsService;

        /// <summary>
        /// SetModes checks this flag first, so a new form ignores _isReadOnly and
        /// _isSettlementUsed.
        /// </summary>
        private readonly bool _isNew;
        private readonly bool _isReadOnly;
        private readonly bool _isSettlementUsed;
        private readonly long? _checkRecId;
        /// <summary>
        /// Above zero, this makes SetInvoiceOnFormLoad look up the invoice and, in new mode,
        /// disables IsGroupReceipt.
        /// </summary>
        private long _relatedInvoiceId;

        /// <summary>
        /// Set only by a positive constructor argument; zero or a negative value leaves it at 0.
        /// </summary>
        private long _defaultFloatAccountId;
        /// <summary>
        /// Read from the application settings current when the instance is created.
        /// </summary>
        private long _defaultCashDeskFloatAccountId = AppSettingsHolder.CurrentSettings.DefaultCashDeskFloatAccountId;

        /// <summary>
        /// Never null, because SetAllocations turns null into an empty list; InitializeAsync uses
        /// only its first entry.
        /// </summary>
        private List<InvoiceAllocationDto> _allocations = new();

        private System.ComponentModel.IContainer? _components = null;
        private Button BtnPrint;
        private Button BtnSubmit;
        private MaskedTextBox TxtIssueDate;
        private MaskedTextBox TxtPayDate;
        private TextBox TxtCheckRecNo;
        private TextBox TxtCheckAmount;
        private TextBox TxtCheckSerie;
        private TextBox TxtSayadiNumber;
        private TextBox TxtCheckDescription;
        private Button BtnSearchCash;
        private Label LblCheckRecNo;
        private TextBox TxtRelatedInvoiceNo;
        private TextBox TxtRelatedInvoiceID;
        private Button BtnAutoSearch;
        private Button BtnPrintCheck;
        private TextBox TxtCashCode;
        private Label RelatedInvoice;
        private BaseToolbar ToolBar;
        private TextBox TxtCashName;
        private TextBox TxtReceiverBankCode;
        private TextBox TxtReceiverBankName;
        private Button BtnPayDate;
        private CustomTabControl TabMain;
        private Label LblCheckAmount;
        private Button BtnIssueDate;
        private Button BtnSearchReceiverBank;
        private Button BtnSearchRelatedInvoice;
        private Button BtnSearchCurrentAccount;
        private Label LblPayDate;
        private Button BtnSearchRecGroup;
        private Button BtnNewBank;
        private TextBox TxtCurrentAccountCode;
        private Label LblIssueDate;
        private TextBox TxtCurrentAccountName;
        private TextBox TxtRecGroupCode;
        private TextBox TxtRecGroupName;
        private Label LblCheckSerie;
        private TextBox TxtDelayDays;
        private Label LblSayadiNumber;
        private TextBox TxtBranchName;
        private Label LblDescription;
        private TextBox TxtAccountNumber;
        private Label LblReceiverBank;
        private Label LblCurrentAccount;
        private Label LblRecGroup;
        private TextBox TxtCustomerName;
        private Label LblDelayDays;
        private Button BtnNewAccount;
        private TextBox TxtNationalCode;
        private TableLayoutPanel TlpCustomFields;
        private Panel PnlCustomField1;
        private TextBox TxtCustomField1;
        private Button BtnCustomField1;
        private Panel PnlCustomField2;
        private TextBox TxtCustomField2;
        private Button BtnCustomField2;
        private Panel PnlCustomField3;
        private TextBox TxtCustomField3;
        private Button BtnCustomField3;
        private Button BtnClearRelatedInvoice;
        private TextBox TxtPhoneNumber;
        private GroupBox GrpCustomFields;
        private TextBox TxtBalance;
        private Button BtnCustomerHistory;
        private Button BtnCalcDelayDays;
        private TextBox TxtRemainingAmount;
        private CheckBox IsGroupReceipt;
        private TabPage TabPageCheck;
        private TabPage TabPageCustomFields;
        private TextBox TxtRegisterUser;
        private Button BtnClose;


        /// <summary>
        /// Overwrites any text in the box with the amount formatted by the project's
        /// no-decimal-separator format string.
        /// </summary>
        public void SetCheckAmount(decimal amount)
        {
            this.TxtCheckAmount.Text = amount.ToString(Belvivex.App.Lang.FromToFormats.NoDecimalSeparatorFormat);
        }
        
        /// <summary>
        /// The caller's list is stored by reference, not copied; null becomes an empty list, so the
        /// Any() check in InitializeAsync never sees null.
        /// </summary>
        public void SetAllocations(List<InvoiceAllocationDto> allocations)
        {
            _allocations = allocations ?? new List<InvoiceAllocationDto>();
        }

        public FrmCheckRec(long checkRecId,
            IDbContextFactory<Core.Data.DBContext> dbContextFactory,
            ICheckRecService checkRecService,
            IReportService reportService,
            ICustomFieldsService customFieldsService,
            bool isNew = false,
            bool isReadOnly = false,
            long relatedInvoiceId = 0,
            bool isSettlementUsed = false,
            long defaultFloatAccountId = 0)
        {
            // Controls must exist before the mode flags and the title are applied to them.
            InitializeComponent();

            _dbContextFactory = dbContextFactory;
            _checkRecService = checkRecService;
            _reportService = reportService;
            _customFieldsService = customFieldsService;

            _isNew = isNew;
            _isReadOnly = isReadOnly;
            _checkRecId = checkRecId;
            _relatedInvoiceId = relatedInvoiceId;
            _isSettlementUsed = isSettlementUsed;

            // Guarded so a default argument of 0 cannot overwrite the field.
            if (defaultFloatAccountId > 0)
            {
                _defaultFloatAccountId = defaultFloatAccountId;
            }

            _checkRecs = new CheckRecs() { CheckRecDetails = new List<CheckRecDetails>() };

            // The title depends only on _isNew; read-only and edit modes both get the edit title.
            Text = _isNew ? ProjText.NewCheckRec : ProjText.EditCheckRec;

            // The constructor does not await; InitializeAsync runs inside RunWithHiddenLoading
            // with the loading caption.
            this.RunWithHiddenLoading(async () => await this.InitializeAsync(), ProjText.Loading);
        }
        
        private async Task InitializeAsync()
        {
            // The service fills CheckRecNo during this call, so the call must come before the next
            // line reads it.
            this._checkRecService.GetLastCheckRecRow();
            this.TxtCheckRecNo.Text = this._checkRecService.CheckRecNo;
            
            // Modes are applied before invoice data is loaded, so enabled and read-only states are
            // already set when the fields are filled.
            this.SetModes();

            await this.SetInvoiceOnFormLoad();
            
            // Visibility here is independent of the Enabled states SetModes set; a button can be
            // enabled yet hidden.
            this.SetUserAccessOnFormLoad();
            
            // If a related invoice and allocations are both present, TryGetSelectedInvoice runs
            // twice: first for the related invoice, then for the first allocation.
            if (this._allocations.Any())
            {
                InvoiceAllocationDto invoiceAllocationDto = this._allocations.First();
                
                await this.TryGetSelectedInvoice(invoiceAllocationDto.InvoiceId);
            }
        }

        private void ApplyCustomFields()
        {
            // Passes three panel, button and text box triples, one per custom field slot, to the
            // shared cache helper.
            CustomFieldsCache.ApplyCustomFields(this,
                PnlCustomField1, BtnCustomField1, TxtCustomField1,
                PnlCustomField2, BtnCustomField2, TxtCustomField2,
                PnlCustomField3, BtnCustomField3, TxtCustomField3);
        }
        
        private void SetUserAccessOnFormLoad()
        {
            // A single permission governs check printing, normal printing and editing; deleting
            // needs its own permission.
            this.BtnPrintCheck.Visible = PermissionService.Check(AccessLevelType.IsCheckRecsOps);
            this.BtnPrint.Visible = PermissionService.Check(AccessLevelType.IsCheckRecsOps);
            
            this.ToolBar.BtnEdit.Visible = PermissionService.Check(AccessLevelType.IsCheckRecsOps);
            this.ToolBar.BtnDelete.Visible = PermissionService.Check(AccessLevelType.IsDelCheckRec);
        }
        
        /// <summary>
        /// Precedence is new, then read-only, then settlement. For example, isNew and isReadOnly
        /// both true takes only the new branch and leaves the toolbar untouched. A form that is
        /// neither new nor read-only always gets its edit, delete and print toolbar buttons
        /// disabled, plus the settlement locks when that flag is set.
        /// </summary>
        private void SetModes()
        {
            if (this._isNew)
            {
                this.BtnSearchCash.Enabled = true;
                this.BtnSubmit.Enabled = true;
                this.RelatedInvoice.Enabled = true;

                if (_relatedInvoiceId > 0)
                {
                    this.IsGroupReceipt.Enabled = false;
                }

                return;
            }
            else if (this._isReadOnly)
            {
                // Everything is made read-only or disabled first, then only the toolbar actions
                // and auto search are re-enabled.
                this.SetControlReadOnlyOrDisabled();

                this.ToolBar.BtnEdit.Enabled = true;
                this.ToolBar.BtnDelete.Enabled = true;
                this.ToolBar.BtnQuickPrint.Enabled = true;
                this.ToolBar.BtnPrintWithTemplate.Enabled = true;
                this.ToolBar.BtnExit.Enabled = true;
                this.BtnAutoSearch.Enabled = true;

                return;
            }
            else if (this._isSettlementUsed)
            {
                this.TxtCheckAmount.ReadOnly = true;
                this.TxtIssueDate.ReadOnly = true;
                this.BtnSubmit.Enabled = false;
            }
            
            // Reached only in edit mode, with or without the settlement locks.
            this.ToolBar.BtnEdit.Enabled = false;
            this.ToolBar.BtnDelete.Enabled = false;
            this.ToolBar.BtnQuickPrint.Enabled = false;
            this.ToolBar.BtnPrintWithTemplate.Enabled = false;
        }

        private void LockRelatedInvoiceFields()
        {
            // Without a related invoice, the invoice fields stay editable.
            if (_relatedInvoiceId <= 0)
            {
                return;
            }

            this.TxtRelatedInvoiceID.ReadOnly = true;
            this.TxtRelatedInvoiceNo.ReadOnly = true;
            this.BtnSearchRelatedInvoice.Enabled = false;
        }

        private async Task SetInvoiceOnFormLoad()
        {
            if (_relatedInvoiceId > 0)
            {
                // The context lives until the method ends, which includes the awaited
                // TryGetSelectedInvoice call.
                using var ctx = await _dbContextFactory.CreateDbContextAsync();

                // Only four values are projected. If SettlementDueDate is null, PayDate falls back
                // to DocDate, so issue and pay date then show the same Persian date.
                var entity = await ctx.Invoices
                    .Where(i => i.Id == _relatedInvoiceId)
                    .Select(i => new
                    {
                        i.DocNo,
                        i.TransactionTypeId,
                        CreateDate = i.DocDate.ToPersianDate(),
                        PayDate = i.SettlementDueDate != null
                            ? i.SettlementDueDate.Value.ToPersianDate()
                            : i.DocDate.ToPersianDate()
                    })
                    .FirstOrDefaultAsync();

                // If no invoice has that Id, the fields are left unchanged and no invoice is
                // selected.
                if (entity != null)
                {
                    // The description box is filled with the invoice's DocNo.
                    this.TxtCheckDescription.Text = entity.DocNo;
                    this.TxtPayDate.Text = entity.PayDate;
                    this.TxtIssueDate.Text = entity.CreateDate;

                    await this.TryGetSelectedInvoice(_relatedInvoiceId);
                }
            }
        }

        private void TxtPayDate_Click(object? sender, EventArgs e)
        {
            // The current text is passed as the picker's starting value; the selection goes to
            // OnPayDateSelected.
            string persianDate = TxtPayDate.Text;
            
            FrmPersianDatePicker.ShowDatePicker(
                TxtPayDate,                                          
                OnPayDateSelected,                          
                this,
                true,
                10,
                persianDate);
            
            // Focus returns to the box after ShowDatePicker returns.
            this.TxtPayDate.Focus();
        }

        private void TxtIssueDate_Click(object? sender, EventArgs e)
        {
            // Mirrors the pay date handler, but the result goes to OnIssueDateSelected.
            string persianDate = TxtIssueDate.Text;
            
            FrmPersianDatePicker.ShowDatePicker(
                TxtIssueDate, 
                OnIssueDateSelected, 
                this,
                true,
                10,
                persianDate);
            
            this.TxtIssueDate.Focus();
        }


        private void BtnPayDate_Click(object? sender, EventArgs e)
        {
            // Both date buttons run under RunSafe with the NewInvoice caption.
            EventHandlerExtensions.RunSafe(async () => await this.PayDatePickerClick(), ProjText.NewInvoice);
        }
        
        private void BtnIssueDate_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(async () => await this.IssueDatePickerClick(), ProjText.NewInvoice);
        }

        private void BtnSearchCash_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(async () => await this.SearchCash(), ProjText.Search);
        }

        private void BtnAutoSearch_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(async () => await this.AutoSearch(), ProjText.Search);
        }

        private void BtnSearchReceiverBank_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(async () => await this.SearchReceiverBank(), ProjText.Search);
        }

//==========برای پرینت چک
        private void BtnPrintCheck_Click(object? sender, EventArgs e)
        {
            // Prints the check under RunSafe with the PrintCheck caption; the other handlers below
            // follow the same pattern with their own captions.
            EventHandlerExtensions.RunSafe(async () => await this.PrintCheck(), ProjText.PrintCheck);
        }

        private void BtnSubmit_Click(object? sender, EventArgs e)
        {
           EventHandlerExtensions.RunSafe(async () => await this.SubmitCheck(), ProjText.SubmitCheck);
        }

        private void EditCheckRec()
        {
            // Only a receipt still in Received status can be edited; any other status shows the
            // InvoiceAlreadySettlement message and keeps this form open.
            if (_checkRecs.CheckRecStatusTypeId != (long)Belvivex.Core.Constants.AppEnums.CheckRecStatusEnum.Received)
            {
                CustomMessageBox.Show(ProjText.InvoiceAlreadySettlement);
                return;
            }

            // The database answer decides whether the new editable form gets the settlement locks.
            bool isUsedInSettlement = CheckIsUsedInInvoiceSettlement();

            if (isUsedInSettlement)
            {
                // isNew is false and relatedInvoiceId is 0, so the new form opens in edit mode
                // with amount, issue date and submit locked by SetModes.
                FrmCheckRec frm = FormFactory.CreateCheckRecForm(_checkRecs.Id, false, relatedInvoiceId: 0, isSettlementUsed: true);
                frm.Show();
            }
            else
            {
                // Uses the factory's defaults for this receipt Id.
                FrmCheckRec frm = FormFactory.CreateCheckRecForm(_checkRecs.Id);
                frm.Show();
            }
            
            // This form closes only after the replacement form is shown.
            this.Close();
        }

        private bool CheckIsUsedInInvoiceSettlement()
        {
            using var ctx = _dbContextFactory.CreateDbContext();
            // Synchronous query; it matches settlements whose source type is CheckReceipt and
            // whose SourceId equals this receipt's Id.
            return ctx.InvoiceSettlements.Any(x => x.SourceTypeId == (long)Belvivex.Core.Constants.AppEnums.InvoiceSettlementType.CheckReceipt && x.SourceId == _checkRecs.Id);
        }

        private void btnDelete_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(async () => await this.DeleteCheckRec(), ProjText.Delete);
        }

        private void BtnQuickPrint_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(async () => await this.QuickPrint(), ProjText.Print);
        }

        private void btnExit_Click(object? sender, EventArgs e)
        {
            // Closes directly, without RunSafe.
            this.Close();
        }
        
        protected override void Dispose(bool disposing)
        {
            // Frees the component container only on explicit disposal, then lets the base form
            // release its own resources.
            if (disposing && (_components != null)) _components.Dispose();
            base.Dispose(disposing);
        }
    }
}
