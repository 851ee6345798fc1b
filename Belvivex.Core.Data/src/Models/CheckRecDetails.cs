/*
 * Maps dated rows that pair a CheckRecStatusTypeId and an optional float account with one
 * CheckRecs entry in the chk schema, scoped by required company, branch and fiscal year. It has
 * the same shape as CheckPayDetails, with CheckRecId in place of CheckPayId, and keeps insertion
 * audit columns only.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Table("CheckRecDetails", Schema = "chk")]
public partial class CheckRecDetails
{
    [Key]
    public long Id { get; set; }

    public long CompanyId { get; set; }

    public long BranchId { get; set; }

    public long FiscalYearId { get; set; }

    /// <summary>
    /// Non-nullable, so every row belongs to a CheckRecs entry; many rows may share one id since no
    /// unique index is declared on it.
    /// </summary>
    public long CheckRecId { get; set; }

    public DateTime DocDate { get; set; }

    public long CheckRecStatusTypeId { get; set; }

    /// <summary>
    /// Nullable; when null the FloatAccount navigation stays null.
    /// </summary>
    public long? FloatAccountId { get; set; }

    [StringLength(500)]
    public string Description { get; set; }

    public long? InsertedBy { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    [ForeignKey("BranchId")]
    [InverseProperty("CheckRecDetails")]
    public virtual Branches Branch { get; set; }

    [ForeignKey("CheckRecId")]
    [InverseProperty("CheckRecDetails")]
    public virtual CheckRecs CheckRec { get; set; }

    [ForeignKey("CompanyId")]
    [InverseProperty("CheckRecDetails")]
    public virtual Companies Company { get; set; }

    [ForeignKey("FiscalYearId")]
    [InverseProperty("CheckRecDetails")]
    public virtual FiscalYears FiscalYear { get; set; }

    [ForeignKey("FloatAccountId")]
    [InverseProperty("CheckRecDetails")]
    public virtual FloatAccounts FloatAccount { get; set; }

    [ForeignKey("InsertedBy")]
    [InverseProperty("CheckRecDetails")]
    public virtual AccessUser InsertedByNavigation { get; set; }
}
