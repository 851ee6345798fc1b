/*
 * Holds one public string constant per key, each set with nameof so that its value is exactly its
 * own identifier. The class has no state and no methods, and every value is fixed at compile time.
 */
namespace Belvivex.App.Modules.TaxModule.Forms;

/// <summary>
/// Text table of FrmTaxInvoiceList.DeleteAndStatusRefresh.cs; each entry returns its own name, except format strings, font and
/// binding member names and the inquiry status codes, which hold the value their use needs.
/// </summary>
internal static class Lx
{
    /// <summary>
    /// nameof is resolved by the compiler, so BaY holds the text BaY. Because these are const
    /// fields, the text is copied into every caller. Renaming a constant changes the string
    /// everywhere it is used, and any stored or external text that matched the old name would then
    /// stop matching.
    /// </summary>
    public const string BaY = nameof(BaY);
    public const string BoO = nameof(BoO);
    public const string EU = nameof(EU);
    public const string Ec = nameof(Ec);
    public const string Es = nameof(Es);
    public const string Fu = nameof(Fu);
    public const string Gv = nameof(Gv);
    public const string NJ = nameof(NJ);
    public const string Ue = nameof(Ue);
    public const string Xn = nameof(Xn);
    public const string Y = nameof(Y);
    public const string bCi = nameof(bCi);
    public const string bCv = nameof(bCv);
    /// <summary>
    /// bDD and bDd, like most of the following upper- and lower-case bD pairs, differ only in
    /// letter case. They stay distinct only under ordinal, case-sensitive comparison. A
    /// case-insensitive dictionary or comparer would treat them as the same key.
    /// </summary>
    public const string bDD = nameof(bDD);
    public const string bDE = nameof(bDE);
    public const string bDF = nameof(bDF);
    public const string bDG = nameof(bDG);
    public const string bDH = nameof(bDH);
    public const string bDI = nameof(bDI);
    public const string bDJ = nameof(bDJ);
    public const string bDK = nameof(bDK);
    public const string bDL = nameof(bDL);
    public const string bDM = nameof(bDM);
    public const string bDN = nameof(bDN);
    public const string bDO = nameof(bDO);
    public const string bDP = nameof(bDP);
    public const string bDQ = nameof(bDQ);
    public const string bDR = nameof(bDR);
    public const string bDS = nameof(bDS);
    public const string bDT = nameof(bDT);
    public const string bDU = nameof(bDU);
    public const string bDV = nameof(bDV);
    public const string bDd = nameof(bDd);
    public const string bDe = nameof(bDe);
    public const string bDf = nameof(bDf);
    public const string bDg = nameof(bDg);
    public const string bDh = nameof(bDh);
    public const string bDi = nameof(bDi);
    public const string bDj = nameof(bDj);
    public const string bDk = nameof(bDk);
    public const string bDl = nameof(bDl);
    public const string bDm = nameof(bDm);
    public const string bDn = nameof(bDn);
    public const string bDo = nameof(bDo);
    public const string bDp = nameof(bDp);
    public const string bDq = nameof(bDq);
    public const string bDr = nameof(bDr);
    public const string bDs = nameof(bDs);
    public const string bDt = nameof(bDt);
    public const string bDu = nameof(bDu);
    public const string bcX = nameof(bcX);
    public const string eQ = nameof(eQ);
    public const string ej = nameof(ej);
    public const string mj = nameof(mj);
    public const string sH = nameof(sH);
    public const string sj = nameof(sj);
    public const string vE = nameof(vE);
}
