/*
 * Builds the dashboard's debtor summary line from the database. One query joins document details
 * to float accounts of the current company with type 10, sums each account's debits minus credits,
 * and keeps only positive balances, largest first. The text then gives the count, the total
 * balance with the currency name, and up to four names, and is written to the lblDebtors label.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Dtos;
using Belvivex.App.Utilities;

namespace Belvivex.App.Forms.Common
{
    public partial class FrmDashboard : BaseForm
    {
        private async Task LoadDashboardAsync()
        {
            try
            {
                using var db = _dbFactory.CreateDbContext();
                // The cast to long? lets the nullable FloatAccountId match; details with no
                // account id are left out by the inner join.
                var q = from d in db.AccDocDetails
                        join a in db.FloatAccounts
                            on d.FloatAccountId equals (long?)a.Id
                        select new { detail = d, account = a } into x
                        where x.account.CompanyId == Session.Current.CompanyId
                           && x.account.FloatAccountTypeId == 10
                        group x by new
                        {
                            // Grouping on Id as well keeps accounts that share a code and person
                            // name apart.
                            x.account.Id,
                            x.account.Code,
                            PersonName = x.account.Person != null ? x.account.Person.Name : ""
                        } into g
                        select new
                        {
                            // Balance is debits minus credits, e.g. 500 - 200 = 300 is kept, while
                            // 0 or negative is dropped.
                            g.Key.Code,
                            g.Key.PersonName,
                            DebtAmount = g.Sum(e => e.detail.Debit) - g.Sum(e => e.detail.Credit)
                        } into y
                        where y.DebtAmount > 0
                        orderby y.DebtAmount descending
                        select y;

                var rows = await q.ToListAsync();

                int totalCount = rows.Count;
                decimal totalDebt = rows.Sum(r => r.DebtAmount);

                string summary;
                if (totalCount == 0)
                {
                    summary = "هیچ حسابی بدهکار نیست.";
                }
                else
                {
                    // Rows are already sorted by debt, so these are the four largest; a blank
                    // person name falls back to the account code.
                    var topNames = rows.Take(4).Select(r =>
                        string.IsNullOrWhiteSpace(r.PersonName) ? r.Code : r.PersonName);

                    // With 6 debtors this lists four names and then adds that 2 more remain.
                    summary =
                        $"جمع {totalCount} حساب بدهکار با مانده {totalDebt:N0} {Belvivex.Core.Dtos.AppSettingsHolder.GetCurrencyName()} - " +
                        string.Join(" - ", topNames) +
                        (totalCount > 4 ? $" و {totalCount - 4} مورد دیگر" : "");
                }

                LblData("lblDebtors", summary);
            }
            catch (Exception ex)
            {
                // Any failure replaces the label text with an error message, and the exception is
                // logged.
                LblData("lblDebtors", "خطا در دریافت اطلاعات");
                Logger.AppLogger.LogError(ex);
            }
        }
    }
}
