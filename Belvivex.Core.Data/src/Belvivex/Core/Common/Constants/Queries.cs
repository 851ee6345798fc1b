namespace Belvivex.Core.Common.Constants;

/// <summary>
/// SQL text sent as is (FromSqlRaw); {0}, {1}, ... are passed as parameters.
/// </summary>
public static class Queries
{
    /// <summary>
    /// The order with the highest all-digit DocNo of one company ({0}), branch ({1}) and fiscal year
    /// ({2}); no row when there is none. DocNos with other characters (prefixes, suffixes) are skipped.
    /// </summary>
    public const string ORDERS_GET_MAX_NUMERIC_DOC_NO_BY_SCOPE =
        "SELECT TOP 1 * FROM [sp].[Orders] " +
        "WHERE [CompanyId] = {0} AND [BranchId] = {1} AND [FiscalYearId] = {2} " +
        "AND LEN([DocNo]) > 0 AND TRANSLATE([DocNo], '0123456789', '##########') = REPLICATE('#', LEN([DocNo])) " +
        "ORDER BY CAST([DocNo] AS BIGINT) DESC";
}
