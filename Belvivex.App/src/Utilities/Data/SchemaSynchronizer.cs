using System.Globalization;
using System.Text;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Belvivex.App.Utilities.Logger;

namespace Belvivex.App.Utilities.Data;

/// <summary>
/// Ensures the SQL Server database schema matches the EF Core model at runtime.
/// Compares database tables/columns/indexes/constraints against the .cs model
/// and applies additive changes (new tables, columns, indexes, constraints).
/// Never drops or alters existing objects — additive only.
/// </summary>
internal static partial class SchemaSynchronizer
{
    private const string SchemaVersionSchema = "ops";
    private const string SchemaVersionTable = "SchemaVersion";
    private const string SeedHistoryTable = "SeedHistory";

    /// <summary>
    /// Process-wide: the server and database whose version table was last ensured. Later calls for
    /// that database skip the DDL; another database runs it. It is set only after the DDL
    /// succeeds, so a failed attempt is retried on the next call.
    /// </summary>
    private static string? _schemaVersionTableEnsured = null;
    private static readonly object _ensureLock = new object();

    /// <summary>
    /// Compares the live SQL Server schema against the EF Core model and applies
    /// additive changes (new schemas, tables, columns, foreign keys, indexes).
    /// <para>
    /// The operation is idempotent: if the row for the current schema version
    /// already exists in <c>ops.SchemaVersion</c>, the database is treated as fully
    /// synchronized and the expensive column-level comparison is skipped.
    /// </para>
    /// </summary>
    /// <param name="context">The active EF Core database context.</param>
    /// <returns>A <see cref="SyncResult"/> summarising what was created or failed.</returns>
    public static SyncResult Synchronize(DbContext context)
    {
        var result = new SyncResult();
        var sw = System.Diagnostics.Stopwatch.StartNew();

        try
        {
            // The skip check looks for a row with exactly this value, so changing the number
            // forces one full comparison pass on the next start. That pass writes a row only if it
            // finishes with no errors.
            var schemaVersion = 10007;
            result.TargetVersion = schemaVersion;

            var conn = context.Database.GetDbConnection();
            if (conn.State != System.Data.ConnectionState.Open)
                conn.Open();

            // The SELECT below needs this table to exist. The ops schema itself must already exist
            // at this point, because model schemas are only created further down.
            EnsureSchemaVersionTable(context);

            // Once a row with this version exists, the method returns before any comparison. Later
            // model changes are picked up only after the version number is changed.
            if (SchemaVersionExists(context, schemaVersion))
            {
                result.SchemaVersion = schemaVersion;
                result.SchemaAlreadyVersioned = true;
                result.IsSuccess = true;
                return result;
            }

            // The version is recorded on the result only when it was found already applied. It
            // stays 0 after a successful full pass as well.
            result.SchemaVersion = 0;

            var dbTables = GetDbTables(context);
            var dbColumnsMap = GetDbColumnsMap(context);
            var dbIndexesMap = GetDbIndexesMap(context);
            var dbForeignKeysMap = GetDbForeignKeysMap(context);
            // Calls GetDbTables again itself to resolve entities that have no schema.
            var tables = CollectTables(context);

            var createdTables = new List<string>();

            // Schemas are created before any table, because CREATE TABLE into a missing schema
            // fails. A failed schema is counted as an error, which keeps the version row from
            // being written.
            var schemaNames = tables.Values.Select(t => t.Schema).Where(n => !string.IsNullOrWhiteSpace(n)).Distinct(StringComparer.OrdinalIgnoreCase);
            foreach (var schemaName in schemaNames)
            {
                try
                {
                    EnsureSchemaExists(context, schemaName);
                }
                catch (Exception ex)
                {
                    AppLogger.LogSafe("[SCHEMA] Repair attempt for '" + schemaName + "' failed: " + ex.Message);
                    result.Errors.Add(schemaName + " (repair failed)");
                }
            }

            // Cycles do not fail the sort; see VisitTable.
            var tableEntries = SortTableByDependency(tables);
            foreach (var kvp in tableEntries)
            {
                var (schema, table, entityType) = kvp.Value;
                if (!dbTables.ContainsKey(kvp.Key))
                {
                    // Already-exists errors are ignored without logging or counting. Another
                    // process creating the same object at the same moment therefore does not keep
                    // the version row from being written.
                    try
                    {
                        CreateTable(context, schema, table, entityType);
                        result.CreatedTables.Add(kvp.Key);
                        createdTables.Add("T:" + kvp.Key);
                    }
                    catch (Exception ex) when (IsAlreadyExistsException(ex))
                    {
                    }
                    catch (Exception ex)
                    {
                        AppLogger.LogSafe("[SCHEMA] Failed to create table '" + kvp.Key + "': " + ex.Message);
                        result.Errors.Add(kvp.Key + " (table creation)");
                    }
                }
            }

            // Refreshed so that tables created above are seen by the column, FK and index passes.
            // A table whose creation failed stays absent, so its columns, FKs and indexes are
            // skipped. The FK map is not reloaded: CreateTable emits no foreign keys, so new
            // tables have none yet.
            if (result.CreatedTables.Count > 0)
            {
                dbTables = GetDbTables(context);
                dbColumnsMap = GetDbColumnsMap(context);
                dbIndexesMap = GetDbIndexesMap(context);
            }

            foreach (var kvp in tables)
            {
                var tableName = kvp.Key;
                var (schema, table, entityType) = kvp.Value;

                if (!dbTables.ContainsKey(tableName))
                    continue;

                // A table found with no column entry gets an empty set, so every model column
                // would be added to it.
                var existingColumns = dbColumnsMap.TryGetValue(tableName, out var colSet) ? colSet : new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                // Columns are matched by name only, case-insensitively. The type, length,
                // nullability and defaults of existing columns are never compared or changed.
                var missingColumns = GetColumnDefinitions(entityType).Where(c => !existingColumns.Contains(c.Name)).ToList();

                if (missingColumns.Count == 0)
                    continue;

                foreach (var col in missingColumns)
                {
                    try
                    {
                        AddColumn(context, schema, table, col);
                        result.AddedColumns.Add(tableName + "." + col.Name);
                        var colTypeDesc = ColumnSqlType(col);
                        var paramDesc = col.IsNullable ? "NULL" : "NOT NULL";
                        createdTables.Add($"C:{tableName}.{col.Name} ({colTypeDesc} {paramDesc})");
                    }
                    catch (Exception ex) when (IsAlreadyExistsException(ex))
                    {
                    }
                    catch (Exception ex)
                    {
                        AppLogger.LogSafe($"[SCHEMA] Failed to add column '{tableName}.{col.Name}': {ex.Message}");
                        result.Errors.Add(tableName + "." + col.Name);
                    }
                }
            }

            foreach (var kvp in tables)
            {
                var tableName = kvp.Key;
                var (schema, table, entityType) = kvp.Value;

                if (!dbTables.ContainsKey(tableName))
                    continue;

                // A table with no foreign keys has no entry in the map, so an empty set stands in.
                var existingFks = dbForeignKeysMap.TryGetValue(tableName, out var fkSet) ? fkSet : new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                foreach (var fk in entityType.GetForeignKeys())
                {
                    // CollectTables leaves owned types out, so they have no table of their own to
                    // reference.
                    if (fk.PrincipalEntityType.IsOwned())
                        continue;

                    // Fallback name, for example FK_Orders_Customers_CustomerId. Existing
                    // constraints are matched by this name only.
                    var fkName = fk.GetConstraintName() ?? $"FK_{table}_{fk.PrincipalEntityType.GetTableName()}_{string.Join("_", fk.Properties.Select(p => p.Name))}";
                    if (existingFks.Contains(fkName))
                        continue;

                    try
                    {
                        AddForeignKey(context, schema, table, fk, fkName, dbTables);
                        result.CreatedForeignKeys.Add(tableName + "." + fkName);
                        var principalName = fk.PrincipalEntityType.GetTableName();
                        var onDelete = fk.DeleteBehavior.ToString();
                        createdTables.Add($"FK:{tableName}->{principalName} ({onDelete})");
                    }
                    catch (Exception ex) when (IsAlreadyExistsException(ex))
                    {
                    }
                    catch (Exception ex)
                    {
                        AppLogger.LogSafe($"[SCHEMA] Failed to create FK '{tableName}.{fkName}': {ex.Message}");
                        result.Errors.Add(tableName + "." + fkName + " (FK)");
                    }
                }
            }

            foreach (var kvp in tables)
            {
                var tableName = kvp.Key;
                var (schema, table, entityType) = kvp.Value;

                if (!dbTables.ContainsKey(tableName))
                    continue;

                var existingIndexes = dbIndexesMap.TryGetValue(tableName, out var idxSet) ? idxSet : new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                // Used to skip indexes that duplicate the primary key.
                var pkColumns = entityType.FindPrimaryKey()?.Properties.Select(p => p.GetColumnName() ?? p.Name).ToList();

                foreach (var index in entityType.GetIndexes())
                {
                    var indexName = index.GetDatabaseName();
                    if (string.IsNullOrEmpty(indexName))
                        continue;

                    // An index on exactly the primary-key columns, in any order, is skipped
                    // because the primary-key constraint already has its own index.
                    if (pkColumns != null && index.Properties.Count == pkColumns.Count &&
                        index.Properties.All(p => pkColumns.Contains(p.GetColumnName() ?? p.Name)))
                    {
                        continue;
                    }

                    // A single-column index named the way EF names foreign-key indexes, for
                    // example IX_Orders_CustomerId on Orders.CustomerId, is not created here when
                    // that column is also a single-column foreign key. The column match is
                    // case-sensitive; the name match is not.
                    if (index.Properties.Count == 1)
                    {
                        var indexColumnName = index.Properties[0].GetColumnName() ?? index.Properties[0].Name;
                        var fkAutoName = "IX_" + table + "_" + indexColumnName;

                        if (indexName.Equals(fkAutoName, StringComparison.OrdinalIgnoreCase))
                        {
                            var isFkColumnIndex = entityType.GetForeignKeys().Any(fk => fk.Properties.Count == 1 &&
                                (fk.Properties[0].GetColumnName() ?? fk.Properties[0].Name) == indexColumnName);
                            if (isFkColumnIndex)
                                continue;
                        }
                    }

                    if (existingIndexes.Contains(indexName))
                        continue;

                    try
                    {
                        AddIndex(context, schema, table, index, indexName);
                        result.CreatedIndexes.Add(tableName + "." + indexName);
                        AppLogger.LogInfo("[SCHEMA] Created index: " + indexName + " on " + tableName);
                    }
                    catch (Exception ex) when (IsAlreadyExistsException(ex))
                    {
                    }
                    catch (Exception ex)
                    {
                        AppLogger.LogSafe($"[SCHEMA] Failed to create index '{tableName}.{indexName}': {ex.Message}");
                        result.Errors.Add(tableName + "." + indexName + " (index creation)");
                    }
                }
            }

            // The version row is written only after an error-free pass. After any failure the next
            // start repeats the whole comparison, and objects created this time are then found by
            // name and skipped.
            if (result.Errors.Count == 0)
            {
                // Summary entries are prefixed T:, C: and FK:, for example
                // "T:loc.Cities;C:loc.Cities.Name (NVARCHAR(100) NOT NULL)". Indexes are logged
                // but not listed. The joined text is stored in the 500-character Summary column.
                var migrationInfo = createdTables.Count > 0 ? string.Join(";", createdTables) : "(no changes detected)";
                // The first run on an empty database lists every table, more than the column holds.
                if (migrationInfo.Length > 500)
                    migrationInfo = migrationInfo.Substring(0, 500);
                insertSchemaVersionRow(context, schemaVersion, migrationInfo);
            }

            result.IsSuccess = result.Errors.Count == 0;
        }
        catch (Exception ex)
        {
            result.IsSuccess = false;
            result.ErrorMessage = ex.Message;
            AppLogger.LogSafe("[SCHEMA] FATAL: " + ex.GetType().Name + " — " + ex.Message);
        }
        finally
        {
            // Also runs on the early return for an already-versioned database, which then logs all
            // counts as zero.
            sw.Stop();
            result.Duration = sw.ElapsedMilliseconds;

            AppLogger.LogInfo(
                $"[SCHEMA] Schema sync completed in {result.Duration}ms (" +
                $"Tables created: {result.CreatedTables.Count}, " +
                $"Columns added: {result.AddedColumns.Count}, " +
                $"FKs created: {result.CreatedForeignKeys.Count}, " +
                $"Indexes created: {result.CreatedIndexes.Count}, " +
                $"Errors: {result.Errors.Count})");
        }

        return result;
    }

    /// <summary>
    /// Applies all pending seed SQL files to the database in order, tracking each
    /// applied file in <c>ops.SeedHistory</c> to ensure idempotency.
    /// </summary>
    /// <param name="context">The active EF Core database context.</param>
    /// <returns>
    /// A <see cref="SyncResult"/> with the applied seed files
    /// and collected errors from any file that failed to execute.
    /// </returns>
    public static SyncResult ApplyPendingSeeds(DbContext context)
    {
        var result = new SyncResult();
        var sw = System.Diagnostics.Stopwatch.StartNew();

        try
        {
            ApplySeedFiles(context, result);

            // Only seed errors decide success here; schema errors are not involved.
            result.IsSuccess = result.SeedErrors.Count == 0;
        }
        catch (Exception ex)
        {
            result.IsSuccess = false;
            result.ErrorMessage = ex.Message;
            AppLogger.LogSafe($"[SEED] FATAL: {ex.GetType().Name} — {ex.Message}");
        }
        finally
        {
            sw.Stop();
            result.Duration = sw.ElapsedMilliseconds;
            // Stays silent when there was nothing to apply and nothing failed.
            if (result.AppliedSeedFiles.Count > 0 || result.SeedErrors.Count > 0)
            {
                AppLogger.LogInfo($"[SEED] Seed imports completed in {result.Duration}ms (" +
                    $"Applied: {result.AppliedSeedFiles.Count}, Errors: {result.SeedErrors.Count})");
            }
        }

        return result;
    }

    /// <summary>
    /// Executes every seed file newer than the highest recorded version and records
    /// each one in <c>ops.SeedHistory</c>. Stops at the first file that fails.
    /// </summary>
    /// <param name="context">The active EF Core database context.</param>
    /// <param name="result">The <see cref="SyncResult"/> that collects applied files and errors.</param>
    private static void ApplySeedFiles(DbContext context, SyncResult result)
    {
        EnsureSeedHistoryTable(context);

        // Only the maximum is passed, so a version number missing below it is not detected here.
        var maxVersion = GetMaxSeedHistoryVersion(context);
        var files = SqlSeedLoader.LoadNewer(maxVersion);

        if (files.Count == 0)
            return;

        foreach (var file in files)
        {
            var fileSw = System.Diagnostics.Stopwatch.StartNew();
            try
            {
                // The script and its history row are separate commands. If RecordSeedExecution
                // throws after the script ran, the file is reported as failed and is offered again
                // on the next start.
                ExecuteSql(context, file.Sql);
                fileSw.Stop();
                RecordSeedExecution(context, file.Version, file.FileName);
                result.AppliedSeedFiles.Add(file.FileName);
                AppLogger.LogInfo($"[SEED] Applied: v{file.Version}_{file.FileName} in {fileSw.ElapsedMilliseconds}ms");
            }
            catch (Exception ex)
            {
                fileSw.Stop();
                AppLogger.LogSafe($"[SEED] Failed to apply seed file v{file.Version}_{file.FileName}: {ex.GetType().Name} — {ex.Message}");
                result.SeedErrors.Add($"{file.FileName} ({ex.Message})");
                // Stop at the first failure. The next pending list is computed only from the
                // highest recorded version, so if a later file ran and was recorded, the failed
                // one would fall below that maximum and never be offered again.
                return;
            }
        }
    }

    /// <summary>
    /// Creates the <c>SeedHistory</c> tracking table inside the <c>ops</c> schema
    /// if it does not already exist. The table records each applied seed file's
    /// version number, filename, and timestamp to guarantee idempotency.
    /// </summary>
    /// <param name="context">The active EF Core database context.</param>
    private static void EnsureSeedHistoryTable(DbContext context)
    {
        var sql = $"""
            IF NOT EXISTS (
                SELECT 1 FROM sys.tables t 
                JOIN sys.schemas s ON t.schema_id = s.schema_id 
                WHERE t.name = N'{SeedHistoryTable}' AND s.name = N'{SchemaVersionSchema}'
            )
            BEGIN
                CREATE TABLE [{SchemaVersionSchema}].[{SeedHistoryTable}] (
                    [Id] INT IDENTITY(1,1) NOT NULL,
                    [SeedVersion] INT NOT NULL,
                    [FileName] NVARCHAR(200) NOT NULL,
                    [ExecutedAt] DATETIME2(7) NOT NULL CONSTRAINT [DF_{SeedHistoryTable}_ExecutedAt] DEFAULT (SYSUTCDATETIME()),
                    CONSTRAINT [PK_{SeedHistoryTable}] PRIMARY KEY ([Id]),
                    CONSTRAINT [UQ_{SeedHistoryTable}_SeedVersion] UNIQUE ([SeedVersion])
                );
            END
            """;
        ExecuteSql(context, sql);
    }

    /// <summary>
    /// Returns the highest seed version already recorded in <c>ops.SeedHistory</c>,
    /// or <c>0</c> if no seed has been applied yet. A <c>NULL</c> result from
    /// <c>MAX()</c> on an empty table also maps to <c>0</c>.
    /// </summary>
    /// <param name="context">The active EF Core database context.</param>
    /// <returns>The maximum applied seed version, or <c>0</c> for a fresh database.</returns>
    private static int GetMaxSeedHistoryVersion(DbContext context)
    {
        var conn = context.Database.GetDbConnection();
        if (conn.State != System.Data.ConnectionState.Open)
            conn.Open();

        using var cmd = conn.CreateCommand();
        cmd.CommandText = $"SELECT MAX([SeedVersion]) FROM [{SchemaVersionSchema}].[{SeedHistoryTable}]";
        var result = cmd.ExecuteScalar();

        // MAX over an empty table returns NULL, which arrives as DBNull and maps to 0, so every
        // script counts as pending.
        return result is null or DBNull ? 0 : Convert.ToInt32(result);
    }

    /// <summary>
    /// Inserts a row into <c>ops.SeedHistory</c> recording that a seed file
    /// has been successfully applied. The <c>Id</c> column is populated
    /// by the database automatically.
    /// </summary>
    /// <param name="context">The active EF Core database context.</param>
    /// <param name="version">The numeric version of the seed file.</param>
    /// <param name="fileName">The filename of the seed file.</param>
    private static void RecordSeedExecution(DbContext context, int version, string fileName)
    {
        var conn = context.Database.GetDbConnection();
        if (conn.State != System.Data.ConnectionState.Open)
            conn.Open();

        using var cmd = conn.CreateCommand();
        cmd.CommandText = $@"INSERT INTO [{SchemaVersionSchema}].[{SeedHistoryTable}] ([SeedVersion], [FileName], [ExecutedAt])
                             VALUES (@version, @fileName, SYSUTCDATETIME())";

        var pVersion = cmd.CreateParameter();
        pVersion.ParameterName = "@version";
        pVersion.Value = version;
        cmd.Parameters.Add(pVersion);

        var pFile = cmd.CreateParameter();
        pFile.ParameterName = "@fileName";
        pFile.Value = fileName;
        cmd.Parameters.Add(pFile);

        cmd.ExecuteNonQuery();
    }

    /// <summary>
    /// Creates the given database schema if it does not exist yet.
    /// Blank schema names are ignored.
    /// </summary>
    /// <param name="context">The active EF Core database context.</param>
    /// <param name="schema">The SQL schema name to ensure.</param>
    private static void EnsureSchemaExists(DbContext context, string schema)
    {
        if (string.IsNullOrWhiteSpace(schema))
            return;

        // The name appears in two places: ] is doubled for the bracketed identifier, and ' is
        // doubled for the N'...' comparison literal.
        var bracketedSchema = schema.Replace("]", "]]");
        var quotedSchema = schema.Replace("'", "''");
        var sql = $@"IF NOT EXISTS (SELECT 1 FROM sys.schemas WHERE name = N'{quotedSchema}')
BEGIN
    EXEC(N'CREATE SCHEMA [{bracketedSchema}]');
END";
        ExecuteSql(context, sql);
    }

    /// <summary>
    /// Creates the <c>SchemaVersion</c> audit table inside the <c>ops</c> schema
    /// if it does not already exist. The table records each applied schema
    /// version, a summary of changes, and the timestamp.
    /// The check runs once per database in a process.
    /// </summary>
    /// <param name="context">The active EF Core database context.</param>
    private static void EnsureSchemaVersionTable(DbContext context)
    {
        var database = context.Database.GetDbConnection().DataSource + "/" + context.Database.GetDbConnection().Database;
        if (_schemaVersionTableEnsured == database)
            return;

        // Double-checked so that concurrent first callers run the DDL only once.
        lock (_ensureLock)
        {
            if (_schemaVersionTableEnsured == database)
                return;

            var sql = $@"IF NOT EXISTS (
            SELECT 1 FROM sys.tables t
            JOIN sys.schemas s ON t.schema_id = s.schema_id
            WHERE t.name = N'{SchemaVersionTable}' AND s.name = N'{SchemaVersionSchema}'
        )
        BEGIN
            CREATE TABLE [{SchemaVersionSchema}].[{SchemaVersionTable}] (
                [Version] NVARCHAR(150) NOT NULL,
                [AppliedAt] DATETIME2(7) NOT NULL CONSTRAINT [DF_{SchemaVersionTable}_AppliedAt] DEFAULT (SYSUTCDATETIME()),
                [Summary] NVARCHAR(500) NULL,
                CONSTRAINT [PK_{SchemaVersionTable}] PRIMARY KEY ([Version])
            );
        END";
            ExecuteSql(context, sql);
            _schemaVersionTableEnsured = database;
        }
    }

    /// <summary>
    /// Checks whether a schema <c>Version</c> has already been recorded in
    /// <c>ops.SchemaVersion</c>, allowing <see cref="Synchronize"/> to skip
    /// redundant column comparisons on restart.
    /// </summary>
    /// <param name="context">The active EF Core database context.</param>
    /// <param name="version">The schema version number to look up.</param>
    /// <returns><c>true</c> if a matching row exists; <c>false</c> otherwise.</returns>
    private static bool SchemaVersionExists(DbContext context, int version)
    {
        var conn = context.Database.GetDbConnection();
        if (conn.State != System.Data.ConnectionState.Open)
            conn.Open();

        using var cmd = conn.CreateCommand();
        cmd.CommandText = $"SELECT COUNT(*) FROM [{SchemaVersionSchema}].[{SchemaVersionTable}] WHERE [Version] = @version";

        var p = cmd.CreateParameter();
        p.ParameterName = "@version";
        p.Value = version;
        cmd.Parameters.Add(p);

        return Convert.ToInt32(cmd.ExecuteScalar()) > 0;
    }

    /// <summary>
    /// Inserts a new row into <c>ops.SchemaVersion</c> recording that a
    /// synchronization pass completed successfully for the given schema version.
    /// </summary>
    /// <param name="context">The active EF Core database context.</param>
    /// <param name="version">The schema version number to record (matches <see cref="SchemaVersionExists"/> lookup).</param>
    /// <param name="summary">A semicolon-delimited summary of what was synced.</param>
    private static void insertSchemaVersionRow(DbContext context, int version, string? summary)
    {
        var conn = context.Database.GetDbConnection();
        if (conn.State != System.Data.ConnectionState.Open)
            conn.Open();

        using var cmd = conn.CreateCommand();
        cmd.CommandText = $"INSERT INTO [{SchemaVersionSchema}].[{SchemaVersionTable}] ([Version], [Summary]) VALUES (@version, @summary)";

        var pVer = cmd.CreateParameter(); pVer.ParameterName = "@version"; pVer.Value = version; cmd.Parameters.Add(pVer);
        var pSum = cmd.CreateParameter(); pSum.ParameterName = "@summary"; pSum.Value = summary ?? (object)DBNull.Value; cmd.Parameters.Add(pSum);

        cmd.ExecuteNonQuery();
    }

    /// <summary>
    /// Queries <c>INFORMATION_SCHEMA.TABLES</c> for every BASE TABLE in the database
    /// and returns them as a dictionary keyed by <c>{schema}.{table}</c>
    /// (e.g. <c>"loc.Cities"</c>) for O(1) lookup during synchronization.
    /// </summary>
    /// <param name="context">The active EF Core database context.</param>
    /// <returns>
    /// A dictionary mapping composite <c>schema.table</c> keys to
    /// <c>(SchemaName, TableName)</c> tuples.
    /// </returns>
    private static Dictionary<string, (string SchemaName, string TableName)> GetDbTables(DbContext context)
    {
        // Case-insensitive keys let model names match database names that differ only in case.
        var tables = new Dictionary<string, (string, string)>(StringComparer.OrdinalIgnoreCase);
        var conn = context.Database.GetDbConnection();
        if (conn.State != System.Data.ConnectionState.Open)
            conn.Open();

        var sql = @"
            SELECT TABLE_SCHEMA, TABLE_NAME
            FROM INFORMATION_SCHEMA.TABLES
            WHERE TABLE_TYPE = 'BASE TABLE'";

        using var cmd = conn.CreateCommand();
        cmd.CommandText = sql;
        using var reader = cmd.ExecuteReader();
        while (reader.Read())
        {
            var schema = reader.GetString(0);
            var table = reader.GetString(1);
            tables[schema + "." + table] = (schema, table);
        }

        return tables;
    }

    /// <summary>
    /// Queries <c>INFORMATION_SCHEMA.COLUMNS</c> for every column across all
    /// tables and returns a map keyed by table name whose value is the set
    /// of column names found in the database. Used to determine which columns
    /// already exist so only missing columns need to be added.
    /// </summary>
    /// <param name="context">The active EF Core database context.</param>
    /// <returns>
    /// A dictionary keyed by <c>{schema}.{table}</c> whose value is a
    /// <see cref="HashSet{String}"/> of column names for that table.
    /// </returns>
    private static Dictionary<string, HashSet<string>> GetDbColumnsMap(DbContext context)
    {
        var map = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
        var conn = context.Database.GetDbConnection();
        if (conn.State != System.Data.ConnectionState.Open)
            conn.Open();

        var sql = @"
            SELECT TABLE_SCHEMA, TABLE_NAME, COLUMN_NAME
            FROM INFORMATION_SCHEMA.COLUMNS";

        using var cmd = conn.CreateCommand();
        cmd.CommandText = sql;
        using var reader = cmd.ExecuteReader();
        while (reader.Read())
        {
            var schema = reader.GetString(0);
            var table = reader.GetString(1);
            var col = reader.GetString(2);
            var key = schema + "." + table;
            if (!map.TryGetValue(key, out var set))
            {
                set = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                map[key] = set;
            }
            set.Add(col);
        }

        return map;
    }

    /// <summary>
    /// Queries <c>sys.foreign_keys</c> joined with <c>sys.tables</c> and
    /// <c>sys.schemas</c> to build an inventory of existing foreign key
    /// constraints in the database, keyed by <c>{schema}.{table}</c>.
    /// </summary>
    /// <param name="context">The active EF Core database context.</param>
    /// <returns>
    /// A dictionary keyed by <c>{schema}.{table}</c> whose value is the set of
    /// foreign key constraint names defined on that table.
    /// </returns>
    private static Dictionary<string, HashSet<string>> GetDbForeignKeysMap(DbContext context)
    {
        var map = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
        var conn = context.Database.GetDbConnection();
        if (conn.State != System.Data.ConnectionState.Open)
            conn.Open();

        var sql = @"
            SELECT s.name AS SchemaName, t.name AS TableName, fk.name AS FkName
            FROM sys.foreign_keys fk
            JOIN sys.tables t ON fk.parent_object_id = t.object_id
            JOIN sys.schemas s ON t.schema_id = s.schema_id";

        using var cmd = conn.CreateCommand();
        cmd.CommandText = sql;
        using var reader = cmd.ExecuteReader();
        while (reader.Read())
        {
            var schema = reader.GetString(0);
            var table = reader.GetString(1);
            var fk = reader.GetString(2);
            var key = schema + "." + table;
            if (!map.TryGetValue(key, out var set))
            {
                set = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                map[key] = set;
            }
            set.Add(fk);
        }

        return map;
    }

    /// <summary>
    /// Queries <c>sys.indexes</c> joined with <c>sys.tables</c> to inventory
    /// the existing named indexes in the database, keyed by
    /// <c>{schema}.{table}</c>. Used during synchronization to verify
    /// whether an index already exists before attempting creation.
    /// </summary>
    /// <param name="context">The active EF Core database context.</param>
    /// <returns>
    /// A dictionary keyed by <c>{schema}.{table}</c> whose value is the set of
    /// index names found on that table.
    /// </returns>
    private static Dictionary<string, HashSet<string>> GetDbIndexesMap(DbContext context)
    {
        var map = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
        var conn = context.Database.GetDbConnection();
        if (conn.State != System.Data.ConnectionState.Open)
            conn.Open();

        var sql = @"
            SELECT s.name AS SchemaName, t.name AS TableName, ix.name AS IndexName
            FROM sys.indexes ix
            JOIN sys.tables t ON ix.object_id = t.object_id
            JOIN sys.schemas s ON t.schema_id = s.schema_id
            WHERE ix.name IS NOT NULL";

        using var cmd = conn.CreateCommand();
        cmd.CommandText = sql;
        using var reader = cmd.ExecuteReader();
        while (reader.Read())
        {
            var schema = reader.GetString(0);
            var table = reader.GetString(1);
            var name = reader.GetString(2);
            var key = schema + "." + table;
            if (!map.TryGetValue(key, out var set))
            {
                set = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                map[key] = set;
            }
            set.Add(name);
        }

        return map;
    }

    /// <summary>
    /// Iterates all entity types in the EF Core model and extracts their schema,
    /// table name, and entity type metadata, keyed by <c>{schema}.{table}</c>.
    /// Owned types, views and entities without a table mapping are excluded.
    /// </summary>
    /// <param name="context">The active EF Core database context.</param>
    /// <returns>
    /// A dictionary keyed by <c>{schema}.{table}</c> whose value is a tuple
    /// of the schema name, table name, and EF Core entity type metadata.
    /// </returns>
    private static Dictionary<string, (string Schema, string Table, IEntityType EntityType)> CollectTables(DbContext context)
    {
        var tables = new Dictionary<string, (string, string, IEntityType)>(StringComparer.OrdinalIgnoreCase);
        var dbTables = GetDbTables(context);

        foreach (var entityType in context.Model.GetEntityTypes())
        {
            var table = entityType.GetTableName();
            if (table is null || entityType.IsOwned() || entityType.GetViewName() is not null)
                continue;

            var schema = entityType.GetSchema();
            if (string.IsNullOrEmpty(schema))
            {
                // For an entity with no schema, the first table with the same name in any schema
                // is used. Without such a table the entity is skipped, so it is never created
                // until a schema is assigned.
                var matching = dbTables.Values.FirstOrDefault(t => t.TableName.Equals(table, StringComparison.OrdinalIgnoreCase));
                if (matching.TableName is not null)
                    schema = matching.SchemaName;
                else
                {
                    AppLogger.LogSafe($"[SCHEMA] Skipping entity {entityType.ClrType.Name} — no schema assigned and table '{table}' not found in DB; " +
                        $"assign a schema to '{table}' to include it");
                    continue;
                }
            }

            var key = schema + "." + table;

            // A table keyed dbo.SchemaVersion is always left out of the pass. So is the seed history
            // table: the seed step creates it with the columns its inserts fill (the model's SeedHistory
            // carries a Name column those inserts leave empty).
            if (!key.Equals("dbo.SchemaVersion", StringComparison.OrdinalIgnoreCase) &&
                !key.Equals(SchemaVersionSchema + "." + SeedHistoryTable, StringComparison.OrdinalIgnoreCase))
            {
                tables[key] = (schema, table, entityType);
            }
        }

        return tables;
    }

    /// <summary>
    /// Extracts column definitions (name, CLR type, max length, nullability,
    /// primary key status, identity status, and annotation value)
    /// from an EF Core entity type. Outputs are used to generate the corresponding
    /// <c>CREATE TABLE</c> or <c>ALTER TABLE ADD</c> DDL statement.
    /// </summary>
    /// <param name="entityType">The EF Core entity type whose properties should be inspected.</param>
    /// <returns>A list of <see cref="ColumnDefinition"/> objects, one per property.</returns>
    private static List<ColumnDefinition> GetColumnDefinitions(IEntityType entityType)
    {
        var columns = new List<ColumnDefinition>();
        var primaryKeyProps = entityType.FindPrimaryKey()?.Properties.ToHashSet();

        foreach (var prop in entityType.GetProperties())
        {
            // The column's DEFAULT: the model's HasDefaultValueSql (raw SQL) or HasDefaultValue (a literal).
            // Inserts leave such columns out when the entity holds the CLR default, so the table must
            // have it (UniqueId, IsActive, UpdateVersion ...).
            var defaultSql = prop.GetDefaultValueSql();
            object? typeAnnotation = defaultSql != null ? new RawSqlDefault(defaultSql) : prop.GetDefaultValue();
            var propClrType = prop.ClrType;
            var isNullable = prop.IsNullable;
            var isPrimaryKey = prop.IsPrimaryKey();
            var isCompositeKey = primaryKeyProps != null && primaryKeyProps.Count > 1 && primaryKeyProps.Contains(prop);

            columns.Add(new ColumnDefinition
            {
                Name = prop.GetColumnName() ?? prop.Name,
                ClrType = propClrType,
                MaxLength = prop.GetMaxLength(),
                IsUnicode = prop.IsUnicode() ?? true,
                IsNullable = isNullable,
                IsPrimaryKey = isPrimaryKey,
                IsCompositeKey = isCompositeKey,
                IsIdentity = isPrimaryKey && prop.ValueGenerated == ValueGenerated.OnAdd && propClrType is { } pkType && (pkType == typeof(int) || pkType == typeof(long)) && (primaryKeyProps?.Count ?? 0) == 1,
                TypeAnnotation = typeAnnotation,
                ComputedSql = prop.GetComputedColumnSql(),
                IsStored = prop.FindAnnotation("Relational:ComputedColumnIsStored")?.Value as bool? == true
            });
        }

        return columns;
    }

    /// <summary>
    /// Executes a <c>CREATE TABLE</c> statement for an EF Core entity type,
    /// including all columns and the primary key constraint.
    /// </summary>
    /// <param name="context">The active EF Core database context.</param>
    /// <param name="schema">The SQL schema name (e.g. <c>"loc"</c>, <c>"ops"</c>, <c>"dbo"</c>).</param>
    /// <param name="table">The table name (e.g. <c>"Cities"</c>).</param>
    /// <param name="entityType">The EF Core entity type whose properties define the table columns.</param>
    private static void CreateTable(DbContext context, string schema, string table, IEntityType entityType)
    {
        var columns = GetColumnDefinitions(entityType);
        var sb = new StringBuilder();
        sb.Append("CREATE TABLE [").Append(schema).Append("].[").Append(table).Append("] (");

        var columnDefinitions = new List<string>();
        var primaryKeyColumns = new List<string>();

        foreach (var col in columns)
        {
            if (col.ComputedSql != null)
            {
                columnDefinitions.Add(ComputedColumnSql(col));
                continue;
            }
            var colSb = new StringBuilder();
            colSb.Append("[").Append(col.Name).Append("] ");
            colSb.Append(ColumnSqlType(col));
            if (col.IsIdentity) colSb.Append(" IDENTITY(1,1)");
            // Primary-key columns are always NOT NULL, whatever the model says, because SQL Server
            // rejects nullable key columns.
            if (!col.IsNullable || col.IsPrimaryKey) colSb.Append(" NOT NULL");
            if (col.IsPrimaryKey) primaryKeyColumns.Add("[" + col.Name + "]");
            if (col.TypeAnnotation != null) colSb.Append(" DEFAULT ").Append(DefaultSqlValue(col.TypeAnnotation));
            columnDefinitions.Add(colSb.ToString());
        }

        if (primaryKeyColumns.Count > 0)
            columnDefinitions.Add("CONSTRAINT [PK_" + table + "] PRIMARY KEY (" + string.Join(", ", primaryKeyColumns) + ")");

        // Alternate keys (a relationship's HasPrincipalKey) are unique constraints, which the FK pass
        // needs on the referenced columns.
        foreach (var key in entityType.GetKeys().Where(k => !k.IsPrimaryKey()))
            columnDefinitions.Add("CONSTRAINT [" + key.GetName() + "] UNIQUE (" + string.Join(", ", key.Properties.Select(p => "[" + (p.GetColumnName() ?? p.Name) + "]")) + ")");

        sb.Append(string.Join(", ", columnDefinitions));
        sb.Append(")");

        // Example: CREATE TABLE [loc].[Cities] ([Id] INT IDENTITY(1,1) NOT NULL, [Name]
        // NVARCHAR(100) NOT NULL, CONSTRAINT [PK_Cities] PRIMARY KEY ([Id])). Foreign keys and
        // indexes are added by later passes.
        var tableSql = sb.ToString();
        ExecuteSql(context, tableSql);
    }

    /// <summary>
    /// Executes an <c>ALTER TABLE ... ADD</c> statement for a single
    /// column definition. Non-nullable columns get a default so existing rows are filled.
    /// </summary>
    /// <param name="context">The active EF Core database context.</param>
    /// <param name="schema">The SQL schema name.</param>
    /// <param name="table">The table name.</param>
    /// <param name="col">The <see cref="ColumnDefinition"/> describing the column to add.</param>
    private static void AddColumn(DbContext context, string schema, string table, ColumnDefinition col)
    {
        if (col.ComputedSql != null)
        {
            ExecuteSql(context, $"ALTER TABLE [{schema}].[{table}] ADD {ComputedColumnSql(col)};");
            return;
        }
        var sb = new StringBuilder();
        sb.Append("[").Append(col.Name).Append("] ");
        sb.Append(ColumnSqlType(col));
        if (col.IsIdentity) sb.Append(" IDENTITY(1,1)");
        // NOT NULL always comes with a DEFAULT so the ALTER succeeds on a table that already has
        // rows; those rows receive the default. The default constraint stays on the column for
        // later inserts. Nullable columns get no default, so existing rows read NULL.
        if (!col.IsNullable)
        {
            sb.Append(" NOT NULL");
            if (col.TypeAnnotation != null)
                sb.Append(" DEFAULT ").Append(DefaultSqlValue(col.TypeAnnotation));
            else
                sb.Append(" DEFAULT ").Append(DefaultValueForType(col.ClrType));
        }
        else
        {
            sb.Append(" NULL");
        }

        var sql = $"ALTER TABLE [{schema}].[{table}] ADD {sb};";
        ExecuteSql(context, sql);
    }

    /// <summary>
    /// A computed column (HasComputedColumnSql): the server fills it, EF Core never writes it. Its expression is
    /// cast to the column's type and persisted when the model stores it.
    /// Example: [WeightedDays] AS CAST(([InstallmentValue]*[InstallmentAge]) AS DECIMAL(18,2)) PERSISTED.
    /// </summary>
    private static string ComputedColumnSql(ColumnDefinition col) =>
        "[" + col.Name + "] AS CAST(" + col.ComputedSql + " AS " + ColumnSqlType(col) + ")" + (col.IsStored ? " PERSISTED" : "");

    private static void AddForeignKey(DbContext context, string schema, string table, IForeignKey fk, string fkName,
        Dictionary<string, (string SchemaName, string TableName)> dbTables)
    {
        var principalTable = fk.PrincipalEntityType.GetTableName();
        if (principalTable is null)
            return;

        // A principal without an explicit schema is found among the database's tables (the caller's map) as
        // CollectTables finds it.
        var principalSchema = fk.PrincipalEntityType.GetSchema();
        if (string.IsNullOrEmpty(principalSchema))
            principalSchema = dbTables.Values.FirstOrDefault(t => t.TableName.Equals(principalTable, StringComparison.OrdinalIgnoreCase)).SchemaName
                ?? throw new InvalidOperationException("Table '" + principalTable + "' has no schema and is not in the database");

        var columnList = string.Join(", ", fk.Properties.Select(p => "[" + (p.GetColumnName() ?? p.Name) + "]"));
        var principalColumnList = string.Join(", ", fk.PrincipalKey.Properties.Select(p => "[" + (p.GetColumnName() ?? p.Name) + "]"));
        // Only Cascade and SetNull become server actions. Restrict and the client-side behaviours
        // map to NO ACTION, since SQL Server has no RESTRICT and client behaviours are carried out
        // by EF in memory.
        var onDelete = fk.DeleteBehavior switch
        {
            DeleteBehavior.Cascade => "ON DELETE CASCADE",
            DeleteBehavior.SetNull => "ON DELETE SET NULL",
            DeleteBehavior.Restrict => "ON DELETE NO ACTION",
            DeleteBehavior.NoAction => "ON DELETE NO ACTION",
            DeleteBehavior.ClientCascade => "ON DELETE NO ACTION",
            DeleteBehavior.ClientSetNull => "ON DELETE NO ACTION",
            _ => "ON DELETE NO ACTION"
        };

        var sql = $@"ALTER TABLE [{schema}].[{table}] ADD CONSTRAINT [{fkName}] FOREIGN KEY ({columnList}) REFERENCES [{principalSchema}].[{principalTable}] ({principalColumnList}) {onDelete};";

        ExecuteSql(context, sql);
    }

    private static void AddIndex(DbContext context, string schema, string table, IIndex index, string indexName)
    {
        var columnList = string.Join(", ", index.Properties.Select(p => "[" + (p.GetColumnName() ?? p.Name) + "]"));
        var unique = index.IsUnique ? "UNIQUE " : "";

        // The column list, the uniqueness flag and the filter are taken from the model.
        var sql = $@"CREATE {unique}INDEX [{indexName}] ON [{schema}].[{table}] ({columnList})" + (index.GetFilter() is { } filter ? " WHERE " + filter : "");

        ExecuteSql(context, sql);
    }

    /// <summary>
    /// Executes a SQL statement with an extended command timeout (120 seconds)
    /// to accommodate large table creations, data migrations, or index builds.
    /// The original timeout is restored after execution completes.
    /// </summary>
    /// <param name="context">The active EF Core database context.</param>
    /// <param name="sql">The SQL statement (or batch) to execute.</param>
    private static void ExecuteSql(DbContext context, string sql)
    {
        var originalTimeout = context.Database.GetCommandTimeout();
        try
        {
            // 120 seconds allows for long index builds and seed scripts. The finally block
            // restores the previous timeout even when the statement throws; a null previous value
            // restores the provider default.
            context.Database.SetCommandTimeout(120);
            // ExecuteSqlRaw reads {0}-style placeholders, so braces in the text are doubled to stay literal.
            context.Database.ExecuteSqlRaw(sql.Replace("{", "{{").Replace("}", "}}"));
        }
        finally
        {
            context.Database.SetCommandTimeout(originalTimeout);
        }
    }

    /// <summary>
    /// Maps a <see cref="ColumnDefinition"/> to its SQL Server type string,
    /// respecting max lengths and Unicode flags.
    /// Returned values include any size parameters needed for reliable DDL generation:
    /// e.g. <c>NVARCHAR(100)</c>, <c>INT</c>, <c>BIT</c>. Treats unknown .NET types
    /// as <c>NVARCHAR(MAX)</c> to avoid truncation or rejection.
    /// </summary>
    /// <param name="col">The <see cref="ColumnDefinition"/> whose CLR type to translate.</param>
    /// <returns>The SQL Server type string for use in DDL statements.</returns>
    private static string ColumnSqlType(ColumnDefinition col)
    {
        var safeType = Nullable.GetUnderlyingType(col.ClrType) ?? col.ClrType;
        // An enum is stored as its underlying integer, as EF Core maps it by default.
        if (safeType.IsEnum) safeType = Enum.GetUnderlyingType(safeType);

        if (safeType == typeof(int)) return "INT";
        if (safeType == typeof(long)) return "BIGINT";
        if (safeType == typeof(short)) return "SMALLINT";
        if (safeType == typeof(byte)) return "TINYINT";
        if (safeType == typeof(bool)) return "BIT";
        if (safeType == typeof(double)) return "FLOAT";
        if (safeType == typeof(float)) return "REAL";
        // The model's precision is not consulted. For example, 12.345 is rounded by the server to
        // 12.35.
        if (safeType == typeof(decimal)) return "DECIMAL(18,2)";
        if (safeType == typeof(DateTime)) return "DATETIME2";
        if (safeType == typeof(DateTimeOffset)) return "DATETIMEOFFSET";
        if (safeType == typeof(TimeSpan)) return "TIME";
        if (safeType == typeof(Guid)) return "UNIQUEIDENTIFIER";
        if (safeType == typeof(byte[])) return "VARBINARY(MAX)";
        if (safeType == typeof(string))
        {
            // A max length of zero or less, or none at all, gives the MAX variant.
            if (col.MaxLength.HasValue && col.MaxLength.Value > 0)
                return col.IsUnicode ? $"NVARCHAR({col.MaxLength.Value})" : $"VARCHAR({col.MaxLength.Value})";
            return col.IsUnicode ? "NVARCHAR(MAX)" : "VARCHAR(MAX)";
        }

        // Any type not listed above is created as NVARCHAR(MAX).
        return "NVARCHAR(MAX)";
    }

    /// <summary>
    /// Generates a SQL-safe literal representation of an object's value,
    /// used for DDL default values. Handles strings with proper quoting and
    /// escaping, booleans as 0/1, DateTime as the current date, Guid as a
    /// quoted literal, and falls back to <c>InvariantCulture</c> for other CLR types.
    /// </summary>
    /// <param name="value">The object whose value should be converted to a SQL literal.</param>
    /// <returns>
    /// A SQL literal string (e.g. <c>'text'</c>, <c>1</c>, <c>NULL</c>)
    /// suitable for embedding directly in DDL.
    /// </returns>
    private static string DefaultSqlValue(object? value)
    {
        // DateTime values become GETDATE(), the server's local time, whatever the value was.
        // DefaultValueForType uses UTC instead. Other values are formatted with the invariant
        // culture, so 1.5 is written as 1.5, never 1,5.
        return value switch
        {
            RawSqlDefault r => r.Sql,
            string s => "N'" + s.Replace("'", "''") + "'",
            bool b => b ? "1" : "0",
            DateTime => "GETDATE()",
            Guid g => "'" + g + "'",
            Enum e => Convert.ToString(Convert.ChangeType(e, e.GetTypeCode(), CultureInfo.InvariantCulture), CultureInfo.InvariantCulture)!,
            null => "NULL",
            _ => Convert.ToString(value, CultureInfo.InvariantCulture)!
        };
    }

    /// <summary>
    /// Returns the default SQL literal used to fill existing rows when a
    /// non-nullable column without an explicit default is added.
    /// </summary>
    /// <param name="clrType">The .NET type (strips <c>?</c> nullability wrapper before mapping).</param>
    /// <returns>A SQL literal suitable for a <c>DEFAULT</c> clause.</returns>
    private static string DefaultValueForType(Type clrType)
    {
        var safeType = Nullable.GetUnderlyingType(clrType) ?? clrType;

        // Fills existing rows when a NOT NULL column is added. 0x is an empty binary value. Any
        // type not listed gets 0.
        if (safeType == typeof(string)) return "N''";
        if (safeType == typeof(Guid)) return "'00000000-0000-0000-0000-000000000000'";
        if (safeType == typeof(DateTime)) return "SYSUTCDATETIME()";
        if (safeType == typeof(byte[])) return "0x";
        return "0";
    }

    private static bool IsAlreadyExistsException(Exception ex)
    {
        // These error numbers are the ones treated as "object already exists" by the catch filters
        // above.
        return ex is SqlException sqlEx && (sqlEx.Number == 2705 || sqlEx.Number == 2714 || sqlEx.Number == 1750);
    }

    /// <summary>
    /// Performs a dependency-aware topological sort of table entries so that
    /// parent tables (referenced by foreign keys of child tables) are created
    /// before their dependents, preventing FK violations during creation.
    /// </summary>
    /// <param name="tables">The collected table metadata keyed by <c>{schema}.{table}</c>.</param>
    /// <returns>
    /// An ordered list of table entries where FK parent tables always
    /// appear before FK child tables.
    /// </returns>
    private static List<KeyValuePair<string, (string Schema, string Table, IEntityType EntityType)>> SortTableByDependency(
        Dictionary<string, (string Schema, string Table, IEntityType EntityType)> tables)
    {
        var result = new List<KeyValuePair<string, (string Schema, string Table, IEntityType EntityType)>>();
        var visited = new HashSet<string>();
        var inStack = new HashSet<string>();

        foreach (var kvp in tables)
        {
            VisitTable(kvp.Key, kvp.Value);
        }

        return result;

        void VisitTable(string key, (string Schema, string Table, IEntityType EntityType) tableData)
        {
            // The in-stack check breaks foreign-key cycles, so each table is emitted exactly once
            // even when tables reference each other.
            if (visited.Contains(key) || inStack.Contains(key))
                return;

            inStack.Add(key);

            foreach (var fk in tableData.EntityType.GetForeignKeys())
            {
                if (fk.PrincipalEntityType.IsOwned())
                    continue;

                var principalTable = fk.PrincipalEntityType.GetTableName();
                // A principal without a model schema is looked up under the dependent's schema.
                // Principals outside the collected tables are ignored.
                var principalSchema = fk.PrincipalEntityType.GetSchema() ?? tableData.Schema;
                if (principalTable == null)
                    continue;

                var principalKey = principalSchema + "." + principalTable;
                if (tables.TryGetValue(principalKey, out var principalData))
                    VisitTable(principalKey, principalData);
            }

            inStack.Remove(key);
            visited.Add(key);
            // Added after all of its principals, so parents come before children in the result.
            result.Add(new KeyValuePair<string, (string Schema, string Table, IEntityType EntityType)>(key, tableData));
        }
    }

    /// <summary>
    /// One model property, holding what CreateTable and AddColumn need to emit column DDL.
    /// </summary>
    /// <summary>A default given as SQL text (HasDefaultValueSql), written as is.</summary>
    private sealed class RawSqlDefault
    {
        public RawSqlDefault(string sql) => Sql = sql;
        public string Sql { get; }
    }

    private class ColumnDefinition
    {
        public string Name { get; set; } = "";
        public Type ClrType { get; set; } = typeof(string);
        public int? MaxLength { get; set; }
        public bool IsUnicode { get; set; } = true;
        public bool IsNullable { get; set; }
        public bool IsPrimaryKey { get; set; }
        public bool IsCompositeKey { get; set; }
        public bool IsIdentity { get; set; }
        public object? TypeAnnotation { get; set; }
        public string? ComputedSql { get; set; }
        public bool IsStored { get; set; }
    }
}
