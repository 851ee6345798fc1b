/*
 * Builds the Entity Framework Core model for the database. It first sets a Turkish, case- and
 * accent-sensitive default collation, then visits each entity type in turn to declare secondary
 * indexes, the unique constraints rows must respect, and the Unicode mapping of two text columns.
 * All of it runs inside OnModelCreating, so none of it changes an existing database until a
 * migration or schema creation generated from this model is applied. Many entity blocks are empty,
 * while the rest index status, date, code and document-reference columns.
 */
using System.ComponentModel.DataAnnotations;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data
{
    /// <summary>
    /// Only the model configuration of the context is shown here; the entity types it names come
    /// from the Models namespace.
    /// </summary>
    public class DBContext : DbContext
    {
        /// <summary>
        /// EF Core calls this while building the model and by default caches the result per context
        /// type, so it runs once rather than per context instance; any change here needs a new
        /// migration before the database reflects it.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // Sets the database default collation, which SQL Server applies to string columns that
            // declare no collation of their own; being case-sensitive (CS) and accent-sensitive
            // (AS), comparisons in queries and in the unique indexes below treat values such as
            // "Admin" and "admin" as different.
            modelBuilder.UseCollation("Turkish_CS_AS");

            // A block with an empty body only includes the entity type in the model, so its key,
            // columns and relationships come from conventions or annotations on the model class.
            modelBuilder.Entity<AccDocConfigs>(entity =>
            {
            });

            modelBuilder.Entity<AccDocDetails>(entity =>
            {
            });

            modelBuilder.Entity<AccDocTemplateDetails>(entity =>
            {
            });

            modelBuilder.Entity<AccDocTemplates>(entity =>
            {
            });

            modelBuilder.Entity<AccDocTypes>(entity =>
            {
            });

            modelBuilder.Entity<AccDocs>(entity =>
            {
            });

            modelBuilder.Entity<AccHelperDocs>(entity =>
            {
            });

            modelBuilder.Entity<AccessPermission>(entity =>
            {
                // Unique index: inserting or updating a second permission whose Name equals an
                // existing one makes SaveChanges fail with a DbUpdateException raised from the
                // database error.
                entity.HasIndex(e => e.Name)
                    .IsUnique()
                    .HasDatabaseName("IX_AccessPermission_Unique");

                // Scope is indexed without uniqueness, so many permissions may share the same
                // Scope value.
                entity.HasIndex(e => e.Scope)
                    .HasDatabaseName("IX_AccessPermission_Scope");
            });

            modelBuilder.Entity<AccessRole>(entity =>
            {
                // Same uniqueness rule as for permission names; under the case-sensitive collation
                // "Admin" and "admin" can both exist as separate roles.
                entity.HasIndex(e => e.Name)
                    .IsUnique()
                    .HasDatabaseName("IX_AccessRole_Unique");

                entity.HasIndex(e => e.RoleType)
                    .HasDatabaseName("IX_Role_Type");
            });

            modelBuilder.Entity<AccessRolePermission>(entity =>
            {
                // The pair is unique, not each column: role 3 may link to permissions 7 and 8, but
                // a second row of role 3 with permission 7 is rejected. With RoleId as the leading
                // column, the index also serves lookups by RoleId alone, not by PermissionId
                // alone.
                entity.HasIndex(e => new { e.RoleId, e.PermissionId })
                    .IsUnique()
                    .HasDatabaseName("IX_RolePermission_Unique");
            });

            modelBuilder.Entity<AccessUser>(entity =>
            {
                // The same non-unique KayitDurumu index recurs on many entities below, each with
                // its own database name following the IX_<Entity>_KayitDurumu pattern.
                entity.HasIndex(e => e.KayitDurumu)
                    .HasDatabaseName("IX_AccessUsers_KayitDurumu");
            });

            modelBuilder.Entity<AccessUserRole>(entity =>
            {
                // Each user may hold a given role only once; as with role permissions, the leading
                // UserId column also supports searches by user alone.
                entity.HasIndex(e => new { e.UserId, e.RoleId })
                    .IsUnique()
                    .HasDatabaseName("IX_UserRole_Unique");
            });

            modelBuilder.Entity<BankAccounts>(entity =>
            {
                entity.HasIndex(e => e.KayitDurumu)
                    .HasDatabaseName("IX_BankAccounts_KayitDurumu");
            });

            modelBuilder.Entity<Branches>(entity =>
            {
                entity.HasIndex(e => e.KayitDurumu)
                    .HasDatabaseName("IX_Branches_KayitDurumu");
            });

            modelBuilder.Entity<CalendarEvents>(entity =>
            {
            });

            modelBuilder.Entity<CashDesks>(entity =>
            {
            });

            modelBuilder.Entity<ChartOfAccounts>(entity =>
            {
            });

            modelBuilder.Entity<CheckBooks>(entity =>
            {
                entity.HasIndex(e => e.KayitDurumu)
                    .HasDatabaseName("IX_CheckBooks_KayitDurumu");
            });

            modelBuilder.Entity<CheckPages>(entity =>
            {
            });

            modelBuilder.Entity<CheckPayDetails>(entity =>
            {
            });

            modelBuilder.Entity<CheckPays>(entity =>
            {
                entity.HasIndex(e => e.KayitDurumu)
                    .HasDatabaseName("IX_CheckPays_KayitDurumu");
            });

            modelBuilder.Entity<CheckRecDetails>(entity =>
            {
            });

            modelBuilder.Entity<CheckRecs>(entity =>
            {
                entity.HasIndex(e => e.KayitDurumu)
                    .HasDatabaseName("IX_CheckRecs_KayitDurumu");
            });

            modelBuilder.Entity<Cities>(entity =>
            {
                entity.HasIndex(e => e.KayitDurumu)
                    .HasDatabaseName("IX_Cities_KayitDurumu");
            });

            modelBuilder.Entity<Companies>(entity =>
            {
                entity.HasIndex(e => e.KayitDurumu)
                    .HasDatabaseName("IX_Companies_KayitDurumu");
            });

            modelBuilder.Entity<Counties>(entity =>
            {
                entity.HasIndex(e => e.KayitDurumu)
                    .HasDatabaseName("IX_Counties_KayitDurumu");
            });

            modelBuilder.Entity<DefaultFloatAccounts>(entity =>
            {
            });

            modelBuilder.Entity<DepartmentAccounts>(entity =>
            {
            });

            modelBuilder.Entity<DocNumbering>(entity =>
            {
                // No HasDatabaseName is given, so EF derives the index name from the table and
                // column names; each combination of BelgeTuru and EvrakTurKodu may appear in at
                // most one row.
                entity.HasIndex(e => new { e.BelgeTuru, e.EvrakTurKodu })
                    .IsUnique();
            });

            modelBuilder.Entity<FiscalYears>(entity =>
            {
                entity.HasIndex(e => e.KayitDurumu)
                    .HasDatabaseName("IX_FiscalYears_KayitDurumu");
            });

            modelBuilder.Entity<FloatAccountTypes>(entity =>
            {
            });

            modelBuilder.Entity<FloatAccounts>(entity =>
            {
            });

            modelBuilder.Entity<FormsCustomFields>(entity =>
            {
            });

            modelBuilder.Entity<GeneralNotes>(entity =>
            {
            });

            modelBuilder.Entity<HourlyNotes>(entity =>
            {
            });

            modelBuilder.Entity<ImportLogs>(entity =>
            {
            });

            modelBuilder.Entity<ImportSettings>(entity =>
            {
            });

            modelBuilder.Entity<Inventory>(entity =>
            {
            });

            modelBuilder.Entity<InventoryCountDetails>(entity =>
            {
            });

            modelBuilder.Entity<InventoryCounts>(entity =>
            {
            });

            modelBuilder.Entity<InventoryShiftDetails>(entity =>
            {
            });

            modelBuilder.Entity<InventoryShifts>(entity =>
            {
            });

            modelBuilder.Entity<InvoiceDetails>(entity =>
            {
                // Column order matters: BitisTarihi leads, so the index can seek on BitisTarihi
                // alone or on both dates, while a filter on BaslangicTarihi alone cannot seek it.
                entity.HasIndex(e => new { e.BitisTarihi, e.BaslangicTarihi })
                    .HasDatabaseName("IX_InvoiceDetails_DateRange");

                entity.HasIndex(e => e.UrunDetayId)
                    .HasDatabaseName("IX_InvoiceDetails_ProductDetail");

                entity.HasIndex(e => e.UrunKartId)
                    .HasDatabaseName("IX_InvoiceDetails_UrunKartId");

                // Indexes on the applied price and discount rate are non-unique, so any number of
                // detail rows may share a value; they support equality and range filters on these
                // numeric columns.
                entity.HasIndex(e => e.UygulananBedel)
                    .HasDatabaseName("IX_InvoiceDetails_AppliedPrice");

                entity.HasIndex(e => e.UygulananIskontoOran)
                    .HasDatabaseName("IX_InvoiceDetails_AppliedDiscount");
            });

            modelBuilder.Entity<InvoiceMaturityCalculations>(entity =>
            {
                entity.HasIndex(e => e.CalculationDate)
                    .HasDatabaseName("IX_InvMaturityCalc_CalculationDate");

                // The document reference pair is not unique, so several maturity calculations may
                // point to the same DocumentType and DocumentId.
                entity.HasIndex(e => new { e.DocumentType, e.DocumentId })
                    .HasDatabaseName("IX_InvMaturityCalc_DocType_DocId");
            });

            modelBuilder.Entity<InvoiceMaturityDetails>(entity =>
            {
                // Both foreign-key style columns get their own index, so details can be found from
                // either the calculation or the settlement side.
                entity.HasIndex(e => e.InvoiceMaturityCalculationsId)
                    .HasDatabaseName("IX_InvMaturityDetails_CalcId");

                entity.HasIndex(e => e.InvoiceSettlementId)
                    .HasDatabaseName("IX_InvMaturityDetails_SettlementId");
            });

            modelBuilder.Entity<InvoiceSettlements>(entity =>
            {
                entity.HasIndex(e => e.KayitDurumu)
                    .HasDatabaseName("IX_InvoiceSettlements_KayitDurumu");

                entity.HasIndex(e => e.MaturityDate)
                    .HasDatabaseName("IX_InvoiceSettlements_MaturityDate");

                // Not unique, so one settlement document, identified by type and id, may appear on
                // several settlement rows.
                entity.HasIndex(e => new { e.SettlementDocumentType, e.SettlementDocumentId })
                    .HasDatabaseName("IX_InvoiceSettlements_DocType_DocId");
            });

            modelBuilder.Entity<Invoices>(entity =>
            {
                entity.HasIndex(e => e.KayitDurumu)
                    .HasDatabaseName("IX_Invoices_KayitDurumu");
            });

            modelBuilder.Entity<MobileSessions>(entity =>
            {
            });

            modelBuilder.Entity<MobileSettings>(entity =>
            {
            });

            modelBuilder.Entity<OrderDetails>(entity =>
            {
                // This single-column index serves filters on BitisTarihi alone, which the
                // four-column index below cannot seek because BitisTarihi is its third key.
                entity.HasIndex(e => e.BitisTarihi)
                    .HasDatabaseName("IX_OrderDetails_BitisTarihi");

                // Keys run product card, product detail, end date, start date; a query can seek on
                // UrunKartId, then UrunKartId with UrunDetayId, and so on left to right, but
                // skipping a leading column loses the seek.
                entity.HasIndex(e => new { e.UrunKartId, e.UrunDetayId, e.BitisTarihi, e.BaslangicTarihi })
                    .HasDatabaseName("IX_OrderDetails_Query");
            });

            modelBuilder.Entity<OrderMaturityCalculations>(entity =>
            {
                entity.HasIndex(e => new { e.DocumentType, e.DocumentId })
                    .HasDatabaseName("IX_OrderMaturityCalc_DocType_DocId");
            });

            modelBuilder.Entity<OrderMaturityDetails>(entity =>
            {
                entity.HasIndex(e => e.OrderMaturityCalculationId)
                    .HasDatabaseName("IX_OrderMaturityDetails_CalcId");
            });

            modelBuilder.Entity<Orders>(entity =>
            {
                // Despite its name, this index covers both BelgeTuru and BelgeId, in that order,
                // and does not enforce uniqueness.
                entity.HasIndex(e => new { e.BelgeTuru, e.BelgeId })
                    .HasDatabaseName("IX_Orders_BelgeTuru");
            });

            modelBuilder.Entity<PersonCategories>(entity =>
            {
            });

            modelBuilder.Entity<PersonReferences>(entity =>
            {
            });

            modelBuilder.Entity<Persons>(entity =>
            {
                // Neither index is unique, so two persons may share a mobile number or tax
                // identity number.
                entity.HasIndex(e => e.Cep1)
                    .HasDatabaseName("IX_Persons_Cep1");

                entity.HasIndex(e => e.VergiKimlikNo)
                    .HasDatabaseName("IX_Persons_VergiKimlikNo");
            });

            modelBuilder.Entity<PersonsImages>(entity =>
            {
            });

            modelBuilder.Entity<PersonsWorksheet>(entity =>
            {
                entity.HasIndex(e => e.KayitDurumu)
                    .HasDatabaseName("IX_PersonsWorksheet_KayitDurumu");

                // IsUnicode(true) and IsUnicode() are equivalent, so both columns map to a Unicode
                // type (nvarchar on SQL Server) and keep Turkish characters regardless of the code
                // page.
                entity.Property(e => e.Aciklama).IsUnicode(true);

                entity.Property(e => e.HesapAdi).IsUnicode();
            });

            modelBuilder.Entity<PriceTypes>(entity =>
            {
            });

            modelBuilder.Entity<PrintTemplates>(entity =>
            {
            });

            modelBuilder.Entity<ProductAttributes>(entity =>
            {
            });

            modelBuilder.Entity<ProductCategories>(entity =>
            {
            });

            modelBuilder.Entity<ProductImages>(entity =>
            {
            });

            modelBuilder.Entity<ProductPrices>(entity =>
            {
            });

            modelBuilder.Entity<ProductPurchasePrices>(entity =>
            {
            });

            modelBuilder.Entity<ProductSerialNumbers>(entity =>
            {
            });

            modelBuilder.Entity<ProductSubstitutes>(entity =>
            {
            });

            modelBuilder.Entity<ProductUnitConversions>(entity =>
            {
            });

            modelBuilder.Entity<Products>(entity =>
            {
                entity.HasIndex(e => e.KayitDurumu)
                    .HasDatabaseName("IX_Products_KayitDurumu");

                entity.HasIndex(e => e.StokTuru)
                    .HasDatabaseName("IX_Products_StokTuru");

                entity.HasIndex(e => e.UrunKodu)
                    .HasDatabaseName("IX_Products_UrunKodu");
            });

            modelBuilder.Entity<ProductsLastCostPrices>(entity =>
            {
                // Order is BelgeTuru, BelgeId, StokKodu, so lookups by stock code alone cannot
                // seek this index even though its name mentions StokKodu.
                entity.HasIndex(e => new { e.BelgeTuru, e.BelgeId, e.StokKodu })
                    .HasDatabaseName("IX_ProductsLastCostPrices_StokKodu");
            });

            modelBuilder.Entity<ProjectAccounts>(entity =>
            {
            });

            modelBuilder.Entity<Provinces>(entity =>
            {
                entity.HasIndex(e => e.KayitDurumu)
                    .HasDatabaseName("IX_Provinces_KayitDurumu");
            });

            modelBuilder.Entity<SchemaVersion>(entity =>
            {
            });

            modelBuilder.Entity<SeedHistory>(entity =>
            {
                // Unique with a default generated name: a second history row with an existing
                // SeedKey is rejected by the database, and under the case-sensitive collation keys
                // differing only in letter case count as distinct.
                entity.HasIndex(e => e.SeedKey)
                    .IsUnique();
            });

            modelBuilder.Entity<Settings>(entity =>
            {
            });

            modelBuilder.Entity<StockDocDetails>(entity =>
            {
            });

            modelBuilder.Entity<StockDocs>(entity =>
            {
                // Not unique, so the same series and number may repeat, even on one date; the date
                // leads, which suits date-range scans narrowed further by series and number.
                entity.HasIndex(e => new { e.BelgeTarihi, e.BelgeSeri, e.BelgeNo })
                    .HasDatabaseName("IX_StockDocs_DocDateSeriesNo");

                entity.HasIndex(e => e.KayitDurumu)
                    .HasDatabaseName("IX_StockDocs_KayitDurumu");
            });

            modelBuilder.Entity<TablesChanges>(entity =>
            {
            });

            modelBuilder.Entity<TaxGroups>(entity =>
            {
            });

            modelBuilder.Entity<TaxInvoiceDetails>(entity =>
            {
            });

            modelBuilder.Entity<TaxInvoiceExtensions>(entity =>
            {
            });

            modelBuilder.Entity<TaxInvoicePayments>(entity =>
            {
            });

            modelBuilder.Entity<TaxInvoiceSendLogs>(entity =>
            {
            });

            modelBuilder.Entity<TaxInvoiceShippedGoods>(entity =>
            {
            });

            modelBuilder.Entity<TaxInvoices>(entity =>
            {
                // Start and end dates get separate indexes, so filters on either date alone can
                // seek, unlike the combined date index on invoice details.
                entity.HasIndex(e => e.BaslangicTarihi)
                    .HasDatabaseName("IX_TaxInvoices_BaslangicTarihi");

                entity.HasIndex(e => e.BitisTarihi)
                    .HasDatabaseName("IX_TaxInvoices_BitisTarihi");

                // FaturaNo is indexed without uniqueness, so duplicate invoice numbers are allowed
                // by the database.
                entity.HasIndex(e => e.FaturaNo)
                    .HasDatabaseName("IX_TaxInvoices_FaturaNo");

                entity.HasIndex(e => e.KayitDurumu)
                    .HasDatabaseName("IX_TaxInvoices_KayitDurumu");
            });

            modelBuilder.Entity<TaxMeasureUnits>(entity =>
            {
                entity.HasIndex(e => e.KayitDurumu)
                    .HasDatabaseName("IX_TaxMeasureUnits_KayitDurumu");
            });

            modelBuilder.Entity<Units>(entity =>
            {
                entity.HasIndex(e => e.KayitDurumu)
                    .HasDatabaseName("IX_Units_KayitDurumu");
            });

            modelBuilder.Entity<UserCompanies>(entity =>
            {
                // Each user may be linked to a given company only once; the index name is
                // generated by EF since none is specified.
                entity.HasIndex(e => new { e.UserId, e.CompanyId })
                    .IsUnique();
            });

            modelBuilder.Entity<UserFloatAccountPermission>(entity =>
            {
            });

            modelBuilder.Entity<UserSettings>(entity =>
            {
            });

            modelBuilder.Entity<Warehouses>(entity =>
            {
                entity.HasIndex(e => e.KayitDurumu)
                    .HasDatabaseName("IX_Warehouses_KayitDurumu");
            });
        }
    }
}
