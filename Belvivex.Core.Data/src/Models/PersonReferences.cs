/*
 * Maps a reference contact listed for a person in the prs schema. Each row belongs to exactly one
 * Persons row through the required PersonId, and the audit users link to AccessUser.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

[Table("PersonReferences", Schema = "prs")]
public class PersonReferences
{
    [Key]
    public long Id { get; set; }

    public long PersonId { get; set; }

    public long? SortIndex { get; set; }

    [StringLength(200)]
    public string? Name { get; set; }

    [StringLength(50)]
    public string? PhoneNumber { get; set; }

    [StringLength(200)]
    public string? WorkInfo { get; set; }

    /// <summary>The reference's family name (the person form's reference grid).</summary>
    public string? Family { get; set; }

    /// <summary>
    /// StudyResult, like Family, has no StringLength, so both map to an unbounded string column.
    /// </summary>
    public string? StudyResult { get; set; }

    public long? InsertedBy { get; set; }

    public long? UpdatedBy { get; set; }

    /// <summary>
    /// Non-nullable here, unlike the nullable UpdateVersion on PersonCategories and PersonsImages,
    /// so a new row holds 0 unless it is set.
    /// </summary>
    public int UpdateVersion { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    [ForeignKey("InsertedBy")]
    [InverseProperty("PersonReferencesInsertedByNavigation")]
    public virtual AccessUser? InsertedByNavigation { get; set; }

    [ForeignKey("PersonId")]
    [InverseProperty("PersonReferences")]
    public virtual Persons Person { get; set; } = null!;

    [ForeignKey("UpdatedBy")]
    [InverseProperty("PersonReferencesUpdatedByNavigation")]
    public virtual AccessUser? UpdatedByNavigation { get; set; }
}
