/*
 * Fills the dashboard's summary labels with text built from the database: orders that have no
 * invoice, checks with no linked document, unread notifications and the newest unseen SMS. Each
 * loader opens and disposes its own context from the factory, queries it, builds a text block and
 * hands it to Set under a fixed label name. The order and check loaders limit rows to the
 * session's company, branch and fiscal year. The notification and SMS loaders first check access
 * codes and remove their tab pages instead of querying when access is denied. A failure in any
 * loader puts an error text in its label and logs the exception.
 */
using System.Globalization;
using Belvivex.App.Dtos;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;


namespace Belvivex.App.Forms.Common;

public partial class FrmDashboard
    : BaseForm
{
    /// <summary>
    /// Lists the four newest orders by DocDate that have no invoice. The heading count and sum
    /// cover the whole filtered set, not only the four rows shown.
    /// </summary>
    private async Task LoadRecentInvoicesAsync()
    {
        try
        {
            // Each loader gets its own short-lived context, so loaders never share a context
            // instance.
            using var _uow = _DbContextFactory.CreateDbContext();

            var baseQuery = _uow.Orders
                .Where(i => i.CompanyId == Session.Current.CompanyId &&
                            i.BranchId == Session.Current.BranchId &&
                            i.FiscalYearId == Session.Current.FiscalYearId &&
                            !i.Invoices.Any());

            // baseQuery is run three times, once each for the page of rows, the count and the sum,
            // so each is a separate database query.
            var items = await baseQuery
                .OrderByDescending(x => x.DocDate)
                .Take(4)
                .Select(i => new { i.DocDate, PersonName = i.PersonFloatAccount.Person.Name, DatePersian = DateTimeHelper.ToPersianDate(i.DocDate), i.TotalAmount })
                .ToListAsync();
            var count = await baseQuery.CountAsync();
            var total = await baseQuery.SumAsync(x => x.TotalAmount);

            // Both count and total are formatted with the "C" currency specifier under the current
            // culture.
            var txt = $"لیست آخرین فاکتورهای بدون چاپ" +
                      $" ({count:C} عدد به ارزش {total:C} {AppSettingsHolder.GetCurrencyName()})" + "\n\n";
            if (items.Any())
            {
                foreach (var i in items)
                {
                    // Names longer than 17 characters keep their first 17 characters plus an
                    // ellipsis, so a 20-character name shows 17 characters and "...". A null name
                    // would throw here, and the catch block would show the error text.
                    var personName = i.PersonName.Length > 17
                        ? string.Concat(i.PersonName.AsSpan(0, 17), "...")
                        : i.PersonName;

                    txt += $"{i.DatePersian} ، {personName} ، {i.TotalAmount:C} {AppSettingsHolder.GetCurrencyName()}" + "\n";
                }
                // For example, with count 9, four rows are listed and the tail reports 5 more.
                if (count > 4)
                    txt += $"\n و {count - 4} فاکتور دیگر";
            }
            else
                txt += "هیچ فاکتوری وجود ندارد" + "\n";

            Set("lblRecordRecentInvoices", txt);
        }
        catch (Exception e)
        {
            // The exception is logged and not rethrown, so a caller awaiting this method never
            // sees it.
            Set("lblRecordRecentInvoices", "خطا در بازیابی اطلاعات");
            AppLogger.LogError(e);
        }
    }
    /// <summary>
    /// Takes checks with no buy or sell document. Guarantee checks are included only while
    /// CheckGuaranteeReceiveDate is null. The six newest by DocDate are listed, each showing its
    /// due date.
    /// </summary>
    private async Task LoadRecentChecksAsync()
    {
        try
        {
            using var _uow = _DbContextFactory.CreateDbContext();

            var baseQuery = _uow.CheckRecs
                .Where(i => i.CompanyId == Session.Current.CompanyId &&
                            i.BranchId == Session.Current.BranchId &&
                            i.FiscalYearId == Session.Current.FiscalYearId &&
                            i.BuyOrSellDocument == null &&
                            (!i.IsPersonGuaranteeCheck || i.IsPersonGuaranteeCheck && i.CheckGuaranteeReceiveDate == null));

            var items = await baseQuery
                .OrderByDescending(x => x.DocDate)
                .Take(6)
                .Select(i => new { i.PersonName, i.Amount, Type = i.CheckType == 31 ? "گذراندنی" : "گرفتنی", DatePersian = DateTimeHelper.ToPersianDate(i.CheckDueDate), i.CheckId })
                .ToListAsync();

            var count = await baseQuery.CountAsync();

            var total = await baseQuery.SumAsync(x => x.Amount);

            // Counts and amounts use the form's culture with "$" removed, and the configured
            // currency name is appended.
            var txt = $"{"ليست آخرين چك های بدون سند".Localize(startCase: true)}" + "\n" +
                      $"{count.ToString("C", culture).Remove("$")} چک به ارزش {total.ToString("C", culture).Remove("$")} {AppSettingsHolder.GetCurrencyName()}" + "\n\n";
            if (items.Any())
            {
                foreach (var i in items)
                {

                    var personName = i.PersonName.Length > 17
                        ? string.Concat(i.PersonName.AsSpan(0, 17), "...")
                        : i.PersonName;

                    txt += $"{personName} ، {i.DatePersian} ، {i.Type} ، {i.Amount.ToString("C", culture).Remove("$")} {AppSettingsHolder.GetCurrencyName()}" + "\n";
                }
                // For example, with count 10, six rows are shown and the tail reports 4 more.
                if (count > 6)
                    txt += $"\n و {count - 6} چک دیگر";
            }
            else
                txt += "هیچ چکی وجود ندارد" + "\n";

            Set("lblRecordRecentPendingChecks", txt);
        }
        catch (Exception e)
        {
            Set("lblRecordRecentPendingChecks", "خطا در بازیابی اطلاعات");
            AppLogger.LogError(e);
        }
    }    

    private void SetFrmText()
    {
        // The title is made of the localized current text, the company name, the fiscal year's
        // start and end dates with month names, and the fiscal year name.
        this.Text = $"{Text.Localize()} {Session.Current.Company.Name}    {DateTimeHelper.ToPersianDateMonthName(Session.Current.FromDateFiscalYear)} الی {DateTimeHelper.ToPersianDateMonthName(Session.Current.ToDateFiscalYear)} سال {Session.Current.FiscalYear.Name}";
    }
    private async Task LoadRecordNotifications()
    {
        string code = CodeAccessLevelsHelper.CreateLevelPath(menuCodesDTO.NotificationsCode);
        // Without notification access, both the notification and SMS tab pages are removed and no
        // query runs.
        if (!Session.Current.Access(code))
        {
            helper.RemoveTabPages(tabHomePage, "tpfNotificationsReceiveds", "tpfSmssReceiveds");
            return;
        }
        try
        {
            using var _uow = _DbContextFactory.CreateDbContext();
            DateTime currentDate = DateTime.Now;

            // Computed once as the fallback time for notifications with no CreatedAt; the
            // invariant "T" pattern gives HH:mm:ss.
            string currentTime = currentDate.ToString("T", CultureInfo.InvariantCulture);

            var baseQuery = _uow.Notifications
                .Where(n => (bool)(n.IsUrgent) || n.NotificationRegards.Any(r => r.ToRoleId == AppSettingsHolder.UserInformation.RoleId));

            // Beyond baseQuery, rows must have a regard for the user's role and no regard row
            // carrying the current user's id. Because of this, urgent notifications not addressed
            // to the role are dropped.
            var unreadNotifications = await baseQuery
                .Where(i => i.NotificationRegards.Any(nr => nr.ToRoleId == AppSettingsHolder.UserInformation.RoleId)
                    && !i.NotificationRegards.Any(ur => ur.UserId == AppSettingsHolder.UserId))
                .OrderByDescending(x => x.CreatedAt)
                .Select(i => new
                {
                    PersianDate = i.CreatedAt != null ? DateTimeHelper.ToPersianDate(i.CreatedAt) : currentDate.ToPersianDate(),
                    Time = i.CreatedAt != null
                        ? i.CreatedAt.Value.ToString("T", CultureInfo.InvariantCulture)
                        : currentTime,
                    i.Title,
                    i.Message
                })
                .ToListAsync();

            var count = unreadNotifications.Count;

            var message = "ليست اعلان ها";

            if (unreadNotifications.Any())
            {
                foreach (var n in unreadNotifications)
                {
                    message += "\n\r" + n.Message;
                    message += $"\n\r{n.Title} ، {n.PersianDate} در ساعت {n.Time}" + "\r\n";
                }
            }
            else
            {
                // An empty result replaces the heading entirely instead of being appended to it.
                message = "هیچ اعلانی از شما بازدید نشده است";
            }

            Set("lblRecordNotifications", message);
        }
        catch (Exception e)
        {
            Set("lblRecordNotifications", "خطا در ارتباط با سرور");
            AppLogger.LogError(e);
        }
    }
    private async Task LoadRecordReceivedSms()
    {
        string code = CodeAccessLevelsHelper.CreateLevelPath(menuCodesDTO.SmssCode);
        // Without SMS access, only the SMS tab is removed.
        if (!Session.Current.Access(code))
        {
            helper.RemoveTabPages(tabHomePage, "tpfSmssReceiveds");
            return;
        }
        try
        {
            using var _uow = _DbContextFactory.CreateDbContext();

            // Takes unseen messages whose number matches any of the user's phone, landscape or
            // work number.
            var baseQuery = _uow.Smss
                .Where(i => !i.Seen && (i.PhoneNumber == Session.Current.User.PhoneNumber ||
                    i.PhoneNumber == Session.Current.User.LandScapesNumbers ||
                    i.PhoneNumber == Session.Current.User.WorkPhoneNumber));

            // Only the newest message by SendAt is fetched and shown with its Persian date.
            var item = await baseQuery
               .OrderByDescending(r => r.SendAt).Select(i => new { i.PhoneNumber, i.Message, i.SendAt })
               .FirstOrDefaultAsync();

            var count = await baseQuery.CountAsync();

            if (item != null)
            {
                var txt = $"پيام هايي که از طرف شما مشاهده نشده است" + "\r\n" +
                    $"این اولین پيام شماست" + "\r\n\r\n" +
                    $"{item.Message}" + "\r\n" +
                    $"{DateTimeHelper.ToPersianDate(item.SendAt)}";

                Set("lblRecordReceivedSms", txt + "\r\n");
            }
            else
            {
                Set("lblRecordReceivedSms", "پيام جديدي وجود ندارد");
            }
        }
        catch (Exception e)
        {
            // On failure the label shows a connection error text and the exception is logged.
            Set("lblRecordReceivedSms", "خطا در ارتباط با سرور");
            AppLogger.LogError(e);
        }
    }
}
