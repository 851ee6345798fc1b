/*
 * Loads or starts a cheque payment into _viewModel and keeps that model in step with the date
 * boxes. It walks the user through the selections in order: bank account, then cheque book, then a
 * free cheque page. Each step queries its own short-lived context from _dbContextFactory, lists
 * the rows through PickRow and stores the chosen id in a field and on the model. Choosing another
 * bank account clears the book, and a page needs a book first. Saving validates and maps the form,
 * then hands the model to _checkPayService.
 */
using Belvivex.App.Controls;
using Belvivex.App.Forms.acc.AccountigSelector;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Helpers;
using Microsoft.EntityFrameworkCore;
using static Belvivex.App.Dtos.Session;

namespace Belvivex.App.Forms.chk.CheckPay;

/// <summary>
/// Members FrmCheckPay.cs and FrmCheckPay.EventsAndSaving.cs call and no piece of the form defines: loading, save/edit and
/// the selection of float account, bank account, cheque book and cheque page.
/// </summary>
public partial class FrmCheckPay
{
    /// <summary>
    /// nameof makes TitleEdit hold the text "TitleEdit".
    /// </summary>
    private const string TitleEdit = nameof(TitleEdit);

    /// <summary>Starts the form's loading (InitControls); typed dates reach the payment as they change.</summary>
    private void SetupInitialData()
    {
        // A typed date (not only the picker's) reaches the payment, whose DocDate ValidateForm checks.
        TXTDocDate.TextChanged += (s, e) => _ = TxtShamsi_TextChanged();
        // NewCheckPayAsync assigns _viewModel before writing both date boxes, so these handlers
        // find a model and copy today's date into DocDate and DueDate.
        txtDueDate.TextChanged += (s, e) => _ = TxtShamsiDueDate_TextChanged();
        // The task is discarded, so SetupInitialData returns before InitControls has finished
        // loading.
        _ = EventHandlerExtensions.RunSafe(InitControls, Constants.ExceptionMessages.ERROR_LOADING_DATA);
    }

    /// <summary>Loads the stored payment with what BindSheetDataWithFloatBodyAsync shows; a new one is started by NewCheckPayAsync.</summary>
    private async Task LoadCheckPayAsync()
    {
        // New mode or a zero id loads nothing and leaves _viewModel as it was.
        if (_isNewMode || _checkPayId == 0)
            return;
        using var context = await _dbContextFactory.CreateDbContextAsync();
        // One query brings the details, float account, page with its book and bank account, and
        // the inserting and updating users. A missing id yields null, and the model outlives the
        // context, which is disposed when the method ends.
        _viewModel = await context.CheckPays
            .Include(c => c.CheckPayDetails)
            .Include(c => c.FloatAccount)
            .Include(c => c.CheckPage).ThenInclude(p => p.CheckBook).ThenInclude(b => b.BankAccount)
            .Include(c => c.InsertedByNavigation)
            .Include(c => c.UpdatedByNavigation)
            .FirstOrDefaultAsync(c => c.Id == _checkPayId);
    }

    /// <summary>A new payment of the session's fiscal year, dated today; the page of the last one is cleared.</summary>
    private async Task NewCheckPayAsync()
    {
        using var context = await _dbContextFactory.CreateDbContextAsync();
        // The status starts as Issued, and UniqueId is a fresh Guid for every new payment.
        _viewModel = new CheckPays
        {
            FiscalYearId = Current.FiscalYearId,
            RecordStatusTypeId = 1,
            CheckPayStatusTypeId = (long)AppEnums.CheckPayStatusEnum.Issued,
            UniqueId = Guid.NewGuid(),
            CheckPayDetails = new List<CheckPayDetails>()
        };
        // Only the page is reset; the bank account and cheque book chosen earlier stay selected
        // for the next payment.
        _selectedCheckPageId = 0;
        txtCheckPageNo.Text = string.Empty;
        // The date comes from the server's clock rather than the local machine, and the due date
        // starts equal to it.
        TXTDocDate.Text = DateTimeHelper.ToPersianDate(DateTimeHelper.GetServerDateTime(context));
        txtDueDate.Text = TXTDocDate.Text;
    }

    /// <summary>Shows the selected cheque (book, page, description) in the grid.</summary>
    private Task BindCheckGridAsync()
    {
        // The grid has no row until a page is picked, then one row read from the text boxes. The
        // amount parses with the current culture: "12500" becomes 12500, while an empty or
        // non-numeric box gives 0.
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
        return Task.CompletedTask;
    }

    /// <summary>Saves and closes, or saves and starts the next payment (FrmCheckPay.EventsAndSaving.cs).</summary>
    private Task<bool> SavePaymentAsync(bool keepOpen) => keepOpen ? SaveAndContinueAsync() : SaveAndCloseAsync();

    /// <summary>Validates, maps and saves the payment through the cheque-payment service.</summary>
    private async Task<bool> SaveCheckPayAsync()
    {
        // A missing model or a failed ValidateForm returns false before any database work.
        if (_viewModel is null || !ValidateForm())
            return false;
        MapFormToViewModel();
        // A model without an Id is treated as new even outside new mode, so Id 0 with _isNewMode
        // false still counts as an insert.
        bool isNew = _isNewMode || _viewModel.Id == 0;
        using var context = await _dbContextFactory.CreateDbContextAsync();
        return await _checkPayService.SaveCheckPayAsync(context, _viewModel, isNew);
    }

    /// <summary>Re-opens the saved payment editable when the service allows changing it.</summary>
    private async Task EditPaymentAsync()
    {
        // Returns silently when the payment is unsaved or the service refuses changes.
        if (_checkPayId == 0 || !await _checkPayService.CanModifyCheckPayAsync(_checkPayId))
            return;
        // Opens a fresh form for the same id with both flags false, which are the arguments the
        // list passes for an editable payment, and closes this one.
        FormFactory.ShowAndClose(FormFactory.CreateCheckPayForm(_checkPayId, false, false), this);
    }

    private async Task OpenFloatAccountSelectionFormAsync()
    {
        using var selector = new FrmFloatAccountSelector(_dbContextFactory);
        // A cancelled dialog or an id of 0 keeps the previous float account.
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
        // Only the session company's accounts are listed, ordered by code.
        var accounts = await context.BankAccounts.AsNoTracking()
            .Where(a => a.CompanyId == Current.CompanyId)
            .OrderBy(a => a.Code)
            .Select(a => new { a.Id, a.Code, a.Name, a.ShebaNumber })
            .ToListAsync();
        // Each row reads "code - name", so code 1010 with name Main shows as "1010 - Main".
        var picked = PickRow(GeneratedText.Form_FrmBankingAccountSelect, accounts.Select(a => (a.Id, $"{a.Code} - {a.Name}")).ToList());
        if (picked is null)
            return;
        // First cannot miss, because the picked id came from this same list.
        var account = accounts.First(a => a.Id == picked.Value);
        // A different account drops the chosen book, so a book of the old account is never kept;
        // choosing the same account keeps it.
        if (account.Id != _selectedCompanyBankAccountId)
            ClearSelectedCheckBook();
        _selectedCompanyBankAccountId = account.Id;
        txtbank.Text = account.Name;
        txtBankName.Text = account.Name;
    }

    private async Task OpenCheckBookSelectionFormAsync()
    {
        using var context = await _dbContextFactory.CreateDbContextAsync();
        // Only active books are listed. With no account chosen (0), active books of every bank
        // account appear.
        var books = await context.CheckBooks.AsNoTracking()
            .Where(b => b.IsActive && (_selectedCompanyBankAccountId == 0 || b.BankAccountId == _selectedCompanyBankAccountId))
            .OrderBy(b => b.Name)
            .ToListAsync();
        // Rows show the book name followed by its first page serial in parentheses.
        var picked = PickRow(GeneratedText.Form_FrmCheckBookSelect, books.Select(b => (b.Id, $"{b.Name} ({b.FrirsPageSerial})")).ToList());
        if (picked is null)
            return;
        ClearSelectedCheckBook();
        _selectedCheckBook = books.First(b => b.Id == picked.Value);
        _selectedCheckBookId = _selectedCheckBook.Id;
        txtCheckBookNo.Text = _selectedCheckBook.Name;
        // When the book is picked before any account, the book's account becomes the selection and
        // both bank boxes show its name, or null if that account row is missing.
        if (_selectedCompanyBankAccountId == 0)
        {
            var account = await context.BankAccounts.AsNoTracking().FirstOrDefaultAsync(a => a.Id == _selectedCheckBook.BankAccountId);
            _selectedCompanyBankAccountId = _selectedCheckBook.BankAccountId;
            txtbank.Text = account?.Name;
            txtBankName.Text = account?.Name;
        }
        // Only the book id goes to the model here; the page is set when a page is picked.
        if (_viewModel != null)
            _viewModel.CheckBookId = _selectedCheckBookId;
    }

    private async Task OpenCheckPageSelectionFormAsync(object sender, EventArgs e)
    {
        // Without a book, the book picker opens first, and cancelling it ends the page selection.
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
        // The model's SerialNumber is the page serial as text, so it always matches the page
        // chosen.
        if (_viewModel != null)
        {
            _viewModel.CheckBookId = _selectedCheckBookId;
            _viewModel.CheckPageId = page.Id;
            _viewModel.SerialNumber = page.PageSerialNo.ToString();
        }
        // The grid is rebound so it shows the newly chosen page.
        await BindCheckGridAsync();
    }

    /// <summary>Opens the Sayyad-number box for entry of the number the bank issued for this cheque.</summary>
    private Task CreateSayyadNumberAsync()
    {
        // This only unlocks and focuses the box; nothing is stored until UpdateSayyadNumberAsync
        // runs.
        txtSayyadNumber.ReadOnly = false;
        txtSayyadNumber.Focus();
        return Task.CompletedTask;
    }

    /// <summary>Writes the Sayyad number of the box to the saved payment.</summary>
    private async Task UpdateSayyadNumberAsync()
    {
        // Only a saved payment is updated. It is written directly through its own context with the
        // user and server time, then copied to _viewModel so a later save keeps it.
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
        // The three boxes are joined with spaces and Trim removes the outer ones, so three empty
        // boxes give an empty message.
        CustomMessageBox.Show($"{txtSourceDoc.Text} {txtSourceModule.Text} {txtSourceId.Text}".Trim(), GeneratedText.ToolTip_ViewLinkedSafeDeposit);
        return Task.CompletedTask;
    }

    private Task TxtShamsi_TextChanged()
    {
        // An invalid or half-typed date is ignored and the model keeps its last valid DocDate; the
        // due-date handler below works the same way.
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
        // The dialog is built for each call, runs right to left at 360 by 420 pixels and is
        // centred on this form.
        using var dialog = new Form { Text = title, StartPosition = FormStartPosition.CenterParent, Size = new System.Drawing.Size(360, 420), RightToLeft = RightToLeft.Yes };
        var list = new ListBox { Dock = DockStyle.Fill, DataSource = rows.Select(r => r.Text).ToList() };
        // A double-click accepts only when a row is selected.
        list.DoubleClick += (s, e) => { if (list.SelectedIndex >= 0) dialog.DialogResult = DialogResult.OK; };
        var ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
        dialog.Controls.Add(list);
        dialog.Controls.Add(ok);
        // Enter triggers the OK button, which closes the dialog with OK.
        dialog.AcceptButton = ok;
        // Closing, cancelling or an index out of range gives null, and an empty rows list can
        // never return an id. The list shows rows in their own order, so the index maps straight
        // back to the id.
        if (dialog.ShowDialog(this) != DialogResult.OK || list.SelectedIndex < 0 || list.SelectedIndex >= rows.Count)
            return null;
        return rows[list.SelectedIndex].Id;
    }
}
