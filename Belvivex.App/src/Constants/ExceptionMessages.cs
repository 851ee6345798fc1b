namespace Belvivex.App.Constants
{
    /// <summary>
    /// Error texts shown when a form's work fails; each entry returns its own name.
    /// </summary>
    internal static class ExceptionMessages
    {
        public const string ERROR_LOADING_DATA = nameof(ERROR_LOADING_DATA);
    }
}
