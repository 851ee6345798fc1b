/*
 * Declares two checks that each take a timestamp given in Unix milliseconds.
 */
namespace Belvivex.App.Modules.TaxModule.Services;

public interface ITaxHelperService
{
    int? CalculateInsr(long indatimUnixMs);
    bool IsArticle9(long indatimUnixMs);
}
