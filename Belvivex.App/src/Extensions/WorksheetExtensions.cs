/*
 * Gives each worksheet activity type its display icon and color, and sorts types into manual or
 * automatic by their numeric value. It lists the manual types and translates a system document
 * type into the automatic activity type shown for it. Results of MapFromSystemDocType feed
 * naturally into GetIcon and GetColor. Values that no switch lists fall back to defaults rather
 * than throwing.
 */
using Belvivex.Core.Constants;

namespace Belvivex.App.Extensions
{
    public static class WorksheetExtensions
    {
        /// <summary>
        /// Any unlisted value, including Unknow, gets the clipboard icon. The two inventory types
        /// return two-symbol strings, so icon text width is not uniform.
        /// </summary>
        public static string GetIcon(this AppEnums.WorksheetActivityType type)
        {
            return type switch
            {
                // دستی
                AppEnums.WorksheetActivityType.Manual_Invoice => "📄",
                AppEnums.WorksheetActivityType.Manual_SettlementCheque => "🧾",
                AppEnums.WorksheetActivityType.Manual_FundClearance => "🏦",
                AppEnums.WorksheetActivityType.Manual_Payment => "📤",
                AppEnums.WorksheetActivityType.Manual_Receipt => "📥",
                AppEnums.WorksheetActivityType.Manual_OperationalAdjustment => "⚙️",

                // خودکار - مالی
                AppEnums.WorksheetActivityType.Auto_Invoice => "🔴",
                AppEnums.WorksheetActivityType.Auto_InvoiceReturn => "🟣",
                AppEnums.WorksheetActivityType.Auto_SettlementCheque => "🟠",
                AppEnums.WorksheetActivityType.Auto_SettlementChequeReturn => "🔶",
                AppEnums.WorksheetActivityType.Auto_FundClearance => "🟢",
                AppEnums.WorksheetActivityType.Auto_FundClearanceReturn => "🔵",

                // خودکار - انبار
                AppEnums.WorksheetActivityType.Auto_ReceiptInventory => "📥📦",
                AppEnums.WorksheetActivityType.Auto_ReceiptInventoryReturn => "📥📤",

                _ => "📋"
            };
        }

        /// <summary>
        /// Colors are not unique. IndianRed marks both Auto_InvoiceReturn and
        /// Auto_SettlementChequeReturn. SteelBlue marks Auto_Invoice and Auto_FundClearance.
        /// SeaGreen marks Auto_SettlementCheque and Auto_FundClearanceReturn. Color alone therefore
        /// cannot tell a type apart, and unlisted values get Black.
        /// </summary>
        public static Color GetColor(this AppEnums.WorksheetActivityType type)
        {
            return type switch
            {
                // دستی
                AppEnums.WorksheetActivityType.Manual_Invoice => Color.DarkGreen,
                AppEnums.WorksheetActivityType.Manual_SettlementCheque => Color.DarkBlue,
                AppEnums.WorksheetActivityType.Manual_FundClearance => Color.DarkOrange,
                AppEnums.WorksheetActivityType.Manual_Payment => Color.Gray,
                AppEnums.WorksheetActivityType.Manual_Receipt => Color.Purple,
                AppEnums.WorksheetActivityType.Manual_OperationalAdjustment => Color.DarkSlateBlue,

                // خودکار - مالی
                AppEnums.WorksheetActivityType.Auto_Invoice => Color.SteelBlue,
                AppEnums.WorksheetActivityType.Auto_InvoiceReturn => Color.IndianRed,
                AppEnums.WorksheetActivityType.Auto_SettlementCheque => Color.SeaGreen,
                AppEnums.WorksheetActivityType.Auto_SettlementChequeReturn => Color.IndianRed,
                AppEnums.WorksheetActivityType.Auto_FundClearance => Color.SteelBlue,
                AppEnums.WorksheetActivityType.Auto_FundClearanceReturn => Color.SeaGreen,

                // خودکار - انبار
                AppEnums.WorksheetActivityType.Auto_ReceiptInventory => Color.DarkRed,
                AppEnums.WorksheetActivityType.Auto_ReceiptInventoryReturn => Color.SlateGray,

                _ => Color.Black
            };
        }

        /// <summary>
        /// Decided by the numeric value 1 to 9 inclusive, not by the member name. A value of 0 or
        /// below is neither manual nor automatic.
        /// </summary>
        public static bool IsManualType(this AppEnums.WorksheetActivityType type)
        {
            return (int)type >= 1 && (int)type <= 9;
        }

        /// <summary>
        /// Every value from 10 upward counts as automatic, whatever its name.
        /// </summary>
        public static bool IsAutomaticType(this AppEnums.WorksheetActivityType type)
        {
            return (int)type >= 10;
        }

        /// <summary>
        /// Builds a new six-item list on each call, so a caller can change its copy without
        /// affecting later calls.
        /// </summary>
        public static List<AppEnums.WorksheetActivityType> GetManualTypes()
            => new()
            {
                AppEnums.WorksheetActivityType.Manual_Invoice,
                AppEnums.WorksheetActivityType.Manual_SettlementCheque,
                AppEnums.WorksheetActivityType.Manual_FundClearance,
                AppEnums.WorksheetActivityType.Manual_Payment,
                AppEnums.WorksheetActivityType.Manual_Receipt,
                AppEnums.WorksheetActivityType.Manual_OperationalAdjustment
            };

        /// <summary>
        /// Several document types collapse onto one activity type; for example, FinSalesInvoice and
        /// FinSalesReturn both give Auto_Invoice. Any document type not listed gives Unknow, which
        /// GetIcon and GetColor then show with their default icon and Black.
        /// </summary>
        public static AppEnums.WorksheetActivityType MapFromSystemDocType(this AppEnums.SystemDocType docType)
        {
            return docType switch
            {
                AppEnums.SystemDocType.FinSalesInvoice => AppEnums.WorksheetActivityType.Auto_Invoice,
                AppEnums.SystemDocType.FinSalesReturn => AppEnums.WorksheetActivityType.Auto_Invoice,
                AppEnums.SystemDocType.FinSettlementCheck => AppEnums.WorksheetActivityType.Auto_InvoiceReturn,
                AppEnums.SystemDocType.FinSettlementCheckReturn => AppEnums.WorksheetActivityType.Auto_InvoiceReturn,
                AppEnums.SystemDocType.FinSupplierInvoice => AppEnums.WorksheetActivityType.Auto_SettlementCheque,
                AppEnums.SystemDocType.FinSupplementaryDocument => AppEnums.WorksheetActivityType.Auto_SettlementCheque,
                AppEnums.SystemDocType.FinSalesCLearance => AppEnums.WorksheetActivityType.Auto_SettlementCheque,
                AppEnums.SystemDocType.FinPaymentOrder => AppEnums.WorksheetActivityType.Auto_SettlementCheque,
                AppEnums.SystemDocType.FinReceiptVoucher => AppEnums.WorksheetActivityType.Auto_SettlementCheque,
                AppEnums.SystemDocType.FinCheque => AppEnums.WorksheetActivityType.Auto_SettlementCheque,
                AppEnums.SystemDocType.FinCreditCard => AppEnums.WorksheetActivityType.Auto_SettlementChequeReturn,
                AppEnums.SystemDocType.FinBank => AppEnums.WorksheetActivityType.Auto_SettlementChequeReturn,
                AppEnums.SystemDocType.FinCash => AppEnums.WorksheetActivityType.Auto_SettlementChequeReturn,
                AppEnums.SystemDocType.InvRequestForPurchase => AppEnums.WorksheetActivityType.Auto_FundClearance,
                AppEnums.SystemDocType.InvPermanentReceipt => AppEnums.WorksheetActivityType.Auto_FundClearanceReturn,
                AppEnums.SystemDocType.InvRequestForWithdrawal => AppEnums.WorksheetActivityType.Auto_FundClearanceReturn,
                AppEnums.SystemDocType.InvPermanentExit => AppEnums.WorksheetActivityType.Auto_ReceiptInventory,
                AppEnums.SystemDocType.InvTemporaryReceipt => AppEnums.WorksheetActivityType.Auto_ReceiptInventory,
                AppEnums.SystemDocType.InvPermanentReturn => AppEnums.WorksheetActivityType.Auto_ReceiptInventoryReturn,
                AppEnums.SystemDocType.InvConsignmentPermanentReceipt => AppEnums.WorksheetActivityType.Auto_ReceiptInventory,
                AppEnums.SystemDocType.InvTemporaryExit => AppEnums.WorksheetActivityType.Auto_ReceiptInventoryReturn,
                AppEnums.SystemDocType.InvTemporaryReturn => AppEnums.WorksheetActivityType.Auto_FundClearanceReturn,
                AppEnums.SystemDocType.InvConsignmentPermanentExit => AppEnums.WorksheetActivityType.Auto_ReceiptInventory,
                _ => AppEnums.WorksheetActivityType.Unknow
            };
        }
    }
}
