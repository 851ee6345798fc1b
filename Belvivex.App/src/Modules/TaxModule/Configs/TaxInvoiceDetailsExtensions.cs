/*
 * Copies a fixed set of sixteen fields from one TaxInvoiceDetails to another, overwriting the
 * target's values, including with nulls or defaults. Fields outside this list are left as they are
 * on the target.
 */
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Modules.TaxModule.Configs;

public static class TaxInvoiceDetailsExtensions
{
    /// <summary>
    /// انتقال فیلدهای اضافی از منبع به هدف
    /// </summary>
    public static void CopyAdditionalFieldsFrom(this TaxInvoiceDetails target, TaxInvoiceDetails source)
    {
        // Both arguments are checked before any assignment, so a null argument leaves the target
        // unchanged.
        if (target == null) throw new ArgumentNullException(nameof(target));
        if (source == null) throw new ArgumentNullException(nameof(source));

        target.Nw = source.Nw;
        target.Cfee = source.Cfee;
        target.Cut = source.Cut;
        target.Exr = source.Exr;
        target.Ssrv = source.Ssrv;
        target.Sscv = source.Sscv;
        target.Odam = source.Odam;
        target.Olam = source.Olam;
        target.Consfee = source.Consfee;
        target.Spro = source.Spro;
        target.Bros = source.Bros;
        target.Tcpbs = source.Tcpbs;
        target.Bsrn = source.Bsrn;
        target.Cui = source.Cui;
        target.Cpr = source.Cpr;
        target.Sovat = source.Sovat;
    }
}
