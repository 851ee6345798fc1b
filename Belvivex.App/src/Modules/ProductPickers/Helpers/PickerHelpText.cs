/*
 * Holds the picker's keyboard-shortcut help text and shows it in an OK-only information box
 * through CustomMessageBox. ProductPickerHelper reads the same Value for its own F1 and
 * help-button dialog, so changing the text here changes both places.
 */
using Belvivex.App.Forms.Common;
using System.Windows.Forms;

namespace Belvivex.App.Modules.ProductPickers.Helpers;

public static class PickerHelpText
{
    /// <summary>
    /// A compile-time constant built by concatenating literals; the \n and \n\n pairs lay out
    /// separate lines and blank gaps inside the message box.
    /// </summary>
    public const string Value =
        "⌨️  راهنمای کلیدهای میان‌بر\n" +
        "───────────────────────────────\n" +
        "در محیط جستجو: [ تایپ +  ⬇️ یا Enter ] ← ورود به جدول کالاهای در دسترس\n\n" +
        "در جدول کالاها: [ Space ] ← تیک بزن + برگشت به جستجو\n\n" +
        "در جدول کالاها: [ Shift + Space ] ← تیک بزن + برو ردیف بعدی (انتخاب چندتایی)\n\n" +
        "در جدول کالاها: [ Enter ] ← تیک بزن + برگشت به جستجو\n\n" +
        "در جدول کالاها: [ Ctrl + Enter ] ← تأیید نهایی فرم\n\n" +
        "در جدول کالاها: [ Ctrl + ⬆️ ] ← برگشت به جستجو بدون تیک\n\n" +
        "───────────────────────────────\n" +
        "💡 نکته:\n" +
        "برای انتخاب سریع چند کالا، نام کالا را تایپ کنید، ↓ بزنید،\nبا Space تیک بزنید و بلافاصله نام کالای بعدی را تایپ کنید.";

    /// <summary>
    /// Uses the same caption, buttons and icon as ProductPickerHelper.ShowShortcutHelp, so both
    /// dialogs look the same; it needs no helper instance.
    /// </summary>
    public static void Show()
    {
        CustomMessageBox.Show(
            text: Value,
            caption: "راهنمای جستجو",
            buttons: MessageBoxButtons.OK,
            icon: MessageBoxIcon.Information);
    }
}
