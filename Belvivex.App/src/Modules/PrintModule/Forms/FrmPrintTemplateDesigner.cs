/*
 * Hosts a report designer for editing one print template against a DataSet. On Load, the designer
 * control is docked into the panel and the DataSet is registered with a new report. The stored
 * template bytes are then read by id and loaded, or a one-page starter layout is built, before the
 * report is handed to the designer. Saving turns the designer's report into bytes, then updates
 * the template row or inserts a new one and keeps its id. Each database access opens and disposes
 * its own context from the factory.
 */
namespace Belvivex.App.Modules.PrintModule.Forms
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using ela;
    using FastReport;
    using FastReport.Data;
    using FastReport.Design.StandardDesigner;
    using FastReport.Utils;
    using Units = FastReport.Utils.Units;
    using static Belvivex.App.Dtos.Session;
    using Belvivex.App.Forms.Common;
    using Belvivex.App.Utilities.Helpers;
    using Belvivex.App.Utilities.Logger;
    using Belvivex.Core.Data;
    using Belvivex.Core.Data.Models;
    using Microsoft.EntityFrameworkCore;

    public partial class FrmPrintTemplateDesigner : BaseForm
    {
        private readonly string _formName;
        private readonly string _reportTitle;
        private readonly DataSet _reportData;
        /// <summary>
        /// Not readonly because the first insert replaces it with the generated id, so a later save
        /// in the same session updates that row instead of adding another.
        /// </summary>
        private long _templateId;
        private readonly long _recordId;
        private readonly IDbContextFactory<DBContext> _dbContextFactory;

        public FrmPrintTemplateDesigner(string formName, long templateId, string reportTitle, DataSet reportData, long recordId, 
            IDbContextFactory<DBContext> dbContextFactory)
        {
            InitializeComponent();

            this._formName = formName;
            this._templateId = templateId;
            this._reportTitle = reportTitle;
            this._reportData = reportData;
            this._recordId = recordId;
            this._dbContextFactory = dbContextFactory;

            this.CanCancel = false;

            // Must follow InitializeComponent, since it sets the caption and button visibility on
            // controls created there.
            LoadFormInformations();
        }

        private void LoadFormInformations()
        {
            this.Text = jfo.aaT() + _reportTitle;

            CheckPermissions();
        }
        private void CheckPermissions()
        {
            // Save and design hang on the same permission check; design also saves before closing,
            // so both must be hidden together.
            _btnSave.Visible = PermissionService.Check(jfo.aAf());
            _btnDesign.Visible = PermissionService.Check(jfo.aAf());
        }
        /// <summary>
        /// Returns null when no row matches or the row has no data. When the
        /// query throws, the error is logged and raised again.
        /// </summary>
        private async Task<byte[]> GetTemplateData(long templateId)
        {
            try
            {
                await using var context = await _dbContextFactory.CreateDbContextAsync();
                // Only the Data column is projected, so the row's other fields are not read.
                var template = await context.PrintTemplates
                    .Where(r => r.Id == templateId)
                    .Select(r => r.Data)
                    .FirstOrDefaultAsync();
                return template;
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                throw;
            }
        }

        private void OnShown(object sender, EventArgs e)
        {
            // LoadReportAsync goes to RunSafe as a delegate with a label; OnPreviewHtmlClick
            // reuses this handler to rebuild the report.
            EventHandlerExtensions.RunSafe(() => LoadReportAsync(), jfo.aat());
        }

        private async Task LoadReportAsync()
        {
            // Done before the data check so the designer is in the panel even when loading stops
            // early.
            _designerControl.Dock = DockStyle.Fill;
            _panel.Controls.Add(_designerControl);
            // With no tables there is nothing to bind, so no report is assigned and the designer
            // stays empty.
            if (_reportData == null || _reportData.Tables.Count == 0)
            {
                CustomMessageBox.Show(jfo.bFT());
                return;
            }

            Report report = new Report();
            // The whole DataSet is registered under one name; the next two lines enable two of its
            // tables by name so the designer lists them.
            report.RegisterData(_reportData, jfo.aAa());
            report.GetDataSource(jfo.bFF()).Enabled = true;
            report.GetDataSource(jfo.bFf()).Enabled = true;

            // An id of zero or less means no stored template, so the report keeps no pages and
            // gets the starter page below.
            if (_templateId > 0)
            {
                var templateData = await GetTemplateData(_templateId);
                if (templateData is not null && templateData.Length > 0)
                {
                    using MemoryStream ms = new MemoryStream(templateData);
                    report.Load(ms);
                }
            }

            // No pages means there is no stored template or its bytes were empty.
            // A starter page is built so the designer has something to edit.
            if (report.Pages.Count == 0)
            {
                ReportPage page = new ReportPage();
                page.Name = jfo.bFt();
                // Sizes are in millimetres, so this is A4 portrait.
                page.PaperWidth = 210;
                page.PaperHeight = 297;
                report.Pages.Add(page);

                DataBand dataBand = new DataBand();
                dataBand.CreateUniqueName();
                // Units.Centimeters scales report units, so the band is 1 cm tall and the text
                // below is 10 cm by 1 cm.
                dataBand.Height = Units.Centimeters * 1f;
                page.Bands.Add(dataBand);

                // Uses the first column of the first named table, or of the second when the first
                // has none; if the first has columns Id and Name, the text binds to Id.
                string firstColumnName = _reportData.Tables[jfo.bFF()].Columns.Count > 0
                    ? _reportData.Tables[jfo.bFF()].Columns[0].ColumnName
                    : _reportData.Tables[jfo.bFf()].Columns[0].ColumnName;

                TextObject text = new TextObject();
                text.CreateUniqueName();
                text.Bounds = new RectangleF(0, 0, Units.Centimeters * 10, Units.Centimeters * 1f);
                text.Text = jfo.bFU() + firstColumnName + jfo.gw();
                dataBand.Objects.Add(text);

                CustomMessageBox.Show(jfo.bFu());
            }
            // The database read is awaited, so the form may have closed meanwhile; the designer is
            // then left alone.
            if (IsDisposed)
            {
                return;
            }
            _designerControl.Report = report;
        }

        private void OnSaveTemplateClick(object sender, EventArgs e)
        {
            SaveTemplate();
        }

        private void OnPreviewDesignerClick(object sender, EventArgs e)
        {
            // Saves and then closes the form.
            SaveTemplate();
            if (!IsDisposed)
            {
                Close();
            }
        }

        private void OnExitClick(object sender, EventArgs e)
        {
            if (!IsDisposed)
            {
                Close();
            }
        }

        private void OnPreviewHtmlClick(object sender, EventArgs e)
        {
            // Runs the whole load again, building a fresh report and replacing the designer's
            // current one.
            OnShown(sender, e);
        }

        private void SaveTemplate()
        {
            EventHandlerExtensions.RunSafe(() => SaveTemplateAsync(), jfo.aaU());
        }

        private async Task SaveTemplateAsync()
        {
            if (_designerControl?.Report == null)
            {
                CustomMessageBox.Show(jfo.bFV());
                return;
            }

            using var ms = new MemoryStream();
            // Writes the designer's report to memory; ToArray gives the bytes stored in Data.
            _designerControl.Report.Save(ms);
            byte[] templateBytes = ms.ToArray();

            await using var context = _dbContextFactory.CreateDbContext();
            if (_templateId > 0)
            {
                var template = await context.PrintTemplates
                    .FirstOrDefaultAsync(r => r.Id == _templateId);

                // The row may have been deleted since the form opened; nothing is inserted in that
                // case.
                if (template is null)
                {
                    CustomMessageBox.Show(jfo.bFv());
                    return;
                }

                template.Data = templateBytes;
                // The owning form name is overwritten on every update.
                template.RelatedFormName = _formName;

                await context.SaveChangesAsync();
                if (IsDisposed)
                {
                    return;
                }
                CustomMessageBox.Show(jfo.bFW());
            }
            else
            {
                var templateNew = new PrintTemplates
                {
                    RelatedFormName = _formName,
                    Name = _formName + jfo.bFw(),
                    Description = jfo.bFX() + _reportTitle,
                    Data = templateBytes,
                    IsDefault = false,
                };

                context.PrintTemplates.Add(templateNew);
                await context.SaveChangesAsync();
                // The Id is filled in after SaveChangesAsync, so later saves take the update
                // branch.
                _templateId = templateNew.Id;
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(jfo.bFx());
                }
            }
        }
    }
}
