using Microsoft.EntityFrameworkCore;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// Follow-up notes kept per person. The Precision(0) dates map to datetime2(0) and keep whole
/// seconds only, so 10:15:30.4 is not stored with its fraction. ReferenceDatePersian allows exactly
/// ten characters, the length of YYYY/MM/DD.
/// </summary>
[Table("PersonsWorksheet", Schema = "crm")]
public class PersonsWorksheet
{
    [Key]
    public long Id { get; set; }
    public long CompanyId { get; set; }
    /// <summary>
    /// شعبه
    /// </summary>
    public long BranchId { get; set; }
    /// <summary>
    /// طرف حساب
    /// </summary>
    public long PersonId { get; set; }

    /// <summary>
    /// شناسه حساب تفصیلی مرتبط با یادداشت
    /// </summary>
    public long? FloatAccountId { get; set; }

    /// <summary>
    /// شناسه نوع حساب تفصیلی (مرجع جدول FloatAccountTypes)
    /// </summary>
    public long? FloatAccountTypeId { get; set; }

    /// <summary>
    /// منبع یادداشت
    /// </summary>
    public int Source { get; set; }

    /// <summary>
    /// نوع فعالیت تماس
    /// </summary>
    public int ActivityType { get; set; }

    /// <summary>
    /// متن یادداشت (بزروز یا خلاصه)
    /// </summary>
    [StringLength(2000)]
    public string Note { get; set; }

    /// <summary>
    /// تاریخ و زمان ثبت فعالیت
    /// </summary>
    [Precision(0)]
    public DateTime ActivityDate { get; set; }

    /// <summary>
    /// تاریخ پیگیری بعدی (برای یادآور)
    /// </summary>
    [Precision(0)]
    public DateTime? NextContactDate { get; set; }

    /// <summary>
    /// آیا یادآور کنار گذاشته شده؟
    /// </summary>
    public bool IsReminderDismissed { get; set; }

    /// <summary>
    /// شناسه سند حسابداری مرتبط با یادداشت
    /// </summary>
    public long? RelatedAccDocId { get; set; }

    /// <summary>
    /// شناسه نوع سند حسابداری مرتبط با یادداشت (مرجع جدول AccDocTypes)
    /// </summary>
    public long? RelatedAccDocTypeId { get; set; }

    /// <summary>
    /// شناسه منبع مرتبط با یادداشت (مثلاً فاکتور، سند حسابداری و ..)
    /// </summary>
    public long? RelatedSourceId { get; set; }

    /// <summary>
    /// شناسه فاکتور مرتبط با یادداشت - کلید خارجی به جدول فاکتور
    /// </summary>
    public long? RelatedInvoiceId { get; set; }

    /// <summary>
    /// خلاصه یادداشت (خلاصه شده از بزروز فعالیت به عنوان عنوان خلاصه)
    /// </summary>
    [StringLength(200)]
    public string Summary { get; set; }

    /// <summary>
    /// شماره پیگیری داخلی یا ارجاع
    /// </summary>
    [StringLength(50)]
    public string ReferenceNo { get; set; }

    /// <summary>
    /// مبلغ اقدام
    /// </summary>
    [Column(TypeName = "decimal(18, 2)")]
    public decimal? Amount { get; set; }

    /// <summary>
    /// تاریخ پیگیری به صورت نمایشی (به صورت خارج از تقویم بعدی - فرمت YYYY/MM/DD)
    /// </summary>
    [StringLength(10)]
    public string ReferenceDatePersian { get; set; }

    /// <summary>
    /// شماره کاربر درج کننده
    /// </summary>
    public long InsertedBy { get; set; }
    /// <summary>
    /// تاریخ و زمان درج در سرور
    /// </summary>
    [Precision(0)]
    public DateTime InsertServerDateTime { get; set; }
    /// <summary>
    /// شماره کاربر به روز رسان
    /// </summary>
    public long? UpdatedBy { get; set; }
    /// <summary>
    /// تاریخ و زمان ویرایش در سرور
    /// </summary>
    [Precision(0)]
    public DateTime? UpdateServerDateTime { get; set; }
    /// <summary>
    /// آیا سطر حذف شده است؟
    /// </summary>
    public bool IsDeleted { get; set; }

    /// <summary>
    /// nameof ties this to Branches.PersonsWorksheet, so renaming that collection fails to compile
    /// instead of breaking the mapping when the model is built. The string-based links below have
    /// no such check.
    /// </summary>
    [ForeignKey(nameof(BranchId))]
    [InverseProperty(nameof(Branches.PersonsWorksheet))]
    public virtual Branches Branch { get; set; }
    [ForeignKey(nameof(CompanyId))]
    [InverseProperty(nameof(Companies.PersonsWorksheet))]
    public virtual Companies Company { get; set; }
    /// <summary>
    /// These string inverses must match the collection names on FloatAccounts, FloatAccountTypes,
    /// Persons, AccDocs and Invoices. A mismatch only shows when EF builds the model.
    /// </summary>
    [ForeignKey(nameof(FloatAccountId))]
    [InverseProperty("PersonsWorksheet")]
    public virtual FloatAccounts FloatAccount { get; set; }
    [ForeignKey(nameof(FloatAccountTypeId))]
    [InverseProperty("PersonsWorksheet")]
    public virtual FloatAccountTypes FloatAccountType { get; set; }
    /// <summary>
    /// InsertedBy is non-nullable here, so each note needs an inserting user. Both AccessUser links
    /// name their own inverse so EF keeps them apart.
    /// </summary>
    [ForeignKey(nameof(InsertedBy))]
    [InverseProperty(nameof(AccessUser.PersonsWorksheetInsertedByNavigation))]
    public virtual AccessUser InsertedByNavigation { get; set; }
    /// <summary>
    /// Non-nullable, so every note belongs to exactly one person.
    /// </summary>
    [ForeignKey(nameof(PersonId))]
    [InverseProperty("PersonsWorksheet")]
    public virtual Persons Person { get; set; }
    [ForeignKey(nameof(RelatedAccDocId))]
    [InverseProperty("PersonsWorksheet")]
    public virtual AccDocs RelatedAccDoc { get; set; }
    [ForeignKey(nameof(RelatedInvoiceId))]
    [InverseProperty("PersonsWorksheet")]
    public virtual Invoices RelatedInvoice { get; set; }
    [ForeignKey(nameof(UpdatedBy))]
    [InverseProperty(nameof(AccessUser.PersonsWorksheetUpdatedByNavigation))]
    public virtual AccessUser UpdatedByNavigation { get; set; }
}
