using Belvivex.App.Services.ops;

namespace A
{
    /// <summary>
    /// The licence service of the desktop app (implemented by <see cref="I"/>): validates the licence of this
    /// device against the vendor's licence server and keeps the signed answer in the local store.
    /// </summary>
    internal interface F
    {
        /// <summary>Validates the licence of this device for the phone number on the server.</summary>
        Task<LicenseValidationResult> A(string phoneNumber, bool keepValidCache = false);

        /// <summary>Asks the server to release the licence of the given device.</summary>
        Task<bool> A(string hardwareId, string phoneNumber);

        /// <summary>True when the local store holds a valid signed licence.</summary>
        bool a();

        /// <summary>The phone number of the licence owner (session, local store, settings).</summary>
        string B();

        /// <summary>Maximum number of concurrent mobile users of the licence.</summary>
        int C();

        /// <summary>How near the licence is to its expiry.</summary>
        LicenseExpiryStatus b();

        /// <summary>Ensures a valid licence: session, local store, then the server.</summary>
        Task<bool> A();
    }
}
