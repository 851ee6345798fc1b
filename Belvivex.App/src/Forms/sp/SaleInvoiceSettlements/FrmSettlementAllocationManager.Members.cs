/*
 * Runs a two-grid screen: the top grid lists sale invoices that are not fully settled, and the
 * bottom grid lists the cheques of the customer of the selected invoice. When the form loads,
 * LoadInvoicesAsync fills the invoice grid and then the sources. Every change of invoice selection
 * reloads the sources for that invoice's customer. AllocateAsync re-reads both records, asks for
 * an amount through FrmSettlementAllocationAmount, saves it, and reloads everything. Each
 * operation opens and disposes its own short-lived context. invoiceRows and sourceRows are
 * replaced as whole lists on every load and bound directly to the grids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements
{
    /// <summary>
    /// Settlement allocation: the unsettled sale invoices of a customer and the received cheques of
    /// that customer not yet used up by settlements; "allocate" settles the selected invoice from the
    /// selected cheque through FrmSettlementAllocationAmount and AddSettlementAsync
    /// (FrmSettlementAllocationManager.AddSettlement.cs). The rows are the view models of
    /// FrmSettlementAllocationManager.ViewModels.cs.
    /// </summary>
    public partial class FrmSettlementAllocationManager : BaseForm
    {
        /// <summary>
        /// Used to create a fresh context for every load and every allocation, never a long-lived
        /// one.
        /// </summary>
        private readonly IDbContextFactory<DBContext> dbContextFactory;
        /// <summary>Zero means no customer account was given.</summary>
        private readonly long personFloatAccountId;
        /// <summary>Zero means no single invoice was requested.</summary>
        private readonly long specificInvoiceId;

        /// <summary>
        /// null! because InitializeComponent, called from the constructor, assigns all of these
        /// before any use.
        /// </summary>
        private DataGridView dgvInvoices = null!;
        private DataGridView dgvSources = null!;
        private Button btnAllocate = null!;
        private Button btnRefresh = null!;
        private Button btnClose = null!;
        /// <summary>
        /// Replaced on each load, never edited in place; the invoice grid is bound to the current
        /// instance.
        /// </summary>
        private List<UnsettledInvoiceViewModel> invoiceRows = new();
        /// <summary>
        /// Holds only the sources left after the IsAvailable filter in LoadSourcesAsync.
        /// </summary>
        private List<UnusedSourceViewModel> sourceRows = new();

        public FrmSettlementAllocationManager(
            IDbContextFactory<DBContext> dbContextFactory,
            long personFloatAccountId = 0,
            long specificInvoiceId = 0)
        {
            // The filter ids are stored before InitializeComponent and before Load, so every query
            // sees them.
            this.dbContextFactory = dbContextFactory;
            this.personFloatAccountId = personFloatAccountId;
            this.specificInvoiceId = specificInvoiceId;
            InitializeComponent();
            // Data is read when the form loads, not in the constructor.
            Load += async (_, _) => await LoadInvoicesAsync();
        }

        /// <summary>
        /// The split container is added before the button panel, so the panel docks to the bottom
        /// first and the split fills the space left. Binding fires DataBindingComplete, which hides
        /// every generated column except the listed display properties. A change of invoice
        /// selection reloads the sources. Refresh and allocate both end by reloading the invoices.
        /// </summary>
        private void InitializeComponent()
        {
            dgvInvoices = NewGrid();
            dgvSources = NewGrid();
            btnAllocate = new Button { Text = "تخصیص", AutoSize = true };
            btnRefresh = new Button { Text = "بازخوانی", AutoSize = true };
            btnClose = new Button { Text = "بستن", AutoSize = true };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { btnAllocate, btnRefresh, btnClose });
            var split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            split.Panel1.Controls.Add(dgvInvoices);
            split.Panel2.Controls.Add(dgvSources);
            Controls.Add(split);
            Controls.Add(buttons);
            Text = "تخصیص تسویه فاکتورها";
            RightToLeft = RightToLeft.Yes;
            ClientSize = new System.Drawing.Size(900, 600);
            StartPosition = FormStartPosition.CenterParent;

            dgvInvoices.SelectionChanged += async (_, _) => await LoadSourcesAsync();
            // The rows generate their columns; only the display ones are shown.
            dgvInvoices.DataBindingComplete += (_, _) => ShowColumns(dgvInvoices, nameof(UnsettledInvoiceViewModel.DocNo), nameof(UnsettledInvoiceViewModel.PersianDocDate), nameof(UnsettledInvoiceViewModel.CustomerName),
                nameof(UnsettledInvoiceViewModel.TotalAmountDisplay), nameof(UnsettledInvoiceViewModel.SettledAmountDisplay), nameof(UnsettledInvoiceViewModel.RemainingAmountDisplay), nameof(UnsettledInvoiceViewModel.StatusDisplay));
            dgvSources.DataBindingComplete += (_, _) => ShowColumns(dgvSources, nameof(UnusedSourceViewModel.DocNo), nameof(UnusedSourceViewModel.PersianDueDate), nameof(UnusedSourceViewModel.Description),
                nameof(UnusedSourceViewModel.TotalAmountDisplay), nameof(UnusedSourceViewModel.UsedAmountDisplay), nameof(UnusedSourceViewModel.RemainingAmountDisplay));
            btnAllocate.Click += async (_, _) => await AllocateAsync();
            btnRefresh.Click += async (_, _) => await LoadInvoicesAsync();
            btnClose.Click += (_, _) => Close();
        }

        /// <summary>
        /// Read-only with single, full-row selection, so CurrentRow is the one row that
        /// AllocateAsync acts on.
        /// </summary>
        private static DataGridView NewGrid() => new()
        {
            Dock = DockStyle.Fill,
            ReadOnly = true,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            MultiSelect = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };

        /// <summary>Sale invoices not fully settled, of the given customer and/or the given invoice.</summary>
        private async Task LoadInvoicesAsync()
        {
            // Read-only query; nothing is tracked or written here.
            await using var db = await dbContextFactory.CreateDbContextAsync();
            var query = db.Invoices.AsNoTracking().Where(x =>
                x.InvoiceTypeId == (long)AppEnums.InvoiceType.Sale &&
                x.SettlementStatusId != (long)AppEnums.InvoiceSettlementStatus.FullySettled);
            // A value of 0 adds no filter. If both ids are given, an invoice must match both. If
            // neither is given, every not-fully-settled sale invoice is listed.
            if (personFloatAccountId > 0)
                query = query.Where(x => x.PersonFloatAccountId == personFloatAccountId);
            if (specificInvoiceId > 0)
                query = query.Where(x => x.Id == specificInvoiceId);
            // RemainingAmount is not part of the projection; it is filled in memory below, for
            // example 500 total minus 200 settled gives 300.
            invoiceRows = await query.OrderBy(x => x.DocDate)
                .Select(x => new UnsettledInvoiceViewModel
                {
                    InvoiceId = x.Id,
                    PersonFloatAccountId = x.PersonFloatAccountId,
                    DocNo = x.DocNo,
                    DocDate = x.DocDate,
                    CustomerName = x.PersonFloatAccount.Name,
                    TotalAmount = x.PayableAmount,
                    SettledAmount = x.SettlementAmount ?? 0,
                    SettlementStatusId = x.SettlementStatusId,
                    DueDate = x.SettlementDueDate
                }).ToListAsync();
            foreach (var row in invoiceRows)
                row.RemainingAmount = row.TotalAmount - row.SettledAmount;
            // Rebinding can change the current row, so the sources are reloaded for whichever
            // invoice is now current.
            dgvInvoices.DataSource = invoiceRows;
            await LoadSourcesAsync();
        }

        /// <summary>Received cheques of the selected invoice's customer with an amount not yet used by settlements; a returned cheque (manual or bank) pays nothing and is left out.</summary>
        private async Task LoadSourcesAsync()
        {
            // With no current invoice, an empty list is bound so cheques of a previous customer do
            // not stay on screen.
            if (dgvInvoices.CurrentRow?.DataBoundItem is not UnsettledInvoiceViewModel invoice)
            {
                sourceRows = new();
                dgvSources.DataSource = sourceRows;
                return;
            }
            await using var db = await dbContextFactory.CreateDbContextAsync();
            // The same type id tags each row and filters the settlements below, so UsedAmount
            // counts only cheque settlements with this cheque's id.
            var checkType = (long)AppEnums.InvoiceSettlementType.CheckReceipt;
            // UsedAmount is a correlated subquery per cheque. The cast to decimal? makes Sum
            // return null when there are no settlements, which then becomes 0.
            var rows = await db.CheckRecs.AsNoTracking()
                .Where(c => c.FloatAccountId == invoice.PersonFloatAccountId && c.ShowInSettlement
                    && c.CheckRecStatusTypeId != (long)AppEnums.CheckRecStatusEnum.ManualReturned && c.CheckRecStatusTypeId != (long)AppEnums.CheckRecStatusEnum.BankReturned)
                .Select(c => new UnusedSourceViewModel
                {
                    SourceId = c.Id,
                    SourceTypeId = checkType,
                    DocNo = c.DocNo,
                    DueDate = c.DueDate,
                    Description = c.BankName + " | " + c.SerialNumber,
                    TotalAmount = c.Amount,
                    UsedAmount = db.InvoiceSettlements
                        .Where(s => s.SourceTypeId == checkType && s.SourceId == c.Id)
                        .Sum(s => (decimal?)s.SettlementAmount) ?? 0
                }).ToListAsync();
            // For example, a cheque of 1000 with 400 already settled has 600 remaining.
            foreach (var row in rows)
                row.RemainingAmount = row.TotalAmount - row.UsedAmount;
            // Only rows whose IsAvailable is true are kept and shown.
            sourceRows = rows.Where(r => r.IsAvailable).ToList();
            dgvSources.DataSource = sourceRows;
        }

        private async Task AllocateAsync()
        {
            // Both an invoice row and a source row must be current; otherwise the click does
            // nothing.
            if (dgvInvoices.CurrentRow?.DataBoundItem is not UnsettledInvoiceViewModel invoiceRow ||
                dgvSources.CurrentRow?.DataBoundItem is not UnusedSourceViewModel sourceRow)
                return;

            // Both records are re-read from the database and the context is disposed before the
            // dialog opens, so no context stays open while the user types.
            Invoices invoice;
            CheckRecs? check;
            await using (var db = await dbContextFactory.CreateDbContextAsync())
            {
                // FirstAsync throws if the invoice no longer exists. A missing cheque only gives
                // null.
                invoice = await db.Invoices.AsNoTracking().FirstAsync(x => x.Id == invoiceRow.InvoiceId);
                check = await db.CheckRecs.AsNoTracking().FirstOrDefaultAsync(x => x.Id == sourceRow.SourceId);
            }

            // When no cheque record is found, the grid row itself is passed as the source. The two
            // limits given are the invoice's remaining amount and the source's remaining amount.
            using var frm = new FrmSettlementAllocationAmount(invoice, (object?)check ?? sourceRow,
                $"{sourceRow.DocNo} - {sourceRow.Description}",
                invoiceRow.RemainingAmount, sourceRow.RemainingAmount);
            // Cancelling saves nothing and skips the reload.
            if (frm.ShowDialog(this) != DialogResult.OK)
                return;

            // Source type, id and amount come from the row and the dialog; the invoice is
            // identified by its id only.
            try
            {
                await AddSettlementAsync(invoiceRow.InvoiceId, sourceRow.SourceId, sourceRow.SourceTypeId,
                    frm.SettlementAmount, frm.Description);
            }
            catch (Exception ex)
            {
                // The error is shown with the form's title as the caption.
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Runs after both a successful and a failed save, so the grids show what the database
            // now holds.
            await LoadInvoicesAsync();
        }

        /// <summary>Reason text of a settlement: the source kind and the invoice number.</summary>
        private static string GetDocReason(long sourceTypeId, string? invoiceDocNo) =>
            $"{AppEnumHelper.GetDescriptionOrName<AppEnums.InvoiceSettlementType>(sourceTypeId)} - فاکتور {invoiceDocNo}";

        /// <summary>Nothing settled: Pending; settled up to the payable amount: FullySettled; otherwise PartiallySettled.</summary>
        private static long GetSettlementStatusId(decimal payableAmount, decimal settledAmount) =>
            settledAmount <= 0 ? (long)AppEnums.InvoiceSettlementStatus.Pending
            : settledAmount >= payableAmount ? (long)AppEnums.InvoiceSettlementStatus.FullySettled
            : (long)AppEnums.InvoiceSettlementStatus.PartiallySettled;

        /// <summary>Shows only the given columns of a grid.</summary>
        private static void ShowColumns(DataGridView grid, params string[] names)
        {
            // Columns are matched by DataPropertyName against the given names; every other column
            // is hidden, including any added later by binding.
            foreach (DataGridViewColumn column in grid.Columns)
                column.Visible = names.Contains(column.DataPropertyName);
        }
    }
}
