/*
 * Builds the list of a company's sale invoices that still have money left to settle, and shows it
 * in DgvData. LoadDataAsync composes the EF query step by step: base filters first, then an
 * optional overdue filter, then an optional search filter. It projects only the needed columns,
 * reads them in one round trip, and then maps each row in memory to UnsettledInvoiceViewModel with
 * a row number, Persian dates and day counts. The nested constant classes hold this form's texts
 * and its money display format.
 */
using Microsoft.EntityFrameworkCore;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;

namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements
{
    public partial class FrmOverdueInvoices
    {
        /// <summary>
        /// Loads the sale invoices of the session's company and fiscal year that are not fully
        /// settled (remaining = payable - settled above zero). In overdue mode only invoices whose
        /// settlement date has passed are listed. The search text matches the invoice number, the
        /// party code/name and the description.
        /// </summary>
        private async Task LoadDataAsync(string? searchText = null)
        {
            // Read once, so the overdue filter and the day counts in the loop use the same date
            // even if a load runs across midnight.
            var today = DateTime.Today;
            // Each load gets its own context, which is disposed when the method ends, after the
            // rows are materialized.
            await using var db = await _dbContextFactory.CreateDbContextAsync();
            // Both checks must hold. An invoice not marked FullySettled but with SettlementAmount
            // equal to PayableAmount is still excluded. A null SettlementAmount counts as 0, so
            // payable 1000 with nothing settled gives 1000 and is listed.
            var query = db.Invoices
                .AsNoTracking()
                .Where(i => i.CompanyId == Current.CompanyId
                         && i.FiscalYearId == Current.FiscalYearId
                         && i.InvoiceTypeId == (long)AppEnums.InvoiceType.Sale
                         && i.SettlementStatusId != (long)AppEnums.InvoiceSettlementStatus.FullySettled
                         && i.PayableAmount - (i.SettlementAmount ?? 0) > 0);

            // A missing due date never counts as overdue, and the comparison is strict, so an
            // invoice due today is not listed yet.
            if (_isOverDue)
                query = query.Where(i => i.SettlementDueDate != null && i.SettlementDueDate < today);

            // Null, empty or whitespace-only text means no search filter.
            if (!string.IsNullOrWhiteSpace(searchText))
            {
                // Surrounding spaces are dropped, so " 125 " searches for "125".
                var term = searchText.Trim();
                // Description is null-checked before Contains. Code and Name are reached through
                // the PersonFloatAccount navigation, which the query resolves in the database.
                query = query.Where(i => i.DocNo.Contains(term)
                                      || (i.Description != null && i.Description.Contains(term))
                                      || i.PersonFloatAccount.Code.Contains(term)
                                      || i.PersonFloatAccount.Name.Contains(term));
            }

            // Invoices without a due date sort by their issue date among the dated ones. Person
            // may be missing, so Mobile and Phone fall back to null instead of failing.
            var rows = await query
                .OrderBy(i => i.SettlementDueDate ?? i.DocDate)
                .Select(i => new
                {
                    i.Id,
                    i.PersonFloatAccountId,
                    i.DocNo,
                    i.DocDate,
                    i.SettlementDueDate,
                    i.PayableAmount,
                    i.SettlementAmount,
                    i.Description,
                    Code = i.PersonFloatAccount.Code,
                    Name = i.PersonFloatAccount.Name,
                    Mobile = i.PersonFloatAccount.Person != null ? i.PersonFloatAccount.Person.MobileNumber : null,
                    Phone = i.PersonFloatAccount.Person != null ? i.PersonFloatAccount.Person.PhoneNumber : null
                })
                .ToListAsync();

            // Capacity is set to the row count, because exactly one view model is added per row.
            var list = new List<UnsettledInvoiceViewModel>(rows.Count);
            // Numbering starts at 1 and follows the sort order of the query.
            int rowNumber = 1;
            foreach (var r in rows)
            {
                // RemainingAmount repeats the formula used by the filter, in memory. DueDays
                // counts from the due date, ignoring time. For example, a due date three days
                // before today gives 3, and a due date of today or later gives 0.
                list.Add(new UnsettledInvoiceViewModel
                {
                    RowNumber = rowNumber++,
                    InvoiceId = r.Id,
                    PersonFloatAccountId = r.PersonFloatAccountId,
                    InvoiceNumber = r.DocNo,
                    InvoiceDate = DateTimeHelper.ToPersianDate(r.DocDate),
                    // Days since the invoice was issued.
                    DaysToMaturity = (today - r.DocDate.Date).Days,
                    PersonFloatAccountCode = r.Code,
                    PersonFloatAccountName = r.Name,
                    MobileNumber = r.Mobile,
                    PhoneNumber = r.Phone,
                    InvoiceAmount = r.PayableAmount,
                    RemainingAmount = r.PayableAmount - (r.SettlementAmount ?? 0),
                    SettlementDeadline = r.SettlementDueDate.HasValue ? DateTimeHelper.ToPersianDate(r.SettlementDueDate.Value) : string.Empty,
                    // Days past the settlement date; 0 while it has not passed.
                    DueDays = r.SettlementDueDate.HasValue && r.SettlementDueDate.Value.Date < today ? (today - r.SettlementDueDate.Value.Date).Days : 0,
                    Description = r.Description
                });
            }

            // The form may be closed while the query is awaited, so the grid is only bound if the
            // form still exists.
            if (!IsDisposed)
                DgvData.DataSource = list;
        }

        /// <summary>
        /// Texts and formats of this form.
        /// </summary>
        private static class AppConstants
        {
            /// <summary>
            /// Shared display formats.
            /// </summary>
            internal static class Common
            {
                /// <summary>
                /// The standard .NET numeric format "N0" shows group separators and no decimals;
                /// for example, 1234567.8 is shown as 1,234,568.
                /// </summary>
                public const string MoneyMask = "N0";
            }

            internal static class FormKindTitles
            {
                /// <summary>
                /// Title text of this form.
                /// </summary>
                public const string SaleInvoicesRegisterList = "فاکتورهای فروش تسویه نشده";
            }

            /// <summary>
            /// Texts shown in this form's message boxes.
            /// </summary>
            internal static class DialogMessages
            {
                public const string NoDataToExport = "داده‌ای برای خروجی وجود ندارد";
                public const string NoDataForChart = "داده‌ای برای نمودار وجود ندارد";
                /// <summary>
                /// Ends with a colon and a space, ready for an error text to be appended.
                /// </summary>
                public const string ChartError = "خطا در نمایش نمودار: ";
            }

            internal static class ErroCode
            {
                public const string ModuleNC_ExportInto_Excel = "خطا در خروجی اکسل";
            }
        }

        /// <summary>
        /// Titles of this form's message boxes.
        /// </summary>
        private static class MessageText
        {
            /// <summary>
            /// Message box titles, kept apart from the message texts in AppConstants.
            /// </summary>
            internal static class Title
            {
                public const string NotFound = "موردی یافت نشد";
                public const string Error = "خطا";
            }
        }
    }
}
