// Stand-in for TaxCollectData.Library.Abstraction.*: the client, signing, encryption and id
// provider contracts of the tax server's client library (called members only).
using TaxCollectData.Library.Dto;
using TaxCollectData.Library.Models;

namespace TaxCollectData.Library.Abstraction.Clients
{
    /// <summary>Full client: sends signed, encrypted invoice packets and asks about them.</summary>
    public interface ITaxApi
    {
        Task<List<PacketResponseModel>> SendInvoicesAsync(List<InvoiceDto> invoices);
        Task<List<InquiryResultModel>> InquiryByReferenceIdAsync(InquiryByReferenceNumberDto inquiry);
        Task<List<InvoiceStatusInquiryResponseDto>> InquiryInvoiceStatusAsync(List<string> taxIds);
        TaxpayerModel GetTaxpayer(string economicCode);
        FiscalInformationModel GetFiscalInformation(string memoryId);
    }

    /// <summary>Client without encryption (server information only).</summary>
    public interface ILowLevelTaxApi
    {
        ServerInformationModel GetServerInformation();
    }

    /// <summary>Public part of the server: its key and clock.</summary>
    public interface ITaxPublicApi
    {
        ServerInformationModel GetServerInformation();
    }
}

namespace TaxCollectData.Library.Abstraction.Cryptography
{
    /// <summary>Signs packets with the taxpayer's private key (SHA256withRSA).</summary>
    public interface ISignatory
    {
        string Sign(string data);
        /// <summary>The taxpayer's certificate (DER, base64), sent along so the server can verify.</summary>
        string GetCertificateBase64();
    }

    /// <summary>Encrypts packets for the server (AES key wrapped with the server's RSA key).</summary>
    public interface IEncryptor
    {
        EncryptedPacket Encrypt(string data);
    }

    public class EncryptedPacket
    {
        public string KeyId { get; set; }
        public string EncryptedKey { get; set; }
        public string Iv { get; set; }
        public string Payload { get; set; }
    }
}

namespace TaxCollectData.Library.Abstraction.Providers
{
    public interface ITaxIdProvider
    {
        string GenerateTaxId(string memoryId, long serial, DateTime createDate);
    }
}

namespace TaxCollectData.Library.Abstraction.Models
{
    /// <summary>An error or warning line the server attaches to a packet.</summary>
    public class PacketMessage
    {
        public string Code { get; set; }
        public string Message { get; set; }
    }
}
