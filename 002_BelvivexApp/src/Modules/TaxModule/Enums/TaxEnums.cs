using Belvivex.Core.Constants;

namespace Belvivex.App.Modules.TaxModule.Enums;

/// <summary>
/// Codes of the tax module. SendStatus is stored (0 = unset, 1 = taken over from a sale invoice,
/// 2 = new version not yet sent) in TaxInvoices.SendStatusId (the same numbers as
/// Belvivex.App.Common.Enums.TaxSendStatus); the others are the tax system's field codes
/// (inty, ins/irtaxid kind, setm, tob) and the approval statuses the tax system reports.
/// </summary>
public static class TaxEnums
{
    public enum SendStatus
    {
        [Name("ارسال نشده")] NotSent = 1,
        [Name("جدید")] New = 2,
        [Name("ارسال شده - در انتظار استعلام")] SentWaitingForInquiry = 3,
        [Name("ثبت موفق")] InquiryResultSuccess = 4,
        [Name("ثبت ناموفق")] InquiryResultFailed = 5,
        [Name("ارسال ناموفق")] Failed = 6,
        [Name("پاسخ ناموفق")] FailedResponse = 7,
        [Name("یافت نشد")] NotFound = 8,
        [Name("عدم ارسال")] DoNotSend = 9
    }

    /// <summary>Status names exactly as the tax system reports them (parsed with Enum.TryParse).</summary>
    public enum ApprovalStatus
    {
        NOT_CHECKED,
        AWAITING_REACTION,
        NO_NEED_REACTION,
        APPROVED,
        SYSTEMIC_APPROVED,
        NOT_FOUND,
        CANCELED,
        CheckedWaiting,
        Verified,
        Rejected,
        Finished
    }

    /// <summary>setm: 1 cash, 2 credit, 3 cash and credit.</summary>
    public enum SettlementType
    {
        [Name("نامشخص")] NotApplicable = 0,
        [Name("نقدی")] Cash = 1,
        [Name("نسیه")] Credit = 2,
        [Name("نقدی/نسیه")] Deferred = 3,
        [Name("بدون تسویه")] NoSettlement = 4
    }

    /// <summary>ins: subject of the invoice (original, correction, cancellation, return).</summary>
    public enum InvoicePattern
    {
        [Name("اصلی")] Normal = 1,
        [Name("اصلاحی")] Corrected = 2,
        [Name("ابطالی")] Cancel = 3,
        [Name("برگشت از فروش")] Return = 4
    }

    /// <summary>ins as the subject shown on an invoice being prepared.</summary>
    public enum InvoiceSubject
    {
        [Name("اصلی")] Taxable = 1,
        [Name("اصلاحی")] Correction = 2,
        [Name("ابطالی")] Cancellation = 3,
        [Name("برگشت از فروش")] Return = 4
    }

    /// <summary>inty: 1 with buyer details, 2 without, 3 sales terminal.</summary>
    public enum InvoiceElectronicType
    {
        [Name("نوع اول")] Type1 = 1,
        [Name("نوع دوم")] Type2 = 2,
        [Name("نوع سوم")] Type3 = 3
    }

    /// <summary>tob: type of buyer.</summary>
    public enum PersonType
    {
        [Name("حقیقی")] Real = 1,
        [Name("حقوقی")] Legal = 2,
        [Name("مشارکت مدنی")] CivilPartnership = 3,
        [Name("اتباع غیر ایرانی")] Foreign = 4,
        [Name("مصرف کننده نهایی")] FinalConsumer = 5
    }
}
