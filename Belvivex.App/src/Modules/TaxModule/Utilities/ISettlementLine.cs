namespace Belvivex.App.Modules.TaxModule.Utilities;

/// <summary>
/// A goods/service line as SettlementCalculator sees it: its amounts, and the cash (cop) and
/// VAT (vop) shares of the payment that the calculator assigns back to it.
/// </summary>
public interface ISettlementLine
{
    double Vam { get; }
    double Adis { get; }
    double Tsstam { get; }
    double Vop { get; }
    double Cop { get; }
    void SetVop(double value);
    void SetCop(double value);
}
