namespace Belvivex.App.Modules.TaxModule.Forms;

/// <summary>
/// Text table of FrmTaxInvoiceReturn.cs; each entry returns its own name, except format strings, font and
/// binding member names and the inquiry status codes, which hold the value their use needs.
/// </summary>
internal static class CN
{
    public const string Adis = nameof(Adis);
    public const string Am = nameof(Am);
    public const string CK = nameof(CK);
    public const string Fee = nameof(Fee);
    public const string InvoiceDetailNote = nameof(InvoiceDetailNote);
    public const string Mu = nameof(Mu);
    public const string Prdis = nameof(Prdis);
    public const string ReturnAm = nameof(ReturnAm);
    public const string Sstid = nameof(Sstid);
    public const string Sstt = nameof(Sstt);
    public const string TL = nameof(TL);
    public const string TM = nameof(TM);
    public const string TN = nameof(TN);
    public const string TO = nameof(TO);
    public const string TP = nameof(TP);
    public const string TQ = nameof(TQ);
    public const string TR = nameof(TR);
    public const string Tm = nameof(Tm);
    public const string Tn = nameof(Tn);
    public const string To = nameof(To);
    public const string Tp = nameof(Tp);
    public const string Tq = nameof(Tq);
    public const string Tr = nameof(Tr);
    public const string Tsstam = nameof(Tsstam);
    public const string Vam = nameof(Vam);
    public const string Vra = nameof(Vra);
    public const string XG = nameof(XG);
    public const string XH = nameof(XH);
    public const string Xg = nameof(Xg);
    public const string Xh = nameof(Xh);
    public const string Xi = nameof(Xi);
    public const string lU = nameof(lU);
    public const string vs = nameof(vs);
    public const string yq = nameof(yq);
}
