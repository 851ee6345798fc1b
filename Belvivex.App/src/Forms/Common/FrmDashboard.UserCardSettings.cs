/*
 * Builds the user's dashboard. Several loaders start together and are awaited as a group, then
 * events are wired, the cards arranged and DashboardLoaded set. BuildCardsAsync filters a fixed
 * card list by access and the user's saved visibility, places the cards three per row in LOT and
 * records each card in Grids under its tag.
 */
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.Core;
using Belvivex.Core.Data;
using Belvivex.Core.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Belvivex.App.Services.ops;

namespace Belvivex.App.Forms.Common;

public partial class FrmDashboard : BaseForm
{
    private async Task LoadDashboardAsync()
    {
        await Task.WhenAll(
            LoadInfoCardsAsync(),
            LoadCardStylesAsync(),
            LoadCardQueriesAsync(),
            LoadCardTooltipsAsync(),
            BuildCardsAsync(),
            LoadCardColorsAsync(),
            LoadCardMenusAsync(),
            LoadCardInstructionsAsync(),
            RefreshCardsAsync());

        // These steps run only after every task above has finished; if any task throws, WhenAll
        // rethrows and DashboardLoaded stays unset.
        WireCardEvents();
        ArrangeCards();
        DashboardLoaded = true;
    }

    private async Task BuildCardsAsync()
    {
        var settings = await DI.Services.GetRequiredService<IUserSettingsService>()
            .GetDashboardSettingsAsync(Session.Current.UserId);

        // An empty saved list becomes null, so every card the user can access is shown, not none.
        var visibleCards = settings.VisibleCards.Count == 0 ? null : settings.VisibleCards;

        (string Tag, string Title, Image? Icon)[] cards =
        [
            (L.DashboardOverdueCustomerCard,      L.DashboardOverdueCustomerCard_Title,      Properties.Resources.BallRed24x24),
            (L.DashboardOverdueProviderCard,      L.DashboardOverdueProviderCard_Title,      Properties.Resources.BallYellow24x24),
            (L.DashboardActiveClientCostsCard,    L.DashboardActiveClientCostsCard_Title,    Properties.Resources.Money24x24),
            (L.DashboardActiveCpOrdersCard,       L.DashboardActiveCpOrdersCard_Title,       Properties.Resources.ShoppingCart24x24),
            (L.DashboardActiveBuyBackOrdersCard,  L.DashboardActiveBuyBackOrdersCard_Title,  Properties.Resources.ShoppingCartWithItems24x24),
            (L.DashboardPositiveStockItemsCard,   L.DashboardPositiveStockItemsCard_Title,   Properties.Resources.BallGreen24x24),
            (L.DashboardActiveUsersCard,          L.DashboardActiveUsersCard_Title,          Properties.Resources.User24x24),
            (L.DashboardUserApprovalsCard,        L.DashboardUserApprovalsCard_Title,        Properties.Resources.Check24x24),
            (L.DashboardMajoritariQtyCard,        L.DashboardMajoritariQtyCard_Title,        Properties.Resources.Object24x24)
        ];

        var row = 0;
        var column = 0;

        foreach (var (tag, title, icon) in cards)
        {
            if (!CanAccess(tag)) continue;
            if (visibleCards != null && !visibleCards.Contains(tag)) continue;

            var card = new DashboardCard { Title = title, IconImage = icon, Dock = DockStyle.Fill, Margin = new Padding(5) };
            // Each loop pass captures its own tag, so each card opens its own details.
            card.CardClicked += (_, _) => ShowCardDetails(tag);

            LOT.Controls.Add(card, column, row);
            Grids[tag] = card;

            // The column wraps at 3. Five cards land at (column,row) (0,0), (1,0), (2,0), (0,1),
            // (1,1); skipped cards leave no gaps.
            column++;

            if (column < 3) continue;

            column = 0;
            row++;
        }
    }
}
