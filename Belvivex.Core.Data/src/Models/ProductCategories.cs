/*
 * Maps a product category tree in def.ProductCategories. Each category belongs to a company and
 * branch and may point to a parent category through ParentId. Its children appear in InverseParent
 * and its products in Products. FullCode and FullName are stored columns; nothing in this class
 * builds them from the parent chain.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Table("ProductCategories", Schema = "def")]
[Index("Code", "ParentId", "CompanyId", Name = "UQ_ProductCategory_Code", IsUnique = true)]
[Index("Name", "ParentId", "CompanyId", Name = "UQ_ProductCategory_Name", IsUnique = true)]
public class ProductCategories
{
    [Key]
    public long Id { get; set; }

    public long CompanyId { get; set; }

    public long BranchId { get; set; }

    /// <summary>
    /// A null ParentId marks a category with no parent, that is, a root of the tree.
    /// </summary>
    public long? ParentId { get; set; }

    /// <summary>
    /// Level is stored, not derived. The class does not check it against the depth implied by
    /// ParentId.
    /// </summary>
    public long? Level { get; set; }

    [Required]
    [StringLength(20)]
    public string Code { get; set; }

    [Required]
    [StringLength(100)]
    public string Name { get; set; }

    public long? SortIndex { get; set; }

    [StringLength(500)]
    public string FullCode { get; set; }

    public string FullName { get; set; }

    public bool IsActive { get; set; }

    [StringLength(500)]
    public string Description { get; set; }

    public long? InsertedBy { get; set; }

    public long? UpdatedBy { get; set; }

    [Column(TypeName = "datetime")]
    public DateTime? InsertServerDateTime { get; set; }

    [Column(TypeName = "datetime")]
    public DateTime? UpdateServerDateTime { get; set; }

    public int? UpdateVersion { get; set; }

    public Guid UniqueId { get; set; }

    [ForeignKey("BranchId")]
    [InverseProperty("ProductCategories")]
    public virtual Branches Branch { get; set; }

    [ForeignKey("CompanyId")]
    [InverseProperty("ProductCategories")]
    public virtual Companies Company { get; set; }

    [ForeignKey("InsertedBy")]
    [InverseProperty("ProductCategoriesInsertedByNavigation")]
    public virtual AccessUser InsertedByNavigation { get; set; }

    /// <summary>
    /// InverseParent is the child side of the self-reference through ParentId. It starts as an
    /// empty list, so new instances never hold a null collection.
    /// </summary>
    [InverseProperty("Parent")]
    public virtual ICollection<ProductCategories> InverseParent { get; set; } = new List<ProductCategories>();

    /// <summary>
    /// ParentId is nullable, so this self-relationship is optional and a root category has no
    /// Parent.
    /// </summary>
    [ForeignKey("ParentId")]
    [InverseProperty("InverseParent")]
    public virtual ProductCategories Parent { get; set; }

    /// <summary>
    /// Products pairs with the ProductCategory navigation on Products and also starts empty.
    /// </summary>
    [InverseProperty("ProductCategory")]
    public virtual ICollection<Products> Products { get; set; } = new List<Products>();

    [ForeignKey("UpdatedBy")]
    [InverseProperty("ProductCategoriesUpdatedByNavigation")]
    public virtual AccessUser UpdatedByNavigation { get; set; }
}
