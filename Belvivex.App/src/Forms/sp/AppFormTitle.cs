namespace Belvivex.App.Forms.sp;

/// <summary>
/// Titles of the forms the sale invoice list opens.
/// </summary>
internal static class AppFormTitle
{
    public const string FrmPersonProfile = "پرونده شخص";
}
