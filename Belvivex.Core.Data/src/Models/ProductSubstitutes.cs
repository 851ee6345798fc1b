/*
 * Entity Framework Core maps this class to prd.ProductSubstitutes. Each row links a product to
 * another product that can stand in for it, with a Priority value, within a company and branch.
 * Both ends point at Products, so each of those two navigations names its partner collection on
 * Products explicitly.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models
{
    /// <summary>
    /// The unique index allows a given product and substitute pair only once. The reverse pair is
    /// not blocked: with ProductId 1 and SubstituteProductId 2 stored, the row 2, 1 is still
    /// allowed. The two single-column indexes serve lookups from either side.
    /// </summary>
    [Table("ProductSubstitutes", Schema = "prd")]
    [Index(nameof(ProductId), nameof(SubstituteProductId), Name = "UQ_ProductSubstitutes_Product_Substitute", IsUnique = true)]
    [Index(nameof(ProductId), Name = "IX_ProductSubstitutes_Product")]
    [Index(nameof(SubstituteProductId), Name = "IX_ProductSubstitutes_Substitute")]
    public class ProductSubstitutes
    {
        [Key]
        public long Id { get; set; }
        public long CompanyId { get; set; }
        public long BranchId { get; set; }
        public long ProductId { get; set; }
        public long SubstituteProductId { get; set; }
        public int Priority { get; set; }
        [StringLength(500)]
        public string Description { get; set; }
        public long? InsertedBy { get; set; }
        public DateTime? InsertServerDateTime { get; set; }
        [StringLength(500)]
        public string CustomField1 { get; set; }
        [StringLength(500)]
        public string CustomField2 { get; set; }
        public string CustomField3 { get; set; }
        public Guid UniqueId { get; set; }

        [ForeignKey("BranchId")]
        [InverseProperty("ProductSubstitutes")]
        public virtual Branches Branch { get; set; }
        [ForeignKey("CompanyId")]
        [InverseProperty("ProductSubstitutes")]
        public virtual Companies Company { get; set; }
        [ForeignKey("InsertedBy")]
        [InverseProperty("ProductSubstitutes")]
        public virtual AccessUser InsertedByNavigation { get; set; }
        /// <summary>
        /// Without InverseProperty on both Products navigations, EF Core could not tell which
        /// collection on Products pairs with which key.
        /// </summary>
        [ForeignKey("ProductId")]
        [InverseProperty("ProductSubstitutesProduct")]
        public virtual Products Product { get; set; }
        [ForeignKey("SubstituteProductId")]
        [InverseProperty("ProductSubstitutesSubstituteProduct")]
        public virtual Products SubstituteProduct { get; set; }
    }
}
