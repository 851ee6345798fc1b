/*
 * Builds an InvoiceDto with ins 3 that carries identification only: the tax id, padded inno,
 * irtaxid, indatim, indati2m, insr and the economic code as tins. Settings validation and id
 * derivation work as in Ins2Builder. No totals, setm fields or detail rows are copied, so Body,
 * Payments and Extension all come back empty.
 */
using Belvivex.App.Modules.TaxModule.Configs;
using Belvivex.App.Modules.TaxModule.Services;
using Belvivex.Core.Data.Models;
using TaxCollectData.Library;
using TaxCollectData.Library.Abstraction.Providers;
using TaxCollectData.Library.Algorithms;
using TaxCollectData.Library.Dto;
using TaxCollectData.Library.Providers;

namespace Belvivex.App.Modules.TaxModule.Factories.DtoBuilders;

public class Ins3Builder : IInvoiceDtoBuilder
{
    private readonly ITaxSettingsProvider _settingsProvider;
    private readonly ITaxHelperService _taxHelperService;
    public Ins3Builder(ITaxSettingsProvider settingsProvider, ITaxHelperService taxHelperService)
    {
        _settingsProvider = settingsProvider;
        _taxHelperService = taxHelperService;
    }

    public InvoiceDto Build(TaxInvoices invoice)
    {
        if (invoice == null) throw new ArgumentNullException(nameof(invoice));

        // MemoryId feeds the tax id and EconomicCode becomes tins, so a blank value in either
        // throws InvalidOperationException before any id work starts.
        TaxSettingsDto settings = _settingsProvider.GetSettings();
        if (string.IsNullOrWhiteSpace(settings.MemoryId))
            throw new InvalidOperationException("شماره حافظه مالیاتی در تنظیمات یافت نشد.");

        if (string.IsNullOrWhiteSpace(settings.EconomicCode))
            throw new InvalidOperationException("شماره اقتصادی در تنظیمات یافت نشد.");

        // A new provider using the Verhoeff check-digit algorithm is made per call; the id comes
        // from MemoryId, InvoiceNumber and the UTC date derived from Indatim.
        ITaxIdProvider taxIdProvider = new TaxIdProvider(new VerhoeffAlgorithm());
        DateTime dateTime = DateTimeOffset.FromUnixTimeMilliseconds(invoice.Indatim).DateTime;
        string taxId = taxIdProvider.GenerateTaxId(settings.MemoryId, invoice.InvoiceNumber, dateTime);
        string inno = invoice.InvoiceNumber.ToString("D10");
        // Irtaxid is preferred; when it is null, the invoice's own Taxid is sent instead.
        string irtaxid = invoice.Irtaxid ?? invoice.Taxid;

        int? insr = _taxHelperService.CalculateInsr(invoice.Indatim);

        // indati2m is filled only when insr is exactly 1; a null or any other insr leaves it null.
        var header = new HeaderDto
        {
            taxid = taxId,
            inno = inno,
            irtaxid = irtaxid,
            indatim = invoice.Indatim,
            indati2m = insr == 1 ? invoice.Indati2m : null,
            ins = 3,
            insr = insr,
            tins = settings.EconomicCode
        };

        // Body is empty even when the invoice has detail rows.
        return new InvoiceDto
        {
            Header = header,
            Body = new List<BodyItemDto>(),
            Payments = new List<PaymentItemDto>(),
            Extension = new List<ExtensionItemDto>()
        };
    }
}
