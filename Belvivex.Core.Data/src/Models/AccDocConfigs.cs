using System;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models
{
    /// <summary>
    /// تنظیمات هر نوع سند — کدام سطر سند از کدام فیلد سندساز پر شود
    /// </summary>
    [Table("AccDocConfigs", Schema = "acc")]
    [Index(nameof(AccDocTypeId), nameof(SortIndex), Name = "IX_AccDocConfigs_AccDocTypeId_SortIndex")]
    [Index(nameof(ChartOfAccountId), nameof(AccDocTypeId), Name = "IX_AccDocConfigs_ChartOfAccountId_AccDocTypeId")]
    [Index(nameof(ConfigKey), Name = "IX_AccDocConfigs_ConfigKey")]
    [Index(nameof(AccDocTypeId), nameof(ConfigKey), Name = "UQ_AccDocConfigs_Type_AccountKey", IsUnique = true)]
    public partial class AccDocConfigs
    {
        /// <summary>
        /// One rule row linking a voucher type to one ledger side. The unique index on AccDocTypeId
        /// and ConfigKey allows each ConfigKey only once per type, so saving a second row with the
        /// same key under the same type fails.
        /// </summary>
        [Key]
        public long Id { get; set; }
        public long AccDocTypeId { get; set; }
        [Required]
        [StringLength(100)]
        public string AccDocTypeCode { get; set; }
        /// <summary>
        /// شناسه سیستمی — مثلاً Receivable, Sales, Vat, Bank
        /// </summary>
        [Required]
        [StringLength(100)]
        public string ConfigKey { get; set; }
        /// <summary>
        /// نام نمایشی در UI — مثلاً 'بدهکاران'
        /// </summary>
        [Required]
        [StringLength(200)]
        public string ConfigName { get; set; }
        /// <summary>
        /// حساب پیش‌فرض — تغییر توسط کاربر در همان سند
        /// </summary>
        public long ChartOfAccountId { get; set; }
        /// <summary>
        /// Required string foreign key to ChartOfAccounts. It has to match an alternate key on that
        /// table rather than its Id, so this row links to accounts twice: once by Id and once by
        /// this key.
        /// </summary>
        [Required]
        [StringLength(200)]
        public string ChartOfAccountKey { get; set; }
        /// <summary>
        /// آیا باید شناور تکمیل شود؟
        /// </summary>
        public bool UseFloatAccount { get; set; }
        /// <summary>
        /// ترتیب نمایش — مالیات(100), 1(1000), 2(2000),...
        /// </summary>
        public int SortIndex { get; set; }
        /// <summary>
        /// Required and capped at 10 characters, so a longer side name does not fit the column.
        /// </summary>
        [Required]
        [StringLength(10)]
        public string SideType { get; set; }
        /// <summary>
        /// آیا این ConfigKey در این نوع سند اختیاری است؟
        /// هزینه سربار = 1 (فقط در سند مخارج)
        /// </summary>
        public bool IsOptional { get; set; }
        /// <summary>
        /// نام فیلد در سندساز که مبلغ از آن خوانده می‌شود
        /// مثلاً 'ContractAmount' یا 'WorkCost'
        /// </summary>
        [StringLength(100)]
        public string AmountSourceField { get; set; }
        /// <summary>
        /// نام فیلد در سندساز که شناور از آن خوانده می‌شود
        /// مثلاً 'OrganizationId'
        /// </summary>
        [StringLength(100)]
        public string FloatAccountSourceField { get; set; }
        public bool IsSystem { get; set; }
        public bool IsActive { get; set; }
        [StringLength(500)]
        public string Description { get; set; }
        public long? InsertedBy { get; set; }
        public long? UpdatedBy { get; set; }
        public DateTime? InsertServerDateTime { get; set; }
        public DateTime? UpdateServerDateTime { get; set; }
        public int UpdateVersion { get; set; }
        public Guid UniqueId { get; set; }

        [ForeignKey("AccDocTypeId")]
        [InverseProperty("AccDocConfigs")]
        public virtual AccDocTypes AccDocType { get; set; }
        /// <summary>
        /// ChartOfAccount and ChartOfAccountKeyNavigation both point at ChartOfAccounts. Their
        /// distinct InverseProperty names stop EF from treating them as one relationship.
        /// </summary>
        [ForeignKey("ChartOfAccountId")]
        [InverseProperty("AccDocConfigsChartOfAccount")]
        public virtual ChartOfAccounts ChartOfAccount { get; set; }
        [ForeignKey("ChartOfAccountKey")]
        [InverseProperty("AccDocConfigsChartOfAccountKeyNavigation")]
        public virtual ChartOfAccounts ChartOfAccountKeyNavigation { get; set; }
        [ForeignKey("InsertedBy")]
        [InverseProperty("AccDocConfigsInsertedByNavigation")]
        public virtual AccessUser InsertedByNavigation { get; set; }
        [ForeignKey("UpdatedBy")]
        [InverseProperty("AccDocConfigsUpdatedByNavigation")]
        public virtual AccessUser UpdatedByNavigation { get; set; }
    }
}
