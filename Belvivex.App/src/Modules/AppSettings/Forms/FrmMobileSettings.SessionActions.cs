/*
 * Three session actions each open a fresh database context, change mobile session or user rows,
 * save, and then reload the session list. RestartRegistrationAsync revokes one session but keeps
 * its row. UnlinkMobileClientAsync detaches a user's mobile client, revokes all of that user's
 * active sessions, clears the form's QR pairing state and also reloads users. DeleteSessionAsync
 * removes the session row outright.
 */
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text.Json;
using ClosedXML.Excel;
using Belvivex.App.Forms.Common;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using QRCoder;

namespace Belvivex.App.Modules.AppSettings.Forms;

public partial class FrmMobileSettings : BaseForm
{
    /// <summary>
    /// Revokes rather than deletes: the session is marked inactive with a time and reason, so it
    /// remains in the list as history. An unknown id changes nothing, but the list is still
    /// reloaded.
    /// </summary>
    private async Task RestartRegistrationAsync(long sessionId)
    {
        await using var context = await _contextFactory.CreateDbContextAsync();
        var session = await context.MobileSessions.FindAsync(sessionId);

        if (session != null)
        {
            session.IsActive = false;
            session.RevokedDate = DateTime.Now;
            session.RevokedReason = "شروع مجدد ثبت نام توسط کاربر";
            
            await context.SaveChangesAsync();
        }
        
        await LoadSessionsAsync();
    }

    private async Task UnlinkMobileClientAsync(long userId)
    {
        await using var context = await _contextFactory.CreateDbContextAsync();

        // A missing user shows an error and returns before any change is made or any list is
        // reloaded.
        var aggregationUser = await context.AccessUser.FindAsync(userId);
        if (aggregationUser == null)
        {
            CustomMessageBox.Show(": ", " ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        aggregationUser.MobileClientId = null;

        // The client-id clear and every session revocation are saved together by the single
        // SaveChangesAsync call below.
        var activeSessions = await context.MobileSessions
                .Where(s => s.AccessUserId == userId && s.IsActive)
                .ToListAsync();

        foreach (var session in activeSessions)
        {
            session.IsActive = false;
            session.RevokedDate = DateTime.Now;
            session.RevokedReason = "     ";
        }

        await context.SaveChangesAsync();
      
        // The old bitmap is disposed before the reference is dropped, which releases its image
        // resources immediately.
        picQrCode.Image?.Dispose();
        picQrCode.Image = null;
        lblQrStatus.Text = "   ";

        _pairingToken = string.Empty;

        CustomMessageBox.Show(
            $"MobileClientId    .\n" +
            $"{activeSessions.Count}      \n\n" +
            $"           .\n" +
            $"          .", 
            "      ", 
            MessageBoxButtons.OK, 
            MessageBoxIcon.Information);

        await LoadUsersAsync();

        await LoadSessionsAsync();
    }

    private async Task DeleteSessionAsync(long sessionId)
    {
        await using var context = await _contextFactory.CreateDbContextAsync();
        var session = await context.MobileSessions.FindAsync(sessionId);

        if (session != null)
        {
            // This is a permanent delete, unlike the revocation in RestartRegistrationAsync.
            context.MobileSessions.Remove(session);
            await context.SaveChangesAsync();
        }

        await LoadSessionsAsync();
    }
}
