/*
 * Keeps a process-wide registry of grid import configurations keyed by name. RegisterAll adds the
 * single known entry, and Register ignores a key that already exists, so the first registration
 * wins. GetConfig asks the stored configuration for a fresh TableConfig on each lookup and returns
 * null for unknown keys, so lookups find nothing until registration has run.
 */
using System.Collections.Generic;
using Belvivex.App.Modules.ImportModule.Configs.Grid;
using Belvivex.App.Modules.ImportModule.Services;

namespace Belvivex.App.Modules.ImportModule.Helpers
{
    /// <summary>
    /// مدیریت پیکربندی‌های گرید
    /// </summary>
    public static class GridConfigManager
    {
        private static readonly Dictionary<string, IGridImportConfig> _configs 
            = new Dictionary<string, IGridImportConfig>();

        public static void Register(string key, IGridImportConfig config)
        {
            if (!_configs.ContainsKey(key))
                _configs.Add(key, config);
        }

        public static TableConfig? GetConfig(string key)
        {
            if (_configs.TryGetValue(key, out var config))
                return config.GetConfig();
            return null;
        }
        
        public static void RegisterAll()
        {
            Register("AccDocDetailImport", new AccDocDetailImportConfig());
        }

        public static bool HasConfig(string key)
        {
            return _configs.ContainsKey(key);
        }
    }
}
