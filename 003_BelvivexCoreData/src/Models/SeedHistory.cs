namespace Belvivex.Core.Data.Models;

public class SeedHistory
{
    public string Name { get; set; } = null!;
    /// <summary>
    /// Left at DateTime.MinValue, the database default fills it on insert.
    /// </summary>
    public DateTime AppliedAt { get; set; }
}
