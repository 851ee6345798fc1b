/*
 * Entity Framework Core maps this class to prd.ProductSerialNumbers. One row tracks a single
 * serialised item of a product held in a warehouse, with its unit cost, an optional sell price and
 * a stock flag. SoldDate and SoldInvoiceId are both nullable, so an item can leave them empty;
 * when SoldInvoiceId is set, the SoldInvoice navigation loads that invoice.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models
{
    /// <summary>
    /// The unique index covers SerialNumber alone, so a serial cannot repeat across products,
    /// warehouses, branches or companies.
    /// </summary>
    [Table("ProductSerialNumbers", Schema = "prd")]
    [Index(nameof(SerialNumber), Name = "IX_ProductSerialNumbers_SerialNumber", IsUnique = true)]
    public class ProductSerialNumbers
    {
        [Key]
        public long Id { get; set; }
        public long CompanyId { get; set; }
        public long BranchId { get; set; }
        public long FiscalYearId { get; set; }
        public long ProductId { get; set; }
        public long WarehouseId { get; set; }
        [Required]
        [StringLength(100)]
        public string SerialNumber { get; set; }
        [Column(TypeName = "decimal(18, 2)")]
        public decimal UnitCostPrice { get; set; }
        [Column(TypeName = "decimal(18, 2)")]
        public decimal? SellPrice { get; set; }
        public bool IsInStock { get; set; }
        /// <summary>
        /// Mapped to the SQL Server datetime type rather than the provider's default date type.
        /// </summary>
        [Column(TypeName = "datetime")]
        public DateTime? SoldDate { get; set; }
        public long? SoldInvoiceId { get; set; }
        [StringLength(500)]
        public string Description { get; set; }
        /// <summary>
        /// Held as a whole number, and the code states no unit for it.
        /// </summary>
        public int? Weight { get; set; }
        [StringLength(50)]
        public string Color { get; set; }
        [StringLength(100)]
        public string Material { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime InsertServerDateTime { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime? UpdateServerDateTime { get; set; }

        [ForeignKey("ProductId")]
        [InverseProperty("ProductSerialNumbers")]
        public virtual Products Product { get; set; }
        [ForeignKey("SoldInvoiceId")]
        [InverseProperty("ProductSerialNumbers")]
        public virtual Invoices SoldInvoice { get; set; }
        [ForeignKey("WarehouseId")]
        [InverseProperty("ProductSerialNumbers")]
        public virtual Warehouses Warehouse { get; set; }
    }
}
