/*
 * Ties each DBContext to the DI scope it came from, so that DisposeWithScope or
 * DisposeWithScopeAsync disposes the scope before the context. Trackers live in a
 * ConditionalWeakTable keyed by context, so the registry does not keep a context alive, and a
 * tracker left behind can still dispose its scope from its finalizer.
 */
using Microsoft.Extensions.DependencyInjection;
using System.Runtime.CompilerServices;
using Belvivex.Core.Data;

namespace Belvivex.App.Utilities.Data;

/// <summary>
/// Links DBContexts to their DI scope for proper disposal.
/// </summary>
public static class ContextScopeRegistry
{
    private static readonly ConditionalWeakTable<DBContext, ScopeTracker> _trackers = new();

    public static void Register(DBContext context, IServiceScope scope)
    {
        if (context == null) throw new ArgumentNullException(nameof(context));
        if (scope == null) throw new ArgumentNullException(nameof(scope));
        
        // Registering the same context twice throws, because ConditionalWeakTable.Add rejects an
        // existing key.
        _trackers.Add(context, new ScopeTracker(scope));
    }
    
    public static void Unregister(DBContext context)
    {
        // A context that was never registered, or was already unregistered, is left alone.
        if (_trackers.TryGetValue(context, out var tracker))
        {
            tracker.Dispose();
            _trackers.Remove(context);
        }
    }
    
    private sealed class ScopeTracker : IDisposable
    {
        private IServiceScope? _scope;
        
        public ScopeTracker(IServiceScope scope)
        {
            _scope = scope;
        }
        
        public void Dispose()
        {
            // Errors from scope disposal are swallowed, and clearing the field makes later calls
            // no-ops.
            try { _scope?.Dispose(); }
            catch { }
            finally { _scope = null; }
            GC.SuppressFinalize(this);
        }
        
        ~ScopeTracker() => Dispose();
    }
}

/// <summary>
/// Extension methods for cleaner scoped context usage.
/// </summary>
public static class DbContextExtensions
{
    /// <summary>
    /// Disposes the context and its associated service scope.
    /// </summary>
    public static void DisposeWithScope(this DBContext context)
    {
        ContextScopeRegistry.Unregister(context);
        context.Dispose();
    }
    
    public static async ValueTask DisposeWithScopeAsync(this DBContext context)
    {
        ContextScopeRegistry.Unregister(context);
        await context.DisposeAsync();
    }
}
