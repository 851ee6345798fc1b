/*
 * Entity Framework Core maps this class to the prd.ProductPurchasePrices table. One row is a
 * purchase price for a product in one unit, with an optional supplier, valid from StartDate to an
 * optional EndDate. No unique index is declared, so rows for the same product, unit and StartDate
 * may repeat.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models
{
    [Table("ProductPurchasePrices", Schema = "prd")]
    public class ProductPurchasePrices
    {
        [Key]
        public long Id { get; set; }
        public long ProductId { get; set; }
        public long UnitId { get; set; }
        [Column(TypeName = "decimal(18, 2)")]
        public decimal Price { get; set; }
        /// <summary>
        /// This id is nullable and has no navigation property in this class, so a row need not name
        /// a supplier.
        /// </summary>
        public long? SupplierId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public bool IsActive { get; set; }
        public long? InsertedBy { get; set; }
        public long? UpdatedBy { get; set; }
        public Guid UniqueId { get; set; }

        [ForeignKey("InsertedBy")]
        [InverseProperty("ProductPurchasePricesInsertedByNavigation")]
        public virtual AccessUser InsertedByNavigation { get; set; }
        [ForeignKey("ProductId")]
        [InverseProperty("ProductPurchasePrices")]
        public virtual Products Product { get; set; }
        [ForeignKey("UnitId")]
        [InverseProperty("ProductPurchasePrices")]
        public virtual Units Unit { get; set; }
        [ForeignKey("UpdatedBy")]
        [InverseProperty("ProductPurchasePricesUpdatedByNavigation")]
        public virtual AccessUser UpdatedByNavigation { get; set; }
    }
}
