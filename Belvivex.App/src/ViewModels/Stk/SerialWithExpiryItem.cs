namespace Belvivex.App.ViewModels.Stk
{
    /// <summary>
    /// یک شماره سریال (سری ساخت) کالا با تاریخ انقضای آن
    /// </summary>
    public class SerialWithExpiryItem
    {
        public string SerialNumber { get; set; } = string.Empty;
        public DateTime? ExpiryDate { get; set; }
        public string ExpiryDateDisplay { get; set; } = string.Empty;
    }
}
