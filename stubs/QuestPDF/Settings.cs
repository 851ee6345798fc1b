// Stand-in for QuestPDF (namespaces QuestPDF, QuestPDF.Infrastructure): the global settings the app sets before
// it generates a document (Settings.License = LicenseType.X). Only the called members.
namespace QuestPDF
{
    using QuestPDF.Infrastructure;

    public static class Settings
    {
        /// <summary>The licence type the app declares; kept, not checked (the stand-in has no licence terms).</summary>
        public static LicenseType? License { get; set; }
    }
}

namespace QuestPDF.Infrastructure
{
    public enum LicenseType
    {
        Community,
        Professional
    }

    /// <summary>Page size in points (1/72 inch).</summary>
    public class PageSize
    {
        public float Width { get; }
        public float Height { get; }

        public PageSize(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public PageSize Landscape() => Width >= Height ? this : new PageSize(Height, Width);
        public PageSize Portrait() => Width <= Height ? this : new PageSize(Height, Width);
    }

    /// <summary>Font settings of a text span; each call returns a changed copy.</summary>
    public class TextStyle
    {
        internal string? Family;
        internal float? Size;
        internal bool? IsBold;
        internal string? Color;

        public static TextStyle Default => new TextStyle();

        internal TextStyle With(string? family = null, float? size = null, bool? bold = null, string? color = null) => new TextStyle
        {
            Family = family ?? Family,
            Size = size ?? Size,
            IsBold = bold ?? IsBold,
            Color = color ?? Color
        };

        internal TextStyle Over(TextStyle? parent) => parent == null ? this : new TextStyle
        {
            Family = Family ?? parent.Family,
            Size = Size ?? parent.Size,
            IsBold = IsBold ?? parent.IsBold,
            Color = Color ?? parent.Color
        };

        public TextStyle FontSize(float size) => With(size: size);
        internal TextStyle Bold() => With(bold: true);
    }

}
