/*
 * Draws the tab headers of a right-to-left tab control itself. Setting Theme copies the theme's
 * colours onto the control and its current pages and then repaints. OnDrawItem fills each header
 * rectangle and draws its centred, single-line text, using system colours while no theme is set.
 */
using Belvivex.App.Utilities.Theming;

namespace Belvivex.App.Controls
{
    /// <summary>
    /// Tab control that draws its tab headers in the colours of the current theme
    /// (ThemeManager.ConfigureTabControl sets <see cref="Theme"/>).
    /// </summary>
    public class CustomTabControl : TabControl
    {
        private ThemeSettings? _theme;

        public CustomTabControl()
        {
            // OwnerDrawFixed makes the control raise OnDrawItem for every tab; without it the
            // override below never runs.
            DrawMode = TabDrawMode.OwnerDrawFixed;
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
        }

        /// <summary>Widest a tab header may be (0 = no limit); longer texts are cut with an ellipsis.</summary>
        public int MaxTabWidth { get; set; }

        public ThemeSettings? Theme
        {
            get => _theme;
            set
            {
                _theme = value;
                // Assigning null keeps the colours set earlier; only the header drawing falls back
                // to system colours.
                if (value != null)
                {
                    BackColor = value.BackgroundColor;
                    ForeColor = value.TextPrimaryColor;
                    // Only pages present at this moment are recoloured; pages added later keep
                    // their own colours until Theme is set again.
                    foreach (TabPage page in TabPages)
                    {
                        page.BackColor = value.BackgroundColor;
                        page.ForeColor = value.TextPrimaryColor;
                    }
                }
                Invalidate();
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= TabPages.Count) return;
            var page = TabPages[e.Index];
            bool selected = e.Index == SelectedIndex;
            var back = _theme == null ? (selected ? SystemColors.Window : SystemColors.Control)
                                      : (selected ? _theme.PrimaryColor : _theme.ControlBackgroundColor);
            var fore = _theme == null ? SystemColors.ControlText
                                      : (selected ? Color.White : _theme.TextPrimaryColor);
            using (var brush = new SolidBrush(back))
                e.Graphics.FillRectangle(brush, e.Bounds);

            var flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine;
            if (RightToLeft == RightToLeft.Yes) flags |= TextFormatFlags.RightToLeft;
            var bounds = e.Bounds;
            if (MaxTabWidth > 0 && bounds.Width > MaxTabWidth)
                bounds = new Rectangle(bounds.X + (bounds.Width - MaxTabWidth) / 2, bounds.Y, MaxTabWidth, bounds.Height);
            TextRenderer.DrawText(e.Graphics, page.Text, Font, bounds, fore, flags);
        }
    }
}
