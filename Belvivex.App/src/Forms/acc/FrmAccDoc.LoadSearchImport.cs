/*
 * Partial form code that loads the document form, live-filters its detail lines and imports detail
 * lines from a grid dialog. On load, lookups and reference data are awaited before controls are
 * set up, and a new document is prepared only in New mode. The grid is then bound to a fresh
 * binding list. Search and import both work from the full `_allDetails` list and finish by
 * recomputing totals.
 */
using Belvivex.App.Utilities.Logger;
using System.Windows.Forms;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.ImportModule.Forms;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using ela;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Forms.acc;

public partial class FrmAccDoc : BaseForm
{
	private async Task OnFormLoad()
	{
		try
		{
			await LoadLookupsAsync();
			await LoadReferenceDataAsync();
			SetupControls();
			Text = _formMode switch
			{
				FormMode.New => jfo.bxg(),
				FormMode.Edit => jfo.bxH(),
				FormMode.View => jfo.bxh(),
				_ => jfo.Bnf()
			};
			if (_formMode == FormMode.New)
			{
				await PrepareNewDocumentAsync();
			}
			ApplyFormMode();
			SetupGridColumns();
			AttachEventHandlers();
			// A new empty binding list is created after the columns and handlers are in place, and
			// the grid is pointed at it.
			_detailsBinding = [];
			_detailsGrid.DataSource = _detailsBinding;
			ThemeManager.SetupAlternatingRows(_detailsGrid, CurrentTheme);
		}
		catch (Exception ex)
		{
			AppLogger.LogError(ex, jfo.bxI());
			// The error box is shown only while the form is alive and has a window handle.
			if (!base.IsDisposed && base.IsHandleCreated)
			{
				CustomMessageBox.Show(jfo.aKd() + ex.Message, jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
	}

	private async Task TxtLiveSearch_TextChanged(object? sender, EventArgs e)
	{
		try
		{
			// Debounce: this waits 300 ms, and a cancelled token ends the handler without
			// filtering.
			_searchCts.Token.ThrowIfCancellationRequested();
			await Task.Delay(300, _searchCts.Token);
		}
		catch (OperationCanceledException)
		{
			return;
		}
		_searchText = _ui.TxtLiveSearch.Text?.Trim() ?? jfo.Y();
		// List-change events are turned off while the list is rebuilt, so `ResetBindings` below
		// refreshes the grid once.
		_detailsBinding.RaiseListChangedEvents = false;
		_detailsBinding.Clear();
		// An empty search restores every detail. Otherwise a detail matches when any of eleven
		// fields, including its numeric id as text, contains the text, ignoring case. Null fields
		// are replaced by `jfo.Y()` before the test.
		foreach (AccDocDetailViewModel detail in string.IsNullOrEmpty(_searchText) ? _allDetails : _allDetails.Where((AccDocDetailViewModel item) => (item.ArName ?? jfo.Y()).Contains(_searchText, StringComparison.CurrentCultureIgnoreCase) || (item.EnName ?? jfo.Y()).Contains(_searchText, StringComparison.CurrentCultureIgnoreCase) || (item.ArAccountName ?? jfo.Y()).Contains(_searchText, StringComparison.CurrentCultureIgnoreCase) || (item.EnAccountName ?? jfo.Y()).Contains(_searchText, StringComparison.CurrentCultureIgnoreCase) || (item.ArAccountCategoryName ?? jfo.Y()).Contains(_searchText, StringComparison.CurrentCultureIgnoreCase) || (item.EnAccountCategoryName ?? jfo.Y()).Contains(_searchText, StringComparison.CurrentCultureIgnoreCase) || (item.ArMoenyName ?? jfo.Y()).Contains(_searchText, StringComparison.CurrentCultureIgnoreCase) || (item.EnMoenyName ?? jfo.Y()).Contains(_searchText, StringComparison.CurrentCultureIgnoreCase) || (item.CostCenterNo ?? jfo.Y()).Contains(_searchText, StringComparison.CurrentCultureIgnoreCase) || item.AccDocDetailId.ToString().Contains(_searchText, StringComparison.CurrentCultureIgnoreCase) || (item.Notes ?? jfo.Y()).Contains(_searchText, StringComparison.CurrentCultureIgnoreCase)).ToList())
		{
			_detailsBinding.Add(detail);
		}
		_detailsBinding.RaiseListChangedEvents = true;
		_detailsBinding.ResetBindings();
		UpdateTotals();
	}

	private async Task ExcecleBtnAdd_Click(object? sender, EventArgs e)
	{
		try
		{
			using frmImportToGrid form = new frmImportToGrid(_importTarget, jfo.KW(), jfo.aCk());
			if ((await form.ShowDialogAsync(this)) == DialogResult.OK && form.ImportedItems.Any())
			{
				// Imported lines are numbered on from the existing details: with 5 details, the
				// first import gets 6 and the next gets 7.
				int num = _allDetails.Count + 1;
				foreach (Dictionary<string, object> importedItem in form.ImportedItems)
				{
					AccDocDetailViewModel accDocDetailViewModel = MapImportedItem(importedItem, num++);
					AddDetail(accDocDetailViewModel);
				}
				UpdateTotals();
				DialogHelper.ShowSuccess(form.ImportedItems.Count.ToString(jfo.fF()) + jfo.bxf(), jfo.mj());
			}
		}
		catch (Exception ex)
		{
			AppLogger.LogError(ex, jfo.bxG());
			// The error dialog is skipped if the form has already been disposed.
			if (!base.IsDisposed)
			{
				DialogHelper.ShowError(jfo.bJz() + ex.Message, jfo.Fu());
			}
		}
	}
}
