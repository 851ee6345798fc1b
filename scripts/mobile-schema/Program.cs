// Creates the tables of the EF Core model (Belvivex.Core.Data.DBContext) in the database named by the
// SQL Server style connection string given as the only argument, when that database has none yet, the
// way the desktop app builds an empty database at its first login. The mobile API itself never creates
// its schema, so scripts/mobile-start.sh runs this step before starting it.
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;

using var db = new DBContext(new DbContextOptionsBuilder<DBContext>().UseSqlServer(args[0]).Options);
Console.WriteLine(db.Database.EnsureCreated() ? "Database schema created." : "Database schema already present.");
