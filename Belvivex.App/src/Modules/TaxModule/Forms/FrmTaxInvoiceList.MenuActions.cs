/*
 * Menu actions for the tax invoice list. Each click handler runs an async worker through
 * EventHandlerExtensions.RunSafe, and each worker reads the rows selected in dgvMain, checks
 * permissions and company data, calls TaxInvoiceModuleService, TaxInvoiceLocalService or
 * TaxApiService, then reloads the grids. Long work shares one CancellationTokenSource in _cts:
 * BeginBusy cancels any earlier operation, creates a new source, shows progress and disables the
 * toolbars and grids, and each worker that calls BeginBusy runs EndBusy in its finally block to
 * undo this. Send and packet actions end by refreshing the retry indicator and restarting
 * background jobs for the selected invoices. Viewing and printing rebuild a FastReport report from
 * stored PlainJson.
 */
using Belvivex.App.Modules.TaxModule.Services;
using Belvivex.App.Modules.TaxModule.ViewModels;
using Belvivex.App.Modules.TaxModule.Enums;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.TaxModule.Models;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.Core.Constants;
using System.ComponentModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FastReport;

namespace Belvivex.App.Modules.TaxModule.Forms
{
    public partial class FrmTaxInvoiceList : BaseForm
    {
        /// <summary>
        /// Fills the detail grid for the row under dgvMain's cursor. It calls BeginBusy itself. So
        /// when another busy worker awaits it after that worker's own work, this call cancels the
        /// worker's token and replaces _cts, and its EndBusy re-enables the controls before the
        /// caller's finally runs.
        /// </summary>
        private async Task LoadMasterDetailAsync()
        {
            // The grids can be null before the designer has created them, or after the form is
            // torn down; in that case the method does nothing.
            if (dgvMain == null || dgvDetail == null)
                return;

            // The pattern match covers both cases at once: no current row, or a row bound to
            // something other than TaxInvoiceListViewModel. In either case the detail grid is
            // emptied rather than left showing the previous master's rows.
            if (dgvMain.CurrentRow == null ||
                dgvMain.CurrentRow.DataBoundItem is not TaxInvoiceListViewModel currentMaster)
            {
                dgvDetail.Rows.Clear();
                return;
            }

            // From here on the toolbars and grids stay disabled until the finally block. The token
            // is cancelled if another action calls BeginBusy in the meantime.
            var token = BeginBusy("در حال دریافت ریزاقلام فاکتور...");

            try
            {
                // Every filter is null except the company and the master's Id, which is passed in
                // the fourth parameter position. The rows returned become the detail list.
                var detailRows = await TaxInvoiceModuleService.GetPagedAsync(
                    currentMaster.CompanyId,
                    taxpayerProfileId: null,
                    upsidePageId: null,
                    currentMaster.Id,
                    status: null,
                    transferStatus: null,
                    fromDate: null,
                    toDate: null,
                    search: null,
                    token);

                // Copies each returned row into a new view model and replaces null strings with
                // empty strings, so those properties are never null in the bound list.
                // InvoiceDescription, ResponseError, ResponseErrorDetail, HashId and TextQueue are
                // copied as they are, and TaxInvoiceType is cast from its numeric value to the
                // enum.
                var detailViewModels = detailRows
                    .Select(x => new TaxInvoiceListViewModel
                    {
                        Id = x.Id,
                        CompanyId = x.CompanyId,
                        CompanyName = x.CompanyName ?? string.Empty,

                        TaxpayerProfileId = x.TaxpayerProfileId,
                        TaxpayerProfileTitle = x.TaxpayerProfileTitle ?? string.Empty,

                        UpsidePageId = x.UpsidePageId,
                        UpsidePageTitle = x.UpsidePageTitle ?? string.Empty,

                        StlId = x.StlId,
                        StlTitle = x.StlTitle ?? string.Empty,

                        DetailId = x.DetailId,
                        DetailTitle = x.DetailTitle ?? string.Empty,

                        HasHeldItemDetails = x.HasHeldItemDetails,
                        HasPaymentDetails = x.HasPaymentDetails,

                        IndexId = x.IndexId,
                        RowVersionNumber = x.RowVersionNumber,
                        RowVersionRemark = x.RowVersionRemark ?? string.Empty,

                        Tin = x.Tin ?? string.Empty,
                        TaxId = x.TaxId ?? string.Empty,

                        InTime = x.InTime,
                        InDate = x.InDate,
                        InNo = x.InNo,

                        SetHText = x.SetHText ?? string.Empty,

                        TaxInvoiceType = (TaxInvoiceType)x.TaxInvoiceType,

                        TaxAmount = x.TaxAmount,
                        RegisterTime = x.RegisterTime,
                        RegisterDate = x.RegisterDate,
                        InvoiceNo = x.InvoiceNo,
                        InvoiceDescription = x.InvoiceDescription,

                        InvoiceType = x.InvoiceType,
                        InvoicePattern = x.InvoicePattern,

                        InvoiceStatus = x.InvoiceStatus,
                        ApprovalStatus = x.ApprovalStatus ?? string.Empty,

                        Stamp = x.Stamp,
                        StampStatus = x.StampStatus,
                        CommodityParameter = x.CommodityParameter,
                        StampTypeParameter = x.StampTypeParameter,
                        StampHideParameter = x.StampHideParameter ?? string.Empty,

                        SenderFirstName = x.SenderFirstName ?? string.Empty,
                        SenderLastName = x.SenderLastName ?? string.Empty,
                        SenderTitle = x.SenderTitle ?? string.Empty,
                        SenderMobile = x.SenderMobile ?? string.Empty,
                        SenderAddress = x.SenderAddress ?? string.Empty,

                        ReceiverFirstName = x.ReceiverFirstName ?? string.Empty,
                        ReceiverLastName = x.ReceiverLastName ?? string.Empty,
                        ReceiverTitle = x.ReceiverTitle ?? string.Empty,
                        ReceiverMobile = x.ReceiverMobile ?? string.Empty,
                        ReceiverEmail = x.ReceiverEmail ?? string.Empty,
                        ReceiverAddress = x.ReceiverAddress ?? string.Empty,

                        ReceiverCountry = x.ReceiverCountry,

                        ReceiverPostalCode = x.ReceiverPostalCode ?? string.Empty,
                        ReceiverNationalCode = x.ReceiverNationalCode ?? string.Empty,
                        ReceiverRegistrationCode = x.ReceiverRegistrationCode ?? string.Empty,
                        ReceiverEconomicCode = x.ReceiverEconomicCode ?? string.Empty,

                        TotalCommodityFee = x.TotalCommodityFee,
                        TotalCommodityDiscount = x.TotalCommodityDiscount,
                        TotalCommodityAmount = x.TotalCommodityAmount,
                        TotalAddAndReduceAmount = x.TotalAddAndReduceAmount,
                        TotalTaxAndDutyAmount = x.TotalTaxAndDutyAmount,
                        PaymentableAmount = x.PaymentableAmount,

                        ApprovalTime = x.ApprovalTime,
                        ApprovalDate = x.ApprovalDate,
                        ApprovalUID = x.ApprovalUID ?? string.Empty,

                        AccessKey = x.AccessKey ?? string.Empty,

                        ResponseStatus = x.ResponseStatus,
                        ResponseError = x.ResponseError,
                        ResponseErrorDetail = x.ResponseErrorDetail,
                        BackgroundWorker = x.BackgroundWorker,
                        HashId = x.HashId,

                        TextQueue = x.TextQueue,
                        ProsessStatus = x.ProsessStatus,
                        BackgroundSystemStatus = x.BackgroundSystemStatus,

                        CreatedAt = x.CreatedAt,
                        CreatedBy = x.CreatedBy ?? string.Empty
                    })
                    .ToList();

                // Times the binding for diagnostics only. Debug.WriteLine calls are left out of
                // builds without the DEBUG symbol, so release builds print nothing.
                var sw = System.Diagnostics.Stopwatch.StartNew();
                dgvDetail.BindData(detailViewModels);
                System.Diagnostics.Debug.WriteLine("BindData = " + sw.ElapsedMilliseconds + " ms");
            }
            catch (OperationCanceledException)
            {
                // A cancelled load leaves no partial list: the detail rows are cleared and no
                // message is shown.
                dgvDetail.Rows.Clear();
            }
            catch (Exception ex)
            {
                // Any other failure is logged, and the exception text is appended to a fixed
                // message in an error box; the detail grid keeps whatever it showed before.
                Belvivex.App.Utilities.Logger.AppLogger.LogError(ex);
                CustomMessageBox.Show(
                    "خطا در دریافت جزئیات فاکتور:\r\n" + ex.Message,
                    "خطا",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            finally
            {
                // Runs on success, cancellation and error alike. The early returns above never
                // called BeginBusy, so they skip this.
                EndBusy();
            }
        }

        /// <summary>
        /// Returns the bound view models of dgvMain.SelectedRows, in the order that collection
        /// yields them. Rows bound to other types are skipped, so the list can be shorter than the
        /// selection, and it is empty when nothing is selected.
        /// </summary>
        private List<TaxInvoiceListViewModel> GetSelectedTaxInvoices()
        {
            var result = new List<TaxInvoiceListViewModel>();

            foreach (DataGridViewRow row in dgvMain.SelectedRows)
            {
                if (row.DataBoundItem is TaxInvoiceListViewModel item)
                    result.Add(item);
            }

            return result;
        }

        /// <summary>
        /// The worker is wrapped in a lambda, so it starts inside RunSafe; the second argument is
        /// the Persian operation title handed to RunSafe. The other menu handlers in this file
        /// follow the same shape.
        /// </summary>
        private void mnuGetPacket_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(() => GetPacketsAsync(), "دریافت Packet فاکتور");
        /// <summary>
        /// Fetches the tax packet of each selected invoice and records the outcome on the stored
        /// invoice. The company is taken from the first selected invoice only, and it is the one
        /// used afterwards to restart background jobs.
        /// </summary>
        private async Task GetPacketsAsync()
        {
            var items = GetSelectedTaxInvoices();

            if (items.Count == 0)
            {
                this.ShowAppWarning(AppStrings.SelectInvoice);
                return;
            }

            // GetAll is searched in memory for the first item's CompanyId; a missing company stops
            // the action before anything is marked busy.
            var company = CompanyModuleService.GetAll().FirstOrDefault(x => x.Id == items[0].CompanyId);
            if (company == null)
            {
                this.ShowAppWarning("شرکت مرتبط با فاکتور یافت نشد.");
                return;
            }

            // Users with the ResetSendProcessStatus permission skip this guard. For others, the
            // whole batch is blocked when any selected invoice is locked in
            // TaxBackgroundRunLockManager, or has a non-blank BackgroundWorker together with
            // status InProgress. Example: a worker name with status Waiting passes, while the same
            // name with InProgress blocks every selected invoice.
            if (!UserSession.HasPermission(FormPermissionCatalog.ResetSendProcessStatus))
            {
                var hasRunningBackgroundJob = items.Any(x =>
                    TaxBackgroundRunLockManager.IsRunning(x.Id)
                    || (!string.IsNullOrWhiteSpace(x.BackgroundWorker)
                        && x.BackgroundSystemStatus == (int)TaxInvoiceBackgroundSystemStatus.InProgress));

                if (hasRunningBackgroundJob)
                {
                    this.ShowAppWarning("عملیات پس‌زمینه برای فاکتورهای انتخابی در حال اجراست.");
                    return;
                }
            }

            var token = BeginBusy("در حال دریافت Packet فاکتور...");
            // anySuccess decides two things: whether the completion message appears, and whether a
            // cancelled run still refreshes the indicator and restarts jobs.
            var anySuccess = false;

            try
            {
                foreach (var invoice in items)
                {
                    // Checked before each invoice, so cancelling stops between invoices. Invoices
                    // already saved keep their new status.
                    token.ThrowIfCancellationRequested();

                    // The invoice is reloaded from the service by Id, and both the packet request
                    // and the save work on that fresh object, not on the grid row.
                    var item = await TaxInvoiceModuleService.GetByIdAsync(invoice.Id, token);

                    var result = await TaxApiService.GetTaxPacketById(item!, token);

                    // On success the response fields are cleared and the background status goes
                    // back to Waiting.
                    if (result.IsSuccess)
                    {
                        item!.ResponseStatus = (int)TaxInvoiceResponseStatus.Success;
                        item.ResponseError = null;
                        item.ResponseErrorDetail = null;
                        item.BackgroundSystemStatus = (int)TaxInvoiceBackgroundSystemStatus.Waiting;

                        await TaxInvoiceModuleService.SaveChangesAsync(item, token);
                        anySuccess = true;
                        continue;
                    }

                    // Error code 6350 is handled like success, except that the background status
                    // becomes Success instead of Waiting.
                    if (result.ErrorCode == 6350)
                    {
                        item!.ResponseStatus = (int)TaxInvoiceResponseStatus.Success;
                        item.ResponseError = null;
                        item.ResponseErrorDetail = null;
                        item.BackgroundSystemStatus = (int)TaxInvoiceBackgroundSystemStatus.Success;

                        await TaxInvoiceModuleService.SaveChangesAsync(item, token);
                        anySuccess = true;
                        continue;
                    }

                    // Any other result is stored as an error, with the API's error text and detail
                    // and background status Failed. This branch also sets anySuccess, so the flag
                    // becomes true as soon as any invoice has been saved, whatever the outcome.
                    item!.ResponseStatus = (int)TaxInvoiceResponseStatus.Error;
                    item.ResponseError = result.Error;
                    item.ResponseErrorDetail = result.ErrorDetail;
                    item.BackgroundSystemStatus = (int)TaxInvoiceBackgroundSystemStatus.Failed;

                    await TaxInvoiceModuleService.SaveChangesAsync(item, token);
                    anySuccess = true;
                }

                // Runs once after the loop. StartTaxBackgroundJobs receives the company and a
                // filter that accepts only invoices whose Id is in the selection. The ?. operator
                // skips the restart when FrmMain.Current is null.
                FrmMain.RefreshTaxRetryIndicator();

                FrmMain.Current?.StartTaxBackgroundJobs(
                    company,
                    invoice => items.Any(x => x.Id == invoice.Id));

                if (anySuccess)
                    this.ShowAppInformation("دریافت Packet انجام شد.");
            }
            catch (OperationCanceledException)
            {
                // After a cancel, the indicator and jobs are refreshed only if at least one
                // invoice was saved first. The general Exception handler below only logs and shows
                // the error.
                if (anySuccess)
                {
                    FrmMain.RefreshTaxRetryIndicator();

                    FrmMain.Current?.StartTaxBackgroundJobs(
                        company,
                        invoice => items.Any(x => x.Id == invoice.Id));
                }
            }
            catch (Exception ex)
            {
                Belvivex.App.Utilities.Logger.AppLogger.LogError(ex);
                this.ShowAppError(ex);
            }
            finally
            {
                EndBusy();
            }
        }

        /// <summary>
        /// Starts sending the selected invoices' data through RunSafe.
        /// </summary>
        private void mnuSendInvoiceData_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(() => SendInvoiceDataAsync(), "ارسال اطلاعات فاکتور");

        /// <summary>
        /// Sends each selected invoice's data to the tax API. Unlike packet retrieval, it needs the
        /// SendTaxInvoice permission and rejects a selection that spans more than one company. As a
        /// result, the company found below matches every invoice sent.
        /// </summary>
        private async Task SendInvoiceDataAsync()
        {
            if (dgvMain == null || dgvDetail == null)
                return;

            var items = GetSelectedTaxInvoices();

            if (items.Count == 0)
            {
                this.ShowAppWarning(AppStrings.SelectInvoice);
                return;
            }

            if (!UserSession.HasPermission(FormPermissionCatalog.SendTaxInvoice))
            {
                this.ShowAppWarning(AppStrings.NoPermission);
                return;
            }

            // Every item is compared with the first. Example: CompanyIds 4, 4, 6 fail because the
            // third differs from items[0].
            if (items.Any(x => x.CompanyId != items[0].CompanyId))
            {
                this.ShowAppWarning("فاکتورهای انتخاب‌شده متعلق به شرکت‌های مختلف هستند.");
                return;
            }

            var company = CompanyModuleService.GetAll().FirstOrDefault(x => x.Id == items[0].CompanyId);
            if (company == null)
            {
                this.ShowAppWarning(AppStrings.CompanyNotFound);
                return;
            }

            var token = BeginBusy("در حال ارسال اطلاعات فاکتورهای انتخاب‌شده...");
            var anySuccess = false;

            try
            {
                foreach (var invoice in items)
                {
                    token.ThrowIfCancellationRequested();

                    var dbInvoice = await TaxInvoiceModuleService.GetByIdAsync(invoice.Id, token);
                    // Invoices deleted since the grid was loaded are skipped silently and do not
                    // affect anySuccess.
                    if (dbInvoice == null)
                        continue;

                    var result = await TaxApiService.SendInvoiceAsync(company, dbInvoice, token);

                    // A result counts as success when it carries a code, and that code modulo the
                    // integer parsed from AppStrings.ErrorCodeDenominator differs from
                    // InvalidTokenOrIP. A result with no code never counts. int.Parse runs only
                    // when a code exists; if the string is not an integer it throws into the
                    // general catch, after earlier invoices were already sent.
                    if (result.Code.HasValue
                        && (int)result.Code.Value % int.Parse(AppStrings.ErrorCodeDenominator) != (int)TaxApiErrorCode.InvalidTokenOrIP)
                    {
                        anySuccess = true;
                        // Each accepted send also refreshes the user session's activity.
                        UserSession.UpdateActivity();
                    }
                }

                // The same follow-up as packet retrieval: refresh the retry indicator, then
                // restart background jobs limited to the selected Ids.
                FrmMain.RefreshTaxRetryIndicator();

                FrmMain.Current?.StartTaxBackgroundJobs(
                    company,
                    invoice => items.Any(x => x.Id == invoice.Id));

                if (anySuccess)
                    this.ShowAppInformation(AppStrings.InvoiceDataSentSuccessfully);
            }
            catch (OperationCanceledException)
            {
                if (anySuccess)
                {
                    FrmMain.RefreshTaxRetryIndicator();

                    FrmMain.Current?.StartTaxBackgroundJobs(
                        company,
                        invoice => items.Any(x => x.Id == invoice.Id));
                }
            }
            catch (Exception ex)
            {
                Belvivex.App.Utilities.Logger.AppLogger.LogError(ex);
                this.ShowAppError(ex);
            }
            finally
            {
                EndBusy();
            }
        }

        /// <summary>
        /// Builds a multi-line summary from counters. statusCounts maps a status key to the number
        /// of invoices that had it, and the sum of its values is printed as the number of
        /// responses. Example: total 10, statuses Verified 6 and Rejected 2, failed 2 prints total
        /// 10, responses 8, failed 2, then Verified before Rejected.
        /// </summary>
        private static string BuildOperationSummary(int totalCount, Dictionary<string, int> statusCounts, int failedCount, int skippedCount)
        {
            var sb = new StringBuilder();
            sb.AppendLine($"تعداد کل فاکتورهای بررسی‌شده: {totalCount} فاکتور");
            sb.AppendLine();

            // Lines whose count is zero are left out, so an all-zero call prints only the total
            // and the closing line.
            var statusTotal = statusCounts.Values.Sum();
            if (statusTotal > 0)
                sb.AppendLine($"تعداد پاسخ‌های دریافتی: {statusTotal}");

            if (failedCount > 0)
                sb.AppendLine($"تعداد فاکتورهای ناموفق در دریافت پاسخ: {failedCount}");

            if (skippedCount > 0)
                sb.AppendLine($"تعداد فاکتورهای بدون شماره مالیاتی: {skippedCount}");

            // The troubleshooting lines appear only when no response arrived and at least one
            // invoice failed. Skipped invoices alone do not trigger them.
            if (statusTotal == 0 && failedCount > 0)
            {
                sb.AppendLine();
                sb.AppendLine("هیچ پاسخی از سامانه دریافت نشد.");
                sb.AppendLine("اتصال به سامانه و اطلاعات شرکت را بررسی کنید.");
                sb.AppendLine("سپس عملیات را دوباره اجرا کنید.");
            }

            if (statusCounts.Count > 0)
            {
                sb.AppendLine();
                sb.AppendLine("وضعیت فاکتورها:");
                // Statuses are listed from most to least frequent. A key that parses as
                // ApprovalStatus is shown by its AppEnumHelper name, and any other key is printed
                // as is. Enum.TryParse also accepts numeric strings, so a key such as "3" parses
                // even when no member has that value.
                foreach (var pair in statusCounts.OrderByDescending(x => x.Value))
                {
                    var title = Enum.TryParse(pair.Key, out TaxEnums.ApprovalStatus status)
                        ? AppEnumHelper.GetName(status)
                        : pair.Key;
                    sb.AppendLine($"  •  {title}: {pair.Value}");
                }
            }

            sb.AppendLine();
            sb.AppendLine("عملیات به پایان رسید.");
            // TrimEnd removes the line break left by the final AppendLine.
            return sb.ToString().TrimEnd();
        }

        /// <summary>
        /// Same counting as BuildOperationSummary, but with a heading stamped with the local time,
        /// shorter labels, no troubleshooting block, and a numbered list of invoices that were not
        /// found.
        /// </summary>
        private static string BuildInquirySummary(
            int totalCount,
            Dictionary<string, int> statusCounts,
            int failedCount,
            int skippedCount,
            List<TaxCollectData.Library.Dto.InvoiceStatusInquiryResponseDto> notFoundItems)
        {
            var sb = new StringBuilder();
            sb.AppendLine("گزارش استعلام وضعیت فاکتورها");
            // Uses DateTime.Now, so the stamp is local machine time in the current culture's
            // calendar.
            sb.AppendLine($"زمان: {DateTime.Now:yyyy/MM/dd HH:mm}");
            sb.AppendLine();
            sb.AppendLine("خلاصه:");
            sb.AppendLine($"تعداد کل فاکتورها: {totalCount}");

            var statusTotal = statusCounts.Values.Sum();
            if (statusTotal > 0)
                sb.AppendLine($"تعداد پاسخ‌ها: {statusTotal}");

            if (failedCount > 0)
                sb.AppendLine($"ناموفق: {failedCount}");

            if (skippedCount > 0)
                sb.AppendLine($"نادیده: {skippedCount}");

            if (statusCounts.Count > 0)
            {
                sb.AppendLine();
                sb.AppendLine("وضعیت فاکتورها:");
                foreach (var pair in statusCounts.OrderByDescending(x => x.Value))
                {
                    var title = Enum.TryParse(pair.Key, out TaxEnums.ApprovalStatus status)
                        ? AppEnumHelper.GetName(status)
                        : pair.Key;
                    sb.AppendLine($"{title}: {pair.Value}");
                }
            }

            if (notFoundItems.Count > 0)
            {
                sb.AppendLine();
                sb.AppendLine($"فاکتورهای یافت‌نشده ({notFoundItems.Count} مورد):");
                sb.AppendLine();

                var index = 1;
                foreach (var notFound in notFoundItems)
                {
                    // A blank InvoiceStatus is shown as a fixed placeholder and a null TaxId as a
                    // dash. {index,3} right-aligns the number in three characters, so entry 7
                    // prints as two spaces, then 7 and a dot.
                    var statusText = string.IsNullOrWhiteSpace(notFound.InvoiceStatus) ? "نامشخص" : notFound.InvoiceStatus;
                    var taxId = notFound.TaxId ?? "-";
                    sb.AppendLine($"{index,3}. {taxId}");
                    sb.AppendLine($"     وضعیت: {statusText}");
                    index++;
                }
            }
            else
            {
                // When notFoundItems is empty, a single all-found line replaces the list.
                sb.AppendLine();
                sb.AppendLine("همه فاکتورها در سامانه یافت شدند.");
            }

            return sb.ToString().TrimEnd();
        }

        /// <summary>
        /// Starts the status inquiry through RunSafe.
        /// </summary>
        private void MnuInquiry(object? sender, EventArgs e)
    => EventHandlerExtensions.RunSafe(() => InquiryAsync(), "استعلام وضعیت فاکتور");

        /// <summary>
        /// Asks the tax API for the approval status of the selected invoices and writes the answers
        /// back to the stored invoices. The selection must be non-empty and belong to one company,
        /// and that company must have a non-empty PrivateKey before anything is marked busy.
        /// </summary>
        private async Task InquiryAsync()
        {
            if (dgvMain == null || dgvDetail == null)
                return;

            var selectedRows = GetSelectedTaxInvoices();

            if (selectedRows.Count == 0)
            {
                this.ShowAppWarning(AppStrings.SelectInvoice);
                return;
            }

            var companyId = selectedRows[0].CompanyId;

            if (selectedRows.Any(x => x.CompanyId != companyId))
            {
                this.ShowAppWarning("فاکتورهای انتخاب‌شده متعلق به شرکت‌های مختلف هستند.");
                return;
            }

            var company = CompanyModuleService.GetAll().FirstOrDefault(x => x.Id == companyId);

            if (company == null)
            {
                this.ShowAppWarning(AppStrings.CompanyNotFound);
                return;
            }

            if (company.PrivateKey == null || company.PrivateKey.Length == 0)
            {
                this.ShowAppWarning(AppStrings.CompanyPrivateKeyNotFound);
                return;
            }

            var token = BeginBusy("در حال ارسال استعلام...");

            try
            {
                // Ids of zero or less are dropped and duplicates removed. Example: 5, 7, 7, 0
                // becomes 5, 7.
                var selectedIds = selectedRows
                    .Select(x => x.Id)
                    .Where(x => x > 0)
                    .Distinct()
                    .ToList();

                // Asks which of these Ids still exist in storage, since rows may have been deleted
                // after the grid loaded.
                var existingSelectedIds = await TaxInvoiceModuleService.GetExistingIdsAsync(
                    selectedIds,
                    token);

                // Ids that were selected but no longer exist. Example: selected 5, 7, 9 with
                // existing 5, 9 gives 7.
                var deletedSelectedIds = selectedIds
                    .Except(existingSelectedIds)
                    .ToList();

                // Reads the company's invoices with every other filter null, then keeps only the
                // existing selected ones. When nothing exists the query is skipped and the list is
                // empty.
                var refreshedRows = existingSelectedIds.Count == 0
                    ? new List<Belvivex.App.Modules.TaxModule.ViewModels.TaxInvoiceListViewModel>()
                    : await TaxInvoiceModuleService.GetPagedAsync(
                        companyId,
                        null, null, null, null, null, null, null, null,
                        token);

                var refreshedSelectedRows = refreshedRows
                    .Where(x => existingSelectedIds.Contains(x.Id))
                    .ToList();

                // Collects three kinds of entries: invoices deleted locally, invoices already
                // marked NotFound, and API answers without a TaxId.
                var notFoundItems = new List<TaxCollectData.Library.Dto.InvoiceStatusInquiryResponseDto>();

                // Each deleted Id becomes an entry with null identifiers, zero numeric fields and
                // the LocalTaxInvoiceNotFound text as its status.
                notFoundItems.AddRange(
                    deletedSelectedIds.Select(id => new TaxCollectData.Library.Dto.InvoiceStatusInquiryResponseDto
                    {
                        TaxId = null,
                        InvoiceNumber = null,
                        InvoiceDate = null,
                        InvoiceTime = null,
                        NationalId = null,
                        InvoiceType = 0,
                        InvoicePattern = 0,
                        InvoiceStatus = AppStrings.LocalTaxInvoiceNotFound,
                        TaxPayerType = 0,
                        TaxPayerTypeStatus = null
                    }));

                // Rows whose ApprovalStatus equals TaxInvoiceApprovalStatus.NotFound, ignoring
                // case, are recorded from local data and are not sent to the API again.
                notFoundItems.AddRange(
                    refreshedSelectedRows
                        .Where(x => string.Equals(x.ApprovalStatus, TaxInvoiceApprovalStatus.NotFound, StringComparison.OrdinalIgnoreCase))
                        .Select(x => new TaxCollectData.Library.Dto.InvoiceStatusInquiryResponseDto
                        {
                            TaxId = x.TaxId,
                            InvoiceNumber = x.InvoiceNo.ToString(),
                            InvoiceDate = x.InDate.ToString(),
                            InvoiceTime = x.InTime.ToString(),
                            NationalId = x.Tin,
                            InvoiceType = (int)x.TaxInvoiceType,
                            InvoicePattern = (int)x.InvoicePattern,
                            InvoiceStatus = x.InvoiceStatus.ToString(),
                            TaxPayerType = 0,
                            TaxPayerTypeStatus = null
                        }));

                // The remaining rows supply their TaxId. Blank ids are dropped and duplicates
                // removed, so two rows sharing a TaxId produce one request entry.
                var checkedTaxIds = refreshedSelectedRows
                    .Where(x => !string.Equals(x.ApprovalStatus, TaxInvoiceApprovalStatus.NotFound, StringComparison.OrdinalIgnoreCase))
                    .Select(x => x.TaxId)
                    .Where(x => !string.IsNullOrWhiteSpace(x))
                    .Distinct()
                    .ToList();

                // With no TaxId left, the API call is skipped and apiItems is empty.
                var apiItems = checkedTaxIds.Count == 0
                    ? new List<TaxCollectData.Library.Dto.InvoiceStatusInquiryResponseDto>()
                    : await TaxApiService.GetStatusByTaxIdAsync(company, checkedTaxIds);

                // Answers are split by whether TaxId is present. Those without one are added to
                // notFoundItems, and only those with one are applied below.
                var successItems = apiItems
                    .Where(x => !string.IsNullOrWhiteSpace(x.TaxId))
                    .ToList();

                var apiFailedItems = apiItems
                    .Where(x => string.IsNullOrWhiteSpace(x.TaxId))
                    .Cast<TaxCollectData.Library.Dto.InvoiceStatusInquiryResponseDto>()
                    .ToList();

                foreach (var failedItem in apiFailedItems)
                    notFoundItems.Add(failedItem);

                foreach (var inquiryResult in successItems)
                {
                    // The date and time fields of each answer go through FormatDigits before
                    // RegisterDate and RegisterTime are copied to the invoice.
                    inquiryResult.RegisterDate = FormatDigits(inquiryResult.RegisterDate);
                    inquiryResult.RegisterTime = FormatDigits(inquiryResult.RegisterTime);
                    inquiryResult.InvoiceDate = FormatDigits(inquiryResult.InvoiceDate);
                    inquiryResult.InvoiceTime = FormatDigits(inquiryResult.InvoiceTime);

                    // The answer is matched to a row by TaxId, ignoring case. If rows share a
                    // TaxId only the first is updated, and an answer that matches no row is
                    // skipped.
                    var item = refreshedSelectedRows.FirstOrDefault(x =>
                        string.Equals(x.TaxId, inquiryResult.TaxId, StringComparison.OrdinalIgnoreCase));

                    if (item == null)
                        continue;

                    item.ApprovalStatus = inquiryResult.InvoiceStatus;
                    item.ApprovalDate = inquiryResult.RegisterDate;
                    item.ApprovalTime = inquiryResult.RegisterTime;

                    // The status is compared case-sensitively. Verified and Rejected both end
                    // background processing: BackgroundSystemStatus becomes Success and
                    // BackgroundWorker is cleared. Rejected is stored as an error with
                    // ResponseError REJECTED. Any other status only sets ResponseStatus to Success
                    // and clears the errors, leaving the background fields as they were.
                    if (inquiryResult.InvoiceStatus == "Verified")
                    {
                        item.ResponseStatus = (int)TaxInvoiceResponseStatus.Success;
                        item.ResponseError = null;
                        item.ResponseErrorDetail = null;
                        item.BackgroundSystemStatus = (int)TaxInvoiceBackgroundSystemStatus.Success;
                        item.BackgroundWorker = null;
                    }
                    else if (inquiryResult.InvoiceStatus == "Rejected")
                    {
                        item.ResponseStatus = (int)TaxInvoiceResponseStatus.Error;
                        item.ResponseError = "REJECTED";
                        item.ResponseErrorDetail = null;
                        item.BackgroundSystemStatus = (int)TaxInvoiceBackgroundSystemStatus.Success;
                        item.BackgroundWorker = null;
                    }
                    else
                    {
                        item.ResponseStatus = (int)TaxInvoiceResponseStatus.Success;
                        item.ResponseError = null;
                        item.ResponseErrorDetail = null;
                    }

                    // Each invoice is saved on its own. This method has no
                    // OperationCanceledException catch, so a cancelled inquiry reaches the general
                    // handler and is logged and shown as an error.
                    await TaxInvoiceModuleService.SaveChangesAsync(item, token);
                }

                FrmMain.RefreshTaxRetryIndicator();

                // The page number is read before reloading so the main grid stays on the same
                // page.
                var page = dgvMain.CurrentPageNumber;

                await LoadMainGridPageAsync(page, token);

                // A second full read of the company's invoices feeds the totals: the overall
                // count, and the counts with InvoiceStatus equal to CheckedWaiting, Verified,
                // Rejected and Finished. These cover every invoice of the company, not only the
                // selection.
                var refreshedInvoices = await TaxInvoiceModuleService.GetPagedAsync(
                    companyId,
                    null, null, null, null, null, null, null, null,
                    token);

                this.ShowAppInformation(
                    AppStrings.InquiryDetails(
                        GetFormTitle(),
                        refreshedInvoices.Count,
                        refreshedInvoices.Count(x => x.InvoiceStatus == Enums.TaxEnums.ApprovalStatus.CheckedWaiting),
                        refreshedInvoices.Count(x => x.InvoiceStatus == Enums.TaxEnums.ApprovalStatus.Verified),
                        refreshedInvoices.Count(x => x.InvoiceStatus == Enums.TaxEnums.ApprovalStatus.Rejected),
                        refreshedInvoices.Count(x => x.InvoiceStatus == Enums.TaxEnums.ApprovalStatus.Finished)
                ));
            }
            catch (Exception ex)
            {
                Belvivex.App.Utilities.Logger.AppLogger.LogError(ex);
                this.ShowAppError(ex);
            }
            finally
            {
                EndBusy();
            }
        }

        /// <summary>
        /// Turns a stored approval status into a display title. Null or blank gives
        /// AppStrings.NotDetermined, a value that parses as ApprovalStatus gives its AppEnumHelper
        /// name, and anything else is returned unchanged.
        /// </summary>
        private static string GetApprovalStatusTitle(string? approvalStatus)
        {
            if (string.IsNullOrWhiteSpace(approvalStatus))
                return AppStrings.NotDetermined;

            var typed = Enum.TryParse(approvalStatus, out TaxEnums.ApprovalStatus result);
            if (typed)
                return AppEnumHelper.GetName(result);

            return approvalStatus;
        }

        private void mnuShowInNativeViewer_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(() => ShowInNativeViewerAsync(), "نمایش فاکتور");

        /// <summary>
        /// Builds the printable invoice from the stored PlainJson and shows it modally in
        /// NativeReportViewerForm. It does not call BeginBusy, so the controls stay enabled and no
        /// token is used.
        /// </summary>
        private async Task ShowInNativeViewerAsync()
        {
            // Uses the current row, not the whole selection.
            var item = GetCurrentSelectedInvoice();
            if (item == null)
            {
                CustomMessageBox.ShowWarning("فاکتوری انتخاب نشده است.", AppStrings.TaxGeneratedInvoice);
                return;
            }

            var db = await TaxInvoiceModuleService.GetByIdAsync(item.Id);
            if (db == null || string.IsNullOrWhiteSpace(db.PlainJson))
            {
                CustomMessageBox.ShowWarning("PlainJson فاکتور در دسترس نیست.", AppStrings.TaxGeneratedInvoice);
                return;
            }

            // FromPlainJson returns a result object. On failure its ErrorMessage is shown, or a
            // fixed text when that is null.
            var reqOpt = TaxInvoiceReportBuilder.FromPlainJson(db.PlainJson);
            if (!reqOpt.IsSuccess)
            {
                CustomMessageBox.ShowError(reqOpt.ErrorMessage ?? "خطا در خواندن PlainJson", AppStrings.TaxGeneratedInvoice);
                return;
            }

            var req = reqOpt.Data!;

            var ds = TaxInvoiceReportBuilder.ToDataSet(req);
            var report = new Report();

            // The template is the first embedded resource whose name ends with
            // AppStrings.ReportResourceName, ignoring case. First throws InvalidOperationException
            // when nothing matches, and that exception leaves this method, since it has no try
            // block.
            var resourceName = typeof(FrmTaxInvoiceList).Assembly
                .GetManifestResourceNames()
                .First(x => x.EndsWith(AppStrings.ReportResourceName, StringComparison.OrdinalIgnoreCase));

            // The resource stream is disposed as soon as Load returns.
            using (var stream = typeof(FrmTaxInvoiceList).Assembly.GetManifestResourceStream(resourceName)!)
                report.Load(stream);

            // The summary parameters are read from the first row of the subject table, so
            // ToDataSet must produce at least one row there; an empty table makes Rows[0] throw
            // IndexOutOfRangeException.
            var subjectMaster = (DataTable)ds.Tables[SubjectTable.TableName];
            var subjectItems = req.Subject.Items ?? new List<Models.TaxSubjectItem>();
            var subjectSum = req.Subject.Sums ?? new List<Models.TaxSubjectSum>();

            report.SetParameterValue(AppStrings.BarcodeData, req.Barcode);
            report.SetParameterValue(AppStrings.SubjectServiceQty, subjectMaster.Rows[0]["TotalCalculationQty"]);
            report.SetParameterValue(AppStrings.SubjectServiceUtmd, subjectMaster.Rows[0]["TotalUtmd"]);
            report.SetParameterValue(AppStrings.SubjectServiceFee, subjectMaster.Rows[0]["TotalCalculationFee"]);
            report.SetParameterValue(AppStrings.SubjectServiceItmd, subjectMaster.Rows[0]["TotalItmd"]);
            report.SetParameterValue(AppStrings.SubjectServicePrice, subjectMaster.Rows[0]["TotalPrice"]);
            report.SetParameterValue(AppStrings.SubjectServiceDiscount, subjectMaster.Rows[0]["TotalDiscount"]);
            report.SetParameterValue(AppStrings.SubjectServiceAdd, subjectMaster.Rows[0]["TotalAdditions"]);
            report.SetParameterValue(AppStrings.SubjectServiceTax, subjectMaster.Rows[0]["TotalTaxBeforeOffset"]);
            report.SetParameterValue(AppStrings.SubjectServicePayable, subjectMaster.Rows[0]["TotalPayable"]);
            report.SetParameterValue(AppStrings.SubjectServiceAmount, subjectMaster.Rows[0]["TotalInvoice"]);
            report.SetParameterValue(AppStrings.SubjectPortionApplicabilityCount, subjectMaster.Rows[0]["PortionApplicabilityCount"]);

            // Every subject row receives the word forms from the first Sums entry. With no Sums,
            // the amount in words is empty and the other two word fields fall back to a fixed
            // literal.
            foreach (System.Data.DataRowView rowView in subjectMaster.DefaultView)
            {
                System.Data.DataRow row = rowView.Row;
                row[AppStrings.AmountInWord] = subjectSum.FirstOrDefault()?.AmountInWord ?? string.Empty;
                row[AppStrings.TaxAmountInWords] = string.IsNullOrWhiteSpace(subjectSum.FirstOrDefault()?.TaxAmountInWord) ? "ریال" : subjectSum.FirstOrDefault()?.TaxAmountInWord;
                row[AppStrings.PaySubjectAmountInWords] = string.IsNullOrWhiteSpace(subjectSum.FirstOrDefault()?.PaySubjectAmountInWord) ? "ریال" : subjectSum.FirstOrDefault()?.PaySubjectAmountInWord;
            }

            // Two extra columns are added and filled with empty strings. DataTable.Columns.Add
            // throws DuplicateNameException if ToDataSet already created a column with either
            // name.
            var buyerTable = (DataTable)ds.Tables[BuyerTable.TableName];
            buyerTable.Columns.Add(AppStrings.NoTag, typeof(string));
            buyerTable.Columns.Add(AppStrings.SellerBranchTag, typeof(string));
            foreach (System.Data.DataRowView rowView in buyerTable.DefaultView)
            {
                System.Data.DataRow row = rowView.Row;
                row[AppStrings.NoTag] = string.Empty;
                row[AppStrings.SellerBranchTag] = string.Empty;
            }

            // All table edits are done before the DataSet is registered with the report.
            report.RegisterData(ds);

            var reportPages = report.Pages.Count;
            // A template without pages produces an information message instead of an empty viewer.
            if (reportPages == 0)
            {
                CustomMessageBox.ShowInformation("گزارش ساخته نشد. صفحه‌ای برای نمایش وجود ندارد.", AppStrings.TaxGeneratedInvoice);
                return;
            }

            // The viewer is disposed after its dialog closes.
            using var viewer = new Belvivex.App.Forms.Common.NativeReportViewerForm(report);
            viewer.ShowDialog(this);
        }
        /// <summary>
        /// Starts printing of the current invoice through RunSafe.
        /// </summary>
        private void mnuPrintInvoice_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(() => PrintInvoiceAsync(), "چاپ فاکتور");

        /// <summary>
        /// Repeats the build steps of ShowInNativeViewerAsync, then sends the report to the printer
        /// with report.Print instead of opening a viewer. Changes to report building must be made
        /// in both methods to keep them alike.
        /// </summary>
        private async Task PrintInvoiceAsync()
        {
            var item = GetCurrentSelectedInvoice();
            if (item == null)
            {
                CustomMessageBox.ShowWarning("فاکتوری انتخاب نشده است.", AppStrings.TaxGeneratedInvoice);
                return;
            }

            var db = await TaxInvoiceModuleService.GetByIdAsync(item.Id);
            if (db == null || string.IsNullOrWhiteSpace(db.PlainJson))
            {
                CustomMessageBox.ShowWarning("PlainJson فاکتور در دسترس نیست.", AppStrings.TaxGeneratedInvoice);
                return;
            }

            var reqOpt = TaxInvoiceReportBuilder.FromPlainJson(db.PlainJson);
            if (!reqOpt.IsSuccess)
            {
                CustomMessageBox.ShowError(reqOpt.ErrorMessage ?? "خطا در خواندن PlainJson", AppStrings.TaxGeneratedInvoice);
                return;
            }

            var req = reqOpt.Data!;

            var ds = TaxInvoiceReportBuilder.ToDataSet(req);
            var report = new Report();

            var resourceName = typeof(FrmTaxInvoiceList).Assembly
                .GetManifestResourceNames()
                .First(x => x.EndsWith(AppStrings.ReportResourceName, StringComparison.OrdinalIgnoreCase));

            using (var stream = typeof(FrmTaxInvoiceList).Assembly.GetManifestResourceStream(resourceName)!)
                report.Load(stream);

            var subjectMaster = (DataTable)ds.Tables[SubjectTable.TableName];
            var subjectItems = req.Subject.Items ?? new List<Models.TaxSubjectItem>();
            var subjectSum = req.Subject.Sums ?? new List<Models.TaxSubjectSum>();

            report.SetParameterValue(AppStrings.BarcodeData, req.Barcode);
            report.SetParameterValue(AppStrings.SubjectServiceQty, subjectMaster.Rows[0]["TotalCalculationQty"]);
            report.SetParameterValue(AppStrings.SubjectServiceUtmd, subjectMaster.Rows[0]["TotalUtmd"]);
            report.SetParameterValue(AppStrings.SubjectServiceFee, subjectMaster.Rows[0]["TotalCalculationFee"]);
            report.SetParameterValue(AppStrings.SubjectServiceItmd, subjectMaster.Rows[0]["TotalItmd"]);
            report.SetParameterValue(AppStrings.SubjectServicePrice, subjectMaster.Rows[0]["TotalPrice"]);
            report.SetParameterValue(AppStrings.SubjectServiceDiscount, subjectMaster.Rows[0]["TotalDiscount"]);
            report.SetParameterValue(AppStrings.SubjectServiceAdd, subjectMaster.Rows[0]["TotalAdditions"]);
            report.SetParameterValue(AppStrings.SubjectServiceTax, subjectMaster.Rows[0]["TotalTaxBeforeOffset"]);
            report.SetParameterValue(AppStrings.SubjectServicePayable, subjectMaster.Rows[0]["TotalPayable"]);
            report.SetParameterValue(AppStrings.SubjectServiceAmount, subjectMaster.Rows[0]["TotalInvoice"]);
            report.SetParameterValue(AppStrings.SubjectPortionApplicabilityCount, subjectMaster.Rows[0]["PortionApplicabilityCount"]);

            foreach (System.Data.DataRowView rowView in subjectMaster.DefaultView)
            {
                System.Data.DataRow row = rowView.Row;
                row[AppStrings.AmountInWord] = subjectSum.FirstOrDefault()?.AmountInWord ?? string.Empty;
                row[AppStrings.TaxAmountInWords] = string.IsNullOrWhiteSpace(subjectSum.FirstOrDefault()?.TaxAmountInWord) ? "ریال" : subjectSum.FirstOrDefault()?.TaxAmountInWord;
                row[AppStrings.PaySubjectAmountInWords] = string.IsNullOrWhiteSpace(subjectSum.FirstOrDefault()?.PaySubjectAmountInWord) ? "ریال" : subjectSum.FirstOrDefault()?.PaySubjectAmountInWord;
            }

            var buyerTable = (DataTable)ds.Tables[BuyerTable.TableName];
            buyerTable.Columns.Add(AppStrings.NoTag, typeof(string));
            buyerTable.Columns.Add(AppStrings.SellerBranchTag, typeof(string));
            foreach (System.Data.DataRowView rowView in buyerTable.DefaultView)
            {
                System.Data.DataRow row = rowView.Row;
                row[AppStrings.NoTag] = string.Empty;
                row[AppStrings.SellerBranchTag] = string.Empty;
            }

            report.RegisterData(ds);

            var reportPages = report.Pages.Count;
            if (reportPages == 0)
            {
                CustomMessageBox.ShowInformation("گزارش ساخته نشد. صفحه‌ای برای نمایش وجود ندارد.", AppStrings.TaxGeneratedInvoice);
                return;
            }

            report.Print();
        }

        private void mnuFetchAndShowGeneralData_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(() => FetchAndShowGeneralDataAsync(), "دریافت اطلاعات عمومی فاکتور");

        /// <summary>
        /// Fetches the general data the tax API holds for one invoice and shows it as indented
        /// JSON. Only the first selected invoice is queried, even when several rows are selected.
        /// Its company must exist and have a non-empty PrivateKey.
        /// </summary>
        private async Task FetchAndShowGeneralDataAsync()
        {
            if (dgvMain == null || dgvDetail == null)
                return;

            var selected = GetSelectedTaxInvoices();
            if (selected.Count == 0)
            {
                this.ShowAppWarning(AppStrings.SelectInvoice);
                return;
            }

            var item = selected[0];
            var company = CompanyModuleService.GetAll().FirstOrDefault(x => x.Id == item.CompanyId);
            if (company == null)
            {
                this.ShowAppWarning(AppStrings.CompanyNotFound);
                return;
            }

            if (company.PrivateKey == null || company.PrivateKey.Length == 0)
            {
                this.ShowAppWarning(AppStrings.CompanyPrivateKeyNotFound);
                return;
            }

            var token = BeginBusy("در حال دریافت اطلاعات عمومی فاکتور...");

            try
            {
                // The invoice is reloaded by Id. If it was deleted in the meantime, a warning is
                // shown and the finally block still ends the busy state.
                var invoice = await TaxInvoiceModuleService.GetByIdAsync(item.Id, token);
                if (invoice == null)
                {
                    this.ShowAppWarning(AppStrings.InvoiceNotFound);
                    return;
                }

                var response = await TaxApiService.GetGeneralInvoiceDataAsync(company, invoice);

                // A failed call, or a successful one without data, shows the service's error
                // message or a fixed fallback.
                if (!response.IsSuccess || response.Data == null)
                {
                    CustomMessageBox.Show(
                        response.ErrorMessage ?? "خطا در دریافت اطلاعات عمومی فاکتور",
                        AppStrings.Error,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return;
                }

                // The invoice number and the indented JSON are combined by
                // AppStrings.InvoiceSummaryPrefix into one message box.
                var json = JsonUtil.SerializeIndented(response.Data);

                CustomMessageBox.Show(
                    AppStrings.InvoiceSummaryPrefix(invoice.InvoiceNo, json),
                    AppStrings.GeneralInvoiceDataTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
            catch (OperationCanceledException)
            {
                // no need to show anything since the operation was canceled by user
            }
            catch (Exception ex)
            {
                Belvivex.App.Utilities.Logger.AppLogger.LogError(ex);
                this.ShowAppError(ex);
            }
            finally
            {
                EndBusy();
            }
        }

        /// <summary>
        /// Starts the inquiry by tax id through RunSafe.
        /// </summary>
        private void mnuInquiryByTaxId_Click(object? sender, EventArgs e)
    => EventHandlerExtensions.RunSafe(() => InquiryByTaxIdAsync(), "استعلام با شماره مالیاتی");

        /// <summary>
        /// Runs the same steps as InquiryAsync. The only difference is the status text for invoices
        /// deleted locally, which here is a literal string instead of
        /// AppStrings.LocalTaxInvoiceNotFound. Changes to the inquiry flow must be made in both
        /// methods.
        /// </summary>
        private async Task InquiryByTaxIdAsync()
        {
            if (dgvMain == null || dgvDetail == null)
                return;

            var selectedRows = GetSelectedTaxInvoices();

            if (selectedRows.Count == 0)
            {
                this.ShowAppWarning(AppStrings.SelectInvoice);
                return;
            }

            var companyId = selectedRows[0].CompanyId;

            if (selectedRows.Any(x => x.CompanyId != companyId))
            {
                this.ShowAppWarning("فاکتورهای انتخاب‌شده متعلق به شرکت‌های مختلف هستند.");
                return;
            }

            var company = CompanyModuleService.GetAll().FirstOrDefault(x => x.Id == companyId);

            if (company == null)
            {
                this.ShowAppWarning(AppStrings.CompanyNotFound);
                return;
            }

            if (company.PrivateKey == null || company.PrivateKey.Length == 0)
            {
                this.ShowAppWarning(AppStrings.CompanyPrivateKeyNotFound);
                return;
            }

            var token = BeginBusy("در حال ارسال استعلام...");

            try
            {
                var selectedIds = selectedRows
                    .Select(x => x.Id)
                    .Where(x => x > 0)
                    .Distinct()
                    .ToList();

                var existingSelectedIds = await TaxInvoiceModuleService.GetExistingIdsAsync(
                    selectedIds,
                    token);

                var deletedSelectedIds = selectedIds
                    .Except(existingSelectedIds)
                    .ToList();

                var refreshedRows = existingSelectedIds.Count == 0
                    ? new List<Belvivex.App.Modules.TaxModule.ViewModels.TaxInvoiceListViewModel>()
                    : await TaxInvoiceModuleService.GetPagedAsync(
                        companyId,
                        null, null, null, null, null, null, null, null,
                        token);

                var refreshedSelectedRows = refreshedRows
                    .Where(x => existingSelectedIds.Contains(x.Id))
                    .ToList();

                var notFoundItems = new List<TaxCollectData.Library.Dto.InvoiceStatusInquiryResponseDto>();

                // Deleted Ids become entries with null identifiers and the literal status text.
                notFoundItems.AddRange(
                    deletedSelectedIds.Select(id => new TaxCollectData.Library.Dto.InvoiceStatusInquiryResponseDto
                    {
                        TaxId = null,
                        InvoiceNumber = null,
                        InvoiceDate = null,
                        InvoiceTime = null,
                        NationalId = null,
                        InvoiceType = 0,
                        InvoicePattern = 0,
                        InvoiceStatus = "فاکتور در سیستم تدبیر یافت نشد",
                        TaxPayerType = 0,
                        TaxPayerTypeStatus = null
                    }));

                notFoundItems.AddRange(
                    refreshedSelectedRows
                        .Where(x => string.Equals(x.ApprovalStatus, TaxInvoiceApprovalStatus.NotFound, StringComparison.OrdinalIgnoreCase))
                        .Select(x => new TaxCollectData.Library.Dto.InvoiceStatusInquiryResponseDto
                        {
                            TaxId = x.TaxId,
                            InvoiceNumber = x.InvoiceNo.ToString(),
                            InvoiceDate = x.InDate.ToString(),
                            InvoiceTime = x.InTime.ToString(),
                            NationalId = x.Tin,
                            InvoiceType = (int)x.TaxInvoiceType,
                            InvoicePattern = (int)x.InvoicePattern,
                            InvoiceStatus = x.InvoiceStatus.ToString(),
                            TaxPayerType = 0,
                            TaxPayerTypeStatus = null
                        }));

                var checkedTaxIds = refreshedSelectedRows
                    .Where(x => !string.Equals(x.ApprovalStatus, TaxInvoiceApprovalStatus.NotFound, StringComparison.OrdinalIgnoreCase))
                    .Select(x => x.TaxId)
                    .Where(x => !string.IsNullOrWhiteSpace(x))
                    .Distinct()
                    .ToList();

                var apiItems = checkedTaxIds.Count == 0
                    ? new List<TaxCollectData.Library.Dto.InvoiceStatusInquiryResponseDto>()
                    : await TaxApiService.GetStatusByTaxIdAsync(company, checkedTaxIds);

                var successItems = apiItems
                    .Where(x => !string.IsNullOrWhiteSpace(x.TaxId))
                    .ToList();

                var apiFailedItems = apiItems
                    .Where(x => string.IsNullOrWhiteSpace(x.TaxId))
                    .Cast<TaxCollectData.Library.Dto.InvoiceStatusInquiryResponseDto>()
                    .ToList();

                foreach (var failedItem in apiFailedItems)
                    notFoundItems.Add(failedItem);

                foreach (var inquiryResult in successItems)
                {
                    inquiryResult.RegisterDate = FormatDigits(inquiryResult.RegisterDate);
                    inquiryResult.RegisterTime = FormatDigits(inquiryResult.RegisterTime);
                    inquiryResult.InvoiceDate = FormatDigits(inquiryResult.InvoiceDate);
                    inquiryResult.InvoiceTime = FormatDigits(inquiryResult.InvoiceTime);

                    var item = refreshedSelectedRows.FirstOrDefault(x =>
                        string.Equals(x.TaxId, inquiryResult.TaxId, StringComparison.OrdinalIgnoreCase));

                    if (item == null)
                        continue;

                    item.ApprovalStatus = inquiryResult.InvoiceStatus;
                    item.ApprovalDate = inquiryResult.RegisterDate;
                    item.ApprovalTime = inquiryResult.RegisterTime;

                    // Same status handling as in InquiryAsync: Verified and Rejected close
                    // background processing, and other statuses only reset the response fields.
                    if (inquiryResult.InvoiceStatus == "Verified")
                    {
                        item.ResponseStatus = (int)TaxInvoiceResponseStatus.Success;
                        item.ResponseError = null;
                        item.ResponseErrorDetail = null;
                        item.BackgroundSystemStatus = (int)TaxInvoiceBackgroundSystemStatus.Success;
                        item.BackgroundWorker = null;
                    }
                    else if (inquiryResult.InvoiceStatus == "Rejected")
                    {
                        item.ResponseStatus = (int)TaxInvoiceResponseStatus.Error;
                        item.ResponseError = "REJECTED";
                        item.ResponseErrorDetail = null;
                        item.BackgroundSystemStatus = (int)TaxInvoiceBackgroundSystemStatus.Success;
                        item.BackgroundWorker = null;
                    }
                    else
                    {
                        item.ResponseStatus = (int)TaxInvoiceResponseStatus.Success;
                        item.ResponseError = null;
                        item.ResponseErrorDetail = null;
                    }

                    await TaxInvoiceModuleService.SaveChangesAsync(item, token);
                }

                FrmMain.RefreshTaxRetryIndicator();

                // The page is kept so the reload does not jump back to the first page.
                var page = dgvMain.CurrentPageNumber;

                await LoadMainGridPageAsync(page, token);

                var refreshedInvoices = await TaxInvoiceModuleService.GetPagedAsync(
                    companyId,
                    null, null, null, null, null, null, null, null,
                    token);

                this.ShowAppInformation(
                    AppStrings.InquiryDetails(
                        GetFormTitle(),
                        refreshedInvoices.Count,
                        refreshedInvoices.Count(x => x.InvoiceStatus == Enums.TaxEnums.ApprovalStatus.CheckedWaiting),
                        refreshedInvoices.Count(x => x.InvoiceStatus == Enums.TaxEnums.ApprovalStatus.Verified),
                        refreshedInvoices.Count(x => x.InvoiceStatus == Enums.TaxEnums.ApprovalStatus.Rejected),
                        refreshedInvoices.Count(x => x.InvoiceStatus == Enums.TaxEnums.ApprovalStatus.Finished)
                        ));
            }
            catch (Exception ex)
            {
                Belvivex.App.Utilities.Logger.AppLogger.LogError(ex);
                this.ShowAppError(ex);
            }
            finally
            {
                EndBusy();
            }
        }

        private void mnuDeleteInvoice_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(() => DeleteInvoiceAsync(), "حذف فاکتور");

        /// <summary>
        /// Deletes every selected invoice in one DeleteManyAsync call, after a permission check and
        /// a Yes answer. The success message appears before the grids reload.
        /// </summary>
        private async Task DeleteInvoiceAsync()
        {
            var selectedRows = GetSelectedTaxInvoices();

            if (selectedRows.Count == 0)
            {
                this.ShowAppWarning(AppStrings.SelectInvoice);
                return;
            }

            if (!UserSession.HasPermission(FormPermissionCatalog.DeleteTaxInvoice))
            {
                this.ShowAppWarning(AppStrings.NoPermission);
                return;
            }

            // Any answer other than Yes returns before BeginBusy, so nothing is locked or deleted.
            if (CustomMessageBox.ShowQuestion(
                AppStrings.DeleteSelectedInvoicesConfirm,
                AppStrings.Confirm) != DialogResult.Yes)
                return;

            var token = BeginBusy(AppStrings.DeletingSelectedInvoices);

            try
            {
                await TaxInvoiceModuleService.DeleteManyAsync(
                    selectedRows.Select(x => x.Id).ToList(),
                    token);

                this.ShowAppInformation(AppStrings.InvoicesDeletedSuccessfully);

                FrmMain.RefreshTaxRetryIndicator();

                // The main list is reloaded first, so that LoadMasterDetailAsync reads the current
                // row of the refreshed grid.
                await LoadDataAsync();
                await LoadMasterDetailAsync();
            }
            catch (Exception ex)
            {
                Belvivex.App.Utilities.Logger.AppLogger.LogError(ex);
                this.ShowAppError(ex);
            }
            finally
            {
                EndBusy();
            }
        }

        private void mnuSetPaid_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(() => SetPaidAsync(true), "تسویه فاکتور");

        private void mnuSetUnpaid_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(() => SetPaidAsync(false), "لغو تسویه فاکتور");

        /// <summary>
        /// Marks the current row, not the whole selection, as paid or unpaid through
        /// TaxInvoiceLocalService. When IsPayed already equals the requested value, an information
        /// message is shown and nothing is saved. Example: asking to mark paid an invoice whose
        /// IsPayed is true stops before the confirmation.
        /// </summary>
        private async Task SetPaidAsync(bool isPaid)
        {
            var item = GetCurrentSelectedInvoice();
            if (item == null)
            {
                this.ShowAppWarning(AppStrings.SelectInvoice);
                return;
            }
            // The action phrase is inserted into the mismatch, confirmation, progress and success
            // messages below.
            string action = isPaid ? "تسویه کردن" : "تنظیم به عنوان تسویه نشده";

            if (item.IsPayed == isPaid)
            {
                this.ShowAppInformation($"وضعیت فاکتور با {action} سازگار نیست");
                return;
            }

            if (CustomMessageBox.ShowQuestion(
                isPaid ? $"آیا می‌خواهید فاکتور منتخب را {action}؟" : $"آیا می‌خواهید فاکتور منتخب را {action}؟",
                AppStrings.Confirm) != DialogResult.Yes)
                return;

            var token = BeginBusy(isPaid ? $"در حال {action} فاکتور..." : $"در حال {action} فاکتور...");
            try
            {
                await TaxInvoiceLocalService.SetPaidAsync(item.Id, isPaid, token: token);

                this.ShowAppInformation(isPaid ? $"فاکتور با موفقیت {action}." : $"فاکتور با موفقیت {action}.");

                await LoadDataAsync();
                await LoadMasterDetailAsync();
            }
            catch (Exception ex)
            {
                Belvivex.App.Utilities.Logger.AppLogger.LogError(ex);
                this.ShowAppError(ex);
            }
            finally
            {
                EndBusy();
            }
        }

        private void mnuDisableEdit_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(() => DisableEditAsync(), "غیرفعال‌سازی ویرایش فاکتور");

        private void mnuEnableEdit_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(() => EnableEditAsync(), "فعال‌سازی ویرایش فاکتور");

        /// <summary>
        /// Turns off editing for the current row's invoice through SetAllowEditAsync with false,
        /// after confirmation, then reloads both grids.
        /// </summary>
        private async Task DisableEditAsync()
        {
            var item = GetCurrentSelectedInvoice();
            if (item == null)
            {
                this.ShowAppWarning(AppStrings.SelectInvoice);
                return;
            }

            if (CustomMessageBox.ShowQuestion(
                AppStrings.DisableEditConfirm,
                AppStrings.Confirm) != DialogResult.Yes)
                return;

            var token = BeginBusy(AppStrings.DisablingInvoiceEdit);
            try
            {
                await TaxInvoiceLocalService.SetAllowEditAsync(item.Id, false, token: token);

                this.ShowAppInformation(AppStrings.InvoiceEditDisabledSuccessfully);

                await LoadDataAsync();
                await LoadMasterDetailAsync();
            }
            catch (Exception ex)
            {
                Belvivex.App.Utilities.Logger.AppLogger.LogError(ex);
                this.ShowAppError(ex);
            }
            finally
            {
                EndBusy();
            }
        }

        /// <summary>
        /// The counterpart of DisableEditAsync: the same steps with SetAllowEditAsync set to true.
        /// </summary>
        private async Task EnableEditAsync()
        {
            var item = GetCurrentSelectedInvoice();
            if (item == null)
            {
                this.ShowAppWarning(AppStrings.SelectInvoice);
                return;
            }

            if (CustomMessageBox.ShowQuestion(
                AppStrings.EnableEditConfirm,
                AppStrings.Confirm) != DialogResult.Yes)
                return;

            var token = BeginBusy(AppStrings.EnablingInvoiceEdit);
            try
            {
                await TaxInvoiceLocalService.SetAllowEditAsync(item.Id, true, token: token);

                this.ShowAppInformation(AppStrings.InvoiceEditEnabledSuccessfully);

                await LoadDataAsync();
                await LoadMasterDetailAsync();
            }
            catch (Exception ex)
            {
                Belvivex.App.Utilities.Logger.AppLogger.LogError(ex);
                this.ShowAppError(ex);
            }
            finally
            {
                EndBusy();
            }
        }

        private void mnuResetSendProcess_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(() => ResetSendProcessAsync(), "بازنشانی فرآیند ارسال");

        /// <summary>
        /// Resets the send process of every selected invoice in one ResetSendProcessManyAsync call
        /// after confirmation, then reloads both grids.
        /// </summary>
        private async Task ResetSendProcessAsync()
        {
            var selectedRows = GetSelectedTaxInvoices();

            if (selectedRows.Count == 0)
            {
                this.ShowAppWarning(AppStrings.SelectInvoice);
                return;
            }

            if (CustomMessageBox.ShowQuestion(
                AppStrings.ResetSendProcessConfirm,
                AppStrings.Confirm) != DialogResult.Yes)
                return;

            var token = BeginBusy(AppStrings.SendingStatisticsRequest);

            try
            {
                await TaxInvoiceModuleService.ResetSendProcessManyAsync(
                    selectedRows.Select(x => x.Id).ToList(),
                    token);

                this.ShowAppInformation(AppStrings.SendProcessResetSuccessfully);

                await LoadDataAsync();
                await LoadMasterDetailAsync();
            }
            catch (Exception ex)
            {
                Belvivex.App.Utilities.Logger.AppLogger.LogError(ex);
                this.ShowAppError(ex);
            }
            finally
            {
                EndBusy();
            }
        }

        /// <summary>
        /// Exports the main grid to an Excel file when CheckPermission allows the ExportExcel key.
        /// Failures are logged and shown with the exception text.
        /// </summary>
        private void ExportToExcel()
        {
            if (!CheckPermission("ExportExcel", "خروجی Excel"))
                return;

            try
            {
                // Slashes are not allowed in Windows file names, so a Persian date of the form
                // yyyy/MM/dd becomes yyyy-MM-dd_TaxInvoices. That name is passed with the .xlsx
                // extension and again without it.
                string fileName = DateTimeHelper.GetCurrentPersianDate().Replace("/", "-").Trim() + "_TaxInvoices";
                ExcelExportHelper.ExportToExcel(dgvMain, fileName + ".xlsx", fileName);
            }
            catch (Exception ex)
            {
                Belvivex.App.Utilities.Logger.AppLogger.LogError(ex);
                CustomMessageBox.Show(
                    "خطا در خروجی Excel:\r\n" + ex.Message,
                    "خطا",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Exports the main grid to PDF under a fixed title when CheckPermission allows the
        /// ExportPdf key.
        /// </summary>
        private void ExportToPdf()
        {
            if (!CheckPermission("ExportPdf", "خروجی PDF"))
                return;

            try
            {
                // The QuestPDF license type is set on every export, before the document is
                // generated.
                QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Community;
                string title = "لیست فاکتورهای مالیاتی";
                QuestPdfExportHelper.ExportToPdf(dgvMain, title, true);
            }
            catch (Exception ex)
            {
                Belvivex.App.Utilities.Logger.AppLogger.LogError(ex);
                CustomMessageBox.Show(
                    "خطا در خروجی PDF:\r\n" + ex.Message,
                    "خطا",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns the view model under the grid's cursor. This can differ from the selected rows,
        /// so single-invoice actions use it while batch actions use GetSelectedTaxInvoices.
        /// </summary>
        private TaxInvoiceListViewModel? GetCurrentSelectedInvoice()
        {
            if (dgvMain.CurrentRow == null)
                return null;

            return dgvMain.CurrentRow.DataBoundItem as TaxInvoiceListViewModel;
        }

        /// <summary>
        /// Same walk over SelectedRows as GetSelectedTaxInvoices, but collects only the Ids.
        /// </summary>
        private List<long> GetSelectedInvoiceIds()
        {
            var result = new List<long>();

            foreach (DataGridViewRow row in dgvMain.SelectedRows)
            {
                if (row.DataBoundItem is TaxInvoiceListViewModel item)
                    result.Add(item.Id);
            }

            return result;
        }

        /// <summary>
        /// Enables or disables the same four controls that BeginBusy and EndBusy switch, without
        /// touching progress or tokens.
        /// </summary>
        private void SetBusyState(bool busy)
        {
            toolbarMain.Enabled = !busy;
            tsActions.Enabled = !busy;
            dgvMain.Enabled = !busy;
            dgvDetail.Enabled = !busy;
        }

        /// <summary>
        /// Cancels any running operation first, so only the newest token is live. With marquee set,
        /// an indeterminate progress display is shown; otherwise a 0 to 100 bar with the message.
        /// Callers must pair each call with EndBusy in a finally block, or the controls stay
        /// disabled.
        /// </summary>
        private CancellationToken BeginBusy(string message, bool marquee = false)
        {
            CancelCurrentOperation();
            _cts = new CancellationTokenSource();

            if (marquee)
                FrmMain.ShowMarqueeProgress(true, message);
            else
                FrmMain.SetProgress(true, 0, 100, false, message);

            toolbarMain.Enabled = false;
            tsActions.Enabled = false;
            dgvMain.Enabled = false;
            dgvDetail.Enabled = false;

            return _cts.Token;
        }

        /// <summary>
        /// Hides the progress display, enables the controls and disposes _cts. Exceptions from
        /// Dispose are swallowed so the finally block always completes and the field is cleared.
        /// Because it runs unconditionally, a nested worker's EndBusy also re-enables controls an
        /// outer worker had disabled.
        /// </summary>
        private void EndBusy()
        {
            FrmMain.SetProgress(false, 0, 100, false, string.Empty);

            toolbarMain.Enabled = true;
            tsActions.Enabled = true;
            dgvMain.Enabled = true;
            dgvDetail.Enabled = true;

            try
            {
                _cts?.Dispose();
            }
            catch
            {
            }

            _cts = null;
        }

        /// <summary>
        /// Cancelling a source that was already disposed throws ObjectDisposedException, so
        /// exceptions are swallowed and closing or starting a new operation can proceed.
        /// </summary>
        private void CancelCurrentOperation()
        {
            try
            {
                _cts?.Cancel();
            }
            catch
            {
            }
        }

        /// <summary>
        /// _cts is non-null only between BeginBusy and EndBusy, so the question appears only while
        /// an operation runs. Answering No sets e.Cancel and returns before the base handler,
        /// leaving everything running. Otherwise the operation is cancelled, _bgCts is cancelled
        /// and disposed, _cts is disposed, both fields are cleared, and the base handler runs.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (_cts != null && !_cts.IsCancellationRequested)
            {
                if (CustomMessageBox.Show(
                    "عملیاتی در حال اجراست. آیا می‌خواهید آن را لغو کرده و فرم را ببندید؟",
                    "تأیید",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    e.Cancel = true;
                    return;
                }

                CancelCurrentOperation();
            }

            try
            {
                _bgCts?.Cancel();
            }
            catch
            {
            }

            try
            {
                _bgCts?.Dispose();
            }
            catch
            {
            }

            _bgCts = null;

            try
            {
                _cts?.Dispose();
            }
            catch
            {
            }

            _cts = null;

            base.OnFormClosing(e);
        }

        /// <summary>
        /// Disposes the designer component container when disposing, then lets the base form
        /// release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }
    }
}
