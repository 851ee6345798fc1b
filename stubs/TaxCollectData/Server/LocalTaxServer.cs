// Stand-in for the national tax server ("samaneh moadian") itself, which cannot be reached here.
// It keeps what it receives in a JSON file (TAXCOLLECT_SERVER_STORE, else
// %LOCALAPPDATA%/TaxCollectData/local-tax-server.json) and answers as the server does: a packet is
// decrypted, its signature checked against the certificate sent with it, its header checked
// (tax id and check digit, memory id, seller code, references of corrections/cancellations/returns);
// it gets a reference number, and inquiries return the status of what was sent.
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Newtonsoft.Json;
using TaxCollectData.Library.Algorithms;
using TaxCollectData.Library.Dto;
using TaxCollectData.Library.Factories;
using TaxCollectData.Library.Models;

namespace TaxCollectData.Library.Server;

public sealed class LocalTaxServer
{
    public static LocalTaxServer Instance { get; } = new();

    private readonly object _lock = new();

    public static string StorePath =>
        Environment.GetEnvironmentVariable("TAXCOLLECT_SERVER_STORE") is { Length: > 0 } p
            ? p
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TaxCollectData", "local-tax-server.json");

    public ServerInformationModel GetServerInformation()
    {
        var store = Load();
        return new ServerInformationModel
        {
            ServerTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            KeyId = store.KeyId,
            PublicKeyXml = store.PublicKeyXml
        };
    }

    public PacketResponseModel Receive(SignedPacket packet)
    {
        lock (_lock)
        {
            var store = Load();
            var record = new ReceivedInvoice
            {
                Uid = packet.Uid,
                ReferenceNumber = Guid.NewGuid().ToString(),
                FiscalId = packet.FiscalId,
                ReceivedAt = DateTime.UtcNow
            };
            try
            {
                if (packet.Data?.KeyId != store.KeyId)
                    throw new CryptographicException("کلید رمزنگاری بسته با کلید عمومی سامانه یکی نیست");
                var json = AesRsaEncryptor.Decrypt(packet.Data, store.PrivateKeyXml);
                if (!VerifySignature(json, packet.Signature, packet.Certificate))
                    record.Errors.Add(new InquiryMessageModel { Code = "SIGNATURE", Message = "امضای صورتحساب معتبر نیست" });
                var invoice = JsonConvert.DeserializeObject<InvoiceDto>(json);
                record.Invoice = invoice;
                Check(invoice, packet.FiscalId, store, record.Errors);
            }
            catch (CryptographicException ex)
            {
                record.Errors.Add(new InquiryMessageModel { Code = "DECRYPT", Message = ex.Message });
            }
            record.Status = record.Errors.Count == 0 ? "Successful" : "Error";
            store.Invoices.Add(record);
            Save(store);
            return new PacketResponseModel { Uid = record.Uid, ReferenceNumber = record.ReferenceNumber };
        }
    }

    public List<InquiryResultModel> InquiryByReferenceNumbers(IEnumerable<string> referenceNumbers)
    {
        var store = Load();
        return referenceNumbers
            .Select(r => store.Invoices.FirstOrDefault(i => i.ReferenceNumber == r))
            .Where(i => i != null)
            .Select(i => new InquiryResultModel
            {
                ReferenceNumber = i.ReferenceNumber,
                Uid = i.Uid,
                Status = i.Status,
                Tsmindex = i.Invoice?.Header?.taxid,
                Data = new InquiryDataModel { Success = i.Errors.Count == 0, Error = i.Errors.ToList(), Warning = new() }
            })
            .ToList();
    }

    public List<InvoiceStatusInquiryResponseDto> InquiryByTaxIds(IEnumerable<string> taxIds)
    {
        var store = Load();
        var result = new List<InvoiceStatusInquiryResponseDto>();
        foreach (var taxId in taxIds ?? Enumerable.Empty<string>())
        {
            // The newest accepted packet of that tax id decides; a later cancellation (ins 3)
            // that names it as irtaxid marks it cancelled.
            var record = store.Invoices.LastOrDefault(i => i.Status == "Successful" && i.Invoice?.Header?.taxid == taxId);
            if (record == null)
            {
                result.Add(new InvoiceStatusInquiryResponseDto { TaxId = taxId, Uid = taxId, InvoiceStatus = "NOT_FOUND" });
                continue;
            }
            var header = record.Invoice.Header;
            var cancelled = store.Invoices.Any(i => i.Status == "Successful" && i.Invoice?.Header?.ins == 3 && i.Invoice.Header.irtaxid == taxId);
            var registered = record.ReceivedAt.ToLocalTime();
            string status = cancelled ? "CANCELED"
                : string.IsNullOrWhiteSpace(header.tinb) ? "NO_NEED_REACTION"
                : (DateTime.UtcNow - record.ReceivedAt).TotalDays > 7 ? "SYSTEMIC_APPROVED"
                : "AWAITING_REACTION";
            var issued = DateTimeOffset.FromUnixTimeMilliseconds(header.indatim).LocalDateTime;
            result.Add(new InvoiceStatusInquiryResponseDto
            {
                Uid = taxId,
                TaxId = taxId,
                InvoiceNumber = header.inno,
                InvoiceDate = issued.ToString("yyyy/MM/dd"),
                InvoiceTime = issued.ToString("HH:mm:ss"),
                NationalId = header.tinb,
                InvoiceType = header.inty ?? 0,
                InvoicePattern = header.inp ?? 0,
                InvoiceStatus = status,
                TaxPayerType = header.tob ?? 0,
                RegisterDate = registered.ToString("yyyy/MM/dd"),
                RegisterTime = registered.ToString("HH:mm:ss")
            });
        }
        return result;
    }

    /// <summary>
    /// Any code of 10, 11 or 14 digits gets a made-up record with null names, where the real server
    /// answers from its register of taxpayers; so a well-formed but unknown code never gives 404
    /// here.
    /// </summary>
    public TaxpayerModel GetTaxpayer(string economicCode)
    {
        var code = (economicCode ?? "").Trim();
        // Real persons have 10 (national code) or 14 digit codes, legal persons 11.
        if (!code.All(char.IsDigit) || (code.Length != 10 && code.Length != 11 && code.Length != 14))
            throw new InvalidOperationException("404 - Not Found: " + code);
        bool legal = code.Length == 11;
        var store = Load();
        var seen = store.Invoices.Where(i => i.Invoice?.Header?.tinb == code).Select(i => i.ReceivedAt).DefaultIfEmpty(DateTime.UtcNow).Min();
        return new TaxpayerModel
        {
            EconomicCode = code,
            NationalId = code.Length == 14 ? code.Substring(0, 10) : code,
            PersonType = legal ? "حقوقی" : "حقیقی",
            SrPersonType = legal ? "LEGAL" : "REAL",
            Name = null,
            LastName = null,
            FatherName = null,
            Tpenal = false,
            CreationDate = seen.ToLocalTime().ToString("yyyy/MM/dd")
        };
    }

    /// <summary>
    /// Any six-character id of letters or digits is reported ACTIVE with a sale threshold of 0,
    /// where the real server answers from its registry. Both the economic and national ids are the
    /// last of the distinct seller codes in stored packets from that memory, or null if there are
    /// none.
    /// </summary>
    public FiscalInformationModel GetFiscalInformation(string memoryId)
    {
        var id = (memoryId ?? "").Trim();
        if (id.Length != 6 || !id.All(char.IsLetterOrDigit))
            throw new InvalidOperationException("404 - Not Found: " + id);
        var store = Load();
        var sellers = store.Invoices.Where(i => i.FiscalId == id && i.Invoice?.Header != null).Select(i => i.Invoice.Header.tins).Distinct().ToList();
        return new FiscalInformationModel
        {
            MemoryId = id.ToUpperInvariant(),
            FiscalStatus = "ACTIVE",
            EconomicCode = sellers.LastOrDefault(),
            NationalId = sellers.LastOrDefault(),
            NameTrade = null,
            SaleThreshold = 0
        };
    }

    private static void Check(InvoiceDto invoice, string fiscalId, Store store, List<InquiryMessageModel> errors)
    {
        var h = invoice?.Header;
        if (h == null)
        {
            errors.Add(new InquiryMessageModel { Code = "HEADER", Message = "سرآیند صورتحساب خالی است" });
            return;
        }
        if (string.IsNullOrWhiteSpace(h.taxid) || h.taxid.Length != 22)
            errors.Add(new InquiryMessageModel { Code = "TAXID", Message = "شماره منحصر به فرد مالیاتی باید ۲۲ کاراکتر باشد" });
        else
        {
            if (!string.Equals(h.taxid.Substring(0, 6), fiscalId, StringComparison.OrdinalIgnoreCase))
                errors.Add(new InquiryMessageModel { Code = "MEMORY", Message = "شناسه حافظه در شماره مالیاتی با حافظه ارسال کننده یکی نیست" });
            if (!TaxIdIsValid(h.taxid))
                errors.Add(new InquiryMessageModel { Code = "CHECKDIGIT", Message = "رقم کنترلی شماره مالیاتی درست نیست" });
        }
        if (string.IsNullOrWhiteSpace(h.tins))
            errors.Add(new InquiryMessageModel { Code = "TINS", Message = "شماره اقتصادی فروشنده خالی است" });
        if (h.indatim <= 0)
            errors.Add(new InquiryMessageModel { Code = "INDATIM", Message = "تاریخ صدور صورتحساب خالی است" });
        if (h.ins is < 1 or > 4)
            errors.Add(new InquiryMessageModel { Code = "INS", Message = "موضوع صورتحساب نامعتبر است" });
        if (h.ins is 2 or 3 or 4)
        {
            if (string.IsNullOrWhiteSpace(h.irtaxid) || !store.Invoices.Any(i => i.Status == "Successful" && i.Invoice?.Header?.taxid == h.irtaxid))
                errors.Add(new InquiryMessageModel { Code = "IRTAXID", Message = "صورتحساب مرجع در سامانه یافت نشد" });
        }
        if (h.ins != 3 && (invoice.Body == null || invoice.Body.Count == 0))
            errors.Add(new InquiryMessageModel { Code = "BODY", Message = "صورتحساب بدون ردیف کالا/خدمت است" });
    }

    /// <summary>Rebuilds the check digit from the hex parts of the tax id.</summary>
    public static bool TaxIdIsValid(string taxId)
    {
        try
        {
            var memory = taxId.Substring(0, 6);
            long days = Convert.ToInt64(taxId.Substring(6, 5), 16);
            long serial = Convert.ToInt64(taxId.Substring(11, 10), 16);
            var sb = new StringBuilder();
            foreach (char ch in memory.ToUpperInvariant())
                sb.Append(char.IsDigit(ch) ? ch.ToString() : ((int)ch).ToString());
            sb.Append(days.ToString().PadLeft(6, '0')).Append(serial.ToString().PadLeft(12, '0'));
            return new VerhoeffAlgorithm().Generate(sb.ToString()).ToString() == taxId.Substring(21, 1);
        }
        catch (FormatException)
        {
            return false;
        }
    }

    private static bool VerifySignature(string data, string signature, string certificateBase64)
    {
        try
        {
            var cert = new X509Certificate2(Convert.FromBase64String(certificateBase64));
            var rsa = (RSACryptoServiceProvider)cert.PublicKey.Key;
            using var sha = SHA256.Create();
            return rsa.VerifyData(Encoding.UTF8.GetBytes(data), sha, Convert.FromBase64String(signature));
        }
        catch (Exception)
        {
            return false;
        }
    }

    private Store Load()
    {
        lock (_lock)
        {
            var path = StorePath;
            if (File.Exists(path))
                return JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) ?? NewStore();
            var store = NewStore();
            Save(store);
            return store;
        }
    }

    /// <summary>
    /// The key pair is made on first load and kept in the store file, which the real server's key
    /// never comes from. Deleting or replacing the file changes KeyId, so packets from an encryptor
    /// made before that fail with DECRYPT.
    /// </summary>
    private static Store NewStore()
    {
        using var rsa = new RSACryptoServiceProvider(2048);
        return new Store
        {
            KeyId = Guid.NewGuid().ToString("N"),
            PrivateKeyXml = rsa.ToXmlString(true),
            PublicKeyXml = rsa.ToXmlString(false)
        };
    }

    private static void Save(Store store)
    {
        var path = StorePath;
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        File.WriteAllText(path, JsonConvert.SerializeObject(store, Formatting.Indented));
    }

    private sealed class Store
    {
        public string KeyId { get; set; }
        public string PrivateKeyXml { get; set; }
        public string PublicKeyXml { get; set; }
        public List<ReceivedInvoice> Invoices { get; set; } = new();
    }

    private sealed class ReceivedInvoice
    {
        public string Uid { get; set; }
        public string ReferenceNumber { get; set; }
        public string FiscalId { get; set; }
        public DateTime ReceivedAt { get; set; }
        public string Status { get; set; }
        public List<InquiryMessageModel> Errors { get; set; } = new();
        public InvoiceDto Invoice { get; set; }
    }
}
