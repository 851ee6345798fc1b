/*
 * Runs the sale invoice form. It loads a new or saved invoice into the header controls, the detail
 * grid and the bottom payment panel. It lets the user change lines, units, payments, the person
 * and the warehouse, then saves with a stock update and an optional journal, and exports to Excel
 * or PDF. The methods share the working _invoice, _personFloatAccountId and guard flags such as
 * _isSelfUpdating and _isResetting, which keep grid event handlers from reacting to programmatic
 * changes. Work that must touch controls goes through InvokeSafe or an InvokeRequired check,
 * because many awaits use ConfigureAwait(false). Each change to lines, units, payments or the
 * selected person ends with UpdateInvoiceTotalsAsync.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.UnitSelector;
using Belvivex.App.Services.prs;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Config;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.sp
{
    public partial class FrmSaleInvoice
    {
        #region Loading

        /// <summary>
        /// Gets the default person float account and, when one exists, stores its id on both the
        /// form field and the invoice, fills the person controls on the UI thread and rebinds the
        /// tree combo. When the service returns null, nothing is changed and the tree combo is not
        /// rebound.
        /// </summary>
        private async Task LoadNewDocAsync()
        {
            var person = await new PersonService(_dbFactory).GetDefaultPersonFloatAccountAsync();
            if (person != null)
            {
                _personFloatAccountId = person.Id;
                _invoice.PersonFloatAccountId = person.Id;
                this.InvokeSafe(() => FillPersonInfo(person));
                await BindTreeCombo();
            }
        }

        /// <summary>
        /// Loads the invoice named by _editingInvoiceId together with its account, person, county,
        /// lines, products and units. It stores the ids and tree path, applies everything to the
        /// controls in one UI-thread step, then loads bank payment rows and rebinds the tree combo.
        /// Any exception, including the two thrown here, ends in one error dialog, and the loading
        /// state is cleared in finally on every path.
        /// </summary>
        private async Task EditLoadAsync()
        {
            try
            {
                // Precondition: the id must be positive. Zero or a negative id throws at once and
                // goes to the error dialog in catch.
                if (_editingInvoiceId <= 0)
                    throw new InvalidOperationException(MyLanguage.MyLanguage.RC_NO_INVOICE_ID_FOR_EDIT);

                SetLoadingState(true);

                // Because of ConfigureAwait(false), the rest of the method may run off the UI
                // thread, so control updates below are marshalled through InvokeSafe or the
                // InvokeRequired check.
                await BindBottomCombos().ConfigureAwait(false);

                await using var db = _dbFactory.CreateDbContext();
                // The eager loads bring in the navigation data that FillPersonInfo, the person
                // card and PopulateDetailsGrid read later from this same object graph.
                var invoice = await db.Invoices
                    .Include(i => i.PersonFloatAccount)
                        .ThenInclude(pfa => pfa.Person)
                            .ThenInclude(p => p.County)
                    .Include(i => i.Details)
                        .ThenInclude(d => d.Product)
                    .Include(i => i.Details)
                        .ThenInclude(d => d.Unit)
                    .FirstOrDefaultAsync(i => i.Id == _editingInvoiceId).ConfigureAwait(false);

                // No row with that id gives an exception whose message carries the id, shown by
                // the catch below.
                if (invoice == null)
                    throw new InvalidOperationException($"فاکتور با شماره {_editingInvoiceId} یافت نشد");

                // These fields are set before ApplyHeaderAndSelections runs, because that step
                // reads _personFloatAccountId to decide whether to show the person.
                _personFloatAccountId = invoice.PersonFloatAccountId;
                _tblLocationId = invoice.TblLocationId;

                string? treeLocationPath = null;

                // The path comes from the cached session tree locations. A node with a non-blank
                // ParentPath yields that ParentPath, and otherwise it yields its own Path. The
                // path stays null when the invoice has no location, the cache is null or no cached
                // node matches.
                if (_tblLocationId.HasValue && Session.dbTreeLocations != null)
                {
                    var locationNode = Session.dbTreeLocations.FirstOrDefault(x => x.Id == _tblLocationId.Value);
                    if (locationNode != null)
                    {
                        treeLocationPath = !string.IsNullOrWhiteSpace(locationNode.ParentPath) 
                            ? locationNode.ParentPath         
                            : locationNode.Path;
                    }
                }

                _treeLocationsComboPath = treeLocationPath;

                // Collects every control update so it can run on the UI thread as a single step.
                void ApplyHeaderAndSelections()
                {
                    // Replaces the form's working invoice with the loaded entity, so later edits
                    // through _invoice change this object.
                    _invoice = invoice;
                    FillHeaderControls(invoice);

                    // Person info is filled only when the account id is positive and the account
                    // navigation was loaded.
                    if (_personFloatAccountId.HasValue && _personFloatAccountId.Value > 0
                        && invoice.PersonFloatAccount != null)
                    {
                        var account = invoice.PersonFloatAccount;

                        this.InvokeSafe(() => FillPersonInfo(account));

                        // Description joins first and last name with a space, so a missing person
                        // gives a single space rather than null.
                        SelectValues autoFillData = new SelectValues()
                        {
                            Id = account.Id,
                            Code = account.Code,
                            Title = account.Name,
                            Description = $"{account.Person?.FirstName} {account.Person?.LastName}",
                            Tel = account.Person?.Phone,
                            Mobile = account.Person?.MobileNumber,
                            County = account.Person?.County?.Name,
                            City = account.Person?.City?.Name,
                            Address = account.Person?.Address
                        };

                        this.InvokeSafe(() => ShowPersonInfoCard(autoFillData));                           
                    }

                    _wareHouseId = invoice.WarehouseId;
                    // A warehouse id of zero or less leaves the warehouse combo and title
                    // untouched.
                    if (_wareHouseId > 0)
                    {
                        this.InvokeSafe(() =>
                        {
                            cboWarehouse.SelectedValue = _wareHouseId;
                            // The name lookup is started without waiting for it. It writes the
                            // title text through InvokeSafe when it finishes.
                            _ = FillWarehouseNameAsync(_wareHouseId);
                        });
                    }

                    PopulateDetailsGrid(invoice);

                    // Keeps the stored amounts and payment status as they were loaded, before any
                    // edit on the form.
                    _oldTotalPrice = invoice.TotalPrice;
                    _oldDiscountAmount = invoice.DiscountAmount;
                    _oldTaxAmount = invoice.TaxAmount;
                    _oldDueAmount = invoice.DueAmount;

                    _oldPaymentStatus = invoice.PaymentStatus;

                    // Set after the header and grid have been filled, so those loads leave the
                    // form marked as unmodified.
                    IsFormModified = false;

                    // Hooks the date picker to txtInvoiceDate. Each pick updates the text and
                    // converts it back into the Gregorian DocDate on the invoice.
                    _persianTextUsageManager.UsagePersianDatePckToImage1(txtInvoiceDate, e =>
                        {
                            txtInvoiceDate.Text = e;
                            _invoice.DocDate = DateTimeHelper.ToGregorianDate(txtInvoiceDate.Text);
                        }, this, true, 10, txtInvoiceDate.Text, FrmPersianDatePicker.DatePickerMode.Default);                                             

                    
                    AddClickHandlersForSelectionButtons();                        
                }

                // Runs the step directly when already on the UI thread and marshals it otherwise.
                if (this.InvokeRequired)
                    this.InvokeSafe(ApplyHeaderAndSelections);
                else
                    ApplyHeaderAndSelections();

                // This call writes the bottom reference and clearing text onto _invoice, so it
                // comes after the step that assigns the loaded invoice there.
                await LoadBankRelatedBottomInfo();

                await BindTreeCombo();
            }
            catch (Exception ex)
            {
                await DialogHelper.ShowErrorAsync(MyLanguage.MyLanguage.RC_LOAD_DATA_ERROR + ex.Message);
            }
            finally
            {
                SetLoadingState(false);                
            }
        }
        /// <summary>
        /// Reads the bank-type bottom rows of the edited invoice and joins their reference numbers
        /// and Persian clearing dates. Each value is followed by ", ", so rows "R1" and "R2" give
        /// "R1, R2, ". Both fields stay null when there are no rows. The rows are then shown in the
        /// bottom panel as view models labelled with the bank type name.
        /// </summary>
        private async Task LoadBankRelatedBottomInfo()
        {
            await using var db = _dbFactory.CreateDbContext();
            var transactions = await db.InvoicesBottomTransactions
                .Include(i => i.BankAccount)
                .Where(i => i.InvoiceId == _editingInvoiceId && i.TxnTypeId == (int)TransactionTypes.Bank).ToListAsync();
            string? clearingDateText = null;
            string? refNumbersText = null;
            foreach(var item in transactions)
            {
                refNumbersText += item.ReferenceNumber;
                refNumbersText += ", ";                

                clearingDateText += ((DateTime)item.ClearingDate).ToPersianDate(true);
                clearingDateText += ", ";
            }
            _invoice.BottomReferenceNumber = refNumbersText;
            _invoice.BottomClearingDate = clearingDateText;       
            RenderBottomTransactions(transactions.Select(item => new BottomTransactionVm
            {
                TxnTypeId = item.TxnTypeId,
                TxnTypeName = FormStaticNames.TransactionTypes.Bank,
                ClearingDate = item.ClearingDate,
                ReferenceNumber = item.ReferenceNumber,
                CashAmount = item.CashAmount,
                CardAmount = item.CardAmount,
                ChequeAmount = item.CheckAmount,
                ChequeNumber = item.CheckNumber,
                CardReferenceNumber = item.CardReferenceNumber,                
                BankAccountId = item.BankAccountId,
                CheckId = item.CheckId
            }).ToList()); 
        }
        /// <summary>
        /// Returns at once once tree locations are marked initialized. Otherwise it records the
        /// tree combo's DisplayMember and ValueMember on the UI thread. This method never sets
        /// _treeLocationsInitialized itself.
        /// </summary>
        private async Task LoadInitialDataAsync()
        {
            try
            {
                if (_treeLocationsInitialized)
                    return;

                this.InvokeSafe(() =>
                {
                    _originalTreeLocationsComboText = treeLocationsCombo.DisplayMember;
                    _originalTreeLocationsComboValue = treeLocationsCombo.ValueMember;
                });
            }
            catch (Exception ex)
            {
                // The error dialog is shown only while the form still has a handle and is not
                // disposed, so a closed form raises no dialog.
                if(this.IsHandleCreated && !this.IsDisposed)
                    await DialogHelper.ShowErrorAsync(MyLanguage.MyLanguage.RC_PERSON_LIST_ERROR + ": " + ex.Message);
            }
        }
        #endregion

        #region Save / Cancel / Delete

        /// <summary>
        /// Saves the invoice, its lines and its bottom payment rows. An Unpaid invoice may also get
        /// a journal after it. Each early return leaves IsFormModified as it was, and the loading
        /// state is cleared in finally.
        /// </summary>
        private async Task SaveAsync()
        {
            // The loading state is turned on before validation, so every early return, including a
            // failed validation or a declined confirmation, passes through finally.
            SetLoadingState(true);

            try
            {                
                if (!ValidateInput())
                    return;

                // An Id of 0 marks a new invoice. Only the confirmation text differs between the
                // new and edit paths.
                if (_invoice.Id == 0)
                {
                    if (!await ConfirmSaveAsync(MyLanguage.MyLanguage.RC_SAVE_NEW_INVOICE))
                        return;
                }
                else
                {
                    if (!await ConfirmSaveAsync(MyLanguage.MyLanguage.RC_SAVE_EDIT_INVOICE))
                        return;
                }

                var invoice = MapInvoiceHeader();
                var details = await BuildInvoiceDetailsFromGridAsync();                              

                // An invoice with no lines stops here, before any accounting period lookup or
                // database work.
                if (details.Count == 0)
                {
                    CustomMessageBox.Show(MyLanguage.MyLanguage.RC_INVOICE_EMPTY_MESSAGE,
                        MyLanguage.MyLanguage.RC_ERROR,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }

                // Falls back to user id 1 when there is no session user.
                var userId = Session.CurrentUser?.Id ?? 1;
                var settings = AppSettingsHolder.CurrentSettings;

                // Throws when there is no current period, and the catch below reports that as a
                // save error.
                var activeAccountingPeriod = await _accountingHeaderService.GetCurrentAccountingPeriodOrThrowAsync();

                invoice.AccountingPeriodId = activeAccountingPeriod.Id;

                // DocDate must lie inside the period, inclusive of both ends. A date equal to
                // StartDate or EndDate passes, and one day outside either end throws.
                if (invoice.DocDate < activeAccountingPeriod.StartDate || invoice.DocDate > activeAccountingPeriod.EndDate)
                    throw new InvalidOperationException(MyLanguage.MyLanguage.RC_DATE_OUTSIDE_ACTIVE_ACCOUNTING);

                // Reads the bottom panel's transactions through InvokeSafe. After
                // ConfigureAwait(false), the continuation may run off the UI thread.
                var invoiceBottomTransactions = await AggregateBottomTransactionsFromGridAsync().ConfigureAwait(false);

                await using var db = _dbFactory.CreateDbContext();
                // The EF Core execution strategy can rerun the delegate on transient failures when
                // the provider is configured for retries. The save call sits inside it, and
                // saveResult is assigned on each attempt.
                var strategy = db.Database.CreateExecutionStrategy();

                InvoiceResult saveResult = null;

                // A null result from the service is treated as an empty set, giving no customer
                // journal items.
                var customers = await _svcCodingInvoiceHeader.GetRelatedDetailsAccountHeadsAsync(invoice) ?? Enumerable.Empty<Header>();

                // Builds one journal item per line, keyed by product id, with that line's debit
                // and credit. The items are built before the save but are used only if a journal
                // is posted afterwards.
                var items = details.Select(d => new JournalItem
                {
                    HeadId = (long)d.ProductId,
                    DocumentHeadId = (long)d.ProductId,
                    Debit = d.DebtAmount,
                    Credit = d.CreditAmount
                }).ToList();

                // Each related header adds one item whose debit and credit are the summed line
                // credit and debit, swapped. For example, lines with credits 100 and 50 and no
                // debit give that item debit 150 and credit 0.
                foreach (var customer in customers)
                {
                    items.Add(new JournalItem
                    {
                        HeadId = customer.Journal,
                        DocumentHeadId = invoice.PersonFloatAccountId,
                        Debit = details.Sum(d => d.CreditAmount),
                        Credit = details.Sum(d => d.DebtAmount)
                    });
                }

                await strategy.ExecuteAsync(async () =>
                {
                    saveResult = await _invoiceService.SaveInvoiceWithStockUpdateAsync(
                        invoice,
                        details,
                        invoiceBottomTransactions,
                        userId);
                });

                // A null result, meaning the delegate never assigned one, is handled like a
                // failure. The service's message is shown when it is non-blank, and the generic
                // save error text otherwise.
                if (saveResult == null || !saveResult.IsSuccess)
                {
                    var msg = string.IsNullOrWhiteSpace(saveResult?.Message)
                        ? MyLanguage.MyLanguage.RC_SAVE_INVOICE_ERROR
                        : saveResult.Message;

                    CustomMessageBox.Show(
                        msg,
                        MyLanguage.MyLanguage.RC_ERROR,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return;
                }

                // Copying the new id back makes a repeat save from this form take the edit
                // confirmation path, since that path checks _invoice.Id.
                _invoice.Id = saveResult.InvoiceId;

                // A journal is posted only when the invoice is Unpaid and
                // AutoGenerateJournalOnSaleInvoice is on. It is created on db after the invoice
                // has been saved successfully.
                if (invoice.PaymentStatus == (int)PaymentStatuses.Unpaid && settings.AutoGenerateJournalOnSaleInvoice)
                {
                    // FinTableId ties the journal to the invoice row just saved. The journal
                    // account code comes from the journal setting service for the sale invoice
                    // source.
                    var apRequest2 = new JournalRequest
                    {
                        SourceType = AccountingSource.SaleInvoice,
                        DocDate = invoice.DocDate,
                        DocNo = invoice.DocNo,
                        AccountingPeriodId = invoice.AccountingPeriodId,
                        FiscalYearId = activeAccountingPeriod.FiscalYearId,
                        CreateUserAccessId = userId,

                        FinTableId = saveResult.InvoiceId,
                        Journal = await _journalSettingService.GetAccountCodeAsync(AccountingSource.SaleInvoice),

                        // items (AR + Sales)
                        Items = items
                    };

                    // Uses the context opened above, outside the execution strategy block.
                    await _accountingService.CreateAsync(apRequest2, db);
                }

                // The prefix depends on _editingInvoiceId, not on _invoice.Id, so a form opened
                // for a new invoice keeps the saved prefix on later saves.
                string invoicePrefix = _editingInvoiceId == 0 ? MyLanguage.MyLanguage.RC_INVOICE_SAVED_PREFIX : MyLanguage.MyLanguage.RC_INVOICE_EDITED_PREFIX;
                this.InvokeSafe(() =>
                    this.Text = _editingInvoiceId == 0 ?
                        $"{MyLanguage.MyLanguage.RC_INVOICE_SAVED_PREFIX}{saveResult.DocNo}" :
                        $"{MyLanguage.MyLanguage.RC_INVOICE_EDITED_PREFIX}{saveResult.DocNo}");
                await DialogHelper.ShowSuccessAsync($"{invoicePrefix}{saveResult.DocNo};");
                // The modified flag is cleared only after a successful save and its success
                // dialog.
                IsFormModified = false;

                await UpdateViewInvoiceInfoAsync(saveResult);
            }
            catch (Exception ex)
            {
                // Also catches the period and date exceptions thrown above and shows them with the
                // save error prefix.
                await DialogHelper.ShowErrorAsync(MyLanguage.MyLanguage.RC_SAVE_INVOICE_ERROR + ex.Message);
            }
            finally
            {
                SetLoadingState(false);
            }
        }

        /// <summary>
        /// Asks for confirmation first. On yes, it runs DeleteInvoiceAsync through
        /// ButtonHelper.RunFullLockAsync, tied to the delete button.
        /// </summary>
        private async Task DeleteAsync()
        {
            if (!DialogHelper.ShowQuestion(MyLanguage.MyLanguage.RC_DELETE_INVOICE_CONFIRM, MyLanguage.MyLanguage.RC_CONFIRM))
                return;

            await ButtonHelper.RunFullLockAsync(_toolbar.BtnDelete, DeleteInvoiceAsync);
        }       
        #endregion

        #region Row Operation

        /// <summary>
        /// Does nothing while the form is resetting or when no row is selected. The placeholder new
        /// row and rows not bound to an InvoiceDetailViewModel are skipped. _isSelfUpdating is held
        /// for the whole loop and cleared in finally even if a removal throws. Totals are then
        /// recalculated once, not once per removed row.
        /// </summary>
        private async Task RemoveSelectedRowsAsync()
        {
            if (_isResetting)
                return;

            if (dgvInvoiceDetail.SelectedRows.Count == 0)
                return;

            _isSelfUpdating = true;

            try
            {
                foreach (DataGridViewRow row in dgvInvoiceDetail.SelectedRows)
                {
                    if (row.IsNewRow)
                        continue;

                    if (row.DataBoundItem is InvoiceDetailViewModel detail)
                    {
                        _invoiceDetailsBindingSource.Remove(detail);
                    }
                }
            }
            finally
            {
                _isSelfUpdating = false;
            }

            await UpdateInvoiceTotalsAsync();
        }

        /// <summary>
        /// A null or empty list only shows a message and leaves totals untouched. Otherwise the
        /// lines are appended to _invoiceDetails on the UI thread under _isSelfUpdating, and totals
        /// are recalculated once at the end.
        /// </summary>
        private async Task AddDetailsToGridAsync(List<InvoiceDetailViewModel> details)
        {
            if (details == null || !details.Any())
            {
                CustomMessageBox.Show(MyLanguage.MyLanguage.RC_NO_ITEMS_TO_ADD,
                    MyLanguage.MyLanguage.RC_MESSAGE,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return;
            }

            _isSelfUpdating = true;

            try
            {
                if (this.InvokeRequired)
                {
                    this.InvokeSafe(() =>
                    {
                        foreach (var detail in details)
                        {
                            _invoiceDetails.Add(detail);
                        }
                    });
                }
                else
                {
                    foreach (var detail in details)
                    {
                        _invoiceDetails.Add(detail);
                    }
                }
            }
            finally
            {
                _isSelfUpdating = false;
            }

            await UpdateInvoiceTotalsAsync();
        }

        /// <summary>
        /// Ignores clicks while resetting, while updating itself or while grid autofill is
        /// suppressed, and ignores rows with no detail. It cancels any pending autofill through
        /// _autoFillCts and shows the person card built from the clicked line. Any exception ends
        /// the handler quietly.
        /// </summary>
        private async Task DetailsCellClickAsync(DataGridViewCellEventArgs e)
        {
            try
            {
                if (_isResetting || _isSelfUpdating || _suppressGridSelectionAutofill)
                    return;

                var detail = TryGetDetail(e.RowIndex);
                if (detail == null)
                    return;

                var autoFillData = CreateAutoFillData(detail);

                _autoFillCts?.Cancel();

                ShowPersonInfoCard(autoFillData);
                // Gives the async method an await, since all of its work is synchronous.
                await Task.CompletedTask;
                return;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same steps as the cell click handler, run when the current cell changes.
        /// </summary>
        private async Task DetailsCurrentCellAsync(DataGridViewCellEventArgs e)
        {
            try
            {
                if (_isResetting || _isSelfUpdating || _suppressGridSelectionAutofill)
                    return;

                var detail = TryGetDetail(e.RowIndex);
                if (detail == null)
                    return;

                var autoFillData = CreateAutoFillData(detail);

                _autoFillCts?.Cancel();

                ShowPersonInfoCard(autoFillData);
                await Task.CompletedTask;
                return;
            }
            catch
            {
            }
        }

        #endregion

        #region Unit Selection

        /// <summary>
        /// Opens the unit selector when the unit column of a data row is double-clicked. Header
        /// clicks report -1 indexes and are rejected, as are out-of-range indexes, other columns,
        /// editing mode and rows without a bound detail.
        /// </summary>
        private async Task HandleDetailsCellDoubleClickAsync(DataGridViewCellEventArgs e)
        {            

            if (_isSelfUpdating || _isResetting)
                return;

            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;

            if (e.RowIndex >= dgvInvoiceDetail.Rows.Count)
                return;

            if (e.ColumnIndex >= dgvInvoiceDetail.Columns.Count)
                return;

            var columnName = dgvInvoiceDetail.Columns[e.ColumnIndex].Name;
            if (columnName != InvoiceDetailColumns.UnitName)
                return;

            if (_isEditing)
                return;

            if (dgvInvoiceDetail.Rows[e.RowIndex].DataBoundItem is not InvoiceDetailViewModel detail)
                return;

            // Units are loaded only on first use with the default price type. They are kept on the
            // detail, so the next double-click skips the query.
            if (detail.AvailableUnits == null || detail.AvailableUnits.Count == 0)
            {
                // Load units if not already loaded
                detail.AvailableUnits = await _unitConversionService.GetProductUnitsAsync(detail.ProductId, AppSettingsHolder.CurrentSettings.DefaultPriceTypeId);
            }

            // With one unit or none there is nothing to switch to, so only an info message is
            // shown.
            if (detail.AvailableUnits.Count <= 1)
            {
                DialogHelper.ShowInfo(MyLanguage.MyLanguage.RC_NO_OTHER_UNITS, MyLanguage.MyLanguage.RC_INFORMATION);
                return;
            }

            // Maps each available unit to a selector item and passes the current unit id and the
            // product name along.
            var selectedUnit = UnitSelectorForm.Show(
                [.. detail.AvailableUnits.Select(u => new OrderUnitItem
                {
                    UnitId = u.UnitId,
                    UnitName = u.UnitName,
                    ConversionRate  = u.ConversionRate,
                    Price = u.Price
                })],
                detail.UnitId,
                detail.ProductName);

            // A null result means the selector closed without a choice, and the line is left
            // unchanged.
            if (selectedUnit == null)
                return;

            // Update the detail
            _isSelfUpdating = true;
            try
            {
                detail.UnitId = selectedUnit.UnitId;
                detail.UnitName = selectedUnit.UnitName;
                detail.ConversionRate = selectedUnit.ConversionRate;

                // The unit price is replaced only by a positive unit price. A unit priced 0 keeps
                // the line's existing price.
                if (selectedUnit.Price > 0)
                {
                    detail.UnitPrice = selectedUnit.Price;
                }
            }
            finally
            {
                _isSelfUpdating = false;
            }

            await UpdateInvoiceTotalsAsync();
        }
        #endregion

        #region Bottom Transactions

        /// <summary>
        /// Opens the payment dialog with the invoice type from the combo and the current total, and
        /// returns when the dialog is cancelled. It loads the existing rows when the panel has
        /// controls. Card and cheque payments are limited to one in total. Rows marked
        /// AddedByCustomer are appended, and other rows merge into the first row of the same type.
        /// It ends by redrawing the panel and recalculating totals.
        /// </summary>
        private async Task ShowBottomTransactionFormAsync()
        {
            var totalPrice = _invoice.TotalPrice;
            // int.Parse needs the invoice type combo to have a selected value whose text is a
            // number.
            var bottomTransaction = FrmInvoiceBottomTransaction.ShowDialog(
                int.Parse(cboInvoiceType.SelectedValue.ToString()), totalPrice, this);          

            if (bottomTransaction == null)
                return;

            // The type is read before the bank-payment override below. The merge lookup reads the
            // type again after that override.
            int txnTypeId = (int)bottomTransaction.TxnTypeId;            

            List<BottomTransactionVm> currentTransactions;

            if (flpBottomTransaction.Controls.Count > 0)
            {
                await _bottomTransactionManager.LoadExistingTransactionsAsync()
                    .ConfigureAwait(false);

                currentTransactions = _bottomTransactionManager.Transactions.ToList();
            }
            else
            {
                currentTransactions = new List<BottomTransactionVm>();
            }

            // Uses the type as the dialog returned it, before the bank-list override below.
            bool isSingleOnlyType = txnTypeId == (int)TransactionTypes.Card || txnTypeId == (int)TransactionTypes.Cheque;

            if (isSingleOnlyType)
            {
                foreach (var existing in currentTransactions)
                {
                    // Any existing card or cheque row blocks either type, so an existing cheque
                    // also blocks a new card. The message names the type being added.
                    if (existing.TxnTypeId == (int)TransactionTypes.Card || existing.TxnTypeId == (int)TransactionTypes.Cheque)
                    {
                        string typeName = txnTypeId == (int)TransactionTypes.Card
                            ? MyLanguage.MyLanguage.RC_POSTPAYMENT
                            : MyLanguage.MyLanguage.RC_CHEQUE;

                        await DialogHelper.ShowInfoAsync($"{MyLanguage.MyLanguage.RC_ONLY_ONE_TXN_ALLOWED_PREFIX}{typeName}{MyLanguage.MyLanguage.RC_ONLY_ONE_TXN_ALLOWED_SUFFIX}");
                        return;
                    }
                }
            }

            // A bank-list payment gets the fixed type id 4 and a display text of card number and
            // bank name joined by " - ".
            if (bottomTransaction.InListBankPayment)
            {
                bottomTransaction.TxnTypeId = 4;
                bottomTransaction.BankAccount = $"{bottomTransaction.CardNumber} - {bottomTransaction.BankName}";
            }

            if (bottomTransaction.InListTypeId == (int)BottomTransactionState.AddedByCustomer)
            {
                currentTransactions.Add(bottomTransaction);
            }
            else
            {
                // The match reads the type after the override, so a bank-list payment merges into
                // an existing row whose type id is 4.
                var existing = currentTransactions.FirstOrDefault(t => t.TxnTypeId == (int)bottomTransaction.TxnTypeId);

                if (existing != null)
                {
                    // Only the four amounts are summed. For example, cash 100 plus 50 gives 150,
                    // while the existing row keeps its own reference numbers and dates.
                    existing.CashAmount += bottomTransaction.CashAmount;
                    existing.CardAmount += bottomTransaction.CardAmount;
                    existing.ChequeAmount += bottomTransaction.ChequeAmount;
                    existing.PayableAmount += bottomTransaction.PayableAmount;                   
                }
                else
                { 
                    currentTransactions.Add(bottomTransaction);
                }
            }

            // Redraws the whole list, not just the changed row.
            RenderBottomTransactions(currentTransactions);       

            await UpdateInvoiceTotalsAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// A total of zero or less only shows a message. Otherwise the manager spreads the invoice
        /// total over the bottom transactions, passing along the configured version value.
        /// </summary>
        private async Task ProcessBottomTransactionsAsync()
        {
            if (_invoice.TotalPrice <= 0)
            {
                await DialogHelper.ShowInfoAsync(MyLanguage.MyLanguage.RC_TOTAL_ZERO_BOTTOM_TXN);
                return;
            }

            await _bottomTransactionManager.DistributeToBottomTransactionsAsync(_invoice.TotalPrice,
                AppSettingsHolder.IntelliToolsVersion);
        }

        /// <summary>
        /// Maps each transaction held by the bottom transaction manager to an
        /// InvoicesBottomTransactions entity on the UI thread. Amounts are cast to decimal, and the
        /// invoice id is not set here.
        /// </summary>
        private async Task<List<InvoicesBottomTransactions>> AggregateBottomTransactionsFromGridAsync()
        {
            var result = new List<InvoicesBottomTransactions>();

            this.InvokeSafe(() =>
            {
                foreach (var item in _bottomTransactionManager.Transactions)
                {
                    result.Add(new InvoicesBottomTransactions
                    {
                        TxnTypeId = item.TxnTypeId,
                        CashAmount = (decimal)item.CashAmount,
                        CardAmount = (decimal)item.CardAmount,
                        CheckAmount = (decimal)item.ChequeAmount,
                        CheckNumber = item.ChequeNumber,
                        CardReferenceNumber = item.CardReferenceNumber,
                        ReferenceNumber = item.ReferenceNumber,
                        ClearingDate = item.ClearingDate,
                        BankAccountId = item.BankAccountId,
                        CheckId = item.CheckId,
                        BankName = item.BankName
                    });
                }
            });

            return result;
        }
        #endregion

        #region Person Selection

        /// <summary>
        /// Follows a chain of session caches: the person float account, its first tree-location
        /// mapping, then that location node. It returns the node's ParentPath when non-blank and
        /// its Path otherwise. A missing id, empty cache, missing mapping, mapping without a
        /// location or missing node returns null.
        /// </summary>
        private string? HandlePersonFloatAccountTryGetTreeLocation()
        {
            if (_personFloatAccountId == null)
                return null;

            if (Session.dbFloatAccoTreeLocs == null || !Session.dbFloatAccoTreeLocs.Any())
                return null;

            var mapping = Session.dbFloatAccoTreeLocs.FirstOrDefault(x => x.FloatAccountId == _personFloatAccountId);

            if (mapping == null || !mapping.TreeLocationId.HasValue)
                return null;

            if (Session.dbTreeLocations == null || !Session.dbTreeLocations.Any())
                return null;

            var locationNode = Session.dbTreeLocations.FirstOrDefault(x => x.Id == mapping.TreeLocationId.Value);

            if (locationNode == null)
                return null;

            if (!string.IsNullOrWhiteSpace(locationNode.ParentPath))            
                return locationNode.ParentPath;            

            return locationNode.Path;
        }

        /// <summary>
        /// After a person is picked, it stores the id on the field and the invoice, fills the
        /// person controls, loads the person's location and recalculates totals. It sets
        /// _suppressGridSelectionAutofill before rebinding the tree combo, so the cell handlers
        /// stop showing the card, and the flag is left set when this method ends. Errors are shown
        /// as an info message.
        /// </summary>
        private async Task SelectPersonAsync()
        {
            try
            {
                var owner = this;
                var selected = await FrmPersonFloatAccountSelector.ShowAndSelectAsync(owner);

                if (selected != null)
                {
                    _personFloatAccountId = selected.Id;
                    _invoice.PersonFloatAccountId = selected.Id;
                    this.InvokeSafe(() => FillPersonInfo(selected));
                    await LoadPersonLocationAsync();
                    await UpdateInvoiceTotalsAsync();

                    _suppressGridSelectionAutofill = true;
                    await BindTreeCombo().ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                await DialogHelper.ShowInfoAsync(MyLanguage.MyLanguage.RC_SELECT_PERSON_ERROR + ex.Message);
            }
        }

        /// <summary>
        /// A blank code falls back to the person selector. Otherwise the person is looked up by the
        /// trimmed code and the controls are filled under _isSelfUpdating. An unknown code only
        /// shows a message.
        /// </summary>
        private async Task SearchPersonAsync()
        {
            try
            {
                if (txtFloatAccountCode.Text?.Trim().Length == 0)
                {
                    await SelectPersonAsync();
                    return;
                }

                var result = await _personService.GetByCodeAsync(txtFloatAccountCode.Text.Trim());
                if (result != null)
                {
                    _isSelfUpdating = true;

                    try
                    {
                        this.InvokeSafe(() => FillPersonInfo(result));
                    }
                    finally
                    {
                        _isSelfUpdating = false;
                    }
                }
                else
                {
                    await DialogHelper.ShowInfoAsync(MyLanguage.MyLanguage.RC_NO_PERSON_WITH_CODE);
                }
            }
            catch (Exception ex)
            {
                await DialogHelper.ShowErrorAsync(MyLanguage.MyLanguage.RC_SEARCH_PERSON_ERROR + ex.Message);
            }
        }

        /// <summary>
        /// Enter is marked handled so WinForms does no default processing of the key. A non-blank
        /// code is searched, and a blank one opens the selector.
        /// </summary>
        private async Task FloatAccountKeyPressAsync(KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Enter)
            {
                e.Handled = true;
                if (txtFloatAccountCode.Text?.Trim() != "")
                    await SearchPersonAsync();
                else
                    await SelectPersonAsync();
            }
        }

        #endregion

        #region Form Methods

        public void SearchByBarcode(string barcode)
        {
            if (string.IsNullOrWhiteSpace(barcode))
                return;
        }

        /// <summary>
        /// Does nothing in editing mode. DocDate is converted from the text box once ShowDatePicker
        /// returns.
        /// </summary>
        private async Task ShowInvoiceDatePickerAsync()
        {
            if (_isEditing)
                return;

            FrmPersianDatePicker.ShowDatePicker(txtInvoiceDate, e => txtInvoiceDate.Text = e, this, true, 10,
                txtInvoiceDate.Text, FrmPersianDatePicker.DatePickerMode.Default, null);
            _invoice.DocDate = DateTimeHelper.ToGregorianDate(txtInvoiceDate.Text);
            await Task.CompletedTask;
        }

        #endregion

        #region Tree/Warehouse Selection

        /// <summary>
        /// Uses the session warehouse cache and fills it through the service when it is empty. With
        /// several warehouses it binds the list and keeps _wareHouseId, except for a new invoice or
        /// a zero id. In those cases it takes the billing warehouse when positive, else the first
        /// one. For example, a new invoice with ProductCategoryWarehouseId 0 selects the first
        /// warehouse. One warehouse becomes a single item, and none gives a warning.
        /// </summary>
        private void FillWarehouses()
        {
            try
            {
                var billing = AppSettingsHolder.CurrentSettings.SaleBillingItems;
                IReadOnlyList<Warehouses> warehouses;

                if (Session.dbWarehouses != null && Session.dbWarehouses.Any())
                {
                    warehouses = Session.dbWarehouses;
                }
                else
                {
                    _warehouseService.PopulateAllWarehouses();
                    warehouses = Session.dbWarehouses;
                }

                if (warehouses.Count() > 1)
                {
                    // Clears the items and the old data source and member names before binding the
                    // new list.
                    cboWarehouse.Items.Clear();
                    cboWarehouse.DataSource = null;
                    cboWarehouse.DisplayMember = null;
                    cboWarehouse.ValueMember = null;

                    cboWarehouse.DataSource = warehouses;
                    cboWarehouse.DisplayMember = nameof(Warehouses.Name);
                    cboWarehouse.ValueMember = nameof(Warehouses.Id);

                    long selectedWarehouseId = _wareHouseId;

                    if (_invoice.Id == 0 || selectedWarehouseId == 0)
                    {
                        selectedWarehouseId = billing.ProductCategoryWarehouseId > 0
                            ? billing.ProductCategoryWarehouseId
                            : warehouses.First().Id;
                    }

                    cboWarehouse.SelectedValue = selectedWarehouseId;
                }
                else if (warehouses.Any())
                {
                    cboWarehouse.Items.Clear();
                    // The anonymous item has Id and Name properties, which match the member names
                    // taken from Warehouses through nameof. The name comes from AppSettingsHolder,
                    // not from the warehouse row.
                    cboWarehouse.Items.Add(new
                    {
                        Id = warehouses.FirstOrDefault().Id,
                        Name = AppSettingsHolder.GetWarehouseName(warehouses.FirstOrDefault().Id)
                    });

                    cboWarehouse.DisplayMember = nameof(Warehouses.Name);
                    cboWarehouse.ValueMember = nameof(Warehouses.Id);
                    cboWarehouse.SelectedIndex = 0;
                }
                else
                {
                    cboWarehouse.Items.Clear();
                    CustomMessageBox.Show(
                        MyLanguage.MyLanguage.RC_NO_ACTIVE_WAREHOUSES,
                        MyLanguage.MyLanguage.RC_WARNING,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                // The error dialog is started without waiting for it, since this method is
                // synchronous.
                _ = DialogHelper.ShowInfoAsync(MyLanguage.MyLanguage.RC_LOAD_WAREHOUSES_ERROR + ex.Message);
            }
        }

        /// <summary>
        /// Shows the warehouse as id and name joined by " - ", so warehouse 3 named Main shows "3 -
        /// Main".
        /// </summary>
        private async Task FillWarehouseNameAsync(long warehouseId)
        {
            var warehouse = await _warehouseService.GetWarehouseByIdAsync(warehouseId);
            this.InvokeSafe(() => txtWareHouseTitle.Text = $"{warehouse.Id} - {warehouse.Name}");
        }

        /// <summary>
        /// Shows the updating status for a short fixed delay. It then shows the updated message
        /// with its {0} placeholder replaced by the literal text "{price type}", on the theme's
        /// secondary color.
        /// </summary>
        private async Task PriceTypeComboChangedAsync()
        {
            this.InvokeSafe(() => _toolbar.LblStatus.Text = MyLanguage.MyLanguage.RC_PRICE_UPDATING);
            await Task.Delay(AppConstants.Durations.BriefUiFeedbackDelayMilliseconds);

            this.InvokeSafe(() =>
            {
                _toolbar.LblStatus.Text = MyLanguage.MyLanguage.RC_PRICE_UPDATED.Replace("{0}", "{price type}");
                _toolbar.LblStatus.BackColor = Session.CurrentTheme.SecondaryColor;
            });
        }

        #endregion

        #region Excel/PDF

        /// <summary>
        /// Export is refused only for an unsaved invoice with no lines, so a saved invoice exports
        /// even when it has no lines. Lines become anonymous rows, and the file name is the company
        /// name followed by a fixed suffix.
        /// </summary>
        private async Task ExportToExcelAsync()
        {
            try
            {
                // The != true test treats a null line collection the same as an empty one.
                if (_invoice.Id == 0 && _invoiceDetails?.Any() != true)
                {
                    await DialogHelper.ShowInfoAsync(MyLanguage.MyLanguage.RC_NO_DATA_TO_EXPORT);
                    return;
                }

                var items = _invoiceDetails.Select(d => new
                {
                    Row = d.Row,
                    Code = d.ProductCode,
                    Name = d.ProductName,
                    Quantity = d.Qty,
                    UnitPrice = d.UnitPrice,
                    Discount = d.Discount,
                    Total = d.TotalPrice
                }).ToList();

                var metadata = new SaleInvoiceExcel.SaleInvoiceExcelMetadata
                {
                    InvoiceId = _invoice.Id,
                    DocNo = _invoice.DocNo,
                    DocDate = _invoice.DocDate,
                    TotalPrice = _invoice.TotalPrice
                };

                await _reportingServices.ExportSaleInvoiceToExcelAsync(Printer.PrinterReport.SaleInvoice, $"{AppSettingsHolder.CurrentSettings.CompanyName}_فروش", items, metadata);
                await DialogHelper.ShowSuccessAsync(MyLanguage.MyLanguage.RC_EXPORT_SUCCESS);
            }
            catch (Exception ex)
            {
                await DialogHelper.ShowErrorAsync(MyLanguage.MyLanguage.RC_EXPORT_ERROR + ex.Message);
            }
        }

        /// <summary>
        /// Follows the same checks and steps as the Excel export, using typed PDF rows and adding
        /// the company name to the metadata.
        /// </summary>
        private async Task ExportToPdfAsync()
        {
            try
            {
                if (_invoice.Id == 0 && _invoiceDetails?.Any() != true)
                {
                    await DialogHelper.ShowInfoAsync(MyLanguage.MyLanguage.RC_NO_DATA_TO_EXPORT);
                    return;
                }

                var items = _invoiceDetails.Select(d => new SaleInvoicePdf.PdfItem
                {
                    Row = d.Row,
                    Code = d.ProductCode,
                    Name = d.ProductName,
                    Quantity = d.Qty,
                    UnitPrice = d.UnitPrice,
                    Discount = d.Discount,
                    Total = d.TotalPrice
                }).ToList() as IReadOnlyList<SaleInvoicePdf.PdfItem>;

                var metadata = new SaleInvoicePdf.PdfMetadata
                {
                    InvoiceId = _invoice.Id,
                    DocNo = _invoice.DocNo,
                    DocDate = _invoice.DocDate,
                    TotalPrice = _invoice.TotalPrice,
                    CompanyName = AppSettingsHolder.CurrentSettings.CompanyName
                };

                await _reportingServices.NativeModernSaleInvoicePdf1(Printer.PrinterReport.SaleInvoice, $"{AppSettingsHolder.CurrentSettings.CompanyName}_فروش", items, metadata);
                await DialogHelper.ShowSuccessAsync(MyLanguage.MyLanguage.RC_PDF_SUCCESS);
            }
            catch (Exception ex)
            {
                await DialogHelper.ShowErrorAsync(MyLanguage.MyLanguage.RC_PDF_ERROR + ex.Message);
            }
        }

        #endregion
    }
}
