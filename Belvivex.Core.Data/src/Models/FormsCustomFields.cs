/*
 * Adds field-type, display and audit columns to the FormsCustomFields entity, whose table, key and
 * links are declared in its other partial declaration.
 */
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

    public int? Fstatus { get; set; }

    public string? Fname { get; set; }

    public string? Fcomment { get; set; }

    public long InsertedByUserId { get; set; }

    public long? UpdatedByUserId { get; set; }

    /// <summary>
    /// null! does not set a value: a new instance still holds null until CustomId is assigned.
    /// </summary>
    public string CustomId { get; set; } = null!;
}
