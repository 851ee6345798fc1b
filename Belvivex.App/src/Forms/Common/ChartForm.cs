/*
 * Builds charts from the columns of a DataGridView passed in by the caller. Text-like columns fill
 * the X-field combo box and floating-point columns fill the checkable Y-field list. Clicking the
 * draw button, or changing the X field or chart type once setup is done, runs GenerateChart.
 * GenerateChart rebuilds the area, legend and series from scratch: one series per checked Y field,
 * with rows either summed per X value or plotted one by one. It then lays one custom label per
 * point under the X axis and re-applies theme colours from Session. The _isInitialAxisSet flag
 * keeps the default selections made while the lists are filled from triggering a redraw.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Belvivex.App.Dtos;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Controls;
using System;
using Belvivex.App.Properties;

namespace Belvivex.App.Forms.Common
{
    public partial class ChartForm : BaseForm
    {
        /// <summary>
        /// The grid is only read, never modified. The flag starts true so that SelectedIndexChanged
        /// events raised while PopulateDropdowns sets defaults do not call GenerateChart.
        /// PopulateDropdowns clears it in its finally block.
        /// </summary>
        readonly DataGridView _dataGridView;       private bool _isInitialAxisSet = true;
        public ChartForm(DataGridView dataGridView)
        {
            InitializeComponent();
            this._dataGridView = dataGridView;
            
            // Prevent UI flashing by running initialization with hidden loading overlay
            this.RunWithHiddenLoading(async () => await InitializeFormAsync());
            this.Shown += ChartForm_Shown;
        }

        /// <summary>
        /// WireUp must stay before PopulateDropdowns, because the selection changes made there
        /// should reach the handlers and be filtered by _isInitialAxisSet.
        /// </summary>
        private async Task InitializeFormAsync()
        {
            WireUp();
            PopulateDropdowns();
        }private void ChartForm_Shown(object? sender, EventArgs e)
        {
            // Theme colours and the title font are applied on Shown rather than in the
            // constructor. These assignments override the fixed colours set in
            // InitializeComponent.
            panel1.BackColor = Session.CurrentTheme.BackgroundColor;
            tableLayoutPanel1.BackColor = Session.CurrentTheme.ReadOnlyBackColor;
            rightPanel.BackColor = Session.CurrentTheme.ReadOnlyBackColor;
            checkedlistboxYFields.BackColor = Session.CurrentTheme.BackgroundColor;
            checkedlistboxYFields.ForeColor = Session.CurrentTheme.ControlForeColor;
            chart1.BackColor = Session.CurrentTheme.BackgroundColor;
            chart1.ForeColor = Session.CurrentTheme.ControlForeColor;
            labelTitle.Font = new Font(Session.CurrentFont.FontFamily, Session.CurrentFont.Size + 2, FontStyle.Bold);
            
            // Force theme application
            ApplyChartTheme();
            
            // Add default chart area if none exists
            if (chart1.ChartAreas.Count == 0)
            {
                // The designer already adds ChartArea1, so this fallback area is only created if
                // the collection has been emptied before the form is shown.
                var area = new ChartArea("DefaultArea")
                {
                    BackColor = Session.CurrentTheme.BackgroundColor,
                };
                chart1.ChartAreas.Add(area);
            }
        }        
        /// <summary>
        /// All four triggers lead either to GenerateChart or to bulk checking. The two combo
        /// handlers ignore events while _isInitialAxisSet is true.
        /// </summary>
        private void WireUp()
        {
            btnWizard.Click += BtnWizard_Click;
            checkedAllFields.CheckedChanged += CheckedAllFields_CheckedChanged;
            cmbXField.SelectedIndexChanged += XField_SelectedIndexChanged;
            cmbDBFunc.SelectedIndexChanged += DBFunc_SelectedIndexChanged;
        }

        /// <summary>
        /// Mirrors the checkbox state onto every Y field, so unticking it also clears any items
        /// checked by hand. The chart is not redrawn until the user asks for it.
        /// </summary>
        private void CheckedAllFields_CheckedChanged(object? sender, EventArgs e)
        {
            for (int i = 0; i < checkedlistboxYFields.Items.Count; i++)
            {
                checkedlistboxYFields.SetItemChecked(i, checkedAllFields.Checked);
            }
        }

        private void BtnWizard_Click(object? sender, EventArgs e)
        {
            GenerateChart();
        }        
        /// <summary>
        /// Rebuilds both field lists from the grid's columns each time it is called, then picks the
        /// first X field and the first chart type as defaults.
        /// </summary>
        private void PopulateDropdowns()
        {
            try
            {
                cmbXField.Items.Clear();
                checkedlistboxYFields.Items.Clear();

                foreach (DataGridViewColumn col in _dataGridView.Columns)
                {
                    // Hidden columns, unnamed columns and a column named Finv in any letter case
                    // are offered in neither list.
                    if (!col.Visible || string.IsNullOrEmpty(col.Name) || string.Equals(col.Name, "Finv", StringComparison.OrdinalIgnoreCase)) continue;

                    // The two type sets are disjoint, so a column lands in at most one list.
                    // Integer columns can only be X fields, never Y values. A column whose type
                    // matches neither set, such as Guid, appears in neither list.
                    bool isNumeric = IsNumeric(col);
                    bool isText = IsText(col);
                    
                    if (isText)
                    {
                        cmbXField.Items.Add(new FieldItem(col.HeaderText, col.Name));
                    }
                    
                    if (isNumeric)
                    {
                        // The key is the header text shown to the user. The value is the column
                        // name used later to index cells.
                        checkedlistboxYFields.Items.Add(new FieldItem(col.HeaderText, col.Name), false);
                    }
                }

                // With no text-like columns the X combo stays unselected, and GenerateChart will
                // then stop with a prompt.
                if (cmbXField.Items.Count > 0) cmbXField.SelectedIndex = 0;
                cmbDBFunc.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error loading fields: " + ex.Message);
            }
            finally
            {
                // The flag is cleared even if filling the lists throws, so later selection changes
                // always redraw.
                _isInitialAxisSet = false;
            }
        }

        /// <summary>
        /// A Type stored in the column's Tag takes precedence over ValueType. Only double, float
        /// and decimal count as numeric.
        /// </summary>
        private bool IsNumeric(DataGridViewColumn col)
        {
            // If Tag holds something other than a Type, the as-cast yields null and the check
            // falls through to ValueType.
            var dataType = col.Tag as Type;
            if (dataType != null)
            {
                return dataType == typeof(double) || dataType == typeof(float) || dataType == typeof(decimal);
            }
            
            if (col.ValueType == null) return false;
            var t = col.ValueType;
            return t == typeof(double) || t == typeof(float) || t == typeof(decimal);
        }        
        
        /// <summary>
        /// Uses the same Tag-then-ValueType order as IsNumeric, but accepts strings, dates, chars,
        /// bool and the integer types. A column with no Tag and no ValueType counts as text.
        /// </summary>
        private bool IsText(DataGridViewColumn col)
        {
            var dataType = col.Tag as Type;
            if (dataType != null)
            {
                return dataType == typeof(string) ||
                       dataType == typeof(DateTime) ||
                       dataType == typeof(char) ||
                       dataType == typeof(byte) ||
                       dataType == typeof(short) ||
                       dataType == typeof(int) ||
                       dataType == typeof(long) ||
                       dataType == typeof(bool);
            }

            // Fallback for columns without explicit Tag set
            if (col.ValueType == null) return true; // if nothing, show everything except Finv
            var t = col.ValueType;
            return t == typeof(string) ||
                   t == typeof(DateTime) ||
                   t == typeof(char) ||
                   t == typeof(byte) ||
                   t == typeof(short) ||
                   t == typeof(int) ||
                   t == typeof(long) ||
                   t == typeof(bool);
        }        private void UpdateXAxisTitle()
        {
            // Needs the area that GenerateChart has just added. The title shows the header text of
            // the selected field, not its column name.
            if (chart1.ChartAreas.Count > 0 && cmbXField.SelectedItem != null)
            {
                var item = (FieldItem)cmbXField.SelectedItem;
                chart1.ChartAreas[0].AxisX.Title = "Field: " + item.Key;
                chart1.ChartAreas[0].AxisX.TitleFont = Session.FontNormalBold;
            }
        }

        /// <summary>
        /// Redraws immediately on every change after setup. The missing-field checks in
        /// GenerateChart then report anything not yet selected.
        /// </summary>
        private void XField_SelectedIndexChanged(object? sender, EventArgs e)
        {
            if (!_isInitialAxisSet)
                GenerateChart();
        }
        
        private void DBFunc_SelectedIndexChanged(object? sender, EventArgs e)
        {
            if (!_isInitialAxisSet)
                GenerateChart();
        }

        /// <summary>
        /// Shortens point labels with metric suffixes and one decimal place in the current culture.
        /// For example, 2500 gives "2.5K", 1234567 gives "1.2M", -3000 gives "-3.0K" and 0.25 gives
        /// "0.3". A value of exactly 1 gets its own fixed text.
        /// </summary>
        private static string GetFixedAxisTitle(double value)
        {
            if (value == 1)
                return "10⁰";
            if (value == 0)
                return "0";

            // Thresholds run from largest to smallest, so the first match picks the suffix. A
            // value of 999999 is still below 1e6 and becomes "1000.0K".
            if (Math.Abs(value) >= 1e18)
                return (value / 1e18).ToString("0.0") + "E";
            if (Math.Abs(value) >= 1e15)
                return (value / 1e15).ToString("0.0") + "P";
            if (Math.Abs(value) >= 1e12)
                return (value / 1e12).ToString("0.0") + "T";
            if (Math.Abs(value) >= 1e9)
                return (value / 1e9).ToString("0.0") + "G";
            if (Math.Abs(value) >= 1e6)
                return (value / 1e6).ToString("0.0") + "M";
            if (Math.Abs(value) >= 1e3)
                return (value / 1e3).ToString("0.0") + "K";

            return value.ToString("0.0");
        }
        /// <summary>
        /// Every call throws away all series, areas, legends and titles and builds them again from
        /// the grid's current contents. Calling it repeatedly never stacks old data. Any exception
        /// is caught and shown along with its stack trace.
        /// </summary>
        private void GenerateChart()
        {
            try
            {
                // Clear old
                chart1.Series.Clear();
                // Clearing happens before the validation checks below. If no X field or no Y field
                // is chosen, the user sees the prompt and the chart stays empty.
                chart1.ChartAreas.Clear();
                chart1.Legends.Clear();

                // Add ChartArea
                var area = new ChartArea("MainArea");
                StyleChartArea(area);
                chart1.ChartAreas.Add(area);

                // Add Legend
                var legend = new Legend("MainLegend");
                StyleLegend(legend);
                chart1.Legends.Add(legend);

                // Titles
                UpdateXAxisTitle();
                chart1.ChartAreas[0].AxisY.Title = "Values";
                chart1.ChartAreas[0].AxisY.LabelStyle.Format = "N0";
                chart1.ChartAreas[0].AxisY.TitleFont = Session.FontNormalBold;

                var chartType = GetSelectedSeriesChartType();

                // The chart type is read before this check, but no series exist yet, so an early
                // return leaves only the styled empty area and legend.
                if (cmbXField.SelectedItem == null)
                {
                    MessageBox.Show("Please select an X field.");
                    return;
                }

                var xItem = (FieldItem)cmbXField.SelectedItem;
                string xField = xItem.Value;

                if (checkedlistboxYFields.CheckedItems.Count == 0)
                {
                    MessageBox.Show("Please select at least one Y field.");
                    return;
                }

                // Get valid data rows
                var validRows = _dataGridView.Rows.Cast<DataGridViewRow>()
                    .Where(r => !r.IsNewRow && r.Cells[xField] != null && r.Cells[xField].Value != null)
                    .ToList();

                if (validRows.Count == 0)
                {
                    MessageBox.Show("No data available for the selected X field.");
                    return;
                }

                // Group data by X value
                var xValues = validRows.Select(r => r.Cells[xField].Value?.ToString() ?? "N/A").Distinct().ToList();
                var uniqueValueCount = xValues.Count;
                // Grouping happens only when the X column is text-like and some X value repeats.
                // For example, rows with X values A, A and B give 2 distinct values for 3 rows, so
                // they are grouped. Otherwise each row becomes its own point, even if labels
                // repeat.
                var shouldGroup = IsText(_dataGridView.Columns[xField]) && uniqueValueCount < validRows.Count;

                var selectedYFields = checkedlistboxYFields.CheckedItems
                    .Cast<FieldItem>()
                    .ToList();

                // Prepare grouped data structure for proper X-axis grouping
                var groupedData = new List<(string GroupName, Dictionary<string, double> FieldValues)>();

                // In grouped mode each Y field is summed within its X group. For example, rows (A,
                // 1), (A, 2) and (B, 3) produce A = 3 and B = 3, in order of first appearance.
                if (shouldGroup)
                {
                    // Group data by X field value
                    groupedData = validRows
                        .GroupBy(r => r.Cells[xField].Value?.ToString() ?? "N/A")
                        .Select(g => (
                            GroupName: g.Key,
                            FieldValues: selectedYFields.ToDictionary(
                                field => field.Value,
                                field => g.Sum(r =>
                                {
                                    var val = r.Cells[field.Value].Value;
                                    // A null cell or text that double.TryParse rejects counts as
                                    // 0. Bad data lowers sums instead of failing the chart.
                                    return val != null ? double.TryParse(val.ToString(), out var d) ? d : 0 : 0;
                                })
                            )
                        ))
                        .ToList();
                }
                else
                {
                    // Individual data points
                    groupedData = validRows
                        .Select(r => (
                            GroupName: r.Cells[xField].Value?.ToString() ?? "N/A",
                            FieldValues: selectedYFields.ToDictionary(
                                field => field.Value,
                                field =>
                                {
                                    var val = r.Cells[field.Value].Value;
                                    return val != null ? double.TryParse(val.ToString(), out var d) ? d : 0 : 0;
                                }
                            )
                        ))
                        .ToList();
                }

                // Auto-sort area charts by total value (descending)
                var sortedFields = selectedYFields;
                // Only area charts are reordered, so the series with the largest total across all
                // groups is added, and therefore drawn, first.
                if (chartType == SeriesChartType.Area)
                {
                    sortedFields = selectedYFields.OrderByDescending(f => groupedData.Sum(g => g.FieldValues[f.Value])).ToList();
                }

                // Add data series - one per Y field
                foreach (var field in sortedFields)
                {
                    // The series is named after the field's header text, which the legend
                    // displays. Because IsXValueIndexed is set, points sit at positions 1, 2, 3
                    // and so on in insertion order rather than at parsed X values.
                    var series = new Series(field.Key)
                    {
                        ChartType = chartType,
                        Font = Session.FontNormal,
                        BorderWidth = 2,
                        IsValueShownAsLabel = true,
                        XValueType = ChartValueType.String,
                        IsXValueIndexed = true
                    };

                    // Add data points using grouped structure - inline to avoid accessing ChartSeries before it's added
                    foreach (var group in groupedData)
                    {
                        var groupName = group.GroupName;
                        var value = group.FieldValues.TryGetValue(field.Value, out var val) ? val : 0;
                        // Zero values get no point label. Every other value is labelled with its
                        // shortened form from GetFixedAxisTitle.
                        var pointIndex = series.Points.AddXY(groupName, value);

                        // Add label for non-zero values to all series
                        if (value != 0)
                        {
                            series.Points[pointIndex].Label = GetFixedAxisTitle(value);
                        }
                    }

                    if (series.Points.Count > 0)
                        chart1.Series.Add(series);
                }                // Configure X axis for one label per group
                var axis = chart1.ChartAreas[0].AxisX;
                axis.Interval = 1;
                axis.LabelStyle.Interval = 1;
                axis.MajorGrid.Enabled = false;
                axis.IsMarginVisible = true;
                axis.LabelStyle.IsEndLabelVisible = true;

                // Add a custom label for each group
                axis.CustomLabels.Clear();
                // Because points are indexed from 1, the label for group i spans i + 0.5 to i +
                // 1.5, which centres it on point i + 1. For example, the first group's label runs
                // from 0.5 to 1.5 around the point at 1.
                for (int i = 0; i < groupedData.Count; i++)
                {
                    // Each label spans the indexed position of its group
                    double startPos = i + 0.5;
                    double endPos = i + 1.5;
                    var groupName = groupedData[i].GroupName;

                    axis.CustomLabels.Add(startPos, endPos, groupName);
                }

                // Refresh the chart - only if series have points
                if (chart1.Series.Count > 0)
                {
                    chart1.Update();
                }

                // Apply label rotation based on adjacent bars
                ApplyLabelRotationBetweenAdjacentBars(chart1, groupedData);
                
                // Outside labels and flat rendering for column and bar charts
                if (chartType == SeriesChartType.Column || chartType == SeriesChartType.Bar)
                {
                    // This custom property is set on each series, and 3D rendering is switched off
                    // for the area.
                    foreach (var s in chart1.Series)
                        s["PieLabelStyle"] = "Outside";
                    
                    chart1.ChartAreas[0].AxisX.Interval = 1;
                    chart1.ChartAreas[0].Area3DStyle.Enable3D = false;
                }

                // Chart title - clear existing and set theme-aware
                chart1.Titles.Clear();
                // The title text comes from the chart type's display text, for example "Selected
                // Fields Line Chart". ApplyChartTheme runs last so that it can colour the point
                // labels just created.
                chart1.Titles.Add(new Title($"Selected Fields {cmbDBFunc.SelectedItem}", Docking.Top, Session.FontBigBold, Session.CurrentTheme.ControlForeColor));
                ApplyChartTheme();
                
                // Check if chart has data
                if (chart1.Series.Count == 0 || chart1.Series.All(s => s.Points.Count == 0))
                {
                    MessageBox.Show("No numeric data available.");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error generating chart: " + ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Tilts all X labels by -45 degrees if any label, plus 6 pixels, is wider than the gap to
        /// the next group's position. Otherwise it keeps them horizontal. With no groups or a
        /// single group there is nothing to collide, so the angle is reset to 0.
        /// </summary>
        private static void ApplyLabelRotationBetweenAdjacentBars(Chart chart, List<(string GroupName, Dictionary<string, double> FieldValues)>? groupedData)
        {
            if (groupedData == null || groupedData.Count <= 1)
            {
                chart.ChartAreas[0].AxisX.LabelStyle.Angle = 0;
                return;
            }

            var axis = chart.ChartAreas[0].AxisX;
            using var graphics = chart.CreateGraphics();
            {
                var font = axis.LabelStyle.Font ?? chart.Font;
                // Text is measured with the axis label font, or the chart's own font if the axis
                // has none.
                var labelWidths = groupedData.Select(gd => TextRenderer.MeasureText(graphics, gd.GroupName ?? "N/A", font).Width).ToList();

                // Pixel position of each group on the X axis
                var groupWidths = new float[groupedData.Count];
                for (int i = 0; i < groupedData.Count; i++)
                {
                    // Position i + 1 matches the index the series gave group i.
                    groupWidths[i] = (float)axis.ValueToPixelPosition(i + 1);
                }

                // Check adjacent bars for collisions
                bool needsRotation = false;
                // Only gaps between neighbours are tested, so the last label is never measured.
                // The loop stops at the first collision.
                for (int i = 0; i < groupedData.Count - 1; i++)
                {
                    var width = groupWidths[i + 1] - groupWidths[i];
                    if (labelWidths[i] + 6 > width)
                    {
                        needsRotation = true;
                        break;
                    }
                }

                axis.LabelStyle.Angle = needsRotation ? -45 : 0;
            }
        }
        
        /// <summary>
        /// Sets theme colours on the chart control as well as on the new area. Category order is
        /// reversed only when the selected type resolves to Bar.
        /// </summary>
        private void StyleChartArea(ChartArea area)
        {
            // Apply theme colors using extensions
            chart1.BackColor = Session.CurrentTheme.BackgroundColor;
            chart1.ForeColor = Session.CurrentTheme.ControlForeColor;
            area.BackColor = Session.CurrentTheme.BackgroundColor;
            area.BorderColor = Session.CurrentTheme.SecondaryColor;
            area.BorderWidth = 1;
            area.BorderDashStyle = ChartDashStyle.Solid;

            // Reverse the category order for horizontal bar charts
            if (GetSelectedSeriesChartType() == SeriesChartType.Bar)
            {
                area.AxisX.IsReversed = true;
            }
        }        private void ApplyChartTheme()
        {
            // Professional color palette - vibrant and distinct
            var professionalColors = new[] 
            {
                Color.FromArgb(70, 130, 180),   // Steel Blue
                Color.FromArgb(205, 92, 92),    // Indian Red
                Color.FromArgb(34, 139, 34),    // Forest Green
                Color.FromArgb(218, 165, 32),   // Goldenrod
                Color.FromArgb(153, 50, 204),   // Dark Orchid
                Color.FromArgb(0, 128, 128),    // Teal
                Color.FromArgb(255, 127, 80),   // Coral
                Color.FromArgb(60, 179, 113),   // Medium Sea Green
                Color.FromArgb(65, 105, 225),   // Royal Blue
                Color.FromArgb(255, 99, 71),    // Tomato
            };
            
            // Ensure chart itself is theme-aware
            chart1.BackColor = Session.CurrentTheme.BackgroundColor;
            // Can run at any time, with or without series. It re-applies theme colours to every
            // area, axis, point label and legend currently in the chart.
            chart1.ForeColor = Session.CurrentTheme.ControlForeColor;
            
            // Theme all chart areas using theme system
            foreach (var area in chart1.ChartAreas)
            {
                area.BackColor = Session.CurrentTheme.BackgroundColor;
                area.BorderColor = Session.CurrentTheme.SecondaryColor;
                
                // X Axis theming
                area.AxisX.LabelStyle.Font = Session.FontNormal;
                area.AxisX.TitleFont = Session.FontNormalBold;
                area.AxisX.TitleForeColor = Session.CurrentTheme.ControlForeColor;
                area.AxisX.LabelStyle.ForeColor = Session.CurrentTheme.ControlForeColor;
                area.AxisX.MajorGrid.LineColor = Session.CurrentTheme.SecondaryColor;
                
                // Y Axis theming
                area.AxisY.LabelStyle.Font = Session.FontNormal;
                area.AxisY.TitleFont = Session.FontNormalBold;
                area.AxisY.TitleForeColor = Session.CurrentTheme.ControlForeColor;
                area.AxisY.LabelStyle.ForeColor = Session.CurrentTheme.ControlForeColor;
                area.AxisY.MajorGrid.LineColor = Session.CurrentTheme.SecondaryColor;
            }            // Apply professional colors to series
            // Only the first ten series get a palette colour. Any further series keep the colour
            // the chart control assigns.
            for (int i = 0; i < chart1.Series.Count; i++)
            {
                if (i < professionalColors.Length)
                {
                    chart1.Series[i].Color = professionalColors[i];
                }
            }

            // Theme all series point labels
            foreach (var series in chart1.Series)
            {
                foreach (var point in series.Points)
                {
                    // Point labels are coloured one by one, so this only affects points that exist
                    // at the time of the call.
                    point.LabelForeColor = Session.CurrentTheme.ControlForeColor;
                }
            }

            // Theme Legend using theme system
            foreach (var legend in chart1.Legends)
            {
                legend.BackColor = Session.CurrentTheme.BackgroundColor;
                legend.ForeColor = Session.CurrentTheme.ControlForeColor;
                legend.Font = Session.FontNormal;
                legend.BorderColor = Session.CurrentTheme.SecondaryColor;
            }
        }        private static void StyleLegend(Legend l)
        {
            // Apply theme-aware styling using extensions
            l.Font = Session.FontNormal;
            // The legend is centred below the plot area. Its font and colours also come from
            // Session, so legends stay in line with ApplyChartTheme.
            l.BackColor = Session.CurrentTheme.BackgroundColor;
            l.ForeColor = Session.CurrentTheme.ControlForeColor;
            l.BorderColor = Session.CurrentTheme.SecondaryColor;
            l.Docking = Docking.Bottom;
            l.Alignment = StringAlignment.Center;
        }        private SeriesChartType GetSelectedSeriesChartType()
        {
            // The combo box's display text is mapped to a chart type. "Bar Chart" gives vertical
            // columns, and no selection or unknown text also falls back to Column.
            string? selectedType = cmbDBFunc.SelectedItem?.ToString();
            
            return selectedType switch
            {
                "Bar Chart" => SeriesChartType.Column,
                "Line Chart" => SeriesChartType.Line,
                "Area Chart" => SeriesChartType.Area,
                "Pie Chart" => SeriesChartType.Pie,
                "Doughnut Chart" => SeriesChartType.Doughnut,
                _ => SeriesChartType.Column
            };
        }

        /// <summary>
        /// Pairs the display text shown in the lists, returned by ToString, with the column name
        /// used for cell lookup.
        /// </summary>
        private class FieldItem
        {
            public FieldItem(string key, string value)
            {
                Key = key;
                Value = value;
            }

            public string Key { get; }

            public string Value { get; }

            public override string ToString()
            {
                return Key;
            }
        }
    }
}
