using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Logger;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Belvivex.App.Utilities.Helpers;

/// <summary>
/// موتور مرکزی مدیریت استثنائات دیتابیس و نقض محدودیت‌ها
/// </summary>
public static class DbExceptionHelper
{
    /// <summary>
    /// بررسی و مدیریت یک استثنای DbUpdateException بر اساس قوانین ارائه شده
    /// </summary>
    public static void Handle(DbUpdateException dbEx, IEnumerable<DbConstraintRule>? rules, string? defaultMessage = null, string? logContext = null)
    {
        // A null exception returns without showing or logging anything.
        if (dbEx == null) return;

        // دریافت متن خطا از استثنای داخلی یا خود استثنا
        string errorText = dbEx.InnerException?.Message ?? dbEx.Message;

        // بررسی وجود خطا در قوانین تعریف شده
        var matchedRule = rules?.FirstOrDefault(r =>
            !string.IsNullOrEmpty(r.ConstraintName) &&
            errorText.Contains(r.ConstraintName, StringComparison.OrdinalIgnoreCase));

        // Rules match by a case-insensitive substring of the first inner exception's message, and
        // the first matching rule in order wins. A name contained in another rule's name must
        // therefore come after that rule.
        if (matchedRule != null)
        {
            // نمایش پیام مشخص برای خطای شناخته شده
            CustomMessageBox.Show(matchedRule.Message, matchedRule.Title, MessageBoxButtons.OK, matchedRule.Icon);

            // The focus change runs after the modal box closes.
            if (matchedRule.FocusControl != null)
                matchedRule.FocusControl.Focus();
        }
        else
        {
            // نمایش پیام پیش‌فرض برای خطای ناشناخته
            CustomMessageBox.Show(
                defaultMessage ?? $"خطای دیتابیس: {errorText}",
                "خطا",
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }

        // ثبت در لاگ
        if (!string.IsNullOrEmpty(logContext))
            AppLogger.LogError(dbEx, logContext);
        else
            AppLogger.LogError(dbEx);
    }

    /// <summary>
    /// بررسی ساده آیا خطای فعلی از نوع نقض محدودیت با نام خاصی است یا خیر
    /// </summary>
    public static bool IsConstraintViolation(DbUpdateException dbEx, string constraintName)
    {
        if (dbEx == null || string.IsNullOrEmpty(constraintName)) return false;
        // This uses the same matching as Handle: the inner exception's message, or the exception's
        // own message when there is no inner exception.
        return (dbEx.InnerException?.Message ?? dbEx.Message).Contains(constraintName, StringComparison.OrdinalIgnoreCase);
    }
}
