using System.ComponentModel;
using System.Reflection;

namespace Belvivex.Core.Constants;

/// <summary>
/// AppEnums yardımcı sınıfı
/// Bu sınıf obfuscation yapılmadan çalışır
/// </summary>
[Obfuscation(Exclude = true, ApplyToMembers = true, StripAfterObfuscation = false)]
public static class AppEnumHelper
{
    /// <summary>
    /// Enum değerinin Description attribute'ını alır
    /// </summary>
    public static string GetDescription(this Enum value)
    {
        // An extension method can be called on a null reference, so a null value returns an empty
        // string instead of throwing.
        if (value == null) return string.Empty;

        // GetField finds nothing when the value has no named member, for example an undefined cast
        // or a combination of flags, because ToString then gives digits or a comma list.
        FieldInfo? field = value.GetType().GetField(value.ToString() ?? string.Empty);
        if (field == null) return value.ToString() ?? string.Empty;

        DescriptionAttribute? attribute = Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) as DescriptionAttribute;
        // With no Description attribute, this returns the member identifier.
        return attribute?.Description ?? (value.ToString() ?? string.Empty);
    }

    /// <summary>
    /// Enum değerinin Name attribute'ını alır
    /// </summary>
    public static string GetName(this Enum value)
    {
        if (value == null) return string.Empty;

        FieldInfo? field = value.GetType().GetField(value.ToString() ?? string.Empty);
        if (field == null) return value.ToString() ?? string.Empty;

        NameAttribute? attribute = Attribute.GetCustomAttribute(field, typeof(NameAttribute)) as NameAttribute;
        return attribute?.Name ?? value.ToString() ?? string.Empty;
    }

    /// <summary>
    /// Enum değerinin Description attribute'ını, yoksa Name attribute'ını alır
    /// </summary>
    public static string GetDescriptionOrName<TEnum>(long value) where TEnum : struct, Enum
    {
        string returnText;
        returnText = GetDescription<TEnum>(value);
        TEnum? member = FromId<TEnum>(value);
        if (member.HasValue && typeof(TEnum).GetField(member.Value.ToString())?.GetCustomAttribute<DescriptionAttribute>() == null)
            returnText = string.Empty;

        // GetDescription<TEnum> returns the member identifier when there is no Description
        // attribute, so that case is cleared above. GetName is reached when the member has no
        // Description attribute, when the value is undefined or does not fit, or when the
        // description is empty or equal to EnumItem.Empty.
        if (!string.IsNullOrEmpty(returnText) && returnText != EnumItem.Empty) return returnText;

        return GetName<TEnum>(value);
    }

    /// <summary>
    /// Enum değerinin Code attribute'ını alır
    /// </summary>
    public static string GetCode(this Enum value)
    {
        if (value == null) return string.Empty;

        FieldInfo? field = value.GetType().GetField(value.ToString() ?? string.Empty);
        if (field == null) return value.ToString() ?? string.Empty;

        CodeAttribute? attribute = Attribute.GetCustomAttribute(field, typeof(CodeAttribute)) as CodeAttribute;
        return attribute?.Code ?? value.ToString() ?? string.Empty;
    }

    /// <summary>
    /// This is false when the member has no IsRealDebt attribute, and also when the value has no
    /// named member.
    /// </summary>
    public static bool GetIsRealDebt(this Enum value)
    {
        if (value == null) return false;

        FieldInfo? field = value.GetType().GetField(value.ToString() ?? string.Empty);

        IsRealDebtAttribute? attribute = field?.GetCustomAttribute<IsRealDebtAttribute>();
        return attribute != null && attribute.Value;
    }

    /// <summary>
    /// This is false when the member has no IsRealCredit attribute, and also when the value has no
    /// named member.
    /// </summary>
    public static bool GetIsRealCredit(this Enum value)
    {
        if (value == null) return false;

        FieldInfo? field = value.GetType().GetField(value.ToString() ?? string.Empty);

        IsRealCreditAttribute? attribute = field?.GetCustomAttribute<IsRealCreditAttribute>();
        return attribute != null && attribute.Value;
    }

    /// <summary>
    /// Enum değerinin Description attribute'ını alır
    /// </summary>
    public static string GetDescription<TEnum>(this long value) where TEnum : struct, Enum
    {
        return GetEnumFieldAttribute<TEnum, DescriptionAttribute>(value);
    }

    /// <summary>
    /// Enum değerinin Name attribute'ını alır
    /// </summary>
    public static string GetName<TEnum>(long value) where TEnum : struct, Enum
    {
        return GetEnumFieldAttribute<TEnum, NameAttribute>(value);
    }

    /// <summary>
    /// Enum değerinin Code attribute'ını alır
    /// </summary>
    public static string GetCode<TEnum>(long value) where TEnum : struct, Enum
    {
        return GetEnumFieldAttribute<TEnum, CodeAttribute>(value);
    }

    public static bool GetIsRealDebt<TEnum>(long value) where TEnum : struct, Enum
    {
        return GetEnumFieldAttributeValue<TEnum, IsRealDebtAttribute>(value);
    }

    public static bool GetIsRealCredit<TEnum>(long value) where TEnum : struct, Enum
    {
        return GetEnumFieldAttributeValue<TEnum, IsRealCreditAttribute>(value);
    }

    /// <summary>
    /// Enum değerinin belirtilen attribute'ını alır
    /// </summary>
    private static string GetEnumFieldAttribute<TEnum, TAttribute>(long value)
        where TEnum : struct, Enum
        where TAttribute : Attribute
    {
        try
        {
            Type enumUnderlyingType = Enum.GetUnderlyingType(typeof(TEnum));
            // Enum.IsDefined needs an object of the enum's underlying type, so the long is
            // converted first. A value too large for that type, such as 300 for a byte enum,
            // throws here and ends in the catch.
            object convertedValue = Convert.ChangeType(value, enumUnderlyingType);

            if (!Enum.IsDefined(typeof(TEnum), convertedValue))
                return EnumItem.Empty;

            string? name = Enum.GetName(typeof(TEnum), convertedValue);
            if (name == null) return EnumItem.Empty;

            FieldInfo? field = typeof(TEnum).GetField(name);
            // When the attribute is missing, the switch falls through to the member identifier,
            // not to EnumItem.Empty.
            TAttribute? attribute = field?.GetCustomAttribute<TAttribute>();

            // Attribute türüne göre değer döndür
            return attribute switch
            {
                DescriptionAttribute descAttr => descAttr.Description,
                NameAttribute nameAttr => nameAttr.Name,
                CodeAttribute codeAttr => codeAttr.Code,
                _ => name
            };
        }
        catch
        {
            return EnumItem.Empty;
        }
    }

    /// <summary>
    /// Enum değerinin belirtilen attribute'ını alır
    /// </summary>
    private static bool GetEnumFieldAttributeValue<TEnum, TAttribute>(long value)
        where TEnum : struct, Enum
        where TAttribute : Attribute
    {
        try
        {
            Type enumUnderlyingType = Enum.GetUnderlyingType(typeof(TEnum));
            // The long is converted to the underlying type for the same reason as above. A value
            // that does not fit ends in the catch and returns false.
            object convertedValue = Convert.ChangeType(value, enumUnderlyingType);

            if (!Enum.IsDefined(typeof(TEnum), convertedValue))
                return false;

            string? name = Enum.GetName(typeof(TEnum), convertedValue);
            if (name == null)
                return false;

            FieldInfo? field = typeof(TEnum).GetField(name);
            TAttribute? attribute = field?.GetCustomAttribute<TAttribute>();

            // Attribute türüne göre değer döndür
            return attribute switch
            {
                IsRealDebtAttribute boolAttr => boolAttr.Value,
                IsRealCreditAttribute boolAttr => boolAttr.Value,
                _ => false
            };
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Belirtilen enum türü için bir EnumItem listesi döndürür.
    /// Her EnumItem, enum değerini ve ilişkili Name, Code ve Description bilgilerini içerir.
    /// </summary>
    /// <typeparam name="TEnum">Listelenecek enum türü</typeparam>
    /// <returns>EnumItem listesi</returns>
    public static List<EnumItem<TEnum>> GetEnumItems<TEnum>() where TEnum : struct, Enum
    {
        List<EnumItem<TEnum>> enumItems = new List<EnumItem<TEnum>>();

        // Enum.GetValues orders values by their unsigned magnitude, so negative members come last.
        // Aliased members appear once per name.
        var values = Enum.GetValues(typeof(TEnum));
        for (int i = 0; i < values.Length; i++)
        {
            var raw = values.GetValue(i);
            if (raw == null) continue;
            var enumValue = (TEnum)raw;
            EnumItem<TEnum> enumItem = new EnumItem<TEnum>
            {
                Value = enumValue
            };

            // Enum değeri Enum tipine cast edilebilir mi kontrol et
            if (raw is Enum enumTypedValue)
            {
                // Labels are looked up through ToString. Aliases that share a value therefore get
                // the same Name, Code and Description.
                enumItem.Name = GetName(enumTypedValue);
                enumItem.Code = GetCode(enumTypedValue);
                enumItem.Description = GetDescription(enumTypedValue);
            }

            enumItems.Add(enumItem);
        }

        // Value alanına göre sıralama (bubble sort)
        for (int i = 0; i < enumItems.Count - 1; i++)
        {
            for (int j = i + 1; j < enumItems.Count; j++)
            {
                if (enumItems[i].Id > enumItems[j].Id)
                {
                    EnumItem<TEnum> temp = enumItems[i];
                    enumItems[i] = enumItems[j];
                    enumItems[j] = temp;
                }
            }
        }

        return enumItems;
    }

    /// <summary>
    /// Belirtilen enum türü için KeyValuePair listesi döndürür.
    /// Key: Enum değerinin long karşılığı
    /// Value: Enum değerinin Name attribute'ı
    /// </summary>
    public static List<KeyValuePair<long, string>> GetEnumList<TEnum>() where TEnum : struct, Enum
    {
        // Convert.ToInt64 throws OverflowException for a ulong enum member above long.MaxValue.
        return Enum.GetValues(typeof(TEnum))
            .Cast<TEnum>()
            .OrderBy(v => Convert.ToInt64(v))
            .Select(v => new KeyValuePair<long, string>(
                Convert.ToInt64(v),
                v.GetName()
            ))
            .ToList();
    }

    /// <summary>
    /// Belirtilen enum türü için Dictionary döndürür.
    /// Key: Enum değerinin long karşılığı
    /// Value: Enum değerinin Name attribute'ı
    /// ToDictioanry ile anlık dictionary yapısına dönüştürür.
    /// </summary>
    public static Dictionary<long, string> GetEnumDictionary<TEnum>() where TEnum : struct, Enum
    {
        // ToDictionary throws ArgumentException if two members share a value. The OrderBy affects
        // only the order in which keys are inserted.
        return Enum.GetValues(typeof(TEnum))
            .Cast<TEnum>()
            .OrderBy(v => Convert.ToInt64(v))
            .ToDictionary(
                keySelector: v => Convert.ToInt64(v),
                elementSelector: v => v.GetName()
            );
    }

    /// <summary>
    /// Belirtilen enum türü için enum isimlerini içeren bir liste döndürür.
    /// </summary>
    public static List<string> GetEnumNames<TEnum>() where TEnum : struct, Enum
    {
        return Enum.GetNames(typeof(TEnum)).ToList();
    }

    /// <summary>
    /// Belirtilen enum türü için enum değerlerini içeren bir liste döndürür.
    /// </summary>
    public static List<TEnum> GetEnumValues<TEnum>() where TEnum : struct, Enum
    {
        return Enum.GetValues(typeof(TEnum)).Cast<TEnum>().ToList();
    }

    /// <summary>
    /// ID değerine göre enum tipinden karşılık gelen enum değerini döndürür.
    /// </summary>
    public static TEnum? FromId<TEnum>(long id) where TEnum : struct, Enum
    {
        try
        {
            Type enumUnderlyingType = Enum.GetUnderlyingType(typeof(TEnum));
            // A value that does not fit the underlying type throws here and returns null. An
            // undefined value, including an undeclared flag combination, falls through to null.
            object convertedValue = Convert.ChangeType(id, enumUnderlyingType);

            if (Enum.IsDefined(typeof(TEnum), convertedValue))
            {
                return (TEnum)Enum.ToObject(typeof(TEnum), convertedValue);
            }
        }
        catch
        {
            return null;
        }

        return null;
    }

    /// <summary>
    /// Name ile enum tipinden karşılık gelen enum değerini döndürür.
    /// </summary>
    public static TEnum? FromName<TEnum>(string? name) where TEnum : struct, Enum
    {
        if (string.IsNullOrWhiteSpace(name))
            return null;

        foreach (var value in Enum.GetValues(typeof(TEnum)).Cast<TEnum>())
        {
            // The match is exact and case-sensitive, and the input is not trimmed. The text may be
            // either the Name label or the member identifier, and the first member in GetValues
            // order wins.
            if (value.GetName() == name || value.ToString() == name)
            {
                return value;
            }
        }

        return null;
    }

    /// <summary>
    /// Code ile enum tipinden karşılık gelen enum değerini döndürür.
    /// </summary>
    public static TEnum? FromCode<TEnum>(string? code) where TEnum : struct, Enum
    {
        if (string.IsNullOrWhiteSpace(code))
            return null;

        foreach (var value in Enum.GetValues(typeof(TEnum)).Cast<TEnum>())
        {
            // The match is exact, and either the Code label or the member identifier is accepted.
            // The first member in GetValues order wins.
            if (value.GetCode() == code || value.ToString() == code)
            {
                return value;
            }
        }

        return null;
    }

    /// <summary>
    /// Description ile enum tipinden karşılık gelen enum değerini döndürür.
    /// </summary>
    public static TEnum? FromDescription<TEnum>(string? description) where TEnum : struct, Enum
    {
        if (string.IsNullOrWhiteSpace(description))
            return null;

        foreach (var value in Enum.GetValues(typeof(TEnum)).Cast<TEnum>())
        {
            // The match is exact, and either the Description text or the member identifier is
            // accepted. The first member in GetValues order wins.
            if (value.GetDescription() == description || value.ToString() == description)
            {
                return value;
            }
        }

        return null;
    }

    /// <summary>
    /// Ada göre enum'un ID değerini döndürür.
    /// </summary>
    public static long GetIdByName<TEnum>(string? name) where TEnum : struct, Enum
    {
        // The result is 0 when nothing matches, which cannot be told apart from a member whose
        // value is 0.
        return FromName<TEnum>(name) is { } value ? Convert.ToInt64(value) : 0;
    }

    /// <summary>
    /// Koda göre enum'un ID değerini döndürür.
    /// </summary>
    public static long GetIdByCode<TEnum>(string? code) where TEnum : struct, Enum
    {
        // The result is 0 when nothing matches, which cannot be told apart from a member whose
        // value is 0.
        return FromCode<TEnum>(code) is { } value ? Convert.ToInt64(value) : 0;
    }

    /// <summary>
    /// Belirtilen ID değerinin enum türünde tanımlı olup olmadığını kontrol eder.
    /// </summary>
    public static bool IsDefined<TEnum>(long value) where TEnum : struct, Enum
    {
        var enumValue = FromId<TEnum>(value);
        return enumValue.HasValue;
    }
	
	
	#region OperationType ve OperationNature (StockOpType için)
    /// <summary>
    /// Stok ile ilgili elde edilecek nature değerini getirir.
    /// </summary>
    /// <param name="type">Bakılacak Tip</param>
    /// <returns></returns>
    public static AppEnums.StockFlowType GetStockFlowType(this AppEnums.StockOpType type)
    {
        // The grouping depends on the numeric values of the members and uses inclusive bounds. A
        // member added between the bounds joins that group without further changes. Any value
        // outside both ranges, including undefined casts, counts as IN.
        return type switch
        {
            // 1–8 değerleri: giriş
            >= AppEnums.StockOpType.OpeningBalance and <= AppEnums.StockOpType.InventorySurplus
                => AppEnums.StockFlowType.IN,

            // 9–17 arası: çıkış
            >= AppEnums.StockOpType.Sales and <= AppEnums.StockOpType.Wastage
                => AppEnums.StockFlowType.OUT,

            // Geri kalan tüm durumlar için varsayılan giriş
            _ => AppEnums.StockFlowType.IN
        };
    }

    /// <summary>
    /// Belirtilen nature için uygun StockOpType listesini oluşturur
    /// </summary>
    public static List<EnumItem<AppEnums.StockOpType>> GetStockOpTypesByFlow(AppEnums.StockFlowType flowType)
    {
        var stockOpTypes = new List<EnumItem<AppEnums.StockOpType>>();

        // GetStockFlowType returns only IN or OUT, so any other flowType gives an empty list.
        foreach (AppEnums.StockOpType opType in Enum.GetValues(typeof(AppEnums.StockOpType)))
        {
            var opTypeNature = GetStockFlowType(opType);

            // Nature grubuna göre filtrele
            if (opTypeNature == flowType)
            {
                var item = new EnumItem<AppEnums.StockOpType>
                {
                    Value = opType,
                    Name = opType.GetName(),
                    Code = opType.GetCode(),
                    Description = opType.GetDescription()
                };
                stockOpTypes.Add(item);
            }
        }

        // Value alanına göre sıralama (bubble sort)
        for (int i = 0; i < stockOpTypes.Count - 1; i++)
        {
            for (int j = i + 1; j < stockOpTypes.Count; j++)
            {
                if (stockOpTypes[i].Id > stockOpTypes[j].Id)
                {
                    EnumItem<AppEnums.StockOpType> temp = stockOpTypes[i];
                    stockOpTypes[i] = stockOpTypes[j];
                    stockOpTypes[j] = temp;
                }
            }
        }

        return stockOpTypes;
    }
    #endregion
}
