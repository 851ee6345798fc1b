using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// Version is unique, so recording the same version a second time fails on insert.
/// Columns as the app's SchemaSynchronizer creates ops.SeedHistory (SeedVersion, FileName, ExecutedAt).
/// </summary>
[Table("SeedHistory", Schema = "ops")]
[Index("Version", Name = "UQ_SeedHistory_SeedVersion", IsUnique = true)]
public partial class SeedHistory
{
    [Key]
    public int Id { get; set; }

    [Column("SeedVersion")]
    public int Version { get; set; }

    [Required]
    [Column("FileName")]
    [StringLength(200)]
    public string ScriptName { get; set; }

    [Column("ExecutedAt")]
    public DateTime AppliedAt { get; set; }
}
