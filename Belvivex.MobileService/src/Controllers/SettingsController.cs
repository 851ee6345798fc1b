/*
 * Returns the service's default settings to mobile clients as one object, read from the injected
 * SettingsService on every GET.
 */
using Belvivex.Core.Constants;
using Belvivex.MobileService.Services;
using Microsoft.AspNetCore.Mvc;

namespace Belvivex.MobileService.Controllers
{
    [ApiController]
    [Route("api/mobile/[controller]")]
    public class SettingsController : ControllerBase
    {
        private readonly SettingsService _settings;

        public SettingsController(SettingsService settings)
        {
            _settings = settings;
        }

        [HttpGet]
        public IActionResult Get()
        {
            // The currency is sent both as its integer enum value and as a display name from
            // AppEnumHelper, so clients get the code and a readable label.
            return Ok(new
            {
                DefaultCurrency = (int)_settings.DefaultCurrency,
                DefaultCurrencyName = AppEnumHelper.GetName(_settings.DefaultCurrency),
                DefaultPriceTypeId = _settings.DefaultPriceTypeId,
                DefaultPersonFloatAccountId = _settings.DefaultPersonFloatAccountId,
                DefaultSettellmentDays = _settings.DefaultSettellmentDays
            });
        }
    }
}
