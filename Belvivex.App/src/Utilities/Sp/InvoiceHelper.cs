/*
 * Maps each invoice type to fixed pos and stock operation ids, plus a document type id looked up
 * in AccDocTypeCache by the name of the matching SystemDocType member.
 */
using static Belvivex.Core.Constants.AppEnums;
using Belvivex.App.Dtos;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Utilities.Cache;

namespace Belvivex.App.Utilities.Sp;

public static class InvoiceHelper
{
    /// <summary>
    /// Gets all operation type IDs for a given invoice type by resolving all document types
    /// </summary>
    /// <param name="invoiceType">The invoice type enum</param>
    /// <returns>Tuple of (posOpType, stockOpType, docTypeId)</returns>
    public static (long posOpTypeId, long stockOpTypeId, long docTypeId) GetOperationTypeIds(InvoiceType invoiceType)
    {
        // These zero values are never returned, because every case assigns all three or throws.
        long posOpType = 0;
        long stockOpType = 0;
        long docType = 0;

        // Sale and PurchaseReturn share stock operation id 2, and Purchase and SaleReturn share 1,
        // while each type has its own pos operation id.
        switch (invoiceType)
        {
            case InvoiceType.Sale:
                posOpType = 1;
                stockOpType = 2;
                // ToString gives the enum member's name, so renaming a SystemDocType member
                // changes the cache key.
                docType = AccDocTypeCache.TryGetId(SystemDocType.SalesInvoice.ToString());
                break;

            case InvoiceType.Purchase:
                posOpType = 2;
                stockOpType = 1;
                docType = AccDocTypeCache.TryGetId(SystemDocType.PurchaseInvoice.ToString());
                break;

            case InvoiceType.SaleReturn:
                posOpType = 3;
                stockOpType = 1;
                docType = AccDocTypeCache.TryGetId(SystemDocType.SalesReturnInvoice.ToString());
                break;

            case InvoiceType.PurchaseReturn:
                posOpType = 4;
                stockOpType = 2;
                docType = AccDocTypeCache.TryGetId(SystemDocType.PurchaseReturnInvoice.ToString());
                break;

            // Reached by values outside the four cases, such as an integer cast to InvoiceType.
            default:
                throw new ArgumentException($"Invalid invoice type: {invoiceType}", nameof(invoiceType));
        }

        return (posOpType, stockOpType, docType);
    }
}
