/*
 * Holds string constants for the received-cheque form, grouped into three internal static classes:
 * Persian captions and messages in ProjText, access-key strings in AccessLevelType, and
 * invoice-settlement captions in CheckRecResources. Because they are const, their values are
 * copied into the code that uses them when it is compiled.
 */
namespace Belvivex.App.Forms.chk.CheckRec
{
    /// <summary>
    /// متن‌های فرم چک دریافتی
    /// </summary>
    internal static class ProjText
    {
        public const string NewCheckRec = "ثبت چک دریافتی";
        /// <summary>
        /// Pairs with NewCheckRec: one caption is for registering a cheque, the other for editing
        /// an existing one.
        /// </summary>
        public const string EditCheckRec = "ویرایش چک دریافتی";
        public const string Loading = "در حال بارگذاری ...";
        public const string NewInvoice = "انتخاب تاریخ";
        public const string Search = "جستجو";
        public const string PrintCheck = "چاپ چک";
        public const string SubmitCheck = "ثبت چک";
        /// <summary>
        /// The message itself states the rule: only a cheque with no operation on it yet is
        /// editable.
        /// </summary>
        public const string InvoiceAlreadySettlement = "فقط چکی که هنوز اقدامی روی آن انجام نشده ویرایش می‌شود.";
        public const string Delete = "حذف چک";
        public const string Print = "چاپ";
        public const string AskDelete = "چک دریافتی حذف شود؟";
        public const string Saved = "چک دریافتی ثبت شد.";
        public const string Error = "خطا";
    }

    /// <summary>
    /// کلیدهای دسترسی فرم چک دریافتی
    /// </summary>
    internal static class AccessLevelType
    {
        /// <summary>
        /// Both keys share the ChkRec prefix; an access check compares the string value, not the
        /// member name.
        /// </summary>
        public const string IsCheckRecsOps = "ChkRec.Operations";
        public const string IsDelCheckRec = "ChkRec.Delete";
    }

    /// <summary>
    /// متن‌های تسویه فاکتور با چک (FrmCheckRec.Logic.cs)
    /// </summary>
    internal static class CheckRecResources
    {
        public const string FaturaNo = "فاکتور شماره";
        public const string CekMahsuplasmasi = "تسویه با چک";
    }
}
