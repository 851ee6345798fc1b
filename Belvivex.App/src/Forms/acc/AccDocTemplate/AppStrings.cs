/*
 * Provides message key strings in which each property returns its own identifier through nameof.
 * For example, ConfirmDeleteTitle yields "ConfirmDeleteTitle", and a rename changes the value.
 */
namespace Belvivex.App.Forms.Acc.AccDocTemplate;

/// <summary>
/// Text table of FrmAccDocTemplate.LineEditing.cs; each entry returns its own name.
/// </summary>
internal static class AppStrings
{
    public static string AttentionTitle => nameof(AttentionTitle);
    /// <summary>
    /// The properties carry no state, and each getter returns the same constant on every call.
    /// </summary>
    public static string CantDeleteDetailsInAddMode => nameof(CantDeleteDetailsInAddMode);
    public static string ConfirmDeleteTitle => nameof(ConfirmDeleteTitle);
    public static string ErrorOccurredDuringAddDetail => nameof(ErrorOccurredDuringAddDetail);
    public static string ErrorOccurredDuringEditDetail => nameof(ErrorOccurredDuringEditDetail);
    public static string ErrorTitle => nameof(ErrorTitle);
    public static string FailedToAddTemplateDetail => nameof(FailedToAddTemplateDetail);
    public static string FailedToEditTemplateDetail => nameof(FailedToEditTemplateDetail);
    public static string MustSelectRowsToDelete => nameof(MustSelectRowsToDelete);
    public static string MustSelectRowsToEdit => nameof(MustSelectRowsToEdit);
    public static string SureToDeleteSelectedRows => nameof(SureToDeleteSelectedRows);
}
