/*
 * Loads one receipt along with the names of its linked users. It checks the print settings for the
 * creator's user type against the receipt's print log. It then either refuses with a message or
 * returns a flat dictionary of receipt fields, print history and the settings used. One context
 * serves two read-only queries: first the receipt with its joins, then its log rows. Refusals come
 * in a fixed order: bad id, missing receipt, printing disabled for the user type, then the legacy
 * and maximum-count checks, which apply only to a receipt printed before.
 */
using Belvivex.Core.Configuration;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Modules.PrintModule.Services;

public partial class ReportDataService : IReportDataService
{
    /// <summary>
    /// Retrieves receipt data based on the receipt ID, applies configured print guard settings,
    /// and returns a result containing receipt information and print history.
    /// </summary>
    /// <param name="receiptId">Receipt identifier.</param>
    /// <returns>Report result containing receipt and settings data.</returns>
    public async Task<ReportResult> GetReceiptDataAsync(long receiptId)
    {
        // Zero and negative ids fail before any context is created, so they never reach the
        // database.
        if (receiptId <= 0)
            return new ReportResult
            {
                Success = false,
                ErrorMessage = "Invalid receipt id."
            };

        // The context is disposed when the method returns, and both the receipt query and the log
        // query run on it.
        using var ctx = new DBContext();

        // Each user join is a group join followed by DefaultIfEmpty, which makes it a left join. A
        // receipt is still found when its creator, trader, outgoing branch, incoming branch or
        // driver code matches no user, and that user's columns then come back null. If a code
        // matches several user rows the result rows multiply, and FirstOrDefaultAsync keeps one of
        // them with no ordering given.
        var data = await (
            from Z in ctx.Receipt.AsNoTracking()
            join R in ctx.User.AsNoTracking()
                on Z.ReceiptCreatedBy equals R.UserCode into Rs
            from RZ in Rs.DefaultIfEmpty()

            join TI in ctx.User.AsNoTracking()
                on Z.ReceiptTraderId equals TI.UserCode into Tis
            from TIU in Tis.DefaultIfEmpty()

            join O in ctx.User.AsNoTracking()
                on Z.ReceiptOutGoingBranch equals O.UserCode into Os
            from OU in Os.DefaultIfEmpty()

            join S in ctx.User.AsNoTracking()
                on Z.ReceiptIncomingBranch equals S.UserCode into Ss
            from SU in Ss.DefaultIfEmpty()

            join D in ctx.User.AsNoTracking()
                on Z.ReceiptDriverId equals D.UserCode into Ds
            from DU in Ds.DefaultIfEmpty()

            select new
            {
                // TraderNames is set to null when no trader row joined, while DriverNames has no
                // such check on the driver row.
                Receipt = Z,
                RZ.UserFirstName,
                RZ.UserSecondName,
                RZ.UserMobileNumber,
                RZ.UserAddress,
                TraderFirstName = TIU.UserFirstName,
                TraderSecondName = TIU.UserSecondName,
                TraderMobileNumber = TIU.UserMobileNumber,
                TraderAddress = TIU.UserAddress,
                TraderNames = (TIU == null)
                    ? null
                    : (TIU.UserFirstName + " " + TIU.UserSecondName),

                OutName = OU.UserFullName,
                SourceEntityName = SU.UserFullName,

                DriverNames = (DU.UserFirstName + " " + DU.UserSecondName),
                DriverMobile = DU.UserMobileNumber
            }
        )
        .FirstOrDefaultAsync(x => x.Receipt.ReceiptId == receiptId);

        // An id that passed the range check but matches no receipt returns a failure result rather
        // than throwing.
        if (data == null)
            return new ReportResult
            {
                Success = false,
                ErrorMessage = "Receipt not found."
            };

        var settings = Config.ReceiptUserTypeSettings;
        
        // A receipt with no creator user type is looked up under key 0, so it prints only if the
        // settings hold an entry for 0.
        var userType = (byte)(data.Receipt.ReceiptCreatedUserType ?? 0);

        // A user type missing from the settings is refused just like one whose PrintEnabled is
        // false, so setting is found and enabled past this point.
        if (!settings.TryGetValue(userType, out var setting) || !setting.PrintEnabled)
            return new ReportResult
            {
                Success = false,
                ErrorMessage = "Printing is not enabled for this user type."
            };

        // Only calendar dates in local time are compared below, so the time of day never matters.
        var today = DateTime.Now.Date;
        // A receipt without a transaction date becomes DateTime.MinValue, so it always counts as a
        // past-day receipt.
        var receiptDate = data.Receipt.ReceiptTransactionDate ?? DateTime.MinValue;

        var isPastDay = receiptDate.Date < today;

        // Each log row counts as one earlier print, and newest-first ordering makes First() the
        // most recent print.
        var logs = await ctx.ReceiptLog
            .AsNoTracking()
            .Where(x => x.ReceiptId == receiptId)
            .OrderByDescending(x => x.ReceiptLogCreatedDate)
            .Select(x => new
            {
                x.ReceiptLogCreatedDate,
                x.ReceiptLogCreatedBy,
                x.ReceiptLogCreatedUserType,
                x.ReceiptLogCreatedAtStation,
                x.ReceiptLogComment
            })
            .ToListAsync();

        // For example, three log rows give printCount 3 and hasPrinted true.
        var printCount = logs.Count;
        var hasPrinted = printCount > 0;

        // A receipt with no log rows skips every check below, so its first print is allowed
        // whatever its date or the count limits.
        if (hasPrinted)
        {
            var lastPrint = logs.First();

            // The free allowance is counted against earlier prints. With AllowFreePrint true and
            // FreePrintLimit 3, three earlier prints are still free and skip both checks below.
            // Four earlier prints are not free, and the checks then apply.
            var isFreePrint = setting.AllowFreePrint && printCount <= setting.FreePrintLimit;

            if (!isFreePrint)
            {
                // A receipt from an earlier day, or one last printed before today, is a reprint:
                // it needs legacy printing allowed, and the maximum count below holds for it too.
                var mustReprint = isPastDay || lastPrint.ReceiptLogCreatedDate.Date < today;

                // With legacy printing allowed, a reprint goes on to the count check. Without it,
                // only a receipt dated today and last printed today can continue.
                if (!setting.AllowLegacyPrint && mustReprint)
                {
                    return new ReportResult
                    {
                        Success = false,
                        ErrorMessage = "Legacy printing is not allowed."
                    };
                }

                // Earlier prints are compared with the maximum. With MaxPrintCount 5, five earlier
                // prints are refused and four pass. A maximum of 0 refuses every non-free reprint.
                if (printCount >= setting.MaxPrintCount)
                {
                    // This failure carries the current count and the approval flag, so the caller
                    // can show them without another query.
                    return new ReportResult
                    {
                        Success = false,
                        ErrorMessage =
                            $"Maximum print limit ({setting.MaxPrintCount}) reached for this receipt.",
                        Data = new Dictionary<string, object>
                        {
                            ["PrintCount"] = printCount,
                            ["RequiresApproval"] = setting.RequiresApproval
                        }
                    };
                }
            }
        }

        // The success result repeats the settings values alongside the receipt so the caller can
        // apply them. The LastPrinted fields are null when there is no log, and AccessToken holds
        // the same value as QrCode.
        return new ReportResult
        {
            Success = true,
            ErrorMessage = null,
            Data = new Dictionary<string, object>
            {
                // RECEIPT
                ["ReceiptId"] = data.Receipt.ReceiptId,
                ["ReceiptNumber"] = data.Receipt.ReceiptNumber,
                ["ReceiptDate"] = data.Receipt.ReceiptTransactionDate,
                ["TotalAmount"] = data.Receipt.ReceiptTransactionTotalAmount,

                ["SourceEntity"] = data.Receipt.ReceiptIncomingBranch,
                ["SourceEntityName"] = data.SourceEntityName,

                ["OutEntity"] = data.Receipt.ReceiptOutGoingBranch,
                ["OutEntityName"] = data.OutName,

                ["DriverId"] = data.Receipt.ReceiptDriverId,
                ["DriverNames"] = data.DriverNames,
                ["DriverMobile"] = data.DriverMobile,

                ["TraderId"] = data.Receipt.ReceiptTraderId,
                ["TraderNames"] = data.TraderNames,

                ["TraderFirstName"] = data.TraderFirstName,
                ["TraderSecondName"] = data.TraderSecondName,
                ["TraderPhone"] = data.TraderMobileNumber,
                ["TraderAddress"] = data.TraderAddress,

                ["DriverLicense"] = data.Receipt.ReceiptDriverLicense,
                ["ExpiryDate"] = data.Receipt.ReceiptLicenseExpiryDate,
                ["ExpiryPlate"] = data.Receipt.ReceiptLicensePlateExpiryDate,
                ["PlateNumber"] = data.Receipt.ReceiptPlateNumber,
                ["Trailers"] = data.Receipt.ReceiptTrailerPlateNumber,

                ["CargoAgent"] = data.Receipt.ReceiptCargoAgent,
                ["ReceiptRemarks"] = data.Receipt.ReceiptRemarks,

                ["Status"] = data.Receipt.ReceiptTransactionStatus,
                ["CreatedBy"] = data.Receipt.ReceiptCreatedBy,
                ["SalesTerminal"] = data.Receipt.ReceiptSalesTerminal,

                ["ChargeType"] = data.Receipt.ReceiptChargeType,
                ["NominationComment"] = data.Receipt.ReceiptTransactionComment,
                ["ExtraCharges"] = data.Receipt.ReceiptTransactionExtraCharges,
                ["AmountPayable"] = data.Receipt.ReceiptTransactionAmountPayable,

                ["IsPrepaid"] = data.Receipt.ReceiptTransactionPrepaidStatus,
                ["IsPostpaid"] = data.Receipt.ReceiptTransactionPostpaidStatus,
                ["ReceiptConsigneeId"] = data.Receipt.ReceiptConsigneeId,

                ["CreatedDate"] = data.Receipt.ReceiptTransactionCreatedAt,
                ["ConfirmedDate"] = data.Receipt.ReceiptTransactionConfirmedDate,
                ["ConfirmedBy"] = data.Receipt.ReceiptTransactionConfirmedBy,
                ["ConfirmedStation"] = data.Receipt.ReceiptTransactionConfirmedStation,
                ["ConfirmedUserType"] = data.Receipt.ReceiptTransactionConfirmedUserType,

                ["ShippingLines"] = data.Receipt.ReceiptShippingLine,
                ["BookingReference"] = data.Receipt.ReceiptBookingReference,
                ["VesselName"] = data.Receipt.ReceiptVesselName,
                ["VesselCode"] = data.Receipt.ReceiptVesselCode,
                ["VoyageId"] = data.Receipt.ReceiptVoyageId,
                ["BillOfLadingNumber"] = data.Receipt.ReceiptBillOfLading,
                ["BillOfLadingRelease"] = data.Receipt.ReceiptBillOfLadingRelease,

                ["QrCode"] = data.Receipt.ReceiptQrCode,
                
                //LOG
                ["PrintCount"] = printCount,
                ["LastPrintedDate"] = hasPrinted ? logs.First().ReceiptLogCreatedDate : (DateTime?)null,
                ["LastPrintedBy"] = hasPrinted ? logs.First().ReceiptLogCreatedBy : null,
                ["LastPrintStation"] = hasPrinted ? logs.First().ReceiptLogCreatedAtStation : null,
                ["LastPrintComment"] = hasPrinted ? logs.First().ReceiptLogComment : null,

                ["RequiresApproval"] = setting.RequiresApproval,
                ["AllowReprint"] = setting.AllowReprint,
                ["MaxPrintCount"] = setting.MaxPrintCount,
                ["AllowFreePrint"] = setting.AllowFreePrint,
                ["FreePrintLimit"] = setting.FreePrintLimit,
                ["AccessToken"] = data.Receipt.ReceiptQrCode,
            }
        };
    }
}
