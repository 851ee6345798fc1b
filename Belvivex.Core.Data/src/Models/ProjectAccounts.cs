/*
 * Maps a project account in the acc schema with a company-scoped code, a name, optional dates and
 * budget, and active and completed flags. The unique index on CompanyId plus Code lets two
 * companies reuse a code but not one company twice; accounting document details, template details
 * and helper documents point at a project through the three collections.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Table("ProjectAccounts", Schema = "acc")]
[Index("CompanyId", "Code", Name = "UK_ProjectAccounts_Code", IsUnique = true)]
public partial class ProjectAccounts
{
    [Key]
    public long Id { get; set; }

    public long CompanyId { get; set; }

    [Required]
    [StringLength(20)]
    public string Code { get; set; }

    [Required]
    [StringLength(200)]
    public string Name { get; set; }

    [StringLength(200)]
    public string NameEnglish { get; set; }

    [StringLength(500)]
    public string Description { get; set; }

    [StringLength(200)]
    public string ProjectType { get; set; }

    public bool IsActive { get; set; }

    /// <summary>
    /// Both dates are nullable, and nothing in this class keeps EndDate after StartDate.
    /// </summary>
    public DateTime? StartDate { get; set; }

    public DateTime? EndDate { get; set; }

    /// <summary>
    /// Nullable, so having no budget is distinct from a budget of 0; when set it holds two
    /// decimals, such as 25000.50.
    /// </summary>
    [Column(TypeName = "decimal(18, 2)")]
    public decimal? Budget { get; set; }

    /// <summary>
    /// Independent of IsActive; this class allows any combination of the two flags.
    /// </summary>
    public bool IsCompleted { get; set; }

    public long? InsertedBy { get; set; }

    public long? UpdatedBy { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    public int UpdateVersion { get; set; }

    public Guid UniqueId { get; set; }

    [ForeignKey("CompanyId")]
    [InverseProperty("ProjectAccounts")]
    public virtual Companies Company { get; set; }

    [ForeignKey("InsertedBy")]
    [InverseProperty("ProjectAccountsInsertedByNavigation")]
    public virtual AccessUser InsertedByNavigation { get; set; }

    [ForeignKey("UpdatedBy")]
    [InverseProperty("ProjectAccountsUpdatedByNavigation")]
    public virtual AccessUser UpdatedByNavigation { get; set; }

    [InverseProperty("ProjectAccount")]
    public virtual ICollection<AccDocDetails> AccDocDetails { get; set; } = new List<AccDocDetails>();

    [InverseProperty("ProjectAccount")]
    public virtual ICollection<AccDocTemplateDetails> AccDocTemplateDetails { get; set; } = new List<AccDocTemplateDetails>();

    [InverseProperty("ProjectAccount")]
    public virtual ICollection<AccHelperDocs> AccHelperDocs { get; set; } = new List<AccHelperDocs>();
}
