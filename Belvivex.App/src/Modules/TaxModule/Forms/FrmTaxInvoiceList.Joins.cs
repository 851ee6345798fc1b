/*
 * Connects the tax invoice list form's designer controls and services to the routines the rest of
 * the form calls. Aliases expose the same grids, toolbar, binding list and services under several
 * names, and thin wrappers forward to a handful of real methods. PrepareFormAsync runs on load,
 * checks the view permission and attaches the toolbar handlers. LoadFilteredInvoicesAsync is the
 * single reload path and refills the shared _invoices list, while the selection drives a separate
 * detail load. Long jobs use ShowBusy and HideBusy, which keep _isBusy, the wait cursor and the
 * main window's marquee in step. Sends go through ITaxService one invoice at a time.
 */
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.TaxModule.Configs;
using Belvivex.App.Modules.TaxModule.Services;
using Belvivex.App.Modules.TaxModule.Utilities;
using Belvivex.App.Modules.TaxModule.ViewModels;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data.Models;
using Microsoft.Extensions.DependencyInjection;
using TaxCollectData.Library.Dto;

namespace Belvivex.App.Modules.TaxModule.Forms
{
    /// <summary>
    /// Joins the pieces of the tax invoice list: the designer's load steps and click handlers and the
    /// helpers the other pieces call under their own names, all on the list's services
    /// (ITaxInvoiceService, ITaxService).
    /// </summary>
    public partial class FrmTaxInvoiceList
    {
        private CancellationTokenSource? _busyCts;
        /// <summary>
        /// Set by ShowBusy and cleared by HideBusy. ConfirmBusy refuses every confirmation while it
        /// is true.
        /// </summary>
        private bool _isBusy;

        // The other pieces name the designer's controls and the constructor's services differently.
        private DataGridViewTotals _dgvInvoices => dgvInvoices;
        private DataGridViewTotals dgList => dgvInvoices;
        private DataGridViewTotals dgDetails => dgvItems;
        private Belvivex.App.Controls.BaseToolbar _filterPanel => toolbar;
        private SortableBindingList<TaxInvoiceListViewModel> _invoicesSource => _invoices;
        private ITaxService _taxApiService => _taxService;
        private ITaxService TaxApiService => _taxService;
        private ITaxInvoiceService TaxInvoiceService => _taxInvoiceService;
        private ITaxInvoiceService _tiService => _taxInvoiceService;
        private ITaxService _taxSendService => _taxService;
        private SortableBindingList<TaxInvoiceListViewModel> _viewModels => _invoices;
        private ToolStripLabel lblRecordCount => lblStatus;
        private ITaxInvoiceService TaxService => _taxInvoiceService;

        #region Designer load steps and handlers

        /// <summary>Builds the controls (designer) before the constructor uses them.</summary>
        private void InitializeControls() => InitializeComponent();

        /// <summary>First load: permission check, toolbar filters, button visibility.</summary>
        private Task PrepareFormAsync()
        {
            // When the check fails, no toolbar handler is attached, so the toolbar buttons do
            // nothing.
            if (!CheckViewPermission())
                return Task.CompletedTask;
            LoadFilterOptions();
            ApplyPermissions();
            btnToggleMaster.Text = UiStrings.ShowMasterText();
            // Handlers are added with +=, so this method must run only once per form; a second run
            // would make every toolbar action fire twice.
            toolbar.SearchClicked += (s, e) => OnSearchEnter();
            toolbar.CancelSearchClicked += (s, e) => ClearSearch();
            toolbar.FromDateClicked += (s, e) => PickFromDate();
            toolbar.ToDateClicked += (s, e) => PickToDate();
            toolbar.CmbSelectTypeIndexChanged += (s, e) => OnSendStatusFilterChanged();
            toolbar.CmbSelectType2IndexChanged += (s, e) => OnApprovalStatusFilterChanged();
            toolbar.ShowItemChanged += (s, e) => OnRevokedFilterChanged();
            toolbar.ShowItem2Changed += (s, e) => OnLatestVersionFilterChanged();
            toolbar.RefreshClicked += (s, e) => EventHandlerExtensions.RunSafe(LoadFilteredInvoicesAsync, UiStrings.RefreshContext());
            toolbar.QuickPrintClicked += (s, e) => EventHandlerExtensions.RunSafe(BtnPrintDirect_ClickAsync, UiStrings.RefreshContext());
            toolbar.PrintInTemplateClicked += (s, e) => EventHandlerExtensions.RunSafe(BtnPreview_ClickAsync, UiStrings.RefreshContext());
            toolbar.ToExcelClicked += (s, e) => ExportToExcel();
            toolbar.ToPDFClicked += (s, e) => ExportToPdf();
            // Approval status of sent invoices, asked by tax id (same permission as the status refresh).
            toolbar.BtnCustom1.Visible = Session.PermissionService.Check(UiStrings.PermissionSendToTax());
            toolbar.BtnCustom1Clicked += (s, e) => EventHandlerExtensions.RunSafe(SendSelectedInvoiceAsync, UiStrings.RefreshContext());
            return Task.CompletedTask;
        }

        /// <summary>Loads the invoices matching the toolbar's filter into the master grid.</summary>
        private async Task LoadFilteredInvoicesAsync()
        {
            // Cancelling the earlier source marks any load still in flight as stale. For example,
            // after two quick refreshes, the first result arrives with its token cancelled and is
            // dropped, so only the newest request fills the grid.
            _loadCts?.Cancel();
            _loadCts = new CancellationTokenSource();
            var token = _loadCts.Token;
            var rows = await _taxInvoiceService.GetFilteredInvoicesAsync(BuildFilter(), token);
            // IsDisposed covers a form closed during the await, when the grid must not be touched.
            if (token.IsCancellationRequested || IsDisposed)
                return;
            // The same SortableBindingList instance is cleared and refilled rather than replaced,
            // so every alias of _invoices still points at the rows shown.
            _invoices.Clear();
            foreach (var row in rows)
                _invoices.Add(row);
            dgvInvoices.DataSource = _invoices;
            lblStatus.Text = rows.Count.ToString();
        }

        // Filter changes, search and clear all reload the list.
        private Task ReloadOnSearchAsync() => LoadFilteredInvoicesAsync();
        private Task ReloadOnSearchClearedAsync() => LoadFilteredInvoicesAsync();
        private Task ReloadOnSendStatusFilterAsync() => LoadFilteredInvoicesAsync();
        private Task ReloadOnApprovalStatusFilterAsync() => LoadFilteredInvoicesAsync();
        private Task ReloadOnRevokedFilterAsync() => LoadFilteredInvoicesAsync();
        private Task ReloadOnLatestVersionFilterAsync() => LoadFilteredInvoicesAsync();
        private void OnFromDatePicked(string date) => EventHandlerExtensions.RunSafe(LoadFilteredInvoicesAsync, UiStrings.RefreshContext());
        private void OnToDatePicked(string date) => EventHandlerExtensions.RunSafe(LoadFilteredInvoicesAsync, UiStrings.RefreshContext());

        /// <summary>Shown after a refused permission check: the form closes.</summary>
        private void OnPermissionDeniedShown(object? sender, EventArgs args)
        {
            // The message joins the prefix, the form's Text and the suffix; the form closes as
            // soon as the box is dismissed.
            CustomMessageBox.Show(UiStrings.PermissionDeniedPrefix() + Text + UiStrings.PermissionDeniedSuffix(), UiStrings.WarningTitle(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            Close();
        }

        /// <summary>Selection changed: the lines of the selected invoice go to the detail grid.</summary>
        private void ShowSelectedInvoiceLines()
        {
            // Uses the same stale-result pattern as the list load, but the token is only checked
            // after the lines arrive. Selecting A and then B therefore discards A's lines if they
            // come back late.
            _selectionCts?.Cancel();
            _selectionCts = new CancellationTokenSource();
            var token = _selectionCts.Token;
            // With no current row, or a row not bound to a TaxInvoiceListViewModel, the detail
            // grid is emptied.
            if (dgvInvoices.CurrentRow?.DataBoundItem is not TaxInvoiceListViewModel selected)
            {
                dgvItems.DataSource = null;
                return;
            }
            EventHandlerExtensions.RunSafe(async () =>
            {
                var lines = await _taxInvoiceService.GetInvoiceDetailsAsync(selected.Id);
                if (!token.IsCancellationRequested && !IsDisposed)
                    dgvItems.DataSource = lines;
            }, UiStrings.LoadDataContext());
        }

        /// <summary>Service information: the memory id's record at the tax system.</summary>
        private async Task ShowServicesInfoAsync()
        {
            // The settings are read on each click, and a null MemoryId is passed on as an empty
            // string.
            var settings = await Program.ServiceProvider.GetRequiredService<ITaxSettingsProvider>().GetSettingsAsync();
            using var form = global::Belvivex.App.Utilities.FormFactory.CreateFrmInquiryMemoryIdInfoForm(settings.MemoryId ?? string.Empty);
            await form.ShowDialogAsync(this);
        }

        /// <summary>New tax invoices: taken over from saved sale invoices.</summary>
        private Task OpenNewInvoicesAsync() => ShowInboxInvoicesAsync();

        // Toolbar buttons (designer wiring).
        private void btnToggleMaster_Click(object? sender, EventArgs args) => OnToggleMasterClick(sender, args);
        private void btnNewInvoice_Click(object? sender, EventArgs args) => OnNewInvoiceClick(sender, args);
        private void btnEditDraft_Click(object? sender, EventArgs args) => EventHandlerExtensions.RunSafe(EditDraftAsync, UiStrings.RefreshContext());
        private void btnSendToTax_Click(object? sender, EventArgs args) => EventHandlerExtensions.RunSafe(SendToTaxSystemAsync, UiStrings.RefreshContext());
        private void btnRefreshTaxStatus_Click(object? sender, EventArgs args) => EventHandlerExtensions.RunSafe(RefreshTaxStatusAsync, UiStrings.RefreshContext());
        private void btnServiceInfo_Click(object? sender, EventArgs args) => OnServicesInfoClick(sender, args);
        private void btnApproveDirectCopy_Click(object? sender, EventArgs args) => EventHandlerExtensions.RunSafe(BtnReturn_ClickAsync, UiStrings.RefreshContext());
        private void btnRowOperations_Click(object? sender, EventArgs args) => EventHandlerExtensions.RunSafe(RowOperationsAsync, UiStrings.RefreshContext());
        private void btnApproveUseNew_Click(object? sender, EventArgs args) => EventHandlerExtensions.RunSafe(EconomicCodeInquiryAsync, UiStrings.RefreshContext());
        private void btnRevokeWithNew_Click(object? sender, EventArgs args) => EventHandlerExtensions.RunSafe(CorrectInvoiceAsync, UiStrings.RefreshContext());
        private void btnRevokeByTaxId_Click(object? sender, EventArgs args) => EventHandlerExtensions.RunSafe(CancelByTaxIdAsync, UiStrings.RefreshContext());

        // The designer's own helper handlers (btnAdd_Click ...) call these.
        private Task ReloadListAsync(bool archives = false) => LoadFilteredInvoicesAsync();
        /// <summary>
        /// NewInvoice and EditDraft pass this form as the sender with empty arguments, so the
        /// handlers cannot tell them from real clicks.
        /// </summary>
        private void NewInvoice() => OnNewInvoiceClick(this, EventArgs.Empty);
        private void EditDraft() => btnEditDraft_Click(this, EventArgs.Empty);
        private void DeleteSelectedInvoices() => EventHandlerExtensions.RunSafe(DeleteSelectedInvoicesAsync, UiStrings.RefreshContext());
        private void RefreshList() => EventHandlerExtensions.RunSafe(LoadFilteredInvoicesAsync, UiStrings.RefreshContext());
        private void ReloadForPrint() => EventHandlerExtensions.RunSafe(LoadFilteredInvoicesAsync, UiStrings.RefreshContext());
        private void CloseForm() => Close();
        private void ResetSearch() => ClearSearch();
        private void RunSearch() => OnSearchEnter();
        private Task SendCurrentInvoiceAsync() => BtnSend_ClickAsync();
        private Task SendSelectedAsync() => SendSelectedInvoiceAsync();
        private Task InquirySelectedAsync() => InquirySelectedInvoicesAsync();

        #endregion

        #region Jobs of the toolbar

        /// <summary>
        /// Uses the current (focused) row, while GetSelectedInvoiceRows uses the highlighted rows;
        /// with several rows highlighted the two can differ.
        /// </summary>
        private TaxInvoiceListViewModel? GetSelectedInvoiceRow() => dgvInvoices.CurrentRow?.DataBoundItem as TaxInvoiceListViewModel;

        /// <summary>
        /// Rows not bound to a TaxInvoiceListViewModel are dropped, so the result never holds null.
        /// </summary>
        private List<TaxInvoiceListViewModel> GetSelectedInvoiceRows() =>
            dgvInvoices.SelectedRows.Cast<DataGridViewRow>()
                .Select(r => r.DataBoundItem as TaxInvoiceListViewModel)
                .Where(r => r != null)
                .Select(r => r!)
                .ToList();

        private TaxInvoiceListViewModel? GetSelectedItem() => GetSelectedInvoiceRow();
        private TaxInvoiceFilterDto GetCurrentFilter() => BuildFilter();
        private static string GetApprovalStatusLabel(string status) => ApprovalStatusHelper.ToPersian(status);
        /// <summary>
        /// resetInProgress is ignored and cancellable is always passed as true; ShowLoading ignores
        /// modal in the same way.
        /// </summary>
        private CancellationToken CreateAndLinkCancellationToken(string text, bool resetInProgress) => ShowBusy(text, true);
        private void ResetBtnState() => HideBusy();
        private Task RefreshListAsync(bool keepSelection) => LoadFilteredInvoicesAsync();

        private TaxInvoiceListViewModel? GetSelectedInvoice() => GetSelectedInvoiceRow();

        // The list's exports (FrmTaxInvoiceList.MenuActions's, on this list's grid and permission names).
        private void ExportToExcel()
        {
            // Returns before any export when HasPermission reports false.
            if (!HasPermission(UiStrings.PermissionExportExcel(), "خروجی Excel"))
                return;
            try
            {
                // Slashes in the date are replaced because "/" cannot appear in a file name.
                string fileName = DateTimeHelper.GetCurrentPersianDate().Replace("/", "-").Trim() + "_TaxInvoices";
                // The same name is used twice: with ".xlsx" as the file name, and bare as the
                // third argument.
                Belvivex.App.Utilities.DataGridViewExport.ExcelExportHelper.ExportToExcel(dgvInvoices, fileName + ".xlsx", fileName);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show("خطا در خروجی Excel:\r\n" + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ExportToPdf()
        {
            if (!HasPermission(UiStrings.PermissionExportPdf(), "خروجی PDF"))
                return;
            try
            {
                Belvivex.App.Utilities.DataGridViewExport.QuestPdfExportHelper.ExportToPdf(dgvInvoices, "لیست فاکتورهای مالیاتی", true);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show("خطا در خروجی PDF:\r\n" + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static string GetApprovalStatusDescription(string status) => ApprovalStatusHelper.ToPersian(status);
        private bool HasAccess(string permission, string actionName) => HasPermission(permission, actionName);
        private CancellationToken ShowLoading(string text, bool modal = false) => ShowBusy(text, true);
        private void HideLoading() => HideBusy();

        /// <summary>Sends one invoice (packet built, signed and sent by ITaxService) and reloads the list.</summary>
        private async Task SendInvoiceAsync(TaxInvoiceListViewModel? selected)
        {
            // Returns silently when nothing is selected; IsTaxModuleReady shows its own warning
            // before returning false.
            if (selected == null || !IsTaxModuleReady())
                return;
            var invoice = await _taxInvoiceService.GetInvoiceByIdAsync(selected.Id);
            if (invoice == null)
                return;
            var result = await _taxService.SendInvoiceAsync(invoice);
            // The result's Success flag only chooses the icon, and the list reloads in either
            // case.
            CustomMessageBox.Show(result.Message, btnSendToTax.Text, MessageBoxButtons.OK, result.Success ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
            await LoadFilteredInvoicesAsync();
        }

        /// <summary>Sends the selected invoices one after the other; the answers are shown together.</summary>
        private async Task SendSelectedInvoicesAsync()
        {
            if (!IsTaxModuleReady())
                return;
            var messages = new List<string>();
            // Invoices are sent one at a time. An invoice that no longer loads is skipped with no
            // line, and a thrown exception becomes that invoice's line, so one failure does not
            // stop the rest. For example, three selected with the second throwing gives three
            // lines, the middle one holding the exception text.
            foreach (var id in GetSelectedInvoiceIds())
            {
                var invoice = await _taxInvoiceService.GetInvoiceByIdAsync(id);
                if (invoice == null)
                    continue;
                try
                {
                    var result = await _taxService.SendInvoiceAsync(invoice);
                    messages.Add($"{invoice.InvoiceNumber}: {result.Message}");
                }
                catch (Exception ex)
                {
                    AppLogger.LogError(ex);
                    messages.Add($"{invoice.InvoiceNumber}: {ex.Message}");
                }
            }
            CustomMessageBox.Show(string.Join(Environment.NewLine, messages), btnSendToTax.Text);
            await LoadFilteredInvoicesAsync();
        }

        private List<long> GetSelectedInvoiceIds() => GetSelectedInvoiceRows().Select(r => r.Id).ToList();

        /// <summary>Prepare (edit) the selected invoice before it is sent.</summary>
        private async Task EditDraftAsync()
        {
            if (!HasPermission(UiStrings.PermissionEdit(), btnEditDraft.Text))
                return;
            var selected = GetSelectedInvoiceRow();
            if (selected == null)
                return;
            var invoice = await _taxInvoiceService.GetInvoiceByIdAsync(selected.Id);
            if (invoice == null)
                return;
            // A new form is resolved from the service provider on each edit, and the list reloads
            // after the dialog returns whether or not anything was saved.
            var form = Program.ServiceProvider.GetRequiredService<FrmTaxInvoicePrepration>();
            form.SetInvoice(invoice);
            await form.ShowDialogAsync(this);
            await LoadFilteredInvoicesAsync();
        }

        /// <summary>Asks the tax system for the status of sent invoices (by reference number).</summary>
        private Task RefreshTaxStatusAsync() => InquirySelectedInvoicesAsync();

        /// <summary>Row operations: the send status of the selected invoice is changed by hand.</summary>
        private async Task RowOperationsAsync()
        {
            var selected = GetSelectedInvoiceRow();
            if (selected != null)
                await ChangeSendStatusAsync(selected);
        }

        /// <summary>Cancellation of the selected sent invoice (a copy with ins 3 naming its tax id).</summary>
        private async Task CancelByTaxIdAsync()
        {
            if (!HasPermission(UiStrings.PermissionRevoke(), btnRevokeByTaxId.Text))
                return;
            var selected = GetSelectedInvoiceRow();
            if (selected == null)
                return;
            if (!ConfirmAction(btnRevokeByTaxId.Text + " " + selected.InvoiceNumber + "?", btnRevokeByTaxId.Text))
                return;
            // Like the correction and return forms, the new version is sent at once.
            var newId = await _taxInvoiceService.CreateCancellationRecordAsync(selected.Id);
            var cancellation = newId.HasValue ? await _taxInvoiceService.GetInvoiceByIdAsync(newId.Value) : null;
            if (cancellation == null)
                CustomMessageBox.Show("-", btnRevokeByTaxId.Text);
            else
                CustomMessageBox.Show((await _taxService.SendInvoiceAsync(cancellation)).Message, btnRevokeByTaxId.Text);
            await LoadFilteredInvoicesAsync();
        }

        /// <summary>Person inquiry by the buyer's economic code of the selected invoice.</summary>
        private async Task EconomicCodeInquiryAsync()
        {
            var selected = GetSelectedInvoiceRow();
            // With no current row, the form opens with an empty economic code.
            using var form = global::Belvivex.App.Utilities.FormFactory.CreateInquiryPersonByEcoCodeForm(selected?.tinb ?? string.Empty);
            await form.ShowDialogAsync(this);
        }

        #endregion

        #region Helpers the other pieces call

        /// <summary>
        /// Only Yes counts; No, or closing the box, returns false.
        /// </summary>
        private bool ConfirmAction(string message, string title) =>
            CustomMessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;

        /// <summary>Refuses while another operation runs; otherwise asks for confirmation.</summary>
        private bool ConfirmBusy(string message, string title) => !_isBusy && ConfirmAction(message, title);

        /// <summary>
        /// Each call disposes the previous source and makes a new one, so only the newest token
        /// comes from _busyCts; cancellable is not used.
        /// </summary>
        private CancellationToken ShowBusy(string text, bool cancellable)
        {
            _isBusy = true;
            _busyCts?.Dispose();
            _busyCts = new CancellationTokenSource();
            UseWaitCursor = true;
            FrmMain.ShowMarqueeProgress(true, text);
            return _busyCts.Token;
        }

        /// <summary>
        /// Leaves _busyCts as it is; the next ShowBusy disposes and replaces it.
        /// </summary>
        private void HideBusy()
        {
            _isBusy = false;
            UseWaitCursor = false;
            FrmMain.ShowMarqueeProgress(false);
        }

        private CancellationToken StartLoading(string text, bool cancellable) => ShowBusy(text, cancellable);
        private void StopLoading() => HideBusy();

        /// <summary>
        /// Loading uses the load text and no cancel flag.
        /// </summary>
        private void SetLoadingState(bool loading)
        {
            if (loading) ShowBusy(UiStrings.LoadDataContext(), false);
            else HideBusy();
        }

        /// <summary>
        /// The token from ShowBusy is not passed to the action. Errors are logged and shown instead
        /// of thrown, and HideBusy runs in finally so the busy state always clears.
        /// </summary>
        private async Task WithLoadingAsync(Func<Task> action, string text, bool allowCancel = false)
        {
            ShowBusy(text, allowCancel);
            try
            {
                await action();
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show(ex.Message, UiStrings.ErrorTitle(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                HideBusy();
            }
        }

        /// <summary>
        /// page is ignored and the whole filtered list reloads; ReloadListAsync ignores archives in
        /// the same way.
        /// </summary>
        private Task LoadInvoicesPageAsync(int page) => LoadFilteredInvoicesAsync();
        private Task LoadTaxDataAsync() => LoadFilteredInvoicesAsync();
        private void OnTaxDataLoaded() => lblStatus.Text = _invoices.Count.ToString();
        private void FormatGrid() => ConfigureGrids();

        /// <summary>True when the taxpayer settings are complete; otherwise says so.</summary>
        private bool IsTaxModuleReady()
        {
            // Checked before any invoice is loaded, so an unconfigured module stops every send at
            // this point.
            if (_taxService.IsConfigured())
                return true;
            CustomMessageBox.Show(UiStrings.TaxNotConfigured(), UiStrings.WarningTitle(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        /// <summary>
        /// Worked example: total 5, updated {A: 2, B: 1}, unchanged 2 and missing 0 give the lines
        /// "5", "A: 2", "B: 1" and "= 2". A "? n" line is added only when missing is above zero,
        /// and the updated keys follow the dictionary's enumeration order.
        /// </summary>
        private static string BuildResultMessage(int total, Dictionary<string, int> updated, int unchanged, int missing)
        {
            var lines = new List<string> { $"{total}" };
            lines.AddRange(updated.Select(kv => $"{kv.Key}: {kv.Value}"));
            lines.Add($"= {unchanged}");
            if (missing > 0)
                lines.Add($"? {missing}");
            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>
        /// Produces one line per response with the tax id, status, and register date and time, for
        /// a layout like "T | S | D H".
        /// </summary>
        private static string BuildResultDetails(int total, Dictionary<string, int> updated, int unchanged, int missing,
            List<InvoiceStatusInquiryResponseDto> responses) =>
            string.Join(Environment.NewLine, responses.Select(r => $"{r.TaxId} | {r.InvoiceStatus} | {r.RegisterDate} {r.RegisterTime}"));

        #endregion
    }
}
