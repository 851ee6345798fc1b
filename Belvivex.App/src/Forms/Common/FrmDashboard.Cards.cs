using Belvivex.App.Dtos;
using Belvivex.App.Services.ops;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Dtos;
using ela;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Common
{
    /// <summary>
    /// What no other piece of the dashboard holds: the cards built from
    /// <see cref="DashboardCardKeys.All"/> (only the cards the user may see), the loaders of the cards
    /// that have none (debtor customers, recent sale orders, sale and purchase invoices, returned
    /// cheques; FrmDashboard.UnpaidInvoicesAndLoad.cs names them), and the helpers the loaders call to show their text.
    /// </summary>
    public partial class FrmDashboard
    {
        private int _autoRefreshBusy;
        private readonly ToolTip _cardToolTip = new ToolTip();

        /// <summary>The label each loader names, as the card that shows its text.</summary>
        private static readonly Dictionary<string, string> CardOfLabel = new Dictionary<string, string>
        {
            { "RsLabelPendingInvoicesSum", jfo.Im() },
            { "lblBirthday", jfo.IU() },
            { "labelProducts", jfo.IX() }
        };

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
                // Loading until its loader has shown its text.
                var card = new Controls.DashboardCard(entry.Key, entry.Title) { IsLoading = true };
                if (_cardIcons.TryGetValue(entry.Key, out string? icon))
                {
                    card.IconImage = LoadCardImage(icon);
                }
                _cards[entry.Key] = card;
                tlpCards.Controls.Add(card, index % 3, index / 3);
                index++;
            }
            tlpCards.ResumeLayout(true);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Shows a loader's text on its card, the whole of it also as the card's tooltip. The loaders
        /// resume on the UI thread, so the card is set directly (SetCardDescription's Invoke needs a
        /// window handle, which a dashboard in a tab that is not shown has none of under Mono).
        /// </summary>
        private void SetCardTooltip(string key, string text)
        {
            if (!_cards.TryGetValue(key, out Controls.DashboardCard? card))
            {
                return;
            }
            card.Description = text;
            card.IsLoading = false;
            _cardToolTip.SetToolTip(card, text);
            foreach (Control part in card.Controls)
            {
                _cardToolTip.SetToolTip(part, text);
            }
        }

        private void SetTextToLabel(string labelName, string text) => SetCardTooltip(CardOfLabel[labelName], text);

        /// <summary>Every card is a shortcut to its list (OnCardClicked); a later load does not wire it twice.</summary>
        private void AddShortcuts()
        {
            foreach (var card in _cards.Values)
            {
                card.CardClicked -= Card_Clicked;
                card.CardClicked += Card_Clicked;
            }
        }

        private void Card_Clicked(object? sender, string key) => OnCardClicked(key);

        /// <summary>After a load: the cards are laid out again with their new texts and the header shows the time.</summary>
        private void UpdateDashboardLayout()
        {
            tlpCards.PerformLayout();
            UpdateLastUpdateLabel();
        }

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
                    await LoadDashboardAsync();
                }
            }
            finally
            {
                Interlocked.Exchange(ref _autoRefreshBusy, 0);
            }
        }

        /// <summary>Runs one card's figure query and shows it; a failure is logged and the card says so.</summary>
        private async Task LoadCardAsync(string key, Func<Core.Data.DBContext, Task<string>> figure)
        {
            try
            {
                using var db = _dbContextFactory.CreateDbContext();
                SetCardTooltip(key, await figure(db));
            }
            catch (Exception ex)
            {
                SetCardTooltip(key, "خطا در دریافت اطلاعات");
                AppLogger.LogError(ex);
            }
        }

        /// <summary>Customers whose float account owes (debit above credit), as FrmDebtorCustomersList lists them.</summary>
        private Task LoadDebtorCustomersAsync() => LoadCardAsync(jfo.IP(), async db =>
        {
            long companyId = Session.Current.CompanyId;
            var debts = db.FloatAccounts
                .Where(fa => fa.PersonId != null && fa.CompanyId == companyId)
                .Select(fa => fa.AccDocDetails.Sum(d => (decimal?)(d.Debit - d.Credit)) ?? 0m)
                .Where(debt => debt > 0);
            int count = await debts.CountAsync();
            decimal sum = count == 0 ? 0 : await debts.SumAsync();
            return $"{count:N0} مشتری بدهکار - {sum:N0} {AppSettingsHolder.GetCurrencyName()}";
        });

        private Task LoadRecentSaleOrdersAsync() => LoadCardAsync(jfo.IQ(), async db =>
        {
            DateTime monthAgo = DateTime.Today.AddDays(-30);
            return $"{await db.Orders.CountAsync(o => o.CompanyId == Session.Current.CompanyId && o.DocDate >= monthAgo):N0} سفارش در ۳۰ روز اخیر";
        });

        private Task LoadRecentSaleInvoicesAsync() => LoadInvoicesOfMonthAsync(jfo.Ir(), AppEnums.InvoiceType.Sale);

        private Task LoadRecentPurchaseInvoicesAsync() => LoadInvoicesOfMonthAsync(jfo.Is(), AppEnums.InvoiceType.Purchase);

        private Task LoadInvoicesOfMonthAsync(string key, AppEnums.InvoiceType invoiceType) => LoadCardAsync(key, async db =>
        {
            long type = (long)invoiceType;
            DateTime monthAgo = DateTime.Today.AddDays(-30);
            var invoices = db.Invoices.Where(i => i.CompanyId == Session.Current.CompanyId && i.InvoiceTypeId == type && i.DocDate >= monthAgo);
            int count = await invoices.CountAsync();
            decimal sum = count == 0 ? 0 : await invoices.SumAsync(i => i.PayableAmount);
            return $"{count:N0} فاکتور در ۳۰ روز اخیر - {sum:N0} {AppSettingsHolder.GetCurrencyName()}";
        });

        private Task LoadReturnedChequesAsync() => LoadCardAsync(jfo.Iv(), async db =>
        {
            long manual = (long)AppEnums.CheckRecStatusEnum.ManualReturned;
            long bank = (long)AppEnums.CheckRecStatusEnum.BankReturned;
            int count = await db.CheckRecs.CountAsync(c => c.CompanyId == Session.Current.CompanyId && (c.CheckRecStatusTypeId == manual || c.CheckRecStatusTypeId == bank));
            return $"{count:N0} چک برگشتی";
        });
    }
}
