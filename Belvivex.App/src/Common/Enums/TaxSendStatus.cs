namespace Belvivex.App.Common.Enums;

/// <summary>
/// Outcome of a send to the tax system, stored in TaxInvoices.SendStatusId and
/// TaxInvoiceSendLogs.SendStatusId (numbers of TaxEnums.SendStatus: a failure or error may be sent
/// again (4), a warning counts as registered (3)).
/// </summary>
public enum TaxSendStatus
{
    Sent = 2,
    Success = 3,
    Error = 4,
    Failed = 4,
    Warning = 3
}
