using Belvivex.App.Modules.TaxModule.Enums;
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Modules.TaxModule.Utilities;

/// <summary>
/// توسعه‌دهندهٔ موجودیت TaxInvoices برای دریافت نمایش تسویه
/// </summary>
public static class TaxInvoicesSettlementExtensions
{
    /// <summary>
    /// دریافت اطلاعات نمایش تسویه فاکتور
    /// </summary>
    public static SettlementDisplayAmounts GetSettlementDisplay(this TaxInvoices invoice)
    {
        // A null Setm falls back to settlement type 1; any other stored number is cast to the enum
        // unchecked and passed on as-is.
        return SettlementCalculator.GetDisplayAmounts(
            (TaxEnums.SettlementType)(invoice.Setm ?? 1),
            invoice.Tbill,
            invoice.Tvam,
            invoice.Cap,
            invoice.Insp,
            invoice.Tvop
        );
    }
}
