/*
 * Handles the inventory shift form's buttons and item grid events, and moves data between the
 * header entity abn, the row list abO and the on-screen fields. Async work from click handlers
 * runs through EventHandlerExtensions.RunSafe, each call with a label for the action. Code that
 * changes rows sets abt while it runs. The grid handlers and row-move methods return early while
 * abt, abU or abr (depending on the method) is set, so a change made by the code does not trigger
 * another edit. ApplyViewModelToEntity rebuilds the entity's detail collection from the rows,
 * reusing each row's earlier entity object.
 */
using Belvivex.App.Controls;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Modules.ProductPickers.Forms;
using Belvivex.App.ViewModels.Stk;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using System.Windows.Forms;
using FastReport;

namespace Belvivex.App.Forms.stk
{
	public partial class FrmInventoryShift : BaseForm
	{
		private void btnAddRow_Click(object sender, EventArgs e)
		{
			AddRow();
		}
		private void BtnCopyRow_Click(object? sender, EventArgs e) { EventHandlerExtensions.RunSafe(() => CopyRowAsync(), "Copy row"); }
		private void btnDeleteRow_Click(object sender, EventArgs e)
		{
			DeleteRow();
		}
		private void btnExit_Click(object? sender, EventArgs e) { EventHandlerExtensions.RunSafe(() => ExitAsync(), "Exit form"); }
		private void BtnNew_Click(object? sender, EventArgs e) { EventHandlerExtensions.RunSafe(() => ResetAsync(), "New form"); }
		private void btnSave_Click(object? sender, EventArgs e) { EventHandlerExtensions.RunSafe(() => SaveAsync(), "Save form"); }
		private void btnThreeDots_Click(object sender, EventArgs e)
		{
			OpenDocDatePicker();
		}
		private void btnViewPrinting_Click(object sender, EventArgs e)
		{
			ViewPrinting();
		}
		private void btnViewRecords_Click(object? sender, EventArgs e)
		{
			// The IsDisposed check keeps Close from being called on a form that is already
			// disposed.
			if (!IsDisposed)
			{
				Close();
			}
		}
		private void dgvItems_UserDeletingRow(object? sender, DataGridViewRowCancelEventArgs e)
		{
			// Cancelling leaves the row in the grid while another row change is running or abU is
			// set.
			if (abt || abU)
			{
				e.Cancel = true;
				return;
			}

			var deletingRow = e.Row?.DataBoundItem as InventoryShiftDetailViewModel;
			// A grid row with no InventoryShiftDetailViewModel behind it is not deleted.
			if (deletingRow == null)
			{
				e.Cancel = true;
				return;
			}

			// abt is set only around the Remove call, and the finally block clears it even if
			// Remove throws.
			abt = true;
			try
			{
				abo.Remove(deletingRow);
			}
			finally
			{
				abt = false;
			}

			// Totals are recalculated once the row is out of the list, and Cancel stays false so
			// the grid finishes the delete.
			EventHandlerExtensions.RunSafe(() => RefreshAmountTotalAsync(), "Refresh row amount");
			e.Cancel = false;
		}
		private void dgvItems_CurrentCellChanged(object? sender, EventArgs e)
		{
			CommitCurrentCell();
		}
		private void dgvItems_DataBindingComplete(object? sender, DataGridViewBindingCompleteEventArgs e)
		{
			// While abU is set, the current cell is not committed after binding.
			if (abU)
			{
				return;
			}

			CommitCurrentCell();
		}
		private void dgvItems_KeyDown(object? sender, KeyEventArgs e)
		{
			// Only Alt+Up and Alt+Down reorder rows, and other keys pass through to the grid
			// untouched.
			if (!e.Alt)
			{
				return;
			}

			if (abr || abt || abU)
			{
				return;
			}

			if (aCl.CurrentRow == null)
			{
				return;
			}

			var rowIndex = aCl.CurrentRow.Index;

			// With five rows, Alt+Up on index 0 and Alt+Down on index 4 do nothing, while Alt+Down
			// on index 2 swaps rows 2 and 3; Handled stops the grid from also moving its
			// selection.
			if (e.KeyCode == Keys.Up && rowIndex > 0)
			{
				e.Handled = true;
				EventHandlerExtensions.RunSafe(() => SwapRowsAsync(rowIndex, rowIndex - 1), "Swap rows");
			}
			else if (e.KeyCode == Keys.Down && rowIndex < abO.Count - 1)
			{
				e.Handled = true;
				EventHandlerExtensions.RunSafe(() => SwapRowsAsync(rowIndex, rowIndex + 1), "Swap rows");
			}
		}
		private void LoadHeaderFromEntity()
		{
			// When abR is set, the header shows the current date and the session user as inserter,
			// and the update fields show a dash; otherwise each value comes from abn, with a dash
			// where the value is null.
			abz.Text = abR
				? DateTimeHelper.ToPersianDate(DateTime.Now)
				: DateTimeHelper.ToPersianDate(abn.DocDate);
			aCa.Text = abn.Description ?? string.Empty;
			aCB.Text = abn.DocNo.ToString();
			aCd.Text = abR
				? Dtos.Session.Current.UserName
				: abn.InsertedByNavigation?.Name ?? FormConstants.DashDisplay;
			aCD.Text = abn.UpdatedByNavigation?.Name ?? FormConstants.DashDisplay;
			aCH.Text = abR
				? DateTimeHelper.ToPersianDate(DateTime.Now)
				: abn.InsertServerDateTime.HasValue
					? DateTimeHelper.ToPersianDate(abn.InsertServerDateTime.Value)
					: FormConstants.DashDisplay;
			aCG.Text = abR
				? DateTime.Now.ToString(FormConstants.DateTimeFormat)
				: abn.InsertServerDateTime.HasValue
					? abn.InsertServerDateTime.Value.ToString(FormConstants.DateTimeFormat)
					: FormConstants.DashDisplay;
			aCF.Text = abR
				? FormConstants.DashDisplay
				: abn.UpdateServerDateTime.HasValue
					? DateTimeHelper.ToPersianDate(abn.UpdateServerDateTime.Value)
					: FormConstants.DashDisplay;
			aCE.Text = abR
				? FormConstants.DashDisplay
				: abn.UpdateServerDateTime.HasValue
					? abn.UpdateServerDateTime.Value.ToString(FormConstants.DateTimeFormat)
					: FormConstants.DashDisplay;
			// UpdateVersion is read from the entity in both cases.
			aCC.Text = abn.UpdateVersion.ToString();
		}
		private void RefreshHeaderAfterSave()
		{
			aCB.Text = abn.DocNo.ToString();
			abz.Text = DateTimeHelper.ToPersianDate(abn.DocDate);
			aCa.Text = abn.Description ?? string.Empty;
		}
		private void ApplyViewModelToEntity()
		{
			// The collection is cleared and refilled in grid order, so a row removed from abO is
			// not added back.
			abn.InventoryShiftDetails.Clear();
			for (int index = 0; index < abO.Count; index++)
			{
				var detail = abO[index];
				// A row without an earlier entity gets a new one, which is stored back at the end
				// of the loop, so a second call updates that same object instead of adding
				// another.
				var source = detail.OriginalShiftDetail ?? new InventoryShiftDetails();
				source.CompanyId = Dtos.Session.Current.CompanyId;
				source.BranchId = Dtos.Session.Current.BranchId;
				source.FiscalYearId = Dtos.Session.Current.FiscalYearId;
				source.InventoryShiftId = abn.Id;
                source.ProductId = detail.ProductId;
                source.UnitId = detail.UnitId;
                source.MainUnitId = detail.MainUnitId;
                source.Quantity = detail.Quantity;
                source.CalculatedQuantity = detail.CalculatedQuantity;
                source.MainUnitCostPrice = detail.UnitCost;
				source.TotalCostPrice = detail.Amount;
				source.Description = detail.Description;
				// An existing identifier is kept, and a new Guid is assigned only when it is null.
				source.UniqueIdentifierValue ??= Guid.NewGuid();
				source.SortIndex = detail.SortIndex;

				abn.InventoryShiftDetails.Add(source);
				detail.OriginalShiftDetail = source;
			}
		}
		private async Task<bool> AddProductRowAsync()
		{
			// A store id of zero or less means no source store is chosen, so the selector is never
			// opened.
			if (_storeId <= 0)
			{
				DialogHelper.ShowWarning("Select the source store before adding rows.", "Warning");
				return false;
			}

			await using var db = await _factory.CreateDbContextAsync();
			// The selector uses db, and the using declarations dispose the selector before the
			// context.
			using var selector = new FrmInvShiftProductSelector(_storeId, db) { AllowNegativeStockQuantity = false };

			var selectorResult = await FormDialogHelper.ShowDialogAsync(selector, this);

			if (selectorResult != DialogResult.OK)
			{
				return false;
			}

			abt = true;
			try
			{
				// New rows number on from the current count: with three rows, two picked items get
				// sort indexes 4 and 5.
				long sortIndex = abO.Count + 1;
				foreach (var selectedItem in selector.SelectionResults)
				{
					var row = new InventoryShiftDetailViewModel
					{
						SortIndex = sortIndex,
						ProductId = selectedItem.ProductId,
						ProductName = selectedItem.ProductName,
						UnitId = selectedItem.UnitId,
						UnitName = selectedItem.UnitName,
						MainUnitId = selectedItem.MainUnitId,
						StockQuantity = selectedItem.StockQuantity,
						Quantity = selectedItem.Quantity,
						UnitCost = selectedItem.UnitCost,
						Description = $"موجودی تعدیلی: {selectedItem.StockQuantity:N0}",
						OriginalShiftDetail = new InventoryShiftDetails()
					};

					// The conversion factor is set after the initializer runs, from the selector's
					// ConversionRate.
					row.SetConversionFactor(selectedItem.ConversionRate);
					abO.Add(row);
					sortIndex += 1;
				}

				// Totals are refreshed while abt is still set, and the finally block clears abt
				// even if the refresh throws.
				await RefreshAmountTotalAsync();
			}
			finally
			{
				abt = false;
			}

			return true;
		}
		private void OpenPersianDatePicker()
		{
			FrmPersianDatePicker.ShowDatePicker(abz, SetDatePickerValue, this, true, 10, abz.Text, FrmPersianDatePicker.DatePickerMode.Default, null);
		}
		private void SetDatePickerValue(string selectedDate)
		{
			abz.Text = selectedDate;
			// The picked text is shown as is, and converted to a Gregorian DocDate on the entity.
			abn.DocDate = DateTimeHelper.ToGregorianDate(selectedDate);
		}
		private Task<Report> LoadInventoryShiftReportAsync()
		{
			// The report is looked up by this form's Name and the current document's Id.
			return abQ.GetReportAsync(Name, abn.Id);
		}
		private async Task<bool> PersistAndCloseAsync()
		{
			var saveResult = await SaveCoreAsync();
			// Item1 of the save result decides success; on failure the form stays open and false
			// is returned.
			if (saveResult.Item1)
			{
				if (!IsDisposed)
				{
					Close();
				}

				return true;
			}

			return false;
		}
		private Task MoveRowDownAsync()
		{
			if (abr || abt || abU)
			{
				return Task.CompletedTask;
			}

			if (aCl.CurrentRow == null)
			{
				return Task.CompletedTask;
			}

			int rowIndex = aCl.CurrentRow.Index;
			// The last row, or an index below zero, cannot move down.
			if (rowIndex < 0 || rowIndex >= abO.Count - 1)
			{
				return Task.CompletedTask;
			}

			return SwapRowsAsync(rowIndex, rowIndex + 1);
		}
		private Task MoveRowUpAsync()
		{
			if (abr || abt || abU)
			{
				return Task.CompletedTask;
			}

			if (aCl.CurrentRow == null)
			{
				return Task.CompletedTask;
			}

			int rowIndex = aCl.CurrentRow.Index;
			// The first row cannot move up.
			if (rowIndex <= 0)
			{
				return Task.CompletedTask;
			}

			return SwapRowsAsync(rowIndex, rowIndex - 1);
		}
	}
}
