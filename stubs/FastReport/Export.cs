// Stand-in for FastReport.Export (.Pdf, .PdfSimple, .OoXML): exports of a prepared report. PDF exports write a real
// PDF of the prepared report (its text lines and data tables) through the QuestPDF stand-in. Only the called members.
using System.IO;
using System.Linq;
using System.Text;
using QuestPDF.Fluent;
using QuestPDF.Helpers;

namespace FastReport.Export
{
    public abstract class ExportBase
    {
        public abstract void Export(Report report, Stream stream);
    }

    /// <summary>
    /// Both PDF exports go through this one writer, which prints only the prepared text lines and
    /// tables in a plain flow, whereas FastReport's PDF exports lay out the designed pages with
    /// each object at its position.
    /// </summary>
    internal static class PdfWriter
    {
        private static bool IsRightToLeft(string text) => text.Any(c => c >= '\u0590' && c <= '\u08FF');

        /// <summary>Text lines, then one table per data source, on A4 pages with page numbers.</summary>
        internal static void Write(Report report, Stream stream)
        {
            var rtl = report.PreparedPages.Any(s => s.Lines.Any(IsRightToLeft) ||
                (s.Table != null && s.Table.Rows.Cast<System.Data.DataRow>().Take(20).Any(r => r.ItemArray.Any(v => IsRightToLeft(v?.ToString() ?? "")))));
            Document.Create(container => container.Page(page =>
            {
                page.Size(PageSizes.A4);
                page.Margin(30);
                if (rtl) page.ContentFromRightToLeft();
                page.DefaultTextStyle(s => s.FontSize(9));
                page.Content().Column(column =>
                {
                    column.Spacing(6);
                    foreach (var section in report.PreparedPages)
                    {
                        foreach (var line in section.Lines)
                            column.Item().Text(line);
                        if (section.Table == null) continue;
                        var table = section.Table;
                        column.Item().Text(section.Title).Bold().FontSize(11);
                        column.Item().Table(t =>
                        {
                            t.ColumnsDefinition(c =>
                            {
                                foreach (System.Data.DataColumn _ in table.Columns) c.RelativeColumn();
                            });
                            t.Header(h =>
                            {
                                foreach (System.Data.DataColumn col in table.Columns)
                                    h.Cell().Background(Colors.Grey.Lighten2).Padding(2).Text(col.ColumnName).Bold();
                            });
                            foreach (System.Data.DataRow row in table.Rows)
                                foreach (System.Data.DataColumn col in table.Columns)
                                    t.Cell().Padding(2).Text(row[col]?.ToString() ?? string.Empty);
                        });
                    }
                });
                page.Footer().AlignCenter().Text(t =>
                {
                    t.CurrentPageNumber();
                    t.Span(" / ");
                    t.TotalPages();
                });
            })).GeneratePdf(stream);
        }
    }
}

namespace FastReport.Export.PdfSimple
{
    public class PDFSimpleExport : ExportBase
    {
        public override void Export(Report report, Stream stream) => PdfWriter.Write(report, stream);
    }
}

namespace FastReport.Export.Pdf
{
    public class PDFExport : ExportBase
    {
        public override void Export(Report report, Stream stream) => PdfWriter.Write(report, stream);
    }
}

namespace FastReport.Export.OoXML
{
    /// <summary>Writes the prepared report's tables as tab-separated text rows (one block per data source).</summary>
    public class Excel2007Export : ExportBase
    {
        /// <summary>
        /// Writes UTF-8 tab-separated text rather than the .xlsx workbook that FastReport's Excel
        /// 2007 export produces, so the stream holds plain text whatever the file is named.
        /// </summary>
        public override void Export(Report report, Stream stream)
        {
            var sb = new StringBuilder();
            foreach (var section in report.PreparedPages)
            {
                foreach (var line in section.Lines) sb.AppendLine(line);
                if (section.Table == null) continue;
                sb.AppendLine(string.Join("\t", section.Table.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName)));
                foreach (System.Data.DataRow row in section.Table.Rows)
                    sb.AppendLine(string.Join("\t", row.ItemArray.Select(v => v?.ToString() ?? string.Empty)));
            }
            var bytes = Encoding.UTF8.GetBytes(sb.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
