namespace Belvivex.App.Modules.TaxModule.Services;

/// <summary>Turns saved sale invoices into tax invoices (tax.TaxInvoices).</summary>
public interface IInvoiceFetchService
{
    Task<List<FetchedInvoiceDto>> GetReadyInvoicesAsync();
    Task FetchAsync(FetchInvoiceRequestDto request);
    Task FetchManyAsync(List<FetchInvoiceRequestDto> requests);
}
