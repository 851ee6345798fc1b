/*
 * Implements SQL Server setup operations: checking a connection string in stages, listing and
 * probing databases through master, finding local instances in the registry, and passing restores
 * to DatabaseService. The blocking methods run on the thread pool through Task.Run. The list and
 * existence queries use async ADO.NET calls and let exceptions reach the caller.
 * TestConnectionAsync instead reports each failure through the returned status's Message and Error
 * and returns early. No state is kept between calls: every method opens and disposes its own
 * connections.
 */
using Microsoft.Data.SqlClient;
using Belvivex.App.Utilities.Data;
using Belvivex.App.Utilities.Logger;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Threading.Tasks;
using Belvivex.App.Services.ops;
using System;
using System.Linq;
using System.Threading;
using Belvivex.Core.Dtos;

namespace Belvivex.App.Services.sec
{
    public sealed class DatabaseOpsService : IDatabaseOpsService
    {
        public Task<ConnectionManager.ConnectionStatus> TestConnectionAsync(string connectionString, CancellationToken ct = default)
        {
            // The token passed to Task.Run only stops the work from starting. The synchronous Open
            // and ExecuteScalar calls inside do not observe it.
            return Task.Run(() =>
            {
                var status = new ConnectionManager.ConnectionStatus();

                try
                {
                    // An empty or null string returns at once with only Message set, leaving every
                    // flag false.
                    if (string.IsNullOrEmpty(connectionString))
                    {
                        status.Message = "Cadena de conexión no proporcionada";
                        return status;
                    }

                    // The builder throws on a malformed string, and that exception ends up in the
                    // outer catch as a critical error.
                    var builder = new SqlConnectionStringBuilder(connectionString);
                    status.ServerName = builder.DataSource;
                    status.DatabaseName = builder.InitialCatalog;

                    // Targeting master separates "server unreachable" from "database missing". The
                    // 5-second timeout caps how long an unreachable server blocks this check.
                    var masterBuilder = new SqlConnectionStringBuilder(connectionString)
                    {
                        InitialCatalog = "master",
                        ConnectTimeout = 5
                    };

                    try
                    {
                        using var testConn = new SqlConnection(masterBuilder.ConnectionString);
                        testConn.Open();
                        status.ServerExists = true;
                    }
                    catch (Exception ex)
                    {
                        status.Message = $"Servidor SQL Server no disponible: {ex.Message}";
                        status.Error = ex;
                        return status;
                    }

                    // A fresh master connection is opened here rather than reusing the one above,
                    // which was disposed at the end of its try block.
                    try
                    {
                        using var testConn = new SqlConnection(masterBuilder.ConnectionString);
                        testConn.Open();

                        using var cmd = testConn.CreateCommand();
                        cmd.CommandText = "SELECT COUNT(*) FROM sys.databases WHERE name = @dbName";
                        // Passing the name as a parameter keeps it out of the SQL text. An empty
                        // InitialCatalog simply counts zero matches.
                        cmd.Parameters.AddWithValue("@dbName", status.DatabaseName);

                        var result = Convert.ToInt32(cmd.ExecuteScalar());
                        status.DatabaseExists = result > 0;
                    }
                    catch (Exception ex)
                    {
                        status.Message = $"Error verificando base de datos: {ex.Message}";
                        status.Error = ex;
                        return status;
                    }

                    // Reaching this point means the server check succeeded, so the else branch is
                    // taken when DatabaseExists is false.
                    if (status.ServerExists && status.DatabaseExists)
                    {
                        try
                        {
                            // Opening with the original string, under its own catalog and timeout,
                            // checks that these credentials can actually use the target database
                            // and not just master.
                            using var testConn = new SqlConnection(connectionString);
                            testConn.Open();
                            status.IsConnected = true;
                            status.Message = "Conexión exitosa";
                        }
                        catch (Exception ex)
                        {
                            status.Message = $"Error en conexión: {ex.Message}";
                            status.Error = ex;
                        }
                    }
                    else
                    {
                        status.Message = status.DatabaseExists ?
                            "Base de datos no accesible" :
                            "La base de datos no existe en el servidor";
                    }

                    return status;
                }
                catch (Exception ex)
                {
                    status.Message = $"Error crítico: {ex.Message}";
                    status.Error = ex;
                    return status;
                }
            }, ct);
        }

        public async Task<List<string>> GetDatabaseListAsync(string server, string user, string pass, bool integratedSecurity, CancellationToken ct = default)
        {
            var list = new List<string>();
            // TrustServerCertificate is on, so a server with a self-signed certificate can still
            // be listed.
            var builder = new SqlConnectionStringBuilder
            {
                DataSource = server,
                IntegratedSecurity = integratedSecurity,
                TrustServerCertificate = true,
                ConnectTimeout = 15,
                InitialCatalog = "master"
            };

            // Credentials are applied only for SQL authentication; with integrated security the
            // user and pass arguments are ignored.
            if (!integratedSecurity) { builder.UserID = user; builder.Password = pass; }
            await using var conn = new SqlConnection(builder.ConnectionString);
            await conn.OpenAsync(ct);
            await using var cmd = conn.CreateCommand();
            // In SQL Server, ids 1 to 4 are master, tempdb, model and msdb, so only user databases
            // are returned, sorted by name.
            cmd.CommandText = "SELECT name FROM sys.databases WHERE database_id > 4 ORDER BY name";
            await using var reader = await cmd.ExecuteReaderAsync(ct);
            while (await reader.ReadAsync(ct)) list.Add(reader.GetString(0));
            return list;
        }

        public async Task<bool> DatabaseExistsAsync(string connectionString, string databaseName, CancellationToken ct = default)
        {
            // Forcing master lets the check run even when the connection string names a database
            // that does not exist yet.
            var builder = new SqlConnectionStringBuilder(connectionString) { InitialCatalog = "master" };
            await using var conn = new SqlConnection(builder.ConnectionString);
            await conn.OpenAsync(ct);
            await using var cmd = conn.CreateCommand();
            cmd.CommandText = "SELECT COUNT(*) FROM sys.databases WHERE name = @name";
            cmd.Parameters.AddWithValue("@name", databaseName);
            return Convert.ToInt32(await cmd.ExecuteScalarAsync(ct)) > 0;
        }

        public Task<List<string>> DiscoverSqlServersAsync()
        {
            return Task.Run(() =>
            {
                var servers = new List<string>();

                try
                {
                    using var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server");
                    if (key == null) return servers;

                    foreach (var instanceName in key.GetValueNames())
                    {
                        // The default instance name MSSQLSERVER maps to plain localhost, and other
                        // names become named instances. For example, values MSSQLSERVER and
                        // SQLEXPRESS give "localhost" and "localhost\SQLEXPRESS".
                        string serverInstance = (instanceName == "MSSQLSERVER" ? "localhost" : $"localhost\\{instanceName}");
                        if (!servers.Contains(serverInstance))
                            servers.Add(serverInstance);
                    }
                }
                catch (Exception ex)
                {
                    // A registry failure is logged and whatever entries were gathered before it
                    // are still returned.
                    AppLogger.LogError(ex);
                }

                return servers
                    .OrderBy(s => s)
                    .ToList();
            });
        }

        public Task<RestoreResult> RestoreDatabaseAsync(string backupPath, string masterConnStr, IProgress<string> progress, CancellationToken ct = default)
        {
            // The service is built from the current global connection string and the backup path
            // in the current settings, not from the arguments of this call.
            var manager = new DatabaseService(ConnectionManager.ConnectionString, AppSettingsHolder.CurrentSettings.DefaultBackupPath);
            return manager.RestoreDatabaseWithMasterAutoMoveAsync(backupPath, masterConnStr, progress);
        }
    }
}
