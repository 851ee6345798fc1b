/*
 * Shows a grid of products with their current and newly computed cost prices, lets the user
 * compute new prices for selected or all rows, edit them by hand, and then write them to the
 * ProductsLastCostPrices table. The constructor hands LoadFormData to RunWithHiddenLoading;
 * LoadFormData wires the toolbar, builds the grid, fills the method combo, applies permissions and
 * then loads data. Calculation and manual edit only change the in-memory ProductCostItem objects
 * (CalculatedCostPrice, NewCalculationMethod, Difference, FifoLifoLookbackCount). Saving reads
 * those fields back, upserts one row per product for the session's company, branch and fiscal
 * year, and clears a per-product cache key. Every view refresh goes through FilterData, which
 * rebuilds the filtered list from _productCosts.
 */
using System.ComponentModel;
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Dtos;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Reports.Prd;
using Belvivex.App.Utilities;
using Belvivex.App.Resources;
using Belvivex.App.Services.ops;
using Belvivex.App.Services.stk;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using System.Data;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Forms.stk.CostPrice;

public partial class FrmCostPriceManagement : BaseForm
{
    #region Fields

    // Services
    private readonly ICostPriceCalculationService _costService;
    /// <summary>
    /// Only used in SaveCalculatedCostsAsync, to drop the per-product cost cache entry after a
    /// price is written.
    /// </summary>
    private readonly ICacheService _cacheService;
    /// <summary>
    /// A new DbContext is created per save, so change tracking from one save never carries into the
    /// next.
    /// </summary>
    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    // Data
    private readonly BindingSource _bindingSource = new();
    /// <summary>
    /// Master list of every loaded row; calculation, save and the totals label on the toolbar all
    /// read from this list, never from the filtered one.
    /// </summary>
    private readonly BindingList<ProductCostItem> _productCosts;
    /// <summary>
    /// Holds the same ProductCostItem references as _productCosts, narrowed by the live search
    /// text; FilterData rebinds _bindingSource to it, so after the first filter the grid shows this
    /// list.
    /// </summary>
    private readonly BindingList<ProductCostItem> _filteredProductCosts;

    /// <summary>
    /// Replaced on every search keystroke so that only the last keystroke inside the 300 ms window
    /// reaches FilterData.
    /// </summary>
    private CancellationTokenSource? _liveSearchCts;
    /// <summary>
    /// Set from the combo each time a calculation starts and stamped onto every calculated row as
    /// NewCalculationMethod.
    /// </summary>
    private AppEnums.CostPriceCalculationMethod _currentMethod;
    /// <summary>
    /// Only cancelled and disposed in OnFormClosing.
    /// </summary>
    private CancellationTokenSource? _loadingCts;
    /// <summary>
    /// True only while RefreshAsync clears the search box, so the text change does not start a
    /// debounced filter of its own.
    /// </summary>
    private bool _isSelectingFromExternal;
    /// <summary>
    /// Set by the Calculate All button so the next calculation covers every loaded item.
    /// </summary>
    private bool _calculateAllRequested;
    #endregion

    #region Constructor

    /// <summary>
    /// Services come from the caller; the grid, combo and toolbar are wired later in LoadFormData,
    /// not here.
    /// </summary>
    public FrmCostPriceManagement(
        IDbContextFactory<DBContext> dbContextFactory,
        ICostPriceCalculationService costService,
        ICacheService cacheService)
    {
        // Designer controls must exist before the binding source and the loading routine touch
        // them.
        InitializeComponent();
        _costService = costService;
        _dbContextFactory = dbContextFactory;
        _cacheService = cacheService;
        // Both lists are created empty here; the grid is bound to the master list until FilterData
        // first switches it to the filtered list.
        _productCosts = [];
        _filteredProductCosts = [];
        _bindingSource.DataSource = _productCosts;
        // Show loading form IMMEDIATELY (before constructor returns)
        this.RunWithHiddenLoading(LoadFormData);
    }
    #endregion
    #region Initialization

    /// <summary>
    /// Order matters: toolbar events and grid columns must be in place before data arrives, the
    /// combo must have a value before a calculation can read it, and ApplyPermissions runs after
    /// AutoHideUnusedButtonsAsync so its Visible settings are the last ones written here.
    /// </summary>
    private async Task LoadFormData()
    {
        // Any failure in setup or loading is logged and shown once; the form stays open with
        // whatever was set up before the failure.
        try
        {
            Text = AppResources.RptCostPriceManage;
            await SetupToolbarAsync();
            SetupDataGridView();
            SetupComboBox();
            ApplyPermissions();
            await LoadDataAsync();
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, AppResources.FailedLoad);
            // The message box needs a live window handle; if the form was closed while loading,
            // the error is only logged.
            if (!IsDisposed && IsHandleCreated)
            {
                CustomMessageBox.Show(
                    AppResources.ErrorLoadingData + ex.Message,
                    AppResources.Error,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
    }

    /// <summary>
    /// Fills the method combo from the enum, keeping only keys 1 to 3; CalculateSelectedCostsAsync
    /// reads the chosen item back as a KeyValuePair&lt;long, string&gt;.
    /// </summary>
    private void SetupComboBox()
    {
        // With keys 0, 1, 2, 3 and 4 in the enum, only 1, 2 and 3 pass the filter, so entries such
        // as Manual are never offered for automatic calculation.
        var dict = AppEnumHelper.GetEnumDictionary<AppEnums.CostPriceCalculationMethod>()
            .Where(x => x.Key >= 1L && x.Key <= 3L)  // Only Weighted, FIFO, LIFO
            .ToDictionary(x => x.Key, x => x.Value);

        // A BindingSource over the dictionary yields KeyValuePair items, which is why
        // DisplayMember and ValueMember name the pair's Value and Key.
        Toolbar.CmbSelectType2.DataSource = new BindingSource(dict, string.Empty);
        Toolbar.CmbSelectType2.DisplayMember = nameof(KeyValuePair<long, string>.Value);
        Toolbar.CmbSelectType2.ValueMember = nameof(KeyValuePair<long, string>.Key);

        // Set default from settings
        var defaultMethod = AppSettingsHolder.CurrentSettings.DefaultCostPriceCalculationMethod;
        // The setting is cast to long so it matches the combo's long keys; a value outside 1 to 3
        // finds no item to select.
        Toolbar.CmbSelectType2.SelectedValue = (long)defaultMethod;
    }

    /// <summary>
    /// Replaces any designer columns with a fixed set mapped to ProductCostItem properties by
    /// DataPropertyName.
    /// </summary>
    private void SetupDataGridView()
    {
        // ProductId stays hidden but still exists, because OnProfileViewClicked reads the id from
        // this column's cell.
        dataGridView.PermanentlyHiddenColumns.Add("ProductId");
        dataGridView.PermanentlyHiddenColumns.Add("NewCalculationMethod");
        dataGridView.ShowTotals = false;
        // Clear runs before AddRange so the grid never holds two columns with the same name.
        dataGridView.Columns.Clear();
        dataGridView.MultiSelect = true;
        // With auto generation off, only the columns added below appear, whatever other properties
        // ProductCostItem has.
        dataGridView.AutoGenerateColumns = false;
        // The grid is read-only; new prices only enter through calculation or
        // FrmManualCostPriceEdit.
        dataGridView.ReadOnly = true;
        dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

        dataGridView.Columns.AddRange(
        [
            new DataGridViewTextBoxColumn
            {
                // This Name is the key used by Cells["ProductId"] in OnProfileViewClicked;
                // renaming it breaks that lookup.
                Name = "ProductId",
                HeaderText = AppResources.ProductId,
                DataPropertyName = "ProductId",
                Width = 200,
                Visible = false
            },
            new DataGridViewTextBoxColumn
            {
                Name = "ProductCode",
                HeaderText = AppResources.ProductCode,
                DataPropertyName = "ProductCode",
                Width = 120
            },
            new DataGridViewTextBoxColumn
            {
                Name = "ProductName",
                HeaderText = AppResources.ProductName,
                DataPropertyName = "ProductName",
                Width = 200
            },
            new DataGridViewTextBoxColumn
            {
                Name = "CalculationMethod",
                HeaderText = AppResources.Method,
                DataPropertyName = "CalculationMethod",
                Width = 90
            },
            new DataGridViewTextBoxColumn
            {
                Name = "CurrentCostPrice",
                HeaderText = AppResources.CurrentPrice,
                DataPropertyName = "CurrentCostPrice",
                Width = 120,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    Format = "N2",
                    Alignment = DataGridViewContentAlignment.MiddleLeft
                }
            },
            new DataGridViewTextBoxColumn
            {
                Name = "CalculatedCostPrice",
                HeaderText = AppResources.NewCalculatedPrice,
                DataPropertyName = "CalculatedCostPrice",
                Width = 120,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    Format = "N2",
                    Alignment = DataGridViewContentAlignment.MiddleLeft
                }
            },
            new DataGridViewTextBoxColumn
            {
                Name = "Difference",
                HeaderText = AppResources.Difference,
                DataPropertyName = "Difference",
                Width = 110,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    Format = "N2",
                    Alignment = DataGridViewContentAlignment.MiddleLeft
                }
            },
            new DataGridViewTextBoxColumn
            {
                Name = "LastCalculationDateStr",
                HeaderText = AppResources.CalculatedDate,
                DataPropertyName = "LastCalculationDateStr",
                Width = 250
            }
        ]);
        // SelectionChanged keeps the selected-count label and the details panel in step with the
        // grid.
        dataGridView.SelectionChanged += OnSelectionChanged;
        dataGridView.CellClick += OnCellClick;
        // The binding source is attached last, after all columns exist, so rows bind to the
        // finished column set.
        dataGridView.DataSource = _bindingSource;
        ThemeManager.SetupAlternatingRows(dataGridView, CurrentTheme);
    }

    /// <summary>
    /// Connects every toolbar button to its handler; the Add and Edit buttons are given calculation
    /// and manual-edit meanings through their tooltips and handlers.
    /// </summary>
    private async Task SetupToolbarAsync()
    {
        Toolbar.LiveSearchChanged += OnLiveSearchChanged;
        Toolbar.CmbSelectType2.Width = 180;
        Toolbar.LblSelectType2.Text = AppResources.CostPriceCalculationMethod;
        // The combo's change event is given an empty handler; the chosen method is only read when
        // a calculation starts.
        Toolbar.CmbSelectType2IndexChanged += (_, _) => { };

        // Calculate Selected
        Toolbar.SetToolTip(Toolbar.BtnAdd, AppResources.CalculationApply);
        // Add runs the calculation over the grid's selected rows; BtnCalcAll uses the same method
        // with the all-rows flag set.
        Toolbar.AddClicked += OnCalculateSelectedClicked;

        // Calculate All
        BtnCalcAll.Click += OnCalculateAllClicked;

        // Manual Edit
        Toolbar.SetToolTip(Toolbar.BtnEdit, AppResources.ManualEdit);
        // Opens FrmManualCostPriceEdit for the grid's current row.
        Toolbar.EditClicked += OnManualEditClicked;

        Toolbar.SaveClicked += OnSaveClicked;

        Toolbar.RefreshClicked += OnRefreshClicked;
        Toolbar.ProfileViewClicked += OnProfileViewClicked;
        Toolbar.ToPDFClicked += OnExportToPdfClicked;
        Toolbar.ToExcelClicked += OnExportToExcelClicked;
        Toolbar.ToChartClicked += OnShowChartClicked;
        Toolbar.ExitClicked += OnExitClicked;

        // Runs after every handler is attached, since the toolbar decides which buttons are
        // unused.
        await Toolbar.AutoHideUnusedButtonsAsync();
    }
    /// <summary>
    /// Each button's visibility follows one permission code; both calculation buttons share
    /// CostPriceCalc.
    /// </summary>
    private void ApplyPermissions()
    {
        // Hiding a button only hides the control; the handler stays attached.
        Toolbar.BtnAdd.Visible = PermissionService.Check(PermissionCodes.CostPriceCalc);
        BtnCalcAll.Visible = PermissionService.Check(PermissionCodes.CostPriceCalc);
        Toolbar.BtnEdit.Visible = PermissionService.Check(PermissionCodes.CostPriceEdit);
        Toolbar.BtnProfileView.Visible = PermissionService.Check(PermissionCodes.InventoryLevel);
        Toolbar.BtnToChart.Visible = PermissionService.Check(PermissionCodes.CostPriceChart);
        Toolbar.BtnToExcel.Visible = PermissionService.Check(PermissionCodes.CostPriceExcel);
        Toolbar.BtnToPDF.Visible = PermissionService.Check(PermissionCodes.CostPricePrint);
    }

    #endregion
    #region Data Loading

    /// <summary>
    /// Writes every row with a positive CalculatedCostPrice to ProductsLastCostPrices for the
    /// current company, branch and fiscal year, after a confirmation that shows how many rows are
    /// Manual and how many are not.
    /// </summary>
    private async Task SaveCalculatedCostsAsync()
    {
        try
        {
            // Rows never calculated keep CalculatedCostPrice at 0 and are skipped; a row whose
            // computed price is 0 is skipped as well.
            var itemsToSave = _productCosts
                .Where(p => p.CalculatedCostPrice > 0).ToList();
            // With nothing to save, an error is shown and no context is created.
            if (!itemsToSave.Any())
            {
                DialogHelper.ShowError(AppResources.NoActiveProducts, AppResources.Error);
                return;
            }

            var resultMsg = $"💵{Environment.NewLine}" +
                            $"{AppResources.CostPriceCalculationDone}{Environment.NewLine}" +
                            $"تعداد محصولات: {itemsToSave.Count}{Environment.NewLine}";
            // Counts rows whose new method is Manual; with 10 rows, 3 of them Manual, the message
            // shows 7 under Without and 3 under With.
            var withMethod = itemsToSave.Count(p => p.NewCalculationMethod == AppEnums.CostPriceCalculationMethod.Manual);
            var withoutMethod = itemsToSave.Count - withMethod;

            if (withoutMethod > 0)
                resultMsg += $" {AppResources.Without}: {withoutMethod}{Environment.NewLine}";
            if (withMethod > 0)
                resultMsg += $" {AppResources.With}: {withMethod}{Environment.NewLine}";

            resultMsg += $" {AppResources.UpdateConfirm}";

            // Declining the question leaves every row and the database untouched.
            if (!DialogHelper.ShowQuestion(resultMsg, AppResources.Perform))
                return;
            // One context covers the whole loop, so all inserts and updates are committed together
            // by the single SaveChangesAsync after it.
            await using var context2 = await _dbContextFactory.CreateDbContextAsync();

            // succeeded and failed count per product inside the loop; an exception from the final
            // SaveChangesAsync goes to the outer catch instead.
            var succeeded = 0;
            var failed = 0;
            var total = itemsToSave.Count;
            // processed drives the progress bar; for the third of 8 products the text ends with
            // (3/8).
            var processed = 0;

            // نمایش ProgressBar
            FrmMain.SetProgress(true, 0, total,
                    false, $"میزان احتساب بهای تمام شده {total} محصول...");
            try
            {
                // Each product is handled on its own, so one failed lookup is counted and logged
                // while the others go on.
                foreach (var product in itemsToSave)
                {
                    // Incremented before the try, so skipped and failed products still move the
                    // bar.
                    processed++;
                    FrmMain.UpdateProgress(processed,
                        $"میزان احتساب: {product.ProductName} ({processed}/{total})");
                    try
                    {
                        // دسترسی به جدول ProductsLastCostPrices
                        var existing = await context2.ProductsLastCostPrices
                           .FirstOrDefaultAsync(l =>
                               l.ProductId == product.ProductId &&
                               l.CompanyId == Session.Current.CompanyId &&
                               l.BranchId == Session.Current.BranchId &&
                               l.FiscalYearId == Session.Current.FiscalYearId);
                        // A row with no new method falls back to the default method from settings.
                        var calculationMethod = product.NewCalculationMethod
                            ?? AppSettingsHolder.CurrentSettings.DefaultCostPriceCalculationMethod;
                        // An existing row for the same product, company, branch and fiscal year is
                        // updated in place; otherwise a new row is added, so there is one row per
                        // key.
                        if (existing != null)
                        {
                            // آپدیت رکورد موجود
                            existing.LastCostPrice = product.CalculatedCostPrice;
                            // The enum is stored as its long value.
                            existing.CalculationMethod = (long)calculationMethod;
                            existing.CalculationDateTime = DateTime.Now;
                            existing.FifoLifoLookbackCount = product.FifoLifoLookbackCount;
                            existing.CalculatedBy = Session.Current?.UserId;
                            existing.UpdateServerDateTime = DateTime.Now;
                            // Each update bumps UpdateVersion by one; new rows start at 0.
                            existing.UpdateVersion += 1;
                        }
                        else
                        {
                            // واکشی محصول برای دادن مرجع نویگیشن (جهت هم نگامی Validation)
                            var productInDb = await context2.Products.FindAsync(product.ProductId);
                            // A product id missing from Products counts as a failure and adds no
                            // cost row.
                            if (productInDb == null)
                            {
                                failed++;
                                continue;
                            }
                            // ایجاد رکورد جدید
                            context2.ProductsLastCostPrices.Add(new ProductsLastCostPrices
                            {
                                CompanyId = Session.Current.CompanyId,
                                BranchId = Session.Current.BranchId,
                                FiscalYearId = Session.Current.FiscalYearId,
                                ProductId = product.ProductId,
                                LastCostPrice = product.CalculatedCostPrice,
                                CalculationDateTime = DateTime.Now,
                                CalculationMethod = (long)calculationMethod,
                                FifoLifoLookbackCount = product.FifoLifoLookbackCount,
                                CalculatedBy = Session.Current?.UserId,
                                InsertServerDateTime = DateTime.Now,
                                UpdateVersion = 0
                            });
                        }
                        // بروزرسانی Product اصلی (Denormalization)
                        product.CurrentCostPrice = product.CalculatedCostPrice;
                        product.CalculationMethod = product.NewCalculationMethod;
                        product.LastCalculationDate = DateTime.Now;
                        product.Difference = 0;
                        // Key for product 42 in company 1, branch 2, fiscal year 3 is
                        // cost_42_1_2_3; the entry is removed so later reads miss the old price.
                        var cacheKey = $"cost_{product.ProductId}_{Session.Current.CompanyId}_{Session.Current.BranchId}_{Session.Current.FiscalYearId}";
                        await _cacheService.RemoveAsync(cacheKey);

                        // Counted as success once the change is tracked; the commit itself happens
                        // after the loop.
                        succeeded++;
                    }
                    catch (Exception ex)
                    {
                        // Logged with the product name, and the loop goes on to the next product.
                        failed++;
                        AppLogger.LogError(ex, $"{AppResources.Error}: {product.ProductName}");
                    }
                    // کمی تأخیر بین هر محصول تا UI نمایش داده شود
                    await Task.Delay(5);
                }
                // ذخیره همه تغییرات در یک transaction
                await context2.SaveChangesAsync();

                // بروزرسانی نمایشگر
                FrmMain.UpdateProgress(total, AppResources.Registration);
                // A short pause keeps the final progress text visible before the bar is hidden.
                await Task.Delay(300);
            }
            finally
            {
                // The progress bar is hidden whether the loop and the save finish or throw.
                FrmMain.SetProgress(false, 0, 100);
            }

            // ✅ بررسی وضعیت dispose form قبل از دسترسی
            if (IsDisposed)
                return;

            // بروزرسانی نمایشگر
            FilterData();
            // FilterData, UpdateTotals and UpdateToolbarStats refresh the grid view, the
            // selected-count label and the product count label.
            UpdateTotals();
            UpdateToolbarStats();

            var title = $"{AppResources.ProductCostTable}{Environment.NewLine}";
            title += $"{AppResources.TotalCount}: {total} {AppResources.Product}{Environment.NewLine}";
            title += $"{AppResources.SuccessfulCount}: {succeeded} {AppResources.Product}{Environment.NewLine}";
            // Any failure switches the summary to a warning and logs the failure count.
            if (failed > 0)
            {
                title += $"{Environment.NewLine}{$"{AppResources.FailureCount}: {failed}"}";
                DialogHelper.ShowWarning(title, AppResources.Informing);
                AppLogger.LogError($"🔴 {AppResources.CostPriceFailure}: {failed}");
            }
            else
            {
                DialogHelper.ShowInfo(title, AppResources.SuccessOperation);
            }

            // فقط وقتی failed == 0 و succeeded > 0 باشه لود مجدد
            if (failed == 0 && succeeded > 0)
                await LoadDataAsync();
        }
        catch (Exception ex)
        {
            // Also hides the progress bar when the failure happens before or outside the inner
            // try.
            FrmMain.SetProgress(false, 0, 100);
            AppLogger.LogError(ex, $"{AppResources.CostPriceError} ");
            if (!IsDisposed)
                DialogHelper.ShowError($"{AppResources.CostPriceFailure}: {ex.Message}", AppResources.Error);
        }
    }
    /// <summary>
    /// Computes a new cost price through the cost service for the selected rows, or for every
    /// loaded row when the Calculate All flag is set, and stores it on the items without saving
    /// anything.
    /// </summary>
    private async Task CalculateSelectedCostsAsync()
    {
        // The flag is read and cleared first, so an early return below cannot leave it set for the
        // next Add click.
        var calculateAll = _calculateAllRequested;
        _calculateAllRequested = false;
        // An empty combo or an item of another type stops the calculation with a warning.
        if (Toolbar.CmbSelectType2.SelectedItem is not KeyValuePair<long, string> selectedPair)
        {
            DialogHelper.ShowWarning(AppResources.PleaseSelectAMethod, AppResources.Informing);
            return;
        }

        _currentMethod = (AppEnums.CostPriceCalculationMethod)selectedPair.Key;
        var methodName = AppEnumHelper.GetName(_currentMethod);

        // Stays null for Weighted; only FIFO and LIFO ask for a lookback count.
        long? lookback = null;

        // پرسیدن تعداد برای FIFO یا LIFO
        if (_currentMethod is AppEnums.CostPriceCalculationMethod.FIFO or AppEnums.CostPriceCalculationMethod.LIFO)
        {
            var input = InputBoxHelper.Show(
                $"لطفاً تعداد رکورد برای بازگشت {methodName}\n (بین 1 تا 100):",
                $"{AppResources.NumberOfRecords} {methodName}",
                "5");

            // A cancelled or empty input ends the method without a message.
            if (string.IsNullOrEmpty(input))
                return;

            // Only whole numbers 1 to 100 pass: "5" gives 5, while "0", "101" or "abc" show a
            // warning and stop.
            if (!int.TryParse(input, out var count) || count < 1 || count > 100)
            {
                DialogHelper.ShowWarning(AppResources.PleaseEnterAValidNumberBetween1And100, AppResources.Informing);
                return;
            }

            lookback = count;
        }

        // Calculate All copies the master list, so rows hidden by the search filter are included;
        // otherwise only the grid's selected rows are used.
        var selected = calculateAll ? _productCosts.ToList() : GetSelectedProductCosts();
        // With no row selected, nothing is calculated and the progress bar never appears.
        if (!selected.Any())
        {
            DialogHelper.ShowWarning(AppResources.PleaseSelectAtLeastOneProduct, AppResources.Informing);
            return;
        }


        var total = selected.Count;
        var processed = 0;

        try
        {
            // The bar runs from 0 to the row count; each loop turn moves it by one.
            FrmMain.SetProgress(true, 0, total, false, $"میزان احتساب بهای تمام شده {total} محصول با اعمال روش {methodName}");

            try
            {
                // Rows are calculated one at a time; the first exception from the service leaves
                // the loop and goes to the outer catch, and rows already done keep their new
                // values.
                foreach (var pValue in selected)
                {
                    processed++;
                    var p = pValue;
                    FrmMain.UpdateProgress(processed, $"{p.ProductName} ({processed}/{total})");

                    // The third argument is passed as null; the lookback is passed only for FIFO
                    // and LIFO.
                    var cost = await _costService.CalculateCostPriceAsync(
                        p.ProductId,
                        _currentMethod,
                        null,
                        lookback == null ? null : (int)lookback);

                    // FilterData stores the same objects in both lists, so when the row came from
                    // the grid this lookup finds the same item p refers to.
                    var product = _productCosts.FirstOrDefault(x => x.ProductId == p.ProductId);
                    if (product != null)
                    {
                        product.CalculatedCostPrice = cost;
                        product.NewCalculationMethod = _currentMethod;
                        // Difference is new minus current: a current price of 100 and a computed
                        // 112.5 give 12.5; a negative value means the new price is lower.
                        product.Difference = product.CalculatedCostPrice - product.CurrentCostPrice;
                        product.FifoLifoLookbackCount = lookback;
                    }

                    // Writes the same values to the row taken from the selection.
                    p.CalculatedCostPrice = cost;
                    p.NewCalculationMethod = _currentMethod;
                    p.Difference = p.CalculatedCostPrice - p.CurrentCostPrice;
                    p.FifoLifoLookbackCount = lookback;

                    // A short pause per row lets the progress text repaint between service calls.
                    await Task.Delay(10); // برای دیده شدن توضیحات نمایشگر
                }
                //بالا گذاشتن کادر و نمایش روند پردازش محصولات
                FrmMain.UpdateProgress(total, AppResources.Performing);
                await Task.Delay(300);
            }
            finally
            {
                // The progress bar is hidden whether the loop finishes or throws.
                FrmMain.SetProgress(false, 0, 100);
            }
            // The form may be closed during a long run; the grid and labels are not touched after
            // that.
            if (IsDisposed)
                return;
            FilterData();
            UpdateTotals();
            UpdateToolbarStats();
            // For FIFO with lookback 5 the status reads the method name followed by the
            // last-5-records note; for Weighted the note is empty.
            var lookbackText = lookback.HasValue ? $" (آخرین {lookback} رکورد)" : string.Empty;
            Toolbar.LblStatus.Text = $"{AppResources.CalculatedCostPrice} {methodName}{lookbackText}";

            if (!IsDisposed) DialogHelper.ShowInfo($"{AppResources.CostPriceForXProducts} {total} محصول با اعمال روش {methodName}{lookbackText} محاسبه شد{Environment.NewLine}با کلیک دومرتبه در خانه بهای تمام شده مبلغ قابل ثبت خواهد بود.", AppResources.Informing);
        }
        catch (Exception ex)
        {
            // The outer catch also hides the bar, covering failures raised before the inner try.
            FrmMain.SetProgress(false, 0, 100);
            if (!IsDisposed)
                DialogHelper.ShowError($"{AppResources.Error}: {ex.Message}", AppResources.Error);
            AppLogger.LogError($"{AppResources.CostPriceCalculationFailedInUi}: {ex.Message}");
        }
    }

    /// <summary>
    /// Debounced live search: waits 300 ms after the last keystroke and then filters; a newer
    /// keystroke cancels the waiting one.
    /// </summary>
    private async Task LoadSelectedCostAsync()
    {
        // Skips the search run caused by RefreshAsync clearing the text box; the check runs before
        // the first await, while the flag is still set.
        if (_isSelectingFromExternal)
            return;

        // پاکسازی Job قبلی
        _liveSearchCts?.Cancel();
        // The previous source is cancelled before being disposed, so its pending delay ends with
        // OperationCanceledException.
        _liveSearchCts?.Dispose();
        _liveSearchCts = new CancellationTokenSource();
        var token = _liveSearchCts.Token;

        try
        {
            // Typing three characters within 300 ms cancels the first two delays, so FilterData
            // runs once.
            await Task.Delay(300, token); // debounce
            token.ThrowIfCancellationRequested();

            // Runs only if no newer keystroke cancelled this token.
            FilterData();
        }
        catch (OperationCanceledException) { /* نادیده بگیر */ }
    }
    // اضافه کردن BindingList برای داده فیلترشده
    private void FilterData()
    {
        // Called after long async work, so it checks first that the form still exists.
        if (IsDisposed)
            return;

        // Surrounding spaces are trimmed; text that is empty after trimming shows every row.
        var searchText = Toolbar.TxtLiveSearch.Text.Trim();

        var filtered = _productCosts.AsEnumerable();

        // فیلتر متنی
        if (!string.IsNullOrEmpty(searchText))
        {
            // Case-insensitive match on name or code; a null name or code counts as no match.
            filtered = filtered.Where(p =>
                (p.ProductName?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false) ||
                (p.ProductCode?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false));
        }

        // The filtered list is rebuilt in place rather than replaced, so the BindingList instance
        // bound to the grid stays the same.
        _filteredProductCosts.Clear();
        foreach (var item in filtered)
        {
            _filteredProductCosts.Add(item);
        }

        // From the first call on, the grid is bound to the filtered list instead of _productCosts.
        _bindingSource.DataSource = _filteredProductCosts;
        // 🔁 فقط ریلود بایندینگ (نه روی datagridview)
        _bindingSource.ResetBindings(false);

        // Rebinding changes the selection, so the selected-count label is refreshed here.
        UpdateTotals();
    }
    // متد برای گرفتن آیتم‌های انتخاب شده
    private List<ProductCostItem> GetSelectedProductCosts()
    {
        // Only rows bound to a ProductCostItem are returned; an empty selection gives an empty
        // list.
        var selected = new List<ProductCostItem>();
        foreach (DataGridViewRow row in dataGridView.SelectedRows)
        {
            if (row.DataBoundItem is ProductCostItem item)
                selected.Add(item);
        }
        return selected;
    }

    /// <summary>
    /// Selects the row for productId and moves the current cell onto it, so the selection survives
    /// the rebinding in FilterData.
    /// </summary>
    private void SelectRowByProductId(long productId)
    {
        // Only the first row with a matching id is used; when no row matches, the selection does
        // not change.
        foreach (DataGridViewRow row in dataGridView.Rows)
        {
            if (row.DataBoundItem is ProductCostItem item && item.ProductId == productId)
            {
                dataGridView.ClearSelection();
                row.Selected = true;
                // WinForms does not allow CurrentCell on a hidden cell, and the first column
                // (ProductId) is hidden, so the first visible column is used.
                foreach (DataGridViewColumn column in dataGridView.Columns)
                {
                    if (column.Visible)
                    {
                        dataGridView.CurrentCell = row.Cells[column.Index];
                        return;
                    }
                }
                // A matching row with no visible column is selected but keeps the old current
                // cell.
                return;
            }
        }
    }

    private void UpdateToolbarStats()
    {
        // Counts the master list, so the total ignores the search filter.
        Toolbar.LblStatus.Text = $"{AppResources.TotalProducts} {_productCosts.Count}";
    }

    private void UpdateTotals()
    {
        // Counts the grid's selected rows, which come from the filtered view.
        var selectedCount = dataGridView.SelectedRows.Count;
        LblSelectedRows.Text = $"{AppResources.SelectedProducts}{selectedCount}";
    }
    #endregion
    #region Event Handlers

    /// <summary>
    /// Wraps the async debounce so that exceptions are handled by RunSafe and not lost in an async
    /// void handler.
    /// </summary>
    private void OnLiveSearchChanged(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(LoadSelectedCostAsync, nameof(OnLiveSearchChanged));
    }

    /// <summary>
    /// Refreshes the count label and shows details for the first row in SelectedRows.
    /// </summary>
    private void OnSelectionChanged(object? sender, EventArgs e)
    {
        UpdateTotals();
        // اگر فقط یک سطر انتخاب شده باشد، جزئیات نمایش داده شود
        if (dataGridView.SelectedRows.Count > 0)
        {
            // With several rows selected, details come from index 0 of SelectedRows, which may not
            // be the row clicked last.
            var selectedItem = dataGridView.SelectedRows[0].DataBoundItem as ProductCostItem;
            if (selectedItem != null)
            {
                ShowSelectedItemDetails(selectedItem);
            }
        }
    }

    /// <summary>
    /// Header clicks give RowIndex -1 and are ignored.
    /// </summary>
    private void OnCellClick(object? sender, DataGridViewCellEventArgs e)
    {
        if (e.RowIndex < 0) return;

        var productCost = dataGridView.Rows[e.RowIndex].DataBoundItem as ProductCostItem;
        if (productCost == null) return;

        ShowSelectedItemDetails(productCost); // فقط از سطر انتخابی
    }
    /// <summary>
    /// Fills the read-only details panel from one row, showing AppResources.Nothing for values that
    /// were never set.
    /// </summary>
    private void ShowSelectedItemDetails(ProductCostItem productCost)
    {
        // اسم کامل
        TxtProductName.Text = productCost.ProductName;
        // کد کالا
        TxtProductCode.Text = productCost.ProductCode;
        // بهای تمام شده فعلی
        TxtCurrentPrice.Text = productCost.CurrentCostPrice.ToString("N2");
        // بهای تمام شده تغییر یافته یا جدید
        TxtCalculatedPrice.Text = productCost.CalculatedCostPrice > 0
            ? productCost.CalculatedCostPrice.ToString("N2")
            : AppResources.Nothing;
        // اختلاف بهای تمام شده قیمت های تغییر یافته
        TxtDifference.Text = productCost.Difference != 0
            ? productCost.Difference.ToString("N2")
            : AppResources.Nothing;

        // Shows the method stored on the row (CalculationMethod), not the pending
        // NewCalculationMethod.
        if (productCost.CalculationMethod.HasValue)
        {
            var methodName = AppEnumHelper.GetName((AppEnums.CostPriceCalculationMethod)productCost.CalculationMethod);
            // The lookback note is added only for FIFO or LIFO with a count; a lookback left over
            // on another method is not shown.
            if (productCost.FifoLifoLookbackCount.HasValue &&
                (productCost.CalculationMethod == AppEnums.CostPriceCalculationMethod.FIFO ||
                 productCost.CalculationMethod == AppEnums.CostPriceCalculationMethod.LIFO))
            {
                TxtCalculationMethod.Text = $"{methodName} (آخرین {productCost.FifoLifoLookbackCount} رکورد)";
            }
            else
            {
                TxtCalculationMethod.Text = methodName;
            }
        }
        else
        {
            TxtCalculationMethod.Text = AppResources.Nothing;
        }

        // The last calculation date is shown in the Persian calendar through DateTimeHelper.
        TxtLastCalculationDate.Text = productCost.LastCalculationDate.HasValue
            ? DateTimeHelper.ToPersianDate(productCost.LastCalculationDate.Value)
            : AppResources.Nothing;
    }

    /// <summary>
    /// Runs ManualEditAsync through RunSafe so that its exceptions are caught and reported.
    /// </summary>
    private void OnManualEditClicked(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(ManualEditAsync, nameof(OnManualEditClicked));
    }

    // شبیه‌سازی محاسبه و به‌روزرسانی دستی
    private async Task ManualEditAsync()
    {
        // Lets the user type a cost for the current row through FrmManualCostPriceEdit and keeps
        // it in memory for the next save.
        if (IsDisposed)
            return;

        // Without a current row the dialog never opens.
        if (dataGridView.CurrentRow == null)
        {
            DialogHelper.ShowWarning(AppResources.PleaseSelectAProductForManualCostPriceEntry, AppResources.Informing);
            return;
        }

        if (dataGridView.CurrentRow.DataBoundItem is ProductCostItem productCost)
        {
            // The dialog is disposed when the block ends, after NewCostPrice and CalculationMethod
            // have been read.
            using var frm = new FrmManualCostPriceEdit(productCost);
            if (await FormDialogHelper.ShowDialogAsync(frm, this) == DialogResult.OK)
            {
                // The dialog is awaited, so the form may have been closed meanwhile.
                if (IsDisposed) return;

                // آپدیت منطق BindingList
                productCost.CalculatedCostPrice = frm.NewCostPrice;
                // The method chosen in the dialog is what SaveCalculatedCostsAsync counts as
                // Manual or not.
                productCost.NewCalculationMethod = frm.CalculationMethod;
                // Same rule as calculation: typing 95 against a current 100 gives a Difference of
                // -5.
                productCost.Difference = productCost.CalculatedCostPrice - productCost.CurrentCostPrice;

                // آپدیت آیتم متناظر در لیست اصلی
                var target = _productCosts.FirstOrDefault(x => x.ProductId == productCost.ProductId);
                if (target != null)
                {
                    target.CalculatedCostPrice = frm.NewCostPrice;
                    target.NewCalculationMethod = frm.CalculationMethod;
                    target.Difference = target.CalculatedCostPrice - target.CurrentCostPrice;
                }

                // FilterData rebinds the grid and loses the selection, so SelectRowByProductId
                // below selects the edited row again.
                FilterData();
                UpdateTotals();

                if (!IsDisposed)
                {
                    DialogHelper.ShowInfo($"بهای تمام شده شبیه سازی برای محصول '{productCost.ProductName}' با موفقیت به روز رسانی گردید.",
                        AppResources.SuccessOperation);
                    SelectRowByProductId(productCost.ProductId);
                }
            }
        }

    }

    /// <summary>
    /// Runs the save through RunSafe.
    /// </summary>
    private void OnSaveClicked(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(SaveCalculatedCostsAsync, nameof(OnSaveClicked));
    }

    private void OnRefreshClicked(object? sender, EventArgs e)
    {
        // Runs RefreshAsync through RunSafe.
        EventHandlerExtensions.RunSafe(RefreshAsync, nameof(OnRefreshClicked));
    }

    // پاک کردن جستجو و لود مجدد داده
    private async Task RefreshAsync()
    {
        // The flag is reset in finally, so a throwing text setter cannot leave live search turned
        // off.
        _isSelectingFromExternal = true;
        try
        {
            Toolbar.TxtLiveSearch.Text = string.Empty;
        }
        finally
        {
            _isSelectingFromExternal = false;
        }
        await LoadDataAsync();
    }

    /// <summary>
    /// Handlers for PDF, Excel and chart do nothing while the grid is disabled.
    /// </summary>
    private void OnExportToPdfClicked(object? sender, EventArgs e)
    {
        if (!dataGridView.Enabled) return;
        try
        {
            // مهم: لایسنس Community رو فقط یک بار قبل از هر Export تنظیم کن
            QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Community;
            //  استفاده از متد جدید
            QuestPdfExportHelper.ExportToPdf(dataGridView, "CostPrice.pdf", true);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, $"{AppResources.Error}{Environment.NewLine}{AppResources.PdfExportFailed}");
            if (!IsDisposed)
                CustomMessageBox.Show($"{AppResources.PdfExportFailed}{Environment.NewLine}{ex.Message}", AppResources.Error,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

    }

    private void OnExportToExcelClicked(object? sender, EventArgs e)
    {
        if (!dataGridView.Enabled) return;
        try
        {
            // Checks the master list; a search that filters every row out still goes on to export.
            if (_productCosts.Count == 0)
            {
                DialogHelper.ShowInfo(AppResources.NoDataToExport, AppResources.Informing);
                return;
            }

            // ایجاد نام فایل پیش‌فرض (بدون Microsoft.VisualBasic)
            var persianDate = DateTimeHelper.GetCurrentPersianDate().Replace("/", "_").Trim();
            var defaultFileName = $"{persianDate}{AppResources.CostPriceTable}";

            //  استفاده از کلاس جدید
            ExcelExportHelper.ExportToExcel(dataGridView,
                defaultFileName + AppConsts.ExcelFilter,
                defaultFileName);

            DialogHelper.ShowInfo(AppResources.SuccessExcelReportCreation, AppResources.Informing);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, AppResources.ExcelExportFailed);
            if (!IsDisposed)
                DialogHelper.ShowError($"{AppResources.ExcelExportFailed}{Environment.NewLine}{ex.Message}", AppResources.Error);
        }
    }
    // ✅ Handler برای نمایش چارت
    private void OnShowChartClicked(object? sender, EventArgs e)
    {
        if (!dataGridView.Enabled) return;

        try
        {
            // Stops with a warning when the grid has no data rows.
            if (dataGridView.Rows.Count == 0 || dataGridView.Rows[0].IsNewRow)
            {
                CustomMessageBox.Show(AppResources.NoDataToShow,
                    AppResources.Informing,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            // ✅ ایجاد و نمایش فرم چارت
            var chartForm = new ChartForm(dataGridView);
            chartForm.Show(this);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, AppResources.ChartCreationFailed);
            if (!IsDisposed)
            {
                CustomMessageBox.Show($"{AppResources.ChartCreationFailed}{Environment.NewLine}{ex.Message}",
                    AppResources.Error,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
    }

    // ✅ Handler برای نمایش گزارش تراز محصولات
    private void OnProfileViewClicked(object? sender, EventArgs e)
    {
        // Opens the product profile report for the current row in a tab.
        if (IsDisposed) return;

        // ✅ دریافت ProductId از سطر انتخاب شده
        if (dataGridView.CurrentRow == null || dataGridView.CurrentRow.IsNewRow)
        {
            CustomMessageBox.Show(AppResources.PleaseSelectAProduct,
                AppResources.Informing,
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
            return;
        }

        // Reads the id from the hidden ProductId cell; a null or non-numeric value shows an error.
        var productIdValue = dataGridView.CurrentRow.Cells["ProductId"].Value?.ToString();
        if (!long.TryParse(productIdValue, out var productId))
        {
            CustomMessageBox.Show(AppResources.InvalidProductId,
                AppResources.Error,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
            return;
        }
        // replaceIfExists makes a second click replace the open report tab with one for the newly
        // chosen product.
        TabManager.OpenTab(
            AppResources.RptPrdGird,
            () => new FrmPrdProfileReport(_dbContextFactory, productId),
            replaceIfExists: true);
    }

    /// <summary>
    /// Same method as Calculate All, without the flag, so only selected rows are computed.
    /// </summary>
    private void OnCalculateSelectedClicked(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(CalculateSelectedCostsAsync, nameof(OnCalculateSelectedClicked));
    }

    private void OnCalculateAllClicked(object? sender, EventArgs e)
    {
        // The flag must be set before the call; CalculateSelectedCostsAsync reads and clears it
        // before its first await.
        _calculateAllRequested = true;
        EventHandlerExtensions.RunSafe(CalculateSelectedCostsAsync, nameof(BtnCalcAll));
    }

    /// <summary>
    /// Closes the form through the normal closing path, which runs OnFormClosing.
    /// </summary>
    private void OnExitClicked(object? sender, EventArgs e)
    {
        if (!IsDisposed) Close();
    }

    /// <summary>
    /// Detaches grid events and cancels pending tokens before base closing runs, so no debounced
    /// filter or selection handler fires during teardown.
    /// </summary>
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        try
        {
            //  DetachEvents صحیح
            dataGridView.SelectionChanged -= OnSelectionChanged;
            dataGridView.CellClick -= OnCellClick;

            // Cancelling stops a pending debounce delay; the fields are set to null so later code
            // sees no source.
            _liveSearchCts?.Cancel();
            _liveSearchCts?.Dispose();
            _liveSearchCts = null;
            _loadingCts?.Cancel();
            _loadingCts?.Dispose();
            _loadingCts = null;
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, AppResources.ErrorCleaningResourcesInOnFormClosing);
        }

        base.OnFormClosing(e);
    }

    #endregion
    #region Cleanup

    /// <summary>
    /// Disposes designer components and then the base form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            components?.Dispose();
        }

        base.Dispose(disposing);
    }
    #endregion

    #region Designer Code

    /// <summary>
    /// Designer control fields; InitializeComponent creates all of them.
    /// </summary>
    private IContainer? components = null;
    private TableLayoutPanel mainLayout;
    private Panel panelTop;
    private Panel panelLeft;
    private BaseToolbar Toolbar;
    private Panel panelFill;
    private DataGridViewTotals dataGridView;
    private Panel panelBottom;
    private Panel bottomPanel;
    private GroupBox grpProductDetails;
    private TextBox TxtLastCalculationDate;
    private Label LblLastCalculationDate;
    private TextBox TxtCalculationMethod;
    private Label label9;
    private TextBox TxtDifference;
    private Label label7;
    private TextBox TxtCalculatedPrice;
    private Label label5;
    private TextBox TxtCurrentPrice;
    private Label label6;
    private TextBox TxtProductCode;
    private Label label3;
    private TextBox TxtProductName;
    private Label label1;
    private Panel panelRight;
    private Button BtnCalcAll;
    private Label LblSelectedRows;

    /// <summary>
    /// Builds the layout: a table with a flexible column and a 180-pixel right column, and rows of
    /// 35 pixels, the rest, and 110 pixels.
    /// </summary>
    private void InitializeComponent()
    {
        DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
        mainLayout = new TableLayoutPanel();
        panelTop = new Panel();
        panelLeft = new Panel();
        Toolbar = new BaseToolbar();
        panelFill = new Panel();
        dataGridView = new DataGridViewTotals();
        panelBottom = new Panel();
        bottomPanel = new Panel();
        grpProductDetails = new GroupBox();
        TxtLastCalculationDate = new TextBox();
        LblLastCalculationDate = new Label();
        TxtCalculationMethod = new TextBox();
        label9 = new Label();
        TxtDifference = new TextBox();
        label7 = new Label();
        TxtCalculatedPrice = new TextBox();
        label5 = new Label();
        TxtCurrentPrice = new TextBox();
        label6 = new Label();
        TxtProductCode = new TextBox();
        label3 = new Label();
        TxtProductName = new TextBox();
        label1 = new Label();
        panelRight = new Panel();
        BtnCalcAll = new Button();
        LblSelectedRows = new Label();
        mainLayout.SuspendLayout();
        panelTop.SuspendLayout();
        panelLeft.SuspendLayout();
        panelFill.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)dataGridView).BeginInit();
        panelBottom.SuspendLayout();
        bottomPanel.SuspendLayout();
        grpProductDetails.SuspendLayout();
        panelRight.SuspendLayout();
        SuspendLayout();
        // 
        // mainLayout
        // 
        mainLayout.BackColor = Color.FromArgb(232, 240, 242);
        mainLayout.ColumnCount = 2;
        mainLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        mainLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 180F));
        mainLayout.Controls.Add(panelTop, 0, 0);
        mainLayout.Controls.Add(panelFill, 0, 1);
        mainLayout.Controls.Add(panelBottom, 0, 2);
        mainLayout.Controls.Add(panelRight, 1, 2);
        mainLayout.Dock = DockStyle.Fill;
        mainLayout.Font = new Font(AppResources.DefaultFontName, 9.2F);
        mainLayout.ForeColor = Color.FromArgb(26, 46, 53);
        mainLayout.Location = new Point(0, 0);
        mainLayout.Name = "mainLayout";
        mainLayout.RowCount = 3;
        mainLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
        mainLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        mainLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 110F));
        mainLayout.Size = new Size(934, 561);
        mainLayout.TabIndex = 0;
        // 
        // panelTop
        // 
        panelTop.BackColor = Color.FromArgb(232, 240, 242);
        mainLayout.SetColumnSpan(panelTop, 2);
        panelTop.Controls.Add(panelLeft);
        panelTop.Dock = DockStyle.Fill;
        panelTop.Font = new Font(AppResources.DefaultFontName, 9.2F);
        panelTop.ForeColor = Color.FromArgb(26, 46, 53);
        panelTop.Location = new Point(3, 3);
        panelTop.Name = "panelTop";
        panelTop.Size = new Size(928, 29);
        panelTop.TabIndex = 0;
        // 
        // panelLeft
        // 
        panelLeft.BackColor = Color.FromArgb(232, 240, 242);
        panelLeft.Controls.Add(Toolbar);
        panelLeft.Dock = DockStyle.Fill;
        panelLeft.Font = new Font(AppResources.DefaultFontName, 9.2F);
        panelLeft.ForeColor = Color.FromArgb(26, 46, 53);
        panelLeft.Location = new Point(0, 0);
        panelLeft.Name = "panelLeft";
        panelLeft.Padding = new Padding(1, 3, 1, 1);
        panelLeft.Size = new Size(928, 29);
        panelLeft.TabIndex = 0;
        // 
        // Toolbar
        // 
        Toolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        Toolbar.BackColor = Color.FromArgb(232, 240, 242);
        Toolbar.Dock = DockStyle.Top;
        Toolbar.Font = new Font(AppResources.DefaultFontName, 9.2F);
        Toolbar.ForeColor = Color.FromArgb(26, 46, 53);
        Toolbar.Location = new Point(1, 3);
        Toolbar.Margin = new Padding(0, 3, 0, 0);
        Toolbar.MinimumSize = new Size(310, 24);
        Toolbar.Name = "Toolbar";
        Toolbar.Size = new Size(926, 25);
        Toolbar.TabIndex = 13;
        // 
        // panelFill
        // 
        panelFill.BackColor = Color.FromArgb(232, 240, 242);
        mainLayout.SetColumnSpan(panelFill, 2);
        panelFill.Controls.Add(dataGridView);
        panelFill.Dock = DockStyle.Fill;
        panelFill.Font = new Font(AppResources.DefaultFontName, 9.2F);
        panelFill.ForeColor = Color.FromArgb(26, 46, 53);
        panelFill.Location = new Point(3, 38);
        panelFill.Name = "panelFill";
        panelFill.Size = new Size(928, 410);
        panelFill.TabIndex = 1;
        // 
        // dataGridView
        // 
        dataGridView.AllowUserToAddRows = false;
        dataGridView.AllowUserToDeleteRows = false;
        dataGridView.AllowUserToOrderColumns = true;
        dataGridView.BackgroundColor = Color.FromArgb(127, 179, 201);
        dataGridView.BorderStyle = BorderStyle.None;
        dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle4.BackColor = Color.FromArgb(32, 81, 90);
        dataGridViewCellStyle4.Font = new Font(AppResources.DefaultFontName, 10F, FontStyle.Bold);
        dataGridViewCellStyle4.ForeColor = Color.White;
        dataGridViewCellStyle4.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle4.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle4.WrapMode = DataGridViewTriState.True;
        dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
        dataGridView.ColumnHeadersHeight = 32;
        dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle5.BackColor = Color.FromArgb(232, 240, 242);
        dataGridViewCellStyle5.Font = new Font(AppResources.DefaultFontName, 9.2F);
        dataGridViewCellStyle5.ForeColor = Color.FromArgb(26, 46, 53);
        dataGridViewCellStyle5.SelectionBackColor = Color.SteelBlue;
        dataGridViewCellStyle5.SelectionForeColor = Color.White;
        dataGridViewCellStyle5.WrapMode = DataGridViewTriState.False;
        dataGridView.DefaultCellStyle = dataGridViewCellStyle5;
        dataGridView.Dock = DockStyle.Fill;
        dataGridView.EnableHeadersVisualStyles = false;
        dataGridView.Font = new Font(AppResources.DefaultFontName, 9.2F);
        dataGridView.Location = new Point(0, 0);
        dataGridView.Name = "dataGridView";
        dataGridView.ReadOnly = true;
        dataGridView.RightToLeft = RightToLeft.Yes;
        dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle6.BackColor = Color.FromArgb(32, 81, 90);
        dataGridViewCellStyle6.Font = new Font(AppResources.DefaultFontName, 9.2F);
        dataGridViewCellStyle6.ForeColor = Color.White;
        dataGridViewCellStyle6.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle6.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle6.WrapMode = DataGridViewTriState.True;
        dataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
        dataGridView.RowHeadersWidth = 30;
        dataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
        dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        dataGridView.Size = new Size(928, 410);
        dataGridView.TabIndex = 0;
        dataGridView.TotalRowBackColor = Color.FromArgb(106, 168, 177);
        dataGridView.TotalRowFont = new Font(AppResources.DefaultFontName, 9.2F);
        dataGridView.TotalRowForeColor = Color.FromArgb(26, 46, 53);
        dataGridView.TotalRowHeight = 25;
        dataGridView.CellClick += OnCellClick;
        // 
        // panelBottom
        // 
        panelBottom.BackColor = Color.FromArgb(232, 240, 242);
        panelBottom.Controls.Add(bottomPanel);
        panelBottom.Dock = DockStyle.Fill;
        panelBottom.Font = new Font(AppResources.DefaultFontName, 9.2F);
        panelBottom.ForeColor = Color.FromArgb(26, 46, 53);
        panelBottom.Location = new Point(183, 454);
        panelBottom.Name = "panelBottom";
        panelBottom.Size = new Size(748, 104);
        panelBottom.TabIndex = 2;
        // 
        // bottomPanel
        // 
        bottomPanel.BackColor = Color.FromArgb(232, 240, 242);
        bottomPanel.Controls.Add(grpProductDetails);
        bottomPanel.Dock = DockStyle.Fill;
        bottomPanel.Font = new Font(AppResources.DefaultFontName, 9.2F);
        bottomPanel.ForeColor = Color.FromArgb(26, 46, 53);
        bottomPanel.Location = new Point(0, 0);
        bottomPanel.Name = "bottomPanel";
        bottomPanel.Size = new Size(748, 104);
        bottomPanel.TabIndex = 0;
        // 
        // grpProductDetails
        // 
        grpProductDetails.BackColor = Color.Transparent;
        grpProductDetails.Controls.Add(TxtLastCalculationDate);
        grpProductDetails.Controls.Add(LblLastCalculationDate);
        grpProductDetails.Controls.Add(TxtCalculationMethod);
        grpProductDetails.Controls.Add(label9);
        grpProductDetails.Controls.Add(TxtDifference);
        grpProductDetails.Controls.Add(label7);
        grpProductDetails.Controls.Add(TxtCalculatedPrice);
        grpProductDetails.Controls.Add(label5);
        grpProductDetails.Controls.Add(TxtCurrentPrice);
        grpProductDetails.Controls.Add(label6);
        grpProductDetails.Controls.Add(TxtProductCode);
        grpProductDetails.Controls.Add(label3);
        grpProductDetails.Controls.Add(TxtProductName);
        grpProductDetails.Controls.Add(label1);
        grpProductDetails.Dock = DockStyle.Fill;
        grpProductDetails.Font = new Font(AppResources.DefaultFontName, 9.2F);
        grpProductDetails.ForeColor = Color.FromArgb(26, 46, 53);
        grpProductDetails.Location = new Point(0, 0);
        grpProductDetails.Name = "grpProductDetails";
        grpProductDetails.Size = new Size(748, 104);
        grpProductDetails.TabIndex = 0;
        grpProductDetails.TabStop = false;
        grpProductDetails.Text = AppResources.ProductInformation;
        // 
        // TxtLastCalculationDate
        // 
        TxtLastCalculationDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        TxtLastCalculationDate.BackColor = SystemColors.Control;
        TxtLastCalculationDate.BorderStyle = BorderStyle.None;
        TxtLastCalculationDate.Font = new Font(AppResources.DefaultFontName, 9.2F);
        TxtLastCalculationDate.ForeColor = Color.FromArgb(26, 46, 53);
        TxtLastCalculationDate.Location = new Point(331, 22);
        TxtLastCalculationDate.Name = "TxtLastCalculationDate";
        TxtLastCalculationDate.ReadOnly = true;
        TxtLastCalculationDate.Size = new Size(96, 22);
        TxtLastCalculationDate.TabIndex = 15;
        // 
        // LblLastCalculationDate
        // 
        LblLastCalculationDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        LblLastCalculationDate.AutoSize = true;
        LblLastCalculationDate.BackColor = Color.Transparent;
        LblLastCalculationDate.Font = new Font(AppResources.DefaultFontName, 9.2F);
        LblLastCalculationDate.ForeColor = Color.FromArgb(26, 46, 53);
        LblLastCalculationDate.Location = new Point(430, 21);
        LblLastCalculationDate.Name = "LblLastCalculationDate";
        LblLastCalculationDate.Size = new Size(123, 21);
        LblLastCalculationDate.TabIndex = 14;
        LblLastCalculationDate.Text = AppResources.LastCalculationDate;
        // 
        // TxtCalculationMethod
        // 
        TxtCalculationMethod.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        TxtCalculationMethod.BackColor = SystemColors.Control;
        TxtCalculationMethod.BorderStyle = BorderStyle.None;
        TxtCalculationMethod.Font = new Font(AppResources.DefaultFontName, 9.2F);
        TxtCalculationMethod.ForeColor = Color.FromArgb(26, 46, 53);
        TxtCalculationMethod.Location = new Point(259, 49);
        TxtCalculationMethod.Name = "TxtCalculationMethod";
        TxtCalculationMethod.ReadOnly = true;
        TxtCalculationMethod.Size = new Size(168, 22);
        TxtCalculationMethod.TabIndex = 13;
        // 
        // label9
        // 
        label9.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        label9.AutoSize = true;
        label9.BackColor = Color.Transparent;
        label9.Font = new Font(AppResources.DefaultFontName, 9.2F);
        label9.ForeColor = Color.FromArgb(26, 46, 53);
        label9.Location = new Point(430, 49);
        label9.Name = "label9";
        label9.Size = new Size(81, 21);
        label9.TabIndex = 12;
        label9.Text = AppResources.Method;
        // 
        // TxtDifference
        // 
        TxtDifference.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        TxtDifference.BackColor = SystemColors.Control;
        TxtDifference.BorderStyle = BorderStyle.None;
        TxtDifference.Font = new Font(AppResources.DefaultFontName, 9.2F);
        TxtDifference.ForeColor = Color.FromArgb(26, 46, 53);
        TxtDifference.Location = new Point(8, 75);
        TxtDifference.Name = "TxtDifference";
        TxtDifference.ReadOnly = true;
        TxtDifference.Size = new Size(96, 22);
        TxtDifference.TabIndex = 11;
        // 
        // label7
        // 
        label7.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        label7.AutoSize = true;
        label7.BackColor = Color.Transparent;
        label7.Font = new Font(AppResources.DefaultFontName, 9.2F);
        label7.ForeColor = Color.FromArgb(26, 46, 53);
        label7.Location = new Point(107, 76);
        label7.Name = "label7";
        label7.Size = new Size(45, 21);
        label7.TabIndex = 10;
        label7.Text = AppResources.Difference;
        // 
        // TxtCalculatedPrice
        // 
        TxtCalculatedPrice.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        TxtCalculatedPrice.BackColor = SystemColors.Control;
        TxtCalculatedPrice.BorderStyle = BorderStyle.None;
        TxtCalculatedPrice.Font = new Font(AppResources.DefaultFontName, 9.2F);
        TxtCalculatedPrice.ForeColor = Color.FromArgb(26, 46, 53);
        TxtCalculatedPrice.Location = new Point(8, 49);
        TxtCalculatedPrice.Name = "TxtCalculatedPrice";
        TxtCalculatedPrice.ReadOnly = true;
        TxtCalculatedPrice.Size = new Size(96, 22);
        TxtCalculatedPrice.TabIndex = 9;
        // 
        // label5
        // 
        label5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        label5.AutoSize = true;
        label5.BackColor = Color.Transparent;
        label5.Font = new Font(AppResources.DefaultFontName, 9.2F);
        label5.ForeColor = Color.FromArgb(26, 46, 53);
        label5.Location = new Point(107, 50);
        label5.Name = "label5";
        label5.Size = new Size(125, 21);
        label5.TabIndex = 8;
        label5.Text = AppResources.CalculatedCostPrice;
        // 
        // TxtCurrentPrice
        // 
        TxtCurrentPrice.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        TxtCurrentPrice.BackColor = SystemColors.Control;
        TxtCurrentPrice.BorderStyle = BorderStyle.None;
        TxtCurrentPrice.Font = new Font(AppResources.DefaultFontName, 9.2F);
        TxtCurrentPrice.ForeColor = Color.FromArgb(26, 46, 53);
        TxtCurrentPrice.Location = new Point(8, 22);
        TxtCurrentPrice.Name = "TxtCurrentPrice";
        TxtCurrentPrice.ReadOnly = true;
        TxtCurrentPrice.Size = new Size(96, 22);
        TxtCurrentPrice.TabIndex = 7;
        // 
        // label6
        // 
        label6.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        label6.AutoSize = true;
        label6.BackColor = Color.Transparent;
        label6.Font = new Font(AppResources.DefaultFontName, 9.2F);
        label6.ForeColor = Color.FromArgb(26, 46, 53);
        label6.Location = new Point(107, 22);
        label6.Name = "label6";
        label6.Size = new Size(125, 21);
        label6.TabIndex = 6;
        label6.Text = AppResources.CurrentCostPrice;
        // 
        // TxtProductCode
        // 
        TxtProductCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        TxtProductCode.BackColor = SystemColors.Control;
        TxtProductCode.BorderStyle = BorderStyle.None;
        TxtProductCode.Font = new Font(AppResources.DefaultFontName, 9.2F);
        TxtProductCode.ForeColor = Color.FromArgb(26, 46, 53);
        TxtProductCode.Location = new Point(591, 22);
        TxtProductCode.Name = "TxtProductCode";
        TxtProductCode.ReadOnly = true;
        TxtProductCode.Size = new Size(96, 22);
        TxtProductCode.TabIndex = 3;
        // 
        // label3
        // 
        label3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        label3.AutoSize = true;
        label3.BackColor = Color.Transparent;
        label3.Font = new Font(AppResources.DefaultFontName, 9.2F);
        label3.ForeColor = Color.FromArgb(26, 46, 53);
        label3.Location = new Point(690, 22);
        label3.Name = "label3";
        label3.Size = new Size(47, 21);
        label3.TabIndex = 2;
        label3.Text = AppResources.Code;
        // 
        // TxtProductName
        // 
        TxtProductName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        TxtProductName.BackColor = SystemColors.Control;
        TxtProductName.BorderStyle = BorderStyle.None;
        TxtProductName.Font = new Font(AppResources.DefaultFontName, 9.2F);
        TxtProductName.ForeColor = Color.FromArgb(26, 46, 53);
        TxtProductName.Location = new Point(537, 49);
        TxtProductName.Name = "TxtProductName";
        TxtProductName.ReadOnly = true;
        TxtProductName.Size = new Size(150, 22);
        TxtProductName.TabIndex = 1;
        // 
        // label1
        // 
        label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        label1.AutoSize = true;
        label1.BackColor = Color.Transparent;
        label1.Font = new Font(AppResources.DefaultFontName, 9.2F);
        label1.ForeColor = Color.FromArgb(26, 46, 53);
        label1.Location = new Point(690, 49);
        label1.Name = "label1";
        label1.Size = new Size(49, 21);
        label1.TabIndex = 0;
        label1.Text = AppResources.ProductName;
        // 
        // panelRight
        // 
        panelRight.BackColor = Color.FromArgb(232, 240, 242);
        panelRight.Controls.Add(BtnCalcAll);
        panelRight.Controls.Add(LblSelectedRows);
        panelRight.Dock = DockStyle.Fill;
        panelRight.Font = new Font(AppResources.DefaultFontName, 9.2F);
        panelRight.ForeColor = Color.FromArgb(26, 46, 53);
        panelRight.Location = new Point(3, 454);
        panelRight.Name = "panelRight";
        panelRight.Size = new Size(174, 104);
        panelRight.TabIndex = 3;
        // 
        // BtnCalcAll
        // 
        BtnCalcAll.BackColor = Color.FromArgb(127, 179, 201);
        BtnCalcAll.FlatAppearance.BorderSize = 0;
        BtnCalcAll.FlatStyle = FlatStyle.Flat;
        BtnCalcAll.Font = new Font(AppResources.DefaultFontName, 9.2F);
        BtnCalcAll.ForeColor = Color.FromArgb(26, 46, 53);
        BtnCalcAll.Location = new Point(3, 38);
        BtnCalcAll.Name = "BtnCalcAll";
        BtnCalcAll.Size = new Size(168, 60);
        BtnCalcAll.TabIndex = 6;
        BtnCalcAll.Text = AppResources.CalculateAll;
        BtnCalcAll.UseVisualStyleBackColor = false;
        // 
        // LblSelectedRows
        // 
        LblSelectedRows.BackColor = Color.Transparent;
        LblSelectedRows.Font = new Font(AppResources.DefaultFontName, 9.2F);
        LblSelectedRows.ForeColor = Color.FromArgb(26, 46, 53);
        LblSelectedRows.Location = new Point(4, 4);
        LblSelectedRows.Name = "LblSelectedRows";
        LblSelectedRows.Size = new Size(166, 21);
        LblSelectedRows.TabIndex = 12;
        LblSelectedRows.Text = AppResources.SelectedProducts;
        // 
        // FrmCostPriceManagement
        // 
        AutoScaleDimensions = new SizeF(7F, 19F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(934, 561);
        Controls.Add(mainLayout);
        MinimumFormSize = new Size(900, 600);
        MinimumSize = new Size(900, 600);
        Name = "FrmCostPriceManagement";
        Text = AppResources.RptCostPriceManage;
        mainLayout.ResumeLayout(false);
        panelTop.ResumeLayout(false);
        panelLeft.ResumeLayout(false);
        panelFill.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)dataGridView).EndInit();
        panelBottom.ResumeLayout(false);
        bottomPanel.ResumeLayout(false);
        grpProductDetails.ResumeLayout(false);
        grpProductDetails.PerformLayout();
        panelRight.ResumeLayout(false);
        ResumeLayout(false);
    }

    #endregion
}
