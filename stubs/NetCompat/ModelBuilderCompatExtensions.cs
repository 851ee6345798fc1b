// Compatibility stand-in for the way EF Core 5+/6+ reads the [Index], [Unicode] and [Precision] attributes
// by convention: EF Core 3.1 has no such conventions, so this applies the attributes of every entity class
// in the model with EF Core 3.1's fluent API (HasIndex/IsUnique/HasName, IsUnicode, HasColumnType).
// Call it at the start of OnModelCreating, where EF Core 5+ runs its conventions, so the fluent configuration
// that follows still overrides the attributes.
using System.Reflection;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Microsoft.EntityFrameworkCore;

public static class ModelBuilderCompatExtensions
{
    public static ModelBuilder ApplyNewerDataAnnotations(this ModelBuilder modelBuilder)
    {
        foreach (var entityType in modelBuilder.Model.GetEntityTypes().ToList())
        {
            var clrType = entityType.ClrType;
            if (clrType == null) continue;
            var entity = modelBuilder.Entity(clrType);

            foreach (var index in clrType.GetCustomAttributes<IndexAttribute>(inherit: true))
            {
                var indexBuilder = entity.HasIndex(index.PropertyNames.ToArray());
                if (index.IsUnique) indexBuilder.IsUnique();
                if (!string.IsNullOrEmpty(index.Name)) indexBuilder.HasName(index.Name);
                var descending = index.AllDescending
                    ? index.PropertyNames.Select(_ => true).ToArray()
                    : index.IsDescending;
                if (descending != null) indexBuilder.IsDescending(descending);
            }

            foreach (var property in clrType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (entityType.FindProperty(property.Name) == null) continue;

                var unicode = property.GetCustomAttribute<UnicodeAttribute>(inherit: true);
                if (unicode != null) entity.Property(property.Name).IsUnicode(unicode.IsUnicode);

                var precision = property.GetCustomAttribute<PrecisionAttribute>(inherit: true);
                if (precision != null) ApplyPrecision(entity.Property(property.Name), property.PropertyType, precision);
            }
        }
        return modelBuilder;
    }

    /// <summary>
    /// Decimal columns get decimal(p,s); other types (dates) keep the provider's type and carry the
    /// precision as the "Precision"/"Scale" annotations EF Core 5+ uses.
    /// </summary>
    private static void ApplyPrecision(PropertyBuilder property, Type clrType, PrecisionAttribute precision)
    {
        var type = Nullable.GetUnderlyingType(clrType) ?? clrType;
        if (type == typeof(decimal))
        {
            property.HasColumnType(precision.Scale.HasValue
                ? $"decimal({precision.Precision}, {precision.Scale.Value})"
                : $"decimal({precision.Precision})");
            return;
        }
        property.HasAnnotation("Precision", precision.Precision);
        if (precision.Scale.HasValue) property.HasAnnotation("Scale", precision.Scale.Value);
    }
}
