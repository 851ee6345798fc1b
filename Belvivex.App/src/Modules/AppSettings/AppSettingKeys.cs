using Belvivex.Core.Constants;

namespace Belvivex.App.Modules.AppSettings
{
    /// <summary>
    /// Keys of the point-of-sale defaults the settings form writes to MobileSettings; they are the keys
    /// the mobile service reads (<see cref="MobileSettingKeys"/>).
    /// </summary>
    public static class AppSettingKeys
    {
        public const string PosDefaultPriceTypeId = MobileSettingKeys.DefaultPriceTypeId;
        public const string PosDefaultProductTypeId = MobileSettingKeys.DefaultProductTypeId;
        public const string PosDefaultPersonFloatAccountId = MobileSettingKeys.DefaultPersonFloatAccountId;
        public const string PosDefaultSettellmentDays = MobileSettingKeys.DefaultSettellmentDays;
        public const string PosDefaultCurrency = MobileSettingKeys.DefaultCurrency;
        public const string PosDefaultCostPriceCalculationMethod = MobileSettingKeys.DefaultCostPriceCalculationMethod;
    }
}
