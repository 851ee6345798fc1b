using System;

namespace Belvivex.Core.Data.Models;

public partial class ImportLogs
{
    /// <summary>
    /// When this is left at DateTime.MinValue, the row gets the database time from getdate().
    /// </summary>
    public DateTime StartTime { get; set; }

    public string? Status { get; set; }

    public string? FileName { get; set; }

    public string? SenderEmail { get; set; }

    public string? ErrorMessage { get; set; }

    public int? RowsInserted { get; set; }

    public int? RowsUpdated { get; set; }

    public int Id { get; set; }

    public string? SourceName { get; set; }
}
