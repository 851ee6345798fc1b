// Stand-in for Microsoft.EntityFrameworkCore.SqlServer: UseSqlServer hands on to Npgsql (PostgreSQL).
using Microsoft.EntityFrameworkCore.Infrastructure;
using Npgsql.EntityFrameworkCore.PostgreSQL.Infrastructure;

namespace Microsoft.EntityFrameworkCore;

public static class SqlServerDbContextOptionsExtensions
{
    public static DbContextOptionsBuilder UseSqlServer(this DbContextOptionsBuilder builder, string connectionString, Action<SqlServerDbContextOptionsBuilder> options = null)
        => builder.UseNpgsql(Microsoft.Data.SqlClient.SqlConnectionStringConverter.ToNpgsql(connectionString),
            npgsql => options?.Invoke(new SqlServerDbContextOptionsBuilder(npgsql)));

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
