/*
 * Runs the sale-invoice form's toolbar wiring, finds the customer's float account from the text in
 * the provider combo box, and shows that customer's balance on the toolbar status label. A
 * customer lookup or a copy from another invoice writes the account id into both
 * _personFloatAccountId and Invoice, then recomputes the balance and the invoice summary. UI
 * writes go through InvokeSafe or an InvokeRequired check, because the database calls use
 * ConfigureAwait(false) and may resume off the UI thread. The _isLoading flag makes validation and
 * acceptance do nothing while the form is loading.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;
using System.Threading.Tasks;

namespace Belvivex.App.Forms.sp;

public partial class FrmSaleInvoice : Common.BaseForm
{
    #region Event Registration

    /// <summary>
    /// ثبت رویدادها - با استفاده از Template Method
    /// این متد به صورت خودکار توسط کلاس پایه فراخوانی می‌شود
    /// </summary>
    protected override async Task RegisterSpecificEvents()
    {
        #region دکمه های فرم فاکتور فروش در نوار ابزار بالای فرم
        // ثبت رویدادهای نوار ابزار
        toolStripInvoice.AddClicked += ToolStrip_AddClicked;
        toolStripInvoice.DeleteClicked += ToolStrip_DeleteClicked;
        toolStripInvoice.EditClicked += ToolStrip_EditClicked;
        toolStripInvoice.SaveClicked += ToolStrip_SaveClicked;
        toolStripInvoice.InvoiceSettlementClicked += ToolStrip_InvoiceSettlementClicked;
        toolStripInvoice.QuickPrintClicked += ToolStrip_QuickPrintClicked; // چاپ سریع
        toolStripInvoice.PrintInTemplateClicked += ToolStrip_PrintInTemplateClicked; // چاپ به فرمت خاص
        toolStripInvoice.ProfileViewClicked += ToolStrip_ProfileViewClicked; // پروفایل کاربر
        toolStripInvoice.PersonWorkSheetClicked += ToolStrip_PersonWorkSheetClicked; // کارپوشه فروشنده
        toolStripInvoice.ToExcelClicked += ToolStrip_ToExcelClicked; // چاپ اکسل
        toolStripInvoice.ToPDFClicked += ToolStrip_ToPDFClicked; // چاپ پی دی اف 
        toolStripInvoice.ExitClicked += ToolStrip_ExitClicked; // بستن فاکتور
        // دکمه‌های خودکار
        await toolStripInvoice.AutoHideUnusedButtonsAsync();
        #endregion
    }

    #endregion

    #region Customers Section

    private async Task GetPersonFloatAccountAsync()
    {
        using DBContext _context = _dbContextFactory.CreateDbContext();

        // Matches on Code against the combo text and keeps only Id and Name; if several accounts
        // share the code, FirstOrDefaultAsync takes whichever row the query returns first.
        var result = await _context.FloatAccounts
             .Where(pfa => pfa.Code == cmbProvider.Text)
             .Select(pfa => new
             {
                 Id = pfa.Id,
                 Name = pfa.Name,
             })
             .FirstOrDefaultAsync()
             .ConfigureAwait(false);

        if (result != null)
        {
            // اگر مشتری یافت شد
            _personFloatAccountId = result.Id;
            // Invoice.PersonFloatAccountId must be set before UpdateDebtInfoAsync, because that
            // query filters on the Invoice property, not on the field.
            Invoice.PersonFloatAccountId = _personFloatAccountId;

            // تنظیم نام مشتری در UI
            this.InvokeSafe(() => cmbProvider.Text = result.Name);

            // بروزرسانی اطلاعات بدهی مشتری
            await UpdateDebtInfoAsync();
            await RefreshInvoiceSummaryAsync();
        }
        else
        {
            // اگر مشتری یافت نشد
            _personFloatAccountId = default;
            Invoice.PersonFloatAccountId = _personFloatAccountId;
            this.InvokeSafe(() =>
            {
                cmbProvider.Text = string.Empty;
            });

            await UpdateDebtInfoAsync();
            await RefreshInvoiceSummaryAsync();
        }
    }

    #endregion

    #region Basic

    /// <summary>
    /// وضعیت بدهکاری یا بستانکاری مشتری فاکتور محاسبه و نمایش داده می شود
    /// </summary>
    private async Task UpdateDebtInfoAsync()
    {
        using DBContext _context = _dbContextFactory.CreateDbContext();
        // Sums Debit minus Credit for this account over documents in the session's fiscal year and
        // company dated before now. The decimal? cast lets an empty set give null, which becomes 0
        // below. Example: debits 500 and credits 200 give 300, shown as "300.00" with the Debtor
        // text and the danger colour; -150 shows "150.00" as Creditor.
        decimal? result = await _context.AccDocDetails
            .Where(p => (p.FloatAccountId == Invoice.PersonFloatAccountId)
            && (p.AccDoc.FiscalYearId == Session.Current.FiscalYearId)
            && (p.AccDoc.CompanyId == Session.Current.CompanyId)
            && p.AccDoc.DocDate < DateTime.Now)
            .SumAsync(p => (decimal?)(p.Debit - p.Credit))
            .ConfigureAwait(false);
        // اگر هیچ رکوردی یافت نشد، مقدار پیش‌فرض (0) در نظر گرفته می‌شود
        decimal sumDebit = result.GetValueOrDefault();

        if (InvokeRequired)
        {
            this.InvokeSafe(() =>
            {
                toolStripInvoice.LblStatus.Text = ($"{Math.Abs(sumDebit):N2}    {AppSettingsHolder.GetCurrencyName()}    {(sumDebit > 0 ? StateTexts.Debtor : sumDebit < 0 ? StateTexts.Creditor : StateTexts.Settled)}");
                // Only a positive balance gets the danger colour; zero and negative balances both
                // use the success colour.
                toolStripInvoice.LblStatus.BackColor = (sumDebit > 0) ? Session.CurrentTheme.DangerBackColor : Session.CurrentTheme.SuccessBackColor;
            });
        }
        else
        {
            toolStripInvoice.LblStatus.Text = ($"{Math.Abs(sumDebit):N2}    {AppSettingsHolder.GetCurrencyName()}    {(sumDebit > 0 ? StateTexts.Debtor : sumDebit < 0 ? StateTexts.Creditor : StateTexts.Settled)}");
            toolStripInvoice.LblStatus.BackColor = (sumDebit > 0) ? Session.CurrentTheme.DangerBackColor : Session.CurrentTheme.SuccessBackColor;
        }
    }

    public async Task SetInvokeInvoice()
    {
        // Returns without validating while _isLoading is true; otherwise ValidateInvoiceTabsAsync
        // runs through ButtonHelper.RunSingleLockAsync with btnOk.
        if (_isLoading)
            return;

        await ButtonHelper.RunSingleLockAsync(btnOk, ValidateInvoiceTabsAsync);
    }

    private async Task AcceptIfNotLoadingAsync()
    {
        if (_isLoading)
            return;

        await AcceptInvoiceAsync();
    }

    /// <summary>
    /// مشخصات سربرگ فاکتور از فاکتور دیگر در فاکتور جاری قرار می گیرد
    /// </summary>
    private async Task FillFromInvoiceAsync(Invoices invoice)
    {
        // The form is marked as edited and dirty before the header fields are copied from the
        // source invoice.
        _isEditMode = true;
        _isDirty = true;

        Invoice.CompanyId = invoice.CompanyId;
        Invoice.BranchId = invoice.BranchId;
        Invoice.FiscalYearId = invoice.FiscalYearId;
        Invoice.WarehouseId = invoice.WarehouseId;
        Invoice.PersonFloatAccountId = invoice.PersonFloatAccountId;
        Invoice.Description = invoice.Description;
        Invoice.DocDate = invoice.DocDate;
        // DocNo is not copied; both the property and the text box are set to NullTexts.NullString,
        // so the copy has no number of its own.
        Invoice.DocNo = NullTexts.NullString;
        Invoice.InvoiceTypeId = invoice.InvoiceTypeId;
        Invoice.RecordStatusTypeId = invoice.RecordStatusTypeId;
        Invoice.SettlementStatusId = invoice.SettlementStatusId;
        Invoice.OrderId = invoice.OrderId;

        // The private fields mirror the copied warehouse and customer so later lookups use the
        // same ids as Invoice.
        _warehouseId = invoice.WarehouseId;
        _personFloatAccountId = invoice.PersonFloatAccountId;

        if (InvokeRequired)
        {
            this.InvokeSafe(() =>
            {
                txtGeneralDescription.Text = invoice.Description ?? NullTexts.NullString;
                txtDocDate.Text = DateTimeHelper.ToPersianDate(invoice.DocDate);
                txtDocNo.Text = NullTexts.NullString;
            });
        }
        else
        {
            txtGeneralDescription.Text = invoice.Description ?? NullTexts.NullString;
            txtDocDate.Text = DateTimeHelper.ToPersianDate(invoice.DocDate);
            txtDocNo.Text = NullTexts.NullString;
        }

        // The balance runs first and uses the PersonFloatAccountId copied above; grid rows load
        // before the summary is refreshed.
        await UpdateDebtInfoAsync();
        await LoadInvoiceDetailsToGridAsync();
        await RefreshInvoiceSummaryAsync();
    }

    public async Task PersonWorkSheet()
    {
        this.InvokeSafe(() =>
        {
            #region Show Person WorkSheet
            // The account card opens modally on the UI thread for the current
            // _personFloatAccountId and is disposed when it closes.
            using (var form = new Managment.Accounting.Report.FrmAccDocCard())
            {
                form.PersonFloatAccountID = _personFloatAccountId;
                form.ShowDialog();
            }
            #endregion
        });
    }

    #endregion
}
