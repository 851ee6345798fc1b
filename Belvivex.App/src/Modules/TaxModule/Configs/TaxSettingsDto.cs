/*
 * Holds the tax integration's company, connection, certificate and key settings, plus default
 * invoice codes, as nullable strings with no validation or parsing here.
 */
namespace Belvivex.App.Modules.TaxModule.Configs;

public class TaxSettingsDto
{
    public string? CompanyName { get; set; }
    public string? ApiUrl { get; set; }
    public string? MemoryId { get; set; }
    public string? EconomicCode { get; set; }
    public string? CertificatePath { get; set; }
    public string? PrivateKeyPath { get; set; }
    public string? PrivateKeyContent { get; set; }
    public string? DefaultInty { get; set; }
    public string? DefaultInp { get; set; }
    public string? DefaultIns { get; set; }
    public string? DefaultSetm { get; set; }
}
