/*
 * Partial piece of the purchase invoice form that covers loading and refreshing, the toolbar
 * buttons, the credit/debit balance display and choosing a unit from the details grid. Load
 * prepares the grid on the UI thread, awaits F, then awaits e and f only when aEP is false. The
 * button handlers check aEp and, for cancel and delete, ask for confirmation before passing work
 * to ButtonHelper. A unit choice writes to the row's view model under the aEr flag, then awaits g.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.UnitSelector;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Dtos;

namespace Belvivex.App.Forms.sp;

public partial class FrmPurchaseInvoice : BaseForm
{
    #region 3.Main Functions

    private async Task LoadFormDataAsync()
    {
        await using var db = await aEN.CreateDbContextAsync();
        // SetupGrid and X go through InvokeSafe so they run on the UI thread even when loading
        // continues off it.
        this.InvokeSafe(() => SetupGrid());
        this.InvokeSafe(X);

        await F();

        if (!aEP)
        {
            await e();
            await f();
        }
    }

    /// <summary>
    /// Steps run in the order shown, and the first exception skips every later step.
    /// </summary>
    private async Task RefreshFormAsync()
    {
        try
        {
            await b();
            D();
            c();
            C();
            a();
            await B();
            r();
        }
        catch (Exception ex)
        {
            Logger.AppLogger.LogError(ex, Messages.bol.bKB());
            // Skips the error dialog when the form is disposed or has no window handle, so a
            // refresh that fails during closing is only logged.
            if (this.IsDisposed || !this.IsHandleCreated)
                return;

            DialogHelper.ShowError(
                Messages.Help.bhM() + ex.Message,
                Messages.Help.Fu());
        }
    }
    #endregion

    #region Buttons
    /// <summary>
    /// The keyboard shortcut uses aeL and y, while the Save button uses aEx and aB.
    /// </summary>
    private async Task OnSaveShortcutAsync()
    {
        if (aEp)
            return;

        await ButtonHelper.RunSingleLockAsync(aeL, y);
    }

    private async Task OnCancelClickedAsync()
    {
        if (!DialogHelper.ShowQuestion(Messages.Help.bhk(), Messages.Help.abo()))
        {
            return;
        }

        // Cancel, copy and delete use RunFullLockAsync, while save and new use RunSingleLockAsync.
        await ButtonHelper.RunFullLockAsync(aEV, aF);
    }

    private async Task OnCopyClickedAsync()
    {
        await ButtonHelper.RunFullLockAsync(aEU, aG);
    }

    private async Task OnSaveClickedAsync()
    {
        if (aEp)
            return;

        await ButtonHelper.RunSingleLockAsync(aEx, aB);
    }

    private async Task OnNewClickedAsync()
    {
        if (aEp)
            return;

        await ButtonHelper.RunSingleLockAsync(aEy, aC);
    }

    private async Task OnDeleteClickedAsync()
    {
        if (!DialogHelper.ShowQuestion(Messages.Help.bKa(), Messages.Help.abo()))
        {
            return;
        }

        await ButtonHelper.RunFullLockAsync(aEt.BtnDelete, Z);
    }
    #endregion

    #region Credit / Debit Status
    private void ShowCreditDebitStatus(decimal balance)
    {
        // Colour rule for aeU: positive is danger, negative is warning, zero is success.
        aeU.SetReference(
            text: balance.ToString(AppConstants.Format.aFi),
            textAttributes: Session.CurrentTheme.IntegersBoldFontAttributes,
            backColor: balance > decimal.Zero ?
                Session.CurrentTheme.DangerBackColor :
                balance < decimal.Zero ?
                Session.CurrentTheme.WarningBackColor :
                Session.CurrentTheme.SuccessBackColor);

        this.InvokeSafe(() =>
        {
            // Shows the absolute amount, so -150 appears as 150 and its sign is given only by the
            // bGA message.
            aEt.LblStatus.Text = $"{Math.Abs(balance).ToString(AppConstants.Format.aFi)} " +
                $"{AppSettingsHolder.GetCurrencyName()} " +
                $"{(balance > decimal.Zero ? Messages.Help.bGm() : balance < 0 ? Messages.Help.bGA() : Messages.Help.bGn())}";

            // Unlike aeU, a negative balance gets the success colour here.
            aEt.LblStatus.BackColor = balance > decimal.Zero ?
                    Session.CurrentTheme.DangerBackColor :
                     Session.CurrentTheme.SuccessBackColor;
        });
    }
    #endregion

    #region 8.Grid Editing Events
    private async Task SelectUnitAsync(DataGridViewCellEventArgs e)
    {
        if (aEr || aES)
            return;

        // Header clicks give an index of -1 and are ignored.
        if (e.RowIndex < 0 || e.ColumnIndex < 0)
            return;

        if (e.RowIndex >= aem.Rows.Count)
            return;

        if (e.ColumnIndex >= aem.Columns.Count)
            return;

        if (aem.Columns[e.ColumnIndex].Name != Messages.Help.bDK())
            return;

        if (aEp)
            return;

        if (aem.Rows[e.RowIndex].DataBoundItem is not InvoiceDetailViewModel vm)
            return;

        // Units are loaded only on first use and cached on the row's view model.
        if (vm.AvailableUnits == null || vm.AvailableUnits.Count == 0)
        {
            var viewModel = vm;
            viewModel.AvailableUnits = await aEn.GetProductUnitsAsync(vm.ProductId, AppSettingsHolder.CurrentSettings.DefaultPriceTypeId);
        }

        // Zero or one unit leaves nothing to choose, so an info message is shown instead.
        if (vm.AvailableUnits.Count <= 1)
        {
            DialogHelper.ShowInfo(
                Messages.Help.bhl(),
                Messages.Help.Info());
            return;
        }
        var result = UnitSelectorForm.Show(
            vm.AvailableUnits.Select(u => new Belvivex.App.ViewModels.Sp.OrderUnitItem {
                UnitId= u.UnitId,
                UnitName= u.UnitName,
                ConversionRate= u.ConversionRate,
                Price= u.Price,
                Cost= u.Cost,
                ProfitAmount= u.ProfitAmount,
                ProfitPercentage= u.ProfitPercentage,
            }).ToList(),
             vm.UnitId,
           vm.ProductName);

        // A null result means the selector was closed without a choice.
        if (result == null)
            return;

        // While aEr is true, SelectUnitAsync returns at its first check, so setter side effects
        // cannot reopen the selector.
        aEr = true;
        try
        {
            vm.UnitId = result.UnitId;
            vm.UnitName = result.UnitName;
            vm.ConversionRate = result.ConversionRate;

            // A zero price keeps the current unit price.
            if (result.Price > 0)
                vm.UnitPrice = result.Price;
        }
        finally
        {
            aEr = false;
        }

        await g();
    }
    #endregion
}
