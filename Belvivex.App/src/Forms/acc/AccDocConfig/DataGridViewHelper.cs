/*
 * Holds column name strings in the nested ColumnName class, each returning its own identifier via
 * nameof. Because both classes are partial, other declarations can add members to the same
 * classes.
 */
namespace Belvivex.App.Forms.acc.AccDocConfig;

/// <summary>
/// Column captions of the document config list (FrmAccDocConfigList); each entry returns its own name.
/// </summary>
internal static partial class DataGridViewHelper
{
    internal static partial class ColumnName
    {
        public static string AccDocTypeId => nameof(AccDocTypeId);
        public static string AmountField => nameof(AmountField);
        public static string ChartOfAccountId => nameof(ChartOfAccountId);
        public static string FloatAccountSourceField => nameof(FloatAccountSourceField);
        public static string IsActive => nameof(IsActive);
        public static string IsOptional => nameof(IsOptional);
        public static string IsSystem => nameof(IsSystem);
        public static string ItemName => nameof(ItemName);
        /// <summary>
        /// Returns "RowId". Like its neighbors, the value follows the identifier, so renaming it
        /// changes the column name handed out.
        /// </summary>
        public static string RowId => nameof(RowId);
        public static string SideType => nameof(SideType);
        public static string SortIndex => nameof(SortIndex);
        public static string TecCode => nameof(TecCode);
        public static string UseFloatAccount => nameof(UseFloatAccount);
    }
}
