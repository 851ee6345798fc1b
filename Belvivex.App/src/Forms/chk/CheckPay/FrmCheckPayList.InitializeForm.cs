using System.Threading.Tasks;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;

namespace Belvivex.App.Forms.chk.CheckPay
{
    public partial class FrmCheckPayList : BaseForm
    {
        private async Task InitializeFormAsync()
        {
            txtDueDate.Text = Belvivex.App.Utilities.Helpers.DateTimeHelper.ToPersianDate(Session.Current.FiscalYearEndDate);

            await LoadLookupDataAsync();
            // The flag is set once lookups are loaded; finally keeps it set even when loading
            // throws.
            _lookupsLoaded = true;

            try
            {
                await LoadDataAsync();
            }
            finally
            {
                _lookupsLoaded = true;
            }
            SetupGridColumns();
        }
    }
}
