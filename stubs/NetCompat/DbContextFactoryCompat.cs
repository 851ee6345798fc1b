// Compatibility stand-in for EF Core 5+/6+ IDbContextFactory<TContext> (with CreateDbContextAsync),
// which EF Core 3.1 lacks: the interface the app's context factory implements and its callers use.
namespace Microsoft.EntityFrameworkCore;

public interface IDbContextFactory<TContext> where TContext : DbContext
{
    TContext CreateDbContext();

    Task<TContext> CreateDbContextAsync(CancellationToken cancellationToken = default);
}
