/*
 * Join row that grants one permission to one role, with its own surrogate Id. The unique index on
 * RoleId and PermissionId lets each pair appear only once, so granting the same permission to a
 * role twice is rejected by the database.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Table("AccessRolePermission", Schema = "sec")]
[Index("RoleId", "PermissionId", Name = "UQ_AccessRolePermission", IsUnique = true)]
public class AccessRolePermission
{
    [Key]
    public int Id { get; set; }

    public int RoleId { get; set; }

    public int PermissionId { get; set; }

    public DateTime CreatedDate { get; set; }

    [ForeignKey("PermissionId")]
    [InverseProperty("AccessRolePermission")]
    public virtual AccessPermission Permission { get; set; } = null!;

    [ForeignKey("RoleId")]
    [InverseProperty("AccessRolePermission")]
    public virtual AccessRole Role { get; set; } = null!;
}
