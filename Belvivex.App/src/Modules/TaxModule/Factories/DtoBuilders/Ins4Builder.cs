/*
 * Maps a TaxInvoices record to an InvoiceDto with ins 4 and the full header, including inty, inp,
 * the buyer fields tob, bid, tinb and bpc, and irtaxid. Build first validates MemoryId and
 * EconomicCode from the settings provider. It then derives the tax id from the memory id, invoice
 * number and UTC date, and asks the tax helper for insr. Detail rows are copied one to one,
 * including cop and vop, while Payments and Extension stay empty.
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

public class Ins4Builder : IInvoiceDtoBuilder
{
    private readonly ITaxSettingsProvider _settingsProvider;
    private readonly ITaxHelperService _taxHelperService;
    public Ins4Builder(ITaxSettingsProvider settingsProvider, ITaxHelperService taxHelperService)
    {
        _settingsProvider = settingsProvider;
        _taxHelperService = taxHelperService;
    }

    public InvoiceDto Build(TaxInvoices invoice)
    {
        if (invoice == null) throw new ArgumentNullException(nameof(invoice));

        // Both settings are checked before any work, so an unconfigured setup fails with
        // InvalidOperationException instead of producing a partial header.
        TaxSettingsDto settings = _settingsProvider.GetSettings();
        if (string.IsNullOrWhiteSpace(settings.MemoryId))
            throw new InvalidOperationException("شماره حافظه مالیاتی در تنظیمات یافت نشد.");

        if (string.IsNullOrWhiteSpace(settings.EconomicCode))
            throw new InvalidOperationException("شماره اقتصادی در تنظیمات یافت نشد.");

        ITaxIdProvider taxIdProvider = new TaxIdProvider(new VerhoeffAlgorithm());
        // Indatim is Unix milliseconds; the UTC date it gives is passed to GenerateTaxId.
        DateTime dateTime = DateTimeOffset.FromUnixTimeMilliseconds(invoice.Indatim).DateTime;
        string taxId = taxIdProvider.GenerateTaxId(settings.MemoryId, invoice.InvoiceNumber, dateTime);
        // For example, invoice number 1234 becomes "0000001234".
        string inno = invoice.InvoiceNumber.ToString("D10");

        double? cap = null, insp = null, tvop = null;
        // With Setm null the check fails, so cap, insp and tvop stay null even though the header
        // later writes setm as 1.
        if (invoice.Setm == 3)
        {
            cap = invoice.Cap;
            insp = invoice.Insp;
            tvop = invoice.Tvop;
        }

        int? insr = _taxHelperService.CalculateInsr(invoice.Indatim);

        // Only an insr of exactly 1 carries Indati2m; otherwise, including a null insr, indati2m
        // is null.
        long? indati2m = insr == 1 ? invoice.Indati2m : null;
        string irtaxid = invoice.Irtaxid ?? invoice.Taxid;

        // inty and inp fall back to 1 when null, and ins is forced to 4 whatever invoice.Ins
        // holds. todam and tax17 are written as 0.
        var header = new HeaderDto
        {
            taxid = taxId,
            inno = inno,
            irtaxid = irtaxid,
            indatim = invoice.Indatim,
            indati2m = indati2m,
            inty = invoice.Inty ?? 1,
            inp = invoice.Inp ?? 1,
            ins = 4,
            insr = insr,
            tins = settings.EconomicCode,
            tob = invoice.Tob,
            bid = invoice.Bid,
            tinb = invoice.Tinb,
            bpc = invoice.Bpc,
            nti1 = invoice.Nti1,
            nti2 = invoice.Nti2,
            tprdis = invoice.Tprdis,
            tdis = invoice.Tdis,
            tadis = invoice.Tadis,
            tvam = invoice.Tvam,
            todam = 0,
            tbill = invoice.Tbill,
            setm = invoice.Setm ?? 1,
            tax17 = 0,
            cap = cap,
            insp = insp,
            tvop = tvop
        };

        // Produces one body item per detail row in enumeration order; no detail rows means an
        // empty Body.
        var body = invoice.TaxInvoiceDetails.Select(d => new BodyItemDto
        {
            sstid = d.Sstid,
            sstt = d.Sstt,
            am = d.Am,
            mu = d.Mu,
            fee = d.Fee,
            prdis = d.Prdis,
            dis = d.Dis,
            adis = d.Adis,
            vra = d.Vra,
            vam = d.Vam,
            tsstam = d.Tsstam,
            cop = d.Cop,
            vop = d.Vop
        }).ToList();

        return new InvoiceDto
        {
            Header = header,
            Body = body,
            Payments = new List<PaymentItemDto>(),
            Extension = new List<ExtensionItemDto>()
        };
    }
}
