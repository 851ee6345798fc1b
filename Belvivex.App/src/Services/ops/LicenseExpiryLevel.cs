namespace Belvivex.App.Services.ops
{
    /// <summary>
    /// سطح هشدار انقضای مجوز
    /// </summary>
    internal enum LicenseExpiryLevel
    {
        /// <summary>
        /// Values rise with severity: Normal, then Warning, then Danger.
        /// </summary>
        Normal = 0,
        Warning = 1,
        Danger = 2
    }
}
