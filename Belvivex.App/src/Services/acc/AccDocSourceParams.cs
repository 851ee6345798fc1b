/*
 * Builds key-to-value dictionaries that describe the source of an accounting document, with one
 * static method for each kind of invoice or check event. Each method reads fields from the given
 * entity and any extra arguments. Keys come from calls on ela.jfo, nullable amounts fall back to
 * 0, and nullable text falls back to ela.jfo.Y(). The methods share no state and can be called in
 * any order, and each call returns a new dictionary.
 */
namespace Belvivex.App.Services.acc;

using System.Collections.Generic;
using Belvivex.Core.Data.Models;

/// <summary>
/// Centralized helper for building `SourceParameters` for different document types.
/// </summary>
public static class AccDocSourceParams
{
    public static Dictionary<string, object> CreateFromInvoice(Invoices invoice)
    {
        // Nullable invoice amounts count as 0, and the purchase cost is added into the
        // after-discount and tax entries. For example, AfterDiscountAmount 900 with
        // PurchaseCostAmount 50 gives 950, and a null purchase cost leaves 900.
        return new Dictionary<string, object>
        {
            [ela.jfo.aY()] = invoice.Amount,
            [ela.jfo.BF()] = invoice.DiscountAmount ?? 0,
            [ela.jfo.BI()] = (invoice.AfterDiscountAmount ?? 0) + (invoice.PurchaseCostAmount ?? 0),
            [ela.jfo.BG()] = (invoice.TaxAmount ?? 0) + (invoice.PurchaseCostTaxAmount ?? 0),
            [ela.jfo.Bi()] = invoice.TotalAmount,
            [ela.jfo.Iy()] = invoice.PayableAmount,
            [ela.jfo.f()] = invoice.PersonFloatAccountId,
            [ela.jfo.IZ()] = invoice.WarehouseId,
            [ela.jfo.Iz()] = invoice.Id,
            [ela.jfo.iA()] = invoice.DocNo,
        };
    }

    public static Dictionary<string, object> CreateFromCheckPay(CheckPays checkPay)
    {
        // Only CheckTypeId 2 is treated this way here, so a check of that type gives an Amount
        // entry of 0 and every other type carries checkPay.Amount.
        bool isAmanat = checkPay.CheckTypeId == 2;
        return new Dictionary<string, object>
        {
            [ela.jfo.aY()] = isAmanat ? 0 : checkPay.Amount,
            [ela.jfo.h()] = checkPay.FloatAccountId,
            [ela.jfo.ia()] = checkPay.BankName ?? ela.jfo.Y(),
            [ela.jfo.iB()] = checkPay.SerialNumber ?? ela.jfo.Y(),
            [ela.jfo.ib()] = checkPay.SayyadiId ?? ela.jfo.Y(),
        };
    }

    /// <summary>
    /// The checkPay argument is not read, so the entries come only from the bank account id and the
    /// amount passed in.
    /// </summary>
    public static Dictionary<string, object> CreateFromCheckPayPassed(CheckPays checkPay, long bankFloatAccountId, decimal amount)
    {
        return new Dictionary<string, object>
        {
            [ela.jfo.aY()] = amount,
            [ela.jfo.F()] = bankFloatAccountId,
        };
    }

    /// <summary>
    /// The amount comes from the caller rather than from checkPay.Amount, so it can differ from the
    /// check's own amount, and only FloatAccountId is read from the check.
    /// </summary>
    public static Dictionary<string, object> CreateFromCheckPayReturned(CheckPays checkPay, decimal amount)
    {
        return new Dictionary<string, object>
        {
            [ela.jfo.aY()] = amount,
            [ela.jfo.h()] = checkPay.FloatAccountId,
        };
    }

    public static Dictionary<string, object> CreateFromCheckRec(CheckRecs checkRec)
    {
        // Both type 2 and type 3 set the Amount entry to 0, unlike the paid-check builder, which
        // does this only for type 2.
        bool isAmanat = checkRec.CheckTypeId == 2 || checkRec.CheckTypeId == 3;
        return new Dictionary<string, object>
        {
            [ela.jfo.aY()] = isAmanat ? 0 : checkRec.Amount,
            [ela.jfo.G()] = checkRec.FloatAccountId,
            [ela.jfo.ia()] = checkRec.BankName ?? ela.jfo.Y(),
            [ela.jfo.iB()] = checkRec.SerialNumber ?? ela.jfo.Y(),
            [ela.jfo.ib()] = checkRec.SayyadiId ?? ela.jfo.Y(),
        };
    }

    /// <summary>
    /// The first five entries match CreateFromCheckRec's keys and values. The entry under
    /// ela.jfo.I() is added only for a positive id, so null, 0 or a negative id leaves five
    /// entries.
    /// </summary>
    public static Dictionary<string, object> CreateFromCheckRecBounce(CheckRecs checkRec, long? spentToFloatAccountId = null)
    {
        bool isAmanat = checkRec.CheckTypeId == 2 || checkRec.CheckTypeId == 3;
        var dict = new Dictionary<string, object>
        {
            [ela.jfo.aY()] = isAmanat ? 0 : checkRec.Amount,
            [ela.jfo.G()] = checkRec.FloatAccountId,
            [ela.jfo.ia()] = checkRec.BankName ?? ela.jfo.Y(),
            [ela.jfo.iB()] = checkRec.SerialNumber ?? ela.jfo.Y(),
            [ela.jfo.ib()] = checkRec.SayyadiId ?? ela.jfo.Y(),
        };
        if (spentToFloatAccountId.HasValue && spentToFloatAccountId.Value > 0)
        {
            dict[ela.jfo.I()] = spentToFloatAccountId.Value;
        }
        return dict;
    }

    /// <summary>
    /// Unlike the bounce builder, this uses the full Amount whatever the check type, and it stores
    /// the cash desk account id under ela.jfo.d().
    /// </summary>
    public static Dictionary<string, object> CreateFromCheckRecManualCollected(CheckRecs checkRec, long cashDeskFloatAccountId)
    {
        return new Dictionary<string, object>
        {
            [ela.jfo.aY()] = checkRec.Amount,
            [ela.jfo.d()] = cashDeskFloatAccountId,
            [ela.jfo.ia()] = checkRec.BankName ?? ela.jfo.Y(),
            [ela.jfo.iB()] = checkRec.SerialNumber ?? ela.jfo.Y(),
            [ela.jfo.ib()] = checkRec.SayyadiId ?? ela.jfo.Y(),
        };
    }

    public static Dictionary<string, object> CreateFromCheckRecBankCollected(CheckRecs checkRec, long bankFloatAccountId)
    {
        return new Dictionary<string, object>
        {
            [ela.jfo.aY()] = checkRec.Amount,
            [ela.jfo.F()] = bankFloatAccountId,
        };
    }

    /// <summary>
    /// Builds a single-entry dictionary with the full amount, and the check type is not consulted.
    /// </summary>
    public static Dictionary<string, object> CreateFromCheckRecBankDeposited(CheckRecs checkRec)
    {
        return new Dictionary<string, object>
        {
            [ela.jfo.aY()] = checkRec.Amount,
        };
    }

    /// <summary>
    /// Uses the full amount regardless of check type. spentToFloatAccountId is stored even when it
    /// is 0 or negative, unlike the bounce builder, which leaves out non-positive ids.
    /// </summary>
    public static Dictionary<string, object> CreateFromCheckRecSpend(CheckRecs checkRec, long spentToFloatAccountId)
    {
        return new Dictionary<string, object>
        {
            [ela.jfo.aY()] = checkRec.Amount,
            [ela.jfo.I()] = spentToFloatAccountId,
        };
    }
}
