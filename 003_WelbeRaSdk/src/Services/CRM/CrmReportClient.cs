/*
 * Fetches CRM analytics reports over a raw HttpClient, one method per report, each sending a GET
 * to a fixed relative path and turning the outcome into a Result. Date-bounded reports pass their
 * range as day-only query values, the lifetime-value report takes an optional count, and
 * segmentation takes no parameters. On a success status the JSON body becomes the Result value. On
 * any other status the body text becomes the failure message and is logged as a warning, and any
 * exception is logged as an error with its message returned as the failure. Calls share nothing
 * beyond the injected client and logger.
 */
using WelbeRa.Sdk.Interfaces.CRM;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.CRM.Reports;
using System.Globalization;
using System.Net.Http.Json;
using Microsoft.Extensions.Logging;

namespace WelbeRa.Sdk.Services.CRM;

/// <summary>
/// Client for CRM report operations.
/// </summary>
public class CrmReportClient : ICrmReportClient
{
    /// <summary>
    /// Paths are relative, so this client needs a BaseAddress; without one GetAsync throws, and the
    /// catch blocks below turn that into a failure Result.
    /// </summary>
    private readonly HttpClient _httpClient;
    private readonly ILogger<CrmReportClient> _logger;

    /// <summary>
    /// Arguments are stored as given, with no null checks.
    /// </summary>
    public CrmReportClient(HttpClient httpClient, ILogger<CrmReportClient> logger)
    {
        _httpClient = httpClient;
        _logger = logger;
    }

    /// <inheritdoc />
    public async Task<Result<CustomerAcquisitionReportDto>> GetAcquisitionReportAsync(DateTime startDate, DateTime endDate, CancellationToken cancellationToken = default)
    {
        try
        {
            // Both dates are formatted with the invariant culture as yyyy-MM-dd, so the time of
            // day is dropped and the day is taken from the DateTime as it stands, with no
            // conversion to UTC; the endpoint sees only calendar days whatever the caller's
            // culture.
            var response = await _httpClient.GetAsync($"api/crm/reports/acquisition?startDate={startDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)}&endDate={endDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)}", cancellationToken);
            
            if (response.IsSuccessStatusCode)
            {
                // A JSON body of null deserializes to null, which is passed to Success unchanged;
                // malformed JSON throws and lands in the catch block.
                var result = await response.Content.ReadFromJsonAsync<CustomerAcquisitionReportDto>(cancellationToken);
                return Result<CustomerAcquisitionReportDto>.Success(result);
            }

            // The raw response text, which may be empty, becomes both the warning log entry and
            // the failure message, so the caller sees exactly what the server returned.
            var error = await response.Content.ReadAsStringAsync(cancellationToken);
            _logger.LogWarning("Failed to get acquisition report: {Error}", error);
            return Result<CustomerAcquisitionReportDto>.Failure(error);
        }
        catch (Exception ex)
        {
            // Catching Exception also catches OperationCanceledException, so a cancelled token
            // yields a failure Result carrying the cancellation message instead of a thrown
            // exception.
            _logger.LogError(ex, "Error getting acquisition report");
            return Result<CustomerAcquisitionReportDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<CustomerRetentionReportDto>> GetRetentionReportAsync(DateTime startDate, DateTime endDate, CancellationToken cancellationToken = default)
    {
        try
        {
            // Same request and result handling as the acquisition report, against the retention
            // path.
            var response = await _httpClient.GetAsync($"api/crm/reports/retention?startDate={startDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)}&endDate={endDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)}", cancellationToken);
            
            if (response.IsSuccessStatusCode)
            {
                var result = await response.Content.ReadFromJsonAsync<CustomerRetentionReportDto>(cancellationToken);
                return Result<CustomerRetentionReportDto>.Success(result);
            }

            var error = await response.Content.ReadAsStringAsync(cancellationToken);
            _logger.LogWarning("Failed to get retention report: {Error}", error);
            return Result<CustomerRetentionReportDto>.Failure(error);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error getting retention report");
            return Result<CustomerRetentionReportDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<CustomerLifetimeValueReportDto>> GetLifetimeValueReportAsync(int? topCustomersCount = 20, CancellationToken cancellationToken = default)
    {
        try
        {
            var url = "api/crm/reports/lifetime-value";
            // A null count leaves the query string off entirely; with the default of 20 the path
            // becomes api/crm/reports/lifetime-value?topCustomersCount=20.
            if (topCustomersCount.HasValue)
            {
                url += $"?topCustomersCount={topCustomersCount}";
            }

            var response = await _httpClient.GetAsync(url, cancellationToken);
            
            if (response.IsSuccessStatusCode)
            {
                var result = await response.Content.ReadFromJsonAsync<CustomerLifetimeValueReportDto>(cancellationToken);
                return Result<CustomerLifetimeValueReportDto>.Success(result);
            }

            var error = await response.Content.ReadAsStringAsync(cancellationToken);
            _logger.LogWarning("Failed to get lifetime value report: {Error}", error);
            return Result<CustomerLifetimeValueReportDto>.Failure(error);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error getting lifetime value report");
            return Result<CustomerLifetimeValueReportDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<CustomerSegmentationReportDto>> GetSegmentationReportAsync(CancellationToken cancellationToken = default)
    {
        try
        {
            // The only report with no query parameters; the path is sent exactly as written.
            var response = await _httpClient.GetAsync("api/crm/reports/segmentation", cancellationToken);
            
            if (response.IsSuccessStatusCode)
            {
                var result = await response.Content.ReadFromJsonAsync<CustomerSegmentationReportDto>(cancellationToken);
                return Result<CustomerSegmentationReportDto>.Success(result);
            }

            var error = await response.Content.ReadAsStringAsync(cancellationToken);
            _logger.LogWarning("Failed to get segmentation report: {Error}", error);
            return Result<CustomerSegmentationReportDto>.Failure(error);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error getting segmentation report");
            return Result<CustomerSegmentationReportDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<LoyaltyProgramReportDto>> GetLoyaltyProgramReportAsync(DateTime startDate, DateTime endDate, CancellationToken cancellationToken = default)
    {
        try
        {
            // Same date formatting and result handling as the acquisition report, against the
            // loyalty path.
            var response = await _httpClient.GetAsync($"api/crm/reports/loyalty?startDate={startDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)}&endDate={endDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)}", cancellationToken);
            
            if (response.IsSuccessStatusCode)
            {
                var result = await response.Content.ReadFromJsonAsync<LoyaltyProgramReportDto>(cancellationToken);
                return Result<LoyaltyProgramReportDto>.Success(result);
            }

            // The warning text names the report, so log entries from the six methods can be told
            // apart.
            var error = await response.Content.ReadAsStringAsync(cancellationToken);
            _logger.LogWarning("Failed to get loyalty program report: {Error}", error);
            return Result<LoyaltyProgramReportDto>.Failure(error);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error getting loyalty program report");
            return Result<LoyaltyProgramReportDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<FeedbackAnalysisReportDto>> GetFeedbackAnalysisReportAsync(DateTime startDate, DateTime endDate, CancellationToken cancellationToken = default)
    {
        try
        {
            // Same pattern again for feedback analysis; each method has its own try block, so a
            // change to error handling must be made in all six.
            var response = await _httpClient.GetAsync($"api/crm/reports/feedback?startDate={startDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)}&endDate={endDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)}", cancellationToken);
            
            if (response.IsSuccessStatusCode)
            {
                var result = await response.Content.ReadFromJsonAsync<FeedbackAnalysisReportDto>(cancellationToken);
                return Result<FeedbackAnalysisReportDto>.Success(result);
            }

            var error = await response.Content.ReadAsStringAsync(cancellationToken);
            _logger.LogWarning("Failed to get feedback analysis report: {Error}", error);
            return Result<FeedbackAnalysisReportDto>.Failure(error);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error getting feedback analysis report");
            return Result<FeedbackAnalysisReportDto>.Failure(ex.Message);
        }
    }
}
