/*
 * View models of the settlement allocation manager: unsettled invoices, unused payment sources,
 * and totals over both. Each keeps raw amounts and dates beside read-only display texts. Amounts
 * use the N0 format and dates go through DateTimeHelper.ToPersianDate. Status texts are derived
 * from the amounts rather than the stored status.
 */
using System;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;

namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements
{
    public class UnsettledInvoiceViewModel
    {
        public long InvoiceId { get; set; }
        public long PersonFloatAccountId { get; set; }
        public string PersonFloatAccountName { get; set; }
        public string DocNo { get; set; }
        public DateTime DocDate { get; set; }
        public string PersianDocDate => DateTimeHelper.ToPersianDate(DocDate);
        public string CustomerName { get; set; }
        public decimal TotalAmount { get; set; }
        /// <summary>
        /// N0 adds the culture's thousands separators and rounds to whole units, so 1234.6 shows as
        /// 1,235.
        /// </summary>
        public string TotalAmountDisplay => TotalAmount.ToString(AppInputKeySettings.DecimalFormat);
        public decimal SettledAmount { get; set; }
        public string SettledAmountDisplay => SettledAmount.ToString(AppInputKeySettings.DecimalFormat);
        public decimal RemainingAmount { get; set; }
        public string RemainingAmountDisplay => RemainingAmount.ToString(AppInputKeySettings.DecimalFormat);
        public AppEnums.InvoiceSettlementStatus SettlementStatus { get; set; }
        public long? SettlementStatusId { get; set; }
        /// <summary>
        /// Compares the stored status id with 3 directly and does not read SettlementStatus, so the
        /// two can disagree.
        /// </summary>
        public bool IsFullySettledInDatabase => SettlementStatusId == 3;

        public DateTime? DueDate { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Checked in order. Nothing remaining (or a negative remainder) gives the first text, a
        /// remainder equal to the total gives the second, and anything between gives the third. An
        /// invoice of 0 with 0 remaining takes the first.
        /// </summary>
        public string StatusDisplay => RemainingAmount <= 0 ? "تسویه شده" :
                                       RemainingAmount == TotalAmount ? "تسویه نشده" : "نسبتاً تسویه شده";
    }

    public class UnusedSourceViewModel
    {
        public long SourceId { get; set; }
        public long SourceTypeId { get; set; }
        public string SourceType { get; set; }
        public string SourceDisplayName { get; set; }
        public string DocNo { get; set; }
        public string TransactionNo { get; set; }
        public string BankName { get; set; }
        public string BankBranch { get; set; }
        public decimal TotalAmount { get; set; }
        public string TotalAmountDisplay => TotalAmount.ToString(AppInputKeySettings.DecimalFormat);
        public decimal UsedAmount { get; set; }
        public string UsedAmountDisplay => UsedAmount.ToString(AppInputKeySettings.DecimalFormat);
        public decimal RemainingAmount { get; set; }
        public string RemainingAmountDisplay => RemainingAmount.ToString(AppInputKeySettings.DecimalFormat);
        public string Status { get; set; }
        /// <summary>
        /// Unlike invoices, the middle case depends on UsedAmount. A source with 500 remaining and
        /// 200 used is partial, one with nothing used takes the last text, and a zero or negative
        /// remainder wins over both.
        /// </summary>
        public string StatusDisplay => RemainingAmount <= 0 ? "تسویه شده" :
                                       UsedAmount > 0 ? "نسبتاً تسویه شده" : "تسویه نشده";
        public DateTime? DocDate { get; set; }
        /// <summary>
        /// A missing date shows as fixed placeholder text instead of an empty cell.
        /// </summary>
        public string PersianDocDate => DocDate.HasValue ? DateTimeHelper.ToPersianDate(DocDate.Value) : "ندارد";
        public DateTime? DueDate { get; set; }
        public string PersianDueDate => DueDate.HasValue ? DateTimeHelper.ToPersianDate(DueDate.Value) : "ندارد";

        private DateTime? _effectiveDate;
        /// <summary>
        /// Until a value is set, falls back to DueDate, then DocDate; setting null brings the
        /// fallback back.
        /// </summary>
        public DateTime? EffectiveDate
        {
            get => _effectiveDate ?? DueDate ?? DocDate;
            set => _effectiveDate = value;
        }
        /// <summary>
        /// EffectiveDate already applies the fallbacks, so the placeholder shows only when all
        /// three dates are null.
        /// </summary>
        public string PersianEffectiveDate => EffectiveDate.HasValue
            ? DateTimeHelper.ToPersianDate(EffectiveDate.Value)
            : DueDate.HasValue ? DateTimeHelper.ToPersianDate(DueDate.Value)
            : DocDate.HasValue ? DateTimeHelper.ToPersianDate(DocDate.Value)
            : "ندارد";

        public long PersonFloatAccountId { get; set; }
        public string AccountOwner { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Matches StatusDisplay: only a positive remainder counts as available.
        /// </summary>
        public bool IsAvailable => RemainingAmount > 0;
    }

    public class SettlementStatisticsViewModel
    {
        public int TotalInvoices { get; set; }
        public int UnsettledInvoices { get; set; }
        public int PartiallySettledInvoices { get; set; }
        public int FullySettledInvoices { get; set; }
        public decimal TotalRemainingAmount { get; set; }
        public string TotalRemainingDisplay => TotalRemainingAmount.ToString(AppInputKeySettings.DecimalFormat);
        public decimal TotalSettledAmount { get; set; }
        public string TotalSettledDisplay => TotalSettledAmount.ToString(AppInputKeySettings.DecimalFormat);
        public int TotalAvailableSources { get; set; }
        public decimal TotalSourcesRemaining { get; set; }
        public string TotalSourcesRemainingDisplay => TotalSourcesRemaining.ToString(AppInputKeySettings.DecimalFormat);
        public decimal TotalSourcesAmount { get; set; }
        public string TotalSourcesAmountDisplay => TotalSourcesAmount.ToString(AppInputKeySettings.DecimalFormat);
        /// <summary>
        /// Settled share of remaining plus settled, truncated. 300 settled and 700 remaining give
        /// 30, and 1 of 3 gives 33. A zero total returns 0 instead of dividing by zero.
        /// </summary>
        public int ProgressPercentage
        {
            get
            {
                decimal total = TotalRemainingAmount + TotalSettledAmount;
                if (total == 0) return 0;
                return (int)((TotalSettledAmount / total) * 100);
            }
        }
    }
}
