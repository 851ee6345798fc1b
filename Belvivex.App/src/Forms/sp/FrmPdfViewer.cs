/*
 * Builds a small right-to-left dialog in code that shows the path of a written report file and
 * hands the file or its folder to the operating system. Both buttons go through Open, which checks
 * that the path exists before starting anything and reports failures in an error dialog instead of
 * throwing.
 */
using System.Diagnostics;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Utilities.Helpers;

namespace Belvivex.App.Forms.sp;

/// <summary>
/// Shows a written PDF file: its path, and buttons to open it in the system's PDF viewer or its folder.
/// </summary>
public class FrmPdfViewer : BaseForm
{
    private readonly ReportResult _result;

    public FrmPdfViewer(ReportResult result)
    {
        // A null result is rejected at once, so the click handlers can read _result without a null
        // check; FilePath itself may still be null.
        _result = result ?? throw new ArgumentNullException(nameof(result));

        Text = "نمایش PDF";
        StartPosition = FormStartPosition.CenterParent;
        Size = new Size(560, 170);
        RightToLeft = RightToLeft.Yes;

        var path = new TextBox { Dock = DockStyle.Top, ReadOnly = true, Text = result.FilePath ?? string.Empty };
        var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
        var open = new Button { Text = "باز کردن فایل", AutoSize = true };
        var folder = new Button { Text = "باز کردن پوشه", AutoSize = true };
        var close = new Button { Text = "بستن", AutoSize = true, DialogResult = DialogResult.Cancel };
        open.Click += (_, _) => Open(_result.FilePath);
        // Opens the file's folder; when FilePath is null the empty string is passed on, and Open's
        // existence check turns whatever GetDirectoryName returns into the not-found message.
        folder.Click += (_, _) => Open(Path.GetDirectoryName(_result.FilePath ?? string.Empty));
        buttons.Controls.AddRange([open, folder, close]);
        Controls.Add(buttons);
        Controls.Add(path);
        // Escape closes the dialog through the close button, which also gives it
        // DialogResult.Cancel.
        CancelButton = close;
    }

    private static void Open(string? path)
    {
        // Accepts either a file or a directory, which lets the folder button share this method.
        if (string.IsNullOrWhiteSpace(path) || (!File.Exists(path) && !Directory.Exists(path)))
        {
            DialogHelper.ShowError("فایل پیدا نشد");
            return;
        }

        try
        {
            // UseShellExecute hands the path to the shell, so a file opens in its associated
            // program and a folder opens in the file browser.
            Process.Start(new ProcessStartInfo(path!) { UseShellExecute = true });
        }
        catch (Exception ex)
        {
            DialogHelper.ShowError("باز کردن فایل انجام نشد: " + ex.Message);
        }
    }
}
