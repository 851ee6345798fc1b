using System;
using Belvivex.App.Modules.TaxModule.Enums;
using Belvivex.Core.Constants;

namespace Belvivex.App.Modules.TaxModule.Utilities;

/// <summary>
/// کمک‌کننده برای کار با TaxApprovalStatus
/// مخصوص ماژول مالیاتی
/// </summary>
public static class ApprovalStatusHelper
{
    /// <summary>
    /// تبدیل enum به فارسی
    /// </summary>
    public static string ToPersian(string? approvalStatus)
    {
        // Blank text and unrecognized text both give the same fallback caption.
        if (string.IsNullOrWhiteSpace(approvalStatus))
            return "نامشخص";

        // Parsing ignores case, and numeric text also parses.
        if (Enum.TryParse<TaxEnums.ApprovalStatus>(approvalStatus, true, out var status))
        {
            return AppEnumHelper.GetName(status);
        }

        return "نامشخص";
    }

    /// <summary>
    /// تولید enum از string
    /// </summary>
    public static TaxEnums.ApprovalStatus? Parse(string approvalStatus)
    {
        // Blank and unrecognized input both return null, so callers cannot tell them apart.
        if (string.IsNullOrWhiteSpace(approvalStatus))
            return null;

        if (Enum.TryParse<TaxEnums.ApprovalStatus>(approvalStatus, true, out var status))
            return status;

        return null;
    }

    /// <summary>
    /// تولید Caption از string
    /// </summary>
    public static string GetCaption(string approvalStatus)
    {
        // Same result as ToPersian.
        return ToPersian(approvalStatus);
    }
}
