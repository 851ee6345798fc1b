using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// Document invoice numbering management
/// </summary>
[Table("DocNumbering", Schema = "ops")]
[Index("CompanyId", "FiscalYearId", "EntityName", Name = "IX_DocNumbering_CompanyFiscal")]
[Index("EntityName", "FilterKey", "CompanyId", "BranchId", "FiscalYearId", Name = "IX_DocNumbering_Unique", IsUnique = true)]
public class DocNumbering
{
    [Key]
    public long Id { get; set; }

    /// <summary>
    /// One counter row per entity name, filter key, company, branch and fiscal year, enforced by
    /// IX_DocNumbering_Unique.
    /// </summary>
    [Required]
    [StringLength(100)]
    public string EntityName { get; set; }

    /// <summary>
    /// For dynamic filters: Name, Code, or Combined key
    /// </summary>
    [StringLength(100)]
    public string FilterKey { get; set; }

    /// <summary>
    /// Last used number
    /// </summary>
    public long LastNumber { get; set; }

    /// <summary>
    /// Phrase before the number
    /// </summary>
    [StringLength(20)]
    public string Prefix { get; set; }

    /// <summary>
    /// Phrase after the number
    /// </summary>
    [StringLength(20)]
    public string Suffix { get; set; }

    /// <summary>
    /// Number of digits
    /// </summary>
    public int DigitCount { get; set; }

    /// <summary>
    /// 0 = No Reset, 1 = Monthly, 2 = Yearly
    /// </summary>
    public byte ResetType { get; set; }

    /// <summary>
    /// The second index serves a company's counters for one fiscal year across all branches.
    /// </summary>
    public long CompanyId { get; set; }

    public long BranchId { get; set; }

    /// <summary>
    /// Part of the unique key, so each fiscal year has its own row and its own LastNumber.
    /// </summary>
    public long FiscalYearId { get; set; }

    /// <summary>
    /// datetime starts at 1753-01-01; an unset CreatedAt (0001-01-01) fails on save.
    /// </summary>
    [Column(TypeName = "datetime")]
    public DateTime CreatedAt { get; set; }

    [Column(TypeName = "datetime")]
    public DateTime? UpdatedAt { get; set; }
}
