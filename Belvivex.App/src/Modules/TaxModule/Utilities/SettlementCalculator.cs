using System;

using System.Collections.Generic;

using System.Linq;

using Belvivex.App.Modules.TaxModule.Enums;



namespace Belvivex.App.Modules.TaxModule.Utilities;



/// <summary>
/// Cap and Insp are the cash and credit shares. Tvop is the sum of line Vop values after flooring.
/// </summary>
public sealed record SettlementResult(double Tbill, double Tvam, double Tadis, double Cap, double Insp, double Tvop);



public static class SettlementCalculator

{

    /// <summary>
    /// محاسبه CAP، VOP و Insp و تخصیص سهم نقدی به ردیف‌ها
    /// </summary>
    public static SettlementResult CalculateAndAssign(
        TaxEnums.SettlementType setm,
        IReadOnlyList<ISettlementLine> lines, // ردیف‌ها؛ Cop و Vop هر ردیف مقداردهی می‌شود
        double? capInput = null,              // مقدار پرداخت نقدی کاربر
        double? inspInput = null,             // مقدار پرداخت مشروط کاربر
        double? pvInput = null,               // ورودی پیش‌پرداخت مشترک
        bool preferCap = true)                // True = اولویت نقد، False = اولویت نسیه
    {
        // ۱. جمع ستون‌های مالیاتی ردیف‌ها
        double tsstamRows = lines.Sum(c => c.Tsstam);
        double vamRows    = lines.Sum(c => c.Vam);
        double adisRows   = lines.Sum(c => c.Adis);

        // ۲. استثنای مالیاتی (Setm = 1 یا 2)
        // خروجی نقدی و مشروط هر دو صفر می‌شوند.
        if (setm == TaxEnums.SettlementType.NoSettlement ||
            setm == TaxEnums.SettlementType.NotApplicable)
        {
            // Exempt types clear every line's Cop and Vop and report zero cash, credit and Tvop.
            foreach (var p in lines)
            {
                p.SetVop(0);
                p.SetCop(0);
            }
            return new SettlementResult(tsstamRows, vamRows, adisRows, 0, 0, 0);
        }

        // ۳. حداکثر ظرفیت تسویه (amr) معادل صورتحساب منهای مالیات بر ارزش افزوده است
        double amr = tsstamRows - vamRows;
        // amr equals adisRows whenever each line's Tsstam is its Adis plus its Vam.
        double capVal, inspVal;

        // ۴. اعمال پیش‌پرداخت مشترک (PV) به نسبت مبلغ بعد از تخفیف
        if (pvInput.HasValue && pvInput.Value > 0)
        {
            // A positive PV overrides both cash and credit inputs, and its Adis share becomes
            // cash. Example: PV 1100 with Adis 1000 and Vam 100 gives cash 1000.
            capVal = (adisRows + vamRows > 0) ? Math.Floor(pvInput.Value * adisRows / (adisRows + vamRows)) : Math.Floor(pvInput.Value);

            if (capVal < 0) capVal = 0;
            if (capVal > amr) capVal = amr;
            inspVal = amr - capVal;
            if (inspVal < 0) inspVal = 0;
            if (inspVal > amr) inspVal = amr;
        }
        else if (preferCap && capInput.HasValue)
        {
            // اولویت نقد در فرآیند کسر مستقیم
            capVal = Clamp(capInput.Value, 0, amr);
            // Precedence is PV, then cash if preferCap, then credit, then cash, else all credit.
            // The other share is always amr minus the chosen one.
            inspVal = amr - capVal;
        }
        else if (inspInput.HasValue)
        {
            inspVal = Clamp(inspInput.Value, 0, amr);
            capVal = amr - inspVal;
        }
        else if (capInput.HasValue)
        {
            capVal = Clamp(capInput.Value, 0, amr);
            inspVal = amr - capVal;
        }
        else
        {
            capVal = 0; inspVal = amr; // پیش‌فرض: فروش نسیه (مشروط)
        }

        double capAmt = capVal;
        double inspAmt = inspVal;

        // ۵. توزیع سهم نقدی میان ردیف‌ها به نسبت مبلغ بعد از تخفیف
        if (adisRows > 0 && capAmt > 0)
        {
            // Cop is set for every line before any Vop. Each value is floored on its own, so the
            // sums can fall short of an exact split.
            foreach (var currentLine in lines)
            {
                double rowTsstam = currentLine.Tsstam;
                currentLine.SetCop(Math.Floor(rowTsstam * capAmt / adisRows));
            }
            foreach (var currentLine in lines)
            {
                double rowVam = currentLine.Vam;
                currentLine.SetVop(Math.Floor(rowVam * capAmt / adisRows));
            }
        }
        else
        {
            foreach (var p in lines)
            {
                p.SetVop(0);
                p.SetCop(0);
            }
        }

        // Summed after assignment so it matches the floored line values.
        double totalTvop = lines.Sum(c => c.Vop);
        return new SettlementResult(tsstamRows, vamRows, adisRows, capAmt, inspAmt, totalTvop);
    }

    /// <summary>
    /// گزارش جزئی تقسیم مالیات در پانل تفصیلی
    /// </summary>
   public static SettlementDisplayAmounts GetDisplayAmounts(TaxEnums.SettlementType setm, double tbill, double tvam, double cap = 0, double insp = 0, double tvop = 0)
    {
        if (setm == TaxEnums.SettlementType.NoSettlement || setm == TaxEnums.SettlementType.NotApplicable)
        {
            return new SettlementDisplayAmounts(0, 0, 0, 0, 0);
        }
        // Credit VAT is the VAT not covered by cash, never below zero. Example: Tvam 100 and Tvop
        // 50 give 50.
        var vatFromInsp = Math.Max(0, tvam - tvop);
        return new SettlementDisplayAmounts(cap + tvop, cap, tvop, insp, vatFromInsp);
    }
    private static double Clamp(double val, double min, double max)
    {
        // When max is below min, min is returned.
        return Math.Max(min, Math.Min(val, max));
    }
}
