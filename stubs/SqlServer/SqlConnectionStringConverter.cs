// Stand-in for Microsoft.Data.SqlClient: turns a SQL Server connection string into a PostgreSQL one.
using Npgsql;

namespace Microsoft.Data.SqlClient;

public static class SqlConnectionStringConverter
{
    public static string ToNpgsql(string connectionString)
    {
        if (string.IsNullOrEmpty(connectionString)) return connectionString;
        var pg = new NpgsqlConnectionStringBuilder();
        foreach (var part in connectionString.Split(';'))
        {
            var i = part.IndexOf('=');
            if (i <= 0) continue;
            var key = part.Substring(0, i).Trim().ToLowerInvariant();
            var value = part.Substring(i + 1).Trim();
            switch (key)
            {
                case "server": case "data source": case "address": case "addr":
                    var hostPort = value.Replace("tcp:", "").Split(',');
                    var host = hostPort[0].Split('\\')[0];
                    pg.Host = host == "." || host == "(local)" || host.Equals("localhost", StringComparison.OrdinalIgnoreCase) ? "127.0.0.1" : host;
                    if (hostPort.Length > 1 && int.TryParse(hostPort[1], out var port)) pg.Port = port;
                    break;
                case "database": case "initial catalog": pg.Database = value.ToLowerInvariant(); break;
                case "user id": case "uid": case "user": pg.Username = value; break;
                case "password": case "pwd": pg.Password = value; break;
                case "connect timeout": case "connection timeout": if (int.TryParse(value, out var t)) pg.Timeout = Math.Min(t, 1024); break;
                case "host": pg.Host = value; break;
                case "port": if (int.TryParse(value, out var p)) pg.Port = p; break;
                case "username": pg.Username = value; break;
            }
        }
        return pg.ConnectionString;
    }
}
