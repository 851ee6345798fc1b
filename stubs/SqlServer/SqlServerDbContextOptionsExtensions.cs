// Stand-in for Microsoft.EntityFrameworkCore.SqlServer: UseSqlServer hands on to Npgsql (PostgreSQL),
// with the SQL Server behaviour the program relies on added (see EntityFrameworkCore/SqlServerStandIn*):
// Database.GetDbConnection()/ExecuteSqlRaw take SQL Server statements, errors arrive as SqlException,
// the model's SQL Server defaults and column types (getdate(), newid(), datetime, image, ...) create
// on PostgreSQL, and the database gets the SQL Server built-in objects when first opened.
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.SqlServerStandIn;
using Npgsql.EntityFrameworkCore.PostgreSQL.Infrastructure;

namespace Microsoft.EntityFrameworkCore;

public static class SqlServerDbContextOptionsExtensions
{
    static SqlServerDbContextOptionsExtensions()
    {
        // DateTime is "timestamp without time zone", as SQL Server's datetime/datetime2 keep no offset.
        AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
    }

    public static DbContextOptionsBuilder UseSqlServer(this DbContextOptionsBuilder builder, string connectionString, Action<SqlServerDbContextOptionsBuilder> options = null)
    {
        builder.UseNpgsql(Microsoft.Data.SqlClient.SqlConnectionStringConverter.ToNpgsql(connectionString),
            npgsql => options?.Invoke(new SqlServerDbContextOptionsBuilder(npgsql)));
        ((IDbContextOptionsBuilderInfrastructure)builder).AddOrUpdateExtension(new SqlServerStandInOptionsExtension());
        builder.AddInterceptors(SqlServerStandInConnectionInterceptor.Instance);
        return builder;
    }

    public static DbContextOptionsBuilder<TContext> UseSqlServer<TContext>(this DbContextOptionsBuilder<TContext> builder, string connectionString, Action<SqlServerDbContextOptionsBuilder> options = null) where TContext : DbContext
        => (DbContextOptionsBuilder<TContext>)UseSqlServer((DbContextOptionsBuilder)builder, connectionString, options);
}

/// <summary>The SQL Server options the program sets, handed on to Npgsql's.</summary>
public class SqlServerDbContextOptionsBuilder(NpgsqlDbContextOptionsBuilder npgsql)
{
    public SqlServerDbContextOptionsBuilder CommandTimeout(int? seconds)
    {
        npgsql.CommandTimeout(seconds);
        return this;
    }
}
