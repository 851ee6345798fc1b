/*
 * Shows the account balance of the document's person on a status label, and fills each detail
 * row's current inventory figure from the warehouse stock table. For a document that is already
 * saved, the inventory figure has that saved document's own movement for the product taken back
 * out. Each method opens its own database context. UI changes go through InvokeSafe when the work
 * may be running off the UI thread.
 */
#region References...
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.Stk;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
#endregion

namespace Belvivex.App.Forms.stk
{
	public partial class FrmStockDoc : BaseForm
	{
		private async Task UpdateFinancialSummary()
		{
			await using var context = await _contextFactory.CreateDbContextAsync();

			// The sum is Debit minus Credit over the person's float-account rows dated before now,
			// in the session's fiscal year and company. The nullable cast turns an empty set into
			// null, which becomes 0.
			decimal balance = (await context.AccDocDetails
				.Where(x => x.FloatAccountId == _stockDoc.PersonFloatAccountId &&
							x.AccDoc.FiscalYearId == Session.Current.FiscalYearId &&
							x.AccDoc.CompanyId == Session.Current.CompanyId &&
							x.AccDoc.DocDate < DateTime.Now)
				.SumAsync(x => (decimal?)(x.Debit - x.Credit))
				.ConfigureAwait(false)) ?? 0;

			// After ConfigureAwait(false), this code may resume on a thread-pool thread, so label
			// updates must be marshalled.
			if (InvokeRequired)
			{
				this.InvokeSafe(() =>
				{
					// For example, a balance of -150.5 shows 150.5 in the culture's fixed-point
					// format, then the currency name and l.biK. Zero picks l.bij.
					m_detail.LblStatus.Text = $"{Math.Abs(balance).ToString("F")} {AppSettingsHolder.GetCurrencyName()} {(balance > 0 ? l.bik : balance < 0 ? l.biK : l.bij)}";
					// Only a positive balance gets the danger color; zero and negative balances
					// get the success color.
					m_detail.LblStatus.BackColor = (balance) > 0 ? Session.CurrentTheme.DangerBackColor : Session.CurrentTheme.SuccessBackColor;
				});
			}
			else
			{
				m_detail.LblStatus.Text = $"{Math.Abs(balance).ToString("F")} {AppSettingsHolder.GetCurrencyName()} {(balance > 0 ? l.bik : balance < 0 ? l.biK : l.bij)}";
				m_detail.LblStatus.BackColor = (balance) > 0 ? Session.CurrentTheme.DangerBackColor : Session.CurrentTheme.SuccessBackColor;
			}
		}

		private async Task BrowserDetailsPanel_CellEndEdit_async(int detailRow)
		{
			// Any index outside the list, including -1, leaves everything unchanged.
			if (detailRow >= 0 && detailRow < StockDocDetails.Count)
			{
				var item = StockDocDetails[detailRow];
				if (item.ProductId > 0 && WarehouseId > 0)
				{
					await using var context = await _contextFactory.CreateDbContextAsync();
					var stock = await context.Inventory
						.FirstOrDefaultAsync(x => x.WarehouseId == WarehouseId && x.ProductId == item.ProductId);

					// A product with no inventory record counts as zero stock.
					decimal dbQty = stock?.Quantity ?? 0;

					// Eğer kaydedilmiş bir dokümandaysak, eski hareketi stoktan geri al
					if (!IsNewTransaction && StockDocId.HasValue)
					{
						// Only the first saved line for this product is backed out, even if the
						// product appears on several lines.
						var excludedLine = _stockDoc.StockDocDetails.FirstOrDefault(x => x.ProductId == item.ProductId);
						if (excludedLine != null)
						{
							// For example, stock 100 with a saved input of 10 on a type 1 document
							// gives 90. Other document types are not adjusted.
							if (StockDocTypeId == 1) dbQty -= excludedLine.CalculatedInputQuantity; // Girişi iptal et
							else if (StockDocTypeId == 2) dbQty += excludedLine.CalculatedOutputQuantity; // Çıkışı iptal et
						}
					}

					this.InvokeSafe(() => item.CurrentInventory = dbQty);
				}
			}
		}

		/// <summary>
		/// Runs the same calculation as the single-row method for every row, sequentially over one
		/// shared context. Here CurrentInventory is assigned directly, without InvokeSafe.
		/// </summary>
		private async Task BulkInventoryCheck_async()
		{
			using var context = _contextFactory.CreateDbContext();

			foreach (var item in StockDocDetails)
			{
				if (item.ProductId > 0 && WarehouseId > 0)
				{
					decimal dbQty = (await context.Inventory
						.FirstOrDefaultAsync(x => x.WarehouseId == WarehouseId && x.ProductId == item.ProductId))?.Quantity ?? 0;

					if (!IsNewTransaction && StockDocId.HasValue)
					{
						var excludedLine = _stockDoc.StockDocDetails.FirstOrDefault(x => x.ProductId == item.ProductId);
						if (excludedLine != null)
						{
							if (StockDocTypeId == 1) dbQty -= excludedLine.CalculatedInputQuantity;
							else if (StockDocTypeId == 2) dbQty += excludedLine.CalculatedOutputQuantity;
						}
					}

					item.CurrentInventory = dbQty;
				}
			}
			this.InvokeSafe(() => BrowerDetailsPanel_CellEndEdit_async(-1));
		}
	}
}
