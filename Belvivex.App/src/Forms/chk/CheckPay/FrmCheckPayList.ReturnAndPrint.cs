/*
 * Runs the check-pay list's toolbar actions against the row selected in GdCheckPayList. It wires
 * the live-search control's events, clears the search text and reloads the list, and takes back a
 * check through _checkPayManager after status, description and confirmation checks. It also opens
 * a FastReport report or a print selector for the same row via _printService. Each action checks
 * IsDisposed before touching the UI, since the form may close during an await.
 */
using System.Windows.Forms;
using FastReport;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Forms;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.ViewModels.Chk;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;
using CheckPayStatusEnum = Belvivex.Core.Constants.AppEnums.CheckPayStatusEnum;

namespace Belvivex.App.Forms.chk.CheckPay;

public partial class FrmCheckPayList : BaseForm
{
    /// <summary>
    /// Each call adds every handler again, so a second call would make each event run its handler
    /// twice. Buttons are hidden only after all handlers are attached.
    /// </summary>
    private async Task InitLiveSearchEvents()
    {
        UCLiveSearch.CmbSelectTypeIndexChanged += OnCmbSelectTypeChanged;
        UCLiveSearch.AddClicked += OnAddClicked;
        UCLiveSearch.DeleteClicked += OnDeleteClicked;
        UCLiveSearch.ViewClicked += OnViewClicked;
        UCLiveSearch.EditClicked += OnEditClicked;
        UCLiveSearch.RefreshClicked += OnRefreshClicked;
        UCLiveSearch.ProfileViewClicked += OnProfileViewClicked;
        UCLiveSearch.PersonWorkSheetClicked += OnPersonWorkSheetClicked;
        UCLiveSearch.QuickPrintClicked += OnQuickPrintClicked;
        UCLiveSearch.PrintInTemplateClicked += OnPrintInTemplateClicked;
        UCLiveSearch.ToPDFClicked += OnToPdfClicked;
        UCLiveSearch.ToExcelClicked += OnToExcelClicked;
        UCLiveSearch.ToChartClicked += OnToChartClicked;
        UCLiveSearch.LiveSearchChanged += OnLiveSearchChanged;
        UCLiveSearch.CancelSearchClicked += OnCancelSearchClicked;
        UCLiveSearch.ExitClicked += OnExitClicked;
        await UCLiveSearch.AutoHideUnusedButtonsAsync();
    }

    private async Task CallDeleteCobranding()
    {
        // The flag is raised only while the search text is cleared. The finally block lowers it
        // even if the assignment throws, so it cannot stay set.
        _isCanceling = true;
        try
        {
            UCLiveSearch.TxtLiveSearch.Text = string.Empty;
        }
        finally
        {
            _isCanceling = false;
        }

        if (IsDisposed) return;
        // An empty search string reloads the list without a filter.
        await LoadListAsync(string.Empty, null);
    }

    /// <summary>
    /// Does nothing unless the current row is bound to a CheckPayListItemViewModel with a positive
    /// Id.
    /// </summary>
    private async Task CallReturnCheck()
    {
        var row = GdCheckPayList.CurrentRow;
        if (row?.DataBoundItem is not CheckPayListItemViewModel vm)
            return;
        var id = vm.Id;
        if (id <= 0)
            return;
        // The context is passed on to ReturnCheckAsync, so the check it changes is the instance
        // tracked and loaded here.
        await using var db = await ContextFactory.CreateDbContextAsync();
        // The includes load the page, book and bank account together, so the serial number shown
        // in the prompts is already in memory.
        var checkPay = await db.CheckPays
            .Include(s => s.CheckPayDetails)
            .Include(s => s.CheckPage)
            .ThenInclude(s => s.CheckBook)
            .ThenInclude(s => s.BankAccount)
            .FirstOrDefaultAsync(s => s.Id == id);
        
            if (checkPay == null)
            {
                CustomMessageBox.Show("Seçili çek bulunamadı!", "HATA", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;    
            }
            // Only checks whose status is Portfoyde pass; any other status is shown by its enum
            // name and the action stops.
            if ((CheckPayStatusEnum)checkPay.CheckPayStatusTypeId != CheckPayStatusEnum.Portfoyde)
            {
                string certName = AppEnumHelper.GetName((CheckPayStatusEnum)checkPay.CheckPayStatusTypeId);
                CustomMessageBox.Show("Sadece portföydeki çek geri alınabilir.\n\nSeçili çek statüsü: " + certName, "UYARI", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // N2 gives two decimals with group separators from the current culture, e.g. 1234.5
            // becomes 1,234.50 under an English culture.
            string amount = checkPay.Amount.ToString("N2");
            string? description = PromptText("Geri alma açıklamasını giriniz:",
                $"Çek Seri No: {checkPay.CheckPage.PageSerialNo}", this);
            // A cancelled prompt (null) and a blank or whitespace-only entry are both rejected.
            if (string.IsNullOrWhiteSpace(description))
            {
                CustomMessageBox.Show("Açıklama girilmeden çek geri alınamaz.", "UYARI", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var result = CustomMessageBox.Show("Çek geri çıkarılsın mı?" +
                                               $"\n\nSeri No: {checkPay.CheckPage?.PageSerialNo}" +
                                               $"\nÇek Tutarı: {amount} {AppSettingsHolder.GetCurrencyName()}" +
                                               $"\nAçıklama: {description}", "ÇEK İadesi",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result != DialogResult.Yes) return;

            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            // The finally block puts the default cursor back even when ReturnCheckAsync throws.
            try
            {
                var returned = await _checkPayManager.ReturnCheckAsync(db, checkPay, description, DateTime.Now);

                // The list is reloaded only when the manager reports success and the form is still
                // open.
                if (returned && !IsDisposed)
                {
                    CustomMessageBox.Show("Seçili Çek portföyden geri başarı ile alındı.", "Bilgi!",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);

                    await LoadListAsync(null, null);
                }
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
    }

    private async Task CallReportEditor()
    {
        if (IsDisposed) return;
        
        var row = GdCheckPayList.CurrentRow;
        if (row?.DataBoundItem is not CheckPayListItemViewModel vm) return;

        // The form's Name is used as the report key, together with the selected row's Id.
        Report? report = await _printService.GetReportAsync(Name, vm.Id, null, null, null);

        if (report == null)
        {
            if (!IsDisposed)
                CustomMessageBox.Show(AppLang.ThereIsNoReportData);
            return;
        }

        await report.ShowAsync();
    }

    private async Task CallQuickPrint()
    {
        if (IsDisposed) return;
        
        var row = GdCheckPayList.CurrentRow;
        if (row?.DataBoundItem is not CheckPayListItemViewModel vm) return;

        ReportResult? result = await _printService.GetReportDataAsync(Name, vm.Id, null, null);

        if (result == null)
        {
            if (!IsDisposed)
                CustomMessageBox.Show(AppLang.ThereIsNoReportData);
            return;
        }

        // Checked again because the form may have closed while the report data was loading.
        if (IsDisposed) return;
        
        // The using declaration disposes the selector once its dialog has closed.
        using var f = new FrmPrintSelector(_printService, this.ContextFactory, Name, AppLang.PrintForm, result, vm.Id);
        await f.ShowDialogAsync(this);
    }
}
