/*
 * Shows check pay records in a totals grid and hosts the actions around it. Button visibility
 * comes from session permission checks, and the status combo lists an Id 0 entry followed by every
 * CheckPayStatusEnum value, with Id 1 preselected. The selected row's view model supplies the
 * person ids used to open profile and worksheet tabs, while export actions read the grid directly.
 * Async work is run through EventHandlerExtensions.RunSafe, and on closing both cancellation token
 * sources are cancelled, disposed and cleared.
 */
using System.Linq;
using FastReport;
using FastReport.Export.Pdf;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.ViewModels.Chk;
using Belvivex.Core.Constants;
using Microsoft.EntityFrameworkCore;
using QuestPDF.Infrastructure;
using Belvivex.App.Services.acc;
using Belvivex.App.Services.chk;
using Belvivex.App.Services.ops;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
namespace Belvivex.App.Forms.chk.CheckPay
{
    public partial class FrmCheckPayList : BaseForm
    {
        /// <summary>
        /// Services and the context factory are set once in the constructor and never reassigned,
        /// so every method in the form shares the same instances.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly ICheckPayService _checkPayService;
        private readonly IReportService _reportService;
        private readonly IAccountingDocumentService _accountingService;
        private readonly ICustomFieldsService _customFieldsService;
        /// <summary>
        /// Cancelled, disposed and set to null in OnFormClosing, so any code using it after close
        /// must tolerate null.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Kept separate from _cancellationTokenSource so a search can be cancelled without
        /// touching other operations; it is cleared the same way on closing.
        /// </summary>
        private CancellationTokenSource _searchCancellationTokenSource;
        private bool _skipNextSelectionChange;
        private System.ComponentModel.IContainer _components;
        private DataGridViewTotals _dataGridView;
        private BaseToolbar? _toolbar;
        private Panel? _panelSearchDate;
        private Label? _lblDateFrom;
        private MaskedTextBox? _txtDateFrom;
        private Label? _lblDateTo;
        private MaskedTextBox? _txtDateTo;
        private Label? _lblStatusHint;
        private Button _btnSearch;
        private Button? _btnAddPay;
        private Button? _btnAddReceive;
        private ToolTip _toolTip;
        private Button _btnStop;
        private Button? _btnDelete;
        private Button? _btnChangeStatus;

        public FrmCheckPayList(IDbContextFactory<DBContext> dbContextFactory, ICheckPayService checkPayService, IReportService reportService, IAccountingDocumentService accountingService, ICustomFieldsService customFieldsService)
        {
            // InitializeComponent runs before the injected services are stored, so
            // designer-created controls exist before any later setup touches them.
            InitializeComponent();
            
            _dbContextFactory = dbContextFactory;
            _checkPayService = checkPayService;
            _reportService = reportService;
            _accountingService = accountingService;
            _customFieldsService = customFieldsService;
            
            // Run async initialization with hidden loading
            this.RunWithHiddenLoading(InitializeAsync, ela.jfo.vd());
            
            // Branch and status loading is attached to Load and not run in the constructor, so
            // those controls are filled only once the form is about to show.
            Load += FrmCheckPayList_Load;
        }

        private void FrmCheckPayList_Load(object sender, EventArgs e)
        {
            try
            {
                // Both loaders are started through RunSafe one after the other; the surrounding
                // catch logs the error and shows a message only while the form is not disposed.
                EventHandlerExtensions.RunSafe(LoadBranchDataAsync, ela.jfo.aim());
                EventHandlerExtensions.RunSafe(LoadCheckStatusTypesAsync, ela.jfo.Xl());
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                {
                    CustomMessageBox.Show("خطا در بارگذاری: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Load form permissions
        /// </summary>
        private void LoadFormPermissions()
        {
            // Load permissions for buttons
            _toolbar!.BtnAdd.Visible = Dtos.Session.PermissionService.Check(ela.jfo.Nf());
            // Each toolbar button is shown only when PermissionService.Check passes for its key; a
            // hidden button cannot be clicked, so its handler is reached only by permitted users.
            _toolbar.BtnDelete.Visible = Dtos.Session.PermissionService.Check(ela.jfo.Bme());
            _toolbar.BtnView.Visible = Dtos.Session.PermissionService.Check(ela.jfo.Ne());
            _toolbar.BtnEdit.Visible = Dtos.Session.PermissionService.Check(ela.jfo.BMG());
            _toolbar.BtnProfileView.Visible = Dtos.Session.PermissionService.Check(ela.jfo.NT());
            _toolbar.BtnPersonWorkSheet.Visible = Dtos.Session.PermissionService.Check(ela.jfo.mw());
            _toolbar.BtnToPDF.Visible = Dtos.Session.PermissionService.Check(ela.jfo.aWI());
            _toolbar.BtnToExcel.Visible = Dtos.Session.PermissionService.Check(ela.jfo.aWh());
            _toolbar.BtnToChart.Visible = Dtos.Session.PermissionService.Check(ela.jfo.aWi());
            // _btnAddReceive and _btnStop take their visibility from the same key as BtnEdit, so
            // they appear or hide together with the edit button.
            _btnAddReceive!.Visible = Dtos.Session.PermissionService.Check(ela.jfo.BMG());
            _btnStop.Visible = Dtos.Session.PermissionService.Check(ela.jfo.BMG());
        }

        /// <summary>
        /// Handle DataGridView cell double click
        /// </summary>
        private void DataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks on the header row give a negative RowIndex and are ignored, so editing starts
            // only from a data row.
            if (e.RowIndex < 0)
                return;

            EventHandlerExtensions.RunSafe(EditSelectedItemAsync, ela.jfo.BAx());
        }

        /// <summary>
        /// Load check status types
        /// </summary>
        private async Task LoadCheckStatusTypesAsync()
        {
            try
            {
                // An entry with Id 0 is placed first, ahead of the enum values, so the combo
                // always has a non-enum choice at index 0.
                var items = new List<CheckStatusDto>
                {
                    new()
                    {
                        Id = 0,
                        Name = ela.jfo.aWk(),
                        Description = ela.jfo.BmF()
                    }
                };
                // Enum items are mapped one-to-one into CheckStatusDto, keeping Id, Name and
                // Description, and appended after the Id 0 entry.
                items.AddRange(AppEnumHelper.GetEnumItems<Belvivex.Core.Constants.AppEnums.CheckPayStatusEnum>().Select(x => new CheckStatusDto()
                {
                    Id = x.Id,
                    Name = x.Name,
                    Description = x.Description
                }));

                _toolbar!.CmbSelectType.DataSource = items;
                _toolbar.CmbSelectType.DisplayMember = "Name";
                _toolbar.CmbSelectType.ValueMember = "Id";
                // Selects the item whose Id equals 1L, so the list opens on that status rather
                // than the leading Id 0 entry.
                _toolbar.CmbSelectType.SelectedValue = 1L;

                // Nothing here is awaited; returning a completed task only lets the method fit
                // RunSafe's async signature.
                await Task.CompletedTask;
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show("خطا در بارگذاری وضعیت: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // On failure the data source is cleared so the combo shows no stale or partial
                // list.
                _toolbar!.CmbSelectType.DataSource = null;
            }
        }

        /// <summary>
        /// Handle toolbar FullView button click
        /// </summary>
        private void Toolbar_FullView()
        {
            // The button is disabled while the tab opens and re-enabled in finally, which also
            // runs on the early returns below.
            _toolbar!.BtnProfileView.Enabled = false;
            try
            {
                // With no current row, or a row not bound to CheckPayListItemViewModel, the method
                // returns without any message.
                if (_dataGridView.CurrentRow?.DataBoundItem is not CheckPayListItemViewModel selectedItem)
                {
                    return;
                }

                long personFloatAccountId = selectedItem.PersonFloatAccountId;
                // An id of zero or below counts as "no account" and only shows a message; for
                // example, a PersonFloatAccountId of 0 never reaches TabManager.
                if (personFloatAccountId <= 0)
                {
                    CustomMessageBox.Show(ela.jfo.BmG());
                    return;
                }

                TabManager.OpenTab(
                    ela.jfo.nx(),
                    () =>
                    {
                        var viewForm = FormFactory.CreatePersonViewFormInTab(personFloatAccountId);
                        // When the factory yields a form other than FrmPersonProfileReport it is
                        // returned unchanged; only the profile report gets its Text replaced.
                        if (viewForm is not Forms.Reports.Prs.FrmPersonProfileReport personViewForm)
                            return viewForm;

                        personViewForm.Text = ela.jfo.EV();
                        return personViewForm;
                    },
                    false);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show(ela.jfo.zz() + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                _toolbar!.BtnProfileView.Enabled = true;
            }
        }

        /// <summary>
        /// Handle toolbar PersonWorkSheet button click
        /// </summary>
        private void Toolbar_PersonWorkSheet()
        {
            // Uses the same disable/re-enable pattern on BtnProfileView as Toolbar_FullView, so
            // both handlers toggle that one button.
            _toolbar!.BtnProfileView.Enabled = false;
            try
            {
                if (_dataGridView.CurrentRow?.DataBoundItem is not CheckPayListItemViewModel selectedItem)
                {
                    return;
                }

                long personId = selectedItem.PersonId;
                if (personId <= 0)
                {
                    CustomMessageBox.Show(ela.jfo.BmG());
                    return;
                }

                // The factory returns both the tab key and the form-creating delegate, which are
                // passed straight on to OpenTab.
                var (tabKey, formFactory) = FormFactory.CreatePersonWorkSheetFormInTab(personId);
                TabManager.OpenTab(tabKey, formFactory, true);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show(ela.jfo.zz() + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                _toolbar!.BtnProfileView.Enabled = true;
            }
        }

        /// <summary>
        /// Handle toolbar ToPdf button click
        /// </summary>
        private void Toolbar_ToPdf()
        {
            // A disabled grid makes the export a no-op, with no message shown.
            if (!_dataGridView.Enabled)
            {
                return;
            }
            // The QuestPDF license is assigned on every export, just before the helper renders the
            // grid.
            try
            {
                // Set QuestPDF license
                QuestPDF.Settings.License = LicenseType.Community;

                // Export DataGridView to PDF
                QuestPdfExportHelper.ExportToPdf(_dataGridView, ela.jfo.Bmg(), true);
            }
            catch (Exception ex)
            {
                // The error message is shown only while the form is not disposed, so a failing
                // export after close does not pop up a box.
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(ela.jfo.Ym() + ex.Message);
                }
            }
        }

        /// <summary>
        /// Handle toolbar ToExcel button click
        /// </summary>
        private void Toolbar_ToExcel()
        {
            if (!_dataGridView.Enabled)
            {
                return;
            }
            try
            {
                // Check if grid has data
                if (_dataGridView.Rows.Count == 0)
                {
                    // An empty grid stops the export with a warning instead of writing an empty
                    // file.
                    CustomMessageBox.Show(ela.jfo.sJ(), ela.jfo.sj(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Create file name with current date
                string currentDate = DateTimeHelper.GetCurrentPersianDate().Replace(ela.jfo.EU(), ela.jfo.gb()).Trim();
                // The base file name is the current Persian date, with one substring replaced and
                // trimmed, followed by a fixed suffix.
                string defaultFileName = $"{currentDate}{ela.jfo.BmH()}";

                // The helper receives the base name with an extension appended as one argument and
                // the bare base name as another.
                ExcelExportHelper.ExportToExcel(_dataGridView, defaultFileName + ela.jfo.hX(), defaultFileName);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);

                // Only show error if form is still valid
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(ela.jfo.sh() + ex.Message,ela.jfo.Fu(),MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Handle toolbar ToChart button click
        /// </summary>
        private void Toolbar_ToChart()
        {
            if (!_dataGridView.Enabled)
            {
                return;
            }
            // The chart opens only when a data source is bound; the form is shown with this form
            // as owner, and the row count is not checked here.
            if (_dataGridView.DataSource != null)
            {
                ChartForm chartForm = new ChartForm(_dataGridView);
                chartForm.Show(this);
            }
            else
            {
                CustomMessageBox.Show(ela.jfo.abi(), ela.jfo.mf(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Handle toolbar Exit button click
        /// </summary>
        private void Toolbar_Exit()
        {
            // Close raises OnFormClosing, which performs the token and event cleanup below.
            Close();
        }

        /// <summary>
        /// Handle ChangeStatus button click
        /// </summary>
        private void Toolbar_ChangeStatus(object sender, EventArgs e)
        {
            // RunSafe wraps the async operation, as in the other toolbar handlers that follow, so
            // the synchronous event handler does not await it.
            EventHandlerExtensions.RunSafe(ChangeStatusAsync, ela.jfo.Bmh());
        }

        /// <summary>
        /// Handle toolbar MultiDelete button click
        /// </summary>
        private void Toolbar_MultiDelete(object sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(MultiDeleteAsync, ela.jfo.BmI());
        }
        
        /// <summary>
        /// Handle ToolBar Info button click
        /// </summary>
        private void ToolBar_InfoClick(object sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(OpenInfoViewerAsync, ela.jfo.Bmi());
        }

        /// <summary>
        /// Show a modal dialog asking for a text; returns null when cancelled
        /// </summary>
        private static string? ShowTextInputDialog(string prompt, string title, IWin32Window? owner = null)
        {
            using BaseForm dialog = new BaseForm
            {
                Width = 420,
                Height = 220,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                StartPosition = FormStartPosition.CenterParent,
                Text = title,
                MinimizeBox = false,
                MaximizeBox = false,
                ShowInTaskbar = false
            };

            Label lblPrompt = new Label { Left = 20, Top = 20, Width = 360, Text = prompt, AutoSize = false };
            // Multiline input is capped at 500 characters, so the caller never receives more than
            // that before trimming.
            TextBox txtInput = new TextBox { Left = 20, Top = 50, Width = 360, Height = 60, Multiline = true, MaxLength = 500 };
            Button btnOk = new Button { Text = ela.jfo.agE(), Left = 200, Width = 90, Top = 130, DialogResult = DialogResult.OK };
            Button btnCancel = new Button { Text = ela.jfo.Om(), Left = 300, Width = 90, Top = 130, DialogResult = DialogResult.Cancel };

            dialog.Controls.AddRange(new Control[] { lblPrompt, txtInput, btnOk, btnCancel });
            // Enter triggers OK and Escape triggers Cancel through AcceptButton and CancelButton,
            // so both keys close the dialog with a result.
            dialog.AcceptButton = btnOk;
            dialog.CancelButton = btnCancel;

            // With an owner the dialog centers on it, as CenterParent requests; without one,
            // ShowDialog picks the active window.
            DialogResult result = owner != null ? dialog.ShowDialog(owner) : dialog.ShowDialog();
            // OK returns the trimmed text, which may be empty, while cancel returns null, so
            // callers can tell an empty confirmation from a cancellation. The text is read before
            // the using block disposes the dialog.
            return result == DialogResult.OK ? txtInput.Text.Trim() : null;
        }

        /// <summary>
        /// Handle AddDescription button click
        /// </summary>
        private void Toolbar_AddDescription(object sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(AddDescriptionAsync, ela.jfo.BmJ());
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Unsubscribe from DataGridView events
            try
            {
                // The double-click handler is detached first, so no edit can start while the form
                // is closing.
                _dataGridView.CellDoubleClick -= DataGridView_CellDoubleClick;
                
                // Cancel any ongoing operations
                _cancellationTokenSource?.Cancel();
                // Each source is cancelled before it is disposed and then set to null, so a
                // repeated close finds null and the ?. calls do nothing.
                _cancellationTokenSource?.Dispose();
                _cancellationTokenSource = null;

                _searchCancellationTokenSource?.Cancel();
                _searchCancellationTokenSource?.Dispose();
                _searchCancellationTokenSource = null;
            }
            catch (Exception ex)
            {
                // Cleanup errors are only logged, so a failure here never blocks the close.
                AppLogger.LogError(ex, "OnFormClosing error");
            }
            
            // The base call comes after cleanup, so base handlers see the operations already
            // cancelled.
            base.OnFormClosing(e);
        }
        protected override void Dispose(bool disposing)
        {
            // _components is disposed only on an explicit dispose and when it was created;
            // base.Dispose then runs in every case.
            if (disposing && _components != null)
            {
                _components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
