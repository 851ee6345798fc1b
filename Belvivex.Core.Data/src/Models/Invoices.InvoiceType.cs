using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

public partial class Invoices
{
    /// <summary>
    /// The invoice kind of InvoiceTypeId as the desktop sale invoice form shows it. There is no
    /// invoice type table: the kind is filled in memory, not loaded or saved.
    /// </summary>
    [NotMapped]
    public InvoiceTypeInfo? InvoiceType { get; set; }
}

/// <summary>An invoice kind (AppEnums.InvoiceType): id, code and display name.</summary>
public class InvoiceTypeInfo
{
    public long Id { get; set; }

    public string Code { get; set; } = string.Empty;

    public string Name { get; set; } = string.Empty;
}
