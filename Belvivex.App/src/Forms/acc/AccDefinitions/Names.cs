/*
 * Supplies fixed name strings. All but one entry return their own identifier through nameof, so
 * renaming an entry changes its value.
 */
namespace Belvivex.App.Forms.Acc.AccDefinitions;

/// <summary>
/// Names table of FrmCashDeskList.cs; each entry returns its own name.
/// </summary>
internal static class Names
{
    public static string CashDesk_FloatAccountType => nameof(CashDesk_FloatAccountType);
    public static string CashDesk_Name => nameof(CashDesk_Name);
    public static string Code => nameof(Code);
    public static string Description => nameof(Description);
    public static string FloatAccount_Code => nameof(FloatAccount_Code);
    public static string FloatAccount_FloatAccountType_Name => nameof(FloatAccount_FloatAccountType_Name);
    /// <summary>
    /// The one entry not built with nameof: it returns the literal "Id", which differs in case from
    /// the identifier ID.
    /// </summary>
    public static string ID => "Id";
    public static string InsertServerDateTime => nameof(InsertServerDateTime);
    public static string IsActive => nameof(IsActive);
    public static string Name => nameof(Name);
    public static string RowNumber => nameof(RowNumber);
    public static string Sql_FK_ViolationMessage => nameof(Sql_FK_ViolationMessage);
}
