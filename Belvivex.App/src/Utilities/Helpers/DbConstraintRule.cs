using System.Windows.Forms;

namespace Belvivex.App.Utilities.Helpers;

/// <summary>
/// قانون مدیریت خطای محدودیت دیتابیس
/// </summary>
public class DbConstraintRule
{
    /// <summary>
    /// نام محدودیت در دیتابیس (مثلاً: UQ_Vats_Akar)
    /// </summary>
    public string ConstraintName { get; set; } = "";

    /// <summary>
    /// متن پیام نمایشی به کاربر
    /// </summary>
    public string Message { get; set; } = "";

    /// <summary>
    /// عنوان پنجره پیام
    /// </summary>
    public string Title { get; set; } = "خطا";

    /// <summary>
    /// نوع آیکون پیام
    /// </summary>
    public MessageBoxIcon Icon { get; set; } = MessageBoxIcon.Warning;

    /// <summary>
    /// کنترلی که بعد از بستن پیام فوکوس می‌گیرد
    /// </summary>
    public Control? FocusControl { get; set; }
}
