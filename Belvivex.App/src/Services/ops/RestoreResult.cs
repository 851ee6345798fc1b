/*
 * Holds the outcome of a restore. Success records the database name and backup path with a fixed
 * message, while Failure keeps only the exception.
 */
using System;

namespace Belvivex.App.Services.ops
{
    /// <summary>
    /// Result of a database restore operation
    /// </summary>
    public class RestoreResult
    {
        public bool IsSuccess { get; set; }
        public string DatabaseName { get; set; }
        public string BackupPath { get; set; }
        public string Message { get; set; }
        public Exception Error { get; set; }

        public static RestoreResult Success(string databaseName, string backupPath)
        {
            return new RestoreResult
            {
                IsSuccess = true,
                DatabaseName = databaseName,
                BackupPath = backupPath,
                Message = "Restore completed successfully"
            };
        }

        /// <summary>
        /// ex must be non-null because its Message is read. DatabaseName and BackupPath stay null
        /// on failure, so check IsSuccess before using them.
        /// </summary>
        public static RestoreResult Failure(Exception ex)
        {
            return new RestoreResult
            {
                IsSuccess = false,
                Message = "Restore failed: " + ex.Message,
                Error = ex
            };
        }
    }
}
