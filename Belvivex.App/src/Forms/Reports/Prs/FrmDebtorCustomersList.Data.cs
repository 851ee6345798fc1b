/*
 * Loads the debtor list of the current company into the grid on demand, optionally narrowed by a
 * search text. One call builds a database query, computes each person account's balance in the
 * database, keeps only positive balances, maps them to view models and binds them. A per-call
 * cancellation source is published in _statisticsCts for the length of the load and removed
 * afterwards. Failures are logged and shown, while a cancelled load ends silently and leaves the
 * grid as it was.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Logger;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Reports.Prs
{
    public partial class FrmDebtorCustomersList
    {
        /// <summary>
        /// Lists the person float accounts of the current company whose posted balance
        /// (debit minus credit over their accounting document lines) is above zero, largest debt
        /// first. The search text filters by account code, account name, mobile or phone.
        /// While a load runs, <c>_statisticsCts</c> is set, so live-search changes are dropped
        /// until it ends.
        /// </summary>
        private async Task LoadDataAsync(string searchText = "")
        {
            // Each call has its own token source, so a cancelled or finished load never affects
            // the token of another load.
            var cts = new CancellationTokenSource();
            _statisticsCts = cts;
            try
            {
                // The grid stays disabled while the query runs and is re-enabled in finally,
                // whatever the outcome.
                if (!IsDisposed) grdDebtorCustomers.Enabled = false;
                var companyId = Session.Current.CompanyId;

                // A fresh context per load, disposed when the method returns.
                await using var db = await _dbContextFactory.CreateDbContextAsync(cts.Token);
                var query = db.FloatAccounts
                    .AsNoTracking()
                    .Where(fa => fa.PersonId != null && fa.CompanyId == companyId);

                if (!string.IsNullOrWhiteSpace(searchText))
                {
                    // Trimmed so leading or trailing spaces typed in the search box do not stop
                    // matches.
                    var text = searchText.Trim();
                    query = query.Where(fa =>
                        fa.Code.Contains(text) ||
                        fa.Name.Contains(text) ||
                        (fa.Person.MobileNumber != null && fa.Person.MobileNumber.Contains(text)) ||
                        (fa.Person.PhoneNumber != null && fa.Person.PhoneNumber.Contains(text)));
                }

                var balances = await query
                    .Select(fa => new
                    {
                        fa.Id,
                        fa.Code,
                        fa.Name,
                        Debt = fa.AccDocDetails.Sum(d => (decimal?)(d.Debit - d.Credit)) ?? 0m,
                        fa.Person.MobileNumber,
                        fa.Person.PhoneNumber,
                        fa.IsActive,
                        fa.PersonId
                    })
                    .Where(x => x.Debt > 0)
                    .OrderByDescending(x => x.Debt)
                    .ToListAsync(cts.Token);

                // The query already excludes accounts without a person, so the ?? 0 fallback for
                // PersonId is never reached by these rows.
                var rows = balances.Select(x => new DebtorCustomerViewModel
                {
                    PersonFloatAccountId = x.Id,
                    PersonFloatAccountCode = x.Code,
                    PersonFloatAccountName = x.Name,
                    DebtAmount = x.Debt,
                    MobileNumber = x.MobileNumber,
                    PhoneNumber = x.PhoneNumber,
                    IsActive = x.IsActive,
                    PersonId = x.PersonId ?? 0
                }).ToList();

                // The form may have closed during the await; touching its controls after that
                // would fail.
                if (IsDisposed) return;
                _lastFilteredData = rows;
                // The old binding is cleared before the new list is bound, and totals are
                // refreshed only after the new rows are in place.
                grdDebtorCustomers.DataSource = null;
                grdDebtorCustomers.DataSource = _lastFilteredData;
                grdDebtorCustomers.UpdateTotals();
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                    CustomMessageBox.Show("خطا در بارگیری بدهکاران: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // A later load may already have replaced the field with its own source; it is
                // cleared only if it still holds this call's source.
                if (ReferenceEquals(_statisticsCts, cts)) _statisticsCts = null;
                cts.Dispose();
                if (!IsDisposed) grdDebtorCustomers.Enabled = true;
            }
        }
    }
}
