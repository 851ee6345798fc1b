/*
 * Maps one name/value attribute of a product to prd.ProductAttributes. Every row belongs to one
 * Products row through ProductId. Optional links to AccessUser record who inserted and who last
 * updated it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Table("ProductAttributes", Schema = "prd")]
[Index("Name", "ProductId", Name = "UQ_RS_GoodCharacteristics_Characteristic_Name", IsUnique = true)]
public class ProductAttributes
{
    [Key]
    public long Id { get; set; }

    public long ProductId { get; set; }

    [Required]
    [StringLength(100)]
    public string Name { get; set; }

    [Required]
    [StringLength(255)]
    public string Value { get; set; }

    /// <summary>
    /// SortIndex is a plain number with no index; ordering attributes by it is left to queries.
    /// </summary>
    public long SortIndex { get; set; }

    public bool IsActive { get; set; }

    [StringLength(500)]
    public string Description { get; set; }

    public long? InsertedBy { get; set; }

    public long? UpdatedBy { get; set; }

    /// <summary>
    /// InserteServerDateTime is the property and column name as declared, so queries and mappings
    /// must use that spelling.
    /// </summary>
    public DateTime? InserteServerDateTime { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    /// <summary>
    /// Unlike several other tables, UpdateVersion is nullable here.
    /// </summary>
    public int? UpdateVersion { get; set; }

    public Guid UniqueId { get; set; }

    [ForeignKey("InsertedBy")]
    [InverseProperty("ProductAttributesInsertedByNavigation")]
    public virtual AccessUser InsertedByNavigation { get; set; }

    [ForeignKey("ProductId")]
    [InverseProperty("ProductAttributes")]
    public virtual Products Product { get; set; }

    [ForeignKey("UpdatedBy")]
    [InverseProperty("ProductAttributesUpdatedByNavigation")]
    public virtual AccessUser UpdatedByNavigation { get; set; }
}
