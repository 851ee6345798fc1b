namespace Belvivex.Core.Data.Models;

public class Settings
{
    /// <summary>
    /// Matches the database default, so inserts with or without EF get the same category.
    /// </summary>
    public string Category { get; set; } = "Settings";
}
