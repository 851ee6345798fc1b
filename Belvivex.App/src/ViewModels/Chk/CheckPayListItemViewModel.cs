/*
 * Holds one paid check's list row as plain properties. Every text field is nullable with no
 * default, so it stays null until set, and the status is kept only as the number
 * CheckPayStatusTypeId.
 */
namespace Belvivex.App.ViewModels.Chk
{
    public class CheckPayListItemViewModel
    {
        public long Id { get; set; }
        public string? DocNo { get; set; }
        public string? DocDate { get; set; }
        public string? DueDate { get; set; }
        public string? FloatAccountName { get; set; }
        public string? BankName { get; set; }
        public string? CheckBookName { get; set; }
        public string? SerialNumber { get; set; }
        public string? SayyadiId { get; set; }
        public decimal Amount { get; set; }
        public long CheckPayStatusTypeId { get; set; }
        public string? Description { get; set; }
        public long PersonFloatAccountId { get; set; }
        public long PersonId { get; set; }
    }
}
