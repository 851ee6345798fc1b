using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;

namespace Belvivex.App.Utilities.Theming
{
    public static class ThemeManager
    {
        #region Native Methods

        [DllImport("Gdi32.dll", EntryPoint = "CreateRoundRectRgn")]
        private static extern IntPtr CreateRoundRectRgn(int nLeftRect, int nTopRect, int nRightRect, int nBottomRect, int nWidthEllipse, int nHeightEllipse);

        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        private static extern bool DeleteObject(IntPtr hObject);

        #endregion

        #region Constants & Fields

        // Sync lock object for ThreadSafe operations
        private static readonly object _syncLock = new object();

        // Track controls that have been subscribed to theme changes
        // ConditionalWeakTable automatically removes entries when the controls get GC'ed
        private static readonly ConditionalWeakTable<Control, object> _subscribedControls = new ConditionalWeakTable<Control, object>();


        // Track controls currently being themed to detect cyclic dependencies
        private static readonly ConditionalWeakTable<Control, object> _themingControls = new ConditionalWeakTable<Control, object>();


        // Event handler for automatic button rounding
        private static readonly ConditionalWeakTable<Control, object> _roundedButtonSubscribed = new ConditionalWeakTable<Control, object>();


        // Event handler for DataGridView editing control setup
        private static readonly ConditionalWeakTable<DataGridView, object> _gridEditingSetup = new ConditionalWeakTable<DataGridView, object>();


        // Custom color table for consistent ToolStrip theming
        public class ThemeColorTable : ProfessionalColorTable
        {
            private readonly ThemeSettings _theme;

            public ThemeColorTable(ThemeSettings theme)
            {
                _theme = theme;
            }

            /// <summary>
            /// This colour is used for parts painted by the base renderer. It uses smaller shifts
            /// (50, or 30 in dark themes) than the menu renderer's 70/50.
            /// </summary>
            private static Color GetTintedSelectionColor(ThemeSettings theme)
            {
                Color col = theme.AccentColor;

                if (!theme.IsDark)
                {
                    // LIGHT THEME: Standard Darken
                    return col.Darken(50);
                }
                else
                {
                    // DARK THEME: Lighten or Darken based on luminance
                    if (!ThemeManager.IsLightColor(col))
                    {
                        return col.Lighten(30);
                    }
                    else
                    {
                        return col.Darken(30);
                    }
                }
            }

            // Main Menu Strip
            public override Color MenuStripGradientBegin => _theme.BackgroundColor;
            public override Color MenuStripGradientEnd => _theme.BackgroundColor;

            // Dropdown menus
            public override Color ToolStripDropDownBackground => _theme.BackgroundColor;

            // Menu item highlight colors (when hovering over menu items)
            public override Color MenuItemSelected => GetTintedSelectionColor(_theme);
            public override Color MenuItemSelectedGradientBegin => GetTintedSelectionColor(_theme);
            public override Color MenuItemSelectedGradientEnd => GetTintedSelectionColor(_theme);

            // Prevent white background strip on the left margin of dropdowns
            public override Color ImageMarginGradientBegin => _theme.BackgroundColor;
            public override Color ImageMarginGradientMiddle => _theme.BackgroundColor;
            public override Color ImageMarginGradientEnd => _theme.BackgroundColor;

            // Borders
            public override Color MenuBorder => _theme.PrimaryDarkColor;

            // Button selected colors (for toggle buttons)
            public override Color ButtonSelectedBorder => _theme.PrimaryDarkColor;
            public override Color CheckBackground => _theme.PrimaryDarkColor;
            public override Color CheckPressedBackground => _theme.PrimaryDarkColor;
            public override Color CheckSelectedBackground => _theme.PrimaryDarkColor;
            public override Color ButtonSelectedGradientBegin => _theme.PrimaryDarkColor;
            public override Color ButtonSelectedGradientEnd => _theme.PrimaryDarkColor;

            // Button pressed colors
            public override Color ButtonPressedGradientBegin => _theme.PrimaryDarkColor;
            public override Color ButtonPressedGradientEnd => _theme.PrimaryDarkColor;

            // ToolStrip background
            public override Color ToolStripGradientBegin => _theme.BackgroundColor;
            public override Color ToolStripGradientMiddle => _theme.BackgroundColor;
            public override Color ToolStripGradientEnd => _theme.BackgroundColor;
        }

        // Custom renderer for overriding ToolStrip colors
        public class ThemeMenuRenderer : ToolStripProfessionalRenderer
        {
            private readonly ThemeSettings _theme;

            public ThemeMenuRenderer(ThemeSettings theme) : base(new ThemeColorTable(theme))
            {
                _theme = theme;
            }

            /// <summary>
            /// Light theme accent (0,120,215) becomes (0,50,145). In a dark theme, a dark accent is
            /// lightened by 50 and a light accent darkened by 50.
            /// </summary>
            private Color GetDarkenedSelectedColor()
            {
                Color baseColor = _theme.AccentColor;

                if (!_theme.IsDark)
                {
                    // Light theme: much deeper darken for MenuStrips
                    return baseColor.Darken(70);
                }
                else
                {
                    // Dark theme: Tint the accent
                    if (!ThemeManager.IsLightColor(baseColor))
                        return baseColor.Lighten(50); // Smoother, subtler highlight for dark dropdowns etc.
                    else
                        return baseColor.Darken(50); // Darker tint for bright accents
                }
            }

            /// <summary>
            /// Text and arrow colours are picked against GetDarkenedSelectedColor because
            /// OnRenderMenuItemBackground fills selected items with that same colour, not with the
            /// colour table's selection colours.
            /// </summary>
            protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
            {
                if (e.Item.Selected || e.Item.Pressed)
                {
                    // Ensure high contrast text on the tinted background
                    Color highlightColor = GetDarkenedSelectedColor();

                    // Bright highlight colors need black text, dark ones white text
                    e.TextColor = ThemeManager.IsLightColor(highlightColor) ? Color.Black : Color.White;
                }
                else
                {
                    e.TextColor = _theme.TextPrimaryColor;
                }

                base.OnRenderItemText(e);
            }

            protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
            {
                if (e.Item.Selected || e.Item.Pressed)
                {
                    Color highlightColor = GetDarkenedSelectedColor();
                    e.ArrowColor = ThemeManager.IsLightColor(highlightColor) ? Color.Black : Color.White;
                }
                else
                {
                    e.ArrowColor = _theme.TextPrimaryColor;
                }

                base.OnRenderArrow(e);
            }

            /// <summary>
            /// Base is not called, so menu items get a flat fill of their content rectangle without
            /// the colour table's borders or gradients.
            /// </summary>
            protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
            {
                using (var brush = new SolidBrush(e.Item.Selected || e.Item.Pressed ? GetDarkenedSelectedColor() : _theme.BackgroundColor))
                {
                    e.Graphics.FillRectangle(brush, e.Item.ContentRectangle);
                }
            }

            /// <summary>
            /// The whole strip background is filled flat with the theme background, without calling
            /// base.
            /// </summary>
            protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
            {
                using (var brush = new SolidBrush(_theme.BackgroundColor))
                {
                    e.Graphics.FillRectangle(brush, e.AffectedBounds);
                }
            }
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Returns null for a blank or unknown name rather than throwing.
        /// </summary>
        public static ThemeSettings GetThemeByName(string themeName)
        {
            if (string.IsNullOrWhiteSpace(themeName))
                return null;

            return Themes.ThemeMap.TryGetValue(themeName, out var theme) ? theme : null;
        }

        public static FontInfo GetFontByName(string fontName)
        {
            if (string.IsNullOrWhiteSpace(fontName))
                return null;

            return Themes.Fonts.TryGetValue(fontName, out var fontInfo) ? fontInfo : null;
        }
        #endregion

        public static List<ThemeItem> GetThemeItems()
        {
            return Themes.ThemeMap.Select(kvp => new ThemeItem
            {
                Key = kvp.Key,
                DisplayName = kvp.Value.DisplayName
            }).ToList();
        }

        public static List<FontItem> GetFontItems()
        {
            // The display name is the dictionary key itself.
            return Themes.Fonts.Select(kvp => new FontItem
            {
                Key = kvp.Key,
                DisplayName = kvp.Key
            }).ToList();
        }

        #region Properties

        public static ThemeSettings Default => Themes.SoftElegance;

        /// <summary>
        /// The indexer throws KeyNotFoundException if Fonts has no SegoeUi entry.
        /// </summary>
        public static FontInfo DefaultFont => Themes.Fonts[FontNames.SegoeUi];

        #endregion

        #region Apply Theme Methods
        /// <summary>
        /// Applies the specified theme to a control and all its child controls recursively.
        /// Automatically handles event subscription for dynamically added controls.
        /// </summary>
        /// <param name="control">The control to apply the theme to</param>
        /// <param name="theme">The theme settings to apply</param>
        public static void ApplyTheme(Control control, ThemeSettings theme)
        {
            // 1. ROBUST NULL CHECKS
            if (control == null || theme == null) return;

            // 2. CYCLE DETECTION
            if (_themingControls.TryGetValue(control, out _))
            {
                // The control was already themed, or is being themed further up the stack.
                // Returning stops a control from being processed twice through the recursion.
                return;
            }

            // The entry is never removed here. Once a control is marked, every later ApplyTheme
            // call on it returns at once until RemoveFromCache clears it. Add would throw on a
            // duplicate key, which the check above rules out. The stored value is only a
            // placeholder.
            _themingControls.Add(control, _syncLock);

            // Any exception is swallowed. A failure in SetControlColors skips this control's
            // children, strip styling and ControlAdded subscription. Each child runs in its own
            // try, so one failing child does not stop its siblings.
            try
            {
                // 3. APPLY LOGIC
                SetControlColors(control, theme);

                // 4. RECURSIVE APPLICATION
                foreach (Control child in control.Controls)
                {
                    ApplyTheme(child, theme);
                }

                // 5. SPECIAL COMPONENTS
                if (control is MenuStrip menuStrip)
                {
                    // MenuStrip derives from ToolStrip, so it has to be tested first. Otherwise it
                    // would get the plain tool strip colours and renderer.
                    ApplyMenuStripTheme(menuStrip, theme);
                }
                else if (control is ToolStrip toolStrip)
                {
                    SetToolStripColors(toolStrip, theme);
                }

                // 6. EVENT SUBSCRIPTION
                SubscribeToControlAdded(control);
            }
            catch (Exception)
            {
                // Silent catch - theming issues should never crash the app
            }
        }
        /// <summary>
        /// Subscribes to the ControlAdded event of a control to automatically apply theme when new controls are added at runtime.
        /// </summary>
        private static void SubscribeToControlAdded(Control control)
        {
            // Use ConditionalWeakTable to track which controls have been subscribed
            if (_subscribedControls.TryGetValue(control, out _)) return;

            // One handler per control. The entry goes away with the control, so there is no
            // explicit unsubscription.
            _subscribedControls.Add(control, _syncLock);

            // The handler reads Session.CurrentTheme when a control is added, not the theme used
            // at subscription time. It does nothing while no theme is set. A control already
            // marked as themed is skipped by ApplyTheme.
            control.ControlAdded += (sender, e) =>
            {
                // Apply theme to newly added control
                if (Belvivex.App.Dtos.Session.CurrentTheme != null)
                    ApplyTheme(e.Control, Belvivex.App.Dtos.Session.CurrentTheme);
            };
        }

        /// <summary>
        /// Kept for compatibility. ConditionalWeakTable entries are released automatically when controls get GC'ed.
        /// </summary>
        public static void ClearCache()
        {
        }
        #endregion

        #region Core Methods
        /// <summary>
        /// Applies the base colors and font to a control and configures it according to its type.
        /// </summary>
        private static void SetControlColors(Control ctrl, ThemeSettings theme)
        {
            // Preserved controls keep their own colours, font and type-specific setup, but
            // ApplyTheme still visits their children.
            if (PreserveControlStyle.ShouldPreserveStyle(ctrl)) return;

            // Set base background color based on control type
            ctrl.BackColor = GetControlBackground(ctrl, theme);
            // The font is then taken from Session.CurrentFont, not from the theme, so changing the
            // font alone needs a reapply.
            ctrl.ForeColor = GetControlForeground(ctrl, theme);


            // Set font matching (Critical for Consistent Typography)
            ctrl.Font = Belvivex.App.Dtos.Session.CurrentFont;

            // Configure specific control types
            switch (ctrl)
            {
                // Only base colours are set here. The renderer and items are styled by
                // ApplyMenuStripTheme after ApplyTheme has visited the children.
                case MenuStrip:
                    // Prevent double-theming (handled after loop, but good to be safe)
                    break;

                case UserControl userControl:
                    userControl.BackColor = theme.BackgroundColor;
                    break;

                case Button btn:
                    ConfigureButton(btn, theme);
                    break;

                case TextBox txt:
                    ConfigureTextBox(txt, theme);
                    break;

                case MaskedTextBox maskedTxt:
                    ConfigureMaskedTextBox(maskedTxt, theme);
                    break;

                // Also covers LinkLabel. Transparency replaces the background set above, so the
                // parent's colour shows through.
                case Label lbl:
                    lbl.BackColor = Color.Transparent;
                    break;

                case ComboBox cb:
                    ConfigureComboBox(cb, theme);
                    break;

                case CheckBox cb:
                    cb.BackColor = Color.Transparent;
                    break;

                case GroupBox gb:
                    gb.BackColor = Color.Transparent;
                    break;

                case TabControl tabControl:
                    ConfigureTabControl(tabControl, theme);
                    break;

                // TabPage derives from Panel, so this case must stay above the Panel case.
                // Otherwise tab pages would take the Panel branch.
                case TabPage tabPage:
                    tabPage.BackColor = theme.BackgroundColor;
                    tabPage.ForeColor = theme.TextPrimaryColor;
                    break;

                case DataGridView dgv:
                    ConfigureDataGridView(dgv, theme);
                    break;

                case Panel panel:
                    panel.BackColor = theme.BackgroundColor;
                    break;

                case ListBox listBox:
                    listBox.BorderStyle = BorderStyle.FixedSingle;
                    break;

                case ListView listView:
                    listView.BorderStyle = BorderStyle.FixedSingle;
                    break;

                case NumericUpDown nud:
                    nud.BorderStyle = BorderStyle.FixedSingle;
                    break;

                case DateTimePicker dtp:
                    dtp.CalendarMonthBackground = theme.TextBoxBackColor;
                    dtp.CalendarTitleBackColor = theme.PrimaryDarkColor;
                    break;
            }
        }

        /// <summary>
        /// Only buttons with text and no image get a filled background. Icon buttons stay
        /// transparent, and ConfigureButton sets the same value again.
        /// </summary>
        private static Color GetControlBackground(Control ctrl, ThemeSettings theme)
        {
            return ctrl switch
            {
                MenuStrip => theme.BackgroundColor,
                Button btn when !string.IsNullOrEmpty(btn.Text) && btn.Image == null && btn.BackgroundImage == null => theme.SecondaryColor,
                Button => Color.Transparent,
                TextBox txt when txt.ReadOnly => theme.ReadOnlyTextBoxBackColor,
                TextBox => theme.TextBoxBackColor,
                MaskedTextBox marked when marked.ReadOnly => theme.ReadOnlyTextBoxBackColor,
                MaskedTextBox => theme.TextBoxBackColor,
                ComboBox => theme.SecondaryColor,
                DataGridView => theme.SecondaryColor,
                ListBox => theme.TextBoxBackColor,
                ListView => theme.TextBoxBackColor,
                NumericUpDown => theme.TextBoxBackColor,
                _ => theme.BackgroundColor
            };
        }

        private static Color GetControlForeground(Control ctrl, ThemeSettings theme)
        {
            return ctrl switch
            {
                TextBox txt when txt.ReadOnly => theme.ReadOnlyForeColor,
                MaskedTextBox marked when marked.ReadOnly => theme.ReadOnlyForeColor,
                _ => theme.TextPrimaryColor
            };
        }
        #endregion

        /// <summary>
        /// Forces complete theme reapplication to a control and all its children.
        /// Useful when colors aren't applying correctly.
        /// </summary>
        public static void ReapplyTheme(Control root, ThemeSettings theme)
        {
            // Caches are cleared first. Otherwise ApplyTheme would return at once for controls
            // already themed.
            if (root == null || theme == null) return;

            // Remove from theming cache to allow reconfiguration
            RemoveFromCache(root);

            // Apply theme
            ApplyTheme(root, theme);

            // Force recursive update for child controls
            root.Invalidate(true);
            // Invalidate(true) marks all children dirty, and Update paints them before returning.
            root.Update();
        }

        /// <summary>
        /// Recursively removes a control and its children from the theming caches.
        /// This allows ApplyTheme to reconfigure them.
        /// </summary>
        private static void RemoveFromCache(Control control)
        {
            // Clears the themed and rounding markers through the whole tree, plus the grid editing
            // marker, so the next ApplyTheme runs every step again. _subscribedControls is left
            // untouched, so ControlAdded handlers are not attached twice.
            _themingControls.Remove(control);
            _roundedButtonSubscribed.Remove(control);

            if (control is DataGridView dgv)
            {
                _gridEditingSetup.Remove(dgv);
            }

            foreach (Control child in control.Controls)
            {
                RemoveFromCache(child);
            }
        }

        /// <summary>
        /// Reapplies the theme to all currently open forms.
        /// Useful when colors change dynamically at runtime.
        /// </summary>
        public static void ReapplyThemeToAllOpenForms(ThemeSettings theme)
        {
            if (theme == null) return;

            // Iterate through all open forms and reapply theme
            foreach (Form form in Application.OpenForms)
            {
                if (!form.IsDisposed)
                {
                    // Layout is held while sizes and fonts change across the form, then performed
                    // once on resume.
                    form.SuspendLayout();
                    ReapplyTheme(form, theme);
                    form.ResumeLayout(true);

                    // Force complete refresh
                    form.Invalidate(true);
                    // Repaints the form and its children immediately.
                    form.Refresh();
                }
            }
        }

        #region Configure Controls
        /// <summary>
        /// Also called from SetControlColors. Preserved buttons are left untouched.
        /// </summary>
        public static void ConfigureButton(Button btn, ThemeSettings theme)
        {
            if (btn == null || theme == null) return;

            // Skip buttons with Image or BackgroundImage to preserve their styling
            if (PreserveControlStyle.ShouldPreserveStyle(btn)) return;

            // Basic configuration
            btn.FlatStyle = FlatStyle.Flat;
            btn.Cursor = Cursors.Hand;
            btn.FlatAppearance.BorderSize = 0;
            // Flat style and UseVisualStyleBackColor = false are needed for BackColor and the
            // FlatAppearance colours to be painted instead of the system button look.
            btn.UseVisualStyleBackColor = false;

            // Check if button has Image or BackgroundImage - if so, don't override BackColor
            bool hasImage = btn.Image != null || btn.BackgroundImage != null;

            // Set colors based on button type, but preserve if button has Image or BackgroundImage
            btn.BackColor = hasImage ? Color.Transparent : theme.SecondaryColor;

            btn.ForeColor = theme.TextPrimaryColor;

            Color accent = theme.AccentColor;
            Color hoverColor;

            // Light theme accent (0,120,215) gives hover (0,90,185), and pressed is 20 darker at
            // (0,70,165). Dark themes lighten dark accents and darken light ones, so hover stays
            // visible.
            if (theme.IsDark)
            {
                // Dark Theme: Use Lighten for contrast against dark background
                hoverColor = IsLightColor(accent) ? accent.Darken(30) : accent.Lighten(30);
            }
            else
            {
                // Light Theme: Use Darken for contrast against light background (e.g. pale yellow)
                hoverColor = accent.Darken(30);
            }

            btn.FlatAppearance.MouseOverBackColor = hoverColor;
            btn.FlatAppearance.MouseDownBackColor = hoverColor.Darken(20);

            // Rounded corners - deferred until handle is created
            btn.Padding = new Padding(0);
            btn.AutoSize = false;
            // Every themed button gets height 26 whatever its designer size. Width only grows, to
            // at least 24.
            btn.Height = 26;

            // Optimum Clickable Padding
            int minWidth = theme.IsDark ? 24 : 24;
            btn.Width = Math.Max(btn.Width, minWidth);

            // Apply rounding safely (deferred if handle not ready)
            SetupRoundedButton(btn);
        }

        private static void ConfigureTextBox(TextBox txt, ThemeSettings theme)
        {
            if (PreserveControlStyle.ShouldPreserveStyle(txt)) return;

            txt.BorderStyle = BorderStyle.None;
            txt.BackColor = txt.ReadOnly ? theme.ReadOnlyTextBoxBackColor : theme.TextBoxBackColor;
            txt.ForeColor = txt.ReadOnly ? theme.ReadOnlyForeColor : theme.TextPrimaryColor;
            // AutoSize has to be off for the fixed height of 22 to hold. Multiline boxes keep
            // their own height.
            txt.AutoSize = false;

            if (!txt.Multiline)
                txt.Height = 22;
        }

        private static void ConfigureMaskedTextBox(MaskedTextBox txt, ThemeSettings theme)
        {
            if (PreserveControlStyle.ShouldPreserveStyle(txt)) return;

            txt.BorderStyle = BorderStyle.None;
            txt.BackColor = txt.ReadOnly ? theme.ReadOnlyTextBoxBackColor : theme.TextBoxBackColor;
            txt.ForeColor = txt.ReadOnly ? theme.ReadOnlyForeColor : theme.TextPrimaryColor;

            txt.AutoSize = false;
            txt.Height = 22;
        }

        private static void ConfigureComboBox(ComboBox combo, ThemeSettings theme)
        {
            if (PreserveControlStyle.ShouldPreserveStyle(combo)) return;

            combo.FlatStyle = FlatStyle.Flat;

            combo.Height = 22;
            combo.AutoSize = false;
        }

        public static void ConfigureTabControl(Control tabControl, ThemeSettings theme)
        {
            if (PreserveControlStyle.ShouldPreserveStyle(tabControl)) return;

            // Check if it's our custom control
            if (tabControl is CustomTabControl customTab)
            {
                customTab.Theme = theme;
                return;
            }

            if (tabControl is TabControl tab)
            {
                tab.BackColor = theme.BackgroundColor;
                tab.ForeColor = theme.TextPrimaryColor;

                foreach (TabPage page in tab.TabPages)
                {
                    page.BackColor = theme.BackgroundColor;
                    page.ForeColor = theme.TextPrimaryColor;
                }
            }
        }

        public static void ConfigureDataGridView(DataGridView dgv, ThemeSettings theme)
        {
            if (PreserveControlStyle.ShouldPreserveStyle(dgv)) return;

            // Skip framework-owned grids that have specialized themes (e.g. from FrameworkUI.cs)
            if (dgv.Name == nameof(Belvivex.App.Dtos.FrameworkUI.StringGrid) ||
                dgv.Tag?.ToString() == nameof(Belvivex.App.Dtos.FrameworkUI.StringGrid))
                return;

            dgv.BorderStyle = BorderStyle.None;
            // With header visual styles on, the header cell style colours below would not be
            // painted.
            dgv.EnableHeadersVisualStyles = false;
            dgv.BackgroundColor = theme.SecondaryColor;

            // Use dedicated header colors from theme settings
            Color headerBg = theme.GridHeaderBackColor;

            // Auto-determine text color for contrast on light header backgrounds
            Color headerText = IsLightColor(headerBg) ? Color.Black : Color.White;

            // Headers
            dgv.ColumnHeadersDefaultCellStyle.BackColor = headerBg;
            dgv.ColumnHeadersDefaultCellStyle.ForeColor = headerText;

            dgv.RowHeadersDefaultCellStyle.BackColor = headerBg;
            dgv.RowHeadersDefaultCellStyle.ForeColor = headerText;

            // Modern styling
            dgv.ColumnHeadersDefaultCellStyle.Font = Belvivex.App.Dtos.Session.FontSmallBold;
            dgv.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter; // Center align

            dgv.ColumnHeadersHeight = 32; // Reduced height to tighten gap
            dgv.RowHeadersWidth = 15;

            // Match Default Cell Style (Inherited by cells not overriding font)
            dgv.DefaultCellStyle.Font = Session.CurrentFont;

            // Selection colors
            if (theme.IsDark)
            {
                dgv.DefaultCellStyle.SelectionBackColor = theme.AccentColor;
                dgv.DefaultCellStyle.SelectionForeColor = IsLightColor(theme.AccentColor)
                    ? Color.Black
                    : Color.White;
            }
            else
            {
                // Soft tint for Light Theme
                dgv.DefaultCellStyle.SelectionBackColor = ControlPaint.Light(theme.AccentColor, 0.75f);
                dgv.DefaultCellStyle.SelectionForeColor = theme.TextPrimaryColor;
            }

            // Setup custom editing control appearance (Thread-Safe)
            if (!_gridEditingSetup.TryGetValue(dgv, out _))
            {
                _gridEditingSetup.Add(dgv, _syncLock);

                dgv.EditingControlShowing += (s, e) =>
                {
                    if (e.Control is TextBox tb)
                    {
                        // Center align edited content specifically before it shows to prevent jump
                        tb.Enter += (sender, d) => tb.TextAlign = HorizontalAlignment.Center;
                    }
                };
                dgv.DataSourceChanged += (s, e) =>
                {
                    if (s is DataGridView grid && Belvivex.App.Dtos.Session.CurrentTheme != null)
                        SetupAlternatingRows(grid, Session.CurrentTheme);
                };
            }
        }

        public static void SetupAlternatingRows(this DataGridView dgv, ThemeSettings theme)
        {
            if (PreserveControlStyle.ShouldPreserveStyle(dgv)) return;

            // Skip framework-owned grids that have specialized themes (e.g. from FrameworkUI.cs)
            if (dgv.Name == nameof(Belvivex.App.Dtos.FrameworkUI.StringGrid) ||
                dgv.Tag?.ToString() == nameof(Belvivex.App.Dtos.FrameworkUI.StringGrid))
                return;

            // For dark themes: very subtle alternation to avoid white appearance
            // For light themes: more distinct alternation

            bool isDarkTheme = theme.IsDark;
            // Dark normal rows keep the background. Light normal rows are the background moved 90%
            // toward white.
            Color normalRowColor = isDarkTheme
                ? theme.BackgroundColor // Keep normal rows dark
                : ControlPaint.Light(theme.BackgroundColor, 0.9f);

            // Light themes use the background minus 20 per channel, clamped at 0 and fully opaque.
            // For example, (250,248,240) becomes (230,228,220). Dark themes only lighten the
            // background by 10%.
            Color alternateColor = isDarkTheme
                ? ControlPaint.Light(theme.BackgroundColor, 0.1f) // Very subtle alternation for dark themes
                : Color.FromArgb(Math.Max(0, theme.BackgroundColor.R - 20), Math.Max(0, theme.BackgroundColor.G - 20), Math.Max(0, theme.BackgroundColor.B - 20));

            // Use RowsDefaultCellStyle for normal rows and AlternatingRowsDefaultCellStyle for alternating
            dgv.RowsDefaultCellStyle.BackColor = normalRowColor;
            dgv.AlternatingRowsDefaultCellStyle.BackColor = alternateColor;

            // Ensure text is readable with proper contrast - keep primary color for both
            dgv.RowsDefaultCellStyle.ForeColor = dgv.AlternatingRowsDefaultCellStyle.ForeColor = theme.TextPrimaryColor;
        }

        /// <summary>
        /// Applies theme to ToolStrip control while preserving Renderer for proper theming.
        /// </summary>
        public static void ApplytoolStripTheme(ToolStrip toolStrip, ThemeSettings theme)
        {
            // Unlike SetToolStripColors, which ApplyTheme uses for plain tool strips, this applies
            // BackgroundColor, FontBig and the ThemeMenuRenderer.
            if (toolStrip == null || theme == null) return;

            // Skip if control should preserve its style
            if (PreserveControlStyle.ShouldPreserveStyle(toolStrip)) return;

            // Apply background and text colors
            toolStrip.BackColor = theme.BackgroundColor;
            toolStrip.ForeColor = theme.TextPrimaryColor;
            toolStrip.Font = Belvivex.App.Dtos.Session.FontBig;

            // Remove outer spacing
            toolStrip.Padding = new Padding(0);
            toolStrip.Margin = new Padding(0);

            // Use theme-aware renderer
            var themeRenderer = new ThemeMenuRenderer(theme);
            // One renderer instance is shared by the strip and all of its dropdowns.
            toolStrip.Renderer = themeRenderer;

            // Apply theme to items and submenus recursively
            ApplyItemsTheme(toolStrip.Items, themeRenderer, theme);
        }

        public static void ApplyMenuStripTheme(MenuStrip menuStrip, ThemeSettings theme)
        {
            if (menuStrip == null || theme == null) return;

            // Skip if control should preserve its style
            if (PreserveControlStyle.ShouldPreserveStyle(menuStrip)) return;

            menuStrip.BackColor = theme.BackgroundColor;
            menuStrip.ForeColor = theme.TextPrimaryColor;
            menuStrip.Font = Belvivex.App.Dtos.Session.FontBig;

            menuStrip.Padding = new Padding(0);
            menuStrip.Margin = new Padding(0);

            var themeRenderer = new ThemeMenuRenderer(theme);
            menuStrip.Renderer = themeRenderer;

            ApplyItemsTheme(menuStrip.Items, themeRenderer, theme);
        }

        private static void ApplyItemsTheme(ToolStripItemCollection items, ToolStripRenderer themeRenderer, ThemeSettings theme)
        {
            foreach (ToolStripItem item in items)
            {
                item.BackColor = theme.BackgroundColor;
                item.ForeColor = theme.TextPrimaryColor;

                if (item is ToolStripMenuItem menuItem)
                {
                    // Each dropdown is given the colours and renderer explicitly. Recursion covers
                    // nested submenus.
                    menuItem.DropDown.BackColor = theme.BackgroundColor;
                    menuItem.DropDown.ForeColor = theme.TextPrimaryColor;
                    menuItem.DropDown.Renderer = themeRenderer;

                    ApplyItemsTheme(menuItem.DropDownItems, themeRenderer, theme);
                }
            }
        }

        /// <summary>
        /// Applies theme to ToolStrip control after theme change.
        /// For actual renderer assignment use <see cref="ApplytoolStripTheme"/>.
        /// </summary>
        private static void SetToolStripColors(ToolStrip toolStrip, ThemeSettings theme)
        {
            // Skip MenuStrip as they are handled separately
            if (toolStrip is MenuStrip) return;

            // This uses SecondaryColor and CustomToolStripRenderer, replacing any renderer
            // assigned earlier.
            if (PreserveControlStyle.ShouldPreserveStyle(toolStrip)) return;

            // Set basic colors
            toolStrip.BackColor = theme.SecondaryColor;
            toolStrip.ForeColor = theme.TextPrimaryColor;
            toolStrip.Font = Belvivex.App.Dtos.Session.CurrentFont;

            // Apply custom renderer for theme compliance
            toolStrip.Renderer = new CustomToolStripRenderer();

            // Apply colors to child items
            foreach (ToolStripItem item in toolStrip.Items)
            {
                item.BackColor = theme.SecondaryColor;
                item.ForeColor = theme.TextPrimaryColor;

                // Enhance TextBox items (search boxes, etc.)
                if (item is ToolStripTextBox textBoxItem)
                {
                    textBoxItem.TextBox.BorderStyle = BorderStyle.FixedSingle;
                    textBoxItem.TextBox.BackColor = theme.TextBoxBackColor;
                    textBoxItem.TextBox.ForeColor = theme.TextPrimaryColor;
                }
            }
        }

        #endregion

        #region Setup Rounded Button

        private static void SetupRoundedButton(Control ctrl)
        {
            if (ctrl is not Button btn) return;

            // Skip rounding if button has image or background image
            if (PreserveControlStyle.ShouldPreserveStyle(btn)) return;

            if (btn is Button { Image: not null } || btn.BackgroundImage != null) return;

            // Rounding needs a native handle and a real size. Otherwise it is deferred to
            // HandleCreated and Resize, registered once per button. The Resize handler keeps the
            // region matched to later size changes.
            if (btn.IsHandleCreated && btn.Width > 0 && btn.Height > 0)
            {
                ApplyRoundCorners(btn);
            }
            else
            {
                if (!_roundedButtonSubscribed.TryGetValue(btn, out _))
                {
                    _roundedButtonSubscribed.Add(btn, _syncLock);

                    btn.HandleCreated += (s, e) => ApplyRoundCorners(btn);
                    btn.Resize += (s, e) => ApplyRoundCorners(btn);
                }
            }
        }

        private static void ApplyRoundCorners(Control ctrl)
        {
            // Controls 10 px or smaller in either dimension stay square. The region spans the full
            // client size, with 5×5 corner ellipses.
            if (!ctrl.IsHandleCreated || ctrl.Width <= 10 || ctrl.Height <= 10) return;

            IntPtr regionHandle = CreateRoundRectRgn(0, 0, ctrl.Width, ctrl.Height, 5, 5);
            if (regionHandle == IntPtr.Zero) return;

            // Replace the region and release the previous one
            Region oldRegion = ctrl.Region;
            // Region.FromHrgn copies the shape into a managed Region. The old region is disposed
            // only after the new one is assigned, and the native handle is deleted afterwards
            // because the control does not hold it.
            ctrl.Region = Region.FromHrgn(regionHandle);
            oldRegion?.Dispose();

            DeleteObject(regionHandle);
        }

        #endregion

        #region Color Utilities
        public static bool IsLightColor(Color color)
        {
            double r = color.R / 255.0;
            double g = color.G / 255.0;
            double b = color.B / 255.0;

            // Each channel is converted from sRGB to linear light before weighting. Very dark
            // channels take the linear branch, for example 5/255 = 0.0196 becomes 0.0196 / 12.92.
            r = r <= 0.03928 ? r / 12.92 : Math.Pow((r + 0.055) / 1.055, 2.4);
            g = g <= 0.03928 ? g / 12.92 : Math.Pow((g + 0.055) / 1.055, 2.4);
            b = b <= 0.03928 ? b / 12.92 : Math.Pow((b + 0.055) / 1.055, 2.4);

            double luminance = 0.2126 * r + 0.7152 * g + 0.0722 * b;
            // Uses WCAG relative luminance. The threshold 0.179 is the point where contrast
            // against black equals contrast against white, so anything above it gets black text.
            // Mid grey (128,128,128) gives about 0.216 and counts as light.
            return luminance > 0.179;
        }

        /// <summary>
        /// Subtracts the amount from each channel, clamped at 0, and keeps alpha. For example,
        /// (200,100,20).Darken(30) gives (170,70,0).
        /// </summary>
        public static Color Darken(this Color color, int amount = 10)
        {
            return Color.FromArgb(
                color.A,
                Math.Max(0, color.R - amount),
                Math.Max(0, color.G - amount),
                Math.Max(0, color.B - amount));
        }

        /// <summary>
        /// Adds the amount to each channel, clamped at 255, and keeps alpha.
        /// </summary>
        public static Color Lighten(this Color color, int amount = 10)
        {
            return Color.FromArgb(
                color.A,
                Math.Min(255, color.R + amount),
                Math.Min(255, color.G + amount),
                Math.Min(255, color.B + amount));
        }
        #endregion

        #region Icon Font Utilities

        public static Font GetIconFont(float size)
        {
            string[] iconFontNames = { FontNames.SegoeFluentIcons, FontNames.SegoeMdl2Assets };

            foreach (var name in iconFontNames)
            {
                try
                {
                    // The Font constructor substitutes another family when the name is not
                    // installed, instead of throwing. Comparing Name detects that substitution.
                    // The caller owns the returned font.
                    var font = new Font(name, size);
                    if (font.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                        return font;
                }
                catch { }
            }

            // Used when neither icon font is installed.
            return new Font(FontNames.SegoeUi, size, FontStyle.Bold);
        }
        #endregion

        #region Helper Methods
        private static void ApplySystemColorMode(ThemeSettings theme)
        {
            if (theme == null) return;

            try
            {
                // Dark themes map to SystemColorMode.Dark and all others to Classic. Failures are
                // ignored.
                Application.SetColorMode(theme.IsDark ? SystemColorMode.Dark : SystemColorMode.Classic);
            }
            catch (Exception) { /* Silent fail - SetColorMode might not be available on all platforms */ }
        }
        #endregion
    }
}
