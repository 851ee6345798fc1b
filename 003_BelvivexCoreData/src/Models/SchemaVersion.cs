namespace Belvivex.Core.Data.Models;

public class SchemaVersion
{
    public string Version { get; set; } = null!;
    /// <summary>
    /// Left at DateTime.MinValue, the database default fills it on insert.
    /// </summary>
    public DateTime AppliedAt { get; set; }
}
