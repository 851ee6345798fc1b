/*
 * The tests seed their own records and then drive the report service from the fixture's container.
 * They check the report data each form key yields, how templates are saved and looked up, PDF
 * output, and how the Excel import reads and validates a sheet. Seed builds one linked set of
 * records tagged with a random six-character string, so document numbers and codes are distinct in
 * the shared database and assertions can match on them. Template produces the serialized bytes the
 * service stores. Field reads header and line properties by reflection, because the report data
 * exposes them as plain objects.
 */
using System.Data;
using Belvivex.App.Modules.ImportModule.Services;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using FastReport.Export.PdfSimple;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Belvivex.App.Tests;

/// <summary>
/// Print and import jobs through the print module's services as Program registers them: a sale invoice, an order
/// and an accounting document saved through the model are printed with the chosen template or exported to PDF;
/// an Excel sheet is read into rows, validated (row errors) and its valid rows kept with their looked-up ids.
/// </summary>
[Collection("App")]
public class PrintImportTests
{
    /// <summary>
    /// Shared by every class in the App collection, so these tests run one at a time against the
    /// same database and container.
    /// </summary>
    private readonly AppFixture _app;

    public PrintImportTests(AppFixture app) => _app = app;

    /// <summary>
    /// Resolved from the container on each use, so every call goes through the service as
    /// registered.
    /// </summary>
    private IReportService Reports => _app.Services.GetRequiredService<IReportService>();

    /// <summary>One sale invoice, one order and one accounting document of a new customer; ids returned.</summary>
    private (long InvoiceId, long OrderId, long AccDocId, string PersonCode, string Tag) Seed()
    {
        // First six hex characters of a new GUID; each record kind prefixes its own letter, so the
        // tag "3fa9c1" gives invoice "I3fa9c1", order "O3fa9c1" and document "A3fa9c1".
        var tag = Guid.NewGuid().ToString("N").Substring(0, 6);
        using var db = _app.CreateDbContext();
        // The fixture's admin user, so InsertedByNavigation points at an existing row.
        var user = db.AccessUser.First(u => u.Id == _app.AdminId);
        // First throws if the fixture left no company, branch or fiscal year.
        var company = db.Companies.First();
        var branch = db.Branches.First();
        var year = db.FiscalYears.First();
        var customerType = new FloatAccountTypes { Company = company, Code = "T" + tag, Name = "مشتریان " + tag };
        // Ten digits taken from the first ten bytes of a new GUID, each reduced modulo 10; a byte
        // of 47 gives '7'.
        var person = new Persons { Company = company, Branch = branch, FloatAccountType = customerType, Code = "P" + tag, Name = "علی رضایی", NationalCode = string.Concat(Guid.NewGuid().ToByteArray().Take(10).Select(b => (char)('0' + b % 10))) };
        var customer = new FloatAccounts { Company = company, Branch = branch, FloatAccountType = customerType, Person = person, Code = "F" + tag, Name = "علی رضایی" };
        var unit = new Units { Code = "U" + tag, Name = "عدد " + tag };
        var product = new Products { Company = company, Branch = branch, FloatAccountType = customerType, Name = "کالا " + tag, Unit = unit, DefaultUnit = unit };
        var warehouse = new Warehouses { Name = "انبار " + tag, InsertedByNavigation = user };
        // One line of 3 at 50000, so Amount and TotalAmount are 150000 and the invoice report has
        // a single detail.
        var invoice = new Invoices
        {
            Company = company, Branch = branch, FiscalYear = year, Warehouse = warehouse, PersonFloatAccount = customer,
            DocNo = "I" + tag, DocDate = new DateTime(2025, 5, 1), InsertedByNavigation = user,
            InvoiceDetails = { new InvoiceDetails { Company = company, Branch = branch, FiscalYear = year, Product = product, Unit = unit, MainUnit = unit, Quantity = 3, CalculatedQuantity = 3, UnitPrice = 50000, Amount = 150000, TotalAmount = 150000 } },
        };
        // Adding the invoice also tracks the new customer, person, product, unit and warehouse it
        // reaches through navigations.
        db.Invoices.Add(invoice);
        // The totals of 200000 match the single detail below, 4 × 50000.
        var order = new Orders { Company = company, Branch = branch, FiscalYear = year, Warehouse = warehouse, PersonFloatAccount = customer, DocNo = "O" + tag, DocDate = new DateTime(2025, 5, 2), Amount = 200000, TotalAmount = 200000, InsertedByNavigation = user };
        db.Orders.Add(order);
        db.OrderDetails.Add(new OrderDetails { Order = order, Company = company, Branch = branch, FiscalYear = year, Product = product, Unit = unit, MainUnit = unit, Quantity = 4, CalculatedQuantity = 4, UnitPrice = 50000, Amount = 200000, TotalAmount = 200000 });
        var docType = new AccDocTypes { Code = "D" + tag, Name = "عمومی " + tag, IsActive = true, InsertDateTime = DateTime.Now };
        var account = new ChartOfAccounts { Code = "C" + tag, Key = "K" + tag, Name = "صندوق " + tag, Level = 1, IsActive = true };
        // Debit and credit totals of 1000 each are matched by the two lines that follow.
        var accDoc = new AccDocs { Company = company, Branch = branch, FiscalYear = year, AccDocType = docType, DocNo = "A" + tag, DocDate = new DateTime(2025, 5, 3), TotalDebit = 1000, TotalCredit = 1000, Description = "سند آزمایشی", InsertedByNavigation = user };
        db.AccDocs.Add(accDoc);
        db.AccDocDetails.Add(new AccDocDetails { AccDoc = accDoc, Company = company, Branch = branch, FiscalYear = year, ChartOfAccount = account, SortIndex = 1, Debit = 1000 });
        db.AccDocDetails.Add(new AccDocDetails { AccDoc = accDoc, Company = company, Branch = branch, FiscalYear = year, ChartOfAccount = account, SortIndex = 2, Credit = 1000 });
        // One SaveChanges writes the whole graph; the generated ids are read only after it.
        db.SaveChanges();
        // PersonCode is what the import test puts in its Person column so the lookup finds this
        // person.
        return (invoice.Id, order.Id, accDoc.Id, person.Code, tag);
    }

    /// <summary>A template with one page, one data band and one text, saved as the template designer saves it.</summary>
    private static byte[] Template(string text)
    {
        // A minimal FastReport report built in memory; Save serializes it into the bytes the
        // template store keeps.
        var report = new FastReport.Report();
        var page = new FastReport.ReportPage { Name = "Page1" };
        report.Pages.Add(page);
        var band = new FastReport.DataBand();
        page.Bands.Add(band);
        // Bracketed expressions such as [MainData.DocNo] are replaced with report data when the
        // report is prepared.
        band.Objects.Add(new FastReport.TextObject { Text = text });
        using var stream = new MemoryStream();
        report.Save(stream);
        return stream.ToArray();
    }

    /// <summary>
    /// A misspelled property name makes GetProperty return null, so the test fails with a null
    /// reference.
    /// </summary>
    private static object? Field(object header, string name) => header.GetType().GetProperty(name)!.GetValue(header);

    [Fact]
    public async Task Invoice_is_printed_with_the_chosen_template_and_exported_to_pdf()
    {
        var ids = Seed();
        // Appending the invoice id keeps this test's template the only one in the list, which
        // Assert.Single relies on.
        var formName = "FrmSaleInvoice_" + ids.InvoiceId;   // the template list of one form
        Assert.True(await Reports.SaveTemplateAsync(formName, Template("Invoice [MainData.DocNo] for [MainData.PersonName]")));
        var template = Assert.Single(await Reports.GetTemplatesAsync(formName));

        // Report data of the saved invoice, bound to the chosen template (as FrmPrintSelector does).
        var data = await Reports.GetReportDataAsync("FrmSaleInvoice", ids.InvoiceId);
        // The template id picks this exact template; a null result fails the next assertion.
        using var report = await Reports.PrepareReportAsync(formName, data, template.Id);
        Assert.NotNull(report);
        Assert.True(await report!.PrepareAsync());
        // Both expressions are resolved from the seeded invoice: its number "I" + tag and the
        // customer's name.
        Assert.Equal("Invoice I" + ids.Tag + " for علی رضایی", report.PreparedPages[0].Lines[0]);

        // A unique temp file name, so parallel or repeated runs do not overwrite each other's
        // output.
        var pdf = Path.Combine(Path.GetTempPath(), "invoice-" + Guid.NewGuid().ToString("N") + ".pdf");
        report.Export(new PDFSimpleExport(), pdf);
        var bytes = File.ReadAllBytes(pdf);
        // Every PDF file starts with the ASCII signature "%PDF".
        Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(bytes, 0, 4));
    }

    [Fact]
    public async Task Order_report_data_and_its_pdf_file()
    {
        var ids = Seed();
        var data = await Reports.GetReportDataAsync("FrmSaleOrder", ids.OrderId);
        // The header of order data exposes DocNo, which matches the seeded "O" + tag; the order
        // has a single line.
        Assert.Equal("O" + ids.Tag, Field(data.Header, "DocNo"));
        Assert.Single(data.Details);

        // Takes the order id; on failure the returned path is shown as the assertion message.
        var (success, path) = await Reports.GenerateSaleInvoiceInPdfAsync(ids.OrderId);
        Assert.True(success, path);
        Assert.True(new FileInfo(path).Length > 0);
    }

    [Fact]
    public async Task Accounting_document_report_data_has_its_lines()
    {
        var ids = Seed();
        // The "FrmAccDocList" key returns the document header plus both of its lines, the debit
        // and the credit.
        var data = await Reports.GetReportDataAsync("FrmAccDocList", ids.AccDocId);
        Assert.Equal("A" + ids.Tag, Field(data.Header, "DocNo"));
        Assert.Equal(2, data.Details.Count);
    }

    [Fact]
    public async Task Stock_document_report_lines_show_the_product_barcode()
    {
        // Seeds its own stock document rather than using Seed, because it needs a product with a
        // code and a barcode.
        var tag = Guid.NewGuid().ToString("N").Substring(0, 6);
        using var db = _app.CreateDbContext();
        var unit = new Units { Code = "U" + tag, Name = "عدد " + tag };
        var type = new FloatAccountTypes { Company = db.Companies.First(), Code = "T" + tag, Name = "کالا " + tag };
        var product = new Products { Company = type.Company, Branch = db.Branches.First(), FloatAccountType = type, Code = "P" + tag, Barcode = "B" + tag, Name = "کالا " + tag, Unit = unit, DefaultUnit = unit };
        // The warehouse sets InsertedBy as a plain id instead of a user navigation.
        var doc = new StockDocs { Company = type.Company, Branch = product.Branch, FiscalYear = db.FiscalYears.First(), Warehouse = new Warehouses { Name = "انبار " + tag, InsertedBy = _app.AdminId }, DocNo = "S" + tag, DocDate = new DateTime(2025, 5, 4) };
        // An input line of 2; the report's single detail should carry the product's barcode and
        // code.
        doc.StockDocDetails.Add(new StockDocDetails { Company = doc.Company, Branch = doc.Branch, FiscalYear = doc.FiscalYear, Product = product, Unit = unit, MainUnit = unit, Quantity = 2, CalculatedQuantity = 2, IsInput = true, InputQuantity = 2, CalculatedInputQuantity = 2 });
        db.StockDocs.Add(doc);
        db.SaveChanges();

        var data = await Reports.GetReportDataAsync("FrmStockDoc", doc.Id);
        var line = Assert.Single(data.Details);
        Assert.Equal("B" + tag, Field(line, "ProductBarcode"));
        Assert.Equal("P" + tag, Field(line, "ProductCode"));
    }

    [Fact]
    public async Task Invoice_and_order_report_lines_show_the_product_barcode()
    {
        var ids = Seed();
        using (var db = _app.CreateDbContext())
        {
            // Seed leaves the product without a code or barcode; the projected entity is tracked,
            // so SaveChanges stores the values set here.
            var product = db.InvoiceDetails.Where(d => d.InvoiceId == ids.InvoiceId).Select(d => d.Product).Single();
            product.Code = "P" + ids.Tag;
            product.Barcode = "B" + ids.Tag;
            db.SaveChanges();
        }

        // The invoice and the order share this product, so both reports should show the same
        // barcode.
        var invoice = await Reports.GetReportDataAsync("FrmSaleInvoice", ids.InvoiceId);
        Assert.Equal("B" + ids.Tag, Field(Assert.Single(invoice.Details), "ProductBarcode"));
        var order = await Reports.GetReportDataAsync("FrmSaleOrder", ids.OrderId);
        Assert.Equal("B" + ids.Tag, Field(Assert.Single(order.Details), "ProductBarcode"));
    }

    [Fact]
    public async Task Received_cheque_report_names_the_cheque_type()
    {
        var ids = Seed();
        long checkId;
        using (var db = _app.CreateDbContext())
        {
            var invoice = db.Invoices.Single(i => i.Id == ids.InvoiceId);
            // Company, branch, year and float account are copied from the seeded invoice so the
            // cheque belongs to the same customer.
            var check = AppFixture.Filled(new CheckRecs
            {
                CompanyId = invoice.CompanyId, BranchId = invoice.BranchId, FiscalYearId = invoice.FiscalYearId, RecordStatusTypeId = 1, CheckFormatId = 1,
                CheckTypeId = (long)Belvivex.Core.Constants.AppEnums.CheckType.Normal, CheckRecStatusTypeId = (long)Belvivex.Core.Constants.AppEnums.CheckRecStatusEnum.Received,
                DocNo = "R" + ids.Tag, DocDate = new DateTime(2025, 5, 5), DueDate = new DateTime(2025, 6, 5), FloatAccountId = invoice.PersonFloatAccountId, BankName = "ملت", SerialNumber = "R" + ids.Tag, Amount = 1000000
            });
            db.CheckRecs.Add(check);
            db.SaveChanges();
            checkId = check.Id;
        }

        var data = await Reports.GetReportDataAsync("FrmCheckRec", checkId);
        // CheckTypeName holds the type's display name, not its id.
        Assert.Equal("چک عادی", Field(data.Header, "CheckTypeName"));
    }

    [Fact]
    public async Task Template_lookup_keeps_to_the_form_and_its_default()
    {
        // A random form name, so the template list starts empty for this test.
        var formName = "FrmTemplateRules_" + Guid.NewGuid().ToString("N").Substring(0, 6);
        Assert.False(await Reports.SaveTemplateAsync(formName, new byte[0]));     // empty templates are refused
        Assert.True(await Reports.SaveTemplateAsync(formName, Template("x")));
        // The only template saved for this form.
        var id = Assert.Single(await Reports.GetTemplatesAsync(formName)).Id;

        Assert.Null(await Reports.GetTemplateAsync(formName));                   // a new template is not the default
        // Lookup by id succeeds for the form the template was saved under.
        Assert.NotNull(await Reports.GetTemplateAsync(formName, id));
        Assert.Null(await Reports.GetTemplateAsync("FrmOtherForm", id));         // another form's template id
    }

    [Fact]
    public async Task Unknown_form_gives_empty_report_data()
    {
        // An unknown form key yields a null header and empty details instead of an exception.
        var data = await Reports.GetReportDataAsync("FrmNoSuchForm", 1);
        Assert.Null(data.Header);
        Assert.Empty(data.Details);
    }

    [Fact]
    public async Task Import_reads_the_sheet_shows_row_errors_and_keeps_valid_rows()
    {
        var ids = Seed();
        // A unique temp workbook path for this run.
        var file = Path.Combine(Path.GetTempPath(), "import-" + Guid.NewGuid().ToString("N") + ".xlsx");
        using (var workbook = new ClosedXML.Excel.XLWorkbook())
        {
            var sheet = workbook.Worksheets.Add("Data");
            // The first row supplies the column names the configuration refers to.
            sheet.Cell(1, 1).Value = "Code"; sheet.Cell(1, 2).Value = "Qty"; sheet.Cell(1, 3).Value = "Email"; sheet.Cell(1, 4).Value = "Person";
            // A valid row: a code, an integer, an email and the seeded person's code.
            sheet.Cell(2, 1).Value = "A1"; sheet.Cell(2, 2).Value = "5"; sheet.Cell(2, 3).Value = "a@b.com"; sheet.Cell(2, 4).Value = ids.PersonCode;
            // Breaks every rule: the required code is empty, "x" is not an int, "bad" is not an
            // email, and no person has the code "NOBODY".
            sheet.Cell(3, 1).Value = ""; sheet.Cell(3, 2).Value = "x"; sheet.Cell(3, 3).Value = "bad"; sheet.Cell(3, 4).Value = "NOBODY";
            workbook.SaveAs(file);
        }

        var service = new ExcelToGridService(_app.Services.GetRequiredService<IDbContextFactory<DBContext>>());
        DataTable table = service.ReadExcelToDataTable(file);
        // The header row becomes the columns, so only the two data rows are counted.
        Assert.Equal(2, table.Rows.Count);

        // The Person column is a foreign key resolved by looking up prs.Persons by Code, with Name
        // as its display field.
        var config = new TableConfig
        {
            Columns =
            {
                new ColumnConfig { ExcelColumn = "Code", DatabaseField = "Code", IsRequired = true, DataType = "string" },
                new ColumnConfig { ExcelColumn = "Qty", DatabaseField = "Qty", DataType = "int" },
                new ColumnConfig { ExcelColumn = "Email", DatabaseField = "Email", DataType = "email" },
                new ColumnConfig { ExcelColumn = "Person", DatabaseField = "PersonId", IsForeignKey = true },
            },
            ForeignKeys = { new ForeignKeyConfig { DatabaseField = "PersonId", ReferencedTable = "Persons", LookupField = "Code", DisplayField = "Name", Schema = "prs" } },
        };
        var result = await service.ValidateDataWithConfigAsync(table, config, new Dictionary<string, Dictionary<object, string>>());

        var valid = Assert.Single(result.ValidItems);
        Assert.Equal("A1", valid["Code"]);
        // A valid row gains a "PersonId_Id" entry carrying the id the lookup found.
        Assert.True(valid.ContainsKey("PersonId_Id"));
        var error = Assert.Single(result.Errors);
        Assert.Equal(2, error.RowNumber);     // the second data row
        Assert.Equal(4, error.Errors.Count);   // required, not an int, not an email, person not found
    }

    [Fact] // job: an order's maturity calculation is listed in FrmOrderMaturitySelector (as the sale order opens it) and the selected one goes to printing
    public void Order_maturity_calculation_is_listed_and_handed_to_printing()
    {
        var ids = Seed();
        long calculationId;
        using (var db = _app.CreateDbContext())
        {
            var order = db.Orders.Single(o => o.Id == ids.OrderId);
            // A 45-day calculation for the seeded order; the grid row is matched on its Id and
            // MaturityDays.
            var calculation = new OrderMaturityCalculations { CompanyId = order.CompanyId, BranchId = order.BranchId, FiscalYearId = order.FiscalYearId, OrderId = order.Id, MaturityDays = 45, TotalAmount = 200000, IsActive = true, MaturityDate = new DateTime(2025, 6, 16), EffectiveFromDate = order.DocDate, DocDate = order.DocDate, InsertServerDateTime = DateTime.Now };
            db.OrderMaturityCalculations.Add(calculation);
            db.SaveChanges();
            calculationId = calculation.Id;
        }

        long printedId = 0;
        Ui.Run(() =>
        {
            using var selector = new Belvivex.App.Forms.sp.OrderPaymentMaturity.FrmOrderMaturitySelector(_app.Services.GetRequiredService<IDbContextFactory<DBContext>>(), Reports, ids.OrderId);
            selector.Show();
            var grid = Ui.Descendants(selector).OfType<DataGridView>().First();
            // Polls until the grid lists the new calculation; on timeout the assertion fails with
            // the given message.
            Assert.True(Ui.PumpUntil(() => grid.Rows.Cast<DataGridViewRow>().Any(r => Equals(r.Cells["Id"].Value, calculationId) && Equals(r.Cells["MaturityDays"].Value, 45))), "calculation not listed");
            // A WinForms timer ticks on the UI thread while PreviewAsync is awaited; on each tick
            // it records the record id of any open print selector and closes it.
            var printSelector = new System.Windows.Forms.Timer { Interval = 150 };
            printSelector.Tick += (_, _) =>
            {
                // ToList copies the open forms first, because closing a form changes
                // Application.OpenForms during the loop.
                foreach (var form in Application.OpenForms.OfType<Belvivex.App.Modules.PrintModule.Forms.FrmPrintSelector>().ToList())
                {
                    printedId = Ui.Field<long>(form, "_recordId");
                    form.Close();
                }
            };
            printSelector.Start();
            Ui.Wait((Task)Ui.Call(selector, "PreviewAsync")!);
            // Stops the timer so it does not keep firing after the preview has finished.
            printSelector.Stop();
        });
        // The print selector must receive the calculation's id, not the order's id.
        Assert.Equal(calculationId, printedId);
    }
}
