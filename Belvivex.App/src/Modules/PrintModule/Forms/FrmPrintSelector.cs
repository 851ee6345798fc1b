/*
 * Shows a print dialog for one record: the form lists the templates the report service returns for
 * one form name and selects the default one. Preview, print and PDF export all call
 * BuildReportAsync, which asks the service for a report using the selected template's id and
 * prepares it before it is shown, printed or written to a file. The designer and new-template
 * dialogs run through FormDialogHelper. The template list is reloaded after either dialog, so new
 * or edited templates appear. The designer is given a DataSet built from the same ReportResult the
 * prints use.
 */
using System.Data;
using FastReport;
using FastReport.Export.PdfSimple;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Modules.PrintModule.Forms;

/// <summary>
/// Print dialog of a record: lists the printing form's templates (the default one chosen), and previews,
/// prints or exports to PDF the record's report data with the chosen template; opens the template
/// designer and the new-template dialog for the same form.
/// </summary>
public class FrmPrintSelector : BaseForm
{
    private readonly IReportService _reportService;
    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    private readonly string _formName;
    private readonly string _title;
    private readonly ReportResult _reportResult;
    private readonly long _recordId;

    /// <summary>
    /// The list shows each template's Name; LoadTemplatesAsync sets the same DisplayMember again
    /// after every rebind.
    /// </summary>
    private readonly ListBox _lstTemplates = new ListBox { Dock = DockStyle.Fill, Name = "lstTemplates", DisplayMember = nameof(ReportTemplateInfo.Name) };
    private readonly FlowLayoutPanel _buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 44, FlowDirection = FlowDirection.RightToLeft };

    public FrmPrintSelector(IReportService reportService, IDbContextFactory<DBContext> dbContextFactory, string formName, string title,
        ReportResult reportResult, long recordId)
    {
        _reportService = reportService;
        _dbContextFactory = dbContextFactory;
        _formName = formName;
        _title = title;
        _reportResult = reportResult;
        _recordId = recordId;

        Text = "چاپ " + title;
        Name = nameof(FrmPrintSelector);
        ClientSize = new Size(520, 340);
        StartPosition = FormStartPosition.CenterParent;
        RightToLeft = RightToLeft.Yes;

        // Each button holds a Func<Task> that runs only on click; preview and print build the
        // report the same way and differ only in the action applied to it.
        AddButton("پیش نمایش", "btnPreview", () => ShowReportAsync(r => r.ShowPrepared()));
        AddButton("چاپ", "btnPrint", () => ShowReportAsync(r => r.Print()));
        AddButton("PDF", "btnPdf", ExportPdfAsync);
        AddButton("طراحی", "btnDesign", DesignAsync);
        AddButton("قالب جدید", "btnNew", NewTemplateAsync);
        AddButton("بستن", "btnClose", () => { Close(); return Task.CompletedTask; });

        // The list is added before the button panel, so the panel takes the bottom strip and the
        // filled list takes what remains.
        Controls.Add(_lstTemplates);
        Controls.Add(_buttons);
        // Templates load when the form loads, not in the constructor; the returned task is
        // discarded.
        Load += (s, e) => _ = this.RunSafe(LoadTemplatesAsync);
    }

    /// <summary>Templates of the form; the default one (else the first) is selected.</summary>
    public List<ReportTemplateInfo> Templates { get; private set; } = new List<ReportTemplateInfo>();

    /// <summary>
    /// Null when nothing is selected, for example when the form has no templates.
    /// </summary>
    public ReportTemplateInfo? SelectedTemplate => _lstTemplates.SelectedItem as ReportTemplateInfo;

    private void AddButton(string text, string name, Func<Task> action)
    {
        var button = new Button { Text = text, Name = name, Width = 78, Height = 32 };
        button.Click += (s, e) => _ = this.RunSafe(action);
        _buttons.Controls.Add(button);
    }

    public async Task LoadTemplatesAsync()
    {
        Templates = await _reportService.GetTemplatesAsync(_formName);
        // The form can be closed while the service call is awaited; its controls are not touched
        // after that.
        if (IsDisposed) return;
        // The binding is cleared before the new list is bound, and DisplayMember is applied again
        // afterwards so items keep showing their Name.
        _lstTemplates.DataSource = null;
        _lstTemplates.DataSource = Templates;
        _lstTemplates.DisplayMember = nameof(ReportTemplateInfo.Name);
        // With no template marked default the first one is chosen; an empty list leaves nothing
        // selected.
        var chosen = Templates.FirstOrDefault(t => t.IsDefault == true) ?? Templates.FirstOrDefault();
        if (chosen != null) _lstTemplates.SelectedItem = chosen;
    }

    /// <summary>The record's report with the chosen template, prepared; null (and a message) without a template.</summary>
    public async Task<Report?> BuildReportAsync()
    {
        // A null template id is passed on when nothing is selected; the service decides what
        // happens then.
        var report = await _reportService.PrepareReportAsync(_formName, _reportResult, SelectedTemplate?.Id);
        if (report == null)
        {
            CustomMessageBox.Show("قالب چاپی برای این فرم یافت نشد. ابتدا یک قالب بسازید.");
            return null;
        }
        // The report is prepared here, so preview, print and export all receive a prepared report.
        await report.PrepareAsync();
        return report;
    }

    private async Task ShowReportAsync(Action<Report> show)
    {
        // The report is disposed once the show action returns.
        using var report = await BuildReportAsync();
        if (report != null) show(report);
    }

    /// <summary>Writes the prepared report to a PDF file; returns the path (null when cancelled or no template).</summary>
    public async Task<string?> ExportPdfAsync(string? filePath)
    {
        using var report = await BuildReportAsync();
        if (report == null) return null;
        // When a path is given, no dialog is shown. Otherwise the suggested name is the title, a
        // dash and the record id, for example "Sale-42.pdf".
        if (string.IsNullOrEmpty(filePath))
        {
            using var dialog = new SaveFileDialog { Filter = "PDF|*.pdf", FileName = _title + "-" + _recordId + ".pdf" };
            if (dialog.ShowDialog(this) != DialogResult.OK) return null;
            filePath = dialog.FileName;
        }
        report.Export(new PDFSimpleExport(), filePath);
        return filePath;
    }

    /// <summary>
    /// This parameterless overload is the one the PDF button calls; it reports the saved path.
    /// </summary>
    private async Task ExportPdfAsync()
    {
        var path = await ExportPdfAsync(null);
        if (path != null) CustomMessageBox.Show("فایل PDF ذخیره شد:" + Environment.NewLine + path);
    }

    /// <summary>The report data as the tables the templates read (MainData, DetailsData, CompanyInfo).</summary>
    public DataSet BuildDataSet()
    {
        var dataSet = new DataSet("Report");
        // Missing parts of ReportResult become an empty object or list, so all three tables always
        // exist.
        dataSet.Tables.Add(_reportService.ConvertToDataTable(_reportResult?.Header ?? new object(), "MainData"));
        dataSet.Tables.Add(_reportService.ConvertToDataTable(_reportResult?.Details ?? new List<object>(), "DetailsData"));
        dataSet.Tables.Add(_reportService.ConvertToDataTable(_reportResult?.CompanyInfo ?? new object(), "CompanyInfo"));
        // The designer enables its two tables by their hidden names; they get the same data under those names.
        dataSet.Tables.Add(CopyAs(dataSet.Tables["MainData"], ela.jfo.bFF()));
        dataSet.Tables.Add(CopyAs(dataSet.Tables["DetailsData"], ela.jfo.bFf()));
        return dataSet;
    }

    /// <summary>
    /// A DataSet rejects two tables with the same name, so each copy is renamed before it is added.
    /// </summary>
    private static DataTable CopyAs(DataTable table, string name)
    {
        var copy = table.Copy();
        copy.TableName = name;
        return copy;
    }

    private async Task DesignAsync()
    {
        // Zero is passed as the template id when none is selected.
        using var designer = new FrmPrintTemplateDesigner(_formName, SelectedTemplate?.Id ?? 0, _title, BuildDataSet(), _recordId, _dbContextFactory);
        await FormDialogHelper.ShowDialogAsync(designer, this);
        // Reloading recomputes the default selection after any change made in the designer.
        await LoadTemplatesAsync();
    }

    private async Task NewTemplateAsync()
    {
        using var adder = new FrmPrintTemplateAdder(_dbContextFactory, false, 0, "", _formName);
        await FormDialogHelper.ShowDialogAsync(adder, this);
        // The list is reloaded so a template added in the dialog becomes selectable.
        await LoadTemplatesAsync();
    }
}
