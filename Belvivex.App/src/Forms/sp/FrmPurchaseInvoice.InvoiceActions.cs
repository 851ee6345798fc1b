/*
 * Handles the invoice actions on the purchase invoice form: choosing a warehouse, choosing a
 * person account, deleting the invoice, and reopening it for editing. The two selection methods
 * store the chosen id in a form field and on the in-memory invoice. They then run follow-up
 * loaders so that dependent data is refreshed. Each method returns true only when its action went
 * through, so callers can tell whether to continue.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Services.prs;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Data.Models;
using Belvivex.App.Services.sp;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Helpers;
using Belvivex.App.Modules.ProductPickers.Forms;
using Belvivex.App.ViewModels.Sp;
using Belvivex.App.Forms.Common;
using Belvivex.Core.Data;
using Belvivex.App.Forms.Common.Selector;
using System;
using System.Collections.Generic;

namespace Belvivex.App.Forms.sp;

public partial class FrmPurchaseInvoice : BaseForm
{
    /// <summary>
    /// Shows a single-choice selector over active warehouses, listing name and description and
    /// searching on the id as text; returns false when nothing is selected.
    /// </summary>
    private async Task<bool> SelectWarehouse()
    {
        // The context lives only for this method, and the awaited selector finishes with it before
        // it is disposed.
        await using var context = await _dbContextFactory.CreateDbContextAsync();
        var selected = await SelectorService.ShowSelectorAsync<Warehouses>(
            context:           context,
            title:             Localization.Lang.Warehouses,
            filter:            x => x.IsActive,
            displayColumnName: x => x.Name,
            searchColumnName:  x => x.Id.ToString(),
            valueMember:       x => x.Id,
            allowMultiSelect:  false,
            extraProperties: new List<ExtraProperty<Warehouses>>
            {
                new ExtraProperty<Warehouses>
                {
                    ColumnName = Localization.Lang.Description,
                    Expression = x => x.Description ?? ""
                }
            });

        if (selected is not null)
        {
            // Shows the choice as id and name, e.g. id 3 named Main appears as "3 - Main".
            _txtWarehouseNameValue.Text = $"{selected.Id} - {selected.Name}";
            _selectedWarehouseValueId   = selected.Id;
            // The invoice's warehouse is set before LoadDefaultWarehouseAsync runs, so that call
            // sees the new choice.
            _tmpInvoice.WarehouseId     = _selectedWarehouseValueId;
            await LoadDefaultWarehouseAsync();
            
            return true;
        }
        return false;
    }
    
    private async Task<bool> SelectPerson()
    {
        var service = new PersonService(_dbContextFactory);

        var selected = await service.SelectPersonFloatAccountAsync();

        if (selected is not null)
        {
            _txtPersonNameValue.Text    = selected.Name;
            _txtPersonCodeValue.Text    = selected.Code ?? "";
            _selectedPersonFloatAccountId = selected.Id;
            // The new account id is on the invoice before PersonSelection and
            // UpdatePersonInfoAsync run, in that order.
            _tmpInvoice.PersonFloatAccountId = _selectedPersonFloatAccountId;

            await PersonSelection();
            await UpdatePersonInfoAsync();
            return true;
        }
        return false;
    }
    
    private async Task<bool> DeleteInvoiceAsync()
    {
        try
        {
            var (success, message) = await _invoiceService.DeleteInvoiceAsync(_tmpInvoice.Id, AppEnums.InvoiceType.Purchase);
            if (success)
            {
                this.InvokeSafe(() => { DialogHelper.ShowInfo(Localization.Lang.InvoiceSuccessfullyDeleted, "اطلاعیه"); });
                // The form is closed only if it has not already been disposed.
                if (!this.IsDisposed) { Close(); }
                return true;
            }
            // The service message is a sequence joined one entry per line.
            this.InvokeSafe(() => { DialogHelper.ShowWarning(string.Join(Environment.NewLine, message)); });
            return false;
        }
        catch (Exception ex)
        {
            var capturedEx = ex;
            AppLogger.LogError(ex, $"خطا در حذف فاکتور {_tmpInvoice.Id}");
            if (!this.IsDisposed)
            {
                this.InvokeSafe(() => {DialogHelper.ShowError(Localization.Lang.ContactSupport + capturedEx.Message, Localization.Lang.ErrorTitle);});
            }
            return false;
        }
    }

    private async Task<bool> EditInvoice()
    {
        var (canEdit, newInvoiceId) = await EnsureCanEditAsync();
        // A zero or negative id counts as failure even when editing is allowed.
        if (!canEdit || newInvoiceId <= (long)0) return false;
        // Opens a purchase invoice form for the returned id and closes this form.
        FormFactory.ShowAndClose(FormFactory.CreatePurchaseInvoiceForm(newInvoiceId, false, true), parentForm: this);
        return true;
    }
}
