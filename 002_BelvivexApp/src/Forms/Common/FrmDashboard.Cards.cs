using Belvivex.App.Services.ops;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Common
{
    /// <summary>
    /// The dashboard's cards: built from <see cref="DashboardCardKeys.All"/> (only the cards the
    /// user may see), each filled with one figure read from the database.
    /// The order of DashboardCardKeys.All is the order of FrmDashboard.OnCardClicked: overdue
    /// receivable invoices, overdue payable invoices, debtor customers, recent sale orders, recent sale
    /// invoices, recent purchase invoices, today's birthdays, returned cheques, low stock.
    /// </summary>
    public partial class FrmDashboard
    {
        private int _autoRefreshBusy;

        private Task LoadDashboardCardsAsync()
        {
            tlpCards.SuspendLayout();
            tlpCards.Controls.Clear();
            _cards.Clear();
            int index = 0;
            foreach (var entry in DashboardCardKeys.All)
            {
                if (!HasCardPermission(entry.Key))
                {
                    continue;
                }
                var card = new Controls.DashboardCard(entry.Key, entry.Title);
                if (_cardIcons.TryGetValue(entry.Key, out string? icon))
                {
                    card.IconImage = LoadCardImage(icon);
                }
                card.CardClicked += (_, key) => OnCardClicked(key);
                _cards[entry.Key] = card;
                tlpCards.Controls.Add(card, index % 3, index / 3);
                index++;
            }
            tlpCards.ResumeLayout(true);
            return Task.CompletedTask;
        }

        private async Task LoadAllCardDataAsync()
        {
            foreach (var card in _cards.Values)
            {
                card.IsLoading = true;
            }
            var keys = DashboardCardKeys.All.Select(a => a.Key).ToList();
            foreach (var pair in _cards.ToList())
            {
                string text;
                try
                {
                    text = await ReadCardFigureAsync(keys.IndexOf(pair.Key));
                }
                catch (Exception ex)
                {
                    Utilities.Logger.AppLogger.LogError(ex, "Dashboard card " + pair.Key);
                    text = "—";
                }
                pair.Value.IsLoading = false;
                // The load resumes on the UI thread, so the card is set directly: SetCardDescription's
                // Invoke needs a window handle, which a dashboard in a tab that is not shown has none of.
                pair.Value.Description = text;
            }
            UpdateLastUpdateLabel();
        }

        private Task RefreshAllCardsAsync() => LoadAllCardDataAsync();

        /// <summary>Timer refresh; a tick while the previous refresh still runs is skipped.</summary>
        private async Task AutoRefreshAsync()
        {
            if (Interlocked.Exchange(ref _autoRefreshBusy, 1) == 1)
            {
                return;
            }
            try
            {
                if (Visible && _isLoaded)
                {
                    await LoadAllCardDataAsync();
                }
            }
            finally
            {
                Interlocked.Exchange(ref _autoRefreshBusy, 0);
            }
        }

        private async Task<string> ReadCardFigureAsync(int cardIndex)
        {
            using var db = _dbContextFactory.CreateDbContext();
            DateTime today = DateTime.Today;
            DateTime monthAgo = today.AddDays(-30);
            long sale = (long)AppEnums.InvoiceType.Sale;
            long purchase = (long)AppEnums.InvoiceType.Purchase;
            long settled = (long)AppEnums.InvoiceSettlementStatus.FullySettled;
            switch (cardIndex)
            {
                case 0:
                case 1:
                {
                    long type = cardIndex == 0 ? sale : purchase;
                    var q = db.Invoices.Where(i => i.InvoiceTypeId == type && i.SettlementStatusId != settled
                                                   && i.SettlementDueDate != null && i.SettlementDueDate < today);
                    int count = await q.CountAsync();
                    decimal sum = count == 0 ? 0 : await q.SumAsync(i => i.TotalAmount);
                    return $"{count:N0} فاکتور - {sum:N0} ریال";
                }
                case 2:
                {
                    var q = db.Invoices.Where(i => i.InvoiceTypeId == sale && i.SettlementStatusId != settled);
                    int count = await q.CountAsync();
                    return $"{count:N0} فاکتور تسویه نشده";
                }
                case 3:
                    return $"{await db.Orders.CountAsync(o => o.DocDate >= monthAgo):N0} سفارش در ۳۰ روز اخیر";
                case 4:
                    return $"{await db.Invoices.CountAsync(i => i.InvoiceTypeId == sale && i.DocDate >= monthAgo):N0} فاکتور در ۳۰ روز اخیر";
                case 5:
                    return $"{await db.Invoices.CountAsync(i => i.InvoiceTypeId == purchase && i.DocDate >= monthAgo):N0} فاکتور در ۳۰ روز اخیر";
                case 6:
                {
                    int month = today.Month, day = today.Day;
                    int count = await db.Persons.CountAsync(p => p.Birthday != null && p.Birthday.Value.Month == month && p.Birthday.Value.Day == day);
                    return $"{count:N0} نفر";
                }
                case 7:
                {
                    long manual = (long)AppEnums.CheckRecStatusEnum.ManualReturned;
                    long bank = (long)AppEnums.CheckRecStatusEnum.BankReturned;
                    int count = await db.CheckRecs.CountAsync(c => c.CheckRecStatusTypeId == manual || c.CheckRecStatusTypeId == bank);
                    return $"{count:N0} چک برگشتی";
                }
                default:
                    return "—";
            }
        }
    }
}
