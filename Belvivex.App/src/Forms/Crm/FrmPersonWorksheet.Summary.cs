/*
 * Builds the summary panel of the person worksheet form for the current company and branch. A new
 * call cancels any load still running, then queries the person's worksheet records. For non-admins
 * only rows the current user inserted are read, and the optional from/to dates narrow the range.
 * It counts activities by type, finds the latest manual contact, sums debit minus credit over the
 * linked account chips and asks GetInvoiceAndReceiptStatsAsync for invoice and receipt figures.
 * The results are written into label1 to label5, with cancellation ignored and other errors
 * logged.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.Crm
{
    public partial class FrmPersonWorksheet : BaseForm
    {


        /// <summary>
        /// Each call replaces the form's shared _summaryCts, so only the latest call can finish and
        /// write the labels.
        /// </summary>
        private async Task LoadSummaryAsync()
        {
            CancellationToken token;
            // Cancelling the previous source makes that call's pending query throw
            // OperationCanceledException, which its own catch swallows, so it cannot overwrite
            // newer results.
            if (this._summaryCts != null)
            {
                this._summaryCts.Cancel();
                this._summaryCts.Dispose();
            }
            this._summaryCts = new CancellationTokenSource();
            token = this._summaryCts.Token;

            try
            {
                // A fresh context is made for this load and disposed when the try block ends, and
                // every query reads with AsNoTracking.
                await using DBContext db = await this._dbContextFactory.CreateDbContextAsync(token);
                long companyId = Belvivex.App.Dtos.Session.Current.CompanyId;
                long branchId = Belvivex.App.Dtos.Session.Current.BranchId;

                // Records of this person in the current company and branch
                var worksheetQuery = (from x in db.PersonsWorksheet.AsNoTracking()
                                      where x.PersonId == this._personId
                                      && x.CompanyId == companyId
                                      && x.BranchId == branchId
                                      && !x.IsDeleted
                                      select x);

                // This filter is applied to the shared base query, so for non-admins the counts
                // and the last contact date all come from their own entries only.
                if (!Belvivex.App.Dtos.Session.Current.IsAdmin)
                    worksheetQuery = (from x in worksheetQuery
                                      where x.InsertedBy == Belvivex.App.Dtos.Session.Current.UserId
                                      select x);

                // The from date is an inclusive lower bound on ActivityDate, taken as the helper
                // returns it.
                if (!string.IsNullOrEmpty(this._fromDate))
                {
                    var fromDate = Belvivex.App.Utilities.Helpers.DateTimeHelper.ToGregorianDate(this._fromDate);
                    worksheetQuery = (from x in worksheetQuery
                                      where x.ActivityDate >= fromDate
                                      select x);
                }

                if (!string.IsNullOrEmpty(this._toDate))
                {
                    // The to date is turned into an exclusive bound at the next midnight, so times
                    // late in the last day still match: a to date of 10 March becomes "before 11
                    // March 00:00".
                    var toDate = Belvivex.App.Utilities.Helpers.DateTimeHelper.ToGregorianDate(this._toDate).Date;
                    DateTime toDateExclusive = toDate.AddDays(1);
                    worksheetQuery = (from x in worksheetQuery
                                      where x.ActivityDate < toDateExclusive
                                      select x);
                }

                // One grouped query gives a count and an amount sum per ActivityType, with a null
                // Amount counted as 0.
                var activitySummary = await (from x in worksheetQuery
                                             group x by x.ActivityType into g
                                             select new
                                             {
                                                 ActivityType = g.Key,
                                                 Count = g.Count(),
                                                 TotalAmount = g.Sum((Belvivex.Core.Data.Models.PersonsWorksheet x) => x.Amount ?? 0m)
                                             }).ToListAsync(token);
                // The form may have closed during the await, so it stops before running further
                // queries.
                if (this.IsDisposed)
                {
                    return;
                }

                // Count purchases
                int purchaseCount = activitySummary.Where(x => x.ActivityType == 1).Sum(x => x.Count);

                // Last interaction date
                var lastActivityDate = await (from x in worksheetQuery
                                              where x.Source == (int)AppEnums.WorksheetSource.Manual && (x.ActivityType == (int)AppEnums.WorksheetActivityType.PhoneCall || x.ActivityType == (int)AppEnums.WorksheetActivityType.Meeting || x.ActivityType == (int)AppEnums.WorksheetActivityType.Visit || x.ActivityType == (int)AppEnums.WorksheetActivityType.Sms)
                                              orderby x.ActivityDate descending
                                              select (DateTime?)x.ActivityDate).FirstOrDefaultAsync(token);

                // Get linked accounts and their balances
                List<long> accountIds = this._accountChips.Select(x => x.Id).ToList();
                // A null balance means no accounts are linked, which label4 shows with its own
                // text rather than as zero.
                decimal? balance = null;

                // Balances are computed only from the accounts currently in _accountChips.
                if (accountIds.Count > 0)
                {
                    // Query AccDocDetails for linked accounts
                    var accDocQuery = (from x in db.AccDocDetails.AsNoTracking()
                                       where x.FloatAccountId != null && accountIds.Contains(x.FloatAccountId!.Value) && x.AccDoc!.CompanyId == companyId && x.AccDoc!.BranchId == branchId
                                       select x);

                    // Only the to date limits the balance, so it is the running balance up to that
                    // day, or over all time when no to date is set.
                    if (!string.IsNullOrEmpty(this._toDate))
                    {
                        var toDate = Belvivex.App.Utilities.Helpers.DateTimeHelper.ToGregorianDate(this._toDate).Date;
                        DateTime toDateExclusive = toDate.AddDays(1);
                        accDocQuery = (from x in accDocQuery
                                       where x.AccDoc!.DocDate < toDateExclusive
                                       select x);
                    }

                    // The cast to nullable lets SUM over zero rows return null, and
                    // GetValueOrDefault turns that into 0, so linked accounts with no postings
                    // show a zero balance. Debits of 500 and credits of 200 give 300.
                    decimal? balanceSum = await accDocQuery.SumAsync(x => (decimal?)(x.Debit - x.Credit), token);
                    balance = new decimal?(balanceSum.GetValueOrDefault());
                }

                // The same context, account list and token are passed on, so this call is
                // cancelled along with the rest.
                var (invoiceCount, invoiceTotal, receiptCount, receiptTotal) = await this.GetInvoiceAndReceiptStatsAsync(db, accountIds, token);

                // This is the last cancellation check before the labels are written, so a
                // superseded load stops here.
                token.ThrowIfCancellationRequested();

                // Update general labels
                if (!this.IsDisposed)
                {
                    this.label1.Text = $"{LanguageHelper.GetLocaloizeValue(268)}{purchaseCount}{LanguageHelper.GetLocaloizeValue(206)}";
                    // Amounts use the format string held in localized entry 297, and a zero count
                    // shows a fallback text.
                    this.label2.Text = (invoiceCount > 0) ? $"{LanguageHelper.GetLocaloizeValue(269)}{invoiceCount}{LanguageHelper.GetLocaloizeValue(216)}{invoiceTotal.ToString(LanguageHelper.GetLocaloizeValue(297))}{LanguageHelper.GetLocaloizeValue(207)}" : LanguageHelper.GetLocaloizeValue(281);
                    this.label3.Text = (receiptCount > 0) ? $"{LanguageHelper.GetLocaloizeValue(270)}{receiptCount}{LanguageHelper.GetLocaloizeValue(217)}{receiptTotal.ToString(LanguageHelper.GetLocaloizeValue(297))}{LanguageHelper.GetLocaloizeValue(207)}" : LanguageHelper.GetLocaloizeValue(282);

                    // Calculate unpaid amount using account balances
                    // Positive = customer owes us, Negative = prepayment
                    if (balance.HasValue)
                    {
                        // A balance of 300 is shown with the danger color. A balance of -150 is
                        // shown as 150 with the success color. An exact 0 gets the neutral text
                        // and the background color.
                        if (balance.Value > 0)
                        {
                            this.label4.Text = $"{LanguageHelper.GetLocaloizeValue(271)}{balance.Value.ToString(LanguageHelper.GetLocaloizeValue(297))}{LanguageHelper.GetLocaloizeValue(208)}";
                            this.label4.BackColor = Session.CurrentTheme.DangerBackColor;
                        }
                        else if (balance.Value < 0)
                        {
                            this.label4.Text = $"{LanguageHelper.GetLocaloizeValue(271)}{Math.Abs(balance.Value).ToString(LanguageHelper.GetLocaloizeValue(297))}{LanguageHelper.GetLocaloizeValue(209)}";
                            this.label4.BackColor = Session.CurrentTheme.SuccessBackColor;
                        }
                        else
                        {
                            this.label4.Text = LanguageHelper.GetLocaloizeValue(210);
                            this.label4.BackColor = Session.CurrentTheme.BackgroundColor;
                        }
                    }
                    else
                    {
                        this.label4.Text = LanguageHelper.GetLocaloizeValue(283);
                        this.label4.BackColor = Session.CurrentTheme.BackgroundColor;
                    }

                    // Display days from last record
                    if (lastActivityDate.HasValue)
                    {
                        // Only whole dates are compared, so any activity earlier today gives 0,
                        // which shows a separate text. An activity dated in the future gives a
                        // negative count, which is shown as it is.
                        int daysSinceLast = (DateTime.Today - (lastActivityDate.Value.Date)).Days;
                        this.label5.Text = ((daysSinceLast != 0) ? $"{LanguageHelper.GetLocaloizeValue(273)}{daysSinceLast}{LanguageHelper.GetLocaloizeValue(211)}" : LanguageHelper.GetLocaloizeValue(212));
                    }
                    else
                    {
                        this.label5.Text = LanguageHelper.GetLocaloizeValue(284);
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the labels keep whatever they showed before.
                AppLogger.LogError(ex);
            }
        }
    }
}
