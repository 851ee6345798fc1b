using Belvivex.App.Modules.ImportModule.Services;

namespace Belvivex.App.Modules.ImportModule.Configs.Grid
{
    /// <summary>
    /// An import layout of one grid: the columns, lookups and defaults an Excel file is read with.
    /// </summary>
    public interface IGridImportConfig
    {
        TableConfig GetConfig();
    }
}
