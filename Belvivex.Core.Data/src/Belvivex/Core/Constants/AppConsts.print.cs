namespace Belvivex.Core.Constants;

/// <summary>Texts and formats of the printed account card (PrintModule).</summary>
public static partial class AppConsts
{
    public const string Bedehkar = "بدهکار";
    public const string Bestankar = "بستانکار";
    public const string OpeningBalance = "مانده از قبل";
    public const string TimeFormat = "HH:mm";
}
