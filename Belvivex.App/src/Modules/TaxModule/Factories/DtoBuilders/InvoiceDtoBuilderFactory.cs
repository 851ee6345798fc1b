/*
 * Chooses the invoice DTO builder for a combination of three integer codes and gives each builder
 * the same settings provider and helper service. Every call creates a new builder instance.
 */
using Belvivex.App.Modules.TaxModule.Services;

namespace Belvivex.App.Modules.TaxModule.Factories.DtoBuilders;

public class InvoiceDtoBuilderFactory : IInvoiceDtoBuilderFactory
{
    private readonly ITaxSettingsProvider _settingsProvider;
    private readonly ITaxHelperService _taxHelperService;

    public InvoiceDtoBuilderFactory(
        ITaxSettingsProvider settingsProvider,
        ITaxHelperService taxHelperService)
    {
        _settingsProvider = settingsProvider;
        _taxHelperService = taxHelperService;
    }

    /// <summary>
    /// Arms are tried top to bottom: the three exact triples come first, then any triple whose last
    /// code is 2, 3 or 4. For example, (1,1,2) gets Ins2Builder, while (3,1,1) matches no arm and
    /// throws NotSupportedException.
    /// </summary>
    public IInvoiceDtoBuilder GetBuilder(int inty, int inp, int ins)
    {
        return (inty, inp, ins) switch
        {
            (1, 1, 1) => new Int1_Inp1_Ins1Builder(_settingsProvider, _taxHelperService),
            (1, 2, 1) => new Int1_Inp2_Ins1Builder(_settingsProvider, _taxHelperService),
            (2, 1, 1) => new Int2_Inp1_Ins1Builder(_settingsProvider, _taxHelperService),
            (_, _, 2) => new Ins2Builder(_settingsProvider, _taxHelperService),
            (_, _, 3) => new Ins3Builder(_settingsProvider, _taxHelperService),
            (_, _, 4) => new Ins4Builder(_settingsProvider, _taxHelperService),
            _ => throw new NotSupportedException($"نوع فاکتوره مالیاتی برای حسابداری ۱× {inty} ،تشخیص خریدار {inp} و تشخیص فروشنده {ins} پیاده سازی نشده است")
        };
    }
}
