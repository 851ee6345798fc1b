/*
 * A note with an optional company and the client PC's user and name.
 */
using System;

namespace Belvivex.Core.Data.Models;

public partial class HourlyNotes
{
    /// <summary>
    /// null! only silences the nullable warning; an unset value stays null.
    /// </summary>
    public string Ncomments { get; set; } = null!;

    public string? Company { get; set; }

    public string ClientPcUser { get; set; } = null!;

    public string ClientPcName { get; set; } = null!;
}
