/*
 * Maps a timed note within one day to ops.HourlyNotes, owned by one AccessUser through UserId. The
 * day is held in EventDate and Fdate, and the span within it in StartTime and EndTime. Completion
 * state and an optional priority follow the same shape as GeneralNotes.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Table("HourlyNotes", Schema = "ops")]
[Index("EventDate", "UserId", Name = "IX_HourlyNotes_EventDate_UserId")]
public partial class HourlyNotes
{
    [Key]
    public long Id { get; set; }

    public long UserId { get; set; }

    [Required]
    [StringLength(10)]
    [Unicode(false)]
    public string Fdate { get; set; }

    public DateTime EventDate { get; set; }

    /// <summary>
    /// time(0) keeps no fractional seconds, so only hours, minutes and whole seconds of the
    /// TimeSpan survive a round trip.
    /// </summary>
    [Column(TypeName = "time(0)")]
    public TimeSpan StartTime { get; set; }

    /// <summary>
    /// Nothing in this class relates EndTime to StartTime; any ordering between them is up to the
    /// code that writes the row.
    /// </summary>
    [Column(TypeName = "time(0)")]
    public TimeSpan EndTime { get; set; }

    [Required]
    [StringLength(200)]
    public string Title { get; set; }

    [StringLength(500)]
    public string Description { get; set; }

    [StringLength(200)]
    public string Location { get; set; }

    public bool IsCompleted { get; set; }

    public DateTime? CompletedDate { get; set; }

    public byte? Priority { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    public int UpdateVersion { get; set; }

    /// <summary>
    /// The non-nullable UserId makes this a required relationship, paired with the HourlyNotes
    /// collection on AccessUser.
    /// </summary>
    [ForeignKey("UserId")]
    [InverseProperty("HourlyNotes")]
    public virtual AccessUser User { get; set; }
}
