/*
 * Holds application-wide defaults in one settings object and keeps a single shared instance of it,
 * with the signed-in user's name, in static properties that any code can read or replace. The
 * currency name is looked up from whichever settings object is current at call time, so assigning
 * a new CurrentSettings changes it at once.
 */
namespace Belvivex.Core.Dtos;

using Constants;
using ds;

public class SettingsDto
{
    public long DefaultSettellmentDays { get; set; } = 1L;
    public string DefaultPhoneRegion { get; set; } = ei.D();
    public string DefaultBackupPath { get; set; } = ei.d();
    public long DefaultPriceTypeId { get; set; } = 1L;
    public long DefaultProductTypeId { get; set; } = 1L;
    public long DefaultProductFloatAccountTypeId { get; set; } = 17L;
    public bool AutoConfirmSaleOrder { get; set; } = true;
    public decimal DefaultVatRate { get; set; } = 10;
    public AppEnums.CurrencyType DefaultCurrency { get; set; } = AppEnums.CurrencyType.Rial;
    public AppEnums.CostPriceCalculationMethod DefaultCostPriceCalculationMethod { get; set; } = AppEnums.CostPriceCalculationMethod.WeightedAverage;
    public long DefaultPersonFloatAccountId { get; set; } = 0;
    public long DefaultCashDeskFloatAccountId { get; set; } = 0;
    /// <summary>
    /// No initializer here, so the discount rate starts at 0 and the VAT flag starts false.
    /// </summary>
    public decimal DefaultDiscountRate { get; set; }
    public bool CalculateVatByDefault { get; set; }
    /// <summary>New order lines take DefaultDiscountRate only when this is on.</summary>
    public bool CalculateDiscountByDefault { get; set; }
    /// <summary>Prices are in a foreign currency when the default currency is neither rial nor toman.</summary>
    public bool IsForeignCurrency => DefaultCurrency != AppEnums.CurrencyType.Rial && DefaultCurrency != AppEnums.CurrencyType.Toman;
    /// <summary>Enter in an empty product code box of the sale order opens the product picker.</summary>
    public bool CanOpenProductSelectionFormWhenSaleOrderCodeFieldIsEmpty { get; set; } = true;
    /// <summary>The title the person list's report gives its persons (FrmPersonList, SP_RPT_PersonList).</summary>
    public string PersonTitle { get; set; } = string.Empty;
}

public static class AppSettingsHolder
{
    /// <summary>
    /// Starts as a new SettingsDto carrying the defaults above, so reads before any assignment get
    /// those values instead of null. Assigning replaces the whole object for every caller, and
    /// nothing here locks access to it.
    /// </summary>
    public static SettingsDto CurrentSettings { get; set; } = new SettingsDto();
    /// <summary>Full name of the signed-in user, printed on documents.</summary>
    public static string UserFullName { get; set; } = string.Empty;
    /// <summary>
    /// Reads CurrentSettings on each call, so it follows the latest assigned settings; with the
    /// default Rial it returns what AppEnumHelper.GetName gives for Rial.
    /// </summary>
    public static string GetCurrencyName() => Belvivex.Core.Constants.AppEnumHelper.GetName(CurrentSettings.DefaultCurrency);
}
