namespace Belvivex.Domain.Security.Services.Interfaces
{
    /// <summary>
    /// Identifies this device (hardware fingerprint) for the licence check.
    /// </summary>
    internal interface IDeviceFingerprintService
    {
        string GetDeviceFingerprint();
        string GetDeviceName();
    }
}
