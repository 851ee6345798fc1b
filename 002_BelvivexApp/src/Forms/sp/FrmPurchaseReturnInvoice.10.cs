using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Helpers;
using Belvivex.App.Forms.telebot;
using Belvivex.App.Services;
using Belvivex.Core.Data.Context;
using Belvivex.Core.Entities.Persons;
using Belvivex.Core.Entities.Products;
using Belvivex.Core.Entities.Taxpayers.TaxCollectData;
using Belvivex.Core.Entities.Transactions;
using Belvivex.Core.Services;
using Belvivex.App.modal;
using Belvivex.App.repositories.persons;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Services.Taxpayers.Invoices;
using Belvivex.Core.Entities.Sequences;

namespace Belvivex.App.Forms.sp
{
    public partial class FrmPurchaseReturnInvoice : BaseForm
    {

        /// <summary>
        /// Awaiting this task waits for the whole refresh, and any exception from P reaches the
        /// caller through it.
        /// </summary>
        private async Task TryRefreshAsync()
        {
            // When aFF is set, the task completes at once without calling P.
            if (aFF) return;
            await P();
        }
    }
}
