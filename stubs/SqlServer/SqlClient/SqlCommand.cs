// Stand-in for Microsoft.Data.SqlClient.SqlCommand: the program's SQL Server statement is turned into
// PostgreSQL (TSqlTranslator) and run through Npgsql; IF blocks are decided here, database-level
// statements are carried out by ServerActions. Parameters are sent untyped unless the program names
// a type, so that PostgreSQL converts them from their use as SQL Server does implicitly.
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

namespace Microsoft.Data.SqlClient;

public sealed class SqlCommand : DbCommand
#if NETFRAMEWORK
    , IAsyncDisposable
#endif
{
    private SqlConnection _connection;
    private readonly SqlParameterCollection _parameters = new();
    private NpgsqlCommand _running;

    public SqlCommand() { }

    public SqlCommand(string cmdText) { CommandText = cmdText; }

    public SqlCommand(string cmdText, SqlConnection connection)
    {
        CommandText = cmdText;
        _connection = connection;
    }

    public override string CommandText { get; set; } = "";
    public override int CommandTimeout { get; set; } = 30;
    public override CommandType CommandType { get; set; } = CommandType.Text;
    public override bool DesignTimeVisible { get; set; }
    public override UpdateRowSource UpdatedRowSource { get; set; }

    public new SqlConnection Connection
    {
        get => _connection;
        set => _connection = value;
    }

    protected override DbConnection DbConnection
    {
        get => _connection;
        set => _connection = (SqlConnection)value;
    }

    protected override DbTransaction DbTransaction { get; set; }

    public new SqlParameterCollection Parameters => _parameters;
    protected override DbParameterCollection DbParameterCollection => _parameters;

    public new SqlParameter CreateParameter() => new SqlParameter();
    protected override DbParameter CreateDbParameter() => CreateParameter();

    public override void Prepare() { }

    public override void Cancel() => _running?.Cancel();

    // ------------------------------------------------------------------ execution

    private NpgsqlConnection OpenInner(string method)
    {
        if (_connection == null) throw new InvalidOperationException(method + ": Connection property has not been initialized.");
        if (_connection.State != ConnectionState.Open)
            throw new InvalidOperationException(method + " requires an open and available Connection. The connection's current state is " + _connection.State.ToString().ToLowerInvariant() + ".");
        return _connection.Inner;
    }

    private string BatchText()
    {
        if (CommandType != CommandType.StoredProcedure) return CommandText;
        var args = _parameters.Items.Select(p => "@" + p.ParameterName.TrimStart('@') + " = @" + p.ParameterName.TrimStart('@'));
        return "EXEC " + CommandText + " " + string.Join(", ", args);
    }

    private HashSet<string> _untyped = new(StringComparer.OrdinalIgnoreCase);

    private List<PlanStep> Plan(NpgsqlConnection conn)
    {
        var catalog = NameCatalog.For(conn);
        var translator = new TSqlTranslator(catalog);
        var steps = translator.TranslateBatch(BatchText());
        if (translator.HadUnresolved && catalog.LoadedAt < DateTime.UtcNow.AddSeconds(-2))
        {
            // A name the catalog does not know may be one created since it was read.
            translator = new TSqlTranslator(NameCatalog.For(conn, refresh: true));
            steps = translator.TranslateBatch(BatchText());
        }
        _untyped = translator.UntypedParameters;
        return steps;
    }

    private NpgsqlCommand Make(NpgsqlConnection conn, string sql)
    {
        var cmd = new NpgsqlCommand(sql, conn, DbTransaction as NpgsqlTransaction) { CommandTimeout = CommandTimeout };
        foreach (var p in _parameters.Items)
        {
            var name = (p.ParameterName ?? "").TrimStart('@');
            if (name.Length == 0 || !Regex.IsMatch(sql, "@" + Regex.Escape(name) + @"\b", RegexOptions.IgnoreCase)) continue;
            cmd.Parameters.Add(ToNpgsql(name, p, _untyped.Contains(name)));
        }
        return cmd;
    }

    /// <summary>
    /// A value compared with or stored into a column is sent as an untyped literal, so PostgreSQL
    /// converts it to the column's type as SQL Server converts implicitly ('5' = 5, 1 into a bit,
    /// 10007 = N'10007'); elsewhere it keeps the type of its value, as SQL Server types it.
    /// </summary>
    internal static NpgsqlParameter ToNpgsql(string name, DbParameter p, bool untyped)
    {
        var value = p.Value;
        if (p is SqlParameter sp && sp.HasExplicitType)
            return new NpgsqlParameter(name, sp.NpgsqlDbType) { Value = value ?? DBNull.Value };
        if (value == null || value is DBNull) return new NpgsqlParameter(name, NpgsqlDbType.Unknown) { Value = DBNull.Value };
        if (value is byte[] bytes) return new NpgsqlParameter(name, NpgsqlDbType.Bytea) { Value = bytes };
        if (untyped) return new NpgsqlParameter(name, NpgsqlDbType.Unknown) { Value = Literal(value) };
        if (value is Enum) value = Convert.ToInt64(value, CultureInfo.InvariantCulture);
        if (value is char ch) value = ch.ToString();
        return new NpgsqlParameter(name, value);
    }

    internal static string Literal(object value)
    {
        switch (value)
        {
            case string s: return s;
            case bool b: return b ? "1" : "0";
            case DateTime d: return d.ToString("yyyy-MM-dd HH:mm:ss.ffffff", CultureInfo.InvariantCulture);
            case DateTimeOffset o: return o.ToString("yyyy-MM-dd HH:mm:ss.ffffffzzz", CultureInfo.InvariantCulture);
            case TimeSpan t: return t.ToString("c", CultureInfo.InvariantCulture);
            case Guid g: return g.ToString("D");
            case Enum e: return Convert.ToInt64(e, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            case double dbl: return dbl.ToString("R", CultureInfo.InvariantCulture);
            case float f: return f.ToString("R", CultureInfo.InvariantCulture);
            case char c: return c.ToString();
            case IFormattable fm: return fm.ToString(null, CultureInfo.InvariantCulture);
        }
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    private object ValueOf(Tok tok)
    {
        if (tok.Kind == TokKind.String) return tok.Text;
        if (tok.Kind == TokKind.Variable)
        {
            var i = _parameters.IndexOf(tok.Text);
            if (i >= 0) return _parameters[i].Value;
        }
        throw new SqlException("Must declare the scalar variable \"" + tok.Text + "\".", 137, 15);
    }

    private sealed class Results
    {
        public readonly List<DataTable> Tables = new();
        public int Affected = -1;
    }

    private void Run(NpgsqlConnection conn, List<PlanStep> steps, bool collectRows, Results r)
    {
        foreach (var step in steps)
        {
            switch (step)
            {
                case SqlPlanStep s:
                    using (var cmd = Make(conn, s.Sql))
                    {
                        _running = cmd;
                        if (s.ReturnsRows && collectRows)
                        {
                            var table = new DataTable();
                            using (var reader = cmd.ExecuteReader()) table.Load(reader);
                            r.Tables.Add(table);
                        }
                        else
                        {
                            var n = cmd.ExecuteNonQuery();
                            if (n >= 0 && !s.ReturnsRows) r.Affected = (r.Affected < 0 ? 0 : r.Affected) + n;
                        }
                        _running = null;
                    }
                    if (s.IsDdl) NameCatalog.Invalidate(conn);
                    break;
                case IfPlanStep i:
                    bool yes;
                    using (var cmd = Make(conn, "SELECT CASE WHEN " + i.Condition + " THEN 1 ELSE 0 END"))
                        yes = Convert.ToInt32(cmd.ExecuteScalar()) == 1;
                    Run(conn, yes ? i.Then : i.Else, collectRows, r);
                    break;
                case ActionPlanStep a:
                    var result = ServerActions.Run(a, _connection, ValueOf);
                    if (result != null && collectRows) r.Tables.Add(result);
                    NameCatalog.Invalidate(conn);
                    break;
            }
        }
    }

    private T Guard<T>(Func<T> f)
    {
        try { return f(); }
        catch (Exception ex) when (SqlException.From(ex) is { } sx && sx != ex) { throw sx; }
        finally { _running = null; }
    }

    public override int ExecuteNonQuery() => Guard(() =>
    {
        var conn = OpenInner(nameof(ExecuteNonQuery));
        var r = new Results();
        Run(conn, Plan(conn), false, r);
        return r.Affected;
    });

    public override object ExecuteScalar() => Guard(() =>
    {
        var conn = OpenInner(nameof(ExecuteScalar));
        var steps = Plan(conn);
        if (steps.Count == 1 && steps[0] is SqlPlanStep s)
        {
            using var cmd = Make(conn, s.Sql);
            _running = cmd;
            var v = cmd.ExecuteScalar();
            if (s.IsDdl) NameCatalog.Invalidate(conn);
            return v;
        }
        var r = new Results();
        Run(conn, steps, true, r);
        var first = r.Tables.FirstOrDefault();
        return first != null && first.Rows.Count > 0 && first.Columns.Count > 0 ? first.Rows[0][0] : null;
    });

    public new SqlDataReader ExecuteReader() => ExecuteReader(CommandBehavior.Default);

    public new SqlDataReader ExecuteReader(CommandBehavior behavior) => (SqlDataReader)ExecuteDbDataReader(behavior);

    protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => Guard<DbDataReader>(() =>
    {
        var conn = OpenInner(nameof(ExecuteReader));
        var steps = Plan(conn);
        if (steps.Count == 1 && steps[0] is SqlPlanStep s)
        {
            var cmd = Make(conn, s.Sql);
            _running = cmd;
            var reader = cmd.ExecuteReader(behavior);
            if (s.IsDdl) NameCatalog.Invalidate(conn);
            return new SqlDataReader(reader, () => cmd.Dispose());
        }
        var r = new Results();
        Run(conn, steps, true, r);
        if (r.Tables.Count == 0) r.Tables.Add(new DataTable());
        Action close = behavior.HasFlag(CommandBehavior.CloseConnection) ? () => _connection.Close() : null;
        return new SqlDataReader(new DataTableReader(r.Tables.ToArray()), close);
    });

    public new Task<SqlDataReader> ExecuteReaderAsync() => ExecuteReaderAsync(CommandBehavior.Default, CancellationToken.None);

    public new Task<SqlDataReader> ExecuteReaderAsync(CancellationToken cancellationToken) => ExecuteReaderAsync(CommandBehavior.Default, cancellationToken);

    public new Task<SqlDataReader> ExecuteReaderAsync(CommandBehavior behavior, CancellationToken cancellationToken)
        => Task.Run(() => ExecuteReader(behavior), cancellationToken);

    protected override async Task<DbDataReader> ExecuteDbDataReaderAsync(CommandBehavior behavior, CancellationToken cancellationToken)
        => await ExecuteReaderAsync(behavior, cancellationToken).ConfigureAwait(false);

    public override Task<int> ExecuteNonQueryAsync(CancellationToken cancellationToken) => Task.Run(() => ExecuteNonQuery(), cancellationToken);

    public override Task<object> ExecuteScalarAsync(CancellationToken cancellationToken) => Task.Run(() => ExecuteScalar(), cancellationToken);

    protected override void Dispose(bool disposing)
    {
        _running = null;
        base.Dispose(disposing);
    }

#if NETFRAMEWORK
    /// <summary>DisposeAsync (await using) of the newer frameworks' DbCommand; net48's has none.</summary>
    public ValueTask DisposeAsync()
    {
        Dispose();
        return default;
    }
#endif
}
