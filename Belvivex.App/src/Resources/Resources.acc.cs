/*
 * Provides the accounting forms' text keys as static properties that return their own identifiers
 * through nameof. Each value therefore always equals the member name, and renaming a member
 * changes the string it yields. The classes are partial, so more members of the same tables can be
 * declared in other files without clashing with these.
 */
namespace Belvivex.App.Resources;

/// <summary>
/// Text tables of the accounting forms (FrmCashDeskList, FrmAccDocTemplateSelector); each entry returns its own name.
/// </summary>
internal static partial class CashDesks
{
    public static string CashDeskListTitle => nameof(CashDeskListTitle);
    public static string Deactivate => nameof(Deactivate);
    public static string DeactivateSaved => nameof(DeactivateSaved);
    public static string Error_Delete_CashDesk => nameof(Error_Delete_CashDesk);
    public static string FirmDelete => nameof(FirmDelete);
    public static string FirmDelete1 => nameof(FirmDelete1);
    public static string FirmDelete2 => nameof(FirmDelete2);
    public static string FirmDeleteSaved => nameof(FirmDeleteSaved);
    public static string ForeignKeyConstraintError => nameof(ForeignKeyConstraintError);
    public static string NewCashDeskName => nameof(NewCashDeskName);
    public static string SelectCashDesk => nameof(SelectCashDesk);
}

internal static partial class Errors
{
    /// <summary>
    /// Like every entry here, this returns "CashDesk_LoadList", with the underscore as part of the
    /// returned key.
    /// </summary>
    public static string CashDesk_LoadList => nameof(CashDesk_LoadList);
    public static string ExcelExport => nameof(ExcelExport);
    public static string PdfExport => nameof(PdfExport);
}

internal static partial class Messages
{
    public static string DoNotAccess => nameof(DoNotAccess);
    public static string ErrorInit => nameof(ErrorInit);
    public static string ExcelExportNoData => nameof(ExcelExportNoData);
}

internal static partial class Titles
{
    /// <summary>
    /// The four titles return "Confirmation", "Error", "Info" and "Warning" exactly as written.
    /// </summary>
    public static string Confirmation => nameof(Confirmation);
    public static string Error => nameof(Error);
    public static string Info => nameof(Info);
    public static string Warning => nameof(Warning);
}

