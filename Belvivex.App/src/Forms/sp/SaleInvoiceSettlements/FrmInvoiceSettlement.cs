/*
 * Records one settlement against an invoice, or edits an existing one, in a Windows Forms dialog:
 * a receipt, payment, adjustment or transfer drawn from a chosen float account. On open it loads
 * the invoice's party account, payable amount and the total already settled. It then loads either
 * the settlement being edited and its accounting document, or defaults with the next serial
 * number. Typing an amount updates the remaining balance and a coloured status label. Save checks
 * date, account and amount, then writes the settlement in one transaction, rebuilds the accounting
 * document for every type but Transfer, and recomputes the invoice's settled total and status.
 * Load, validation and save share state through fields such as _payableAmount, _settledAmount,
 * _accountId, _settlement and _accDoc.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.acc.AccountigSelector;
using Belvivex.App.Dtos;
using Belvivex.App.Services.acc;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Ops;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;

using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements
{
     /// <summary>
     /// Each database step either opens a short-lived context from the factory and disposes it, or
     /// uses the context passed in by its caller. Entities loaded in one step are therefore
     /// detached by the time a later step sees them.
     /// </summary>
     public class FrmInvoiceSettlement : BaseForm
     {
          /// <summary>
          /// Contexts from this factory live only as long as one method or one transaction, so
          /// entities kept in fields outlive them.
          /// </summary>
          private readonly IDbContextFactory<DBContext> _dbContextFactory;
          /// <summary>
          /// Only AddAccDocAsync uses this service, to build the accounting document inside the
          /// caller's context.
          /// </summary>
          private readonly IAccountingDocumentService _accountingDocumentService;

          /// <summary>
          /// Every invoice and settlement query in the form filters on this id.
          /// </summary>
          private readonly long _invoiceId;
          private readonly long? _settlementId;
          /// <summary>
          /// Drives the title, the account button text, the default reason, the account prefix
          /// check, the document type and the parameter key for the chosen account.
          /// </summary>
          private readonly AppEnums.InvoiceSettlementType _settlementType;

          /// <summary>
          /// A value of 0 means no account has been chosen yet, and ValidateAccount rejects it.
          /// </summary>
          private long _accountId = 0;
          /// <summary>
          /// The invoice party's float account, taken from the invoice. It is always passed to the
          /// accounting document, whichever account the user picks.
          /// </summary>
          private long _floatAccountId = 0;
          private decimal _payableAmount = 0;
          /// <summary>
          /// Holds the total of the invoice's other settlements: all of them for a new settlement,
          /// and all but the edited one in edit mode. The remaining balance and the overpayment
          /// check both subtract from it.
          /// </summary>
          private decimal _settledAmount = 0;
          /// <summary>
          /// Stays null for a new settlement. In edit mode it is loaded twice during startup and
          /// then replaced by the tracked entity in ApplySettlementChangesAsync, whose Id the edit
          /// sum excludes.
          /// </summary>
          private InvoiceSettlements? _settlement = null!;
          /// <summary>
          /// Holds the accounting document tied to the settlement. It is loaded in edit mode for
          /// non-Transfer types and overwritten with each newly created document. HandleEditAsync
          /// restores the earlier value when an edit fails.
          /// </summary>
          private AccDocs? _accDoc = null!;
          private decimal _oldSettlementAmount = 0;
          private System.ComponentModel.IContainer? components = null;

          /// <summary>
          /// Only a positive settlement id means edit. A null or 0 id opens the form for a new
          /// settlement.
          /// </summary>
          private bool _isEditMode => _settlementId.HasValue && _settlementId.Value > 0;

          private string _floatAccountName = ela.jfo.Y();
          /// <summary>
          /// Set by LoadInvoiceData and read by LoadDefaultValues and AddAccDocAsync, so invoice
          /// data must be loaded before either of them runs.
          /// </summary>
          private string _invoiceDocNo = ela.jfo.Y();

          public FrmInvoiceSettlement(IDbContextFactory<DBContext> dbContextFactory, IAccountingDocumentService accountingDocumentService, long invoiceId, AppEnums.InvoiceSettlementType settlementType, long? settlementId = null)
          {
               // The controls must exist before anything else runs, because every load step writes
               // into them.
               InitializeComponent();

               _dbContextFactory = dbContextFactory;
               _accountingDocumentService = accountingDocumentService;
               _invoiceId = invoiceId;
               _settlementType = settlementType;
               _settlementId = settlementId;

               // Event handlers are wired inside LoadFormData, so the buttons and the amount box
               // respond only once loading has started.
               this.RunWithHiddenLoading(async () => await LoadFormData(), ela.jfo.vd());

               // The permission affects only the save button. Exit and the editable fields stay
               // available.
               SetPermissions();
          }

          /// <summary>
          /// Without the permission the save button is hidden, so the form can be opened and read
          /// but never saved.
          /// </summary>
          private void SetPermissions()
          {
               btnSave.Visible = Session.PermissionService.Check(ela.jfo.aoY());
          }

          /// <summary>
          /// Invoice data loads first, because the default reason needs the invoice number and the
          /// balance display needs the payable and settled amounts. Any failure at any step logs
          /// the error and closes the form.
          /// </summary>
          private async Task LoadFormData()
          {
               try
               {
                    SetFormTitle();
                    EnableAmountGrouping();

                    // In edit mode LoadSettlementData later overwrites this with the stored
                    // document date.
                    txtDate.Text = DateTimeHelper.GetCurrentPersianDate();

                    // Handlers are attached before the settlement loads, so setting the stored
                    // amount raises TextChanged and refreshes the remaining balance.
                    btnSelectDate.Click += HandleSelectDate;
                    btnAccount.Click += HandleButtonAccountClick;
                    txtSettlementAmount.TextChanged += HandleSettlementAmountChanged;
                    btnExit.Click += HandleButtonExitClick;
                    btnSave.Click += HandleButtonSaveAsync;

                    await LoadInvoiceData();
                    if (_isEditMode)
                    {
                         await LoadSettlementData();
                    }
                    else
                    {
                         await LoadDefaultValues();
                    }

                    // In new mode the amount box is still empty, so this shows payable minus
                    // settled with the matching status colour.
                    UpdateRemainingAmount();
               }
               catch (Exception ex)
               {
                    AppLogger.LogError(ex);
                    // The error message is shown only when the window handle exists. The form is
                    // still closed whenever it is not yet disposed.
                    if (!IsDisposed && IsHandleCreated)
                    {
                         CustomMessageBox.Show(ela.jfo.bhi() + ex.Message, ela.jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    if (!IsDisposed)
                         Close();
               }
          }

          /// <summary>
          /// The fallback branches cover values outside the four known settlement types. The edit
          /// prefix is applied after the switch, so it lands in front of the type-specific title.
          /// </summary>
          private void SetFormTitle()
          {
               this.Text = _settlementType switch
               {
                    AppEnums.InvoiceSettlementType.Receipt => ela.jfo.aoy(),
                    AppEnums.InvoiceSettlementType.Payment => ela.jfo.aoZ(),
                    AppEnums.InvoiceSettlementType.AdjustmentDebit => ela.jfo.aoz(),
                    AppEnums.InvoiceSettlementType.Transfer => ela.jfo.aPA(),
                    _ => ela.jfo.aPa()
               };

               btnAccount.Text = _settlementType switch
               {
                    AppEnums.InvoiceSettlementType.Receipt => ela.jfo.aPB(),
                    AppEnums.InvoiceSettlementType.Payment => ela.jfo.aPb(),
                    AppEnums.InvoiceSettlementType.AdjustmentDebit => ela.jfo.aPC(),
                    AppEnums.InvoiceSettlementType.Transfer => ela.jfo.aPc(),
                    _ => ela.jfo.D()
               };

               if (_isEditMode)
               {
                    this.Text = ela.jfo.aPD() + this.Text;
                    btnSave.Text = ela.jfo.aPd();
               }
          }

          /// <summary>
          /// The three amount boxes show grouped digits. That is why every parse of
          /// txtSettlementAmount first removes a string from the text before calling decimal.Parse
          /// or TryParse.
          /// </summary>
          private void EnableAmountGrouping()
          {
               ThreeDigitFormatter.EnableThreeDigitGrouping(txtAmount);
               ThreeDigitFormatter.EnableThreeDigitGrouping(txtPaid);
               ThreeDigitFormatter.EnableThreeDigitGrouping(txtSettlementAmount);
          }

          /// <summary>
          /// A single context serves the invoice read, the settlement sum and, in edit mode, the
          /// edited row. It is disposed in finally even when the method returns early.
          /// </summary>
          private async Task LoadInvoiceData()
          {
               // The context is created inside try, so finally disposes it only if creation
               // succeeded.
               DBContext dbContext = null;
               try
               {
                    dbContext = _dbContextFactory.CreateDbContext();

                    var invoice = await dbContext.Invoices
                         .Include(i => i.PersonFloatAccount)
                         .FirstOrDefaultAsync(i => i.Id == _invoiceId);

                    // An invoice that is missing or has no party float account cannot be settled,
                    // so the form closes with an error.
                    if (invoice?.PersonFloatAccount == null)
                    {
                         if (!IsDisposed && IsHandleCreated)
                         {
                              CustomMessageBox.Show(ela.jfo.ble(), ela.jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                         }
                         if (!IsDisposed)
                              Close();
                         return;
                    }

                    // These fields carry the invoice figures into validation, the balance display
                    // and the accounting document parameters.
                    _floatAccountId = invoice.PersonFloatAccountId;
                    _floatAccountName = invoice.PersonFloatAccount.Name ?? ela.jfo.eJ();
                    _payableAmount = invoice.PayableAmount;
                    _invoiceDocNo = invoice.DocNo?.ToString() ?? ela.jfo.Y();

                    var settledAmount = await dbContext.InvoiceSettlements
                         .Where(s => s.InvoiceId == _invoiceId)
                         .SumAsync(s => s.SettlementAmount);

                    _settledAmount = settledAmount;

                    // _settlement is set here so its amount can be subtracted. LoadSettlementData
                    // loads it again afterwards.
                    if (_isEditMode && _settlementId.HasValue)
                    {
                         _settlement = await dbContext.InvoiceSettlements
                              .FirstOrDefaultAsync(s => s.Id == _settlementId!.Value);

                         if (_settlement != null)
                         {
                              // In edit mode the stored sum still includes this settlement, so its
                              // own amount is taken out. "Paid" then shows only the other
                              // settlements, and the remaining balance is not counted twice.
                              // Example: payable 1,000 and settlements of 400 + 300, editing the
                              // 300 one: paid shows 400 and the remaining before entry is 600.
                              _settledAmount -= _settlement.SettlementAmount;
                         }
                    }

                    txtParty.Text = _floatAccountName;
                    txtInvoice.Text = _invoiceDocNo;
                    // The payable, paid and remaining boxes all use the same format string here.
                    // UpdateRemainingAmount later rewrites the remaining box with its own format.
                    txtAmount.Text = _payableAmount.ToString(ela.jfo.hK());
                    txtPaid.Text = _settledAmount.ToString(ela.jfo.hK());
                    // This is the balance before any amount is entered. Example: payable 1,000 and
                    // settled 400 shows 600.
                    txtFinalAmount.Text = (_payableAmount - _settledAmount).ToString(ela.jfo.hK());
               }
               finally
               {
                    if (dbContext != null)
                         await dbContext.DisposeAsync();
               }
          }

          /// <summary>
          /// Fills the editable fields from the stored settlement. For non-Transfer types it also
          /// finds the accounting document whose SourceId is this settlement's id and whose type
          /// matches the settlement type.
          /// </summary>
          private async Task LoadSettlementData()
          {
               DBContext dbContext = null;
               try
               {
                    dbContext = _dbContextFactory.CreateDbContext();

                    _settlement = await dbContext.InvoiceSettlements
                          .FirstOrDefaultAsync(x => x.Id == _settlementId);

                    if (_settlement == null)
                    {
                         if (!IsDisposed && IsHandleCreated)
                         {
                              CustomMessageBox.Show(ela.jfo.blF(), ela.jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                         }
                         if (!IsDisposed)
                              Close();
                         return;
                    }

                    txtDoc.Text = _settlement.DocNo!;
                    txtDate.Text = DateTimeHelper.ToPersianDate(_settlement.DocDate);
                    // Writing this text raises TextChanged, and the remaining balance updates with
                    // the stored amount.
                    txtSettlementAmount.Text = _settlement.SettlementAmount.ToString(ela.jfo.hK());
                    txtDescription.Text = _settlement.Description ?? ela.jfo.Y();
                    txtReason.Text = _settlement.DocReason ?? ela.jfo.Y();

                    // SourceId holds the account chosen through the account button. It is reloaded
                    // so the account box shows that account's name.
                    if (_settlement.SourceId != null)
                    {
                         _accountId = _settlement.SourceId.Value;
                         // If no float account has this id, _accountId keeps the stored value but
                         // the account box stays empty. ValidateAccount then rejects the save
                         // until an account is chosen again.
                         await LoadAccountTitle(_accountId);
                    }

                    // GetDocTypeId throws for Transfer, so the document lookup has to stay inside
                    // this check.
                    if (_settlementType != AppEnums.InvoiceSettlementType.Transfer)
                    {
                         var accDoc = await dbContext.AccDocs
                              .FirstOrDefaultAsync(x => x.SourceId == _settlementId && x.AccDocTypeId == GetDocTypeId());

                         // If no matching document is found, _accDoc stays null. An edit then only
                         // adds a new document and removes nothing.
                         _accDoc = accDoc;
                    }
               }
               finally
               {
                    if (dbContext != null)
                         await dbContext.DisposeAsync();
               }
          }

          /// <summary>
          /// Only the new-settlement path runs this. The reason is a type-specific prefix followed
          /// by the invoice number loaded earlier.
          /// </summary>
          private async Task LoadDefaultValues()
          {
               DBContext dbContext = null;
               try
               {
                    dbContext = _dbContextFactory.CreateDbContext();
                    // A new settlement gets the next serial number for settlement documents. The
                    // user can still change it, and a duplicate is reported through the constraint
                    // rules on save.
                    txtDoc.Text = await SerialNumberGenerator.GetNextNumberAsync(dbContext, AppEnums.EntityType.InvoiceSettlements);

                    txtDate.Text = DateTimeHelper.GetCurrentPersianDate();
                    txtReason.Text = _settlementType switch
                    {
                         AppEnums.InvoiceSettlementType.Receipt => ela.jfo.aRH() + _invoiceDocNo,
                         AppEnums.InvoiceSettlementType.Payment => ela.jfo.aRh() + _invoiceDocNo,
                         AppEnums.InvoiceSettlementType.AdjustmentDebit => ela.jfo.aRI() + _invoiceDocNo,
                         AppEnums.InvoiceSettlementType.Transfer => ela.jfo.blk() + _invoiceDocNo,
                         _ => ela.jfo.aRi() + _invoiceDocNo
                    };
               }
               finally
               {
                    if (dbContext != null)
                         await dbContext.DisposeAsync();
               }
          }

          /// <summary>
          /// When the account is missing, neither the account box nor _accountId changes.
          /// </summary>
          private async Task LoadAccountTitle(long accountId)
          {
               DBContext dbContext = null;
               try
               {
                    dbContext = _dbContextFactory.CreateDbContext();

                    var account = await dbContext.FloatAccounts
                         .FirstOrDefaultAsync(f => f.Id == accountId);

                    if (account != null)
                    {
                         txtAccount.Text = account.Name;
                         _accountId = accountId;
                    }
               }
               finally
               {
                    if (dbContext != null)
                         await dbContext.DisposeAsync();
               }
          }

          private async Task SaveWithLockAsync()
          {
               // Validation runs before the button lock, so a rejected input or a declined
               // overpayment question never locks the save button.
               if (!ValidateInput())
                    return;

               await ButtonHelper.RunFullLockAsync(btnSave, async () => await HandleButtonSaveAsync());
          }

          /// <summary>
          /// Returns true only after a successful commit. Database constraint failures go to
          /// DbExceptionHelper with the rules below, and any other exception is shown as a message.
          /// </summary>
          private async Task<bool> HandleButtonSaveAsync()
          {
               try
               {
                    if (_isEditMode)
                         await HandleEditAsync();
                    else
                         await HandleSaveAsync();

                    // The form may have been closed while the save was awaited. In that case no
                    // message is shown and no dialog result is set.
                    if (IsDisposed)
                         return false;

                    CustomMessageBox.Show(_isEditMode ? ela.jfo.blG() : ela.jfo.blf(), ela.jfo.mj(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Callers that opened the form as a dialog see OK only on a successful save.
                    // Every failure path leaves DialogResult unset.
                    this.DialogResult = DialogResult.OK;

                    if (!IsDisposed)
                         Close();

                    return true;
               }
               catch (DbUpdateException dbEx)
               {
                    // Each rule maps a database constraint failure to a title and message. Only
                    // the first rule points focus back to a control, the document number box.
                    DbConstraintRule[] documentRules =
                    [
                         DbConstraintRuleBuilder.For(ela.jfo.blg(), ela.jfo.bbG(), ela.jfo.bbg(), txtDoc, MessageBoxIcon.Warning),
                         DbConstraintRuleBuilder.For(ela.jfo.blH(), ela.jfo.biT(), ela.jfo.bit(), null, MessageBoxIcon.Error),
                         DbConstraintRuleBuilder.For(ela.jfo.blh(), ela.jfo.BXS(), ela.jfo.BXs(), null, MessageBoxIcon.Error),
                         DbConstraintRuleBuilder.For(ela.jfo.blI(), ela.jfo.BXt(), ela.jfo.BXU(), null, MessageBoxIcon.Error),
                         DbConstraintRuleBuilder.For(ela.jfo.bli(), ela.jfo.BXV(), ela.jfo.BXv(), null, MessageBoxIcon.Error)
                    ];

                    // The invoice, type, mode, settlement id, amount and document number are
                    // passed as context for DbExceptionHelper.
                    var formData = $@"{ela.jfo.blJ()}{_invoiceId}{ela.jfo.gN()}{ela.jfo.blj()}{_settlementType}{ela.jfo.Bxl()}{_isEditMode}{ela.jfo.gN()}{ela.jfo.blK()}{_settlementId}{ela.jfo.bbW()}{txtSettlementAmount.Text}{ela.jfo.bbV()}{txtDoc.Text}";

                    DbExceptionHelper.Handle(dbEx, documentRules, logContext: formData);
                    return false;
               }
               catch (Exception ex)
               {
                    if (!IsDisposed)
                    {
                         CustomMessageBox.Show(ela.jfo.BRE() + ex.Message, ela.jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
               }
          }

          /// <summary>
          /// New-settlement path. The settlement is added and saved, then the accounting document
          /// is built, then the invoice totals are updated, and a second save and the commit
          /// follow.
          /// </summary>
          private async Task HandleSaveAsync()
          {
               await using var db = await _dbContextFactory.CreateDbContextAsync();
               // The settlement row, its accounting document and the invoice totals are committed
               // together. Any exception rolls all of them back and is rethrown to the save
               // handler.
               await using var transaction = await db.Database.BeginTransactionAsync();
               try
               {
                    // The row is only added to the context here and has not been saved yet.
                    var settlement = PrepareSettlementData(db);

                    // This must run before the accounting document is built and before the invoice
                    // totals are computed. The document takes settlement.Id as its source, and the
                    // sum query reads the database, where the new row must already exist.
                    await db.SaveChangesAsync();

                    if (_settlementType != AppEnums.InvoiceSettlementType.Transfer)
                    {
                         await AddAccDocAsync(db, settlement);
                    }

                    // With isEdit false, the sum is read entirely from the database, which already
                    // holds the new row.
                    await LinkSettlementToAccDocAsync(db, settlement.SettlementAmount, false);

                    // The second save writes whatever the document service and the invoice update
                    // left pending in this context.
                    await db.SaveChangesAsync();

                    await transaction.CommitAsync();
               }
               catch
               {
                    await transaction.RollbackAsync();
                    // Rethrowing hands the error to HandleButtonSaveAsync, which chooses the
                    // message.
                    throw;
               }
          }

          /// <summary>
          /// Edit path. The stored row is updated, the old accounting document is swapped for a new
          /// one, and the invoice totals are recomputed with the edited row excluded from the sum.
          /// </summary>
          private async Task HandleEditAsync()
          {
               await using var db = _dbContextFactory.CreateDbContext();
               // Edit uses the same all-or-nothing transaction as a new save. The settlement
               // change, the replaced document and the invoice totals commit or roll back as one.
               await using var transaction = await db.Database.BeginTransactionAsync();
               // AddAccDocAsync overwrites _accDoc before the commit. Keeping the earlier value
               // lets a rollback leave _accDoc pointing at the document that still exists.
               var originalAccDoc = _accDoc;
               try
               {
                    await ApplySettlementChangesAsync(db);

                    // Transfer settlements never carry an accounting document. AddAccDocAsync and
                    // GetDocTypeId both throw for Transfer, so this check must stay ahead of them.
                    if (_settlementType != AppEnums.InvoiceSettlementType.Transfer)
                    {
                         // The old document was loaded through another, already disposed context.
                         // Passing it to Remove here attaches it to this context and marks it for
                         // deletion, so the rebuilt document replaces it in the same commit.
                         if (_accDoc != null)
                              db.AccDocs.Remove(_accDoc);

                         await AddAccDocAsync(db, _settlement!);
                    }

                    // The new amount is passed along with isEdit true, because the database still
                    // holds the old amount until the save below.
                    await LinkSettlementToAccDocAsync(db, _settlement!.SettlementAmount, true);
                    await db.SaveChangesAsync();

                    await transaction.CommitAsync();
               }
               catch
               {
                    _accDoc = originalAccDoc;
                    await transaction.RollbackAsync();
                    throw;
               }
          }

          /// <summary>
          /// Reloads the edited row in the caller's context so the changes are tracked and saved by
          /// its SaveChangesAsync. It throws if no settlement was loaded or the row is no longer
          /// present.
          /// </summary>
          private async Task ApplySettlementChangesAsync(DBContext db)
          {
               if (_settlement == null)
                    throw new Exception(ela.jfo.blL());

               var settlement = await db.InvoiceSettlements
                    .FirstOrDefaultAsync(s => s.Id == _settlement.Id);

               if (settlement == null)
                    throw new Exception(ela.jfo.bll());

               // The stored amount from before the change is kept in _oldSettlementAmount.
               _oldSettlementAmount = settlement.SettlementAmount;

               // The amount is parsed again here instead of trusting the earlier validation, with
               // group separators removed and the text trimmed. Zero or negative is rejected.
               if (!decimal.TryParse(txtSettlementAmount.Text.Replace(ela.jfo.fe(), ela.jfo.Y()).Trim(), out decimal amount) || amount <= 0)
                    throw new Exception(ela.jfo.blM());

               if (!DateTimeHelper.TryParsePersianDateToGregorian(txtDate.Text, out var date))
                    throw new Exception(ela.jfo.blm());

               // InvoiceId, SourceTypeId and the insert fields are left unchanged. Only the
               // account, amount, document fields and update audit values are rewritten.
               settlement.SourceId = _accountId;
               settlement.SettlementAmount = amount;
               settlement.DocNo = txtDoc.Text;
               settlement.DocDate = date;
               settlement.EffectiveDate = date;
               settlement.DocReason = txtReason.Text;
               settlement.Description = txtDescription.Text;
               settlement.UpdatedBy = Session.Current.UserId;
               // The settlement stamp uses the local clock, while the invoice update uses
               // DateTimeHelper.GetServerDateTime.
               settlement.UpdateServerDateTime = DateTime.Now;
               // Each edit raises the version by one. New settlements start at 1.
               settlement.UpdateVersion += 1;

               // The tracked entity from this context replaces the copy loaded at startup.
               // AddAccDocAsync and the sum exclusion then work on the row that will actually be
               // saved.
               _settlement = settlement;
          }

          /// <summary>
          /// Builds the parameters for the accounting document and asks the service to create it in
          /// the given context. The settlement id becomes the document's source, which
          /// LoadSettlementData later searches by.
          /// </summary>
          private async Task AddAccDocAsync(DBContext dbContext, InvoiceSettlements settlement)
          {
               // GetDocTypeId runs first and itself throws for Transfer and unknown types.
               var docTypeId = GetDocTypeId();
               // The document parameters carry the invoice party's account, the amount, the reason
               // and the invoice references.
               var parameters = new Dictionary<string, object?>
               {
                    [ela.jfo.E()] = _floatAccountId,
                    [ela.jfo.blc()] = settlement.SettlementAmount,
                    [ela.jfo.blD()] = settlement.DocReason,
                    [ela.jfo.bld()] = _invoiceId,
                    [ela.jfo.blE()] = _invoiceDocNo
               };

               // Receipt passes the selected account under one parameter key, while Payment and
               // AdjustmentDebit pass it under another. The invoice party's float account is
               // always passed.
               switch (_settlementType)
               {
                    case AppEnums.InvoiceSettlementType.Receipt:
                         parameters[ela.jfo.d()] = _accountId;
                         break;

                    case AppEnums.InvoiceSettlementType.Payment:
                    case AppEnums.InvoiceSettlementType.AdjustmentDebit:
                         parameters[ela.jfo.F()] = _accountId;
                         break;

                    case AppEnums.InvoiceSettlementType.Transfer:
                         throw new Exception(ela.jfo.aPE());

                    default:
                         throw new Exception(ela.jfo.aPe());
               }

               // settlement.Id must already be set. The new path saves the row first, and the edit
               // path uses the stored row.
               var accDocAddResult = await _accountingDocumentService.CreateDocumentAsync(dbContext, docTypeId, settlement.Id, settlement!.DocDate, settlement.DocReason!, parameters, true);

               // Item1 is the success flag and Item3 is the failure message. A failure throws, so
               // the surrounding transaction rolls back.
               if (!accDocAddResult.Item1)
                    throw new Exception(accDocAddResult.Item3);

               // The created document is kept so a later edit in the same form can remove it.
               _accDoc = accDocAddResult.Item2;
          }

          /// <summary>
          /// Recomputes the invoice's SettlementAmount and SettlementStatusId from its settlements
          /// and marks the invoice for update. It saves nothing; the caller's SaveChangesAsync
          /// writes the change inside the open transaction.
          /// </summary>
          private async Task LinkSettlementToAccDocAsync(DBContext db, decimal amount, bool isEdit)
          {
               // The invoice is read through the caller's context, so this update commits or rolls
               // back with the settlement.
               var invoice = await db.Invoices.FirstOrDefaultAsync(i => i.Id == _invoiceId);
               if (invoice == null)
                    throw new Exception(ela.jfo.aqm());

               decimal sumSettlement;

               if (isEdit)
               {
                    // The nullable cast plus GetValueOrDefault makes an invoice with no other
                    // settlements sum to 0.
                    var result = await db.InvoiceSettlements
                         .Where(x => x.InvoiceId == _invoiceId && x.Id != _settlement!.Id)
                         .SumAsync(x => (decimal?)x.SettlementAmount);

                    // The edited settlement is not yet written, so the database still holds its
                    // old amount. The sum therefore excludes this row and adds the new amount
                    // instead. Example: others 400, old 300, new 500: the total is 900, not 1,200.
                    sumSettlement = result.GetValueOrDefault() + amount;
               }
               else
               {
                    var result = await db.InvoiceSettlements
                         .Where(x => x.InvoiceId == _invoiceId)
                         .SumAsync(x => (decimal?)x.SettlementAmount);

                    // The first SaveChangesAsync in HandleSaveAsync has already written the new
                    // row inside the open transaction, so this sum includes it with no extra
                    // addition.
                    sumSettlement = result.GetValueOrDefault();
               }

               invoice.SettlementAmount = sumSettlement;
               // Example: payable 1,000 and a new total of 700 gives PartiallySettled.
               invoice.SettlementStatusId = (long)GetSettlementStatus(invoice.PayableAmount, sumSettlement);
               // The timestamp comes from the database server through the context, not from the
               // local clock.
               invoice.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(db);
               invoice.UpdatedBy = Session.Current.UserId;
               db.Invoices.Update(invoice);
          }

          /// <summary>
          /// Builds a new settlement row from the form fields and the session's company, branch,
          /// fiscal year and user. It adds the row to the context without saving and returns it so
          /// the caller can use its Id.
          /// </summary>
          private InvoiceSettlements PrepareSettlementData(DBContext dbContext)
          {
               // Parse and ToGregorianDate do not guard against bad text. This method relies on
               // ValidateInput having passed for both the amount and the date.
               var settlementAmount = decimal.Parse(txtSettlementAmount.Text.Replace(ela.jfo.fe(), ela.jfo.Y()));
               // The converted date is stored as both DocDate and EffectiveDate.
               var persianDate = DateTimeHelper.ToGregorianDate(txtDate.Text);

               var settlement = new InvoiceSettlements
               {
                    CompanyId = Session.Current.CompanyId,
                    BranchId = Session.Current.BranchId,
                    FiscalYearId = Session.Current.FiscalYearId,
                    InvoiceId = _invoiceId,
                    SourceTypeId = (long)_settlementType,
                    SourceId = _accountId,
                    SettlementAmount = settlementAmount,
                    DocNo = txtDoc.Text,
                    DocDate = persianDate,
                    EffectiveDate = persianDate,
                    DocReason = txtReason.Text,
                    Description = txtDescription.Text,
                    InsertedBy = Session.Current.UserId,
                    InsertServerDateTime = DateTime.Now,
                    UpdateVersion = 1,
                    UniqueId = Guid.NewGuid()
               };

               dbContext.InvoiceSettlements.Add(settlement);
               return settlement;
          }

          /// <summary>
          /// Returns Pending, PartiallySettled or FullySettled, with totalAmount being the
          /// invoice's PayableAmount. Edge case: with payable 0, any positive total is
          /// FullySettled, and a total of 0 is still Pending.
          /// </summary>
          private AppEnums.InvoiceSettlementStatus GetSettlementStatus(decimal totalAmount, decimal settledAmount)
          {
               // Status depends only on the new total against the payable amount. Zero or less is
               // Unsettled, and anything at or above the payable amount (overpayment included) is
               // Settled. Example with payable 1,000: 0 is Unsettled, 400 is PartiallySettled,
               // 1,000 or 1,200 is Settled.
               if (settledAmount <= 0)
                    return AppEnums.InvoiceSettlementStatus.Pending;
               else if (settledAmount >= totalAmount)
                    return AppEnums.InvoiceSettlementStatus.FullySettled;
               else
                    return AppEnums.InvoiceSettlementStatus.PartiallySettled;
          }

          /// <summary>
          /// Maps each type to its system document type through AccDocTypeCache. Transfer and
          /// unknown types throw, so callers must check for Transfer before calling.
          /// </summary>
          private long GetDocTypeId()
          {
               return _settlementType switch
               {
                    AppEnums.InvoiceSettlementType.Receipt => AccDocTypeCache.TryGetId(AppEnums.SystemDocType.InvoiceReceipt),
                    AppEnums.InvoiceSettlementType.Payment => AccDocTypeCache.TryGetId(AppEnums.SystemDocType.InvoicePayment),
                    AppEnums.InvoiceSettlementType.AdjustmentDebit => AccDocTypeCache.TryGetId(AppEnums.SystemDocType.InvoiceAdjustment),
                    AppEnums.InvoiceSettlementType.Transfer => throw new Exception(ela.jfo.aPE()),
                    _ => throw new Exception(ela.jfo.aPe())
               };
          }

          /// <summary>
          /// Checks run in order and stop at the first failure, so only one message appears. The
          /// overpayment question is asked only after the date and account have passed.
          /// </summary>
          private bool ValidateInput()
          {
               if (!ValidateDate())
                    return false;

               if (!ValidateAccount())
                    return false;

               if (!ValidateSettlementAmount())
                    return false;

               return true;
          }

          private bool ValidateDate()
          {
               if (!DateTimeHelper.TryParsePersianDateToGregorian(txtDate.Text, out _))
               {
                    // The message ends with today's date in Persian form, next to the text the
                    // user entered.
                    CustomMessageBox.Show(ela.jfo.aPF() + DateTimeHelper.ToPersianDate(DateTime.Now), ela.jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    txtDate.Focus();
                    return false;
               }
               return true;
          }

          private bool ValidateAccount()
          {
               // An account counts as chosen only when both the displayed name and the stored id
               // are set.
               if (string.IsNullOrWhiteSpace(txtAccount.Text) || _accountId == 0)
               {
                    CustomMessageBox.Show(ela.jfo.aPf(), ela.jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    btnAccount.Focus();
                    return false;
               }

               // The account type is checked only after an account is known to be present.
               return ValidateAccountType();
          }

          /// <summary>
          /// Runs a blocking query on the calling thread, matching ValidateInput's synchronous bool
          /// result.
          /// </summary>
          private bool ValidateAccountType()
          {
               try
               {
                    using var db = _dbContextFactory.CreateDbContext();
                    var account = db.FloatAccounts
                        .Include(f => f.FloatAccountType)
                        .FirstOrDefault(f => f.Id == _accountId);

                    // A missing account or an account without a type passes this check. Any
                    // exception raised while checking also lets the save go ahead.
                    if (account?.FloatAccountType == null)
                         return true;

                    // Each settlement type accepts only accounts whose type code starts with
                    // particular prefixes. Transfer accepts either of two prefixes, and unknown
                    // types accept everything.
                    var isValid = _settlementType switch
                    {
                         AppEnums.InvoiceSettlementType.Receipt => account.FloatAccountType.Code.StartsWith(ela.jfo.aPG()),
                         AppEnums.InvoiceSettlementType.Payment or AppEnums.InvoiceSettlementType.AdjustmentDebit => account.FloatAccountType.Code.StartsWith(ela.jfo.aPg()),
                         AppEnums.InvoiceSettlementType.Transfer =>
                            account.FloatAccountType.Code.StartsWith(ela.jfo.aPg()) || account.FloatAccountType.Code.StartsWith(ela.jfo.aPH()),
                         _ => true
                    };

                    if (!isValid)
                    {
                         var settlementTypeName = GetSettlementTypeName();
                         // The message names the settlement type and the rejected account type's
                         // code and name, and focus returns to the account button.
                         CustomMessageBox.Show($"{ela.jfo.aPh()}{ela.jfo.aPI()}{settlementTypeName}{ela.jfo.Ec()}{ela.jfo.aPi()}{account.FloatAccountType.Code}{ela.jfo.ep()}{account.FloatAccountType.Name}", ela.jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                         btnAccount.Focus();
                         return false;
                    }

                    return true;
               }
               catch
               {
                    return true;
               }
          }

          /// <summary>
          /// Parses the amount with the group separator removed but, unlike
          /// ApplySettlementChangesAsync, without trimming. Zero, negative and unparsable values
          /// are rejected before the overpayment check.
          /// </summary>
          private bool ValidateSettlementAmount()
          {
               if (!decimal.TryParse(txtSettlementAmount.Text.Replace(ela.jfo.fe(), ela.jfo.Y()), out var amount) || amount <= 0)
               {
                    CustomMessageBox.Show(ela.jfo.aPJ(), ela.jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    txtSettlementAmount.Focus();
                    return false;
               }

               // Overpaying is allowed, but only after the user confirms the question. Declining
               // returns focus to the amount. Example: remaining 600 and entered 800 shows 800
               // against 600 and asks before going on.
               if (_payableAmount - _settledAmount - amount < 0)
               {
                    var finalResult = DialogHelper.ShowQuestion(ela.jfo.aNG() + amount.ToString(ela.jfo.fF()) + ela.jfo.Z() + AppSettingsHolder.GetCurrencyName() + ela.jfo.aPj() + (_payableAmount - _settledAmount).ToString(ela.jfo.fF()) + ela.jfo.Z() + AppSettingsHolder.GetCurrencyName() + ela.jfo.aPK(), ela.jfo.sj());
                    if (!finalResult)
                    {
                         txtSettlementAmount.Focus();
                         return false;
                    }
               }

               return true;
          }
          /// <summary>
          /// Runs at the end of loading and on every amount change. The disposal guard lets a
          /// change raised after disposal return without touching the controls.
          /// </summary>
          private void UpdateRemainingAmount()
          {

               if (IsDisposed || lblStatus.IsDisposed)
                    return;

               decimal setAmount = 0;
               if (!string.IsNullOrEmpty(txtSettlementAmount.Text))
               {
                    // An empty or unparsable amount counts as 0 here, so the remaining balance
                    // shows the full open amount instead of failing.
                    decimal.TryParse(txtSettlementAmount.Text.Replace(ela.jfo.fe(), ela.jfo.Y()), out setAmount);
               }

               // Example: payable 1,000, others settled 400, entered 600 gives 0 and the success
               // colour. Entering 700 gives -100 and the danger colour.
               var remaining = _payableAmount - _settledAmount - setAmount;
               txtFinalAmount.Text = remaining.ToString(ela.jfo.fF());

               // A negative remaining balance means overpayment, zero means fully settled, and a
               // positive value means partly settled. Each state gets its own label text and theme
               // colour.
               if (remaining < 0)
               {
                    lblStatus.Text = ela.jfo.aPk();
                    lblStatus.BackColor = Session.CurrentTheme.DangerBackColor;
               }
               else if (remaining == 0)
               {
                    lblStatus.Text = ela.jfo.kc();
                    lblStatus.BackColor = Session.CurrentTheme.SuccessBackColor;
               }
               else
               {
                    lblStatus.Text = ela.jfo.aPL();
                    lblStatus.BackColor = Session.CurrentTheme.WarningBackColor;
               }
          }

          /// <summary>
          /// Only ValidateAccountType calls this, to name the settlement type in its rejection
          /// message.
          /// </summary>
          private string GetSettlementTypeName()
          {
               return _settlementType switch
               {
                    AppEnums.InvoiceSettlementType.Receipt => ela.jfo.n(),
                    AppEnums.InvoiceSettlementType.Payment => ela.jfo.O(),
                    AppEnums.InvoiceSettlementType.AdjustmentDebit => ela.jfo.aPl(),
                    AppEnums.InvoiceSettlementType.Transfer => ela.jfo.aPM(),
                    _ => ela.jfo.eJ()
               };
          }

          /// <summary>
          /// The description text is replaced with account details for the chosen type. Transfer
          /// and unknown types clear it.
          /// </summary>
          private void UpdateCashAccountInfo(FloatAccounts floatAccount, List<BankAccounts> bankAccounts)
          {
               // Receipt shows the account name and code and ignores bank accounts. Payment and
               // AdjustmentDebit list the bank account numbers joined by a separator, or use a
               // fallback text when there are none. A null account number becomes an empty entry.
               var accountInfo = _settlementType switch
               {
                    AppEnums.InvoiceSettlementType.Receipt => ela.jfo.aPm() + floatAccount.Name + ela.jfo.aPN() + floatAccount.Code,
                    AppEnums.InvoiceSettlementType.Payment => bankAccounts.Any()
                         ? floatAccount.Name + ela.jfo.aPO() + string.Join(ela.jfo.ep(), bankAccounts.Select(b => b.AccountNumber ?? ela.jfo.Y()))
                         : floatAccount.Name + ela.jfo.aPn(),
                    AppEnums.InvoiceSettlementType.AdjustmentDebit => bankAccounts.Any()
                         ? ela.jfo.aPo() + floatAccount.Name + ela.jfo.aPP() + string.Join(ela.jfo.ep(), bankAccounts.Select(b => b.AccountNumber ?? ela.jfo.Y()))
                         : ela.jfo.aPo() + floatAccount.Name + ela.jfo.aPn(),
                    _ => ela.jfo.Y()
               };

               // Only account selection calls this, so choosing an account replaces anything typed
               // in the description.
               txtDescription.Text = accountInfo;
          }

          #region event methods

          private void HandleSelectDate(object? sender, EventArgs e)
          {
               // The picker starts from the current text and returns the chosen date through
               // SetDate.
               FrmPersianDatePicker.ShowDatePicker(
                    txtDate,
                    SetDate,
                    this,
                    true,
                    10,
                    txtDate.Text,
                    FrmPersianDatePicker.DatePickerMode.Default
               );
          }

          /// <summary>
          /// Button handler that wraps the full validation and save in RunSafe. It is a different
          /// overload from the Task&lt;bool&gt; method of the same name.
          /// </summary>
          private void HandleButtonSaveAsync(object? sender, EventArgs e)
          {
               EventHandlerExtensions.RunSafe(async () => await SaveWithLockAsync(), ela.jfo.aan());
          }

          private void HandleButtonAccountClick(object? sender, EventArgs e)
          {
               EventHandlerExtensions.RunSafe(async () => await HandleButtonSelectAccount(), ela.jfo.aPp());
          }

          private void HandleSettlementAmountChanged(object? sender, EventArgs e)
          {
               UpdateRemainingAmount();
          }

          private void HandleButtonExitClick(object? sender, EventArgs e)
          {
               this.Close();
          }

          /// <summary>
          /// Opens the float account selector, stores the chosen id and title, and refreshes the
          /// description from the account's bank details. Only values outside the four settlement
          /// types reach the error branch.
          /// </summary>
          private async Task HandleButtonSelectAccount()
          {
               // The button stays disabled while the selector is open, so it cannot be opened
               // twice. It is enabled again afterwards unless the form has been disposed.
               btnAccount.Enabled = false;
               try
               {
                    AppEnums.FloatAccountRootType rootType;

                    switch (_settlementType)
                    {
                         case AppEnums.InvoiceSettlementType.Receipt:
                              rootType = AppEnums.FloatAccountRootType.Persons;
                              break;
                         case AppEnums.InvoiceSettlementType.Payment:
                              rootType = AppEnums.FloatAccountRootType.Persons;
                              break;
                         case AppEnums.InvoiceSettlementType.AdjustmentDebit:
                         // AdjustmentDebit and Transfer pick from the same Supplier accounts as
                         // Payment.
                         case AppEnums.InvoiceSettlementType.Transfer:
                              rootType = AppEnums.FloatAccountRootType.Persons;
                              break;
                         default:
                              CustomMessageBox.Show(ela.jfo.blC(), ela.jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                              return;
                    }

                    // The selector is limited to accounts under the root type chosen above.
                    var floatAccountSelectingForm = new FrmFloatAccountSelector(
                         _dbContextFactory,
                         rootType
                         );

                    var result = await FormDialogHelper.ShowDialogAsync(floatAccountSelectingForm, this);
                    // Cancelling keeps the previous account and description.
                    if (result != DialogResult.OK)
                         return;

                    // The chosen account is kept even if the lookup below finds nothing. In that
                    // case only the description is left unchanged.
                    _accountId = floatAccountSelectingForm.SelectedId;
                    txtAccount.Text = floatAccountSelectingForm.SelectedTitle;

                    DBContext dbContext = null;

                    try
                    {
                         dbContext = _dbContextFactory.CreateDbContext();

                         // The account is queried again only to get its bank accounts for the
                         // description text.
                         var floatAccount = await dbContext.FloatAccounts
                             .Include(f => f.BankAccounts)
                             .FirstOrDefaultAsync(f => f.Id == floatAccountSelectingForm.SelectedId);

                         if (floatAccount != null)
                         {
                              // A null collection becomes an empty list, so Payment and
                              // AdjustmentDebit use their fallback text.
                              var bankAccounts = floatAccount.BankAccounts?.ToList() ?? new List<BankAccounts>();
                              UpdateCashAccountInfo(floatAccount, bankAccounts);
                         }
                    }
                    finally
                    {
                         if (dbContext != null)
                              await dbContext.DisposeAsync();
                    }
               }
               finally
               {
                    if (!IsDisposed)
                         btnAccount.Enabled = true;
               }
          }

          #endregion

          #region UI components methods

          /// <summary>
          /// Callback for the date picker. Its result is checked later by ValidateDate.
          /// </summary>
          private void SetDate(string persianDate)
          {
               txtDate.Text = persianDate;
          }

          protected override void Dispose(bool disposing)
          {
               if (disposing && components != null)
               {
                    components.Dispose();
               }
               base.Dispose(disposing);
          }

          /// <summary>
          /// Creates, positions and styles the controls and adds them to the form. The constructor
          /// calls this before any load step.
          /// </summary>
          private void InitializeComponent()
          {
               btnAccount = new Button();
               txtAccount = new TextBox();
               txtAmount = new TextBox();
               txtDate = new MaskedTextBox();
               txtInvoice = new TextBox();
               lblAmount = new Label();
               txtParty = new TextBox();
               lblParty = new Label();
               btnSelectDate = new Button();
               lblInvoice = new Label();
               lblSettlementAmount = new Label();
               txtSettlementAmount = new TextBox();
               btnExit = new Button();
               btnSave = new Button();
               txtPaid = new TextBox();
               lblPaid = new Label();
               lblRemaining = new Label();
               pnlSeparator = new Panel();
               lblAmountCopy = new Label();
               lblPartyCopy = new Label();
               lblInvoiceCopy = new Label();
               lblSettlementAmountCopy = new Label();
               lblPaidCopy = new Label();
               txtDescription = new TextBox();
               lblDescription = new Label();
               lblDoc = new Label();
               txtDoc = new TextBox();
               txtReason = new TextBox();
               lblReason = new Label();
               lblStatus = new Label();
               txtFinalAmount = new TextBox();
               SuspendLayout();
               // 
               // btnAccount
               // 
               btnAccount.BackColor = Color.Transparent;
               btnAccount.BackgroundImage = Properties.Resources.Wizard24x24;
               btnAccount.BackgroundImageLayout = ImageLayout.None;
               btnAccount.FlatAppearance.BorderColor = Color.White;
               btnAccount.FlatAppearance.BorderSize = 0;
               btnAccount.FlatStyle = FlatStyle.Flat;
               btnAccount.Font = new Font(ela.jfo.aq(), 9.2f);
               btnAccount.ForeColor = Color.FromArgb(26, 46, 53);
               btnAccount.ImageAlign = ContentAlignment.TopRight;
               btnAccount.Location = new Point(26, 86);
               btnAccount.Name = ela.jfo.aPQ();
               btnAccount.RightToLeft = RightToLeft.No;
               btnAccount.Size = new Size(101, 25);
               btnAccount.TabIndex = 0;
               btnAccount.Text = ela.jfo.aPq();
               btnAccount.TextAlign = ContentAlignment.MiddleRight;
               btnAccount.TextImageRelation = TextImageRelation.TextBeforeImage;
               btnAccount.UseVisualStyleBackColor = false;
               // 
               // txtAccount
               // 
               txtAccount.BackColor = SystemColors.Control;
               txtAccount.BorderStyle = BorderStyle.None;
               txtAccount.Font = new Font(ela.jfo.aq(), 9.2f);
               txtAccount.ForeColor = Color.FromArgb(26, 46, 53);
               txtAccount.Location = new Point(132, 87);
               txtAccount.Name = ela.jfo.aPR();
               txtAccount.ReadOnly = true;
               txtAccount.Size = new Size(381, 22);
               txtAccount.TabIndex = 290;
               // 
               // txtAmount
               // 
               txtAmount.BackColor = SystemColors.Control;
               txtAmount.BorderStyle = BorderStyle.None;
               txtAmount.Font = new Font(ela.jfo.aq(), 9.2f);
               txtAmount.ForeColor = Color.FromArgb(26, 46, 53);
               txtAmount.Location = new Point(132, 126);
               txtAmount.Name = ela.jfo.aPr();
               txtAmount.ReadOnly = true;
               txtAmount.Size = new Size(155, 22);
               txtAmount.TabIndex = 8;
               // 
               // txtDate
               // 
               txtDate.BackColor = SystemColors.Window;
               txtDate.BorderStyle = BorderStyle.None;
               txtDate.Font = new Font(ela.jfo.aq(), 9.2f);
               txtDate.ForeColor = Color.FromArgb(26, 46, 53);
               txtDate.Location = new Point(425, 27);
               txtDate.Mask = ela.jfo.ll();
               txtDate.Name = ela.jfo.aiD();
               txtDate.RightToLeft = RightToLeft.No;
               txtDate.Size = new Size(78, 22);
               txtDate.TabIndex = 7;
               // 
               // txtInvoice
               // 
               txtInvoice.BackColor = SystemColors.Control;
               txtInvoice.BorderStyle = BorderStyle.None;
               txtInvoice.Font = new Font(ela.jfo.aq(), 9.2f);
               txtInvoice.ForeColor = Color.FromArgb(26, 46, 53);
               txtInvoice.Location = new Point(396, 126);
               txtInvoice.Name = ela.jfo.aPS();
               txtInvoice.ReadOnly = true;
               txtInvoice.Size = new Size(117, 22);
               txtInvoice.TabIndex = 10;
               // 
               // lblAmount
               // 
               lblAmount.AutoSize = true;
               lblAmount.BackColor = Color.Transparent;
               lblAmount.Font = new Font(ela.jfo.aq(), 9.2f);
               lblAmount.ForeColor = Color.FromArgb(26, 46, 53);
               lblAmount.Location = new Point(60, 129);
               lblAmount.Name = ela.jfo.adZ();
               lblAmount.Size = new Size(67, 16);
               lblAmount.TabIndex = 219;
               lblAmount.Text = ela.jfo.aoq();
               // 
               // txtParty
               // 
               txtParty.BackColor = SystemColors.Control;
               txtParty.BorderStyle = BorderStyle.None;
               txtParty.Font = new Font(ela.jfo.aq(), 9.2f);
               txtParty.ForeColor = Color.FromArgb(26, 46, 53);
               txtParty.Location = new Point(132, 57);
               txtParty.Name = ela.jfo.ajE();
               txtParty.ReadOnly = true;
               txtParty.Size = new Size(381, 22);
               txtParty.TabIndex = 220;
               // 
               // lblParty
               // 
               lblParty.AutoSize = true;
               lblParty.BackColor = Color.Transparent;
               lblParty.Font = new Font(ela.jfo.aq(), 9.2f);
               lblParty.ForeColor = Color.FromArgb(26, 46, 53);
               lblParty.Location = new Point(58, 60);
               lblParty.Name = ela.jfo.rq();
               lblParty.Size = new Size(69, 16);
               lblParty.TabIndex = 221;
               lblParty.Text = ela.jfo.vh();
               // 
               // btnSelectDate
               // 
               btnSelectDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
               btnSelectDate.BackColor = Color.Transparent;
               btnSelectDate.BackgroundImage = Properties.Resources.Calendar24x24;
               btnSelectDate.BackgroundImageLayout = ImageLayout.None;
               btnSelectDate.FlatAppearance.BorderSize = 0;
               btnSelectDate.FlatStyle = FlatStyle.Flat;
               btnSelectDate.Font = new Font(ela.jfo.aq(), 9.2f);
               btnSelectDate.ForeColor = Color.FromArgb(26, 46, 53);
               btnSelectDate.ImageAlign = ContentAlignment.TopCenter;
               btnSelectDate.Location = new Point(355, 26);
               btnSelectDate.Margin = new Padding(0);
               btnSelectDate.Name = ela.jfo.aiC();
               btnSelectDate.RightToLeft = RightToLeft.No;
               btnSelectDate.Size = new Size(67, 24);
               btnSelectDate.TabIndex = 6;
               btnSelectDate.Text = ela.jfo.vg();
               btnSelectDate.TextAlign = ContentAlignment.MiddleRight;
               btnSelectDate.TextImageRelation = TextImageRelation.TextBeforeImage;
               btnSelectDate.UseVisualStyleBackColor = false;
               // 
               // lblInvoice
               // 
               lblInvoice.AutoSize = true;
               lblInvoice.BackColor = Color.Transparent;
               lblInvoice.Font = new Font(ela.jfo.aq(), 9.2f);
               lblInvoice.ForeColor = Color.FromArgb(26, 46, 53);
               lblInvoice.Location = new Point(314, 129);
               lblInvoice.Name = ela.jfo.rr();
               lblInvoice.Size = new Size(78, 16);
               lblInvoice.TabIndex = 223;
               lblInvoice.Text = ela.jfo.yS();
               // 
               // lblSettlementAmount
               // 
               lblSettlementAmount.AutoSize = true;
               lblSettlementAmount.BackColor = Color.Transparent;
               lblSettlementAmount.Font = new Font(ela.jfo.aq(), 9.2f);
               lblSettlementAmount.ForeColor = Color.FromArgb(26, 46, 53);
               lblSettlementAmount.Location = new Point(66, 184);
               lblSettlementAmount.Name = ela.jfo.wp();
               lblSettlementAmount.Size = new Size(61, 16);
               lblSettlementAmount.TabIndex = 225;
               lblSettlementAmount.Text = ela.jfo.aPs();
               // 
               // txtSettlementAmount
               // 
               txtSettlementAmount.BackColor = SystemColors.Window;
               txtSettlementAmount.BorderStyle = BorderStyle.None;
               txtSettlementAmount.Font = new Font(ela.jfo.aq(), 9.2f);
               txtSettlementAmount.ForeColor = Color.FromArgb(26, 46, 53);
               txtSettlementAmount.Location = new Point(132, 181);
               txtSettlementAmount.Name = ela.jfo.aPT();
               txtSettlementAmount.Size = new Size(155, 22);
               txtSettlementAmount.TabIndex = 1;
               txtSettlementAmount.TextChanged += HandleSettlementAmountChanged;
               // 
               // btnExit
               // 
               btnExit.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
               btnExit.BackColor = Color.FromArgb(127, 179, 201);
               btnExit.FlatAppearance.BorderSize = 0;
               btnExit.FlatStyle = FlatStyle.Flat;
               btnExit.Font = new Font(ela.jfo.aq(), 9.2f);
               btnExit.ForeColor = Color.FromArgb(26, 46, 53);
               btnExit.Location = new Point(415, 362);
               btnExit.Name = ela.jfo.Xh();
               btnExit.Size = new Size(98, 25);
               btnExit.TabIndex = 4;
               btnExit.Text = ela.jfo.sH();
               btnExit.UseVisualStyleBackColor = false;
               btnExit.Click += HandleButtonExitClick;
               // 
               // btnSave
               // 
               btnSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
               btnSave.BackColor = Color.FromArgb(127, 179, 201);
               btnSave.FlatAppearance.BorderSize = 0;
               btnSave.FlatStyle = FlatStyle.Flat;
               btnSave.Font = new Font(ela.jfo.aq(), 9.2f);
               btnSave.ForeColor = Color.FromArgb(26, 46, 53);
               btnSave.Location = new Point(311, 362);
               btnSave.Name = ela.jfo.lU();
               btnSave.Size = new Size(98, 25);
               btnSave.TabIndex = 3;
               btnSave.Text = ela.jfo.aFK();
               btnSave.UseVisualStyleBackColor = false;
               // 
               // txtPaid
               // 
               txtPaid.BackColor = SystemColors.Control;
               txtPaid.BorderStyle = BorderStyle.None;
               txtPaid.Font = new Font(ela.jfo.aq(), 9.2f);
               txtPaid.ForeColor = Color.FromArgb(26, 46, 53);
               txtPaid.Location = new Point(132, 153);
               txtPaid.Name = ela.jfo.aPt();
               txtPaid.ReadOnly = true;
               txtPaid.Size = new Size(155, 22);
               txtPaid.TabIndex = 229;
               // 
               // lblPaid
               // 
               lblPaid.AutoSize = true;
               lblPaid.BackColor = Color.Transparent;
               lblPaid.Font = new Font(ela.jfo.aq(), 9.2f);
               lblPaid.ForeColor = Color.FromArgb(26, 46, 53);
               lblPaid.Location = new Point(26, 156);
               lblPaid.Name = ela.jfo.aEA();
               lblPaid.Size = new Size(101, 16);
               lblPaid.TabIndex = 230;
               lblPaid.Text = ela.jfo.aPU();
               // 
               // lblRemaining
               // 
               lblRemaining.AutoSize = true;
               lblRemaining.BackColor = Color.Transparent;
               lblRemaining.Font = new Font(ela.jfo.aq(), 9.2f);
               lblRemaining.ForeColor = Color.FromArgb(26, 46, 53);
               lblRemaining.Location = new Point(44, 221);
               lblRemaining.Name = ela.jfo.aEa();
               lblRemaining.Size = new Size(83, 16);
               lblRemaining.TabIndex = 232;
               lblRemaining.Text = ela.jfo.aPu();
               // 
               // pnlSeparator
               // 
               pnlSeparator.BackColor = Color.FromArgb(232, 240, 242);
               pnlSeparator.BorderStyle = BorderStyle.FixedSingle;
               pnlSeparator.Font = new Font(ela.jfo.aq(), 9.2f);
               pnlSeparator.ForeColor = Color.FromArgb(26, 46, 53);
               pnlSeparator.Location = new Point(27, 209);
               pnlSeparator.Name = ela.jfo.kL();
               pnlSeparator.Size = new Size(260, 4);
               pnlSeparator.TabIndex = 233;
               // 
               // lblAmountCopy
               // 
               lblAmountCopy.AutoSize = true;
               lblAmountCopy.BackColor = Color.Transparent;
               lblAmountCopy.Font = new Font(ela.jfo.aq(), 9.2f);
               lblAmountCopy.ForeColor = Color.FromArgb(26, 46, 53);
               lblAmountCopy.Location = new Point(60, 129);
               lblAmountCopy.Name = ela.jfo.ank();
               lblAmountCopy.Size = new Size(67, 16);
               lblAmountCopy.TabIndex = 219;
               lblAmountCopy.Text = ela.jfo.aoq();
               // 
               // lblPartyCopy
               // 
               lblPartyCopy.AutoSize = true;
               lblPartyCopy.BackColor = Color.Transparent;
               lblPartyCopy.Font = new Font(ela.jfo.aq(), 9.2f);
               lblPartyCopy.ForeColor = Color.FromArgb(26, 46, 53);
               lblPartyCopy.Location = new Point(58, 60);
               lblPartyCopy.Name = ela.jfo.anM();
               lblPartyCopy.Size = new Size(69, 16);
               lblPartyCopy.TabIndex = 221;
               lblPartyCopy.Text = ela.jfo.vh();
               // 
               // lblInvoiceCopy
               // 
               lblInvoiceCopy.AutoSize = true;
               lblInvoiceCopy.BackColor = Color.Transparent;
               lblInvoiceCopy.Font = new Font(ela.jfo.aq(), 9.2f);
               lblInvoiceCopy.ForeColor = Color.FromArgb(26, 46, 53);
               lblInvoiceCopy.Location = new Point(314, 129);
               lblInvoiceCopy.Name = ela.jfo.ajg();
               lblInvoiceCopy.Size = new Size(78, 16);
               lblInvoiceCopy.TabIndex = 223;
               lblInvoiceCopy.Text = ela.jfo.yS();
               // 
               // lblSettlementAmountCopy
               // 
               lblSettlementAmountCopy.AutoSize = true;
               lblSettlementAmountCopy.BackColor = Color.Transparent;
               lblSettlementAmountCopy.Font = new Font(ela.jfo.aq(), 9.2f);
               lblSettlementAmountCopy.ForeColor = Color.FromArgb(26, 46, 53);
               lblSettlementAmountCopy.Location = new Point(66, 184);
               lblSettlementAmountCopy.Name = ela.jfo.ann();
               lblSettlementAmountCopy.Size = new Size(61, 16);
               lblSettlementAmountCopy.TabIndex = 225;
               lblSettlementAmountCopy.Text = ela.jfo.aPs();
               // 
               // lblPaidCopy
               // 
               lblPaidCopy.AutoSize = true;
               lblPaidCopy.BackColor = Color.Transparent;
               lblPaidCopy.Font = new Font(ela.jfo.aq(), 9.2f);
               lblPaidCopy.ForeColor = Color.FromArgb(26, 46, 53);
               lblPaidCopy.Location = new Point(26, 156);
               lblPaidCopy.Name = ela.jfo.aje();
               lblPaidCopy.Size = new Size(101, 16);
               lblPaidCopy.TabIndex = 230;
               lblPaidCopy.Text = ela.jfo.aPU();
               // 
               // txtDescription
               // 
               txtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
               txtDescription.BackColor = SystemColors.Window;
               txtDescription.BorderStyle = BorderStyle.None;
               txtDescription.Font = new Font(ela.jfo.aq(), 9.2f);
               txtDescription.ForeColor = Color.FromArgb(26, 46, 53);
               txtDescription.Location = new Point(134, 278);
               txtDescription.Multiline = true;
               txtDescription.Name = ela.jfo.aar();
               txtDescription.Size = new Size(379, 67);
               txtDescription.TabIndex = 2;
               // 
               // lblDescription
               // 
               lblDescription.AutoSize = true;
               lblDescription.BackColor = Color.Transparent;
               lblDescription.Font = new Font(ela.jfo.aq(), 9.2f);
               lblDescription.ForeColor = Color.FromArgb(26, 46, 53);
               lblDescription.Location = new Point(71, 278);
               lblDescription.Name = ela.jfo.anz();
               lblDescription.Size = new Size(56, 16);
               lblDescription.TabIndex = 235;
               lblDescription.Text = ela.jfo.vk();
               // 
               // lblDoc
               // 
               lblDoc.AutoSize = true;
               lblDoc.BackColor = Color.Transparent;
               lblDoc.Font = new Font(ela.jfo.aq(), 9.2f);
               lblDoc.ForeColor = Color.FromArgb(26, 46, 53);
               lblDoc.Location = new Point(55, 30);
               lblDoc.Name = ela.jfo.aPV();
               lblDoc.Size = new Size(72, 16);
               lblDoc.TabIndex = 236;
               lblDoc.Text = ela.jfo.aji();
               // 
               // txtDoc
               // 
               txtDoc.BackColor = SystemColors.Window;
               txtDoc.BorderStyle = BorderStyle.None;
               txtDoc.Font = new Font(ela.jfo.aq(), 9.2f);
               txtDoc.ForeColor = Color.FromArgb(26, 46, 53);
               txtDoc.Location = new Point(134, 27);
               txtDoc.Name = ela.jfo.aid();
               txtDoc.Size = new Size(95, 22);
               txtDoc.TabIndex = 5;
               // 
               // txtReason
               // 
               txtReason.BackColor = SystemColors.Window;
               txtReason.BorderStyle = BorderStyle.None;
               txtReason.Font = new Font(ela.jfo.aq(), 9.2f);
               txtReason.ForeColor = Color.FromArgb(26, 46, 53);
               txtReason.Location = new Point(134, 250);
               txtReason.Name = ela.jfo.aPv();
               txtReason.Size = new Size(379, 22);
               txtReason.TabIndex = 292;
               // 
               // lblReason
               // 
               lblReason.AutoSize = true;
               lblReason.BackColor = Color.Transparent;
               lblReason.Font = new Font(ela.jfo.aq(), 9.2f);
               lblReason.ForeColor = Color.FromArgb(26, 46, 53);
               lblReason.Location = new Point(97, 252);
               lblReason.Name = ela.jfo.aPW();
               lblReason.Size = new Size(31, 16);
               lblReason.TabIndex = 293;
               lblReason.Text = ela.jfo.aPw();
               // 
               // lblStatus
               // 
               lblStatus.BackColor = Color.Transparent;
               lblStatus.Font = new Font(ela.jfo.aq(), 9.2f);
               lblStatus.ForeColor = Color.FromArgb(26, 46, 53);
               lblStatus.Location = new Point(295, 220);
               lblStatus.Name = ela.jfo.aPX();
               lblStatus.Size = new Size(218, 22);
               lblStatus.TabIndex = 294;
               lblStatus.Text = ela.jfo.aPx();
               // 
               // txtFinalAmount
               // 
               txtFinalAmount.BackColor = SystemColors.Control;
               txtFinalAmount.BorderStyle = BorderStyle.None;
               txtFinalAmount.Font = new Font(ela.jfo.aq(), 9.2f);
               txtFinalAmount.ForeColor = Color.FromArgb(26, 46, 53);
               txtFinalAmount.Location = new Point(134, 220);
               txtFinalAmount.Name = ela.jfo.aPY();
               txtFinalAmount.ReadOnly = true;
               txtFinalAmount.Size = new Size(155, 22);
               txtFinalAmount.TabIndex = 295;
               // 
               // FrmInvoiceSettlement
               // 
               AutoScaleDimensions = new SizeF(96f, 96f);
               AutoScaleMode = AutoScaleMode.Dpi;
               AutoValidate = AutoValidate.Disable;
               ClientSize = new Size(541, 408);
               Controls.Add(txtFinalAmount);
               Controls.Add(lblStatus);
               Controls.Add(lblReason);
               Controls.Add(txtReason);
               Controls.Add(txtDoc);
               Controls.Add(lblDoc);
               Controls.Add(txtDescription);
               Controls.Add(lblDescription);
               Controls.Add(pnlSeparator);
               Controls.Add(lblRemaining);
               Controls.Add(lblPaidCopy);
               Controls.Add(lblPaid);
               Controls.Add(txtPaid);
               Controls.Add(btnExit);
               Controls.Add(lblSettlementAmountCopy);
               Controls.Add(btnSave);
               Controls.Add(lblSettlementAmount);
               Controls.Add(lblInvoiceCopy);
               Controls.Add(txtSettlementAmount);
               Controls.Add(lblInvoice);
               Controls.Add(lblPartyCopy);
               Controls.Add(btnAccount);
               Controls.Add(lblParty);
               Controls.Add(txtAccount);
               Controls.Add(lblAmountCopy);
               Controls.Add(txtParty);
               Controls.Add(lblAmount);
               Controls.Add(txtInvoice);
               Controls.Add(txtDate);
               Controls.Add(txtAmount);
               Controls.Add(btnSelectDate);
               Font = new Font(ela.jfo.aq(), 9.2f, FontStyle.Regular, GraphicsUnit.Point, 0);
               MinimumFormSize = new Size(557, 447);
               MinimumSize = new Size(557, 447);
               Name = ela.jfo.aPy();
               Text = ela.jfo.aPa();
               ResumeLayout(false);
               PerformLayout();
          }

          #endregion

          private Button btnAccount;
          private TextBox txtAccount;
          private TextBox txtAmount;
          /// <summary>
          /// The mask limits what can be typed, but ValidateDate still rejects text that does not
          /// parse as a Persian date.
          /// </summary>
          private MaskedTextBox txtDate;
          private TextBox txtInvoice;
          private Label lblAmount;
          private TextBox txtParty;
          private Label lblParty;
          private Button btnSelectDate;
          private Label lblInvoice;
          private Label lblSettlementAmount;
          /// <summary>
          /// The only amount box the user edits. Its text feeds the balance display, validation and
          /// both save paths.
          /// </summary>
          private TextBox txtSettlementAmount;
          private Button btnExit;
          private Button btnSave;
          private TextBox txtPaid;
          private Label lblPaid;
          private Label lblRemaining;
          private Panel pnlSeparator;
          private Label lblAmountCopy;
          private Label lblPartyCopy;
          private Label lblInvoiceCopy;
          private Label lblSettlementAmountCopy;
          private Label lblPaidCopy;
          private TextBox txtDescription;
          private Label lblDescription;
          private Label lblDoc;
          private TextBox txtDoc;
          private TextBox txtReason;
          private Label lblReason;
          private Label lblStatus;
          /// <summary>
          /// Like txtAccount, txtAmount, txtInvoice, txtParty and txtPaid, this box is read-only
          /// and filled only by code.
          /// </summary>
          private TextBox txtFinalAmount;
     }
}
