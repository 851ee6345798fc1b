using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;

namespace Belvivex.App.ViewModels.CRM
{
    /// <summary>
    /// One line of a person's worksheet timeline (FrmPersonWorksheet): a worksheet activity of the
    /// person (LoadTimelineAsync) or a posted document line of one of the person's float accounts
    /// (LoadAccountingTimelineAsync, Source automatic). The grid shows AccountName, TxnDate,
    /// DisplayText, SideName, Amount and CreatedByName.
    /// </summary>
    public class WorksheetTimelineItemViewModel
    {
        public long Id { get; set; }
        public int Source { get; set; }
        public int ActivityType { get; set; }
        public string? Note { get; set; }
        public DateTime ActivityDate { get; set; }
        public DateTime? NextContactDate { get; set; }
        public bool IsReminderDismissed { get; set; }
        public string? Summary { get; set; }
        public string? ReferenceNo { get; set; }
        public decimal? Amount { get; set; }
        public string? ReferenceDatePersian { get; set; }
        public long? RelatedInvoiceId { get; set; }
        public long? RelatedAccDocId { get; set; }
        public long? FloatAccountId { get; set; }
        public string? FloatAccountCode { get; set; }
        public string? FloatAccountName { get; set; }
        public int? FloatAccountTypeId { get; set; }
        public string? FloatAccountTypeName { get; set; }
        public long? CreatedByUserId { get; set; }

        /// <summary>The name of the user who recorded the line (filled after loading).</summary>
        public string? CreatedByName { get; set; }

        /// <summary>Lines the system recorded (documents); only manual activities are edited.</summary>
        public bool IsAutomatic => Source == (int)AppEnums.WorksheetSource.Automatic;

        public string? AccountName => FloatAccountName ?? FloatAccountCode;

        public string TxnDate => ActivityDate.ToPersianDate();

        public string? DisplayText => string.IsNullOrWhiteSpace(Summary) ? Note : Summary;

        /// <summary>The side of the person's account the line falls on: what the person was given (an
        /// invoice, a payment, a cheque issued or a received cheque returned) is a debit.</summary>
        public string SideName => !IsAutomatic ? string.Empty
            : (AppEnums.WorksheetActivityType)ActivityType is AppEnums.WorksheetActivityType.InvoiceIssued or AppEnums.WorksheetActivityType.PaymentPaid
                or AppEnums.WorksheetActivityType.ChequeIssued or AppEnums.WorksheetActivityType.ChequeReturned
                ? "بدهکار" : "بستانکار";
    }
}
