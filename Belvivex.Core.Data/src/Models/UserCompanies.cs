using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// Which companies a user may work in; one row per user and company.
/// </summary>
[Table("UserCompanies", Schema = "sec")]
public partial class UserCompanies
{
    [Key]
    public long Id { get; set; }

    public long UserId { get; set; }

    public long CompanyId { get; set; }

    public bool IsActive { get; set; }

    public DateTimeOffset? InsertServerDateTime { get; set; }

    public Guid UniqueId { get; set; }

    public virtual Companies Company { get; set; } = null!;

    public virtual AccessUser User { get; set; } = null!;
}
