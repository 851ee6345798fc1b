namespace Belvivex.App.Utilities
{
    /// <summary>Values the forms store in place of a missing one.</summary>
    public static class CommonValues
    {
        /// <summary>Stored as a person's national code when none is typed (the column is required).</summary>
        public const string NoCode = "-";
    }
}
