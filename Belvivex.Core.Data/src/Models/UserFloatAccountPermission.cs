/*
 * An Entity Framework entity for the sec.UserFloatAccountPermission table, where one row grants a
 * user access to a float-account type and its root type, with an access type id and an active
 * flag.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// Which float-account types (and the root type they sit under) a user may access, and how
/// (AccessTypeId).
/// </summary>
[Table("UserFloatAccountPermission", Schema = "sec")]
public partial class UserFloatAccountPermission
{
    [Key]
    public long Id { get; set; }

    public long UserId { get; set; }

    public long FloatAccountRootTypeId { get; set; }

    public long FloatAccountTypeId { get; set; }

    public long AccessTypeId { get; set; }

    public bool IsActive { get; set; }

    public DateTimeOffset? CreatedDate { get; set; }

    public DateTimeOffset? ModifiedDate { get; set; }

    /// <summary>
    /// Both navigations point at FloatAccountTypes, so each one names its own key column to keep
    /// the two relationships apart.
    /// </summary>
    [ForeignKey(nameof(FloatAccountRootTypeId))]
    public virtual FloatAccountTypes FloatAccountRootType { get; set; } = null!;

    [ForeignKey(nameof(FloatAccountTypeId))]
    public virtual FloatAccountTypes FloatAccountType { get; set; } = null!;

    public virtual AccessUser User { get; set; } = null!;
}
