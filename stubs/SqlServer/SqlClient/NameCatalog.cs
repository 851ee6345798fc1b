// Stand-in for Microsoft.Data.SqlClient (PostgreSQL underneath): the names of schemas, tables,
// columns and routines of one database, so that names written in SQL Server statements (where case
// does not matter) are sent to PostgreSQL spelled as they were created.
using System.Collections.Concurrent;
using Npgsql;

namespace Microsoft.Data.SqlClient;

internal sealed class NameCatalog
{
    internal sealed class TableEntry
    {
        public string Schema = "";
        public string Name = "";
        public readonly Dictionary<string, List<string>> Columns = new(StringComparer.Ordinal);
    }

    private readonly Dictionary<string, List<string>> _schemas = new(StringComparer.Ordinal);
    private readonly Dictionary<string, List<TableEntry>> _tables = new(StringComparer.Ordinal);
    private readonly Dictionary<string, List<string>> _columns = new(StringComparer.Ordinal);
    private readonly Dictionary<string, List<(string Schema, string Name)>> _routines = new(StringComparer.Ordinal);
    private readonly Dictionary<(string Schema, string Name), string> _procedureTexts = new();

    public DateTime LoadedAt { get; private set; }

    private static readonly ConcurrentDictionary<string, NameCatalog> Cache = new();

    /// <summary>The catalog of the database the connection is open on (kept until DDL is sent).</summary>
    public static NameCatalog For(NpgsqlConnection conn, bool refresh = false)
    {
        var key = ServerObjects.DatabaseKey(conn);
        if (!refresh && Cache.TryGetValue(key, out var cat)) return cat;
        cat = Load(conn);
        Cache[key] = cat;
        return cat;
    }

    public static void Invalidate(NpgsqlConnection conn) => Cache.TryRemove(ServerObjects.DatabaseKey(conn), out _);

    public static void InvalidateDatabase(string host, int port, string database)
        => Cache.TryRemove(host + ":" + port + "/" + database, out _);

    /// <summary>The tables and columns of an EF Core model (for SQL the model itself holds).</summary>
    public static NameCatalog FromModel(IEnumerable<(string Schema, string Table, IEnumerable<string> Columns)> tables)
    {
        var cat = new NameCatalog { LoadedAt = DateTime.UtcNow };
        foreach (var (schema, table, columns) in tables)
        {
            AddName(cat._schemas, schema);
            var entry = new TableEntry { Schema = schema, Name = table };
            Add(cat._tables, table.ToLowerInvariant(), entry);
            foreach (var col in columns.Where(c => c != null))
            {
                AddName(entry.Columns, col);
                AddName(cat._columns, col);
            }
        }
        return cat;
    }

    private static NameCatalog Load(NpgsqlConnection conn)
    {
        var cat = new NameCatalog { LoadedAt = DateTime.UtcNow };
        const string sql = @"
SELECT n.nspname, c.relname, a.attname
FROM pg_class c
JOIN pg_namespace n ON n.oid = c.relnamespace
LEFT JOIN pg_attribute a ON a.attrelid = c.oid AND a.attnum > 0 AND NOT a.attisdropped
WHERE c.relkind IN ('r','v','m','p','f')
  AND n.nspname NOT IN ('pg_catalog','information_schema','pg_toast') AND n.nspname NOT LIKE 'pg_temp%' AND n.nspname NOT LIKE 'pg_toast%';
SELECT nspname FROM pg_namespace WHERE nspname NOT IN ('pg_catalog','information_schema','pg_toast') AND nspname NOT LIKE 'pg_temp%' AND nspname NOT LIKE 'pg_toast%';
SELECT n.nspname, p.proname, CASE WHEN p.prokind = 'p' THEN obj_description(p.oid, 'pg_proc') END FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace
WHERE n.nspname NOT IN ('pg_catalog','information_schema');";
        using var cmd = new NpgsqlCommand(sql, conn);
        using var r = cmd.ExecuteReader();
        var byKey = new Dictionary<string, TableEntry>(StringComparer.Ordinal);
        while (r.Read())
        {
            var schema = r.GetString(0);
            var table = r.GetString(1);
            var key = schema + "\u0001" + table;
            if (!byKey.TryGetValue(key, out var entry))
            {
                entry = new TableEntry { Schema = schema, Name = table };
                byKey[key] = entry;
                Add(cat._tables, table.ToLowerInvariant(), entry);
            }
            if (!r.IsDBNull(2))
            {
                var col = r.GetString(2);
                AddName(entry.Columns, col);
                AddName(cat._columns, col);
            }
        }
        r.NextResult();
        while (r.Read()) AddName(cat._schemas, r.GetString(0));
        r.NextResult();
        while (r.Read())
        {
            var list = GetOrAdd(cat._routines, r.GetString(1).ToLowerInvariant());
            var item = (r.GetString(0), r.GetString(1));
            if (!list.Contains(item)) list.Add(item);
            if (!r.IsDBNull(2)) cat._procedureTexts[item] = r.GetString(2);
        }
        return cat;
    }

    private static List<T> GetOrAdd<T>(Dictionary<string, List<T>> d, string key)
    {
        if (!d.TryGetValue(key, out var list)) d[key] = list = new List<T>();
        return list;
    }

    private static void Add<T>(Dictionary<string, List<T>> d, string key, T value) => GetOrAdd(d, key).Add(value);

    private static void AddName(Dictionary<string, List<string>> d, string name)
    {
        var list = GetOrAdd(d, name.ToLowerInvariant());
        if (!list.Contains(name)) list.Add(name);
    }

    /// <summary>The written spelling when it exists as is, else the one spelling that differs only in case.</summary>
    private static string Pick(List<string> list, string written)
    {
        if (list == null || list.Count == 0) return null;
        foreach (var s in list) if (s == written) return s;
        return list[0];
    }

    public string ResolveSchema(string written)
        => _schemas.TryGetValue(written.ToLowerInvariant(), out var list) ? Pick(list, written) : null;

    /// <summary>A table or view. Without a schema, SQL Server's default schema (dbo) is searched, then public.</summary>
    public TableEntry ResolveTable(string schema, string written)
    {
        if (!_tables.TryGetValue(written.ToLowerInvariant(), out var list)) return null;
        IEnumerable<TableEntry> candidates;
        if (schema != null)
        {
            var s = ResolveSchema(schema) ?? schema;
            candidates = list.Where(t => t.Schema == s);
        }
        else
        {
            candidates = list.Where(t => t.Schema == "dbo");
            if (!candidates.Any()) candidates = list.Where(t => t.Schema == "public");
        }
        var arr = candidates.ToList();
        return arr.FirstOrDefault(t => t.Name == written) ?? arr.FirstOrDefault();
    }

    public string ResolveColumn(string written, IEnumerable<TableEntry> inScope)
    {
        var lower = written.ToLowerInvariant();
        foreach (var t in inScope)
            if (t.Columns.TryGetValue(lower, out var list)) return Pick(list, written);
        return _columns.TryGetValue(lower, out var all) ? Pick(all, written) : null;
    }

    /// <summary>The T-SQL text of a procedure created through CREATE PROCEDURE (kept as its comment), else null.</summary>
    public string ProcedureText((string Schema, string Name) routine) => _procedureTexts.TryGetValue(routine, out var text) ? text : null;

    public (string Schema, string Name)? ResolveRoutine(string schema, string written)
    {
        if (!_routines.TryGetValue(written.ToLowerInvariant(), out var list)) return null;
        var s = schema == null ? null : ResolveSchema(schema) ?? schema;
        var arr = list.Where(r => s == null || r.Schema == s).ToList();
        if (arr.Count == 0) return null;
        return arr.FirstOrDefault(r => r.Name == written) is var exact && exact.Name != null ? exact : arr[0];
    }
}
