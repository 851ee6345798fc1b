/*
 * Carries out three settings actions on the mobile settings form: testing SMS, saving the mobile
 * manager settings and saving the mobile service number. Each action opens its own database
 * context from contextFactory and disposes it when the method ends. The SMS test and mobile
 * manager save both pass that context to FncSaveSmsServerSettings and then restart the Windows
 * service through WindowsServiceManager. The SMS test and service-number save ask the user before
 * restarting, while the mobile manager save restarts right away. Every restart is followed by
 * FncRefreshServiceStatusAsync.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.AppSettings.Utilities;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Belvivex.App.Modules.AppSettings.Forms;

/// <summary>
/// فرم تنظیمات موبایل - تنظیمات ارسال پیامک و سرویس و SMS Server
/// </summary>
public partial class FrmMobileSettings : BaseForm
{
    #region Mobile Manager

    /// <summary>
    /// تست ارسال پیامک
    /// </summary>
    private async Task FncTestSMS()
    {
        string sMobile = FncGetMSISDN();
        // The number is shown in the bulk send box before validation, so it stays there even when
        // validation fails.
        txtBulkMSISDNSend.Text = sMobile;

        var result = await FncMobileValidation(sMobile);
        // An invalid number ends the test before any database, firewall or service work.
        if (!result)
        {
            CustomMessageBox.Show(AppSettingsResources.InvalidCellPhone, AppSettingsResources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        await using var context = await contextFactory.CreateDbContextAsync();

        // This is a read-only lookup, so it is not tracked. If no row exists, _sMSNumber keeps its
        // earlier value, and that value goes to the firewall rule below.
        var mobile = await context.MobileSettings.AsNoTracking().FirstOrDefaultAsync(p => p.SettingKey == KeySaveSmsServerNumber);
        if (mobile != null)
            _sMSNumber = mobile.SettingValue;

        await FncSaveSmsServerSettings(context);
        // The firewall rule is added only after the server settings are saved. The port is passed
        // as the raw text of txtServerPort.
        await WindowsServiceManager.AddFirewallRuleAsync(FirewallRuleName, _sMSNumber, txtServerPort.Text);

        // The old image is disposed before the reference is cleared so its resources are released,
        // and then it is reloaded by FncInitialImageAsync.
        pictureBox1.Image?.Dispose();
        pictureBox1.Image = null;
        lblLogo.Text = AppSettingsResources.FileNotSelected;
        await FncInitialImageAsync();

        if (CustomMessageBox.Show(AppSettingsResources.RestartServiceConfirmation, AppSettingsResources.ServiceRestartTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
        {
            var (success, message) = await WindowsServiceManager.RestartServiceAsync();
            CustomMessageBox.Show(message, success ? AppSettingsResources.ServiceRestartTitle : AppSettingsResources.ServiceStopError,
                MessageBoxButtons.OK, success ? MessageBoxIcon.Information : MessageBoxIcon.Error);
            await FncRefreshServiceStatusAsync();
        }
    }

    /// <summary>
    /// ذخیره تنظیمات مدیریت موبایل
    /// </summary>
    private async Task FncSaveMobileManager()
    {
        await using var context = await contextFactory.CreateDbContextAsync();

        await FncSaveSmsServerSettings(context);

        // Unlike the other two actions, this one restarts the service without asking the user.
        var (success, message) = await WindowsServiceManager.RestartServiceAsync();
        CustomMessageBox.Show(message, success ? AppSettingsResources.ServiceRestartTitle : AppSettingsResources.ServiceStopError,
            MessageBoxButtons.OK, success ? MessageBoxIcon.Information : MessageBoxIcon.Error);
        await FncRefreshServiceStatusAsync();
    }

    #endregion

    #region Mobile Services

    /// <summary>
    /// ذخیره تنظیمات سرویس موبایل
    /// </summary>
    private async Task FncSaveMobileServices()
    {
        await using var context = await contextFactory.CreateDbContextAsync();

        // Any selected value that is not a long, such as null, becomes 0 and is stored as "0".
        long selectedValue = CmbMobileServices.SelectedValue is long value ? value : 0L;

        string serviceNumber = selectedValue.ToString();

        // پیدا کردن تنظیمات موجود یا ایجاد جدید
        var existingSetting = await context.MobileSettings
            .FirstOrDefaultAsync(p => p.SettingKey == KeyMobileServicesNumber);

        bool isModified = false;

        // The query is tracked, so edits to existingSetting are written by SaveChangesAsync. For
        // example, if "5" is stored and 5 is selected, nothing changes, the user is told so and
        // the method returns without saving.
        if (existingSetting == null)
        {
            // ایجاد رکورد جدید
            context.MobileSettings.Add(new MobileSettings
            {
                SettingKey = KeyMobileServicesNumber,
                SettingValue = serviceNumber,
                Description = "شماره سرویس‌های موبایل",
                ModifiedDate = DateTime.Now
            });
            isModified = true;
        }
        else
        {
            // به‌روزرسانی رکورد موجود
            if (existingSetting.SettingValue != serviceNumber)
            {
                existingSetting.SettingValue = serviceNumber;
                existingSetting.ModifiedDate = DateTime.Now;
                isModified = true;
            }
        }

        if (!isModified)
        {
            CustomMessageBox.Show(AppSettingsResources.NoMobileSettingsChanged, AppSettingsResources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        await context.SaveChangesAsync();

        // The restart is offered only after the save finishes; if SaveChangesAsync throws, no
        // restart is offered.
        if (CustomMessageBox.Show(AppSettingsResources.RestartServiceAfterSaveConfirmation, AppSettingsResources.ServiceRestartTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
        {
            var (success, message) = await WindowsServiceManager.RestartServiceAsync();
            CustomMessageBox.Show(message, success ? AppSettingsResources.ServiceRestartTitle : AppSettingsResources.ServiceStopError,
                MessageBoxButtons.OK, success ? MessageBoxIcon.Information : MessageBoxIcon.Error);
            await FncRefreshServiceStatusAsync();
        }
    }

    #endregion
}
