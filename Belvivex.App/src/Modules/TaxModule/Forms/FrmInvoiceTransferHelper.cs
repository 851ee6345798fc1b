/*
 * Lets the user tick sale invoices that the fetch service reports as ready and turn them into tax
 * invoices in one call. The constructor builds a grid with fixed columns bound by property name,
 * the footer buttons and the handlers. Load fills _ready from the service and binds it, and the
 * grid's check boxes write back into those same objects. TransferSelectedAsync sends the ticked
 * invoices as requests and reports either the count or the service's InvalidOperationException. It
 * then reloads, which replaces the list and clears every tick.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.TaxModule.Services;
using Belvivex.App.Utilities.Logger;

namespace Belvivex.App.Modules.TaxModule.Forms;

/// <summary>
/// Transfer of saved sale invoices into the tax invoice list: shows the sale invoices that have no
/// active tax invoice yet (IInvoiceFetchService.GetReadyInvoicesAsync) and turns the ticked ones
/// into tax invoices (FetchManyAsync). Opened from the list's "new invoice" button.
/// </summary>
public class FrmInvoiceTransferHelper : BaseForm
{
    private readonly IInvoiceFetchService _fetchService;
    private readonly DataGridView dgvReady;
    private readonly Button btnTransfer;
    private readonly Button btnSelectAll;
    private readonly Button btnClose;
    private readonly Label lblCount;
    /// <summary>
    /// Shared by the grid binding, SelectAll and TransferSelectedAsync. It starts empty, so both
    /// buttons act on nothing before the first load.
    /// </summary>
    private List<FetchedInvoiceDto> _ready = new();

    public FrmInvoiceTransferHelper(IInvoiceFetchService fetchService)
    {
        _fetchService = fetchService;
        Text = "دریافت فاکتورهای فروش برای سامانه مودیان";
        RightToLeft = RightToLeft.Yes;
        Size = new Size(900, 520);
        StartPosition = FormStartPosition.CenterParent;

        // With AutoGenerateColumns off, only the columns added below are shown, each bound through
        // its DataPropertyName.
        dgvReady = new DataGridView
        {
            Dock = DockStyle.Fill,
            AutoGenerateColumns = false,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            RightToLeft = RightToLeft.Yes
        };
        // The only column not marked read-only, so ticking is the one edit the grid allows; it
        // writes IsSelected on the bound object.
        dgvReady.Columns.Add(new DataGridViewCheckBoxColumn { Name = nameof(FetchedInvoiceDto.IsSelected), DataPropertyName = nameof(FetchedInvoiceDto.IsSelected), HeaderText = "انتخاب", Width = 50 });
        AddColumn(nameof(FetchedInvoiceDto.DocNo), "شماره فاکتور", 90);
        AddColumn(nameof(FetchedInvoiceDto.FDate), "تاریخ", 90);
        AddColumn(nameof(FetchedInvoiceDto.CustomerName), "مشتری", 200);
        // "#,0" shows group separators and no decimals, so 1250000.4 appears as 1,250,000.
        AddColumn(nameof(FetchedInvoiceDto.Amount), "مبلغ", 110, "#,0");
        AddColumn(nameof(FetchedInvoiceDto.TaxAmount), "مالیات", 100, "#,0");
        AddColumn(nameof(FetchedInvoiceDto.TotalAmount), "جمع کل", 110, "#,0");
        AddColumn(nameof(FetchedInvoiceDto.DetailCount), "ردیف‌ها", 60);
        AddColumn(nameof(FetchedInvoiceDto.Description), "شرح", 200);

        var footer = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
        btnTransfer = new Button { Text = "دریافت انتخاب‌شده‌ها", AutoSize = true };
        btnSelectAll = new Button { Text = "انتخاب همه", AutoSize = true };
        // When the form is shown modally, clicking this button or pressing Esc (through
        // CancelButton) sets DialogResult.Cancel and closes the form.
        btnClose = new Button { Text = "بستن", AutoSize = true, DialogResult = DialogResult.Cancel };
        lblCount = new Label { AutoSize = true, Padding = new Padding(8) };
        footer.Controls.AddRange(new Control[] { btnTransfer, btnSelectAll, btnClose, lblCount });
        Controls.Add(dgvReady);
        // The footer is added last, so WinForms docks it to the bottom first and the grid fills
        // what remains.
        Controls.Add(footer);
        CancelButton = btnClose;

        // Each handler passes the async method to EventHandlerExtensionsRun and returns without
        // awaiting it.
        btnTransfer.Click += (s, e) => EventHandlerExtensionsRun(TransferSelectedAsync);
        btnSelectAll.Click += (s, e) => SelectAll();
        Load += (s, e) => EventHandlerExtensionsRun(LoadReadyAsync);
    }

    private void AddColumn(string property, string header, int width, string? format = null)
    {
        var column = new DataGridViewTextBoxColumn { Name = property, DataPropertyName = property, HeaderText = header, Width = width, ReadOnly = true };
        if (format != null)
            column.DefaultCellStyle.Format = format;
        dgvReady.Columns.Add(column);
    }

    private static void EventHandlerExtensionsRun(Func<Task> action) =>
        _ = Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(action, "FrmInvoiceTransferHelper");

    /// <summary>Sale invoices of the session's company, branch and year not yet taken over.</summary>
    public async Task LoadReadyAsync()
    {
        // Each load replaces the list with a new one, so any ticks made before are lost.
        _ready = await _fetchService.GetReadyInvoicesAsync();
        dgvReady.DataSource = new BindingSource { DataSource = _ready };
        // Shows how many invoices are ready, not how many are ticked.
        lblCount.Text = _ready.Count.ToString();
    }

    private void SelectAll()
    {
        // Sets the flags on the bound objects, not on the cells; Refresh then repaints the grid so
        // the ticks show.
        foreach (var invoice in _ready)
            invoice.IsSelected = true;
        dgvReady.Refresh();
    }

    /// <summary>Turns the ticked sale invoices into tax invoices, then shows what is still ready.</summary>
    public async Task TransferSelectedAsync()
    {
        // Commits a check box that is still in edit mode. Without this, the last click may not
        // have reached IsSelected yet.
        dgvReady.EndEdit();
        // With nothing ticked the request list is empty, and after a normal return the message
        // reads 0.
        var requests = _ready.Where(x => x.IsSelected)
            .Select(x => new FetchInvoiceRequestDto { SourceInvoiceId = x.Id, SourceUniqueId = x.UniqueId })
            .ToList();
        try
        {
            await _fetchService.FetchManyAsync(requests);
            CustomMessageBox.Show($"{requests.Count} فاکتور به فهرست مودیان منتقل شد.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (InvalidOperationException ex)
        {
            AppLogger.LogError(ex);
            CustomMessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        // Runs after a success or a caught InvalidOperationException, so transferred invoices drop
        // off the list and all ticks reset.
        await LoadReadyAsync();
    }
}
