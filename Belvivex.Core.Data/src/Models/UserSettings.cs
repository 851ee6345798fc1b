using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// A per-user setting: a key with its value stored as text and the name of the value's type
/// (DataType, "string" unless set).
/// </summary>
[Table("UserSettings", Schema = "sec")]
public partial class UserSettings
{
    [Key]
    public long Id { get; set; }

    public long UserId { get; set; }

    [Required]
    [StringLength(100)]
    public string SettingKey { get; set; } = null!;

    public string? SettingValue { get; set; }

    [StringLength(50)]
    public string? DataType { get; set; }

    [StringLength(500)]
    public string? Description { get; set; }

    public DateTimeOffset? CreatedDate { get; set; }

    public DateTimeOffset? ModifiedDate { get; set; }

    public virtual AccessUser User { get; set; } = null!;
}
