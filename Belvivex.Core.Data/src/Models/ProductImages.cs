/*
 * Maps one image of a product to prd.ProductImages. Every image belongs to one Products row
 * through ProductId, which is indexed for fetching a product's images. Each row carries its bytes,
 * an optional name and description, a default flag and a sort position.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Table("ProductImages", Schema = "prd")]
[Index("ProductId", Name = "IX_ProductImages_ProductId")]
public class ProductImages
{
    [Key]
    public long Id { get; set; }

    public long ProductId { get; set; }

    [Required]
    [Column(TypeName = "image")]
    public byte[] ProductImage { get; set; }

    [StringLength(200)]
    public string ImageName { get; set; }

    [StringLength(500)]
    public string Description { get; set; }

    /// <summary>
    /// No index in this class limits how many images of one product carry IsDefaultImage.
    /// </summary>
    public bool IsDefaultImage { get; set; }

    public long SortIndex { get; set; }

    public long? InsertedBy { get; set; }

    public long? UpdatedBy { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    public int? UpdateVersion { get; set; }

    public Guid UniqueId { get; set; }

    /// <summary>
    /// ProductId is non-nullable, so each image requires its product. Its counterpart is the
    /// ProductImages collection on Products.
    /// </summary>
    [ForeignKey("ProductId")]
    [InverseProperty("ProductImages")]
    public virtual Products Product { get; set; }
}
