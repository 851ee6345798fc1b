using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Services.sp
{
    /// <summary>
    /// Invoice kinds the sale invoice form opens with; each value is the invoice type id it is
    /// saved under (AppEnums.InvoiceType).
    /// </summary>
    public enum InvoiceTypeEnums : long
    {
        /// <summary>فاکتور فروش نقدی مستقیم</summary>
        FactorForoshCashDirect = (long)AppEnums.InvoiceType.Sale,
    }

    public static class InvoiceTypeEnumsExtensions
    {
        public static long GetId(this InvoiceTypeEnums invoiceType) => (long)invoiceType;
    }

    public static class CommonService
    {
        /// <summary>The invoice kind for an invoice type id, named as AppEnums.InvoiceType names it.</summary>
        public static InvoiceTypeInfo CreateInvoiceType(long invoiceTypeId)
        {
            var kind = (AppEnums.InvoiceType)invoiceTypeId;
            return new InvoiceTypeInfo
            {
                Id = invoiceTypeId,
                Code = kind.ToString(),
                Name = AppEnumHelper.GetName(kind)
            };
        }
    }
}
