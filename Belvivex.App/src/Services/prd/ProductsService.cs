using Belvivex.Core.Data;

namespace Belvivex.App.Services.prd
{
    /// <summary>Product codes (quick add of a product in the main window).</summary>
    public static class ProductsService
    {
        /// <summary>
        /// Next serial product code: one more than the highest numeric code of the Products table
        /// ("1" for an empty table); codes that are not numbers are not counted.
        /// </summary>
        public static string GenerateNextSerialCode(DBContext context)
        {
            long max = 0;
            foreach (var code in context.Products.Select(p => p.Code).ToList())
            {
                if (long.TryParse(code?.Trim(), out var n) && n > max)
                    max = n;
            }
            return (max + 1).ToString();
        }
    }
}
