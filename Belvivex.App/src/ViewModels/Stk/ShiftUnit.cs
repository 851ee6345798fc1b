namespace Belvivex.App.ViewModels.Stk
{
    /// <summary>
    /// یک واحد کالا که در هر دو انبار مبدأ و مقصد موجودی دارد (برای انتخاب کالای انتقال)
    /// </summary>
    public class ShiftUnit
    {
        public long ProductId { get; set; }
        public long UnitId { get; set; }
        public string UnitName { get; set; } = string.Empty;
        public string Reference { get; set; } = string.Empty;
        public bool HasSerial { get; set; }
        public bool HasExpiryDate { get; set; }
        public DateTime? ExpiryDate { get; set; }
        public string SerialNumber { get; set; } = string.Empty;
    }
}
