/*
 * Entity Framework Core maps this class to prd.Products, the central product record. It holds
 * codes and names, category, tax group, float account, units, OrderPoint and flags, plus audit and
 * custom fields. The reference navigations load the rows its foreign keys point to. The
 * collections list the price, conversion, serial, substitute, stock, order and invoice rows that
 * point back here. The constructor starts every collection empty, so a product can be built in
 * memory before it is saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models
{
    /// <summary>
    /// Code is unique over the whole table, not per company or branch, so two branches cannot reuse
    /// a code. Code is also not marked Required. The other three indexes are non-unique and cover
    /// filtering by company, branch and active flag; by name; and by unit with active flag.
    /// </summary>
    [Table("Products", Schema = "prd")]
    [Index(nameof(Code), Name = "UQ_Products_Code", IsUnique = true)]
    [Index(nameof(CompanyId), nameof(BranchId), nameof(IsActive), Name = "IX_Products_Company_Branch_Active")]
    [Index(nameof(Name), Name = "IX_Products_Name")]
    [Index(nameof(UnitId), nameof(IsActive), Name = "IX_Products_Unit_Active")]
    public class Products
    {
        /// <summary>
        /// Setting each of the fifteen collections to an empty list lets code add related rows to a
        /// new product without null checks. When EF Core loads related rows, it fills these lists.
        /// </summary>
        public Products()
        {
            Inventory = new List<Inventory>();
            InventoryCountDetails = new List<InventoryCountDetails>();
            InventoryShiftDetails = new List<InventoryShiftDetails>();
            InvoiceDetails = new List<InvoiceDetails>();
            OrderDetails = new List<OrderDetails>();
            ProductAttributes = new List<ProductAttributes>();
            ProductImages = new List<ProductImages>();
            ProductPrices = new List<ProductPrices>();
            ProductPurchasePrices = new List<ProductPurchasePrices>();
            ProductSerialNumbers = new List<ProductSerialNumbers>();
            ProductSubstitutesProduct = new List<ProductSubstitutes>();
            ProductSubstitutesSubstituteProduct = new List<ProductSubstitutes>();
            ProductUnitConversions = new List<ProductUnitConversions>();
            ProductsLastCostPrices = new List<ProductsLastCostPrices>();
            StockDocDetails = new List<StockDocDetails>();
        }

        [Key]
        public long Id { get; set; }
        public long CompanyId { get; set; }
        public long BranchId { get; set; }
        public long ProductTypeId { get; set; }
        /// <summary>
        /// FloatAccountTypeId is required while FloatAccountId is nullable, so a product always
        /// names an account type but may have no specific account.
        /// </summary>
        public long FloatAccountTypeId { get; set; }
        public long? FloatAccountId { get; set; }
        [StringLength(50)]
        public string Code { get; set; }
        [StringLength(50)]
        public string Barcode { get; set; }
        [StringLength(100)]
        public string CodeInTaxSystem { get; set; }
        [StringLength(50)]
        public string Brand { get; set; }
        [StringLength(50)]
        public string ModelName { get; set; }
        public DateTime DocDate { get; set; }
        public long? SortIndex { get; set; }
        /// <summary>
        /// Name is required and limited to 200 characters; NameEnglish and NameAlias are optional
        /// with the same limit.
        /// </summary>
        [Required]
        [StringLength(200)]
        public string Name { get; set; }
        [StringLength(200)]
        public string NameEnglish { get; set; }
        [StringLength(200)]
        public string NameAlias { get; set; }
        public long? ProductCategoryId { get; set; }
        /// <summary>
        /// UnitId and DefaultUnitId both point at Units and are both required. They may hold the
        /// same unit or different ones, and each has its own navigation here and its own inverse
        /// collection on Units.
        /// </summary>
        public long UnitId { get; set; }
        public long DefaultUnitId { get; set; }
        public long? TaxGroupId { get; set; }
        /// <summary>
        /// Stored as decimal(18, 0), so only whole quantities are kept; it is nullable, so a
        /// product can have no OrderPoint.
        /// </summary>
        [Column(TypeName = "decimal(18, 0)")]
        public decimal? OrderPoint { get; set; }
        public bool UseSpecificIdentification { get; set; }
        /// <summary>A product made up of others (the product list's check column).</summary>
        public bool IsCompiledProd { get; set; }
        public bool IsActive { get; set; }
        public string Description { get; set; }
        public long? InsertedBy { get; set; }
        public long? UpdatedBy { get; set; }
        public DateTime? InsertServerDateTime { get; set; }
        public DateTime? UpdateServerDateTime { get; set; }
        /// <summary>
        /// Nullable here, unlike the non-null UpdateVersion on ProductUnitConversions.
        /// </summary>
        public int? UpdateVersion { get; set; }
        /// <summary>
        /// CustomField1 and CustomField2 are capped at 500 characters, while CustomField3 has no
        /// length attribute.
        /// </summary>
        [StringLength(500)]
        public string CustomField1 { get; set; }
        [StringLength(500)]
        public string CustomField2 { get; set; }
        public string CustomField3 { get; set; }
        public Guid UniqueId { get; set; }

        [ForeignKey("BranchId")]
        [InverseProperty("Products")]
        public virtual Branches Branch { get; set; }
        [ForeignKey("CompanyId")]
        [InverseProperty("Products")]
        public virtual Companies Company { get; set; }
        /// <summary>
        /// DefaultUnit and Unit both target Units, so each names its inverse collection explicitly,
        /// because EF Core cannot pair them by convention.
        /// </summary>
        [ForeignKey("DefaultUnitId")]
        [InverseProperty("ProductsDefaultUnit")]
        public virtual Units DefaultUnit { get; set; }
        [ForeignKey("FloatAccountId")]
        [InverseProperty("Products")]
        public virtual FloatAccounts FloatAccount { get; set; }
        [ForeignKey("FloatAccountTypeId")]
        [InverseProperty("Products")]
        public virtual FloatAccountTypes FloatAccountType { get; set; }
        [ForeignKey("InsertedBy")]
        [InverseProperty("ProductsInsertedByNavigation")]
        public virtual AccessUser InsertedByNavigation { get; set; }
        [ForeignKey("ProductCategoryId")]
        [InverseProperty("Products")]
        public virtual ProductCategories ProductCategory { get; set; }
        [ForeignKey("TaxGroupId")]
        [InverseProperty("Products")]
        public virtual TaxGroups TaxGroup { get; set; }
        [ForeignKey("UnitId")]
        [InverseProperty("ProductsUnit")]
        public virtual Units Unit { get; set; }
        [ForeignKey("UpdatedBy")]
        [InverseProperty("ProductsUpdatedByNavigation")]
        public virtual AccessUser UpdatedByNavigation { get; set; }
        /// <summary>
        /// Each string here names the Product navigation on the dependent entity; for example,
        /// ProductPrices.Product uses ProductId as its key.
        /// </summary>
        [InverseProperty("Product")]
        public virtual ICollection<Inventory> Inventory { get; set; }
        [InverseProperty("Product")]
        public virtual ICollection<InventoryCountDetails> InventoryCountDetails { get; set; }
        [InverseProperty("Product")]
        public virtual ICollection<InventoryShiftDetails> InventoryShiftDetails { get; set; }
        [InverseProperty("Product")]
        public virtual ICollection<InvoiceDetails> InvoiceDetails { get; set; }
        [InverseProperty("Product")]
        public virtual ICollection<OrderDetails> OrderDetails { get; set; }
        [InverseProperty("Product")]
        public virtual ICollection<ProductAttributes> ProductAttributes { get; set; }
        [InverseProperty("Product")]
        public virtual ICollection<ProductImages> ProductImages { get; set; }
        [InverseProperty("Product")]
        public virtual ICollection<ProductPrices> ProductPrices { get; set; }
        [InverseProperty("Product")]
        public virtual ICollection<ProductPurchasePrices> ProductPurchasePrices { get; set; }
        [InverseProperty("Product")]
        public virtual ICollection<ProductSerialNumbers> ProductSerialNumbers { get; set; }
        /// <summary>
        /// The two substitute collections split the ProductSubstitutes rows. The first holds rows
        /// whose ProductId is this product's Id, and the second holds rows whose
        /// SubstituteProductId is.
        /// </summary>
        [InverseProperty(nameof(ProductSubstitutes.Product))]
        public virtual ICollection<ProductSubstitutes> ProductSubstitutesProduct { get; set; }
        [InverseProperty(nameof(ProductSubstitutes.SubstituteProduct))]
        public virtual ICollection<ProductSubstitutes> ProductSubstitutesSubstituteProduct { get; set; }
        [InverseProperty("Product")]
        public virtual ICollection<ProductUnitConversions> ProductUnitConversions { get; set; }
        [InverseProperty("Product")]
        public virtual ICollection<ProductsLastCostPrices> ProductsLastCostPrices { get; set; }
        [InverseProperty("Product")]
        public virtual ICollection<StockDocDetails> StockDocDetails { get; set; }
    }
}
