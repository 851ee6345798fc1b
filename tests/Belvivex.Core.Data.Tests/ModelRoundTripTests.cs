/*
 * Each test creates its own database, builds the schema from the model, saves a graph of new
 * entities through one context and checks it through a second, fresh context. The fresh context
 * means values are read from the database rather than from tracked instances. A finally block
 * drops the database whether or not an assertion fails.
 */
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace Belvivex.Core.Data.Tests;

/// <summary>
/// The model builds on a fresh database and an invoice saved with its relations reads back whole;
/// a worksheet row saved without its insert time gets the server's time from the column default.
/// Runs against the local PostgreSQL that stands for SQL Server (scripts/db.sh), through UseSqlServer
/// and a SQL Server style connection string as the program does.
/// </summary>
public class ModelRoundTripTests
{
    [Fact]
    public void Invoice_with_details_customer_and_product_round_trips()
    {
        // The first eight hex digits of a new Guid give each run its own database name, so runs
        // that happen together or databases left behind by earlier runs do not clash.
        var database = "core_roundtrip_" + Guid.NewGuid().ToString("N").Substring(0, 8);
        // The port follows a comma, as SQL Server connection strings write it.
        var connectionString = $"Server=127.0.0.1,5432;Database={database};User Id=belvivex;Password=belvivex;TrustServerCertificate=True";
        var options = new DbContextOptionsBuilder<DBContext>().UseSqlServer(connectionString).Options;

        try
        {
            using (var db = new DBContext(options))
            {
                // EnsureCreated builds every table from the model, so a mapping error in any
                // entity fails here, before any data is written.
                db.Database.EnsureCreated();
            }

            long invoiceId;
            using (var db = new DBContext(options))
            {
                // None of these entities is saved on its own; adding the invoice reaches them all
                // through its navigation properties, so one SaveChanges inserts the whole graph.
                var user = new AccessUser { Username = "admin", PasswordHash = "x", IsActive = true, CreatedDate = DateTime.Now };
                var company = new Companies { Code = "1", Name = "شرکت نمونه" };
                var branch = new Branches { Code = "1", Name = "مرکزی", Company = company };
                // The invoice and its detail line refer to the same year, company and branch
                // instances, so each becomes a single row.
                var year = new FiscalYears { Code = "1403", Name = "سال مالی ۱۴۰۳", StartDate = new DateTime(2024, 3, 20), EndDate = new DateTime(2025, 3, 20) };
                var customerType = new FloatAccountTypes { Company = company, Code = "1", Name = "مشتریان" };
                var person = new Persons { Company = company, Branch = branch, FloatAccountType = customerType, Code = "P1", Name = "علی رضایی", NationalCode = "0012345678" };
                var customer = new FloatAccounts { Company = company, Branch = branch, FloatAccountType = customerType, Person = person, Code = "F1", Name = "علی رضایی" };
                var unit = new Units { Code = "U1", Name = "عدد" };
                // One unit instance fills Unit, DefaultUnit and the detail's MainUnit, so all of
                // them point at one row.
                var product = new Products { Company = company, Branch = branch, FloatAccountType = customerType, Name = "کالا", Unit = unit, DefaultUnit = unit };
                var warehouse = new Warehouses { Name = "انبار اصلی", InsertedByNavigation = user };
                var invoice = new Invoices
                {
                    Company = company, Branch = branch, FiscalYear = year, Warehouse = warehouse, PersonFloatAccount = customer,
                    DocNo = "1", DocDate = new DateTime(2024, 5, 1), InsertedByNavigation = user,
                    InvoiceDetails =
                    {
                        new InvoiceDetails { Company = company, Branch = branch, FiscalYear = year, Product = product, Unit = unit, MainUnit = unit, Quantity = 3, CalculatedQuantity = 3, UnitPrice = 50000, Amount = 150000, TotalAmount = 150000 },
                    },
                };
                db.Invoices.Add(invoice);
                // SaveChanges writes the generated key back into the entity, which is why
                // invoiceId can be read on the next line.
                db.SaveChanges();
                invoiceId = invoice.Id;
            }

            // A new context has no tracked entities, so the asserts below check what the database
            // actually stored.
            using (var db = new DBContext(options))
            {
                // Related rows load only where Include or ThenInclude names them; without them the
                // navigations used in the asserts would be null.
                var read = db.Invoices
                    .Include(i => i.InvoiceDetails).ThenInclude(d => d.Product)
                    .Include(i => i.PersonFloatAccount).ThenInclude(f => f.Person)
                    .Include(i => i.Warehouse)
                    .Single(i => i.Id == invoiceId);

                Assert.Equal("1", read.DocNo);
                Assert.Equal("علی رضایی", read.PersonFloatAccount.Person.Name);
                Assert.Equal("انبار اصلی", read.Warehouse.Name);
                // Assert.Single fails on zero or on several lines and otherwise returns the one
                // line.
                var line = Assert.Single(read.InvoiceDetails);
                Assert.Equal("کالا", line.Product.Name);
                Assert.Equal(150000m, line.Amount);
                // Database defaults the configuration sets: UpdateVersion left at 0 is stored as 1.
                Assert.Equal(1, read.UpdateVersion);
            }
        }
        finally
        {
            // This uses a new context because the earlier ones are already disposed.
            using (var db = new DBContext(options))
            {
                db.Database.EnsureDeleted();
            }
        }
    }

    [Fact]
    public void Worksheet_row_saved_without_insert_time_gets_the_server_time()
    {
        var database = "core_defaults_" + Guid.NewGuid().ToString("N").Substring(0, 8);
        var options = new DbContextOptionsBuilder<DBContext>().UseSqlServer($"Server=127.0.0.1,5432;Database={database};User Id=belvivex;Password=belvivex;TrustServerCertificate=True").Options;

        try
        {
            using (var db = new DBContext(options))
            {
                // Creating the schema and saving share one context here, since this test only
                // needs a separate context for reading.
                db.Database.EnsureCreated();
                var user = new AccessUser { Username = "admin", PasswordHash = "x", IsActive = true, CreatedDate = DateTime.Now };
                var company = new Companies { Code = "1", Name = "شرکت نمونه" };
                var branch = new Branches { Code = "1", Name = "مرکزی", Company = company };
                var customerType = new FloatAccountTypes { Company = company, Code = "1", Name = "مشتریان" };
                var person = new Persons { Company = company, Branch = branch, FloatAccountType = customerType, Code = "P1", Name = "علی رضایی", NationalCode = "0012345678" };
                // InsertServerDateTime is left unset on the new row.
                db.PersonsWorksheet.Add(new PersonsWorksheet { Company = company, Branch = branch, Person = person, InsertedByNavigation = user, Note = "تماس", ActivityDate = DateTime.Now });
                db.SaveChanges();
            }

            // The check passes for any stored time later than two days ago; an unset DateTime
            // (year 1) would fail it.
            using (var db = new DBContext(options))
            {
                // The row was saved without InsertServerDateTime, so the column default stamps it.
                Assert.True(db.PersonsWorksheet.Single().InsertServerDateTime > DateTime.Now.AddDays(-2));
            }
        }
        finally
        {
            using (var db = new DBContext(options))
            {
                db.Database.EnsureDeleted();
            }
        }
    }
}
