/*
 * Lists role name strings, each property returning its own identifier via nameof, so Bank yields
 * "Bank" and Blank yields "Blank". The values stay in step with the identifiers under renaming.
 */
namespace Belvivex.App.Forms.acc.AccDocConfig;

/// <summary>
/// Text table of FrmDefaultFloatAccountMapping.cs; each entry returns its own name.
/// </summary>
internal static class DocumentAccountRole
{
    public static string Bank => nameof(Bank);
    public static string Blank => nameof(Blank);
    public static string CashType => nameof(CashType);
    public static string Commercial => nameof(Commercial);
    public static string Customer => nameof(Customer);
    public static string Employee => nameof(Employee);
    public static string Person => nameof(Person);
    public static string Shareholder => nameof(Shareholder);
    public static string Supplier => nameof(Supplier);
    public static string Vendor => nameof(Vendor);
}
