/*
 * Mixes two kinds of entry for the income statement form: most return their own name as a text
 * key, while DataGridViewLineSpace, Empty, LineSpace, NumberWithThousands, RegexPattern and XLSX
 * return literal values used directly as separators, a number format, a pattern and a file
 * extension.
 */
namespace Belvivex.App.Forms.Reports.Acc;

/// <summary>
/// Text table of FrmIncomeStatement; each entry returns its own name.
/// </summary>
internal static class ProjectTitles
{
    public static string AllLevels => nameof(AllLevels);
    public static string Amount => nameof(Amount);
    public static string Asset => nameof(Asset);
    public static string ChargeToAccount => nameof(ChargeToAccount);
    public static string Code => nameof(Code);
    public static string Cost => nameof(Cost);
    public static string CostTotal => nameof(CostTotal);
    public static string Credit => nameof(Credit);
    public static string DataGridViewLineSpace => "";
    public static string Debit => nameof(Debit);
    public static string Empty => "";
    public static string Equity => nameof(Equity);
    public static string Error => nameof(Error);
    public static string ErrorDisplayingData => nameof(ErrorDisplayingData);
    public static string Expense => nameof(Expense);
    public static string ExpensesTotal => nameof(ExpensesTotal);
    public static string FiInReIs => nameof(FiInReIs);
    public static string FromTheDateOf => nameof(FromTheDateOf);
    /// <summary>
    /// Returns "IincomeTotal", spelled as it stands; IncomeStatementTotal is a separate key.
    /// </summary>
    public static string IincomeTotal => nameof(IincomeTotal);
    public static string Income => nameof(Income);
    public static string IncomeStatement => nameof(IncomeStatement);
    public static string IncomeStatementTotal => nameof(IncomeStatementTotal);
    public static string IncomeStatementTotalRemark => nameof(IncomeStatementTotalRemark);
    public static string IncomeTaxEstimate => nameof(IncomeTaxEstimate);
    public static string Liability => nameof(Liability);
    /// <summary>
    /// A pipe with one space on each side, so joining "A" and "B" with it gives "A | B".
    /// </summary>
    public static string LineSpace => " | ";
    public static string Name => nameof(Name);
    public static string NoAssets => nameof(NoAssets);
    public static string NoEquity => nameof(NoEquity);
    public static string NoLiabilities => nameof(NoLiabilities);
    /// <summary>
    /// Standard .NET numeric format N0: group separators and no decimals, so 1234567.6 formats as
    /// 1,234,568 under the invariant culture.
    /// </summary>
    public static string NumberWithThousands => "N0";
    public static string OutputError => nameof(OutputError);
    public static string PerformanceResult => nameof(PerformanceResult);
    /// <summary>
    /// Anchored at the start, group 1 captures the leading run of digits: "1203 Sales" gives
    /// "1203", and text that does not start with a digit does not match.
    /// </summary>
    public static string RegexPattern => @"^(\d+)";
    public static string RowType => nameof(RowType);
    public static string SelectionLevel => nameof(SelectionLevel);
    public static string StatementType => nameof(StatementType);
    public static string SubsetsIncomeStatement => nameof(SubsetsIncomeStatement);
    public static string TotalRecords => nameof(TotalRecords);
    public static string Type => nameof(Type);
    public static string UntilTheDateOf => nameof(UntilTheDateOf);
    public static string WithOutDateUntil => nameof(WithOutDateUntil);
    /// <summary>
    /// Includes the leading dot, so it is appended straight to a file name: "Report" + XLSX gives
    /// "Report.xlsx".
    /// </summary>
    public static string XLSX => ".xlsx";
}
