/*
 * Handles grid edits, unit switching, saving and loading for an inventory shift document form.
 * Cell edits and unit picks write through to the row's detail view model, then copy its recomputed
 * quantity and amount back into the cells and recalculate totals. The flags _isUpdating,
 * _isLoading and _isReadOnly gate both grid handlers, and code raises _isUpdating while it changes
 * rows itself so those handlers return early. On load the form fetches data, then builds the grid,
 * columns and events, applies the theme, sets keys and refreshes buttons, in that order.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.UnitSelector;
using Belvivex.App.Services;
using Belvivex.App.Utilities.Constants;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Ops;
using Belvivex.App.ViewModels.Sp;
using Belvivex.App.ViewModels.Stk;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;

namespace Belvivex.App.Forms.stk;

public partial class FrmInventoryShift : BaseForm
{
	private async Task OnGridCellEndEdit(object? sender, DataGridViewCellEventArgs e)
	{
		// Ignores header or out-of-range cells, and any edit made while loading, during a
		// code-driven update, or in read-only mode.
		if (e.RowIndex < 0 || e.RowIndex >= _details.Count || _isUpdating || _isLoading || _isReadOnly || e.ColumnIndex < 0 || e.ColumnIndex >= dgvDetails.Columns.Count)
		{
			return;
		}
		DataGridViewRow row = dgvDetails.Rows[e.RowIndex];
		InventoryShiftDetailViewModel item = _details[e.RowIndex];
		string colName = dgvDetails.Columns[e.ColumnIndex].Name;
		if (colName == InvsKeys.Quantity)
		{
			// An empty or unparsable quantity leaves the item as it was, but totals are still
			// recalculated below.
			if (row.Cells[InvsKeys.Quantity].Value != null && decimal.TryParse(row.Cells[InvsKeys.Quantity].Value.ToString(), out var val))
			{
				item.Quantity = val;
				// The computed quantity turns the danger color when it exceeds the stock quantity;
				// otherwise the color is cleared.
				if (item.CalculatedQuantity > item.StockQuantity)
				{
					row.Cells[InvsKeys.CalculatedQuantity].Style.BackColor = Session.CurrentTheme.DangerBackColor;
				}
				else
				{
					row.Cells[InvsKeys.CalculatedQuantity].Style.BackColor = Color.Empty;
				}
				row.Cells[InvsKeys.CalculatedQuantity].Value = item.CalculatedQuantity;
				row.Cells[InvsKeys.Amount].Value = item.Amount;
			}
		}
		else if (colName == InvsKeys.Description && row.Cells[InvsKeys.Description].Value != null)
		{
			// Description is stored only when the cell holds a value, so clearing the cell keeps
			// the previous text.
			item.Description = row.Cells[InvsKeys.Description]?.Value?.ToString() ?? string.Empty;
		}
		await RecalculateTotalsAsync();
	}

	private async Task OnGridCellContentClick(object? sender, DataGridViewCellEventArgs e)
	{
		if (_isUpdating || _isLoading || e.RowIndex < 0 || e.ColumnIndex < 0 || e.RowIndex >= dgvDetails.Rows.Count || e.ColumnIndex >= dgvDetails.Columns.Count || dgvDetails.Columns[e.ColumnIndex].Name != InvsKeys.Action || _isReadOnly)
		{
			return;
		}
		// The row's bound item is used here rather than an index into _details.
		if (!(dgvDetails.Rows[e.RowIndex].DataBoundItem is InventoryShiftDetailViewModel detail))
		{
			return;
		}
		// Units are fetched on the first click and kept on the detail for later clicks.
		if (detail.AvailableUnits == null || detail.AvailableUnits.Count == 0)
		{
			detail.AvailableUnits = await _inventoryShiftService.GetProductUnitsAsync(detail.ProductId, AppSettingsHolder.CurrentSettings.DefaultPriceTypeId);
		}
		// With one unit or none there is nothing to switch to.
		if (detail.AvailableUnits.Count <= 1)
		{
			DialogHelper.ShowInfo(Resources.ProductHasNoOtherUnits, Resources.OtherUnits);
			return;
		}
		// Maps each unit to the OrderUnitItem shape the selector takes; a null result means the
		// user cancelled.
		OrderUnitItem selectedUnit = UnitSelectorForm.Show(detail.AvailableUnits.Select((ShiftUnitItem u) => new OrderUnitItem
		{
			UnitId = u.UnitId,
			UnitName = u.UnitName,
			ConversionRate = u.ConversionRate,
			SellingPrice = u.SellingPrice,
			CostPrice = u.CostPrice,
			WholesalePrice = u.WholesalePrice,
			LastPurchasePrice = u.LastPurchasePrice,
			PurchasePrice = u.PurchasePrice,
			DiscountRate = u.DiscountRate
		}).ToList(), detail.UnitId, detail.ProductName);
		if (selectedUnit == null)
		{
			return;
		}
		// Blocks the grid handlers while this method writes cell values; the finally block always
		// clears it.
		_isUpdating = true;
		try
		{
			detail.UnitId = selectedUnit.UnitId;
			detail.UnitName = selectedUnit.UnitName;
			// The conversion factor is set before the refresh so recalculated values use the new
			// rate.
			detail.SetConversionFactor(selectedUnit.ConversionRate);
			detail.RefreshCalculatedValues();
			// The row index is checked again because the grid may have changed while the dialog
			// was open.
			if (e.RowIndex < dgvDetails.Rows.Count)
			{
				DataGridViewRow row = dgvDetails.Rows[e.RowIndex];
				if (row.DataGridView?.Columns.Contains(InvsKeys.CalculatedQuantity) ?? false)
				{
					row.Cells[InvsKeys.CalculatedQuantity].Value = detail.CalculatedQuantity;
					if (detail.CalculatedQuantity > detail.StockQuantity)
					{
						row.Cells[InvsKeys.CalculatedQuantity].Style.BackColor = Session.CurrentTheme.DangerBackColor;
					}
					else
					{
						row.Cells[InvsKeys.CalculatedQuantity].Style.BackColor = Color.Empty;
					}
				}
				if (row.DataGridView?.Columns.Contains(InvsKeys.Amount) ?? false)
				{
					row.Cells[InvsKeys.Amount].Value = detail.Amount;
				}
			}
		}
		finally
		{
			_isUpdating = false;
		}
		// Totals are recalculated after the flag is cleared.
		await RecalculateTotalsAsync();
	}

	private async Task SaveInventoryShiftAsync()
	{
		await using DBContext context = await _contextFactory.CreateDbContextAsync();
		_inventoryShift.CompanyId = Session.Current.CompanyId;
		_inventoryShift.BranchId = Session.Current.BranchId;
		_inventoryShift.FiscalYearId = Session.Current.FiscalYearId;
		_inventoryShift.DocDate = DateTime.Now;
		// The document number comes from the serial generator through the same context that saves
		// the record.
		_inventoryShift.DocNo = await SerialNumberGenerator.GetNextNumberAsync(context, AppEnums.EntityType.InventoryShift, null);
		_inventoryShift.InsertedBy = Session.Current.UserId;
		_inventoryShift.InsertServerDateTime = DateTimeHelper.GetServerDateTime(context);
		_inventoryShift.UpdateVersion = 1;
		_inventoryShift.RecordStatusTypeId = 1L;
		// Each saved shift is inserted as new, with version 1, status 1 and a fresh GUID.
		_inventoryShift.UniqueIdentifierValue = Guid.NewGuid();
		context.Add(_inventoryShift);
		await context.SaveChangesAsync();
	}

	private async Task LoadDataAsync()
	{
		if (!_inventoryShiftId.HasValue || _inventoryShiftId <= 0)
		{
			// A missing, zero or negative id stops loading before any database work.
			throw new InvalidOperationException(Resources.InvalidRecordId);
		}
		await using DBContext context = await _contextFactory.CreateDbContextAsync();
		InventoryShifts shift = await _inventoryShiftService.LoadInventoryShiftAsync(context, _inventoryShiftId.Value);
		SetupInventoryShiftHeader(shift);
		CreateInventoryShiftDetailTab();
		// Held while rows are replaced so cell events raised by the rebinding are ignored.
		_isUpdating = true;
		try
		{
			_details.Clear();
			List<InventoryShiftDetailViewModel> details = await _inventoryShiftService.GetInventoryShiftDetailViewModelsAsync(context, shift);
			foreach (InventoryShiftDetailViewModel item in details)
			{
				_details.Add(item);
			}
			await RecalculateTotalsAsync();
		}
		finally
		{
			_isUpdating = false;
		}
	}

	private async Task ProductGridForm_Load(object? sender, EventArgs e)
	{
		try
		{
			await LoadAsync();
			InitializeGrid();
			InitializeColumns();
			InitializeEvents();
			ApplyTheme();
			await SetFKKey();
			RefreshButtonsState();
		}
		catch (Exception ex)
		{
			AppLogger.LogError(ex, Resources.ErrorLoadingInventoryShiftDocument);
			// The error dialog is shown only if the form still exists and has a window handle.
			if (!IsDisposed && IsHandleCreated)
			{
				DialogHelper.ShowError(Resources.ErrorLoadingDataPrefix + ex.Message, Resources.Error);
			}
		}
	}
}
