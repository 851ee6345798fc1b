using Belvivex.App.Controls;
using Belvivex.App.Forms.acc.AccountigSelector;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Helpers;
using Microsoft.EntityFrameworkCore;
using static Belvivex.App.Dtos.Session;

namespace Belvivex.App.Forms.chk.CheckPay;

/// <summary>
/// Members FrmCheckPay.cs calls and no piece of the form defines: its controls, loading, save/edit and the
/// selection of float account, bank account, cheque book and cheque page.
/// </summary>
public partial class FrmCheckPay
{
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        tooltip = new ToolTip(components);
        toolbarTop = new BaseToolbar { Dock = DockStyle.Top };
        CTC = new CustomTabControl { Dock = DockStyle.Fill };
        TBP1 = new TabPage(GeneratedText.DocumentType_CheckPay);
        TBP2 = new TabPage(GeneratedText.Labels_CheckNumber);
        TBP3 = new TabPage(GeneratedText.Labels_Description);
        panel1 = new Panel { Dock = DockStyle.Bottom, Height = 36 };
        GVD = new DataGridViewTotals { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };

        txtDocNo = new TextBox(); lblDocNo = new Label();
        TXTDocDate = new MaskedTextBox { Mask = "0000/00/00" };
        txtDueDate = new MaskedTextBox { Mask = "0000/00/00" };
        txtAmount = new TextBox(); txtSayyadNumber = new TextBox(); txtDescription = new TextBox();
        txtDocReason = new TextBox(); txtBankName = new TextBox(); txtbank = new TextBox { ReadOnly = true };
        txtFloatAccountName = new TextBox { ReadOnly = true }; txtFloatAccountId = new TextBox { ReadOnly = true };
        txtCheckBookNo = new TextBox { ReadOnly = true }; txtCheckPageNo = new TextBox { ReadOnly = true };
        txtiBanCode = new TextBox(); txtCompanyId = new TextBox(); txtBranchId = new TextBox();
        txtSourceId = new TextBox(); txtSourceModule = new TextBox(); txtSourceDoc = new TextBox(); txtDepositId = new TextBox();
        lblBranchId = new Label(); lblSourceId = new Label(); lblSourceModule = new Label(); lblSourceDoc = new Label();
        lblBanCode = new Label(); lblDepositId = new Label(); label1 = new Label(); label2 = new Label(); label3 = new Label();
        btnSelectFloatAccountName = new Button { Text = "..." }; btnSelectBankAccount = new Button { Text = "..." };
        btnSelectCheckBook = new Button { Text = "..." }; btnSelectCheckPageNo = new Button { Text = "..." };
        BTNSayyad = new Button(); BTNpay = new Button(); BTNEdit = new Button(); btnNext = new Button();
        btndrd = new Button(); BTNREM = new Button(); button1 = new Button(); button2 = new Button(); btnPrevPage = new Button();
        BTNADD = new Button(); BTNDEL = new Button();

        var grid = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, AutoScroll = true, RightToLeft = RightToLeft.Yes };
        void Row(Label label, string text, Control box, Button? button = null)
        {
            label.Text = text; label.AutoSize = true;
            box.Width = 260;
            grid.Controls.Add(label);
            grid.Controls.Add(box);
            grid.Controls.Add(button ?? (Control)new Label());
        }
        Row(lblDocNo, nameof(txtDocNo), txtDocNo);
        Row(new Label(), nameof(TXTDocDate), TXTDocDate);
        Row(label1, nameof(txtFloatAccountName), txtFloatAccountName, btnSelectFloatAccountName);
        Row(new Label(), nameof(txtFloatAccountId), txtFloatAccountId, button1);
        Row(label2, nameof(txtbank), txtbank, btnSelectBankAccount);
        Row(new Label(), nameof(txtBankName), txtBankName, button2);
        Row(new Label(), nameof(txtCheckBookNo), txtCheckBookNo, btnSelectCheckBook);
        Row(label3, nameof(txtCheckPageNo), txtCheckPageNo, btnSelectCheckPageNo);
        Row(new Label(), nameof(txtDueDate), txtDueDate);
        Row(new Label(), nameof(txtAmount), txtAmount);
        Row(new Label(), nameof(txtSayyadNumber), txtSayyadNumber, BTNSayyad);
        Row(new Label(), nameof(txtDocReason), txtDocReason);
        Row(new Label(), nameof(txtDescription), txtDescription);
        TBP1.Controls.Add(grid);
        TBP2.Controls.Add(GVD);

        var extra = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RightToLeft = RightToLeft.Yes };
        void Row3(Label label, string text, Control box)
        {
            label.Text = text; label.AutoSize = true; box.Width = 260;
            extra.Controls.Add(label); extra.Controls.Add(box); extra.Controls.Add(new Label());
        }
        Row3(lblSourceDoc, nameof(txtSourceDoc), txtSourceDoc);
        Row3(lblSourceModule, nameof(txtSourceModule), txtSourceModule);
        Row3(lblSourceId, nameof(txtSourceId), txtSourceId);
        Row3(lblBranchId, nameof(txtBranchId), txtBranchId);
        Row3(new Label(), nameof(txtCompanyId), txtCompanyId);
        Row3(lblBanCode, nameof(txtiBanCode), txtiBanCode);
        Row3(lblDepositId, nameof(txtDepositId), txtDepositId);
        TBP3.Controls.Add(extra);

        BTNSayyad.Text = GeneratedText.ToolTip_BtnSayyad;
        BTNEdit.Text = GeneratedText.ToolTip_BtnEditSayyadCheck;
        btndrd.Text = GeneratedText.ToolTip_ViewLinkedSafeDeposit;
        BTNpay.Text = GeneratedText.ButtonText_BtnSave;
        foreach (var b in new[] { BTNpay, BTNEdit, btndrd })
        {
            b.AutoSize = true; b.Dock = DockStyle.Left; panel1.Controls.Add(b);
        }
        // Buttons the kept code only switches on and off; they carry no work of their own.
        BTNREM.Visible = btnNext.Visible = btnPrevPage.Visible = BTNADD.Visible = BTNDEL.Visible = false;

        CTC.TabPages.AddRange(new[] { TBP1, TBP2, TBP3 });
        Controls.Add(CTC);
        Controls.Add(panel1);
        Controls.Add(toolbarTop);
        ClientSize = new System.Drawing.Size(720, 560);
        RightToLeft = RightToLeft.Yes;
        StartPosition = FormStartPosition.CenterParent;

        toolbarTop.BtnSave.Click += BtnSave_Click;
        toolbarTop.BtnEdit.Click += BtnEdit_Click;
        toolbarTop.BtnExit.Click += BtnExit_Click;
        toolbarTop.BtnAdd.Click += (s, e) => New_Click();
        BTNpay.Click += BtnSave_Click;
        btnSelectFloatAccountName.Click += (s, e) => EventHandlerExtensions.RunSafe(() => OpenFloatAccountSelectionFormAsync(), GeneratedText.ValidationMessages_SelectFloatingAccount);
        button1.Click += BtnClearAccountName_Click;
        btnSelectBankAccount.Click += BtnSelectBankAccount_Click;
        button2.Click += BtnClearBankAccount_Click;
        btnSelectCheckBook.Click += BtnSelectCheckBook_Click;
        txtCheckBookNo.DoubleClick += BtnClearBook_Click;
        btnSelectCheckPageNo.Click += BtnSelectCheckPage_Click;
        txtCheckPageNo.DoubleClick += BtnClearPageNo_Click;
        TXTDocDate.DoubleClick += Txtiban_DoubleClick;
        txtDueDate.DoubleClick += txtDueDate_DoubleClick;
        // A typed date (not only the picker's) reaches the payment, whose DocDate ValidateForm checks.
        TXTDocDate.TextChanged += (s, e) => _ = TxtShamsi_TextChanged();
        txtDueDate.TextChanged += (s, e) => _ = TxtShamsiDueDate_TextChanged();
        BTNSayyad.Click += CreateSayyadNumber_Click;
        BTNEdit.Click += LinkUpdateSayyadi_Click;
        btndrd.Click += LinkDepositDoc_Click;
    }

    /// <summary>Loads the payment (or starts a new one) and fills the controls.</summary>
    private void SetupInitialData()
    {
        InterestingGrid();
        SetupReadOnlyMode();
        ApplyActionPermissions();

        using var context = _dbContextFactory.CreateDbContext();
        if (_isNewMode || _checkPayId == 0)
        {
            _viewModel = new CheckPays
            {
                FiscalYearId = Current.FiscalYearId,
                RecordStatusTypeId = 1,
                CheckPayStatusTypeId = 1,
                UniqueId = Guid.NewGuid(),
                CheckPayDetails = new List<CheckPayDetails>()
            };
            TXTDocDate.Text = DateTimeHelper.ToPersianDate(DateTimeHelper.GetServerDateTime(context));
            txtDueDate.Text = TXTDocDate.Text;
            return;
        }

        _viewModel = context.CheckPays
            .Include(c => c.CheckPayDetails)
            .Include(c => c.FloatAccount)
            .Include(c => c.CheckBook).ThenInclude(b => b.BankAccount)
            .Include(c => c.CheckPage)
            .FirstOrDefault(c => c.Id == _checkPayId);
        if (_viewModel is null)
            return;

        _suppressCheckLookup = true;
        txtDocNo!.Text = _viewModel.DocNo;
        TXTDocDate.Text = DateTimeHelper.ToPersianDate(_viewModel.DocDate);
        txtDueDate.Text = DateTimeHelper.ToPersianDate(_viewModel.DueDate);
        txtAmount.Text = _viewModel.Amount.ToString("0.##");
        txtSayyadNumber.Text = _viewModel.SayyadiId;
        txtDescription.Text = _viewModel.Description;
        txtDocReason.Text = _viewModel.DocReason;
        txtBankName.Text = _viewModel.BankName;
        txtCompanyId.Text = _viewModel.CompanyId.ToString();
        txtBranchId.Text = _viewModel.BranchId.ToString();
        _selectedFloatAccountId = _viewModel.FloatAccountId;
        txtFloatAccountId.Text = _viewModel.FloatAccount?.Code;
        txtFloatAccountName.Text = _viewModel.FloatAccount?.Name;
        _selectedCheckBook = _viewModel.CheckBook;
        _selectedCheckBookId = _viewModel.CheckBookId;
        _selectedCompanyBankAccountId = _viewModel.CheckBook?.BankAccountId ?? 0;
        txtbank.Text = _viewModel.CheckBook?.BankAccount?.Name;
        txtiBanCode.Text = _viewModel.CheckBook?.BankAccount?.ShebaNumber;
        txtCheckBookNo.Text = _viewModel.CheckBook?.Name;
        _selectedCheckPageId = _viewModel.CheckPageId;
        txtCheckPageNo.Text = _viewModel.CheckPage?.PageSerialNo.ToString();
        _suppressCheckLookup = false;
        BindCheckGrid();
    }

    /// <summary>Shows the selected cheque (book, page, description) in the grid.</summary>
    private void BindCheckGrid()
    {
        GVD.DataSource = _selectedCheckPageId == 0
            ? new List<CheckPageCheckDTO>()
            : new List<CheckPageCheckDTO>
            {
                new CheckPageCheckDTO
                {
                    BookNumber = txtCheckBookNo.Text,
                    CheckNumber = txtCheckPageNo.Text,
                    Description = txtDescription.Text,
                    PageAmount = decimal.TryParse(txtAmount.Text, out var amount) ? amount : 0
                }
            };
    }

    /// <summary>Validates, maps and saves the payment through the cheque-payment service.</summary>
    private async Task SavePaymentAsync(bool keepOpen)
    {
        if (_viewModel is null || !ValidateForm())
            return;
        MapFormToViewModel();
        bool isNew = _isNewMode || _viewModel.Id == 0;
        using var context = await _dbContextFactory.CreateDbContextAsync();
        if (!await _checkPayService.SaveCheckPayAsync(context, _viewModel, isNew))
            return;
        DialogResult = DialogResult.OK;
        if (!keepOpen)
            CloseForm();
    }

    /// <summary>Re-opens the saved payment editable when the service allows changing it.</summary>
    private async Task EditPaymentAsync()
    {
        if (_checkPayId == 0 || !await _checkPayService.CanModifyCheckPayAsync(_checkPayId))
            return;
        FormFactory.ShowAndClose(FormFactory.CreateCheckPayForm(_checkPayId, false, false), this);
    }

    private async Task OpenFloatAccountSelectionFormAsync()
    {
        using var selector = new FrmFloatAccountSelector(_dbContextFactory);
        if (selector.ShowDialog(this) != DialogResult.OK || selector.SelectedId == 0)
            return;
        _selectedFloatAccountId = selector.SelectedId;
        txtFloatAccountId.Text = selector.SelectedCode;
        txtFloatAccountName.Text = selector.SelectedTitle;
        await Task.CompletedTask;
    }

    private async Task OpenBankAccountSelectionFormAsync()
    {
        using var context = await _dbContextFactory.CreateDbContextAsync();
        var accounts = await context.BankAccounts.AsNoTracking()
            .Where(a => a.CompanyId == Current.CompanyId)
            .OrderBy(a => a.Code)
            .Select(a => new { a.Id, a.Code, a.Name, a.ShebaNumber })
            .ToListAsync();
        var picked = PickRow(GeneratedText.Form_FrmBankingAccountSelect, accounts.Select(a => (a.Id, $"{a.Code} - {a.Name}")).ToList());
        if (picked is null)
            return;
        var account = accounts.First(a => a.Id == picked.Value);
        if (account.Id != _selectedCompanyBankAccountId)
            ClearSelectedCheckBook();
        _selectedCompanyBankAccountId = account.Id;
        txtbank.Text = account.Name;
        txtBankName.Text = account.Name;
        txtiBanCode.Text = account.ShebaNumber;
    }

    private async Task OpenCheckBookSelectionFormAsync()
    {
        using var context = await _dbContextFactory.CreateDbContextAsync();
        var books = await context.CheckBooks.AsNoTracking()
            .Where(b => b.IsActive && (_selectedCompanyBankAccountId == 0 || b.BankAccountId == _selectedCompanyBankAccountId))
            .OrderBy(b => b.Name)
            .ToListAsync();
        var picked = PickRow(GeneratedText.Form_FrmCheckBookSelect, books.Select(b => (b.Id, $"{b.Name} ({b.FrirsPageSerial})")).ToList());
        if (picked is null)
            return;
        ClearSelectedCheckBook();
        _selectedCheckBook = books.First(b => b.Id == picked.Value);
        _selectedCheckBookId = _selectedCheckBook.Id;
        txtCheckBookNo.Text = _selectedCheckBook.Name;
        if (_selectedCompanyBankAccountId == 0)
        {
            var account = await context.BankAccounts.AsNoTracking().FirstOrDefaultAsync(a => a.Id == _selectedCheckBook.BankAccountId);
            _selectedCompanyBankAccountId = _selectedCheckBook.BankAccountId;
            txtbank.Text = account?.Name;
            txtBankName.Text = account?.Name;
            txtiBanCode.Text = account?.ShebaNumber;
        }
        if (_viewModel != null)
            _viewModel.CheckBookId = _selectedCheckBookId;
    }

    private async Task OpenCheckPageSelectionFormAsync(object sender, EventArgs e)
    {
        if (_selectedCheckBookId == 0)
        {
            await OpenCheckBookSelectionFormAsync();
            if (_selectedCheckBookId == 0)
                return;
        }
        using var context = await _dbContextFactory.CreateDbContextAsync();
        // Free pages: not voided and not used by another payment.
        var pages = await context.CheckPages.AsNoTracking()
            .Where(p => p.CheckBookId == _selectedCheckBookId && !p.IsVoid
                        && !context.CheckPays.Any(c => c.CheckPageId == p.Id && c.Id != _checkPayId))
            .OrderBy(p => p.PageSerialNo)
            .ToListAsync();
        var picked = PickRow(GeneratedText.Form_FrmCheckPageSelect, pages.Select(p => (p.Id, p.PageSerialNo.ToString())).ToList());
        if (picked is null)
            return;
        var page = pages.First(p => p.Id == picked.Value);
        _selectedCheckPageId = page.Id;
        txtCheckPageNo.Text = page.PageSerialNo.ToString();
        if (_viewModel != null)
        {
            _viewModel.CheckBookId = _selectedCheckBookId;
            _viewModel.CheckPageId = page.Id;
            _viewModel.SerialNumber = page.PageSerialNo.ToString();
        }
        BindCheckGrid();
    }

    /// <summary>Opens the Sayyad-number box for entry of the number the bank issued for this cheque.</summary>
    private Task CreateSayyadNumberAsync()
    {
        txtSayyadNumber.ReadOnly = false;
        txtSayyadNumber.Focus();
        return Task.CompletedTask;
    }

    /// <summary>Writes the Sayyad number of the box to the saved payment.</summary>
    private async Task UpdateSayyadNumberAsync()
    {
        if (_checkPayId == 0)
            return;
        using var context = await _dbContextFactory.CreateDbContextAsync();
        var checkPay = await context.CheckPays.FirstOrDefaultAsync(c => c.Id == _checkPayId);
        if (checkPay is null)
            return;
        checkPay.SayyadiId = txtSayyadNumber.Text.Trim();
        checkPay.UpdatedBy = Current.UserId;
        checkPay.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(context);
        await context.SaveChangesAsync();
        if (_viewModel != null)
            _viewModel.SayyadiId = checkPay.SayyadiId;
    }

    /// <summary>Shows the document this payment came from (source document, module and id).</summary>
    private Task ViewLinkedSafeDepositDocAsync()
    {
        CustomMessageBox.Show($"{txtSourceDoc.Text} {txtSourceModule.Text} {txtSourceId.Text}".Trim(), GeneratedText.ToolTip_ViewLinkedSafeDeposit);
        return Task.CompletedTask;
    }

    private Task TxtShamsi_TextChanged()
    {
        if (_viewModel != null && PersianDateValidator.IsValidPersianDate(TXTDocDate.Text, out _))
            _viewModel.DocDate = DateTimeHelper.ToGregorianDate(TXTDocDate.Text);
        return Task.CompletedTask;
    }

    private Task TxtShamsiDueDate_TextChanged()
    {
        if (_viewModel != null && PersianDateValidator.IsValidPersianDate(txtDueDate.Text, out _))
            _viewModel.DueDate = DateTimeHelper.ToGregorianDate(txtDueDate.Text);
        return Task.CompletedTask;
    }

    /// <summary>Small list dialog: returns the id of the row the user picks, or null.</summary>
    private long? PickRow(string title, List<(long Id, string Text)> rows)
    {
        using var dialog = new Form { Text = title, StartPosition = FormStartPosition.CenterParent, Size = new System.Drawing.Size(360, 420), RightToLeft = RightToLeft.Yes };
        var list = new ListBox { Dock = DockStyle.Fill, DataSource = rows.Select(r => r.Text).ToList() };
        list.DoubleClick += (s, e) => { if (list.SelectedIndex >= 0) dialog.DialogResult = DialogResult.OK; };
        var ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
        dialog.Controls.Add(list);
        dialog.Controls.Add(ok);
        dialog.AcceptButton = ok;
        if (dialog.ShowDialog(this) != DialogResult.OK || list.SelectedIndex < 0 || list.SelectedIndex >= rows.Count)
            return null;
        return rows[list.SelectedIndex].Id;
    }
}
