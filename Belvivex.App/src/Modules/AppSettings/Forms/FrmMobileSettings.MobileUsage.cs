/*
 * Reads a device limit from a resolved service, counts mobile-linked users and active sessions in
 * the database, and shows each count against that limit in two display fields whose back color
 * reflects how close the count is to the limit.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Logger;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace Belvivex.App.Modules.AppSettings.Forms;

public partial class FrmMobileSettings : BaseForm
{
    private async Task RefreshMobileUsageAsync()
    {
        // Any exception is logged with only its type name and is not rethrown.
        try
        {
            var licenseService = global::A.A.eLt?.GetRequiredService<global::A.F>();
            // If the service cannot be resolved, the method logs and returns, leaving both fields
            // unchanged.
            if (licenseService == null) { AppLogger.LogSafe(ela.jfo.bHZ()); return; }
            int maxDevices = licenseService.C();
            await using var context = await zL.CreateDbContextAsync();
            // A user counts only when the client id is non-null and differs from the value from
            // ela.jfo.Y().
            int activeDevices = await context.AccessUser.AsNoTracking().CountAsync(user => user.MobileClientId != null && user.MobileClientId != ela.jfo.Y());
            int activeSessions = await context.MobileSessions.AsNoTracking().CountAsync(session => session.IsActive);
            // A limit of zero shows fixed text in the danger color instead of a ratio.
            if (maxDevices == 0) { aAi.Text = ela.jfo.bHz(); aAi.BackColor = Session.CurrentTheme.DangerBackColor; }
            else
            {
                aAi.Text = $"{ela.jfo.bhA()}{activeDevices}{ela.jfo.sA()}{maxDevices}";
                // With a limit of 5: 5 or more is danger, 4 is warning, 0–3 is success; with a
                // limit of 1, a count of 0 is warning.
                if (activeDevices >= maxDevices) { aAi.BackColor = Session.CurrentTheme.DangerBackColor; }
                else if (activeDevices == maxDevices - 1) { aAi.BackColor = Session.CurrentTheme.WarningBackColor; }
                else { aAi.BackColor = Session.CurrentTheme.SuccessBackColor; }
            }
            // Sessions are compared against the same device limit.
            if (maxDevices == 0) { aAI.Text = ela.jfo.bha(); aAI.BackColor = Session.CurrentTheme.DangerBackColor; }
            else
            {
                aAI.Text = $"{ela.jfo.bhB()}{activeSessions}{ela.jfo.sA()}{maxDevices}";
                if (activeSessions >= maxDevices) { aAI.BackColor = Session.CurrentTheme.DangerBackColor; }
                else if (activeSessions == maxDevices - 1) { aAI.BackColor = Session.CurrentTheme.WarningBackColor; }
                else { aAI.BackColor = Session.CurrentTheme.SuccessBackColor; }
            }
        }
        catch (Exception exc) { AppLogger.LogSafe(ela.jfo.bhb() + exc.GetType().Name); }
    }
}
