// Stand-in for the SQL Server EF Core provider's behaviour on top of Npgsql's provider:
// - Database.GetDbConnection() and the raw SQL the program sends through Database.ExecuteSqlRaw take
//   SQL Server statements (a SqlConnection view of EF Core's connection, see FacadeConnection);
// - database errors of EF Core's commands arrive as SqlException (SaveChanges' DbUpdateException
//   carries one with the SQL Server error number);
// - the model's SQL Server column types, defaults, computed columns and index filters create on
//   PostgreSQL (SqlServerStandInMigrationsSqlGenerator);
// - a database gets SQL Server's built-in objects when EF Core first opens it.
using System.Collections.Concurrent;
using System.Data.Common;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Npgsql;
using Npgsql.EntityFrameworkCore.PostgreSQL.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Migrations.Operations;
#if NETFRAMEWORK
using Npgsql.EntityFrameworkCore.PostgreSQL.Infrastructure.Internal;
using FacadeDependencies = Microsoft.EntityFrameworkCore.Internal.IDatabaseFacadeDependencies;
using RelationalFacadeDependencies = Microsoft.EntityFrameworkCore.Internal.RelationalDatabaseFacadeDependencies;
#else
using Npgsql.EntityFrameworkCore.PostgreSQL.Infrastructure.Internal;
using FacadeDependencies = Microsoft.EntityFrameworkCore.Storage.IDatabaseFacadeDependencies;
using RelationalFacadeDependencies = Microsoft.EntityFrameworkCore.Storage.Internal.RelationalDatabaseFacadeDependencies;
#endif

namespace Microsoft.EntityFrameworkCore.SqlServerStandIn;

/// <summary>Registers the services below in EF Core's internal service provider, after Npgsql's own.</summary>
internal sealed class SqlServerStandInOptionsExtension : IDbContextOptionsExtension
{
    private DbContextOptionsExtensionInfo _info;

    public DbContextOptionsExtensionInfo Info => _info ??= new ExtensionInfo(this);

    public void ApplyServices(IServiceCollection services)
    {
        var facade = services.FirstOrDefault(d => d.ServiceType == typeof(FacadeDependencies));
        services.Replace(ServiceDescriptor.Describe(typeof(FacadeDependencies), sp =>
        {
            // EF Core's own facade dependencies, given the SQL Server view of the connection.
            var proxy = FacadeConnection.Create(sp.GetRequiredService<IRelationalConnection>());
            var ctor = typeof(RelationalFacadeDependencies).GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            var args = ctor.GetParameters().Select(p => p.ParameterType == typeof(IRelationalConnection) ? proxy : sp.GetRequiredService(p.ParameterType)).ToArray();
            return ctor.Invoke(args);
        }, facade?.Lifetime ?? ServiceLifetime.Scoped));

        var builderFactory = services.FirstOrDefault(d => d.ServiceType == typeof(IRelationalCommandBuilderFactory));
        services.Replace(ServiceDescriptor.Describe(typeof(IRelationalCommandBuilderFactory), typeof(SqlServerStandInCommandBuilderFactory), builderFactory?.Lifetime ?? ServiceLifetime.Singleton));

#if !NETFRAMEWORK
        var queryGenerator = services.FirstOrDefault(d => d.ServiceType == typeof(Microsoft.EntityFrameworkCore.Query.IQuerySqlGeneratorFactory));
        services.Replace(ServiceDescriptor.Describe(typeof(Microsoft.EntityFrameworkCore.Query.IQuerySqlGeneratorFactory), typeof(SqlServerStandInQuerySqlGeneratorFactory), queryGenerator?.Lifetime ?? ServiceLifetime.Singleton));
#endif

        var generator = services.FirstOrDefault(d => d.ServiceType == typeof(IMigrationsSqlGenerator));
        services.Replace(ServiceDescriptor.Describe(typeof(IMigrationsSqlGenerator), typeof(SqlServerStandInMigrationsSqlGenerator), generator?.Lifetime ?? ServiceLifetime.Scoped));
    }

    public void Validate(IDbContextOptions options) { }

    private sealed class ExtensionInfo : DbContextOptionsExtensionInfo
    {
        public ExtensionInfo(IDbContextOptionsExtension extension) : base(extension) { }
        public override bool IsDatabaseProvider => false;
        public override string LogFragment => "SqlServerStandIn ";
#if NETFRAMEWORK
        public override long GetServiceProviderHashCode() => 0x5157;
#else
        public override int GetServiceProviderHashCode() => 0x5157;
        public override bool ShouldUseSameServiceProvider(DbContextOptionsExtensionInfo other) => other is ExtensionInfo;
#endif
        public override void PopulateDebugInfo(IDictionary<string, string> debugInfo) => debugInfo["SqlServerStandIn"] = "1";
    }
}

/// <summary>
/// EF Core's connection as the program's Database.GetDbConnection() and ExecuteSqlRaw see it: the same
/// PostgreSQL connection, viewed as a SqlConnection whose commands are SQL Server statements.
/// </summary>
public class FacadeConnection : DispatchProxy
{
    private IRelationalConnection _target;
    private DbConnection _inner;
    private SqlConnection _view;

    internal static IRelationalConnection Create(IRelationalConnection target)
    {
        var proxy = Create<IRelationalConnection, FacadeConnection>();
        ((FacadeConnection)(object)proxy)._target = target;
        return proxy;
    }

    protected override object Invoke(MethodInfo targetMethod, object[] args)
    {
        if (targetMethod.Name == "get_DbConnection")
        {
            var inner = _target.DbConnection;
            if (inner is NpgsqlConnection npgsql)
            {
                if (!ReferenceEquals(inner, _inner) || _view == null)
                {
                    _inner = inner;
                    _view = new SqlConnection(npgsql, _target.ConnectionString ?? npgsql.ConnectionString);
                }
                return _view;
            }
            return inner;
        }
        try
        {
            return targetMethod.Invoke(_target, args);
        }
        catch (TargetInvocationException ex) when (ex.InnerException != null)
        {
            ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            throw;
        }
    }
}

/// <summary>Opens each database with SQL Server's built-in objects in place (once per process and database).</summary>
internal sealed class SqlServerStandInConnectionInterceptor : DbConnectionInterceptor
{
    public static readonly SqlServerStandInConnectionInterceptor Instance = new();

    public override void ConnectionOpened(DbConnection connection, ConnectionEndEventData eventData)
        => Ensure(connection, eventData);

    public override Task ConnectionOpenedAsync(DbConnection connection, ConnectionEndEventData eventData, CancellationToken cancellationToken = default)
    {
        Ensure(connection, eventData);
        return Task.CompletedTask;
    }

    private static void Ensure(DbConnection connection, ConnectionEndEventData eventData)
    {
        var cs = eventData.Context?.Database.GetService<IRelationalConnection>()?.ConnectionString ?? connection.ConnectionString;
        ServerObjects.Ensure(cs);
    }
}

internal sealed class SqlServerStandInCommandBuilderFactory : RelationalCommandBuilderFactory
{
    public SqlServerStandInCommandBuilderFactory(RelationalCommandBuilderDependencies dependencies) : base(dependencies) { }

    public override IRelationalCommandBuilder Create() => new SqlServerStandInCommandBuilder(Dependencies);
}

internal sealed class SqlServerStandInCommandBuilder : RelationalCommandBuilder
{
    public SqlServerStandInCommandBuilder(RelationalCommandBuilderDependencies dependencies) : base(dependencies) { }

    public override IRelationalCommand Build()
    {
        var built = (RelationalCommand)base.Build();
#if NETFRAMEWORK
        return new SqlServerStandInRelationalCommand(Dependencies, built.CommandText, built.Parameters);
#else
        return new SqlServerStandInRelationalCommand(Dependencies, built.CommandText, built.LogCommandText, built.Parameters);
#endif
    }
}

/// <summary>
/// EF Core's command whose database errors arrive as SqlException, as with SQL Server. A command stopped
/// by its cancellation token ends in OperationCanceledException, as with the newer providers the program
/// was written for (Npgsql 4.1 reports it as a database error, 57014).
/// </summary>
internal sealed class SqlServerStandInRelationalCommand : RelationalCommand
{
#if NETFRAMEWORK
    public SqlServerStandInRelationalCommand(RelationalCommandBuilderDependencies dependencies, string commandText, IReadOnlyList<IRelationalParameter> parameters)
        : base(dependencies, commandText, parameters) { }
#else
    public SqlServerStandInRelationalCommand(RelationalCommandBuilderDependencies dependencies, string commandText, string logCommandText, IReadOnlyList<IRelationalParameter> parameters)
        : base(dependencies, commandText, logCommandText, parameters) { }
#endif

    private static Exception Convert(Exception ex, CancellationToken cancellationToken = default)
        => ex is PostgresException { SqlState: "57014" } && cancellationToken.IsCancellationRequested ? new OperationCanceledException(ex.Message, ex, cancellationToken)
            : ex is NpgsqlException ? SqlException.From(ex) : null;

    public override int ExecuteNonQuery(RelationalCommandParameterObject parameterObject)
    {
        try { return base.ExecuteNonQuery(parameterObject); }
        catch (Exception ex) when (Convert(ex) is { } sx) { throw sx; }
    }

    public override async Task<int> ExecuteNonQueryAsync(RelationalCommandParameterObject parameterObject, CancellationToken cancellationToken = default)
    {
        try { return await base.ExecuteNonQueryAsync(parameterObject, cancellationToken).ConfigureAwait(false); }
        catch (Exception ex) when (Convert(ex, cancellationToken) is { } sx) { throw sx; }
    }

    public override object ExecuteScalar(RelationalCommandParameterObject parameterObject)
    {
        try { return base.ExecuteScalar(parameterObject); }
        catch (Exception ex) when (Convert(ex) is { } sx) { throw sx; }
    }

    public override async Task<object> ExecuteScalarAsync(RelationalCommandParameterObject parameterObject, CancellationToken cancellationToken = default)
    {
        try { return await base.ExecuteScalarAsync(parameterObject, cancellationToken).ConfigureAwait(false); }
        catch (Exception ex) when (Convert(ex, cancellationToken) is { } sx) { throw sx; }
    }

    public override RelationalDataReader ExecuteReader(RelationalCommandParameterObject parameterObject)
    {
        try { return base.ExecuteReader(parameterObject); }
        catch (Exception ex) when (Convert(ex) is { } sx) { throw sx; }
    }

    public override async Task<RelationalDataReader> ExecuteReaderAsync(RelationalCommandParameterObject parameterObject, CancellationToken cancellationToken = default)
    {
        try { return await base.ExecuteReaderAsync(parameterObject, cancellationToken).ConfigureAwait(false); }
        catch (Exception ex) when (Convert(ex, cancellationToken) is { } sx) { throw sx; }
    }
}

/// <summary>
/// Npgsql's DDL generator given the model's SQL Server spellings: column types (datetime, image,
/// nvarchar(max), ...), default and computed column SQL and index filters are turned into PostgreSQL.
/// </summary>
internal sealed class SqlServerStandInMigrationsSqlGenerator : NpgsqlMigrationsSqlGenerator
{
#if NETFRAMEWORK
    public SqlServerStandInMigrationsSqlGenerator(MigrationsSqlGeneratorDependencies dependencies, IMigrationsAnnotationProvider migrationsAnnotations, INpgsqlOptions npgsqlOptions)
        : base(dependencies, migrationsAnnotations, npgsqlOptions) { }
#else
    public SqlServerStandInMigrationsSqlGenerator(MigrationsSqlGeneratorDependencies dependencies, INpgsqlSingletonOptions npgsqlSingletonOptions)
        : base(dependencies, npgsqlSingletonOptions) { }
#endif

    private static readonly ConditionalWeakTable<IModel, NameCatalog> Catalogs = new();

    private static TSqlTranslator Translator(IModel model)
        => new(model == null ? null : Catalogs.GetValue(model, m => NameCatalog.FromModel(ModelTables(m))));

    private static IEnumerable<(string Schema, string Table, IEnumerable<string> Columns)> ModelTables(IModel model)
    {
        foreach (var e in model.GetEntityTypes())
        {
            var table = e.GetTableName();
            if (table == null) continue;
#if NETFRAMEWORK
            yield return (e.GetSchema() ?? "dbo", table, e.GetProperties().Select(p => p.GetColumnName()).ToList());
#else
            var store = StoreObjectIdentifier.Table(table, e.GetSchema());
            yield return (e.GetSchema() ?? "dbo", table, e.GetProperties().Select(p => p.GetColumnName(store) ?? p.GetColumnName()).ToList());
#endif
        }
    }

    protected override void ColumnDefinition(string schema, string table, string name, ColumnOperation operation, IModel model, MigrationCommandListBuilder builder)
    {
        if (operation.ColumnType != null) operation.ColumnType = TSqlTranslator.MapColumnType(operation.ColumnType);
        if (operation.DefaultValueSql != null)
        {
            // SQL Server converts a default to the column's type when a row takes it; so does the cast.
            var type = operation.ColumnType ?? GetColumnType(schema, table, name, operation, model);
            operation.DefaultValueSql = "(" + Translator(model).TranslateFragment(operation.DefaultValueSql, schema ?? "dbo", table) + ")::" + type;
        }
        if (operation.ComputedColumnSql != null)
        {
            operation.ComputedColumnSql = Translator(model).TranslateFragment(operation.ComputedColumnSql, schema ?? "dbo", table);
#if !NETFRAMEWORK
            // PostgreSQL (before 18) computes a column only when it is stored.
            operation.IsStored = true;
#endif
        }
        base.ColumnDefinition(schema, table, name, operation, model, builder);
    }

    protected override void Generate(CreateIndexOperation operation, IModel model, MigrationCommandListBuilder builder, bool terminate = true)
    {
        if (operation.Filter != null) operation.Filter = Translator(model).TranslateFragment(operation.Filter, operation.Schema ?? "dbo", operation.Table);
        base.Generate(operation, model, builder, terminate);
    }

#if !NETFRAMEWORK
    protected override void Generate(NpgsqlCreateDatabaseOperation operation, IModel model, MigrationCommandListBuilder builder)
    {
        // A SQL Server collation name is no PostgreSQL locale; the database keeps the server's default
        // and the collation itself exists as an object (Turkish_CS_AS, see ServerObjects).
        operation.Collation = null;
        base.Generate(operation, model, builder);
    }

    protected override void Generate(AlterDatabaseOperation operation, IModel model, MigrationCommandListBuilder builder)
    {
        operation.Collation = null;
        operation.OldDatabase.Collation = null;
        base.Generate(operation, model, builder);
    }
#endif
}

#if !NETFRAMEWORK
/// <summary>
/// Npgsql's query SQL generator, given the program's own SQL Server text of FromSqlRaw and
/// Database.SqlQuery(Raw), which it turns into PostgreSQL; the SQL EF Core generates stays as it is.
/// </summary>
internal sealed class SqlServerStandInQuerySqlGeneratorFactory : Npgsql.EntityFrameworkCore.PostgreSQL.Query.Internal.NpgsqlQuerySqlGeneratorFactory
{
    private readonly Microsoft.EntityFrameworkCore.Query.QuerySqlGeneratorDependencies _dependencies;
    private readonly IRelationalTypeMappingSource _typeMappingSource;
    private readonly INpgsqlSingletonOptions _options;

    public SqlServerStandInQuerySqlGeneratorFactory(Microsoft.EntityFrameworkCore.Query.QuerySqlGeneratorDependencies dependencies, IRelationalTypeMappingSource typeMappingSource, INpgsqlSingletonOptions npgsqlSingletonOptions)
        : base(dependencies, typeMappingSource, npgsqlSingletonOptions)
    {
        _dependencies = dependencies;
        _typeMappingSource = typeMappingSource;
        _options = npgsqlSingletonOptions;
    }

    public override Microsoft.EntityFrameworkCore.Query.QuerySqlGenerator Create()
        => new SqlServerStandInQuerySqlGenerator(_dependencies, _typeMappingSource, _options.ReverseNullOrderingEnabled, _options.PostgresVersion);
}

internal sealed class SqlServerStandInQuerySqlGenerator : Npgsql.EntityFrameworkCore.PostgreSQL.Query.Internal.NpgsqlQuerySqlGenerator
{
    public SqlServerStandInQuerySqlGenerator(Microsoft.EntityFrameworkCore.Query.QuerySqlGeneratorDependencies dependencies, IRelationalTypeMappingSource typeMappingSource, bool reverseNullOrderingEnabled, Version postgresVersion)
        : base(dependencies, typeMappingSource, reverseNullOrderingEnabled, postgresVersion) { }

    protected override System.Linq.Expressions.Expression VisitFromSql(Microsoft.EntityFrameworkCore.Query.SqlExpressions.FromSqlExpression fromSqlExpression)
    {
        var sql = new TSqlTranslator(null).TranslateFragment(fromSqlExpression.Sql);
        return base.VisitFromSql(new Microsoft.EntityFrameworkCore.Query.SqlExpressions.FromSqlExpression(fromSqlExpression.Alias, fromSqlExpression.Table, sql, fromSqlExpression.Arguments));
    }
}
#endif
