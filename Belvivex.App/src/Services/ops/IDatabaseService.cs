using Belvivex.App.Services.sec;
using Belvivex.App.Utilities.Data;
using Microsoft.Data.SqlClient;
using System.Collections.Concurrent;

namespace Belvivex.App.Services.ops
{
    /// <summary>
    /// سرویس مدیریت عملیات دیتابیس - بک‌آپ، بازیابی و جابجایی فایل‌ها
    /// </summary>
    public interface IDatabaseService
    {
        /// <summary>
        /// دریافت اطلاعات دیتابیس و سرور از connection string
        /// </summary>
        (string Database, string Server) GetDatabaseInfo();

        /// <summary>
        /// دریافت نام دیتابیس از connection string
        /// </summary>
        string GetDatabaseName();

        /// <summary>
        /// دریافت connection string به دیتابیس master
        /// </summary>
        string GetMasterConnectionString();

        /// <summary>
        /// بررسی دسترسی به مسیر دایرکتوری با سمت سرور SQL
        /// </summary>
        bool SqlServerDirectoryExists(SqlConnection conn, string directoryPath);

        /// <summary>
        /// بررسی می‌کند که آیا سرور SQL روی همین ماشین (لوکال) قرار دارد یا روی شبکه
        /// در صورت شبکه بودن، ریستور و بک‌آپ تنها پس از جابجایی فایل (تبدیلی) امکان‌پذیر است
        /// </summary>
        bool IsLocalServer();

        /// <summary>
        /// دریافت نام نمایشی مناسب سرور برای جایگزینی در مسیر فایل
        /// </summary>
        string GetServerDisplayName();

        /// <summary>
        /// شروع عملیات پشتیبان‌گیری از دیتابیس (BACKUP DATABASE)
        /// </summary>
        Task<BackupResult> BackupDatabaseAsync(
                string backupDirectory = null,
                IProgress<string> progress = null);

        /// <summary>
        /// انجام بازیابی فایل بک‌آپ با اتصال مستقیم به دیتابیس مبدأ (master اتصال 1)
        /// </summary>
        Task<RestoreResult> RestoreDatabaseAsync(
                string backupPath,
                IProgress<string> progress = null);

        /// <summary>
        /// انجام بازیابی دیتابیس با استفاده از اتصال درگیر با master و جابجایی فایل
        /// </summary>
        Task<RestoreResult> RestoreDatabaseWithMasterAutoMoveAsync(
            string backupPath,
            string masterConnectionString,
            IProgress<string> progress = null);

        /// <summary>
        /// بررسی مسیر بازیابی و اعتبارسنجی
        /// </summary>
        (bool IsValid, string Message) ValidateBackupPath(string path);
    }
}
