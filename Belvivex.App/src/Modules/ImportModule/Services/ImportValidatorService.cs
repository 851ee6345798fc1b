using System.Threading.Tasks;
using Belvivex.App.Modules.ImportModule.Helpers;

namespace Belvivex.App.Modules.ImportModule.Services
{
    /// <summary>
    /// Gives the import layout registered for a table (GridConfigManager); null when none is registered.
    /// </summary>
    public class ImportValidatorService
    {
        public Task<TableConfig?> GetTableConfigAsync(string tableName)
        {
            GridConfigManager.RegisterAll();
            return Task.FromResult(GridConfigManager.GetConfig(tableName));
        }
    }
}
