/*
 * Tracks how much of one invoice a settlement covers. For example, TotalAmount 1000 and
 * SettledAmount 400 give RemainingAmount 600. IsFullySettled becomes true once AllocatedAmount
 * reaches 600.
 */
namespace Belvivex.App.Dtos
{
    public class InvoiceAllocationDto
    {
        public long InvoiceId { get; set; }
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
        public decimal TotalAmount { get; set; }
        public decimal SettledAmount { get; set; }
        public decimal RemainingAmount => TotalAmount - SettledAmount;
        public decimal AllocatedAmount { get; set; }
        public bool IsFullySettled => AllocatedAmount >= RemainingAmount;
    }
}
