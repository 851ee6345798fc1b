/*
 * Groups the tab manager's Persian message texts in a nested Messages class; both classes are
 * internal, so only this assembly can use them.
 */
namespace Belvivex.App.Controls
{
    /// <summary>Texts of TabManager's messages (plain Persian texts).</summary>
    internal static class LangResources
    {
        internal static class Messages
        {
            public const string ErrorTitle = "خطا";
            public const string MainTabHostNotReady = "پنجره اصلی برنامه هنوز آماده نیست.";
            public const string FormCreateFailed = "فرم ساخته نشد: ";
            public const string FormCreateFailedWithReason = "فرم ساخته نشد: ";
            public const string FormCreateReasonSuffix = " - علت: ";
        }
    }
}
