using Belvivex.Core.Data.Models;
using TaxCollectData.Library.Abstraction.Clients;
using TaxCollectData.Library.Dto;
using TaxCollectData.Library.Models;

namespace Belvivex.App.Modules.TaxModule.Services;

/// <summary>Client side of the tax system: sending invoices and reading its answers.</summary>
public interface ITaxService
{
    bool IsConfigured();
    ITaxApi GetTaxApi();
    Task<SendResultDto> SendInvoiceAsync(TaxInvoices invoice);
    string DisplayInquiryResults(List<InquiryResultModel> inquiryResults);
    string DisplayInvoiceStatusInquiryResults(List<InvoiceStatusInquiryResponseDto> inquiryResults);
}
