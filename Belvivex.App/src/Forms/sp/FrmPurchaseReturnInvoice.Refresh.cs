/*
 * Adds an awaitable refresh step to the form that skips all work while aFF is true.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Services;
using Belvivex.Core.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.sp
{
    public partial class FrmPurchaseReturnInvoice : BaseForm
    {

        private async Task TryRefreshAsync()
        {
            if (aFF) return;
            // Callers awaiting this method wait until P completes.
            await P();
        }
    }
}
