using System.ComponentModel;
using System.Windows.Forms;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Acc;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.ViewModels.Acc;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Keys = System.Windows.Forms.Keys;

namespace Belvivex.App.Forms.Acc.AccDocTemplate;

public partial class FrmAccDocTemplate : BaseForm
{
    /// <summary>
    /// Starts as New; the constructor overwrites it, and View mode is what locks editing in
    /// ApplyModeRestrictions, ProcessCmdKey and the paste and double-click handlers.
    /// </summary>
    private AppEnums.FormMode _mode = AppEnums.FormMode.New;
    private readonly Microsoft.EntityFrameworkCore.IDbContextFactory<DBContext> _dbContextFactory;
    private readonly long _templateId;
    private AccDocTemplates _template = null!;
    /// <summary>
    /// The rows the grid shows. With a search active this holds only the matching rows, so its
    /// indexes are not positions in the template.
    /// </summary>
    private BindingList<AccDocTemplateDetailEditViewModel> _details;
    /// <summary>
    /// Every line of the template in template order, whatever the search. Saving reads from this
    /// list, so rows hidden by a filter are still saved.
    /// </summary>
    private List<AccDocTemplateDetailEditViewModel> _detailSource = new();
    /// <summary>
    /// Empty means no filter. TxtUp and TxtDown refuse to move rows while it is set.
    /// </summary>
    private string _currentSearch = string.Empty;
    private readonly CancellationTokenSource _cts = new();

#if DUPLICATE_MEMBER // taken out: declared in FrmAccDocTemplate.Designer.cs
    private IContainer components;
#endif
    private BaseToolbar BtnMain;
    private Label LblTitle;
    private TextBox TxtTitle;
    private CheckBox ChkIsActive;
    private Label LblDocType;
    private CustomComboBox CmbDocType;
    private Label LblDescription;
    private TextBox TxtDescription;
    private Button BtnMoveUp;
    private Button BtnMoveDown;
    private DataGridViewTotals GrdDetail;
    private Button BtnAdd;
    private Button BtnCancel;

    public FrmAccDocTemplate(Microsoft.EntityFrameworkCore.IDbContextFactory<DBContext> dbContextFactory, AppEnums.FormMode mode, long templateId = 0)
    {
        InitializeComponent();
        _dbContextFactory = dbContextFactory;
        _details = new BindingList<AccDocTemplateDetailEditViewModel>();
        _mode = mode;
        _templateId = templateId;

        // The template and doc types load behind the loading overlay once the form is constructed.
        this.RunWithHiddenLoading(LoadTemplateAsync);
    }

    private async Task LoadTemplateAsync()
    {
        // Doc types must be bound before the template is read, because the doc-type selection
        // below searches the combo items.
        LoadDocTypes();
        ConfigureGrid();
        SetupEventHandlers();
        SetupToolbar();
        // Permissions are applied first so that ApplyModeRestrictions can still disable buttons
        // that permissions left visible.
        UpdatePermissionButtons();

        if (_templateId > 0)
        {
            using var db = _dbContextFactory.CreateDbContext();
            _template = await db.AccDocTemplates
                .Include(t => t.AccDocType)
                .Include(t => t.AccDocTemplateDetails)
                    .ThenInclude(d => d.ChartOfAccount)
                .Include(t => t.AccDocTemplateDetails)
                    .ThenInclude(d => d.FloatAccount)
                .Include(t => t.AccDocTemplateDetails)
                    .ThenInclude(d => d.DepartmentAccount)
                .Include(t => t.AccDocTemplateDetails)
                    .ThenInclude(d => d.ProjectAccount)
                .FirstOrDefaultAsync(t => t.Id == _templateId);

            // No template with that Id: the user sees an error and the form closes without
            // reaching ApplyModeRestrictions.
            if (_template == null)
            {
                CustomMessageBox.Show(Notification.TransactionReceiveLogsNotFound(), Title.Error(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
                return;
            }

            TxtTitle.Text = _template.Name;
            TxtDescription.Text = _template.Description;
            ChkIsActive.Checked = _template.IsActive;

            // Matches by Id against the bound items. If the template's doc type is outside the
            // loaded set, the combo keeps its default selection.
            for (int i = 0; i < CmbDocType.Items.Count; i++)
            {
                if (CmbDocType.Items[i] is AccDocTypes dt && dt.Id == _template.AccDocTypeId)
                {
                    CmbDocType.SelectedIndex = i;
                    break;
                }
            }

            // Lines are added in SortIndex order through AddDetailToGrid so that both lists start
            // in the same order.
            foreach (var detail in _template.AccDocTemplateDetails.OrderBy(d => d.SortIndex))
            {
                var editVm = MapToEditViewModel(detail);
                AddDetailToGrid(editVm);
            }
        }

        ApplyModeRestrictions();
    }

    private void SetupEventHandlers()
    {
        BtnAdd.Click += BtnAdd_Click;
        BtnCancel.Click += BtnCancel_Click;
        GrdDetail.CellDoubleClick += GrdDetail_OpenDetail;
        BtnMoveUp.Click += BtnMoveUp_Click;
        BtnMoveDown.Click += BtnMoveDown_Click;
        CmbDocType.SelectedIndexChanged += CmbDocType_Changed;
    }

    private void UpdatePermissionButtons()
    {
        // Without a permission service every check is false, so all permission-driven buttons are
        // hidden.
        var allowAdd = Session.PermissionService?.Check(Permissions.AccDocTemplateAdd()) ?? false;
        var allowDelete = Session.PermissionService?.Check(Permissions.AccDocTemplateDelete()) ?? false;
        var allowEdit = Session.PermissionService?.Check(Permissions.AccDocTemplateEdit()) ?? false;
        var allowPDF = Session.PermissionService?.Check(Permissions.ReportAccDocTemplatesPDF()) ?? false;
        var allowExcel = Session.PermissionService?.Check(Permissions.ReportAccDocTemplatesExcel()) ?? false;

        BtnMain.BtnToPDF.Visible = allowPDF;
        BtnMain.BtnToExcel.Visible = allowExcel;
        BtnMain.BtnAdd.Visible = allowAdd;
        // Delete is shown to users with either the delete or the edit permission.
        BtnMain.BtnDelete.Visible = allowDelete || allowEdit;
        BtnMain.BtnEdit.Visible = allowEdit;
        // The form's own add-line button follows the edit permission, not the add permission.
        BtnAdd.Visible = allowEdit;
    }

    /// <summary>
    /// Controls are only disabled for View here and never re-enabled, so other modes keep whatever
    /// the designer and permissions set.
    /// </summary>
    private void ApplyModeRestrictions()
    {
        var isView = _mode == AppEnums.FormMode.View;
        CmbDocType.Enabled = !isView;
        BtnMoveUp.Enabled = !isView;
        BtnMoveDown.Enabled = !isView;
        ChkIsActive.Enabled = !isView;
        TxtTitle.ReadOnly = isView;
        TxtDescription.ReadOnly = isView;
        BtnCancel.Text = isView ? Lable.Return() : Lable.Cancel();

        if (isView)
        {
            BtnMain.BtnAdd.Enabled = false;
            BtnMain.BtnEdit.Enabled = false;
            BtnMain.BtnDelete.Enabled = false;
            BtnMain.BtnPaste.Enabled = false;
            BtnAdd.Enabled = false;
        }
    }

    private void ConfigureGrid()
    {
        GrdDetail.Columns.Clear();
        GrdDetail.ColumnsToSum.Clear();
        GrdDetail.ShowTotals = false;
        // Only the columns below are shown. Name and DataPropertyName come from nameof, so
        // renaming a view-model property keeps the binding in step.
        GrdDetail.AutoGenerateColumns = false;
        GrdDetail.AllowUserToAddRows = false;
        GrdDetail.ReadOnly = true;
        GrdDetail.MultiSelect = true;
        GrdDetail.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

        GrdDetail.Columns.AddRange(new DataGridViewColumn[]
        {
            new DataGridViewTextBoxColumn
            {
                Name = nameof(AccDocTemplateDetailEditViewModel.SortIndex), DataPropertyName = nameof(AccDocTemplateDetailEditViewModel.SortIndex),
                HeaderText = Title.SortIndex(), Width = 50, ReadOnly = true
            },
            new DataGridViewTextBoxColumn
            {
                Name = nameof(AccDocTemplateDetailEditViewModel.ChartOfAccountName), DataPropertyName = nameof(AccDocTemplateDetailEditViewModel.ChartOfAccountName),
                HeaderText = Title.ChartOfAccount(), Width = 200, ReadOnly = true
            },
            new DataGridViewTextBoxColumn
            {
                Name = nameof(AccDocTemplateDetailEditViewModel.FloatAccountName), DataPropertyName = nameof(AccDocTemplateDetailEditViewModel.FloatAccountName),
                HeaderText = Title.FloatAccount(), Width = 180, ReadOnly = true
            },
            new DataGridViewTextBoxColumn
            {
                Name = nameof(AccDocTemplateDetailEditViewModel.DepartmentAccountName), DataPropertyName = nameof(AccDocTemplateDetailEditViewModel.DepartmentAccountName),
                HeaderText = Title.DepartmentAccount(), Width = 130, ReadOnly = true
            },
            new DataGridViewTextBoxColumn
            {
                Name = nameof(AccDocTemplateDetailEditViewModel.ProjectAccountName), DataPropertyName = nameof(AccDocTemplateDetailEditViewModel.ProjectAccountName),
                HeaderText = Title.ProjectAccount(), Width = 130, ReadOnly = true
            },
            new DataGridViewTextBoxColumn
            {
                Name = nameof(AccDocTemplateDetailEditViewModel.Description), DataPropertyName = nameof(AccDocTemplateDetailEditViewModel.Description),
                HeaderText = Title.Description(), Width = 230, ReadOnly = true
            },
        });
        // Bound after its columns, so the lines AddDetailToGrid puts in _details show as they come.
        GrdDetail.DataSource = _details;
    }

    private void LoadDocTypes()
    {
        try
        {
            using var db = _dbContextFactory.CreateDbContext();
            var allDocTypes = db.AccDocTypes.Where(dt => dt.IsSystem && dt.Id <= 4).OrderBy(d => d.SortIndex).ToList();
            // Clearing DataSource before setting DisplayMember and ValueMember lets the new list
            // bind with the right members in one step.
            CmbDocType.DataSource = null;
            CmbDocType.DisplayMember = nameof(AccDocTypes.Name);
            CmbDocType.ValueMember = nameof(AccDocTypes.Id);
            CmbDocType.DataSource = allDocTypes;
        }
        catch (Exception ex)
        {
            // A failure here leaves the combo unbound, so saving later fails on the doc-type
            // check.
            AppLogger.LogError(ex, "FrmAccDocTemplate>LoadDocTypesAsync");
            if (!IsDisposed) CustomMessageBox.Show(Notification.LoadErrorMessage() + ex.Message, Title.Error(), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private bool IsMatch(AccDocTemplateDetailEditViewModel detail, string search)
    {
        return (detail.ChartOfAccountName?.Contains(search) ?? false) ||
               (detail.FloatAccountName?.Contains(search) ?? false) ||
               (detail.DepartmentAccountName?.Contains(search) ?? false) ||
               (detail.ProjectAccountName?.Contains(search) ?? false) ||
               (detail.Description?.Contains(search) ?? false) ||
               detail.SortIndex.ToString().Contains(search);
    }

    private void ClearLiveSearch()
    {
        BtnMain.TxtLiveSearch.Text = string.Empty;
        _ = EventHandlerExtensions.RunSafeAsync(RefreshGridAsync, Log.ClearSearch());
    }

    private async Task FilterGridAsync()
    {
        // Waits 100 ms before filtering. Nothing cancels an earlier call.
        await Task.Delay(100);
        if (string.IsNullOrEmpty(_currentSearch))
        {
            _details = new BindingList<AccDocTemplateDetailEditViewModel>(_detailSource.ToList());
            return;
        }

        var filtered = _detailSource.Where(d =>
            (d.ChartOfAccountName?.Contains(_currentSearch) ?? false) ||
            (d.FloatAccountName?.Contains(_currentSearch) ?? false) ||
            (d.DepartmentAccountName?.Contains(_currentSearch) ?? false) ||
            (d.ProjectAccountName?.Contains(_currentSearch) ?? false) ||
            (d.Description?.Contains(_currentSearch) ?? false) ||
            d.SortIndex.ToString().Contains(_currentSearch))
            .ToList();

        // Both branches bind a new list, so later changes to _details do not reach
        // _detailSource (AddDetailToGrid adds to each).
        _details = new BindingList<AccDocTemplateDetailEditViewModel>(filtered);
    }

    private void AddDetailToGrid(AccDocTemplateDetailEditViewModel detail)
    {
        // The source always receives the row; the visible list gets it only if it passes the
        // current search.
        _detailSource.Add(detail);
        if (string.IsNullOrEmpty(_currentSearch) || IsMatch(detail, _currentSearch))
        {
            _details.Add(detail);
        }
    }

    private void TxtExportExecl()
    {
        try
        {
            if (GrdDetail.Rows.Count == 0)
            {
                CustomMessageBox.Show(Notification.NoRecord004(), Caption.Information(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Slashes in the date become dashes because "/" cannot appear in a file name.
            var filePath = DateTimeHelper.GetCurrentPersianDate().Replace("/", "-").Trim() + Title.DocTemplateExcelFileName();
            ExcelExportHelper.ExportToExcel(GrdDetail, filePath + Title.ExcelFileExtension(), filePath);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, Log.ExportToExcel());
            if (!IsDisposed) CustomMessageBox.Show(Notification.ExcelErrorMessage() + ex.Message, Title.Error(), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void TxtExportPdf()
    {
        try
        {
            // QuestPDF needs a license type set before it generates a document.
            QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Professional;
            QuestPdfExportHelper.ExportToPdf(GrdDetail, Title.DocTemplatePdfTitle(), true);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, Log.ExportToPdf());
            if (!IsDisposed) CustomMessageBox.Show(Notification.PdfErrorMessage() + ex.Message, Title.Error(), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void TxtUp()
    {
        if (GrdDetail.SelectedRows.Count == 0) return;

        // Moving is blocked while filtering, because a visible row index then differs from the
        // row's place in the template.
        if (!string.IsNullOrEmpty(_currentSearch))
        {
            CustomMessageBox.Show(Notification.CannotDeleteWhileFiltering(), Caption.Information(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        // Only the first selected row moves, even when several are selected.
        var index = GrdDetail.SelectedRows[0].Index;
        if (index <= 0) return;

        var selected = _details[index];
        _details.RemoveAt(index);
        _details.Insert(index - 1, selected);

        // Rows are found by reference first. The Id fallback applies only to saved rows, because
        // unsaved ones have Id 0.
        var srcIndex = _detailSource.IndexOf(selected);
        if (srcIndex < 0 && selected.Id > 0)
            srcIndex = _detailSource.FindIndex(d => d.Id == selected.Id);
        // Skips the source move when the row is not found (-1) or is already first.
        if (srcIndex > 0)
        {
            _detailSource.RemoveAt(srcIndex);
            _detailSource.Insert(srcIndex - 1, selected);
        }
        // SortIndex is renumbered from source order after every move.
        ResortAll();

        GrdDetail.ClearSelection();
        // The moved row stays selected so that repeated clicks keep moving it.
        GrdDetail.Rows[index - 1].Selected = true;
    }

    private void TxtDown()
    {
        if (GrdDetail.SelectedRows.Count == 0) return;

        if (!string.IsNullOrEmpty(_currentSearch))
        {
            CustomMessageBox.Show(Notification.CannotDeleteWhileFiltering(), Caption.Information(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        var index = GrdDetail.SelectedRows[0].Index;
        // The last row cannot move down.
        if (index >= _details.Count - 1) return;

        var selected = _details[index];
        _details.RemoveAt(index);
        _details.Insert(index + 1, selected);

        var srcIndex = _detailSource.IndexOf(selected);
        if (srcIndex < 0 && selected.Id > 0)
            srcIndex = _detailSource.FindIndex(d => d.Id == selected.Id);
        // The bounds check skips rows that are not found or are already last.
        if (srcIndex >= 0 && srcIndex < _detailSource.Count - 1)
        {
            _detailSource.RemoveAt(srcIndex);
            _detailSource.Insert(srcIndex + 1, selected);
        }
        ResortAll();

        GrdDetail.ClearSelection();
        GrdDetail.Rows[index + 1].Selected = true;
    }

    private void ResortAll()
    {
        // SortIndex is 1-based and follows list order: three lines become 1, 2, 3.
        for (int i = 0; i < _detailSource.Count; i++)
        {
            _detailSource[i].SortIndex = i + 1;
        }
    }

    private AccDocTemplateDetailEditViewModel MapToEditViewModel(AccDocTemplateDetails detail)
    {
        return new AccDocTemplateDetailEditViewModel
        {
            Id = detail.Id,
            TemplateId = detail.TemplateId,
            SortIndex = detail.SortIndex,
            ChartOfAccountId = detail.ChartOfAccountId,
            ChartOfAccountName = detail.ChartOfAccount != null ? $"{detail.ChartOfAccount.Code}{Belvivex.App.Forms.Acc.AccDocTemplate.Icon.Equal()}{detail.ChartOfAccount.Name}" : Notification.UnspecifiedAccount(),
            FloatAccountId = detail.FloatAccountId,
            FloatAccountName = detail.FloatAccount != null ? $"{detail.FloatAccount.Code}{Belvivex.App.Forms.Acc.AccDocTemplate.Icon.Equal()}{detail.FloatAccount.Name}" : null,
            DepartmentAccountId = detail.DepartmentAccountId,
            DepartmentAccountName = detail.DepartmentAccount != null ? $"{detail.DepartmentAccount.Code}{Belvivex.App.Forms.Acc.AccDocTemplate.Icon.Equal()}{detail.DepartmentAccount.Name}" : null,
            ProjectAccountId = detail.ProjectAccountId,
            ProjectAccountName = detail.ProjectAccount != null ? $"{detail.ProjectAccount.Code}{Belvivex.App.Forms.Acc.AccDocTemplate.Icon.Equal()}{detail.ProjectAccount.Name}" : null,
            Description = detail.Description,
            OriginalDetail = detail
        };
    }

    /// <summary>
    /// Nothing here awaits, so the task completes synchronously. The mapping matches
    /// MapToEditViewModel.
    /// </summary>
    private async Task<AccDocTemplateDetailEditViewModel> MapToEditViewModelAsync(AccDocTemplateDetails detail)
    {
        return new AccDocTemplateDetailEditViewModel
        {
            Id = detail.Id,
            TemplateId = detail.TemplateId,
            SortIndex = detail.SortIndex,
            ChartOfAccountId = detail.ChartOfAccountId,
            ChartOfAccountName = detail.ChartOfAccount != null ? $"{detail.ChartOfAccount.Code}{Belvivex.App.Forms.Acc.AccDocTemplate.Icon.Equal()}{detail.ChartOfAccount.Name}" : Notification.UnspecifiedAccount(),
            FloatAccountId = detail.FloatAccountId,
            FloatAccountName = detail.FloatAccount != null ? $"{detail.FloatAccount.Code}{Belvivex.App.Forms.Acc.AccDocTemplate.Icon.Equal()}{detail.FloatAccount.Name}" : null,
            DepartmentAccountId = detail.DepartmentAccountId,
            DepartmentAccountName = detail.DepartmentAccount != null ? $"{detail.DepartmentAccount.Code}{Belvivex.App.Forms.Acc.AccDocTemplate.Icon.Equal()}{detail.DepartmentAccount.Name}" : null,
            ProjectAccountId = detail.ProjectAccountId,
            ProjectAccountName = detail.ProjectAccount != null ? $"{detail.ProjectAccount.Code}{Belvivex.App.Forms.Acc.AccDocTemplate.Icon.Equal()}{detail.ProjectAccount.Name}" : null,
            Description = detail.Description,
            OriginalDetail = detail
        };
    }

    private void CopySelected()
    {
        // With no selected rows, all visible rows are copied. Under a filter that means only the
        // matching rows.
        var selected = GrdDetail.SelectedRows.Count > 0
            ? GrdDetail.SelectedRows.Cast<DataGridViewRow>()
                .Select(r => r.DataBoundItem as AccDocTemplateDetailEditViewModel)
                .Where(d => d != null)
                .Cast<AccDocTemplateDetailEditViewModel>()
                .ToList()
            : _details.ToList();

        if (selected.Count == 0)
        {
            CustomMessageBox.Show(Notification.NoDataToCopy(), Caption.Information(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        // SelectedRows come in selection order, so sorting makes the clipboard follow template
        // order.
        selected = selected.OrderBy(d => d.SortIndex).ToList();

        AccDocTemplateClipboard.Copy(selected);
        DialogHelper.ShowSuccessAuto(selected.Count.ToString(Format.Number()) + Notification.RowsCopiedSuccessfully(), Title.CopyRow(), 1);
    }

    private async Task PasteFromClipboard()
    {
        var clipboardItems = AccDocTemplateClipboard.GetForPaste(_detailSource.Count + 1);
        if (clipboardItems == null || !clipboardItems.Any()) return;

        // Duplicates are judged on the four account ids together. Description plays no part.
        var existingAccountIds = _detailSource
            .Select(d => ((long?)d.ChartOfAccountId, (long?)d.FloatAccountId, (long?)d.DepartmentAccountId, (long?)d.ProjectAccountId))
            .ToHashSet();

        int added = 0;
        foreach (var item in clipboardItems)
        {
            // 0 and null count as the same "no account", so a row copied with zeros matches an
            // existing row with nulls.
            var normalized = (
                item.ChartOfAccountId == 0 ? (long?)null : item.ChartOfAccountId,
                item.FloatAccountId == 0 ? (long?)null : item.FloatAccountId,
                item.DepartmentAccountId == 0 ? (long?)null : item.DepartmentAccountId,
                item.ProjectAccountId == 0 ? (long?)null : item.ProjectAccountId);

            // Only lines already in the template are checked. The set is not extended inside the
            // loop, so two identical clipboard rows are both added.
            if (existingAccountIds.Contains(normalized)) continue;

            var newDetail = new AccDocTemplateDetails
            {
                ChartOfAccountId = item.ChartOfAccountId,
                FloatAccountId = item.FloatAccountId,
                DepartmentAccountId = item.DepartmentAccountId,
                ProjectAccountId = item.ProjectAccountId,
                Description = item.Description,
                SortIndex = _details.Count + added + 1
            };

            // The new detail carries ids but no loaded accounts, so the chart column shows the
            // unspecified-account text and the other names stay empty.
            var newVm = await MapToEditViewModelAsync(newDetail);
            AddDetailToGrid(newVm);
            added++;
        }

        // Runs even when nothing was added.
        GrdDetail_ResortAll();

        if (added > 0)
        {
            DialogHelper.ShowSuccessAuto($"{Notification.PastSuccessMessage()} {added} {Notification.PeriodDetailsPasted()}", Title.Paste(), 1);
        }
    }

    private void GrdDetail_ResortAll()
    {
        // OrderBy is stable, so lines with equal SortIndex keep their relative order.
        var sorted = _detailSource.OrderBy(d => d.SortIndex).ToList();
        _detailSource.Clear();
        _detailSource.AddRange(sorted);
        // Refills the visible list from every source row, regardless of the current search.
        _details.Clear();
        foreach (var item in _detailSource)
        {
            _details.Add(item);
        }
    }

    private void GrdDetail_SelectFrameMaker(List<AccDocTemplateDetailEditViewModel> selectedItems)
    {
        GrdDetail.ClearSelection();
        for (int i = 0; i < _details.Count; i++)
        {
            // Matches by reference and assumes grid row i shows _details[i].
            if (selectedItems.Contains(_details[i]))
            {
                GrdDetail.Rows[i].Selected = true;
            }
        }
    }

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        var activeControl = GetDeepActiveControl(this);
        // Copy, paste and Delete are handled only when focus is inside the grid, so text boxes
        // keep their own shortcuts.
        if (activeControl == GrdDetail)
        {
            if (keyData == (Keys.Control | Keys.C))
            {
                if (HandleCopyShortcut(activeControl)) return true;
            }

            if (keyData == (Keys.Control | Keys.V))
            {
                if (HandlePasteShortcut(activeControl)) return true;
            }

            if (keyData == Keys.Delete)
            {
                // In View mode the key is still consumed so that no other handler deletes
                // anything.
                if (_mode == AppEnums.FormMode.View) return true;
                _ = EventHandlerExtensions.RunSafeAsync(GrdDetail_TxtDelete, Log.DeleteRow());
                return true;
            }
        }

        return base.ProcessCmdKey(ref msg, keyData);
    }

    protected override bool HandleCopyShortcut(Control active)
    {
        CopySelected();
        // Copy is allowed in every mode, including View.
        return true;
    }

    protected override bool HandlePasteShortcut(Control active)
    {
        if (_mode == AppEnums.FormMode.View)
            return true;

        if (!AccDocTemplateClipboard.HasData)
            return false;

        _ = EventHandlerExtensions.RunSafeAsync(PasteRowsAsync, Log.PasteFromClipboard());
        return true;
    }

    private async Task<bool> SaveTemplateAsync()
    {
        if (string.IsNullOrWhiteSpace(TxtTitle.Text))
        {
            CustomMessageBox.Show(Notification.DocTemplateNameCannotBeEmpty(), Notification.MissingInformation(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        if (CmbDocType.SelectedValue == null)
        {
            CustomMessageBox.Show(Notification.PleaseSelectDocumentType(), Notification.MissingInformation(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        // A template must have at least one line; hidden filtered rows count toward this.
        if (_detailSource.Count == 0)
        {
            CustomMessageBox.Show(Notification.DocumentTypeMustHaveLines(), Notification.MissingInformation(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        try
        {
            using var db = _dbContextFactory.CreateDbContext();
            // The header, the removal of the stored lines and the new lines are committed together, so a
            // failed line save leaves the stored template as it was.
            using var transaction = await db.Database.BeginTransactionAsync();

            if (_mode == AppEnums.FormMode.New)
            {
                _template = new AccDocTemplates
                {
                    Name = TxtTitle.Text.Trim(),
                    AccDocTypeId = Convert.ToInt64(CmbDocType.SelectedValue),
                    IsActive = ChkIsActive.Checked,
                    Description = TxtDescription.Text.Trim(),
                    CompanyId = Session.Current.CompanyId,
                    BranchId = Session.Current.BranchId,
                    InsertedBy = Session.Current.UserId,
                    InsertServerDateTime = DateTime.Now,
                    UpdateVersion = 1,
                    UniqueId = Guid.NewGuid()
                };
                db.AccDocTemplates.Add(_template);
            }
            else
            {
                // In edit mode the description and the modify fields are set here; the New branch
                // sets only title, doc type and active flag.
                _template.Name = TxtTitle.Text.Trim();
                _template.AccDocTypeId = Convert.ToInt64(CmbDocType.SelectedValue);
                _template.IsActive = ChkIsActive.Checked;
                _template.Description = TxtDescription.Text.Trim();
                _template.UpdateServerDateTime = DateTime.Now;
                _template.UpdateVersion++;
                _template.UpdatedBy = Session.Current.UserId;
                // _template was read by another context, so its values are copied onto the stored row
                // that this context tracks and saves.
                db.Entry(await db.AccDocTemplates.FirstAsync(t => t.Id == _template.Id)).CurrentValues.SetValues(_template);

                // Editing replaces lines wholesale: every stored line is deleted and the current
                // list is inserted again.
                var existingDetails = await db.AccDocTemplateDetails.Where(d => d.TemplateId == _template.Id).ToListAsync();
                db.AccDocTemplateDetails.RemoveRange(existingDetails);
            }
            // This first save gives a new template its Id before the lines reference _template.Id.
            await db.SaveChangesAsync();

            for (int i = 0; i < _detailSource.Count; i++)
            {
                var vm = _detailSource[i];
                var detail = new AccDocTemplateDetails
                {
                    TemplateId = _template.Id,
                    SortIndex = i + 1,
                    ChartOfAccountId = vm.ChartOfAccountId,
                    FloatAccountId = vm.FloatAccountId == 0 ? null : vm.FloatAccountId,
                    DepartmentAccountId = vm.DepartmentAccountId == 0 ? null : vm.DepartmentAccountId,
                    ProjectAccountId = vm.ProjectAccountId == 0 ? null : vm.ProjectAccountId,
                    Description = vm.Description
                };
                db.AccDocTemplateDetails.Add(detail);
            }
            await db.SaveChangesAsync();
            await transaction.CommitAsync();

            return true;
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, "FrmAccDocTemplate>SaveTemplateAsync");
            if (!IsDisposed) CustomMessageBox.Show(Notification.PleaseCheckForErrorsMessage() + ex.Message, Title.Error(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }
    }

    private async Task<bool> CheckForDupForCreate()
    {
        try
        {
            using var dbContext = _dbContextFactory.CreateDbContext();

            var allDocTypes = await dbContext.AccDocTypes
                .Where(d => d.IsSystem && d.Id < 5)
                .OrderBy(d => d.SortIndex)
                .ToListAsync();

            CmbDocType.DataSource = null;
            CmbDocType.DisplayMember = nameof(AccDocTypes.Name);
            CmbDocType.ValueMember = nameof(AccDocTypes.Id);
            CmbDocType.DataSource = allDocTypes;
            return true;
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, "FrmAccDocTemplate>SaveAsyncForCreate");
            if (!IsDisposed) CustomMessageBox.Show(Notification.OperationErrorMessage() + ex.Message, Title.Error(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

    }

    private void GrdDetail_CellDoubleClick(DataGridViewCellEventArgs e)
    {
        // RowIndex is -1 for the header row.
        if (_mode == AppEnums.FormMode.View || e.RowIndex < 0) return;

        if (e.RowIndex >= _details.Count) return;

        // Only the clicked row is left selected before the detail form opens.
        GrdDetail.ClearSelection();
        GrdDetail.Rows[e.RowIndex].Selected = true;
        _ = EventHandlerExtensions.RunSafeAsync(OpenDetailForm, Log.EditDetail());
    }

    private void CloseForm()
    {
        // Avoids setting DialogResult or closing a form that is already disposed.
        if (IsDisposed) return;
        DialogResult = DialogResult.Cancel;
        Close();
    }
}
