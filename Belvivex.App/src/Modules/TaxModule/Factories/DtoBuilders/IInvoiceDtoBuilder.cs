using Belvivex.Core.Data.Models;
using TaxCollectData.Library.Dto;

namespace Belvivex.App.Modules.TaxModule.Factories.DtoBuilders;

/// <summary>Builds the tax system's invoice packet for one kind of invoice (inty, inp, ins).</summary>
public interface IInvoiceDtoBuilder
{
    InvoiceDto Build(TaxInvoices invoice);
}

public interface IInvoiceDtoBuilderFactory
{
    IInvoiceDtoBuilder GetBuilder(int inty, int inp, int ins);
}
