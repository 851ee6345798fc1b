using Microsoft.EntityFrameworkCore;
using ClosedXML.Excel;
using System.Data;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.App.Constants;
using Belvivex.Core.Constants.AppEnums;
using Belvivex.Core.Data;
using Belvivex.Core.Constants;

namespace Belvivex.App.Forms.Reports.Prd;

public partial class FrmPrdProfileReport : BaseForm
{
    private async Task LoadReportDataAsync()
    {
        // Nothing is loaded until a product is selected; ids of zero or less leave the grid
        // untouched.
        if (_selectedProductId <= 0 || dgvReport == null) return;

        // Cancel and replace any earlier load so only the latest selection can fill the grid; the
        // token is captured locally because the field is overwritten by the next call.
        _searchCts?.Cancel();
        _searchCts?.Dispose();
        _searchCts = new CancellationTokenSource();
        var ct = _searchCts.Token;

        if (!IsDisposed)
        {
            dgvReport.Enabled = false;
            dgvReport.DataSource = null;
        }

        try
        {
            await using var dbContext = await _dbContextFactory.CreateDbContextAsync(ct);

            // Missing category or units project to null, and their rows are still added with an
            // empty value.
            var productQuery = dbContext.Products
                .AsNoTracking()
                .Where(p => p.Id == _selectedProductId)
                .Select(p => new
                {
                    p.Code,
                    p.Name,
                    p.NameEnglish,
                    p.NameAlias,
                    CategoryName = p.ProductCategory != null ? p.ProductCategory.Name : null,
                    p.ProductTypeId,
                    UnitName = p.Unit != null ? p.Unit.Name : null,
                    DefaultUnitName = p.DefaultUnit != null ? p.DefaultUnit.Name : null,
                    p.Description,
                    Attributes = p.ProductAttributes
                        .Where(a => a.IsActive)
                        .OrderBy(a => a.SortIndex)
                        .Select(a => new { a.Name, a.Value })
                        .ToList()
                });

            var product = await productQuery.FirstOrDefaultAsync(ct);
            // A newer load may have started during the query; throwing here skips binding stale
            // data, and the cancellation is swallowed below.
            ct.ThrowIfCancellationRequested();

            if (product != null && !IsDisposed)
            {
                string productTypeStr = AppEnumHelper.GetName<ProductType>(product.ProductTypeId);

                var reportData = new DataTable();
                reportData.Columns.Add("Field", typeof(string));
                reportData.Columns.Add("Value", typeof(string));

                void AddRow(string field, string value) => reportData.Rows.Add(field, value);

                AddRow("Code", product.Code);
                AddRow("Name", product.Name);
                AddRow("English Name", product.NameEnglish);
                AddRow("Alias", product.NameAlias);
                AddRow("Category", product.CategoryName);
                AddRow("Type", productTypeStr);
                AddRow("Unit", product.UnitName);
                AddRow("Default Unit", product.DefaultUnitName);

                // Active attributes go between Default Unit and Description, ordered by SortIndex;
                // an unnamed attribute is labelled "Attribute".
                if (product.Attributes != null && product.Attributes.Any())
                {
                    foreach (var attr in product.Attributes)
                    {
                        AddRow(attr.Name ?? "Attribute", attr.Value);
                    }
                }

                AddRow("Description", product.Description);

                ct.ThrowIfCancellationRequested();

                if (!IsDisposed)
                {
                    // Layout is suspended so the several grid changes lay out once; the finally
                    // resumes it even if styling throws.
                    pnlMain.SuspendLayout();
                    try
                    {
                        dgvReport.DataSource = reportData;

                        ThemeManager.SetupAlternatingRows(dgvReport, CurrentTheme);

                        dgvReport.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                        dgvReport.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;

                        // Width and fill apply only to columns the binding actually produced.
                        if (dgvReport.Columns.Contains("Field"))
                        {
                            dgvReport.Columns["Field"].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                            dgvReport.Columns["Field"].Width = 150;
                        }

                        if (dgvReport.Columns.Contains("Value"))
                        {
                            dgvReport.Columns["Value"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                        }
                    }
                    finally
                    {
                        pnlMain.ResumeLayout();
                    }
                }
            }
        }
        catch (OperationCanceledException) { }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, "Error loading Profile Report data");
            if (!IsDisposed)
            {
                CustomMessageBox.Show("Error loading report: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        finally
        {
            // Re-enable the grid on success, error and cancellation alike.
            if (!IsDisposed)
            {
                dgvReport.Enabled = true;
            }
        }
    }
}
