/*
 * Maps a check book in the chk schema for Entity Framework Core: a required bank account, an
 * optional company and branch, a check format id, a page count and audit users, with its pages and
 * payments held as collections. The unique index on Name plus BankAccountId allows each name once
 * per bank account, while other accounts may reuse it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Table("CheckBooks", Schema = "chk")]
[Index("Name", "BankAccountId", Name = "UQ_CheckBook_Name", IsUnique = true)]
public partial class CheckBooks
{
    [Key]
    public long Id { get; set; }

    public long? CompanyId { get; set; }

    public long? BranchId { get; set; }

    /// <summary>
    /// Non-nullable foreign key, so a book cannot be stored without an existing bank account,
    /// unlike the optional CompanyId and BranchId above.
    /// </summary>
    public long BankAccountId { get; set; }

    [Required]
    [StringLength(100)]
    public string Name { get; set; }
            
    public long CheckFormatId { get; set; }

    public long FrirsPageSerial { get; set; }

    public long PagesCount { get; set; }

    public bool IsActive { get; set; }

    [StringLength(500)]
    public string Description { get; set; }

    public long? InsertedBy { get; set; }

    public long? UpdatedBy { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    public int? UpdateVersion { get; set; }

    public Guid UniqueId { get; set; }

    [ForeignKey("BankAccountId")]
    [InverseProperty("CheckBooks")]
    public virtual BankAccounts BankAccount { get; set; }

    [ForeignKey("BranchId")]
    [InverseProperty("CheckBooks")]
    public virtual Branches Branch { get; set; }

    [ForeignKey("CompanyId")]
    [InverseProperty("CheckBooks")]
    public virtual Companies Company { get; set; }

    /// <summary>
    /// Both audit navigations target AccessUser, so InverseProperty is what tells EF Core which
    /// AccessUser collection each one pairs with.
    /// </summary>
    [ForeignKey("InsertedBy")]
    [InverseProperty("CheckBooksInsertedByNavigation")]
    public virtual AccessUser InsertedByNavigation { get; set; }

    [ForeignKey("UpdatedBy")]
    [InverseProperty("CheckBooksUpdatedByNavigation")]
    public virtual AccessUser UpdatedByNavigation { get; set; }

    /// <summary>
    /// Initialised to empty lists so pages or payments can be added to a new instance without a
    /// null check.
    /// </summary>
    [InverseProperty("CheckBook")]
    public virtual ICollection<CheckPages> CheckPages { get; set; } = new List<CheckPages>();

    [InverseProperty("CheckBook")]
    public virtual ICollection<CheckPays> CheckPays { get; set; } = new List<CheckPays>();
}
