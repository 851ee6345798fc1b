/*
 * Holds two independent startup toggles, both true by default, so a new instance opens the
 * dashboard and the calendar together.
 */
using ela;
namespace Belvivex.App.Services.ops;

public class StartupSettings
{
    private bool _showDashboardOnStartup = true;
    public bool ShowDashboardOnStartup
    {
        get { return _showDashboardOnStartup; }
        set { _showDashboardOnStartup = value; }
    }

    private bool _showCalendarOnStartup = true;
    public bool ShowCalendarOnStartup
    {
        get { return _showCalendarOnStartup; }
        set { _showCalendarOnStartup = value; }
    }
}
