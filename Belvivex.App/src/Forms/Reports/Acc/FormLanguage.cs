/*
 * Gives the float account turnover form, and the shared message and print code, their text keys
 * through nested static classes. Principal holds the general keys, and FloatTurnoverForm,
 * MessageBox and PrintModule each group the keys of one scope. Every property computes its value
 * on each read and stores nothing. The partial modifiers let other declarations add entries to
 * these same nested classes, and the compiler rejects two entries with one name in one class.
 */
namespace Belvivex.App.Forms.Reports.Acc;

/// <summary>
/// Text table of FrmFloatAccountTurnover.cs; each entry returns its own name.
/// </summary>
internal static partial class FormLanguage
{
    internal static partial class Principal
    {
        public static string ErrorMessage => nameof(ErrorMessage);
        internal static partial class FloatTurnoverForm
        {
            /// <summary>
            /// nameof yields only the simple name, so Principal.FloatTurnoverForm.Credit returns
            /// "Credit", the same string a Credit entry in any other class here would return; the
            /// nesting never reaches the value.
            /// </summary>
            public static string Count => nameof(Count);
            public static string Credit => nameof(Credit);
            public static string Creditor => nameof(Creditor);
            public static string Debit => nameof(Debit);
            public static string Debitor => nameof(Debitor);
            public static string DocNo => nameof(DocNo);
            public static string DocumentDate => nameof(DocumentDate);
            public static string DocumentDescription => nameof(DocumentDescription);
            public static string DocumentId => nameof(DocumentId);
            public static string DocumentType => nameof(DocumentType);
            public static string ErrorInGettingDataMessage => nameof(ErrorInGettingDataMessage);
            public static string ErrorInGettingSalesAndPurchasesList => nameof(ErrorInGettingSalesAndPurchasesList);
            public static string ErrorInSavingTheReport => nameof(ErrorInSavingTheReport);
            public static string FloatAccountNotFounded => nameof(FloatAccountNotFounded);
            public static string FloatTurnoverFileName => nameof(FloatTurnoverFileName);
            public static string FloatTurnoverReport => nameof(FloatTurnoverReport);
            public static string LegalPersons => nameof(LegalPersons);
            public static string LoadingFloatAccountError => nameof(LoadingFloatAccountError);
            public static string NoData => nameof(NoData);
            public static string NoDebitorAndCreditor => nameof(NoDebitorAndCreditor);
            public static string NoDebitorAndCreditorStatus => nameof(NoDebitorAndCreditorStatus);
            public static string ReadingData => nameof(ReadingData);
            public static string Remain => nameof(Remain);
            public static string RemainStatus => nameof(RemainStatus);
            public static string RemainType => nameof(RemainType);
            /// <summary>
            /// The value is the property name exactly as spelled, so correcting the spelling would
            /// also change the key text that any lookup matches.
            /// </summary>
            public static string SaveingInExcelError => nameof(SaveingInExcelError);
            public static string SelectingPersonError => nameof(SelectingPersonError);
            public static string StartRemain => nameof(StartRemain);
            public static string Title => nameof(Title);
        }
        public static string Information => nameof(Information);
        internal static partial class MessageBox
        {
            public static string NotFoundData => nameof(NotFoundData);
        }
        internal static partial class PrintModule
        {
            public static string SaveReportFilterValueTitle => nameof(SaveReportFilterValueTitle);
        }
    }
}
