/*
 * Runs product lookups whose price column is either the raw or the discounted price expression.
 * Each method opens a Database, takes a price expression from Price, removes every '@' from it
 * when DbType names Access, and substitutes it into SQL text with SqlServerFormatter. The first
 * method binds the search value and form options as SqlParameters and reads one row. The second
 * adds name and code patterns built from the same text and reads a list.
 */
using System.Data;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Utilities.Logger;

namespace Belvivex.Core.Services;

public partial class ProductService
{

    /// <summary>
    /// Search product with discounted price if available
    /// </summary>
    public async Task<ProductDbInformation?> SearchProductWithDiscountAsync(string searchValue,
        int formID = 0, bool editMode = false, bool isInvoice = true)
    {
        await using var da = new Database();

        // In editMode, we want raw price to avoid double discount or looking at current discount
        // In non-editMode, we want discount price

        var price = editMode
            ? Price.RawArtPrice
            : Price.DiscountedArtPrice;

        // The check ignores case, so "access" also matches; a null or empty DbType keeps the
        // expression with its '@' characters.
        if (!string.IsNullOrEmpty(DatabaseHelper.DbType) &&
            DatabaseHelper.DbType.Equals(DBType.Access.ToString(), StringComparison.OrdinalIgnoreCase))
            price = price.Replace("@", "");

        // The price is inserted into the SQL text rather than bound, which is why its '@' form has
        // to match the database type.
        var sql = new SqlServerFormatter()
            .SqlTextReplace(ProductSearchSql.GetProductDetailSql)
            .AddParameter("price", price)
            .Build();

        // FlagType is read from DatabaseHelper.Balance() on each call; by default formID is 0 and
        // isInvoice is true.
        return await da.GetSingleValue<ProductDbInformation>(sql,
            new SqlParameter("searchValue", searchValue),
            new SqlParameter("FlagType", DatabaseHelper.Balance()),
            new SqlParameter("formID", formID),
            new SqlParameter("isInvoice", isInvoice));
    }


    /// <summary>
    /// Search product by name with discounted price if available
    /// </summary>
    public async Task<List<ProductDbInformation>> SearchProductsWithDiscountAsync(string name)
    {
        await using var da = new Database();

        // This method has no editMode, so it always uses the discounted expression.
        var price = Price.DiscountedArtPrice;
        if (!string.IsNullOrEmpty(DatabaseHelper.DbType) &&
            DatabaseHelper.DbType.Equals(DBType.Access.ToString(), StringComparison.OrdinalIgnoreCase))
            price = price.Replace("@", "");

        // The same name feeds three patterns and the @name parameter, so one input text is matched
        // against the name and both code fields.
        var sql = new SqlServerFormatter()
            .SqlTextReplace(ProductSearchSql.SearchProductsWithDiscountSql)
            .AddParameter("price", price)
            .WithPattern("artName", name)
            .WithPattern("artCode", name)
            .WithPattern("FArtCodeCont", name)
            .Build();

        return await da.GetList<ProductDbInformation>(sql,
            new SqlParameter("name", name));
    }
}
