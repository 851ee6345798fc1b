namespace Belvivex.Core.Constants;

/// <summary>
/// Keys of the mob.MobileSettings rows the mobile service reads its sales defaults from
/// (the desktop app writes the point-of-sale defaults under the same keys).
/// </summary>
public static class MobileSettingKeys
{
    public const string DefaultPriceTypeId = "DefaultPriceTypeId";
    public const string MobilePriceTypeId = "MobilePriceTypeId";
    public const string DefaultProductTypeId = "DefaultProductTypeId";
    public const string DefaultPersonFloatAccountId = "DefaultPersonFloatAccountId";
    public const string DefaultSettellmentDays = "DefaultSettellmentDays";
    public const string DefaultCompanyId = "DefaultCompanyId";
    public const string DefaultBranchId = "DefaultBranchId";
    public const string DefaultFiscalYearId = "DefaultFiscalYearId";
    public const string DefaultWarehouseId = "DefaultWarehouseId";
    public const string DefaultCurrency = "DefaultCurrency";
    public const string DefaultCostPriceCalculationMethod = "DefaultCostPriceCalculationMethod";
}
