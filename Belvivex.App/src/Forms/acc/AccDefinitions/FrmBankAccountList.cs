/*
 * Shows bank accounts in a read-only grid and lets the user add, edit, view, delete, search and
 * export them from a shared toolbar, opening a new DBContext from the factory for each operation.
 * The constructor wires toolbar events and sets button visibility from permissions. The Load
 * handler builds the grid columns and then loads every account with its float account and that
 * account's type. Each load cancels the one before it through _searchCts, so only the newest query
 * fills the grid. Typing in live search is debounced for 300 ms through a second token source, and
 * _isResettingSearch stops a programmatic clear of the box from starting an extra load. Delete
 * either removes the account and its float account in one transaction or, when the float account
 * is used in accounting document details or the database rejects the delete as referenced, offers
 * to deactivate both instead.
 */
using Belvivex.App.Controls;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.Acc.AccDefinitions
{
    public class FrmBankAccountList : BaseForm
    {
        #region Private Fields

        /// <summary>
        /// Source of a fresh DBContext for each load and each toolbar action. Every context is
        /// created with await using, so none outlives the method that opened it.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// Token source for the query in LoadDataAsync. Each call replaces it, so a newer load
        /// cancels a query that is still running before it can bind stale rows.
        /// </summary>
        private CancellationTokenSource? _searchCts;
        /// <summary>
        /// Token source for the debounce wait in SearchAsync, kept apart from _searchCts. A new
        /// keystroke cancels only a pending wait; a load that has already started is cancelled by
        /// the next LoadDataAsync call instead.
        /// </summary>
        private CancellationTokenSource? _liveSearchCts;
        /// <summary>
        /// True only while code clears the search box. A change event raised by that clear then
        /// returns early in SearchAsync, so the caller's own single load is the only one that runs.
        /// </summary>
        private bool _isResettingSearch;

        #endregion

        #region Constructor

        public FrmBankAccountList(IDbContextFactory<DBContext> dbContextFactory)
        {
            InitializeComponent();
            _dbContextFactory = dbContextFactory;

            // Only toolbar wiring and permission checks run here. Grid columns and data come later
            // from the Load handler.
            this.RunWithHiddenLoading(() => InitializeAsync());

            Load += FrmReceiptDocList_Load;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Columns must exist before any data is bound, because AutoGenerateColumns is turned off
        /// and cells bind through each column's DataPropertyName. The load is handed to RunSafe
        /// rather than awaited, so this catch mainly covers failures in SetupGridColumns.
        /// </summary>
        private void FrmReceiptDocList_Load(object sender, EventArgs e)
        {
            try
            {
                SetupGridColumns();
                EventHandlerExtensions.RunSafe(InitialLoadAsync);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                    CustomMessageBox.Show(
                        "خطا در بارگذاری فرم: " + ex.Message,
                        "خطا",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Cancels both the pending debounce and any running load, so work in flight stops at its
        /// next token check instead of touching a closing form. Errors during cancel or dispose are
        /// swallowed, so closing always reaches base.OnFormClosing.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                _searchCts?.Cancel();
                _searchCts?.Dispose();
                _searchCts = null;
                _liveSearchCts?.Cancel();
                _liveSearchCts?.Dispose();
                _liveSearchCts = null;
            }
            catch
            {
            }
            base.OnFormClosing(e);
        }

        #endregion

        #region Data Loading

        /// <summary>
        /// ApplyPermissions runs after AutoHideUnusedButtonsAsync, so the permission check decides
        /// the final visibility of the five buttons it sets.
        /// </summary>
        private async Task InitializeAsync()
        {
            await InitializeToolbarEventsAsync();
            ApplyPermissions();
        }

        /// <summary>
        /// Loads with an empty search text, which applies no filter and returns every bank account.
        /// </summary>
        private Task InitialLoadAsync()
            => LoadDataAsync();

        /// <summary>
        /// Each of these five buttons is visible only when PermissionService grants the matching
        /// controller type. Refresh, PDF, search and exit are not checked here.
        /// </summary>
        private void ApplyPermissions()
        {
            toolbar.BtnAdd.Visible = PermissionService.Check(SControllerType.BankAccountList_Add);
            toolbar.BtnDelete.Visible = PermissionService.Check(SControllerType.BankAccountList_Delete);
            toolbar.BtnView.Visible = PermissionService.Check(SControllerType.BankAccountList_Show);
            toolbar.BtnEdit.Visible = PermissionService.Check(SControllerType.BankAccountList_Update);
            toolbar.BtnToExcel.Visible = PermissionService.Check(SControllerType.BankAccountList_ToExcel);
        }
        /// <summary>
        /// Builds the columns by hand. Because AutoGenerateColumns is false, only the columns
        /// listed here appear, each bound by name to a property of the anonymous rows built in
        /// LoadDataAsync.
        /// </summary>
        private void SetupGridColumns()
        {
            // Id stays hidden from the user for good. The edit, view and delete actions read the
            // id from the bound row object, not from this column.
            dgvBankAccounts.PermanentlyHiddenColumns.Add(nameof(BankAccounts.Id));
            dgvBankAccounts.ShowTotals = false;
            // Removes any existing columns before rebuilding, so the list below is the complete
            // set.
            dgvBankAccounts.Columns.Clear();
            dgvBankAccounts.AutoGenerateColumns = false;
            dgvBankAccounts.AllowUserToAddRows = false;
            dgvBankAccounts.ReadOnly = true;
            dgvBankAccounts.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // Name is both the column name and its DataPropertyName, so it must match a property
            // of the projected row. A width of 0 means hidden: the Id entry gets Visible false
            // and, as a text column, a width clamped up to 5.
            var columns = new[]
            {
        (Name: "Row", Header: "ردیف", Width: 50, Type: "int"),
        (Name: "DateIn", Header: "تاریخ ثبت", Width: 50, Type: "string"),
        (Name: "Code", Header: "کد", Width: 85, Type: "string"),
        (Name: "FloatAccountTypeName", Header: "نوع حساب تفضیلی",  Width: 120, Type: "string"),
        (Name: "FloatAccountCode", Header: "کد حساب تفضیلی", Width: 150, Type: "string"),
        (Name: "Name", Header: "عنوان حساب", Width: 150, Type: "string"),
        (Name: "BranchName", Header: "شعبه", Width: 150, Type: "string"),
        (Name: "ShebaNumber", Header: "شماره شبا", Width: 195, Type: "string"),
        (Name: "BranchCode", Header: "کد شعبه", Width: 100, Type: "string"),
        (Name: "Description", Header: "توضیحات", Width: 180, Type: "string"),
        (Name: "IsActive", Header: "فعال", Width: 50, Type: "bool"),
        (Name: "HasPos", Header: "پوز بانکی", Width: 65, Type: "bool"),
        (Name: "Id", Header: "Id", Width: 0, Type: "long"),
    };

            foreach (var col in columns)
            {
                //  اگر نام ستون مربوط به فعال است  یک چک باکس ایجاد می کنیم
                if (col.Name == nameof(BankAccounts.IsActive) || col.Name == nameof(BankAccounts.HasPos))
                {
                    // IsActive and HasPos are bools and get checkbox columns. Their width is used
                    // as given, with no minimum clamp.
                    var chkCol = new DataGridViewCheckBoxColumn
                    {
                        Name = col.Name,
                        HeaderText = col.Header,
                        Width = col.Width,
                        DataPropertyName = col.Name,
                        Visible = col.Width > 0
                    };
                    _ = dgvBankAccounts.Columns.Add(chkCol);
                }
                else
                {
                    // Every other entry becomes a text column.
                    var column = new DataGridViewTextBoxColumn
                    {
                        Name = col.Name,
                        HeaderText = col.Header,
                        Width = Math.Max(col.Width, 5), // a hidden (0) column at the grid's minimum width
                        DataPropertyName = col.Name,
                        Visible = col.Width > 0
                    };

                    if (col.Type == "decimal")
                        column.DefaultCellStyle.Format = "N0";

                    // These short code, number and date columns are centred. All others keep the
                    // grid's default MiddleLeft alignment set in InitializeComponent.
                    if (col.Name == "Row" ||
                        col.Name == "DateIn" ||
                        col.Name == nameof(BankAccounts.Code) ||
                        col.Name == nameof(BankAccounts.BranchCode) ||
                        col.Name == nameof(BankAccounts.BranchName) ||
                        col.Name == nameof(BankAccounts.ShebaNumber))
                        column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

                    _ = dgvBankAccounts.Columns.Add(column);
                }
            }
        }
        /// <summary>
        /// Cancels any earlier load, clears the grid, queries the accounts, projects them into
        /// display rows and binds the result. A null, empty or whitespace searchText loads every
        /// account. Every path ends in the finally block, which enables the grid again.
        /// </summary>
        private async Task LoadDataAsync(string searchText = "")
        {
            // The earlier load sees its token cancelled at its next check and ends in the
            // OperationCanceledException catch without binding.
            _searchCts?.Cancel();
            _searchCts?.Dispose();
            _searchCts = new CancellationTokenSource();
            CancellationToken ct = _searchCts.Token;

            if (!IsDisposed)
            {
                // The grid stays disabled for the whole load. ExportToPdf and ExportToExcel return
                // early while it is disabled, so they never export a half-loaded grid.
                dgvBankAccounts.Enabled = false;
                dgvBankAccounts.DataSource = null;
            }

            try
            {
                // The token is passed here as well, so a superseded load can stop even while the
                // context is being created.
                await using DBContext db = await _dbContextFactory.CreateDbContextAsync(ct);

                // The include chain loads FloatAccount and its FloatAccountType, which supply the
                // type-name and code columns.
                IQueryable<BankAccounts> query = db.BankAccounts
                    .Include(b => b.FloatAccount)
                        .ThenInclude(f => f.FloatAccountType);

                // A row matches when either Name or Description contains the search text. Null
                // fields are skipped rather than matched.
                if (!string.IsNullOrWhiteSpace(searchText))
                {
                    query = query.Where(b =>
                        (b.Name != null && b.Name.Contains(searchText)) ||
                        (b.Description != null && b.Description.Contains(searchText)));
                }

                // Checks the token both before and after the query, so a load replaced during the
                // round trip stops before it binds rows.
                ct.ThrowIfCancellationRequested();
                // Ordering by Id keeps the Row numbers stable between loads with the same filter.
                List<BankAccounts> items = await query.OrderBy(b => b.Id).ToListAsync(ct);

                ct.ThrowIfCancellationRequested();

                if (!IsDisposed)
                {
                    // Row is the position in the ordered list plus one, so the third account gets
                    // 3. BranchName joins name and code with a line break: a branch "Central" with
                    // code "12" shows as "Central \n 12". When FloatAccount is null, both float
                    // columns are null.
                    SortableBindingList<object> mapped =
                        new SortableBindingList<object>(
                            items.Select((m, i) => new
                            {
                                Row = i + 1,
                                DateIn = DateTimeHelper.ToPersianDate(m.InsertServerDateTime),
                                m.Code,
                                FloatAccountTypeName = m.FloatAccount?.FloatAccountType?.Name,
                                FloatAccountCode = m.FloatAccount?.Code,
                                m.Name,
                                BranchName = m.BranchName + " \n " + m.BranchCode,
                                m.AccountNumber,
                                m.ShebaNumber,
                                m.Description,
                                m.IsActive,
                                m.HasPos,
                                m.Id
                            }).ToList());

                    // The form is checked again just before binding, since the projection above
                    // runs after an await.
                    if (!IsDisposed)
                    {
                        dgvBankAccounts.DataSource = mapped;
                        // Alternating row colours are applied again after each bind, using the
                        // current theme.
                        ThemeManager.SetupAlternatingRows(dgvBankAccounts, CurrentTheme);
                        dgvBankAccounts.ClearSelection();
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // جستجو یا بارگذاری قبلی لغو شده — عمداً خطایی نمایش داده نمی‌شود
            }
            catch (Exception ex)
            {
                // Errors other than cancellation are shown to the user (if the form is still open)
                // and logged. The finally block still enables the grid.
                if (!IsDisposed)
                    CustomMessageBox.Show(
                        "خطا در بارگذاری اطلاعات:\n" + ex.Message,
                        "خطا",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                AppLogger.LogError(ex);
            }
            finally
            {
                // Enabled باید همیشه بازگردانده شود حتی در صورت cancel شدن یا exception
                if (!IsDisposed)
                    dgvBankAccounts.Enabled = true;
            }
        }
        #endregion

        #region Toolbar Events

        /// <summary>
        /// Connects each toolbar event to its handler. LiveSearchChanged goes to the debounced
        /// search, and the exit event closes the form through a lambda.
        /// </summary>
        private async Task InitializeToolbarEventsAsync()
        {
            toolbar.AddClicked += BtnAdd_Click;
            toolbar.DeleteClicked += BtnDelete_Click;
            toolbar.ViewClicked += BtnView_Click;
            toolbar.EditClicked += BtnEdit_Click;
            toolbar.RefreshClicked += BtnRefresh_Click;
            toolbar.ToPDFClicked += BtnPdf_Click;
            toolbar.ToExcelClicked += BtnExcel_Click;

            toolbar.LiveSearchChanged += BtnSearch_Click;
            toolbar.CancelSearchClicked += BtnCancelSearch_Clicked;

            // --- Exit button closes the form ---
            toolbar.ExitClicked += (s, e) => BtnExit_Click();

            // برای نمایش خودکار دکمه نهایی
            await toolbar.AutoHideUnusedButtonsAsync();
        }

        /// <summary>
        /// The sync event handlers pass their async work to RunSafe. The PDF and Excel exports run
        /// synchronously instead.
        /// </summary>
        private void BtnAdd_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(BtnAdd_ClickAsync);

        private void BtnDelete_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(BtnDelete_ClickAsync);

        private void BtnView_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(BtnView_ClickAsync);

        private void BtnEdit_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(BtnEdit_ClickAsync);

        private void BtnRefresh_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(RefreshAsync);

        private void BtnPdf_Click(object? sender, EventArgs e)
            => ExportToPdf();

        private void BtnExcel_Click(object? sender, EventArgs e)
            => ExportToExcel();

        /// <summary>
        /// Handler for LiveSearchChanged. Each change starts a new debounced search.
        /// </summary>
        private void BtnSearch_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(SearchAsync);

        /// <summary>
        /// Debounces live search. If "a" and then "b" are typed within 300 ms, the wait started by
        /// "a" is cancelled and a new one starts. Only after 300 ms with no change does a load run,
        /// with the text "ab".
        /// </summary>
        private async Task SearchAsync()
        {
            // Ignores the change event raised while a reset or refresh is clearing the box.
            if (_isResettingSearch) return;

            _liveSearchCts?.Cancel();
            _liveSearchCts?.Dispose();
            _liveSearchCts = new CancellationTokenSource();
            CancellationToken token = _liveSearchCts.Token;

            try
            {
                await Task.Delay(300, token);
                token.ThrowIfCancellationRequested();
                // Reads the box at the moment the wait ends, so the load always uses the latest
                // text.
                await LoadDataAsync(toolbar.TxtLiveSearch.Text);
            }
            catch (OperationCanceledException)
            {
            }
        }

        private void BtnCancelSearch_Clicked(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(ResetSearchAsync);

        /// <summary>
        /// Clears the search box with the guard flag set, then reloads every account exactly once.
        /// The flag is reset in finally, so a failure while setting Text cannot leave live search
        /// turned off.
        /// </summary>
        private async Task ResetSearchAsync()
        {
            _isResettingSearch = true;
            try
            {
                toolbar.TxtLiveSearch.Text = string.Empty;
            }
            finally
            {
                _isResettingSearch = false;
            }
            await LoadDataAsync(string.Empty);
        }

        /// <summary>
        /// Follows the same steps as ResetSearchAsync, so refresh also drops the current search
        /// filter.
        /// </summary>
        private async Task RefreshAsync()
        {
            _isResettingSearch = true;
            try
            {
                toolbar.TxtLiveSearch.Text = string.Empty;
            }
            finally
            {
                _isResettingSearch = false;
            }
            await LoadDataAsync(string.Empty);
        }
        #endregion

        #region Document Actions

        /// <summary>
        /// Creates an unsaved account with Id 0, an empty code, active status, and the session's
        /// company, branch and user. It is passed to FrmBankAccount with true, false, where edit
        /// passes false, false and view passes false, true. On OK, the list reloads with the
        /// current search text kept.
        /// </summary>
        private async Task BtnAdd_ClickAsync()
        {
            var newEntity = new BankAccounts
            {
                Code = "",
                Name = "حساب جدید",
                IsActive = true,
                CompanyId = Belvivex.App.Dtos.Session.Current.CompanyId,
                BranchId = Belvivex.App.Dtos.Session.Current.BranchId,
                InsertedBy = Belvivex.App.Dtos.Session.Current.UserId,
                Id = 0,
            };

            var dialogResult = await FormDialogHelper.ShowDialogAsync(new FrmBankAccount(newEntity, _dbContextFactory, true, false), this);

            if (dialogResult == DialogResult.OK && !IsDisposed)
                await LoadDataAsync(toolbar.TxtLiveSearch.Text);
        }

        /// <summary>
        /// Reads the id from the selected row, loads the entity with its inserted-by and updated-by
        /// navigations, and opens the dialog. The context is disposed only when the method ends,
        /// after the dialog has closed. A missing row, an id of 0 or less, or an entity that is
        /// gone from the database all return silently.
        /// </summary>
        private async Task BtnEdit_ClickAsync()
        {
            if (dgvBankAccounts.CurrentRow?.DataBoundItem == null) return;
            var item = dgvBankAccounts.CurrentRow.DataBoundItem;
            if (item == null) return;

            // Rows are anonymous objects, so the id is read by reflection. Renaming Id in the
            // LoadDataAsync projection would make GetProperty return null here.
            long id = (long)item.GetType().GetProperty("Id")!.GetValue(item)!;
            if (id <= 0) return;

            await using var db = await _dbContextFactory.CreateDbContextAsync();

            var entity = await db.BankAccounts
                .Include(x => x.InsertedByNavigation)
                .Include(x => x.UpdatedByNavigation)
                .FirstOrDefaultAsync(f => f.Id == id);
            if (entity == null) return;

            var dialogResult = await FormDialogHelper.ShowDialogAsync(new FrmBankAccount(entity, _dbContextFactory, false, false), this);
            if (dialogResult == DialogResult.OK && !IsDisposed)
                await LoadDataAsync(toolbar.TxtLiveSearch.Text);
        }

        /// <summary>
        /// Uses the same id lookup and entity load as edit, then shows the form with the false,
        /// true flags. The using statement disposes that form once ShowAsync completes.
        /// </summary>
        private async Task BtnView_ClickAsync()
        {
            if (dgvBankAccounts.CurrentRow?.DataBoundItem == null) return;
            var item = dgvBankAccounts.CurrentRow.DataBoundItem;
            if (item == null) return;

            long id = (long)item.GetType().GetProperty("Id")!.GetValue(item)!;
            if (id <= 0) return;

            await using var db = await _dbContextFactory.CreateDbContextAsync();

            var entity = await db.BankAccounts
                .Include(x => x.InsertedByNavigation)
                .Include(x => x.UpdatedByNavigation)
                .FirstOrDefaultAsync(f => f.Id == id);
            if (entity == null) return;

            if (!IsDisposed)
            {
                using var frmBankAccount = new FrmBankAccount(entity, _dbContextFactory, false, true);
                await frmBankAccount.ShowAsync(this);
            }
        }

        /// <summary>
        /// Resolves the selected row's entity and passes it, along with its context, to
        /// DeleteBankAccountAsync, which loads it again inside a transaction. A missing selection
        /// or entity returns with no message.
        /// </summary>
        private async Task BtnDelete_ClickAsync()
        {
            if (dgvBankAccounts.CurrentRow?.DataBoundItem == null) return;
            var item = dgvBankAccounts.CurrentRow.DataBoundItem;
            if (item == null) return;

            long id = (long)item.GetType().GetProperty("Id")!.GetValue(item)!;
            if (id <= 0) return;

            await using var db = await _dbContextFactory.CreateDbContextAsync();

            var entity = await db.BankAccounts.FirstOrDefaultAsync(f => f.Id == id);
            if (entity == null) return;

            await DeleteBankAccountAsync(db, entity);
        }

        /// <summary>
        /// Returns true when any AccDocDetails row points to the given float account id. A null id,
        /// or an id of 0 or less, returns false without a query. Both tuple elements hold the same
        /// flag, and the caller reads only the first.
        /// </summary>
        private async Task<(bool, bool)> HasAccountingDocumentsAsync(DBContext db, long? floatAccountId)
        {
            bool hasDocuments = false;
            if (floatAccountId.HasValue && floatAccountId.Value > 0)
            {
                hasDocuments = await db.AccDocDetails
                    .AnyAsync(d => d.FloatAccountId.HasValue && d.FloatAccountId.Value == floatAccountId.Value);
            }
            return (hasDocuments, hasDocuments);
        }

        /// <summary>
        /// Runs inside one transaction. If the float account is used in accounting documents, it
        /// offers to deactivate instead. Otherwise, after confirmation, it removes the bank account
        /// and its float account together. Any early return leaves the transaction uncommitted, so
        /// disposing it through await using discards the transaction.
        /// </summary>
        private async Task DeleteBankAccountAsync(DBContext db, BankAccounts entity)
        {
            await using IDbContextTransaction transaction = await db.Database.BeginTransactionAsync();
            try
            {
                // Loads the account again inside the transaction with FloatAccount included, so
                // the float account can be deactivated or removed along with it.
                BankAccounts? bankAccount = await db.BankAccounts
                    .Include(b => b.FloatAccount)
                    .FirstOrDefaultAsync(b => b.Id == entity.Id);

                if (bankAccount == null)
                {
                    if (!IsDisposed)
                        CustomMessageBox.Show(
                            "حساب بانکی مورد نظر یافت نشد.",
                            "خطا",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    return;
                }

                (bool hasDocuments, _) = await HasAccountingDocumentsAsync(db, bankAccount.FloatAccount?.Id);

                // Answering No returns without saving, so nothing changes.
                if (hasDocuments)
                {
                    if (CustomMessageBox.Show(
                            "این حساب در اسناد حسابداری استفاده شده و قابل حذف نیست. آیا می‌خواهید آن را غیرفعال کنید؟",
                            "توجه",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Warning) != DialogResult.Yes)
                        return;

                    // Deactivation marks both records inactive and stamps the session user and the
                    // server time. UpdateVersion goes up by one on each record.
                    bankAccount.IsActive = false;
                    bankAccount.UpdatedBy = Belvivex.App.Dtos.Session.Current.UserId;
                    bankAccount.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(db);
                    bankAccount.UpdateVersion++;
                    if (bankAccount.FloatAccount != null)
                    {
                        bankAccount.FloatAccount.IsActive = false;
                        bankAccount.FloatAccount.UpdatedBy = Belvivex.App.Dtos.Session.Current.UserId;
                        bankAccount.FloatAccount.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(db);
                        bankAccount.FloatAccount.UpdateVersion++;
                    }

                    // Saves first, then commits. A failed save is caught below and the transaction
                    // is rolled back.
                    await db.SaveChangesAsync();
                    await transaction.CommitAsync();

                    if (!IsDisposed)
                    {
                        // Reloads with the current filter before showing the confirmation message.
                        await LoadDataAsync(toolbar.TxtLiveSearch.Text);
                        CustomMessageBox.Show(
                            "حساب بانکی غیرفعال شد.",
                            "پیام",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                    }
                    return;
                }

                // The confirmation defaults to the second button, No, so pressing Enter does not
                // delete.
                if (CustomMessageBox.Show(
                        "آیا از حذف حساب «" + bankAccount.Name + "» اطمینان دارید؟",
                        "تأیید حذف",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                    return;

                // The float account is removed in the same SaveChanges and transaction as the bank
                // account, so both are deleted or neither is.
                if (bankAccount.FloatAccount != null)
                    db.FloatAccounts.Remove(bankAccount.FloatAccount);
                db.BankAccounts.Remove(bankAccount);

                await db.SaveChangesAsync();
                await transaction.CommitAsync();

                if (!IsDisposed)
                {
                    await LoadDataAsync(toolbar.TxtLiveSearch.Text);
                    CustomMessageBox.Show(
                        "حساب بانکی با موفقیت حذف شد.",
                        "موفقیت",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
            }
            catch (DbUpdateException ex)
            {
                // Rolls back first, so none of the pending removals stay in the database.
                await transaction.RollbackAsync();

                // An inner error message containing REFERENCE is taken to mean that other rows
                // still refer to the account. In that case the user is offered deactivation
                // instead of a plain error.
                if (ex.InnerException?.Message.Contains("REFERENCE") ?? false)
                {
                    if (CustomMessageBox.Show(
                            "این حساب در بخش‌های دیگر استفاده شده و قابل حذف نیست. آیا می‌خواهید آن را غیرفعال کنید؟",
                            "توجه",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        // Clears the tracked Deleted states left by the failed save. Without this,
                        // the next SaveChangesAsync would try the removals again. The account is
                        // then loaded fresh and deactivated outside the rolled-back transaction.
                        db.ChangeTracker.Clear();

                        BankAccounts? account = await db.BankAccounts
                            .Include(b => b.FloatAccount)
                            .FirstOrDefaultAsync(b => b.Id == entity.Id);

                        if (account != null)
                        {
                            account.IsActive = false;
                            account.UpdatedBy = Belvivex.App.Dtos.Session.Current.UserId;
                            account.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(db);
                            account.UpdateVersion++;
                            if (account.FloatAccount != null)
                            {
                                account.FloatAccount.IsActive = false;
                                account.FloatAccount.UpdatedBy = Belvivex.App.Dtos.Session.Current.UserId;
                                account.FloatAccount.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(db);
                                account.FloatAccount.UpdateVersion++;
                            }

                            await db.SaveChangesAsync();

                            if (!IsDisposed)
                            {
                                await LoadDataAsync(toolbar.TxtLiveSearch.Text);
                                CustomMessageBox.Show(
                                    "حساب بانکی غیرفعال شد.",
                                    "پیام",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);
                            }
                        }
                    }
                }
                else if (!IsDisposed)
                {
                    // For any other update failure, shows the inner message when there is one,
                    // since it usually names the database cause.
                    CustomMessageBox.Show(
                        "خطا در حذف حساب بانکی:\n" + (ex.InnerException?.Message ?? ex.Message),
                        "خطا",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }

                // Every DbUpdateException is logged, including those that end in a successful
                // deactivation.
                AppLogger.LogError(ex);
            }
            catch (Exception ex)
            {
                // Any other failure rolls back and reports the outer message.
                await transaction.RollbackAsync();

                if (!IsDisposed)
                    CustomMessageBox.Show(
                        "خطا در حذف حساب بانکی:\n" + ex.Message,
                        "خطا",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                AppLogger.LogError(ex);
            }
        }

        /// <summary>
        /// Exports the grid as shown, with the list title. It is skipped while a load has the grid
        /// disabled.
        /// </summary>
        private void ExportToPdf()
        {
            if (!dgvBankAccounts.Enabled) return;
            try
            {
                QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Professional;
                QuestPdfExportHelper.ExportToPdf(dgvBankAccounts, "لیست حساب های بانکی", true);
            }
            catch (Exception ex)
            {
                _ = CustomMessageBox.Show("خطا در ایجاد PDF:\n" + ex.Message);
            }
        }

        /// <summary>
        /// Warns and stops when the grid has no rows. Otherwise the current Persian date, with its
        /// slashes removed, is put before the title in both the file name and the sheet name.
        /// </summary>
        private void ExportToExcel()
        {
            if (!dgvBankAccounts.Enabled) return;
            try
            {
                if (dgvBankAccounts.Rows.Count == 0)
                {
                    _ = CustomMessageBox.Show(
                        "داده‌ای برای خروجی وجود ندارد.",
                        "هشدار",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }
                string date = DateTimeHelper.GetCurrentPersianDate().Replace("/", "").Trim();
                ExcelExportHelper.ExportToExcel(dgvBankAccounts, date + "لیست حساب های بانکی" + ".xlsx", date + "لیست حساب های بانکی");
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                _ = CustomMessageBox.Show(
                    "خطا در خروجی اکسل:\n" + ex.Message,
                    "خطا",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        private void BtnExit_Click()
        {
            // Closing runs OnFormClosing, which cancels any pending search or load.
            Close();
        }

        /// <summary>
        /// Disposes the designer's components container, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region 5. DesignerGenerated Code

        private System.ComponentModel.IContainer? components = null;
        /// <summary>
        /// Grid with a totals row feature, which SetupGridColumns turns off for this list.
        /// </summary>
        private DataGridViewTotals dgvBankAccounts;
        private BaseToolbar toolbar;

        /// <summary>
        /// Lays out the 30-pixel toolbar at the top and the grid from y 34 down, both
        /// right-to-left. The grid is anchored on all sides, so it grows with the form above the
        /// 900 by 500 minimum.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            dgvBankAccounts = new DataGridViewTotals();
            toolbar = new BaseToolbar();
            ((System.ComponentModel.ISupportInitialize)dgvBankAccounts).BeginInit();
            SuspendLayout();
            // 
            // dgvBankAccounts
            // 
            dgvBankAccounts.AllowUserToAddRows = false;
            dgvBankAccounts.AllowUserToOrderColumns = true;
            dgvBankAccounts.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dgvBankAccounts.BackgroundColor = Color.FromArgb(127, 179, 201);
            dgvBankAccounts.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle1.Font = new Font("B Titr", 10F, FontStyle.Bold, GraphicsUnit.Point);
            dataGridViewCellStyle1.ForeColor = Color.White;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            dgvBankAccounts.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dgvBankAccounts.ColumnHeadersHeight = 32;
            dgvBankAccounts.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new Font("B Yekan", 9.2F);
            dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = Color.SteelBlue;
            dataGridViewCellStyle2.SelectionForeColor = Color.White;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            dgvBankAccounts.DefaultCellStyle = dataGridViewCellStyle2;
            dgvBankAccounts.EnableHeadersVisualStyles = false;
            dgvBankAccounts.Font = new Font("B Yekan", 9.2F);
            dgvBankAccounts.Location = new Point(0, 34);
            dgvBankAccounts.Name = "dgvBankAccounts";
            dgvBankAccounts.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle3.Font = new Font("B Yekan", 9.2F);
            dataGridViewCellStyle3.ForeColor = Color.White;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            dgvBankAccounts.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            dgvBankAccounts.RowHeadersWidth = 20;
            dgvBankAccounts.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dgvBankAccounts.Size = new Size(884, 428);
            dgvBankAccounts.TabIndex = 13;
            dgvBankAccounts.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            dgvBankAccounts.TotalRowFont = new Font("B Yekan", 9.2F);
            dgvBankAccounts.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            dgvBankAccounts.TotalRowHeight = 25;
            // 
            // toolbar
            // 
            toolbar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            toolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            toolbar.BackColor = Color.FromArgb(232, 240, 242);
            toolbar.Font = new Font("B Yekan", 9.2F);
            toolbar.ForeColor = Color.FromArgb(26, 46, 53);
            toolbar.Location = new Point(0, 1);
            toolbar.Margin = new Padding(0);
            toolbar.MinimumSize = new Size(500, 30);
            toolbar.Name = "toolbar";
            toolbar.RightToLeft = RightToLeft.Yes;
            toolbar.Size = new Size(884, 30);
            toolbar.TabIndex = 15;
            // 
            // FrmBankAccountList
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(884, 461);
            Controls.Add(toolbar);
            Controls.Add(dgvBankAccounts);
            MinimumFormSize = new Size(900, 500);
            MinimumSize = new Size(900, 500);
            Name = "FrmBankAccountList";
            Text = "لیست حساب های بانکی";
            ((System.ComponentModel.ISupportInitialize)dgvBankAccounts).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
