/*
 * Parses an INI-style text file into maps of sections and keys that ignore case, then copies five
 * keys of the [ConnectionSettings] section into a ConnectionSettingsSection. Parsing happens once,
 * in the constructor, and only ConnectionSettings stays available afterwards. Any key or section
 * that is missing becomes an empty string rather than null. The values are passed on exactly as
 * read, so nothing here decrypts them.
 */
using System.IO;

namespace Belvivex.Core.Utilities;

/// <summary>
/// Reads the application's Configs.ini: lines "key=value" under [Section] headers. The database
/// connection is kept, encrypted, in the [ConnectionSettings] section.
/// </summary>
public class Configs
{
    public Configs(string configFile)
    {
        // Both the outer and inner dictionaries ignore case, so "[connectionsettings]" with the
        // key "IPANDPORT" still matches.
        var values = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
        // Key lines that come before any header are stored under the empty-string section, which
        // is never read.
        var section = string.Empty;
        // File.ReadAllLines reads the whole file at once and throws if the file cannot be opened,
        // so the constructor fails instead of yielding empty settings.
        foreach (var raw in File.ReadAllLines(configFile))
        {
            var line = raw.Trim();
            // Trimming happens first, so indented lines that start with ';' or '#' are also
            // skipped as comments.
            if (line.Length == 0 || line.StartsWith(";") || line.StartsWith("#")) continue;
            if (line.StartsWith("[") && line.EndsWith("]"))
            {
                // The inner Trim means "[ ConnectionSettings ]" gives the section name
                // "ConnectionSettings".
                section = line.Substring(1, line.Length - 2).Trim();
                continue;
            }
            var i = line.IndexOf('=');
            // The check i <= 0 drops lines with no '=' (i is -1) and lines such as "=abc" (i is 0)
            // that would give an empty key.
            if (i <= 0) continue;
            if (!values.TryGetValue(section, out var keys))
                values[section] = keys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // The line is split at the first '=', so "password=ab==" gives the value "ab==". A key
            // that appears again, or a section header that is repeated, overwrites or merges into
            // the same entry, and the last value read wins.
            keys[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
        }

        // If the section is absent, connection stays null and Get returns an empty string for
        // every key.
        values.TryGetValue(nameof(ConnectionSettings), out var connection);
        string Get(string key) => connection != null && connection.TryGetValue(key, out var v) ? v : string.Empty;
        // The nameof values mean the INI keys must be spelled like these property names, apart
        // from case.
        ConnectionSettings = new ConnectionSettingsSection
        {
            ipAndPort = Get(nameof(ConnectionSettingsSection.ipAndPort)),
            dataSourceOrDatabaseName = Get(nameof(ConnectionSettingsSection.dataSourceOrDatabaseName)),
            userId = Get(nameof(ConnectionSettingsSection.userId)),
            password = Get(nameof(ConnectionSettingsSection.password)),
            trustServerCertificate = Get(nameof(ConnectionSettingsSection.trustServerCertificate)),
        };
    }

    /// <summary>The [ConnectionSettings] section; every value is stored encrypted.</summary>
    public ConnectionSettingsSection ConnectionSettings { get; }

    public class ConnectionSettingsSection
    {
        public string ipAndPort { get; set; }
        public string dataSourceOrDatabaseName { get; set; }
        public string userId { get; set; }
        public string password { get; set; }
        public string trustServerCertificate { get; set; }
    }
}
