/*
 * Wraps GET calls to a calendar-occasion HTTP API and turns each reply into a ServiceResponse.
 * Each public method builds a relative endpoint path, sends it with the injected HttpClient, and
 * hands the reply to ProcessResponseAsync. That helper turns a 404 into an empty success, any
 * other non-success code into a failure carrying the body and status code, and a successful body
 * into the deserialized value. Transport and other exceptions are caught in each public method,
 * logged, and returned as failures with fixed user-facing messages. The HttpClient is the only
 * state, and every call shares it.
 */
using System.Net;
using System.Net.Http;
using System.Text.Json;
using Belvivex.App.Dtos;
using Belvivex.App.Utilities.Logger;

namespace Belvivex.App.Services.ops.Calendar;

/// <summary>
/// Implementation of calendar occasion service
/// Handles API communication for holidays and special occasions
/// Follows dependency injection pattern for HttpClient
/// </summary>
public class CalendarOccasionService : ICalendarOccasionService
{
    /// <summary>
    /// Shared by every request; the relative endpoint strings below are resolved against this
    /// client's base address.
    /// </summary>
    private readonly HttpClient _httpClient;

    /// <summary>
    /// Constructor with HttpClient injection
    /// </summary>
    /// <param name="httpClient">HTTP client instance (shared via DI)</param>
    public CalendarOccasionService(HttpClient httpClient)
    {
        _httpClient = httpClient;
    }

    /// <summary>
    /// Helper method to process HTTP response and deserialize JSON
    /// </summary>
    private async Task<ServiceResponse<T>> ProcessResponseAsync<T>(
        HttpResponseMessage response, 
        string operationName)
    {
        // The body is read before the status check so the same text can be logged and returned as
        // the failure message for error codes.
        var content = await response.Content.ReadAsStringAsync();

        // Handle 404 - treat as empty result, not error
        if (response.StatusCode == HttpStatusCode.NotFound)
        {
            // Return empty result based on type
            if (typeof(T).IsGenericType && 
                typeof(T).GetGenericTypeDefinition() == typeof(List<>))
            {
                // For list result types a 404 becomes a new empty list, so callers get Count 0
                // instead of null; for example, GetByYearAsync for a year the server reports as
                // not found returns Success with an empty list.
                var emptyResult = Activator.CreateInstance<T>();
                return ServiceResponse<T>.Success(emptyResult!);
            }
            // For non-list types the result is default(T): null for a reference type and 0 for the
            // int in GetTotalCountAsync, so a 404 on the count reads as a count of zero.
            return ServiceResponse<T>.Success(default!);
        }

        // Handle other non-success status codes
        if (!response.IsSuccessStatusCode)
        {
            // operationName is the endpoint path passed by the caller, so the log line shows which
            // route failed along with the raw body.
            AppLogger.LogWarning($"{operationName} failed: {response.StatusCode} - {content}");
            // The raw response body becomes the error message and the numeric status code is kept,
            // letting callers tell an HTTP failure from a parse failure, which carries a null
            // code.
            return ServiceResponse<T>.Failure(
                content,
                (int)response.StatusCode
            );
        }

        // Deserialize response
        try
        {
            // Case-insensitive matching lets JSON keys such as "name" bind to C# properties such
            // as Name; the options object is rebuilt on every call.
            var options = new JsonSerializerOptions
            {
                PropertyNameCaseInsensitive = true
            };

            // Deserialize returns null when the body is the JSON literal null; for a value type
            // such as int it returns a value, never null.
            var result = JsonSerializer.Deserialize<T>(content, options);

            // With an unconstrained T this comparison is always false for value types, so it only
            // catches a null reference result such as a "null" list body.
            if (result == null)
            {
                // A null status code marks this as a local parse problem rather than an HTTP
                // error.
                return ServiceResponse<T>.Failure(
                    "Failed to deserialize response",
                    null
                );
            }

            return ServiceResponse<T>.Success(result);
        }
        catch (JsonException ex)
        {
            // JsonException covers malformed JSON and type mismatches, for example a body of "abc"
            // when T is int; its message is passed on to the caller.
            AppLogger.LogError(ex, $"JSON deserialization error in {operationName}");
            return ServiceResponse<T>.Failure(
                $"Data parsing error: {ex.Message}",
                null
            );
        }
    }

    /// <summary>
    /// Get all occasions
    /// </summary>
    public async Task<ServiceResponse<List<CalendarOccasionDto>>> GetAllAsync()
    {
        try
        {
            // The path is relative and is also reused as operationName in ProcessResponseAsync
            // logs.
            var endpoint = "api/CalendarOccasion";

            // GetAsync does not throw for non-success status codes; those reach
            // ProcessResponseAsync, while network-level problems throw the exceptions caught
            // below.
            var response = await _httpClient.GetAsync(endpoint);

            return await ProcessResponseAsync<List<CalendarOccasionDto>>(
                response,
                endpoint
            );
        }
        catch (HttpRequestException httpEx)
        {
            // Raised when the request cannot be sent or no response arrives, such as when DNS or
            // the connection fails.
            AppLogger.LogError(httpEx, "HTTP request error in GetAllAsync");
            return ServiceResponse<List<CalendarOccasionDto>>.Failure(
                "Unable to connect to calendar server. Please check your internet connection.",
                null
            );
        }
        catch (TaskCanceledException timeoutEx)
        {
            // HttpClient reports its timeout as TaskCanceledException, but any cancellation of the
            // request also lands here with the same timeout message.
            AppLogger.LogError(timeoutEx, "Request timeout in GetAllAsync");
            return ServiceResponse<List<CalendarOccasionDto>>.Failure(
                "Request timeout. Please try again.",
                null
            );
        }
        catch (Exception ex)
        {
            // Catch-all for anything else thrown while sending the request or inside
            // ProcessResponseAsync that is not a JsonException; the exception text is exposed in
            // the message.
            AppLogger.LogError(ex, "Unexpected error in GetAllAsync");
            return ServiceResponse<List<CalendarOccasionDto>>.Failure(
                $"An unexpected error occurred: {ex.Message}",
                null
            );
        }
    }

    /// <summary>
    /// Get occasions by year
    /// </summary>
    public async Task<ServiceResponse<List<CalendarOccasionDto>>> GetByYearAsync(int year)
    {
        try
        {
            // The year is formatted straight into the route with no range check; a value such as 0
            // or -1 is sent as is, and a 404 reply yields an empty list.
            var endpoint = $"api/CalendarOccasion/year/{year}";

            var response = await _httpClient.GetAsync(endpoint);

            return await ProcessResponseAsync<List<CalendarOccasionDto>>(
                response,
                endpoint
            );
        }
        catch (HttpRequestException httpEx)
        {
            AppLogger.LogError(httpEx, $"HTTP request error in GetByYearAsync for year {year}");
            return ServiceResponse<List<CalendarOccasionDto>>.Failure(
                "Unable to connect to calendar server. Please check your internet connection.",
                null
            );
        }
        catch (TaskCanceledException timeoutEx)
        {
            AppLogger.LogError(timeoutEx, $"Request timeout in GetByYearAsync for year {year}");
            return ServiceResponse<List<CalendarOccasionDto>>.Failure(
                "Request timeout. Please try again.",
                null
            );
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, $"Unexpected error in GetByYearAsync for year {year}");
            return ServiceResponse<List<CalendarOccasionDto>>.Failure(
                $"An unexpected error occurred: {ex.Message}",
                null
            );
        }
    }

    /// <summary>
    /// Get occasions by year and month
    /// </summary>
    public async Task<ServiceResponse<List<CalendarOccasionDto>>> GetByMonthAsync(int year, int month)
    {
        try
        {
            // Month is not validated either: (2024, 13) becomes
            // "api/CalendarOccasion/year/2024/month/13", and the outcome depends on the server's
            // reply.
            var endpoint = $"api/CalendarOccasion/year/{year}/month/{month}";

            var response = await _httpClient.GetAsync(endpoint);

            return await ProcessResponseAsync<List<CalendarOccasionDto>>(
                response,
                $"{endpoint}"
            );
        }
        catch (HttpRequestException httpEx)
        {
            AppLogger.LogError(httpEx, $"HTTP request error in GetByMonthAsync for {year}/{month}");
            return ServiceResponse<List<CalendarOccasionDto>>.Failure(
                "Unable to connect to calendar server. Please check your internet connection.",
                null
            );
        }
        catch (TaskCanceledException timeoutEx)
        {
            AppLogger.LogError(timeoutEx, $"Request timeout in GetByMonthAsync for {year}/{month}");
            return ServiceResponse<List<CalendarOccasionDto>>.Failure(
                "Request timeout. Please try again.",
                null
            );
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, $"Unexpected error in GetByMonthAsync for {year}/{month}");
            return ServiceResponse<List<CalendarOccasionDto>>.Failure(
                $"An unexpected error occurred: {ex.Message}",
                null
            );
        }
    }

    /// <summary>
    /// Get occasion by specific date
    /// </summary>
    public async Task<ServiceResponse<CalendarOccasionDto>> GetByDateAsync(string fdate)
    {
        try
        {
            // fdate is inserted into the path without URL encoding, so its text, including any
            // slash, becomes part of the route and must match the date format the server's route
            // accepts.
            var endpoint = $"api/CalendarOccasion/date/{fdate}";

            var response = await _httpClient.GetAsync(endpoint);

            // A single DTO, not a list, so a 404 yields Success with a default value; callers need
            // to check the data as well as the success flag.
            return await ProcessResponseAsync<CalendarOccasionDto>(
                response,
                $"{endpoint}"
            );
        }
        catch (HttpRequestException httpEx)
        {
            AppLogger.LogError(httpEx, $"HTTP request error in GetByDateAsync for {fdate}");
            return ServiceResponse<CalendarOccasionDto>.Failure(
                "Unable to connect to calendar server. Please check your internet connection.",
                null
            );
        }
        catch (TaskCanceledException timeoutEx)
        {
            AppLogger.LogError(timeoutEx, $"Request timeout in GetByDateAsync for {fdate}");
            return ServiceResponse<CalendarOccasionDto>.Failure(
                "Request timeout. Please try again.",
                null
            );
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, $"Unexpected error in GetByDateAsync for {fdate}");
            return ServiceResponse<CalendarOccasionDto>.Failure(
                $"An unexpected error occurred: {ex.Message}",
                null
            );
        }
    }

    /// <summary>
    /// Get all public holidays for a year
    /// </summary>
    public async Task<ServiceResponse<List<CalendarOccasionDto>>> GetHolidaysAsync(int year)
    {
        try
        {
            // Same flow as GetByYearAsync against the holidays route; filtering to holidays is
            // done by the server, not here.
            var endpoint = $"api/CalendarOccasion/holidays/{year}";

            var response = await _httpClient.GetAsync(endpoint);

            return await ProcessResponseAsync<List<CalendarOccasionDto>>(
                response,
                $"{endpoint}"
            );
        }
        catch (HttpRequestException httpEx)
        {
            AppLogger.LogError(httpEx, $"HTTP request error in GetHolidaysAsync for year {year}");
            return ServiceResponse<List<CalendarOccasionDto>>.Failure(
                "Unable to connect to calendar server. Please check your internet connection.",
                null
            );
        }
        catch (TaskCanceledException timeoutEx)
        {
            AppLogger.LogError(timeoutEx, $"Request timeout in GetHolidaysAsync for year {year}");
            return ServiceResponse<List<CalendarOccasionDto>>.Failure(
                "Request timeout. Please try again.",
                null
            );
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, $"Unexpected error in GetHolidaysAsync for year {year}");
            return ServiceResponse<List<CalendarOccasionDto>>.Failure(
                $"An unexpected error occurred: {ex.Message}",
                null
            );
        }
    }

    /// <summary>
    /// Get all organizational events for a year
    /// </summary>
    public async Task<ServiceResponse<List<CalendarOccasionDto>>> GetOrganizationalEventsAsync(int year)
    {
        try
        {
            // Organizational events use their own route; the request and response handling match
            // the holidays call.
            var endpoint = $"api/CalendarOccasion/organizational-events/{year}";

            var response = await _httpClient.GetAsync(endpoint);

            return await ProcessResponseAsync<List<CalendarOccasionDto>>(
                response,
                $"{endpoint}"
            );
        }
        catch (HttpRequestException httpEx)
        {
            AppLogger.LogError(httpEx, $"HTTP request error in GetOrganizationalEventsAsync for year {year}");
            return ServiceResponse<List<CalendarOccasionDto>>.Failure(
                "Unable to connect to calendar server. Please check your internet connection.",
                null
            );
        }
        catch (TaskCanceledException timeoutEx)
        {
            AppLogger.LogError(timeoutEx, $"Request timeout in GetOrganizationalEventsAsync for year {year}");
            return ServiceResponse<List<CalendarOccasionDto>>.Failure(
                "Request timeout. Please try again.",
                null
            );
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, $"Unexpected error in GetOrganizationalEventsAsync for year {year}");
            return ServiceResponse<List<CalendarOccasionDto>>.Failure(
                $"An unexpected error occurred: {ex.Message}",
                null
            );
        }
    }

    /// <summary>
    /// Get available years
    /// </summary>
    public async Task<ServiceResponse<List<int>>> GetAvailableYearsAsync()
    {
        try
        {
            var endpoint = "api/CalendarOccasion/years";

            var response = await _httpClient.GetAsync(endpoint);

            // The list of ints is also a List<>, so a 404 here gives an empty list, not null.
            return await ProcessResponseAsync<List<int>>(
                response,
                endpoint
            );
        }
        catch (HttpRequestException httpEx)
        {
            AppLogger.LogError(httpEx, $"HTTP request error in GetAvailableYearsAsync");
            return ServiceResponse<List<int>>.Failure(
                "Unable to connect to calendar server. Please check your internet connection.",
                null
            );
        }
        catch (TaskCanceledException timeoutEx)
        {
            AppLogger.LogError(timeoutEx, $"Request timeout in GetAvailableYearsAsync");
            return ServiceResponse<List<int>>.Failure(
                "Request timeout. Please try again.",
                null
            );
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, $"Unexpected error in GetAvailableYearsAsync");
            return ServiceResponse<List<int>>.Failure(
                $"An unexpected error occurred: {ex.Message}",
                null
            );
        }
    }

    /// <summary>
    /// Get total count of occasions
    /// </summary>
    public async Task<ServiceResponse<int>> GetTotalCountAsync()
    {
        try
        {
            var endpoint = "api/CalendarOccasion/count";

            var response = await _httpClient.GetAsync(endpoint);

            // For int, a 404 gives 0, and a numeric body such as 42 deserializes directly; the
            // null check in ProcessResponseAsync never applies.
            return await ProcessResponseAsync<int>(
                response,
                endpoint
            );
        }
        catch (HttpRequestException httpEx)
        {
            AppLogger.LogError(httpEx, $"HTTP request error in GetTotalCountAsync");
            // Same fixed connection message as the other methods, so callers cannot tell from the
            // text which endpoint failed; the log line records the method name.
            return ServiceResponse<int>.Failure(
                "Unable to connect to calendar server. Please check your internet connection.",
                null
            );
        }
        catch (TaskCanceledException timeoutEx)
        {
            AppLogger.LogError(timeoutEx, $"Request timeout in GetTotalCountAsync");
            return ServiceResponse<int>.Failure(
                "Request timeout. Please try again.",
                null
            );
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, $"Unexpected error in GetTotalCountAsync");
            return ServiceResponse<int>.Failure(
                $"An unexpected error occurred: {ex.Message}",
                null
            );
        }
    }
}
