/*
 * Shows one sale invoice and the settlements recorded against it. It lays out read-only header
 * boxes, a settlements grid and a menu whose items call the handlers. LoadDataAsync fills the
 * header from the invoice. LoadInvoiceConditionsAsync computes the paid and remaining totals and
 * the status, and LoadUnifiedSettlementsAsync binds the settlement rows to the grid; all three
 * load methods do nothing until _currentInvoiceId is positive. Printing, editing and deleting all
 * act on the settlement id carried by the bound SettlementRow. A delete removes the settlement
 * together with its accounting document and recomputes the invoice totals in one transaction.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Controls;
using Belvivex.App.Modules.PrintModule.Utilities;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements
{
    /// <summary>
    /// Members the main piece (FrmInvoiceSettlementPanel.cs) calls and no other built piece defines:
    /// the designer layout of the controls it declares, the loads of the invoice header, its
    /// settlement totals and its settlement rows, and the print/delete/grid actions.
    /// </summary>
    public partial class FrmInvoiceSettlementPanel
    {
        /// <summary>One row of the settlements grid; property names follow CustomerSettlement.</summary>
        private sealed class SettlementRow
        {
            /// <summary>
            /// Settlement primary key; SelectedSettlementId, printing, editing and deleting all
            /// find the settlement through this value.
            /// </summary>
            public long Id { get; set; }
            /// <summary>
            /// One-based position after the rows are sorted by date and then by id, so it is not
            /// stored data.
            /// </summary>
            public int RowNumber { get; set; }
            public string SettlementDate { get; set; } = string.Empty;
            /// <summary>
            /// Raw settlement type value; the red formatting of payments and the edit form's type
            /// both read it.
            /// </summary>
            public long SettlementTypeId { get; set; }
            public string SettlementTypeName { get; set; } = string.Empty;
            public decimal Amount { get; set; }
            public string PaymentResourceName { get; set; } = string.Empty;
            public string Description { get; set; } = string.Empty;
        }

        /// <summary>
        /// Builds the controls in code and wires every menu item to its handler. Both profile menu
        /// items share OpenPersonProfileReport.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            toolTip1 = new ToolTip(components);
            menuStrip1 = new MenuStrip();
            فاکتورىToolStripMenuItem = new ToolStripMenuItem("فاکتور");
            ذخیرهToolStripMenuItem = new ToolStripMenuItem("اختصاص تسویه");
            receiveCheckToolStripMenuItem = new ToolStripMenuItem("دریافت چک");
            چاپToolStripMenuItem = new ToolStripMenuItem("چاپ فاکتور");
            واریزبهبانکToolStripMenuItem = new ToolStripMenuItem("دریافت وجه");
            برگشتازبانکToolStripMenuItem = new ToolStripMenuItem("پرداخت وجه");
            پرداختToolStripMenuItem = new ToolStripMenuItem("سررسید پرداخت");
            چاپسندتسویهToolStripMenuItem = new ToolStripMenuItem("چاپ سند تسویه");
            حذفسندتسویهToolStripMenuItem = new ToolStripMenuItem("حذف سند تسویه");
            closeToolStripMenuItem = new ToolStripMenuItem("بستن");
            dashboardToolStripMenuItem1 = new ToolStripMenuItem("بازخوانی");
            گردش40ToolStripMenuItem = new ToolStripMenuItem("کارت طرف حساب");
            گردش20ToolStripMenuItem = new ToolStripMenuItem("گردش طرف حساب");
            txtPersonName = new TextBox();
            txtPersonCode = new TextBox();
            txtInvoiceNo = new TextBox();
            txtInvoiceDate = new TextBox();
            txtDueDate = new TextBox();
            txtInvoiceAmount = new TextBox();
            txtPaidAmount = new TextBox();
            txtRemainingBalance = new TextBox();
            txt2 = new TextBox();
            txt3 = new TextBox();
            label1 = new Label(); label2 = new Label(); label4 = new Label(); label5 = new Label();
            label7 = new Label(); label11 = new Label(); label13 = new Label(); label14 = new Label();
            label16 = new Label(); label17 = new Label(); label18 = new Label(); label19 = new Label();
            datagridviewInvec = new DataGridViewTotals();
            ((System.ComponentModel.ISupportInitialize)datagridviewInvec).BeginInit();
            menuStrip1.SuspendLayout();
            SuspendLayout();

            فاکتورىToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { چاپToolStripMenuItem, پرداختToolStripMenuItem, گردش40ToolStripMenuItem, گردش20ToolStripMenuItem });
            menuStrip1.Items.AddRange(new ToolStripItem[] { فاکتورىToolStripMenuItem, ذخیرهToolStripMenuItem, receiveCheckToolStripMenuItem, واریزبهبانکToolStripMenuItem, برگشتازبانکToolStripMenuItem, چاپسندتسویهToolStripMenuItem, حذفسندتسویهToolStripMenuItem, dashboardToolStripMenuItem1, closeToolStripMenuItem });
            menuStrip1.Dock = DockStyle.Top;
            menuStrip1.RightToLeft = RightToLeft.Yes;
            ذخیرهToolStripMenuItem.Click += OnAssignSettlementClick;
            receiveCheckToolStripMenuItem.Click += OnReceiveCheckClick;
            چاپToolStripMenuItem.Click += OnPrintInvoiceClick;
            واریزبهبانکToolStripMenuItem.Click += OnReceiptSettlementClick;
            برگشتازبانکToolStripMenuItem.Click += OnPaymentSettlementClick;
            پرداختToolStripMenuItem.Click += OnPaymentMaturityClick;
            چاپسندتسویهToolStripMenuItem.Click += OnPrintSettlementsClick;
            حذفسندتسویهToolStripMenuItem.Click += OnDeleteSettlementClick;
            dashboardToolStripMenuItem1.Click += OnRefreshClick;
            گردش40ToolStripMenuItem.Click += OpenPersonProfileReport;
            گردش20ToolStripMenuItem.Click += OpenPersonProfileReport;
            closeToolStripMenuItem.Click += OnCloseClick;

            // Header: label/text box pairs in rows of three, right to left.
            var pairs = new (Label label, string text, TextBox box)[]
            {
                (label1, "طرف حساب", txtPersonName), (label2, "کد طرف حساب", txtPersonCode), (label4, "شماره فاکتور", txtInvoiceNo),
                (label5, "تاریخ فاکتور", txtInvoiceDate), (label7, "سررسید", txtDueDate), (label16, "مبلغ فاکتور", txtInvoiceAmount),
                (label19, "پرداخت شده", txtPaidAmount), (label11, "مانده", txtRemainingBalance), (label13, "وضعیت تسویه", txt2),
                (label14, "تعداد تسویه", txt3),
            };
            for (var i = 0; i < pairs.Length; i++)
            {
                var (label, text, box) = pairs[i];
                var x = 1034 - 20 - (i % 3 + 1) * 330;
                var y = 36 + i / 3 * 30;
                label.Text = text;
                label.AutoSize = true;
                label.Location = new Point(x + 230, y + 3);
                box.ReadOnly = true;
                box.Location = new Point(x, y);
                box.Size = new Size(220, 24);
                Controls.Add(label);
                Controls.Add(box);
            }
            label17.Visible = false;
            label18.Visible = false;

            datagridviewInvec.Location = new Point(12, 160);
            datagridviewInvec.Size = new Size(1010, 389);
            datagridviewInvec.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            datagridviewInvec.ReadOnly = true;
            datagridviewInvec.RightToLeft = RightToLeft.Yes;

            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(1034, 561);
            Controls.Add(datagridviewInvec);
            Controls.Add(menuStrip1);
            MainMenuStrip = menuStrip1;
            RightToLeft = RightToLeft.Yes;
            Name = nameof(FrmInvoiceSettlementPanel);
            Text = "تسویه فاکتور";
            ((System.ComponentModel.ISupportInitialize)datagridviewInvec).EndInit();
            menuStrip1.ResumeLayout(false);
            menuStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>First load (started from the constructor): menu permissions and the invoice header.</summary>
        private async Task LoadDataAsync()
        {
            // Permissions are applied before the first await so the menu is restricted before the
            // data arrives.
            ApplyPermissions();
            // The context lives only for this load and is disposed when the method returns.
            await using var db = await _dbContextFactory.CreateDbContextAsync();
            await LoadAdditionalInformationAsync(db);
        }

        /// <summary>
        /// Disables the whole menu while a load runs, so no second action can start on half-loaded
        /// data.
        /// </summary>
        private void ToggleLoading(bool isLoading)
        {
            // An async load can finish after the form has closed, and touching a disposed form's
            // properties would throw.
            if (IsDisposed) return;
            UseWaitCursor = isLoading;
            menuStrip1.Enabled = !isLoading;
        }

        /// <summary>Invoice number, dates, amount and the person of the invoice.</summary>
        private async Task LoadAdditionalInformationAsync(DBContext db)
        {
            // The pattern is false for null, zero and negative ids, so an unset invoice loads
            // nothing.
            if (_currentInvoiceId is not > 0) return;
            var invoice = await db.Invoices.AsNoTracking()
                .Where(i => i.Id == _currentInvoiceId.Value)
                .Select(i => new { i.DocNo, i.DocDate, i.SettlementDueDate, i.PayableAmount, PersonName = i.PersonFloatAccount.Name, PersonCode = i.PersonFloatAccount.Code })
                .FirstOrDefaultAsync();
            // A missing invoice leaves the boxes blank, and the disposed check covers a form
            // closed during the query.
            if (invoice == null || IsDisposed) return;
            txtInvoiceNo.Text = invoice.DocNo ?? string.Empty;
            txtInvoiceDate.Text = DateTimeHelper.ToPersianDate(invoice.DocDate);
            txtDueDate.Text = DateTimeHelper.ToPersianDate(invoice.SettlementDueDate);
            txtInvoiceAmount.Text = invoice.PayableAmount.ToString("N0");
            txtPersonName.Text = invoice.PersonName ?? string.Empty;
            txtPersonCode.Text = invoice.PersonCode?.ToString() ?? string.Empty;
        }

        /// <summary>Paid total, remaining balance and the payment condition of the invoice.</summary>
        private async Task LoadInvoiceConditionsAsync(DBContext db)
        {
            // Same guard as the header load: without a positive invoice id the totals stay as they
            // were.
            if (_currentInvoiceId is not > 0) return;
            var invoiceAmount = await db.Invoices.AsNoTracking()
                .Where(i => i.Id == _currentInvoiceId.Value).Select(i => i.PayableAmount).FirstOrDefaultAsync();
            var settlements = await db.InvoiceSettlements.AsNoTracking()
                .Where(s => s.InvoiceId == _currentInvoiceId.Value)
                .Select(s => new { s.SourceTypeId, s.SettlementAmount }).ToListAsync();
            // Payments to the person give money back, so they lower what has been settled.
            _totalSettled = settlements.Sum(s => s.SourceTypeId == (long)AppEnums.InvoiceSettlementType.Payment ? -s.SettlementAmount : s.SettlementAmount);
            // With a payable amount of 1,000,000 and 600,000 settled, the remaining balance is
            // 400,000. Over-settlement makes the value negative.
            _remainingBalance = invoiceAmount - _totalSettled;
            // The fields above are still set when the form is gone, but the controls are not
            // touched.
            if (IsDisposed) return;
            var condition = DeterminePaymentCondition(invoiceAmount, _totalSettled);
            txtPaidAmount.Text = _totalSettled.ToString("N0");
            txtRemainingBalance.Text = _remainingBalance.ToString("N0");
            // The status box shows the enum member name of the computed condition.
            txt2.Text = ((AppEnums.InvoiceSettlementStatus)condition).ToString();
            // Counts every settlement row, payments included.
            txt3.Text = settlements.Count.ToString();
        }

        /// <summary>The settlement rows of the invoice into the grid.</summary>
        private async Task LoadUnifiedSettlementsAsync(DBContext db)
        {
            if (_currentInvoiceId is not > 0) return;
            // Ordering by Id after DocDate keeps same-day settlements in a stable order between
            // reloads.
            var settlements = await db.InvoiceSettlements.AsNoTracking()
                .Where(s => s.InvoiceId == _currentInvoiceId.Value)
                .OrderBy(s => s.DocDate).ThenBy(s => s.Id)
                .ToListAsync();
            // The select index i gives the row numbers, so the first row is 1.
            var rows = settlements.Select((s, i) => new SettlementRow
            {
                Id = s.Id,
                RowNumber = i + 1,
                SettlementDate = DateTimeHelper.ToPersianDate(s.DocDate),
                SettlementTypeId = s.SourceTypeId,
                SettlementTypeName = Enum.IsDefined(typeof(AppEnums.InvoiceSettlementType), s.SourceTypeId)
                    ? ((AppEnums.InvoiceSettlementType)s.SourceTypeId).ToString() : s.SourceTypeId.ToString(),
                Amount = s.SettlementAmount,
                PaymentResourceName = s.DocNo ?? string.Empty,
                Description = s.Description ?? string.Empty,
            }).ToList();
            // The rows are built regardless; only the binding is skipped once the form is
            // disposed.
            if (IsDisposed) return;
            datagridviewInvec.DataSource = rows;
        }

        /// <summary>
        /// Shown modeless and owned by this form, so the call returns at once and the child stays
        /// above it.
        /// </summary>
        private void ShowForm(Form form)
        {
            form.StartPosition = FormStartPosition.CenterParent;
            form.Show(this);
        }

        /// <summary>
        /// Null when the grid has no current row or the bound item is not a SettlementRow.
        /// </summary>
        private long? SelectedSettlementId()
            => datagridviewInvec.CurrentRow?.DataBoundItem is SettlementRow row ? row.Id : null;

        private Task PrintInvoiceAsync()
        {
            // Without a positive invoice id, a completed task is returned and nothing is printed.
            if (_currentInvoiceId is not > 0) return Task.CompletedTask;
            return ReportPrinter.ShowAsync(() => _reportService.GetReportAsync(Name, _currentInvoiceId.Value), Text);
        }

        private Task PrintSettlementsAsync()
        {
            // Prints only the row under the grid's current cell. With no selection, nothing
            // happens.
            var id = SelectedSettlementId();
            if (id == null) return Task.CompletedTask;
            return PrintSettlementDocAsync(id.Value);
        }

        /// <summary>
        /// A settlement prints as its accounting document (SettlementAccDocs) through the accounting-document report
        /// of FrmAccDocList; without one it prints as a missing document (id 0).
        /// </summary>
        private Task PrintSettlementDocAsync(long settlementId) => ReportPrinter.ShowAsync(async () =>
        {
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            // An unknown settlement id yields type 0, which GetAccDocTypeId maps to document type
            // 0.
            var typeId = await context.InvoiceSettlements.Where(s => s.Id == settlementId).Select(s => s.SourceTypeId).FirstOrDefaultAsync();
            // FirstOrDefaultAsync gives 0 when no accounting document matches.
            var accDocId = await SettlementAccDocs(context, settlementId, typeId).Select(d => d.Id).FirstOrDefaultAsync();
            return await _reportService.GetReportAsync(nameof(Belvivex.App.Forms.acc.FrmAccDocList), accDocId);
        }, Text);

        /// <summary>
        /// Deletes the selected settlement row after confirmation with its accounting document, and sets the invoice's
        /// settled amount and status from the remaining settlements, in one transaction (as FrmInvoiceSettlement's save); then reloads.
        /// </summary>
        private async Task DeleteSettlementAsync()
        {
            // Nothing is asked or deleted without a selected settlement row.
            var id = SelectedSettlementId();
            if (id == null) return;
            if (CustomMessageBox.Show("سند تسویه انتخاب شده حذف شود؟", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // The context is in its own block so it is disposed before ReloadAllDataAsync opens
            // new ones.
            await using (var context = await _dbContextFactory.CreateDbContextAsync())
            {
                // The settlement delete, the accounting document delete and the invoice update
                // commit together or not at all.
                await using var transaction = await context.Database.BeginTransactionAsync();
                try
                {
                    // Matching on the invoice as well keeps a grid id from deleting another invoice's settlement.
                    InvoiceSettlements? settlement = await context.InvoiceSettlements.FirstOrDefaultAsync(d => d.Id == id.Value && d.InvoiceId == _currentInvoiceId);
                    // This return skips the commit, and disposing the transaction ends it with no
                    // changes applied.
                    if (settlement == null) return;

                    // Finds the document by the settlement's own id and type, the same lookup that
                    // printing uses.
                    var accDoc = await SettlementAccDocs(context, settlement.Id, settlement.SourceTypeId).FirstOrDefaultAsync();
                    if (accDoc != null)
                    {
                        // Details are removed with their header so the delete does not hit
                        // FK_AccDocDetails_AccDocs.
                        var accDocDetails = await context.AccDocDetails.Where(detail => detail.AccDocId == accDoc.Id).ToListAsync();
                        if (accDocDetails.Any())
                            context.AccDocDetails.RemoveRange(accDocDetails);
                        context.AccDocs.Remove(accDoc);
                    }

                    context.InvoiceSettlements.Remove(settlement);
                    // This first save is needed because the sum below queries the database, which
                    // must no longer hold the deleted row.
                    await context.SaveChangesAsync();

                    // The invoice is loaded tracked, because the changes below are saved through
                    // this context.
                    Invoices? invoice = await context.Invoices.FirstOrDefaultAsync(d => d.Id == _currentInvoiceId);
                    // Throwing here rolls back the settlement delete already saved.
                    if (invoice == null)
                        throw new Exception("فاکتور مربوطه پیدا نشد");

                    // Example: settlements of 400,000 and 250,000; deleting the second leaves
                    // 400,000. With no settlements left the sum is 0.
                    decimal settledAmount = await context.InvoiceSettlements.Where(d => d.InvoiceId == _currentInvoiceId).SumAsync(d => d.SettlementAmount);
                    invoice.SettlementAmount = settledAmount;
                    // The status is recomputed from the new settled total by the same method that
                    // drives the status box.
                    invoice.SettlementStatusId = DeterminePaymentCondition(invoice.PayableAmount, settledAmount);
                    // Local server-side time is stamped as the invoice's update time.
                    invoice.UpdateServerDateTime = DateTime.Now;

                    await context.SaveChangesAsync();
                    await transaction.CommitAsync();
                }
                catch
                {
                    // On any failure every change is undone and the exception is rethrown, so the
                    // reload below is skipped.
                    await transaction.RollbackAsync();
                    throw;
                }
            }
            // Runs only after a commit or after an early return, so the grid and totals reflect
            // the database.
            await ReloadAllDataAsync();
        }

        /// <summary>The accounting document FrmInvoiceSettlement posted for a settlement: its source is the settlement, its type the settlement type's.</summary>
        private static IQueryable<AccDocs> SettlementAccDocs(DBContext context, long settlementId, long sourceTypeId)
        {
            // The cast accepts any long, and unlisted values fall through to type id 0.
            var accDocTypeId = GetAccDocTypeId((AppEnums.InvoiceSettlementType)sourceTypeId);
            // Returns a query rather than a result, so callers can add a projection or fetch the
            // entity itself.
            return context.AccDocs.Where(d => d.SourceId == settlementId && d.AccDocTypeId == accDocTypeId);
        }

        /// <summary>The document type FrmInvoiceSettlement posts a settlement of this type under (its GetDocTypeId); 0 for the types it posts none for.</summary>
        private static long GetAccDocTypeId(AppEnums.InvoiceSettlementType settlementType) => settlementType switch
        {
            AppEnums.InvoiceSettlementType.Receipt => AccDocTypeCache.TryGetId(AppEnums.SystemDocType.InvoiceReceipt),
            AppEnums.InvoiceSettlementType.Payment => AccDocTypeCache.TryGetId(AppEnums.SystemDocType.InvoicePayment),
            AppEnums.InvoiceSettlementType.AdjustmentDebit => AccDocTypeCache.TryGetId(AppEnums.SystemDocType.InvoiceAdjustment),
            _ => 0
        };

        /// <summary>Print button prints the row's settlement document; Edit opens it in FrmInvoiceSettlement.</summary>
        private async Task OnSettlementDataGridViewCellContentClick(DataGridViewCellEventArgs e)
        {
            // Header clicks arrive with index -1 and are ignored.
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            if (datagridviewInvec.Rows[e.RowIndex].DataBoundItem is not SettlementRow row) return;
            var column = datagridviewInvec.Columns[e.ColumnIndex].Name;
            // Columns are identified by name, so the grid's column names must match these
            // CustomerSettlement member names.
            if (column == nameof(CustomerSettlement.PrintButtonColumn))
            {
                await PrintSettlementDocAsync(row.Id);
            }
            else if (column == nameof(CustomerSettlement.Edit) && _currentInvoiceId is > 0)
            {
                // The edit form gets the invoice, the row's settlement type and the settlement id,
                // so it opens that existing settlement.
                var form = new FrmInvoiceSettlement(_dbContextFactory, _accountingDocumentService, _currentInvoiceId.Value,
                    (AppEnums.InvoiceSettlementType)row.SettlementTypeId, row.Id);
                // The handler is attached before showing, so closing the edit form always reaches
                // it.
                form.FormClosed += OnFormFrmInvoiceSettlement_FormClosed;
                ShowForm(form);
            }
        }

        /// <summary>Payments (money given back) are shown in red.</summary>
        private Task OnInvoiceDataGridViewCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            // Every cell of a payment row passes this test, so the whole row turns red.
            if (e.RowIndex >= 0 && datagridviewInvec.Rows[e.RowIndex].DataBoundItem is SettlementRow row
                && row.SettlementTypeId == (long)AppEnums.InvoiceSettlementType.Payment)
            {
                e.CellStyle.ForeColor = Color.Red;
            }
            // The work is synchronous; the task return only fits the handler signature.
            return Task.CompletedTask;
        }
    }
}
