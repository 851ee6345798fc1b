/*
 * Carries the id and display name of one accounting document type.
 */
namespace Belvivex.App.Dtos
{
    public class AccDocTypeDto
    {
        public long Id { get; set; }
        public string Name { get; set; }
    }
}
