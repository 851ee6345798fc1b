/*
 * Routes the save to H when Bcp is positive and to h otherwise, and runs BcZ and v through
 * ButtonHelper's full lock.
 */
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Forms.Common;

namespace Belvivex.App.Forms.chk.CheckRec;

public partial class FrmCheckRec : BaseForm
{
    private async Task RunLockedAsync()
    {
        await ButtonHelper.RunFullLockAsync(BcZ, v);
    }

    private async Task<(bool Success, long ReceiptID)> SaveReceiptAsync()
    {
        // A zero or negative Bcp falls through to h.
        if (Bcp > 0) return await H();
        return await h();
    }
}
