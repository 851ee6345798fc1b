/*
 * Checks the schema step on the fixture's database: every mapped table exists, and a second run
 * reports no changes. Throwaway databases then show how CreateSchema handles an enum column, a key
 * that is not generated, a default with braces and a foreign key to a table the model gives no
 * schema. OnNewDatabase creates a fresh database for the small ScratchContext model and adds
 * s.Owners first. It runs CreateSchema once, hands the result and context to a check, and deletes
 * the database whether or not the check passes. A longer test enters accounts, document rules, a
 * sale invoice and a cheque through their forms, then checks that accounting documents were
 * posted. BackupRestoreTests uses its own database built with EnsureCreated, outside the App
 * collection.
 */
using System.Reflection;
using Belvivex.App.Forms.acc.AccDocConfig;
using Belvivex.App.Forms.Acc.AccDefinitions;
using Belvivex.App.Forms.chk.CheckRec;
using Belvivex.App.Forms.sp;
using Belvivex.App.Services.ops;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.Utilities.Data;
using Belvivex.App.Modules.ProductPickers.Forms;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Belvivex.App.Tests;

/// <summary>
/// The login's schema step: AppFixture ran it (SchemaSynchronizer.CreateSchema, then SyncIfNeeded) on a new, empty
/// database; here the second start runs it again.
/// </summary>
[Collection("App")]
public class SchemaTests
{
    private readonly AppFixture _app;

    public SchemaTests(AppFixture app) => _app = app;

    [Fact]
    public void Schema_step_built_every_table_and_the_second_start_finds_it_done()
    {
        // Runs against the fixture's database, which the schema step has already built.
        using var db = _app.CreateDbContext();

        // Names are compared without regard to case, so a difference only in letter case is not
        // reported as missing.
        var tables = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        var connection = db.Database.GetDbConnection();
        // Opened by hand because the command below goes through plain ADO.NET rather than EF.
        connection.Open();
        using (var command = connection.CreateCommand())
        {
            // Base tables only, so views never count as existing tables.
            command.CommandText = "SELECT TABLE_SCHEMA, TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_TYPE = 'BASE TABLE'";
            using var reader = command.ExecuteReader();
            while (reader.Read())
                tables.Add(reader.GetString(0) + "." + reader.GetString(1));
        }
        // Only entity types that map to a table of their own: owned types and view-mapped types
        // are left out.
        var missing = db.Model.GetEntityTypes()
            .Where(e => !e.IsOwned() && e.GetViewName() == null && e.GetTableName() != null)
            .Select(e => e.GetSchema() + "." + e.GetTableName())
            .Where(t => !tables.Contains(t))
            .ToList();
        Assert.Empty(missing);

        // Second start: the version row of this schema is there, so nothing is compared or created.
        var again = SchemaSynchronizer.SyncIfNeeded(db);
        Assert.True(again.Success, again.ErrorMessage);
        Assert.False(again.HasChanges);
        // Single also proves there is exactly one version row.
        Assert.Equal("10007", db.SchemaVersion.Select(v => v.Version).Single());
        // The first start finished in one pass (its row lists the tables it made): every foreign key,
        // also the one on ChartOfAccounts' alternate key, found its key, and no table failed.
        Assert.StartsWith("T:", db.SchemaVersion.Select(v => v.Description).Single());
    }

    [Fact] // job: the login's connection is changed to a new, empty database in the same run
    public void A_second_new_database_in_the_same_run_gets_its_schema() =>
        OnNewDatabase((created, db) =>
        {
            // TablesCreated lists schema-qualified names, so the table mapped to schema t appears
            // as "t.Items".
            Assert.True(created.Success, created.ErrorMessage);
            Assert.Contains("t.Items", created.TablesCreated);
        });

    [Fact]
    public void An_enum_column_keeps_its_value() =>
        OnNewDatabase((created, db) =>
        {
            // Return differs from the column default Sale, so a default overriding the value would
            // show; Id 7 is given because the model never generates it.
            db.Add(new ScratchItem { Id = 7, Kind = ScratchKind.Return });
            db.SaveChanges();
            // AsNoTracking reads the row back from the database instead of returning the tracked
            // instance.
            Assert.Equal(ScratchKind.Return, db.Set<ScratchItem>().AsNoTracking().Single().Kind);
        });

    [Fact]
    public void A_key_the_model_does_not_generate_is_no_identity_column() =>
        OnNewDatabase((created, db) =>
            Assert.Equal(false, Scalar(db, "SELECT c.is_identity FROM sys.columns c JOIN sys.tables t ON t.object_id = c.object_id WHERE t.name = 'Items' AND c.name = 'Id'")));

    [Fact]
    public void A_default_with_braces_is_created() =>
        OnNewDatabase((created, db) => Assert.Contains("t.Notes", created.TablesCreated));

    [Fact]
    public void A_foreign_key_to_a_table_the_model_gives_no_schema_is_created() =>
        OnNewDatabase((created, db) =>
            Assert.Equal(1, Convert.ToInt32(Scalar(db, "SELECT COUNT(*) FROM sys.foreign_keys WHERE name = 'FK_Items_Owners_OwnerId'"))));

    /// <summary>
    /// The login's schema step (CreateSchema) on a new, empty database, as after its connection is changed, for a
    /// small model; its table Owners, which the model names without a schema, is already there in schema s.
    /// </summary>
    private void OnNewDatabase(Action<SchemaSyncResult, ScratchContext> check)
    {
        // A ten-hex-character random name keeps each call's database separate.
        using var db = new ScratchContext(AppFixture.CreateDatabase("schema_" + Guid.NewGuid().ToString("N").Substring(0, 10)));
        try
        {
            // Schema s and s.Owners exist before CreateSchema runs, so the model's schema-less
            // Owners has to be found there.
            db.Database.ExecuteSqlRaw("CREATE SCHEMA [s]");
            db.Database.ExecuteSqlRaw("CREATE TABLE [s].[Owners] ([Id] INT NOT NULL CONSTRAINT [PK_Owners] PRIMARY KEY)");
            // Calls CreateSchema directly, as on a new database, and does not go through
            // SyncIfNeeded.
            check(SchemaSynchronizer.CreateSchema(db), db);
        }
        finally
        {
            // Runs in finally, so a failed check still drops the database.
            db.Database.EnsureDeleted();
        }
    }

    /// <summary>
    /// Runs raw SQL on the context's own connection and returns the first column of the first row.
    /// </summary>
    private static object? Scalar(DbContext db, string sql)
    {
        using var command = db.Database.GetDbConnection().CreateCommand();
        command.CommandText = sql;
        return command.ExecuteScalar();
    }

    /// <summary>
    /// EF stores the enum as its integer, so Return is 2 and the Sale default is 1.
    /// </summary>
    private enum ScratchKind { None, Sale, Return }

    private sealed class ScratchOwner
    {
        public int Id { get; set; }
    }

    private sealed class ScratchItem
    {
        public int Id { get; set; }
        public ScratchKind Kind { get; set; }
        /// <summary>
        /// Nullable, so the key to Owners is optional.
        /// </summary>
        public int? OwnerId { get; set; }
        public ScratchOwner? Owner { get; set; }
    }

    private sealed class ScratchNote
    {
        public int Id { get; set; }
        public string Text { get; set; } = "";
    }

    private sealed class ScratchContext : DbContext
    {
        public ScratchContext(string connectionString) : base(new DbContextOptionsBuilder<ScratchContext>().UseSqlServer(connectionString).Options) { }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // No schema is given for this table, unlike Items and Notes.
            modelBuilder.Entity<ScratchOwner>().ToTable("Owners");
            modelBuilder.Entity<ScratchItem>(e =>
            {
                e.ToTable("Items", "t");
                // Makes Id a plain column rather than an identity.
                e.Property(i => i.Id).ValueGeneratedNever();
                // A model default on the enum column, stored as the integer of Sale.
                e.Property(i => i.Kind).HasDefaultValue(ScratchKind.Sale);
            });
            modelBuilder.Entity<ScratchNote>(e =>
            {
                e.ToTable("Notes", "t");
                // A SQL default written as a literal containing braces.
                e.Property(n => n.Text).HasDefaultValueSql("N'{}'");
            });
        }
    }

    [Fact] // job: on the new database a received cheque and a sale invoice are saved with their accounting documents once accounts and document configuration are entered in their forms
    public void Cheque_and_sale_invoice_post_to_the_seeded_document_types_once_accounts_and_configuration_are_entered()
    {
        var factory = _app.Services.GetRequiredService<IDbContextFactory<DBContext>>();
        var tag = Guid.NewGuid().ToString("N").Substring(0, 6);
        var messages = new List<string>();
        // invoiceId needs a starting value because it is assigned inside the Ui.Run lambda and
        // read afterwards.
        long customerId, productId, unitId, warehouseId, checkId, invoiceId = 0;
        using (var db = _app.CreateDbContext())
        {
            // A customer and a product under the float account types the schema step seeded.
            var person = AppFixture.Filled(new Persons { CompanyId = 1, BranchId = 1, FloatAccountTypeId = (long)AppEnums.FloatAccountType.Customers, Code = "P" + tag, Name = "علی " + tag, NationalCode = "N" + tag, IsActive = true });
            // The float account uses the same code as its person and is linked to it through the
            // Person navigation.
            var customer = AppFixture.Filled(new FloatAccounts { CompanyId = 1, BranchId = 1, FloatAccountTypeId = (long)AppEnums.FloatAccountType.Customers, Person = person, Code = "P" + tag, Name = "علی " + tag, IsActive = true });
            var unit = AppFixture.Filled(new Units { Code = "U" + tag, Name = "عدد " + tag, IsActive = true });
            var product = AppFixture.Filled(new Products { CompanyId = 1, BranchId = 1, FloatAccountTypeId = (long)AppEnums.FloatAccountType.SalableGoods, Code = "K" + tag, Name = "کالا " + tag, Unit = unit, DefaultUnit = unit });
            var warehouse = AppFixture.Filled(new Warehouses { CompanyId = 1, BranchId = 1, Code = "W" + tag, Name = "انبار " + tag, IsActive = true, InsertedBy = _app.AdminId });
            // Person and unit are not listed; they are added through the navigations of the
            // customer and the product.
            db.AddRange(customer, product, warehouse);
            db.SaveChanges();
            (customerId, productId, unitId, warehouseId) = (customer.Id, product.Id, unit.Id, warehouse.Id);
        }
        AccDocTypeCache.InitializeAsync(factory).GetAwaiter().GetResult(); // as the program's start loads it

        Ui.Run(() =>
        {
            // The messages list is later joined into the failure text of the final assertions.
            using (MessageBoxes.Answer(messages))
            {
                // Two accounts, as the chart of accounts list's add command opens the account form.
                var accounts = new List<long>();
                // The first code becomes the debit account and the second the credit account of
                // every rule.
                foreach (var code in new[] { "D" + tag, "C" + tag })
                {
                    using var form = new FrmChartOfAccount(new ChartOfAccounts { Code = "", Name = "", IsActive = true, InsertedBy = _app.AdminId }, factory, true, false);
                    form.Show();
                    // A filled parent field shows that the form has finished loading.
                    Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(form, "txtParent").Text.Length > 0), "account form did not load");
                    Ui.Field<TextBox>(form, "txtCode").Text = code;
                    Ui.Field<TextBox>(form, "txtName").Text = "حساب " + code;
                    Ui.Field<TextBox>(form, "txtNameEnglish").Text = "Account" + code;
                    Ui.Wait((Task)Ui.Call(form, "SaveAsync")!);
                    using var db = _app.CreateDbContext();
                    // The new account's id is found by the code just saved.
                    accounts.Add(db.ChartOfAccounts.Single(a => a.Code == code).Id);
                }
                // A debit and a credit rule for each seeded type, as the configuration list's add command opens the rule form.
                foreach (var type in new[] { AppEnums.SystemDocType.CheckRecReceived, AppEnums.SystemDocType.SalesInvoice })
                    for (var side = 0; side < 2; side++)
                    {
                        using var form = new FrmAccDocConfig(factory, null, true, false);
                        form.Show();
                        // Pumps for 300 ms with a condition that never holds, giving the form time
                        // to load; the result is ignored.
                        Ui.PumpUntil(() => false, 300);
                        var types = Ui.Field<ComboBox>(form, "cmbDocType");
                        // Seeded document types have the enum member's name as their code.
                        types.SelectedItem = ((BindingSource)types.DataSource).Cast<AccDocTypes>().Single(t => t.Code == type.ToString());
                        typeof(FrmAccDocConfig).GetField("_selectedChartOfAccountId", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(form, accounts[side]); // the account picker's result
                        // Side 0 pairs Debit with the "D" account, side 1 pairs Credit with the
                        // "C" account.
                        Ui.Field<ComboBox>(form, "cmbSide").SelectedValue = side == 0 ? AppEnums.ChartOfAccountSide.Debit : AppEnums.ChartOfAccountSide.Credit;
                        // Sort index 1 for the debit rule and 2 for the credit rule.
                        Ui.Field<NumericUpDown>(form, "nudSortIndex").Value = side + 1;
                        Ui.Wait((Task)Ui.Call(form, "BtnSaveClickAsync")!);
                    }

                using (var invoice = FormFactory.CreateSaleInvoiceForm(0, true))
                {
                    invoice.Show();
                    // Allows up to 60000 ms for the new invoice to fill its code.
                    Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(invoice, "txtCode").Text.Length > 0, 60000), "new invoice did not load");
                    typeof(FrmSaleInvoice).GetField("_customerId", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(invoice, customerId); // the customer picker's result
                    typeof(FrmSaleInvoice).GetField("_warehouseId", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(invoice, warehouseId);
                    Ui.Field<MaskedTextBox>(invoice, "mskTxtPersianDate").Text = "1404/05/10"; // a date in the fixture's fiscal year
                    // Quantity 2 at 1500 makes 3000, the TotalDebit expected for the invoice's
                    // accounting document.
                    var picked = new SpProductSelectionResult { ProductId = productId, ProductTitle = "کالا " + tag, UnitId = unitId, MainUnitId = unitId, UnitName = "عدد", ConversionRate = 1, Quantity = 2, UnitPrice = 1500 };
                    // Builds the line from the picker result with CreateInvoiceDetail, then adds
                    // it with AddDetail, both called by reflection.
                    Ui.Call(invoice, "AddDetail", Ui.Call(invoice, "CreateInvoiceDetail", picked), "کالا " + tag, null, "عدد");
                    Ui.Wait((Task)Ui.Call(invoice, "SaveInvoiceAsync")!);
                }
                // The customer's cheque for the saved invoice, as the invoice's settlement panel opens the cheque form.
                using (var db = _app.CreateDbContext())
                    invoiceId = db.Invoices.Single(i => i.PersonFloatAccountId == customerId && i.InvoiceTypeId == 1).Id;
                // The form is opened for the saved invoice's id.
                using (var form = Ui.DateMask(FormFactory.CreateCheckRecForm(0, true, false, invoiceId), "TxtIssueDate", "TxtPayDate"))
                {
                    form.Show();
                    // The current account name is filled from the invoice, which shows that the
                    // invoice was loaded.
                    Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(form, "TxtCurrentAccountName").Text.Length > 0), "cheque form did not load the invoice");
                    Ui.Field<MaskedTextBox>(form, "TxtIssueDate").Text = "1404/05/10";
                    Ui.Field<MaskedTextBox>(form, "TxtPayDate").Text = "1404/06/10";
                    Ui.Field<TextBox>(form, "TxtReceiverBankName").Text = "ملت";
                    Ui.Field<TextBox>(form, "TxtAccountNumber").Text = "123456";
                    Ui.Field<TextBox>(form, "TxtCheckSerie").Text = "R" + tag;
                    // 5000000 is the TotalDebit expected for the cheque's accounting document.
                    Ui.Field<TextBox>(form, "TxtCheckAmount").Text = "5000000";
                    Ui.Wait((Task)Ui.Call(form, "SubmitCheck")!);
                }
            }
        });

        using (var db = _app.CreateDbContext())
        {
            // The saved cheque is found by the unique serial "R" + tag.
            checkId = db.CheckRecs.Single(c => c.SerialNumber == "R" + tag).Id;
            // The type id is resolved through the cache so it matches whatever id the seeded type
            // was given.
            Assert.True(db.AccDocs.Any(a => a.SourceId == checkId && a.AccDocTypeId == AccDocTypeCache.TryGetId(AppEnums.SystemDocType.CheckRecReceived) && a.TotalDebit == 5000000m), string.Join(" | ", messages));
            Assert.True(db.AccDocs.Any(a => a.SourceId == invoiceId && a.AccDocTypeId == AccDocTypeCache.TryGetId(AppEnums.SystemDocType.SalesInvoice) && a.TotalDebit == 3000m), string.Join(" | ", messages));
        }
    }
}

/// <summary>
/// Backup then restore through DatabaseService (the service behind the main window's backup and restore
/// commands), on its own scratch database: a row changed after the backup comes back as it was.
/// </summary>
public class BackupRestoreTests : IDisposable
{
    /// <summary>
    /// A random name, so this class never touches the shared fixture database.
    /// </summary>
    private readonly string _database = "backup_" + Guid.NewGuid().ToString("N").Substring(0, 10);
    private readonly string _connectionString;
    private readonly string _backupDirectory;

    public BackupRestoreTests()
    {
        _connectionString = $"Server=127.0.0.1,5432;Database={_database};User Id=belvivex;Password=belvivex;TrustServerCertificate=True";
        // The backup directory is named after the database under the temp path.
        _backupDirectory = Path.Combine(Path.GetTempPath(), _database);
        Directory.CreateDirectory(_backupDirectory);
    }

    private DBContext CreateDbContext() =>
        new(new DbContextOptionsBuilder<DBContext>().UseSqlServer(_connectionString, b => b.CommandTimeout(60)).Options);

    /// <summary>
    /// xUnit creates and disposes an instance for each test, so every test ends by dropping its
    /// database and deleting the directory with its contents.
    /// </summary>
    public void Dispose()
    {
        using (var db = CreateDbContext())
            db.Database.EnsureDeleted();
        Directory.Delete(_backupDirectory, true);
    }

    [Fact]
    public async Task Backup_then_restore_brings_back_a_changed_row()
    {
        using (var db = CreateDbContext())
        {
            // EnsureCreated builds the tables straight from the model, without the schema step.
            db.Database.EnsureCreated();
            db.MobileSettings.Add(new MobileSettings { SettingKey = "MobileHost", SettingValue = "192.168.1.10", ModifiedDate = DateTime.Now });
            db.SaveChanges();
        }
        // The service works on this class's database and writes into its directory.
        var service = new DatabaseService(_connectionString, _backupDirectory);

        var backup = await service.BackupDatabaseAsync();
        Assert.True(backup.IsSuccess, backup.Message);
        // Success alone is not enough; the backup file must exist on disk.
        Assert.True(File.Exists(backup.BackupPath));

        using (var db = CreateDbContext())
        {
            // Changed after the backup, so a working restore has to bring back the old value.
            db.MobileSettings.Single(s => s.SettingKey == "MobileHost").SettingValue = "10.0.0.1";
            db.SaveChanges();
        }

        // Restores from the file the backup reported.
        var restore = await service.RestoreDatabaseAsync(backup.BackupPath);
        Assert.True(restore.IsSuccess, restore.Message);
        using (var db = CreateDbContext())
            Assert.Equal("192.168.1.10", db.MobileSettings.Single(s => s.SettingKey == "MobileHost").SettingValue);

        // A text file named as a backup: refused, and the database keeps its row.
        var notBackup = Path.Combine(_backupDirectory, "x.bak");
        // Only the extension looks like a backup; the content is plain text.
        File.WriteAllText(notBackup, "not a backup");
        var refused = await service.RestoreDatabaseAsync(notBackup);
        Assert.False(refused.IsSuccess);
        using (var db = CreateDbContext())
            Assert.Equal("192.168.1.10", db.MobileSettings.Single(s => s.SettingKey == "MobileHost").SettingValue);

        // The database gone (as on a new machine): the backup brings it back.
        using (var db = CreateDbContext())
            db.Database.EnsureDeleted();
        // Restores onto a database that no longer exists.
        restore = await service.RestoreDatabaseAsync(backup.BackupPath);
        Assert.True(restore.IsSuccess, restore.Message);
        using (var db = CreateDbContext())
            Assert.Equal("192.168.1.10", db.MobileSettings.Single(s => s.SettingKey == "MobileHost").SettingValue);
    }
}
