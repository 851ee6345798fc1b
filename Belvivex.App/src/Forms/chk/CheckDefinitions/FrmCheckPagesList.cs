/*
 * A list window for the pages of one check book. It loads every page of that book with its bank
 * account, linked payment and float account, filters them in memory by an optional search term,
 * and binds flattened numbered rows to a grid whose columns are built in code. Toolbar events
 * drive refresh, a debounced live search, clearing the search, view, edit, and PDF or Excel
 * export. Each data operation opens its own short-lived context from the factory. The search and
 * debounce token sources are replaced on each new request and cancelled when the form closes.
 */
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Microsoft.EntityFrameworkCore;
using QuestPDF.Infrastructure;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using EntityFrameworkQueryableExtensions = Microsoft.EntityFrameworkCore.EntityFrameworkQueryableExtensions;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Forms.Chk.CheckDefinitions;

public class FrmCheckPagesList : BaseForm
{
    #region Fields

    /// <summary>
    /// Every query in the form is limited to pages with this check book id.
    /// </summary>
    private readonly long _checkBookId;
    /// <summary>
    /// The context factory is kept so that each load, view or edit creates and disposes its own
    /// context instead of sharing one for the form's lifetime.
    /// </summary>
    private readonly IDbContextFactory<DBContext> f_Context;
    /// <summary>
    /// Belongs to the newest LoadData call; a new load cancels the previous one through it.
    /// </summary>
    private CancellationTokenSource _searchCts;
    /// <summary>
    /// Belongs to the pending live-search delay; each keystroke cancels and replaces it.
    /// </summary>
    private CancellationTokenSource _debounceCts;
    /// <summary>
    /// Set while code clears the search box, so the text-change handler does not start a load of
    /// its own.
    /// </summary>
    private bool _suppressSearch;
    private IContainer components = null;
    private DataGridViewTotals dataGridView1;
    private BaseToolbar baseToolbar1;
    /// <summary>
    /// The check book's name from the last non-empty load, used in export file names; it is empty
    /// when the book has no pages.
    /// </summary>
    private string _currentFormTitle = string.Empty;

    #endregion Fields

    #region Constructor

    public FrmCheckPagesList(long checkBookId, IDbContextFactory<DBContext> dbContextFactory)
    {
        InitializeComponent();
        _checkBookId = checkBookId;
        f_Context = dbContextFactory;
        // Toolbar wiring and permissions run through the loading helper from the constructor,
        // while the grid columns and first load wait for the Load event registered next.
        this.RunWithHiddenLoading(InitializeAsync);
        Load += FrmCheckPagesList_Load;
    }

    #endregion Constructor

    #region Initialization

    private async Task InitializeAsync()
    {
        await SetupToolbarAsync();
        // Runs after AutoHideUnusedButtonsAsync, so these three visibility values are set last.
        ApplyToolbarPermissions();
    }

    private async Task SetupToolbarAsync()
    {
        baseToolbar1.ViewClicked += ToolbarViewAsync;
        baseToolbar1.EditClicked += ToolbarEditAsync;
        baseToolbar1.RefreshClicked += ToolbarRefreshAsync;
        baseToolbar1.ToPDFClicked += ToolbarToPDF;
        baseToolbar1.ToExcelClicked += ToolbarToExcel;
        baseToolbar1.LiveSearchChanged += ToolbarLiveSearchAsync;
        baseToolbar1.CancelSearchClicked += ToolbarCancelSearchAsync;
        baseToolbar1.ExitClicked += ToolbarExit;
        await baseToolbar1.AutoHideUnusedButtonsAsync();
    }

    private void ApplyToolbarPermissions()
    {
        // Visibility of the view, edit and Excel buttons comes directly from PermissionService
        // results.
        baseToolbar1.BtnView.Visible = PermissionService.Check("");
        baseToolbar1.BtnEdit.Visible = PermissionService.Check("");
        baseToolbar1.BtnToExcel.Visible = PermissionService.Check("");
    }

    private void FrmCheckPagesList_Load(object? sender, EventArgs e)
    {
        // This catch handles only exceptions thrown synchronously by column setup or by the
        // RunSafe call; LoadData reports its own failures.
        try
        {
            // Columns must exist before the first load because AutoGenerateColumns is turned off.
            ApplyDynamicGridSettings();
            EventHandlerExtensions.RunSafe(OnFormLoadAsync);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
            if (!IsDisposed) CustomMessageBox.Show("خطا در بارگذاری: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    #endregion Initialization

    #region Async Methods

    private async Task LoadData(string searchTerm = "")
    {
        // Cancelling the previous token makes an older, still running load stop at its next check,
        // so results from an outdated search cannot overwrite these.
        _searchCts?.Cancel();
        _searchCts?.Dispose();
        _searchCts = new CancellationTokenSource();
        var token = _searchCts.Token;

        // Disabling the grid also makes the PDF and Excel handlers return early until the finally
        // block enables it again.
        if (!IsDisposed) { dataGridView1.Enabled = false; dataGridView1.DataSource = null; }

        try
        {
            await using var context = await f_Context.CreateDbContextAsync(token);

            // The search term is not part of the SQL: all pages of the book are fetched ordered by
            // serial number and filtered in memory below.
            var query = context.CheckPages
                .Where(cp => cp.CheckBookId == _checkBookId)
                .Include(cp => cp.CheckBook)
                    .ThenInclude(cb => cb.BankAccount)
                .Include(cp => cp.CheckPays)
                    .ThenInclude(cp => cp.FloatAccount)
                .OrderBy(cp => cp.PageSerialNo);

            var result = await query.ToListAsync(token);
            // This check drops the results of a load that was superseded while its query was
            // finishing; the cancellation is caught and ignored further down.
            token.ThrowIfCancellationRequested();

            if (!IsDisposed)
            {
                // The "no data found" message appears only when the book itself has no pages; a
                // search that matches nothing just leaves an empty grid.
                if (result == null || result.Count == 0)
                {
                    _currentFormTitle = string.Empty;
                    if (!IsDisposed)
                    {
                        dataGridView1.DataSource = new SortableBindingList<dynamic>(new List<dynamic>());
                        dataGridView1.ClearSelection();
                        CustomMessageBox.Show("اطلاعاتی یافت نشد.", "اطلاعات", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    // Every row belongs to the same check book, so the first row's book name
                    // serves as the title; it is taken before filtering and stays set even when
                    // the search matches nothing.
                    _currentFormTitle = result.Select(x => x.CheckBook?.Name).FirstOrDefault() ?? string.Empty;

                    if (!string.IsNullOrWhiteSpace(searchTerm))
                    {
                        // A numeric term matches the serial exactly, while every term also matches
                        // as a substring of the Persian dates and the account name or code; for
                        // example "1402" matches serial 1402 and any date containing 1402.
                        bool isLongNum = long.TryParse(searchTerm, out long searchLong);
                        result = result.Where(c =>
                            (isLongNum && c.PageSerialNo == searchLong) ||
                            (DateTimeHelper.ToPersianDate(c.CheckPays?.DocDate)?.Contains(searchTerm) ?? false) ||
                            (DateTimeHelper.ToPersianDate(c.CheckPays?.DueDate)?.Contains(searchTerm) ?? false) ||
                            (c.CheckPays?.FloatAccount?.Name?.Contains(searchTerm) ?? false) ||
                            (c.CheckPays?.FloatAccount?.Code?.Contains(searchTerm) ?? false)
                        ).ToList();
                    }

                    // RowId is numbered after filtering, so visible rows are always 1 to n in
                    // serial order; the anonymous property names must match the DataPropertyName
                    // values in ApplyDynamicGridSettings.
                    var rankedData = new SortableBindingList<dynamic>(result.Select((rec, index) => new
                    {
                        RowId = index + 1,
                        PageSerialNo = rec.PageSerialNo,
                        PersianDocDate = DateTimeHelper.ToPersianDate(rec.CheckPays?.DocDate) ?? string.Empty,
                        PersianDueDate = DateTimeHelper.ToPersianDate(rec.CheckPays?.DueDate) ?? string.Empty,
                        Amount = rec.CheckPays?.Amount ?? 0,
                        AccountCode = rec.CheckPays?.FloatAccount?.Code ?? string.Empty,
                        AccountName = rec.CheckPays?.FloatAccount?.Name ?? string.Empty,
                        IsVoid = rec.IsVoid,
                        Description = rec.Description,
                        Id = rec.Id
                    }).ToList());

                    if (!IsDisposed)
                    {
                        dataGridView1.DataSource = rankedData;
                        // Alternating row colours are applied again after each rebind.
                        ThemeManager.SetupAlternatingRows(dataGridView1, CurrentTheme);
                        dataGridView1.ClearSelection();
                    }
                }
            }
        }
        catch (OperationCanceledException) { }
        catch (Exception ex)
        {
            if (!IsDisposed) CustomMessageBox.Show("خطا در دریافت اطلاعات: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            AppLogger.LogError(ex);
        }
        finally { if (!IsDisposed) dataGridView1.Enabled = true; }
    }

    private async Task OpenEditFormAsync(DBContext context, CheckPages checkPage)
    {
        // The dialog gets the factory rather than the context passed in here.
        using var frm = new FrmCheckPage(checkPage, f_Context, false, false);
        if (await FormDialogHelper.ShowDialogAsync(frm, this) == DialogResult.OK)
        {
            try
            {
                // Saves the context that loaded checkPage in OnEditClickedAsync, which is still
                // open while this method runs.
                await context.SaveChangesAsync();
                if (!IsDisposed)
                {
                    // Reloading with the current search text keeps the user's filter after the
                    // edit.
                    await LoadData(baseToolbar1.TxtLiveSearch.Text);
                }
            }
            catch (Exception ex)
            {
                if (!IsDisposed)
                    CustomMessageBox.Show($"خطا در به‌روزرسانی اطلاعات در پایگاه‌داده: {ex.Message}", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                AppLogger.LogError(ex);
            }
        }
    }

    #endregion Async Methods

    #region Private Helpers

    private void ApplyDynamicGridSettings()
    {
        // Id stays in the grid's data but is never shown; the view and edit handlers read it from
        // the bound row.
        dataGridView1.PermanentlyHiddenColumns.Add("Id");
        dataGridView1.ShowTotals = false;

        // Clearing first keeps the designer's columns or earlier ones from piling up alongside
        // these.
        dataGridView1.Columns.Clear();

        dataGridView1.AutoGenerateColumns = false;
        dataGridView1.AllowUserToAddRows = false;
        dataGridView1.ReadOnly = true;
        dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

        var editBanksColumns = new[]
        {
            new { Name = "RowId", Header = "ردیف", Width = 50 , Type="string"},
            new { Name = "PageSerialNo", Header = "سریال چک", Width = 70 , Type="string" },
            new { Name = "PersianDocDate", Header = "تاریخ صدور", Width = 90 , Type="string" },
            new { Name = "PersianDueDate", Header = "تاریخ سررسید", Width = 90 , Type="string" },
            new { Name = "Amount", Header = "مبلغ چک", Width = 100 , Type="double" },
            new { Name = "AccountCode", Header = "کد حساب", Width = 50 , Type="string" },
            new { Name = "AccountName", Header = "مشخصات طرفین چک", Width = 170 , Type="string" },
            new { Name = "Description", Header = "شرح", Width = 170 , Type="string" },
            new { Name = "IsVoid", Header = "باطل شده", Width = 50 , Type="Boolean" },
            new { Name = "Id", Header = "Id", Width = 0 , Type="string" },
        };

        // Each name must match a property of the anonymous row type built in LoadData, or its
        // cells stay empty.
        foreach (var col in editBanksColumns)
        {
            // IsVoid is a bool, so it gets a checkbox column and skips the text-column formatting.
            if (col.Name == "IsVoid")
            {
                var checkBoxCol = new DataGridViewCheckBoxColumn
                {
                    Name = col.Name,
                    HeaderText = col.Header,
                    Width = col.Width,
                    DataPropertyName = col.Name,
                    Visible = col.Width > 0
                };
                dataGridView1.Columns.Add(checkBoxCol);
                continue;
            }

            var textCol = new DataGridViewTextBoxColumn
            {
                Name = col.Name,
                HeaderText = col.Header,
                Width = Math.Max(col.Width, 5), // a hidden (0) column at the grid's minimum width
                DataPropertyName = col.Name,
                Visible = col.Width > 0
            };

            if (col.Type == "double" || col.Type == "decimal")
            {
                // With N0 and the invariant culture, 1234567.4 shows as "1,234,567": no decimals
                // and comma group separators.
                textCol.DefaultCellStyle.Format = "N0";
                textCol.DefaultCellStyle.FormatProvider = System.Globalization.CultureInfo.InvariantCulture;
                textCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            }

            // These short code and date columns are centred; the Amount alignment above remains
            // left.
            if (col.Name == "RowId" || col.Name == "PageSerialNo" || col.Name == "PersianDocDate" || col.Name == "PersianDueDate" || col.Name == "AccountCode")
            {
                textCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }

            dataGridView1.Columns.Add(textCol);
        }
    }

    #endregion Private Helpers

    #region Overridden Methods

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        try
        {
            // Cancelling both sources stops a load or a pending debounced search from updating
            // controls after the form starts closing; any exception from cancel or dispose is
            // swallowed so closing goes on.
            _searchCts?.Cancel(); _searchCts?.Dispose(); _searchCts = null;
            _debounceCts?.Cancel(); _debounceCts?.Dispose(); _debounceCts = null;
        }
        catch { }
        base.OnFormClosing(e);
    }
    /// <summary>Clean up any resources being used.</summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    #endregion Overridden Methods

    #region Designer
    /// <summary>
    /// Designer layout: the toolbar across the top and, below it at y = 34, the right-to-left grid
    /// that fills the rest and is anchored on all sides.
    /// </summary>
    private void InitializeComponent()
    {
        DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
        dataGridView1 = new DataGridViewTotals();
        baseToolbar1 = new BaseToolbar();
        ((System.ComponentModel.ISupportInitialize)dataGridView1).BeginInit();
        SuspendLayout();
        // 
        // dataGridView1
        // 
        dataGridView1.AllowUserToAddRows = false;
        dataGridView1.AllowUserToOrderColumns = true;
        dataGridView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        dataGridView1.BackgroundColor = Color.FromArgb(127, 179, 201);
        dataGridView1.BorderStyle = BorderStyle.None;
        dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle1.BackColor = Color.FromArgb(32, 81, 90);
        dataGridViewCellStyle1.Font = new Font(Env.FontName(), 10F, FontStyle.Bold);
        dataGridViewCellStyle1.ForeColor = Color.White;
        dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
        dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
        dataGridView1.ColumnHeadersHeight = 32;
        dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
        dataGridViewCellStyle2.Font = new Font(Env.FontName(), 9.2F);
        dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
        dataGridViewCellStyle2.SelectionBackColor = Color.SteelBlue;
        dataGridViewCellStyle2.SelectionForeColor = Color.White;
        dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
        dataGridView1.DefaultCellStyle = dataGridViewCellStyle2;
        dataGridView1.EnableHeadersVisualStyles = false;
        dataGridView1.Font = new Font(Env.FontName(), 9.2F);
        dataGridView1.Location = new Point(0, 34);
        dataGridView1.Name = "dataGridView1";
        dataGridView1.RightToLeft = RightToLeft.Yes;
        dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle3.BackColor = Color.FromArgb(32, 81, 90);
        dataGridViewCellStyle3.Font = new Font(Env.FontName(), 9.2F);
        dataGridViewCellStyle3.ForeColor = Color.White;
        dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
        dataGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
        dataGridView1.RowHeadersWidth = 20;
        dataGridView1.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
        dataGridView1.Size = new Size(884, 424);
        dataGridView1.TabIndex = 13;
        dataGridView1.TotalRowBackColor = Color.FromArgb(106, 168, 177);
        dataGridView1.TotalRowFont = new Font(Env.FontName(), 9.2F);
        dataGridView1.TotalRowForeColor = Color.FromArgb(26, 46, 53);
        dataGridView1.TotalRowHeight = 25;
        // 
        // baseToolbar1
        // 
        baseToolbar1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        baseToolbar1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        baseToolbar1.BackColor = Color.FromArgb(232, 240, 242);
        baseToolbar1.Font = new Font(Env.FontName(), 9.2F);
        baseToolbar1.ForeColor = Color.FromArgb(26, 46, 53);
        baseToolbar1.Location = new Point(0, 2);
        baseToolbar1.Margin = new Padding(0);
        baseToolbar1.MinimumSize = new Size(500, 30);
        baseToolbar1.Name = "baseToolbar1";
        baseToolbar1.RightToLeft = RightToLeft.Yes;
        baseToolbar1.Size = new Size(884, 30);
        baseToolbar1.TabIndex = 15;
        // 
        // FrmCheckPagesList
        // 
        AutoScaleDimensions = new SizeF(96F, 96F);
        AutoScaleMode = AutoScaleMode.Dpi;
        ClientSize = new Size(884, 461);
        Controls.Add(baseToolbar1);
        Controls.Add(dataGridView1);
        MinimumFormSize = new Size(900, 500);
        MinimumSize = new Size(900, 500);
        Name = "FrmCheckPagesList";
        Text = "FrmCheckPagesList";
        ((System.ComponentModel.ISupportInitialize)dataGridView1).EndInit();
        ResumeLayout(false);
    }
    #endregion Designer

    #region Event Handlers
    // --- کنترلر رویدادها ---
    private Task OnFormLoadAsync() => LoadData(string.Empty);

    private async Task OnRefreshClickedAsync()
    {
        // The flag is cleared in finally even if setting the text throws, so later live searches
        // still work.
        try { _suppressSearch = true; baseToolbar1.TxtLiveSearch.Text = string.Empty; } finally { _suppressSearch = false; }
        await LoadData(string.Empty);
    }

    private async Task OnLiveSearchChangedAsync()
    {
        // Returns before any await, so a text change raised while the flag is set starts no
        // search.
        if (_suppressSearch) return;

        _debounceCts?.Cancel();
        _debounceCts?.Dispose();
        _debounceCts = new CancellationTokenSource();
        var token = _debounceCts.Token;

        try
        {
            // Debounce of 300 ms: typing "1" then "2" within 300 ms cancels the first delay, so
            // only one load runs, for "12".
            await Task.Delay(300, token);
            token.ThrowIfCancellationRequested();
            // The text is read after the delay, so the search uses what the box holds when typing
            // pauses.
            await LoadData(baseToolbar1.TxtLiveSearch.Text);
        }
        catch (OperationCanceledException) { }
    }

    private void ToPDFClicked()
    {
        // The grid is disabled during a load, so no export runs on a half-filled grid.
        if (!dataGridView1.Enabled) return;
        try
        {
            // The QuestPDF license type is set before each export.
            QuestPDF.Settings.License = LicenseType.Community;
            QuestPdfExportHelper.ExportToPdf(
                dataGridView1,
                $"گزارش گرید {_currentFormTitle}.pdf",
                showPrintDialog: true
            );
        }
        catch (Exception ex)
        {
            if (!IsDisposed) CustomMessageBox.Show($"خطا در تولید فایل PDF: {ex.Message}");
        }
    }

    private void ToExcelClicked()
    {
        if (!dataGridView1.Enabled) return;
        try
        {
            if (dataGridView1.Rows.Count == 0) { CustomMessageBox.Show("هیچ اطلاعاتی در جدول وجود ندارد.", "هشدار", MessageBoxButtons.OK, MessageBoxIcon.Warning); return; }

            // Colons are replaced with dashes because ':' cannot appear in a Windows file name.
            string baseFileName = $"{DateTimeHelper.GetCurrentPersianDate().Replace(":", "-").Trim()} گزارش گرید {_currentFormTitle}";

            ExcelExportHelper.ExportToExcel(dataGridView1, baseFileName + ".xlsx", baseFileName);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
            if (!IsDisposed) CustomMessageBox.Show("خطا در تولید فایل اکسل: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private async Task OnViewClickedAsync()
    {
        var currentRow = dataGridView1.CurrentRow;
        // The placeholder row or an empty grid has no bound item, so nothing opens.
        if (currentRow?.DataBoundItem == null) return;

        dynamic selectedData = currentRow.DataBoundItem;
        // The row is an anonymous type, so Id is read through dynamic binding and must match the
        // property name used in LoadData.
        long pageId = selectedData.Id;
        if (pageId <= 0) return;

        await using var context = await f_Context.CreateDbContextAsync();
        var checkPage = await context.CheckPages
            .Include(cp => cp.CheckPays)
            .FirstOrDefaultAsync(cp => cp.Id == pageId);

        if (checkPage != null)
        {
            // A page linked to a payment with a positive amount is refused here; pages with no
            // payment, or a zero amount, can be opened.
            if (checkPage.CheckPays != null && checkPage.CheckPays.Amount > 0)
            {
                CustomMessageBox.Show("این چک به پرداخت یا تسویه متصل است و امکان مشاهده یا ویرایش آن در این صفحه وجود ندارد.");
                return;
            }

            if (IsDisposed) return;
            using var frm = new FrmCheckPage(checkPage, f_Context, false, true);
            await frm.ShowAsync(this);
        }
    }

    private async Task OnEditClickedAsync()
    {
        var currentRow = dataGridView1.CurrentRow;
        if (currentRow?.DataBoundItem == null) return;

        dynamic selectedData = currentRow.DataBoundItem;
        long pageId = selectedData.Id;
        if (pageId <= 0) return;

        await using var context = await f_Context.CreateDbContextAsync();
        var checkPage = await context.CheckPages
            .Include(cp => cp.CheckPays)
            .FirstOrDefaultAsync(cp => cp.Id == pageId);

        if (checkPage != null)
        {
            // The same payment guard as in the view handler, checked on a freshly loaded entity
            // rather than the grid row.
            if (checkPage.CheckPays != null && checkPage.CheckPays.Amount > 0)
            {
                CustomMessageBox.Show("این چک به پرداخت یا تسویه متصل است و امکان مشاهده یا ویرایش آن در این صفحه وجود ندارد.");
                return;
            }

            // The context that loaded the page is passed on so the save after the dialog goes
            // through the context tracking it.
            await OpenEditFormAsync(context, checkPage);
        }
    }

    private async Task OnCancelSearchClickedAsync()
    {
        // Does the same as refresh: clears the box without triggering a live search, then loads
        // all pages.
        try { _suppressSearch = true; baseToolbar1.TxtLiveSearch.Text = string.Empty; } finally { _suppressSearch = false; }
        await LoadData(string.Empty);
    }

    /// <summary>
    /// RunSafe adapts each async handler to the toolbar's synchronous event signature.
    /// </summary>
    private void ToolbarRefreshAsync(object? sender, EventArgs? e) => EventHandlerExtensions.RunSafe(OnRefreshClickedAsync);
    private void ToolbarViewAsync(object? sender, EventArgs? e) => EventHandlerExtensions.RunSafe(OnViewClickedAsync);
    private void ToolbarEditAsync(object? sender, EventArgs? e) => EventHandlerExtensions.RunSafe(OnEditClickedAsync);
    private void ToolbarCancelSearchAsync(object? sender, EventArgs? e) => EventHandlerExtensions.RunSafe(OnCancelSearchClickedAsync);

    private void ToolbarLiveSearchAsync(object? sender, EventArgs? e) => EventHandlerExtensions.RunSafe(OnLiveSearchChangedAsync);
    private void ToolbarToPDF(object? sender, EventArgs? e) => ToPDFClicked();
    private void ToolbarToExcel(object? sender, EventArgs? e) => ToExcelClicked();
    private void ToolbarExit(object? sender, EventArgs? e) => this.Close();
    #endregion Event Handlers
}
