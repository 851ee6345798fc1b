// Stand-in for Microsoft.Data.SqlClient.SqlBulkCopy: writes the rows of a DataTable into a table
// (PostgreSQL underneath) in batches of multi-row INSERTs; the values are sent untyped so that the
// server converts each to its column's type, as SQL Server's bulk copy does.
using System.Data;
using System.Data.Common;
using System.Text;
using Npgsql;
using NpgsqlTypes;

namespace Microsoft.Data.SqlClient;

public sealed class SqlBulkCopy : IDisposable
{
    private readonly SqlConnection _connection;
    private readonly NpgsqlTransaction? _externalTransaction;

    public SqlBulkCopy(SqlConnection connection) { _connection = connection; }

    /// <summary>As SqlClient: the rows are written in the caller's transaction, which the caller commits.</summary>
    public SqlBulkCopy(SqlConnection connection, SqlBulkCopyOptions copyOptions, DbTransaction? externalTransaction)
    {
        _connection = connection;
        _externalTransaction = (NpgsqlTransaction?)externalTransaction;
    }

    public string DestinationTableName { get; set; }
    public int BatchSize { get; set; }
    public int BulkCopyTimeout { get; set; } = 30;
    public SqlBulkCopyColumnMappingCollection ColumnMappings { get; } = new();

    public Task WriteToServerAsync(DataTable table) => Task.Run(() => WriteToServer(table));

    public void WriteToServer(DataTable table)
    {
        try { Write(table); }
        catch (Exception ex) when (SqlException.From(ex) is { } sx && sx != ex) { throw sx; }
    }

    private void Write(DataTable table)
    {
        if (_connection.State != ConnectionState.Open) throw new InvalidOperationException("WriteToServer requires an open and available Connection.");
        var conn = _connection.Inner;
        var target = new TSqlTranslator(NameCatalog.For(conn)).TranslateFragment("SELECT * FROM " + DestinationTableName);
        target = target.Substring("SELECT * FROM ".Length);

        var maps = ColumnMappings.Count > 0
            ? ColumnMappings.Select(m => (Source: m.SourceColumn, Dest: m.DestinationColumn)).ToList()
            : table.Columns.Cast<DataColumn>().Select(c => (Source: c.ColumnName, Dest: c.ColumnName)).ToList();
        var catalog = NameCatalog.For(conn);
        var destNames = maps.Select(m => "\"" + (catalog.ResolveColumn(m.Dest, Array.Empty<NameCatalog.TableEntry>()) ?? m.Dest).Replace("\"", "\"\"") + "\"").ToList();
        var columnList = string.Join(", ", destNames);

        int perBatch = BatchSize > 0 ? BatchSize : 1000;
        perBatch = Math.Max(1, Math.Min(perBatch, 30000 / Math.Max(1, maps.Count)));
        var rows = table.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).ToList();
        using var ownTx = _externalTransaction == null ? conn.BeginTransaction() : null;
        var tx = _externalTransaction ?? ownTx!;
        for (int start = 0; start < rows.Count; start += perBatch)
        {
            var batch = rows.Skip(start).Take(perBatch).ToList();
            var sql = new StringBuilder("INSERT INTO ").Append(target).Append(" (").Append(columnList).Append(") VALUES ");
            using var cmd = new NpgsqlCommand { Connection = conn, Transaction = tx, CommandTimeout = BulkCopyTimeout };
            int n = 0;
            for (int r = 0; r < batch.Count; r++)
            {
                sql.Append(r == 0 ? "(" : ", (");
                for (int c = 0; c < maps.Count; c++)
                {
                    var name = "p" + n++;
                    sql.Append(c == 0 ? "@" : ", @").Append(name);
                    cmd.Parameters.Add(SqlCommand.ToNpgsql(name, new SqlParameter(name, batch[r][maps[c].Source]), untyped: true));
                }
                sql.Append(')');
            }
            cmd.CommandText = sql.ToString();
            cmd.ExecuteNonQuery();
        }
        ownTx?.Commit();
    }

    public void Close() { }

    void IDisposable.Dispose() { }
}

public enum SqlBulkCopyOptions
{
    Default = 0,
}

public sealed class SqlBulkCopyColumnMapping
{
    public SqlBulkCopyColumnMapping(string sourceColumn, string destinationColumn)
    {
        SourceColumn = sourceColumn;
        DestinationColumn = destinationColumn;
    }

    public string SourceColumn { get; set; }
    public string DestinationColumn { get; set; }
}

public sealed class SqlBulkCopyColumnMappingCollection : List<SqlBulkCopyColumnMapping>
{
    public SqlBulkCopyColumnMapping Add(string sourceColumn, string destinationColumn)
    {
        var m = new SqlBulkCopyColumnMapping(sourceColumn, destinationColumn);
        base.Add(m);
        return m;
    }
}
