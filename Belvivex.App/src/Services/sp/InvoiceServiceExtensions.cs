/*
 * Adds create, update and delete helpers on IInvoiceService. They pass the invoice type by casting
 * InvoiceTypeId to InvoiceType and wrap the returned tuples in ServiceResult.
 */
using Belvivex.Core.Data.Models;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Services.sp;

/// <summary>
/// Create/Update/Delete of an invoice through IInvoiceService.SaveInvoiceAsync/DeleteInvoiceAsync,
/// the invoice type taken from the invoice's InvoiceTypeId.
/// </summary>
public static class InvoiceServiceExtensions
{
    public static Task<ServiceResult<Invoices>> CreateAsync(this IInvoiceService service, Invoices invoice, InvoiceSaveOptions options)
        => SaveAsync(service, invoice, options, isEditMode: false);

    public static Task<ServiceResult<Invoices>> UpdateAsync(this IInvoiceService service, Invoices invoice, InvoiceSaveOptions options)
        => SaveAsync(service, invoice, options, isEditMode: true);

    private static async Task<ServiceResult<Invoices>> SaveAsync(IInvoiceService service, Invoices invoice, InvoiceSaveOptions options, bool isEditMode)
    {
        // The option replaces the invoice's reference only when it is set; without it the invoice
        // keeps its own ReferenceInvoiceId.
        if (options.ReferenceInvoiceId.HasValue)
            invoice.ReferenceInvoiceId = options.ReferenceInvoiceId;

        var (success, invoiceId, error) = await service.SaveInvoiceAsync(invoice, (InvoiceType)invoice.InvoiceTypeId, isEditMode);
        if (!success)
            return ServiceResult<Invoices>.Fail(error);

        // Writes the saved id back onto the caller's invoice object, which is also the object
        // returned, so a newly created invoice carries its id.
        invoice.Id = invoiceId;
        return ServiceResult<Invoices>.Ok(invoice);
    }

    /// <summary>Deletes the invoice with this id; its type is read from the stored invoice.</summary>
    public static async Task<ServiceResult<bool>> DeleteAsync(this IInvoiceService service, long invoiceId)
    {
        // The invoice is loaded only to read InvoiceTypeId, so a delete takes two service calls.
        var invoice = await service.LoadInvoiceAsync(invoiceId);
        var (success, error) = await service.DeleteInvoiceAsync(invoiceId, (InvoiceType)invoice.InvoiceTypeId);
        return success ? ServiceResult<bool>.Ok(true) : ServiceResult<bool>.Fail(error);
    }
}
