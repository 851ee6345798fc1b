// Stand-in for TaxCollectData.Library.Models: what the tax server answers (receipt of a packet,
// inquiry result with its errors and warnings, taxpayer and memory-id records).
namespace TaxCollectData.Library.Models;

/// <summary>Receipt of one sent invoice: the server's reference number for the packet and its uid.</summary>
public class PacketResponseModel
{
    public string Uid { get; set; }
    public string ReferenceNumber { get; set; }
    public string ErrorCode { get; set; }
    public string ErrorDetail { get; set; }
}

public class InquiryResultModel
{
    public string ReferenceNumber { get; set; }
    public string ReferenceId => ReferenceNumber;
    public string Uid { get; set; }
    public string Status { get; set; }
    public string Tsmindex { get; set; }
    public InquiryDataModel Data { get; set; }
}

public class InquiryDataModel
{
    public List<InquiryMessageModel> Error { get; set; } = new();
    public List<InquiryMessageModel> Warning { get; set; } = new();
    public bool Success { get; set; }
    public override string ToString() => Success ? "Success" : $"Errors: {Error.Count}, Warnings: {Warning.Count}";
}

public class InquiryMessageModel
{
    public string Code { get; set; }
    public string Message { get; set; }
}

/// <summary>Taxpayer record returned for an economic code.</summary>
public class TaxpayerModel
{
    public string EconomicCode { get; set; }
    public string PersonType { get; set; }
    public string NationalId { get; set; }
    public string Name { get; set; }
    public string LastName { get; set; }
    public string FatherName { get; set; }
    public bool Tpenal { get; set; }
    public string SrPersonType { get; set; }
    public string CreationDate { get; set; }
}

/// <summary>Record of a tax memory id (the unit that signs and sends invoices).</summary>
public class FiscalInformationModel
{
    public string MemoryId { get; set; }
    public string NameTrade { get; set; }
    public string FiscalStatus { get; set; }
    public string EconomicCode { get; set; }
    public string NationalId { get; set; }
    public double SaleThreshold { get; set; }
}

/// <summary>The server's public key (for the encryption of packets) and its clock.</summary>
public class ServerInformationModel
{
    public long ServerTime { get; set; }
    public string PublicKeyXml { get; set; }
    public string KeyId { get; set; }
}
