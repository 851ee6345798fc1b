/*
 * Loads an existing purchase invoice, or fills the header for a new one, into the form.
 * InitializeAsync picks the path from _isNewInvoice and then runs FinishInitializationAsync.
 * LoadInvoiceAsync gets the invoice from _invoiceService, writes the header controls through
 * InvokeSafe and rebuilds _invoiceDetails while _isLoading is set. LoadWarehouseAsync and
 * LoadPersonFloatAccountAsync each open a short-lived context from _dbContextFactory to show a
 * description or a name. Errors are logged and shown in a message box, not rethrown.
 */
using System.Data.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore.Infrastructure;
using static Belvivex.Core.Constants.AppEnums;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Logger;
using InvoiceViewModel = Belvivex.App.ViewModels.Sp.InvoiceViewModel;
using InvoiceDetailViewModel = Belvivex.App.ViewModels.Sp.InvoiceDetailViewModel;

namespace Belvivex.App.Forms.sp;

public partial class FrmPurchaseInvoice : BaseForm
{
    #region InitializeAsync

    private async Task InitializeAsync()
    {
        try
        {
            if (_isNewInvoice)
            {
                await _invoiceService.FillInvoiceHeaderForNewInvoiceAsync(_invoice, _warehouseId, InvoiceType.SauidPurchase);
            }
            else
            {
                // LoadInvoiceAsync catches and logs its own errors, so FinishInitializationAsync
                // still runs after a failed load.
                await LoadInvoiceAsync();
            }

            await FinishInitializationAsync();
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, ela.jfo.bKc());
            this.InvokeSafe(() => { MessageBox.Show(Message.MS001, Message.ApplicationName); });
        }
    }

    private async Task LoadInvoiceAsync()
    {
        try
        {
            // A missing or non-positive id throws here; the outer catch logs it and shows the
            // message box.
            if (!_invoiceId.HasValue || _invoiceId <= 0)
            {
                throw new InvalidOperationException(ela.jfo.bKb());
            }

            var invoice = await _invoiceService.LoadInvoiceAsync(_invoiceId.Value);
            this.InvokeSafe(() =>
            {
                _invoice = invoice;

                // A null IssueDate falls back to the current local time.
                DtpIssueDate.Value = invoice.IssueDate?.ConvertToPortableGregorianDateTime() ?? DateTime.Now;

                TxtInvoiceNumber.Text = Convert.ToString(invoice.InvoiceNumber);
            });

            // The loaded warehouse id replaces the field, so a later LoadWarehouseAsync looks up
            // this invoice's warehouse.
            _warehouseId = invoice.WarehouseId;

            this.InvokeSafe(() =>
            {
                TxtPersonFloatAccount.Text = invoice.PersonFloatAccountName;
                TxtPersonSignature.Text = invoice.PersonSignature;
                TxtIssuerSignature.Text = invoice.IssuerSignature;
                TxtPersonIdentity.Text = invoice.PersonIdentityNumber;
                TxtPersonPhoneNumber.Text = invoice.PersonPhoneNo;
                TxtPersonCounty.Text = invoice.PersonCountyName;
                TxtPersonProvince.Text = invoice.PersonProvinceName;
                TxtDescription.Text = invoice.Description;
            });

            // The flag is cleared in finally, so a failing row conversion cannot leave it set.
            _isLoading = true;

            try
            {
                this.InvokeSafe(ClearInvoiceDetails);

                // Rows are numbered from 1 in ascending Id order: details with Ids 9, 4 and 7 get
                // row numbers 1, 2 and 3 for Ids 4, 7 and 9.
                long rowNumber = 1;
                foreach (var item in invoice.InvoiceDetails.OrderBy(r => r.Id))
                {
                    InvoiceDetailViewModel ivm =
                        await _invoiceService.ConvertToViewModelAsync(item, rowNumber);

                    _invoiceDetails.Add(ivm);

                    rowNumber += 1;
                }
            }
            finally
            {
                _isLoading = false;
            }

            await OnInvoiceLoadedAsync();
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, ela.jfo.bKC());
            // The message box is skipped when the form has already been disposed.
            if (!IsDisposed)
            {
                this.InvokeSafe(() => { MessageBox.Show(Message.MS001, Message.ApplicationName); });
            }
        }
    }

    private async Task LoadWarehouseAsync()
    {
        // A zero or negative id skips the query and leaves the warehouse text unchanged.
        if (_warehouseId > 0)
        {
            await using var dbContext = await _dbContextFactory.CreateDbContextAsync();
            // After ConfigureAwait(false) the code may not be on the UI thread, so the text box is
            // set through InvokeSafe.
            var warehouse = await dbContext.Warehouses.FirstOrDefaultAsync(r => r.Id == _warehouseId).ConfigureAwait(false);
            if (warehouse != null)
            {
                this.InvokeSafe(() => TxtWarehouse.Text = warehouse.Description);
            }
        }
    }

    #endregion

    #region LoadAdministration

    private async Task LoadPersonFloatAccountAsync()
    {
        if (_invoice.PersonFloatAccountId > 0)
        {
            await using var dbContext = await _dbContextFactory.CreateDbContextAsync();
            // Person is included twice so that both its Province and its County are loaded.
            var floatAccountInfo = await dbContext.FloatAccounts.Include(fa => fa.Person).ThenInclude(p => p.Province)
                .Include(fa => fa.Person)
                .ThenInclude(p => p.County)
                .FirstOrDefaultAsync(fa => fa.Id == _invoice.PersonFloatAccountId).ConfigureAwait(false);

            if (floatAccountInfo != null)
            {
                // _personFloatAccountId changes only when the account is found.
                _personFloatAccountId = floatAccountInfo.Id;
                this.InvokeSafe(() => TxtFloatAccountName.Text = floatAccountInfo.Name);
            }
        }
    }

    #endregion
}
