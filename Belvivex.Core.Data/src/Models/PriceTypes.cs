/*
 * Maps a price type lookup row in def.PriceTypes with a unique code and name, an optional sort
 * index and an active flag. Unlike the other tables here it has no audit columns, and its only
 * relationship is the ProductPrices collection, paired with a PriceType navigation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Table("PriceTypes",Schema ="def")]
[Index("Code", Name = "UQ_PriceType_Code", IsUnique = true)]
[Index("Name", Name = "UQ_PriceType_Name", IsUnique = true)]
public class PriceTypes
{
    [Key]
    public long Id { get; set; }

    [Required]
    [StringLength(50)]
    public string Code { get; set; }

    public long? SortIndex { get; set; }

    [Required]
    [StringLength(100)]
    public string Name { get; set; }

    [StringLength(500)]
    public string Description { get; set; }

    public bool IsActive { get; set; }

    public Guid UniqueId { get; set; }

    [InverseProperty("PriceType")]
    public virtual ICollection<ProductPrices> ProductPrices { get; set; } = new List<ProductPrices>();
}
