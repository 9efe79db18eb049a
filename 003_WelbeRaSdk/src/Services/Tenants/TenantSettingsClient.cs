/*
 * Reads, creates and updates a tenant's settings through the Web API. Each method checks its
 * arguments first and then hands the call to ExecuteApiCall from BaseSdkClient, which produces the
 * Result.
 */
using System.Threading.Tasks;
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.TenantSettings;

namespace WelbeRa.Sdk.Services.Tenants;

/// <summary>
/// Client for tenant settings operations
/// </summary>
public class TenantSettingsClient : BaseSdkClient, ITenantSettingsClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/tenant-settings";

    /// <summary>
    /// Initializes a new instance of the <see cref="TenantSettingsClient"/> class.
    /// </summary>
    /// <param name="apiClient">The API client.</param>
    public TenantSettingsClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<TenantSettingsDto>> GetTenantSettingsAsync(string tenantId)
    {
        // Bad arguments throw at once rather than becoming a failed Result, so callers see them
        // before any request is sent.
        if (string.IsNullOrWhiteSpace(tenantId))
        {
            throw new ArgumentException("Tenant ID cannot be null or empty", nameof(tenantId));
        }

        return ExecuteApiCall(() =>
            _apiClient.GetAsync<TenantSettingsDto>($"{BaseUrl}/{tenantId}"));
    }

    public async Task<Result<bool>> CreateTenantSettingsAsync(CreateTenantSettingsRequest request)
    {
        if (request is null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        return await ExecuteApiCall(async () =>
            await _apiClient.PostAsync<CreateTenantSettingsRequest, bool>(BaseUrl, request));
    }

    public async Task<Result<bool>> UpdateTenantSettingsAsync(string tenantId, UpdateTenantSettingRequest request)
    {
        if (string.IsNullOrWhiteSpace(tenantId))
        {
            throw new ArgumentException("Tenant ID cannot be null or empty", nameof(tenantId));
        }

        if (request is null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        // The body's TenantId is checked only when it is set. URL id "a" with body id "b" returns
        // a failure without calling the API, while an empty body id is let through.
        if (!string.IsNullOrEmpty(request.TenantId) && request.TenantId != tenantId)
        {
            return Result<bool>.Failure("Tenant ID in URL does not match request body");
        }

        return await ExecuteApiCall(async () =>
            await _apiClient.PutAsync<UpdateTenantSettingRequest, bool>($"{BaseUrl}/{tenantId}", request));
    }
}
