namespace Belvivex.App.Resources;

/// <summary>
/// Text table Resource: the entries of the sales reports (FrmSettlementsMaturityReport); each returns its own name.
/// </summary>
internal static partial class Resource
{
    public static string AverageMaturityDays => nameof(AverageMaturityDays);
    public static string Confirm => nameof(Confirm);
    public static string DataGridSetup => nameof(DataGridSetup);
    public static string Day => nameof(Day);
    public static string DayPeriod => nameof(DayPeriod);
    public static string DocDate => nameof(DocDate);
    public static string EndDate => nameof(EndDate);
    public static string Error => nameof(Error);
    public static string ErrorInInitializingForm => nameof(ErrorInInitializingForm);
    public static string ErrorLoadingForm => nameof(ErrorLoadingForm);
    public static string ErrorLoadingReport => nameof(ErrorLoadingReport);
    public static string ErrorOnExportToExcel => nameof(ErrorOnExportToExcel);
    public static string ErrorOnExportToPDF => nameof(ErrorOnExportToPDF);
    public static string Filter => nameof(Filter);
    public static string InvalidRecordNumber => nameof(InvalidRecordNumber);
    public static string Load => nameof(Load);
    public static string LoadReportForm => nameof(LoadReportForm);
    public static string Loading => nameof(Loading);
    public static string LoadingPayableInvoices => nameof(LoadingPayableInvoices);
    public static string MaturityDays => nameof(MaturityDays);
    public static string MaturityTotalAmount => nameof(MaturityTotalAmount);
    public static string Message => nameof(Message);
    public static string MonthPeriod => nameof(MonthPeriod);
    public static string NoExportData => nameof(NoExportData);
    public static string NotAvailable => nameof(NotAvailable);
    public static string OperationType => nameof(OperationType);
    public static string PayableFAccountCode => nameof(PayableFAccountCode);
    public static string PayableFAccountName => nameof(PayableFAccountName);
    public static string PayableInvoiceDocNo => nameof(PayableInvoiceDocNo);
    public static string Period => nameof(Period);
    public static string PeriodType => nameof(PeriodType);
    public static string PersonProfileRptTabTitle => nameof(PersonProfileRptTabTitle);
    public static string ProcessingData => nameof(ProcessingData);
    public static string ReceivableAmount => nameof(ReceivableAmount);
    public static string RecordNotFound => nameof(RecordNotFound);
    public static string RemainingAmount => nameof(RemainingAmount);
    public static string Row => nameof(Row);
    public static string SPPeriodReportTitle => nameof(SPPeriodReportTitle);
    public static string SPSettlements => nameof(SPSettlements);
    public static string SPYearLabel => nameof(SPYearLabel);
    public static string SeasonPeriod => nameof(SeasonPeriod);
    public static string SelectDay => nameof(SelectDay);
    public static string SelectMonth => nameof(SelectMonth);
    public static string SelectSeason => nameof(SelectSeason);
    public static string SelectWeek => nameof(SelectWeek);
    public static string SelectYear => nameof(SelectYear);
    public static string SettlementCalculation => nameof(SettlementCalculation);
    public static string SettlementsMaturityReport => nameof(SettlementsMaturityReport);
    public static string Show => nameof(Show);
    public static string WeekPeriod => nameof(WeekPeriod);
    public static string YearPeriod => nameof(YearPeriod);
}
