using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Utilities.Data;

/// <summary>Queries by a SQL condition on the table an entity is mapped to.</summary>
public static class DbContextQueryExtensions
{
    /// <summary>
    /// First row of the entity's table that meets <paramref name="whereClause"/> (SQL condition on the
    /// table's columns, e.g. "Type = 1"), or null.
    /// </summary>
    public static Task<T?> GetFirstRecordAsync<T>(this DbContext context, string whereClause) where T : class
    {
        var entityType = context.Model.FindEntityType(typeof(T))
                         ?? throw new InvalidOperationException(typeof(T).Name + " is not part of the model.");
        var schema = entityType.GetSchema();
        var table = entityType.GetTableName();
        var from = string.IsNullOrEmpty(schema) ? $"[{table}]" : $"[{schema}].[{table}]";
        var sql = $"SELECT * FROM {from} WHERE {whereClause}";
        return context.Set<T>().FromSqlRaw(sql).AsNoTracking().FirstOrDefaultAsync()!;
    }
}
