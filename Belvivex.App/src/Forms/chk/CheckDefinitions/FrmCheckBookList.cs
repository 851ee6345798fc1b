/*
 * Lists check books in a grid and lets the user add, edit, view and delete them, export the list
 * to PDF or Excel, and open a book's pages. The constructor wires the toolbar events and applies
 * permissions, and the Load event builds the grid columns and runs the first load. Every toolbar
 * action runs through EventHandlerExtensions.RunSafe, opens its own short-lived DBContext from the
 * factory and ends by calling LoadDataAsync to rebind the grid. Adding or editing a book also
 * creates any check pages its serial range still lacks. Live search is debounced and cancellable
 * through two CancellationTokenSource fields, which OnFormClosing cancels so pending loads stop.
 */
using ClosedXML.Excel;
using DocumentFormat.OpenXml.Bibliography;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms;
using Belvivex.App.Forms.Common;
using Belvivex.App.Properties;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using QuestPDF.Infrastructure;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.Chk.CheckDefinitions
{
    /// <summary>
    /// WinForms list form built on BaseForm; the grid and toolbar are created in
    /// InitializeComponent and driven by the handlers below.
    /// </summary>
    public class FrmCheckBookList : BaseForm
    {
        public FrmCheckBookList (IDbContextFactory<DBContext> dbContextFactory)
        {
            // The controls must exist before InitializeFormAsync subscribes to baseToolbar events,
            // so InitializeComponent runs first.
            InitializeComponent();
            this.dbContextFactory = dbContextFactory;
            // Toolbar wiring and permission checks run behind a loading indicator, while the grid
            // columns and the first data load wait for the Load event.
            this.RunWithHiddenLoading(() => InitializeFormAsync(), Constants.PersianStrings.Loading);
            this.Load += FrmCheckBookList_Load;
        }
        #region Toolbar Setup
        /// <summary>
        /// Columns are built before the first load because LoadDataAsync binds to them by
        /// DataPropertyName; the load runs through RunSafe, so its own failures do not reach the
        /// catch below.
        /// </summary>
        private void FrmCheckBookList_Load (object? sender, EventArgs e)
        {
            try
            {
                SetupGrid();
                EventHandlerExtensions.RunSafe(() => LoadDataAsync(), Constants.PersianStrings.ErrorLoadingData);
            }
            catch (Exception ex)
            {
                // Reached only if SetupGrid throws; the message is skipped once the form is
                // disposed, since showing it would need a live owner.
                AppLogger.LogError(ex);
                if (!IsDisposed)
                    CustomMessageBox.Show(Constants.PersianStrings.ErrorLoadingData + ex.Message, Constants.PersianStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Order matters here: InitializeAsync ends with the toolbar's own automatic hiding, and
        /// HideUnusedToolbarButtons then applies permissions on top of that result.
        /// </summary>
        private async Task InitializeFormAsync ()
        {
            await InitializeAsync();
            HideUnusedToolbarButtons();
        }
        private async Task InitializeAsync ()
        {
            // Each handler below only forwards to an async method through RunSafe, which takes an
            // error caption for failures.
            this.baseToolbar.AddClicked += this.BaseToolbar_AddClicked;
            this.baseToolbar.DeleteClicked += this.BaseToolbar_DeleteClicked;
            this.baseToolbar.ViewClicked += this.BaseToolbar_ViewClicked;
            this.baseToolbar.EditClicked += this.BaseToolbar_EditClicked;
            this.baseToolbar.RefreshClicked += this.BaseToolbar_RefreshClicked;
            this.baseToolbar.ToPDFClicked += this.BaseToolbar_ToPDFClicked;
            this.baseToolbar.ToExcelClicked += this.BaseToolbar_ToExcelClicked;

            this.baseToolbar.LiveSearchChanged += this.BaseToolbar_LiveSearchChanged;
            this.baseToolbar.CancelSearchClicked += this.BaseToolbar_CancelSearchClicked;
            this.baseToolbar.ExitClicked += this.BaseToolbar_ExitClicked;

            // Awaited before HideUnusedToolbarButtons, so the permission-based Visible values set
            // there are the ones that stay.
            await baseToolbar.AutoHideUnusedButtonsAsync();
        }
        private void BaseToolbar_AddClicked (object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => AddAsync(), Constants.PersianStrings.Error);
        }
        private void BaseToolbar_DeleteClicked (object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => DeleteAsync(), Constants.PersianStrings.Error);
        }
        private void BaseToolbar_ViewClicked (object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => ViewAsync(), Constants.PersianStrings.Error);
        }
        private void BaseToolbar_EditClicked (object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => EditAsync(), Constants.PersianStrings.Error);
        }
        private void BaseToolbar_RefreshClicked (object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => RefreshAsync(), Constants.PersianStrings.ErrorLoadingData);
        }
        private void BaseToolbar_LiveSearchChanged (object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => LiveSearchAsync(), Constants.PersianStrings.ErrorLoadingData);
        }
        private void BaseToolbar_CancelSearchClicked (object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => CancelSearchAsync(), Constants.PersianStrings.ErrorLoadingData);
        }
        /// <summary>
        /// Clears the search box and reloads the full list, which makes Refresh and CancelSearch do
        /// the same work.
        /// </summary>
        private async Task RefreshAsync ()
        {
            // If clearing the text raises LiveSearchChanged, this flag makes LiveSearchAsync
            // return at once, so the only load is the direct one after the finally block and no
            // debounced second load follows.
            this._isRefreshing = true;
            try
            {
                baseToolbar.TxtLiveSearch.Text = string.Empty;
            }
            finally
            {
                this._isRefreshing = false;
            }

            await LoadDataAsync();
        }
        /// <summary>
        /// Five buttons are gated by CheckBook permissions; PDF export, refresh, search and exit
        /// are not touched here.
        /// </summary>
        private void HideUnusedToolbarButtons ()
        {
            baseToolbar.BtnAdd.Visible = PermissionService.Check(ActivityInfo.CheckBook.Add);
            baseToolbar.BtnDelete.Visible = PermissionService.Check(ActivityInfo.CheckBook.Delete);
            baseToolbar.BtnView.Visible = PermissionService.Check(ActivityInfo.CheckBook.View);
            baseToolbar.BtnEdit.Visible = PermissionService.Check(ActivityInfo.CheckBook.Edit);
            baseToolbar.BtnToExcel.Visible = PermissionService.Check(ActivityInfo.CheckBook.ToExcel);
        }
        /// <summary>
        /// The selected row is bound to an anonymous projection from LoadDataAsync, so Id is read
        /// by reflection; rows with no current selection, no bound item or a non-positive Id are
        /// ignored.
        /// </summary>
        private async Task EditAsync ()
        {
            if (this.dgvDataList.CurrentRow == null)
                return;

            var boundItem = this.dgvDataList.CurrentRow.DataBoundItem;
            if (boundItem == null)
                return;

            long id = (long)boundItem.GetType().GetProperty("Id")!.GetValue(boundItem)!;
            if (id <= 0)
                return;

            // The book is loaded with tracking into a context that EditCheckBookAsync then uses to
            // save, so changes the dialog makes to this instance are persisted by that context.
            await using var db = await dbContextFactory.CreateDbContextAsync();
            var entityOrDto = await db.CheckBooks
                .Include(x => x.InsertedByNavigation)
                .Include(x => x.UpdatedByNavigation)
                .Include(x => x.BankAccount)
                .FirstOrDefaultAsync(x => x.Id == id);

            if (entityOrDto == null)
                return;

            await EditCheckBookAsync(db, entityOrDto);
        }
        /// <summary>
        /// After OK, SaveChangesAsync writes changes to the tracked book, and
        /// CreateMissingPagesAsync then adds pages if PagesCount grew. Cancel skips both, so
        /// nothing is saved.
        /// </summary>
        private async Task EditCheckBookAsync (DBContext db, CheckBooks entityOrDto)
        {
            using var frm = new FrmCheckBook(entityOrDto, dbContextFactory, false, false);
            if (await FormDialogHelper.ShowDialogAsync(frm, this) == DialogResult.OK)
            {
                try
                {
                    // The same context that loaded the book must save it; a new context would not
                    // be tracking the entity and would write nothing.
                    await db.SaveChangesAsync();
                    // Runs after the save so that the page serials and count come from the book's
                    // stored values.
                    await CreateMissingPagesAsync(db, entityOrDto);

                    if (!this.IsDisposed)
                        await LoadDataAsync();
                }
                catch (Exception ex)
                {
                    // Any failure in the save, the page creation or the reload ends here; the
                    // error is shown only while the form is alive and is always logged.
                    if (!this.IsDisposed)
                        CustomMessageBox.Show(Constants.PersianStrings.WarningDuplicatedLoginName + ex.Message, Constants.PersianStrings.Error,
                                          MessageBoxButtons.OK, MessageBoxIcon.Error);
                    AppLogger.LogError(ex);
                }
            }
        }
        /// <summary>
        /// Same selection and lookup steps as EditAsync, but the dialog opens with its final flag
        /// set to true and nothing is saved afterwards.
        /// </summary>
        private async Task ViewAsync ()
        {
            if (this.dgvDataList.CurrentRow == null)
                return;

            var boundItem = this.dgvDataList.CurrentRow.DataBoundItem;
            if (boundItem == null)
                return;

            long id = (long)boundItem.GetType().GetProperty("Id")!.GetValue(boundItem)!;
            if (id <= 0)
                return;

            await using var db = await dbContextFactory.CreateDbContextAsync();
            var entityOrDto = await db.CheckBooks
                .Include(x => x.InsertedByNavigation)
                .Include(x => x.UpdatedByNavigation)
                .Include(x => x.BankAccount)
                .FirstOrDefaultAsync(x => x.Id == id);

            // The form may have been closed during the database round trip, so no dialog is opened
            // once it is disposed.
            if (entityOrDto == null || this.IsDisposed)
                return;

            using var frm = new FrmCheckBook(entityOrDto, dbContextFactory, false, true);
            await frm.ShowAsync(this);
        }
        /// <summary>
        /// Opens the pages list for the selected book without a modal wait, owned by this form, so
        /// the list stays usable.
        /// </summary>
        private void BtnCheckPages_Click (object? sender, EventArgs e)
        {
            if (this.dgvDataList.CurrentRow == null)
                return;

            var boundItem = this.dgvDataList.CurrentRow.DataBoundItem;
            if (boundItem == null)
                return;

            long id = (long)boundItem.GetType().GetProperty("Id")!.GetValue(boundItem)!;
            if (id > 0)
            {
                FrmCheckPagesList frm = new FrmCheckPagesList(id, this.dbContextFactory);
                frm.Show(this);
            }
        }
        /// <summary>
        /// Reads the Id as a nullable long, so a row whose Id is null is skipped here rather than
        /// failing the cast.
        /// </summary>
        private async Task DeleteAsync ()
        {
            if (this.dgvDataList.CurrentRow == null)
                return;

            var boundItem = this.dgvDataList.CurrentRow.DataBoundItem;
            if (boundItem == null)
                return;

            long? id = (long?)boundItem.GetType().GetProperty("Id")!.GetValue(boundItem);
            if (!id.HasValue || id.Value <= 0)
                return;

            await using var db = await dbContextFactory.CreateDbContextAsync();
            // The book is loaded without its navigation properties because deletion only needs its
            // key and Name.
            var entity = await db.CheckBooks.FirstOrDefaultAsync(x => x.Id == id.Value);

            if (entity == null)
                return;

            await DeleteCheckBookAsync(db, entity);
        }
        /// <summary>
        /// Asks for confirmation, then removes the book's check pages and the book in one
        /// transaction, so a failure leaves both in place.
        /// </summary>
        private async Task DeleteCheckBookAsync (DBContext db, CheckBooks entity)
        {
            if (!DialogHelper.ShowQuestion($"آیا از حذف رکورد '{entity.Name}' اطمینان دارید؟", "حذف رکورد"))
                return;

            await using var transaction = await db.Database.BeginTransactionAsync();
            try
            {
                // Pages are loaded and removed explicitly in the same SaveChanges as the book, so
                // the delete succeeds without relying on database cascade rules.
                var checkPagesList = await db.CheckPages
                    .Where(x => x.CheckBookId == entity.Id)
                    .ToListAsync();

                if (checkPagesList.Count != 0)
                {
                    db.CheckPages.RemoveRange(checkPagesList);
                }
                db.CheckBooks.Remove(entity);
                // A single SaveChanges writes both the page and book deletes; the commit then
                // makes them permanent together.
                await db.SaveChangesAsync();
                await transaction.CommitAsync();

                if (!this.IsDisposed)
                {
                    // The grid reloads before the success message, so the row is already gone when
                    // the user sees it.
                    await LoadDataAsync();
                    CustomMessageBox.Show(Constants.PersianStrings.SuccessDelete, Constants.PersianStrings.Success, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
               
            }
            catch (Exception ex)
            {
                // Rolls back everything since BeginTransactionAsync, including page deletes,
                // before logging and reporting the error.
                await transaction.RollbackAsync();
                AppLogger.LogError(ex);
                if (!this.IsDisposed)
                    CustomMessageBox.Show(Constants.PersianStrings.ErrorLoadingData + ex.Message, Constants.PersianStrings.Error,
                                      MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Starts from a new book carrying the session's company, branch and user and a
        /// BankAccountId of 0. The dialog must set an account before pages are generated.
        /// </summary>
        private async Task AddAsync ()
        {
            var entityOrDto = new CheckBooks
            {
                Name = "جدید",
                IsActive = true,
                CompanyId = Current.CompanyId,
                BranchId = Current.BranchId,
                InsertedBy = Current.UserId,
                BankAccountId = 0,
            };
            // Create the form instance
            using var modifyForm = new FrmCheckBook(entityOrDto, this.dbContextFactory, isNew: true);

            // Cancel returns without touching the database from this method; on OK the account is
            // checked before any pages are created.
            if (await FormDialogHelper.ShowDialogAsync(modifyForm, this) == DialogResult.OK)
            {
                // A BankAccountId still at 0 means no account was chosen; the method warns and
                // stops, so no pages are created for that book.
                if (entityOrDto.BankAccountId <= 0)
                {
                    CustomMessageBox.Show(" لطفا حساب را انتخاب نمایید", Constants.PersianStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                try
                {
                    // A fresh context is used only for page creation, separate from the one inside
                    // the dialog.
                    await using var db = await dbContextFactory.CreateDbContextAsync();
                    // FrmCheckBook has saved the book, so its Id is known here and the pages get it
                    // as their CheckBookId.
                    await CreateMissingPagesAsync(db, entityOrDto);

                    // Refresh grid if needed
                    if (!this.IsDisposed)
                        await LoadDataAsync();
                }
                catch (Exception ex)
                {
                    // Prefers the inner exception's message, which for database errors usually
                    // holds the provider's text, falling back to the outer message.
                    var message = ex.InnerException?.Message ?? ex.Message;
                    if (!this.IsDisposed)
                        CustomMessageBox.Show(Constants.PersianStrings.WarningDuplicatedLoginName + message, Constants.PersianStrings.Error,
                                          MessageBoxButtons.OK, MessageBoxIcon.Error);
                    AppLogger.LogError(ex);
                }
            }
        }
        /// <summary>
        /// Adds pages so the book has PagesCount pages with serials FrirsPageSerial + i, counting
        /// from the pages it already has. Example: first serial 1000 and 25 pages with none stored
        /// gives 1000–1024; with 10 stored it adds i = 10..24, which is 1010–1024. Existing pages
        /// are never removed or renumbered, so lowering PagesCount or changing the first serial
        /// leaves the stored pages as they are.
        /// </summary>
        private static async Task CreateMissingPagesAsync (DBContext db, CheckBooks checkBook)
        {
            long firstPageSerial = checkBook.FrirsPageSerial;
            long pagesCount = checkBook.PagesCount;

            var existingPages = await db.CheckPages
                .Where(x => x.CheckBookId == checkBook.Id)
                .OrderBy(x => x.PageSerialNo)
                .ToListAsync();
            int existingCount = existingPages.Count;

            // With no pages stored, all pagesCount pages are created; pagesCount of 0 or less
            // creates none.
            if (existingCount == 0)
            {
                for (long i = 0; i < pagesCount; i++)
                {
                    await db.CheckPages.AddAsync(new CheckPages
                    {
                        CompanyId = checkBook.CompanyId,
                        BranchId = checkBook.BranchId,
                        CheckBookId = checkBook.Id,
                        PageSerialNo = firstPageSerial + i,
                        IsVoid = false
                    });
                }
            }
            else if (pagesCount > existingCount)
            {
                // Continues numbering from the existing count, which assumes the stored pages fill
                // the serials from the first one upward without gaps.
                for (long i = existingCount; i < pagesCount; i++)
                {
                    await db.CheckPages.AddAsync(new CheckPages
                    {
                        CompanyId = checkBook.CompanyId,
                        BranchId = checkBook.BranchId,
                        CheckBookId = checkBook.Id,
                        PageSerialNo = firstPageSerial + i,
                        IsVoid = false
                    });
                }
            }

            // Runs even when no pages were added; it also writes any other pending changes on the
            // context passed in.
            await db.SaveChangesAsync();
        }
        #endregion

        #region Global Properties&Method 
        /// <summary>
        /// Each operation creates and disposes its own context from this factory, so no entity or
        /// tracking state is shared between actions.
        /// </summary>
        private readonly IDbContextFactory<DBContext> dbContextFactory;
        /// <summary>
        /// Cancels the previous LoadDataAsync when a new one starts or the form closes.
        /// </summary>
        private CancellationTokenSource? _searchCts;
        /// <summary>
        /// Holds the pending debounce delay in LiveSearchAsync; replaced on every keystroke.
        /// </summary>
        private CancellationTokenSource? _debounceCts;
        /// <summary>
        /// Set only while code clears the search box, so LiveSearchAsync ignores that change.
        /// </summary>
        private bool _isRefreshing;
        /// <summary>
        /// Skipped while the grid is disabled, which LoadDataAsync does during a load, so a
        /// half-loaded grid is never exported.
        /// </summary>
        private void BaseToolbar_ToPDFClicked (object? sender, EventArgs e)
        {
            if (!this.dgvDataList.Enabled)
                return;

            try
            {
                // The QuestPDF license type is set before each export because the library requires
                // one before generating documents.
                QuestPDF.Settings.License = LicenseType.Professional;
                QuestPdfExportHelper.ExportToPdf(this.dgvDataList, Constants.PersianStrings.CheckBookList, false);
            }
            catch (Exception ex)
            {
                if (!this.IsDisposed)
                    CustomMessageBox.Show(Constants.PersianStrings.ErrorExportPDF + ex.Message);
            }

        }
        /// <summary>
        /// Also skipped during a load; an empty grid produces a warning instead of an empty
        /// workbook.
        /// </summary>
        private void BaseToolbar_ToExcelClicked (object? sender, EventArgs e)
        {
            if (!this.dgvDataList.Enabled)
                return;

            try
            {
                if (this.dgvDataList.Rows.Count == 0)
                {
                    CustomMessageBox.Show(Constants.PersianStrings.NoDataToExport, Constants.PersianStrings.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Spaces are stripped from the Persian date and a fixed suffix is added; the
                // result is used both as the file name and as the export title.
                string date = DateTimeHelper.GetCurrentPersianDate().Replace(" ", "").Trim() + $"_چک لیست";
                ExcelExportHelper.ExportToExcel(this.dgvDataList,
                                    $"{date}.xlsx",
                                     date);

            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!this.IsDisposed)
                    CustomMessageBox.Show(Constants.PersianStrings.ErrorExportExcel + ex.Message, Constants.PersianStrings.Error,
                                          MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }
        private void BaseToolbar_ExitClicked (object? sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Cancels any pending debounce delay and running load so they stop instead of touching
        /// disposed controls; errors from cancel or dispose are ignored so closing is never
        /// blocked.
        /// </summary>
        protected override void OnFormClosing (FormClosingEventArgs e)
        {
            try
            {
                _searchCts?.Cancel();
                _searchCts?.Dispose();
                _searchCts = null;
                _debounceCts?.Cancel();
                _debounceCts?.Dispose();
                _debounceCts = null;
            }
            catch
            {
            }
            base.OnFormClosing(e);
        }
        #endregion

        #region Grid View Sectiom 
        /// <summary>
        /// Builds fixed columns whose Name and DataPropertyName match the property names projected
        /// in LoadDataAsync; renaming one side alone leaves that column empty.
        /// </summary>
        private void SetupGrid ()
        {
            // Keeps Id out of view for good while it stays in the bound data, since the row
            // handlers read it from DataBoundItem.
            this.dgvDataList.PermanentlyHiddenColumns.Add("Id");
            this.dgvDataList.ShowTotals = false;
            // Clearing the columns and turning off auto-generation ensures only the columns below
            // appear, whatever the bound object exposes.
            this.dgvDataList.Columns.Clear();
            this.dgvDataList.AutoGenerateColumns = false;
            this.dgvDataList.AllowUserToAddRows = false;
            this.dgvDataList.ReadOnly = true;
            this.dgvDataList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            (string Name, string Header, int Width, string Type)[] columns =
            [

                ("Sn",
                 Constants.PersianStrings.Sn, 50,
                 Constants.PersianStrings.KindOfDataString),

                ("Fdate",
                 Constants.PersianStrings.Fdate, 90,
                 Constants.PersianStrings.KindOfDateString),

                ("BankAccountNumber",
                 Constants.PersianStrings.BankAccountNumber, 150,
                 Constants.PersianStrings.KindOfDateString),

                ("BankAccountName",
                 Constants.PersianStrings.BankAccountName, 220,
                 Constants.PersianStrings.KindOfDateString),

                ("Name",
                 Constants.PersianStrings.RefereceName, 180,
                 Constants.PersianStrings.KindOfDateString),

                ("FirstPageSerial",
                 Constants.PersianStrings.FrirsPageSerial, 110,
                 Constants.PersianStrings.KindOfDateString),


                ("PagesCount",
                 Constants.PersianStrings.PagesCount, 80,
                 Constants.PersianStrings.KindOfDateString),

                ("Description",
                 Constants.PersianStrings.Description, 250,
                 Constants.PersianStrings.KindOfDateString),

                ("IsActive",
                 Constants.PersianStrings.IsActive, 80,
                 Constants.PersianStrings.KindOfCheck),

                // Hidden Id Column
                ("Id", "Id", 0,
                 Constants.PersianStrings.KindOfDataString)
            ];

            // IsActive gets a checkbox column; every other entry becomes a read-only text column,
            // and a width of 0 hides a column.
            foreach (var col in columns)
            {
                if (col.Name == "IsActive")
                {
                    // Checkbox Column
                    var checkboxColumn = new DataGridViewCheckBoxColumn
                    {
                        Name = col.Name,
                        HeaderText = col.Header,
                        Width = col.Width,
                        DataPropertyName = col.Name,

                        Visible = col.Width > 0,
                    };

                    this.dgvDataList.Columns.Add(checkboxColumn);
                }
                else
                {
                    // Normal TextBox Column
                    var textColumn = new DataGridViewTextBoxColumn
                    {
                        Name = col.Name,
                        HeaderText = col.Header,
                        Width = Math.Max(col.Width, 5), // a hidden (0) column at the grid's minimum width
                        DataPropertyName = col.Name,

                        Visible = col.Width > 0
                    };

                    // Formatting
                    if (col.Type == Constants.PersianStrings.KindOfAmount)
                        textColumn.DefaultCellStyle.Format = Constants.PersianStrings.FormatAmount;

                    // Alignment
                    if (col.Name == "Sn" ||
                        col.Name == "Fdate" ||
                        col.Name == "FirstPageSerial" ||
                        col.Name == "BankAccountNumber" ||
                        col.Name == "PagesCount")
                    {
                        // Sequence number, date, serial, account number and page count are
                        // centered; the other text columns keep the grid's default left alignment.
                        textColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    }

                    this.dgvDataList.Columns.Add(textColumn);
                }
            }
        }
        #endregion

        #region Data Loading
        /// <summary>
        /// Debounces typing: each change cancels the previous 300 ms wait, so only the last change
        /// in a burst loads. Typing three characters 100 ms apart cancels the first two waits, and
        /// one load runs 300 ms after the third character.
        /// </summary>
        private async Task LiveSearchAsync ()
        {
            // skip while we're programmatically clearing text
            if (_isRefreshing)
                return;

            // The old source is cancelled before it is disposed, so its pending Task.Delay ends
            // with OperationCanceledException, which is caught silently.
            _debounceCts?.Cancel();
            _debounceCts?.Dispose();
            _debounceCts = new CancellationTokenSource();
            var token = _debounceCts.Token;

            try
            {
                await Task.Delay(300, token); // 300ms debounce
                // Catches a cancel that lands just after the delay completes, before the load
                // starts.
                token.ThrowIfCancellationRequested();

                await LoadDataAsync();
            }
            catch (OperationCanceledException)
            {
                // expected, ignore
            }
        }

        /// <summary>
        /// Works like RefreshAsync: the guarded clear avoids a debounced load, and one direct load
        /// follows.
        /// </summary>
        private async Task CancelSearchAsync ()
        {
            this._isRefreshing = true;
            try
            {
                this.baseToolbar.TxtLiveSearch.Text = string.Empty;
            }
            finally
            {
                this._isRefreshing = false;
            }

            await LoadDataAsync();
        }
        /// <summary>
        /// Cancels any earlier load, disables and empties the grid, queries the books with their
        /// bank accounts, filters them by the search text in memory, numbers the rows and binds
        /// them. With searchText left null it reads the toolbar box, and a branchId above 0 narrows
        /// to that branch.
        /// </summary>
        private async Task LoadDataAsync (long? branchId = null, string? searchText = null)
        {
            // Cancel the previous search

            _searchCts?.Cancel();
            _searchCts?.Dispose();
            // A new source is created for every call, so a later load always cancels an earlier
            // one still awaiting the database.
            _searchCts = new CancellationTokenSource();
            var token = _searchCts.Token;

            if (searchText == null)
                searchText = this.baseToolbar.TxtLiveSearch.Text;

            if (!this.IsDisposed)
            {
                // Disabling the grid also blocks both exports until the finally block enables it
                // again.
                this.dgvDataList.Enabled = false;
                this.dgvDataList.DataSource = null;
            }


            try
            {

                // The token is passed to context creation and ToListAsync, so a newer load can
                // abort this one before it binds.
                await using var db = await dbContextFactory.CreateDbContextAsync(token);

                #region Query Setup

                var query = db.CheckBooks
                    .Include(c => c.Branch)
                    .Include(x => x.BankAccount)
                    .AsQueryable();

                if (branchId.HasValue && branchId.Value > 0)
                    query = query.Where(c => c.Branch != null && c.Branch.Id == branchId.Value);
                token.ThrowIfCancellationRequested(); // Stop execution early
                #endregion

                // Books without a bank account get the configured placeholder in both account
                // columns, and HasBankAccount records which rows got it.
                var dataList = await query
                                .Select(x => new
                                {
                                    Fdate = DateTimeHelper.ToPersianDate(x.InsertServerDateTime),
                                    BankAccountNumber = x.BankAccount != null ? x.BankAccount.Code! : AppConfig.Instance.NotAvialable,
                                    BankAccountName = x.BankAccount != null ? x.BankAccount.Name! : AppConfig.Instance.NotAvialable,
                                    x.Name,
                                    FirstPageSerial = x.FrirsPageSerial,
                                    x.PagesCount,
                                    x.Description,
                                    x.IsActive,
                                    x.Id,
                                    HasBankAccount = x.BankAccount != null
                                })
                                .ToListAsync(token);

                // The Persian date is computed in the application, so the search runs on the
                // loaded rows.
                if (!string.IsNullOrWhiteSpace(searchText))
                {
                    // Case-insensitive substring match across date, name, description and account
                    // fields; the HasBankAccount checks keep the placeholder text from matching a
                    // search.
                    dataList = dataList.Where(c => (c.Fdate != null && c.Fdate.Contains(searchText, StringComparison.OrdinalIgnoreCase)) ||
                                             (c.Name != null && c.Name.Contains(searchText, StringComparison.OrdinalIgnoreCase)) ||
                                             (c.Description != null && c.Description.Contains(searchText, StringComparison.OrdinalIgnoreCase)) ||
                                             (c.HasBankAccount && c.BankAccountName != null && c.BankAccountName.Contains(searchText, StringComparison.OrdinalIgnoreCase)) ||
                                             (c.HasBankAccount && c.BankAccountNumber != null && c.BankAccountNumber.Contains(searchText, StringComparison.OrdinalIgnoreCase)))
                                       .ToList();
                }

                // A newer load may have started during the filter; stopping here keeps this older
                // result from replacing it.
                token.ThrowIfCancellationRequested();

                // Bind to DataGridView
                if (!this.IsDisposed)
                {
                    // Sn is the 1-based position after filtering, so three matching books are
                    // numbered 1, 2, 3 whatever their Ids.
                    var bindingList = new SortableBindingList<object>(
                                   dataList.Select((item, index) => new
                                   {
                                       Sn = index + 1,
                                       item.Fdate, // Date
                                       item.BankAccountNumber,
                                       item.BankAccountName,
                                       item.Name,  // Reference Name
                                       item.FirstPageSerial,
                                       item.PagesCount,
                                       item.Description,
                                       item.IsActive,
                                       Id = item.Id
                                   }).ToList());
                    // Checked again after building the list so the grid is not touched if the form
                    // was disposed in the meantime.
                    if (!this.IsDisposed)
                    {
                        this.dgvDataList.DataSource = bindingList;
                        // Alternating row colors are reapplied after each bind using the form's
                        // current theme.
                        ThemeManager.SetupAlternatingRows(this.dgvDataList, this.CurrentTheme);
                        this.dgvDataList.ClearSelection();
                    }

                }
            }
            catch (OperationCanceledException)
            {
                // Ignore: search cancelled
            }
            catch (Exception ex)
            {
                // Other errors are shown only while the form is alive and are always logged;
                // cancellation is ignored above.
                if (!this.IsDisposed)
                    CustomMessageBox.Show(Constants.PersianStrings.ErrorLoadingData + ex.Message, Constants.PersianStrings.Error,
                                      MessageBoxButtons.OK, MessageBoxIcon.Error);
                AppLogger.LogError(ex);
            }
            finally
            {
                // Runs for success, cancellation and error alike, so the grid never stays disabled
                // after a load.
                if (!this.IsDisposed)
                    this.dgvDataList.Enabled = true; // re-enable after load

            }
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Holds designer-managed components released in Dispose; it stays null unless components
        /// are added to it.
        /// </summary>
        private System.ComponentModel.IContainer? components = null;
        private DataGridViewTotals dgvDataList;
        private BaseToolbar baseToolbar;
        private System.Windows.Forms.Button btnCheckPages;

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then lets the base form
        /// release its controls.
        /// </summary>
        protected override void Dispose (bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and configures the grid, toolbar and pages button; the grid's BeginInit and the
        /// layout suspension hold off layout until all properties are set.
        /// </summary>
        private void InitializeComponent ()
        {
            DataGridViewCellStyle columnHeadersCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeadersCellStyle = new DataGridViewCellStyle();
            dgvDataList = new DataGridViewTotals();
            baseToolbar = new BaseToolbar();
            btnCheckPages = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)dgvDataList).BeginInit();
            SuspendLayout();
            // 
            // dgvDataList
            // 
            dgvDataList.AllowUserToAddRows = false;
            dgvDataList.AllowUserToOrderColumns = true;
            dgvDataList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dgvDataList.BackgroundColor = System.Drawing.Color.FromArgb(127, 179, 201);
            dgvDataList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            columnHeadersCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            columnHeadersCellStyle.BackColor = System.Drawing.Color.FromArgb(32, 81, 90);
            // Fonts are built from the form's font family, so the grid, toolbar and button follow
            // the form's typeface at their own sizes.
            columnHeadersCellStyle.Font = new System.Drawing.Font(Font.FontFamily, 10F, System.Drawing.FontStyle.Bold);
            columnHeadersCellStyle.ForeColor = System.Drawing.Color.White;
            columnHeadersCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            columnHeadersCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            columnHeadersCellStyle.WrapMode = DataGridViewTriState.True;
            dgvDataList.ColumnHeadersDefaultCellStyle = columnHeadersCellStyle;
            dgvDataList.ColumnHeadersHeight = 32;
            dgvDataList.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            defaultCellStyle.Font = new System.Drawing.Font(Font.FontFamily, 9.5F);
            defaultCellStyle.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            defaultCellStyle.SelectionBackColor = System.Drawing.Color.SteelBlue;
            defaultCellStyle.SelectionForeColor = System.Drawing.Color.White;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            dgvDataList.DefaultCellStyle = defaultCellStyle;
            dgvDataList.EnableHeadersVisualStyles = false;
            dgvDataList.Font = new System.Drawing.Font(Font.FontFamily, 9.5F);
            dgvDataList.Location = new System.Drawing.Point(0, 37);
            dgvDataList.Name = nameof(dgvDataList);
            // Right-to-left layout matches the Persian headers and the captions supplied from the
            // string constants.
            dgvDataList.RightToLeft = RightToLeft.Yes;
            rowHeadersCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeadersCellStyle.BackColor = System.Drawing.Color.FromArgb(32, 81, 90);
            rowHeadersCellStyle.Font = new System.Drawing.Font(Font.FontFamily, 9.5F);
            rowHeadersCellStyle.ForeColor = System.Drawing.Color.White;
            rowHeadersCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            rowHeadersCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            rowHeadersCellStyle.WrapMode = DataGridViewTriState.True;
            dgvDataList.RowHeadersDefaultCellStyle = rowHeadersCellStyle;
            dgvDataList.RowHeadersWidth = 20;
            dgvDataList.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dgvDataList.Size = new System.Drawing.Size(884, 425);
            dgvDataList.TabIndex = 13;
            // Total-row styling is set here, although SetupGrid turns totals off for this list.
            dgvDataList.TotalRowBackColor = System.Drawing.Color.FromArgb(106, 168, 177);
            dgvDataList.TotalRowFont = new System.Drawing.Font(Font.FontFamily, 9.5F);
            dgvDataList.TotalRowForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dgvDataList.TotalRowHeight = 25;
            // 
            // baseToolbar
            // 
            baseToolbar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            baseToolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            baseToolbar.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            baseToolbar.Font = new System.Drawing.Font(Font.FontFamily, 9.5F);
            baseToolbar.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            baseToolbar.Location = new System.Drawing.Point(220, 2);
            baseToolbar.Margin = new Padding(0);
            baseToolbar.MinimumSize = new System.Drawing.Size(500, 30);
            baseToolbar.Name = nameof(baseToolbar);
            baseToolbar.RightToLeft = RightToLeft.Yes;
            baseToolbar.Size = new System.Drawing.Size(662, 30);
            baseToolbar.TabIndex = 15;
            // 
            // btnCheckPages
            // 
            btnCheckPages.BackColor = System.Drawing.Color.Transparent;
            btnCheckPages.BackgroundImage = Properties.Resources.Wizard24x24;
            btnCheckPages.BackgroundImageLayout = ImageLayout.None;
            btnCheckPages.FlatAppearance.BorderSize = 0;
            btnCheckPages.FlatStyle = FlatStyle.Flat;
            btnCheckPages.Font = new System.Drawing.Font(Font.FontFamily, 9.5F);
            btnCheckPages.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnCheckPages.Location = new System.Drawing.Point(4, 1);
            btnCheckPages.Name = nameof(btnCheckPages);
            btnCheckPages.RightToLeft = RightToLeft.No;
            btnCheckPages.Size = new System.Drawing.Size(213, 26);
            btnCheckPages.TabIndex = 17;
            btnCheckPages.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnCheckPages.UseVisualStyleBackColor = false;
            // The pages button is wired here rather than in InitializeAsync, so it works
            // regardless of toolbar setup.
            btnCheckPages.Click += BtnCheckPages_Click;
            // 
            // FrmCheckBookList
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            // Scaling by DPI from a 96 DPI base keeps the fixed sizes and positions proportional
            // on high-DPI screens.
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(884, 461);
            Controls.Add(btnCheckPages);
            Controls.Add(baseToolbar);
            Controls.Add(dgvDataList);
            // Both minimum sizes are set to 900 by 500 so the grid and toolbar keep room at their
            // anchored sizes.
            MinimumFormSize = new System.Drawing.Size(900, 500);
            MinimumSize = new System.Drawing.Size(900, 500);
            Name = nameof(FrmCheckBookList);
            ((System.ComponentModel.ISupportInitialize)dgvDataList).EndInit();
            // Layout resumes without an immediate pass; the grid's EndInit above completes its
            // initialization first.
            ResumeLayout(false);
        }
        #endregion
    }

}
