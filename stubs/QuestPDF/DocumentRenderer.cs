// Stand-in for QuestPDF: writes a composed document into a real PDF with PDFsharp 6.2.4. Content flows over pages:
// a column's items and a table's rows are placed one after another; a table's header row is repeated on each page.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using QuestPDF.Infrastructure;

namespace QuestPDF.Elements
{
    internal sealed class RenderContext
    {
        internal XGraphics Graphics = null!;
        internal bool RightToLeft;
        internal TextStyle DefaultStyle = TextStyle.Default;
        internal XStringAlignment? Alignment;
        internal int PageNumber;
        internal int TotalPages;

        internal RenderContext WithAlignment(XStringAlignment? alignment) => alignment == null ? this : new RenderContext
        {
            Graphics = Graphics,
            RightToLeft = RightToLeft,
            DefaultStyle = DefaultStyle,
            Alignment = alignment,
            PageNumber = PageNumber,
            TotalPages = TotalPages
        };

        internal XFont Font(TextStyle style)
        {
            FontSetup.Ensure();
            // ResolveTypeface below ignores the family name and italic, so every family comes out
            // as DejaVu Sans or Arial, regular or bold, whereas QuestPDF draws with the requested
            // family where it is installed.
            return new XFont(style.Family ?? "Arial", style.Size ?? 10, style.IsBold == true ? XFontStyleEx.Bold : XFontStyleEx.Regular);
        }

        internal static List<string> Wrap(XGraphics gfx, string text, XFont font, float width)
        {
            var lines = new List<string>();
            foreach (var paragraph in (text ?? string.Empty).Replace("\r\n", "\n").Split('\n'))
            {
                var current = string.Empty;
                foreach (var word in paragraph.Split(' '))
                {
                    var candidate = current.Length == 0 ? word : current + " " + word;
                    if (current.Length > 0 && gfx.MeasureString(candidate, font).Width > width)
                    {
                        lines.Add(current);
                        current = word;
                    }
                    else
                    {
                        current = candidate;
                    }
                }
                lines.Add(current);
            }
            return lines;
        }
    }

    /// <summary>Gives PDFsharp the fonts of this machine (it has no font lookup of its own off Windows).</summary>
    internal sealed class FontSetup : IFontResolver
    {
        private static readonly object Gate = new object();
        private static bool _done;

        internal static void Ensure()
        {
            lock (Gate)
            {
                if (_done) return;
                _done = true;
                if (GlobalFontSettings.FontResolver == null)
                    GlobalFontSettings.FontResolver = new FontSetup();
            }
        }

        private static readonly string[] Folders =
        {
            "/usr/share/fonts/truetype/dejavu",
            "/usr/share/fonts/truetype",
            "/usr/share/fonts",
            Environment.GetFolderPath(Environment.SpecialFolder.Fonts)
        };

        private static string? Find(string file)
        {
            foreach (var folder in Folders.Where(f => !string.IsNullOrEmpty(f) && Directory.Exists(f)))
            {
                var hit = Directory.GetFiles(folder, file, SearchOption.AllDirectories).FirstOrDefault();
                if (hit != null) return hit;
            }
            return null;
        }

        /// <summary>
        /// Every request maps to one of two face names, "bold" or "regular", whatever family or
        /// italic flag is asked for.
        /// </summary>
        public FontResolverInfo? ResolveTypeface(string familyName, bool bold, bool italic) =>
            new FontResolverInfo(bold ? "bold" : "regular");

        public byte[]? GetFont(string faceName)
        {
            var path = faceName == "bold"
                ? Find("DejaVuSans-Bold.ttf") ?? Find("arialbd.ttf") ?? Find("DejaVuSans.ttf") ?? Find("arial.ttf")
                : Find("DejaVuSans.ttf") ?? Find("arial.ttf");
            if (path == null) throw new FileNotFoundException("No TrueType font found for PDF output.");
            return File.ReadAllBytes(path);
        }
    }

    internal static class DocumentRenderer
    {
        private sealed class Placed
        {
            internal int Page;
            internal float Y;
            internal Action<RenderContext, float> Draw = null!;
        }

        /// <summary>Splits an element into pieces that may go to different pages.</summary>
        private static IEnumerable<(Func<RenderContext, float, float> Measure, Action<RenderContext, float, float, float> Draw, Table? Table)> Pieces(Element? element)
        {
            switch (element)
            {
                case null:
                    yield break;
                // Only an undecorated container, a column and a table are split into pieces; a
                // padded, bordered, aligned or coloured container stays one piece even when it
                // holds a long column, whereas QuestPDF pages such content as well.
                case Container c when c.Child != null && c.PadLeft == 0 && c.PadTop == 0 && c.PadRight == 0 && c.PadBottom == 0
                                      && c.BackgroundColor == null && c.BorderWidth == 0 && c.Alignment == null:
                    foreach (var p in Pieces(c.Child)) yield return p;
                    break;
                case Column col:
                    foreach (var item in col.Items)
                    {
                        foreach (var p in Pieces(item)) yield return p;
                        if (col.SpacingValue > 0)
                            yield return ((ctx, w) => col.SpacingValue, (ctx, x, y, w) => { }, null);
                    }
                    break;
                case Table table:
                    foreach (var row in table.RowsOf(table.Cells))
                        yield return ((ctx, w) => table.MeasureRow(ctx, row, w), (ctx, x, y, w) => table.DrawRow(ctx, row, x, y, w), table);
                    if (table.Cells.Count == 0)
                        yield return ((ctx, w) => 0, (ctx, x, y, w) => { }, table);
                    break;
                default:
                    yield return ((ctx, w) => element.Measure(ctx, w), (ctx, x, y, w) => element.Draw(ctx, x, y, w), null);
                    break;
            }
        }

        internal static byte[] Render(IEnumerable<PageSetup> pages)
        {
            FontSetup.Ensure();
            using var document = new PdfDocument();
            foreach (var setup in pages)
                RenderPages(document, setup);
            if (document.PageCount == 0) document.AddPage();
            using var stream = new MemoryStream();
            document.Save(stream, false);
            return stream.ToArray();
        }

        private static void RenderPages(PdfDocument document, PageSetup setup)
        {
            var width = setup.Size.Width - setup.MarginLeft - setup.MarginRight;
            var bottomLimit = setup.Size.Height - setup.MarginBottom;

            // Measure with a scratch page, then place pieces page by page.
            var scratchDoc = new PdfDocument();
            var scratch = scratchDoc.AddPage();
            scratch.Width = XUnit.FromPoint(setup.Size.Width);
            scratch.Height = XUnit.FromPoint(setup.Size.Height);
            using var measureGfx = XGraphics.FromPdfPage(scratch);
            var ctx = new RenderContext { Graphics = measureGfx, RightToLeft = setup.RightToLeft, DefaultStyle = setup.DefaultStyle };

            var headerHeight = setup.Header.Measure(ctx, width);
            var footerHeight = setup.Footer.Measure(ctx, width);
            var top = setup.MarginTop + headerHeight;
            var bottom = bottomLimit - footerHeight;

            var placed = new List<Placed>();
            var page = 0;
            var y = top;
            Table? lastTable = null;
            foreach (var piece in Pieces(setup.Content))
            {
                var h = piece.Measure(ctx, width);
                var tableHeader = piece.Table != null && piece.Table != lastTable ? piece.Table : null;
                var headerRows = piece.Table?.RowsOf(piece.Table.HeaderCells).ToList() ?? new List<List<Container>>();
                var headerH = tableHeader != null ? headerRows.Sum(r => piece.Table!.MeasureRow(ctx, r, width)) : 0;
                // A piece that does not fit is moved whole to the next page and never split, and
                // one taller than the space between header and footer is drawn past the bottom.
                // QuestPDF, in contrast, splits text across pages and throws
                // DocumentLayoutException for content that can never fit.
                if (y + headerH + h > bottom && y > top)
                {
                    page++;
                    y = top;
                    if (piece.Table != null && tableHeader == null) tableHeader = piece.Table; // repeat header
                    headerH = tableHeader != null ? headerRows.Sum(r => piece.Table!.MeasureRow(ctx, r, width)) : 0;
                }
                if (tableHeader != null)
                {
                    foreach (var row in headerRows)
                    {
                        var rowY = y;
                        var t = tableHeader;
                        placed.Add(new Placed { Page = page, Y = rowY, Draw = (c, py) => t.DrawRow(c, row, setup.MarginLeft, py, width) });
                        y += t.MeasureRow(ctx, row, width);
                    }
                }
                lastTable = piece.Table;
                var draw = piece.Draw;
                placed.Add(new Placed { Page = page, Y = y, Draw = (c, py) => draw(c, setup.MarginLeft, py, width) });
                y += h;
            }

            var total = page + 1;
            var first = document.PageCount;
            for (var p = 0; p < total; p++)
            {
                var pdfPage = document.AddPage();
                pdfPage.Width = XUnit.FromPoint(setup.Size.Width);
                pdfPage.Height = XUnit.FromPoint(setup.Size.Height);
                using var gfx = XGraphics.FromPdfPage(pdfPage);
                var pageCtx = new RenderContext
                {
                    Graphics = gfx,
                    RightToLeft = setup.RightToLeft,
                    DefaultStyle = setup.DefaultStyle,
                    PageNumber = p + 1,
                    TotalPages = total
                };
                setup.Header.Draw(pageCtx, setup.MarginLeft, setup.MarginTop, width);
                foreach (var item in placed.Where(i => i.Page == p))
                    item.Draw(pageCtx, item.Y);
                setup.Footer.Draw(pageCtx, setup.MarginLeft, bottom, width);
            }
        }
    }
}
