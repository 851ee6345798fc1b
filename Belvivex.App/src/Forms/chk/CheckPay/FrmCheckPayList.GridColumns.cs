/*
 * Builds the check-pay list grid's columns: first a fixed set of columns in display order, then
 * one string column per active custom field fetched for the current company and branch. It also
 * wires a double-click that opens the clicked row's record read-only. Columns are cleared and
 * AutoGenerateColumns is turned off, so data binding fills only these columns, each through a
 * DataPropertyName equal to its Name. Custom-field columns are added after the static loop, so
 * they sit to the right of the fixed columns.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.ViewModels.Chk;
using Belvivex.Core.Utilities;
using Belvivex.Core.Data.Models;
using Belvivex.App.Utilities;

namespace Belvivex.App.Forms.chk.CheckPay
{
    public partial class FrmCheckPayList : BaseForm
    {
        private async Task LoadADHOCAsync()
        {
            // Id and FormId stay in the grid for row lookup but are registered as permanently
            // hidden; only TotalAmount1 is listed for the totals row.
            dgV.PermanentlyHiddenColumns.Add(FormConstants.ColId);
            dgV.PermanentlyHiddenColumns.Add(FormConstants.ColFormId);
            dgV.ShowTotals = true;
            dgV.ColumnsToSum.Add(FormConstants.ColColumnTotalAmount1);
            dgV.Columns.Clear();
            dgV.AutoGenerateColumns = false;
            dgV.AllowUserToAddRows = false;
            // Each Name also becomes the DataPropertyName, so it must match a property name on the
            // bound row. A Width of 0 marks a column that is created but not shown, as for FormId
            // here.
            var staticColumns = new[]
            {
                new { Name = FormConstants.ColColumnSelect, Header = FormConstants.DM16000033_Value, Width = 50, Type = typeof(long) },
                new { Name = FormConstants.ColColumnCode, Header = FormConstants.DM16000031_Value, Width = 80, Type = typeof(string) },
                new { Name = FormConstants.ColColumnName, Header = FormConstants.DM16000032_Value, Width = 80, Type = typeof(string) },
                new { Name = FormConstants.ColColumnTotalAmount1, Header = FormConstants.DM16000034_Value, Width = 110, Type = typeof(decimal) },
                new { Name = FormConstants.ColColumnOperationTypeName, Header = FormConstants.DM16000035_Value, Width = 100, Type = typeof(string) },
                new { Name = FormConstants.ColColumnDocumentDate, Header = FormConstants.DM16000038_Value, Width = 130, Type = typeof(string) },
                new { Name = FormConstants.ColColumnCurrency, Header = FormConstants.DM16000039_Value, Width = 75, Type = typeof(string) },
                new { Name = FormConstants.ColColumnCustom3Name, Header = FormConstants.DM16000040_Header, Width = 250, Type = typeof(string) },
                new { Name = FormConstants.ColColumnCheckStatus, Header = FormConstants.DM16000042_Value, Width = 90, Type = typeof(string) },
                new { Name = FormConstants.ColColumnPortfolioCode, Header = FormConstants.DM16000044_Value, Width = 150, Type = typeof(string) },
                new { Name = FormConstants.ColColumnCustom5Name, Header = FormConstants.DM15002593_Value, Width = 230, Type = typeof(string) },
                new { Name = FormConstants.ColId, Header = FormConstants.DM16000045_Value, Width = 0, Type = typeof(long) },
                new { Name = FormConstants.ColFormId, Header = FormConstants.ColFormId, Width = 0, Type = typeof(long) }
            };

            // Only typeof(bool) entries become checkbox columns; every other entry, including the
            // long Select column, becomes a text column whose ValueType is the entry's Type.
            foreach (var col in staticColumns)
            {
                if (col.Type == typeof(bool))
                {
                    var chk = new DataGridViewCheckBoxColumn { Name = col.Name, HeaderText = col.Header, Width = Math.Max(col.Width, 5), DataPropertyName = col.Name, Visible = col.Width > 0 }; // a hidden (0) column at the grid's minimum width
                    dgV.Columns.Add(chk);
                }
                else
                {
                    // Id is hidden by its name as well as by its zero width.
                    var txt = new DataGridViewTextBoxColumn { Name = col.Name, HeaderText = col.Header, Width = Math.Max(col.Width, 5), DataPropertyName = col.Name, ValueType = col.Type, Visible = col.Name != FormConstants.ColId && col.Width > 0 }; // a hidden (0) column at the grid's minimum width
                    // TotalAmount1 is the only decimal entry, so it alone gets the currency
                    // format, matching the column summed in the totals row.
                    if (col.Type == typeof(decimal) || col.Type == typeof(double)) txt.DefaultCellStyle.Format = FormConstants.FormatCurrency;
                    dgV.Columns.Add(txt);
                }
            }

            var customFields = await _dashboardService.GetActiveCustomFieldsAsync(
                FormConstants.FormIdCheckPayForm,
                Session.Current.CompanyId,
                Session.Current.BranchId);

            // Every custom column is a 150-wide string column; when LabelText is null the header
            // falls back to the field name, e.g. a field with no label shows its raw FieldName.
            foreach (var field in customFields)
            {
                dgV.Columns.Add(new DataGridViewTextBoxColumn
                {
                    Name = field.FieldName,
                    HeaderText = field.LabelText ?? field.FieldName,
                    Width = 150,
                    DataPropertyName = field.FieldName,
                    ValueType = typeof(string),
                    Visible = true
                });
            }

            dgV.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgV.CellDoubleClick += async (s, ex) =>
            {
                // The bound row is cast to CheckPayListItemViewModel; any other row type, no
                // current row, or an Id of 0 or less opens nothing.
                var dtoRow = dgV.CurrentRow?.DataBoundItem as CheckPayListItemViewModel;
                if (dtoRow != null && dtoRow.Id > 0 && !IsDisposed)
                {
                    // The detail form opens read-only with isPortfolio false, and the form's
                    // disposal is checked first so nothing opens after it closes.
                    var detailForm = FormFactory.CreateCheckPayForm(dtoRow.Id, isPortfolio: false, readOnly: true);
                    await detailForm.ShowAsync(this);
                }
            };
        }
    }
}
