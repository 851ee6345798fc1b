namespace Belvivex.App.Services.prs
{
    /// <summary>
    /// Result of checking whether a user has access to a specific person.
    /// </summary>
    public sealed class PersonAccessResult
    {
        /// <summary>
        /// Whether the user has access to the person.
        /// </summary>
        public required bool HasAccess { get; init; }

        /// <summary>
        /// Whether the access check completed successfully (no exception).
        /// </summary>
        public required bool LoadedSuccessfully { get; init; }

        /// <summary>
        /// List of person type IDs the user has rights to.
        /// </summary>
        public required IReadOnlyList<long> AccessibleTypeIds { get; init; } = Array.Empty<long>();

        /// <summary>
        /// Error message if check failed.
        /// </summary>
        public required string? ErrorMessage { get; init; }
    }
}
