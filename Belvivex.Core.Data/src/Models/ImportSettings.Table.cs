/*
 * Maps per-table import configuration to ops.ImportSettings. Each row says whether a table may be
 * imported and gives it a display name and free-form JSON settings.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Table("ImportSettings", Schema = "ops")]
[Index("TableName", Name = "IX_ImportSettings_TableName", IsUnique = true)]
public partial class ImportSettings
{
    [Key]
    public int Id { get; set; }

    [Required]
    [StringLength(100)]
    public string TableName { get; set; }

    public bool IsAllowed { get; set; }

    [StringLength(200)]
    public string DisplayName { get; set; }

    /// <summary>
    /// ConfigJson has no length limit, and nothing in this class parses or validates it.
    /// </summary>
    public string ConfigJson { get; set; }

    public int? CreatedBy { get; set; }

    [Column(TypeName = "datetime")]
    public DateTime CreatedAt { get; set; }

    [Column(TypeName = "datetime")]
    public DateTime? UpdatedAt { get; set; }
}
