namespace Belvivex.App.Forms.Acc.AccDocTemplate;

/// <summary>
/// Text table of FrmAccDocTemplate; each entry returns its own name.
/// </summary>
internal static class Permissions
{
    public static string AccDocTemplateAdd() => nameof(AccDocTemplateAdd);
    public static string AccDocTemplateDelete() => nameof(AccDocTemplateDelete);
    public static string AccDocTemplateEdit() => nameof(AccDocTemplateEdit);
    public static string ReportAccDocTemplatesExcel() => nameof(ReportAccDocTemplatesExcel);
    public static string ReportAccDocTemplatesPDF() => nameof(ReportAccDocTemplatesPDF);
}
