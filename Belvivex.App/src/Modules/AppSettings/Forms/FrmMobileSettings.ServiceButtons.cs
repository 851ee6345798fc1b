/*
 * Runs the mobile settings form's button actions: saving edited settings and controlling the
 * background service. Save loads every stored setting, applies changed grid values and the URL
 * text box to the tracked entities, and persists them. It then reapplies settings through
 * _setMySettings, updates the firewall rule and offers to restart the service. Each service action
 * shows its (success, message) result in a message box and then calls _sessionLoadTimerAction.
 * Each click that uses the database creates its own context from _dbFactory and disposes it in a
 * finally block.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.AppSettings.Utilities;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Modules.AppSettings.Forms;

public partial class FrmMobileSettings : BaseForm
{
    #region events
    /// <summary>
    /// Only keys that already exist in the table are updated from the grid; a row with an unknown
    /// key is skipped, never inserted.
    /// </summary>
    async Task _btnSave_Click()
    {
        DBContext? con = null;

        try
        {
            con = await _dbFactory.CreateDbContextAsync();
            // The entities are tracked by this context, so setting their properties below is what
            // SaveChangesAsync writes.
            var existingPortRules = await con.MobileSettings.ToListAsync();

            bool hasChanges = false;

            foreach (DataGridViewRow row in _dataGridView1.Rows)
            {
                // Serves only as the target of the GetField expressions that yield the column
                // names.
                var rule = new MobileSettings();
                if (row.Cells[Common.GetField(() => rule.SettingKey)].Value == null) continue;

                string key = row.Cells[Common.GetField(() => rule.SettingKey)].Value?.ToString();
                if (string.IsNullOrWhiteSpace(key)) continue;

                // A null cell becomes an empty string, so clearing a cell overwrites a stored
                // value with "".
                string newValue = row.Cells[Common.GetField(() => rule.SettingValue)].Value?.ToString() ?? string.Empty;

                var existingRule = existingPortRules.FirstOrDefault(r => r.SettingKey == key);
                // An equal value leaves hasChanges false, so saving an unedited grid with the same
                // URL ends in the no-changes message.
                if (existingRule != null && existingRule.SettingValue != newValue)
                {
                    existingRule.SettingValue = newValue;
                    existingRule.ModifiedDate = DateTime.Now;
                    hasChanges = true;

                    // A blank port is still saved to the database, but _portStr keeps its previous
                    // value, so the text box and firewall rule use the old port.
                    if (key == Common.GetField(() => panelData.Port) && !string.IsNullOrWhiteSpace(newValue))
                    {
                        _portStr = newValue;
                    }
                }
            }

            // The transaction URL comes from the text box rather than the grid, and it is added if
            // no row has its key.
            var existingUrl = existingPortRules.FirstOrDefault(r => r.SettingKey == Common.GetField(() => panelData.UrlTransaction));
            if (existingUrl == null)
            {
                con.MobileSettings.Add(new MobileSettings
                {
                    SettingKey = Common.GetField(() => panelData.UrlTransaction),
                    SettingValue = txtInputUrl.Text,
                    Description = Common.GetField(() => panelData.UrlPortDescription),
                    ModifiedDate = DateTime.Now
                });
                hasChanges = true;
            }
            else if (existingUrl.SettingValue != txtInputUrl.Text)
            {
                existingUrl.SettingValue = txtInputUrl.Text;
                existingUrl.ModifiedDate = DateTime.Now;
                hasChanges = true;
            }

            // Runs even when nothing changed; with no modified entities, EF Core writes nothing.
            await con.SaveChangesAsync();
            await _setMySettings(con);

            txtPortNumber.Text = _portStr;

            // Runs on every save, whether or not any value changed.
            await WindowsServiceManager.AddFirewallRuleAsync(Common.GetField(() => panelData.ServiceName), _portStr, txtInputUrl.Text);

            if (hasChanges)
            {
                // Disposing before clearing releases the old QR bitmap, so an image built from
                // outdated settings is not kept on screen.
                pictureBoxQr.Image?.Dispose();
                pictureBoxQr.Image = null;
                txtUrl.Text = Common.GetField(() => panelData.QrCodeText);
            }

            if (!hasChanges)
            {
                CustomMessageBox.Show(Common.GetField(() => panelData.MsgNoChangesMade), Common.GetField(() => panelData.CaptionInfo), MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Returning here skips the restart prompt.
                return;
            }

            var result = CustomMessageBox.Show(
                Common.GetField(() => panelData.MsgSettingsSaved),
                Common.GetField(() => panelData.CaptionInfo),
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Information);

            if (result == DialogResult.Yes)
            {
                var (success, resultMessage) = await WindowsServiceManager.RestartServiceAsync();

                CustomMessageBox.Show(
                    resultMessage,
                    success ? Common.GetField(() => panelData.CaptionInfo) : Common.GetField(() => panelData.CaptionError),
                    MessageBoxButtons.OK,
                    success ? MessageBoxIcon.Information : MessageBoxIcon.Error);

                await _sessionLoadTimerAction();
            }
        }
        finally
        {
            // There is no catch block, so exceptions reach the caller, but the context is still
            // released.
            if (con is not null) await con.DisposeAsync();
        }
    }
    async Task _btnUninstallService_Click()
    {
        var (success, message) = await WindowsServiceManager.UninstallServiceAsync();

        CustomMessageBox.Show(
            message,
            success ? Common.GetField(() => panelData.CaptionInfo) : Common.GetField(() => panelData.CaptionError),
            MessageBoxButtons.OK,
            success ? MessageBoxIcon.Information : MessageBoxIcon.Error);

        await _sessionLoadTimerAction();
    }
    /// <summary>
    /// Settings are reapplied from the database before the service starts, so it starts with the
    /// stored values.
    /// </summary>
    async Task _btnStartService_Click()
    {
        DBContext? con = null;

        try
        {
            con = await _dbFactory.CreateDbContextAsync();
            await _setMySettings(con);

            var (success, message) = await WindowsServiceManager.StartServiceAsync();

            CustomMessageBox.Show(
                message,
                success ? Common.GetField(() => panelData.CaptionInfo) : Common.GetField(() => panelData.CaptionError),
                MessageBoxButtons.OK,
                success ? MessageBoxIcon.Information : MessageBoxIcon.Error);

            await _sessionLoadTimerAction();
        }
        finally
        {
            if (con is not null) await con.DisposeAsync();
        }
    }
    async Task _btnStopService_Click()
    {
        var (success, message) = await WindowsServiceManager.StopServiceAsync();

        CustomMessageBox.Show(
            message,
            success ? Common.GetField(() => panelData.CaptionInfo) : Common.GetField(() => panelData.CaptionError),
            MessageBoxButtons.OK,
            success ? MessageBoxIcon.Information : MessageBoxIcon.Error);

        await _sessionLoadTimerAction();
    }

    #endregion
}
