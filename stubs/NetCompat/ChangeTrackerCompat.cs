// Compatibility stand-in for EF Core 5+ ChangeTracker.Clear(), which EF Core 3.1 lacks: stops tracking
// every entity the context tracks (each entry becomes Detached), as Clear does.
using Microsoft.EntityFrameworkCore.ChangeTracking;

namespace Microsoft.EntityFrameworkCore;

public static class ChangeTrackerCompatExtensions
{
    public static void Clear(this ChangeTracker changeTracker)
    {
        var autoDetect = changeTracker.AutoDetectChangesEnabled;
        changeTracker.AutoDetectChangesEnabled = false;
        try
        {
            foreach (var entry in changeTracker.Entries().ToList())
                entry.State = EntityState.Detached;
        }
        finally
        {
            changeTracker.AutoDetectChangesEnabled = autoDetect;
        }
    }
}
