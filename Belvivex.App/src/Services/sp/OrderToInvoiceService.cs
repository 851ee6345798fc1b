/*
 * Turns a sales order into a final sales invoice, then creates the stock and accounting documents
 * that go with it. ConvertAsync refuses orders that already have a final invoice and reloads the
 * order with its lines, products and units. Inside one database transaction, it calls
 * CreateInvoiceAsync to build and save the invoice, then CreateDocumentsAsync to create the
 * follow-up documents. Each public method opens and disposes its own context, and the private
 * helpers reuse the context they are given.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Services.acc;
using Belvivex.App.Services.prd;
using Belvivex.App.Services.stk;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Ops;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.sp
{
    public class OrderToInvoiceService : IOrderToInvoiceService
    {
        /// <summary>
        /// Every lookup here matches on this type only, so invoices of other types linked to the
        /// same order are ignored by the duplicate checks.
        /// </summary>
        private const long FinalInvoiceTypeId = 1;

        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly IUnitService _unitService;
        private readonly IAccountingDocumentService _accountingDocumentService;
        private readonly IStockDocService _stockDocService;

        public OrderToInvoiceService(
            IDbContextFactory<DBContext> dbContextFactory,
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
        /// Opens a short-lived context and only checks for existence, without loading the invoice.
        /// </summary>
        public async Task<bool> HasInvoiceAsync(long orderId)
        {
            using var db = _dbContextFactory.CreateDbContext();
            return await db.Invoices.AnyAsync(x => x.OrderId == orderId && x.InvoiceTypeId == FinalInvoiceTypeId);
        }

        /// <summary>
        /// Returns null when the order has no final invoice.
        /// </summary>
        public async Task<Invoices?> GetExistingInvoiceAsync(long orderId)
        {
            using var db = _dbContextFactory.CreateDbContext();
            return await db.Invoices.FirstOrDefaultAsync(x => x.OrderId == orderId && x.InvoiceTypeId == FinalInvoiceTypeId);
        }

        /// <summary>
        /// Only the Id of the passed order is used. Lines, products and units are read again from
        /// the database, so unsaved changes on the argument are not converted.
        /// </summary>
        public async Task<Invoices> ConvertAsync(Orders order)
        {
            if (order is null) throw new ArgumentNullException(nameof(order));
            if (order.Id <= 0) throw new InvalidOperationException("Order id is invalid.");

            using var db = _dbContextFactory.CreateDbContext();

            // The exception message includes the existing invoice's DocNo.
            var existingInvoice = await db.Invoices.FirstOrDefaultAsync(x => x.OrderId == order.Id && x.InvoiceTypeId == FinalInvoiceTypeId);
            if (existingInvoice != null)
            {
                throw new InvalidOperationException($"این سفارش قبلاً به فاکتور {existingInvoice.DocNo} تبدیل شده است.");
            }

            // Product and Unit are loaded because CreateInvoiceAsync skips any line where either
            // is null.
            var fullOrder = await db.Orders
                .Include(x => x.OrderDetails)
                    .ThenInclude(x => x.Product)
                .Include(x => x.OrderDetails)
                    .ThenInclude(x => x.Unit)
                .FirstOrDefaultAsync(x => x.Id == order.Id);

            if (fullOrder is null)
                throw new InvalidOperationException("Order not found.");

            // The transaction covers the invoice insert and the document creation, so a failure in
            // either undoes both.
            await using var transaction = await db.Database.BeginTransactionAsync();

            try
            {
                var entity = await CreateInvoiceAsync(db, fullOrder);

                await CreateDocumentsAsync(db, entity);

                await transaction.CommitAsync();
                return entity;
            }
            catch (Exception ex)
            {
                // Rolls back, logs, then rethrows the original exception, so callers still see the
                // failure.
                await transaction.RollbackAsync();
                AppLogger.LogError(ex);
                throw;
            }
        }

        /// <summary>
        /// Builds the invoice header and lines from the loaded order, sums the line amounts into
        /// the header, and saves it so the invoice gets an Id before any documents are created.
        /// </summary>
        private async Task<Invoices> CreateInvoiceAsync(DBContext db, Orders fullOrder)
        {
            long invoiceTypeId = FinalInvoiceTypeId;
            long stockFlowTypeId = 2;
            long recordStatusTypeId = 1;

            // The number is taken through the same context, so it is read inside the caller's
            // transaction.
            var docNo = await SerialNumberGenerator.GetNextNumberAsync(db, AppEnums.EntityType.Invoices, invoiceTypeId.ToString());

            // The status, settlement and type fields are fixed values. DocDate is the local date
            // with no time, and InsertServerDateTime is read from the database server.
            var entity = new Invoices
            {
                CompanyId = Session.Current.CompanyId,
                BranchId = Session.Current.BranchId,
                FiscalYearId = Session.Current.FiscalYearId,
                InvoiceTypeId = invoiceTypeId,
                StockFlowTypeId = stockFlowTypeId,
                RecordStatusTypeId = recordStatusTypeId,
                WarehouseId = fullOrder.WarehouseId,
                PersonFloatAccountId = fullOrder.PersonFloatAccountId,
                DocNo = docNo,
                DocDate = DateTime.Now.Date,
                Description = fullOrder.Description,
                CustomField1 = fullOrder.CustomField1,
                CustomField2 = fullOrder.CustomField2,
                CustomField3 = fullOrder.CustomField3,
                OrderId = fullOrder.Id,
                InsertedBy = Session.Current.UserId,
                InsertServerDateTime = DateTimeHelper.GetServerDateTime(db),
                UpdateVersion = 1,
                SettlementStatusId = 1L,
                SettlementDueDate = null,
                SettlementAmount = 0m
            };

            // Only lines that are kept advance the index, so SortIndex stays continuous when lines
            // are skipped.
            byte sortIndex = 1;
            entity.InvoiceDetails = new List<InvoiceDetails>();

            foreach (var line in fullOrder.OrderDetails)
            {
                if (line.Product is null || line.Unit is null)
                    continue;

                // CalculatedQuantity is the entered quantity converted to the main unit. Amount
                // still uses the entered quantity and unit price.
                var conversionRate = await _unitService.GetConversionRateAsync(line.ProductId, line.UnitId, line.MainUnitId);
                var calculatedQuantity = line.Quantity * conversionRate;
                var quantity = line.Quantity;
                var unitPrice = line.UnitPrice;

                var amount = quantity * unitPrice;

                // A positive DiscountPercent overrides any stored DiscountAmount. For example,
                // quantity 3 at 1000 gives 3000, and 10% takes off 300. Math.Round with 0 digits
                // uses banker's rounding, so 2.5 becomes 2.
                var discountAmount = line.DiscountPercent is > 0
                    ? Math.Round(amount * line.DiscountPercent.Value / 100, 0)
                    : line.DiscountAmount ?? 0m;

                var afterDiscountAmount = amount - discountAmount;
                var taxPercent = line.TaxPercent ?? 0m;
                // The tax is applied after the discount. With 2700 left after the discount and 9%
                // tax, taxAmount is 243 and totalAmount is 2943.
                var taxAmount = Math.Round(afterDiscountAmount * taxPercent / 100, 0);
                var totalAmount = afterDiscountAmount + taxAmount;

                // A discount or tax of zero or less is stored as null rather than 0. FinalAmount
                // equals TotalAmount, and all cost fields start at zero.
                var detail = new InvoiceDetails
                {
                    CompanyId = Session.Current.CompanyId,
                    BranchId = Session.Current.BranchId,
                    FiscalYearId = Session.Current.FiscalYearId,
                    ProductId = line.ProductId,
                    UnitId = line.UnitId,
                    MainUnitId = line.MainUnitId,
                    Quantity = quantity,
                    CalculatedQuantity = calculatedQuantity,
                    UnitPrice = unitPrice,
                    Amount = amount,
                    DiscountAmount = discountAmount > 0 ? discountAmount : null,
                    DiscountPercent = line.DiscountPercent,
                    AfterDiscountAmount = afterDiscountAmount,
                    TaxPercent = line.TaxPercent,
                    TaxAmount = taxAmount > 0 ? taxAmount : null,
                    TotalAmount = totalAmount,
                    FinalAmount = totalAmount,
                    Description = line.Description ?? string.Empty,
                    SortIndex = sortIndex++,
                    PurchaseCost = 0m,
                    PurchaseCostTaxAmount = 0m,
                    MainUnitCostPrice = 0m
                };

                entity.InvoiceDetails.Add(detail);
            }

            // With no kept lines, the header totals are left unset, but the invoice is still
            // saved.
            if (entity.InvoiceDetails.Any())
            {
                entity.Amount = entity.InvoiceDetails.Sum(x => x.Amount);
                entity.DiscountAmount = entity.InvoiceDetails.Sum(x => x.DiscountAmount ?? 0m);
                entity.AfterDiscountAmount = entity.InvoiceDetails.Sum(x => x.AfterDiscountAmount ?? 0m);
                entity.TaxAmount = entity.InvoiceDetails.Sum(x => x.TaxAmount ?? 0m);
                entity.TotalAmount = entity.InvoiceDetails.Sum(x => x.TotalAmount);
                entity.PayableAmount = entity.InvoiceDetails.Sum(x => x.FinalAmount);
                entity.PurchaseCostAmount = 0m;
                entity.PurchaseCostTaxAmount = 0m;
            }

            db.Invoices.Add(entity);
            // This save gives the invoice the Id that CreateDocumentsAsync requires.
            await db.SaveChangesAsync();

            return entity;
        }

        private async Task CreateDocumentsAsync(DBContext db, Invoices invoice)
        {
            // This guard rejects an invoice that has not been saved yet.
            if (invoice is null || invoice.Id <= 0)
                throw new InvalidOperationException("شناسه فاکتور فروش نامعتبر است.");

            // The stock document is created before the accounting document. Both receive the same
            // context, so whatever they write through it falls inside the open transaction.
            if (_stockDocService != null)
            {
                await _stockDocService.CreateFromSalesInvoiceAsync(db, invoice, false);
            }

            if (_accountingDocumentService != null)
            {
                await _accountingDocumentService.CreateSalesInvoiceDocumentAsync(db, invoice);
            }
        }
    }
}
