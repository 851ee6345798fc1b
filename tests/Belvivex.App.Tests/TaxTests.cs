using System.Diagnostics;
using Belvivex.App.Dtos;
using Belvivex.App.Modules.TaxModule.Configs;
using Belvivex.App.Modules.TaxModule.Enums;
using Belvivex.App.Modules.TaxModule.Factories.DtoBuilders;
using Belvivex.App.Modules.TaxModule.Forms;
using Belvivex.App.Modules.TaxModule.Services;
using Belvivex.App.Modules.TaxModule.ViewModels;
using Belvivex.App.Common.Enums;
using Belvivex.App.Forms.Common;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using TaxCollectData.Library.Algorithms;
using TaxCollectData.Library.Providers;
using Xunit;

namespace Belvivex.App.Tests;

/// <summary>
/// Tax module (part tax): settings, taking sale invoices over into tax invoices, sending (packet built,
/// signed with a real RSA key, encrypted), inquiry, correction/return/cancellation records and the
/// person/memory-id inquiries, through the module's services as Program registers them, and the tax invoice list's
/// jobs (search, print, export, edit draft, correction, return) through the list as the menu opens it, on the App
/// fixture's database. The national tax server is the local stand-in of stubs/TaxCollectData.
/// </summary>
[Collection("App")]
public class TaxTests : IDisposable
{
    private readonly AppFixture _app;
    private readonly string _tag = Guid.NewGuid().ToString("N").Substring(0, 6);
    private readonly string _dir = Path.Combine(Path.GetTempPath(), "taxtests_" + Guid.NewGuid().ToString("N").Substring(0, 8));
    private readonly IDbContextFactory<DBContext> _factory;
    private readonly long _saleInvoiceId;
    private readonly Guid _saleUniqueId = Guid.NewGuid();

    public TaxTests(AppFixture app)
    {
        _app = app;
        _factory = app.Services.GetRequiredService<IDbContextFactory<DBContext>>();
        Directory.CreateDirectory(_dir);
        Environment.SetEnvironmentVariable("TAXCOLLECT_SERVER_STORE", Path.Combine(_dir, "server.json"));
        using var db = _app.CreateDbContext();
        long companyId = Session.Current.CompanyId, branchId = Session.Current.BranchId, yearId = Session.Current.FiscalYearId;

        var customers = new FloatAccountTypes { CompanyId = companyId, Code = "T" + _tag, Name = "مشتریان " + _tag };
        var person = new Persons { CompanyId = companyId, BranchId = branchId, FloatAccountType = customers, Code = "P" + _tag, Name = "علی رضایی " + _tag, NationalCode = _tag, EconomicCode = "12345678901", TaxPayerTypeId = 2 };
        var customer = new FloatAccounts { CompanyId = companyId, BranchId = branchId, FloatAccountType = customers, Person = person, Code = "F" + _tag, Name = "علی رضایی " + _tag };
        var piece = new Units { Code = "U" + _tag, Name = "عدد " + _tag, CodeInTaxSystem = "1627" };
        var product = new Products { CompanyId = companyId, BranchId = branchId, FloatAccountType = customers, Code = "K" + _tag, Name = "کالا " + _tag, Unit = piece, DefaultUnit = piece, CodeInTaxSystem = "2720000114542" };
        db.AddRange(customer, product);
        db.SaveChanges();
        var warehouse = new Warehouses { CompanyId = companyId, BranchId = branchId, Name = "انبار " + _tag, IsActive = true, InsertedBy = _app.AdminId };
        db.Warehouses.Add(warehouse);
        db.SaveChanges();

        // A saved sale invoice (two lines, 9% VAT) as the sale invoice form leaves it.
        var sale = new Invoices
        {
            CompanyId = companyId, BranchId = branchId, FiscalYearId = yearId, WarehouseId = warehouse.Id, PersonFloatAccountId = customer.Id,
            DocNo = "T" + _tag, DocDate = DateTime.Today, InvoiceTypeId = 1, UniqueId = _saleUniqueId,
            Amount = 300000, AfterDiscountAmount = 300000, TaxAmount = 27000, TotalAmount = 327000
        };
        sale.InvoiceDetails.Add(new InvoiceDetails { ProductId = product.Id, UnitId = piece.Id, MainUnitId = piece.Id, Quantity = 2, UnitPrice = 100000, Amount = 200000, AfterDiscountAmount = 200000, TaxPercent = 9, TaxAmount = 18000, TotalAmount = 218000, CompanyId = companyId, BranchId = branchId, FiscalYearId = yearId });
        sale.InvoiceDetails.Add(new InvoiceDetails { ProductId = product.Id, UnitId = piece.Id, MainUnitId = piece.Id, Quantity = 1, UnitPrice = 100000, Amount = 100000, AfterDiscountAmount = 100000, TaxPercent = 9, TaxAmount = 9000, TotalAmount = 109000, CompanyId = companyId, BranchId = branchId, FiscalYearId = yearId });
        db.Invoices.Add(sale);

        // The settings rows the seed script (Resources/Sql/Seed/000100_tax_settings.sql) creates.
        foreach (var name in new[] { TaxSettingKeys.CompanyName, TaxSettingKeys.ApiUrl, TaxSettingKeys.MemoryId, TaxSettingKeys.EconomicCode, TaxSettingKeys.CertificatePath,
                     TaxSettingKeys.PrivateKeyPath, TaxSettingKeys.PrivateKeyContent, TaxSettingKeys.DefaultInty, TaxSettingKeys.DefaultInp, TaxSettingKeys.DefaultIns, TaxSettingKeys.DefaultSetm })
            if (!db.TaxSettings.Any(s => s.SettingName == name))
                db.TaxSettings.Add(new TaxSettings { SettingName = name, SettingValue = "", SettingTitle = name, Description = name });
        db.SaveChanges();
        _saleInvoiceId = sale.Id;
        Provider().InvalidateCache();
    }

    public void Dispose()
    {
        Provider().InvalidateCache();
    }

    // The services as Program.RegisterServices wires them.
    private ITaxSettingsProvider Provider() => _app.Services.GetRequiredService<ITaxSettingsProvider>();
    private ITaxInvoiceService InvoiceService() => _app.Services.GetRequiredService<ITaxInvoiceService>();
    private ITaxService TaxService() => _app.Services.GetRequiredService<ITaxService>();
    private IInvoiceFetchService FetchService() => _app.Services.GetRequiredService<IInvoiceFetchService>();

    /// <summary>Taxpayer key and certificate as the tax portal issues them (PKCS#8 PEM + X.509).</summary>
    private (string key, string cert) MakeKeys(string name)
    {
        var key = Path.Combine(_dir, name + ".key");
        var cert = Path.Combine(_dir, name + ".crt");
        var p = Process.Start(new ProcessStartInfo("openssl", $"req -x509 -newkey rsa:2048 -nodes -keyout {key} -out {cert} -days 30 -subj /CN=taxpayer")
        { UseShellExecute = false, RedirectStandardError = true })!;
        p.StandardError.ReadToEnd();
        p.WaitForExit();
        return (key, cert);
    }

    private async Task SaveSettingsAsync(string key, string cert)
    {
        await _app.Services.GetRequiredService<ITaxSettingsService>().SaveAsync(new TaxSettingsDto
        {
            CompanyName = "شرکت نمونه", ApiUrl = "https://tp.tax.gov.ir/requestsmanager/api/v2", MemoryId = "A1B2C3",
            EconomicCode = "10101010101", CertificatePath = cert, PrivateKeyPath = key, PrivateKeyContent = File.ReadAllText(key),
            DefaultInty = "1", DefaultInp = "1", DefaultIns = "1", DefaultSetm = "1"
        });
        Provider().InvalidateCache();
    }

    private async Task<TaxInvoices> FetchedInvoiceAsync()
    {
        await FetchService().FetchAsync(new FetchInvoiceRequestDto { SourceInvoiceId = _saleInvoiceId, SourceUniqueId = _saleUniqueId });
        return (await InvoiceService().GetInvoiceBySourceIdAsync(_saleInvoiceId))!;
    }

    /// <summary>
    /// A copy of the sale invoice (a later id) is taken over first, then the sale invoice: of the two tax invoices the
    /// one whose id differs from its sale invoice's is given, so a job that takes one id for the other shows.
    /// </summary>
    private async Task<TaxInvoices> TakenOverUnderOtherIdAsync()
    {
        long copyId;
        using (var db = _app.CreateDbContext())
        {
            var copy = db.Invoices.AsNoTracking().Include(i => i.InvoiceDetails).Single(i => i.Id == _saleInvoiceId);
            copy.Id = 0;
            copy.DocNo = "W" + _tag;
            copy.UniqueId = Guid.NewGuid();
            foreach (var line in copy.InvoiceDetails) { line.Id = 0; line.InvoiceId = 0; }
            db.Invoices.Add(copy);
            db.SaveChanges();
            await FetchService().FetchAsync(new FetchInvoiceRequestDto { SourceInvoiceId = copy.Id, SourceUniqueId = copy.UniqueId });
            copyId = copy.Id;
        }
        return new[] { (await InvoiceService().GetInvoiceBySourceIdAsync(copyId))!, await FetchedInvoiceAsync() }.First(t => t.Id != t.SourceInvoiceId);
    }

    /// <summary>That invoice sent, with the approval status the tax system answers (a buyer without economic code needs no reaction).</summary>
    private async Task<TaxInvoices> SentAndApprovedAsync()
    {
        var (key, cert) = MakeKeys("r");
        await SaveSettingsAsync(key, cert);
        using (var db = _app.CreateDbContext())
        {
            db.Persons.Single(p => p.Code == "P" + _tag).EconomicCode = "";
            db.SaveChanges();
        }
        return await SendAndApproveAsync(await TakenOverUnderOtherIdAsync());
    }

    private async Task<TaxInvoices> SendAndApproveAsync(TaxInvoices invoice)
    {
        Assert.True((await TaxService().SendInvoiceAsync(invoice)).Success);
        var sent = (await InvoiceService().GetInvoiceByIdAsync(invoice.Id))!;
        await InvoiceService().UpdateApprovalStatusAsync(sent.Id, (await TaxService().GetTaxApi().InquiryInvoiceStatusAsync(new List<string> { sent.Taxid })).Single().InvoiceStatus);
        return sent;
    }

    /// <summary>
    /// The tax invoice list as the menu opens it; `job` clicks its toolbar buttons with the invoice chosen (each click
    /// pumps until its condition holds). Message boxes are answered yes/OK (texts kept in `messages`); a dialog a
    /// button opens is handed to `dialog` at each tick until it says it is done.
    /// </summary>
    private static void OnList(long invoiceId, List<string> messages, Func<Form, bool> dialog, Action<Action<string, Func<bool>>> job) => Ui.Run(() =>
    {
        using var list = Belvivex.App.Utilities.FormFactory.CreateTaxInvoiceListForm();
        list.Show();
        var grid = Ui.Field<DataGridView>(list, "dgvInvoices");
        DataGridViewRow? Row() => grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => (r.DataBoundItem as TaxInvoiceListViewModel)?.Id == invoiceId);
        Assert.True(Ui.PumpUntil(() => Row() != null), "tax invoice not listed");
        var done = new Dictionary<Form, DateTime>();
        using var dialogs = new System.Windows.Forms.Timer { Interval = 150 };
        dialogs.Tick += (_, _) =>
        {
            foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && f is not FrmCustomMessageBox).ToList())
            {
                try
                {
                    if (!done.ContainsKey(form) && dialog(form)) done[form] = DateTime.Now;
                }
                catch (Exception ex)
                {
                    messages.Add(form.GetType().Name + ": " + ex.Message);
                    done[form] = DateTime.MinValue;
                }
                // A dialog the job could not go through (it threw, or a refused save left it open) is closed, so the
                // job's condition fails instead of waiting behind it.
                if (done.TryGetValue(form, out var since) && DateTime.Now - since > TimeSpan.FromSeconds(15))
                    form.Close();
            }
        };
        dialogs.Start();
        using (MessageBoxes.Answer(messages))
            job((button, until) =>
            {
                grid.CurrentCell = Row()!.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
                Ui.Field<ToolStripButton>(list, button).PerformClick();
                Assert.True(Ui.PumpUntil(until, 30000), button + ": " + string.Join(" / ", messages));
            });
    });

    /// <summary>Types into a grid cell as a user does: the cell's editor, then the edit ends.</summary>
    private static void Type(DataGridView grid, string column, string text)
    {
        grid.CurrentCell = grid.Rows[0].Cells[column];
        grid.BeginEdit(true);
        grid.EditingControl.Text = text;
        grid.EndEdit();
    }

    // Job: tax settings — enter and save, read back.
    [Fact]
    public async Task Settings_are_saved_and_read_back()
    {
        var (key, cert) = MakeKeys("s");
        await SaveSettingsAsync(key, cert);
        var read = await Provider().GetSettingsAsync();
        Assert.Equal("A1B2C3", read.MemoryId);
        Assert.Equal("10101010101", read.EconomicCode);
        Assert.Equal(key, read.PrivateKeyPath);
        Assert.True(TaxService().IsConfigured());
    }

    // Job: build tax invoices from saved sale invoices (transfer).
    [Fact]
    public async Task Sale_invoice_is_taken_over_once_with_its_lines()
    {
        Assert.Contains(await FetchService().GetReadyInvoicesAsync(), r => r.Id == _saleInvoiceId);
        var invoice = await FetchedInvoiceAsync();
        Assert.Equal(_saleInvoiceId, invoice.SourceInvoiceId);
        Assert.Equal(1, invoice.Ins);
        Assert.Equal((int)TaxEnums.SendStatus.NotSent, invoice.SendStatusId);
        Assert.Equal(2, invoice.TaxInvoiceDetails.Count);
        Assert.Equal(327000, invoice.Tbill);
        Assert.Equal("12345678901", invoice.Tinb);
        Assert.DoesNotContain(await FetchService().GetReadyInvoicesAsync(), r => r.Id == _saleInvoiceId);
    }

    // Job: deleting tax invoices: the taken-over invoice (not sent) stays, a record set by hand to status 2 without a
    // tax id is removed; the result names the invoices that stayed, not the removed one.
    [Fact]
    public async Task Delete_names_the_invoices_that_stay()
    {
        var kept = await FetchedInvoiceAsync();
        var draftId = (await InvoiceService().CreateCancellationRecordAsync(kept.Id))!.Value;
        await InvoiceService().UpdateSendStatusAsync(new List<long> { draftId }, 2);

        Assert.Equal(new[] { kept.Id }, (await InvoiceService().DeleteInvoicesAsync(new List<long> { kept.Id })).NonDeletableIds);
        var result = await InvoiceService().DeleteInvoicesAsync(new List<long> { kept.Id, draftId });
        Assert.Equal(1, result.DeletedCount);
        Assert.Equal(new[] { kept.Id }, result.NonDeletableIds);
        Assert.Null(await InvoiceService().GetInvoiceByIdAsync(draftId));
    }

    // Job: send to the tax system and inquire (signed, encrypted packet; state kept on the invoice and the send log).
    [Fact]
    public async Task Sent_invoice_is_accepted_and_its_status_inquired()
    {
        var (key, cert) = MakeKeys("k");
        await SaveSettingsAsync(key, cert);
        var invoice = await FetchedInvoiceAsync();

        var result = await TaxService().SendInvoiceAsync(invoice);

        Assert.True(result.Success, result.Message);
        var saved = (await InvoiceService().GetInvoiceByIdAsync(invoice.Id))!;
        Assert.Equal((int)TaxSendStatus.Success, saved.SendStatusId);
        Assert.Equal(22, saved.Taxid.Length);
        Assert.False(string.IsNullOrEmpty(saved.ReferenceNumber));
        var status = await TaxService().GetTaxApi().InquiryInvoiceStatusAsync(new List<string> { saved.Taxid });
        Assert.Equal(nameof(TaxEnums.ApprovalStatus.AWAITING_REACTION), status.Single().InvoiceStatus);
        await Task.Delay(500);
        using var db = _factory.CreateDbContext();
        Assert.Contains(db.TaxInvoiceSendLogs, l => l.TaxInvoiceId == invoice.Id && l.IsSuccess);
    }

    // Rule: a packet signed with a key that does not belong to the certificate is refused; the invoice keeps the error.
    [Fact]
    public async Task Packet_signed_with_a_foreign_key_is_refused()
    {
        var (key, _) = MakeKeys("a");
        var (_, otherCert) = MakeKeys("b");
        await SaveSettingsAsync(key, otherCert);
        var invoice = await FetchedInvoiceAsync();

        var result = await TaxService().SendInvoiceAsync(invoice);

        Assert.False(result.Success);
        Assert.Equal((int)TaxSendStatus.Error, (await InvoiceService().GetInvoiceByIdAsync(invoice.Id))!.SendStatusId);
    }

    // Job: return of a sent invoice and its cancellation, accepted as referring to it.
    [Fact]
    public async Task Return_and_cancellation_refer_to_the_sent_invoice()
    {
        var (key, cert) = MakeKeys("c");
        await SaveSettingsAsync(key, cert);
        var invoice = await FetchedInvoiceAsync();
        Assert.True((await TaxService().SendInvoiceAsync(invoice)).Success);
        var sent = (await InvoiceService().GetInvoiceByIdAsync(invoice.Id))!;

        var returnId = await InvoiceService().CreateReturnRecordAsync(sent.Id, sent.TaxInvoiceDetails.Take(1).ToList());
        Assert.NotNull(returnId);
        var ret = (await InvoiceService().GetInvoiceByIdAsync(returnId!.Value))!;
        Assert.Equal(4, ret.Ins);
        Assert.Equal(sent.Taxid, ret.Irtaxid);
        var returned = await TaxService().SendInvoiceAsync(ret);
        Assert.True(returned.Success, returned.Message);

        var cancelId = await InvoiceService().CreateCancellationRecordAsync(sent.Id);
        Assert.NotNull(cancelId);
        var cancel = (await InvoiceService().GetInvoiceByIdAsync(cancelId!.Value))!;
        Assert.Equal(3, cancel.Ins);
        Assert.True((await TaxService().SendInvoiceAsync(cancel)).Success);
        var status = await TaxService().GetTaxApi().InquiryInvoiceStatusAsync(new List<string> { sent.Taxid });
        Assert.Equal("CANCELED", status.Single().InvoiceStatus);
    }

    // Rule: a cancellation record's totals are the sums of its lines, which carry the original's amounts negated.
    [Fact]
    public async Task Cancellation_totals_agree_with_its_lines()
    {
        var invoice = await FetchedInvoiceAsync();
        var cancel = (await InvoiceService().GetInvoiceByIdAsync((await InvoiceService().CreateCancellationRecordAsync(invoice.Id))!.Value))!;
        Assert.Equal(-327000, cancel.TaxInvoiceDetails.Sum(d => d.Tsstam));
        Assert.Equal(cancel.TaxInvoiceDetails.Sum(d => d.Tsstam), cancel.Tbill);
        Assert.Equal(cancel.TaxInvoiceDetails.Sum(d => d.Vam), cancel.Tvam);
    }

    // Job: revocation copy of a sent invoice dated more than 12 days ago (article 9): the copy takes a number of its
    // own and the second date, the original is marked revoked.
    [Fact]
    public async Task Revocation_of_an_invoice_older_than_12_days_marks_it_and_dates_its_copy()
    {
        var invoice = await FetchedInvoiceAsync();
        using (var db = _app.CreateDbContext())
        {
            var sent = db.TaxInvoices.Single(t => t.Id == invoice.Id);
            sent.Taxid = "A1B2C3" + _tag;
            sent.Indatim = DateTimeOffset.UtcNow.AddDays(-13).ToUnixTimeMilliseconds();
            db.SaveChanges();
        }
        var copy = (await InvoiceService().GetInvoiceByIdAsync((await InvoiceService().RevokeCopyAsync(invoice.Id))!.Value))!;
        Assert.Equal(3, copy.Ins);
        Assert.NotNull(copy.Indati2m);
        Assert.True((await InvoiceService().GetInvoiceByIdAsync(invoice.Id))!.IsRevoked);
    }

    // Job: correction of a sent invoice (ins 2, naming the original's tax id), sent and accepted.
    [Fact]
    public async Task Correction_refers_to_the_sent_invoice_and_is_accepted()
    {
        var (key, cert) = MakeKeys("f");
        await SaveSettingsAsync(key, cert);
        var invoice = await FetchedInvoiceAsync();
        Assert.True((await TaxService().SendInvoiceAsync(invoice)).Success);
        var sent = (await InvoiceService().GetInvoiceByIdAsync(invoice.Id))!;

        var correctionId = await InvoiceService().CreateCorrectionRecordAsync(sent.Id, sent);
        var correction = (await InvoiceService().GetInvoiceByIdAsync(correctionId!.Value))!;
        Assert.Equal(2, correction.Ins);
        Assert.Equal(sent.Taxid, correction.Irtaxid);
        Assert.Equal(2, correction.TaxInvoiceDetails.Count);
        var result = await TaxService().SendInvoiceAsync(correction);
        Assert.True(result.Success, result.Message);
    }

    // Rule: a cancellation without the original's tax id is not sent.
    [Fact]
    public async Task Cancellation_without_original_tax_id_is_not_sent()
    {
        var (key, cert) = MakeKeys("d");
        await SaveSettingsAsync(key, cert);
        var invoice = await FetchedInvoiceAsync();
        invoice.Ins = 3;
        invoice.Irtaxid = null;
        await Assert.ThrowsAsync<InvalidOperationException>(() => TaxService().SendInvoiceAsync(invoice));
    }

    // Job: inquiry of a person by economic code, and of the memory id.
    [Fact]
    public async Task Person_and_memory_id_inquiries_answer_for_the_code_asked()
    {
        var (key, cert) = MakeKeys("e");
        await SaveSettingsAsync(key, cert);
        var api = TaxService().GetTaxApi();
        Assert.Equal("12345678901", api.GetTaxpayer("12345678901").EconomicCode);
        Assert.Contains("404", Assert.ThrowsAny<Exception>(() => api.GetTaxpayer("12")).Message);
        Assert.Equal("A1B2C3", api.GetFiscalInformation("a1b2c3").MemoryId);
    }

    // Job: the tax invoice list (as the menu opens it) finds an invoice with the toolbar's search (its X lists all again), prints the chosen
    // invoice (its source sale invoice) and exports its rows with the toolbar's Excel and PDF buttons.
    [Fact]
    public async Task Tax_invoice_list_prints_and_exports_the_chosen_invoice()
    {
        // One of the two tax invoices has an id other than its sale invoice's: that one is printed, and a print by
        // the tax invoice's own id would show.
        var invoice = await TakenOverUnderOtherIdAsync();
        var xlsx = Path.Combine(_dir, "list.xlsx");
        var pdf = Path.Combine(_dir, "list.pdf");
        object? printed = null;
        var searchErrors = new List<string>();
        Ui.Run(() =>
        {
            using var list = Belvivex.App.Utilities.FormFactory.CreateTaxInvoiceListForm();
            list.Show();
            var grid = Ui.Field<DataGridView>(list, "dgvInvoices");
            Assert.True(Ui.PumpUntil(() => grid.Rows.Cast<DataGridViewRow>().Any(r => (r.DataBoundItem as Belvivex.App.Modules.TaxModule.ViewModels.TaxInvoiceListViewModel)?.Id == invoice.Id)), "tax invoice not listed");
            // The toolbar's search lists the invoice found by its number.
            var toolbar = Ui.Field<Belvivex.App.Controls.BaseToolbar>(list, "toolbar");
            toolbar.TxtLiveSearch.Text = invoice.InvoiceNumber.ToString();
            using (MessageBoxes.Answer(searchErrors))
            {
                toolbar.BtnSearch.PerformClick();
                Ui.PumpUntil(() => grid.Rows.Count == 1 || searchErrors.Count > 0);
            }
            Assert.Empty(searchErrors);
            Assert.Equal(invoice.Id, ((Belvivex.App.Modules.TaxModule.ViewModels.TaxInvoiceListViewModel)grid.Rows.Cast<DataGridViewRow>().Single().DataBoundItem).Id);
            // The cancel-search (X) button empties the search and lists all invoices again (both taken over).
            toolbar.BtnCancelSearch.PerformClick();
            Assert.True(Ui.PumpUntil(() => grid.Rows.Count >= 2), "cancel search did not list all invoices");
            Assert.Equal("", toolbar.TxtLiveSearch.Text);
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().First(r => (r.DataBoundItem as Belvivex.App.Modules.TaxModule.ViewModels.TaxInvoiceListViewModel)?.Id == invoice.Id)
                .Cells.Cast<DataGridViewCell>().First(c => c.Visible);

            // The print selector's data is read and the selector closed; a save dialog is given the file to write.
            var target = "";
            var answered = new HashSet<Form>();
            var dialogs = new System.Windows.Forms.Timer { Interval = 150 };
            dialogs.Tick += (_, _) =>
            {
                foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form is Belvivex.App.Modules.PrintModule.Forms.FrmPrintSelector selector)
                    {
                        printed = Ui.Field<Belvivex.App.Modules.PrintModule.Services.ReportResult>(selector, "_reportResult").Header;
                        selector.Close();
                    }
                    else if (form.GetType().FullName == "System.Windows.Forms.CommonDialog+DialogForm" && form.Visible && answered.Add(form))
                    {
                        // Mono's save dialog: the file name typed into its box, then its Save button.
                        var fileDialog = Ui.Field<FileDialog>(form, "owner");
                        T Part<T>(string name) => (T)typeof(FileDialog).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)!.GetValue(fileDialog)!;
                        Part<ComboBox>("fileNameComboBox").Text = target;
                        Part<Button>("openSaveButton").PerformClick();
                    }
                }
            };
            dialogs.Start();
            Ui.Wait((Task)Ui.Call(list, "BtnPreview_ClickAsync")!);
            target = xlsx;
            toolbar.BtnToExcel.PerformClick();
            target = pdf;
            toolbar.BtnToPDF.PerformClick();
            dialogs.Stop();
        });

        Assert.Equal(invoice.SourceInvoiceId == _saleInvoiceId ? "T" + _tag : "W" + _tag, printed!.GetType().GetProperty("DocNo")!.GetValue(printed));
        using (var workbook = new ClosedXML.Excel.XLWorkbook(xlsx))
            Assert.True(workbook.Worksheet(1).LastRowUsed()!.RowNumber() >= 2);
        Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(pdf), 0, 4));
    }

    // Job: preparing a taken-over invoice from the list (edit draft): the form's grid shows its lines, the notes typed
    // (nti1, nti2) are saved and shown again when the draft is reopened.
    [Fact]
    public async Task Draft_is_prepared_from_the_list_with_its_lines_shown()
    {
        var invoice = await FetchedInvoiceAsync();
        var messages = new List<string>();
        var shown = new List<object>();
        var reopened = "";
        OnList(invoice.Id, messages, form =>
        {
            var grid = Ui.Field<DataGridView>(form, "dataGridView1");
            if (grid.Rows.Count == 0) return false;
            if (shown.Count > 0) { reopened = Ui.Field<TextBox>(form, "nti1").Text + "|" + Ui.Field<TextBox>(form, "nti2").Text; form.Close(); return true; }
            shown.AddRange(grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Sstid"].FormattedValue));
            Ui.Field<TextBox>(form, "nti1").Text = "N1";
            Ui.Field<TextBox>(form, "nti2").Text = "N2";
            Ui.Field<Button>(form, "btn_save").PerformClick();
            return true;
        }, click =>
        {
            click("btnEditDraft", () => shown.Count > 0 && !Application.OpenForms.OfType<FrmTaxInvoicePrepration>().Any());
            click("btnEditDraft", () => reopened != "" && !Application.OpenForms.OfType<FrmTaxInvoicePrepration>().Any());
        });
        Assert.Equal(new object[] { "2720000114542", "2720000114542" }, shown);
        Assert.Contains("تم حفظ الفاتورة", messages);
        Assert.Equal("N1|N2", reopened);
        using var db = _factory.CreateDbContext();
        var stored = db.TaxInvoices.Single(t => t.Id == invoice.Id);
        Assert.Equal("N1|N2", stored.Nti1 + "|" + stored.Nti2);
    }

    // Job: correction of a sent, approved invoice from the list: a quantity typed into the form's grid is saved in the
    // correction (ins 2, naming the original's tax id), and a second correction is refused while that one stands; the
    // corrected invoice is then returned once (a second return refused).
    [Fact]
    public async Task Correction_from_the_list_keeps_the_quantity_typed_in_its_grid()
    {
        var sent = await SentAndApprovedAsync();
        var messages = new List<string>();
        int opened = 0, returned = 0;
        OnList(sent.Id, messages, form =>
        {
            var isReturn = form is FrmTaxInvoiceReturn;
            var grid = Ui.Field<DataGridView>(form, isReturn ? "dgvDetails" : "dgvCorrectionDetails");
            if (grid.Rows.Count == 0) return false;
            if (isReturn) returned++; else opened++;
            Type(grid, isReturn ? "ReturnAm" : "Am", isReturn ? "1" : "5");
            Ui.Field<Button>(form, "btnSave").PerformClick();
            return true;
        }, click =>
        {
            click("btnRevokeWithNew", () => opened == 1 && !Application.OpenForms.OfType<FrmTaxInvoiceCorrection>().Any());
            var answered = messages.Count;
            click("btnRevokeWithNew", () => messages.Count > answered && !Application.OpenForms.OfType<FrmTaxInvoiceCorrection>().Any());
            click("btnApproveDirectCopy", () => returned == 1 && !Application.OpenForms.OfType<FrmTaxInvoiceReturn>().Any());
            answered = messages.Count;
            click("btnApproveDirectCopy", () => messages.Count > answered && !Application.OpenForms.OfType<FrmTaxInvoiceReturn>().Any());
        });
        Assert.Equal(1, opened);
        Assert.Equal(1, returned);
        using var db = _factory.CreateDbContext();
        Assert.Contains(db.TaxInvoices.Include(t => t.TaxInvoiceDetails).Single(t => t.Ins == 2 && t.Irtaxid == sent.Taxid).TaxInvoiceDetails, d => d.Am == 5);
        Assert.Equal(1, db.TaxInvoices.Count(t => t.Ins == 4 && t.Irtaxid == sent.Taxid));
    }

    // Job: return of a sent, approved invoice from the list: the quantity typed into the form's grid is returned (ins 4),
    // and a second return of the invoice is refused while that one stands. The invoice taken over beside it, sent and
    // then cancelled from the list, is refused a return by the same guard.
    [Fact]
    public async Task Return_from_the_list_is_made_once_with_the_quantity_typed_in_its_grid()
    {
        var sent = await SentAndApprovedAsync();
        var messages = new List<string>();
        var opened = 0;
        Func<Form, bool> returnOne = form =>
        {
            var grid = Ui.Field<DataGridView>(form, "dgvDetails");
            if (grid.Rows.Count == 0) return false;
            opened++;
            Type(grid, "ReturnAm", "1");
            Ui.Field<Button>(form, "btnSave").PerformClick();
            return true;
        };
        OnList(sent.Id, messages, returnOne, click =>
        {
            click("btnApproveDirectCopy", () => opened == 1 && !Application.OpenForms.OfType<FrmTaxInvoiceReturn>().Any());
            var answered = messages.Count;
            click("btnApproveDirectCopy", () => messages.Count > answered && !Application.OpenForms.OfType<FrmTaxInvoiceReturn>().Any());
        });
        Assert.Equal(1, opened);
        using var db = _factory.CreateDbContext();
        Assert.Equal(1, db.TaxInvoices.Include(t => t.TaxInvoiceDetails).Single(t => t.Ins == 4 && t.Irtaxid == sent.Taxid).TaxInvoiceDetails.Single().Am);

        var otherId = db.TaxInvoices.Single(t => t.Id != sent.Id && t.Ins == 1 && db.Invoices.Any(i => i.Id == t.SourceInvoiceId && (i.DocNo == "T" + _tag || i.DocNo == "W" + _tag))).Id;
        var other = await SendAndApproveAsync((await InvoiceService().GetInvoiceByIdAsync(otherId))!);
        OnList(other.Id, messages, returnOne, click =>
        {
            var answered = messages.Count;
            click("btnRevokeByTaxId", () => messages.Count > answered + 1);
            answered = messages.Count;
            click("btnApproveDirectCopy", () => messages.Skip(answered).Any(m => m.StartsWith("فاکتور برگشتی فعال")));
        });
        Assert.Equal(1, opened);
        Assert.Equal(1, db.TaxInvoices.Count(t => t.Ins == 3 && t.Irtaxid == other.Taxid));
        Assert.Equal(0, db.TaxInvoices.Count(t => t.Ins == 4 && t.Irtaxid == other.Taxid));
    }
}

/// <summary>Rules of packet building that need no database: tax id, builder choice, article 9 (insr).</summary>
public class TaxRuleTests
{
    // Rules of packet building: tax id format and check digit, builder choice, article 9 (insr).
    [Fact]
    public void Tax_id_has_22_characters_and_a_verhoeff_check_digit()
    {
        Assert.Equal(3, new VerhoeffAlgorithm().Generate("236"));
        var id = new TaxIdProvider(new VerhoeffAlgorithm()).GenerateTaxId("A1B2C3", 42, new DateTime(2024, 3, 20));
        Assert.Equal(22, id.Length);
        Assert.StartsWith("A1B2C3", id);
        Assert.Equal("000000002A", id.Substring(11, 10));
    }

    [Fact]
    public void Builder_is_chosen_by_type_pattern_and_subject()
    {
        var factory = new InvoiceDtoBuilderFactory(new TaxSettingsProvider(null!), new TaxHelperService());
        Assert.IsType<Int1_Inp1_Ins1Builder>(factory.GetBuilder(1, 1, 1));
        Assert.IsType<Ins3Builder>(factory.GetBuilder(2, 2, 3));
        Assert.Throws<NotSupportedException>(() => factory.GetBuilder(1, 3, 1));
    }

    [Fact]
    public void Invoice_older_than_12_days_is_article_9()
    {
        var helper = new TaxHelperService();
        Assert.Equal(1, helper.CalculateInsr(DateTimeOffset.UtcNow.AddDays(-13).ToUnixTimeMilliseconds()));
        Assert.Null(helper.CalculateInsr(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
    }
}
