using System;
using Belvivex.Core.Constants;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Utilities;
using Microsoft.Data.SqlClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Belvivex.App.Utilities.Data;

/// <summary>
/// Manages connection strings stored in ConnectionStrings.json file
/// Supports multiple backup connections with automatic testing in background
/// </summary>
public static class ConnectionManager
{
    /// <summary>
    /// List order is priority order, and index 0 is the default. Values are held decrypted and are
    /// encrypted again only when written. Names are compared with ordinal equality.
    /// </summary>
    private static List<KeyValuePair<string, string>> _connectionStrings = new();
    private static string? _currentConnectionName;
    private static readonly string _jsonPath;
    private static readonly object _lockObject = new();
    /// <summary>
    /// Holds the test result per connection name. A missing entry means the connection has not been
    /// tested since the cache was last cleared.
    /// </summary>
    private static readonly ConcurrentDictionary<string, bool> _connectionStatus = new();
    /// <summary>
    /// The volatile flags are read from other threads without a lock.
    /// </summary>
    private static volatile bool _isInitialized = false;
    private static string? _isInitializingConnection = null;
    private static volatile bool _isInitializing = false;
    /// <summary>
    /// Replaced only while holding _initLockObject.
    /// </summary>
    private static Task? _initTask = null;
    private static readonly object _initLockObject = new();
    private static int _initToken = 0;
    private const int InitTimeoutSeconds = 25; // Overall timeout for automatic initialization
    private const int MaxConnectionTimeoutSeconds = 8; // Max time to test single connection (timeout)
    
    // Events
    public static event EventHandler<ConnectionTestProgressEventArgs>? ConnectionTestProgress;
    public static event EventHandler<ConnectionReadyEventArgs>? ConnectionReady;

    /// <summary>
    /// This runs once, on first use of the type. If no file is found or the file cannot be loaded,
    /// the exception surfaces as TypeInitializationException on this and every later access to
    /// ConnectionManager.
    /// </summary>
    static ConnectionManager()
    {
        _jsonPath = FindConnectionStringsFile();
        LoadConnectionStrings();
    }

    /// <summary>
    /// Gets the current connection string (from InitialConnection after automatic testing)
    /// </summary>
    public static string ConnectionString
    {
        get
        {
            lock (_lockObject)
            {
                if (_connectionStrings.Count == 0)
                    throw new InvalidOperationException("No connections defined in ConnectionStrings.json");

                // If automatic initialization hasn't completed yet, return the first connection
                // This ensures applications can start even if initialization is still running
                if (!_isInitialized)
                {
                    var firstConnection = _connectionStrings.FirstOrDefault();
                    if (string.IsNullOrWhiteSpace(firstConnection.Value))
                        throw new InvalidOperationException($"Connection '{firstConnection.Key}' has empty connection string");
                    
                    // Validate and return first connection immediately (fallback for quick start)
                    ValidateConnectionString(firstConnection.Value, firstConnection.Key);
                    return firstConnection.Value;
                }

                // Return current connection (InitialConnection after initialization)
                if (string.IsNullOrEmpty(_currentConnectionName))
                {
                    // Fallback: use first connection if _currentConnectionName is not set
                    _currentConnectionName = _connectionStrings.FirstOrDefault().Key;
                }
                
                // This is reached after a run that found no connection, when the fallback above
                // picks the first entry. The list is known to be non-empty here, so this throws
                // only when that first entry's name is empty.
                if (string.IsNullOrEmpty(_currentConnectionName))
                    throw new InvalidOperationException("No connections defined in ConnectionStrings.json");

                var currentConnection = _connectionStrings.First(x => x.Key == _currentConnectionName).Value;
                if (string.IsNullOrWhiteSpace(currentConnection))
                    throw new InvalidOperationException($"Connection '{_currentConnectionName}' has empty connection string");

                // Validate before returning
                ValidateConnectionString(currentConnection, _currentConnectionName);
                return currentConnection;
            }
        }
    }

    /// <summary>
    /// Gets the name of the current connection (from InitialConnection)
    /// </summary>
    public static string CurrentConnectionName => _currentConnectionName ?? "Unknown";

    /// <summary>
    /// Gets the number of configured connections
    /// </summary>
    public static int ConnectionCount => _connectionStrings.Count;
    
    /// <summary>
    /// Checks if connection manager is currently initializing (testing connections)
    /// </summary>
    public static bool IsInitializing => _isInitializing;
    
    /// <summary>
    /// Checks if connection manager has completed initialization and is ready to use
    /// </summary>
    public static bool IsReady => _isInitialized;
    
    /// <summary>
    /// Checks if a specific connection has been validated as active
    /// </summary>
    /// <param name="name">Connection name</param>
    /// <returns>True if connection is valid and active, false otherwise</returns>
    public static bool IsConnectionValid(string name)
    {
        // Returns false both for a failed test and for a connection that has not been tested yet.
        return _connectionStatus.TryGetValue(name, out bool isValid) && isValid;
    }
    
    /// <summary>
    /// Gets all connections with their status (name, value, and validation status)
    /// </summary>
    /// <returns>List of connection items with status information</returns>
    public static List<ConnectionItem> GetAllConnectionItems()
    {
        lock (_lockObject)
        {
            // Each item is a snapshot with the plaintext value. Later changes to the list do not
            // update it.
            return _connectionStrings.Select(kvp => new ConnectionItem
            {
                Name = kvp.Key,
                ConnectionString = kvp.Value ?? string.Empty,
                IsActive = _connectionStatus.TryGetValue(kvp.Key, out bool isValid) && isValid,
                IsDefault = kvp.Key == _connectionStrings.FirstOrDefault().Key, // First one is default
                IsCurrent = kvp.Key == _currentConnectionName
            }).ToList();
        }
    }

    /// <summary>
    /// Gets a specific connection string by name
    /// </summary>
    /// <param name="name">Connection name (e.g., DefaultConnection, BackupConnection1)</param>
    /// <returns>Full connection string value</returns>
    /// <exception cref="ArgumentException">If connection name not found</exception>
    public static string GetConnectionString(string name)
    {
        lock (_lockObject)
        {
            var connection = _connectionStrings.FirstOrDefault(x => x.Key == name);
            // A default KeyValuePair has a null Key, which is how "not found" is detected.
            if (connection.Key == null)
                throw new ArgumentException($"Connection '{name}' not found in ConnectionStrings.json");

            // The value returned is the decrypted in-memory one, and it can be empty.
            return connection.Value;
        }
    }

    /// <summary>
    /// Checks if a connection is the default (first connection in list)
    /// </summary>
    /// <param name="name">Connection name to check</param>
    /// <returns>True if this is the default connection</returns>
    public static bool IsDefaultConnection(string name)
    {
        lock (_lockObject)
        {
            var defaultConnection = _connectionStrings.FirstOrDefault();
            // With an empty list the default key is null, so no non-null name matches.
            return defaultConnection.Key == name;
        }
    }

    /// <summary>
    /// Saves or updates a connection string
    /// </summary>
    /// <param name="name">Connection name</param>
    /// <param name="value">Connection string value</param>
    public static void SaveConnectionString(string name, string value)
    {
        lock (_lockObject)
        {
            // Validate before saving
            if (!string.IsNullOrWhiteSpace(value))
            {
                ValidateConnectionString(value, name);
            }
            
            // An existing name keeps its position. A new name is appended last, which gives it the
            // lowest priority. Empty or whitespace values are stored without validation and later
            // fail every test.
            var existingIndex = _connectionStrings.FindIndex(x => x.Key == name);
            if (existingIndex >= 0)
            {
                _connectionStrings[existingIndex] = new KeyValuePair<string, string>(name, value);
            }
            else
            {
                _connectionStrings.Add(new KeyValuePair<string, string>(name, value));
            }
            
            // Clear all cached statuses as the list was modified
            _connectionStatus.Clear();
            
            // Trigger re-initialization
            _initToken++;
            
            // If writing the file throws, the exception leaves this method after the in-memory
            // list has changed, before the reset below, and before the restart.
            SaveConnectionStrings();
            
            // Reset initialization state
            _isInitialized = false;
            _isInitializingConnection = null;
        }
        
        // Restart initialization in background
        StartInitialization(forceRestart: true);
    }
    
    /// <summary>
    /// Deletes a connection (only if more than one connection exists)
    /// If deleting current connection, switches to first connection
    /// </summary>
    /// <param name="name">Connection name to delete</param>
    /// <exception cref="InvalidOperationException">If only one connection exists</exception>
    public static void DeleteConnection(string name)
    {
        lock (_lockObject)
        {
            if (_connectionStrings.Count <= 1)
                throw new InvalidOperationException("Cannot delete the only connection. At least one connection must exist.");
            
            // Don't allow deleting the default connection (first one)
            if (IsDefaultConnection(name))
            {
                throw new InvalidOperationException("Cannot delete the default connection (first in list). Move it down first or delete it after moving another connection to first position.");
            }
            
            var existingIndex = _connectionStrings.FindIndex(x => x.Key == name);
            // For an unknown name nothing is removed or saved, but the state is still reset and a
            // run is started.
            if (existingIndex >= 0)
            {
                _connectionStrings.RemoveAt(existingIndex);
                
                // Clear status
                _connectionStatus.TryRemove(name, out _);
                
                // Trigger re-initialization
                _initToken++;
                
                SaveConnectionStrings();
            }
            
            // Reset initialization state
            _isInitialized = false;
            _isInitializingConnection = null;
        }
        
        // Restart initialization in background
        StartInitialization(forceRestart: true);
    }
    
    /// <summary>
    /// Moves a connection up in the list (makes it higher priority)
    /// </summary>
    /// <param name="name">Connection name to move</param>
    public static void MoveUp(string name)
    {
        lock (_lockObject)
        {
            var index = _connectionStrings.FindIndex(x => x.Key == name);
            // An index of -1 (name not found) or 0 leaves the list unchanged and starts no run.
            // Moving an entry to index 0 makes it the default and the first one tested.
            if (index <= 0) // Can't move first item up
                return;

            var temp = _connectionStrings[index];
            _connectionStrings[index] = _connectionStrings[index - 1];
            _connectionStrings[index - 1] = temp;
            
            // Trigger re-initialization
            _initToken++;
            
            // Reset initialization state
            _isInitialized = false;
            _isInitializingConnection = null;
            
            SaveConnectionStrings();
        }
        
        // Restart initialization in background
        StartInitialization(forceRestart: true);
    }
    
    /// <summary>
    /// Moves a connection down in the list (makes it lower priority)
    /// </summary>
    /// <param name="name">Connection name to move</param>
    public static void MoveDown(string name)
    {
        lock (_lockObject)
        {
            var index = _connectionStrings.FindIndex(x => x.Key == name);
            // An index of -1 (name not found) or the last index leaves the list unchanged and
            // starts no run.
            if (index < 0 || index >= _connectionStrings.Count - 1) // Can't move last item down
                return;

            var temp = _connectionStrings[index];
            _connectionStrings[index] = _connectionStrings[index + 1];
            _connectionStrings[index + 1] = temp;
            
            // Trigger re-initialization
            _initToken++;
            
            // Reset initialization state
            _isInitialized = false;
            _isInitializingConnection = null;
            
            SaveConnectionStrings();
        }
        
        // Restart initialization in background
        StartInitialization(forceRestart: true);
    }
    
    /// <summary>
    /// Manually triggers connection status check for all connections
    /// </summary>
    public static void CheckAllConnections()
    {
        _connectionStatus.Clear();
        
        // Start initialization in background unless already initialized
        StartInitialization(forceRestart: false);
    }

    /// <summary>
    /// Starts connection initialization in the background; with forceRestart a running
    /// initialization is awaited and then run again
    /// </summary>
    private static void StartInitialization(bool forceRestart)
    {
        lock (_initLockObject)
        {
            var runningTask = _initTask;
            // While a run is active, an unforced call does nothing.
            if (runningTask != null && !runningTask.IsCompleted)
            {
                if (!forceRestart)
                    return;

                var previousTask = _initTask;
                // A forced restart while a run is active chains a new task onto the old one
                // instead of starting a second run. The old task's exceptions are swallowed, so
                // the new run always starts, and runs never overlap through _initTask.
                _initTask = Task.Run(async () =>
                {
                    try
                    {
                        await previousTask.ConfigureAwait(false);
                    }
                    catch
                    {
                    }

                    await RunInitializationAsync().ConfigureAwait(false);
                });
                return;
            }

            // With no run active, an unforced call starts one only if no run has completed yet.
            // Completion counts whether or not a connection was found.
            if (!forceRestart && _isInitialized)
                return;
            
            _initTask = Task.Run(RunInitializationAsync);
        }
    }

    /// <summary>
    /// Validates connection string is not empty and not default
    /// </summary>
    private static void ValidateConnectionString(string connectionString, string connectionName)
    {
        // An empty value, a value still carrying the "ENC:" prefix, and a value without both
        // Server and Database are all rejected. Every rejection is an InvalidOperationException.
        if (string.IsNullOrWhiteSpace(connectionString))
        {
            throw new InvalidOperationException($"Connection '{connectionName}' has empty connection string. Please configure a valid connection string in ConnectionStrings.json");
        }

        if (connectionString.StartsWith("ENC:", StringComparison.OrdinalIgnoreCase))
        {
            throw new InvalidOperationException($"Connection '{connectionName}' is still using the default encrypted connection string. Please configure your own connection string in ConnectionStrings.json");
        }
        
        // Validate connection string format
        try
        {
            var builder = new SqlConnectionStringBuilder(connectionString);
            if (string.IsNullOrWhiteSpace(builder.DataSource) || string.IsNullOrWhiteSpace(builder.InitialCatalog))
            {
                throw new InvalidOperationException($"Connection '{connectionName}' has invalid connection string format (missing Server or Database)");
            }
        }
        catch (InvalidOperationException)
        {
            // These exceptions are rethrown unchanged so the messages above are not wrapped a
            // second time. Other parse errors, such as an unknown keyword, are wrapped below.
            throw;
        }
        catch (Exception ex)
        {
            throw new InvalidOperationException($"Connection '{connectionName}' has invalid connection string format: {ex.Message}", ex);
        }
    }

    /// <summary>
    /// Tests the connections in order (first connection first) and selects the first one that works
    /// </summary>
    private static async Task RunInitializationAsync()
    {
        // This returns without testing anything if a run is already active. Overlapping runs are
        // kept apart by the chaining in StartInitialization, not by this flag.
        if (_isInitializing)
            return;

        _isInitializing = true;
        try
        {
            try
            {
                List<KeyValuePair<string, string>> connections;
                lock (_lockObject)
                {
                    // The run works on a copy, so edits to the list during the run do not change
                    // what is iterated. Such edits start a chained rerun instead.
                    connections = _connectionStrings.ToList();
                }

                var total = connections.Count;
                if (total == 0)
                {
                    ClearInitializationState("No connections defined in ConnectionStrings.json");
                    return;
                }

                var initialConnection = connections[0];
                var failedConnections = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                var current = 0;
                var startTime = DateTime.UtcNow;

                // The first entry is tested on its own with a different progress text. Its failure
                // is recorded so the loop below skips it.
                if (!string.IsNullOrEmpty(initialConnection.Key))
                {
                    current++;
                    RaiseConnectionTestProgress(new ConnectionTestProgressEventArgs
                    {
                        CurrentConnection = initialConnection.Key,
                        Progress = current * 100 / total,
                        Total = total,
                        Current = current,
                        Status = "Testing initial connection..."
                    });

                    if (await TestSingleConnectionAsync(initialConnection.Key).ConfigureAwait(false))
                    {
                        SetCurrentConnection(initialConnection.Key);
                        return;
                    }

                    failedConnections.Add(initialConnection.Key);
                }

                foreach (var connection in connections)
                {
                    // The initial connection was already tested and counted. Skipping it keeps
                    // current running from 1 to total. For example, with total = 3 and the first
                    // one failing, progress goes 33, 66, 100.
                    if (failedConnections.Contains(connection.Key))
                        continue;

                    // The elapsed time is checked only before a test starts, and one test can last
                    // up to MaxConnectionTimeoutSeconds + 1 = 9 s. For example, tests starting at
                    // 0, 9 and 18 s are allowed, and the check at 27 s stops the run. A run can
                    // therefore exceed InitTimeoutSeconds by one test.
                    if ((DateTime.UtcNow - startTime).TotalSeconds > InitTimeoutSeconds)
                    {
                        AppLogger.LogSafe($"ConnectionManager: Initialization timed out after {InitTimeoutSeconds} seconds");
                        break;
                    }

                    current++;
                    RaiseConnectionTestProgress(new ConnectionTestProgressEventArgs
                    {
                        CurrentConnection = connection.Key,
                        Progress = current * 100 / total,
                        Total = total,
                        Current = current,
                        Status = $"Testing connection {current} of {total}..."
                    });

                    if (await TestSingleConnectionAsync(connection.Key).ConfigureAwait(false))
                    {
                        SetCurrentConnection(connection.Key);
                        return;
                    }

                    failedConnections.Add(connection.Key);
                }

                ClearInitializationState("No available connection found");
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "ConnectionManager: Error during connection initialization");
                ClearInitializationState("Connection initialization failed: " + ex.Message);
            }
        }
        finally
        {
            // This runs on every exit, including the early returns after a success, so a later
            // call can start a new run.
            _isInitializing = false;
        }
    }

    /// <summary>
    /// Marks initialization as finished without a usable connection and notifies listeners
    /// </summary>
    private static void ClearInitializationState(string error)
    {
        // Failure also sets _isInitialized to true, so IsReady means the run finished, not that a
        // connection works. Listeners must check ConnectionReadyEventArgs.Success.
        // _currentConnectionName is null afterwards, so the ConnectionString getter falls back to
        // the first entry.
        _isInitializingConnection = null;
        _currentConnectionName = null;
        _isInitialized = true;
        AppLogger.LogError(new InvalidOperationException(error), $"ConnectionManager: {error}");
        try
        {
            ConnectionReady?.Invoke(null, new ConnectionReadyEventArgs
            {
                Success = false,
                Message = error
            });
        }
        catch (Exception invokeEx)
        {
            AppLogger.LogError(invokeEx, "ConnectionManager: Error invoking ConnectionReady event");
        }
    }
    
    /// <summary>
    /// Raises ConnectionTestProgress event with progress information
    /// </summary>
    private static void RaiseConnectionTestProgress(ConnectionTestProgressEventArgs args)
    {
        try
        {
            // This is raised on a thread-pool thread, because the run is started with Task.Run and
            // awaits with ConfigureAwait(false). Windows Forms handlers must marshal to the UI
            // thread. A handler exception is logged and does not stop the run.
            ConnectionTestProgress?.Invoke(null, args);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, "ConnectionManager: Error invoking ConnectionTestProgress event");
        }
    }

    /// <summary>
    /// Tests a single connection with timeout and cancellation support
    /// </summary>
    private static async Task<bool> TestSingleConnectionAsync(string connectionName, CancellationToken cancellationToken = default)
    {
        if (string.IsNullOrEmpty(connectionName))
            return false;

        // Every outcome below is cached by name, failures included. A name that has been tested is
        // not reconnected until its entry is cleared. SaveConnectionString and CheckAllConnections
        // clear the whole cache, DeleteConnection removes one name, and MoveUp and MoveDown keep
        // cached results.
        if (_connectionStatus.TryGetValue(connectionName, out bool cached))
            return cached;

        try
        {
            // Get connection string
            string connectionString;
            try
            {
                connectionString = GetConnectionString(connectionName);
                if (string.IsNullOrWhiteSpace(connectionString))
                {
                    _connectionStatus[connectionName] = false;
                    return false;
                }

                // Decrypt only if it starts with "ENC:"
                if (connectionString.StartsWith("ENC:", StringComparison.OrdinalIgnoreCase))
                {
                    connectionString = EncryptionHelper.Decrypt(connectionString.Substring(10));
                }
            }
            catch
            {
                _connectionStatus[connectionName] = false;
                return false;
            }

            // Validate decrypted connection string
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                _connectionStatus[connectionName] = false;
                return false;
            }

            // Validate format
            try
            {
                ValidateConnectionString(connectionString, connectionName);
            }
            catch
            {
                _connectionStatus[connectionName] = false;
                return false;
            }

            // Modify connection string with timeout and cancellation support
            string modifiedConnString;
            try
            {
                var builder = new SqlConnectionStringBuilder(connectionString);
                // Ensure timeout is set and cancellation will be respected
                builder.ConnectTimeout = MaxConnectionTimeoutSeconds;
                // Without pooling, each test opens a new physical connection, so a success cannot
                // come from an already pooled one.
                builder.Pooling = false; // Disable pooling for faster timeout
                builder.Encrypt = false;
                modifiedConnString = builder.ConnectionString;
            }
            catch
            {
                _connectionStatus[connectionName] = false;
                return false;
            }

            // Test connection with cancellation support
            try
            {
                // The connection is disposed even on success. The test keeps no connection open.
                using var connection = new SqlConnection(modifiedConnString);
                
                // Create a linked cancellation token that will cancel after timeout
                using var timeoutCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
                // The token fires one second after the driver's own ConnectTimeout. The driver's
                // timeout normally ends the attempt first, and the token only backs it up.
                // Cancellation throws and is caught below as a failure.
                timeoutCts.CancelAfter(TimeSpan.FromSeconds(MaxConnectionTimeoutSeconds + 1));
                
                await connection.OpenAsync(timeoutCts.Token).ConfigureAwait(false);
                _connectionStatus[connectionName] = true;
                return true;
            }
            catch
            {
                _connectionStatus[connectionName] = false;
                return false;
            }
        }
        catch
        {
            _connectionStatus[connectionName] = false;
            return false;
        }
    }

    /// <summary>
    /// Sets the current connection, marks initialization as complete, writes the Mobile configuration
    /// in the background and raises ConnectionReady
    /// </summary>
    private static void SetCurrentConnection(string connectionName)
    {
        string? connectionString;
        // The current name and the ready flag are set before ConnectionReady is raised. Handlers
        // that read ConnectionString therefore already get the chosen connection.
        lock (_lockObject)
        {
            // Update current connection and connection string
            _isInitializingConnection = connectionName;
            _currentConnectionName = connectionName;
            _isInitialized = true;
            // GetConnectionString takes _lockObject again, which is allowed because Monitor locks
            // are reentrant. If the name was removed since the snapshot, this throws and the run's
            // catch reports failure.
            connectionString = GetConnectionString(connectionName);
        }

        // Save configuration for the Mobile service (fire and forget)
        _ = Task.Run(() =>
        {
            try
            {
                // The in-memory value is decrypted. It is encrypted again with the "ENC:" prefix
                // before being written to the file.
                SaveToMobileAsync(connectionString);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "Error saving Mobile configuration after connection ready");
            }
        });

        try
        {
            ConnectionReady?.Invoke(null, new ConnectionReadyEventArgs
            {
                Success = true,
                ConnectionName = connectionName,
                Message = $"Connection '{connectionName}' is ready"
            });
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, "ConnectionManager: Error invoking ConnectionReady event");
        }
    }

    /// <summary>
    /// Grants the Mobile service access to the database and writes its configuration file
    /// </summary>
    private static void SaveToMobileAsync(string connectionString)
    {
        try
        {
            // Get database name from connection string
            var builder = new SqlConnectionStringBuilder(connectionString);
            string databaseName = builder.InitialCatalog;

            // Grant permissions to MobilePowerUser before saving
            MobileServicePermissionHelper.GrantSystemAccess(connectionString, databaseName);

            // Use common application data path (accessible by ALL users including service)
            string commonAppDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Belvivex");
            if (!Directory.Exists(commonAppDataPath))
                Directory.CreateDirectory(commonAppDataPath);

            // Default values, replaced by Mobile Settings when present
            string host = "10.12.1.2";
            string port = "81";

            // Values from MobileSettings replace the defaults, and missing keys keep them. Two
            // rows with the same SettingKey make ToDictionary throw, the outer catch logs it, and
            // no file is written.
            using (var context = new LazyDbContextFactory().CreateDbContext())
            {
                var settings = context.MobileSettings
                    .Where(s => s.SettingKey == "MobileHost" || s.SettingKey == "MobilePort")
                    .ToDictionary(s => s.SettingKey, s => s.SettingValue);

                host = settings.GetValueOrDefault("MobileHost", "10.12.1.2");
                port = settings.GetValueOrDefault("MobilePort", "81");
            }

            var mobileConfig = new Core.Config.MobileConfig
            {
                ConnectionString = "ENC:" + EncryptionHelper.Encrypt(connectionString),
                Host = host,
                Port = port
            };

            string filePath = Path.Combine(commonAppDataPath, AppConstants.MobileConfigFileName);
            var json = System.Text.Json.JsonSerializer.Serialize(mobileConfig, new JsonSerializerOptions { WriteIndented = true });
            // Each successful run overwrites the whole file.
            File.WriteAllText(filePath, json);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, "Unexpected error in SaveToMobileAsync");
        }
    }

    /// <summary>
    /// Loads all connection strings from JSON file
    /// Supports both old format (plain string) and new format (encrypted string starting with "ENC:")
    /// </summary>
    private static void LoadConnectionStrings()
    {
        try
        {
            var jsonString = File.ReadAllText(_jsonPath);
            using var doc = JsonDocument.Parse(jsonString);
            
            var root = doc.RootElement;
            // Without this section the list stays empty, so the ConnectionString getter throws and
            // a run reports failure.
            if (root.TryGetProperty("ConnectionStrings", out var connectionStringsElement))
            {
                _connectionStrings.Clear();
                
                foreach (var property in connectionStringsElement.EnumerateObject())
                {
                    // GetString throws for values that are not strings or null. That exception
                    // reaches the catch below and is rethrown.
                    var rawValue = property.Value.GetString() ?? "";
                    
                    // If empty, use empty string
                    if (string.IsNullOrEmpty(rawValue) || rawValue == "ENC:")
                    {
                        _connectionStrings.Add(new KeyValuePair<string, string>(property.Name, ""));
                    }
                    else
                    {
                        // Decrypt if it starts with "ENC:"
                        string decryptedValue = rawValue;
                        if (rawValue.StartsWith("ENC:", StringComparison.OrdinalIgnoreCase))
                        {
                            try
                            {
                                decryptedValue = EncryptionHelper.Decrypt(rawValue.Substring("ENC:".Length));
                            }
                            catch (Exception ex)
                            {
                                AppLogger.LogError(ex, $"Failed to decrypt '{property.Name}'");
                                // The entry is kept with an empty value so that names and order
                                // survive. The next save writes it as "".
                                decryptedValue = string.Empty; // Use empty on decryption error
                            }
                        }
                        
                        // The property order in the file becomes the priority order.
                        _connectionStrings.Add(new KeyValuePair<string, string>(property.Name, decryptedValue));
                    }
                }
            }
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, "Error loading connection strings from JSON");
            // Rethrown because this runs inside the static constructor.
            throw;
        }
    }

    /// <summary>
    /// Saves all connection strings to JSON file
    /// </summary>
    private static void SaveConnectionStrings()
    {
        try
        {
            if (!File.Exists(_jsonPath))
                throw new FileNotFoundException("ConnectionStrings.json not found");

            var jsonString = File.ReadAllText(_jsonPath);
            // The file is read again so that sections other than ConnectionStrings are preserved.
            // Removing and re-adding the section moves it to the end of the object.
            var jsonObject = JObject.Parse(jsonString);

            // Remove existing ConnectionStrings section
            jsonObject.Remove("ConnectionStrings");
            
            // Create new ConnectionStrings section (preserving order using JObject)
            var connectionStringsObj = new JObject();
            foreach (var kvp in _connectionStrings)
            {
                // Encrypt non-empty values
                if (string.IsNullOrEmpty(kvp.Value))
                {
                    // An empty value stays "", which loading maps back to an empty entry.
                    connectionStringsObj[kvp.Key] = "";
                }
                else
                {
                    var encryptedValue = Belvivex.Core.Utilities.EncryptionHelper.Encrypt(kvp.Value);
                    connectionStringsObj[kvp.Key] = "ENC:" + encryptedValue;
                }
            }
            
            jsonObject["ConnectionStrings"] = connectionStringsObj;

            var updatedJson = jsonObject.ToString(Newtonsoft.Json.Formatting.Indented);
            File.WriteAllText(_jsonPath, updatedJson);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, "Error saving connection strings to JSON");
            throw;
        }
    }

    /// <summary>
    /// Finds ConnectionStrings.json in the application directory
    /// </summary>
    private static string FindConnectionStringsFile()
    {
        var baseDir = AppDomain.CurrentDomain.BaseDirectory;
        var possiblePaths = new[]
        {
            Path.Combine(baseDir, AppConstants.ConnectionStringsConfigFileName),
            Path.Combine(baseDir, AppConstants.ConfigDirectoryName, AppConstants.ConnectionStringsConfigFileName),
            Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? string.Empty, AppConstants.ConnectionStringsConfigFileName)
        };

        // The candidates are checked in order, and the first existing file wins.
        foreach (var path in possiblePaths)
        {
            var fullPath = Path.GetFullPath(path);
            if (File.Exists(fullPath))
                return fullPath;
        }

        throw new FileNotFoundException("ConnectionStrings.json not found");
    }

    /// <summary>
    /// Gets the status of a specific connection
    /// </summary>
    /// <param name="name">Connection name</param>
    /// <returns>ConnectionStatus object with detailed information</returns>
    public static ConnectionStatus GetConnectionStatus(string name)
    {
        var (_, status) = GetConnectionStringWithStatus(name);
        return status;
    }
    
    /// <summary>
    /// Gets connection string and status from a connection string directly (without looking it up by name)
    /// Useful for testing connection strings that are not yet saved
    /// </summary>
    /// <param name="connectionString">Connection string to test</param>
    /// <returns>ConnectionStatus object with detailed information</returns>
    public static ConnectionStatus GetConnectionStatusFromString(string connectionString)
    {
        // Runs synchronously. Each Open can block for its connect timeout: 5 s for the checks
        // against master, and the string's own timeout for the final open.
        var status = new ConnectionStatus();

        try
        {
            if (string.IsNullOrEmpty(connectionString))
            {
                status.Message = "Connection string is empty";
                return status;
            }

            // Parse connection string to get server and database
            var builder = new SqlConnectionStringBuilder(connectionString);
            
            status.ServerName = builder.DataSource;
            status.DatabaseName = builder.InitialCatalog;

            // First check if we can connect to the server (without checking database)
            var serverOnlyBuilder = new SqlConnectionStringBuilder(connectionString)
            {
                InitialCatalog = "master", // Test with master database
                ConnectTimeout = 5
            };

            try
            {
                using var serverConnection = new SqlConnection(serverOnlyBuilder.ConnectionString);
                serverConnection.Open();
                status.ServerExists = true;
            }
            catch (Exception ex)
            {
                status.ServerExists = false;
                status.DatabaseExists = false;
                status.IsConnected = false;
                status.Message = $"Server check failed: {ex.Message}";
                status.Error = ex;
                return status;
            }

            // Server exists, now check if database exists
            try
            {
                using var serverConnection = new SqlConnection(serverOnlyBuilder.ConnectionString);
                serverConnection.Open();
                
                using var command = serverConnection.CreateCommand();
                // The database name is passed as a parameter. An empty name matches no row, so it
                // is reported as not found.
                command.CommandText = "SELECT COUNT(*) FROM sys.databases WHERE name = @DatabaseName";
                command.Parameters.AddWithValue("@DatabaseName", status.DatabaseName);
                
                status.DatabaseExists = Convert.ToInt32(command.ExecuteScalar()) > 0;
            }
            catch (Exception ex)
            {
                status.DatabaseExists = false;
                status.IsConnected = false;
                status.Message = $"Database check failed: {ex.Message}";
                status.Error = ex;
                return status;
            }

            // If both server and database exist, test actual connection
            if (status.ServerExists && status.DatabaseExists)
            {
                try
                {
                    using var connection = new SqlConnection(connectionString);
                    connection.Open();
                    status.IsConnected = true;
                    status.Message = "Connection successful";
                }
                catch (Exception ex)
                {
                    status.IsConnected = false;
                    status.Message = $"Connection failed: {ex.Message}";
                    status.Error = ex;
                    return status;
                }
            }
            else
            {
                status.IsConnected = false;
                status.Message = status.DatabaseExists ? "Database exists but connection failed" : "Server exists but database not found";
            }

            return status;
        }
        catch (Exception ex)
        {
            status.IsConnected = false;
            status.Message = $"Unexpected error: {ex.Message}";
            status.Error = ex;
            return status;
        }
    }

    /// <summary>
    /// Gets connection string and status with detailed information
    /// </summary>
    /// <param name="name">Connection name</param>
    /// <returns>Tuple with connection string and detailed status</returns>
    public static (string connectionString, ConnectionStatus status) GetConnectionStringWithStatus(string name)
    {
        // These are the same checks as GetConnectionStatusFromString, with a lookup by name first.
        // An unknown name throws ArgumentException, which ends in the outer catch with an empty
        // string.
        var status = new ConnectionStatus();

        try
        {
            var connectionString = GetConnectionString(name);
            
            if (string.IsNullOrEmpty(connectionString))
            {
                status.Message = "Connection string is empty";
                return (string.Empty, status);
            }

            // Parse connection string to get server and database
            var builder = new SqlConnectionStringBuilder(connectionString);
            
            status.ServerName = builder.DataSource;
            status.DatabaseName = builder.InitialCatalog;

            // First check if we can connect to the server (without checking database)
            var serverOnlyBuilder = new SqlConnectionStringBuilder(connectionString)
            {
                InitialCatalog = "master", // Test with master database
                ConnectTimeout = 5
            };

            try
            {
                using var serverConnection = new SqlConnection(serverOnlyBuilder.ConnectionString);
                serverConnection.Open();
                status.ServerExists = true;
            }
            catch (Exception ex)
            {
                status.ServerExists = false;
                status.DatabaseExists = false;
                status.IsConnected = false;
                status.Message = $"Server check failed: {ex.Message}";
                status.Error = ex;
                return (connectionString, status);
            }

            // Server exists, now check if database exists
            try
            {
                using var serverConnection = new SqlConnection(serverOnlyBuilder.ConnectionString);
                serverConnection.Open();
                
                using var command = serverConnection.CreateCommand();
                command.CommandText = "SELECT COUNT(*) FROM sys.databases WHERE name = @DatabaseName";
                command.Parameters.AddWithValue("@DatabaseName", status.DatabaseName);
                
                status.DatabaseExists = Convert.ToInt32(command.ExecuteScalar()) > 0;
            }
            catch (Exception ex)
            {
                status.DatabaseExists = false;
                status.IsConnected = false;
                status.Message = $"Database check failed: {ex.Message}";
                status.Error = ex;
                return (connectionString, status);
            }

            // If both server and database exist, test actual connection
            if (status.ServerExists && status.DatabaseExists)
            {
                try
                {
                    using var connection = new SqlConnection(connectionString);
                    connection.Open();
                    status.IsConnected = true;
                    status.Message = "Connection successful";
                }
                catch (Exception ex)
                {
                    status.IsConnected = false;
                    status.Message = $"Connection failed: {ex.Message}";
                    status.Error = ex;
                    return (connectionString, status);
                }
            }
            else
            {
                status.IsConnected = false;
                status.Message = status.DatabaseExists ? "Database exists but connection failed" : "Server exists but database not found";
            }

            return (connectionString, status);
        }
        catch (Exception ex)
        {
            status.IsConnected = false;
            status.Message = $"Unexpected error: {ex.Message}";
            status.Error = ex;
            return (string.Empty, status);
        }
    }

    /// <summary>
    /// Tests if a connection is available and accessible
    /// Uses GetConnectionStringWithStatus to ensure both check AND actual connection test
    /// </summary>
    /// <param name="name">Connection name</param>
    /// <param name="message">Out message describing the result</param>
    /// <returns>True if connection is successful</returns>
    public static bool TestConnection(string name, out string message)
    {
        var status = GetConnectionStatus(name);
        message = status.ToString();
        return status.IsConnected;
    }

    /// <summary>
    /// Connection status information
    /// </summary>
    public class ConnectionStatus
    {
        public bool IsConnected { get; set; }
        public bool ServerExists { get; set; }
        public bool DatabaseExists { get; set; }
        public string Message { get; set; } = string.Empty;
        public string ServerName { get; set; } = string.Empty;
        public string DatabaseName { get; set; } = string.Empty;
        public Exception? Error { get; set; }

        /// <summary>
        /// The checks are ordered: connected first, then server, then database. When no check ran,
        /// as with an empty string, ServerExists is false and this reports the server as not found.
        /// </summary>
        public override string ToString()
        {
            if (IsConnected)
                return $"✓ Connected to {ServerName}.{DatabaseName}";
            if (!ServerExists)
                return $"✗ Server '{ServerName}' not found or not accessible";
            if (!DatabaseExists)
                return $"✗ Server '{ServerName}' found but database '{DatabaseName}' not found";
            return $"✗ {Message}";
        }
    }
    
    /// <summary>
    /// Represents a connection item with its status information
    /// </summary>
    public class ConnectionItem
    {
        public string Name { get; set; } = string.Empty;
        public string ConnectionString { get; set; } = string.Empty;
        public bool IsActive { get; set; }
        public bool IsDefault { get; set; }
        public bool IsCurrent { get; set; }
    }
    
    /// <summary>
    /// Event args for connection test progress
    /// </summary>
    public class ConnectionTestProgressEventArgs : EventArgs
    {
        public string CurrentConnection { get; set; } = string.Empty;
        public int Progress { get; set; } // 0-100
        public int Total { get; set; }
        public int Current { get; set; }
        public string Status { get; set; } = string.Empty;
    }
    
    /// <summary>
    /// Event args for connection ready notification
    /// </summary>
    public class ConnectionReadyEventArgs : EventArgs
    {
        public bool Success { get; set; }
        public string ConnectionName { get; set; } = string.Empty;
        public string Message { get; set; } = string.Empty;
    }
}
