/*
 * Maps one line of an accounting document to table acc.AccDocDetails. Each line belongs to an
 * AccDocs header through AccDocId, posts to one chart-of-accounts entry, and may also carry a
 * float, department and project account. Debit and Credit amounts sit side by side on the same
 * line. The AccDoc navigation here is the inverse of the AccDocDetails collection on AccDocs.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models
{
    [Table("AccDocDetails", Schema = "acc")]
    public partial class AccDocDetails
    {
        [Key]
        public long Id { get; set; }
        /// <summary>
        /// Company, branch and fiscal year are stored on the line itself, each with its own foreign
        /// key; nothing in the model ties them to the values on the parent AccDocs.
        /// </summary>
        public long CompanyId { get; set; }
        public long BranchId { get; set; }
        public long FiscalYearId { get; set; }
        public long AccDocId { get; set; }
        public long SortIndex { get; set; }
        public long ChartOfAccountId { get; set; }
        /// <summary>
        /// The three extra dimensions are nullable, so a line can post to a chart account alone; a
        /// null id leaves the matching navigation null.
        /// </summary>
        public long? FloatAccountId { get; set; }
        public long? DepartmentAccountId { get; set; }
        public long? ProjectAccountId { get; set; }
        /// <summary>
        /// decimal(18, 2) allows 16 digits before the point and 2 after, for example
        /// 1234567890123456.78.
        /// </summary>
        [Column(TypeName = "decimal(18, 2)")]
        public decimal Debit { get; set; }
        [Column(TypeName = "decimal(18, 2)")]
        public decimal Credit { get; set; }
        [StringLength(500)]
        public string Description { get; set; }

        /// <summary>
        /// The name "AccDocDetails" must match the collection on AccDocs, which in turn names
        /// "AccDoc"; renaming either side breaks the pairing.
        /// </summary>
        [ForeignKey("AccDocId")]
        [InverseProperty("AccDocDetails")]
        public virtual AccDocs AccDoc { get; set; }
        [ForeignKey("BranchId")]
        [InverseProperty("AccDocDetails")]
        public virtual Branches Branch { get; set; }
        [ForeignKey("ChartOfAccountId")]
        [InverseProperty("AccDocDetails")]
        public virtual ChartOfAccounts ChartOfAccount { get; set; }
        [ForeignKey("CompanyId")]
        [InverseProperty("AccDocDetails")]
        public virtual Companies Company { get; set; }
        [ForeignKey("DepartmentAccountId")]
        [InverseProperty("AccDocDetails")]
        public virtual DepartmentAccounts DepartmentAccount { get; set; }
        [ForeignKey("FiscalYearId")]
        [InverseProperty("AccDocDetails")]
        public virtual FiscalYears FiscalYear { get; set; }
        [ForeignKey("FloatAccountId")]
        [InverseProperty("AccDocDetails")]
        public virtual FloatAccounts FloatAccount { get; set; }
        [ForeignKey("ProjectAccountId")]
        [InverseProperty("AccDocDetails")]
        public virtual ProjectAccounts ProjectAccount { get; set; }
    }
}
