// Stand-in for QuestPDF.Fluent: Document.Create(...).GeneratePdf(...) and the page, text, table, column and row
// descriptors used to compose it. Only the called members; output is a real PDF written by DocumentRenderer.
using System;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Drawing;
using QuestPDF.Elements;
using QuestPDF.Infrastructure;

namespace QuestPDF.Fluent
{
    /// <summary>
    /// Builds a tree of the stub's own element objects and hands it to DocumentRenderer, which
    /// draws the PDF with PdfSharp rather than with QuestPDF's own rendering engine. Create runs
    /// the handler at once. Each Page call fills a PageSetup and appends it to the document's list,
    /// so pages come out in call order. The container extensions either wrap the target in a new
    /// Container that carries padding, background, border or alignment and return it for further
    /// chaining, or end the chain by setting a text block, table or column as the child. Each
    /// GeneratePdf call renders the collected pages again.
    /// </summary>
    public class Document : IDocumentContainer
    {
        internal readonly List<PageSetup> Pages = new List<PageSetup>();

        public static Document Create(Action<IDocumentContainer> handler)
        {
            var document = new Document();
            handler(document);
            return document;
        }

        public byte[] GeneratePdf() => DocumentRenderer.Render(Pages);

        public void GeneratePdf(string filePath) => File.WriteAllBytes(filePath, GeneratePdf());

        public void GeneratePdf(Stream stream)
        {
            var bytes = GeneratePdf();
            stream.Write(bytes, 0, bytes.Length);
        }
    }

    public static class DocumentExtensions
    {
        public static IDocumentContainer Page(this IDocumentContainer container, Action<PageDescriptor> handler)
        {
            var setup = new PageSetup();
            handler(new PageDescriptor(setup));
            ((Document)container).Pages.Add(setup);
            return container;
        }
    }

    public class PageDescriptor
    {
        private readonly PageSetup _setup;

        internal PageDescriptor(PageSetup setup) => _setup = setup;

        public void Size(PageSize pageSize) => _setup.Size = pageSize;

        /// <summary>Margin in points on all sides.</summary>
        public void Margin(float value) => _setup.MarginLeft = _setup.MarginRight = _setup.MarginTop = _setup.MarginBottom = value;

        public void ContentFromRightToLeft() => _setup.RightToLeft = true;
        public void DefaultTextStyle(Func<TextStyle, TextStyle> handler) => _setup.DefaultStyle = handler(TextStyle.Default);
        public IContainer Header() => _setup.Header;
        public IContainer Content() => _setup.Content;
        public IContainer Footer() => _setup.Footer;
    }

    public static class ContainerExtensions
    {
        private static Container Wrap(IContainer container)
        {
            var inner = new Container();
            container.Child = inner;
            return inner;
        }

        public static IContainer Padding(this IContainer container, float value)
        {
            var c = Wrap(container);
            c.PadLeft = c.PadTop = c.PadRight = c.PadBottom = value;
            return c;
        }

        public static IContainer PaddingBottom(this IContainer container, float value)
        {
            var c = Wrap(container);
            c.PadBottom = value;
            return c;
        }

        public static IContainer Background(this IContainer container, string color)
        {
            var c = Wrap(container);
            c.BackgroundColor = color;
            return c;
        }

        public static IContainer Border(this IContainer container, float width)
        {
            var c = Wrap(container);
            c.BorderWidth = width;
            return c;
        }

        public static IContainer AlignCenter(this IContainer container)
        {
            var c = Wrap(container);
            c.Alignment = XStringAlignment.Center;
            return c;
        }

        public static TextSpanDescriptor Text(this IContainer container, object? text)
        {
            var block = new TextBlock();
            var span = new TextSpan { Text = text?.ToString() ?? string.Empty };
            block.Spans.Add(span);
            container.Child = block;
            return new TextSpanDescriptor(span);
        }

        public static void Text(this IContainer container, Action<TextDescriptor> handler)
        {
            var block = new TextBlock();
            handler(new TextDescriptor(block));
            container.Child = block;
        }

        public static void Table(this IContainer container, Action<TableDescriptor> handler)
        {
            var table = new Table();
            handler(new TableDescriptor(table));
            container.Child = table;
        }

        public static void Column(this IContainer container, Action<ColumnDescriptor> handler)
        {
            var column = new Column();
            handler(new ColumnDescriptor(column));
            container.Child = column;
        }

    }

    public class TextSpanDescriptor
    {
        private readonly TextSpan _span;

        internal TextSpanDescriptor(TextSpan span) => _span = span;

        public TextSpanDescriptor FontSize(float size) { _span.Style = _span.Style.FontSize(size); return this; }
        public TextSpanDescriptor Bold() { _span.Style = _span.Style.Bold(); return this; }
    }

    public class TextDescriptor
    {
        private readonly TextBlock _block;

        internal TextDescriptor(TextBlock block) => _block = block;

        public TextSpanDescriptor Span(string? text)
        {
            var span = new TextSpan { Text = text ?? string.Empty };
            _block.Spans.Add(span);
            return new TextSpanDescriptor(span);
        }

        public TextSpanDescriptor CurrentPageNumber()
        {
            var span = new TextSpan { Dynamic = ctx => ctx.PageNumber.ToString() };
            _block.Spans.Add(span);
            return new TextSpanDescriptor(span);
        }

        public TextSpanDescriptor TotalPages()
        {
            var span = new TextSpan { Dynamic = ctx => ctx.TotalPages.ToString() };
            _block.Spans.Add(span);
            return new TextSpanDescriptor(span);
        }
    }

    public class TableDescriptor
    {
        private readonly Table _table;

        internal TableDescriptor(Table table) => _table = table;

        public void ColumnsDefinition(Action<TableColumnsDefinitionDescriptor> handler) => handler(new TableColumnsDefinitionDescriptor(_table));

        public void Header(Action<TableCellDescriptor> handler) => handler(new TableCellDescriptor(_table.HeaderCells));

        public IContainer Cell()
        {
            var cell = new Container();
            _table.Cells.Add(cell);
            return cell;
        }
    }

    public class TableCellDescriptor
    {
        private readonly List<Container> _cells;

        internal TableCellDescriptor(List<Container> cells) => _cells = cells;

        public IContainer Cell()
        {
            var cell = new Container();
            _cells.Add(cell);
            return cell;
        }
    }

    public class TableColumnsDefinitionDescriptor
    {
        private readonly Table _table;

        internal TableColumnsDefinitionDescriptor(Table table) => _table = table;

        public void RelativeColumn(float size = 1) => _table.ColumnDefs.Add((size, 0));
    }

    public class ColumnDescriptor
    {
        private readonly Column _column;

        internal ColumnDescriptor(Column column) => _column = column;

        public void Spacing(float value) => _column.SpacingValue = value;

        public IContainer Item()
        {
            var item = new Container();
            _column.Items.Add(item);
            return item;
        }
    }

}
