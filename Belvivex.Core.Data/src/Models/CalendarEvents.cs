/*
 * Maps one calendar entry to the ops.CalendarEvents table through Entity Framework Core
 * attributes. Each row stores its date twice, as the EventDate value and as the short Fdate
 * string. Two optional links to AccessUser record who inserted the row and who last changed it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// The index on EventDate serves queries that filter or sort entries by date. It does not include
/// UserId, unlike the indexes on the note tables.
/// </summary>
[Table("CalendarEvents", Schema = "ops")]
[Index("EventDate", Name = "IX_CalendarEvents_EventDate")]
public class CalendarEvents
{
    [Key]
    public long Id { get; set; }

    public long UserId { get; set; }

    public DateTime EventDate { get; set; }

    /// <summary>
    /// [Required] makes the column NOT NULL, and Unicode(false) maps it to a non-Unicode varchar of
    /// at most 10 characters.
    /// </summary>
    [Required]
    [StringLength(10)]
    [Unicode(false)]
    public string Fdate { get; set; }

    [Required]
    [StringLength(200)]
    public string Title { get; set; }

    [StringLength(500)]
    public string Description { get; set; }

    public bool IsHoliday { get; set; }

    public bool IsOrganizational { get; set; }

    public Guid? UniqueId { get; set; }

    public byte EventType { get; set; }

    public long? InsertedBy { get; set; }

    public long? UpdatedBy { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    public int UpdateVersion { get; set; }

    /// <summary>
    /// Both navigations target AccessUser, so each InverseProperty names the matching collection on
    /// AccessUser. Without them EF Core could not tell the two relationships apart.
    /// </summary>
    [ForeignKey("InsertedBy")]
    [InverseProperty("CalendarEventsInsertedByNavigation")]
    public virtual AccessUser InsertedByNavigation { get; set; }

    [ForeignKey("UpdatedBy")]
    [InverseProperty("CalendarEventsUpdatedByNavigation")]
    public virtual AccessUser UpdatedByNavigation { get; set; }
}
