/*
 * Lets the user take a set of received checks, chosen by id, and deposit them into one bank
 * account. The constructor builds the grid columns and applies the save permission. On load, the
 * bank combo is filled first, then the checks are read and bound, so the automatic bank pick can
 * find items in the combo's list. Deleting rows or dropping already-deposited checks keeps
 * `_checkRecs` and `_checkRecIds` in step, because saving reloads checks by those ids. Saving runs
 * in one transaction: it adds a detail row per check, marks each check deposited, asks the
 * accounting service for a document per check, and commits only if every document succeeds.
 */
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services.acc;
using Belvivex.Core.Constants;
using static Belvivex.Core.Constants.AppEnums;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.chk.CheckRec;

public partial class FrmDepositingCheckInBank : BaseForm
{
    /// <summary>
    /// One grid row per check. It is built in `SetDataGridView` and bound through `_bindingSource`;
    /// the columns find its properties by name through `DataPropertyName`.
    /// </summary>
    public class CheckDepositViewModel
    {
        public int RowNumber { get; set; }
        public long Id { get; set; }
        public string SerialNumber { get; set; } = null!;
        public string? BankName { get; set; }
        public string FloatAccountCode { get; set; } = null!;
        public string FloatAccountName { get; set; } = null!;
        public decimal Amount { get; set; }
        public string StatusName { get; set; } = null!;
        public string? TargetBankName { get; set; }
    }

    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    private readonly IAccountingDocumentService _accountingDocumentService;
    /// <summary>
    /// The ids to show and deposit. The list is replaced or shrunk whenever checks are dropped from
    /// the list.
    /// </summary>
    private List<long> _checkRecIds = [];
    /// <summary>
    /// Untracked entities loaded for display. They are reloaded with tracking at save time.
    /// </summary>
    private List<CheckRecs> _checkRecs = [];
    private SortableBindingList<CheckDepositViewModel> _bindingSource;

    public FrmDepositingCheckInBank(
        List<long> checkRecIds,
        IDbContextFactory<DBContext> dbContextFactory,
        IAccountingDocumentService accountingDocumentService)
    {
        InitializeComponent();
        _dbContextFactory = dbContextFactory;
        _checkRecIds = checkRecIds;
        _accountingDocumentService = accountingDocumentService;
        _bindingSource = new SortableBindingList<CheckDepositViewModel>();
        // `LoadDataAsync` only sets up controls and columns. The checks themselves are loaded
        // later, from the `Load` event.
        this.RunWithHiddenLoading(LoadDataAsync);
    }

    private async Task LoadDataAsync()
    {
        InitializeControlStates();
        InitializeDataGridView();
    }

    private void InitializeControlStates()
    {
      // Only the permission decides visibility here. `RunPostedCheckValidationAsync` can still
      // hide the button afterwards when every check is already deposited.
      btnSave.Visible = PermissionService.Check(TaskTypes.ForwardingTheCheckToTheBank);
    }

    private void InitializeDataGridView()
    {
      dgvChecks.Columns.Clear();
      dgvChecks.AutoGenerateColumns = false;
      dgvChecks.AllowUserToAddRows = false;
      dgvChecks.ReadOnly = true;
      dgvChecks.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      dgvChecks.ShowTotals = true;
      // This must match the `Name` of the amount column added below, so the totals row sums that
      // column.
      dgvChecks.ColumnsToSum.Add("Amount");

      // This hidden column is the only link from a grid row back to its check. The delete handler
      // reads it.
      dgvChecks.Columns.Add(new DataGridViewTextBoxColumn { Name = "Id", DataPropertyName = "Id", Visible = false });
      dgvChecks.Columns.Add(new DataGridViewTextBoxColumn { Name = "RowNumber", HeaderText = "ردیف", Width = 45, DataPropertyName = "RowNumber", ReadOnly = true });
      dgvChecks.Columns.Add(new DataGridViewTextBoxColumn { Name = "SerialNumber", HeaderText = "شماره سند مرجع", Width = 115, DataPropertyName = "SerialNumber", ReadOnly = true });
      dgvChecks.Columns.Add(new DataGridViewTextBoxColumn { Name = "BankName", HeaderText = "نام بانک", Width = 100, DataPropertyName = "BankName", ReadOnly = true });
      dgvChecks.Columns.Add(new DataGridViewTextBoxColumn { Name = "FloatAccountCode", HeaderText = "کد حساب", Width = 70, DataPropertyName = "FloatAccountCode", ReadOnly = true });
      dgvChecks.Columns.Add(new DataGridViewTextBoxColumn { Name = "FloatAccountName", HeaderText = "نام حساب", Width = 170, DataPropertyName = "FloatAccountName", ReadOnly = true });
      dgvChecks.Columns.Add(new DataGridViewTextBoxColumn { Name = "Amount", HeaderText = "مبلغ", Width = 110, DataPropertyName = "Amount", DefaultCellStyle = new DataGridViewCellStyle { Format = "N0", Alignment = DataGridViewContentAlignment.MiddleLeft }, ReadOnly = true });
      dgvChecks.Columns.Add(new DataGridViewTextBoxColumn { Name = "StatusName", HeaderText = "وضعیت", Width = 90, DataPropertyName = "StatusName", ReadOnly = true });
      dgvChecks.Columns.Add(new DataGridViewTextBoxColumn { Name = "TargetBankName", HeaderText = "بانک مقصد", Width = 100, DataPropertyName = "TargetBankName", ReadOnly = true });
    }

    private void OnFormLoad(object? sender, EventArgs e)
    {
      // The combo must be filled before the grid loads. `LoadComboBoxDataAsync` therefore ends by
      // calling `LoadDataGridViewAsync` instead of the two running side by side.
      EventHandlerExtensions.RunSafe(LoadComboBoxDataAsync, "بارگذاری فرم واگذاری چک");
    }

    private async Task LoadDataGridViewAsync()
    {
      await using var context = await _dbContextFactory.CreateDbContextAsync();
      // There is no status filter here. Checks that are already deposited are handled afterwards
      // by `RunPostedCheckValidationAsync`.
      var checkRecs = await context.CheckRecs
        .AsNoTracking()
        .Include(x => x.FloatAccount)
        .Include(x => x.TargetBankAccount)
        .Where(x => _checkRecIds.Contains(x.Id))
        .ToListAsync();
      _checkRecs.Clear();
      _checkRecs.AddRange(checkRecs);
      // When no ids match, the form stays open with an empty grid and all later steps are skipped.
      if (!_checkRecs.Any())
      {
        CustomMessageBox.Show("رکوردی با وضعیت «ثبت» یافت نشد.", "خطا", icon: MessageBoxIcon.Warning);
        return;
      }
      // The order matters. The grid is bound first, then a bank is picked from the checks' float
      // accounts, and then the status check may drop rows and override that pick.
      SetDataGridView();
      await LoadBankOnFirstCheckTargetAsync();
      await RunPostedCheckValidationAsync();
    }

    private void OnDateClick(object? sender, EventArgs e)
    {
      var currentDate = txtDate.Text;
      // The picker starts from whatever date is in the box and writes the chosen date straight
      // back into it.
      FrmPersianDatePicker.ShowDatePicker(txtDate, x => txtDate.Text = x, this, initialDate: currentDate);
    }

    private void SetDataGridView()
    {
      // Row numbers come from list position, so they are renumbered on every rebuild. For example,
      // after deleting row 2 of 3, the old row 3 shows as 2.
      var viewModelList = _checkRecs.Select((p, index) => new CheckDepositViewModel
      {
        RowNumber = index + 1,
        Id = p.Id,
        SerialNumber = p.SerialNumber,
        BankName = p.BankName,
        FloatAccountCode = p.FloatAccount?.Code ?? string.Empty,
        FloatAccountName = p.FloatAccount?.Name ?? string.Empty,
        Amount = p.Amount,
        StatusName = AppEnumHelper.GetName<CheckRecStatusEnum>(p.CheckRecStatusTypeId),
        TargetBankName = p.TargetBankAccount?.Name ?? "نامشخص"
      }).ToList();

      // A new binding list is made on every call instead of editing the old one.
      _bindingSource = new SortableBindingList<CheckDepositViewModel>(viewModelList);
      dgvChecks.DataSource = _bindingSource;
    }

    private async Task LoadBankOnFirstCheckTargetAsync()
    {
      if (!_checkRecs.Any()) return;
      // A bank is selected only if all checks share exactly one positive float account. For ids
      // {5, 5} it selects 5; for {5, 7} the combo is left as it is.
      var floatAccountIds = _checkRecs.Where(x => x.FloatAccountId > 0)
        .Select(x => x.FloatAccountId)
        .Distinct()
        .ToList();

      if (floatAccountIds.Count != 1) return;
      var floatAccountId = floatAccountIds.First();
      // Nothing happens until `LoadComboBoxDataAsync` has set the combo's data source to a
      // `List<FloatAccounts>`. A float account that is missing from that bank list is also
      // ignored.
      if(cmbBank.DataSource is not List<FloatAccounts> floatAccounts) return;
      var bankFloatAccount = floatAccounts.FirstOrDefault(x => x.Id == floatAccountId);
      if (bankFloatAccount is not null)
      {
        cmbBank.SelectedItem = bankFloatAccount;
      }
    }

    private async Task RunPostedCheckValidationAsync()
    {
      // The caller has already returned on an empty list, so at least one check exists here and
      // `All` cannot be true by being empty.
      if (_checkRecs.All(x => x.CheckRecStatusTypeId == (long)CheckRecStatusEnum.BankDeposited))
      {
        cmbBank.Enabled = false;
        txtDescription.Enabled = false;
        txtDate.Enabled = false;
        btnSave.Visible = false;
        CustomMessageBox.Show("تمامی چک های لیست واگذار می باشند.", "واگذاری چک",
          icon: MessageBoxIcon.Information);
        return;
      }
      var depositedChecks = _checkRecs.Where(x => x.CheckRecStatusTypeId == (long)CheckRecStatusEnum.BankDeposited).ToList();
      if (depositedChecks.Any())
      {
        var serialNumbers = string.Join(", ", depositedChecks.Select(x => x.SerialNumber));
        if (DialogHelper.ShowQuestion($"چک های با شماره سریال {serialNumbers} غیر از وضعیت «ثبت» می باشند. آیا مایل به حذف از لیست می باشید؟", "واگذاری چک"))
        {
          // Both lists are replaced, so the save query later reloads only the remaining ids.
          var remainingList = _checkRecs.Where(x => x.CheckRecStatusTypeId != (long)CheckRecStatusEnum.BankDeposited).ToList();
          _checkRecs = remainingList;
          _checkRecIds = _checkRecs.Select(x => x.Id).ToList();
          SetDataGridView();
        }
        else
        {
          // If the user refuses to drop the deposited checks, the form closes without saving
          // anything.
          if (!IsDisposed)
            Close();
          return;
        }
      }
      // If any check already has a target bank account, this choice replaces the selection made by
      // `LoadBankOnFirstCheckTargetAsync`.
      var firstTargetCheck = _checkRecs.FirstOrDefault(x => x.TargetBankAccountId.HasValue);
      if (firstTargetCheck != null)
        await LoadBankByCheckTargetAsync(firstTargetCheck);
    }

    private async Task LoadComboBoxDataAsync()
    {
      txtDate.Text = DateTimeHelper.GetCurrentPersianDate();
      await using var context = await _dbContextFactory.CreateDbContextAsync();
      // Only active float accounts whose type's parent is the bank type are listed, ordered by
      // code.
      var floatAccounts = await context.FloatAccounts.AsNoTracking()
        .Include(x => x.FloatAccountType)
        .Where(x => x.FloatAccountType!.ParentId == (long)FloatAccountTypeEnum.Bank &&
                    x.IsActive)
        .OrderBy(x => x.Code)
        .ToListAsync();
        
      cmbBank.DataSource = floatAccounts;
      cmbBank.DisplayMember = "Name";
      cmbBank.ValueMember = "Id";
      // With no selection, the user must choose a bank unless one of the automatic picks fills it
      // in.
      cmbBank.SelectedIndex = -1;
      await LoadDataGridViewAsync();
    }

    private async Task LoadBankByCheckTargetAsync(CheckRecs posted)
    {
      // Null or non-positive target ids are ignored. The target bank account is mapped to its
      // float account, because the combo holds float accounts, not bank accounts.
      if (!posted.TargetBankAccountId.HasValue || posted.TargetBankAccountId.Value <= 0) return;
      await using var context = await _dbContextFactory.CreateDbContextAsync();
      var targetBankAccount = await context.BankAccounts
        .FirstOrDefaultAsync(x => x.Id == posted.TargetBankAccountId!.Value);
      if (targetBankAccount is not null && targetBankAccount.FloatAccountId > 0)
      {
        var bankFloatAccount = cmbBank.DataSource as List<FloatAccounts>;
        if (bankFloatAccount is not null)
        {
          var selected = bankFloatAccount.FirstOrDefault(x => x.Id == targetBankAccount.FloatAccountId);
          if (selected is not null)
          {
            cmbBank.SelectedItem = selected;
          }
        }
      }
    }

    private async Task OnBtnDeleteRowClickAsync()
    {
      if (dgvChecks.CurrentRow is null) return;
      // An empty `Id` cell becomes 0, and 0 is treated as "no row".
      var id = Convert.ToInt64(dgvChecks.CurrentRow.Cells["Id"]?.Value ?? 0);
      if (id == 0) return;
      var targetRecord = _checkRecs.FirstOrDefault(x => x.Id == id);
      if (targetRecord is null) return;
      _checkRecs.Remove(targetRecord);
      // The id list is kept in step, since saving reloads checks from `_checkRecIds`.
      _checkRecIds.Remove(id);
      if (!_checkRecs.Any())
      {
        // When the last row is removed, the grid is unbound and the form closes.
        dgvChecks.DataSource = null;
        if (!IsDisposed)
          Close();
        return;
      }
      SetDataGridView();
      // Removing a row can leave checks that all share one float account, so the automatic bank
      // pick is run again.
      await LoadBankOnFirstCheckTargetAsync();
    }

    private void OnBtnSaveClick(object? sender, EventArgs e)
    {
      EventHandlerExtensions.RunSafe(OnBtnSaveClickAsync, "واگذاری چک به بانک");
    }

    private async Task OnBtnSaveClickAsync()
    {
      await ButtonHelper.RunFullLockAsync(btnSave, HandleButtonTransferCheckClick);
    }

    private void OnBtnExitClick(object sender, EventArgs e)
    {
      if (IsDisposed) return;
        Close();
    }

    private void OnBtnDeleteRowClick(object? sender, EventArgs e)
    {
      EventHandlerExtensions.RunSafe(OnBtnDeleteRowClickAsync, "حذف ردیف");
    }

    /// <summary>
    /// Returns true on a committed deposit, or when the form was already disposed after the commit.
    /// Progress goes 10/20/30 for checks, 35 to 65 for detail rows, 65 to 90 for documents, then 95
    /// and 100.
    /// </summary>
    private async Task<bool> HandleButtonTransferCheckClick()
    {
      FrmMain.SetProgress(true, 0, 100);
      try
      {
        await using var context = await this._dbContextFactory.CreateDbContextAsync();
        // The early `return false` paths below never commit. `await using` disposes the
        // transaction without committing, and no changes have been saved at that point.
        await using var transaction = await context.Database.BeginTransactionAsync();
        try
        {
          FrmMain.UpdateProgressWithPercent(10, 100, "در حال بررسی اطلاعات");
          // These entities are tracked, unlike the ones used for display, so the property changes
          // in the loop are written by `SaveChangesAsync`.
          var checkRecs = await context.CheckRecs.Where(x => this._checkRecIds.Contains(x.Id)).ToListAsync();
          if (!checkRecs.Any())
          {
            CustomMessageBox.Show("رکورد قابل واگذاری یافت نشد.", "خطا", icon: MessageBoxIcon.Warning);
            return false;
          }
          FrmMain.UpdateProgressWithPercent(20, 100, "در حال بررسی اطلاعات");
          // This also shows the Yes/No confirmation. A "No" comes back as an invalid result with
          // its own message.
          var validationResult = await this.ValidateValuesInputAsync(checkRecs);
          if (!validationResult.IsValid)
          {
            CustomMessageBox.Show(validationResult.ErrorMessage, "خطا", icon: MessageBoxIcon.Warning);
            return false;
          }
          FrmMain.UpdateProgressWithPercent(30, 100, "در حال بررسی اطلاعات");
          // The selected value must be a boxed `long`. The combo's `ValueMember` is `Id`, so the
          // float account id's type decides whether this passes.
          if (cmbBank.SelectedValue is not long fAccountId || cmbBank.SelectedItem is not FloatAccounts selectedItem)
          {
            CustomMessageBox.Show("حساب بانک را جهت واگذاری انتخاب نمایید.", "خطا", icon: MessageBoxIcon.Warning);
            return false;
          }
          string accountName = selectedItem.Name;
          // The first bank account linked to the chosen float account is used, and its id becomes
          // every check's target bank.
          var bankAccount = await context.BankAccounts.FirstOrDefaultAsync(x => x.FloatAccountId == fAccountId);
          if (bankAccount is null)
          {
            CustomMessageBox.Show("بانک با شماره شابا فوق یافت نشد.", "خطا", icon: MessageBoxIcon.Warning);
            return false;
          }
          long bankId = bankAccount.Id;
          var checkAccountDetail = new List<CheckRecDetails>();
          int totalChecks = checkRecs.Count;
          int currentCheck = 0;
          FrmMain.UpdateProgressWithPercent(35, 100, $"در حال پردازش {totalChecks} چک...");
          foreach (var checkRec in checkRecs)
          {
            currentCheck++;
            // Integer division spreads 30 points across the checks. With 4 checks: 35+7=42,
            // 35+15=50, 35+22=57, 35+30=65.
            int progress = 35 + (currentCheck * 30 / totalChecks);
            FrmMain.UpdateProgressWithPercent(progress, 100, $"در حال پردازش چک {currentCheck} از {totalChecks}...");
            var detail = new CheckRecDetails
            {
              CompanyId = checkRec.CompanyId,
              BranchId = checkRec.BranchId,
              FiscalYearId = checkRec.FiscalYearId,
              DocDate = DateTimeHelper.ToGregorianDate(txtDate.Text),
              CheckRecId = checkRec.Id,
              Description = txtDescription.Text,
              CheckRecStatusTypeId = (long)CheckRecStatusEnum.BankDeposited,
              FloatAccountId = fAccountId,
              InsertedBy = Current.UserId,
              InsertServerDateTime = DateTimeHelper.GetServerDateTime(context)
            };
            checkAccountDetail.Add(detail);

            checkRec.TargetBankAccountId = bankId;
            checkRec.CheckRecStatusTypeId = (long)CheckRecStatusEnum.BankDeposited;
            checkRec.UpdatedBy = Current.UserId;
            checkRec.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(context);
            // The version counter goes up by one per deposit, alongside the status and target bank
            // changes.
            checkRec.UpdateVersion += 1;
          }

          await context.CheckRecDetails.AddRangeAsync(checkAccountDetail);
          var optionalAccounting = new List<AccDocs>();
          bool allValid = true;
          List<string> invalidMessages = new List<string>();
          var docDate = DateTimeHelper.ToGregorianDate(txtDate.Text);

          int componentCount = checkRecs.Count;
          int currentComponent = 0;
          FrmMain.UpdateProgressWithPercent(65, 100, $"در حال ایجاد {componentCount} سند حسابداری...");
          foreach (var component in checkRecs)
          {
            currentComponent++;
            int progress = 65 + (currentComponent * 25 / componentCount);
            FrmMain.UpdateProgressWithPercent(progress, 100, $"در حال ایجاد سند {currentComponent} از {componentCount}...");
            // The service is given this context and the typed date, so anything it adds through
            // the context is saved or rolled back together with the check updates.
            var (success, accDocs, message) = await this._accountingDocumentService.CreateCheckRecBankDepositedDocumentAsync(
              context, component, accountName,docDate);
            if (!success)
            {
              allValid = false;
              invalidMessages.Add("چک با شماره سریال " + component.SerialNumber + ":\n" + message);
            }
            else
            {
              if (accDocs is not null)
                optionalAccounting.Add(accDocs);
            }
          }

          // All checks are tried before the decision is made, so the message lists every failing
          // serial, each followed by its service message.
          if (!allValid)
          {
            await transaction.RollbackAsync();
            CustomMessageBox.Show("تراکنش با خطا مواجه شد:\n\n" + string.Join("\n", invalidMessages), "خطا", icon: MessageBoxIcon.Error);
            return false;
          }

          FrmMain.UpdateProgressWithPercent(95, 100, "در حال ذخیره تغییرات");
          // Saving happens only after every document succeeded, and the commit comes after the
          // save.
          await context.SaveChangesAsync();
          await transaction.CommitAsync();
          FrmMain.UpdateProgressWithPercent(100, 100, "تمام شد");
          await Task.Delay(300);
          // If the form was closed meanwhile, success is still reported to the caller but no
          // message is shown.
          if (this.IsDisposed)
            return true;
          CustomMessageBox.Show(
            $"{checkRecs.Count} چک به بانک مورد نظر واگذار شد.\r\nجهت انجام تراکنش های بانکی به نرم‌افزار حسابداری مراجعه نمایید.",
            "",
            icon: MessageBoxIcon.Asterisk);
          // `OK` tells the code that opened this form that a deposit was committed.
          this.DialogResult = DialogResult.OK;
          if (!this.IsDisposed)
          {
            this.Close();
          }
          return true;
        }
        catch (Exception ex)
        {
          // This also catches failures from `SaveChangesAsync` and `CommitAsync`. The message
          // includes up to two levels of inner exception plus the stack trace.
          await transaction.RollbackAsync();
          string message = "خطا در واگذاری چک: " + ex.Message;
          if (ex.InnerException != null)
          {
            message = message + "\r\nInner: " + ex.InnerException.Message;
            if (ex.InnerException.InnerException != null)
            {
              message = message + "\r\nInner2: " + ex.InnerException.InnerException.Message;
            }
          }
          message = message + "\r\nStackTrace: " + ex.StackTrace;
          AppLogger.LogError(ex, "واگذاری چک");
          if (!this.IsDisposed)
            CustomMessageBox.Show(message, "خطا", icon: MessageBoxIcon.Error);
          return false;
        }
      }
      finally
      {
        // This runs on every exit, including early returns and caught exceptions, so the progress
        // bar is always hidden.
        FrmMain.SetProgress(false, 0, 100);
      }
    }

    /// <summary>
    /// Checks run in order and the first failure is returned as a message: empty list, status, bank
    /// selection, date, fiscal-year range, and finally the user's confirmation. It reads the combo
    /// and date box directly.
    /// </summary>
    private async Task<(bool IsValid, string ErrorMessage)> ValidateValuesInputAsync(List<CheckRecs> checkRecs)
    {
      if(checkRecs is null || !checkRecs.Any())
        return (false, "رکوردی با وضعیت «ثبت» یافت نشد.");
      // Only checks still in the `Received` status may be deposited. Any other status rejects the
      // whole batch and lists the offending serials.
      var postedCheckRecs = checkRecs.Where(x => x.CheckRecStatusTypeId != (long)CheckRecStatusEnum.Received).ToList();
      if (postedCheckRecs.Any())
      {
        var serialNumbers = string.Join(", ", postedCheckRecs.Select(x => x.SerialNumber));
        return (false, $"چک {serialNumbers} وضعیت «ثبت» ندارد. فقط چک هایی با وضعیت «ثبت» قابل واگذاری می باشند.");
      }
      if (cmbBank.SelectedItem is null || cmbBank.SelectedValue is null)
        return (false, "حساب بانک را جهت واگذاری انتخاب نمایید.");
      if(cmbBank.SelectedItem is not FloatAccounts floatAccounts)
        return (false, "حساب معین انتخاب شده معتبر نمی باشد.");
      if(string.IsNullOrWhiteSpace(txtDate.Text))
        return (false, "تاریخ واگذاری حتما باید وارد شود.");
      DateTime selectedDate;
      try
      {
        selectedDate = DateTimeHelper.ToGregorianDate(txtDate.Text);
      }
      catch
      {
        // Any failure to convert the date text is reported with the same message as an
        // out-of-range date.
        return (false, "تاریخ واگذاری بین تاریخ های شروع و پایانی سال مالی نمی باشد.");
      }
      // Both bounds are inclusive, so the fiscal year's first and last days are accepted.
      if (selectedDate < Current.FiscalYearStartDate ||
          selectedDate > Current.FiscalYearEndDate)
      {
        string errorMsg = $"تاریخ واگذاری بین تاریخ های شروع و پایانی سال مالی نمی باشد.{"\r\n"}بازه تاریخ های سال مالی جاری از {DateTimeHelper.ToPersianDate(Current.FiscalYearStartDate)} تا {DateTimeHelper.ToPersianDate(Current.FiscalYearEndDate)} می باشد.";
        return (false, errorMsg);
      }
      // The confirmation shows the count, the serials, the total in `N0` format with the currency
      // name, the bank and the date, so the user confirms the whole batch at once.
      decimal totalAmount = checkRecs.Sum(x => x.Amount);
      string serials = string.Join(", ", checkRecs.Select(x => x.SerialNumber));
      string confirmMessage =
        $"تعداد {checkRecs.Count} چک به شماره(سریال) {serials}\r\nبه مبلغ مجموع {totalAmount.ToString("N0")} {AppSettingsHolder.GetCurrencyName()}\r\nبه بانک {floatAccounts.Name}\r\nدر تاریخ {txtDate.Text}\r\nواگذار می شود. آیا مطمئن هستید؟";
      var dialogResult = CustomMessageBox.Show(
        confirmMessage, "واگذاری گروهی چک", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
      if (dialogResult is not DialogResult.Yes)
        return (false, "عملیات لغو شد.");
      return (true, string.Empty);
    }
}
