/*
 * Defines the color palette and font description types for Windows Forms theming, plus a tool
 * strip renderer that draws no border. ThemeSettings holds named colors and works out IsDark from
 * the background's brightness. Clone copies each settable property into a new instance, so a
 * palette can be changed without altering the one it came from. FontInfo keeps a family, size and
 * style and builds a GDI+ Font only when asked.
 */
using System.Drawing;
using System.Text.Json;
using System.Windows.Forms;

namespace Belvivex.App.Utilities.Theming
{
    public class CustomToolStripRenderer : ToolStripProfessionalRenderer
    {
        /// <summary>
        /// The empty body skips the base renderer's border drawing, while backgrounds and items
        /// still render through the inherited methods.
        /// </summary>
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            // Empty - no border will be drawn
        }
    }

    public class ThemeSettings
    {
        public string Name { get; set; } = "";
        public string DisplayName { get; set; } = "";
        public Color BackgroundColor { get; set; }
        public Color PrimaryColor { get; set; }
        public Color PrimaryDarkColor { get; set; }
        public Color SecondaryColor { get; set; }
        public Color TextPrimaryColor { get; set; }
        public Color AccentColor { get; set; }
        public Color GridHeaderBackColor { get; set; }
        public Color SuccessBackColor { get; set; }
        public Color WarningBackColor { get; set; }
        public Color DangerBackColor { get; set; }
        public Color InfoBackColor { get; set; }
        public Color ControlBackgroundColor { get; set; }
        public Color ControlForeColor { get; set; }
        /// <summary>
        /// Text box and read-only backgrounds start as system colors, so a theme that never sets
        /// them keeps the standard look. The other colors start as Color.Empty.
        /// </summary>
        public Color TextBoxBackColor { get; set; } = SystemColors.Window;
        public Color ReadOnlyBackColor { get; set; } = SystemColors.Control;
        public Color ReadOnlyForeColor { get; set; }
        public Color ReadOnlyTextBoxBackColor { get; set; } = SystemColors.Control;
        /// <summary>
        /// GetBrightness gives HSL lightness from 0 to 1. Black (0,0,0) gives 0 and counts as dark,
        /// while a gray of 128,128,128 gives about 0.502 and counts as light. An unset background
        /// is Color.Empty, which also reads as dark.
        /// </summary>
        public bool IsDark => BackgroundColor.GetBrightness() < 0.5f;

        /// <summary>
        /// Color is a value type, so each copied color stands alone. IsDark needs no copy because
        /// it is recomputed from BackgroundColor.
        /// </summary>
        public ThemeSettings Clone()
        {
            return new ThemeSettings
            {
                Name = this.Name,
                DisplayName = this.DisplayName,
                BackgroundColor = this.BackgroundColor,
                PrimaryColor = this.PrimaryColor,
                PrimaryDarkColor = this.PrimaryDarkColor,
                SecondaryColor = this.SecondaryColor,
                TextPrimaryColor = this.TextPrimaryColor,
                AccentColor = this.AccentColor,
                GridHeaderBackColor = this.GridHeaderBackColor,
                SuccessBackColor = this.SuccessBackColor,
                WarningBackColor = this.WarningBackColor,
                DangerBackColor = this.DangerBackColor,
                InfoBackColor = this.InfoBackColor,
                ControlBackgroundColor = this.ControlBackgroundColor,
                ControlForeColor = this.ControlForeColor,
                TextBoxBackColor = this.TextBoxBackColor,
                ReadOnlyBackColor = this.ReadOnlyBackColor,
                ReadOnlyForeColor = this.ReadOnlyForeColor,
                ReadOnlyTextBoxBackColor = this.ReadOnlyTextBoxBackColor
            };
        }
    }

    public class FontInfo
    {
        public string Key { get; set; }
        public string FontFamily { get; set; }
        public float FontSize { get; set; }
        public FontStyle Style { get; set; }
        public bool IsCustomFont { get; set; }

        /// <summary>
        /// ToFont never reads isCustomFont, which defaults to false.
        /// </summary>
        public FontInfo(string key, string fontFamily, float fontSize, FontStyle style, bool isCustomFont = false)
        {
            Key = key;
            FontFamily = fontFamily;
            FontSize = fontSize;
            Style = style;
            IsCustomFont = isCustomFont;
        }

        /// <summary>
        /// Each call returns a new Font, which holds a GDI+ handle, so the caller owns it and
        /// disposes it.
        /// </summary>
        public Font ToFont()
        {
            // If construction throws, the fallback tries Segoe UI with the same size and style. A
            // failure caused by the size or style itself is therefore not caught.
            try { return new Font(FontFamily, FontSize, Style); }
            catch { return new Font("Segoe UI", FontSize, Style); }
        }
    }
}
