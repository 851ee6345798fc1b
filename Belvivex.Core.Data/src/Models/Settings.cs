using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// SettingValue is text, so numeric settings must be parsed by the reader. No unique index is
/// declared on Category and SettingName.
/// </summary>
[Table("Settings", Schema = "def")]
public partial class Settings
{
    /// <summary>
    /// int key, unlike the long keys of most tables.
    /// </summary>
    [Key]
    public int Id { get; set; }

    /// <summary>
    /// Setting group: "Security", "DbExport", "Reports", "General"
    /// </summary>
    [Required]
    [StringLength(100)]
    public string Category { get; set; }

    /// <summary>
    /// Unique key within the group (e.g., "OldPasswordCount")
    /// </summary>
    [Required]
    [StringLength(255)]
    public string SettingName { get; set; }

    /// <summary>
    /// Setting value (numeric or string)
    /// </summary>
    [Required]
    public string SettingValue { get; set; }

    /// <summary>
    /// Setting title (full form name in Persian)
    /// </summary>
    [Required]
    [StringLength(255)]
    public string SettingTitle { get; set; }

    /// <summary>
    /// description / notes / hint
    /// </summary>
    [StringLength(500)]
    public string Note { get; set; }
}
