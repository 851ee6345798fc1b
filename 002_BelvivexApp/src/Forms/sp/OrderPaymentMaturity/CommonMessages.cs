namespace Belvivex.App.Forms.sp.OrderPaymentMaturity;

/// <summary>
/// Text table of FrmOrderMaturitySelector.cs; each entry returns its own name.
/// </summary>
internal static class CommonMessages
{
    public static string ErrorLoadingDataPrefix => nameof(ErrorLoadingDataPrefix);
    public static string SelectRowsToPrint => nameof(SelectRowsToPrint);
    public static string SelectRowsForOptions => nameof(SelectRowsForOptions);
    public static string InvalidOrderId => nameof(InvalidOrderId);
    public static string OrderNotFound => nameof(OrderNotFound);
    public static string SelectRowsToShow => nameof(SelectRowsToShow);
    public static string MaturityNotFound => nameof(MaturityNotFound);
    public static string SelectRowsToEdit => nameof(SelectRowsToEdit);
    public static string EditQuestion => nameof(EditQuestion);
    public static string InactiveMaturityEdit => nameof(InactiveMaturityEdit);
    public static string SelectRowsToDelete => nameof(SelectRowsToDelete);
    public static string DeleteQuestion => nameof(DeleteQuestion);
    public static string MaturityToDeleteNotFound => nameof(MaturityToDeleteNotFound);
    public static string DeleteSuccess => nameof(DeleteSuccess);
    public static string SelectRowsForPreview => nameof(SelectRowsForPreview);
    public static string ReportNotApplied => nameof(ReportNotApplied);
    public static string CopySuccess => nameof(CopySuccess);
    public static string NoRowOrEmpty => nameof(NoRowOrEmpty);
}
