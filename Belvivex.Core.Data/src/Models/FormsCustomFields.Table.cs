/*
 * Maps one custom field definition in def.FormsCustomFields: a field name and label attached to
 * the form given by RelatedFormName and RelatedFormFaName. A row can be scoped to a company and a
 * branch, and it carries an active flag and the usual audit columns.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

[Table("FormsCustomFields",Schema ="def")]
public partial class FormsCustomFields
{
    [Key]
    public long Id { get; set; }

    /// <summary>
    /// Both scope keys are nullable, so a row may name neither a company nor a branch, and the
    /// Company and Branch navigations below are then null.
    /// </summary>
    public long? CompanyId { get; set; }

    public long? BranchId { get; set; }

    [Required]
    [StringLength(100)]
    public string RelatedFormName { get; set; }

    [Required]
    [StringLength(100)]
    public string RelatedFormFaName { get; set; }

    /// <summary>
    /// Capped at 50 characters, while the label and both form names allow 100.
    /// </summary>
    [Required]
    [StringLength(50)]
    public string FieldName { get; set; }

    [Required]
    [StringLength(100)]
    public string LabelText { get; set; }

    [StringLength(500)]
    public string Description { get; set; }

    public bool IsActive { get; set; }

    public long? InsertedBy { get; set; }

    public long? UpdatedBy { get; set; }

    public int UpdateVersion { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    public Guid UniqueId { get; set; }

    /// <summary>
    /// Pairs with the FormsCustomFields collection on Branches, just as Company pairs with the one
    /// on Companies.
    /// </summary>
    [ForeignKey("BranchId")]
    [InverseProperty("FormsCustomFields")]
    public virtual Branches? Branch { get; set; }

    [ForeignKey("CompanyId")]
    [InverseProperty("FormsCustomFields")]
    public virtual Companies? Company { get; set; }

    [ForeignKey("InsertedBy")]
    [InverseProperty("FormsCustomFieldsInsertedByNavigation")]
    public virtual AccessUser? InsertedByNavigation { get; set; }

    [ForeignKey("UpdatedBy")]
    [InverseProperty("FormsCustomFieldsUpdatedByNavigation")]
    public virtual AccessUser? UpdatedByNavigation { get; set; }
}
