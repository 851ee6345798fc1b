// Stand-in for FastReport (namespace FastReport): Report, ReportPage, DataBand, TextObject. Only the called
// members. The template is kept as XML (pages > data bands > text objects); Prepare fills the texts' [Table.Column]
// and [Parameter] expressions from the registered data and lists the enabled data sources as tables.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using FastReport.Data;

namespace FastReport
{
    /// <summary>Base of every report object: a name and a place.</summary>
    public abstract class Base
    {
        private static int _counter;

        public string Name { get; set; } = string.Empty;
        public float Left { get; set; }
        public float Top { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }

        public RectangleF Bounds
        {
            get => new RectangleF(Left, Top, Width, Height);
            set { Left = value.Left; Top = value.Top; Width = value.Width; Height = value.Height; }
        }

        /// <summary>Gives the object a name made of its kind and a running number (e.g. Text3).</summary>
        public void CreateUniqueName()
        {
            // Every object of every report draws its number from one static counter, so numbers
            // keep rising and leave gaps, whereas FastReport picks a number that is not yet used
            // in the report.
            var kind = GetType().Name.Replace("Object", string.Empty).Replace("Band", string.Empty).Replace("Report", string.Empty);
            Name = kind + Interlocked.Increment(ref _counter).ToString(CultureInfo.InvariantCulture);
        }
    }

    public class TextObject : Base
    {
        public string Text { get; set; } = string.Empty;
    }

    public abstract class BandBase : Base
    {
        public List<TextObject> Objects { get; } = new List<TextObject>();
    }

    /// <summary>A band printed once per row of its data source (once when it has none).</summary>
    public class DataBand : BandBase
    {
        /// <summary>Name of the registered data source the band runs over.</summary>
        public string DataSourceName { get; set; } = string.Empty;
    }

    public abstract class PageBase : Base
    {
    }

    public class ReportPage : PageBase
    {
        /// <summary>Paper size in millimetres.</summary>
        public float PaperWidth { get; set; } = 210;
        public float PaperHeight { get; set; } = 297;
        public List<BandBase> Bands { get; } = new List<BandBase>();
    }

    public class PageCollection : List<PageBase>
    {
    }

    /// <summary>One part of a prepared report: text lines, or a table of a data source.</summary>
    public class PreparedSection
    {
        public string Title { get; internal set; } = string.Empty;
        public List<string> Lines { get; } = new List<string>();
        public DataTable? Table { get; internal set; }
    }

    public class Report : Component
    {
        private static readonly Regex Expression = new Regex(@"\[([^\[\]]+)\]", RegexOptions.Compiled);
        private readonly Dictionary<string, DataSourceBase> _dataSources = new Dictionary<string, DataSourceBase>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, object?> _parameters = new Dictionary<string, object?>(StringComparer.OrdinalIgnoreCase);

        public PageCollection Pages { get; } = new PageCollection();

        /// <summary>The output of the last Prepare; empty until then.</summary>
        public List<PreparedSection> PreparedPages { get; } = new List<PreparedSection>();

        public bool IsPrepared { get; private set; }

        internal IEnumerable<DataSourceBase> DataSources => _dataSources.Values;

        // ---------------- template ----------------

        public void Load(Stream stream)
        {
            var doc = XDocument.Load(stream);
            Pages.Clear();
            // Only ReportPage, DataBand and TextObject elements and a few of their attributes are
            // read, so any other band or object in a FastReport file is dropped on load.
            foreach (var pageEl in doc.Root!.Elements("ReportPage"))
            {
                var page = new ReportPage
                {
                    Name = (string?)pageEl.Attribute("Name") ?? string.Empty,
                    PaperWidth = Float(pageEl, "PaperWidth", 210),
                    PaperHeight = Float(pageEl, "PaperHeight", 297)
                };
                foreach (var bandEl in pageEl.Elements("DataBand"))
                {
                    var band = new DataBand
                    {
                        Name = (string?)bandEl.Attribute("Name") ?? string.Empty,
                        Height = Float(bandEl, "Height", 0),
                        DataSourceName = (string?)bandEl.Attribute("DataSource") ?? string.Empty
                    };
                    foreach (var textEl in bandEl.Elements("TextObject"))
                    {
                        band.Objects.Add(new TextObject
                        {
                            Name = (string?)textEl.Attribute("Name") ?? string.Empty,
                            Left = Float(textEl, "Left", 0),
                            Top = Float(textEl, "Top", 0),
                            Width = Float(textEl, "Width", 0),
                            Height = Float(textEl, "Height", 0),
                            Text = (string?)textEl.Attribute("Text") ?? string.Empty
                        });
                    }
                    page.Bands.Add(band);
                }
                Pages.Add(page);
            }
            IsPrepared = false;
        }

        public void Save(Stream stream)
        {
            var root = new XElement("Report", new XAttribute("ReportInfo.Created", DateTime.Now.ToString("s", CultureInfo.InvariantCulture)));
            foreach (var page in Pages.OfType<ReportPage>())
            {
                var pageEl = new XElement("ReportPage",
                    new XAttribute("Name", page.Name),
                    new XAttribute("PaperWidth", page.PaperWidth.ToString(CultureInfo.InvariantCulture)),
                    new XAttribute("PaperHeight", page.PaperHeight.ToString(CultureInfo.InvariantCulture)));
                foreach (var band in page.Bands)
                {
                    // Every band is written as a DataBand element whatever its type, unlike
                    // FastReport, which saves each band under its own type.
                    var bandEl = new XElement("DataBand",
                        new XAttribute("Name", band.Name),
                        new XAttribute("Height", band.Height.ToString(CultureInfo.InvariantCulture)));
                    if (band is DataBand db && !string.IsNullOrEmpty(db.DataSourceName))
                        bandEl.Add(new XAttribute("DataSource", db.DataSourceName));
                    foreach (var text in band.Objects)
                    {
                        bandEl.Add(new XElement("TextObject",
                            new XAttribute("Name", text.Name),
                            new XAttribute("Left", text.Left.ToString(CultureInfo.InvariantCulture)),
                            new XAttribute("Top", text.Top.ToString(CultureInfo.InvariantCulture)),
                            new XAttribute("Width", text.Width.ToString(CultureInfo.InvariantCulture)),
                            new XAttribute("Height", text.Height.ToString(CultureInfo.InvariantCulture)),
                            new XAttribute("Text", text.Text)));
                    }
                    pageEl.Add(bandEl);
                }
                root.Add(pageEl);
            }
            new XDocument(root).Save(stream);
        }

        public void Save(string fileName)
        {
            using var stream = File.Create(fileName);
            Save(stream);
        }

        private static float Float(XElement el, string name, float fallback) =>
            float.TryParse((string?)el.Attribute(name), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : fallback;

        // ---------------- data ----------------

        /// <summary>Registers every table of the data set as a (disabled) data source named after the table.</summary>
        public void RegisterData(DataSet data, string name)
        {
            foreach (DataTable table in data.Tables)
                RegisterData(table, table.TableName);
        }

        public void RegisterData(DataSet data) => RegisterData(data, data.DataSetName);

        private void RegisterData(DataTable table, string name)
        {
            _dataSources[name] = new TableDataSource { Name = name, Table = table, Enabled = false };
            IsPrepared = false;
        }

        public DataSourceBase? GetDataSource(string alias) =>
            _dataSources.TryGetValue(alias, out var source) ? source : null;

        public void SetParameterValue(string complexName, object? value)
        {
            _parameters[complexName] = value;
            IsPrepared = false;
        }

        // ---------------- preparing ----------------

        /// <summary>Fills the template from the data and lists the shown data sources; false when there is nothing to show.</summary>
        public bool Prepare()
        {
            PreparedPages.Clear();
            foreach (var page in Pages.OfType<ReportPage>())
            {
                var section = new PreparedSection { Title = page.Name };
                foreach (var band in page.Bands)
                {
                    var source = band is DataBand db ? GetDataSource(db.DataSourceName) : null;
                    if (source != null)
                    {
                        foreach (DataRow row in source.Table.Rows)
                            section.Lines.AddRange(band.Objects.Select(o => Evaluate(o.Text, source.Name, row)));
                    }
                    else
                    {
                        section.Lines.AddRange(band.Objects.Select(o => Evaluate(o.Text, null, null)));
                    }
                }
                if (section.Lines.Count > 0) PreparedPages.Add(section);
            }

            // Each enabled data source, or every registered one when none is enabled, is appended
            // as a whole table; FastReport does not do this and prints data only through bands.
            var shown = _dataSources.Values.Where(s => s.Enabled).ToList();
            if (shown.Count == 0) shown = _dataSources.Values.ToList();
            foreach (var source in shown.Where(s => s.Table.Columns.Count > 0))
                PreparedPages.Add(new PreparedSection { Title = source.Name, Table = source.Table });

            IsPrepared = true;
            return PreparedPages.Count > 0;
        }

        public Task<bool> PrepareAsync(CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return Task.FromResult(Prepare());
        }

        /// <summary>Replaces [Table.Column] with the value of the current (or first) row and [Name] with a parameter.</summary>
        private string Evaluate(string text, string? currentSource, DataRow? currentRow)
        {
            // Only [Source.Column] and [Parameter] are filled, and anything else in brackets stays
            // as written, whereas FastReport compiles bracketed expressions as report script.
            return Expression.Replace(text ?? string.Empty, m =>
            {
                var expr = m.Groups[1].Value.Trim();
                var dot = expr.IndexOf('.');
                if (dot > 0)
                {
                    var sourceName = expr.Substring(0, dot);
                    var column = expr.Substring(dot + 1);
                    var row = string.Equals(sourceName, currentSource, StringComparison.OrdinalIgnoreCase) ? currentRow : null;
                    var source = GetDataSource(sourceName);
                    if (row == null && source != null && source.Table.Rows.Count > 0) row = source.Table.Rows[0];
                    if (row != null && row.Table.Columns.Contains(column))
                        return Convert.ToString(row[column], CultureInfo.CurrentCulture) ?? string.Empty;
                }
                if (_parameters.TryGetValue(expr, out var value))
                    return Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty;
                return m.Value;
            });
        }

        // ---------------- output ----------------

        public void Show()
        {
            // This prepares only when the report is not yet prepared and shows even an empty
            // report, whereas FastReport's Show prepares every time and shows nothing when Prepare
            // returns false.
            if (!IsPrepared) Prepare();
            ShowPrepared();
        }

        public Task ShowAsync()
        {
            Show();
            return Task.CompletedTask;
        }

        /// <summary>Opens the preview of the prepared report (modal).</summary>
        public void ShowPrepared()
        {
            using var form = new Preview.PreviewForm(this);
            form.ShowDialog();
        }

        /// <summary>Prints the prepared report on the default printer.</summary>
        public void Print()
        {
            // Prints without a print dialog, whereas FastReport shows one by default.
            if (!IsPrepared) Prepare();
            Preview.ReportPrinting.Print(this);
        }

        public void Export(global::FastReport.Export.ExportBase export, string fileName)
        {
            using var stream = File.Create(fileName);
            Export(export, stream);
        }

        public void Export(global::FastReport.Export.ExportBase export, Stream stream)
        {
            if (!IsPrepared) Prepare();
            export.Export(this, stream);
        }
    }
}
