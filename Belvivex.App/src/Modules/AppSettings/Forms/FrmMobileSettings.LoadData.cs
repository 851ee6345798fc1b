/*
 * Fills the mobile settings form from the database and reports the Windows service state.
 * LoadFormDataAsync runs the loaders in turn: the server address and port, then the access-user
 * grid, then the session grid. Each loader opens and disposes its own context and reads with
 * AsNoTracking. The results only fill the controls and are not saved back.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.AppSettings.Utilities;
using Belvivex.App.Services.Core;
using Belvivex.App.Utilities.Extensions;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Modules.AppSettings.DTOs;

namespace Belvivex.App.Modules.AppSettings.Forms
{
    public partial class FrmMobileSettings : BaseForm
    {
        // ==================== LOAD METHODS ====================

        private async Task LoadServerConfigAsync()
        {
            await using var db = await _dbFactory.CreateDbContextAsync();
            var config = await db.MobileSettings.AsNoTracking().FirstOrDefaultAsync();
            // With no settings row, the address and port controls keep whatever values they
            // already hold.
            if (config != null)
            {
                txtBoxAPIAddress.Text = config.ApiAddress;
                // A NumericUpDown throws if the assigned value lies outside its Minimum and
                // Maximum.
                numPort.Value = config.Port;
            }
        }

        /// <summary>
        /// بارگذاری لیست کاربران با وضعیت HasAccess و MobileClientId (بهینه‌سازی: تنها یک Query)
        /// </summary>
        private async Task LoadAccessUsersAsync()
        {
            await using var db = await _dbFactory.CreateDbContextAsync();
            
            // 🔥 بهینه‌سازی: انتخاب تنها فیلدهای مورد نیاز
            var users = await db.AccessUser
                .AsNoTracking()
                .Select(u => new
                {
                    u.Id,
                    u.Username,
                    u.Name,
                    u.IsActive,
                    u.MobileClientId,
                    HasMobileAccess = u.MobileClientId != null
                })
                .ToListAsync();

            // HasMobileAccess is worked out inside the query. A user whose MobileClientId is null
            // shows false, and any non-null id shows true.
            dgvAccessUsers.DataSource = users;

            // Both grid loaders call this after binding their rows.
            await ApplyDataGridViewRightToLeftSettings();
        }

        /// <summary>
        /// بارگذاری نشست‌های فعال
        /// </summary>
        private async Task LoadActiveSessionsAsync()
        {
            await using var db = await _dbFactory.CreateDbContextAsync();
            
            // Sessions come newest first. A session with no linked user shows a fixed placeholder
            // name. Both dates are turned into text as "yyyy/MM/dd HH:mm" by ToPersianDateTime.
            var sessions = await db.MobileSessions
                .AsNoTracking()
                .Include(s => s.AccessUser)
                .OrderByDescending(s => s.CreatedDate)
                .Select(s => new
                {
                    s.Id,
                    Username = s.AccessUser != null ? s.AccessUser.Username : "ناشناس",
                    s.DeviceName,
                    s.IsActive,
                    CreatedDate = ((DateTime?)s.CreatedDate).ToPersianDateTime(false, "yyyy/MM/dd HH:mm"),
                    LastUsedDate = s.LastUsedDate.ToPersianDateTime(false, "yyyy/MM/dd HH:mm"),
                    s.CreatedIp
                })
                .ToListAsync();

            dgvActiveSessions.DataSource = sessions;

            await ApplyDataGridViewRightToLeftSettings();
        }

        private async Task LoadFormDataAsync()
        {
            // Each load is awaited before the next starts, so only one context is open at a time.
            await LoadServerConfigAsync();
            await LoadAccessUsersAsync();
            await LoadActiveSessionsAsync();

            // لود وضعیت سرویس با استفاده از کلاس کمکی
            var status = await WindowsServiceManager.GetServiceStatus();
            // The installed and running flags from the service query drive the status display.
            UpdateServiceStatusUI(status.Installed, status.Running);
        }
    }
}
