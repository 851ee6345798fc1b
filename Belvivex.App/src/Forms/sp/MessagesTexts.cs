/*
 * Exposes short-named static methods, each of which returns its own identifier as a string; there
 * is no state, lookup or other logic.
 */
namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmPurchaseInvoice.cs; each entry returns its own name.
/// </summary>
internal static class MessagesTexts
{
    /// <summary>
    /// These are methods, not constants, so each call runs at run time and cannot serve as a case
    /// label or an attribute argument; aIC() returns "aIC".
    /// </summary>
    public static string aIC() => nameof(aIC);
    public static string aIp() => nameof(aIp);
    public static string aJU() => nameof(aJU);
    public static string Fu() => nameof(Fu);
    public static string sJ() => nameof(sJ);
    public static string abp() => nameof(abp);
    public static string EU() => nameof(EU);
    public static string gb() => nameof(gb);
    public static string aLk() => nameof(aLk);
    public static string hX() => nameof(hX);
    public static string aLL() => nameof(aLL);
    public static string sh() => nameof(sh);
    /// <summary>
    /// Names that differ only in case are separate members with separate values: aLL() returns
    /// "aLL" and aLl() returns "aLl", as do the aIL/aIl, aIO/aIo, aJW/aJw, aLM/aLm and aLO/aLo
    /// pairs. A case-insensitive comparison of these results would treat each pair as equal.
    /// </summary>
    public static string aLl() => nameof(aLl);
    public static string gt() => nameof(gt);
    public static string aLM() => nameof(aLM);
    public static string sq() => nameof(sq);
    public static string aLm() => nameof(aLm);
    public static string aLN() => nameof(aLN);
    public static string aIj() => nameof(aIj);
    public static string aJT() => nameof(aJT);
    public static string aJW() => nameof(aJW);
    public static string aJw() => nameof(aJw);
    public static string aJX() => nameof(aJX);
    public static string aIg() => nameof(aIg);
    public static string aIH() => nameof(aIH);
    public static string aIL() => nameof(aIL);
    public static string aIl() => nameof(aIl);
    public static string Be() => nameof(Be);
    public static string Bf() => nameof(Bf);
    public static string aLO() => nameof(aLO);
    public static string aIO() => nameof(aIO);
    public static string aIo() => nameof(aIo);
    public static string aLo() => nameof(aLo);
    public static string aIP() => nameof(aIP);
}
