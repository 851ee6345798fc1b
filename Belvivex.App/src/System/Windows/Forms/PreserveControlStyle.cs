/*
 * Stores per-control flags saying whether a control's style, color or font should be kept, through
 * extension methods on Control in the WinForms namespace. The setters create the flag record on
 * first use, and the Should methods read it and return false for controls never registered.
 */
using System.Runtime.CompilerServices;

namespace System.Windows.Forms
{
    /// <summary>
    /// مدیریت حفظ استایل کنترل‌ها
    /// برای حفظ استایل کنترل‌های خارجی
    /// و استفاده از استایل‌های پیش‌فرض برنامه در کنترل‌های مربوط به برنامه
    /// </summary>
    public static class PreserveControlStyle
    {
        /// <summary>
        /// ConditionalWeakTable keeps the flags without keeping the controls alive, and an entry
        /// disappears once its control is collected.
        /// </summary>
        private static readonly ConditionalWeakTable<Control, ControlStyleFlags> _flags
            = new ConditionalWeakTable<Control, ControlStyleFlags>();

        private class ControlStyleFlags
        {
            public bool PreserveColor { get; set; }
            public bool PreserveFont { get; set; }
            public bool PreserveStyle { get; set; }
        }

        /// <summary>
        /// Sets all three flags together. ShouldPreserveStyle reads only its own flag, so calling
        /// PreserveColor alone does not make it return true.
        /// </summary>
        public static void PreserveStyle(this Control control, bool preserve = true)
        {
            var flags = _flags.GetOrCreateValue(control);
            flags.PreserveStyle = preserve;
            flags.PreserveColor = preserve;
            flags.PreserveFont = preserve;
        }

        public static void PreserveColor(this Control control, bool preserve = true)
        {
            var flags = _flags.GetOrCreateValue(control);
            flags.PreserveColor = preserve;
        }

        public static void PreserveFont(this Control control, bool preserve = true)
        {
            var flags = _flags.GetOrCreateValue(control);
            flags.PreserveFont = preserve;
        }

        public static bool ShouldPreserveStyle(this Control control)
        {
            return _flags.TryGetValue(control, out var flags) && flags.PreserveStyle;
        }

        public static bool ShouldPreserveColor(this Control control)
        {
            return _flags.TryGetValue(control, out var flags) && flags.PreserveColor;
        }

        public static bool ShouldPreserveFont(this Control control)
        {
            return _flags.TryGetValue(control, out var flags) && flags.PreserveFont;
        }
    }
}
