using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// An item of a person lookup list (the person form's title list, group code "04"); the group it
/// belongs to is PrGenericGroup.
/// </summary>
[Table("PrGenericData", Schema = "prs")]
public class PrGenericData
{
    [Key]
    public long Id { get; set; }

    public long PrGenericGroupId { get; set; }

    public string Name { get; set; } = null!;

    public virtual PrGenericGroup PrGenericGroup { get; set; } = null!;
}

/// <summary>A person lookup list, named by its code.</summary>
[Table("PrGenericGroups", Schema = "prs")]
public class PrGenericGroup
{
    [Key]
    public long Id { get; set; }

    public string Code { get; set; } = null!;
}
