using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// A user's read right on an account (read by the accounting document form, FrmAccDoc.CheckMode).
/// </summary>
[Index(nameof(UserId), nameof(ChartOfAccountId), Name = "IX_UsersAccess_UserId_ChartOfAccountId")]
[Table("UsersAccess", Schema = "acc")]
public partial class UsersAccess
{
    [Key]
    public long Id { get; set; }

    public long UserId { get; set; }

    public long ChartOfAccountId { get; set; }

    public bool ReadAllowed { get; set; }
}
