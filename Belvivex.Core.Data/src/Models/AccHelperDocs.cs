/*
 * Maps single-record helper documents to acc.AccHelperDocs. Unlike AccDocs, which spreads amounts
 * over line rows, each record holds one amount with its VAT, an expense chart account, debtor and
 * creditor float accounts, and optional department and project accounts. Department, project and
 * VAT each carry a nullable flag for side. Numbering is unique per company, branch, fiscal year
 * and document type. Most foreign keys and the document date have their own index for lookups.
 */
using System;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models
{
    [Table("AccHelperDocs", Schema = "acc")]
    [Index(nameof(AccDocTypeId), Name = "IX_AccHelperDoc_AccDocType")]
    [Index(nameof(DepartmentAccountId), Name = "IX_AccHelperDoc_DepartmentAccount")]
    [Index(nameof(DocDate), Name = "IX_AccHelperDoc_DocDate")]
    [Index(nameof(DocDate), nameof(AccDocTypeId), Name = "IX_AccHelperDoc_DocDate_AccDocType")]
    [Index(nameof(FloatAccountCreditorId), Name = "IX_AccHelperDoc_FloatAccountCreditor")]
    [Index(nameof(FloatAccountDebtorId), Name = "IX_AccHelperDoc_FloatAccountDebtor")]
    [Index(nameof(ProjectAccountId), Name = "IX_AccHelperDoc_ProjectAccount")]
    [Index(nameof(VatFloatAccountId), Name = "IX_AccHelperDocs_VatFloatAccountId")]
    [Index(nameof(CompanyId), nameof(BranchId), nameof(FiscalYearId), nameof(AccDocTypeId), nameof(DocNo), Name = "UQ_AccHelperDoc_DocNo", IsUnique = true)]
    public partial class AccHelperDocs
    {
        [Key]
        public long Id { get; set; }
        /// <summary>
        /// The unique key includes AccDocTypeId, so "1001" may exist once per type in the same
        /// year. For example, two different types can each hold their own "1001" in the same branch
        /// and year.
        /// </summary>
        public long CompanyId { get; set; }
        public long BranchId { get; set; }
        public long FiscalYearId { get; set; }
        public long AccDocTypeId { get; set; }
        /// <summary>
        /// Status is stored as a bare id, with no navigation in this class.
        /// </summary>
        public long RecordStatusTypeId { get; set; }
        [Required]
        [StringLength(50)]
        public string DocNo { get; set; }
        /// <summary>
        /// DocDate is indexed alone and as the leading key with AccDocTypeId, so lookups that start
        /// from a date range can use either index.
        /// </summary>
        public DateTime DocDate { get; set; }
        /// <summary>
        /// Amount and VatAmount are required decimal(18, 2). TotalAmount is nullable decimal(19,
        /// 2), which allows one more digit before the point. Nothing in this class keeps the three
        /// consistent with each other.
        /// </summary>
        [Column(TypeName = "decimal(18, 2)")]
        public decimal Amount { get; set; }
        [Column(TypeName = "decimal(18, 2)")]
        public decimal VatAmount { get; set; }
        /// <summary>
        /// Nullable total; the computed SubTotalAmount reads it together with VatRate.
        /// </summary>
        [Column(TypeName = "decimal(19, 2)")]
        public decimal? TotalAmount { get; set; }
        /// <summary>
        /// VAT percentage the computed SubTotalAmount column reads.
        /// </summary>
        [Column(TypeName = "decimal(5, 2)")]
        public decimal? VatRate { get; set; }
        /// <summary>
        /// Computed by the database from TotalAmount and VatRate (see the model configuration);
        /// never written by EF.
        /// </summary>
        [Column(TypeName = "decimal(19, 2)")]
        public decimal? SubTotalAmount { get; set; }
        /// <summary>
        /// The VAT float account and its side flag come as a pair. VatIsDebit is a nullable bool,
        /// so it has three states: true, false or not set.
        /// </summary>
        public long? VatFloatAccountId { get; set; }
        public bool? VatIsDebit { get; set; }
        /// <summary>
        /// The expense account points at ChartOfAccounts, not FloatAccounts, unlike the debtor,
        /// creditor and VAT accounts.
        /// </summary>
        public long? ExpenseAccountId { get; set; }
        /// <summary>
        /// The debtor and creditor float accounts are separate nullable foreign keys, each with its
        /// own index, and either may be left empty.
        /// </summary>
        public long? FloatAccountDebtorId { get; set; }
        public long? FloatAccountCreditorId { get; set; }
        /// <summary>
        /// Department and project each pair a nullable account id with a nullable side flag,
        /// following the same three-state pattern as VatIsDebit.
        /// </summary>
        public long? DepartmentAccountId { get; set; }
        public bool? DepartmentIsDebit { get; set; }
        public long? ProjectAccountId { get; set; }
        public bool? ProjectIsDebit { get; set; }
        /// <summary>
        /// DocReason holds up to 200 characters, separate from the 500-character Description.
        /// </summary>
        [StringLength(200)]
        public string DocReason { get; set; }
        [StringLength(500)]
        public string Description { get; set; }
        public long? InsertedBy { get; set; }
        public long? UpdatedBy { get; set; }
        /// <summary>
        /// This insert timestamp is non-nullable, unlike the nullable ones on AccDocs and
        /// AccDocTemplates, so every helper document row carries a value.
        /// </summary>
        public DateTime InsertServerDateTime { get; set; }
        public DateTime? UpdateServerDateTime { get; set; }
        public int UpdateVersion { get; set; }
        public Guid UniqueId { get; set; }
        [StringLength(500)]
        public string CustomField1 { get; set; }
        [StringLength(500)]
        public string CustomField2 { get; set; }
        /// <summary>
        /// Unbounded, like CustomField3 on AccDocs.
        /// </summary>
        public string CustomField3 { get; set; }

        [ForeignKey("AccDocTypeId")]
        [InverseProperty("AccHelperDocs")]
        public virtual AccDocTypes AccDocType { get; set; }
        [ForeignKey("BranchId")]
        [InverseProperty("AccHelperDocs")]
        public virtual Branches Branch { get; set; }
        [ForeignKey("CompanyId")]
        [InverseProperty("AccHelperDocs")]
        public virtual Companies Company { get; set; }
        [ForeignKey("DepartmentAccountId")]
        [InverseProperty("AccHelperDocs")]
        public virtual DepartmentAccounts DepartmentAccount { get; set; }
        [ForeignKey("ExpenseAccountId")]
        [InverseProperty("AccHelperDocs")]
        public virtual ChartOfAccounts ExpenseAccount { get; set; }
        [ForeignKey("FiscalYearId")]
        [InverseProperty("AccHelperDocs")]
        public virtual FiscalYears FiscalYear { get; set; }
        /// <summary>
        /// Three navigations point at FloatAccounts (creditor, debtor and VAT). Each needs its own
        /// inverse name so EF Core can pair it with the right collection on FloatAccounts. Reusing
        /// one name would leave the relationships ambiguous.
        /// </summary>
        [ForeignKey("FloatAccountCreditorId")]
        [InverseProperty("AccHelperDocsFloatAccountCreditor")]
        public virtual FloatAccounts FloatAccountCreditor { get; set; }
        [ForeignKey("FloatAccountDebtorId")]
        [InverseProperty("AccHelperDocsFloatAccountDebtor")]
        public virtual FloatAccounts FloatAccountDebtor { get; set; }
        /// <summary>
        /// The two AccessUser navigations are told apart the same way, through the
        /// InsertedByNavigation and UpdatedByNavigation inverse names.
        /// </summary>
        [ForeignKey("InsertedBy")]
        [InverseProperty("AccHelperDocsInsertedByNavigation")]
        public virtual AccessUser InsertedByNavigation { get; set; }
        [ForeignKey("ProjectAccountId")]
        [InverseProperty("AccHelperDocs")]
        public virtual ProjectAccounts ProjectAccount { get; set; }
        [ForeignKey("UpdatedBy")]
        [InverseProperty("AccHelperDocsUpdatedByNavigation")]
        public virtual AccessUser UpdatedByNavigation { get; set; }
        /// <summary>
        /// The VAT float account has its own index and inverse collection, separate from the debtor
        /// and creditor float accounts.
        /// </summary>
        [ForeignKey("VatFloatAccountId")]
        [InverseProperty("AccHelperDocsVatFloatAccount")]
        public virtual FloatAccounts VatFloatAccount { get; set; }
    }
}
