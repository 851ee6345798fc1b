namespace Belvivex.App.Forms.Acc.AccDefinitions;

/// <summary>
/// Shared texts of the cash desk form (FrmCashDesk); each entry returns its own name.
/// </summary>
internal static class Shared
{
    internal static class General
    {
        public static string ThaiFont => nameof(ThaiFont);
    }
}
