/*
 * Loads the sale invoices shown by this form and the unused settlement sources of the selected
 * invoice's customer. LoadUnsettledInvoicesAsync has the database compute each invoice's settled
 * total, then works out the remaining amount and status in memory. LoadSelectedInvoiceSourcesAsync
 * fills _unusedSources and _sourceRows, then binds them and refreshes the summary, in that order.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Data;
using Belvivex.App.Forms.Common;
using Belvivex.Core.Data.Models;
using Belvivex.App.Dtos;
using Belvivex.Core.Constants;
using Belvivex.App.Utilities.Logger;

namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements
{
    public partial class FrmSettlementAllocationManager : BaseForm
    {
        public async Task<List<UnsettledInvoiceViewModel>> LoadUnsettledInvoicesAsync(DBContext dBContext)
        {
            var companyId = Session.Current.CompanyId;
            var branchId = Session.Current.BranchId;
            var fiscalYearId = Session.Current.FiscalYearId;

            // The cast to decimal? makes Sum yield null for an invoice with no settlements, and ??
            // 0 turns that into 0 instead of the query failing.
            var list = await dBContext.Invoices.AsNoTracking()
                .Where(i => i.CompanyId == companyId && i.BranchId == branchId && i.FiscalYearId == fiscalYearId
                && i.PayableAmount > decimal.Zero
                && i.InvoiceTypeId == 1L)
                .Select(i => new UnsettledInvoiceViewModel
                {
                    InvoiceId = i.Id,
                    PersonFloatAccountId = i.PersonFloatAccountId,
                    PersonFloatAccountName = i.PersonFloatAccount != null ? i.PersonFloatAccount.Name : null,
                    DocNo = i.DocNo,
                    DocDate = i.DocDate,
                    TotalAmount = i.PayableAmount,
                    SettledAmount = i.InvoiceSettlements.Sum(s => (decimal?)s.SettlementAmount) ?? 0,
                    CustomerName = i.PersonFloatAccount != null ? i.PersonFloatAccount.Name : Lang.Empty,
                    DueDate = i.SettlementDueDate,
                    Description = i.Description,
                    SettlementStatusId = (long?)i.SettlementStatusId
                })
                .ToListAsync();

            foreach (var item in list)
            {
                // An overpaid invoice gets a negative remainder: total 100 with 120 settled gives
                // -20.
                item.RemainingAmount = item.TotalAmount - item.SettledAmount;
                // Anything paid in full or beyond counts as Settled. For example, total 100 and
                // settled 40 leaves 60, which is PartiallySettled; nothing settled is Outstanding.
                item.SettlementStatus = item.RemainingAmount <= 0 ? AppEnums.InvoiceSettlementStatus.FullySettled : item.SettledAmount > 0 ? AppEnums.InvoiceSettlementStatus.PartiallySettled : AppEnums.InvoiceSettlementStatus.Pending;
            }

            // Sorted in memory, oldest document date first.
            return list.OrderBy(z => z.DocDate).ToList();
        }

        /// <summary>
        /// Returns without loading when no invoice is selected, when the selected invoice is not in
        /// the list, or when no account can be found. Cancellation is ignored, and other errors are
        /// logged but not rethrown.
        /// </summary>
        private async Task LoadSelectedInvoiceSourcesAsync(CancellationToken cancellationToken, bool autoAllocate)
        {
            if (_selectedInvoiceId == 0)
                return;

            try
            {
                // The invoice is looked up in the cached _unsettledInvoices list, not in the
                // database, so it must be in the most recently loaded list.
                var invoice = _unsettledInvoices.FirstOrDefault(IsSelectedInvoice);
                if (invoice == null)
                    return;

                // A customer chosen on screen takes precedence over the invoice's own account; 0
                // means neither is set.
                var personFloatAccountId = _selectedPersonFloatAccountId > 0 ? _selectedPersonFloatAccountId : invoice.PersonFloatAccountId;
                if (personFloatAccountId == 0)
                    return;

                // The context is created with the caller's token and disposed when the try block
                // exits.
                await using var dbContext = await _dbContextFactory.CreateDbContextAsync(cancellationToken);

                // Both fields are replaced before the disposed check, so they hold the new data
                // even if binding is skipped.
                _unusedSources = await LoadUnusedSourcesAsync(dbContext, personFloatAccountId);
                _sourceRows = BuildSourceRows(_unusedSources);

                // The awaits above may finish after the form has closed, so binding is skipped
                // once it is disposed.
                if (IsDisposed)
                    return;

                BindSources();
                UpdateSummary();
                if (autoAllocate)
                {
                    // Allocation runs only after the new sources are bound and the summary
                    // refreshed.
                    AutoAllocate();
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, $"Failed to load unused settlement sources for the selected invoice: {_selectedInvoiceId}");
            }
        }
    }
}
