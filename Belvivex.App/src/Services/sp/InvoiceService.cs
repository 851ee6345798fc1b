/*
 * Saves, deletes and loads sale, purchase and return invoices, and keeps each invoice's
 * auto-issued stock document and its accounting document in step with it. A save validates the
 * invoice, recomputes every line's amounts and the header totals, and writes the invoice in a
 * transaction. It then reloads the invoice with its products and has the stock and accounting
 * services build the matching documents on the same context, so a failure in either undoes the
 * invoice too. An edit first removes the invoice's auto-issued stock document and its accounting
 * document. The edit is refused when the stored version differs or when a manual stock document
 * points at the invoice. Other methods prepare a new invoice header, suggest document numbers and
 * turn invoice lines into grid rows with their unit choices and prices; each public method that
 * reaches the database creates its own context, and the class keeps no state between calls.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Belvivex.Core.Utilities;
using Belvivex.App.Dtos;
using Belvivex.App.Services.acc;
using Belvivex.App.Services.prd;
using Belvivex.App.Services.stk;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Ops;
using Belvivex.App.Utilities.Sp;
using Belvivex.App.ViewModels.Sp;
using System.Windows.Forms;

namespace Belvivex.App.Services.sp;

public class InvoiceService : IInvoiceService
{
    /// <summary>
    /// Contexts come from this factory once per call. SaveInvoiceAsync and DeleteInvoiceAsync pass
    /// their context to the stock and accounting services, so the documents those services write or
    /// delete fall under the same transaction.
    /// </summary>
    private readonly IDbContextFactory<Belvivex.Core.Data.DBContext> _dbContextFactory;
    private readonly IUnitService _unitService;
    private readonly IAccountingDocumentService _accountingDocumentService;
    private readonly IStockDocService _stockDocService;

    public InvoiceService(
        IDbContextFactory<Belvivex.Core.Data.DBContext> dbContextFactory,
        IUnitService unitService,
        IAccountingDocumentService accountingDocumentService,
        IStockDocService stockDocService)
    {
        _dbContextFactory = dbContextFactory;
        _unitService = unitService;
        _accountingDocumentService = accountingDocumentService;
        _stockDocService = stockDocService;
    }

    /// <summary>
    /// Nothing is thrown to the caller: validation exceptions, database errors and failures of the
    /// stock or accounting step all end as (false, 0, message). On success the message is an empty
    /// string. The id is the newly generated key in insert mode and the caller's Id in edit mode.
    /// </summary>
    public async Task<(bool Success, long InvoiceId, string? ErrorMessage)> SaveInvoiceAsync(
        Invoices invoice,
        AppEnums.InvoiceType invoiceType,
        bool isEditMode = false)
    {
        try
        {
            // Validation runs before any context or transaction exists, so an invalid invoice
            // never reaches the database. Both Exception and InvalidOperationException from the
            // validator become the returned message.
            await ValidateInvoiceAsync(invoice, invoiceType);
        }
        catch (Exception ex)
        {
            return (false, 0, ex.Message);
        }

        using var context = _dbContextFactory.CreateDbContext();
        // This ReadCommitted transaction spans the invoice rows and both documents. The early
        // returns below leave without committing, and none of them happens after anything has been
        // written.
        await using var transaction = await context.Database.BeginTransactionAsync(System.Data.IsolationLevel.ReadCommitted);

        try
        {
            // Determine operation type IDs based on invoice type
            var (invoiceTypeId, stockFlowTypeId, accOperationTypeId) = InvoiceHelper.GetOperationTypeIds(invoiceType);

            // Set transaction-safe values
            invoice.InvoiceTypeId = invoiceTypeId;
            invoice.StockFlowTypeId = stockFlowTypeId;
            // The caller's invoice and its lines are changed in place here, before anything is
            // saved. A failed save still leaves the recomputed amounts on the caller's objects.
            await UpdateInvoiceTotalsAsync(invoice);

            // In edit mode, check if invoice exists
            if (isEditMode)
            {
                // The stored lines are loaded with the invoice so that they can be removed and
                // replaced by the incoming ones.
                var existingInvoice = await context.Invoices
                    .Include(i => i.InvoiceDetails)
                    .FirstOrDefaultAsync(i => i.Id == invoice.Id);

                if (existingInvoice == null)
                {
                    return (false, 0, "فاکتور مورد نظر یافت نشد");
                }

                // An edit based on an older version is refused before anything is changed.
                if (invoice.UpdateVersion != existingInvoice.UpdateVersion)
                {
                    return (false, 0, "این فاکتور در این فاصله توسط کاربر دیگری تغییر کرده است. لطفا فاکتور را دوباره بارگذاری کنید");
                }

                // Keep the existing DocNo unless the client sent a different one
                if (!string.IsNullOrEmpty(invoice.DocNo) && invoice.DocNo != existingInvoice.DocNo)
                {
                    // Check if the new DocNo is already used by another invoice
                    var isDocNoUsed = await context.Invoices
                        .AnyAsync(i => i.DocNo == invoice.DocNo
                            && i.Id != invoice.Id
                            && i.InvoiceTypeId == invoice.InvoiceTypeId);

                    // The clash check is limited to the same invoice type, so two invoices of
                    // different types can share a number. A clash that only the database catches
                    // is reported through the UX__Invoices__DocNo rule in the handler below.
                    if (isDocNoUsed)
                    {
                        return (false, 0, $"شماره سند «{invoice.DocNo}» قبلاً برای فاکتور دیگری استفاده شده است");
                    }
                }
                else
                {
                    // An empty or unchanged DocNo falls back to the stored number, so an edit
                    // cannot clear the number.
                    invoice.DocNo = existingInvoice.DocNo;
                }

                // Delete old stock docs linked to this invoice
                var oldStockDocs = await context.StockDocs
                    .Where(s => s.InvoiceId == (long?)invoice.Id)
                    .ToListAsync();

                // Manual stock documents (IsAutoIssued false) block the edit entirely. Their
                // numbers are joined with an Arabic comma into the message. The check comes before
                // any deletion, so a refused edit changes nothing.
                var nonAutoStockDocs = oldStockDocs.Where(s => !s.IsAutoIssued).ToList();
                if (nonAutoStockDocs.Any())
                {
                    var docNos = string.Join("، ", nonAutoStockDocs.Select(s => s.DocNo));
                    return (false, 0, $"این فاکتور دارای حواله خروج/ورود دستی است. برای ویرایش، ابتدا حواله‌های مربوط را حذف کنید: {docNos}");
                }

                // Delete auto-issued stock docs (they'll be recreated with new values)
                var autoIssuedDoc = oldStockDocs.FirstOrDefault(s => s.IsAutoIssued);
                // The auto-issued document is deleted through the stock service on this same
                // context, so the deletion is undone if a later step rolls back.
                if (autoIssuedDoc != null)
                {
                    var stockDeleteResult = await _stockDocService.DeleteStockDocAsync(context, autoIssuedDoc.Id, true);
                    if (!stockDeleteResult.Success)
                    {
                        await transaction.RollbackAsync();
                        return (false, 0, $"خطا در حذف حواله انبار: {stockDeleteResult.Message}");
                    }
                }

                // Delete accounting docs linked to this invoice
                var accDocDeleteResult = await _accountingDocumentService.DeleteDocumentAsync(context, accOperationTypeId, invoice.Id);

                // The accounting document is found by the operation type id derived from the
                // invoice type together with the invoice id. A failure rolls back the stock
                // document deletion above as well.
                if (!accDocDeleteResult.Success)
                {
                    await transaction.RollbackAsync();
                    return (false, 0, $"خطا در حذف سند حسابداری: {accDocDeleteResult.ErrorMessage}");
                }

                // Update the existing invoice
                context.InvoiceDetails.RemoveRange(existingInvoice.InvoiceDetails);

                // Copy new values
                context.Entry(existingInvoice).CurrentValues.SetValues(invoice);
                // SetValues copies only scalar properties, including Id and UpdateVersion, so the
                // incoming lines are attached separately after the old lines were marked for
                // removal.
                existingInvoice.InvoiceDetails = invoice.InvoiceDetails;

                // Update audit fields
                existingInvoice.UpdatedBy = Session.Current.UserId;
                // The audit time is read from the server through this context, not from the local
                // clock.
                existingInvoice.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(context);
                // SetValues has copied the incoming invoice's UpdateVersion, which the check above
                // found equal to the stored one, so this adds one to the stored version.
                existingInvoice.UpdateVersion++;
            }
            else
            {
                // Insert mode: DocNo must already be set by client
                if (string.IsNullOrEmpty(invoice.DocNo))
                {
                    // Insert mode never numbers the invoice itself. The client, or
                    // FillInvoiceHeaderForNewInvoiceAsync, must already have filled DocNo.
                    return (false, 0, "شماره سند وارد نشده است");
                }

                invoice.InsertedBy = Session.Current.UserId;
                invoice.InsertServerDateTime = DateTimeHelper.GetServerDateTime(context);
                // A new invoice always starts at version 1, whatever the caller set, so the first
                // edit must send 1.
                invoice.UpdateVersion = 1;

                context.Invoices.Add(invoice);
            }

            // This flush assigns the generated Id in insert mode and writes the edited rows in
            // edit mode. It is still inside the transaction, so a later failure can undo it.
            await context.SaveChangesAsync();

            // In edit mode the caller's invoice is not tracked, so this Id is the one the caller
            // sent, which matched the stored invoice found above.
            long resultInvoiceId = invoice.Id;

            // Reload invoice with details
            var invoiceWithDetails = await context.Invoices
                .Include(i => i.InvoiceDetails)
                    .ThenInclude(d => d.Product)
                .FirstOrDefaultAsync(i => i.Id == resultInvoiceId);

            // The reload includes each line's Product because CreateStockDocumentAsync refuses
            // lines whose Product is not loaded. If the reload finds no invoice, no document is
            // built and the transaction is still committed.
            if (invoiceWithDetails != null)
            {
                // Create stock document (حواله)
                var stockDocResult = await CreateStockDocumentAsync(context, invoiceWithDetails, invoiceType, isEditMode);

                // The stock document is built before the accounting document. A failure in either
                // rolls back the whole save, including the invoice rows already flushed.
                if (!stockDocResult.Success)
                {
                    await transaction.RollbackAsync();
                    return (false, 0, $"خطا در ایجاد حواله انبار: {stockDocResult.ErrorMessage}");
                }

                // Create accounting document
                var accDocResult = await CreateAccountingDocumentAsync(context, invoiceWithDetails, invoiceType);

                if (!accDocResult.Success)
                {
                    await transaction.RollbackAsync();
                    return (false, 0, $"خطا در ایجاد سند حسابداری: {accDocResult.ErrorMessage}");
                }
            }

            // The commit comes after both document steps, so a failure in either leaves nothing of
            // this save in the database.
            await transaction.CommitAsync();

            // In edit mode only the stored copy was changed; the caller's invoice takes the new
            // version too, so saving it again from the same open form is not refused.
            if (isEditMode)
                invoice.UpdateVersion++;

            return (true, resultInvoiceId, string.Empty);
        }
        catch (DbUpdateException dbEx)
        {
            await transaction.RollbackAsync();
            // Each rule pairs a database constraint name with a title, a message and an icon. The
            // final string records the invoice's key fields and the mode for the failure.
            DbExceptionHelper.Handle(dbEx,
                new DbConstraintRule[]
                {
                    DbConstraintRuleBuilder.For("UX__Invoices__DocNo", $"شماره سند تکراری است", "شماره سند معتبر نیست", null, MessageBoxIcon.Warning),
                    DbConstraintRuleBuilder.For("FK__Invoices__InvoiceTypeId", "نوع فاکتور معتبر نیست", "نوع فاکتور انتخاب نشده یا نامعتبر است", null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For("FK__Invoices__WarehouseId", "انبار معتبر نیست", "انبار انتخاب نشده یا نامعتبر است", null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For("FK__Invoices__PersonFloatAccountId", "حکما/مشتری معتبر نیست", "حکما/مشتری انتخاب نشده یا نامعتبر است", null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For("CK__InvoiceDetails__Quantity", "مقدار کالا معتبر نیست", "مقدار کالا باید بزرگتر از صفر باشد", null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For("FK__InvoiceDetails__UnitId", "واحد کالا معتبر نیست", "واحد کالا انتخاب نشده یا نامعتبر است", null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For("FK__InvoiceDetails__ProductId", "کالای انتخاب‌شده وجود ندارد", "کالای مورد نظر در سیستم ثبت نشده است", null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For("CK__InvoiceDetails__DiscountPercent", "درصد تخفیف نامعتبر است", "درصد تخفیف باید عدد مثبتی باشد", null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For("CK__InvoiceDetails__DiscountAmount", "مبلغ تخفیف نامعتبر است", "مبلغ تخفیف باید عدد مثبتی باشد", null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For("CK__InvoiceDetails__TaxPercent", "درصد مالیات نامعتبر است", "درصد مالیات باید عدد مثبتی باشد", null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For("CK__InvoiceDetails__PurchaseCost", "هزینه خرید نامعتبر است", "هزینه خرید باید عدد مثبتی باشد", null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For("CK__InvoiceDetails__PurchaseCostTaxAmount", "مالیات هزینه خرید نامعتبر است", "هزینه خرید باید عدد مثبتی باشد", null, MessageBoxIcon.Error)
                },
                null,
                $"Failed to save invoice. DocNo: {invoice.DocNo}, InvoiceTypeId: {invoice.InvoiceTypeId}, WarehouseId: {invoice.WarehouseId}, PersonFloatAccountId: {invoice.PersonFloatAccountId}, DetailsCount: {invoice.InvoiceDetails?.Count}, IsEditMode: {isEditMode}, Id: {invoice.Id}");

            // Whatever the rules produce, the caller receives only this generic database message
            // and id 0.
            return (false, 0, "خطای پایگاه داده در ذخیره سند");
        }
        catch (Exception ex)
        {
            await transaction.RollbackAsync();
            AppLogger.LogError(ex, $"Failed to save invoice. DocNo: {invoice.DocNo}, IsEditMode: {isEditMode}");
            // Any other exception is logged and rolled back, and its own message is passed to the
            // caller.
            return (false, 0, $"خطا در ذخیره سند: {ex.Message}");
        }
    }

    /// <summary>
    /// Removes the stock documents, the accounting document, the lines and the invoice, in that
    /// order, inside one transaction. Manual stock documents block the deletion just as they block
    /// an edit.
    /// </summary>
    public async Task<(bool Success, string? ErrorMessage)> DeleteInvoiceAsync(
        long invoiceId,
        AppEnums.InvoiceType invoiceType)
    {
        using var context = _dbContextFactory.CreateDbContext();
        // No isolation level is given here, so the provider's default applies, unlike the
        // ReadCommitted save.
        await using var transaction = await context.Database.BeginTransactionAsync();

        try
        {
            var invoice = await context.Invoices
                .Include(i => i.InvoiceDetails)
                .FirstOrDefaultAsync(i => i.Id == invoiceId);

            if (invoice == null)
            {
                return (false, "فاکتور مورد نظر یافت نشد");
            }

            // Delete stock documents first (auto-issued)
            var stockDocs = await context.StockDocs
                .Where(s => s.InvoiceId == (long?)invoiceId)
                .ToListAsync();

            // Any manual stock document stops the deletion before anything is changed, and its
            // number is listed in the message.
            var nonAutoStockDocs = stockDocs.Where(s => !s.IsAutoIssued).ToList();
            if (nonAutoStockDocs.Any())
            {
                var docNos = string.Join("، ", nonAutoStockDocs.Select(s => s.DocNo));
                return (false, $"این فاکتور دارای حواله خروج/ورود دستی است ({docNos}). برای حذف، ابتدا حواله‌های مربوط را حذف کنید.");
            }

            // Every stock document left at this point is auto-issued, and each one is deleted on
            // the shared context.
            foreach (var stockDoc in stockDocs)
            {
                var stockDeleteResult = await _stockDocService.DeleteStockDocAsync(context, stockDoc.Id, true);
                if (!stockDeleteResult.Success)
                {
                    return (false, $"خطا در حذف حواله انبار: {stockDeleteResult.Message}");
                }
            }

            // Only the accounting operation type is needed here, to find the invoice's accounting
            // document.
            var (_, _, accOperationTypeId) = InvoiceHelper.GetOperationTypeIds(invoiceType);

            // Delete accounting document
            var accDocDeleteResult = await _accountingDocumentService.DeleteDocumentAsync(context, accOperationTypeId, invoiceId);

            // A failed accounting deletion also rolls back the stock document deletions above.
            if (!accDocDeleteResult.Success)
            {
                await transaction.RollbackAsync();
                return (false, $"خطا در حذف سند حسابداری: {accDocDeleteResult.ErrorMessage}");
            }

            // Delete invoice details and invoice
            if (invoice.InvoiceDetails.Any())
            {
                // The lines are removed in the same SaveChangesAsync call as the invoice itself.
                context.InvoiceDetails.RemoveRange(invoice.InvoiceDetails);
            }

            context.Invoices.Remove(invoice);

            await context.SaveChangesAsync();
            await transaction.CommitAsync();

            return (true, string.Empty);
        }
        catch (DbUpdateException dbEx)
        {
            await transaction.RollbackAsync();
            // FK__Invoices__StockDocId is the only constraint given a rule here. The caller gets
            // the generic database message below either way.
            DbExceptionHelper.Handle(dbEx,
                new DbConstraintRule[]
                {
                    DbConstraintRuleBuilder.For("FK__Invoices__StockDocId", "حواله انبار وجود دارد", "این فاکتور دارای حواله انبار است. ابتدا حواله را حذف کنید.", null, MessageBoxIcon.Error)
                },
                null,
                $"Failed to delete invoice {invoiceId}, InvoiceType: {invoiceType}");
            return (false, "خطای پایگاه داده در حذف سند");
        }
        catch (Exception ex)
        {
            await transaction.RollbackAsync();
            AppLogger.LogError(ex, $"Failed to delete invoice {invoiceId}, InvoiceType: {invoiceType}");
            return (false, $"خطا در حذف سند: {ex.Message}");
        }
    }

    /// <summary>
    /// The context is disposed on return, so the invoice comes back with its lines and its
    /// inserting and updating users already loaded, and it is tracked by no context. A missing
    /// invoice throws instead of returning null.
    /// </summary>
    public async Task<Invoices> LoadInvoiceAsync(long invoiceId)
    {
        await using var context = await _dbContextFactory.CreateDbContextAsync();

        var invoice = await context.Invoices
            .Include(i => i.InvoiceDetails)
            .Include(i => i.InsertedByNavigation)
            .Include(i => i.UpdatedByNavigation)
            .FirstOrDefaultAsync(i => i.Id == invoiceId);

        if (invoice == null)
        {
            throw new InvalidOperationException("فاکتور انتخاب شده یافت نشد");
        }
        
        return invoice;
    }

    /// <summary>
    /// Throws on the first rule that fails, with a message for the user. The checks run in this
    /// order: party, warehouse, number, date, lines, quantities, fiscal year.
    /// </summary>
    public async Task ValidateInvoiceAsync(Invoices invoice, AppEnums.InvoiceType invoiceType)
    {
        // Validate invoice type
        var (invoiceTypeId, _, _) = InvoiceHelper.GetOperationTypeIds(invoiceType);

        // Validate PersonFloat (حکما/مشتری)
        if (invoice.PersonFloatAccountId <= 0)
        {
            // Ids of zero or below count as not chosen. Sale and SaleReturn get one wording of the
            // message; every other type gets the other.
            throw new Exception((invoiceType == AppEnums.InvoiceType.Sale || invoiceType == AppEnums.InvoiceType.SaleReturn
                ? "لطفا مشتری"
                : "لطفا حکم") + " را انتخاب کنید");
        }

        // Validate warehouse
        if (invoice.WarehouseId <= 0)
        {
            throw new Exception("لطفا انبار را انتخاب کنید");
        }

        if (string.IsNullOrWhiteSpace(invoice.DocNo))
        {
            throw new Exception("شماره سند وارد نشده است");
        }

        // DateTime.MinValue is the unset value. Any other date passes here and is limited only by
        // the fiscal year check below.
        if (invoice.DocDate == default)
        {
            throw new Exception("تاریخ فاکتور نامعتبر است");
        }

        if (invoice.InvoiceDetails == null || !invoice.InvoiceDetails.Any())
        {
            throw new Exception("فاکتور باید حداقل یک قلم داشته باشد");
        }

        foreach (var detail in invoice.InvoiceDetails)
        {
            // A zero or negative quantity on any line rejects the whole invoice.
            if (detail.Quantity <= 0)
            {
                throw new Exception("تعداد کالا باید بزرگتر از صفر باشد");
            }
        }

        // Validate dates within fiscal year
        if (invoice.DocDate < Session.Current.FiscalYearStartDate ||
            invoice.DocDate > Session.Current.FiscalYearEndDate)
        {
            // Both bounds are inclusive. Times count as well: if FiscalYearEndDate holds midnight,
            // a DocDate later on that same day is rejected.
            throw new InvalidOperationException(
                $"تاریخ فاکتور باید بین {DateTimeHelper.ToPersianDate(Session.Current.FiscalYearStartDate)} و {DateTimeHelper.ToPersianDate(Session.Current.FiscalYearEndDate)} باشد");
        }

        // The method has no awaited work of its own; awaiting a completed task lets it keep its
        // async Task form.
        await Task.CompletedTask;
    }

    /// <summary>
    /// Builds a grid row for one existing line: product and unit names, the conversion rate to the
    /// main unit, recomputed amounts, and the product's unit choices with their prices.
    /// </summary>
    public async Task<InvoiceDetailViewModel> ConvertToViewModelAsync(InvoiceDetails item, long sortIndex)
    {
        await using var context = await _dbContextFactory.CreateDbContextAsync();

        // FindAsync returns null for an unknown id. The row then gets a null ProductCode and empty
        // names instead of failing.
        var product = await context.Products.FindAsync(item.ProductId);
        var unit = await context.Units.FindAsync(item.UnitId);

        // Get conversion rate for this invoice item
        decimal conversionRate = await _unitService.GetConversionRateAsync(
            item.ProductId,
            item.UnitId,
            item.MainUnitId);

        // The line's amounts as the save computes them (a picked line carries only its quantity and price).
        await UpdateInvoiceTotalsAsync(new Invoices { InvoiceDetails = [item] });

        // Load available units and prices for this product
        var availableUnits = await GetProductUnitsAsync(item.ProductId, AppSettingsHolder.CurrentSettings.DefaultPriceTypeId);

        // The wrapper invoice above exists only to reuse the line arithmetic, and its totals are
        // dropped. The item's computed fields are overwritten in place, and OriginalInvoiceDetail,
        // being the same object, shows the new values too.
        return new InvoiceDetailViewModel
        {
            SortIndex = sortIndex,
            Id = item.Id,
            ProductId = item.ProductId,
            ProductCode = product?.Code,
            ProductName = product?.Name ?? string.Empty,
            UnitId = item.UnitId,
            UnitName = unit?.Name ?? string.Empty,
            MainUnitId = item.MainUnitId,
            UnitPrice = item.UnitPrice,
            Quantity = item.Quantity,
            ConversionRate = conversionRate,
            DiscountAmount = item.DiscountAmount,
            DiscountPercent = item.DiscountPercent,
            TaxPercent = item.TaxPercent,
            PurchaseCost = item.PurchaseCost,
            PurchaseCostTaxAmount = item.PurchaseCostTaxAmount,
            CalculatedQuantity = item.CalculatedQuantity,
            Amount = item.Amount,
            AfterDiscountAmount = item.AfterDiscountAmount,
            TaxAmount = item.TaxAmount,
            TotalAmount = item.TotalAmount,
            FinalAmount = item.FinalAmount,
            MainUnitCostPrice = item.MainUnitCostPrice,
            Description = item.Description ?? string.Empty,
            OriginalInvoiceDetail = item,
            AvailableUnits = availableUnits
        };
    }

    /// <summary>
    /// Lists the units a line may use. The product's main unit comes first with rate 1, followed by
    /// each conversion unit with its rate, each priced from the active prices of the given price
    /// type.
    /// </summary>
    public async Task<List<InvoiceUnitItem>> GetProductUnitsAsync(long productId, long priceTypeId)
    {
        await using var context = await _dbContextFactory.CreateDbContextAsync();

        // گرفتن واحد اصلی کالا
        var product = await context.Products
            .Where(p => p.Id == productId)
            .Select(p => new
            {
                p.Id,
                p.UnitId,
                MainUnitName = p.Unit.Name,
                Units = p.ProductUnitConversions.Select(c => new
                {
                    c.Unit.Id,
                    c.Unit.Name,
                    c.ConversionRate
                }).ToList()
            })
            .FirstOrDefaultAsync();

        // An unknown product yields an empty list rather than an exception.
        if (product == null)
        {
            return new List<InvoiceUnitItem>();
        }

        // گرفتن قیمت‌های واحد اصلی
        var mainUnitPrice = await context.ProductPrices
            .Where(p => p.ProductId == productId
            && p.PriceTypeId == priceTypeId
            && p.IsActive)
            .ToDictionaryAsync(p => p.UnitId, p => p.Price);

        // Prices are keyed by unit id, and ToDictionaryAsync throws if two active prices of this
        // price type share a unit. A unit without an active price is offered at 0. For example, a
        // main unit with an active price of 5000 and a conversion unit with none give rows priced
        // 5000 and 0.
        var result = new List<InvoiceUnitItem>
        {
            new()
            {
                UnitId = product.UnitId,
                UnitName = product.MainUnitName ?? string.Empty,
                ConversionRate = 1.0m,
                Price = mainUnitPrice.TryGetValue(product.UnitId, out var mainPrice) ? mainPrice : 0
            }
        };

        // Add conversion units with prices
        foreach (var conversion in product.Units)
        {

            // Conversion units keep the rate stored on their conversion row and appear in the
            // order the query returns them.
            result.Add(new InvoiceUnitItem
            {
                UnitId = conversion.Id,
                UnitName = conversion.Name ?? string.Empty,
                ConversionRate = conversion.ConversionRate,
                Price = mainUnitPrice.TryGetValue(conversion.Id, out var conversionPrice) ? conversionPrice : 0
            });
        }

        return result;
    }

    /// <summary>
    /// Suggested next number for a new invoice of this type: the same StockDoc series keyed by the
    /// invoice type id that FillInvoiceHeaderForNewInvoiceAsync numbers from. Nothing is reserved.
    /// </summary>
    public async Task<string> GetNextOrderNoAsync(DateTime date, long invoiceTypeId)
    {
        await using var context = await _dbContextFactory.CreateDbContextAsync();
        return await SerialNumberGenerator.GetNextNumberAsync(context, AppEnums.EntityType.StockDocs, invoiceTypeId.ToString());
    }

    /// <summary>
    /// Prepares an unsaved invoice from the session, the arguments and the invoice type; nothing is
    /// written. The context is used only for the number lookup and the server time.
    /// </summary>
    public async Task FillInvoiceHeaderForNewInvoiceAsync(Invoices invoice, long warehouseId, AppEnums.InvoiceType invoiceType)
    {
        await using var context = await _dbContextFactory.CreateDbContextAsync();

        // Get invoice type ID for this operation
        var (invoiceTypeId, stockFlowTypeId, _) = InvoiceHelper.GetOperationTypeIds(invoiceType);

        // Set transaction-safe values
        invoice.CompanyId = Session.Current.CompanyId;
        invoice.BranchId = Session.Current.BranchId;
        invoice.FiscalYearId = Session.Current.FiscalYearId;
        invoice.WarehouseId = warehouseId;
        invoice.InvoiceTypeId = invoiceTypeId;
        invoice.StockFlowTypeId = stockFlowTypeId;
        // DocDate takes the local clock, including the time of day, while the audit time below
        // comes from the server.
        invoice.DocDate = DateTime.Now;
        // A DocNo the caller already set is kept. Otherwise the next number of this type's series
        // is suggested, the same value GetNextOrderNoAsync returns.
        if (string.IsNullOrEmpty(invoice.DocNo))
        {
            invoice.DocNo = await SerialNumberGenerator.GetNextNumberAsync(context, AppEnums.EntityType.StockDocs, invoiceTypeId.ToString());
        }

        // Set audit fields
        invoice.InsertedBy = Session.Current.UserId;
        // On insert, SaveInvoiceAsync sets InsertedBy, InsertServerDateTime and UpdateVersion
        // again, so the values set here are replaced at save time.
        invoice.InsertServerDateTime = DateTimeHelper.GetServerDateTime(context);
        invoice.UpdateVersion = 1;

        // با توجه به نوع سند SettlementStatus باید مقدار درست داشته باشد
        invoice.RecordStatusTypeId = 1;
        invoice.SettlementStatusId = 1;
    }

    /// <summary>
    /// Recomputes every line and then the header from the lines; conversion rates come from the
    /// unit service. Example with rate 12: quantity 3 at 1000 gives CalculatedQuantity 36 and
    /// Amount 3000. A 10 percent discount gives 300 and 2700, and 9 percent tax gives 243 and
    /// TotalAmount 2943. Purchase cost 60 gives FinalAmount 3003 and MainUnitCostPrice (2700 + 60)
    /// / 36. A line with CalculatedQuantity 0 gets a cost price of 0 instead of a division by zero.
    /// </summary>
    private async Task UpdateInvoiceTotalsAsync(Invoices invoice)
    {
        // Calculate amounts for each detail and update totals
        foreach (var detail in invoice.InvoiceDetails)
        {
            var conversionRateForDetail = await _unitService.GetConversionRateAsync(
                detail.ProductId,
                detail.UnitId,
                detail.MainUnitId);

            detail.CalculatedQuantity = detail.Quantity * conversionRateForDetail;
            detail.Amount = detail.Quantity * detail.UnitPrice;

            // A positive DiscountPercent overrides DiscountAmount. A null or zero percent leaves
            // the amount the line already carries, so a typed-in discount amount survives.
            if (detail.DiscountPercent.HasValue)
            {
                if (detail.DiscountPercent.Value > 0)
                {
                    // Math.Round without a mode rounds halves to even, so 12.5 becomes 12 and 13.5
                    // becomes 14.
                    detail.DiscountAmount = Math.Round(detail.Amount * detail.DiscountPercent.Value / 100, 0);
                }
            }

            detail.AfterDiscountAmount = detail.Amount - (detail.DiscountAmount ?? 0);
            // Tax is charged on the amount after discount and rounded the same way; a null
            // TaxPercent means no tax.
            detail.TaxAmount = Math.Round((detail.AfterDiscountAmount ?? 0) * (detail.TaxPercent ?? 0) / 100, 0);
            detail.TotalAmount = (detail.AfterDiscountAmount ?? 0) + (detail.TaxAmount ?? 0);
            // Purchase cost and its tax are added only to FinalAmount, never to TotalAmount.
            detail.FinalAmount = detail.TotalAmount + (detail.PurchaseCost ?? 0) + (detail.PurchaseCostTaxAmount ?? 0);

            // محاسبه "هزینه تمام شده" برای کالاهای فروش رفته
            detail.MainUnitCostPrice = detail.CalculatedQuantity > 0
                ? ((detail.AfterDiscountAmount ?? 0) + (detail.PurchaseCost ?? 0)) / detail.CalculatedQuantity
                : 0;
        }

        // Calculate invoice totals
        invoice.Amount = invoice.InvoiceDetails.Sum(d => d.Amount);
        // Sums over nullable amounts skip nulls, so lines with no discount or tax count as zero.
        // PayableAmount sums FinalAmount and therefore includes purchase costs.
        invoice.DiscountAmount = invoice.InvoiceDetails.Sum(d => d.DiscountAmount);
        invoice.AfterDiscountAmount = invoice.InvoiceDetails.Sum(d => d.AfterDiscountAmount);
        invoice.TaxAmount = invoice.InvoiceDetails.Sum(d => d.TaxAmount);
        invoice.TotalAmount = invoice.InvoiceDetails.Sum(d => d.TotalAmount);
        invoice.PurchaseCostAmount = invoice.InvoiceDetails.Sum(d => d.PurchaseCost ?? 0);
        invoice.PurchaseCostTaxAmount = invoice.InvoiceDetails.Sum(d => d.PurchaseCostTaxAmount ?? 0);
        invoice.PayableAmount = invoice.InvoiceDetails.Sum(d => d.FinalAmount);
    }

    /// <summary>
    /// Calls the accounting service's builder for the invoice type on the caller's context, so the
    /// document joins the caller's transaction. A reported success without a document counts as a
    /// failure, and any exception becomes a message, which makes SaveInvoiceAsync roll back.
    /// </summary>
    private async Task<(bool Success, AccDocs? Document, string? ErrorMessage)> CreateAccountingDocumentAsync(
        DBContext context,
        Invoices invoice,
        AppEnums.InvoiceType invoiceType)
    {
        try
        {
            (bool success, AccDocs? document, string? errorMessage) = (false, null, null);

            switch (invoiceType)
            {
                case AppEnums.InvoiceType.Sale:
                    (success, document, errorMessage) = await _accountingDocumentService.CreateSalesInvoiceDocumentAsync(context, invoice);
                    break;

                case AppEnums.InvoiceType.Purchase:
                    (success, document, errorMessage) = await _accountingDocumentService.CreatePurchaseInvoiceDocumentAsync(context, invoice);
                    break;

                case AppEnums.InvoiceType.SaleReturn:
                    (success, document, errorMessage) = await _accountingDocumentService.CreateSalesReturnDocumentAsync(context, invoice);
                    break;

                case AppEnums.InvoiceType.PurchaseReturn:
                    (success, document, errorMessage) = await _accountingDocumentService.CreatePurchaseReturnDocumentAsync(context, invoice);
                    break;

                default:
                    // Any type outside the four handled ones produces an error instead of a
                    // document.
                    return (false, null, "نوع فاکتور نامشخص است");
            }

            if (!success || document == null)
            {
                return (false, null, errorMessage ?? "خطا در ایجاد سند حسابداری");
            }

            return (true, document, string.Empty);
        }
        catch (Exception ex)
        {
            return (false, null, $"خطا در ایجاد سند حسابداری: {ex.Message}");
        }
    }

    /// <summary>
    /// Checks that the reloaded invoice has lines whose products are loaded, then has the stock
    /// service build the stock document for the invoice type on the caller's context. The builders
    /// return nothing, so only an exception counts as a failure here; isEditMode is passed through
    /// unchanged.
    /// </summary>
    private async Task<(bool Success, string? ErrorMessage)> CreateStockDocumentAsync(
        DBContext context,
        Invoices invoice,
        AppEnums.InvoiceType invoiceType,
        bool isEditMode = false)
    {
        try
        {
            if (invoice == null)
            {
                return (false, "فاکتور نامعتبر است");
            }

            if (invoice.InvoiceDetails == null || !invoice.InvoiceDetails.Any())
            {
                return (false, "فاکتور فاقد اقلام است");
            }

            // All details must have their product loaded
            foreach (var detail in invoice.InvoiceDetails)
            {
                // A line without its Product navigation stops the build and names the product id.
                // SaveInvoiceAsync's reload with ThenInclude is what fills it.
                if (detail.Product == null)
                {
                    return (false, $"کالا با شناسه {detail.ProductId} بارگذاری نشده است");
                }
            }

            switch (invoiceType)
            {
                case AppEnums.InvoiceType.Sale:
                    await _stockDocService.CreateFromSalesInvoiceAsync(context, invoice, isEditMode);
                    break;

                case AppEnums.InvoiceType.Purchase:
                    await _stockDocService.CreateFromPurchaseInvoiceAsync(context, invoice, isEditMode);
                    break;

                case AppEnums.InvoiceType.SaleReturn:
                    await _stockDocService.CreateFromSalesReturnAsync(context, invoice, isEditMode);
                    break;

                case AppEnums.InvoiceType.PurchaseReturn:
                    await _stockDocService.CreateFromPurchaseReturnAsync(context, invoice, isEditMode);
                    break;

                default:
                    return (false, "نوع فاکتور برای ایجاد حواله انبار نامشخص است");
            }

            return (true, string.Empty);
        }
        catch (Exception ex)
        {
            return (false, $"خطا در ایجاد حواله انبار: {ex.Message}");
        }
    }
}
