/*
 * Message and label keys for the cash desk form as static properties. Each returns nameof of
 * itself, so every value equals its identifier letter for letter, including the spelling of
 * UnknwonUser.
 */
namespace Belvivex.App.Forms.Acc.AccDefinitions;

/// <summary>
/// Text table of FrmCashDesk.cs; each entry returns its own name.
/// </summary>
internal static class FormStrings
{
    public static string DataSaved => nameof(DataSaved);
    public static string DuplicateRecordExistsWithCode => nameof(DuplicateRecordExistsWithCode);
    public static string DuplicateRecordExistsWithName => nameof(DuplicateRecordExistsWithName);
    public static string Edit => nameof(Edit);
    public static string ErrorFloatAccountIsInvalid => nameof(ErrorFloatAccountIsInvalid);
    public static string ErrorLoadingData => nameof(ErrorLoadingData);
    public static string ErrorSaveData => nameof(ErrorSaveData);
    public static string FailRecipeTypeSaveData => nameof(FailRecipeTypeSaveData);
    public static string GeneratedByTheSystem => nameof(GeneratedByTheSystem);
    public static string New => nameof(New);
    public static string Show => nameof(Show);
    public static string UnknwonUser => nameof(UnknwonUser);
    public static string WarnMissingAccountType => nameof(WarnMissingAccountType);
    public static string WarningCodeIsEmpty => nameof(WarningCodeIsEmpty);
    public static string WarningEmptyTitle => nameof(WarningEmptyTitle);
    public static string WarningFloatAccountCodeIsEmpty => nameof(WarningFloatAccountCodeIsEmpty);
    /// <summary>
    /// The length limits appear only in the names; no numeric limit is stored here, so any check of
    /// 50 or 200 characters must hold its own number.
    /// </summary>
    public static string WarningIs50Character => nameof(WarningIs50Character);
    public static string WarningTheDescriptionIs200 => nameof(WarningTheDescriptionIs200);
}
