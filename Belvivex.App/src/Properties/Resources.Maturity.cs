/*
 * Supplies the order maturity calculator's labels, messages and number formats as static
 * properties whose values are fixed in code, not looked up in a stored resource.
 */
namespace Belvivex.App.Properties
{
    /// <summary>
    /// Texts FrmOrderMaturityCalculator.RowsAndSuggestions.cs reads from the resource table;
    /// as the program's other text tables, each returns its own name, except the number format and the
    /// thousands separator that the code formats and parses with.
    /// </summary>
    internal partial class Resources
    {
        /// <summary>
        /// A custom format with group separators and no decimal places: formatting 1234567.6 rounds
        /// to whole units and gives 1,234,568 under a culture whose group separator is a comma.
        /// </summary>
        internal static string CurrencyFormat => "#,0";
        /// <summary>
        /// A literal comma that does not depend on the current culture; text such as 1,234,568,
        /// formatted with CurrencyFormat under a comma-grouping culture, has this character between
        /// each group of three digits.
        /// </summary>
        internal static string Comma => ",";
        /// <summary>
        /// From here on, each text equals its property name through nameof, so Cancel shows the
        /// word Cancel and renaming a property also changes what the user sees. The prefix and
        /// suffix entries are plain words as well, with no spacing or placeholders of their own.
        /// </summary>
        internal static string Cancel => nameof(Cancel);
        internal static string PaymentType => nameof(PaymentType);
        internal static string MessageTitleInformation => nameof(MessageTitleInformation);
        internal static string NoRemainingToCalculate => nameof(NoRemainingToCalculate);
        internal static string NoCalculation => nameof(NoCalculation);
        internal static string AmountMustBePositive => nameof(AmountMustBePositive);
        internal static string AmountCannotBeGreaterThanRemaining => nameof(AmountCannotBeGreaterThanRemaining);
        internal static string AutoSuggestedMaturityPrefix => nameof(AutoSuggestedMaturityPrefix);
        internal static string MaturityAddRowDialogTitle => nameof(MaturityAddRowDialogTitle);
        internal static string MaturityBalancedStatus => nameof(MaturityBalancedStatus);
        internal static string MaturityDialogAmountLabel => nameof(MaturityDialogAmountLabel);
        internal static string MaturityDialogApplyButton => nameof(MaturityDialogApplyButton);
        internal static string MaturityDialogCurrentDateButton => nameof(MaturityDialogCurrentDateButton);
        internal static string MaturityDialogDescriptionLabel => nameof(MaturityDialogDescriptionLabel);
        internal static string MaturityDialogTypeLabel => nameof(MaturityDialogTypeLabel);
        internal static string MaturityDialogValueLabel => nameof(MaturityDialogValueLabel);
        internal static string MaturityDifferenceStatusPrefix => nameof(MaturityDifferenceStatusPrefix);
        internal static string MaturityDifferenceStatusSuffix => nameof(MaturityDifferenceStatusSuffix);
        internal static string MaturityManualAdjustmentPrefix => nameof(MaturityManualAdjustmentPrefix);
        internal static string SuggestionCalculateButton => nameof(SuggestionCalculateButton);
        internal static string SuggestionIntervalDaysLabel => nameof(SuggestionIntervalDaysLabel);
        internal static string SuggestionNewSecurityCountLabel => nameof(SuggestionNewSecurityCountLabel);
        internal static string SuggestionRemainingAmountLabel => nameof(SuggestionRemainingAmountLabel);
        internal static string SuggestionSetupDialogTitle => nameof(SuggestionSetupDialogTitle);
        internal static string SuggestionTargetDaysLabel => nameof(SuggestionTargetDaysLabel);
    }
}
