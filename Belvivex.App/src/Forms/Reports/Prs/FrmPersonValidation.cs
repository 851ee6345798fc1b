/*
 * Shows the reference records stored for one person in a grid, loaded from the database when the
 * form first appears. The constructor keeps the person id and context factory and subscribes to
 * Shown. The Shown handler starts the load, then applies alternating-row styling and the session
 * font. Each load cancels the previous one, clears the grid, queries PersonReferences for that id
 * through a new context and adds one row per record. Closing the form cancels any pending load.
 * Errors other than cancellation are shown to the user and logged.
 */
using System.ComponentModel;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Reports.Prs;

public class FrmPersonValidation : BaseForm
{
    // Fields holding the ID and Service
    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    /// <summary>
    /// Read only by the Shown handler; calling UpdateData with another id loads that person without
    /// changing this field.
    /// </summary>
    private long _selectedPersonID;
    /// <summary>
    /// Token source of the most recent load; each RefreshDataAsync replaces it, and OnFormClosing
    /// cancels it and sets it to null.
    /// </summary>
    private CancellationTokenSource? _cancellationTokenSource;

    private IContainer? components = null;
    private DataGridView dataGridView;
    private DataGridViewTextBoxColumn colSortIndex;
    private DataGridViewTextBoxColumn colName;
    private DataGridViewTextBoxColumn colPhoneNumber;
    private DataGridViewTextBoxColumn colWorkInfo;
    private DataGridViewTextBoxColumn colStudyResult;

    public FrmPersonValidation(long selectedPersonID, IDbContextFactory<DBContext> dbContextFactory)
    {
        InitializeComponent();
        
        // Setup dependency injection
        _selectedPersonID = selectedPersonID;
        _dbContextFactory = dbContextFactory;

        // Hook into the Shown event to trigger the initial data load
        Shown += UserPaymentsForm_Shown;
    }

    /// <summary>
    /// Handler for the form's shown event.
    /// </summary>
    private void UserPaymentsForm_Shown(object? sender, EventArgs e)
    {
        // Initial load of the person's references
        UpdateData(_selectedPersonID);
        ThemeManager.SetupAlternatingRows(dataGridView, Dtos.Session.CurrentTheme);
        // Apply current font settings
        dataGridView.DefaultCellStyle.Font = new Font(Dtos.Session.CurrentFont ,FontStyle.Regular);
        // The default, rows-default and row-template cell styles each get the session font in
        // regular style, overriding the Tahoma fonts set in InitializeComponent.
        dataGridView.RowsDefaultCellStyle.Font = new Font(Dtos.Session.CurrentFont ,FontStyle.Regular);
        dataGridView.RowTemplate.DefaultCellStyle.Font = new Font(Dtos.Session.CurrentFont ,FontStyle.Regular);
    }

    /// <summary>
    /// Synchronous trigger method that kicks off the asynchronous data fetch.
    /// </summary>
    public void UpdateData(long personId)
    {
        // Safe call wrapper that monitors for any unhandled background exceptions
        EventHandlerExtensions.RunSafe(() => RefreshDataAsync(personId), "FrmPersonValidation.UpdateData");
    }

    /// <summary>
    /// Fetches the person's references from the database and fills the grid.
    /// </summary>
    private async Task RefreshDataAsync(long m)
    {
        // Cancelling the previous load first means an older query that finishes later stops at its
        // next cancellation check. It then does not add its rows to the grid this load has just
        // cleared.
        _cancellationTokenSource?.Cancel();
        _cancellationTokenSource?.Dispose();
        _cancellationTokenSource = new CancellationTokenSource();
        CancellationToken ct = _cancellationTokenSource.Token;
            
        try
        {
            // Safely lock and clear the DataGridView to prevent duplication on refresh
            if (!IsDisposed)
            {
                dataGridView.Enabled = false;
                dataGridView.Rows.Clear();
            }

            // A fresh context is created for each load and disposed when the try block exits.
            await using var context = await _dbContextFactory.CreateDbContextAsync(ct);

            // Execute the query asynchronously to fetch the references of the specific person
            List<Core.Data.Models.PersonReferences>? results = await context.PersonReferences
                .Where(t=>t.PersonId == m)
                .ToListAsync(ct);
                
            // A load cancelled while its query ran stops here; the OperationCanceledException
            // catch swallows it without a message.
            ct.ThrowIfCancellationRequested();

            // Populate grid
            if (IsDisposed) return;
            
            // An empty result leaves the grid cleared with no rows.
            if (results is { Count: > 0 })
            {
                // Populate DataGridView rows with values from the query result
                foreach (var result in results)
                {
                    ct.ThrowIfCancellationRequested();
                    // Values follow the column order: sort index, name, phone, work info, study
                    // result, and any null becomes "-". For example, SortIndex 3 with no phone
                    // gives the row "3", name, "-", work info, result.
                    dataGridView.Rows.Add(
                        result.SortIndex?.ToString() ?? "-",
                        result.Name?.ToString() ?? "-",
                        result.PhoneNumber?.ToString() ?? "-",
                        result.WorkInfo?.ToString() ?? "-",
                        result.StudyResult?.ToString() ?? "-");
                }
            }
        }
        catch (OperationCanceledException) { /* Safely ignore cancellation logic */ }
        catch (Exception ex)
        {
            // Handle data retrieval errors by notifying the user and logging technical details
            if (!IsDisposed)
            {
                CustomMessageBox.Show($"خطا در پردازش اطلاعات{Environment.NewLine}" + ex.Message, "خطای سیستمی",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            AppLogger.LogError(ex, "UserPaymentForm.LoadUserPaymentsAsync");
        }
        finally
        {
            // Restore grid interactions
            if (!IsDisposed) dataGridView.Enabled = true;
        }
    }

    /// <summary>
    /// Clean up background task cancellation tokens when closing the form manually.
    /// </summary>
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        try
        {
            // Cancelling stops a pending load from touching a closing form. The
            // exception-swallowing catch below covers failures from cancel or dispose.
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource?.Dispose();
            _cancellationTokenSource = null;
        }
        catch { /* Ignore cleanup race condition padding exceptions */ }

        base.OnFormClosing(e);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// colSortIndex has a fixed width of 50. The other four columns share the remaining width by
    /// fill weight: 5.5 + 4 + 5 + 18 = 32.5, so colStudyResult gets 18/32.5, about 55%.
    /// </summary>
    private void InitializeComponent()
    {
        DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle rowHeaderStyle = new DataGridViewCellStyle();
        dataGridView = new DataGridView();
        colSortIndex = new DataGridViewTextBoxColumn();
        colName = new DataGridViewTextBoxColumn();
        colPhoneNumber = new DataGridViewTextBoxColumn();
        colWorkInfo = new DataGridViewTextBoxColumn();
        colStudyResult = new DataGridViewTextBoxColumn();
        ((ISupportInitialize)dataGridView).BeginInit();
        SuspendLayout();
        // 
        // dataGridView
        // 
        dataGridView.AllowUserToAddRows = false;
        dataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
        dataGridView.BackgroundColor = Color.FromArgb(127, 179, 201);
        dataGridView.BorderStyle = BorderStyle.None;
        headerStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        headerStyle.BackColor = Color.FromArgb(32, 81, 90);
        headerStyle.Font = new Font("Tahoma", 10F, FontStyle.Bold);
        headerStyle.ForeColor = Color.White;
        headerStyle.SelectionBackColor = SystemColors.Highlight;
        headerStyle.SelectionForeColor = SystemColors.HighlightText;
        headerStyle.WrapMode = DataGridViewTriState.True;
        dataGridView.ColumnHeadersDefaultCellStyle = headerStyle;
        dataGridView.ColumnHeadersHeight = 32;
        dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        dataGridView.Columns.AddRange(new DataGridViewColumn[] { colSortIndex, colName, colPhoneNumber, colWorkInfo, colStudyResult });
        cellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        cellStyle.BackColor = Color.FromArgb(232, 240, 242);
        cellStyle.Font = new Font("Tahoma", 9.2F);
        cellStyle.ForeColor = Color.FromArgb(26, 46, 53);
        cellStyle.SelectionBackColor = Color.SteelBlue;
        cellStyle.SelectionForeColor = Color.White;
        cellStyle.WrapMode = DataGridViewTriState.False;
        dataGridView.DefaultCellStyle = cellStyle;
        dataGridView.Dock = DockStyle.Fill;
        dataGridView.EnableHeadersVisualStyles = false;
        dataGridView.Font = new Font("Tahoma", 9.2F);
        dataGridView.Location = new Point(0, 0);
        dataGridView.Margin = new Padding(0, 3, 0, 3);
        dataGridView.Name = "dataGridView";
        rowHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        rowHeaderStyle.BackColor = Color.FromArgb(32, 81, 90);
        rowHeaderStyle.Font = new Font("Tahoma", 9.2F);
        rowHeaderStyle.ForeColor = Color.White;
        rowHeaderStyle.SelectionBackColor = SystemColors.Highlight;
        rowHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
        rowHeaderStyle.WrapMode = DataGridViewTriState.True;
        dataGridView.RowHeadersDefaultCellStyle = rowHeaderStyle;
        dataGridView.RowHeadersWidth = 20;
        dataGridView.RowTemplate.DefaultCellStyle.Font = new Font("Tahoma", 9.2F, FontStyle.Regular, GraphicsUnit.Point, 178);
        dataGridView.RowTemplate.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
        dataGridView.RowTemplate.Resizable = DataGridViewTriState.True;
        dataGridView.Size = new Size(884, 461);
        dataGridView.TabIndex = 2;
        // 
        // colSortIndex
        // 
        colSortIndex.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        colSortIndex.FillWeight = 2F;
        colSortIndex.HeaderText = "ردیف";
        colSortIndex.MinimumWidth = 6;
        colSortIndex.Name = "colSortIndex";
        colSortIndex.ReadOnly = true;
        colSortIndex.Width = 50;
        // 
        // colName
        // 
        colName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        colName.FillWeight = 5.5F;
        colName.HeaderText = "نام و نام خانوادگی";
        colName.MinimumWidth = 6;
        colName.Name = "colName";
        // 
        // colPhoneNumber
        // 
        colPhoneNumber.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        colPhoneNumber.FillWeight = 4F;
        colPhoneNumber.HeaderText = "شماره تماس";
        colPhoneNumber.MinimumWidth = 6;
        colPhoneNumber.Name = "colPhoneNumber";
        // 
        // colWorkInfo
        // 
        colWorkInfo.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        colWorkInfo.FillWeight = 5F;
        colWorkInfo.HeaderText = "اطلاعات شغلی";
        colWorkInfo.MinimumWidth = 6;
        colWorkInfo.Name = "colWorkInfo";
        // 
        // colStudyResult
        // 
        colStudyResult.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        colStudyResult.FillWeight = 18F;
        colStudyResult.HeaderText = "نتیجه بررسی";
        colStudyResult.MinimumWidth = 6;
        colStudyResult.Name = "colStudyResult";
        // 
        // FrmPersonValidation
        // 
        AutoScaleDimensions = new SizeF(96F, 96F);
        AutoScaleMode = AutoScaleMode.Dpi;
        ClientSize = new Size(884, 461);
        Controls.Add(dataGridView);
        Margin = new Padding(4, 3, 4, 3);
        MinimumFormSize = new Size(816, 489);
        MinimumSize = new Size(816, 489);
        Name = "FrmPersonValidation";
        Text = "بررسی معرفین";
        WindowState = FormWindowState.Maximized;
        ((ISupportInitialize)dataGridView).EndInit();
        ResumeLayout(false);
    }
}
