/*
 * Reads the Windows service's status to set the status label and which service buttons are
 * enabled. It then reloads stored settings from the database to fill the host and port boxes.
 * Settings are key/value rows in MobileSettings, and the Host and Port keys are the ones read by
 * name. SaveMobileSettingAsync writes the Host row only when it is missing or has changed.
 * SaveMobileConfigFileAsync turns all rows, an encrypted connection string and the session's
 * mobile user limit into an indented JSON file at _configFilePath, using the caller's context
 * rather than opening its own.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.AppSettings.Utilities;
using Belvivex.App.Utilities.Data;
using Belvivex.App.Utilities.General;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Utilities;
using Belvivex.Core.Config;
using Microsoft.EntityFrameworkCore;
using System.IO;
using System.Text.Json;

namespace Belvivex.App.Modules.AppSettings.Forms;

public partial class FrmMobileSettings : BaseForm
{
    /// <summary>
    /// Buttons are set only for the NotInstalled, Running and Stopped states; in the pending and
    /// default cases the buttons keep their previous enabled state and only the label text and
    /// color change.
    /// </summary>
    private async Task UpdateServiceStatus()
    {
        var status = await WindowsServiceManager.GetStatusAsync();
        switch (status)
        {
            case WindowsServiceManager.ServiceStatus.NotInstalled:
                lblServiceState.Text = ApplicationSettings.Messages.ServiceNotInstalled;
                lblServiceState.BackColor = Session.CurrentTheme.DangerBackColor;
                btnUninstall.Enabled = false;
                btnStop.Enabled = false;
                btnRestart.Enabled = false;
                btnInstall.Enabled = true;
                btnStart.Enabled = false;
                break;
            case WindowsServiceManager.ServiceStatus.Running:
                lblServiceState.Text = ApplicationSettings.Messages.ServiceRunning;
                lblServiceState.BackColor = Session.CurrentTheme.SuccessBackColor;
                btnUninstall.Enabled = false;
                btnStop.Enabled = true;
                btnRestart.Enabled = true;
                btnInstall.Enabled = false;
                btnStart.Enabled = true;
                break;
            case WindowsServiceManager.ServiceStatus.Stopped:
                lblServiceState.Text = ApplicationSettings.Messages.ServiceStopped;
                lblServiceState.BackColor = Session.CurrentTheme.DangerBackColor;
                btnUninstall.Enabled = true;
                btnStop.Enabled = false;
                btnRestart.Enabled = false;
                btnInstall.Enabled = false;
                btnStart.Enabled = true;
                break;
            case WindowsServiceManager.ServiceStatus.StartPending:
                lblServiceState.Text = ApplicationSettings.Messages.ServiceStarting;
                lblServiceState.BackColor = Session.CurrentTheme.WarningBackColor;
                break;
            case WindowsServiceManager.ServiceStatus.StopPending:
                lblServiceState.Text = ApplicationSettings.Messages.ServiceStopping;
                lblServiceState.BackColor = Session.CurrentTheme.WarningBackColor;
                break;
            default:
                // An unrecognized status has its enum value appended to the message, so the label
                // shows which state came back.
                lblServiceState.Text = $"{ApplicationSettings.Messages.ServiceUnknown}{status}";
                lblServiceState.BackColor = Session.CurrentTheme.InfoBackColor;
                break;
        }

        // The context is disposed when this method returns, after all of the reads below have
        // finished.
        await using var context = await _DbFactory.CreateDbContextAsync();
        await LoadOldValues(context);

        // گرفتن مقدار پورت مستقیما از دیتابیس و بارگذاری آن بصورت نقش کلید-مقدار
        var portSetting = await context.MobileSettings.AsNoTracking().FirstOrDefaultAsync(s => s.SettingKey == "Port");
        // When no Port row exists, _oldBackendPort keeps the value it already held, which may have
        // been set by LoadOldValues, and that value is still copied into txtBackendPort.
        if (portSetting != null)
        {
            _oldBackendPort = portSetting.SettingValue;
        }

        // گرفتن مقدار هاست مستقیما از دیتابیس و بارگذاری آن بصورت نقش کلید-مقدار
        var hostSetting = await context.MobileSettings.AsNoTracking().FirstOrDefaultAsync(s => s.SettingKey == "Host");
        if (hostSetting != null && !string.IsNullOrWhiteSpace(hostSetting.SettingValue) && hostSetting.SettingValue != @"0.0.0.0")
        {
            txtBackendDomain.Text = hostSetting.SettingValue;
        }
        else
        {
            txtBackendDomain.Text = GetDefaultBackendDomain();
        }

        txtBackendPort.Text = _oldBackendPort;
    }

    /// <summary>
    /// Returns true when a Host row was added or updated, and false when the stored Host already
    /// equals value. Only the Host key is ever written here.
    /// </summary>
    public async Task<bool> SaveMobileSettingAsync(string value)
    {
        await using (DBContext context = await _DbFactory.CreateDbContextAsync())
        {

            var setting = await context.MobileSettings.FirstOrDefaultAsync(s => s.SettingKey == "Host");
            if (setting == null)
            {
                context.MobileSettings.Add(new MobileSettings
                {
                    SettingKey = "Host",
                    SettingValue = value,
                    Description = ApplicationSettings.Messages.MobileSettingDescription,
                    ModifiedDate = DateTime.Now
                });
                await context.SaveChangesAsync();
                return true;
            }
            else if (setting.SettingValue != value)
            {
                setting.SettingValue = value;
                setting.ModifiedDate = DateTime.Now;
                await context.SaveChangesAsync();
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    private async Task SaveMobileConfigFileAsync(DBContext context)
    {
        // ToDictionaryAsync throws if two rows share a SettingKey, so keys must be unique for the
        // file to be written.
        var values = await context.MobileSettings.ToDictionaryAsync(s => s.SettingKey, s => s.SettingValue);

        string connectionString = ConnectionManager.ConnectionString;

        int? maxUsers = Session.Current.MaxMobileUsers;

        // Only the connection string is encrypted, and the prefix is placed before the encrypted
        // text in the stored value.
        string encrypted = ApplicationSettings.MobileConfigProtect.PayloadPrefix + EncryptionHelper.Encrypt(connectionString);

        var cfg = new MobileConfig
        {
            ConnectionString = encrypted,
            Host = values.GetValueOrDefault("Host", @"0.0.0.0"),
            Port = values.GetValueOrDefault("Port", "7010"),
            MaxMobileUsers = maxUsers
        };

        // اطمینان از وجود دایرکتوری
        string dir = Path.GetDirectoryName(_configFilePath);
        // The directory is created when it is absent; a path with no directory part gives null and
        // creation is skipped.
        if (!Directory.Exists(dir) && dir != null)
            Directory.CreateDirectory(dir);
        string json = JsonSerializer.Serialize(cfg, new JsonSerializerOptions { WriteIndented = true });
        // WriteAllTextAsync replaces any existing file entirely with the new JSON.
        await File.WriteAllTextAsync(_configFilePath, json);
    }
}
