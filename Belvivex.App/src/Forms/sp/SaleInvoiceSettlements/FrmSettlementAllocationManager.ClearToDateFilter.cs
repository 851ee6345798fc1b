/*
 * Empties the to-date text box in the filter panel, then reloads the form's data.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;

namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements
{
    public partial class FrmSettlementAllocationManager : BaseForm
    {
        private async Task ClearToDateFilterAsync()
        {
            filterPanel.TxtToDate.Text = string.Empty;
            // The field is cleared before this reload, so the reload sees the empty to-date value
            // rather than the previous one.
            await LoadDataAsync();
        }
    }
}
