/*
 * Adds keyboard navigation to a product picker form that has a search TextBox above a DataGridView
 * with a checkbox column. Attach builds the helper, subscribes it to the key events of the search
 * box, grid and form, and adds a help button beside the search box. Down or Enter in the search
 * box moves focus into the grid. Grid keys tick or untick rows, move to the next row, go back to
 * the search box or confirm. Every tick or untick writes the checkbox cell first and then reports
 * the row's product id and new state through the caller's callback. Column names are given as
 * strings and must name columns of the grid, because cells are looked up by those names.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Properties;
using System.Drawing;
using System.Windows.Forms;

namespace Belvivex.App.Modules.ProductPickers.Helpers;

/// <summary>
/// Has only a private constructor, so instances come only from Attach, which wires the events; no
/// method in this class unsubscribes them.
/// </summary>
public sealed class ProductPickerHelper
{
    private readonly Form _form;
    private readonly TextBox _searchBox;
    private readonly DataGridView _grid;
    private readonly string _productNameColumn;
    private readonly string _selectColumn;
    private readonly string _productIdColumn;
    /// <summary>
    /// Called with the product id and the new checked state after each change to the select cell.
    /// </summary>
    private readonly Action<long, bool> _onToggleSelection;
    /// <summary>
    /// Stored but never invoked by any method in this class.
    /// </summary>
    private readonly Action _onClearFilter;
    private readonly Action _onConfirm;
    /// <summary>
    /// Null until CreateHelpButton runs inside Attach.
    /// </summary>
    private Button? _helpButton;

    private ProductPickerHelper(
        Form form,
        TextBox txtSearch,
        DataGridView grid,
        string productNameColumn,
        string selectColumn,
        string productIdColumn,
        Action<long, bool> onToggleSelection,
        Action onClearFilter,
        Action onConfirm)
    {
        _form = form;
        _searchBox = txtSearch;
        _grid = grid;
        _productNameColumn = productNameColumn;
        _selectColumn = selectColumn;
        _productIdColumn = productIdColumn;
        _onToggleSelection = onToggleSelection;
        _onClearFilter = onClearFilter;
        _onConfirm = onConfirm;
    }

    /// <summary>
    /// Runs the steps in order: construct, subscribe handlers, then add the help button, so the
    /// button's Click handler is connected before the user can see the button.
    /// </summary>
    public static ProductPickerHelper Attach(
        Form form,
        TextBox txtSearch,
        DataGridView grid,
        string productNameColumn,
        string selectColumn,
        string productIdColumn,
        Action<long, bool> onToggleSelection,
        Action onClearFilter,
        Action onConfirm)
    {
        var helper = new ProductPickerHelper(form, txtSearch, grid, productNameColumn, selectColumn, productIdColumn, onToggleSelection, onClearFilter, onConfirm);
        helper.WireEvents();
        helper.CreateHelpButton();
        return helper;
    }

    private void WireEvents()
    {
        _searchBox.KeyDown += OnSearchBoxKeyDown;
        _grid.KeyDown += OnGridKeyDown;
        _grid.PreviewKeyDown += OnGridPreviewKeyDown;
        // KeyPreview lets the form see F1 before the focused control does, so help opens whether
        // the search box or the grid has focus.
        _form.KeyPreview = true;
        _form.KeyDown += OnFormKeyDown;
    }

    private void OnFormKeyDown(object? sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.F1)
        {
            ShowShortcutHelp();
            e.Handled = true;
            e.SuppressKeyPress = true;
        }
    }

    /// <summary>
    /// Other keys go to the text box unchanged. With an empty grid Down and Enter are not handled
    /// either, and focus stays in the search box.
    /// </summary>
    private void OnSearchBoxKeyDown(object? sender, KeyEventArgs e)
    {
        if (e.KeyCode != Keys.Down && e.KeyCode != Keys.Enter)
            return;

        if (_grid.Rows.Count == 0)
            return;

        _grid.Focus();
        // If the grid already has a current row, that row is used, so returning from the search
        // keeps the user's place. The uncommitted new row is skipped in favour of row 0.
        var targetRow = _grid.CurrentRow != null && !_grid.CurrentRow.IsNewRow
                      ? _grid.CurrentRow
                      : _grid.Rows[0];
        _grid.CurrentCell = targetRow.Cells[_productNameColumn];

        e.Handled = true;
        e.SuppressKeyPress = true;
    }

    /// <summary>
    /// Marks Enter as an input key for the grid, so the grid treats it as input and the Enter
    /// branches of OnGridKeyDown get to handle it.
    /// </summary>
    private void OnGridPreviewKeyDown(object? sender, PreviewKeyDownEventArgs e)
    {
        if (e.KeyCode == Keys.Enter)
            e.IsInputKey = true;
    }

    private void OnGridKeyDown(object? sender, KeyEventArgs e)
    {
        var row = _grid.CurrentRow;
        // Without a real current row every key, Escape included, passes through unhandled.
        if (row == null || row.IsNewRow) return;

        // Ctrl+Up or Escape: Skip selection, return to search box
        if ((e.Control && e.KeyCode == Keys.Up) || e.KeyCode == Keys.Escape)
        {
            FocusSearchBox(clear: false);
            e.Handled = true;
            e.SuppressKeyPress = true;
            return;
        }

        // Space: Toggle checkbox; with Shift jump to next row, otherwise return to search box
        if (e.KeyCode == Keys.Space)
        {
            ToggleRowSelection(row);
            if (e.Shift)
            {
                MoveToNextRow();
            }
            else
            {
                FocusSearchBox(clear: true);
            }

            e.Handled = true;
            e.SuppressKeyPress = true;
            return;
        }

        // Enter (without Ctrl): Toggle if unselected + return to search box
        if (e.KeyCode == Keys.Enter && !e.Control)
        {
            // Enter only ticks a row and never unticks it; a null or non-bool cell value counts as
            // unticked. Shift+Enter then moves down, while Enter alone returns to an emptied
            // search box.
            var isSelected = row.Cells[_selectColumn].Value is bool b && b;
            if (!isSelected)
            {
                ToggleRowSelection(row);
            }

            if (e.Shift)
            {
                MoveToNextRow();
            }
            else
            {
                FocusSearchBox(clear: true);
            }

            e.Handled = true;
            e.SuppressKeyPress = true;
            return;
        }

        // Ctrl+Enter: Confirm
        if (e.Control && e.KeyCode == Keys.Enter)
        {
            // Reached only with Ctrl held, because the earlier Enter branch excludes Control.
            _onConfirm();
            e.Handled = true;
            e.SuppressKeyPress = true;
        }
    }

    /// <summary>
    /// A select cell that is null or non-bool is read as false, so the first toggle stores true.
    /// For example, null becomes true, and true becomes false.
    /// </summary>
    private void ToggleRowSelection(DataGridViewRow row)
    {
        var cell = row.Cells[_selectColumn];
        var newValue = !(cell.Value is bool b && b);
        cell.Value = newValue;

        var productId = Convert.ToInt64(row.Cells[_productIdColumn].Value);
        _onToggleSelection(productId, newValue);
    }

    /// <summary>
    /// On the last row nothing moves. For example, current index 4 with 5 rows gives nextIndex 5,
    /// which is not less than 5, so the current cell stays where it is.
    /// </summary>
    private void MoveToNextRow()
    {
        if (_grid.CurrentRow == null) return;
        var nextIndex = _grid.CurrentRow.Index + 1;
        if (nextIndex < _grid.Rows.Count)
        {
            _grid.CurrentCell = _grid.Rows[nextIndex].Cells[_productNameColumn];
        }
    }

    /// <summary>
    /// Puts the caret after the existing text, so when clear is false new typing is appended to the
    /// previous search.
    /// </summary>
    private void FocusSearchBox(bool clear)
    {
        if (clear) _searchBox.Clear();
        _searchBox.Focus();
        _searchBox.SelectionStart = _searchBox.Text.Length;
    }

    /// <summary>
    /// In a right-to-left layout the button goes 4 px right of the search box, otherwise 4 px left
    /// of it. If that falls outside the parent's client width, it goes on the other side, and x is
    /// then clamped at 0. For example, in left-to-right layout with box Left 10 and width 80, xPos
    /// is 10-80-4 = -74, so the button moves to Right+4. The height is at least 26. With a 20 px
    /// box the vertical offset is (20-26)/2 = -3, so the button's top sits 3 px above the box's
    /// top.
    /// </summary>
    private void CreateHelpButton()
    {
        var parent = _searchBox.Parent ?? _form;
        bool isRtl = parent.RightToLeft == RightToLeft.Yes || _form.RightToLeft == RightToLeft.Yes;

        _helpButton = new Button
        {
            Name = "btnPickerShortcutHelp",
            Text = "راهنما",
            BackgroundImage = Properties.Resources.Help24x24,
            BackgroundImageLayout = ImageLayout.None,
            ImageAlign = ContentAlignment.MiddleLeft,
            TextAlign = ContentAlignment.MiddleRight,
            AutoSize = false,
            Size = new Size(80, Math.Max(26, _searchBox.Height)),
            Font = Session.FontNormal,
            FlatStyle = FlatStyle.Flat,
            Cursor = Cursors.Hand,
            TabStop = false,
            Anchor = _searchBox.Anchor,
            RightToLeft = RightToLeft.No,
            Padding = new Padding(6, 0, 6, 0)
        };
        _helpButton.FlatAppearance.BorderSize = 0;
        _helpButton.Click += OnHelpButtonClick;

        int xPos = isRtl
            ? _searchBox.Right + 4
            : _searchBox.Left - _helpButton.Width - 4;

        if (xPos < 0 || (xPos + _helpButton.Width) > parent.ClientSize.Width)
        {
            xPos = isRtl
                ? _searchBox.Left - _helpButton.Width - 4
                : _searchBox.Right + 4;
        }

        _helpButton.Location = new Point(
            Math.Max(0, xPos),
            _searchBox.Top + (_searchBox.Height - _helpButton.Height) / 2);

        parent.Controls.Add(_helpButton);
        _helpButton.BringToFront();
    }

    /// <summary>
    /// Public so the form can open the same help itself. F1 and the help button both end up here.
    /// </summary>
    public void ShowShortcutHelp()
    {
        CustomMessageBox.Show(
            text: PickerHelpText.Value,
            caption: "راهنمای جستجو",
            buttons: MessageBoxButtons.OK,
            icon: MessageBoxIcon.Information);
    }

    private void OnHelpButtonClick(object? sender, EventArgs e)
    {
        ShowShortcutHelp();
    }
}
