/*
 * Entity Framework Core maps this class to the prd.ProductPrices table. One row is the price of a
 * product in a given unit and price type, valid from StartDate to an optional EndDate. The id
 * columns hold the foreign keys, and each virtual property loads the row that key points to.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models
{
    /// <summary>
    /// The unique index lets only one row share a product, unit, price type and start date, so
    /// another price for the same three keys needs a different StartDate.
    /// </summary>
    [Table("ProductPrices", Schema = "prd")]
    [Index(nameof(ProductId), nameof(UnitId), nameof(PriceTypeId), nameof(StartDate), Name = "UQ_ProductPrices_ProductUnit", IsUnique = true)]
    public class ProductPrices
    {
        [Key]
        public long Id { get; set; }
        public long? SortIndex { get; set; }
        public long ProductId { get; set; }
        public long UnitId { get; set; }
        public long PriceTypeId { get; set; }
        /// <summary>
        /// Stored with two decimal places, which leaves sixteen digits before the point.
        /// </summary>
        [Column(TypeName = "decimal(18, 2)")]
        public decimal Price { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public bool IsActive { get; set; }
        public long? InsertedBy { get; set; }
        public long? UpdatedBy { get; set; }
        public Guid UniqueId { get; set; }

        [ForeignKey("InsertedBy")]
        [InverseProperty("ProductPricesInsertedByNavigation")]
        public virtual AccessUser InsertedByNavigation { get; set; }
        [ForeignKey("PriceTypeId")]
        [InverseProperty("ProductPrices")]
        public virtual PriceTypes PriceType { get; set; }
        [ForeignKey("ProductId")]
        [InverseProperty("ProductPrices")]
        public virtual Products Product { get; set; }
        [ForeignKey("UnitId")]
        [InverseProperty("ProductPrices")]
        public virtual Units Unit { get; set; }
        [ForeignKey("UpdatedBy")]
        [InverseProperty("ProductPricesUpdatedByNavigation")]
        public virtual AccessUser UpdatedByNavigation { get; set; }
    }
}
