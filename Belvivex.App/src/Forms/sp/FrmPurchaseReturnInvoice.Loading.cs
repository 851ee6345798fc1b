/*
 * Loads what a purchase-return invoice form shows: an invoice being edited with its detail rows,
 * the person behind its float account, and its warehouse, and prepares the header for new
 * invoices. The edit loader sets _warehouseId, which the warehouse lookup then reads. Database
 * reads use ConfigureAwait(false) and so may resume off the UI thread, which is why controls are
 * written through InvokeSafe or InvokeAsync when InvokeRequired.
 */
#region

using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

#endregion

namespace Belvivex.App.Forms.sp;

public partial class FrmPurchaseReturnInvoice : BaseForm
{
    #region Procedures

    private async Task LoadInvoiceForEditAsync ()
    {
      try
      {
        // A null or non-positive id stops loading; the exception is caught below and reported
        // rather than propagated.
        if (_editingInvoiceId is null or <= 0) throw new InvalidOperationException(ela.jfo.bKb());

        var invoice = await _invoiceService.LoadInvoiceAsync(_editingInvoiceId.Value);

        this.InvokeSafe(() => invoice.IsRefundedInvoice = 1);
        _warehouseId = invoice.WarehouseId;
        this.InvokeSafe(() => _isLoadingInvoiceDetails = true);
        _isLoadingInvoiceDetails = true;

        try
        {
          this.InvokeSafe(() => SetDetailsGridState(false, true));
          // Rows are numbered from 1 in ascending detail Id, so details with Ids 7, 3 and 9 become
          // rows 1 (Id 3), 2 (Id 7) and 3 (Id 9).
          var rowIndex = 1L;
          foreach (var detail in invoice.InvoiceDetails.OrderBy(x => x.Id))
          {
            var viewModel = await _invoiceService.ConvertToViewModelAsync(detail, rowIndex);
            _invoiceDetails.Add(viewModel);
            rowIndex++;
          }
        }
        finally
        {
          // Clearing the flag in finally keeps it from staying set when a conversion throws.
          _isLoadingInvoiceDetails = false;
        }

        // Totals are recomputed once, after every row has been added.
        await UpdateInvoiceTotalsAsync();
      }
      catch (Exception exception)
      {
        this.InvokeSafe(() => ev.ez(pb.bK!, exception));
      }
    }

    private async Task LoadPersonDetailsAsync ()
    {
      // A non-positive account id means no person is linked, so the fields keep their current
      // text.
      if (_invoice.PersonFloatAccountId <= 0) return;

      using var context = _dbContextFactory.CreateDbContext();
      var         person  = await context.FloatAccounts.Include(x => x.Person).ThenInclude(p => p!.Province).Include(x => x.Person).ThenInclude(p => p!.County).FirstOrDefaultAsync(x => x.Id == _invoice.PersonFloatAccountId).ConfigureAwait(false);

      // With no matching account, both the fields and _personFloatAccountId stay unchanged.
      if (person is null) return;

      _personFloatAccountId = person.Id;
      if (this.InvokeRequired)
        await this.InvokeAsync(() =>
        {
          txtPersonName.Text = person.Name ?? ela.jfo.Y();
          txtPersonCode.Text = person.Code ?? ela.jfo.Y();
          txtPersonMobile.Text = string.Concat(ela.jfo.Bgs(), MobileNumberFormatter.Format(person.Person.MobileNumber ?? ela.jfo.Y()), ela.jfo.Bgs());
          txtPersonCounty.Text = person.Person.County?.Name ?? ela.jfo.Y();
        });
      else
      {
        txtPersonCode.Text = person.Code ?? ela.jfo.Y();
        txtPersonName.Text = person.Name ?? ela.jfo.Y();
        txtPersonMobile.Text = (ela.jfo.Bgs() + MobileNumberFormatter.Format(person.Person.MobileNumber ?? ela.jfo.Y()) + ela.jfo.Bgs());
        txtPersonCounty.Text = person.Person.County?.Name ?? ela.jfo.Y();
      }
    }

    private async Task LoadWarehouseDetailsAsync ()
    {
      if (_warehouseId <= 0) return;

      await using var context = _dbContextFactory.CreateDbContext();
      var         warehouse = await context.Warehouses.FirstOrDefaultAsync(x => x.Id == _warehouseId).ConfigureAwait(false);

      if (warehouse is not null)
      {
        if (this.InvokeRequired)
          this.InvokeSafe(() => txtWarehouse.Text = ela.jfo.bJW() + warehouse.Id + ela.jfo.cpX() + warehouse.Name);
        else
          txtWarehouse.Text = warehouse.Id + ela.jfo.gt() + warehouse.Name;
      }
    }

    private async Task CreateNewInvoiceBySourceInvoiceAsync ()
    {
      try
      {
        // New invoices get a header built from the warehouse and the PurchaseReturn type, others
        // load their source invoice; both then load header details.
        if (_isNewInvoice)
        {
          await _invoiceService.FillInvoiceHeaderForNewInvoiceAsync(_invoice, _warehouseId, AppEnums.InvoiceType.PurchaseReturn);
        }
        else
        {
          await LoadSourceInvoiceAsync();
        }

        await LoadHeaderDetailsAsync();
      }
      catch (Exception exception)
      {
        this.InvokeSafe(() => ev.ez(pb.bF!, exception));
        // Unlike the edit loader, this rethrows after reporting, so the caller also sees the
        // failure.
        throw;
      }
    }

    #endregion
  }
