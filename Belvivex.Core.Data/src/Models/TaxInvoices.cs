/*
 * Maps the main tax invoice row in the tax schema: its company, branch and fiscal-year scope, the
 * source invoice it comes from, many short codes under lowercase column names, double totals, and
 * send and revocation state. Child rows for details, extensions, payments, send logs and shipped
 * goods point back through TaxInvoiceId and fill the collections at the end.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// IX_TaxInvoices_Org sorts InvoiceFdate and InvoiceNumber descending after the ascending scope
/// columns, so within one company, branch and fiscal year the latest date and highest number come
/// first; InvoiceFdate is a string, so that order is text order.
/// </summary>
[Table("TaxInvoices", Schema = "tax")]
[Index("CompanyId", "BranchId", "FiscalYearId", "InvoiceFdate", "InvoiceNumber", IsDescending = new[] { false, false, false, true, true }, Name = "IX_TaxInvoices_Org")]
[Index("CompanyId", "BranchId", "FiscalYearId", "SourceInvoiceId", "Ins", "IsRevoked", Name = "IX_TaxInvoices_Org_Source")]
public class TaxInvoices
{
    [Key]
    public long Id { get; set; }

    public long CompanyId { get; set; }

    public long BranchId { get; set; }

    public long FiscalYearId { get; set; }

    // The model lets several tax invoices share one SourceInvoiceId, and IX_TaxInvoices_Org_Source
    // narrows such lookups further by Ins and IsRevoked.
    public long SourceInvoiceId { get; set; }

    public long InvoiceNumber { get; set; }

    [Required]
    [StringLength(10)]
    public string InvoiceFdate { get; set; }

    // indati2m is nullable while indatim below is not, so an unset Indatim is saved as 0 rather
    // than NULL.
    [Column("indati2m")]
    public long? Indati2m { get; set; }

    [Column("indatim")]
    public long Indatim { get; set; }

    [StringLength(22)]
    [Column("taxid")]
    public string Taxid { get; set; }

    [StringLength(22)]
    [Column("irtaxid")]
    public string Irtaxid { get; set; }

    [Column("inty")]
    public int? Inty { get; set; }

    [StringLength(10)]
    [Column("inno")]
    public string Inno { get; set; }

    [Column("inp")]
    public int? Inp { get; set; }

    [Column("ins")]
    public int? Ins { get; set; }

    [Column("insr")]
    public int? Insr { get; set; }

    // These coded strings have no Required attribute, so each column is nullable and only its
    // StringLength cap applies; for example, tins accepts up to 14 characters.
    [StringLength(14)]
    [Column("tins")]
    public string Tins { get; set; }

    [StringLength(14)]
    [Column("tinc")]
    public string Tinc { get; set; }

    [Column("tob")]
    public int? Tob { get; set; }

    [StringLength(12)]
    [Column("bid")]
    public string Bid { get; set; }

    [StringLength(14)]
    [Column("tinb")]
    public string Tinb { get; set; }

    [StringLength(10)]
    [Column("bpc")]
    public string Bpc { get; set; }

    [StringLength(4)]
    [Column("bbc")]
    public string Bbc { get; set; }

    [StringLength(9)]
    [Column("bpn")]
    public string Bpn { get; set; }

    [StringLength(4)]
    [Column("sbc")]
    public string Sbc { get; set; }

    [StringLength(14)]
    [Column("scln")]
    public string Scln { get; set; }

    [StringLength(5)]
    [Column("scc")]
    public string Scc { get; set; }

    [Column("ft")]
    public int? Ft { get; set; }

    [StringLength(14)]
    [Column("cdcn")]
    public string Cdcn { get; set; }

    [Column("cdcd")]
    public int? Cdcd { get; set; }

    [StringLength(12)]
    [Column("crn")]
    public string Crn { get; set; }

    [StringLength(19)]
    [Column("billid")]
    public string Billid { get; set; }

    // These totals are non-nullable doubles, so a new entity saves 0 for any total that is not
    // set.
    [Column("tprdis")]
    public double Tprdis { get; set; }

    [Column("tdis")]
    public double Tdis { get; set; }

    [Column("tadis")]
    public double Tadis { get; set; }

    [Column("tvam")]
    public double Tvam { get; set; }

    [Column("todam")]
    public double Todam { get; set; }

    [Column("tbill")]
    public double Tbill { get; set; }

    [Column("tonw")]
    public double Tonw { get; set; }

    [Column("torv")]
    public double Torv { get; set; }

    [Column("tocv")]
    public double Tocv { get; set; }

    [Column("setm")]
    public int? Setm { get; set; }

    [Column("cap")]
    public double Cap { get; set; }

    [Column("insp")]
    public double Insp { get; set; }

    [Column("tvop")]
    public double Tvop { get; set; }

    [Column("tax17")]
    public double Tax17 { get; set; }

    [StringLength(30)]
    [Column("nti1")]
    public string Nti1 { get; set; }

    [StringLength(30)]
    [Column("nti2")]
    public string Nti2 { get; set; }

    [StringLength(18)]
    [Column("lno")]
    public string Lno { get; set; }

    [StringLength(18)]
    [Column("lrno")]
    public string Lrno { get; set; }

    [StringLength(3)]
    [Column("ocu")]
    public string Ocu { get; set; }

    [StringLength(5)]
    [Column("oci")]
    public string Oci { get; set; }

    [StringLength(3)]
    [Column("dco")]
    public string Dco { get; set; }

    [StringLength(5)]
    [Column("dci")]
    public string Dci { get; set; }

    [StringLength(12)]
    [Column("tid")]
    public string Tid { get; set; }

    [StringLength(12)]
    [Column("rid")]
    public string Rid { get; set; }

    [StringLength(1)]
    [Column("lt")]
    public string Lt { get; set; }

    [StringLength(20)]
    [Column("cno")]
    public string Cno { get; set; }

    [StringLength(12)]
    [Column("did")]
    public string Did { get; set; }

    [StringLength(30)]
    [Column("asn")]
    public string Asn { get; set; }

    // Unlike the nullable numeric codes above, asd is a non-nullable long and defaults to 0.
    [Column("asd")]
    public long Asd { get; set; }

    // With no Column attribute this maps to a column named In, while its neighbours use lowercase
    // names.
    [StringLength(12)]
    public string In { get; set; }

    [StringLength(12)]
    [Column("an")]
    public string An { get; set; }

    public string InvoiceNote { get; set; }

    // Uid and ReferenceNumber are Required, so their columns are NOT NULL and the database rejects
    // a row with either one null; Uid is stored in a column named UId.
    [Required]
    [Column("UId")]
    public string Uid { get; set; }

    [Required]
    public string ReferenceNumber { get; set; }

    // SendStatusId and SendInquiryResults also appear on each TaxInvoiceSendLogs row, which
    // records the individual attempts.
    public int SendStatusId { get; set; }

    public string SendInquiryResults { get; set; }

    public string ApprovalStatus { get; set; }

    [Column("isRevoked")]
    public bool IsRevoked { get; set; }

    // Soft delete: the unique invoice-number index (Uq_TaxInvoices_Company_Branch_FiscalYear_InvoiceNumber)
    // covers only rows with IsDeleted = 0.
    public bool IsDeleted { get; set; }

    // These virtual references let EF Core proxies, where enabled, load the related Branches,
    // Companies, FiscalYears and Invoices rows; each InverseProperty names the matching collection
    // on that type.
    [ForeignKey("BranchId")]
    [InverseProperty("TaxInvoices")]
    public virtual Branches Branch { get; set; }

    [ForeignKey("CompanyId")]
    [InverseProperty("TaxInvoices")]
    public virtual Companies Company { get; set; }

    [ForeignKey("FiscalYearId")]
    [InverseProperty("TaxInvoices")]
    public virtual FiscalYears FiscalYear { get; set; }

    [ForeignKey("SourceInvoiceId")]
    [InverseProperty("TaxInvoices")]
    public virtual Invoices SourceInvoice { get; set; }

    // Each collection starts as an empty List, so a new invoice can take child rows without a null
    // check; EF Core fills them when related rows are loaded.
    [InverseProperty("TaxInvoice")]
    public virtual ICollection<TaxInvoiceDetails> TaxInvoiceDetails { get; set; } = new List<TaxInvoiceDetails>();

    [InverseProperty("TaxInvoice")]
    public virtual ICollection<TaxInvoiceExtensions> TaxInvoiceExtensions { get; set; } = new List<TaxInvoiceExtensions>();

    [InverseProperty("TaxInvoice")]
    public virtual ICollection<TaxInvoicePayments> TaxInvoicePayments { get; set; } = new List<TaxInvoicePayments>();

    [InverseProperty("TaxInvoice")]
    public virtual ICollection<TaxInvoiceSendLogs> TaxInvoiceSendLogs { get; set; } = new List<TaxInvoiceSendLogs>();

    [InverseProperty("TaxInvoice")]
    public virtual ICollection<TaxInvoiceShippedGoods> TaxInvoiceShippedGoods { get; set; } = new List<TaxInvoiceShippedGoods>();
}
