/*
 * Shows received checks in a grid, filtered by format, type, status, a from/to document date, one
 * or more Persian years and a period within those years. Each filter control writes its own field
 * and then calls LoadDataAsync, which reads all the fields when it runs. LoadDataAsync queries the
 * checks, loads their details to work out each check's effective date, and narrows by year and
 * period in memory. It then looks up float account names, applies the live search text and binds
 * anonymous rows to the grid. _viewLoadCts is shared by all loads so that a new load cancels the
 * one before it, and _liveSearchCts debounces typing. The grid rows then feed the view, profile,
 * PDF, Excel and chart actions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Reports.Prs;
using Belvivex.App.Properties;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Constants;
using Belvivex.Core.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using QuestPDF.Infrastructure;

namespace Belvivex.App.Forms.Reports.Chk;

/// <summary>
/// Handlers keep no state of their own: everything a load needs lives in the fields below, so a
/// field must be set before LoadDataAsync is awaited.
/// </summary>
public class FrmCheckReceiptReport : BaseForm
{
    /// <summary>
    /// A fresh DbContext is created for each load and for each run of the year dialog, and it is
    /// disposed when that work ends.
    /// </summary>
    private readonly IDbContextFactory<DBContext> _contextFactory;
    /// <summary>
    /// Takes the first four characters of the current Persian date, so "1403/05/12" gives 1403.
    /// This is the year used when no years have been chosen.
    /// </summary>
    private readonly int _currentPersianYear = int.Parse(DateTimeHelper.GetCurrentPersianDate().Substring(0, 4));
    /// <summary>
    /// Format, type and status hold the key of the selected combo item, and zero is the "all"
    /// entry, so LoadDataAsync adds a filter only for values above zero.
    /// </summary>
    private long _checkFormat;
    private long _checkType;
    private long _checkStatus;
    /// <summary>
    /// Holds 0 for "all", the year itself in year mode, and otherwise the week, month or season
    /// number.
    /// </summary>
    private int _period;
    /// <summary>
    /// Persian date strings taken from the toolbar after validation. Null or empty means that side
    /// of the range is open.
    /// </summary>
    private string? _fromDate;
    private string? _toDate;
    /// <summary>
    /// The source of the load that is currently running, or null when none is. Only the load that
    /// created it clears it.
    /// </summary>
    private CancellationTokenSource? _viewLoadCts;
    /// <summary>
    /// The source of the pending 300 ms wait before a live search load. Each keystroke replaces it.
    /// </summary>
    private CancellationTokenSource? _liveSearchCts;
    /// <summary>
    /// An empty list means the current Persian year only.
    /// </summary>
    private List<int> _selectedYears = [];
    /// <summary>
    /// Selects which items FilterYear builds and how LoadDataAsync reads _period. It holds one of
    /// the five lower-case keys from PeriodTypeComboBox.
    /// </summary>
    private string _selectedPeriodType = "month";

    private System.ComponentModel.IContainer? components;
    /// <summary>
    /// Columns are defined in SetupGrid, with a totals row that sums Amount.
    /// </summary>
    private DataGridViewTotals DataGrid;
    private BaseToolbar Toolbar;
    private TableLayoutPanel TopTable;
    private FlowLayoutPanel PanelLeft;
    private FlowLayoutPanel LeftPanel;
    private FlowLayoutPanel RightMiddlePanel;
    private FlowLayoutPanel RightPanel;
    private FlowLayoutPanel PeriodPanel;
    private FlowLayoutPanel MiddlePanel;
    private Label FormatLabel;
    private ComboBox FormatComboBox;
    private Label TypeLabel;
    private ComboBox CboType;
    private Label StatusLabel;
    private ComboBox StatusComboBox;
    private Label FilterYearLabel;
    private ComboBox FilterYearComboBox;
    private Label PeriodLabel;
    private ComboBox PeriodTypeCombo;
    private Button BtnSelectYear;

    public FrmCheckReceiptReport(IDbContextFactory<DBContext> dbContextFactory)
    {
        // Controls must exist before InitializeAsync binds the combos and subscribes to toolbar
        // events.
        InitializeComponent();
        _contextFactory = dbContextFactory;
        // The setup is handed to RunWithHiddenLoading with a label, and the constructor does not
        // await it.
        this.RunWithHiddenLoading(async () =>
        {
            await InitializeAsync();
        }, "Initializing Form");
        // The first load is requested from Load, after SetupGrid has defined the grid columns.
        Load += FrmSalePeriodicReport_Load;
    }

    /// <summary>
    /// Builds the grid columns first so the rows bound by LoadDataAsync find columns named after
    /// their properties.
    /// </summary>
    private void FrmSalePeriodicReport_Load(object? sender, EventArgs e)
    {
        try
        {
            SetupGrid();
            // RunSafe receives the load as a delegate under a label, so the handler returns
            // without awaiting the load.
            Utilities.Helpers.EventHandlerExtensions.RunSafe(async () =>
            {
                await LoadDataAsync();
            }, "Partial Closed Report Loading...");
        }
        catch (Exception ex)
        {
            // Catches what SetupGrid or the synchronous start of RunSafe throws. The message is
            // shown only while the form still exists.
            AppLogger.LogError(ex);
            if (!IsDisposed)
            {
                CustomMessageBox.Show("خطا در هنگام بارگذاری داده‌ها\r\n" + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    /// <summary>
    /// CheckPermission runs after AutoHideUnusedButtonsAsync, so the visibility it sets for the
    /// guarded buttons is written last.
    /// </summary>
    private async Task InitializeAsync()
    {
        // Order matters here. The toolbar events are wired and its unused buttons hidden first,
        // then the combos are bound, the period items are built for the starting "month" type, and
        // the permission checks run last.
        await InitializeEventsAsync();
        InitializeData();
        InitializeFilters();
        // The second argument is used only in year mode when no years are chosen.
        FilterYear(_selectedPeriodType, _currentPersianYear);
        // ---------Permission-----------       
        CheckPermission();
        // The year button is wired here and not in InitializeComponent.
        BtnSelectYear.Click += SelectYearsClicked;
    }

    private async Task InitializeEventsAsync()
    {
        // ===========Events==============
        Toolbar.FromDateClicked += FromDateClicked;
        Toolbar.ToDateClicked += ToDateClicked;
        Toolbar.ViewClicked += ViewDataClicked;
        Toolbar.RefreshClicked += RefreshAllFilters;
        Toolbar.ToPDFClicked += ToPdfClicked;
        Toolbar.ToExcelClicked += ToExcelClicked;
        Toolbar.ToChartClicked += ToChartClicked;
        Toolbar.LiveSearchChanged += LiveSearchChanged;
        Toolbar.CancelSearchClicked += CancelSearchClicked;
        Toolbar.ProfileViewClicked += ProfileViewClicked;
        Toolbar.ExitClicked += ToExitClicked;
        // Awaited so the hiding has finished before CheckPermission sets visibility on the same
        // buttons.
        await Toolbar.AutoHideUnusedButtonsAsync();
    }

    /// <summary>
    /// Without the form-level permission a message is shown and Close is called. The five toolbar
    /// buttons then each take their visibility from their own permission key.
    /// </summary>
    private void CheckPermission()
    {
        if (!PermissionService.Check("FmCheckReceiptReport"))
        {
            CustomMessageBox.Show("شما مجوز دسترسی به فرم گزارش فاکتور نقض سند را ندارید", "مجوز", autoCloseDelay: 2000);
            Close();
        }
        Toolbar.BtnView.Visible = PermissionService.Check("FmCheckReceiptReport_Preview");
        Toolbar.BtnToExcel.Visible = PermissionService.Check("FmCheckReceiptReport_ExportExcel");
        Toolbar.BtnToPDF.Visible = PermissionService.Check("FmCheckReceiptReport_ExportPdf");
        Toolbar.BtnProfileView.Visible = PermissionService.Check("FmCheckReceiptReport_ProfileReport");
        Toolbar.BtnToChart.Visible = PermissionService.Check("FmCheckReceiptReport_ToChart");
    }

    private void FromDateClicked(object? sender, EventArgs e)
    {
        // Opens the Persian date picker below the from-date box, starting at its current text. The
        // chosen text goes to FromDateSelected.
        FrmPersianDatePicker.ShowDatePicker(Toolbar.TxtFromDate, FromDateSelected, this, belowControl: true, 10, Toolbar.TxtFromDate.Text);
    }

    private void FromDateSelected(string newText)
    {
        // The picker callback is synchronous, so the async validation and reload are run through
        // RunSafe.
        Utilities.Helpers.EventHandlerExtensions.RunSafe(() => OnDateFromChanged(newText), "From Date Changed");
    }

    private async Task OnDateFromChanged(string newText)
    {
        // An invalid date leaves both the previous filter value and the text box unchanged.
        if (PersianDateValidator.IsValidPersianDate(newText, out string? error))
        {
            Toolbar.TxtFromDate.Text = newText;
            _fromDate = newText;
            await LoadDataAsync();
        }
        else
        {
            CustomMessageBox.Show(error!, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void ToDateClicked(object? sender, EventArgs e)
    {
        FrmPersianDatePicker.ShowDatePicker(Toolbar.TxtToDate, ToDateSelected, this, belowControl: true, 10, Toolbar.TxtToDate.Text);
    }

    private void ToDateSelected(string newText)
    {
        Utilities.Helpers.EventHandlerExtensions.RunSafe(() => OnDateToChanged(newText), "To Date Changed");
    }

    private async Task OnDateToChanged(string newText)
    {
        // Works like OnDateFromChanged: only a valid date updates the box and _toDate and triggers
        // a reload.
        if (PersianDateValidator.IsValidPersianDate(newText, out string? error))
        {
            Toolbar.TxtToDate.Text = newText;
            _toDate = newText;
            await LoadDataAsync();
        }
        else
        {
            CustomMessageBox.Show(error!, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    // ----------------Events--------------------
    private void ViewDataClicked(object? sender, EventArgs e)
    {
        // Toolbar events can arrive while the form is being torn down, so a disposed form ignores
        // them.
        if (IsDisposed) return;

        // Needs a real selected row, because the check id is read from it.
        if (DataGrid.CurrentRow == null || DataGrid.CurrentRow.IsNewRow)
        {
            CustomMessageBox.Show("لطفاً یک مشتری از جدول انتخاب کنید", "توجه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        // Reads the hidden Id column by name. The value is parsed from its text, so any numeric
        // cell value works.
        var idCell = DataGrid.CurrentRow.Cells["Id"].Value;
        if (idCell == null || !long.TryParse(idCell.ToString(), out long id))
        {
            CustomMessageBox.Show("خطا در دریافت اطلاعات مشتری", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        // Opens the check form for that id. When the factory returns null, nothing is shown.
        var checkRecForm = FormFactory.CreateCheckRecForm(id, false, true, 0L, false, 0L);
        checkRecForm?.Show();
    }

    private void ProfileViewClicked(object? sender, EventArgs e)
    {
        if (IsDisposed) return;

        if (DataGrid.CurrentRow == null || DataGrid.CurrentRow.IsNewRow)
        {
            CustomMessageBox.Show("لطفاً یک مشتری از جدول انتخاب کنید", "توجه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        // The profile uses the row's float account id, not the check id.
        var idCell = DataGrid.CurrentRow.Cells["FloatAccountId"].Value;
        if (idCell == null || !long.TryParse(idCell.ToString(), out long id))
        {
            CustomMessageBox.Show("خطا در دریافت اطلاعات مشتری", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        // The lambda builds the profile form with this form's context factory and the chosen
        // account id.
        TabManager.OpenTab("گزارش شخصی", () => new FrmPersonProfileReport(_contextFactory, id), true);
    }

    private void CancelSearchClicked(object? sender, EventArgs e)
    {
        if (IsDisposed) return;

        // Clears the search box, then reloads through the debounce path so another debounced call
        // within 300 ms replaces this one.
        Toolbar.TxtLiveSearch.Text = string.Empty;
        Utilities.Helpers.EventHandlerExtensions.RunSafe(LoadDataDebouncedAsync, "Partial Closed Report Loading");
    }

    private void ToExitClicked(object? sender, EventArgs e)
    {
        if (IsDisposed) return;

        Close();
    }

    /// <summary>
    /// Fills the format combo with key 0 for "all" followed by every CheckFormat value, each cast
    /// to long and named by AppEnumHelper.
    /// </summary>
    private void InitializeData()
    {
        var checkFormats = new List<KeyValuePair<long, string>>
        {
            new KeyValuePair<long, string>(0, "همه")
        };

        foreach (AppEnums.CheckFormat format in Enum.GetValues(typeof(AppEnums.CheckFormat)))
        {
            var formatName = AppEnumHelper.GetName(format);
            checkFormats.Add(
                new KeyValuePair<long, string>
                    ((long)format, formatName));
        }
        // Assigning DataSource and a selection can fire the SelectedIndexChanged handler wired in
        // the designer, which starts a load. Because LoadDataAsync cancels the previous load,
        // these startup loads don't pile up.
        FormatComboBox.DataSource = checkFormats;
        FormatComboBox.DisplayMember = "Value";
        FormatComboBox.ValueMember = "Key";
        // Starts on "all", so the format filter is off.
        FormatComboBox.SelectedIndex = 0;
    }

    private void InitializeFilters()
    {
        CheckTypeComboBox();
        CheckStatusComboBox();
        PeriodTypeComboBox();
    }

    /// <summary>
    /// Builds the type list the same way: "all" at key 0, then each CheckType value.
    /// </summary>
    private void CheckTypeComboBox()
    {
        var saleFactorTypes = new List<KeyValuePair<long, string>>
        {
            new KeyValuePair<long, string>(0, "همه")
        };

        foreach (AppEnums.CheckType type in Enum.GetValues(typeof(AppEnums.CheckType)))
        {
            var typeName = AppEnumHelper.GetName(type);
            saleFactorTypes.Add(
                new KeyValuePair<long, string>
                    ((long)type, typeName));
        }

        CboType.DataSource = saleFactorTypes;
        CboType.DisplayMember = "Value";
        CboType.ValueMember = "Key";
        // The type filter defaults to key 1 rather than "all". The field is set directly so it
        // holds that value even before the change handler runs. The value is long to match the
        // list's long keys.
        CboType.SelectedValue = 1L;
        _checkType = 1L;
    }

    /// <summary>
    /// Builds the status list the same way: "all" at key 0, then each CheckRecStatusEnum value.
    /// </summary>
    private void CheckStatusComboBox()
    {
        var saleFactorStatus = new List<KeyValuePair<long, string>>
        {
            new KeyValuePair<long, string>(0, "همه")
        };

        foreach (AppEnums.CheckRecStatusEnum status in Enum.GetValues(typeof(AppEnums.CheckRecStatusEnum)))
        {
            var saleFactorStatusName = AppEnumHelper.GetName(status);
            saleFactorStatus.Add(
                new KeyValuePair<long, string>
                    ((long)status, saleFactorStatusName));
        }

        StatusComboBox.DataSource = saleFactorStatus;
        StatusComboBox.DisplayMember = "Value";
        StatusComboBox.ValueMember = "Key";
        StatusComboBox.SelectedIndex = 0;
        // As with type, status ends on key 1 and the field is set directly.
        StatusComboBox.SelectedValue = 1L;
        _checkStatus = 1L;
    }

    /// <summary>
    /// Binds the five period types. Keys are lower-case and are compared against "year" in both the
    /// handlers and LoadDataAsync.
    /// </summary>
    private void PeriodTypeComboBox()
    {
        // Detached while rebinding so that filling the list neither rebuilds the period items nor
        // starts a load. That is why _selectedPeriodType is set by hand below.
        PeriodTypeCombo.SelectedIndexChanged -= PeriodTypeCombo_SelectedIndexChanged;
        var periodTypes = new List<PeriodTypeDto>
        {
            new PeriodTypeDto
            {
                Key = "day",
                Value = "روز"
            },
            new PeriodTypeDto
            {
                Key = "week",
                Value = "هفته"
            },
            new PeriodTypeDto
            {
                Key = "month",
                Value = "ماه"
            },
            new PeriodTypeDto
            {
                Key = "season",
                Value = "فصل"
            },
            new PeriodTypeDto
            {
                Key = "year",
                Value = "سال"
            }
        };
        PeriodTypeCombo.DataSource = periodTypes;
        PeriodTypeCombo.DisplayMember = "Value";
        PeriodTypeCombo.ValueMember = "Key";
        // Starts on month, the third item, to match the field's initial value.
        PeriodTypeCombo.SelectedValue = "month";
        _selectedPeriodType = "month";
        // Reattached so that later user changes rebuild the period items and reload.
        PeriodTypeCombo.SelectedIndexChanged += PeriodTypeCombo_SelectedIndexChanged;
    }

    /// <summary>
    /// Rebuilds the period items for a period type. Item 0 is always a header meaning "all", so
    /// index n is period number n; in month mode, index 3 is the third month. Day mode has only the
    /// header. Year mode lists the chosen years, or the current year when none are chosen.
    /// </summary>
    private void FilterYear(string periodType, int currentYear)
    {
        List<string> items = new List<string>();

        // Lower-cased so that key casing does not matter. An unrecognised type matches no case and
        // the list stays empty.
        switch (periodType.ToLower())
        {
            case "day":
                items.Add("روزها (1چند - 31چند)");
                break;
            case "week":
                items.Add("هفته (1تا53)");
                // Weeks 1 to 53 follow the header, so the item at index i is week i.
                for (int i = 1; i <= 53; i++)
                    items.Add($"هفته {i}");
                break;
            case "month":
                items.Add("ماهها (1تا12)");
                for (int i = 1; i <= 12; i++)
                    items.Add(DateTimeHelper.GetPersianMonthName(i));
                break;
            case "season":
                items.Add("فصل (1تا4)");
                // Seasons are added in the order DateTimeHelper.PersianSeasons gives them, and
                // their count comes from that list.
                foreach (var s in DateTimeHelper.PersianSeasons)
                    items.Add(s);
                break;
            case "year":
                items.Add("سال");

                if (_selectedYears != null && _selectedYears.Count > 0)
                {
                    // Years are listed in the stored order. After the dialog this is ascending,
                    // since CheckedItems follows the sorted list order.
                    items.AddRange(_selectedYears.Select(y => y.ToString()));
                }
                else
                {
                    // Only the current year is offered when none have been chosen, e.g. "1403".
                    items.Add(currentYear.ToString());
                }

                break;
            default:
                break;
        }

        // Detached during rebinding so the transient selection starts no load. _period is reset to
        // 0 to match the header that ends up selected.
        FilterYearComboBox.SelectedIndexChanged -= FilterYear_SelectedIndexChanged;
        // Binds plain strings, so SelectedItem is the display text that
        // FilterYear_SelectedIndexChanged parses in year mode.
        FilterYearComboBox.DataSource = items;
        FilterYearComboBox.SelectedIndex = 0;
        FilterYearComboBox.SelectedIndexChanged += FilterYear_SelectedIndexChanged;

        _period = FilterYearComboBox.SelectedIndex;
    }

    /// <summary>
    /// Reads the key from the selected KeyValuePair. Any other selection, such as none while
    /// rebinding, maps to 0 and so turns the filter off.
    /// </summary>
    private void FormatComboBox_SelectedIndexChanged(object? sender, EventArgs e)
    {
        Utilities.Helpers.EventHandlerExtensions.RunSafe(async () =>
        {
            if (FormatComboBox.SelectedItem is KeyValuePair<long, string> kvp)
                _checkFormat = kvp.Key;
            else
                _checkFormat = 0;

            await LoadDataAsync();
        }, "Partial Closed Report Loading...");
    }

    /// <summary>
    /// Same pattern as the format handler, for _checkType.
    /// </summary>
    private void CboType_SelectedIndexChanged(object? sender, EventArgs e)
    {
        Utilities.Helpers.EventHandlerExtensions.RunSafe(async () =>
        {
            if (CboType.SelectedItem is KeyValuePair<long, string> kvp)
                _checkType = kvp.Key;
            else
                _checkType = 0;

            await LoadDataAsync();
        }, "Partial Closed Report Loading...");
    }

    /// <summary>
    /// Same pattern as the format handler, for _checkStatus.
    /// </summary>
    private void StatusComboBox_SelectedIndexChanged(object? sender, EventArgs e)
    {
        Utilities.Helpers.EventHandlerExtensions.RunSafe(async () =>
        {
            if (StatusComboBox.SelectedItem is KeyValuePair<long, string> kvp)
                _checkStatus = kvp.Key;
            else
                _checkStatus = 0;

            await LoadDataAsync();
        }, "Partial Closed Report Loading...");
    }

    /// <summary>
    /// A null SelectedValue is ignored. Otherwise the period items are rebuilt for the new type,
    /// which resets _period to 0, before the reload.
    /// </summary>
    private void PeriodTypeCombo_SelectedIndexChanged(object? sender, EventArgs e)
    {
        Utilities.Helpers.EventHandlerExtensions.RunSafe(async () =>
        {
            if (PeriodTypeCombo.SelectedValue != null)
            {
                // Falls back to "month" if ToString yields null.
                _selectedPeriodType = PeriodTypeCombo.SelectedValue.ToString() ?? "month";
                FilterYear(_selectedPeriodType, _currentPersianYear);
                await LoadDataAsync();
            }
        }, "Partial Closed Report Loading...");
    }

    /// <summary>
    /// Reads the period from the current item. Rebuilding the list does not reach this handler,
    /// because FilterYear detaches it.
    /// </summary>
    private void FilterYear_SelectedIndexChanged(object? sender, EventArgs e)
    {
        Utilities.Helpers.EventHandlerExtensions.RunSafe(async () =>
        {
            // In year mode _period takes the numeric text of the item, so "1403" becomes 1403, not
            // its index.
            if (_selectedPeriodType.Equals("year", StringComparison.OrdinalIgnoreCase))
            {
                // In year mode, index 0 is the header and means every selected year. If the item
                // text is not a number, _period keeps its previous value.
                if (FilterYearComboBox.SelectedIndex == 0)
                    _period = 0; // همه سال‌ها
                else if (int.TryParse(FilterYearComboBox.SelectedItem!.ToString(), out int year))
                    _period = year; // انتخاب سال خاص
            }
            else
            {
                // In every other mode the index is the period number, e.g. index 12 in month mode
                // is the twelfth month.
                _period = FilterYearComboBox.SelectedIndex;
            }
            await LoadDataAsync();
        }, "Partial Closed Report Loading...");
    }

    /// <summary>
    /// Builds a small modal window on the fly with a checked list of every Persian year found in
    /// the data. Years already selected are pre-checked, and the years checked at confirm are
    /// returned.
    /// </summary>
    private List<int> ShowYearSelectionDialog()
    {
        // The using disposes the window and its child controls once ShowDialog returns.
        using var selectionForm = new BaseForm
        {
            Text = "انتخاب سال",
            Width = 200,
            Height = 300,
            StartPosition = FormStartPosition.CenterScreen,
            RightToLeft = RightToLeft.Yes,
            RightToLeftLayout = true,
            MaximizeBox = false,
            MinimizeBox = false,
            Font = new Font(Session.CurrentFont.FontFamily, Session.CurrentFont.Size),
        };
        var checkedList = new CheckedListBox
        {
            Dock = DockStyle.Fill,
            CheckOnClick = true
        };
        var btnConfirm = new Button
        {
            Text = "تایید",
            Dock = DockStyle.Bottom,
            Font = new Font(Session.CurrentFont.FontFamily, Session.CurrentFont.Size),
            Height = 34
        };
        // The context is created synchronously, so these reads run on the UI thread before the
        // dialog appears.
        using (var context = _contextFactory.CreateDbContext())
        {
            // Years come from the dates of both checks and their details. The Persian conversion
            // runs in memory after AsEnumerable, so every non-MinValue date of both tables is
            // read.
            var invoiceYears = context.CheckRecs.AsNoTracking()
                                .Where(x => x.DocDate != DateTime.MinValue)
                                .Select(x => x.DocDate).AsEnumerable()
                                .Select(d => int.Parse(DateTimeHelper.ToPersianDate(d).Substring(0, 4)));

            var receiptYears = context.CheckRecDetails.AsNoTracking()
                                .Where(x => x.DocDate != DateTime.MinValue)
                                .Select(x => x.DocDate).AsEnumerable()
                                .Select(d => int.Parse(DateTimeHelper.ToPersianDate(d).Substring(0, 4)));
            // Merges both year sets and sorts them ascending, so {1402, 1403} and {1403, 1404}
            // give 1402, 1403, 1404.
            var uniqueYears = invoiceYears.Union(receiptYears)
                                .Distinct()
                                .OrderBy(x => x)
                                .ToList();

            // Years are stored as boxed ints, which is what lets the (int) cast and OfType<int>
            // below read them back.
            foreach (var year in uniqueYears)
                checkedList.Items.Add(year);

            if (_selectedYears.Count > 0)
            {
                for (int i = 0; i < checkedList.Items.Count; i++)
                {
                    // Pre-checks only years that still occur in the data. A stored year with no
                    // rows is not shown.
                    if (_selectedYears.Contains((int)checkedList.Items[i]))
                    {
                        checkedList.SetItemChecked(i, true);
                    }
                }
            }

            selectionForm.Controls.Add(checkedList);
            selectionForm.Controls.Add(btnConfirm);

            var selectedYears = new List<int>();

            // The checked years are read only on confirm; closing the window any other way leaves
            // the list empty.
            btnConfirm.Click += (s, e) =>
            {
                selectedYears = checkedList.CheckedItems.OfType<int>().ToList();
                // Setting DialogResult on a modal form closes it, which ends ShowDialog.
                selectionForm.DialogResult = DialogResult.OK;
            };

            // Blocks until the window closes, whether by confirm or by closing the window.
            selectionForm.ShowDialog();
            // Closing without confirming, or confirming with nothing checked, yields the current
            // year. So _selectedYears is never empty after this dialog.
            if (selectedYears.Count == 0)
            {
                selectedYears.Add(_currentPersianYear);
            }
            return selectedYears;
        }
    }

    private void SelectYearsClicked(object? sender, EventArgs e)
    {
        Utilities.Helpers.EventHandlerExtensions.RunSafe(SelectYearsAsync, "Selecting Years");
    }

    /// <summary>
    /// Stores the new years, rebuilds the period items and reloads. The rebuild resets _period to
    /// 0, so the period selection returns to "all".
    /// </summary>
    private async Task SelectYearsAsync()
    {
        _selectedYears = ShowYearSelectionDialog();
        FilterYear(_selectedPeriodType, _currentPersianYear);
        await LoadDataAsync();
    }

    private void RefreshAllFilters(object? sender, EventArgs e)
    {
        Utilities.Helpers.EventHandlerExtensions.RunSafe(RefreshAllFiltersAsync, "Refreshing filters");
    }

    /// <summary>
    /// Resets every filter to "all", including type and status, unlike the startup default of 1.
    /// Selected years are kept. Setting the combos fires their handlers and their loads; the final
    /// LoadDataAsync cancels those and runs with the reset fields.
    /// </summary>
    private async Task RefreshAllFiltersAsync()
    {
        // Cancels the running load before the fields change, so its results cannot overwrite the
        // reset.
        _viewLoadCts?.Cancel();

        _checkFormat = 0;
        _checkType = 0;
        _checkStatus = 0;
        _selectedPeriodType = "month";
        _period = 0;
        _fromDate = null;
        _toDate = null;

        if (!IsDisposed)
        {
            FormatComboBox.SelectedIndex = 0;
            CboType.SelectedIndex = 0;
            StatusComboBox.SelectedIndex = 0;
            // Changing the period type here runs its handler, which rebuilds the period items for
            // month.
            PeriodTypeCombo.SelectedValue = "month";
            FilterYearComboBox.SelectedIndex = 0;
            Toolbar.TxtFromDate.Text = string.Empty;
            Toolbar.TxtToDate.Text = string.Empty;
            Toolbar.TxtLiveSearch.Text = string.Empty;
        }

        await LoadDataAsync();
    }

    private void LiveSearchChanged(object? sender, EventArgs e)
    {
        Utilities.Helpers.EventHandlerExtensions.RunSafe(LoadDataDebouncedAsync, "Partial Closed Report Loading");
    }

    /// <summary>
    /// Each call cancels the pending 300 ms wait, so typing reloads only once the user pauses, and
    /// that cancellation is swallowed. After the wait, the load is governed by _viewLoadCts, not by
    /// this token.
    /// </summary>
    private async Task LoadDataDebouncedAsync()
    {
        // The old source is cancelled before it is disposed, so its pending Delay throws
        // OperationCanceledException and that call ends without loading.
        _liveSearchCts?.Cancel();
        _liveSearchCts?.Dispose();
        _liveSearchCts = new CancellationTokenSource();
        var token = _liveSearchCts.Token;

        try
        {
            // A new call within 300 ms cancels this wait, so a burst of keystrokes leads to a
            // single load.
            await Task.Delay(300, token);
            await LoadDataAsync();
        }
        catch (OperationCanceledException)
        {
        }
    }

    /// <summary>
    /// Defines the grid's fixed columns. It must run before rows are bound, because
    /// AutoGenerateColumns is turned off.
    /// </summary>
    private void SetupGrid()
    {
        // Id and FloatAccountId stay as hidden bound columns because the view and profile actions
        // read them by name from the current row.
        DataGrid.PermanentlyHiddenColumns.AddRange(["Id", "FloatAccountId"]);

        // The totals row adds up the Amount column.
        DataGrid.ShowTotals = true;
        DataGrid.ColumnsToSum.AddRange(["Amount"]);

        // Removes any existing columns, so running this again does not duplicate them.
        DataGrid.Columns.Clear();
        DataGrid.AutoGenerateColumns = false;
        DataGrid.AllowUserToAddRows = false;
        DataGrid.ReadOnly = true;
        DataGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

        // Each Name must match a property of the anonymous row built in LoadDataAsync.
        // AutoGenerateColumns is off, so a renamed property leaves its column blank. The order
        // here is the display order.
        var columns = new[]
        {
            (Name: "Row", Header: "ردیف", Width: 50, Type: "Normal"),
            (Name: "Period", Header: "دوره", Width: 100, Type: "Normal"),
            (Name: "DocDate", Header: "تاریخ سند", Width: 85, Type: "Normal"),
            (Name: "InsertServerDateTime", Header: "تاریخ ثبت چک", Width: 110, Type: "Normal"),
            (Name: "DocNo", Header: "شماره سند", Width: 80, Type: "Normal"),
            (Name: "Status", Header: "وضعیت چک", Width: 110, Type: "Normal"),
            (Name: "SerialNumber", Header: "شماره چک", Width: 70, Type: "Normal"),
            (Name: "SayyadiId", Header: "شماره صیادی", Width: 140, Type: "Normal"),
            (Name: "Amount", Header: "مبلغ", Width: 110, Type: "System.Decimal"),
            (Name: "FloatAccount", Header: "حساب شناور", Width: 90, Type: "Normal"),
            (Name: "BankName", Header: "نام بانک", Width: 110, Type: "Normal"),
            (Name: "DueDate", Header: "تاریخ سر رسید", Width: 100, Type: "Normal"),
            (Name: "BankAccountNumber", Header: "شماره حساب بانکی", Width: 100, Type: "Normal"),
            (Name: "BranchInfo", Header: "مشخصات شعبه", Width: 125, Type: "Normal"),
            (Name: "Issuer", Header: "صادر کننده", Width: 120, Type: "Normal"),
            (Name: "CheckFormat", Header: "قالب چک", Width: 80, Type: "Normal"),
            (Name: "CheckType", Header: "نوع چک", Width: 80, Type: "Normal"),
            (Name: "Description", Header: "شرح", Width: 150, Type: "Normal"),
            (Name: "Id", Header: "علامت", Width: 50, Type: "System.Int32"),
            (Name: "FloatAccountId", Header: "کد حساب شناور", Width: 50, Type: "System.Int32")
        };

        // Every width listed is positive, so Visible is true for all columns. Hiding Id and
        // FloatAccountId is left to PermanentlyHiddenColumns.
        foreach (var col in columns)
        {
            var column = new DataGridViewTextBoxColumn
            {
                Name = col.Name,
                HeaderText = col.Header,
                Width = col.Width,
                DataPropertyName = col.Name,
                // ابتدا همه ستون‌ها را نمایش بده
                Visible = col.Width > 0
            };

            // "n0" groups digits and drops decimals, so 1234567.8 displays as 1,234,568 with the
            // culture's separator. The underlying value is unchanged and is still what gets
            // summed.
            if (col.Type == "System.Decimal" || col.Type == "System.Int32")
            {
                column.DefaultCellStyle.Format = "n0";
                column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            }

            DataGrid.Columns.Add(column);
        }
    }

    /// <summary>
    /// Loads in stages: filter the checks in the database, fetch their details, compute effective
    /// dates, filter by year and period in memory, look up account names, build the display rows,
    /// apply live search, then bind. Each stage checks the token.
    /// </summary>
    private async Task LoadDataAsync()
    {
        // Starting a load cancels the one in flight. With the token checks between stages, only
        // the latest filter state reaches the grid.
        _viewLoadCts?.Cancel();
        // The local reference lets finally tell whether this load is still the current one.
        var loadCts = new CancellationTokenSource();
        _viewLoadCts = loadCts;
        var token = loadCts.Token;

        // پاک کردن گرید و تنظیم وضعیت لودینگ موقت
        if (!IsDisposed)
        {
            // Disabling and emptying the grid means no action reads stale rows during the load.
            // ToChartClicked depends on this null DataSource.
            DataGrid.Enabled = false;
            DataGrid.DataSource = null;
        }

        FrmMain.ShowMarqueeProgress(true, "در حال ایجاد پرسشش...");

        // Yields so the cleared, disabled grid and the marquee can paint before the database work
        // starts.
        await Task.Yield();

        try
        {
            // The context is disposed when the method exits, including on cancellation.
            await using var context = await _contextFactory.CreateDbContextAsync(token);

            var query = context.CheckRecs.AsNoTracking();

            // DateTime.MinValue marks an unset document date, and such checks never appear.
            query = query.Where(dg => dg.DocDate != DateTime.MinValue);

            if (!string.IsNullOrEmpty(_fromDate))
            {
                query = query.Where(dg => dg.DocDate >=
                    DateTimeHelper.ToGregorianDate(_fromDate));
            }

            if (!string.IsNullOrEmpty(_toDate))
            {
                query = query.Where(dg => dg.DocDate <=
                    DateTimeHelper.ToGregorianDate(_toDate));
            }

            // Zero is the "all" entry placed ahead of the enum values, so no filter is added.
            if (_checkFormat > 0)
            {
                // The filter compares the stored CheckFormatId with the selected key.
                query = query.Where(x => x.CheckFormatId == _checkFormat);
            }

            if (_checkType > 0)
            {
                query = query.Where(x => x.CheckTypeId == _checkType);
            }

            if (_checkStatus > 0)
            {
                query = query.Where(x => x.CheckRecStatusTypeId == _checkStatus);
            }

            token.ThrowIfCancellationRequested();

            // Fetches only the columns later stages use. Everything after this runs in memory on
            // the list.
            var allCheckRecs = await query.Select(x => new
            {
                x.Id,
                x.DocDate,
                x.DueDate,
                x.DocNo,
                x.BankName,
                x.BranchInfo,
                x.BankAccountNumber,
                x.SerialNumber,
                x.SayyadiId,
                x.Issuer,
                x.Amount,
                x.CheckRecStatusTypeId,
                x.CheckFormatId,
                x.CheckTypeId,
                x.FloatAccountId,
                x.Description
            }).ToListAsync(token);

            token.ThrowIfCancellationRequested();

            // An empty list is still bound so no stale rows remain. The return still passes
            // through finally.
            if (allCheckRecs.Count == 0)
            {
                if (!IsDisposed)
                {
                    // Binding an empty list also leaves the totals row with nothing to sum.
                    DataGrid.DataSource = new SortableBindingList<object>(new List<object>());
                    DataGrid.ClearSelection();
                }
                // The finally block still runs, so the grid is enabled again and the progress bar
                // hidden.
                return;
            }

            FrmMain.SetProgressStatus("در حال حاکل‌سازی جزئیات چک‌ها");

            // Only ids of checks that passed the database filters are used, so the details query
            // fetches just their rows.
            List<long>? allCheckRecIds = allCheckRecs.Select(x => x.Id).ToList();

            // This only builds the query. It runs on the ToListAsync call below, under the same
            // token.
            var allCheckRecDetails = context.CheckRecDetails
                            .AsNoTracking()
                            .Where(x => allCheckRecIds.Contains(x.CheckRecId))
                            .Select(x => new { x.Id, x.CheckRecId, x.CheckRecStatusTypeId, x.DocDate, x.InsertServerDateTime });

            var allDetailsList = await allCheckRecDetails.ToListAsync(token);

            token.ThrowIfCancellationRequested();

            FrmMain.SetProgressStatus("در حال محاسبه تاریخ مؤثر در دوره‌ها");
            // For each check this picks the newest detail whose status equals the check's current
            // status. Details are ordered by InsertServerDateTime, with Id breaking ties, and that
            // detail's DocDate becomes the effective date. With no such detail the entry holds
            // DateTime.MinValue and HasMatchingDetail is false. The flag is kept separately
            // because a matching detail can itself carry a MinValue DocDate.
            var effectiveDateMap = allCheckRecs.ToDictionary(x => x.Id, x =>
            {
                // Scans the whole detail list once for each check, so the cost grows with checks
                // times details.
                var matchingDetail = allDetailsList
                    .Where(d => d.CheckRecId == x.Id && d.CheckRecStatusTypeId == x.CheckRecStatusTypeId)
                    .OrderByDescending(d => d.InsertServerDateTime)
                    .ThenByDescending(d => d.Id)
                    .FirstOrDefault();

                return new
                {
                    CheckRecId = x.Id,
                    EffectiveDate = matchingDetail?.DocDate ?? DateTime.MinValue,
                    HasMatchingDetail = matchingDetail != null
                };
            });

            // Falls back to the check's own DocDate when there is no matching detail or its date
            // is MinValue. The query already dropped MinValue DocDates, so this always returns a
            // real date.
            DateTime GetEffectiveDate(long checkRecId, DateTime docDate)
            {
                if (effectiveDateMap.TryGetValue(checkRecId, out var info) && info.EffectiveDate != DateTime.MinValue)
                    return info.EffectiveDate;

                return docDate;
            }

            // With no years chosen, only the current Persian year counts, so a year filter is
            // always applied. The from/to dates above narrow by the check's DocDate, while this
            // step narrows by the effective date, so a row must pass both.
            var selectedYears = _selectedYears.Count == 0 ? [_currentPersianYear] : _selectedYears;
            // Years are compared as text against the first four characters of the Persian date,
            // e.g. "1403".
            var selectedYearStrings = selectedYears.Select(y => y.ToString()).ToList();

            var checkRecs = allCheckRecs.Where(x => {
                var effectiveDate = GetEffectiveDate(x.Id, x.DocDate);

                if (effectiveDate == DateTime.MinValue)
                    return false;

                // A date converting to "1403/02/10" yields "1403", which must be one of the
                // selected years.
                var persianEffectiveDateString = DateTimeHelper.ToPersianDate(effectiveDate).Substring(0, 4);
                return selectedYearStrings.Contains(persianEffectiveDateString);
            }).ToList();

            // A _period of 0 means the "all" header item. In year mode _period holds the year
            // itself, e.g. 1403. Otherwise it is the combo index, which equals the week, month or
            // season number because index 0 is the header. Day mode offers only the header, so it
            // never narrows.
            if (_period > 0)
            {
                if (_selectedPeriodType.Equals("year", StringComparison.OrdinalIgnoreCase))
                {
                    // The chosen year is always one of the selected years, because FilterYear
                    // lists only those. So with 1402 and 1403 selected and 1403 chosen, only 1403
                    // rows stay.
                    checkRecs = checkRecs.Where(x =>
                    {
                        var effectiveDate = GetEffectiveDate(x.Id, x.DocDate);
                        var persianYear = DateTimeHelper.ToPersianDate(effectiveDate).Substring(0, 4);
                        return persianYear == _period.ToString();
                    }).ToList();
                }
                else
                {
                    // Builds one range per selected year. Month 7 with years 1402 and 1403 gives
                    // two ranges, and a row passes if it falls in either.
                    var periodRanges = new List<(string Start, string End)>();
                    foreach (var y in selectedYears)
                    {
                        // Asks DateTimeHelper for the Persian start and end strings of period
                        // number _period in year y for the current period type.
                        var (start, end) = DateTimeHelper.GetPeriodRange(y, _period, _selectedPeriodType);
                        periodRanges.Add((start, end));
                    }

                    // The comparison is on text with both ends inclusive. It orders correctly only
                    // while converted dates and range bounds share one fixed-width format, e.g.
                    // "1403/07/01" <= "1403/07/15" <= "1403/07/30".
                    checkRecs = checkRecs.Where(x =>
                    {
                        var effectiveDate = GetEffectiveDate(x.Id, x.DocDate);
                        var persianEffectiveDateString = DateTimeHelper.ToPersianDate(effectiveDate);
                        return periodRanges.Any(r => string.Compare(persianEffectiveDateString, r.Start) >= 0 &&
                                                     string.Compare(persianEffectiveDateString, r.End) <= 0);
                    }).ToList();
                }
            }

            token.ThrowIfCancellationRequested();
            FrmMain.SetProgressStatus("در حال واکشی شناور‌ها");

            // Account ids of 0 or less are not looked up and display "-".
            var floatAccountIds = checkRecs.Where(x => x.FloatAccountId > 0).Select(x => x.FloatAccountId).Distinct().ToList();
            var floatAccountsMap = new Dictionary<long, string>();

            if (floatAccountIds.Any())
            {
                var floatAccountList = await context.FloatAccounts.AsNoTracking()
                    .Where(x => floatAccountIds.Contains(x.Id))
                    .Select(x => new { x.Id, x.Name })
                    .ToListAsync(token);

                foreach (var item in floatAccountList)
                {
                    // Maps each id to its name. Ids missing from the table keep no entry and show
                    // "-".
                    floatAccountsMap[item.Id] = item.Name;
                }
            }

            token.ThrowIfCancellationRequested();
            FrmMain.SetProgressStatus("در حال تبدیل به دادگان نمایش");

            // Select is lazy but runs only once, in the ToList below, so Row counts up by one for
            // each check in checkRecs order.
            int rowCount = 1;
            // The search text is read when the load runs. string.Contains here is ordinal and
            // case-sensitive, and Amount and the date columns are not searched.
            var liveSearch = Toolbar.TxtLiveSearch.Text.Trim();
            var salesData = checkRecs
                .Select(c =>
                {
                    // The "registration date" column shows the matched detail's DocDate, not a
                    // server insert time. Rows without a matching detail show "-".
                    var hasMatchingDetail = effectiveDateMap.TryGetValue(c.Id, out var info) && info.HasMatchingDetail;
                    return new
                    {
                        Row = rowCount++,
                        Period = DateTimeHelper.GetPeriodValue(
                            DateTimeHelper.ToPersianDate(
                                GetEffectiveDate(c.Id, c.DocDate)),
                                _selectedPeriodType),
                        DocDate = DateTimeHelper.ToPersianDate(c.DocDate),
                        InsertServerDateTime = hasMatchingDetail ? DateTimeHelper.ToPersianDate(info!.EffectiveDate) : "-",
                        DocNo = c.DocNo,
                        c.BankName,
                        c.BranchInfo,
                        c.BankAccountNumber,
                        c.SerialNumber,
                        c.SayyadiId,
                        c.Issuer,
                        c.Amount,
                        DueDate = c.DueDate == DateTime.MinValue ? "-" : DateTimeHelper.ToPersianDate(c.DueDate),
                        CheckFormat = AppEnumHelper.GetDescription<AppEnums.CheckFormat>(c.CheckFormatId),
                        CheckType = AppEnumHelper.GetDescription<AppEnums.CheckType>(c.CheckTypeId),
                        Status = AppEnumHelper.GetName<AppEnums.CheckRecStatusEnum>(c.CheckRecStatusTypeId),
                        FloatAccount = c.FloatAccountId > 0 && floatAccountsMap.ContainsKey(c.FloatAccountId) ? floatAccountsMap[c.FloatAccountId] : "-",
                        c.Description,
                        c.Id,
                        c.FloatAccountId
                    };
                })
                .Where(x => string.IsNullOrWhiteSpace(liveSearch)
                    || (x.DocNo?.Contains(liveSearch) ?? false)
                    || (x.BankName?.Contains(liveSearch) ?? false)
                    || (x.BranchInfo?.Contains(liveSearch) ?? false)
                    || (x.BankAccountNumber?.Contains(liveSearch) ?? false)
                    || (x.SerialNumber?.Contains(liveSearch) ?? false)
                    || (x.SayyadiId?.Contains(liveSearch) ?? false)
                    || (x.Issuer?.Contains(liveSearch) ?? false)
                    || (x.Status?.Contains(liveSearch) ?? false)
                    || (x.CheckFormat?.Contains(liveSearch) ?? false)
                    || (x.CheckType?.Contains(liveSearch) ?? false)
                    || (x.FloatAccount?.Contains(liveSearch) ?? false)
                    || (x.Description?.Contains(liveSearch) ?? false))
                .ToList();

            token.ThrowIfCancellationRequested();
            FrmMain.SetProgressStatus("مشاهده دادگان‌های حاصل از نمایش");

            // The form may close while awaiting, so controls are touched only while it exists.
            if (!IsDisposed)
            {
                // The sortable binding list lets the grid sort the anonymous rows by their column
                // properties.
                DataGrid.DataSource = new SortableBindingList<object>(salesData);

                // Alternating row colours are applied after binding, using the current theme.
                ThemeManager.SetupAlternatingRows(DataGrid, CurrentTheme);
                DataGrid.ClearSelection();
            }
        }
        catch (OperationCanceledException)
        {
            // لغو درخواست لیست ناشی از تغییر فیلتر‌ها
        }
        catch (Exception ex)
        {
            // Other failures show their message only while the form exists, and are always logged.
            if (!IsDisposed)
            {
                CustomMessageBox.Show("خطا در هنگام بارگذاری داده‌ها\r\n" + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            AppLogger.LogError(ex);
        }
        finally
        {
            // Only the load that is still current clears the field, re-enables the grid and hides
            // the progress bar. A superseded load that finishes late must not undo the newer
            // load's state. Each load always disposes its own source.
            if (_viewLoadCts == loadCts)
            {
                _viewLoadCts = null;
                if (!IsDisposed)
                {
                    DataGrid.Enabled = true;
                }
                FrmMain.ShowMarqueeProgress(false);
            }
            // Each load's source is disposed whether the load finished, failed or was cancelled.
            loadCts.Dispose();
        }
    }

    private void ToPdfClicked(object? sender, EventArgs e)
    {
        try
        {
            // QuestPDF needs a license type set before it generates a document.
            QuestPDF.Settings.License = LicenseType.Professional;
            QuestPdfExportHelper.ExportToPdf(DataGrid, "گزارش خلاصه فاکتور فروش دلاری", true);
        }
        catch (Exception ex)
        {
            CustomMessageBox.Show("خطا در صدور PDF: " + ex.Message);
        }
    }

    private void ToExcelClicked(object? sender, EventArgs e)
    {
        try
        {
            // The grid has no new-row placeholder, so zero rows means nothing was loaded or
            // nothing matched.
            if (DataGrid.Rows.Count == 0)
            {
                CustomMessageBox.Show("داده‌ای برای صدور وجود ندارد", "توجه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Slashes are not allowed in file names, so "1403/05/12" becomes "1403-05-12-"
            // followed by the title.
            var shortDate = DateTimeHelper.GetCurrentPersianDate().Replace("/", "-").Trim() + "-گزارش خلاصه فاکتور فروش دلاری.xlsx";

            // Exports the grid's contents under the built file name and title.
            ExcelExportHelper.ExportToExcel(DataGrid, shortDate, "گزارش خلاصه فاکتور فروش دلاری");
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
            CustomMessageBox.Show("خطا در صدور اکسل\r\n" + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void ToChartClicked(object? sender, EventArgs e)
    {
        // DataSource is null while a load runs, so no chart can be opened mid-load.
        if (DataGrid.DataSource != null)
        {
            // The chart form receives the grid itself, not a copy of its rows.
            var chartForm = new ChartForm(DataGrid);
            chartForm.Show();
        }
        else
            MessageBox.Show("ابتدا داده‌ای برای نمودار بارگذاری کنید");
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        // Stops a pending debounce and an in-flight load. Errors from cancelling or disposing are
        // ignored so closing always proceeds.
        try
        {
            _viewLoadCts?.Cancel();
            _liveSearchCts?.Cancel();
            _liveSearchCts?.Dispose();
            _liveSearchCts = null;
        }
        catch
        {
            // ignore
        }
        // The base handler runs even when cancellation throws.
        base.OnFormClosing(e);
    }

    protected override void Dispose(bool disposing)
    {
        // The designer container is disposed only during an explicit dispose.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Designer
    /// <summary>
    /// Designer-generated layout. A six-column table holds the filter panels, and its last column
    /// takes whatever width remains. Four combos get their SelectedIndexChanged handlers here,
    /// which is why binding them in InitializeData and InitializeFilters can start loads.
    /// </summary>
    private void InitializeComponent()
    {
        DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
        DataGrid = new DataGridViewTotals();
        Toolbar = new BaseToolbar();
        TopTable = new TableLayoutPanel();
        PanelLeft = new FlowLayoutPanel();
        FormatLabel = new Label();
        FormatComboBox = new CustomComboBox();
        LeftPanel = new FlowLayoutPanel();
        TypeLabel = new Label();
        CboType = new CustomComboBox();
        RightMiddlePanel = new FlowLayoutPanel();
        StatusLabel = new Label();
        StatusComboBox = new CustomComboBox();
        RightPanel = new FlowLayoutPanel();
        PeriodPanel = new FlowLayoutPanel();
        FilterYearLabel = new Label();
        FilterYearComboBox = new CustomComboBox();
        MiddlePanel = new FlowLayoutPanel();
        PeriodLabel = new Label();
        PeriodTypeCombo = new CustomComboBox();
        BtnSelectYear = new Button();
        ((System.ComponentModel.ISupportInitialize)DataGrid).BeginInit();
        TopTable.SuspendLayout();
        PanelLeft.SuspendLayout();
        LeftPanel.SuspendLayout();
        RightMiddlePanel.SuspendLayout();
        RightPanel.SuspendLayout();
        PeriodPanel.SuspendLayout();
        MiddlePanel.SuspendLayout();
        SuspendLayout();
        // 
        // DataGrid
        // 
        DataGrid.AllowUserToAddRows = false;
        DataGrid.AllowUserToOrderColumns = true;
        DataGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        DataGrid.BackgroundColor = Color.FromArgb(127, 179, 201);
        DataGrid.BorderStyle = BorderStyle.None;
        dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle1.BackColor = Color.FromArgb(32, 81, 90);
        dataGridViewCellStyle1.Font = new Font("Tahoma", 10F, FontStyle.Bold);
        dataGridViewCellStyle1.ForeColor = Color.White;
        dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
        DataGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
        DataGrid.ColumnHeadersHeight = 32;
        DataGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
        dataGridViewCellStyle2.Font = new Font("Vazir", 9.2F);
        dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
        dataGridViewCellStyle2.SelectionBackColor = Color.SteelBlue;
        dataGridViewCellStyle2.SelectionForeColor = Color.White;
        dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
        DataGrid.DefaultCellStyle = dataGridViewCellStyle2;
        DataGrid.EnableHeadersVisualStyles = false;
        DataGrid.Font = new Font("Vazir", 9.2F);
        DataGrid.Location = new Point(0, 73);
        DataGrid.Name = "DataGrid";
        DataGrid.RightToLeft = RightToLeft.Yes;
        dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle3.BackColor = Color.FromArgb(32, 81, 90);
        dataGridViewCellStyle3.Font = new Font("Vazir", 9.2F);
        dataGridViewCellStyle3.ForeColor = Color.White;
        dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
        DataGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
        DataGrid.RowHeadersWidth = 20;
        DataGrid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
        DataGrid.Size = new Size(1184, 376);
        DataGrid.TabIndex = 13;
        DataGrid.TotalRowBackColor = Color.FromArgb(106, 168, 177);
        DataGrid.TotalRowFont = new Font("Vazir", 9.2F);
        DataGrid.TotalRowForeColor = Color.FromArgb(26, 46, 53);
        DataGrid.TotalRowHeight = 25;
        // 
        // Toolbar
        // 
        Toolbar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        Toolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        Toolbar.BackColor = Color.FromArgb(232, 240, 242);
        Toolbar.Font = new Font("Vazir", 9.2F);
        Toolbar.ForeColor = Color.FromArgb(26, 46, 53);
        Toolbar.Location = new Point(0, 2);
        Toolbar.Margin = new Padding(0);
        Toolbar.MinimumSize = new Size(500, 25);
        Toolbar.Name = "Toolbar";
        Toolbar.RightToLeft = RightToLeft.Yes;
        Toolbar.Size = new Size(1184, 27);
        Toolbar.TabIndex = 15;
        // 
        // TopTable
        // 
        TopTable.BackColor = Color.FromArgb(232, 240, 242);
        TopTable.ColumnCount = 6;
        TopTable.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 115F));
        TopTable.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 195F));
        TopTable.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 195F));
        TopTable.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 230F));
        TopTable.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 165F));
        TopTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        TopTable.Controls.Add(PanelLeft, 0, 0);
        TopTable.Controls.Add(LeftPanel, 1, 0);
        TopTable.Controls.Add(RightMiddlePanel, 2, 0);
        TopTable.Controls.Add(RightPanel, 5, 0);
        TopTable.Controls.Add(PeriodPanel, 4, 0);
        TopTable.Controls.Add(MiddlePanel, 3, 0);
        TopTable.Font = new Font("Vazir", 9.2F);
        TopTable.ForeColor = Color.FromArgb(26, 46, 53);
        TopTable.Location = new Point(0, 32);
        TopTable.Name = "TopTable";
        TopTable.RowCount = 1;
        TopTable.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        TopTable.Size = new Size(1184, 38);
        TopTable.TabIndex = 31;
        // 
        // PanelLeft
        // 
        PanelLeft.BackColor = Color.FromArgb(232, 240, 242);
        PanelLeft.Controls.Add(BtnSelectYear);
        PanelLeft.Dock = DockStyle.Fill;
        PanelLeft.Font = new Font("Vazir", 9.2F);
        PanelLeft.ForeColor = Color.FromArgb(26, 46, 53);
        PanelLeft.Location = new Point(1072, 3);
        PanelLeft.Name = "PanelLeft";
        PanelLeft.Padding = new Padding(3);
        PanelLeft.Size = new Size(109, 32);
        PanelLeft.TabIndex = 7;
        // 
        // FormatLabel
        // 
        FormatLabel.AutoSize = true;
        FormatLabel.BackColor = Color.Transparent;
        FormatLabel.Font = new Font("Vazir", 9.2F);
        FormatLabel.ForeColor = Color.FromArgb(26, 46, 53);
        FormatLabel.Location = new Point(119, 6);
        FormatLabel.Margin = new Padding(3);
        FormatLabel.Name = "FormatLabel";
        FormatLabel.Size = new Size(61, 21);
        FormatLabel.TabIndex = 27;
        FormatLabel.Text = "قالب چک";
        // 
        // FormatComboBox
        // 
        FormatComboBox.BackColor = Color.FromArgb(127, 179, 201);
        FormatComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        FormatComboBox.FlatStyle = FlatStyle.Flat;
        FormatComboBox.Font = new Font("Vazir", 9.2F);
        FormatComboBox.ForeColor = Color.FromArgb(26, 46, 53);
        FormatComboBox.FormattingEnabled = true;
        FormatComboBox.Location = new Point(7, 3);
        FormatComboBox.Margin = new Padding(0);
        FormatComboBox.Name = "FormatComboBox";
        FormatComboBox.Size = new Size(109, 27);
        FormatComboBox.TabIndex = 28;
        FormatComboBox.SelectedIndexChanged += FormatComboBox_SelectedIndexChanged;
        // 
        // LeftPanel
        // 
        LeftPanel.BackColor = Color.FromArgb(232, 240, 242);
        LeftPanel.Controls.Add(FormatLabel);
        LeftPanel.Controls.Add(FormatComboBox);
        LeftPanel.Dock = DockStyle.Fill;
        LeftPanel.Font = new Font("Vazir", 9.2F);
        LeftPanel.ForeColor = Color.FromArgb(26, 46, 53);
        LeftPanel.Location = new Point(877, 3);
        LeftPanel.Name = "LeftPanel";
        LeftPanel.Padding = new Padding(3);
        LeftPanel.Size = new Size(189, 32);
        LeftPanel.TabIndex = 3;
        // 
        // TypeLabel
        // 
        TypeLabel.AutoSize = true;
        TypeLabel.BackColor = Color.Transparent;
        TypeLabel.Font = new Font("Vazir", 9.2F);
        TypeLabel.ForeColor = Color.FromArgb(26, 46, 53);
        TypeLabel.Location = new Point(125, 6);
        TypeLabel.Margin = new Padding(3);
        TypeLabel.Name = "TypeLabel";
        TypeLabel.Size = new Size(55, 21);
        TypeLabel.TabIndex = 27;
        TypeLabel.Text = "نوع چک";
        // 
        // CboType
        // 
        CboType.BackColor = Color.FromArgb(127, 179, 201);
        CboType.DropDownStyle = ComboBoxStyle.DropDownList;
        CboType.FlatStyle = FlatStyle.Flat;
        CboType.Font = new Font("Vazir", 9.2F);
        CboType.ForeColor = Color.FromArgb(26, 46, 53);
        CboType.FormattingEnabled = true;
        CboType.Location = new Point(8, 3);
        CboType.Margin = new Padding(0);
        CboType.Name = "CboType";
        CboType.Size = new Size(114, 27);
        CboType.TabIndex = 28;
        CboType.SelectedIndexChanged += CboType_SelectedIndexChanged;
        // 
        // RightMiddlePanel
        // 
        RightMiddlePanel.BackColor = Color.FromArgb(232, 240, 242);
        RightMiddlePanel.Controls.Add(TypeLabel);
        RightMiddlePanel.Controls.Add(CboType);
        RightMiddlePanel.Dock = DockStyle.Fill;
        RightMiddlePanel.Font = new Font("Vazir", 9.2F);
        RightMiddlePanel.ForeColor = Color.FromArgb(26, 46, 53);
        RightMiddlePanel.Location = new Point(682, 3);
        RightMiddlePanel.Name = "RightMiddlePanel";
        RightMiddlePanel.Padding = new Padding(3);
        RightMiddlePanel.Size = new Size(189, 32);
        RightMiddlePanel.TabIndex = 6;
        // 
        // StatusLabel
        // 
        StatusLabel.AutoSize = true;
        StatusLabel.BackColor = Color.Transparent;
        StatusLabel.Font = new Font("Vazir", 9.2F);
        StatusLabel.ForeColor = Color.FromArgb(26, 46, 53);
        StatusLabel.Location = new Point(164, 6);
        StatusLabel.Margin = new Padding(3);
        StatusLabel.Name = "StatusLabel";
        StatusLabel.Size = new Size(51, 21);
        StatusLabel.TabIndex = 27;
        StatusLabel.Text = "وضعیت چک";
        // 
        // StatusComboBox
        // 
        StatusComboBox.BackColor = Color.FromArgb(127, 179, 201);
        StatusComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        StatusComboBox.FlatStyle = FlatStyle.Flat;
        StatusComboBox.Font = new Font("Vazir", 9.2F);
        StatusComboBox.ForeColor = Color.FromArgb(26, 46, 53);
        StatusComboBox.FormattingEnabled = true;
        StatusComboBox.Location = new Point(6, 3);
        StatusComboBox.Margin = new Padding(0);
        StatusComboBox.Name = "StatusComboBox";
        StatusComboBox.Size = new Size(155, 27);
        StatusComboBox.TabIndex = 28;
        StatusComboBox.SelectedIndexChanged += StatusComboBox_SelectedIndexChanged;
        // 
        // RightPanel
        // 
        RightPanel.BackColor = Color.FromArgb(232, 240, 242);
        RightPanel.Controls.Add(FilterYearLabel);
        RightPanel.Controls.Add(FilterYearComboBox);
        RightPanel.Dock = DockStyle.Fill;
        RightPanel.Font = new Font("Vazir", 9.2F);
        RightPanel.ForeColor = Color.FromArgb(26, 46, 53);
        RightPanel.Location = new Point(3, 3);
        RightPanel.Name = "RightPanel";
        RightPanel.Padding = new Padding(3, 1, 3, 1);
        RightPanel.Size = new Size(278, 32);
        RightPanel.TabIndex = 5;
        // 
        // PeriodPanel
        // 
        PeriodPanel.BackColor = Color.FromArgb(232, 240, 242);
        PeriodPanel.Controls.Add(PeriodLabel);
        PeriodPanel.Controls.Add(PeriodTypeCombo);
        PeriodPanel.Dock = DockStyle.Fill;
        PeriodPanel.Font = new Font("Vazir", 9.2F);
        PeriodPanel.ForeColor = Color.FromArgb(26, 46, 53);
        PeriodPanel.Location = new Point(287, 3);
        PeriodPanel.Name = "PeriodPanel";
        PeriodPanel.Padding = new Padding(3);
        PeriodPanel.Size = new Size(159, 32);
        PeriodPanel.TabIndex = 6;
        // 
        // FilterYearLabel
        // 
        FilterYearLabel.AutoSize = true;
        FilterYearLabel.BackColor = Color.Transparent;
        FilterYearLabel.Font = new Font("Vazir", 9.2F);
        FilterYearLabel.ForeColor = Color.FromArgb(26, 46, 53);
        FilterYearLabel.Location = new Point(197, 4);
        FilterYearLabel.Margin = new Padding(3);
        FilterYearLabel.Name = "FilterYearLabel";
        FilterYearLabel.Size = new Size(72, 21);
        FilterYearLabel.TabIndex = 27;
        FilterYearLabel.Text = "دوره‌:";
        // 
        // FilterYearComboBox
        // 
        FilterYearComboBox.BackColor = Color.FromArgb(127, 179, 201);
        FilterYearComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        FilterYearComboBox.FlatStyle = FlatStyle.Flat;
        FilterYearComboBox.Font = new Font("Vazir", 9.2F);
        FilterYearComboBox.ForeColor = Color.FromArgb(26, 46, 53);
        FilterYearComboBox.FormattingEnabled = true;
        FilterYearComboBox.Location = new Point(97, 1);
        FilterYearComboBox.Margin = new Padding(0);
        FilterYearComboBox.Name = "FilterYearComboBox";
        FilterYearComboBox.Size = new Size(97, 27);
        FilterYearComboBox.TabIndex = 28;
        FilterYearComboBox.SelectedIndexChanged += FilterYear_SelectedIndexChanged;
        // 
        // MiddlePanel
        // 
        MiddlePanel.BackColor = Color.FromArgb(232, 240, 242);
        MiddlePanel.Controls.Add(StatusLabel);
        MiddlePanel.Controls.Add(StatusComboBox);
        MiddlePanel.Dock = DockStyle.Fill;
        MiddlePanel.Font = new Font("Vazir", 9.2F);
        MiddlePanel.ForeColor = Color.FromArgb(26, 46, 53);
        MiddlePanel.Location = new Point(452, 3);
        MiddlePanel.Name = "MiddlePanel";
        MiddlePanel.Padding = new Padding(3);
        MiddlePanel.Size = new Size(224, 32);
        MiddlePanel.TabIndex = 0;
        // 
        // PeriodLabel
        // 
        PeriodLabel.AutoSize = true;
        PeriodLabel.BackColor = Color.Transparent;
        PeriodLabel.Font = new Font("Vazir", 9.2F);
        PeriodLabel.ForeColor = Color.FromArgb(26, 46, 53);
        PeriodLabel.Location = new Point(95, 6);
        PeriodLabel.Margin = new Padding(3);
        PeriodLabel.Name = "PeriodLabel";
        PeriodLabel.Size = new Size(55, 21);
        PeriodLabel.TabIndex = 29;
        PeriodLabel.Text = "نوع دوره:";
        // 
        // PeriodTypeCombo
        // 
        PeriodTypeCombo.BackColor = Color.FromArgb(127, 179, 201);
        PeriodTypeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        PeriodTypeCombo.FlatStyle = FlatStyle.Flat;
        PeriodTypeCombo.Font = new Font("Vazir", 9.2F);
        PeriodTypeCombo.ForeColor = Color.FromArgb(26, 46, 53);
        PeriodTypeCombo.FormattingEnabled = true;
        PeriodTypeCombo.Location = new Point(10, 3);
        PeriodTypeCombo.Margin = new Padding(0);
        PeriodTypeCombo.Name = "PeriodTypeCombo";
        PeriodTypeCombo.Size = new Size(82, 27);
        PeriodTypeCombo.TabIndex = 30;
        PeriodTypeCombo.SelectedIndexChanged += PeriodTypeCombo_SelectedIndexChanged;
        // 
        // BtnSelectYear
        // 
        BtnSelectYear.BackColor = Color.Transparent;
        BtnSelectYear.BackgroundImage = Properties.Resources.Wizard24x24;
        BtnSelectYear.BackgroundImageLayout = ImageLayout.None;
        BtnSelectYear.FlatAppearance.BorderSize = 0;
        BtnSelectYear.FlatStyle = FlatStyle.Flat;
        BtnSelectYear.Font = new Font("Vazir", 9.2F);
        BtnSelectYear.ForeColor = Color.FromArgb(26, 46, 53);
        BtnSelectYear.Location = new Point(5, 3);
        BtnSelectYear.Margin = new Padding(3, 0, 3, 0);
        BtnSelectYear.Name = "BtnSelectYear";
        BtnSelectYear.RightToLeft = RightToLeft.No;
        BtnSelectYear.Size = new Size(95, 27);
        BtnSelectYear.TabIndex = 29;
        BtnSelectYear.Text = "انتخاب سال";
        BtnSelectYear.TextAlign = ContentAlignment.MiddleRight;
        BtnSelectYear.UseVisualStyleBackColor = false;
        // 
        // FrmCheckReceiptReport
        // 
        AutoScaleDimensions = new SizeF(96F, 96F);
        AutoScaleMode = AutoScaleMode.Dpi;
        ClientSize = new Size(1184, 451);
        Controls.Add(TopTable);
        Controls.Add(Toolbar);
        Controls.Add(DataGrid);
        MinimumFormSize = new Size(816, 489);
        this.MinimumSize = new Size(816, 489);
        Name = "FrmCheckReceiptReport";
        Text = "گزارش خلاصه فاکتور فروش دلاری";
        ((System.ComponentModel.ISupportInitialize)DataGrid).EndInit();
        TopTable.ResumeLayout(false);
        PanelLeft.ResumeLayout(false);
        LeftPanel.ResumeLayout(false);
        LeftPanel.PerformLayout();
        RightMiddlePanel.ResumeLayout(false);
        RightMiddlePanel.PerformLayout();
        RightPanel.ResumeLayout(false);
        RightPanel.PerformLayout();
        PeriodPanel.ResumeLayout(false);
        PeriodPanel.PerformLayout();
        MiddlePanel.ResumeLayout(false);
        MiddlePanel.PerformLayout();
        ResumeLayout(false);
    }
    #endregion
}
