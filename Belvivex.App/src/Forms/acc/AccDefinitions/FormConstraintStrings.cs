/*
 * Error and constraint keys for the cash desk form, each a static property returning its own name.
 * The unique index keys come in singular and plural forms, CashDesk and CashDesks, each with a
 * Code and a Name variant.
 */
namespace Belvivex.App.Forms.Acc.AccDefinitions;

/// <summary>
/// Text table of FrmCashDesk; each entry returns its own name.
/// </summary>
internal static class FormConstraintStrings
{
    public static string ErrorOccurred => nameof(ErrorOccurred);
    public static string ErrorSavingFloatAccount => nameof(ErrorSavingFloatAccount);
    public static string UniqueIndexCashDeskCode => nameof(UniqueIndexCashDeskCode);
    public static string UniqueIndexCashDeskName => nameof(UniqueIndexCashDeskName);
    public static string UniqueIndexCashDesksCode => nameof(UniqueIndexCashDesksCode);
    public static string UniqueIndexCashDesksName => nameof(UniqueIndexCashDesksName);
}
