/*
 * Maps a tax group to def.TaxGroups, each with a unique code and name and a stored tax rate.
 * Persons and Products refer to a group through their TaxGroup navigation and appear here as
 * collections.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Table("TaxGroups", Schema = "def")]
[Index("Code", Name = "UQ_TaxGroup_Code", IsUnique = true)]
[Index("Name", Name = "UQ_TaxGroup_Name", IsUnique = true)]
public class TaxGroups
{
    [Key]
    public long Id { get; set; }

    [Required]
    [StringLength(50)]
    public string Code { get; set; }

    [Required]
    [StringLength(100)]
    public string Name { get; set; }

    /// <summary>
    /// decimal(5, 2) holds up to three digits before the point and two after, so the largest rate
    /// is 999.99. For example, a rate of 9 is stored as 9.00.
    /// </summary>
    [Column(TypeName = "decimal(5, 2)")]
    public decimal TaxRate { get; set; }

    [StringLength(500)]
    public string Description { get; set; }

    public long? InsertedBy { get; set; }

    public long? UpdatedBy { get; set; }

    /// <summary>
    /// UpdateVersion is a plain int with no concurrency attribute in this class.
    /// </summary>
    public int UpdateVersion { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    public Guid UniqueId { get; set; }

    /// <summary>
    /// Both collections start as empty lists, so a new group exposes no null collections. They are
    /// filled from the TaxGroup navigation on Persons and Products.
    /// </summary>
    [InverseProperty("TaxGroup")]
    public virtual ICollection<Persons> Persons { get; set; } = new List<Persons>();

    [InverseProperty("TaxGroup")]
    public virtual ICollection<Products> Products { get; set; } = new List<Products>();
}
