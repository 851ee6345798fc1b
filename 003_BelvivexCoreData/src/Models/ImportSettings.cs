using System;

namespace Belvivex.Core.Data.Models;

public partial class ImportSettings
{
    public int Id { get; set; }

    public string SourceName { get; set; } = null!;

    public string? AllowedExtensions { get; set; }

    public long? MaxFileSizeMb { get; set; }

    /// <summary>
    /// False is not sent on insert, so new settings always start allowed.
    /// </summary>
    public bool IsAllowed { get; set; }

    public string? RequiredSchema { get; set; }

    public string? Description { get; set; }

    public DateTime CreatedAt { get; set; }
}
