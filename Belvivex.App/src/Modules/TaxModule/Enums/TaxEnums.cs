using Belvivex.Core.Constants;

namespace Belvivex.App.Modules.TaxModule.Enums;

/// <summary>
/// Codes of the tax module. SendStatus is stored (0 = unset; 1 and 4 may be sent, 2 waits for the
/// result, 3 is registered, 5 is not to be sent, 6 is a new version not yet sent) in TaxInvoices.SendStatusId (the same numbers as
/// Belvivex.App.Common.Enums.TaxSendStatus); the others are the tax system's field codes
/// (inty, ins/irtaxid kind, setm, tob) and the approval statuses the tax system reports.
/// </summary>
public static class TaxEnums
{
    public enum SendStatus
    {
        [Name("ارسال نشده")] NotSent = 1,
        [Name("ارسال شده - در انتظار نتیجه")] SentWaitingForInquiry = 2,
        [Name("ثبت موفق")] InquiryResultSuccess = 3,
        [Name("ثبت ناموفق")] InquiryResultFailed = 4,
        [Name("عدم ارسال")] DoNotSend = 5,
        [Name("جدید")] New = 6,
        [Name("ارسال ناموفق")] Failed = 7,
        [Name("پاسخ ناموفق")] FailedResponse = 8,
        [Name("یافت نشد")] NotFound = 9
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
