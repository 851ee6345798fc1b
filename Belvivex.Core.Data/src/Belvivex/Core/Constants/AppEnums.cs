using System.ComponentModel;
using System.Reflection;

namespace Belvivex.Core.Constants;

/// <summary>
/// EnumItem sınıfı
/// Bu sınıf obfuscation yapılmadan çalışır
/// </summary>
[Obfuscation(Exclude = true, ApplyToMembers = true, StripAfterObfuscation = false)]
public class EnumItem<TEnum> where TEnum : struct, Enum
{
    public TEnum Value { get; set; } = default!;
    /// <summary>
    /// Id is computed on each read and throws for a ulong value above long.MaxValue.
    /// </summary>
    public long Id => Convert.ToInt64(Value);
    public string Name { get; set; } = Belvivex.Core.Constants.EnumItem.Empty;
    public string Code { get; set; } = Belvivex.Core.Constants.EnumItem.Empty;
    /// <summary>
    /// Description has no initializer, so it stays null unless a caller sets it.
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// This shows the Name label, not the member identifier.
    /// </summary>
    public override string ToString() => Name;
}

/// <summary>
/// Enum üzerindeki IsRealDebt değerini taşır.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class IsRealDebtAttribute : Attribute
{
    public bool Value { get; }
    public IsRealDebtAttribute(bool value)
    {
        Value = value;
    }
}

/// <summary>
/// Enum üzerindeki Name değerini taşır.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class NameAttribute : Attribute
{
    public string Name { get; }
    public NameAttribute(string name) { Name = name; }
}

/// <summary>
/// Enum üzerindeki IsRealCredit değerini taşır.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class IsRealCreditAttribute : Attribute
{
    public bool Value { get; }
    public IsRealCreditAttribute(bool value)
    {
        Value = value;
    }
}

/// <summary>
/// Enum üzerindeki Code değerini taşır.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class CodeAttribute : Attribute
{
    public string Code { get; }
    public CodeAttribute(string code) { Code = code; }
}

/// <summary>
/// Stok Operasyon Aktarım Tipi
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class OperationTypeAttribute : Attribute
{
    public AppEnums.InvoiceOperationType OperationType { get; }
    public OperationTypeAttribute(AppEnums.InvoiceOperationType operationType)
    {
        OperationType = operationType;
    }
}

/// <summary>
/// Stok Operasyon Tipi
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class OperationNatureAttribute : Attribute
{
    public AppEnums.StockFlowType Nature { get; }
    public OperationNatureAttribute(AppEnums.StockFlowType nature)
    {
        Nature = nature;
    }
}

/// <summary>
/// Enum üzerindeki tablo adı değerini taşır.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class TableNameAttribute : Attribute
{
    public string Name { get; }
    public TableNameAttribute(string name) { Name = name; }
}

/// <summary>
/// EntityType extension metodları
/// </summary>
public static class EntityTypeExtensions
{
    /// <summary>
    /// Entity tipinden tablo ismini döndürür
    /// </summary>
    public static string GetTableName(this AppEnums.EntityType entityType)
    {
        FieldInfo? field = entityType.GetType().GetField(entityType.ToString());
        TableNameAttribute? attr = field?.GetCustomAttribute<TableNameAttribute>();
        
        // A missing mapping throws instead of falling back to the member name.
        if (attr == null)
            throw new InvalidOperationException($"{entityType} için TableName attribute bulunamadı.");
            
        return attr.Name;
    }
}

/// <summary>
/// The text that EnumItem and AppEnumHelper use for "no name / no description".
/// </summary>
public static class EnumItem
{
    public const string Empty = "";
}
