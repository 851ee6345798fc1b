namespace Belvivex.App.Utilities.Helpers
{
    public partial class DateTimeHelper
    {
        /// <summary>
        /// Text shown in a report cell for a date (or value) that has none.
        /// </summary>
        public const string Null = "-";
    }
}
