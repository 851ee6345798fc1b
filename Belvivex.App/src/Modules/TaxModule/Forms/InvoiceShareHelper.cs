using System.Diagnostics;

namespace Belvivex.App.Modules.TaxModule.Forms;

/// <summary>
/// Sharing of a prepared tax invoice report: the report is written as a PDF file under
/// Documents/Belvivex/Exports and the file is opened, so it can be sent on (text message, chat)
/// from the machine; the program itself has no message gateway.
/// </summary>
internal static class InvoiceShareHelper
{
    public static async Task<string> ShareReportAsSmsAsync(FastReport.Report report)
    {
        var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Belvivex", "Exports");
        Directory.CreateDirectory(folder);
        var path = Path.Combine(folder, $"TaxInvoice_{DateTime.Now:yyyyMMdd_HHmmss}.pdf");
        if (report.PreparedPages.Count == 0)
            await report.PrepareAsync();
        using (var stream = File.Create(path))
            new FastReport.Export.PdfSimple.PDFSimpleExport().Export(report, stream);
        try
        {
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }
        catch (Exception)
        {
            // No viewer on this machine: the file stays where it was written.
        }
        return path;
    }
}
