/*
 * Declares the asynchronous contract for reading, creating, versioning and status-updating tax
 * invoices. It returns entities or list view models, and ids as long or nullable long.
 */
using Belvivex.App.Modules.TaxModule.Configs;
using Belvivex.App.Modules.TaxModule.ViewModels;
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Modules.TaxModule.Services;

/// <summary>Storage of tax invoices: listing, versions (correction, cancellation, return), statuses.</summary>
public interface ITaxInvoiceService
{
    /// <summary>
    /// The token defaults to none, so callers that omit it cannot cancel a long filtered query.
    /// </summary>
    Task<List<TaxInvoiceListViewModel>> GetFilteredInvoicesAsync(TaxInvoiceFilterDto filter, CancellationToken cancellationToken = default);
    Task<TaxInvoices?> GetInvoiceByIdAsync(long id);
    Task<TaxInvoices?> GetInvoiceBySourceIdAsync(long sourceInvoiceId);
    Task<List<TaxInvoiceDetailViewModel>> GetInvoiceDetailsAsync(long taxInvoiceId);
    Task<string> GetBuyerNameAsync(long taxInvoiceId);
    Task<long> CreateInvoiceAsync(TaxInvoices invoice);
    Task<bool> UpdateInvoiceAsync(TaxInvoices invoice);
    /// <summary>
    /// Deletes a batch of invoices and reports the outcome in a result object rather than as a
    /// bool.
    /// </summary>
    Task<TaxDeleteResultDto> DeleteInvoicesAsync(List<long> taxInvoiceIds);
    /// <summary>
    /// The nullable id means callers must handle a null result instead of assuming a record was
    /// created.
    /// </summary>
    Task<long?> CreateCancellationRecordAsync(long originalInvoiceId);
    Task<long?> CreateCorrectionRecordAsync(long originalInvoiceId, TaxInvoices correctedData);
    Task<long?> CreateReturnRecordAsync(long originalInvoiceId, List<TaxInvoiceDetails> returnedDetails);
    Task<bool> UpdateSendStatusAsync(List<long> taxInvoiceIds, int newSendStatusId);
    /// <summary>
    /// The single-id and list overloads share a name, so the call resolves by argument type.
    /// </summary>
    Task<bool> UpdateApprovalStatusAsync(long taxInvoiceId, string approvalStatus);
    Task<bool> UpdateApprovalStatusAsync(List<long> taxInvoiceIds, string approvalStatus);
    /// <summary>
    /// returnsOnly defaults to false, so callers must pass true explicitly to narrow the check to
    /// returns.
    /// </summary>
    Task<bool> HasActiveReferenceInvoiceAsync(long referenceInvoiceId, bool returnsOnly = false);
    Task<bool> HasCancellationRecordAsync(long originalInvoiceId);
    Task<long?> RevokeCopyAsync(long originalInvoiceId);
    Task<TaxInvoices> FindByIdAsync(long id);
    Task<TaxInvoices> FindBySourceInvoiceIdAsync(long SourceInvoiceId);
    Task<List<TaxInvoiceDetailViewModel>> GetTaxInvoiceDetailsAsync(long taxInvoiceId);
    Task<bool> UpdateTaxSatuse(TaxInvoices taxInvoices);
    Task<bool> UpdateTaxSatuses(List<long> invoiceIds, int statusId);
}
