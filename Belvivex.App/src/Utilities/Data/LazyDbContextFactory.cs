using Belvivex.App.Utilities.Logger;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Belvivex.Core.Data;

namespace Belvivex.App.Utilities.Data;

/// <summary>
/// Factory that creates DBContext instances on demand.
/// This factory simply creates contexts without blocking on construction.
/// </summary>
public class LazyDbContextFactory : IDbContextFactory<DBContext>
{
    private static readonly object _syncLock = new object();
    private static IModel? _cachedModel;
    private static TaskCompletionSource<bool>? _warmUpTcs;

    /// <summary>
    /// Whether the compiled model has been loaded. False until WarmUpModel completes.
    /// When false, creating a context triggers full Model build (slow, causes potential hang).
    /// </summary>
    public static bool IsModelWarmedUp => _cachedModel != null;

    public DBContext CreateDbContext()
    {
        // Read on every call, so a context always uses the connection string current at creation
        // time.
        var connectionString = ConnectionManager.ConnectionString;
        if (string.IsNullOrEmpty(connectionString))
        {
            throw new InvalidOperationException("Connection string not initialized.");
        }

        return new DBContext(CreateOptions(connectionString));
    }

    public Task<DBContext> CreateDbContextAsync(CancellationToken cancellationToken = default)
    {
        // The context is built synchronously, and the token is not observed.
        return Task.FromResult(CreateDbContext());
    }

    private static DbContextOptions<DBContext> CreateOptions(string connectionString)
    {
        var optionsBuilder = new DbContextOptionsBuilder<DBContext>()
            .UseSqlServer(connectionString, builder => builder.CommandTimeout(60));

        // Read the shared field once, so the null check and UseModel see the same value.
        var model = _cachedModel;
        if (model != null)
        {
            // A supplied model skips the per-context model build; until warm-up finishes, each new
            // context builds its own.
            optionsBuilder.UseModel(model);
        }

        return optionsBuilder.Options;
    }

    /// <summary>
    /// Starts building and caching the EF Core Model in the background without waiting for it.
    /// Call once at startup so contexts skip the expensive full Model build.
    /// </summary>
    public static void WarmUpModel()
    {
        // The returned task is dropped, so a failure here is only logged.
        WarmUpModelAsync();
    }

    /// <summary>
    /// Async version - doesn't block the caller thread. Returns Task that completes when model is built.
    /// Use WaitForWarmUpAsync before creating contexts - it never blocks the calling thread.
    /// </summary>
    public static Task WarmUpModelAsync()
    {
        // Fast path without the lock once the model is cached.
        if (_cachedModel != null)
            return Task.CompletedTask;

        lock (_syncLock)
        {
            if (_cachedModel != null)
                return Task.CompletedTask;
            // Reuse a warm-up still in progress. A completed task with no cached model means the
            // last attempt failed, so a new one starts.
            if (_warmUpTcs != null && !_warmUpTcs.Task.IsCompleted)
                return _warmUpTcs.Task;

            // Continuations of waiters run off the worker thread rather than inline inside
            // TrySetResult.
            _warmUpTcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            var tcs = _warmUpTcs;

            Task.Run(() =>
            {
                try
                {
                    var connectionString = ConnectionManager.ConnectionString;
                    if (string.IsNullOrEmpty(connectionString))
                    {
                        throw new InvalidOperationException("ConnectionManager.ConnectionString not initialized. Call InitializeDatabaseConnection first.");
                    }

                    var options = new DbContextOptionsBuilder<DBContext>()
                        .UseSqlServer(connectionString)
                        .Options;
                    using var context = new DBContext(options);
                    // Reading Model forces the build. It is cached before the task completes, so
                    // waiters resuming afterwards find it set.
                    _cachedModel = context.Model;
                    tcs.TrySetResult(true);
                }
                catch (Exception ex)
                {
                    AppLogger.LogError(ex, "WarmUpModel failed");
                    tcs.TrySetException(ex);
                }
            });

            return tcs.Task;
        }
    }

    /// <summary>
    /// Waits until model is warmed up using Task continuation - does NOT block calling thread.
    /// Call this from background/splash threads, NOT from performance thread.
    /// </summary>
    public static async Task WaitForWarmUpAsync(CancellationToken cancellationToken = default)
    {
        // Returns at once if warm-up was never started; a failed warm-up rethrows its exception
        // here.
        if (_cachedModel == null)
        {
            Task? toAwait;
            lock (_syncLock)
            {
                toAwait = _warmUpTcs?.Task;
            }
            if (toAwait == null)
                return;
            await toAwait.WaitAsync(cancellationToken).ConfigureAwait(false);
        }
    }
}
