/*
 * Applies quantity changes from inventory counts, stock documents, invoices and deliveries to
 * Inventory rows keyed by warehouse and product in the given context. Each method walks its detail
 * list, finds the matching row, adds or subtracts a precomputed quantity chosen by a flag or the
 * document's flow type, and stamps the update time. Some paths create a missing row for incoming
 * goods. Only the stock-document path recomputes a weighted average cost and checks entities
 * already added in the context. Every method ends with one SaveChangesAsync, so a call's changes
 * are written in a single save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Dtos;

namespace Belvivex.App.Services.stk
{
    public partial class StockDocService : IStockDocService
    {
        /// <summary>
        /// Counts use CalculatedInputQuantity when goods arrive and CalculatedOutputQuantity when
        /// they leave. New rows take MainUnitCostPrice as their average cost, or 0 when it is null.
        /// </summary>
        public async Task ApplyInventoryImpactToInventoryAsync(DBContext db, List<InventoryCountDetails> details, long warehouseId, bool isArrivingGoods)
        {
            foreach (var detail in details)
            {
                var inventory = await db.Inventory.FirstOrDefaultAsync(i => i.WarehouseId == warehouseId && i.ProductId == detail.ProductId);

                if (inventory != null)
                {
                    if (isArrivingGoods)
                        inventory.Quantity += detail.CalculatedInputQuantity;
                    else
                        inventory.Quantity -= detail.CalculatedOutputQuantity;

                    inventory.LastUpdateDateTime = DateTime.Now;
                    inventory.UpdatedBy = Session.Current.UserId;

                    db.Inventory.Update(inventory);
                }
                else
                {
                    // A leaving product with no row is skipped, so no row starts below zero. An
                    // arriving product with zero or negative input is also skipped.
                    if (isArrivingGoods && detail.CalculatedInputQuantity > 0)
                    {
                        db.Inventory.Add(new Inventory
                        {
                            CompanyId = Session.Current.CompanyId,
                            BranchId = Session.Current.BranchId,
                            WarehouseId = warehouseId,
                            ProductId = detail.ProductId,
                            Quantity = detail.CalculatedInputQuantity,
                            AverageCostPrice = detail.MainUnitCostPrice ?? 0,
                            LastUpdateDateTime = DateTime.Now,
                            UpdatedBy = Session.Current.UserId
                        });
                    }
                }
            }
            await db.SaveChangesAsync();
        }

        /// <summary>
        /// StockDocDetails must be loaded before the call, because a null collection makes the
        /// foreach throw.
        /// </summary>
        public async Task ApplyStockDocDetailsToInventoryAsync(DBContext db, StockDocs stockDoc)
        {
            foreach (var detail in stockDoc.StockDocDetails!)
            {
                // Pending additions are looked at first, so a product repeated in a document with no
                // stored record gets one record.
                var inventory = db.Inventory.Local.FirstOrDefault(i => i.WarehouseId == stockDoc.WarehouseId && i.ProductId == detail.ProductId)
                    ?? await db.Inventory.FirstOrDefaultAsync(i => i.WarehouseId == stockDoc.WarehouseId && i.ProductId == detail.ProductId);

                // A new row starts at zero quantity and zero cost, so the IN branch averages
                // against an empty stock.
                if (inventory == null)
                {
                    inventory = new Inventory
                    {
                        CompanyId = stockDoc.CompanyId,
                        BranchId = stockDoc.BranchId,
                        WarehouseId = stockDoc.WarehouseId,
                        ProductId = detail.ProductId,
                        Quantity = 0,
                        AverageCostPrice = 0,
                        LastUpdateDateTime = DateTime.Now,
                        LastStockDocId = stockDoc.Id,
                        UpdatedBy = Session.Current.UserId
                    };
                    db.Inventory.Add(inventory);
                }

                // IN recomputes a weighted average cost. For example, 10 units at 4 (value 40)
                // plus 5 received at 7 (value 35) gives 75 / 15 = 5.
                if (stockDoc.StockFlowTypeId == (long)Belvivex.Core.Constants.AppEnums.StockFlowType.IN)
                {
                    decimal currentQuantity = inventory.Quantity;
                    // Negative stock and cost count as zero only for the average. For example, if
                    // Quantity is -3 and 5 arrive at 6, the average becomes 6 while Quantity
                    // becomes 2.
                    if (currentQuantity < 0) currentQuantity = 0;

                    decimal currentAverageCost = inventory.AverageCostPrice;
                    if (currentAverageCost < 0) currentAverageCost = 0;

                    decimal currentTotalValue = currentQuantity * currentAverageCost;

                    decimal receivingQuantity = detail.CalculatedInputQuantity;
                    decimal unitCostPrice = detail.UnitCostPrice ?? 0;
                    if (unitCostPrice < 0) unitCostPrice = 0;

                    decimal receivingTotalCost = receivingQuantity * unitCostPrice;

                    decimal newCombinedQuantity = currentQuantity + receivingQuantity;
                    decimal newCombinedTotalValue = currentTotalValue + receivingTotalCost;

                    inventory.Quantity += detail.CalculatedInputQuantity;
                    // When the combined quantity is zero, such as 0 received into an empty row,
                    // the cost is set to 0 instead of dividing by zero.
                    inventory.AverageCostPrice = newCombinedQuantity > 0 ? (newCombinedTotalValue / newCombinedQuantity) : 0;
                }
                else if (stockDoc.StockFlowTypeId == (long)Belvivex.Core.Constants.AppEnums.StockFlowType.OUT)
                {
                    // OUT lowers the quantity and leaves the average cost unchanged, and the
                    // quantity can go negative. Flow types other than IN and OUT change only the
                    // stamps below.
                    inventory.Quantity -= detail.CalculatedOutputQuantity;
                }

                inventory.LastUpdateDateTime = DateTime.Now;
                // LastStockDocId records the last document applied to this row, and it is set for
                // both flows.
                inventory.LastStockDocId = stockDoc.Id;
                inventory.UpdatedBy = Session.Current.UserId;
            }

            await db.SaveChangesAsync();
        }

        /// <summary>
        /// Invoices use the same CalculatedQuantity for both directions. Rows created here get an
        /// average cost of 0 and no UpdatedBy, and rows that are updated do not change UpdatedBy.
        /// </summary>
        public async Task ApplyInvoiceDetailsToInventoryAsync(DBContext db, long warehouseId, List<InvoiceDetails> invoiceDetails, bool isArrivingGoods)
        {
            foreach (var detail in invoiceDetails)
            {
                var inventory = await db.Inventory.FirstOrDefaultAsync(i => i.WarehouseId == warehouseId && i.ProductId == detail.ProductId);

                if (inventory != null)
                {
                    if (isArrivingGoods)
                        inventory.Quantity += detail.CalculatedQuantity;
                    else
                        inventory.Quantity -= detail.CalculatedQuantity;

                    inventory.LastUpdateDateTime = DateTime.Now;
                    db.Inventory.Update(inventory);
                }
                else
                {
                    // A leaving invoice line for a product with no row is ignored.
                    if (isArrivingGoods)
                    {
                        db.Inventory.Add(new Inventory
                        {
                            CompanyId = Session.Current.CompanyId,
                            BranchId = Session.Current.BranchId,
                            WarehouseId = warehouseId,
                            ProductId = detail.ProductId,
                            Quantity = detail.CalculatedQuantity,
                            AverageCostPrice = 0,
                            LastUpdateDateTime = DateTime.Now
                        });
                    }
                }
            }

            await db.SaveChangesAsync();
        }

        /// <summary>
        /// Deliveries only adjust rows that already exist. A product with no row is ignored in
        /// either direction, so no row is created here.
        /// </summary>
        public async Task ApplyDeliveryDetailsToInventoryAsync(DBContext db, long warehouseId, List<InventoryShiftDetails> details, bool isValueIncrement)
        {
            foreach (var detail in details)
            {
                var inventory = await db.Inventory.FirstOrDefaultAsync(i => i.WarehouseId == warehouseId && i.ProductId == detail.ProductId);

                if (inventory != null)
                {
                    if (isValueIncrement)
                        inventory.Quantity += detail.CalculatedQuantity;
                    else
                        inventory.Quantity -= detail.CalculatedQuantity;

                    inventory.LastUpdateDateTime = DateTime.Now;
                    db.Inventory.Update(inventory);
                }
            }

            await db.SaveChangesAsync();
        }
    }
}
