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
    public int DeletedCount => DeletedIds.Count;
    public int ErrorCount => Errors.Count;
}

public class TaxDeleteErrorDto
{
    public long InvoiceId { get; set; }
    public long? InvoiceNumber { get; set; }
    public string Reason { get; set; } = string.Empty;
}
