/*
 * Immutable record of the five amounts LineCalculator.Calculate computes for one line.
 */
namespace Belvivex.App.Modules.TaxModule.Utilities;



public sealed record LineAmounts(

    double Prdis,

    double Dis,

    double Adis,

    double Vam,

    double Tsstam

);
