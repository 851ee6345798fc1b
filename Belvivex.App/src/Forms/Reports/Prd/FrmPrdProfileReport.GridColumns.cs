/*
 * Sets up the read-only grids of the product profile report: each Configure method clears a grid,
 * declares its columns by hand, binds a caller-supplied DataTable and applies the theme's
 * alternating row style. ToDataTable turns a typed list into the DataTable shape those grids bind
 * to; for a bound column to show data, the table's column names must equal the grids'
 * DataPropertyName values. The three Load methods fill a grid with a one-row, one-column table
 * holding fixed text. GetGridDescription and PermList turn the current grid and the session's
 * permissions into a label and a list of numeric ids. On closing, the form cancels and releases
 * the two cancellation sources it shares with its loading code.
 */
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.Reports.Prd
{
    public partial class FrmPrdProfileReport : BaseForm
    {
        #region Event Handlers

        #region Load Methods

        /// <summary>
        /// Lays out dgvTransactionLinesList as a 12-column grid that the user can neither sort nor
        /// reorder, then binds data to it. It can be called again with new data: the first step
        /// removes the old columns, so repeated calls never stack duplicate columns.
        /// </summary>
        private void ConfigureTransactionListGridColumn(DataTable data)
        {
            // Clearing comes before anything else so the AddRange below always starts from an
            // empty column set.
            dgvTransactionLinesList.Columns.Clear();
            // With auto-generation off, only the declared columns appear; data columns with no
            // matching DataPropertyName stay hidden rather than being appended as extra columns.
            dgvTransactionLinesList.AutoGenerateColumns = false;
            dgvTransactionLinesList.AllowUserToAddRows = false;
            // Grid-level ReadOnly together with each column's own ReadOnly keeps every cell out of
            // edit mode.
            dgvTransactionLinesList.ReadOnly = true;
            // Fixes the column order as declared below, so the layout matches the order the
            // columns are added in.
            dgvTransactionLinesList.AllowUserToOrderColumns = false;

            // The pattern match only acts when the field's runtime type is DataGridViewTotals; for
            // a plain DataGridView the line does nothing.
            if (dgvTransactionLinesList is DataGridViewTotals dataGrid) dataGrid.ShowTotals = false;

            // Every column here has SortMode NotSortable, so header clicks do not reorder rows and
            // the row order stays as it is in the bound table.
            dgvTransactionLinesList.Columns.AddRange(new DataGridViewColumn[]
            {

                new DataGridViewTextBoxColumn
                {
                    // nameof yields only the member name, here "ValueType", so the bound table
                    // must have a column with that exact name; the type prefix just gives a
                    // compile-time check. String literals such as "CustomerName" and "Quantity"
                    // below get no such check and must match the table by hand.
                    Name = nameof(TxnDetail.ValueType),
                    HeaderText = "Type",
                    DataPropertyName = nameof(TxnDetail.ValueType),
                    Width = 50,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    SortMode = DataGridViewColumnSortMode.NotSortable,
                    DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(TxnSummaryHistory.Number),
                    HeaderText = "Number",
                    DataPropertyName = nameof(TxnSummaryHistory.Number),
                    Width = 80,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    SortMode = DataGridViewColumnSortMode.NotSortable,
                    DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(TxnSummaryHistory.Code),
                    HeaderText = "Code",
                    DataPropertyName = nameof(TxnSummaryHistory.Code),
                    Width = 60,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    SortMode = DataGridViewColumnSortMode.NotSortable,
                    DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(TxnHistory.Date),
                    HeaderText = "Date",
                    DataPropertyName = nameof(TxnHistory.Date),
                    Width = 100,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    SortMode = DataGridViewColumnSortMode.NotSortable
                },
                new DataGridViewTextBoxColumn
                {
                    Name = "CustomerName",
                    HeaderText = "Name",
                    DataPropertyName = "CustomerName",
                    Width = 110,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    SortMode = DataGridViewColumnSortMode.NotSortable
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(TxnDetail.DetailType),
                    HeaderText = "Detail Type",
                    DataPropertyName = nameof(TxnDetail.DetailType),
                    Width = 100,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    SortMode = DataGridViewColumnSortMode.NotSortable
                },
                new DataGridViewTextBoxColumn
                {
                    Name = "Quantity",
                    HeaderText = "Qty",
                    DataPropertyName = "Quantity",
                    Width = 70,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    SortMode = DataGridViewColumnSortMode.NotSortable,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleLeft,
                        Format = "N2"
                    }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = "Price",
                    HeaderText = "Price",
                    DataPropertyName = "Price",
                    Width = 70,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    SortMode = DataGridViewColumnSortMode.NotSortable,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleLeft,
                        Format = "N2"
                    }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(PrdHistory.Remarks),
                    HeaderText = "Remarks",
                    DataPropertyName = nameof(PrdHistory.Remarks),
                    Width = 100,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    SortMode = DataGridViewColumnSortMode.NotSortable
                },
                new DataGridViewTextBoxColumn
                {
                    Name = "Amount",
                    HeaderText = "Amount",
                    DataPropertyName = "Amount",
                    Width = 100,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    SortMode = DataGridViewColumnSortMode.NotSortable,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleLeft,
                        Format = "N2"
                    }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = "CostAmount",
                    HeaderText = "Cost Amount",
                    DataPropertyName = "CostAmount",
                    Width = 100,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    SortMode = DataGridViewColumnSortMode.NotSortable,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleLeft,
                        Format = "N2"
                    }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = "Margin",
                    HeaderText = "Margin",
                    DataPropertyName = "Margin",
                    Width = 90,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    SortMode = DataGridViewColumnSortMode.NotSortable,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleLeft,
                        Format = "N2"
                    }
                }
             });

            // Binding happens after the columns exist, so each declared column is matched to a
            // table column by DataPropertyName. The "N2" formats above only act on numeric values:
            // a decimal 1234.5 shows as "1,234.50" in an en-US culture, while a string column
            // would show unchanged.
            dgvTransactionLinesList.DataSource = data;
            // Styling is applied after the DataSource is set, using the form's CurrentTheme.
            ThemeManager.SetupAlternatingRows(dgvTransactionLinesList, CurrentTheme);
            // The handler is attached on every call of this method, and it runs whenever the grid
            // finishes binding.
            dgvTransactionLinesList.DataBindingComplete += DgvTransactionLinesList_DataBindingComplete;
        }

        /// <summary>
        /// Lays out dgvTransactionLines with 10 columns and binds data to it. Unlike the list grid
        /// above, these columns leave SortMode at its default, so users can sort by clicking a
        /// header, and user column reordering is not switched off here.
        /// </summary>
        private void ConfigureTransactionGridColumn(DataTable data)
        {
            // Removing the previous columns first lets this method be run again for new data
            // without duplicating columns.
            dgvTransactionLines.Columns.Clear();
            // Keeps the grid to the 10 declared columns even when the bound table carries more
            // columns.
            dgvTransactionLines.AutoGenerateColumns = false;
            dgvTransactionLines.AllowUserToAddRows = false;
            dgvTransactionLines.ReadOnly = true;

            // Acts only when dgvTransactionLines is really a DataGridViewTotals at runtime.
            if (dgvTransactionLines is DataGridViewTotals dataGrid) dataGrid.ShowTotals = false;

            // Column order here puts Code before Number, the reverse of the list grid above. Mass
            // and NetMassDue use "N2", so numeric values show two decimals.
            dgvTransactionLines.Columns.AddRange(new DataGridViewColumn[]
            {

                new DataGridViewTextBoxColumn
                {
                    // The bound table's column must be named exactly "ValueType" to fill this
                    // column.
                    Name = nameof(TxnDetail.ValueType),
                    HeaderText = "Type",
                    DataPropertyName = nameof(TxnDetail.ValueType),
                    Width = 50,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(TxnSummaryHistory.Code),
                    HeaderText = "Code",
                    DataPropertyName = nameof(TxnSummaryHistory.Code),
                    Width = 80,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(TxnSummaryHistory.Number),
                    HeaderText = "Number",
                    DataPropertyName = nameof(TxnSummaryHistory.Number),
                    Width = 100,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(TxnSummaryHistory.HstName),
                    HeaderText = "Name",
                    DataPropertyName = nameof(TxnSummaryHistory.HstName),
                    Width = 120,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None
                },
                new DataGridViewTextBoxColumn
                {
                    Name = "PrdCode",
                    HeaderText = "Prd Code",
                    DataPropertyName = "PrdCode",
                    Width = 80,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(PrdSummaryHistory.PrdName),
                    HeaderText = "Prd Name",
                    DataPropertyName = nameof(PrdSummaryHistory.PrdName),
                    Width = 200,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(TxnDetail.Mass),
                    HeaderText = "Mass",
                    DataPropertyName = nameof(TxnDetail.Mass),
                    Width = 80,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleLeft,
                        Format = "N2"
                    }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(TxnDetail.DetailType),
                    HeaderText = "Detail Type",
                    DataPropertyName = nameof(TxnDetail.DetailType),
                    Width = 100,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(TxnPrdBatch.NetMassDue),
                    HeaderText = "Due Amount",
                    DataPropertyName = nameof(TxnPrdBatch.NetMassDue),
                    Width = 80,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleLeft,
                        Format = "N2"
                    }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(PrdHistory.Remarks),
                    HeaderText = "Remarks",
                    DataPropertyName = nameof(PrdHistory.Remarks),
                    Width = 100,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None
                }
             });

            // Columns are already defined when the table is attached, so binding goes through
            // DataPropertyName only.
            dgvTransactionLines.DataSource = data;
            // Styling follows binding, using the form's current theme.
            ThemeManager.SetupAlternatingRows(dgvTransactionLines, CurrentTheme);
        }

        //OUTWARDS
        private void ConfigureGridColumn(DataTable data)
        {
            // Builds and binds the 16-column outwards grid; clearing first keeps repeated calls
            // from stacking columns.
            dgvOutwards.Columns.Clear();
            // Only the 16 declared columns show, whatever extra columns the bound table carries.
            dgvOutwards.AutoGenerateColumns = false;
            dgvOutwards.AllowUserToAddRows = false;
            dgvOutwards.ReadOnly = true;
            // With both scrollbars on, the fixed widths of all 16 columns
            // (50+80+100+120+80+200+70+100+100+70+100+70+100+110+80+100 = 1530 pixels) can be
            // scrolled sideways when the grid is narrower than that.
            dgvOutwards.ScrollBars = ScrollBars.Both;

            // Acts only when dgvOutwards is a DataGridViewTotals at runtime.
            if (dgvOutwards is DataGridViewTotals dataGrid) dataGrid.ShowTotals = false;

            // Column order follows the transaction lines grid for the first eight columns, then
            // adds the money columns NetAmount, Tax, Gross, Discount, Cost and Profit before
            // NetMassDue and Remarks. All of them format numbers as "N2".
            dgvOutwards.Columns.AddRange(new DataGridViewColumn[]
            {

                new DataGridViewTextBoxColumn
                {
                    // Names produced with nameof and string literals like "NetAmount", "Discount",
                    // "Cost" and "Profit" must all exist as column names in the bound table.
                    Name = nameof(TxnDetail.ValueType),
                    HeaderText = "Type",
                    DataPropertyName = nameof(TxnDetail.ValueType),
                    Width = 50,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(TxnSummaryHistory.Code),
                    HeaderText = "Code",
                    DataPropertyName = nameof(TxnSummaryHistory.Code),
                    Width = 80,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(TxnSummaryHistory.Number),
                    HeaderText = "Number",
                    DataPropertyName = nameof(TxnSummaryHistory.Number),
                    Width = 100,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(TxnSummaryHistory.HstName),
                    HeaderText = "Name",
                    DataPropertyName = nameof(TxnSummaryHistory.HstName),
                    Width = 120,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None
                },
                new DataGridViewTextBoxColumn
                {
                    Name = "PrdCode",
                    HeaderText = "Prd Code",
                    DataPropertyName = "PrdCode",
                    Width = 80,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(PrdSummaryHistory.PrdName),
                    HeaderText = "Prd Name",
                    DataPropertyName = nameof(PrdSummaryHistory.PrdName),
                    Width = 200,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(TxnDetail.Mass),
                    HeaderText = "Mass",
                    DataPropertyName = nameof(TxnDetail.Mass),
                    Width = 70,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleLeft,
                        Format = "N2"
                    }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(TxnDetail.DetailType),
                    HeaderText = "Detail Type",
                    DataPropertyName = nameof(TxnDetail.DetailType),
                    Width = 100,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None
                },
                new DataGridViewTextBoxColumn
                {
                    Name = "NetAmount",
                    HeaderText = "Net Amount",
                    DataPropertyName = "NetAmount",
                    Width = 100,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleLeft,
                        Format = "N2"
                    }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(PrdSummaryHistory.Tax),
                    HeaderText = "Total Tax",
                    DataPropertyName = nameof(PrdSummaryHistory.Tax),
                    Width = 70,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleLeft,
                        Format = "N2"
                    }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(PrdSummaryHistory.Gross),
                    HeaderText = "Gross Amount",
                    DataPropertyName = nameof(PrdSummaryHistory.Gross),
                    Width = 100,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleLeft,
                        Format = "N2"
                    }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = "Discount",
                    HeaderText = "Discount",
                    DataPropertyName = "Discount",
                    Width = 70,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleLeft,
                        Format = "N2"
                    }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = "Cost",
                    HeaderText = "Cost",
                    DataPropertyName = "Cost",
                    Width = 100,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleLeft,
                        Format = "N2"
                    }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = "Profit",
                    HeaderText = "Profit",
                    DataPropertyName = "Profit",
                    Width = 110,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleLeft,
                        Format = "N2"
                    }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(TxnPrdBatch.NetMassDue),
                    HeaderText = "Due Amount",
                    DataPropertyName = nameof(TxnPrdBatch.NetMassDue),
                    Width = 80,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleLeft,
                        Format = "N2"
                    }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(PrdHistory.Remarks),
                    HeaderText = "Remarks",
                    DataPropertyName = nameof(PrdHistory.Remarks),
                    Width = 100,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None
                }
            });

            // The table is bound only after all 16 columns are in place.
            dgvOutwards.DataSource = data;
            // Applies the current theme's alternating row style after binding.
            ThemeManager.SetupAlternatingRows(dgvOutwards, CurrentTheme);
        }

        #endregion

        #endregion

        #region Helper Methods

        /// <summary>
        /// Converts a generic IEnumerable<T> to a DataTable
        /// </summary>
        private DataTable ToDataTable<T>(System.Collections.Generic.IEnumerable<T> data)
        {
            // The returned table holds one column per public property of T, in the order
            // reflection returns them, and one row per item in data. An empty sequence gives a
            // table with columns but no rows.
            var table = new DataTable();
            // Properties are read once here and reused for both the column pass and the row pass,
            // so every row lines up with the same column set.
            var properties = typeof(T).GetProperties();

            // Create columns
            foreach (var prop in properties)
            {
                // DataTable columns cannot use Nullable<T> as their type, so int? becomes int and
                // DateTime? becomes DateTime; null values are then stored as DBNull below.
                var columnType = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                // Each column takes the property's name, which is why DTO property names must
                // equal the DataPropertyName values the grids above bind to.
                table.Columns.Add(prop.Name, columnType);
            }

            // Create rows
            foreach (var item in data)
            {
                // NewRow gives a row with this table's schema; it only becomes part of the table
                // when Rows.Add runs.
                var row = table.NewRow();
                foreach (var prop in properties)
                {
                    // A null property value is stored as DBNull.Value, which is how DataTable
                    // marks a missing value; for example, a null decimal? Discount becomes DBNull
                    // and shows as an empty cell.
                    row[prop.Name] = prop.GetValue(item) ?? DBNull.Value;
                }
                // Each row is appended in enumeration order, so the grid shows items in the order
                // data yields them.
                table.Rows.Add(row);
            }

            // The table is freshly built on each call and shares no state with the form.
            return table;
        }

        /// <summary>
        /// Validate if product is selected
        /// </summary>
        private bool ValidateProductSelection(long prdId)
        {
            // Zero and negative ids both count as "no product"; for example prdId 0 fails here and
            // prdId 7 passes.
            if (prdId <= 0)
            {
                // The message box is shown before returning, so callers only need to stop their
                // work on false and show nothing of their own.
                CustomMessageBox.Show(
                    "Please select a product from the General tab first.",
                    "No Product Selected",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                // Returning false tells the caller to stop; this method changes no form state.
                return false;
            }
            // Any positive id passes; whether that product exists is not checked here.
            return true;
        }

        /// <summary>
        /// Maps a grid to a text label by reference comparison against the form's grid fields. Each
        /// known grid gets its label joined straight to prdCode with no separator, so "Sales" with
        /// prdCode "P100" gives "SalesP100"; a null prdCode adds nothing, giving just "Sales".
        /// </summary>
        private string GetGridDescription(DataGridView grid)
        {
            // The checks run top to bottom and the first reference match wins; each grid field
            // matches at most one line.
            if (grid == dgvSales) return "Sales" + prdCode;
            if (grid == dgvProduction) return "Production" + prdCode;
            // dgvTransactionLinesList maps to the plural "Deliveries" and dgvTransactionLines on
            // the next line to the singular "Delivery", which keeps the two labels apart.
            if (grid == dgvTransactionLinesList) return "Deliveries" + prdCode;
            if (grid == dgvTransactionLines) return "Delivery" + prdCode;
            if (grid == dgvOutwards) return "Outwards" + prdCode;
            if (grid == dgvProfit) return "Profit" + prdCode;
            if (grid == dgvMaterials) return "Materials" + prdCode;
            if (grid == dgvBatches) return "Batches" + prdCode;
            // The "Stock Ins" label keeps its space before prdCode is appended, e.g. "Stock
            // InsP100".
            if (grid == dgvStockIns) return "Stock Ins" + prdCode;

            // Any grid not listed above, including null, gets this fixed label with no prdCode
            // appended.
            return "Transaction History"; // Fallback
        }

        /// <summary>
        /// Builds a list of numeric ids, one for each of four permission checks that passes. The
        /// ids are appended in check order, so with all four granted the list is 1, 3, 2, 4, not
        /// sorted.
        /// </summary>
        private List<long> PermList()
        {
            // A new list is built on every call, so it always reflects the permissions as they are
            // at call time.
            var permList = new List<long>();

            // When PermissionService is null the ?. yields null, and null == true is false, so a
            // missing service adds no ids and the method returns an empty list.
            if (Session.PermissionService?.Check("REP_SALES_ENQUIRY") == true)
                permList.Add(1);

            // This check appends 3 before the next check can append 2, which is why the list is
            // not in numeric order.
            if (Session.PermissionService?.Check("REP_SALES_DETAIL_ENQUIRY") == true)
                permList.Add(3);

            if (Session.PermissionService?.Check("REP_MANUFACTURED_ENQUIRY") == true)
                permList.Add(2);

            if (Session.PermissionService?.Check("REP_OUTWARDS_DETAIL_ENQUIRY") == true)
                permList.Add(4);

            // The list can hold 0 to 4 ids and never has duplicates, because each id is added by
            // exactly one check.
            return permList;
        }
        /// <summary>
        /// Shows the fixed text "Coming Soon" in dgvMaterials by way of LoadProductHistoryAsync,
        /// which finishes synchronously.
        /// </summary>
        private Task LoadMaterials()
        {
            return LoadProductHistoryAsync("Coming Soon", dgvMaterials);
        }
        /// <summary>
        /// Same single-cell text as LoadMaterials, shown in dgvBatches.
        /// </summary>
        private Task LoadBatches()
        {
             return LoadProductHistoryAsync("Coming Soon", dgvBatches);
        }
        /// <summary>
        /// Same single-cell text, shown in dgvStockIns.
        /// </summary>
        private Task LoadStockIns()
        {
             return LoadProductHistoryAsync("Coming Soon", dgvStockIns);
        }
        /// <summary>
        /// Replaces the grid's columns and data with one column, headed "ValueType", and one row
        /// holding valType. All the work runs synchronously on the caller's thread, and the
        /// returned Task is already complete.
        /// </summary>
        private Task LoadProductHistoryAsync(string valType, DataGridView grid)
        {
            // With a null grid or no selected product (prdId of 0 or less), the grid is left as it
            // was and nothing is shown.
            if (grid == null || prdId <= 0)
                return Task.CompletedTask;

            // A fresh table on each call keeps this grid from sharing a data source with any other
            // grid.
            var tempData = new DataTable();

            // Columns.Add with only a name creates a string column, so valType is stored as plain
            // text.
            tempData.Columns.Add(nameof(TxnDetail.ValueType));
            // Add a single row holding the placeholder text
            var row = tempData.NewRow();
            // The row's single cell holds the caller's text, e.g. "Coming Soon" from the three
            // loaders above.
            row[nameof(TxnDetail.ValueType)] = valType;

            // The row is added before binding, so the grid shows it as soon as DataSource is set.
            tempData.Rows.Add(row);

            // Clear and configure grid
            grid.Columns.Clear();
            // Auto-generation is off, so only the one column declared below is shown.
            grid.AutoGenerateColumns = false;
            grid.AllowUserToAddRows = false;
            grid.ReadOnly = true;

            // Acts only when the grid is a DataGridViewTotals at runtime.
            if (grid is DataGridViewTotals dataGrid) dataGrid.ShowTotals = false;

            // Add just one column to display the placeholder
            grid.Columns.AddRange(new DataGridViewColumn[]
            {
            new DataGridViewTextBoxColumn
            {
                // Name, header and DataPropertyName are all "ValueType", the same name as the
                // table column added above, which is what lets the cell show valType.
                Name = nameof(TxnDetail.ValueType),
                HeaderText = nameof(TxnDetail.ValueType),
                DataPropertyName = nameof(TxnDetail.ValueType),
                Width = 200,
                ReadOnly = true,
                AutoSizeMode = DataGridViewAutoSizeColumnMode.None
            }
            });

            // Binding after the column is added matches the column to the table by
            // DataPropertyName.
            grid.DataSource = tempData;

            // The argument is a DataGridView, so this calls the ConfigureGridColumn overload that
            // takes a grid, not the DataTable overload above that rebuilds dgvOutwards.
            ConfigureGridColumn(grid);
            // Calls the form's SetupAlternatingRows with the grid alone, rather than
            // ThemeManager.SetupAlternatingRows with a theme as the Configure methods do.
            SetupAlternatingRows(grid);

            // No await happens, so callers that await this Task continue at once.
            return Task.CompletedTask;
        }
        /// <summary>
        /// Cancels and releases the form's loading and chart cancellation sources before the normal
        /// closing logic runs.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                // Cancel comes before Dispose so any work holding this source's token sees
                // cancellation; the source is then disposed and the field set to null, so later ?.
                // calls on it do nothing.
                _loadingCts?.Cancel();
                _loadingCts?.Dispose();
                _loadingCts = null;

                // Handles the chart source the same way as the loading source: cancel, dispose,
                // then clear.
                _chartCts?.Cancel();
                _chartCts?.Dispose();
                _chartCts = null;
            }
            catch (Exception ex)
            {
                // An exception during cleanup is logged and not rethrown, so base.OnFormClosing
                // below still runs.
                AppLogger.LogError(ex, "FormClosing");
            }

            // The base call runs after cleanup whether or not cleanup failed.
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Releases the designer's component container when disposing is true, then lets the base
        /// class release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // When called with disposing false, managed components are skipped and only the base
            // class runs.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out dgvProfit with five non-sortable columns and binds data to it. The last column
        /// fills the leftover width and wraps its text, so rows grow taller to show long values.
        /// </summary>
        private void ConfigureProfitColumn(DataTable data)
        {
            // Clearing first lets repeated calls rebuild the grid without duplicate columns.
            dgvProfit.Columns.Clear();
            dgvProfit.AutoGenerateColumns = false;
            dgvProfit.AllowUserToAddRows = false;
            dgvProfit.ReadOnly = true;

            // Acts only when dgvProfit is a DataGridViewTotals at runtime.
            if (dgvProfit is DataGridViewTotals dataGrid) dataGrid.ShowTotals = false;

            // The first four columns have fixed widths (70+100+120+250 = 540 pixels); the "Value"
            // column has no Width set and uses Fill, so it takes whatever width is left.
            dgvProfit.Columns.AddRange(new DataGridViewColumn[]
            {

                new DataGridViewTextBoxColumn
                {
                    // Date here binds to HstDate and Name to HstName, so the bound table needs
                    // those exact column names.
                    Name = nameof(TxnDetail.ValueType),
                    HeaderText = "Type",
                    DataPropertyName = nameof(TxnDetail.ValueType),
                    Width = 70,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    SortMode = DataGridViewColumnSortMode.NotSortable,
                    DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(TxnSummaryHistory.Number),
                    HeaderText = "Number",
                    DataPropertyName = nameof(TxnSummaryHistory.Number),
                    Width = 100,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    SortMode = DataGridViewColumnSortMode.NotSortable,
                    DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(TxnSummaryHistory.HstDate),
                    HeaderText = "Date",
                    DataPropertyName = nameof(TxnSummaryHistory.HstDate),
                    Width = 120,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    SortMode = DataGridViewColumnSortMode.NotSortable,
                    DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = nameof(TxnSummaryHistory.HstName),
                    HeaderText = "Name",
                    DataPropertyName = nameof(TxnSummaryHistory.HstName),
                    Width = 250,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    SortMode = DataGridViewColumnSortMode.NotSortable
                },
                new DataGridViewTextBoxColumn
                {
                    Name = "Value",
                    HeaderText = "Total Value",
                    DataPropertyName = "Value",
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                    ReadOnly = true,
                    SortMode = DataGridViewColumnSortMode.NotSortable,
                    DefaultCellStyle = new DataGridViewCellStyle { WrapMode = DataGridViewTriState.True }
                }
            });

            // The table is bound after the columns exist, so each is matched by DataPropertyName.
            dgvProfit.DataSource = data;
            // AllCells sizes every row to its tallest cell, so text wrapped in the Value column
            // shows in full instead of being cut off.
            dgvProfit.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            // Setting wrap for the whole grid extends the Value column's wrap setting to every
            // column.
            dgvProfit.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            // Alternating row styling is applied last, after binding and row sizing.
            ThemeManager.SetupAlternatingRows(dgvProfit, CurrentTheme);
        }
        #endregion
    }
}
