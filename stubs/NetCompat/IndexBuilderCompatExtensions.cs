// Compatibility stand-in for EF Core 5+/7+ index members that EF Core 3.1 lacks: HasIndex with an index
// name, and IsDescending. EF Core 3.1 names an index with HasName and has no sort order of its own; the
// sort order is kept as the "Relational:IsDescending" annotation.
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Microsoft.EntityFrameworkCore;

public static class IndexBuilderCompatExtensions
{
    /// <summary>EF Core 5+ EntityTypeBuilder.HasIndex(indexExpression, name).</summary>
    public static IndexBuilder<TEntity> HasIndex<TEntity>(this EntityTypeBuilder<TEntity> builder,
        Expression<Func<TEntity, object>> indexExpression, string name) where TEntity : class
        => builder.HasIndex(indexExpression).HasName(name);

    /// <summary>EF Core 7+ IndexBuilder.IsDescending(params bool[]).</summary>
    public static IndexBuilder<TEntity> IsDescending<TEntity>(this IndexBuilder<TEntity> builder, params bool[] descending)
    {
        builder.HasAnnotation("Relational:IsDescending", descending);
        return builder;
    }

    /// <summary>EF Core 7+ IndexBuilder.IsDescending(params bool[]).</summary>
    public static IndexBuilder IsDescending(this IndexBuilder builder, params bool[] descending)
    {
        builder.HasAnnotation("Relational:IsDescending", descending);
        return builder;
    }
}
