/*
 * Carries a client id and a device name that starts at a preset default.
 */
using Belvivex.Core.Constants;

namespace Belvivex.MobileService.Dtos;

public class RegisterRequest
{
    public string ClientId { get; set; } = string.Empty;
    public string DeviceName { get; set; } = AppConstants.DefaultDeviceName;
}
