/*
 * Restores the customer balance used earlier according to its sign: a positive amount is applied,
 * a negative one reloads the saved calculation, and zero applies no balance.
 */
using System;
using System.Threading.Tasks;
using Belvivex.App.Forms.Common;

namespace Belvivex.App.Forms.sp.OrderPaymentMaturity;

public partial class FrmOrderMaturityCalculator : BaseForm
{

    #region Instance Methods - CALCULATOR

    private async Task ApplyOldUsedCustomerBalanceAsync()
    {
        if (oldUsedCustomerBalance > decimal.Zero)
        {
            ApplyPositiveCustomerBalance();
        }
        else if (oldUsedCustomerBalance < decimal.Zero)
        {
            await ReloadSavedCalculationAsync();
        }
        else
            ApplyNoCustomerBalance();
        return;
    }

    #endregion
}
