/*
 * Row and result types of the maturity calculator. MaturityDetailDisplayModel rows fill the list
 * the grid binds. The grid builds its columns from these public properties, with the ids, flags
 * and alias properties hidden. On save, each row becomes one stored detail. The suggestion classes
 * carry the input and output of the automatic suggestion step.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using System;
using System.Collections.Generic;

namespace Belvivex.App.Forms.sp.OrderPaymentMaturity
{
    public partial class FrmOrderMaturityCalculator : BaseForm
    {
        #region Helper Classes

        /// <summary>
        /// Display model for payment details in DataGridView
        /// </summary>
        public class MaturityDetailDisplayModel
        {
            public int RowNumber { get; set; }
            public long SourceTypeId { get; set; }
            public long? MaturityDetailId { get; set; }
            /// <summary>
            /// Holds the enum display name, not its value. On save, ResolveSourceTypeId maps it
            /// back by matching names, and text that matches no name is stored as
            /// IncalculableMaturity.
            /// </summary>
            public string PaymentType { get; set; }
            public string EffectiveDate { get; set; }
            /// <summary>
            /// Saving writes this value, not the EffectiveDate text that the grid shows.
            /// </summary>
            public DateTime EffectiveDateValue { get; set; }
            public decimal Amount { get; set; }
            public int DaysDiff { get; set; }
            /// <summary>
            /// Combined with Amount into the order's maturity: rows of 100 and 300 with weighted
            /// days of 1000 and 9000 give floor(10000 / 400) = 25 days. When the amounts sum to
            /// zero, the result is 0.
            /// </summary>
            public decimal WeightedDays { get; set; }
            public bool IsFromExistingCalculation { get; set; }

            // پیشنهادات و مذاکرات
            public AppEnums.OrderMaturityDetailStatus Status { get; set; }
            public string Description { get; set; }

            // Helper properties
            public bool IsSuggested => Status == AppEnums.OrderMaturityDetailStatus.Suggested;
            public bool IsNegotiated => Status == AppEnums.OrderMaturityDetailStatus.Negotiated;
            public bool IsEditable => IsSuggested || IsNegotiated; // هر دو قابل ویرایش
            /// <summary>
            /// The visible status column; Status itself and the flags derived from it are hidden.
            /// </summary>
            public string StatusDisplay => AppEnumHelper.GetName(Status);

            /// <summary>The row amount the totals and the average sum (FrmOrderMaturityCalculator.cs).</summary>
            public decimal DetailAmount => Amount;
            /// <summary>Amount x days (WeightedDays), the numerator of the weighted average maturity.</summary>
            public decimal WeightedSum => WeightedDays;
        }

        public class SuggestionParameters
        {
            public int NewDocumentCount { get; set; }
            public int IntervalDays { get; set; }
            public int TargetMaturityDays { get; set; }
            public decimal RemainingAmount { get; set; }
            public string PaymentType { get; set; }
        }

        public class MaturitySuggestionResult
        {
            /// <summary>
            /// Starts empty, so callers can add items without a null check.
            /// </summary>
            public List<NewMaturitySuggestion> NewSuggestedItems { get; set; } = new();
            public decimal FinalAverageDays { get; set; }
            public int Difference { get; set; }
            public bool IsAchievable { get; set; }
        }

        public class NewMaturitySuggestion
        {
            public int Index { get; set; }
            public DateTime EffectiveDate { get; set; }
            public decimal Amount { get; set; }
            public int DaysDiff { get; set; }
            public decimal Weight { get; set; }
            public string PaymentType { get; set; }
        }
        #endregion
    }
}
