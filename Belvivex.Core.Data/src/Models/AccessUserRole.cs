/*
 * Entity Framework Core mapping of the sec.AccessUserRole table linking one user to one role,
 * indexed on each key, with a unique index that rejects a duplicate user-role pair.
 */
using System;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// Kullanıcı-Rol ilişkisi
/// </summary>
[Table("AccessUserRole", Schema = "sec")]
[Index("UserId", Name = "IX_AccessUserRole_UserId")]
[Index("RoleId", Name = "IX_AccessUserRole_RoleId")]
[Index("UserId", "RoleId", Name = "UQ_AccessUserRole", IsUnique = true)]
public partial class AccessUserRole
{
    [Key]
    public long Id { get; set; }

    public long UserId { get; set; }

    public int RoleId { get; set; }

    public DateTime CreatedDate { get; set; }

    /// <summary>
    /// The null! initializer only quiets nullable warnings; the property stays null until EF Core
    /// loads the role.
    /// </summary>
    [ForeignKey("RoleId")]
    [InverseProperty("AccessUserRole")]
    public virtual AccessRole Role { get; set; } = null!;

    /// <summary>
    /// InverseProperty pairs this with AccessUser.AccessUserRole, so EF Core treats both sides as
    /// one relationship.
    /// </summary>
    [ForeignKey("UserId")]
    [InverseProperty("AccessUserRole")]
    public virtual AccessUser User { get; set; } = null!;
}
