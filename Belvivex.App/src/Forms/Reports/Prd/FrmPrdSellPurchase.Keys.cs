namespace Belvivex.App.Forms.Reports.Prd
{
    public partial class FrmPrdSellPurchase
    {
        /// <summary>Report permissions of the product sale/purchase report.</summary>
        private enum Permission
        {
            PrintReportToExcel,
            PrintReportToPDF,
            ProfilePoint,
            SellReportMgr,
            BuyReportMgr,
            SellBackReportMgr,
            BuyBackReportMgr
        }

        /// <summary>Turns a report permission into the key checked by the permission service.</summary>
        private static class PermissionKey
        {
            public static string GetPermissionNumber(Permission permission) => "PrdSellPurchase." + permission;
        }

        /// <summary>Cell alignment of a report column; MiddleLeft marks the numeric columns.</summary>
        private enum ColumnTypeAlign
        {
            Center,
            MiddleRight,
            MiddleLeft
        }
    }
}
