// Stand-in for TaxCollectData.Library.Factories.TaxApiFactory and the clients it makes. Instead
// of HTTP to the national server, the clients hand their signed, encrypted packets to
// LocalTaxServer (Server/LocalTaxServer.cs), which answers as the server does.
using Newtonsoft.Json;
using TaxCollectData.Library.Abstraction.Clients;
using TaxCollectData.Library.Abstraction.Cryptography;
using TaxCollectData.Library.Dto;
using TaxCollectData.Library.Models;
using TaxCollectData.Library.Properties;
using TaxCollectData.Library.Server;

namespace TaxCollectData.Library.Factories;

public class TaxApiFactory
{
    /// <summary>
    /// The apiUrl is kept but never read, and nothing leaves the process, unlike the library, whose
    /// clients send their requests to that address.
    /// </summary>
    private readonly string _apiUrl;
    private readonly TaxProperties _properties;

    public TaxApiFactory(string apiUrl, TaxProperties properties)
    {
        _apiUrl = apiUrl;
        _properties = properties;
    }

    /// <summary>
    /// The signatory is ignored here and in CreateLowLevelApi, unlike the library, whose clients
    /// use it to sign their requests.
    /// </summary>
    public ITaxPublicApi CreatePublicApi(ISignatory signatory) => new PublicApi();

    public ITaxApi CreateApi(ISignatory signatory, IEncryptor encryptor) => new TaxApi(_properties, signatory, encryptor);

    public ILowLevelTaxApi CreateLowLevelApi(ISignatory signatory) => new PublicApi();

    private sealed class PublicApi : ITaxPublicApi, ILowLevelTaxApi
    {
        public ServerInformationModel GetServerInformation() => LocalTaxServer.Instance.GetServerInformation();
    }

    private sealed class TaxApi : ITaxApi
    {
        private readonly TaxProperties _properties;
        private readonly ISignatory _signatory;
        private readonly IEncryptor _encryptor;

        public TaxApi(TaxProperties properties, ISignatory signatory, IEncryptor encryptor)
        {
            _properties = properties;
            _signatory = signatory;
            _encryptor = encryptor;
        }

        /// <summary>
        /// This runs synchronously and returns a task that is already complete, where the library's
        /// call goes over HTTP.
        /// </summary>
        public Task<List<PacketResponseModel>> SendInvoicesAsync(List<InvoiceDto> invoices)
        {
            var responses = new List<PacketResponseModel>();
            foreach (var invoice in invoices ?? new List<InvoiceDto>())
            {
                // Each invoice travels as its own packet: JSON, signed, then encrypted.
                var uid = Guid.NewGuid().ToString();
                var data = JsonConvert.SerializeObject(invoice);
                var packet = new SignedPacket
                {
                    Uid = uid,
                    FiscalId = _properties.MemoryId,
                    PacketType = "INVOICE.V01",
                    Data = _encryptor.Encrypt(data),
                    Signature = _signatory.Sign(data),
                    Certificate = _signatory.GetCertificateBase64()
                };
                responses.Add(LocalTaxServer.Instance.Receive(packet));
            }
            return Task.FromResult(responses);
        }

        public Task<List<InquiryResultModel>> InquiryByReferenceIdAsync(InquiryByReferenceNumberDto inquiry)
            => Task.FromResult(LocalTaxServer.Instance.InquiryByReferenceNumbers(inquiry.ReferenceNumbers));

        public Task<List<InvoiceStatusInquiryResponseDto>> InquiryInvoiceStatusAsync(List<string> taxIds)
            => Task.FromResult(LocalTaxServer.Instance.InquiryByTaxIds(taxIds));

        public TaxpayerModel GetTaxpayer(string economicCode) => LocalTaxServer.Instance.GetTaxpayer(economicCode);

        public FiscalInformationModel GetFiscalInformation(string memoryId) => LocalTaxServer.Instance.GetFiscalInformation(memoryId);
    }
}

/// <summary>What travels to the server for one invoice.</summary>
public class SignedPacket
{
    public string Uid { get; set; }
    public string FiscalId { get; set; }
    public string PacketType { get; set; }
    public EncryptedPacket Data { get; set; }
    public string Signature { get; set; }
    public string Certificate { get; set; }
}
