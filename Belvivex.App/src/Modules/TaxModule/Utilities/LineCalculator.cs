using System;

namespace Belvivex.App.Modules.TaxModule.Utilities;



public static class LineCalculator

{

    /// <summary>

    /// محاسبه مبالغ ردیف بر اساس:

    /// - Am

    /// - Fee

    /// - Dis

    /// - Vra

    /// </summary>

    public static LineAmounts Calculate(

        double am,

        double fee,

        double dis,

        double vra)

    {

        // 1. مبلغ کالا

        double prdis = Math.Floor(am * fee);



        // 2. تخفیف ردیف

        if (dis < 0) dis = 0;

        // Discount is kept within 0 to prdis, so adis is never negative. Example: am 3, fee
        // 1000.5, dis 500, vra 9 give prdis 3001, adis 2501, vam 225 and tsstam 2726.
        if (dis > prdis) dis = prdis;



        // 3. مبلغ بعد از تخفیف

        double adis = prdis - dis;



        // 4. مالیات بر ارزش افزوده ردیف

        double vam = Math.Floor(adis * vra / 100);



        // 5. مبلغ کل ردیف

        double tsstam = adis + vam;



        return new LineAmounts(

            Prdis: prdis,

            Dis: dis,

            Adis: adis,

            Vam: vam,

            Tsstam: tsstam

        );

    }

}
