/*
 * Shows products in a grid, with the selected product's attributes in a detail list, and handles
 * the form's toolbars, live search and stock colouring. BuildGridAsync lays out fixed columns plus
 * the company's active custom fields. AutoHideMaster and AutoHideChild connect toolbar events to
 * the form's actions. LoadData reads the grid's current row and binds that product's attributes to
 * bindingSourceMaster. Attribute loads share _attributesCts, while search reloads share _cts and
 * isClearingSearch.
 */
using ClosedXML.Excel;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using QRCoder;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;
using System.Data;

namespace Belvivex.App.Forms.Prd
{
    public partial class FrmProdutcList : BaseForm
    {
        /// <summary>
        /// Static helpers that read a grid's selected bound items and turn an item into a
        /// name-to-value map.
        /// </summary>
        public static class DataGridViewHelpers
        {
            /// <summary>
            /// Collects the DataBoundItem of each selected row and skips rows that have no bound
            /// item. Items come back in the order of the SelectedRows collection.
            /// </summary>
            public static List<dynamic> GetSelectedGridItems(DataGridView dgv) => [.. dgv.SelectedRows.Cast<DataGridViewRow>().Select(r => r.DataBoundItem).Where(i => i != null)];
            public static IDictionary<string, object> ToDictionary(dynamic item)
            {
                if (item is IDictionary<string, object> d) return d;
                if (item is System.ComponentModel.ICustomTypeDescriptor) return item;
                // Falls back to reflection over the item's public properties. Null property values
                // become "", so the map never holds null values from this path.
                return ((Type)item.GetType()).GetProperties().ToDictionary(p => p.Name, p => p.GetValue(item) ?? "");
            }
        }

        /// <summary>
        /// Holds the token source of the latest attribute load. Each LoadData call replaces it.
        /// </summary>
        private CancellationTokenSource? _attributesCts;

        private async Task LoadData()
        {
            // Cancels any attribute query still in flight before starting a new one, so a slower
            // earlier load cannot bind stale rows over newer ones.
            _attributesCts?.Cancel();
            _attributesCts?.Dispose();
            _attributesCts = new CancellationTokenSource();
            var token = _attributesCts.Token;

            try
            {
                // With no current row, or only the new-row placeholder, the detail list is cleared
                // instead of queried.
                if (dataGridView.CurrentRow == null || dataGridView.CurrentRow.IsNewRow)
                {
                    if (!this.IsDisposed) bindingSourceMaster.DataSource = null;
                    return;
                }

                // Despite the variable name, this reads the product key from the hidden Id column.
                var orderId = Convert.ToInt64(this.dataGridView.CurrentRow.Cells[nameof(ViewOfProducts.Id)].Value);

#pragma warning disable
                await using DBContext db = await _contextFactory.CreateDbContextAsync(token);

                // Fetches the product's attributes ordered by SortIndex. Null Value and
                // Description fields are turned into empty strings.
                var details = await db.ProductAttributes
                    .Where(d => d.ProductId == orderId)
                    .OrderBy(d => d.SortIndex)
                    .Select(d => new ProductAttributeViewModel
                    {
                        Id = d.Id,
                        ProductId = d.ProductId,
                        AttributeName = d.Name,
                        AttributeValue = d.Value ?? string.Empty,
                        SortIndex = d.SortIndex,
                        IsActive = d.IsActive,
                        Description = d.Description ?? string.Empty
                    })
                    .ToListAsync(token);

                // Drops the results if a newer LoadData cancelled this one while the query was
                // running.
                token.ThrowIfCancellationRequested();

                if (!this.IsDisposed)
                {
                    // Renumbers SortIndex 1..n in query order, changing only the view models. For
                    // example, stored indexes 5, 10, 20 display as 1, 2, 3.
                    for (int i = 0; i < details.Count; i++) details[i].SortIndex = i + 1;
                    if (!this.IsDisposed) bindingSourceMaster.DataSource = details;
                }

#pragma warning restore
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                // The message box appears only while the form is alive, but the error is logged in
                // every case.
                if (!this.IsDisposed) CustomMessageBox.Show(LanguageManager.GetMessage(Constants.ERR_LOAD) + ex.Message, LanguageManager.GetMessage(Constants.NA), buttons: System.Windows.Forms.MessageBoxButtons.OK, icon: System.Windows.Forms.MessageBoxIcon.Error);
                AppLogger.LogError(ex);
            }
        }
        /// <summary>
        /// Ignores text changes made by ClearFiltersAsync, which does its own reload. Otherwise it
        /// cancels and replaces _cts, so only the newest search text drives the reload.
        /// </summary>
        private async void TxtLiveSearch_TextChanged(object? sender, EventArgs e)
        {
            if (isClearingSearch) return;
            try { _cts.Cancel(); } catch (ObjectDisposedException) { }
            _cts.Dispose();
            _cts = new CancellationTokenSource();
            await ReloadCurrentTabAsync(searchText: masterButtonsUC.TxtLiveSearch.Text.Trim(), _cts.Token);
        }
        /// <summary>
        /// The flag is reset in finally, so a failure while clearing the text cannot leave live
        /// search switched off. After that, a single unfiltered reload runs.
        /// </summary>
        protected async Task ClearFiltersAsync()
        {
            isClearingSearch = true;
            try
            {
                masterButtonsUC.TxtLiveSearch.Text = string.Empty;
            }
            finally { isClearingSearch = false; }
            await ReloadCurrentTabAsync();
        }
        /// <summary>
        /// Subscribes the master toolbar events to the form's actions, then hides buttons that are
        /// not used. Each call adds another set of handlers.
        /// </summary>
        private async Task AutoHideMaster()
        {
            this.masterButtonsUC.AddClicked += (s, e) => Add();
            this.masterButtonsUC.DeleteClicked += (s, e) => DeleteAction();
            this.masterButtonsUC.ViewClicked += (s, e) => View();
            this.masterButtonsUC.FromExcelClicked += (s, e) => FromExcel();
            this.masterButtonsUC.EditClicked += (s, e) => Edit();
            this.masterButtonsUC.RefreshClicked += (s, e) => RefreshAction();
            this.masterButtonsUC.ToPDFClicked += (s, e) => ToPDF();
            this.masterButtonsUC.ToExcelClicked += (s, e) => ToExcel();
            this.masterButtonsUC.ProfileViewClicked += (s, e) => ProfileView();
            this.masterButtonsUC.LiveSearchChanged += (s, e) => TxtLiveSearch_TextChanged(s, e);
            this.masterButtonsUC.CancelSearchClicked += async (s, e) => await ClearFiltersAsync();
            this.masterButtonsUC.ExitClicked += (s, e) => this.Close();
            await masterButtonsUC.AutoHideUnusedButtonsAsync();
        }
        /// <summary>
        /// Connects the child toolbar, which acts on attribute rows, in the same way as the master
        /// toolbar.
        /// </summary>
        private async Task AutoHideChild()
        {
            this.childButtonsUC.AddClicked += (s, e) => AddChild();
            this.childButtonsUC.DeleteClicked += (s, e) => DeleteChild();
            this.childButtonsUC.ViewClicked += (s, e) => ViewChild();
            this.childButtonsUC.EditClicked += (s, e) => EditChild();
            await childButtonsUC.AutoHideUnusedButtonsAsync();
        }
        /// <summary>
        /// Rebuilds the grid columns from scratch. Each tuple holds the property name, header,
        /// width and format.
        /// </summary>
        private async Task BuildGridAsync()
        {
            dataGridView.PermanentlyHiddenColumns.Add(nameof(ViewOfProducts.Id));
            // Manual columns are needed because auto-generation is turned off. DataPropertyName
            // binds each column to the matching property.
            dataGridView.ShowTotals = false; dataGridView.Columns.Clear(); dataGridView.AutoGenerateColumns = false; dataGridView.AllowUserToAddRows = false; dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            var defs = new[] { (nameof(ViewOfProducts.ProductCode), LanguageManager.GetMessage(Constants.CODE), 50, FormattingDataTypes.DEFAULT), (nameof(ViewOfProducts.Barcode), LanguageManager.GetMessage(Constants.BARCODE), 70, FormattingDataTypes.DEFAULT), (nameof(ViewOfProducts.TaxNumber), LanguageManager.GetMessage(Constants.TAXNUMBER), 120, FormattingDataTypes.DEFAULT), (nameof(ViewOfProducts.ProductName), LanguageManager.GetMessage(Constants.PRODUCTNAME), 160, FormattingDataTypes.DEFAULT), (nameof(ViewOfProducts.SaleUnit1Description), LanguageManager.GetMessage(Constants.SALEUNIT1), 110, FormattingDataTypes.DEFAULT), (nameof(ViewOfProducts.Price1), LanguageManager.GetMessage(Constants.PRICE1), 115, FormattingDataTypes.DEFAULT), (nameof(ViewOfProducts.SaleUnit2Description), LanguageManager.GetMessage(Constants.SALEUNIT2), 115, FormattingDataTypes.DEFAULT), (nameof(ViewOfProducts.Price2), LanguageManager.GetMessage(Constants.PRICE2), 190, FormattingDataTypes.DEFAULT), (nameof(ViewOfProducts.DefaultTaxAccountName), LanguageManager.GetMessage(Constants.DEFAULTTAXACCOUNT), 160, FormattingDataTypes.DEFAULT), (nameof(ViewOfProducts.StockUnit), LanguageManager.GetMessage(Constants.STOCKUNIT), 120, FormattingDataTypes.DEFAULT), (nameof(ViewOfProducts.CurrencySymbol), LanguageManager.GetMessage(Constants.CURRENCYSYMBOL), 80, FormattingDataTypes.DEFAULT), (nameof(ViewOfProducts.UseInQRCodeMenu), LanguageManager.GetMessage(Constants.USE_IN_QR_MENU), 50, FormattingDataTypes.BOOLEAN), (nameof(ViewOfProducts.Id), nameof(ViewOfProducts.Id), 0, FormattingDataTypes.BIGINT) };

            foreach (var d in defs)
            {
                // UseInQRCodeMenu is the only column that gets a checkbox. All the others are text
                // columns.
                if (d.Item1 == nameof(ViewOfProducts.UseInQRCodeMenu))
                {
                    // A width of 0 makes the column invisible. In this list, only Id has width 0.
                    var cb = new DataGridViewCheckBoxColumn { Name = d.Item1, HeaderText = d.Item2, Width = d.Item3, DataPropertyName = d.Item1, Visible = d.Item3 > 0 };
                    dataGridView.Columns.Add(cb);
                }
                else
                {
                    var col = new DataGridViewTextBoxColumn { Name = d.Item1, HeaderText = d.Item2, Width = d.Item3, DataPropertyName = d.Item1, Visible = d.Item3 > 0 };
                    if (d.Item4 == FormattingDataTypes.DATETIME) col.DefaultCellStyle.Format = (currentUser.DateType == 1 ? (currentUser.DateSeparator == '-' ? "DD-MM-yyyy" : currentUser.DateSeparator == '/' ? "DD/MM/yyyy" : "DD.MM.yyyy") : (currentUser.DateSeparator == '-' ? "yyyy-MM-DD" : currentUser.DateSeparator == '/' ? "yyyy/MM/DD" : "yyyy.MM.DD")) + CommonFunctions.DateTimeColumnDisplayFormat();
                    // Short code-like values are centred, while the tax account name is
                    // right-aligned.
                    if (d.Item1 == nameof(ViewOfProducts.ProductCode) || d.Item1 == nameof(ViewOfProducts.CurrencySymbol) || d.Item1 == nameof(ViewOfProducts.TaxNumber) || d.Item1 == nameof(ViewOfProducts.SaleUnit1Description)
                        || d.Item1 == nameof(ViewOfProducts.Barcode) || d.Item1 == nameof(ViewOfProducts.StockUnit)) col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    if (d.Item1 == nameof(ViewOfProducts.DefaultTaxAccountName)) col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    dataGridView.Columns.Add(col);
                }
            }

            // DOCUMENT FIELDS FOR PRD
            var activeFields = await _formsCustomFieldService.GetActiveCustomFieldsAsync(Constants.F_PRD, Session.Current.CompanyId, Session.Current.BranchId);

            foreach (var field in activeFields)
            {
                // The header falls back to FieldName when no label is set. These columns are
                // read-only and 150 wide.
                dataGridView.Columns.Add(new DataGridViewTextBoxColumn { Name = field.FieldName, HeaderText = field.LabelText ?? field.FieldName, Width = 150, DataPropertyName = field.FieldName, ReadOnly = true });
            }

        }

        #region - HELPERS INSIDE FrmProductList -
        /// <summary>
        /// Picks a row colour from current stock against optimum level. useStock reports whether
        /// both values were usable.
        /// </summary>
        private Color StockHighlightColor(DataGridViewRow row, out bool useStock)
        {
            useStock = false;
            // When the user's Stock setting is 0, or there is no user, colouring is skipped and
            // Color.Empty is returned.
            if (currentUser == null || currentUser.Stock == 0) return Color.Empty; // DO NOT CHECK

            var stockCell = row.Cells[nameof(ViewOfProducts.CurrentStock)];
            var levelsCell = row.Cells[nameof(ViewOfProducts.OptimumStockLevel)];

            double p1 = stockCell.TryToDecimal(); // READ FROM THE CURRENTSTOCK CELL
            double p2 = levelsCell.TryToDecimal(); // READ FROM THE OPTIMUMSTOCKLEVEL CELL
            // A zero value in either cell means the stock state cannot be judged.
            useStock = p1 != 0 && p2 != 0;
            if (useStock == false) return Color.Empty; // unable to determine stock
            // Because zero was already excluded, this catches only negative stock.
            if (p1 <= 0) return Color.Orange; // if NO STOCK
            var ratio = p1 / p2;

            // Only a ratio of exactly 1 gives Red. For example, stock 5 against optimum 10 gives
            // 0.5, which is OrangeRed, and stock 12 against 10 gives 1.2, which is LightGreen.
            return ratio == 1 ? Color.Red : ratio > 0 && ratio < 1 ? Color.OrangeRed : Color.LightGreen;
        }
        #endregion - HELPERS INSIDE FrmProductList -

    }
}
