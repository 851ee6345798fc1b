/*
 * Maps one page of a check book in the chk schema; PageSerialNo is unique within its CheckBookId,
 * and the page links to at most one CheckPays row, which the unique index on CheckPays.CheckPageId
 * enforces.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Table("CheckPages", Schema = "chk")]
[Index("PageSerialNo", "CheckBookId", Name = "UQ_CheckBookPage_PageSerial", IsUnique = true)]
public partial class CheckPages
{
    [Key]
    public long Id { get; set; }

    public long? CompanyId { get; set; }

    public long? BranchId { get; set; }
            
    public long CheckBookId { get; set; }

    public long PageSerialNo { get; set; }

    /// <summary>
    /// Voiding sets a flag instead of removing the row, so the page's serial stays taken under the
    /// unique index.
    /// </summary>
    public bool IsVoid { get; set; }

    [StringLength(250)]
    public string Description { get; set; }

    public Guid UniqueId { get; set; }

    [ForeignKey("BranchId")]
    [InverseProperty("CheckPages")]
    public virtual Branches Branch { get; set; }

    [ForeignKey("CheckBookId")]
    [InverseProperty("CheckPages")]
    public virtual CheckBooks CheckBook { get; set; }

    [InverseProperty("CheckPage")]
    public virtual CheckPays CheckPays { get; set; }
}
