// Stand-in for TaxCollectData.Library.Dto: the invoice packet the tax server takes (header, body,
// payments, extension), with the field names of the server's invoice format.
namespace TaxCollectData.Library.Dto;

public class InvoiceDto
{
    public HeaderDto Header { get; set; }
    public List<BodyItemDto> Body { get; set; } = new();
    public List<PaymentItemDto> Payments { get; set; } = new();
    public List<ExtensionItemDto> Extension { get; set; } = new();
}

public class HeaderDto
{
    public string taxid { get; set; }
    public string inno { get; set; }
    public string irtaxid { get; set; }
    public long indatim { get; set; }
    public long? indati2m { get; set; }
    public int? inty { get; set; }
    public int? inp { get; set; }
    public int? ins { get; set; }
    public int? insr { get; set; }
    public string tins { get; set; }
    public int? tob { get; set; }
    public string bid { get; set; }
    public string tinb { get; set; }
    public string bpc { get; set; }
    public string nti1 { get; set; }
    public string nti2 { get; set; }
    public double? tprdis { get; set; }
    public double? tdis { get; set; }
    public double? tadis { get; set; }
    public double? tvam { get; set; }
    public double? todam { get; set; }
    public double? tbill { get; set; }
    public int? setm { get; set; }
    public double? cap { get; set; }
    public double? insp { get; set; }
    public double? tvop { get; set; }
    public double? tax17 { get; set; }
}

public class BodyItemDto
{
    public string sstid { get; set; }
    public string sstt { get; set; }
    public double? am { get; set; }
    public string mu { get; set; }
    public double? fee { get; set; }
    public double? cfee { get; set; }
    public string cut { get; set; }
    public double? prdis { get; set; }
    public double? dis { get; set; }
    public double? adis { get; set; }
    public double? vra { get; set; }
    public double? vam { get; set; }
    public double? tsstam { get; set; }
    public double? cop { get; set; }
    public double? vop { get; set; }
}

public class PaymentItemDto
{
    public string iinn { get; set; }
    public string acn { get; set; }
    public string trmn { get; set; }
    public string trn { get; set; }
    public string pcn { get; set; }
    public string pid { get; set; }
    public long? pdt { get; set; }
    public double? pv { get; set; }
}

public class ExtensionItemDto
{
    public string key { get; set; }
    public string value { get; set; }
}

/// <summary>Inquiry of sent packets by the reference numbers the server gave on receipt.</summary>
public class InquiryByReferenceNumberDto
{
    public InquiryByReferenceNumberDto(List<string> referenceNumbers)
    {
        ReferenceNumbers = referenceNumbers ?? new List<string>();
    }

    public List<string> ReferenceNumbers { get; }
}

/// <summary>Status of one invoice as the server knows it, asked by tax id.</summary>
public class InvoiceStatusInquiryResponseDto
{
    public string Uid { get; set; }
    public string TaxId { get; set; }
    public string InvoiceNumber { get; set; }
    public string InvoiceDate { get; set; }
    public string InvoiceTime { get; set; }
    public string NationalId { get; set; }
    public int InvoiceType { get; set; }
    public int InvoicePattern { get; set; }
    public string InvoiceStatus { get; set; }
    public int TaxPayerType { get; set; }
    public string TaxPayerTypeStatus { get; set; }
    public string RegisterDate { get; set; }
    public string RegisterTime { get; set; }
}
