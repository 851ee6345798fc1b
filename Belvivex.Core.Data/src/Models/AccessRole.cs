/*
 * Maps a role in the sec schema. A role reaches its permissions through AccessRolePermission rows
 * and its users through AccessUserRole rows, and its Name must be unique across all roles.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Table("AccessRole", Schema = "sec")]
[Index("Name", Name = "UQ_AccessRole_Name", IsUnique = true)]
public class AccessRole
{
    [Key]
    public int Id { get; set; }

    [Required]
    [StringLength(100)]
    public string Name { get; set; } = null!;

    [StringLength(255)]
    public string? Description { get; set; }

    public bool IsActive { get; set; }

    public DateTime CreatedDate { get; set; }

    public DateTime? ModifiedDate { get; set; }

    [InverseProperty("Role")]
    public virtual ICollection<AccessRolePermission> AccessRolePermission { get; set; } = new List<AccessRolePermission>();

    /// <summary>
    /// Paired with the Role navigation on AccessUserRole, and empty on a new instance.
    /// </summary>
    [InverseProperty("Role")]
    public virtual ICollection<AccessUserRole> AccessUserRole { get; set; } = new List<AccessUserRole>();
}
