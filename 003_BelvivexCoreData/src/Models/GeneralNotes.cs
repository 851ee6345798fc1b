using System;

namespace Belvivex.Core.Data.Models;

public partial class GeneralNotes
{
    public string Ncomments { get; set; } = null!;

    public long Id { get; set; }

    /// <summary>
    /// When this is left at zero, the insert stores the database default of -1.
    /// </summary>
    public long UserId { get; set; }

    /// <summary>
    /// This is a fixed-length column. Its default is set once, when the model is built.
    /// </summary>
    public string Fdate { get; set; } = null!;

    public DateTime EventDate { get; set; }

    public int NoteType { get; set; }

    public string Source { get; set; } = null!;

    public string? Company { get; set; }

    public string ClientPcUser { get; set; } = null!;

    public string ClientPcName { get; set; } = null!;

    public bool IsManual { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    public int UpdateVersion { get; set; }

    public virtual AccessUser User { get; set; } = null!;
}
