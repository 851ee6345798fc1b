/*
 * Runs backup, restore and path checks for the SQL Server database named in one connection string.
 * Backups run BACKUP DATABASE on the configured connection. They write into a server-side folder
 * that is first checked with xp_fileexist. Restores connect to master, read the backup's logical
 * file names, force the target into single-user mode and drop it. They then restore it with its
 * files moved to a folder found through a chain of fallbacks, and return it to multi-user. The
 * async operations run their blocking ADO.NET calls inside Task.Run, report steps through an
 * optional IProgress<string>, and hand back failures as BackupResult or RestoreResult values
 * instead of throwing.
 */
using System;
using System.Data;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Data.SqlClient;
using Microsoft.Win32;
using Belvivex.App.Utilities.Data;
using Belvivex.Core.Dtos;

namespace Belvivex.App.Services.ops
{
    public class DatabaseService : IDatabaseService
    {
        /// <summary>
        /// The only source of server and database: every method opens its own connection from it or
        /// derives the master string from it.
        /// </summary>
        private readonly string _connectionString;
        /// <summary>
        /// Used by BackupDatabaseAsync only when the caller passes no directory.
        /// </summary>
        private readonly string _defaultBackupPath;

        /// <summary>
        /// Both values are stored unchecked. A malformed connection string surfaces later, when a
        /// builder or connection parses it.
        /// </summary>
        public DatabaseService(string connectionString, string defaultBackupPath)
        {
            _connectionString = connectionString;
            _defaultBackupPath = defaultBackupPath;
        }

        /// <summary>
        /// Brackets the name and doubles each closing bracket, because database names cannot be
        /// passed as parameters in BACKUP, RESTORE, ALTER or DROP. Example: "a]b" becomes "[a]]b]";
        /// null becomes "[]".
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Reads Initial Catalog from the connection string without connecting. The restore path
        /// uses this name as the target, not the name stored in the backup.
        /// </summary>
        public string GetDatabaseName()
        {
            var builder = new SqlConnectionStringBuilder(_connectionString);
            return builder.InitialCatalog ?? string.Empty;
        }

        public (string Database, string Server) GetDatabaseInfo()
        {
            try
            {
                using var conn = new SqlConnection(_connectionString);
                conn.Open();

                // Keeps only the host part of Data Source. For example, "srv\SQLEXPRESS" gives
                // "srv".
                var serverName = conn.DataSource.Split('\\')[0];
                return (conn.Database, serverName);
            }
            catch (Exception ex)
            {
                // Any connect or parse failure is rethrown wrapped, with the original as
                // InnerException.
                throw new Exception("Could not get database information", ex);
            }
        }

        /// <summary>
        /// Same credentials and server, but catalog master. A database cannot be dropped or
        /// restored over while the session is using it.
        /// </summary>
        public string GetMasterConnectionString()
        {
            var builder = new SqlConnectionStringBuilder(_connectionString)
            {
                InitialCatalog = "master"
            };
            return builder.ConnectionString;
        }

        /// <summary>
        /// The conn must already be open. xp_fileexist checks the SQL Server machine's file system
        /// under the service account, not this process's.
        /// </summary>
        public bool SqlServerDirectoryExists(SqlConnection conn, string directoryPath)
        {
            using var cmd = new SqlCommand(
                "EXEC master.dbo.xp_fileexist @path",
                conn);
            cmd.Parameters.AddWithValue("@path", directoryPath);

            using var reader = cmd.ExecuteReader();
            if (reader.Read())
            {
                // Column 1 of xp_fileexist's row is the "is a directory" flag. An existing file,
                // rather than a folder, yields false.
                int isDir = Convert.ToInt32(reader.GetByte(1));
                return isDir == 1;
            }
            // No row returned also counts as not a directory.
            return false;
        }

        public bool IsLocalServer()
        {
            try
            {
                using var conn = new SqlConnection(_connectionString);
                conn.Open();

                using var cmd = new SqlCommand(
                    "SELECT @@SERVERNAME",
                    conn);

                var sqlServerName = cmd.ExecuteScalar()?.ToString();
                var machineName = Environment.MachineName;
                // Lower-cased and cut at the backslash, so "(localdb)\MSSQLLocalDB" and
                // ".\SQLEXPRESS" reduce to "(localdb)" and ".".
                var dataSource = conn.DataSource.ToLower().Split('\\')[0];

                if (dataSource == "(localdb)" ||
                    dataSource == "." ||
                    dataSource == "localhost" ||
                    dataSource == "127.0.0.1")
                    return true;

                // @@SERVERNAME includes the instance for named instances. In that case only the
                // second comparison, Data Source host against machine name, can match.
                return sqlServerName?.ToUpper() == machineName?.ToUpper() ||
                       dataSource.Split('\\')[0].ToUpper() == machineName?.ToUpper();
            }
            catch
            {
                return true;
            }
        }

        public string GetServerDisplayName()
        {
            try
            {
                using var conn = new SqlConnection(_connectionString);
                conn.Open();

                var dataSource = conn.DataSource;

                // Compares the full, unsplit Data Source. For example, "srv\SQLEXPRESS" skips this
                // branch and returns "SRV" below.
                if (dataSource == "(localdb)" ||
                    dataSource == "." ||
                    dataSource == "localhost")
                    return Environment.MachineName.ToUpper();

                return dataSource.Split('\\')[0].ToUpper();
            }
            catch
            {
                return "UNKNOWN";
            }
        }

        public async Task<BackupResult> BackupDatabaseAsync(string backupDirectory = null, IProgress<string> progress = null)
        {
            try
            {
                // An empty-string argument is not replaced by the default, because only null falls
                // through; the blank check below then rejects it.
                string dir = backupDirectory ?? _defaultBackupPath;
                if (string.IsNullOrWhiteSpace(dir))
                    return BackupResult.Failure(new Exception("Backup directory is not configured. Please set a default file location in Database Settings."));

                // Opens and closes one connection just to read the names. Any failure there is
                // caught below and returned as a failure.
                var dbInfo = GetDatabaseInfo();
                string databaseName = dbInfo.Database;
                string serverName = dbInfo.Server;
                // The name is the database name, an underscore, the local time as yyyyMMdd_HHmmss,
                // then ".bak". Two backups within the same second get the same name.
                string backupFileName = $"{databaseName}_{DateTime.Now:yyyyMMdd_HHmmss}.bak";
                // The combined path is resolved on the SQL Server machine, since the server writes
                // the file.
                string backupPath = Path.Combine(dir, backupFileName);

                await Task.Run(() =>
                {
                    using var conn = new SqlConnection(_connectionString);
                    conn.Open();

                    progress?.Report($"\U0001F4C2 Backup directory: {dir}...");

                    // Stops before BACKUP when the folder is missing or is a file, so the user
                    // gets a settings message instead of a server I/O error.
                    if (!SqlServerDirectoryExists(conn, dir))
                        throw new Exception("Backup directory does not exist on server. Please check the file path in Database Settings.");

                    progress?.Report($"\U0001F4BE Backing up database: {databaseName}...");

                    // FORMAT and INIT overwrite any existing media and backup sets in the target
                    // file. STATS output is not forwarded, because no InfoMessage handler is
                    // attached; progress is reported only at the steps shown.
                    using var cmd = new SqlCommand(
                        $"BACKUP DATABASE {QuoteIdentifier(databaseName)} TO DISK = @backupPath " +
                        "WITH FORMAT, INIT, NAME = @backupName, SKIP, NOREWIND, NOUNLOAD, STATS = 5",
                        conn);

                    cmd.Parameters.AddWithValue("@backupPath", backupPath);
                    cmd.Parameters.AddWithValue("@backupName", $"{databaseName} Full Backup {DateTime.Now:yyyy-MM-dd HH:mm:ss}");
                    cmd.ExecuteNonQuery();

                    progress?.Report($"\u2705 Database backup completed successfully: {backupPath}");
                });

                return BackupResult.Success(backupPath, databaseName, serverName);
            }
            catch (Exception ex)
            {
                return BackupResult.Failure(ex);
            }
        }

        /// <summary>
        /// Picks the folder that receives the restored .mdf and .ldf. It tries five sources in
        /// order, each swallowing its own failure. Directory.Exists checks this process's machine,
        /// so a server-reported path is accepted only when it is also visible here.
        /// </summary>
        private string GetRestoreDirectory(SqlConnection masterConn)
        {
            try
            {
                // Reads the instance's BackupDirectory value from its registry hive through the
                // server.
                using var cmd = new SqlCommand(
                    "DECLARE @data nvarchar(512), @log nvarchar(512) " +
                    "EXEC master.dbo.xp_instance_regread " +
                    "  N'HKEY_LOCAL_MACHINE', " +
                    "  N'Software\\Microsoft\\MSSQLServer\\MSSQLServer', " +
                    "  N'BackupDirectory', @data OUTPUT " +
                    "SELECT @data",
                    masterConn);

                var result = cmd.ExecuteScalar()?.ToString();
                if (!string.IsNullOrEmpty(result) && Directory.Exists(result))
                    return result;
            }
            catch { }

            try
            {
                // Walks the values under the local SQL Server key and treats each value's data as
                // an instance folder name. For example, data "MSSQL16.X" leads to that instance's
                // MSSQLServer key, and "Backup" is appended to its BackupDirectory.
                using var rootKey = Registry.LocalMachine.OpenSubKey(
                    @"SOFTWARE\Microsoft\Microsoft SQL Server");

                if (rootKey != null)
                {
                    foreach (var versionName in rootKey.GetValueNames())
                    {
                        var version = rootKey.GetValue(versionName)?.ToString();
                        if (string.IsNullOrEmpty(version)) continue;

                        var subKeyPath = @"SOFTWARE\Microsoft\Microsoft SQL Server\" + version + @"\MSSQLServer";
                        using var mssqlKey = Registry.LocalMachine.OpenSubKey(subKeyPath);
                        if (mssqlKey != null)
                        {
                            var backupDir = mssqlKey.GetValue("BackupDirectory")?.ToString();
                            if (!string.IsNullOrEmpty(backupDir))
                            {
                                var directory = Path.Combine(backupDir, "Backup");
                                if (Directory.Exists(directory))
                                    return directory;
                            }
                        }
                    }
                }
            }
            catch { }

            try
            {
                // Asks the server directly for its default backup path.
                using var cmd = new SqlCommand(
                    "SELECT CAST(SERVERPROPERTY('InstanceDefaultBackupPath') AS nvarchar(512))",
                    masterConn);

                var result = cmd.ExecuteScalar()?.ToString();
                if (!string.IsNullOrEmpty(result) && Directory.Exists(result))
                    return result;
            }
            catch { }

            // The last three candidates are created rather than checked. The first that can be
            // created wins.
            var managerDir = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "Belvivex", "Backup");

            try
            {
                Directory.CreateDirectory(managerDir);
                return managerDir;
            }
            catch { }

            var appDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Backup");
            try
            {
                Directory.CreateDirectory(appDir);
                return appDir;
            }
            catch { }

            // This final step has no catch. If it fails, the exception reaches the restore's catch
            // and becomes a RestoreResult failure.
            var desktopDir = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
                "Belvivex_Backup");
            Directory.CreateDirectory(desktopDir);
            return desktopDir;
        }

        /// <summary>
        /// Runs on the given open master connection. It is called before anything is dropped, so an
        /// unreadable or wrong backup aborts with the existing database intact.
        /// </summary>
        private (string dataFile, string logFile) GetBackupFileList(SqlConnection conn, string restoreFilePath)
        {
            string dataFile = "";
            string logFile = "";

            using var cmd = new SqlCommand(
                "RESTORE FILELISTONLY FROM DISK = @backupPath",
                conn);

            cmd.Parameters.AddWithValue("@backupPath", restoreFilePath);
            cmd.CommandTimeout = 120;

            using var reader = cmd.ExecuteReader();
            // One row per file in the backup. If several rows share a type, the last row of each
            // type wins.
            while (reader.Read())
            {
                var fileName = reader["LogicalName"]?.ToString();
                var fileType = reader["Type"]?.ToString();

                if (fileType == "D")
                    dataFile = fileName ?? string.Empty;
                else if (fileType == "L")
                    logFile = fileName ?? string.Empty;
            }

            // A backup lacking either a data or a log file is rejected here.
            if (string.IsNullOrEmpty(dataFile) || string.IsNullOrEmpty(logFile))
                throw new Exception("Invalid backup file or incompatible database");

            return (dataFile, logFile);
        }

        public async Task<RestoreResult> RestoreDatabaseAsync(string backupPath, IProgress<string> progress = null)
        {
            try
            {
                // The local-server check lets the client-side File.Exists below and the local
                // folder probes in GetRestoreDirectory describe the server's own disk.
                if (!IsLocalServer())
                    throw new Exception("This operation can only be performed on the local database server");

                if (!File.Exists(backupPath))
                    throw new Exception("Backup file not found");

                // Restores into the configured database through master. Exceptions from the checks
                // above also end as a failure result.
                return await RestoreDatabaseWithMasterAutoMoveAsync(backupPath, GetMasterConnectionString(), progress);
            }
            catch (Exception ex)
            {
                return RestoreResult.Failure(ex);
            }
        }

        public async Task<RestoreResult> RestoreDatabaseWithMasterAutoMoveAsync(
            string backupPath,
            string masterConnectionString,
            IProgress<string> progress = null)
        {
            try
            {
                if (!File.Exists(backupPath))
                    throw new Exception("Backup file not found");

                // The target is the configured catalog, so a backup of any database is restored
                // under this name.
                var databaseName = GetDatabaseName();

                await Task.Run(() =>
                {
                    using var masterConn = new SqlConnection(masterConnectionString);
                    masterConn.Open();

                    var (dataFileName, logFileName) = GetBackupFileList(masterConn, backupPath);

                    progress?.Report($"\U0001F6D1 Closing active connections on '{databaseName}'...");

                    // ROLLBACK IMMEDIATE ends other sessions and rolls back their open
                    // transactions. The DB_ID guard makes a missing database a no-op.
                    using (var killCmd = new SqlCommand(
                        "IF DB_ID(@databaseName) IS NOT NULL\n" +
                        $"    ALTER DATABASE {QuoteIdentifier(databaseName)} SET SINGLE_USER WITH ROLLBACK IMMEDIATE;",
                        masterConn))
                    {
                        killCmd.Parameters.AddWithValue("@databaseName", databaseName);
                        killCmd.CommandTimeout = 60;
                        killCmd.ExecuteNonQuery();
                    }

                    progress?.Report($"\U0001F5D1 Dropping existing database '{databaseName}'...");

                    // The drop repeats SINGLE_USER in the same batch. Once this runs, a failed
                    // restore leaves no database under this name.
                    using (var dropCmd = new SqlCommand(
                        "IF DB_ID(@databaseName) IS NOT NULL\n" +
                        "BEGIN\n" +
                        $"    ALTER DATABASE {QuoteIdentifier(databaseName)} SET SINGLE_USER WITH ROLLBACK IMMEDIATE;\n" +
                        $"    DROP DATABASE {QuoteIdentifier(databaseName)};\n" +
                        "END",
                        masterConn))
                    {
                        dropCmd.Parameters.AddWithValue("@databaseName", databaseName);
                        dropCmd.CommandTimeout = 120;
                        dropCmd.ExecuteNonQuery();
                    }

                    progress?.Report($"\U0001F4C2 Detecting restore target folder for '{databaseName}'...");

                    string restoreDirectory = GetRestoreDirectory(masterConn);

                    progress?.Report($"\U0001F4C1 Restore target: {restoreDirectory}");

                    progress?.Report($"\U0001F4CB Backup file: Data={dataFileName}, Log={logFileName}");

                    // Physical files are named after the target database. For example, "Shop" in
                    // "D:\Data" gives "D:\Data\Shop.mdf" and "D:\Data\Shop.ldf".
                    string newMdfPath = Path.Combine(restoreDirectory, $"{databaseName}.mdf");
                    string newLdfPath = Path.Combine(restoreDirectory, $"{databaseName}.ldf");

                    progress?.Report($"\U0001F4BE Restoring database from {Path.GetFileName(backupPath)}...");

                    // REPLACE allows the restore over any existing database. MOVE relocates the
                    // two logical files found by GetBackupFileList to the new paths.
                    using (var restoreCmd = new SqlCommand(
                        $"RESTORE DATABASE {QuoteIdentifier(databaseName)}\n" +
                        $"FROM DISK = @backupPath\n" +
                        $"WITH REPLACE,\n" +
                        $"MOVE @mdfLogical TO @mdfPath,\n" +
                        $"MOVE @ldfLogical TO @ldfPath;",
                        masterConn))
                    {
                        restoreCmd.Parameters.AddWithValue("@backupPath", backupPath);
                        restoreCmd.Parameters.AddWithValue("@mdfLogical", dataFileName);
                        restoreCmd.Parameters.AddWithValue("@mdfPath", newMdfPath);
                        restoreCmd.Parameters.AddWithValue("@ldfLogical", logFileName);
                        restoreCmd.Parameters.AddWithValue("@ldfPath", newLdfPath);
                        // Ten minutes, versus two for the drop and one for the user-mode changes.
                        restoreCmd.CommandTimeout = 600;
                        restoreCmd.ExecuteNonQuery();
                    }

                    progress?.Report("\U0001F504 Switching database to MULTI_USER...");

                    // Restores the database to normal access, whatever user-access setting came
                    // with the backup.
                    using (var multiCmd = new SqlCommand(
                        "IF DB_ID(@databaseName) IS NOT NULL\n" +
                        $"    ALTER DATABASE {QuoteIdentifier(databaseName)} SET MULTI_USER;",
                        masterConn))
                    {
                        multiCmd.Parameters.AddWithValue("@databaseName", databaseName);
                        multiCmd.CommandTimeout = 60;
                        multiCmd.ExecuteNonQuery();
                    }

                    progress?.Report("\u2705 Database restored successfully from backup");
                });

                return RestoreResult.Success(databaseName, backupPath);
            }
            catch (Exception ex)
            {
                return RestoreResult.Failure(ex);
            }
        }

        /// <summary>
        /// A blank path is rejected without connecting. Otherwise the check is server-side, as in
        /// SqlServerDirectoryExists, and any connection or query error becomes the message.
        /// </summary>
        public (bool IsValid, string Message) ValidateBackupPath(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                return (false, "Path is empty");

            try
            {
                using var conn = new SqlConnection(_connectionString);
                conn.Open();

                if (!SqlServerDirectoryExists(conn, path))
                    return (false, "\u26A0 SQL Server cannot access this path");

                return (true, "\u2705 SQL Server can access this path");
            }
            catch (Exception ex)
            {
                return (false, "Validation error: " + ex.Message);
            }
        }
    }
}
