/*
 * Maps dated rows that pair a CheckPayStatusTypeId and an optional float account with one
 * CheckPays entry in the chk schema, scoped by required company, branch and fiscal year. Many rows
 * can share one CheckPayId, and the class carries insertion audit columns only.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Table("CheckPayDetails", Schema = "chk")]
public partial class CheckPayDetails
{
    [Key]
    public long Id { get; set; }

    public long CompanyId { get; set; }

    public long BranchId { get; set; }

    public long FiscalYearId { get; set; }

    public DateTime DocDate { get; set; }

    public long CheckPayId { get; set; }

    /// <summary>
    /// Plain id with no navigation property here, so the status type row is not reachable through
    /// this class.
    /// </summary>
    public long CheckPayStatusTypeId { get; set; }

    public long? FloatAccountId { get; set; }

    [StringLength(500)]
    public string Description { get; set; }

    /// <summary>
    /// Nullable, so a row can be stored without the inserting user; InsertedByNavigation is then
    /// null.
    /// </summary>
    public long? InsertedBy { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    [ForeignKey("BranchId")]
    [InverseProperty("CheckPayDetails")]
    public virtual Branches Branch { get; set; }

    [ForeignKey("CheckPayId")]
    [InverseProperty("CheckPayDetails")]
    public virtual CheckPays CheckPay { get; set; }

    [ForeignKey("CompanyId")]
    [InverseProperty("CheckPayDetails")]
    public virtual Companies Company { get; set; }

    [ForeignKey("FiscalYearId")]
    [InverseProperty("CheckPayDetails")]
    public virtual FiscalYears FiscalYear { get; set; }

    [ForeignKey("FloatAccountId")]
    [InverseProperty("CheckPayDetails")]
    public virtual FloatAccounts FloatAccount { get; set; }

    [ForeignKey("InsertedBy")]
    [InverseProperty("CheckPayDetails")]
    public virtual AccessUser InsertedByNavigation { get; set; }
}
