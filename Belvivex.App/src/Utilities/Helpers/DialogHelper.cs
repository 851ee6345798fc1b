/*
 * Static wrappers that show messages, confirmations, error or warning boxes with collapsible
 * details, and self-closing notifications through CustomMessageBox.Show, each with a fixed button
 * set and icon. Where a caller only needs the answer, the DialogResult is turned into a bool or a
 * nullable bool. The class also opens and saves Excel files through the standard file dialogs,
 * updates a progress bar and label, and joins validation errors into one warning. It keeps no
 * state, so each call stands alone.
 */
using System.Windows.Forms;
using Belvivex.App.Forms.Common;

namespace Belvivex.App.Utilities.Helpers
{
    public static partial class DialogHelper
    {
        #region Simple Message Boxes

        public static void ShowSuccess(string message, string title = "موفقیت")
        {
            // Same icon and buttons as ShowInfo; only the default title differs.
            CustomMessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static void ShowError(string message, string title = "خطا")
        {
            CustomMessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void ShowWarning(string message, string title = "هشدار")
        {
            CustomMessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static void ShowInfo(string message, string title = "اطلاعات")
        {
            CustomMessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        #endregion

        #region Confirmation Dialogs

        public static bool ShowQuestion(string message, string title = "سوال")
        {
            var result = CustomMessageBox.Show(
                message,
                title,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question
            );
            // Any result other than Yes gives false, so a dismissed box reads the same as No. Use
            // ShowYesNoCancelDialog when the two must be told apart.
            return result == DialogResult.Yes;
        }

        public static DialogResult ShowYesNoCancel(string message, string title = "سوال")
        {
            return CustomMessageBox.Show(
                message,
                title,
                MessageBoxButtons.YesNoCancel,
                MessageBoxIcon.Question
            );
        }

        public static bool? ShowYesNoCancelDialog(string message, string title = "سوال")
        {
            var result = CustomMessageBox.Show(
                message,
                title,
                MessageBoxButtons.YesNoCancel,
                MessageBoxIcon.Question
            );

            // Yes gives true and No gives false. Cancel, or any other result, gives null, so
            // callers must check HasValue before reading the answer.
            return result switch
            {
                DialogResult.Yes => true,
                DialogResult.No => false,
                _ => null
            };
        }

        #endregion

        #region With Details (Collapsible)

        public static void ShowErrorWithDetails(string message, string title, string details)
        {
            // The default button is the first one (OK). The details text goes in as a named
            // argument.
            CustomMessageBox.Show(message, title, MessageBoxButtons.OK,
                MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, details: details);
        }

        public static void ShowWarningWithDetails(string message, string title, string details)
        {
            CustomMessageBox.Show(message, title, MessageBoxButtons.OK,
                MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, details: details);
        }

        #endregion

        #region Auto-Close (Self-Dismissing)

        public static void ShowSuccessAuto(string message, string title = "موفقیت", int durationSeconds = 3)
        {
            // Seconds become milliseconds for the timed overload, so the default of 3 becomes
            // 3000.
            int milliseconds = durationSeconds * 1000;
            CustomMessageBox.Show(message, title, MessageBoxButtons.OK,
                MessageBoxIcon.Information, milliseconds);
        }

        public static void ShowErrorAuto(string message, string title = "خطا", int durationSeconds = 5)
        {
            // Errors and warnings default to 5 seconds (5000 ms), longer than the 3 seconds used
            // for success and info.
            int milliseconds = durationSeconds * 1000;
            CustomMessageBox.Show(message, title, MessageBoxButtons.OK,
                MessageBoxIcon.Error, milliseconds);
        }

        public static void ShowWarningAuto(string message, string title = "هشدار", int durationSeconds = 5)
        {
            int milliseconds = durationSeconds * 1000;
            CustomMessageBox.Show(message, title, MessageBoxButtons.OK,
                MessageBoxIcon.Warning, milliseconds);
        }

        public static void ShowInfoAuto(string message, string title = "اطلاعات", int durationSeconds = 3)
        {
            int milliseconds = durationSeconds * 1000;
            CustomMessageBox.Show(message, title, MessageBoxButtons.OK,
                MessageBoxIcon.Information, milliseconds);
        }

        /// <summary>
        /// Show a temporary notification that auto-closes
        /// </summary>
        public static void ShowTemporaryMessage(string message, string title = "پیام", int durationSeconds = 3)
        {
            // Behaves exactly like ShowInfoAuto; only the default title differs.
            int milliseconds = durationSeconds * 1000;
            CustomMessageBox.Show(message, title, MessageBoxButtons.OK,
                MessageBoxIcon.Information, milliseconds);
        }

        public static bool ShowWarningConfirmAuto(string message, string title = "هشدار", int durationSeconds = 5)
        {
            int milliseconds = durationSeconds * 1000;
            // Only Yes gives true, so whatever result the box returns when its time runs out
            // counts as declined unless it is Yes.
            var result = CustomMessageBox.Show(message, title, MessageBoxButtons.YesNo,
                MessageBoxIcon.Warning, milliseconds);
            return result == DialogResult.Yes;
        }

        #endregion

        #region File Dialogs

        public static string SelectExcelFile(string title = "انتخاب فایل اکسل")
        {
            // The filter lists label and pattern pairs: the first pair accepts both .xlsx and
            // .xls, the second accepts any file. The using declaration disposes the dialog when
            // the method returns, after FileName has been read.
            using var dialog = new OpenFileDialog
            {
                Filter = "فایل‌های اکسل|*.xlsx;*.xls|همه فایل‌ها|*.*",
                Title = title,
                Multiselect = false
            };

            // Cancel returns string.Empty rather than null, so callers test for an empty string.
            return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : string.Empty;
        }

        #endregion

        #region Progress Notifications

        public static void ShowProcessingStatus(string message, int progress, ProgressBar progressBar, Label statusLabel)
        {
            // Either control may be null, and each one is updated on its own.
            if (statusLabel != null)
                statusLabel.Text = message;

            // Only the upper end is capped, so 130 becomes 100. A value below the bar's Minimum
            // goes through unchanged, and ProgressBar.Value rejects values outside its range.
            if (progressBar != null)
                progressBar.Value = Math.Min(progress, 100);
        }

        #endregion

        #region Validation Dialog

        public static void ShowValidationErrors(List<Belvivex.App.Modules.ImportModule.Services.ValidationError> errors)
        {
            // A null or empty list shows nothing at all.
            if (errors == null || errors.Count == 0)
                return;

            // Builds a header with the count and a blank line, then one line per error with its
            // row number and message. Two errors give the header plus two lines, and every error
            // is listed.
            string message = $"تعداد {errors.Count} خطای اعتبارسنجی:\n\n" +
                string.Join("\n", errors.Select(e => $"ردیف {e.RowNumber}: {e.ErrorMessage}"));

            CustomMessageBox.Show(message, "خطاهای اعتبارسنجی", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        #endregion

        #region Save File Dialog

        public static string SaveExcelFileDialog(string title, string fileName, string filter = "فایل اکسل|*.xlsx")
        {
            // DefaultExt adds .xlsx when the user types a name without an extension. The default
            // filter offers only .xlsx, but callers can pass their own.
            using var dialog = new SaveFileDialog
            {
                Title = title,
                FileName = fileName,
                Filter = filter,
                DefaultExt = "xlsx"
            };

            // Same convention as SelectExcelFile: cancel returns string.Empty.
            return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : string.Empty;
        }

        #endregion
    }
}
