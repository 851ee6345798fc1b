/*
 * Gives a new list of operation type ids allowed per stock flow direction.
 */
using System.Collections.Generic;
using Belvivex.Core.Constants;

namespace Belvivex.App.Forms.stk;

public static class StockOpTypeHelper
{
    public static List<long> GetAllowedIds(AppEnums.StockFlowType flowType)
    {
        // Any flow other than IN gets the second list.
        return flowType == AppEnums.StockFlowType.IN
            ? new List<long> { 1, 4, 5, 6 }
            : new List<long> { 11, 12, 13, 16, 17 };
    }
}
