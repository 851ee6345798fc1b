using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Utilities.Data;

/// <summary>Outcome of one schema run (Synchronize / ApplyPendingSeeds).</summary>
internal sealed class SyncResult
{
    public int TargetVersion { get; set; }
    public int SchemaVersion { get; set; }
    public bool SchemaAlreadyVersioned { get; set; }
    public bool IsSuccess { get; set; }
    public string? ErrorMessage { get; set; }
    public long Duration { get; set; }
    public List<string> CreatedTables { get; } = new();
    public List<string> AddedColumns { get; } = new();
    public List<string> CreatedForeignKeys { get; } = new();
    public List<string> CreatedIndexes { get; } = new();
    public List<string> Errors { get; } = new();
    public List<string> AppliedSeedFiles { get; } = new();
    public List<string> SeedErrors { get; } = new();
}

/// <summary>What the login window reports after creating or synchronizing the schema.</summary>
internal sealed class SchemaSyncResult
{
    public bool Success { get; set; }
    public string? ErrorMessage { get; set; }
    public List<string> TablesCreated { get; } = new();
    public List<string> ColumnsAdded { get; } = new();
    public List<string> IndexesCreated { get; } = new();
    public List<string> ConstraintsCreated { get; } = new();
    /// <summary>Foreign keys that could not be created (existing data breaks them); they do not fail the run.</summary>
    public List<string> ForeignKeysSkipped { get; } = new();
    public List<string> RowsSeeded { get; } = new();
    public bool HasChanges => TablesCreated.Count + ColumnsAdded.Count + IndexesCreated.Count + ConstraintsCreated.Count + RowsSeeded.Count > 0;
}

internal static partial class SchemaSynchronizer
{
    private const string ForeignKeyErrorSuffix = " (FK)";

    /// <summary>
    /// Builds the schema of an empty database: creates the ops schema (which holds the version table),
    /// then creates every table, column, key and index of the model.
    /// </summary>
    public static SchemaSyncResult CreateSchema(DbContext context)
    {
        var conn = context.Database.GetDbConnection();
        if (conn.State != System.Data.ConnectionState.Open)
            conn.Open();
        EnsureSchemaExists(context, SchemaVersionSchema);
        return ToSchemaSyncResult(Synchronize(context), null);
    }

    /// <summary>
    /// Brings an existing database up to the model (skipped when the current schema version is already
    /// recorded) and applies the pending seed scripts.
    /// </summary>
    public static SchemaSyncResult SyncIfNeeded(DbContext context)
    {
        var conn = context.Database.GetDbConnection();
        if (conn.State != System.Data.ConnectionState.Open)
            conn.Open();
        EnsureSchemaExists(context, SchemaVersionSchema);
        var schema = Synchronize(context);
        var seeds = ApplyPendingSeeds(context);
        return ToSchemaSyncResult(schema, seeds);
    }

    private static SchemaSyncResult ToSchemaSyncResult(SyncResult schema, SyncResult? seeds)
    {
        var result = new SchemaSyncResult();
        result.TablesCreated.AddRange(schema.CreatedTables);
        result.ColumnsAdded.AddRange(schema.AddedColumns);
        result.IndexesCreated.AddRange(schema.CreatedIndexes);
        result.ConstraintsCreated.AddRange(schema.CreatedForeignKeys);
        result.ForeignKeysSkipped.AddRange(schema.Errors.Where(e => e.EndsWith(ForeignKeyErrorSuffix, StringComparison.Ordinal)));
        var otherErrors = schema.Errors.Where(e => !e.EndsWith(ForeignKeyErrorSuffix, StringComparison.Ordinal)).ToList();
        if (seeds != null)
        {
            result.RowsSeeded.AddRange(seeds.AppliedSeedFiles);
            otherErrors.AddRange(seeds.SeedErrors);
        }

        result.Success = schema.ErrorMessage == null && seeds?.ErrorMessage == null && otherErrors.Count == 0;
        result.ErrorMessage = schema.ErrorMessage ?? seeds?.ErrorMessage ?? (otherErrors.Count > 0 ? string.Join(", ", otherErrors) : null);
        return result;
    }
}
