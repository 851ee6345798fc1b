/*
 * Builds an IDatabaseService from the shared connection string and the current settings' default
 * backup path, both read each time Create is called.
 */
using Belvivex.App.Services.ops;
using Belvivex.App.Utilities.Data;
using Belvivex.Core.Dtos;

namespace Belvivex.App.Services.ops
{
    public static class DatabaseServiceFactory
    {
        public static IDatabaseService Create()
        {
            return new DatabaseService(ConnectionManager.ConnectionString, AppSettingsHolder.CurrentSettings.DefaultBackupPath);
        }
    }
}
