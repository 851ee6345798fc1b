/*
 * Extends ImportLogs with nullable fields that map by property name and carry no length limits.
 */
using System;

namespace Belvivex.Core.Data.Models;

public partial class ImportLogs
{
    public string? SenderEmail { get; set; }

    public string? ErrorMessage { get; set; }

    public int? RowsInserted { get; set; }

    public int? RowsUpdated { get; set; }

    public string? SourceName { get; set; }
}
