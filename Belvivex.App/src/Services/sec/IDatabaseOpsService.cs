using Microsoft.Data.SqlClient;
using Belvivex.App.Services.ops;
using Belvivex.App.Utilities.Data;

namespace Belvivex.App.Services.sec
{
    /// <summary>
    /// سرویس مدیریت عملیات دیتابیس - تست اتصال، لیست دیتابیس‌ها و بک‌آپ/ریستور
    /// ConnectionManager بدون هیچ تغییر مستقیم استفاده می‌شود
    /// </summary>
    public interface IDatabaseOpsService
    {
        /// <summary>
        /// تست اتصال - از ConnectionManager.TestConnection استفاده می‌کند
        /// </summary>
        Task<ConnectionManager.ConnectionStatus> TestConnectionAsync(string connectionString, CancellationToken ct = default);

        /// <summary>
        /// لیست دیتابیس‌ها
        /// </summary>
        Task<List<string>> GetDatabaseListAsync(string server, string user, string pass, bool integratedSecurity, CancellationToken ct = default);

        /// <summary>
        /// بررسی وجود دیتابیس
        /// </summary>
        Task<bool> DatabaseExistsAsync(string connectionString, string databaseName, CancellationToken ct = default);

        /// <summary>
        /// جستجوی سرورهای SQL
        /// </summary>
        Task<List<string>> DiscoverSqlServersAsync();

        /// <summary>
        /// بازیابی دیتابیس - از DatabaseService استفاده می‌کند
        /// </summary>
        Task<RestoreResult> RestoreDatabaseAsync(
            string backupPath,
            string masterConnStr,
            IProgress<string>? progress,
            CancellationToken ct = default);
    }
}
