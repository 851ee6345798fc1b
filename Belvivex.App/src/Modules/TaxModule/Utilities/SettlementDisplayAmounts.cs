namespace Belvivex.App.Modules.TaxModule.Utilities;



/// <summary>
/// Exempt settlement types make all five amounts zero in GetDisplayAmounts.
/// </summary>
public sealed record SettlementDisplayAmounts(

    double CashPayment,      // کل پرداخت نقدی

    double ProductFromCash,  // مبلغ کالا از پرداخت نقدی

    double VatFromCash,      // مالیات بر ارزش افزوده پرداخت نقدی

    double ProductFromCredit,// مبلغ تسویه نسیه

    double VatFromCredit     // مالیات بر ارزش افزوده تسویه نسیه

);
