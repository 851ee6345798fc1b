/*
 * Entity Framework Core maps this class to prd.ProductUnitConversions. Each row gives a conversion
 * rate for one unit of one product, alongside the UnitId and DefaultUnitId held on Products
 * itself. It also carries company and branch scope, audit ids and times, and an UpdateVersion
 * value.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models
{
    /// <summary>
    /// Both unique indexes apply per product. Code cannot repeat within one product, and each unit
    /// can have only one conversion row for that product. For example, product 7 may use unit 3
    /// once, and product 8 may also use unit 3.
    /// </summary>
    [Table("ProductUnitConversions", Schema = "prd")]
    [Index(nameof(ProductId), nameof(Code), Name = "UQ_ProductUnitConversion_Code", IsUnique = true)]
    [Index(nameof(ProductId), nameof(UnitId), Name = "UQ_ProductUnitConversion_ProductUnit", IsUnique = true)]
    public class ProductUnitConversions
    {
        [Key]
        public long Id { get; set; }
        public long CompanyId { get; set; }
        public long BranchId { get; set; }
        public long Code { get; set; }
        public long? SortIndex { get; set; }
        public long ProductId { get; set; }
        public long UnitId { get; set; }
        /// <summary>
        /// Six decimal places leave twelve digits before the point, so a rate like 0.083333 fits
        /// but finer fractions do not.
        /// </summary>
        [Column(TypeName = "decimal(18, 6)")]
        public decimal ConversionRate { get; set; }
        public bool IsActive { get; set; }
        [StringLength(500)]
        public string Description { get; set; }
        public long? InsertedBy { get; set; }
        public long? UpdatedBy { get; set; }
        public int UpdateVersion { get; set; }
        public DateTime? InsertServerDateTime { get; set; }
        public DateTime? UpdateServerDateTime { get; set; }
        public Guid UniqueId { get; set; }

        [ForeignKey("BranchId")]
        [InverseProperty("ProductUnitConversions")]
        public virtual Branches Branch { get; set; }
        [ForeignKey("CompanyId")]
        [InverseProperty("ProductUnitConversions")]
        public virtual Companies Company { get; set; }
        [ForeignKey("InsertedBy")]
        [InverseProperty("ProductUnitConversionsInsertedByNavigation")]
        public virtual AccessUser InsertedByNavigation { get; set; }
        [ForeignKey("ProductId")]
        [InverseProperty("ProductUnitConversions")]
        public virtual Products Product { get; set; }
        [ForeignKey("UnitId")]
        [InverseProperty("ProductUnitConversions")]
        public virtual Units Unit { get; set; }
        [ForeignKey("UpdatedBy")]
        [InverseProperty("ProductUnitConversionsUpdatedByNavigation")]
        public virtual AccessUser UpdatedByNavigation { get; set; }
    }
}
