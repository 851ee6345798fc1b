namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmPurchaseReturnInvoice.cs; each entry returns its own name.
/// </summary>
internal static class MessageStrings
{
    public static string ProcessCouldNotBeCompletedDueToAnError => nameof(ProcessCouldNotBeCompletedDueToAnError);
    public static string InvoiceNotFoundForEditing => nameof(InvoiceNotFoundForEditing);
    public static string InvoiceIdIsNotDefinedForEditProcedure => nameof(InvoiceIdIsNotDefinedForEditProcedure);
    public static string TheProcessCannotBeContinuedWithoutSelectingAPersonCode => nameof(TheProcessCannotBeContinuedWithoutSelectingAPersonCode);
}
