// Stand-in for Microsoft.EntityFrameworkCore.SqlServer's model-building members the model calls:
// HasDefaultValue/HasDefaultValueSql with a default constraint name (EF Core 10) and HasFillFactor.
// The default is set as with the single-argument forms; the constraint name and fill factor are kept
// as the annotations the SQL Server provider uses (PostgreSQL names no default constraints and has
// no index fill factor in its DDL here).
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Microsoft.EntityFrameworkCore;

public static class SqlServerPropertyBuilderExtensions
{
    public static PropertyBuilder<TProperty> HasDefaultValue<TProperty>(this PropertyBuilder<TProperty> propertyBuilder, object value, string defaultConstraintName)
    {
        propertyBuilder.HasDefaultValue(value);
        propertyBuilder.HasAnnotation("Relational:DefaultConstraintName", defaultConstraintName);
        return propertyBuilder;
    }

    public static PropertyBuilder<TProperty> HasDefaultValueSql<TProperty>(this PropertyBuilder<TProperty> propertyBuilder, string sql, string defaultConstraintName)
    {
        propertyBuilder.HasDefaultValueSql(sql);
        propertyBuilder.HasAnnotation("Relational:DefaultConstraintName", defaultConstraintName);
        return propertyBuilder;
    }
}

public static class SqlServerIndexBuilderExtensions
{
    public static IndexBuilder<TEntity> HasFillFactor<TEntity>(this IndexBuilder<TEntity> indexBuilder, int fillFactor)
    {
        if (fillFactor <= 0 || fillFactor > 100) throw new ArgumentOutOfRangeException(nameof(fillFactor));
        indexBuilder.HasAnnotation("SqlServer:FillFactor", fillFactor);
        return indexBuilder;
    }
}
