/*
 * Supplies string constants for one form, each equal to its own identifier; there is no logic.
 */
namespace Belvivex.App.Forms.sp.OrderPaymentMaturity;

/// <summary>
/// Text table of FrmOrderMaturitySelector.cs; each entry returns its own name.
/// </summary>
internal static class CommonMessages
{
    /// <summary>
    /// ErrorLoadingDataPrefix yields "ErrorLoadingDataPrefix"; as with every entry, renaming it
    /// changes the value.
    /// </summary>
    public const string ErrorLoadingDataPrefix = nameof(ErrorLoadingDataPrefix);
    public const string SelectRowsToPrint = nameof(SelectRowsToPrint);
    public const string SelectRowsForOptions = nameof(SelectRowsForOptions);
    public const string InvalidOrderId = nameof(InvalidOrderId);
    public const string OrderNotFound = nameof(OrderNotFound);
    public const string SelectRowsToShow = nameof(SelectRowsToShow);
    public const string MaturityNotFound = nameof(MaturityNotFound);
    public const string SelectRowsToEdit = nameof(SelectRowsToEdit);
    public const string EditQuestion = nameof(EditQuestion);
    public const string InactiveMaturityEdit = nameof(InactiveMaturityEdit);
    public const string SelectRowsToDelete = nameof(SelectRowsToDelete);
    public const string DeleteQuestion = nameof(DeleteQuestion);
    public const string MaturityToDeleteNotFound = nameof(MaturityToDeleteNotFound);
    public const string DeleteSuccess = nameof(DeleteSuccess);
    public const string SelectRowsForPreview = nameof(SelectRowsForPreview);
    public const string ReportNotApplied = nameof(ReportNotApplied);
    public const string CopySuccess = nameof(CopySuccess);
    /// <summary>
    /// Identifiers within a class are unique, so no two values here can collide.
    /// </summary>
    public const string NoRowOrEmpty = nameof(NoRowOrEmpty);
}
