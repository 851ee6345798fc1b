/*
 * Runs the cheque-payment list: wires the toolbar and date buttons, sets the date range to the
 * fiscal year, and fills the grid through LoadBranchDataAsync. Each load cancels the one before
 * it, and only the newest load that was not cancelled fills the grid. Row actions either open the
 * payment form through FormFactory or call ICheckPayService with a fresh context. Most of them
 * reload the list after a change.
 */
using Belvivex.App.Controls;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.Chk;
using Belvivex.Core.Constants;
using Belvivex.Core.Helpers;
using Microsoft.EntityFrameworkCore;
using static Belvivex.App.Dtos.Session;

namespace Belvivex.App.Forms.chk.CheckPay;

/// <summary>
/// Members FrmCheckPayList.cs calls and no built piece defines: the toolbar wiring, the list load and the
/// row actions (edit, status change, delete, info, description) through ICheckPayService.
/// </summary>
public partial class FrmCheckPayList
{
    /// <summary>The toolbar's buttons and the date buttons on the designer's handlers.</summary>
    private void WireToolbar()
    {
        // _toolbar must already be set when this runs; the ! only silences the nullable warning.
        _toolbar!.BtnAdd.Click += Toolbar_AddClick;
        _toolbar.BtnEdit.Click += Toolbar_EditClick;
        _toolbar.BtnView.Click += Toolbar_ViewClick;
        _toolbar.BtnDelete.Click += Toolbar_DeleteClick;
        // Both the refresh button and a change of the status box reload the list.
        _toolbar.BtnRefresh.Click += Toolbar_LoadBranchData;
        _toolbar.BtnCustom1.Click += Toolbar_InfoViewerClick;
        _toolbar.BtnProfileView.Click += Toolbar_FullViewClick;
        _toolbar.BtnPersonWorkSheet.Click += Toolbar_PersonWorkSheetClick;
        _toolbar.BtnToPDF.Click += Toolbar_ToPdfClick;
        _toolbar.BtnToExcel.Click += Toolbar_ToExcelClick;
        _toolbar.BtnToChart.Click += Toolbar_ToChartClick;
        _toolbar.BtnExit.Click += (s, x) => Toolbar_Exit();
        _toolbar.CmbSelectTypeIndexChanged += Toolbar_LoadBranchData;
        // _btnSearch opens the picker for the From box and _btnAddPay the one for the To box; the
        // chosen date is written back into that same box.
        _btnSearch.Click += (s, x) => FrmPersianDatePicker.ShowDatePicker(_txtDateFrom!, date => _txtDateFrom!.Text = date, this, true, 10, _txtDateFrom!.Text);
        _btnAddPay!.Click += (s, x) => FrmPersianDatePicker.ShowDatePicker(_txtDateTo!, date => _txtDateTo!.Text = date, this, true, 10, _txtDateTo!.Text);
    }

    private Task InitializeAsync()
    {
        WireToolbar();
        LoadFormPermissions();
        // The range defaults to the session fiscal year's start and end dates; no load happens
        // here.
        _txtDateFrom!.Text = DateTimeHelper.ToPersianDate(Current.FiscalYearStartDate);
        _txtDateTo!.Text = DateTimeHelper.ToPersianDate(Current.FiscalYearEndDate);
        return Task.CompletedTask;
    }

    /// <summary>Loads the cheque payments of the current company/branch and fiscal year, filtered by the
    /// date range and the status chosen in the toolbar (0 = all).</summary>
    private async Task LoadBranchDataAsync()
    {
        // Cancelling the previous token makes an older load stop before it touches the grid, for
        // example when the status is changed twice quickly.
        _searchCancellationTokenSource?.Cancel();
        _searchCancellationTokenSource = new CancellationTokenSource();
        var token = _searchCancellationTokenSource.Token;
        // A SelectedValue that is null or not a long gives 0, which means no status filter.
        long status = _toolbar!.CmbSelectType.SelectedValue is long s ? s : 0;
        // An invalid box drops that bound, so an empty From with a valid To lists every payment up
        // to To.
        DateTime? from = PersianDateValidator.IsValidPersianDate(_txtDateFrom!.Text, out _) ? DateTimeHelper.ToGregorianDate(_txtDateFrom.Text) : null;
        DateTime? to = PersianDateValidator.IsValidPersianDate(_txtDateTo!.Text, out _) ? DateTimeHelper.ToGregorianDate(_txtDateTo.Text) : null;

        using var context = await _dbContextFactory.CreateDbContextAsync(token);
        // Rows are always limited to the session company, branch and fiscal year, whatever the
        // filters say.
        var query = context.CheckPays.AsNoTracking()
            .Where(c => c.CompanyId == Current.CompanyId && c.BranchId == Current.BranchId && c.FiscalYearId == Current.FiscalYearId);
        if (status != 0)
            query = query.Where(c => c.CheckPayStatusTypeId == status);
        if (from.HasValue)
            query = query.Where(c => c.DocDate >= from.Value);
        if (to.HasValue)
            query = query.Where(c => c.DocDate <= to.Value);
        // Newest documents come first, and ties go to the higher Id; the navigation names are read
        // inside the same query.
        var load = query
            .OrderByDescending(c => c.DocDate).ThenByDescending(c => c.Id)
            .Select(c => new
            {
                c.Id, c.DocNo, c.DocDate, c.DueDate, c.BankName, c.SerialNumber, c.SayyadiId, c.Amount,
                c.CheckPayStatusTypeId, c.Description, c.FloatAccountId,
                FloatAccountName = c.FloatAccount.Name, PersonId = c.FloatAccount.PersonId, CheckBookName = c.CheckBook.Name
            })
            .ToListAsync(token);
        // A load cancelled by the next one (the status box's change) ends quietly: its query throws a SqlException.
        try { await load; } catch (Exception) when (token.IsCancellationRequested) { return; }
        // load has already completed successfully here, so Result returns without blocking.
        var rows = load.Result;
        // A newer load or a closed form leaves the grid untouched.
        if (token.IsCancellationRequested || IsDisposed)
            return;
        // Dates become Persian text, and a float account without a person gives PersonId 0.
        _dataGridView.DataSource = rows.Select(c => new CheckPayListItemViewModel
        {
            Id = c.Id, DocNo = c.DocNo, DocDate = DateTimeHelper.ToPersianDate(c.DocDate), DueDate = DateTimeHelper.ToPersianDate(c.DueDate),
            FloatAccountName = c.FloatAccountName, BankName = c.BankName, CheckBookName = c.CheckBookName, SerialNumber = c.SerialNumber,
            SayyadiId = c.SayyadiId, Amount = c.Amount, CheckPayStatusTypeId = c.CheckPayStatusTypeId, Description = c.Description,
            PersonFloatAccountId = c.FloatAccountId, PersonId = c.PersonId ?? 0
        }).ToList();
    }

    /// <summary>
    /// Null when there is no current row or its bound item is not a list item.
    /// </summary>
    private CheckPayListItemViewModel? SelectedItem => _dataGridView.CurrentRow?.DataBoundItem as CheckPayListItemViewModel;

    private async Task AddCheckPayAsync()
    {
        // Id 0 with true opens a new payment, and the list reloads only when the form returns OK.
        using var form = FormFactory.CreateCheckPayForm(0, true, false);
        if (form.ShowDialog(this) == DialogResult.OK)
            await LoadBranchDataAsync();
    }

    /// <summary>Opens the selected payment editable when the service allows changing it, else read-only.</summary>
    private async Task EditSelectedItemAsync()
    {
        if (SelectedItem is not { } item)
            return;
        // When the service refuses changes, the form opens read-only.
        bool canModify = await _checkPayService.CanModifyCheckPayAsync(item.Id);
        using var form = FormFactory.CreateCheckPayForm(item.Id, false, !canModify);
        if (form.ShowDialog(this) == DialogResult.OK)
            await LoadBranchDataAsync();
    }

    private Task ViewSelectedItemAsync()
    {
        if (SelectedItem is not { } item)
            return Task.CompletedTask;
        // Always read-only and never followed by a reload.
        using var form = FormFactory.CreateCheckPayForm(item.Id, false, true);
        form.ShowDialog(this);
        return Task.CompletedTask;
    }

    /// <summary>Moves the selected cheque on: an issued cheque is passed (cashed from its bank account) or
    /// returned; a passed/returned one has its last operation cancelled.</summary>
    private async Task ChangeStatusAsync()
    {
        if (SelectedItem is not { } item)
            return;
        using var context = await _dbContextFactory.CreateDbContextAsync();
        var checkPay = await context.CheckPays.Include(c => c.CheckBook).ThenInclude(b => b.BankAccount)
            .Include(c => c.CheckPayDetails)
            .FirstOrDefaultAsync(c => c.Id == item.Id);
        if (checkPay is null)
            return;
        // The server date with its time removed is passed as the operation date.
        var today = DateTimeHelper.GetServerDateTime(context).Date;
        bool done;
        if (checkPay.CheckPayStatusTypeId == (long)AppEnums.CheckPayStatusEnum.Issued)
        {
            // Only a cancelled input returns null and stops; an empty description still goes
            // ahead.
            var description = ShowTextInputDialog("شرح تغییر وضعیت چک را وارد کنید:", Text, this);
            if (description is null)
                return;
            var answer = DialogHelper.ShowYesNoCancel($"آیا چک پرداخت به شماره سریال '{item.SerialNumber}' پاس شود؟" +
                    "\n\nبرای پاس کردن چک روی دکمه بله و برای برگشت زدن آن روی دکمه خیر کلیک کنید. با انصراف یا بستن این پیام وضعیت چک تغییر نمی‌کند.", "تغییر وضعیت چک پرداخت");
            if (answer == DialogResult.Cancel)
                return;
            // Yes cashes the cheque against the float account of the book's bank account (0 when
            // the book or account is missing), and No returns it.
            done = answer == DialogResult.Yes
                ? await _checkPayService.EncashCheckAsync(context, checkPay, checkPay.CheckBook?.BankAccount?.FloatAccountId ?? 0, description, today)
                : await _checkPayService.ReturnCheckAsync(context, checkPay, description, today);
        }
        else
        {
            // Any status other than Issued can only have its last operation cancelled, after a
            // confirmation.
            if (!DialogHelper.ShowQuestion($"آیا از لغو آخرین عملیات چک پرداخت به شماره سریال '{item.SerialNumber}' اطمینان دارید؟", "لغو آخرین عملیات"))
                return;
            done = await _checkPayService.CancelCheckPayLastOperationAsync(context, checkPay);
        }
        // The list reloads only when the service reports success.
        if (done)
            await LoadBranchDataAsync();
    }

    private async Task MultiDeleteAsync()
    {
        var ids = _dataGridView.SelectedRows.Cast<DataGridViewRow>()
            .Select(r => r.DataBoundItem).OfType<CheckPayListItemViewModel>().Select(i => i.Id).ToList();
        // With no selected rows, the current row is deleted alone.
        if (ids.Count == 0 && SelectedItem is { } current)
            ids.Add(current.Id);
        if (ids.Count == 0 || !DialogHelper.ShowQuestion($"آیا از حذف {ids.Count} چک پرداخت انتخاب شده اطمینان دارید؟", "حذف رکورد"))
            return;
        // Each id gets its own context; an exception stops the loop and skips the reload.
        foreach (var id in ids)
        {
            using var context = await _dbContextFactory.CreateDbContextAsync();
            await _checkPayService.DeleteCheckPayAsync(context, id);
        }
        await LoadBranchDataAsync();
    }

    private Task OpenInfoViewerAsync()
    {
        // Nothing is shown without a selected row, and the amount uses N0 format.
        if (SelectedItem is { } item)
            CustomMessageBox.Show(
                $"{item.DocNo}\n{item.DocDate} / {item.DueDate}\n{item.FloatAccountName}\n{item.BankName} {item.CheckBookName} {item.SerialNumber}\n{item.SayyadiId}\n{item.Amount:N0}\n{item.Description}",
                Text);
        return Task.CompletedTask;
    }

    /// <summary>Appends a line the user types to the selected payment's description.</summary>
    private async Task AddDescriptionAsync()
    {
        if (SelectedItem is not { } item)
            return;
        var text = ShowTextInputDialog("توضیح افزودنی به شرح چک را وارد کنید:", Text, this);
        // A cancelled input or blank text changes nothing.
        if (string.IsNullOrWhiteSpace(text))
            return;
        using var context = await _dbContextFactory.CreateDbContextAsync();
        var checkPay = await context.CheckPays.FirstOrDefaultAsync(c => c.Id == item.Id);
        if (checkPay is null)
            return;
        // An empty description is replaced outright, otherwise the text is added on a new line, so
        // "A" plus "B" becomes "A" newline "B".
        checkPay.Description = string.IsNullOrWhiteSpace(checkPay.Description) ? text : checkPay.Description + Environment.NewLine + text;
        checkPay.UpdatedBy = Current.UserId;
        checkPay.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(context);
        await context.SaveChangesAsync();
        await LoadBranchDataAsync();
    }
}
