namespace Belvivex.App.Forms.sp;

/// <summary>
/// Kinds of payment transaction a sale invoice can be settled with.
/// </summary>
internal enum TransactionTypes
{
    Bank = 1,
    Card = 2,
    Cheque = 3,
}
