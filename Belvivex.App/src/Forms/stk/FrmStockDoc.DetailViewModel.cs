/*
 * Handles warehouse selection, the delete and save buttons, and turning a stored stock document
 * detail into a grid row model. Choosing a warehouse sets warehouseId and the current document's
 * warehouse, then reloads the details. The reload must come after warehouseId is set, because
 * BuildDetailViewModelAsync reads that field for its inventory lookup. Each method opens its own
 * short-lived DBContext from the factory.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.ViewModels.Stk;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Belvivex.App.Services.prd;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.Json;
using System.Windows.Forms;

namespace Belvivex.App.Forms.stk
{
    public partial class FrmStockDoc : Belvivex.App.Forms.Common.BaseForm
    {
		private async System.Threading.Tasks.Task SelectWarehouseAsync()
		{
			// The button stays disabled while the selector is open so it cannot be opened twice;
			// finally re-enables it only if the form was not disposed during the await.
			btnSelectWarehouse.Enabled = false;
			try
			{
				await using (DBContext db = await dbContextFactory.CreateDbContextAsync())
				{
					var warehouse = await SelectorService.ShowSelectorAsync<Warehouses>(
						db,
						eLt._(),
						x => x.IsActive,
						x => x.Name,
						x => x.Id.ToString(),
						x => x.Id,
						false,
						new List<ExtraProperty<Warehouses>>
						{
							new ExtraProperty<Warehouses>
							{
								ColumnName = eLt._(),
								Expression = x => x.Description ?? string.Empty
							}
						});
					// A null result leaves the text box, warehouseId and the document unchanged.
					if (warehouse != null)
					{
						txtWarehouse.Text = $"{warehouse.Id} - {warehouse.Name}";
						warehouseId = warehouse.Id;
						currentStockDoc.WarehouseId = warehouseId;

						// This must follow the assignment above so the rebuilt rows look up
						// inventory in the newly chosen warehouse.
						await LoadDetailsAsync();
					}
				}
			}
			finally
			{
				if (!IsDisposed)
				{
					btnSelectWarehouse.Enabled = true;
				}
			}
		}

		private async System.Threading.Tasks.Task DeleteClickAsync()
		{
			// If the user declines, nothing is locked or deleted.
			if (!DialogHelper.ShowQuestion(eLt._(), eLt._()))
			{
				return;
			}

			await ButtonHelper.RunFullLockAsync(toolBar.BtnDelete, Delete);
		}


		private async System.Threading.Tasks.Task SaveClickAsync()
		{
			await ButtonHelper.RunSingleLockAsync(btnSave, Save);
		}




		/// <summary>
		/// Builds one grid row from a detail record, resolving product and unit names, conversion
		/// rate, unit cost, quantity and current stock.
		/// </summary>
		private async System.Threading.Tasks.Task<Belvivex.App.ViewModels.Stk.StockDetailViewModel> BuildDetailViewModelAsync(Belvivex.Core.Data.Models.StockDocDetails item, long sortIndex, long? stockFlowTypeId = null)
		{
			await using DBContext db = await dbContextFactory.CreateDbContextAsync();

			// Lấy StockFlowType từ tham số hoặc từ form
			var actualStockFlowTypeId = stockFlowTypeId ?? currentStockFlowTypeId;

			var product = await db.Products.FindAsync(item.ProductId);
			var unit = await db.Units.FindAsync(item.UnitId);


			// Sử dụng UnitId và MainUnitId từ StockDocDetails record để lấy conversionRate đúng
			var conversionRate = await ServiceLocator.GetRequiredService<IUnitService>().GetConversionRateAsync(item.ProductId, item.UnitId, item.MainUnitId);

			// Tính UnitCost trước khi tạo viewModel để đảm bảo UnitCost luôn được tính
			var unitCost = item.UnitCostPrice ?? 0;
			// Unit cost falls back step by step: with no unit price, 4 units out and a total of
			// 100 give 25.
			if (unitCost == 0)
			{
				// A positive input quantity takes precedence over the output quantity.
				var qty = item.InputQuantity > 0 ? item.InputQuantity : item.OutputQuantity;

				if (qty > 0)
				{
					if (item.TotalCostPrice.HasValue && item.TotalCostPrice > 0)
					{
						unitCost = item.TotalCostPrice.Value / qty;
					}
				}
			}
			if (unitCost == 0)
			{
				// If cost is still 0, a main-unit price of 10 and a rate of 12 give 120.
				if (item.MainUnitCostPrice.HasValue && item.MainUnitCostPrice > 0)
				{
					unitCost = item.MainUnitCostPrice.Value * conversionRate;
				}
			}

			var viewModel = new Belvivex.App.ViewModels.Stk.StockDetailViewModel
			{
				SortIndex = sortIndex,
				Id = item.Id,
				ProductId = item.ProductId,
				ProductName = product?.Name ?? string.Empty,
				UnitId = item.UnitId,
				UnitName = unit?.Name ?? string.Empty,
				MainUnitId = item.MainUnitId,
				ConversionRate = conversionRate,
				UnitCost = unitCost,
				Description = item.Description ?? string.Empty,
				OriginalStockDocDetail = item,
				StockFlowTypeId = actualStockFlowTypeId
			};

			// Xác định InputQuantity hoặc OutputQuantity theo StockFlowTypeId
			if (actualStockFlowTypeId == 1) // Nhập kho
			{
				// Only the quantity for this flow type is copied; other flow type values leave
				// both unset.
				viewModel.InputQuantity = item.InputQuantity;
			}
			else if (actualStockFlowTypeId == 2) // Xuất kho
			{
				viewModel.OutputQuantity = item.OutputQuantity;
			}

			// Lấy tồn kho
			if (viewModel.ProductId > 0 && warehouseId > 0)
			{
				// A missing inventory row shows as 0 stock.
				var inventory = await db.Inventory.FirstOrDefaultAsync(x => x.WarehouseId == warehouseId && x.ProductId == viewModel.ProductId);
				viewModel.CurrentInventory = inventory?.Quantity ?? 0;
			}

			return viewModel;
		}
    }
}
