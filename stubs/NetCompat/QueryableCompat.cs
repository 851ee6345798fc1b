// Compatibility stand-in for EF Core 5+ query members that EF Core 3.1 lacks: AsSplitQuery (3.1 always
// loads a query's collections in its one query, so the results are the same) and ToQueryString (the SQL
// EF Core 3.1 generates for the query, without running it).
using System.Reflection;
using Microsoft.EntityFrameworkCore.Query;
using Microsoft.EntityFrameworkCore.Query.SqlExpressions;

namespace Microsoft.EntityFrameworkCore;

public static class QueryableCompatExtensions
{
    public static IQueryable<TEntity> AsSplitQuery<TEntity>(this IQueryable<TEntity> source) where TEntity : class => source;

    public static string ToQueryString(this IQueryable source)
    {
        // EF Core 3.1 builds the command when the query is first enumerated; the enumerator holds the
        // select expression and the SQL generator, so the text is produced without touching the database.
        var execute = typeof(IQueryProvider).GetMethods().First(m => m.Name == nameof(IQueryProvider.Execute) && m.IsGenericMethod)
            .MakeGenericMethod(typeof(IEnumerable<>).MakeGenericType(source.ElementType));
        var enumerable = (System.Collections.IEnumerable)execute.Invoke(source.Provider, new object[] { source.Expression });
        var enumerator = enumerable.GetEnumerator();
        var cache = Field(enumerator, "_relationalCommandCache");
        var select = (SelectExpression)Field(cache, "_selectExpression");
        var factory = (IQuerySqlGeneratorFactory)Field(cache, "_querySqlGeneratorFactory");
        var command = factory.Create().GetCommand(select);
        return command.CommandText;
    }

    private static object Field(object target, string name)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (f != null) return f.GetValue(target);
        }
        throw new InvalidOperationException("ToQueryString: the query has no " + name + ".");
    }
}
