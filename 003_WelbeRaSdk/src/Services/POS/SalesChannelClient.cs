/*
 * Lists, creates, updates and deletes sales channels at api/pos/sales-channels through an injected
 * IApiClient. Every call is wrapped in the inherited ExecuteApiCall, which returns a Result, and
 * the constructor rejects a null IApiClient.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.SalesChannels;

namespace WelbeRa.Sdk.Services.POS;

/// <summary>
/// SDK client for managing sales channels
/// </summary>
public class SalesChannelClient : BaseSdkClient, ISalesChannelClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/pos/sales-channels";

    public SalesChannelClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    /// <summary>
    /// Get all sales channels
    /// </summary>
    public Task<Result<List<SalesChannelDto>>> GetAllAsync(CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<List<SalesChannelDto>>(BaseUrl, cancellationToken: cancellationToken));
    }

    /// <summary>
    /// Create a new sales channel
    /// </summary>
    public Task<Result<SalesChannelDto>> CreateAsync(CreateSalesChannelRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.PostAsync<CreateSalesChannelRequest, SalesChannelDto>(BaseUrl, request, cancellationToken));
    }

    /// <summary>
    /// Update an existing sales channel
    /// </summary>
    public Task<Result<SalesChannelDto>> UpdateAsync(Guid id, UpdateSalesChannelRequest request, CancellationToken cancellationToken = default)
    {
        // The id goes in the path and the PUT body carries the new values; the response is read as
        // the updated channel.
        return ExecuteApiCall(() => _apiClient.PutAsync<UpdateSalesChannelRequest, SalesChannelDto>($"{BaseUrl}/{id}", request, cancellationToken));
    }

    /// <summary>
    /// Delete a sales channel
    /// </summary>
    public Task<Result<bool>> DeleteAsync(Guid id, CancellationToken cancellationToken = default)
    {
        // The delete response is read as object and discarded. True is returned only once the
        // awaited delete finishes without throwing, and how a failure becomes a Result is left to
        // ExecuteApiCall.
        return ExecuteApiCall(async () =>
        {
            await _apiClient.DeleteAsync<object>($"{BaseUrl}/{id}", cancellationToken);
            return true;
        });
    }
}
