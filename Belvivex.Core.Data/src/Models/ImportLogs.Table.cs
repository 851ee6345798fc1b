/*
 * Records one run of a data import in ops.ImportLogs. A row holds the target table and source
 * file, row counts, who ran it and when, and the host it ran from. The class does not tie the
 * counts together or compute the duration; every value is whatever the writing code stores.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Table("ImportLogs", Schema = "ops")]
[Index("StartTime", Name = "IX_ImportLogs_StartTime", AllDescending = true)]
[Index("TableName", Name = "IX_ImportLogs_TableName")]
public partial class ImportLogs
{
    [Key]
    public int Id { get; set; }

    [Required]
    [StringLength(100)]
    public string TableName { get; set; }

    [Required]
    [StringLength(255)]
    public string FileName { get; set; }

    public long? FileSize { get; set; }

    public int TotalRows { get; set; }

    public int SuccessCount { get; set; }

    public int ErrorCount { get; set; }

    /// <summary>
    /// ImportedBy is a plain nullable int with no navigation or foreign key declared here.
    /// </summary>
    public int? ImportedBy { get; set; }

    [StringLength(20)]
    public string ImportMode { get; set; }

    [StringLength(20)]
    public string Status { get; set; }

    [Column(TypeName = "datetime")]
    public DateTime StartTime { get; set; }

    /// <summary>
    /// EndTime and DurationSeconds are nullable, so a row can exist before a run has finished.
    /// </summary>
    [Column(TypeName = "datetime")]
    public DateTime? EndTime { get; set; }

    public int? DurationSeconds { get; set; }

    public string Details { get; set; }

    [StringLength(100)]
    public string MachineName { get; set; }

    /// <summary>
    /// Column("IPAddress") keeps the database column name while the property is spelled Ipaddress.
    /// </summary>
    [Column("IPAddress")]
    [StringLength(50)]
    public string Ipaddress { get; set; }
}
