using Belvivex.Core.Constants;

namespace Belvivex.App.Forms.Crm
{
    /// <summary>
    /// Icons and the manual subset of the worksheet activity types of this program's enum
    /// (Extensions/WorksheetExtensions.cs names another enum and stays out of the build).
    /// Manual activities are those below 10; from 10 on the system records them.
    /// </summary>
    public static class WorksheetExtensions
    {
        public static string GetIcon(this AppEnums.WorksheetActivityType type)
        {
            return type switch
            {
                AppEnums.WorksheetActivityType.PhoneCall => "📞",
                AppEnums.WorksheetActivityType.Meeting => "🤝",
                AppEnums.WorksheetActivityType.Reminder => "⏰",
                AppEnums.WorksheetActivityType.Note => "📝",
                AppEnums.WorksheetActivityType.Sms => "💬",
                AppEnums.WorksheetActivityType.Visit => "🚶",
                AppEnums.WorksheetActivityType.InvoiceIssued => "📄",
                AppEnums.WorksheetActivityType.InvoiceReturned => "🟣",
                AppEnums.WorksheetActivityType.PaymentReceived => "📥",
                AppEnums.WorksheetActivityType.PaymentPaid => "📤",
                AppEnums.WorksheetActivityType.ChequeReceived => "🧾",
                AppEnums.WorksheetActivityType.ChequeCashed => "🟢",
                AppEnums.WorksheetActivityType.ChequeReturned => "🔴",
                AppEnums.WorksheetActivityType.ChequeSpent => "🟠",
                AppEnums.WorksheetActivityType.ChequeIssued => "🧾",
                AppEnums.WorksheetActivityType.ChequePaid => "🔵",
                AppEnums.WorksheetActivityType.ChequePaymentReturned => "🔶",
                _ => "📋"
            };
        }

        /// <summary>The types a user may record by hand, in enum order (a new list on every call).</summary>
        public static List<AppEnums.WorksheetActivityType> GetManualTypes()
            => Enum.GetValues(typeof(AppEnums.WorksheetActivityType))
                .Cast<AppEnums.WorksheetActivityType>()
                .Where(x => (int)x < 10)
                .ToList();
    }
}
