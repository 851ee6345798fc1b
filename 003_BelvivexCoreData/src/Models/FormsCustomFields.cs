using System;

namespace Belvivex.Core.Data.Models;

public partial class FormsCustomFields
{
    public int FieldTypeId { get; set; }

    public bool IsOnSearch { get; set; }

    public bool IsSystemField { get; set; }

    public bool IsWholeNumber { get; set; }

    public string? DropDownName { get; set; }

    public int? DataLength { get; set; }

    public int? DataWidth { get; set; }

    public int Id { get; set; }

    public int? Fstatus { get; set; }

    public string? Fname { get; set; }

    public string? Fcomment { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    /// <summary>
    /// The database default is true. EF Core leaves a false value out of an insert, so new rows
    /// always start active.
    /// </summary>
    public bool IsActive { get; set; }

    /// <summary>
    /// When this is left as Guid.Empty, the database fills it in on insert.
    /// </summary>
    public Guid UniqueId { get; set; }

    public int UpdateVersion { get; set; }

    public long CompanyId { get; set; }

    public long BranchId { get; set; }

    public long InsertedByUserId { get; set; }

    public long? UpdatedByUserId { get; set; }

    public string CustomId { get; set; } = null!;

    public virtual Branches Branch { get; set; } = null!;

    public virtual Companies Company { get; set; } = null!;

    public virtual AccessUser InsertedByNavigation { get; set; } = null!;

    public virtual AccessUser? UpdatedByNavigation { get; set; }
}
