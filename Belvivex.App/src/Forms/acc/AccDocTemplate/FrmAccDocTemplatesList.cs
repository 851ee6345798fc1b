/*
 * Shows the accounting document templates of the current company and branch in a read-only grid,
 * with toolbar actions to add, edit, view, delete, search, filter by active state and export. The
 * constructor wires the toolbar and permissions, and the Load handler builds the grid columns and
 * starts the first load. LoadDataAsync queries the database into the cached list _fullList.
 * ApplyFilters then copies the rows that match the search text into _bindingData, the list the
 * grid is bound to. Add, edit and delete reload the list after they succeed, and every async
 * operation shares one CancellationTokenSource, which is cancelled when the form closes.
 */
using System.ComponentModel;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services.sec;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.App.ViewModels.Acc;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using QuestPDF.Infrastructure;
using Keys = System.Windows.Forms.Keys;

namespace Belvivex.App.Forms.Acc.AccDocTemplate;

/// <summary>
/// نمایش لیست قالب اسناد حسابداری با پشتیبانی از جستجوی زنده، فیلتر وضعیت، تم
/// </summary>
public partial class FrmAccDocTemplatesList : BaseForm
{
    /// <summary>
    /// Each operation creates its own short-lived DBContext from this factory and disposes it when
    /// the operation ends; no context is kept for the life of the form.
    /// </summary>
    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    /// <summary>
    /// Shared by loading, live search and delete; OnFormClosing cancels it so that pending queries
    /// and search delays stop.
    /// </summary>
    private readonly CancellationTokenSource _cts = new();
    /// <summary>
    /// Holds every row of the last load, in query order, before the search filter is applied;
    /// ApplyFilters reads from it but never adds or removes rows.
    /// </summary>
    private List<AccDocTemplateViewModel> _fullList = new(); // کش کل داده‌ها
    /// <summary>
    /// Bound to the grid once in the Load handler and then cleared and refilled in place, so the
    /// binding stays valid across reloads and searches.
    /// </summary>
    private BindingList<AccDocTemplateViewModel> _bindingData = new();
    private string _searchText = string.Empty;
    /// <summary>
    /// Set while LoadDataAsync runs; a second call made during that time returns at once without
    /// loading.
    /// </summary>
    private bool _isRefreshing;
    /// <summary>
    /// True shows only active templates and false shows only inactive ones, so neither value shows
    /// both; it starts as true.
    /// </summary>
    private bool _ShowItem = true;

    public FrmAccDocTemplatesList(IDbContextFactory<DBContext> dbContextFactory)
    {
        // InitializeComponent must run first because the later setup uses BaseToolbar and
        // BaseGridView, which it creates.
        InitializeComponent();
        _dbContextFactory = dbContextFactory;

        // Toolbar events and permission visibility are set up here, while the grid columns and the
        // data wait for the Load event.
        this.RunWithHiddenLoading(async () => await InitializeFormAsync());
        Load += FrmAccDocTemplatesList_Load;
    }

    #region --- Initialization ---

    /// <summary>
    /// بارگذاری فرم پس از همسان‌سازی تم و کنترل دسترسی
    /// </summary>
    private void FrmAccDocTemplatesList_Load(object? sender, EventArgs e)
    {
        try
        {
            // The columns must exist before data is bound, because AutoGenerateColumns is turned
            // off inside InitializeGrid.
            InitializeGrid();
            EventHandlerExtensions.RunSafe(LoadDataAsync);

            // The grid is given the same BindingList instance that ApplyFilters refills, so later
            // loads appear without setting DataSource again.
            BaseGridView.DataSource = _bindingData;
            ThemeManager.SetupAlternatingRows(BaseGridView, CurrentTheme);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
            if (!IsDisposed)
            {
                CustomMessageBox.Show(
                    text: $"{ResKeys.ErrorLoadingForm}\n{ex.Message}",
                    caption: ResKeys.CaptionError,
                    buttons: MessageBoxButtons.OK,
                    icon: MessageBoxIcon.Error);
            }
        }
    }

    /// <summary>
    /// راه‌اندازی رویدادها و بررسی دسترسی کاربر
    /// </summary>
    private async Task InitializeFormAsync()
    {
        try
        {
            // The toolbar's own auto-hide runs before HideButtonsWithoutPermissions, so the
            // permission checks set the final visibility of the five buttons they cover.
            await InitializeToolbarAsync();
            InitializeGridEvents();
            HideButtonsWithoutPermissions();
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, ResKeys.ErrorLoadingForm);
            // IsHandleCreated is also checked because this path runs from the constructor,
            // possibly before the form has a window to own the message box.
            if (!IsDisposed && IsHandleCreated)
            {
                CustomMessageBox.Show(
                    text: ResKeys.ErrorLoadingForm + "\n" + ex.Message,
                    caption: ResKeys.CaptionError,
                    buttons: MessageBoxButtons.OK,
                    icon: MessageBoxIcon.Error);
            }
        }
    }

    /// <summary>
    /// راه‌اندازی رویدادهای نوار ابزار (Delete, Add, Edit, Refresh)
    /// </summary>
    private async Task InitializeToolbarAsync()
    {
        BaseToolbar.AddClicked += (s, e) => { EventHandlerExtensions.RunSafe(NewTemplateAsync); };
        BaseToolbar.SetToolTip(BaseToolbar.BtnAdd, ResKeys.btn_tip_Add);

        BaseToolbar.EditClicked += (s, e) => { EventHandlerExtensions.RunSafe(EditTemplateAsync); };
        BaseToolbar.SetToolTip(BaseToolbar.BtnEdit, ResKeys.btn_tip_Edit);

        BaseToolbar.DeleteClicked += (s, e) => { EventHandlerExtensions.RunSafe(DeleteTemplateAsync); };
        BaseToolbar.SetToolTip(BaseToolbar.BtnDelete, ResKeys.btn_tip_Delete);

        BaseToolbar.RefreshClicked += (s, e) => { EventHandlerExtensions.RunSafe(LoadDataAsync); };

        BaseToolbar.LiveSearchChanged += (s, e) => { EventHandlerExtensions.RunSafe(PerformLiveSearchAsync); };
        BaseToolbar.CancelSearchClicked += (s, e) => { CancelSearch(); };

        BaseToolbar.ShowItemChanged += (s, e) => { EventHandlerExtensions.RunSafe(ShowItemChanged); };
        BaseToolbar.ChkShowItem.Text = ResKeys.CBItemActiveCheckBoxText;
        BaseToolbar.SetToolTip(BaseToolbar.ChkShowItem, ResKeys.tooltip_CBItemActiveCheckBox);

        // Excel and PDF export run synchronously on the UI thread and catch their own errors.
        BaseToolbar.ToExcelClicked += (s, e) => { ExportToExcelAsync(); };

        BaseToolbar.ToPDFClicked += (s, e) => { ExportToPdfAsync(); };

        BaseToolbar.ExitClicked += (s, e) => { CloseFormSafely(); };

        // بررسی دسترسی‌ها
        await BaseToolbar.AutoHideUnusedButtonsAsync();
    }

    /// <summary>
    /// اتصال رویدادهای جدول
    /// </summary>
    private void InitializeGridEvents()
    {
        BaseGridView.CellDoubleClick += BaseGridView_CellDoubleClick;
    }

    /// <summary>
    /// حذف گزینه‌هایی که کاربر به آن‌ها دسترسی ندارد
    /// </summary>
    private void HideButtonsWithoutPermissions()
    {
        // If PermissionService is null, every check gives false and all five buttons are hidden.
        bool add = Session.PermissionService?.Check(nameof(PermissionCatalog.AccVoucher_Add)) ?? false;
        bool edit = Session.PermissionService?.Check(nameof(PermissionCatalog.AccVoucher_Edit)) ?? false;
        bool delete = Session.PermissionService?.Check(nameof(PermissionCatalog.AccVoucher_Delete)) ?? false;
        bool manage = Session.PermissionService?.Check(nameof(PermissionCatalog.AccDocTypeManagement)) ?? false;
        bool excel = Session.PermissionService?.Check(nameof(PermissionCatalog.ExportToExcel)) ?? false;
        bool pdf = Session.PermissionService?.Check(nameof(PermissionCatalog.ExportToPDF)) ?? false;
        // Assigning Visible directly also turns a button back on when the permission is granted,
        // overriding what AutoHideUnusedButtonsAsync set.
        BaseToolbar.BtnAdd.Visible = add;
        BaseToolbar.BtnEdit.Visible = edit;
        BaseToolbar.BtnDelete.Visible = delete;
        BaseToolbar.BtnToExcel.Visible = excel;
        BaseToolbar.BtnToPDF.Visible = pdf;

        // اگر کاربر اصلاً دسترسی مدیریت ندارد
        if (!manage)
        {
            // Without the management permission, add, edit and delete stay hidden even when each
            // one is granted on its own; for example, add = true with manage = false still hides
            // BtnAdd. Excel and PDF visibility do not depend on it.
            BaseToolbar.BtnAdd.Visible =
            BaseToolbar.BtnEdit.Visible =
            BaseToolbar.BtnDelete.Visible = false;
        }
    }

    /// <summary>
    /// ساخت ستون‌های دستی DataGridView
    /// </summary>
    private void InitializeGrid()
    {
        // حذف ستون‌های قبلی برای جلوگیری از تکرار در صورت ری‌لود فرم
        BaseGridView.Columns.Clear();
        // No totals row is shown, because none of these columns is numeric in a way that should be
        // summed.
        BaseGridView.ColumnsToSum.Clear();
        BaseGridView.ShowTotals = false;
        // With auto-generation off, only the six columns below are shown; other view-model
        // properties such as Id and SortIndex stay out of the grid.
        BaseGridView.AutoGenerateColumns = false;

        var columns = new DataGridViewColumn[]
        {
            new DataGridViewTextBoxColumn
            {
                // Each column's Name equals its view-model property name, and DataPropertyName
                // uses the same name to bind the cell to that property.
                Name = nameof(AccDocTemplateViewModel.RowNumber),
                DataPropertyName = nameof(AccDocTemplateViewModel.RowNumber),
                HeaderText = ResKeys.grid_hdr_RowId,
                Width = 50,
                ReadOnly = true,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
            },
            new DataGridViewTextBoxColumn
            {
                Name = nameof(AccDocTemplateViewModel.Name),
                DataPropertyName = nameof(AccDocTemplateViewModel.Name),
                HeaderText = ResKeys.grid_hdr_TemplateName,
                Width = 300,
                ReadOnly = true
            },
            new DataGridViewTextBoxColumn
            {
                Name = nameof(AccDocTemplateViewModel.AccDocTypeName),
                DataPropertyName = nameof(AccDocTemplateViewModel.AccDocTypeName),
                HeaderText = ResKeys.grid_hdr_TemplateAccDocTypeName,
                Width = 250,
                ReadOnly = true
            },
            new DataGridViewTextBoxColumn
            {
                Name = nameof(AccDocTemplateViewModel.DetailCount),
                DataPropertyName = nameof(AccDocTemplateViewModel.DetailCount),
                HeaderText = ResKeys.grid_hdr_TempDetailCount,
                Width = 100,
                ReadOnly = true,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
            },
            new DataGridViewCheckBoxColumn
            {
                Name = nameof(AccDocTemplateViewModel.IsActive),
                DataPropertyName = nameof(AccDocTemplateViewModel.IsActive),
                HeaderText = ResKeys.grid_hdr_IsActive,
                Width = 70,
                ReadOnly = true,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
            },
            new DataGridViewTextBoxColumn
            {
                Name = nameof(AccDocTemplateViewModel.Description),
                DataPropertyName = nameof(AccDocTemplateViewModel.Description),
                HeaderText = ResKeys.grid_hdr_Remarks,
                Width = 400,
                ReadOnly = true
            },
        };

        // Columns appear in array order, but AllowUserToOrderColumns lets the user drag them into
        // a different order.
        BaseGridView.Columns.AddRange(columns);
    }

    #endregion

    #region --- Data Loading & Search ---
    /// <summary>
    /// تغییر عملکرد نمایش تمام یا مشاهده فعال ها
    /// </summary>
    /// <returns></returns>
    private async Task ShowItemChanged()
    {
        // The checkbox state is copied before reloading, because the query reads _ShowItem and not
        // the checkbox.
        _ShowItem = BaseToolbar.ChkShowItem.Checked;
        await LoadDataAsync();
    }

    /// <summary>
    /// بارگذاری یا به‌روزرسانی داده‌ها از دیتابیس
    /// </summary>
    private async Task LoadDataAsync()
    {
        // A disposed form is not loaded again, because the grid and the cursor it would update no
        // longer exist.
        if (_isRefreshing || IsDisposed) return;
        _isRefreshing = true;

        try
        {
            // The cursor goes back to Default in finally, whether the load succeeds, is cancelled
            // or fails.
            Cursor = Cursors.WaitCursor;
            await using DBContext dbContext = await _dbContextFactory.CreateDbContextAsync(_cts.Token);

            // فیلتر بر اساس شرکت و شعبه جاری
            var filtered = dbContext.AccDocTemplates
               .AsNoTracking()
               .Where(l => l.CompanyId == Session.Current.CompanyId && l.BranchId == Session.Current.BranchId);

            // The active filter is applied in the database query, so _fullList only ever holds
            // rows of one state, and switching the checkbox always needs a new query.
            if (_ShowItem)
                filtered = filtered.Where(e => e.IsActive);
            else
                filtered = filtered.Where(e => e.IsActive == false);
            // Sorting by SortIndex and then by Name is done in SQL; DetailCount is translated into
            // a count subquery, so the detail rows themselves are never loaded.
            var templates = await filtered
                .OrderBy(l => l.SortIndex)
                .ThenBy(l => l.Name)
                .Select(e => new
                {
                    e.Id,
                    e.Name,
                    e.AccDocTypeId,
                    e.Description,
                    e.IsActive,
                    e.SortIndex,
                    DetailCount = e.AccDocTemplateDetails.Count
                }).ToListAsync(_cts.Token);

            // The query awaits, so the form may have closed in the meantime; returning here leaves
            // the lists untouched.
            if (_cts.Token.IsCancellationRequested || IsDisposed)
                return;

            // تبدیل Entity به ViewModel
            _fullList = templates.Select((e, Index) => new AccDocTemplateViewModel
            {
                Id = e.Id,
                Name = e.Name,
                AccDocTypeName = AccDocTypeCache.GetById(e.AccDocTypeId!)?.Name ?? "",
                DetailCount = e.DetailCount,
                Description = e.Description,
                IsActive = e.IsActive,
                SortIndex = e.SortIndex,
                RowNumber = Index + 1
            }).ToList();

            // Reapplying the current search keeps a typed filter in effect after a reload.
            ApplyFilters();
        }
        catch (OperationCanceledException) { }
        catch (Exception ex)
        {
            // OperationCanceledException is caught separately above so that closing the form
            // during a load shows no error.
            AppLogger.LogError(ex, ResKeys.ErrorLoadingData);
            if (!IsDisposed)
            {
                CustomMessageBox.Show(
                    text: ResKeys.ErrorLoadingData + "\n" + ex.Message,
                    caption: ResKeys.CaptionError,
                    buttons: MessageBoxButtons.OK,
                    icon: MessageBoxIcon.Error);
            }
        }
        finally
        {
            _isRefreshing = false;
            Cursor = Cursors.Default;
        }
    }

    /// <summary>
    /// اعمال فیلتر جستجوی زنده روی داده‌های کش (UI Thread)
    /// </summary>
    private void ApplyFilters()
    {
        // Notifications are paused while clearing and refilling, so the grid redraws once at
        // ResetBindings instead of once per row.
        _bindingData.RaiseListChangedEvents = false;
        _bindingData.Clear();

        // The search ignores case and matches Name or Description; a null field counts as no
        // match. An empty search shows the whole of _fullList.
        var itemsToShow = string.IsNullOrEmpty(_searchText)
            ? _fullList
            : _fullList.Where(e =>
                (e.Name?.Contains(_searchText, StringComparison.OrdinalIgnoreCase) ?? false) ||
                (e.Description?.Contains(_searchText, StringComparison.OrdinalIgnoreCase) ?? false)).ToList();

        // بازسازی مجدد شماره سطر برای نمایش صحیح پس از فیلتر
        var rowIndex = 1;
        // RowNumber is written onto the same objects held in _fullList, so the numbers follow the
        // last filter; for example, if only the 3rd and 7th templates match "tax", they show as
        // rows 1 and 2.
        foreach (var item in itemsToShow)
        {
            item.RowNumber = rowIndex++;
            _bindingData.Add(item);
        }

        // Notifications must be turned back on before ResetBindings, or the grid would never learn
        // of the new contents.
        _bindingData.RaiseListChangedEvents = true;
        _bindingData.ResetBindings(); // نوتیفیکیشن یکباره به UI
    }

    /// <summary>
    /// فعال‌سازی تایمر جستجوی زنده (Throttling)
    /// </summary>
    private async Task PerformLiveSearchAsync()
    {
        try
        {
            // Returns quietly once the form has cancelled _cts, before waiting.
            _cts.Token.ThrowIfCancellationRequested();
            // Each text change waits 300 ms and then reads whatever text the box holds at that
            // moment, so the runs started by fast typing all apply the latest text.
            await Task.Delay(300, _cts.Token);

            _searchText = BaseToolbar.TxtLiveSearch.Text?.Trim() ?? string.Empty;
            ApplyFilters();
        }
        catch (OperationCanceledException) { }
    }


    /// <summary>
    /// پاک کردن متن جستجو و بازگشت به حالت نمایش کامل داده‌ها
    /// </summary>
    private void CancelSearch()
    {
        // The field is cleared directly as well, because ApplyFilters reads _searchText and not
        // the text box.
        BaseToolbar.TxtLiveSearch.Text = string.Empty;
        _searchText = string.Empty;
        ApplyFilters();
    }

    /// <summary>
    /// Delete and Enter get their special handling only while the grid, even when nested inside
    /// other controls, has focus; in other places these keys behave as usual.
    /// </summary>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        // 🔥 فقط وقتی grid فوکوس داره
        if (GetDeepActiveControl(this) == BaseGridView)
        {
            if (keyData == Keys.Delete)
            {
                // A hidden Delete button means no delete permission, so the key is swallowed by
                // returning true and nothing is deleted.
                if (!BaseToolbar.BtnDelete.Visible) return true;
                EventHandlerExtensions.RunSafe(DeleteTemplateAsync);
                return true;
            }
            // Enter opens the selected row in view mode, and returning true stops the grid from
            // moving the selection down a row.
            if (keyData == Keys.Enter)
            {
                if (BaseGridView.SelectedRows.Count > 0)
                {
                    // Column 0 is passed only to build the event arguments; ViewTemplateAsync uses
                    // just the row index.
                    EventHandlerExtensions.RunSafe(() => ViewTemplateAsync(
                        new DataGridViewCellEventArgs(0, BaseGridView.SelectedRows[0].Index)));
                }
                return true;
            }
        }
        return base.ProcessCmdKey(ref msg, keyData);
    }
    #endregion

    #region --- CRUD & Validation ---

    /// <summary>
    /// ثبت قالب جدید
    /// </summary>
    private async Task NewTemplateAsync()
    {
        try
        {
            // The list reloads only when the dialog returns OK, so a cancelled dialog leaves the
            // grid as it was.
            if (await FormDialogHelper.ShowDialogAsync(new FrmAccDocTemplate(_dbContextFactory, AppEnums.FormMode.New), owner: this)
                == DialogResult.OK)
                await LoadDataAsync();
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, ResKeys.ErrorOpeningNewForm);
            if (!IsDisposed)
            {
                CustomMessageBox.Show(
                    text: ResKeys.ErrorOpeningNewForm + "\n" + ex.Message,
                    caption: ResKeys.CaptionError,
                    buttons: MessageBoxButtons.OK,
                    icon: MessageBoxIcon.Error);
            }
        }
    }

    /// <summary>
    /// ویرایش قالب ثبت شده
    /// </summary>
    private async Task EditTemplateAsync()
    {
        // MultiSelect is off in the designer, so SelectedRows[0] is the only selected row.
        if (BaseGridView.SelectedRows.Count == 0)
        {
            CustomMessageBox.Show(
                text: ResKeys.Validation_SelectRowFirst,
                caption: ResKeys.CaptionWarning,
                buttons: MessageBoxButtons.OK,
                icon: MessageBoxIcon.Warning);
            return;
        }

        if (BaseGridView.SelectedRows[0].DataBoundItem is not AccDocTemplateViewModel  item) return;

        try
        {
            // The editor gets only the template Id and loads the record itself, since the grid
            // rows come from a no-tracking query.
            if (await FormDialogHelper.ShowDialogAsync(new FrmAccDocTemplate(_dbContextFactory, AppEnums.FormMode.Edit, item.Id), owner: this)
                == DialogResult.OK)
                await LoadDataAsync();
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, ResKeys.ErrorEditingRecord);
            if (!IsDisposed)
            {
                CustomMessageBox.Show(
                    text: ResKeys.ErrorEditingRecord + "\n" + ex.Message,
                    caption: ResKeys.CaptionError,
                    buttons: MessageBoxButtons.OK,
                    icon: MessageBoxIcon.Error);
            }
        }
    }

    /// <summary>
    /// حذف قالب از دیتابیس با مدیریت قیود کلید خارجی
    /// </summary>
    private async Task DeleteTemplateAsync()
    {
        if (BaseGridView.SelectedRows.Count == 0)
        {
            CustomMessageBox.Show(
                text: ResKeys.Validation_SelectRowFirst,
                caption: ResKeys.CaptionWarning,
                buttons: MessageBoxButtons.OK,
                icon: MessageBoxIcon.Warning);
            return;
        }
        // A row that is not bound to a view model ends the delete with no message.
        if (BaseGridView.SelectedRows[0].DataBoundItem is not AccDocTemplateViewModel item) return;

        // 2️⃣ تأیید کاربر
        var result = CustomMessageBox.Show(
            $"{ResKeys.Confirm_DeleteQuestion}{item.Name}{ResKeys.Question}",
            ResKeys.Confirm_Title,
            MessageBoxButtons.YesNo,
            MessageBoxIcon.Warning);
        if (result != DialogResult.Yes) return;

        // 3️⃣ اجرای عملیات با قفل دکمه برای جلوگیری از کلیک مجدد
        await ButtonHelper.RunSingleLockAsync(BaseToolbar.BtnDelete!, async () =>
        {
            try
            {
                await using DBContext dbContext = await _dbContextFactory.CreateDbContextAsync(_cts.Token);

                // The entity is fetched again in a new context because the grid rows are not
                // tracked; if another user removed it first, a not-found message is shown instead.
                var entity = await dbContext.AccDocTemplates.FirstOrDefaultAsync(m => m.Id == item.Id, _cts.Token);
                if (entity == null)
                {
                    CustomMessageBox.Show(
                        text: ResKeys.Msg_NRNF,
                        caption: ResKeys.CaptionError,
                        buttons: MessageBoxButtons.OK,
                        icon: MessageBoxIcon.Error);
                    return false;
                }

                dbContext.AccDocTemplates.Remove(entity);
                await dbContext.SaveChangesAsync(_cts.Token);
                // The list reloads before the success message, so the deleted row is already gone
                // when the message appears.
                await LoadDataAsync();
                DialogHelper.ShowSuccessAuto(ResKeys.Msg_DeleteSuccessful, ResKeys.OK);
                return true;
            }
            catch (DbUpdateException dbEx)
            {
                // A foreign-key failure on this named constraint becomes a user message saying the
                // template is linked to other tables; other database errors are left to
                // DbExceptionHelper's default handling.
                DbConstraintRule[] rules = [
                    DbConstraintRuleBuilder.For(
                        constraintName: DBConst.FK_DocTemplates_AccDetailType,
                        message: ResKeys.Msg_CannotDelete_LinkedToOtherTables)
                ];  
                DbExceptionHelper.Handle(
                    dbEx, rules,
                    logContext: $"DeleteVoucherType - Id:{item.Id} Name:{item.Name}");
                return false;
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, $"DeleteVoucherType - Id:{item.Id}");
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(
                        text: ResKeys.Msg_DeleteError + "\n" + ex.Message,
                        caption: ResKeys.CaptionError,
                        buttons: MessageBoxButtons.OK,
                        icon: MessageBoxIcon.Error);
                }
                return false;
            }
        });
    }

    /// <summary>
    /// دابل کلیک روی سطر برای مشاهده
    /// </summary>
    private void BaseGridView_CellDoubleClick(object? sender, DataGridViewCellEventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => ViewTemplateAsync(e));
    }

    /// <summary>
    /// نمایش قالب سطر انتخاب‌شده در حالت مشاهده
    /// </summary>
    private async Task ViewTemplateAsync(DataGridViewCellEventArgs e)
    {
        // RowIndex is -1 when the column header is double-clicked, and that case is ignored.
        if (e.RowIndex < 0 || BaseGridView.Rows[e.RowIndex].DataBoundItem is not AccDocTemplateViewModel item) return;

        try
        {
            // View mode does not reload the list afterwards, whatever the dialog returns.
            await FormDialogHelper.ShowDialogAsync(new FrmAccDocTemplate(_dbContextFactory, AppEnums.FormMode.View, item.Id), owner: this);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, ResKeys.Msg_DoubleClickDetailError);
            if (!IsDisposed)
            {
                CustomMessageBox.Show(
                    text: ResKeys.Msg_DoubleClickDetailError + "\n" + ex.Message,
                    caption: ResKeys.CaptionError,
                    buttons: MessageBoxButtons.OK,
                    icon: MessageBoxIcon.Error);
            }
        }
    }
    #endregion

    #region --- Export & Close ---
    /// <summary>
    /// انتقال داده‌ها به اکسل
    /// </summary>
    private void ExportToExcelAsync()
    {
        try
        {
            // Rows.Count reflects the current search filter, so an empty filtered grid also counts
            // as no data.
            if (BaseGridView.Rows.Count == 0)
            {
                CustomMessageBox.Show(
                    text: ResKeys.Msg_NoDataToExport,
                    caption: ResKeys.CaptionWarning,
                    buttons: MessageBoxButtons.OK,
                    icon: MessageBoxIcon.Warning);
                return;
            }

            // Slashes in the Persian date are replaced with dashes because "/" is not valid in a
            // file name; the same string then serves as the sheet name.
            var fileName = $"{DateTimeHelper.GetCurrentPersianDate().Replace("/", "-").Trim()}{ResKeys.Form_Title_AccDocTempList}";
            ExcelExportHelper.ExportToExcel(
                dataGridView: BaseGridView,
                fileName: $"{fileName}.xlsx",
                sheetName: fileName );
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, ResKeys.Msg_ExcelExportError);
            if (!IsDisposed)
            {
                CustomMessageBox.Show(
                    text: ResKeys.Msg_ExcelExportError + "\n" + ex.Message,
                    caption: ResKeys.CaptionError,
                    buttons: MessageBoxButtons.OK,
                    icon: MessageBoxIcon.Error);
            }
        }
    }

    /// <summary>
    /// رسم جدول و انتقال به PDF
    /// </summary>
    private void ExportToPdfAsync()
    {
        try
        {
            // QuestPDF needs a license type set before it generates a document, so this is
            // assigned before each export.
            QuestPDF.Settings.License = LicenseType.Community;
            QuestPdfExportHelper.ExportToPdf(
                dataGridView: BaseGridView,
                title: ResKeys.Form_Title_AccDocTempList); // fixedTable: the helper always writes one table
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, ResKeys.Msg_PdfExportError);
            if (!IsDisposed)
            {
                CustomMessageBox.Show(
                    text: ResKeys.Msg_PdfExportError + "\n" + ex.Message,
                    caption: ResKeys.CaptionError,
                    buttons: MessageBoxButtons.OK,
                    icon: MessageBoxIcon.Error);
            }
        }
    }

    /// <summary>
    /// بستن فرم
    /// </summary>
    private void CloseFormSafely()
    {
        if (IsDisposed) return;
        // Code that awaits this form as a dialog sees Cancel as its result.
        DialogResult = DialogResult.Cancel;
        Close();
    }
    #endregion

    #region --- Cleanup & Designer ---

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        try
        {
            // Cancelling first stops any running query, search delay or delete before the token
            // source is disposed.
            _cts.Cancel();
            _cts.Dispose();
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, ResKeys.Msg_ErrCloseTS);
        }
        
        base.OnFormClosing(e);
    }

    protected override void Dispose(bool disposing)
    {
        // components holds the designer-created container, if any; the grid and toolbar are
        // disposed by the base class as child controls.
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }
    #endregion
}
