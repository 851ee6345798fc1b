/*
 * Runs a dialog that creates, edits or shows an accounting helper voucher: its type, number, date,
 * amount, reason and description, one floating counter-account per side, and an optional cost
 * center and project, each marked debit or credit. The constructor calls InitializeFlowAsync to
 * prepare controls and wire handlers, then calls LoadDataAsync for an existing id. LoadDataAsync
 * calls ApplyDocTypeAsync to rebuild _currentEntries from the type's configs and then fills in the
 * stored accounts. The selector handlers write their choices into _currentEntries and the id and
 * side fields, and every edit raises _userHasChanges for the closing prompt. Saving runs
 * ValidateAsync, then BuildDocument, then the service's SaveDocumentAsync, and then either closes
 * with OK or calls ClearForNewAsync to keep the type and draw a new number.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Services.acc;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Utilities.Ops;          // SerialNumberGenerator
using BelvivexDbContext = Belvivex.Core.Data.DBContext;
using FormMode = Belvivex.Core.Constants.AppEnums.FormMode;
using EntityType = Belvivex.Core.Constants.AppEnums.EntityType;
using TextBox = System.Windows.Forms.TextBox;

namespace Belvivex.App.Forms.acc
{
    public partial class FrmAccHelper : BaseForm
    {
        /// <summary>
        /// The service loads vouchers, configs per voucher type and floating-account candidates,
        /// supplies display names for source fields, and performs the save with the entries and
        /// side flags.
        /// </summary>
        private readonly IAccountingHelperService _service;
        /// <summary>
        /// Each database read opens its own context from this factory and disposes it when the
        /// method ends through await using, so no context is shared between handlers.
        /// </summary>
        private readonly IDbContextFactory<BelvivexDbContext> _dbContextFactory;
        /// <summary>
        /// The constructor sets this. SaveAndCloseAsync switches it to Edit after a successful
        /// save. View makes the selector, date and reason handlers return early and skips the
        /// closing prompt.
        /// </summary>
        private FormMode _mode = FormMode.New;
        /// <summary>
        /// This is null for a new voucher and after ClearForNewAsync. When it is set, BuildDocument
        /// reuses its Id so the save targets the loaded record.
        /// </summary>
        private AccHelperDocs? _document;
        /// <summary>
        /// This stays zero until a voucher type is known. It drives the config lookup, serial
        /// numbering and reason suggestions, and ValidateAsync rejects 0.
        /// </summary>
        private long _accDocTypeId;
        /// <summary>
        /// Zero means no cost center. BuildDocument stores any value of 0 or below as null, and the
        /// project id below follows the same rule.
        /// </summary>
        private long _departmentAccountId;
        private long _projectAccountId;
        /// <summary>
        /// Every text, checkbox and selector handler raises this. It is cleared after a load and
        /// after a successful save-and-close, and BtnReset_Click reads it to decide whether to ask
        /// before closing.
        /// </summary>
        private bool _userHasChanges;
        /// <summary>
        /// These are the side flags for the cost center and the project. The checkbox pairs keep
        /// them in step with the UI, and both are passed to SaveDocumentAsync and also written on
        /// the document.
        /// </summary>
        private bool _departmentIsDebit = true;
        private bool _projectIsDebit = true;
        /// <summary>
        /// This holds one entry per floating-account config of the current voucher type and is
        /// rebuilt by ApplyDocTypeAsync. The selectors fill the account of the first entry on each
        /// side, ValidateAsync checks the accounts, BuildDocument reads them, and the whole list
        /// goes to SaveDocumentAsync.
        /// </summary>
        private List<AccountingHelperViewModel> _currentEntries = new();
        private BindingList<AccDocConfigs> _configs = new();

        /// <summary>
        /// Dispose releases this container when it is set.
        /// </summary>
        private IContainer? components;
        /// <summary>
        /// InitializeComponent creates and places the controls below, and the rest of the code
        /// reaches them only through these fields.
        /// </summary>
        private TextBox txtAccDocType;
        private Button btnDocTypeSelector;
        private Label lblDocTypeHeader;
        private TextBox txtDocNo;
        private Label lblDocNoHeader;
        private TextBox txtAmount;
        private Button btnReset;
        private Button btnSubmit;
        /// <summary>
        /// The card boxes show the chosen floating account's name for each side, and the code boxes
        /// next to them show its code. Both are only for display, because the saved ids come from
        /// _currentEntries.
        /// </summary>
        private TextBox txtCardCrd;
        private TextBox txtCardDebt;
        private Button btnCardCrd;
        private Button btnCardDebt;
        private Label lblDescription;
        private TextBox txtDescription;
        private Button btnDocDateSelector;
        private MaskedTextBox txtDocDate;
        private TextBox txtDocReason;
        private Panel pnlDebit;
        private Panel pnlCredit;
        private Button btnSubmitNew;
        private Button btnSelectReason;
        private TextBox txtCardDebtCode;
        private TextBox txtCardCrdCode;
        private Button btnSelectProject;
        private TextBox txtProject;
        private Button btnSelectDept;
        private TextBox txtDept;
        private TextBox txtProjectCode;
        private TextBox txtDeptCode;
        /// <summary>
        /// This starts hidden. ClearForNewAsync shows it with the kept voucher type name after a
        /// save-and-new.
        /// </summary>
        private Label lblMessage;
        /// <summary>
        /// There are two debit and credit checkbox pairs, one for the cost center and one for the
        /// project. Their handlers keep at most one box of each pair checked.
        /// </summary>
        private CheckBox chkDept;
        private CheckBox chkDeptCrd;
        private CheckBox chkProjectCrd;
        private CheckBox chkProject;

        /// <summary>
        /// documentId defaults to 0, which opens an empty voucher. The mode decides which controls
        /// are locked and which handlers return early.
        /// </summary>
        public FrmAccHelper(IDbContextFactory<BelvivexDbContext> dbContextFactory, IAccountingHelperService service, FormMode mode = FormMode.New, long documentId = 0)
        {
            InitializeComponent();
            _service = service;
            _dbContextFactory = dbContextFactory;
            _mode = mode;
            // Loading runs after InitializeComponent, so every control exists before the flow
            // below touches it.
            this.RunWithHiddenLoading(async () =>
            {
                // The form is set up before any document is loaded. LoadDataAsync relies on the
                // handlers wired here and then clears the change flag they raise.
                await InitializeFlowAsync();

                // An id of 0 or below skips loading, so the form stays a blank voucher. In New
                // mode that voucher has today's date.
                if (documentId > 0)
                    await LoadDataAsync(documentId);
            }, "در حال بارگذاری...");
        }

        /// <summary>
        /// This prepares the controls, wires the handlers and sets the title. It must finish before
        /// LoadDataAsync, because the load fills fields through the same controls and counts on the
        /// handlers being in place.
        /// </summary>
        private async Task InitializeFlowAsync()
        {
            // This runs before EventHandlers, so the default checkbox states set inside it do not
            // count as user changes.
            SetupKeyDown();
            EventHandlers();
            // At this point the title depends only on _mode.
            UpdateFormTitle();

            if (_mode == FormMode.New)
            {
                // Only a new voucher gets today's date here. In Update and Read mode the date
                // comes from the loaded document.
                txtDocDate.Text = DateTimeHelper.GetCurrentPersianDate();
            }
        }

        /// <summary>
        /// This puts the controls into their starting state: read-only name boxes, hidden
        /// counter-account panels, default debit checks and, in View mode, locked inputs with the
        /// save buttons hidden.
        /// </summary>
        private void SetupKeyDown()
        {
            ThreeDigitFormatter.EnableThreeDigitGrouping(txtAmount);
            // The name boxes change only through the selectors. Nothing reads the code boxes back,
            // because the saved ids come from the entries and the id fields.
            txtCardDebt.ReadOnly = true;
            txtCardCrd.ReadOnly = true;
            txtDept.ReadOnly = true;
            txtProject.ReadOnly = true;
            // The counter-account panels stay hidden until ApplyDocTypeAsync finds a config for
            // that side.
            pnlDebit.Visible = false;
            pnlCredit.Visible = false;
            btnCardDebt.Visible = false;
            btnCardCrd.Visible = false;
            // Debit is the default for both cost center and project. This matches the initial true
            // values of _departmentIsDebit and _projectIsDebit.
            chkDept.Checked = true;
            chkDeptCrd.Checked = false;
            chkProject.Checked = true;
            chkProjectCrd.Checked = false;

            // Read mode does not hide the selector buttons. The card, department, project, date
            // and reason handlers each return early when the mode is Read.
            if (_mode == FormMode.View)
            {
                txtDocDate.ReadOnly = true;
                txtAmount.ReadOnly = true;
                txtDocNo.ReadOnly = true;
                txtAccDocType.ReadOnly = true;
                txtDescription.ReadOnly = true;
                txtDocReason.ReadOnly = true;
                btnSubmit.Visible = false;
                btnSubmitNew.Visible = false;
                // In View mode this button only closes the form, and BtnReset_Click skips the
                // confirmation for that mode.
                btnReset.Text = "بستن";
                chkDept.Enabled = false;
                chkDeptCrd.Enabled = false;
                chkProject.Enabled = false;
                chkProjectCrd.Enabled = false;
            }
        }

        /// <summary>
        /// This is wired once per form instance. Both card buttons share one handler, which tells
        /// the sides apart by the sender, and the amount and description boxes share one change
        /// handler.
        /// </summary>
        private void EventHandlers()
        {
            btnDocTypeSelector.Click += new EventHandler(BtnSelectDocType_Click);
            btnCardDebt.Click += new EventHandler(BtnSelectCard_Click);
            btnCardCrd.Click += new EventHandler(BtnSelectCard_Click);
            btnSelectDept.Click += new EventHandler(BtnSelectDept_Click);
            btnSelectProject.Click += new EventHandler(BtnSelectProject_Click);
            btnSubmit.Click += new EventHandler(BtnSubmit_Click);
            btnSubmitNew.Click += new EventHandler(BtnSubmitNew_Click);
            btnReset.Click += new EventHandler(BtnReset_Click);
            btnDocDateSelector.Click += new EventHandler(BtnDocDateSelector_Click);
            btnSelectReason.Click += new EventHandler(BtnSelectReason_Click);
            // Each of these text handlers only raises _userHasChanges and does not validate the
            // text.
            txtAmount.TextChanged += new EventHandler(TxtJournalFields_TextChanged);
            txtDocReason.TextChanged += new EventHandler(TxtDocReason_TextChanged);
            txtDescription.TextChanged += new EventHandler(TxtJournalFields_TextChanged);
            chkDept.CheckedChanged += new EventHandler(chkDept_CheckedChanged);
            chkDeptCrd.CheckedChanged += new EventHandler(chkDeptCrd_CheckedChanged);
            chkProject.CheckedChanged += new EventHandler(chkProject_CheckedChanged);
            chkProjectCrd.CheckedChanged += new EventHandler(chkProjectCrd_CheckedChanged);
        }

        private void UpdateFormTitle()
        {
            // Any mode other than the three listed gets the generic title.
            string title = _mode switch
            {
                FormMode.New => "ثبت سند حسابداری (پنل تخصصی)",
                FormMode.Edit => "ویرایش سند حسابداری",
                FormMode.View => "مشاهده سند حسابداری",
                _ => "سند حسابداری"
            };
            this.Text = title;
        }

        /// <summary>
        /// ClearForNewAsync calls this after the voucher type has been restored, so _accDocTypeId
        /// already holds the kept type when the number is requested.
        /// </summary>
        private async Task GenerateDocNoAsync()
        {
            // Generating a number also resets the date to today.
            txtDocDate.Text = DateTimeHelper.GetCurrentPersianDate();
            await using var db = await _dbContextFactory.CreateDbContextAsync();
            // The serial number is requested per voucher type, passed as the type id in text form.
            // A new context is created for each call.
            txtDocNo.Text = await SerialNumberGenerator.GetNextNumberAsync(db, EntityType.AccHelperDocs, _accDocTypeId.ToString());
        }

        // ============================================================
        // دریافت سند برای ویرایش
        // ============================================================
        private async Task LoadDataAsync(long documentId)
        {
            // Any exception from the service or from filling the fields ends up in the single
            // message below.
            try
            {
                // When the document is missing, the form shows a message and closes. No fields are
                // filled.
                _document = await _service.GetDocumentAsync(documentId);
                if (_document == null)
                {
                    CustomMessageBox.Show("سند مورد نظر یافت نشد.");
                    this.Close();
                    return;
                }

                _accDocTypeId = _document.AccDocTypeId;
                // A missing cost center or project id becomes 0 here, and BuildDocument turns it
                // back into null on save. For example, a stored null DepartmentAccountId is saved
                // again as null.
                _departmentAccountId = _document.DepartmentAccountId ?? 0;
                _projectAccountId = _document.ProjectAccountId ?? 0;
                // A stored null side flag is read as credit here, while a new voucher starts as
                // debit.
                _departmentIsDebit = _document.DepartmentIsDebit ?? false;
                _projectIsDebit = _document.ProjectIsDebit ?? false;

                // When a voucher's type is not loaded, the box shows an empty name, so
                // GetDocumentTypeInfo falls back to the generic labels.
                txtAccDocType.Text = _document.AccDocType?.Name ?? "";
                txtDocNo.Text = _document.DocNo.ToString();
                // The stored date is converted to Persian calendar text, which is the form
                // BuildDocument converts back with ToGregorianDate.
                txtDocDate.Text = DateTimeHelper.ToPersianDate(_document.DocDate);
                // N0 formats without decimals using the current culture's group separator. For
                // example, 1250000 shows as 1,250,000 where that separator is a comma, and
                // ValidateAsync and BuildDocument strip the commas again.
                txtAmount.Text = _document.Amount.ToString("N0");
                txtDocReason.Text = _document.DocReason;
                txtDescription.Text = _document.Description;

                // Order matters. The type name must already be in txtAccDocType, because
                // ApplyDocTypeAsync reads it for labels. ApplyDocTypeAsync also clears
                // _currentEntries and writes the placeholder text, so the counter accounts below
                // must be filled after it, or they would be wiped.
                await ApplyDocTypeAsync(_accDocTypeId);

                // بارگذاری طرف حساب‌ها اگر مقدار داشت
                if (_document.FloatAccountDebtorId.HasValue && _document.FloatAccountDebtorId > 0 &&
                    _document.FloatAccountDebtor != null)
                {
                    // Only the first debit entry gets the stored account. Any further debit
                    // entries keep FloatAccountId 0.
                    var entry = _currentEntries.FirstOrDefault(e => e.IsDebit);
                    if (entry != null)
                    {
                        entry.FloatAccountId = _document.FloatAccountDebtor.Id;
                        entry.FloatAccountName = _document.FloatAccountDebtor.Name;
                        entry.FloatAccountCode = _document.FloatAccountDebtor.Code;
                        txtCardDebt.Text = _document.FloatAccountDebtor.Name;
                        txtCardDebtCode.Text = _document.FloatAccountDebtor.Code;
                        // Ensure the button displays correct label instead of just the name
                        var info = GetDocumentTypeInfo(txtAccDocType.Text);
                        btnCardDebt.Text = info.DebitButtonText;
                    }
                }
                // A side is filled only when its id is positive and the account object came with
                // the document. Otherwise the placeholder from ApplyDocTypeAsync stays and the
                // entry keeps no account.
                if (_document.FloatAccountCreditorId.HasValue && _document.FloatAccountCreditorId > 0 &&
                    _document.FloatAccountCreditor != null)
                {
                    // Only the first credit entry gets the stored account.
                    var entry = _currentEntries.FirstOrDefault(e => !e.IsDebit);
                    if (entry != null)
                    {
                        entry.FloatAccountId = _document.FloatAccountCreditor.Id;
                        entry.FloatAccountName = _document.FloatAccountCreditor.Name;
                        entry.FloatAccountCode = _document.FloatAccountCreditor.Code;
                        txtCardCrd.Text = _document.FloatAccountCreditor.Name;
                        txtCardCrdCode.Text = _document.FloatAccountCreditor.Code;
                        // Ensure the button displays correct label
                        var info = GetDocumentTypeInfo(txtAccDocType.Text);
                        btnCardCrd.Text = info.CreditButtonText;
                    }
                }

                // The cost center and project boxes are filled only when the related object was
                // loaded. _departmentAccountId and _projectAccountId were already taken from the
                // ids above in either case.
                if (_document.DepartmentAccount != null)
                {
                    txtDept.Text = _document.DepartmentAccount.Name;
                    txtDeptCode.Text = _document.DepartmentAccount.Code;
                    // Setting these boxes fires their CheckedChanged handlers. These mark the form
                    // as changed, and so do the text assignments above.
                    chkDept.Checked = _departmentIsDebit;
                    chkDeptCrd.Checked = !_departmentIsDebit;
                }

                if (_document.ProjectAccount != null)
                {
                    txtProject.Text = _document.ProjectAccount.Name;
                    txtProjectCode.Text = _document.ProjectAccount.Code;
                    chkProject.Checked = _projectIsDebit;
                    chkProjectCrd.Checked = !_projectIsDebit;
                }

                // This is reset last because the field assignments above raise the change flag
                // through their handlers. Without it, closing an untouched document would ask for
                // confirmation.
                _userHasChanges = false;
            }
            catch (Exception ex)
            {
                // After a failure the form stays open with whatever fields were filled before the
                // exception.
                CustomMessageBox.Show("خطا در بارگذاری سند: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // ============================================================
        // اعمال نوع سند
        // ============================================================
        private async Task ApplyDocTypeAsync(long docTypeId)
        {
            // Any exception in this method shows its message, and the form keeps whatever state it
            // had reached when the exception was thrown.
            try
            {
                // Configs are fetched before anything is cleared. If the fetch throws, the
                // previous entries, panels and buttons stay as they were.
                var configs = await _service.GetConfigsAsync(docTypeId);

                // شروع با پاک‌سازی برای اولین بار نیز
                _currentEntries.Clear();

                pnlDebit.Visible = false;
                pnlCredit.Visible = false;
                btnCardDebt.Visible = false;
                btnCardCrd.Visible = false;

                // Labels come from the text already in txtAccDocType, not from docTypeId.
                var docInfo = GetDocumentTypeInfo(txtAccDocType.Text);

                // Only configs that use a floating account produce an entry. A config whose source
                // field is "None" is skipped below.
                var configsToSave = configs.Where(s => s.UseFloatAccount).ToList();

                foreach (var config in configsToSave)
                {
                    // Only the exact value Debit counts as the debit side. Any other SideType,
                    // including a different casing, is treated as credit.
                    bool isDebit = config.SideType == Belvivex.Core.Constants.AppEnums.ChartOfAccountSide.Debit;
                    // The card button later passes this field text to GetFloatAccountsAsync and to
                    // GetDisplayName.
                    string fieldType = config.FloatAccountSourceField;

                    // تعیین آیا این حساب اجباری است یا نه
                    bool isRequired = true;

                    if (fieldType == "None")
                        continue;

                    // Entries built here never mark expense or VAT accounts. FloatAccountId keeps
                    // its default until a selector or LoadDataAsync fills it.
                    var entry = new AccountingHelperViewModel
                    {
                        IsDebit = isDebit,
                        SourceField = fieldType,
                        ConfigName = config.ConfigName,
                        IsRequired = isRequired,
                        IsExpenseAccount = false,
                        IsVatAccount = false
                    };
                    _currentEntries.Add(entry);

                    if (isDebit)
                    {
                        pnlDebit.Visible = true;
                        btnCardDebt.Visible = true;
                        btnCardDebt.Enabled = true;
                        // The Tag carries the source field that BtnSelectCard_Click uses to fetch
                        // candidate accounts. If two configs share a side, the later one's field
                        // wins.
                        btnCardDebt.Tag = fieldType;
                        btnCardDebt.Text = docInfo.DebitButtonText;
                        // This placeholder is overwritten by LoadDataAsync when an existing
                        // document has an account on this side.
                        txtCardDebt.Text = "انتخاب نشده";
                        txtCardDebtCode.Text = "";
                        txtCardDebt.ReadOnly = true;
                        txtCardDebtCode.ReadOnly = true;
                    }
                    else
                    {
                        pnlCredit.Visible = true;
                        btnCardCrd.Visible = true;
                        btnCardCrd.Enabled = true;
                        btnCardCrd.Tag = fieldType;
                        btnCardCrd.Text = docInfo.CreditButtonText;
                        txtCardCrd.Text = "انتخاب نشده";
                        txtCardCrdCode.Text = "";
                        txtCardCrd.ReadOnly = true;
                        txtCardCrdCode.ReadOnly = true;
                    }
                }
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show("خطا: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The selection work runs through RunSafe together with the handler's name, instead of
        /// being awaited in this void event handler.
        /// </summary>
        private void BtnSelectDocType_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => SelectDocTypeAsync(), "BtnSelectDocType_Click");
        }

        /// <summary>
        /// Button labels are picked by substring match on the displayed type name. Checks run in
        /// the order revenue, expense, purchase, sales, transfer, and the first hit wins. For
        /// example, a name containing both "خرید" and "فروش" gets the purchase labels. An empty
        /// name falls through to the generic labels.
        /// </summary>
        private DocumentTypeInfo GetDocumentTypeInfo(string docTypeName)
        {
            // Name carries the input text back unchanged, and TypeCategory is not set here.
            var info = new DocumentTypeInfo { Name = docTypeName };

            // All five flags are computed, but the if/else chain below acts only on the first one
            // that is true.
            bool isRevenue = docTypeName.Contains("درآمد", StringComparison.OrdinalIgnoreCase);
            bool isExpense = docTypeName.Contains("هزینه", StringComparison.OrdinalIgnoreCase);
            bool isPurchase = docTypeName.Contains("خرید", StringComparison.OrdinalIgnoreCase);
            bool isSales = docTypeName.Contains("فروش", StringComparison.OrdinalIgnoreCase);
            bool isTransfer = docTypeName.Contains("انتقال", StringComparison.OrdinalIgnoreCase);

            if (isRevenue)
            {
                info.DebitLabel = "بدهکار";
                info.CreditLabel = "بستانکار";
                info.DebitButtonText = "طرف حساب بدهکار";
                info.CreditButtonText = "طرف حساب بستانکار";
            }
            else if (isExpense)
            {
                info.DebitLabel = "طرف حساب بدهکار";
                info.CreditLabel = "بستانکار";
                info.DebitButtonText = "طرف حساب بدهکار";
                info.CreditButtonText = "طرف حساب بستانکار";
            }
            else if (isPurchase)
            {
                info.DebitLabel = "بدهکار";
                info.CreditLabel = "طرف حساب بستانکار";
                info.DebitButtonText = "طرف حساب بدهکار";
                info.CreditButtonText = "طرف حساب بستانکار";
            }
            else if (isSales)
            {
                info.DebitLabel = "طرف حساب بدهکار";
                info.CreditLabel = "طرف حساب بستانکار";
                info.DebitButtonText = "طرف حساب بدهکار";
                info.CreditButtonText = "طرف حساب بستانکار";
            }
            else if (isTransfer)
            {
                // The transfer branch is the only one that gives both buttons the same text.
                info.DebitLabel = "ورود به صندوق/بانک";
                info.CreditLabel = "خروج از صندوق/بانک";
                info.DebitButtonText = "انتخاب صندوق/بانک";
                info.CreditButtonText = "انتخاب صندوق/بانک";
            }
            else
            {
                info.DebitLabel = "بدهکار";
                info.CreditLabel = "بستانکار";
                info.DebitButtonText = "طرف حساب بدهکار";
                info.CreditButtonText = "طرف حساب بستانکار";
            }

            return info;
        }

        /// <summary>
        /// This handles both card buttons. It opens a selector of active floating accounts for the
        /// side's source field and stores the choice in the matching entry and text boxes.
        /// </summary>
        private void BtnSelectCard_Click(object? sender, EventArgs e)
        {
            if (_mode == FormMode.View) return;

            // The cast expects a Button sender, and EventHandlers attaches this method only to the
            // two card buttons.
            var selectButton = (Button)sender!;
            // The side is decided by reference comparison with btnCardDebt. Any other sender is
            // handled as credit.
            bool isDebit = selectButton == btnCardDebt;
            var fieldType = selectButton.Tag?.ToString();
            // An empty Tag means ApplyDocTypeAsync has not set up this side for the current
            // voucher type.
            if (string.IsNullOrEmpty(fieldType))
            {
                CustomMessageBox.Show("فیلد طرف حساب مشخص نشده است");
                return;
            }

            EventHandlerExtensions.RunSafe(async () =>
            {
                // The service returns the candidates for this source field. The lambda uses the
                // fieldType and isDebit values captured when the button was clicked.
                var floatAccounts = await _service.GetFloatAccountsAsync(fieldType);
                // With no candidates the selector is never opened.
                if (!floatAccounts.Any())
                {
                    CustomMessageBox.Show($"هیچ {_service.GetDisplayName(fieldType)} فعالی وجود ندارد.");
                    return;
                }

                // The context must live until the selector returns, because the selector is handed
                // a query that has not run yet. Candidates are limited to the service's ids and
                // filtered again by IsActive, ordered by code.
                await using var db = await _dbContextFactory.CreateDbContextAsync();
                var floatAccountIds = floatAccounts.Select(a => a.Id).ToList();
                // The query is built on this context and run by the selector. EF Core turns the
                // Contains on the id list into a set filter in SQL.
                var selected = await SelectorService.ShowSelectorAsync(db.FloatAccounts
                        .Where(a => floatAccountIds.Contains(a.Id) && a.IsActive)
                        .OrderBy(a => a.Code),
                    $"جستجوی {_service.GetDisplayName(fieldType)}",
                    a => a.Code + " - " + a.Name,
                    a => a.Id.ToString(),
                    a => a.Code,
                    false,
                    null,
                    new Size(450, 550),
                    null);

                // A null result means the selector closed without a choice, and nothing on the
                // form changes.
                if (selected != null)
                {
                    var targetTextBox = isDebit ? txtCardDebt : txtCardCrd;
                    var targetCodeTextBox = isDebit ? txtCardDebtCode : txtCardCrdCode;
                    targetTextBox.Text = selected.Name;
                    targetCodeTextBox.Text = selected.Code;

                    // The choice goes to the first entry of this side only. Without a matching
                    // entry the text boxes change but nothing is saved for that side.
                    var entry = _currentEntries.FirstOrDefault(e => e.IsDebit == isDebit);
                    if (entry is not null)
                    {
                        entry.FloatAccountId = selected.Id;
                        entry.FloatAccountName = selected.Name;
                        entry.FloatAccountCode = selected.Code;
                    }

                    var docInfo = GetDocumentTypeInfo(txtAccDocType.Text);
                    // The check mark and side label appear only after a selection in this session.
                    // A loaded document shows the plain button text instead.
                    selectButton.Text = isDebit
                        ? $"✓ {docInfo.DebitLabel}"
                        : $"✓ {docInfo.CreditLabel}";

                    _userHasChanges = true;
                }
            }, "BtnSelectCard_Click");
        }

        private void BtnSelectDept_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => SelectDeptAsync(), "BtnSelectDept_Click");
        }

        // ============================================================
        // انتخاب مرکز هزینه
        // ============================================================
        private async Task SelectDeptAsync()
        {
            // In View mode the method returns before any context is opened.
            if (_mode == FormMode.View) return;

            await using var db = await _dbContextFactory.CreateDbContextAsync();
            // Only active cost centers are offered, and the context stays open until the selector
            // returns.
            var selected = await SelectorService.ShowSelectorAsync<DepartmentAccounts>(db,
                "جستجوی مرکز هزینه",
                a => a.IsActive,
                a => a.Code + " - " + a.Name,
                a => a.Id.ToString(),
                a => a.Code,
                false,
                null,
                new Size(450, 550));

            // On a null result the earlier cost center, its side and the change flag are left as
            // they were.
            if (selected != null)
            {
                txtDept.Text = selected.Name;
                txtDeptCode.Text = selected.Code;
                _departmentAccountId = selected.Id;
                // Every new cost center selection resets its side to debit and drops an earlier
                // credit choice.
                chkDept.Checked = true;
                chkDeptCrd.Checked = false;
                _departmentIsDebit = true;
                _userHasChanges = true;
            }
        }

        private void BtnSelectProject_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => SelectProjectAsync(), "BtnSelectProject_Click");
        }

        /// <summary>
        /// This follows the same flow as SelectDeptAsync, but over active project accounts, and
        /// writes _projectAccountId and the project side flag.
        /// </summary>
        private async Task SelectProjectAsync()
        {
            if (_mode == FormMode.View) return;

            await using var db = await _dbContextFactory.CreateDbContextAsync();
            var selected = await SelectorService.ShowSelectorAsync<ProjectAccounts>(db,
                "جستجوی پروژه / قرارداد",
                a => a.IsActive,
                a => a.Code + " - " + a.Name,
                a => a.Id.ToString(),
                a => a.Code,
                false,
                null,
                new Size(450, 550));

            if (selected != null)
            {
                txtProject.Text = selected.Name;
                txtProjectCode.Text = selected.Code;
                _projectAccountId = selected.Id;
                // Every new project selection resets its side to debit as well.
                chkProject.Checked = true;
                chkProjectCrd.Checked = false;
                _projectIsDebit = true;
                _userHasChanges = true;
            }
        }

        /// <summary>
        /// The picker starts from the current text of txtDocDate. Its callback writes the picked
        /// date back and raises the change flag.
        /// </summary>
        private void BtnDocDateSelector_Click(object? sender, EventArgs e)
        {
            if (_mode == FormMode.View) return;

            FrmPersianDatePicker.ShowDatePicker(txtDocDate, date =>
            {
                txtDocDate.Text = date;
                _userHasChanges = true;
            }, this, true, 10, txtDocDate.Text, FrmPersianDatePicker.DatePickerMode.Default, null);
        }

        private void BtnSelectReason_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => ShowPreviousReasonsAsync(), "BtnSelectReason_Click");
        }

        /// <summary>
        /// This offers earlier reasons of the current voucher type as choices for txtDocReason.
        /// </summary>
        private async Task ShowPreviousReasonsAsync()
        {
            if (_mode == FormMode.View) return;

            try
            {
                // Before a type is chosen _accDocTypeId is 0, so only vouchers stored with type id
                // 0 would be suggested.
                await using var db = await _dbContextFactory.CreateDbContextAsync();
                // Suggestions come only from vouchers of the current type. Empty and null reasons
                // are excluded, and duplicates are removed.
                var existingReasons = await db.AccHelperDocs
                    .Where(d => d.AccDocTypeId == _accDocTypeId && !string.IsNullOrEmpty(d.DocReason))
                    .Select(d => d.DocReason)
                    .Distinct()
                    .ToListAsync();

                ExistingValuePicker.Show(txtDocReason, existingReasons, "شرح گذشته");
                // The change flag is set once the picker call returns, without comparing the
                // reason text.
                _userHasChanges = true;
            }
            catch
            {
            }
        }

        private void BtnSubmit_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => SubmitAsync(), "BtnSubmit_Click");
        }

        private async Task SubmitAsync()
        {
            // Save-and-close runs through ButtonHelper.RunFullLockAsync with btnSubmit.
            // Save-and-new does the same with btnSubmitNew.
            await ButtonHelper.RunFullLockAsync(btnSubmit, SaveAndCloseAsync);
        }

        private void BtnSubmitNew_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => SubmitNewAsync(), "BtnSubmitNew_Click");
        }

        private async Task SubmitNewAsync()
        {
            await ButtonHelper.RunFullLockAsync(btnSubmitNew, SaveAndNewAsync);
        }

        /// <summary>
        /// This clears the form for the next voucher while keeping its type. It then rebuilds the
        /// counter-account panels, shows the type name in lblMessage and draws a new number.
        /// </summary>
        private async Task ClearForNewAsync()
        {
            // The voucher type is kept across the reset, so a series of vouchers of one type can
            // be entered.
            long docTypeId = _accDocTypeId;
            string docTypeName = txtAccDocType.Text;

            // With _document null, BuildDocument sends Id 0 instead of the id of the voucher just
            // saved.
            _document = null;
            _departmentAccountId = 0;
            _projectAccountId = 0;
            // The side flags go back to debit so they match the checkbox defaults set below.
            _departmentIsDebit = true;
            _projectIsDebit = true;

            // These assignments fire the text and checkbox handlers, so _userHasChanges ends up
            // set when the reset finishes.
            txtDocNo.Text = "";
            txtDocDate.Text = DateTimeHelper.GetCurrentPersianDate();
            txtAmount.Text = "";
            txtDocReason.Text = "";
            txtDescription.Text = "";
            txtDept.Text = "";
            txtDeptCode.Text = "";
            txtProject.Text = "";
            txtProjectCode.Text = "";
            txtCardDebt.Text = "";
            txtCardDebtCode.Text = "";
            txtCardCrd.Text = "";
            txtCardCrdCode.Text = "";
            chkDept.Checked = true;
            chkDeptCrd.Checked = false;
            chkProject.Checked = true;
            chkProjectCrd.Checked = false;
            // The panels are hidden first, so only the sides for which ApplyDocTypeAsync finds
            // configs become visible again.
            pnlDebit.Visible = false;
            pnlCredit.Visible = false;
            btnCardDebt.Visible = false;
            btnCardCrd.Visible = false;
            lblMessage.Visible = false;

            _accDocTypeId = docTypeId;
            txtAccDocType.Text = docTypeName;

            // This runs after the type name is restored, because label texts are derived from it.
            await ApplyDocTypeAsync(_accDocTypeId);

            lblMessage.Text = docTypeName;
            // The banner uses the session font, two points larger and bold, on the theme's warning
            // background.
            lblMessage.Font = new Font(Session.CurrentFont.FontFamily, Session.CurrentFont.Size + 2f, FontStyle.Bold);
            lblMessage.BackColor = Session.CurrentTheme.WarningBackColor;
            lblMessage.Visible = true;

            // The number is generated last. This also resets the date to today again.
            await GenerateDocNoAsync();

            // Only the title changes here, and _mode keeps its current value.
            this.Text = "ثبت سند حسابداری (پنل تخصصی)";
            txtAmount.Focus();
        }

        /// <summary>
        /// The checks run in a fixed order (type, date, amount, counter accounts) and stop at the
        /// first failure, so the user sees one message at a time.
        /// </summary>
        private async Task<bool> ValidateAsync()
        {
            // An id of 0 means no voucher type has been chosen yet.
            if (_accDocTypeId == 0)
            {
                CustomMessageBox.Show("لطفاً نوع سند را انتخاب کنید.");
                return false;
            }

            // Only an empty string fails here. The date text is not converted until BuildDocument
            // runs.
            if (string.IsNullOrEmpty(txtDocDate.Text))
            {
                CustomMessageBox.Show("لطفاً تاریخ سند را وارد کنید.");
                return false;
            }

            // Grouping commas are stripped before parsing. For example, "1,250,000" becomes
            // 1250000. Zero, negative and unparsable amounts are rejected.
            if (string.IsNullOrEmpty(txtAmount.Text) ||
                !decimal.TryParse(txtAmount.Text.Replace(",", ""), out var amount) ||
                amount <= 0)
            {
                CustomMessageBox.Show("لطفاً مبلغ معتبر وارد کنید.");
                return false;
            }

            // Every entry built by ApplyDocTypeAsync is required, so each side with a config needs
            // an account.
            foreach (var entry in _currentEntries.Where(e => e.IsRequired))
            {
                if (entry.FloatAccountId == 0)
                {
                    string side = entry.IsDebit ? "بدهکار" : "بستانکار";
                    CustomMessageBox.Show("لطفاً طرف حساب " + side + " را انتخاب کنید.");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Call this only after ValidateAsync. decimal.Parse throws on an amount that did not pass
        /// validation. The debtor and creditor ids come from the first entry of each side and are
        /// null when a side has no entry.
        /// </summary>
        private AccHelperDocs BuildDocument()
        {
            var debitEntry = _currentEntries.FirstOrDefault(e => e.IsDebit);
            var creditEntry = _currentEntries.FirstOrDefault(e => !e.IsDebit);

            // Both save methods call BuildDocument inside their try block, so an exception thrown
            // while the date or amount is converted is reported like a save error.
            var document = new AccHelperDocs
            {
                Id = _document?.Id ?? 0,
                AccDocTypeId = _accDocTypeId,
                DocNo = txtDocNo.Text,
                DocDate = DateTimeHelper.ToGregorianDate(txtDocDate.Text),
                Amount = decimal.Parse(txtAmount.Text.Replace(",", "")),
                FloatAccountDebtorId = debitEntry?.FloatAccountId,
                FloatAccountCreditorId = creditEntry?.FloatAccountId,
                DocReason = txtDocReason.Text,
                Description = txtDescription.Text
            };
            // An id of 0 or less is stored as null, meaning no cost center or project.
            document.DepartmentAccountId = _departmentAccountId <= 0 ? null : _departmentAccountId;
            document.ProjectAccountId = _projectAccountId <= 0 ? null : _projectAccountId;
            // Both side flags are always written, even when no cost center or project is set.
            document.DepartmentIsDebit = _departmentIsDebit;
            document.ProjectIsDebit = _projectIsDebit;
            return document;
        }

        /// <summary>
        /// This returns true only after a successful save, and RunFullLockAsync receives that
        /// result. A validation failure or a failed save returns false and leaves the form open.
        /// </summary>
        private async Task<bool> SaveAndCloseAsync()
        {
            if (!await ValidateAsync())
                return false;

            try
            {
                var document = BuildDocument();
                // The third value of the service's result is not used here.
                var (success, message, _) = await _service.SaveDocumentAsync(document, _currentEntries, _departmentIsDebit, _projectIsDebit);
                if (success)
                {
                    CustomMessageBox.Show(message, "موفقیت", MessageBoxButtons.OK, MessageBoxIcon.Information, 3000);
                    // The mode switches to Update and the form is locked before closing.
                    // DialogResult OK tells the caller that a save happened.
                    _mode = FormMode.Edit;
                    _userHasChanges = false;
                    // SetReadOnlyMode runs before Close, so the form is already locked while it
                    // closes.
                    SetReadOnlyMode();
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                    return true;
                }

                // On a failed save the service supplies the message, and the form stays editable
                // so the user can correct the input and try again.
                CustomMessageBox.Show(message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (Exception ex)
            {
                string errorMessage = "خطا: " + ex.Message;
                // Entity Framework Core's DbUpdateException carries the database error in its
                // inner exception, so both messages are shown together.
                if (ex.InnerException != null)
                {
                    errorMessage = errorMessage + " | " + ex.InnerException.Message;
                }
                CustomMessageBox.Show(errorMessage, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The log line records the loaded id, which is empty for a new voucher, and the
                // type id, to help trace a failed save.
                AppLogger.LogError(ex, $"Error saving document (close). DocumentId: {_document?.Id}, DocTypeId: {_accDocTypeId}");
                return false;
            }
        }

        /// <summary>
        /// This uses the same validation, build and save steps as SaveAndCloseAsync. Only the
        /// success path differs: the form stays open and is reset.
        /// </summary>
        private async Task<bool> SaveAndNewAsync()
        {
            if (!await ValidateAsync())
                return false;

            try
            {
                var document = BuildDocument();
                var (success, message, _) = await _service.SaveDocumentAsync(document, _currentEntries, _departmentIsDebit, _projectIsDebit);
                if (success)
                {
                    CustomMessageBox.Show(message, "موفقیت", MessageBoxButtons.OK, MessageBoxIcon.Information, 3000);
                    // After a successful save the form is reset for the next voucher of the same
                    // type instead of closing.
                    await ClearForNewAsync();
                    return true;
                }

                CustomMessageBox.Show(message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (Exception ex)
            {
                string errorMessage = "خطا: " + ex.Message;
                if (ex.InnerException != null)
                {
                    errorMessage = errorMessage + " | " + ex.InnerException.Message;
                }
                CustomMessageBox.Show(errorMessage, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                AppLogger.LogError(ex, $"Error saving document (new). DocumentId: {_document?.Id}, DocTypeId: {_accDocTypeId}");
                return false;
            }
        }

        /// <summary>
        /// SaveAndCloseAsync calls this just before the form closes. It locks the date, the type
        /// selector and the save buttons, and turns the reset button into a close button.
        /// </summary>
        private void SetReadOnlyMode()
        {
            txtDocDate.ReadOnly = true;
            btnDocDateSelector.Enabled = false;
            btnDocTypeSelector.Enabled = false;
            btnSubmit.Enabled = false;
            btnSubmit.Visible = false;
            btnSubmitNew.Visible = false;
            btnReset.Text = "بستن";
            this.Text = "مشاهده سند حسابداری";
        }

        private void BtnReset_Click(object? sender, EventArgs e)
        {
            // The confirmation is asked only when there are unsaved edits outside Read mode.
            // Otherwise the form closes at once with Cancel.
            if (_userHasChanges && _mode != FormMode.View &&
                !DialogHelper.ShowQuestion("آیا از بستن فرم اطمینان دارید؟", "تایید"))
                return;

            // Cancel tells the caller that closing through this button saved nothing.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        protected override void OnFormClosing(System.Windows.Forms.FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
        }

        /// <summary>
        /// This disposes the designer container when it is set, then lets the base form release its
        /// own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This creates and places every control. AcceptButton is btnSubmitNew, so pressing Enter
        /// saves and starts a new voucher. The date box uses the mask 0000/00/00. Both card panels
        /// start hidden, stacked at the same width, and their name boxes are read-only with no tab
        /// stop. The description box is multiline with a vertical scroll bar. The form scales by
        /// DPI and cannot shrink below 733 by 450.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtAccDocType = new System.Windows.Forms.TextBox();
            this.btnDocTypeSelector = new System.Windows.Forms.Button();
            this.lblDocTypeHeader = new System.Windows.Forms.Label();
            this.txtDocNo = new System.Windows.Forms.TextBox();
            this.lblDocNoHeader = new System.Windows.Forms.Label();
            this.txtAmount = new System.Windows.Forms.TextBox();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnSubmit = new System.Windows.Forms.Button();
            this.txtCardCrd = new System.Windows.Forms.TextBox();
            this.txtCardDebt = new System.Windows.Forms.TextBox();
            this.btnCardCrd = new System.Windows.Forms.Button();
            this.btnCardDebt = new System.Windows.Forms.Button();
            this.lblDescription = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.btnDocDateSelector = new System.Windows.Forms.Button();
            this.txtDocDate = new System.Windows.Forms.MaskedTextBox();
            this.txtDocReason = new System.Windows.Forms.TextBox();
            this.pnlDebit = new System.Windows.Forms.Panel();
            this.txtCardDebtCode = new System.Windows.Forms.TextBox();
            this.pnlCredit = new System.Windows.Forms.Panel();
            this.txtCardCrdCode = new System.Windows.Forms.TextBox();
            this.btnSubmitNew = new System.Windows.Forms.Button();
            this.btnSelectReason = new System.Windows.Forms.Button();
            this.btnSelectProject = new System.Windows.Forms.Button();
            this.txtProject = new System.Windows.Forms.TextBox();
            this.btnSelectDept = new System.Windows.Forms.Button();
            this.txtDept = new System.Windows.Forms.TextBox();
            this.txtProjectCode = new System.Windows.Forms.TextBox();
            this.txtDeptCode = new System.Windows.Forms.TextBox();
            this.lblMessage = new System.Windows.Forms.Label();
            this.chkDept = new System.Windows.Forms.CheckBox();
            this.chkDeptCrd = new System.Windows.Forms.CheckBox();
            this.chkProjectCrd = new System.Windows.Forms.CheckBox();
            this.chkProject = new System.Windows.Forms.CheckBox();
            this.pnlDebit.SuspendLayout();
            this.pnlCredit.SuspendLayout();
            this.SuspendLayout();
            this.txtAccDocType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAccDocType.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.txtAccDocType.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtAccDocType.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.txtAccDocType.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.txtAccDocType.Location = new System.Drawing.Point(164, 55);
            this.txtAccDocType.Name = "txtAccDocType";
            this.txtAccDocType.ReadOnly = true;
            this.txtAccDocType.Size = new System.Drawing.Size(270, 22);
            this.txtAccDocType.TabIndex = 1;
            this.txtAccDocType.Text = "—";
            this.btnDocTypeSelector.BackColor = System.Drawing.Color.Transparent;
            this.btnDocTypeSelector.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            this.btnDocTypeSelector.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnDocTypeSelector.FlatAppearance.BorderSize = 0;
            this.btnDocTypeSelector.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.btnDocTypeSelector.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.btnDocTypeSelector.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDocTypeSelector.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.btnDocTypeSelector.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnDocTypeSelector.Location = new System.Drawing.Point(55, 54);
            this.btnDocTypeSelector.Name = "btnDocTypeSelector";
            this.btnDocTypeSelector.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnDocTypeSelector.Size = new System.Drawing.Size(97, 27);
            this.btnDocTypeSelector.TabIndex = 0;
            this.btnDocTypeSelector.Text = "—";
            this.btnDocTypeSelector.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnDocTypeSelector.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnDocTypeSelector.UseVisualStyleBackColor = false;
            this.lblDocTypeHeader.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDocTypeHeader.AutoSize = true;
            this.lblDocTypeHeader.BackColor = System.Drawing.Color.Transparent;
            this.lblDocTypeHeader.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.lblDocTypeHeader.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.lblDocTypeHeader.Location = new System.Drawing.Point(547, 45);
            this.lblDocTypeHeader.Name = "lblDocTypeHeader";
            this.lblDocTypeHeader.Size = new System.Drawing.Size(63, 22);
            this.lblDocTypeHeader.TabIndex = 209;
            this.lblDocTypeHeader.Text = "شماره سند :";
            this.txtDocNo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDocNo.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtDocNo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDocNo.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.txtDocNo.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.txtDocNo.Location = new System.Drawing.Point(623, 45);
            this.txtDocNo.Name = "txtDocNo";
            this.txtDocNo.Size = new System.Drawing.Size(79, 22);
            this.txtDocNo.TabIndex = 20;
            this.txtDocNo.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.lblDocNoHeader.AutoSize = true;
            this.lblDocNoHeader.BackColor = System.Drawing.Color.Transparent;
            this.lblDocNoHeader.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.lblDocNoHeader.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.lblDocNoHeader.Location = new System.Drawing.Point(91, 83);
            this.lblDocNoHeader.Name = "lblDocNoHeader";
            this.lblDocNoHeader.Size = new System.Drawing.Size(58, 22);
            this.lblDocNoHeader.TabIndex = 218;
            this.lblDocNoHeader.Text = "مبلغ :";
            this.txtAmount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAmount.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtAmount.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtAmount.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.txtAmount.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.txtAmount.Location = new System.Drawing.Point(164, 83);
            this.txtAmount.Name = "txtAmount";
            this.txtAmount.Size = new System.Drawing.Size(138, 22);
            this.txtAmount.TabIndex = 1;
            this.btnReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnReset.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            this.btnReset.FlatAppearance.BorderSize = 0;
            this.btnReset.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.btnReset.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.btnReset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnReset.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.btnReset.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnReset.Location = new System.Drawing.Point(604, 369);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(98, 27);
            this.btnReset.TabIndex = 17;
            this.btnReset.Text = "انصراف";
            this.btnReset.UseVisualStyleBackColor = false;
            this.btnSubmit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSubmit.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            this.btnSubmit.FlatAppearance.BorderSize = 0;
            this.btnSubmit.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.btnSubmit.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.btnSubmit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSubmit.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.btnSubmit.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnSubmit.Location = new System.Drawing.Point(495, 369);
            this.btnSubmit.Name = "btnSubmit";
            this.btnSubmit.Size = new System.Drawing.Size(98, 27);
            this.btnSubmit.TabIndex = 16;
            this.btnSubmit.Text = "ثبت و بستن";
            this.btnSubmit.UseVisualStyleBackColor = false;
            this.txtCardCrd.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.txtCardCrd.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCardCrd.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.txtCardCrd.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.txtCardCrd.Location = new System.Drawing.Point(5, 7);
            this.txtCardCrd.Name = "txtCardCrd";
            this.txtCardCrd.ReadOnly = true;
            this.txtCardCrd.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtCardCrd.Size = new System.Drawing.Size(438, 22);
            this.txtCardCrd.TabIndex = 1;
            this.txtCardCrd.TabStop = false;
            this.txtCardDebt.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.txtCardDebt.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCardDebt.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.txtCardDebt.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.txtCardDebt.Location = new System.Drawing.Point(5, 6);
            this.txtCardDebt.Name = "txtCardDebt";
            this.txtCardDebt.ReadOnly = true;
            this.txtCardDebt.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtCardDebt.Size = new System.Drawing.Size(438, 22);
            this.txtCardDebt.TabIndex = 1;
            this.txtCardDebt.TabStop = false;
            this.btnCardCrd.BackColor = System.Drawing.Color.Transparent;
            this.btnCardCrd.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            this.btnCardCrd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnCardCrd.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnCardCrd.FlatAppearance.BorderSize = 0;
            this.btnCardCrd.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.btnCardCrd.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.btnCardCrd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCardCrd.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.btnCardCrd.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnCardCrd.ImageAlign = System.Drawing.ContentAlignment.TopRight;
            this.btnCardCrd.Location = new System.Drawing.Point(544, 6);
            this.btnCardCrd.Name = "btnCardCrd";
            this.btnCardCrd.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnCardCrd.Size = new System.Drawing.Size(150, 27);
            this.btnCardCrd.TabIndex = 0;
            this.btnCardCrd.Text = "بستانکار";
            this.btnCardCrd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCardCrd.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnCardCrd.UseVisualStyleBackColor = false;
            this.btnCardDebt.BackColor = System.Drawing.Color.Transparent;
            this.btnCardDebt.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            this.btnCardDebt.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnCardDebt.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnCardDebt.FlatAppearance.BorderSize = 0;
            this.btnCardDebt.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.btnCardDebt.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.btnCardDebt.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCardDebt.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.btnCardDebt.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnCardDebt.ImageAlign = System.Drawing.ContentAlignment.TopRight;
            this.btnCardDebt.Location = new System.Drawing.Point(544, 6);
            this.btnCardDebt.Name = "btnCardDebt";
            this.btnCardDebt.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnCardDebt.Size = new System.Drawing.Size(150, 27);
            this.btnCardDebt.TabIndex = 0;
            this.btnCardDebt.Text = "بدهکار";
            this.btnCardDebt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCardDebt.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnCardDebt.UseVisualStyleBackColor = false;
            this.lblDescription.AutoSize = true;
            this.lblDescription.BackColor = System.Drawing.Color.Transparent;
            this.lblDescription.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.lblDescription.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.lblDescription.Location = new System.Drawing.Point(90, 284);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(58, 22);
            this.lblDescription.TabIndex = 224;
            this.lblDescription.Text = "شرح سند";
            this.txtDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDescription.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDescription.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.txtDescription.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.txtDescription.Location = new System.Drawing.Point(164, 284);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescription.Size = new System.Drawing.Size(535, 68);
            this.txtDescription.TabIndex = 14;
            this.btnDocDateSelector.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDocDateSelector.BackColor = System.Drawing.Color.Transparent;
            this.btnDocDateSelector.BackgroundImage = Belvivex.App.Properties.Resources.Calendar24x24;
            this.btnDocDateSelector.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnDocDateSelector.FlatAppearance.BorderSize = 0;
            this.btnDocDateSelector.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.btnDocDateSelector.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.btnDocDateSelector.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDocDateSelector.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.btnDocDateSelector.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnDocDateSelector.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnDocDateSelector.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnDocDateSelector.Location = new System.Drawing.Point(557, 13);
            this.btnDocDateSelector.Margin = new System.Windows.Forms.Padding(0);
            this.btnDocDateSelector.Name = "btnDocDateSelector";
            this.btnDocDateSelector.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnDocDateSelector.Size = new System.Drawing.Size(62, 27);
            this.btnDocDateSelector.TabIndex = 18;
            this.btnDocDateSelector.Text = "تاریخ";
            this.btnDocDateSelector.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnDocDateSelector.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnDocDateSelector.UseVisualStyleBackColor = false;
            this.txtDocDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDocDate.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtDocDate.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDocDate.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.txtDocDate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.txtDocDate.Location = new System.Drawing.Point(623, 15);
            this.txtDocDate.Mask = "0000/00/00";
            this.txtDocDate.Name = "txtDocDate";
            this.txtDocDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtDocDate.Size = new System.Drawing.Size(79, 22);
            this.txtDocDate.TabIndex = 19;
            this.txtDocDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDocReason.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDocReason.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtDocReason.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDocReason.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.txtDocReason.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.txtDocReason.Location = new System.Drawing.Point(164, 251);
            this.txtDocReason.Name = "txtDocReason";
            this.txtDocReason.Size = new System.Drawing.Size(535, 22);
            this.txtDocReason.TabIndex = 13;
            this.pnlDebit.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.pnlDebit.Controls.Add(this.txtCardDebtCode);
            this.pnlDebit.Controls.Add(this.btnCardDebt);
            this.pnlDebit.Controls.Add(this.txtCardDebt);
            this.pnlDebit.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.pnlDebit.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.pnlDebit.Location = new System.Drawing.Point(1, 111);
            this.pnlDebit.Name = "pnlDebit";
            this.pnlDebit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.pnlDebit.Size = new System.Drawing.Size(702, 36);
            this.pnlDebit.TabIndex = 2;
            this.pnlDebit.Visible = false;
            this.txtCardDebtCode.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtCardDebtCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCardDebtCode.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.txtCardDebtCode.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.txtCardDebtCode.Location = new System.Drawing.Point(453, 6);
            this.txtCardDebtCode.Name = "txtCardDebtCode";
            this.txtCardDebtCode.Size = new System.Drawing.Size(86, 22);
            this.txtCardDebtCode.TabIndex = 1;
            this.txtCardDebtCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.pnlCredit.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.pnlCredit.Controls.Add(this.txtCardCrdCode);
            this.pnlCredit.Controls.Add(this.btnCardCrd);
            this.pnlCredit.Controls.Add(this.txtCardCrd);
            this.pnlCredit.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.pnlCredit.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.pnlCredit.Location = new System.Drawing.Point(1, 146);
            this.pnlCredit.Name = "pnlCredit";
            this.pnlCredit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.pnlCredit.Size = new System.Drawing.Size(702, 36);
            this.pnlCredit.TabIndex = 3;
            this.pnlCredit.Visible = false;
            this.txtCardCrdCode.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtCardCrdCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCardCrdCode.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.txtCardCrdCode.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.txtCardCrdCode.Location = new System.Drawing.Point(453, 7);
            this.txtCardCrdCode.Name = "txtCardCrdCode";
            this.txtCardCrdCode.Size = new System.Drawing.Size(86, 22);
            this.txtCardCrdCode.TabIndex = 1;
            this.txtCardCrdCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.btnSubmitNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSubmitNew.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            this.btnSubmitNew.FlatAppearance.BorderSize = 0;
            this.btnSubmitNew.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.btnSubmitNew.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.btnSubmitNew.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSubmitNew.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.btnSubmitNew.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnSubmitNew.Location = new System.Drawing.Point(386, 369);
            this.btnSubmitNew.Name = "btnSubmitNew";
            this.btnSubmitNew.Size = new System.Drawing.Size(98, 27);
            this.btnSubmitNew.TabIndex = 15;
            this.btnSubmitNew.Text = "ثبت و جدید";
            this.btnSubmitNew.UseVisualStyleBackColor = false;
            this.btnSelectReason.BackColor = System.Drawing.Color.Transparent;
            this.btnSelectReason.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            this.btnSelectReason.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnSelectReason.FlatAppearance.BorderSize = 0;
            this.btnSelectReason.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.btnSelectReason.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.btnSelectReason.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSelectReason.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.btnSelectReason.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnSelectReason.Location = new System.Drawing.Point(80, 251);
            this.btnSelectReason.Margin = new System.Windows.Forms.Padding(0);
            this.btnSelectReason.Name = "btnSelectReason";
            this.btnSelectReason.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnSelectReason.Size = new System.Drawing.Size(72, 27);
            this.btnSelectReason.TabIndex = 12;
            this.btnSelectReason.TabStop = false;
            this.btnSelectReason.Text = "نرخ";
            this.btnSelectReason.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSelectReason.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnSelectReason.UseVisualStyleBackColor = false;
            this.btnSelectProject.BackColor = System.Drawing.Color.Transparent;
            this.btnSelectProject.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            this.btnSelectProject.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnSelectProject.FlatAppearance.BorderSize = 0;
            this.btnSelectProject.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.btnSelectProject.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.btnSelectProject.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSelectProject.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.btnSelectProject.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnSelectProject.ImageAlign = System.Drawing.ContentAlignment.TopRight;
            this.btnSelectProject.Location = new System.Drawing.Point(30, 219);
            this.btnSelectProject.Name = "btnSelectProject";
            this.btnSelectProject.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnSelectProject.Size = new System.Drawing.Size(122, 27);
            this.btnSelectProject.TabIndex = 8;
            this.btnSelectProject.Text = "پروژه / قرارداد";
            this.btnSelectProject.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSelectProject.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnSelectProject.UseVisualStyleBackColor = false;
            this.txtProject.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.txtProject.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtProject.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.txtProject.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.txtProject.Location = new System.Drawing.Point(254, 219);
            this.txtProject.Name = "txtProject";
            this.txtProject.ReadOnly = true;
            this.txtProject.Size = new System.Drawing.Size(294, 22);
            this.txtProject.TabIndex = 229;
            this.btnSelectDept.BackColor = System.Drawing.Color.Transparent;
            this.btnSelectDept.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            this.btnSelectDept.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnSelectDept.FlatAppearance.BorderSize = 0;
            this.btnSelectDept.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.btnSelectDept.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.btnSelectDept.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSelectDept.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.btnSelectDept.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnSelectDept.ImageAlign = System.Drawing.ContentAlignment.TopRight;
            this.btnSelectDept.Location = new System.Drawing.Point(30, 186);
            this.btnSelectDept.Name = "btnSelectDept";
            this.btnSelectDept.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnSelectDept.Size = new System.Drawing.Size(122, 27);
            this.btnSelectDept.TabIndex = 4;
            this.btnSelectDept.Text = "مرکز هزینه";
            this.btnSelectDept.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSelectDept.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnSelectDept.UseVisualStyleBackColor = false;
            this.txtDept.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.txtDept.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDept.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.txtDept.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.txtDept.Location = new System.Drawing.Point(254, 186);
            this.txtDept.Name = "txtDept";
            this.txtDept.ReadOnly = true;
            this.txtDept.Size = new System.Drawing.Size(294, 22);
            this.txtDept.TabIndex = 227;
            this.txtProjectCode.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtProjectCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtProjectCode.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.txtProjectCode.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.txtProjectCode.Location = new System.Drawing.Point(164, 219);
            this.txtProjectCode.Name = "txtProjectCode";
            this.txtProjectCode.Size = new System.Drawing.Size(78, 22);
            this.txtProjectCode.TabIndex = 9;
            this.txtDeptCode.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtDeptCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDeptCode.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.txtDeptCode.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.txtDeptCode.Location = new System.Drawing.Point(164, 186);
            this.txtDeptCode.Name = "txtDeptCode";
            this.txtDeptCode.Size = new System.Drawing.Size(78, 22);
            this.txtDeptCode.TabIndex = 5;
            this.lblMessage.AutoSize = true;
            this.lblMessage.BackColor = System.Drawing.Color.Transparent;
            this.lblMessage.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.lblMessage.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.lblMessage.Location = new System.Drawing.Point(12, 12);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Padding = new System.Windows.Forms.Padding(4);
            this.lblMessage.Size = new System.Drawing.Size(60, 30);
            this.lblMessage.TabIndex = 233;
            this.lblMessage.Text = "پیام...";
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkDept.AutoSize = true;
            this.chkDept.BackColor = System.Drawing.Color.Transparent;
            this.chkDept.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.chkDept.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.chkDept.Location = new System.Drawing.Point(557, 188);
            this.chkDept.Name = "chkDept";
            this.chkDept.Size = new System.Drawing.Size(63, 26);
            this.chkDept.TabIndex = 6;
            this.chkDept.Text = "بدهکار";
            this.chkDept.UseVisualStyleBackColor = false;
            this.chkDeptCrd.AutoSize = true;
            this.chkDeptCrd.BackColor = System.Drawing.Color.Transparent;
            this.chkDeptCrd.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.chkDeptCrd.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.chkDeptCrd.Location = new System.Drawing.Point(632, 188);
            this.chkDeptCrd.Name = "chkDeptCrd";
            this.chkDeptCrd.Size = new System.Drawing.Size(70, 26);
            this.chkDeptCrd.TabIndex = 7;
            this.chkDeptCrd.Text = "بستانکار";
            this.chkDeptCrd.UseVisualStyleBackColor = false;
            this.chkProjectCrd.AutoSize = true;
            this.chkProjectCrd.BackColor = System.Drawing.Color.Transparent;
            this.chkProjectCrd.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.chkProjectCrd.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.chkProjectCrd.Location = new System.Drawing.Point(632, 221);
            this.chkProjectCrd.Name = "chkProjectCrd";
            this.chkProjectCrd.Size = new System.Drawing.Size(70, 26);
            this.chkProjectCrd.TabIndex = 11;
            this.chkProjectCrd.Text = "بستانکار";
            this.chkProjectCrd.UseVisualStyleBackColor = false;
            this.chkProject.AutoSize = true;
            this.chkProject.BackColor = System.Drawing.Color.Transparent;
            this.chkProject.Font = new System.Drawing.Font("IRANSansX", 9.2F);
            this.chkProject.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.chkProject.Location = new System.Drawing.Point(557, 221);
            this.chkProject.Name = "chkProject";
            this.chkProject.Size = new System.Drawing.Size(63, 26);
            this.chkProject.TabIndex = 10;
            this.chkProject.Text = "بدهکار";
            this.chkProject.UseVisualStyleBackColor = false;
            this.AcceptButton = this.btnSubmitNew;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(717, 411);
            this.Controls.Add(this.chkProjectCrd);
            this.Controls.Add(this.chkProject);
            this.Controls.Add(this.chkDeptCrd);
            this.Controls.Add(this.chkDept);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.txtProjectCode);
            this.Controls.Add(this.txtDeptCode);
            this.Controls.Add(this.btnSelectProject);
            this.Controls.Add(this.txtProject);
            this.Controls.Add(this.btnSelectDept);
            this.Controls.Add(this.txtDept);
            this.Controls.Add(this.btnSelectReason);
            this.Controls.Add(this.btnSubmitNew);
            this.Controls.Add(this.pnlCredit);
            this.Controls.Add(this.pnlDebit);
            this.Controls.Add(this.btnDocDateSelector);
            this.Controls.Add(this.txtDocDate);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.btnSubmit);
            this.Controls.Add(this.txtDocReason);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.txtAmount);
            this.Controls.Add(this.txtAccDocType);
            this.Controls.Add(this.txtDocNo);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblDocNoHeader);
            this.Controls.Add(this.btnDocTypeSelector);
            this.Controls.Add(this.lblDocTypeHeader);
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MinimumFormSize = new System.Drawing.Size(733, 450);
            this.MinimumSize = new System.Drawing.Size(733, 450);
            this.Name = "FrmAccHelper";
            this.Text = "سند حسابداری";
            this.pnlDebit.ResumeLayout(false);
            this.pnlCredit.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Edits to the amount and description both raise the change flag. The reason box has its
        /// own handler with the same effect.
        /// </summary>
        private void TxtJournalFields_TextChanged(object? sender, EventArgs e) => _userHasChanges = true;
        private void TxtDocReason_TextChanged(object? sender, EventArgs e) => _userHasChanges = true;
        /// <summary>
        /// The department and project checkbox pairs act like radio buttons. Checking one clears
        /// the other and sets the side flag. Clearing the other box re-enters its handler, which
        /// does nothing because that box is now unchecked. Unchecking a box by hand leaves both
        /// boxes empty while the flag keeps its last value.
        /// </summary>
        private void chkDept_CheckedChanged(object? sender, EventArgs e)
        {
            if (chkDept.Checked)
            {
                chkDeptCrd.Checked = false;
                _departmentIsDebit = true;
                _userHasChanges = true;
            }
        }
        /// <summary>
        /// This is the credit box of the cost center pair. Checking it clears chkDept and records
        /// the cost center as credit.
        /// </summary>
        private void chkDeptCrd_CheckedChanged(object? sender, EventArgs e)
        {
            if (chkDeptCrd.Checked)
            {
                chkDept.Checked = false;
                _departmentIsDebit = false;
                _userHasChanges = true;
            }
        }
        /// <summary>
        /// This is the project pair, which works the same way as the cost center pair above it.
        /// </summary>
        private void chkProject_CheckedChanged(object? sender, EventArgs e)
        {
            if (chkProject.Checked)
            {
                chkProjectCrd.Checked = false;
                _projectIsDebit = true;
                _userHasChanges = true;
            }
        }
        private void chkProjectCrd_CheckedChanged(object? sender, EventArgs e)
        {
            if (chkProjectCrd.Checked)
            {
                chkProject.Checked = false;
                _projectIsDebit = false;
                _userHasChanges = true;
            }
        }

        #region Helper Classes
        /// <summary>
        /// The default labels match the generic branch of GetDocumentTypeInfo.
        /// </summary>
        public class DocumentTypeInfo
        {
            /// <summary>
            /// GetDocumentTypeInfo overwrites all four label and button properties in every branch,
            /// so these defaults appear only on an instance that did not pass through that method.
            /// </summary>
            public string Name { get; set; } = string.Empty;
            public string TypeCategory { get; set; } = string.Empty;
            public string DebitLabel { get; set; } = "بدهکار";
            public string CreditLabel { get; set; } = "بستانکار";
            public string DebitButtonText { get; set; } = "طرف حساب بدهکار";
            public string CreditButtonText { get; set; } = "طرف حساب بستانکار";
        }
        #endregion
    }
}
