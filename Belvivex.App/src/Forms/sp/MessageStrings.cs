namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmPurchaseReturnInvoice.cs; each entry returns its own name.
/// </summary>
internal static class MessageStrings
{
    public const string ProcessCouldNotBeCompletedDueToAnError = nameof(ProcessCouldNotBeCompletedDueToAnError);
    public const string InvoiceNotFoundForEditing = nameof(InvoiceNotFoundForEditing);
    public const string InvoiceIdIsNotDefinedForEditProcedure = nameof(InvoiceIdIsNotDefinedForEditProcedure);
    public const string TheProcessCannotBeContinuedWithoutSelectingAPersonCode = nameof(TheProcessCannotBeContinuedWithoutSelectingAPersonCode);
}
