/*
 * Holds one row of a person or float-account picker: identifying codes, location, mobile number
 * and a usage count.
 */
namespace Belvivex.App.Dtos
{
    public class PersonFloatAccountSelectorDto
    {
        public long Id { get; set; }
        public string Name { get; set; } = string.Empty;
        public string Code { get; set; }
        public string PersonCode { get; set; }
        public string ProvinceName { get; set; }
        public string CountyName { get; set; }
        public string MobileNumber { get; set; }
        public int UsageCount { get; set; }
    }
}
