namespace Belvivex.App.Utilities.Helpers
{
    /// <summary>
    /// The numbered texts of the person worksheet's summary (FrmPersonWorksheet.LoadSummaryAsync):
    /// label parts, their suffixes and the amount format.
    /// </summary>
    public static class LanguageHelper
    {
        private static readonly Dictionary<int, string> Texts = new()
        {
            [206] = " بار",
            [207] = " ریال",
            [208] = " بدهکار",
            [209] = " بستانکار",
            [210] = "مانده حساب: تسویه",
            [211] = " روز پیش",
            [212] = "آخرین تعامل: امروز",
            [216] = " فاکتور به مبلغ ",
            [217] = " دریافت به مبلغ ",
            [268] = "تعداد خرید: ",
            [269] = "فاکتورها: ",
            [270] = "دریافت‌ها: ",
            [271] = "مانده حساب: ",
            [273] = "آخرین تعامل: ",
            [281] = "فاکتوری ثبت نشده",
            [282] = "دریافتی ثبت نشده",
            [283] = "حسابی برای شخص ثبت نشده",
            [284] = "تعاملی ثبت نشده",
            [297] = "#,0"
        };

        /// <summary>The text of the number; an unknown number gives an empty text.</summary>
        public static string GetLocaloizeValue(int id) => Texts.TryGetValue(id, out var text) ? text : string.Empty;
    }
}
