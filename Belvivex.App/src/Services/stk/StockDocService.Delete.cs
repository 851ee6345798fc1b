/*
 * Deletes a stock document together with its detail rows, with two entry points split by the
 * document's IsAutoIssued flag: DeleteStockDocAsync accepts only documents where the flag is true,
 * and DeleteManualStockDocAsync only those where it is false. Both load the document with its
 * details, await removeStockDocRelatedData, mark the details and the header for removal, and
 * commit with one SaveChangesAsync call. The outcome is reported as an (ok, reason) pair instead
 * of being thrown.
 */
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.stk
{

    #region is stok document in Auto Issue

    /// <summary>
    /// Check document delete
    /// </summary>
    public partial class StockDocService : IStockDocService
    {
       
        /// <summary>
        /// Delete stock document
        /// </summary>
        public async Task<(bool ok, string? reason)> DeleteStockDocAsync(DBContext db, long docId)
        {
            // Details are loaded eagerly so the same tracked entities can be handed to RemoveRange
            // below.
            var doc = await db.StockDocs
                              .Include(d => d.StockDocDetails)
                              .FirstOrDefaultAsync(d => d.Id == docId);

            // A missing id is reported as a failure with a message, not as an exception.
            if (doc == null)
                return (false, "سند مورد نظر یافت نشد");

            // === Automatic Issue check ===
            if (!doc.IsAutoIssued)
                return (false, "این سند از طریق شمارش موجودی ایجاد شده است و قابل حذف نمی باشد");

            try
            {
                // Awaited before the detail and header removals are staged.
                await removeStockDocRelatedData(db, doc);

                // Remove detailed data
                if (doc.StockDocDetails.Any())
                    db.StockDocDetails.RemoveRange(doc.StockDocDetails);

                // Remove main document
                db.StockDocs.Remove(doc);

                // save changes
                await db.SaveChangesAsync();
                return (true, null);
            }
            catch (Exception ex)
            {
                // Any exception from the cleanup or the save becomes ok = false, with the
                // exception message appended to the reason text.
                return (false, "خطا در حذف سند: " + ex.Message);
            }
        }

        /// <summary>
        /// Delete manually created stock document
        /// </summary>
        public async Task<(bool ok, string? reason)> DeleteManualStockDocAsync(DBContext db, long docId)
        {
            var doc = await db.StockDocs
                              .Include(d => d.StockDocDetails)
                              .FirstOrDefaultAsync(d => d.Id == docId);

            // This mirrors the check in DeleteStockDocAsync, but here auto-issued documents are
            // refused.
            if (doc == null)
                return (false, "سند مورد نظر یافت نشد");

            // === Automatic Issue check ===
            if (doc.IsAutoIssued)
                return (false, "این سند قابل حذف نمی باشد");

            try
            {
                await removeStockDocRelatedData(db, doc);

                // Remove detailed data
                if (doc.StockDocDetails.Any())
                    db.StockDocDetails.RemoveRange(doc.StockDocDetails);

                // Remove main document
                db.StockDocs.Remove(doc);

                // save changes
                await db.SaveChangesAsync();
                // reason is null only on success.
                return (true, null);
            }
            catch (Exception ex)
            {
                return (false, "خطا در حذف سند: " + ex.Message);
            }
        }

    }

    #endregion
}
