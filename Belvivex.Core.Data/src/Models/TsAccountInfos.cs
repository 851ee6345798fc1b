using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// The balance of a person's float account by account type (the stock document form sums a person's
/// balances from it).
/// </summary>
[Table("TsAccountInfos", Schema = "acc")]
public partial class TsAccountInfos
{
    [Key]
    public long Id { get; set; }

    public long PersonFloatAccountId { get; set; }

    public long PersonAccountTypeId { get; set; }

    [Column(TypeName = "decimal(18, 2)")]
    public decimal AccountBalance { get; set; }
}
