using Belvivex.Core.Data.Models;

namespace Belvivex.App.ViewModels.Prs
{
    /// <summary>
    /// One row of the person list grid: the person's identity, contact, place and active float
    /// accounts.
    /// </summary>
    public class PersonListItemViewModel
    {
        public long RowNumber { get; set; }
        public long Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string PhoneNumber { get; set; }
        public string MobileNumber { get; set; }
        public DateTime? Birthday { get; set; }
        public string ProvinceName { get; set; }
        public string CountyName { get; set; }
        public string Address { get; set; }
        public bool IsActive { get; set; }
        public List<FloatAccounts> AccountTypes { get; set; } = new();
    }
}
