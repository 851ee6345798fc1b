using Belvivex.Core.Data.Models;

namespace Belvivex.App.Services.acc
{
    /// <summary>
    /// Builds the lines of an accounting document from the active AccDocConfigs of a document type
    /// (implemented by AccDocDetailGenerator).
    /// </summary>
    public interface IAccDocDetailGenerator
    {
        Task<List<AccDocDetails>> GenerateDocDetailsAsync(long accDocTypeId, long accDocId, Dictionary<string, object> sourceParams);
    }
}
