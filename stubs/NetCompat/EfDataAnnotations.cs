// Compatibility stand-in for the EF Core 5+/6+ mapping attributes [Index], [Unicode] and [Precision]
// (Microsoft.EntityFrameworkCore namespace), which EF Core 3.1 does not have. EF Core 3.1 does not read them
// by itself: ModelBuilderCompatExtensions.ApplyNewerDataAnnotations applies them to the model.
namespace Microsoft.EntityFrameworkCore;

/// <summary>An index over the named properties of the entity class (EF Core 5+ IndexAttribute).</summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class IndexAttribute : Attribute
{
    public IndexAttribute(string propertyName, params string[] additionalPropertyNames)
    {
        var names = new List<string> { propertyName };
        names.AddRange(additionalPropertyNames ?? new string[0]);
        PropertyNames = names;
    }

    public IReadOnlyList<string> PropertyNames { get; }

    public string Name { get; set; }

    public bool IsUnique { get; set; }

    public bool[] IsDescending { get; set; }

    public bool AllDescending { get; set; }
}

/// <summary>Whether a string column holds Unicode (nvarchar) or not (varchar) (EF Core 6+ UnicodeAttribute).</summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public sealed class UnicodeAttribute : Attribute
{
    public UnicodeAttribute(bool unicode = true) => IsUnicode = unicode;

    public bool IsUnicode { get; }
}

/// <summary>Precision and scale of a decimal or date/time column (EF Core 6+ PrecisionAttribute).</summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public sealed class PrecisionAttribute : Attribute
{
    public PrecisionAttribute(int precision, int scale)
    {
        Precision = precision;
        Scale = scale;
    }

    public PrecisionAttribute(int precision) => Precision = precision;

    public int Precision { get; }

    public int? Scale { get; }
}
