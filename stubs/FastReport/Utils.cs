// Stand-in for FastReport.Utils: report units and the designer's UI style names. Only the called members.
namespace FastReport.Utils
{
    /// <summary>Report units: pixels at 96 dpi per unit.</summary>
    public static class Units
    {
        public const float Millimeters = 3.78f;
        public const float Centimeters = 37.8f;
        public const float Inches = 96f;
    }

    public enum UIStyle
    {
        VisualStudio2005,
        VisualStudio2010Blue,
        Office2007Blue,
        Office2013
    }
}
