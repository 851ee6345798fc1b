/*
 * Maps a TaxInvoices record to an InvoiceDto with inty fixed at 2 and setm fixed at 1, so the
 * invoice's Inty, Setm, Cap, Insp and Tvop are never read. No buyer fields and no irtaxid are
 * sent. inp and ins come from the invoice, falling back to 1. Body rows copy sstid through tsstam
 * but not cop or vop, and Payments and Extension are returned empty.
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

public class Int2_Inp1_Ins1Builder : IInvoiceDtoBuilder
{
    private readonly ITaxSettingsProvider _settingsProvider;
    private readonly ITaxHelperService _taxHelperService;
    public Int2_Inp1_Ins1Builder(ITaxSettingsProvider settingsProvider, ITaxHelperService taxHelperService)
    {
        _settingsProvider = settingsProvider;
        _taxHelperService = taxHelperService;
    }

    public InvoiceDto Build(TaxInvoices invoice)
    {
        if (invoice == null) throw new ArgumentNullException(nameof(invoice));

        TaxSettingsDto settings = _settingsProvider.GetSettings();
        // MemoryId and EconomicCode must be non-blank, or InvalidOperationException is thrown
        // before the tax id is made.
        if (string.IsNullOrWhiteSpace(settings.MemoryId))
            throw new InvalidOperationException("شماره حافظه مالیاتی در تنظیمات یافت نشد.");

        if (string.IsNullOrWhiteSpace(settings.EconomicCode))
            throw new InvalidOperationException("شماره اقتصادی در تنظیمات یافت نشد.");

        // The tax id combines the memory id, the invoice number and the UTC date from Indatim,
        // using a per-call Verhoeff-based provider.
        ITaxIdProvider taxIdProvider = new TaxIdProvider(new VerhoeffAlgorithm());
        DateTime dateTime = DateTimeOffset.FromUnixTimeMilliseconds(invoice.Indatim).DateTime;
        string taxId = taxIdProvider.GenerateTaxId(settings.MemoryId, invoice.InvoiceNumber, dateTime);
        // For example, invoice number 90 becomes "0000000090".
        string inno = invoice.InvoiceNumber.ToString("D10");

        // indati2m follows insr: a value of exactly 1 copies Indati2m, and anything else,
        // including null, leaves it null.
        int? insr = _taxHelperService.CalculateInsr(invoice.Indatim);
        long? indati2m = insr == 1 ? invoice.Indati2m : null;

        // inty is 2 and setm is 1 whatever the invoice holds, so a stored Setm of 3 still yields
        // setm 1 and no cap, insp or tvop. todam and tax17 are 0.
        var header = new HeaderDto
        {
            taxid = taxId,
            inno = inno,
            indatim = invoice.Indatim,
            indati2m = indati2m,
            inty = 2,
            inp = invoice.Inp ?? 1,
            ins = invoice.Ins ?? 1,
            insr = insr,
            tins = settings.EconomicCode,
            nti1 = invoice.Nti1,
            nti2 = invoice.Nti2,
            tprdis = invoice.Tprdis,
            tdis = invoice.Tdis,
            tadis = invoice.Tadis,
            tvam = invoice.Tvam,
            todam = 0,
            tbill = invoice.Tbill,
            setm = 1,
            tax17 = 0
        };

        // Produces one body item per detail row; an empty detail collection gives an empty Body.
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
            tsstam = d.Tsstam
        }).ToList();

        // Payments and Extension are sent as empty lists.
        return new InvoiceDto
        {
            Header = header,
            Body = body,
            Payments = new List<PaymentItemDto>(),
            Extension = new List<ExtensionItemDto>()
        };
    }
}
