/*
 * Maps one mobile device session in the mob schema to its AccessUser. A row holds the device name,
 * a key with its hash, and activity and revocation timestamps. IsActive together with RevokedDate
 * and RevokedReason describe whether the session is still in use.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Table("MobileSessions", Schema = "mob")]
[Index("AccessUserId", "IsActive", Name = "IX_MobileSessions_AccessUserId_IsActive")]
[Index("IsActive", "LastUsedDate", Name = "IX_MobileSessions_IsActive_LastUsedDate")]
public class MobileSessions
{
    [Key]
    public long Id { get; set; }

    public long AccessUserId { get; set; }

    [StringLength(100)]
    public string DeviceName { get; set; }

    /// <summary>
    /// Both key columns are required. The key allows up to 256 characters and its hash up to 128.
    /// </summary>
    [Required]
    [StringLength(256)]
    public string SecretKey { get; set; }

    [Required]
    [StringLength(128)]
    public string SecretKeyHash { get; set; }

    public bool IsActive { get; set; }

    public DateTime CreatedDate { get; set; }

    public DateTime? LastUsedDate { get; set; }

    /// <summary>
    /// RevokedDate and RevokedReason are nullable and stay empty for a session that has not been
    /// revoked.
    /// </summary>
    public DateTime? RevokedDate { get; set; }

    [StringLength(200)]
    public string RevokedReason { get; set; }

    [StringLength(45)]
    public string CreatedIp { get; set; }

    [ForeignKey("AccessUserId")]
    [InverseProperty("MobileSessions")]
    public virtual AccessUser AccessUser { get; set; }
}
