/*
 * A Windows Forms window that lists the product categories sharing one parent and lets the user
 * add, view, edit, delete, search and export them. When the parent id is null, the window shows
 * the root categories. Toolbar events pass through RunSafe into async methods. Each of these
 * creates its own short-lived DBContext from the factory, and every change ends with LoadDataAsync
 * rebuilding the grid. LoadDataAsync and the live search each own a CancellationTokenSource that
 * is cancelled and replaced on every new call, and both are cancelled when the form closes. A
 * button in each row opens another instance of this form for that row's children, and FullCode and
 * FullName paths are rebuilt from the parent on add and edit.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Controls;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Prd;
using Belvivex.App.Dtos;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using QuestPDF.Infrastructure;
using System.ComponentModel;


namespace Belvivex.App.Forms.Prd
{
	/// <summary>
	/// One instance shows one tree level, fixed at construction by _parentId and never changed
	/// afterwards.
	/// </summary>
	public class FrmProductCategoryList : BaseForm
	{
		/// <summary>
		/// Null means the root level. The value is both the query filter in LoadDataAsync and the
		/// default ParentId of categories added here.
		/// </summary>
		private readonly long? _parentId;
		private readonly IDbContextFactory<DBContext> _dbContextFactory;
		/// <summary>
		/// Replaced on each LoadDataAsync call, so cancelling it abandons whichever load is still
		/// running.
		/// </summary>
		private CancellationTokenSource? _loadCts;
		/// <summary>
		/// Debounce token for live search; a new keystroke cancels the previous pending wait.
		/// </summary>
		private CancellationTokenSource? _searchCts;
		/// <summary>
		/// Set while code clears the search box, so that the resulting LiveSearchChanged does not
		/// start a debounced load on top of the explicit one.
		/// </summary>
		private bool _suppressSearch;
		private IContainer? components = null;
		private DataGridViewTotals DgvList = null!;
		private BaseToolbar Toolbar = null!;

		public FrmProductCategoryList(IDbContextFactory<DBContext> dbContextFactory, long? parentId = null)
		{
			// Must run first because it creates DgvList and Toolbar, which every later step uses.
			InitializeComponent();

			_dbContextFactory = dbContextFactory;
			_parentId = parentId;

			// ! Loading on UI   
			this.RunWithHiddenLoading(() => InitializeUiAsync(), ProductCategoryListStrings.SharedConst.FormUiLoadingTimeoutInSeconds);

			// Columns are built and data loaded only when the form loads, after construction has
			// wired the toolbar.
			Load += FrmProductCategoryList_Load;
		}

		private void FrmProductCategoryList_Load(object? sender, EventArgs e)
		{
			try
			{
				SetupGridColumns();

				// SetupGridColumns must come before the load: AutoGenerateColumns is turned off,
				// so without these columns the bound rows would display nothing.
				EventHandlerExtensions.RunSafe(() => LoadDataAsync(), ProductCategoryListStrings.SharedConst.UiCriticalErrorLogPrefix);
			}
			catch (Exception ex)
			{
				AppLogger.LogError(ex);
				if (!IsDisposed)
				{
					CustomMessageBox.Show(ProductCategoryListStrings.LoadFormErrorPrefix + ex.Message, ProductCategoryListStrings.DefaultCaptionTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		private async Task InitializeUiAsync()
		{
			// ApplyPermissions runs after the auto-hide step, so its Visible settings for the five
			// permission-bound buttons are the ones that remain.
			await WireToolbarAsync().ConfigureAwait(true);

			ApplyPermissions();
		}

		private async Task WireToolbarAsync()
		{
			Toolbar.AddClicked += Toolbar_AddClicked;
			Toolbar.DeleteClicked += Toolbar_DeleteClicked;
			Toolbar.ViewClicked += Toolbar_ViewClicked;
			Toolbar.EditClicked += Toolbar_EditClicked;
			Toolbar.RefreshClicked += Toolbar_RefreshClicked;
			Toolbar.ToPDFClicked += Toolbar_ToPDFClicked;
			Toolbar.ToExcelClicked += Toolbar_ToExcelClicked;
			Toolbar.LiveSearchChanged += Toolbar_LiveSearchChanged;
			Toolbar.CancelSearchClicked += Toolbar_CancelSearchClicked;
			Toolbar.ExitClicked += Toolbar_ExitClicked;

			await Toolbar.AutoHideUnusedButtonsAsync().ConfigureAwait(true);
		}

		/// <summary>
		/// Only Add, Delete, View, Edit and Excel export depend on permissions; Refresh, PDF,
		/// search and exit are left as the toolbar set them.
		/// </summary>
		private void ApplyPermissions()
		{
			Toolbar.BtnAdd.Visible = Session.PermissionService.Check(ProductCategoryListStrings.ProductCategoryAddPermission);
			Toolbar.BtnDelete.Visible = Session.PermissionService.Check(ProductCategoryListStrings.ProductCategoryDeletePermission);
			Toolbar.BtnView.Visible = Session.PermissionService.Check(ProductCategoryListStrings.ProductCategoryViewPermission);
			Toolbar.BtnEdit.Visible = Session.PermissionService.Check(ProductCategoryListStrings.ProductCategoryEditPermission);
			Toolbar.BtnToExcel.Visible = Session.PermissionService.Check(ProductCategoryListStrings.ProductCategoryExportExcelPermission);
		}

		private async Task AddCategoryAsync()
		{
			try
			{
				// This one context stays open across the dialog and is used afterwards to look up
				// the parent and to save.
				await using DBContext context = await _dbContextFactory.CreateDbContextAsync();

				// The dialog edits this instance in place, so the values read after it returns OK
				// are the user's.
				ProductCategories productCategory = new()
				{
					ParentId = _parentId,
					Code = ProductCategoryListStrings.Empty,
					Name = ProductCategoryListStrings.DefaultNewProductCategoryName,
					IsActive = true,
					Description = ProductCategoryListStrings.Empty,
					CompanyId = Session.Current.CompanyId,
					BranchId = Session.Current.BranchId,
					InsertedBy = Session.Current?.UserId,
					UpdateVersion = 1
				};

				// Checks the whole table, not just this level. If the highest SortIndex anywhere
				// is 7, the new category gets 8; an empty table gives 1 instead of asking MaxAsync
				// for a maximum that does not exist.
				bool codeExists = await context.ProductCategories.AnyAsync();

				if (codeExists)
				{
					productCategory.SortIndex = (await context.ProductCategories.MaxAsync(x => x.SortIndex)) + 1;
				}
				else
				{
					productCategory.SortIndex = 1;
				}

				using FrmProductCategory frm = new(productCategory, _dbContextFactory, true, false, _parentId);

				// On cancel nothing has been added to the context, so nothing is saved.
				if (await frm.ShowDialogAsync(this) != DialogResult.OK)
				{
					return;
				}

				try
				{
					// ParentId is read from the entity after the dialog has edited it.
					if (productCategory.ParentId.HasValue)
					{
						ProductCategories? parent = await context.ProductCategories.FirstOrDefaultAsync(
							x => x.Id == productCategory.ParentId.Value);

						if (parent is null)
						{
							throw new InvalidOperationException(ProductCategoryListStrings.ProductCategoryParentNotFoundMessage);
						}

						// Paths extend the parent's stored path. A parent FullCode of 01 and a
						// code of 03 give 01, the separator, then 03.
						productCategory.FullCode = $"{parent.FullCode}{ProductCategoryListStrings.TradeCodeNumberSeparator}{productCategory.Code}";
						productCategory.FullName = $"{parent.FullName}{ProductCategoryListStrings.TradeCodeNumberSeparator}{productCategory.Name}";

						if (parent.Level.HasValue)
						{
							// Level is a byte. A parent at 254 gives 255, but a parent at 255
							// gives 256, which throws; the inner catch reports this as a save
							// error and nothing is stored.
							long nextLevel = parent.Level.Value + 1;
							if (nextLevel > byte.MaxValue)
							{
								throw new InvalidOperationException(ProductCategoryListStrings.ProductCategoryMaxLevelExceededMessage);
							}
							productCategory.Level = (byte)nextLevel;
						}
						else
						{
							// A parent without a Level makes the new child level 1.
							productCategory.Level = 1;
						}
					}
					else
					{
						// A root category's path is just its own code and name.
						productCategory.FullCode = productCategory.Code;
						productCategory.FullName = productCategory.Name;
						productCategory.Level = 1;
					}

					context.ProductCategories.Add(productCategory);

					await context.SaveChangesAsync();

					if (!IsDisposed)
					{
						await LoadDataAsync();
					}
				}
				catch (Exception ex)
				{
					// The inner message is preferred because EF Core's DbUpdateException wraps the
					// database's own error text.
					string msg = ex.InnerException?.Message ?? ex.Message;

					if (!IsDisposed)
					{
						CustomMessageBox.Show(ProductCategoryListStrings.FormSaveErrorPrefix + msg, ProductCategoryListStrings.DefaultCaptionTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}

					AppLogger.LogError(ex);
				}
			}
			catch (Exception ex)
			{
				// The outer catch covers context creation, the SortIndex queries and the dialog
				// itself.
				if (!IsDisposed)
				{
					CustomMessageBox.Show(ProductCategoryListStrings.AddErrorPrefix + ex.Message, ProductCategoryListStrings.DefaultCaptionTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				AppLogger.LogError(ex);
			}
		}

		private async Task DeleteSelectedAsync()
		{
			if (DgvList.CurrentRow?.DataBoundItem is null)
			{
				return;
			}
			object selectedRow = DgvList.CurrentRow.DataBoundItem;
			// Reads the id by reflection from the anonymous row type, so IdColumnName must equal
			// that property's name. A missing or non-positive id does nothing.
			long? selectedId = (long?)selectedRow.GetType().GetProperty(ProductCategoryListStrings.IdColumnName)?.GetValue(selectedRow, null);
			if (!selectedId.HasValue || selectedId.Value <= 0)
			{
				return;
			}

			// The entity is loaded in this context and passed on, so the delete runs and saves in
			// the same context.
			await using DBContext context = await _dbContextFactory.CreateDbContextAsync();

			ProductCategories? selectedCategory =
				await context.ProductCategories.FirstOrDefaultAsync(x => x.Id == selectedId.Value);

			if (selectedCategory is not null)
			{
				await DeleteCategoryAsync(context, selectedCategory);
			}
		}

		private async Task DeleteCategoryAsync(DBContext context, ProductCategories category)
		{
			// The user must confirm, with the category name placed between two message parts,
			// before any check or change.
			if (!DialogHelper.ShowQuestion(
				$"{ProductCategoryListStrings.ConfirmDeleteSelectedItemXMessage}{category.Name}{ProductCategoryListStrings.ConfirmDeleteSelectedItemYMessage}",
				ProductCategoryListStrings.DeleteConfirmationCaption))
			{
				return;
			}

			try
			{
				// Queries again inside the try, so a row removed since it was selected produces
				// the not-found message instead of an error.
				ProductCategories? selectedCategory =
				await context.ProductCategories.FirstOrDefaultAsync(x => x.Id == category.Id);

				if (selectedCategory == null)
				{
					if (!IsDisposed)
					{
						CustomMessageBox.Show(ProductCategoryListStrings.DeleteNoSelectedItemMessage,
							ProductCategoryListStrings.DefaultCaptionTitle, MessageBoxButtons.OK,
							MessageBoxIcon.Error);
					}
					return;
				}

				// Deletion is refused when direct child categories exist; this check runs before
				// the product check.
				bool hasChildren = await context.ProductCategories
					.AnyAsync(x => x.ParentId == selectedCategory.Id);
				if (hasChildren)
				{
					if (!IsDisposed)
					{
						CustomMessageBox.Show(ProductCategoryListStrings.ProductCategoryDeleteHasChildrenErrorMessage,
							ProductCategoryListStrings.DefaultCaptionTitle, MessageBoxButtons.OK,
							MessageBoxIcon.Error);
					}
					return;
				}

				// Also refused while any product still references this category.
				bool isUsed = await context.Products
					.AnyAsync(x => x.ProductCategoryId == selectedCategory.Id);
				if (isUsed)
				{
					if (!IsDisposed)
					{
						CustomMessageBox.Show(ProductCategoryListStrings.ProductCategoryDeleteHasProductsErrorMessage,
							ProductCategoryListStrings.DefaultCaptionTitle, MessageBoxButtons.OK,
							MessageBoxIcon.Error);
					}
					return;
				}

				// Reached only after both guards pass.
				context.ProductCategories.Remove(selectedCategory);

				await context.SaveChangesAsync();

				if (!IsDisposed)
				{
					// The grid is reloaded before the success message appears.
					await LoadDataAsync();
					CustomMessageBox.Show(ProductCategoryListStrings.DeleteSuccessfulMessage, ProductCategoryListStrings.DeleteSuccessfulCaption,
						MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			catch (DbUpdateException ex)
			{
				if (!IsDisposed)
				{
					// A database update failure shows a fixed message without the exception text;
					// the exception goes to the log.
					CustomMessageBox.Show(ProductCategoryListStrings.ProductCategoryDeleteDbErrorMessage, ProductCategoryListStrings.DefaultCaptionTitle,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				AppLogger.LogError(ex);
			}
			catch (Exception ex)
			{
				if (!IsDisposed)
				{
					CustomMessageBox.Show(ProductCategoryListStrings.DeleteErrorPrefix + ex.Message, ProductCategoryListStrings.DefaultCaptionTitle,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				AppLogger.LogError(ex);
			}
		}

		private async Task ViewSelectedAsync()
		{
			if (DgvList.CurrentRow?.DataBoundItem is null)
			{
				return;
			}
			object selectedRow = DgvList.CurrentRow.DataBoundItem;
			// Same reflection lookup as DeleteSelectedAsync, unboxed directly to long.
			long selectedId = (long)selectedRow.GetType().GetProperty(ProductCategoryListStrings.IdColumnName)?.GetValue(selectedRow)!;
			if (selectedId <= 0)
			{
				return;
			}

			await using DBContext context = await _dbContextFactory.CreateDbContextAsync();

			ProductCategories? selectedCategory =
				await context.ProductCategories.FirstOrDefaultAsync(x => x.Id == selectedId);

			// Also stops if the form was disposed while the query was awaited.
			if (selectedCategory is null || IsDisposed)
			{
				return;
			}

			using FrmProductCategory frm = new(selectedCategory, _dbContextFactory, false, true, null);
			// Nothing is saved afterwards; the entity is dropped when the context is disposed.
			await frm.ShowAsync(this);
		}

		private async Task EditSelectedAsync()
		{
			if (DgvList.CurrentRow?.DataBoundItem is null)
			{
				return;
			}
			object selectedRow = DgvList.CurrentRow.DataBoundItem;
			long selectedId = (long)selectedRow.GetType().GetProperty(ProductCategoryListStrings.IdColumnName)?.GetValue(selectedRow)!;
			if (selectedId <= 0)
			{
				return;
			}

			await using DBContext context = await _dbContextFactory.CreateDbContextAsync();

			ProductCategories? selectedCategory =
				await context.ProductCategories.FirstOrDefaultAsync(x => x.Id == selectedId);

			if (selectedCategory is not null)
			{
				// The same context is passed so that changes the dialog makes to the tracked
				// entity are saved by EditCategoryAsync.
				await EditCategoryAsync(context, selectedCategory);
			}
		}

		private void ExportToPdf()
		{
			// LoadDataAsync disables the grid while it runs, so exports are skipped during a load.
			if (!DgvList.Enabled)
			{
				return;
			}

			try
			{
				// QuestPDF needs a license type set before it generates anything; it is set on
				// every export.
				QuestPDF.Settings.License = LicenseType.Community;
				DgvList.ExportToPdf(ProductCategoryListStrings.ProductCategoryTitle, true);
			}
			catch (Exception ex)
			{
				if (!IsDisposed)
				{
					CustomMessageBox.Show(ProductCategoryListStrings.PdfExportErrorPrefix + ex.Message, ProductCategoryListStrings.DefaultCaptionTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		private void ExportToExcel()
		{
			if (!DgvList.Enabled)
			{
				return;
			}

			try
			{
				// An empty grid shows a warning and stops before exporting.
				if (DgvList.Rows.Count == 0)
				{
					CustomMessageBox.Show(ProductCategoryListStrings.NoDataToExportMessage, ProductCategoryListStrings.NoDataToExportCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				// The file name is the current Persian date with its separators replaced by
				// hyphens, followed by the title. The same base text is passed as the second
				// argument.
				string defaultFileName = DateTimeHelper.GetCurrentPersianDate().Replace(ProductCategoryListStrings.DateSeparator, ProductCategoryListStrings.HyphenSeparator).Trim()
					+ ProductCategoryListStrings.ProductCategoryTitle;

				DgvList.ExportToExcel($"{defaultFileName}{ProductCategoryListStrings.SharedConst.XlsxExtension}", defaultFileName);
			}
			catch (Exception ex)
			{
				AppLogger.LogError(ex);
				if (!IsDisposed)
				{
					CustomMessageBox.Show(ProductCategoryListStrings.ExcelExportErrorPrefix + ex.Message, ProductCategoryListStrings.DefaultCaptionTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		private async Task LiveSearchAsync()
		{
			if (_suppressSearch)
			{
				return;
			}

			// Debounce: characters typed 100 ms apart each cancel the previous wait, so only one
			// load runs, 300 ms after the last key.
			_searchCts?.Cancel();
			_searchCts?.Dispose();
			_searchCts = new();
			CancellationToken token = _searchCts.Token;

			try
			{
				await Task.Delay(300, token);
				// Covers a cancellation that arrives just as the delay completes.
				token.ThrowIfCancellationRequested();
				// No text is passed; LoadDataAsync reads the search box itself.
				await LoadDataAsync();
			}
			catch (OperationCanceledException)
			{
			}
		}

		private async Task CancelSearchAsync()
		{
			// The flag brackets only the assignment, and finally clears it even if setting Text
			// throws.
			_suppressSearch = true;

			try
			{
				Toolbar.TxtLiveSearch.Text = string.Empty;
			}
			finally
			{
				_suppressSearch = false;
			}

			// An explicit reload replaces the one the suppressed change event would have started.
			await LoadDataAsync();
		}

		/// <summary>
		/// Performs the same steps as CancelSearchAsync: clear the box without triggering search,
		/// then reload.
		/// </summary>
		private async Task RefreshListAsync()
		{
			_suppressSearch = true;

			try
			{
				Toolbar.TxtLiveSearch.Text = string.Empty;
			}
			finally
			{
				_suppressSearch = false;
			}

			await LoadDataAsync();
		}

		private void CloseForm()
		{
			Close();
		}

		/// <summary>
		/// The dialog edits the tracked entity, so SaveChanges writes the user's edits together
		/// with the recomputed paths.
		/// </summary>
		private async Task EditCategoryAsync(DBContext context, ProductCategories selectedRow)
		{
			using FrmProductCategory frm = new(selectedRow, _dbContextFactory, false, false, null);

			if (await frm.ShowDialogAsync(this) != DialogResult.OK)
			{
				return;
			}

			try
			{
				if (selectedRow.ParentId.HasValue)
				{
					ProductCategories? parentCategory =
						await context.ProductCategories.FirstOrDefaultAsync(x => x.Id == selectedRow.ParentId.Value);

					// If the parent row is not found, FullCode, FullName and Level keep their
					// current values.
					if (parentCategory is not null)
					{
						selectedRow.FullCode = $"{parentCategory.FullCode}{ProductCategoryListStrings.TradeCodeNumberSeparator}{selectedRow.Code}";
						selectedRow.FullName = $"{parentCategory.FullName}{ProductCategoryListStrings.TradeCodeNumberSeparator}{selectedRow.Name}";

						if (parentCategory.Level.HasValue)
						{
							long nextLevel = parentCategory.Level.Value + 1;
							// Unlike adding, a level past 255 falls back to 1 here instead of
							// failing.
							selectedRow.Level = nextLevel > byte.MaxValue ? 1 : (byte)nextLevel;
						}
						else
						{
							selectedRow.Level = 1;
						}
					}
				}
				else
				{
					selectedRow.FullCode = selectedRow.Code;
					selectedRow.FullName = selectedRow.Name;
					selectedRow.Level = 1;
				}

				// Descendants are updated before the single SaveChangesAsync, so the whole subtree
				// is written in one save.
				await UpdateDescendantPathsAsync(context, selectedRow);

				await context.SaveChangesAsync();

				if (!IsDisposed)
				{
					await LoadDataAsync();
				}
			}
			catch (Exception ex)
			{
				if (!IsDisposed)
				{
					CustomMessageBox.Show(ProductCategoryListStrings.FormSaveErrorPrefix + ex.Message, ProductCategoryListStrings.DefaultCaptionTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				AppLogger.LogError(ex);
			}
		}

		/// <summary>
		/// Depth first, with one query per node. Only FullCode and FullName change; Level is left
		/// as it is. Renaming root code A to B turns child A-separator-x into B-separator-x, and
		/// then the grandchild's path in turn.
		/// </summary>
		private static async Task UpdateDescendantPathsAsync(DBContext context, ProductCategories parent)
		{
			List<ProductCategories> children = await context.ProductCategories.Where(x => x.ParentId == parent.Id).ToListAsync();
			foreach (ProductCategories child in children)
			{
				child.FullCode = $"{parent.FullCode}{ProductCategoryListStrings.TradeCodeNumberSeparator}{child.Code}";
				child.FullName = $"{parent.FullName}{ProductCategoryListStrings.TradeCodeNumberSeparator}{child.Name}";
				await UpdateDescendantPathsAsync(context, child);
			}
		}

		private async Task LoadDataAsync(string? searchText = null)
		{
			// Cancelling the previous load makes its awaited query throw
			// OperationCanceledException, which is swallowed below, so an older result never
			// overwrites a newer one.
			_loadCts?.Cancel();
			_loadCts?.Dispose();
			_loadCts = new();
			CancellationToken token = _loadCts.Token;

			// A null argument means the current toolbar text; no caller in this form passes one.
			searchText ??= Toolbar.TxtLiveSearch.Text;

			if (!IsDisposed)
			{
				// The grid is cleared and disabled for the duration of the load, which also blocks
				// both exports.
				DgvList.Enabled = false;
				DgvList.DataSource = null;
			}

			try
			{
				await using DBContext context = await _dbContextFactory.CreateDbContextAsync(token);

				// Loads only the direct children of _parentId, ordered by Id. ConfigureAwait(true)
				// returns to the UI thread before the grid is touched.
				var list = await context.ProductCategories
					.Where(x => x.ParentId == _parentId)
					.OrderBy(x => x.Id)
					.ToListAsync(token)
					.ConfigureAwait(true);

				token.ThrowIfCancellationRequested();

				if (!IsDisposed)
				{
					var viewList = new List<object>();
					// Row numbers are assigned before filtering, so filtered rows keep their
					// original numbers, for example 1, 4 and 7.
					long rowNo = 1;

					foreach (var c in list)
					{
						// These property names are what the columns' DataPropertyName binds to and
						// what the reflection lookups read.
						viewList.Add(new
						{
							RowNo = rowNo++,
							c.Name,
							c.FullName,
							Description = c.Description ?? ProductCategoryListStrings.Empty,
							c.IsActive,
							c.Id,
							c.Level
						});
					}

					if (!string.IsNullOrWhiteSpace(searchText))
					{
						// Filtering runs in memory after the whole level is loaded, with ordinal,
						// case-sensitive Contains. It finds the properties by name, so
						// ProductCategoryListStrings.NameColumnName and ProductCategoryListStrings.DescriptionColumnName must equal the anonymous
						// type's property names, or no row matches.
						viewList = viewList
						.Where(d => d.GetType().GetProperty(ProductCategoryListStrings.NameColumnName)?.GetValue(d) is string v && v.Contains(searchText)
						|| d.GetType().GetProperty(ProductCategoryListStrings.DescriptionColumnName)?.GetValue(d) is string v2 && v2.Contains(searchText))
						.ToList();
					}

					SortableBindingList<object> bindingList = new(viewList);

					if (!IsDisposed)
					{
						DgvList.DataSource = bindingList;
						DgvList.SetupAlternatingRows(CurrentTheme);
						DgvList.ClearSelection();
					}
				}
			}
			catch (OperationCanceledException)
			{
			}
			catch (Exception ex)
			{
				if (!IsDisposed)
				{
					CustomMessageBox.Show(ProductCategoryListStrings.FormLoadErrorPrefix + ex.Message, ProductCategoryListStrings.DefaultCaptionTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				AppLogger.LogError(ex);
			}
			finally
			{
				if (!IsDisposed)
				{
					// Runs after success, failure or cancellation alike, so the grid is always
					// re-enabled.
					DgvList.Enabled = true;
				}
			}
		}

		/// <summary>
		/// Each column's Name doubles as its DataPropertyName, so it must match a property of the
		/// anonymous row.
		/// </summary>
		private void SetupGridColumns()
		{
			// Id is registered as permanently hidden and is also given width 0 below, which makes
			// it invisible.
			DgvList.PermanentlyHiddenColumns.Add(ProductCategoryListStrings.IdColumnName);
			DgvList.ShowTotals = false;
			DgvList.Columns.Clear();
			DgvList.AutoGenerateColumns = false;
			DgvList.AllowUserToAddRows = false;
			DgvList.ReadOnly = true;
			DgvList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

			var columns = new[]
			{
				new { Name = ProductCategoryListStrings.RowNoColumnName, Header = ProductCategoryListStrings.RowNoColumnHeader, Width = 50, DataType = ProductCategoryListStrings.NumberColumnType },
				new { Name = ProductCategoryListStrings.NameColumnName, Header = ProductCategoryListStrings.NameColumnHeader, Width = 200, DataType = ProductCategoryListStrings.TextColumnType },
				new { Name = ProductCategoryListStrings.FullNameColumnName, Header = ProductCategoryListStrings.FullNameColumnHeader, Width = 350, DataType = ProductCategoryListStrings.TextColumnType },
				new { Name = ProductCategoryListStrings.DescriptionColumnName, Header = ProductCategoryListStrings.DescriptionColumnHeader, Width = 350, DataType = ProductCategoryListStrings.TextColumnType },
				new { Name = ProductCategoryListStrings.IsActiveColumnName, Header = ProductCategoryListStrings.IsActiveColumnHeader, Width = 50, DataType = ProductCategoryListStrings.BoolColumnType },
				new { Name = ProductCategoryListStrings.LevelColumnName, Header = ProductCategoryListStrings.LevelColumnHeader, Width = 50, DataType = ProductCategoryListStrings.NumberColumnType },
				new { Name = ProductCategoryListStrings.IdColumnName, Header = ProductCategoryListStrings.IdColumnName, Width = 0, DataType = ProductCategoryListStrings.NumberColumnType }
			};

			foreach (var column in columns)
			{
				// IsActive becomes a checkbox column; every other column is text.
				if (column.Name == ProductCategoryListStrings.IsActiveColumnName)
				{
					DataGridViewCheckBoxColumn checkBoxColumn = new()
					{
						Name = column.Name,
						HeaderText = column.Header,
						Width = column.Width,
						DataPropertyName = column.Name,
						Visible = column.Width > 0
					};
					DgvList.Columns.Add(checkBoxColumn);
				}
				else
				{
					DataGridViewTextBoxColumn textBoxColumn = new()
					{
						Name = column.Name,
						HeaderText = column.Header,
						Width = Math.Max(column.Width, 5), // a hidden (0) column at the grid's minimum width
						DataPropertyName = column.Name,
						Visible = column.Width > 0
					};
					DgvList.Columns.Add(textBoxColumn);
				}
			}

			// This column has no data binding: every row shows the same text, and clicks on it are
			// handled by DgvList_CellContentClick.
			DataGridViewButtonColumn buttonColumn = new()
			{
				Name = ProductCategoryListStrings.ButtonColumnName,
				HeaderText = ProductCategoryListStrings.ButtonColumnHeader,
				Text = ProductCategoryListStrings.ButtonColumnText,
				UseColumnTextForButtonValue = true,
				Width = 80
			};
			DgvList.Columns.Add(buttonColumn);
		}

		private void DgvList_CellContentClick(object? sender, DataGridViewCellEventArgs e)
		{
			// Header clicks arrive with a row index of -1.
			if (e.RowIndex < 0)
			{
				return;
			}

			// Only the drill-down button column reacts.
			if (e.ColumnIndex != DgvList.Columns[ProductCategoryListStrings.ButtonColumnName].Index)
			{
				return;
			}

			object row = DgvList.Rows[e.RowIndex].DataBoundItem;
			long? parentCategoryId = (long?)row?.GetType().GetProperty(ProductCategoryListStrings.IdColumnName)?.GetValue(row, null);

			if (!parentCategoryId.HasValue || parentCategoryId.Value <= 0)
			{
				return;
			}

			// Opens a non-modal list of this row's children, owned by the current form.
			FrmProductCategoryList childForm = new(_dbContextFactory, parentCategoryId.Value);
			childForm.Show(this);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			try
			{
				// Unsubscribes from clicks and cancels both tokens, so pending loads and searches
				// stop before the form closes.
				DgvList.CellContentClick -= DgvList_CellContentClick;

				_loadCts?.Cancel();
				_loadCts?.Dispose();
				_loadCts = null;

				_searchCts?.Cancel();
				_searchCts?.Dispose();
				_searchCts = null;
			}
			catch
			{
			}
			// Runs even if the cleanup above threw, since that catch swallows everything.
			base.OnFormClosing(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components is not null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout setup for the grid and toolbar. The CellContentClick subscription made here is
		/// removed in OnFormClosing.
		/// </summary>
		private void InitializeComponent()
		{
			DataGridViewCellStyle dataGridViewCellStyle1 = new();
			DataGridViewCellStyle dataGridViewCellStyle2 = new();
			DataGridViewCellStyle dataGridViewCellStyle3 = new();
			DgvList = new();
			Toolbar = new();
			((System.ComponentModel.ISupportInitialize)DgvList).BeginInit();
			SuspendLayout();
			// 
			// DgvList
			// 
			DgvList.AllowUserToAddRows = false;
			DgvList.AllowUserToOrderColumns = true;
			DgvList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			DgvList.BackgroundColor = Color.FromArgb(127, 179, 201);
			DgvList.BorderStyle = BorderStyle.None;
			dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle1.BackColor = Color.FromArgb(32, 81, 90);
			dataGridViewCellStyle1.Font = new Font(ProductCategoryListStrings.FontFamilyVazirmatn, 10F, FontStyle.Bold);
			dataGridViewCellStyle1.ForeColor = Color.White;
			dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
			DgvList.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			DgvList.ColumnHeadersHeight = 32;
			DgvList.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
			dataGridViewCellStyle2.Font = new Font(ProductCategoryListStrings.FontFamilyMain, 9.2F);
			dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
			dataGridViewCellStyle2.SelectionBackColor = Color.SteelBlue;
			dataGridViewCellStyle2.SelectionForeColor = Color.White;
			dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
			DgvList.DefaultCellStyle = dataGridViewCellStyle2;
			DgvList.EnableHeadersVisualStyles = false;
			DgvList.Font = new Font(ProductCategoryListStrings.FontFamilyMain, 9.2F);
			DgvList.Location = new Point(0, 34);
			DgvList.Name = ProductCategoryListStrings.DataGridName;
			DgvList.RightToLeft = RightToLeft.Yes;
			dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = Color.FromArgb(32, 81, 90);
			dataGridViewCellStyle3.Font = new Font(ProductCategoryListStrings.FontFamilyMain, 9.2F);
			dataGridViewCellStyle3.ForeColor = Color.White;
			dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
			DgvList.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
			DgvList.RowHeadersWidth = 20;
			DgvList.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			DgvList.Size = new Size(884, 428);
			DgvList.TabIndex = 13;
			DgvList.TotalRowBackColor = Color.FromArgb(106, 168, 177);
			DgvList.TotalRowFont = new Font(ProductCategoryListStrings.FontFamilyMain, 9.2F);
			DgvList.TotalRowForeColor = Color.FromArgb(26, 46, 53);
			DgvList.TotalRowHeight = 25;
			DgvList.CellContentClick += DgvList_CellContentClick;
			// 
			// Toolbar
			// 
			Toolbar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			Toolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			Toolbar.BackColor = Color.FromArgb(232, 240, 242);
			Toolbar.Font = new Font(ProductCategoryListStrings.FontFamilyMain, 9.2F);
			Toolbar.ForeColor = Color.FromArgb(26, 46, 53);
			Toolbar.Location = new Point(0, 1);
			Toolbar.Margin = new Padding(0);
			Toolbar.MinimumSize = new Size(500, 30);
			Toolbar.Name = ProductCategoryListStrings.ToolbarName;
			Toolbar.RightToLeft = RightToLeft.Yes;
			Toolbar.Size = new Size(884, 30);
			Toolbar.TabIndex = 14;
			// 
			// FrmProductCategoryList
			// 
			AutoScaleDimensions = new SizeF(96F, 96F);
			AutoScaleMode = AutoScaleMode.Dpi;
			ClientSize = new Size(884, 461);
			Controls.Add(Toolbar);
			Controls.Add(DgvList);
			MinimumFormSize = new Size(900, 500);
			MinimumSize = new Size(900, 500);
			Name = ProductCategoryListStrings.ProductCategoryListFormName;
			Text = ProductCategoryListStrings.ProductCategoryListFormTitle;
			((System.ComponentModel.ISupportInitialize)DgvList).EndInit();
			ResumeLayout(false);
		}

		private void Toolbar_AddClicked(object? sender, EventArgs e)
		{
			// Async actions go through RunSafe with a per-action log prefix; PDF, Excel and exit
			// are synchronous and are called directly.
			EventHandlerExtensions.RunSafe(() => AddCategoryAsync(), ProductCategoryListStrings.UiAddErrorLogPrefix);
		}

		private void Toolbar_DeleteClicked(object? sender, EventArgs e)
		{
			EventHandlerExtensions.RunSafe(() => DeleteSelectedAsync(), ProductCategoryListStrings.UiDeleteErrorLogPrefix);
		}

		private void Toolbar_ViewClicked(object? sender, EventArgs e)
		{
			EventHandlerExtensions.RunSafe(() => ViewSelectedAsync(), ProductCategoryListStrings.UiViewErrorLogPrefix);
		}

		private void Toolbar_EditClicked(object? sender, EventArgs e)
		{
			EventHandlerExtensions.RunSafe(() => EditSelectedAsync(), ProductCategoryListStrings.UiEditErrorLogPrefix);
		}

		private void Toolbar_RefreshClicked(object? sender, EventArgs e)
		{
			EventHandlerExtensions.RunSafe(() => RefreshListAsync(), ProductCategoryListStrings.UiRefreshListErrorLogPrefix);
		}

		private void Toolbar_ToPDFClicked(object? sender, EventArgs e)
		{
			ExportToPdf();
		}

		private void Toolbar_ToExcelClicked(object? sender, EventArgs e)
		{
			ExportToExcel();
		}

		private void Toolbar_LiveSearchChanged(object? sender, EventArgs e)
		{
			EventHandlerExtensions.RunSafe(() => LiveSearchAsync(), ProductCategoryListStrings.UiLiveSearchErrorLogPrefix);
		}

		private void Toolbar_CancelSearchClicked(object? sender, EventArgs e)
		{
			EventHandlerExtensions.RunSafe(() => CancelSearchAsync(), ProductCategoryListStrings.UiCancelSearchErrorLogPrefix);
		}

		private void Toolbar_ExitClicked(object? sender, EventArgs e)
		{
			CloseForm();
		}
	}
}
