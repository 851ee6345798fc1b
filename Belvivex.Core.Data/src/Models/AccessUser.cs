/*
 * AccessUser is an entity class that holds one user account's profile, sign-in flags, lockout and
 * two-factor state, audit fields and company links, together with the invoices tied to that user.
 * It is declared partial, so further members can be added in another declaration.
 */
using System;
using System.Collections.Generic;

namespace Belvivex.Core.Data.Models;

public partial class AccessUser
{
    /// <summary>
    /// Email is non-nullable but starts as null through the null-forgiving operator, so it must be
    /// assigned before the entity is saved.
    /// </summary>
    public string Email { get; set; } = null!;

    public long Uid { get; set; }

    public long UserTypeId { get; set; }

    /// <summary>
    /// The nullable flags have three states, and null stays different from false.
    /// </summary>
    public bool? IsLockedUser { get; set; }

    public bool? IsLive { get; set; }

    public DateTime? LastSignedInDate { get; set; }

    public bool? AllowInToMobile { get; set; }

    public bool? AllowInToWindows { get; set; }

    public bool? AllowInToWeb { get; set; }

    public string? CompanyCode { get; set; }

    public int? FtFstatus { get; set; }

    public string? FtFname { get; set; }

    public string? FtFcomment { get; set; }

    public string? RoleId { get; set; }

    public string? UserId { get; set; }

    public string? NormalizedUserName { get; set; }

    public string? NormalizedEmail { get; set; }

    public bool EmailConfirmed { get; set; }

    public string? SecurityStamp { get; set; }

    public string? ConcurrencyStamp { get; set; }

    public string? PhoneNumber { get; set; }

    public bool PhoneNumberConfirmed { get; set; }

    public bool TwoFactorEnabled { get; set; }

    /// <summary>
    /// A null LockoutEnd carries no lockout end time.
    /// </summary>
    public DateTimeOffset? LockoutEnd { get; set; }

    public bool LockoutEnabled { get; set; }

    public int AccessFailedCount { get; set; }

    public string? NickName { get; set; }

    public string? PhotoUrl { get; set; }

    public bool IsRegistered { get; set; }

    public DateTime RegistrationDateTime { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    public string? CustomUserId { get; set; }

    public Guid UniqueId { get; set; }

    public int UpdateVersion { get; set; }

    public DateTimeOffset? LastMessageSent { get; set; }

    public string? IpaddressLogin { get; set; }

    public long? CompanyId { get; set; }

    public long? InsertedByUserId { get; set; }

    public string? DataBaseIdentifier { get; set; }

    public string? NameId { get; set; }

    public bool IsConnected { get; set; }

    public long? LocationId { get; set; }

    public DateTime? LastSeen { get; set; }

    /// <summary>
    /// The collection starts as an empty list, so code can add invoices to a new user without a
    /// null check.
    /// </summary>
    public virtual ICollection<Invoices> Invoices { get; set; } = new List<Invoices>();
}
