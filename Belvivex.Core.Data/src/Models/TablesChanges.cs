/*
 * Maps audit rows in the audit schema that record a table name, record id, change type, date, user
 * and old and new data, keyed by ChangeId and with no navigation properties.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Table("TablesChanges", Schema = "audit")]
public partial class TablesChanges
{
    [Key]
    public long ChangeId { get; set; }

    [StringLength(100)]
    public string TableName { get; set; }

    public long? RecordId { get; set; }

    /// <summary>
    /// Holds one non-Unicode character.
    /// </summary>
    [StringLength(1)]
    [Unicode(false)]
    public string ChangeType { get; set; }

    public DateTime? ChangeDate { get; set; }

    public long? UserId { get; set; }

    public string OldData { get; set; }

    public string NewData { get; set; }
}
