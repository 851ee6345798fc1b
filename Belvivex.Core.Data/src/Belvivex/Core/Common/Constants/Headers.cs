namespace Belvivex.Core.Common.Constants;

/// <summary>
/// Names of request headers and HttpContext.Items keys used by the mobile service.
/// </summary>
public static class Headers
{
    /// <summary>HttpContext.Items key under which HmacAuthFilter leaves the signed-in AccessUser id.</summary>
    public const string MOBILE_USER_ID_KEY = "MobileUserId";
}
