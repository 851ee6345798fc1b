/*
 * Maps a key/value setting for the mobile side to mob.MobileSettings. Each change can record its
 * time and, optionally, the AccessUser who made it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Table("MobileSettings", Schema = "mob")]
[Index("SettingKey", Name = "UQ_MobileSettings_Key", IsUnique = true)]
public class MobileSettings
{
    [Key]
    public int Id { get; set; }

    [Required]
    [StringLength(100)]
    public string SettingKey { get; set; }

    /// <summary>
    /// Values are stored as required strings of up to 500 characters. Any typed meaning is left to
    /// the reader.
    /// </summary>
    [Required]
    [StringLength(500)]
    public string SettingValue { get; set; }

    [StringLength(300)]
    public string Description { get; set; }

    public DateTime ModifiedDate { get; set; }

    public long? ModifiedBy { get; set; }

    [ForeignKey("ModifiedBy")]
    [InverseProperty("MobileSettings")]
    public virtual AccessUser ModifiedByNavigation { get; set; }
}
