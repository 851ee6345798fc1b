/*
 * Maps a person record in the prs schema as the hub of the persons data. It is owned by a company,
 * a branch and a float account type, and may point at a category, a city, county and province, a
 * tax group and audit users. It is also the parent of its references, images, worksheets, float
 * accounts and custom field values. Each single-row navigation has a matching foreign key
 * property, so code can set the Id alone without loading the related row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// Code is unique across the whole table, not per company. NationalCode is unique only among active
/// persons that have one (DBContext), so any number of persons may be without one.
/// </summary>
[Table("Persons", Schema = "prs")]
[Index("NationalCode", Name = "IX_Persons_NationalCode")]
[Index("Code", Name = "UQ_Persons_Code", IsUnique = true)]
public class Persons
{
    [Key]
    public long Id { get; set; }

    public long CompanyId { get; set; }

    public long BranchId { get; set; }

    /// <summary>
    /// Non-nullable, so every person must reference a FloatAccountTypes row; the required
    /// FloatAccountType navigation is its pair.
    /// </summary>
    public long FloatAccountTypeId { get; set; }

    [Required]
    [StringLength(50)]
    public string Code { get; set; } = null!;

    public DateTime? DocDate { get; set; }

    public long? SortIndex { get; set; }

    [Required]
    [StringLength(200)]
    public string Name { get; set; } = null!;

    public long? PersonCategoryId { get; set; }

    [Required]
    [StringLength(30)]
    public string NationalCode { get; set; } = null!;

    [StringLength(30)]
    public string? EconomicCode { get; set; }

    [StringLength(30)]
    public string? RegistrationCode { get; set; }

    [StringLength(20)]
    public string? MobileNumber { get; set; }

    [StringLength(20)]
    public string? PhoneNumber { get; set; }

    [StringLength(20)]
    public string? FaxNumber { get; set; }

    public DateTime? Birthday { get; set; }

    [StringLength(100)]
    public string? Email { get; set; }

    [StringLength(500)]
    public string? Address { get; set; }

    [StringLength(20)]
    public string? PostalCode { get; set; }

    public long? CityId { get; set; }

    public long? CountyId { get; set; }

    public long? ProvinceId { get; set; }

    /// <summary>
    /// GenderId, TaxPayerTypeId, CreditControlTypeId and PriceGroupId are bare values with no
    /// navigation on this class. Among the tax and credit fields, only TaxGroupId is tied to a
    /// table.
    /// </summary>
    public long? GenderId { get; set; }

    public long? TaxGroupId { get; set; }

    /// <summary>
    /// Typed int rather than long like the other lookup ids, so a value above 2,147,483,647 cannot
    /// be stored.
    /// </summary>
    public int? TaxPayerTypeId { get; set; }

    [StringLength(30)]
    public string? TaxPayerId { get; set; }

    /// <summary>
    /// decimal(18, 2) keeps two decimal places and sixteen integer digits (18 minus 2), so the
    /// largest storable limit is 9,999,999,999,999,999.99.
    /// </summary>
    [Column(TypeName = "decimal(18, 2)")]
    public decimal? CreditLimit { get; set; }

    public long? CreditControlTypeId { get; set; }

    /// <summary>The price group (price type) of the person, picked in the person form.</summary>
    public long? PriceGroupId { get; set; }

    public bool IsActive { get; set; }

    /// <summary>
    /// Description allows 4000 characters, while CustomField3 below has no limit and maps to the
    /// unbounded string type.
    /// </summary>
    [StringLength(4000)]
    public string? Description { get; set; }

    public long? InsertedBy { get; set; }

    public long? UpdatedBy { get; set; }

    public int UpdateVersion { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    [StringLength(500)]
    public string? CustomField1 { get; set; }

    [StringLength(500)]
    public string? CustomField2 { get; set; }

    public string? CustomField3 { get; set; }

    public Guid UniqueId { get; set; }

    [ForeignKey("BranchId")]
    [InverseProperty("Persons")]
    public virtual Branches Branch { get; set; } = null!;

    [ForeignKey("CityId")]
    [InverseProperty("Persons")]
    public virtual Cities? City { get; set; }

    [ForeignKey("CompanyId")]
    [InverseProperty("Persons")]
    public virtual Companies Company { get; set; } = null!;

    [ForeignKey("CountyId")]
    [InverseProperty("Persons")]
    public virtual Counties? County { get; set; }

    [ForeignKey("FloatAccountTypeId")]
    [InverseProperty("Persons")]
    public virtual FloatAccountTypes FloatAccountType { get; set; } = null!;

    [ForeignKey("InsertedBy")]
    [InverseProperty("PersonsInsertedByNavigation")]
    public virtual AccessUser? InsertedByNavigation { get; set; }

    [ForeignKey("PersonCategoryId")]
    [InverseProperty("Persons")]
    public virtual PersonCategories? PersonCategory { get; set; }

    [ForeignKey("ProvinceId")]
    [InverseProperty("Persons")]
    public virtual Provinces? Province { get; set; }

    [ForeignKey("TaxGroupId")]
    [InverseProperty("Persons")]
    public virtual TaxGroups? TaxGroup { get; set; }

    [ForeignKey("UpdatedBy")]
    [InverseProperty("PersonsUpdatedByNavigation")]
    public virtual AccessUser? UpdatedByNavigation { get; set; }

    /// <summary>
    /// All collections start empty, so a new person can gather child rows before SaveChanges, which
    /// inserts them with this person's key.
    /// </summary>
    [InverseProperty("Person")]
    public virtual ICollection<FloatAccounts> FloatAccounts { get; set; } = new List<FloatAccounts>();

    [InverseProperty("Person")]
    public virtual ICollection<PersonReferences> PersonReferences { get; set; } = new List<PersonReferences>();

    /// <summary>
    /// Unlike the other collections, this one has no InverseProperty, so EF Core's conventions must
    /// pair it with the navigation on PersonCustomFieldValue.
    /// </summary>
    public virtual ICollection<PersonCustomFieldValue> PersonCustomFieldValues { get; set; } = new List<PersonCustomFieldValue>();

    [InverseProperty("Person")]
    public virtual ICollection<PersonsImages> PersonsImages { get; set; } = new List<PersonsImages>();

    [InverseProperty("Person")]
    public virtual ICollection<PersonsWorksheet> PersonsWorksheet { get; set; } = new List<PersonsWorksheet>();
}
