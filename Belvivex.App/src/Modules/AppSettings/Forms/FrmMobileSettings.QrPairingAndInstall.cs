/*
 * Two async routines of the mobile settings form each open their own database context from zL and
 * dispose it on exit. The first reads stored settings and makes sure the user found by zm has a
 * mobile client id, issuing one only after license limits pass and the user confirms. It then
 * renders a QR code of the id, base URL and tax number and calls E. The second installs a Windows
 * service named from zT's text; on success it grants control permission and adds a firewall rule,
 * and it calls a afterwards either way.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Forms.Common;
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using QRCoder;
using System.Text.Json;
using System.Collections.Generic;
using System.Linq;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Modules.AppSettings.Utilities;

namespace Belvivex.App.Modules.AppSettings.Forms
{
    public partial class FrmMobileSettings : Belvivex.App.Forms.Common.BaseForm
    {
        private async Task LoadSettingsAsync()
        {
            await using var _context = await zL.CreateDbContextAsync();

            // Only these two keys are loaded, and ToDictionaryAsync throws if either key appears
            // in more than one row.
            var settings = await _context.MobileSettings.AsNoTracking()
                .Where(s => s.SettingKey == "BaseUrl" || s.SettingKey == "TaxNumber")
                .ToDictionaryAsync(s => s.SettingKey, s => s.SettingValue);

            // Missing keys fall back to defaults here, while a stored URL that is blank or a
            // placeholder is handled just below.
            string baseUrl = settings.GetValueOrDefault("BaseUrl", global::ela.jfo.To());
            string taxNumber = settings.GetValueOrDefault("TaxNumber", zn);

            // Blank values and the two specific values are all replaced by the result of B.
            if (string.IsNullOrWhiteSpace(baseUrl) || baseUrl == ela.jfo.Gk() || baseUrl == ela.jfo.Tk())
            {
                baseUrl = B();
            }

            // FindAsync returns a tracked entity, so the id assigned below is written by
            // SaveChangesAsync. If no user matches, the method ends silently and no QR code is
            // shown.
            var user = await _context.AccessUser.FindAsync(zm);
            if (user == null) return;

            if (string.IsNullOrEmpty(user.MobileClientId))
            {
                var licenseService = global::A.A.eLt?.GetRequiredService<global::A.F>();
                if (licenseService == null)
                {
                    DialogHelper.ShowWarning(ela.jfo.bHD(), ela.jfo.Fu());
                    return;
                }

                // Zero blocks issuing an id, a positive value is a cap checked against both counts
                // below, and a negative value skips both checks.
                int licenseLimit = licenseService.C();
                if (licenseLimit == 0)
                {
                    DialogHelper.ShowWarning(ela.jfo.bHd(), ela.jfo.bHE());
                    return;
                }
                if (licenseLimit > 0)
                {
                    // With a limit of 3 and three users already holding an id other than the
                    // excluded value, the warning shows and no id is issued.
                    if (await _context.AccessUser.AsNoTracking().CountAsync(u => u.MobileClientId != null && u.MobileClientId != ela.jfo.Y()) >= licenseLimit)
                    {
                        DialogHelper.ShowWarning(ela.jfo.bHe() + licenseLimit + ela.jfo.bHF() + ela.jfo.bHf(), ela.jfo.bHG());
                        return;
                    }
                    // Active sessions are capped separately, so this check can block issuing even
                    // when fewer users hold ids.
                    int activeMobileSessions = await _context.MobileSessions.AsNoTracking().CountAsync(s => s.IsActive);
                    if (activeMobileSessions >= licenseLimit)
                    {
                        DialogHelper.ShowWarning(ela.jfo.bHg() + activeMobileSessions + ela.jfo.bHH() + ela.jfo.bHh(), ela.jfo.bHI());
                        return;
                    }
                }

                if (DialogHelper.ShowQuestion(ela.jfo.bHi(), ela.jfo.Es()))
                {
                    user.MobileClientId = Guid.NewGuid().ToString(ela.jfo.Byi());
                    await _context.SaveChangesAsync();
                    this.zN = user.MobileClientId;
                }
                else return;
            }

            // Single-letter property names keep the JSON short, which keeps the QR code smaller.
            string qrData = JsonSerializer.Serialize(new { g = user.MobileClientId, r = baseUrl, t = taxNumber });

            using var qrGenerator = new QRCodeGenerator();
            // Level Q lets the code still be read with roughly a quarter of it damaged, and
            // GetGraphic(5) draws each module 5 pixels square.
            using var qrCodeData = qrGenerator.CreateQrCode(qrData, QRCodeGenerator.ECCLevel.Q);
            using var qrCode = new QRCode(qrCodeData);
            var qrCodeImage = qrCode.GetGraphic(5);

            // The new image is assigned before the old one is disposed, so the picture box never
            // holds a disposed bitmap.
            var oldQr = this.aAB.Image;
            this.aAB.Image = qrCodeImage;
            oldQr?.Dispose();

            this.aAb.Text = global::ela.jfo.bHJ() + baseUrl + ela.jfo.aqN() + taxNumber + ela.jfo.bHj() + user.MobileClientId;

            await E();
        }

        private async Task InstallMobileServiceAsync()
        {
            await using var context = await zL.CreateDbContextAsync();

            // A runs before the service name is checked, so it still happens when installation
            // stops for an empty name.
            await A(context);

            string serviceName = zT.Text.Trim();

            if (string.IsNullOrEmpty(serviceName))
            {
                CustomMessageBox.Show(global::ela.jfo.bHK(), global::ela.jfo.afh(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var (success, message) = await WindowsServiceManager.InstallServiceAsync(serviceName);

            // The permission and firewall steps run only after a successful install, and a failure
            // shows the returned message as an error.
            if (success)
            {
                await WindowsServiceManager.GrantServiceControlPermissionAsync(ela.jfo.acS());
                await WindowsServiceManager.AddFirewallRuleAsync(global::ela.jfo.bHk(), global::ela.jfo.Y(), zT.Text);
                CustomMessageBox.Show(message + global::ela.jfo.bHL(), global::ela.jfo.bHc(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                CustomMessageBox.Show(message, global::ela.jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // This runs after either outcome, but not when the name was empty.
            await a();
        }
    }
}
