using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Gateways
{
    /// <summary>
    /// Access to the application database for a DI scope (registered scoped in Program).
    /// </summary>
    public interface IDatabaseGateway
    {
        DBContext CreateContext();
    }

    public class DatabaseGateway : IDatabaseGateway
    {
        private readonly IDbContextFactory<DBContext> _factory;

        public DatabaseGateway(IDbContextFactory<DBContext> factory)
        {
            _factory = factory;
        }

        public DBContext CreateContext() => _factory.CreateDbContext();
    }
}
