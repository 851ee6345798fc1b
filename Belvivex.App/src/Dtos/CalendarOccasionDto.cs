/*
 * Holds one calendar occasion as exchanged in JSON. Each property is bound to a fixed camel-case
 * JSON name, so renaming a C# property does not change the wire format. Title and Fdate start
 * empty, Description has no default and can be null, and IsActive starts true when the JSON omits
 * it.
 */
using System.Text.Json.Serialization;

namespace Belvivex.App.Dtos
{
    public class CalendarOccasionDto
    {
        [JsonPropertyName("id")]
        public long Id { get; set; }

        [JsonPropertyName("eventDate")]
        public DateTime EventDate { get; set; }

        [JsonPropertyName("fdate")]
        public string Fdate { get; set; } = string.Empty;

        [JsonPropertyName("description")]
        public string Description { get; set; }

        [JsonPropertyName("title")]
        public string Title { get; set; } = string.Empty;

        [JsonPropertyName("isHoliday")]
        public bool IsHoliday { get; set; }

        [JsonPropertyName("isOrganizational")]
        public bool IsOrganizational { get; set; }

        [JsonPropertyName("year")]
        public int Year { get; set; }

        [JsonPropertyName("isActive")]
        public bool IsActive { get; set; } = true;
    }
}
