// Stand-in for QuestPDF.Helpers: page sizes (points) and colours (hex strings) the app names. Only the called members.
using System;
using PdfSharp.Drawing;
using QuestPDF.Infrastructure;

namespace QuestPDF.Helpers
{
    public static class PageSizes
    {
        public static PageSize A4 => new PageSize(595.4f, 842f);
    }

    public static class Colors
    {
        public const string Black = "#000000";
        public static class Grey
        {
            public const string Lighten3 = "#EEEEEE";
            public const string Lighten2 = "#E0E0E0";
        }

        internal static XColor ToXColor(string hex)
        {
            try
            {
                // Non-hex text gives black and #RGB is not expanded, unlike QuestPDF, which throws
                // on invalid colours and expands short forms.
                var h = hex.TrimStart('#');
                if (h.Length == 6) h = "FF" + h;
                var argb = Convert.ToUInt32(h, 16);
                return XColor.FromArgb((int)(argb >> 24), (int)((argb >> 16) & 0xFF), (int)((argb >> 8) & 0xFF), (int)(argb & 0xFF));
            }
            catch (FormatException)
            {
                return XColors.Black;
            }
        }
    }
}

namespace QuestPDF.Elements
{
    internal static class Colors
    {
        internal const string Black = QuestPDF.Helpers.Colors.Black;
        internal static XColor ToXColor(string hex) => QuestPDF.Helpers.Colors.ToXColor(hex);
    }
}
