// Stand-in for QuestPDF: the layout elements behind the fluent calls (QuestPDF.Elements). Each element measures
// itself for a width and draws itself with PDFsharp; the renderer (DocumentRenderer.cs) flows them over pages.
using System;
using System.Collections.Generic;
using System.Linq;
using PdfSharp.Drawing;
using QuestPDF.Infrastructure;

namespace QuestPDF.Elements
{
    /// <summary>A place in the layout that takes one element. (Kept out of QuestPDF.Infrastructure: the app's forms
    /// import that namespace beside System.ComponentModel and mean ComponentModel's IContainer.)</summary>
    public interface IContainer
    {
        Element? Child { get; set; }
    }

    public interface IDocumentContainer
    {
    }

    public abstract class Element
    {
        internal abstract float Measure(RenderContext ctx, float width);
        internal abstract void Draw(RenderContext ctx, float x, float y, float width);
    }

    /// <summary>A slot that holds one child; decorations (padding, background, border, alignment) are slots too.</summary>
    public class Container : Element, IContainer
    {
        public Element? Child { get; set; }
        internal float PadLeft, PadTop, PadRight, PadBottom;
        internal string? BackgroundColor;
        internal float BorderWidth;
        internal XStringAlignment? Alignment;

        internal override float Measure(RenderContext ctx, float width)
        {
            var inner = Child == null ? 0 : Child.Measure(ctx.WithAlignment(Alignment), Math.Max(1, width - PadLeft - PadRight));
            return inner + PadTop + PadBottom;
        }

        internal override void Draw(RenderContext ctx, float x, float y, float width)
        {
            var height = Measure(ctx, width);
            if (BackgroundColor != null)
                ctx.Graphics.DrawRectangle(new XSolidBrush(Colors.ToXColor(BackgroundColor)), x, y, width, height);
            if (BorderWidth > 0)
                ctx.Graphics.DrawRectangle(new XPen(XColors.Gray, BorderWidth), x, y, width, height);
            Child?.Draw(ctx.WithAlignment(Alignment), x + PadLeft, y + PadTop, Math.Max(1, width - PadLeft - PadRight));
        }
    }

    /// <summary>Text made of spans; page numbers are filled in while drawing.</summary>
    public class TextBlock : Element
    {
        internal readonly List<TextSpan> Spans = new List<TextSpan>();

        internal string Resolve(RenderContext ctx) => string.Concat(Spans.Select(s => s.Resolve(ctx)));

        /// <summary>
        /// Only the first span's style is used, for the whole block, so later spans lose their own
        /// size, weight and colour, whereas QuestPDF styles each span separately.
        /// </summary>
        private TextStyle Style(RenderContext ctx) => (Spans.FirstOrDefault()?.Style ?? TextStyle.Default).Over(ctx.DefaultStyle);

        internal override float Measure(RenderContext ctx, float width)
        {
            var font = ctx.Font(Style(ctx));
            var lines = RenderContext.Wrap(ctx.Graphics, Resolve(ctx), font, width);
            return lines.Count * (float)font.GetHeight() + 2;
        }

        internal override void Draw(RenderContext ctx, float x, float y, float width)
        {
            var style = Style(ctx);
            var font = ctx.Font(style);
            var brush = new XSolidBrush(Colors.ToXColor(style.Color ?? Colors.Black));
            var lineHeight = (float)font.GetHeight();
            var align = ctx.Alignment ?? (ctx.RightToLeft ? XStringAlignment.Far : XStringAlignment.Near);
            var format = new XStringFormat { Alignment = align, LineAlignment = XLineAlignment.Near };
            foreach (var line in RenderContext.Wrap(ctx.Graphics, Resolve(ctx), font, width))
            {
                ctx.Graphics.DrawString(line, font, brush, new XRect(x, y, width, lineHeight), format);
                y += lineHeight;
            }
        }
    }

    internal class TextSpan
    {
        internal string Text = string.Empty;
        internal TextStyle Style = TextStyle.Default;
        internal Func<RenderContext, string>? Dynamic;

        internal string Resolve(RenderContext ctx) => Dynamic != null ? Dynamic(ctx) : Text;
    }

    /// <summary>Items one under the other.</summary>
    public class Column : Element
    {
        internal readonly List<Container> Items = new List<Container>();
        internal float SpacingValue;

        internal override float Measure(RenderContext ctx, float width) =>
            Items.Sum(i => i.Measure(ctx, width)) + SpacingValue * Math.Max(0, Items.Count - 1);

        internal override void Draw(RenderContext ctx, float x, float y, float width)
        {
            foreach (var item in Items)
            {
                item.Draw(ctx, x, y, width);
                y += item.Measure(ctx, width) + SpacingValue;
            }
        }
    }

    /// <summary>A grid: column widths, header cells repeated on each page, then cells filled row by row.</summary>
    public class Table : Element
    {
        internal readonly List<(float Relative, float Constant)> ColumnDefs = new List<(float, float)>();
        internal readonly List<Container> HeaderCells = new List<Container>();
        internal readonly List<Container> Cells = new List<Container>();

        internal float[] Widths(float width)
        {
            var fixedWidth = ColumnDefs.Sum(c => c.Constant);
            var relative = ColumnDefs.Sum(c => c.Relative);
            var left = Math.Max(0, width - fixedWidth);
            return ColumnDefs.Select(c => c.Constant > 0 ? c.Constant : (relative > 0 ? left * c.Relative / relative : 0)).ToArray();
        }

        internal IEnumerable<List<Container>> RowsOf(List<Container> cells)
        {
            var count = Math.Max(1, ColumnDefs.Count);
            for (var i = 0; i < cells.Count; i += count)
                yield return cells.Skip(i).Take(count).ToList();
        }

        internal float MeasureRow(RenderContext ctx, List<Container> row, float width)
        {
            var widths = Widths(width);
            return row.Count == 0 ? 0 : row.Select((c, n) => c.Measure(ctx, Math.Max(1, widths[Math.Min(n, widths.Length - 1)]))).Max();
        }

        internal void DrawRow(RenderContext ctx, List<Container> row, float x, float y, float width)
        {
            var widths = Widths(width);
            var height = MeasureRow(ctx, row, width);
            var offset = 0f;
            for (var n = 0; n < row.Count && n < widths.Length; n++)
            {
                var left = ctx.RightToLeft ? x + width - offset - widths[n] : x + offset;
                // Every cell gets a thin light-gray border here, whereas QuestPDF draws no cell
                // borders unless the document asks for them.
                ctx.Graphics.DrawRectangle(new XPen(XColors.LightGray, 0.5), left, y, widths[n], height);
                row[n].Draw(ctx, left, y, Math.Max(1, widths[n]));
                offset += widths[n];
            }
        }

        internal override float Measure(RenderContext ctx, float width) =>
            RowsOf(HeaderCells).Concat(RowsOf(Cells)).Sum(r => MeasureRow(ctx, r, width));

        internal override void Draw(RenderContext ctx, float x, float y, float width)
        {
            foreach (var row in RowsOf(HeaderCells).Concat(RowsOf(Cells)))
            {
                DrawRow(ctx, row, x, y, width);
                y += MeasureRow(ctx, row, width);
            }
        }
    }

    /// <summary>One page set-up of the document: size, margins, direction, default text, header/content/footer.</summary>
    public class PageSetup
    {
        internal PageSize Size = new PageSize(595.4f, 842f);
        internal float MarginLeft = 36, MarginTop = 36, MarginRight = 36, MarginBottom = 36;
        internal bool RightToLeft;
        internal TextStyle DefaultStyle = TextStyle.Default;
        internal readonly Container Header = new Container();
        internal readonly Container Content = new Container();
        internal readonly Container Footer = new Container();
    }
}
