/*
 * Holds one order's summary for a list: id, document number, customer, total, invoiced flag and
 * time as text.
 */
namespace Belvivex.MobileService.Dtos;
public class OrderListDto
{
    public long Id { get; set; }
    public string DocNo { get; set; } = string.Empty;
    public string CustomerName { get; set; } = string.Empty;
    public decimal TotalAmount { get; set; }
    public bool IsInvoiced { get; set; }
    public string Time { get; set; } = string.Empty;
}
