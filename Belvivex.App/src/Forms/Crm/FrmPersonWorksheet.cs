/*
 * Shows one person's worksheet timeline in a grid and lets the user add, edit, export and open
 * related documents. The constructor stores the person's identity and contact details, builds the
 * header from them, then runs SetupInitialData under a hidden-loading wrapper. Rows come from
 * _allTimeline, which is filtered in memory by the category checkboxes and the trimmed live-search
 * text, then bound through a new sortable list, with a count of automatic items shown below the
 * grid. The checkbox handlers share the _suppressEvents flag so that changes made in code do not
 * set off the handlers again. Add and edit check permissions, open a modal dialog, and call
 * RefreshGridFullAsync only when the dialog returns OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Controls;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Theming;
using Belvivex.App.ViewModels.CRM;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using AppDtos = Belvivex.App.Dtos;
using CancellationTokenSource = System.Threading.CancellationTokenSource;
using Timer = System.Windows.Forms.Timer;


namespace Belvivex.App.Forms.Crm;

public partial class FrmPersonWorksheet : BaseForm
{
    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    private readonly long _personId;
    private readonly string _personName;
    private readonly long? _floatAccountId;
    private string? _fromDate;
    private string? _toDate;
    private readonly string? _personMobile;
    private readonly string? _personPhone;
    private readonly string? _contactInfo;
    /// <summary>
    /// Set to true while code changes checkboxes, so the CheckedChanged handlers return at once
    /// instead of cascading; every setter resets it in a finally block, so an exception cannot
    /// leave the handlers muted.
    /// </summary>
    private bool _suppressEvents;
    /// <summary>
    /// Trimmed search text read by the filter; it is updated only by the debounce tick or the
    /// refresh button, not on each keystroke.
    /// </summary>
    private string _liveSearch = string.Empty;
    private List<AccountChipItem> _accountChips = new();
    /// <summary>
    /// Created lazily on the first keystroke in the live-search box and reused after that.
    /// </summary>
    private Timer? _liveSearchTimer;
    private CancellationTokenSource? _loadCts;
    private CancellationTokenSource? _liveSearchCts;
    private CancellationTokenSource? _renderCts;
    /// <summary>
    /// Unfiltered timeline; filtering never changes this list and only builds a new list for the
    /// grid, so clearing a filter brings rows back without a reload.
    /// </summary>
    private List<WorksheetTimelineItemViewModel> _allTimeline = new();

    private System.ComponentModel.IContainer? components;
    private DataGridViewTotals DataGridView1;
    private BaseToolbar ObjBaseToolbar1;
    private Button BtnNavigateTo;
    private FlowLayoutPanel flpAccountFilters;
    private Label label1;
    private Label label2;
    private Label label3;
    private Label label4;
    private Label label5;
    private Label LblTotalUndone;
    private Button BtnViewRelatedDocument;
    private FlowLayoutPanel flpFilters;
    private CheckBox chkAll;
    private CheckBox chkCheque;
    private CheckBox chkTransaction;
    private CheckBox chkLoans;
    private CheckBox chkSales;
    private CheckBox chkTasks;
    private Button btnToggleFilters;
    private CheckBox chkFloat;
    private ContextMenuStrip contextMenuGrid;
    private ToolStripMenuItem mnuAdd;
    private ToolStripMenuItem mnuEdit;
    private ToolStripMenuItem mnuExportExcel;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripMenuItem mnuViewRelatedDocument;
    private ToolStripMenuItem mnuDelete;
    private ToolStripSeparator toolStripSeparator2;

    /// <summary>
    /// Fields are assigned before SetupUI because it reads _personMobile and _personPhone, and
    /// InitializeComponent must run first because SetupUI writes to toolbar controls. _contactInfo
    /// is readonly, so it takes SetupUI's return value here.
    /// </summary>
    public FrmPersonWorksheet(IDbContextFactory<DBContext> dbContextFactory, long personId, string personName, string? personMobile = null, string? personPhone = null, long? floatAccountId = null)
    {
        InitializeComponent();
        _dbContextFactory = dbContextFactory;
        _personId = personId;
        _personName = personName;
        _personMobile = personMobile;
        _personPhone = personPhone;
        _floatAccountId = floatAccountId;
        
        _contactInfo = SetupUI();
        
        this.RunWithHiddenLoading(SetupInitialData);
    }

    /// <summary>
    /// Each part is added only when its formatter returns non-blank text. With both numbers
    /// present, the result is "همراه: X | تماس: Y" and the header gets " — " plus that text; with
    /// neither, the result is an empty string and no dash is added. The returned string may be
    /// empty, and the add and edit dialogs receive null in that case.
    /// </summary>
    private string SetupUI()
    {
        var contactParts = new List<string>();
        if (!string.IsNullOrWhiteSpace(_personMobile))
        {
            var formattedMobile = MobileNumberFormatter.Format(_personMobile);
            if (!string.IsNullOrWhiteSpace(formattedMobile))
            {
                contactParts.Add("همراه: " + formattedMobile);
            }
        }
        if (!string.IsNullOrWhiteSpace(_personPhone))
        {
            var formattedPhone = PhoneNumberFormatter.Format(_personPhone);
            if (!string.IsNullOrWhiteSpace(formattedPhone))
            {
                contactParts.Add("تماس: " + formattedPhone);
            }
        }
        var contactInfo = string.Join(" | ", contactParts);
        var headerExtra = string.IsNullOrWhiteSpace(contactInfo) ? string.Empty : " — " + contactInfo;

        PreserveControlStyle.PreserveStyle(ObjBaseToolbar1.LblStatus, true);
        ObjBaseToolbar1.LblStatus.Font = AppDtos.Session.FontBig;
        ObjBaseToolbar1.LblStatus.BackColor = AppDtos.Session.CurrentTheme.SuccessBackColor;
        ObjBaseToolbar1.LblStatus.Margin = new Padding(10, -2, 0, 0);
        ObjBaseToolbar1.LblStatus.Text = "خلاصه وضعیت فرد: " + _personName + headerExtra;
        this.Text = "کاربرگ فرد: " + _personName + headerExtra;

        return contactInfo;
    }

    /// <summary>
    /// Leaves only the cheque box checked. Events are suppressed, so no handler runs and nothing is
    /// re-rendered; the caller must render if needed.
    /// </summary>
    private void SelectDefaultAccounts()
    {
        _suppressEvents = true;
        try
        {
            chkAll.Checked = false;
            chkCheque.Checked = true;
            chkTransaction.Checked = false;
            chkLoans.Checked = false;
            chkSales.Checked = false;
            chkTasks.Checked = false;
            chkFloat.Checked = false;
        }
        finally
        {
            _suppressEvents = false;
        }
    }

    /// <summary>
    /// Each call subscribes every handler again with +=, so repeated calls would run each toolbar
    /// action more than once. The last line starts a full load straight away.
    /// </summary>
    private void WireToolbarEvents()
    {
        ObjBaseToolbar1.FromDateClicked += (_, _) => BtnFromDate_Click();
        ObjBaseToolbar1.ToDateClicked += (_, _) => BtnToDate_Click();
        ObjBaseToolbar1.LiveSearchChanged += TxtLiveSearch_TextChanged;

        ObjBaseToolbar1.AddClicked += (_, _) =>
            BtnAdd_Click();
        ObjBaseToolbar1.BtnAdd.Margin = new Padding(15, 0, 0, 0);
        ObjBaseToolbar1.DeleteClicked += (_, _) => 
            BtnDelete_Click();

        ObjBaseToolbar1.ViewClicked += (_, _) => DataGridView1_DoubleClick(null, EventArgs.Empty);
        ObjBaseToolbar1.EditClicked += (_, _) =>
            BtnEdit_Click();
        ObjBaseToolbar1.ProfileViewClicked += (_, _) => BtnProfileView_Click(null, EventArgs.Empty);

        // Reads the textbox directly, so a refresh uses the current text even if the 300 ms
        // debounce tick has not fired yet.
        ObjBaseToolbar1.RefreshClicked += (_, _) =>
            EventHandlerExtensions.RunSafe(async () =>
            {
                _liveSearch = ObjBaseToolbar1.TxtLiveSearch.Text.Trim();
                await RefreshGridAsync();
            }, RLang2);
        ObjBaseToolbar1.ToPDFClicked += (_, _) => BtnToPdf_Click(null, EventArgs.Empty);
        ObjBaseToolbar1.ToExcelClicked += (_, _) =>
            ToExcel(null, EventArgs.Empty);
        ObjBaseToolbar1.ExitClicked += (_, _) => BtnExit_Click(null, EventArgs.Empty);
        EventHandlerExtensions.RunSafe(RefreshGridFullAsync, RLang2);
    }

    /// <summary>
    /// This only hides buttons. The add and edit handlers check the same permissions again before
    /// they act.
    /// </summary>
    private void SetToolsVisibilityByPermission()
    {
        ObjBaseToolbar1.BtnAdd.Visible = AppDtos.Session.PermissionService.Check("crm.worksheet.add");
        ObjBaseToolbar1.BtnEdit.Visible = AppDtos.Session.PermissionService.Check("crm.worksheet.edit");
        ObjBaseToolbar1.BtnDelete.Visible = AppDtos.Session.PermissionService.Check("crm.worksheet.delete");
        ObjBaseToolbar1.BtnToExcel.Visible = AppDtos.Session.PermissionService.Check("general.export.excel");
        ObjBaseToolbar1.BtnToChart.Visible = AppDtos.Session.PermissionService.Check("general.view.chart");
        ObjBaseToolbar1.BtnProfileView.Visible = AppDtos.Session.PermissionService.Check("crm.person.view");
    }

    /// <summary>
    /// Columns are cleared first, so calling this again does not duplicate them.
    /// AutoGenerateColumns is off, so only these columns appear, each bound through
    /// DataPropertyName to the view-model property of the same name.
    /// </summary>
    private void SetupGrid()
    {
        DataGridView1.Columns.Clear();
        DataGridView1.AutoGenerateColumns = false;
        DataGridView1.ReadOnly = true;
        DataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        DataGridView1.AllowUserToAddRows = false;

        var columns = new[]
        {
            ("Id", "ش.سند", 90, "Int"),
            ("AccountName", "نام حساب", 130, "Int"),
            ("TxnDate", "تاریخ", 100, "Int"),
            ("DisplayText", "شرح", 450, "Int"),
            ("SideName", "بدهکار/بستانکار", 100, "Int"),
            ("Amount", "مبلغ", 110, "Decimal"),
            ("CreatedByName", "ثبت کننده", 110, "Int")
        };

        foreach (var (name, header, width, type) in columns)
        {
            var col = new DataGridViewTextBoxColumn
            {
                Name = name,
                HeaderText = header,
                Width = width,
                DataPropertyName = name,
                SortMode = DataGridViewColumnSortMode.Automatic
            };
            // Only the "Decimal" tag changes anything. With N0, an amount of 1234567.8 shows as
            // 1,234,568 under a comma group separator.
            if (type == "Decimal")
            {
                col.DefaultCellStyle.Format = "N0";
                col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            }
            DataGridView1.Columns.Add(col);
        }

        DataGridView1.CellFormatting += DataGridView1_CellFormatting;
    }

    /// <summary>
    /// The permission is checked again here because the context menu can reach this method even
    /// when the toolbar button is hidden.
    /// </summary>
    private void BtnAdd_Click()
    {
        if (!AppDtos.Session.PermissionService.Check("crm.worksheet.add"))
        {
            DialogHelper.ShowErrorAuto("شما مجوز لازم برای افزودن محتوای کاربرگ را ندارید.");
            return;
        }

        // A blank contact string becomes null, and the float account id is passed on only in the
        // add path.
        using var frm = new FrmWorksheetQuickAdd(_dbContextFactory, _personId, _personName, 
            string.IsNullOrWhiteSpace(_contactInfo) ? null : _contactInfo,
            _floatAccountId);
        
        if (frm.ShowDialog(this) == DialogResult.OK)
        {
            EventHandlerExtensions.RunSafe(RefreshGridFullAsync, "افزودن");
        }
    }

    private void BtnEdit_Click()
    {
        if (!AppDtos.Session.PermissionService.Check("crm.worksheet.edit"))
        {
            DialogHelper.ShowErrorAuto("شما مجوز لازم برای ویرایش محتوای کاربرگ را ندارید.");
            return;
        }

        // Returns silently when no row is current or the row is not bound to a timeline view
        // model.
        if (DataGridView1.CurrentRow?.DataBoundItem is not WorksheetTimelineItemViewModel item) return;

        // Automatic items are rejected before any dialog opens, so the edit form only ever gets
        // ids of manual items.
        if (item.IsAutomatic)
        {
            CustomMessageBox.Show("آیتم‌های خودکار و سیستمی قابل ویرایش مستقیم در این بخش نیستند.", WarningMessage, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        // The five nulls fill the optional parameters between the contact text and the item id,
        // which tells the dialog to load that existing item.
        using var frm = new FrmWorksheetQuickAdd(_dbContextFactory, _personId, _personName,
            string.IsNullOrWhiteSpace(_contactInfo) ? null : _contactInfo,
            null, null, null, null, null,
            item.Id);

        if (frm.ShowDialog(this) == DialogResult.OK)
        {
            EventHandlerExtensions.RunSafe(RefreshGridFullAsync, "ویرایش");
        }
    } 

    /// <summary>
    /// The sale-invoice list permission is required even for rows with no invoice, so without it
    /// the user cannot see the text fallback either.
    /// </summary>
    private void BtnViewRelatedDocument_Click()
    {
        if (!AppDtos.Session.PermissionService.Check("saleinvoice.listview"))
        {
            DialogHelper.ShowErrorAuto("شما مجوز لازم برای مشاهده لیست فاکتور فروش را ندارید.");
            return;
        }

        if (DataGridView1.CurrentRow?.DataBoundItem is not WorksheetTimelineItemViewModel item) return;

        if (item.RelatedInvoiceId.HasValue)
        {
            var frmInvoice = FormFactory.CreateSaleInvoiceForm((int)item.RelatedInvoiceId.Value, false, true);
            // The factory result may be null, and then nothing is shown.
            frmInvoice?.Show();
        }
        else
        {
            // Rows with no related invoice fall back to a dialog showing their display text.
            CustomMessageBox.Show(item.DisplayText, InformationMessage, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    private void BtnFromDate_Click()
    {
        // The picker starts from the current text. Its callback writes the chosen date first and
        // then reloads, so the reload sees the new value.
        FrmPersianDatePicker.ShowDatePicker(ObjBaseToolbar1.TxtFromDate, async date =>
        {
            ObjBaseToolbar1.TxtFromDate.Text = date;
            await RefreshGridFullAsync();
        }, this, true, 10, ObjBaseToolbar1.TxtFromDate.Text);
    }

    private void BtnToDate_Click()
    {
        FrmPersianDatePicker.ShowDatePicker(ObjBaseToolbar1.TxtToDate, async date =>
        {
            ObjBaseToolbar1.TxtToDate.Text = date;
            await RefreshGridFullAsync();
        }, this, true, 10, ObjBaseToolbar1.TxtToDate.Text);
    }

    private void MnuAdd_Click(object? sender, EventArgs e) => BtnAdd_Click();

    private void MnuEdit_Click(object? sender, EventArgs e) => BtnEdit_Click();

    private void ToExcel(object? sender, EventArgs e) => 
        EventHandlerExtensions.RunSafe(ExportExcelAsync, "اکسپورت");

    private void MnuViewRelatedDocument_Click(object? sender, EventArgs e) => BtnViewRelatedDocument_Click();

    private void MnuDelete_Click(object? sender, EventArgs e) =>
        EventHandlerExtensions.RunSafe(DeleteSelectedAsync, "حذف");

    private void BtnAdd_Click(object? sender, EventArgs e) => BtnAdd_Click();

    private void DataGridView1_CellDoubleClick(object? sender, DataGridViewCellEventArgs e)
    {
        // A negative row index means the header was double-clicked, which is ignored.
        if (e.RowIndex < 0) return;
        BtnViewRelatedDocument_Click();
    }
    #region RefreshGrid

    private void ApplyInMemoryFiltersAndRender()
    {
        // The debounce tick and async callbacks can arrive after the form closes, so nothing is
        // touched once it is disposed.
        if (IsDisposed) return;

        var filtered = _allTimeline.AsEnumerable();

        // Checkbox states are copied into locals because the LINQ query is deferred and only runs
        // at ToList.
        var showCheque = chkCheque.Checked;
        var showTransaction = chkTransaction.Checked;
        var showLoans = chkLoans.Checked;
        var showSales = chkSales.Checked;
        var showTasks = chkTasks.Checked;
        var showFloat = chkFloat.Checked;

        filtered = filtered
            .Where(x => FilterItemByState(x, showCheque, showTransaction, showLoans, showSales, showTasks, showFloat));

        // Each pattern is wrapped in % wildcards, so a match anywhere in the account name, display
        // text or creator name keeps the row. A null field gives null, and "== true" turns that
        // into no match.
        if (!string.IsNullOrWhiteSpace(_liveSearch))
        {
            filtered = filtered.Where(x =>
                x.AccountName?.IsLike("%" + _liveSearch + "%") == true ||
                x.DisplayText?.IsLike("%" + _liveSearch + "%") == true ||
                x.CreatedByName?.IsLike("%" + _liveSearch + "%") == true);
        }

        var resultList = filtered.ToList();
        // A new binding list replaces the data source on each render, so the alternating row
        // colors are applied again afterwards.
        DataGridView1.DataSource = new SortableBindingList<WorksheetTimelineItemViewModel>(resultList);
        ThemeManager.SetupAlternatingRows(DataGridView1, CurrentTheme);
        // Totals count only the filtered rows, not the whole timeline.
        RenderTotals(resultList);
    }

    #endregion

    #region Live Search Debouncing

    /// <summary>
    /// Each keystroke restarts the 300 ms timer, so typing three characters 100 ms apart gives one
    /// render 300 ms after the last one. Removing the handler before adding it keeps exactly one
    /// Tick subscription.
    /// </summary>
    private void TxtLiveSearch_TextChanged(object? sender, EventArgs e)
    {
        _liveSearchTimer ??= new Timer { Interval = 300 };
        _liveSearchTimer.Stop();
        _liveSearchTimer.Tick -= LiveSearchTimer_Tick;
        _liveSearchTimer.Tick += LiveSearchTimer_Tick;
        _liveSearchTimer.Start();
    }

    private void LiveSearchTimer_Tick(object? sender, EventArgs e)
    {
        // The timer is stopped first so it fires once per typing pause instead of repeating every
        // 300 ms.
        _liveSearchTimer?.Stop();

        if (IsDisposed || Disposing)
            return;

        _liveSearch = ObjBaseToolbar1.TxtLiveSearch.Text.Trim();
        ApplyInMemoryFiltersAndRender();
    }

    #endregion

    #region Render Logic

    /// <summary>
    /// Maps a document type and its two amounts to a numeric rank. A type missing from the cache,
    /// or a code that does not parse to a defined enum member, gives 99. IsDefined also rejects
    /// numeric codes such as "999", which TryParse accepts.
    /// </summary>
    private static int GetDocPriority(long docTypeId, decimal driverAmt, decimal optionalAmt)
    {
        var info = AccDocTypeCache.GetById(docTypeId);
        if (info == null) return 99;

        if (!System.Enum.TryParse(info.Code, false, out AppEnums.SystemDocType type) || !System.Enum.IsDefined(typeof(AppEnums.SystemDocType), type))
            return 99;

        // For cheque-like types the rank follows which amount is non-zero: driver 500 with
        // optional 0 gives 21, optional 500 with driver 0 gives 20, and both zero or both non-zero
        // gives 99.
        if (type is AppEnums.SystemDocType.Cheque or AppEnums.SystemDocType.StandingCheque or AppEnums.SystemDocType.Guarantee or AppEnums.SystemDocType.TransactionError)
        {
            if (driverAmt > 0 && optionalAmt == 0) return 21;
            if (optionalAmt > 0 && driverAmt == 0) return 20;
            return 99;
        }

        // Most cases return directly. Only the payment and loan group and the default set res, and
        // these yield 21 and 99.
        int res;
        switch (type)
        {
            case AppEnums.SystemDocType.Check or AppEnums.SystemDocType.Warrant: return 10;
            case AppEnums.SystemDocType.Card or AppEnums.SystemDocType.Rtgs: return 11;
            case AppEnums.SystemDocType.InvoicePosSettle: return 30;
            case AppEnums.SystemDocType.Merchant or AppEnums.SystemDocType.CopTurn: return 31;
            case AppEnums.SystemDocType.PurchaseInvoice or AppEnums.SystemDocType.CheckBankOwner or AppEnums.SystemDocType.MerchantAmount: return 32;
            case AppEnums.SystemDocType.BuyMerchandise: return 30;
            case AppEnums.SystemDocType.SalesReturnInvoice: return 33;
            case AppEnums.SystemDocType.Effect or AppEnums.SystemDocType.Expense: return 21;
            case AppEnums.SystemDocType.CashOnDelivery: return 32;
            case AppEnums.SystemDocType.Commerce or AppEnums.SystemDocType.Debt: return 20;
            case AppEnums.SystemDocType.PaymentOfSeller or AppEnums.SystemDocType.LoansAndFacilities or AppEnums.SystemDocType.LoanPayments or
                AppEnums.SystemDocType.IndirectPayments:
                res = 21;
                break;
            default:
                res = 99; break;
        }

        return res;
    }

    /// <summary>
    /// The "All" box copies its state into the transaction, loans, sales and float boxes. Tasks is
    /// always cleared and cheque is left as it is. Suppression stops each assignment from calling
    /// ApplyInMemoryFilters_Changed, so the grid renders only once.
    /// </summary>
    private void ApplyInMemoryFilters_CheckedChanged(object? sender, EventArgs e)
    {
        if (_suppressEvents) return;
        try
        {
            _suppressEvents = true;
            chkTransaction.Checked = chkAll.Checked;
            chkLoans.Checked = chkAll.Checked;
            chkSales.Checked = chkAll.Checked;
            chkFloat.Checked = chkAll.Checked;
            chkTasks.Checked = false;
        }
        finally
        {
            _suppressEvents = false;
        }
        ApplyInMemoryFiltersAndRender();
    }

    private void ApplyInMemoryFilters_Changed(object? sender, EventArgs e)
    {
        if (_suppressEvents) return;
        try
        {
            _suppressEvents = true;
            // "All" ends up checked only when the five category boxes are checked and tasks is
            // not; for example, unchecking sales clears "All" and leaves the other boxes alone.
            // Suppression stops this assignment from running the master handler, which would
            // overwrite the other boxes.
            chkAll.Checked = chkCheque.Checked && chkTransaction.Checked && chkLoans.Checked && chkSales.Checked && chkFloat.Checked && !chkTasks.Checked;
        }
        finally
        {
            _suppressEvents = false;
        }
        ApplyInMemoryFiltersAndRender();
    }

    /// <summary>
    /// Counts automatic rows in the filtered list. With zero, the related-document button is hidden
    /// and the label uses the normal background; with three, the button shows and the label turns
    /// to the danger color and reads 3.
    /// </summary>
    private void RenderTotals(List<WorksheetTimelineItemViewModel> results)
    {
        var undoneCount = results.Count(x => x.IsAutomatic);
        if (undoneCount == 0)
        {
            BtnViewRelatedDocument.Visible = false;
            LblTotalUndone.BackColor = AppDtos.Session.CurrentTheme.BackgroundColor;
        }
        else
        {
            BtnViewRelatedDocument.Visible = true;
            LblTotalUndone.BackColor = AppDtos.Session.CurrentTheme.DangerBackColor;
        }

        LblTotalUndone.Text = $@"{undoneCount} بند کاربرگ بدون سند";
    }


    #endregion

    #region MainOperations

    private void BtnToPdf_Click(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(ExportPdfAsync, null);

    /// <summary>
    /// Visibility follows chkAll, while cheque and tasks stay visible. Showing checks all four
    /// category boxes and "All"; hiding unchecks them, so hidden boxes never stay checked. Tasks is
    /// cleared in both cases, and the grid re-renders once.
    /// </summary>
    private void BtnToggleFilters_Click(object? sender, EventArgs e)
    {
        bool show = !chkAll.Visible;
        chkAll.Visible = show;
        chkTransaction.Visible = show;
        chkLoans.Visible = show;
        chkSales.Visible = show;
        chkFloat.Visible = show;
        btnToggleFilters.Text = show ? "پنهان کردن فیلترها" : "نمایش فیلترها";

        try
        {
            _suppressEvents = true;
            chkAll.Checked = show;
            chkTransaction.Checked = show;
            chkLoans.Checked = show;
            chkSales.Checked = show;
            chkFloat.Checked = show;
            chkTasks.Checked = false;
        }
        finally
        {
            _suppressEvents = false;
        }
        ApplyInMemoryFiltersAndRender();
    }
    
    private void BtnNavigateTo_Click()
    {
        // Returns when the form is disposed or the person id is not positive.
        if (base.IsDisposed || _personId <= 0) return;

        // The form is passed as a factory lambda, so FrmPersonMessager is only created when
        // TabManager calls it, with NavigateBackToWorksheet as its callback.
        TabManager.OpenTab("پیام به " + _personName, () =>
            new FrmPersonMessager(_dbContextFactory, _personId, _personName, NavigateBackToWorksheet), true);
    }

    #endregion

}
