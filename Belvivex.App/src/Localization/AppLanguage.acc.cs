/*
 * Returns identifier strings produced by nameof at compile time, not translated text. For example,
 * Error yields "Error" here, while AppLang.Error yields a Persian word. Renaming a property
 * changes its value too, and anything that looks the string up must change with it.
 */
namespace Belvivex.App.Localization;

/// <summary>
/// Texts of the float accounts balance report (FrmFloatAccountsBalance); each entry returns its own name.
/// </summary>
public static partial class AppLanguage
{
    /// <summary>
    /// For example, AccountCode returns exactly "AccountCode".
    /// </summary>
    public static string AccountCode => nameof(AccountCode);
    public static string AccountName => nameof(AccountName);
    public static string AccountTurnover => nameof(AccountTurnover);
    public static string AccountType => nameof(AccountType);
    public static string Balance => nameof(Balance);
    public static string BalanceType => nameof(BalanceType);
    public static string Balanced => nameof(Balanced);
    public static string Credit => nameof(Credit);
    public static string Dash => nameof(Dash);
    public static string Debit => nameof(Debit);
    public static string DefaultFontName => nameof(DefaultFontName);
    public static string Error => nameof(Error);
    public static string ErrorExportingToPdf => nameof(ErrorExportingToPdf);
    public static string ErrorLoadingData => nameof(ErrorLoadingData);
    public static string ErrorLoadingFormData => nameof(ErrorLoadingFormData);
    public static string ExcelExportError => nameof(ExcelExportError);
    public static string ExcelExportNoData => nameof(ExcelExportNoData);
    public static string ExcelFileExtension => nameof(ExcelFileExtension);
    public static string FloatAccountId => nameof(FloatAccountId);
    public static string FloatAccountsBalanceFilterTitle => nameof(FloatAccountsBalanceFilterTitle);
    public static string FloatAccountsBalanceFormTitle => nameof(FloatAccountsBalanceFormTitle);
    public static string FloatAccountsBalanceSelectType => nameof(FloatAccountsBalanceSelectType);
    public static string FloatAccountsBalanceSelectTypeAll => nameof(FloatAccountsBalanceSelectTypeAll);
    public static string HeaderFontName => nameof(HeaderFontName);
    // Id and Name are the value and display members of the type list, a list of KeyValuePair.
    public static string Id => nameof(KeyValuePair<long?, string>.Key);
    public static string InvalidDateRange => nameof(InvalidDateRange);
    public static string LoadForm => nameof(LoadForm);
    public static string LoadingData => nameof(LoadingData);
    public static string Name => nameof(KeyValuePair<long?, string>.Value);
    public static string Notification => nameof(Notification);
    /// <summary>
    /// NumberFormat returns the word "NumberFormat", not a format pattern.
    /// </summary>
    public static string NumberFormat => nameof(NumberFormat);
    public static string PersonName => nameof(PersonName);
    /// <summary>
    /// SlashSeparatorChar likewise returns its whole name, not a single slash.
    /// </summary>
    public static string SlashSeparatorChar => nameof(SlashSeparatorChar);
    public static string TotalCredit => nameof(TotalCredit);
    public static string TotalDebit => nameof(TotalDebit);
}
