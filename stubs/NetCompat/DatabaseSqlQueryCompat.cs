// Compatibility stand-in for EF Core 7+/8+ Database.SqlQuery<T>(FormattableString) and
// Database.SqlQueryRaw<T>(sql, parameters), which EF Core 3.1 lacks: runs the SQL in the context's
// connection (and transaction) and gives the rows as a query the EF Core async operators
// (ToListAsync, FirstOrDefaultAsync, ...) accept. A scalar T is read from the first column; a class T
// gets its properties from the columns of the same name. Values are passed as parameters
// ({0}, {1} ... become @p0, @p1 ..., as with ExecuteSqlRaw).
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Query.Internal;
using Microsoft.EntityFrameworkCore.Storage;

namespace Microsoft.EntityFrameworkCore;

public static class DatabaseSqlQueryCompatExtensions
{
    public static IQueryable<TResult> SqlQuery<TResult>(this DatabaseFacade databaseFacade, FormattableString sql)
    {
        var args = sql.GetArguments();
        var names = Enumerable.Range(0, args.Length).Select(i => (object)("@p" + i)).ToArray();
        return new SqlQueryable<TResult>(databaseFacade, string.Format(CultureInfo.InvariantCulture, sql.Format, names), args);
    }

    public static IQueryable<TResult> SqlQueryRaw<TResult>(this DatabaseFacade databaseFacade, string sql, params object[] parameters)
    {
        var names = Enumerable.Range(0, parameters.Length).Select(i => parameters[i] is DbParameter p ? (object)p.ParameterName : "@p" + i).ToArray();
        return new SqlQueryable<TResult>(databaseFacade, parameters.Length == 0 ? sql : string.Format(CultureInfo.InvariantCulture, sql, names), parameters);
    }

    private sealed class SqlQueryable<T> : IQueryable<T>, IAsyncEnumerable<T>, IAsyncQueryProvider
    {
        private readonly DatabaseFacade _database;
        private readonly string _sql;
        private readonly object[] _args;
        /// <summary>
        /// The rows are read once on first use and kept, so enumerating or composing the same query
        /// again reuses them, whereas EF Core sends the SQL to the database again on each
        /// enumeration.
        /// </summary>
        private List<T> _rows;

        public SqlQueryable(DatabaseFacade database, string sql, object[] args)
        {
            _database = database;
            _sql = sql;
            _args = args;
            Expression = Expression.Constant(this);
        }

        public Type ElementType => typeof(T);
        public Expression Expression { get; }
        public IQueryProvider Provider => this;

        private List<T> Rows() => _rows ??= Run();

        private List<T> Run()
        {
            var connection = _database.GetDbConnection();
            bool opened = false;
            if (connection.State != ConnectionState.Open) { connection.Open(); opened = true; }
            try
            {
                using var command = connection.CreateCommand();
                command.CommandText = _sql;
                var transaction = _database.CurrentTransaction?.GetDbTransaction();
                if (transaction != null) command.Transaction = transaction;
                var timeout = _database.GetCommandTimeout();
                if (timeout.HasValue) command.CommandTimeout = timeout.Value;
                for (int i = 0; i < _args.Length; i++)
                {
                    if (_args[i] is DbParameter dbParameter) { command.Parameters.Add(dbParameter); continue; }
                    var p = command.CreateParameter();
                    p.ParameterName = "@p" + i;
                    p.Value = _args[i] ?? DBNull.Value;
                    command.Parameters.Add(p);
                }
                using var reader = command.ExecuteReader();
                var rows = new List<T>();
                var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                bool scalar = target.IsPrimitive || target.IsEnum || target == typeof(string) || target == typeof(decimal) || target == typeof(DateTime)
                              || target == typeof(DateTimeOffset) || target == typeof(TimeSpan) || target == typeof(Guid) || target == typeof(byte[]);
                Dictionary<int, PropertyInfo> map = null;
                if (!scalar)
                {
                    map = new Dictionary<int, PropertyInfo>();
                    for (int c = 0; c < reader.FieldCount; c++)
                    {
                        var prop = typeof(T).GetProperty(reader.GetName(c), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase);
                        if (prop != null && prop.CanWrite) map[c] = prop;
                    }
                }
                while (reader.Read())
                {
                    if (scalar)
                    {
                        rows.Add((T)Convert(reader.GetValue(0), typeof(T)));
                        continue;
                    }
                    var item = (T)Activator.CreateInstance(typeof(T), nonPublic: true);
                    foreach (var kv in map) kv.Value.SetValue(item, Convert(reader.GetValue(kv.Key), kv.Value.PropertyType));
                    rows.Add(item);
                }
                return rows;
            }
            finally
            {
                if (opened) connection.Close();
            }
        }

        private static object Convert(object value, Type type)
        {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || value is DBNull)
            {
                if (type.IsValueType && Nullable.GetUnderlyingType(type) == null)
                    throw new InvalidOperationException("The SQL query returned NULL for a non-nullable " + type.Name + ".");
                return null;
            }
            if (target.IsInstanceOfType(value)) return value;
            if (target.IsEnum) return Enum.ToObject(target, value);
            if (target == typeof(Guid)) return Guid.Parse(value.ToString());
            if (target == typeof(DateTime) && value is DateTimeOffset dto) return dto.DateTime;
            return System.Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        public IEnumerator<T> GetEnumerator() => Rows().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// The SQL runs synchronously inside this call and cancellationToken is ignored, whereas EF
        /// Core reads the rows asynchronously and honours the token.
        /// </summary>
        public IAsyncEnumerator<T> GetAsyncEnumerator(CancellationToken cancellationToken = default) => new AsyncEnumerator(Rows().GetEnumerator());

        private sealed class AsyncEnumerator : IAsyncEnumerator<T>
        {
            private readonly IEnumerator<T> _inner;
            public AsyncEnumerator(IEnumerator<T> inner) { _inner = inner; }
            public T Current => _inner.Current;
            public ValueTask<bool> MoveNextAsync() => new ValueTask<bool>(_inner.MoveNext());
            public ValueTask DisposeAsync() { _inner.Dispose(); return default; }
        }

        // Operators composed on the rows (Where, FirstOrDefault, Sum, ...) run over the rows read.
        private Expression OverRows(Expression expression)
            => new RootReplacer(Expression, System.Linq.Queryable.AsQueryable(Rows()).Expression).Visit(expression);

        /// <summary>
        /// Composed operators (Where, OrderBy, Count, ...) run in memory over every row read,
        /// whereas EF Core wraps the SQL as a subquery and translates them into SQL run by the
        /// database.
        /// </summary>
        public IQueryable CreateQuery(Expression expression) => System.Linq.Queryable.AsQueryable(Rows()).Provider.CreateQuery(OverRows(expression));
        public IQueryable<TElement> CreateQuery<TElement>(Expression expression) => System.Linq.Queryable.AsQueryable(Rows()).Provider.CreateQuery<TElement>(OverRows(expression));
        public object Execute(Expression expression) => System.Linq.Queryable.AsQueryable(Rows()).Provider.Execute(OverRows(expression));
        public TResult Execute<TResult>(Expression expression) => System.Linq.Queryable.AsQueryable(Rows()).Provider.Execute<TResult>(OverRows(expression));

        /// <summary>
        /// cancellationToken is ignored here as well; the result comes back as an already completed
        /// task.
        /// </summary>
        public TResult ExecuteAsync<TResult>(Expression expression, CancellationToken cancellationToken = default)
        {
            // TResult is Task<X>: the operator is run over the rows, its result handed back completed.
            var resultType = typeof(TResult).GetGenericArguments()[0];
            var value = typeof(IQueryProvider).GetMethods().First(m => m.Name == nameof(IQueryProvider.Execute) && m.IsGenericMethod)
                .MakeGenericMethod(resultType).Invoke(this, new object[] { expression });
            return (TResult)typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(resultType).Invoke(null, new[] { value });
        }

        private sealed class RootReplacer : ExpressionVisitor
        {
            private readonly Expression _from, _to;
            public RootReplacer(Expression from, Expression to) { _from = from; _to = to; }
            public override Expression Visit(Expression node) => node == _from ? _to : base.Visit(node);
            protected override Expression VisitConstant(ConstantExpression node) => node.Value is SqlQueryable<T> ? _to : base.VisitConstant(node);
        }
    }
}
