using System.Windows.Forms;

namespace Belvivex.App.Utilities.Helpers;

/// <summary>
/// کلاسی برای ایجاد آسان قوانین مدیریت خطا
/// </summary>
public static class DbConstraintRuleBuilder
{
    /// <summary>
    /// ایجاد سریع یک قانون مدیریت خطا برای یک محدودیت خاص
    /// </summary>
    public static DbConstraintRule For(
        string constraintName,
        string message,
        string title = "تکرار",
        Control? focus = null,
        MessageBoxIcon icon = MessageBoxIcon.Warning)
    {
        // The title defaults to the duplicate text here, unlike the plain error title a directly
        // built DbConstraintRule uses.
        return new DbConstraintRule
        {
            ConstraintName = constraintName,
            Message = message,
            Title = title,
            Icon = icon,
            FocusControl = focus
        };
    }
}
