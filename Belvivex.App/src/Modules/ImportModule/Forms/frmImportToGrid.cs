/*
 * Loads an Excel sheet into a read-only grid, checks its rows against an import configuration
 * picked by key, and hands the valid rows back to the caller through ImportedItems when the dialog
 * closes with OK. Choosing a file runs a fixed sequence: read the file, bind a copy to the grid,
 * resolve the configuration, rename headers, preload foreign-key lookups from SQL or an enum
 * source, validate through ExcelToGridService, then write each valid row's resolved keys into
 * extra "_FK" grid columns. The validation result sets ImportedItems, ValidCount, ErrorCount and
 * the error list, and these drive the labels, the error pane and the save button. The form can
 * also build a blank template workbook with a guide sheet and a sample of allowed reference
 * values.
 */
using System.ComponentModel;
using System.Data;
using ClosedXML.Excel;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.ImportModule.Configs.Grid;
using Belvivex.App.Modules.ImportModule.Services;
using Belvivex.App.Properties;
using Belvivex.App.Utilities.Data;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Forms.sp.SaleInvoiceSettlements;
using Belvivex.Core.Data;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Modules.ImportModule.Forms;

/// <summary>
/// Dialog form; nothing here writes to the database, and the caller decides what to do with
/// ImportedItems after an OK result.
/// </summary>
public class frmImportToGrid : BaseForm
{
    // فیلدهای اصلی
    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    /// <summary>
    /// Reads workbooks and runs row validation; built in the constructor from the same context
    /// factory the form receives.
    /// </summary>
    private readonly ExcelToGridService _excelService;
    private string _configKey;
    private string _displayName;
    /// <summary>
    /// Rows as read from the file; this table, without any "_FK" columns, is what the validation
    /// service receives.
    /// </summary>
    private DataTable _excelData = new();
    /// <summary>
    /// Copy of the read rows that the grid binds to; only this table gets the "_FK" columns, so the
    /// extra display columns never reach validation.
    /// </summary>
    private DataTable _originalData = new();
    private string _excelFilePath = "";

    // داده‌های اعتبارسنجی
    private List<ExcelRowError> _validationErrors = new();

    // پیکربندی
    private TableConfig _currentConfig;

    // Cache داده‌های Foreign Key
    private Dictionary<string, Dictionary<object, string>> _foreignKeyData = new();

    // خصوصیات عمومی
    public List<Dictionary<string, object>> ImportedItems { get; private set; } = new();
    /// <summary>
    /// Both counts come straight from the validation result and decide whether the save button is
    /// enabled.
    /// </summary>
    public int ValidCount { get; private set; }
    public int ErrorCount { get; private set; }

    #region سازنده

    /// <summary>
    /// The window title uses displayName when given, otherwise the raw config key; the save and
    /// export buttons stay off until a file has been loaded.
    /// </summary>
    public frmImportToGrid(IDbContextFactory<DBContext> dbContextFactory, string configKey,
        string displayName = "")
    {
        InitializeComponent();

        _dbContextFactory = dbContextFactory;
        _configKey = configKey;
        _displayName = displayName;
        _excelService = new ExcelToGridService(dbContextFactory);

        Text = string.IsNullOrEmpty(displayName) ? "ایمپورت - " + configKey : "ایمپورت - " + displayName;

        btnSave.Enabled = false;
        btnExportExcel.Enabled = false;

        InitializeUI();
    }

    #endregion

    #region Initialization

    /// <summary>
    /// Resets the counters, the grid binding and the error pane to the empty state shown before any
    /// file is chosen.
    /// </summary>
    private void InitializeUI()
    {
        lblTotalRecords.Text = "تعداد کل رکوردها: 0";
        lblValidRecords.Text = "رکوردهای معتبر: 0";
        lblErrorRecords.Text = "";

        btnSelect.Enabled = true;
        btnSelect.Text = "انتخاب فایل اکسل";
        btnSelect.BackColor = Session.CurrentTheme.WarningBackColor;
        btnSave.Enabled = false;
        btnDownloadTemplate.Enabled = true;
        btnExportExcel.Enabled = false;

        dataGridView.DataSource = null;
        // Collapsing Panel2 hides the error text box; UpdateCountLabels opens it again only when
        // errors exist.
        splitContainer.Panel2Collapsed = true;
        txtErrors.Text = "";
    }

    /// <summary>
    /// An explicit display name wins; otherwise a few known keys map to fixed titles and any other
    /// key is shown as it is.
    /// </summary>
    private string GetDisplayName()
    {
        if (!string.IsNullOrEmpty(_displayName)) return _displayName;

        return _configKey switch
        {
            "AccDocDetail" => "جزئیات اسناد حسابداری",
            "AccDoc" => "اسناد حسابداری",
            "AccItemDtl" => "تفصیلی حساب‌ها",
            _ => _configKey
        };
    }

    /// <summary>
    /// Calls from another thread are re-posted to the UI thread through Invoke, then one branch
    /// runs: hidden resets the bar to zero, percent above zero shows a block bar, and zero shows a
    /// marquee. A percent of 150 puts the bar at 100, since Value cannot pass the default Maximum.
    /// </summary>
    private void UpdateProgress(bool visible, string message = "", int percent = 0)
    {
        if (IsDisposed) return;

        if (progressBar.InvokeRequired)
        {
            progressBar.Invoke(new Action(() => UpdateProgress(visible, message, percent)));
            return;
        }

        progressBar.Visible = visible;
        lblProgress.Visible = visible;

        if (visible)
        {
            if (percent > 0)
            {
                progressBar.Style = ProgressBarStyle.Blocks;
                progressBar.Value = Math.Min(percent, 100);
                lblProgress.Text = $"{message} ({percent}%)";
            }
            else
            {
                progressBar.Style = ProgressBarStyle.Marquee;
                progressBar.MarqueeAnimationSpeed = 30;
                lblProgress.Text = message;
            }
        }
        else
        {
            progressBar.Style = ProgressBarStyle.Blocks;
            progressBar.Value = 0;
            lblProgress.Text = "";
        }

        // Pumps pending messages so the bar and label repaint while the loading steps run on the
        // UI thread.
        Application.DoEvents();
    }

    /// <summary>
    /// Picks one of three states: errors present (error pane open, save off), valid rows with no
    /// errors (save on), or nothing valid (save off).
    /// </summary>
    private void UpdateCountLabels()
    {
        if (IsDisposed) return;

        lblTotalRecords.Text = "تعداد کل رکوردها: " + _excelData.Rows.Count;
        lblValidRecords.Text = "رکوردهای معتبر: " + ValidCount;

        if (ErrorCount > 0)
        {
            lblErrorRecords.Text = "رکوردهای با خطا: " + ErrorCount;
            lblErrorRecords.BackColor = Session.CurrentTheme.DangerBackColor;
            splitContainer.Panel2Collapsed = false;

            // Only the first 50 errors go into the text box; with 80 errors the box lists 50 and a
            // closing line reports the other 30.
            var errors = _validationErrors.Take(50).Select(e =>
                $"ردیف {e.RowNumber}: {string.Join("؛ ", e.Errors)}").ToList();

            txtErrors.Text = string.Join("\r\n", errors);

            if (_validationErrors.Count > 50)
                txtErrors.Text += $"\r\n... و {_validationErrors.Count - 50} خطای دیگر";

            btnSave.Enabled = false;
            btnSave.BackColor = Session.CurrentTheme.SecondaryColor; // غیرفعال
        }
        else if (ValidCount > 0)
        {
            lblErrorRecords.Text = "هیچ خطایی یافت نشد!";
            lblErrorRecords.BackColor = Session.CurrentTheme.SuccessBackColor;
            splitContainer.Panel2Collapsed = true;
            btnSave.Enabled = true;
            btnSave.BackColor = Session.CurrentTheme.SuccessBackColor; // فعال سبز
        }
        else
        {
            lblErrorRecords.Text = "";
            splitContainer.Panel2Collapsed = true;
            btnSave.Enabled = false;
            btnSave.BackColor = Session.CurrentTheme.SecondaryColor; // غیرفعال
        }

        // Export is allowed whenever the grid's table has rows, whatever the validation outcome.
        btnExportExcel.Enabled = _originalData != null && _originalData.Rows.Count > 0;
    }

    #endregion

    /// <summary>
    /// Passes the async load and a caption to EventHandlerExtensions.RunSafe.
    /// </summary>
    private void btnSelect_Click(object sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => SelectExcelFileAsync(), "بارگذاری فایل اکسل");
    }

    /// <summary>
    /// Each early return after the dialog leaves earlier state only partly replaced; the finally
    /// block still re-enables the select button and turns on Excel export.
    /// </summary>
    private async Task SelectExcelFileAsync()
    {
        var filePath = DialogHelper.SelectExcelFile("فایل اکسل " + GetDisplayName());
        // Cancelling the file dialog returns before any field or control is touched.
        if (string.IsNullOrEmpty(filePath)) return;

        btnSelect.Enabled = false;
        btnSelect.Text = "در حال پردازش...";

        try
        {
            UpdateProgress(true, "در حال بارگذاری فایل اکسل...", 10);
            _excelFilePath = filePath;

            // خواندن Excel
            _excelData = _excelService.ReadExcelToDataTable(filePath);

            if (_excelData == null || _excelData.Rows.Count == 0)
            {
                UpdateProgress(false);
                DialogHelper.ShowWarning("فایل اکسل خالی است یا فرمت آن نامعتبر است.", "هشدار");
                return;
            }

            UpdateProgress(true, "در حال کپی داده‌ها...", 30);
            // The copy is bound to the grid so that columns added for display later do not alter
            // the table handed to validation.
            _originalData = _excelData.Copy();

            dataGridView.AutoGenerateColumns = true;
            dataGridView.DataSource = null;
            dataGridView.DataSource = _originalData;

            lblTotalRecords.Text = "تعداد کل رکوردها: " + _excelData.Rows.Count;

            // بارگذاری پیکربندی
            UpdateProgress(true, "بارگذاری پیکربندی...", 40);
            // Null for every key except the one GetTableConfig knows, which ends the load after
            // the raw rows are already shown.
            _currentConfig = GetTableConfig(_configKey);

            if (_currentConfig == null)
            {
                UpdateProgress(false);
                DialogHelper.ShowWarning($"پیکربندی جدول '{_configKey}' یافت نشد.", "هشدار");
                return;
            }

            SetupColumnHeaders();

            // پیش‌بارگذاری داده‌های Foreign Key
            UpdateProgress(true, "در حال بارگذاری داده‌های Foreign Key...", 50);
            // Lookups must be loaded before validation because the service receives this
            // dictionary and resolves foreign-key cells against it.
            _foreignKeyData = await LoadForeignKeyDataAsync(_currentConfig);

            UpdateProgress(true, "در حال اعتبارسنجی داده‌ها...", 60);

            // اعتبارسنجی
            await ValidateDataWithConfigAsync();

            UpdateProgress(false);

            if (!IsDisposed)
                btnSelect.Text = "انتخاب فایل جدید";
        }
        finally
        {
            if (!IsDisposed)
            {
                btnSelect.Enabled = true;
                // Restores the default caption when the run stopped before the success caption was
                // set, for example after an empty file or a missing configuration.
                if (string.IsNullOrEmpty(btnSelect.Text) ||
                    btnSelect.Text.StartsWith("در حال پردازش"))
                    btnSelect.Text = "انتخاب فایل اکسل";
                btnExportExcel.Enabled = true;
            }
        }
    }

    /// <summary>
    /// Only "AccDocDetail" has a configuration; any other key yields null, which both the load and
    /// the template builder treat as an error.
    /// </summary>
    private TableConfig GetTableConfig(string configKey)
    {
        return configKey switch
        {
            "AccDocDetail" => new AccDocDetailImportConfig().GetConfig(),
            _ => null
        };
    }

    /// <summary>
    /// تنظیم عنوان ستون‌های گرید بر اساس پیکربندی
    /// </summary>
    private void SetupColumnHeaders()
    {
        // Grid column names come from the DataTable, so a column is matched to its configuration
        // by ExcelColumn. A column "Account_FK" takes the display name of "Account" (or the raw
        // name when it has none) plus a reference suffix.
        if (_currentConfig?.Columns == null) return;

        foreach (DataGridViewColumn column in dataGridView.Columns)
        {
            var col = _currentConfig.Columns.FirstOrDefault(c => c.ExcelColumn == column.Name);
            if (col != null && !string.IsNullOrEmpty(col.DisplayName))
                column.HeaderText = col.DisplayName;

            if (column.Name.EndsWith("_FK"))
            {
                var baseName = column.Name.Replace("_FK", "");
                var baseCol = _currentConfig.Columns.FirstOrDefault(c => c.ExcelColumn == baseName);
                if (baseCol != null)
                    column.HeaderText = (baseCol.DisplayName ?? baseCol.ExcelColumn) + " (ارجاع)";
            }
        }
    }

    /// <summary>
    /// Clears the previous result first so reloading a file does not mix old and new rows, then
    /// validates, copies the result into the form's state and fills the "_FK" columns before the
    /// grid is refreshed.
    /// </summary>
    private async Task ValidateDataWithConfigAsync()
    {
        if (_excelData == null || _excelData.Rows.Count == 0) return;
        if (_currentConfig == null) return;

        // پاک‌سازی برای اعتبارسنجی مجدد صحیح
        ImportedItems.Clear();
        _validationErrors.Clear();
        ValidCount = 0;
        ErrorCount = 0;

        AddFkColumns();

        // Progress<int> posts each report back to the context it was created on, so
        // ReportValidationProgress runs on the UI thread.
        var progress = new Progress<int>(ReportValidationProgress);
        var result = await _excelService.ValidateDataWithConfigAsync(
            _excelData, _currentConfig, _foreignKeyData, progress);

        ImportedItems = result.ValidItems;
        _validationErrors = result.Errors;
        ValidCount = result.ValidCount;
        ErrorCount = result.ErrorCount;

        LinkFkColumnsToData();

        if (IsDisposed) return;

        // Rebinding regenerates the grid columns so the "_FK" columns added by AddFkColumns
        // appear, and SetupColumnHeaders then renames them.
        dataGridView.DataSource = null;
        dataGridView.AutoGenerateColumns = true;
        dataGridView.DataSource = _originalData;

        SetupColumnHeaders();
        UpdateCountLabels();
    }

    private void ReportValidationProgress(int value)
    {
        // Maps the service's 0–100 onto the 60–90 stretch of the bar; a report of 50 shows 75%.
        var percent = 60 + (int)(value * 0.3);
        UpdateProgress(true, "در حال اعتبارسنجی...", percent);
    }

    /// <summary>
    /// انتقال مقادیر Foreign Key به ستون‌های _FK جدول اصلی
    /// </summary>
    private void LinkFkColumnsToData()
    {
        // Values are read from each item under DatabaseField + "_FK" and written to the grid
        // column ExcelColumn + "_FK"; for a column with ExcelColumn "Acc" and DatabaseField
        // "AccId" the value under "AccId_FK" lands in "Acc_FK".
        if (_originalData == null || ImportedItems == null || !ImportedItems.Any()) return;

        // Rows that failed validation have no item (their error's RowNumber is r + 1), so they are
        // skipped and each item goes to the next grid row that passed, in order.
        var errorRows = _validationErrors.Select(e => e.RowNumber).ToHashSet();
        var i = 0;
        // Stops at whichever runs out first, grid rows or valid items.
        for (var r = 0; r < _originalData.Rows.Count && i < ImportedItems.Count; r++)
        {
            if (errorRows.Contains(r + 1)) continue;
            var destRow = _originalData.Rows[r];
            var item = ImportedItems[i++];

            foreach (var col in _currentConfig?.Columns ?? new List<ColumnConfig>())
            {
                if (!col.IsForeignKey) continue;

                var fkCol = col.ExcelColumn + "_FK";
                if (!_originalData.Columns.Contains(fkCol)) continue;

                var dbKey = col.DatabaseField + "_FK";
                // An item without the key leaves the grid cell empty; a null value is written as
                // an empty string.
                if (item.TryGetValue(dbKey, out var v))
                    destRow[fkCol] = v?.ToString() ?? "";
            }
        }
    }
   
    /// <summary>
    /// Adds one string column per foreign key whose DatabaseField matches a configured column; the
    /// Contains check avoids the exception DataColumnCollection.Add throws for a duplicate name.
    /// </summary>
    private void AddFkColumns()
    {
        if (_currentConfig?.ForeignKeys == null) return;

        foreach (var fkConfig in _currentConfig.ForeignKeys)
        {
            var col = _currentConfig.Columns
                .FirstOrDefault(c => c.DatabaseField == fkConfig.DatabaseField);
            if (col == null) continue;

            var fkColName = col.ExcelColumn + "_FK";
            if (_originalData.Columns.Contains(fkColName)) continue;

            _originalData.Columns.Add(fkColName, typeof(string));
        }
    }

    /// <summary>
    /// بارگذاری داده‌های Foreign Key
    /// </summary>
    private async Task<Dictionary<string, Dictionary<object, string>>> LoadForeignKeyDataAsync(TableConfig config)
    {
        // Result is keyed by DatabaseField; each inner map goes from the trimmed key text to its
        // display text. One connection serves every query, and opening it sits outside the per-key
        // try, so a connection failure propagates to the caller.
        var data = new Dictionary<string, Dictionary<object, string>>();
        if (config?.ForeignKeys == null || !config.ForeignKeys.Any())
            return data;

        var connectionString = ConnectionManager.ConnectionString;
        await using var conn = new SqlConnection(connectionString);
        await conn.OpenAsync();

        foreach (var fk in config.ForeignKeys)
        {
            try
            {
                // Enum-backed keys get their codes from EnumForeignKeyResolver and skip the
                // database.
                if (EnumForeignKeyResolver.IsEnumSource(fk))
                {
                    var enumData = EnumForeignKeyResolver.GetAllCodes(fk)
                        .ToDictionary(x => (object)x.Key, x => x.Value);

                    data[fk.DatabaseField] = enumData;
                    continue;
                }

                var dictionary = new Dictionary<object, string>();
                var table = GetFullTableName(fk);

                // Rows with a null lookup value are filtered out by the query; the reader loop
                // below checks for DBNull as well.
                var query = $"SELECT {fk.LookupField}, {fk.DisplayField} FROM {table} WHERE {fk.LookupField} IS NOT NULL";

                await using var cmd = new SqlCommand(query, conn);
                await using var reader = await cmd.ExecuteReaderAsync();
                while (await reader.ReadAsync())
                {
                    var key = reader[fk.LookupField];
                    var name = reader[fk.DisplayField]?.ToString() ?? "";
                    if (key == DBNull.Value || key == null) continue;

                    var sKey = key.ToString()?.Trim() ?? "";
                    // Keys are stored as trimmed strings, blanks are dropped, and for duplicates
                    // the first row read wins.
                    if (!string.IsNullOrEmpty(sKey) && !dictionary.ContainsKey(sKey))
                        dictionary[sKey] = name;
                }

                data[fk.DatabaseField] = dictionary;
            }
            catch (Exception ex)
            {
                AppLogger.LogWarning("خطا در بارگذاری داده‌های FK برای " + fk.DatabaseField + ": " + ex.Message);
                // A failed query leaves an empty map for that key, so the other foreign keys still
                // load and this key's lookups find nothing.
                data[fk.DatabaseField] = new Dictionary<object, string>();
            }
        }

        return data;
    }

    /// <summary>
    /// "sales.Customer" is used as written, a Schema of "acc" with table "Items" gives "acc.Items",
    /// and a bare "Items" with no schema becomes "dbo.Items". A name with more than one dot is
    /// returned unchanged.
    /// </summary>
    private string GetFullTableName(ForeignKeyConfig fk)
    {
        if (fk.ReferencedTable.Contains('.'))
        {
            var parts = fk.ReferencedTable.Split('.');
            if (parts.Length == 2)
                return $"{parts[0]}.{parts[1]}";

            return fk.ReferencedTable;
        }

        // اگر Schema داشت
        if (!string.IsNullOrEmpty(fk.Schema))
            return $"{fk.Schema}.{fk.ReferencedTable}";

        return "dbo." + fk.ReferencedTable;
    }

    /// <summary>
    /// Width is the larger of MaxLength and the header length plus one, clamped to 10–35; MaxLength
    /// 50 gives 35, and MaxLength 4 with a three-letter header gives 10.
    /// </summary>
    private double GetColumnWidth(ColumnConfig col)
    {
        if (col.MaxLength.HasValue && col.MaxLength.Value > 0)
        {
            var contentWidth = col.MaxLength.Value;
            var titleWidth = (col.DisplayName ?? col.ExcelColumn).Length + 1;
            return Math.Clamp(Math.Max(contentWidth, titleWidth), 10, 35);
        }

        return GetWidthByType(col.DataType);
    }

    /// <summary>
    /// Case-insensitive; a missing type gets 22 and an unlisted type 18.
    /// </summary>
    private double GetWidthByType(string dataType)
    {
        if (string.IsNullOrEmpty(dataType)) return 22;
        return dataType.ToLower() switch
        {
            "int" => 8,
            "decimal" => 12,
            "money" => 12,
            "bit" => 6,
            "date" => 12,
            "time" => 8,
            "text" => 15,
            "enint" => 15,
            _ => 18
        };
    }

    /// <summary>
    /// Numeric types show thousands separators with negatives in red parentheses; every other named
    /// type is set to text ("@") so Excel keeps entries as typed. An empty type leaves the column's
    /// format unchanged.
    /// </summary>
    private void FormatNumberCells(IXLColumn col, string dataType)
    {
        if (string.IsNullOrEmpty(dataType)) return;

        switch (dataType.ToLower())
        {
            case "int":
                col.Style.NumberFormat.Format = "#,##0;[Red](#,##0)";
                break;
            case "decimal":
                col.Style.NumberFormat.Format = "#,##0.00;[Red](#,##0.00)";
                break;
            case "money":
                col.Style.NumberFormat.Format = "#,##0.00;[Red](#,##0.00)";
                break;
            default:
                col.Style.NumberFormat.Format = "@"; // متن
                break;
        }
    }

    /// <summary>
    /// Closing with OK is the whole save step; the caller reads ImportedItems afterwards.
    /// </summary>
    private void btnSave_Click(object sender, EventArgs e)
    {
        if (IsDisposed) return;

        if (!ImportedItems.Any())
        {
            DialogHelper.ShowWarning("هیچ داده معتبری برای ثبت وجود ندارد.", "هشدار");
            return;
        }

        if (ErrorCount > 0)
        {
            if (!DialogHelper.ShowQuestion(
                    $"{ErrorCount} رکورد دارای خطا هستند. آیا می‌خواهید {ValidCount} رکورد معتبر را ذخیره کنید؟",
                    "تأیید")) return;
        }

        DialogResult = DialogResult.OK;
        Close();
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
        if (IsDisposed) return;

        // Asks for confirmation only when valid rows would be thrown away; otherwise it closes at
        // once.
        if (ImportedItems.Any() && ValidCount > 0)
            if (!DialogHelper.ShowQuestion("آیا می‌خواهید از ثبت داده‌های وارد شده صرف نظر کنید؟", "تأیید"))
                return;

        DialogResult = DialogResult.Cancel;
        Close();
    }

    private void btnDownloadTemplate_Click(object sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => DownloadTemplateAsync(), "ایجاد فرم نمونه اکسل");
    }

    /// <summary>
    /// SetUi(true) shows the wait cursor and locks the button; the finally block undoes this even
    /// when the save dialog is cancelled, since that return happens inside the try.
    /// </summary>
    private async Task DownloadTemplateAsync()
    {
        void SetUi(bool print)
        {
            Cursor = print ? Cursors.WaitCursor : Cursors.Default;
            btnDownloadTemplate.Enabled = !print;
            btnDownloadTemplate.Text = print ? "در حال ایجاد..." : "دانلود نمونه فرم";
        }

        SetUi(true);

        try
        {
            var defaultFileName = $"template_{_configKey}_{DateTime.Now:yyyyMMdd_HHmmss}.xlsx";
            var savePath = DialogHelper.SaveExcelFileDialog(
                "ایجاد فرم نمونه اکسل",
                defaultFileName,
                "فرم نمونه");

            if (string.IsNullOrEmpty(savePath))
                return;

            // The workbook is built only after a path is chosen, so cancelling costs no database
            // queries.
            var bytes = await BuildTemplateExcelBytesAsync();

            await File.WriteAllBytesAsync(savePath, bytes);

            // باز کردن فایل بعد از ذخیره
            try
            {
                // UseShellExecute opens the file with whatever program the system associates with
                // .xlsx; a failure here is only logged because the file is already written.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                {
                    FileName = savePath,
                    UseShellExecute = true
                });
            }
            catch (Exception ex)
            {
                AppLogger.LogWarning("امکان باز کردن فایل وجود ندارد: " + ex.Message);
            }
        }
        finally
        {
            if (!IsDisposed)
                SetUi(false);
        }
    }

    /// <summary>
    /// Like LoadForeignKeyDataAsync but for the template sheet: it opens its own connection per
    /// call, sorts by the lookup field, trims both key and name, and keeps the first name for a
    /// repeated key. A failing query is logged and whatever was read so far is returned, while a
    /// failure to open the connection propagates.
    /// </summary>
    private async Task<Dictionary<string, string>> GetForeignKeyValuesAsync(ForeignKeyConfig fkConfig)
    {
        if (EnumForeignKeyResolver.IsEnumSource(fkConfig))
            return EnumForeignKeyResolver.GetAllCodes(fkConfig);

        var cache = new Dictionary<string, string>();
        var fullTable = GetFullTableName(fkConfig);

        var connectionString = ConnectionManager.ConnectionString;
        await using var conn = new SqlConnection(connectionString);
        await conn.OpenAsync();

        try
        {
            var query =
                $"SELECT {fkConfig.LookupField}, {fkConfig.DisplayField} FROM {fullTable} WHERE {fkConfig.LookupField} IS NOT NULL ORDER BY {fkConfig.LookupField}";

            await using var cmd = new SqlCommand(query, conn);
            await using var reader = await cmd.ExecuteReaderAsync();
            while (await reader.ReadAsync())
            {
                var key = reader[fkConfig.LookupField]?.ToString()?.Trim() ?? "";
                var value = reader[fkConfig.DisplayField]?.ToString()?.Trim() ?? "";

                if (!string.IsNullOrEmpty(key) && !cache.ContainsKey(key))
                    cache[key] = value;
            }
        }
        catch (Exception ex)
        {
            AppLogger.LogWarning($"خطا در دریافت مقادیر FK برای {fkConfig.DatabaseField}: {ex.Message}");
        }

        return cache;
    }

    #region خروجی خطاها

    /// <summary>
    /// Writes a heading line and then one "row: error, error" line per error; unlike the on-screen
    /// list it is not cut at 50.
    /// </summary>
    private void btnExportErrors_Click(object sender, EventArgs e)
    {
        if (_validationErrors == null || _validationErrors.Count == 0)
        {
            DialogHelper.ShowInfo("هیچ خطایی برای خروجی وجود ندارد.", "اطلاعات");
            return;
        }

        // The file name has no extension; the dialog appends .txt from the filter by default.
        using var saveDialog = new SaveFileDialog
        {
            Filter = "Text Files|*.txt",
            Title = "ذخیره خطاها",
            FileName = $"Errors_{_configKey}_{DateTime.Now:yyyyMMdd_HHmmss}"
        };

        if (saveDialog.ShowDialog() != DialogResult.OK)
            return;

        try
        {
            var lines = new List<string> { "=== خطاهای ایمپورت ===" };
            lines.AddRange(_validationErrors.Select(error => $"{error.RowNumber}: {string.Join(", ", error.Errors)}"));

            File.WriteAllLines(saveDialog.FileName, lines);
            DialogHelper.ShowSuccess($"خطاها با موفقیت در فایل {saveDialog.FileName} ذخیره شدند.", "موفقیت");
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, "خطا در خروجی گرفتن از خطاها");
            if (!IsDisposed)
                DialogHelper.ShowError("خطا در خروجی خطاها:\n\n" + ex.Message, "خطا");
        }
    }

    /// <summary>
    /// Exports the grid as displayed, so the added "_FK" columns are included; slashes in the
    /// Persian date are replaced because they cannot appear in a file name.
    /// </summary>
    private void btnExportExcel_Click(object sender, EventArgs e)
    {
        try
        {
            if (dataGridView.Rows.Count == 0)
            {
                DialogHelper.ShowWarning("داده‌ای برای خروجی وجود ندارد.", "هشدار");
                return;
            }

            var fileName = DateTimeHelper.GetCurrentPersianDate().Replace("/", ".").Trim() + "_ایمپورت";
            ExcelExportHelper.ExportToExcel(dataGridView, fileName + ".xlsx", fileName);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, "خطا در خروجی اکسل");
            if (!IsDisposed)
                DialogHelper.ShowError("خطا در خروجی اکسل:\n\n" + ex.Message, "خطا");
        }
    }

    #endregion

    #region کد Designer — همیشه آخر فایل

    private IContainer components = null;
    private DataGridView dataGridView;
    private Button btnSave;
    private Button btnCancel;
    private Button btnDownloadTemplate;
    private Button btnExportErrors;
    private Label lblTotalRecords;
    private Label lblValidRecords;
    private Label lblErrorRecords;
    private TextBox txtErrors;
    private Panel panelTop;
    private Panel panelButtons;
    private SplitContainer splitContainer;
    private ToolTip toolTip;
    private Button btnSelect;
    private ProgressBar progressBar;
    private Label lblProgress;
    private Button btnExportExcel;

    /// <summary>
    /// Disposes the designer container, which owns the tooltip, before the base form cleans up.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null) components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// The split container holds the grid above the error box, with the top panel and button panel
    /// docked around it; the Fill control is added before the Top and Bottom panels so it takes
    /// only the space they leave.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();

        // ابتدا تمام کنترل‌ها را می‌سازیم
        dataGridView = new DataGridView();
        btnSave = new Button();
        btnCancel = new Button();
        btnDownloadTemplate = new Button();
        btnExportErrors = new Button();
        lblTotalRecords = new Label();
        lblValidRecords = new Label();
        lblErrorRecords = new Label();
        txtErrors = new TextBox();
        panelTop = new Panel();
        btnExportExcel = new Button();
        progressBar = new ProgressBar();
        lblProgress = new Label();
        btnSelect = new Button();
        panelButtons = new Panel();
        splitContainer = new SplitContainer();
        toolTip = new ToolTip(components);
        ((ISupportInitialize)dataGridView).BeginInit();
        panelTop.SuspendLayout();
        panelButtons.SuspendLayout();
        ((ISupportInitialize)splitContainer).BeginInit();
        splitContainer.Panel1.SuspendLayout();
        splitContainer.Panel2.SuspendLayout();
        splitContainer.SuspendLayout();

        SuspendLayout();
        // 
        // dataGridView
        // 
        dataGridView.AllowUserToAddRows = false;
        dataGridView.AllowUserToDeleteRows = false;
        dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
        dataGridView.BackgroundColor = Color.FromArgb(127, 179, 201);
        dataGridView.BorderStyle = BorderStyle.None;

        dataGridView.ColumnHeadersDefaultCellStyle = new DataGridViewCellStyle
        {
            Alignment = DataGridViewContentAlignment.MiddleCenter,
            BackColor = Color.FromArgb(32, 81, 90),
            Font = new Font(FontHelper.GetDefaultFontName(), 10F, FontStyle.Bold),
            ForeColor = Color.White,
            SelectionBackColor = SystemColors.Highlight,
            SelectionForeColor = SystemColors.HighlightText,
            WrapMode = DataGridViewTriState.True
        };

        dataGridView.ColumnHeadersHeight = 32;

        dataGridView.DefaultCellStyle = new DataGridViewCellStyle
        {
            Alignment = DataGridViewContentAlignment.MiddleLeft,
            BackColor = Color.FromArgb(232, 240, 242),
            Font = new Font(FontHelper.GetDefaultFontName(), 9.2F),
            ForeColor = Color.FromArgb(26, 46, 53),
            SelectionBackColor = Color.SteelBlue,
            SelectionForeColor = Color.White,
            WrapMode = DataGridViewTriState.False
        };
        dataGridView.Dock = DockStyle.Fill;
        dataGridView.EnableHeadersVisualStyles = false;
        dataGridView.Font = new Font(FontHelper.GetDefaultFontName(), 9.2F);
        dataGridView.Location = new Point(0, 0);
        dataGridView.Name = "dataGridView";
        dataGridView.ReadOnly = true;

        dataGridView.RowHeadersDefaultCellStyle = new DataGridViewCellStyle
        {
            Alignment = DataGridViewContentAlignment.MiddleLeft,
            BackColor = Color.FromArgb(32, 81, 90),
            Font = new Font(FontHelper.GetDefaultFontName(), 9.2F),
            ForeColor = Color.White,
            SelectionBackColor = SystemColors.Highlight,
            SelectionForeColor = SystemColors.HighlightText,
            WrapMode = DataGridViewTriState.True
        };

        dataGridView.RowHeadersWidth = 20;
        dataGridView.RowTemplate.Height = 24;
        dataGridView.Size = new Size(876, 230);
        dataGridView.TabIndex = 0;
        // 
        // btnSave
        // 
        btnSave.BackColor = Color.FromArgb(127, 179, 201);
        btnSave.Enabled = false;
        btnSave.FlatAppearance.BorderSize = 0;
        btnSave.FlatStyle = FlatStyle.Flat;
        btnSave.Font = new Font(FontHelper.GetDefaultFontName(), 9.2F);
        btnSave.ForeColor = Color.FromArgb(26, 46, 53);
        btnSave.Location = new Point(108, 10);
        btnSave.Name = "btnSave";
        btnSave.Size = new Size(134, 35);
        btnSave.TabIndex = 4;
        btnSave.Text = @"ذخیره رکوردها";
        toolTip.SetToolTip(btnSave, @"داده‌های معتبر را در دیتابیس ذخیره کنید");
        btnSave.UseVisualStyleBackColor = false;
        btnSave.Click += btnSave_Click;
        // 
        // btnCancel
        // 
        btnCancel.BackColor = Color.FromArgb(127, 179, 201);
        btnCancel.FlatAppearance.BorderSize = 0;
        btnCancel.FlatStyle = FlatStyle.Flat;
        btnCancel.Font = new Font(FontHelper.GetDefaultFontName(), 9.2F);
        btnCancel.ForeColor = Color.FromArgb(26, 46, 53);
        btnCancel.Location = new Point(12, 10);
        btnCancel.Name = "btnCancel";
        btnCancel.Size = new Size(80, 35);
        btnCancel.TabIndex = 3;
        btnCancel.Text = @"خروج";
        toolTip.SetToolTip(btnCancel, @"بستن بدون ذخیره تغییرات");
        btnCancel.UseVisualStyleBackColor = false;
        btnCancel.Click += btnCancel_Click;
        // 
        // btnDownloadTemplate
        // 
        btnDownloadTemplate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnDownloadTemplate.BackColor = Color.Transparent;
        btnDownloadTemplate.BackgroundImage = Properties.Resources.Down24x24;
        btnDownloadTemplate.BackgroundImageLayout = ImageLayout.None;
        btnDownloadTemplate.FlatAppearance.BorderSize = 0;
        btnDownloadTemplate.FlatStyle = FlatStyle.Flat;
        btnDownloadTemplate.Font = new Font(FontHelper.GetDefaultFontName(), 9.2F);
        btnDownloadTemplate.ForeColor = Color.FromArgb(26, 46, 53);
        btnDownloadTemplate.Location = new Point(722, 5);
        btnDownloadTemplate.Name = "btnDownloadTemplate";
        btnDownloadTemplate.RightToLeft = RightToLeft.No;
        btnDownloadTemplate.Size = new Size(150, 26);
        btnDownloadTemplate.TabIndex = 0;
        btnDownloadTemplate.Text = @"دانلود نمونه فرم";
        btnDownloadTemplate.TextAlign = ContentAlignment.MiddleRight;
        toolTip.SetToolTip(btnDownloadTemplate, @"ایجاد فرم نمونه اکسل");
        btnDownloadTemplate.UseVisualStyleBackColor = false;
        btnDownloadTemplate.Click += btnDownloadTemplate_Click;
        // 
        // btnExportErrors
        // 
        btnExportErrors.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnExportErrors.BackColor = Color.FromArgb(127, 179, 201);
        btnExportErrors.FlatAppearance.BorderSize = 0;
        btnExportErrors.FlatStyle = FlatStyle.Flat;
        btnExportErrors.Font = new Font(FontHelper.GetDefaultFontName(), 9.2F);
        btnExportErrors.ForeColor = Color.FromArgb(26, 46, 53);
        btnExportErrors.Location = new Point(743, 10);
        btnExportErrors.Name = "btnExportErrors";
        btnExportErrors.Size = new Size(120, 35);
        btnExportErrors.TabIndex = 2;
        btnExportErrors.Text = @"خروجی خطاها";
        toolTip.SetToolTip(btnExportErrors, @"خطاهای اعتبارسنجی را در فایل TXT ذخیره کنید");
        btnExportErrors.UseVisualStyleBackColor = false;
        btnExportErrors.Click += btnExportErrors_Click;
        // 
        // lblTotalRecords
        // 
        lblTotalRecords.AutoSize = true;
        lblTotalRecords.BackColor = Color.Transparent;
        lblTotalRecords.Font = new Font(FontHelper.GetDefaultFontName(), 9.2F);
        lblTotalRecords.ForeColor = Color.FromArgb(26, 46, 53);
        lblTotalRecords.Location = new Point(22, 5);
        lblTotalRecords.Name = "lblTotalRecords";
        lblTotalRecords.Size = new Size(113, 16);
        lblTotalRecords.TabIndex = 3;
        lblTotalRecords.Text = @"تعداد کل رکوردها: 0";
        // 
        // lblValidRecords
        // 
        lblValidRecords.AutoSize = true;
        lblValidRecords.BackColor = Color.Transparent;
        lblValidRecords.Font = new Font(FontHelper.GetDefaultFontName(), 9.2F);
        lblValidRecords.ForeColor = Color.FromArgb(26, 46, 53);
        lblValidRecords.Location = new Point(22, 31);
        lblValidRecords.Name = "lblValidRecords";
        lblValidRecords.Size = new Size(107, 16);
        lblValidRecords.TabIndex = 4;
        lblValidRecords.Text = @"رکوردهای معتبر: 0";
        // 
        // lblErrorRecords
        // 
        lblErrorRecords.AutoSize = true;
        lblErrorRecords.BackColor = Color.Transparent;
        lblErrorRecords.Font = new Font(FontHelper.GetDefaultFontName(), 9.2F);
        lblErrorRecords.ForeColor = Color.FromArgb(26, 46, 53);
        lblErrorRecords.Location = new Point(22, 57);
        lblErrorRecords.Name = "lblErrorRecords";
        lblErrorRecords.Size = new Size(88, 16);
        lblErrorRecords.TabIndex = 5;
        lblErrorRecords.Text = @"رکوردهای با خطا:";
        // 
        // txtErrors
        // 
        txtErrors.BackColor = SystemColors.Control;
        txtErrors.BorderStyle = BorderStyle.None;
        txtErrors.Dock = DockStyle.Fill;
        txtErrors.Font = new Font(FontHelper.GetDefaultFontName(), 9.2F);
        txtErrors.ForeColor = Color.FromArgb(26, 46, 53);
        txtErrors.Location = new Point(0, 0);
        txtErrors.Multiline = true;
        txtErrors.Name = "txtErrors";
        txtErrors.ReadOnly = true;
        txtErrors.ScrollBars = ScrollBars.Vertical;
        txtErrors.Size = new Size(876, 130);
        txtErrors.TabIndex = 6;
        // 
        // panelTop
        // 
        panelTop.BackColor = Color.FromArgb(232, 240, 242);
        panelTop.Controls.Add(btnExportExcel);
        panelTop.Controls.Add(progressBar);
        panelTop.Controls.Add(lblProgress);
        panelTop.Controls.Add(btnDownloadTemplate);
        panelTop.Controls.Add(btnSelect);
        panelTop.Controls.Add(lblTotalRecords);
        panelTop.Controls.Add(lblValidRecords);
        panelTop.Controls.Add(lblErrorRecords);
        panelTop.Dock = DockStyle.Top;
        panelTop.Font = new Font(FontHelper.GetDefaultFontName(), 9.2F);
        panelTop.ForeColor = Color.FromArgb(26, 46, 53);
        panelTop.Location = new Point(4, 4);
        panelTop.Name = "panelTop";
        panelTop.Size = new Size(876, 79);
        panelTop.TabIndex = 8;
        // 
        // btnExportExcel
        // 
        btnExportExcel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnExportExcel.BackColor = Color.Transparent;
        btnExportExcel.BackgroundImage = Properties.Resources.Excel24x24;
        btnExportExcel.BackgroundImageLayout = ImageLayout.None;
        btnExportExcel.FlatAppearance.BorderSize = 0;
        btnExportExcel.FlatStyle = FlatStyle.Flat;
        btnExportExcel.Font = new Font(FontHelper.GetDefaultFontName(), 9.2F);
        btnExportExcel.ForeColor = Color.FromArgb(26, 46, 53);
        btnExportExcel.Location = new Point(534, 5);
        btnExportExcel.Name = "btnExportExcel";
        btnExportExcel.RightToLeft = RightToLeft.No;
        btnExportExcel.Size = new Size(26, 26);
        btnExportExcel.TabIndex = 15;
        btnExportExcel.TextAlign = ContentAlignment.MiddleRight;
        btnExportExcel.UseVisualStyleBackColor = false;
        btnExportExcel.Click += btnExportExcel_Click;
        // 
        // progressBar
        // 
        progressBar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        progressBar.BackColor = Color.FromArgb(232, 240, 242);
        progressBar.Font = new Font(FontHelper.GetDefaultFontName(), 9.2F);
        progressBar.ForeColor = Color.FromArgb(26, 46, 53);
        progressBar.Location = new Point(610, 33);
        progressBar.Name = "progressBar";
        progressBar.Size = new Size(253, 20);
        progressBar.TabIndex = 13;
        progressBar.Visible = false;
        // 
        // lblProgress
        // 
        lblProgress.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblProgress.BackColor = Color.Transparent;
        lblProgress.Font = new Font(FontHelper.GetDefaultFontName(), 9.2F);
        lblProgress.ForeColor = Color.FromArgb(26, 46, 53);
        lblProgress.Location = new Point(610, 55);
        lblProgress.Name = "lblProgress";
        lblProgress.Size = new Size(253, 20);
        lblProgress.TabIndex = 14;
        lblProgress.Text = "";
        lblProgress.TextAlign = ContentAlignment.MiddleCenter;
        lblProgress.Visible = false;
        // 
        // btnSelect
        // 
        btnSelect.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnSelect.BackColor = Color.Transparent;
        btnSelect.BackgroundImage = Properties.Resources.Up24x24;
        btnSelect.BackgroundImageLayout = ImageLayout.None;
        btnSelect.FlatAppearance.BorderSize = 0;
        btnSelect.FlatStyle = FlatStyle.Flat;
        btnSelect.Font = new Font(FontHelper.GetDefaultFontName(), 9.2F);
        btnSelect.ForeColor = Color.FromArgb(26, 46, 53);
        btnSelect.Location = new Point(566, 5);
        btnSelect.Name = "btnSelect";
        btnSelect.RightToLeft = RightToLeft.No;
        btnSelect.Size = new Size(150, 26);
        btnSelect.TabIndex = 11;
        btnSelect.Text = "انتخاب فایل ذخیره شده";
        btnSelect.TextAlign = ContentAlignment.MiddleRight;
        btnSelect.UseVisualStyleBackColor = false;
        btnSelect.Click += btnSelect_Click;
        // 
        // panelButtons
        // 
        panelButtons.BackColor = Color.FromArgb(232, 240, 242);
        panelButtons.Controls.Add(btnExportErrors);
        panelButtons.Controls.Add(btnSave);
        panelButtons.Controls.Add(btnCancel);
        panelButtons.Dock = DockStyle.Bottom;
        panelButtons.Font = new Font(FontHelper.GetDefaultFontName(), 9.2F);
        panelButtons.ForeColor = Color.FromArgb(26, 46, 53);
        panelButtons.Location = new Point(4, 447);
        panelButtons.Name = "panelButtons";
        panelButtons.Size = new Size(876, 60);
        panelButtons.TabIndex = 9;
        // 
        // splitContainer
        // 
        splitContainer.BackColor = Color.FromArgb(232, 240, 242);
        splitContainer.Dock = DockStyle.Fill;
        splitContainer.Font = new Font(FontHelper.GetDefaultFontName(), 9.2F);
        splitContainer.ForeColor = Color.FromArgb(26, 46, 53);
        splitContainer.Location = new Point(4, 83);
        splitContainer.Name = "splitContainer";
        splitContainer.Orientation = Orientation.Horizontal;
        // 
        // splitContainer.Panel1
        // 
        splitContainer.Panel1.BackColor = Color.FromArgb(232, 240, 242);
        splitContainer.Panel1.Controls.Add(dataGridView);
        splitContainer.Panel1.Font = new Font(FontHelper.GetDefaultFontName(), 9.2F);
        splitContainer.Panel1.ForeColor = Color.FromArgb(26, 46, 53);
        splitContainer.Panel1.RightToLeft = RightToLeft.Yes;
        // 
        // splitContainer.Panel2
        // 
        splitContainer.Panel2.BackColor = Color.FromArgb(232, 240, 242);
        splitContainer.Panel2.Controls.Add(txtErrors);
        splitContainer.Panel2.Font = new Font(FontHelper.GetDefaultFontName(), 9.2F);
        splitContainer.Panel2.ForeColor = Color.FromArgb(26, 46, 53);
        splitContainer.Panel2.RightToLeft = RightToLeft.Yes;
        splitContainer.Size = new Size(876, 364);
        splitContainer.SplitterDistance = 230;
        splitContainer.TabIndex = 10;
        // 
        // frmImportToGrid
        // 
        AutoScaleDimensions = new SizeF(96F, 96F);
        AutoScaleMode = AutoScaleMode.Dpi;
        ClientSize = new Size(884, 511);
        Controls.Add(splitContainer);
        Controls.Add(panelTop);
        Controls.Add(panelButtons);
        Font = new Font(FontHelper.GetDefaultFontName(), 8F);
        FormBorderStyle = FormBorderStyle.Sizable;
        MinimumFormSize = new Size(850, 550);
        MinimumSize = new Size(850, 550);
        Name = "frmImportToGrid";
        Padding = new Padding(4);
        StartPosition = FormStartPosition.CenterParent;
        Text = "ایمپورت از اکسل";
        ((ISupportInitialize)dataGridView).EndInit();
        panelTop.ResumeLayout(false);
        panelTop.PerformLayout();
        panelButtons.ResumeLayout(false);
        splitContainer.Panel1.ResumeLayout(false);
        splitContainer.Panel2.ResumeLayout(false);
        ((ISupportInitialize)splitContainer).EndInit();
        splitContainer.ResumeLayout(false);
        ResumeLayout(false);
    }

    #endregion

    /// <summary>
    /// Builds the workbook in memory in three sheets: column headers, a per-column guide and, when
    /// foreign keys exist, sample reference values.
    /// </summary>
    private async Task<byte[]> BuildTemplateExcelBytesAsync()
    {
        var config = GetTableConfig(_configKey);
        if (config == null)
            throw new Exception($"پیکربندی جدول '{_configKey}' یافت نشد.");

        using var workbook = new XLWorkbook();

        var sheetTemplate = workbook.Worksheets.Add("Template");

        // ClosedXML cells are 1-based, so the headers start in column A.
        var col = 1;
        foreach (var fieldConfig in config.Columns)
        {
            var headerCell = sheetTemplate.Cell(1, col);
            headerCell.Value = fieldConfig.ExcelColumn;
            headerCell.Style.Font.Bold = true;
            headerCell.Style.Fill.BackgroundColor = XLColor.LightGray;
            headerCell.Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

            var colWidth = GetColumnWidth(fieldConfig);
            sheetTemplate.Column(col).Width = colWidth;
            FormatNumberCells(sheetTemplate.Column(col), fieldConfig.DataType);

            col++;
        }

        // Rows 2 to 11 get empty values across every configured column, leaving ten blank,
        // pre-formatted entry rows.
        for (var row = 2; row <= 11; row++)
            for (var c = 1; c <= config.Columns.Count; c++)
                sheetTemplate.Cell(row, c).Value = "";

        var sheetGuide = workbook.Worksheets.Add("راهنمای ایمپورت");
        sheetGuide.Cell(1, 1).Value = "راهنمای استفاده از فرم ایمپورت";
        sheetGuide.Cell(1, 1).Style.Font.Bold = true;
        sheetGuide.Cell(1, 1).Style.Font.FontSize = 14;

        sheetGuide.Cell(2, 1).Value = "ستون";
        sheetGuide.Cell(2, 1).Style.Font.Bold = true;
        sheetGuide.Cell(2, 2).Value = "توضیحات";
        sheetGuide.Cell(2, 2).Style.Font.Bold = true;
        sheetGuide.Cell(2, 3).Value = "راهنمای ایمپورت";
        sheetGuide.Cell(2, 3).Style.Font.Bold = true;
        sheetGuide.Cell(2, 4).Value = "نوع داده اکسل اجباری";
        sheetGuide.Cell(2, 4).Style.Font.Bold = true;
        sheetGuide.Cell(2, 5).Value = "فیلد زمینه";
        sheetGuide.Cell(2, 5).Style.Font.Bold = true;

        // Row 1 holds the title and row 2 the captions, so column entries start at row 3.
        var guideRow = 3;
        foreach (var fieldConfig in config.Columns)
        {
            sheetGuide.Cell(guideRow, 1).Value = fieldConfig.DisplayName ?? fieldConfig.ExcelColumn;
            sheetGuide.Cell(guideRow, 1).Style.Font.Bold = true;

            var description = "";
            // A required foreign-key int column with MaxLength 10 gets all four bracketed tags in
            // this order, each followed by a space.
            if (fieldConfig.IsRequired) description += "[اجباری] ";
            if (fieldConfig.IsForeignKey) description += "[ارجاع] ";
            if (!string.IsNullOrEmpty(fieldConfig.DataType))
                description += $"[نوع: {fieldConfig.DataType}] ";
            if (fieldConfig.MaxLength.HasValue)
                description += $"[حداکثر {fieldConfig.MaxLength.Value} کاراکتر] ";

            sheetGuide.Cell(guideRow, 2).Value = description;
            sheetGuide.Cell(guideRow, 3).Value = fieldConfig.Help ?? "";
            sheetGuide.Cell(guideRow, 4).Value = fieldConfig.DataType ?? "";
            sheetGuide.Cell(guideRow, 5).Value = fieldConfig.IsRequired ? "اجباری" : "اختیاری";
            guideRow++;
        }

        sheetGuide.Column(1).Width = 25;
        sheetGuide.Column(2).Width = 50;
        sheetGuide.Column(3).Width = 70;
        sheetGuide.Column(4).Width = 15;
        sheetGuide.Column(5).Width = 10;

        // The reference sheet is added only when the configuration has foreign keys.
        if (config.ForeignKeys != null && config.ForeignKeys.Any())
        {
            var sheetFK = workbook.Worksheets.Add("داده‌های مرجع");
            var fkRow = 1;

            foreach (var fkConfig in config.ForeignKeys)
            {
                // Uses the matching column's display name as the block title, falling back to the
                // raw DatabaseField.
                var fieldName =
                    config.Columns.FirstOrDefault(c => c.DatabaseField == fkConfig.DatabaseField)?.DisplayName ??
                    fkConfig.DatabaseField;

                sheetFK.Cell(fkRow, 1).Value = $"مقادیر مجاز برای: {fieldName}";
                sheetFK.Cell(fkRow, 1).Style.Font.Bold = true;
                sheetFK.Cell(fkRow, 1).Style.Font.FontSize = 12;
                fkRow++;

                sheetFK.Cell(fkRow, 1).Value = "کد";
                sheetFK.Cell(fkRow, 1).Style.Font.Bold = true;
                sheetFK.Cell(fkRow, 2).Value = "نام";
                sheetFK.Cell(fkRow, 2).Style.Font.Bold = true;
                fkRow++;

                var fkValues = await GetForeignKeyValuesAsync(fkConfig);
                if (fkValues.Any())
                {
                    // At most 20 values are listed; with 35 values there are 20 rows and then a
                    // line counting the remaining 15.
                    foreach (var kvp in fkValues.Take(20))
                    {
                        sheetFK.Cell(fkRow, 1).Value = kvp.Key;
                        sheetFK.Cell(fkRow, 2).Value = kvp.Value;
                        fkRow++;
                    }

                    if (fkValues.Count > 20)
                    {
                        sheetFK.Cell(fkRow, 1).Value = $"... و {fkValues.Count - 20} مورد دیگر";
                        fkRow++;
                    }
                }
                else
                {
                    sheetFK.Cell(fkRow, 1).Value = "داده‌ای یافت نشد";
                    fkRow++;
                }

                // Leaves a blank row between one foreign key's block and the next.
                fkRow++;
            }

            sheetFK.Column(1).Width = 20;
            sheetFK.Column(2).Width = 40;
        }

        // Saved to a memory stream so the caller writes the bytes itself; the workbook is disposed
        // when the method returns.
        using var ms = new MemoryStream();
        workbook.SaveAs(ms);
        return ms.ToArray();
    }
}
