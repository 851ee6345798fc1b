/*
 * Toolbar actions for the sale return invoice form, each returning true when the action went
 * through and false when it was cancelled or failed. Person and warehouse lookups write the chosen
 * id into both a form field and the shared _invoice object, then run the form's change handlers.
 * Printing and the return action first call CheckSaveBeforePrintAsync and stop unless it returns
 * true with a positive document id. After that they work from a new form instance loaded by that
 * id.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Modules.PrintModule.Forms;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Modules.ProductPickers.Forms;
using Belvivex.App.Services.prs;
using Belvivex.App.Services.sp;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Services;
using Belvivex.Core.Utilities;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Forms.sp;

public partial class FrmSaleReturnInvoice : BaseForm
{
    #region SearchPerson

    private async Task<bool> SearchPerson()
    {
        // A null result means the selector was dismissed, so the invoice is left untouched.
        var selected = await new PersonService(_unitOfWorkFactory).SelectPersonFloatAccountAsync();

        if (selected == null) return false;

        txtPersonName.Text = selected.Name;
        txtPersonCode.Text = selected.Code ?? string.Empty;
        _personFloatAccountId = selected.Id;
        // The field and _invoice.PersonFloatAccountId are kept equal here. The change handler runs
        // before RefreshInvoiceAsync, so the refresh sees whatever that handler updated.
        _invoice.PersonFloatAccountId = _personFloatAccountId;

        await OnPersonChangedAsync();
        await RefreshInvoiceAsync();

        return true;
    }

    #endregion SearchPerson

    #region SearchWarehouse

    private async Task<bool> SearchWarehouse()
    {
        await using var context = _unitOfWorkFactory.CreateDbContext();

        // Only active warehouses are listed. Rows show the name, the id as text and an extra
        // description column that reads "-  " when the description is null.
        var selectedWarehouse = await SelectorService.ShowSelectorAsync<Warehouses>(
            context,
            "انتخاب انبار",
            w => w.IsActive,
            w => w.Name,
            w => w.Id.ToString(),
            w => w.Id,
            false,
            new List<ExtraProperty<Warehouses>>
            {
                new ExtraProperty<Warehouses>
                {
                    ColumnName = "توضیحات",
                    Expression = w => w.Description ?? "-  "
                }
            });

        if (selectedWarehouse == null) return false;

        // For example, warehouse Id 3 named Main is shown as "3-Main".
        txtWarehouse.Text = $"{selectedWarehouse.Id}-{selectedWarehouse.Name}";

        _warehouseId = selectedWarehouse.Id;
        _invoice.WarehouseId = _warehouseId;

        await OnWarehouseChangedAsync();
        return true;
    }


    #endregion SearchWarehouse

    #region PrintInvoice


    private async Task<bool> PrintInvoice()
    {
        var (canSave, docId) = await CheckSaveBeforePrintAsync();
        if (!canSave || docId <= 0)
            return false;

        // Close is skipped when the form is already disposed.
        if (!IsDisposed)
            Close();

        // The print dialog is owned by this reopened form, which is loaded from the saved docId.
        var reopenedForm = FormFactory.CreateSaleReturnInvoiceForm(docId);
        reopenedForm.Show();

        // Report data is looked up by this form's Name and the saved document id.
        var reportResult =
            await _reportService.GetReportDataAsync(
                Name,
                Id: docId);

        if (reportResult is null)
        {
            CustomMessageBox.Show(Errors.REPORT_DATA_ERROR);
            // The result is still true because the invoice was saved and its form reopened, even
            // though nothing was printed.
            return true;
        }

        var title = Strings.INVOICE_PRINT_TITLE;

        await FormDialogHelper.ShowDialogAsync(
                new FrmPrintSelector(
                        _reportService,
                        _unitOfWorkFactory,
                        Name,
                        title,
                        reportResult,
                        docId
                ),
                reopenedForm
        );

        return true;

    }

    #endregion PrintInvoice

    #region DeleteInvoice

    private async Task<bool> DeleteInvoice()
    {
        try
        {
            // The service reports failure through its flag and message rather than by throwing.
            // The form stays open in that case.
            var (success, message) = await _invoiceService.DeleteInvoiceAsync(_invoice.Id, InvoiceType.SaleReturn);

            if (success)
            {
                ControlExtensions.InvokeSafe(this, () =>
                    DialogHelper.ShowInfo("حذف فاکتور برگشت از فروش با موفقیت انجام شد", "پیام"));
                Close();
                return true;
            }

            ControlExtensions.InvokeSafe(this, () => DialogHelper.ShowError(message));
            return false;
        }
        catch (Exception ex)
        {
            ControlExtensions.InvokeSafe(this, () =>
                                                DialogHelper.ShowError("خطا در حذف فاکتور:\n" + ex.Message, "خطا"));

            // The log entry names the invoice id, and the user sees only the exception message.
            AppLogger.LogError(ex, $"--خطا در حذف فاکتور برگشت از فروش شماره:{_invoice.Id}");
            return false;
        }
    }

    #endregion DeleteInvoice

    #region FactorReturn

    private async Task<bool> FactorReturn()
    {
        // Uses the same save check as printing, so an unsaved or rejected invoice is never
        // reopened.
        var (canSave, docId) = await CheckSaveBeforePrintAsync();
        if (!canSave || docId <= 0)
            return false;

        FormFactory.ShowAndClose(FormFactory.CreateSaleReturnInvoiceForm(docId), this);

        return true;
    }

    #endregion FactorReturn

}
