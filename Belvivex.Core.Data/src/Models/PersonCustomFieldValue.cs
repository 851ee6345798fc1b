using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// A value of a person's custom field by field name, typed as integer, text, number, date or JSON
/// (written by the person list's custom field save, FrmPersonList.SaveCustomFieldValuesAsync).
/// </summary>
[Table("PersonCustomFieldValues", Schema = "prs")]
public class PersonCustomFieldValue
{
    [Key]
    public long Id { get; set; }

    public long PersonId { get; set; }

    public string FieldName { get; set; } = null!;

    public long? IntegerValue { get; set; }

    public string? StringValue { get; set; }

    public double? DoubleValue { get; set; }

    public DateTime? DateValue { get; set; }

    public string? JsonValue { get; set; }

    public virtual Persons Person { get; set; } = null!;
}
