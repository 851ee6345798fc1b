namespace Belvivex.App.Forms.Prs
{
    /// <summary>Font family names used by the person form's layout.</summary>
    internal static class AppFonts
    {
        public const string vazir = "Vazirmatn";
    }
}
