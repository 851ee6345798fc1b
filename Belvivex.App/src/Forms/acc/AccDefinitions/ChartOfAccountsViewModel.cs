/*
 * Flattens a ChartOfAccounts entity into a grid row. The second constructor copies the stored
 * fields, numbers the row from its list index, and derives display-only values from navigation
 * properties and enum descriptions. A null navigation or type code becomes an empty string rather
 * than null, so the text columns of a row built this way never hold null.
 */
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Forms.Acc.AccDefinitions
{
    /// <summary>
    /// One account of the chart of accounts list (FrmChartOfAccountList); the grid binds its
    /// columns by these property names.
    /// </summary>
    public class ChartOfAccountsViewModel
    {
        /// <summary>
        /// Leaves every property at its default, so string properties stay null here, unlike rows
        /// built from an account.
        /// </summary>
        public ChartOfAccountsViewModel() { }

        /// <summary>Builds the row of an account; index is its 0-based position in the list.</summary>
        public ChartOfAccountsViewModel(ChartOfAccounts account, int index)
        {
            Id = account.Id;
            Code = account.Code;
            SortIndex = account.SortIndex;
            Key = account.Key;
            Name = account.Name;
            NameEnglish = account.NameEnglish;
            Description = account.Description;
            ParentId = account.ParentId;
            Level = account.Level;
            FullPath = account.FullPath;
            IsActive = account.IsActive;
            IsBalanceSheet = account.IsBalanceSheet;
            BalanceSheetType = account.BalanceSheetType;
            IsIncomeStatement = account.IsIncomeStatement;
            IncomeStatementType = account.IncomeStatementType;
            InsertedBy = account.InsertedBy;
            UpdatedBy = account.UpdatedBy;
            InsertServerDateTime = account.InsertServerDateTime;
            UpdateServerDateTime = account.UpdateServerDateTime;
            UpdateVersion = account.UpdateVersion;
            UniqueId = account.UniqueId;
            // Turns the 0-based index into a 1-based row number: index 0 gives 1, index 9 gives
            // 10.
            RowNumber = index + 1;
            Parent_Code = account.Parent?.Code ?? string.Empty;
            // True only when InverseParent holds at least one child at construction time; a null
            // or empty collection gives false.
            IsParent = account.InverseParent != null && account.InverseParent.Count > 0;
            InsertedByUser = account.InsertedByNavigation?.Name ?? string.Empty;
            UpdatedByUser = account.UpdatedByNavigation?.Name ?? string.Empty;
            // A null type gives an empty title. Otherwise the int code is widened to long, the
            // argument type GetDescription takes here, and is looked up as a BalanceSheetType
            // value.
            BalanceSheetTypeTitle = account.BalanceSheetType == null ? string.Empty
                : AppEnumHelper.GetDescription<AppEnums.BalanceSheetType>((long)account.BalanceSheetType.Value);
            // Same rule as the balance sheet title, applied to IncomeStatementType.
            IncomeStatementTypeTitle = account.IncomeStatementType == null ? string.Empty
                : AppEnumHelper.GetDescription<AppEnums.IncomeStatementType>((long)account.IncomeStatementType.Value);
        }

        public long Id { get; set; }
        public int RowNumber { get; set; }
        public string Code { get; set; }
        public long SortIndex { get; set; }
        public string Key { get; set; }
        public string Name { get; set; }
        public string NameEnglish { get; set; }
        public string Description { get; set; }
        public long? ParentId { get; set; }
        public string Parent_Code { get; set; }
        public bool IsParent { get; set; }
        public int Level { get; set; }
        public string FullPath { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Shown as a check box next to the status columns.</summary>
        public bool IsActiveTitle => IsActive;
        public bool IsBalanceSheet { get; set; }
        public int? BalanceSheetType { get; set; }
        public string BalanceSheetTypeTitle { get; set; }
        public bool IsIncomeStatement { get; set; }
        public int? IncomeStatementType { get; set; }
        public string IncomeStatementTypeTitle { get; set; }
        public long? InsertedBy { get; set; }
        public long? UpdatedBy { get; set; }
        public string InsertedByUser { get; set; }
        public string UpdatedByUser { get; set; }
        public DateTime? InsertServerDateTime { get; set; }
        public DateTime? UpdateServerDateTime { get; set; }
        public int UpdateVersion { get; set; }
        public Guid UniqueId { get; set; }
    }
}
