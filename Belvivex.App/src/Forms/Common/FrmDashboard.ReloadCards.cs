/*
 * Marks every card in _cards as loading, then awaits LoadDashboardAsync to reload the dashboard.
 */
using System.Threading.Tasks;
using Belvivex.App.Forms.Base;

namespace Belvivex.App.Forms.Common
{
    public partial class FrmDashboard : BaseForm
    {
        private async Task ReloadCardsAsync()
        {
            foreach (var card in _cards.Values)
            {
                card.IsLoading = true;
            }

            // The loading flags are all set before this await, so they are already in place when
            // the reload starts.
            await LoadDashboardAsync();
        }
    }
}
