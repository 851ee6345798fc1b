/*
 * Loads a stock document and adds products picked in a selector dialog to it, and wraps the delete
 * and save actions. LoadDocumentAsync runs two steps through InvokeSafe, awaits f, and runs F and
 * G only when ace is false. AddSelectedProductsAsync appends each selection both as a detail
 * entity on acB and as a view model in acb, with an on-hand quantity read from Inventory for
 * warehouse acg.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.ProductPickers.Forms;
using Belvivex.App.ViewModels.Stk;
using Belvivex.Core.Data.Models;
using Belvivex.App.Utilities.Helpers;
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.Core.Utilities;

namespace Belvivex.App.Forms.stk;

public partial class FrmStockDoc : Belvivex.App.Forms.Common.BaseForm {
	private async Task LoadDocumentAsync() {
		await using (DBContext db = await acc.CreateDbContextAsync()) {
			ControlExtensions.InvokeSafe(this, X);
			ControlExtensions.InvokeSafe(this, x);
			await f();
			if (!ace) {
				await F();
				await G();
			}
		}
	}

	private async Task AddSelectedProductsAsync() {
		await using (DBContext dbSys = await acc.CreateDbContextAsync()) {
			// Negative stock quantities are allowed only when acG is 1.
			using (FrmStockProductSelector selector = new FrmStockProductSelector(acc, acg, dbSys, acG) {
				AllowNegativeStockQuantity = acG == 1L
			}) {
				if (await FormDialogHelper.ShowDialogAsync(selector, this) == DialogResult.OK) {
					acI = true;
					try {
						// Row numbers continue after the existing rows: with 3 rows, the first new
						// row gets 4.
						long lie = acb.Count + 1;
						foreach (var selected in selector.SelectionResults) {
							StockDocDetails sde = A(selected);
							acB.StockDocDetails.Add(sde);

							// Create view model with display properties
							StockDetailViewModel viewM = await ConvertToViewModelAsync(sde, lie, acG);
							viewM.UnitName = selected.UnitName;
							viewM.UnitId = selected.UnitId;
							viewM.ConversionRate = selected.ConversionRate;
							viewM.UnitCost = selected.UnitCost;
							viewM.ProductName = await A(selected.ProductId);
							viewM.SetQuantityForFlowType(selected.Quantity);

							var inv = await dbSys.Inventory
									.FirstOrDefaultAsync(i => i.WarehouseId == acg && i.ProductId == selected.ProductId);
							// A product with no inventory row in this warehouse counts as zero on
							// hand.
							decimal curQty = inv?.Quantity ?? 0;

							// When ace is false and acf has a value, another detail for the same
							// product already on the document adjusts the quantity: acG 1
							// subtracts its input quantity and acG 2 adds its output quantity.
							if (!ace && acf.HasValue) {
								var existing = acB.StockDocDetails
									.FirstOrDefault(d => d.ProductId == selected.ProductId && !ReferenceEquals(d, sde));

								if (existing != null) {
									if (acG == 1)
										curQty -= existing.CalculatedInputQuantity;
									else if (acG == 2)
										curQty += existing.CalculatedOutputQuantity;
								}
							}

							viewM.UpdateInventory(curQty);

							acb.Add(viewM);
							lie++;
						}
						await H();
						r();
					} finally {
						// acI is reset even if a conversion or inventory query throws partway
						// through the loop.
						acI = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// The delete runs only after the user confirms the question.
	/// </summary>
	private async Task DeleteRecord() { if (DialogHelper.ShowQuestion("Delete this transaction?", "Confirm Delete")) await ButtonHelper.RunFullLockAsync(acl, () => ae()); }
	private async Task SaveRecord() { await ButtonHelper.RunFullLockAsync(ack, () => af()); }
}
