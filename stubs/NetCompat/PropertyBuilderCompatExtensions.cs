// Compatibility stand-in for EF Core 5+ property members that EF Core 3.1 lacks:
// HasComputedColumnSql(sql, stored). EF Core 3.1 takes the computed SQL alone; whether the column is stored
// is kept as the "Relational:ComputedColumnIsStored" annotation, the name EF Core 5+ uses.
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Microsoft.EntityFrameworkCore;

public static class PropertyBuilderCompatExtensions
{
    public static PropertyBuilder<TProperty> HasComputedColumnSql<TProperty>(this PropertyBuilder<TProperty> builder,
        string sql, bool? stored)
    {
        builder.HasComputedColumnSql(sql);
        if (stored.HasValue) builder.HasAnnotation("Relational:ComputedColumnIsStored", stored.Value);
        return builder;
    }
}
