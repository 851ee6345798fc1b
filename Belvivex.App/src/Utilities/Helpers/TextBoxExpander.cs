using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Belvivex.App.Dtos;
using Belvivex.App.Utilities.Theming;

namespace Belvivex.App.Utilities.Helpers
{
    /// <summary>
    /// Provides functionality to convert a standard <see cref="TextBox"/> into an expandable multiline editor
    /// with an inline maximize button. The button opens a resizable dialog window to edit long texts comfortably.
    /// </summary>
    public static class TextBoxExpander
    {
        /// <summary>
        /// These static maps keep a strong reference to each wrapped TextBox until
        /// RemoveInlineGlyph runs.
        /// </summary>
        private static Dictionary<TextBox, Button> _expandButtons = new();
        /// <summary>
        /// This holds the wrapper panel created for each box, which RemoveInlineGlyph uses to put
        /// the box back.
        /// </summary>
        private static Dictionary<TextBox, TableLayoutPanel> _originalParents = new();

        /// <summary>
        /// Adds an inline glyph button (Maximize icon) to the right side of the target <see cref="TextBox"/>.
        /// Clicking the button pops up a larger editor in a modal dialog.
        /// The TextBox remains in its original parent container flow.
        /// </summary>
        public static void AddInlineGlyph(this TextBox txt, Form parentForm)
        {
            if (txt == null) throw new ArgumentNullException(ela.jfo.fv());
            if (parentForm == null) throw new ArgumentNullException(ela.jfo.fW());
            // Calling this twice on the same box does nothing.
            if (_expandButtons.ContainsKey(txt)) return;

            bool isRtl = txt.RightToLeft == RightToLeft.Yes;
            Control parent = txt.Parent;
            // A box that has no parent yet is left unchanged.
            if (parent is null) return;

            // Create a TableLayoutPanel to act as a wrapper, joining the TextBox and inline buttons
            var tableWrapper = new TableLayoutPanel
            {
                ColumnCount = 2,
                RowCount = 1,
                AutoSize = false,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Margin = new Padding(0),
                Padding = new Padding(0)
            };
            // The text column takes whatever width the fixed 25-pixel button column leaves. For
            // example, a 200-pixel box becomes 175 pixels of text beside a 25-pixel button.
            tableWrapper.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableWrapper.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 25F));

            // Location and size are read before reparenting, so the wrapper takes exactly the
            // box's old place.
            var original = txt.Location;
            var size = txt.Size;
            // The box's slot in a table or flow layout parent is kept for the wrapper.
            int childIndex = parent.Controls.GetChildIndex(txt);
            var tableParent = parent as TableLayoutPanel;
            var cell = tableParent?.GetPositionFromControl(txt);
            int columnSpan = tableParent?.GetColumnSpan(txt) ?? 1;
            int rowSpan = tableParent?.GetRowSpan(txt) ?? 1;

            parent.Controls.Add(tableWrapper);
            tableWrapper.Location = original;
            tableWrapper.Width = size.Width;
            tableWrapper.Height = size.Height;

            // Create Maximize Button with a Material Design modern style
            var btn = new Button
            {
                Text = ela.jfo.fw(),
                FlatStyle = FlatStyle.Flat,
                Cursor = Cursors.Hand,
                TabStop = false,
                Margin = new Padding(0),
                Padding = new Padding(0),
                AutoSize = false,
                Dock = DockStyle.Fill,
                Font = Theming.ThemeManager.GetIconFont(11f),
                TextAlign = ContentAlignment.MiddleCenter,
                FlatAppearance = { BorderSize = 0 },
                ForeColor = Belvivex.App.Dtos.Session.CurrentTheme.AccentColor
            };
            PreserveControlStyle.PreserveStyle(btn, true);

            // The dialog always opens over the form passed here, not the box's current form.
            btn.Click += (_, _) => TextBoxExpander.Open(txt, parentForm);

            // Reparent the TextBox into our table layout cell safely
            parent.Controls.Remove(txt);
            parent.Controls.SetChildIndex(tableWrapper, childIndex);
            if (tableParent != null && cell.HasValue)
            {
                tableParent.SetCellPosition(tableWrapper, cell.Value);
                tableParent.SetColumnSpan(tableWrapper, columnSpan);
                tableParent.SetRowSpan(tableWrapper, rowSpan);
            }
            // Column 0 holds the box and column 1 holds the button. With Dock Fill, the box fills
            // its cell.
            tableWrapper.Controls.Add(txt, 0, 0);
            tableWrapper.Controls.Add(btn, 1, 0);

            txt.Dock = DockStyle.Fill;
            txt.Margin = new Padding(0);

            _expandButtons[txt] = btn;
            _originalParents[txt] = tableWrapper;

            // Only height is kept in sync, for example when a box turns multiline. The width stays
            // as it was set when the wrapper was created.
            txt.SizeChanged += (s, e) => UpdateButtonGeometry();
            parent.Resize += (s, e) => UpdateButtonGeometry();
            UpdateButtonGeometry();

            void UpdateButtonGeometry()
            {
                // These handlers can fire after either control is disposed.
                if (!txt.IsDisposed && !tableWrapper.IsDisposed)
                    tableWrapper.Height = txt.Height;
            }
        }

        /// <summary>
        /// Opens a resizable modal editor dialog to edit long multiline texts.
        /// </summary>
        private static void Open(TextBox txt, Form owner)
        {
            if (txt == null || owner == null) return;

            // Cancel never writes back, so the box keeps this text.
            string original = txt.Text;
            bool isRtl = txt.RightToLeft == RightToLeft.Yes;

            Form editorForm = null;

            // ۱. تشخیص و افزودن هوشمند استایل سفارشی فرم والد به فرم موقت
            Type currentOwnerType = owner.GetType().BaseType;
            // The dialog tries to create an instance of the owner's base type so it shares that
            // form's styling. The base type needs a parameterless constructor, and any failure
            // falls back to a plain Form.
            if (currentOwnerType != null && currentOwnerType.Name != ela.jfo.fX() && currentOwnerType != typeof(Form))
            {
                try
                {
                    editorForm = Activator.CreateInstance(currentOwnerType) as Form;
                }
                catch
                {
                    editorForm = null;
                }
            }
            if (editorForm == null)
            {
                editorForm = new Form();
            }

            // ۲. تنظیمات اولیه، هندسی و گرافیکی
            editorForm.Width = 650;
            // This is only the starting size. The border is sizable, so the user can resize it.
            editorForm.Height = 500;
            editorForm.StartPosition = FormStartPosition.CenterParent;
            editorForm.Text = ela.jfo.fx();
            editorForm.FormBorderStyle = FormBorderStyle.Sizable;

            editorForm.MinimizeBox = false;
            editorForm.MaximizeBox = false;
            
            if (isRtl)
            {
                editorForm.RightToLeft = RightToLeft.Yes;
                editorForm.RightToLeftLayout = true;
            }

            // ۳. ساخت جدول بندی داخلی برای کنترل دقیق ارتفاع ردیف‌ها و مرتب‌سازی چیدمان
            var layout = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                RowCount = 2,
                ColumnCount = 1,
                Padding = new Padding(10, 10, 10, 10)
            };
            // Row 0 is the editor, which takes all remaining height, and row 1 is the fixed
            // 50-pixel button row.
            layout.RowStyles.Clear();
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));

            // ۴. کنترل ادیت باکس داخلی و کاملاً سازگار با جریان اصلی متن
            var editor = new TextBox
            {
                Multiline = true,
                Dock = DockStyle.Fill,
                ScrollBars = ScrollBars.Vertical,
                Text = original,
                Font = new Font(txt.Font.FontFamily, 11f),
                WordWrap = true,
                AcceptsReturn = true,
                AcceptsTab = true,
                RightToLeft = txt.RightToLeft,
                BorderStyle = BorderStyle.FixedSingle
            };

            // ۵. پنل دکمه‌های عملیاتی پایین فرم به صورت هم‌تراز و فعال
            var buttonPanel = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                FlowDirection = isRtl ? FlowDirection.RightToLeft : FlowDirection.LeftToRight,
                Padding = new Padding(0, 4, 0, 0)
            };

            var btnOk = new Button 
            { 
                Text = ela.jfo.fY(), 
                DialogResult = DialogResult.OK, 
                Width = 100, 
                Height = 35, 
                Cursor = Cursors.Hand, 
                Margin = new Padding(5),
                FlatAppearance = { BorderSize = 0 }
            };

            var btnCancel = new Button 
            { 
                Text = ela.jfo.fy(), 
                DialogResult = DialogResult.Cancel, 
                Width = 100, 
                Height = 35, 
                Cursor = Cursors.Hand, 
                Margin = new Padding(5),
                FlatAppearance = { BorderSize = 0 }
            };


            // OK is added first. Flow direction follows the box's RTL setting, so OK sits on the
            // leading side.
            buttonPanel.Controls.Add(btnOk);
            buttonPanel.Controls.Add(btnCancel);

            // ۶. افزودن مستقیم کنترل‌ها به جدول چیدمان و سپس فرم اصلی
            layout.Controls.Add(editor, 0, 0);
            layout.Controls.Add(buttonPanel, 0, 1);
            editorForm.Controls.Add(layout);

            // ۷. فراخوانی ترد-بلوکینگ حالت مودال ویندوز فارم
            if (editorForm.ShowDialog(owner) == DialogResult.OK)
            {
                // The result is normalized before it is written back, so input that is only
                // whitespace leaves the box empty.
                txt.Text = NormalizeMultilineInput(editor.Text);

                // The caret moves to the end so the last line of long text is in view.
                txt.SelectionStart = txt.Text.Length;
                txt.ScrollToCaret();
            }
        }
        /// <summary>
        /// Removes inline glyph button and restores the TextBox to its original parent if wrapped.
        /// </summary>
        public static void RemoveInlineGlyph(this TextBox txt)
        {
            if (txt == null) return;

            if (_originalParents.ContainsKey(txt))
            {
                var wrapper = _originalParents[txt];
                if (wrapper != null && !wrapper.IsDisposed)
                {
                    var parent = wrapper.Parent;
                    wrapper.Controls.Remove(txt);
                    if (parent != null)
                    {
                        parent.Controls.Add(txt);
                    }
                    txt.Dock = DockStyle.None;
                    // The box gets the wrapper's bounds, which may have changed since wrapping. If
                    // the wrapper has no parent, the box is left detached.
                    txt.Location = wrapper.Location;
                    txt.Size = wrapper.Size;
                    // Disposing the wrapper also disposes its remaining children, including the
                    // button. That is why the button is checked for IsDisposed below.
                    wrapper.Dispose();
                }
                // The entry is removed even when the wrapper was already disposed.
                _originalParents.Remove(txt);
            }

            if (_expandButtons.ContainsKey(txt))
            {
                var btn = _expandButtons[txt];
                if (btn != null && !btn.IsDisposed)
                {
                    btn.Dispose();
                }
                _expandButtons.Remove(txt);
            }
        }

        /// <summary>
        /// Cleans and normalizes multiline input text replacing trailing newlines and cleaning string boundaries.
        /// </summary>
        private static string NormalizeMultilineInput(string input)
        {
            // Null, empty and whitespace-only input all give an empty string.
            if (string.IsNullOrWhiteSpace(input)) return string.Empty;

            // Two passes are used: every variant is first mapped to one intermediate form, then
            // that form is mapped to the final one.
            string unified = input.Replace(ela.jfo.dK(), ela.jfo.Ec()).Replace(ela.jfo.fZ(), ela.jfo.Ec());
            unified = unified.Replace(ela.jfo.Ec(), ela.jfo.dK());

            while (unified.Contains(ela.jfo.fz()))
            {
                // This repeats until no match remains, because a single pass can leave new matches
                // where replacements join. The replacement must not contain the searched text, or
                // the loop never ends.
                unified = unified.Replace(ela.jfo.fz(), ela.jfo.GA());
            }

            return unified.Trim().TrimEnd('\r', '\n');
        }

    }
}
