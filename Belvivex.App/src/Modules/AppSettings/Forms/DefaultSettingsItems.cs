using Belvivex.Core.Constants;

namespace Belvivex.App.Modules.AppSettings.Forms
{
    /// <summary>A phone region offered in the default settings selector.</summary>
    public sealed class PhoneRegionItem
    {
        public PhoneRegionItem(string code, string name) { Code = code; Name = name; }
        public string Code { get; }
        public string Name { get; }
    }

    /// <summary>A cost price calculation method offered in the default settings selector.</summary>
    public sealed class CostPriceCalculationItem
    {
        public CostPriceCalculationItem(AppEnums.CostPriceCalculationMethod value, string name) { Value = value; Name = name; }
        public AppEnums.CostPriceCalculationMethod Value { get; }
        public string Name { get; }
    }

    /// <summary>A currency offered in the default settings selector.</summary>
    public sealed class CurrencyItem
    {
        public CurrencyItem(AppEnums.CurrencyType value, string name) { Value = value; Name = name; }
        public AppEnums.CurrencyType Value { get; }
        public string Name { get; }
    }

    /// <summary>A price type offered in the default settings selector.</summary>
    public sealed class PriceTypeItem
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
    }
}
