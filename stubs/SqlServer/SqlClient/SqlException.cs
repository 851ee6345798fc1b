// Stand-in for Microsoft.Data.SqlClient.SqlException: an error from the server (PostgreSQL underneath)
// carrying the SQL Server error number the program's checks test (2601/2627 duplicate key, 547
// reference, 2714/2705/1750 object already there, 4060 unknown database, 18456 login failed, ...).
using System.Data.Common;
using Npgsql;

namespace Microsoft.Data.SqlClient;

public sealed class SqlException : DbException
{
    internal SqlException(string message, int number, byte @class, Exception inner = null, byte state = 1)
        : base(message, inner)
    {
        Number = number;
        Class = @class;
        State = state;
    }

    public int Number { get; }
    public byte State { get; }
    public byte Class { get; }
    /// <summary>
    /// ErrorCode gives the error number here. SqlClient's gives the HResult, which is the same for
    /// every SqlException.
    /// </summary>
    public override int ErrorCode => Number;

    /// <summary>The SQL Server error that stands for a PostgreSQL or Npgsql error.</summary>
    internal static SqlException From(Exception ex)
    {
        switch (ex)
        {
            case SqlException s:
                return s;
            case PostgresException pg:
                return new SqlException(pg.MessageText + (pg.Detail != null ? " " + pg.Detail : ""), NumberOf(pg), pg.Severity is "FATAL" or "PANIC" ? (byte)20 : (byte)16, pg);
            case NpgsqlException npg when npg.InnerException is TimeoutException || npg.InnerException is System.IO.IOException io && io.InnerException is System.Net.Sockets.SocketException { SocketErrorCode: System.Net.Sockets.SocketError.TimedOut }:
                return new SqlException("Execution Timeout Expired. The timeout period elapsed prior to completion of the operation or the server is not responding.", -2, 11, npg);
            case NpgsqlException npg:
                return new SqlException("A network-related or instance-specific error occurred while establishing a connection to SQL Server. " + npg.Message, 53, 20, npg);
            case TimeoutException t:
                return new SqlException("Execution Timeout Expired. " + t.Message, -2, 11, t);
            case TSqlNotSupportedException ns:
                return new SqlException(ns.Message, 40000, 16, ns);
        }
        return null;
    }

    private static int NumberOf(PostgresException pg)
    {
        switch (pg.SqlState)
        {
            case "23505":
                var c = pg.ConstraintName ?? "";
                // Here only the constraint's name tells 2627 (a PK, UQ or AK prefix) from 2601.
                // SQL Server gives 2627 for any primary key or unique constraint and 2601 for a
                // unique index, whatever the name.
                return c.StartsWith("PK", StringComparison.OrdinalIgnoreCase) || c.StartsWith("UQ", StringComparison.OrdinalIgnoreCase) || c.StartsWith("AK", StringComparison.OrdinalIgnoreCase) ? 2627 : 2601;
            case "23503": return 547;
            case "23502": return 515;
            case "23514": return 547;
            case "22001": return 2628;
            case "22003": return 8115;
            case "22012": return 8134;
            case "22P02": case "22007": case "22008": return 245;
            case "42P07": case "42710": case "42P06": case "42723": return 2714;
            case "42701": return 2705;
            case "42P16": return 1750;
            case "42P01": return 208;
            case "42703": return 207;
            case "42883": return pg.MessageText.Contains("procedure") ? 2812 : 195;
            case "3F000": return 2760;
            case "42601": return 102;
            case "42501": return 229;
            case "3D000": return 4060;
            case "42P04": return 1801;
            case "28P01": case "28000": return 18456;
            case "40P01": return 1205;
            case "57014": return -2;
            case "55006": return 3702;
            case "53300": return 10928;
        }
        return 50000;
    }
}
