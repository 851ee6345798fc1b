/*
 * Keeps the dashboard card keys a user has chosen to show, next to fixed key constants and a table
 * of card entries. VisibleCards starts empty, so a new instance lists no cards until a caller
 * fills it.
 */
using ela;

namespace Belvivex.App.Services.ops;

/// <summary>User preferences for which dashboard cards are shown (keys match <see cref="DashboardCardKeys"/>).</summary>
public class DashboardSettings
{
    /// <summary>
    /// Keys are compared case-insensitively, so "lowstock" and "LowStock" count as the same entry
    /// and adding both leaves one.
    /// </summary>
    private System.Collections.Generic.HashSet<string> _visibleCards = new(System.StringComparer.OrdinalIgnoreCase);
    public System.Collections.Generic.HashSet<string> VisibleCards
    {
        get { return _visibleCards; }
        // A set assigned here keeps the comparer it was built with, so case-insensitive lookup
        // holds only if the caller created it that way.
        set { _visibleCards = value; }
    }
}

/// <summary>
/// The string constants are fixed at compile time, while the entries in All are built from method
/// calls when the type is first used.
/// </summary>
public static class DashboardCardKeys
{
    public const string OverdueInvoices = "OverdueInvoices";
    public const string UnsettledInvoices = "UnsettledInvoices";
    public const string DebtorCustomersList = "DebtorCustomersList";
    public const string RecentSaleOrders = "RecentSaleOrders";
    public const string RecentSaleInvoices = "RecentSaleInvoices";
    public const string RecentPurchaseInvoices = "RecentPurchaseInvoices";
    public const string TodayBirthdays = "TodayBirthdays";
    public const string ReturnedCheckRecs = "ReturnedCheckRecs";
    public const string LowStock = "LowStock";

    /// <summary>(key, title, permission) for each card.</summary>
    public static readonly (string Key, string Title, string Permission)[] All = new[]
    {
            (jfo.Im(), jfo.IN(), jfo.In()),
            (jfo.IO(), jfo.Io(), jfo.In()),
            (jfo.IP(), jfo.Ip(), jfo.In()),
            (jfo.IQ(), jfo.Iq(), jfo.IR()),
            (jfo.Ir(), jfo.IS(), jfo.In()),
            (jfo.Is(), jfo.IT(), jfo.It()),
            (jfo.IU(), jfo.Iu(), jfo.IV()),
            (jfo.Iv(), jfo.IW(), jfo.Iw()),
            (jfo.IX(), jfo.Ix(), jfo.IY())
        };
}
