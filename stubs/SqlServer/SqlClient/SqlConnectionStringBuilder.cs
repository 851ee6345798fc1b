// Stand-in for Microsoft.Data.SqlClient.SqlConnectionStringBuilder: reads and writes SQL Server
// connection strings (the keywords and synonyms SqlClient accepts, written back under SqlClient's
// own names), so the program's connection dialog and checks work as with SQL Server.
using System.Data.Common;
using System.Globalization;

namespace Microsoft.Data.SqlClient;

public sealed class SqlConnectionStringBuilder : DbConnectionStringBuilder
{
    private static readonly Dictionary<string, string> Synonyms = new(StringComparer.OrdinalIgnoreCase)
    {
        ["Data Source"] = "Data Source", ["Server"] = "Data Source", ["Address"] = "Data Source", ["Addr"] = "Data Source", ["Network Address"] = "Data Source",
        ["Initial Catalog"] = "Initial Catalog", ["Database"] = "Initial Catalog",
        ["User ID"] = "User ID", ["UID"] = "User ID", ["User"] = "User ID",
        ["Password"] = "Password", ["PWD"] = "Password",
        ["Integrated Security"] = "Integrated Security", ["Trusted_Connection"] = "Integrated Security",
        ["Persist Security Info"] = "Persist Security Info", ["PersistSecurityInfo"] = "Persist Security Info",
        ["Connect Timeout"] = "Connect Timeout", ["Connection Timeout"] = "Connect Timeout", ["Timeout"] = "Connect Timeout",
        ["Command Timeout"] = "Command Timeout",
        ["Encrypt"] = "Encrypt",
        ["Trust Server Certificate"] = "Trust Server Certificate", ["TrustServerCertificate"] = "Trust Server Certificate",
        ["Pooling"] = "Pooling",
        ["Max Pool Size"] = "Max Pool Size", ["Min Pool Size"] = "Min Pool Size",
        ["Multiple Active Result Sets"] = "Multiple Active Result Sets", ["MultipleActiveResultSets"] = "Multiple Active Result Sets",
        ["Multi Subnet Failover"] = "Multi Subnet Failover", ["MultiSubnetFailover"] = "Multi Subnet Failover",
        ["Application Name"] = "Application Name", ["App"] = "Application Name",
        ["Workstation ID"] = "Workstation ID", ["WSID"] = "Workstation ID",
        ["Packet Size"] = "Packet Size",
        ["Application Intent"] = "Application Intent", ["ApplicationIntent"] = "Application Intent",
        ["Connect Retry Count"] = "Connect Retry Count", ["ConnectRetryCount"] = "Connect Retry Count",
        ["Connect Retry Interval"] = "Connect Retry Interval", ["ConnectRetryInterval"] = "Connect Retry Interval",
        ["Load Balance Timeout"] = "Load Balance Timeout", ["Connection Lifetime"] = "Load Balance Timeout",
        ["Current Language"] = "Current Language", ["Language"] = "Current Language",
        ["AttachDbFilename"] = "AttachDbFilename", ["Extended Properties"] = "AttachDbFilename", ["Initial File Name"] = "AttachDbFilename",
        ["Enlist"] = "Enlist",
        ["Authentication"] = "Authentication",
        ["Failover Partner"] = "Failover Partner",
        ["Replication"] = "Replication",
        ["Transaction Binding"] = "Transaction Binding",
        ["Type System Version"] = "Type System Version",
        ["User Instance"] = "User Instance",
        ["Column Encryption Setting"] = "Column Encryption Setting",
        ["Host Name In Certificate"] = "Host Name In Certificate", ["HostNameInCertificate"] = "Host Name In Certificate",
        ["Pool Blocking Period"] = "Pool Blocking Period", ["PoolBlockingPeriod"] = "Pool Blocking Period",
        ["IP Address Preference"] = "IP Address Preference", ["IPAddressPreference"] = "IP Address Preference",
    };

    public SqlConnectionStringBuilder() { }

    public SqlConnectionStringBuilder(string connectionString)
    {
        ConnectionString = connectionString;
    }

    private static string Canonical(string keyword)
    {
        if (keyword == null) throw new ArgumentNullException(nameof(keyword));
        if (!Synonyms.TryGetValue(keyword.Trim(), out var canonical))
            throw new ArgumentException("Keyword not supported: '" + keyword + "'.");
        return canonical;
    }

    public override object this[string keyword]
    {
        // Reading a supported keyword that has not been set gives null here, where SqlClient gives
        // that keyword's default value (such as 15 for Connect Timeout).
        get => TryGetValue(keyword, out var v) ? v : null;
        set => base[Canonical(keyword)] = value;
    }

    /// <summary>
    /// An unsupported keyword throws ArgumentException here, where SqlClient's TryGetValue returns
    /// false. A supported keyword that is not set returns false here, where SqlClient returns true
    /// with the default value.
    /// </summary>
    public override bool TryGetValue(string keyword, out object value) => base.TryGetValue(Canonical(keyword), out value);

    /// <summary>
    /// This is true only once the keyword has been set, where SqlClient answers true for every
    /// keyword it supports.
    /// </summary>
    public override bool ContainsKey(string keyword) => Synonyms.TryGetValue(keyword, out var c) && base.ContainsKey(c);

    public override bool Remove(string keyword) => Synonyms.TryGetValue(keyword, out var c) && base.Remove(c);

    private string GetString(string key) => base.TryGetValue(key, out var v) ? Convert.ToString(v, CultureInfo.InvariantCulture) : "";

    /// <summary>
    /// A value that parses as no boolean (or, in GetInt, as no integer) quietly falls back to the
    /// default here. SqlClient rejects such a value with an exception as soon as it is assigned.
    /// </summary>
    private bool GetBool(string key, bool dflt)
    {
        if (!base.TryGetValue(key, out var v)) return dflt;
        var s = Convert.ToString(v, CultureInfo.InvariantCulture)?.Trim();
        if (string.Equals(s, "sspi", StringComparison.OrdinalIgnoreCase) || string.Equals(s, "yes", StringComparison.OrdinalIgnoreCase) || string.Equals(s, "mandatory", StringComparison.OrdinalIgnoreCase) || string.Equals(s, "strict", StringComparison.OrdinalIgnoreCase)) return true;
        if (string.Equals(s, "no", StringComparison.OrdinalIgnoreCase) || string.Equals(s, "optional", StringComparison.OrdinalIgnoreCase)) return false;
        return bool.TryParse(s, out var b) ? b : dflt;
    }

    private int GetInt(string key, int dflt)
        => base.TryGetValue(key, out var v) && int.TryParse(Convert.ToString(v, CultureInfo.InvariantCulture), out var i) ? i : dflt;

    public string DataSource { get => GetString("Data Source"); set => base["Data Source"] = value; }
    public string InitialCatalog { get => GetString("Initial Catalog"); set => base["Initial Catalog"] = value; }
    public string UserID { get => GetString("User ID"); set => base["User ID"] = value; }
    public string Password { get => GetString("Password"); set => base["Password"] = value; }
    public bool IntegratedSecurity { get => GetBool("Integrated Security", false); set => base["Integrated Security"] = value; }
    public bool PersistSecurityInfo { get => GetBool("Persist Security Info", false); set => base["Persist Security Info"] = value; }
    public int ConnectTimeout { get => GetInt("Connect Timeout", 15); set => base["Connect Timeout"] = value; }
    public int CommandTimeout { get => GetInt("Command Timeout", 30); set => base["Command Timeout"] = value; }
    public bool Encrypt { get => GetBool("Encrypt", true); set => base["Encrypt"] = value; }
    public bool TrustServerCertificate { get => GetBool("Trust Server Certificate", false); set => base["Trust Server Certificate"] = value; }
    public bool Pooling { get => GetBool("Pooling", true); set => base["Pooling"] = value; }
    public int MaxPoolSize { get => GetInt("Max Pool Size", 100); set => base["Max Pool Size"] = value; }
    public int MinPoolSize { get => GetInt("Min Pool Size", 0); set => base["Min Pool Size"] = value; }
    public bool MultipleActiveResultSets { get => GetBool("Multiple Active Result Sets", false); set => base["Multiple Active Result Sets"] = value; }
    public string ApplicationName { get => base.TryGetValue("Application Name", out var v) ? Convert.ToString(v) : "Framework Microsoft SqlClient Data Provider"; set => base["Application Name"] = value; }
}
