using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

/// <summary>A marital status the person form offers in its list.</summary>
[Table("PrMaritalStatus", Schema = "prs")]
public class PrMaritalStatus
{
    [Key]
    public long Id { get; set; }

    public string Name { get; set; } = null!;
}
