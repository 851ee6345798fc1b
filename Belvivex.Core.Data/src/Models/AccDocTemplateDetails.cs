/*
 * Maps one line of a reusable document template to acc.AccDocTemplateDetails. A line has the same
 * account dimensions as an AccDocDetails line (chart account, optional float, department and
 * project account, description) but carries no amounts and no company, branch or fiscal year. Its
 * scope comes from the parent AccDocTemplates, reached through TemplateId; the parent's
 * AccDocTemplateDetails collection is the inverse.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models
{
    [Table("AccDocTemplateDetails", Schema = "acc")]
    [Index(nameof(ChartOfAccountId), Name = "IX_AccDocTemplateDetails_ChartOfAccountId")]
    [Index(nameof(TemplateId), Name = "IX_AccDocTemplateDetails_TemplateId")]
    [Index(nameof(TemplateId), nameof(SortIndex), Name = "IX_AccDocTemplateDetails_TemplateId_SortIndex")]
    public partial class AccDocTemplateDetails
    {
        [Key]
        public long Id { get; set; }
        /// <summary>
        /// Indexed alone and together with SortIndex. Neither index is unique, so two lines of one
        /// template may share a SortIndex.
        /// </summary>
        public long TemplateId { get; set; }
        public long SortIndex { get; set; }
        public long ChartOfAccountId { get; set; }
        /// <summary>
        /// Null ids leave a dimension empty on the template line.
        /// </summary>
        public long? FloatAccountId { get; set; }
        public long? DepartmentAccountId { get; set; }
        public long? ProjectAccountId { get; set; }
        [StringLength(500)]
        public string Description { get; set; }

        [ForeignKey("ChartOfAccountId")]
        [InverseProperty("AccDocTemplateDetails")]
        public virtual ChartOfAccounts ChartOfAccount { get; set; }
        [ForeignKey("DepartmentAccountId")]
        [InverseProperty("AccDocTemplateDetails")]
        public virtual DepartmentAccounts DepartmentAccount { get; set; }
        [ForeignKey("FloatAccountId")]
        [InverseProperty("AccDocTemplateDetails")]
        public virtual FloatAccounts FloatAccount { get; set; }
        [ForeignKey("ProjectAccountId")]
        [InverseProperty("AccDocTemplateDetails")]
        public virtual ProjectAccounts ProjectAccount { get; set; }
        [ForeignKey("TemplateId")]
        [InverseProperty("AccDocTemplateDetails")]
        public virtual AccDocTemplates Template { get; set; }
    }
}
