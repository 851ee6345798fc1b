namespace Belvivex.App.Common.Enums;

/// <summary>
/// Outcome of a send to the tax system, stored in TaxInvoices.SendStatusId and
/// TaxInvoiceSendLogs.SendStatusId (same numbers as TaxEnums.SendStatus).
/// </summary>
public enum TaxSendStatus
{
    Sent = 3,
    Success = 4,
    Error = 5,
    Failed = 6,
    Warning = 10
}
