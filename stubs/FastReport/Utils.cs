// Stand-in for FastReport.Utils: report units and the designer's UI style names. Only the called members.
namespace FastReport.Utils
{
    /// <summary>Report units: pixels at 96 dpi per unit.</summary>
    public static class Units
    {
        public const float Centimeters = 37.8f;
    }

    public enum UIStyle
    {
        VisualStudio2010Blue
    }
}
