/*
 * Entity Framework Core maps this class to prd.Units, the list of measurement units with codes,
 * names, tax-system codes and audit fields. Products, prices, purchase prices and unit conversions
 * each point at a unit. Several detail tables point at two units at once, through MainUnit and
 * Unit, and each such link has its own collection here. The constructor starts all fifteen
 * collections empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models
{
    /// <summary>
    /// Code and Name are each unique over the whole table, so no two units may share a code or a
    /// name, whatever their IsActive value; both are also required.
    /// </summary>
    [Table("Units", Schema = "prd")]
    [Index(nameof(Code), Name = "UQ_Unit_Code", IsUnique = true)]
    [Index(nameof(Name), Name = "UQ_Unit_Name", IsUnique = true)]
    public class Units
    {
        /// <summary>
        /// Starting with empty lists lets a new unit take related rows before it is saved, with no
        /// null checks.
        /// </summary>
        public Units()
        {
            InventoryCountDetailsMainUnit = new List<InventoryCountDetails>();
            InventoryCountDetailsUnit = new List<InventoryCountDetails>();
            InventoryShiftDetailsMainUnit = new List<InventoryShiftDetails>();
            InventoryShiftDetailsUnit = new List<InventoryShiftDetails>();
            InvoiceDetailsMainUnit = new List<InvoiceDetails>();
            InvoiceDetailsUnit = new List<InvoiceDetails>();
            OrderDetailsMainUnit = new List<OrderDetails>();
            OrderDetailsUnit = new List<OrderDetails>();
            ProductPrices = new List<ProductPrices>();
            ProductPurchasePrices = new List<ProductPurchasePrices>();
            ProductUnitConversions = new List<ProductUnitConversions>();
            ProductsDefaultUnit = new List<Products>();
            ProductsUnit = new List<Products>();
            StockDocDetailsMainUnit = new List<StockDocDetails>();
            StockDocDetailsUnit = new List<StockDocDetails>();
        }

        [Key]
        public long Id { get; set; }
        [Required]
        [StringLength(50)]
        public string Code { get; set; }
        /// <summary>
        /// CodeInTaxSystem and NameInTaxSystem are optional and carry no unique index, so several
        /// units may share them.
        /// </summary>
        [StringLength(100)]
        public string CodeInTaxSystem { get; set; }
        public long? SortIndex { get; set; }
        [Required]
        [StringLength(100)]
        public string Name { get; set; }
        [StringLength(100)]
        public string NameInTaxSystem { get; set; }
        public bool IsActive { get; set; }
        [StringLength(500)]
        public string Description { get; set; }
        public long? InsertedBy { get; set; }
        public long? UpdatedBy { get; set; }
        public DateTime? InsertServerDateTime { get; set; }
        public DateTime? UpdateServerDateTime { get; set; }
        public int? UpdateVersion { get; set; }
        public Guid UniqueId { get; set; }

        [ForeignKey("InsertedBy")]
        [InverseProperty("UnitsInsertedByNavigation")]
        public virtual AccessUser InsertedByNavigation { get; set; }
        [ForeignKey("UpdatedBy")]
        [InverseProperty("UnitsUpdatedByNavigation")]
        public virtual AccessUser UpdatedByNavigation { get; set; }
        /// <summary>
        /// Count, shift, invoice, order and stock document detail rows each reference two units,
        /// MainUnit and Unit, so each of these tables gets two collections here. Using nameof ties
        /// every InverseProperty to the navigation on the other class, so renaming that navigation
        /// fails to compile instead of breaking the mapping at run time.
        /// </summary>
        [InverseProperty(nameof(InventoryCountDetails.MainUnit))]
        public virtual ICollection<InventoryCountDetails> InventoryCountDetailsMainUnit { get; set; }
        [InverseProperty(nameof(InventoryCountDetails.Unit))]
        public virtual ICollection<InventoryCountDetails> InventoryCountDetailsUnit { get; set; }
        [InverseProperty(nameof(InventoryShiftDetails.MainUnit))]
        public virtual ICollection<InventoryShiftDetails> InventoryShiftDetailsMainUnit { get; set; }
        [InverseProperty(nameof(InventoryShiftDetails.Unit))]
        public virtual ICollection<InventoryShiftDetails> InventoryShiftDetailsUnit { get; set; }
        [InverseProperty(nameof(InvoiceDetails.MainUnit))]
        public virtual ICollection<InvoiceDetails> InvoiceDetailsMainUnit { get; set; }
        [InverseProperty(nameof(InvoiceDetails.Unit))]
        public virtual ICollection<InvoiceDetails> InvoiceDetailsUnit { get; set; }
        [InverseProperty(nameof(OrderDetails.MainUnit))]
        public virtual ICollection<OrderDetails> OrderDetailsMainUnit { get; set; }
        [InverseProperty(nameof(OrderDetails.Unit))]
        public virtual ICollection<OrderDetails> OrderDetailsUnit { get; set; }
        /// <summary>
        /// Prices, purchase prices and conversions each have a single Unit navigation, so a plain
        /// string names it. A rename there would only surface when EF Core builds the model.
        /// </summary>
        [InverseProperty("Unit")]
        public virtual ICollection<ProductPrices> ProductPrices { get; set; }
        [InverseProperty("Unit")]
        public virtual ICollection<ProductPurchasePrices> ProductPurchasePrices { get; set; }
        [InverseProperty("Unit")]
        public virtual ICollection<ProductUnitConversions> ProductUnitConversions { get; set; }
        /// <summary>
        /// A product appears in ProductsUnit through its UnitId and in ProductsDefaultUnit through
        /// its DefaultUnitId, so one product can be in both lists of the same unit.
        /// </summary>
        [InverseProperty(nameof(Products.DefaultUnit))]
        public virtual ICollection<Products> ProductsDefaultUnit { get; set; }
        [InverseProperty(nameof(Products.Unit))]
        public virtual ICollection<Products> ProductsUnit { get; set; }
        [InverseProperty(nameof(StockDocDetails.MainUnit))]
        public virtual ICollection<StockDocDetails> StockDocDetailsMainUnit { get; set; }
        [InverseProperty(nameof(StockDocDetails.Unit))]
        public virtual ICollection<StockDocDetails> StockDocDetailsUnit { get; set; }
    }
}
