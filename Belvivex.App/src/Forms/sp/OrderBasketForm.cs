using Microsoft.Extensions.DependencyInjection;
using Belvivex.App.Services.sp;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Forms.sp;

/// <summary>
/// Card payment of a saved order: created with the order reference, customer, amount and cash desk, it
/// records the payment (card / POS) through ISaleOrderService.NewCashPayment.
/// </summary>
public class OrderBasketForm : Form
{
    public OrderBasketForm(string? refDocNo, string? refDocNoBasedStyle, long accountId, decimal amount, long openingCashId)
    {
        Payment = new Invoices
        {
            RefDocNo = refDocNo,
            RefDocNoBasedStyle = refDocNoBasedStyle,
            AccountId = accountId,
            Amount = amount,
            OpeningCashId = openingCashId,
            TransactionTypeId = (long)AppEnums.InvoiceSettlementType.PosMachine
        };
        Recorded = RecordAsync();
    }

    public Invoices Payment { get; }

    /// <summary>Completes with true once the payment row is written.</summary>
    public Task<bool> Recorded { get; }

    private async Task<bool> RecordAsync()
    {
        try
        {
            var service = Program.ServiceProvider.GetRequiredService<ISaleOrderService>();
            return await service.NewCashPayment(Payment.OpeningCashId, Payment);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, "پرداخت کارتی سفارش");
            return false;
        }
    }
}
