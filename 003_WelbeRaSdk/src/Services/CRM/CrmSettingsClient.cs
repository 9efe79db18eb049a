/*
 * Reads and replaces the CRM settings at one fixed path over an HttpClient, expecting the server
 * to wrap the settings in a Result envelope. Both methods turn non-success statuses and exceptions
 * into failure Results with a prefixed message and log nothing.
 */
using WelbeRa.Sdk.Interfaces.CRM;
using WelbeRa.Shared.Models.CRM.Settings;
using WelbeRa.Shared.Models.Common;
using System.Net.Http.Json;

namespace WelbeRa.Sdk.Services.CRM;

public class CrmSettingsClient : ICrmSettingsClient
{
    private readonly HttpClient _httpClient;
    private const string BaseUrl = "api/crm/settings";

    public CrmSettingsClient(HttpClient httpClient)
    {
        _httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
    }

    public async Task<Result<CrmSettingsDto>> GetAsync(CancellationToken cancellationToken = default)
    {
        try
        {
            var response = await _httpClient.GetAsync(BaseUrl, cancellationToken);
            if (response.IsSuccessStatusCode)
            {
                // The body is read as a whole Result, not a bare settings object, so a failure
                // reported inside a success status reaches the caller unchanged; a JSON null body
                // becomes the deserialize failure instead.
                return await response.Content.ReadFromJsonAsync<Result<CrmSettingsDto>>(cancellationToken) 
                    ?? Result<CrmSettingsDto>.Failure("Failed to deserialize response.");
            }
            
            var error = await response.Content.ReadAsStringAsync(cancellationToken);
            return Result<CrmSettingsDto>.Failure($"Failed to get CRM settings: {error}");
        }
        catch (Exception ex)
        {
            return Result<CrmSettingsDto>.Failure($"Error getting CRM settings: {ex.Message}");
        }
    }

    public async Task<Result<CrmSettingsDto>> UpdateAsync(UpdateCrmSettingsRequest request, CancellationToken cancellationToken = default)
    {
        try
        {
            // The request is serialized as JSON and sent with PUT; the reply is handled exactly as
            // in GetAsync.
            var response = await _httpClient.PutAsJsonAsync(BaseUrl, request, cancellationToken);
            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadFromJsonAsync<Result<CrmSettingsDto>>(cancellationToken) 
                    ?? Result<CrmSettingsDto>.Failure("Failed to deserialize response.");
            }

            var error = await response.Content.ReadAsStringAsync(cancellationToken);
            return Result<CrmSettingsDto>.Failure($"Failed to update CRM settings: {error}");
        }
        catch (Exception ex)
        {
            return Result<CrmSettingsDto>.Failure($"Error updating CRM settings: {ex.Message}");
        }
    }
}
