/*
 * Clears the date range and reloads the worksheet and its summary; RefreshAsync reloads both
 * without touching the filter.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Desktop;
using Belvivex.Library.Assets;
using Belvivex.Library.Enumerations;
using Belvivex.Library.Helper;
using Belvivex.Library.Models.TaxOffice;
using Belvivex.Library.Models.Wallet;
using Belvivex.Library.Reporting;
using static Belvivex.App.Utilities.UtilityUi;
using static Belvivex.Library.Assets.GlobalVar;

namespace Belvivex.App.Forms.Crm;

public partial class FrmPersonWorksheet : BaseForm
{
    private async Task ClearDateFilterAsync()
    {
        _fromDate = null;
        _toDate = null;

        // The text boxes are skipped once the form is disposed, but the reloads still run.
        if (!IsDisposed)
        {
            _dateFilter.TxtFromDate.Text = string.Empty;
            _dateFilter.TxtToDate.Text = string.Empty;
        }

        // The worksheet load finishes before the summary load starts.
        await LoadWorksheetAsync();
        await LoadSummaryAsync();
    }

    private async Task RefreshAsync()
    {
        await LoadWorksheetAsync();
        await LoadSummaryAsync();
    }
}
