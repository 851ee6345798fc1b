using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// Version is unique, so recording the same version a second time fails on insert.
/// </summary>
[Table("SeedHistory", Schema = "ops")]
[Index("Version", Name = "UQ_SeedHistory_Version", IsUnique = true)]
public partial class SeedHistory
{
    [Key]
    public long Id { get; set; }

    public int Version { get; set; }

    [Required]
    [StringLength(255)]
    public string ScriptName { get; set; }

    public DateTime AppliedAt { get; set; }
}
