/*
 * Column, constraint and log names for the fiscal year form as static properties, most returning
 * nameof of themselves, plus a date mask, font names and separator characters. Because these
 * values equal the identifiers, renaming a property changes the text it returns.
 */
namespace Belvivex.App.Forms.Acc.AccDefinitions;

/// <summary>
/// Names table (column names, masks, fonts) of FrmFiscalYear.cs; each entry returns its own name.
/// </summary>
internal static class FiscalYearNames
{
    public static string Code => nameof(Code);
    /// <summary>
    /// In a MaskedTextBox mask each 0 is a required digit, so this accepts exactly eight digits,
    /// grouped four, two and two with slashes between them.
    /// </summary>
    public static string DateMask => "0000/00/00";
    public static string DefaultFontName => "Tahoma";
    public static string Description => nameof(Description);
    public static string EndDate => nameof(EndDate);
    /// <summary>
    /// Constraint names as text, one foreign key and two unique keys, each returning its own name.
    /// </summary>
    public static string FiscalYears_AccDocs_FK => nameof(FiscalYears_AccDocs_FK);
    public static string FiscalYears_Code_UK => nameof(FiscalYears_Code_UK);
    public static string FiscalYears_Name_UK => nameof(FiscalYears_Name_UK);
    public static string HeaderFontName => "Tahoma";
    /// <summary>
    /// IODot returns a slash and OIDot a hyphen; the names do not describe the characters.
    /// </summary>
    public static string IODot => "/";
    public static string Id => nameof(Id);
    public static string InsertDate => nameof(InsertDate);
    public static string InsertServerDateTime => nameof(InsertServerDateTime);
    public static string InsertedBy => nameof(InsertedBy);
    public static string InsertedByName => nameof(InsertedByName);
    public static string IsActive => nameof(IsActive);
    public static string IsDefault => nameof(IsDefault);
    public static string IsDeleted => nameof(IsDeleted);
    public static string LogCode => nameof(LogCode);
    public static string LogId => nameof(LogId);
    public static string LogIsEditing => nameof(LogIsEditing);
    public static string LogName => nameof(LogName);
    public static string LogSeparator => nameof(LogSeparator);
    public static string Name => nameof(Name);
    public static string OIDot => "-";
    public static string RowNumber => nameof(RowNumber);
    public static string RowVersion => nameof(RowVersion);
    public static string StartDate => nameof(StartDate);
    public static string UniqueId => nameof(UniqueId);
    public static string UpdateDate => nameof(UpdateDate);
    public static string UpdateServerDateTime => nameof(UpdateServerDateTime);
    public static string UpdateVersion => nameof(UpdateVersion);
    public static string UpdatedBy => nameof(UpdatedBy);
    public static string UpdatedByName => nameof(UpdatedByName);
}
