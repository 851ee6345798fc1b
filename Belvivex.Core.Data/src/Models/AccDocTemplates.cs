/*
 * Maps a named document template for one company and branch, bound to one AccDocTypes, to
 * acc.AccDocTemplates. Its lines are the AccDocTemplateDetails rows that point back through
 * TemplateId. They are reached through the collection below. Audit data is kept in nullable user
 * ids linked to AccessUser, together with server timestamps, UpdateVersion and UniqueId.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models
{
    [Table("AccDocTemplates", Schema = "acc")]
    [Index(nameof(AccDocTypeId), Name = "IX_AccDocTemplates_AccDocTypeId")]
    [Index(nameof(CompanyId), nameof(BranchId), Name = "IX_AccDocTemplates_Company_Branch")]
    [Index(nameof(CompanyId), nameof(BranchId), nameof(Name), Name = "UQ_AccDocTemplates_Name", IsUnique = true)]
    public partial class AccDocTemplates
    {
        [Key]
        public long Id { get; set; }
        /// <summary>
        /// The unique index on (CompanyId, BranchId, Name) lets "Monthly payroll" exist once in
        /// branch 1 and once in branch 2. A second "Monthly payroll" in branch 1 is rejected by the
        /// database on save. This holds even when the two templates have different AccDocTypeId,
        /// because the type is not part of the key.
        /// </summary>
        public long CompanyId { get; set; }
        public long BranchId { get; set; }
        public long AccDocTypeId { get; set; }
        [Required]
        [StringLength(200)]
        public string Name { get; set; }
        [StringLength(500)]
        public string Description { get; set; }
        public bool IsActive { get; set; }
        public long SortIndex { get; set; }
        public long? InsertedBy { get; set; }
        public DateTime? InsertServerDateTime { get; set; }
        public long? UpdatedBy { get; set; }
        public DateTime? UpdateServerDateTime { get; set; }
        public int UpdateVersion { get; set; }
        public Guid UniqueId { get; set; }

        [ForeignKey("AccDocTypeId")]
        [InverseProperty("AccDocTemplates")]
        public virtual AccDocTypes AccDocType { get; set; }
        [ForeignKey("BranchId")]
        [InverseProperty("AccDocTemplates")]
        public virtual Branches Branch { get; set; }
        [ForeignKey("CompanyId")]
        [InverseProperty("AccDocTemplates")]
        public virtual Companies Company { get; set; }
        [ForeignKey("InsertedBy")]
        [InverseProperty("AccDocTemplatesInsertedByNavigation")]
        public virtual AccessUser InsertedByNavigation { get; set; }
        [ForeignKey("UpdatedBy")]
        [InverseProperty("AccDocTemplatesUpdatedByNavigation")]
        public virtual AccessUser UpdatedByNavigation { get; set; }
        /// <summary>
        /// The collection starts as an empty list, so lines can be added to a newly created
        /// template without a null check.
        /// </summary>
        [InverseProperty("Template")]
        public virtual ICollection<AccDocTemplateDetails> AccDocTemplateDetails { get; set; } = new List<AccDocTemplateDetails>();
    }
}
