/*
 * Holds the outcome of a backup. Success records the path, database and server with a fixed
 * message, while Failure keeps only the exception.
 */
using System;

namespace Belvivex.App.Services.ops
{
    /// <summary>
    /// Result of a database backup operation
    /// </summary>
    public class BackupResult
    {
        /// <summary>
        /// The settable properties let callers change a result after either factory has built it.
        /// </summary>
        public bool IsSuccess { get; set; }
        public string BackupPath { get; set; }
        public string DatabaseName { get; set; }
        public string ServerName { get; set; }
        public string Message { get; set; }
        public Exception Error { get; set; }

        public static BackupResult Success(string backupPath, string databaseName, string serverName)
        {
            return new BackupResult
            {
                IsSuccess = true,
                BackupPath = backupPath,
                DatabaseName = databaseName,
                ServerName = serverName,
                Message = "Backup completed successfully"
            };
        }

        /// <summary>
        /// ex must be non-null, since its Message is read to build the text. On failure,
        /// BackupPath, DatabaseName and ServerName stay null.
        /// </summary>
        public static BackupResult Failure(Exception ex)
        {
            return new BackupResult
            {
                IsSuccess = false,
                Message = "Backup failed: " + ex.Message,
                Error = ex
            };
        }
    }
}
