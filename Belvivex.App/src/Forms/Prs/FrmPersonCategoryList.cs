/*
 * Shows one level of the person-category tree in a grid and lets the user add, view, edit, delete,
 * search, export and drill into child categories. Each form is built for one parent id, where null
 * means the root level. The constructor wires the toolbar and applies permissions, and the Load
 * event then builds the grid columns and runs LoadData. Every toolbar action opens its own
 * short-lived DBContext from the factory, and add, edit and delete end by calling LoadData so the
 * grid shows the saved state. LoadData and the live-search debounce each own a
 * CancellationTokenSource that is replaced on every call and cancelled when the form closes, so
 * only the newest load or search survives.
 */
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using QuestPDF.Infrastructure;
using System.ComponentModel;
using System.Data;

namespace Belvivex.App.Forms.Prs
{
    /// <summary>
    /// Each instance lists only the direct children of _parentId. Deeper levels are reached through
    /// the button column, which opens one window per level.
    /// </summary>
    public class FrmPersonCategoryList : BaseForm
    {


        #region Fields & Properties

        /// <summary>
        /// Parent whose children this form lists; null means categories with no parent. It is also
        /// stored as ParentId on categories added from this form.
        /// </summary>
        private readonly long? _parentId;

        /// <summary>
        /// Source for the load in progress. LoadData cancels and replaces it on each call, so a
        /// slower earlier query cannot bind its results over a newer one.
        /// </summary>
        private CancellationTokenSource? _cancellationTokenSource;
        /// <summary>
        /// Source for the pending 300 ms search delay. Each text change cancels the previous delay,
        /// so only the last pause in typing triggers a load.
        /// </summary>
        private CancellationTokenSource? _debounceCancellationTokenSource;
        /// <summary>
        /// Set while code clears the search box, so the live-search handler ignores that change and
        /// the caller runs a single LoadData itself.
        /// </summary>
        private bool _isResettingSearch = false;
        /// <summary>
        /// Every operation creates and disposes its own context from this factory instead of
        /// holding one context for the form's lifetime.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;

        private IContainer? components = null;
        private DataGridViewTotals DgvCategoryList;
        private BaseToolbar TblToolbar;

        #endregion

        #region Constructor & Initialization

        /// <summary>
        /// Toolbar wiring and permissions start here through RunWithHiddenLoading. The grid columns
        /// and the first data load wait for the Load event.
        /// </summary>
        public FrmPersonCategoryList(IDbContextFactory<DBContext> dbContextFactory, long? parentId = null)
        {
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            _parentId = parentId;  // اینجا ست می‌شه
            this.RunWithHiddenLoading(() => InitializeFormAsync(), ApplicationStrings.LoadingCategories);
            this.Load += FrmPersonCategoryList_Load;
        }

        /// <summary>
        /// Builds the columns before loading so the bound rows land in the defined columns. Any
        /// failure is logged and reported with the critical-error message unless the form is
        /// already disposed.
        /// </summary>
        private void FrmPersonCategoryList_Load(object sender, EventArgs e)
        {
            try
            {
                InitializeGrid();
                EventHandlerExtensions.RunSafe(() => LoadData(), ApplicationStrings.FrmPersonCategoryList_FrmPersonCategoryList_Load);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!this.IsDisposed)
                {
                    CustomMessageBox.Show(
                        ApplicationStrings.CategoryForm_FrmPersonCategoryList_Load_CriticalError + ex.Message,
                        ApplicationStrings.Form_Error_Title,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// SetupPermissions runs after AutoHideUnusedButtonsAsync, so for the five buttons it
        /// covers, its Visible values are the ones left in place.
        /// </summary>
        private async Task InitializeFormAsync()
        {
            await InitializeToolbarAsync();
            SetupPermissions();
        }

        /// <summary>
        /// Subscribes each toolbar event to its handler. This method is only reached from
        /// InitializeFormAsync, which only runs from the constructor, so each handler is attached a
        /// single time.
        /// </summary>
        private async Task InitializeToolbarAsync()
        {
            TblToolbar.AddClicked += BtnAdd_Click;
            TblToolbar.DeleteClicked += BtnDelete_Click;
            TblToolbar.ViewClicked += BtnView_Click;
            TblToolbar.EditClicked += BtnEdit_Click;
            TblToolbar.RefreshClicked += BtnRefresh_Click;
            TblToolbar.ToPDFClicked += BtnToPDF_Click;
            TblToolbar.ToExcelClicked += BtnToExcel_Click;
            TblToolbar.LiveSearchChanged += TxtLiveSearch_TextChanged;
            TblToolbar.CancelSearchClicked += BtnCancelSearch_Click;
            TblToolbar.ExitClicked += BtnExit_Click;
            await TblToolbar.AutoHideUnusedButtonsAsync();
        }

        #endregion

        #region Core Methods
        /// <summary>
        /// Reloads the grid from the database for the current parent and filters it by searchText,
        /// or by the toolbar's search box when searchText is null. While loading, the grid is
        /// disabled and unbound, which also makes both export buttons return early.
        /// </summary>
        private async Task LoadData(string? searchText = null)
        {
            // Cancelling the previous source stops an older load that is still awaiting its query.
            // Overlapping calls from typing, refresh or saves therefore cannot bind stale results.
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource?.Dispose();
            _cancellationTokenSource = new CancellationTokenSource();
            var cancellationToken = _cancellationTokenSource.Token;
            if (searchText == null)
                searchText = TblToolbar.TxtLiveSearch.Text;

            if (!this.IsDisposed) // ← فقط بررسی این شرط
            {
                DgvCategoryList.Enabled = false;
                DgvCategoryList.DataSource = null;
            }
            try
            {
                // The token is passed in so that a cancelled load stops while the context is being
                // created or the query is running.
                using var context = await _dbContextFactory.CreateDbContextAsync(cancellationToken);

                // Only direct children of _parentId are read, ordered by Id. With a null
                // _parentId, this selects the rows whose ParentId is null.
                var query = context.PersonCategories
              .Where(x => x.ParentId == _parentId)  // ← فیلتر اصلی
              .OrderBy(x => x.Id);

                var categories = await query.ToListAsync(cancellationToken);
                // This is checked again because cancellation may arrive after ToListAsync has
                // already returned its rows.
                cancellationToken.ThrowIfCancellationRequested();

                if (!this.IsDisposed)
                {
                    // Row numbers are assigned before the text filter, so they keep their position
                    // in the full list. For example, of five categories where only the second and
                    // fourth match, the grid shows numbers 2 and 4.
                    var rows = new List<object>();
                    long rowNumber = 1;
                    foreach (var category in categories)
                    {
                        rows.Add(new
                        {
                            ردیف = rowNumber++,
                            عنوان = category.Name,
                            نام_کامل = category.FullName,
                            توضیحات = category.Description ?? string.Empty,
                            وضعیت = category.IsActive,
                            شناسه = category.Id,
                            سطح = category.Level

                        });
                    }

                    // فیلتر متنی
                    if (!string.IsNullOrWhiteSpace(searchText))
                        rows = rows.Where(r =>
                            ((r.GetType().GetProperty("عنوان")?.GetValue(r) as string)?.Contains(searchText) ?? false) ||
                            ((r.GetType().GetProperty("توضیحات")?.GetValue(r) as string)?.Contains(searchText) ?? false)
                        ).ToList();


                    // The filter just above reads the Name and Description values through
                    // reflection and matches them with string.Contains, which is ordinal and
                    // case-sensitive, so "ab" does not match "AB". Whitespace-only text keeps
                    // every row.
                    var bindingList = new SortableBindingList<object>(rows);

                    // The form can be disposed while the query was running, so this is checked
                    // again before binding.
                    if (!this.IsDisposed)
                    {
                        DgvCategoryList.DataSource = bindingList;
                        // Alternating row colours are reapplied after each bind, using the form's
                        // current theme.
                        DgvCategoryList.SetupAlternatingRows(CurrentTheme);
                        DgvCategoryList.ClearSelection();
                    }


                }
            }
            catch (OperationCanceledException) { /* بی‌صدا لغو شد */ }
            catch (Exception ex)
            {
                // Cancellation was caught silently above, since it only means a newer load took
                // over. Other errors are shown when possible and always logged.
                if (!this.IsDisposed)
                    CustomMessageBox.Show(
                        ApplicationStrings.CategoryForm_LoadData_LoadError + ex.Message,
                        ApplicationStrings.Form_Error_Title,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                AppLogger.LogError(ex);
            }
            finally
            {
                // This runs after success, cancellation and error alike, so a failed load never
                // leaves the grid disabled.
                if (!this.IsDisposed)
                    DgvCategoryList.Enabled = true;
            }
        }
     

        /// <summary>
        /// Shows or hides five toolbar buttons based on the session's permission checks. Excel
        /// export is gated by its own permission, Excel_Person.
        /// </summary>
        private void SetupPermissions()
        {
            TblToolbar.BtnAdd.Visible = Session.PermissionService.Check(PermissionStrings.Sys_Create);
            TblToolbar.BtnDelete.Visible = Session.PermissionService.Check(PermissionStrings.Sys_Delete);
            TblToolbar.BtnView.Visible = Session.PermissionService.Check(PermissionStrings.Sys_View);
            TblToolbar.BtnEdit.Visible = Session.PermissionService.Check(PermissionStrings.Sys_Modify);
            TblToolbar.BtnToExcel.Visible = Session.PermissionService.Check(PermissionStrings.Excel_Person);
        }

        #endregion

        #region Event Handlers

        #region Toolbar Events

        #region Add

        /// <summary>
        /// Toolbar handlers stay synchronous and hand their async work to RunSafe, together with a
        /// context message.
        /// </summary>
        private void BtnAdd_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(
                () => HandleAddButtonClick(),
                ApplicationStrings.CategoryForm_BtnAdd_Click);
        }

        /// <summary>
        /// Prepares an unsaved category under _parentId and lets the user fill it in a modal
        /// dialog. Only after OK does it compute the hierarchy fields, save and reload. The context
        /// created here stays open across the dialog and later receives the Add.
        /// </summary>
        private async Task HandleAddButtonClick()
        {
            try
            {
                using var context = await _dbContextFactory.CreateDbContextAsync();
                var newCategory = new PersonCategories
                {
                    ParentId = _parentId,
                    Code = string.Empty,
                    Name = ApplicationStrings.NewGroup,
                    IsActive = true,
                    Description = string.Empty,
                    CompanyId = Session.Current.CompanyId,
                    BranchId = Session.Current.BranchId,
                    InsertedBy = Session.Current?.UserId ?? null,
                    UpdateVersion = 1
                };
                // The Any check keeps MaxAsync from running on an empty table; in that case the
                // new category simply gets SortIndex 1.
                bool anyCategory = await context.PersonCategories.AnyAsync();

                PersonCategories personCategories;
                if (anyCategory)
                {
                    // The maximum is taken over all categories, not just this parent's children,
                    // so indices grow across the whole table. With a highest SortIndex of 7
                    // anywhere, the new row gets 8; a null maximum yields 1.
                    var SortIndex = await context.PersonCategories.MaxAsync(x => x.SortIndex);

                    if (SortIndex is not null)
                        newCategory.SortIndex = SortIndex + 1;
                    else
                        newCategory.SortIndex = 1;
                    personCategories = newCategory;
                }
                else
                {
                    newCategory.SortIndex = 1;
                    personCategories = newCategory;
                }

                // The dialog receives the same object that is saved below, so any values it sets
                // on that object are the ones FullCode and FullName are built from.
                using var frmAdd = new FrmPersonCategory(personCategories, _dbContextFactory, true, false, _parentId);
                if (await frmAdd.ShowDialogAsync(this) == DialogResult.OK)
                {
                    try
                    {
                        // Hierarchy fields are derived from the parent. For example, parent
                        // FullCode 10 and Code 3 give FullCode 10-3, and parent Level 2 gives
                        // Level 3. A parent with no Level makes this category Level 1.
                        if (_parentId != null)
                        {
                            var parentCategory = await context.PersonCategories.FirstOrDefaultAsync(x => x.Id == _parentId);
                            if (parentCategory != null)
                            {
                                newCategory.FullCode = parentCategory.FullCode + "-" + newCategory.Code;
                                newCategory.FullName = parentCategory.FullName + "-" + newCategory.Name;
                                if (parentCategory.Level != null)
                                {
                                    var level = parentCategory.Level + 1;
                                    // Level is stored as a byte, so a parent at Level 255 cannot
                                    // receive a child, and the add is rejected with the depth
                                    // message.
                                    if (level > byte.MaxValue)
                                        throw new InvalidOperationException(ApplicationStrings.CategoryDepthExceeded);
                                    newCategory.Level = (byte)level;
                                }
                                else
                                {
                                    newCategory.Level = 1;
                                }
                            }
                            else
                            {
                                // A parent id that no longer exists aborts the save with the
                                // hierarchy error instead of inserting the category.
                                throw new InvalidOperationException(ApplicationStrings.CategoryHierarchyError);
                            }
                        }
                        else
                        {
                            // A root category's full values are just its own Code and Name, at
                            // Level 1.
                            newCategory.FullCode = newCategory.Code;
                            newCategory.FullName = newCategory.Name;
                            newCategory.Level = 1;
                        }
                        context.PersonCategories.Add(newCategory);
                        await context.SaveChangesAsync();
                        if (!this.IsDisposed) // ← فقط بررسی این شرط
                            await LoadData();
                    }
                    catch (Exception ex)
                    {
                        // The inner exception's message is preferred because exceptions from
                        // SaveChangesAsync typically wrap the provider's own error.
                        var errorMessage = ex.InnerException?.Message ?? ex.Message;
                        if (!this.IsDisposed)
                            CustomMessageBox.Show(ApplicationStrings.CategoryForm_SaveError + errorMessage, ApplicationStrings.Form_Error_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);

                        AppLogger.LogError(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                // This outer handler covers failures before or during the dialog, such as opening
                // the context or reading SortIndex.
                if (!this.IsDisposed) // ← فقط بررسی این شرط
                    CustomMessageBox.Show(ApplicationStrings.CategoryForm_BtnAdd_Click_AddError + ex.Message, ApplicationStrings.Form_Error_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);

                AppLogger.LogError(ex);
            }
        }

        #endregion Add

        #region Delete

        private void BtnDelete_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(
                () => HandleDeleteButtonClick(),
                ApplicationStrings.CategoryForm_BtnDelete_Click);
        }

        /// <summary>
        /// Reads the selected row's Id through reflection on a property named DataNameStrings.Id,
        /// loads that category and passes it on for deletion. No row, no such property, or an Id of
        /// zero or less ends silently.
        /// </summary>
        private async Task HandleDeleteButtonClick()
        {
            if (DgvCategoryList.CurrentRow is null || DgvCategoryList.CurrentRow.DataBoundItem is null)
                return;

            var selectedItem = DgvCategoryList.CurrentRow.DataBoundItem;
            long? id = (long?)(selectedItem.GetType().GetProperty(DataNameStrings.Id)?.GetValue(selectedItem, null));
            if (id is null || id <= 0) return;

            using var context = await _dbContextFactory.CreateDbContextAsync();
            var category = await context.PersonCategories.FirstOrDefaultAsync(c => c.Id == id.Value);
            if (category is not null)
                await DeleteCategoryAsync(context, category);
        }

        /// <summary>
        /// Deletes only after confirmation, and only a category that is nobody's parent and that no
        /// person refers to. The checks run in that order; each refusal shows its own message and
        /// leaves the data unchanged.
        /// </summary>
        private async Task DeleteCategoryAsync(DBContext context, PersonCategories category)
        {
            if (!DialogHelper.ShowQuestion(ApplicationStrings.CategoryForm_BtnDelete_ConfirmContent + category.Name + ApplicationStrings.CategorySelectItem, ApplicationStrings.Delete))
                return;

            try
            {
                // The category is looked up again by Id in this context, and if it no longer
                // exists, the not-found message is shown.
                var categoryDelete = await context.PersonCategories
                .FirstOrDefaultAsync(c => c.Id == category.Id);

                if (categoryDelete == null)
                {
                    if (!this.IsDisposed)
                        CustomMessageBox.Show(ApplicationStrings.CategoryForm_BtnDelete_NotFound, ApplicationStrings.Form_Error_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // A category that is still the parent of any row cannot be removed.
                var hasChildren = await context.PersonCategories
            .AnyAsync(c => c.ParentId == categoryDelete.Id);

                if (hasChildren)
                {
                    if (!this.IsDisposed)
                        CustomMessageBox.Show(ApplicationStrings.CategoryForm_BtnDelete_HasChildren, ApplicationStrings.Form_Error_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Checked against Persons.PersonCategoryId, so a category assigned to any person
                // is kept.
                var isUsed = await context.Persons
                    .AnyAsync(c => c.PersonCategoryId == categoryDelete.Id);

                if (isUsed)
                {
                    if (!this.IsDisposed)
                        CustomMessageBox.Show(ApplicationStrings.CategoryForm_BtnDelete_UsedInProducts, ApplicationStrings.Form_Error_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                context.PersonCategories.Remove(categoryDelete);
                await context.SaveChangesAsync();
                // The grid is reloaded before the success message, so it already reflects the
                // removal when the message appears.
                if (!this.IsDisposed)
                {
                    await LoadData();
                    CustomMessageBox.Show(ApplicationStrings.CategoryForm_BtnDelete_DeleteSuccess, ApplicationStrings.DeleteConfirmationTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Microsoft.EntityFrameworkCore.DbUpdateException ex)
            {
                // Database update failures get a fixed message without the exception text, while
                // the general handler below appends ex.Message.
                if (!this.IsDisposed)
                    CustomMessageBox.Show(ApplicationStrings.CategoryForm_BtnDelete_DbError, ApplicationStrings.Form_Error_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);

                AppLogger.LogError(ex);
            }
            catch (Exception ex)
            {
                if (!this.IsDisposed)
                    CustomMessageBox.Show(ApplicationStrings.CategoryForm_BtnDelete_Error + ex.Message, ApplicationStrings.Form_Error_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);

                AppLogger.LogError(ex);
            }
        }

        #endregion Delete

        #region View

        private void BtnView_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => HandleViewButtonClick(), ApplicationStrings.CategoryForm_BtnView_Click);
        }

        /// <summary>
        /// Loads the selected category by Id and shows it through ShowAsync, passing null as the
        /// parent id. Nothing opens if the row has no valid Id, the record is gone or the form is
        /// disposed.
        /// </summary>
        private async Task HandleViewButtonClick()
        {
            if (DgvCategoryList.CurrentRow is null || DgvCategoryList.CurrentRow.DataBoundItem is null)
                return;

            var selectedItem = DgvCategoryList.CurrentRow.DataBoundItem;
            long? id = (long?)(selectedItem.GetType().GetProperty(DataNameStrings.Id)?.GetValue(selectedItem, null));
            if (id is null || id <= 0) return;

            using var context = await _dbContextFactory.CreateDbContextAsync();
            var category = await context.PersonCategories.FirstOrDefaultAsync(i => i.Id == id);
            if (category is not null && !this.IsDisposed)
            {
                // ایجاد فرم جدید با رکورد انتخاب شده و readOnly = true
                using var frmView = new FrmPersonCategory(category, _dbContextFactory, false, true, null);
                await frmView.ShowAsync(this);
            }
        }

        #endregion View

        #region Edit

        private void BtnEdit_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => HandleEditButtonClick(), ApplicationStrings.Edit);
        }

        /// <summary>
        /// Follows the same selection and lookup steps as view and delete, then hands the tracked
        /// category to EditCategoryAsync together with the context that loaded it.
        /// </summary>
        private async Task HandleEditButtonClick()
        {
            if (DgvCategoryList.CurrentRow is null || DgvCategoryList.CurrentRow.DataBoundItem is null)
                return;

            var selectedItem = DgvCategoryList.CurrentRow.DataBoundItem;
            long? id = (long?)(selectedItem.GetType().GetProperty(DataNameStrings.Id)?.GetValue(selectedItem, null));
            if (id is null || id <= 0) return;

            using var context = await _dbContextFactory.CreateDbContextAsync();
            var category = await context.PersonCategories.FirstOrDefaultAsync(i => i.Id == id);
            if (category is not null)
                await EditCategoryAsync(context, category);
        }

        /// <summary>
        /// The dialog receives the entity tracked by this context. Whatever it changes on that
        /// object is saved by the single SaveChangesAsync below, along with the recomputed full
        /// values of the category and its whole subtree.
        /// </summary>
        private async Task EditCategoryAsync(DBContext context, PersonCategories category)
        {
            using var frmEdit = new FrmPersonCategory(category, _dbContextFactory, false, false, null);
            if (await frmEdit.ShowDialogAsync(this) == DialogResult.OK)
            {
                try
                {
                    // If the recorded parent cannot be found, FullCode, FullName and Level keep
                    // their current values and the save still proceeds.
                    if (category.ParentId != null)
                    {
                        var parentCategory = await context.PersonCategories.FirstOrDefaultAsync(x => x.Id == category.ParentId.Value);
                        if (parentCategory != null)
                            SetFullValuesFromParent(category, parentCategory);
                    }
                    else
                    {
                        category.FullCode = category.Code;
                        category.FullName = category.Name;
                        category.Level = 1;
                    }
                    // Child categories chain their full values from this one, so they are rebuilt too.
                    await UpdateChildHierarchyAsync(context, category);
                    // A single save after the recursive update commits the edited category and
                    // every descendant in one SaveChangesAsync call.
                    await context.SaveChangesAsync();
                    if (!this.IsDisposed)
                        await LoadData();
                }
                catch (Exception ex)
                {
                    if (!this.IsDisposed)
                        CustomMessageBox.Show(ApplicationStrings.CategoryForm_SaveError + ex.Message, ApplicationStrings.Form_Error_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    AppLogger.LogError(ex);
                }
            }
        }

        /// <summary>
        /// Walks the subtree depth-first, running one query per category. Each child is rebuilt
        /// from its just-updated parent before its own children are visited, so renaming root A to
        /// B turns FullName A-x into B-x and A-x-y into B-x-y.
        /// </summary>
        private static async Task UpdateChildHierarchyAsync(DBContext context, PersonCategories parent)
        {
            var children = await context.PersonCategories.Where(x => x.ParentId == parent.Id).ToListAsync();
            foreach (var child in children)
            {
                SetFullValuesFromParent(child, parent);
                await UpdateChildHierarchyAsync(context, child);
            }
        }

        /// <summary>
        /// Joins the parent's FullCode and FullName to this category's own Code and Name with a
        /// dash, and sets Level one deeper. Here a level past 255 becomes 1 rather than throwing,
        /// and a parent without a Level also gives 1.
        /// </summary>
        private static void SetFullValuesFromParent(PersonCategories category, PersonCategories parent)
        {
            category.FullCode = parent.FullCode + "-" + category.Code;
            category.FullName = parent.FullName + "-" + category.Name;
            if (parent.Level != null)
            {
                var level = parent.Level + 1;
                category.Level = level > byte.MaxValue ? 1 : (byte)level;
            }
            else
            {
                category.Level = 1;
            }
        }

        #endregion Edit

        #region ExportPDF

        /// <summary>
        /// Does nothing while the grid is disabled, that is, while LoadData is running.
        /// </summary>
        private void BtnToPDF_Click(object? sender, EventArgs e)
        {
            if (!DgvCategoryList.Enabled) return;
            try
            {
                // تنظیم لایسنس QuestPDF
                QuestPDF.Settings.License = LicenseType.Community;
                // اجرای متد داخلی
                QuestPdfExportHelper.ExportToPdf(
                    DgvCategoryList,
                    ReportDesigningStrings.CategoriesList
                );
            }
            catch (Exception ex)
            {
                // PDF errors are shown to the user but, unlike Excel export errors, are not
                // logged.
                if (!this.IsDisposed) // ← فقط بررسی این شرط
                    CustomMessageBox.Show(ApplicationStrings.CategoryForm_BtnToPDF_Click_GeneratePDFError + ex.Message, ApplicationStrings.Form_Error_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion ExportPDF

        #region ExportToExcel

        /// <summary>
        /// The file name is today's Persian date with DataNameStrings.Slash replaced by
        /// DataNameStrings.MinusSign, followed by the category export suffix. The extension is
        /// added for the file name, and the bare name is passed as the third argument.
        /// </summary>
        private void BtnToExcel_Click(object? sender, EventArgs e)
        {
            if (!DgvCategoryList.Enabled) return;
            try
            {
                // An empty grid stops here with a warning instead of producing an empty file.
                if (DgvCategoryList.Rows.Count == 0)
                {
                    CustomMessageBox.Show(ApplicationStrings.ExportNoDataMessage, ApplicationStrings.ExportNoDataTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                string fileName =
                DateTimeHelper.GetCurrentPersianDate().Replace(DataNameStrings.Slash, DataNameStrings.MinusSign).Trim() + ApplicationStrings.CategoryExcelExport;

                ExcelExportHelper.ExportToExcel(
                DgvCategoryList,
               fileName + ApplicationStrings.ExcelFileExtension,
                fileName
                );
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);

                if (!this.IsDisposed) // ← فقط بررسی این شرط
                    CustomMessageBox.Show(
                        ApplicationStrings.CategoryForm_BtnToExcel_Click_ExportError + ex.Message,
                        ApplicationStrings.Form_Error_Title,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
            }
        }

        #endregion ExportToExcel

        #region Refresh

        private void BtnRefresh_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => HandleRefreshButtonClick(), ApplicationStrings.CategoryForm_BtnRefresh_Click);
        }

        /// <summary>
        /// Clears the search box with _isResettingSearch set, so any live-search event raised by
        /// the change returns at once, then runs one unfiltered LoadData. The flag is reset in
        /// finally, even if setting Text throws.
        /// </summary>
        private async Task HandleRefreshButtonClick()
        {
            _isResettingSearch = true;
            try
            {
                TblToolbar.TxtLiveSearch.Text = string.Empty;
            }
            finally { _isResettingSearch = false; }
            await LoadData();
        }

        #endregion Refresh

        #region Exit

        /// <summary>
        /// Closing triggers OnFormClosing, which cancels any pending load and search.
        /// </summary>
        private void BtnExit_Click(object? sender, EventArgs e)
        {
            Close();
        }

        #endregion Exit

        #endregion Toolbar Events

        #region Search Events

        #region LiveSearch

        private void TxtLiveSearch_TextChanged(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => HandleLiveSearchTextChanged(), ApplicationStrings.CategoryForm_TxtLiveSearch_TextChanged);
        }

        /// <summary>
        /// Debounces typing: every change cancels the previous wait and starts a new 300 ms delay.
        /// Typing three letters within 300 ms therefore triggers a single LoadData, after the last
        /// one. A cancelled wait ends quietly in the catch below.
        /// </summary>
        private async Task HandleLiveSearchTextChanged()
        {
            if (_isResettingSearch)
                return; // جلوگیری از Search مجدد

            // Debounce طولانی‌تر برای جلوگیری از Lock
            _debounceCancellationTokenSource?.Cancel();
            _debounceCancellationTokenSource?.Dispose();
            _debounceCancellationTokenSource = new CancellationTokenSource();
            var cancellationToken = _debounceCancellationTokenSource.Token;

            try
            {
                await Task.Delay(300, cancellationToken);
                cancellationToken.ThrowIfCancellationRequested();
                await LoadData();
            }
            catch (OperationCanceledException) { }
        }

        #endregion LiveSearch

        #region Cancel Search

        private void BtnCancelSearch_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => HandleCancelSearchButtonClick(), ApplicationStrings.CategoryForm_CancelSearch_Error);
        }

        /// <summary>
        /// Uses the same reset sequence as refresh: the flag suppresses the search event during
        /// clearing, then one unfiltered LoadData follows.
        /// </summary>
        private async Task HandleCancelSearchButtonClick()
        {
            _isResettingSearch = true;
            try
            {
                TblToolbar.TxtLiveSearch.Text = string.Empty;
            }
            finally { _isResettingSearch = false; }
            await LoadData();
        }

        #endregion Cancel Search

        #endregion Search Events

        #region Form Events

        /// <summary>
        /// Unhooks the drill-down handler, then cancels, disposes and nulls both token sources
        /// before base processing. Nulling them means later cleanup finds no old source to cancel.
        /// Errors in this cleanup are ignored so closing always proceeds.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                // حذف ایمن event handler
                DgvCategoryList.CellContentClick -= DgvCategoryList_CellContentClick;

                //ایمن سازی disposal
                _cancellationTokenSource?.Cancel();
                _cancellationTokenSource?.Dispose();
                _cancellationTokenSource = null;

                _debounceCancellationTokenSource?.Cancel();
                _debounceCancellationTokenSource?.Dispose();
                _debounceCancellationTokenSource = null;
            }
            catch
            {
                // خطاها را نادیده بگیرید
            }

            base.OnFormClosing(e);
        }


        /// <summary>
        /// Disposes the component container only on managed disposal and when it exists, then lets
        /// the base form dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Form Events 
        #endregion
        #region UI Initialization

        /// <summary>
        /// Defines the grid's columns by hand. Existing columns are cleared and auto-generation is
        /// off, so only the seven listed columns and the drill-down button column appear, each data
        /// column bound by DataPropertyName.
        /// </summary>
        private void InitializeGrid()
        {
            // The Id column is also registered in the grid's PermanentlyHiddenColumns, on top of
            // being created invisible below.
            DgvCategoryList.PermanentlyHiddenColumns.Add(DataNameStrings.Id);
            DgvCategoryList.ShowTotals = false;
            DgvCategoryList.Columns.Clear();
            DgvCategoryList.AutoGenerateColumns = false;
            DgvCategoryList.AllowUserToAddRows = false;
            DgvCategoryList.ReadOnly = true;
            DgvCategoryList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            var columns = new[]
            {
                (Name: DataNameStrings.Row,Header: ApplicationStrings.Row,Width: 50,Align: FormatConstants.AlignmentMiddleCenter),
                (Name: DataNameStrings.PersonCategory,Header: ApplicationStrings.Group,Width:200,Align: FormatConstants.AlignmentMiddleRight),
                (Name: DataNameStrings.PersonCategoryFull,Header: ApplicationStrings.FullName,Width:350,Align: FormatConstants.AlignmentMiddleRight),
                (Name: DataNameStrings.Description,Header: ApplicationStrings.Description,Width:350,Align: FormatConstants.AlignmentMiddleRight),
                (Name: DataNameStrings.IsActive,Header: ApplicationStrings.IsActive,Width:50,Align: FormatConstants.AlignmentCenter),
                (Name: DataNameStrings.Level,Header: ApplicationStrings.Level,Width:50,Align: FormatConstants.AlignmentMiddleCenter),
                (Name:DataNameStrings.Id,Header: DataNameStrings.Id,Width: 0,Align: FormatConstants.AlignmentMiddleCenter),

            };

            // IsActive becomes a check-box column and every other entry a text column. A width of
            // 0 marks a column as hidden, which here applies only to Id.
            foreach (var col in columns)
            {
                if (col.Name == DataNameStrings.IsActive)
                {
                    DgvCategoryList.Columns.Add(new DataGridViewCheckBoxColumn
                    {
                        Name = col.Name,
                        HeaderText = col.Header,
                        Width = col.Width,
                        DataPropertyName = col.Name,
                        Visible = col.Width > 0,
                    });
                }
                else
                {
                    DgvCategoryList.Columns.Add(new DataGridViewTextBoxColumn
                    {
                        Name = col.Name,
                        HeaderText = col.Header,
                        Width = Math.Max(col.Width, 5), // a hidden (0) column at the grid's minimum width
                        DataPropertyName = col.Name,
                        Visible = col.Width > 0,
                    });
                };
            }
            // Button column that shows the same text on every row. Clicking it opens that row's
            // children in a new list.
            var btnChildCategory = new DataGridViewButtonColumn
            {
                Name = DataNameStrings.ButtonChildCategory,
                HeaderText = ApplicationStrings.Group_FaTitle,
                Text = ApplicationStrings.ShowAllFileText,
                UseColumnTextForButtonValue = true,
                Width = 80
            };
            DgvCategoryList.Columns.Add(btnChildCategory);

            // رویداد کلیک
            DgvCategoryList.CellContentClick -= DgvCategoryList_CellContentClick;
            // Removing before adding leaves exactly one subscription, since InitializeComponent
            // has already attached this handler once.
            DgvCategoryList.CellContentClick += DgvCategoryList_CellContentClick;
        }

        /// <summary>
        /// Only clicks on the button column of a data row open a child list; header clicks have
        /// RowIndex -1 and are ignored.
        /// </summary>
        private void DgvCategoryList_CellContentClick(object? sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;

            // ستون دکمه هر فیلتر
            if (e.ColumnIndex == DgvCategoryList.Columns[DataNameStrings.ButtonChildCategory].Index)
            {
                var _linkedRow = DgvCategoryList.Rows[e.RowIndex].DataBoundItem;
                long? id = (long?)_linkedRow?.GetType().GetProperty(DataNameStrings.Id)?.GetValue(_linkedRow, null);
                if (id is null || id <= 0) return;

                // The child list is shown modeless and owned by this form, with the clicked row's
                // Id as its parent. Each level opens its own window, and several can be open at
                // once.
                var frmChild = new FrmPersonCategoryList(_dbContextFactory,id);
                frmChild.Show(this);
            }
        }

        /// <summary>
        /// Creates the grid and toolbar and sets their styles, sizes and anchors. BeginInit/EndInit
        /// and SuspendLayout/ResumeLayout bracket the setup so layout runs once at the end. Both
        /// controls are right-to-left, and the grid sits below the toolbar and stretches with the
        /// form.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle columnHeadersCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeadersCellStyle = new DataGridViewCellStyle();
            DgvCategoryList = new DataGridViewTotals();
            TblToolbar = new BaseToolbar();
            ((ISupportInitialize)DgvCategoryList).BeginInit();
            SuspendLayout();
            // 
            // DgvCategoryList
            // 
            DgvCategoryList.AllowUserToAddRows = false;
            DgvCategoryList.AllowUserToOrderColumns = true;
            DgvCategoryList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            DgvCategoryList.BackgroundColor = Color.FromArgb(127, 179, 201);
            DgvCategoryList.BorderStyle = BorderStyle.None;
            columnHeadersCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            columnHeadersCellStyle.BackColor = Color.FromArgb(32, 81, 90);
            columnHeadersCellStyle.Font = new Font(DefaultFont.FontFamily, 10F, FontStyle.Bold);
            columnHeadersCellStyle.ForeColor = Color.White;
            columnHeadersCellStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeadersCellStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeadersCellStyle.WrapMode = DataGridViewTriState.True;
            DgvCategoryList.ColumnHeadersDefaultCellStyle = columnHeadersCellStyle;
            DgvCategoryList.ColumnHeadersHeight = 32;
            DgvCategoryList.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = Color.FromArgb(232, 240, 242);
            defaultCellStyle.Font = new Font(DefaultFont.FontFamily, 9.2F);
            defaultCellStyle.ForeColor = Color.FromArgb(26, 46, 53);
            defaultCellStyle.SelectionBackColor = Color.SteelBlue;
            defaultCellStyle.SelectionForeColor = Color.White;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            DgvCategoryList.DefaultCellStyle = defaultCellStyle;
            DgvCategoryList.EnableHeadersVisualStyles = false;
            DgvCategoryList.Font = new Font(DefaultFont.FontFamily, 9.2F);
            DgvCategoryList.Location = new Point(0, 31);
            DgvCategoryList.Name = nameof(DgvCategoryList);
            DgvCategoryList.RightToLeft = RightToLeft.Yes;
            rowHeadersCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeadersCellStyle.BackColor = Color.FromArgb(32, 81, 90);
            rowHeadersCellStyle.Font = new Font(DefaultFont.FontFamily, 9.2F);
            rowHeadersCellStyle.ForeColor = Color.White;
            rowHeadersCellStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeadersCellStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeadersCellStyle.WrapMode = DataGridViewTriState.True;
            DgvCategoryList.RowHeadersDefaultCellStyle = rowHeadersCellStyle;
            DgvCategoryList.RowHeadersWidth = 20;
            DgvCategoryList.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            DgvCategoryList.Size = new Size(884, 431);
            DgvCategoryList.TabIndex = 13;
            DgvCategoryList.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            DgvCategoryList.TotalRowFont = new Font(DefaultFont.FontFamily, 9.2F);
            DgvCategoryList.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            DgvCategoryList.TotalRowHeight = 25;
            DgvCategoryList.CellContentClick += DgvCategoryList_CellContentClick;
            // 
            // TblToolbar
            // 
            TblToolbar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            TblToolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            TblToolbar.BackColor = Color.FromArgb(232, 240, 242);
            TblToolbar.Font = new Font(DefaultFont.FontFamily, 9.2F);
            TblToolbar.ForeColor = Color.FromArgb(26, 46, 53);
            TblToolbar.Location = new Point(0, 1);
            TblToolbar.Margin = new Padding(0);
            TblToolbar.MinimumSize = new Size(500, 24);
            TblToolbar.Name = nameof(TblToolbar);
            TblToolbar.RightToLeft = RightToLeft.Yes;
            TblToolbar.Size = new Size(884, 27);
            TblToolbar.TabIndex = 14;
            // 
            // FrmPersonCategoryList
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(884, 461);
            Controls.Add(TblToolbar);
            Controls.Add(DgvCategoryList);
            MinimumFormSize = new Size(900, 500);
            MinimumSize = new Size(900, 500);
            Name = nameof(FrmPersonCategoryList);
            Text = ApplicationStrings.FrmPersonCategoryList_Title;
            ((ISupportInitialize)DgvCategoryList).EndInit();
            ResumeLayout(false);
        }

        #endregion UI Initialization
    }
}
