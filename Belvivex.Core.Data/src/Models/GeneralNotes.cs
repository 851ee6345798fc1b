/*
 * Adds source and client columns to the GeneralNotes entity, which is mapped as ops.GeneralNotes.
 */
using System;

namespace Belvivex.Core.Data.Models;

public partial class GeneralNotes
{
    public string Ncomments { get; set; } = null!;

    public string Source { get; set; } = null!;

    public string? Company { get; set; }

    public string ClientPcUser { get; set; } = null!;

    public string ClientPcName { get; set; } = null!;

    public bool IsManual { get; set; }
}
