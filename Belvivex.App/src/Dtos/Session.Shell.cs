namespace Belvivex.App.Dtos
{
    /// <summary>The person (Persons row) that stands for the signed-in user, when one is linked.</summary>
    internal class SessionPerson
    {
        public long Id { get; set; }
        public string? Name { get; set; }
        /// <summary>The code kept as the person's tax identity (national or economic code).</summary>
        public string? TaxCode { get; set; }
    }

    internal partial class UserSession
    {
        /// <summary>The person linked to the signed-in user, or null.</summary>
        public SessionPerson? Person { get; set; }
    }

    internal static partial class Session
    {
        /// <summary>Whether the last connectivity check of the main window reached the online server.</summary>
        public static bool IsConnectedOnline { get; set; }
    }
}
