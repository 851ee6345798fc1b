namespace Belvivex.App.Forms.Acc.AccDefinitions;

/// <summary>
/// Text table of FrmCashDesk; each entry returns its own name.
/// </summary>
internal static class RecipeStrings
{
    public static string ErrorCreateAndInitializeForm => nameof(ErrorCreateAndInitializeForm);
    public static string New => nameof(New);
}
