/*
 * Maps a check payment in the chk schema: a required float account, bank details, the check book
 * and page it was written from, amount, due date and document number, scoped by company, branch
 * and fiscal year. Four indexes shape it: DueDate is indexed for lookup, DocNo is unique per
 * company, branch and fiscal year, BankName plus SerialNumber is unique within that same scope,
 * and CheckPageId is unique so a page backs one payment at most. Dated status entries are kept as
 * CheckPayDetails rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Table("CheckPays", Schema = "chk")]
[Index("DueDate", Name = "IX_CheckPays_DueDate")]
[Index("CompanyId", "BranchId", "FiscalYearId", "BankName", "SerialNumber", Name = "UQ_CheckPays_SerialNumber", IsUnique = true)]
[Index("CheckPageId", Name = "UQ_CheckPays_CheckPage", IsUnique = true)]
[Index("CompanyId", "BranchId", "FiscalYearId", "DocNo", Name = "UQ_CheckPays_DocNo", IsUnique = true)]
public partial class CheckPays
{
    [Key]
    public long Id { get; set; }

    public long CompanyId { get; set; }

    public long BranchId { get; set; }

    public long FiscalYearId { get; set; }

    /// <summary>
    /// These three type ids have no navigation property in this class, so their lookup rows are not
    /// reachable from here.
    /// </summary>
    public long RecordStatusTypeId { get; set; }

    public long CheckTypeId { get; set; }

    public long CheckPayStatusTypeId { get; set; }

    [Required]
    [StringLength(50)]
    public string DocNo { get; set; }

    public DateTime DocDate { get; set; }

    public DateTime DueDate { get; set; }

    public long FloatAccountId { get; set; }

    [StringLength(200)]
    public string Issuer { get; set; }

    [Required]
    [StringLength(100)]
    public string BankName { get; set; }

    [StringLength(100)]
    public string BranchInfo { get; set; }

    [StringLength(100)]
    public string BankAccountNumber { get; set; }

    /// <summary>
    /// Both are required foreign keys, so a payment cannot be stored without a book and a page.
    /// </summary>
    public long CheckBookId { get; set; }

    public long CheckPageId { get; set; }

    [Required]
    [StringLength(50)]
    public string SerialNumber { get; set; }

    [Required]
    [StringLength(50)]
    public string SayyadiId { get; set; }

    /// <summary>
    /// decimal(18, 2) keeps 16 digits before the point and 2 after, so 1234.56 fits but a third
    /// decimal place does not.
    /// </summary>
    [Column(TypeName = "decimal(18, 2)")]
    public decimal Amount { get; set; }

    [Required]
    [StringLength(200)]
    public string DocReason { get; set; }

    [StringLength(500)]
    public string Description { get; set; }

    public long? InsertedBy { get; set; }

    public long? UpdatedBy { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    /// <summary>
    /// Non-nullable here, so a new instance holds 0 until it is set.
    /// </summary>
    public int UpdateVersion { get; set; }

    [StringLength(500)]
    public string CustomField1 { get; set; }

    [StringLength(500)]
    public string CustomField2 { get; set; }

    /// <summary>
    /// No StringLength, so unlike CustomField1 and CustomField2 its length is not bounded by this
    /// class.
    /// </summary>
    public string CustomField3 { get; set; }

    public Guid UniqueId { get; set; }

    [ForeignKey("BranchId")]
    [InverseProperty("CheckPays")]
    public virtual Branches Branch { get; set; }

    [ForeignKey("CheckBookId")]
    [InverseProperty("CheckPays")]
    public virtual CheckBooks CheckBook { get; set; }

    [ForeignKey("CheckPageId")]
    [InverseProperty("CheckPays")]
    public virtual CheckPages CheckPage { get; set; }

    [ForeignKey("CompanyId")]
    [InverseProperty("CheckPays")]
    public virtual Companies Company { get; set; }

    [ForeignKey("FiscalYearId")]
    [InverseProperty("CheckPays")]
    public virtual FiscalYears FiscalYear { get; set; }

    [ForeignKey("FloatAccountId")]
    [InverseProperty("CheckPays")]
    public virtual FloatAccounts FloatAccount { get; set; }

    [ForeignKey("InsertedBy")]
    [InverseProperty("CheckPaysInsertedByNavigation")]
    public virtual AccessUser InsertedByNavigation { get; set; }

    [ForeignKey("UpdatedBy")]
    [InverseProperty("CheckPaysUpdatedByNavigation")]
    public virtual AccessUser UpdatedByNavigation { get; set; }

    [InverseProperty("CheckPay")]
    public virtual ICollection<CheckPayDetails> CheckPayDetails { get; set; } = new List<CheckPayDetails>();
}
