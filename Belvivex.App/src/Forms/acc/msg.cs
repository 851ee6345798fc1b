/*
 * Holds message keys in two groups, AppMsg and DBException, and every entry returns exactly its
 * own identifier through nameof. No text or translation is stored here, so the returned string is
 * always the member name. Renaming a member therefore changes the value any caller receives.
 */
namespace Belvivex.App.Forms.acc;

/// <summary>
/// Message table of the accounting document form (FrmAccDoc.Save.cs); each entry returns its own name.
/// </summary>
internal static partial class msg
{
    internal static partial class AppMsg
    {
        /// <summary>
        /// Error returns "Error" and Informing returns "Informing", so each value tracks the name
        /// automatically.
        /// </summary>
        public static string Error => nameof(Error);
        public static string Informing => nameof(Informing);
        /// <summary>
        /// This is a method, unlike its neighbours, so callers must write RecordSaveSuccessfully()
        /// with parentheses; it still returns just its own name.
        /// </summary>
        public static string RecordSaveSuccessfully() => nameof(RecordSaveSuccessfully);
    }
    internal static partial class DBException
    {
        /// <summary>
        /// Each DBException entry returns its identifier with its spelling as written, so
        /// BranchNotFund returns "BranchNotFund".
        /// </summary>
        public static string AccountingDoc => nameof(AccountingDoc);
        public static string AccountingDocDetail => nameof(AccountingDocDetail);
        public static string AccountingHeadDetails => nameof(AccountingHeadDetails);
        public static string Branch => nameof(Branch);
        public static string BranchNotFund => nameof(BranchNotFund);
        public static string CancelIndicator => nameof(CancelIndicator);
        public static string Company => nameof(Company);
        public static string CompanyNotFund => nameof(CompanyNotFund);
        public static string DuplicateNumOfAccountingDoc => nameof(DuplicateNumOfAccountingDoc);
        public static string FiscalYear => nameof(FiscalYear);
        public static string FiscalYearNotFund => nameof(FiscalYearNotFund);
        public static string FloatAccountingDetail => nameof(FloatAccountingDetail);
        public static string FloatAccountingType => nameof(FloatAccountingType);
        public static string FloatAccountingTypeDetail => nameof(FloatAccountingTypeDetail);
        public static string NotFoundTypeOfAccountingDoc => nameof(NotFoundTypeOfAccountingDoc);
        public static string NumOfAccountingDoc => nameof(NumOfAccountingDoc);
        public static string OccurErrorInSaveAccountingDoc => nameof(OccurErrorInSaveAccountingDoc);
        public static string TypeOfAccountingDoc => nameof(TypeOfAccountingDoc);
    }
}
