/*
 * Each setting name is a static readonly string set once, from a method of jfo, when the class is
 * first touched. Unlike a const, its value is read at run time, and it cannot appear in a case
 * label or an attribute argument.
 */
using ela;

namespace Belvivex.App.Modules.TaxModule.Configs;

/// <summary>
/// Names of the tax.TaxSettings rows (SettingName), the same names TaxSettingsProvider reads.
/// </summary>
public static class TaxSettingKeys
{
    public static readonly string CompanyName = jfo.Vp();
    public static readonly string ApiUrl = jfo.VQ();
    public static readonly string MemoryId = jfo.Vq();
    public static readonly string EconomicCode = jfo.Vc();
    public static readonly string CertificatePath = jfo.VR();
    public static readonly string PrivateKeyPath = jfo.Vr();
    public static readonly string PrivateKeyContent = jfo.VS();
    public static readonly string DefaultInty = jfo.Vs();
    public static readonly string DefaultInp = jfo.VT();
    public static readonly string DefaultIns = jfo.Vt();
    public static readonly string DefaultSetm = jfo.VU();
}
