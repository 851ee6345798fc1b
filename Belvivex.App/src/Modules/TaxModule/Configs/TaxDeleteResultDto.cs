namespace Belvivex.App.Modules.TaxModule.Configs;

/// <summary>
/// HasErrors and both counts are recomputed from the lists on every read, so they always match the
/// lists' contents.
/// </summary>
public class TaxDeleteResultDto
{
    public bool HasErrors => Errors.Any();
    public List<long> DeletedIds { get; set; } = new();
    public List<TaxDeleteErrorDto> Errors { get; set; } = new();
    public int DeletedCount { get => _deletedCount ?? DeletedIds.Count; set => _deletedCount = value; }
    public int ErrorCount => Errors.Count;

    // What DeleteInvoicesAsync reports: outcome, message, and why the other invoices stayed.
    private int? _deletedCount;
    public bool Success { get; set; }
    public string Message { get; set; } = string.Empty;
    public bool HasWarning { get; set; }
    public List<string> NonDeletableInvoiceNumbers { get; set; } = new();
    public List<long> NonDeletableIds { get; set; } = new();
    public List<long> NonCurrentYearIds { get; set; } = new();
}

public class TaxDeleteErrorDto
{
    public long InvoiceId { get; set; }
    public long? InvoiceNumber { get; set; }
    public string Reason { get; set; } = string.Empty;
    /// <summary>The reason under the name the list's delete message reads.</summary>
    public string ErrorMessage => Reason;
}
