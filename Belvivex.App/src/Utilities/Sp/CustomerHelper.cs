using Belvivex.App.Dtos;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Utilities.Sp;

/// <summary>
/// Helper class containing shared customer-related business logic
/// </summary>
public static class CustomerHelper
{
    /// <summary>
    /// Calculates the remaining balance for a customer based on their floating account
    /// </summary>
    /// <param name="dbContextFactory">DbContext factory for database operations</param>
    /// <param name="customerId">The customer ID</param>
    /// <param name="asOfDate">The date to calculate balance as of</param>
    /// <returns>Customer's remaining balance (positive means debt, negative means credit)</returns>
    public static async Task<decimal> CalculateCustomerRemainingAsync(
      IDbContextFactory<DBContext> dbContextFactory,
      long customerId,
      DateTime asOfDate)
    {
        // Each call opens its own context from the factory and disposes it on return, so no
        // tracked entities are shared between calls.
        await using var dbContext = dbContextFactory.CreateDbContext();

        // Only lines in the session's current company and fiscal year count. DocDate < asOfDate is
        // strict, so documents dated exactly asOfDate are excluded. For example, debits of 500 and
        // credits of 200 before that date give 300.
        var balance = await dbContext.AccDocDetails
            .Where(d => d.FloatAccountId == customerId &&
                       d.AccDoc.FiscalYearId == Session.Current.FiscalYearId &&
                       d.AccDoc.CompanyId == Session.Current.CompanyId &&
                       d.AccDoc.DocDate < asOfDate)
            .SumAsync(d => (decimal?)(d.Debit - d.Credit));

        // The nullable cast lets a sum over no matching lines come back as null, which becomes 0
        // here, so a customer with no entries reads as balanced.
        return balance ?? 0;
    }

    /// <summary>
    /// Determines if a customer is a debtor (owes money)
    /// </summary>
    /// <param name="dbContextFactory">DbContext factory for database operations</param>
    /// <param name="customerId">The customer ID</param>
    /// <param name="asOfDate">The date to check status as of</param>
    /// <returns>True if customer owes money, false if they have credit or zero balance</returns>
    public static async Task<bool> IsCustomerDebtorAsync(
      IDbContextFactory<DBContext> dbContextFactory,
      long customerId,
      DateTime asOfDate)
    {
        var balance = await CalculateCustomerRemainingAsync(dbContextFactory, customerId, asOfDate);
        return balance > 0;
    }

    /// <summary>
    /// Gets customer balance status as a descriptive string
    /// </summary>
    /// <param name="dbContextFactory">DbContext factory for database operations</param>
    /// <param name="customerId">The customer ID</param>
    /// <param name="asOfDate">The date to check status as of</param>
    /// <returns>"Debtor" if owes money, "Creditor" if has credit, "Balanced" if zero</returns>
    public static async Task<string> GetCustomerBalanceStatusAsync(
      IDbContextFactory<DBContext> dbContextFactory,
      long customerId,
      DateTime asOfDate)
    {
        var balance = await CalculateCustomerRemainingAsync(dbContextFactory, customerId, asOfDate);

        // Only an exact zero counts as "Balanced"; there is no rounding tolerance, so 0.001 is
        // "Debtor".
        if (balance > 0) return "Debtor";
        if (balance < 0) return "Creditor";
        return "Balanced";
    }

    /// <summary>
    /// Gets customer balance with both numeric value and status
    /// </summary>
    /// <param name="dbContextFactory">DbContext factory for database operations</param>
    /// <param name="customerId">The customer ID</param>
    /// <param name="asOfDate">The date to check status as of</param>
    /// <returns>Tuple containing balance amount and status string</returns>
    public static async Task<(decimal Balance, string Status)> GetCustomerBalanceWithStatusAsync(
      IDbContextFactory<DBContext> dbContextFactory,
      long customerId,
      DateTime asOfDate)
    {
        var balance = await CalculateCustomerRemainingAsync(dbContextFactory, customerId, asOfDate);

        // Keep these labels and thresholds in step with GetCustomerBalanceStatusAsync, which maps
        // the same balance to the same strings.
        string status;
        if (balance > 0) status = "Debtor";
        else if (balance < 0) status = "Creditor";
        else status = "Balanced";

        return (balance, status);
    }
}
