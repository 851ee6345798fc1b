/*
 * Holds a person float account's id, name, code and mobile number.
 */
namespace Belvivex.MobileService.Dtos;

public class PersonFloatAccountDto
{
    public long Id { get; set; }
    public string? Name { get; set; }
    public string? Code { get; set; }
    public string? MobileNumber { get; set; }
}
