using Belvivex.App.Utilities.Logger;

namespace Belvivex.App.Services.ops
{
    /// <summary>
    /// Licence check at login: asks the licence service to ensure a valid licence (session, signed local
    /// copy, then the licence server). No key and no bypass: false unless the service confirms the licence.
    /// </summary>
    internal class LicenseValidator
    {
        private readonly A.F _licenseService;

        public LicenseValidator(A.F licenseService)
        {
            _licenseService = licenseService;
        }

        public async Task<bool> ValidateAsync()
        {
            try
            {
                return await _licenseService.A();
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "LicenseValidator.ValidateAsync");
                return false;
            }
        }
    }
}
