/*
 * Adds a percent-adjust tool to chosen DataGridView columns. EnablePercentColumns tags those
 * column headers with icons, hooks a CellPainting handler that draws the icon on them, and hooks a
 * MouseClick handler that opens a shared menu (a text box and an apply item) when one of those
 * headers is clicked. The menu's Tag carries the clicked column name. On apply, the parsed percent
 * and that name go to applyPercentAction, then the optional refresh runs, with grid layout
 * suspended and binding list-change events muted the whole time. Dispose unhooks both handlers and
 * disposes the menu.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Forms.Common;
using Belvivex.App.Properties;
using Belvivex.App.Utilities.Logger;

namespace Belvivex.App.Utilities.Helpers
{
    /// <summary>
    /// مدیریت افزودن یا کاهش درصد برای ستون‌های خاص در DataGridView
    /// </summary>
    public class DataGridViewPercentAdder : IDisposable
    {
        private readonly DataGridView dataGridView;
        private readonly BindingSource? bindingSource;
        /// <summary>
        /// Receives the column name and percent. The grid-only constructor plugs
        /// ApplyPercentToCells in here.
        /// </summary>
        private readonly Action<string, decimal> applyPercentAction;
        /// <summary>
        /// Awaited after applyPercentAction when set; null means no refresh step.
        /// </summary>
        private readonly Func<Task>? refreshDataAction;

        /// <summary>
        /// The handlers are kept in fields so Dispose can unsubscribe the exact delegate instances
        /// that were added.
        /// </summary>
        private DataGridViewCellPaintingEventHandler? cellPaintingHandler;
        private MouseEventHandler? mouseClickHandler;

        private string[] columnsToHandle = Array.Empty<string>();
        /// <summary>
        /// Matched to columnsToHandle by index: a non-null entry i prefills the text box when
        /// column i's header is clicked.
        /// </summary>
        private string[]? defaultValues;

        private ContextMenuStrip? customContextMenu;
        private bool disposed = false;

        /// <summary>
        /// bindingSource may be null, in which case SuspendLayout and ResumeLayout only touch the
        /// grid's layout.
        /// </summary>
        public DataGridViewPercentAdder(
            DataGridView dataGridView,
            BindingSource? bindingSource,
            Action<string, decimal> applyPercentAction,
            Func<Task>? refreshDataAction)
        {
            this.dataGridView = dataGridView ?? throw new ArgumentNullException(nameof(dataGridView));
            this.bindingSource = bindingSource;
            this.applyPercentAction = applyPercentAction ?? throw new ArgumentNullException(nameof(applyPercentAction));
            this.refreshDataAction = refreshDataAction;
        }

        /// <summary>
        /// Grid only: the percent is applied to the numeric cells of the column itself.
        /// </summary>
        public DataGridViewPercentAdder(DataGridView dataGridView)
            : this(dataGridView, dataGridView?.DataSource as BindingSource,
                   (columnName, percent) => ApplyPercentToCells(dataGridView!, columnName, percent), null)
        {
        }

        /// <summary>
        /// Adds the percent of each value to itself: 200 with percent 10 gives 200 + 200*10/100 =
        /// 220, and percent -10 gives 180. The new-row placeholder, null cells and text that does
        /// not parse as a decimal are left as they are.
        /// </summary>
        private static void ApplyPercentToCells(DataGridView grid, string columnName, decimal percent)
        {
            foreach (DataGridViewRow row in grid.Rows)
            {
                var cell = row.Cells[columnName];
                if (!row.IsNewRow && cell.Value != null && decimal.TryParse(cell.Value.ToString(), out var value))
                    cell.Value = value + value * percent / 100m;
            }
        }

        /// <summary>
        /// فعال سازی قابلیت افزودن درصد در ستون‌های مشخص
        /// </summary>
        public void EnablePercentColumns(string[] columns, Image[]? images = null, string[]? defaultValues = null)
        {
            // A null or empty array throws before any state is set or any handler is hooked.
            if (columns == null || columns.Length == 0)
                throw new ArgumentException("لطفا حداقل یک ستون را وارد کنید.");

            columnsToHandle = columns;
            this.defaultValues = defaultValues;

            // تنظیم Header Cell برای هر ستون
            for (int i = 0; i < columns.Length; i++)
            {
                // Names missing from the grid are skipped here but still stay in columnsToHandle;
                // both handlers look each name up again.
                if (dataGridView.Columns.Contains(columns[i]))
                {
                    var col = dataGridView.Columns[columns[i]];
                    if (col != null)
                    {
                        // Images are matched to columns by index, so a shorter array leaves later
                        // columns without an icon. Those headers then fall through to normal
                        // painting.
                        if (images != null && i < images.Length)
                            col.HeaderCell.Tag = images[i];
                        // Bottom alignment keeps the header text below the 16x16 icon drawn in the
                        // top-left corner.
                        col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.BottomCenter;
                    }
                }
            }

            // One menu serves every handled column; the Tag set at click time tells the apply
            // handler which column to change.
            customContextMenu = CreateCustomContextMenu();

            cellPaintingHandler = (sender, e) =>
            {
                // Only header cells of real columns get through; the top-left corner header has
                // ColumnIndex -1.
                if (e.RowIndex != -1 || e.ColumnIndex < 0) 
                    return;

                if (e.ColumnIndex >= dataGridView.Columns.Count) 
                    return;

                var column = dataGridView.Columns[e.ColumnIndex];
                if (column == null) return;

                string columnName = column.Name;
                if (!Array.Exists(columnsToHandle, c => c == columnName))
                    return;

                if (column.HeaderCell.Tag is not Image historyImage) 
                    return;

                // Background and text are painted first, then the icon is drawn over them 2 px in
                // from the top-left. Setting Handled stops the default painting, which would
                // otherwise cover the icon.
                e.PaintBackground(e.CellBounds, true);
                e.PaintContent(e.CellBounds);
                e.Graphics?.DrawImage(historyImage, e.CellBounds.Left + 2, e.CellBounds.Top + 2, 16, 16);
                e.Handled = true;
            };
            dataGridView.CellPainting += cellPaintingHandler;

            mouseClickHandler = (sender, e) =>
            {
                // Clicks that land anywhere other than a column header are ignored.
                if (dataGridView.HitTest(e.X, e.Y).Type != DataGridViewHitTestType.ColumnHeader)
                    return;

                foreach (string colName in columnsToHandle)
                {
                    if (dataGridView.Columns.Contains(colName))
                    {
                        var column = dataGridView.Columns[colName];
                        if (column != null)
                        {
                            // HitTest has already confirmed a header hit, so containment in a
                            // column's display rectangle tells which handled column was clicked.
                            var headerBounds = dataGridView.GetColumnDisplayRectangle(column.Index, true);
                            if (headerBounds.Contains(e.Location))
                            {
                                if (customContextMenu == null) return;

                                customContextMenu.Tag = colName;
                                if (defaultValues != null)
                                {
                                    int idx = Array.IndexOf(columnsToHandle, colName);
                                    if (idx >= 0 && idx < defaultValues.Length && defaultValues[idx] != null)
                                    {
                                        // Items[0] is the text box because it is added first.
                                        // Without a default value, the box keeps whatever text it
                                        // last held.
                                        if (customContextMenu.Items.Count > 0 && customContextMenu.Items[0] is ToolStripTextBox percentInput)
                                            percentInput.Text = defaultValues[idx];
                                    }
                                }
                                customContextMenu.Show(dataGridView, e.Location);
                                return;
                            }
                        }
                    }
                }
            };
            dataGridView.MouseClick += mouseClickHandler;
        }

        private ContextMenuStrip CreateCustomContextMenu()
        {
            ContextMenuStrip menu = new();

            // TextBox برای درصد
            ToolStripTextBox percentInput = new()
            {
                Width = 80,
                AutoSize = false,
                Font = new Font("Segoe UI", 11)
            };

            ToolStripMenuItem applyItem = new("اعمال ")
            {
                Image = Properties.Resources.Apply24x24,
                ImageScaling = ToolStripItemImageScaling.None,
                TextImageRelation = TextImageRelation.TextBeforeImage,
                Font = new Font("Segoe UI", 11),
                BackColor = Color.LightSkyBlue,
                ForeColor = Color.Black
            };

            // تنظیم ظاهر و استایل مشابه
            percentInput.TextBox.TextAlign = HorizontalAlignment.Center;
            percentInput.TextBox.Padding = new Padding(10, 0, 0, 0);
            percentInput.ForeColor = Color.Black;

            menu.Items.Add(percentInput);
            menu.Items.Add(applyItem);

            // decimal.TryParse follows the current culture. Text that does not parse shows an
            // error and changes nothing.
            applyItem.Click += (s, e) =>
            {
                if (decimal.TryParse(percentInput.Text, out decimal percentValue))
                {
                    // An empty Tag means no handled header has opened the menu, so nothing is
                    // applied.
                    string? column = menu.Tag?.ToString();
                    if (!string.IsNullOrEmpty(column))
                        EventHandlerExtensions.RunSafe(() => ApplyPercentAsync(percentValue, column), "خطا در دریافت اطلاعات جدید");
                }
                else
                {
                    CustomMessageBox.Show("پلیز فقط عدد وارد کنید", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };

            return menu;
        }

        private async Task ApplyPercentAsync(decimal percentValue, string columnName)
        {
            // The matching ResumeLayout sits in finally, so binding events are turned back on even
            // if the apply action or the refresh throws.
            SuspendLayout();

            try
            {
                applyPercentAction(columnName, percentValue);

                if (refreshDataAction != null)
                    await refreshDataAction();
            }
            finally
            {
                ResumeLayout();
            }
        }

        private void SuspendLayout()
        {
            dataGridView.SuspendLayout();
            if (bindingSource != null)
            {
                // With change events muted, each cell edit does not update the grid one item at a
                // time.
                bindingSource.RaiseListChangedEvents = false;
            }
        }

        private void ResumeLayout()
        {
            if (bindingSource != null)
            {
                bindingSource.RaiseListChangedEvents = true;
                // A single reset after the batch makes the grid reread all values. The false
                // argument means the schema is unchanged.
                bindingSource.ResetBindings(false);
            }
            dataGridView.ResumeLayout();
        }

        public void Dispose()
        {
            // A repeated Dispose call returns here without unhooking or disposing anything a
            // second time.
            if (disposed) return;

            if (cellPaintingHandler != null)
                dataGridView.CellPainting -= cellPaintingHandler;

            if (mouseClickHandler != null)
                dataGridView.MouseClick -= mouseClickHandler;

            customContextMenu?.Dispose();

            disposed = true;
            GC.SuppressFinalize(this);
        }
    }
}
