using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// Version is not unique here, unlike SeedHistory, so it may repeat.
/// </summary>
[Table("SchemaVersion", Schema = "ops")]
public partial class SchemaVersion
{
    [Key]
    public long Id { get; set; }

    public int Version { get; set; }

    public string Description { get; set; }

    public DateTime AppliedAt { get; set; }
}
