// Stand-in for Microsoft.Data.SqlClient (PostgreSQL underneath): turns the SQL Server (T-SQL)
// statements the program sends into PostgreSQL. A batch becomes a list of steps: plain statements,
// IF blocks decided on the client, and server actions (CREATE/DROP/BACKUP/RESTORE DATABASE, ...)
// that PostgreSQL cannot run inside one statement.
using System.Globalization;
using System.Text;

namespace Microsoft.Data.SqlClient;

/// <summary>
/// Builds a plan of steps from a T-SQL batch, each run on its own against PostgreSQL, whereas SQL
/// Server runs the whole batch itself. Many statements SQL Server accepts, such as variables,
/// TRY/CATCH, WHILE, USE, RETURN, RAISERROR and THROW, make TSqlNotSupportedException be thrown
/// while the batch is planned. Others, such as PRINT and SET session options, are dropped.
/// </summary>
internal abstract class PlanStep { }

internal sealed class SqlPlanStep : PlanStep
{
    public string Sql = "";
    public bool ReturnsRows;
    public bool IsDdl;
    public override string ToString() => Sql;
}

internal sealed class IfPlanStep : PlanStep
{
    public string Condition = "";
    public List<PlanStep> Then = new();
    public List<PlanStep> Else = new();
}

internal enum ServerAction { Backup, Restore, FileList, SingleUser, MultiUser, DropDatabase, CreateDatabase, NoOp }

internal sealed class ActionPlanStep : PlanStep
{
    public ServerAction Action;
    public string Database;
    /// <summary>The file path: a parameter name (@x) or a literal.</summary>
    public Tok Path;
    public string Collation;
    public bool IfExists;
}

internal sealed class TSqlNotSupportedException : Exception
{
    public TSqlNotSupportedException(string message) : base(message) { }
}

internal sealed class TSqlTranslator
{
    private readonly NameCatalog _cat;

    public TSqlTranslator(NameCatalog catalog) { _cat = catalog; }

    /// <summary>
    /// Parameters compared with a column or stored into one (col = @p, @p IN (...), VALUES (@p)): sent
    /// untyped, PostgreSQL takes the column's type, as SQL Server converts implicitly. Others keep the
    /// type of their value.
    /// </summary>
    public HashSet<string> UntypedParameters { get; } = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>Set when a name was not found in the catalog (it is then sent as written).</summary>
    public bool HadUnresolved { get; private set; }

    private static readonly HashSet<string> Reserved = new(StringComparer.OrdinalIgnoreCase)
    {
        "ADD","ALL","ALTER","AND","ANY","AS","ASC","AUTHORIZATION","BACKUP","BEGIN","BETWEEN","BREAK","BY","CASCADE","CASE",
        "CHECK","CLOSE","CLUSTERED","COLLATE","COLUMN","COMMIT","CONSTRAINT","CONTINUE","CREATE","CROSS","CURRENT",
        "CURRENT_DATE","CURRENT_TIME","CURRENT_TIMESTAMP","CURRENT_USER","CURSOR","DATABASE","DECLARE","DEFAULT","DELETE",
        "DESC","DISTINCT","DROP","ELSE","END","ESCAPE","EXCEPT","EXEC","EXECUTE","EXISTS","FETCH","FOR","FOREIGN","FROM",
        "FULL","FUNCTION","GOTO","GRANT","GROUP","HAVING","IDENTITY","IF","IN","INDEX","INNER","INSERT","INTERSECT","INTO",
        "IS","JOIN","KEY","LEFT","LIKE","NOCHECK","NONCLUSTERED","NOT","NULL","OF","OFF","OFFSET","ON","OPEN","OR",
        "ORDER","OUTER","OVER","PERCENT","PIVOT","PRIMARY","PROC","PROCEDURE","PUBLIC","REFERENCES","RESTORE","RETURN",
        "REVOKE","RIGHT","ROLLBACK","SCHEMA","SELECT","SET","SOME","TABLE","THEN","TO","TOP","TRAN","TRANSACTION",
        "TRIGGER","TRUNCATE","UNION","UNIQUE","UPDATE","USE","VALUES","VIEW","WHEN","WHERE","WHILE","WITH","ROWS","ROW",
        "ONLY","NEXT","FIRST","TIES","INCLUDE","PARTITION","RANGE","UNBOUNDED","PRECEDING","FOLLOWING","NULLS","LAST",
        "APPLY","OUTPUT","NO","ACTION","USING","MATCHED","TRUE","FALSE","LIMIT","RETURNING","INTERVAL","ILIKE","SIMILAR",
    };

    private static readonly HashSet<string> TableHints = new(StringComparer.OrdinalIgnoreCase)
    {
        "NOLOCK","READUNCOMMITTED","UPDLOCK","ROWLOCK","HOLDLOCK","READPAST","TABLOCK","TABLOCKX","PAGLOCK","XLOCK",
        "NOWAIT","READCOMMITTED","REPEATABLEREAD","SERIALIZABLE","FORCESEEK","FORCESCAN","NOEXPAND",
    };

    // ---------------------------------------------------------------- batches and statements

    public List<PlanStep> TranslateBatch(string sql)
    {
        var toks = TSqlTokenizer.Tokenize(sql ?? "");
        return ParseStatements(toks, 0, toks.Count);
    }

    private List<PlanStep> ParseStatements(List<Tok> t, int s, int e)
    {
        var steps = new List<PlanStep>();
        int i = s;
        while (i < e)
        {
            if (t[i].IsSym(";") || t[i].Is("GO")) { i++; continue; }
            i = ParseOne(t, i, e, steps);
        }
        return steps;
    }

    /// <summary>Parses one statement or BEGIN..END block at i; returns the index after it.</summary>
    private int ParseOne(List<Tok> t, int i, int e, List<PlanStep> steps)
    {
        var first = t[i];
        if (first.Is("IF"))
        {
            int c = i + 1, depth = 0;
            while (c < e)
            {
                if (t[c].IsSym("(")) depth++;
                else if (t[c].IsSym(")")) depth--;
                else if (depth == 0 && t[c].Kind == TokKind.Word && IsConditionEnd(t, c)) break;
                c++;
            }
            var step = new IfPlanStep { Condition = EmitStatement(t, i + 1, c) };
            int next = c < e ? ParseOne(t, c, e, step.Then) : c;
            while (next < e && t[next].IsSym(";")) next++;
            if (next < e && t[next].Is("ELSE"))
                next = ParseOne(t, next + 1, e, step.Else);
            steps.Add(step);
            return next;
        }
        if (first.Is("BEGIN") && !(i + 1 < e && (t[i + 1].Is("TRAN") || t[i + 1].Is("TRANSACTION") || t[i + 1].Is("DISTRIBUTED"))))
        {
            if (i + 1 < e && (t[i + 1].Is("TRY") || t[i + 1].Is("CATCH")))
                throw new TSqlNotSupportedException("BEGIN TRY/CATCH is not supported");
            int end = FindBlockEnd(t, i + 1, e);
            steps.AddRange(ParseStatements(t, i + 1, end));
            return end + 1;
        }
        int stmtEnd = FindStatementEnd(t, i, e);
        TranslateSimple(t, i, stmtEnd, steps);
        return stmtEnd;
    }

    private static bool IsConditionEnd(List<Tok> t, int c)
    {
        switch (t[c].Upper)
        {
            case "BEGIN": case "SELECT": case "INSERT": case "UPDATE": case "DELETE": case "CREATE": case "ALTER": case "DROP":
            case "EXEC": case "EXECUTE": case "DECLARE": case "SET": case "PRINT": case "RETURN": case "RAISERROR": case "THROW":
            case "IF": case "TRUNCATE": case "BACKUP": case "RESTORE": case "MERGE": case "WITH":
                return true;
        }
        return false;
    }

    private static int FindBlockEnd(List<Tok> t, int s, int e)
    {
        int depth = 1, caseDepth = 0;
        for (int k = s; k < e; k++)
        {
            if (t[k].Kind != TokKind.Word) continue;
            if (t[k].Is("CASE")) caseDepth++;
            else if (t[k].Is("BEGIN") && !(k + 1 < e && (t[k + 1].Is("TRAN") || t[k + 1].Is("TRANSACTION")))) depth++;
            else if (t[k].Is("END"))
            {
                if (caseDepth > 0) { caseDepth--; continue; }
                if (--depth == 0) return k;
            }
        }
        throw new TSqlNotSupportedException("BEGIN without END");
    }

    private static int FindStatementEnd(List<Tok> t, int s, int e)
    {
        var first = t[s].Upper;
        int depth = 0, caseDepth = 0;
        int what = s + 1 < e && t[s + 1].Is("OR") ? s + 3 : s + 1;
        bool procedure = first == "CREATE" && what < e && (t[what].Is("PROC") || t[what].Is("PROCEDURE"));
        for (int k = s + 1; k < e; k++)
        {
            var tok = t[k];
            if (procedure) { if (tok.Is("GO")) return k; continue; } // a procedure's body runs to the end of its batch
            if (tok.IsSym("(")) { depth++; continue; }
            if (tok.IsSym(")")) { depth--; continue; }
            if (tok.Is("CASE")) { caseDepth++; continue; }
            if (tok.Is("END") && caseDepth > 0) { caseDepth--; continue; }
            if (depth != 0) continue;
            if (tok.IsSym(";")) return k;
            if (tok.Kind != TokKind.Word) continue;
            var prev = t[k - 1].Kind == TokKind.Word ? t[k - 1].Upper : t[k - 1].Text;
            switch (tok.Upper)
            {
                case "END": case "ELSE": case "GO":
                    if (caseDepth == 0) return k;
                    break;
                case "IF": case "BEGIN": case "DECLARE": case "PRINT": case "RETURN": case "RAISERROR": case "THROW":
                case "TRUNCATE": case "BACKUP": case "USE": case "CREATE": case "WHILE": case "COMMIT":
                    return k;
                case "EXEC": case "EXECUTE":
                    if (first != "INSERT") return k;
                    break;
                case "ALTER":
                    if (first != "ALTER" || prev != ",") return k;
                    break;
                case "RESTORE":
                    return k;
                case "ROLLBACK":
                    return k;
                case "DROP":
                    if (first != "ALTER") return k;
                    break;
                case "SELECT":
                    if (first is "INSERT" or "WITH" or "CREATE" or "ALTER" or "DECLARE") break;
                    if (prev is "UNION" or "ALL" or "EXCEPT" or "INTERSECT") break;
                    return k;
                case "INSERT": case "UPDATE": case "DELETE": case "MERGE":
                    if (first == "MERGE" || prev is "ON" or "THEN" or "FOR" or "AFTER" or "OF" or ",") break;
                    if (first == "WITH") break;
                    return k;
                case "SET":
                    if (first is "UPDATE" or "ALTER" or "MERGE" || prev is "DELETE" or "UPDATE") break;
                    return k;
            }
        }
        return e;
    }

    private void TranslateSimple(List<Tok> t, int s, int e, List<PlanStep> steps)
    {
        var w = t[s];
        string kw = w.Kind == TokKind.Word ? w.Upper : "";
        string kw2 = s + 1 < e && t[s + 1].Kind == TokKind.Word ? t[s + 1].Upper : "";
        switch (kw)
        {
            case "SELECT":
            case "VALUES":
                steps.Add(new SqlPlanStep { Sql = EmitStatement(t, s, e), ReturnsRows = !HasTopLevel(t, s, e, "INTO") });
                return;
            case "WITH":
                steps.Add(new SqlPlanStep { Sql = EmitStatement(t, s, e), ReturnsRows = !(HasTopLevel(t, s, e, "INSERT") || HasTopLevel(t, s, e, "UPDATE") || HasTopLevel(t, s, e, "DELETE")) });
                return;
            case "INSERT": case "UPDATE": case "DELETE": case "MERGE":
                // INSERT, UPDATE, DELETE or MERGE followed by TOP throws here, while SQL Server
                // accepts TOP (n) on these statements and limits the rows they change.
                if (kw2 == "TOP") throw new TSqlNotSupportedException(kw + " TOP is not supported");
                steps.Add(new SqlPlanStep { Sql = EmitStatement(t, s, e) });
                return;
            case "TRUNCATE":
                steps.Add(new SqlPlanStep { Sql = EmitStatement(t, s, e) });
                return;
            case "CREATE":
                TranslateCreate(t, s, e, steps);
                return;
            case "ALTER":
                TranslateAlter(t, s, e, steps);
                return;
            case "DROP":
                TranslateDrop(t, s, e, steps);
                return;
            case "EXEC": case "EXECUTE":
                TranslateExec(t, s, e, steps);
                return;
            case "BACKUP":
                TranslateBackup(t, s, e, steps);
                return;
            case "RESTORE":
                TranslateRestore(t, s, e, steps);
                return;
            case "SET":
                if (kw2 != "" && s + 1 < e && t[s + 1].Kind == TokKind.Word)
                    return; // session options (NOCOUNT, ANSI_NULLS, XACT_ABORT, ...) have no PostgreSQL counterpart to set
                // SET @variable = ... throws here, while SQL Server assigns the variable. A SET
                // followed by a word is taken as a session option and dropped by the line above.
                throw new TSqlNotSupportedException("T-SQL variables are not supported");
            case "PRINT":
                // PRINT gives no step at all, so its text never reaches the client. SQL Server
                // sends it as an informational message, which SqlConnection raises through
                // InfoMessage.
                return;
            case "BEGIN":
                // BEGIN TRAN, BEGIN TRANSACTION with a name and BEGIN DISTRIBUTED TRANSACTION all
                // become one plain local BEGIN, and the name is dropped. SQL Server also counts a
                // nested BEGIN TRAN in @@TRANCOUNT.
                steps.Add(new SqlPlanStep { Sql = "BEGIN" });
                return;
            case "COMMIT":
                // COMMIT ends the whole PostgreSQL transaction. In SQL Server, a COMMIT inside
                // nested BEGIN TRANs only lowers @@TRANCOUNT, and only the outermost one commits.
                steps.Add(new SqlPlanStep { Sql = "COMMIT" });
                return;
            case "ROLLBACK":
                // Any ROLLBACK, including ROLLBACK TRANSACTION with a savepoint name, becomes a
                // full ROLLBACK. SQL Server rolls back only to that savepoint and keeps the
                // transaction open.
                steps.Add(new SqlPlanStep { Sql = "ROLLBACK" });
                return;
            case "DECLARE":
                // DECLARE throws here, while SQL Server declares the local variable for the rest
                // of the batch.
                throw new TSqlNotSupportedException("T-SQL variables are not supported");
            case "USE":
                // USE throws here, while SQL Server switches the connection's current database.
                throw new TSqlNotSupportedException("USE is not supported; connect to the database instead");
            case "RETURN": case "RAISERROR": case "THROW": case "WHILE":
                // These throw here, while SQL Server runs them: RETURN leaves the batch, RAISERROR
                // and THROW raise errors, and WHILE loops.
                throw new TSqlNotSupportedException(kw + " is not supported");
        }
        steps.Add(new SqlPlanStep { Sql = EmitStatement(t, s, e) });
    }

    private static bool HasTopLevel(List<Tok> t, int s, int e, string word)
    {
        int depth = 0;
        for (int k = s; k < e; k++)
        {
            if (t[k].IsSym("(")) depth++;
            else if (t[k].IsSym(")")) depth--;
            else if (depth == 0 && t[k].Is(word)) return true;
        }
        return false;
    }

    // ---------------------------------------------------------------- DDL

    private (List<Tok> Parts, int Next) ReadName(List<Tok> t, int k, int e)
    {
        var parts = new List<Tok>();
        if (k >= e || !(t[k].IsName || t[k].Kind == TokKind.Temp)) throw new TSqlNotSupportedException("name expected near '" + (k < e ? t[k].Text : "end") + "'");
        parts.Add(t[k++]);
        while (k + 1 < e && t[k].IsSym(".") && (t[k + 1].IsName || t[k + 1].IsSym(".")))
        {
            if (t[k + 1].IsSym(".")) { parts.Add(new Tok { Kind = TokKind.Word, Text = "" }); k++; continue; }
            parts.Add(t[k + 1]); k += 2;
        }
        return (parts, k);
    }

    private static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";
    private static string Literal(string s) => "'" + s.Replace("'", "''") + "'";

    /// <summary>schema.table for DDL targets: the schema spelled as it exists, the table as found or as written.</summary>
    private string TableName(List<Tok> parts, out NameCatalog.TableEntry entry)
    {
        var p = parts.Where(x => x.Text != "").ToList();
        if (p.Count > 2) p = p.Skip(p.Count - 2).ToList();
        if (p.Count == 1 && p[0].Kind == TokKind.Temp) { entry = null; return Quote(p[0].Text); }
        string schema = p.Count == 2 ? p[0].Text : null;
        string table = p[p.Count - 1].Text;
        entry = _cat?.ResolveTable(schema, table);
        if (entry != null) return Quote(entry.Schema) + "." + Quote(entry.Name);
        HadUnresolved = true;
        if (schema != null)
        {
            if (schema.Equals("sys", StringComparison.OrdinalIgnoreCase)) return "sys." + Quote(table.ToLowerInvariant());
            schema = _cat?.ResolveSchema(schema) ?? schema;
            return Quote(schema) + "." + Quote(table);
        }
        return Quote(table);
    }

    private static string DatabaseNameOf(List<Tok> parts) => parts[parts.Count - 1].Text;

    private void TranslateCreate(List<Tok> t, int s, int e, List<PlanStep> steps)
    {
        int k = s + 1;
        bool orAlter = false;
        if (k + 1 < e && t[k].Is("OR") && t[k + 1].Is("ALTER")) { orAlter = true; k += 2; }
        var what = k < e ? t[k].Upper : "";
        switch (what)
        {
            case "DATABASE":
            {
                var (name, next) = ReadName(t, k + 1, e);
                string collation = null;
                for (int c = next; c + 1 < e; c++)
                    if (t[c].Is("COLLATE")) collation = t[c + 1].Text;
                steps.Add(new ActionPlanStep { Action = ServerAction.CreateDatabase, Database = DatabaseNameOf(name), Collation = collation });
                return;
            }
            case "SCHEMA":
            {
                var (name, _) = ReadName(t, k + 1, e);
                steps.Add(new SqlPlanStep { Sql = "CREATE SCHEMA " + Quote(name[name.Count - 1].Text), IsDdl = true });
                return;
            }
            case "TABLE":
                steps.Add(new SqlPlanStep { Sql = CreateTable(t, k + 1, e), IsDdl = true });
                return;
            case "UNIQUE": case "CLUSTERED": case "NONCLUSTERED": case "INDEX":
                steps.Add(new SqlPlanStep { Sql = CreateIndex(t, k, e), IsDdl = true });
                return;
            case "VIEW":
            {
                var (name, next) = ReadName(t, k + 1, e);
                var view = TableName(name, out _);
                if (next >= e || !t[next].Is("AS")) throw new TSqlNotSupportedException("CREATE VIEW options are not supported");
                steps.Add(new SqlPlanStep { Sql = (orAlter ? "CREATE OR REPLACE VIEW " : "CREATE VIEW ") + view + " AS " + EmitStatement(t, next + 1, e), IsDdl = true });
                return;
            }
            case "PROC": case "PROCEDURE":
            {
                // The database keeps the procedure's T-SQL text (its comment); an EXEC of it runs its body (ProcedureBody).
                var proc = RoutineName(ReadName(t, k + 1, e).Parts);
                steps.Add(new SqlPlanStep { Sql = (orAlter ? "CREATE OR REPLACE PROCEDURE " : "CREATE PROCEDURE ") + proc + "() LANGUAGE sql AS ''; COMMENT ON PROCEDURE " + proc + " IS " + Literal(TSql(t, s, e)), IsDdl = true });
                return;
            }
        }
        throw new TSqlNotSupportedException("CREATE " + what + " is not supported");
    }

    private string CreateTable(List<Tok> t, int k, int e)
    {
        var (name, next) = ReadName(t, k, e);
        var table = TableName(name, out _);
        bool temp = name.Count == 1 && name[0].Kind == TokKind.Temp;
        if (next >= e || !t[next].IsSym("(")) throw new TSqlNotSupportedException("CREATE TABLE without column list");
        int close = MatchParen(t, next, e);
        var defs = SplitTopLevel(t, next + 1, close);
        var ctx = new EmitCtx();
        var outDefs = new List<string>();
        foreach (var (ds, de) in defs)
            outDefs.Add(IsTableConstraint(t, ds) ? TableConstraint(t, ds, de, ctx) : ColumnDefinition(t, ds, de, ctx));
        // What follows the column list (ON [PRIMARY], TEXTIMAGE_ON, WITH (...)) places storage; PostgreSQL has no such options.
        return (temp ? "CREATE TEMP TABLE " : "CREATE TABLE ") + table + " (" + string.Join(", ", outDefs) + ")";
    }

    private static bool IsTableConstraint(List<Tok> t, int s)
        => t[s].Is("CONSTRAINT") || t[s].Is("PRIMARY") || t[s].Is("UNIQUE") || t[s].Is("FOREIGN") || t[s].Is("CHECK") || t[s].Is("INDEX");

    private string TableConstraint(List<Tok> t, int s, int e, EmitCtx ctx)
    {
        var sb = new StringBuilder();
        int k = s;
        if (t[k].Is("CONSTRAINT"))
        {
            sb.Append("CONSTRAINT ").Append(Quote(t[k + 1].Text)).Append(' ');
            k += 2;
        }
        if (k < e && t[k].Is("INDEX")) throw new TSqlNotSupportedException("inline INDEX is not supported");
        if (k < e && (t[k].Is("PRIMARY") || t[k].Is("UNIQUE")))
        {
            sb.Append(t[k].Is("PRIMARY") ? "PRIMARY KEY " : "UNIQUE ");
            k += t[k].Is("PRIMARY") ? 2 : 1;
            while (k < e && (t[k].Is("CLUSTERED") || t[k].Is("NONCLUSTERED"))) k++;
            // CLUSTERED and NONCLUSTERED are skipped, so the key becomes an ordinary PostgreSQL
            // constraint. A SQL Server clustered key also sets the order in which the table's rows
            // are stored.
            int close = MatchParen(t, k, e);
            sb.Append('(').Append(ColumnList(t, k + 1, close, ctx)).Append(')');
            return sb.ToString();
        }
        // FOREIGN KEY / CHECK: the rest reads the same in PostgreSQL once names and expressions are turned.
        int end = e;
        for (int c = k; c < e; c++) if (t[c].Is("NOT") && c + 1 < e && t[c + 1].Is("FOR")) { end = c; break; }
        sb.Append(EmitStatement(t, k, end));
        return sb.ToString();
    }

    /// <summary>Column names of a key or index: ASC/DESC kept only where PostgreSQL allows them (indexes).</summary>
    private string ColumnList(List<Tok> t, int s, int e, EmitCtx ctx, bool keepOrder = false)
    {
        var cols = new List<string>();
        foreach (var (cs, ce) in SplitTopLevel(t, s, e))
        {
            var name = ColumnName(t[cs], ctx);
            if (keepOrder && ce - cs > 1 && t[ce - 1].Is("DESC")) name += " DESC";
            cols.Add(name);
        }
        return string.Join(", ", cols);
    }

    private string ColumnName(Tok tok, EmitCtx ctx)
    {
        var resolved = _cat?.ResolveColumn(tok.Text, ctx.Tables);
        return Quote(resolved ?? tok.Text);
    }

    private string ColumnDefinition(List<Tok> t, int s, int e, EmitCtx ctx, bool forAlter = false)
    {
        var sb = new StringBuilder();
        sb.Append(Quote(t[s].Text)).Append(' ');
        int k = s + 1;
        if (k < e && t[k].Is("AS"))
        {
            // A computed column: PostgreSQL (before 18) computes a column only when it is stored, and it needs the
            // column's type, which an outer CAST(... AS type) of the expression gives.
            int end = t[e - 1].Is("PERSISTED") ? e - 1 : e;
            if (!(k + 2 < end && t[k + 1].Is("CAST") && t[k + 2].IsSym("(") && MatchParen(t, k + 2, end) == end - 1))
                throw new TSqlNotSupportedException("a computed column without an outer CAST to its type is not supported");
            int depth = 0, asAt = -1;
            for (int c = k + 3; c < end - 1; c++)
            {
                if (t[c].IsSym("(")) depth++;
                else if (t[c].IsSym(")")) depth--;
                else if (depth == 0 && t[c].Is("AS")) asAt = c;
            }
            if (asAt < 0) throw new TSqlNotSupportedException("CAST without AS");
            return sb.Append(MapType(t, asAt + 1, end - 1)).Append(" GENERATED ALWAYS AS (").Append(Emit(t, k + 1, end, ctx)).Append(") STORED").ToString();
        }
        int typeEnd = TypeEnd(t, k, e);
        var pgType = MapType(t, k, typeEnd);
        sb.Append(pgType);
        k = typeEnd;
        while (k < e)
        {
            var tok = t[k];
            if (tok.Is("IDENTITY"))
            {
                // BY DEFAULT lets an INSERT give its own value for the column. SQL Server refuses
                // an explicit value for an IDENTITY column unless IDENTITY_INSERT is ON for the
                // table.
                sb.Append(" GENERATED BY DEFAULT AS IDENTITY");
                k++;
                if (k < e && t[k].IsSym("("))
                {
                    int close = MatchParen(t, k, e);
                    var args = SplitTopLevel(t, k + 1, close);
                    if (args.Count == 2)
                        sb.Append(" (START WITH ").Append(t[args[0].S].Text).Append(" INCREMENT BY ").Append(t[args[1].S].Text).Append(')');
                    k = close + 1;
                }
            }
            else if (tok.Is("NOT") && k + 1 < e && t[k + 1].Is("NULL")) { sb.Append(" NOT NULL"); k += 2; }
            else if (tok.Is("NOT") && k + 1 < e && t[k + 1].Is("FOR")) { k += 3; }
            else if (tok.Is("NULL")) { sb.Append(" NULL"); k++; }
            else if (tok.Is("CONSTRAINT")) { k += 2; }
            else if (tok.Is("DEFAULT"))
            {
                int d = k + 1, depth = 0;
                while (d < e)
                {
                    if (t[d].IsSym("(")) depth++;
                    else if (t[d].IsSym(")")) depth--;
                    else if (depth == 0 && t[d].Kind == TokKind.Word && (t[d].Is("NOT") || t[d].Is("NULL") || t[d].Is("CONSTRAINT") || t[d].Is("PRIMARY") || t[d].Is("UNIQUE") || t[d].Is("REFERENCES") || t[d].Is("CHECK") || t[d].Is("IDENTITY") || t[d].Is("COLLATE") || t[d].Is("ROWGUIDCOL") || t[d].Is("WITH"))) break;
                    d++;
                }
                sb.Append(" DEFAULT ").Append(DefaultExpression(t, k + 1, d, pgType));
                k = d;
            }
            else if (tok.Is("PRIMARY")) { sb.Append(" PRIMARY KEY"); k += 2; }
            else if (tok.Is("UNIQUE")) { sb.Append(" UNIQUE"); k++; }
            else if (tok.Is("CLUSTERED") || tok.Is("NONCLUSTERED") || tok.Is("ROWGUIDCOL") || tok.Is("SPARSE") || tok.Is("FILESTREAM")) k++;
            else if (tok.Is("COLLATE"))
            {
                var coll = Collation(t[k + 1].Text);
                if (coll != null) sb.Append(" COLLATE ").Append(coll);
                k += 2;
            }
            else if (tok.Is("REFERENCES") || tok.Is("CHECK"))
            {
                int d = k + 1, depth = 0;
                while (d < e)
                {
                    if (t[d].IsSym("(")) depth++;
                    else if (t[d].IsSym(")")) depth--;
                    else if (depth == 0 && (t[d].Is("CONSTRAINT") || t[d].Is("DEFAULT") || t[d].Is("NOT") || t[d].Is("NULL") || (t[d].Is("CHECK") && d != k))) break;
                    d++;
                }
                sb.Append(' ').Append(EmitStatement(t, k, d));
                k = d;
            }
            else throw new TSqlNotSupportedException("column option '" + tok.Text + "' is not supported");
        }
        return sb.ToString();
    }

    private static int TypeEnd(List<Tok> t, int k, int e)
    {
        if (k >= e) return k;
        int end = k + 1;
        while (end + 1 < e && t[end].IsSym(".") && t[end + 1].IsName) end += 2;
        if (end < e && t[end].IsSym("(")) end = MatchParen(t, end, e) + 1;
        return end;
    }

    /// <summary>A SQL Server default expression for a column of the given PostgreSQL type.</summary>
    private string DefaultExpression(List<Tok> t, int s, int e, string pgType)
    {
        // Outer parentheses, as SQL Server stores them: ((0)), (getdate()).
        while (e - s >= 2 && t[s].IsSym("(") && MatchParen(t, s, e) == e - 1) { s++; e--; }
        bool isBool = pgType == "boolean";
        bool isText = pgType.StartsWith("varchar") || pgType.StartsWith("char") || pgType == "text";
        if (e - s == 1 || (e - s == 2 && t[s].IsSym("-")))
        {
            var tok = t[e - 1];
            if (isBool && tok.Kind == TokKind.Number)
                return decimal.Parse(tok.Text, CultureInfo.InvariantCulture) != 0 ? "true" : "false";
            if (tok.Kind == TokKind.String && !isText)
            {
                if (isBool && (tok.Text == "1" || tok.Text == "0")) return tok.Text == "1" ? "true" : "false";
                // SQL Server converts a default only when a row takes it; the cast below is likewise
                // done on insert, not when the column is created.
                return "(CAST(" + Literal(tok.Text) + " AS text)::" + pgType + ")";
            }
        }
        // FORMAT gives text; SQL Server converts it to the column's type when a row takes the default.
        if (!isText && t[s].Is("FORMAT")) return "CAST(" + EmitStatement(t, s, e) + " AS " + pgType + ")";
        return EmitStatement(t, s, e);
    }

    private string CreateIndex(List<Tok> t, int k, int e)
    {
        bool unique = false;
        while (k < e && (t[k].Is("UNIQUE") || t[k].Is("CLUSTERED") || t[k].Is("NONCLUSTERED")))
        {
            if (t[k].Is("UNIQUE")) unique = true;
            k++;
        }
        if (!t[k].Is("INDEX")) throw new TSqlNotSupportedException("CREATE INDEX expected");
        var indexName = t[k + 1].Text;
        k += 2;
        if (!t[k].Is("ON")) throw new TSqlNotSupportedException("CREATE INDEX without ON");
        var (name, next) = ReadName(t, k + 1, e);
        var table = TableName(name, out var entry);
        var ctx = new EmitCtx();
        if (entry != null) ctx.Tables.Add(entry);
        int close = MatchParen(t, next, e);
        var sb = new StringBuilder();
        sb.Append(unique ? "CREATE UNIQUE INDEX " : "CREATE INDEX ").Append(Quote(indexName)).Append(" ON ").Append(table)
          .Append(" (").Append(ColumnList(t, next + 1, close, ctx, keepOrder: true)).Append(')');
        k = close + 1;
        while (k < e)
        {
            if (t[k].Is("INCLUDE"))
            {
                int c2 = MatchParen(t, k + 1, e);
                sb.Append(" INCLUDE (").Append(ColumnList(t, k + 2, c2, ctx)).Append(')');
                k = c2 + 1;
            }
            else if (t[k].Is("WHERE"))
            {
                int w = k + 1, depth = 0;
                while (w < e && !(depth == 0 && (t[w].Is("WITH") || t[w].Is("ON")))) { if (t[w].IsSym("(")) depth++; else if (t[w].IsSym(")")) depth--; w++; }
                sb.Append(" WHERE ").Append(Emit(t, k + 1, w, ctx));
                k = w;
            }
            else if (t[k].Is("WITH")) k = MatchParen(t, k + 1, e) + 1;
            else if (t[k].Is("ON")) k += 2;
            else k++;
        }
        return sb.ToString();
    }

    private void TranslateAlter(List<Tok> t, int s, int e, List<PlanStep> steps)
    {
        var what = s + 1 < e ? t[s + 1].Upper : "";
        if (what == "DATABASE")
        {
            var (name, next) = ReadName(t, s + 2, e);
            var db = DatabaseNameOf(name);
            if (next < e && t[next].Is("SET") && next + 1 < e)
            {
                if (t[next + 1].Is("SINGLE_USER") || t[next + 1].Is("RESTRICTED_USER") || t[next + 1].Is("OFFLINE"))
                { steps.Add(new ActionPlanStep { Action = ServerAction.SingleUser, Database = db }); return; }
                if (t[next + 1].Is("MULTI_USER") || t[next + 1].Is("ONLINE"))
                { steps.Add(new ActionPlanStep { Action = ServerAction.MultiUser, Database = db }); return; }
            }
            // Other database options (recovery model, compatibility level, ...) have no PostgreSQL counterpart.
            steps.Add(new ActionPlanStep { Action = ServerAction.NoOp, Database = db });
            return;
        }
        if (what == "VIEW")
        {
            var (name, next) = ReadName(t, s + 2, e);
            steps.Add(new SqlPlanStep { Sql = "CREATE OR REPLACE VIEW " + TableName(name, out _) + " AS " + EmitStatement(t, next + 1, e), IsDdl = true });
            return;
        }
        if (what != "TABLE") throw new TSqlNotSupportedException("ALTER " + what + " is not supported");
        {
            var (name, k) = ReadName(t, s + 2, e);
            var table = TableName(name, out var entry);
            var ctx = new EmitCtx();
            if (entry != null) ctx.Tables.Add(entry);
            if (k < e && t[k].Is("WITH") && k + 1 < e && (t[k + 1].Is("CHECK") || t[k + 1].Is("NOCHECK"))) k += 2;
            if (k >= e) throw new TSqlNotSupportedException("ALTER TABLE without action");
            var action = t[k].Upper;
            var prefix = "ALTER TABLE " + table + " ";
            switch (action)
            {
                case "ADD":
                {
                    var items = SplitTopLevel(t, k + 1, e);
                    var parts = new List<string>();
                    foreach (var (is_, ie) in items)
                        parts.Add(IsTableConstraint(t, is_) ? "ADD " + TableConstraint(t, is_, ie, ctx) : "ADD COLUMN " + ColumnDefinition(t, is_, ie, ctx, forAlter: true));
                    steps.Add(new SqlPlanStep { Sql = prefix + string.Join(", ", parts), IsDdl = true });
                    return;
                }
                case "DROP":
                {
                    int d = k + 1;
                    string kind = "COLUMN";
                    if (t[d].Is("COLUMN") || t[d].Is("CONSTRAINT")) { kind = t[d].Upper; d++; }
                    bool ifExists = false;
                    if (t[d].Is("IF") && t[d + 1].Is("EXISTS")) { ifExists = true; d += 2; }
                    var items = SplitTopLevel(t, d, e);
                    var parts = items.Select(x => "DROP " + kind + (ifExists ? " IF EXISTS " : " ") + (kind == "COLUMN" ? ColumnName(t[x.S], ctx) : Quote(t[x.S].Text)));
                    steps.Add(new SqlPlanStep { Sql = prefix + string.Join(", ", parts), IsDdl = true });
                    return;
                }
                case "ALTER":
                {
                    if (!t[k + 1].Is("COLUMN")) break;
                    var col = ColumnName(t[k + 2], ctx);
                    int ts = k + 3, te = TypeEnd(t, ts, e);
                    var sb = new StringBuilder(prefix).Append("ALTER COLUMN ").Append(col).Append(" TYPE ").Append(MapType(t, ts, te));
                    if (te < e && t[te].Is("NOT")) sb.Append(", ALTER COLUMN ").Append(col).Append(" SET NOT NULL");
                    else if (te < e && t[te].Is("NULL")) sb.Append(", ALTER COLUMN ").Append(col).Append(" DROP NOT NULL");
                    steps.Add(new SqlPlanStep { Sql = sb.ToString(), IsDdl = true });
                    return;
                }
                case "CHECK": case "NOCHECK":
                    return; // enabling/disabling constraint checks: PostgreSQL checks them always
            }
            throw new TSqlNotSupportedException("ALTER TABLE " + action + " is not supported");
        }
    }

    private void TranslateDrop(List<Tok> t, int s, int e, List<PlanStep> steps)
    {
        var what = t[s + 1].Upper;
        int k = s + 2;
        bool ifExists = false;
        if (k + 1 < e && t[k].Is("IF") && t[k + 1].Is("EXISTS")) { ifExists = true; k += 2; }
        var (name, next) = ReadName(t, k, e);
        switch (what)
        {
            case "DATABASE":
                steps.Add(new ActionPlanStep { Action = ServerAction.DropDatabase, Database = DatabaseNameOf(name), IfExists = ifExists });
                return;
            case "INDEX":
            {
                // SQL Server: DROP INDEX name ON table; PostgreSQL: DROP INDEX schema.name.
                string schema = null;
                if (next < e && t[next].Is("ON"))
                {
                    var (tbl, _) = ReadName(t, next + 1, e);
                    TableName(tbl, out var entry);
                    schema = entry?.Schema ?? (tbl.Count >= 2 ? tbl[tbl.Count - 2].Text : null);
                }
                else if (name.Count >= 2) schema = name[name.Count - 2].Text;
                var idx = Quote(name[name.Count - 1].Text);
                steps.Add(new SqlPlanStep { Sql = "DROP INDEX " + (ifExists ? "IF EXISTS " : "") + (schema != null ? Quote(schema) + "." : "") + idx, IsDdl = true });
                return;
            }
            case "TABLE": case "VIEW":
                steps.Add(new SqlPlanStep { Sql = "DROP " + what + " " + (ifExists ? "IF EXISTS " : "") + TableName(name, out _), IsDdl = true });
                return;
            case "SCHEMA":
                steps.Add(new SqlPlanStep { Sql = "DROP SCHEMA " + (ifExists ? "IF EXISTS " : "") + Quote(_cat?.ResolveSchema(name[0].Text) ?? name[0].Text), IsDdl = true });
                return;
            case "PROC": case "PROCEDURE": case "FUNCTION":
            {
                var r = RoutineName(name);
                steps.Add(new SqlPlanStep { Sql = "DROP " + (what == "FUNCTION" ? "FUNCTION " : "PROCEDURE ") + (ifExists ? "IF EXISTS " : "") + r, IsDdl = true });
                return;
            }
        }
        throw new TSqlNotSupportedException("DROP " + what + " is not supported");
    }

    private string RoutineName(List<Tok> parts)
    {
        var p = parts.Where(x => x.Text != "").ToList();
        if (p.Count > 2) p = p.Skip(p.Count - 2).ToList();
        string schema = p.Count == 2 ? p[0].Text : null;
        var name = p[p.Count - 1].Text;
        var r = _cat?.ResolveRoutine(schema, name);
        if (r != null) return Quote(r.Value.Schema) + "." + Quote(r.Value.Name);
        if (schema != null) return Quote(_cat?.ResolveSchema(schema) ?? schema) + "." + Quote(name);
        return Quote(name);
    }

    private void TranslateExec(List<Tok> t, int s, int e, List<PlanStep> steps)
    {
        int k = s + 1;
        if (k < e && t[k].IsSym("("))
        {
            // EXEC('...'): the text is a batch of its own.
            int close = MatchParen(t, k, e);
            var sb = new StringBuilder();
            for (int c = k + 1; c < close; c++)
            {
                if (t[c].Kind == TokKind.String) sb.Append(t[c].Text);
                else if (!t[c].IsSym("+")) throw new TSqlNotSupportedException("EXEC of a computed string is not supported");
            }
            steps.AddRange(TranslateBatch(sb.ToString()));
            return;
        }
        // EXEC @ret = proc ... is not used by the program.
        var (name, next) = ReadName(t, k, e);
        var procName = name[name.Count - 1].Text;
        var args = next < e ? SplitTopLevel(t, next, e) : new List<(int S, int E)>();
        var ctx = new EmitCtx();
        switch (procName.ToLowerInvariant())
        {
            case "xp_fileexist":
                steps.Add(new SqlPlanStep { Sql = "SELECT * FROM sys.xp_fileexist(" + string.Join(", ", args.Select(a => Emit(t, a.S, a.E, ctx))) + ")", ReturnsRows = true });
                return;
        }
        var parts = name.Where(x => x.Text != "").ToList();
        var routine = _cat?.ResolveRoutine(parts.Count > 1 ? parts[parts.Count - 2].Text : null, procName);
        if (routine == null && (procName.StartsWith("sp_", StringComparison.OrdinalIgnoreCase) && (name.Count == 1 || name.Any(p => p.Text.Equals("sys", StringComparison.OrdinalIgnoreCase) || p.Text.Equals("master", StringComparison.OrdinalIgnoreCase)))
            || procName.StartsWith("xp_", StringComparison.OrdinalIgnoreCase)))
            throw new TSqlNotSupportedException("system procedure " + procName + " is not supported");
        if (routine != null && _cat.ProcedureText(routine.Value) is { } text)
        {
            steps.AddRange(ProcedureBody(text, t, args));
            return;
        }
        var callArgs = new List<string>();
        foreach (var (a, ae) in args)
        {
            int end = ae;
            if (end - 1 > a && (t[end - 1].Is("OUTPUT") || t[end - 1].Is("OUT"))) end--;
            if (t[a].Kind == TokKind.Variable && a + 1 < end && t[a + 1].IsSym("="))
                callArgs.Add(t[a].Text.TrimStart('@').ToLowerInvariant() + " => " + Emit(t, a + 2, end, ctx));
            else
                callArgs.Add(Emit(t, a, end, ctx));
        }
        steps.Add(new SqlPlanStep { Sql = "CALL " + RoutineName(name) + "(" + string.Join(", ", callArgs) + ")" });
    }

    /// <summary>
    /// The body of a procedure kept as T-SQL text, each of its parameters standing for the EXEC's value (named, else
    /// by position; else its default, else NULL) cast to the parameter's type, as SQL Server converts it.
    /// </summary>
    private List<PlanStep> ProcedureBody(string text, List<Tok> t, List<(int S, int E)> args)
    {
        var src = TSqlTokenizer.Tokenize(text);
        int from = ReadName(src, src.FindIndex(x => x.Is("PROC") || x.Is("PROCEDURE")) + 1, src.Count).Next;
        int asAt = src.FindIndex(from, x => x.Is("AS"));
        bool parens = src[from].IsSym("(");
        var given = args.Select(a => t[a.S].Kind == TokKind.Variable && a.S + 1 < a.E && t[a.S + 1].IsSym("=") ? (Name: t[a.S].Text, Value: TSql(t, a.S + 2, a.E)) : (null, TSql(t, a.S, a.E))).ToList();
        var values = new Dictionary<string, List<Tok>>(StringComparer.OrdinalIgnoreCase);
        var decls = SplitTopLevel(src, parens ? from + 1 : from, parens ? asAt - 1 : asAt);
        for (int i = 0; i < decls.Count; i++)
        {
            var (ds, de) = decls[i];
            int eq = src.FindIndex(ds, de - ds, x => x.IsSym("="));
            var value = given.FirstOrDefault(g => string.Equals(g.Name, src[ds].Text, StringComparison.OrdinalIgnoreCase)).Value
                        ?? (i < given.Count && given[i].Name == null ? given[i].Value : eq >= 0 ? TSql(src, eq + 1, de) : "NULL");
            values[src[ds].Text] = TSqlTokenizer.Tokenize("CAST(" + value + " AS " + TSql(src, ds + 1, eq >= 0 ? eq : de) + ")");
        }
        var body = src.Skip(asAt + 1).SelectMany(x => x.Kind == TokKind.Variable && values.TryGetValue(x.Text, out var v) ? v : new List<Tok> { x }).ToList();
        return ParseStatements(body, 0, body.Count);
    }

    /// <summary>Tokens as T-SQL text again (comments and layout dropped).</summary>
    private static string TSql(List<Tok> t, int s, int e) => string.Join(" ", t.Skip(s).Take(e - s).Select(x => x.Kind switch
    {
        TokKind.Ident => "[" + x.Text.Replace("]", "]]") + "]",
        TokKind.String => "N'" + x.Text.Replace("'", "''") + "'",
        TokKind.Binary => "0x" + x.Text,
        _ => x.Text,
    }));

    private void TranslateBackup(List<Tok> t, int s, int e, List<PlanStep> steps)
    {
        if (!t[s + 1].Is("DATABASE")) throw new TSqlNotSupportedException("only BACKUP DATABASE is supported");
        var (name, k) = ReadName(t, s + 2, e);
        steps.Add(new ActionPlanStep { Action = ServerAction.Backup, Database = DatabaseNameOf(name), Path = DiskArgument(t, k, e) });
    }

    private void TranslateRestore(List<Tok> t, int s, int e, List<PlanStep> steps)
    {
        var what = t[s + 1].Upper;
        if (what is "FILELISTONLY" or "HEADERONLY" or "VERIFYONLY" or "LABELONLY")
        {
            steps.Add(new ActionPlanStep { Action = ServerAction.FileList, Path = DiskArgument(t, s + 2, e), Collation = what });
            return;
        }
        if (what != "DATABASE") throw new TSqlNotSupportedException("RESTORE " + what + " is not supported");
        var (name, k) = ReadName(t, s + 2, e);
        bool replace = false;
        for (int c = k; c < e; c++) if (t[c].Is("REPLACE")) replace = true;
        steps.Add(new ActionPlanStep { Action = ServerAction.Restore, Database = DatabaseNameOf(name), Path = DiskArgument(t, k, e), IfExists = replace });
    }

    private static Tok DiskArgument(List<Tok> t, int k, int e)
    {
        for (int c = k; c + 2 < e; c++)
            if (t[c].Is("DISK") && t[c + 1].IsSym("=")) return t[c + 2];
        throw new TSqlNotSupportedException("DISK = path expected");
    }

    // ---------------------------------------------------------------- expressions and queries

    private sealed class EmitCtx
    {
        public readonly List<NameCatalog.TableEntry> Tables = new();
        public readonly HashSet<string> TableAliases = new(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, string> ColumnAliases = new(StringComparer.OrdinalIgnoreCase);
    }

    private static readonly HashSet<string> TablePositionWords = new(StringComparer.OrdinalIgnoreCase)
        { "FROM", "JOIN", "INTO", "UPDATE", "TABLE", "REFERENCES", "TRUNCATE", "APPLY" };

    /// <summary>A whole statement (or fragment): names in it are resolved against the tables it reads.</summary>
    public string EmitStatement(List<Tok> t, int s, int e)
    {
        var ctx = new EmitCtx();
        Prepass(t, s, e, ctx);
        return Emit(t, s, e, ctx);
    }

    /// <summary>A SQL Server expression (a default, filter or computed column) turned into PostgreSQL.</summary>
    public string TranslateFragment(string sql, string schema = null, string table = null)
    {
        var toks = TSqlTokenizer.Tokenize(sql ?? "");
        var ctx = new EmitCtx();
        // The columns of the table the fragment belongs to come first (an index filter, a default).
        if (table != null && _cat?.ResolveTable(schema, table) is { } entry) ctx.Tables.Add(entry);
        Prepass(toks, 0, toks.Count, ctx);
        return Emit(toks, 0, toks.Count, ctx);
    }

    private void Prepass(List<Tok> t, int s, int e, EmitCtx ctx)
    {
        for (int k = s; k < e; k++)
        {
            var tok = t[k];
            if (tok.Is("AS") && k + 1 < e && IsAliasName(t[k + 1]) && !(k + 2 < e && t[k + 2].IsSym("(")))
            {
                if (!ctx.ColumnAliases.ContainsKey(t[k + 1].Text)) ctx.ColumnAliases[t[k + 1].Text] = t[k + 1].Text;
                continue;
            }
            if (!(tok.IsName || tok.Kind == TokKind.Temp)) continue;
            bool tablePos = k > s && t[k - 1].Kind == TokKind.Word && TablePositionWords.Contains(t[k - 1].Text);
            if (!tablePos && k > s && t[k - 1].IsSym(",") ) tablePos = InFromList(t, s, k);
            if (!tablePos) continue;
            if (tok.Kind == TokKind.Word && Reserved.Contains(tok.Text) && !(k + 1 < e && t[k + 1].IsSym("."))) continue;
            var (parts, next) = ReadName(t, k, e);
            if (next < e && t[next].IsSym("(")) { k = next - 1; continue; } // a function in FROM
            var p = parts.Where(x => x.Text != "").ToList();
            if (p.Count > 2) p = p.Skip(p.Count - 2).ToList();
            var entry = _cat?.ResolveTable(p.Count == 2 ? p[0].Text : null, p[p.Count - 1].Text);
            if (entry == null && p.Count == 2 && (p[0].Text.Equals("sys", StringComparison.OrdinalIgnoreCase) || p[0].Text.Equals("INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase)))
                entry = _cat?.ResolveTable("sys", SysName(p[0].Text, p[1].Text));
            if (entry != null && !ctx.Tables.Contains(entry)) ctx.Tables.Add(entry);
            int a = next;
            if (a < e && t[a].Is("AS")) a++;
            if (a < e && t[a].IsName && !(t[a].Kind == TokKind.Word && (Reserved.Contains(t[a].Text) || TableHints.Contains(t[a].Text))))
                ctx.TableAliases.Add(t[a].Text);
            k = next - 1;
        }
    }

    private static bool InFromList(List<Tok> t, int s, int k)
    {
        int depth = 0;
        for (int c = k - 1; c >= s; c--)
        {
            if (t[c].IsSym(")")) depth++;
            else if (t[c].IsSym("(")) { if (depth == 0) return false; depth--; }
            else if (depth == 0 && t[c].Kind == TokKind.Word)
            {
                if (t[c].Is("FROM")) return true;
                if (t[c].Is("SELECT") || t[c].Is("WHERE") || t[c].Is("SET") || t[c].Is("ON") || t[c].Is("BY") || t[c].Is("VALUES") || t[c].Is("JOIN")) return false;
            }
        }
        return false;
    }

    private static string SysName(string schema, string name)
        => schema.Equals("INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase) ? "information_schema_" + name.ToLowerInvariant() : name.ToLowerInvariant();

    private static readonly HashSet<string> Comparisons = new() { "=", "<>", "!=", "<", ">", "<=", ">=", "!<", "!>" };

    private static bool IsCompared(List<Tok> t, int k)
    {
        var prev = k > 0 ? t[k - 1] : null;
        var next = k + 1 < t.Count ? t[k + 1] : null;
        if (prev != null && ((prev.Kind == TokKind.Symbol && Comparisons.Contains(prev.Text)) || prev.Is("LIKE") || prev.Is("BETWEEN"))) return true;
        if (prev != null && prev.Is("AND") && k > 2 && t[k - 3].Is("BETWEEN")) return true;
        if (next != null && ((next.Kind == TokKind.Symbol && Comparisons.Contains(next.Text)) || next.Is("LIKE") || next.Is("BETWEEN") || next.Is("IN"))) return true;
        return false;
    }

    private string Emit(List<Tok> t, int s, int e, EmitCtx ctx, bool inList = false)
    {
        var parts = new List<string>();
        string limit = null;
        int k = s;
        while (k < e)
        {
            var tok = t[k];
            switch (tok.Kind)
            {
                case TokKind.Symbol:
                    if (tok.Text == "(")
                    {
                        int close = MatchParen(t, k, e);
                        // (NOLOCK) after a table: a locking hint with no PostgreSQL counterpart.
                        if (close == k + 2 && t[k + 1].Kind == TokKind.Word && TableHints.Contains(t[k + 1].Text)) { k = close + 1; continue; }
                        bool list = k > 0 && (t[k - 1].Is("VALUES") || t[k - 1].Is("IN") || (t[k - 1].IsSym(",") && inList));
                        parts.Add("(" + Emit(t, k + 1, close, ctx, list) + ")");
                        k = close + 1;
                        continue;
                    }
                    parts.Add(tok.Text == "!=" ? "<>" : tok.Text);
                    k++;
                    continue;
                case TokKind.String:
                    parts.Add(Literal(tok.Text));
                    k++;
                    continue;
                case TokKind.Binary:
                    parts.Add("'\\x" + tok.Text + "'::bytea");
                    k++;
                    continue;
                case TokKind.Number:
                    parts.Add(tok.Text);
                    k++;
                    continue;
                case TokKind.Variable:
                    if (!tok.Text.StartsWith("@@") && (inList || IsCompared(t, k))) UntypedParameters.Add(tok.Text.TrimStart('@'));
                    parts.Add(tok.Text.StartsWith("@@") ? SystemVariable(tok.Text) : tok.Text);
                    k++;
                    continue;
                case TokKind.Temp:
                    parts.Add(Quote(tok.Text));
                    k++;
                    continue;
            }

            // Words and quoted names.
            if (tok.Kind == TokKind.Word && !(k + 1 < e && t[k + 1].IsSym(".")))
            {
                var up = tok.Upper;
                if (up == "TOP")
                {
                    int n = k + 1;
                    if (n < e && t[n].IsSym("(")) { int c = MatchParen(t, n, e); limit = Emit(t, n + 1, c, ctx); n = c + 1; }
                    else { limit = Emit(t, n, n + 1, ctx); n++; }
                    // TOP ... PERCENT throws here, while SQL Server returns that share of the
                    // rows.
                    if (n < e && t[n].Is("PERCENT")) throw new TSqlNotSupportedException("TOP PERCENT is not supported");
                    // WITH TIES is skipped and only LIMIT is kept, so rows tied with the last one
                    // are cut off. SQL Server returns every row that ties on the ORDER BY values.
                    if (n + 1 < e && t[n].Is("WITH") && t[n + 1].Is("TIES")) n += 2;
                    k = n;
                    continue;
                }
                if (up == "WITH" && k + 1 < e && t[k + 1].IsSym("("))
                {
                    int c = MatchParen(t, k + 1, e);
                    bool hints = true;
                    for (int h = k + 2; h < c; h++) if (!(t[h].IsSym(",") || (t[h].Kind == TokKind.Word && TableHints.Contains(t[h].Text)))) hints = false;
                    if (hints) { k = c + 1; continue; }
                }
                if (up == "COLLATE" && k + 1 < e)
                {
                    var coll = Collation(t[k + 1].Text);
                    if (coll != null) parts.Add("COLLATE " + coll);
                    k += 2;
                    continue;
                }
                if (up is "CURRENT_TIMESTAMP") { parts.Add("LOCALTIMESTAMP"); k++; continue; }
                if (up == "AS" && k + 1 < e && IsAliasName(t[k + 1]) && !(k + 2 < e && t[k + 2].IsSym("(")))
                {
                    // A column alias keeps its spelling, as SQL Server returns it; a table alias stays as written.
                    parts.Add("AS " + (ctx.TableAliases.Contains(t[k + 1].Text) ? Plain(t[k + 1]) : Quote(t[k + 1].Text)));
                    k += 2;
                    continue;
                }
                if (Reserved.Contains(tok.Text))
                {
                    parts.Add(tok.Text);
                    k++;
                    continue;
                }
                if (up == "STRING_SPLIT" && k + 1 < e && t[k + 1].IsSym("("))
                {
                    // STRING_SPLIT(list, sep): a table of one column, value.
                    int close = MatchParen(t, k + 1, e);
                    var a = Args(t, k + 1, close, ctx);
                    int n = close + 1;
                    if (n < e && t[n].Is("AS")) n++;
                    string alias = "string_split";
                    if (n < e && IsAliasName(t[n])) { alias = Plain(t[n]); n++; }
                    else n = close + 1;
                    // Its column is spelled as a reference to value is (a column Value elsewhere in the database gives "Value").
                    parts.Add("unnest(string_to_array(" + a[0] + ", " + a[1] + ")) AS " + alias + "(" + Quote(_cat?.ResolveColumn("value", ctx.Tables) ?? "value") + ")");
                    k = n;
                    continue;
                }
                if (k + 1 < e && t[k + 1].IsSym("(") && !IsTablePosition(t, s, k))
                {
                    int close = MatchParen(t, k + 1, e);
                    parts.Add(Function(new List<Tok> { tok }, t, k + 1, close, ctx));
                    k = close + 1;
                    continue;
                }
            }

            if (!tok.IsName) { parts.Add(tok.Text); k++; continue; }
            var (name, next) = ReadName(t, k, e);
            if (next < e && t[next].IsSym("(") && tok.Kind == TokKind.Word && name.Count > 1 && !IsTablePosition(t, s, k))
            {
                int close = MatchParen(t, next, e);
                parts.Add(Function(name, t, next, close, ctx));
                k = close + 1;
                continue;
            }
            parts.Add(Name(name, IsTablePosition(t, s, k), ctx));
            k = next;
        }
        var sql = string.Join(" ", parts);
        if (limit != null) sql += " LIMIT " + limit;
        return sql;
    }

    private static bool IsTablePosition(List<Tok> t, int s, int k)
    {
        if (k <= s) return false;
        var prev = t[k - 1];
        if (prev.Kind == TokKind.Word && TablePositionWords.Contains(prev.Text)) return true;
        if (prev.IsSym(",")) return InFromList(t, s, k);
        return false;
    }

    private string Name(List<Tok> parts, bool tablePosition, EmitCtx ctx)
    {
        var p = parts.Where(x => x.Text != "").ToList();
        if (tablePosition)
        {
            if (p.Count > 2) p = p.Skip(p.Count - 2).ToList();
            if (p.Count == 2 && (p[0].Text.Equals("sys", StringComparison.OrdinalIgnoreCase) || p[0].Text.Equals("INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase)))
                return "sys." + Quote(SysName(p[0].Text, p[1].Text));
            return TableName(p, out _);
        }
        if (p.Count == 1)
        {
            var tok = p[0];
            if (ctx.TableAliases.Contains(tok.Text)) return Plain(tok);
            var col = _cat?.ResolveColumn(tok.Text, ctx.Tables);
            if (col != null) return Quote(col);
            if (ctx.ColumnAliases.TryGetValue(tok.Text, out var alias)) return Quote(alias);
            HadUnresolved = true;
            return Plain(tok);
        }
        // qualifier.column, schema.table.column: the qualifier is an alias or a table.
        var last = p[p.Count - 1];
        string lastOut = last.IsSym("*") || last.Text == "*" ? "*" : Quote(_cat?.ResolveColumn(last.Text, ctx.Tables) ?? last.Text);
        var qual = p.Take(p.Count - 1).ToList();
        string qualOut;
        if (qual.Count == 1 && ctx.TableAliases.Contains(qual[0].Text)) qualOut = Plain(qual[0]);
        else if (qual.Count == 1 && _cat?.ResolveTable(null, qual[0].Text) is { } te) qualOut = Quote(te.Name);
        else if (qual.Count == 1) qualOut = Plain(qual[0]);
        else qualOut = TableName(qual, out _);
        return qualOut + "." + lastOut;
    }

    private static bool IsAliasName(Tok tok) => tok.Kind == TokKind.Ident || (tok.Kind == TokKind.Word && !Reserved.Contains(tok.Text));

    private static string Plain(Tok tok) => tok.Kind == TokKind.Ident ? Quote(tok.Text) : tok.Text;

    private static string SystemVariable(string v)
    {
        switch (v.ToUpperInvariant())
        {
            case "@@SERVERNAME": return "sys.servername()";
            case "@@VERSION": return "version()";
            case "@@IDENTITY": return "lastval()";
            case "@@SPID": return "pg_backend_pid()";
            // Gives 1 when the transaction began before the current statement and 0 otherwise, so
            // it is never above 1. SQL Server's @@TRANCOUNT counts every open nested BEGIN TRAN.
            case "@@TRANCOUNT": return "(CASE WHEN now() = statement_timestamp() THEN 0 ELSE 1 END)";
            // Fixed text whatever the server is. SQL Server returns the instance's own service
            // name.
            case "@@SERVICENAME": return "'MSSQLSERVER'";
            // Always us_english, while SQL Server returns the session's language, which SET
            // LANGUAGE can change.
            case "@@LANGUAGE": return "'us_english'";
        }
        // Any other @@ function, such as @@ROWCOUNT or @@ERROR, throws here, while SQL Server
        // returns its value.
        throw new TSqlNotSupportedException(v + " is not supported");
    }

    private static string Collation(string name)
        => name.Equals("Turkish_CS_AS", StringComparison.OrdinalIgnoreCase) ? Quote("Turkish_CS_AS") : null;

    private List<string> Args(List<Tok> t, int open, int close, EmitCtx ctx)
        => SplitTopLevel(t, open + 1, close).Select(a => Emit(t, a.S, a.E, ctx)).ToList();

    private string Function(List<Tok> name, List<Tok> t, int open, int close, EmitCtx ctx)
    {
        var fn = name[name.Count - 1].Text.ToUpperInvariant();
        if (name.Count == 1)
        {
            switch (fn)
            {
                case "GETDATE": case "SYSDATETIME": return "LOCALTIMESTAMP";
                case "GETUTCDATE": case "SYSUTCDATETIME": return "(now() AT TIME ZONE 'utc')";
                case "SYSDATETIMEOFFSET": return "now()";
                // NEWSEQUENTIALID also gives a random uuid. SQL Server's NEWSEQUENTIALID gives
                // values that increase on the machine until it restarts.
                case "NEWID": case "NEWSEQUENTIALID": return "gen_random_uuid()";
                // IDENT_CURRENT's table argument is dropped. lastval() gives the last sequence
                // value taken in this session from any table. SQL Server's IDENT_CURRENT gives the
                // last identity value of the named table from any session.
                case "SCOPE_IDENTITY": case "IDENT_CURRENT": return "lastval()";
                case "DB_NAME": return "current_database()";
                case "SUSER_SNAME": case "SUSER_NAME": case "USER_NAME": return "current_user";
                // Gives the client's IP address as text, and NULL over a Unix socket. SQL Server's
                // HOST_NAME gives the client workstation's name.
                case "HOST_NAME": return "inet_client_addr()::text";
                case "ISNULL": return "COALESCE(" + string.Join(", ", Args(t, open, close, ctx)) + ")";
                case "LEN": return "length(rtrim(" + Args(t, open, close, ctx)[0] + "))";
                case "DATALENGTH": return "octet_length(" + Args(t, open, close, ctx)[0] + ")";
                // Only the first two arguments are used, so CHARINDEX's third argument, the start
                // position, is ignored. SQL Server starts the search there.
                case "CHARINDEX": { var a = Args(t, open, close, ctx); return "strpos(" + a[1] + ", " + a[0] + ")"; }
                case "SPACE": return "repeat(' ', " + Args(t, open, close, ctx)[0] + ")";
                case "REPLICATE": { var a = Args(t, open, close, ctx); return "repeat(" + a[0] + ", " + a[1] + ")"; }
                case "SQUARE": return "power(" + Args(t, open, close, ctx)[0] + ", 2)";
                case "COUNT_BIG": return "count(" + string.Join(", ", Args(t, open, close, ctx)) + ")";
                case "IIF": { var a = Args(t, open, close, ctx); return "(CASE WHEN " + a[0] + " THEN " + a[1] + " ELSE " + a[2] + " END)"; }
                case "YEAR": case "MONTH": case "DAY":
                    return "EXTRACT(" + fn + " FROM " + Args(t, open, close, ctx)[0] + ")::int";
                case "DATEPART":
                {
                    var args = SplitTopLevel(t, open + 1, close);
                    return "EXTRACT(" + DatePart(t[args[0].S].Text) + " FROM " + Emit(t, args[1].S, args[1].E, ctx) + ")::int";
                }
                case "DATEADD":
                {
                    var args = SplitTopLevel(t, open + 1, close);
                    var part = DatePart(t[args[0].S].Text);
                    var n = Emit(t, args[1].S, args[1].E, ctx);
                    var d = Emit(t, args[2].S, args[2].E, ctx);
                    if (part == "quarter") { part = "month"; n = "3 * (" + n + ")"; }
                    return "(" + d + " + (" + n + ") * INTERVAL '1 " + part + "')";
                }
                case "DATEDIFF":
                {
                    var args = SplitTopLevel(t, open + 1, close);
                    var part = DatePart(t[args[0].S].Text);
                    var a = "(" + Emit(t, args[1].S, args[1].E, ctx) + ")::timestamp";
                    var b = "(" + Emit(t, args[2].S, args[2].E, ctx) + ")::timestamp";
                    switch (part)
                    {
                        case "year": return "(EXTRACT(YEAR FROM " + b + ") - EXTRACT(YEAR FROM " + a + "))::int";
                        case "month": return "((EXTRACT(YEAR FROM " + b + ") - EXTRACT(YEAR FROM " + a + ")) * 12 + EXTRACT(MONTH FROM " + b + ") - EXTRACT(MONTH FROM " + a + "))::int";
                        case "day": return "(" + b + "::date - " + a + "::date)";
                        case "hour": return "floor(EXTRACT(EPOCH FROM (date_trunc('hour', " + b + ") - date_trunc('hour', " + a + "))) / 3600)::int";
                        case "minute": return "floor(EXTRACT(EPOCH FROM (date_trunc('minute', " + b + ") - date_trunc('minute', " + a + "))) / 60)::int";
                        case "second": return "floor(EXTRACT(EPOCH FROM (date_trunc('second', " + b + ") - date_trunc('second', " + a + "))))::int";
                        // Parts other than those above, such as week, quarter, dayofyear, weekday
                        // and millisecond, all give milliseconds. SQL Server's DATEDIFF counts
                        // boundaries of the part asked for, such as weeks for week.
                        default: return "floor(EXTRACT(EPOCH FROM (" + b + " - " + a + ")) * 1000)::bigint";
                    }
                }
                // TRY_CAST becomes CAST, so a value that cannot be converted raises an error. SQL
                // Server's TRY_CAST returns NULL for it.
                case "CAST": case "TRY_CAST":
                {
                    int depth = 0, asAt = -1;
                    for (int c = open + 1; c < close; c++)
                    {
                        if (t[c].IsSym("(")) depth++;
                        else if (t[c].IsSym(")")) depth--;
                        else if (depth == 0 && t[c].Is("AS")) asAt = c;
                    }
                    if (asAt < 0) throw new TSqlNotSupportedException("CAST without AS");
                    return "CAST(" + Emit(t, open + 1, asAt, ctx) + " AS " + MapType(t, asAt + 1, close) + ")";
                }
                // TRY_CONVERT becomes CAST as well, raising an error where SQL Server returns
                // NULL. Styles not listed in StyleFormat, and any style with a non-text target
                // type, are ignored.
                case "CONVERT": case "TRY_CONVERT":
                {
                    var args = SplitTopLevel(t, open + 1, close);
                    var type = MapType(t, args[0].S, args[0].E);
                    var value = Emit(t, args[1].S, args[1].E, ctx);
                    if (args.Count > 2 && (type.StartsWith("varchar") || type == "text" || type.StartsWith("char")))
                    {
                        var fmt = StyleFormat(t[args[2].S].Text);
                        if (fmt != null) return "to_char(" + value + ", '" + fmt + "')";
                    }
                    return "CAST(" + value + " AS " + type + ")";
                }
                case "FORMAT":
                {
                    var args = SplitTopLevel(t, open + 1, close);
                    var value = Emit(t, args[0].S, args[0].E, ctx);
                    if (t[args[1].S].Kind == TokKind.String)
                        return "to_char(" + value + ", " + Literal(DotNetDateFormat(t[args[1].S].Text)) + ")";
                    return "to_char(" + value + ", " + Emit(t, args[1].S, args[1].E, ctx) + ")";
                }
                case "DB_ID":
                {
                    var a = Args(t, open, close, ctx);
                    return a.Count == 0 ? "(SELECT oid::bigint FROM pg_database WHERE datname = current_database())"
                                        : "(SELECT oid::bigint FROM pg_database WHERE datname = " + a[0] + ")";
                }
                case "SCHEMA_ID":
                    return "(SELECT oid::bigint FROM pg_namespace WHERE nspname = " + Args(t, open, close, ctx)[0] + ")";
                case "OBJECT_ID":
                {
                    var args = SplitTopLevel(t, open + 1, close);
                    var arg = t[args[0].S];
                    if (args[0].E - args[0].S == 1 && arg.Kind == TokKind.String)
                    {
                        var nameToks = TSqlTokenizer.Tokenize(arg.Text);
                        var (parts, _) = ReadName(nameToks, 0, nameToks.Count);
                        var qualified = TableName(parts, out _);
                        return "(to_regclass(" + Literal(qualified) + ")::oid::bigint)";
                    }
                    return "(to_regclass(" + Emit(t, args[0].S, args[0].E, ctx) + ")::oid::bigint)";
                }
                case "SERVERPROPERTY":
                    return "sys.serverproperty(" + Args(t, open, close, ctx)[0] + ")";
            }
            // Functions both dialects share (COUNT, SUM, COALESCE, REPLACE, UPPER, ROUND, ...).
            return tok0(name) + "(" + string.Join(", ", Args(t, open, close, ctx)) + ")";
        }
        return RoutineName(name) + "(" + string.Join(", ", Args(t, open, close, ctx)) + ")";

        static string tok0(List<Tok> n) => n[0].Kind == TokKind.Ident ? Quote(n[0].Text) : n[0].Text;
    }

    private static string DatePart(string p)
    {
        switch (p.ToLowerInvariant())
        {
            case "year": case "yy": case "yyyy": return "year";
            case "quarter": case "qq": case "q": return "quarter";
            case "month": case "mm": case "m": return "month";
            case "dayofyear": case "dy": case "y": return "doy";
            case "day": case "dd": case "d": return "day";
            // PostgreSQL's week is the ISO week, which starts on Monday and may belong to the year
            // before. SQL Server's week counts from 1 January, with weeks starting on the
            // DATEFIRST day.
            case "week": case "wk": case "ww": return "week";
            // PostgreSQL's dow gives 0 for Sunday through 6 for Saturday. SQL Server's weekday
            // gives 1 to 7 from the DATEFIRST day, so with us_english Sunday is 1 and every value
            // is one higher.
            case "weekday": case "dw": return "dow";
            case "hour": case "hh": return "hour";
            case "minute": case "mi": case "n": return "minute";
            case "second": case "ss": case "s": return "second";
            // PostgreSQL's milliseconds field includes the seconds, so 12.345 seconds gives 12345.
            // SQL Server's DATEPART(millisecond) gives only 0 to 999, which is 345 here.
            case "millisecond": case "ms": return "milliseconds";
        }
        throw new TSqlNotSupportedException("date part " + p + " is not supported");
    }

    private static string StyleFormat(string style)
    {
        switch (style)
        {
            case "23": case "126": return "YYYY-MM-DD";
            case "120": return "YYYY-MM-DD HH24:MI:SS";
            case "121": return "YYYY-MM-DD HH24:MI:SS.MS";
            case "108": case "8": return "HH24:MI:SS";
            case "112": return "YYYYMMDD";
            case "111": return "YYYY/MM/DD";
            case "103": return "DD/MM/YYYY";
            case "101": return "MM/DD/YYYY";
        }
        return null;
    }

    /// <summary>A .NET date format (as FORMAT takes it) in to_char's notation.</summary>
    private static string DotNetDateFormat(string f)
    {
        var map = new (string From, string To)[]
        {
            ("yyyy", "YYYY"), ("yy", "YY"), ("MM", "MM"), ("dd", "DD"), ("HH", "HH24"), ("hh", "HH12"),
            ("mm", "MI"), ("ss", "SS"), ("fff", "MS"), ("tt", "AM"),
        };
        var sb = new StringBuilder();
        int i = 0;
        while (i < f.Length)
        {
            bool hit = false;
            foreach (var (from, to) in map)
                if (string.CompareOrdinal(f, i, from, 0, from.Length) == 0) { sb.Append(to); i += from.Length; hit = true; break; }
            if (!hit) sb.Append(f[i++]);
        }
        return sb.ToString();
    }

    // ---------------------------------------------------------------- types

    /// <summary>A SQL Server type (tokens) as a PostgreSQL type.</summary>
    private static string MapType(List<Tok> t, int s, int e)
    {
        if (s >= e) throw new TSqlNotSupportedException("type expected");
        var nameTok = t[s];
        int k = s + 1;
        // sys.nvarchar and the like
        while (k + 1 < e && t[k].IsSym(".") && t[k + 1].IsName) { nameTok = t[k + 1]; k += 2; }
        var args = new List<string>();
        if (k < e && t[k].IsSym("("))
        {
            int close = MatchParen(t, k, e);
            foreach (var (a, ae) in SplitTopLevel(t, k + 1, close)) args.Add(string.Concat(t.Skip(a).Take(ae - a).Select(x => x.Text)));
        }
        return MapTypeName(nameTok.Text, args, tsql: true);
    }

    /// <summary>
    /// A column type name as the EF model gives it (SQL Server spelling such as "datetime" or "image",
    /// or already a PostgreSQL one) as PostgreSQL's.
    /// </summary>
    public static string MapColumnType(string storeType)
    {
        if (string.IsNullOrWhiteSpace(storeType)) return storeType;
        var toks = TSqlTokenizer.Tokenize(storeType);
        if (toks.Count == 0 || !toks[0].IsName) return storeType;
        var name = toks[0].Text;
        var args = new List<string>();
        int k = 1;
        if (k < toks.Count && toks[k].IsSym("("))
        {
            int close = MatchParen(toks, k, toks.Count);
            foreach (var (a, ae) in SplitTopLevel(toks, k + 1, close)) args.Add(string.Concat(toks.Skip(a).Take(ae - a).Select(x => x.Text)));
            k = close + 1;
        }
        if (k != toks.Count) return storeType; // several words: a PostgreSQL type such as "timestamp without time zone"
        return MapTypeName(name, args, tsql: false) ?? storeType;
    }

    private static string MapTypeName(string name, List<string> args, bool tsql)
    {
        string a0 = args.Count > 0 ? args[0] : null;
        bool max = a0 != null && a0.Equals("max", StringComparison.OrdinalIgnoreCase);
        switch (name.ToLowerInvariant())
        {
            case "nvarchar": case "varchar": return a0 == null || max ? "text" : "varchar(" + a0 + ")";
            case "nchar": case "char": return a0 == null ? "char(1)" : "char(" + a0 + ")";
            case "ntext": case "text": case "sql_variant": case "hierarchyid": return "text";
            case "sysname": return "varchar(128)";
            case "xml": return "xml";
            case "int": case "integer": return "integer";
            case "bigint": return "bigint";
            // tinyint becomes smallint, which also takes negative numbers and values above 255.
            // SQL Server's tinyint only holds 0 to 255.
            case "smallint": case "tinyint": return "smallint";
            case "bit": return "boolean";
            case "decimal": case "numeric": case "dec": return args.Count > 0 ? "numeric(" + string.Join(",", args) + ")" : "numeric(18,0)";
            case "money": return "numeric(19,4)";
            case "smallmoney": return "numeric(10,4)";
            case "float": return a0 != null && int.TryParse(a0, out var bits) && bits <= 24 ? "real" : "double precision";
            case "real": return "real";
            case "datetime": return "timestamp(3)";
            case "smalldatetime": return "timestamp(0)";
            // PostgreSQL keeps at most 6 fractional digits, so datetime2(7) becomes timestamp(6)
            // and loses the seventh digit. The same holds for time and datetimeoffset below.
            case "datetime2": return a0 == null ? "timestamp" : "timestamp(" + Math.Min(int.Parse(a0), 6) + ")";
            case "date": return "date";
            case "time": return a0 == null ? "time" : "time(" + Math.Min(int.Parse(a0), 6) + ")";
            case "datetimeoffset": return a0 == null ? "timestamptz" : "timestamptz(" + Math.Min(int.Parse(a0), 6) + ")";
            case "uniqueidentifier": return "uuid";
            // rowversion becomes a plain bytea column that nothing fills. SQL Server writes a new
            // value into a rowversion column on every insert and update of the row.
            case "varbinary": case "binary": case "image": case "rowversion": return "bytea";
            case "timestamp": return tsql ? "bytea" : null;
            case "boolean": case "uuid": case "bytea": case "double": case "character": case "timestamptz": case "interval": case "jsonb": case "json":
                return null;
        }
        return tsql ? name : null;
    }

    // ---------------------------------------------------------------- helpers

    private static int MatchParen(List<Tok> t, int open, int e)
    {
        int depth = 0;
        for (int k = open; k < e; k++)
        {
            if (t[k].IsSym("(")) depth++;
            else if (t[k].IsSym(")") && --depth == 0) return k;
        }
        throw new TSqlNotSupportedException("unbalanced parentheses");
    }

    private static List<(int S, int E)> SplitTopLevel(List<Tok> t, int s, int e)
    {
        var list = new List<(int, int)>();
        int depth = 0, start = s, caseDepth = 0;
        for (int k = s; k < e; k++)
        {
            if (t[k].IsSym("(")) depth++;
            else if (t[k].IsSym(")")) depth--;
            else if (t[k].Is("CASE")) caseDepth++;
            else if (t[k].Is("END") && caseDepth > 0) caseDepth--;
            else if (depth == 0 && caseDepth == 0 && t[k].IsSym(",")) { list.Add((start, k)); start = k + 1; }
        }
        if (start < e) list.Add((start, e));
        return list;
    }
}
