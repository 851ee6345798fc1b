/*
 * Sends a problem report to a remote HTTP API as JSON through an injected HttpClient and reports
 * only whether it was accepted. ProblemReportData carries the report's text fields, and
 * IBelviVexCoService adds nothing to IProblemReportService.
 */
using System.Net.Http;
using System.Text;
using System.Text.Json;
using Belvivex.App.Utilities.Logger;

namespace Belvivex.App.Services.ops
{
    /// <summary>A problem report sent from the desktop app to the vendor (FrmProblemReport).</summary>
    public class ProblemReportData
    {
        /// <summary>
        /// Every field starts as an empty string, so unset fields serialize as "" rather than null
        /// unless a caller assigns null.
        /// </summary>
        public string Title { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string Category { get; set; } = string.Empty;
        public string Priority { get; set; } = string.Empty;
        public string Username { get; set; } = string.Empty;
        public string ComputerName { get; set; } = string.Empty;
        public string Version { get; set; } = string.Empty;
        public string Date { get; set; } = string.Empty;
        public string Email { get; set; } = string.Empty;
        public string Steps { get; set; } = string.Empty;
    }

    /// <summary>Sends problem reports to the vendor's remote services.</summary>
    public interface IProblemReportService
    {
        Task<bool> SendProblemReportAsync(ProblemReportData data);
    }

    /// <summary>Client of the vendor's remote services API (base address: RemoteBaseAddressService + "/api/").</summary>
    public interface IBelviVexCoService : IProblemReportService
    {
    }

    public class BelviVexCoService : IBelviVexCoService
    {
        private readonly HttpClient _httpClient;

        public BelviVexCoService(HttpClient httpClient)
        {
            // The relative path "problem-report" used below only resolves if this client's
            // BaseAddress is already set.
            _httpClient = httpClient;
        }

        /// <summary>POST problem-report (JSON); true when the server accepts it.</summary>
        public async Task<bool> SendProblemReportAsync(ProblemReportData data)
        {
            try
            {
                var json = JsonSerializer.Serialize(data);
                using var content = new StringContent(json, Encoding.UTF8, ContentTypes.Json);
                using var response = await _httpClient.PostAsync("problem-report", content);
                // Any non-success status, such as 500, gives false without reading the response
                // body.
                return response.IsSuccessStatusCode;
            }
            catch (Exception ex)
            {
                // Serialization, network and timeout exceptions are all logged and turned into
                // false, so callers never see an exception.
                AppLogger.LogError(ex, "BelviVexCoService.SendProblemReportAsync");
                return false;
            }
        }
    }
}
