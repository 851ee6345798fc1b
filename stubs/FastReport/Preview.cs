// Stand-in for FastReport.Preview: the preview window of a prepared report (the filled texts and one grid per data
// source, with Print and PDF buttons) and printing of a prepared report as plain lines.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FastReport.Export.PdfSimple;

namespace FastReport.Preview
{
    /// <summary>
    /// This preview shows one tab per prepared section, holding either a grid or a read-only text
    /// box, rather than FastReport's page-by-page rendering of the prepared report.
    /// </summary>
    public class PreviewForm : Form
    {
        private readonly Report _report;

        public PreviewForm(Report report)
        {
            _report = report;
            Text = "Preview";
            Size = new Size(900, 600);
            StartPosition = FormStartPosition.CenterScreen;

            var tools = new ToolStrip { Dock = DockStyle.Top };
            var print = new ToolStripButton("Print");
            var pdf = new ToolStripButton("PDF");
            var close = new ToolStripButton("Close");
            print.Click += (s, e) => RunSafe(() => ReportPrinting.Print(_report));
            pdf.Click += (s, e) => RunSafe(ExportPdf);
            close.Click += (s, e) => Close();
            tools.Items.AddRange(new ToolStripItem[] { print, pdf, close });

            var tabs = new TabControl { Dock = DockStyle.Fill, Name = "tabs" };
            foreach (var section in report.PreparedPages)
            {
                var tab = new TabPage(string.IsNullOrEmpty(section.Title) ? "Report" : section.Title);
                if (section.Table != null)
                {
                    tab.Controls.Add(new DataGridView
                    {
                        Dock = DockStyle.Fill,
                        ReadOnly = true,
                        AllowUserToAddRows = false,
                        DataSource = section.Table
                    });
                }
                else
                {
                    tab.Controls.Add(new TextBox
                    {
                        Dock = DockStyle.Fill,
                        Multiline = true,
                        ReadOnly = true,
                        ScrollBars = ScrollBars.Both,
                        Text = string.Join(Environment.NewLine, section.Lines)
                    });
                }
                tabs.TabPages.Add(tab);
            }
            Controls.Add(tabs);
            Controls.Add(tools);
        }

        private void RunSafe(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ExportPdf()
        {
            using var dialog = new SaveFileDialog { Filter = "PDF|*.pdf", FileName = "report.pdf" };
            if (dialog.ShowDialog(this) != DialogResult.OK) return;
            _report.Export(new PDFSimpleExport(), dialog.FileName);
        }
    }

    internal static class ReportPrinting
    {
        /// <summary>All lines of the prepared report (texts, then each table row as tab-separated text).</summary>
        internal static List<string> Lines(Report report)
        {
            var lines = new List<string>();
            foreach (var section in report.PreparedPages)
            {
                lines.AddRange(section.Lines);
                if (section.Table == null) continue;
                lines.Add(section.Title);
                lines.Add(string.Join("\t", section.Table.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
                lines.AddRange(section.Table.Rows.Cast<DataRow>().Select(r => string.Join("\t", r.ItemArray.Select(v => v?.ToString() ?? string.Empty))));
            }
            return lines;
        }

        /// <summary>
        /// Prints plain text lines, filling each page from the top margin until the next line would
        /// cross the bottom margin, whereas FastReport prints the prepared pages as they are laid
        /// out.
        /// </summary>
        internal static void Print(Report report)
        {
            var lines = Lines(report);
            var next = 0;
            using var document = new PrintDocument { DocumentName = "Report" };
            using var font = new Font(FontFamily.GenericSansSerif, 9f);
            document.PrintPage += (s, e) =>
            {
                var y = (float)e.MarginBounds.Top;
                var lineHeight = font.GetHeight(e.Graphics);
                while (next < lines.Count && y + lineHeight <= e.MarginBounds.Bottom)
                {
                    e.Graphics.DrawString(lines[next++], font, Brushes.Black, e.MarginBounds.Left, y);
                    y += lineHeight;
                }
                e.HasMorePages = next < lines.Count;
            };
            document.Print();
        }
    }
}
