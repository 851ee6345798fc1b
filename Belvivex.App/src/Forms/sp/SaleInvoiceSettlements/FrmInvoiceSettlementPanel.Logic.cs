/*
 * Loads one sale invoice by _invoiceId and fills the settlement panel: first the invoice header
 * and its person, then settlement totals by source type, then the remaining balance and a
 * debtor/creditor label. Each run cancels any earlier run through the shared _formloadCts and
 * opens its own database context. Between awaits it checks the token and IsDisposed, so a closed
 * or replaced form is left alone. Failures other than cancellation are logged and put the form in
 * a retry state.
 */
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.Runtime.ExceptionServices;
using static Belvivex.Core.Enums.ProjectEnums;
namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements
{
    public partial class FrmInvoiceSettlementPanel : BaseForm
    {
        private async Task FrmInvoiceSettlementPanel_ShownAsync()
        {
            // Without this permission nothing is loaded and no progress bar is shown. The denial
            // notice is raised only while the form still exists.
            if (!PermissionService.Check("السماح در مشاهده اطلاعات و ویرایش تسویه فاکتور فروش"))
            {
                if (!IsDisposed) InvokeSafe(() => { NUD_ShowAccessDeny(); });
                return;
            }
            // A previous load still in flight is cancelled before this run becomes the current
            // one.
            _formloadCts?.Cancel();
            var cts = new CancellationTokenSource();
            _formloadCts = cts;
            var token = cts.Token;
            FrmMain.ShowMarqueeProgress(true, "در حال مشاهده اطلاعات فاکتور و تسویه...");
            // Yielding lets the UI process the marquee display before the database work starts.
            await Task.Yield();
            try
            {
                FrmMain.SetProgressStatus("در حال باز کردن اتصال دیتابیس");
                await using var db = await _dbFactory.CreateDbContextAsync(token);
                Invoices invoice = null;


                FrmMain.SetProgressStatus("در حال بارگزاری اطلاعات فاکتور");
                invoice = await db.Invoices
                    .AsNoTracking()
                    .Include(x => x.PersonFloatAccount)
                        .ThenInclude(p => p.Person)
                    .FirstOrDefaultAsync(x => x.Id == _invoiceId, token);

                token.ThrowIfCancellationRequested();

                // The form may have closed during the query, so its controls are not touched after
                // that.
                if (IsDisposed)
                    return;

                // --- Invoice Data Load ---
                if (invoice != null)
                {
                    _payableAmount = invoice.PayableAmount;
                    tbNetAmountFactor.Text = _payableAmount.ToString("N3");
                    tbDocNoFactor.Text = invoice.DocNo;
                    tbDocDateFactor.Text = DateTimeHelper.ToPersianDate(invoice.DocDate);
                    // An invoice with no float account or person is labelled as a cash sale.
                    tbPersonName.Text = invoice.PersonFloatAccount?.Person?.Name ?? "فروش نقدی";


                    FrmMain.SetProgressStatus("در حال محاسبه مجموع وجوه دریافتی/پرداختی");

                    var totalTransaction = await db.InvoiceSettlements.Where(x => x.InvoiceId == invoice.Id &&
                    x.SourceTypeId == (long)EnumInvoiceSettlementSource.Transaction)
                        .SumAsync(x => x.SettlementAmount, token);
                    token.ThrowIfCancellationRequested();
                    tbCash.Text = totalTransaction.ToString("N3");

                    FrmMain.SetProgressStatus("در حال محاسبه جمع فاکتور های پرداخت/دریافت شده");
                    var totalInvoicePay = await db.InvoiceSettlements.Where(x => x.InvoiceId == invoice.Id &&
                    x.SourceTypeId == (long)EnumInvoiceSettlementSource.InvoicePayment)
                        .SumAsync(x => x.SettlementAmount, token);
                    token.ThrowIfCancellationRequested();
                    tbInvoicePay.Text = totalInvoicePay.ToString("N3");

                    FrmMain.SetProgressStatus("در حال محاسبه جمع فاکتور های دریافت/پرداخت شده");
                    var totalInvoiceReceive = await db.InvoiceSettlements.Where(x => x.InvoiceId == invoice.Id &&
                    x.SourceTypeId == (long)EnumInvoiceSettlementSource.InvoiceReceive)
                        .SumAsync(x => x.SettlementAmount, token);
                    token.ThrowIfCancellationRequested();
                    tbInvoiceDiscount.Text = totalInvoiceReceive.ToString("N3");

                    FrmMain.SetProgressStatus("در حال محاسبه مجموع کل تسویه ها");
                    // This sum covers every source type, so settlements outside the three sources
                    // above still reduce the balance.
                    var totalSettlement = await db.InvoiceSettlements.Where(x => x.InvoiceId == invoice.Id)
                        .SumAsync(x => x.SettlementAmount, token);
                    token.ThrowIfCancellationRequested();

                    // Example: a payable of 1,000 with 1,200 settled gives -200, shown as 200.000
                    // with the creditor label.
                    decimal net = _payableAmount - totalSettlement;
                    tbDiscount.Text = Math.Abs(net).ToString("N3");
                    tbNetUpdate.Text = net > 0 ? "بدهکار است" : net < 0 ? "طلبکار است" : "خنثی بوده";
                    // Only a positive balance gets the warning color; zero and negative balances
                    // share the success color.
                    tbNetUpdate.BackColor = net > 0 ? Session.CurrentTheme.WarningBackColor : Session.CurrentTheme.SuccessBackColor;
                }

                token.ThrowIfCancellationRequested();
                if (IsDisposed)
                    return;

                FrmMain.SetProgressStatus("در حال آماده سازی فرم تسویه");

                // The unscrolled style is applied first, then the scroll-bar settings, with a
                // cancellation check between them.
                await LoadUnScrollBarStyleAsync(token);
                token.ThrowIfCancellationRequested();
                FrmMain.SetProgressStatus("در حال اعمال تنظیمات نمایش فرم");
                await LoadScrollBarStyle(token);
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, $"خطا در مشاهده اطلاعات فاکتور {_invoiceId}");
                if (!IsDisposed) InvokeSafe(() => NUD_SetRetry());
            }
            finally
            {
                // Only the run still registered clears the field and hides the marquee, so a
                // replaced run cannot hide a newer run's progress. Its own token source is
                // disposed either way.
                if (_formloadCts == cts)
                {
                    _formloadCts = null;
                    FrmMain.ShowMarqueeProgress(false, "بارگزاری کامل شد");
                }
                cts.Dispose();
            }


        }

    }
}
