/*
 * Adds live three-digit grouping and decimal parsing to chosen numeric columns of a DataGridView.
 * EnableThreeDigitGrouping stores a per-grid state object in a weak table, sets an "N0" display
 * format on the named columns and wires grid events. Those events are local functions that share
 * that state. When a cell in a listed column starts editing, its text box editor gets the key and
 * text handlers. While typing, the text is regrouped with commas. On validation, it is parsed into
 * a decimal that is written back to the cell. Disposing the grid detaches the current editor and
 * drops the state.
 */
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Belvivex.App.Utilities.Helpers;

public static class DataGridViewThreeDigitFormatter
{
    /// <summary>
    /// Keys are held weakly, so an entry does not keep a grid alive. A grid's presence here is what
    /// marks it as already wired.
    /// </summary>
    private static readonly ConditionalWeakTable<DataGridView, DataGridViewNumberState> States = new();

    /// <summary>
    /// در ستون‌های مقداردار، ورودی عددی با جداسازی سه‌رقمی.
    /// </summary>
    public static void EnableThreeDigitGrouping(this DataGridView dataGridView, params string[] numericColumnNames)
    {
        ArgumentNullException.ThrowIfNull(dataGridView);
        ArgumentNullException.ThrowIfNull(numericColumnNames);

        // On a repeat call, only new column names are added and formatted. The handlers wired on
        // the first call read the same ColumnNames set, so the added names take effect in them
        // without rewiring.
        if (States.TryGetValue(dataGridView, out var existingState))
        {
            foreach (var columnName in numericColumnNames.Where(c => !string.IsNullOrWhiteSpace(c)))
            {
                existingState.ColumnNames.Add(columnName);
                if (dataGridView.Columns.Contains(columnName))
                {
                    var column = dataGridView.Columns[columnName];
                    if (column is not null)
                    {
                        // "N0" with the invariant culture shows the value with comma group
                        // separators and no fraction digits. Only the display is rounded; the
                        // stored decimal keeps its fraction.
                        column.DefaultCellStyle.Format = "N0";
                        column.DefaultCellStyle.FormatProvider = CultureInfo.InvariantCulture;
                    }
                }
            }

            return;
        }

        var state = new DataGridViewNumberState();
        foreach (var columnName in numericColumnNames.Where(c => !string.IsNullOrWhiteSpace(c)))
        {
            state.ColumnNames.Add(columnName);
        }

        States.Add(dataGridView, state);

        // Only columns that exist at this moment get the display format. Names of columns added
        // later still count for the editing and validation handlers, which look columns up by
        // name.
        foreach (var columnName in state.ColumnNames)
        {
            if (dataGridView.Columns.Contains(columnName))
            {
                var column = dataGridView.Columns[columnName];
                if (column is not null)
                {
                    column.DefaultCellStyle.Format = "N0";
                    column.DefaultCellStyle.FormatProvider = CultureInfo.InvariantCulture;
                }
            }
        }

        // The handlers close over this grid and its state, so each grid gets its own set.
        dataGridView.EditingControlShowing += OnEditingControlShowing;
        dataGridView.CellValidating += OnCellValidating;
        dataGridView.CellEndEdit += OnCellEndEdit;
        dataGridView.Disposed += OnDataGridViewDisposed;

        void OnEditingControlShowing(object? sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The grid can hand the same editing control to a different cell. Unsubscribing first
            // keeps one control from collecting duplicate handlers, and keeps it from formatting
            // text in columns that are not listed.
            if (state.CurrentEditor is not null)
            {
                state.CurrentEditor.KeyPress -= OnEditingKeyPress;
                state.CurrentEditor.TextChanged -= OnEditingTextChanged;
            }

            state.CurrentEditor = null;

            // Only text box editors are handled; other editor types are left untouched.
            if (e.Control is not DataGridViewTextBoxEditingControl textBox || dataGridView.CurrentCell is null)
            {
                return;
            }

            var columnName = dataGridView.Columns[dataGridView.CurrentCell.ColumnIndex].Name;
            if (!state.ColumnNames.Contains(columnName))
            {
                return;
            }

            state.CurrentEditor = textBox;
            textBox.KeyPress += OnEditingKeyPress;
            textBox.TextChanged += OnEditingTextChanged;
        }

        void OnCellValidating(object? sender, DataGridViewCellValidatingEventArgs e)
        {
            // Header cells report negative indices and are skipped.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }

            var columnName = dataGridView.Columns[e.ColumnIndex].Name;
            if (!state.ColumnNames.Contains(columnName) || e.FormattedValue is null)
            {
                return;
            }

            // The formatted value is the editor text, still holding the commas added while typing;
            // AllowThousands below accepts them. Any ٫ characters are stripped before parsing.
            var normalized = PhoneNumberInternationalHelper.ToEnglishDigits(e.FormattedValue.ToString() ?? string.Empty).Replace("٫", string.Empty).Trim();
            // Empty text or a lone sign or point is stored as zero instead of being rejected.
            if (normalized.Length == 0 || normalized == "-" || normalized == "." || normalized == "-.")
            {
                dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 0m;
                return;
            }

            if (!decimal.TryParse(normalized, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var decimalValue))
            {
                // Cancelling keeps the cell in edit mode until the text parses.
                e.Cancel = true;
                Belvivex.App.Forms.Common.FrmCustomMessageBox.Show("مقدار عدد معتبر نیست.");
                return;
            }

            dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = decimalValue;
        }

        void OnCellEndEdit(object? sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }

            var columnName = dataGridView.Columns[e.ColumnIndex].Name;
            if (!state.ColumnNames.Contains(columnName))
            {
                return;
            }

            var value = dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            if (value is null)
            {
                return;
            }

            var normalizedValue = PhoneNumberInternationalHelper.ToEnglishDigits(value.ToString() ?? string.Empty);
            // With NumberStyles.Any, a stored string such as "1,200" becomes the decimal 1200.
            if (decimal.TryParse(normalizedValue, NumberStyles.Any, CultureInfo.InvariantCulture, out var decimalValue))
            {
                dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = decimalValue;
            }
        }

        void OnDataGridViewDisposed(object? sender, EventArgs e)
        {
            if (state.CurrentEditor is not null)
            {
                state.CurrentEditor.KeyPress -= OnEditingKeyPress;
                state.CurrentEditor.TextChanged -= OnEditingTextChanged;
            }

            States.Remove(dataGridView);
        }

        // Regroups the editor text on every change. Setting textBox.Text below raises TextChanged
        // again, so IsFormatting turns that nested call into a no-op.
        void OnEditingTextChanged(object? sender, EventArgs e)
        {
            if (state.IsFormatting || sender is not TextBox textBox)
            {
                return;
            }

            var normalized = PhoneNumberInternationalHelper.ToEnglishDigits(textBox.Text).Replace("٫", string.Empty).Replace(",", string.Empty).Trim();
            // Partial inputs such as "-" or "." are left as typed so the user can keep typing.
            if (normalized.Length == 0 || normalized == "-" || normalized == "." || normalized == "-."
                || !PhoneNumberInternationalHelper.IsNumericInput(normalized))
            {
                return;
            }

            // The caret position is recorded as a count of digits to its left. After commas are
            // inserted or removed, the caret is put back after the same number of digits instead
            // of at the same character index.
            var digitsBeforeCaret = textBox.Text[..Math.Min(textBox.SelectionStart, textBox.Text.Length)].Count(char.IsDigit);
            var isNegative = normalized.StartsWith("-", StringComparison.Ordinal);
            if (isNegative)
            {
                normalized = normalized[1..];
            }

            // Splitting with a count of 2 makes only the first '.' the boundary. Example:
            // "-1234.5" gives isNegative true and parts "1234" and "5", so formatted is "-" plus
            // GroupDigits("1234", 3, ',') plus ".5".
            var parts = normalized.Split('.', 2, StringSplitOptions.None);
            var groupedInteger = PhoneNumberInternationalHelper.GroupDigits(parts[0], 3, ',');
            var formatted = (isNegative ? "-" : string.Empty) + groupedInteger + (parts.Length == 2 ? "." + parts[1] : string.Empty);
            if (formatted == textBox.Text)
            {
                return;
            }

            state.IsFormatting = true;
            try
            {
                textBox.Text = formatted;
                textBox.SelectionStart = Math.Min(PhoneNumberInternationalHelper.GetCaretPositionForDigitCount(formatted, digitsBeforeCaret), formatted.Length);
            }
            finally
            {
                state.IsFormatting = false;
            }
        }
    }

    /// <summary>
    /// Static and capture-free, so the same handler can be attached to and detached from any
    /// editor.
    /// </summary>
    static void OnEditingKeyPress(object? sender, KeyPressEventArgs e)
    {
        if (sender is not TextBox textBox) return;
        if (e.KeyChar == '+')
        {
            // Pressing + replaces the selection with "000". Example: "12" followed by + becomes
            // "12000" before regrouping.
            var oldSelectionStart = textBox.SelectionStart;
            var expected = textBox.Text.Remove(oldSelectionStart, textBox.SelectionLength).Insert(oldSelectionStart, "000");
            textBox.SelectedText = "000";
            // When TextChanged regrouped the text, it already placed the caret.
            if (textBox.Text == expected)
                textBox.SelectionStart = Math.Min(oldSelectionStart + 3, textBox.Text.Length);
            e.Handled = true;
            return;
        }
        // Only control keys, digits, '.' and '-' pass; everything else is swallowed.
        if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '.' && e.KeyChar != '-') { e.Handled = true; return; }
        // A second '.' is blocked unless the selection being replaced contains the existing one.
        if (e.KeyChar == '.' && textBox.Text.Contains('.') && textBox.SelectedText.IndexOf('.') < 0) e.Handled = true;
        // '-' is accepted only at position 0, and only when no other minus sign remains outside
        // the selection.
        if (e.KeyChar == '-' && (textBox.SelectionStart != 0 || (textBox.Text.Contains('-') && textBox.SelectedText.IndexOf('-') < 0))) e.Handled = true;
    }

    /// <summary>
    /// وضعیت هر <see cref="DataGridView"/> در حافظه.
    /// </summary>
    sealed class DataGridViewNumberState
    {
        /// <summary>
        /// Column names match case-sensitively.
        /// </summary>
        public readonly HashSet<string> ColumnNames = new(StringComparer.Ordinal);
        /// <summary>
        /// Set while the TextChanged handler writes the text, so the change event it raises is
        /// ignored.
        /// </summary>
        public bool IsFormatting;
        /// <summary>
        /// The editor that currently has the key and text handlers attached, so they can be removed
        /// when editing moves or the grid is disposed.
        /// </summary>
        public DataGridViewTextBoxEditingControl? CurrentEditor;
    }
}
