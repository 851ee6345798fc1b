// Stand-in for QuestPDF.Helpers: page sizes (points) and colours (hex strings) the app names. Only the called members.
using System;
using PdfSharp.Drawing;
using QuestPDF.Infrastructure;

namespace QuestPDF.Helpers
{
    public static class PageSizes
    {
        public static PageSize A3 => new PageSize(842f, 1191f);
        public static PageSize A4 => new PageSize(595.4f, 842f);
        public static PageSize A5 => new PageSize(420f, 595.4f);
        public static PageSize Letter => new PageSize(612f, 792f);
    }

    public static class Colors
    {
        public const string Black = "#000000";
        public const string White = "#FFFFFF";
        public const string Transparent = "#00FFFFFF";

        public static class Grey
        {
            public const string Lighten4 = "#F5F5F5";
            public const string Lighten3 = "#EEEEEE";
            public const string Lighten2 = "#E0E0E0";
            public const string Lighten1 = "#BDBDBD";
            public const string Medium = "#9E9E9E";
            public const string Darken1 = "#757575";
            public const string Darken2 = "#616161";
            public const string Darken3 = "#424242";
            public const string Darken4 = "#212121";
        }

        public static class Blue
        {
            public const string Lighten4 = "#BBDEFB";
            public const string Lighten3 = "#90CAF9";
            public const string Lighten2 = "#64B5F6";
            public const string Medium = "#2196F3";
            public const string Darken2 = "#1976D2";
        }

        internal static XColor ToXColor(string hex)
        {
            try
            {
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
