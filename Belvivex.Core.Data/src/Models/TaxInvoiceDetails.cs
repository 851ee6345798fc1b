using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// The goods/service lines of an invoice sent to the tax system. The short lower-case column names
/// are the field names of the tax system's invoice body (sstid, sstt, am, fee, prdis, dis, adis,
/// vra, vam, tsstam ...); amounts are stored as numbers the way TaxInvoices stores its totals.
/// </summary>
[Table("TaxInvoiceDetails", Schema = "tax")]
public partial class TaxInvoiceDetails
{
    [Key]
    public long Id { get; set; }

    public long TaxInvoiceId { get; set; }

    public long CompanyId { get; set; }

    public long BranchId { get; set; }

    public long FiscalYearId { get; set; }

    [StringLength(13)]
    [Column("sstid")]
    public string? Sstid { get; set; }

    [StringLength(400)]
    [Column("sstt")]
    public string? Sstt { get; set; }

    [Column("am")]
    public double Am { get; set; }

    [StringLength(8)]
    [Column("mu")]
    public string? Mu { get; set; }

    [Column("nw")]
    public double Nw { get; set; }

    [Column("fee")]
    public double Fee { get; set; }

    [Column("cfee")]
    public double Cfee { get; set; }

    [StringLength(3)]
    [Column("cut")]
    public string? Cut { get; set; }

    [Column("exr")]
    public double Exr { get; set; }

    [Column("ssrv")]
    public double Ssrv { get; set; }

    [Column("sscv")]
    public double Sscv { get; set; }

    [Column("prdis")]
    public double Prdis { get; set; }

    [Column("dis")]
    public double Dis { get; set; }

    [Column("adis")]
    public double Adis { get; set; }

    [Column("vra")]
    public double Vra { get; set; }

    [Column("vam")]
    public double Vam { get; set; }

    [StringLength(255)]
    [Column("odt")]
    public string? Odt { get; set; }

    [Column("odr")]
    public double Odr { get; set; }

    [Column("odam")]
    public double Odam { get; set; }

    [StringLength(255)]
    [Column("olt")]
    public string? Olt { get; set; }

    [Column("olr")]
    public double Olr { get; set; }

    [Column("olam")]
    public double Olam { get; set; }

    [Column("consfee")]
    public double Consfee { get; set; }

    [Column("spro")]
    public double Spro { get; set; }

    [Column("bros")]
    public double Bros { get; set; }

    [Column("tcpbs")]
    public double Tcpbs { get; set; }

    [Column("cop")]
    public double Cop { get; set; }

    [Column("vop")]
    public double Vop { get; set; }

    [StringLength(12)]
    [Column("bsrn")]
    public string? Bsrn { get; set; }

    [Column("tsstam")]
    public double Tsstam { get; set; }

    [Column("cui")]
    public double Cui { get; set; }

    [Column("cpr")]
    public double Cpr { get; set; }

    [Column("sovat")]
    public double Sovat { get; set; }

    [StringLength(500)]
    public string? InvoiceDetailNote { get; set; }

    /// <summary>Position of the line within its invoice.</summary>
    public int LineIndex { get; set; }

    /// <summary>The goods/service code's amount and title as shown to the user (beside Sstid/Sstt).</summary>
    public double SstAmount { get; set; }

    [StringLength(400)]
    public string? SstTitle { get; set; }

    public int? ResponsibleType { get; set; }

    [Column("tvop")]
    public double Tvop { get; set; }

    [Column("tax17")]
    public double Tax17 { get; set; }

    /// <summary>Identity of the line when an edited copy is matched back to it (the row's Id; not a column).</summary>
    [NotMapped]
    public long Resdid => Id;

    [ForeignKey(nameof(TaxInvoiceId))]
    [InverseProperty("TaxInvoiceDetails")]
    public virtual TaxInvoices TaxInvoice { get; set; } = null!;

    public virtual Branches Branch { get; set; } = null!;

    public virtual Companies Company { get; set; } = null!;

    public virtual FiscalYears FiscalYear { get; set; } = null!;
}
