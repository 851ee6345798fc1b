namespace Belvivex.Core.Utilities;

/// <summary>
/// SQL Server expressions used as column defaults in the model.
/// </summary>
public static class SQLConstants
{
    /// <summary>The server's current local date and time.</summary>
    public const string GETDATE = "(getdate())";

    /// <summary>A new random uniqueidentifier.</summary>
    public const string NEWID = "(newid())";
}
