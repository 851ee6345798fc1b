using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// One row per applied schema version (ops.SchemaVersion as the app's SchemaSynchronizer creates it:
/// key Version, AppliedAt, Summary).
/// </summary>
[Table("SchemaVersion", Schema = "ops")]
public partial class SchemaVersion
{
    [Key]
    [StringLength(150)]
    public string Version { get; set; }

    [Column("Summary")]
    [StringLength(500)]
    public string Description { get; set; }

    public DateTime AppliedAt { get; set; }
}
