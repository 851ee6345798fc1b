// Compatibility stand-in for EF Core 7+ ExecuteDelete/ExecuteDeleteAsync, which EF Core 3.1 lacks: deletes
// the rows the query selects in the database at once, without loading them into the change tracker and
// without saving other pending changes, and returns the number of rows deleted. The keys of the selected
// rows are read with the query itself; the rows are then deleted by key in the context's connection and
// transaction.
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Query;
using Microsoft.EntityFrameworkCore.Query.Internal;

namespace Microsoft.EntityFrameworkCore;

public static class ExecuteDeleteCompatExtensions
{
    public static int ExecuteDelete<TSource>(this IQueryable<TSource> source)
    {
        var context = ContextOf(source);
        var entityType = context.Model.FindEntityType(typeof(TSource))
            ?? throw new InvalidOperationException("ExecuteDelete: " + typeof(TSource).Name + " is not an entity type of the context.");
        var key = entityType.FindPrimaryKey() ?? throw new InvalidOperationException("ExecuteDelete: " + typeof(TSource).Name + " has no key.");
        // Unlike EF Core 7's single translated DELETE, this first reads the selected rows' keys,
        // then deletes by key.
        var keys = ReadKeys(source, key);
        if (keys.Count == 0) return 0;

        var table = "[" + (entityType.GetSchema() ?? "dbo") + "].[" + entityType.GetTableName() + "]";
        var columns = key.Properties.Select(p => "[" + p.GetColumnName() + "]").ToList();
        int deleted = 0;
        // Each statement matches at most 1000 / key-column count rows (500 for a two-column key),
        // so large selections take several statements.
        int perStatement = Math.Max(1, 1000 / columns.Count);
        for (int start = 0; start < keys.Count; start += perStatement)
        {
            var batch = keys.Skip(start).Take(perStatement).ToList();
            var args = new List<object>();
            var conditions = new List<string>();
            foreach (var row in batch)
            {
                var parts = new List<string>();
                for (int c = 0; c < columns.Count; c++)
                {
                    parts.Add(columns[c] + " = {" + args.Count + "}");
                    args.Add(row[c]);
                }
                conditions.Add("(" + string.Join(" AND ", parts) + ")");
            }
            deleted += context.Database.ExecuteSqlRaw("DELETE FROM " + table + " WHERE " + string.Join(" OR ", conditions), args);
        }
        return deleted;
    }

    /// <summary>
    /// Unlike EF Core 7, which runs asynchronously and watches the token throughout, this checks
    /// the token once, deletes synchronously and returns an already completed task.
    /// </summary>
    public static Task<int> ExecuteDeleteAsync<TSource>(this IQueryable<TSource> source, CancellationToken cancellationToken = default)
    {
        cancellationToken.ThrowIfCancellationRequested();
        return Task.FromResult(ExecuteDelete(source));
    }

    private static List<object[]> ReadKeys<TSource>(IQueryable<TSource> source, IKey key)
    {
        var row = Expression.Parameter(typeof(TSource), "row");
        var values = key.Properties.Select(p => (Expression)Expression.Convert(
            Expression.Call(typeof(EF).GetMethod(nameof(EF.Property)).MakeGenericMethod(p.ClrType), row, Expression.Constant(p.Name)),
            typeof(object)));
        var selector = Expression.Lambda<Func<TSource, object[]>>(Expression.NewArrayInit(typeof(object), values), row);
        return source.Select(selector).ToList();
    }

    /// <summary>The DbContext whose query provider runs the query (EF Core 3.1 keeps it in the query compiler).</summary>
    internal static DbContext ContextOf(IQueryable source)
    {
        object compiler = FieldOfType(source.Provider, typeof(IQueryCompiler));
        object contextFactory = FieldOfType(compiler, typeof(IQueryContextFactory));
        var dependencies = (QueryContextDependencies)FieldOfType(contextFactory, typeof(QueryContextDependencies));
        return dependencies.CurrentContext.Context;
    }

    private static object FieldOfType(object target, Type type)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                if (type.IsAssignableFrom(f.FieldType)) return f.GetValue(target);
            foreach (var p in t.GetProperties(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                if (type.IsAssignableFrom(p.PropertyType) && p.GetIndexParameters().Length == 0) return p.GetValue(target);
        }
        throw new InvalidOperationException("ExecuteDelete: the query does not come from a DbContext.");
    }
}
