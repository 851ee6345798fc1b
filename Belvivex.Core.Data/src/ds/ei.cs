namespace ds;

/// <summary>
/// Hidden strings of the data library (connection, backup and SQL texts). Each member returns its
/// own name.
/// </summary>
internal static class ei
{
    public static string A() => nameof(A);
    public static string a() => nameof(a);
    public static string B() => nameof(B);
    public static string b() => nameof(b);
    public static string C() => nameof(C);
    public static string c() => nameof(c);
    public static string D() => nameof(D);
    public static string d() => nameof(d);
}
