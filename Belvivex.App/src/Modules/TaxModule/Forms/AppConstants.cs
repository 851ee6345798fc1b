/*
 * Holds the keys and fixed values used by the tax invoice preparation form as const strings. Most
 * return their own identifier through nameof, so renaming one changes its value, while the entries
 * that hold literals keep their values through a rename.
 */
namespace Belvivex.App.Modules.TaxModule.Forms;

/// <summary>
/// Text table of FrmTaxInvoicePrepration.cs; each entry returns its own name, except format strings, font and
/// binding member names and the inquiry status codes, which hold the value their use needs.
/// </summary>
internal static class AppConstants
{
    public const string Adis = nameof(Adis);
    public const string Am = nameof(Am);
    /// <summary>
    /// A font family name; if that family is not installed, Windows Forms falls back to a default
    /// font.
    /// </summary>
    public const string AppFontName = "Tahoma";
    public const string CTaxD000 = nameof(CTaxD000);
    public const string CTaxD001 = nameof(CTaxD001);
    public const string CTaxD002 = nameof(CTaxD002);
    public const string CTaxD004 = nameof(CTaxD004);
    public const string CTaxD005 = nameof(CTaxD005);
    public const string CTaxD006 = nameof(CTaxD006);
    public const string CTaxD007 = nameof(CTaxD007);
    public const string CTaxD008 = nameof(CTaxD008);
    public const string CTaxD009 = nameof(CTaxD009);
    public const string CTaxD010 = nameof(CTaxD010);
    public const string CTaxD011 = nameof(CTaxD011);
    public const string CTaxD012 = nameof(CTaxD012);
    public const string CTaxD016 = nameof(CTaxD016);
    public const string CTaxD017 = nameof(CTaxD017);
    public const string CTaxD222 = nameof(CTaxD222);
    public const string CTaxH020 = nameof(CTaxH020);
    public const string Cop = nameof(Cop);
    public const string CowDSTXT = nameof(CowDSTXT);
    public const string Dis = nameof(Dis);
    public const string Fee = nameof(Fee);
    /// <summary>
    /// This custom numeric format shows group separators and no decimals, using the current
    /// culture's separator. For example, 1234567.6 shows as 1,234,568. Number_Format_Integer holds
    /// the same pattern.
    /// </summary>
    public const string Format_Number = "#,0";
    public const string InvoiceDetailNote = nameof(InvoiceDetailNote);
    public const string Mu = nameof(Mu);
    /// <summary>
    /// A literal equal to its own name, written without nameof.
    /// </summary>
    public const string Name = "Name";
    public const string Number_Format_Integer = "#,0";
    public const string Prdis = nameof(Prdis);
    public const string Sstid = nameof(Sstid);
    public const string Sstt = nameof(Sstt);
    public const string TaxSuccessSave = nameof(TaxSuccessSave);
    public const string Tsstam = nameof(Tsstam);
    /// <summary>
    /// The constant named Type holds "Value", a binding member name, not the word "Type".
    /// </summary>
    public const string Type = "Value";
    public const string Vam = nameof(Vam);
    public const string Vop = nameof(Vop);
    public const string Vra = nameof(Vra);
}
