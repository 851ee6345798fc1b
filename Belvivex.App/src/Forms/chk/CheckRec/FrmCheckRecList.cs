/*
 * Lists received cheques and opens the forms that change them. The constructor seeds the date
 * filters with the session's fiscal-year bounds and fills the status combo with an "all" entry
 * followed by the enum items. Load, Refresh, the status combo and Enter in the search box all end
 * in LoadDataAsync, which reads through a short-lived context and binds the grid. Every action
 * resolves its target from the grid, either as all selected ids or as one id, and hands it to a
 * FormFactory form or a service call. OpenAndReloadAsync, or an explicit reload after the service
 * call, re-queries the list afterwards.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Services.chk;
using Belvivex.App.Services.ops;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Forms.chk.CheckRec
{
    /// <summary>
    /// List of received cheques of the session's company and fiscal year, filtered by a Persian
    /// date range, status and a search text. From here a cheque is registered, edited or deleted,
    /// and the cheque operations (deposit, clear in bank, cash, hand over, bounce, cancel the last
    /// operation) are opened for the selected rows; every change reloads the list.
    /// </summary>
    public class FrmCheckRecList : BaseForm
    {
        /// <summary>
        /// LoadDataAsync creates a fresh context from this factory on every call and disposes it at
        /// the end, so no tracked entities outlive one reload.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly ICheckRecService _checkRecService;
        private readonly IReportService _reportService;
        private readonly ICustomFieldsService _customFieldsService;

        private System.ComponentModel.IContainer? components = null;
        private ToolStrip toolStrip = null!;
        private ToolStripButton btnNew = null!;
        private ToolStripButton btnEdit = null!;
        private ToolStripButton btnDelete = null!;
        private ToolStripButton btnRefresh = null!;
        private ToolStripDropDownButton btnOperations = null!;
        private ToolStripMenuItem mnuDeposit = null!;
        private ToolStripMenuItem mnuClearInBank = null!;
        private ToolStripMenuItem mnuCashing = null!;
        private ToolStripMenuItem mnuHandOver = null!;
        private ToolStripMenuItem mnuBounce = null!;
        private ToolStripMenuItem mnuCancelLastOperation = null!;
        private Panel pnlFilter = null!;
        private Label lblFromDate = null!;
        private MaskedTextBox txtFromDate = null!;
        private Label lblToDate = null!;
        private MaskedTextBox txtToDate = null!;
        private Label lblStatus = null!;
        private ComboBox cmbStatus = null!;
        private Label lblSearch = null!;
        private TextBox txtSearch = null!;
        private DataGridView dgvList = null!;

        public FrmCheckRecList(
            IDbContextFactory<DBContext> dbContextFactory,
            ICheckRecService checkRecService,
            IReportService reportService,
            ICustomFieldsService customFieldsService)
        {
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            _checkRecService = checkRecService;
            _reportService = reportService;
            _customFieldsService = customFieldsService;

            // LoadDataAsync re-reads these texts on every reload, so the user can narrow the range
            // after the first load.
            txtFromDate.Text = DateTimeHelper.ToPersianDate(Session.Current.FiscalYearStartDate);
            txtToDate.Text = DateTimeHelper.ToPersianDate(Session.Current.FiscalYearEndDate);
            // Index 0 is the "all" entry and the enum items follow in GetEnumItems order;
            // LoadDataAsync maps SelectedIndex - 1 back through that same order.
            cmbStatus.Items.Add("همه");
            foreach (var item in AppEnumHelper.GetEnumItems<CheckRecStatusEnum>())
                cmbStatus.Items.Add(item.Name);
            // Setting the index fires SelectedIndexChanged, but that handler skips the refresh
            // while the form has no window handle, so the first load comes from the Load event.
            cmbStatus.SelectedIndex = 0;
        }

        /// <summary>
        /// One row of the list.
        /// </summary>
        public class CheckRecListItem
        {
            /// <summary>
            /// Hidden in the grid after binding; SelectedIds and SelectedId read it to pass the
            /// cheque id to the operation forms.
            /// </summary>
            public long Id { get; set; }
            public string DocNo { get; set; } = string.Empty;
            public string DocDate { get; set; } = string.Empty;
            public string DueDate { get; set; } = string.Empty;
            public string FloatAccountName { get; set; } = string.Empty;
            public string BankName { get; set; } = string.Empty;
            public string SerialNumber { get; set; } = string.Empty;
            public decimal Amount { get; set; }
            /// <summary>
            /// Hidden like Id; the visible Status column carries the enum name of this value.
            /// </summary>
            public long StatusId { get; set; }
            public string Status { get; set; } = string.Empty;
        }

        private void FrmCheckRecList_Load(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => LoadDataAsync());
        }

        /// <summary>
        /// Reads the cheques in the date range (by cheque date), optionally of one status and
        /// matching the search text in number, serial, bank or counterparty.
        /// </summary>
        public async Task<List<CheckRecListItem>> LoadDataAsync()
        {
            // An unreadable from-date becomes DateTime.MinValue, so the lower bound stops
            // filtering.
            DateTime fromDate = DateTimeHelper.TryParsePersianDateToGregorian(txtFromDate.Text, out var f) ? f : DateTime.MinValue;
            // The to-date is widened to its last tick: day D at midnight becomes D
            // 23:59:59.9999999, so cheques dated during D still match. An unreadable to-date gives
            // MaxValue.
            DateTime toDate = DateTimeHelper.TryParsePersianDateToGregorian(txtToDate.Text, out var t) ? t.Date.AddDays(1).AddTicks(-1) : DateTime.MaxValue;
            // Index 0 ("all") gives 0 and skips the status filter; index 3 takes ElementAt(2), the
            // third enum item. An enum value of 0 or less would also switch the filter off at the
            // statusId > 0 check.
            long statusId = cmbStatus.SelectedIndex > 0
                ? Convert.ToInt64(AppEnumHelper.GetEnumItems<CheckRecStatusEnum>().ElementAt(cmbStatus.SelectedIndex - 1).Value)
                : 0;
            // Trimming makes a whitespace-only search behave as no search.
            var search = txtSearch.Text.Trim();

            await using var context = await _dbContextFactory.CreateDbContextAsync();
            // Rows are limited to the session's company and fiscal year before any user filter;
            // AsNoTracking fits because the grid never writes back.
            var query = context.CheckRecs.AsNoTracking()
                .Where(x => x.CompanyId == Session.Current.CompanyId
                         && x.FiscalYearId == Session.Current.FiscalYearId
                         && x.DocDate >= fromDate && x.DocDate <= toDate);
            if (statusId > 0)
                query = query.Where(x => x.CheckRecStatusTypeId == statusId);
            // The four Contains calls are joined with OR and run in the database, so a match in
            // any one field keeps the row; the counterparty name comes through the FloatAccount
            // navigation.
            if (!string.IsNullOrEmpty(search))
                query = query.Where(x => x.DocNo.Contains(search) || x.SerialNumber.Contains(search)
                                      || x.BankName.Contains(search) || x.FloatAccount.Name.Contains(search));

            // Newest cheque date first; the descending Id tie-break keeps same-date cheques in a
            // fixed order between reloads.
            var rows = await query
                .OrderByDescending(x => x.DocDate).ThenByDescending(x => x.Id)
                .Select(x => new { x.Id, x.DocNo, x.DocDate, x.DueDate, FloatAccountName = x.FloatAccount.Name, x.BankName, x.SerialNumber, x.Amount, x.CheckRecStatusTypeId })
                .ToListAsync();

            var items = rows.Select(x => new CheckRecListItem
            {
                Id = x.Id,
                DocNo = x.DocNo ?? string.Empty,
                DocDate = DateTimeHelper.ToPersianDate(x.DocDate),
                DueDate = DateTimeHelper.ToPersianDate(x.DueDate),
                FloatAccountName = x.FloatAccountName ?? string.Empty,
                BankName = x.BankName ?? string.Empty,
                SerialNumber = x.SerialNumber ?? string.Empty,
                Amount = x.Amount,
                StatusId = x.CheckRecStatusTypeId,
                Status = AppEnumHelper.GetName<CheckRecStatusEnum>(x.CheckRecStatusTypeId)
            }).ToList();

            // The form can be closed while the query is awaited; binding is then skipped, but the
            // items are still returned to the caller.
            if (!IsDisposed)
            {
                // Assigning DataSource regenerates the columns from CheckRecListItem, so the two
                // hide steps below must follow every bind.
                dgvList.DataSource = items;
                if (dgvList.Columns.Contains(nameof(CheckRecListItem.Id))) dgvList.Columns[nameof(CheckRecListItem.Id)].Visible = false;
                if (dgvList.Columns.Contains(nameof(CheckRecListItem.StatusId))) dgvList.Columns[nameof(CheckRecListItem.StatusId)].Visible = false;
            }
            return items;
        }

        /// <summary>
        /// Rows not bound to a CheckRecListItem are dropped. The result is empty when no full row
        /// is selected, and its order follows the grid's SelectedRows collection.
        /// </summary>
        private List<long> SelectedIds()
            => dgvList.SelectedRows.Cast<DataGridViewRow>()
                .Select(r => r.DataBoundItem as CheckRecListItem)
                .Where(x => x != null).Select(x => x!.Id).ToList();

        /// <summary>
        /// Falls back to the current row when no row is selected, and returns 0 when there is
        /// neither; callers treat id &lt;= 0 as "do nothing". With several rows selected, only the
        /// first id from SelectedRows is used.
        /// </summary>
        private long SelectedId()
        {
            var ids = SelectedIds();
            if (ids.Count == 0 && dgvList.CurrentRow?.DataBoundItem is CheckRecListItem item)
                return item.Id;
            return ids.FirstOrDefault();
        }

        /// <summary>
        /// Opens a cheque form or operation dialog and reloads the list once it closes.
        /// </summary>
        private async Task OpenAndReloadAsync(Form form)
        {
            // The reload runs whatever the dialog result, so a cancelled dialog also refreshes the
            // list.
            await FormDialogHelper.ShowDialogAsync(form, this);
            await LoadDataAsync();
        }

        /// <summary>
        /// A new cheque passes 0 and true; editing passes the selected id and false.
        /// </summary>
        private void btnNew_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(() => OpenAndReloadAsync(FormFactory.CreateCheckRecForm(0, true)));

        private void btnEdit_Click(object? sender, EventArgs e)
        {
            var id = SelectedId();
            if (id <= 0) return;
            EventHandlerExtensions.RunSafe(() => OpenAndReloadAsync(FormFactory.CreateCheckRecForm(id, false)));
        }

        private void btnDelete_Click(object? sender, EventArgs e)
        {
            var id = SelectedId();
            if (id <= 0) return;
            // The confirmation runs inside RunSafe. A declined prompt returns before any delete or
            // reload.
            EventHandlerExtensions.RunSafe(async () =>
            {
                if (CustomMessageBox.Show("چک انتخاب شده حذف شود؟", "حذف", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
                // The service reports failure through the tuple rather than an exception; its
                // message is shown as returned, and the list reloads either way.
                var (success, errorMessage) = await _checkRecService.DeleteCheckRecAsync(id);
                if (!success)
                    CustomMessageBox.Show(errorMessage, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                await LoadDataAsync();
            });
        }

        private void btnRefresh_Click(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(() => LoadDataAsync());

        private void mnuDeposit_Click(object? sender, EventArgs e)
        {
            // Deposit is the only operation given every selected id; the other operations act on a
            // single cheque from SelectedId.
            var ids = SelectedIds();
            if (ids.Count == 0) return;
            EventHandlerExtensions.RunSafe(() => OpenAndReloadAsync(FormFactory.CreateDepositingCheckRecInBankForm(ids)));
        }

        private void mnuClearInBank_Click(object? sender, EventArgs e)
        {
            var id = SelectedId();
            if (id <= 0) return;
            EventHandlerExtensions.RunSafe(() => OpenAndReloadAsync(FormFactory.CreateClearCheckInBankForm(id)));
        }

        private void mnuCashing_Click(object? sender, EventArgs e)
        {
            var id = SelectedId();
            if (id <= 0) return;
            EventHandlerExtensions.RunSafe(() => OpenAndReloadAsync(FormFactory.CreateCashingCheckRecForm(id)));
        }

        private void mnuHandOver_Click(object? sender, EventArgs e)
        {
            var id = SelectedId();
            if (id <= 0) return;
            EventHandlerExtensions.RunSafe(() => OpenAndReloadAsync(FormFactory.CreateHandOverCheckRecForm(id)));
        }

        private void mnuBounce_Click(object? sender, EventArgs e)
        {
            var id = SelectedId();
            if (id <= 0) return;
            EventHandlerExtensions.RunSafe(() => OpenAndReloadAsync(FormFactory.CreateBounceCheckRecForm(id)));
        }

        private void mnuCancelLastOperation_Click(object? sender, EventArgs e)
        {
            var id = SelectedId();
            if (id <= 0) return;
            // Unlike delete, this service call can throw; the exception is logged and shown here,
            // and the reload below still runs.
            EventHandlerExtensions.RunSafe(async () =>
            {
                if (CustomMessageBox.Show("آخرین عملیات چک لغو شود؟", "لغو عملیات", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
                try
                {
                    await _checkRecService.CancelLastOperationAsync(id);
                }
                catch (Exception ex)
                {
                    AppLogger.LogError(ex);
                    CustomMessageBox.Show(ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                await LoadDataAsync();
            });
        }

        private void dgvList_CellDoubleClick(object? sender, DataGridViewCellEventArgs e)
        {
            // A double-click on the header row (RowIndex -1) is ignored; any other row goes
            // through the same path as the Edit button, including its id check.
            if (e.RowIndex >= 0) btnEdit_Click(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout in code. The grid is added before the filter panel and the toolbar
        /// because WinForms docks controls in reverse order of addition: the Top-docked panel and
        /// toolbar claim the top edge and the Fill-docked grid takes the rest. The status combo
        /// refreshes only once a handle exists, and the search box refreshes on Enter.
        /// </summary>
        private void InitializeComponent()
        {
            toolStrip = new ToolStrip();
            btnNew = new ToolStripButton("جدید");
            btnEdit = new ToolStripButton("ویرایش");
            btnDelete = new ToolStripButton("حذف");
            btnRefresh = new ToolStripButton("بروزرسانی");
            btnOperations = new ToolStripDropDownButton("عملیات چک");
            mnuDeposit = new ToolStripMenuItem("خواباندن به حساب بانک");
            mnuClearInBank = new ToolStripMenuItem("وصول در بانک");
            mnuCashing = new ToolStripMenuItem("وصول نقدی");
            mnuHandOver = new ToolStripMenuItem("خرج چک");
            mnuBounce = new ToolStripMenuItem("برگشت چک");
            mnuCancelLastOperation = new ToolStripMenuItem("لغو آخرین عملیات");
            pnlFilter = new Panel();
            lblFromDate = new Label();
            txtFromDate = new MaskedTextBox();
            lblToDate = new Label();
            txtToDate = new MaskedTextBox();
            lblStatus = new Label();
            cmbStatus = new ComboBox();
            lblSearch = new Label();
            txtSearch = new TextBox();
            dgvList = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)dgvList).BeginInit();
            SuspendLayout();

            btnNew.Name = "btnNew"; btnNew.Click += btnNew_Click;
            btnEdit.Name = "btnEdit"; btnEdit.Click += btnEdit_Click;
            btnDelete.Name = "btnDelete"; btnDelete.Click += btnDelete_Click;
            btnRefresh.Name = "btnRefresh"; btnRefresh.Click += btnRefresh_Click;
            mnuDeposit.Name = "mnuDeposit"; mnuDeposit.Click += mnuDeposit_Click;
            mnuClearInBank.Name = "mnuClearInBank"; mnuClearInBank.Click += mnuClearInBank_Click;
            mnuCashing.Name = "mnuCashing"; mnuCashing.Click += mnuCashing_Click;
            mnuHandOver.Name = "mnuHandOver"; mnuHandOver.Click += mnuHandOver_Click;
            mnuBounce.Name = "mnuBounce"; mnuBounce.Click += mnuBounce_Click;
            mnuCancelLastOperation.Name = "mnuCancelLastOperation"; mnuCancelLastOperation.Click += mnuCancelLastOperation_Click;
            btnOperations.DropDownItems.AddRange(new ToolStripItem[] { mnuDeposit, mnuClearInBank, mnuCashing, mnuHandOver, mnuBounce, mnuCancelLastOperation });
            toolStrip.Items.AddRange(new ToolStripItem[] { btnNew, btnEdit, btnDelete, btnRefresh, btnOperations });
            toolStrip.Dock = DockStyle.Top;

            pnlFilter.Dock = DockStyle.Top;
            pnlFilter.Height = 36;
            lblFromDate.Text = "از تاریخ"; lblFromDate.AutoSize = true; lblFromDate.Location = new Point(8, 10);
            txtFromDate.Mask = "0000/00/00"; txtFromDate.Location = new Point(60, 6); txtFromDate.Width = 80;
            lblToDate.Text = "تا تاریخ"; lblToDate.AutoSize = true; lblToDate.Location = new Point(150, 10);
            txtToDate.Mask = "0000/00/00"; txtToDate.Location = new Point(200, 6); txtToDate.Width = 80;
            lblStatus.Text = "وضعیت"; lblStatus.AutoSize = true; lblStatus.Location = new Point(290, 10);
            cmbStatus.DropDownStyle = ComboBoxStyle.DropDownList; cmbStatus.Location = new Point(340, 6); cmbStatus.Width = 150;
            lblSearch.Text = "جستجو"; lblSearch.AutoSize = true; lblSearch.Location = new Point(500, 10);
            txtSearch.Location = new Point(550, 6); txtSearch.Width = 180;
            cmbStatus.SelectedIndexChanged += (s, e) => { if (IsHandleCreated) btnRefresh_Click(s, e); };
            txtSearch.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) btnRefresh_Click(s, e); };
            pnlFilter.Controls.AddRange(new Control[] { lblFromDate, txtFromDate, lblToDate, txtToDate, lblStatus, cmbStatus, lblSearch, txtSearch });

            dgvList.Name = "dgvList";
            dgvList.Dock = DockStyle.Fill;
            dgvList.ReadOnly = true;
            dgvList.AllowUserToAddRows = false;
            dgvList.AllowUserToDeleteRows = false;
            dgvList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvList.MultiSelect = true;
            dgvList.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvList.RowHeadersVisible = false;
            dgvList.CellDoubleClick += dgvList_CellDoubleClick;

            Controls.Add(dgvList);
            Controls.Add(pnlFilter);
            Controls.Add(toolStrip);
            ClientSize = new Size(900, 520);
            Font = new Font("Tahoma", 8.25F);
            RightToLeft = RightToLeft.Yes;
            Name = "FrmCheckRecList";
            Text = "لیست چک‌های دریافتی";
            Load += FrmCheckRecList_Load;
            ((System.ComponentModel.ISupportInitialize)dgvList).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
