/*
 * Defines the application's fixed set of colour themes and font choices as static data. Twelve
 * ThemeSettings instances each fill the same set of colour slots: page and control backgrounds,
 * primary, dark and secondary tones, accent, grid header, text, success/warning/danger/info
 * backgrounds, and read-only colours. ThemeMap then indexes those instances by name, and Fonts
 * indexes FontInfo entries by family name. Colours come either from hex strings via
 * ColorTranslator.FromHtml or from Color.FromArgb(r, g, b), and both give opaque colours with
 * alpha 255. Nothing here applies a theme. The class only holds the instances that other code
 * looks up and reads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Belvivex.App.Utilities.Theming
{
    /// <summary>
    /// Static field initializers run in textual order, so ThemeMap must stay below the twelve theme
    /// fields it references; moved above them, it would store null values. Each ThemeMap key is
    /// typed separately from the theme's Name property, so renaming a Name needs the matching key
    /// changed too. The two hex styles are interchangeable: in SoftGray, AccentColor "#7A8990" has
    /// the same channels as PrimaryColor FromArgb(122, 137, 144), since 0x7A = 122, 0x89 = 137 and
    /// 0x90 = 144. The readonly modifier fixes only the field references. The dictionaries and
    /// ThemeSettings objects behind them are not made immutable by it.
    /// </summary>
    public static class Themes
    {
        // 1 Soft Elegance
        public static readonly ThemeSettings SoftElegance = new ThemeSettings
        {
            Name = "SoftElegance",
            DisplayName = "🌿 Soft Elegance",

            BackgroundColor = ColorTranslator.FromHtml("#FFFFFF"),
            PrimaryColor = ColorTranslator.FromHtml("#2F4F4F"),
            PrimaryDarkColor = ColorTranslator.FromHtml("#1F3D3D"),
            SecondaryColor = ColorTranslator.FromHtml("#DAA520"),
            AccentColor = ColorTranslator.FromHtml("#2F4F4F"),
            GridHeaderBackColor = ColorTranslator.FromHtml("#F8F8FF"),

            TextPrimaryColor = ColorTranslator.FromHtml("#222222"),
            ControlForeColor = ColorTranslator.FromHtml("#222222"),

            SuccessBackColor = ColorTranslator.FromHtml("#DFF3E3"),
            WarningBackColor = ColorTranslator.FromHtml("#FFF7E0"),
            DangerBackColor = ColorTranslator.FromHtml("#FFE5E5"),
            InfoBackColor = ColorTranslator.FromHtml("#E6F0FF"),
            ControlBackgroundColor = ColorTranslator.FromHtml("#FFFFFF"),
            TextBoxBackColor = ColorTranslator.FromHtml("#FFFFFF"),

            ReadOnlyBackColor = ColorTranslator.FromHtml("#EEF7F7"),
            ReadOnlyForeColor = ColorTranslator.FromHtml("#1F3D3D"),
            ReadOnlyTextBoxBackColor = ColorTranslator.FromHtml("#EEF7F7")

        };



        // 2 Light Sky Blue
        public static readonly ThemeSettings LightSkyBlue = new ThemeSettings
        {
            Name = "LightSkyBlue",
            DisplayName = "🌿 Light Sky Blue",

            BackgroundColor = ColorTranslator.FromHtml("#FFFFFF"),
            PrimaryColor = ColorTranslator.FromHtml("#40E0D0"),
            PrimaryDarkColor = ColorTranslator.FromHtml("#20B2AA"),
            SecondaryColor = ColorTranslator.FromHtml("#87CEEB"),
            AccentColor = ColorTranslator.FromHtml("#40E0D0"),

            GridHeaderBackColor = ColorTranslator.FromHtml("#E0FFFF"),
            TextPrimaryColor = ColorTranslator.FromHtml("#222222"),
            ControlForeColor = ColorTranslator.FromHtml("#222222"),
            SuccessBackColor = ColorTranslator.FromHtml("#E8F8F5"),
            WarningBackColor = ColorTranslator.FromHtml("#FFF7E0"),
            DangerBackColor = ColorTranslator.FromHtml("#FFE5E5"),
            InfoBackColor = ColorTranslator.FromHtml("#EAFBFF"),
            ControlBackgroundColor = ColorTranslator.FromHtml("#FFFFFF"),
            TextBoxBackColor = ColorTranslator.FromHtml("#FFFFFF"),

            ReadOnlyBackColor = ColorTranslator.FromHtml("#F5FFFF"),
            ReadOnlyForeColor = ColorTranslator.FromHtml("#1F3D3D"),
     
            ReadOnlyTextBoxBackColor = ColorTranslator.FromHtml("#F0FFFF")
           
        };





        // 3 Teal Shore
        public static readonly ThemeSettings TealShore = new ThemeSettings
        {
            Name = "TealShore",
            DisplayName = "🌿 Teal Shore",

            BackgroundColor = ColorTranslator.FromHtml("#FFFFFF"),
            PrimaryColor = ColorTranslator.FromHtml("#008080"),
            PrimaryDarkColor = ColorTranslator.FromHtml("#006666"),
            SecondaryColor = ColorTranslator.FromHtml("#20B2AA"),
            AccentColor = ColorTranslator.FromHtml("#008080"),

            GridHeaderBackColor = ColorTranslator.FromHtml("#F0FFF0"),
            TextPrimaryColor = ColorTranslator.FromHtml("#222222"),
            ControlForeColor = ColorTranslator.FromHtml("#222222"),

            SuccessBackColor = ColorTranslator.FromHtml("#E8F8F5"),
            WarningBackColor = ColorTranslator.FromHtml("#FFF7E0"),
            DangerBackColor = ColorTranslator.FromHtml("#FFE5E5"),
            InfoBackColor = ColorTranslator.FromHtml("#DFF3F3"),
            ControlBackgroundColor = ColorTranslator.FromHtml("#FFFFFF"),
            TextBoxBackColor = ColorTranslator.FromHtml("#FFFFFF"),

            ReadOnlyBackColor = ColorTranslator.FromHtml("#F0FFFF"),
            ReadOnlyForeColor = ColorTranslator.FromHtml("#1F3D3D"),
          
            ReadOnlyTextBoxBackColor = ColorTranslator.FromHtml("#F0FFFF")
        };




        // 4 Sunset Glow
        public static readonly ThemeSettings SunsetGlow = new ThemeSettings
        {
            Name = "SunsetGlow",
            DisplayName = "🌿 Sunset Glow",

            BackgroundColor = ColorTranslator.FromHtml("#FFFFFF"),
            PrimaryColor = ColorTranslator.FromHtml("#D97706"),
            PrimaryDarkColor = ColorTranslator.FromHtml("#B45309"),
            SecondaryColor = ColorTranslator.FromHtml("#F59E0B"),
            AccentColor = ColorTranslator.FromHtml("#D97706"),

            GridHeaderBackColor = ColorTranslator.FromHtml("#FFF4E6"),
            TextPrimaryColor = ColorTranslator.FromHtml("#222222"),
            ControlForeColor = ColorTranslator.FromHtml("#222222"),

            SuccessBackColor = ColorTranslator.FromHtml("#DFF3E3"),
            WarningBackColor = ColorTranslator.FromHtml("#FFF7E0"),
            DangerBackColor = ColorTranslator.FromHtml("#FFE5E5"),
            InfoBackColor = ColorTranslator.FromHtml("#fdf3e4"),
            ControlBackgroundColor = ColorTranslator.FromHtml("#FFFFFF"),
            TextBoxBackColor = ColorTranslator.FromHtml("#FFFFFF"),

            ReadOnlyBackColor = ColorTranslator.FromHtml("#FFF4E6"),
            ReadOnlyForeColor = ColorTranslator.FromHtml("#1F3D3D"),
          
            ReadOnlyTextBoxBackColor = ColorTranslator.FromHtml("#FFF4E6")
        };





        // 5 Mint Fresh
        public static readonly ThemeSettings MintFresh = new ThemeSettings
        {
            Name = "MintFresh",
            DisplayName = "🌿 Mint Fresh",

            BackgroundColor = ColorTranslator.FromHtml("#FFFFFF"),
            PrimaryColor = ColorTranslator.FromHtml("#00C49A"),
            PrimaryDarkColor = ColorTranslator.FromHtml("#00A88A"),
            SecondaryColor = ColorTranslator.FromHtml("#00BFA6"),
            AccentColor = ColorTranslator.FromHtml("#00C49A"),

            GridHeaderBackColor = ColorTranslator.FromHtml("#E6FFFA"),
            TextPrimaryColor = ColorTranslator.FromHtml("#222222"),
            ControlForeColor = ColorTranslator.FromHtml("#222222"),

            SuccessBackColor = ColorTranslator.FromHtml("#DFF3E3"),
            WarningBackColor = ColorTranslator.FromHtml("#FFF7E0"),
            DangerBackColor = ColorTranslator.FromHtml("#FFE5E5"),
            InfoBackColor = ColorTranslator.FromHtml("#E0FFF7"),
            ControlBackgroundColor = ColorTranslator.FromHtml("#FFFFFF"),
            TextBoxBackColor = ColorTranslator.FromHtml("#FFFFFF"),

            ReadOnlyBackColor = ColorTranslator.FromHtml("#F0FFF7"),
            ReadOnlyForeColor = ColorTranslator.FromHtml("#1F3D3D"),
        
            ReadOnlyTextBoxBackColor = ColorTranslator.FromHtml("#F0FFF7")
        };





        // 6 RoyalPurple
        public static readonly ThemeSettings RoyalPurple = new ThemeSettings
        {
            Name = "RoyalPurple",
            DisplayName = "🌿 Royal Purple",

            BackgroundColor = ColorTranslator.FromHtml("#FFFFFF"),
            PrimaryColor = ColorTranslator.FromHtml("#6D28D9"),
            PrimaryDarkColor = ColorTranslator.FromHtml("#4C1D95"),
            SecondaryColor = ColorTranslator.FromHtml("#7C3AED"),
            AccentColor = ColorTranslator.FromHtml("#6D28D9"),

            GridHeaderBackColor = ColorTranslator.FromHtml("#F5F0FF"),
            TextPrimaryColor = ColorTranslator.FromHtml("#222222"),
            ControlForeColor = ColorTranslator.FromHtml("#222222"),

            SuccessBackColor = ColorTranslator.FromHtml("#DFF3E3"),
            WarningBackColor = ColorTranslator.FromHtml("#FFF7E0"),
            DangerBackColor = ColorTranslator.FromHtml("#FFE1F5"),
            InfoBackColor = ColorTranslator.FromHtml("#EDE7F6"),
            ControlBackgroundColor = ColorTranslator.FromHtml("#FFFFFF"),
            TextBoxBackColor = ColorTranslator.FromHtml("#FFFFFF"),

            ReadOnlyBackColor = ColorTranslator.FromHtml("#F5F0FF"),
            ReadOnlyForeColor = ColorTranslator.FromHtml("#1F3D3D"),
        
            ReadOnlyTextBoxBackColor = ColorTranslator.FromHtml("#F5F0FF")
        };





        // 7 Cotton Candy
        public static readonly ThemeSettings CottonCandy = new ThemeSettings
        {
            Name = "CottonCandy",
            DisplayName = "🌿 Cotton Candy",

            BackgroundColor = ColorTranslator.FromHtml("#FFFFFF"),
            PrimaryColor = ColorTranslator.FromHtml("#EC4899"),
            PrimaryDarkColor = ColorTranslator.FromHtml("#DB2777"),
            SecondaryColor = ColorTranslator.FromHtml("#F9A8D4"),
            AccentColor = ColorTranslator.FromHtml("#EC4899"),

            GridHeaderBackColor = ColorTranslator.FromHtml("#FFE4EC"),
            TextPrimaryColor = ColorTranslator.FromHtml("#222222"),
            ControlForeColor = ColorTranslator.FromHtml("#222222"),

            SuccessBackColor = ColorTranslator.FromHtml("#DFF3E3"),
            WarningBackColor = ColorTranslator.FromHtml("#FFF7E0"),
            DangerBackColor = ColorTranslator.FromHtml("#FFE1F0"),
            InfoBackColor = ColorTranslator.FromHtml("#FFF0F7"),
            ControlBackgroundColor = ColorTranslator.FromHtml("#FFFFFF"),
            TextBoxBackColor = ColorTranslator.FromHtml("#FFFFFF"),

            ReadOnlyBackColor = ColorTranslator.FromHtml("#FFE4EC"),
            ReadOnlyForeColor = ColorTranslator.FromHtml("#1F3D3D"),
          
            ReadOnlyTextBoxBackColor = ColorTranslator.FromHtml("#FFE4EC")
        };







        // 8  SoftGray
        public static readonly ThemeSettings SoftGray = new ThemeSettings
        {
            Name = "SoftGray",
            DisplayName = "🖤 Soft Gray",

            BackgroundColor = Color.FromArgb(245, 245, 245),
            PrimaryColor = Color.FromArgb(122, 137, 144),
            PrimaryDarkColor = Color.FromArgb(107, 122, 129),
            SecondaryColor = Color.FromArgb(142, 155, 160),
            AccentColor = ColorTranslator.FromHtml("#7A8990"),

            GridHeaderBackColor = Color.FromArgb(224, 229, 232),

            TextPrimaryColor = Color.FromArgb(34, 34, 34),
            ControlForeColor = ColorTranslator.FromHtml("#222222"),

            SuccessBackColor = Color.FromArgb(223, 243, 227),
            WarningBackColor = Color.FromArgb(255, 247, 224),
            DangerBackColor = Color.FromArgb(255, 226, 230),
            InfoBackColor = Color.FromArgb(227, 236, 245),

            ControlBackgroundColor = ColorTranslator.FromHtml("#FFFFFF"),
            TextBoxBackColor = ColorTranslator.FromHtml("#FFFFFF"),

            ReadOnlyBackColor = Color.FromArgb(237, 242, 244),
            ReadOnlyForeColor = Color.FromArgb(31, 61, 61),
            ReadOnlyTextBoxBackColor = Color.FromArgb(237, 242, 244)
        };






        // 9  Nightshade
        public static readonly ThemeSettings Nightshade = new ThemeSettings
        {
            Name = "Nightshade",
            DisplayName = "🌙 Nightshade",

            // Main backgrounds
            BackgroundColor = Color.FromArgb(18, 18, 18),
            PrimaryColor = Color.FromArgb(98, 51, 238),
            PrimaryDarkColor = Color.FromArgb(122, 78, 255),
            SecondaryColor = Color.FromArgb(55, 55, 55),
            AccentColor = Color.FromArgb(98, 51, 238),

            GridHeaderBackColor = Color.FromArgb(28, 28, 28),

            // Text
            TextPrimaryColor = Color.FromArgb(235, 235, 235),
            ControlForeColor = Color.FromArgb(235, 235, 235),

            // States (dark-friendly, still readable)
            SuccessBackColor = Color.FromArgb(38, 48, 42),
            WarningBackColor = Color.FromArgb(56, 50, 34),
            DangerBackColor = Color.FromArgb(60, 38, 38),
            InfoBackColor = Color.FromArgb(36, 42, 56),

            // Controls / TextBoxes
            ControlBackgroundColor = Color.FromArgb(30, 30, 30),
            TextBoxBackColor = Color.FromArgb(30, 30, 30),
        
            // ReadOnly
            ReadOnlyBackColor        = Color.FromArgb(24, 24, 24),
            ReadOnlyForeColor        = Color.FromArgb(235, 235, 235),
            ReadOnlyTextBoxBackColor = Color.FromArgb(24, 24, 24)
        };



        // 10 MidnightBlue
        public static readonly ThemeSettings MidnightBlue = new ThemeSettings
        {
            Name = "MidnightBlue",
            DisplayName = "🌙 Midnight Blue",

            BackgroundColor = ColorTranslator.FromHtml("#0B1020"),
            PrimaryColor = ColorTranslator.FromHtml("#0E1530"),
            PrimaryDarkColor = ColorTranslator.FromHtml("#1E226E"),
            SecondaryColor = ColorTranslator.FromHtml("#3B3F9E"),
            AccentColor = ColorTranslator.FromHtml("#2B2F8F"),

            GridHeaderBackColor = ColorTranslator.FromHtml("#141A33"),

            TextPrimaryColor = ColorTranslator.FromHtml("#EAEAF2"),
            ControlForeColor = ColorTranslator.FromHtml("#EAEAF2"),

            SuccessBackColor = ColorTranslator.FromHtml("#1F2F26"),
            WarningBackColor = ColorTranslator.FromHtml("#2F2A1F"),
            DangerBackColor = ColorTranslator.FromHtml("#2F1F26"),
            InfoBackColor = ColorTranslator.FromHtml("#1E2233"),

            ControlBackgroundColor = ColorTranslator.FromHtml("#0E1530"),
            TextBoxBackColor = ColorTranslator.FromHtml("#0E1530"),

            ReadOnlyBackColor = ColorTranslator.FromHtml("#0C1228"),
            ReadOnlyForeColor = ColorTranslator.FromHtml("#EAEAF2"),
        
            ReadOnlyTextBoxBackColor = ColorTranslator.FromHtml("#0C1228")
        };





        // 11
        public static readonly ThemeSettings DeepOcean = new ThemeSettings
        {
            Name = "DeepOcean",
            DisplayName = "🌙 Deep Ocean",

            BackgroundColor = ColorTranslator.FromHtml("#0F2030"),
            PrimaryColor = ColorTranslator.FromHtml("#0C2430"),
            PrimaryDarkColor = ColorTranslator.FromHtml("#009999"),
            SecondaryColor = ColorTranslator.FromHtml("#007F80"),
            AccentColor = ColorTranslator.FromHtml("#00FFFF"),

            GridHeaderBackColor = ColorTranslator.FromHtml("#132A42"),

            TextPrimaryColor = ColorTranslator.FromHtml("#EAFBFD"),
            ControlForeColor = ColorTranslator.FromHtml("#EAFBFD"),

            SuccessBackColor = ColorTranslator.FromHtml("#1F2F26"),
            WarningBackColor = ColorTranslator.FromHtml("#2F2A1F"),
            DangerBackColor = ColorTranslator.FromHtml("#2F1F26"),
            InfoBackColor = ColorTranslator.FromHtml("#14232F"),

            ControlBackgroundColor = ColorTranslator.FromHtml("#0C2430"),
            TextBoxBackColor = ColorTranslator.FromHtml("#0C2430"),

            ReadOnlyBackColor = ColorTranslator.FromHtml("#0A1B2B"),
            ReadOnlyForeColor = ColorTranslator.FromHtml("#EAFBFD"),
    
            ReadOnlyTextBoxBackColor = ColorTranslator.FromHtml("#0A1B2B")

        };




        // 12 Studio Dark
        public static readonly ThemeSettings StudioDark = new ThemeSettings
        {
            Name = "StudioDark",
            DisplayName = "🌙 Studio Dark",

            BackgroundColor = ColorTranslator.FromHtml("#1E1E1E"),
            PrimaryColor = ColorTranslator.FromHtml("#252525"),
            PrimaryDarkColor = ColorTranslator.FromHtml("#005A9E"),
            SecondaryColor = ColorTranslator.FromHtml("#2D2D30"),
            AccentColor = ColorTranslator.FromHtml("#0078D7"),

            GridHeaderBackColor = ColorTranslator.FromHtml("#252526"),

            TextPrimaryColor = ColorTranslator.FromHtml("#E0E0E0"),
            ControlForeColor = ColorTranslator.FromHtml("#E0E0E0"),

            SuccessBackColor = ColorTranslator.FromHtml("#1F2F26"),
            WarningBackColor = ColorTranslator.FromHtml("#3B3200"),
            DangerBackColor = ColorTranslator.FromHtml("#330000"),
            InfoBackColor = ColorTranslator.FromHtml("#003B5C"),

            ControlBackgroundColor = ColorTranslator.FromHtml("#252525"),
            TextBoxBackColor = ColorTranslator.FromHtml("#252525"),

            ReadOnlyBackColor = ColorTranslator.FromHtml("#2B2B2B"),
            ReadOnlyForeColor = ColorTranslator.FromHtml("#E0E0E0"),
    
            ReadOnlyTextBoxBackColor = ColorTranslator.FromHtml("#2B2B2B")
        };


        // 🔥 Centralized Theme Map
        public static readonly Dictionary<string, ThemeSettings> ThemeMap =
            new Dictionary<string, ThemeSettings>(StringComparer.OrdinalIgnoreCase)
            {
                { "SoftElegance",  SoftElegance },
                { "LightSkyBlue",  LightSkyBlue },
                { "TealShore",     TealShore },
                { "SunsetGlow",    SunsetGlow },
                { "MintFresh",     MintFresh },
                { "RoyalPurple",   RoyalPurple },
                { "CottonCandy",   CottonCandy },
                { "SoftGray",      SoftGray },
                { "Nightshade",    Nightshade },
                { "MidnightBlue",  MidnightBlue },
                { "DeepOcean",     DeepOcean },
                { "StudioDark",    StudioDark }
            };






        /// <summary>
        /// Unlike ThemeMap, this dictionary uses the default case-sensitive string comparer, so
        /// "segoe ui" will not find the "Segoe UI" entry; the indexer throws KeyNotFoundException
        /// for a missing key, while TryGetValue returns false. Each key repeats the first two
        /// string arguments passed to FontInfo, so a renamed entry must be changed in all three
        /// places to stay consistent. Duplicate keys in this collection initializer would throw
        /// ArgumentException during static initialization, which would surface as a
        /// TypeInitializationException on first use of Themes.
        /// </summary>
        public static readonly Dictionary<string, FontInfo> Fonts = new Dictionary<string, FontInfo>
        {
            {
                "Segoe UI",
                new FontInfo("Segoe UI", "Segoe UI", 9.2f, FontStyle.Regular, true)
            },
            {
                "Aptos",
                new FontInfo("Aptos", "Aptos", 9.2f, FontStyle.Regular, true)
            },
            {
                "Comic Sans MS",
                new FontInfo("Comic Sans MS", "Comic Sans MS", 9.5f, FontStyle.Regular, false)
            },
            {
                "Times New Roman",
                new FontInfo("Times New Roman","Times New Roman", 9.5f, FontStyle.Regular, false)
            },
            {
                "iBuhay",
                new FontInfo("iBuhay","iBuhay", 11f, FontStyle.Regular, false)
            }
        };
    }
}
