/*
 * Maps a user's dated note to ops.GeneralNotes. Each row belongs to one AccessUser through the
 * non-nullable UserId. The composite index leads with EventDate, so it serves date queries that
 * may also be narrowed by user.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Table("GeneralNotes", Schema = "ops")]
[Index("EventDate", "UserId", Name = "IX_GeneralNotes_EventDate_UserId")]
public partial class GeneralNotes
{
    [Key]
    public long Id { get; set; }

    public long UserId { get; set; }

    [Required]
    [StringLength(10)]
    [Unicode(false)]
    public string Fdate { get; set; }

    public DateTime EventDate { get; set; }

    [Required]
    [StringLength(200)]
    public string Title { get; set; }

    /// <summary>
    /// Unlike Title, Description has no StringLength, so its column has no length limit and may be
    /// null.
    /// </summary>
    public string Description { get; set; }

    public byte NoteType { get; set; }

    public bool IsCompleted { get; set; }

    public DateTime? CompletedDate { get; set; }

    public byte? Priority { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    public int UpdateVersion { get; set; }

    /// <summary>
    /// Because UserId is a non-nullable long, EF Core treats this as a required relationship. Its
    /// counterpart is the GeneralNotes collection on AccessUser.
    /// </summary>
    [ForeignKey("UserId")]
    [InverseProperty("GeneralNotes")]
    public virtual AccessUser User { get; set; }
}
