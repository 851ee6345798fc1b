/*
 * Maps a security permission row in the sec schema for Entity Framework Core, and links each
 * permission to the roles that hold it through its AccessRolePermission rows. Code and CodeFa each
 * carry their own unique index, so no two permissions can share either value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Table("AccessPermission", Schema = "sec")]
[Index("Code", Name = "UQ_AccessPermission_Code", IsUnique = true)]
[Index("CodeFa", Name = "UQ_AccessPermission_CodeFa", IsUnique = true)]
public class AccessPermission
{
    [Key]
    public int Id { get; set; }

    [Required]
    [StringLength(50)]
    public string Code { get; set; } = null!;

    [Required]
    [StringLength(100)]
    public string CodeFa { get; set; } = null!;

    [Required]
    [StringLength(100)]
    public string Module { get; set; } = null!;

    [StringLength(100)]
    public string? ModuleFa { get; set; }

    [Required]
    [StringLength(100)]
    public string OperationName { get; set; } = null!;

    [StringLength(255)]
    public string? Description { get; set; }

    public bool IsActive { get; set; }

    public DateTime CreatedDate { get; set; }

    public DateTime? ModifiedDate { get; set; }

    /// <summary>
    /// Paired with AccessRolePermission.Permission. It starts as an empty list, so a new permission
    /// can take role links before any are loaded.
    /// </summary>
    [InverseProperty("Permission")]
    public virtual ICollection<AccessRolePermission> AccessRolePermission { get; set; } = new List<AccessRolePermission>();
}
