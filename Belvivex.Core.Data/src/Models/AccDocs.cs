/*
 * Maps the header of an accounting document to acc.AccDocs. The header carries scope (company,
 * branch, fiscal year), type, status, number, date, totals and free-form custom fields. Its lines
 * are the AccDocDetails rows in the collection below. Rows in PersonsWorksheet can also point at a
 * document through their RelatedAccDoc navigation. BankAccountId travels with the entity in memory
 * only and is never written to the table.
 */
using System;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models
{
    [Table("AccDocs", Schema = "acc")]
    [Index(nameof(CompanyId), nameof(BranchId), nameof(FiscalYearId), nameof(DocNo), Name = "UQ_AccDocs_DocNo", IsUnique = true)]
    public partial class AccDocs
    {
        [Key]
        public long Id { get; set; }
        /// <summary>
        /// The unique index is (CompanyId, BranchId, FiscalYearId, DocNo) and leaves out
        /// AccDocTypeId. "1001" can therefore appear once in each fiscal year of a branch, but only
        /// once per year across all document types. AccHelperDocs works differently because its key
        /// includes the type.
        /// </summary>
        public long CompanyId { get; set; }
        public long BranchId { get; set; }
        public long FiscalYearId { get; set; }
        public long AccDocTypeId { get; set; }
        /// <summary>
        /// شناسه رکوردی که سند از آن تولید شده
        /// </summary>
        public long? SourceId { get; set; }
        /// <summary>
        /// Stored as a bare id; this class has no navigation for it.
        /// </summary>
        public long RecordStatusTypeId { get; set; }
        [Required]
        [StringLength(50)]
        public string DocNo { get; set; }
        public DateTime DocDate { get; set; }
        /// <summary>
        /// Header totals are stored columns; nothing in this class derives them from the
        /// AccDocDetails lines.
        /// </summary>
        [Column(TypeName = "decimal(18, 2)")]
        public decimal TotalDebit { get; set; }
        [Column(TypeName = "decimal(18, 2)")]
        public decimal TotalCredit { get; set; }
        [StringLength(500)]
        public string Description { get; set; }
        /// <summary>
        /// آیا سند به صورت خودکار تولید شده
        /// </summary>
        public bool IsAutoIssued { get; set; }
        /// <summary>
        /// Bank account (chart of account id) a bank charge/profit document posts to. Not stored: the
        /// document generator reads it by name from the source parameters (nameof).
        /// </summary>
        [NotMapped]
        public long? BankAccountId { get; set; }
        /// <summary>
        /// Audit user ids are nullable foreign keys to AccessUser, with the two navigations told
        /// apart by distinct inverse names.
        /// </summary>
        public long? InsertedBy { get; set; }
        public long? UpdatedBy { get; set; }
        public DateTime? InsertServerDateTime { get; set; }
        public DateTime? UpdateServerDateTime { get; set; }
        public int UpdateVersion { get; set; }
        public Guid UniqueId { get; set; }
        [StringLength(500)]
        public string CustomField1 { get; set; }
        [StringLength(500)]
        public string CustomField2 { get; set; }
        /// <summary>
        /// With no StringLength, EF Core maps this to nvarchar(max) on SQL Server, unlike the two
        /// 500-character fields above.
        /// </summary>
        public string CustomField3 { get; set; }

        [ForeignKey("AccDocTypeId")]
        [InverseProperty("AccDocs")]
        public virtual AccDocTypes AccDocType { get; set; }
        [ForeignKey("BranchId")]
        [InverseProperty("AccDocs")]
        public virtual Branches Branch { get; set; }
        [ForeignKey("CompanyId")]
        [InverseProperty("AccDocs")]
        public virtual Companies Company { get; set; }
        [ForeignKey("FiscalYearId")]
        [InverseProperty("AccDocs")]
        public virtual FiscalYears FiscalYear { get; set; }
        [ForeignKey("InsertedBy")]
        [InverseProperty("AccDocsInsertedByNavigation")]
        public virtual AccessUser InsertedByNavigation { get; set; }
        [ForeignKey("UpdatedBy")]
        [InverseProperty("AccDocsUpdatedByNavigation")]
        public virtual AccessUser UpdatedByNavigation { get; set; }
        /// <summary>
        /// Starts empty, so lines can be attached to a new header before the first save.
        /// </summary>
        [InverseProperty("AccDoc")]
        public virtual ICollection<AccDocDetails> AccDocDetails { get; set; } = new List<AccDocDetails>();
        /// <summary>
        /// Inverse of the RelatedAccDoc navigation on PersonsWorksheet.
        /// </summary>
        [InverseProperty("RelatedAccDoc")]
        public virtual ICollection<PersonsWorksheet> PersonsWorksheet { get; set; } = new List<PersonsWorksheet>();
    }
}
