/*
 * Part of the main form that handles two menu actions: checking the license and opening the user
 * list. CheckLicenseAsync runs in order: a server reachability check, then reading an identifier
 * from the A.F service, then validating it. Depending on the result, it shows license notices or
 * opens the activation form. ShowUserListAsync locks the menu and shows a wait cursor, shows the
 * user list modally, and always restores the menu and cursor afterwards.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services.ops;
using Belvivex.App.Utilities.Helpers;
using Microsoft.Extensions.DependencyInjection;

namespace Belvivex.App;

/// <summary>
/// فرم اصلی برنامه (Main Form)
/// </summary>
public partial class FrmMain : BaseForm
{
    /// <summary>
    /// بررسی اعتبار لایسنس برنامه
    /// </summary>
    private async Task CheckLicenseAsync()
    {
        // Any exception from the steps below ends in the catch block, which shows one generic
        // error whatever step failed.
        try
        {
            // Step 1: Check server connection
            if (!await IsServerReachableAsync())
            {
                DialogHelper.ShowWarning(ela.jfo.BuK(), ela.jfo.Buk());
                // Returning here means no service is resolved and no validation request is made
                // while the server is unreachable.
                return;
            }

            // Step 2: Get MAC Address
            A.F licenseManager = ServiceProviderServiceExtensions.GetRequiredService<A.F>(Program.ServiceProvider);
            // This value is passed to A along with false. A null or empty value stops the check
            // with an error dialog before any validation.
            string macAddress = licenseManager.B();

            if (string.IsNullOrEmpty(macAddress))
            {
                DialogHelper.ShowError(ela.jfo.BuL(), ela.jfo.Fu());
                return;
            }

            // Step 3: Validate license via API
            LicenseValidationResult validationResult = await licenseManager.A(macAddress, false);

            // A valid license can produce two dialogs. With 5 days left, the expiry notice appears
            // and then the details box with a warning icon. With 20 days, the notice appears and
            // then details with an information icon. With 45 days, only the details appear, with
            // an information icon.
            if (validationResult.IsValid)
            {
                // ✅ License is valid!

                // Show license info if 30 days or less remaining
                if (validationResult.DaysRemaining <= 30)
                {
                    CustomMessageBox.Show(
                        $"{ela.jfo.Bul()}{ela.jfo.UG()}{validationResult.DaysRemaining}{ela.jfo.BuM()}{ela.jfo.UE()}{DateTimeHelper.ToPersianDate(validationResult.LicenseInfo?.ExpirationDate ?? DateTime.Now)}",
                        ela.jfo.Bum(),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }

                // Show license details
                int daysRemaining = validationResult.DaysRemaining;
                // When LicenseInfo is null, the expiry is estimated as now plus the remaining
                // days, so 12 days gives today + 12. The earlier notice instead falls back to
                // today's date.
                DateTime expirationDate = validationResult.LicenseInfo?.ExpirationDate ?? DateTime.Now.AddDays(daysRemaining);

                CustomMessageBox.Show(
                    $"{ela.jfo.BuN()}" +
                    $"{ela.jfo.Bun()}{validationResult.UserName ?? ela.jfo.eJ()}{ela.jfo.Ec()}" +
                    $"{ela.jfo.BuO()}{validationResult.CompanyName ?? ela.jfo.eJ()}{ela.jfo.Ec()}" +
                    $"{ela.jfo.UE()}{DateTimeHelper.ToPersianDate(expirationDate)}{ela.jfo.Ec()}" +
                    $"{ela.jfo.Buo()}{daysRemaining}{ela.jfo.BuP()}" +
                    $"{ela.jfo.Bup()}{validationResult.MaxMobileUsers}{ela.jfo.BuQ()}",
                    ela.jfo.Buq(),
                    MessageBoxButtons.OK,
                    daysRemaining <= 7 ? MessageBoxIcon.Warning : MessageBoxIcon.Information);
            }
            else
            {
                // ❌ License is invalid or expired!
                DialogHelper.ShowWarning($"{ela.jfo.BuR()}{validationResult.Message ?? ela.jfo.eJ()}{ela.jfo.Bur()}", ela.jfo.Fu());

                // Open license form to enter new license
                DialogResult result = await FormDialogHelper.ShowDialogAsync(ServiceProviderServiceExtensions.GetRequiredService<Belvivex.App.Forms.Login.LicenseActivationForm>(Program.ServiceProvider), this);

                // Any result other than OK shows nothing further, and the license is not validated
                // again here.
                if (result == DialogResult.OK)
                {
                    // License renewed successfully!
                    CustomMessageBox.Show(
                        ela.jfo.BuS(),
                        ela.jfo.mj(),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
            }
        }
        catch (Exception ex)
        {
            // Only the exception type name is logged, not its message.
            Utilities.Logger.AppLogger.LogSafe($"{ela.jfo.Bus()}{ex.GetType().Name}");
            DialogHelper.ShowError(ela.jfo.BuT(), ela.jfo.Fu());
        }
    }

    /// <summary>
    /// ✅ باز کردن فرم لیست کاربران
    /// </summary>
    private async Task ShowUserListAsync()
    {
        try
        {
            // Show loading indicator
            menuStrip1.Enabled = false;
            Cursor = Cursors.WaitCursor;

            // Create user list form
            Belvivex.App.Forms.sec.FrmUsersList userListForm = ServiceProviderServiceExtensions.GetRequiredService<Belvivex.App.Forms.sec.FrmUsersList>(Program.ServiceProvider);

            // Show as dialog (modal)
            using A.K formWrapper = new(userListForm, null, true);
            // Awaiting keeps the finally block from running until the dialog closes. The using
            // statement then disposes the wrapper.
            await formWrapper.ShowDialogAsync(this);
        }
        catch (Exception ex)
        {
            // Unlike the license check, the dialog below appends the exception message to the text
            // shown to the user.
            Utilities.Logger.AppLogger.LogSafe(ela.jfo.But() + ex.GetType().Name);
            CustomMessageBox.Show(
                ela.jfo.BuU() + ex.Message,
                ela.jfo.Fu(),
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }
        finally
        {
            // Runs on success and on failure, so menuStrip1 and the cursor are never left in the busy
            // state.
            menuStrip1.Enabled = true;
            Cursor = Cursors.Default;
        }
    }
}
