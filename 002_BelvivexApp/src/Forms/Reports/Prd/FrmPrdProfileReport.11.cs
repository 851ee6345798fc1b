using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Data.Models;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;

namespace Belvivex.App.Forms.Reports.Prd
{
    /// <summary>
    /// گزارش پروفایل محصول - نمایش جایگزین‌های محصول
    /// </summary>
    public partial class FrmPrdProfileReport : BaseForm
    {
        private async Task LoadReportDataAsync()
        {
            // With no product chosen, nothing is queried and the grid keeps its current contents.
            if (_currentProductId <= 0)
                return;

            // Cancelling the previous load keeps an older, slower query from overwriting the grid
            // after a newer reload has started.
            _cts?.Cancel();
            _cts?.Dispose();
            _cts = new CancellationTokenSource();
            var ct = _cts.Token;

            // The form may have been closed while this load was pending, so the controls are
            // touched only if it is still open.
            if (!IsDisposed)
            {
                dgvData.Enabled = false;
                dgvData.DataSource = null;
            }

            try
            {
                Cursor = Cursors.WaitCursor;

                // استفاده از CreateDbContextAsync برای جلوگیری از DbContext همزمان
                await using var db = await _dbFactory.CreateDbContextAsync(ct);

                var query = db.ProductSubstitutes
                    .AsNoTracking()
                    .Where(ps => ps.ProductId == _currentProductId);

                // اعمال فیلترهای جستجو
                DateTime fromDate, toDate;
                // A date box that fails to parse leaves that end of the range open, so no bound is
                // applied for it.
                DateTime? fromSearchDate = null, toSearchDate = null;

                if (DateTimeHelper.TryParsePersianDateToGregorian(RsDateControl.TxtFromDate.Text, out fromDate))
                    fromSearchDate = fromDate;

                if (DateTimeHelper.TryParsePersianDateToGregorian(RsDateControl.TxtToDate.Text, out toDate))
                    toSearchDate = toDate;

                if (fromSearchDate.HasValue)
                    query = query.Where(ps => ps.InsertServerDateTime >= fromSearchDate.Value);

                if (toSearchDate.HasValue)
                    query = query.Where(ps => ps.InsertServerDateTime <= toSearchDate.Value);

                // A company id of zero or less applies no company filter, and the same goes for
                // the branch id below.
                if (Session.Current.CompanyId > 0)
                    query = query.Where(ps => ps.CompanyId == Session.Current.CompanyId);

                if (Session.Current.BranchId > 0)
                    query = query.Where(ps => ps.BranchId == Session.Current.BranchId);

                // Whitespace-only input is trimmed to empty and adds no search filter.
                var search = RsDateControl.TxtLiveSearch.Text.Trim();
                if (!string.IsNullOrEmpty(search))
                {
                    // Description is optional, so it is null-checked before matching, while name
                    // and code are searched as they are.
                    query = query.Where(ps =>
                        ps.SubstituteProduct.Name.Contains(search) ||
                        ps.SubstituteProduct.Code.Contains(search) ||
                        (ps.Description != null && ps.Description.Contains(search)));
                }

                // مرتب‌سازی و Materialize
                var substitutes = await query
                    .Select(ps => new
                    {
                        ps.Id,
                        ps.Priority,
                        InsertDate = ps.InsertServerDateTime,
                        ps.SubstituteProductId,
                        SubstituteCode = ps.SubstituteProduct.Code,
                        SubstituteName = ps.SubstituteProduct.Name,
                        ps.Description
                    })
                    .OrderBy(ps => ps.Priority)
                    .ThenBy(ps => ps.SubstituteName)
                    .ToListAsync(ct);

                // A reload that starts while the query runs cancels this token, so stale rows are
                // never bound.
                ct.ThrowIfCancellationRequested();

                if (!IsDisposed)
                {
                    var resultList = substitutes.Select(ps => new
                    {
                        ردیف = ps.Priority,
                        تاریخ_ثبت = ps.InsertDate.ToPersianDateTimeString(),
                        کد_جایگزین = ps.SubstituteCode,
                        نام_جایگزین = ps.SubstituteName,
                        توضیحات = ps.Description
                    }).ToList();

                    var dt = ToDataTable(resultList);

                    BindDataToGrid(dt);

                    ct.ThrowIfCancellationRequested();

                    FormatGrid(dgvData!);
                    AutoSizeColumns(dgvData!);

                    // نمایش تعداد رکوردها
                    if (substitutes.Count > 0)
                    {
                        // With no rows, the label is left with whatever it showed before.
                        lblProductInfo.Text = $"محصول: {_currentProductName} | تعداد: {substitutes.Count}";
                        lblProductInfo.Visible = true;
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "گزارش جایگزین‌های محصول");
                if (!IsDisposed)
                    CustomMessageBox.Show($"خطا در بارگذاری گزارش:\n{ex.Message}", "خطا",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (!IsDisposed)
                {
                    Cursor = Cursors.Default;
                    dgvData.Enabled = true;
                }
            }
        }
    }
}
