// Stand-in for Microsoft.Data.SqlClient: turns a SQL Server connection string into a PostgreSQL one.
// Server=host[,port] (SQL Server's default port 1433 and no port both mean PostgreSQL's 5432;
// "." / "(local)" / "localhost" / an instance name mean this machine), Database as written (the
// program creates and names databases with the same spelling; "master" is PostgreSQL's "postgres"),
// User ID, Password, Connect/Command Timeout, pooling and application name; SQL Server-only keys
// (MARS, failover, certificates, packet size, ...) are dropped. The search path starts with dbo, SQL
// Server's default schema.
using System.Globalization;
using Npgsql;

namespace Microsoft.Data.SqlClient;

public static class SqlConnectionStringConverter
{
    public static string ToNpgsql(string connectionString)
    {
        if (string.IsNullOrEmpty(connectionString)) return connectionString;
        var sql = new SqlConnectionStringBuilder(connectionString);
        var pg = new NpgsqlConnectionStringBuilder();

        var source = sql.DataSource.Trim();
        if (source.StartsWith("tcp:", StringComparison.OrdinalIgnoreCase)) source = source.Substring(4);
        var hostPort = source.Split(',');
        var host = hostPort[0].Split('\\')[0].Trim();
        if (host == "" || host == "." || host.Equals("(local)", StringComparison.OrdinalIgnoreCase) ||
            host.Equals("localhost", StringComparison.OrdinalIgnoreCase) || host.StartsWith("(localdb)", StringComparison.OrdinalIgnoreCase) ||
            host.Equals(Environment.MachineName, StringComparison.OrdinalIgnoreCase))
            host = "127.0.0.1";
        pg.Host = host;
        pg.Port = hostPort.Length > 1 && int.TryParse(hostPort[1].Trim(), out var port) && port != 1433 ? port : 5432;

        var db = sql.InitialCatalog;
        pg.Database = string.IsNullOrEmpty(db) || db.Equals("master", StringComparison.OrdinalIgnoreCase) ? "postgres" : db;

        if (!string.IsNullOrEmpty(sql.UserID)) pg.Username = sql.UserID;
        if (!string.IsNullOrEmpty(sql.Password)) pg.Password = sql.Password;
        pg.PersistSecurityInfo = true;
        if (sql.ContainsKey("Connect Timeout")) pg.Timeout = Math.Max(1, Math.Min(sql.ConnectTimeout, 1024));
        if (sql.ContainsKey("Command Timeout")) pg.CommandTimeout = sql.CommandTimeout;
        pg.Pooling = sql.Pooling;
        if (sql.ContainsKey("Max Pool Size")) pg.MaxPoolSize = Math.Max(1, sql.MaxPoolSize);
        if (sql.ContainsKey("Min Pool Size")) pg.MinPoolSize = Math.Min(sql.MinPoolSize, pg.MaxPoolSize);
        if (sql.ContainsKey("Application Name")) pg.ApplicationName = sql.ApplicationName;
        pg.SslMode = sql.ContainsKey("Encrypt") && sql.Encrypt ? SslMode.Prefer : SslMode.Disable;
#if NETFRAMEWORK
        if (pg.SslMode != SslMode.Disable) pg.TrustServerCertificate = true;
#endif
        pg.SearchPath = "dbo,public";
        return pg.ConnectionString;
    }
}
