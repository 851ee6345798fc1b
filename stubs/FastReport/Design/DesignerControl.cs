// Stand-in for FastReport.Design.StandardDesigner.DesignerControl: a plain template editor. Left: the registered
// data sources and their columns (double-click adds a [Table.Column] text to the page's data band); right: the
// template's text objects, whose texts can be edited. Only the called members.
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using FastReport.Utils;

namespace FastReport.Design.StandardDesigner
{
    public class DesignerControl : UserControl, ISupportInitialize
    {
        private readonly TreeView _dataTree = new TreeView { Dock = DockStyle.Fill };
        private readonly DataGridView _objects = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false };
        private readonly BindingList<TextObject> _texts = new BindingList<TextObject>();
        private Report? _report;

        public DesignerControl()
        {
            var split = new SplitContainer { Dock = DockStyle.Fill, SplitterDistance = 220 };
            split.Panel1.Controls.Add(_dataTree);
            split.Panel2.Controls.Add(_objects);
            Controls.Add(split);

            _objects.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(TextObject.Name), HeaderText = "Name", ReadOnly = true, Width = 120 });
            _objects.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(TextObject.Text), HeaderText = "Text", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            _objects.DataSource = _texts;
            _dataTree.NodeMouseDoubleClick += (s, e) => AddField(e.Node);
        }

        /// <summary>
        /// In this stub AskSave, UIStyle and Zoom are only stored and change nothing on screen,
        /// unlike FastReport, where they drive the save prompt, the visual style and the page zoom.
        /// </summary>
        public bool AskSave { get; set; }
        public string LayoutState { get; set; } = string.Empty;
        public UIStyle UIStyle { get; set; }
        public float Zoom { get; set; } = 1f;

        /// <summary>The report being edited; its text objects are edited in place.</summary>
        public Report? Report
        {
            get => _report;
            set
            {
                _report = value;
                Reload();
            }
        }

        private void Reload()
        {
            _dataTree.Nodes.Clear();
            _texts.Clear();
            if (_report == null) return;
            foreach (var source in _report.DataSources)
            {
                var node = _dataTree.Nodes.Add(source.Name);
                foreach (System.Data.DataColumn column in source.Table.Columns)
                    node.Nodes.Add(column.ColumnName).Tag = "[" + source.Name + "." + column.ColumnName + "]";
            }
            foreach (var text in _report.Pages.OfType<ReportPage>().SelectMany(p => p.Bands).SelectMany(b => b.Objects))
                _texts.Add(text);
        }

        private void AddField(TreeNode node)
        {
            if (_report == null || node.Tag is not string expression) return;
            var page = _report.Pages.OfType<ReportPage>().FirstOrDefault();
            if (page == null)
            {
                page = new ReportPage();
                page.CreateUniqueName();
                _report.Pages.Add(page);
            }
            var band = page.Bands.FirstOrDefault();
            if (band == null)
            {
                band = new DataBand { Height = Units.Centimeters };
                band.CreateUniqueName();
                page.Bands.Add(band);
            }
            var text = new TextObject { Text = expression, Top = band.Objects.Count * Units.Centimeters, Width = Units.Centimeters * 10, Height = Units.Centimeters };
            text.CreateUniqueName();
            band.Objects.Add(text);
            _texts.Add(text);
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
