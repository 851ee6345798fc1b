using Belvivex.App.Forms.acc.AccountigSelector;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Services.chk;
using Belvivex.App.Services.ops;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Helpers;
using Microsoft.EntityFrameworkCore;
using static Belvivex.App.Dtos.Session;

namespace Belvivex.App.Forms.chk.CheckRec;

/// <summary>
/// Received-cheque form with the constructor FormFactory.CreateCheckRecForm calls (the first-commit pieces of
/// FrmCheckRec belong to another data model and are left out of the build): person (float account), bank,
/// cheque serial and Sayyad number, due date, amount and description, saved through ICheckRecService.
/// </summary>
public partial class FrmCheckRec : BaseForm
{
    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    private readonly ICheckRecService _checkRecService;
    private readonly IReportService _reportService;
    private readonly ICustomFieldsService _customFieldsService;
    private readonly long _checkId;
    private readonly bool _isNew;
    private readonly bool _isReadOnly;
    private readonly long _relatedInvoiceId;
    private readonly bool _isSettlementUsed;
    private long _selectedFloatAccountId;
    private CheckRecs? _viewModel;

    private TextBox txtDocNo = null!;
    private MaskedTextBox txtDocDate = null!;
    private TextBox txtFloatAccountName = null!;
    private Button btnSelectFloatAccount = null!;
    private TextBox txtIssuer = null!;
    private TextBox txtBankName = null!;
    private TextBox txtBranchInfo = null!;
    private TextBox txtBankAccountNumber = null!;
    private TextBox txtSerialNumber = null!;
    private TextBox txtSayyadNumber = null!;
    private MaskedTextBox txtDueDate = null!;
    private TextBox txtAmount = null!;
    private ComboBox cmbCheckType = null!;
    private ComboBox cmbCheckFormat = null!;
    private TextBox txtDocReason = null!;
    private TextBox txtDescription = null!;
    private Button btnSave = null!;
    private Button btnEdit = null!;
    private Button btnClose = null!;

    public FrmCheckRec(
        long checkId,
        IDbContextFactory<DBContext> dbContextFactory,
        ICheckRecService checkRecService,
        IReportService reportService,
        ICustomFieldsService customFieldsService,
        bool isNew,
        bool isReadOnly = false,
        long relatedInvoiceId = 0,
        bool isSettlementUsed = false,
        long defaultFloatAccountId = 0)
    {
        _checkId = checkId;
        _dbContextFactory = dbContextFactory;
        _checkRecService = checkRecService;
        _reportService = reportService;
        _customFieldsService = customFieldsService;
        _isNew = isNew;
        _isReadOnly = isReadOnly;
        _relatedInvoiceId = relatedInvoiceId;
        _isSettlementUsed = isSettlementUsed;
        _selectedFloatAccountId = defaultFloatAccountId;
        BuildControls();
        Load += (s, e) => EventHandlerExtensions.RunSafe(LoadCheckAsync);
    }

    private void BuildControls()
    {
        Text = nameof(FrmCheckRec);
        Name = nameof(FrmCheckRec);
        RightToLeft = RightToLeft.Yes;
        StartPosition = FormStartPosition.CenterParent;
        ClientSize = new System.Drawing.Size(560, 560);

        txtDocNo = new TextBox();
        txtDocDate = new MaskedTextBox { Mask = "0000/00/00" };
        txtFloatAccountName = new TextBox { ReadOnly = true };
        btnSelectFloatAccount = new Button { Text = "..." };
        txtIssuer = new TextBox();
        txtBankName = new TextBox();
        txtBranchInfo = new TextBox();
        txtBankAccountNumber = new TextBox();
        txtSerialNumber = new TextBox();
        txtSayyadNumber = new TextBox();
        txtDueDate = new MaskedTextBox { Mask = "0000/00/00" };
        txtAmount = new TextBox();
        cmbCheckType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        cmbCheckFormat = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        txtDocReason = new TextBox();
        txtDescription = new TextBox { Multiline = true, Height = 60 };

        cmbCheckType.DataSource = Enum.GetValues(typeof(AppEnums.CheckType)).Cast<AppEnums.CheckType>()
            .Select(t => new KeyValuePair<long, string>((long)t, AppEnumHelper.GetName(t))).ToList();
        cmbCheckType.DisplayMember = "Value";
        cmbCheckType.ValueMember = "Key";
        cmbCheckFormat.DataSource = Enum.GetValues(typeof(AppEnums.CheckFormat)).Cast<AppEnums.CheckFormat>()
            .Select(f => new KeyValuePair<long, string>((long)f, AppEnumHelper.GetName(f))).ToList();
        cmbCheckFormat.DisplayMember = "Value";
        cmbCheckFormat.ValueMember = "Key";

        var grid = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, AutoScroll = true, RightToLeft = RightToLeft.Yes };
        void Row(string text, Control box, Control? button = null)
        {
            box.Width = 300;
            grid.Controls.Add(new Label { Text = text, AutoSize = true });
            grid.Controls.Add(box);
            grid.Controls.Add(button ?? new Label());
        }
        Row(nameof(CheckRecs.DocNo), txtDocNo);
        Row(nameof(CheckRecs.DocDate), txtDocDate);
        Row(nameof(CheckRecs.FloatAccount), txtFloatAccountName, btnSelectFloatAccount);
        Row(nameof(CheckRecs.Issuer), txtIssuer);
        Row(nameof(CheckRecs.BankName), txtBankName);
        Row(nameof(CheckRecs.BranchInfo), txtBranchInfo);
        Row(nameof(CheckRecs.BankAccountNumber), txtBankAccountNumber);
        Row(nameof(CheckRecs.SerialNumber), txtSerialNumber);
        Row(nameof(CheckRecs.SayyadiId), txtSayyadNumber);
        Row(nameof(CheckRecs.DueDate), txtDueDate);
        Row(nameof(CheckRecs.Amount), txtAmount);
        Row(nameof(CheckRecs.CheckTypeId), cmbCheckType);
        Row(nameof(CheckRecs.CheckFormatId), cmbCheckFormat);
        Row(nameof(CheckRecs.DocReason), txtDocReason);
        Row(nameof(CheckRecs.Description), txtDescription);

        var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, RightToLeft = RightToLeft.Yes };
        btnSave = new Button { Text = "ذخیره", AutoSize = true };
        btnEdit = new Button { Text = "ویرایش", AutoSize = true };
        btnClose = new Button { Text = "بستن", AutoSize = true };
        buttons.Controls.AddRange(new Control[] { btnSave, btnEdit, btnClose });

        Controls.Add(grid);
        Controls.Add(buttons);

        btnSelectFloatAccount.Click += (s, e) => SelectFloatAccount();
        btnSave.Click += (s, e) => EventHandlerExtensions.RunSafe(SaveAsync);
        btnEdit.Click += (s, e) => EventHandlerExtensions.RunSafe(EditAsync);
        btnClose.Click += (s, e) => Close();
    }

    /// <summary>Loads the cheque (or starts a new one) and fills the controls.</summary>
    private async Task LoadCheckAsync()
    {
        using var context = await _dbContextFactory.CreateDbContextAsync();
        if (_isNew || _checkId == 0)
        {
            var serverNow = DateTimeHelper.GetServerDateTime(context);
            _viewModel = new CheckRecs
            {
                CompanyId = Current.CompanyId,
                BranchId = Current.BranchId,
                FiscalYearId = Current.FiscalYearId,
                RecordStatusTypeId = 1,
                CheckRecStatusTypeId = (long)AppEnums.CheckRecStatusEnum.Received,
                UniqueId = Guid.NewGuid()
            };
            txtDocNo.Text = (await NextDocNoAsync(context)).ToString();
            txtDocDate.Text = DateTimeHelper.ToPersianDate(serverNow);
            txtDueDate.Text = txtDocDate.Text;
            if (_selectedFloatAccountId != 0)
                txtFloatAccountName.Text = await context.FloatAccounts.AsNoTracking()
                    .Where(f => f.Id == _selectedFloatAccountId).Select(f => f.Name).FirstOrDefaultAsync();
            SetEditable(!_isReadOnly);
            return;
        }

        _viewModel = await context.CheckRecs.AsNoTracking()
            .Include(c => c.FloatAccount)
            .Include(c => c.CheckRecDetails)
            .FirstOrDefaultAsync(c => c.Id == _checkId);
        if (_viewModel is null)
            return;
        txtDocNo.Text = _viewModel.DocNo;
        txtDocDate.Text = DateTimeHelper.ToPersianDate(_viewModel.DocDate);
        _selectedFloatAccountId = _viewModel.FloatAccountId;
        txtFloatAccountName.Text = _viewModel.FloatAccount?.Name;
        txtIssuer.Text = _viewModel.Issuer;
        txtBankName.Text = _viewModel.BankName;
        txtBranchInfo.Text = _viewModel.BranchInfo;
        txtBankAccountNumber.Text = _viewModel.BankAccountNumber;
        txtSerialNumber.Text = _viewModel.SerialNumber;
        txtSayyadNumber.Text = _viewModel.SayyadiId;
        txtDueDate.Text = DateTimeHelper.ToPersianDate(_viewModel.DueDate);
        txtAmount.Text = _viewModel.Amount.ToString("0.##");
        cmbCheckType.SelectedValue = _viewModel.CheckTypeId;
        cmbCheckFormat.SelectedValue = _viewModel.CheckFormatId;
        txtDocReason.Text = _viewModel.DocReason;
        txtDescription.Text = _viewModel.Description;
        // An existing cheque opens read-only; "edit" unlocks it when the service allows.
        SetEditable(false);
    }

    /// <summary>Next document number: one more than the largest numeric DocNo of this company, branch and year.</summary>
    private static async Task<long> NextDocNoAsync(DBContext context)
    {
        var docNos = await context.CheckRecs.AsNoTracking()
            .Where(c => c.CompanyId == Current.CompanyId && c.BranchId == Current.BranchId && c.FiscalYearId == Current.FiscalYearId)
            .Select(c => c.DocNo)
            .ToListAsync();
        return docNos.Select(d => long.TryParse(d, out var n) ? n : 0).DefaultIfEmpty(0).Max() + 1;
    }

    private void SetEditable(bool editable)
    {
        foreach (var box in new TextBoxBase[] { txtDocNo, txtDocDate, txtIssuer, txtBankName, txtBranchInfo, txtBankAccountNumber,
                     txtSerialNumber, txtSayyadNumber, txtDueDate, txtAmount, txtDocReason, txtDescription })
            box.ReadOnly = !editable;
        cmbCheckType.Enabled = cmbCheckFormat.Enabled = btnSelectFloatAccount.Enabled = editable;
        btnSave.Enabled = editable;
        btnEdit.Enabled = !editable && !_isReadOnly && !_isNew && _checkId != 0;
    }

    private void SelectFloatAccount()
    {
        using var selector = new FrmFloatAccountSelector(_dbContextFactory);
        if (selector.ShowDialog(this) != DialogResult.OK || selector.SelectedId == 0)
            return;
        _selectedFloatAccountId = selector.SelectedId;
        txtFloatAccountName.Text = selector.SelectedTitle;
    }

    /// <summary>Unlocks the saved cheque when the service says it may still be changed.</summary>
    private async Task EditAsync()
    {
        var (canEdit, errorMessage, _) = await _checkRecService.ValidateCheckForEditAsync(_checkId);
        if (!canEdit)
        {
            CustomMessageBox.Show(errorMessage);
            return;
        }
        SetEditable(true);
    }

    /// <summary>Copies the controls to the cheque and saves it (with its voucher) through the service.</summary>
    private async Task SaveAsync()
    {
        if (_viewModel is null)
            return;
        if (!PersianDateValidator.IsValidPersianDate(txtDocDate.Text, out _) || !PersianDateValidator.IsValidPersianDate(txtDueDate.Text, out _))
        {
            CustomMessageBox.Show(nameof(CheckRecs.DueDate));
            return;
        }
        decimal.TryParse(txtAmount.Text, out var amount);
        _viewModel.DocNo = txtDocNo.Text.Trim();
        _viewModel.DocDate = DateTimeHelper.ToGregorianDate(txtDocDate.Text);
        _viewModel.DueDate = DateTimeHelper.ToGregorianDate(txtDueDate.Text);
        _viewModel.FloatAccountId = _selectedFloatAccountId;
        _viewModel.FloatAccount = null!;
        // The loaded copy is untracked: its details point back at it, which the service would try to track again.
        foreach (var detail in _viewModel.CheckRecDetails)
            detail.CheckRec = null!;
        _viewModel.Issuer = txtIssuer.Text.Trim();
        _viewModel.BankName = txtBankName.Text.Trim();
        _viewModel.BranchInfo = txtBranchInfo.Text.Trim();
        _viewModel.BankAccountNumber = txtBankAccountNumber.Text.Trim();
        _viewModel.SerialNumber = txtSerialNumber.Text.Trim();
        _viewModel.SayyadiId = txtSayyadNumber.Text.Trim();
        _viewModel.Amount = amount;
        _viewModel.CheckTypeId = cmbCheckType.SelectedValue is long type ? type : 0;
        _viewModel.CheckFormatId = cmbCheckFormat.SelectedValue is long format ? format : 0;
        _viewModel.DocReason = txtDocReason.Text.Trim();
        _viewModel.Description = txtDescription.Text.Trim();
        bool isEdit = _viewModel.Id != 0;
        if (isEdit)
        {
            _viewModel.UpdatedBy = Current.UserId;
            _viewModel.UpdateVersion++;
        }
        else
        {
            _viewModel.InsertedBy = Current.UserId;
        }

        var (success, checkRecId, errorMessage) = await _checkRecService.SaveCheckRecAsync(_viewModel, isEdit);
        if (!success)
        {
            CustomMessageBox.Show(errorMessage);
            return;
        }
        _viewModel.Id = checkRecId;
        DialogResult = DialogResult.OK;
        Close();
    }
}
