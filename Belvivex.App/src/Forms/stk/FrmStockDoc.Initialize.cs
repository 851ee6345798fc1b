/*
 * Loads a stock document, or prepares a new one, into the form: its header, numbered detail rows,
 * the combo box, the type tree and the total. It also loads the person float account linked to the
 * document and shows its code, name, mobile number and county. UI work is passed through
 * InvokeSafe or InvokeAsync because the awaited loads may resume off the UI thread.
 */
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services;
using Microsoft.EntityFrameworkCore;
using System.Data;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.Stk;

namespace Belvivex.App.Forms.stk;


public partial class FrmStockDoc : BaseForm
{
    private async Task InitializeComponentAsync()
    {
        try
        {
            // A null document id is passed to the loader as 0.
            var stockDoc = await LoadStockDocAsync(_stockDocId.GetValueOrDefault());
            this.InvokeSafe(() => BindDataToForm(stockDoc));
            this.InvokeSafe(() => TxtStockDetails.SelectAll());
            // The operation type is stored and loaded only when the document has a positive type
            // id.
            if (stockDoc.StockOpTypeId > 0)
            {
                _stockOpTypeId = stockDoc.StockOpTypeId;
                await LoadStockOpTypeAsync(stockDoc.StockOpTypeId);
            }
            // The flag stays true while rows, combo, tree and total are filled, and the finally
            // block clears it even if one of these steps throws.
            _isLoading = true;
            try
            {
                this.InvokeSafe(() => UpdateControlsState());
                // Rows are numbered from 1 in Id order: details with Ids 7, 3 and 9 get numbers 2,
                // 1 and 3.
                long number = 1;
                foreach (var stockDocDetail in stockDoc.StockDocDetails.OrderBy(s => s.Id))
                {
                    var detail = await ConvertToViewModelAsync(stockDocDetail, number);
                    _stockDetails.Add(detail);
                    number++;
                }
                await FillOtherStockDocTypeComboBoxAsync();
                await FillStockDocTypesTreeViewAsync();
                CalculateAndDisplayTotalSum();
            }
            finally
            {
                _isLoading = false;
            }
        }
        catch (Exception ex)
        {
            this.InvokeSafe(() => ex.HandleAppException());
        }
    }
    private async Task InitializeNewStockDocAsync()
    {
        try
        {
            // Copy and reference modes build the header from the existing _stockDoc and keep its
            // flow type.
            if (_isCopyMode || _isReferenceMode)
            {
                await FillStockDocHeaderForNewStockAsync
                  (_stockDoc, _stockDocTypeId
                  , _stockDoc.StockFlowTypeId);
            }
            else
            {
                await FillStockDocHeaderAsync();
            }
            await PrepareStockDetailsAsync();
            CalculateAndDisplayTotalSum();
        }
        catch (Exception ex)
        {
            // The error is shown only once the window handle exists, and then rethrown so the
            // caller also sees the failure.
            if (IsHandleCreated)
            {
                await InvokeAsync(() => ex.HandleAppException());
            }
            throw;
        }
    }
    private async Task LoadPersonFloatAccountAsync()
    {
        long? personFloatAccountId = _stockDoc.PersonFloatAccountId;
        if (personFloatAccountId <= 0)
        {
            return;
        }

        await using (DBContext context = await _dbContextFactory.CreateDbContextAsync())
        {
            // Person is included twice so both its Province and its County are loaded.
            FloatAccounts account = await context.FloatAccounts.Include(p => p.Person).ThenInclude(p => p.Province)
                .Include(p => p.Person)
                .ThenInclude(p => p.County)
                .FirstOrDefaultAsync(f => f.Id == _stockDoc.PersonFloatAccountId)
                .ConfigureAwait(continueOnCapturedContext: false);
            if (account != null)
            {
                _personFloatAccountId = account.Id;
                // ConfigureAwait(false) lets this code resume off the UI thread, so the controls
                // are set directly only when no invoke is needed.
                if (InvokeRequired)
                {
                    this.InvokeSafe(delegate
                    {
                        BindFormControls(account);
                    });
                }
                else
                {
                    TxtAccountCode.Text = account.Code ?? "";
                    TxtAccountName.Text = account.Name ?? "";
                    TxtMobileNumber.Text = "0" + MobileNumberFormatter.Format(account.Person.MobileNumber ?? "");
                    TxtCounty.Text = account.Person.County?.Name ?? "";
                }
            }
        }
    }
}
