/*
 * Entity Framework Core entity for a received check in the chk.CheckRecs table. Each row belongs
 * to a company, branch and fiscal year, carries a float account, and may name a target bank
 * account. It records the check's document number, dates, bank data, serial number and amount. The
 * insert and update audit users link to AccessUser, and detail rows are reached through the
 * CheckRecDetails collection.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models
{
    /// <summary>
    /// The document number is unique only within one company, branch and fiscal year, so "100" can
    /// repeat in the next fiscal year. The same scope applies to a check, identified by its bank
    /// name plus serial number. The status-plus-due-date index serves queries that filter by status
    /// and then by date range.
    /// </summary>
    [Table("CheckRecs", Schema = "chk")]
    [Index(nameof(CompanyId), nameof(BranchId), nameof(FiscalYearId), nameof(DocNo), Name = "UQ_CheckRecs_DocNo", IsUnique = true)]
    [Index(nameof(CompanyId), nameof(BranchId), nameof(FiscalYearId), nameof(BankName), nameof(SerialNumber), Name = "UQ_CheckRecs_CheckSerialNumber", IsUnique = true)]
    [Index(nameof(DueDate), Name = "IX_CheckRecs_DueDate")]
    [Index(nameof(CheckRecStatusTypeId), nameof(DueDate), Name = "IX_CheckRecs_Status_DueDate")]
    [Index(nameof(DueDate), Name = "IX_CheckRecs_DueDate_Amount")]
    public class CheckRecs
    {
        /// <summary>
        /// The details collection starts empty, so detail rows can be added to a new check before
        /// it is saved.
        /// </summary>
        public CheckRecs()
        {
            CheckRecDetails = new List<CheckRecDetails>();
        }

        [Key]
        public long Id { get; set; }
        public long CompanyId { get; set; }
        public long BranchId { get; set; }
        public long FiscalYearId { get; set; }
        public long RecordStatusTypeId { get; set; }
        public long CheckFormatId { get; set; }
        public long CheckTypeId { get; set; }
        public long CheckRecStatusTypeId { get; set; }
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
        [StringLength(200)]
        public string BranchInfo { get; set; }
        [StringLength(100)]
        public string BankAccountNumber { get; set; }
        [Required]
        [StringLength(50)]
        public string SerialNumber { get; set; }
        [StringLength(50)]
        public string SayyadiId { get; set; }
        /// <summary>
        /// The column holds 18 digits, two of them after the decimal point, so amounts must stay
        /// below 10^16 in magnitude.
        /// </summary>
        [Column(TypeName = "decimal(18, 2)")]
        public decimal Amount { get; set; }
        [StringLength(200)]
        public string DocReason { get; set; }
        [StringLength(500)]
        public string Description { get; set; }
        public bool IsRegistered { get; set; }
        /// <summary>
        /// TargetBankAccountId is nullable, so the link to BankAccounts is optional, unlike the
        /// required company, branch, fiscal year and float account keys.
        /// </summary>
        public long? TargetBankAccountId { get; set; }
        public bool ShowInSettlement { get; set; }
        public long? InsertedBy { get; set; }
        public long? UpdatedBy { get; set; }
        public DateTime? InsertServerDateTime { get; set; }
        public DateTime? UpdateServerDateTime { get; set; }
        public int UpdateVersion { get; set; }
        [StringLength(500)]
        public string CustomField1 { get; set; }
        [StringLength(500)]
        public string CustomField2 { get; set; }
        /// <summary>
        /// CustomField3 has no StringLength, so unlike the first two custom fields it gets no
        /// length limit from an attribute.
        /// </summary>
        public string CustomField3 { get; set; }
        public Guid UniqueId { get; set; }

        [ForeignKey("BranchId")]
        [InverseProperty("CheckRecs")]
        public virtual Branches Branch { get; set; }
        [ForeignKey("CompanyId")]
        [InverseProperty("CheckRecs")]
        public virtual Companies Company { get; set; }
        [ForeignKey("FiscalYearId")]
        [InverseProperty("CheckRecs")]
        public virtual FiscalYears FiscalYear { get; set; }
        [ForeignKey("FloatAccountId")]
        [InverseProperty("CheckRecs")]
        public virtual FloatAccounts FloatAccount { get; set; }
        [ForeignKey("InsertedBy")]
        [InverseProperty("CheckRecsInsertedByNavigation")]
        public virtual AccessUser InsertedByNavigation { get; set; }
        /// <summary>
        /// The TargetBankAccount navigation is null when TargetBankAccountId is null. It is paired
        /// with the CheckRecs collection on BankAccounts.
        /// </summary>
        [ForeignKey("TargetBankAccountId")]
        [InverseProperty("CheckRecs")]
        public virtual BankAccounts TargetBankAccount { get; set; }
        [ForeignKey("UpdatedBy")]
        [InverseProperty("CheckRecsUpdatedByNavigation")]
        public virtual AccessUser UpdatedByNavigation { get; set; }
        /// <summary>
        /// Paired with the CheckRec navigation on CheckRecDetails, which is not named Branch as in
        /// the other inverse properties.
        /// </summary>
        [InverseProperty("CheckRec")]
        public virtual ICollection<CheckRecDetails> CheckRecDetails { get; set; }
    }
}
